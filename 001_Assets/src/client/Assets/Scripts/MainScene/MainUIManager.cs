/*
 * Manages the in-scene chat window and the main role HUD. The chat part opens or closes the chat
 * window, formats incoming messages into the text list, and keeps clickable underline objects
 * under sender names aligned as lines are added. The HUD part fills name, level, portrait, VIP
 * digits, experience bar and team power. State is kept in cached objects: the chat window, its
 * text list and the underline list are set by LoadChatWnd. The role and bottom panels are looked
 * up by name on first use and reused afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIManager : MonoBehaviour {

    private GameObject chatWndObj = null;
    private GameObject chatMainUIObj = null;
    private UITextList showChatTextlist = null;
    private GameObject bottomWndObj = null;
    private GameObject roleInfoWndObj = null;
    private float maxExp = 455f;
    private int defHeigh = 24;

    /// <summary>
    /// One clickable name underline. line and totalline hold its line index and the list's line
    /// count when last placed. type picks the x offset used by UpdateUnderlinePos.
    /// </summary>
    private struct UnderlineStru
    {
        public int id;
        public int line;
        public int totalline;
        public GameObject uObj;
        public int type;
    }

    private List<UnderlineStru> ulineList = new List<UnderlineStru>();//存放链接物体

    private static MainUIManager mainUIMgr = new MainUIManager();
    public static MainUIManager getInstance()
    {
        return mainUIMgr;
    }

    public void LoadTaskGuideIcon()
    {
        GameObject loadObj = UIManager.AddSinglePrefabObj("Control_Info", "UI_btnGetReward");
        loadObj.transform.localPosition = new Vector3(0f, -70f, 0f);
    }

    /// <summary>
    /// Acts as a toggle. The old text and underlines are always cleared first. If the window is
    /// open it is destroyed and null is returned, otherwise it is created and returned.
    /// </summary>
    public GameObject LoadChatEvent(bool showWorld = true)
    {
        getInstance().ClearChatText();
        if (chatWndObj != null)
        {
            Destroy(chatWndObj);
            UIManager.DestroyCurrWnd(chatWndObj.name);
            chatWndObj = null;
        }
        else
        {
            chatWndObj = LoadChatWnd(showWorld);
        }
        return chatWndObj;
    }

    public bool GetChatWndExist()
    {
        if (chatWndObj != null)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Creates the window only if it is not already open, then rebinds the text list and resets the
	/// channel tabs. Button_QB is set up and Button_SJ down. Unread private and guild counts are
	/// then refreshed.
	/// </summary>
	public GameObject LoadChatWnd(bool showsj = true)
    {
        if (chatWndObj == null)
        {
            chatWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Chat", "Button_Close", true);
        }

        Transform temptrans = chatWndObj.transform.FindChild("Item_Chat/ShowChat/ChatTextList");
        showChatTextlist = temptrans.GetComponent<UITextList>();

        ChatManager.ShowDefaultChannel(1);

        temptrans = chatWndObj.transform.FindChild("Item_Chat/LtClipWnd/LtGrid/Button_QB");
        temptrans.GetComponent<AdButtonUpdate>().SetDownState(false);
        temptrans = chatWndObj.transform.FindChild("Item_Chat/LtClipWnd/LtGrid/Button_SJ");
        temptrans.GetComponent<AdButtonUpdate>().SetDownState(true);
        int slnum = 0,bhnum = 0;
        ChatManager.GetChatlogNum(ref slnum, ref bhnum);
        ModifyChatNumShow(slnum, bhnum);
        if (showsj)
        {
            chatWndObj.GetComponent<SceneChatUpdate>().ShowWorldChannel();
        }
        return chatWndObj;
    }

    /// <summary>
    /// Does nothing when the chat window is closed. A zero count shows an empty label, so 3 shows
    /// "3" and 0 shows nothing.
    /// </summary>
    public void ModifyChatNumShow(int slnum, int bhnum)
    {
        if (chatWndObj == null)
            return;
        Transform temptrans = chatWndObj.transform.FindChild("Buttons/Button_SL/Label");
        temptrans.GetComponent<UILabel>().text = slnum != 0 ? string.Empty + slnum : string.Empty;
        temptrans = chatWndObj.transform.FindChild("Buttons/Button_BH/Label");
        temptrans.GetComponent<UILabel>().text = bhnum != 0 ? string.Empty + bhnum : string.Empty;
    }

   /// <summary>
   /// Builds text with NGUI colour tags. A private message from this player gets type 1 and shows
   /// the recipient's name and id. One from someone else gets type 2 and shows the sender. Other
   /// channels use recId as the type, which is 0 by default. Messages with empty content, or
   /// arriving while the text list is not bound, are not added.
   /// </summary>
   public void ShowChatInfo(string channame, string sendname, int sendId,string chatcontent,string tName = "", int recId = 0)
    {
        int type = 0;
        int showId = sendId;
        string Name = sendname;
        string showchat = channame + "[00A9AA]" + sendname + "[-]" + chatcontent;
        if (sendname != "马上去")
        {
            showchat = channame + "[00A9AA]" + sendname + ":[-]" + chatcontent;
        }
        if (channame == "[D46FA6][私聊][-]")
        {//私聊
            if (sendId == GlobalObject.gMySelfId)
            {//我自己发的
                type = 1;
                showchat = channame + "你对[00A9AA]" + tName + "[-]说:" + chatcontent;
                Name = tName;
                showId = recId;
            }
            else
            {
                type = 2;
                showchat = channame + "[00A9AA]" + sendname + "[-]对你说:" + chatcontent;
                Name = sendname;
            }
        }
        else
        {
            type = recId != 0 ? recId : 0;
        }
        
        if (showChatTextlist != null && chatcontent != string.Empty)
        {
            showChatTextlist.Add(showchat, showId, Name, type);
        }
    }

   public void UpdateUnderlinePos(int totalline)
   {
       for(int i = 0; i < ulineList.Count; i++)
       {
           UnderlineStru templine = ulineList[i];
           if(templine.uObj != null)
           {
               int changeline = totalline - templine.totalline;
               int Y = (templine.line + changeline - 1) * defHeigh;
               if (templine.type == 1)
               {
                   templine.uObj.transform.localPosition = new Vector3(-185f, Y, -10f);
               }
               else
               {
                   templine.uObj.transform.localPosition = new Vector3(-235f, Y, -10f);
               }
               templine.line = templine.line + changeline;
               templine.totalline = totalline;
               ulineList[i] = templine;
           }
       }
   }

    //添加链接物体
   public void AddUnderlineObj(int currline, int totalline, int nameid,string name, int type)
   {
       // A zero id or empty name adds nothing. The text list must be bound (chat window open),
       // since the label is parented to it.
       if (nameid == 0 || name == string.Empty)
           return;
       GameObject labelObj = UIManager.AddDownloadPrefabObj(showChatTextlist.transform, "Ad_Label");
       int strlen = DataManager.getInstance().GetStrBytes(name);
       BoxCollider buc = labelObj.GetComponentInChildren<BoxCollider>();
       if (buc == null)
       {
           Destroy(labelObj);
           return;
       }
       // The collider is sized from the name's byte length using integer division. A length of 9
       // gives centre x 2 and width 4.
       buc.center = new Vector3(strlen / 4, 0, 0);
       buc.size = new Vector3(strlen / 2, 1, 0);
       // Writes one underscore per byte of the name, so the underline spans the name.
       for (; strlen > 0; strlen--)
       {
           labelObj.GetComponentInChildren<UILabel>().text += "_";
       }
       labelObj.GetComponentInChildren<UnderlineUpdate>().SetNameId(name, nameid,type);
       // Starts at y 0. UpdateUnderlinePos later moves it to the row recorded in currline.
       labelObj.transform.localPosition = new Vector3(-235f, 0f, -10f);
       labelObj.name = "name_" + nameid;
       UnderlineStru templine;
       templine.id = nameid;
       templine.line = currline;
       templine.totalline = totalline;
       templine.uObj = labelObj;
       templine.type = type;
       ulineList.Add(templine);
   }

    /// <summary>
    /// Looks up "Chat_Info" again on each call until it is found, then reuses the cached object.
    /// </summary>
    public void ShowRollChat(string showtext)
    {
        if (chatMainUIObj == null)
        {
            chatMainUIObj = GameObject.Find("Chat_Info"); 
        }
        if (chatMainUIObj != null)
        {
            chatMainUIObj.GetComponent<MainChatUpdate>().ShowRollInfo(showtext);
        }
    }

    public void ClearChatText()
    {
        if (showChatTextlist != null)
        {
            // Empties the list, scrolls its parent panel back to the origin and restores the
            // 759x312 clip area. The underlines are then destroyed, since they belong to the
            // cleared lines.
            showChatTextlist.ClearTotalLine();
            showChatTextlist.Clear();
            Transform temptrans = showChatTextlist.transform.parent;
            temptrans.localPosition = new Vector3(0f, 0f, 0f);
            temptrans.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 759f, 312f);
        }
        for(int i = 0; i < ulineList.Count; i++)
        {
            UnderlineStru templine = ulineList[i];
            Destroy(templine.uObj);
            templine.uObj = null;           
        }
        ulineList.Clear();
    }

    /// <summary>
    /// The sprite name comes from VipManager.currLevel and is written only to the single-digit
    /// "vgrade" sprite.
    /// </summary>
    public void UpdateVipGrade(int grade)//更新vip
    {
        if (roleInfoWndObj == null)
        {
            roleInfoWndObj = GameObject.Find("Role_Info");
        }
        if (roleInfoWndObj)
        {
            Transform temptrans = roleInfoWndObj.transform.FindChild("Button_vip/vgrade");
            int level = VipManager.getInstance().currLevel;
                temptrans.GetComponent<UISprite>().spriteName = "v" + level;
        }    
    }

    /// <summary>
    /// Fills the role panel and experience bar if their objects can be found, then refreshes money
    /// and physical power either way.
    /// </summary>
    public void UpdateMyRoleInfo()
    {
        if (roleInfoWndObj == null)
        {
            roleInfoWndObj = GameObject.Find("Role_Info");
        }

        if (roleInfoWndObj)
        {
            string _name = RoleManager.getInstance().GetMainRoleName();
            Transform temptransform = roleInfoWndObj.transform.FindChild("RoleName");
            temptransform.GetComponent<UILabel>().text = _name;
            temptransform = roleInfoWndObj.transform.FindChild("leveltext");
            temptransform.GetComponent<UILabel>().text = string.Empty + RoleManager.getInstance().GetMainRoleGrade();
            temptransform = roleInfoWndObj.transform.FindChild("Roleimage");
    		
            int school = RoleManager.getInstance().GetMyRoleSchool();
			int sex = RoleManager.getInstance().GetMainRoleSex();
            temptransform.GetComponent<UISprite>().spriteName = IconManager.getInstance().GetRole80YuanIcon(school,sex);
        
            int level = VipManager.getInstance().currLevel;
            SetVipGrade(roleInfoWndObj.transform, level);

        }
        RoleManager.getInstance().UpdateMainUIMony();
        
        if (bottomWndObj == null)
        {
            bottomWndObj = GameObject.Find("BottomRightwnd");
        }
        if (bottomWndObj)
        {
            int CurrExp = RoleManager.getInstance().GetMainRoleExp();
            int UpExp= RoleManager.getInstance().GetMainRoleUpExp();
            Transform temptransform = bottomWndObj.transform.FindChild("ExpBar/Foreground");
            // The bar width is CurrExp*455/UpExp, capped at 455. For example, 200 of 1000 gives
            // 91. Zero experience gives 0.001 so the bar shows nearly empty. A zero UpExp with
            // nonzero experience divides to infinity, and the cap turns that into a full bar.
            float changeexp = 0.001f;
            if (CurrExp != 0)
            {
                changeexp = CurrExp * maxExp / UpExp;
                if (changeexp > maxExp)
                    changeexp = maxExp;
            }
            temptransform.GetComponent<UISprite>().transform.localScale = new Vector3(changeexp, 8f, 1f);
            temptransform = bottomWndObj.transform.FindChild("ExpBar/exp");
           
            temptransform.GetComponent<UILabel>().text = CurrExp+ "/" +UpExp;
        }
        RoleManager.getInstance().ModifyPhyPower();
    }

    /// <summary>
    /// Uses two digit sprites. Levels under 10 show "v"+grade with the second digit set to "Null".
    /// Level 12 shows "v1" then "v2".
    /// </summary>
    private void SetVipGrade(Transform ptrans,int grade)
    {
        Transform temptrans = ptrans.FindChild("Button_vip/vgrade");
        Transform temptrans10 = ptrans.FindChild("Button_vip/vgrade2");
        if (grade < 10)
        {
            temptrans.GetComponent<UISprite>().spriteName = "v" + grade;
            temptrans10.GetComponent<UISprite>().spriteName = "Null";
        }
        else
        {
            temptrans10.GetComponent<UISprite>().spriteName = "v" + grade % 10;
            temptrans.GetComponent<UISprite>().spriteName = "v" + grade / 10;
        }
    }

    /// <summary>
    /// Does no lookup of its own, so it only updates after UpdateMyRoleInfo or UpdateVipGrade has
    /// cached Role_Info.
    /// </summary>
    public void UpdateFighting()
    {
        if (roleInfoWndObj)
        {
            Transform temptransform = roleInfoWndObj.transform.FindChild("SumZdl");
            int value = RoleManager.getInstance().GetSumZDL(GlobalObject.gMySelfId);
            temptransform.GetComponent<UILabel>().text = "队伍战力: " + value;
        }    
    }

    /// <summary>
    /// Does nothing while a newbie guide is active, so the guide's buttons stay open. bottomWndObj
    /// has to be cached already by UpdateMyRoleInfo.
    /// </summary>
    public void ContractFunBut()
    {
        bool flag = NewHandManager.mCurrGuideId != 0 ? true : false;
        if (flag)
            return;
        if (bottomWndObj != null)
        {
            bottomWndObj.GetComponent<MainUIUpdate>().SetRotDefState();
        }
    }
}
