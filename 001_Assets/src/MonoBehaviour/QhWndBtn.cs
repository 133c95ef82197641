/*
 * Opens the role window's QhEvent unless UIManager.CheckPy returns true.
 */
using UnityEngine;

public class QhWndBtn : MonoBehaviour {
    public bool isFanye;
    public static int EquipSort = 1;
	
	void LoadQhLabel()
	{
		if(UIManager.CheckPy(string.Empty))
		{
		    return;
		}
        GameObject.Find("AdUI_Role").GetComponent<AdUI_RoleUpdate>().QhEvent();
	}
}
