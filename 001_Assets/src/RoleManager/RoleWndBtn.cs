/*
 * Opens role label selection through AdUI_RoleUpdate unless CheckPy blocks it.
 */
using UnityEngine;
/// <summary>
/// 角色按钮列表 玩家角色公用一个加载
/// </summary>
public class RoleWndBtn : MonoBehaviour {

    void LoadRoleLabel()
    {
        if (UIManager.CheckPy(""))
            return;
        AdUI_RoleUpdate.selectBtn();
    }
}
