// Stand-in for the game server: 角色：角色窗口、装备强化、炼丹、配方、丹药、培养、神通、伙伴、阵型、八卦 (J28–J37).
using System;
using System.Collections.Generic;
using System.Text;

//主角(999)或伙伴: 状态 1出战 0休息, 装备(部位 1..6)与强化等级, 神通, 培养, 服食丹药(4种属性x7级), 八卦(8位)
public class Fighter
{
	public int mId, mState = 1;
	public int[] mEquip = new int[7], mQh = new int[7], mSt = new int[3], mPy = new int[4], mRoll;
	public int[,] mDy = new int[4, 7];
	public int[] mBgId = new int[8], mBgExp = new int[8];
}

public partial class Role
{
	public Dictionary<int, Fighter> mFighters;
	public int[] mLineup = new int[9];
	public bool[] mScJn = new bool[81];//已学配方(编号1..80)
	public List<int> mBgTemp = new List<int>();//暂存区的卦象
	public int[] mBgBag = new int[16], mBgBagExp = new int[16];
	public int mLingYao = 20, mBgCapacity = 8;
	public bool[] mBgNpc = { false, true, false, false, false, false };//卜卦师: 袁天罡(1)一直在, 黄大仙 张天师 周文王 伏羲(2..5)要被请出来
}

public partial class World
{
	//伙伴表: 招募铜钱(同一声望阶一个价), 门派, 需求等级, 力量 灵力 身法 体质
	private static Dictionary<int, int[]> sPartners = new Dictionary<int, int[]>
	{
		{ 101, new int[] { 500, 1, 1, 12, 8, 10, 10 } }, { 102, new int[] { 500, 4, 1, 10, 8, 12, 10 } },
		{ 201, new int[] { 500, 1, 1, 12, 8, 10, 10 } }, { 202, new int[] { 2000, 2, 5, 6, 14, 9, 8 } }
	};
	//装备表: 部位, 价格, 生命, 物攻, 物防, 法攻, 法防, 进阶后id(make), 进阶材料, 数量
	private static Dictionary<int, int[]> sEquips = new Dictionary<int, int[]>
	{
		{ 100101, new int[] { 2, 300, 50, 0, 10, 0, 0, 0, 0, 0 } }, { 100102, new int[] { 3, 300, 40, 0, 0, 0, 10, 0, 0, 0 } },
		{ 100103, new int[] { 4, 400, 80, 0, 20, 0, 0, 0, 0, 0 } }, { 100104, new int[] { 5, 300, 40, 0, 0, 0, 8, 0, 0, 0 } },
		{ 100105, new int[] { 6, 300, 30, 0, 8, 0, 0, 0, 0, 0 } },
		{ 100111, new int[] { 1, 500, 0, 30, 0, 30, 0, 100211, 200002, 2 } }, { 100112, new int[] { 1, 500, 0, 30, 0, 30, 0, 100212, 200002, 2 } },
		{ 100114, new int[] { 1, 500, 0, 30, 0, 30, 0, 100214, 200002, 2 } },
		{ 100211, new int[] { 1, 2000, 0, 60, 0, 60, 0, 0, 0, 0 } }, { 100212, new int[] { 1, 2000, 0, 60, 0, 60, 0, 0, 0, 0 } },
		{ 100214, new int[] { 1, 2000, 0, 60, 0, 60, 0, 0, 0, 0 } }
	};
	//配方(make_skill 表): 丹药或装备id → 配方编号
	private static Dictionary<int, int> sRecipes = new Dictionary<int, int> { { 400001, 61 }, { 400008, 62 }, { 100211, 3 }, { 100212, 4 }, { 100214, 5 } };
	//丹药(medicine 表): 材料, 数量, ...
	private static Dictionary<int, int[]> sMedicines = new Dictionary<int, int[]> { { 400001, new int[] { 200001, 3 } }, { 400008, new int[] { 200001, 3, 200002, 1 } } };
	//材料折算元宝(item 表 rate)
	private static Dictionary<int, int> sRates = new Dictionary<int, int> { { 200001, 2 }, { 200002, 5 } };
	//八卦表(charm): 品阶, 售价, 兑换灵爻; 500601 凶卦只能卖
	private static Dictionary<int, int[]> sCharms = new Dictionary<int, int[]>
	{
		{ 1, new int[] { 1, 100, 1 } }, { 2, new int[] { 1, 100, 2 } }, { 3, new int[] { 2, 300, 30 } }, { 500601, new int[] { 0, 50, 0 } }
	};
	private Random mBgRand = new Random();

	private bool HandleCharacter(Session s, int cmd, Req r)
	{
		Role me = s.mAccount.mRole;
		switch (cmd)
		{
		case CommandID.EQUIP_INTENSIFY:
			Intensify(s, Fighter(me, r.Int()), r.Int(), r.Int());
			return true;
		case CommandID.EQUIP_ADVANCE:
			Advance(s, Fighter(me, r.Int()), r.Int(), r.Int(), r.Int());
			return true;
		case CommandID.LD_MAKE:
			MakeMedicine(s, r.Int(), r.Int());
			return true;
		case CommandID.PY_PROP:
			PyRoll(s, Fighter(me, r.Int()), r.Int());
			return true;
		case CommandID.PY_SAVE:
			PySave(s, Fighter(me, r.Int()));
			return true;
		case CommandID.DUPLICATE_MAGICALPOWER:
			Fighter f = Fighter(me, r.Int());
			if (f == null) return true;
			f.mSt[r.Int()] = r.Int();
			SendSt(s, me, f);
			return true;
		case CommandID.ROLE_GETPARNER:
			Recruit(s, r.Int());
			return true;
		case CommandID.ROLE_PARNERINOUT:
			f = Fighter(me, r.Int());
			if (f == null) return true;
			f.mState = r.Int();
			SendFighter(s, me, f);
			return true;
		case CommandID.FIGHT_CHANGELIEUP://阵型位之间交换
			int from = r.Int(), to = r.Int(), id = me.mLineup[from];
			me.mLineup[from] = me.mLineup[to];
			me.mLineup[to] = id;
			SendLineup(s, me);
			return true;
		case CommandID.FIGHT_JOINLEAVE://伙伴id为0即下阵, 否则上阵到该位置
			id = r.Int();
			to = r.Int();
			if (id == 0 && me.mLineup[to] != 999)
				me.mLineup[to] = 0;
			else if (id != 0 && me.mLineup[to] == 0)
			{
				if (Array.IndexOf(me.mLineup, id) >= 0) me.mLineup[Array.IndexOf(me.mLineup, id)] = 0;
				me.mLineup[to] = id;
			}
			SendLineup(s, me);
			return true;
		case CommandID.BG_MOVE:
			BgMove(s, me, r.Int(), r.Int(), r.Int(), r.Int());
			return true;
		case CommandID.BG_DIVINATION://卜卦师 1..5; 0 一键卜卦: 总找最后请出的卜卦师, 每卦之后一个间隔, 卜不了就结束
			id = r.Int();
			if (id != 0)
			{
				BuGua(s, me, id);
				return true;
			}
			while (BuGua(s, me, Array.LastIndexOf(me.mBgNpc, true)))
				s.Send(CommandID.BG_ONEKEYCONTROL, new Reply().Int(1).Int(300));
			s.Send(CommandID.BG_ONEKEYCONTROL, new Reply().Int(0).Int(300));
			return true;
		case CommandID.BG_EXCHANGE:
			id = r.Int();
			to = BgFree(me);
			if (to < 0 || !sCharms.ContainsKey(id) || me.mLingYao < sCharms[id][2])
			{
				Warn(s, to < 0 ? "八卦背包位置已满!" : "灵爻数量不足!");
				return true;
			}
			me.mLingYao -= sCharms[id][2];
			BgPut(s, me, to, id, 0);
			SendBgState(s, me);
			return true;
		default:
			return false;
		}
	}

	//进地图时: 伙伴、阵型、装备、神通、培养、配方、八卦
	public void SendCharacter(Session s)
	{
		Role me = s.mAccount.mRole;
		foreach (Fighter f in Fighters(me).Values)
		{
			if (f.mId != 999) SendFighter(s, me, f);
			for (int pos = 1; pos < 7; pos++)
				if (f.mEquip[pos] != 0) SendEquip(s, me, f, pos);
			SendSt(s, me, f);
			SendPy(s, me, f, CommandID.PY_SAVE, f.mPy);
			for (int i = 0; i < 8; i++)
				if (f.mBgId[i] != 0) SendBg(s, me, f.mId == 999 ? 5 : f.mId, i, f.mBgId[i], f.mBgExp[i]);
		}
		SendScJn(s, me);
		for (int i = 0; i < 16; i++)
			if (me.mBgBag[i] != 0) SendBg(s, me, 4, i, me.mBgBag[i], me.mBgBagExp[i]);
		foreach (int id in me.mBgTemp) SendBg(s, me, 3, 0, id, 0);
		SendBuG(s, me);
		SendBgState(s, me);
	}

	//新角色: 主角穿着门派武器和衣服, 带着伙伴101(5级前只能一人上阵: 阵上只有主角), 学会力量丹和武器进阶的配方
	private Dictionary<int, Fighter> Fighters(Role r)
	{
		if (r.mFighters != null) return r.mFighters;
		r.mFighters = new Dictionary<int, Fighter>();
		Fighter main = NewFighter(r, 999, 1);
		int weapon = 100110 + r.mSchool;
		main.mEquip[1] = sEquips.ContainsKey(weapon) ? weapon : 100111;
		main.mEquip[4] = 100103;
		main.mSt[0] = StOf(r.mSchool);
		NewFighter(r, 101, 1);
		r.mLineup[4] = 999;
		r.mScJn[61] = r.mScJn[sRecipes[sEquips[main.mEquip[1]][7]]] = true;
		return r.mFighters;
	}

	private Fighter NewFighter(Role r, int id, int state)
	{
		Fighter f = new Fighter { mId = id, mState = state };
		if (id != 999) f.mSt[0] = StOf(sPartners[id][1]);
		r.mFighters[id] = f;
		return f;
	}

	//门派的第一个神通(技能表 1101 剑宗, 1201 道宗, 1401 武宗)
	private static int StOf(int school)
	{
		return 1001 + school * 100;
	}

	//伙伴id(0 或 999 为主角)
	private Fighter Fighter(Role r, int id)
	{
		Fighter f;
		return Fighters(r).TryGetValue(id == 0 || id == r.mId ? 999 : id, out f) ? f : null;
	}

	private void SendMoney(Session s, Role r)
	{
		s.Send(CommandID.ROLE_MONYINFO, new Reply().Int(r.mGold).Int(r.mGift).Int(r.mSilver));
	}

	private bool Pay(Session s, Role r, int copper, int yuanbao)
	{
		if (r.mSilver < copper || r.mGold < yuanbao)
		{
			Warn(s, r.mSilver < copper ? "铜钱不足" : "元宝不足");
			return false;
		}
		r.mSilver -= copper;
		r.mGold -= yuanbao;
		SendMoney(s, r);
		return true;
	}

	//伙伴属性: 表中基础值 + 等级成长 + 培养 + 服食丹药, 生命与攻防再加装备; 主角的属性在角色数据里; 返回战斗力(最后一项), s 为 null 时只算不发
	private int SendFighter(Session s, Role r, Fighter f)
	{
		if (f.mId == 999)
		{
			s.Send(CommandID.ROLE_BASEINFO, BaseInfo(r));
			return 300 * r.mGrade;
		}
		int[] p = sPartners[f.mId];
		int g = r.mGrade;
		int[] a = new int[4], e = EquipValues(f);
		for (int i = 0; i < 4; i++) a[i] = p[3 + i] + 2 * g + Grown(f, i);
		Reply m = new Reply().Int(r.mId).Int(f.mId).Int(f.mState).Int(g).Int(0).Int(g * 100).Int(a[0]).Int(a[1]).Int(a[2]).Int(a[3]);
		m.Int(a[3] * 10 + e[0]).Int(a[0] * 2 + e[1]).Int(a[3] + e[2]).Int(a[1] * 2 + e[3]).Int(a[1] + e[4]);
		for (int i = 0; i < 8; i++) m.Int(a[2]);
		int power = a[0] + a[1] + a[2] + a[3] + e[0] / 10 + e[1] + e[2] + e[3] + e[4];
		if (s != null) s.Send(CommandID.ROLE_PARNERMESS, m.Int(power));
		return power;
	}

	//队伍战斗力, 同客户端 GetSumZDL: 阵上的主角(同 BaseInfo, 300×级)与伙伴相加
	private int Power(Role r)
	{
		Fighters(r);
		int sum = 0;
		foreach (int id in r.mLineup)
			if (id != 0) sum += id == 999 ? 300 * r.mGrade : SendFighter(null, r, Fighter(r, id));
		return sum;
	}

	//培养与服食丹药加的属性(0力量 1灵力 2身法 3体质); 丹药同客户端: 第k级丹的第j颗(从0数)加 5x(k+1-j), 至少5
	private static int Grown(Fighter f, int i)
	{
		int v = f.mPy[i];
		for (int k = 1; k <= 7; k++)
			for (int j = 0; j < f.mDy[i, k - 1]; j++) v += 5 * Math.Max(1, k + 1 - j);
		return v;
	}

	//装备的生命 物攻 物防 法攻 法防
	private static int[] EquipValues(Fighter f)
	{
		int[] e = new int[5];
		for (int pos = 1; pos < 7; pos++)
			for (int i = 0; i < 5; i++) e[i] += EquipValue(f, pos, i);
		return e;
	}

	//装备属性(生命 物攻 物防 法攻 法防)每强化一级多一成
	private static int EquipValue(Fighter f, int pos, int i)
	{
		return f.mEquip[pos] == 0 ? 0 : sEquips[f.mEquip[pos]][2 + i] * (10 + f.mQh[pos]) / 10;
	}

	//{角色id,伙伴id(主角0),部位,装备id(0为卸下),强化等级,需求等级,生命,4项攻防,8项等级}
	private void SendEquip(Session s, Role r, Fighter f, int pos)
	{
		Reply m = new Reply().Int(r.mId).Int(f.mId == 999 ? 0 : f.mId).Int(pos).Int(f.mEquip[pos]).Int(f.mQh[pos]).Int(1);
		for (int i = 0; i < 5; i++) m.Int(EquipValue(f, pos, i));
		for (int i = 0; i < 8; i++) m.Int(0);
		s.Send(CommandID.EQUIPMENT_INFO, m);
	}

	private void SendLineup(Session s, Role r)
	{
		Reply m = new Reply().Int(r.mId);
		foreach (int id in r.mLineup) m.Int(id);
		s.Send(CommandID.FIGHT_LIENUPMESS, m);
	}

	private void SendSt(Session s, Role r, Fighter f)
	{
		s.Send(CommandID.DUPLICATE_MAGICALPOWER, new Reply().Int(r.mId).Int(f.mId).Int(f.mSt[0]).Int(f.mSt[1]).Int(f.mSt[2]));
	}

	private void SendPy(Session s, Role r, Fighter f, int cmd, int[] v)
	{
		s.Send(cmd, new Reply().Int(r.mId).Int(f.mId).Int(v[0]).Int(v[1]).Int(v[2]).Int(v[3]));
	}

	//已学配方, 十六进制位串, 高位在前
	private void SendScJn(Session s, Role r)
	{
		StringBuilder hex = new StringBuilder();
		for (int i = 1; i < r.mScJn.Length; i += 8)
		{
			int b = 0;
			for (int k = 0; k < 8; k++) b = b * 2 + (r.mScJn[i + k] ? 1 : 0);
			hex.Append(b.ToString("X2"));
		}
		s.Send(CommandID.ITEM_CSJN, new Reply().Str(hex.ToString()));
	}

	//强化: 等级低于主角等级, 花费 武器100 其它80 铜钱 x 新等级 (同 equip_intensify 表)
	private void Intensify(Session s, Fighter f, int inbag, int pos)
	{
		Role me = s.mAccount.mRole;
		if (f == null || f.mEquip[pos] == 0 || f.mQh[pos] >= me.mGrade)
		{
			Warn(s, "已达当前最高等级");
			return;
		}
		int grade = f.mQh[pos] + 1;
		if (!Pay(s, me, (pos == 1 ? 100 : 80) * grade, 0)) return;
		f.mQh[pos] = grade;
		SendEquip(s, me, f, pos);
		SendFighter(s, me, f);
		s.Send(CommandID.EQUIP_INTENSIFY, new Reply().Int(0));
	}

	//从背包取出某种材料, 最多 num 个
	private void TakeMaterial(Session s, Role r, int id, int num)
	{
		int taken = 0;
		List<int> changed = new List<int>();
		for (int i = 0; i < r.mBagCap && taken < num; i++)
		{
			if (r.mBagId[i] != id) continue;
			int n = Math.Min(num - taken, r.mBagNum[i]);
			TakeItem(r, i, n);
			taken += n;
			changed.Add(i);
		}
		SendBagPos(s, changed.ToArray());
	}

	private int BagCount(Role r, int id)
	{
		int n = 0;
		for (int i = 0; i < r.mBagCap; i++)
			if (r.mBagId[i] == id) n += r.mBagNum[i];
		return n;
	}

	//材料 {id, 数目, ...}: 不用元宝时要齐全, 用元宝时缺的按 item 表 rate 折算
	private bool PayMaterials(Session s, Role r, int[] mats, int from, bool yuanbao)
	{
		int gold = 0;
		for (int i = from; i + 1 < mats.Length; i += 2)
		{
			int lack = Math.Max(0, mats[i + 1] - BagCount(r, mats[i]));
			if (lack == 0) continue;
			if (!yuanbao)
			{
				Warn(s, "材料不足");
				return false;
			}
			gold += lack * sRates[mats[i]];
		}
		if (!Pay(s, r, 0, gold)) return false;
		for (int i = from; i + 1 < mats.Length; i += 2) TakeMaterial(s, r, mats[i], mats[i + 1]);
		return true;
	}

	//进阶: 已学该装备配方, 材料或元宝; 强化等级降5级
	private void Advance(Session s, Fighter f, int inbag, int pos, int yuanbao)
	{
		Role me = s.mAccount.mRole;
		int id = f == null || inbag != 0 ? 0 : f.mEquip[pos];
		if (id == 0 || sEquips[id][7] == 0)
		{
			Warn(s, "进阶装备不存在!");
			return;
		}
		int make = sEquips[id][7];
		if (!me.mScJn[sRecipes[make]])
		{
			Warn(s, "未学习该配方");
			return;
		}
		if (!PayMaterials(s, me, sEquips[id], 8, yuanbao == 1)) return;
		f.mEquip[pos] = make;
		f.mQh[pos] = Math.Max(1, f.mQh[pos] - 5);
		SendEquip(s, me, f, pos);
		SendFighter(s, me, f);
	}

	//炼丹: 已学丹方, 材料或元宝, 丹药放进背包
	private void MakeMedicine(Session s, int id, int yuanbao)
	{
		Role me = s.mAccount.mRole;
		List<int> changed = new List<int>();
		if (!sMedicines.ContainsKey(id) || !me.mScJn[sRecipes[id]])
		{
			Warn(s, "未学习该丹方");
			return;
		}
		if (FreePos(me) >= me.mBagCap)
		{
			Warn(s, "背包已满!");
			return;
		}
		if (!PayMaterials(s, me, sMedicines[id], 0, yuanbao == 1)) return;
		AddItem(me, id, 1, 0, changed);
		SendBagPos(s, changed.ToArray());
		s.Send(CommandID.LD_MAKE, new Reply().Int(id));
	}

	//服食丹药: 400001 起, 力量 灵力 身法 体质各7级
	partial void OnUseItem(Session s, int id, int target)
	{
		Role me = s.mAccount.mRole;
		Fighter f = Fighter(me, target);
		if (id < 400001 || id > 400028 || f == null) return;
		int type = (id - 400001) / 7;
		f.mDy[type, (id - 400001) % 7]++;
		Reply m = new Reply().Int(me.mId).Int(f.mId).Int(type);
		for (int k = 0; k < 9; k++) m.Int(k < 7 ? f.mDy[type, k] : 0);
		s.Send(CommandID.ITEM_DYLOG, m);
		SendFighter(s, me, f);
	}

	//培养: 0 铜钱 1 十元宝 2 百元宝 3 三百元宝, 越贵越好; 结果待保存
	private void PyRoll(Session s, Fighter f, int type)
	{
		Role me = s.mAccount.mRole;
		int g = me.mGrade;
		int copper = g > 100 ? 50000 : g > 85 ? 20000 : g > 70 ? 10000 : g > 55 ? 2000 : g > 40 ? 1000 : 400;
		if (f == null || !Pay(s, me, type == 0 ? copper : 0, new int[] { 0, 10, 100, 300 }[type])) return;
		Random rand = new Random();
		f.mRoll = new int[4];
		for (int i = 0; i < 4; i++)
			f.mRoll[i] = Math.Min(rand.Next(-3 + type, 4 + type * 2), g * 4 + 20 - f.mPy[i]);
		SendPy(s, me, f, CommandID.PY_PROP, f.mRoll);
	}

	private void PySave(Session s, Fighter f)
	{
		Role me = s.mAccount.mRole;
		if (f == null || f.mRoll == null) return;
		for (int i = 0; i < 4; i++) f.mPy[i] = Math.Max(0, f.mPy[i] + f.mRoll[i]);
		f.mRoll = null;
		SendPy(s, me, f, CommandID.PY_SAVE, f.mPy);
		SendFighter(s, me, f);
	}

	//招募: 铜钱足够, 出战伙伴不满8个
	private void Recruit(Session s, int id)
	{
		Role me = s.mAccount.mRole;
		int team = 0;
		foreach (Fighter t in Fighters(me).Values)
			if (t.mId != 999 && t.mState == 1) team++;
		if (!sPartners.ContainsKey(id) || me.mFighters.ContainsKey(id) || sPartners[id][2] > me.mGrade)
		{
			Warn(s, "不能招募该伙伴");
			return;
		}
		if (team >= 8)
		{
			Warn(s, "队伍已满");
			return;
		}
		if (!Pay(s, me, sPartners[id][0], 0)) return;
		Fighter f = NewFighter(me, id, 1);
		SendFighter(s, me, f);
		SendSt(s, me, f);
		SendPy(s, me, f, CommandID.PY_SAVE, f.mPy);
	}

	//八卦: postype 3暂存区 4背包 5主角装备 >100伙伴装备
	private void SendBg(Session s, Role r, int postype, int pos, int id, int exp)
	{
		s.Send(CommandID.BG_INFO, new Reply().Int(r.mId).Int(postype).Int(pos).Int(id).Int(exp));
	}

	//{背包容量, 灵爻}
	private void SendBgState(Session s, Role r)
	{
		s.Send(CommandID.BG_LY, new Reply().Int(r.mBgCapacity).Int(r.mLingYao));
	}

	private int BgFree(Role r)
	{
		for (int i = 0; i < r.mBgCapacity; i++)
			if (r.mBgBag[i] == 0) return i;
		return -1;
	}

	private void BgPut(Session s, Role r, int pos, int id, int exp)
	{
		r.mBgBag[pos] = id;
		r.mBgBagExp[pos] = exp;
		SendBg(s, r, 4, pos, id, exp);
	}

	//卦象并进别的卦象时给的经验: 它的经验 + 品阶x100
	private static int BgWorth(int id, int exp)
	{
		return exp + 100 * sCharms[id][0];
	}

	//卜卦: 卜卦师 n 花 5000x2^(n-1) 铜钱, 从 charm 表里品阶不过 (n+1)/2 的卦象中随机得一个进暂存区, 越往后凶卦越少;
	//卜过的卜卦师离开(袁天罡除外), 一半机会请出下一位
	private bool BuGua(Session s, Role r, int npc)
	{
		if (npc < 1 || npc > 5 || !r.mBgNpc[npc])
		{
			Warn(s, "卜卦师还没有出现!");
			return false;
		}
		if (r.mBgTemp.Count >= 32)
		{
			Warn(s, "暂存区已满");
			return false;
		}
		if (!Pay(s, r, 5000 << (npc - 1), 0)) return false;
		List<int> ids = new List<int>();
		foreach (KeyValuePair<int, int[]> c in sCharms)
			if (c.Value[0] > 0 && c.Value[0] <= (npc + 1) / 2) ids.Add(c.Key);
		int id = mBgRand.Next(20) < 6 - npc ? 500601 : ids[mBgRand.Next(ids.Count)];
		r.mBgTemp.Add(id);
		SendBg(s, r, 3, 0, id, 0);
		r.mBgNpc[npc] = npc == 1;
		if (npc < 5 && mBgRand.Next(2) == 0) r.mBgNpc[npc + 1] = true;
		SendBuG(s, r);
		return true;
	}

	//{userid, 黄大仙, 张天师, 周文王, 伏羲 是否在}
	private void SendBuG(Session s, Role r)
	{
		Reply m = new Reply().Int(r.mId);
		for (int i = 2; i < 6; i++) m.Int(r.mBgNpc[i] ? 1 : 0);
		s.Send(CommandID.BG_DIVINATION, m);
	}

	//卦象装备位: 20级1个, 此后每10级多1个, 最多8个
	private static int BgSlots(int grade)
	{
		return Math.Min(8, Math.Max(0, grade / 10 - 1));
	}

	//1 拾取 2 一键拾取 3 出售 6 一键融合 8 背包->装备 9 装备->背包 10 11 契合
	private void BgMove(Session s, Role r, int type, int a, int b, int c)
	{
		switch (type)
		{
		case 1:
		case 2:
			int at = type == 1 ? b : 0;
			for (int n = type == 1 ? 1 : r.mBgTemp.Count; n > 0 && at < r.mBgTemp.Count; n--)
			{
				if (r.mBgTemp[at] == 500601)
				{
					at++;
					continue;
				}
				if (BgFree(r) < 0)
				{
					Warn(s, "卦象背包已满!");
					break;
				}
				BgPut(s, r, BgFree(r), r.mBgTemp[at], 0);
				r.mBgTemp.RemoveAt(at);
				SendBg(s, r, 3, at, 0, 2);
			}
			break;
		case 3:
			if (b >= r.mBgTemp.Count) return;
			r.mSilver += sCharms[r.mBgTemp[b]][1];
			r.mBgTemp.RemoveAt(b);
			SendBg(s, r, 3, b, 0, 1);
			SendMoney(s, r);
			break;
		case 6://都融进第一个, 每个卦象给 经验+品阶x100, 五分之一机会大吉大利得双倍
			int first = -1, exp = 0;
			for (int i = 0; i < 16; i++)
			{
				if (r.mBgBag[i] == 0) continue;
				if (first < 0) { first = i; continue; }
				exp += BgWorth(r.mBgBag[i], r.mBgBagExp[i]);
				BgPut(s, r, i, 0, 0);
			}
			if (exp == 0) return;
			if (new Random().Next(5) == 0)
			{
				s.Send(CommandID.BG_DJDL, new Reply().Int(exp));
				exp *= 2;
			}
			BgPut(s, r, first, r.mBgBag[first], r.mBgBagExp[first] + exp);
			break;
		case 8:
		case 9:
		case 10://契合: 背包的卦象并进装备的
		case 11://契合: 装备的卦象并进背包的
			Fighter f = Fighter(r, a);
			if (f == null) return;
			int bag = type % 2 == 0 ? b : c, slot = type % 2 == 0 ? c : b, postype = f.mId == 999 ? 5 : f.mId;
			if (slot >= BgSlots(r.mGrade) || bag >= r.mBgCapacity)
			{
				Warn(s, "该位置未开启!");
				return;
			}
			int id = r.mBgBag[bag], bexp = r.mBgBagExp[bag];
			bool both = id != 0 && f.mBgId[slot] != 0;
			if (type > 9 && !both) return;
			if (type < 10 && both)//两边都有卦象: 先问是否契合, 确定后按 type+2 发回
			{
				s.Send(CommandID.BG_MOVE, new Reply().Int(type).Int(a).Int(c).Int(b).Int(type + 2).Str("两个卦象将契合为一个, 经验相加, 确定契合?"));
				return;
			}
			if (type == 10)
			{
				f.mBgExp[slot] += BgWorth(id, bexp);
				BgPut(s, r, bag, 0, 0);
			}
			else if (type == 11)
			{
				BgPut(s, r, bag, id, bexp + BgWorth(f.mBgId[slot], f.mBgExp[slot]));
				f.mBgId[slot] = f.mBgExp[slot] = 0;
			}
			else
			{
				BgPut(s, r, bag, f.mBgId[slot], f.mBgExp[slot]);
				f.mBgId[slot] = id;
				f.mBgExp[slot] = bexp;
			}
			SendBg(s, r, postype, slot, f.mBgId[slot], f.mBgExp[slot]);
			break;
		}
	}
}
