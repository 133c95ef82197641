/*
 * Fills every empty equipment slot of the main role or a partner in one action. For slots 1 to 6
 * it skips occupied slots, asks the bag for a recommended piece and sends an equip request for it.
 * When the bag has nothing suitable, it sends a buy request for a default equipment id if the
 * player has enough coins.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneKeyDress : MonoBehaviour {
    public int type = 0;//1为人物界面的一键穿戴，2位强化界面的一键穿戴
    void butDownEvent()
    {
        int equipid = 0;
        int pos = -1;
        int partnerid = 0;
        List<int> list = new List<int>();

        if (type == 1)
        {
            partnerid = RoleManager.getInstance().GetLookupPartnerid();
		}
		else if (type == 2)
		{
			partnerid = QhJjManager.getInstance().currPartnerId;
			// The strengthening window stores the player's own id, which is turned into 999 so the
			// main role paths below are taken. For a type other than 1 or 2, partnerid stays 0.
			partnerid = partnerid == GlobalObject.gMySelfId ? 999 : partnerid;
		}

		for (int i = 1; i < 7; i++)
		{
			equipid = GetCurrPosEquipid(partnerid, i);
			if(equipid != 0)
			{
				//装备上有装备直接下一个
				continue;
			}			
			// equipid is 0 here because occupied slots were skipped, so a value still 0 after this
			// call means the bag had no candidate.
			BagManager.getInstance().GetReCommandEquipId(i, partnerid, ref equipid, ref pos, ref list);
			if (equipid != 0)
			{
				SendEquipMess(partnerid, pos, i);
			}
			else
			{
				//判断是否需要补充
				equipid = GetRecommandEquip(i,partnerid);
				EquipBuy(partnerid, equipid);
			}
        }
    }
    /// <summary>
    /// 装备佩戴请求
    /// </summary>
    /// <param name="partnerid"></param>
    /// <param name="pos">位置信息</param>
    /// <param name="equippos">1- 6</param>
    void SendEquipMess(int partnerid, int pos, int equippos)
    {
        // Partners and the main role use different request layouts: the partner form sends the
        // partner id and the bag pos, and the role form sends the bag pos and the target slot.
        if (partnerid != 999)
        {
            SocketSend.SendDataToServer("d%d%d%d", 776, partnerid, pos, 1);           //穿戴宠物
        }
        else
        {
            SocketSend.SendDataToServer("d%d%d%d", 521, 1, pos, equippos);                                     //脱穿装备指令,装备                      
        }
    }
	void EquipBuy(int partnerid,int equipid)
	{
		int playertongqian = RoleManager.getInstance().GetTongQianNum();
		int needtqian = EquipManager.GetEquipPrice(equipid);
		// A price equal to the coin count is still affordable.
		if(needtqian <= playertongqian)
		{
			// The buy request uses 0 for the main role instead of 999.
			int tid = partnerid == 999 ? 0 : partnerid;
			SocketSend.SendDataToServer("d%d%d", 564, equipid, tid);
		}
		else
		{
			WarnInfoManager.getInstance().ShowWarnInfo("铜钱不足", 4);
		}
	}

	int GetRecommandEquip(int equippos,int partnerid)
	{
		int equipid = 0;
		// Slot 1 depends on family, so family 2 gives 100112; other slots ignore family, so slot 4
		// gives 100103.
		if (equippos == 1)
		{
			int equipfamily = PartnerManager.GetPartnerFamilyid(partnerid);
			equipid = 100110 + equipfamily;
		}
		else
		{
			equipid = 100100 + equippos - 1;
		}
		return equipid;
	}
	/// <summary>
	/// 获取当前位置的装备
	/// </summary>
	int GetCurrPosEquipid(int partnerid,int pos)
	{
		int equipid = 0;
		int equiplv = 0;
		// 999 reads the main role's slot from RoleManager; any other id reads the partner's slot,
		// and the level output is ignored.
		if (partnerid != 999)
		{
			PartnerManager.GetPartnerEquipid(partnerid,pos, ref equipid,ref equiplv);
		}
		else
		{
			RoleManager.EquipInfoStru stru = new RoleManager.EquipInfoStru();
			RoleManager.getInstance().GetEquipStruByid(pos, ref stru);

			equipid = stru.Equipid;
		}
		return equipid;
	}
}
