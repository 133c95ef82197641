/*
 * Blinks the attached UISprite while OutlineManager's tip flag is set, stepping alpha by 0.1 per
 * frame up to 1 and back down to 0. When the flag is clear, it holds the sprite fully transparent
 * white.
 */
using UnityEngine;

public class MsgTipUpdate : MonoBehaviour {
	
	UISprite sprite;
	bool addAlpha=false;
	
	// Use this for initialization
	void Start () {
		sprite=gameObject.GetComponent<UISprite>();
	}
	
	
	void Update() {
		if(OutlineManager.getInstance().tip)
		{
		 if(sprite.color.a<=0)
		 {
			addAlpha=true;	
		 }
		 if(sprite.color.a>=1)
		 {
			addAlpha=false;	
		 }
		 flash(addAlpha);	
		}
		else
		{
			if(sprite.color.a!=0)
			{
				sprite.color = new Color(1,1,1,0);	
			}
		}
	}
	
	
	void flash(bool addAlpha)
	{
		Color color = sprite.color;
		if(addAlpha)
		{
			sprite.color=new Color(color.r,color.g,color.b,color.a+0.1f);
		}
		else
		{
			sprite.color=new Color(color.r,color.g,color.b,color.a-0.1f);
		}
	
	}
	
	
	
}
