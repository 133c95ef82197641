/*
 * Forwards the guild button click to BanghuiManager.ShowBanghuiUI.
 */
using UnityEngine;

public class Button_Banghui : MonoBehaviour {

	void BanghuiButtonClick()
	{
		BanghuiManager.getInstance().ShowBanghuiUI();
	}
}
