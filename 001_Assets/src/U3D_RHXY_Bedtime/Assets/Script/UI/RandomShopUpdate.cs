/*
 * Runs the spin animation of a random shop refresh. StartSb checks cost and unbought goods, and
 * SbEvent sends request 576 and arms the spin. Update then calls ControlAllItemMove every frame
 * while bstartsb is set. Three columns (RandomItem1/4, 2/5, 3/6) slide down and wrap to the top
 * with a random icon, then stop at staggered times on their result item. When the right column
 * stops, stopShuabao decides whether the refresh button comes back.
 */
using UnityEngine;

public class RandomShopUpdate : AllWndEvent 
{	
	private Transform rpWndTrans;
	private Transform sbButtonTrans;
	//左行商品信息
	private ItemUpdate[] items;
	
	/// <summary>
	/// Static, so shared by all instances; while true, Update keeps moving the columns.
	/// </summary>
	public static bool bstartsb=false;
	private float mstartspeed=-0.03F;//抽宝开始时的移动速度
	private float mstopspeed=-0.003F;//抽宝结束时的移动速度
	
	/// <summary>
	/// Items travel between 98 and -66, a span of 164 units, and a stopping item is snapped to 16.
	/// </summary>
	private float topposy=98;//定义移动之前的初始位置
	private float minposy=-66;//定义移动的最小位置
	private float middlepos=16;//定义停住的时候在显示框内的位置
	
	private float lmovespeed;
	private float mmovespeed;
	private float rmovespeed;
	
	private float starttime;
	private int movetime=2;
	
	/// <summary>
	/// Speed lost by every column each frame; together with the counts in init it sets both
	/// starting speed and stopping time.
	/// </summary>
	private float a=0.1f;//加速度
	private float count1=10;
	private float count2=15;
	private float count3=20;
	
	private float v1;//第一个控件的移动速度
	private float v2;
	private float v3;
	
	private bool leftstop;
	private bool middstop;
	private bool rightstop;

	public bool start;
	private static int debug=0;
	
	// Use this for initialization
	void Start () {
		Transform itemsTrans = transform.FindChild("Item");
		sbButtonTrans=itemsTrans.FindChild("Button_Refresh");
		rpWndTrans=transform.FindChild("RandomWnd");

		items = transform.FindChild("Item").GetComponentsInChildren<ItemUpdate>();
	}
	void test()
	{
		bstartsb=true;
		start=false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(bstartsb)
		{
			ControlAllItemMove();
		}
	}
	//初始化移动运行的数据
	private void init()
	{
		Transform itemsTrans = transform.FindChild("Item");
		// Clears the price labels of Item4 to Item6 so no old price shows during the spin.
		for(int i=4;i<7;i++)//初始化抽宝的价格文字
		{
			itemsTrans.FindChild("Item"+i+"/price").GetComponent<UILabel>().text=string.Empty;
		}
		// Larger counts stop later. Since a column stops after about v/a frames, these give
		// roughly 172, 222 and 263 frames, so left stops first and right last.
		count1=9;//行数   9  15 21
		count2=15;
		count3=21;
		leftstop=false;
		middstop=false;
		rightstop=false;
		// v = sqrt(2·a·d·n) lets a column decelerating by a each frame cover n spans of d=164. For
		// n=9 that is sqrt(295.2), about 17.2 units per frame.
		v1=Mathf.Sqrt(count1*(topposy-minposy)*2*a);//计算初始速度
		v2=Mathf.Sqrt(count2*(topposy-minposy)*2*a);
		v3=Mathf.Sqrt(count3*(topposy-minposy)*2*a);
		// Each of a column's two items decrements the count when it wraps, and both move the same
		// distance, so 9 spans give about 18 wraps.
		count1*=2;//计算出总共移动的次数
		count2*=2;
		count3*=2;
	}
	//控制三行商品的移动
	private void ControlAllItemMove()
	{
		bool f=false;
		for(int i=1;i<7;i+=3)//移动左边一行的商品
		{
			if(!leftstop)
			{
				Transform tf=rpWndTrans.FindChild("RandomItem"+i);
				tf.localPosition-=new Vector3(0,v1,0);

				if(count1<=0)//当次数达到指定次数时把物品移动到显示的位置  在执行下面判断移动的代码 形成在一个范围以内移动的效果
				{
					Vector3 topos=tf.localPosition;
					// The first item to pass below 16 after the wraps run out triggers the stop.
					// Item 4 is put at 16 and item 1 at 98, so item 4 is always the one left in
					// view.
					if(topos.y<middlepos)
					{
						tf.localPosition=new Vector3(topos.x,middlepos,topos.z);
						rpWndTrans.FindChild("RandomItem"+(4)).transform.localPosition=new Vector3(topos.x,middlepos,topos.z);
						rpWndTrans.FindChild("RandomItem"+(1)).transform.localPosition=new Vector3(topos.x,topposy,topos.z);
						leftstop=true;
						SetShuaBaoGoodInfo(4);
					}
				}
				if(tf.localPosition.y<minposy)//判断物体是不是运行到底部了 是的话就把他移动到上面
				{
					tf.localPosition+=new Vector3(0,topposy-minposy,0);
					RandomIcon(tf);//切换一种图片
					count1--;
					// From the last wraps on, item 4 gets the icon of goods slot 0 instead of a
					// random one, so the final face matches the result.
					if(count1<=1)
					{
						int itemid=0;
						int itemnum=0;
						RandomShopManager.getInstance().GetShuabaoGoods(0,ref itemid,ref itemnum);
						rpWndTrans.FindChild("RandomItem"+(4)).GetComponent<UISprite>().spriteName=IconManager.getInstance().GetbagIconName(itemid);
					}
				}
			}
		}
		for(int i=2;i<7;i+=3) //移动中间的一行商品
		{
			if(!middstop)
			{
				Transform tf=rpWndTrans.FindChild("RandomItem"+i);
				tf.localPosition-=new Vector3(0,v2,0);
				if(count2<=0)
				{
					Vector3 topos=tf.localPosition;
					if(topos.y<middlepos)
					{
						tf.localPosition=new Vector3(topos.x,middlepos,topos.z);
						rpWndTrans.FindChild("RandomItem"+(5)).transform.localPosition=new Vector3(topos.x,middlepos,topos.z);
						rpWndTrans.FindChild("RandomItem"+(2)).transform.localPosition=new Vector3(topos.x,topposy,topos.z);
						middstop=true;
						SetShuaBaoGoodInfo(5);
					}
				}
				if(tf.localPosition.y<minposy)
				{
					tf.localPosition+=new Vector3(0,topposy-minposy,0);
					RandomIcon(tf);
					count2--;
					if(count2<=1)
					{
						int itemid=0;
						int itemnum=0;
						RandomShopManager.getInstance().GetShuabaoGoods(1,ref itemid,ref itemnum);
						rpWndTrans.FindChild("RandomItem"+(5)).GetComponent<UISprite>().spriteName=IconManager.getInstance().GetbagIconName(itemid);
					}
				}
			}
		}
		for(int i=3;i<7;i+=3)// 移动右边一行的商品
		{
			if(!rightstop)
			{
				Transform tf=rpWndTrans.FindChild("RandomItem"+i);
				tf.localPosition-=new Vector3(0,v3,0);
				if(count3<=0)
				{
					Vector3 topos=tf.localPosition;
					if(topos.y<middlepos)
					{
						tf.localPosition=new Vector3(topos.x,middlepos,topos.z);
						rpWndTrans.FindChild("RandomItem"+(6)).transform.localPosition=new Vector3(topos.x,middlepos,topos.z);
						rpWndTrans.FindChild("RandomItem"+(3)).transform.localPosition=new Vector3(topos.x,topposy,topos.z);
						rightstop=true;
						SetShuaBaoGoodInfo(6);
					}
				}
				if(tf.localPosition.y<minposy)
				{
					tf.localPosition+=new Vector3(0,topposy-minposy,0);
					RandomIcon(tf);
					count3--;
					if(count3<=1)	
					{
						int itemid=0;
						int itemnum=0;
						RandomShopManager.getInstance().GetShuabaoGoods(2,ref itemid,ref itemnum);
						rpWndTrans.FindChild("RandomItem"+(6)).GetComponent<UISprite>().spriteName=IconManager.getInstance().GetbagIconName(itemid);
					}
				}
				// Runs right after the right column snaps. Later checks see rightstop already set,
				// so stopShuabao runs once per spin by either path.
				if(rightstop)
				{
					stopShuabao();
				}
			}
		}	
		// A column whose speed reaches 0 stops even with wraps left. For the right column,
		// stopShuabao is then called here.
		v1-=a;
		v2-=a;
		v3-=a;
		leftstop=leftstop||v1<=0;
		middstop=middstop||v2<=0;
		if(!rightstop&&v3<=0)
		{
			rightstop=true;
			stopShuabao();
		}
	}
	//抽宝结束后的处理
	private void stopShuabao()
	{
			// Only when GetSbNumlimit returns false does it show the tip and re-enable the refresh
			// button under mRShopObj. Otherwise the button stays disabled from SbEvent.
			if(!RandomShopManager.getInstance().GetSbNumlimit())//没有达到三次，可以一直刷
			{
				RandomShopManager.getInstance().ControlLgTishi(true);//创建龙哥提示
				sbButtonTrans=RandomShopManager.getInstance().mRShopObj.transform.FindChild("Button_Refresh");
				sbButtonTrans.GetComponent<AdButtonUpdate>().SetActiveState(true);//将刷宝按钮设置为可用
			}
	}
	//切换图片
	private void RandomIcon(Transform objtrans)
	{
		objtrans.GetComponent<UISlicedSprite>().spriteName=ItemManager.GetRandomName();
	}
	//改变物体的初始位置
	private void ChangeStartPos(Transform objtrans,float ypos)
	{
		Vector3 pos=objtrans.localPosition;
		objtrans.localPosition=new Vector3(pos.x,ypos,pos.z);
	}
	/// <summary>
	/// Restores the resting layout of the column starting at pos: pos 2 moves RandomItem2 to 98 and
	/// RandomItem5 to 16.
	/// </summary>
	private void ControlDefaultPos(int pos)
	{
		int count=1;
		for(int i=pos;i<7;i+=3)
		{
			Transform tf=rpWndTrans.FindChild("RandomItem"+i);
			Vector3 vv=tf.localPosition;
			if(count==1){ tf.localPosition=new Vector3(vv.x,topposy,vv.z);}
			else if(count==2){ tf.localPosition=new Vector3(vv.x,16,vv.z);}
			count++;
		}
	}
	//开始刷宝按钮事件
	private void StartSb()
	{
		int sbnum=RandomShopManager.getInstance().GetCurrSbNum();//龙哥提示信息框产生之前刷宝的次数
		if(sbnum>=3)//如果刷宝次数已经达到了次数，则继续刷宝需要弹出提示
		{
			// From the fourth refresh on, the cost is paid. With too little currency a warning
			// shows; otherwise only a confirm prompt is raised here.
			int yb=GetSbyuanbaoNum(sbnum+1);
			if(yb>RoleManager.getInstance().GetYuanBaoNum())
			{
				WarnInfoManager.getInstance().ShowWarnInfo("元宝不够!",4);
				return;
			}
			string str="是否花费"+yb+"元宝刷宝?";
			WarnInfoManager.getInstance().ShowWarnFram5(str,9,string.Empty,1,0,string.Empty,0);
		}
		else
		{
			// Under three refreshes, any still-active Item4 to Item6 raises a confirm prompt
			// first; the refresh runs at once only when none is active.
			if(canBuy()){
				WarnInfoManager.getInstance().ShowWarnFram5("确定放弃未购买商品？",28,string.Empty,0,0,string.Empty,0);
				return;
			}
			SbEvent();
		}
	}

	private bool canBuy(){
		Transform itemsTrans = transform.FindChild("Item");
		for(int i=4;i<7;i++)
		{
			bool canbuy=itemsTrans.FindChild("Item"+i).GetComponent<AdButtonUpdate>().activeState;//判断是不是还有可卖的商品
			if(canbuy)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Clears item ids, sends request 576, disables the refresh button and resets shop state. It
	/// then arms the spin, with init setting the speeds and counts the next Update reads.
	/// </summary>
	public void SbEvent()
	{
		foreach(ItemUpdate item in items)
		{
			item.itemid=0;
		}
		SocketSend.SendDataToServer("d%d",new object[]{576,1});
		sbButtonTrans=RandomShopManager.getInstance().mRShopObj.transform.FindChild("Button_Refresh");
		sbButtonTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
		RandomShopManager.getInstance().mStartSb=true;//设置可以刷宝
		RandomShopManager.getInstance().SbInitItemData();
		RandomShopManager.getInstance().ControlLgTishi(false);
		bstartsb=true;//开始刷宝运动
		starttime=Time.time;
		leftstop=false;//开始刷宝移动
		middstop=false;
		rightstop=false;
		lmovespeed=mstartspeed;
		mmovespeed=mstartspeed;
		rmovespeed=mstartspeed;
		init();//初始化刷宝的初始数据
	}

	private void SetShuaBaoGoodInfo(int itempos)
	{
		RandomShopManager.getInstance().ChangeSingleItem(itempos,false);
	}
	//获得刷宝需要的元宝
	private int GetSbyuanbaoNum(int sbnum)
	{
		// 2 raised to the refresh number: the 4th refresh costs 16 and the 5th costs 32.
		int ybNum=(int)Mathf.Pow(2f,sbnum);
		return ybNum;
	}
}
