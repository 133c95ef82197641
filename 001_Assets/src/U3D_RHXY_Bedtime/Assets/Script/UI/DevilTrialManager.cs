/*
 * Holds one snapshot of trial progress and draws it into NGUI windows. It also opens a buff-choice
 * panel on every third round, manages an optional friend-assist picker, and sends battle and buff
 * requests to the server. OpenSmslUI opens or closes the main window. On opening it triggers a tab
 * button chosen by AdUI_SmslUpdate.currWndType, then LoadAditemUI loads the list selected by
 * mCurrType. SaveTrialInfo writes the shared tztrialStru, which the label, buff and threshold
 * methods all read. bufferobj is created in loadSMSL and destroyed once a buff request is sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class DevilTrialManager : MonoBehaviour 
{
    public GameObject SMMainWndObj;
	public GameObject pWndObj;
	private GameObject bufferobj;
	public int CheckpointsNum;
	private GameObject xzXyHyObj;
	private GameObject check;
	public bool isHY;
	/// <summary>
	/// Starts with every field at zero and changes only through SaveTrialInfo; every display and
	/// threshold check below reads this copy.
	/// </summary>
	private TZTrialStru tztrialStru = default(TZTrialStru);
	/// <summary>
	/// LoadAditemUI uses this value: 1 loads this manager's list, 2 delegates to TrialsTopManager,
	/// and any other value loads nothing.
	/// </summary>
	public int mCurrType=1;

   public int srcSceneid { get; set; }

   //为刷宝体验抽取
   private static Hashtable mSlphInfo=new Hashtable();
   private static Hashtable mSlphInfoName=new Hashtable();
   /// <summary>
   /// Created once by the static initializer and shared by every getInstance caller, separately
   /// from any instance Unity attaches to a scene object.
   /// </summary>
   private static DevilTrialManager SmslMgr=new DevilTrialManager();
   public static DevilTrialManager getInstance()
	{
		return SmslMgr;
	}	
	
	// Use this for initialization
	void Awake () 
	{

	}
   /// <summary>
   /// 保存试炼信息
   /// </summary>
	public void SaveTrialInfo(int challengesNum, int friendAssistNum, int ChallengeStatus, int TrialsStages, int maxRound, int CurrentRound, 
	                          int totalStarsNum, int currentStarsNum, int currentXL, int currentGJ, int currentFY, int onebuffer, int twobuffer, 
	                          int threebuffer)
	{
		{
			// Only copies values; userid is never assigned here and no label is refreshed, so
			// UpdateSMSLInfo must run afterwards for the window to show the new data.
			tztrialStru.challengesNum = challengesNum;
			tztrialStru.friendAssistNum = friendAssistNum;
			tztrialStru.ChallengeStatus = ChallengeStatus;
			tztrialStru.TrialsStages = TrialsStages;
			tztrialStru.maxRound = maxRound;
			tztrialStru.CurrentRound = CurrentRound;
			tztrialStru.totalStarsNum = totalStarsNum;
			tztrialStru.currentStarsNum = currentStarsNum;
			tztrialStru.currentXL = currentXL;
			tztrialStru.currentGJ = currentGJ;
			tztrialStru.currentFY = currentFY;
			tztrialStru.onebuffer = onebuffer;
			tztrialStru.twobuffer = twobuffer;
			tztrialStru.threebuffer = threebuffer;
		}
	}

	public void ClickSaveBtn()
    {
	    // Values other than 1 or 2 fall through, so no tab button is triggered.
	    switch(AdUI_SmslUpdate.currWndType)
		{
            case 1:
					//打开刷宝体验界面
			SMMainWndObj.transform.FindChild("Buttons/Button_Smsl").GetComponent<AdButtonUpdate>().InitButEvent();
		break;
            case 2:
					//打开排行界面
			SMMainWndObj.transform.FindChild("Buttons/Button_SmslBoard").GetComponent<AdButtonUpdate>().InitButEvent();
		break;
	    }
    }


    /// <summary>
   /// 点击打开副本界面
   /// </summary>
	public void OpenSmslUI()
	{
        // Acts as a toggle. Reading SMMainWndObj.name after Destroy still works because Unity
        // defers Object.Destroy to the end of the frame.
        if (SMMainWndObj != null)
        {
            //关闭主UI
            Destroy(SMMainWndObj);
            UIManager.DestroyCurrWnd(SMMainWndObj.name, true);
        }
        else
        {            
            SMMainWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Trail_list", "Button_Close",true,string.Empty);
            // Adds 300 to the prefab's own z position rather than replacing it.
            SMMainWndObj.transform.localPosition += new Vector3(0, 0, 300f);

            // The tab button is triggered first, then the list content for mCurrType is loaded
            // into the new window.
            ClickSaveBtn();
            LoadAditemUI();
        }
	}

	#region//

		public void loadSMSL()//刷宝体验/万妖列表
		{
			// Removes both this list and the TrialsTopManager list before creating a fresh one, so
			// only one list window exists at a time.
			if(pWndObj!=null||TrialsTopManager.getInstance().phWndObj!=null)
			{
				Destroy(pWndObj);
				Destroy(TrialsTopManager.getInstance().phWndObj);
			}
			pWndObj=UIManager.AddSinglePrefabObj("AdUI_Trail_list","AdItem_Trail");
			UpdateSMSLInfo();
            CheckpointsNum = tztrialStru.CurrentRound;
            // The buff panel appears on rounds that are positive multiples of 3. For example,
            // round 6 opens it, while round 0 and round 4 do not.
            if (CheckpointsNum % 3 == 0 && CheckpointsNum > 0)
            {
                bufferobj = UIManager.AddSinglePrefabObj("AdUI_Trail_list", "AdUI_Trail_Buff");
                bufferobj.transform.localPosition = new Vector3(0, 0, -200f);
                // i runs over 1..3 to match the Buff1..Buff3 children and the
                // onebuffer..threebuffer fields.
                for (int i = 1; i < 4; i++)
                {
                    Getbuffertype(i);
                }
            }
		}

		public void UpdateSMSLInfo()//刷新刷宝体验界面的显示
		{
			myInfo();
            Updatebuffer();
		}
    #endregion

	#region//更新显示

		public void myInfo()
		{
			if(pWndObj==null)
			{
                // 如果窗口被关闭了 则不进行更新处理
				return;
			}
			GameObject waterPrefab = pWndObj.transform.FindChild("Info/CurrChuangguan_1").gameObject;
			if(waterPrefab)//战斗场次
			{
				waterPrefab.GetComponent<UILabel>().text="第"+tztrialStru.CurrentRound+"关";
			}
			waterPrefab=pWndObj.transform.FindChild("Info/challengesNum_1").gameObject;
			if(waterPrefab)//挑战次数
			{
				waterPrefab.GetComponent<UILabel>().text=""+tztrialStru.challengesNum+"次";
			}
			waterPrefab=pWndObj.transform.FindChild("Info/currentStarsNum_1").gameObject;
			if(waterPrefab)//当前星数
			{
				waterPrefab.GetComponent<UILabel>().text=""+tztrialStru.currentStarsNum;
			}
			waterPrefab=pWndObj.transform.FindChild("Info/toAddbuff_1").gameObject;
			if(waterPrefab)
			{
				int tempNum =0;
				// Stars still needed to reach the next multiple of 3. For example, 7 stars gives
				// 3-1=2, and exactly 6 stars gives 3, not 0.
				tempNum=3-tztrialStru.currentStarsNum%3;
				waterPrefab.GetComponent<UILabel>().text=""+tempNum;
			}
			waterPrefab=pWndObj.transform.FindChild("Info/Residual_qingsuan_1").gameObject;
			if(waterPrefab)
			{
				int tempNum =0;
				// Same count toward the next multiple of 5. For example, 7 stars gives 5-2=3, and
				// 10 stars gives 5.
				tempNum=5-tztrialStru.currentStarsNum%5;
				waterPrefab.GetComponent<UILabel>().text=""+tempNum;
			}
		}

		public void Updatebuffer()
		{
			if(pWndObj==null)
			{
				return;
			}
			// Shows the attack, defence and health bonuses as percentages.
			GameObject waterPrefab = pWndObj.transform.FindChild("Buff_info/Text_gj").gameObject;
			if(waterPrefab)//攻击加成
			{
				waterPrefab.GetComponent<UILabel>().text=""+tztrialStru.currentGJ+"%";
			}
			waterPrefab=pWndObj.transform.FindChild("Buff_info/Text_fy").gameObject;
			if(waterPrefab)//防御加成
			{
				waterPrefab.GetComponent<UILabel>().text=""+tztrialStru.currentFY+"%";
			}
			waterPrefab=pWndObj.transform.FindChild("Buff_info/Text_xl").gameObject;
			if(waterPrefab)//血量加成
			{
				waterPrefab.GetComponent<UILabel>().text=""+tztrialStru.currentXL+"%";
			}
		}
		#endregion
	


	public void LoadAditemUI()
	{
		switch(mCurrType)
		{
			case 1:
				//刷宝体验界面
				loadSMSL();
			break;
	        case 2:
				//万妖塔界面
				TrialsTopManager.getInstance().loadSLPH();
			break;
		}
	}

	public void XzXyhyEvent()
	{
		// Toggles the friend picker: an existing one is closed, otherwise a new one is created 100
		// units nearer in z.
		if(xzXyHyObj!=null)
		{
			DestroyXzXyHyObj();
		}
		else
		{
			xzXyHyObj = UIManager.AddUIPrefabObj("AdItem_Trail", "AdUI_Trail_Hyzz", "Button_Close",true,string.Empty);
			xzXyHyObj.transform.localPosition += new Vector3(0, 0, -100f);
		}
	}

	public void DestroyXzXyHyObj()
	{
		Destroy(xzXyHyObj);
		xzXyHyObj=null;
	}

	public void SelectXYFriends()
	{
		// With assist on, this toggles the picker. Only if the picker is now open is it filled and
		// resized. When no friend is shown, the picker is closed again and a warning appears. With
		// assist off, the battle request is sent directly.
		if(isHY)
		{
			getInstance().XzXyhyEvent();
			if(xzXyHyObj!=null)
			{
				bool hasFriends=FriendManager.ShowxyFriends(xzXyHyObj,1);
				List<int> friendList=FriendManager.GetXyFriendsList();
				SetPos(friendList.Count);
				if(!hasFriends)
				{
					DestroyXzXyHyObj();
					WarnInfoManager.getInstance().ShowWarnInfo("您没有仙缘好友，可先缔结仙缘或者不开启此项，不然无法挑战!",4);
				}
			}
		}
		else
		{
			LoadBattleScenes();
		}
	}

	private void SetPos(int count)
	{
		Transform mainpanel=xzXyHyObj.transform.FindChild("mainpanel");
		Transform clipWnd=xzXyHyObj.transform.FindChild("ClipWnd");
		Transform info=xzXyHyObj.transform.FindChild("Info");
		// Widens the panel and shifts the clip window 60 units left for each friend from 1 to 4.
		// For example, 3 friends give scale 0.7 and x -120. A count of 0, or 5 and above, takes
		// the widest default layout.
		switch(count)
		{
			case 1:
				mainpanel.localScale=new Vector3(0.42f,1f,1f);
				clipWnd.localPosition=new Vector3(0f,40f,-5f);
				info.localPosition=new Vector3(-85f,135f,0f);
			break;
			case 2:
				mainpanel.localScale=new Vector3(0.5f,1f,1f);
				clipWnd.localPosition=new Vector3(-60f,40f,-5f);
				info.localPosition=new Vector3(-85f,135f,0f);
			break;
			case 3:
				mainpanel.localScale=new Vector3(0.7f,1f,1f);
				clipWnd.localPosition=new Vector3(-120f,40f,-5f);
				info.localPosition=new Vector3(-85f,135f,0f);
			break;
			case 4:
				mainpanel.localScale=new Vector3(0.89f,1f,1f);
				clipWnd.localPosition=new Vector3(-180f,40f,-5f);
				info.localPosition=new Vector3(-85f,135f,0f);
			break;
			default:
				mainpanel.localScale=new Vector3(1.12f,1f,1f);
				clipWnd.localPosition=new Vector3(-240f,40f,-5f);
				info.localPosition=new Vector3(-270f,135f,0f);
			break;
		}
	}

	public void LoadBattleScenes()
	{
		int type=AdItem_Trail.bosstype;
		// Only boss types 1 to 3 send message 4354 with that type; any other value sends nothing.
		switch(type)
		{
			case 1:
				SocketSend.SendDataToServer("d%d",new object[]{4354,1});
			break;
			case 2:
				SocketSend.SendDataToServer("d%d",new object[]{4354,2});
			break;
			case 3:
				SocketSend.SendDataToServer("d%d",new object[]{4354,3});
			break;
		}
	}

	public void LoadHY()
	{
		// Looks up AdItem_Trail by name in the scene, then flips isHY and mirrors the new value on
		// its Checkmark.
		GameObject trailObj=GameObject.Find("AdItem_Trail");
		check=trailObj.transform.FindChild("Box_all/Checkmark").gameObject;
		if(!isHY)
		{
			check.SetActive(true);
			isHY=true;
		}
		else
		{
			check.SetActive(false);
			isHY=false;
		}
	}

	public void SendAddXy(int connectid)
	{
		string friendName=FriendManager.GetFriendName(connectid);
		// Records the chosen friend in XyStart's static fields, with FBID reset to 0.
		XyStart.friendId=connectid;
		XyStart.FBID=0;
	}

	public void SendBufferNum(int type)
	{
		int bufferType=type;
		// Options 1, 2 and 3 require at least 3, 15 and 30 current stars. On success, message 4370
		// is sent with the option and the buff panel is closed. Otherwise a warning appears and
		// the panel stays open. For example, with 10 stars, option 1 is sent and option 2 warns.
		switch(bufferType)
		{
			case 1:
				if(tztrialStru.currentStarsNum>=3)
				{
					SocketSend.SendDataToServer("d%d",new object[]{4370,1});
					Destroy(bufferobj);
				}
				else
				{
					WarnInfoManager.getInstance().ShowWarnInfo("您的星数不足，请点击其他属性加成!",4);
				}
			break;
			case 2:
				if(tztrialStru.currentStarsNum>=15)
				{
					SocketSend.SendDataToServer("d%d",new object[]{4370,2});
					Destroy(bufferobj);
				}
				else
				{
					WarnInfoManager.getInstance().ShowWarnInfo("您的星数不足，请点击其他属性加成!",4);
				}
			break;
			case 3:
				if(tztrialStru.currentStarsNum>=30)
				{
					SocketSend.SendDataToServer("d%d",new object[]{4370,3});
					Destroy(bufferobj);
				}
				else
				{
					WarnInfoManager.getInstance().ShowWarnInfo("您的星数不足，请点击其他属性加成!",4);
				}
			break;
		}
	}

	public void Getbuffertype(int i)
	{
		string healthIcon="I_smsltitle_health";
		string defendIcon="I_smsltitle_defend";
		string powerIcon="I_smsltitle_power";
		// Expects bufferobj to exist already; loadSMSL calls this only after creating it.
		Transform buffTrans=bufferobj.transform.FindChild("Buff"+i);
		Transform iconTrans=buffTrans.transform.FindChild("Icon");
		int buffValue=0;
		switch(i)
		{
			case 1:
				buffValue=tztrialStru.onebuffer;
			break;
			case 2:
				buffValue=tztrialStru.twobuffer;
			break;
			case 3:
				buffValue=tztrialStru.threebuffer;
			break;
		}
		// A buff value of 1 shows the health icon and 2 shows the defend icon. Any other value,
		// including the default 0, shows the power icon.
		iconTrans.GetComponent<UISprite>().spriteName=buffValue==1?healthIcon:(buffValue==2?defendIcon:powerIcon);
	}

   /// <summary>
   /// 试炼信息数据结构
   /// </summary>
	public struct TZTrialStru
	{
		/// <summary>
		/// Not written by SaveTrialInfo, so it keeps its default 0.
		/// </summary>
		public int userid;
		public int challengesNum;
		public int friendAssistNum;
		public int ChallengeStatus;
		public int TrialsStages;
		public int maxRound;
		public int CurrentRound;
		public int totalStarsNum;
		public int currentStarsNum;
		public int currentXL;
		public int currentGJ;
		public int currentFY;
		public int onebuffer;
		public int twobuffer;
		public int threebuffer;
	}
}
