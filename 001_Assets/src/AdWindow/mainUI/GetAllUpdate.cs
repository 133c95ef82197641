/*
 * Claims every eligible reward through MsgManager.GetAll when clicked.
 */
using UnityEngine;

public class GetAllUpdate : MonoBehaviour {
	void OnClick() {
		MsgManager.GetAll();
	}
}
