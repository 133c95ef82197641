// Stand-in for the game server: 世界：走路、地图、NPC 与任务、剧情、新手引导、打坐、蟠桃 (J9–J16).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

public partial class Role
{
	public List<int> mTaskDone = new List<int>(), mStoryPlayed = new List<int>();
	public List<int> mGuideDone = new List<int> { 33 };//开场引导(练功)在开场动画、建角色时已走完
	public Dictionary<int, int> mTaskKill = new Dictionary<int, int>();//已接的任务 → 杀怪数
	public int mPhy = 100, mPeachDay, mShownMap, mMeditationExp;
	public DateTime mMeditationStart;
	public Timer mMeditation;
	public Session mMapSession;
}

public partial class World
{
	private const int MeditationTime = 6 * 3600, MaxPhy = 500;

	//各地图的 NPC (与 room 表一致)
	private Dictionary<int, int[]> mMapNpcs = new Dictionary<int, int[]> { { 11, new[] { 101, 102, 105 } }, { 12, new[] { 103 } } };

	//任务: 类型(0主线), 等级, 前置任务, 经验, 铜钱 (与 task 表一致)
	private Dictionary<int, int[]> mTaskDefs = new Dictionary<int, int[]>
	{
		{ 1, new[] { 1, 1, 0, 80, 200 } }, { 2, new[] { 1, 1, 1, 200, 300 } }, { 3, new[] { 1, 2, 2, 300, 500 } }, { 4, new[] { 0, 2, 0, 150, 100 } },
		{ 6, new[] { 1, 1, 0, 100, 100 } },
	};
	//任务奖励的道具 {道具, 数量, …}: 读客户端读的那张任务表 task.unity3d 的 item_0..item_4, item_num_0..item_num_4
	private static Dictionary<int, List<int>> sTaskItems = TaskItems(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "task.unity3d")));

	private bool HandleMap(Session s, int cmd, Req r)
	{
		Role me = s.mAccount.mRole;
		switch (cmd)
		{
		case CommandID.ROLE_MOVE:
			Meditate(s, false);//走动就停止练功
			me.mPosX = r.Int();
			me.mPosY = r.Int();
			ToMap(s, CommandID.ROLE_MOVE, new Reply().Int(me.mId).Int(me.mPosX).Int(me.mPosY));
			return true;
		case CommandID.TASK_RECEIVE:
			ReceiveTask(s, r.Int());
			return true;
		case CommandID.TASK_RECORD:
			SubmitTask(s, r.Int());
			return true;
		case CommandID.TASK_GIVEUP:
			int giveup = r.Int();
			if (me.mTaskKill.ContainsKey(giveup) && mTaskDefs[giveup][0] == 0)
				s.Send(CommandID.UI_WARNINFO, new Reply().Str("主线任务不能放弃"));
			else if (!me.mTaskKill.Remove(giveup))
				s.Send(CommandID.UI_WARNINFO, new Reply().Str("没有接这个任务"));
			else
				s.Send(CommandID.TASK_GIVEUP, new Reply().Int(giveup));
			return true;
		case CommandID.STORY_PLAY:
			Mark(me.mStoryPlayed, r.Int());
			s.Send(CommandID.STORY_PLAY, new Reply().Str(Record(me.mStoryPlayed, 16)));
			return true;
		case CommandID.NEWBIE_GUIDE:
			Mark(me.mGuideDone, r.Int());
			s.Send(CommandID.NEWBIE_GUIDE, new Reply().Str(Record(me.mGuideDone, 8)));
			return true;
		case CommandID.ROLE_MADITATION:
			Meditate(s, r.Int() != 0);
			return true;
		case CommandID.ACTIVITY_TT:
			EatPeach(s);
			return true;
		default:
			return false;
		}
	}

	//进入地图(在告诉自己进图之前): 第一次进入时的任务、剧情、引导记录和桃子; 地图的 NPC; 旧地图的人看到离开(地图 0), 新地图的人互相看到
	public void MapEnter(Session s, int mapId)
	{
		Role me = s.mAccount.mRole;
		if (me.mMapSession != s)
		{
			me.mMapSession = s;
			s.Send(CommandID.TASK_RECORD, new Reply().Str(Record(me.mTaskDone, 32)).Int(0));
			foreach (KeyValuePair<int, int> t in me.mTaskKill)
				s.Send(CommandID.TASK_RECEIVE, new Reply().Int(t.Key).Int(1).Int(t.Value));
			s.Send(CommandID.STORY_PLAY, new Reply().Str(Record(me.mStoryPlayed, 16)));
			s.Send(CommandID.NEWBIE_GUIDE, new Reply().Str(Record(me.mGuideDone, 8)));
			s.Send(CommandID.ACTIVITY_TT, new Reply().Int(me.mPeachDay == Today() ? 0 : 1));
		}
		int[] npcs;
		Reply layout = new Reply().Int(mapId);
		if (mMapNpcs.TryGetValue(mapId, out npcs))
			foreach (int npc in npcs) layout.Int(npc);
		s.Send(CommandID.SCENE_NPCLAYOUT, layout);
		foreach (Session o in mSessions)
		{
			Role other = o.mAccount.mRole;
			if (o == s) continue;
			if (other.mMapId == me.mShownMap && me.mShownMap != mapId)
				o.Send(CommandID.ROLE_INOUTSCENE, new Reply().Int(me.mId).Int(0).Int(me.mPosX).Int(me.mPosY));
			if (other.mMapId != mapId) continue;
			s.Send(CommandID.ROLE_BASEINFO, BaseInfo(other));
			s.Send(CommandID.ROLE_INOUTSCENE, new Reply().Int(other.mId).Int(mapId).Int(other.mPosX).Int(other.mPosY));
			o.Send(CommandID.ROLE_BASEINFO, BaseInfo(me));
		}
		me.mShownMap = mapId;
	}

	//发给同一地图的其他人
	private void ToMap(Session s, int treaty, Reply m)
	{
		foreach (Session o in mSessions)
			if (o != s && o.mAccount.mRole.mMapId == s.mAccount.mRole.mMapId)
				o.Send(treaty, m);
	}

	private void ReceiveTask(Session s, int id)
	{
		if (GuildTask(s, CommandID.TASK_RECEIVE, id)) return;
		Role me = s.mAccount.mRole;
		int[] t;
		string err = null;
		if (!mTaskDefs.TryGetValue(id, out t)) err = "没有这个任务";
		else if (me.mTaskDone.Contains(id)) err = "任务已完成";
		else if (me.mTaskKill.ContainsKey(id)) err = "任务已接受";
		else if (me.mGrade < t[1]) err = t[1] + "级才能接此任务";
		else if (t[2] != 0 && !me.mTaskDone.Contains(t[2])) err = "请先完成前一个任务";
		if (err != null)
		{
			s.Send(CommandID.UI_WARNINFO, new Reply().Str(err));
			return;
		}
		me.mTaskKill[id] = 0;
		s.Send(CommandID.TASK_RECEIVE, new Reply().Int(id).Int(1).Int(0));
	}

	//交任务: 得经验、铜钱和任务表里的道具, 记录完成
	private void SubmitTask(Session s, int id)
	{
		if (GuildTask(s, CommandID.TASK_RECORD, id)) return;
		Role me = s.mAccount.mRole;
		if (!me.mTaskKill.Remove(id))
		{
			s.Send(CommandID.UI_WARNINFO, new Reply().Str("没有接这个任务"));
			return;
		}
		Mark(me.mTaskDone, id);
		me.mSilver += mTaskDefs[id][4];
		SendMoney(s, me);
		List<int> changed = new List<int>();
		for (int i = 0; i < sTaskItems[id].Count; i += 2) AddItem(me, sTaskItems[id][i], sTaskItems[id][i + 1], 0, changed);
		if (changed.Count > 0) SendBagPos(s, changed.ToArray());
		AddExp(s, mTaskDefs[id][3]);
		s.Send(CommandID.TASK_RECORD, new Reply().Str(Record(me.mTaskDone, 32)).Int(id));
	}

	//经验满了升级, 同一地图的人都看到
	private void AddExp(Session s, int exp)
	{
		Role me = s.mAccount.mRole;
		int grade = me.mGrade;
		for (me.mExp += exp; me.mExp >= me.mGrade * 100; me.mGrade++)
			me.mExp -= me.mGrade * 100;
		s.Send(CommandID.ROLE_BASEINFO, BaseInfo(me));
		if (me.mGrade == grade) return;
		s.Send(CommandID.USER_UPGRADE, new Reply().Int(me.mId).Int(me.mGrade));
		ToMap(s, CommandID.USER_UPGRADE, new Reply().Int(me.mId).Int(me.mGrade));
	}

	//练功: 每秒得经验(等级×5), 最长 6 小时
	private void Meditate(Session s, bool start)
	{
		Role me = s.mAccount.mRole;
		if (start == (me.mMeditation != null)) return;
		if (start)
		{
			me.mMeditationStart = DateTime.UtcNow;
			me.mMeditationExp = 0;
			me.mMeditation = new Timer(MeditationTick, s, 1000, 1000);
			s.Send(CommandID.ROLE_MADITATION, new Reply().Int(1).Int(MeditationTime).Int(0));
		}
		else
		{
			me.mMeditation.Dispose();
			me.mMeditation = null;
			s.Send(CommandID.ROLE_MADITATION, new Reply().Int(0).Int(0).Int(me.mMeditationExp));
		}
		ToMap(s, CommandID.ROLE_ANIMATION, new Reply().Int(me.mId).Int(start ? 1 : 0));
	}

	private void MeditationTick(object state)
	{
		Session s = (Session)state;
		lock (this)
		{
			Role me = s.mAccount.mRole;
			if (me.mMeditation == null) return;
			int left = MeditationTime - (int)(DateTime.UtcNow - me.mMeditationStart).TotalSeconds;
			if (!mSessions.Contains(s))
			{
				me.mMeditation.Dispose();
				me.mMeditation = null;
				return;
			}
			if (left <= 0)
			{
				Meditate(s, false);
				return;
			}
			me.mMeditationExp += me.mGrade * 5;
			AddExp(s, me.mGrade * 5);
			s.Send(CommandID.ROLE_MADITATION, new Reply().Int(1).Int(left).Int(me.mMeditationExp));
		}
	}

	//吃桃: 每天一个, 加 60 体力
	private void EatPeach(Session s)
	{
		Role me = s.mAccount.mRole;
		if (me.mPeachDay == Today())
			s.Send(CommandID.UI_WARNINFO, new Reply().Str("桃子已吃完! 请下次再来!"));
		else if (me.mPhy >= MaxPhy)
			s.Send(CommandID.UI_WARNINFO, new Reply().Str("体力已满! 无法领取!"));
		else
		{
			me.mPeachDay = Today();
			me.mPhy = Math.Min(MaxPhy, me.mPhy + 60);
			s.Send(CommandID.ROLE_PHYSICALLEN, new Reply().Int(me.mPhy));
			s.Send(CommandID.ACTIVITY_TT, new Reply().Int(0));
		}
	}

	private static Dictionary<int, List<int>> TaskItems(string[] lines)
	{
		Dictionary<int, List<int>> items = new Dictionary<int, List<int>>();
		List<string> head = new List<string>(lines[1].Split('\t'));
		for (int i = 2; i < lines.Length; i++)
		{
			string[] row = lines[i].Split('\t');
			if (row[0] == string.Empty) continue;
			List<int> list = items[int.Parse(row[0])] = new List<int>();
			for (int k = 0, c; k < 5; k++)
				if ((c = head.IndexOf("item_" + k)) >= 0 && row[c] != "0" && row[c] != string.Empty)
					list.AddRange(new[] { int.Parse(row[c]), int.Parse(row[head.IndexOf("item_num_" + k)]) });
		}
		return items;
	}

	public static int Today()
	{
		return (Now() + 8 * 3600) / 86400;
	}

	private static void Mark(List<int> ids, int id)
	{
		if (id > 0 && !ids.Contains(id)) ids.Add(id);
	}

	//记录位串: 第 id 位(从 1 起, 每字节高位在前)为 1, 按十六进制写出
	private static string Record(List<int> ids, int bytes)
	{
		byte[] b = new byte[bytes];
		foreach (int id in ids)
			if (id <= bytes * 8) b[(id - 1) / 8] |= (byte)(0x80 >> ((id - 1) % 8));
		return Convert.ToHexString(b);
	}
}
