// stand-in for NGUI 2.x UILabel: a text widget; its text is what the player's screen shows
using UnityEngine;

public class UILabel : UIWidget
{
	public Object font;
	public int lineWidth;
	string mText = "";

	public string text
	{
		get { return mText; }
		set { if (value != null) mText = value; }
	}
}
