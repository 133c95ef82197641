/*
 * When checked, the guild list is loaded through LoadAllSqlist; when cleared, page 1 of the guild
 * list is loaded. The state is then recorded in BanghuiManager.
 */
using UnityEngine;

public class CheckboxShenqin : MonoBehaviour {

	void OnActivate(bool isActive)
	{
		if (isActive) 
		{
			BanghuiManager.getInstance().LoadAllSqlist();
		}
		else
		{
			BanghuiManager.getInstance().LoadBanghuilist(1);
		}
		BanghuiManager.getInstance().checkboxSq = isActive;
	}
}
