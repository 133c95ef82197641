// Stand-in for the game server: what it keeps in memory (accounts, roles) and the replies it computes from them.
using System;
using System.Collections.Generic;

public class Account
{
	public string mName, mPwd;
	public Role mRole;
}

public partial class Role
{
	public int mId, mSex, mSchool, mGrade = 1, mExp, mMapId = 11, mPosX = -900, mPosY = -200;
	public int mGold = 1000, mGift = 0, mSilver = 5000, mPrestige;
	public string mName;
}

public partial class World
{
	public Dictionary<string, Account> mAccounts = new Dictionary<string, Account>();
	public List<Session> mSessions = new List<Session>();
	private int mNextRoleId = 10001;

	public bool Register(string name, string pwd)
	{
		if (name == string.Empty || pwd == string.Empty || mAccounts.ContainsKey(name)) return false;
		mAccounts[name] = new Account { mName = name, mPwd = pwd };
		return true;
	}

	public Account Login(string name, string pwd)
	{
		Account acc;
		return mAccounts.TryGetValue(name, out acc) && acc.mPwd == pwd ? acc : null;
	}

	//SDK 登录：uid 即帐号，第一次来时建号
	public Account SdkLogin(string token, string uid)
	{
		if (token == string.Empty || uid == string.Empty) return null;
		if (!mAccounts.ContainsKey(uid)) mAccounts[uid] = new Account { mName = uid, mPwd = token };
		return mAccounts[uid];
	}

	public Role FindRole(string name)
	{
		foreach (Account a in mAccounts.Values)
			if (a.mRole != null && a.mRole.mName == name) return a.mRole;
		return null;
	}

	public Role RoleOfId(int id)
	{
		foreach (Account a in mAccounts.Values)
			if (a.mRole != null && a.mRole.mId == id) return a.mRole;
		return null;
	}

	public static int Now()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	//登录成功：没有角色的帐号先看开场、建角色；有角色的进地图
	public void Enter(Session s)
	{
		Role role = s.mAccount.mRole;
		if (role == null)
		{
			s.Send(CommandID.LOGINGAME_PC, new Reply().Int(2));
			return;
		}
		s.Send(CommandID.LOGINGAME_PC, new Reply().Int(1).Int(role.mId).Int(Now()));
		s.Send(CommandID.ROLE_BASEINFO, BaseInfo(role));
		s.Send(CommandID.ROLE_MONYINFO, new Reply().Int(role.mGold).Int(role.mGift).Int(role.mSilver));
		SendBag(s);
		EnterCombat(s);
		SendCharacter(s);
		if (!mSessions.Contains(s)) mSessions.Add(s);
		if (role.mGuild != null) SendMyGuild(s);
		EnterActivity(s);
		EnterMap(s, role.mMapId);
		//阵型(要用读好的伙伴表)、好友与存下的消息等进了地图再发: 加载场景时客户端不收消息, 与进图的消息分开发, 它们才在主场景里收到
		Later(delegate { if (mSessions.Contains(s)) { SendLineup(s, role); EnterSocial(s); } });
	}

	//像隔着网络的真服务器, 过一个往返(半秒)再做
	private void Later(Action a)
	{
		System.Threading.Tasks.Task.Delay(500).ContinueWith(delegate { lock (this) a(); });
	}

	//下线：好友看到离线，同地图的人看到离开
	public void Leave(Session s)
	{
		if (!mSessions.Remove(s)) return;
		Role me = s.mAccount.mRole;
		foreach (Session o in mSessions)
		{
			Role other = o.mAccount.mRole;
			if (other.mFriends.ContainsKey(me.mId)) SendFriend(o, other, me);
			if (other.mMapId == me.mMapId) o.Send(CommandID.ROLE_INOUTSCENE, new Reply().Int(me.mId).Int(0).Int(me.mPosX).Int(me.mPosY));
		}
	}

	//角色属性随等级算出, 同伙伴再加培养、服食丹药与装备, 声望另加攒下的
	private Reply BaseInfo(Role r)
	{
		Reply m = new Reply().Int(r.mId).Str(r.mName).Int(r.mSex).Int(r.mSchool).Int(0).Int(r.mGrade).Int(r.mExp).Int(r.mGrade * 100);
		int g = r.mGrade;
		Fighter f = Fighter(r, 999);
		int[] e = EquipValues(f);
		foreach (int v in new int[] { 10 + g + Grown(f, 0), 10 + g + Grown(f, 1), 10 + g + Grown(f, 2), 10 + g + Grown(f, 3), 100 * g + e[0], 20 * g + e[1], 10 * g + e[2], 20 * g + e[3], 10 * g + e[4], 5 * g, 5 * g, 5 * g, 5 * g, 5 * g, 5 * g, 5 * g, 5 * g, 5 * g + r.mPrestige, 0 })
			m.Int(v);
		return m.Int(0).Int(300 * g);
	}

	//进入地图：告诉自己，也告诉同一地图的其他人
	public void EnterMap(Session s, int mapId)
	{
		Role role = s.mAccount.mRole;
		MapEnter(s, mapId);
		foreach (Session o in mSessions)
			if (o.mAccount.mRole.mMapId == mapId)
				o.Send(CommandID.ROLE_INOUTSCENE, new Reply().Int(role.mId).Int(mapId).Int(role.mPosX).Int(role.mPosY));
	}

	//各功能的请求各在自己的文件里处理
	public void Handle(Session s, int cmd, Req r)
	{
		if (HandleMap(s, cmd, r) || HandleSocial(s, cmd, r) || HandleItems(s, cmd, r) || HandleCharacter(s, cmd, r)
			|| HandleCombat(s, cmd, r) || HandleGuild(s, cmd, r) || HandleActivity(s, cmd, r))
			return;
		switch (cmd)
		{
		case CommandID.CREATEROLE:
			string name = r.Str();
			if (s.mAccount.mRole != null || name == string.Empty || FindRole(name) != null)
			{
				s.Send(CommandID.UI_WARNINFO, new Reply().Str("该名字已被使用"));
				break;
			}
			s.mAccount.mRole = new Role { mId = mNextRoleId++, mName = name, mSex = r.Int(), mSchool = r.Int() };
			Enter(s);
			break;
		case CommandID.ROLE_INOUTSCENE:
			Role role = s.mAccount.mRole;
			role.mMapId = r.Int();
			role.mPosX = r.Int() * 1000;
			role.mPosY = r.Int() * 1000;
			EnterMap(s, role.mMapId);
			break;
		}
	}
}
