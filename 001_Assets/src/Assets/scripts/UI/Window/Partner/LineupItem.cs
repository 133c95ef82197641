/*
 * Base behaviour for lineup slot widgets that drag partner items with an image cursor. OnDrag
 * takes the item under the cursor into the static mDraggedItem, which all slots share, and sets
 * the cursor image. It also tints the hovered slot when isPlacePos says a drop there would act.
 * OnDrop treats the slot under the cursor as the target and frameobj as the dragged slot, and
 * applies the same lineup-size and slot-type rules as LineDragUpdate. It then sends INLINE or
 * UNLINE commands, or swaps type 3 items locally, and clears the cursor. Every item is looked up
 * in LineupManager by the slot's LineupSlotItem id.
 */
using UnityEngine;

public abstract class LineupItem : MonoBehaviour
{
    private const int mMaxPartnerNum = 5;
    /// <summary>
    /// The item being dragged, shared by every slot; null means no drag is in progress.
    /// </summary>
    private static ItemBaseClass mDraggedItem = null;
    public UISprite icon;
    public UIWidget background;
    public UILabel label;

    public bool canDrop = true;

    private string mText = string.Empty;
    private BagItem mItem;
    private static ItemBaseClass mNullItem;
    /// <summary>
    /// Size passed to UIImageCursor.Set together with the item name.
    /// </summary>
    private Vector3 mDragScale = new Vector3(60, 60, 1);
    private GameObject mDraghitObj = null;	//跟随拖拽物右键按下事件alpha变化的对象
    /// <summary>
    /// OnDrag ignores movement while this is true, and OnPress resets it.
    /// </summary>
    public static bool bRelease = false;		//是否鼠标放开

    private GameObject hitObj;
    void OnTooltip(bool show)
    {
        // An empty lookup clears the tooltip text, while an item whose partner id is 0 leaves the
        // tooltip unchanged. Otherwise the type rules match LineDragUpdate.OnTooltip.
        ItemBaseClass hitobj = GetHitObjid();
        if (hitobj != null)
        {
            if (hitobj.mItemStru.partnerid != 0)
            {
                if (show)
                {
                    int partnerid = hitobj.mItemStru.partnerid;
                    int type = 0;
                    if (hitobj.mItemStru.partnerid == 999)
                    {
                        partnerid = GlobalObject.gMySelfId;
                    }
                    else
                    {
                        type = 9;
                        if (GetComponent<LineupSlotItem>().type == 3) // 战斗中的附灵伙伴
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

    //鼠标按下事件
    void OnPress()
    {
        bRelease = false;
    }

    void OnDrag(Vector2 delta)
    {
        if (!canDrop) return;//不能放置，不产生活动

        if (bRelease) return;//鼠标释放不拖拽

        ItemBaseClass hitobj = GetHitObjid();
        // The source is fixed on the first OnDrag of a drag and kept until ClearCursor or
        // ClearDraggedItem runs.
        if (mDraggedItem == null)
        {
            mDraggedItem = hitobj;
            UpdateCursor();
        }

        if (mDraggedItem == null)
            return;

        GameObject objid = GetHitObject();
        hitObj = objid;
        if (objid != null)
        {
            if (objid.GetComponent<LineupSlotItem>())
            {
                // A slot that already holds the dragged partner is never tinted.
                if (mDraggedItem.mItemStru.partnerid != objid.GetComponent<LineupSlotItem>().id)
                {
                    if (isPlacePos(objid))
                    {
                        // When a different slot is already tinted, this call only restores that
                        // slot's colour; the new slot is tinted on a later OnDrag. Only slots
                        // whose grandparent is the current lineup window object get tinted.
                        if (mDraghitObj != null)
                        {
                            if (objid != mDraghitObj)
                            {
                                mDraghitObj.transform.FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                                mDraghitObj = null;
                            }
                        }
                        else
                        {
                            if (objid.transform.parent.parent == AdUI_BZUpdate.currWndObj.transform)
                            {
                                objid.transform.FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().color = new Color(0.0f, 0.2f, 0.2f, 1.0f);
                                mDraghitObj = objid;
                            }
                        }
                    }
                    else
                    {
                        ClearDraghitObj();
                    }
                }
                else
                {
                    ClearDraghitObj();
                }
            }
            else
            {
                ClearDraghitObj();
            }
        }
    }

    /// <summary>
    /// A click that ends with no tinted target drops the item from the cursor.
    /// </summary>
    void OnClick()
    {
        if (mDraghitObj == null)
        {
            ClearCursor();
        }
    }

    /// <summary>
    /// Swaps id, type, place and the Icon sprite names between currobj and frameobj on the client
    /// only. It stores this slot's index in XyManager.XyCgFriendPos, then renumbers the slots.
    /// </summary>
    private void exchangeObj(GameObject currobj, GameObject frameobj, int oldpos)
    {
        XyManager.XyCgFriendPos = transform.GetComponent<LineupSlotItem>().index;
        LineupSlotItem curr_data = currobj.GetComponent<LineupSlotItem>();
        LineupSlotItem frame_data = frameobj.GetComponent<LineupSlotItem>();

        LineupSlotItem temp_data = new LineupSlotItem();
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
    /// Both slot classes share one numbering routine.
    /// </summary>
    public static void refreshOrder()
    {
        LineDragUpdate.refreshOrder();
    }

    //拖拽放置结束
    void OnDrop(GameObject frameobj)
    {
        // Removes any drag tint before the drop is judged.
        ClearDraghitObj();

        if (frameobj == null)
		{
			ClearCursor();
			return;
		}

        // A frameobj marked canDrop false makes the drop do nothing.
        if (frameobj.GetComponent<LineupItem>() != null && !frameobj.GetComponent<LineupItem>().canDrop)
            return;

        GameObject hitObj = GetHitObject();
        if (hitObj == null)
        {
            ClearCursor();
            return;
        }
        // The target is the slot under the cursor and must carry LineupSlotItem. hiterItem is null
        // when that slot's id is 0.
        int type = hitObj.GetComponent<LineupSlotItem>().type;
        int index = hitObj.GetComponent<LineupSlotItem>().index;
        int place = hitObj.GetComponent<LineupSlotItem>().place;
        ItemBaseClass hiterItem = GetGameobjItem(hitObj);
        ItemBaseClass dragedItem = GetGameobjItem(frameobj);
        if (dragedItem == null) { ClearCursor(); return; }
        int oldpos = dragedItem.mItemStru.oldpos;

        // A type 1 target takes lineup partners (item type 2) off by sending UNLINE with 0 for
        // their old position. Partner 999 only gets a warning.
        if (type == 1)		//未上阵的应用
        {
            if (dragedItem.mItemStru.type == 2)
            {
                if (dragedItem.mItemStru.partnerid != 999)
                {
                    SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, 0, dragedItem.mItemStru.oldpos);
                }
                else
                {
                    WarnInfoManager.getInstance().ShowWarnInfo("主角不能下阵", WarnInfoManager.FontType.Yellow);
                }
            }
        }
        else if (type == 2)
        {
            if (place != 0)		//阵型位干净
            {
                // Empty target: a lineup partner moves with INLINE when the count is within the
                // limit (<=), and a type 3 item is swapped locally. Any other item is added with
                // UNLINE and its partner id, but only while the count is below GetPlaceNum.
                if (hiterItem == null)	//背包中的应用
                {
                    if (dragedItem.mItemStru.type == type)	//阵型位之间互相交换
                    {
                        if (PartnerManager.GetLineupPartnerNum() <= GetPlaceNum())
                        {
                            if (dragedItem.mItemStru.type != 3)
                                SocketSend.SendDataToServer("d%d%d", (int)CmdID.INLINE, dragedItem.mItemStru.oldpos, index);
                            else
                                exchangeObj(hitObj, frameobj, oldpos);
                        }
                    }
                    else
                    {
                        if (dragedItem.mItemStru.type == 3)			//附灵伙伴
                        {
                            exchangeObj(hitObj, frameobj, oldpos);
                            return;
                        }
                        if (PartnerManager.GetLineupPartnerNum() < GetPlaceNum())	//人数限制
                        {
                            SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, dragedItem.mItemStru.partnerid, index);
                        }
                        else
                        {
                            WarnInfoManager.getInstance().ShowWarnInfo("超过上阵人数", WarnInfoManager.FontType.Red);
                        }
                    }
                }
                else				//伙伴与伙伴之间交换
                {
                    // Occupied target: a lineup partner moves with INLINE. Any other item first
                    // clears the target's old position and is then placed at this index. If the
                    // target holds partner 999, a warning is shown instead.
                    if (PartnerManager.GetLineupPartnerNum() <= GetPlaceNum())		//不超过上阵预定人数
                    {
                        if (dragedItem.mItemStru.type == type)		//阵型位之间互相交换
                        {
                            SocketSend.SendDataToServer("d%d%d", (int)CmdID.INLINE, dragedItem.mItemStru.oldpos, index);
                        }
                        else
                        {
                            if (hiterItem.mItemStru.partnerid != 999)
                            {
                                SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, 0, hiterItem.mItemStru.oldpos);
                                SocketSend.SendDataToServer("d%d%d", (int)CmdID.UNLINE, dragedItem.mItemStru.partnerid, index);
                            }
                            else
                            {
                                WarnInfoManager.getInstance().ShowWarnInfo("主角不能下阵", WarnInfoManager.FontType.Red);
                            }
                        }
                    }
                }
            }
            else
            {
                WarnInfoManager.getInstance().ShowWarnInfo("不能放置", WarnInfoManager.FontType.Red);
            }
        }
        // Each path that reaches this point clears mDraggedItem and the cursor image.
        ClearCursor();
    }

    private void ClearDraghitObj()
    {
        if (mDraghitObj != null)
        {
            mDraghitObj.transform.FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            mDraghitObj = null;
        }
    }

    /// <summary>
    /// Decides whether a drop of mDraggedItem on dragobj would act, and sends nothing. It uses
    /// OnDrop's slot type, place and count checks, and the answer drives the hover tint in OnDrag.
    /// A type 1 target accepts any item not already of type 1, except partner 999.
    /// </summary>
    private bool isPlacePos(GameObject dragobj)
    {
        LineupSlotItem lineup_item = dragobj.GetComponent<LineupSlotItem>();
        if (lineup_item == null)
        {
            return false;
        }
        int type = dragobj.GetComponent<LineupSlotItem>().type;
        int place = dragobj.GetComponent<LineupSlotItem>().place;
        ItemBaseClass hiter_item = GetGameobjItem(dragobj);
        if (type == 1)		//未上阵的应用
        {
            if (mDraggedItem.mItemStru.type == type)
            {
                return false;
            }
            if (mDraggedItem.mItemStru.partnerid != 999) return true;
        }
        else if (type == 2)
        {
            if (place != 0)		//阵型位干净
            {
                if (hiter_item == null)	//背包中的应用
                {
                    if (mDraggedItem.mItemStru.type == type)	//阵型位之间互相交换
                    {
                        if (PartnerManager.GetLineupPartnerNum() <= GetPlaceNum())
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (PartnerManager.GetLineupPartnerNum() < GetPlaceNum())	//人数限制
                        {
                            return true;
                        }
                    }
                }
                else				//伙伴与伙伴之间交换
                {
                    if (PartnerManager.GetLineupPartnerNum() <= GetPlaceNum())		//不超过上阵预定人数
                    {
                        if (mDraggedItem.mItemStru.type == type)		//阵型位之间互相交换
                        {
                            return true;
                        }
                        else
                        {
                            if (hiter_item.mItemStru.partnerid != 999)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// For example, grade 4 allows 1 partner, grade 30 allows 4, and grade 50 or more allows 5.
    /// </summary>
    private int GetPlaceNum()
    {
        int grade = RoleManager.getInstance().GetMainRoleGrade();
        if (grade < 5)
        {
            return 1;
        }
        else if (grade < 10)
        {
            return 2;
        }
        else if (grade < 30)
        {
            return 3;
        }
        else if (grade < 50)
        {
            return 4;
        }
        else
        {
            return 5;
        }
    }

    private void ClearCursor()
    {
        mDraggedItem = null;
        UpdateCursor();
    }

    /// <summary>
    /// Passes the dragged item's name and mDragScale to UIImageCursor, or clears the cursor when
    /// nothing is being dragged.
    /// </summary>
    private void UpdateCursor()
    {
        if (mDraggedItem != null)
        {
            UIImageCursor.Set(mDraggedItem.mItemStru.name, mDragScale);
        }
        else
        {
            UIImageCursor.Clear();
        }
    }

    /// <summary>
    /// Looks up the item even for id 0. GetGameobjItem returns null for id 0 instead.
    /// </summary>
    private ItemBaseClass GetHitObjid()
    {
        RaycastHit lastHit = UICamera.lastHit;
        if (lastHit.collider)
        {
            GameObject currobj = lastHit.collider.gameObject;
            if (currobj != null && currobj.GetComponent<LineupSlotItem>() != null)
            {
                int item_id = currobj.GetComponent<LineupSlotItem>().id;
                return LineupManager.GetItem(item_id);
            }
        }
        return null;
    }

    private ItemBaseClass GetGameobjItem(GameObject obj)
    {
        if (obj != null && obj.GetComponent<LineupSlotItem>() != null)
        {
            int item_id = obj.GetComponent<LineupSlotItem>().id;
            if(item_id == 0){
				return null;
			}
            return LineupManager.GetItem(item_id);
        }
        return null;
    }

    /// <summary>
    /// Returns whatever collider object the last UI raycast hit, or null when nothing was hit.
    /// Unlike GetHitObjid, it does not require a LineupSlotItem.
    /// </summary>
    private GameObject GetHitObject()
    {
        GameObject currobj = null;
        RaycastHit lastHit = UICamera.lastHit;
        if (lastHit.collider)
        {
            currobj = lastHit.collider.gameObject;
        }
        return currobj;
    }

    /// <summary>
    /// Ends a drag without calling UpdateCursor, so the cursor image is left as it is.
    /// </summary>
    public static void ClearDraggedItem()
    {
        mDraggedItem = null;
    }
}
