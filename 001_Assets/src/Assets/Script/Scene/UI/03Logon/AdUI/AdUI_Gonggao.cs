/*
 * Builds the announcement panel from the parallel arrays titles, texts and btnBg, which are read
 * with the same index and so must keep the same length. Start adds one item under the grid for
 * each title. It passes that item its button sprite, the shared title and text labels, and its own
 * strings, and calls InitButEvent only on the first item.
 */
using UnityEngine;

public class AdUI_Gonggao : AllWndEvent {

    string[] titles = { "新手礼包", "每日登录" };
    string[] texts = { "1.可以使用点金术次数增加至3次\n2.可购买体力次数增加至2次\n3.每天免费赠送1个贴心礼物，增加专属礼物赠送次数至2次。",
                         
                         @"1.获得青铜礼包，使用后可获得15万铜币，1级丹药每种各一个。"};

    string[] btnBg = { "B_title_bosshl", "B_title_mrdl_" };

    Transform Grid;
    UILabel title;
    UILabel text;

    void Awake()
    {
        Grid = this.transform.FindChild("LeftMuliButton/grid");
        title = this.transform.FindChild("text/Vip_Title").GetComponent<UILabel>();
        text = this.transform.FindChild("text/Vip_text").GetComponent<UILabel>();
    }
	// Use this for initialization
    void Start()
    {
        for (int i = 0; i < titles.Length; ++i )
        {
            GameObject obj = UIManager.AddSinglePrefabObj(Grid, "AdUI_GonggaoItem");
            obj.GetComponent<AdUI_GonggaoItem>().Set(btnBg[i], title, text, titles[i], texts[i]);
            if (i == 0)
                obj.GetComponent<AdButtonUpdate>().InitButEvent();
            
        }
        // Set once after all items are added, so the grid lays them all out together.
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
