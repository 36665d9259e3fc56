/*
 * Plays music and sound effects for the whole game through static members over nine AudioSources,
 * which one persistent object adds in Awake. Scene loads pick a song by scene name. SoundPlay can
 * take comma-separated clips, and Update plays the queued ones on the same channel. Volumes are
 * the caller's value scaled by MusicLevel or SoundLevel.
 */
using UnityEngine;
using System.Collections;

public class SoundProcess : MonoBehaviour {

	public static float SoundLevel=0.5f;
	public static float MusicLevel=0.5f;
	private static Hashtable Sounds = new Hashtable();
	private static ArrayList Audios = new ArrayList();
	private static string NowSongName=string.Empty;
	
	public static void Init(){
		GlobalSetting.Init();
	}
	
	void OnApplicationQuit () {
		SoundStopAll();
	}
	
	void OnLevelWasLoaded(int level){
		// The Fighting scene is skipped here; every other scene gets its track picked after it
		// loads.
		if(Application.loadedLevelName != "Fighting"){
			MusicPlay(Application.loadedLevelName);
		}
	}

	void Awake () {
		GlobalSetting.Init();
		// Kept across scene loads so that the static Audios list keeps pointing at live sources.
		DontDestroyOnLoad(gameObject);
				
		AudioSource audio = gameObject.AddComponent<AudioSource>();
		AudioSource Music_100 = gameObject.AddComponent<AudioSource>();
		AudioSource SoundEffect = gameObject.AddComponent<AudioSource>();
		AudioSource background = gameObject.AddComponent<AudioSource>();
		AudioSource playerEvent_1 = gameObject.AddComponent<AudioSource>();
		AudioSource playerAtk_1 = gameObject.AddComponent<AudioSource>();
		AudioSource playerEvent_2 = gameObject.AddComponent<AudioSource>();
		AudioSource playerDef_1 = gameObject.AddComponent<AudioSource>();
		AudioSource playerDef_2 = gameObject.AddComponent<AudioSource>();
		
		  	
		audio.rolloffMode= AudioRolloffMode.Linear;					
		Music_100.rolloffMode= AudioRolloffMode.Linear;					
		SoundEffect.rolloffMode= AudioRolloffMode.Linear;					
		background.rolloffMode= AudioRolloffMode.Linear;					
		playerAtk_1.rolloffMode= AudioRolloffMode.Linear;						
		playerEvent_1.rolloffMode= AudioRolloffMode.Linear;						
		playerDef_2.rolloffMode= AudioRolloffMode.Linear;						
		playerDef_1.rolloffMode= AudioRolloffMode.Linear;						

		audio.loop=true;
		Music_100.loop=false;
		SoundEffect.loop=false;
		background.loop=false;
		playerEvent_1.loop=false;
		playerAtk_1.loop=true;
		playerEvent_2.loop=false;
		playerDef_1.loop=false;
		playerDef_2.loop=false;
		
		// List order defines channel IDs: 0 looping music, 1 Music_100, 2 background, 3
		// SoundEffect, 4 playerEvent_1, 5 playerAtk_1, 6 playerEvent_2, 7 playerDef_1, 8
		// playerDef_2.
		Audios.Add(audio);
		Audios.Add(Music_100);
		Audios.Add(background);
		Audios.Add(SoundEffect);
		Audios.Add(playerEvent_1);
		Audios.Add(playerAtk_1);
		Audios.Add(playerEvent_2);
		Audios.Add(playerDef_1);
		Audios.Add(playerDef_2);
	}
	
	void Start(){
        foreach(AudioSource source in Audios){
			source.Stop();
        }
		MusicPlay(Application.loadedLevelName);
	}
	
	/// <summary>
	/// Parallel queues holding the channel ID and clip name for the rest of a comma-separated
	/// chain.
	/// </summary>
	static ArrayList SoundIDQueue=new ArrayList();
	static ArrayList SoundNameQueue=new ArrayList();
	void Update(){
		if(SoundIDQueue.Count == 0)	return;
		AudioSource source=(AudioSource)Audios[(int)SoundIDQueue[0]];
		// Waits until the channel of the first entry is quiet before playing that entry.
		if(source.isPlaying) return;
		int ID = (int)SoundIDQueue[0];
		string soundName = (string)SoundNameQueue[0];
		SoundIDQueue.RemoveAt(0);
		SoundNameQueue.RemoveAt(0);
		SoundPlay(ID, soundName);
	}
	
	public static void MusicPlay(string MusicName){
		AudioSource Track0 = (AudioSource)Audios[0];
		string MapSongName = MusicName;
		// An empty name falls back to the current song, then to the loaded scene's name.
		if(MapSongName == string.Empty) MapSongName = NowSongName;
		if(MapSongName == string.Empty) MapSongName = Application.loadedLevelName;
		if(MapSongName == "Start"){
			MapSongName = "menu";
		}else if(MapSongName == "MainMenu"){
			MapSongName = "menu";
		}else if(MapSongName == "ChooseMenu"){
			MapSongName = "menu";
		}else if(MapSongName == "SettingMenu"){
			MapSongName = "menu";
		}else if(MapSongName == "Fighting"){
			if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_Training){
				MapSongName = "roma";
			}else if (MainProcess.NowGamePlace==1){
				MapSongName = "england";
			}else if (MainProcess.NowGamePlace==2){
				MapSongName = "china";
			}else if (MainProcess.NowGamePlace==3){
				MapSongName = "roma";
			}else if (MainProcess.NowGamePlace==4){
				MapSongName = "indan";
			}else if (MainProcess.NowGamePlace==5){
				MapSongName = "japan";
			}

			if(NowSongName == MapSongName && Track0.isPlaying){
				return;
			}
			NowSongName = MapSongName;				
			SoundPlay(0,MapSongName);
			return;
		}else if(MapSongName == "Training"){
			MapSongName = "menu";
		}
		
		// No restart when the same song is already playing on channel 0.
		if(NowSongName == MapSongName && Track0.isPlaying){
			return;
		}
		NowSongName = MapSongName;				
		SoundPlayNow(0,MapSongName);
	}

	public static void SoundPlayNow(int SID,string SoundName){
		float vol = SoundLevel;
		AudioSource source=(AudioSource)Audios[SID];
		// Channels 0 and 5 count as music, using MusicLevel and the Music folder. On Android,
		// music clips are loaded each time rather than cached in Sounds.
		if(SID == 0 || SID == 5){
			vol = MusicLevel;
			SoundName = "Music/"+ SoundName;
			if(GameFifo.IsAndroid){
				source.clip = (AudioClip)Resources.Load(SoundName);
			}else{
				if(!Sounds.Contains(SoundName))	Sounds.Add(SoundName,Resources.Load(SoundName));
				source.clip = (AudioClip)Sounds[SoundName];
			}
		}else{
			SoundName = "sound/"+ SoundName;
			if(!Sounds.Contains(SoundName))	Sounds.Add(SoundName,Resources.Load(SoundName));
			source.clip = (AudioClip)Sounds[SoundName];
		}
		if(source.isPlaying)	source.Stop();
		source.volume = vol;
		source.Play();	
	}
	
	public static void SoundPlay(int SID,string SoundName){
		if(Audios.Count == 0) Init();
		// A new request drops any pending chain; "a,b" plays a now and queues b on the same
		// channel.
		SoundIDQueue.Clear();
		SoundNameQueue.Clear();
		if(SoundName.IndexOf(",") >= 0){
			string[] arraySound = SoundName.Split(","[0]);
			SoundName = arraySound[0];
			for(int i=1;i<arraySound.Length;i++){
				SoundIDQueue.Add(SID);
				SoundNameQueue.Add(arraySound[i]);
			}
		}
		SoundPlayNow(SID,SoundName);
	}
	
  	public static void SoundPause(int SID){
		if(Audios.Count == 0) Init();
		AudioSource source = (AudioSource)Audios[SID];
		source.Pause();
	}
	
	public static void SoundStop(int SID){
		if(Audios.Count == 0) Init();
		AudioSource source = (AudioSource)Audios[SID];
		source.Stop();
	}
	public static void SoundStopAll(){
 		foreach(AudioSource source in Audios){
			source.Stop();
        }
	}
	public static void SoundPlay(int SID,string SoundName,float Vol){
		SoundPlay(SID,SoundName);
		SetSoundVolume(SID,Vol);
	}	
	public static void SetSoundVolume(int SID,float fVol){
		if(Audios.Count == 0) Init();
		if(SID == 0 || SID == 5){
			// For example, fVol 1 with MusicLevel 0.5 gives 0.5; the result is then clamped to
			// 0..1.
			fVol = fVol * MusicLevel;
		}	else{
			fVol = fVol * SoundLevel;
		} 
		if(fVol < 0){
			fVol = 0;
		}else if(fVol > 1){
			fVol = 1;
		}
		AudioSource source = (AudioSource)Audios[SID];
		source.volume = fVol;		
	}
}
