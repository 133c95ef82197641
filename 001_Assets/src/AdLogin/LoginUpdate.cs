/*
 * Drives the login screen: Awake clears cached game data, finds its child widgets, and sets up
 * either the SDK flow or the username/password panel. A login attempt first opens the server
 * connection and raises LoginManager's sendLogin flag. Update sends the login or registration
 * request on the first frame the connection is up, then clears the flag, so each attempt sends
 * once. On the SDK platform the start button steps through three states kept in GlobalObject: no
 * uid, a uid without a server area, and both set. Update also fades in the create-role panel once
 * Shadetype is set to 2.
 */
using UnityEngine;
using System;

public class LoginUpdate : MonoBehaviour {
	private UIInput m_UsernameInput;
	private UIInput m_PassInput;
	private GameObject mStartButtonObj;
	private GameObject mZhuCButtonObj;
	private UILabel mStartBtnLabel;
	private Transform mOldBackTrans;
	
	private Transform mLoginUITrans;
	private Transform mCreateRoleUITrans;
	private Transform loginBackTrans;
	/// <summary>
	/// Base fade step; BackimageShadeUpdate adds three times this, 0.03, to the create-role panel
	/// alpha each frame.
	/// </summary>
	private float shadealpha=0.01f;
	private Transform sdkBackTrans;
	/// <summary>
	/// Awake sets 1 and a finished fade sets 0; only the value 2, set through ChangeShadeType,
	/// makes BackimageShadeUpdate act.
	/// </summary>
	public int Shadetype = 0;
	/// <summary>
	/// Holds the F9 IP/port test window while it is open.
	/// </summary>
	private GameObject testWndObj = null;
	private Transform xzqfWndTrans;
	void Awake() {
		InitData();
		xzqfWndTrans = transform.FindChild("Button_Xzqf");
		xzqfWndTrans.gameObject.SetActive(false);
		mLoginUITrans = transform.FindChild("login");
		mCreateRoleUITrans = transform.FindChild("createrole");
		sdkBackTrans = transform.FindChild ("LogoBack_Sdk");
		m_UsernameInput = mLoginUITrans.FindChild("loginBack/InputUsername").GetComponent<UIInput>();
		m_PassInput = mLoginUITrans.FindChild("loginBack/InputPassword").GetComponent<UIInput>();
		mStartButtonObj = mLoginUITrans.FindChild("ButtonStartGame").gameObject;			
		mZhuCButtonObj = mLoginUITrans.FindChild("Button_Zc").gameObject;

		loginBackTrans = mLoginUITrans.FindChild("loginBack");
		// The button label follows the SDK state: no uid means login, a uid without an area key
		// means choose server, and both set means enter game.
		if(ControlPlatform.Plat_AndroidAndSdk){
			mStartBtnLabel = mStartButtonObj.transform.FindChild("Label").GetComponent<UILabel>();
			if(GlobalObject.gMyUid == null){
				mStartBtnLabel.text = "登陆";
			}else if(GlobalObject.gMyAreaKey == null){
				mStartBtnLabel.text="选择区服";
			}else{
				mStartBtnLabel.text="进入游戏";
			}
		}
		ControlLoginUI(true);
		// The create-role panel starts fully transparent, so the fade in BackimageShadeUpdate
		// begins from 0.
		mCreateRoleUITrans.GetComponent<UIPanel>().alpha=0;
		Shadetype = 1;
		// MsgManager.showRewardBtn and AdUI_MRQD_Update.showIcon return early while this flag is
		// false.
		GlobalObject.gbEnterMap = false;
		WarnInfoManager.getInstance().InitWarnInfo();
	}
	
	//初始化数据
	private void InitData()
	{
		//清空BUFFER缓存
		MainClientUpdate.ClearBufferData();
		//清空Rule表数据
		Rule.getInstance().init();
		//清空BAG缓存
		BaGManager.getInstance().ClearTempSaveList();
		ChatManager.ClearChatlistData();
		//清空竞技场数据
		JJCManager.ClearJJCData();
		//清空好友数据
		FriendManager.ClearFriendsList();
		PartnerManager.ClearLineUpInfo();
		TaskManager.getInstance().DestoryAllTaskInfo();
		MainSceneUpdate.DestroySceneRes();
		MainSceneUpdate.ClearRoledata();
		MsgManager.ClearAllRewardMsg();
		// The disconnect warning is shown once, and the reset to 0 stops it from reappearing on
		// the next login screen.
		if(GlobalObject.gServerBreak!=0){
			switch(GlobalObject.gServerBreak){
			case 1:
				WarnInfoManager.getInstance().ShowWarnFram("服务器连接断开",1);
				break;
			case 2:
				WarnInfoManager.getInstance().ShowWarnFram("服务器断开连接",1);
				break;
			}
			GlobalObject.gServerBreak=0;
		}
		// Outside the editor, TimeManager.run gets its own thread; this class keeps no reference
		// to that thread.
		if (!Application.isEditor) {
			TimeManager time = new TimeManager();		
			System.Threading.Thread t2 = new System.Threading.Thread (new System.Threading.ThreadStart (time.run));
			t2.Start ();
		}

	}
	
	void Update() {
		MainClientUpdate.UpdateData();
		
		// Tab moves focus between the two inputs. Nothing changes if neither input is selected.
		if(Input.GetKeyUp(KeyCode.Tab)) {
			if(m_UsernameInput && m_UsernameInput.selected) {
				m_UsernameInput.selected = false;
				m_PassInput.selected = true;
			} else if(m_PassInput && m_PassInput.selected) {
				m_UsernameInput.selected = true;
				m_PassInput.selected = false;
			}
		}else if(Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.F7)){
		}else if(Input.GetKeyDown(KeyCode.F9)){
			//显示ip port 修改
			if(testWndObj!=null){
				// No null assignment is needed here: after Destroy, Unity's overloaded == treats
				// testWndObj as null, so the next F9 opens the window again.
				GameObject.Destroy(testWndObj);
			}else{
				testWndObj = UIManager.AddUIPrefabObj("Anchor_Center","AdTest_IpPortWnd");
			}
		}
		
		// OnLoginGame and ZhuceUpdate raise sendLogin right after ConnectServer, so this check
		// waits frame by frame until the socket reports connected.
		if(LoginManager.getInstance().sendLogin && MainClientUpdate.JudgeIfConnect())
		{
			int logintype = LoginManager.getInstance ().logintype;
			switch(logintype)
			{
			case 0:
				// The SDK path sends the stored token and uid. The desktop path sends the filtered
				// username and the password, and sends nothing when the name is empty.
				if(ControlPlatform.Plat_AndroidAndSdk){
					SocketSend.SendDataToServer("d%s%s%s",257,"v0.930",GlobalObject.gMyToken,GlobalObject.gMyUid);
				}else{
					if(m_UsernameInput.text!=string.Empty){
						string str = NameManager.getInstance().FilterChar(m_UsernameInput.text);
						SocketSend.SendDataToServer("d%s%s%s",263,"v0.930",str,m_PassInput.text);
					}
				}
				break;
			case 1:
				// logintype 1 is the registration request built from the name and password
				// ZhuceUpdate stored in LoginManager.
				string newname = LoginManager.getInstance().zhuceName;
				string newpass = LoginManager.getInstance().zhucePwd;
				string name = NameManager.getInstance().FilterChar(newname);
				SocketSend.SendDataToServer("d%s%s",262,name,newpass);
				break;
			}
			GameObject.Destroy(testWndObj);
			// Clearing the flag keeps this block from resending on later frames.
			LoginManager.getInstance().sendLogin = false;	
			
			
		}
		BackimageShadeUpdate();
	}
	
	/// <summary>
	/// On the SDK platform each press advances one step: it starts the SDK login, then starts SDK
	/// server selection, then connects. The desktop path checks both fields before connecting.
	/// </summary>
	private void OnLoginGame() {
		if(ControlPlatform.Plat_AndroidAndSdk){
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			if(GlobalObject.gMyUid==null){
				//无UID,没登陆
				jo.Call("startCatseyeLoginSdk");
			}else{
				if(GlobalObject.gMyAreaKey==null){
					//SDK登录回调，有UID，但没有有区
					jo.Call("startCatseyeServerSdk");
				}else{
					//无socket，有UID，有区（进入游戏前调用）
					GlobalObject.gMyAreaKey=null;
					MainClientUpdate.ConnectServer();
					LoginManager.getInstance().sendLogin=true;
				}
			}
		}else{			
			if(m_UsernameInput.text==string.Empty){
				WarnInfoManager.getInstance().ShowWarnFram("请输入帐号!",0);
				return;
			}
			if(m_PassInput.text==string.Empty){
				WarnInfoManager.getInstance().ShowWarnFram("请输入密码!",0);
				return;
			}
			// The login panel is hidden and the SDK background shown while the connection is made.
			ControlLoginUI(false);
			MainClientUpdate.ConnectServer();
			LoginManager.getInstance().sendLogin=true;
		}
		// Screen sleep goes back to the system setting on every login attempt.
		Screen.sleepTimeout=SleepTimeout.SystemSetting;
	}
	//web
	public void setLoginGUID(string uid)
	{	
		// Receiving a uid moves the button to the server-selection state.
		mStartBtnLabel.text = "选择区服";
		GlobalObject.gMyUid = uid;
	}
	public void setLoginGToken(string token)
	{
		GlobalObject.gMyToken = token;
	}
	public void setLoginGUsername(string username)
	{
		GlobalObject.gMyUsername = username;
	}

	
	//清空设置数据
	public void clearUserInfo(string msg)
	{
		// msg is not used. mStartBtnLabel is assigned in Awake only under Plat_AndroidAndSdk.
		mStartBtnLabel.text = "登陆";
		GlobalObject.gMyUid = null;
		GlobalObject.gMyToken = null;
		GlobalObject.gMyUsername = null;
	}
	
	//web
	public void setServerGameUrl(string dnsUrl)
	{
		string[] ipPot = dnsUrl.Split(':');
		GlobalObject.gLoginIp = ipPot[0];
		if(ipPot.Length >1){
			GlobalObject.gLoginPort = Convert.ToInt32(ipPot[1]);
		}
	}
	
	public void setServerResourceUrl(string dnsUrl)
	{		
		Debug.Log("区服资源路径"+dnsUrl);
		GlobalObject.gHostUrl = dnsUrl;
	}
	public void setServerAreakey(string areakey)
	{
		GlobalObject.gMyAreaKey = areakey;
	}
	
	public void onLoginGameSDK(string msg)
	{
		// Adding ResUpdate to this object is the only action taken; msg is ignored.
		gameObject.AddComponent<ResUpdate>();
	}
	
	public void onLoginGameSDK_Failure(string message)
	{
		WarnInfoManager.getInstance().ShowWarnFram(message,0);
	}
	
	public void LoginExceptionEvent()
	{
		// Runs only when all three widgets exist. It closes the socket and blanks both fields so
		// the next attempt starts fresh.
		if(m_UsernameInput && m_PassInput && mStartButtonObj)
		{
			MainClientUpdate.CloseSocket();
			m_UsernameInput.text = string.Empty;
			m_PassInput.text = string.Empty;

			
		}
	}
	
	public void SetLoginAccount(string name)
	{
		m_UsernameInput.text=name;
	}
	
	private void OnTooltip(bool show)
	{
		// While hovered, the tooltip shows green start-game text; passing null hides it.
		MyTooltip.ShowText (show? "[00FF99]开始游戏[-]" : null);
	}

	private void BackimageShadeUpdate(){
		// At 0.03 per frame, alpha reaches 1 after about 34 frames (0.99 after 33). Then Shadetype
		// returns to 0 and the fade stops; the login panel stays hidden.
		if(Shadetype==2){
			mLoginUITrans.gameObject.SetActive(false);
			mCreateRoleUITrans.GetComponent<UIPanel>().alpha += shadealpha*3;
			if(mCreateRoleUITrans.GetComponent<UIPanel>().alpha>=1)
				Shadetype=0;
		}
	}

	void UsernameReturnKeyDown(){
		// Pressing Return in either input logs in, except on Android.
		if(!ControlPlatform.Plat_Android){
			OnLoginGame();
		}
		
	}
	
	void PassReturnKeyDown(){
		if(!ControlPlatform.Plat_Android){
			OnLoginGame();
		}
	}

	public void ChangeShadeType(int type){
		this.Shadetype = type;
	}
	public void ControlLoginUI(bool bshow){
		// On the SDK platform bshow is ignored: the SDK background is always shown and the account
		// panel hidden.
		if(ControlPlatform.Plat_AndroidAndSdk){
			sdkBackTrans.gameObject.SetActive(true);
			mLoginUITrans.gameObject.SetActive(false);
		}else{
			sdkBackTrans.gameObject.SetActive(!bshow);
			mLoginUITrans.gameObject.SetActive(bshow);
		}
	}
	//打开新建帐号
	private void SendNewLoginEvent(){
		// Opens the registration window, whose confirm handler is ZhuceUpdate.ZcSureEvent.
		UIManager.AddUIPrefabObj("Anchor_Center","AdUI_ZhuCe");
	}


}
