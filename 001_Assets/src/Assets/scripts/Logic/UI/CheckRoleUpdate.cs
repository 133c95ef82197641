/*
 * Drives the "Ad_Ckrole" panel's function buttons. Start calls OpenCkFunBut, which works as a
 * toggle. The first call spawns buttons of types 1 to 4, plus type 5 unless the current map's
 * duplicate type is 9, and sends each to its own slot. The next call sends every spawned button
 * back to the start point and forgets them. roleid goes to each FunctionButUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckRoleUpdate : MonoBehaviour {
    public int roleid = 0;
    private int initposX = 25;
	private int initposY = -30;
	private int spacepos = 60;
	/// <summary>
	/// True means the next OpenCkFunBut call opens the buttons. False means it collapses them.
	/// </summary>
	private bool buttype = true;
	private List<GameObject> ckObjlist = new List<GameObject>();
	// Use this for initialization
	void Start () {
        OpenCkFunBut();
	}
    //加载查看玩家的功能按钮界面
	private void OpenCkFunBut()
    {
        if (buttype)
        {
            LoadFunBut(1);
            LoadFunBut(2);
            LoadFunBut(3);
            LoadFunBut(4);
            // Type 5 is left out on maps whose duplicate type is 9.
            if (9 != DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId))
            {
                LoadFunBut(5);
            }
            

            buttype = false;
        }
        else
        {
            // Collapsing sends every button to the start point (25, -30), with the flag set to
            // false.
            Vector3 targetpos = new Vector3(initposX, initposY, 0);
            for (int count =0;count<ckObjlist.Count;count++ )
            {
                GameObject obj = ckObjlist[count];
                obj.GetComponent<FunctionButUpdate>().SetAimPos(targetpos,false,roleid);
            }
            // The list is cleared so the next open spawns a fresh set.
            ckObjlist.Clear();
            buttype = true;
        }
	}
    //加载功能按钮item
	private void LoadFunBut(int type)
    {
        GameObject funbutobj = UIManager.AddSinglePrefabObj(this.transform,"AdItem_Function");
        // Both the up and the down state use the same sprite.
        string spritestr = GetFunButSprite(type);
        Transform findTrans = funbutobj.transform.FindChild("LabelDown");
        findTrans.GetComponent<UISprite>().spriteName = spritestr;
        findTrans = funbutobj.transform.FindChild("LabelUp");
        findTrans.GetComponent<UISprite>().spriteName = spritestr;
        Vector3 targetpos = GetLoadPos(type);
        funbutobj.GetComponent<FunctionButUpdate>().SetButtype(type);
        funbutobj.GetComponent<FunctionButUpdate>().SetAimPos(targetpos,true,roleid);
        ckObjlist.Add(funbutobj);
    }

    private Vector3 GetLoadPos(int type)
    {
        Vector3 pos = new Vector3();
        // x is 25 + type × 60, so type 1 sits at 85 and type 5 at 325. y stays at -30.
        pos.x = (float)(initposX + type * spacepos);
        pos.y = (float)(initposY);
        return pos;
    }
    //获取按钮的图片
    private string GetFunButSprite(int type)
    {
        // Any type other than 1 to 5 returns an empty sprite name.
        string namestr = string.Empty;
        switch (type)
        {
            case 1:
                namestr = "D_Icon_XiangQ";
                break;

            case 2:
                namestr = "D_Icon_SL";
                break;

            case 3:
                namestr = "D_Icon_TJHY";
                break;

            case 4:
                namestr = "D_Icon_HMD";
                break;

            case 5:
                namestr = "D_icon_qiecuo";
                break;
        }
        return namestr;
    }
}
