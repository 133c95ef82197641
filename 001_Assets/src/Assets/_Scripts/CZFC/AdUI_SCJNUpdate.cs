/*
 * Drives the medicine panel of the skill window. LoadWnd caches the list, material and left-side
 * transforms, rebuilds the list for the category in btnSort and initialises the matching left-hand
 * button. The four Load handlers switch category through LoadDyList. LoadDyList builds one row per
 * medicine id, marks its learned state from ScJnManager and opens the first row's details. Start
 * separately lays out the craft buttons by VIP level.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdUI_SCJNUpdate : AllWndEvent {

    private Transform dyListTrans;
    private Transform clListTrans;
    private Transform szTrans;
    public static GameObject wndObj;

    /// <summary>
    /// Static, so the last chosen category (1 to 4, matching getBtnName) survives closing and
    /// reopening the window.
    /// </summary>
    private static int btnSort = 1;

    // Use this for initialization
    void Start() 
    {
        int vipLevel = VipManager.getInstance().currLevel;
        // A positive DQLD VIP value shows the ingot craft button and moves the normal craft button
        // left to make room. Otherwise the ingot button is hidden and the normal one sits further
        // right.
        bool canQuickCraft = VipManager.getInstance().GetVipValue(vipLevel,(int)VipType.DQLD)>0;
        if(canQuickCraft)
        {
            transform.FindChild("AdItem_Liandan/Button_LD").localPosition = new Vector3(141.2024f,-200.82f,-1f);
            transform.FindChild("AdItem_Liandan/Button_YBLD").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("AdItem_Liandan/Button_LD").localPosition = new Vector3(216.26f,-200.82f,-1f);
            transform.FindChild("AdItem_Liandan/Button_YBLD").gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update() {

    }

    public void LoadWnd()
    {
        // wndObj is static, so it points at the most recently loaded instance.
        wndObj=gameObject;
        dyListTrans = transform.FindChild("AdItem_Liandan/Danyao_Back/DyList");
        clListTrans = transform.FindChild("AdItem_Liandan/Cailiao_Back");
        szTrans = transform.FindChild("AdItem_Liandan/LeftBack");

        // LoadDyList uses dyListTrans, so the transforms above must be found first.
        LoadDyList(btnSort);

        Transform tran = transform.FindChild("LeftMuliButton/" + getBtnName(btnSort));
        AdButtonUpdate btnscupt = tran.GetComponent<AdButtonUpdate>();
        btnscupt.InitButEvent();

    }

    string getBtnName(int type)
    {
        // Any type outside 1 to 4 yields an empty name.
        string name = string.Empty;
        switch(type)
        {
            case 1:
                name = "Button_LiliangDan";
                break;
            case 2:
                name = "Button_LingliDan";
                break;
            case 3:
                name = "Button_ShenfaDan";
                break;
            case 4:
                name = "Button_TizhiDan";
                break;
        }
        return name;
    }

    //加载单药品界面
    void LoadDyList(int type)
    {
        btnSort = type;

        //刷新前清空列表
        List<Transform> childs=new List<Transform>();
        for(int i=0;i<dyListTrans.GetChildCount();i++)
        {
            childs.Add(dyListTrans.GetChild(i));
        }
        // Detaching takes the old rows out of the table at once. Destroy only removes them at the
        // end of the frame, so without this the Reposition below would still lay them out.
        dyListTrans.DetachChildren();

        foreach(Transform child in childs)
        {
            Destroy(child.gameObject);
        }

        List<int> idList = MedicineManager.getInstance().GetidBytype(type);
        bool first=true;
        foreach (int id in idList)
        {
           GameObject go=UIManager.AddSinglePrefabObj(dyListTrans, "AdItem_dy");
           go.name = "AdItem_dy"+id;

            ///判断技能学习状态
            int bh=ScJnManager.getInstance().GetScJnData(id).bh;

            bool usestate = ScJnManager.getInstance().getDyIfUse(bh);

            Transform tran = go.transform.FindChild("Xuexi");
            if (!usestate)
            {
                tran.GetComponent<UISprite>().spriteName = "B_title_wxh";
            }
            else
            {
                tran.GetComponent<UISprite>().spriteName = "B_title_yxh";
            }



            //记录技能id
            go.GetComponent<ScItemUpdate>().itemid = id;
            go.GetComponent<ScItemUpdate>().usestate=usestate;

            //更改技能图标
            tran = go.transform.FindChild("Icon");
            string icon = MedicineManager.getInstance().GetDyInfo(id).icon;
            tran.GetComponent<UISprite>().spriteName = icon;
           
            //自动打开第一个药品详情界面
            if(first)
            {
                // Clicking the first row in code selects it and loads its detail window, so
                // details appear as soon as the list is built.
                go.GetComponent<ScItemUpdate>().ButtonEvent();
                first=false;
            }

            // Runs after each row is added, so the table is laid out again for every row.
            dyListTrans.GetComponent<UITable>().Reposition();
        }

        //新手引导中打开体质丹列表时,进行下一步引导
        if (NewHandManager.mCurrGuideId == 24)
        {
            if (type == 4)
            {
                NewHandManager.getInstance().NextGuideControl();
            }
        }
    }

    //力量丹列表
    void LoadLiLiang()
    {
        // Clicking the category already shown does nothing, so the list and selection are kept.
        if (btnSort == 1) return;
        LoadDyList(1);
    }

    //灵力丹列表
    void LoadLinLi()
    {
        if (btnSort == 2) return;
        LoadDyList(2);
    }

    //身法丹列表
    void LoadShenFa()
    {
        if (btnSort == 3) return;
        LoadDyList(3);
    }

    //体质丹列表
    void LoadTiZhi()
    {
        if (btnSort == 4) return;
        LoadDyList(4);
    }
}
