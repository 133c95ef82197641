/*
 * Builds a table of background image names for each scene from a tab-separated text asset, and
 * lets callers look up a scene's list with a fixed fallback. Parsing stops silently on the first
 * exception, keeping the rows already stored.
 */
using UnityEngine;
using System.Collections;
using System;

public class SceneManager : MonoBehaviour {
	
	private static Hashtable mSceneBackimagetable = new Hashtable();
	
	public static void LoadSceneDataFromtxt(TextAsset textasset) {
		try {
			string receivestr = textasset.text;
			string[] szTemp = System.Text.RegularExpressions.Regex.Split(receivestr, "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			int itemlength = szTemp.Length;
			string[] itemstr;
			
			// The first line is skipped as a header. Rows that are blank or start with "id", "ID"
			// or "#" are also skipped, as are rows with no image columns.
			for (int i = 1; i < itemlength; ++i) {
				itemstr = System.Text.RegularExpressions.Regex.Split(szTemp[i], "\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (itemstr[0] == string.Empty || itemstr[0] == "id" || itemstr[0] == "ID" || itemstr[0] == "#") {
					continue;
				}
				if (itemstr.Length < 2) {
					continue;
				}
				
				string[] backImgName = new string[itemstr.Length - 1];
				
				int sceneId = System.Convert.ToInt32(itemstr[0]);
				for (int j = 1; j < itemstr.Length; j++) {
					backImgName[j-1] = string.Empty;
					// An empty cell or a lone carriage return left by "\r\n" line endings becomes
					// an empty name, so column positions are kept.
					if (itemstr[j] != string.Empty && itemstr[j] != "\r") {
						backImgName[j-1] = itemstr[j];
					}
				}
				// A later row with the same scene id replaces the earlier one.
				mSceneBackimagetable[sceneId] = backImgName;
			}
		}
		catch(Exception) {
			
		}
	}
	
	public static string[] GetBackImageName(int id) {
		// Unknown ids get a one-element array holding a default bundle name. Known ids return the
		// stored array itself.
		string[] backImgName = new string[]{string.Empty};
		if(mSceneBackimagetable[id] != null)
		{
			backImgName = (string[])mSceneBackimagetable[id];
		}
		else
		{
			backImgName[0] = "11_midd.unity3d";
		}
		return backImgName;
	}	
}
