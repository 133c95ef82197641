/*
 * A window handler whose buy handler charges twice GmXylNum. With GmXylNum at 3 the cost is 6, and
 * a player holding only 5 sees a warning instead of confirm dialog 14.
 */
using UnityEngine;

public class XyCgUpdate : AllWndEvent {
	void PreChapterEvent()
	{
	}
	void NextChapterEvent()
	{

	}
	void BuyXyLEvent()
	{
		int xyNum = XyCgManager.getInstance ().GmXylNum;
		string content = "购买仙缘令需要花费" + (xyNum*2) +"元宝";

		int ive = RoleManager.getInstance().GetYuanBaoNum();
		if((xyNum*2) > ive){
			WarnInfoManager.getInstance().ShowWarnInfo("当前元宝数不够!", 4);
			return;
		}

		WarnInfoManager.getInstance().ShowWarnFram5(content,14);
	}
}
