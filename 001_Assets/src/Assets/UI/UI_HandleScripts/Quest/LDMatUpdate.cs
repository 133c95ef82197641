/*
 * Material-slot component. LDManager sets the item id through SetLdMatProp. Hovering shows the
 * item name and its unit cost, and clicking leads to the dungeon that yields it. An id of 0
 * disables the tooltip.
 */
using UnityEngine;

public class LDMatUpdate : MonoBehaviour 
{
    private int matid;
    private int mattype;

    void OnTooltip(bool show)
    {
        if (matid == 0) return;
        if (show)
        {
            string str = GetTtipsText();
            MyTooltip.ShowDynamicText(str,string.Empty);
        }
        else
        {
            MyTooltip.ShowDynamicText(string.Empty, string.Empty);
        }
    }

    private string GetTtipsText()
    {
        string text = ItemManager.GetItemName(matid);
        text += "\n需要花费" + ItemManager.GetItemRate(matid) + "元宝";
        return text;
    }

    public void SetLdMatProp(int id, int type)
    {
        matid = id;
        mattype = type;
    }

    void ButtonMatEvent()
    {
        //寻找采集点
        int id = ItemManager.getItemDuplicate(matid);
        // -1 means ItemManager knows no dungeon for this material.
        if (id == -1) return;
        if (!DuplicateManager.getInstance().GetifCopyFinish(id))
        {
            WarnInfoManager.getInstance().ShowWarnInfo("副本未开启",4);
            return;
        }
        // The dungeon id is stored for auto pathing before the bag tooltip for the material opens.
        AutoFindWayManager.getInstance().DuplicatedId = id; 
        BagManager.getInstance().LoadBagTooltips(transform.parent, matid, -1, 99, 1);
    }
}
