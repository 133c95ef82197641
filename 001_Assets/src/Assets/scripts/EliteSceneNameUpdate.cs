/*
 * Name button for one elite zone. A click clears the selection mark on every sibling button and
 * loads this button's zone, and clicks are ignored while zoneid is 0. Every sibling needs a
 * LabelChangeBg component.
 */
using UnityEngine;

public class EliteSceneNameUpdate : MonoBehaviour
{
    public int zoneid;
    void OnClick()
    {
        if (zoneid == 0)
            return;
        SetChildObjSelect();
        DuplicateManager.getInstance().LoadEliteDuplicate(zoneid);
    }

    void SetChildObjSelect()
    {
        Transform parentgrid = transform.parent;
        for (int i = parentgrid.GetChildCount() - 1; i >= 0; i--)
        {
            Transform childetrans = parentgrid.GetChild(i);
            if (childetrans != transform)
                childetrans.GetComponent<LabelChangeBg>().setSelect(false);
        }
    }
}
