/*
 * On click, stores the id for gkbh as XyCgManager's current stage, then opens the stage window,
 * passes it gkbh and fills its Name and Desc labels from that stage's record.
 */
using UnityEngine;

//行魇长廊关卡按钮: 点击打开关卡界面
public class CgItemUpdate : MonoBehaviour
{
	public int gkbh;		//关卡编号

	void OnClick()
	{
		XyCgManager cgmgr = XyCgManager.getInstance();
		cgmgr.XyCgId = cgmgr.GetgkId(gkbh);
		XyCgManager.cgStru gkstru = cgmgr.GetGKStruInfo(gkbh);
		GameObject zdwnd = UIManager.AddUIPrefabObj("UI_New_XYPrevail", "UI_New_XYCG", "Button_Close");
		zdwnd.transform.localPosition = new Vector3(0, 0, -10);
		zdwnd.GetComponent<XyZdUpdate>().gkbh = gkbh;
		zdwnd.transform.FindChild("Name").GetComponent<UILabel>().text = gkstru.gkname;
		zdwnd.transform.FindChild("Desc").GetComponent<UILabel>().text = gkstru.desc + "\n需要仙缘令: " + gkstru.needxl;
	}
}
