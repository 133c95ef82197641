// Stand-in for the game server: 帮会：列表、创建与申请、我的帮会、审核、公告与日志、上香、帮会任务 (J47–J52).
using System;
using System.Collections.Generic;

//帮会: 职位 5 帮主, 4 副帮主, 0 帮众
public class Guild
{
	public int mId, mExp;
	public string mName, mNotice = string.Empty, mDeclare = string.Empty;
	public List<Role> mMembers = new List<Role>();
	public Dictionary<Role, int> mAsks = new Dictionary<Role, int>();//申请人与申请时间
	public List<object[]> mLogs = new List<object[]>();//动态{类型,名字,对象,参数,时间}
	public List<object[]> mSxLogs = new List<object[]>();//上香{名字,类型,时间}
	public int mRwDay, mRound;//摸人挖墙: 哪一天, 第几环
	public Role mRunner, mZhipai;//正在跑环的人, 跑完等着指派下一个的人
	public List<int> mFinish = new List<int>();//今天跑完的人

	public int Grade { get { return Math.Min(5, 1 + mExp / 1000); } }
	public int MaxNum { get { return new int[] { 20, 22, 24, 26, 30 }[Grade - 1]; } }
	public Role Leader { get { return mMembers.Find(r => r.mPost == 5); } }

	public void Log(int type, Role who, Role aim, int canshu)
	{
		mLogs.Add(new object[] { type, who.mName, aim == null ? string.Empty : aim.mName, canshu, World.Now() });
	}

}

public partial class Role
{
	public Guild mGuild;
	public int mPost, mContri, mSumCon, mSeen, mSxDay = -1, mSxType, mBhPage = 1;
}

public partial class World
{
	private List<Guild> mGuilds = new List<Guild>();
	private int mNextGuildId = 1;
	private const int BhTaskId = 200;//帮派任务(任务表类型 11)

	private bool HandleGuild(Session s, int cmd, Req r)
	{
		Role me = s.mAccount.mRole;
		Guild g = me == null ? null : me.mGuild;
		switch (cmd)
		{
		case CommandID.BH_LIST:
			me.mBhPage = r.Int();
			Reply list = new Reply();
			List<Guild> ranked = RankedGuilds();
			for (int i = (me.mBhPage - 1) * 14; i < ranked.Count && i < me.mBhPage * 14; i++) BhRecord(list, ranked[i], me);
			s.Send(cmd, list);
			break;
		case CommandID.BH_QUERY:
			string text = r.Str();
			Reply found = new Reply();
			foreach (Guild o in RankedGuilds()) if (o.mName.Contains(text)) BhRecord(found, o, me);
			s.Send(cmd, found);
			break;
		case CommandID.BH_DETAILS:
			Guild d = FindGuild(r.Str());
			if (d == null)
			{
				s.Send(CommandID.UI_WARNINFO, new Reply().Str("该帮派不存在!"));
				break;
			}
			s.Send(CommandID.BH_LIST, BhRecord(new Reply(), d, me));
			SendDetails(s, d);
			break;
		case CommandID.BH_CREATEBH:
			string name = r.Str();
			string err = name == string.Empty ? "名字不能为空" : FindGuild(name) != null ? "该帮派名称已被使用!" : g != null ? "你已经有帮派了!"
				: me.mGrade < 20 ? "创建帮派需要角色等级达到20级！" : me.mSilver < 100000 ? "铜钱不足" : null;
			if (err != null)
			{
				s.Send(CommandID.UI_WARNINFO, new Reply().Str(err));
				s.Send(cmd, new Reply().Int(0));
				break;
			}
			g = new Guild { mId = mNextGuildId++, mName = name };
			mGuilds.Add(g);
			me.mSilver -= 100000;
			s.Send(CommandID.ROLE_MONYINFO, new Reply().Int(me.mGold).Int(me.mGift).Int(me.mSilver));
			Join(g, me, 5);
			g.Log(0, me, null, 0);
			s.Send(cmd, new Reply().Int(1));
			SendMyGuild(s);
			break;
		case CommandID.BH_ASKFORJOINBH:
			Guild a = FindGuild(r.Str());
			err = a == null ? "该帮派不存在!" : g != null ? "你已经有帮派了!" : a.mAsks.ContainsKey(me) ? "已经申请过该帮派" : a.mMembers.Count >= a.MaxNum ? "该帮派人数已满" : null;
			if (err != null)
			{
				s.Send(CommandID.UI_WARNINFO, new Reply().Str(err));
				break;
			}
			a.mAsks[me] = me.mSeen = World.Now();
			Notify(a.Leader, new Mail { mRewardId = 5, mType = 1, mText = me.mName + "申请加入帮派, 是否前往审核?" });
			s.Send(CommandID.UI_WARNINFO, new Reply().Str("已向" + a.mName + "发出申请"));
			s.Send(cmd, BhRecord(new Reply(), a, me));
			break;
		case CommandID.BH_CANCELASKFOR:
			Guild c = FindGuild(r.Str());
			if (c == null) break;
			c.mAsks.Remove(me);
			s.Send(cmd, BhRecord(new Reply(), c, me));
			break;
		case CommandID.BH_ASKFORLIST:
			r.Str();
			Reply asks = new Reply();
			if (g != null && me.mPost != 0)
				foreach (KeyValuePair<Role, int> ask in g.mAsks) MemberRecord(asks.Int(0), ask.Key, ask.Value);
			s.Send(cmd, asks);
			break;
		case CommandID.BH_CONTROLASKFOR:
			Role who = RoleOfId(r.Int());
			int type = r.Int();
			if (g == null || me.mPost == 0 || who == null || !g.mAsks.ContainsKey(who)) break;
			g.mAsks.Remove(who);
			if (type != 0) break;
			if (who.mGuild != null || g.mMembers.Count >= g.MaxNum)
			{
				s.Send(CommandID.UI_WARNINFO, new Reply().Str(who.mGuild != null ? who.mName + "已加入其他帮派" : "帮派人数已达上限!"));
				break;
			}
			foreach (Guild o in mGuilds) o.mAsks.Remove(who);
			Join(g, who, 0);
			g.Log(2, me, who, 0);
			ToGuild(g, CommandID.BH_MEMBERLIST, Member(1, g, who));
			ToGuild(g, CommandID.BH_DETAILS, Details(g));
			if (SessionOf(who) != null) SendMyGuild(SessionOf(who));
			break;
		case CommandID.BH_MODIFYTEXT:
			type = r.Int();
			text = r.Str();
			if (g == null || me.mPost == 0) break;
			if (type == 1) g.mNotice = text; else g.mDeclare = text;
			ToGuild(g, CommandID.BH_DETAILS, Details(g));
			break;
		case CommandID.BH_MEMBERLOGLIST:
			r.Str();
			Reply logs = new Reply();
			if (g != null)
				for (int i = g.mLogs.Count - 1; i >= 0; i--)
					logs.Int((int)g.mLogs[i][0]).Str((string)g.mLogs[i][1]).Str((string)g.mLogs[i][2]).Int((int)g.mLogs[i][3]).Int((int)g.mLogs[i][4]);
			s.Send(cmd, logs);
			break;
		case CommandID.BH_APPOINTFBZ:
			who = RoleOfId(r.Int());
			int post = r.Int() == 0 ? 0 : 4;
			if (g == null || me.mPost != 5 || who == null || who.mGuild != g || who.mPost == post || who == me) break;
			if (post == 4 && g.mMembers.FindAll(m => m.mPost == 4).Count >= 2)
			{
				s.Send(CommandID.UI_WARNINFO, new Reply().Str("副帮主人数已达上限！"));
				break;
			}
			who.mPost = post;
			g.Log(post == 4 ? 4 : 3, me, who, 0);
			ToGuild(g, CommandID.BH_MEMBERLIST, Member(1, g, who));
			if (SessionOf(who) != null) SendMyGuild(SessionOf(who));
			break;
		case CommandID.BH_ZRBZ:
			who = RoleOfId(r.Int());
			if (g == null || me.mPost != 5 || who == null || who.mGuild != g || who == me) break;
			who.mPost = 5;
			me.mPost = 0;
			g.Log(5, me, who, 0);
			foreach (Session o in GuildSessions(g)) SendMyGuild(o);
			break;
		case CommandID.BH_OUTBH:
			who = RoleOfId(r.Int());
			if (g == null || who == null || who.mGuild != g || me.mPost <= who.mPost) break;
			g.Log(6, me, who, 0);
			ToGuild(g, CommandID.BH_MEMBERLIST, Member(0, g, who));
			Leave(g, who);
			ToGuild(g, CommandID.BH_DETAILS, Details(g));
			break;
		case CommandID.BH_EXITBH:
			r.Int();
			if (g == null) break;
			if (me.mPost == 5)
			{
				s.Send(CommandID.UI_WARNINFO, new Reply().Str("帮主不能退出帮派, 请先转让帮主或解散帮派"));
				break;
			}
			g.Log(7, me, null, 0);
			Leave(g, me);
			s.Send(cmd, new Reply().Int(1));
			ToGuild(g, CommandID.BH_MEMBERLIST, Member(0, g, me));
			ToGuild(g, CommandID.BH_DETAILS, Details(g));
			break;
		case CommandID.BH_DISMISS:
			r.Int();
			if (g == null || me.mPost != 5) break;
			ToGuild(g, cmd, new Reply().Int(0));
			foreach (Role m in g.mMembers.ToArray()) Leave(g, m);
			mGuilds.Remove(g);
			break;
		case CommandID.BH_SHANGXIANG_LOG:
			r.Int();
			if (g != null) SendSx(s, g);
			break;
		case CommandID.BH_SHANGXIANG:
			type = r.Int();
			int[] cost = { 10000, 20, 60 }, prestige = { 10, 80, 500 };
			if (g == null || type < 0 || type > 2) break;
			err = me.mSxDay == World.Today() ? "今天已经上过香了" : (type == 0 ? me.mSilver : me.mGold) < cost[type] ? (type == 0 ? "铜钱不足，上香失败" : "元宝不足，上香失败") : null;
			if (err != null)
			{
				s.Send(CommandID.UI_WARNINFO, new Reply().Str(err));
				break;
			}
			if (type == 0) me.mSilver -= cost[type]; else me.mGold -= cost[type];
			s.Send(CommandID.ROLE_MONYINFO, new Reply().Int(me.mGold).Int(me.mGift).Int(me.mSilver));
			me.mSxDay = World.Today();
			me.mSxType = type;
			me.mContri = prestige[type];
			me.mSumCon += prestige[type];
			g.mExp += prestige[type];
			g.Log(1, me, null, prestige[type]);
			g.mSxLogs.Insert(0, new object[] { me.mName, type, World.Now() });
			SendSx(s, g);
			ToGuild(g, CommandID.BH_MEMBERLIST, Member(1, g, me));
			ToGuild(g, CommandID.BH_DETAILS, Details(g));
			break;
		case CommandID.BH_MRRW_LOG:
			r.Int();
			if (g == null) break;
			SendRw(s, g);
			Reply rwlog = new Reply();
			if (g.mRunner != null) rwlog.Str(g.mRunner.mName).Int(0).Int(0).Int(0);
			foreach (object[] l in g.mLogs) if ((int)l[0] == 9) rwlog.Str((string)l[2]).Int(BhTaskId).Int((int)l[3]).Int((int)l[4]);
			s.Send(cmd, rwlog);
			break;
		case CommandID.BH_MRRW_ZPRW:
			who = RoleOfId(r.Int());
			if (g == null || g.mZhipai != me || who == null || who.mGuild != g || g.mFinish.Contains(who.mId)) break;
			g.mZhipai = null;
			StartRw(g, me, who);
			break;
		default:
			return false;
		}
		return true;
	}

	//帮派任务: 接任务 10000 是抢跑环, 交的是帮派任务时这一环跑完, 轮到他指派下一个人 (World.Map 的接/交任务先问这里)
	private bool GuildTask(Session s, int cmd, int id)
	{
		Role me = s.mAccount.mRole;
		Guild g = me.mGuild;
		if (g == null || id != (cmd == CommandID.TASK_RECEIVE ? 10000 : BhTaskId)) return false;
		RwDay(g);
		if (cmd == CommandID.TASK_RECEIVE)
		{
			if (g.mRound == 0 && g.mRunner == null) StartRw(g, me, me);
			else s.Send(CommandID.UI_WARNINFO, new Reply().Str("今天的跑环已经开始了"));
			return true;
		}
		if (g.mRunner != me) return false;
		me.mTaskKill.Remove(BhTaskId);
		g.mRunner = null;
		g.mRound++;
		g.mFinish.Add(me.mId);
		g.mZhipai = g.mFinish.Count < g.mMembers.Count ? me : null;
		me.mSilver += 1000;
		s.Send(CommandID.ROLE_MONYINFO, new Reply().Int(me.mGold).Int(me.mGift).Int(me.mSilver));
		AddExp(s, 500 * (100 + 5 * g.mRound) / 100);
		s.Send(CommandID.TASK_RECORD, new Reply().Str(Record(new List<int>(me.mTaskDone) { BhTaskId }, 32)).Int(BhTaskId));
		foreach (Session o in GuildSessions(g)) SendRw(o, g);
		return true;
	}

	//跑环: 今天第一次有人问起时重新开始
	private void RwDay(Guild g)
	{
		if (g.mRwDay == World.Today()) return;
		g.mRwDay = World.Today();
		g.mRound = 0;
		g.mRunner = g.mZhipai = null;
		g.mFinish.Clear();
	}

	//who 接下帮派任务(抢跑环或被 from 指派), 记入动态(类型 9, 帮派动态里不显示)
	private void StartRw(Guild g, Role from, Role who)
	{
		g.mRunner = who;
		g.Log(9, from, who, g.mRound + 1);
		who.mTaskKill[BhTaskId] = 0;
		if (SessionOf(who) != null) SessionOf(who).Send(CommandID.TASK_RECEIVE, new Reply().Int(BhTaskId).Int(1).Int(0));
		foreach (Session o in GuildSessions(g)) SendRw(o, g);
		ToGuild(g, CommandID.BH_MRRW_LOG, new Reply().Str(who.mName).Int(0).Int(0).Int(0).Str(who.mName).Int(BhTaskId).Int(g.mRound + 1).Int(World.Now()));
	}

	//跑环状态: {能否抢跑环, 第几环}, 跑完的人, 是否轮到自己指派
	private void SendRw(Session s, Guild g)
	{
		RwDay(g);
		Reply finish = new Reply();
		foreach (int id in g.mFinish) finish.Int(id);
		s.Send(CommandID.BH_MRRW_START, new Reply().Int(g.mRound == 0 && g.mRunner == null ? 1 : 0).Int(g.mRound));
		s.Send(CommandID.BH_MRRW_FINISH, finish);
		s.Send(CommandID.BH_MRRW_ZPRW, new Reply().Int(g.mZhipai == s.mAccount.mRole ? 1 : 0));
	}

	//上香: {今天上过的次数, 三种香是否上过}, 最近三条记录
	private void SendSx(Session s, Guild g)
	{
		Role me = s.mAccount.mRole;
		bool today = me.mSxDay == World.Today();
		s.Send(CommandID.BH_SHANGXIANG, new Reply().Int(today ? 1 : 0).Int(today && me.mSxType == 0 ? 1 : 0).Int(today && me.mSxType == 1 ? 1 : 0).Int(today && me.mSxType == 2 ? 1 : 0));
		Reply logs = new Reply();
		for (int i = 0; i < g.mSxLogs.Count && i < 3; i++) logs.Str((string)g.mSxLogs[i][0]).Int((int)g.mSxLogs[i][1]).Int((int)g.mSxLogs[i][2]);
		s.Send(CommandID.BH_SHANGXIANG_LOG, logs);
	}

	private void Join(Guild g, Role r, int post)
	{
		g.mMembers.Add(r);
		r.mGuild = g;
		r.mPost = post;
	}

	private void Leave(Guild g, Role r)
	{
		g.mMembers.Remove(r);
		r.mGuild = null;
		r.mPost = 0;
	}

	//我的帮会: 身份, 详细信息, 成员
	private void SendMyGuild(Session s)
	{
		Role me = s.mAccount.mRole;
		s.Send(CommandID.BH_USERINFO, new Reply().Int(me.mGuild.mId).Int(me.mPost).Str(me.mGuild.mName));
		SendDetails(s, me.mGuild);
	}

	private void SendDetails(Session s, Guild g)
	{
		s.Send(CommandID.BH_DETAILS, Details(g));
		Reply members = new Reply();
		foreach (Role m in g.mMembers) members.mData.AddRange(Member(1, g, m).mData);
		s.Send(CommandID.BH_MEMBERLIST, members);
	}

	//{id,名字,帮主,等级,排名,人数,上限,经验,升级经验,公告,宣言}
	private Reply Details(Guild g)
	{
		return new Reply().Int(g.mId).Str(g.mName).Str(g.Leader.mName).Int(g.Grade).Int(RankedGuilds().IndexOf(g) + 1).Int(g.mMembers.Count)
			.Int(g.MaxNum).Int(g.mExp).Int(g.Grade * 1000).Str(g.mNotice).Str(g.mDeclare);
	}

	//{0删除/1更新, 帮派id, 职位} + 成员信息
	private Reply Member(int control, Guild g, Role m)
	{
		return MemberRecord(new Reply().Int(control).Int(g.mId).Int(m.mPost), m, 0).Int(SessionOf(m) != null ? 1 : 0);
	}

	//{userid,名字,性别,职业,等级,排名,今日贡献,总贡献,登录时间,申请时间}
	private Reply MemberRecord(Reply msg, Role m, int asktime)
	{
		if (SessionOf(m) != null) m.mSeen = World.Now();
		return msg.Int(m.mId).Str(m.mName).Int(m.mSex).Int(m.mSchool).Int(m.mGrade).Int(mArena == null ? 0 : mArena.IndexOf(m) + 1).Int(m.mSxDay == World.Today() ? m.mContri : 0)
			.Int(m.mSumCon).Int(m.mSeen).Int(asktime);
	}

	//帮派列表的一条: {总页数,页,排名,名字,id,帮主,等级,人数,是否已申请}, 页是这个人正在看的那页
	private Reply BhRecord(Reply m, Guild g, Role me)
	{
		List<Guild> ranked = RankedGuilds();
		return m.Int((ranked.Count + 13) / 14).Int(me.mBhPage).Int(ranked.IndexOf(g) + 1).Str(g.mName).Int(g.mId).Str(g.Leader.mName)
			.Int(g.Grade).Int(g.mMembers.Count).Int(g.mAsks.ContainsKey(me) ? 1 : 0);
	}

	//排名: 经验高的在前, 一样的先建的在前
	private List<Guild> RankedGuilds()
	{
		List<Guild> list = new List<Guild>(mGuilds);
		list.Sort((a, b) => a.mExp != b.mExp ? b.mExp - a.mExp : a.mId - b.mId);
		return list;
	}

	private Guild FindGuild(string name)
	{
		return mGuilds.Find(g => g.mName == name);
	}

	private Session SessionOf(Role r)
	{
		return mSessions.Find(o => o.mAccount.mRole == r);
	}

	private List<Session> GuildSessions(Guild g)
	{
		return mSessions.FindAll(o => o.mAccount.mRole.mGuild == g);
	}

	//同一帮会(帮会频道)
	private bool SameGuild(Role a, Role b)
	{
		return a.mGuild != null && a.mGuild == b.mGuild;
	}

	private void ToGuild(Guild g, int treaty, Reply m)
	{
		foreach (Session o in GuildSessions(g)) o.Send(treaty, m);
	}
}
