/*
 * Button handlers for an item tooltip popup. SetItemProp must run first: it stores the item id,
 * position, type and window type. For a nonzero window type it also fills in the icon, name and
 * attribute text and swaps out buttons. UseEvent branches first on the window type, then on the
 * item type, and sends server requests or opens follow-up menus. The popup destroys itself after
 * most actions, but some branches return early and leave it open.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemTipsUpdate : AllWndEvent {
    int itemid;
    int itempos;
    int itemtype;
	int wndType=0;

    int giftType = 0;
	
    void UseEvent()
    {
        int capacityPos = BagManager.getInstance().GetCapacityPos();
		// A value of 10000 or more from GetCapacityPos is treated as a full bag. Because this
		// check runs before every branch, equipped items are also refused when the bag is full.
		if (capacityPos>=10000){
            WarnInfoManager.getInstance().ShowWarnInfo("背包已满!", 4);
            Destroy(gameObject);
            return;
        }
		if (wndType == 1) {
			int partnerId=RoleManager.getInstance().GetLookupPartnerid();
			if(partnerId!=999){
				// Partner id 999 selects the second request form, which carries the free bag slot
				// instead of the partner id.
				SocketSend.SendDataToServer("d%d%d%d",776,partnerId,itempos,0);
				MusicEffectUpdate.PlayOneShotByID(1026);
			}else{
				SocketSend.SendDataToServer("d%d%d%d",521,2,itempos,capacityPos);
				MusicEffectUpdate.PlayOneShotByID(1026);
			}
            Destroy(gameObject);
			return;
		}
		
        BagItem mBagItem = PropItem.GetItem(1, itempos);
        switch (itemtype)
        {
            case (int)BagManager.propType.SCJN:
			case (int)BagManager.propType.XWSCJN:
				// gerItemMake turns the item id into the skill id that is used to check whether
				// the skill is already known.
				int skillId=ItemManager.gerItemMake(itemid);
				bool ishaveLearned=ScJnManager.getInstance().GetScJnStudy(skillId);
				if(ishaveLearned){  //已经会了此武功
					WarnInfoManager.getInstance().ShowWarnInfo("你已经学会",4);
				}else{
					// The success message is shown right after sending, without waiting for any
					// reply from the server.
					SocketSend.SendDataToServer("d%d%d%d%d",567,1,itempos,999,0);
					//提示条消息
					WarnInfoManager.getInstance().ShowWarnInfo("学习成功",4);
                    MusicEffectUpdate.PlayOneShotByID(1033);
				}
			break;
			//装备碎片
		case (int)BagManager.propType.AST_CARD:
			AdUI_RoleUpdate.currWndType = 6;
			GameObject roleOBj=RoleManager.getInstance().LoadRoleWnd(GlobalObject.gMySelfId,1,true);
			break;
            case (int)BagManager.propType.GIFT:  //礼包
			//体力包
			if(mBagItem.mPropStru.iconid==500013){
				List<int> mdata=PartnerManager.getPartnerList();
				// A partner list with one entry or fewer counts as having no partner. Returning
				// here skips the Destroy at the end, so the popup stays open.
				if(mdata.Count<=1){
					WarnInfoManager.getInstance().ShowWarnInfo("当前没有伙伴可以服食丹药", 4);
					return;
				}
				mBagItem.mPropStru.oldpos = itempos;
				DynMenuManager.getInstance().SetCurrMenuData(mBagItem);
				DynMenuManager.getInstance().SetCurrMenuData(mBagItem);
				object[] objects=new object[mdata.Count];
				for(int i=0;i<mdata.Count;i++){
					objects[i] = mdata[i];
				}
				DynMenuManager.getInstance().CreateDynMenu(2, objects);
				return;

			}else if(mBagItem.mPropStru.iconid>500000
				&&mBagItem.mPropStru.iconid<500004) { //赠送礼包
				int tempid=mBagItem.mPropStru.iconid;
				// Only item ids 500002 and 500003 set giftType, to 1 and 2. Id 500001 keeps the
				// field's previous value, which starts at 0. SendGift later reads this value when
				// the menu calls back.
				if (itemid == 500002) {
					giftType = 1;
				} else if (itemid == 500003) {
					giftType = 2;
				}
                GameObject shareObj = UIManager.AddSinglePrefabObj("AdUI_Bag", "AdUI_DynMenu");
                shareObj.transform.localPosition = new Vector3(0, 0, -100);
                shareObj.GetComponent<AdUI_DynMenu>().SetData(0, SendGift);
			}else{
				BaoXiangUse();
			}
			break;
            case 9://坐骑装备
			List<int> partnerList=PartnerManager.getPartnerList();
			DynMenuManager.getInstance().SetCurrMenuData(mBagItem);
			object[] partners=new object[partnerList.Count];
			for(int i=0;i<partnerList.Count;i++){
				partners[i] = partnerList[i];
			}
			DynMenuManager.getInstance().CreateDynMenu(1, partners);
			break;
        }
        // Type 9 keeps the popup open while the partner menu is shown. Other types close it,
        // including types that no case handles.
        if (itemtype != 9)
        {
            Destroy(gameObject);
        }
	}
    
    /// <summary>
    /// Callback passed to AdUI_DynMenu. It sends the chosen friend id together with the giftType
    /// chosen in UseEvent.
    /// </summary>
    void SendGift(int friendid)
    {
        //发送送礼信息
        SocketSend.SendDataToServer("d%d%d", 545, friendid, giftType);
    }

	//出售物品
    void SaleEvent()
    {
		SocketSend.SendDataToServer("d%d%d", 529, 1, itempos);
		MusicEffectUpdate.PlayOneShotByID(1032);
		Destroy(gameObject);
    }
    void QhEvent()
    {
        AdUI_LB.currWndType = 0;
        GameObject lbwnd = LBManager.getInstance().LoadLBWnd(GlobalObject.gMySelfId, true);
    }
    void JJEvent()
    {
        Destroy(this.gameObject);
    }
    //前往副本
    void QwFbEvent()
    {        
        int copyid = AutoFindWayManager.getInstance().DuplicatedId;
        if (!DuplicateManager.getInstance().GetifCopyFinish(copyid))
        {
            WarnInfoManager.getInstance().ShowWarnInfo("副本未开放", 4);
            return;
        }
        int scneId = DuplicateManager.getInstance().GetDuplicateInScene(copyid);
        // Copy ids above MinElitDupliteId open the elite copy window. Lower ids open the regular
        // map and set CheckRoleManger's pWndId to 117 first.
        if (copyid > DuplicateManager.MinElitDupliteId)
        {
            //加载精英副本界面
            EliteCopyManager.getInstance().LoadElitCopyWnd(scneId, 117);
        }
        else
        {
            CheckRoleManger.getInstance().pWndId = 117;
            DuplicateManager.getInstance().LoadDuplicateMapUI(scneId);
        }
        
    }
    void BaoXiangUse()
    {
        int capacityPos = BagManager.getInstance().GetBagCapaCity();
        // Opening requires GetBagCapaCity to return a positive value. The request reuses the same
        // message form as learning a skill book.
        if (capacityPos <= 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("背包空间不足!", 4);
            return;
        }
        SocketSend.SendDataToServer("d%d%d%d%d", 567, 1, itempos, 999, 0);
    }
    public void SetItemProp(int id,int pos,int type,int wndType=0,int num=1){
		this.itemid = id;
		this.itempos = pos;
		this.itemtype = type;
		this.wndType =wndType;
		//装备部分
		if(wndType !=0){
			int partnerid = AdUI_RoleUpdate.getPartnerId();
			int itemstrength =0;
			int itemIdEx = id;   //装备打开时上个界面传进来的id有问题，得重新取
			if(partnerid!= GlobalObject.gMySelfId || partnerid!=999){
				PartnerManager.GetPartnerEquipid(partnerid,pos,ref itemIdEx,ref itemstrength);
			}else{
				RoleManager.EquipInfoStru infoEx;
				infoEx = new RoleManager.EquipInfoStru();
				RoleManager.getInstance().GetEquipStruByid(pos,ref infoEx);
				itemstrength = infoEx.Strengthengrade;
			}

	
			EquipManager.EquipInfoStruct info;
			info = new EquipManager.EquipInfoStruct();
			EquipManager.getEquipStru(itemIdEx,ref info);

			Transform obj = transform.FindChild("Grade");

			obj = transform.FindChild("ItemIcon");
			// Ids strictly between 100000 and 200000 take their icon from the equipment atlas. All
			// other ids use the bag icon sprite name.
			if (id < 200000 && id > 100000)
			{
				AtlasManager.getInstance().ModifyZbIcon(obj, id,"Null");
			}
			else
			{
				((UISprite)obj.GetComponent("UISprite")).spriteName = IconManager.getInstance().GetbagIconName(id);
			}
			
			obj = transform.FindChild("Name");
			((UILabel)obj.GetComponent("UILabel")).text = EquipManager.GetEquipName(id);
			
			obj = transform.FindChild("shuxing/shuxingAll");
			// The player's own id is passed as 999 to the tooltip builder. Other partners are
			// passed by their id.
			string shu=TooltipsManager.GetEquipTooltipNam(id,pos,2,wndType,(partnerid==GlobalObject.gMySelfId)?999:partnerid,false);
			((UILabel)obj.GetComponent("UILabel")).text =shu;
			
			// In the equipment view the sell button is removed, the equip button's background is
			// swapped, and the go-to-copy button, if present, is hidden.
			Destroy( transform.FindChild("Button_CS").gameObject);
			((UISprite)transform.FindChild("Button_ZB/Background").GetComponent("UISprite")).spriteName = "B_title_xiex";
			Transform qwfb = transform.FindChild("Button_QWFB");
			if (qwfb != null)
			{
				qwfb.gameObject.SetActive(false);
			}
		}
	}

}
