/*
 * Four tab handlers set the static currBtn to 0 to 3. Only when that value differs from the
 * property UseDyManager shows do they switch the property and redraw the grid.
 */
using UnityEngine;

public class UseDyUpdate : AllWndEvent 
{
    public static int currBtn = 0;

    //设置展示力量
    void ChangeLilPropEvent()
    {
        currBtn = 0;
        LoadEvent();
    }

    //设置展示灵力
    void ChangeLinlPropEvent()
    {
        currBtn = 1;
        LoadEvent();
    }

    //设置展示身法
    void ChangeSfPropEvent()
    {
        currBtn = 2;
        LoadEvent();
    }

    //设置展示体质
    void ChangeTzPropEvent()
    {
        currBtn = 3;
        LoadEvent();
    }

    private void LoadEvent()
    {
        // currBtn changes even when no reload happens, so LoadUseDyUI's later highlight still
        // follows the last tab clicked.
        if (UseDyManager.getInstance().JudgeIfProp(currBtn))
        {
            SetbuttonSelect(currBtn);
            UseDyManager.getInstance().ChangeProp(currBtn);
            UseDyManager.getInstance().LoadDyIcon();
        }
    }

    private void SetbuttonSelect(int prop)
    {
    }

}
