// Stand-in for the game server: 活动、经济与设置：签到、礼包、点金、矿洞与挖宝、体力、VIP 与充值、聚宝盆、蟠桃园、激活码 (J53–J63).
using System;
using System.Collections.Generic;
using System.Threading;

public partial class Role
{
	public int mSignDay, mSignNum;                      //最近签到的日子、连续签到天数
	public bool mNoviceGot;                             //新手礼包已领
	public int mZxlbId = 1, mZxlbTime, mWxlbNum = 1;    //下一个在线礼包及可领时间、温馨礼包
	public int mDjsDay, mDjsNum, mTiliDay, mTiliNum;    //今日点金、买体力次数
	public int[] mKuang = { 1, 0, 0, 0, 0, 0, 0, 0, 0 }, mKuangEnd = new int[9];//晶矿等级(0未开启 1铜 2银 3金)、冷却结束时间
	public int mKuangCdDay, mKuangCdNum;                //今日元宝消除冷却次数
	public int mPaid;                                   //累计充值(元宝), 由支付渠道记入
	public int mJbpNum, mJbpEnd, mPtyDay;               //聚宝次数、聚宝盆离开时间、开蟠桃园房间的日子
}

//蟠桃园房间: 房主 id 即房间号, 房主进房即开房; 状态 0等待 1进行 8结束
public class PtyRoom
{
	public int mId, mState, mCreate, mStart, mPicked;
	public Timer mEnd;//到时结束
	public string mName;
	public List<int> mMembers = new List<int>();
	public bool[] mPeach = new bool[5];//5 个位置上长好的桃
}

public partial class World
{
	//每日签到第1~7天的奖励{道具,数量,...}, 在线礼包铜钱及下一个的等待秒数, 聚宝扔进的元宝
	private static int[][] sSignGifts = { new[] { 300002, 2 }, new[] { 300001, 2 }, new[] { 200001, 5, 300002, 2 }, new[] { 200002, 3 }, new[] { 300002, 5 }, new[] { 300001, 5 }, new[] { 300003, 1, 200001, 10, 500001, 1 } };
	private static int[] sZxlbCopper = { 2000, 3000, 5000, 8000, 10000 }, sZxlbWait = { 0, 300, 600, 1200, 1800 };//第1个上线即可领
	private static int[] sJbpCost = { 58, 188, 888, 3888, 18888 };
	//vip 表: 累计充值, 2每日点金, 3每日买体力, 13每日刷新精英副本, 27每日消除晶矿冷却, 28银矿数, 29金矿数
	private static Dictionary<int, int[]> sVip = new Dictionary<int, int[]>
	{
		{ 1, new[] { 0, 10, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 } }, { 2, new[] { 5, 10, 15, 20, 25, 30, 40, 50, 60, 80, 100 } },
		{ 3, new[] { 2, 3, 4, 5, 6, 8, 10, 12, 15, 20, 30 } }, { 13, new[] { 1, 1, 2, 2, 3, 3, 4, 4, 5, 6, 8 } }, { 27, new[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 20 } },
		{ 28, new[] { 1, 2, 2, 3, 3, 4, 4, 5, 6, 7, 9 } }, { 29, new[] { 0, 1, 1, 1, 2, 2, 3, 3, 4, 5, 9 } },
	};
	//新手激活码, 每个只能用一次
	private Dictionary<string, int> mActionCodes = new Dictionary<string, int> { { "XYJ2014", 100 }, { "XYJVIP88", 288 }, { "XYJNEWBIE", 50 } };
	private Dictionary<int, PtyRoom> mPtyRooms = new Dictionary<int, PtyRoom>();

	private bool HandleActivity(Session s, int cmd, Req r)
	{
		Role me = s.mAccount.mRole;
		switch (cmd)
		{
		case CommandID.ACTIVITY_SIGNIN:
			Sign(s);
			return true;
		case CommandID.NOVICE_GIFT:
			if (me.mNoviceGot) Warn(s, "您已经领过新手礼包");
			else me.mNoviceGot = Gift(s, "新手礼包", 10000, 300002, 5);
			return true;
		case CommandID.ACTIVITY_ZXLB:
			OnlineGift(s, r.Int());
			return true;
		case CommandID.ACTIVITY_WXLB:
			if (me.mWxlbNum > 0 && Gift(s, "温馨礼包", 0, 500001, 2)) me.mWxlbNum = 0;
			s.Send(CommandID.ACTIVITY_WXLB, new Reply().Int(me.mWxlbNum));
			return true;
		case CommandID.ACTIVITY_DJS:
			Mint(s, r.Int());
			return true;
		case CommandID.ACTIVITY_WABAO_LEVEL:
			KuangLevelUp(s, r.Int());
			return true;
		case CommandID.ACTIVITY_WABAO:
			Dig(s, r.Int(), r.Int(), r.Int());
			return true;
		case CommandID.ACTIVITY_WABAO_CD:
			EndKuangCd(s, r.Int());
			return true;
		case CommandID.ACTIVITY_BUY_TILI:
			BuyTili(s);
			return true;
		case CommandID.ACTIVITY_CJS://冲级赛: 已到26级、32级的人数
			int n26 = 0, n32 = 0;
			foreach (Account a in mAccounts.Values)
				if (a.mRole != null)
				{
					n26 += a.mRole.mGrade >= 26 ? 1 : 0;
					n32 += a.mRole.mGrade >= 32 ? 1 : 0;
				}
			s.Send(CommandID.ACTIVITY_CJS, new Reply().Int(n26).Int(n32));
			return true;
		case CommandID.ACTIVITY_JBP:
			Jubao(s);
			return true;
		case CommandID.NEWER_ACTIONCODE:
			ActionCode(s, r.Str());
			return true;
		case CommandID.XYHD_INROOM:
			r.Int();
			PtyIn(s, r.Int());
			return true;
		case CommandID.XYHD_ROOMSTATE:
			r.Int();
			PtyStart(s, r.Int());
			return true;
		case CommandID.XYHD_MOVEROOM:
			r.Int();
			PtyMove(s, r.Int(), r.Int());
			return true;
		case CommandID.XYHD_OUTROOM:
			r.Int();
			PtyOut(me, r.Int());
			return true;
		case CommandID.XYHD_ADDHY://和一起参加活动的人加为好友
			r.Int();
			for (int i = 0; i < 5; i++)
			{
				Role o = RoleOfId(r.Int());
				if (o != null) AddFriend(s, 1, o.mName);
			}
			return true;
		default:
			return false;
		}
	}

	//进入世界: 签到、礼包、点金、晶矿、体力、VIP、聚宝盆和蟠桃园房间
	public void EnterActivity(Session s)
	{
		Role me = s.mAccount.mRole;
		int now = Now();
		if (me.mSignDay < Today() - 1 || me.mSignNum == 7 && me.mSignDay != Today()) me.mSignNum = 0;
		s.Send(CommandID.ACTIVITY_SIGNIN, new Reply().Int(me.mSignDay == Today() ? 1 : 0).Int(me.mSignNum));
		s.Send(CommandID.NOVICE_GIFT, new Reply().Int(me.mNoviceGot ? 0 : 1));
		s.Send(CommandID.ACTIVITY_ZXLB, new Reply().Int(me.mZxlbId).Int(Math.Max(0, me.mZxlbTime - now)));
		s.Send(CommandID.ACTIVITY_WXLB, new Reply().Int(me.mWxlbNum));
		s.Send(CommandID.ACTIVITY_DJS, new Reply().Int(Daily(ref me.mDjsDay, ref me.mDjsNum)));
		SendKuang(s, 0, 1, 2, 3, 4, 5, 6, 7, 8);
		s.Send(CommandID.ACTIVITY_BUY_TILI, new Reply().Int(Daily(ref me.mTiliDay, ref me.mTiliNum)));
		s.Send(CommandID.VIPGOLD, new Reply().Int(me.mPaid));
		if (me.mJbpEnd == 0) me.mJbpEnd = now + 3 * 24 * 3600;
		s.Send(CommandID.ACTIVITY_JBP, new Reply().Int(me.mJbpNum).Int(Math.Max(0, me.mJbpEnd - now)));
		if (me.mPtyDay != Today() && !mPtyRooms.ContainsKey(me.mId))
		{
			me.mPtyDay = Today();
			mPtyRooms[me.mId] = new PtyRoom { mId = me.mId, mName = me.mName, mCreate = now };
		}
		foreach (PtyRoom room in mPtyRooms.Values)
			if (room.mState == 0 && (room.mId == me.mId || room.mMembers.Count > 0)) s.Send(CommandID.XYHD_ROOMSTATE, PtyInfoMsg(room));
	}

	//今日次数, 过了一天从 0 算
	private static int Daily(ref int day, ref int num)
	{
		if (day != Today())
		{
			day = Today();
			num = 0;
		}
		return num;
	}

	//VIP 等级由累计充值定, 取该等级的特权值
	private int VipValue(Role r, int sort)
	{
		int level = 0;
		for (int i = 0; i < 11; i++)
			if (r.mPaid >= sVip[1][i]) level = i;
		return sVip[sort][level];
	}

	//礼包: 铜钱和道具一起发, 背包放不下就不领
	private bool Gift(Session s, string name, int copper, params int[] items)
	{
		Role me = s.mAccount.mRole;
		List<int> changed = new List<int>();
		int[] bagId = (int[])me.mBagId.Clone(), bagNum = (int[])me.mBagNum.Clone(), bagQh = (int[])me.mBagQh.Clone();
		for (int i = 0; i < items.Length; i += 2)
			if (!AddItem(me, items[i], items[i + 1], 0, changed))
			{
				me.mBagId = bagId; me.mBagNum = bagNum; me.mBagQh = bagQh;
				Warn(s, "背包剩余容量不足");
				return false;
			}
		me.mSilver += copper;
		if (changed.Count > 0) SendBagPos(s, changed.ToArray());
		SendMoney(s, me);
		Warn(s, name + "已领取" + (copper > 0 ? ", 铜钱+" + copper : string.Empty));
		return true;
	}

	//签到: 昨天签过的连续天数加一, 断了或满7天从第1天算
	private void Sign(Session s)
	{
		Role me = s.mAccount.mRole;
		if (me.mSignDay == Today())
		{
			Warn(s, "今天已签过");
			return;
		}
		int day = me.mSignDay == Today() - 1 && me.mSignNum < 7 ? me.mSignNum + 1 : 1;
		if (!Gift(s, "第" + day + "天签到奖励", 0, sSignGifts[day - 1]))
			return;
		me.mSignDay = Today();
		me.mSignNum = day;
		s.Send(CommandID.ACTIVITY_SIGNIN, new Reply().Int(1).Int(day));
	}

	//在线礼包: 到时间才能领, 领完告诉下一个和还要等的秒数(0 表示领完了)
	private void OnlineGift(Session s, int id)
	{
		Role me = s.mAccount.mRole;
		if (id != me.mZxlbId || Now() < me.mZxlbTime)
		{
			Warn(s, "在线时间未到");
			return;
		}
		Gift(s, "在线礼包", sZxlbCopper[id - 1]);
		me.mZxlbId = id < sZxlbWait.Length ? id + 1 : 0;
		me.mZxlbTime = me.mZxlbId == 0 ? 0 : Now() + sZxlbWait[id];
		s.Send(CommandID.ACTIVITY_ZXLB, new Reply().Int(me.mZxlbId).Int(me.mZxlbId == 0 ? 0 : sZxlbWait[id]));
	}

	//点金: 第 n 次的元宝价同客户端(前9次 2n, 30次内20, 50次内50, 100次内100, 以后200), 每次得 golden 表当前等级的铜钱
	private void Mint(Session s, int num)
	{
		Role me = s.mAccount.mRole;
		int done = Daily(ref me.mDjsDay, ref me.mDjsNum), cost = 0, times = 0;
		for (int t = done + 1; times < num && t <= VipValue(me, 2); t++, times++)
			cost += t < 10 ? t * 2 : t <= 30 ? 20 : t <= 50 ? 50 : t <= 100 ? 100 : 200;
		if (times == 0 || cost > me.mGold)
		{
			Warn(s, times == 0 ? "点金次数已用完" : "元宝不足");
			return;
		}
		me.mGold -= cost;
		me.mSilver += times * GoldenCoin(me.mGrade);
		me.mDjsNum += times;
		SendMoney(s, me);
		s.Send(CommandID.ACTIVITY_DJS, new Reply().Int(me.mDjsNum));
	}

	//golden 表: 每级点金的铜钱, 挖矿所得(铜、银、金矿)铜钱与经验
	private static int GoldenCoin(int grade) { return 800 + 200 * grade; }
	private static int KuangCopper(int grade, int level) { return (500 + 100 * grade) << (level - 1); }
	private static int KuangExp(int grade, int level) { return (50 + 10 * grade) << (level - 1); }

	private void SendKuang(Session s, params int[] sorts)
	{
		Role me = s.mAccount.mRole;
		Reply m = new Reply();
		foreach (int i in sorts)
			m.Int(i).Int(me.mKuang[i]).Int(me.mKuangEnd[i]).Int(Daily(ref me.mKuangCdDay, ref me.mKuangCdNum));
		s.Send(CommandID.ACTIVITY_WABAO_LEVEL, m);
	}

	//开启晶矿(开过的越多越贵)或升级(铜→银→金, 数目受 VIP 限), 价格同客户端
	private void KuangLevelUp(Session s, int sort)
	{
		Role me = s.mAccount.mRole;
		int level = me.mKuang[sort] + 1, cost, same = 1;
		foreach (int k in me.mKuang)
			same += k >= level ? 1 : 0;
		if (level == 1)
			cost = same > 2 ? 25 << (same - 2) : 0;
		else
			cost = level == 2 ? (same == 1 ? 50 : (same - 1) * 100) : (same == 1 ? 300 : 100 + 500 * (same - 1));
		string err = level > 3 ? "晶矿已是最高级" : level > 1 && same > VipValue(me, 26 + level) ? "VIP等级不足, 不能再升级晶矿" : cost > me.mGold ? "元宝不足" : null;
		if (err != null)
		{
			Warn(s, err);
			return;
		}
		me.mGold -= cost;
		me.mKuang[sort] = level;
		SendMoney(s, me);
		SendKuang(s, sort);
	}

	//挖宝: 伙伴在晶矿挖一次, 按矿的等级得铜钱(type 2 时得经验), 之后冷却4小时
	private void Dig(Session s, int sort, int partner, int type)
	{
		Role me = s.mAccount.mRole;
		int level = me.mKuang[sort];
		if (level == 0 || me.mKuangEnd[sort] > Now())
		{
			Warn(s, level == 0 ? "晶矿未开启" : "晶矿冷却中");
			return;
		}
		me.mKuangEnd[sort] = Now() + 4 * 3600;
		if (type == 2)
		{
			AddExp(s, KuangExp(me.mGrade, level));
			Warn(s, "挖宝获得经验" + KuangExp(me.mGrade, level));
		}
		else
		{
			me.mSilver += KuangCopper(me.mGrade, level);
			SendMoney(s, me);
			Warn(s, "挖宝获得铜钱" + KuangCopper(me.mGrade, level));
		}
		SendKuang(s, sort);
	}

	//元宝消除冷却: 每半小时5元宝, 每日次数受 VIP 限
	private void EndKuangCd(Session s, int sort)
	{
		Role me = s.mAccount.mRole;
		int left = me.mKuangEnd[sort] - Now(), cost = (left + 1799) / 1800 * 5;
		string err = left <= 0 ? "晶矿不在冷却中" : Daily(ref me.mKuangCdDay, ref me.mKuangCdNum) >= VipValue(me, 27) ? "今日消除次数已用完" : cost > me.mGold ? "元宝不足" : null;
		if (err != null)
		{
			Warn(s, err);
			return;
		}
		me.mGold -= cost;
		me.mKuangCdNum++;
		me.mKuangEnd[sort] = 0;
		SendMoney(s, me);
		SendKuang(s, sort);
	}

	//买体力: 第 n 次的价格同客户端, 每次100点, 每日次数受 VIP 限
	private void BuyTili(Session s)
	{
		Role me = s.mAccount.mRole;
		int t = Daily(ref me.mTiliDay, ref me.mTiliNum) + 1;
		int cost = t > 100 ? 400 : t > 30 ? 200 : t > 6 ? 80 : t > 3 ? 40 : t > 1 ? 30 : 20;
		string err = t > VipValue(me, 3) ? "购买次数已达上限" : me.mPhy >= MaxPhy ? "您的体力已满" : cost > me.mGold ? "元宝不足" : null;
		if (err != null)
		{
			Warn(s, err);
			return;
		}
		me.mGold -= cost;
		me.mPhy = Math.Min(MaxPhy, me.mPhy + 100);
		me.mTiliNum = t;
		SendMoney(s, me);
		s.Send(CommandID.ROLE_PHYSICALLEN, new Reply().Int(me.mPhy));
		s.Send(CommandID.ACTIVITY_BUY_TILI, new Reply().Int(t));
	}

	//聚宝盆: 扔进元宝, 得双倍礼金, 共5次, 财神离开后不能再聚
	private void Jubao(Session s)
	{
		Role me = s.mAccount.mRole;
		int cost = me.mJbpNum < 5 ? sJbpCost[me.mJbpNum] : 0;
		string err = me.mJbpNum >= 5 || me.mJbpEnd <= Now() ? "财神已经离开了" : cost > me.mGold ? "元宝不足" : null;
		if (err != null)
		{
			Warn(s, err);
			return;
		}
		me.mGold -= cost;
		me.mGift += cost * 2;
		me.mJbpNum++;
		SendMoney(s, me);
		Warn(s, "聚宝成功, 获得礼金" + cost * 2);
		s.Send(CommandID.ACTIVITY_JBP, new Reply().Int(me.mJbpNum).Int(Math.Max(0, me.mJbpEnd - Now())));
	}

	//激活码: 有效且没人用过的得元宝
	private void ActionCode(Session s, string code)
	{
		Role me = s.mAccount.mRole;
		int gold;
		if (!mActionCodes.TryGetValue(code.Trim().ToUpper(), out gold))
		{
			Warn(s, "激活码无效或已被使用");
			return;
		}
		mActionCodes.Remove(code.Trim().ToUpper());
		me.mGold += gold;
		SendMoney(s, me);
		Warn(s, "激活成功, 获得元宝" + gold);
	}

	/*******************************蟠桃园**********************************/
	//房间信息{类型2,房间号,房主名,创建时间,开始时间,活动时长,人数,状态}
	private Reply PtyInfoMsg(PtyRoom room)
	{
		return new Reply().Int(2).Int(room.mId).Str(room.mName).Int(room.mCreate).Int(room.mStart).Int(90 + 30 * room.mMembers.Count).Int(room.mMembers.Count).Int(room.mState);
	}

	//to 为空时发给所有人
	private void PtyInfo(PtyRoom room, List<int> to)
	{
		foreach (Session o in mSessions)
			if (to == null || to.Contains(o.mAccount.mRole.mId))
				o.Send(CommandID.XYHD_ROOMSTATE, PtyInfoMsg(room));
	}

	private void PtySend(PtyRoom room, int treaty, Reply m)
	{
		foreach (Session o in mSessions)
			if (room.mMembers.Contains(o.mAccount.mRole.mId))
				o.Send(treaty, m);
	}

	//进房间: 告诉房里的人, 新来的也知道已在房里的人和自己
	private void PtyIn(Session s, int roomid)
	{
		Role me = s.mAccount.mRole;
		PtyRoom room;
		if (!mPtyRooms.TryGetValue(roomid, out room) || room.mState != 0 || room.mMembers.Count >= 6 || room.mMembers.Contains(me.mId))
		{
			Warn(s, "抱歉，您来晚了！");
			return;
		}
		room.mMembers.Add(me.mId);
		PtyInfo(room, null);
		foreach (Session o in mSessions)
			if (o != s && room.mMembers.Contains(o.mAccount.mRole.mId))
			{
				o.Send(CommandID.ROLE_BASEINFO, BaseInfo(me));
				o.Send(CommandID.XYHD_INROOM, new Reply().Int(me.mId).Int(2).Int(roomid).Int(room.mMembers.Count - 1));
			}
		//新来的那边点房间时才开始载入蟠桃园(要几帧), 处理 XYHD_INROOM 要用载好的窗口: 过一个往返再告诉他房里的人和他自己
		List<int> inRoom = new List<int>(room.mMembers);
		Later(delegate
		{
			if (room.mMembers.Contains(me.mId))
				foreach (int id in inRoom)
				{
					if (id != me.mId) s.Send(CommandID.ROLE_BASEINFO, BaseInfo(RoleOfId(id)));
					s.Send(CommandID.XYHD_INROOM, new Reply().Int(id).Int(2).Int(roomid).Int(inRoom.IndexOf(id)));
				}
		});
	}

	//房主开始: 5个位置各长出一个桃, 到时活动结束
	private void PtyStart(Session s, int roomid)
	{
		PtyRoom room;
		if (!mPtyRooms.TryGetValue(roomid, out room) || roomid != s.mAccount.mRole.mId || room.mState != 0)
			return;
		room.mState = 1;
		room.mStart = Now();
		PtyInfo(room, null);
		for (int pos = 0; pos < 5; pos++)
			PtyGrow(room, pos);
		room.mEnd = new Timer(delegate
		{
			lock (this)
			{
				room.mState = 8;
				PtyInfo(room, room.mMembers);
				mPtyRooms.Remove(room.mId);
			}
		}, null, (90 + 30 * room.mMembers.Count) * 1000, Timeout.Infinite);
	}

	private void PtyGrow(PtyRoom room, int pos)
	{
		room.mPeach[pos] = true;
		PtySend(room, CommandID.XYHD_PTCTREATE, new Reply().Int(2).Int(room.mId).Int(pos).Int(3));
	}

	//走到长好的桃下就摘到: 轮流得铜钱、经验、声望、蛀虫(停5秒)、体力, 桃再长出来
	private void PtyMove(Session s, int roomid, int pos)
	{
		Role me = s.mAccount.mRole;
		PtyRoom room;
		if (!mPtyRooms.TryGetValue(roomid, out room) || !room.mMembers.Contains(me.mId))
			return;
		PtySend(room, CommandID.XYHD_MOVEROOM, new Reply().Int(me.mId).Int(2).Int(roomid).Int(pos));
		if (room.mState != 1 || pos >= 5 || !room.mPeach[pos])
			return;
		room.mPeach[pos] = false;
		int kind = room.mPicked++ % 5;
		int[] reward = { kind == 0 ? 500 : 0, kind == 2 ? 10 : 0, kind == 1 ? 100 : 0, kind == 3 ? 1 : 0, 0, kind == 4 ? 5 : 0 };
		me.mSilver += reward[0];
		me.mPrestige += reward[1];
		me.mPhy = Math.Min(MaxPhy, me.mPhy + reward[5]);
		PtySend(room, CommandID.XYHD_PTDROPUP, new Reply().Int(2).Int(roomid).Int(pos).Int(kind == 3 ? 3 : 1));
		Reply m = new Reply().Int(me.mId).Int(2).Int(roomid).Int(pos);
		foreach (int v in reward) m.Int(v);
		PtySend(room, CommandID.XYHD_PTREWARD, m);
		AddExp(s, reward[2]);//经验和声望都在角色信息里
		SendMoney(s, me);
		s.Send(CommandID.ROLE_PHYSICALLEN, new Reply().Int(me.mPhy));
		PtyGrow(room, pos);
	}

	//出房间: 房里的人都知道
	private void PtyOut(Role me, int roomid)
	{
		PtyRoom room;
		if (!mPtyRooms.TryGetValue(roomid, out room) || !room.mMembers.Contains(me.mId))
			return;
		PtySend(room, CommandID.XYHD_OUTROOM, new Reply().Int(me.mId).Int(2).Int(roomid));
		room.mMembers.Remove(me.mId);
		if (room.mState == 0)
			PtyInfo(room, null);
	}
}
