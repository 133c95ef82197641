/*
 * Fight report row: FightReportEvent sends the row's fighttime and fightserialnumber to the
 * server. It then records the time and sets bcoll. Update clears bcoll once more than cooltime
 * seconds have passed, so there can be at most one request per second.
 */
using UnityEngine;

public class JJCItemUpdate : MonoBehaviour {

    Transform trans;
    public int fighttime = 0;
    public int fightserialnumber = 0;
    bool bcoll = false; // 攻击cool时间判定
    float cooltime = 1; // 攻击cool时间 
    float starttime;
	
    void Awake()
    {
        trans = this.transform.FindChild("leftinfotext");
    }
	void Update () {
        if (bcoll)
        {
            if (Time.time - starttime > cooltime)
                bcoll = false; 
        }
	}

    /// <summary>
    /// 查看战报
    /// </summary>
    void FightReportEvent()
    {
        // While bcoll is set, presses send nothing.
        if (!bcoll)
        {
            JJCManager.startJJ = 1;
            SocketSend.SendDataToServer("d%d%d", new object[] { 2304, fighttime, fightserialnumber });
            starttime = Time.time;
            bcoll = true;
        }
        
    }

    void CopyFightReportEvent()
    {
    }

    void OnDestroy()
    {
        GameObject piccap = GameObject.Find("Camera");
        if (piccap)
        {
        }
    }
}
