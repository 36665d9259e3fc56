/*
 * Keeps one persistent GlobalSetting object that holds the game's shared static tables and
 * settings: a character roster, a player action list indexed by animation name and by control key,
 * and a cache of language-dependent text textures. Awake adds the other service components and
 * fills the tables through LoadData. Start reads the saved sound, resolution and quality levels.
 * Update rebuilds the tables when the language code changes and quits once a scheduled exit time
 * passes. LoadTexture2D is the shared loader: it tries a per-language resource before the given
 * path. The exit helpers either return to the main menu or schedule that quit.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class GlobalSetting : MonoBehaviour
{
	/// <summary>
	/// Cursor image drawn by ShowMouse; reloaded on every LoadData call.
	/// </summary>
	static Texture2D MousePic;
	
	public static bool sUseAchivment = false;
	
	/// <summary>
	/// Fallbacks used by Start when PlayerPrefs has no saved value under the matching key.
	/// </summary>
	public static int DefaultResolutionLevel = 1;
	public static int DefaultQualityLevel = 0;
	public static float DefaultSoundLevel = 0.5f;
	public static float DefaultMusicLevel = 0.5f;
	
	/// <summary>
	/// Current levels; Start overwrites them from PlayerPrefs, and SetResolutionLevel and
	/// SetQualitySetting read them.
	/// </summary>
	public static int ResolutionLevel = 0;
	public static int QualityLevel = 0;
	
	/// <summary>
	/// LoadData clears and refills both lists. Characters index 0 is the random entry.
	/// </summary>
	public static ArrayList Actions = new ArrayList();
	public static ArrayList Characters = new ArrayList();
	/// <summary>
	/// ActionKeys maps both animation names and control keys to the same PlayerAction. Texts maps
	/// keys such as text-GO to textures and also caches GetPicture results under their full path.
	/// </summary>
	static Hashtable ActionKeys = new Hashtable();
	static Hashtable Texts = new Hashtable();
	/// <summary>
	/// Native screen size captured in Start; SetResolutionLevel starts from these values, so it
	/// gives the intended result only after Start has run.
	/// </summary>
	static int ResolutionX = 0;
	static int ResolutionY = 0;
	static float ResolutionRate = 1.0f;
	
	/// <summary>
	/// ExitTime is a realtimeSinceStartup deadline, and zero means no quit is pending. The mouse
	/// position is recorded by SetResolutionLevel so ShowMouse can wait for movement. OldLangCode
	/// lets Update detect a language switch.
	/// </summary>
	static float ExitTime = 0.0f;
	static float MousePositionX = 0.0f;
	static float MousePositionY = 0.0f;
	static string OldLangCode = string.Empty;
	
	/// <summary>
	/// Creates the holder object only when none named GlobalSetting exists. The name is set before
	/// AddComponent because AddComponent runs Awake at once, and Awake calls Init again. Finding
	/// the named object there is what stops a second object from being made.
	/// </summary>
	public static void Init() {
		GameObject GlobalObj = GameObject.Find("GlobalSetting");
		if (GlobalObj) {
			return;
		}
		
		GlobalObj = new GameObject();
		GlobalObj.name = "GlobalSetting";
		GlobalObj.AddComponent<GlobalSetting>();
	}
	
	// Use this for initialization
	void Awake () {
		// Keeps this object, and every component added below, alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
		
		Init();
		gameObject.AddComponent<DeviceProcess>();
		gameObject.AddComponent<AudioListener>();
		gameObject.AddComponent<SoundProcess>();
		gameObject.AddComponent<FPS>();
		gameObject.AddComponent<AdvertisingProcess>();
		gameObject.AddComponent<MAchivementUIManager>();
		
		// Sets both FIFO slots 1 and 2 to the CheckDevice scene, then fills the tables so they are
		// ready as soon as the object wakes.
		GameFifo.SetFifoScene(1, (int)EnumTypeScene.CheckDevice);
		GameFifo.SetFifoScene(2, (int)EnumTypeScene.CheckDevice);
		LoadData();
	}
	
	// Use this for initialization
	void Start () {
		// Records the current language so Update reloads only on an actual change.
		OldLangCode = GameFifo.LangCode;
		ResolutionX = Screen.currentResolution.width;
		ResolutionY = Screen.currentResolution.height;
		
		// Width over height: for example, 1920 by 1080 gives about 1.78. It is only logged, here
		// and in SetResolutionLevel.
		ResolutionRate = (float)ResolutionX/(float)ResolutionY;
		Debug.Log("ResolutionRate:" + ResolutionRate);
		
		// Saved values win; the Default fields apply on a first run or when a key is missing.
		SoundProcess.SoundLevel = PlayerPrefs.GetFloat("SoundLevel", DefaultSoundLevel);
		SoundProcess.MusicLevel = PlayerPrefs.GetFloat("MusicLevel", DefaultMusicLevel);
		ResolutionLevel = PlayerPrefs.GetInt("ResolutionLevel", DefaultResolutionLevel);
		QualityLevel = PlayerPrefs.GetInt("QualityLevel", DefaultQualityLevel);

		// Only quality is applied at start; the resolution level is read here but applied only
		// when SetResolutionLevel is called.
		SetQualitySetting();
		
		//Load Player Setting Thred...
		StartCoroutine(LoadDataThred());
	}
	
	/// <summary>
	/// The coroutine never yields a value, so LoadPlayers runs inside the StartCoroutine call
	/// itself.
	/// </summary>
	IEnumerator LoadDataThred() {
		ChooseProcess.LoadPlayers();
		yield break;
	}
	
	// Update is called once per frame
	void Update () {
		// A language switch clears and rebuilds every table, so each texture is reloaded through
		// the new LANG folder.
		if(OldLangCode != GameFifo.LangCode) {
			Debug.Log("Update LangCode: " + GameFifo.LangCode);
			OldLangCode = GameFifo.LangCode;
			LoadData();
		}
		
		// ExitGame and DeviceCheckExitGame set this to half a second ahead.
		if(ExitTime == 0) return;

		if (Time.realtimeSinceStartup > ExitTime) {
			Debug.Log("ExitGame  ExitTime=" + ExitTime);
			// Cleared before quitting so the quit is requested only once.
			ExitTime = 0;
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Level 0 forces 800 by 480. Levels 1 and 2 cap the size at 1280 by 720 when the native width
	/// is at least 1280, and otherwise keep the native size; any other level also keeps it. For
	/// example, native 1920x1080 at level 1 gives 1280x720, while 1024x600 stays 1024x600.
	/// </summary>
	static public void SetResolutionLevel() {
		int NewResolutionX = ResolutionX;
		int NewResolutionY = ResolutionY;
		
		if(ResolutionLevel == 0) {
			NewResolutionX = 800;
			NewResolutionY = 480;
		} else if(ResolutionLevel == 1) {
			if(NewResolutionX >= 1280) {
				NewResolutionX = 1280;
				NewResolutionY = 720;
			}
		} else if(ResolutionLevel == 2) {
			if(NewResolutionX >= 1280) {
				NewResolutionX = 1280;
				NewResolutionY = 720;
			}
		}
		
		Debug.Log("ResolutionRate:" + ResolutionRate + " X:" + NewResolutionX);
		// Stops the device screen from dimming, then applies the chosen size fullscreen.
		iPhoneSettings.screenCanDarken = false;
		Screen.SetResolution(NewResolutionX, NewResolutionY, true);
		//y 改了 Mouse 位置會跑到視窗前面而出現2個鼠標
		MousePositionX = Input.mousePosition.x;
		MousePositionY = Input.mousePosition.y;
		
		Debug.Log("Reset Screen.X=" + NewResolutionX + "  Screen.Y=" + NewResolutionY);
		GameFifo.AddLog("Reset X=" + NewResolutionX + ",Y=" + NewResolutionY);
	}
	
	/// <summary>
	/// Maps 0 to Simple and 1 to Good; any other value leaves the current quality level as it is.
	/// </summary>
	static public void SetQualitySetting() {
		if(QualityLevel == 0) {
			QualitySettings.currentLevel = UnityEngine.QualityLevel.Simple;
		}
		else if(QualityLevel == 1) {
			QualitySettings.currentLevel = UnityEngine.QualityLevel.Good;
		}
	}
	
	/// <summary>
	/// Counts a logout achievement event and closes the device connection as the application shuts
	/// down.
	/// </summary>
	void OnApplicationQuit() {
		AchievementManager.AddVarCount("logoutgame   1", 1);
		
		GameFifo.StopConnect();
	}
	
	/// <summary>
	/// Rebuilds every table from scratch; it is called from Awake and on each language change.
	/// Clearing first keeps ActionKeys.Add from meeting keys left by the previous load.
	/// </summary>
	public static void LoadData() {
		Characters.Clear();
		Actions.Clear();
		ActionKeys.Clear();
		Texts.Clear();
		
		MousePic = LoadTexture2D("Photos/UI/mouse");
		
		// Each name loads Photos/text/text-<name> under the key text-<name>, which
		// GetTextPic(string) looks up by the bare name.
		string[] strTexts = new string[]{"M", "%", "0m", "1m", "2m", "3m", "4m", "5m", "6m", "7m", "8m", "1P"
                                        , "2P", "continue", "GO", "KO", "pase", "quit", "vs", "Round"
                                        , "Round1", "Round2", "Round3", "Fight", "Time's Up", "Game Over"
                                        , "MaoHao", "RMaoHao", "You Win", "You Lose", "1P Win", "2P Win", "random"};
		for(int i=0; i<strTexts.Length; i++) {
			Texts["text-" + strTexts[i]] = LoadTexture2D("Photos/text/text-" + strTexts[i]);
		}
		
		// Digits 0 to 9 come in four sets: plain, R, A and B. For example, GetTextPic(3) reads
		// text-3 and GetTextPic("R3") reads text-R3.
		for(int i=0; i<10; i++) {
			Texts["text-" + i] = LoadTexture2D("Photos/text/text-" + i);
			Texts["text-R" + i] = LoadTexture2D("Photos/text/text-R" + i);
			Texts["text-A" + i] = LoadTexture2D("Photos/text/text-A" + i);
			Texts["text-B" + i] = LoadTexture2D("Photos/text/text-B" + i);
		}
		
		// Roster order is list order. The random entry at index 0 sets only its name and pictures.
		CharacterData cObj;
		cObj = new CharacterData();
		cObj.Name = "random";		
		cObj.Picture = LoadTexture2D("Photos/Player/PlayerRandom");
		cObj.Picture2 = LoadTexture2D("Photos/Player/PlayerRandom");
		cObj.SencePic = LoadTexture2D("Photos/Place/SenceRandom");
		cObj.PictureName = LoadTexture2D("Photos/Player/text-Random");	
		Characters.Add(cObj);
		
		cObj = new CharacterData();
		cObj.Name = "england";
		cObj.PrefabName = "CharacterPerfab/PlayerEngland";
		cObj.AlphaPrefabName = "CharacterPerfab/PlayerEngland";
		cObj.Picture = LoadTexture2D("Photos/Player/PlayerEngland_Right");
		cObj.Picture2 = LoadTexture2D("Photos/Player/PlayerEngland_Left");
		cObj.PictureName = LoadTexture2D("Photos/Player/text-eluosi");
		cObj.SencePrefab = "SencesPrefab/SenceEngland";
		cObj.SencePic = LoadTexture2D("Photos/Place/SenceEngland");
		cObj.SenceCamAim = "CamEngland";
		cObj.WinAnimation = "WinEngland";
		cObj.DefenseAnimation = "DefenseEngland";
		// Each character sets its own SenceWindMinLevel to SenceWindMaxLevel range, here 3 to 5,
		// and an OutOfBoundsWay of 0 or 1.
		cObj.SenceWindMinLevel = 3;
		cObj.SenceWindMaxLevel = 5;
		cObj.OutOfBoundsWay  = 0;	
		cObj.Sex  = "Male";
		Characters.Add(cObj);
		
		cObj = new CharacterData();
		cObj.Name = "china";
		cObj.PrefabName = "CharacterPerfab/PlayerChina";
		cObj.AlphaPrefabName = "CharacterPerfab/PlayerChina";
		cObj.Picture = LoadTexture2D("Photos/Player/PlayerChina_Right");
		cObj.Picture2 = LoadTexture2D("Photos/Player/PlayerChina_Left");
		cObj.PictureName = LoadTexture2D("Photos/Player/text-weixiaobao");
		cObj.SencePrefab = "SencesPrefab/SenceChina";
		cObj.SencePic = LoadTexture2D("Photos/Place/SenceChina");
		cObj.SenceCamAim = "CamChina";
		cObj.WinAnimation = "WinChina";
		cObj.DefenseAnimation = "DefenseChina";
		cObj.SenceWindMinLevel = 2;
		cObj.SenceWindMaxLevel = 4;
		cObj.OutOfBoundsWay  = 0;	
		cObj.Sex  = "Male";
		Characters.Add(cObj);
		
		cObj = new CharacterData();
		cObj.Name = "roma";
		cObj.PrefabName = "CharacterPerfab/PlayerRoma";
		cObj.AlphaPrefabName = "CharacterPerfab/PlayerRoma";
		cObj.Picture = LoadTexture2D("Photos/Player/PlayerRoma_Right");
		cObj.Picture2 = LoadTexture2D("Photos/Player/PlayerRoma_Left");
		cObj.PictureName = LoadTexture2D("Photos/Player/text-aboluo");
		cObj.SencePrefab = "SencesPrefab/SenceRoma";
		cObj.SencePic = LoadTexture2D("Photos/Place/SenceRoma");
		cObj.SenceCamAim = "CamRoma";
		cObj.WinAnimation = "WinRoma";
		cObj.DefenseAnimation = "DefenseRoma";
		cObj.SenceWindMinLevel = 0;
		cObj.SenceWindMaxLevel = 2;
		cObj.OutOfBoundsWay  = 0;	
		cObj.Sex  = "Male";
		Characters.Add(cObj);
		
		cObj = new CharacterData();
		cObj.Name = "indan";
		cObj.PrefabName = "CharacterPerfab/PlayerIndan";
		cObj.AlphaPrefabName = "CharacterPerfab/PlayerIndan";
		cObj.Picture = LoadTexture2D("Photos/Player/PlayerIndan_Right");
		cObj.Picture2 = LoadTexture2D("Photos/Player/PlayerIndan_Left");
		cObj.PictureName = LoadTexture2D("Photos/Player/text-yindianna");
		cObj.SencePrefab = "SencesPrefab/SenceIndan";
		cObj.SencePic = LoadTexture2D("Photos/Place/SenceIndan");
		cObj.SenceCamAim = "CamIndan";
		cObj.WinAnimation = "WinIndan";
		cObj.DefenseAnimation = "DefenseIndan";
		cObj.SenceWindMinLevel = 0;
		cObj.SenceWindMaxLevel = 5;
		cObj.OutOfBoundsWay  = 1;
		cObj.Sex  = "Female";
		Characters.Add(cObj);
		
		cObj = new CharacterData();
		cObj.Name = "japan";
		cObj.PrefabName = "CharacterPerfab/PlayerJapan";
		cObj.AlphaPrefabName = "CharacterPerfab/PlayerJapan";
		cObj.Picture = LoadTexture2D("Photos/Player/PlayerJapan_Right");
		cObj.Picture2 = LoadTexture2D("Photos/Player/PlayerJapan_Left");
		cObj.PictureName = LoadTexture2D("Photos/Player/text-yuanshi");
		cObj.SencePrefab = "SencesPrefab/SenceJapan";
		cObj.SencePic = LoadTexture2D("Photos/Place/SenceJapan");
		cObj.SenceCamAim = "CamJapan";
		cObj.WinAnimation = "WinJapan";
		cObj.DefenseAnimation = "DefenseJapan";
		cObj.SenceWindMinLevel = 1;
		cObj.SenceWindMaxLevel = 3;
		cObj.OutOfBoundsWay  = 0;	
		cObj.Sex  = "Male";
		Characters.Add(cObj);
		
		// The first seven actions are status actions on ActionLayer 0 with no control keys, so
		// GetAction finds them only by animation name.
		PlayerAction PActionObj;
		
		PActionObj = new PlayerAction();
		PActionObj.ActionType = 0;
		PActionObj.ActionLayer = 0;
		PActionObj.ActionName = "Idle";		
		PActionObj.AnimName = "Idle";
		PActionObj.ChangeSceneID = 2;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionType = 1;
		PActionObj.ActionLayer = 0;
		PActionObj.ActionName = "Bow Status 1";		
		PActionObj.AnimName = "BowStatus_01";
		PActionObj.ActionTime = 2;
		PActionObj.PlaySpeed = 0.25f;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionType = 2;
		PActionObj.ActionLayer = 0;
		PActionObj.ActionName = "BowStatus_02";		
		PActionObj.AnimName = "BowStatus_02";
		PActionObj.ActionTime = 1;
		PActionObj.PlaySpeed = 0.25f;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionType = 3;
		PActionObj.ActionLayer = 0;
		PActionObj.ActionName = "BowStatus_03";		
		PActionObj.AnimName = "BowStatus_03";
		PActionObj.ActionTime = 5;
		PActionObj.PlaySpeed = 0.25f;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "OutStatus";		
		PActionObj.AnimName = "OutStatus";		
		PActionObj.ActionType = 5;
		PActionObj.ActionLayer = 0;
		PActionObj.PlaySpeed = 1.0f;		
		PActionObj.OverKeyCount = 5;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Win";		
		PActionObj.AnimName = "Win";		
		PActionObj.ActionType = 10;
		PActionObj.ActionLayer = 0;
		PActionObj.PlaySpeed = 1.0f;				
		PActionObj.SoundName = "#-Win";
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Power_off";		
		PActionObj.AnimName = "Power_off";		
		PActionObj.ActionType = 8;
		PActionObj.ActionLayer = 0;
		PActionObj.PlaySpeed = 1.0f;		
		PActionObj.ChangeSceneID = 6;
		Actions.Add(PActionObj);
		
		//========Input Action========
		PActionObj = new PlayerAction();
		// Each keyed input action lists two CtrlKeys, and either key returns the same object from
		// GetAction; for example, both s and k give Defense.
		PActionObj.ActionName = "Defense";		
		PActionObj.AnimName = "Defense";		
		PActionObj.NextAction = "Idle";
		PActionObj.CtrlKeys = new string[2] {"s", "k"};
		PActionObj.ActionType = 9;
		PActionObj.ActionLayer = 1;
		PActionObj.NeedActionType = 0;
		PActionObj.ChangeSceneID = 2;
		PActionObj.PlaySpeed = 1.25f;
		PActionObj.MySP = -2000;
		PActionObj.SoundName = "#-Defense";
		Actions.Add(PActionObj);
			
		// The bow steps chain through NeedActionType: Bow Action 1 needs 0, Bow Action 2 needs 1,
		// Bow Action 3 needs 2, and Archery needs 3 and sets ActionType back to 0. Each step names
		// the matching BowStatus animation as its NextAction.
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Bow Action 1";		
		PActionObj.AnimName = "Bow_01";		
		PActionObj.NextAction = "BowStatus_01";
		PActionObj.CtrlKeys = new string[2] {"q", "p"};
		PActionObj.ActionType = 1;
		PActionObj.ActionLayer = 1;
		PActionObj.NeedActionType = 0;
		PActionObj.ChangeSceneID = 3;
		PActionObj.PlaySpeed = 0.75f;
		PActionObj.MySP = 0;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Bow Action 2";		
		PActionObj.AnimName = "Bow_02";		
		PActionObj.NextAction = "BowStatus_02";
		PActionObj.CtrlKeys = new string[2] {"w", "o"};
		PActionObj.ActionType = 2;
		PActionObj.ActionLayer = 2;
		PActionObj.NeedActionType = 1;
		PActionObj.ChangeSceneID = -1;
		PActionObj.PlaySpeed = 0.75f;
		PActionObj.MySP = 0;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		// Bow Action 3 lists no CtrlKeys, so it is indexed only by its animation name, Bow_03.
		PActionObj.ActionName = "Bow Action 3";		
		PActionObj.AnimName = "Bow_03";	
		PActionObj.SoundName = "Bow_Action";
		PActionObj.NextAction = "BowStatus_03";
		PActionObj.ActionType = 3;
		PActionObj.ActionLayer = 2;
		PActionObj.NeedActionType = 2;
		PActionObj.ChangeSceneID = 4;
		PActionObj.PlaySpeed = 0.75f;
		PActionObj.MySP = -3000;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Archery";		
		PActionObj.AnimName = "Archery";
		PActionObj.SoundName = "#-Archery";
		PActionObj.SoundName2 = "Flying_Arrow";
		PActionObj.NextAction = "Idle";
		PActionObj.ActionType = 0;
		PActionObj.ActionLayer = 1;
		PActionObj.NeedActionType = 3;
		PActionObj.ChangeSceneID = 2;
		PActionObj.CtrlKeys = new string[2] {"e", "i"};
		PActionObj.MySP = 0;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		// Hit reactions share ActionType 4. MoveLeft is 0 for head and body, -0.5 for the left
		// side and 0.5 for the right.
		PActionObj.ActionName = "Head";		
		PActionObj.AnimName = "Head";
		PActionObj.SoundName = "#-Head";
		PActionObj.ActionType = 4;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 1.0f;	
		PActionObj.MoveBack = 0.8f;
		PActionObj.MoveLeft = 0f;
		PActionObj.MySP = 5000;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Left arm";		
		PActionObj.AnimName = "Leftarm";
		PActionObj.SoundName = "#-Body";
		PActionObj.ActionType = 4;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 0.8f;	
		PActionObj.MoveBack = 0.8f;	
		PActionObj.MoveLeft = -0.5f;
		PActionObj.MySP = 2000;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Left foot";		
		PActionObj.AnimName = "Leftfoot";
		PActionObj.SoundName = "#-Body";
		PActionObj.ActionType = 4;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 1.0f;
		PActionObj.MoveBack = 0.8f;
		PActionObj.MoveLeft = -0.5f;
		PActionObj.MySP = 2000;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Right arm";		
		PActionObj.AnimName = "Rightarm";
		PActionObj.SoundName = "#-Body";
		PActionObj.ActionType = 4;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 0.8f;		
		PActionObj.MoveBack = 0.8f;
		PActionObj.MoveLeft = 0.5f;
		PActionObj.MySP = 2000;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Right foot";		
		PActionObj.AnimName = "Rightfoot";
		PActionObj.SoundName = "#-Body";
		PActionObj.ActionType = 4;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 0.8f;			
		PActionObj.MoveBack = 0.8f;	
		PActionObj.MoveLeft = 0.5f;
		PActionObj.MySP = 2000;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Body";		
		PActionObj.AnimName = "Body";
		PActionObj.SoundName = "#-Body";
		PActionObj.ActionType = 4;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 0.8f;		
		PActionObj.MoveBack = 0.8f;	
		PActionObj.MoveLeft = 0f;
		PActionObj.MySP = 2000;
		Actions.Add(PActionObj);
		
		//========System Action========
		PActionObj = new PlayerAction();
		// The out-of-bounds actions all lead to OutStatus as their NextAction; Go Back Bounds uses
		// a negative MoveBack and returns to Idle.
		PActionObj.ActionName = "Out of bounds";		
		PActionObj.AnimName = "GooutOfBounds";		
		PActionObj.NextAction = "OutStatus";
		PActionObj.SoundName = "#-Shake";
		PActionObj.ActionType = 5;
		PActionObj.ActionLayer = 1;
		PActionObj.ChangeSceneID = 6;
		PActionObj.PlaySpeed = 1.0f;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Out of bounds 1";		
		PActionObj.AnimName = "Outofbounds1";		
		PActionObj.NextAction = "OutStatus";
		PActionObj.SoundName = "#-Out";
		PActionObj.ActionType = 6;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 1.0f;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Out of bounds 2";		
		PActionObj.AnimName = "Outofbounds2";		
		PActionObj.NextAction = "OutStatus";
		PActionObj.ActionType = 6;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 1.0f;
		Actions.Add(PActionObj);
		
		PActionObj = new PlayerAction();
		PActionObj.ActionName = "Go Back Bounds";		
		PActionObj.AnimName = "GoBackBounds";		
		PActionObj.NextAction = "Idle";
		PActionObj.SoundName = "#-Defense";
		PActionObj.ActionType = 7;
		PActionObj.ActionLayer = 1;
		PActionObj.PlaySpeed = 1.0f;
		PActionObj.MoveBack = -1f;
		PActionObj.MoveLeft = 0f;
		PActionObj.MySP = 5000;
		Actions.Add(PActionObj);
		
		// Adds twenty frame actions. For example, i = 7 yields ActionName Bow_01 7, AnimName
		// Bow_01_07 through the 00 format, and BowStatus 7.
		for(int i=1; i<=20; i++) {
			PActionObj = new PlayerAction();
			PActionObj.ActionType = 0;
			PActionObj.ActionLayer = 0;
			PActionObj.ActionName = "Bow_01 " + i;		
			PActionObj.AnimName = "Bow_01_" + i.ToString("00");
			PActionObj.BowStatus = i;
			Actions.Add(PActionObj);
		}
		
		// Hashtable.Add throws on a duplicate key, so animation names and control keys must be
		// unique across all actions, including between the two kinds.
		foreach(PlayerAction aObj in Actions) {	
			if(aObj.AnimName != string.Empty) {	
				ActionKeys.Add(aObj.AnimName, aObj);
			}
			
			if(aObj.CtrlKeys.Length > 0) {
				for(int k=0; k<aObj.CtrlKeys.Length; k++) {
					ActionKeys.Add(aObj.CtrlKeys[k], aObj);
				}
			}
		}		
	}
	
	/// <summary>
	/// Accepts either an animation name or a control key; unknown keys give null.
	/// </summary>
	static public PlayerAction GetAction(string sKey) {
		if(ActionKeys.Contains(sKey)) {
			return (PlayerAction)(ActionKeys[sKey]);
		}
		return null;
	}
	
	/// <summary>
	/// Returns null when nothing was loaded under the key, since a Hashtable yields null for a
	/// missing key.
	/// </summary>
	static public Texture2D GetTextPic(string key) {
		return (Texture2D)Texts["text-"+key] ;
	}
	
	/// <summary>
	/// Int overload for the plain digit images; for example, 5 reads text-5.
	/// </summary>
	static public Texture2D GetTextPic(int key) {
		return (Texture2D)Texts["text-"+key] ;
	}
	
	/// <summary>
	/// Caches any resource path in Texts under its full key; the next LoadData empties that cache.
	/// </summary>
	public Texture2D GetPicture(string key) {
		if(Texts.Contains(key))		
			return (Texture2D)Texts[key] ;
		
		Texts[key] = LoadTexture2D(key);
		return (Texture2D)Texts[key];
	}
	
	/// <summary>
	/// Looks first in LANG&lt;code&gt;/ followed by the last path segment, then falls back to the
	/// full path. For example, Photos/text/text-GO first tries LANG, then the language code, then
	/// /text-GO. Returns null when neither resource exists.
	/// </summary>
	static public Texture2D LoadTexture2D(string key) {
		string[] values = key.Split("/"[0]);
		string newkey = values[values.Length-1];
        newkey = "LANG" + GameFifo.LangCode + "/" + newkey;

        Texture2D newpic = (Texture2D)Resources.Load(newkey);
		if(newpic==null) {
			newpic = (Texture2D)Resources.Load(key);
		}
		
		return newpic;
	}
	
	/// <summary>
	/// Reloads the material's main texture by its name, which has no folder part, so the fallback
	/// load looks for that bare name at the Resources root.
	/// </summary>
	static public void RefreshLangTexture(GameObject obj) {
		if(obj == null) return;
		
		string dirkey = obj.renderer.material.mainTexture.name;
		obj.renderer.material.mainTexture = LoadTexture2D(dirkey);
	}
	
	/// <summary>
	/// Replaces the caller's variable with the texture loaded for the current language under the
	/// same name.
	/// </summary>
	static public void RefreshLangTexture(ref Texture2D pic) {
		if(pic == null) return;
		
		pic = LoadTexture2D(pic.name);
	}
	
	/// <summary>
	/// Uses white for enabled and white scaled by 0.4 for disabled, which also makes alpha 0.4. The
	/// previous color is discarded.
	/// </summary>
	public static void SetGameObjectEnabled(GameObject obj, bool IsEnabled) {
		Renderer[] pRender = obj.GetComponentsInChildren<Renderer>();
		foreach(Renderer aObj in pRender) {
			Color nowClor = aObj.material.color;
			if (IsEnabled) {
				nowClor = Color.white;
			}
			else {
				nowClor = Color.white * (0.4f);
			}
			aObj.material.color = nowClor;
		}
	}
	
	/// <summary>
	/// Reads only the root object's renderer; alpha 1 matches the enabled color set by
	/// SetGameObjectEnabled.
	/// </summary>
	public static bool GetGameObjectEnabled(GameObject obj) {
		return (obj.renderer.material.color.a == 1.0f);
	}
	
	/// <summary>
	/// Hides the system cursor on every call. It draws MousePic only off Android, when device 1 is
	/// not connected, outside touch mode, in a menu scene, and after the mouse has left the spot
	/// recorded by SetResolutionLevel. It uses GUI drawing, so it has to run from OnGUI.
	/// </summary>
	public static void ShowMouse() {
		Screen.showCursor = false;
		if(GameFifo.IsAndroid) return;		
		if(GameFifo.Devices[1].Status == enumDeviceStatus.Connect) return;
		if(MainProcess.IsTouchMode) return;
		if(GameFifo.IsMenuScene == false) return;
		if(MousePositionX == Input.mousePosition.x && MousePositionY == Input.mousePosition.y) return;
		
		// Screen y is flipped into GUI space and the image is offset by 10 pixels. The size is 9%
		// by 7% of screen height, for example 64.8 by 50.4 at a height of 720.
		GUI.DrawTexture(new Rect(Input.mousePosition.x-10, Screen.height-Input.mousePosition.y-10, Screen.height*(0.09f), Screen.height*(0.07f)), MousePic);		
	}
	
	/// <summary>
	/// Clears MainProcess's thread flag and sends CloseVelnevoAPP to devices 1 and 2 before
	/// quitting.
	/// </summary>
	public static IEnumerator CloseVelnevoAPP() {
		Debug.Log("CloseVelnevoAPP");
		MainProcess.IsRunThred = false;
		GameFifo.SendMsg(1, "CloseVelnevoAPP");
		GameFifo.SendMsg(2, "CloseVelnevoAPP");
		
		Application.Quit();
		
		yield break;
	}
	
	/// <summary>
	/// Players are released before leaving ChooseMenu, and again after loading when the level now
	/// reported is not ChooseMenu.
	/// </summary>
	static public void LoadLevel(string LevelName) {
		if (Application.loadedLevelName == "ChooseMenu") {
			ChooseProcess.ReleasePlayers();
		}		
		
		Application.LoadLevel(LevelName);
			
		if (Application.loadedLevelName != "ChooseMenu") {
			ChooseProcess.ReleasePlayers();
		}
	}
	
	/// <summary>
	/// Outside MainMenu, this resets game mode and device processing, returns to MainMenu and opens
	/// a one-second window through EscTime. In MainMenu, calls inside that window are ignored.
	/// Otherwise it sends CloseGame to devices 1 and 2 and sets ExitTime so Update quits half a
	/// second later.
	/// </summary>
	static public void ExitGame() {
		Debug.Log("ExitGame  Application.loadedLevelName=" + Application.loadedLevelName);
		AchievementManager.ExitGame();
		
		if (Application.loadedLevelName != "MainMenu") {
			ChooseProcess.ReleasePlayers();
			
			DeviceProcess.ProcessType = EnumDeviceProcessType.None;	
			
			MainProcess.GameMode = (int)EnumGameMode.EnumGameMode_1P;
			
			EscTime = Time.realtimeSinceStartup + 1.0f;
			
			LoadLevel("MainMenu");
		}		
		else {
			if (Time.realtimeSinceStartup < EscTime) return;
			
			Debug.Log("ExitGame  ExitTime=" + ExitTime);
			GameFifo.SendDevMsg(1, "CloseGame");
			GameFifo.SendDevMsg(2, "CloseGame");
			
			ExitTime = Time.realtimeSinceStartup + 0.5f;
		}
	}
	
	/// <summary>
	/// Deadline before which a quit request from the main menu is ignored.
	/// </summary>
	static float EscTime = 0.0f;
	/// <summary>
	/// With device 1 connected, this takes ExitGame's return-to-MainMenu path even from MainMenu.
	/// Otherwise it schedules the quit once the EscTime window has passed, without checking the
	/// current level.
	/// </summary>
	public static void DeviceCheckExitGame() {		
		if(GameFifo.Devices[1].Status == enumDeviceStatus.Connect) {
			ChooseProcess.ReleasePlayers();
			
			DeviceProcess.ProcessType = EnumDeviceProcessType.None;	
			
			MainProcess.GameMode = (int)EnumGameMode.EnumGameMode_1P;
			
			EscTime = Time.realtimeSinceStartup + 1.0f;
			
			LoadLevel("MainMenu");
			
			return;
		}
		
		if (Time.realtimeSinceStartup < EscTime) {
			return;
		}
		
		Debug.Log("ExitGame  ExitTime=" + ExitTime);
		GameFifo.SendDevMsg(1, "CloseGame");
		GameFifo.SendDevMsg(2, "CloseGame");
		
		ExitTime = Time.realtimeSinceStartup + 0.5f;
	}
}
