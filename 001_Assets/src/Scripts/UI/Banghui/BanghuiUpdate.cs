/*
 * Handles the buttons on the guild list window: opening the guild creation dialog, searching for a
 * guild by name, paging the guild list and confirming a new guild name. The paging handlers read
 * the current page from BanghuiManager each time, so currpage only holds a working copy.
 */
using UnityEngine;

public class BanghuiUpdate : AllWndEvent 
{
	private int currpage = 1;
	private void CreateBh () 
	{
		GameObject startprefab = UIManager.AddUIPrefabObj("UI_NewBhSq", "New_BhChuangjian", "CloseWnd", false, string.Empty);
		if (startprefab) 
		{
			// The dialog is offset on z only and stays centred in its parent.
			startprefab.transform.localPosition = new Vector3(0,0,-10);
		}
	}
	
	private void LookupBh()
	{
		UIInput findinput = GameObject.Find("BhNameInput").GetComponent<UIInput>() as UIInput;
		if (findinput) 
		{
			if (findinput.text != string.Empty) 
			{
				UIManager.ClearGridlist("BanghuiGrid", true);
				
				// A search request goes to the server only when BanghuiManager does not already
				// know the name. The grid is cleared in both cases, and the input is emptied
				// afterwards even when nothing was sent.
				if (!BanghuiManager.getInstance().JudgeCurrBhExit(findinput.text))
				{
					SocketSend.SendDataToServer("d%s",(int)E_WillToSrv.ENUM_ToSrvSearchBangHui, findinput.text);
				}
				
				findinput.text = string.Empty;
			}
			else
			{
				WarnInfoManager.getInstance().ShowWarnInfo("搜索帮会名为空!",2);
			}
		}
	}
	private void BhlistPrePage()
	{
		// On page 3 this loads page 2 from local data through LoadBanghuilist. On page 1 nothing
		// happens.
		currpage = BanghuiManager.getInstance().bhlistpage;
		if (currpage > 1) 
		{
			currpage --;
			BanghuiManager.getInstance().LoadBanghuilist(currpage);
		}
	}
	private void BhlistNextPage()
	{
		currpage = BanghuiManager.getInstance().bhlistpage;
		int sumpage = BanghuiManager.getInstance().GetSumPage();
		if (currpage < sumpage) 
		{
			currpage ++;
			// The next page is not loaded locally. Its entries are cleared and the page is
			// requested from the server. When currpage equals sumpage, nothing is sent.
			BanghuiManager.getInstance().ClearBanghuilist(currpage);
			SocketSend.SendDataToServer("d%d",(int)E_WillToSrv.ENUM_ToSrvRecieveBhontheList,currpage);
		}
	}
	
	void SureCreateBhEvent()
	{
		Transform findtran = transform.FindChild("InputField");
		UIInput CreateInput = findtran.GetComponent<UIInput>() as UIInput;
		if (CreateInput && CreateInput.text != string.Empty) 
		{
			// The window closes first. Then two requests for the same text go out in order: the
			// name check, then the guild data lookup. An empty input does nothing.
			DestroyWndClick();
			
			SocketSend.SendDataToServer ("d%s", (int)E_WillToSrv.ENUM_ToSrvCheckBHName,CreateInput.text);
			SocketSend.SendDataToServer ("d%s",(int)E_WillToSrv.ENUM_ToSrvRecieveBangHuiDataFromDb,CreateInput.text);
		}
	}
}
