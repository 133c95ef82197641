/*
 * Handles drag and drop between lineup slot icons, where each slot holds an item id, slot type,
 * index and place. OnDrop runs on the target slot and checks the drop against the guide state,
 * slot types and a grade-based lineup size. It then sends INLINE or UNLINE commands, or swaps type
 * 3 slots locally and renumbers them through refreshOrder. On a mouse release over another slot
 * that OnDrop did not handle, Update sends a removal for the dragged item. The static placeobj
 * flag links these two paths.
 */
using UnityEngine;

public class LineDragUpdate : DragBaseUpdate
{
    /// <summary>
    /// id is the LineupManager key, and 0 marks an empty slot. type 1 and 2 pick OnDrop's branches,
    /// and type 3 items are swapped on the client.
    /// </summary>
    public int type = 0;
    public int index = 0;
    /// <summary>
    /// OnDrop refuses any drop onto a slot whose place is 0.
    /// </summary>
    public int place = 0;
    public int id = 0;

    private GameObject currobj;

    private bool bshine = false;
    private Transform shinetrans = null;
    private float shinealpha = 1.0f;

    /// <summary>
    /// Shared by all slots. OnDrop sets it when it completes, and Update clears it on the next
    /// release so that the release fallback is skipped once.
    /// </summary>
    private static bool placeobj = false;
	
    void Start()
    {
        DROP_SLEEP_TIME = 0.0f;
        dragObj = transform.FindChild("Icon").gameObject;
        // The highlight stays hidden until SetShine or SetShineActive shows it.
        shinetrans = transform.FindChild("Select");
        SetShineActive(false);
    }
	
    void Update()
    {
        // Fades by 0.01 per frame and jumps back to 1 once it reaches 0.01, which gives about 99
        // frames per cycle.
        if (bshine && shinetrans)
        {
            shinetrans.GetComponent<UISprite>().alpha = shinealpha;
            shinealpha -= 0.01f;
            if (shinealpha <= 0.01f) shinealpha = 1f;
        }

        if (dragid == 0)
		{
			return;
		}

        // Fallback on release: it acts only when the hit object is a LineDragUpdate slot with a
        // nonzero dragid, placeobj is false, the hit slot is not the dragged one and finDutTime is
        // set.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            SetReleaseMose();
            GameObject frameobj = GetHitObjid();
            if (frameobj == null)
			{
				return;
			}

            if (frameobj.GetComponent<LineDragUpdate>() == false)
            {
                return;
            }

            if (frameobj.GetComponent<LineDragUpdate>().dragid == 0)
            {
                return;
            }

            if (placeobj == false)
            {
                if (frameobj != dragItemObj)
                {
                    if (!finDutTime)
                    {
                        return;
                    }

                    DragDownLine(DragBaseUpdate.dragItemObj);
                }

            }
            placeobj = false;
        }
    }
	
    /// <summary>
    /// Runs on the target slot, with the dragged slot passed as frameobj. Any early return leaves
    /// placeobj false, so Update's release fallback can still act.
    /// </summary>
    void OnDrop(GameObject frameobj)
    {
        if (!frameobj.GetComponent<LineDragUpdate>())
            return;

        if (!frameobj.GetComponent<LineDragUpdate>().finDutTime)
        {
            return;
        }

        if (place == 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("不能放置", WarnInfoManager.FontType.Red);
            return;
        }

        if (GetComponent<DragBaseUpdate>().dragid == 0) return;

        // While a guide step is active (mCurrGuideId is nonzero), only the guide's own slot
        // accepts drops.
        bool GuideObjctFlag = NewHandManager.getInstance().JudgeifGuideObj(transform);
        bool IfGuiding = NewHandManager.mCurrGuideId == 0 ? false : true;

        if (!GuideObjctFlag && IfGuiding)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("引导中...", WarnInfoManager.FontType.Red);
            return;
        }

        // dragitem belongs to this target slot and frameitem to the dragged slot. dragitem is null
        // when the table has no item under this slot's id.
        ItemBaseClass dragitem = LineupManager.GetItem(id);
        int dragid = frameobj.GetComponent<LineDragUpdate>().id;
        if (dragid == 0)
        {
            return;
        }

        ItemBaseClass frameitem = LineupManager.GetItem(dragid);
        int oldpos = frameitem.mItemStru.oldpos;
        if (type == 1)		//未上阵的应用
        {
            DragDownLine(frameobj);
        }
        else if (type == 2)
        {
            if (place != 0)		//阵型位干净
            {
                // bagitem stays true unless the target holds a partner, that is, a nonzero
                // partnerid.
                bool bagitem = true;
                if (dragitem != null && dragitem.mItemStru.partnerid != 0)	//未放置的几个位置之间的交换
                {
                    bagitem = false;
                }

                if (bagitem)		//从背包中拖拽
                {
                    if (frameitem.mItemStru.type == type)	//阵型位之间互相交换
                    {
                        // A move inside the lineup does not change the count, so <= is enough;
                        // adding a partner uses <. At grade 12 GetPlaceNum is 3: with 3 partners
                        // placed a move is allowed, but a fourth partner is refused.
                        if (PartnerManager.GetLineupPartnerNum() <= GetPlaceNum())
                        {
                            // INLINE moves the dragged item from its old position to this slot's
                            // index.
                            if (frameitem.mItemStru.type != 3)
                            {
                                SocketSend.SendDataToServer("d%d%d", (int)CmdID.INLINE, frameitem.mItemStru.oldpos, this.index);
                            }
                            else
                            {
                                exchangeObj(currobj, frameobj, oldpos);
                            }
                        }
                    }
                    else
                    {
                        if (frameitem.mItemStru.type == 3)
                        {
                            exchangeObj(currobj, frameobj, oldpos);
                            return;
                        }

                        if (PartnerManager.GetLineupPartnerNum() < GetPlaceNum())	//人数限制
                        {
                            SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, frameitem.mItemStru.partnerid, this.index);
                        }
                        else
                        {
                            WarnInfoManager.getInstance().ShowWarnInfo("超过上阵人数", WarnInfoManager.FontType.Red);
                        }
                    }
                }
                else				//伙伴与伙伴之间交换
                {
                    if (PartnerManager.GetLineupPartnerNum() <= GetPlaceNum())		//不超过上阵预定人数
                    {
                        if (frameitem.mItemStru.type == type)		//阵型位之间互相交换
                        {
                            SocketSend.SendDataToServer("d%d%d", (int)CmdID.INLINE, frameitem.mItemStru.oldpos, index);
                        }
                        else
                        {
                            if (dragitem == null)			//将空位放到有人位置，将原来的人设置为下阵
                            {
                                int oldergrade = frameobj.GetComponent<LineDragUpdate>().index;
                                SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, 0, oldergrade);
                                SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, frameitem.mItemStru.partnerid, index);
                                return;
                            }
                            else		//有人位置和背包中人互相交换
                            {
                                // Clears the target's old position, then places the dragged
                                // partner at this index. If the target holds partner 999, a
                                // warning is shown instead.
                                if (dragitem.mItemStru.partnerid != 999)
                                {
                                    SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, 0, dragitem.mItemStru.oldpos);
                                    SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, frameitem.mItemStru.partnerid, index);
                                }
                                else
                                {
                                    WarnInfoManager.getInstance().ShowWarnInfo("主角不能下阵", WarnInfoManager.FontType.Red);
                                }
                            }
                        }
                    }
                }
            }
            // If this slot was the guide target, both highlights go off and the guide advances.
            if (GuideObjctFlag)
            {
                frameobj.GetComponent<LineDragUpdate>().SetShineActive(false);
                SetShineActive(false);
                NewHandManager.getInstance().NextGuideControl();
                NewHandManager.getInstance().DestoryGuideObjlist(transform);
            }
        }
		
		placeobj = true;
    }
	
    /// <summary>
    /// Swaps id, type, place and the Icon sprite names between the slot under the cursor and the
    /// dragged slot. The slot under the cursor is re-read with GetHitObjid, so the currobj argument
    /// is replaced. Stores this slot's index in XyManager.XyCgFriendPos and renumbers the slots;
    /// nothing is sent to the server.
    /// </summary>
    private void exchangeObj(GameObject currobj, GameObject frameobj, int oldpos)
    {
        currobj = GetHitObjid();
        XyManager.XyCgFriendPos = transform.GetComponent<LineDragUpdate>().index;
        LineDragUpdate curr_data = currobj.GetComponent<LineDragUpdate>();
        LineDragUpdate frame_data = frameobj.GetComponent<LineDragUpdate>();

        LineDragUpdate temp_data = new LineDragUpdate();
        temp_data.id = curr_data.id;
        temp_data.type = curr_data.type;
        temp_data.place = curr_data.place;

        curr_data.id = frame_data.id;
        curr_data.type = frame_data.type;
        curr_data.place = frame_data.place;

        frame_data.id = temp_data.id;
        frame_data.type = temp_data.type;
        frame_data.place = temp_data.place;


        UISprite currsprite = currobj.transform.FindChild("Icon").GetComponent<UISprite>();
        UISprite framesprite = frameobj.transform.FindChild("Icon").GetComponent<UISprite>();
        string stemp = currsprite.spriteName;
        currsprite.spriteName = framesprite.spriteName;
        framesprite.spriteName = stemp;
        refreshOrder();
    }
	
    /// <summary>
    /// Only items of type 2 are removed, by sending UNLINE with 0 for their old position. Partner
    /// 999 gets a warning instead, and null objects or id 0 are ignored.
    /// </summary>
    private void DragDownLine(GameObject dragObj)
    {
        if (dragObj != null)
        {
            int item_id = dragObj.GetComponent<LineDragUpdate>().id;
            if (item_id != 0)
            {
                ItemBaseClass item = LineupManager.GetItem(item_id);
                if (item.mItemStru.type == 2)
                {
                    if (item.mItemStru.partnerid != 999)
                    {
                        SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, 0, item.mItemStru.oldpos);
                    }
                    else
                    {
                        WarnInfoManager.getInstance().ShowWarnInfo("主角不能下阵", WarnInfoManager.FontType.Red);
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Grade below 5 gives 1 place, 5–9 gives 2, 10–29 gives 3, 30–49 gives 4, and 50 or more gives
	/// 5.
	/// </summary>
	private int GetPlaceNum()
	{
		int grade=RoleManager.getInstance().GetMainRoleGrade();
		if(grade<5)
		{
			return 1;
		} else if(grade<10)
		{
			return 2;
		}else if(grade<30)
		{
			return 3;
		}else if(grade<50)
		{
			return 4;
		}else
		{
			return 5;
		}
	}
    /// <summary>
    /// Walks IconBack1 to IconBack9. Each occupied slot gets a visible order sprite numbered by a
    /// running count, so if only slots 2 and 5 are occupied they get 1 and 2. Empty slots make that
    /// sprite transparent, and bg2 marks type 3 slots.
    /// </summary>
    public static void refreshOrder()
    {
        GameObject currline = AdUI_BZUpdate.currWndObj;
        currline = currline.transform.FindChild("IconBack").gameObject;
        if (currline != null)
        {
            int ishow = 1;
            Transform[] trans = new Transform[10];
            for (int i = 1; i < 10; i++)
            {
                trans[i] = currline.transform.FindChild("IconBack" + i);
                if (trans[i].GetComponent<LineDragUpdate>().id != 0)
                {
                    trans[i].FindChild("Icon_Unlock/bg4").GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    trans[i].FindChild("Icon_Unlock/bg4").GetComponent<UISprite>().spriteName = "I_other_csxh" + ishow;
                    ishow++;
                }
                else
                {
                    trans[i].FindChild("Icon_Unlock/bg4").GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                }
                if (trans[i].GetComponent<LineDragUpdate>().type == 3)
                {
                    trans[i].FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().spriteName = "B_panel_icon2";
                }
                else
                {
                    trans[i].FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().spriteName = "B_panel_icon0";
                }
            }
        }
    }

    /// <summary>
    /// Partner 999 is shown under the player's own id with type 0. Other partners use type 9, or
    /// type 1 when this component's own slot type is 3.
    /// </summary>
    void OnTooltip(bool show)
    {
        GameObject hitobj = GetHitObjid();
        if (hitobj != null)
        {
            if (hitobj.GetComponent<LineDragUpdate>() == false)
            {
                MyTooltip.ShowText("");
                return;
            }
            if (hitobj.GetComponent<LineDragUpdate>().id != 0)
            {
                if (show)
                {
                    int partnerid = hitobj.GetComponent<LineDragUpdate>().id;
                    int type = 0;
                    if (hitobj.GetComponent<LineDragUpdate>().id == 999)
                    {
                        partnerid = GlobalObject.gMySelfId;
                    }
                    else
                    {
                        type = 9;
                        if (GetComponent<LineDragUpdate>().type == 3) // 战斗中的附灵伙伴
                        {
                            type = 1;
                        }
                    }

                    string strpartnerinfo = PartnerManager.GetPartnerTooltip(partnerid, type);
                    MyTooltip.ShowDynamicText(strpartnerinfo, "");
                }
                else
                {
                    MyTooltip.ShowDynamicText("", "");
                }
            }
        }
        else
        {
            MyTooltip.ShowText("");
        }
    }

    private void OnClick()
    {
        // Acts only in window type 1 and only for an occupied slot.
        if (AdUI_BZUpdate.currWndObj && AdUI_BZUpdate.currWndType == 1)
        {
            if (this.id == 0)
            {
                return;
            }
            ZMManager.getInstance().setPartnerInfo(id, 3, 2, true);
        }
    }


    /* 阵型位外光 */
    public void SetShine(bool shine)
    {
        // The Select object is shown even when shine is false, so hiding it needs SetShineActive.
        bshine = shine;
        if (shinetrans)
        {
            shinetrans.gameObject.SetActive(true);
        }
    }
    public void SetShineActive(bool active)
    {
        if (shinetrans)
        {
            shinetrans.gameObject.SetActive(active);
        }
    }
}
