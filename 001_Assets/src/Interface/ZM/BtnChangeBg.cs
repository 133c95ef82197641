/*
 * Gives a button four looks by toggling its child objects btnUp, btnDown, btnHover and btnDisable
 * in response to press, hover and enable changes, and it also supplies tooltip text. Awake caches
 * the children and leaves only btnUp showing. btndisable sets the enable flag, and while the
 * button is disabled, press, hover and click do nothing. Most toggles check the child for null
 * first, so a prefab may leave some states out.
 */
using UnityEngine;

public class BtnChangeBg : MonoBehaviour {
	
	/// <summary>
	/// Zero turns tooltips off. Values above 20 are read as an opening level plus an exchange cost,
	/// and values 1 to 5 pick a fixed or level-based message.
	/// </summary>
	public int tooltiptype=0;
	
	/// <summary>
	/// Id passed to the exchange cost lookup (tooltiptype above 20) or to the advancement level
	/// lookup (tooltiptype 5).
	/// </summary>
	public int bgid;
	
	Transform btnDown;
	Transform btnUp;
	Transform btnDisable;
	Transform btnHover;
	bool hide=false;
	bool enable = true;
	
	void Awake()
	{
		btnDown = transform.FindChild("btnDown");
		btnUp = transform.FindChild("btnUp");
		btnDisable = transform.FindChild("btnDisable");
		btnHover = transform.FindChild("btnHover");
		
		SetInitActiveState();
	}
	
	void OnTooltip(bool show)
	{
		if(tooltiptype==0)
			return;
		if(show)
		{
			string text = GetShowtext();
			MyTooltip.ShowDynamicText(text,string.Empty);
		}
		else
		{
			MyTooltip.ShowDynamicText(string.Empty,string.Empty);
		}
	}
	
	string GetShowtext()
	{
		string result=string.Empty;
		int jjlevel;
		// Example: tooltiptype 30 with the role at level 25 gives the level line followed by the
		// cost line; at level 30 or above, only the cost line is shown.
		if(tooltiptype>20)
		{
			if(tooltiptype>RoleManager.getInstance().GetMainRoleGrade())
				result+=tooltiptype+"级开启\n";
			result+="兑换需要"+BaGManager.getInstance().GetExchangeLinY(bgid)+"灵爻";
			
			return result;
		}
		// Any value from 1 to 20 that is not 1 to 5 falls through and returns an empty string.
		switch(tooltiptype)
		{
		case 1:
			result="仙缘8级时可与异性玩家结为仙侣";
			break;
		case 2:
			result="结义需仙缘7级";
			break;
		case 3:
			result="解除仙缘关系";
			break;
		case 4:
			result="晋阶材料不够 ";
			break;
		case 5:
			jjlevel=EquipManager.GetJJGradeNeed(bgid);
			result="晋阶需求等级为"+jjlevel+"级";
			break;
		}
		return result;
	}
	
	void OnPress(bool isPress)
	{
		if(!enable)
			return;
		if (isPress)
		{
			if(btnDown)
				btnDown.gameObject.SetActive(true);
			if(btnUp)
				btnUp.gameObject.SetActive(false);
			if(btnHover)
				btnHover.gameObject.SetActive(false);
		}
		else 
		{
			if(btnUp)
				btnUp.gameObject.SetActive(true);
			if(btnDown)
				btnDown.gameObject.SetActive(false);
			if(btnHover)
				btnHover.gameObject.SetActive(false);
		}
	}
	
	void OnClick()
	{
		if(!enable)
			return;		
	}
	
	public void btndisable(bool isDisable)
	{
		if(isDisable)
		{
			if(btnDisable)
				btnDisable.gameObject.SetActive(true);
			if(btnDown)
				btnDown.gameObject.SetActive(false);
			if(btnUp)
				btnUp.gameObject.SetActive(false);
			if(btnHover)
				btnHover.gameObject.SetActive(false);
			enable=false;
		}
		else
		{
			if(btnUp)
				btnUp.gameObject.SetActive(true);
			if(btnDisable)
				btnDisable.gameObject.SetActive(false);
			if(btnDown)
				btnDown.gameObject.SetActive(false);
			if(btnHover)
				btnHover.gameObject.SetActive(false);
			enable=true;
		}
	}
	
	void OnHover(bool isOver)
	{
		if(!enable)
			return;
		if (isOver)
		{
			if(btnHover)
			{
				btnHover.gameObject.SetActive(true);
				btnUp.gameObject.SetActive(false);
			}
		}
		else
		{
			// Leaving hover restores the idle look. Hiding btnDisable here leaves a disabled
			// button untouched, because a disabled button already returned above.
			if(btnUp)
				btnUp.gameObject.SetActive(true);
			if(btnDisable)
				btnDisable.gameObject.SetActive(false);
			if(btnDown)
				btnDown.gameObject.SetActive(false);
			if(btnHover)
				btnHover.gameObject.SetActive(false);
		}
	}
	
	void SetInitActiveState()
	{
		if(btnDisable)
			btnDisable.gameObject.SetActive(false);
		if(btnDown)
			btnDown.gameObject.SetActive(false);
		if(btnUp)
			btnUp.gameObject.SetActive(true);
		if(btnHover)
			btnHover.gameObject.SetActive(false);
	}
	
	public bool GetifActive()
	{
		return enable;
	}
}
