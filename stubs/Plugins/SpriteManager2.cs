// stand-in for AnBSoft SpriteManager 2 SuperSprite / PackedSprite: plain components keeping animation name and colour (no frames drawn)
using UnityEngine;

public class SuperSprite : MonoBehaviour
{
	string mCurrAnim = "";
	bool mHidden;

	// 从头播放
	public void PlayAnim (string name) { mCurrAnim = name; }

	// 没在播这段时才播放
	public void DoAnim (string name)
	{
		if (mCurrAnim != name) PlayAnim(name);
	}

	public void Hide (bool tf) { mHidden = tf; }

	public string GetCurrAnimName () { return mCurrAnim; }

	public int GetCurrFrame () { return 0; }

	public int GetCountFrame () { return 0; }
}

public class PackedSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Camera RenderCamera;

	public void SetColor (Color c) { color = c; }
}
