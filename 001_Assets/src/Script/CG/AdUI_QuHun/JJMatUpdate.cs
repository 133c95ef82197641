/*
 * Backs one advance-material slot set through SetLdMatProp: an empty slot (id 0) shows no tooltip.
 * A click asks ItemManager for the dungeon that drops the material, records it for
 * AutoFindWayManager and opens the bag tooltip for that item.
 */
using UnityEngine;

public class JJMatUpdate : MonoBehaviour {
	
	int matid = 0;
	int mattype = 0;

	void OnTooltip(bool show)
	{
		if (matid == 0) 
			return;
		if (show) 
		{
			string para =  GetTtipsText();
			MyTooltip.ShowDynamicText(para );			
		}
		else
		{
			MyTooltip.ShowDynamicText(string.Empty);			
		}
	}

	string GetTtipsText()
	{
		return string.Empty;
	}

    public void SetLdMatProp(int id, int type)
    {
		matid = id;
		mattype = type;
    }


    private void JJMatEvent() //装备进阶下边晋阶素材
    {
        int duplicateID = ItemManager.getItemDuplicate(matid);
        // -1 and 0 both mean no drop dungeon, so the click does nothing.
        if (duplicateID == -1 || duplicateID == 0)
        {
            return;
        }

        int layer = DuplicateManager.getInstance().GetDuplicateInScene(duplicateID);

        if (duplicateID > DuplicateManager.MinElitDupliteId)
        {
            AutoFindWayManager.getInstance().DuplicatedId = duplicateID;
            BagManager.getInstance().LoadBagTooltips(transform.parent, matid, -1, 99, 1);
        }
        else
        {
            AutoFindWayManager.getInstance().DuplicatedId = duplicateID;
            BagManager.getInstance().LoadBagTooltips(transform.parent, matid, -1, 99, 1);
        }
    }
}
