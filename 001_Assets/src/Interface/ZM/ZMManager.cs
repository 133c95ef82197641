/*
 * Runs the partner recruit panel inside the AdUI_BZ window. openZMView opens or reuses that
 * window, replaces its content with the recruit panel and refreshes the currency labels. It also
 * resets the pending action and the selection, then rebuilds the partner list. setPartnerInfo
 * fills the detail tip for a clicked partner and sets up the action button through
 * ChangeZmButtonState, which passes the state and id on to ZMPartnerBtnUpdate. After a button
 * action sets zmControlType, UpdateZmPartner rebuilds the list once and sets it back to -1.
 * zmWndObj is assigned only in setPartnerInfo, so LoadCanZmPartner, ChangeZmButtonState and
 * UpdateZmPartner rely on that call having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZMManager : MonoBehaviour
{
	/// <summary>
	/// Shared instance from getInstance; the list item and button scripts read and write its
	/// selection and action fields.
	/// </summary>
	static ZMManager mZMManager = new ZMManager();
	private int partnerZmGrade = 0;
	private bool isFirst = true;
	public int playerPre = -1;
	public int ZmItemNum=0;
	GameObject zmWndObj = null;
	/// <summary>
	/// Partner id of the selected list item. ZMItemBtnUpdate.SetChioce writes it, and it is reset
	/// to 0 when the view opens.
	/// </summary>
	public int choicePartnerId{get;set;}
	/// <summary>
	/// Pending button action, where -1 means none. ZMPartnerBtnUpdate sets it to its button state
	/// before acting, and UpdateZmPartner rebuilds only while it is not -1.
	/// </summary>
	public int zmControlType{get;set;}
	public static ZMManager getInstance ()
	{
		return mZMManager;
	}
	
	public void openZMView ()
	{
		AdUI_BZUpdate.currWndType = 1;
        GameObject eInterface = null;
        eInterface = GameObject.Find("AdUI_BZ");
        // The window is created only if no object named AdUI_BZ exists yet, so reopening the view
        // reuses the existing window.
        if (!eInterface)
        {
            eInterface = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BZ", "Button_Close", true, string.Empty);
            
        }
		LineupManager.pObj = eInterface;
		GameObject pWndObj = AdUI_BZUpdate.currWndObj;
		// The previous content panel is destroyed before the recruit panel is added, so the window
		// holds one content panel.
		if(pWndObj)
			GameObject.Destroy(pWndObj);
		pWndObj = UIManager.AddSinglePrefabObj("AdUI_BZ", "AdItem_ZM");
		AdUI_BZUpdate.currWndObj = pWndObj;
		if(pWndObj!=null)
		{
			UpdateSwTq();
		}
		
		// A fresh view starts with no pending action and no selected partner.
		zmControlType = -1;
		choicePartnerId=0;
		
		PartnerManager.InitPartnerSort();
		bool isopen = NewHandManager.getInstance().ChildFunOpen(1016);
		// The recruit tab button is hidden unless ChildFunOpen(1016) reports it open. It is shown
		// again when the active guide step targets window id 1016.
		if(!isopen)
		{
			eInterface.transform.FindChild("Buttons/Button_ZM").gameObject.SetActive(false);
		}
		if(NewHandManager.mCurrGuideId!=0){
			int wndid = NewHandManager.getInstance().GetGuideWndId(NewHandManager.mCurrGuideId);
			if(wndid == 1016){
				eInterface.transform.FindChild("Buttons/Button_ZM").gameObject.SetActive(true);
			}
		}
		int grade = RoleManager.getInstance().GetRolePreGrade(GlobalObject.gMySelfId);
		
		PartnerManager.ShowCanZmPartner(true);
		LoadZmPartner();
		LineupManager.UpdateTeamInfo();
		eInterface.transform.FindChild("Buttons/Button_ZM").GetComponent<AdButtonUpdate>().SetDownState(false);
	}
	public void LoadCanZmPartner()
	{
		Transform gridtra = zmWndObj.transform.FindChild("ZM");
		gridtra=gridtra.FindChild("ZMGrid");
		GameObject itemobj = UIManager.AddSinglePrefabObj(gridtra,"Item_New_ZM");
	}
	
	// 加载招募和收回伙伴界面
	public void LoadZmPartner ()
	{
		PartnerManager.refreshTreamList();
	}
	
	// 更新我的伙伴界面
	public void UpdateZmPartner(bool updateani=true)
	{
		if(zmWndObj == null)
		{
			return;
		}
		
		// The list is rebuilt only after a button action. Setting zmControlType back to -1 stops
		// later calls from rebuilding again until the next action.
		if(zmControlType!=-1)
		{			
			PartnerManager.InitPartnerSort();
			LoadZmPartner();
			PartnerManager.ShowCanZmPartner(updateani);
			zmControlType=-1;
		}
	}
	
	public void ChangeZmButtonState(int partnerid,int state)
	{
		Transform btntra = zmWndObj.transform.FindChild("AdZm_Tips/Button_YQ");
		UISprite btnname = btntra.FindChild("Background").GetComponent<UISprite>();
		// States 3 and 1 pick their own sprites, and any other state picks the invite sprite.
		// State 0 enables the button only if the role level reaches the partner's need_level, so
		// need 20 at level 18 leaves it disabled. State 2 disables it, and every other state
		// enables it.
		if(state == 3){
			btnname.spriteName = "B_title_lidui";
		}else if(state == 1){
			btnname.spriteName = "B_title_guidui";
		}else{
			btnname.spriteName = "B_title_yaoq";
		}
		if(state == 0){
			bool isok = PartnerManager.getPartnerInfo(partnerid).need_level <= RoleManager.getInstance().GetMainRoleGrade();
			btntra.GetComponent<AdButtonUpdate>().SetActiveState(isok);
		}else if(state == 2){
			btntra.GetComponent<AdButtonUpdate>().SetActiveState(false);
		}else{
			btntra.GetComponent<AdButtonUpdate>().SetActiveState(true);
		}
		btntra.GetComponent<ZMPartnerBtnUpdate>().SetStateid(state,partnerid);
	}
	
	
	
	// 右边伙伴信息显示
    public void setPartnerInfo(int id, int type, int wndtype, bool updateani = true)
    {
		// Details are filled only while the window is on the recruit tab and an AdUI_BZ object
		// exists. The name lookup only tests that the window exists; zmWndObj is then set to the
		// current content panel.
		if(AdUI_BZUpdate.currWndType != 1){
			return ;
		}
		zmWndObj = GameObject.Find("AdUI_BZ");
        if (zmWndObj == null)
        {
            return;
        }
		zmWndObj = AdUI_BZUpdate.currWndObj;
		GameObject tips = GameObject.Find("AdZm_Tips");
		if(!tips){
			tips = UIManager.AddSinglePrefabObj(zmWndObj.transform, "AdZm_Tips");
		}
		tips.transform.localPosition = new Vector3(0,0,-5000);
		
		UILabel TiZhi,zhiye,shengming,shengfa,STMessage,ParterName,liliang,Level,lingli,needgrade;
		UISprite STName;
		string text_tizhi=string.Empty,text_zhiye=string.Empty,text_shengming=string.Empty,text_shengfa=string.Empty,text_STMEssage=string.Empty,text_ParterName=string.Empty,text_liliang=string.Empty,text_Level=string.Empty,text_lingli=string.Empty;
		int needplot=0;
		needplot = PartnerManager.getPartnerInfo(id).need_level;
		// Types 0 and 2 use the static partner table, so only the name, family and level 1 are
		// known and the other stats show "?". Other types read the player's own partner record for
		// real values.
		if(type==0||type==2)
		{
			PartnerManager.PartnerInfoStruct bg = PartnerManager.GetPartnerInfo(id);
			text_tizhi="?";
			text_zhiye=FamilyManager.getInstance().GetFamilyName(bg.FamilyID);
			text_shengming="?";
			text_shengfa="?";
			text_ParterName = bg.Name;
			text_liliang="?";
			text_lingli="?";
			text_Level=string.Empty+1;
		}
		else
		{
			PartnerManager.PlayerPartnerStru bg = PartnerManager.GetMyPartnerInfo(id);
			text_tizhi=string.Empty+bg.Constitution;
			text_zhiye=FamilyManager.getInstance().GetFamilyName(PartnerManager.GetPartnerFamilyid(id));
			text_shengming=string.Empty+bg.Maxlife;
			text_shengfa=string.Empty+bg.Method;
			text_ParterName=string.Empty+PartnerManager.GetPartnerName(id);
			text_liliang=string.Empty+bg.Power;
			text_lingli=string.Empty+bg.Spiritforce;
			text_Level = string.Empty+bg.Grade;
		}
		Transform tmpra=tips.transform.FindChild("RightMessge");
		TiZhi = tmpra.FindChild("tizhi").GetComponent<UILabel>();
		zhiye = tmpra.FindChild("zhiye").GetComponent<UILabel>();
		shengming = tmpra.FindChild("shengming").GetComponent<UILabel>();
		shengfa = tmpra.FindChild("shenfa").GetComponent<UILabel>();
		STMessage = tmpra.FindChild("STmessge").GetComponent<UILabel>();
		ParterName = tmpra.FindChild("Name").GetComponent<UILabel>();
		liliang = tmpra.FindChild("liliang").GetComponent<UILabel>();
		Level = tmpra.FindChild("Level").GetComponent<UILabel>();
		needgrade = tmpra.FindChild("needGrade").GetComponent<UILabel>();
		STName = tmpra.FindChild("STname").GetComponent<UISprite>();
		lingli = tmpra.FindChild("lingli").GetComponent<UILabel>();
		TiZhi.text = string.Empty+text_tizhi;
		zhiye.text = string.Empty+text_zhiye;
		shengming.text = string.Empty+text_shengming;
		shengfa.text = string.Empty+text_shengfa;
		STMessage.text = string.Empty+PartnerManager.getSkillDesc(id);
		ParterName.text = string.Empty+text_ParterName;
		liliang.text = string.Empty+text_liliang;
		Level.text = string.Empty+text_Level;
		lingli.text = string.Empty+text_lingli;
		// A need level of 0 leaves this label empty.
		needgrade.text = needplot!=0?"需求等级:"+needplot:string.Empty;
		
		// The skill list is indexed at 0, so the partner needs at least one skill; the first skill
		// id chooses the STname sprite.
		List<FightSkillManager.SkillStru> skilllist = FightSkillManager.getInstance().getSkillList(GlobalObject.gMySelfId,id);
		int STname = skilllist[0].skillid;
		STName.spriteName = IconManager.getInstance().getStNameImg(STname);
		
		// With updateani false, the portrait keeps whatever sprite it had before.
		if(updateani)
		{
			string icon_atlaspath = PartnerManager.getPartnerInfo(id).atlas200;
			string icon_name = PartnerManager.getPartnerInfo(id).icon200;
			UIAtlas icon_atlas= AtlasManager.getInstance().GetResAtlasObj(icon_atlaspath);
			Transform tf=tips.transform.FindChild("RoleIcon");
			tf.GetComponent<UISprite>().atlas = icon_atlas;
			tf.GetComponent<UISprite>().spriteName = icon_name;
		}
		
		// The type argument doubles as the button state, so the same codes drive both the button's
		// look and its action.
		ChangeZmButtonState(id,type);
    }
	
	public void UpdateSwTq()
	{
		// Fills the shengwang label with the role's pre grade and the tongqian label with its
		// silver amount. It does this only when a content panel exists and the window is on the
		// recruit tab.
		if(AdUI_BZUpdate.currWndObj != null){
			if(AdUI_BZUpdate.currWndType != 1){
				return;
			}
			Transform tra = AdUI_BZUpdate.currWndObj.transform.FindChild("value");
			
			int peNum = RoleManager.getInstance().GetRolePreGrade(GlobalObject.gMySelfId);
			tra.FindChild("shengwang").GetComponent<UILabel>().text = string.Empty + peNum;
			
			int tongqianNum = RoleManager.getInstance().GetRoleMOnyInfo().SilverNum;
			tra.FindChild("tongqian").GetComponent<UILabel>().text = DataManager.getInstance().ConvertString(tongqianNum);
		}
	}
}
