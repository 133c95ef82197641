/*
 * Opens the bag window on click, then advances the beginner guide when this button is its current
 * target.
 */
using UnityEngine;

public class Button_Bag : MonoBehaviour {

	void BagButtonClick(){
		BagManager.getInstance().LoadBagWnd();

		//指引操作
		if (NewHandManager.getInstance().JudgeifGuideObj(this.transform)) {
			NewHandManager.getInstance().NextGuideControl();		
		}
	}
}
