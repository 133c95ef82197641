/*
 * Picker entry for friend hyid. One handler sends a connect request and closes its panel. The
 * other invites through DevilTrialManager and opens lineup window 2.
 */
using UnityEngine;

public class XzhyUpdate : MonoBehaviour
{
    public int hyid;
    void ChoiceHy()
    {
        XyManager.getInstance().SendConnectXy(hyid);
        XyManager.getInstance().DestroyTjXyHyObj();
    }

    /// <summary>
    /// 邀请伙伴
    /// </summary>
    void InviteFriend()
    {
        DevilTrialManager.getInstance().SendAddXy(hyid);

        DevilTrialManager.getInstance().DestroyXzXyHyObj();

        //召唤联队为缔结仙缘
        LineupManager.loadLineUpWnd(2);
        DevilTrialManager.getInstance().isHY = false;
    }

    
}
