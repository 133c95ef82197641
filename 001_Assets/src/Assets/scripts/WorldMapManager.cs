/*
 * Opens and closes the world map panel from one static instance and keeps a small role avatar on
 * it. Loading while the map is open closes it instead. On a fresh load, the avatar is placed at
 * the node named after the current map id, and map nodes are hidden by grade and task progress.
 * Clicks move the avatar to a node. Closing destroys both the panel and the avatar, so the next
 * load rebuilds them.
 */
using UnityEngine;

public class WorldMapManager : MonoBehaviour
{
    GameObject currWorldmapObj;
    GameObject currRoleObj;


    private static WorldMapManager worldmapMgr = new WorldMapManager();
    public static WorldMapManager getInstance()
    {
        return worldmapMgr;
    }

    public void LoadWorldMap()
    {
        GameObject mainrole = RoleManager.getInstance().GetMainRoleObj();
        if (mainrole)
        {
            mainrole.GetComponent<RoleUpdate>().StopRoleMove();
        }
        // Works as a toggle: a second call closes the map.
        if (currWorldmapObj != null)
        {
            WorldMapBackScene();
            return;
        }
        currWorldmapObj = UIManager.AddSinglePrefabObj("Anchor_Center", "AdUI_WorldMap");
        if (currWorldmapObj != null)
        {
            currWorldmapObj.transform.localPosition = new Vector3(0, 0, GlobalObject.gUIMiddlePos - 500);
            if (ControlPlatform.Plat_Android)
            {
                currWorldmapObj.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            }
            // If no node matches the current map id, the avatar starts at the origin.
            Vector3 aimposi = Vector3.zero;
            Transform maptrans = currWorldmapObj.transform.FindChild("" + GlobalObject.gCurrMapId);
            if (maptrans != null)
            {
                aimposi = maptrans.position;
                aimposi.y += 0.1f;
                aimposi.z = -20;
            }
            // Node filtering runs only in this branch, which is reached after WorldMapBackScene
            // has cleared the avatar.
            if (currRoleObj == null)
            {
                int tsex = RoleManager.getInstance().GetMainRoleSex();
                int tschool = RoleManager.getInstance().GetMyRoleSchool();
                currRoleObj = NewFightManager.getInstance().CreateRoleObj((int)NewFightManager.RoleObjType.OtherRole, GlobalObject.gMySelfId, tsex, tschool, aimposi);
                if (currRoleObj)
                {
                    currRoleObj.GetComponent<RoleUpdate>().PlayCurrAim("wait");
                    currRoleObj.name = "worldmaprole";

                    float ratio = ControlPlatform.GetResolutionRatio();
                    currRoleObj.transform.localScale = new Vector3(ratio * 0.65f, ratio * 0.65f, 1f);
                }
                ControlWorldMapScene(currWorldmapObj);
            }
        }
    }

    int maxMapId = 19;
    /// <summary>
    /// TaskNeed[i - 12] is the task that gates map node i, so its 8 entries cover nodes 12 to 19;
    /// maxMapId cannot exceed 19 unless entries are added.
    /// </summary>
    int[] TaskNeed = {6, 30, 54, 72, 93, 117, 141, 167};
    /// <summary>
    /// 控制大地图显示场景
    /// </summary>
    /// <param name="pwndobj"></param>
    void ControlWorldMapScene(GameObject pwndobj)
    {
        // A node is hidden when its task's grade is above the player's grade, or when that task is
        // neither accepted nor finished; node 13, for example, checks task 30. Nodes that pass
        // keep their prefab state.
        for (int i = maxMapId; i > 11; i--)
        {
            Transform mtransfrom = pwndobj.transform.FindChild("" + i);
            int taskid = TaskNeed[i - 12];
            int needlev = TaskManager.getInstance().GetTaskInfoStru(taskid).grade;
            if (needlev > RoleManager.getInstance().GetMainRoleGrade())
            {
                if (mtransfrom != null)
                {
                    mtransfrom.gameObject.SetActiveRecursively(false);
                }
                continue;
            }
            bool ifaccept = TaskManager.getInstance().GetTaskifAccept(taskid);
            bool iffinish = TaskManager.getInstance().GetTaskFinish(taskid);
            if (!ifaccept)
            {
                if (!iffinish)
                {
                    if (mtransfrom != null)
                    {
                        mtransfrom.gameObject.SetActiveRecursively(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Needs both the panel and the avatar; an id with no matching node does nothing, and any
    /// nonzero type clears automatic NPC talk before the move.
    /// </summary>
    public void WorldMapButtonEvent(int aimid, int type = 0)
    {
        if (currRoleObj != null)
        {
            Transform aimtransform = currWorldmapObj.transform.FindChild("" + aimid);
            if (aimtransform)
            {
                Vector3 aimposition = aimtransform.position;
                aimposition.z = -20;
                aimposition.y += 0.1f;
                if (type != 0)
                {
                    currRoleObj.GetComponent<RoleUpdate>().ClearAutoNpcTalk();
                }
                currRoleObj.GetComponent<RoleUpdate>().MoveRole(aimposition, 9, false, aimid);
            }
        }
    }

    /// <summary>
    /// Assumes the panel is open, since its name is read first.
    /// </summary>
    public void WorldMapBackScene()
    {
        UIManager.DestroyCurrWnd(currWorldmapObj.name);
        Destroy(currWorldmapObj);
        currWorldmapObj = null;
        
        DestroyMapRole();
    }

    public void DestroyMapRole()
    {
        Destroy(currRoleObj);
        currRoleObj = null;
    }
}
