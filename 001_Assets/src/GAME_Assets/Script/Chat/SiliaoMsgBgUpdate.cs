/*
 * reDraw stretches the middle piece Bg2 to the given height and places Bg1 that height above it.
 * It looks up the children itself if Start has not yet run.
 */
using UnityEngine;

public class SiliaoMsgBgUpdate : MonoBehaviour {
	
	private Transform bg1;
	private Transform bg2;
	private Transform bg3;
	
	private float count;
	// Use this for initialization
	void Start () {
		bg1 = transform.FindChild("Bg1");
		bg2 = transform.FindChild("Bg2");
		bg3 = transform.FindChild("Bg3");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void reDraw(float count)
	{
		if(bg1==null||bg2==null||bg3==null)
		{
			bg1 = transform.FindChild("Bg1");
			bg2 = transform.FindChild("Bg2");
			bg3 = transform.FindChild("Bg3");
		}
		bg2.localScale = new Vector3(190,count,1);
		bg1.localPosition = new Vector3(0, bg2.localPosition.y+count, 0);
	}
}
