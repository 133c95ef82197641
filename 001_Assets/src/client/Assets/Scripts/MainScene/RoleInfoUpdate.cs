/*
 * Button handlers on the role info panel: they buy stamina, start a payment for the current player
 * id, or open the VIP window.
 */
using UnityEngine;

public class RoleInfoUpdate : MonoBehaviour
{

    private void AddTlEvent()
    {
        VipManager.getInstance().BuyTili();
    }

    private void AddMoneyEvent()
    {
        SdkLoad.pay(GlobalObject.gMySelfId);
    }

    private void VIPEvent()
    {
        VipManager.getInstance().openVipWnd();
    }
}
