/*
 * Keeps a static table of lineup items keyed by partner id, and opens, refreshes and closes the
 * lineup window. loadLineUpWnd toggles the window. LoadUILineup builds the AdItem_BZ content,
 * trims buttons by mode, and has PartnerManager fill the slots, which read their items back
 * through GetItem. The Update methods rewrite labels only when their window objects exist.
 */
using UnityEngine;
using System.Collections;

public class LineupManager : MonoBehaviour
{
    public static GameObject lineupWndObj = null;
    public static GameObject pObj;

    /// <summary>
    /// Keys are boxed int partner ids, and a missing key reads as null.
    /// </summary>
    private static Hashtable mLineupItemTable = new Hashtable();

    public static void AddItem(int type, int pos, int partnerid, string name)
    {
        ItemBaseClass item = new ItemBaseClass(type, pos, partnerid, name);
        // Adding the same partner id again replaces the earlier item.
        mLineupItemTable[partnerid] = item;
    }

    public static void ChangeItem(int id)
    {
        // The key stays in the table with a null value, so GetItem then returns null for this id.
        mLineupItemTable[id] = null;
    }

    public static ItemBaseClass GetItem(int id)
    {
        return (ItemBaseClass)mLineupItemTable[id];
    }

    public static void loadLineUpWnd(int type = 0)
    {
        if (pObj != null)
        {
            // Destroy is deferred to the end of the frame, so pObj.name can still be read on the
            // next line.
            Destroy(pObj);
            UIManager.DestroyCurrWnd(pObj.name, true);
            pObj = null;
        }
        else
        {
            lineupWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BZ", "Button_Close", true, string.Empty);
            pObj = lineupWndObj;
            LoadUILineup(type);
            GameObject gobj = pObj.transform.FindChild("Buttons/Button_BZ").gameObject;
            AdButtonUpdate butlis = gobj.GetComponent<AdButtonUpdate>();
            butlis.InitButEvent();
        }
        // Runs after either branch. After closing, pObj is null and the call does nothing.
        UpdateTeamInfo();
    }

    public static void UpdateTeamInfo()
    {
        if (pObj)
        {
            pObj.transform.FindChild("teamInfo").GetComponent<UILabel>().text = "(" + PartnerManager.gerMyPartnerNum() + "/8)";
        }
    }

    public static void UpdateSw()
    {
        if (lineupWndObj)
        {
            int sw = RoleManager.getInstance().GetRolePreGrade(GlobalObject.gMySelfId);
            if (lineupWndObj.transform.FindChild("sw"))
                lineupWndObj.transform.FindChild("sw").GetComponent<UILabel>().text = "当前声望值:" + sw;
        }
    }

    public static void UpdateBzZDL()                //更新布阵战斗力
    {
        GameObject bzItemObj = GameObject.Find("AdItem_BZ");
        if (bzItemObj)
        {
            bzItemObj.transform.FindChild("zhanli").GetComponent<UILabel>().text = "队伍战力:" + RoleManager.getInstance().GetSumZDL(GlobalObject.gMySelfId);
        }
    }

    public static void LoadUILineup(int type, int XyFriendId = 0)
    {
        if (lineupWndObj == null)
        {
            lineupWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BZ", "Button_Close", true, string.Empty);
        }

        // Modes 1 and 2 remove Button_ZM.
        if (type == 1 || type == 2)//type == 1是玩家切磋布阵界面，type == 2是系统伙伴PK
        {
            if (lineupWndObj != null)
            {
                GameObject Obj = lineupWndObj.transform.FindChild("Buttons/Button_ZM").gameObject;
                Destroy(Obj);
            }
        }

        UpdateSw();
        // Destroys any earlier AdItem_BZ content before adding the new one, so only one exists
        // under the window.
        if (AdUI_BZUpdate.currWndObj)
        {
            Destroy(AdUI_BZUpdate.currWndObj);
            AdUI_BZUpdate.currWndObj = null;
        }
        AdUI_BZUpdate.currWndObj = UIManager.AddSinglePrefabObj(lineupWndObj.transform, "AdItem_BZ");

        // Mode 0 hides Button_KSZD; other modes pass the mode to its XyStart component.
        if (type == 0)
        {
            AdUI_BZUpdate.currWndObj.transform.FindChild("Button_KSZD").gameObject.SetActive(false);
        }
        else
        {
            AdUI_BZUpdate.currWndObj.transform.FindChild("Button_KSZD").GetComponent<XyStart>().type = type;
        }

        if(type == 0)
        {
            PartnerManager.LoadLineUpUI();
        }
        else if (type == 1)
        {
            PartnerManager.LoadXyLineUpUI(XyFriendId, type);
        }
        else if (type == 2)
        {
            PartnerManager.LoadXyLineUpUI(XyFriendId, type);
        }
        UpdateBzZDL();
        UpdateTeamInfo();
    }

    public static bool isLineup(int partnerId)
    {
        return PartnerManager.GetInLineup(partnerId);
    }
    public enum ItemType { ListType = 1, LineType = 2, XyType = 3, UiType1 = 1, UiType2 = 2 }   //Type:1未上阵 2阵型位 3附灵伙伴; UiType:布阵界面类型(1玩家切磋 2系统伙伴PK)
}
