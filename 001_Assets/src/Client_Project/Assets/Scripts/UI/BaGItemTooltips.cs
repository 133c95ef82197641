/*
 * Builds one item's hover text: its name followed by the property text from BaGManager.
 */
using UnityEngine;
public class BaGItemTooltips : MonoBehaviour
{
    public int bgid;

    //悬浮显示
    private string GetShowText()
    {
        string result = BaGManager.getInstance().GetBaGName(bgid);
        result += BaGManager.getInstance().GetControlProp(bgid, 0,0);
        return result;
    }
}
