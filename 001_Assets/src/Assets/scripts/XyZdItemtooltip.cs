/*
 * Slot sprite that shows a tooltip for its stored type and id and moves a Select highlight onto
 * itself on hover. When dragging is enabled, it sets the cursor image to its sprite while dragged.
 * SetObjTypeId gives it content, and with id 0 no tooltip appears.
 */
using UnityEngine;

public class XyZdItemtooltip : MonoBehaviour
{
    public int objtype = 0;
    public int objid = 0;
    public int indexpos = 0;

    public bool lineing = false;
    void Start()
    {
        // The highlight is found two levels up, so slots with the same grandparent share it.
        selectObj = transform.parent.parent.FindChild("Select").gameObject;
        selectObj.SetActive(false);
        currsprite = GetComponent<UISprite>();
    }
    bool drag;
    UISprite currsprite;
     GameObject selectObj;
    void OnTooltip(bool show)
    {
        if (objid == 0)
        {
            return;
        }
        if (show)
        {
            int tpartid = objid;
            int ttype = objtype;
            // Id 999 becomes the selected friend's id when type is nonzero, or the player's id
            // when type is 0. For other ids, any type except 2 is looked up as type 9.
            if (objid == 999)//隐藏的处理方式
            {
                if (objtype != 0)//怪物处理方式
                {
                    tpartid = XyManager.getInstance().selectfriendid;
                }
                else
                {
                    tpartid = GlobalObject.gMySelfId;
                }
            }
            else if (objtype != 2)
            {
                ttype = 9;
            }

            string showstr = PartnerManager.GetPartnerTooltip(tpartid, ttype);
            MyTooltip.ShowText(showstr);
        }
        else
        {
            MyTooltip.ShowText(string.Empty);
        }
    }
    void OnDrag(Vector2 delta)
    {
        if (!drag)
        {
            return;
        }
        UpdateCursor();
    }

    private void UpdateCursor()
    {
        if (currsprite != null)
        {
            UIImageCursor.Set(currsprite.spriteName, new Vector3(50, 50, 0));
        }
        else
        {
            UIImageCursor.Clear();
        }
    }
    void OnHover(bool isover)
    {
        if (isover)
        {
            selectObj.SetActive(true);
            selectObj.transform.localPosition = transform.localPosition;
        }
        else
        {
            selectObj.SetActive(false);
        }
    }
    public void SetObjTypeId(int pos, bool ifdrag = false, int type = 0, int id = 0)
    {
        objtype = type;
        objid = id;
        indexpos = pos;
        drag = ifdrag;
    }
}
