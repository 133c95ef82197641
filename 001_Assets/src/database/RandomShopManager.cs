/*
 * Holds the random-shop state. That state is a table of shop entries loaded row by row from text,
 * the ten offered entry ids, and three refresh goods with their states. Reassigning ShopItemId
 * raises onShopIdUpt so the slot views redraw. SaveShuabaoId and SaveShuabaoNum store server data
 * and redraw the open window. ChangeSingleItem maps positions 4–6 onto refresh goods 0–2. Buy
 * checks bag space and currency before sending request 577.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class RandomShopManager : MonoBehaviour {
    public GameObject mRShopObj;

    /// <summary>
    /// A refresh count from 0 to 3 still has free refreshes, and from 10 on the limit is reached
    /// (see UpdateShuabaoNum).
    /// </summary>
    private int mfreeSbMaxNum = 3;
    private int mMaxSbNum = 10;
    private int mShuaBaoNum=0;

    /// <summary>
    /// Maps an entry id to a boxed ShopStru. A later row with the same id replaces the earlier one.
    /// </summary>
    private Hashtable ShopTable = new Hashtable();
    public struct ShopStru
    {
        public int id;
        public int num;
        public int price_yb;
        public int itemId;
        public int price_tq;
    }
    /// <summary>
    /// An id of 0 marks an empty slot in AdUI_RShopItemUpt.
    /// </summary>
    private int[] _ShopItemId = new int[10];
    public delegate void OnShopIdUpt();
    public event OnShopIdUpt onShopIdUpt;
    public int[] ShopItemId
    {
        get
        {
            return _ShopItemId;
        }
        set
        {
            // Only a whole-array assignment raises the event. Writing single elements through the
            // getter does not notify the slots.
            _ShopItemId=value;
            if (onShopIdUpt != null) onShopIdUpt.Invoke();
        }
    }
    struct goodStru
    {
        public int goodid;
        public int state;
    };
    /// <summary>
    /// Always three entries after SaveShuabaoId, in the order of positions 4, 5 and 6.
    /// </summary>
    List<goodStru> sbGoodStru = new List<goodStru>();
    private static RandomShopManager randomshopMgr = new RandomShopManager();
    public static RandomShopManager getInstance()
    {
        return randomshopMgr;
    }
    /// <summary>
    /// When this is true, the next SaveShuabaoId skips the slot redraw, and the flag is then
    /// cleared.
    /// </summary>
    public bool mStartSb
    {
        get;
        set;
    }
    public int GetCurrSbNum()
    {
        return mShuaBaoNum;
    }

    /// <summary>
    /// headstr holds the column names. Unknown columns are ignored, columns past the end of itemstr
    /// are skipped, and missing ones stay 0. With no "id" column the row is stored under key 0.
    /// </summary>
    public void LoadShopFromtxt(string[] headstr, string[] itemstr)
    {
        ShopStru ShopStruct = new ShopStru();
        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length) break;
            switch (headstr[i])
            {
                case "id":
                    ShopStruct.id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "num":
                    ShopStruct.num = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "gold":
                    ShopStruct.price_yb = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "item_id":
                    ShopStruct.itemId = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "value":
                    ShopStruct.price_tq = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }
        ShopTable[ShopStruct.id] = ShopStruct;
    }

    /// <summary>
    /// An unknown id returns an all-zero struct, which callers treat as empty.
    /// </summary>
    public ShopStru GetShopStru(int id)
    {
        ShopStru ShopStruct = new ShopStru();
        if (ShopTable[id] != null)
        {
            ShopStruct = (ShopStru)ShopTable[id];
        }
        return ShopStruct;
    }

    //刷新商店界面的铜钱和元宝显示
    public void UpdateGold()
    {
        // Does nothing while the shop window is closed.
        if (mRShopObj)
        {
            RoleManager.RoleMonyStruct ropMonyStruct = RoleManager.getInstance().GetRoleMOnyInfo();
            mRShopObj.transform.FindChild("value/tq").GetComponent<UILabel>().text = DataManager.getInstance().ConvertString(ropMonyStruct.SilverNum);
            mRShopObj.transform.FindChild("value/yb").GetComponent<UILabel>().text = DataManager.getInstance().ConvertString(ropMonyStruct.GoldNum);
        } 
    }

	/// <summary>
	/// Toggles the window. A second call destroys it and clears the reference that the other
	/// methods check.
	/// </summary>
	public void LoadRandomShopUI()
	{
        if (mRShopObj != null)
		{
            DestroyObject(mRShopObj);
			mRShopObj =null;
		}
		else
		{	
            string ui = "AdUI_RandomShopNew";
			mRShopObj=UIManager.AddUIPrefabObj("Anchor_Center", ui,"Button_Close", true, string.Empty);	
		}
	}
	
	/// <summary>
	/// Redraws positions 4–6 only when bshb is false.
	/// </summary>
	void UpdateSbGoods(bool bshb)
	{
		if(!bshb)
		{	
            for (int i = 4; i < 7; i++)
			{
                ChangeSingleItem(i);
			}		
		}
	}

    /// <summary>
    /// Init mode blanks the names and enables every buy button, whatever the goods' states are.
    /// </summary>
    public void SbInitItemData()
    {
        for (int i = 4; i < 7; i++)
        {
            ChangeSingleItem(i,true);
        }		
    }
    //单个更新
    public void ChangeSingleItem(int itempos,bool init=false)
    {                          //三个位置的索引 4 5 6
        Transform RadomParentUrl = mRShopObj.transform.FindChild("RandomWnd");        
        ItemManager.ItemInfoStruct Item_temp = new ItemManager.ItemInfoStruct();
        goodStru goodStruct =sbGoodStru[itempos-4];
        ItemManager.GetItemInfoByid(goodStruct.goodid, ref Item_temp);

        Transform IconParent = RadomParentUrl.FindChild("RandomItem" + itempos);		
        Transform BgParent=IconParent;
        string IconName = IconManager.getInstance().GetbagIconName(Item_temp.ID);
        IconParent.GetComponent<UISlicedSprite>().spriteName = IconName;
		RadomParentUrl=mRShopObj.transform.FindChild("Item");
        Transform GmObj = RadomParentUrl.FindChild("Item" + itempos);
        if (GmObj)
        {
            if (init)
            {
                GmObj.FindChild("name").GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                int pilenum = ItemManager.getMaxpile(Item_temp.ID);
                // A stack size above 1 is appended to the name, so a pile of 5 gives "Namex5".
                GmObj.FindChild("name").GetComponent<UILabel>().text = Item_temp.name + ((pilenum > 1) ? "x" + pilenum : string.Empty);
            }
        }
        if (GmObj)
        {
            if (Item_temp.price == 0)
            {
                GmObj.FindChild("price").GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                // The shown price is the whole stack: unit price 20 × Maxpile 5 gives "100". A
                // price of 0 leaves the label blank.
                GmObj.FindChild("price").GetComponent<UILabel>().text = Item_temp.price * Item_temp.Maxpile + string.Empty;
            }
        }
        if (GmObj)
        {
            GmObj.GetComponent<RaToolTipUpdate>().itemid = Item_temp.ID;
            GmObj.GetComponent<RaToolTipUpdate>().pos = itempos;
        }
       
       
        RadomParentUrl=mRShopObj.transform.FindChild("Item");
        GmObj = RadomParentUrl.FindChild("Item" + itempos);
        if (GmObj)
        {
            if (init)
            {
                GmObj.GetComponent<AdButtonUpdate>().SetActiveState(true);
            }
            else
            {
                // A state other than 1 disables the button and tints the background (0,1,1,1).
                // State 1 fills ItemUpdate and restores white.
                if (goodStruct.state != 1)
                {
                    GmObj.GetComponent<AdButtonUpdate>().SetActiveState(false);

                    BgParent.GetComponent<UISprite>().color = new Color(0, 1, 1, 1);
                }
                else
                {
                    // Converts screen position 4–6 to 1–3.
                    GmObj.GetComponent<ItemUpdate>().pos = itempos - 4 + 1;
                    GmObj.GetComponent<ItemUpdate>().price = Item_temp.price * Item_temp.Maxpile;
                    GmObj.GetComponent<ItemUpdate>().itemid = Item_temp.ID;
                    GmObj.GetComponent<AdButtonUpdate>().SetActiveState(true);
                    BgParent.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
                }                
            }
        }
       
    }

    //更新战宝位置
    void UpdateGmButtonState(int itempos)
    {
        // Applies the same state rule as ChangeSingleItem, but only to the button.
        Transform RadomParentUrl = mRShopObj.transform.FindChild("Item");
        Transform GmObj = RadomParentUrl.FindChild("Item" + itempos);
        if(GmObj)
        {
            if (sbGoodStru[itempos - 4].state != 1)
            {
                GmObj.GetComponent<AdButtonUpdate>().SetActiveState(false);
            }
            else
            {
                GmObj.GetComponent<AdButtonUpdate>().SetActiveState(true);
            }
        }
    }

    //设置刷宝次数
    public void UpdateShuabaoNum()
    {
        Transform RadomParentUrl = mRShopObj.transform.FindChild("tishi2");
        // For example, a count of 2 shows 1 free refresh left, and a count of 3 shows 0. A count
        // of 5 says free refreshes are used up. A count of 10 or more shows the limit text and
        // disables the refresh button.
        if (mfreeSbMaxNum-mShuaBaoNum >= 0)
        {
            RadomParentUrl.GetComponent<UILabel>().text = "今天剩余" + (mfreeSbMaxNum - mShuaBaoNum) + "次免费刷新机会！";
        }
        else if (mShuaBaoNum >= mMaxSbNum)
        {
            RadomParentUrl.GetComponent<UILabel>().text = "今日刷宝次数超限!";  
            ControlLgTishi(false); 
        }
        else
        {
            RadomParentUrl.GetComponent<UILabel>().text ="今日免费刷宝次数已用完!";   
        }
    }
    //是否达到上限
    public bool GetSbNumlimit()
    {
        return mShuaBaoNum >= mMaxSbNum;
    }

    public void SaveShuabaoNum(int id, int num)
    {
        // Data for any other player is ignored.
        if (id != GlobalObject.gMySelfId)
        {
            return;
        }
        mShuaBaoNum = num;
        if (mRShopObj != null)
        {
            UpdateShuabaoNum();
        }
    }
    public void SaveShuabaoId(int id,int goodid1,int state1,int goodid2,int state2,int goodid3,int state3)
    {
        if (id != GlobalObject.gMySelfId)  
        {
            return;
        }
        // goodStruct is a value type, so each Add stores a separate copy before the fields are
        // overwritten.
        sbGoodStru.Clear();
        goodStru goodStruct;
        goodStruct.goodid = goodid1;
        goodStruct.state = state1;
        sbGoodStru.Add(goodStruct);

        goodStruct.goodid = goodid2;
        goodStruct.state = state2;
        sbGoodStru.Add(goodStruct);

        goodStruct.goodid = goodid3;
        goodStruct.state = state3;
        sbGoodStru.Add(goodStruct);
		// The data is always stored, but it is redrawn only while the window exists.
		if (mRShopObj!=null)
		{			
			UpdateSbGoods(mStartSb);
            mStartSb = false;
		}
    }

    /// <summary>
    /// 控制刷新按钮是否可用
    /// </summary>
    /// <param name="bshow"></param>
    public void ControlLgTishi(bool bshow)
    {
        if (mRShopObj)
        {
            Transform RadomParentUrl = mRShopObj.transform.FindChild("Button_Refresh");
            RadomParentUrl.GetComponent<AdButtonUpdate>().SetActiveState(bshow);
        }
    }

    public void GetShuabaoGoods(int pos,ref int goodid,ref int state)
    {
        // An out-of-range pos leaves goodid and state unchanged.
        if (pos >= sbGoodStru.Count)
        {
            return;
        }
        goodStru goodstru = sbGoodStru[pos];
        goodid=goodstru.goodid;
        state = goodstru.state;
    }

    public void SendSbEvent()
    {
        if (mRShopObj)
        {
            mRShopObj.GetComponent<RandomShopUpdate>().SbEvent();
        }
    }
    #region 商城售出数据
    //买
    public void Buy(int id,int price,bool isYb)
    {
        // Both checks are local, and only when both pass is the request sent.
        if (BagManager.getInstance().GetBagCapaCity() < 1)
        {
            WarnInfoManager.getInstance().ShowWarnFram("包裹已满!",0);
            return;
        }
        // A price equal to the balance is allowed; only a strictly larger price is refused.
        if (price > (isYb ? RoleManager.getInstance().GetRoleMOnyInfo().GoldNum :
                                   RoleManager.getInstance().GetRoleMOnyInfo().SilverNum))
        {
            WarnInfoManager.getInstance().ShowWarnFram(isYb?"元宝不够!":"铜钱不够!",0);
            return;
        }
        SocketSend.SendDataToServer("d%d",577,id);
    }
    #endregion
 
}
