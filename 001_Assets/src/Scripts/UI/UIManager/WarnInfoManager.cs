/*
 * Keeps floating text notices and one most-recent dialog frame for the UI layer. ShowWarnInfo
 * creates a label prefab, pushes older non-centered labels upward, and records each label in
 * mInfoList with its start time. UpdateWarnInfo must be called every frame to fade those labels
 * and destroy them. The frame methods load a prefab through LoadWarnFram, which sets the text and
 * keeps the frame in mWarnObj so DestroyWarnObj can close it. They then pass the type and extra
 * values to the frame's AllWndEvent. Single entries are removed through RemoveWarnInfo, walking
 * the list backward.
 */
using UnityEngine;
using System.Collections.Generic;
//提示管理: 飘字提示、提示框、确认框
public class WarnInfoManager
{
	//飘字类型: 1 居中(只留一条), 2 白字, 3 黄字, 4 红字
	public static class FontType { public const int Center = 1; public const int White = 2; public const int Yellow = 3; public const int Red = 4; }
	//提示框类型(AllWndEvent.SingleSureEvent 的类型)
	public static class WarnType { public const int Warn = 0; }
	public static class WarnBoxType { public const int Sure = 0; }

	/// <summary>
	/// One floating label: its object, the UILabel that gets faded, its FontType and the Time.time
	/// when it appeared.
	/// </summary>
	private struct WarnInfoStru { public GameObject obj; public UILabel label; public int type; public float starttime; }

	private List<WarnInfoStru> mInfoList = new List<WarnInfoStru>();
	private GameObject mWarnObj = null;//最近打开的提示框
	private float mShowTime = 2f;//飘字停留时间
	private float mFadeTime = 1f;//飘字淡出时间
	/// <summary>
	/// Distance in local units that each older non-centered label moves up when a new label is
	/// shown.
	/// </summary>
	private int mLineHeigh = 30;

	private static WarnInfoManager instance = new WarnInfoManager();
	public static WarnInfoManager getInstance()
	{
		return instance;
	}

	//进入登录界面时清掉旧场景的记录
	public void InitWarnInfo()
	{
		// This only drops the references; unlike ClearWarnInfo, it does not Destroy the label
		// objects.
		mInfoList.Clear();
		mWarnObj = null;
	}

	//每帧调用: 飘字到时淡出, 淡完销毁
	public void UpdateWarnInfo()
	{
		// The loop runs backward so that RemoveAt does not skip the entry that moves into the
		// freed index.
		for (int i = mInfoList.Count - 1; i >= 0; i--)
		{
			WarnInfoStru info = mInfoList[i];
			float passtime = Time.time - info.starttime;
			// Entries whose object is already gone are removed as well; with 2s shown and 1s
			// fading, an entry lives 3 seconds.
			if (info.obj == null || passtime >= mShowTime + mFadeTime)
			{
				RemoveWarnInfo(i);
			}
			else if (passtime > mShowTime)
			{
				// Fades linearly over mFadeTime; for example, at passtime 2.5 the alpha is 1 - 0.5
				// / 1 = 0.5.
				info.label.alpha = 1f - (passtime - mShowTime) / mFadeTime;
			}
		}
	}

	//飘字提示, 新的出现在下方, 旧的往上推
	public void ShowWarnInfo(string text, int type)
	{
		if (type == FontType.Center)
		{
			DestoryWarnType1();
		}
		GameObject obj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_WarnInfo");
		// Returning here leaves the existing labels where they are, because the upward shift below
		// has not run yet.
		if (obj == null)
		{
			return;
		}
		for (int i = 0; i < mInfoList.Count; i++)
		{
			if (mInfoList[i].type != FontType.Center && mInfoList[i].obj != null)
			{
				mInfoList[i].obj.transform.localPosition += new Vector3(0, mLineHeigh, 0);
			}
		}
		// Centered labels sit at y 0, while others start at y 100 and climb by mLineHeigh for each
		// newer label; z is 100 below the frames' gWarnUIPos.
		obj.transform.localPosition = new Vector3(0, type == FontType.Center ? 0 : 100, GlobalObject.gWarnUIPos - 100);
		WarnInfoStru info;
		info.obj = obj;
		info.label = obj.GetComponent<UILabel>();
		info.label.text = text;
		// Red is used for Red, a yellow for Yellow and Center, and white for White or any other
		// number.
		info.label.color = type == FontType.Red ? Color.red : (type == FontType.Yellow || type == FontType.Center ? new Color(1f, 0.92f, 0.016f) : Color.white);
		info.type = type;
		info.starttime = Time.time;
		mInfoList.Add(info);
	}

	//提示框(只有确定), type 交给 AllWndEvent.SingleSureEvent
	public void ShowWarnFram(string text, int type = 0)
	{
		GameObject obj = LoadWarnFram("UI_WarnFrame", text);
		if (obj != null)
		{
			obj.GetComponent<AllWndEvent>().SetCanshu(type);
		}
	}

	//确认框, 类型和参数交给 AllWndEvent.SureEvent/CancelEvent; btype 为 1 时按钮为接受/拒绝
	public void ShowWarnFram5(string text, int type, string title = "", int canshu1 = 0, int btype = 0, string canshu2 = "", int canshu3 = 0)
	{
		GameObject obj = LoadWarnFram("UI_WarnFrame5", text);
		if (obj == null)
		{
			return;
		}
		if (title != string.Empty)
		{
			obj.transform.FindChild("Title").GetComponent<UILabel>().text = title;
		}
		if (btype == 1)
		{
			obj.transform.FindChild("SureButton/Label").GetComponent<UILabel>().text = "接受";
			obj.transform.FindChild("CancelButton/Label").GetComponent<UILabel>().text = "拒绝";
		}
		obj.GetComponent<AllWndEvent>().SetCanshu(type, canshu1, canshu2, canshu3);
	}

	public void ShowWarnFram5(string text, uint type, string title = "", int canshu1 = 0, int btype = 0, string canshu2 = "", int canshu3 = 0)
	{
		ShowWarnFram5(text, (int)type, title, canshu1, btype, canshu2, canshu3);
	}

	//竞技场战斗结束(result 为 teamid 一方的结果), 确定后回竞技场
	public void ShowJCCFightOverFram(int teamid, int result)
	{
		// True when the reported team is ours and it won, or when it is the other team and it
		// lost; for example, another teamid with result 0 gives false == false, which is a win.
		bool bwin = (result == 1) == (teamid == GlobalObject.gMySelfId);
		ShowWarnFram(bwin ? "挑战胜利!" : "挑战失败!", 4);
	}

	GameObject LoadWarnFram(string prefabname, string text)
	{
		// mWarnObj holds only the latest frame, so opening another frame replaces the reference to
		// the earlier one.
		mWarnObj = UIManager.AddUIPrefabObj("Anchor_Center", prefabname, string.Empty, true, string.Empty);
		if (mWarnObj != null)
		{
			mWarnObj.transform.localPosition = new Vector3(0, 0, GlobalObject.gWarnUIPos);
			mWarnObj.transform.FindChild("WarnFrameText").GetComponent<UILabel>().text = text;
		}
		return mWarnObj;
	}

	public void DestroyWarnObj()
	{
		if (mWarnObj != null)
		{
			// Unity's Destroy takes effect at the end of the frame, so mWarnObj.name can still be
			// read on the next line.
			GameObject.Destroy(mWarnObj);
			UIManager.DestroyCurrWnd(mWarnObj.name);
			mWarnObj = null;
		}
	}

	public void ClearWarnInfo()
	{
		for (int i = mInfoList.Count - 1; i >= 0; i--)
		{
			RemoveWarnInfo(i);
		}
	}

	//清掉居中提示(倒计时等)
	public void DestoryWarnType1()
	{
		for (int i = mInfoList.Count - 1; i >= 0; i--)
		{
			if (mInfoList[i].type == FontType.Center)
			{
				RemoveWarnInfo(i);
			}
		}
	}

	void RemoveWarnInfo(int index)
	{
		if (mInfoList[index].obj != null)
		{
			GameObject.Destroy(mInfoList[index].obj);
		}
		mInfoList.RemoveAt(index);
	}
}
