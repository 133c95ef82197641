/*
 * A shared manager that keeps at most one ground-click effect. LoadClickEffect shifts the position
 * for each known effect name. It then moves the existing effect and restarts its timer when the
 * name matches, or replaces it otherwise. DestroyClickEffect removes the effect and then unloads
 * unused assets and runs garbage collection.
 */
using UnityEngine;

public class ClickFloorManager : MonoBehaviour 
{
    private GameObject floorEffectObj = null;

    #region 单实例模式
    private static ClickFloorManager clickMgr = new ClickFloorManager();
    public static ClickFloorManager getInstatnce()
    {
        return ClickFloorManager.clickMgr;    
    }
    #endregion

    //加载点砸地面特效
    public void LoadClickEffect(Vector3 pos,string effname = "clickfloor",bool srcpos = true)
    {
        // The offsets apply only when srcpos is true. "clickfloor" lowers y by 0.23 and
        // "choiceNpc" lowers it by 0.25. Any other name lowers y by 0.18 and adds 2 to z.
        if (srcpos)
        {
            if ("clickfloor" == effname)
            {
                pos.y -= 0.23f;
            }
            else if ("choiceNpc" == effname)
            {
                pos.y -= 0.25f;
            }
            else 
            {
                pos.y -= 0.18f;
                pos.z += 2.0f;
            }
        }

        if (null != floorEffectObj)
        {
            // The object's name is set to effname when it is loaded, so the name tells which
            // effect is active.
            if (floorEffectObj.name != effname)//摧毁原来对象重新加载
            {
                Destroy(floorEffectObj);
                floorEffectObj = null;
                floorEffectObj = FightSkillManager.getInstance().LoadEffectRes(effname, pos, 1, 0);
                // If loading returns null, the field stays null and the next call loads a fresh
                // effect.
                if (floorEffectObj) { floorEffectObj.name = effname; }
            }
            else//更换位置
            {
                floorEffectObj.transform.position = pos;
                EffectTimeUpdate effec = floorEffectObj.GetComponent<EffectTimeUpdate>();
                // Reusing the effect restarts its lifetime with Resettime(1, 100f).
                effec.Resettime(1, 100f);
            }
        }
        else//新对象
        {
            floorEffectObj = FightSkillManager.getInstance().LoadEffectRes(effname, pos, 1, 0);
            if (floorEffectObj) { floorEffectObj.name = effname; }
        }
    }

    //摧毁点砸地面特效（在移动结束）
    public void DestroyClickEffect()
    {
        Destroy(floorEffectObj);
        floorEffectObj = null;
        //特效比较占内存
        Resources.UnloadUnusedAssets();             ///清理内存
        System.GC.Collect();
    }
}
