/*
 * Toggles one lineup popup. LoadMosterLineup destroys the popup held in obj when it exists and
 * otherwise creates it, so repeated calls alternate.
 */
using UnityEngine;

public class MonsterLineupManager : MonoBehaviour {
	private GameObject obj;
	private static MonsterLineupManager monsterLinMgr=new MonsterLineupManager();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public static MonsterLineupManager getInstance()
	{
		return monsterLinMgr;
	}
	public void LoadMosterLineup()
	{
		if(obj!=null)
		{
			Destroy(obj);
			obj=null;
		}
		else
		{
			obj = UIManager.AddUIPrefabObj("AdItem_Trail", "AdItem_Trail_Gwzx", "Button_Close",true,string.Empty);
		}
	}
}
