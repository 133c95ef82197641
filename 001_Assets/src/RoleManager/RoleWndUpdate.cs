using UnityEngine;

/// <summary>
/// 角色界面   主要用于按钮系列
/// </summary>
public class RoleWndUpdate : AllWndEvent
{
    /// <summary>
    /// 培养界面
    /// </summary>
    private void PyEvent()
    {
    }

    /// <summary>
    /// 源界面
    /// </summary>
    private void UseDyEvent()
    {
        // Loads the UI only; the RoleWndPartner type 6 path also loads the icons.
        UseDyManager.getInstance().LoadUseDyUI();
    }
}
