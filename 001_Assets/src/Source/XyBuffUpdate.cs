/*
 * An icon whose tooltip shows a percentage for type 0 or 1, using the value and sprite set by
 * SetValue; hiding the tooltip clears its text, and other types show nothing.
 */
using UnityEngine;

public class XyBuffUpdate : MonoBehaviour {

	public int type;//0经验 1声望
	private int BuffValue;
	void Start () {
	
	}

	void Update () {
	
	}

	void OnTooltip(bool show)
	{
		if (show) {
			switch (type) {
			case 0:
				MyTooltip.ShowDynamicText("缁勯槦闂?叧缁忛獙鍊魂"+ BuffValue + "%",string.Empty);
				break;
			case 1:
				MyTooltip.ShowDynamicText("缁勯槦闂?叧澹版湜鍊魂" + BuffValue + "%",string.Empty);
				break;
			}
		}else{
			MyTooltip.ShowDynamicText(string.Empty,string.Empty);
		}
	}

	public void SetValue(int buffValue, string buffIconName)
	{
		BuffValue = buffValue;
		GetComponent<UISprite> ().spriteName = buffIconName;
	}
}
