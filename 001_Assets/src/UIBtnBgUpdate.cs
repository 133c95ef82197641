/*
 * Shows one of up to four optional child sprites (EnableBg, DisableBg, PressBg, OverBg) to match
 * the button's state. Awake finds each sprite by child name and shows only the enabled one. The
 * press, hover, enable and disable callbacks then switch sprites, skipping any that were not
 * found. Press and hover do nothing when their own sprite is missing, and disabling does nothing
 * without DisableBg, so the button keeps its current look.
 */
using UnityEngine;
using LitJson;

public class UIBtnBgUpdate : MonoBehaviour
{


	UISlicedSprite EnableBg;//活动状态
	UISlicedSprite DisableBg;//禁用状态
	UISlicedSprite PressBg;//按下状态
	UISlicedSprite OverBg;//悬停状态

	void Awake()
	{
		Transform temp = transform.FindChild("EnableBg");
		// FindChild gives null when no child has the name; the implicit bool check then skips it
		// and the field stays null.
		if(temp)
			EnableBg = temp.GetComponent<UISlicedSprite>();

		temp = transform.FindChild("DisableBg");
		if(temp)
			DisableBg = temp.GetComponent<UISlicedSprite>();

		temp = transform.FindChild("PressBg");
		if(temp)
			PressBg = temp.GetComponent<UISlicedSprite>();
		
		temp = transform.FindChild("OverBg");
		if(temp)
			OverBg = temp.GetComponent<UISlicedSprite>();

		if(EnableBg!=null)
			EnableBg.gameObject.SetActive(true);
		if(DisableBg!=null)
			DisableBg.gameObject.SetActive(false);
		if(PressBg!=null)
			PressBg.gameObject.SetActive(false);
		if(OverBg!=null)
			OverBg.gameObject.SetActive(false);
	}


	void OnPress(bool isDown)
	{
		// Returning here keeps EnableBg visible on a button that has no press sprite.
		if(PressBg==null)
			return;

		if(isDown)
		{
			if(EnableBg!=null)
				EnableBg.gameObject.SetActive(false);
			if(PressBg!=null)
				PressBg.gameObject.SetActive(true);
			if(OverBg!=null)
				OverBg.gameObject.SetActive(false);
		}
		else
		{
			if(EnableBg!=null)
				EnableBg.gameObject.SetActive(true);
			if(PressBg!=null)
				PressBg.gameObject.SetActive(false);
			if(OverBg!=null)
				OverBg.gameObject.SetActive(false);
		}

	}

	void OnEnable()
	{
		// Unity calls this on each activation, so re-enabling always resets the button to the
		// enabled sprite.
		if(EnableBg!=null)
			EnableBg.gameObject.SetActive(true);
		if(DisableBg!=null)
			DisableBg.gameObject.SetActive(false);
		if(PressBg!=null)
			PressBg.gameObject.SetActive(false);
		if(OverBg!=null)
			OverBg.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		// Returning here leaves the current sprite showing when there is no disabled sprite.
		if(DisableBg==null)
			return;

		if(EnableBg!=null)
			EnableBg.gameObject.SetActive(false);
		if(DisableBg!=null)
			DisableBg.gameObject.SetActive(true);
		if(PressBg!=null)
			PressBg.gameObject.SetActive(false);
		if(OverBg!=null)
			OverBg.gameObject.SetActive(false);
	}


	/// <summary>
	/// Sent to all game objects when the mouse enters or exits the collider.
	/// </summary>
	void OnHover(bool isOver)
	{
		if(OverBg==null)
			return;

		if(isOver)
		{
			if(EnableBg!=null)
				EnableBg.gameObject.SetActive(false);
			if(DisableBg!=null)
				DisableBg.gameObject.SetActive(false);
			if(PressBg!=null)
				PressBg.gameObject.SetActive(false);
			if(OverBg!=null)
				OverBg.gameObject.SetActive(true);
		}
		else
		{
			if(EnableBg!=null)
				EnableBg.gameObject.SetActive(true);
			if(DisableBg!=null)
				DisableBg.gameObject.SetActive(false);
			if(PressBg!=null)
				PressBg.gameObject.SetActive(false);
			if(OverBg!=null)
				OverBg.gameObject.SetActive(false);
		}
	}
}
