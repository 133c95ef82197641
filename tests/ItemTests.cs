/*
 * Checks bag and shop behaviour from screen dumps. Bag enters the world with a fresh account,
 * opens the bag and then runs the test's commands. Each test splits the output on MainCamera, so
 * s[^1] is the last dump, s[^2] the one before, and so on. Regex assertions fix neighbouring slots
 * (icon sprite, then count label, then the next slot), which checks both contents and positions.
 * Expected money values are worked from a new character's 5000 silver and 1000 ingots.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ItemTests
{
	/// <summary>
	/// Clicks the first shop item and its buy button. It is reused on both the normal shop page and
	/// the buy-back page.
	/// </summary>
	const string Buy = "click AdUI_Shop/ShopItem/ShopGrid/AdItem_Shop\nclick AdTips_Shop/Button_Buy\nwait 20\n";

	//进世界, 先打开背包(新角色: 铁盔, 灵草5, 新手礼包, 灵草3), 再做 commands; 返回每次 screen 的画面
	static string[] Bag(string account, string commands)
	{
		// Piece 0 of the split is the output before the first dump, so with n screen commands the
		// dumps are the last n pieces.
		return Harness.Play(Harness.EnterWorld(account) + "click Button_OpenFun\nwait 30\nclick Button_Bag\nwait 5\n" + commands).Split("MainCamera");
	}

	//J23 背包: 整理把两堆灵草叠成8个; 打开新手礼包得回城符和小还丹; 点铁盔的装备, 选主角穿上; 把灵草拖到第7格
	[Fact]
	public void BagTidyUseAndEquip()
	{
		string[] s = Bag("j23bag", "click AdUI_Bag/Button_Tidy\nwait 20\nscreen\nclick AdUI_Bag/BagItem/Item2\nclick AdTips_Item/Button_ZB\nwait 20\nscreen\n"
			+ "click AdUI_Bag/BagItem/Item0\nclick AdTips_Equip/Button_ZB\nclick Ad_MenuItem\nwait 20\nscreen\ndrag AdUI_Bag/BagItem/Item1 AdUI_Bag/BagItem/Item6\nwait 20\nscreen");
		// After Tidy, the stacks of 5 and 3 herbs merge into slot 1 with a count of 8, slot 2
		// holds a single item with an empty count label, and slot 3 is empty.
		Assert.Matches(@"Item1\s+Icon sprite=I_item80_200001\s+Label\s+Label label=""8""\s+Item2\s+Icon sprite=I_Icon_500004\s+Label\s+Label label=""""\s+Item3\s+Icon sprite=Null", s[^4]);
		// After the item in slot 2 is used, slot 2 holds 2 of one item and slot 3 holds 5 of
		// another.
		Assert.Matches(@"Item2\s+Icon sprite=I_Icon_300001\s+Label\s+Label label=""2""\s+Item3\s+Icon sprite=I_Icon_300002\s+Label\s+Label label=""5""", s[^3]);
		// Equipping the slot-0 item onto the main character empties that slot.
		Assert.Matches(@"Item0\s+Icon sprite=Null", s[^2]);
		// [\s\S]* allows anything between the two slots, so this checks only that slot 1 is empty
		// and the herbs are in slot 6.
		Assert.Matches(@"Item1\s+Icon sprite=Null[\s\S]*Item6\s+Icon sprite=I_item80_200001", s[^1]);
	}

	//J24 扩充背包: 点锁住的第21格, 确认花30元宝开到21格
	[Fact]
	public void ExpandBag()
	{
		string[] s = Bag("j24bag", "click AdUI_Bag/BagItem/Item20\nscreen\nclick UI_WarnFrame5/SureButton\nwait 20\nscreen");
		// The confirm frame quotes 30, and after confirming the ingots drop from 1000 to 970.
		Assert.Contains("WarnFrameText label=\"扩充背包需要金币30\"", s[^2]);
		// Before expanding, slot 20 is followed by its Lock child; afterwards it is followed
		// directly by Item21, so the lock is gone.
		Assert.Matches(@"Item20\s+Icon sprite=Null\s+Label\s+Label label=""""\s+Lock", s[^2]);
		Assert.Contains("yuanbao label=\"970\"", s[^1]);
		Assert.Matches(@"Item20\s+Icon sprite=Null\s+Label\s+Label label=""""\s+Item21", s[^1]);
	}

	//J25 出售: 5个灵草按四分之一价卖出, 铜钱多10, 格子空出
	[Fact]
	public void SellItem()
	{
		string[] s = Bag("j25sell", "click AdUI_Bag/BagItem/Item1\nclick AdTips_Item/Button_CS\nwait 20\nscreen");
		// Five herbs sold at a quarter price bring 10 silver: 5000 + 10 = 5010.
		Assert.Contains("tongqian label=\"5010\"", s[^1]);
		Assert.Matches(@"Item1\s+Icon sprite=Null", s[^1]);
	}

	//J26 商店: 买护肩花300铜钱; 卖掉的灵草在回购页按卖价买回
	[Fact]
	public void ShopBuyAndBuyBack()
	{
		string[] s = Bag("j26shop", "click AdUI_Bag/BagItem/Item1\nclick AdTips_Item/Button_CS\nwait 20\nclick Button_Shop\nwait 10\n" + Buy
			+ "screen\nclick AdUI_Shop/Buttons/Button_BuyBack\nwait 5\nscreen\n" + Buy + "screen");
		// The bought item costs 300: 5010 - 300 = 4710.
		Assert.Contains("tongqian label=\"4710\"", s[^3]);
		Assert.Contains("Name label=\"灵草x5\"", s[^2]);
		// Buying the herbs back costs the sale price of 10: 4710 - 10 = 4700. The herbs then leave
		// the buy-back list.
		Assert.Contains("tongqian label=\"4700\"", s[^1]);
		Assert.DoesNotContain("灵草x5", s[^1]);
	}

	//背包满了买不了装备: 12件护肩放满16格, 第13件是代码自己的提示
	[Fact]
	public void ShopRefusesWhenBagFull()
	{
		// A new bag holds four items, so twelve purchases fill its 16 slots and the thirteenth is
		// refused. 5000 - 12 × 300 = 1400 shows no silver was taken for it.
		string output = Harness.Play(Harness.EnterWorld("j26full") + "click Button_Shop\nwait 10\n" + string.Concat(Enumerable.Repeat(Buy, 13)) + "screen");
		Assert.Contains("WarnFrameText label=\"背包容量不足\"", output);
		Assert.Contains("tongqian label=\"1400\"", output);
	}

	//J27 随机商店: 刷宝用掉一次免费机会; 5000元宝的礼包买不起; 10元宝买回城符; 刷出的第一件按标价(铜钱)买下
	[Fact]
	public void RandomShopRefreshAndBuy()
	{
		// Login with grade 1 seeds 10000 silver, so the last check can subtract from a known
		// amount.
		string[] s = Harness.Play(Harness.Login("j27rshop", 1, 10000) + "click Button_RShop\nwait 20\nscreen\nclick AdUI_RandomShopNew/Button_Refresh\nwait 3\nclick AdUI_RandomShopNew/Button_Refresh\nwait 400\n"
			+ "click AdUI_RandomShopNew/ShopItem/Item3\nclick AdTips_Shop/Button_Buy\nscreen\nclick UI_WarnFrame/SureButton\n"
			+ "click AdUI_RandomShopNew/ShopItem/Item0\nclick AdTips_Shop/Button_Buy\nwait 20\nclick AdUI_RandomShopNew/Item/Item4\nclick AdTips_Shop/Button_Buy\nwait 20\nscreen").Split("MainCamera");
		Assert.Contains("tishi2 label=\"今天剩余3次免费刷新机会！\"", s[^3]);
		Assert.Contains("Name label=\"新手礼包x1\"", s[^3]);
		Assert.Contains("tishi2 label=\"今天剩余2次免费刷新机会！\"", s[^2]);
		Assert.Contains("WarnFrameText label=\"元宝不够!\"", s[^2]);
		Assert.DoesNotContain("确定放弃未购买商品？", s[^2]);
		// Buying the Item0 goods for 10 ingots leaves 1000 - 10 = 990.
		Assert.Contains("yb label=\"990\"", s[^1]);
		// Random contents differ between runs, so the price of whatever landed in Item4 is read
		// from the earlier dump, and the final silver must be 10000 minus that price.
		int price = int.Parse(Regex.Match(s[^2], @"Item4\s+name label=""\S+""\s+price label=""(\d+)""").Groups[1].Value);
		Assert.Contains("tq label=\"" + (10000 - price) + "\"", s[^1]);
	}
}
