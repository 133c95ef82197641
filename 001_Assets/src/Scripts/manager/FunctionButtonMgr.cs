/*
 * Tracks the function buttons spawned in the main UI and where they sit. LoadFunBut creates
 * bottom-right panel buttons and registers each by name in one of two tables: top for buttons
 * stacked vertically, left for buttons in a row. Each new button's target slot comes from the
 * count already in its table. Top-right icons go through LoadTopFunBut and TopPosManager instead.
 * ReleaseAllFunObj slides every tracked button away to destroy itself, while ReleaseFunButObj and
 * ClearAllPos destroy them at once. All three empty the tables, so later loads restart slot
 * counting from the first slot.
 */
using System.Collections;
using UnityEngine;

public class FunctionButtonMgr : MonoBehaviour
{
    /// <summary>
    /// Both tables map a button's GameObject name to the GameObject, and they serve as the
    /// duplicate check in LoadFunBut.
    /// </summary>
    Hashtable mLeftFunButtable = new Hashtable();
    Hashtable mTopFunButtable = new Hashtable();
    int initposX = -10;
    int initposY = -10;
    /// <summary>
    /// Distance in local units between neighbouring button slots.
    /// </summary>
    int spacepos = 60;
    /// <summary>
    /// Function types above this value are not loaded as buttons.
    /// </summary>
    int partFun = 1000;
    /// <summary>
    /// Single shared instance handed out by getInstance, so every caller works on the same two
    /// tables.
    /// </summary>
    static FunctionButtonMgr funBuMgr = new FunctionButtonMgr();
    Vector3 srcButPos = new Vector3(0, -15, 0);
    public static FunctionButtonMgr getInstance()
    {
        return funBuMgr;
    }
    public GameObject LoadFunBut(int type)
    {
        // Returns null for zero, for types above 1000, for types without a button name, and for a
        // name already in either table, so each function has at most one tracked button.
        if (type == 0 || type > partFun) return null;
        string buttonname = GetFunName(type);
        if (buttonname == string.Empty) return null;
		if(mTopFunButtable[buttonname]!=null) return null;
		if(mLeftFunButtable[buttonname]!=null) return null;
        //然后判断这类型是左边的还是上方
        string retanchorname="BottomRightwnd";
        // Meditation goes under Chat_Info; every other button goes under BottomRightwnd.
        if (type == (int)GlobalValue.FunctionType.Ft_Mediation)
            retanchorname = "Chat_Info";

        GameObject funbutObj = UIManager.AddSinglePrefabObj(retanchorname, "AdItem_Function");
        funbutObj.name = buttonname;
        // The pressed sprite is the base name plus "2". The music button instead shows the on or
        // off sprite in both states, following the Music_Con setting, where 0 means off.
        if (type != (int)GlobalValue.FunctionType.Ft_Music)
            SetFunButSprite(funbutObj, GetFunButSprite(type) + "2", GetFunButSprite(type));
        else //music
        {
            int tempstate = GameSetManager.getInstance().GetTypeSet("Music_Con");
            string tempspr = "I_main_musicon";
            if (tempstate == 0)
                tempspr = "I_main_musicoff";
            SetFunButSprite(funbutObj, tempspr, tempspr);
        }
        
        
        funbutObj.GetComponent<FunctionButUpdate>().SetButtype(type);

        // Meditation gets no slide target and no table entry, so whoever loads it must place it.
        if (type != (int)GlobalValue.FunctionType.Ft_Mediation)
        {
            // The slot is computed before this button is added, so the count used does not include
            // the button itself.
            Vector3 aimpos = GetloadPos(type);
            funbutObj.GetComponent<FunctionButUpdate>().SetAimPos(aimpos);
            if (type == (int)GlobalValue.FunctionType.Ft_Task || type == (int)GlobalValue.FunctionType.Ft_Music
                || type == (int)GlobalValue.FunctionType.Ft_Friend
                || type == (int)GlobalValue.FunctionType.Ft_SystemMessage
                || type == (int)GlobalValue.FunctionType.Ft_Banghui)
            {
                mTopFunButtable[funbutObj.name] = funbutObj;
            }
            else
            {
                mLeftFunButtable[funbutObj.name] = funbutObj;
            }
        }

            return funbutObj;
    }
    public void SetFunButSprite(GameObject pObj,string downsprite,string upsprite)
    {
        Transform tFindTran = pObj.transform.FindChild("LabelDown");
        tFindTran.GetComponent<UISprite>().spriteName = downsprite;
        tFindTran = pObj.transform.FindChild("LabelUp");
        tFindTran.GetComponent<UISprite>().spriteName = upsprite;
    }
	public string LoadTopFunBut(int type,string ResName="")
	{
		//其实这里传入去的参数就相当于类名
		//第一步先判断这个obj存不存在
		string objname="";
		objname=GetTopFunEventName(type);
		// A non-empty ResName replaces the type-based name and also picks the prefab; in that case
		// the sprite and FunctionName are left as the prefab has them.
		objname=ResName==string.Empty?objname:ResName;
		// If an icon with this name already exists, the call creates nothing and returns an empty
		// string. Otherwise the name is returned, even if the prefab failed to load.
		if (TopPosManager.getInstance().JudgeObjExist(objname))
		{
			//该obj已经存在
			return string.Empty;
		}
        GameObject funbutObj;
        if (ResName==string.Empty)
            funbutObj = UIManager.AddSinglePrefabObj("Anchor_TopRight", "AdUI_TopIcon");
        else
            funbutObj = UIManager.AddSinglePrefabObj("Anchor_TopRight",ResName);
        if (funbutObj != null)
        {
            funbutObj.name = objname;
            TopPosManager.getInstance().LoadPos(funbutObj);
			if(ResName==string.Empty)
			{
				funbutObj.GetComponentInChildren<UISprite>().spriteName = GetTopFunsprname(type);
				funbutObj.GetComponent<AdButtonUpdate>().FunctionName = objname;
			}
        }
		return objname;
    }
    public void ReleaseAllFunObj()
    {
        // Every button is sent to (0, -10, 0) with type false, so it slides there and then
        // destroys itself. Its z is zeroed first, and the table is cleared at once, so the buttons
        // finish their slide untracked.
        Vector3 aimpos=Vector3.zero;
        aimpos.y=initposY;

        foreach (DictionaryEntry de in mLeftFunButtable)
        {
            GameObject tempobj=(GameObject)de.Value;
            Vector3 tempvec = tempobj.transform.localPosition;
            tempvec.z = 0;
            tempobj.transform.localPosition = tempvec;
            tempobj.GetComponent<FunctionButUpdate>().SetAimPos(aimpos, false);
        }
        mLeftFunButtable.Clear();
        foreach (DictionaryEntry de in mTopFunButtable)
        {
            GameObject tempobj = (GameObject)de.Value;
            Vector3 tempvec = tempobj.transform.localPosition;
            tempvec.z = 0;
            tempobj.transform.localPosition = tempvec;
			tempobj.GetComponent<FunctionButUpdate>().SetAimPos(aimpos, false);
        }
        mTopFunButtable.Clear();
    }

    public void ReleaseFunButObj()
    {
        // Does nothing unless at least one top button exists, even when left buttons are tracked.
        if (mTopFunButtable.Count == 0) return;

        GameObject mainBottoamRightWnd = GameObject.Find("BottomRightwnd");
        // Puts the main panel and its open button back to the default state, sprite and rotation
        // before the buttons are destroyed.
        if (mainBottoamRightWnd)
        {
            //icon重置
            mainBottoamRightWnd.GetComponent<MainUIUpdate>().SetDefState();
            Transform topOneObj = mainBottoamRightWnd.transform.FindChild("Button_OpenFun");
            topOneObj.GetComponentInChildren<UISprite>().spriteName = "D_button_open";
            topOneObj.eulerAngles = new Vector3(0, 0, 0);
        }

        foreach (DictionaryEntry de in mLeftFunButtable)
        {
            Destroy((GameObject)de.Value);
        }
        mLeftFunButtable.Clear();
        foreach (DictionaryEntry de in mTopFunButtable)
        {
            Destroy((GameObject)de.Value);
        }
        mTopFunButtable.Clear();
    }
    public void ClearAllPos()
    {
        // Same destruction as ReleaseFunButObj, but without the count check or the panel reset.
        foreach (DictionaryEntry de in mLeftFunButtable)
        {
            Destroy((GameObject)de.Value);
        }
        mLeftFunButtable.Clear();
        foreach (DictionaryEntry de in mTopFunButtable)
        {
            Destroy((GameObject)de.Value);
        }
        mTopFunButtable.Clear();
    }
    /// <summary>
    /// Top buttons stack upward from y = -10 and left buttons extend leftward from x = -10, 60
    /// units per slot, starting at slot 1. With two left buttons tracked, the next goes to x = -10
    /// - 3*60 = -190, y = -10. With one top button, the next goes to y = -10 + 2*60 = 110, x = 0.
    /// </summary>
    Vector3 GetloadPos(int type)
    {
        Vector3 funfinpos=Vector3.zero;
        funfinpos.y = initposY;
        int funCnt = 0;
        // This list matches the vertical-slide list in FunctionButUpdate.MoveFunButton. A type
        // added to only one of them would have its target offset on the axis it does not ease
        // along, so it would snap there instead.
        if (type == (int)GlobalValue.FunctionType.Ft_Friend || type == (int)GlobalValue.FunctionType.Ft_Task 
            || type == (int)GlobalValue.FunctionType.Ft_Music || type == (int)GlobalValue.FunctionType.Ft_SystemMessage || type==164)
        {
            funCnt = mTopFunButtable.Count;
            funfinpos.y = initposX + (funCnt + 1) *spacepos;
        }
        else
        {
            funCnt = mLeftFunButtable.Count;
            funfinpos.x = initposX - (funCnt + 1) * spacepos;
        }
        //引导判断
        if (NewHandManager.mCurrGuideId != 0)
        {
            // When the active guide step points at this function's window, the target gets z = -5;
            // SetButReset in OpenFunWnd puts it back to 0 on click.
            int tWndId = NewHandManager.getInstance().GetGuideWndId(NewHandManager.mCurrGuideId);
            if (type == tWndId)
            {
                funfinpos.z = -5;
            }
        }
        return funfinpos;
    }
    /// <summary>
    /// Places a button directly at slot tcnt on the left row, counting from 0 unlike GetloadPos, at
    /// z = -2000, and records it. With ten or more left buttons it does nothing.
    /// </summary>
    void LoadPos(GameObject topObj)
    {
        int tcnt = mLeftFunButtable.Count;
        if (tcnt >= 10) return;
        int posx = initposX - tcnt * spacepos;
        topObj.transform.localPosition = new Vector3(posx, initposY, -2000);
        mLeftFunButtable[topObj.name] = topObj;
    }

    //获得按钮的精灵
    public string GetFunButSprite(int buttype)
    {
        // Maps a function type to its base sprite name; an unmapped type gives an empty string.
        string rSprite = string.Empty;
        switch (buttype)
        {
            case 101: rSprite = "D_Icon_BeiB"; break;
            case 102: rSprite = "D_Icon_RenW"; break;
            case 106: rSprite = "D_Icon_DW"; break;
            case 108: rSprite = "D_Icon_HY"; break;
            case 110: rSprite = "D_Icon_FuB"; break;
            case 112: rSprite = "D_Icon_JJC"; break;
            case 113: rSprite = "I_main_xiany"; break;
            case 114: rSprite = "D_Icon_LG"; break;
            case 117: rSprite = "D_Icon_LB"; break;
            case 121: rSprite = "D_Icon_BaG"; break;
            case 123: rSprite = "D_Icon_RW"; break;
            case 127: rSprite = "D_icon_luntan"; break;
            case 130: rSprite = "I_main_musicon"; break;
			case (int)GlobalValue.FunctionType.Ft_Boss: rSprite = "D_icon_wboss"; break;
            case (int)GlobalValue.FunctionType.Ft_WaBao: rSprite = "D_icon_wb"; break;
            case (int)GlobalValue.FunctionType.Ft_DianJin: rSprite = "D_icon_dj"; break;
            case (int)GlobalValue.FunctionType.Ft_MrRw: rSprite = "BangpMRRW"; break;
            case (int)GlobalValue.FunctionType.Ft_TouTao: rSprite = "I_main_TT"; break;
            case 164: rSprite = "Bangp"; break;
            case 144: rSprite = "B_smslbutton_enterace"; break;
            case 202: rSprite = "D_Icon_HD"; break;
            case 203: rSprite = "D_Icon_HD"; break;
        }
        return rSprite;
    }
    /// <summary>
    /// Maps a type to the GameObject name used by LoadFunBut; an empty result stops the load.
    /// </summary>
    string GetFunName(int buttype)
    {
        string rstr = string.Empty;
        switch (buttype)
        {
            case (int)GlobalValue.FunctionType.Ft_Bag: rstr = "Button_Bag"; break;
            case (int)GlobalValue.FunctionType.Ft_Role: rstr = "Button_Role"; break;
            case (int)GlobalValue.FunctionType.Ft_Lineup: rstr = "Button_Lineup"; break;
            case (int)GlobalValue.FunctionType.Ft_Friend: rstr = "Button_Friend"; break;
            case (int)GlobalValue.FunctionType.Ft_EliteCopy: rstr = "Button_JyFb"; break;
            case (int)GlobalValue.FunctionType.Ft_Jjc: rstr = "Button_JJC"; break;
            case (int)GlobalValue.FunctionType.Ft_SystemMessage: rstr = "Button_XY"; break;
            case (int)GlobalValue.FunctionType.Ft_Mediation: rstr = "Button_Mediation"; break;
            case (int)GlobalValue.FunctionType.Ft_Lb: rstr = "Button_LB"; break;
            case (int)GlobalValue.FunctionType.Ft_BaGua: rstr = "Button_BaGua"; break;
            case (int)GlobalValue.FunctionType.Ft_Task: rstr = "Button_Task"; break;
            case (int)GlobalValue.FunctionType.Ft_BBS: rstr = "openBBS"; break;
            case (int)GlobalValue.FunctionType.Ft_Music: rstr = "Button_Music"; break;
            case (int)GlobalValue.FunctionType.Ft_MrRw: rstr = "BangpMRRW"; break;
            case 164: rstr = "OpenBp"; break;
            case 202: rstr = "OpenCjs"; break;
            case 203: rstr = "OpenJBP"; break;
            case 144: rstr = "Button_smsl"; break;
        }
        return rstr;
    }
    /// <summary>
    /// Maps a type to the name for a top-right icon; the name also becomes
    /// AdButtonUpdate.FunctionName.
    /// </summary>
    string GetTopFunEventName(int buttype)
    {
        string rstr = string.Empty;
        switch (buttype)
        {
            case 110: rstr = "OpenElitCopyEvent"; break;
            case 112: rstr = "OpenJJCEvent"; break;
            case 125: rstr = "GetRewardEvent"; break;
            case 126: rstr = "OpenMRQD";break;
            case 127: rstr = "getXSLB";break;
			case(int)GlobalValue.FunctionType.Ft_Boss: rstr = "OpenHDEvent"; break;
            case (int)GlobalValue.FunctionType.Ft_WaBao: rstr = "OpenWabao"; break;
            case (int)GlobalValue.FunctionType.Ft_DianJin: rstr = "OpenDianjin"; break;
            case 131: rstr = "OpenGonggao"; break;
            case (int)GlobalValue.FunctionType.Ft_MrRw: rstr = "OpenBangpaiRW"; break;
            case (int)GlobalValue.FunctionType.Ft_TouTao: rstr = "OpenToutao"; break;
            case 202: rstr = "Openchongjisai"; break;
            case 203: rstr = "Openjubaopeng"; break;
            case 144: rstr = "Openshenmoshilian"; break;
        }
        return rstr;
    }
    /// <summary>
    /// Sprite for the default top-right icon prefab, keyed the same way as GetTopFunEventName.
    /// </summary>
    string GetTopFunsprname(int buttype)
    {
        string rstr = string.Empty;
        switch (buttype)
        {
            case 110: rstr = "D_Icon_FuB"; break;
            case 112: rstr = "D_Icon_JJC"; break;
            case 125: rstr = "D_Icon_LXJL"; break;
            case 126: rstr = "D_icon_qiandao"; break;
            case 127: rstr = "D_icon_lq"; break;
            case (int)GlobalValue.FunctionType.Ft_Boss: rstr = "D_icon_wboss"; break;
            case (int)GlobalValue.FunctionType.Ft_WaBao: rstr = "D_icon_wb"; break;
            case (int)GlobalValue.FunctionType.Ft_DianJin: rstr = "D_icon_dj"; break;
            case 131: rstr = "D_icon_gg"; break;
            case (int)GlobalValue.FunctionType.Ft_MrRw: rstr = "BangpMRRW"; break;
            case (int)GlobalValue.FunctionType.Ft_TouTao: rstr = "I_main_TT"; break;
            case 202: rstr = "D_Icon_HD"; break;
            case 203: rstr = "D_Icon_HD"; break;
            case 144: rstr = "B_smslbutton_enterace"; break;
        }
        return rstr;
    }
	public void SetButReset(Transform srctrans)
	{
		Vector3 vpos=srctrans.localPosition;
		vpos.z=0;
		srctrans.localPosition=vpos;
	}
}
