/*
 * Stores a scene id → rgb value read from a header row and a data row. Lookups in GetSceneRGB do
 * not read that table; they return whatever DuplicateManager.GetRgb writes, starting from 0.
 */
using UnityEngine;
using System.Collections;

public class SceneRGBManager : MonoBehaviour {
	
	private static SceneRGBManager sceneRgbMgr = new SceneRGBManager();
	private Hashtable mSceneRGBtable = new Hashtable();
		
	public static SceneRGBManager getInstance() {
		return sceneRgbMgr;
	}
	public void LoadSceneRGBFromtxt(string[] headstr, string[] itemstr) {
		int sceneid = 0;
		int rgb = 0;
		
		// Columns are matched by header name and the loop stops at the shorter of the two rows. A
		// missing "id" or "rgb" column stores under id 0 or with value 0.
		for (int i = 0; i < headstr.Length; i++) {
			if (i >= itemstr.Length) {
				break;
			}
			switch (headstr[i]) {
			case "id":
				sceneid = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "rgb":
				rgb = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			}
		}
		mSceneRGBtable[sceneid] = rgb;
	}
	
	public float GetSceneRGB(int sceneid) {
		float rgb = 0;
		
		DuplicateManager.getInstance().GetRgb(sceneid,ref rgb);
		return rgb;		
	}
}
