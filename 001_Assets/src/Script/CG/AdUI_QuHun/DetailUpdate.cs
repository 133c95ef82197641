/*
 * Handles the enhance, buy and advance buttons for the selected equipment. Each handler first
 * calls GetEquipDetail to copy the current partner and slot from QhJjManager; the player's own id
 * becomes 999 there and is sent to the server as 0. Copper actions check GetTongQianNum first, and
 * the advance actions need this button's AdButtonUpdate to be active.
 */
using UnityEngine;

public class DetailUpdate : AllWndEvent 
{

	int partnerid = 0;
	int equippos = 0;
    public int needtongqian = 0;
	public int equipid = 0;
	public int needyuanbao = 0;
	public bool isNull = false;
	void EquipIntensifyEvent() //装备强化
	{
		// With isNull set, the click buys instead of enhancing, and the flag is cleared for the
		// next click.
		if(isNull == true)
		{
			EquipBuyEvent();
		  isNull = false;
			return;
		}
		int tongqian = RoleManager.getInstance().GetTongQianNum();
		if(needtongqian <= tongqian )
		{
			GetEquipDetail();
			int id = partnerid == 999?0:partnerid;
			SocketSend.SendDataToServer("d%d%d%d", 562 ,id,0, equippos);

		}
		else
		{
			WarnInfoManager.getInstance().ShowWarnInfo("铜钱不足", 4);
		}
	}
     void EquipBuyEvent() //装备//购买
	{
		int tongqian = RoleManager.getInstance().GetTongQianNum();

        // The stored cost is replaced by the price of equipid before the check.
        needtongqian = EquipManager.GetEquipPrice(equipid);

		if(needtongqian <= tongqian )
		{
			GetEquipDetail();
			int id = partnerid == 999?0:partnerid;
			SocketSend.SendDataToServer("d%d%d", 564 , equipid,id);

		}
		else
		{
			WarnInfoManager.getInstance().ShowWarnInfo("铜钱不足", 4);
		}
	}
	void EquipAdvanceEvent() //装备 进阶
	{
		if(GetIfActive("Button_ZZ") == false)
		{
			return;
		}
		GetEquipDetail();
		int id = partnerid == 999?0:partnerid;
        SocketSend.SendDataToServer("d%d%d%d%d", 563, id, 0, equippos, 0);
		MusicEffectUpdate.PlayOneShotByID(1029); //装备进阶的时候的音效

	}

	void EquipGlodAdvance()
	{
		if(GetIfActive("Button_YBZZ") == false)
		{
			return;
		}
		GetEquipDetail();

		int equipId = 0;
		int shengji = 0;
		// The lookup runs while the player is still 999; just after, partnerid is rewritten to 0
		// and stays so until GetEquipDetail runs again.
		PartnerManager.GetPartnerEquipid(partnerid, equippos,ref equipId, ref shengji);

		if(equipId != 0)
		{
			partnerid = partnerid == 999?0:partnerid;
			
			QhJjManager.getInstance().Setdata(needyuanbao, partnerid, equippos);	
			
			WarnInfoManager.getInstance().ShowWarnFram5("本次晋阶装备需要花费" + needyuanbao + "元宝", 7);	
		}	
	}

	bool GetIfActive(string cwndname)
	{
		return 	gameObject.GetComponent<AdButtonUpdate>().activeState;
	}

	void GetEquipDetail()
	{
		int cpartnerid = QhJjManager.getInstance().currPartnerId;
		cpartnerid = cpartnerid == GlobalObject.gMySelfId?999:cpartnerid;

		equippos = QhJjManager.getInstance().currEquipPos;
		
		partnerid = cpartnerid;
	}
}
