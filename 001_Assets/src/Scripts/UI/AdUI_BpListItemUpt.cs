/*
 * One row in the gang list. ck opens an AdUI_Bp for this gang, and sq sends a join request to it.
 */
using UnityEngine;

public class AdUI_BpListItemUpt : MonoBehaviour
{
    public int bhId;
    /// <summary>
    /// Hides the inherited name property, so this.name here is the gang name.
    /// </summary>
    public string name = string.Empty;
    void Start()
    {

    }

    void Update()
    {
    }

    void ck()
    {
        SocketSend.SendDataToServer("d%s", (int)FunIntDefineServer.E_ADC2S_ASCKBH, name);
        BanghuiManager.getInstance().ClearOtherBhInfo();
        var obj = UIManager.AddSinglePrefabObj(transform.parent.parent, "AdUI_Bp");
        obj.transform.localPosition += new Vector3(0, 0, -10);
        // lookName is left empty when this row is the player's own gang, so that case opens the
        // panel in own-gang mode.
        if (this.name != BanghuiManager.getInstance().GetMyBhName())
        {
            obj.GetComponent<AdUI_Bp>().lookName = this.name;
        }
    }

    void sq()
    {
		SocketSend.SendDataToServer("d%s", (int)FunIntDefineServer.E_ADC2S_ASBHVO, name);
    }
}
