/*
 * Drives one task row through its btnDown and btnUp children. Awake hides btnDown,
 * SetMemberState(true) swaps to the down look, and ChoiceTaskEvent passes the window's current
 * tab, buttontype and taskid to TaskManager.
 */
using UnityEngine;

public class TaskMemberUpdate : MonoBehaviour 
{
	public int taskid = 0;
	public int buttontype = 0;

	Transform btnDown;
	Transform btnUp;
	void Awake()
	{
		btnDown = transform.FindChild("btnDown");
		btnUp = transform.FindChild("btnUp");
		if(btnDown)
		{
			btnDown.gameObject.SetActive(false);
		}
	}

	void ChoiceTaskEvent()
	{
		TaskManager.getInstance().ChangeTaskTypeShow(TaskWndUpdate.currshow, buttontype, taskid);
	}
	/// <summary>
	/// Sets the state of the member.
	/// </summary>
	/// <param name="state">If set to <c>true</c> means down.</param>
	public void SetMemberState(bool state)
	{
		if(state)
		{
			if(btnDown){btnDown.gameObject.SetActive(true);}
			if(btnUp){btnUp.gameObject.SetActive(false);}
		}
		else
		{
			if(btnUp){btnUp.gameObject.SetActive(true);}
			if(btnDown){btnDown.gameObject.SetActive(false);}
		}
	}
}
