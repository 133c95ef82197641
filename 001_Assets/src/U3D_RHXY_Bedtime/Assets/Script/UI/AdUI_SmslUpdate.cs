/*
 * Tab handlers that switch the trial window between two views. Each stores its type in currWndType
 * and the manager's mCurrType, then reloads; clicking the tab already shown returns early.
 */
using UnityEngine;

public class AdUI_SmslUpdate : AllWndEvent 
{
	public static int currWndType=0;
	public static GameObject currWndObj;
	
	// Use this for initialization
	void Start () 
	{
		cWndId=144;
	}
	
	void loadSMSL()
	{
		cWndId=144;
		if(currWndType==1)
		{
			return;
		}
		currWndType=1;
		DevilTrialManager.getInstance().mCurrType=currWndType;
		DevilTrialManager.getInstance().LoadAditemUI();
	}
	void loadSLPH()
	{
		cWndId=145;
		if(currWndType==2)
		{
			return;
		}
		currWndType=2;
		DevilTrialManager.getInstance().mCurrType=currWndType;
		DevilTrialManager.getInstance().LoadAditemUI();
	}

}
