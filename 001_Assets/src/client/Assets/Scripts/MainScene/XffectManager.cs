/*
 * Singleton holding the scene-effect objects it created. XffectUpdate adds one object named after
 * the current map's effect, only when none is held and no fight has started; DestroyScenexffect
 * destroys and forgets them all.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景特效(Xffect)管理: 在地图上挂本地图的场景特效, 特效为空的占位物体, 切换场景时随场景销毁
/// </summary>
public class XffectManager
{
    private List<GameObject> mScenexffectlist = new List<GameObject>();

    private static XffectManager xffectMgr = new XffectManager();
    public static XffectManager getInstance()
    {
        return xffectMgr;
    }

    public void XffectUpdate()
    {
        // Destroyed Unity objects compare equal to null, so this drops ones lost with an old
        // scene; without it the count stays positive and no new effect appears.
        mScenexffectlist.RemoveAll(obj => obj == null);
        if (mScenexffectlist.Count > 0 || GlobalObject.gbStartFight)
        {
            return;
        }
        string effectname = LoadingManager.getInstance().GetMapEffectname();
        if (effectname != string.Empty)
        {
            mScenexffectlist.Add(new GameObject("Xffect_" + effectname));
        }
    }

    public int GetEffectNum()
    {
        return mScenexffectlist.Count;
    }

    public void DestroyScenexffect()
    {
        for (int i = 0; i < mScenexffectlist.Count; i++)
        {
            GameObject.Destroy(mScenexffectlist[i]);
        }
        mScenexffectlist.Clear();
    }
}
