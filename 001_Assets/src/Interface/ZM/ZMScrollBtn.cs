/*
 * Up or down arrow that scrolls the partner grid in steps. OnClick sets a target scroll value one
 * step away and starts the movement. Update then moves scrollValue by movespeed each frame until
 * it reaches the target or an end of the 0 to 1 range. CheckUpDown disables Up when the target is
 * at or below 0 and Down when it is at or above 1.
 */
using UnityEngine;

public class ZMScrollBtn : MonoBehaviour {
	
	public bool isUp;
	UIScrollBar scroll;
	static float tvalue = 0;
	int pre;
	GameObject btnDown,btnUp;
	
	float moveaimpos;
	bool bmove=false;
	float movespeed=0.008f;
	// Use this for initialization
	void Start () {
		
		scroll = transform.parent.FindChild("Scoll").GetComponent<UIScrollBar>();
		pre = ZMManager.getInstance().playerPre;

		tvalue = scroll.scrollValue;
		scroll.scrollValue = 0f;
		tvalue = 0f;
		btnDown = GameObject.Find("Down");
		btnUp = GameObject.Find("Up");
		// With fewer than 4 items, no arrow state is set at start.
		if(ZMManager.getInstance().ZmItemNum < 4){
		}else{
	        CheckUpDown();
		}
	}
	
	public void CheckUpDown()
    {
		if(scroll==null)
			return;
		GameObject btnDown,btnUp;
		btnDown = GameObject.Find("Down");
		btnUp = GameObject.Find("Up");
		btnDown.collider.enabled=true;
		btnDown.GetComponent<BtnChangeBg>().btndisable(false);
		btnUp.collider.enabled=true;
		btnUp.GetComponent<BtnChangeBg>().btndisable(false);
		
		// 检查一开始时的状态
		if(moveaimpos<=0.0f)
		{
			btnUp.collider.enabled = false;
			btnUp.GetComponent<BtnChangeBg>().btndisable(true);
		}
		btnDown.collider.enabled = true;
		btnDown.GetComponent<BtnChangeBg>().btndisable(false);
		
		if(moveaimpos>=1.0f)
		{
			btnDown.collider.enabled = false;
			btnDown.GetComponent<BtnChangeBg>().btndisable(true);
		
			btnUp.collider.enabled = true;
			btnUp.GetComponent<BtnChangeBg>().btndisable(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(scroll==null)
			return ;
		
		if(bmove)
		{
			if(isUp)
			{
				if(scroll.scrollValue>moveaimpos&&scroll.scrollValue>0.0f)
					scroll.scrollValue-=movespeed;
				else 
				{
					bmove=false;
				}
			}
			else
			{
				if(scroll.scrollValue<moveaimpos&&scroll.scrollValue<1.0f)
					scroll.scrollValue+=movespeed;
				else 
				{
					bmove=false;
				}
			}
		}
	}
	
	void OnClick()
	{
		GameObject gridtra = GameObject.Find("ZMGrid");
		int Num = gridtra.transform.GetChildCount();
		if(bmove)
			return;
		// A bar size near 1 means the content already fits, so clicks are ignored.
		if(scroll.barSize>0.999f)
			return;
		if(isUp)
        {
			// The step covers one item out of Num minus 3 scroll positions; for example, 7 grid
			// children give 1/4 = 0.25 per click.
			moveaimpos = scroll.scrollValue-1.0f/(Num-3);
        }
        else
        {
			moveaimpos = scroll.scrollValue+1.0f/(Num-3);
        }
		bmove=true;
        CheckUpDown();
	}
}
