/*
 * Timed icon counting down to zxlbTime, a Time.time value, with id and time refreshed on each
 * onUptZxlb event. While time remains the label shows mm:ss and any ready effect is removed. At
 * zero the label is cleared and effect 9000014 is attached once. A click at zero sends message
 * 1793 with the id, removing the icon first when id is 5 or more; an earlier click shows the tip
 * for that id.
 */
using UnityEngine;

public class AdUI_Zxlb : MonoBehaviour {
    private UILabel lbTime;
    private int time;
    private int id;
    private GameObject effectObj;
    void Awake()
    {
        lbTime = transform.FindChild("Time").GetComponent<UILabel>();
    }

    void Start()
    {
        UptData();
        ActivityManager.getInstance().onUptZxlb += UptData;
    }
    private void UptData()
    {
        id = ActivityManager.getInstance().zxlbId;
        time = ActivityManager.getInstance().zxlbTime;
        
    }

    void Update()
    {
        // GetTime already writes the label while time remains; this writes the same text, or empty
        // at zero.
        lbTime.text = GetTime(time - (int)Time.time);
    }
    private string GetTime(int time)
    {
        // Negative remainders clamp to 0 so a finished timer takes the ready branch, e.g. 95
        // seconds shows 01:35 inside the colour tag.
        time = time > 0 ? time : 0;
        System.TimeSpan timeSpan = new System.TimeSpan(0, 0, time);
        string strM = (timeSpan.Minutes < 10 ? "0" : "") + timeSpan.Minutes;
        string strS = (timeSpan.Seconds < 10 ? "0" : "") + timeSpan.Seconds;
        if (time > 0)
        {
            if (effectObj)
            {
                GameObject.Destroy(effectObj);
            }
            string tempTime = "[6EECEB]" + strM + ":" + strS + "[-]";
            lbTime.text = tempTime;
            return tempTime;
        }
        else
        {
            if (!effectObj)
            {
                effectObj = FightSkillManager.getInstance().LoadEffectRes("" + 9000014, transform.localPosition);
                effectObj.transform.parent = this.transform;
                effectObj.transform.localPosition = new Vector3(-440.0f, -120.0f, 210f);
            }
        }

        return "";
    }


    void OnClick()
    {
        int resTime = (int)(time - Time.time);
        Debug.Log(resTime);
        if ((int)(time - Time.time) <= 0)//准备进入战斗
        {
            if (id >= 5)
            {
                DestroyIcon();//超过五次进入可以随意战斗
            }
            SocketSend.SendDataToServer("d%d", new object[] { 1793,id});
        }
        else
        {
            string w = ActivityManager.getInstance().GetActivityTipsMsg(id);
            WarnInfoManager.getInstance().ShowWarnFram(w, 0);
        }
    }
    private void DestroyIcon()
    {
        ActivityManager.getInstance().zxlbId = 0;
        TopPosManager.getInstance().DestroyPos("AdUI_Zxlb");
    }
    private void ShowEffect()
    {
        
    }

    
    void OnDestroy()
    {
        ActivityManager.getInstance().onUptZxlb -= UptData;
    }
}
