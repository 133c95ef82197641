/*
 * Click advances the NPC task dialogue a page, or destroys itself when no task is set, and steps
 * guide 1.
 */
using UnityEngine;

public class AdNpcTalk2 : MonoBehaviour {
	public int taskid = 0;
	int sort = 1;
	void OnClick(){
		if(taskid == 0){
			Destroy(transform.gameObject);
			return;
		}
		sort ++;
		NpcManager.getInstance().LoadNpcTalkText(taskid,sort);
		if(NewHandManager.mCurrGuideId == 1){
			NewHandManager.getInstance().NextGuideControl();
		}
	}
}
