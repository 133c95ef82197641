/*
 * Action button in the partner detail tip. ZMManager.ChangeZmButtonState stores a state and
 * partner id here through SetStateid. ZmEvent copies the state into ZMManager.zmControlType, then
 * state 0 recruits through ZhaoM, while states 1 and 3 send the battle command with flag 1 or 0.
 * Unless a check returns early, the button's parent object is destroyed afterwards.
 */
using UnityEngine;
using System;

public class ZMPartnerBtnUpdate : AllWndEvent {

    int buttonstate;
    int partnerid;
    void ZmEvent()
    {
		if(partnerid == 0){
			WarnInfoManager.getInstance().ShowWarnInfo("伙伴不存在!", 4);
			return ;
		}
		ZMManager.getInstance().zmControlType = buttonstate;
		switch(buttonstate)
        {
            case 0:
                ZhaoM(partnerid);
                break;
            case 1:
				// With eight or more partners, adding one to the team is refused before any
				// request is sent.
				if(PartnerManager.gerMyPartnerNum() >= 8 ){
					WarnInfoManager.getInstance().ShowWarnFram("队伍已满", 0);
					return;
				}
                // 把伙伴加入到队伍中
                SocketSend.SendDataToServer("d%d%d", new object[] { (Int32)Cmd_UI.CMD_SET_PARTNER_PARTNER_BATTLE, partnerid ,1});
                break;
            case 3:
                // 把伙伴从队伍中收回
                SocketSend.SendDataToServer("d%d%d", new object[] {  (Int32)Cmd_UI.CMD_SET_PARTNER_PARTNER_BATTLE, partnerid, 0 });
                break;
        }
		Destroy(transform.parent.gameObject);
		
	}

    // 招募伙伴函数
    public void ZhaoM(int id)
    {
		PartnerManager.PartnerInfoStruct bg = PartnerManager.getPartnerInfo(id);
		bool isplayed = StoryManager.getInstance().GetStoryIfPlay(bg.needplot);
		if(isplayed){
			WarnInfoManager.getInstance().ShowWarnInfo("您尚未通关该伙伴所在剧情副本，不能邀请！", 3);
			return ;
		}
        // ZhaoM stops at the first failed check, in this order: story flag, partner cost against
        // the silver amount, team size. Only after all three pass does it send the request, show
        // the success text and play the sound.
        if (PartnerManager.getMoney(id) > RoleManager.getInstance().GetRoleMOnyInfo().SilverNum)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("铜钱不足", 4);
            return;
        }
		if(PartnerManager.gerMyPartnerNum() >= 8 ){
			WarnInfoManager.getInstance().ShowWarnInfo("队伍已满", 4);
			return;
		}
        
        // 招募伙伴
        SocketSend.SendDataToServer("d%d", new object[] { (Int32)Cmd_UI.CMD_BARGAIN_PARTNER, id });
        WarnInfoManager.getInstance().ShowWarnInfo("成功招募新伙伴", 4);
		MusicEffectUpdate.PlayOneShotByID(1017);
    }

    public void SetStateid(int state, int id)
    {
        buttonstate = state;
        partnerid = id;
    }
}
