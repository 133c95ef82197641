/*
 * One friend slot: clicking it stores friendId as the shared selection in XyFriendSelectUpdate,
 * and isSelect shows or hides its Back2 child as the highlight.
 */
using UnityEngine;

public class XyCgFriendBtnUpdate : MonoBehaviour {
	public int friendId;
	Transform SelectBg;
	public bool isSelect {set{
				if (value) {
					SelectBg.gameObject.SetActive (true);
				} else {
					SelectBg.gameObject.SetActive (false);
				}
		}}

	void Awake()
	{
		SelectBg = transform.FindChild ("Back2");
	}

	void Start () {
	
	}

	void Update () {
	
	}

	void OnClick()
	{
		XyFriendSelectUpdate.selectFriendId = friendId;
	}
}
