/*
 * Handles two scene actions: opening the world map through WorldMapManager, and toggling the story
 * window, which is refused with a warning when StoryManager reports no story.
 */
using UnityEngine;
using LuaInterface;

public class SceneControl : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void EnterWorldMap() {
		WorldMapManager.getInstance().LoadWorldMap();
	}
	
	void LoadStoryUI() {
		if(!StoryManager.getInstance().GetifHaveStory()) {
			WarnInfoManager.getInstance().ShowWarnFram("当前无剧情播放",2);
			return ;
		}
		// The story window works as a toggle: if it is already open it is destroyed and
		// unregistered, otherwise it is created and chapter 1 is loaded.
		GameObject obj = GameObject.Find("AdUI_StoryWnd");
		if(obj != null) {
			Destroy(obj);
			UIManager.DestroyCurrWnd(obj.name,true);
		} else {
			obj = UIManager.AddUIPrefabObj("Anchor_Center","AdUI_StoryWnd","Button_Close",true,string.Empty);
			Vector3 pos = obj.transform.localPosition;
			// Only the depth is changed, to -3500; x and y keep the prefab's anchored position.
			obj.transform.localPosition = new Vector3(pos.x,pos.y,-3500);
			StoryManager.getInstance().LoadStoryChapter(1);
		}
	}
}
