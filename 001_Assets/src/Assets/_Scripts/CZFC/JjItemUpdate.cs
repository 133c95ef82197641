/*
 * Advancement-material slot: hovering shows a tooltip built from itemid. Clicking opens either the
 * equipment chooser or the map of the duplicate that drops the material.
 */
using UnityEngine;
/// <summary>
/// 加载进阶材料的计数器
/// </summary>
public class JjItemUpdate : MonoBehaviour
{
    /// <summary>
    /// 材料id
    /// </summary>
    public int itemid = 0;

    void OnTooltip(bool show)
    {
        // An empty slot (itemid 0) shows no tooltip. Passing an empty string to ShowDynamicText
        // clears the tooltip when the pointer leaves.
        if (itemid == 0) return;
        if (show)
        {
            string tips = GetTtipsText();
            MyTooltip.ShowDynamicText(tips);
        }
        else
        {
            MyTooltip.ShowDynamicText(string.Empty);
        }
    }

    string GetTtipsText()
    {
        string tips = string.Empty;
        // Ids above 200000 are described as materials with their source duplicate; all others are
        // described as equipment. The [RRGGBB]...[-] tags colour the text.
        if (itemid > 200000)
        {
            //至尊装备材料
            int dupid = ItemManager.getItemDuplicate(itemid);
            tips = "[00FF00]" + ItemManager.GetItemName(itemid)+"[-]";
            tips += "\n" + DuplicateManager.getInstance().GetDuplicateName(dupid) + "掉落";
            tips += "\n[ADADAD]点击打开材料副本[-]";
        }
        else//至尊装备
        {
            tips = "[00FF00]" + EquipManager.GetEquipName(itemid) + "[-]";
            tips += "\n[ADADAD]点击选择装备[-]";
        }
        return tips;
    }


    void OnClick()
    {
        if (itemid < 200000)
        {
            QhJjManager.getInstance().LoadChoseJJEquip();
            return;
        }

        int dupid = ItemManager.getItemDuplicate(itemid);
        int sceneid = DuplicateManager.getInstance().GetDuplicateInScene(dupid);

        // Stores the duplicate id for automatic path finding, then loads that duplicate's scene
        // map and closes the advancement window.
        AutoFindWayManager.getInstance().DuplicatedId = dupid;
        DuplicateManager.getInstance().LoadDuplicateMapUI(sceneid);
        QhJjManager.getInstance().DestoryScJJWnd();
        
    }
}
