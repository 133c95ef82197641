/*
 * Handles the application review window's buttons. Approve all and reject all call
 * BhSqManager.ControlAllSq with 0 or 1. The page buttons keep a local page number between 1 and
 * GetSqlogSumPage and reload that page.
 */
using UnityEngine;

public class MyExamineUpdate : MonoBehaviour {
	private int currpage = 1;

	void AgreeAllShenQin()
	{
		BhSqManager.getInstance().ControlAllSq(0);
	}
	void CannelAllShenQin()
	{
		BhSqManager.getInstance().ControlAllSq(1);
	}
	void ShenQinLastPage()
	{
		if (currpage > 1) 
		{
			currpage --;
			BhSqManager.getInstance().LoadSqloglist(currpage);
		}
	}
	void ShenQinNextPage()
	{
		int allpage = BhSqManager.getInstance().GetSqlogSumPage();
		if (currpage < allpage) 
		{
			currpage ++;
			BhSqManager.getInstance().LoadSqloglist(currpage);
		}
	}
}
