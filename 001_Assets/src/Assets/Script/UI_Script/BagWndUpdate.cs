/*
 * Runs the bag window's tab switching, close, tidy and shop buttons, and turns a horizontal mouse
 * swipe over the BagItem area into a page change. A press and its release are matched across
 * frames. A press that raycasts onto BagItem stores the hit point and sets the static isHit. A
 * release over the same area compares the x positions. Sale and openLDView read the selected item
 * from the static frameobj and menuObj.
 */
using UnityEngine;
public class BagWndUpdate :AllWndEvent {
	/// <summary>
	/// The smallest horizontal travel, in world units, between press and release that counts as a
	/// page swipe. A 0.05 drift is ignored, while a 0.3 swipe turns one page.
	/// </summary>
	const float distance = 0.1f;
	private Vector3 hitPos;
	public static bool isHit =false;
	static GameObject menuObj=null;
	static GameObject frameobj;
	void Start () {
        cWndId = 160;
        int VipLevel = VipManager.getInstance().currLevel;
        // The shop button is shown only when the VIP table value at column 11 for the current
        // level is positive.
        bool isKjt = VipManager.getInstance().GetVipValue(VipLevel, 11) > 0;
        transform.FindChild("Button_Shop").gameObject.SetActive(isKjt);
	}
	
	void CloseWndClick(){
        gameObject.active = false;
	}
	
	void CloseWnd(){
		BagManager.getInstance().DestroyBagWnd();
	}

    //整理背包
    void TidyBagClick()
    {
        BagManager.getInstance().TidyBagEvent();
    }

	//出售
	void Sale(){
		int index=frameobj.GetComponent<DropItemUpdate>().posindex;
		int type=frameobj.GetComponent<DropItemUpdate>().type;
		int iconid=frameobj.GetComponent<DropItemUpdate>().iconid;
		ShopManager.Sale(type,index,frameobj.GetComponent<BagWndTooltip>().itemid);
		Destroy(GameObject.Find("Menu_Bag"));
	}
	//鉴定
	void openLDView(){
		int itemId=frameobj.GetComponent<BagWndTooltip>().itemid;
		LDManager.getInstance().LoadLdWnd(itemId);
		Destroy(menuObj);		
	}

    void LoadAll()
    {
        // Switching to a different category starts it at page 0. Clicking the tab that is already
        // open keeps the current page. The same pattern holds for the other Load methods, each
        // pairing a bag type with its own cWndId.
        if (BagManager.currBagType != 0)
        {
            BagManager.page = 0;
        }
        cWndId = 160;
        BagManager.getInstance().refreshBag(0);
    }
    void LoadRwwp()
    {
        if (BagManager.currBagType != 3)
        {
            BagManager.page = 0;
        }
        cWndId = 163;
        BagManager.getInstance().refreshBag(3);
    }
    void LoadDj()
    {
        if (BagManager.currBagType != 2)
        {
            BagManager.page = 0;
        }
        cWndId = 162;
        BagManager.getInstance().refreshBag(2);
    }
    void LoadZb()
    {
        if (BagManager.currBagType != 1)
        {
            BagManager.page = 0;
        }
        cWndId = 161;
        BagManager.getInstance().refreshBag(1);
    }
    void OpenShop()
    {
        ShopManager.OpenShopView(209, 101);
    }

	void Update () {
		if (Input.GetMouseButtonDown(0)||Input.GetMouseButtonDown(1)) {
			Ray mray=GameObject.Find("Camera").camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitinfo;
			if(Physics.Raycast(mray,out hitinfo)){
				// A hit counts if the collider is BagItem itself or any object beneath it.
				if(hitinfo.collider.transform.IsChildOf(transform.FindChild("BagItem"))||hitinfo.collider.transform==transform.FindChild("BagItem")){
					isHit=true;
					hitPos=hitinfo.point;
				}
			}
		}
		if (Input.GetMouseButtonUp(0)||Input.GetMouseButtonUp(1)) {
			Ray mray=GameObject.Find("Camera").camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitinfo;
			if(Physics.Raycast(mray,out hitinfo)){
				if(hitinfo.collider.transform.IsChildOf(transform.FindChild("BagItem"))||hitinfo.collider.transform==transform.FindChild("BagItem")){
					if (isHit) {
						isHit=false;
						// While an item tooltip is open the release does no paging, but isHit has
						// already been cleared, so the next swipe needs a fresh press.
						if(BagManager.getInstance().mBagTipsObj){
							return;
						}
						float distanceX=hitinfo.point.x-hitPos.x;
						if (Mathf.Abs(distanceX)>distance) {
							// A rightward drag (positive x) goes back a page and a leftward drag
							// goes forward. For example, a press at x=1.0 and a release at x=0.8
							// give -0.2, so the page rises by 1. The page is not clamped here.
							BagManager.page+=distanceX>0?-1:1;
						}
					}
				}
			}
		}
	}
}
