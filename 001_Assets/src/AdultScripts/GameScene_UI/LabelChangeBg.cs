/*
 * Marks the LabelChangeBg component on this same object as selected.
 */
using UnityEngine;

public class StWndBtn : MonoBehaviour {


	void LoadRoleLabel()
	{
		this.transform.GetComponent<LabelChangeBg>().setSelect(true);
	}
}
