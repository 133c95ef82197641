/*
 * Set fills one team slot. Type 0 gives an empty slot with the "Null" sprite and blank labels. Any
 * other type reads the player's name, "Lv." grade and icon by user id.
 */
using UnityEngine;

//蟠桃园队伍格子: 有人显示头像名字等级, 空位清空
public class PareItemUpdate : MonoBehaviour
{
	public void Set(int userid, int type)
	{
		string name = string.Empty;
		string grade = string.Empty;
		string icon = "Null";
		if (type != 0)
		{
			name = RoleManager.getInstance().GetOtherRoleInfo(userid).Name;
			grade = "Lv." + RoleManager.getInstance().GetOtherRoleInfo(userid).Grade;
			icon = IconManager.getInstance().GetOtherLineIconName(userid, 1);
		}
		transform.FindChild("IconBack/Icon").GetComponent<UISprite>().spriteName = icon;
		transform.FindChild("IconBack/name").GetComponent<UILabel>().text = name;
		transform.FindChild("IconBack/level").GetComponent<UILabel>().text = grade;
	}
}
