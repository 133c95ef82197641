/*
 * On start, when the boss given by bossId is waiting or open, loads effect 9000020, parents it to
 * this button and puts it at a fixed local offset and scale under the name Effect13; the world
 * position set first is then replaced by that local offset.
 */
using UnityEngine;

public class AdUI_WBossBtnUpt : MonoBehaviour {

    public int bossId;
    public int EffectId;
    void Start()
    {
        //活动状态 1 等待中 2 开放中 3 结束
        bool isOpen = ActivityManager.getInstance().CurrBossId == bossId;
        if (ActivityManager.getInstance().GetBossState(bossId) == ActivityManager.STATE_WAITING || ActivityManager.getInstance().GetBossState(bossId) == ActivityManager.STATE_OPENING)
        {
            GameObject effect = FightSkillManager.getInstance().LoadEffectRes("" + 9000020, transform.localPosition);
            effect.transform.parent = this.transform;
            effect.transform.position = this.transform.position;
            effect.transform.localPosition = new Vector3(-325.0f, 105.0f, -10f);
            effect.transform.localScale = new Vector3(235.0f, 225f, 1f);
            effect.name = "Effect13";
        }
    }
}
