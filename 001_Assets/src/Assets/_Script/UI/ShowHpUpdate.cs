/*
 * Shows the main role's physical power over 50 in the child Text label while hovered, and clears
 * it otherwise.
 */
using UnityEngine;

public class ShowHpUpdate : MonoBehaviour
{
	Transform HpLabel;
	UILabel hp;
	
	void Start ()
	{
		HpLabel = transform.FindChild ("Text");
		hp = HpLabel.GetComponent<UILabel> ();
		hp.text = "";
	}

	void OnHover (bool isOver)
	{
		if (isOver)
		{
			hp.text = RoleManager.getInstance().MainRolePhyPower + "/50";
		}else{
			hp.text = "";
		}
	}
}
