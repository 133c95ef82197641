/*
 * Switches how many other players are shown and updates the toggle icon to match. Setting funtype
 * to a new value runs UpdateFunType; assigning the same value does nothing.
 */
using UnityEngine;
/// <summary>
/// 功能隐藏管理器，用来管理其他玩家的显示状态。
/// 0,1,2,3 分别是关闭，隐藏全部，显示一定数量， 显示全部
/// </summary>
public class HideFunManager : MonoBehaviour {

	private static HideFunManager hideFunMgr = new HideFunManager();
	private int _funtype = 3;
	public Transform hideTrans;

	public int funtype 
	{
		get { return _funtype; }
		set
		{
			if (_funtype != value)
			{
				_funtype = value;
				UpdateFunType();
			}
		}
	}

	public static HideFunManager getInstance()
	{
		return hideFunMgr;
	}

	public void UpdateFunType()
	{
		// Mode 0, or any unknown value, changes no roles but still refreshes the icon. Modes 2 and
		// 3 differ only in the count passed, 20 versus 40.
		switch (_funtype)
		{	
			case 1: RoleManager.getInstance().HideOtherRole(); break;
			case 2: RoleManager.getInstance().ShowOtherRole(20); break;
			case 3: RoleManager.getInstance().ShowOtherRole(40); break;
		}
		UptUI();
	}

	public void UptUI()
	{
		bool status = RoleManager.getInstance().isHide;
		string spriteName = status ? "D_icon_hide2" : "D_icon_hide";

		// Needs hideTrans assigned with an icon child; the icon scale is reset on every refresh.
		Transform icon = hideTrans.FindChild("icon");
		icon.transform.localScale = new Vector3(43, 60, 1);

		UISprite sprite = icon.GetComponent<UISprite>();
		sprite.spriteName = spriteName;
	}
}
