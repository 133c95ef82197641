/*
 * Instantiates the Ad_shadow resource under a given object, placing and sizing it by platform and
 * type; a null object gets nothing.
 */
using UnityEngine;
public class ObjManager : MonoBehaviour {
    private static ObjManager objMgr = new ObjManager();
    public static ObjManager getInstance()
    {
        return objMgr;
    }
    #region 物体操作
    public void AddShadowToObj(GameObject pObj, int type = 0)
    {
        if(pObj == null)
        {
            return;
        }
        GameObject pShadowObj = (GameObject)Instantiate(Resources.Load("Ad_shadow"));
        pShadowObj.transform.parent = pObj.transform;
        if (ControlPlatform.Plat_Android)
        {
            // This sets the world position, not the local one, after parenting. The scale is
            // divided by the resolution ratio, so a ratio of 2 gives 0.16 by 0.08.
            pShadowObj.transform.position = new Vector3(0, -0.35f, 0);
            float ratio = ControlPlatform.GetResolutionRatio();
            pShadowObj.transform.localScale = new Vector3(0.32f /ratio, 0.16f /ratio, 1);
        }
        else
        {
            // type is read only off Android: 1 puts the shadow at -0.27, and any other value puts
            // it at -0.25.
            if (type == 1)
            {
                pShadowObj.transform.position = new Vector3(0, -0.27f, 0);
            }
            else
            {
                pShadowObj.transform.position = new Vector3(0, -0.25f, 0);
            }
            pShadowObj.transform.localScale = new Vector3(0.32f, 0.16f, 1);
        }
    }
    #endregion
}
