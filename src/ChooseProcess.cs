/*
 * Runs the pre-fight selection screen as a step machine held in ChooseStep: device check, fighters
 * for both players, difficulty, arena, and then the "Fighting" scene. ShowChooseStep enters a step
 * by playing panel animations and rebuilding Menus, a grid of cells keyed "m{row},{column}".
 * Update reads one GameFifo message per frame and sends it to MoveMenu, GoNext or GoBack. In 2P
 * mode both players pick at once during the Player1 step, each with an own cursor, and two
 * confirmations jump straight to the arena step. The static model arrays must be filled by
 * LoadPlayers before Start, which reparents them, and ReleasePlayers returns them under the
 * GlobalSetting object.
 */
using UnityEngine;
using System.Collections;

public class ChooseProcess : MonoBehaviour
{
	/// <summary>
	/// Indexed by slot in the same order as PlayerIndexs; the 1P/2P markers are moved onto these
	/// frames and their names are matched against Menus cells.
	/// </summary>
	public GameObject[] PlayerFrames;
	public Texture2D[] LevelTextures;
	/// <summary>
	/// Parallel to PlaceIndexs: frame i marks the place whose index is PlaceIndexs[i].
	/// </summary>
	public GameObject[] PlaceFrames;
	public int[] PlaceIndexs;

	/// <summary>
	/// Slot i shows character PlayerIndexs[i], so character 3 sits in slot 2; the slot holding
	/// character 0 gets no model objects, and every model loop skips it.
	/// </summary>
	public static int[] PlayerIndexs = { 5, 0, 3, 2, 1, 4 };//Menu UI中的位置順序
	/// <summary>
	/// One model per slot, created by LoadPlayers; the entry for the slot holding character 0 stays
	/// null.
	/// </summary>
	public static GameObject[] Player1Objects = null;
	public static GameObject[] Player2Objects = null;
	/// <summary>
	/// These hold the slot, not the character index, so GoNext and Update can find the model that
	/// plays "Win".
	/// </summary>
	private int PlayerIndex1 = 0;
	private int PlayerIndex2 = 0;
	/// <summary>
	/// Confirmations of the 2P simultaneous pick; every ShowChooseStep clears them, and while set
	/// they freeze that player's cursor.
	/// </summary>
	private bool IsConform1 = false;
	private bool IsConform2 = false;
	
	private CharacterData NowPlayer1;
	private CharacterData NowPlayer2;

	private GameObject Name1P;//人物1P名稱
	private GameObject Name2P;//人物2P名稱
	private GameObject NameLevel;//難度圖片
	private GameObject NamePlace;//場景
	private GameObject Pic1P;//1P"請選擇角色"
	private GameObject Pic2P;//2P"請選擇角色"
	private GameObject PicPlace;//"請選擇場景"
	private GameObject PicLevel;//"請選擇難度"
	private GameObject UILevel;
	private GameObject UIPlayer;
	private GameObject UIPlace;
	private GameObject UICamera;
	
	/// <summary>
	/// Re-entry guard: ChoosePlayer2 reaches MoveToObject2P and MoveMenu2P, which can call
	/// ChoosePlayer2 again.
	/// </summary>
	private bool IsChoosePlayer2 = false;
	
	/// <summary>
	/// Rebuilt for each step; MoveMenu treats a missing key as the end of a row or column and wraps
	/// there.
	/// </summary>
	private Hashtable Menus = new Hashtable();
	private bool IsMoveMenu2P = false;
	/// <summary>
	/// Mirrors the last SetMenusEnable call; Update reads false in the Place step to know the place
	/// buttons still await enabling.
	/// </summary>
	private bool IsMenuEnabled = false;
	/// <summary>
	/// -1 means nothing is highlighted yet; Update then calls MoveMenu(1, 0), which lands on
	/// "m0,0". The 2P row likewise starts at -1, so its first Down reaches row 0.
	/// </summary>
	private int MenuRow = -1;
	private int MenuColumn = 0;
	private int MenuRow2P = -1;
	private int MenuColumn2P = 0;
	/// <summary>
	/// Holds the earliest Time.time at which the next click is accepted; GoNextTime does the same
	/// for GoNext.
	/// </summary>
	private float ClickTime = 0;//按鍵TIMER
	
	//難度選擇:0~2
	
	private float GoNextTime=0;
		
	/// <summary>
	/// Cell to un-highlight at the start of the next MoveMenu; CheckPadInput also sets it to a
	/// clicked object.
	/// </summary>
	private GameObject OldHilightMenu;
	/// <summary>
	/// The Back values are entry modes only: ShowChooseStep rewrites them to Player1 or Player2
	/// after a lighter setup, so ChooseStep never keeps them.
	/// </summary>
	public enum enumChooseType
	{
		None = 0,
		DeviceCheck = 1, //輸入設備選擇
		Player1 = 2, //玩家1選擇
		Player2 = 3, //玩家2選擇
		Level = 4, //難度選擇
		Place = 5, //地圖選擇
		BackPlayer1 = 6, //玩家2選擇返回
		BackPlayer2 = 7, //難度選擇返回
	}
	private enumChooseType ChooseStep = enumChooseType.None;
	
	void Start()
	{
		
		GlobalSetting.RefreshLangTexture(GameObject.Find("DifficultyBG"));
		GlobalSetting.RefreshLangTexture(GameObject.Find("SceneSelectBG"));
		for (int i=0;i<LevelTextures.Length;i++)
		{
			GlobalSetting.RefreshLangTexture(ref LevelTextures[i]);
		}

		GlobalSetting.Init();
		// Both FIFO channels are set to the device-check scene; only in 2P mode does channel 2
		// also get the menu message.
		GameFifo.SetFifoScene(1, (int)EnumTypeScene.CheckDevice);
		GameFifo.SetFifoScene(2, (int)EnumTypeScene.CheckDevice);
			if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P) {
						GameFifo.SendMsg (2, "Scene:Menu");
				}
		UICamera = GameObject.Find ("UICamera");
		UIPlayer = GameObject.Find("UI_Player");
		UILevel = GameObject.Find("The difficulty of the game");
		UIPlace = GameObject.Find ("UI_Scene");
		Name1P = GameObject.Find("text-aboluo");
		Name2P = GameObject.Find("text-eluos");
		NameLevel = GameObject.Find("Button_Level");
		NamePlace = GameObject.Find("SenceChina");
		Pic1P = GameObject.Find("1P");
		Pic2P = GameObject.Find("2P");
		PicLevel = GameObject.Find("Button_Level_Frame");
		PicPlace = GameObject.Find("1P scene selection");
		// Indexes Player1Objects and Player2Objects, so LoadPlayers must have run before this
		// scene starts.
		CombinPlayers();
		// Update waits while DeviceProcess is busy, then moves from DeviceCheck to Player1 on its
		// first free frame.
		ShowChooseStep(enumChooseType.DeviceCheck);
		if (GameFifo.IsCheckDevice == true)
		{
			DeviceProcess.ChooseType();
		}
	}
	/// <summary>
	/// Sets the wrap mode of the object's default clip and plays it only for Loop; setting Once
	/// calls no Play, it only changes how the clip ends.
	/// </summary>
	void SetAnimationMode(GameObject obj,WrapMode mode)
	{
		AnimationState state = null;
		state = obj.animation[obj.animation.clip.name];
		state.wrapMode = mode;
		if (state.wrapMode == WrapMode.Loop)
		{
			obj.animation.Play();
		}
	}
	/// <summary>
	/// Enters a step: clears both confirmations, stops all four prompts from looping, then loops
	/// the prompts of this step and sets up its menus, animations and camera.
	/// </summary>
	public void ShowChooseStep(enumChooseType step)
	{
		Debug.Log("ShowChooseStep="+step);
		ChooseStep = step;
		IsConform1 = false;
		IsConform2 = false;
		SetAnimationMode(Pic1P, WrapMode.Once);
		SetAnimationMode(Pic2P, WrapMode.Once);
		SetAnimationMode(PicPlace, WrapMode.Once);
		SetAnimationMode(PicLevel, WrapMode.Once);
		if (ChooseStep == enumChooseType.Player1)
		{
			SetAnimationMode(Pic1P, WrapMode.Loop);
			if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P)
			{
				SetAnimationMode(Pic2P, WrapMode.Loop);
			}
			ShowPlayers();
			// Player 2 is placed before player 1. Both calls move the shared highlight, which
			// chooses for this step, so player 1's fighter is kept across the first call.
			int Keep1P = MainProcess.Game1P;
			ChoosePlayer2(MainProcess.Game2P);
			ChoosePlayer1(Keep1P);
			// The player panel slides in forward while the level panel plays backward at speed -1,
			// so returning from the arena step also hides the difficulty panel.
			UIPlayer.animation["UI_Player_Start"].speed=1;
			UIPlayer.animation.Play("UI_Player_Start");
			UILevel.animation[UILevel.animation.clip.name].speed=-1;
			UILevel.animation.Play();
			// The camera switches panels by its y: 1001 for players, 1101 for the arena.
			UICamera.transform.position = new Vector3(0, 1001, -10);
			SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuPlayerStart");

		}
		else if (ChooseStep == enumChooseType.BackPlayer1)
		{
			SetAnimationMode(Pic1P, WrapMode.Loop);
			if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P)
			{
				SetAnimationMode(Pic2P, WrapMode.Loop);
			}
			// Returning from Player2 only re-selects player 1; Menus and the panel animations stay
			// as they were.
			ChooseStep = enumChooseType.Player1;
			ChoosePlayer1(MainProcess.Game1P);
		}
		else if (ChooseStep == enumChooseType.Player2)
		{
			SetAnimationMode(Pic2P, WrapMode.Loop);
			ChoosePlayer2(MainProcess.Game2P);
		}
		else if (ChooseStep == enumChooseType.BackPlayer2)
		{
			SetAnimationMode(Pic2P, WrapMode.Loop);
			ShowPlayers();
			ChooseStep = enumChooseType.Player2;
			// Playing backward from the clip's end hides the level panel fully before player 2
			// picks again.
			AnimationState state = UILevel.animation[UILevel.animation.clip.name];
			state.speed=-1;
			state.time = state.length;
			UILevel.animation.Play();
			ChoosePlayer2(MainProcess.Game2P);
		}
		else if (ChooseStep == enumChooseType.Level)
		{
			SetAnimationMode(PicLevel, WrapMode.Loop);
			// The level step has a single cell; MoveMenu changes difficulty by its column delta
			// instead of walking the grid.
			Menus.Clear();
			Menus["m0,0"] = GameObject.Find("Button_Level");
			ChooseLevel(MainProcess.GameLevel);
			UILevel.animation[UILevel.animation.clip.name].speed=1;
			UILevel.animation.Play(UILevel.animation.clip.name);
		}
		else if (ChooseStep == enumChooseType.Place)
		{
			SetAnimationMode(PicPlace, WrapMode.Loop);
			Menus.Clear();
			// Demo mode offers only the first map and disables the other five.
			if (GameFifo.IsDemo == true)
			{
				Menus["m0,0"] = GameObject.Find("Map_SenceChina");
				GlobalSetting.SetGameObjectEnabled(GameObject.Find("Map_SenceEngland"),false);
				GlobalSetting.SetGameObjectEnabled(GameObject.Find("Map_SenceIndan"),false);
				GlobalSetting.SetGameObjectEnabled(GameObject.Find("Map_SenceJapan"),false);
				GlobalSetting.SetGameObjectEnabled(GameObject.Find("Map_SenceRandom"),false);
				GlobalSetting.SetGameObjectEnabled(GameObject.Find("Map_SenceRoma"),false);
			}
			else
			{
				Menus["m0,0"] = GameObject.Find("Map_SenceChina");
				Menus["m0,1"] = GameObject.Find("Map_SenceEngland");
				Menus["m0,2"] = GameObject.Find("Map_SenceIndan");
				Menus["m1,0"] = GameObject.Find("Map_SenceJapan");
				Menus["m1,1"] = GameObject.Find("Map_SenceRandom");
				Menus["m1,2"] = GameObject.Find("Map_SenceRoma");
			}
			// Buttons stay disabled while the place panel animates in; Update enables them once
			// UIPlace stops playing.
			SetMenusEnable(false);
			ChoosePlace(MainProcess.GamePlace);
			UIPlayer.animation["UI_Player_Start"].speed=-1;
			UIPlayer.animation.Play("UI_Player_Start");
			UIPlace.animation[UIPlace.animation.clip.name].speed=1;
			UIPlace.animation.Play();
			UICamera.transform.position = new Vector3(0,1101,-10);
		}
		else if (ChooseStep == enumChooseType.DeviceCheck)
		{
			// Reverses all three panels, so the screen starts with none shown.
			Menus.Clear();
			UIPlayer.animation[UIPlayer.animation.clip.name].speed=-1;
			UIPlayer.animation.Play();
			UIPlace.animation[UIPlace.animation.clip.name].speed=-1;
			UIPlace.animation.Play();
			UILevel.animation[UILevel.animation.clip.name].speed=-1;
			UILevel.animation.Play();
		}
		Debug.Log("ShowChooseStep="+step+".....end");
	}
	/// <summary>
	/// Fills Menus with a 2×3 grid of character frames, or in demo mode with one frame while the
	/// other frames and preview models are disabled.
	/// </summary>
	void ShowPlayers()
	{
		Menus.Clear();
				if(GameFifo.IsDemo==true){
						Menus ["m0,0"] = GameObject.Find ("Character frame_4");
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("Character frame_1"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("Character frame_2"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("Character frame_3"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("Character frame_5"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("Character frame_6"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("PlayerEngland_Right"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("PlayerIndan_Left"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("PlayerJapan_Right"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("PlayerRoma_Left"),false);
						GlobalSetting.SetGameObjectEnabled(GameObject.Find ("PlayerRandom"),false);
				}
		else{
		Menus["m0,0"] = GameObject.Find("Character frame_1");
		Menus["m0,1"] = GameObject.Find("Character frame_2");
		Menus["m0,2"] = GameObject.Find("Character frame_3");
		Menus["m1,0"] = GameObject.Find("Character frame_4");
		Menus["m1,1"] = GameObject.Find("Character frame_5");
		Menus["m1,2"] = GameObject.Find("Character frame_6");
				}
	}
	/// <summary>
	/// Index is 0 to 2 and also selects LevelTextures; the move sound plays only when the value
	/// changes.
	/// </summary>
	public void ChooseLevel(int index)
	{
		if (MainProcess.GameLevel != index)
		{
			SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuPlayerMove");
		}
		MainProcess.GameLevel = index;
		NameLevel.renderer.materials[0].mainTexture = LevelTextures[index];
		Debug.Log(" ChooseLevel.."+MainProcess.GameLevel);
	}
	/// <summary>
	/// Takes a slot number from the UI and maps it through PlayerIndexs to a character index before
	/// choosing for the current step.
	/// </summary>
	public void ChoosePlayer(int index)
	{
		if (IsConform1 == true) return;
		index = PlayerIndexs[index];
		if (ChooseStep == enumChooseType.Player1)
		{
			ChoosePlayer1(index);
		}
		else if (ChooseStep == enumChooseType.Player2)
		{
			ChoosePlayer2(index);
		}
	}
	/// <summary>
	/// Advances one step, ignoring calls within 0.2 s of the last accepted one.
	/// </summary>
	public void GoNext()
	{
	        if (Time.time<GoNextTime) return;
	        GoNextTime = Time.time+0.2f;
		if (ChooseStep == enumChooseType.Player1) {
						// In 2P mode the Player1 step is left only by both confirmations in
						// Update, so this returns without the confirm sound.
						if (MainProcess.GameMode != (int)EnumGameMode.EnumGameMode_2P) {
								if (NowPlayer1 != null) {
										SoundProcess.SoundPlay (1, NowPlayer1.Name + "-Show");
								}
								// The slot holding character 0 has no model to play "Win".
								if (PlayerIndexs [PlayerIndex1] != 0) {
										Player1Objects [PlayerIndex1].animation.Play ("Win");	
								}
							ShowChooseStep (enumChooseType.Player2);
						} else {
								return;
						}
		} else if (ChooseStep == enumChooseType.Player2) {
				if (NowPlayer2 != null) {
						SoundProcess.SoundPlay (3, NowPlayer2.Name + "-Show");
				}
				if (PlayerIndexs [PlayerIndex2] != 0) {
						Player2Objects [PlayerIndex2].animation.Play ("Win");	
				}
				ShowChooseStep (enumChooseType.Level);
		} else if (ChooseStep == enumChooseType.Level) {
			ShowChooseStep (enumChooseType.Place);
		}else if (ChooseStep == enumChooseType.Place) {
			// From the arena step the fight scene loads with the choices stored in MainProcess.
			GlobalSetting.LoadLevel("Fighting");
		}
		Debug.Log("GoNext "+ChooseStep);
		SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuPlayerConform");
	}
	/// <summary>
	/// Steps back: Player2 and Level use the Back entry modes, Place goes back to Player1, and
	/// Player1 leaves for the main menu. Unlike GoNext it has no delay.
	/// </summary>
	public void GoBack()
	{
		if (ChooseStep == enumChooseType.Player1)
		{
			GlobalSetting.LoadLevel("MainMenu");
		}
		else if (ChooseStep == enumChooseType.Player2)
		{
			ShowChooseStep(enumChooseType.BackPlayer1);
		}
		else if (ChooseStep == enumChooseType.Level)
		{
			ShowChooseStep(enumChooseType.BackPlayer2);
		}
		else if (ChooseStep == enumChooseType.Place)
		{
			ShowChooseStep(enumChooseType.Player1);
		}
		Debug.Log("GoBack " + ChooseStep);
		SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuBack");
	}
	/// <summary>
	/// Stores the character index in MainProcess.Game1P, shows its name picture, moves the 1P
	/// marker and the shared highlight to its slot, and shows only that slot's model in Idle.
	/// Example: index 3 matches slot 2, so PlayerIndex1 becomes 2 and PlayerFrames[2] is used.
	/// </summary>
	public void ChoosePlayer1(int index)
	{
		GameFifo.AddLog(" ChoosePlayer1.."+index);
		if (MainProcess.Game1P != index)
		{
			SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuPlayerMove");
		}
		MainProcess.Game1P = index;
		CharacterData info = (CharacterData)GlobalSetting.Characters[index];
		NowPlayer1 = info;
		Name1P.renderer.materials[0].mainTexture = info.PictureName;
		for (int i=0;i<PlayerIndexs.Length;i++)
		{
			bool finded = (PlayerIndexs[i]==index);
			if (finded == true)
			{
				PlayerIndex1 = i;
				Vector3 pos = Pic1P.transform.position;
				// Only x and y follow the frame; the marker keeps its own z.
				pos.x = PlayerFrames[i].transform.position.x;
				pos.y = PlayerFrames[i].transform.position.y;
				Pic1P.transform.position = pos;
				MoveToObject(PlayerFrames[i]);
			}
			// The slot holding character 0 has no model object, so the show and hide part is
			// skipped.
			if (PlayerIndexs[i]==0) continue;
			if (Player1Objects[i].active != finded) {
				Player1Objects[i].SetActiveRecursively(finded);
			}
			if (finded == true)
			{
				Player1Objects[i].animation.Play("Idle");
			}
		}
	}
	/// <summary>
	/// Same work as ChoosePlayer1 for player 2; the guard makes the nested call from MoveMenu2P
	/// return at once.
	/// </summary>
	public void ChoosePlayer2(int index)
	{
		if (IsChoosePlayer2 == true) return;
		IsChoosePlayer2 = true;
		if (MainProcess.Game2P != index)
		{
			SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuPlayerMove");
		}
		MainProcess.Game2P = index;
		CharacterData info = (CharacterData)GlobalSetting.Characters[index];
		NowPlayer2 = info;
		Name2P.renderer.materials[0].mainTexture = info.PictureName;
		for (int i=0;i<PlayerIndexs.Length;i++)
		{
			bool finded = (PlayerIndexs[i]==index);
			if (finded == true)
			{
				PlayerIndex2 = i;
				Vector3 pos = Pic2P.transform.position;
				pos.x = PlayerFrames[i].transform.position.x;
				pos.y = PlayerFrames[i].transform.position.y;
				Pic2P.transform.position = pos;
				// In 2P mode player 2 has its own cursor; otherwise it reuses the shared highlight
				// of MoveMenu.
				if(MainProcess.GameMode==(int)EnumGameMode.EnumGameMode_2P)
				{
					MoveToObject2P(PlayerFrames[i]);
				}
				else
				{
					MoveToObject(PlayerFrames[i]);
				}
			}
			if (PlayerIndexs[i]==0) continue;
			if (Player2Objects[i].active != finded) {
				Player2Objects[i].SetActiveRecursively(finded);
			}
			if (finded == true)
			{
				Player2Objects[i].animation.Play("Idle");
			}
		}
		IsChoosePlayer2 = false;
	}
	/// <summary>
	/// Stores the place in MainProcess.GamePlace and moves the place marker to the first frame
	/// whose PlaceIndexs entry matches.
	/// </summary>
	public void ChoosePlace(int index)
	{
		if (MainProcess.GamePlace != index)
		{
			SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuPlayerMove");
		}
		MainProcess.GamePlace = index;
		// Place indexes also read GlobalSetting.Characters, taking that entry's scene picture.
		CharacterData info = (CharacterData)GlobalSetting.Characters[index];
		NamePlace.renderer.materials[0].mainTexture = info.SencePic;
		for (int i=0;i<PlaceIndexs.Length;i++)
		{
			bool finded = (PlaceIndexs[i]==index);
			if (finded == true)
			{
				Vector3 pos = PicPlace.transform.position;
				pos.x = PlaceFrames[i].transform.position.x;
				pos.y = PlaceFrames[i].transform.position.y;
				PicPlace.transform.position = pos;
				break;
			}
		}
	}
	public void CheckCanPlay()
	{
	}

		/// <summary>
		/// Shows the mouse only while no device process is running.
		/// </summary>
		void OnGUI()
		{
			if (DeviceProcess.ProcessType != EnumDeviceProcessType.None)
			{
				return;
			}
			GlobalSetting.ShowMouse();
		}

	/// <summary>
	/// Does nothing while a device process runs. Otherwise it leaves DeviceCheck, enables the place
	/// buttons after their animation, handles taps on Android, makes sure a cell is highlighted,
	/// then acts on this frame's FIFO message.
	/// </summary>
	void Update()
	{
		if (DeviceProcess.ProcessType != EnumDeviceProcessType.None)
		{
			return;
		}

		if (ChooseStep == enumChooseType.DeviceCheck) {
						ShowChooseStep (enumChooseType.Player1);
				}
		// Re-selecting the place after enabling puts the marker back on the stored choice.
		if (ChooseStep==enumChooseType.Place&&!UIPlace.animation.isPlaying&&!IsMenuEnabled)
		{
			SetMenusEnable(true);
			ChoosePlace(MainProcess.GamePlace);
		}
		if (GameFifo.IsAndroid==true)
		{
			CheckPadInput();
		}
		if (MenuRow < 0) 
		{
			MoveMenu(1, 0);
		}

		string msg = GameFifo.GetMsg();
		if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P) {
				// Matching is by substring, and the 1P and 2P chains are checked independently, so
				// one message can move one cursor of each player.
				if (msg.IndexOf ("1P_Key:Enter", 0) >= 0) {
						// In the Player1 step Enter only confirms player 1, plays the character's
						// voice and "Win", and stops the prompt loop.
						if (ChooseStep == enumChooseType.Player1) {
								if (IsConform1 == false) {
										if (NowPlayer1 != null) {
												SoundProcess.SoundPlay (1, NowPlayer1.Name + "-Show");
										}
										SoundProcess.SoundPlay ((int)ESoundFile.Sound, "MenuConform");
										if (PlayerIndexs [PlayerIndex1] != 0) {
												Player1Objects [PlayerIndex1].animation.Play ("Win");
										}
										SetAnimationMode (Pic1P, WrapMode.Once);
										IsConform1 = true;
								}
						} else {
								GoNext ();
						}
				} else if (msg.IndexOf ("1P_Key:Up", 0) >= 0) {
						MoveMenu (-1, 0);
				} else if (msg.IndexOf ("1P_Key:Down", 0) >= 0) {				
						MoveMenu (1, 0);
				} else if (msg.IndexOf ("1P_Key:Left", 0) >= 0) {				
						MoveMenu (0, -1);
				} else if (msg.IndexOf ("1P_Key:Right", 0) >= 0) {				
						MoveMenu (0, 1);
				}
				if (msg.IndexOf ("2P_Key:Enter", 0) >= 0) {
						// Past the Player1 step this returns from Update, so the close message and
						// the both-confirmed check are skipped that frame.
						if (ChooseStep != enumChooseType.Player1) {
								return;
						}
						if (IsConform2 == false) {
								if (NowPlayer2 != null) {
										SoundProcess.SoundPlay (3, NowPlayer2.Name + "-Show");
								}
								SoundProcess.SoundPlay ((int)ESoundFile.Sound, "MenuConform");
								if (PlayerIndexs [PlayerIndex2] != 0) {
										Player2Objects [PlayerIndex2].animation.Play ("Win");
								}
								SetAnimationMode (Pic2P, WrapMode.Once);
								IsConform2 = true;
						}
				} else if (msg.IndexOf ("2P_Key:Up", 0) >= 0) {
						MoveMenu2P (-1, 0);
				} else if (msg.IndexOf ("2P_Key:Down", 0) >= 0) {				
						MoveMenu2P (1, 0);
				} else if (msg.IndexOf ("2P_Key:Left", 0) >= 0) {				
						MoveMenu2P (0, -1);
				} else if (msg.IndexOf ("2P_Key:Right", 0) >= 0) {				
						MoveMenu2P (0, 1);
				} else if (msg.IndexOf ("Key:Menu", 0) >= 0) {
						GoBack ();
				}
				if (msg.IndexOf ("CloseVelnevoAPP", 0) >= 0) {
						StartCoroutine (GlobalSetting.CloseVelnevoAPP ());
				}
				// Both confirmed: goes straight to the arena step, skipping the Player2 and Level
				// steps.
				if (ChooseStep == enumChooseType.Player1 && IsConform1 == true && IsConform2 == true) {
						ShowChooseStep (enumChooseType.Place);
				}
		}else {
			// Plain substring matches, so "1P_Key:Enter" and "2P_Key:Enter" both trigger
			// "Key:Enter" here.
			if (msg.IndexOf("Key:Enter", 0) >= 0)
			{
				GoNext();
			}
			else if (msg.IndexOf("Key:Up", 0) >= 0)
			{
				MoveMenu(-1, 0);
			}
			else if (msg.IndexOf("Key:Down", 0) >= 0)
			{
				MoveMenu(1, 0);
			}
			else if (msg.IndexOf("Key:Left",0)>=0)
			{
				MoveMenu(0,-1);
			}
			else if (msg.IndexOf("Key:Right",0)>=0)
			{
				MoveMenu(0,1);
			}
			else if (msg.IndexOf("Key:Menu",0)>=0)
			{
				GoBack();
			}
			else if (msg.IndexOf("CloseVelnevoAPP",0)>=0)
			{
				StartCoroutine(GlobalSetting.CloseVelnevoAPP());
			}

		}
	}

	/// <summary>
	/// Moves the shared highlight by a row or column delta and wraps at the grid's edges; it only
	/// highlights and calls no Choose method. Ignored once player 1 has confirmed.
	/// </summary>
	public void MoveMenu(int row, int column)
	{
		if (IsConform1) return;
		string sKey = "";
		if (OldHilightMenu)
		{
			SetMenuAction(OldHilightMenu, 0);
		}
		if (ChooseStep == enumChooseType.Level)
		{
			// Wraps through 0 to 2: level 2 plus 1 gives 3, which becomes 0; level 0 minus 1
			// becomes 2.
			int index = MainProcess.GameLevel + column;
			if (index < 0)
			{
				index = 2;
			}
			if (index > 2)
			{
				index = 0;
			}
			ChooseLevel(index);
			return;
		}
		if (row == 0)
		{
			MenuColumn = MenuColumn + column;
		}
		else
		{
			// A row move un-highlights the current cell before the row changes.
			sKey = "m" + MenuRow + "," + MenuColumn;
			if (Menus.Contains(sKey))
			{
				SetMenuAction((GameObject)Menus[sKey], 0);
			}
			MenuRow = MenuRow + row;
		}
		sKey = "m" + MenuRow + "," + MenuColumn;
		// Off the grid: right wraps to column 0, left to the row's last column, down to row 0, up
		// to the column's last row.
		if (!Menus.Contains(sKey))
		{
            if (column > 0)
            {
                MenuColumn = 0;
            }
            else if (column < 0)
            {
                // Scans up from column 1 to the first missing one, then steps back: with columns 0
                // to 2, 3 is missing, so MenuColumn ends at 2.
                MenuColumn = 1;
                while (Menus.Contains("m" + MenuRow + "," + MenuColumn))
                {
                    MenuColumn++;
                }
                MenuColumn--;
            }
			else if (row > 0)
			{
				MenuRow = 0;
			}
			else if (row < 0)
			{
				MenuRow = 0;
				while (Menus.Contains("m" + MenuRow + "," + MenuColumn))
				{
					MenuRow++;
				}
				MenuRow--;
			}
		}
		sKey = "m" + MenuRow + "," + MenuColumn;
		if (Menus.Contains(sKey))
		{
            GameObject HilightMenu = (GameObject)Menus[sKey];
            if (GlobalSetting.GetGameObjectEnabled(HilightMenu) == true)
            {
                OldHilightMenu = HilightMenu;
                SetMenuAction(HilightMenu, 1);
            }
            else
            {
                // A disabled cell is skipped by repeating the same move from it.
                MoveMenu(row, column);
            }
		}
	}
	/// <summary>
	/// Scans up to 5 rows by 3 columns for a cell with the object's name and moves the highlight
	/// there by deltas. Example: from row -1 to row 1, MoveMenu(2, 0) lands on row 1.
	/// </summary>
	public void MoveToObject(GameObject obj)
	{
	    if (IsConform1) return;
		for (int i=0;i<5;i++)
		{
			for (int j=0;j<3;j++)
			{
				string sKey = "m"+i+","+j;
				if (!Menus.Contains(sKey))
				{
					// A missing key ends only this row; the scan goes on with the next row.
					break;
				}
				GameObject HilightMenu = (GameObject)Menus[sKey];
				if (HilightMenu.name == obj.name)
				{
					if (MenuRow != i)
					{
						MoveMenu(i - MenuRow,0);
					}
					if (MenuColumn != j)
					{
						MoveMenu(0,j - MenuColumn);
					}
					return;
				}
			}
		}
	}
	/// <summary>
	/// 2P twin of MoveToObject, driving MoveMenu2P; ignored once player 2 has confirmed.
	/// </summary>
	private void MoveToObject2P(GameObject obj)
	{
	    if (IsConform2) return;
		for (int i=0;i<5;i++)
		{
			for (int j=0;j<3;j++)
			{
				string sKey = "m"+i+","+j;
				if (!Menus.Contains(sKey))
				{
					break;
				}
				GameObject HilightMenu = (GameObject)Menus[sKey];
				if (HilightMenu.name == obj.name)
				{
					Debug.Log("MoveToObject2P.......MenuRow2P="+MenuRow2P+"  MenuColumn2P="+MenuColumn2P+" i="+i+"  j="+j);
					if (MenuRow2P != i)
					{
						MoveMenu2P(i - MenuRow2P,0);
					}
					if (MenuColumn2P != j)
					{
						MoveMenu2P(0,j - MenuColumn2P);
					}
					return;
				}
			}
		}
	}
	/// <summary>
	/// Moves player 2's cursor in the simultaneous pick and chooses the fighter under it at once;
	/// only in the Player1 step and before player 2 confirms.
	/// </summary>
	private void MoveMenu2P(int row, int column)
	{
		Debug.Log("MoveMenu2P.......MenuRow2P="+MenuRow2P+"  MenuColumn2P="+MenuColumn2P+" row="+row+"  column="+column);
		if (ChooseStep != enumChooseType.Player1) return;
	    if (IsConform2) return;
		if (IsMoveMenu2P) return;
		IsMoveMenu2P = true;
		string sKey = "";
		if (row == 0)
		{
			MenuColumn2P = MenuColumn2P + column;
		}
		else
		{
			MenuRow2P = MenuRow2P + row;
		}
		sKey = "m"+MenuRow2P+","+MenuColumn2P;
		// Wraps to fixed bounds fitting the 2×3 grid: column 0 or 2, row 0 or 1, with no scan as
		// in MoveMenu.
		if (!Menus.Contains(sKey))
		{
			if (column > 0)
			{
				MenuColumn2P = 0;
			}
			else if (column < 0)
			{
				MenuColumn2P = 2;
			}
			else if (row > 0)
			{
				MenuRow2P = 0;
			}
			else if (row < 0)
			{
				MenuRow2P = 1;
			}
		}
		sKey = "m"+MenuRow2P+","+MenuColumn2P;
		if (Menus.Contains(sKey))
		{
			Debug.Log("MoveMenu2P.......sKey="+sKey);
			GameObject HilightMenu = (GameObject)Menus[sKey];
			if (GlobalSetting.GetGameObjectEnabled(HilightMenu) == true)
			{
				// The button's NextStep is read as a slot and mapped through PlayerIndexs to a
				// character; only buttons with ChooseType 1 choose player 2.
				MenuChooseButton menu = HilightMenu.GetComponent<MenuChooseButton>();
				int Index = menu.NextStep;
				Index = PlayerIndexs[Index];
				if (menu.ChooseType == 1)
				{
					ChoosePlayer2(Index);
				}
			}
		}
		IsMoveMenu2P = false;
	}
	/// <summary>
	/// Handles a left mouse or touch press at most every 0.5 s by casting a ray from the UI camera.
	/// </summary>
	public void CheckPadInput()
	{
		if(!Input.GetMouseButtonDown(0))
		{
			return;
		}
		if (Time.time<ClickTime) return;
        // The delay starts at the press, even if no camera or hit follows.
        ClickTime = Time.time+0.5f;
		GameObject CameraObj=GameObject.Find ("UICamera");
	    if (!CameraObj) return;
	    Ray ray=CameraObj.camera.ScreenPointToRay(Input.mousePosition);
	    RaycastHit hit;
	    if (Physics.Raycast(ray, out hit, Mathf.Infinity))
	    {
	        GameObject hitObj = hit.transform.gameObject;
			OldHilightMenu = hitObj;
			// The hit object is highlighted and then given action 2, the only path here that sends
			// action 2.
			SetMenuAction(hitObj,1);
			SetMenuAction(hitObj,2);
	    }
	}
	/// <summary>
	/// Objects without a MenuChooseButton ignore the action; here 0 clears a highlight, 1 sets it,
	/// and 2 follows a tap.
	/// </summary>
	public void SetMenuAction(GameObject hitObj,int ActionType)
	{
		MenuChooseButton menu = hitObj.GetComponent<MenuChooseButton>();
		if (menu)
		{
			menu.SetMenuAction(ActionType);
		}
	}
	/// <summary>
	/// Creates two hidden models per slot under the GlobalSetting object, one for each side; the
	/// arrays have 6 entries, one per PlayerIndexs slot.
	/// </summary>
	public static void LoadPlayers()
	{
		GameObject globalsetting = GameObject.Find("GlobalSetting");
		Player1Objects = new GameObject[6];
		Player2Objects = new GameObject[6];
		for (int i=0;i<PlayerIndexs.Length;i++)
		{
			if (PlayerIndexs[i] == 0) continue;
			CharacterData info = (CharacterData)GlobalSetting.Characters[PlayerIndexs[i]];
	    	Player1Objects[i] = (GameObject)Instantiate(Resources.Load(info.PrefabName));
	    	Player2Objects[i] = (GameObject)Instantiate(Resources.Load(info.PrefabName));
			Player1Objects[i].SetActiveRecursively(false);
			Player2Objects[i].SetActiveRecursively(false);
	    	Player1Objects[i].transform.parent = globalsetting.transform;
			Player2Objects[i].transform.parent = globalsetting.transform;
			// Idle loops on layer 0 and Win plays once on layer 1; in Unity the higher layer wins
			// while Win plays, then Idle shows again.
			AnimationState state = Player1Objects[i].animation["Idle"];
			state.layer = 0;
			state.weight = 0.5f;
			state.wrapMode = WrapMode.Loop;
			state = Player2Objects[i].animation["Idle"];
			state.layer = 0;
			state.weight = 0.5f;
			state.wrapMode = WrapMode.Loop;
			state = Player1Objects[i].animation["Win"];
			state.layer = 1;
			state.weight = 0.5f;
			state.wrapMode = WrapMode.Once;
			state = Player2Objects[i].animation["Win"];
			state.layer = 1;
			state.weight = 0.5f;
			state.wrapMode = WrapMode.Once;
		}
	}
	/// <summary>
	/// Moves every model into its side's selection frame with a reset local position and identity
	/// rotation.
	/// </summary>
	void CombinPlayers()
	{
		GameObject frame1 = GameObject.Find("PlayerSelect1");
		GameObject frame2 = GameObject.Find("PlayerSelect2");
		for (int i=0;i<PlayerIndexs.Length;i++)
		{
			if (PlayerIndexs[i] == 0) continue;
			Player1Objects[i].transform.parent = frame1.transform;
			Player1Objects[i].transform.localPosition = new Vector3(0,0,0);
			// The negative x scale mirrors the model inside the frame.
			Player1Objects[i].transform.localScale = new Vector3(-0.82f,2,0.77f);
			Player1Objects[i].transform.localRotation=new Quaternion(0,0,0,1);
			
			Player2Objects[i].transform.parent = frame2.transform;
			Player2Objects[i].transform.localPosition = new Vector3(0,0,0);
			Player2Objects[i].transform.localScale = new Vector3(-0.82f,2,0.77f);
			Player2Objects[i].transform.localRotation=new Quaternion(0,0,0,1);
		}
	}
	/// <summary>
	/// Returns all models under the GlobalSetting object and hides them, the state LoadPlayers
	/// leaves them in.
	/// </summary>
	public static void ReleasePlayers()
	{
		Debug.Log("ReleasePlayers ");
		GameObject globalsetting = GameObject.Find("GlobalSetting");
		for (int i=0;i<PlayerIndexs.Length;i++)
		{
			if (PlayerIndexs[i] == 0) continue;
	    	Player1Objects[i].transform.parent = globalsetting.transform;
			Player2Objects[i].transform.parent = globalsetting.transform;
			Player1Objects[i].SetActiveRecursively(false);
			Player2Objects[i].SetActiveRecursively(false);
		}
	}
	/// <summary>
	/// Needs a MenuChooseButton on every cell of Menus, since each one's IsEnabled is set.
	/// </summary>
	public void SetMenusEnable(bool IsEnabled)
	{
		IsMenuEnabled = IsEnabled;
		foreach (GameObject o in Menus.Values)
		{
			MenuChooseButton menu = o.GetComponent<MenuChooseButton>();
			menu.IsEnabled = IsEnabled;
		}
		return;
	}
}
