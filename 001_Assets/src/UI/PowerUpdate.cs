/*
 * Shows the main role's physical power on the attached UILabel, setting it in Start and refreshing
 * it each time RoleManager raises onRefTili, with Awake subscribing and OnDestroy unsubscribing.
 */
using UnityEngine;

public class PowerUpdate : MonoBehaviour {

    private UILabel power;
	// Use this for initialization
    void Awake()
    {
        power = GetComponent<UILabel>();

        RoleManager.getInstance().onRefTili += new RoleManager.OnRefTili(UpdatePower);
    }

    private void UpdatePower()
    {
        power.text = "体力:" + RoleManager.getInstance().MainRolePhyPower;
       
    }
	void Start () {
        power.text = "体力:" + RoleManager.getInstance().MainRolePhyPower;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDestroy()
    {
        // A new delegate for the same method on this instance compares equal, so this removes the
        // handler that Awake added.
        RoleManager.getInstance().onRefTili -= new RoleManager.OnRefTili(UpdatePower);
    }
}
