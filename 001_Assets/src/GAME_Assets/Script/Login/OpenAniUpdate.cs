/*
 * Plays the opening cutscene that precedes role creation. OpenAniUpdate downloads the open_ani
 * bundle and passes its text to TxtManager, and LoadAniFromtxt turns header/value rows into
 * entries of OpenAniTable. InitOpenAni spawns the Ad_OpenAni window, hides the login view and
 * calls AnalyLoadRes, which shows row playSort and advances it; a missing row destroys the window,
 * restores login and loads role creation. EventUpdate on that window runs the per-frame fades and
 * image motion. On mouse release it completes the running text or asks the manager for the next
 * row.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

//开场动画
 public class EventUpdate:MonoBehaviour 
 {
	/// <summary>
	/// One element waiting to fade in. Type 1 is a UILabel that also starts its typing effect, and
	/// type 2 is a UISprite. inittime is when the element was queued.
	/// </summary>
	struct DelayShowStru
	{
		public int type;			//标记是label 还是 sprite
		public float inittime;		//初始化时间
		public Transform showtrans;
	}
	private Transform IconTrans;
	//图片飞舞设置
	private Vector3 moveAim=Vector3.zero;
	private int moveSpeed=10;
	private bool ifmove=false;
	//景别设置
	private bool ifjb=false;
	private float initAlpha=0.5f;           //初始透明度
	private float addAlpha=0.01f;			//亮度改变值
	//自动跳过文本设置
	private Transform textObjTrans;
	//延迟显示设置
	List<DelayShowStru> delayShowList=new List<DelayShowStru>();
	/// <summary>
	/// Seconds an element waits after SetDelayShow before its alpha starts rising.
	/// </summary>
	private float delaytime=1;
	
	void Start()
   	{
		IconTrans=transform.FindChild("IconGround");
   	}
 	void Update ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			FinishShow();
		}
		if(ifmove)
		{
			ControlAniMove();
		}
		if(ifjb)
		{
			JbShow();	
		}
		ControlShow();
	}
	
	/// <summary>
	/// After the delay, each element gains addAlpha (0.01) per frame, so a fade from 0 takes about
	/// 100 frames; once alpha reaches 1 the element is dropped from the list.
	/// </summary>
	private void ControlShow()
	{
		for(int i=0;i<delayShowList.Count;i++)
		{
			DelayShowStru temp = delayShowList[i];
			if(Time.time-temp.inittime>=delaytime)
			{
				float talpha=0; 
				if(temp.type==1)
				{
					talpha=temp.showtrans.GetComponent<UILabel>().alpha;					
				}
				else if(temp.type==2)
				{
					talpha=temp.showtrans.GetComponent<UISprite>().alpha;
				}
				if(talpha>=1)
				{
					delayShowList.RemoveAt(i);
					// Breaking after RemoveAt keeps the loop from skipping the element that
					// shifted into index i; the remaining elements continue next frame.
					break;
				}
				if(temp.type==1)
				{
					temp.showtrans.GetComponent<UILabel>().alpha+=addAlpha;
					temp.showtrans.GetComponent<WriteTxtEffect>().StartUpdate();
				}
				else if(temp.type==2)
				{
					temp.showtrans.GetComponent<UISprite>().alpha+=addAlpha;
				}	
			}
		}
	}
	
	private void ControlAniMove()
	{
		// Stops once within moveSpeed (10) units of the target. Each step covers deltaTime*400
		// units, about 6.7 units per frame at 60 fps.
		if(Vector3.Distance(IconTrans.localPosition,moveAim)>moveSpeed)
		{
			Vector3 newpos = Vector3.MoveTowards(IconTrans.localPosition, moveAim, Time.deltaTime*moveSpeed*40);
            IconTrans.localPosition = newpos; 
		}
		else
		{
			ifmove=false;
		}
	}
	
	/// <summary>
	/// Fades the whole panel from initAlpha 0.5 up to 1 in steps of 0.01, which takes about 50
	/// frames.
	/// </summary>
	private void JbShow()
	{
		float initalpha=transform.GetComponent<UIPanel>().alpha;
		if(initalpha<1)
		{
			initalpha+=addAlpha;
			transform.GetComponent<UIPanel>().alpha=initalpha;
		}
		else
		{
			ifjb=false;
		}
		
	}
	
	private void FinishShow()
	{
		if(textObjTrans)
		{
			int temp=textObjTrans.GetComponent<WriteTxtEffect>().GetShowIfFin();
			// Return codes 1 and 2 complete the text and every queued fade at once; any other code
			// skips ahead to the next row.
			if(temp==2||temp==1)
			{
				textObjTrans.GetComponent<WriteTxtEffect>().ShowAllText();
				for(int i=0;i<delayShowList.Count;i++)
				{
					DelayShowStru temp2 = delayShowList[i];
					if(temp2.type==1)
					{
						temp2.showtrans.GetComponent<UILabel>().alpha=1;
					}
					else if(temp2.type==2)
					{
						temp2.showtrans.GetComponent<UISprite>().alpha=1;
					}
				}
				delayShowList.Clear();
			}
			else
			{
				OpenAniManger.getInstance().AnalyLoadRes();		//强制进入下一个展示
			}
		}
		
	}
	public void SetMoveAim(Vector3 aimpos)
	{
		moveAim=aimpos;
		ifmove=true;
	}
	
	public void SetJbShow()
	{
		transform.GetComponent<UIPanel>().alpha=initAlpha;
		ifjb=true;
	}
	
	public void SetDelayShow(int type,Transform objtrans)
	{
		DelayShowStru tmp;
		tmp.inittime=Time.time;
		tmp.showtrans=objtrans;
		tmp.type=type;
		delayShowList.Add(tmp);
	}
	
	public void SetShowTextObj(Transform objtrans)
	{
		textObjTrans=objtrans;
	}
}

//开场动画管理
public class OpenAniManger:MonoBehaviour
{
	private static OpenAniManger openAniMgr = new OpenAniManger();
	private GameObject openAniWndObj;
	/// <summary>
	/// Next OpenAniTable row to show. Rows must be numbered 1, 2, 3 and so on without gaps, because
	/// the first missing sort ends the cutscene.
	/// </summary>
	private int playSort=1;
	private Hashtable OpenAniTable=new Hashtable();				//存储整个开场表格
	private Transform loginTrans;								//登陆界面
	private Transform loginBackGround;							//登陆界面的背景
	#region 开场数据
	public struct OpenAniStru
	{
		public int sort;
		public int ani;
		public int pos;
		public int fight_number;
		public int fight_time;		//保留字段 暂时没用
		public string ani_image;
		public string talk;
		public string atals_image;
		public string image;
	}
	#endregion
	
	#region 图片移动数据
	/// <summary>
	/// Start and end points picked by SetInitAimPos; for example, liux starts at (-400,250) and
	/// flies to (-50,100).
	/// </summary>
	private Vector3[] moveAimPos=new Vector3[7]{
		new Vector3(-400,250,-2),
		new Vector3(500,0,-2),
		new Vector3(-50,100,-2),
		new Vector3(10,0,-2),
		new Vector3(70,0,-2),
		new Vector3(400,-200,-2),
		new Vector3(100,-50,-2)};
	#endregion
	
	#region 言语来源资料
	static Dictionary<string,int> mytalk_1 = new Dictionary<string, int>{{"再说咱们不认识啊",0},
		{"幻剑斜?",0},
		{"据说名声远播四海八荒,",0},
		{"我去找我师父",0},
		{"那么大的声音",0}};
	static Dictionary<string,int> roletalk_1 = new Dictionary<string, int>{{"没事，练练而已",0},
		{"你我刀兵相见",0},
		{"见过身手不凡",0},
		{"只怕是死于非命",0},
		{"那么好的睡眠",0}};
	
	static Dictionary<string,int> roletalk_2 = new Dictionary<string, int>{{"啊~~终于可以伸手当儿石啦。",0},
		{"终于离开石墨啦",0},
		{"结束练魔了？",0},
		{"武功大成出关了!",0},
		{"刚醒不久",0}};
	#endregion
	
	public static OpenAniManger getInstance()
    {
        return openAniMgr;
    }			//静态获取实例方法
	#region 基本开场数据分析
	/// <summary>
	/// Maps each column header to its field and ignores unknown headers. A row shorter than the
	/// header stops early, and a row whose sort already exists replaces the earlier entry. Literal
	/// \n sequences in talk become line breaks.
	/// </summary>
	public void LoadAniFromtxt(string[] headstr, string[] itemstr)
	{
		OpenAniStru info = new OpenAniStru();		
		for(int i=0;i<headstr.Length;++i)
		{
			if(i>=itemstr.Length)
				break;
			switch(headstr[i])
			{
			case "sort":
				info.sort = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "atals_image":
				info.atals_image = itemstr[i];
				break;
			case "image":
				info.image = itemstr[i];
				break;
			case "animation":
				info.ani = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "ani_image":
				info.ani_image = itemstr[i];
				break;
			case "pos":
				info.pos =  DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "talk":
				if(itemstr[i]!=string.Empty)
					info.talk = itemstr[i].Replace("\\n","\n");
				break;
			case "fight_number":
				info.fight_number = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "fight_time":
				info.fight_time = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			}			
		}
		// Keyed by sort as a boxed int, the same form GetOpenAniStru uses for lookup.
		OpenAniTable[info.sort]=info;
	}
	
	public void SetLoginPanelTrans()
	{
		GameObject temp_1=GameObject.Find("UI_Login_Andsrc");		
		loginTrans=temp_1.transform.FindChild("Camera/Anchor_Center/LoginPanel");
		loginBackGround=temp_1.transform.FindChild("Camera/Anchor_Center/LoginBackground");		
		loginTrans.gameObject.SetActive(false);
		loginBackGround.gameObject.SetActive(false);
	}
	
	public OpenAniStru GetOpenAniStru(int sort)
	{
		OpenAniStru temp = new OpenAniStru();
		// A missing sort yields a default struct whose sort is 0, which AnalyLoadRes treats as the
		// end of the cutscene.
		if(OpenAniTable[sort]!=null)
		{
			temp =(OpenAniStru)OpenAniTable[sort];
		}
		return temp;
	}
	#endregion	
	
	public void InitOpenAni()
	{
		if(openAniWndObj==null)
        {        			
        	openAniWndObj=UIManager.AddUIPrefabObj("Anchor_Center","Ad_OpenAni",string.Empty,true,string.Empty);
        }
		SetLoginPanelTrans();
		AnalyLoadRes();
	}
	
	//开场图开始
	public void AnalyLoadRes()
	{
		if(openAniWndObj==null)
		{
			return;
		}
		openAniWndObj.GetComponent<EventUpdate>().SetJbShow();						//开启渐变		
		OpenAniStru temp=GetOpenAniStru(playSort);
		// End of the sequence: tear down the window, show the login panel and background that
		// SetLoginPanelTrans hid, and hand over to role creation.
		if(temp.sort==0)
		{	
			GameObject.Destroy(openAniWndObj);
			openAniWndObj=null;
			loginTrans.gameObject.SetActive(true);
			loginBackGround.gameObject.SetActive(true);
			CreateRoleManager.getInstance().LoadCreateRole();
			return;
		}
		// Clears all three text labels and hides both text frames before this row picks its own.
		ClearWndTextData();
		Transform temptran=null;
		switch(temp.pos)					//文字区域设置
		{
		case 0:
			temptran=openAniWndObj.transform.FindChild("Label_Midd");
			ControlTextFrame();
			break;
		case 1:
			temptran=openAniWndObj.transform.FindChild("Label_Top");
			ControlTextFrame(true);
			break;
		case 2:
			temptran=openAniWndObj.transform.FindChild("Label_Bottom");
			ControlTextFrame(false,true);
			break;
		}
		if(temptran!=null)
		{
			// Middle text (pos 0) gets sound mode 2 and appears at once. Top and bottom text get
			// mode 1, start transparent and fade in through EventUpdate's delayed show.
			int soundactive=temp.pos==0?2:1;
			temptran.GetComponent<WriteTxtEffect>().SetShowText(string.Empty,temp.talk,soundactive);
			if(temp.pos!=0)
			{
				temptran.GetComponent<UILabel>().alpha=0;
				openAniWndObj.GetComponent<EventUpdate>().SetDelayShow(1,temptran);
			}
			openAniWndObj.GetComponent<EventUpdate>().SetShowTextObj(temptran);
		}
		
		Transform tempBack=openAniWndObj.transform.FindChild("BackImage");
		Transform atlasMask = openAniWndObj.transform.FindChild("MaskTexture");
		// With an empty atals_image the sprite keeps whatever atlas it already had, and
		// MaskTexture is shown.
		if(temp.atals_image!=string.Empty)
		{
			UIAtlas mytalas = AtlasManager.getInstance().GetResAtlasObj(temp.atals_image);
			tempBack.GetComponent<UISprite>().atlas=mytalas;
			atlasMask.gameObject.SetActive(false);
		}
		else
		{
			atlasMask.gameObject.SetActive(true);
		}
		
		// An empty image name is replaced by the sprite name "Null".
		string tempname = temp.image==string.Empty?"Null":temp.image;
		
		tempBack.GetComponent<UISprite>().spriteName=tempname;
		tempBack.localScale=new Vector3(960f,600f,1);
		
		tempBack=openAniWndObj.transform.FindChild("IconGround");
		tempname = temp.ani_image==string.Empty?"Null":temp.ani_image;
		tempBack.GetComponent<UISprite>().spriteName=tempname;
		// Only rows with a nonzero animation value fly. The scale is set either way, and for
		// role_0 the position is set as well.
		if(temp.ani!=0)
		{
			SetInitAimPos(tempBack,temp.ani_image);
		}
		SetInitScale(tempBack,temp.ani_image);
		
		// Advanced last, so a skip from FinishShow that calls AnalyLoadRes again gets the
		// following row.
		playSort++;		
	}	
	//清除字图数据
	private void ClearWndTextData()
	{
		Transform temptran=openAniWndObj.transform.FindChild("Label_Midd");
		temptran.GetComponent<WriteTxtEffect>().ClearText();
		
		temptran=openAniWndObj.transform.FindChild("Label_Top");
		temptran.GetComponent<WriteTxtEffect>().ClearText();
		
		temptran=openAniWndObj.transform.FindChild("Label_Bottom");
		temptran.GetComponent<WriteTxtEffect>().ClearText();
		ControlTextFrame();
	}
	//控制文本区域控件
	private void ControlTextFrame(bool topshow=false,bool bottshow=false)
	{
		if(openAniWndObj==null)
		{
			return;
		}
		Transform temptran=openAniWndObj.transform.FindChild("Textframe_Bottom");
		temptran.gameObject.SetActive(bottshow);
		// A frame that is shown starts transparent and is queued as a type 2 (sprite) fade.
		if(bottshow)
		{
			temptran.GetComponent<UISprite>().alpha=0;
			openAniWndObj.GetComponent<EventUpdate>().SetDelayShow(2,temptran);
		}
		temptran=openAniWndObj.transform.FindChild("Textframe_Top");
		temptran.gameObject.SetActive(topshow);
		if(topshow)
		{
			temptran.GetComponent<UISprite>().alpha=0;
			openAniWndObj.GetComponent<EventUpdate>().SetDelayShow(2,temptran);
		}
		
	}
	
	//图片飞舞设置起始位置和终点			
	private void SetInitAimPos(Transform ptrans,string imagename)
	{
		switch(imagename)
		{
		case"liux":
			ptrans.localPosition=moveAimPos[0];
			openAniWndObj.GetComponent<EventUpdate>().SetMoveAim(moveAimPos[2]); 
			break;
		case"role_1":
			ptrans.localPosition=moveAimPos[1];
			openAniWndObj.GetComponent<EventUpdate>().SetMoveAim(moveAimPos[4]); 
			break;		
		case"role_ying":
			ptrans.localPosition=moveAimPos[5];
			openAniWndObj.GetComponent<EventUpdate>().SetMoveAim(moveAimPos[6]); 
			break;
		}		
	}
	
	//设置图片缩放
	private void SetInitScale(Transform ptrans,string imagename)
	{
		switch(imagename)
		{
		case"liux":
			ptrans.localScale=new Vector3(325f,230f,1); 
			break;
		case"role_1":		
			ptrans.localScale=new Vector3(388f,406f,1);		
			break;
		case"role_0":		
			ptrans.localScale=new Vector3(654f,480f,1);
			ptrans.localPosition=new Vector3(10,0,-2);
			break;
		case "role_ying":
			ptrans.localScale=new Vector3(176f,267f,1);	
			break;
		}
	}
}

//开场加载
 public class OpenAniUpdate:MonoBehaviour 
 {
	#region 文本资料来源
	static Dictionary<string,int> mytalk_1 = new Dictionary<string, int>{{"兄弟，干嘛呢",0},
		{"没事儿，刚起床",0},
		{"怎么才醒啊，真能睡",0},
		{"刚出完任务啊,睡眠不足睡眠不足",0},
		{"没办法,要赚取人民币买点装备啊",0}};
	#endregion
	
	#region 初始化
	private string pathname=string.Empty;
	private List<string> downBundleList = new List<string>();
	/// <summary>
	/// Bundle fetched at start; PlayOpenAni matches on this same name to parse it.
	/// </summary>
	private string openaniname="open_ani.unity3d";
	#endregion
	 
	void Start()
   	{
		downBundleList.Add(openaniname);
		pathname=LoadingManager.getInstance().GetWebResPath();
		StartCoroutine(DownLoadBundle(downBundleList[0]));
	}
	
	/// <summary>
	/// Downloads the file from the web resource path only if LoadingManager does not already have
	/// it, and stores it on success. It then calls PlayOpenAni whether or not the download
	/// succeeded.
	/// </summary>
	private IEnumerator DownLoadBundle(string filename)
	{
		if(!LoadingManager.getInstance().JudgeifExist(filename))			//获取到表格开始下载表格
		{
			string fullfilename = pathname+filename;
			WWW www = new WWW(fullfilename);				//www下载表格
			yield return www;
			if(www.error == null)
			{
				LoadingManager.getInstance().SaveDownLoaddata(5,filename,www);
			}
		}
		PlayOpenAni(filename);
	}
	
	private void PlayOpenAni(string filename)
	{
		// The finished file is removed from the queue before the next download starts, so files
		// are fetched one at a time in list order.
		downBundleList.RemoveAt(0);
		if(downBundleList.Count>0)
		{
			StartCoroutine(DownLoadBundle(downBundleList[0]));
		}
		//获取到表格资料
		object tempObj = LoadingManager.getInstance().GetResObj(filename);
		switch(filename)
		{
		case "open_ani.unity3d":
			if(tempObj!=null)
			{
				// Parses a copy of the bundled text asset under the name open_ani.unity3d.
				TextAsset mytetAsset= (TextAsset)(TextAsset)UnityEngine.Object.Instantiate((TextAsset)tempObj);
				TxtManager.getInstance().ReadTxtAsset(openaniname,mytetAsset.text);
			}
			break;
		case "9000024.unity3d":
			break;
		}
	}
	
	private bool getifPlay()
	{
		string savepath=LoadingManager.getInstance().GetSaveResPath();
		return LocalResManager.getInstance().JudgeFileExist(savepath+"updatefile.txt");
	}
	
}
