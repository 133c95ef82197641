/*
 * Drives the offline-message popup. SetText adds one clickable label per sender into the Grid
 * child, then resizes the background and moves the grid and the ignore button to fit. Start clears
 * OutlineManager's tip flag, so the blinking hint stops once this panel exists. OnClickUI opens a
 * private chat with the first queued sender ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;                   //封内存
using System.Net.Sockets;

//聊天UI的类

public class PrivChatProUpdate : MonoBehaviour {
	
public UILabel textlabel;
public UISlicedSprite background;
	
private Vector3 mSize = Vector3.zero;
private Vector3 mSrcPos = Vector3.zero;
private int msgCount = 0;
private Transform gridobj;
private UIGrid grid;


void Start () {
	
	OutlineManager.getInstance().tip=false;
	gridobj = transform.FindChild("Grid");
	grid = gridobj.GetComponent<UIGrid>(); 
	
		
	
}
void Update () {
	if(transform.localPosition.y<mSrcPos.y-222){
		transform.Translate(0,0.02f,0);
	}
}

void OnClickUI () 
{
	string name=string.Empty;
	int sex=0;
	int grade=0;
	List<int> chatidlist=OutlineManager.getInstance().GetOutlineChatId();
	if(chatidlist.Count>0)
	{
		int tmpchatid=chatidlist[0];
		FriendManager.GetFrienNameGrade(tmpchatid,out name,out sex,out grade);		
		PrichatWndManager.getInstance().LoadPriChatWnd(name,tmpchatid,grade);
	}
}	

void OnClick () 
{
	if(transform.localPosition.y>mSrcPos.y){
		transform.Translate(0,-0.02f,0);
	}
}

public void SetText(Vector3 srcpos,string tooltipText, int msgCount,int friendId, bool bmove = true)
{
	// msgCount is the total number of senders, not this row's index, so with more than five
	// senders no row is added at all.
	if(msgCount > 5)
		return;
	
	if(!string.IsNullOrEmpty(tooltipText))
	{
		this.msgCount = msgCount;
		transform.FindChild("Bg").GetComponent<SiliaoMsgBgUpdate>().reDraw(msgCount*18);
		
		gridobj = transform.FindChild("Grid");
		// Each sender adds 18 units of height. With msgCount 3, the grid sits at y = -50 + 36 =
		// -14 and the background is stretched to 54.
		gridobj.transform.localPosition = new Vector3(42,-50+18*(msgCount-1),0);
		
		var t = transform.FindChild("UI_Ignore");
		t.localPosition = new Vector3(177.4f,-41.7f+18*(msgCount-1),-10);
		
		grid = gridobj.GetComponent<UIGrid>(); 
		
		GameObject dielabel=UIManager.AddUIPrefabObj("Grid","UI_DynamicLabel");
		dielabel.GetComponent<DynamicLabelUpdate>().mWndid=friendId;
		dielabel.transform.localScale = new Vector3(17,17,17);
		dielabel.transform.parent = gridobj; 
		dielabel.transform.localPosition = Vector3.zero;
		UILabel diet = dielabel.GetComponent<UILabel>();
		if(diet!=null)
		{
			 diet.text=tooltipText;	
		}
		
		if(background != null && bmove)
		{
			srcpos.x -= mSize.x/2f;
			transform.localPosition = srcpos;
			mSrcPos = srcpos;
		
		}
		return;
	}
}
}
