/*
 * Turns game sound on or off. ControlMusic flips the setting, applies it to the NGUI sound volume
 * and to three named scene audio sources, swaps the button image and saves the value as Music_Con.
 * InitConMusic applies the saved value at startup.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour{
	
	
	GameObject musicButObj;
	
	int musicControl = 1; //0是关闭 1是开启
	
	private static MusicManager musicMgr = new MusicManager();
	public static MusicManager getInstance()
	{
		return musicMgr;
	}
	
	public void ControlMusic(GameObject pwndObj)
	{
		
		// 1 becomes 0, and 0 or any other value becomes 1.
		musicControl = musicControl == 1 ? 0 : 1;
		
		SetMusic(musicControl);
		
		string picname = "I_main_musicon";
		if(musicControl == 0)
		{
			picname = "I_main_musicoff";
		}
		FunctionButtonMgr.getInstance().SetFunButSprite(pwndObj,picname,picname);
		
		GameSetManager.getInstance().WriteSetFile("Music_Con",musicControl);
		
	}
	
	public void InitConMusic()
	{
		int con = GameSetManager.getInstance().GetTypeSet("Music_Con");
		musicControl = con;
		SetMusic(con);
	}
	
	
	
	
	public void SetMusic(int control)
	{
		// Any value other than 1 counts as off.
		if(control == 1)
		{
			NGUITools.soundVolume = 1f;
			SetMusicMute(false);
		}
		else
		{
			NGUITools.soundVolume = 0f;
			SetMusicMute(true);
		}
	}
	
	private void SetMusicMute(bool mute)
	{
		// Objects not in the scene are skipped; a found object must carry an AudioSource.
		GameObject selfmusic = GameObject.Find("UI_Login_Andsrc");
		if(selfmusic){
			selfmusic.GetComponent<AudioSource>().mute = mute;
		}
		
		selfmusic = GameObject.Find("UI_MainSceneWeb");
		if(selfmusic){
			selfmusic.GetComponent<AudioSource>().mute = mute;
		}
		
		selfmusic = GameObject.Find("AdUI_StoryBackimage");
		if(selfmusic){
			selfmusic.GetComponent<AudioSource>().mute = mute;
		}
	}
	
}
