using UnityEngine;

public class AdItem_EquipQHUpdate : MonoBehaviour {


	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Needs an active "AdUI_Role" object with AdUI_RoleUpdate; GameObject.Find returns null
	/// otherwise.
	/// </summary>
	void LoadJj()
	{
		GameObject uiobj = GameObject.Find("AdUI_Role");
		uiobj.GetComponent<AdUI_RoleUpdate>().JjEvent();
	}
}
