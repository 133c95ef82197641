/*
 * Decodes server packets by command id and passes their fields to the game's managers.
 * ReceiveMessage walks each body with one cursor, pos, reading ints and zero-terminated UTF-8
 * strings in field order through ReadInt, ReadString and ReadIntList. ReadInts instead decodes a
 * fixed number of ints from the start of the body. Repeated records are read by looping while
 * another record still fits. When the body runs out, the readers return 0 or an empty string
 * instead of throwing, so short bodies yield default values. The three public fight helpers reuse
 * ReadInts on queued fight messages to collect effects to load, decide whether the next animation
 * must wait, and fold follow-up hits into a group skill.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public static class SocketReceive
{
    //接收服务器数据(协议号,报文体) 报文体格式与SocketSend相同: int为4字节小端, string为UTF8以0结尾
    public static void ReceiveMessage(int treaty, byte[] data)
    {
        // Every ReadInt, ReadString or ReadIntList call with ref pos advances this cursor, and C#
        // evaluates arguments left to right, so the nested calls in one argument list read the
        // fields in wire order.
        int pos = 0;
        switch (treaty)
        {
            case CommandID.LOGINGAME:
            case CommandID.LOGINGAME_PC://0失败 1成功{角色id,服务器时间} 2新帐号(开场动画,建角色)
                // The first int selects the outcome; only outcome 1 goes on to read the role id
                // and server time that follow it.
                switch (ReadInt(data, ref pos))
                {
                    case 0:
                        LoginManager.getInstance().LoginExceptionEvent();
                        LoginManager.getInstance().SetLoainButState(true);
                        break;
                    case 1:
                        GlobalObject.gMySelfId = ReadInt(data, ref pos);
                        GlobalObject.gServerTime = ReadInt(data, ref pos);
                        break;
                    case 2:
                        OpenAniManger.getInstance().InitOpenAni();
                        break;
                }
                break;
            case CommandID.CHECKUSERNAME://1名字可用
                // Result 1 clears isGetName; any other value, including the 0 an empty body gives,
                // asks for another random name.
                if (ReadInt(data, ref pos) == 1)
                    NameManager.getInstance().isGetName = false;
                else
                    NameManager.getInstance().getRandomName();
                break;
            case CommandID.UI_WARNINFO:
                // Server notices are shown as floating text in the red style, since FontType.Red
                // is 4.
                WarnInfoManager.getInstance().ShowWarnInfo(ReadString(data, ref pos), 4);
                break;
            case CommandID.ROLE_BASEINFO:
                {
                    int id = ReadInt(data, ref pos);
                    string name = ReadString(data, ref pos);
                    // Everything after the name is read as one int list; the call below uses v[0]
                    // to v[26], so the body must carry at least 27 ints after the name.
                    int[] v = ReadIntList(data, ref pos).ToArray();
                    RoleManager.getInstance().AddRoleInfoToList(id, name, v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12], v[13],
                        v[14], v[15], v[16], v[17], v[18], v[19], v[20], v[21], v[22], v[23], v[24], v[25], v[26]);
                }
                break;
            case CommandID.ROLE_MONYINFO:
                RoleManager.getInstance().ModifyRoleMonyInfo(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.ROLE_INOUTSCENE://{角色id,地图id,x,y} 自己换地图时进加载场景
                {
                    // Only four fixed ints are needed; a missing v[1] reads as 0 and, for another
                    // role, is handled as leaving the map.
                    int[] v = ReadInts(data, 4);
                    if (v[0] != GlobalObject.gMySelfId)
                    {
                        if (v[1] == 0)//离开了地图
                            RoleManager.getInstance().DeleteSceneRole(v[0]);
                        else
                            RoleManager.getInstance().AddMapRoleToList(v[0], v[1], v[2], v[3]);
                        // This break leaves the whole switch, so only a packet about our own role
                        // changes the current map.
                        break;
                    }
                    // The previous map id is saved before being overwritten, then LoadingScene is
                    // opened through one of two paths depending on gbEnterMap.
                    GlobalObject.gOldMapId = GlobalObject.gCurrMapId;
                    GlobalObject.gCurrMapId = v[1];
                    if (GlobalObject.gbEnterMap)
                        GlobalObject.LoadU3dScene("LoadingScene");
                    else
                        Application.LoadLevel("LoadingScene");
                }
                break;
            case CommandID.NEWLOGIN:
                LoginManager.getInstance().NewLoginMess(ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_LIENUPMESS://阵型{userid,9个位置}
                // The user id is read first, then every remaining int becomes the formation list.
                PartnerManager.LoadParnterToList(ReadInt(data, ref pos), ReadIntList(data, ref pos));
                PartnerManager.InitPartnerSort();//背包等处的角色菜单要用排好的伙伴列表
                break;
            //社交: 聊天、好友、信件与奖励、仙缘
            case CommandID.UI_CHATINFO://{频道,发送者id,名字,内容,私聊对象名字,对象id}
                {
                    // Name and content are kept in locals because the roll-chat line below reuses
                    // them.
                    int channel = ReadInt(data, ref pos);
                    int sendid = ReadInt(data, ref pos);
                    string sendname = ReadString(data, ref pos);
                    string content = ReadString(data, ref pos);
                    ChatManager.AddChatInfo(channel, sendid, sendname, content, ReadString(data, ref pos), ReadInt(data, ref pos));
                    MainUIManager.getInstance().ShowRollChat(sendname + ":" + content);
                }
                break;
            case CommandID.CHAT_OFFLINELOG://离线私聊{发送者id,名字,内容}
                {
                    int sendid = ReadInt(data, ref pos);
                    // Offline messages are stored on the fixed channel value 16, with our own name
                    // and id as the private-chat target.
                    ChatManager.AddChatInfo(16, sendid, ReadString(data, ref pos), ReadString(data, ref pos), RoleManager.getInstance().GetMainRoleName(), GlobalObject.gMySelfId);
                    OutlineManager.getInstance().OutlineChatInfo(sendid);
                }
                break;
            case CommandID.ROLE_MYFRIEND://{类型,id,名字,等级,门派,性别,亲密度,在线,仙缘,仙缘时间,助战次数}
                {
                    int type = ReadInt(data, ref pos);
                    int id = ReadInt(data, ref pos);
                    string name = ReadString(data, ref pos);
                    int[] v = ReadIntList(data, ref pos).ToArray();
                    // The call uses v[0] to v[7], so at least eight ints must follow the name.
                    FriendManager.AddFriendToList(type, id, name, v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7]);
                }
                break;
            case CommandID.UI_DELFRIEND:
                FriendManager.DelFriendFromList(ReadInt(data, ref pos));
                break;
            case CommandID.FRIEND_YJZY://推荐好友{名字,id,性别,等级,门派}
                YJZYManager.getInstance().SaveYjzyInfo(ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.REWARD_INFO://{玩家id,奖励id,类型,内容,过期时间,过期元宝,保留时间,发放时间,参数1~3}
                {
                    int playerid = ReadInt(data, ref pos);
                    int rewardid = ReadInt(data, ref pos);
                    int type = ReadInt(data, ref pos);
                    string msg = ReadString(data, ref pos);
                    int[] v = ReadIntList(data, ref pos).ToArray();
                    // The call uses v[0] to v[6], so at least seven ints must follow the message
                    // string.
                    MsgManager.addMsg(new Msg(playerid, rewardid, type, msg, v[0], v[1], v[2], v[3], v[4], v[5], v[6]));
                }
                break;
            case CommandID.XY_CONNECTXY://{自己id,好友id,类型,结果}
                XyManager.getInstance().XyControlResult(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            //帮会
            case CommandID.BH_LIST://帮派列表一页{总页数,页,排名,名字,id,帮主,等级,人数,是否已申请}...
            // All four ids share this record loop; only BH_LIST reloads the list afterwards and
            // only BH_QUERY checks each name.
            case CommandID.BH_QUERY:
            case CommandID.BH_ASKFORJOINBH:
            case CommandID.BH_CANCELASKFOR:
                {
                    int page = 0;
                    // Each pass reads one whole record, and the loop stops once fewer than four
                    // bytes remain, so an empty body stores nothing.
                    while (pos + 4 <= data.Length)
                    {
                        int sumpage = ReadInt(data, ref pos);
                        page = ReadInt(data, ref pos);
                        int ranking = ReadInt(data, ref pos);
                        string bhname = ReadString(data, ref pos);
                        BanghuiManager.getInstance().SaveBanghuiInfo(sumpage, page, ranking, bhname, ReadInt(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                        if (treaty == CommandID.BH_QUERY)
                            BanghuiManager.getInstance().JudgeCurrBhExit(bhname);
                    }
                    // page keeps the value from the last record and stays 0 when no record was
                    // read, so an empty list triggers no reload.
                    if (treaty == CommandID.BH_LIST && page != 0)
                        BanghuiManager.getInstance().LoadBanghuilist(page);
                }
                break;
            case CommandID.BH_CREATEBH:
                BanghuiManager.getInstance().CreateBhResult(ReadInt(data, ref pos));
                break;
            case CommandID.BH_USERINFO://{帮派id,职位,帮派名}
                BanghuiManager.getInstance().MySelfBhInfo(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadString(data, ref pos));
                break;
            case CommandID.BH_DETAILS://{id,名字,帮主,等级,排名,人数,上限,经验,升级经验,公告,宣言}
                BanghuiManager.getInstance().ShowLookupbhUI(ReadInt(data, ref pos), ReadString(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos),
                    ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadString(data, ref pos), ReadString(data, ref pos));
                break;
            case CommandID.BH_MEMBERLIST://{0删除/1更新,帮派id,职位,userid,名字,性别,职业,等级,排名,今日贡献,总贡献,登录时间,申请时间,在线}...
                // Each pass reads one member record of 13 ints and one string, until fewer than
                // four bytes are left.
                while (pos + 4 <= data.Length)
                    BanghuiManager.getInstance().SaveBhMemberlist(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos),
                        ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.BH_EXITBH://1退出 0解散
            case CommandID.BH_DISMISS:
                BanghuiManager.getInstance().ResolvingBh(ReadInt(data, ref pos));
                break;
            case CommandID.BH_ASKFORLIST://{权限,userid,名字,性别,职业,等级,排名,贡献,总贡献,登录时间,申请时间}...
                while (pos + 4 <= data.Length)
                    BhSqManager.getInstance().SaveJoinBhlog(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos),
                        ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                // The application list is reloaded at page 1 after all records are stored, even
                // when no record arrived.
                BhSqManager.getInstance().LoadSqloglist(1);
                break;
            case CommandID.BH_MEMBERLOGLIST://{类型,名字,对象,参数,时间}...
                while (pos + 4 <= data.Length)
                    BanghuiManager.getInstance().LoadMemberLog(ReadInt(data, ref pos), ReadString(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.BH_SHANGXIANG://{今天上香次数,三种香是否上过}
                {
                    // Four ints from the start of the body: the count, then three flags copied
                    // into a new xiang array.
                    int[] v = ReadInts(data, 4);
                    BanghuiManager.getInstance().SxTime = v[0];
                    BanghuiManager.getInstance().xiang = new int[] { v[1], v[2], v[3] };
                }
                break;
            case CommandID.BH_SHANGXIANG_LOG://{名字,类型,时间}...
                while (pos + 4 <= data.Length)
                    BanghuiManager.getInstance().SaveSxLog(ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.BH_MRRW_START://摸人挖墙{能否抢跑环,第几环}
                // Any nonzero first int becomes true.
                BpHdManager.getInstance().SaveStartInfo(ReadInt(data, ref pos) != 0, ReadInt(data, ref pos));
                break;
            case CommandID.BH_MRRW_FINISH://今天跑完的人
                // Every remaining int of the body is taken as an id.
                BpHdManager.getInstance().SaveFinishId(ReadIntList(data, ref pos).ToArray());
                break;
            case CommandID.BH_MRRW_ZPRW://是否轮到自己指派
                BpHdManager.getInstance().canZhipai = ReadInt(data, ref pos) != 0;
                break;
            case CommandID.BH_MRRW_LOG://{名字,任务id,第几环,开始时间}...
                while (pos + 4 <= data.Length)
                    BpHdManager.getInstance().SaveLog(ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            //世界: 走路、NPC、任务、剧情、新手引导、练功、吃桃
            case CommandID.ROLE_MOVE://{角色id,x,y} 位置×1000
                {
                    int[] v = ReadInts(data, 3);
                    // Positions arrive as ints scaled by 1000, so for example 12500 becomes 12.5;
                    // z is fixed at 0.
                    RoleManager.getInstance().RoleMoveEvent(v[0], new Vector3(v[1] / 1000.0f, v[2] / 1000.0f, 0));
                }
                break;
            case CommandID.ROLE_ANIMATION://{角色id,动作}
                RoleManager.getInstance().ChangeRoleAni(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.USER_UPGRADE://{角色id,等级}
                RoleManager.getInstance().UpGradeUser(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.SCENE_NPCLAYOUT://{地图id,npc id...}
                // The map id comes first, then all remaining ints form the NPC id array.
                NpcManager.getInstance().CreateNpcLayout(ReadInt(data, ref pos), ReadIntList(data, ref pos).ToArray());
                break;
            case CommandID.TASK_RECORD://{完成记录,刚交的任务id}
                // The record string is read first, then the int after its terminator goes to the
                // guide check.
                TaskManager.getInstance().SaveTaskRecord(ReadString(data, ref pos));
                NewHandManager.getInstance().FinGuideJudge(ReadInt(data, ref pos));
                break;
            case CommandID.TASK_RECEIVE://{任务id,标志,杀怪数}
                TaskManager.getInstance().SaveReceiveTaskinfo(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.TASK_GIVEUP:
                TaskManager.getInstance().GiveUpTask(ReadInt(data, ref pos));
                break;
            case CommandID.STORY_PLAY://剧情记录
                StoryManager.getInstance().SaveStoryPlayData(ReadString(data, ref pos));
                break;
            case CommandID.NEWBIE_GUIDE://引导记录
                NewHandManager.getInstance().SaveNewbieGuideData(ReadString(data, ref pos));
                break;
            case CommandID.ROLE_MADITATION://{1练功中/0结束,剩余秒数,累计经验}
                MeditationManager.StartMeditation(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.ROLE_PHYSICALLEN:
                RoleManager.getInstance().MainRolePhyPower = ReadInt(data, ref pos);
                break;
            case CommandID.ACTIVITY_TT://还能吃的桃子
                TtManager.getInstance().GetTT = ReadInt(data, ref pos);
                break;
            //角色: 伙伴、装备、神通、培养、丹药、配方、八卦
            case CommandID.ROLE_PARNERMESS://伙伴{userid,伙伴id,状态,等级,经验,升级经验,4项属性,生命,4项攻防,8项等级,战斗力}
                {
                    // Twenty-four fixed ints from the start of the body; a shorter body is padded
                    // with 0.
                    int[] v = ReadInts(data, 24);
                    PartnerManager.SavePlayerPartnerInfo(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11],
                        v[12], v[13], v[14], v[15], v[16], v[17], v[18], v[19], v[20], v[21], v[22], v[23]);
                }
                break;
            case CommandID.EQUIPMENT_INFO://装备{角色id,伙伴id(主角0),部位,装备id,强化等级,需求等级,生命,4项攻防,8项等级}
                {
                    int[] v = ReadInts(data, 19);
                    // Gear of the main role, partner id 0, is also stored on RoleManager without
                    // the partner id; every equipment packet still goes to PartnerManager.
                    if (v[0] == GlobalObject.gMySelfId && v[1] == 0)
                        RoleManager.getInstance().SaveRoleEquipment(v[0], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12], v[13], v[14], v[15], v[16], v[17], v[18]);
                    PartnerManager.SavePartnerEquipment(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12], v[13], v[14], v[15], v[16], v[17], v[18]);
                }
                break;
            case CommandID.EQUIP_INTENSIFY://0成功 1失败
                QhJjManager.getInstance().showQhEffect(ReadInt(data, ref pos));
                break;
            case CommandID.LD_MAKE://炼成的丹药id
                // The body of this packet is not read.
                LDManager.getInstance().ShowLDEffect();
                LDManager.getInstance().LoadWnddata();
                break;
            case CommandID.DUPLICATE_MAGICALPOWER://神通{角色id,伙伴id(主角999),3个神通}
                AdUIStManager.getInstance().SaveStInfo(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.PY_PROP://培养结果(待保存)
                PyPropManager.getInstance().UpdatePyProp(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.PY_SAVE://已培养的属性
                PyPropManager.getInstance().SavePropdata(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.ITEM_DYLOG://服食丹药{角色id,伙伴id,属性,各级已服数目x9}
                {
                    // Twelve fixed ints are saved, and LoadDyIcon runs after the save.
                    int[] v = ReadInts(data, 12);
                    UseDyManager.getInstance().SaveDyUse(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11]);
                    UseDyManager.getInstance().LoadDyIcon();
                }
                break;
            case CommandID.ITEM_CSJN://已学配方
                ScJnManager.getInstance().SaveScJnData(ReadString(data, ref pos));
                break;
            case CommandID.BG_INFO://八卦{userid,位置类型,位置,卦象id,经验}
                BaGManager.getInstance().SaveBgInfo(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.BG_LY://{八卦背包容量,灵爻}
                // ReadInts reads from byte 0 whatever pos is, so [1] is the second int; the
                // ReadInt on the next line then reads the first int, because pos is still 0.
                BaGBagManager.getInstance().bGLinYNum = ReadInts(data, 2)[1];
                BaGBagManager.getInstance().UpdateBgBagPos(ReadInt(data, ref pos));
                BaGBagManager.getInstance().UpdateEquipAndBag();
                break;
            case CommandID.BG_DJDL://融合大吉大利{获得经验}
                BaGBagManager.getInstance().BaGuaDjDl(ReadInt(data, ref pos));
                break;
            case CommandID.BG_DIVINATION://卜卦师{userid,黄大仙,张天师,周文王,伏羲 是否在}
                BaGManager.getInstance().BuGResult(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.BG_ONEKEYCONTROL://一键卜卦{1一卦卜完 0全部卜完,每卦间隔毫秒}: 卜完前一卦一卦排队, 卜完后逐卦播放
                // When the first int is 1 and one-key mode is on, the raw packet is queued
                // unchanged for BaGManager; otherwise one-key mode is switched off and the second
                // int goes to SatartBuGTime.
                if (ReadInt(data, ref pos) == 1 && MainClientUpdate.GetOneKeyBG())
                {
                    BaGManager.getInstance().SaveBuGuaMess(treaty, data);
                    break;
                }
                MainClientUpdate.SetSatartOneKeyBG(false);
                BaGManager.getInstance().SatartBuGTime(ReadInt(data, ref pos));
                break;
            case CommandID.BG_MOVE://问是否契合{类型,角色,目标位置,源位置,契合时的类型,提示}
                BaGBagManager.getInstance().setInosculation(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                // Five ints go to setInosculation, and the trailing string becomes a confirm box
                // of type 21 handled by AllWndEvent.
                WarnInfoManager.getInstance().ShowWarnFram5(ReadString(data, ref pos), 21);
                break;
            //道具: 背包、商店与回购、随机商店
            case CommandID.ROLE_BAGINFO://{背包容量,(位置,道具id,数量,强化等级)...}
                BagManager.getInstance().bagCapaCity = ReadInt(data, ref pos);
                // After the capacity is read, control jumps into the update case, so both ids
                // share its record loop with pos already past the capacity.
                goto case CommandID.CONTROL_UPDATEBAG;
            case CommandID.CONTROL_UPDATEBAG://{位置,道具id(0为清空),数量,强化等级}...
                // Only whole 16-byte records are read; for example, a 36-byte ROLE_BAGINFO body
                // gives the capacity plus two records, and a partial tail is ignored.
                while (pos + 16 <= data.Length)
                    BagManager.getInstance().SaveBagInfo(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.BAG_ENTEND://开启后的背包容量
                BagManager.getInstance().bagCapaCity = ReadInt(data, ref pos);
                BagManager.getInstance().refreshBag(BagManager.currBagType);
                break;
            case CommandID.SHOP_SALE://{回购id,道具id,数量}
                ShopManager.AddToItemGetBackList(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.ITEM_BUYBACK://回购id
                ShopManager.RemoveGetBackList(ReadInt(data, ref pos));
                break;
            case CommandID.RSHOP_UPDATE://随机商店{角色id,刷宝次数,3件刷宝商品及状态,10格商品}
                {
                    int[] v = ReadInts(data, 18);
                    RandomShopManager.getInstance().SaveShuabaoNum(v[0], v[1]);
                    RandomShopManager.getInstance().SaveShuabaoId(v[0], v[2], v[3], v[4], v[5], v[6], v[7]);
                    int[] ids = new int[10];
                    // Ints 8 to 17 form the ten shop slots; ints 0 to 7 were used by the two calls
                    // above.
                    Array.Copy(v, 8, ids, 0, 10);
                    RandomShopManager.getInstance().ShopItemId = ids;
                    RandomShopManager.getInstance().UpdateGold();
                }
                break;
            //战斗: 副本、精英副本、竞技场、世界BOSS、试炼、组队与行魇长廊
            case CommandID.FIGHT_COPYRECORD://通关的副本编号
                DuplicateManager.getInstance().SaveCopyDataRecord(ReadString(data, ref pos));
                break;
            case CommandID.ELITDUPLICATE_RECORD://今日打过的精英副本编号
                EliteCopyManager.getInstance().SaveJyCopyData(ReadString(data, ref pos));
                break;
            case CommandID.UPDATE_JYDUPLICATE://今日刷新精英副本的次数
                EliteCopyManager.getInstance().UptTime = ReadInt(data, ref pos);
                break;
            case CommandID.JJC_MYSELFINFO://{排名,挑战次数}
                JJCManager.MySelfInfo(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.JJC_RANKINGINFO://{id,名字,性别,门派,等级,排名,战斗力}
                JJCManager.SaveJJCRankingInfo(ReadInt(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.JJC_HERORS:
                JJCManager.SaveHeroesData(ReadInt(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.JJC_CHALLENGERESULT://{结果,挑战者,id,排名,对手,id,排名,时间,战报流水号}
                JJCManager.SaveJJCResultInfo(ReadInt(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.JJC_FAILCOLDTIME://冷却剩余秒数
                JJCManager.ShowCooltimetext(ReadInt(data, ref pos));
                break;
            case CommandID.WBOSS_STATE://{bossid,状态}
                ActivityManager.getInstance().SaveWBossState(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.WBOSS_HPINFO://{bossid,血量,最大血量,这次伤害,我的伤害,前十的(名字,伤害)}
                {
                    int[] v = ReadInts(data, 5);
                    // ReadInts does not move pos, so pos is set past the five fixed ints (5 × 4 =
                    // 20 bytes) before the ranking entries.
                    pos = 20;
                    ActivityManager.getInstance().SaveWBossHp(v[0], v[1], v[2], v[3]);
                    MonsterManager.getInstatce().SaveMaxLifeByID(v[0], v[2], v[1]);
                    // Our own damage is stored at sort 0, and ranked entries start at 1.
                    ActivityManager.getInstance().SaveBossHarm(0, string.Empty, v[4]);
                    // Loops while more than four bytes remain, reading a name and then a damage
                    // value for each entry.
                    for (int sort = 1; pos < data.Length - 4; sort++)
                        ActivityManager.getInstance().SaveBossHarm(sort, ReadString(data, ref pos), ReadInt(data, ref pos));
                }
                break;
            case CommandID.WBOSS_GUWU:
                ActivityManager.getInstance().SaveGuwu(ReadInt(data, ref pos));
                break;
            case CommandID.WBOSS_CDTIME://{冷却秒数,今日元宝结束冷却次数}
                ActivityManager.getInstance().SaveBossCdTime(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.PROTOCOL_GT_INFO:
                {
                    // Fourteen fixed ints are saved first, then UpdateSMSLInfo runs.
                    int[] v = ReadInts(data, 14);
                    DevilTrialManager.getInstance().SaveTrialInfo(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12], v[13]);
                    DevilTrialManager.getInstance().UpdateSMSLInfo();
                }
                break;
            case CommandID.PROTOCOL_GT_RankingList://{名次,名字,id,等级,性别,门派,最高关,总星数}
                TrialsTopManager.getInstance().SaveSMSLRankingInfo(ReadInt(data, ref pos), ReadString(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.XY_ZUDUI://{userid,好友id,9×(0自己/1好友,id)}
                // The user id and friend id come first, and the rest of the body is the team list.
                XyCgManager.getInstance().SaveMyTeamLine(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadIntList(data, ref pos));
                break;
            case CommandID.XYCG_ENTER://通过的关卡
                XyCgManager.getInstance().SaveXyCgData(ReadString(data, ref pos));
                break;
            case CommandID.XYCG_BUYXYL://{userid,购买次数,仙缘令}
                XyCgManager.getInstance().SaveXylDesc(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            //活动: 签到、礼包、点金、晶矿、体力、VIP与充值、冲级赛、聚宝盆、蟠桃园
            case CommandID.ACTIVITY_SIGNIN://{今天已签,连续签到天数}
                // Only the value 1 counts as signed in.
                AdUI_MRQD_Update.isSign = ReadInt(data, ref pos) == 1;
                AdUI_MRQD_Update.day = ReadInt(data, ref pos);
                break;
            case CommandID.NOVICE_GIFT://新手礼包可领
                ActivityManager.getInstance().isShow = ReadInt(data, ref pos) == 1;
                break;
            case CommandID.ACTIVITY_ZXLB://{下一个在线礼包,剩余秒数}
                ActivityManager.getInstance().SaveZxlb(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.ACTIVITY_WXLB:
                ActivityManager.getInstance().SaveWxlb(ReadInt(data, ref pos));
                break;
            case CommandID.ACTIVITY_DJS://今日点金次数
                ActivityManager.getInstance().SaveDjsTime(ReadInt(data, ref pos));
                break;
            case CommandID.ACTIVITY_WABAO_LEVEL://晶矿{位置,等级,冷却结束时间,今日消除冷却次数}...
                // Four ints make up one mine record, so the loop needs a full 16 bytes for each
                // pass.
                while (pos + 16 <= data.Length)
                    ActivityManager.getInstance().SaveKuangInfo(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.ACTIVITY_BUY_TILI://今日买体力次数
                VipManager.getInstance().buyTilitime = ReadInt(data, ref pos);
                break;
            case CommandID.VIPGOLD://累计充值
                VipManager.getInstance().SetVipLevel(ReadInt(data, ref pos));
                break;
            case CommandID.ACTIVITY_CJS://{达到26级人数,32级人数}
                AdUI_ActivityManager.getInstance().SaveCJS(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.ACTIVITY_JBP://{聚宝次数,剩余秒数}
                ActivityManager.getInstance().SaveJBP(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.XYHD_ROOMSTATE://蟠桃园房间{类型,房间号,房主名,创建时间,开始时间,时长,人数,状态}
                {
                    int type = ReadInt(data, ref pos);
                    int roomid = ReadInt(data, ref pos);
                    string name = ReadString(data, ref pos);
                    int[] v = ReadIntList(data, ref pos).ToArray();
                    PanTaoYManager.getInstance().XyHdRoomInfo(type, roomid, name, v[0], v[1], v[2], v[3], v[4]);
                }
                break;
            case CommandID.XYHD_INROOM://{userid,类型,房间号,位置}
                PanTaoYManager.getInstance().XyHdInRoom(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.XYHD_OUTROOM://{userid,类型,房间号}
                PanTaoYManager.getInstance().XyHdOutRoom(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.XYHD_MOVEROOM://{userid,类型,房间号,位置}
                PanTaoYManager.getInstance().XyHdRoomMove(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.XYHD_PTCTREATE://{类型,房间号,位置,生长秒数}
                PanTaoYManager.getInstance().PtCreate(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.XYHD_PTDROPUP://{类型,房间号,位置,奖励类型(3蛀虫)}
                PanTaoYManager.getInstance().PtDropup(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.XYHD_PTREWARD://{userid,类型,房间号,位置,铜钱,声望,经验,蛀虫,礼物,体力}
                {
                    int[] v = ReadInts(data, 10);
                    PanTaoYManager.getInstance().PtReward(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9]);
                }
                break;
            //战斗
            case CommandID.FIGHT_PREPARE:
                NewFightManager.getInstance().FightPrepare(ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_START:
                NewFightManager.getInstance().SetFightStart(ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_MONSTERMESS://怪物{每波9个位置的怪物id}
                // Every int of the body goes into the monster list.
                MonsterManager.getInstatce().LoadMonsterToList(ReadIntList(data, ref pos));
                break;
            case CommandID.FIGHT_ANGERANDLIFT:
                NewFightManager.getInstance().ChangeAngerAndLife(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_ANIMATION:
                {
                    // Eight fixed ints from the start of the body; missing ones read as 0.
                    int[] v = ReadInts(data, 8);
                    NewFightManager.getInstance().FightAnimation(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7]);
                }
                break;
            case CommandID.FIGHT_SKILL:
                FightSkillManager.getInstance().SavePlaySt(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_UPDATEBUFFER:
                NewFightManager.getInstance().LoadFightBuff(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_BUFFERLIFE:
                NewFightManager.getInstance().SetCurrLife(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_UPDATELIFE:
                NewFightManager.getInstance().UpdateServerLife(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_UPDATEANGER:
                NewFightManager.getInstance().UpdateServerAnger(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_HUIHSHOW:
                NewFightManager.getInstance().UpdateFightHh(ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_UPDATECOPY:
                NewFightManager.getInstance().SaveDeuplicateFightState(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_REWARD:
                {
                    // Seventeen fixed ints from the start of the body; missing ones read as 0.
                    int[] v = ReadInts(data, 17);
                    NewFightManager.getInstance().SaveFightResult(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12], v[13], v[14], v[15], v[16]);
                }
                break;
            case CommandID.FIGHT_OVER:
                NewFightManager.getInstance().ShowFightResult(ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
        }
    }

    //战斗需要加载的特效:技能特效和buffer特效
    public static List<string> GetFightEffectName(List<NewFightManager.FightMessStru> messlist)
    {
        List<string> effectlist = new List<string>();
        for (int i = 0; i < messlist.Count; i++)
        {
            // Only the first four ints of each queued message are decoded; a skill uses v[2],
            // while a buffer update counts only when v[3] is 1, and then passes v[2].
            int[] v = ReadInts(messlist[i].data, 4);
            if (messlist[i].treaty == CommandID.FIGHT_SKILL)
            {
                foreach (string effname in FightSkillManager.getInstance().GetSTSkillId(v[2]))
                {
                    // Names are deduplicated so that each effect appears in the list once.
                    if (!effectlist.Contains(effname))
                        effectlist.Add(effname);
                }
            }
            else if (messlist[i].treaty == CommandID.FIGHT_UPDATEBUFFER && v[3] == 1)
            {
                int effid = 0;
                int delaytime = 0;
                BufferManager.getInstance().GetBuffEffectId(v[2], ref effid, ref delaytime);
                // Effect ids are turned into strings to share the list with skill effect names; an
                // id of 0 adds nothing.
                if (effid != 0 && !effectlist.Contains(effid + string.Empty))
                    effectlist.Add(effid + string.Empty);
            }
        }
        return effectlist;
    }

    //下一个动作与当前动作是否有相同的对象,有则需等当前动作播完
    public static bool JudgeNextFightPos(List<NewFightManager.FightMessStru> messlist, int attackside, int attackpos, int beattackside, int beattackpos)
    {
        for (int i = 0; i < messlist.Count; i++)
        {
            if (messlist[i].treaty != CommandID.FIGHT_ANIMATION)
                continue;
            int[] v = ReadInts(messlist[i].data, 4);
            // Side and position are packed as side * 10 + position; for example, side 1 position 3
            // gives 13, which stays distinct while position is below 10.
            int nextattack = v[0] * 10 + v[2];
            int nextbattack = v[1] * 10 + v[3];
            int curattack = attackside * 10 + attackpos;
            int curbattack = beattackside * 10 + beattackpos;
            // Returns at the first animation message found, so only the next queued animation is
            // compared; other message kinds before it are skipped.
            return nextattack == curattack || nextattack == curbattack || nextbattack == curattack || nextbattack == curbattack;
        }
        return false;
    }

    //群攻技能:同一施放者紧接着的动作并入本次技能,伤害在技能命中时一起显示
    public static void ControlAttMess(ref List<NewFightManager.FightMessStru> messlist, int attackside, int attackpos, int beattackside, int beattackpos)
    {
        // messlist is changed in place: matching animation messages are removed after their damage
        // has been added to the current hit.
        for (int i = 0; i < messlist.Count; i++)
        {
            int treaty = messlist[i].treaty;
            // A skill or round display ends the group.
            if (treaty == CommandID.FIGHT_SKILL || treaty == CommandID.FIGHT_HUIHSHOW)
                break;
            if (treaty != CommandID.FIGHT_ANIMATION)
                continue;
            int[] v = ReadInts(messlist[i].data, 8);
            // Stops at the first animation from a different attacker slot or one that hits the
            // current target again.
            if (v[0] != attackside || v[2] != attackpos || (v[1] == beattackside && v[3] == beattackpos))
                break;
            // v[6] is the damage passed to AddAdditionHurt, which is shown together with the
            // current hit.
            NewFightManager.getInstance().AddAdditionHurt(attackside, attackpos, v[1], v[3], v[6]);
            messlist.RemoveAt(i);
            // Stepping back keeps i on the element that shifted into the removed slot.
            i--;
        }
    }

    private static int ReadInt(byte[] data, ref int pos)
    {
        // A read past the end returns 0 and leaves pos unchanged, so every later int read also
        // gives 0.
        if (data == null || pos + 4 > data.Length)
            return 0;
        // BitConverter decodes in the running machine's byte order.
        int value = BitConverter.ToInt32(data, pos);
        pos += 4;
        return value;
    }

    //读取n个int,不足的为0
    private static int[] ReadInts(byte[] data, int n)
    {
        // Always starts from byte 0 and keeps no cursor, so it suits fixed-layout bodies; ints
        // past the end stay 0.
        int pos = 0;
        int[] values = new int[n];
        for (int i = 0; i < n; i++)
        {
            values[i] = ReadInt(data, ref pos);
        }
        return values;
    }

    private static List<int> ReadIntList(byte[] data, ref int pos)
    {
        List<int> list = new List<int>();
        // Reads every remaining whole int from pos onward; a trailing one to three bytes are left
        // unread.
        while (data != null && pos + 4 <= data.Length)
        {
            list.Add(ReadInt(data, ref pos));
        }
        return list;
    }

    private static string ReadString(byte[] data, ref int pos)
    {
        if (data == null || pos >= data.Length)
            return string.Empty;
        // Searches for the zero terminator; without one, the string runs to the end of the body.
        int end = Array.IndexOf(data, (byte)0, pos);
        if (end < 0)
            end = data.Length;
        string str = Encoding.UTF8.GetString(data, pos, end - pos);
        // Skips past the terminator; when none was found, pos ends beyond the body, so later reads
        // return 0 or an empty string.
        pos = end + 1;
        return str;
    }
}
