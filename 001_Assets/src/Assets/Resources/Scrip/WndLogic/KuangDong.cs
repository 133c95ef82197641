/*
 * Drives one mine slot in a list: it shows a countdown while the slot's cooldown runs and turns
 * clicks into paid prompts or a dig window. time is the cooldown length in seconds and starttime
 * the Time.time value it began at; the time left is time - (now - starttime). Wabao branches on
 * that time left, and LevelUp prices an upgrade. Both pass the price to WarnInfoManager prompts,
 * with sort as this slot's index into ActivityManager.KuangLevel.
 */
using UnityEngine;
using System;

/// <summary>
/// 晶矿洞状态信息管理
/// </summary>
public class KDUpdate : MonoBehaviour
{

	public int sort;
	GameObject bg;
	UILabel label;
	public int time;
	public int starttime;
	public bool counttime;
	
	void Awake()
	{
        bg = this.transform.FindChild("time").gameObject;
        label = this.transform.FindChild("ChatLabel").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start()
	{
		TimeUpdate();
	}
	
	// Update is called once per frame
	void Update()
	{
		TimeUpdate();
	}
	
	void TimeUpdate()
	{
		// For example, time 3700, starttime 100 and Time.time 200 leave 3600 seconds, shown as
		// 1:00:00. Hours are not zero-padded; minutes and seconds are.
		if (time - ((int)Time.time - starttime) > 0)
		{
			counttime = true;
			bg.SetActive(true);
			int Wabao = time - ((int)Time.time - starttime);
			TimeSpan ts = new TimeSpan(0, 0, Wabao);
			string showMinutes = (ts.Minutes < 10 ? "0" : string.Empty) + ts.Minutes;
			string showSeconds = (ts.Seconds < 10 ? "0" : string.Empty) + ts.Seconds;
			label.text = time > 0 ? ts.Hours + ":" + showMinutes + ":" + showSeconds : string.Empty;
		}
		else
		{
			// counttime reports whether the countdown is running.
			counttime = false;
			bg.SetActive(false);
			label.text = string.Empty;
		}
	}
	
	void Wabao()
	{
		// Unlike TimeUpdate, this uses the float Time.time without truncating it.
		if (time - (Time.time - starttime) > 0)
		{
			int _currVipLevel = VipManager.getInstance().currLevel;
			int _maxcount = VipManager.getInstance().GetVipValue(_currVipLevel, 27);
			// The VIP value for the current level caps how many cooldowns may be cleared per day.
			// At or above it, no prompt is offered.
			if (ActivityManager.getInstance().KUseCdTime >= _maxcount)
			{
				WarnInfoManager.getInstance().ShowWarnInfo("今日消除次数已用完", 4);
				return;
			}
			int money = 0;
			// The price is 5 for each started 1800-second block. For example, 2000 seconds left
			// gives 1.11, rounded up to 2, so 10; exactly 1800 gives 5.
			float time2 = (time - (Time.time - starttime)) / 1800;
			if (time2 > (int)time2)
			{
				money = (((int)time2 + 1) * 5);
			}
			else
			{
				money = ((int)time2) * 5;
			}
			WarnInfoManager.getInstance().ShowWarnFram5("是否花费" + money + "元宝结束冷却?", 31, string.Empty, money, 0, string.Empty, sort);
		}
		else
		{
            if (BagManager.getInstance().GetBagCapaCity() <= 0)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("背包已满", 4);
                return;
            }
			int[] KLevel = ActivityManager.getInstance().KuangLevel;
			// Level 0 means the slot is not opened yet, so the prompt offers opening it. Otherwise
			// the dig window is added three parents up and told which slot it serves.
			if (KLevel[sort] == 0)
			{
				int money = 0;
				money = GetOpenKMoney();
				WarnInfoManager.getInstance().ShowWarnFram5("是否花费" + money + "元宝开启晶矿？", 30, string.Empty, money, 0, string.Empty, this.sort);
			}
			else
			{
				GameObject go = UIManager.AddSinglePrefabObj(this.transform.parent.parent.parent, "AdTips_Wabao");
                go.transform.localPosition += new Vector3(0f, 0f, -10f);
				go.GetComponent<AdTips_WabaoUpdate>().WabaoSort = this.sort;
			}

		}
	}
	
	void LevelUp()
	{
		int money = 0;
		int[] KLevel = ActivityManager.getInstance().KuangLevel;
		// The upgrade is priced for the next level, and the prompt passes 30, the same value the
		// opening prompt uses.
		int toLevel = KLevel[this.sort] + 1;
		money = getLevelMoney(toLevel);
		WarnInfoManager.getInstance().ShowWarnFram5("是否花费" + money + "元宝升级晶矿?", 30, string.Empty, money, 0, string.Empty, this.sort);
	}
	
	private int getLevelMoney(int toLevel)
	{
		int[] KLevel = ActivityManager.getInstance().KuangLevel;
		int lc = 0;
		int money = 0;
		// lc counts slots already at or above the target level, plus one. For example, levels
		// {2,1,0} upgrading to 2 give lc 2 and a price of 100.
		foreach (int i in KLevel)
		{
			if (i >= toLevel)
			{
				lc++;
			}
		}
		lc++;
		// Only targets 2 and 3 are priced. Any other target, or an lc above 9 for level 3, returns
		// 0.
		switch (toLevel)
		{
			case 2:
				switch (lc)
				{
					case 1:
						money = 50;
						break;
					default:
						money = (lc - 1) * 100;
						break;
				}
				break;
           case 3:
				switch (lc)
				{
					case 1:
						money = 300;
						break;
					case 2:
						money = 600;
						break;
					case 3:
						money = 1100;
						break;
					case 4:
						money = 1600;
						break;
					case 5:
						money = 2100;
						break;
					case 6:
						money = 2600;
						break;
					case 7:
						money = 3100;
						break;
					case 8:
						money = 3600;
						break;
					case 9:
						money = 4100;
						break;
				}
				break;
		}
		return money;
	}

	private int GetOpenKMoney()
	{
		int[] KLevel = ActivityManager.getInstance().KuangLevel;
		int OpenNum = 0;
		foreach (int i in KLevel)
		{
			if (i != 0)
			{
				OpenNum++;
			}
		}
		int money = 0;
		// The price depends on the number of opened slots minus one. Two open slots give 50,
		// doubling up to 3200 at eight; fewer than two or more than eight give 0.
		switch (OpenNum - 1)
		{
			case 1:
				money = 50;
				break;
			case 2:
				money = 100;
				break;
            case 3:
				money = 200;
				break;
			case 4:
				money = 400;
				break;
			case 5:
				money = 800;
				break;
			case 6:
				money = 1600;
				break;
			case 7:
				money = 3200;
				break;
		}
		return money;
	}
}
