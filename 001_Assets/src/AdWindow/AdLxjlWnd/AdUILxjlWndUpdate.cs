/*
 * Reward window whose two handlers pick RewardView.type 0 or 1 before loading the reward list.
 */
using UnityEngine;

public class AdUILxjlWndUpdate : AllWndEvent {
	// Use this for initialization
	void Start () {
		cWndId = 131;
	}

	void loadLqjl(){
		// MsgManager.CheckGetAll only updates its button when type is 0.
		RewardView.type = 0;
		RewardView.loadJLWnd();
	}
	void loadLxjl(){
		RewardView.type = 1;
		RewardView.loadJLWnd();
	}
}
