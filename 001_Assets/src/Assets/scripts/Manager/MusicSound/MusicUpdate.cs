/*
 * Picks and plays background music on Start. In a fight it uses the boss or the normal fight
 * track, chosen by the current duplicate's Boss flag. Outside a fight it uses a map track. The
 * clip comes from the LoadingManager cache or a download and plays on this object's own
 * AudioSource at volume 0.6. PausePlay and ContinuePlay do nothing until a clip has been set.
 */
using UnityEngine;
using System.Collections;

public class MusicUpdate : MonoBehaviour {
	
	private AudioSource musicSource;
	
	private string audioPath = string.Empty;
	
	
	void Start () {
		
		string mResName = string.Empty;	
		if(GlobalObject.gbStartFight){
			DuplicateManager.DuplicateInfoStruct dup = DuplicateManager.getInstance().GetDuplicateData(GlobalObject.gCurrMapId);
			int boss = dup.Boss;
			if(boss == 1){
				mResName = "audio_boss";
			}else{
				mResName = "audio_fight";
			}
		}else{
			mResName = GetMapBackMusic();	
		}
		
		if(mResName != string.Empty){
			audioPath = LoadingManager.getInstance().GetLoadResPath(string.Empty);
			mResName = mResName+".unity3d";
			StartCoroutine(DownLoadAudioBundle(mResName));
		}
	}

	
	private string GetMapBackMusic(){
		string musicname = "audio_dup";
		// Map 1203 gives "audio_1203"; ids of 10000 and up share "audio_dup".
		if(GlobalObject.gCurrMapId < 10000){
			musicname ="audio_"+GlobalObject.gCurrMapId;
		}
		return musicname;
	}
	
	private IEnumerator DownLoadAudioBundle(string filename){
		string fullfilename = audioPath+filename;
		object mObj = LoadingManager.getInstance().GetResObj(filename);
		if(mObj == null){
			WWW www = new WWW(fullfilename);
			yield return www;
			// Only a download without error is saved and then re-read from the cache; on error no
			// music plays.
			if(string.IsNullOrEmpty(www.error)){
				LoadingManager.getInstance().SaveDownLoaddata((int)LOADTYPE.LOADTYPE_SOUND,filename, www);
				mObj = LoadingManager.getInstance().GetResObj(filename);
			}
		}
		if(mObj != null){
			AudioClip audioasset = (AudioClip)mObj;
			SetAudioSource(audioasset);
		}
	}
	
	private void SetAudioSource(AudioClip aclip){
		// Needs an AudioSource on this same object.
		musicSource = transform.GetComponent<AudioSource>();
		musicSource.clip = aclip;
		musicSource.volume = 0.6f;
		musicSource.Play();
	}
	
	public void PausePlay(){
		if(musicSource !=null){
			musicSource.Pause();
		}
	}
	
	public void ContinuePlay(){
		if(musicSource != null){
			musicSource.Play();
		}
	}
}
