/*
 * Buff button handlers, each passing its slot number, 1 to 3, to SendBufferNum for the star check.
 */
using UnityEngine;

public class AdItem_Trail_Buff : AllWndEvent {

	// Use this for initialization
	void Start () {
	}
	void Update () {
	
	}

	void AddFirstBuff(){
		DevilTrialManager.getInstance().SendBufferNum(1);
	}
	void AddSecondBuff(){
		DevilTrialManager.getInstance().SendBufferNum(2);
	}
	void AddThirdBuff(){
		DevilTrialManager.getInstance().SendBufferNum(3);
	}

}
