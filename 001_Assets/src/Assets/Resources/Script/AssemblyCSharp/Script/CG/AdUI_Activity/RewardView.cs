/*
 * Builds the reward panel as a toggle: open creates the window, or destroys it if it is already
 * up. loadJLWnd swaps in the type 0 (claimable) or type 1 panel and stores its grid in JlItemGrid.
 * AddAllRewardBtn then fills that grid from MsgManager.msgList_1, picking each message by
 * comparing the current time with its timeOutTime and pastTime. SetInfo binds each row's claim
 * button to its message, and the static type must be set before loadJLWnd runs.
 */
using UnityEngine;

public class RewardView : MonoBehaviour 
{

	
	/// <summary>
	/// Scratch slot for the message being turned into a row; every row reuses it, so afterwards it
	/// holds the last one.
	/// </summary>
	private static Msg msg;

	static GameObject rewardWndObj;

	public static int type = 0;           //领取奖励type=0；历险奖励type=1

    static GameObject btn = null;
    public static Transform JlItemGrid = null;

	public static void open()
	{

        if (rewardWndObj == null)
        {
			type = 0;
            rewardWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_LXJL", "Button_Close", true, string.Empty);
            loadJLWnd();
        }
        else
        {
            MonoBehaviour.Destroy(rewardWndObj);
            rewardWndObj = null;
        }
    }



    public static void loadJLWnd()
    {
        GameObject rewardParentWnd = GameObject.Find("AdUI_LXJL");
        // Destroy takes effect at the end of the frame, so the old panel still exists briefly; the
        // new one gets the same name so the next call finds and replaces it.
        GameObject rewardWnd = GameObject.Find("LxjlWnd");
        if (rewardWnd)
        {
            Destroy(rewardWnd);
        }

        // Only type 0 and type 1 build a panel; type 0 also runs MsgManager.CheckGetAll once its
        // rows exist.
        if (type == 0)//领取奖励
        {
            rewardWnd = UIManager.AddSinglePrefabObj(rewardParentWnd.transform, "AdItem_LQJL");
			rewardWnd.name = "LxjlWnd";
            Transform Jlgrid = rewardWnd.transform.FindChild("Item/LxjlGrid").transform;
			JlItemGrid = Jlgrid;

			AddAllRewardBtn();
			MsgManager.CheckGetAll();
        }
        else if (type == 1)//历练奖励
        {
            rewardWnd = UIManager.AddSinglePrefabObj(rewardParentWnd.transform, "AdItem_LXJL");

			rewardWnd.name = "LxjlWnd";
			
			Transform Jlgrid = rewardWnd.transform.FindChild("Item/LxjlGrid").transform;

			JlItemGrid = Jlgrid;

			AddAllRewardBtn();
        }



        rewardWnd.transform.localPosition = new Vector3(30, -10, -5f);
    }



	//添加所有
	public static void AddAllRewardBtn()
    {
		Transform jlItemGrid = JlItemGrid;

		MsgManager.RewardCount_normal = 0;
		MsgManager.RewardCount_timeout = 0;
		MsgManager.isAdding = true;
		
		int jxCount = 0;
		int lqCount = 0;

        // Each message falls into at most one band: now < timeOutTime is shown only for type 0,
        // timeOutTime <= now < pastTime only for type 1, and later ones are skipped. Example: with
        // timeOutTime 100 and pastTime 200, the message shows in the claim panel at 50, in the
        // other panel at 150, and in neither at 250.
        for (int i = 0; i < MsgManager.msgList_1.Count; i++)
        {
			if(UIManager.GetCurrTime() < MsgManager.msgList_1[i].timeOutTime)
			{

				if(type == 0)
				{
					btn = UIManager.AddSinglePrefabObj(jlItemGrid, "AdItem_JLP");
					// msgNormalList is appended to here, not cleared.
					MsgManager.msgNormalList.Add(MsgManager.msgList_1[i]);
					msg = MsgManager.msgList_1[i];
					
					Transform JL1 = btn.transform.FindChild("JL1");
					JL1.FindChild("jiangli").GetComponent<UILabel>().text = msg.msg;
					Transform Button_LQ = JL1.FindChild("Button_LQ");
					SetInfo(Button_LQ.gameObject, msg);

					int tempItemID = JJCRewardManager.getItemId(msg.rewardId);
					// An item id of 0 means the reward has no item, so the icon panel is hidden;
					// otherwise the icon and a "name xN" count are filled in.
					if(tempItemID == 0)
					{
						JL1.FindChild("mainpanel").gameObject.SetActive(false);
					}
					else
					{
						string tempIconID = IconManager.getInstance().GetbagIconName(tempItemID);
						string tempName = ItemManager.GetItemMisc(tempItemID);
						int tempNum = JJCRewardManager.GetItemNum(msg.rewardId);
						JL1.FindChild("mainpanel/IconBack").GetComponent<UISprite>().spriteName = tempIconID;
						JL1.FindChild("wupin").GetComponent<UILabel>().text = tempName + " x" + tempNum;
					}


					lqCount++;
					continue;
				}
			}
			else if(UIManager.GetCurrTime() < MsgManager.msgList_1[i].pastTime)
			{
				if(type == 1)
				{
					btn = UIManager.AddSinglePrefabObj(jlItemGrid, "AdItem_JLP");
					msg = MsgManager.msgList_1[i];
					
					Transform JL1 = btn.transform.FindChild("JL1");
					JL1.FindChild("jiangli").GetComponent<UILabel>().text = msg.msg;
					Transform Button_LQ = JL1.FindChild("Button_LQ");
					SetInfo(Button_LQ.gameObject, msg);
					
					
					int tempItemID = JJCRewardManager.getItemId(msg.rewardId);
					if(tempItemID == 0)
					{
						JL1.FindChild("mainpanel").gameObject.SetActive(false);
					}
					else
					{
						
						string tempIconID = IconManager.getInstance().GetbagIconName(tempItemID);

						string tempName = ItemManager.GetItemMisc(tempItemID);
						int tempNum = JJCRewardManager.GetItemNum(msg.rewardId);
						JL1.FindChild("mainpanel/IconBack").GetComponent<UISprite>().spriteName = tempIconID;
						JL1.FindChild("wupin").GetComponent<UILabel>().text = tempName + " x" + tempNum;
					}
					jxCount++;
					continue;
				}

			}
        }
	}

	//添加选择按钮
	public static void SetInfo(GameObject btn , Msg msg)
	{
		// The claim button prefab must carry BtnRewardUpdate, and the message is stored on it for
		// the click to use.
		BtnRewardUpdate btnRewardUpdate = btn.GetComponent<BtnRewardUpdate>();
		btnRewardUpdate.msg = msg;
	}
}
