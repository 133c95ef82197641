using UnityEngine;

/// <summary>
/// The window MonsterLineupManager.LoadMosterLineup opens and closes; all its methods are empty.
/// </summary>
public class AdItem_Trail_Gwzx : AllWndEvent {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
