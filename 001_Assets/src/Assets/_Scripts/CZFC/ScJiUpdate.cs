/*
 * Equipment advancement button handlers. EquipAdvanceEvent reads the current equipment and
 * position from QhJjManager. When an equipment is selected, it closes the skill window and sends
 * request 563 with the partner id, or 0 for the player. EquipGlodAdvance asks the player to
 * confirm paying needyuanbao ingots and passes amount, player id and position to
 * QhJjManager.Setdata.
 */
using UnityEngine;

public class ScJiUpdate : AllWndEvent
{
    public int equipid;
    public int equippos;
    public int needyuanbao;

    /// <summary>
    /// 装备进阶
    /// </summary>
    void EquipAdvanceEvent()
    {
        equipid = QhJjManager.getInstance().currEquipID;
        equippos = QhJjManager.getInstance().currEquipPos;

        //按钮激活状态
        if (!this.GetComponent<AdButtonUpdate>().activeState) return;

        int bagpos=BagManager.getInstance().GetPropBagPos(equipid);
        if (equipid != 0)
        {
            ScJnManager.getInstance().DestoryWndData();
            //如果给宠物进阶装备，需要传递归属，让服务端计算金钱消耗
            if (QhJjManager.getInstance().currPartnerId == GlobalObject.gMySelfId)
            {
				// 0 in the partner field stands for the player's own equipment.
				SocketSend.SendDataToServer("d%d%d%d%d",563,0,0,equippos ,0);
            }
            else
            {
				SocketSend.SendDataToServer("d%d%d%d%d",563,QhJjManager.getInstance().currPartnerId, 0, equippos, 0);
            }


            //进阶音效
            MusicEffectUpdate.PlayOneShotByID(1029);
        }
        else
        {
            WarnInfoManager.getInstance().ShowWarnInfo("进阶装备不存在!", 4);
        }
    }

    /// <summary>
    /// 制作装备时元宝制作装备
    /// </summary>
    void EquipGlodAdvance()
    {

        Transform tran=transform.FindChild("Button_YBZZ");
        if (!tran.GetComponent<BtnChangeBg>().GetifActive()) return;

        int bagid = BagManager.getInstance().GetPropBagPos(equipid);
        // 999 is treated as "not in the bag". equipid here is whatever value was last assigned,
        // such as by EquipAdvanceEvent.
        if (bagid != 999)
        {

            string mesg = "本次进阶装备需要花费" + needyuanbao + "元宝";
            WarnInfoManager.getInstance().ShowWarnFram5(mesg,19, "元宝制作", bagid);
            QhJjManager.getInstance().Setdata(needyuanbao, GlobalObject.gMySelfId, equippos);
        }
        else
        {
            WarnInfoManager.getInstance().ShowWarnInfo("装备不存在", 4);

        }
    }
}
