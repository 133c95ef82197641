/*
 * Shows a tooltip with the unlock grade, but only while the item is locked. SetProp stores the
 * position, the lock flag and the grade.
 */
using UnityEngine;

public class LockTipsUpdate : MonoBehaviour
{
    private int itempos = 0;
    private int opengrade = 0;
    private bool block;

    void OnTooltip(bool show)
    {
        if (block == false)
            return;

        if (show)
        {
            MyTooltip.ShowDynamicText(opengrade + "级开启", "");
        }
        else
        {
            MyTooltip.ShowDynamicText("", "");
        }
    }

    public void SetProp(int pos, bool iflock, int grade = 0)
    {
        itempos = pos;
        block = iflock;
        opengrade = grade;
    }
}
