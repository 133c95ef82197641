/*
 * Tints every active UISprite on a transform and its children, white when active is true and a dim
 * blue-grey otherwise; a null transform is ignored.
 */
using UnityEngine;
//图片效果 变灰色
public class SpriteEffectManager : MonoBehaviour {
    private static SpriteEffectManager spriteMgr = new SpriteEffectManager();
    private Color activeColor = new Color(0.23f, 0.23f, 0.33f, 1f);
    public static SpriteEffectManager getInstance()
    {
        return spriteMgr;
    }
    public void SetChildObjActive(Transform ptrans ,bool active)
    {
        if (ptrans == null)
        {
            return;
        }
        //理论上是要区分 2dsprite ngui新老sprite
        UISprite[] childtrans = ptrans.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < childtrans.Length; ++i)
        {
            if (active)
            {
                // White leaves each sprite's own texture colours untinted, which undoes the grey.
                childtrans[i].color = Color.white;
            }
            else
            {
                childtrans[i].color = activeColor;
            }
        }
    }
}
