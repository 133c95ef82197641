/*
 * Switches the skill window between its medicine and set lists and pages through them. The tab
 * handlers set ScJnManager.currState, recompute the page count with GetMaxPage and reload page 1.
 * The page handlers move currpage within 1 to mmaxpage and reload. ControlButtonstate, called from
 * ScJnManager.LoadCurrPage, greys the arrows according to currpage.
 */
using UnityEngine;

/// <summary>
/// 技能系统右侧列表列表按钮
/// </summary>
public class ScJnUpdate : AllWndEvent
{
    /// <summary>
    /// Page count of the current list; it changes only when a tab is switched.
    /// </summary>
    int mmaxpage;
    int currpage = 1;
	
	// Use this for initialization
	void Start () {
		// With medicines marked current from the start, LdEvent does nothing until the set tab has
		// been chosen.
		ScJnManager.getInstance().currState = 1;
	}

    /// <summary>
    /// 点击药品按钮,加载药品列表
    /// </summary>
    public void LdEvent()
    {
       
        // Reacts only when switching from the other state; clicking the active tab leaves the page
        // as it is.
        if (ScJnManager.getInstance().currState != 1)
        {
            transform.FindChild("Button_Ld").GetComponent<LabelChangeBg>().setSelect(true);
            transform.FindChild("Button_Lq").GetComponent<LabelChangeBg>().setSelect(false);

            ScJnManager.getInstance().currState = 1;
            mmaxpage=ScJnManager.getInstance().GetMaxPage(1);
            ScJnManager.getInstance().LoadCurrPage(mmaxpage, 1);
            currpage = 1;
        }
    }

    /// <summary>
    /// 点击套装按钮,加载套装列表
    /// </summary>
    void LqEvent()
    {
       
        if (ScJnManager.getInstance().currState != 2)
        {
            transform.FindChild("Button_Ld").GetComponent<LabelChangeBg>().setSelect(false);
            transform.FindChild("Button_Lq").GetComponent<LabelChangeBg>().setSelect(true);

            ScJnManager.getInstance().currState = 2;
            mmaxpage = ScJnManager.getInstance().GetMaxPage(2);
            ScJnManager.getInstance().LoadCurrPage(mmaxpage, 1);
            currpage = 1;
        }
    }
	
	/// <summary>
    /// 跳转上一页
    /// </summary>
    void LastPageEvent()
    {
        // Keeps currpage within 1 to mmaxpage. With mmaxpage 0, neither arrow moves.
        if (currpage > 1)
        {
            currpage--;
            ScJnManager.getInstance().LoadCurrPage(mmaxpage, currpage);
        }
    }
	
	/// <summary>
    /// 跳转下一页
    /// </summary>
    void NextPageEvent()
    {
        if (currpage < mmaxpage)
        {
            currpage++;
            ScJnManager.getInstance().LoadCurrPage(mmaxpage, currpage);
        }
    }
	
	/// <summary>
	/// 控制翻页按钮开启或置灰
	/// </summary>
	/// <param name="maxpage">Max page.</param>
	public void ControlButtonstate(int maxpage){
		// A list with no pages disables both arrows. Otherwise Right is enabled below the last
		// page and Left above the first. Page 2 of 3 enables both; page 3 of 3 enables only Left.
		if(maxpage <= 0)
		{
			transform.FindChild("Right").GetComponent<BtnChangeBg>().btndisable(true);
	    	transform.FindChild("Left").GetComponent<BtnChangeBg>().btndisable(true);
		}
		else
		{
			if(currpage < maxpage)
	        {
	          transform.FindChild("Right").GetComponent<BtnChangeBg>().btndisable(false);
	        }
	        else
	        {
	          transform.FindChild("Right").GetComponent<BtnChangeBg>().btndisable(true);
	        }

	        if (currpage > 1)
	        {
	          transform.FindChild("Left").GetComponent<BtnChangeBg>().btndisable(false);
	        }
	        else
	        {
	          transform.FindChild("Left").GetComponent<BtnChangeBg>().btndisable(true);
	        }
		}
		
	  }
}
