/*
 * Highlights a guild event row while the pointer is over it by setting the alpha of its Itemback
 * panel to 1, and hides the highlight again with 0. Rows without that panel are ignored.
 */
using UnityEngine;

public class MyDynamicUpdate : MonoBehaviour {

	void OnHover (bool isover)
	{
		UIPanel mbackpanel = null;
		Transform backtran = gameObject.transform.FindChild ("Itemback");
		if (backtran != null) 
		{
			mbackpanel = backtran.gameObject.GetComponent<UIPanel>() ;
		}
		if (mbackpanel == null) 
		{
			return;
		}
		if (isover)
		{
			mbackpanel.alpha =1.0f;
		}
		else
		{
			mbackpanel.alpha = 0;
		}
	}
}
