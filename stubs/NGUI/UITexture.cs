// stand-in for NGUI 2.x UITexture: a widget drawing a whole texture
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
