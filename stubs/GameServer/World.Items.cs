// Stand-in for the game server: 道具：背包、扩充、出售、NPC 商店与回购、随机商店 (J23–J27).
using System;
using System.Collections.Generic;

public partial class Role
{
	public int mBagCap = 16;                //已开启的格子
	public int[] mBagId, mBagNum, mBagQh;   //背包48格：道具id(0为空)、数量、强化等级
	public List<int[]> mBuyBack = new List<int[]>();//回购{回购id,道具id,数量,强化等级}
	public int mBuyBackId;
	public int[] mRShop;                    //随机商店10格(shop表id, 0为已售)
	public int mRShopHour = -1, mSbNum;     //上次补货的小时、今日刷宝次数
	public int[] mSbGoods = new int[6];     //刷宝3件{道具id,状态(1可买)}
}

public partial class World
{
	//道具表(item)：id → {铜钱价, 堆叠数}；装备见 sEquips
	private static Dictionary<int, int[]> sItems = new Dictionary<int, int[]>
	{
		{ 200001, new int[] { 10, 99 } },
		{ 200002, new int[] { 20, 99 } },
		{ 300001, new int[] { 50, 20 } },
		{ 300002, new int[] { 30, 20 } },
		{ 300003, new int[] { 6000, 1 } },
		{ 500004, new int[] { 0, 1 } },
	};
	//shop 表：{id, 道具, 数量, 元宝价, 铜钱价}
	private static int[][] sRShop = { new int[] { 1, 300001, 1, 10, 50 }, new int[] { 2, 300002, 5, 5, 30 }, new int[] { 3, 200001, 10, 2, 10 }, new int[] { 4, 500004, 1, 5000, 0 } };
	//礼包打开所得{道具,数量,...}；新角色的背包
	private static Dictionary<int, int[]> sGifts = new Dictionary<int, int[]> { { 500004, new int[] { 300001, 2, 300002, 5 } } };
	private static int[] sStartItems = { 100101, 1, 200001, 5, 500004, 1, 200001, 3 };
	private Random mItemRand = new Random();

	//进地图时发背包；新角色先放几样道具
	public void SendBag(Session s)
	{
		Role r = s.mAccount.mRole;
		if (r.mBagId == null)
		{
			r.mBagId = new int[48]; r.mBagNum = new int[48]; r.mBagQh = new int[48];
			for (int i = 0; i < sStartItems.Length; i += 2)
			{
				r.mBagId[i / 2] = sStartItems[i];
				r.mBagNum[i / 2] = sStartItems[i + 1];
			}
		}
		Reply m = new Reply().Int(r.mBagCap);
		for (int i = 0; i < r.mBagCap; i++)
			if (r.mBagId[i] != 0) m.Int(i).Int(r.mBagId[i]).Int(r.mBagNum[i]).Int(r.mBagQh[i]);
		s.Send(CommandID.ROLE_BAGINFO, m);
	}

	private void SendBagPos(Session s, params int[] poses)
	{
		Role r = s.mAccount.mRole;
		Reply m = new Reply();
		foreach (int p in poses) m.Int(p).Int(r.mBagId[p]).Int(r.mBagNum[p]).Int(r.mBagQh[p]);
		s.Send(CommandID.CONTROL_UPDATEBAG, m);
	}

	private int Pile(int id)
	{
		return sItems.ContainsKey(id) ? sItems[id][1] : 1;
	}

	private int Price(int id)
	{
		return sItems.ContainsKey(id) ? sItems[id][0] : (sEquips.ContainsKey(id) ? sEquips[id][1] : 0);
	}

	//用掉的道具在别处另有效果(技能书、丹药)
	partial void OnUseItem(Session s, int id, int target);

	//放进背包(先叠到同种道具上，再放空格)，放不下返回 false 且不动背包；改动的格子记进 changed
	private bool AddItem(Role r, int id, int num, int qh, List<int> changed)
	{
		int room = 0;
		for (int i = 0; i < r.mBagCap; i++)
			room += r.mBagId[i] == 0 ? Pile(id) : (r.mBagId[i] == id && qh == 0 ? Pile(id) - r.mBagNum[i] : 0);
		if (room < num)
			return false;
		for (int i = 0; i < r.mBagCap && num > 0; i++)
		{
			if (r.mBagId[i] != 0 && (r.mBagId[i] != id || qh != 0))
				continue;
			int n = Math.Min(num, Pile(id) - (r.mBagId[i] == 0 ? 0 : r.mBagNum[i]));
			if (n <= 0)
				continue;
			if (r.mBagId[i] == 0)
			{
				r.mBagId[i] = id;
				r.mBagQh[i] = qh;
			}
			r.mBagNum[i] += n;
			num -= n;
			changed.Add(i);
		}
		return true;
	}

	private void TakeItem(Role r, int pos, int num)
	{
		r.mBagNum[pos] -= num;
		if (r.mBagNum[pos] <= 0)
			r.mBagId[pos] = r.mBagNum[pos] = r.mBagQh[pos] = 0;
	}

	private void Warn(Session s, string text)
	{
		s.Send(CommandID.UI_WARNINFO, new Reply().Str(text));
	}

	private bool HandleItems(Session s, int cmd, Req r)
	{
		Role role = s.mAccount.mRole;
		List<int> changed = new List<int>();
		switch (cmd)
		{
		case CommandID.CONTROL_MOVEPROP:
			MoveProp(s, role, r.Int(), r.Int(), r.Int());
			return true;
		case CommandID.ROLE_PARNTEREQUIP://伙伴id,位置,1穿上(背包位置)|0卸下(部位)
			{
				Fighter f = Fighter(role, r.Int());
				int pos = r.Int();
				if (r.Int() == 1)
					Equip(s, f, pos);
				else
					Unequip(s, f, pos, FreePos(role));
			}
			return true;
		case CommandID.EQUIP_BUY://买装备直接穿上(伙伴id，0为主角)，原来那件放进背包
			{
				int id = r.Int(), pos = FreePos(role);
				Fighter f = Fighter(role, r.Int());
				if (f == null || !sEquips.ContainsKey(id))
					return true;
				int place = sEquips[id][0];
				if (f.mEquip[place] != 0 && pos >= role.mBagCap)
					Warn(s, "背包已满!");
				else if (Pay(s, role, sEquips[id][1], 0))
				{
					if (f.mEquip[place] != 0)
						Unequip(s, f, place, pos);
					f.mEquip[place] = id;
					SendEquip(s, role, f, place);
					SendFighter(s, role, f);
				}
			}
			return true;
		case CommandID.UI_TIDYBAG://同种道具叠起来，按id排好
			{
				List<int[]> list = new List<int[]>();
				for (int i = 0; i < role.mBagCap; i++)
					if (role.mBagId[i] != 0) list.Add(new int[] { role.mBagId[i], role.mBagNum[i], role.mBagQh[i] });
				list.Sort((a, b) => a[0] != b[0] ? a[0].CompareTo(b[0]) : b[2].CompareTo(a[2]));
				for (int i = 0; i < role.mBagCap; i++)
				{
					role.mBagId[i] = role.mBagNum[i] = role.mBagQh[i] = 0;
					changed.Add(i);
				}
				foreach (int[] it in list)
					AddItem(role, it[0], it[1], it[2], new List<int>());
				SendBagPos(s, changed.ToArray());
			}
			return true;
		case CommandID.BAG_ENTEND://1:开启到该格为止，每格(i+1)*2元宝
			{
				if (r.Int() != 1)
					return false;
				int pos = r.Int(), gold = 0;
				if (pos < role.mBagCap || pos >= 48)
					return true;
				for (int i = role.mBagCap - 16; i <= pos - 16; i++)
					gold += (i + 1) * 2;
				if (gold > role.mGold)
				{
					Warn(s, "元宝不足!");
					return true;
				}
				role.mGold -= gold;
				role.mBagCap = pos + 1;
				SendMoney(s, role);
				s.Send(CommandID.BAG_ENTEND, new Reply().Int(role.mBagCap));
			}
			return true;
		case CommandID.ITEM_USE://1,背包位置,对象(999主角),0：用掉一个，礼包打开得道具
			{
				r.Int();
				int pos = r.Int(), target = r.Int(), id = role.mBagId[pos];
				if (id == 0)
					return true;
				int[] ids = (int[])role.mBagId.Clone(), nums = (int[])role.mBagNum.Clone(), qhs = (int[])role.mBagQh.Clone();
				TakeItem(role, pos, 1);
				changed.Add(pos);
				int[] gift = sGifts.ContainsKey(id) ? sGifts[id] : new int[0];
				for (int i = 0; i < gift.Length; i += 2)
				{
					if (!AddItem(role, gift[i], gift[i + 1], 0, changed))
					{
						role.mBagId = ids; role.mBagNum = nums; role.mBagQh = qhs;
						Warn(s, "背包空间不足!");
						return true;
					}
				}
				SendBagPos(s, changed.ToArray());
				OnUseItem(s, id, target);
			}
			return true;
		case CommandID.SHOP_SALE://背包位置：按四分之一价卖出，记进回购
			{
				r.Int();
				int pos = r.Int(), id = role.mBagId[pos], num = role.mBagNum[pos];
				if (id == 0)
					return true;
				role.mSilver += Price(id) / 4 * num;
				role.mBuyBack.Add(new int[] { ++role.mBuyBackId, id, num, role.mBagQh[pos] });
				TakeItem(role, pos, num);
				SendBagPos(s, pos);
				SendMoney(s, role);
				s.Send(CommandID.SHOP_SALE, new Reply().Int(role.mBuyBackId).Int(id).Int(num));
			}
			return true;
		case CommandID.SHOP_BUY://买一组(堆叠数)
			{
				int id = r.Int(), num = Pile(id), price = Price(id) * num;
				if (price > role.mSilver)
					Warn(s, "铜钱不足");
				else if (!AddItem(role, id, num, 0, changed))
					Warn(s, "背包已满!");
				else
				{
					role.mSilver -= price;
					SendBagPos(s, changed.ToArray());
					SendMoney(s, role);
				}
			}
			return true;
		case CommandID.ITEM_BUYBACK:
			{
				int bid = r.Int();
				int[] b = role.mBuyBack.Find(x => x[0] == bid);
				if (b == null)
					return true;
				int price = Price(b[1]) / 4 * b[2];
				if (price > role.mSilver)
					Warn(s, "铜钱不足");
				else if (!AddItem(role, b[1], b[2], b[3], changed))
					Warn(s, "背包已满!");
				else
				{
					role.mSilver -= price;
					role.mBuyBack.Remove(b);
					SendBagPos(s, changed.ToArray());
					SendMoney(s, role);
					s.Send(CommandID.ITEM_BUYBACK, new Reply().Int(bid));
				}
			}
			return true;
		case CommandID.RSHOP_UPDATE://0查询(每小时补货) 1刷宝(前3次免费，之后2^n元宝，每天10次)
			{
				int hour = Now() / 3600;
				if (role.mRShop == null || role.mRShopHour != hour)
				{
					role.mRShop = new int[10];
					for (int i = 0; i < sRShop.Length; i++) role.mRShop[i] = sRShop[i][0];
					role.mRShopHour = hour;
				}
				if (r.Int() == 1)
				{
					int gold = role.mSbNum >= 3 ? (int)Math.Pow(2, role.mSbNum + 1) : 0;
					if (role.mSbNum >= 10)
					{
						Warn(s, "今日刷宝次数超限!");
						return true;
					}
					if (gold > role.mGold)
					{
						Warn(s, "元宝不够!");
						return true;
					}
					role.mGold -= gold;
					role.mSbNum++;
					List<int> pool = new List<int>(sItems.Keys).FindAll(x => x >= 200000 && !sGifts.ContainsKey(x));
					for (int i = 0; i < 3; i++)
					{
						role.mSbGoods[i * 2] = pool[mItemRand.Next(pool.Count)];
						role.mSbGoods[i * 2 + 1] = 1;
					}
					SendMoney(s, role);
				}
				SendRShop(s);
			}
			return true;
		case CommandID.RSHOP_GOODS://买随机商店第几格; 刷宝商品按道具id买一堆, 付铜钱
			{
				int slot = r.Int(), sb = -1;
				for (int i = 0; i < 6; i += 2)
					if (sb < 0 && slot >= 10 && role.mSbGoods[i] == slot && role.mSbGoods[i + 1] == 1) sb = i;
				int[] row = sb >= 0 ? new int[] { 0, slot, Pile(slot), 0, sItems[slot][0] * Pile(slot) }
					: Array.Find(sRShop, x => role.mRShop != null && slot < 10 && x[0] == role.mRShop[slot]);
				if (row == null)
					return true;
				if (row[3] > role.mGold || (row[3] == 0 && row[4] > role.mSilver))
					Warn(s, row[3] > 0 ? "元宝不够!" : "铜钱不够!");
				else if (!AddItem(role, row[1], row[2], 0, changed))
					Warn(s, "包裹已满!");
				else
				{
					if (row[3] > 0) role.mGold -= row[3]; else role.mSilver -= row[4];
					if (sb >= 0) role.mSbGoods[sb + 1] = 0; else role.mRShop[slot] = 0;
					SendBagPos(s, changed.ToArray());
					SendMoney(s, role);
				}
				SendRShop(s);
			}
			return true;
		default:
			return false;
		}
	}

	//随机商店{角色id,刷宝次数,3件刷宝商品及状态,10格商品}
	private void SendRShop(Session s)
	{
		Role r = s.mAccount.mRole;
		Reply m = new Reply().Int(r.mId).Int(r.mSbNum);
		foreach (int v in r.mSbGoods) m.Int(v);
		foreach (int v in r.mRShop) m.Int(v);
		s.Send(CommandID.RSHOP_UPDATE, m);
	}

	//穿上背包里的装备，原来那件放回该格
	private void Equip(Session s, Fighter f, int bagpos)
	{
		Role r = s.mAccount.mRole;
		int id = r.mBagId[bagpos];
		if (f == null || !sEquips.ContainsKey(id))
			return;
		int pos = sEquips[id][0];
		r.mBagId[bagpos] = f.mEquip[pos];
		r.mBagNum[bagpos] = f.mEquip[pos] == 0 ? 0 : 1;
		f.mEquip[pos] = id;
		int qh = r.mBagQh[bagpos];
		r.mBagQh[bagpos] = f.mQh[pos];
		f.mQh[pos] = qh;
		SendBagPos(s, bagpos);
		SendEquip(s, r, f, pos);
		SendFighter(s, r, f);
	}

	//卸下装备到背包空格
	private void Unequip(Session s, Fighter f, int pos, int bagpos)
	{
		Role r = s.mAccount.mRole;
		if (f == null || f.mEquip[pos] == 0)
			return;
		if (bagpos >= r.mBagCap || r.mBagId[bagpos] != 0)
		{
			Warn(s, "背包已满!");
			return;
		}
		r.mBagId[bagpos] = f.mEquip[pos];
		r.mBagNum[bagpos] = 1;
		r.mBagQh[bagpos] = f.mQh[pos];
		f.mEquip[pos] = f.mQh[pos] = 0;
		SendBagPos(s, bagpos);
		SendEquip(s, r, f, pos);
		SendFighter(s, r, f);
	}

	//1穿上(背包位置,部位) 2卸下(部位,背包空格) 3背包内移动(从,到)
	private void MoveProp(Session s, Role r, int type, int a, int b)
	{
		if (type == 1 && sEquips.ContainsKey(r.mBagId[a]) && sEquips[r.mBagId[a]][0] == b)
			Equip(s, Fighter(r, 999), a);
		else if (type == 2)
			Unequip(s, Fighter(r, 999), a, b);
		else if (type == 3 && a < r.mBagCap && b < r.mBagCap && a != b)
		{
			if (r.mBagId[a] == r.mBagId[b] && r.mBagQh[a] == 0 && r.mBagQh[b] == 0)
			{
				int n = Math.Min(r.mBagNum[a], Pile(r.mBagId[b]) - r.mBagNum[b]);
				r.mBagNum[b] += n;
				TakeItem(r, a, n);
			}
			else
			{
				int id = r.mBagId[a], num = r.mBagNum[a], qh = r.mBagQh[a];
				r.mBagId[a] = r.mBagId[b]; r.mBagNum[a] = r.mBagNum[b]; r.mBagQh[a] = r.mBagQh[b];
				r.mBagId[b] = id; r.mBagNum[b] = num; r.mBagQh[b] = qh;
			}
			SendBagPos(s, a, b);
		}
	}

	//第一个空格子，没有为背包容量
	private int FreePos(Role r)
	{
		int i = 0;
		while (i < r.mBagCap && r.mBagId[i] != 0) i++;
		return i;
	}
}
