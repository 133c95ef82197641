/*
 * Sets the attached LabelChangeBg to its selected state through LoadRoleLabel.
 */
using UnityEngine;

public class PyWndBtn : MonoBehaviour {

		//设置选择
	private void LoadRoleLabel()
	{
		transform.GetComponent<LabelChangeBg>().setSelect(true);
		
	}
}
