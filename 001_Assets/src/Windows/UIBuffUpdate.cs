/*
 * Drives one buff icon. BufferManager sets id and bufferTime after creating the icon, and the
 * tooltip and click handlers build their text from bufferTime. For the party buff, the label
 * follows RoleManager's onRefTili event.
 */
using System;
using UnityEngine;
public class UIBuffUpdate : MonoBehaviour
{
    private int _id;
    public int bufferTime;

    private UILabel BuffValue;

    void Awake()
    {
        // Requires a child named "Value" that has a UILabel; the id setter writes to this label,
        // so id must be set after Awake has run.
        BuffValue = transform.FindChild("Value").GetComponent<UILabel>();
    }
    public int id
    {
        set
        {
            _id = value;
            // Only the party buff subscribes; OnDestroy removes the handler so the event stops
            // calling into this destroyed icon.
            if (value == (int)BufferId.BUFFER_PARTY)
            {
                SetBuffValue();
                RoleManager.getInstance().onRefTili +=SetBuffValue;
            }
        }
        get { return _id; }
    }

    void SetBuffValue()
    {
        // Reads the stored time from BufferManager instead of bufferTime; a stored value of 37
        // shows "37/100".
        BuffValue.text = BufferManager.getInstance().GetSituationtime((int)BufferId.BUFFER_PARTY)+"/100";
    }


    private void OnTooltip(bool show)
    {
        if (id == 0)
            return;
        if (show)
        {
            string str = JJCRewardManager.getBuffMsg(id);
            // Replaces the "$para_1" placeholder in the buff message with bufferTime.
            str = str.Replace("$para_1", System.Convert.ToString(bufferTime));
            MyTooltip.ShowDynamicText(str, string.Empty);
        }
        else
        {
            MyTooltip.ShowDynamicText(string.Empty, string.Empty);
        }


    }

    void OnClick()
    {
        string str = string.Empty;

        switch (id)
        {
            case (int)BufferId.BUFFER_PARTY:
                {
                    str = "酒足饭饱 剩余体力" + bufferTime;
                }
                break;
            case (int)BufferId.BUFFER_BLESS:
                {
                    str = "铜钱祝福剩余次数: " + bufferTime;
                }
                break;
            case (int)BufferId.BUFFER_BLESS2:
                {
                    str = "经验祝福剩余次数: " + bufferTime;
                }
                break;
        }

        if (str != string.Empty)
        {
            WarnInfoManager.getInstance().ShowWarnFram(str, 0);
        }
    }
    void OnDestroy()
    {
        RoleManager.getInstance().onRefTili -= SetBuffValue;
    }
}
