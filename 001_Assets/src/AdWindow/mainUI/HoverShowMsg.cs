/*
 * Each OnHover call toggles the tooltip between this object's Msg text and empty.
 */
using UnityEngine;

public class HoverShowMsg : MonoBehaviour {
	private bool isShow = false;
	private GameObject msgbox;
	void OnHover () {
		if(!isShow) {
			MyTooltip.ShowTextAndIcon(GetComponent<Msg>().msg);
			isShow = true;
		}
		else {
			MyTooltip.ShowTextAndIcon(string.Empty);
			isShow = false;
		}
	}
}
