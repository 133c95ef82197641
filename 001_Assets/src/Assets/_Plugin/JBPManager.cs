/*
 * Holds a use count and a time in one shared instance and opens the window; SaveJBP stores time
 * minus Time.time, e.g. 600 at Time.time 100 stores 500.
 */
using UnityEngine;

public class JBPManager : MonoBehaviour {
	
	static JBPManager mJBPManager = new JBPManager ();

	public int HasBeenUsednum = 0;
	
	public int JBPTime = 0 ;

	public static JBPManager getInstance(){
		return mJBPManager;
	}
	
	//保存聚宝盆数据
	
	public void SaveJBP(int num , int time){
		HasBeenUsednum = num;
		JBPTime = time - (int)Time.time;
	}
	
	public void LoadJBPUI()	{
		UIManager.AddUIPrefabObj ("Anchor_Center", "AdUI_jubaopeng", "Button_Close", true , string.Empty);
	}
}
