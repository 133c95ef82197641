/*
 * Builds a paged strip of partner entries, at most five at a time, for choosing which partner goes
 * treasure digging. Start calls SetPartner once in init mode, which jumps to the view that holds
 * lastPartnerId; left and right move the start offset by one. SetPartner rebuilds the grid and
 * skips ids 0 and 999. When no entry is listed it warns and closes. When exactly one entry is
 * listed it sends the dig request at once and closes. Otherwise it resizes the panel through
 * SetPos and refreshes the arrows through ShowPagBtn, both of which read PartnerCount set at the
 * top of SetPartner.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdTips_WabaoUpdate : MonoBehaviour {
    public int page;
    public int WabaoSort;
    private Transform gridTrans;
    private GameObject PageLeft;
    private GameObject PageRight;
    /// <summary>
    /// Static, so the value outlives this window; any listed entry with this id gets its chose
    /// marker turned on, and in init mode it decides the starting view.
    /// </summary>
    public static int lastPartnerId = 0;
	void Awake () {
        gridTrans = transform.FindChild("MenuList/MenuGrid");
        PageLeft = transform.FindChild("Button_Left").gameObject;
        PageRight = transform.FindChild("Button_Right").gameObject;
	}
	
	void Start () {
        SetPartner(0, true);
	}

    private void SetPartner(int page = 0, bool isInit = false)
    {
        PartnerManager.InitPartnerSort();//初始化
        List<int> partnerList = PartnerManager.getPartnerList();
        // The list length minus one, e.g. a list of 6 gives 5; SetPos and ShowPagBtn read it.
        PartnerCount = partnerList.Count - 1;
        // Rejects negative offsets and any offset whose five-entry window runs past the list, but
        // always accepts 0; e.g. with 7 entries offset 2 passes (7 is not above 7) while offset 3
        // returns and leaves the current view as it was.
        if (page < 0 || (page + 5 > partnerList.Count && page != 0))
        {
            return;
        }
        this.page = page;
        UIManager.ClearGridlist(gridTrans);
        int chose = 0;
        int tpage = 0;
        bool isHas999 = false;
        if (isInit)
        {
            // Init mode locates lastPartnerId, and an index found after a 999 entry is shifted
            // down by one. E.g. the id at index 12 with a 999 before it gives chose 11, tpage 2,
            // so the view starts from offset 2.
            for (int i = 0; i < partnerList.Count; i++)
            {
                if (partnerList[i] == 999)
                {
                    isHas999 = true;
                }
                if (partnerList[i] == lastPartnerId)
                {
                    chose = isHas999 ? i - 1 : i;
                    tpage = chose / 5;
                    page = tpage;
                    this.page = page;
                    chose = chose - tpage * 5;
                    break;
                }
            }
        }
        // j counts entries actually added. The loop starts at page + 1, so index page and
        // everything before it are not shown. Once five are added the rest are still walked but
        // skipped.
        int j = 0;
        for (int i = page + 1; i < partnerList.Count; i++)
        {
            int partnerId = partnerList[i];
            // Ids 0 and 999 are never shown and never count toward the five.
            if (partnerId == 0 || partnerId == 999) continue;
            if (j > 4) continue;
            GameObject child = UIManager.AddSinglePrefabObj(gridTrans, "AdTips_WabaoItem");
            if (partnerList[i] == lastPartnerId)
            {
                child.transform.FindChild("chose").gameObject.SetActive(true);
            }
            // Each item carries its partner id and the current WabaoSort on its WabaoSelect
            // component.
            child.GetComponent<WabaoSelect>().PartnerId = partnerId;
            child.GetComponent<WabaoSelect>().KSort = WabaoSort;
            //伙伴头像
            int partnerIconId = PartnerManager.GetPartnerIconId(partnerId);
            child.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetLineIconName(partnerIconId, partnerId);
            //伙伴名
            child.transform.FindChild("Name").GetComponent<UILabel>().text = PartnerManager.getName(partnerId);
            j++;
        }
        if (j == 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("您目前没有伙伴可进行挖宝", WarnWndType.WANRN_INFO);
            Destroy(gameObject);
        }
        else if (j == 1)
        {
            // With only one entry there is nothing to choose, so the first id in the list that is
            // neither 0 nor 999 is sent in message 599 together with WabaoSort and the static
            // AdUI_WabaoUpdate.type.
            int partnerId = 0;
            foreach (int pid in partnerList)
            {
                if (pid != 999 && pid != 0)
                {
                    partnerId = pid;
                    break;
                }
            }
            MusicEffectUpdate.PlayOneShotByID(1012);
            SocketSend.SendDataToServer("d%d%d%d", new object[] { 599, WabaoSort, partnerId, AdUI_WabaoUpdate.type });
            Destroy(gameObject);
        }
        else
        {
            // Two or more entries: the panel is sized from PartnerCount, not from j.
            SetPos(PartnerCount);
        }
        // Destroy takes effect after the current frame's update, so this still runs on the objects
        // even in the two branches above that destroy the window.
        ShowPagBtn();
    }
    //设置位置
    private void SetPos(int count)
    {
        Transform mainpanel = transform.FindChild("mainpanel");
        Transform menuList = transform.FindChild("MenuList");
        // Counts 2 to 5 widen the background and shift the list left step by step; any other
        // count, above 5 or below 2, uses the widest scale with the five-entry offset.
        switch (count)
        {
            case 2:
                mainpanel.localScale = new Vector3(0.38f, 0.97f, 1f);
                menuList.localPosition = new Vector3(-64.25f, 24.6f, -2f);
                break;
            case 3:
                mainpanel.localScale = new Vector3(0.58f, 0.97f, 1f);
                menuList.localPosition = new Vector3(-122.7f, 24.6f, -2f);
                break;
            case 4:
                mainpanel.localScale = new Vector3(0.75f, 0.97f, 1f);
                menuList.localPosition = new Vector3(-189.6f, 24.6f, -2f);
                break;
            case 5:
                mainpanel.localScale = new Vector3(0.93f, 0.97f, 1f);
                menuList.localPosition = new Vector3(-250.6f, 24.6f, -2f);
                break;
            default:
                mainpanel.localScale = new Vector3(1.06f, 0.97f, 1f);
                menuList.localPosition = new Vector3(-250.6f, 24.6f, -2f);
                break;
        }
    }

    //点击按钮设定
    private void ShowPagBtn()
    {
        // Left shows when the offset is above 0. Right shows while offset + 5 is under
        // PartnerCount, e.g. PartnerCount 7 shows it only at offsets 0 and 1.
        PageLeft.SetActive(page > 0);
        PageRight.SetActive(page + 5 < PartnerCount);
    }


	// Update is called once per frame
	void Update () {       
	    
	}

    /// <summary>
    /// Steps the start offset by one entry, not by a page of five; SetPartner leaves the view
    /// unchanged when the new offset is rejected.
    /// </summary>
    private void left()
    {
        SetPartner(this.page - 1);
    }

    private void right()
    {
        SetPartner(this.page + 1);
    }
    /// <summary>
    /// Set from the list length at the start of every SetPartner call, before any early return.
    /// </summary>
    int PartnerCount; //用来记录加载出来的伙伴数
}
