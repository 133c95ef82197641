/*
 * Holds shared state for guild activities and announces changes through events. Setting canZhipai
 * raises onZhipaiUpt, SaveStartInfo and SaveFinishId raise onStartInfoUpt, and SaveLog passes one
 * log line to onLogUpt listeners. Views subscribe to these events and read the public fields when
 * notified.
 */
using UnityEngine;

public class BpHdManager : MonoBehaviour 
{
	public delegate void OnZhipaiUpt();
	public event OnZhipaiUpt onZhipaiUpt;
	
	public delegate void OnBpHdUpt();
	public event OnBpHdUpt onStartInfoUpt;

	private static BpHdManager mBpHdMgr = new BpHdManager();
	public static BpHdManager getInstance()
	{
		return mBpHdMgr;
	}
	
	struct MrrwLogStru
	{
		public string userName;
		public int taskId;
		public int huihe;
		public int startTime;
	}

	bool _canZhipai = false;
	public bool canZhipai 
	{
		set 
		{
			_canZhipai = value;
			if (onZhipaiUpt != null){
				onZhipaiUpt();
			}
		}
		get{return _canZhipai;}
	}

	public bool canGetFirst = false;
	/// <summary>
	/// SaveFinishId replaces the whole array, so after that call its length is whatever the caller
	/// passed.
	/// </summary>
	public int[] FinishId = new int[50];
	public int HuanNum = 0;
	
	public void SaveStartInfo(bool getFirst, int num)
	{
		canGetFirst = getFirst;
		HuanNum = num;
		if (onStartInfoUpt != null) 
		{
			onStartInfoUpt();
		}
	}
	public void SaveFinishId(int[] id)
	{
		FinishId = id;
		if (onStartInfoUpt != null) 
		{
			onStartInfoUpt();
		}
	}

	public delegate void OnLogUpt(string name, int taskId, int huiheNum, int time);
	public event OnLogUpt onLogUpt;
	/// <summary>
	/// Listeners receive the four arguments exactly as passed.
	/// </summary>
	public void SaveLog(string name, int taskId, int huiheNum, int time)
	{
		MrrwLogStru log = new MrrwLogStru();
		log.userName = name;
		log.taskId = taskId;
		log.huihe = huiheNum;
		log.startTime = time;
		
		if (onLogUpt != null) 
		{
			onLogUpt(name, taskId, huiheNum, time);
		}
	}
}
