/*
 * Keeps the pending guild membership applications, shows them ten to a page in the "SqlogGrid" UI
 * grid, and sends approve or reject decisions for them. SaveJoinBhlog appends one entry and raises
 * onBhSqUpt so views can refresh. LoadSqloglist rebuilds the visible page from the list.
 * ControlAllSq answers every entry at once and then empties the list. All callers share one
 * instance reached through getInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BhSqManager : MonoBehaviour { 
	public delegate void OnBhSqUpt();
	public event OnBhSqUpt onBhSqUpt;

	static BhSqManager sqManager = new BhSqManager();
	public static BhSqManager getInstance()
	{
		return sqManager; 
	}
	
	public struct ShenQlogStru
	{
		public int qx;
		public int userid;
		public string username;
		public int sex;
		public int pro;
		public int grade;
		public int ranking;
		public int gx;
		public int zgx;
		public int loginTime;
		public int sqtime;
	}
	
	/// <summary>
	/// Rows per page, shared by LoadSqloglist and GetSqlogSumPage.
	/// </summary>
	const int maxline = 10;
	public	int Sqlistpos {get;set;}
	/// <summary>
	/// Kept in order of arrival. Each entry's index is passed to its grid row as pos.
	/// </summary>
	List<ShenQlogStru> mBhSqloglist = new List<ShenQlogStru>();

	/// <summary>
	/// Entries are not deduplicated by userid, so a repeated application appears twice.
	/// </summary>
	public void SaveJoinBhlog (int qx, int userid, string username, int sex, int pro, int grade, int ranking, int gx, 
	                           int zgx, int loginTime, int sqtime)
	{
		ShenQlogStru joinbhlog = new ShenQlogStru();
		joinbhlog.qx = qx;
		joinbhlog.userid = userid;
		joinbhlog.username = username;
		joinbhlog.sex = sex;
		joinbhlog.pro = pro;
		joinbhlog.grade = grade;
		joinbhlog.ranking = ranking;
		joinbhlog.gx = gx;
		joinbhlog.zgx = zgx;
		joinbhlog.loginTime = loginTime;
		joinbhlog.sqtime = sqtime;
		
		mBhSqloglist.Add (joinbhlog);
		if (onBhSqUpt != null) 
		{
			onBhSqUpt();
		}
	}
	public void ClearSqList()
	{
		mBhSqloglist.Clear();
	}
	public List<ShenQlogStru> GetSqList()
	{
		return mBhSqloglist;
	}
	
	public void ControlAllSq(int type)
    {
        // On an empty list, neither the warning nor the grid reset runs.
        if (mBhSqloglist.Count == 0)
        {
            return;
        }
        int num = BanghuiManager.getInstance().GetBhFreePos();
        // Approving (type 0) is all or nothing: with 12 pending and 5 free slots, a warning is
        // shown and nothing is sent. Rejecting (type 1) skips this check.
        if (type == 0 && mBhSqloglist.Count > num)
        {
            WarnInfoManager.getInstance().ShowWarnFram("帮会人数已接近上限,无法批准所有玩家入会.", DlgBase.BtnGroup_t.Btn_OK);
            return;
        }
        for (int i = 0; i < mBhSqloglist.Count; i++)
        {
            ShenQlogStru sqlogstru = mBhSqloglist[i];
            // One server message goes out per applicant, carrying the userid and the decision: 0
            // approves and 1 rejects, the same codes the per-row buttons send.
            SocketSend.SendDataToServer("d%d%d", (int)E_WillToSrv.ENUM_ToSrvYanZhengUserSignUpState, sqlogstru.userid, type);
        }
        // Afterwards the grid and list are emptied and the label resets to page 1. GetSqlogSumPage
        // reports an empty list as 1/1.
        UIManager.ClearGridlist("SqlogGrid", true);
        ClearSQData();
        ChangeSqlogPagetext(1);
    }
	/// <summary>
	/// If the row prefab or the grid object cannot be found, nothing is added.
	/// </summary>
	private void LoadJoinBhLog (ShenQlogStru sqlogstru, int pos)
	{
		GameObject itemprefab = Resources.Load ("New_Item_myexamine") as GameObject;
		if (itemprefab != null) 
		{
			GameObject sqlogGrid = GameObject.Find("SqlogGrid");
			if (sqlogGrid != null) 
			{
				sqlogGrid.GetComponent<UIGrid>().repositionNow = true;
				
				GameObject itemunit = NGUITools.AddChild (sqlogGrid, itemprefab);
				itemunit.tag = "UItag";
				itemunit.GetComponent<ItemSqUpdate>().SetNameGrage(sqlogstru.userid, sqlogstru.grade,sqlogstru.username);
				// pos is the index into mBhSqloglist. ItemSqUpdate uses it to remove its own row
				// after a decision.
				itemunit.GetComponent<ItemSqUpdate>().pos = pos;
				Transform labletran = itemunit.transform.FindChild("Grade");
				labletran.gameObject.GetComponent<UILabel>().text = System.Convert.ToString(sqlogstru.grade);
				labletran = itemunit.transform.FindChild("Ranking");
				labletran.gameObject.GetComponent<UILabel>().text = System.Convert.ToString(sqlogstru.ranking);
				labletran = itemunit.transform.FindChild("Sqtime");
				labletran.gameObject.GetComponent<UILabel>().text = UIManager.GetTimeString(sqlogstru.sqtime);
				labletran = itemunit.transform.FindChild("Username");
				labletran.gameObject.GetComponent<UILabel>().text = sqlogstru.username;
			}
		}
	}
	
	public void LoadSqloglist (int page)
	{
		UIManager.ClearGridlist("SqlogGrid", true);
		
		int showid = 0;
		for (int i = 0; i < mBhSqloglist.Count; i++) 
		{
			showid ++;
			// showid counts from 1. For page 2, entries 1 to 10 are skipped and 11 to 20 are
			// loaded, so with 14 entries the rows for indices 10 to 13 appear.
			if (showid <= (page -1) * maxline) 
			{
				continue;
			}
			if (showid > page * maxline) 
			{
				break;
			}
			
			LoadJoinBhLog (mBhSqloglist[i],i);
		}
		ChangeSqlogPagetext (page);
	}
	private void ChangeSqlogPagetext(int page)
	{
		GameObject obj = GameObject.Find("SqlogPagelabel");
		if (obj) 
		{
			string pagestr = System.Convert.ToString (page) + "/" + System.Convert.ToString (GetSqlogSumPage());
			obj.GetComponent<UILabel>().text = pagestr;
		}
	}

	public int GetSqlogSumPage()
	{

		// Rounds up, with a minimum of one page: 0 entries give 1, 10 give 1, and 11 give 2.
		int sumpage = mBhSqloglist.Count/maxline;
		if (mBhSqloglist.Count%maxline != 0) 
		{
			sumpage ++;
		}
		if (sumpage == 0) 
		{
			sumpage = 1;
		}
		return sumpage;
	}
	
	
	public void ClearSQData ()
	{
		mBhSqloglist.Clear ();
	}
}
