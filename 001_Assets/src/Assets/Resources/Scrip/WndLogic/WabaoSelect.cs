using UnityEngine;

public class WabaoSelect : MonoBehaviour {
    
    public int PartnerId;
    public int KSort;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        // Stored before sending so the wabao tip can read the chosen partner.
        AdTips_WabaoUpdate.lastPartnerId = PartnerId;
        MusicEffectUpdate.PlayOneShotByID(1012);
        SocketSend.SendDataToServer("d%d%d%d", 599, KSort, PartnerId,AdUI_WabaoUpdate.type);
        // Closes the whole selection popup three levels up, not just this button.
        Destroy(this.transform.parent.parent.parent.gameObject);
    }
}
