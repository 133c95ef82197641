/*
 * On Start, checks VIP value 7 for the current level: above 0 shows the gold advance button beside
 * the shifted normal one, otherwise it is hidden. This runs only once per object.
 */
using UnityEngine;

public class EquipJJUpt : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SetBtnPos();
	}

	void SetBtnPos()
	{
		int currvip = VipManager.getInstance().currLevel;
		bool jinjiPrivacy = VipManager.getInstance().GetVipValue(currvip,7) > 0;
		if(jinjiPrivacy == true)
		{
			transform.FindChild("Button_JJ").localPosition = new Vector3(141.2024f, -200.82f,-1);
			transform.FindChild("Button_YBJJ").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("Button_JJ").localPosition = new Vector3(225.67f, -200.82f,-1);
			transform.FindChild("Button_YBJJ").gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
