// Stand-in for the game server: 社交：聊天、好友、礼物与祝福、查看与切磋、仙缘、奖励邮件 (J17–J22).
using System;
using System.Collections.Generic;

//好友关系: 1好友 3黑名单 4陌生人; 仙缘 0无 1仙缘 2仙友 3仙侣
public class Friend
{
	public int mType, mLike, mXyType, mXyTime, mHelpNum = 3;
}

//信件: 类型 1/2 为消息图标(发出即了), 21 为带道具的奖励; 过期后 mGold 元宝可领到 mPast
public class Mail
{
	public int mRewardId, mType, mTimeOut, mGold, mPast, mAward, mParam1, mCopper, mItemId;
	public string mText;
}

public partial class Role
{
	public Dictionary<int, Friend> mFriends = new Dictionary<int, Friend>();
	public List<Mail> mMails = new List<Mail>();
	public List<Reply> mOfflineChat = new List<Reply>();
	public int mLoginDay;
}

public partial class World
{
	private List<int> mGmCalls = new List<int>();//呼叫GM的玩家

	private bool HandleSocial(Session s, int cmd, Req r)
	{
		Role me = s.mAccount.mRole;
		switch (cmd)
		{
		case CommandID.UI_CHATINFO:
			Chat(s, r.Int(), r.Str(), r.Str());
			return true;
		case CommandID.GM_PROBLEMLIST:
			if (!mGmCalls.Contains(me.mId)) mGmCalls.Add(me.mId);
			s.Send(CommandID.UI_CHATINFO, new Reply().Int(1).Int(0).Str("GM").Str("已收到您的呼叫, 您前面还有" + mGmCalls.IndexOf(me.mId) + "位玩家等待, 请稍候").Str(string.Empty).Int(0));
			return true;
		case CommandID.UI_ADDFRIEND:
			AddFriend(s, r.Int(), r.Str());
			return true;
		case CommandID.UI_DELFRIEND:
			r.Int();
			int delid = r.Int();
			me.mFriends.Remove(delid);
			s.Send(CommandID.UI_DELFRIEND, new Reply().Int(delid));
			return true;
		case CommandID.UI_FRIENDPRESENT:
			Present(s, r.Int(), r.Int());
			return true;
		case CommandID.FRIEND_WISH:
			Wish(s, r.Int(), r.Int());
			return true;
		case CommandID.ROLE_CHECKOTHER:
			Role other = RoleOfId(r.Int());
			if (other == null)
				Warn(s, "该玩家不存在");
			else
				s.Send(CommandID.ROLE_BASEINFO, BaseInfo(other));
			return true;
		case CommandID.JJC_CHALLENGE://切磋时是对方的角色id, 竞技场里是排名
			int aim = r.Int();
			Role enemy = RoleOfId(aim);
			if (enemy == null)
				Challenge(s, aim);
			else
				Duel(s, enemy);
			return true;
		case CommandID.XY_CONNECTXY:
			ConnectXy(s, RoleOfId(r.Int()), r.Int(), r.Int());
			return true;
		case CommandID.REWARD_GET:
			GetReward(s, r.Int(), r.Int());
			return true;
		default:
			return false;
		}
	}

	//进入世界: 好友列表、离线私聊、每日登录奖励与信件、推荐好友
	public void EnterSocial(Session s)
	{
		Role me = s.mAccount.mRole;
		foreach (int id in me.mFriends.Keys)
			SendFriend(s, me, RoleOfId(id));
		foreach (Reply m in me.mOfflineChat)
			s.Send(CommandID.CHAT_OFFLINELOG, m);
		me.mOfflineChat.Clear();
		int now = Now();
		if (me.mLoginDay != Today())
		{
			me.mLoginDay = Today();
			me.mMails.Add(new Mail { mRewardId = 1, mType = 21, mText = "每日登录奖励: 铜钱2000, 祝福礼包1个", mAward = now, mTimeOut = now + 3 * 86400, mPast = now + 7 * 86400, mGold = 10, mCopper = 2000, mItemId = 500001 });
		}
		foreach (Mail m in me.mMails)
			s.Send(CommandID.REWARD_INFO, MailMsg(me, m));
		me.mMails.RemoveAll(delegate(Mail m) { return m.mType != 21; });
		foreach (Session o in mSessions)
			if (o != s && o.mAccount.mRole.mFriends.ContainsKey(me.mId))
				SendFriend(o, o.mAccount.mRole, me);
		int n = 0;
		foreach (Account a in mAccounts.Values)
		{
			if (a.mRole == null || a.mRole == me || me.mFriends.ContainsKey(a.mRole.mId) || n++ >= 10) continue;
			s.Send(CommandID.FRIEND_YJZY, new Reply().Str(a.mRole.mName).Int(a.mRole.mId).Int(a.mRole.mSex).Int(a.mRole.mGrade).Int(a.mRole.mSchool));
		}
	}

	//频道 1系统 2世界 4帮派 16私聊; 私聊对方不在线时留作离线消息
	private void Chat(Session s, int channel, string name, string text)
	{
		Role me = s.mAccount.mRole;
		if (text == string.Empty) return;
		if (channel != 16)
		{
			foreach (Session o in mSessions)
				if (channel != 4 || SameGuild(o.mAccount.mRole, me))
					o.Send(CommandID.UI_CHATINFO, new Reply().Int(channel).Int(me.mId).Str(me.mName).Str(text).Str(string.Empty).Int(0));
			return;
		}
		Role to = FindRole(name);
		if (to == null)
		{
			Warn(s, "玩家[" + name + "]不存在");
			return;
		}
		Friend f;
		if (to.mFriends.TryGetValue(me.mId, out f) && f.mType == 3)
		{
			Warn(s, "对方已将你加入黑名单");
			return;
		}
		MeetStranger(s, me, to);
		MeetStranger(SessionOf(to), to, me);
		Reply m = new Reply().Int(16).Int(me.mId).Str(me.mName).Str(text).Str(to.mName).Int(to.mId);
		s.Send(CommandID.UI_CHATINFO, m);
		Session os = SessionOf(to);
		if (os != null)
			os.Send(CommandID.UI_CHATINFO, m);
		else
			to.mOfflineChat.Add(new Reply().Int(me.mId).Str(me.mName).Str(text));
	}

	//私聊过的人不在名单里时记为陌生人
	private void MeetStranger(Session s, Role me, Role other)
	{
		if (me.mFriends.ContainsKey(other.mId)) return;
		me.mFriends[other.mId] = new Friend { mType = 4 };
		if (s != null) SendFriend(s, me, other);
	}

	//type 1好友 3黑名单; 加好友时通知对方
	private void AddFriend(Session s, int type, string name)
	{
		Role me = s.mAccount.mRole, to = FindRole(name);
		if (to == null || to == me)
		{
			Warn(s, to == null ? "玩家[" + name + "]不存在" : "不能添加自己");
			return;
		}
		Friend f;
		if (!me.mFriends.TryGetValue(to.mId, out f))
			me.mFriends[to.mId] = f = new Friend();
		f.mType = type;
		SendFriend(s, me, to);
		Friend back;
		if (type == 1 && !(to.mFriends.TryGetValue(me.mId, out back) && back.mType != 4))
			Notify(to, new Mail { mRewardId = 4, mType = 1, mText = me.mName, mParam1 = me.mId });
		Warn(s, (type == 1 ? "已添加好友" : "已加入黑名单") + to.mName);
	}

	//送礼: 祝福礼包 500001~500003 加亲密度, 对方收到祝福可回赠
	private void Present(Session s, int friendId, int giftType)
	{
		Role me = s.mAccount.mRole, to = RoleOfId(friendId);
		int like = new int[] { 10, 50, 100 }[giftType];
		int pos = Array.IndexOf(me.mBagId, 500001 + giftType);
		if (to == null || pos < 0)
			return;
		TakeItem(me, pos, 1);
		SendBagPos(s, pos);
		AddLike(s, me, to, like);
		Notify(to, new Mail { mRewardId = 55, mType = 2, mText = me.mName + "送你一份祝福礼包, 亲密度+" + like + ", 是否回赠祝福?", mParam1 = me.mId });
		Warn(s, "赠送成功, 与" + to.mName + "的亲密度+" + like);
	}

	//回赠祝福: 0 花5000铜钱 亲密度+20, 1 花5元宝 亲密度+50
	private void Wish(Session s, int friendId, int kind)
	{
		Role me = s.mAccount.mRole, to = RoleOfId(friendId);
		if (to == null || !Pay(s, me, kind == 0 ? 5000 : 0, kind == 0 ? 0 : 5))
			return;
		int like = kind == 0 ? 20 : 50;
		AddLike(s, me, to, like);
		Notify(to, new Mail { mRewardId = 56, mType = 2, mText = me.mName + "回赠了你的祝福, 亲密度+" + like, mParam1 = me.mId });
		Warn(s, "祝福已送出, 与" + to.mName + "的亲密度+" + like);
	}

	//亲密度双方相同
	private void AddLike(Session s, Role me, Role to, int like)
	{
		foreach (Role[] pair in new Role[][] { new Role[] { me, to }, new Role[] { to, me } })
		{
			Friend f;
			if (!pair[0].mFriends.TryGetValue(pair[1].mId, out f))
				continue;
			f.mLike += like;
			Session ps = pair[0] == me ? s : SessionOf(to);
			if (ps != null) SendFriend(ps, pair[0], pair[1]);
		}
	}

	//切磋: 与同一地图的玩家打一场(PVP), 不计排名; 对方收到战报
	private void Duel(Session s, Role enemy)
	{
		Role me = s.mAccount.mRole;
		if (enemy == me || enemy.mMapId != me.mMapId || SessionOf(enemy) == null)
		{
			Warn(s, "对方不在附近");
			return;
		}
		List<KeyValuePair<int, Reply>> msgs = new List<KeyValuePair<int, Reply>>();
		List<Unit> units = Prepare(msgs, me, 4);
		AddRole(msgs, units, enemy, 1);
		int hurt;
		bool win = Battle(msgs, units, 4, FightRounds, me, out hurt);
		Over(s, msgs, win);
		Notify(enemy, new Mail { mRewardId = 54, mType = 1, mText = me.mName + "与你切磋, " + (win ? "你败了" : "你胜了") });
	}

	//仙缘 kind: 1仙缘 2仙友 3仙侣; op: 0申请 1同意 2拒绝 3解除(损失一半亲密度)
	private void ConnectXy(Session s, Role to, int kind, int op)
	{
		Role me = s.mAccount.mRole;
		Friend mine, theirs;
		if (to == null || !me.mFriends.TryGetValue(to.mId, out mine) || mine.mType != 1)
			return;
		to.mFriends.TryGetValue(me.mId, out theirs);
		Session os = SessionOf(to);
		switch (op)
		{
		case 0:
			if (os == null)
				Warn(s, "该好友不在线");
			else if (theirs == null || theirs.mType != 1)
				Warn(s, to.mName + "还未加你为好友");
			else if (kind == 2 && XyGrade(me) < 7)
				Warn(s, "结义需仙缘7级");
			else if (kind == 3 && (XyGrade(me) < 8 || to.mSex == me.mSex))
				Warn(s, "仙缘8级时可与异性玩家结为仙侣");
			else if (kind == 2)//客户端对仙友请求没有应答的对话框: 直接结为仙友, 对方收到消息
			{
				mine.mXyType = theirs.mXyType = kind;
				SendFriend(s, me, to);
				SendFriend(os, to, me);
				Notify(to, new Mail { mType = 1, mText = me.mName + "与您成功缔结仙友。" });
				Warn(s, "与" + to.mName + "成功缔结仙友。");
			}
			else
				os.Send(CommandID.XY_CONNECTXY, new Reply().Int(to.mId).Int(me.mId).Int(kind).Int(0));
			break;
		case 1:
			if (theirs == null) return;
			mine.mXyType = theirs.mXyType = kind;
			mine.mXyTime = theirs.mXyTime = Now();
			XyResult(s, me, to, kind, 1);
			XyResult(os, to, me, kind, 1);
			break;
		case 2:
			XyResult(os, to, me, kind, 2);
			break;
		case 3:
			if (mine.mXyType == 0) return;
			mine.mXyType = 0;
			mine.mLike /= 2;
			if (theirs != null)
			{
				theirs.mXyType = 0;
				theirs.mLike /= 2;
			}
			XyResult(s, me, to, kind, 3);
			if (os != null) SendFriend(os, to, me);
			break;
		}
	}

	//仙缘等级: 仙缘好友的亲密度之和达到的级别 (与 xianyuan 表一致)
	private static int[] sXyIntimate = { 0, 100, 500, 1000, 2000, 3000, 5000, 8000, 12000, 20000 };

	private int XyGrade(Role me)
	{
		int like = 0, grade = 0;
		foreach (Friend f in me.mFriends.Values)
			if (f.mType == 1 && f.mXyType != 0) like += f.mLike;
		while (grade < sXyIntimate.Length && like >= sXyIntimate[grade]) grade++;
		return grade;
	}

	private void XyResult(Session s, Role me, Role friend, int kind, int result)
	{
		if (s == null) return;
		SendFriend(s, me, friend);
		s.Send(CommandID.XY_CONNECTXY, new Reply().Int(me.mId).Int(friend.mId).Int(kind).Int(result));
	}

	//领奖: 过期的要花元宝(先扣赠送元宝), 过了保留期的不能再领
	private void GetReward(Session s, int rewardId, int awardTime)
	{
		Role me = s.mAccount.mRole;
		Mail m = me.mMails.Find(delegate(Mail x) { return x.mRewardId == rewardId && x.mAward == awardTime; });
		if (m == null) return;
		int now = Now();
		if (now >= m.mPast || (now >= m.mTimeOut && me.mGift + me.mGold < m.mGold))
		{
			Warn(s, now >= m.mPast ? "奖励已过期" : "元宝不足，领取失败");
			return;
		}
		List<int> changed = new List<int>();
		if (m.mItemId != 0 && !AddItem(me, m.mItemId, 1, 0, changed))
		{
			Warn(s, "包裹已满");
			return;
		}
		SendBagPos(s, changed.ToArray());
		if (now >= m.mTimeOut)
		{
			int fromGift = Math.Min(me.mGift, m.mGold);
			me.mGift -= fromGift;
			me.mGold -= m.mGold - fromGift;
		}
		me.mMails.Remove(m);
		me.mSilver += m.mCopper;
		SendMoney(s, me);
	}

	//消息: 在线时马上发, 否则留到进入世界时发
	private void Notify(Role to, Mail m)
	{
		m.mAward = Now();
		m.mTimeOut = m.mPast = m.mAward + 7 * 86400;
		Session os = SessionOf(to);
		if (os != null)
			os.Send(CommandID.REWARD_INFO, MailMsg(to, m));
		else
			to.mMails.Add(m);
	}

	private Reply MailMsg(Role to, Mail m)
	{
		return new Reply().Int(to.mId).Int(m.mRewardId).Int(m.mType).Str(m.mText).Int(m.mTimeOut).Int(m.mGold).Int(m.mPast).Int(m.mAward).Int(m.mParam1).Int(0).Int(0);
	}

	private void SendFriend(Session s, Role me, Role other)
	{
		Friend f = me.mFriends[other.mId];
		s.Send(CommandID.ROLE_MYFRIEND, new Reply().Int(f.mType).Int(other.mId).Str(other.mName).Int(other.mGrade).Int(other.mSchool).Int(other.mSex)
			.Int(f.mLike).Int(SessionOf(other) != null ? 1 : 0).Int(f.mXyType).Int(f.mXyTime).Int(f.mHelpNum));
	}
}
