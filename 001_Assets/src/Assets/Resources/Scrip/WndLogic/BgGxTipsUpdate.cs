/*
 * Fills a tooltip for one bagua item and handles its left button, which asks the server to place
 * the item in a free slot. set must run first: it stores the type, id and bag position that
 * LeftBtnEvent later sends, and fills the name, properties, level and icon. The button background
 * shows one sprite when isEquip is true and another otherwise.
 */
using UnityEngine;

public class AdTipsGxbbUpdate : AllWndEvent
{
    int dtype;
    int dbgid;
    int dbgpos;
    bool isEquip=false;
    void Start()
    {
    }
    void Update()
    {
    }

    public void set(int type, int bgid, int bgpos, bool ifEquip)
    {
        this.dtype = type;
        this.dbgid = bgid;
        this.dbgpos = bgpos;
        this.isEquip = ifEquip;
        string str = TooltipsManager.GetGxbbTipsText(dbgid, dtype, dbgpos, 1);
        string name = BaGManager.getInstance().GetBaGName(dbgid);
        int grade = BaGBagManager.getInstance().GetGuaGrade(dtype, dbgid, dbgpos);
        transform.FindChild("Name").GetComponent<UILabel>().text = name;
        transform.FindChild("shuxing/prop").GetComponent<UILabel>().text = str;
        transform.FindChild("shuxing/dengji").GetComponent<UILabel>().text = "lv." + grade;
        string spriteName = isEquip ? "B_title_xiex" : "B_title_zb";
        transform.FindChild("Button_ZB/Background").GetComponent<UISprite>().spriteName =spriteName;
        transform.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetBaGuaIconName(dbgid);
    }
    
    void LeftBtnEvent()
    {
        // GetPlacePos returns a negative value when no slot is free, and the tooltip then closes
        // without sending anything.
        int pos = BaGBagManager.getInstance().GetPlacePos(dtype);
        if (pos < 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("可放置位置已满!", 4);
            Destroy(this.gameObject);
            return;
        }
        // Only type 8 is checked for an already placed item with the same property.
        if (dtype == 8)
        {
            bool ifmutual = BaGBagManager.getInstance().GetEquipMutual(dbgid);
            if (ifmutual)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("已放置了同一属性八卦!", 4);
                Destroy(this.gameObject);
                return;
            }
        }
        int id = BaGBagManager.getInstance().currLookupId;
        // Sends type, currLookupId, bag position and the free slot, then closes the tooltip
        // without waiting for a reply.
        SocketSend.SendDataToServer("d%d%d%d%d", 1539, dtype, id, dbgpos ,pos);
        Destroy(this.gameObject);

    }
}
