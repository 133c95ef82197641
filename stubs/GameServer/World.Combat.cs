// Stand-in for the game server: 战斗：野外与剧情战斗、副本、精英副本、扫荡、组队、竞技场、世界 boss、试炼、回廊 (J38–J46).
using System;
using System.Collections.Generic;

public partial class Role
{
	public int mDupId, mDupTeam, mDupFrom, mFights;//所在副本, 下一队怪(0起), 进副本前的地图, 打过的场数
	public List<int> mDupDone = new List<int>(), mEliteDone = new List<int>();//通关的副本编号, 今日打过的精英副本编号
	public int mEliteDay, mEliteRefDay, mEliteRefNum, mJjcTimes, mJjcDay, mJjcCool, mBossCd, mBossCdUse, mGuwu;
	public int mTrialTimes = 3, mTrialRound = 1, mTrialMax, mTrialStars, mTrialCurStars, mTrialDay;
	public int[] mTrialBuff = new int[3];//血量 攻击 防御 加成(%)
	public List<int> mCgDone = new List<int>();//行魇长廊通过的关卡编号
	public int mXyl = 10, mXylBuy = 1, mTeamFriend;
	public int[] mTeamLine;//组队阵型 9×(0自己/1好友, id)
	public bool mTeamNext, mDupTeamed;//刚排了组队阵型, 这次副本带着好友
}

public partial class World
{
	private const int FightRounds = 30, JjcCoolTime = 600, BossCoolTime = 60, BossMaxHp = 3000;

	//怪物: 等级 力量 灵力 身法 体质 神通 (与 monster 表一致)
	private static Dictionary<int, int[]> sMonsters = new Dictionary<int, int[]>
	{
		{ 1001, new[] { 1, 8, 3, 5, 8, 0 } }, { 1002, new[] { 2, 6, 6, 9, 6, 0 } }, { 1003, new[] { 5, 15, 12, 10, 15, 1201 } },
		{ 9001, new[] { 30, 40, 30, 20, 300, 1201 } }, { 9002, new[] { 30, 30, 40, 20, 300, 1201 } }
	};
	//怪物队伍的 9 个位置 (与 monster_team 表一致)
	private static Dictionary<int, int[]> sMonsterTeams = new Dictionary<int, int[]>
	{
		{ 1, new[] { 0, 1001, 0, 1001, 0, 1001, 0, 0, 0 } }, { 2, new[] { 1002, 0, 1002, 0, 1002, 0, 0, 0, 0 } },
		{ 3, new[] { 0, 1002, 0, 0, 1003, 0, 0, 1002, 0 } }, { 9001, new[] { 0, 0, 0, 0, 9001, 0, 0, 0, 0 } },
		{ 9002, new[] { 0, 0, 0, 0, 9002, 0, 0, 0, 0 } }
	};
	//副本: 类型(1普通 2精英 9世界BOSS), 编号, 前一副本, 经验, 铜钱, 掉落, 三队怪 (与 duplicate 表一致)
	private static Dictionary<int, int[]> sDups = new Dictionary<int, int[]>
	{
		{ 10001, new[] { 1, 1, 0, 200, 300, 200001, 1, 2, 0 } }, { 10002, new[] { 1, 2, 10001, 400, 500, 200002, 2, 3, 0 } },
		{ 20002, new[] { 2, 102, 10001, 800, 1000, 200002, 3, 0, 0 } },
		{ 90001, new[] { 9, 0, 0, 0, 0, 0, 9001, 0, 0 } }, { 90002, new[] { 9, 0, 0, 0, 0, 0, 9002, 0, 0 } }
	};
	//行魇长廊关卡: 编号, 前一关, 仙缘令, 怪物队伍, 掉落 (与 rush_points 表一致, 以 id 为键)
	private static Dictionary<int, int[]> sCgStages = new Dictionary<int, int[]>
	{
		{ 1, new[] { 1, 0, 5, 1, 200001 } }, { 2, new[] { 2, 1, 5, 2, 200002 } }
	};

	private List<Role> mArena;//竞技场排名(第一名在前)
	private List<List<KeyValuePair<int, Reply>>> mFightLogs = new List<List<KeyValuePair<int, Reply>>>();//竞技场战报, 下标即流水号
	private Dictionary<int, int> mBossHp = new Dictionary<int, int> { { 9001, BossMaxHp }, { 9002, BossMaxHp } };
	private Dictionary<int, Dictionary<Role, int>> mBossHarm = new Dictionary<int, Dictionary<Role, int>>
	{
		{ 9001, new Dictionary<Role, int>() }, { 9002, new Dictionary<Role, int>() }
	};

	//战斗中的一个位置
	private class Unit
	{
		public int mSide, mPos, mLife, mMaxLife, mAttack, mDefense, mAnger = 50, mSkill;
	}

	private bool HandleCombat(Session s, int cmd, Req r)
	{
		Role me = s.mAccount.mRole;
		switch (cmd)
		{
		case CommandID.ROLE_INOUTSCENE:
			int to = r.Int();
			if (me.mDupId != 0)
				LeaveDup(s);
			else if (sDups.ContainsKey(to))
				EnterDup(s, to);
			else if (!mMapNpcs.ContainsKey(to))
				Warn(s, "没有这个地图");
			else//普通换地图
			{
				me.mMapId = to;
				me.mPosX = r.Int() * 1000;
				me.mPosY = r.Int() * 1000;
				EnterMap(s, to);
			}
			return true;
		case CommandID.FIGHT_MONSTERCONDITIONF:
			if (r.Int() == (int)Protocol.BATTLE_TYPE.Battle_BossWorld_Scene)
				BossFight(s);
			else if (me.mDupId != 0 && sDups[me.mDupId][0] != 9)
				DupFight(s);
			return true;
		case CommandID.FIGHT_START://副本里开战前的剧情放完
			if (me.mDupId != 0 && sDups[me.mDupId][0] != 9) DupFight(s);
			return true;
		case CommandID.FIGHT_MERGERPLAY:
			MopUp(s, r.Int());
			return true;
		case CommandID.UPDATE_JYDUPLICATE://刷新精英副本: 200元宝, 每日次数受 VIP 限, 今日打过的又能打
			r.Int();
			if (Daily(ref me.mEliteRefDay, ref me.mEliteRefNum) >= VipValue(me, 13))
				Warn(s, "今日刷新次数已用完");
			else if (Pay(s, me, 0, 200))
			{
				s.Send(CommandID.UPDATE_JYDUPLICATE, new Reply().Int(++me.mEliteRefNum));
				EliteDone(me).Clear();
				SendEliteRecord(s);
			}
			return true;
		case CommandID.JJC_HERORS:
			SendArena(s, true);
			return true;
		case CommandID.JJC_CHALLENGE:
			Challenge(s, r.Int());
			return true;
		case CommandID.JJC_FAILCOLDTIME:
			int left = me.mJjcCool - Now();
			if (left > 0 && Pay(s, me, 0, (left + 59) / 60))
			{
				me.mJjcCool = 0;
				s.Send(CommandID.JJC_FAILCOLDTIME, new Reply().Int(0));
			}
			return true;
		case CommandID.FIGHT_PLAYBACK:
			r.Int();
			int serial = r.Int();
			if (serial >= 0 && serial < mFightLogs.Count)
				foreach (KeyValuePair<int, Reply> m in mFightLogs[serial]) s.Send(m.Key, m.Value);
			return true;
		case CommandID.REFRESH_CDTIME://元宝结束世界BOSS冷却: 第 n 次 5n 元宝
			if (me.mBossCd > Now() && Pay(s, me, 0, (me.mBossCdUse + 1) * 5))
			{
				me.mBossCd = 0;
				s.Send(CommandID.WBOSS_CDTIME, new Reply().Int(0).Int(++me.mBossCdUse));
			}
			return true;
		case CommandID.WBOSS_GUWU:
			if (r.Int() == 0 || Pay(s, me, 0, 20))
				s.Send(CommandID.WBOSS_GUWU, new Reply().Int(++me.mGuwu));
			return true;
		case CommandID.PROTOCOL_GT_START:
			TrialFight(s, r.Int());
			return true;
		case CommandID.PROTOCOL_GT_SELECT_BUFF:
			int buff = r.Int(), stars = new[] { 3, 15, 30 }[buff - 1];
			if (me.mTrialCurStars < stars)
				Warn(s, "您的星数不足，请点击其他属性加成!");
			else
			{
				me.mTrialCurStars -= stars;
				me.mTrialBuff[buff - 1] += buff * 10;
				SendTrial(s);
			}
			return true;
		case CommandID.PROTOCOL_GT_RankingList:
			SendTrialRanking(s);
			return true;
		case CommandID.XY_ZUDUI:
			r.Int();
			me.mTeamFriend = r.Int();
			me.mTeamLine = new int[18];
			for (int i = 0; i < 18; i++) me.mTeamLine[i] = r.Int();
			me.mTeamNext = true;
			SendTeamLine(s);
			return true;
		case CommandID.XYCG_STARTFIGHT:
			r.Int();
			CgFight(s, r.Int());
			return true;
		case CommandID.XYCG_BUYXYL:
			if (Pay(s, me, 0, me.mXylBuy * 2))
			{
				me.mXylBuy++;
				me.mXyl++;
				s.Send(CommandID.XYCG_BUYXYL, new Reply().Int(me.mId).Int(me.mXylBuy).Int(me.mXyl));
			}
			return true;
		default:
			return false;
		}
	}

	//登录进世界时: 体力, 副本与精英副本记录, 竞技场排名, 精英副本刷新次数, 世界BOSS状态, 试炼, 行魇长廊
	public void EnterCombat(Session s)
	{
		Role me = s.mAccount.mRole;
		s.Send(CommandID.ROLE_PHYSICALLEN, new Reply().Int(me.mPhy));
		s.Send(CommandID.FIGHT_COPYRECORD, new Reply().Str(Record(me.mDupDone, 16)));
		SendEliteRecord(s);
		s.Send(CommandID.JJC_MYSELFINFO, new Reply().Int(ArenaRank(me, false)).Int(me.mJjcTimes));
		s.Send(CommandID.UPDATE_JYDUPLICATE, new Reply().Int(Daily(ref me.mEliteRefDay, ref me.mEliteRefNum)));
		foreach (int boss in mBossHp.Keys)
			s.Send(CommandID.WBOSS_STATE, new Reply().Int(boss).Int(mBossHp[boss] > 0 ? 2 : 3));
		SendTrial(s);
		s.Send(CommandID.XYCG_ENTER, new Reply().Str(Record(me.mCgDone, 1)));
		s.Send(CommandID.XYCG_BUYXYL, new Reply().Int(me.mId).Int(me.mXylBuy).Int(me.mXyl));
	}

	/*******************************副本**********************************/
	//进副本: 体力10, 前一副本已通关, 精英副本每天一次; 先告诉怪物与副本状态, 再进图
	private void EnterDup(Session s, int id)
	{
		Role me = s.mAccount.mRole;
		int[] d = sDups[id];
		string err = null;
		if (d[0] == 9 && mBossHp[d[6]] <= 0) err = "世界BOSS已被击杀";
		else if (d[0] != 9 && me.mPhy < 10) err = "当前体力值不够";
		else if (d[2] != 0 && !me.mDupDone.Contains(sDups[d[2]][1])) err = "请先通关前一个副本";
		else if (d[0] == 2 && EliteDone(me).Contains(d[1])) err = "今日已挑战";
		if (err != null)
		{
			Warn(s, err);
			return;
		}
		if (d[0] != 9)
		{
			me.mPhy -= 10;
			s.Send(CommandID.ROLE_PHYSICALLEN, new Reply().Int(me.mPhy));
		}
		me.mDupFrom = me.mMapId;
		me.mDupId = id;
		me.mDupTeam = 0;
		Friend f = TeamFriend(me);
		me.mDupTeamed = f != null && f.mHelpNum > 0;
		if (me.mDupTeamed) f.mHelpNum--;
		s.Send(CommandID.FIGHT_MONSTERMESS, DupMonsters(id));
		s.Send(CommandID.FIGHT_UPDATECOPY, new Reply().Int(me.mId).Int(1).Int(id).Int(d[6]).Int(d[7]).Int(d[8]));
		if (d[0] == 9)
		{
			s.Send(CommandID.WBOSS_GUWU, new Reply().Int(me.mGuwu));
			s.Send(CommandID.WBOSS_CDTIME, new Reply().Int(Math.Max(0, me.mBossCd - Now())).Int(me.mBossCdUse));
			s.Send(CommandID.WBOSS_HPINFO, BossInfo(me, d[6], 0));
		}
		me.mMapId = id;
		me.mPosX = -900;
		me.mPosY = -200;
		EnterMap(s, id);
	}

	//离开副本回到进副本前的地图
	private void LeaveDup(Session s)
	{
		Role me = s.mAccount.mRole;
		me.mDupId = 0;
		me.mMapId = me.mDupFrom;
		EnterMap(s, me.mMapId);
	}

	//副本三队怪, 每队 9 个位置
	private Reply DupMonsters(int id)
	{
		Reply m = new Reply();
		for (int t = 6; t < 9; t++)
			for (int i = 0; i < 9; i++)
				m.Int(sDups[id][t] == 0 ? 0 : sMonsterTeams[sDups[id][t]][i]);
		return m;
	}

	//打副本的下一队怪; 每队奖励三分之一经验铜钱, 最后一队打完再得通关奖励
	private void DupFight(Session s)
	{
		Role me = s.mAccount.mRole;
		int[] d = sDups[me.mDupId];
		int team = me.mDupTeam;
		if (team > 2 || d[6 + team] == 0) return;
		List<KeyValuePair<int, Reply>> msgs = new List<KeyValuePair<int, Reply>>();
		List<Unit> units = me.mDupTeamed ? TeamUnits(msgs, me, team) : Prepare(msgs, me, team);
		msgs.Add(Pair(CommandID.FIGHT_MONSTERMESS, DupMonsters(me.mDupId)));
		AddMonsters(units, sMonsterTeams[d[6 + team]], 100);
		int hurt;
		bool win = Battle(msgs, units, team, FightRounds, me, out hurt);
		bool clear = win && (team == 2 || d[7 + team] == 0);
		if (win)
		{
			me.mDupTeam++;
			msgs.Add(Reward(me, team + 1, d[3] / 3, d[4] / 3, 0, 0));
		}
		if (clear)
		{
			Mark(me.mDupDone, d[1]);
			if (d[0] == 2) Mark(EliteDone(me), d[1]);
			msgs.Add(Reward(me, 4, d[3], d[4], 0, d[5]));
		}
		Over(s, msgs, win);
		if (win) Gain(s, d[3] / 3, d[4] / 3, 0);
		if (clear)
		{
			Gain(s, d[3], d[4], d[5]);
			s.Send(CommandID.FIGHT_COPYRECORD, new Reply().Str(Record(me.mDupDone, 16)));
			SendEliteRecord(s);
		}
	}

	//扫荡: 已通关的副本, 每次体力10, 每队的奖励与通关奖励照发, 不必再打
	private void MopUp(Session s, int id)
	{
		Role me = s.mAccount.mRole;
		int[] d;
		if (!sDups.TryGetValue(id, out d) || !me.mDupDone.Contains(d[1]))
		{
			Warn(s, "副本未通关, 不能扫荡");
			return;
		}
		if (me.mPhy < 10 || d[0] == 2 && EliteDone(me).Contains(d[1]))
		{
			Warn(s, me.mPhy < 10 ? "体力值不够!" : "今日已挑战");
			return;
		}
		me.mPhy -= 10;
		s.Send(CommandID.ROLE_PHYSICALLEN, new Reply().Int(me.mPhy));
		for (int t = 0; t < 3 && d[6 + t] != 0; t++)
		{
			s.Send(CommandID.FIGHT_REWARD, Reward(me, t + 1, d[3] / 3, d[4] / 3, 0, 0).Value);
			Gain(s, d[3] / 3, d[4] / 3, 0);
		}
		if (d[0] == 2)
		{
			Mark(EliteDone(me), d[1]);
			SendEliteRecord(s);
		}
		s.Send(CommandID.FIGHT_REWARD, Reward(me, 4, d[3], d[4], 0, d[5]).Value);
		Gain(s, d[3], d[4], d[5]);
	}

	//精英副本今日打过的记录, 隔天清空
	private List<int> EliteDone(Role me)
	{
		if (me.mEliteDay != Today())
		{
			me.mEliteDay = Today();
			me.mEliteDone.Clear();
		}
		return me.mEliteDone;
	}

	private void SendEliteRecord(Session s)
	{
		s.Send(CommandID.ELITDUPLICATE_RECORD, new Reply().Str(Record(EliteDone(s.mAccount.mRole), 16)));
	}

	/*******************************战斗**********************************/
	private static KeyValuePair<int, Reply> Pair(int treaty, Reply m)
	{
		return new KeyValuePair<int, Reply>(treaty, m);
	}

	//开战: 准备, 自己的数据与阵型; 返回我方各位置
	private List<Unit> Prepare(List<KeyValuePair<int, Reply>> msgs, Role me, int type)
	{
		msgs.Add(Pair(CommandID.FIGHT_PREPARE, new Reply().Int(type)));
		List<Unit> units = new List<Unit>();
		AddRole(msgs, units, me, 0);
		return units;
	}

	//一个角色的数据、阵型, 以及他阵上的主角和伙伴
	private void AddRole(List<KeyValuePair<int, Reply>> msgs, List<Unit> units, Role r, int side)
	{
		Fighters(r);
		msgs.Add(Pair(CommandID.ROLE_BASEINFO, BaseInfo(r)));
		Reply line = new Reply().Int(r.mId);
		for (int pos = 0; pos < 9; pos++)
		{
			line.Int(r.mLineup[pos]);
			if (r.mLineup[pos] != 0) units.Add(FighterUnit(r, r.mLineup[pos], side, pos));
		}
		msgs.Add(Pair(CommandID.FIGHT_LIENUPMESS, line));
	}

	//主角: 同 BaseInfo (生命100×级, 攻击20×级, 防御10×级); 伙伴: 同 SendFighter; 都加装备
	private Unit FighterUnit(Role r, int id, int side, int pos)
	{
		Fighter f = Fighter(r, id);
		int g = r.mGrade;
		int[] e = new int[3];
		for (int p = 1; p < 7; p++)
			for (int i = 0; i < 3; i++) e[i] += EquipValue(f, p, i);
		Unit u = new Unit { mSide = side, mPos = pos, mSkill = f.mSt[0] };
		if (id == 999)
		{
			u.mMaxLife = 100 * g + e[0];
			u.mAttack = 20 * g + e[1];
			u.mDefense = 10 * g + e[2];
		}
		else
		{
			int str = sPartners[id][3] + 2 * g + f.mPy[0], con = sPartners[id][6] + 2 * g + f.mPy[3];
			u.mMaxLife = con * 10 + e[0];
			u.mAttack = str * 2 + e[1];
			u.mDefense = con + e[2];
		}
		u.mLife = u.mMaxLife;
		return u;
	}

	//怪物: 生命 体质×8+等级×10, 攻击 力量+等级×2, 防御 身法/2+等级; percent 为强度
	private void AddMonsters(List<Unit> units, int[] team, int percent)
	{
		for (int pos = 0; pos < 9; pos++)
		{
			int[] m;
			if (!sMonsters.TryGetValue(team[pos], out m)) continue;
			int life = (m[4] * 8 + m[0] * 10) * percent / 100;
			units.Add(new Unit { mSide = 1, mPos = pos, mLife = life, mMaxLife = life, mAttack = (m[1] + m[0] * 2) * percent / 100, mDefense = m[3] / 2 + m[0], mSkill = m[5] });
		}
	}

	//双方按位置轮流出手, 打对方最前面活着的; 伤害 攻击-防御/2, 每六次一暴击(1.5倍, 结果4);
	//出手加怒气25、挨打加10, 满100放神通(伤害1.5倍); 一方全倒或回合用完为止. 返回我方是否胜利, hurt 为我方造成的伤害
	private bool Battle(List<KeyValuePair<int, Reply>> msgs, List<Unit> units, int team, int rounds, Role me, out int hurt)
	{
		foreach (Unit u in units)
		{
			msgs.Add(Pair(CommandID.FIGHT_ANGERANDLIFT, new Reply().Int(u.mSide).Int(u.mPos).Int(u.mLife).Int(u.mAnger)));
			if (u.mLife < u.mMaxLife)
				msgs.Add(Pair(CommandID.FIGHT_UPDATELIFE, new Reply().Int(u.mSide).Int(u.mPos).Int(u.mMaxLife).Int(u.mLife)));
		}
		msgs.Add(Pair(CommandID.FIGHT_START, new Reply().Int(team)));
		units.Sort((a, b) => a.mPos * 2 + a.mSide - b.mPos * 2 - b.mSide);
		hurt = 0;
		int acts = me.mFights++;
		for (int round = 1; round <= rounds && Alive(units, 0) && Alive(units, 1); round++)
		{
			msgs.Add(Pair(CommandID.FIGHT_HUIHSHOW, new Reply().Int(round)));
			foreach (Unit u in units)
			{
				Unit aim = units.Find(t => t.mSide != u.mSide && t.mLife > 0);
				if (u.mLife <= 0 || aim == null) continue;
				int dmg = Math.Max(1, u.mAttack - aim.mDefense / 2), result = 0;
				if (u.mAnger >= 100 && u.mSkill != 0)
				{
					msgs.Add(Pair(CommandID.FIGHT_SKILL, new Reply().Int(u.mSide).Int(u.mPos).Int(u.mSkill).Int(1)));
					dmg = dmg * 3 / 2;
					u.mAnger -= 100;
				}
				if (++acts % 6 == 0)
				{
					dmg = dmg * 3 / 2;
					result = 4;
				}
				dmg = Math.Min(dmg, aim.mLife);
				aim.mLife -= dmg;
				if (u.mSide == 0) hurt += dmg;
				u.mAnger += 25;
				aim.mAnger += 10;
				msgs.Add(Pair(CommandID.FIGHT_ANIMATION, new Reply().Int(u.mSide).Int(aim.mSide).Int(u.mPos).Int(aim.mPos).Int(result).Int(0).Int(dmg).Int(0)));
				msgs.Add(Pair(CommandID.FIGHT_UPDATELIFE, new Reply().Int(aim.mSide).Int(aim.mPos).Int(aim.mMaxLife).Int(aim.mLife)));
				msgs.Add(Pair(CommandID.FIGHT_UPDATEANGER, new Reply().Int(u.mSide).Int(u.mPos).Int(u.mAnger)));
			}
		}
		return !Alive(units, 1);
	}

	private static bool Alive(List<Unit> units, int side)
	{
		return units.Exists(u => u.mSide == side && u.mLife > 0);
	}

	//{角色id,类型(1~3第几队 4通关),经验,元宝,铜钱,声望,阅历,5×(道具,数量)}
	private static KeyValuePair<int, Reply> Reward(Role me, int type, int exp, int copper, int prestige, int item)
	{
		Reply m = new Reply().Int(me.mId).Int(type).Int(exp).Int(0).Int(copper).Int(prestige).Int(0).Int(item).Int(item == 0 ? 0 : 1);
		for (int i = 0; i < 8; i++) m.Int(0);
		return Pair(CommandID.FIGHT_REWARD, m);
	}

	//战斗结束: 结果, 整场发出
	private static void Over(Session s, List<KeyValuePair<int, Reply>> msgs, bool win)
	{
		msgs.Add(Pair(CommandID.FIGHT_OVER, new Reply().Int(win ? 1 : 0).Int(0)));
		foreach (KeyValuePair<int, Reply> m in msgs) s.Send(m.Key, m.Value);
	}

	//得到奖励: 经验, 铜钱, 道具
	private void Gain(Session s, int exp, int copper, int item)
	{
		Role me = s.mAccount.mRole;
		me.mSilver += copper;
		SendMoney(s, me);
		List<int> changed = new List<int>();
		if (item != 0 && AddItem(me, item, 1, 0, changed)) SendBagPos(s, changed.ToArray());
		AddExp(s, exp);
	}

	/*******************************竞技场**********************************/
	//竞技场: 先有五个守擂人(五级到一级); 来的人排在最后(join 为假时只算出会排到第几)
	private int ArenaRank(Role me, bool join = true)
	{
		if (mArena == null)
		{
			mArena = new List<Role>();
			string[] names = { "守擂人甲", "守擂人乙", "守擂人丙", "守擂人丁", "守擂人戊" };
			for (int i = 0; i < 5; i++)
			{
				mArena.Add(new Role { mId = i + 1, mName = names[i], mSchool = i % 2 + 1, mSex = i % 2, mGrade = 5 - i });
				Fighters(mArena[i]);
				mArena[i].mFighters[999].mEquip[1] = 0;//守擂人空手上阵(新角色也只有主角上阵)
			}
		}
		if (join && !mArena.Contains(me)) mArena.Add(me);
		if (me.mJjcDay != Today())
		{
			me.mJjcDay = Today();
			me.mJjcTimes = 15;
		}
		return mArena.Contains(me) ? mArena.IndexOf(me) + 1 : mArena.Count + 1;
	}

	//自己的排名与次数, 可挑战的前五名, 英雄榜前五, 冷却
	private void SendArena(Session s, bool heroes)
	{
		Role me = s.mAccount.mRole;
		int rank = ArenaRank(me);
		s.Send(CommandID.JJC_MYSELFINFO, new Reply().Int(rank).Int(me.mJjcTimes));
		for (int i = Math.Max(0, rank - 6); i < rank - 1; i++)
			s.Send(CommandID.JJC_RANKINGINFO, ArenaRole(mArena[i], i + 1));
		for (int i = 0; heroes && i < 5 && i < mArena.Count; i++)
			s.Send(CommandID.JJC_HERORS, ArenaRole(mArena[i], i + 1));
		if (me.mJjcCool > Now()) s.Send(CommandID.JJC_FAILCOLDTIME, new Reply().Int(me.mJjcCool - Now()));
	}

	//{id,名字,性别,门派,等级,排名,战斗力}
	private Reply ArenaRole(Role r, int rank)
	{
		return new Reply().Int(r.mId).Str(r.mName).Int(r.mSex).Int(r.mSchool).Int(r.mGrade).Int(rank).Int(Power(r));
	}

	//挑战排名在前的人: 胜了交换排名, 败了冷却十分钟; 战报留着回放
	private void Challenge(Session s, int rank)
	{
		Role me = s.mAccount.mRole;
		int mine = ArenaRank(me);
		string err = null;
		if (me.mJjcTimes <= 0) err = "今日挑战次数已用完";
		else if (me.mJjcCool > Now()) err = "竞技场冷却中...";
		else if (rank < 1 || rank >= mine) err = "只能挑战排名在你之前的人";
		if (err != null)
		{
			Warn(s, err);
			return;
		}
		Role enemy = mArena[rank - 1];
		List<KeyValuePair<int, Reply>> msgs = new List<KeyValuePair<int, Reply>>();
		List<Unit> units = Prepare(msgs, me, 3);
		AddRole(msgs, units, enemy, 1);
		int hurt;
		bool win = Battle(msgs, units, 4, FightRounds, me, out hurt);
		Over(s, msgs, win);
		mFightLogs.Add(msgs);
		me.mJjcTimes--;
		if (win)
		{
			mArena[rank - 1] = me;
			mArena[mine - 1] = enemy;
		}
		else
			me.mJjcCool = Now() + JjcCoolTime;
		Reply log = new Reply().Int(win ? 1 : 0).Str(me.mName).Int(me.mId).Int(mArena.IndexOf(me) + 1).Str(enemy.mName).Int(enemy.mId)
			.Int(mArena.IndexOf(enemy) + 1).Int(Now()).Int(mFightLogs.Count - 1);
		foreach (Session o in mSessions)
			if (o == s || o.mAccount.mRole == enemy) o.Send(CommandID.JJC_CHALLENGERESULT, log);
		SendArena(s, false);
	}

	/*******************************世界BOSS**********************************/
	//{bossid,血量,最大血量,这次伤害,我的伤害,前十的(名字,伤害)}
	private Reply BossInfo(Role me, int boss, int hurt)
	{
		Dictionary<Role, int> harm = mBossHarm[boss];
		Reply m = new Reply().Int(boss).Int(mBossHp[boss]).Int(BossMaxHp).Int(hurt).Int(harm.ContainsKey(me) ? harm[me] : 0);
		List<Role> top = new List<Role>(harm.Keys);
		top.Sort((a, b) => harm[b] - harm[a]);
		for (int i = 0; i < top.Count && i < 10; i++) m.Str(top[i].mName).Int(harm[top[i]]);
		return m;
	}

	//打世界BOSS: 三回合, 鼓舞每次攻击加两成; 伤害记入排行, 打完冷却; 击杀后BOSS结束
	private void BossFight(Session s)
	{
		Role me = s.mAccount.mRole;
		if (me.mDupId == 0 || sDups[me.mDupId][0] != 9) return;
		int boss = sDups[me.mDupId][6];
		if (mBossHp[boss] <= 0 || me.mBossCd > Now())
		{
			Warn(s, mBossHp[boss] <= 0 ? "世界BOSS已被击杀" : "冷却中...");
			return;
		}
		List<KeyValuePair<int, Reply>> msgs = new List<KeyValuePair<int, Reply>>();
		List<Unit> units = Prepare(msgs, me, 9);
		foreach (Unit u in units) u.mAttack = u.mAttack * (5 + me.mGuwu) / 5;
		msgs.Add(Pair(CommandID.FIGHT_MONSTERMESS, new Reply().Int(0).Int(0).Int(0).Int(0).Int(boss).Int(0).Int(0).Int(0).Int(0)));
		AddMonsters(units, sMonsterTeams[boss], 100);
		Unit bossUnit = units.Find(u => u.mSide == 1);
		bossUnit.mMaxLife = BossMaxHp;
		bossUnit.mLife = mBossHp[boss];
		msgs.Add(Pair(CommandID.WBOSS_HPINFO, BossInfo(me, boss, 0)));
		int hurt;
		Battle(msgs, units, 9, 3, me, out hurt);
		mBossHp[boss] -= hurt;
		Dictionary<Role, int> harm = mBossHarm[boss];
		harm[me] = (harm.ContainsKey(me) ? harm[me] : 0) + hurt;
		bool kill = mBossHp[boss] <= 0;
		msgs.Add(Reward(me, 4, 0, hurt / 10 + (kill ? 5000 : 0), hurt / 100 + (kill ? 500 : 1), 0));
		Over(s, msgs, kill);
		Gain(s, 0, hurt / 10 + (kill ? 5000 : 0), 0);
		me.mBossCd = Now() + BossCoolTime;
		s.Send(CommandID.WBOSS_CDTIME, new Reply().Int(BossCoolTime).Int(me.mBossCdUse));
		foreach (Session o in mSessions)
		{
			if (o.mAccount.mRole.mMapId == me.mMapId) o.Send(CommandID.WBOSS_HPINFO, BossInfo(o.mAccount.mRole, boss, hurt));
			if (kill) o.Send(CommandID.WBOSS_STATE, new Reply().Int(boss).Int(3));
		}
	}

	/*******************************神魔试炼**********************************/
	//{挑战次数,好友助战次数,状态,阶段,最高关,当前关,总星数,当前星数,血量,攻击,防御加成,三种BUFF(1血量 2防御 3攻击, 依次加到血量、攻击、防御上)}
	private void SendTrial(Session s)
	{
		Role me = s.mAccount.mRole;
		if (me.mTrialDay != Today())
		{
			me.mTrialDay = Today();
			me.mTrialTimes = 3;
		}
		s.Send(CommandID.PROTOCOL_GT_INFO, new Reply().Int(me.mTrialTimes).Int(0).Int(me.mTrialTimes > 0 ? 1 : 0).Int((me.mTrialRound - 1) / 3 + 1)
			.Int(me.mTrialMax).Int(me.mTrialRound).Int(me.mTrialStars).Int(me.mTrialCurStars)
			.Int(me.mTrialBuff[0]).Int(me.mTrialBuff[1]).Int(me.mTrialBuff[2]).Int(1).Int(3).Int(2));
	}

	//挑战一关: 1金 2银 3铜装BOSS, 越贵越强星越多; 关数越高怪越强; 败了用掉一次挑战并从第一关重来; 带仙缘好友时按组队阵型
	private void TrialFight(Session s, int type)
	{
		Role me = s.mAccount.mRole;
		SendTrial(s);
		if (me.mTrialTimes <= 0)
		{
			Warn(s, "今日挑战次数已用完");
			return;
		}
		List<KeyValuePair<int, Reply>> msgs = new List<KeyValuePair<int, Reply>>();
		Friend f = TeamFriend(me);
		List<Unit> units = f != null && f.mXyType != 0 ? TeamUnits(msgs, me, 6) : Prepare(msgs, me, 6);//仙缘好友助战
		foreach (Unit u in units)
		{
			u.mLife = u.mMaxLife = u.mMaxLife * (100 + me.mTrialBuff[0]) / 100;
			u.mAttack = u.mAttack * (100 + me.mTrialBuff[1]) / 100;
			u.mDefense = u.mDefense * (100 + me.mTrialBuff[2]) / 100;
		}
		int[] team = sMonsterTeams[4 - type];
		Reply list = new Reply();
		foreach (int id in team) list.Int(id);
		msgs.Add(Pair(CommandID.FIGHT_MONSTERMESS, list));
		AddMonsters(units, team, 100 + me.mTrialRound * 10);
		int hurt;
		bool win = Battle(msgs, units, 0, FightRounds, me, out hurt);
		if (win)
		{
			me.mTrialStars += 4 - type;
			me.mTrialCurStars += 4 - type;
			me.mTrialMax = Math.Max(me.mTrialMax, me.mTrialRound);
			me.mTrialRound++;
		}
		else
		{
			me.mTrialTimes--;
			me.mTrialRound = 1;
		}
		msgs.Add(Reward(me, 1, win ? 50 * me.mTrialRound : 0, win ? 100 * (4 - type) : 0, 0, 0));
		Over(s, msgs, win);
		if (win) Gain(s, 50 * me.mTrialRound, 100 * (4 - type), 0);
		SendTrial(s);
	}

	//按最高关、总星数排名: {名次,名字,id,等级,性别,门派,最高关,总星数}
	private void SendTrialRanking(Session s)
	{
		List<Role> all = new List<Role>();
		foreach (Account a in mAccounts.Values)
			if (a.mRole != null && a.mRole.mTrialMax > 0) all.Add(a.mRole);
		all.Sort((a, b) => a.mTrialMax != b.mTrialMax ? b.mTrialMax - a.mTrialMax : b.mTrialStars - a.mTrialStars);
		for (int i = 0; i < all.Count && i < 20; i++)
			s.Send(CommandID.PROTOCOL_GT_RankingList, new Reply().Int(i + 1).Str(all[i].mName).Int(all[i].mId).Int(all[i].mGrade)
				.Int(all[i].mSex).Int(all[i].mSchool).Int(all[i].mTrialMax).Int(all[i].mTrialStars));
	}

	/*******************************组队与行魇长廊**********************************/
	//组队阵型: 没排过的用自己的阵型
	private int[] TeamLine(Role me)
	{
		if (me.mTeamLine == null)
		{
			Fighters(me);
			me.mTeamLine = new int[18];
			for (int i = 0; i < 9; i++) me.mTeamLine[i * 2 + 1] = me.mLineup[i];
		}
		return me.mTeamLine;
	}

	//刚排了组队阵型时阵上的好友, 只用于接下来这一战
	private Friend TeamFriend(Role me)
	{
		Friend f = null;
		if (me.mTeamNext) me.mFriends.TryGetValue(me.mTeamFriend, out f);
		me.mTeamNext = false;
		return f;
	}

	private void SendTeamLine(Session s)
	{
		Role me = s.mAccount.mRole;
		Reply m = new Reply().Int(me.mId).Int(me.mTeamFriend);
		foreach (int v in TeamLine(me)) m.Int(v);
		s.Send(CommandID.XY_ZUDUI, m);
	}

	//按组队阵型开战: 好友的主角和伙伴按好友的属性
	private List<Unit> TeamUnits(List<KeyValuePair<int, Reply>> msgs, Role me, int type)
	{
		Role friend = RoleOfId(me.mTeamFriend);
		Fighters(me);
		msgs.Add(Pair(CommandID.FIGHT_PREPARE, new Reply().Int(type)));
		msgs.Add(Pair(CommandID.ROLE_BASEINFO, BaseInfo(me)));
		List<Unit> units = new List<Unit>();
		int[] line = TeamLine(me);
		Reply ids = new Reply().Int(me.mId);
		for (int pos = 0; pos < 9; pos++)
		{
			Role owner = line[pos * 2] == 0 ? me : friend;
			int id = owner == me && line[pos * 2 + 1] == 0 ? me.mLineup[pos] : line[pos * 2 + 1];//自己的位置没写明的照自己的阵型
			bool ok = id != 0 && owner != null && Fighter(owner, id) != null;
			ids.Int(ok ? id : 0);
			if (ok) units.Add(FighterUnit(owner, id, 0, pos));
		}
		msgs.Add(Pair(CommandID.FIGHT_LIENUPMESS, ids));
		return units;
	}

	//闯一关行魇长廊: 前一关已过, 仙缘令够; 我方是组队阵型
	private void CgFight(Session s, int id)
	{
		Role me = s.mAccount.mRole;
		int[] g;
		string err = null;
		if (!sCgStages.TryGetValue(id, out g)) err = "没有这个关卡";
		else if (g[1] != 0 && !me.mCgDone.Contains(g[1])) err = "请先通过前一关";
		else if (me.mXyl < g[2]) err = "仙缘令不够!";
		if (err != null)
		{
			Warn(s, err);
			return;
		}
		SendTeamLine(s);
		List<KeyValuePair<int, Reply>> msgs = new List<KeyValuePair<int, Reply>>();
		List<Unit> units = TeamUnits(msgs, me, 5);
		Reply list = new Reply();
		foreach (int m in sMonsterTeams[g[3]]) list.Int(m);
		msgs.Add(Pair(CommandID.FIGHT_MONSTERMESS, list));
		AddMonsters(units, sMonsterTeams[g[3]], 100);
		int hurt;
		bool win = Battle(msgs, units, 0, FightRounds, me, out hurt);
		if (win)
		{
			me.mXyl -= g[2];
			Mark(me.mCgDone, g[0]);
			msgs.Add(Reward(me, 1, 100, 200, 0, g[4]));
		}
		Over(s, msgs, win);
		if (!win) return;
		Gain(s, 100, 200, g[4]);
		s.Send(CommandID.XYCG_ENTER, new Reply().Str(Record(me.mCgDone, 1)));
		s.Send(CommandID.XYCG_BUYXYL, new Reply().Int(me.mId).Int(me.mXylBuy).Int(me.mXyl));
	}
}
