/*
 * Runs the scene chat window. The Show*Channel methods set cWndId, switch between the public input
 * and the private-message inputs, and tell ChatManager which channel is active. SendChatEvent
 * validates input, throttles world and faction messages, passes text starting with '/' to
 * ChatCommand, and sends everything else as a chat request whose channel number is the enum value.
 */
using UnityEngine;

public class SceneChatUpdate : AllWndEvent {

	/// <summary>
	/// These values double as the channel numbers passed to ChatManager.ChangeChannel and sent in
	/// the chat request.
	/// </summary>
	enum Channel {
		System = 1,
		World = 2,
		Faction = 4,	
		Privatechat = 16,
	}

	/// <summary>
	/// Holds the time of the last public send; private sends do not update it.
	/// </summary>
	private float currTime;
	
	private UIInput chatInput;
	
	public UIInput slInput;
	
	public UIInput slNameInput;
	
	private int sjSendtime = 5;
	
	private int bhSendtime = 3;
	
	private Channel _CurrChannel = Channel.System;
	
	private Channel CurrChannel {
		get{
			return this._CurrChannel;
		}
		// Setting a channel always shows the chat panel and hides the customer-service panel that
		// ContactGM opens.
		set{
			_CurrChannel = value;
			transform.FindChild("Item_Chat/sl").gameObject.SetActive(value == Channel.Privatechat);
			transform.FindChild("Item_Chat/chat").gameObject.SetActive(value != Channel.Privatechat);
			transform.FindChild("Item_Chat").gameObject.SetActive(true);
			transform.FindChild("AdItem_kefu").gameObject.SetActive(false);
		}
	}
	
	void Awake() {
		Transform chatInputTrans = transform.FindChild("Item_Chat/chat/ChatInput");
		if(chatInputTrans){
			chatInput = chatInputTrans.GetComponent<UIInput>();
		}

		slNameInput.defaultText = "输入玩家名称";
		slInput.defaultText = "输入你想说的话";
		
		// The window id depends on the channel: 126 world, 127 system, 128 faction, 129 private
		// and 130 GM contact.
		cWndId = 126;
	}
	
	public void ShowSystemChannel() {
		cWndId = 127;
		CurrChannel = Channel.System;
		ChatManager.ChangeChannel(1);
	}
	
	public void ShowPrivatechatChannel() {
		cWndId = 129;
		CurrChannel = Channel.Privatechat;
		ChatManager.ChangeChannel(16);
	}
	
	public void ShowWorldChannel() {
		cWndId = 126;
		CurrChannel = Channel.World;
		ChatManager.ChangeChannel(2);
	}
	
	public void ShowFactionChannel() {
		// cWndId changes before the guild check, so it becomes 128 even when the player has no
		// guild and the channel stays as it was.
		cWndId = 128;
		if(BanghuiManager.getInstance().getBhId() == 0) {
			WarnInfoManager.getInstance().ShowWarnInfo("请先加入帮派",4);
			return;
		}
		CurrChannel = Channel.Faction;
		ChatManager.ChangeChannel(4);
	}
	
	public void ContactGM(){
		cWndId = 130;
		SocketSend.SendDataToServer("d%d",(int)COM_TAG.COM_TAG_CALLGMREQ, GlobalObject.gMySelfId);

		transform.FindChild("Item_Chat").gameObject.SetActive(false);
		transform.FindChild("AdItem_kefu").gameObject.SetActive(true);
	}
	
	private void SendChatEvent() {
		if(CurrChannel == Channel.System && chatInput.text != string.Empty) {
			transform.FindChild("Buttons/Button_SJ").GetComponent<AdButtonUpdate>().InitButEvent();
		}
		if(CurrChannel != Channel.Privatechat && chatInput.text == string.Empty) {
			return;
		}
		if(CurrChannel == Channel.Privatechat && slInput.text == string.Empty) {
			return;
		}
		if(CurrChannel == Channel.Privatechat && slNameInput.text == string.Empty) {
			WarnInfoManager.getInstance().ShowWarnInfo("请输入对方名字",4);
			return;
		}
		
		chatInput.text = Rule.getInstance().CheckStr(chatInput.text);
		int txlength = chatInput.text.Length;
		float time = Time.time;
		int sendtime = 0;
		// Text typed in the system channel is sent as a world message, so it also gets the world
		// cooldown.
		Channel NowChannel = CurrChannel;
		if(CurrChannel == Channel.System) {
			NowChannel = Channel.World;
		}
		if(NowChannel == Channel.World) {
			sendtime = sjSendtime;
		} else if(NowChannel == Channel.Faction) {
			sendtime = bhSendtime;
		}
		// Only world (5 s) and faction (3 s) have a cooldown; private has 0. For example, a world
		// send at 10.0 followed by an attempt at 13.0 gives 3 < 5, which is rejected.
		if(time - currTime < sendtime){
			MainUIManager.getInstance().ShowChatInfo("[DDD509][系统]", string.Empty, 0, "发言过快,请稍候![-]", string.Empty, 0);
			return;
		}
	
		if(CurrChannel != Channel.Privatechat && chatInput.text[0] == '/') {
			// The command text is passed without its leading slash.
			ChatCommand(chatInput.text.Substring(1, chatInput.text.Length - 1));
			return;
		}
		
		if(CurrChannel == Channel.Privatechat) {
			if(slNameInput.text == RoleManager.getInstance().GetMainRoleName()) {
				MainUIManager.getInstance().ShowChatInfo("[系统]", string.Empty, 0, "你正在自言自语", string.Empty, 0);
				return;
			}
			string szName = NameManager.getInstance().FilterChar(slNameInput.text);
			string szInput = NameManager.getInstance().FilterChar(slInput.text);
			szInput = Rule.getInstance().CheckStr(szInput);
			SocketSend.SendDataToServer("d%d%s%s", (int)COM_TAG.COM_TAG_CHATREQ, 
				(int)Channel.Privatechat, szName, szInput); 
			slInput.text = string.Empty;
		} else {
			string szChatText = string.Empty;
			szChatText = NameManager.getInstance().FilterChar(chatInput.text);
			SocketSend.SendDataToServer("d%d%s%s", (int)COM_TAG.COM_TAG_CHATREQ,
				(int)NowChannel, string.Empty, szChatText);
			currTime = Time.time;
			chatInput.text = string.Empty;
		}
	}
		
	private void ChatCommand(string commandtext){
		// The command is split on single spaces and only the first word is matched: "tm" attaches
		// TestMemory to ChatWnd, and "effect" prints the current effect count.
		string[] strTemp =  System.Text.RegularExpressions.Regex.Split(commandtext," ",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		if(strTemp[0] == "tm")
		{
			GameObject gmobj = GameObject.Find("ChatWnd");
			if(gmobj)
				gmobj.AddComponent("TestMemory");
		}
		if(strTemp[0] == "effect")
		{
			int num = XffectManager.getInstance().GetEffectNum();
			MainUIManager.getInstance().ShowChatInfo("[系统]", "特效:", 0, "显示数量" + System.Convert.ToString(num), string.Empty, 0);
		}
	}
	
	
}
