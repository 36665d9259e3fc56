/*
 * Runs one archer in a duel. It keeps that archer's statistics, stamina (SP), input queue, camera
 * and, when AIMode is not 0, a scripted opponent. Init binds the opponent, audio channels,
 * animation states and AI combo strings. StartGame and ContinueGame reset counters before a match
 * or round. CheckUpdate runs one tick. It restores SP, handles the current action type, takes at
 * most one fresh key from KeyQueue into setAction, updates shake/power-off state, and then lets
 * RunAI push its next combo step through the same AddKeyQueue path a human key uses. Fire spawns
 * the arrow and ParseAttack turns a hit into a reaction on the opponent's PlayerData.
 * CheckOutBound runs the timed key-mashing recovery after a fall.
 */
using UnityEngine;
using System.Collections;


public class PlayerData : MonoBehaviour{
	public CharacterData Character;
	
	/// <summary>
	/// Opponent object. Init caches its PlayerData in EnemyData, which Fire, ParseAttack and RunAI
	/// use to read and change the other player's state.
	/// </summary>
	public GameObject Enemy;
	public GameObject MySelf;
	/// <summary>
	/// The arrow shown on this archer's bow. Fire and ContinueGame hide it, action type 2 shows it,
	/// and status 10 hides it again.
	/// </summary>
	public ArrowData MyArrow;
	public bool IsOutBound = false;
	
	/// <summary>
	/// Set by the opponent's Fire to the arrow it just spawned, and cleared by the opponent's
	/// ParseAttack. RunAI reads it to decide whether to queue a Defense.
	/// </summary>
	public GameObject EnemyArrow;
	
	// ############## 基本設定  #########
	public int PlayID = 0;
	public int WindDirection;
	public int WindSpeed;
	
	/// <summary>
	/// CheckUpdate compares this with NowStatusType so that the one-time work on a status change
	/// runs once per change.
	/// </summary>
	public int OldStatusType = 0;
	public int NowStatusType = 0;
	public int NowActionType = 0;
	
	/// <summary>
	/// Bow draw level from 1 to 20 set by setStatusAction. ParseArmAngle keeps the previous
	/// smoothed level in OldBowStatus.
	/// </summary>
	public int NowBowStatus = 0;
	public int OldBowStatus = 0;
	public int OldOldBowStatus = 0;
	
	public int AttackCount = 0;		// 攻擊次數
	public int PunchCount = 0;
	public int DefenseCount = 0;		// 防禦次數
	public int DefenseSucceedCount = 0;	// 防禦成功次數
	public int PunchHeadCount = 0; 		// 命中頭部
	public int TotalAttackCount = 0; // 累積攻擊次數
	public int TotalPunchCount = 0;
	/// <summary>
	/// Fire adds one per shot and ParseAttack removes one on a hit, so the value ends as shots that
	/// did not hit. The AI aim error in Fire shrinks as it grows.
	/// </summary>
	public int MissCount = 0; 	// 沒攻擊到
	public int WinCount = 0;	// 贏
	public int KOStatusType = 0;
	
	/// <summary>
	/// Recovery target that CheckOutBound compares CtrlKeyCount against. It is also overwritten
	/// from Action.OverKeyCount on every status change.
	/// </summary>
	public float MaxCtrlKeyCount = 0;		// CtrlKeyCount 到達後 徹底解除場外狀態
	public float CtrlKeyCount = 0;		// GoOutOfBounds 後 回場時敲按鍵
	
	// 動作設定
	public int AttackEnemyPart = 0;	// 攻擊到對方哪個部位
	public int AttackWay =0;		// 攻擊方法
	public int AttackPart =0;		// 攻擊部位
	/// <summary>
	/// 0 after setAction resets it, 1 for a hit and 2 for a blocked shot, as returned by
	/// ParseAttack.
	/// </summary>
	public int AttackResule =0;		// 攻擊結果 
	
	/// <summary>
	/// Footstep counters for MoveBody. A change to a nonzero NowActionStep spawns one footstep
	/// particle.
	/// </summary>
	public int OldActionStep = 0;
	public int NowActionStep = 0;

	public bool IsAttacked = false;		// 已計算過攻擊
	public bool IsAttackMiss = false;	// 揮棒打擊 miss

	public bool IsCanMove = false;
	
	public float OutBoundTime = 0;
	public int OutBoundCount = 0; // 幾次被踢到場外
	public float TrainingTime;

	public bool IsPunchHead = false;	// 被打到頭了

	// AI 設定 0: user control 
	private PlayerAction NowAction;		// 進行中的動作
	/// <summary>
	/// Must be set before Init, because Init fills AIActionCombos only for modes 1 and 2.
	/// </summary>
	public int AIMode = 0; // 0: user control 1: easy AI  2: AI
	public int AILevel = 0; // AI 層級 0, 1, 2
	/// <summary>
	/// When 0, RunAI re-arms it to now plus AINextWaitTime, the delay drawn for the step it last
	/// queued.
	/// </summary>
	public float AINextRunTime = 0;
	public float AINextWaitTime = 0;

	private PlayerData EnemyData;  // 對手資料

	// 表現層動畫控制
	private bool IsCanControl = false;
	/// <summary>
	/// Keys queued before this time are discarded by CheckUpdate. The AI shake and recovery timers
	/// also reuse it as their next allowed tick.
	/// </summary>
	private float CanInputTime = 0.0f;
	/// <summary>
	/// Until this time CheckUpdate returns before copying status into action type or running the
	/// AI, so the current action is not interrupted.
	/// </summary>
	public float NextActionTime = 0.0f;	// 可以進行下一個動作的時間
	private float NextRestoreTime = 0.0f;
	/// <summary>
	/// Indexed by MainProcess.GameLevel in ContinueGame when AILevel is 0, so GameLevel must be 0,
	/// 1 or 2. For example, level 1 gives MaxSP 12000.
	/// </summary>
	private int[] LevelMaxSP = {15000,12000,10000}; // 不同等級的最大SP 
	public int NowSP = 10000;	// 狀態 SP
	public int MaxSP = 10000;
	/// <summary>
	/// Amount added per 0.1 s tick by CheckRestore. Action type 8 reads entry 0 (20, so 200 SP per
	/// second); any other type reads entry 1 (5, so 50 SP per second).
	/// </summary>
	private float[] NowStatusRestoreSP = {20, 5, 5};
	/// <summary>
	/// When NowSP drops below this, CheckUpdate sends an idle player (status 0) into Power_off.
	/// </summary>
	public static float AttackConsumeSP = 3000;	// 攻擊時需要最少的 SP
	
	public System.Collections.ArrayList TotalAttackCountCheck = new System.Collections.ArrayList();	// 攻擊時間
	
	public string HandAngle = string.Empty;
	public string AimAngle = string.Empty;
	
	public string AIAsignAction = string.Empty;  // 指定動作 , 測試用
	
	public float AITimeUnit= 5.0f; // 加速時間單位 
	public float AIAttackMinTime = 5.0f;
	public float AIAttackMaxTime = 5.0f;
	/// <summary>
	/// Multipliers for the AI shot in Fire: x scales gravity drop, y wind force, z horizontal wind
	/// and w vertical wind.
	/// </summary>
	private Vector4 AIFireFunction = new Vector4(1f, 1f, 1f, 1f); // 瞄準差幅
	/// <summary>
	/// Comma-separated key sequences added in Init. RunAI picks one at random and expands it into
	/// AIActionQueue, with a matching random delay in AIActionTimeQueue at the same index.
	/// </summary>
	private System.Collections.ArrayList AIActionCombos = new System.Collections.ArrayList();	// AI
	private System.Collections.ArrayList AIActionQueue = new System.Collections.ArrayList();	// action 的 queue
	private System.Collections.ArrayList AIActionTimeQueue = new System.Collections.ArrayList();	// 等待時間
	
	
	/// <summary>
	/// Deadline of the current status taken from Action.ActionTime. After it, CheckUpdate returns a
	/// nonzero status to Idle, and in the aiming state it auto-fires.
	/// </summary>
	private float FinishStatusTime = 0.0f;
	public float StartStatusTime  = 0.0f;
	
	private float MoveParticleTime = 0;

	/// <summary>
	/// Turned on by ParseArmAngle once the bow reaches level 18, and off when it falls back to 5 or
	/// below. CheckUpdate applies it to the arrow on the change to status 0.
	/// </summary>
	public bool IsArrowVisable = false;
	/// <summary>
	/// End of the current shake window. CheckUpdate moves it 10 s ahead whenever SP is low and the
	/// old window has passed.
	/// </summary>
	private float PowerOffTime =0.0f;
	/// <summary>
	/// While true, the next status change restores Time.timeScale to 1.
	/// </summary>
	private bool IsTimeSlow =false;
	/// <summary>
	/// True between Aim.StartAim and the matching StopAim, so CheckUpdate and setAction stop aiming
	/// only when it was started.
	/// </summary>
	private bool IsAimStatus = false;
	
	private int AttackNeedSP = 4000;
	
	// **********************
	// 按鍵設定
	private System.Collections.ArrayList ActionKeys = new System.Collections.ArrayList();
	/// <summary>
	/// Parallel queues: each key at index i was queued at KeyTimeQueue[i]. Every add and remove
	/// touches both lists so the indices stay aligned.
	/// </summary>
	private System.Collections.ArrayList KeyQueue = new System.Collections.ArrayList();
	private System.Collections.ArrayList KeyTimeQueue = new System.Collections.ArrayList();
	// **********************
	
	// 鏡頭控制器
	public Camera cam;
	public Vector3 camPosition;
	/// <summary>
	/// Last camera mode passed to MoveCamera. Modes without a branch there keep the previous
	/// CameraMovePosition target.
	/// </summary>
	private int CameraMoveType = -1;
	private Vector3 CameraMovePosition1 = new Vector3(0.7f,2f,-3);
	private Vector3 CameraMovePosition2 = new Vector3(0f,1f,10.0f);
	private Vector3 CameraMovePosition6 = new Vector3(0,10,1);
	private Vector3 CameraLookPosition6 = new Vector3(0,1.5f,0);
	
	public int ShowBodyLayer; 
	public bool IsChangeLayer = false;
	private Vector3 CameraMovePosition8 = new Vector3(0f,2f,6.0f);
	private Vector3 CameraLookPosition8 = new Vector3(-2.2f,1f,0);	
	
	/// <summary>
	/// Velocity state that Vector3.SmoothDamp needs between calls, one for the camera position and
	/// one for AimPosition.
	/// </summary>
	private Vector3 CameraNowPosition = Vector3.zero;
	private Vector3 CameraNowLookPosition = Vector3.zero;

	/// <summary>
	/// Set by Fire to 10 s ahead.
	/// </summary>
	public float StopEmptyCamTime = 0.0f;
	
	
	public float startingShakeDistance = 0.8f;

	public float decreasePercentage= 0.5f;
	
	public float shakeSpeed = 55.0f;
	
	// 針對鏡頭方向至 AIM 偏移量
	private Vector3 CameraMovePosition = Vector3.zero;
	public float CameraMoveX = 0;
	public float CameraMoveY = 0;
	/// <summary>
	/// AimPosition is smoothed toward AimNowPosition in camera mode 2. Both are offsets applied to
	/// the opponent's transform when the camera looks and when a human player fires.
	/// </summary>
	public Vector3 AimPosition = Vector3.zero;
	public Vector3 AimNowPosition = Vector3.zero;
	/// <summary>
	/// Captured in Init and restored by ContinueGame, so every round starts from the spawn pose.
	/// </summary>
	public Quaternion StartRotation;
	public Vector3 StartPosition;
	
	public PlayerAim Aim;
	/// <summary>
	/// Local movement from the current action. MoveBody translates by their negatives.
	/// </summary>
	public float MoveBack=0;
	public float MoveLeft=0;
	
	
	public GameObject MoveParticle;	// 跑步時地上噴出的粒子
	
	/// <summary>
	/// Sound channels. Init gives player 1 channels 1 and 2 and any other player 3 and 4, so the
	/// two players' sounds do not cut each other off.
	/// </summary>
	public int ActionAudioID = 1;
	public int StatusAudioID = 2;

	/// <summary>
	/// Must run before StartGame. It links the opponent, camera and aim helper, loads action keys
	/// and animation settings from GlobalSetting.Actions, and fills the AI combos for the current
	/// AIMode and AILevel.
	/// </summary>
	public void Init(int pID, GameObject pAlpha, GameObject pEnemy, Camera pCam, GameObject pAim) {
		PlayID = pID;
		Enemy = pEnemy;
		IsCanControl = true;
		StartRotation = transform.rotation;
		StartPosition = transform.position;
		
		// Player 2 mirrors the mode-8 look-at offset across X so its camera framing matches player
		// 1's from the other side.
		if (PlayID == 2) {
			CameraLookPosition8.x = -CameraLookPosition8.x;
		}
		
		if (PlayID == 1) {
			ActionAudioID = 1;
			StatusAudioID = 2;
		} else {
			ActionAudioID = 3;
			StatusAudioID = 4;
		}
		
		if (Enemy) {
			EnemyData = Enemy.GetComponent<PlayerData>();
		}
		
		cam = pCam;
		
		if (pAim) {
			Aim = pAim.GetComponent<PlayerAim>();
		}
		
		
		// 移動踏地板
		if (MoveParticle) {
			MoveParticle.particleEmitter.emit = false;
		}
		
		GlobalSetting.Init();
		// Picks the key column: player 1 uses index 0 and any other ID uses 1. For example, PlayID
		// 2 gives 1 and PlayID 3 gives 2, which is then reset to 1.
		int ActionIndex = PlayID - 1;
		if (ActionIndex != 0) {
			ActionIndex = 1;
		}
		
		// 動作設定
		// 依照 GlobalSetting.Actions 取出鍵盤值
		foreach (PlayerAction ActionItem in GlobalSetting.Actions) {
			// 動作的按鈕 
			if (	ActionItem.CtrlKeys.Length >0 ) {
				// Actions without keys are skipped, so positions in ActionKeys do not line up with
				// positions in GlobalSetting.Actions.
				ActionKeys.Add(ActionItem.CtrlKeys[ActionIndex]);
			}
			
			string AnimName = ActionItem.AnimName;
			// 將動作讀入 base.animation 中, 加速, 混色傳入
			AnimationState ActionAnim = base.animation[AnimName];
			if (ActionAnim) {

				ActionAnim.layer = ActionItem.ActionLayer;
				// Layer 0 holds looping base poses. Higher layers play once and stop, so an action
				// clip ends on its own.
				if (ActionAnim.layer == 0) {
					// 預設動作
					ActionAnim.wrapMode = WrapMode.Loop;
				} else {
					// 擺動動作
					ActionAnim.wrapMode = WrapMode.Once;
				}
				
				ActionAnim.weight = 0.5f;		// 互相混色
				
				// Multiplies the clip's current speed, so running Init again on the same object
				// compounds it. setAction and setStatusAction later set speed outright.
				ActionAnim.speed = ActionAnim.speed * ActionItem.PlaySpeed;
				
			} else {
				Debug.LogError("PlayerAction [ " + AnimName + " ] not found.");
			}
		}
		
		// Easy AI uses a single combo: draw, nock, raise, fire, with one Wait between steps.
		if (AIMode == 1 ) { 
			AITimeUnit = 3.0f;
			AIAttackMinTime= 0.1f;
			AIAttackMaxTime= 0.3f;
			AIActionCombos.Add("Bow_01,Bow_02,Wait,Bow_03,Wait,Archery,Wait");
		}
		
		// Levels add to each other, and each higher level overwrites the timing fields. Level 0
		// ends with 2 combos, level 1 with 5, and level 2 with 7 combos and 0.05 to 0.1 s step
		// delays.
		if (AIMode == 2 ) { 
			// AI 有多種動作組合
			if (AILevel >= 0) {
				AITimeUnit = 5.0f;
				AIAttackMinTime= 0.1f;
				AIAttackMaxTime= 0.3f;
				AIActionCombos.Add("Bow_01,Bow_02,Wait,Bow_03,Wait,Wait,Archery,Wait,Wait,Wait");
				AIActionCombos.Add("Bow_01,Bow_02,Wait,Bow_03,Wait,Wait,Wait,Archery,Wait,Wait,Wait,Wait");
			}
			
			if (AILevel >= 1) {
				AITimeUnit = 4.0f;
				AIAttackMinTime= 0.1f;
				AIAttackMaxTime= 0.2f;
				AIActionCombos.Add("Bow_01,Bow_02,Wait,Bow_03,Wait,Archery,Wait,Wait");
				AIActionCombos.Add("Bow_01,Bow_02,Wait,Bow_03,Wait,Wait,Archery,Wait,Wait");
				AIActionCombos.Add("Bow_01,Bow_02,Wait,Bow_03,Wait,Wait,Wait,Archery,Wait,Wait");
			}
			
			if (AILevel >= 2) {
				AITimeUnit = 3.0f;
				AIAttackMinTime= 0.05f;
				AIAttackMaxTime= 0.1f;
				AIActionCombos.Add("Bow_01,Bow_02,Wait,Bow_03,Wait,Archery,Wait");
				AIActionCombos.Add("Bow_01,Bow_02,Wait,Bow_03,Wait,Wait,Archery,Wait,Wait");
			}
		}
	}
	
	/// <summary>
	/// Resets match totals and clears the tutorial pause panels, then starts the first round
	/// through ContinueGame.
	/// </summary>
	public void StartGame() {
		
		// 場景 的 Close 新手 進來時關閉訓練教學
		MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide);	// 準備狀態
		MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide2); 	// mouse 穿弓
		MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide3); 	// 急救

		
		TrainingTime = Time.time;
		Debug.Log("StartGame");
		
		WinCount = 0;
		TotalAttackCount = 0;
		TotalPunchCount = 0;
		TotalAttackCountCheck.Clear();
		
		ContinueGame();
	}
	
	// 繼續遊戲
	public void ContinueGame() {
		
		IsOutBound = false;
		transform.rotation = StartRotation;
		transform.position = StartPosition;
		// 關閉移動粒子
		if (MoveParticle) {
			MoveParticle.particleEmitter.emit = false;
		}
		
		KeyQueue.Clear();
		KeyTimeQueue.Clear();
		 
		OutBoundCount = 0;
		
		AttackCount = 0;
		PunchCount = 0;
		DefenseCount = 0;
		DefenseSucceedCount = 0;
		MissCount = 0;
		PunchHeadCount = 0;
		NowStatusType = 0;
		NowActionType = 0;
		AttackEnemyPart = 0;
		
		// Only when AILevel is 0 does MaxSP come from the level table; otherwise it keeps its
		// current value.
		if (AILevel == 0) {
			MaxSP = LevelMaxSP[MainProcess.GameLevel] ;
		}
		
		NowSP = MaxSP ;
		
		// Stops any running action clip and clears the action fields before Idle is applied as the
		// status.
		setAction(string.Empty);
		setStatusAction("Idle");
		
		MyArrow.SetVisabled(false);
		
		
	}
	
	public void StopGame() {
		
		TrainingTime = Time.time;
		SoundProcess.SoundStop(StatusAudioID);
	}
	
	// 設定行為
	public void setAction(string sAnimName) {
		
		// A Wait step only blocks new actions for 0.3 s and leaves the running action untouched.
		// This spaces out the AI combo steps.
		if (sAnimName == "Wait" ) {
			// 無效按鍵, 等待
			NextActionTime = Time.time + 0.3f;
			return;
		}
		
		if (NowAction !=null ) {
			
			string LastAnimName = NowAction.AnimName;
			if (base.animation.IsPlaying(LastAnimName)) {
				base.animation.Stop(LastAnimName);
			}
			
		}
		
		IsAttacked = false;
		NowActionType = 0;
		OldActionStep = 0;
		NowActionStep = 0;
		AttackEnemyPart = 0;
		AttackResule = 0;
		

		NowAction= GlobalSetting.GetAction(sAnimName);
		

		if (NowAction == null) {
			return;  // no item
		}
		
		// The lookup key can differ from the clip name, so the clip is read from the action
		// record.
		sAnimName = NowAction.AnimName;
		
		AnimationState ActionAnim = base.animation[sAnimName];
		if (ActionAnim) {
			
			string SoundName = NowAction.SoundName;
			if (SoundName != string.Empty) {
				// In sound names, '@' is replaced by the character name and '#' by the character's
				// sex.
				SoundName = SoundName.Replace("@", Character.Name).Replace("#", Character.Sex);
				SoundProcess.SoundPlay(ActionAudioID, SoundName);
			}
			
			SoundName = NowAction.SoundName2;
			if (SoundName != string.Empty) {
				SoundName = SoundName.Replace("@", Character.Name).Replace("#", Character.Sex);
				SoundProcess.SoundPlay(StatusAudioID, SoundName);
			}
			
			
			AttackPart = NowAction.AttackPart;
			AttackWay = NowAction.AttackWay;
			NowActionType = NowAction.ActionType;
			MoveBack = NowAction.MoveBack;
			MoveLeft = NowAction.MoveLeft;
			
			// MySP is the action's SP change. CheckUpdate refuses an action when NowSP + MySP
			// would not stay above 0.
			AddSP(NowAction.MySP);
			
			if (NowActionType == 9) { // 防禦
				DefenseCount++;
			}
			
			ActionAnim.speed = NowAction.PlaySpeed;
			// Blocks new input for the clip's play time. For example, a 1.2 s clip at speed 2
			// gives 0.6 s.
			NextActionTime = Time.time + ActionAnim.length / ActionAnim.speed;
			
			// Only the first matching case runs: type 2 shows the arrow, type 3 starts aiming,
			// type 4 stops an active aim, an action that needs type 3 fires, and type 0 frees
			// input at once.
			if (NowActionType == 2) {
				MyArrow.SetVisabled(true);
			} else if (NowActionType == 3) {
				IsAimStatus = true;
				Aim.StartAim();
			} else if (NowActionType == 4 && IsAimStatus) {
				Aim.StopAim();
			} else if (NowAction.NeedActionType == 3) {
				Fire();
			} else if (NowActionType == 0) {
				NextActionTime = Time.time;
			}

			// Stopping first makes a repeated action restart from frame 0 instead of continuing.
			if (base.animation.IsPlaying(sAnimName)) {
				base.animation.Stop(sAnimName);
			}

			// Layer-2 actions cut in at once; the others blend in over 0.2 s.
			if (NowAction.ActionLayer == 2) {
				base.animation.Play(sAnimName);
			} else {
				base.animation.CrossFade(sAnimName, 0.2f);
			}
			
		} else {
			Debug.LogError("setAction [ " + sAnimName + " ] not found.");
		}
		
		
		// The scene change and chained status run after the clip branch whether or not the clip
		// was found.
		if (NowAction.ChangeSceneID >= 0) {
			GameFifo.SetFifoScene(PlayID, NowAction.ChangeSceneID);
		}
		
		if (NowAction.NextAction != string.Empty ) {
			setStatusAction(NowAction.NextAction);
		}
		
		
	}
	
	// 設定行為狀態
	public void setStatusAction(string sAnimName) {
		
		// 顯示勝利狀態
		bool IsShowWin = false;
		
		SoundProcess.SoundStop(StatusAudioID);
		
		// An empty name is treated as Idle.
		if (sAnimName == string.Empty || sAnimName == "Idle" ) {
			sAnimName = "Idle";
			// 待機
		}
		
		// Show plays the Win clip but with the '@-Show' sound instead of the action's own.
		if (sAnimName == "Show" ) {
			sAnimName = "Win";	// airshow 用 
			IsShowWin = true;
		}
		
		PlayerAction Action = GlobalSetting.GetAction(sAnimName);
		if (Action == null) {
			Debug.LogError("setStatusAction [ " + sAnimName + " ] not found.");
			return;  // no item
		}
		
		
		
		sAnimName = Action.AnimName;
		AnimationState ActionAnim = base.animation[sAnimName];
		
		if (!ActionAnim) {
			return;
		}
		
		MaxCtrlKeyCount = Action.OverKeyCount;
		
		// 設定結束時間
		FinishStatusTime = Time.time + Action.ActionTime; // (0 -無限 n秒後)
		StartStatusTime = Time.time;
		
		
		NowStatusType = Action.ActionType;
		NowBowStatus = Action.BowStatus;
		ActionAnim.speed = Action.PlaySpeed;
		
		base.animation.CrossFade(sAnimName, 0.4f);
		
		if (NowStatusType == 10) {
			MyArrow.SetVisabled(false);
		}
		
		
		string SoundName = Action.SoundName;
		if (IsShowWin) {
			SoundName = "@-Show";
		}
		
		if (SoundName != string.Empty) {
			SoundName = SoundName.Replace("@", Character.Name).Replace("#", Character.Sex);
			SoundProcess.SoundPlay(StatusAudioID, SoundName);
		}
		if (Action.ChangeSceneID >=0) {
			GameFifo.SetFifoScene(PlayID, Action.ChangeSceneID);
		}
		
	}
	
	/// <summary>
	/// Slows the running action by SlowRate. SlowRate must not be 0. For example, rate 2 halves
	/// clip speed and turns 0.4 s of remaining block into 0.8 s.
	/// </summary>
	public void SlowAction(float SlowRate) {
		
		if (NowAction == null) {
			return;
		}
		
		string AnimName = NowAction.AnimName;
		AnimationState ActionAnim = base.animation[AnimName];
		
		if (!ActionAnim) {
			return;
		}
		
		ActionAnim.speed = ActionAnim.speed / SlowRate;
		NextActionTime = Time.time + (NextActionTime - Time.time) * SlowRate;
	}

	// 解析攻擊結果
	public int ParseAttack(int ParseType) {
		
		EnemyData.EnemyArrow = null;
		
		IsPunchHead = false;
		
		if (EnemyData.NowActionType == 9) {
			// 防禦
			EnemyData.DefenseSucceedCount++;
			SoundProcess.SoundPlay(StatusAudioID, "Block");
			
			// Block cost: 500 SP, then 10% more if still above 5000. For example, 8000 becomes
			// 7500, then 6750.
			EnemyData.AddSP(-500);		// 防禦成功 SP 減少 500
			if (EnemyData.NowSP > 5000) {
				EnemyData.AddSP(-(EnemyData.NowSP * 0.1f) ); // 5000 以上扣 10%
			}
			
			AttackResule = 2;
			return AttackResule;
		}
		
		AttackResule = 1;
		
		PunchCount++;		// 攻擊到
		// Offsets the increment Fire made when the shot left.
		MissCount--;			// 確定命中，miss 次數 - 1
		TotalPunchCount++;	// 累積
		
		
		SoundProcess.SoundPlay(StatusAudioID, "Hit_Target");
		// AttackEnemyPart = 2~7
		if (AttackEnemyPart == 2) {
			EnemyData.setAction("Body");
			
		} else if (AttackEnemyPart == 3) {
			PunchHeadCount++;
			IsPunchHead = true;
			EnemyData.setAction("Head");
			// Head and foot achievements count only for player 1 in single-player mode.
			if (PlayID == 1 && MainProcess.GameMode  == (int)EnumGameMode.EnumGameMode_1P ) {
				AchievementManager.AddVarCount("hit head", 1);
			}
			
		} else if (AttackEnemyPart == 4) {
			EnemyData.setAction("Leftarm");
			
		} else if (AttackEnemyPart == 5) {
			EnemyData.setAction("Rightarm");
			
		} else if (AttackEnemyPart == 6) {
			EnemyData.setAction("Rightfoot"); // 右腳
			if (PlayID == 1 && MainProcess.GameMode  == (int)EnumGameMode.EnumGameMode_1P ) {
				AchievementManager.AddVarCount("hit foot", 1);
			}
			
		} else if (AttackEnemyPart == 7) {
			EnemyData.setAction("Leftfoot"); // 左腳
			if (PlayID == 1 && MainProcess.GameMode  == (int)EnumGameMode.EnumGameMode_1P ) {
				AchievementManager.AddVarCount("hit foot", 1);
			}
			
		} else {
			EnemyData.setAction("Body"); 
		}
		
		// Player 2's hit signals player 1. Player 1's hit signals player 2 only in two-player
		// mode.
		if (PlayID == 2) {
			GameFifo.SendMsg(1, "Vibration");
		} else if (PlayID == 1 && MainProcess.GameMode  == (int)EnumGameMode.EnumGameMode_2P ) {
			GameFifo.SendMsg(2, "Vibration");
		}
		
		// Cleared so a later ParseAttack without a new part value uses the Body fallback.
		AttackEnemyPart = 0;
		return AttackResule;
	}
	
	public void SetActionStep(float step) {
		
		// Truncates the step, for example 1.7 becomes 1.
		NowActionStep = (int)step;
	}
	
	/// <summary>
	/// Both human keys (DectetKey) and AI combo steps enter here, so CheckUpdate treats them the
	/// same way.
	/// </summary>
	public void AddKeyQueue(string strKey) {
		KeyQueue.Add(strKey);
		KeyTimeQueue.Add(Time.time);
		
	}
	
	// 偵測按鍵
	public void DectetKey() {
		if (!IsCanControl) {
			return;
		}
		
		// 按鍵
		foreach (string item in ActionKeys) {
			if (Input.GetKeyDown(item)) {
				AddKeyQueue(item);
				break;
			}
		}
		
	}
	
	public void ClearKeyQueue() {
		
		KeyQueue.Clear();
		KeyTimeQueue.Clear();
		
	}
	
	/// <summary>
	/// One game tick. It restores SP, handles the current action type, consumes at most one fresh
	/// key, applies shake SP, then, once NextActionTime has passed, syncs action to status, handles
	/// low SP and runs the AI.
	/// </summary>
	public void CheckUpdate() {
		
		CheckRestore(); // 檢查恢復能量
		
		PlayerAction NextAction = null;
		string NowKey = string.Empty;
		float StartTime = 0;
		
		// 關閉移動粒子
		if (NowActionType != 4 && MoveParticle) {
			MoveParticle.particleEmitter.emit = false;
		}

		// Aiming state. If the aim helper was not yet started, the deadline moves out 5 s on each
		// such tick and aiming starts.
		if ( NowActionType == 3	) { // 開槍中
			if (!Aim.IsAimed) {
				// 尚未初始化瞄準器，重算時間
				FinishStatusTime = FinishStatusTime + 5.0f;
				IsAimStatus = true;
				Aim.StartAim();
			}
			// 開槍時跳到戰鬥視角
			if (AIMode == 0) {
				// Only a human-controlled player moves the camera to the aim view.
				MoveCamera(2); // Move to Aim Position
			}
			
			// Stop Time 時禁止開火
			if (Time.time > FinishStatusTime && MainProcess.GameMode != (int)EnumGameMode.EnumGameMode_Training) { // 一定時間內沒有按下任何按鍵，則自動發射
				Fire();
				setStatusAction(string.Empty);
			}

		}
		else if ( NowActionType == 4 ) { // 移動中
			
			// A moving player who is out of bounds starts the fall action and skips the rest of
			// the tick, including keys, SP and AI.
			if ( IsOutBound ) { // Out of Bounds
				setAction("GooutOfBounds");
				return;
			}
			
			// Move Body 
			MoveBody();
			
			// 瞄準攻撃
			MoveCamera(1);
		
		} else if ( NowActionType == 5 
			|| NowActionType == 6 ) { // 攻擊中
			
			// 攻擊時先不理超出場外
			
		} else if ( NowActionType == 7 ) {	// Step
			
			// A Step action clears the out-of-bounds flag before moving.
			IsOutBound = false;	// Step 即回場
			
			MoveBody();
			
			// 瞄準攻撃
			MoveCamera(1);
			
		} else if ( NowActionType == 9 ) {	// 防禦
			
			// 防禦時先不理超出場外
			
		} else { // 自動回復狀態
			// A nonzero status whose timer has run out goes back to Idle. Otherwise an active aim
			// is stopped, or the camera follows.
			if (NowStatusType > 0 	&& Time.time > FinishStatusTime) { // 取弓 、穿弓結束
				
				setStatusAction("Idle");
				
			} else if (IsAimStatus) {
				Aim.StopAim();
				IsAimStatus = false;
				
			} else {
				// 移動鏡頭
				MoveCamera(1);
			}
		}
		
			
		// 檢查按鍵
		float addSP = 0;
		
		// Out of bounds, keys stay queued here for CheckOutBound to consume as recovery presses.
		if (!IsOutBound) { // 場外不讀取按鍵
			if (KeyQueue.Count > 0 ) {
				// 讀取 Time Queue , 把超過的拿掉 Time Queue
				while (KeyQueue.Count > 0) {
					
					// Pops keys from the front until one is under 0.3 s old and after
					// CanInputTime, and discards the older ones. For example, keys from t=1.0 and
					// t=1.2 read at t=1.35 drop the first and use the second.
					NowKey = (string) KeyQueue[0];
					StartTime = (float) KeyTimeQueue[0];
					KeyQueue.RemoveAt(0);
					KeyTimeQueue.RemoveAt(0);
					
					// 0.3 秒內按鍵有效
					if ( Time.time < StartTime + 0.3f && Time.time > CanInputTime ) { 
						
						break;
						
					}
					
					// If every key was stale, the loop ends with an empty key and StartTime -1, so
					// none of the branches below acts.
					StartTime = -1; // invalid StartTime Object
					NowKey = string.Empty;
					
				}
				
				if ( NowKey == "Wait" ) {
					
					// 無效按鍵 , 強制等待 , 下次按鍵再來檢查
					
				} else if (NowKey =="cancel" || NowKey == "a" || NowKey == "l") {
					setStatusAction("Idle");
					
				} else if (NowKey.IndexOf("Shake:1") >= 0) {
					
					//  0 -4 連打 數字愈多效果越高
					addSP = 2;
					
				} else if (NowKey.IndexOf("Shake:2") >= 0) {
					
					
					//  0 -4 連打 數字愈多效果越高
					addSP = 3;
					
				} else if (NowKey.IndexOf("Shake:3") >= 0) {
					
					//  0 -4 連打 數字愈多效果越高
					addSP = 4;
					
					
				} else if ( Time.time < StartTime + 0.5f	) { // 有效時間 0.5S內

					NextAction = GlobalSetting.GetAction(NowKey);	// 讀取動作設定
					
					if (NextAction!= null ) {
						
						// An action with a NeedActionType is allowed only from that action type. A
						// negative value allows it from any type.
						if (NextAction.NeedActionType < 0 || NextAction.NeedActionType == NowActionType) {
							// For example, NowSP 3000 with an action costing -4000 gives -1000, so
							// the action is refused and, when AILevel is 0, a warning sound plays.
							if (NowSP + NextAction.MySP > 0) {
								setAction(NextAction.AnimName);
							} else if (AILevel == 0) {
								SoundProcess.SoundPlay((int)ESoundFile.Menu, "Warning");	// 沒有體力
							}
						}
						
					} else {
						Debug.LogWarning(" ****** " + NowKey);
					}
				
				}
				
			}
		} 

		// 取得體力
		// 各種動作更新能量
		if (NowStatusType == (int)EnumPlayerStatus.PS_Shake) {
			
			// 電池低電時為急除

			if (AIMode > 0 && Time.time > CanInputTime ) {
				
				addSP = 2;
				CanInputTime = Time.time + 0.3f + Random.value * 0.5f;
			}
			
			// Each unit is 3% of MaxSP. For example, 3 units with MaxSP 10000 add 900 SP.
			AddSP(addSP * MaxSP * 0.03f); // 一次 %
			
			// Each effective press moves the end of the shake window 0.3 s earlier.
			if (addSP > 0) {
				// 急除中按鍵有效，持續電力
				PowerOffTime -= 0.3f;
			}
			
			
		}
		
		
		// 判斷是否執行中
		if (Time.time < NextActionTime) {
			return;
		}
		
		// Once the action has finished, the action type falls back to the status type.
		NowActionType = NowStatusType;
		
		if (OldStatusType != NowStatusType ) {
			
			OldStatusType = NowStatusType;
			
			// Entering status 2 replays the Bow_03 action. ParseArmAngle sets this status when the
			// bow is lowered after a full draw.
			if (NowStatusType == 2 ) {
				// 回到拿弓的狀態
				setAction("Bow_03");
			}
			
			if (NowStatusType == 0) {
				
				MyArrow.SetVisabled(IsArrowVisable);
			}
			
			IsAttacked = false; 
			IsAttackMiss = false;
			
			if (IsTimeSlow) {
				Time.timeScale = 1.0f;
				IsTimeSlow = false;
			}
			
		}

		// Low SP sends an idle player into Power_off and opens a 10 s shake window if the last one
		// has passed.
		if (NowSP < AttackConsumeSP) {
			
			if (NowStatusType != (int)EnumPlayerStatus.PS_Shake && NowStatusType == 0) {
				
				setStatusAction("Power_off");
				
			}
			
			if (PowerOffTime < Time.time) {
				PowerOffTime = Time.time + 10;
			}
			
		} else {
			if (NowStatusType == (int)EnumPlayerStatus.PS_Shake) {
				
				// The shake status ends when its window passes or SP is above 75% of MaxSP (7500
				// of 10000).
				if (PowerOffTime < Time.time || NowSP > MaxSP * 0.75f ) {
					setStatusAction("Idle");
					
				}
				
			}
		}
		
		// AI runs last, so keys it queues now are read on a later tick.
		RunAI();
		
	}
	
	// 放箭
	public void Fire() {
		
		MyArrow.SetVisabled(false);
		
		TrainingTime = Time.time;
		
		Vector3 arrowPos = MyArrow.gameObject.transform.position;
		Quaternion arrowRotation = MyArrow.gameObject.transform.rotation;
		GameObject goArrow = (GameObject) Instantiate(	Resources.Load("CharacterPerfab/SimulationArrow"), arrowPos, arrowRotation);
		
		Vector3 endPosition = Vector3.zero;
		
		// AI aim: the opponent's chest height (1.5 up), raised for gravity and shifted by wind,
		// all scaled by distance. For example, distance 20 gives gravity 0.192 and wind force
		// 0.22, so Y rises by 0.192²×5 ≈ 0.184.
		if (AIMode > 0) {
			float Distance = Vector3.Distance(gameObject.transform.position , Enemy.transform.position);
			
			float gravity = (Distance / 10 ) * 0.8f * 0.12f * AIFireFunction.x;
			
			endPosition = Enemy.transform.TransformPoint(0,1.5f ,0);

			float windForce = Distance / 50 * 0.55f * AIFireFunction.y;
			
			endPosition.y += gravity * gravity * 5f ; // 重力
			endPosition.x += gravity * 6 * MainProcess.WindSpeedX * windForce * AIFireFunction.z; // 風速
			
			endPosition.y += gravity * 0.1f * MainProcess.WindSpeedY * windForce * AIFireFunction.w; // 風速
			
			
			// Places the scene object named TestBox at the computed AI target.
			GameObject.Find("TestBox").transform.position = endPosition;
			
			
			// 瞄準誤差 : 越低越準
			
			float targetError = 10 - MissCount - AILevel * 3 ;
			
			if (targetError < 2 - AILevel) {
				targetError = 2 - AILevel;
			}
			endPosition.y += (Random.value * 2 - 1) * (targetError + .1f) * 0.2f;
			endPosition.x += (Random.value * 2 - 1) * (targetError + .1f) * 0.2f;
		} else {
			// A human shot goes to the smoothed aim offset on the opponent, raised 1 unit.
			endPosition = Enemy.transform.TransformPoint( AimPosition.x, AimPosition.y+1, 0f);
		}
		
		
		ArrowData arrowData = goArrow.GetComponent<ArrowData>();
		
		StopEmptyCamTime = Time.time + 10f; // 10 秒內鏡頭不會轉出界外
		arrowData.MyParent = this.gameObject; 
		arrowData.Fire(endPosition);
		
		// Tells the opponent about the incoming arrow, which its RunAI can react to with Defense.
		EnemyData.EnemyArrow = goArrow;
		
		
		IsAimStatus = false;
		AttackCount++;
		TotalAttackCount++;
		TotalAttackCountCheck.Add(Time.time); // 攻擊時記錄時間
		
		MissCount++; // 先加發射, 攻擊命中之後扣回來
		
		// 中斷瞄準
		Aim.StopAim();
		
	}
	
	/// <summary>
	/// Walks the archer during action types 4 and 7. It spawns a footstep on each step change,
	/// keeps the run particles on, advances the step counter every 0.2 s, then moves by
	/// MoveLeft/MoveBack and turns to face the opponent.
	/// </summary>
	public void MoveBody() {
		
		if (OldActionStep != NowActionStep) {
			if (NowActionStep != 0) { 
				
				OldActionStep = NowActionStep;
				Vector3 effectPosition = transform.TransformPoint(new Vector3(-0.3f, 0f, 0f));
				Quaternion effectRotation = transform.rotation;
				// Step 1 places the footstep 0.3 units to the right; other steps place it 0.3
				// units to the left.
				if (NowActionStep == 1) {
					effectPosition = transform.TransformPoint(new Vector3(0.3f, 0f, 0f));
				}
				
				// Particles are spawned only while the average frame rate is above 25.
				if (MoveParticle&& FPS.AvgFPS > 25) {
					Instantiate(Resources.Load("ParticlePrefab/MoveParticle"), effectPosition, effectRotation);
				}
		}
	}
	
	OldActionStep = NowActionStep;
	
	// 且移動中
	if (MoveParticle && FPS.AvgFPS > 25) {
		MoveParticle.particleEmitter.emit = true;
		MoveParticle.transform.position = transform.position;
	}
	
	if (Time.time > MoveParticleTime) {
		NowActionStep ++;
		
		MoveParticleTime = Time.time + 0.2f;
	}
	
	if (IsOutBound) { // 場外判定 
		
		Debug.LogWarning(" OutBound! MoveBody stop");
		return;
	}
	
	
	float moveSpeed = 2.0f;
	// Step -1 runs at triple speed (6 instead of 2).
	if (NowActionStep == -1) {
		moveSpeed *= 3; // 跑步
	}
	
	float deltaTime = Time.deltaTime;
	// Caps the frame step at 0.04 s, so one slow frame moves at most 0.08 units at speed 2 and
	// MoveBack 1.
	if (deltaTime > 0.04f) {
		deltaTime = 0.04f; // 強制減速
	}
	
	transform.Translate(new Vector3(-MoveLeft , 0, -MoveBack) * deltaTime * moveSpeed);
	transform.LookAt(Enemy.transform);
	
}

// 移動鏡頭
public void MoveCamera(int MoveType) {
	
	// Half the gap plus 5. For example, players 10 apart put the camera 10 units back.
	float CharMaxDistance = Vector3.Distance(	transform.localPosition		, Enemy.transform.localPosition	) / 2 + 5;
	
	CameraMoveType = MoveType;
	
	if (CameraMoveType == 0) {
		
		CameraMovePosition = this.transform.TransformPoint(new Vector3(0f, 5f, -CharMaxDistance));
		cam.gameObject.transform.position = CameraMovePosition;
		
		// Mode 0 also turns the player to face the opponent.
		transform.LookAt(Enemy.transform);
		cam.gameObject.transform.LookAt(Enemy.transform);
		
		return;
	
	} else if ( CameraMoveType == 1) {
		CameraMovePosition = this.transform.TransformPoint(CameraMovePosition1);
	
	} else if ( CameraMoveType == 2) {
		CameraMovePosition = Enemy.transform.TransformPoint(CameraMovePosition2);
		
	} else if ( CameraMoveType == 4) {
		CameraMovePosition = this.transform.TransformPoint(new Vector3(0f, 3f,10.0f));
		
	} else if ( CameraMoveType == 5) {
		CameraMovePosition = this.transform.TransformPoint(new Vector3(0f, 3f,10.0f));
		
	} else if ( CameraMoveType == 6) {
		CameraMovePosition = this.transform.TransformPoint(CameraMovePosition6);
	
	} else if ( CameraMoveType == 7) {
		CameraMovePosition = this.transform.TransformPoint(new Vector3(0f, 3f,10.0f));
		
	} else if (CameraMoveType == 8) {
		CameraMovePosition = this.transform.TransformPoint(CameraMovePosition8);
	}
	
	float SpeedTime = 0.5f;
	
	// Eases the camera over about 0.5 s, keeping its velocity in CameraNowPosition between calls.
	cam.gameObject.transform.position = Vector3.SmoothDamp(	cam.gameObject.transform.position, CameraMovePosition	, ref CameraNowPosition, SpeedTime);
	
	if (CameraMoveType == 4) {
		
		cam.gameObject.transform.LookAt(transform.TransformPoint(new Vector3(0f, 1.5f,0)));
		
	} else if (CameraMoveType == 5 ) {
		
		cam.gameObject.transform.LookAt(transform.TransformPoint(new Vector3(0f, 1.5f,0)));
		
	} else if (CameraMoveType == 6) {
		
		cam.gameObject.transform.LookAt(transform.TransformPoint(CameraLookPosition6));
		
	} else if (CameraMoveType == 7) {
		cam.gameObject.transform.LookAt(transform.TransformPoint(new Vector3(0f, 0.5f,0)));
		
	} else if (CameraMoveType == 8) {
		cam.gameObject.transform.LookAt(transform.TransformPoint(CameraLookPosition8));
		
	} else if (CameraMoveType == 2) {
		
		AimPosition = Vector3.SmoothDamp(AimPosition, AimNowPosition, ref CameraNowLookPosition, 0.3f);
		
		Vector3 endPosition = Enemy.transform.TransformPoint( AimPosition.x, AimPosition.y+1, 0f);
		cam.gameObject.transform.LookAt(endPosition);
		
	} else {
		cam.gameObject.transform.LookAt(Enemy.transform);
		
		// In the default branch the aim target is set to the opponent's world position.
		AimNowPosition = Enemy.transform.position;
	}
	
}

// 移動瞄準
public void MoveAim(string AngleStr) {
	
	float angle_x = 0;
	float angle_y = 0;
	
	// Fields 1 and 2 are thousandths. For example, "A:15000:-2000" gives 15 and -2. A string over
	// 10 characters with fewer than three fields resets the aim to zero.
	if (AngleStr.Length > 10) {
		string[] ArmAngle = AngleStr.Split(':');
		
		if (ArmAngle.Length > 2) {
			int myAngleX = 0;
			int myAngleY = 0;
			
			if (int.TryParse(ArmAngle[1], out myAngleX) == false) {
				return;
			}
			
			if (int.TryParse(ArmAngle[2], out myAngleY) == false) {
				return;
			}
			
			angle_x = myAngleX * 0.001f; // 讀取數值
			angle_y = myAngleY * 0.001f; // 讀取數值
		}
	} else if (MainProcess.UseKeyboard) {
		// Maps the mouse to ±30: the screen centre gives 0 and the right edge gives 30.
		angle_x = (Input.mousePosition.x - Screen.width / 2) * 2.0f / Screen.width * 30.0f; 
		angle_y = (Input.mousePosition.y - Screen.height / 2) * 2.0f / Screen.height * 30.0f;
		
	} else {
		return;
	}
	
	// Scaled by 0.1 with X negated. For example, angle 15 gives CameraMoveX -1.5.
	CameraMoveX =  -angle_x * 0.1f;
	CameraMoveY = angle_y * 0.1f;
	AimNowPosition = new Vector3(CameraMoveX , CameraMoveY, 0);
	
}

// Read Arm Angle for BowStatus
public void ParseArmAngle(string AngleStr) {
	
	int Angle_x =0;
	int Angle_y =0;
	int NewAngle =0;
	
	if (AngleStr.Length < 10) {
		return;
	}
	
	if (NowStatusType == (int)EnumPlayerStatus.PS_Shake) {
		// 急除中不判斷弓弦
		return;
	}
	
	
	string[] ArmAngle = AngleStr.Split(':');
		
	if (ArmAngle.Length > 2) {
		Angle_x = (int)( int.Parse(ArmAngle[1])  * 0.001f)  ; // 讀取數值
		Angle_y = (int)( int.Parse(ArmAngle[2]) * 0.001f);	// 讀取數值
		NewAngle = Angle_x;
		
		// With the second angle below 90, the first is mirrored. For example, 40 becomes 320.
		if (Angle_y < 90)  {
			NewAngle = 360 - NewAngle;
		}
	}
		
	int BowStatus = 0;
	
	// 60 or less is level 1, 300 or more is level 20, and between them 12-degree bands. For
	// example, 180 gives (180-60)/12+1 = 11.
	if (NewAngle <= 60 ) {
		BowStatus = 1;
	} else if (NewAngle >= 300) {
		BowStatus = 20;
		
	} else  {
		
		BowStatus = (NewAngle -60) /12 +1;
	}
	
	// 去正弦波動
	int NewBowStatus = (OldBowStatus + BowStatus) /2;
	if (Mathf.Abs(NewBowStatus - BowStatus) <= 2) {
		NewBowStatus = BowStatus;
	}
	
	OldOldBowStatus = OldBowStatus;
	OldBowStatus = NewBowStatus;
	
	// A jump over 8 is skipped, but OldBowStatus is already updated. For example, 1 then 20 gives
	// 10 and is skipped; the next 20 averages to 15 and is accepted.
	if (Mathf.Abs(NewBowStatus - BowStatus) > 8) {
		return;
	}
	
	
	BowStatus = NewBowStatus;
	
	if (BowStatus != NowBowStatus) {
		// The level is written with two digits, for example 7 gives "Bow_01_07".
		setStatusAction("Bow_01_" + BowStatus.ToString("00"));
	}
	
	if (!IsArrowVisable && BowStatus >= 18) {
		
		IsArrowVisable = true;
		MyArrow.SetVisabled(IsArrowVisable);
	} else if (IsArrowVisable && BowStatus <= 5) {
		NowStatusType = 2;
		IsArrowVisable = false;	// 重置
		print ("自動取箭");
		TrainingTime = Time.time;
	}
	
}


// AI 
public void RunAI() {
	if (AIMode == 0) {
		return;
	}

	if (AINextRunTime <= 0) {
		AINextRunTime = Time.time + AINextWaitTime;
		
	}
	
	// While the opponent's action type is 1, each call has a (AILevel+1)×10% chance to pull the
	// next run 1 s earlier.
	if (EnemyData.NowActionType == 1 && (Random.value * 100 ) < (AILevel +1) * 10 ) {
		
		AINextRunTime -= 1;
	}
	
	
	if (Time.time < AINextRunTime) {
		return;   // 等待
	}
	
	// Queue 結束等待閒暇再行
	// 偵測 Player 進攻拿弓 ,有火光, 有機會防禦
	if (AIMode > 0) {
		int RandKey = (int) (Random.value * 100);
		//  攻擊力 簡單 AI 較弱 , 防禦較差
		if (AIActionQueue.Count == 0 && EnemyArrow && NowSP > 2000
			 && RandKey < (AILevel+1) * 20 
			 && Vector3.Distance (transform.localPosition, EnemyArrow.transform.localPosition ) < 3	) { // 防禦
		
			AIActionQueue.Add("Defense");
			AIActionTimeQueue.Add(AIAttackMinTime + Random.value * (AIAttackMaxTime - AIAttackMinTime));
		}
		
		if ( AIActionQueue.Count == 0 && NowStatusType != (int)EnumPlayerStatus.PS_Shake ) {
			// Random.Range with int bounds excludes the upper bound, so any combo index is valid.
			int actionRandom = Random.Range(0, AIActionCombos.Count); // 亂數
			string combo = (string) AIActionCombos[actionRandom];
			
			string[] comboActions = combo.Split(',');
			
			for (int i = 0; i < comboActions.Length; i++ ) {
				AIActionQueue.Add(comboActions[i]);
				AIActionTimeQueue.Add(AIAttackMinTime + Random.value * (AIAttackMaxTime - AIAttackMinTime));
			}
			
		}
		
	}
	
	// 讀取 
	if (AIActionQueue.Count > 0 ) {
		string NewKey = (string) AIActionQueue[0];
		float NewWaitTime = (float) AIActionTimeQueue[0];
		AIActionQueue.RemoveAt(0);
		AIActionTimeQueue.RemoveAt(0);
		
		AddKeyQueue(NewKey);
		// Zeroing the run time makes the next call schedule the following step NewWaitTime from
		// then.
		AINextRunTime = 0;
		AINextWaitTime = NewWaitTime;
		
	}

	
}

// RestoreSP
public void CheckRestore() {
	if (Time.time > NextRestoreTime ) {
		NextRestoreTime = Time.time + 0.1f; // 定時增加 SP
		
		int restoreIndex = 1;
		if (NowActionType == 8) {
			restoreIndex = 0;
		} else {
			restoreIndex = 1;
		}
		
		int addPower = (int)NowStatusRestoreSP[restoreIndex];
		
		
		if (addPower < 0) {
			addPower = 0;
		}
		
		AddSP(addPower);
	}
	
}

/// <summary>
/// Adds a signed amount, truncates it to int and clamps the result to 0..MaxSP. For example, 9990 +
/// 20 gives 10000.
/// </summary>
public void AddSP(float SP) {
	NowSP = (int) (NowSP+ SP);
	
	if (NowSP > MaxSP) {
		NowSP = MaxSP;
	}
	if (NowSP < 0) {
		NowSP = 0;
	}
}

// 場內判定 滾出界外 倒數開始
public bool CheckOutBound() {
	
	// Not out of bounds, or in a Step, means nothing to do.
	if ( !IsOutBound	|| NowActionType == 7) {
		return false;
	}
	
	
	// Any call whose action type is not 5 (re)starts the fall: 3 s to recover and 3 more presses
	// needed per fall so far. For example, the first fall needs 6 and the second 9.
	if (NowActionType != 5) {
		Debug.LogWarning(this.gameObject.name + " NowActionType= " + NowActionType + " OutOfBounds  MaxCtrlKeyCount = " + MaxCtrlKeyCount);
		Aim.StopAim();
		setAction("GooutOfBounds");
		
		OutBoundTime = Time.time + 3; // 超過急救等待時間
		CtrlKeyCount = 0;	// 急救次數
		
		OutBoundCount++; // 累計場外次數
		MaxCtrlKeyCount = 3 + OutBoundCount * 3; // 急救需要的按鍵次數
		
		// Training allows 99 s, caps the need at 10 and starts the count at 100, so the check
		// below succeeds within the same call.
		if (MainProcess.GameMode  == (int)EnumGameMode.EnumGameMode_Training) {
			OutBoundTime = Time.time + 99; // 超過急救等待時間
			if (MaxCtrlKeyCount > 10) {
				MaxCtrlKeyCount = 10;
			}
			
			CtrlKeyCount = 100;	// Stoptime 急救次數
		}
		
	}
	
	
	if (Time.time > OutBoundTime) {
		
		Debug.Log("超過急救時間");
		
		// 場景 的 Close 新手 進來時關閉訓練教學
		MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide);	// 準備狀態
		MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide2); 	// mouse 穿弓
		MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide3); 	// 急救結束
		
		
		// OutOfBoundsWay 0 uses the ground fall and particles, values above 0 the water versions.
		// Particles appear only below 2.
		string ActionName = "Outofbounds2";
		string particleName = "GroundParticle";
		if (MainProcess.Sence.OutOfBoundsWay > 0) {
			ActionName = "Outofbounds1";
			particleName = "WaterParticle";
		}
		
		setAction(ActionName);
		
		
		// 顯示畫面
		if (MainProcess.Sence.OutOfBoundsWay < 2	) {
			Vector3 effectPosition = transform.TransformPoint(new Vector3(0f, 0f, -2f));
			if (MainProcess.Sence.OutOfBoundsWay >0) {
				effectPosition = transform.TransformPoint(new Vector3(0f, -1.5f, -2f));
			}
				
			Quaternion effectRotation = transform.rotation;
			
			Instantiate(Resources.Load("ParticlePrefab/" + particleName), effectPosition, effectRotation);
		}

		return true;
	}
	
	MoveCamera((int)EnumMoveCameraType.CameraType_PlayerCam);
	
	float addSP = 0; // 增加 SP 
	
	// AI players and training add one unit every 0.2 to 0.4 s without reading keys.
	if (AIMode > 0 || MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_Training ) {
		if (Time.time > CanInputTime ) {
			// 急除中按鍵有效，持續電力
			addSP = 1;
			CanInputTime = Time.time + 0.2f + Random.value * 0.2f;
		}
		
		
	} else {
		// A human consumes one queued key per call: shake levels 1 to 3 add 2, 3 or 4, and any
		// other key adds 3.
		if ( KeyQueue.Count > 0) {
			string NowKey = (string) KeyQueue[0];
			KeyQueue.RemoveAt(0);
			KeyTimeQueue.RemoveAt(0);
			
			if (NowKey.IndexOf("Shake:1") >= 0) {
				addSP = 2;
			} else if (NowKey.IndexOf("Shake:2") >= 0) {
				addSP = 3;
			} else if (NowKey.IndexOf("Shake:3") >= 0) {
				addSP = 4;
			} else {
				addSP = 3;
			}
			
			
			// OutBoundCount was already raised on the fall: doubled on the first fall.
			if (OutBoundCount == 1) {
				addSP *= 2;
			}
			
			GameFifo.AddLog(NowKey + "," + CtrlKeyCount);
		}
	}
	
	CtrlKeyCount += addSP;
	
	// Enough presses: return to the field, close the tutorial panel for this player and reset the
	// count.
	if (CtrlKeyCount >= MaxCtrlKeyCount) {
		// 急救結束
		
		Debug.LogWarning(this.gameObject.name + " GoBackBounds 急救成功");

		setAction("GoBackBounds");
		
		TrainingTime = Time.time;
		
		// 急救結束
		// 場景 的 Close 新手 進來時關閉訓練教學
		if (PlayID == 1) {
			MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide3);
		} else {
			MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide2);
		}
		
		CtrlKeyCount = 0;
	}
	
	return false;
}

}
