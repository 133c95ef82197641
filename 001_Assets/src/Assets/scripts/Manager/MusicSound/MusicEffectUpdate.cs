/*
 * Plays sound effects from asset bundles. The static entry points return false until Start
 * registers the instance, and also while Music_Con is 0 and isControlByMusic is set. The walking
 * and button sounds each keep one AudioSource that is reused. Every other id gets a new
 * AudioSource that is destroyed after its clip ends. DownLoadAudioBundle takes a cached object
 * from LoadingManager or downloads the bundle and saves it there.
 */
using UnityEngine;
using System.Collections;

public class MusicEffectUpdate : MonoBehaviour {
	
	
	public const int Default_btnID = 1018;
	
	public const int Default_zouluID = 1020;
	
	public const string Default_btnName = "music_anniu";
	
	public static bool isControlByMusic = false; //是否需要声音管理控制
	
	private static AudioSource zouluSource;
	
	/// <summary>
	/// Blocks a second load while the first coroutine runs; it is cleared only once a source is
	/// made, so a failed load leaves it set and later calls neither load nor resume.
	/// </summary>
	private static bool isLoadingZouluRes = false;
	
	private static AudioSource btnSource;
	
	private static MusicEffectUpdate mEffectUpdate = null;
	
	public static MusicEffectUpdate getInstance(){
		return mEffectUpdate;
	}
	
	public void Start(){
		mEffectUpdate = this;
	}
	
	public static bool StopZoulu(){
		if(mEffectUpdate == null) return false;
		mEffectUpdate.stopMusicZoulu();
		return true;
	}
	
	public static bool PlayZoulu(){
		if(mEffectUpdate == null)return false;
		
		if(GameSetManager.getInstance().GetTypeSet("Music_Con") == 0 && isControlByMusic){
			return false;
		}
		
		if(zouluSource == null){
			if(!isLoadingZouluRes){
				isLoadingZouluRes = true;
				mEffectUpdate.playMusicEffectZoulu();
			}
		}else{
			mEffectUpdate.resumuMusicZoulu();
		}
		return true;
	}
	
	public void playMusicEffectZoulu(){
		string resname = MusicEffectManager.getInstance().getNameByID(Default_zouluID);
		// The loop argument 1 makes the walking sound repeat.
		StartCoroutine(DownLoadAudioBundle(Default_zouluID,resname+".unity3d",1));
	}
	
	public void resumuMusicZoulu(){
		if(zouluSource != null && !zouluSource.isPlaying){
			zouluSource.loop = true;
			zouluSource.Play();
		}
	}
	
	public void stopMusicZoulu(){
		// Only turns looping off, so the current pass plays to its end.
		if(zouluSource != null && zouluSource.isPlaying){
			zouluSource.loop = false;
		}
	}
	
	public static bool PlayBtn(){
		if(mEffectUpdate == null)return false;
		
		if(GameSetManager.getInstance().GetTypeSet("Music_Con") == 0 && isControlByMusic){
			return false;
		}
		
		if(btnSource == null){
			mEffectUpdate.playMusicEffectBtn();
		}else{
			mEffectUpdate.resumuMusicBtn();
		}
		return true;
	}
	
	public void playMusicEffectBtn(){
		string resname = MusicEffectManager.getInstance().getNameByID(Default_btnID);
		if(resname.Equals(string.Empty)){
			resname =	Default_btnName;
		}
		StartCoroutine(DownLoadAudioBundle(Default_btnID,resname+".unity3d"));
	}
	
	public void resumuMusicBtn(){
		if(btnSource != null && !btnSource.isPlaying){
			btnSource.Play();
		}
	}
	
	public static bool PlayOneShotByID(int ID){
		if(mEffectUpdate == null)return false;
		
		if(GameSetManager.getInstance().GetTypeSet("Music_Con") == 0 && isControlByMusic){
			return false;
		}
		
		mEffectUpdate.playMusicEffecByID(ID);
		return true;
	}
	
	private void playMusicEffecByID(int ID){
		string resname = MusicEffectManager.getInstance().getNameByID(ID);
		// For an unknown id, the name falls back to the button bundle and the loop value -1 means
		// no looping.
		int loop = MusicEffectManager.getInstance().getDefaultLoopByID(ID);
		if(resname.Equals(string.Empty)){
			resname =	Default_btnName;
		}
		StartCoroutine(DownLoadAudioBundle(ID,resname+".unity3d",loop));
	}
	
	private IEnumerator DownLoadAudioBundle(int ID,string filename,int loop = 0){
		string fullfilename = LoadingManager.getInstance().GetLoadResPath(string.Empty)+filename;
		object loadobj = LoadingManager.getInstance().GetResObj(filename);
		if(loadobj == null){
			WWW www = new WWW(fullfilename);
			yield return www;
			// The download is stored even when it yields no bundle; then nothing plays.
			LoadingManager.getInstance().SaveDownLoaddata((int)LOADTYPE.LOADTYPE_SOUND, filename, www);
			if(www.assetBundle != null){
				loadobj = www.assetBundle.mainAsset;
			}
		}
		
		if(loadobj != null){
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			AudioClip audioasset = (AudioClip)loadobj;
			audioSource.clip = audioasset;
			audioSource.loop = (loop == 1);//是否循环
			audioSource.Play();
			// Walking and button sources are kept for resume; others are removed after the clip
			// length, e.g. 1.5 s.
			if(ID == Default_zouluID){
				zouluSource = audioSource;
				isLoadingZouluRes = false;
			}else if(ID == Default_btnID){
				btnSource = audioSource;
			}else{
				Destroy(audioSource,audioasset.length);
			}
			
		}
	}
}
