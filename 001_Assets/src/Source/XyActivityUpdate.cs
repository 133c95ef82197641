/*
 * The button handler toggles the XyCgManager challenge window for type 1 and calls
 * PanTaoYManager.LoadActiveAdd for type 2.
 */
using UnityEngine;

public class XyActivityUpdate : MonoBehaviour
{
	public int type = 1;//1仙缘 2盘桃

	void HdButEvent()
	{
		switch (type) {
		case 1:
			int pId = XyManager.getInstance().selectfriendid;
			XyCgManager.getInstance().LoadCgWnd();
			break;
		case 2:
			PanTaoYManager.getInstance().LoadActiveAdd();
			break;
		}
	}
}
