/*
 * Controls the sweep window. The arrow buttons step the count in the MopupNum input, and one
 * button toggles between starting a sweep through MopUpManager and stopping it, with
 * mopUpButtonType tracking which state applies. MopUpManager.ChangeMopUpOver also sets that field
 * back to 0 when a sweep ends. The window refuses to close while the field is not 0.
 */
using UnityEngine;

public class MopUpMapUpdate : AllWndEvent
{
    public int mDuplicateId;
    UISlicedSprite mopUpButtonSprite;          //地图右侧按钮sprite
    UIInput mopUpNumInput;                     //扫荡寄存UIInput
    public int mopUpButtonType = 0;            //0为开始，1为停止
    int sdRatio = 10;   //体力换算为次数比例

    void Start()
    {
        Transform ssBut = transform.FindChild("Button_KSSD/Background");
        mopUpButtonSprite = ssBut.GetComponent<UISlicedSprite>();
        mopUpNumInput = transform.FindChild("Right/PtSd/MopupNum").GetComponent<UIInput>();
    }

    /// <summary>
    /// The lower bound is 1; Convert.ToInt32 throws if the input text is not numeric.
    /// </summary>
    void MopUpNumLeft()
    {
        if (mopUpNumInput)
        {
            int leftint = System.Convert.ToInt32(mopUpNumInput.text);
            if (leftint > 1)
            {
                mopUpNumInput.text = System.Convert.ToString(--leftint);
            }
        }
    }

    void MopUpNumRight()
    {
        if (mopUpNumInput)
        {
            int leftint = System.Convert.ToInt32(mopUpNumInput.text);
            // The upper bound is stamina / sdRatio, capped at 99: power 1234 gives 123, capped to
            // 99, and power 45 gives 4.
            int rightint = (int)(RoleManager.getInstance().MainRolePhyPower / sdRatio);
            if (rightint > 99)
            {
                rightint = 99;
            }
            if (leftint < rightint)
            {
                mopUpNumInput.text = System.Convert.ToString(++leftint);
            }
        }
    }

    void StartMopUpEvent()
    {
        if (mopUpButtonType == 0)
        {
            if (mopUpNumInput)
            {
                int mangz = DataManager.getInstance().ConvertToInt(mopUpNumInput.text);
                // The count must be set before the manager call, because normal mode reads
                // PtSdMaxNum there.
                MopUpManager.getInstance().PtSdMaxNum = mangz;
            }
            bool ifsd = MopUpManager.getInstance().StartMopUpEvent(mDuplicateId);
            if (ifsd)
            {
                mopUpButtonType = 1;
                mopUpButtonSprite.spriteName = "B_title_tzsd";

                // The button sprite and global state switch only when the manager accepted the
                // start.
                GlobalObject.g_CurrSate = GlobalObject.CURR_STATE.MopUp;
            }
        }
        else
        {
            mopUpButtonType = 0;
            mopUpButtonSprite.spriteName = "B_title_kssd";
            MopUpManager.getInstance().StopCurrMopUp();

            GlobalObject.g_CurrSate = GlobalObject.CURR_STATE.Stop;
        }

    }

    void CloseMopUpUI()
    {
        if (mopUpButtonType != 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("扫荡中...", 4);
            return;
        }
        DestroyWnd();
    }
}
