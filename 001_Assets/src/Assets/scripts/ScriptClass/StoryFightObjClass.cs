/*
 * Creates the objects that story and fight scenes share: the three-layer background, player roles,
 * monsters or partners, floating names and story windows. The role, monster and window creators
 * place the new object and pass it through SetObjDir, so a nonzero dir turns it around.
 */
using UnityEngine;

/// <summary>
/// 剧情和战斗共用: 背景板、角色、怪物、名字的创建
/// </summary>
public class StoryFightObjClass : MonoBehaviour
{
    /// <summary>
    /// X position given to each background that LoadBackimage creates; it is protected so
    /// subclasses can move it.
    /// </summary>
    protected float mCameraPos = 0;
    /// <summary>
    /// Layer index i of LoadBackimage uses prefix i, and image j becomes the prefix plus j + 1; for
    /// example, layer 1, image 2 is MapB_3.
    /// </summary>
    private string[] mBackLayer = { "MapA_", "MapB_", "MapC_" };

    /// <summary>
    /// 加载背景 type 0剧情 1战斗, 三层各10张图(资源已由LoadResUpdate按copylist下载)
    /// </summary>
    public GameObject LoadBackimage(int type, int mapid)
    {
        string backname = type == 0 ? "AdUI_StoryBackimage" : "AdUI_FightBackimage";
        GameObject backobj = (GameObject)Instantiate(Resources.Load(backname));
        backobj.name = backname;
        backobj.transform.position = new Vector3(mCameraPos, 0, 0);
        for (int i = 0; i < mBackLayer.Length; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                string imgname = LoadingManager.getInstance().GetImgName(mapid, i, j);
                LoadingManager.getInstance().ChangeBackImage(backobj, imgname, mBackLayer[i] + (j + 1));
            }
        }
        return backobj;
    }

    /// <summary>
    /// 创建角色 type 1战斗模型(_f) 其他场景模型(_a), dir不为0时朝左
    /// </summary>
    public GameObject CreateRoleObj(int type, int roleid, int sex, int profession, Vector3 pos, int dir = 0)
    {
        // Only fight roles name a bundle; other types pass an empty name.
        string loadname = type == 1 ? RoleManager.getInstance().GetPrefabname(profession, sex) + ".unity3d" : string.Empty;
        GameObject roleobj = RoleManager.getInstance().LoadSingleRoleObj(profession, sex, loadname);
        roleobj.GetComponent<RoleUpdate>().mRoleId = roleid;
        roleobj.transform.position = pos;
        SetObjDir(roleobj, dir);
        return roleobj;
    }

    /// <summary>
    /// 创建怪物 type 0怪物(id为怪物id,MonsterUpdate) 1伙伴(id为头像id,RoleUpdate)
    /// </summary>
    public GameObject CreateMonsterObj(int id, int dir, Vector3 pos, int type = 0)
    {
        // For monsters the icon id is looked up; for partners the given id already is the icon id.
        int iconid = type == 0 ? MonsterManager.getInstatce().GetIconId(id) : id;
        object resobj = LoadingManager.getInstance().GetResObj("monster_" + iconid + ".unity3d");
        if (resobj == null)
        {
            // Falls back to one fixed model when no resource is returned for this icon id.
            resobj = LoadingManager.getInstance().GetResObj("monster_1003.unity3d");
        }
        GameObject monsterobj = (GameObject)Instantiate((GameObject)resobj);
        for (int i = 0; i < monsterobj.transform.childCount; i++)
        {
            // Each child must carry a PackedSprite, which is then rendered by the main camera.
            monsterobj.transform.GetChild(i).GetComponent<PackedSprite>().RenderCamera = CameraManager.getInstance().mainCameraObj.camera;
        }
        float ratio = ControlPlatform.GetResolutionRatio();
        // x and y follow the resolution ratio; z stays 1.
        monsterobj.transform.localScale = new Vector3(ratio, ratio, 1);
        ObjManager.getInstance().AddShadowToObj(monsterobj, 1);
        if (type == 0)
        {
            monsterobj.AddComponent<MonsterUpdate>().PlayCurrAim("wait");
        }
        else
        {
            monsterobj.AddComponent<RoleUpdate>().PlayCurrAim("wait");
        }
        monsterobj.transform.position = pos;
        SetObjDir(monsterobj, dir);
        return monsterobj;
    }

    public GameObject CreateSceneRoleName(string name, Vector3 currpos)
    {
        return AllObjBaseClass.CreateSceneRoleName(name, currpos, 0);
    }

    public GameObject AddStoryWndObj(string wndname, Vector3 pos, int dir)
    {
        GameObject wndobj = UIManager.AddSinglePrefabObj("Anchor_Center", wndname);
        wndobj.transform.position = pos;
        SetObjDir(wndobj, dir);
        return wndobj;
    }

    private void SetObjDir(GameObject obj, int dir)
    {
        // Any nonzero dir turns the object around the Y axis; 0 resets it to no rotation.
        obj.transform.rotation = dir != 0 ? new Quaternion(0, 180, 0, 0) : Quaternion.identity;
    }
}
