using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public static class SocketReceive
{
    //接收服务器数据(协议号,报文体) 报文体格式与SocketSend相同: int为4字节小端, string为UTF8以0结尾
    public static void ReceiveMessage(int treaty, byte[] data)
    {
        int pos = 0;
        switch (treaty)
        {
            case CommandID.LOGINGAME:
            case CommandID.LOGINGAME_PC://0失败 1成功{角色id,服务器时间} 2新帐号(开场动画,建角色)
                switch (ReadInt(data, ref pos))
                {
                    case 0:
                        LoginManager.getInstance().LoginExceptionEvent();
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
                if (ReadInt(data, ref pos) == 1)
                    NameManager.getInstance().isGetName = false;
                else
                    NameManager.getInstance().getRandomName();
                break;
            case CommandID.UI_WARNINFO:
                WarnInfoManager.getInstance().ShowWarnInfo(ReadString(data, ref pos), 4);
                break;
            case CommandID.ROLE_BASEINFO:
                {
                    int id = ReadInt(data, ref pos);
                    string name = ReadString(data, ref pos);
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
                    int[] v = ReadInts(data, 4);
                    if (v[0] != GlobalObject.gMySelfId)
                    {
                        RoleManager.getInstance().AddMapRoleToList(v[0], v[1], v[2], v[3]);
                        break;
                    }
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
                PartnerManager.LoadParnterToList(ReadInt(data, ref pos), ReadIntList(data, ref pos));
                break;
            //战斗
            case CommandID.FIGHT_PREPARE:
                NewFightManager.getInstance().FightPrepare(ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_START:
                NewFightManager.getInstance().SetFightStart(ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_MONSTERMESS://怪物{每波9个位置的怪物id}
                MonsterManager.getInstatce().LoadMonsterToList(ReadIntList(data, ref pos));
                break;
            case CommandID.FIGHT_ANGERANDLIFT:
                NewFightManager.getInstance().ChangeAngerAndLife(ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos), ReadInt(data, ref pos));
                break;
            case CommandID.FIGHT_ANIMATION:
                {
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
            int[] v = ReadInts(messlist[i].data, 4);
            if (messlist[i].treaty == CommandID.FIGHT_SKILL)
            {
                foreach (string effname in FightSkillManager.getInstance().GetSTSkillId(v[2]))
                {
                    if (!effectlist.Contains(effname))
                        effectlist.Add(effname);
                }
            }
            else if (messlist[i].treaty == CommandID.FIGHT_UPDATEBUFFER && v[3] == 1)
            {
                int effid = 0;
                int delaytime = 0;
                BufferManager.getInstance().GetBuffEffectId(v[2], ref effid, ref delaytime);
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
            int nextattack = v[0] * 10 + v[2];
            int nextbattack = v[1] * 10 + v[3];
            int curattack = attackside * 10 + attackpos;
            int curbattack = beattackside * 10 + beattackpos;
            return nextattack == curattack || nextattack == curbattack || nextbattack == curattack || nextbattack == curbattack;
        }
        return false;
    }

    //群攻技能:同一施放者紧接着的动作并入本次技能,伤害在技能命中时一起显示
    public static void ControlAttMess(ref List<NewFightManager.FightMessStru> messlist, int attackside, int attackpos, int beattackside, int beattackpos)
    {
        for (int i = 0; i < messlist.Count; i++)
        {
            int treaty = messlist[i].treaty;
            if (treaty == CommandID.FIGHT_SKILL || treaty == CommandID.FIGHT_HUIHSHOW)
                break;
            if (treaty != CommandID.FIGHT_ANIMATION)
                continue;
            int[] v = ReadInts(messlist[i].data, 8);
            if (v[0] != attackside || v[2] != attackpos || (v[1] == beattackside && v[3] == beattackpos))
                break;
            NewFightManager.getInstance().AddAdditionHurt(attackside, attackpos, v[1], v[3], v[6]);
            messlist.RemoveAt(i);
            i--;
        }
    }

    private static int ReadInt(byte[] data, ref int pos)
    {
        if (data == null || pos + 4 > data.Length)
            return 0;
        int value = BitConverter.ToInt32(data, pos);
        pos += 4;
        return value;
    }

    //读取n个int,不足的为0
    private static int[] ReadInts(byte[] data, int n)
    {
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
        int end = Array.IndexOf(data, (byte)0, pos);
        if (end < 0)
            end = data.Length;
        string str = Encoding.UTF8.GetString(data, pos, end - pos);
        pos = end + 1;
        return str;
    }
}
