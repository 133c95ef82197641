/*
 * Click advances the current newbie guide one step and removes this object.
 */
using UnityEngine;

public class NewbieUpdate : MonoBehaviour {

	void OnClick(){
		NewHandManager.getInstance().NextGuideControl();
		Destroy(transform.gameObject);
	}
}
