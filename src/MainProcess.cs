/*
 * Runs one archery duel match as a MonoBehaviour, including the opening camera, rounds, wind,
 * results, the pause menu and a separate training course. Start sets up the input devices and
 * starts a coroutine whose first pass runs DoStart, which spawns the scene, cameras and both
 * players. After that, Update advances a per-frame state machine over GameStep, or hands control
 * to DoTraining in training mode. CheckFIFO reads one device or keyboard message at a time and
 * turns it into menu actions, confirmations and one-letter entries on each PlayerData's key queue.
 * OnGUI draws the HUD for the current step from textures that GetPicture loads on demand into
 * static tables.
 */
using UnityEngine;
using System.Collections; // Required for IEnumerator and coroutines
using System;
using System.Collections.Generic;

/// <summary>
/// 主協程 ，運作跟遊戲有關的部分
/// </summary>
public class MainProcess : MonoBehaviour
{
    /// <summary>
    /// When true, CheckFIFO also accepts the keys 1 and 2 as player confirmations.
    /// </summary>
    public static bool DebugMode = false;
    /// <summary>
    /// When true, CheckFIFO skips the device-process and version checks and lets PlayerData read
    /// keys directly through DectetKey.
    /// </summary>
    public static bool UseKeyboard = false;
    /// <summary>
    /// Enables the score upload coroutines, but only in 1P mode: one when the first round starts
    /// and one at game over.
    /// </summary>
    public static bool IsSendScore = false;
    public static bool IsDiamond = false;
    /// <summary>
    /// Selects the on-screen controls drawn by DrawTouchButton and lets a mouse click confirm.
    /// Start forces it off in 2P mode.
    /// </summary>
    public static bool IsTouchMode = false;                // true:觸控模式
    /// <summary>
    /// Set in ShowDiamondConform so that OnGUI draws the diamond count panel. It is cleared again
    /// when ShowResule finishes.
    /// </summary>
    private bool IsGameDiamond = false;         // Diamond的切換
    /// <summary>
    /// Ids index GlobalSetting.Characters, the same table that holds the scenes. An id of 0 is
    /// resolved to a random id in DoStart.
    /// </summary>
    public static int Game1P = 2;   // 玩家人物
    public static int Game2P = 2;   // AI人物
    /// <summary>
    /// The number is also reused as an EnumCameraType value when SetCameraType receives
    /// CameraType_Auto.
    /// </summary>
    public static int GameMode = 1; // 0:1P 1:2P 2:AI
    /// <summary>
    /// Chooses the arrow FlySpeed and the AI level in 1P mode. DoStart forces it to 0 in 2P and
    /// training.
    /// </summary>
    public static int GameLevel = 1;   // 0:弱 1:中 2:強
    /// <summary>
    /// Holds the selection, where 0 means random. NowGamePlace holds the id actually loaded, and
    /// StartGame credits place achievements from GamePlace.
    /// </summary>
    public static int GamePlace = 2;   // 地點 0:隨機
    public static int NowGamePlace = 2; // 目前遊戲地點
    /// <summary>
    /// Counts up in the Start step and is clamped at MaxGameRound, so any tie-break rounds keep
    /// showing the last round number.
    /// </summary>
    public static int GameRound = 0; // 目前回合
    /// <summary>
    /// ChangeWindDirection sets this to 1..8 during fights. It is P1's view of the wind, and P2
    /// receives the opposite direction.
    /// </summary>
    public static int WindDirection = 0; // 風向 把 DATA 層複寫 但不會改前端的表示(因為背對背)
    public static int WindSpeed = 0; // 風速 把 DATA 層複寫 但不會改前端的表示(因為背對背)
    /// <summary>
    /// Signed components derived from WindDirection and WindSpeed in ChangeWindDirection. Both are
    /// 0 when no direction is set.
    /// </summary>
    public static int WindSpeedX = 0; // 風速
    public static int WindSpeedY = 0; // 風速
    /// <summary>
    /// CharacterData entry for NowGamePlace. It supplies the scene prefab, the opening camera
    /// animation name and the wind speed range.
    /// </summary>
    public static CharacterData Sence = null;       // 目前的遊戲場景
    /// <summary>
    /// Drives both the Update state machine and which screen OnGUI draws.
    /// </summary>
    public static EnumGameStep GameStep = EnumGameStep.None;  // 遊戲狀態
    /// <summary>
    /// While true and UseKeyboard is false, CheckFIFO ignores all messages.
    /// </summary>
    public static bool IsVersionDiff = false; // 程式有沒有更新
    /// <summary>
    /// Keeps the CheckFIFOThred loop running. StartGame sets it, and QuitGame, GetFullVersion and
    /// OnDestroy clear it.
    /// </summary>
    public static bool IsRunThred = false; // Main thred
    public static bool IsDiamondMode = false;             // Diamond模式
    /// <summary>
    /// Comma-separated text that the ShowDiamond step splits. It is cleared at the start of each
    /// match.
    /// </summary>
    public static string DiamondResult = string.Empty;    // Diamond結果
    /// <summary>
    /// Shown as one or two digit textures on the diamond panel.
    /// </summary>
    public static int DiamondCount = 0;                   // Diamond數量
    /// <summary>
    /// Cache from picture key to loaded Texture2D, filled lazily by GetPicture. Being static, it
    /// outlives this component.
    /// </summary>
    private static Hashtable Pictures = new Hashtable();      // 已載入的圖片
    /// <summary>
    /// Maps picture keys to resource paths. DoStart fills it only when it is empty, so entries
    /// added under a condition depend on the state at that first fill.
    /// </summary>
    private static Hashtable PictureNames = new Hashtable();  // 圖片路徑
    /// <summary>
    /// Start shows the HowToPlay screen only in touch mode while this is true. The checkbox on that
    /// screen toggles it.
    /// </summary>
    public static bool IsShowHowtoPlay = true;            // 顯示遊戲說明
    /// <summary>
    /// Set when the achievement step runs.
    /// </summary>
    public static bool mShowAnchivementUI;                // 顯示成就UI

    /// <summary>
    /// Confirmation flags for the round-one ready screens. CheckFIFO sets them from keys or device
    /// messages, and touch clicks set P1's flag.
    /// </summary>
    private bool IsConformPlayer1 = false;      // 玩家1確認遊戲開始
    private bool IsConformPlayer2 = false;      // 玩家2確認遊戲開始
    /// <summary>
    /// Remembers that the confirm sound has already played, so it sounds once per confirmation
    /// rather than every frame.
    /// </summary>
    private bool IsOldConformPlayer1 = false;   // 玩家1確認遊戲開始
    private bool IsOldConformPlayer2 = false;   // 玩家2確認遊戲開始
    /// <summary>
    /// Game time after which ChangeWindDirection picks a new wind.
    /// </summary>
    private float ChangeWindDirectionTime = 0;  // 風向改變的時間
    /// <summary>
    /// Start time of the wind arrow animation that OnGUI plays after each change.
    /// </summary>
    private float WindChangePicTime = 0;        // 風向改變時的動畫時間
    /// <summary>
    /// Wins needed to end the match early. NextRound compares both WinCounts against it.
    /// </summary>
    private int MaxWinCount = 2;                // 最多獲勝次數
    /// <summary>
    /// Incremented each time the Start step proceeds because its wait time has elapsed. It is sent
    /// as ViewOpening in the score upload.
    /// </summary>
    private int ViewOpeningCount = 0;           // 玩家有選的次數
    private int MaxGameRound = 3;               // 最多回合數
    /// <summary>
    /// Seconds loaded into GameTime at the start of every round.
    /// </summary>
    private int MaxRoundTime = 90;              // 一回合時間
    private GameObject Place;                   // 遊戲場景
    /// <summary>
    /// Set around each CheckFIFO call so that the coroutine and Update never nest a call.
    /// </summary>
    private bool IsRunCheckFIFO = false;        // FIFO防止Call
    /// <summary>
    /// Shared counter. OnGUI overwrites it with a blink phase on the ready screens, and
    /// GetActionPicture uses it as an animation frame number.
    /// </summary>
    private int ChangePicStep = 0;
    private float ChangePicTime = 0;
    private float ArrowChangePicTime = 0;
    private GameObject cam;                     // MainCamera
    private GameObject cam1;                    // Player 1 Camera
    private GameObject cam2;                    // Player 2 Camera
    /// <summary>
    /// Midpoint of the two spawned players' local positions. RoundOver uses it to compare distances
    /// when the earlier tie-breaks are equal.
    /// </summary>
    private Vector3 CenterPosition;             // 場地中心點
    private GameObject player1;                 // Player 1
    private GameObject player2;                 // Player 2
    private PlayerData p1;                      // Player 1 的資料 
    private PlayerData p2;                      // Player 2 的資料
    /// <summary>
    /// True while the overview camera animation plays. OnGUI hides the fighting HUD during that
    /// time.
    /// </summary>
    private bool IsCameraPlay = false;          // 開場動畫上鏡頭
    /// <summary>
    /// Drawn at the end of OnGUI when not empty. The position holds left offset from screen centre,
    /// top, width and height, each in BaseSize units.
    /// </summary>
    public string UIString1 = string.Empty;               // UI字型
    public Vector4 UIPostion1 = new Vector4(0, 0, 0, 0);  // UI字型位置
    public string UIString2 = string.Empty;               // UI字型
    public Vector4 UIPostion2 = new Vector4(0, 0, 0, 0);  // UI字型位置
    /// <summary>
    /// Remaining round seconds, counted down once per second while fighting.
    /// </summary>
    private int GameTime = 0;                             // 遊戲時間
    /// <summary>
    /// Countdown reused by the Ready step (whole seconds) and the OutBound step (half seconds).
    /// </summary>
    private int GameWaitTime = 0;                         // 遊戲等待時間
    /// <summary>
    /// Target time for step delays. StartCamera also sets it to the end time of the opening
    /// animation.
    /// </summary>
    private float NextStepTime = 0;                       // 遊戲下一秒的時間
    /// <summary>
    /// Next one-second tick. OnGUI also reads it to size its growing numbers and the GameOver text.
    /// </summary>
    private float NextOneSecTime = 0;                     // 遊戲一秒的時間
    private int WinPlayer = 0;                            // 遊戲爭選人
    private bool IsGamePause = false;                    // 暫停
    private bool IsGameOver = false;                      // 遊戲結束
    private string GameResultString = string.Empty;        // 本場的結果
    private int RoundResult = 0;                  // 本合的結果 0:none 1:p1 2:p2
    /// <summary>
    /// In training, tells DoTraining to wait until NextStepTime and then advance TrainingPractice.
    /// </summary>
    private bool IsGotoNextStep = false;                // 訓練遊戲結束
    /// <summary>
    /// DoTraining sets goals only for values 1 and 2, and any value above 2 ends training.
    /// </summary>
    private int TrainingPractice = 0;                    // 訓練過程：0 開始；1 SHAKE；2 攻防；3 搖晃攻擊；  4 攻防  5 棋盤走技；6 火焰技；終
    /// <summary>
    /// Progress towards the current training goal. Three completes a stage, and the training HUD
    /// shows one arrow per point.
    /// </summary>
    private int TrainingCount = 0;                       // 訓練過程到多少
    /// <summary>
    /// Starts at -1 so that the first comparison in DoTrainingGUI resets the arrow animation time.
    /// </summary>
    private int OldTrainingCount = -1;                   // 訓練過程到多少
    private Vector3 TrainingPosition;                     // 訓練過程，玩家行動前的位置
    private Vector3 TrainingNowPosition;                  // 訓練過程，玩家目前的位置
    /// <summary>
    /// Currently selected menu entry. It is moved by MoveMenu and mouse hover, and ChooseButton
    /// acts on it.
    /// </summary>
    private int ButtonIndex = 0;                          // 按鈕位置
    /// <summary>
    /// Highest index MoveMenu can reach before wrapping, set per screen by SetMenuMode.
    /// </summary>
    private int MaxButtonIndex = 0;                       // 按鈕位置最大
    /// <summary>
    /// Guards ChooseButton against being re-entered while it is already handling a choice.
    /// </summary>
    private bool IsButtonPushing = false;                 // 按鈕被押住了
    /// <summary>
    /// Real time of the last accepted click. DrawButton rejects another click within 0.3 s.
    /// </summary>
    private float ButtonClickTime = 0;                      // 按鈕         
    /// <summary>
    /// When false, OnGUI stops drawing before the step screens.
    /// </summary>
    private bool IsShowUI = true;                         // 顯示UI，有時候需要隱藏


    /// <summary>
    /// 結束時停止協程
    /// </summary>
    void OnDestroy()
    {
        // Clearing the flag ends the CheckFIFOThred loop at its next check.
        IsRunThred = false;
    }

    /// <summary>
    /// 初始化遊戲
    /// </summary>
    void Start()
    {
        // Copies the device-check setting from GameFifo into DeviceProcess before any device work
        // starts.
        DeviceProcess.IsCheckDevice = GameFifo.IsCheckDevice;
        if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P)
        {
            MainProcess.IsTouchMode = false;
        }
        // Unbinds every play device, then binds device 1 and, in 2P mode, device 2.
        GameFifo.SendMsg("UnsetAllPlayDev");
        GameFifo.SendDevMsg(1, "SetAsPlayDev");
        if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P)
        {
            GameFifo.SendDevMsg(2, "SetAsPlayDev");
        }

        // Restores normal time, because pause and out-of-bounds slow motion change the time scale.
        Time.timeScale = 1;

        // Unity runs a coroutine up to its first yield inside StartCoroutine. DoStart, and the
        // StartGame inside it, therefore finish before the next lines set GameStep.
        StartCoroutine(CheckFIFOThred());
        GameStep = EnumGameStep.None;

        // The HowToPlay branch in Update waits until ChooseButton on the Play entry sets GameStep
        // to None, which starts the match.
        if (MainProcess.IsTouchMode && MainProcess.IsShowHowtoPlay)
        {
            GameStep = EnumGameStep.HowToPlay;

        }

        // Sets up the menu selection for the step just chosen. For HowToPlay only index 0 is
        // selectable.
        SetMenuMode();
        // Match-entry achievement counters are updated in every mode except training.
        if (GameMode != (int)EnumGameMode.EnumGameMode_Training)
        {
            AchievementManager.AddVarCount("logingame   1", 1);
            AchievementManager.AddVarCount("logingame", 1);
        }
    }

    private static Dictionary<string,int> s;

    /// <summary>
    /// Builds the match: loads settings, resolves the character and place ids, spawns the scene and
    /// players, configures cameras and AI, then resets the match through StartGame. It runs once,
    /// from the first pass of CheckFIFOThred.
    /// </summary>
    void DoStart()
    {
        // Loads settings first, because GlobalSetting.Characters is read below.
        GlobalSetting.Init(); // 載入設定

        IsConformPlayer1 = false;
        IsConformPlayer2 = false;

        int P1_ID = MainProcess.Game1P; // 玩家
        int P2_ID = MainProcess.Game2P; // 電腦

        NowGamePlace = MainProcess.GamePlace;
        // An id of 0 means random: 1..5.
        if (P1_ID == 0) P1_ID = UnityEngine.Random.Range(1, 6);
        if (P2_ID == 0) P2_ID = UnityEngine.Random.Range(1, 6);
        if (NowGamePlace == 0) NowGamePlace = UnityEngine.Random.Range(1, 6);

        // Demo builds override the selection with fixed characters, place and match rules.
        if (GameFifo.IsDemo)
        {
            P1_ID = 2;
            P2_ID = 2;
            NowGamePlace = 2;

            MaxWinCount = 2;
            MaxGameRound = 3;
            MaxRoundTime = 90;
        }

        // Training always uses place 3 and character 3 on both sides. GameLevel is forced to 0
        // here, and P2's AI level is set separately further down.
        if (GameMode == (int)EnumGameMode.EnumGameMode_Training)
        {
            NowGamePlace = 3;
            P1_ID = 3;
            P2_ID = 3;
            GameLevel = 0;
        }
        // Diamond mode needs both the IsDiamond setting and a 1P match.
        IsDiamondMode = MainProcess.IsDiamond && MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_1P;
        // The same table holds characters and scenes, so place ids index it as well.
        CharacterData P1 = GlobalSetting.Characters[P1_ID] as CharacterData;
        CharacterData P2 = GlobalSetting.Characters[P2_ID] as CharacterData;

        // 生成Base

        Sence = GlobalSetting.Characters[NowGamePlace] as CharacterData;

        Place = Instantiate(Resources.Load(Sence.SencePrefab)) as GameObject;
        Place.name = "GamePlace";
        // Names the camera animation that Update's None step plays on the overview camera.
        Sence.SenceCamAim = "CamStart"; //啦啦隊

        // 修改天空
        GetComponent<SkyboxControl>().setSkybox(NowGamePlace);

        // 預設值挷定
        cam = GameObject.Find("CameraAll");
        cam1 = GameObject.Find("Camera1");
        cam2 = GameObject.Find("Camera2");
        // The overview camera starts behind the two player cameras (depth -1 against 1).
        // StartCamera raises it to 3 while the opening plays.
        cam.camera.nearClipPlane = 0.01f;
        cam1.camera.nearClipPlane = 0.01f;
        cam2.camera.nearClipPlane = 0.01f;
        cam.camera.depth = -1;
        cam1.camera.depth = 1;
        cam2.camera.depth = 1;
        // The per-player illustrations sit on layers 9 and 10. The overview camera hides both,
        // each player camera hides the other player's layer, and so each view shows only its own.
        cam.camera.cullingMask = cam.camera.cullingMask & ~(1 << 10); // 不會夾到兩個弓頭
        cam.camera.cullingMask = cam.camera.cullingMask & ~(1 << 9);  // 不會夾到兩個弓頭
        cam1.camera.cullingMask = cam1.camera.cullingMask & ~(1 << 10); // 不會夾到弓頭(2P)
        cam2.camera.cullingMask = cam2.camera.cullingMask & ~(1 << 9);  // 不會夾到弓頭(1P)
        cam1.transform.position = new Vector3(0, 10, 0);
        cam2.transform.position = new Vector3(0, 10, 0);

        // All three cameras start disabled. StopCamera turns the player cameras on when the
        // opening ends or is skipped.
        if (cam) cam.camera.enabled = false;
        if (cam1) cam1.camera.enabled = false;
        if (cam2) cam2.camera.enabled = false;

        // 準備圖片集
        if (PictureNames.Count == 0)
        {
            PictureNames["How to Play"] = "Photos/UI/How to Play";
            PictureNames["check the number"] = "Photos/UI/check the number";
            PictureNames["Button_Play"] = "Photos/UI/Button_Play";
            PictureNames["Button_Play_L"] = "Photos/UI/Button_Play_L";
            PictureNames["Don't show"] = "Photos/UI/Don't show";
            PictureNames["defense"] = "Photos/UI/defense";
            PictureNames["defense_L"] = "Photos/UI/defense_L";
            PictureNames["take aim"] = "Photos/UI/take aim";
            PictureNames["take aim_L"] = "Photos/UI/take aim_L";
            PictureNames["The arrow"] = "Photos/UI/The arrow";
            PictureNames["Rapid Combo"] = "Photos/UI/Rapid Combo";
            PictureNames["Rapid Combo_L"] = "Photos/UI/Rapid Combo_L";
            PictureNames["Prompted rapid Combo"] = "Photos/UI/Prompted rapid Combo";
            PictureNames["Pause"] = "Photos/UI/Pause";
            PictureNames["Pause_L"] = "Photos/UI/Pause_L";
            PictureNames["Continue"] = "Photos/UI/BtnNextL";
            PictureNames["ContinueL"] = "Photos/UI/BtnNextL";
            PictureNames["CenterPic"] = "Photos/UI/CenterLine";
            PictureNames["PlayerBG"] = "Photos/UI/PlayerBG";
            PictureNames["RoundBG"] = "Photos/UI/RoundBG";
            PictureNames["Star"] = "Photos/UI/Star";
            PictureNames["StarBG"] = "Photos/UI/StarBG";
            PictureNames["WindBG1"] = "Photos/UI/WindBG1";
            PictureNames["WindBG2"] = "Photos/UI/WindBG2";
            PictureNames["Power"] = "Photos/UI/Power";
            PictureNames["Power2"] = "Photos/UI/Power2";
            PictureNames["PowerBG"] = "Photos/UI/PowerBG";
            PictureNames["power off"] = "Photos/UI/power_off";
            PictureNames["PowerBGL"] = "Photos/UI/PowerBGL";
            PictureNames["PowerBGR"] = "Photos/UI/PowerBGR";
            PictureNames["PowerStatus"] = "Photos/UI/PowerStatus";
            PictureNames["PowerStatus2"] = "Photos/UI/PowerStatus2";
            PictureNames["Player1"] = "Photos/UI/Player1";
            PictureNames["Player2"] = "Photos/UI/Player2";
            PictureNames["Computer"] = "Photos/UI/computer";
            PictureNames["ResuleList"] = "Photos/UI/ResuleList";
            PictureNames["Percent"] = "Photos/UI/Percent";
            PictureNames["Winner"] = "Photos/UI/Winner";
            PictureNames["Loser"] = "Photos/UI/Loser";
            PictureNames["MsgBox"] = "Photos/UI/MsgBox";
            PictureNames["PauseGround"] = "Photos/UI/PauseGround";
            PictureNames["BtnBack"] = "Photos/UI/BtnBack";
            PictureNames["BtnBackL"] = "Photos/UI/BtnBackL";
            PictureNames["Quit"] = "Photos/UI/BtnQuit";
            PictureNames["QuitL"] = "Photos/UI/BtnQuitL";
            PictureNames["GetFullVersion"] = "Photos/UI/BtnGetFullVersion";
            PictureNames["GetFullVersionL"] = "Photos/UI/BtnGetFullVersionL";
            PictureNames["Menu"] = "Photos/UI/BtnMenu";
            PictureNames["MenuL"] = "Photos/UI/BtnMenuL";
            PictureNames["PlayAgain"] = "Photos/UI/BtnPlayAgain";
            PictureNames["PlayAgainL"] = "Photos/UI/BtnPlayAgainL";
            PictureNames["Next"] = "Photos/UI/BtnNext";
            PictureNames["NextL"] = "Photos/UI/BtnNextL";
            PictureNames["Uploading"] = "Photos/UI/Uploading";
            PictureNames["UploadError"] = "Photos/UI/UploadError";
            PictureNames["UploadSucceed"] = "Photos/UI/UploadSucceed";
            PictureNames["VsPlayerBox"] = "Photos/UI/VsPlayerBox";
            PictureNames["SplitLine"] = "Photos/UI/SplitLine";
            PictureNames["ConformButton"] = "Photos/UI/ConformButton";
            PictureNames["ConformButtonL"] = "Photos/UI/ConformButtonL";
            PictureNames["ArrowRed"] = "Photos/UI/ArrowRed";
            PictureNames["ArrowWhite"] = "Photos/UI/ArrowWhite";
            PictureNames["TrainingBox"] = "Photos/UI/TrainingBox";
            PictureNames["TrainingWelcome"] = "Photos/UI/TrainingWelcome";
            PictureNames["TrainingCongratulation"] = "Photos/UI/TrainingCongratulation";
            PictureNames["CN1"] = "Photos/UI/CN1";
            PictureNames["CN2"] = "Photos/UI/CN2";
            

            // Registers WindDir1..WindDir8, matching the WindDirection values 1..8 that OnGUI
            // builds keys from.
            for (int i = 1; i <= 8; i++)
            {
                PictureNames["WindDir" + i] = "Photos/Wind/WindDir" + i;
            }

            // Runs only for i = 1. GetActionPicture builds keys such as "device1/action1-4-2" by
            // appending a frame number to a prefix like "action1-4-".
            for (int i = 1; i <= 1; i++)
            {
                String path = "Photos/Device" + i + "/";
                PictureNames["device" + i + "/" + "shake-0"] = path + "shake/action_00";
                PictureNames["device" + i + "/" + "action1-1-0"] = path + "action1-1/action_00";
                PictureNames["device" + i + "/" + "action1-2-0"] = path + "action1-2/action_00";
                PictureNames["device" + i + "/" + "action1-3-0"] = path + "action1-3/action_00";
                PictureNames["device" + i + "/" + "action1-4-0"] = path + "action1-4/action_00";
                PictureNames["device" + i + "/" + "action1-4-1"] = path + "action1-4/action_01";
                PictureNames["device" + i + "/" + "action1-4-2"] = path + "action1-4/action_02";
                PictureNames["device" + i + "/" + "action1-4-3"] = path + "action1-4/action_03";
                PictureNames["device" + i + "/" + "action1-4-4"] = path + "action1-4/action_04";
                PictureNames["device" + i + "/" + "action2-1-0"] = path + "action2-1/action_00";
                PictureNames["device" + i + "/" + "action2-1-1"] = path + "action2-1/action_01";
            }

            PictureNames["TrainingStep1"] = "Photos/UI/TrainingStep1";
            PictureNames["TrainingStep2"] = "Photos/UI/TrainingStep2";
            // Digit pictures 0..9 for DiamondCount, plus the diamond panel pieces.
            if (IsDiamond)
            {
                PictureNames["DiamondBG"] = "Photos/Diamond/DiamondBG";
                PictureNames["DiamondBG2"] = "Photos/Diamond/DiamondBG2";
                PictureNames["DiamondContinue"] = "Photos/Diamond/DiamondContinue";
                for (int i = 0; i <= 9; i++)
                {
                    PictureNames["DiamondCount" + i] = "Photos/Diamond/DiamondCount" + i;
                }
            }
        }

        // 尋找場景中插畫
        GameObject AminedPic1 = GameObject.Find("AminedPic1");
        GameObject AminedPic2 = GameObject.Find("AminedPic2");


        // These scene objects act as spawn markers. Their renderers are hidden, the spawned
        // prefabs copy their pose, and then they are moved 100 units down their own Y axis and
        // deactivated.
        GameObject PlayerObj1 = GameObject.Find("Player1");
        GameObject PlayerObj2 = GameObject.Find("Player2");
        // These stay null and are passed to PlayerData.Init as the transform argument.
        GameObject TransObj1 = null;
        GameObject TransObj2 = null;

        foreach (Renderer r in PlayerObj1.GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }
        foreach (Renderer r in PlayerObj2.GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }

        // Both players are spawned on layer 8, which none of the camera masks above remove.
        player1 = SetPlayerObject("P1", P1.PrefabName, PlayerObj1, 8);
        player2 = SetPlayerObject("P2", P2.PrefabName, PlayerObj2, 8);
        SetLayer(AminedPic1, 9);
        SetLayer(AminedPic2, 10);

        PlayerObj1.transform.position = PlayerObj1.transform.TransformPoint(new Vector3(0, -100, 0));
        PlayerObj2.transform.position = PlayerObj2.transform.TransformPoint(new Vector3(0, -100, 0));
        PlayerObj1.SetActiveRecursively(false);
        PlayerObj2.SetActiveRecursively(false);

        if (player1) p1 = player1.GetComponent<PlayerData>();
        if (player2) p2 = player2.GetComponent<PlayerData>();

        // Uses the spawn positions, before any movement, as the arena centre for RoundOver
        // distance tie-breaks.
        CenterPosition = (player1.transform.localPosition + player2.transform.localPosition) / 2;


        // In 1P, P2 is AI mode 2 at the chosen level and counts as already confirmed. Training
        // uses AI mode 1 at level 2. In 2P, P2 is human, with AI mode and level 0 and GameLevel
        // forced to 0.
        if (GameMode == (int)EnumGameMode.EnumGameMode_1P)
        {
            IsConformPlayer2 = true;
            p2.AIMode = 2;
            p2.AILevel = GameLevel;
        }
        else if (GameMode == (int)EnumGameMode.EnumGameMode_Training)
        {
            p2.AIMode = 1;
            p2.AILevel = 2;
        }
        else
        {
            p2.AIMode = 0;
            p2.AILevel = 0;
            GameLevel = 0;
        }
        // ArrowData.FlySpeed is static and keeps its previous value if GameLevel matches none of
        // these three levels.
        if (GameLevel == (int)EnumGameLevel.EnumGameLevel_Easy) ArrowData.FlySpeed = 1.5f;
        if (GameLevel == (int)EnumGameLevel.EnumGameLevel_Last) ArrowData.FlySpeed = 2.5f;
        if (GameLevel == (int)EnumGameLevel.EnumGameLevel_Hard) ArrowData.FlySpeed = 3.5f;
        if (p1)
        {
            // Each player is initialised with its index, its opponent, its own camera and its own
            // illustration.
            p1.Character = GlobalSetting.Characters[P1_ID] as CharacterData;
            p1.MoveParticle = GameObject.Find("PlayerMoveParticle1");
            p1.Init(1, TransObj1, player2, cam1.camera, AminedPic1);
        }
        if (p2)
        {
            p2.Character = GlobalSetting.Characters[P2_ID] as CharacterData;
            p2.MoveParticle = GameObject.Find("PlayerMoveParticle2");
            p2.Init(2, TransObj2, player1, cam2.camera, AminedPic2);
        }
        // Resets rounds and per-player state and sets IsRunThred, which the coroutine loop checks
        // right after DoStart returns.
        StartGame();

        // CameraType_Auto resolves to a layout chosen by GameMode.
        SetCameraType((int)EnumCameraType.CameraType_Auto);

        // Background music is chosen by the name of the loaded scene.
        SoundProcess.MusicPlay(Application.loadedLevelName);

    }

    void SettingQuality(int qLevel)
    {
    }

    /// <summary>
    /// 繪製UI
    /// </summary>
    void OnGUI()
    {
        // Gu and Gh are 1% of the screen width and height. Most layouts below are measured in
        // BaseSize units derived from them.
        int ScreenWidth = Screen.width;
        int ScreenHeight = Screen.height;
        
        float Gu = ScreenWidth /100f;
        float Gh = ScreenHeight/100f  ;

        // While a device process is active, the match is paused (except in training) and nothing
        // else is drawn. PauseGame toggles, so it is only called while not yet paused.
        if (DeviceProcess.ProcessType != EnumDeviceProcessType.None)
        {
            if (GameMode != (int)EnumGameMode.EnumGameMode_Training && IsGamePause == false)
            {
                PauseGame();
            }
            return;
        }
        if (!p1 || !p2) return;
        // Training draws its own screens and never reaches the match HUD below.
        if (GameMode == (int)EnumGameMode.EnumGameMode_Training)
        {
            DoTrainingGUI();
            return;
        }

        // BaseSize is Gu × 9/16, so layouts follow a 16:9 grid. Example: on a 1920-pixel-wide
        // screen Gu is 19.2 and BaseSize is 10.8.
        float BaseSize = Gu * 9 / 16;
        float CenterL = 50;   // 中心點
        int TopT = 10;      // 頂部

        // 20 × the seconds left until NextOneSecTime, clamped to 0..20. Example: 0.5 s left gives
        // 10, and the GameOver text then grows with size 20 − 10 = 10.
        float NextSecValue = (NextOneSecTime - Time.time) * 20;
        if (NextSecValue < 0) NextSecValue = 0;
        if (NextSecValue > 20) NextSecValue = 20;

        if (IsShowUI == false) return;

        if (GameStep == EnumGameStep.StartConform || GameStep == EnumGameStep.StartConform2)
        {
            if (GameFifo.UserInfo.Name != string.Empty) MAchivementUIManager.GetSingleAchievement();

            p1.TrainingTime = Time.time;
            // Blink phase in hundredths of a second modulo 50. Values above 30 show the lit
            // confirm button for the last 19 of every 50 hundredths.
            ChangePicStep = (int)(Time.time * 100) % 50;

            // 顯示中線
            GUI.DrawTexture(new Rect((Gu * CenterL) - (BaseSize * 2), 0, BaseSize * 4, Gh * 100), GetPicture("SplitLine"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect((Gu * CenterL) - (BaseSize * 19), (BaseSize * 40), BaseSize * 38, BaseSize * 23), GetText("vs"), ScaleMode.ScaleToFit);

            // 左方框 1P
            float l = (Gu * 25) - (((BaseSize * 60) / 2));
            float t = (BaseSize * 65);
            GUI.DrawTexture(new Rect(l, t - BaseSize * 2, BaseSize * 60, BaseSize * 23), GetPicture("VsPlayerBox"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(l + (BaseSize * 10), t + (BaseSize * 2), BaseSize * 40, BaseSize * 8), GetPicture("Player1"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(l + (BaseSize * 10), t + (BaseSize * 11), BaseSize * 40, BaseSize * 8), p1.Character.PictureName, ScaleMode.ScaleToFit);
            if (IsConformPlayer1 == false)
            {
                if (ChangePicStep > 30)
                {
                    GUI.DrawTexture(new Rect(l + (BaseSize * 5), t + (BaseSize * 21), BaseSize * 50, BaseSize * 5), GetPicture("ConformButtonL"), ScaleMode.ScaleToFit);
                }
                else
                {
                    GUI.DrawTexture(new Rect(l + (BaseSize * 5), t + (BaseSize * 21), BaseSize * 50, BaseSize * 5), GetPicture("ConformButton"), ScaleMode.ScaleToFit);
                }
            }

            // 右方框 2P
            if (true)
            {
                l = (Gu * 75) - (((BaseSize * 60) / 2));
                GUI.DrawTexture(new Rect(l, t - BaseSize * 2, BaseSize * 60, BaseSize * 23), GetPicture("VsPlayerBox"), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect(l + (BaseSize * 10), t + (BaseSize * 2), BaseSize * 40, BaseSize * 8), GetPicture("Player2"), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect(l + (BaseSize * 10), t + (BaseSize * 11), BaseSize * 40, BaseSize * 8), p2.Character.PictureName, ScaleMode.ScaleToFit);
                if (IsConformPlayer2 == false)
                {
                    if (ChangePicStep > 30)
                    {
                        GUI.DrawTexture(new Rect(l + (BaseSize * 5), t + (BaseSize * 21), BaseSize * 50, BaseSize * 5), GetPicture("ConformButtonL"), ScaleMode.ScaleToFit);
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(l + (BaseSize * 5), t + (BaseSize * 21), BaseSize * 50, BaseSize * 5), GetPicture("ConformButton"), ScaleMode.ScaleToFit);
                    }
                }
            }
        }
        else if (GameStep == EnumGameStep.HowToPlay)
        {
            p1.TrainingTime = Time.time;

            CenterL = Gu * 50;
            TopT = (int)(BaseSize * 0);

            // Full-height instructions. The Play button uses index 0, which ChooseButton turns
            // into GameStep None to start the match.
            GUI.DrawTexture(new Rect(CenterL - BaseSize * 90, TopT + (BaseSize * 0), BaseSize * 180, Gh * 100), GetPicture("How to Play"), ScaleMode.ScaleToFit);

            if(DrawButton(0, CenterL - BaseSize * 16, TopT + (BaseSize * 90), BaseSize * 32, BaseSize * 8, GetPicture("Button_Play"), GetPicture("Button_Play_L"))){}

            // Invisible hit area with index -1, so it never reaches ChooseButton. A click here
            // toggles only the "don't show again" setting.
            if (DrawButton(-1, CenterL + BaseSize * 45.75f, TopT + (BaseSize * 84.5f), BaseSize * 36f, BaseSize * 18f))
            {
                IsShowHowtoPlay = !IsShowHowtoPlay;
                Debug.Log("IsShowHowtoPlay=" + IsShowHowtoPlay);
            }

            // The check mark is drawn while the instructions are switched off.
            if (!IsShowHowtoPlay)
            {
                GUI.DrawTexture(new Rect(CenterL + BaseSize * 50, TopT + (BaseSize * 87), BaseSize * 6f, BaseSize * 10f), GetPicture("check the number"), ScaleMode.ScaleToFit);
            }
        }
        else if (GameStep == EnumGameStep.Ready)
        {
            p1.TrainingTime = Time.time;
            CenterL = Gu * 50;
            TopT = (int)(BaseSize * 0);
            // Only the 2P split screen needs the centre divider.
            if (GameMode == (int)EnumGameMode.EnumGameMode_2P)
            {
                GUI.DrawTexture(new Rect(CenterL - (BaseSize * 2), TopT + (BaseSize * 0), BaseSize * 4, Gh * 100), GetPicture("SplitLine"), ScaleMode.ScaleToFit);
            }
            float l = CenterL - ((BaseSize * 90) / 2);
            float T = (Gh * 50) - ((BaseSize * 40) / 2);
            GUI.DrawTexture(new Rect(l, T - (BaseSize * 9), BaseSize * 90, BaseSize * 40), GetPicture("RoundBG"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(l + (BaseSize * 20), T + (BaseSize * 5), BaseSize * 50, BaseSize * 10), GetText("Round" + GameRound), ScaleMode.ScaleToFit);
        }
        else if (GameStep == EnumGameStep.NextRound)
        {
            p1.TrainingTime = Time.time;
        }
        else if (GameStep == EnumGameStep.GameOver)
        {
            float size = 20 - NextSecValue;
            GUI.DrawTexture(new Rect((Gu * 50) - ((BaseSize * 5 + BaseSize * size * 2) / 2), (Gh * 40) - (BaseSize * size), BaseSize * 5 + BaseSize * size * 2, BaseSize * 1 + BaseSize * size * 0.5f), GetText(GameResultString), ScaleMode.ScaleToFit);
        }
        else if (GameStep == EnumGameStep.ShowResule)
        {
            Debug.Log("End");
            p1.TrainingTime = Time.time;
        }
        else if (GameStep == EnumGameStep.Fighting && IsCameraPlay == false)
        {
            // GameTime is shown as minutes, tens of seconds and seconds. Example: 90 gives 1, 3
            // and 0, drawn as 1:30.
            int SecTens = (GameTime % 60) / 10;
            int SecOnes = GameTime % 10;
            float t1 = BaseSize * 2;
            if (GameMode == (int)EnumGameMode.EnumGameMode_2P)
            {
                GUI.DrawTexture(new Rect((Gu * 50) - (BaseSize * 2), t1 + (BaseSize * 12), BaseSize * 4, Gh * 100), GetPicture("SplitLine"), ScaleMode.ScaleToFit);
            }
            CenterL = Gu * 50;
            
            // In the last 15 seconds the digits switch to the "R" texture set. Each digit grows
            // from zero to four times its size over every second, since tsx = 4 − 4 × (time left
            // to the next tick).
            if (GameTime <= 15)
            {
                float tsx = (NextOneSecTime - Time.time) * 4;
                tsx = 4 - tsx;
                GUI.DrawTexture(new Rect((CenterL) - (BaseSize * 5.0f * tsx), t1 + (BaseSize * 8), BaseSize * 3 * tsx, BaseSize * 4 * tsx), GetText("R" + GameTime / 60), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect((CenterL) - (BaseSize * 2.2f * tsx), t1 + (BaseSize * 8), BaseSize * 3 * tsx, BaseSize * 4 * tsx), GetText("RMaoHao"), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect((CenterL) - (BaseSize * 0.0f * tsx), t1 + (BaseSize * 8), BaseSize * 3 * tsx, BaseSize * 4 * tsx), GetText("R" + SecTens), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect((CenterL) + (BaseSize * 3.0f * tsx), t1 + (BaseSize * 8), BaseSize * 3 * tsx, BaseSize * 4 * tsx), GetText("R" + SecOnes), ScaleMode.ScaleToFit);
            }
            else
            {
                GUI.DrawTexture(new Rect((CenterL) - (BaseSize * 5), t1 + (BaseSize * 8), BaseSize * 3, BaseSize * 4), GetText((GameTime / 60)), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect((CenterL) - (BaseSize * 2.2f), t1 + (BaseSize * 8), BaseSize * 3, BaseSize * 4), GetText("MaoHao"), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect((CenterL) - (BaseSize * 0.0f), t1 + (BaseSize * 8), BaseSize * 3, BaseSize * 4), GetText(SecTens), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect((CenterL) + (BaseSize * 3.0f), t1 + (BaseSize * 8), BaseSize * 3, BaseSize * 4), GetText(SecOnes), ScaleMode.ScaleToFit);
            }
            GUI.DrawTexture(new Rect((CenterL) - (BaseSize * 20), t1 - (BaseSize * 1), BaseSize * 40, BaseSize * 10.5f), GetPicture("RoundBG"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect((CenterL) - (BaseSize * 12), t1 + (BaseSize * 1), BaseSize * 24, BaseSize * 6), GetText("Round" + GameRound), ScaleMode.ScaleToFit);

            // 風向表現
            float Step = 0;
            CenterL = (Gu * 50) - (BaseSize * 35);
            GUI.DrawTexture(new Rect(CenterL, t1 + (BaseSize * 1.5f), BaseSize * 20, BaseSize * 6), GetPicture("WindBG1"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(CenterL + (BaseSize * 4), t1 + (BaseSize * 3), BaseSize * 6, BaseSize * 4), GetText(WindSpeed + "m"), ScaleMode.ScaleToFit);
            if (WindSpeed >= 0 && p1.WindDirection >= 0)
            {
                // Step runs at 1.5 per second. Below 3 it wraps through 0..1, so the arrow grows
                // three times in the first 2 s. After that, Step − 2 moves it into its slot, where
                // it rests from about 2.67 s.
                Step = (Time.time - WindChangePicTime) * 1.5f;
                if (Step < 3)
                    Step = Step % 1;
                else
                    Step -= 2;
                DrawMovePicture(CenterL + (BaseSize * 14), t1 + (BaseSize * 4), BaseSize * 18, BaseSize * 18, CenterL + (BaseSize * 10), t1 + (BaseSize * 1.5f), BaseSize * 6, BaseSize * 6, Step, GetPicture("WindDir" + p1.WindDirection));
            }
            // P2's wind panel exists only in 2P mode. Otherwise that space holds the touch
            // controls.
            if (GameMode == (int)EnumGameMode.EnumGameMode_2P)
            {
                CenterL = (Gu * 50) + (BaseSize * 14);
                GUI.DrawTexture(new Rect(CenterL, t1 + (BaseSize * 1.5f), BaseSize * 20, BaseSize * 6), GetPicture("WindBG1"), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect(CenterL + (BaseSize * 4), t1 + (BaseSize * 3), BaseSize * 6, BaseSize * 4), GetText(WindSpeed + "m"), ScaleMode.ScaleToFit);
                if (WindSpeed >= 0 && p2.WindDirection >= 0)
                {
                    Step = (Time.time - WindChangePicTime) * 1.5f;
                    if (Step < 3)
                        Step = Step % 1;
                    else
                        Step -= 2;
                    DrawMovePicture(CenterL + (BaseSize * 14), t1 + (BaseSize * 4), BaseSize * 18, BaseSize * 18, CenterL + (BaseSize * 10), t1 + (BaseSize * 1.5f), BaseSize * 6, BaseSize * 6, Step, GetPicture("WindDir" + p2.WindDirection));
                }
            }
            else
            {
                DrawTouchButton();
            }
            // 雙方狀況

            // P1
            CenterL = (Gu * 50) - (BaseSize * 93);
            GUI.DrawTexture(new Rect(CenterL, t1 - BaseSize * 6.5f, BaseSize * 30, BaseSize * 30), GetPicture("PlayerBG"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(CenterL + (BaseSize * 8), t1 + (BaseSize * 3), BaseSize * 14, BaseSize * 14), p1.Character.Picture, ScaleMode.ScaleToFit);

            // P2
            CenterL = (Gu * 50) + (BaseSize * 61.5f);
            GUI.DrawTexture(new Rect(CenterL, t1 - BaseSize * 6.5f, BaseSize * 30, BaseSize * 30), GetPicture("PlayerBG"), ScaleMode.ScaleToFit);
            // P2's portrait uses the character's second picture.
            GUI.DrawTexture(new Rect(CenterL + (BaseSize * 8), t1 + (BaseSize * 3), BaseSize * 14, BaseSize * 14), p2.Character.Picture2, ScaleMode.ScaleToFit);

            // 勝利星星
            for (int i = 0; i < 2; i++)
            {
                CenterL = (Gu * 50) - (BaseSize * 62);
                if (i < p1.WinCount)
                {
                    GUI.DrawTexture(new Rect(CenterL + (i * BaseSize * 7), t1 + (BaseSize * 9), BaseSize * 8, BaseSize * 8), GetPicture("Star"), ScaleMode.ScaleToFit);
                }
                else
                {
                    GUI.DrawTexture(new Rect(CenterL + (i * BaseSize * 7), t1 + (BaseSize * 9), BaseSize * 8, BaseSize * 8), GetPicture("StarBG"), ScaleMode.ScaleToFit);
                }

                CenterL = (Gu * 50) + (BaseSize * 51);
                if (i < p2.WinCount)
                {
                    GUI.DrawTexture(new Rect(CenterL - (i * BaseSize * 7), t1 + (BaseSize * 9), BaseSize * 8, BaseSize * 8), GetPicture("Star"), ScaleMode.ScaleToFit);
                }
                else
                {
                    GUI.DrawTexture(new Rect(CenterL - (i * BaseSize * 7), t1 + (BaseSize * 9), BaseSize * 8, BaseSize * 8), GetPicture("StarBG"), ScaleMode.ScaleToFit);
                }
            }

            // 印出Player的Bar
            int Blink = (int)(Time.time * 100) % 50;
            // The 1.0f factor makes the ratio a floating-point division even if both fields are
            // integers.
            float per = 1.0f * p1.NowSP / p1.MaxSP;
            string bpng = "Power";
            string spng = "PowerStatus";
            // Below the SP one attack costs, the bar and the status icon switch to their warning
            // textures.
            if (p1.NowSP < PlayerData.AttackConsumeSP)
            {
                bpng = "Power2";
                spng = "PowerStatus2";
            }
            // CenterL is assigned inside the argument list, so the icon and frame on the next
            // lines are placed relative to the bar's left edge.
            DrawBar(1, CenterL = (Gu * 50) - (BaseSize * 66.5f), t1 + (BaseSize * 1.8f), BaseSize * 31.5f, BaseSize * 7.5f, GetPicture(bpng), GetPicture("PowerBG"), per);
            GUI.DrawTexture(new Rect(CenterL - (BaseSize * 4), t1 + (BaseSize * 2.5f), BaseSize * 10, BaseSize * 10), GetPicture(spng), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(CenterL - (BaseSize * 3.5f), t1 + (BaseSize * 3), BaseSize * 35, BaseSize * 9), GetPicture("PowerBGL"), ScaleMode.ScaleToFit);

            if (Blink < 25 && p1.NowSP < PlayerData.AttackConsumeSP)
            {

                GUI.DrawTexture(new Rect(CenterL + (BaseSize * 12.5f), t1 + (BaseSize * 1.5f), BaseSize * 15, BaseSize * 7.5f), GetPicture("power off"), ScaleMode.ScaleToFit);
            }

            // 印出Player的Bar
            per = 1.0f * p2.NowSP / p2.MaxSP;
            bpng = "Power";
            spng = "PowerStatus";
            if (p2.NowSP < PlayerData.AttackConsumeSP)
            {
                bpng = "Power2";
                spng = "PowerStatus2";
            }
            // Style 2 fills P2's bar from the right-hand side.
            DrawBar(2, CenterL = (Gu * 50) + (BaseSize * 32.5f), t1 + (BaseSize * 1.8f), BaseSize * 31.5f, BaseSize * 7.5f, GetPicture(bpng), GetPicture("PowerBG"), per);
            GUI.DrawTexture(new Rect(CenterL + (BaseSize * 26), t1 + (BaseSize * 2.5f), BaseSize * 10, BaseSize * 10), GetPicture(spng), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(CenterL + (BaseSize * 0.5f), t1 + (BaseSize * 3), BaseSize * 35, BaseSize * 9), GetPicture("PowerBGR"), ScaleMode.ScaleToFit);
            if (Blink < 25 && p2.NowSP < PlayerData.AttackConsumeSP)
            {
                // 顯示體力不足
                GUI.DrawTexture(new Rect(CenterL + (BaseSize * 6.5f), t1 + (BaseSize * 1.5f), BaseSize * 15, BaseSize * 7.5f), GetPicture("power off"), ScaleMode.ScaleToFit);
            }
            // Without touch controls, the teaching hints react to shake states and to 10 seconds
            // without activity, measured from p1.TrainingTime.
            if (!IsTouchMode)
            {
                // 檢查狀況
                if (p1.NowStatusType == (int)EnumPlayerStatus.PS_Shake || p2.NowStatusType == (int)EnumPlayerStatus.PS_Shake || p1.NowStatusType == (int)EnumPlayerStatus.PS_AIShake || p2.NowStatusType == (int)EnumPlayerStatus.PS_AIShake)
                {
                    if (IsGamePause == false)
                    {
                        if (p1.NowStatusType == (int)EnumPlayerStatus.PS_Shake || p1.NowStatusType == (int)EnumPlayerStatus.PS_AIShake)
                        {
                            if (GameMode == (int)EnumGameMode.EnumGameMode_1P) MTeachProcess.Instance().ShowShakeWrite2(); else MTeachProcess.Instance().ShowShakeWrite3();
                        }
                        if (p2.NowStatusType == (int)EnumPlayerStatus.PS_Shake || p2.NowStatusType == (int)EnumPlayerStatus.PS_AIShake)
                        {
                            if (GameMode == (int)EnumGameMode.EnumGameMode_2P) MTeachProcess.Instance().ShowShakeWrite2();
                        }
                    }
                }
                else if (GameMode == (int)EnumGameMode.EnumGameMode_1P && Time.time > (p1.TrainingTime + 10))
                {
                    if (IsGamePause == false)
                    {
                        MTeachProcess.Instance().ShowLittleWrite();
                    }
                }
                else if (GameMode == (int)EnumGameMode.EnumGameMode_1P && Time.time < (p1.TrainingTime + 10))
                {
                    MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide);
                }
            }

            // Removes a shake hint once the player it was shown for is no longer shaking.
            if (GameMode == (int)EnumGameMode.EnumGameMode_2P && p2.NowStatusType != (int)EnumPlayerStatus.PS_Shake && p2.NowStatusType != (int)EnumPlayerStatus.PS_AIShake && MTeachProcess.Instance().mShakeAniGO1 != null)
            {
                Debug.Log("738關閉2P小白人 " + p2.NowStatusType);
                MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide2);
            }

            if (GameMode == (int)EnumGameMode.EnumGameMode_2P && p1.NowStatusType != (int)EnumPlayerStatus.PS_Shake && p1.NowStatusType != (int)EnumPlayerStatus.PS_AIShake && MTeachProcess.Instance().mShakeAniGO2 != null)
            {
                Debug.Log("743關閉1P小白人" + p1.NowStatusType);
                MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide3);
            }

            if (GameMode == (int)EnumGameMode.EnumGameMode_1P && p1.NowStatusType != (int)EnumPlayerStatus.PS_Shake && p1.NowStatusType != (int)EnumPlayerStatus.PS_AIShake && MTeachProcess.Instance().mShakeAniGO1 != null)
            {
                MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide2);
            }
        }
        // Pause overlay. Back (index 0) resumes through ChooseButton and PauseGame, and Menu
        // (index 1) quits through QuitGame.
        if (IsGamePause == true)
        {
            Debug.Log("IsGamePause=" + IsGamePause);
            float x = (Gu * 50) - (((BaseSize * 80)) / 2);
            float y = (Gh * 50) - (((BaseSize * 80)) / 2);

            GUI.DrawTexture(new Rect(x, y + BaseSize * 5, BaseSize * 80, BaseSize * 80), GetPicture("PauseGround"), ScaleMode.ScaleToFit);

            if (DrawButton(0, x + (BaseSize * 9), y + (BaseSize * 44), (BaseSize * 32), (BaseSize * 8),GetPicture("BtnBack"),GetPicture("BtnBackL"))) { }

            if (DrawButton(1, x + (BaseSize * 40), y + (BaseSize * 44), (BaseSize * 32), (BaseSize * 8),GetPicture("Menu"),GetPicture("MenuL"))) { }

            GlobalSetting.ShowMouse();
        }
        else if (IsGameOver == true)
        {
            float x = (Gu * 50) + BaseSize * 8;
            float y = (Gh * 50) - (BaseSize * 50);

            int p1per = 0;
            int p2per = 0;
            // Hit rate as a whole percentage, left at 0 when nothing was fired. Example: 7 hits
            // from 20 shots gives 35.
            if (p1.TotalAttackCount > 0) p1per = (100 * p1.TotalPunchCount) / p1.TotalAttackCount;
            if (p2.TotalAttackCount > 0) p2per = (100 * p2.TotalPunchCount) / p2.TotalAttackCount;

            GUI.DrawTexture(new Rect((Gu * 50) - (BaseSize * 40), y + (BaseSize * 10.8f), BaseSize * 78, BaseSize * 78), GetPicture("ResuleList"), ScaleMode.ScaleToFit);

            GUI.DrawTexture(new Rect((Gu * 50) - BaseSize * 27, y + (BaseSize * 28), BaseSize * 18, BaseSize * 18), p1.Character.Picture, ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect((Gu * 50) - BaseSize * 27, y + (BaseSize * 56.5f), BaseSize * 18, BaseSize * 18), p2.Character.Picture, ScaleMode.ScaleToFit);

            // Digits are drawn with textures prefixed "A" for P1's rows and "B" for P2's rows.
            DrawNumberText("A", "" + p1.WinCount, x, y + (BaseSize * 26.5f), (BaseSize * 4), (BaseSize * 5)); // 獲生勝
            DrawNumberText("A", "" + p1.TotalAttackCount, x, y + (BaseSize * 31f), (BaseSize * 4), (BaseSize * 5)); // 總發數
            DrawNumberText("A", "" + p1.TotalPunchCount, x, y + (BaseSize * 35.4f), (BaseSize * 4), (BaseSize * 5)); // 命中數
            DrawNumberText("A", "" + p1per, x, y + (BaseSize * 39.8f), (BaseSize * 4), (BaseSize * 5)); // 命中數

            DrawNumberText("B", "" + p2.WinCount, x, y + (BaseSize * 55), (BaseSize * 4), (BaseSize * 5)); // 獲生勝
            DrawNumberText("B", "" + p2.TotalAttackCount, x, y + (BaseSize * 59.6f), (BaseSize * 4), (BaseSize * 5)); // 總發數
            DrawNumberText("B", "" + p2.TotalPunchCount, x, y + (BaseSize * 64), (BaseSize * 4), (BaseSize * 5)); // 命中數
            DrawNumberText("B", "" + p2per, x, y + (BaseSize * 68.5f), (BaseSize * 4), (BaseSize * 5)); // 命中數
            GUI.DrawTexture(new Rect(Gu * 50 * 0.971189934518f - BaseSize * 20, y + (BaseSize * 22.11129f),
                                                            BaseSize * 9.002207f, BaseSize * 5.523406f),
                                                          GetPicture("CN1"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(Gu * 50 * 0.971189934518f - BaseSize * 20, y + (BaseSize * 50.32659f),
                                                            BaseSize * 9.002207f, BaseSize * 5.523406f),
                                                          GetPicture("CN2"), ScaleMode.ScaleToFit);

            if (WinPlayer == (int)EnumGamePlayerResult.EnumGamePlayerResult_P1)
            {
                GUI.DrawTexture(new Rect((Gu * 50) + BaseSize * 13, y + (BaseSize * 33), BaseSize * 20, BaseSize * 5),
                                                                  GetPicture("Winner"), ScaleMode.ScaleToFit);
            }
            else if (WinPlayer == (int)EnumGamePlayerResult.EnumGamePlayerResult_P2)
            {
                GUI.DrawTexture(new Rect((Gu * 50) + BaseSize * 13, y + (BaseSize * 61.5f), BaseSize * 20, BaseSize * 5),
                                                                  GetPicture("Winner"), ScaleMode.ScaleToFit);
            }
            if (UploadScore.UploadResule == enumUploadResule.Uploading)
            {
                GUI.DrawTexture(new Rect((Gu * 50) - BaseSize * 20, y + (BaseSize * 44), BaseSize * 40, BaseSize * 10), GetPicture("Uploading"), ScaleMode.ScaleToFit);
            }
            else if (UploadScore.UploadResule == enumUploadResule.Succeed)
            {
                GUI.DrawTexture(new Rect((Gu * 50) - BaseSize * 20, y + (BaseSize * 44), BaseSize * 40, BaseSize * 10), GetPicture("UploadSucceed"), ScaleMode.ScaleToFit);
            }
            else if (UploadScore.UploadResule == enumUploadResule.NetworkError)
            {
                GUI.DrawTexture(new Rect((Gu * 50) - BaseSize * 20, y + (BaseSize * 44), BaseSize * 40, BaseSize * 10), GetPicture("UploadError"), ScaleMode.ScaleToFit);
            }
            y += BaseSize * 76;

            // Play again sends the match back to GameStep None, and Update's None branch then
            // clears IsGameOver.
            if (DrawButton(0, (Gu * 50) - (BaseSize * 30), y, BaseSize * 32, BaseSize * 8,GetPicture("PlayAgain"),GetPicture("PlayAgainL"))) 
            {
                StartGame();
                SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
            }

            if (DrawButton(1, (Gu * 50) - (BaseSize * 1), y, BaseSize * 32, BaseSize * 8,GetPicture("Menu"),GetPicture("MenuL"))) 
            {
                QuitGame();
            }

            GlobalSetting.ShowMouse();
        }
        else if (IsGameDiamond == true)
        {
            float x = (Gu * 50) - ((BaseSize * 80) / 2);
            float y = (Gh * 50) - ((BaseSize * 60) / 2);

            // Blink phase in hundredths modulo 100. The continue prompt shows during the first
            // half of each second.
            int Blink = (int)(Time.time * 100) % 100;
            if (Blink < 50) GUI.DrawTexture(new Rect(x + (BaseSize * 14.4f), y + (BaseSize * 43), BaseSize * 51.2f, BaseSize * 6.4f), GetPicture("DiamondContinue"), ScaleMode.ScaleToFit);

            if (DiamondCount < 10)
            {
                GUI.DrawTexture(new Rect(x + (BaseSize * 48), y + (BaseSize * 7), BaseSize * 15, BaseSize * 15), GetPicture("DiamondCount" + DiamondCount), ScaleMode.ScaleToFit);
                
            }
            else
            {
                // Counts of 10 or more are split into two digit pictures. Example: 23 gives
                // DiamondCount2 and DiamondCount3.
                int DiamondTens = DiamondCount / 10;
                int DiamondOnes = DiamondCount % 10;
                GUI.DrawTexture(new Rect(x + (BaseSize * 45), y + (BaseSize * 7), BaseSize * 15, BaseSize * 15), GetPicture("DiamondCount" + DiamondTens), ScaleMode.ScaleToFit);
                GUI.DrawTexture(new Rect(x + (BaseSize * 60), y + (BaseSize * 7), BaseSize * 15, BaseSize * 15), GetPicture("DiamondCount" + DiamondOnes), ScaleMode.ScaleToFit);
            }

            GlobalSetting.ShowMouse();
        }

        // 顯示UI
        float UIX = Gu * 50;
        if (UIString1 != string.Empty) GUI.DrawTexture(new Rect(UIX + (BaseSize * UIPostion1.x), (BaseSize * UIPostion1.y), (BaseSize * UIPostion1.z), (BaseSize * UIPostion1.w)), GetPicture(UIString1), ScaleMode.ScaleToFit);
        if (UIString2 != string.Empty) GUI.DrawTexture(new Rect(UIX + (BaseSize * UIPostion2.x), (BaseSize * UIPostion2.y), (BaseSize * UIPostion2.z), (BaseSize * UIPostion2.w)), GetPicture(UIString2), ScaleMode.ScaleToFit);

    }

    /// <summary>
    /// Runs DoStart once, then calls CheckFIFO on each pass while IsRunThred stays true. That flag
    /// has already been set by StartGame within DoStart.
    /// </summary>
    IEnumerator CheckFIFOThred()
    {
        DoStart();// 初始化
        Loading.CloseLoading();
        while (IsRunThred)
        {

            if (!IsRunCheckFIFO)
            {
                IsRunCheckFIFO = true;
                CheckFIFO();
                IsRunCheckFIFO = false;
            }

            yield return 0.05f;
        }
    }

    /// <summary>
    /// 調整參數
    /// </summary>
    void Update()
    {
        // Order matters here. A device process or a pause stops everything, including training,
        // before the training dispatch.
        if (DeviceProcess.ProcessType != EnumDeviceProcessType.None) return;
        if (!p1 || !p2) return;
        if (IsGamePause == true) return;
        else if (GameMode == (int)EnumGameMode.EnumGameMode_Training)
        {
            DoTraining();
            return;
        }
        //判斷是不是要執行監聽	
        if (!IsRunCheckFIFO)
        {
            IsRunCheckFIFO = true;
            CheckFIFO();
            IsRunCheckFIFO = false;
        }

        // Start of a match. Resets the per-match flags, puts both devices into the preparing scene
        // and plays the opening camera, whose end time StartCamera stores in NextStepTime.
        if (GameStep == EnumGameStep.None)
        {
            if (IsCameraPlay == true) StopCamera();
            GameStep = EnumGameStep.Start;

            if (GameFifo.UserInfo.Name != string.Empty) MAchivementUIManager.GetSingleAchievement();

            ViewOpeningCount = 0;

            DiamondResult = string.Empty;
            DiamondCount = 0;



            IsGameOver = false;
            IsGameDiamond = false;
            
            IsConformPlayer1 = false;
            IsConformPlayer2 = false;
            IsOldConformPlayer1 = false;
            IsOldConformPlayer2 = false;
            GameFifo.SetFifoScene(1, (int)EnumTypeScene.PreparingBox);
            GameFifo.SetFifoScene(2, (int)EnumTypeScene.PreparingBox);
            StartCamera(Sence.SenceCamAim, 3f);

        }
        else if (GameStep == EnumGameStep.HowToPlay)
        {

        }
        else if (GameStep == EnumGameStep.Start)
        {
            // A touch click, or any confirmation, ends the opening early. Otherwise this step
            // waits until NextStepTime.
            if (IsTouchMode && Input.GetMouseButtonDown(0))
            {
                IsConformPlayer1 = true;
            }
            if (IsConformPlayer1 == false && IsConformPlayer2 == false && Time.time < NextStepTime) return;
            // Counted only when the wait ran to its end.
            if (Time.time >= NextStepTime)
            {
                ViewOpeningCount++;
            }
            if (IsCameraPlay == true) StopCamera();
            Time.timeScale = 1;
            IsGameOver = false;
            // Round numbers stop at MaxGameRound, so tie-break rounds after the last one keep that
            // number.
            GameRound++;
            if (GameRound >= MaxGameRound) GameRound = MaxGameRound;
            GameTime = MaxRoundTime;
            RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_None;
            p1.ContinueGame();
            p2.ContinueGame();
            // Only the first round goes through the confirm screens. P1's flag is cleared again
            // here, so skipping the opening does not also skip the confirmation, and outside 2P
            // mode P2 is pre-confirmed.
            if (GameRound == 1)
            {
                IsConformPlayer1 = false;
                if (GameMode != (int)EnumGameMode.EnumGameMode_2P)
                {
                    IsConformPlayer2 = true;
                }
                if (GameMode != (int)EnumGameMode.EnumGameMode_2P)
                {
                    IsOldConformPlayer2 = true;
                }
                SetCameraType((int)EnumCameraType.Camera50Percent);
                GameFifo.SetFifoScene(1, (int)EnumTypeScene.PreparingBox);
                GameFifo.SetFifoScene(2, (int)EnumTypeScene.PreparingBox);
                GameStep = EnumGameStep.StartConform;
            }
            else
            {
                // Later rounds go straight to the round banner.
                SoundProcess.SoundPlay((int)ESoundFile.voice, "Round" + GameRound);
                GameStep = EnumGameStep.Ready;
                GameWaitTime = 1;
                NextOneSecTime = Time.time + 1;
                SetCameraType((int)EnumCameraType.CameraType_Auto);
            }
        }
        else if (GameStep == EnumGameStep.StartConform)
        {
            if (IsTouchMode && Input.GetMouseButtonDown(0))
            {
                IsConformPlayer1 = true;
            }
            // Keeps both player cameras on the arrow-creation view while the confirm screen is
            // shown.
            p1.MoveCamera((int)EnumMoveCameraType.CameraType_CreateArrow);
            p2.MoveCamera((int)EnumMoveCameraType.CameraType_CreateArrow);
            if (IsConformPlayer1 == true && IsOldConformPlayer1 == false)
            {
                IsOldConformPlayer1 = true;
                SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuPlayerConform");
            }
            if (IsConformPlayer2 == true && IsOldConformPlayer2 == false)
            {
                IsOldConformPlayer2 = true;
                SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuPlayerConform");
            }
            // Both sides must confirm. After that, one more second passes in StartConform2 before
            // the round banner.
            if (IsConformPlayer1 == true && IsConformPlayer2 == true)
            {
                GameStep = EnumGameStep.StartConform2;
                NextOneSecTime = Time.time + 1;
            }
        }
        else if (GameStep == EnumGameStep.StartConform2)
        {
            p1.MoveCamera((int)EnumMoveCameraType.CameraType_CreateArrow);
            p2.MoveCamera((int)EnumMoveCameraType.CameraType_CreateArrow);
            if (Time.time > NextOneSecTime)
            {
                SoundProcess.SoundPlay((int)ESoundFile.voice, "Round" + GameRound);
                GameStep = EnumGameStep.Ready;
                GameWaitTime = 1;
                NextOneSecTime = Time.time + 1;
                SetCameraType((int)EnumCameraType.CameraType_Auto);
                // In 1P mode with score upload on, the start of the match is reported once, after
                // the first confirmation.
                if (IsSendScore && GameMode == (int)EnumGameMode.EnumGameMode_1P)
                {
                    StartCoroutine(UploadScore.GameStart());
                }
            }
        }
        else if (GameStep == EnumGameStep.Ready)
        {
            p1.MoveCamera((int)EnumMoveCameraType.CameraType_CaptureBow);
            p2.MoveCamera((int)EnumMoveCameraType.CameraType_CaptureBow);
            // GameWaitTime starts at 1. Ticks one second apart take it to 0 ("Ready,Go"), then -1,
            // then -2, which starts the fight about 3 s after the banner appeared.
            if (Time.time > NextOneSecTime)
            {
                GameWaitTime--;
                NextOneSecTime = Time.time + 1;
                if (GameWaitTime == 0)
                {
                    SoundProcess.SoundPlay((int)ESoundFile.voice, "Ready,Go");
                }
                else if (GameWaitTime < -1)
                {
                    GameFifo.SetFifoScene(1, (int)EnumTypeScene.Start);
                    GameFifo.SetFifoScene(2, (int)EnumTypeScene.Start);
                    // Devices switch to play mode and queued messages are dropped, so input sent
                    // before Go is lost. The first wind is then forced.
                    GameFifo.ClearFifoData();
                    ChangeWindDirection(true);
                    NextOneSecTime = Time.time + 1;
                    GameStep = EnumGameStep.Fighting;
                }
            }
        }
        else if (GameStep == EnumGameStep.Fighting)
        {
            // Between forced changes, the wind changes only once its timer has passed.
            ChangeWindDirection(false);
            if (Time.time > NextOneSecTime)
            {
                GameTime--;
                NextOneSecTime = Time.time + 1;
                // When time runs out the round ends without slow motion. GameWaitTime still holds
                // the Ready leftover of -2, so OutBound ends at its first tick.
                if (GameTime < 0) GameStep = EnumGameStep.OutBound;
            }
            bool Out1 = p1.CheckOutBound();
            bool Out2 = p2.CheckOutBound();
            if (Out1 == true || Out2 == true)
            {
                // Time.time follows the time scale, so at 0.2 the first half-second tick takes 2.5
                // real seconds. After that the scale is 1 again, and the three ticks take about
                // 3.5 s in total.
                Time.timeScale = 0.2f;
                p1.Aim.StopAim();
                p2.Aim.StopAim();
                GameWaitTime = 3;
                NextOneSecTime = Time.time + 0.5f;
                GameStep = EnumGameStep.OutBound;
                // When both players are out at once, the camera shows P1.
                if (Out1 == true)
                {
                    SetCameraType((int)EnumCameraType.CameraType_P1Short1);
                }
                else if (Out2 == true)
                {
                    SetCameraType((int)EnumCameraType.CameraType_P2Short1);
                }
            }
        }
        else if (GameStep == EnumGameStep.OutBound)
        {
            if (p1.IsOutBound == true) p1.MoveCamera((int)EnumMoveCameraType.CameraType_PlayerCam);
            if (p2.IsOutBound == true) p2.MoveCamera((int)EnumMoveCameraType.CameraType_PlayerCam);
            if (Time.time > NextOneSecTime)
            {
                Time.timeScale = 1f;
                GameWaitTime--;
                NextOneSecTime = Time.time + 0.5f;
                if (GameWaitTime <= 0)
                {
                    GameStep = EnumGameStep.RoundOver;
                }
            }
        }

        else if (GameStep == EnumGameStep.RoundOver)
        {
            // Tie-breaks in order: the only player out loses, then the player with more
            // OutBoundCount loses, then the one farther from the centre loses, then more
            // PunchCount wins, then more AttackCount loses. If all are equal, nobody gets a win.
            float distanceP1 = Vector3.Distance(CenterPosition, player1.transform.localPosition);
            float distanceP2 = Vector3.Distance(CenterPosition, player2.transform.localPosition);
            RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_None;
            if (p1.IsOutBound == true && p2.IsOutBound == false)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P2;
            }
            else if (p2.IsOutBound == true && p1.IsOutBound == false)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P1;
            }
            else if (p1.OutBoundCount > p2.OutBoundCount)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P2;
            }
            else if (p1.OutBoundCount < p2.OutBoundCount)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P1;
            }
            else if (distanceP1 > distanceP2)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P2;
            }
            else if (distanceP1 < distanceP2)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P1;
            }
            else if (p1.PunchCount > p2.PunchCount)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P1;
            }
            else if (p1.PunchCount < p2.PunchCount)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P2;
            }
            else if (p1.AttackCount > p2.AttackCount)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P2;
            }
            else if (p1.AttackCount < p2.AttackCount)
            {
                RoundResult = (int)EnumGameRoundResult.EnumGameRoundResult_P1;
            }
            p1.Aim.StopAim();
            p2.Aim.StopAim();

            // A round without a result adds no win and leaves GameResultString unchanged.
            if (RoundResult == (int)EnumGameRoundResult.EnumGameRoundResult_P1)
            {
                if (GameMode == (int)EnumGameMode.EnumGameMode_1P)
                    GameResultString = "You Win";
                else
                    GameResultString = "1P Win";
                p1.WinCount++;
                p1.setStatusAction("Win");
                SetCameraType((int)EnumCameraType.CameraType_P1Short1);
            }
            else if (RoundResult == (int)EnumGameRoundResult.EnumGameRoundResult_P2)
            {
                if (GameMode == (int)EnumGameMode.EnumGameMode_1P)
                    GameResultString = "You Lose";
                else
                    GameResultString = "2P Win";
                p2.WinCount++;
                p2.setStatusAction("Win");
                SetCameraType((int)EnumCameraType.CameraType_P2Short1);
            }

            // Holds the winner's camera for one second before the voice line.
            GameStep = EnumGameStep.RoundOverAfter;
            NextStepTime = Time.time + 1;
        }
        else if (GameStep == EnumGameStep.RoundOverAfter)
        {
            if (Time.time < NextStepTime) return;
            if (RoundResult == (int)EnumGameRoundResult.EnumGameRoundResult_P1)
            {
                SoundProcess.SoundPlay((int)ESoundFile.voice, "YouWin");
            }
            else if (RoundResult == (int)EnumGameRoundResult.EnumGameRoundResult_P2)
            {
                // In 2P mode a P2 win is still announced as a win, because both sides are human.
                if (GameMode == (int)EnumGameMode.EnumGameMode_2P)
                {
                    SoundProcess.SoundPlay((int)ESoundFile.voice, "YouWin");
                }
                else
                {
                    SoundProcess.SoundPlay((int)ESoundFile.voice, "YouLoss");
                }
            }
            // Shows the winning player for 3 s before deciding whether the match continues.
            GameStep = EnumGameStep.NextRound;
            NextStepTime = Time.time + 3;
        }
        else if (GameStep == EnumGameStep.NextRound)
        {
            if (RoundResult == (int)EnumGameRoundResult.EnumGameRoundResult_P2)
            {
                p2.MoveCamera((int)EnumMoveCameraType.CameraType_OtherCam);
            }
            else
            {
                p1.MoveCamera((int)EnumMoveCameraType.CameraType_OtherCam);
            }

            if (Time.time < NextStepTime) return;
            // The match ends when the last round has been reached with unequal wins, or when a
            // player reaches MaxWinCount. Example: wins at 1–1 after a drawn third round send play
            // back to Start until someone wins.
            if (GameRound >= MaxGameRound && p1.WinCount != p2.WinCount)
            {
                GameStep = EnumGameStep.GameOver;
            }
            else if (p1.WinCount >= MaxWinCount || p2.WinCount >= MaxWinCount)
            {
                GameStep = EnumGameStep.GameOver;
            }
            else
            {
                GameStep = EnumGameStep.Start;
            }
        }
        else if (GameStep == EnumGameStep.GameOver)
        {
            // P1 counts as confirmed, so ShowResule does not wait on the plain path. The diamond
            // path clears this flag again.
            NextOneSecTime = Time.time + 4;
            IsConformPlayer1 = true;
            if (IsDiamondMode)
                GameStep = EnumGameStep.ShowDiamond;
            else
                GameStep = EnumGameStep.ShowResule;
            // ShowAchievment comes first and then takes the same choice of ShowDiamond or
            // ShowResule.
            GameStep = EnumGameStep.ShowAchievment;
            p1.StopGame();
            p2.StopGame();
            WinPlayer = (int)EnumGamePlayerResult.EnumGamePlayerResult_None;
            int p1per = 0;
            int p2per = 0;
            if (p1.TotalAttackCount > 0) p1per = (100 * p1.TotalPunchCount) / p1.TotalAttackCount;
            if (p2.TotalAttackCount > 0) p2per = (100 * p2.TotalPunchCount) / p2.TotalAttackCount;

            // The match winner is decided on wins first and then on whole-number hit percentage.
            // If both are equal, the result is a draw.
            if (p1.WinCount > p2.WinCount)
            {
                WinPlayer = (int)EnumGamePlayerResult.EnumGamePlayerResult_P1;
            }
            else if (p1.WinCount < p2.WinCount)
            {
                WinPlayer = (int)EnumGamePlayerResult.EnumGamePlayerResult_P2;
            }
            else if (p1per > p2per)
            {
                WinPlayer = (int)EnumGamePlayerResult.EnumGamePlayerResult_P1;
            }
            else if (p1per < p2per)
            {
                WinPlayer = (int)EnumGamePlayerResult.EnumGamePlayerResult_P2;
            }
            // 防禦成功率
            int DefensePer = 0;
            if (p1.DefenseCount > 0) DefensePer = (100 * p1.DefenseSucceedCount) / p1.DefenseCount;
            if (WinPlayer == (int)EnumGamePlayerResult.EnumGamePlayerResult_None)
            {
                GameResultString = "Draw";
                SetCameraType((int)EnumCameraType.CameraType_P1Short1);
            }
            else if (WinPlayer == (int)EnumGamePlayerResult.EnumGamePlayerResult_P1)
            {
                p1.setStatusAction("Show");
                SetCameraType((int)EnumCameraType.CameraType_P1Short1);
            }
            else if (WinPlayer == (int)EnumGamePlayerResult.EnumGamePlayerResult_P2)
            {
                p2.setStatusAction("Show");
                SetCameraType((int)EnumCameraType.CameraType_P2Short1);
            }
            if (IsSendScore && GameMode == (int)EnumGameMode.EnumGameMode_1P)
            {
                int ResWinPlayer = WinPlayer;
                // When the attack total does not match the number of entries in
                // TotalAttackCountCheck, the result is reported as unknown instead of the real
                // winner.
                if (p1.TotalAttackCount != p1.TotalAttackCountCheck.Count) ResWinPlayer = (int)EnumGamePlayerResult.EnumGamePlayerResult_UnKnow;
                // The upload body is a series of key=value lines separated by CRLF.
                String Msg = "Level=" + GameLevel
                                    + "\r\nResult=" + ResWinPlayer
                                    + "\r\nAttCount=" + p1.TotalAttackCountCheck.Count
                                    + "\r\nHitCount=" + p1.TotalPunchCount
                                    + "\r\nHitPer=" + p1per
                                    + "\r\nPlace=" + NowGamePlace
                                    + "\r\nViewOpening=" + ViewOpeningCount
                                    + "\r\nHeadCount=" + p1.PunchHeadCount
                                    + "\r\nDefPer=" + DefensePer;
                StartCoroutine(UploadScore.GameEnd(Msg));
            }
        }
        else if (GameStep == EnumGameStep.ShowDiamond)
        {
            // The separator ","[0] is the comma character. The parts are only counted for the log
            // before moving on.
            string[] Results = DiamondResult.Split((","[0]));
            Debug.LogError("DiamondResults=" + Results.Length + " string=" + DiamondResult);
            GameStep = EnumGameStep.ShowDiamondConform;
        }
        else if (GameStep == EnumGameStep.ShowDiamondConform)
        {
            // Shows the diamond panel and clears P1's confirmation, so ShowResule waits until P1
            // confirms again.
            if (Time.time < NextStepTime) return;
            NextOneSecTime = Time.time + 3;
            GameStep = EnumGameStep.ShowResule;
            IsGameDiamond = true;
            IsConformPlayer1 = false;
            GameFifo.SetFifoScene(1, (int)EnumTypeScene.PreparingBox);
            GameFifo.SetFifoScene(2, (int)EnumTypeScene.PreparingBox);
        }
        else if (GameStep == EnumGameStep.ShowAchievment)
        {
            mShowAnchivementUI = true;
            // Only a 1P win by the player increments this counter. Every other result increments
            // the other one.
            if (WinPlayer == (int)EnumGamePlayerResult.EnumGamePlayerResult_P1 && GameMode == (int)EnumGameMode.EnumGameMode_1P)//玩家擊中對方機械人
            {
                AchievementManager.AddVarCount("hit enemy", 1);
            }
            else
            {
                AchievementManager.AddVarCount("shot down", 1); //	打倒對手	打敗對手一次	-
            }
            AchievementManager.AddVarCount("finishgame", 1);    //	參與一局比賽	完成一場比賽	
            // Makes the same diamond-or-result choice that the GameOver step made before its
            // override.
            if (IsDiamondMode)
                GameStep = EnumGameStep.ShowDiamond;
            else
                GameStep = EnumGameStep.ShowResule;

            if (GameFifo.UserInfo.Name != string.Empty) MAchivementUIManager.GetSingleAchievement();

            GameFifo.SetFifoScene(1, (int)EnumTypeScene.CheckDevice);
            GameFifo.SetFifoScene(2, (int)EnumTypeScene.CheckDevice);

        }
        else if (GameStep == EnumGameStep.ShowResule)
        {
            Debug.LogWarning("===================EnumGameStep.ShowResule");
            // Waits for P1's confirmation and for NextStepTime. It then switches to the result
            // overlay, where SetMenuMode offers two entries.
            if (IsConformPlayer1 == false) return;
            if (Time.time < NextStepTime) return;

            // WinPlayer
            SoundProcess.SoundPlay((int)ESoundFile.voice, "ShowResule");
            GameStep = EnumGameStep.End;
            IsGameOver = true;
            IsGameDiamond = false;

            SetMenuMode();
            GameFifo.SetFifoScene(1, (int)EnumTypeScene.CheckDevice);
            GameFifo.SetFifoScene(2, (int)EnumTypeScene.CheckDevice);

        }
        else if (GameStep == EnumGameStep.End)
        {
            p1.MoveCamera((int)EnumMoveCameraType.CameraType_GameOver);
            p2.MoveCamera((int)EnumMoveCameraType.CameraType_GameOver);
        }

        // Player logic runs only while fighting or during the out-of-bounds pause.
        if (GameStep == EnumGameStep.Fighting || GameStep == EnumGameStep.OutBound)
        {
            p1.CheckUpdate();
            p2.CheckUpdate();
        }
        if (GameStep != EnumGameStep.Fighting) return;
    }

    /// <summary>
    /// Fifo掃叫
    /// </summary>
    void CheckFIFO()
    {
        // Keyboard mode still handles messages during device processes and when the version
        // differs.
        if (UseKeyboard == false)
        {
            if (DeviceProcess.ProcessType != EnumDeviceProcessType.None) return;
            if (IsVersionDiff == true) return;
        }

        if (DebugMode == true || UseKeyboard == true)
        {
            if (Input.GetKeyUp("1") == true) IsConformPlayer1 = true;
            if (Input.GetKeyUp("2") == true) IsConformPlayer2 = true;
        }
        // One message is consumed per call, and an empty message ends the call.
        string Data = GameFifo.GetMsg();
        if (Data == string.Empty) return;
        // While an achievement pop-up is shown, navigation keys close it first. After game over,
        // Menu also jumps to the result step. The same key is then still handled by the menu below.
        if (MAchivementUIManager.Instance().mInfoUI != null)
        {
            if (Data.IndexOf("Key:Enter") >= 0)
            {
                MAchivementUIManager.Instance().CleanOneInfoJob();
            }
            else if (Data.IndexOf("Key:Menu") >= 0)
            {
                MAchivementUIManager.Instance().CleanInfoJob();
                if (GameStep > EnumGameStep.GameOver && GameStep < EnumGameStep.End) GameStep = EnumGameStep.ShowResule;
            }
            else if (Data.IndexOf("Key:X") >= 0)
            {
                MAchivementUIManager.Instance().CleanInfoJob();
            }
            else if (Data.IndexOf("Key:Up") >= 0 || Data.IndexOf("Key:Down") >= 0 || Data.IndexOf("Key:Left") >= 0 || Data.IndexOf("Key:Right") >= 0)
            {
                MAchivementUIManager.Instance().CleanInfoJob();
            }
        }

        // Tokens are found by substring search, so a message can carry several. Only the first
        // matching menu token in this order is acted on.
        if (Data.IndexOf("Key:Enter", 0) >= 0)
        {
            ChooseButton();
        }
        else if (Data.IndexOf("Key:Menu", 0) >= 0 || Data.IndexOf("Esc") >= 0)
        {
            // Menu or Esc toggles the pause and ends the call, so that message is never used as a
            // player action.
            PauseGame();
            return;
        }
        else if (Data.IndexOf("Key:Left", 0) >= 0)
        {
            MoveMenu(-1);
        }
        else if (Data.IndexOf("Key:Right", 0) >= 0)
        {
            MoveMenu(1);
        }
        else if (Data.IndexOf("CloseVelnevoAPP", 0) >= 0)
        {
            StartCoroutine(GlobalSetting.CloseVelnevoAPP()); 

        }

        // Any P1 message except the continuous arm-angle stream counts as a confirmation. The same
        // rule applies to P2 on the next line.
        if (Data.IndexOf("1P_", 0) >= 0 && Data.IndexOf("1P_ArmAngle:", 0) < 0) IsConformPlayer1 = true;
        if (Data.IndexOf("2P_", 0) >= 0 && Data.IndexOf("2P_ArmAngle:", 0) < 0) IsConformPlayer2 = true;

        // Player actions are taken only while fighting or during the out-of-bounds pause.
        if (GameStep != EnumGameStep.Fighting && GameStep != EnumGameStep.OutBound) return;
        // 模擬
        if (UseKeyboard == true)
        {
            Debug.Log("UseKeyboard");
            p1.DectetKey();
            if (GameMode == (int)EnumGameMode.EnumGameMode_2P) p2.DectetKey();

            if (p1.NowActionType == 2 || p1.NowActionType == 3) p1.MoveAim(string.Empty);
            if (GameMode == (int)EnumGameMode.EnumGameMode_2P)
            {
                if (p2.NowActionType == 2 || p2.NowActionType == 3) p2.MoveAim(string.Empty);
            }
        }

        // Device events become one-letter keys on PlayerData's queue: q lift, w fetch arrow, e
        // shoot, s defence. Fetching and shooting are accepted only in their matching action
        // stage.
        if (Data.IndexOf("1P_ArmAngle:", 0) >= 0 && (p1.NowActionType == 0 || p1.NowActionType == 1))
        {
            p1.ParseArmAngle(Data);
        }
        else if (Data.IndexOf("1P_Lift", 0) >= 0)
        {
            p1.AddKeyQueue("q");
        }
        else if (Data.IndexOf("1P_FetchArrow", 0) >= 0 && p1.NowActionType == 1)
        {
            p1.AddKeyQueue("w");
        }
        else if (Data.IndexOf("1P_Shoot", 0) >= 0 && p1.NowActionType == 3)
        {
            p1.AddKeyQueue("e");
        }
        else if (Data.IndexOf("1P_Defense", 0) >= 0)
        {
            p1.AddKeyQueue("s");
        }
        else if (Data.IndexOf("1P_Angle:", 0) >= 0 && (p1.NowActionType == 2 || p1.NowActionType == 3))
        {
            p1.MoveAim(Data);
        }
        else if (Data.IndexOf("1P_Shake") >= 0)
        {
            // Queues the token plus the two characters after it, 10 characters in all. Substring
            // throws if fewer than 10 characters remain in the message.
            p1.AddKeyQueue(Data.Substring(Data.IndexOf("1P_Shake"), 10));
        }

        // Only 2P mode reads P2 events, using the keys p, o, i and k.
        if (GameMode != (int)EnumGameMode.EnumGameMode_2P) return;
        if (Data.IndexOf("2P_ArmAngle:", 0) >= 0 && (p2.NowActionType == 0 || p2.NowActionType == 1))
        {
            p2.ParseArmAngle(Data);
        }
        else if (Data.IndexOf("2P_Lift", 0) >= 0)
        {
            p2.AddKeyQueue("p");
        }
        else if (Data.IndexOf("2P_FetchArrow", 0) >= 0 && p2.NowActionType == 1)
        {
            p2.AddKeyQueue("o");
        }
        else if (Data.IndexOf("2P_Shoot", 0) >= 0 && p2.NowActionType == 3)
        {
            p2.AddKeyQueue("i");
        }
        else if (Data.IndexOf("2P_Defense", 0) >= 0)
        {
            p2.AddKeyQueue("k");
        }
        else if (Data.IndexOf("2P_Angle:", 0) >= 0 && (p2.NowActionType == 2 || p2.NowActionType == 3))
        {
            p2.MoveAim(Data);
        }
        else if (Data.IndexOf("2P_Shake") >= 0)
        {
            p2.AddKeyQueue(Data.Substring(Data.IndexOf("2P_Shake"), 10));
        }
    }

    /// <summary>
    /// 設定顯示鏡頭大小
    /// </summary>
    /// <param name="nType">顯示大小</param>
    public void SetCameraType(int nType)
    {

        // Auto reuses GameMode's number as the layout.
        if (nType == (int)EnumCameraType.CameraType_Auto)
        {
            nType = GameMode;
        }
        // Full-screen layouts give one camera the whole viewport, set the other to zero width and
        // put it at a lower depth.
        if (nType == (int)EnumCameraType.Camera1P)
        {
            cam1.camera.rect = new Rect(0f, 0f, 1f, 1f);
            cam2.camera.rect = new Rect(0, 0f, 0f, 1f);
            cam1.camera.depth = 1;
            cam2.camera.depth = 0;
        }
        else if (nType == (int)EnumCameraType.Camera50Percent)
        {
            // Split screen gives each camera half the width at equal depth.
            cam1.camera.rect = new Rect(0f, 0f, 0.5f, 1f);
            cam2.camera.rect = new Rect(0.5f, 0f, 0.5f, 1f);
            cam1.camera.depth = 1;
            cam2.camera.depth = 1;
        }
        else if (nType == (int)EnumCameraType.CameraType_Touch)
        {
            cam1.camera.rect = new Rect(0, 0f, 1f, 1f);
            cam2.camera.rect = new Rect(0, 0f, 0f, 1f);
            cam1.camera.depth = 1;
            cam2.camera.depth = 0;
        }
        else if (nType == (int)EnumCameraType.CameraType_P1Short1)
        {
            cam1.camera.rect = new Rect(0, 0f, 1f, 1f);
            cam2.camera.rect = new Rect(0, 0f, 0f, 1f);
            cam1.camera.depth = 1;
            cam2.camera.depth = 0;
        }
        else if (nType == (int)EnumCameraType.CameraType_P2Short1)
        {
            // Puts P2's camera on the whole screen, used when P2 is the focus.
            cam2.camera.rect = new Rect(0, 0f, 1f, 1f);
            cam1.camera.rect = new Rect(0, 0f, 0f, 1f);
            cam2.camera.depth = 1;
            cam1.camera.depth = 0;
        }
    }

    /// <summary>
    /// 播放鏡頭動畫
    /// </summary>
    /// <param name="sAnimName">動畫名稱</param>
    /// <param name="PlaySpeed">動畫速度</param>
    public void StartCamera(string sAnimName, float PlaySpeed)
    {
        // Does nothing if the overview camera is missing or has no animation with this name. In
        // that case IsCameraPlay and NextStepTime keep their values.
        if (!cam) return;

        AnimationState anim = cam.animation[sAnimName];
        if (anim)
        {
            IsCameraPlay = true;
            cam.animation.Play(sAnimName);
            anim.speed = PlaySpeed;
            // The step waits for the clip length divided by the speed. Example: a 6-second clip at
            // speed 3 ends after 2 s.
            NextStepTime = Time.time + (anim.length / anim.speed);
            cam.camera.depth = 3;
            cam.camera.enabled = true;
            if (cam1) cam1.camera.enabled = false;
            if (cam2) cam2.camera.enabled = false;
        }
    }

    /// <summary>
    /// 停止鏡頭動畫
    /// </summary>
    public void StopCamera()
    {
        // Hands the view back from the overview camera to both player cameras.
        IsCameraPlay = false;
        if (cam) cam.camera.depth = 0;
        if (cam) cam.camera.enabled = false;
        if (cam1) cam1.camera.enabled = true;
        if (cam2) cam2.camera.enabled = true;
    }

    /// <summary>
    /// 設定人物
    /// </summary>
    /// <param name="ObjName">人物名稱</param>
    /// <param name="PrefrabName">人物所用</param>
    /// <param name="TransObj">人物定位</param>
    /// <param name="ObjLayer">人物的Layer</param>
    /// <returns></returns>
    public GameObject SetPlayerObject(string ObjName, string PrefrabName, GameObject TransObj, int ObjLayer)
    {
        // Instantiates the prefab from its resource path and copies the marker's pose. It then
        // applies the layer to every descendant and links child PlayerEvents and ArrowData to the
        // new root.
        GameObject Obj = Instantiate(Resources.Load(PrefrabName)) as GameObject;
        PlayerData Data = Obj.GetComponent<PlayerData>();
        Obj.name = ObjName;
        Obj.transform.rotation = TransObj.transform.rotation;
        Obj.transform.position = TransObj.transform.position;
        SetLayer(Obj, ObjLayer);
        foreach (PlayerEvent pe in Obj.GetComponentsInChildren<PlayerEvent>())
        {
            pe.MyParent = Obj;
            // PlayerEvent.Start is called directly here, right after MyParent has been set.
            pe.Start();
        }
        foreach (ArrowData ad in Obj.GetComponentsInChildren<ArrowData>())
        {
            ad.MyParent = Obj;
            // If several ArrowData children exist, MyArrow ends up as the last one found.
            Data.MyArrow = ad;
        }

        return Obj;
    }

    /// <summary>
    /// 設定人物的Layer限制拍攝位置
    /// </summary>
    /// <param name="obj">人物</param>
    /// <param name="ObjLayer">人物的Layer</param>
    private void SetLayer(GameObject obj, int ObjLayer)
    {
        // Recurses through every descendant, so the whole hierarchy ends on the same layer.
        obj.layer = ObjLayer;
        foreach (Transform tMesh in obj.transform)
        {
            SetLayer(tMesh.gameObject, ObjLayer);
        }

    }
    /// <summary>
    /// 設定人物是否可視
    /// </summary>
    /// <param name="IsShow">顯示人物顯示</param>
    private void SetPlayerVisable(bool IsShow)
    {
        // Shows or hides every renderer on both players. PlayerEvent renderers are always hidden,
        // whatever IsShow is.
        foreach (Renderer r in player1.GetComponentsInChildren<Renderer>())
        {
            r.enabled = IsShow;
        }
        foreach (Renderer r in player2.GetComponentsInChildren<Renderer>())
        {
            r.enabled = IsShow;
        }
        foreach (PlayerEvent pe in player1.GetComponentsInChildren<PlayerEvent>())
        {
            pe.renderer.enabled = false;
        }
        foreach (PlayerEvent pe in player2.GetComponentsInChildren<PlayerEvent>())
        {
            pe.renderer.enabled = false;
		}
    }

    /// <summary>
    /// Draws a button and returns true on a click. Negative indexes only report clicks; indexes of
    /// 0 or more also take part in keyboard selection and call ChooseButton.
    /// </summary>
    private bool DrawButton(int index, float left, float top, float width, float height, Texture2D btnPic1, Texture2D btnPic2)
    {
        int mouseX = (int)Input.mousePosition.x;
        // Unity's mouse origin is bottom-left while GUI coordinates start top-left, so Y is
        // flipped.
        int mouseY = (int)(Screen.height - Input.mousePosition.y);
        Texture2D btnT;
        // Tenths of real time modulo 10. The selected button is highlighted in the first half of
        // every second, and any hovered button is always highlighted.
        int Blink = (int)((Time.realtimeSinceStartup * 10) % 10);
        if (Blink < 5 && index == ButtonIndex)
        {
            Blink = 0;
            
        }
        else
        {
            Blink = 1;
        }
        bool IsInRect = (mouseX >= left && mouseY >= top && mouseX <= left + width && mouseY <= top + height);
        // A click is a mouse-up inside the rectangle at least 0.3 s after the last accepted click.
        // Real time is used, so this also works while paused with time scale 0.
        bool Result = IsInRect && Input.GetMouseButtonUp(0) && ButtonClickTime + 0.3f < Time.realtimeSinceStartup;
        if (Result && IsInRect) ButtonClickTime = Time.realtimeSinceStartup;
        
        if ( IsInRect||Blink==0)
        {
            // Hovering moves the keyboard selection, and the move sound plays only when the
            // selection changes. ButtonIndex never goes negative, so negative-index buttons
            // highlight only on hover.
            if (index >= 0)
            {
                if (ButtonIndex != index) SoundProcess.SoundPlay((int)ESoundFile.voice, "MenuMove");
                ButtonIndex = index;
            }
            btnT = btnPic2;
        }
        else
        {
            btnT = btnPic1;
        }

        GUI.DrawTexture(new Rect(left, top, width, height), btnT, ScaleMode.ScaleToFit);
        if (Result == true && index >= 0)
        {

            ButtonIndex = index;
            ChooseButton();
        }
        return Result;
    }

    /// <summary>
    /// 按鈕判斷
    /// </summary>
    /// <param name="index">編號</param>
    /// <param name="left">左邊界</param>
    /// <param name="top">上邊界</param>
    /// <param name="width">寬</param>
    /// <param name="height">高</param>
    /// <returns></returns>
    private bool DrawButton(int index, float left, float top, float width, float height)
    {
        // Invisible variant: hit test and click handling only, with nothing drawn.
        int mouseX = (int)Input.mousePosition.x;
        int mouseY = (int)(Screen.height - Input.mousePosition.y);

        bool IsInRect = (mouseX >= left && mouseY >= top && mouseX <= left + width && mouseY <= top + height);
        bool Result = IsInRect && Input.GetMouseButtonUp(0) && ButtonClickTime + 0.3f < Time.realtimeSinceStartup;
        if (Result && IsInRect) ButtonClickTime = Time.realtimeSinceStartup;
        if (Result == true && index >= 0)
        {

            ButtonIndex = index;
            ChooseButton();
        }
        return Result;
    }


    /// <summary>
    /// Touch-stick state: x and y hold the press point in GUI pixels, and z is 1 while the press is
    /// held.
    /// </summary>
    Vector3 TouchMousePosition = new Vector3();


    /// <summary>
    /// 繪製觸控裝置
    /// </summary>
    void DrawTouchButton()
    {
        // Gu here is 1% of the screen height, unlike in OnGUI. Example: on a 1080-pixel-high
        // screen, Gu is 10.8.
        if (!IsTouchMode) return;
        if (IsGamePause == true) return;

       

        float Gu = Screen.height / (100f);
        float CenterL = Screen.width * 0.5f;    // 中心點
        float top = Gu * 60;
        float width = Gu * 25;
        float height = Gu * 25;
        if (DrawButton(-3, CenterL - (Gu * 14), -(Gu * 5), (Gu * 25), (Gu * 25),GetPicture("Pause"),GetPicture("Pause_L"))) 
        {
            PauseGame();
        }
        // 強連發
        if (p1.NowStatusType == (int)EnumPlayerStatus.PS_Shake)
        {
            GUI.DrawTexture(new Rect(CenterL - (Gu * 82), (Gu * 33), width, height), GetPicture("Prompted rapid Combo"), ScaleMode.ScaleToFit);
            if (DrawButton(-3, CenterL - (Gu * 80), top, width, height, GetPicture("Rapid Combo"),GetPicture("Rapid Combo_L")))
            {
                p1.AddKeyQueue("Shake:3");
            }
        }
        else
        {
            if (DrawButton(-1, CenterL - (Gu * 80), top, width, height, GetPicture("defense"), GetPicture("defense_L")))
            {
                p1.AddKeyQueue("s");
            }
        }

        // 給快速右選項
        CenterL += Gu * 50;
        float left = CenterL;


        Texture2D ImgPic = GetPicture("take aim");
        Texture2D ImgPic_L = GetPicture("take aim_L");
       

        int mouseX = (int)Input.mousePosition.x;
        int mouseY = (int)(Screen.height - Input.mousePosition.y);
        Texture2D btnT;

        // The stick responds only to presses inside the bottom-right square, whose side is 70% of
        // the screen height.
        float TouchWidth = Screen.height * 0.7f;
        float TWidth = TouchWidth;
        float j_x = Screen.width - TouchWidth;
        float j_y = Screen.height - TouchWidth;

        float arrow_x = 0;
        float arrow_y = 0;
        
        // Releasing the held stick fires, but only once the bow is drawn and aiming (action stage
        // 3).
        if (TouchMousePosition.z == 1 && Input.GetMouseButtonUp(0))
        {
            if (p1.NowActionType == 3) p1.AddKeyQueue("e");
            btnT = ImgPic_L;
            TouchMousePosition.z = 0;
            arrow_x = left;
            arrow_y = top;
        }
        else if (mouseX >= j_x && mouseY >= j_y && mouseX <= j_x + TWidth && mouseY <= j_y + TWidth && Input.GetMouseButtonDown(0))
        {
            TouchMousePosition.x = mouseX;
            TouchMousePosition.y = mouseY;
            TouchMousePosition.z = 1;
            btnT = ImgPic_L;
            arrow_x = left;
            arrow_y = top;
        }
        else if (TouchMousePosition.z == 1)
        {
            // While held, the stick base stays at the press point and the arrow marker moves by
            // 10% of the drag distance.
            left = TouchMousePosition.x - (width / 2);
            top = TouchMousePosition.y - (height / 2);

            arrow_x = TouchMousePosition.x - (TouchMousePosition.x - mouseX) * 0.1f - (width / 2);
            arrow_y = TouchMousePosition.y - (TouchMousePosition.y - mouseY) * 0.1f - (height / 2);
            // The held stick drives the stages in order: lift at stage 0, fetch an arrow at stage
            // 1 once NextActionTime has passed, and aim at stages 2 and 3.
            if (p1.NowActionType == 0 && Time.time >= p1.NextActionTime)
            {
                p1.AddKeyQueue("q");
            }
            else if (p1.NowActionType == 1 && Time.time >= p1.NextActionTime)
            {
                // With too little SP the warning sound plays and this frame's stick drawing is
                // skipped.
                if (p1.NowSP < PlayerData.AttackConsumeSP)
                {
                    SoundProcess.SoundPlay((int)ESoundFile.Menu, "Warning");
                    TouchMousePosition.z = 1;
                    return;
                }
                p1.setAction("Bow_02");
            }
            else if (p1.NowActionType == 2 || p1.NowActionType == 3)
            {
                // Aim values are the drag in pixels times 100, with upward drags positive.
                // Example: a drag 3 px right and 2 px up sends "Angle:300:200".
                int AngleX = (int)(-(TouchMousePosition.x - mouseX) * 100);
                int AngleY = (int)((TouchMousePosition.y - mouseY) * 100);
                p1.MoveAim("Angle:" + AngleX + ":" + AngleY);
            }
            btnT = ImgPic_L;
        }
        else
        {
            btnT = ImgPic;
            TouchMousePosition.z = 0;
            arrow_x = left;
            arrow_y = top;
        }

        GUI.DrawTexture(new Rect(left, top, width, height), btnT, ScaleMode.ScaleToFit);
        GUI.DrawTexture(new Rect(arrow_x, arrow_y, width, height), GetPicture("The arrow"), ScaleMode.ScaleToFit);
    }

    /// <summary>
    /// 設定菜單模式
    /// </summary>
    void SetMenuMode()
    {
        // Resets the selection to the first entry. States not listed here keep the previous
        // MaxButtonIndex.
        ButtonIndex = 0;
        if (IsGamePause == true)
        {
            MaxButtonIndex = 1;
        }
        else if (IsGameOver == true)
        {
            MaxButtonIndex = 1;
        }
        else if (GameMode == (int)EnumGameMode.EnumGameMode_Training && GameStep == EnumGameStep.Start)
        {
            MaxButtonIndex = 0;
        }
        else if (GameMode == (int)EnumGameMode.EnumGameMode_Training && GameStep == EnumGameStep.End)
        {
            MaxButtonIndex = 0;
        }
        else if (GameStep == EnumGameStep.HowToPlay)
        {
            MaxButtonIndex = 0;
        }
    }

    /// <summary>
    /// 選中按鈕
    /// </summary>
    void ChooseButton()
    {
        // Priority is pause menu, then result screen, then training screens, then HowToPlay.
        // Whichever applies first handles ButtonIndex.
        MAchivementUIManager.Instance().CleanInfoJob();
        // PauseGame, StartGame and QuitGame run inside this guard, so a nested call made meanwhile
        // is ignored.
        if (IsButtonPushing == true) return;
        IsButtonPushing = true;
        SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
        if (IsGamePause == true)
        {
            if (ButtonIndex == 0)
            {
                PauseGame();

            }
            else if (ButtonIndex == 1)
            {
                QuitGame();
            }
        }
        else if (IsGameOver == true)
        {
            if (ButtonIndex == 0)
            {
                StartGame();
                SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
            }
            else if (ButtonIndex == 1)
            {
                QuitGame();
            }
        }
        else if (GameMode == (int)EnumGameMode.EnumGameMode_Training && GameStep == EnumGameStep.Start)
        {
            GameStep = EnumGameStep.StartConform;
        }
        else if (GameMode == (int)EnumGameMode.EnumGameMode_Training && GameStep == EnumGameStep.End)
        {
            QuitGame();
        }
        else if (GameStep == EnumGameStep.HowToPlay)
        {
            if (ButtonIndex == 0)
            {
                GameStep = EnumGameStep.None;
            }
            else if (ButtonIndex == 1)
            {
                IsShowHowtoPlay = !IsShowHowtoPlay;
            }
        }
        IsButtonPushing = false;
    }

    /// <summary>
    /// 移動菜單
    /// </summary>
    /// <param name="cur">移動方向</param>
    void MoveMenu(int cur)
    {
        // The selection wraps at both ends. Example: with MaxButtonIndex 1, moving right from 1
        // gives 2, which wraps to 0.
        SoundProcess.SoundPlay((int)ESoundFile.voice, "MenuMove");
        ButtonIndex = ButtonIndex + cur;
        if (ButtonIndex < 0)
        {
            ButtonIndex = MaxButtonIndex;
        }
        if (ButtonIndex > MaxButtonIndex)
        {
            ButtonIndex = 0;
        }
        Debug.Log(" ButtonIndex: " + ButtonIndex);
        MAchivementUIManager.Instance().CleanInfoJob();
    }
    /// <summary>
    /// 印出數字
    /// </summary>
    /// <param name="sType">數字的前置</param>
    /// <param name="valString">字串</param>
    /// <param name="left">位置</param>
    /// <param name="top">位置</param>
    /// <param name="width">寬度</param>
    /// <param name="height">高</param>
    void DrawNumberText(string sType, string valString, float left, float top, float width, float height)
    {
        // One texture per character, named by the prefix plus the character. Each is drawn 3 px
        // wider than its step, so neighbours overlap slightly.
        for (int i = 0; i < valString.Length; i++)
        {
            GUI.DrawTexture(new Rect(left + (width * i), top, width + 3, height), GetText(sType + valString.Substring(i, 1)), ScaleMode.ScaleToFit);
        }
    }

    /// <summary>
    /// 取得圖片
    /// </summary>
    /// <param name="key">索引</param>
    /// <returns></returns>
    public Texture2D GetText(string key)
    {
        return GlobalSetting.GetTextPic(key);
    }
    /// <summary>
    /// 取得圖片
    /// </summary>
    /// <param name="key">索引</param>
    /// <returns></returns>
    public Texture2D GetText(int key)
    {
        return GlobalSetting.GetTextPic(key);
    }


    /// <summary>
    /// 取得實際圖
    /// </summary>
    /// <param name="key">索引</param>
    /// <returns></returns>
    public Texture2D GetPicture(string key)
    {
        // Returns the cached texture if there is one. Otherwise it loads the texture from the path
        // in PictureNames and caches it, so a failed load is stored and never retried.
        if (Pictures.Contains(key))
        {
            return (Texture2D)Pictures[key];
        }
        else
        {
            // Keys that are not registered log a message and return null without being cached.
            if (!PictureNames.Contains(key)) { Debug.Log("key=null ; " + key); return null; }
            string sFile = "" + PictureNames[key];
            Pictures[key] = GlobalSetting.LoadTexture2D(sFile);
            return (Texture2D)Pictures[key];
        }
    }

    /// <summary>
    /// 取得裝置動作圖
    /// </summary>
    /// <param name="index">索引</param>
    /// <param name="sKey">c </param>
    /// <returns></returns>
    public Texture2D GetActionPicture(int index, string sKey)
    {
        // The index argument is replaced by 1, matching the single device set registered in
        // DoStart.
        Texture2D Pic = null;
        string PicName = "";
        index = 1;
        // 週期變更
        if (Time.time > ChangePicTime)
        {
            ChangePicStep++;
            ChangePicTime = Time.time + 0.5f;
        }
        PicName = "device" + index + "/" + sKey + ChangePicStep;
        if (PictureNames.Contains(PicName))
        {
            Pic = GetPicture(PicName);
        }
        else
        {
            ChangePicStep = 0;
            PicName = "device" + index + "/" + sKey + ChangePicStep;
            if (PictureNames.Contains(PicName))
            {
                Pic = GetPicture(PicName);
            }
        }
        if (!Pic)
        {
            Debug.Log(" GetActionPicture: " + PicName + " not found!");
        }
        return Pic;
    }

    // 0.0f 到 1.0飛到2.0f飛回去
    void DrawMovePicture(float left1, float top1, float width1, float height1, float left2, float top2, float width2, float height2, float ArrStep, Texture2D Pic)
    {
        // Below 1, the picture grows from nothing, centred on (left1, top1).
        if (ArrStep < 1.0f)
        {
            GUI.DrawTexture(new Rect(left1 - width1 * 0.5f * ArrStep, top1 - height1 * 0.5f * ArrStep, width1 * ArrStep, height1 * ArrStep), Pic, ScaleMode.ScaleToFit);
            return;
        }
        else if (ArrStep < 2.0f)
        {
            // Between 1 and 2, the top-left corner and the size move linearly from the full
            // centred picture to the second rectangle. Example: 1.5 is halfway there.
            ArrStep--;
            int left3 = (int)(left1 - width1 * 0.5f - (left1 - width1 * 0.5f - left2) * ArrStep);
            int top3 = (int)(top1 - height1 * 0.5f - (top1 - height1 * 0.5f - top2) * ArrStep);
            GUI.DrawTexture(new Rect(left3, top3, width1 - (width1 - width2) * ArrStep, height1 - (height1 - height2) * ArrStep), Pic, ScaleMode.ScaleToFit);
            return;
        }
        else
        {
            // From 2 onward the picture rests in the second rectangle.
            GUI.DrawTexture(new Rect(left2, top2, width2, height2), Pic, ScaleMode.ScaleToFit);
        }

    }

    /// <summary>
    /// 暫停遊戲
    /// </summary>
    void PauseGame()
    {
        // Has no effect once the result screen is up. Otherwise it toggles the pause.
        if (IsGameOver == true) return;

        Debug.Log(" PauseGame:" + IsGamePause);
        IsGamePause = !IsGamePause;
        SetMenuMode();
        if (IsGamePause == true)
        {
            // While paused, the devices switch to the device-check scene and time stops. Resuming
            // sets both back and restores time scale 1.
            GameFifo.SetFifoScene(1, (int)EnumTypeScene.CheckDevice);
            GameFifo.SetFifoScene(2, (int)EnumTypeScene.CheckDevice);
            Time.timeScale = 0;
        }
        else
        {
            GameFifo.SetFifoScene(1, (int)EnumTypeScene.None);
            GameFifo.SetFifoScene(2, (int)EnumTypeScene.None);
            Time.timeScale = 1;
        }

        // P1
        p1.TrainingTime = Time.time;
        MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide);

        // P2
        MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide2);
        
        MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide3);

    }

    /// <summary>
    /// 開始遊戲
    /// </summary>
    void StartGame()
    {
        // Resets the match to GameStep None so that the None branch in Update runs on the next
        // frame. IsRunThred must be true here for the coroutine loop to keep running.
        IsRunThred = true;
        IsGamePause = false;
        Time.timeScale = 1;
        GameStep = EnumGameStep.None;
        GameRound = 0;
        p1.StartGame();
        p2.StartGame();
        GameFifo.SetFifoScene(1, (int)EnumTypeScene.None);
        GameFifo.SetFifoScene(2, (int)EnumTypeScene.None);
        // In 1P mode, achievements are credited from the chosen character and place ids. A random
        // choice (0) credits nothing.
        if (GameMode == (int)EnumGameMode.EnumGameMode_1P) {
            if (Game1P == 1) {
                AchievementManager.AddVarCount("CharacterD", 1);     //	使用角色D進行一場遊戲	完成一場使用角色D的遊戲	
            }
            else if (Game1P == 2) {
                AchievementManager.AddVarCount("CharacterC", 1);     //	使用角色C進行一場遊戲	完成一場使用角色C的遊戲	
            }
            else if (Game1P == 3) {
                AchievementManager.AddVarCount("CharacterB", 1);     //	使用角色B進行一場遊戲	完成一場使用角色B的遊戲	
            }
            else if (Game1P == 4) {
                AchievementManager.AddVarCount("CharacterE", 1);     //	使用角色E進行一場遊戲	完成一場使用角色E的遊戲	
            }
            else if (Game1P == 5) {
                AchievementManager.AddVarCount("CharacterA", 1);     //	使用角色A進行一場遊戲	完成一場使用角色A的遊戲	
            }

            if (GamePlace == 1) {
                AchievementManager.AddVarCount("CourtB", 1);         //	歸來吧	歸來吧	歸來吧
            }
            else if (GamePlace == 2) {
                AchievementManager.AddVarCount("CourtA", 1);         //	鋼鐵背後	鋼鐵背後	鋼鐵背後
            }
            else if (GamePlace == 3) {
                AchievementManager.AddVarCount("CourtE", 1);         //	髒亂的軌道	髒亂的軌道	髒亂的軌道
            }
            else if (GamePlace == 4) {
                AchievementManager.AddVarCount("CourtC", 1);         //	冰霜之牙	冰霜之牙	冰霜之牙
            }
            else if (GamePlace == 5) {
                AchievementManager.AddVarCount("CourtD", 1);         //	沙漠之王	沙漠之王
            }
        }
    }


    /// <summary>
    /// 離開遊戲
    /// </summary>
    void QuitGame()
    {
        // Stops the message loop and all sound, restores time scale 1 and leaves through
        // GlobalSetting.ExitGame.
        IsRunThred = false;
        SoundProcess.SoundStopAll();
        GameFifo.SetFifoScene(1, (int)EnumTypeScene.CheckDevice);
        GameFifo.SetFifoScene(2, (int)EnumTypeScene.CheckDevice);
        Time.timeScale = 1;
        GlobalSetting.ExitGame();
    }
    
    /// <summary>
    /// Same exit steps as QuitGame, but first sends a GetFullVersion message to device 1.
    /// </summary>
    void GetFullVersion()
    {
        IsRunThred = false;
        SoundProcess.SoundStopAll();
        Time.timeScale = 1;
        GameFifo.SendMsg(1, "GetFullVersion");
        GlobalSetting.ExitGame();
    }

    /// <summary>
    /// 訓練遊戲處理
    /// </summary>
    void DoTraining()
    {
        // Between stages, AI mode 0 keeps the AI from acting while both players still update.
        // After NextStepTime the next stage starts, with the wind cleared.
        if (IsGotoNextStep == true)
        {
            p2.AIMode = 0;
            p1.CheckUpdate();
            p2.CheckUpdate();
            if (Time.time < NextStepTime) return;
            IsGotoNextStep = false;
            TrainingPractice++;
            WindDirection = 0;
            WindSpeed = 0;
            p1.WindDirection = 0;
            p2.WindDirection = 0;
            WindSpeedX = 0;
            WindSpeedY = 0;
            // Completing stages 1 and 2 ends the course, and the devices return to the
            // device-check scene.
            if (TrainingPractice > 2)
            {
                AchievementManager.AddVarCount("finish teaching mode", 1);
                if (GameFifo.UserInfo.Name != string.Empty) MAchivementUIManager.GetSingleAchievement();
                GameStep = EnumGameStep.End;
                SetMenuMode();
                GameFifo.SetFifoScene(1, (int)EnumTypeScene.CheckDevice);
                GameFifo.SetFifoScene(2, (int)EnumTypeScene.CheckDevice);
            }
            else
            {
                GameFifo.SetFifoScene(1, (int)EnumTypeScene.Start);
                GameFifo.SetFifoScene(2, (int)EnumTypeScene.Start);
                TrainingCount = 0;
                if (TrainingPractice == 3) TrainingCount--;
                p2.ContinueGame();
                p1.ContinueGame();
            }
        }

        // Resets wind and confirmations, switches to the player cameras and waits in Start for a
        // confirmation or the Next button.
        if (GameStep == EnumGameStep.None)
        {
            // 檢查遊戲裝置開啟
            if (GameFifo.IsCheckDevice) DeviceProcess.ChooseType();

            WindDirection = 0;
            WindSpeed = 0;
            p1.WindDirection = 0;
            p2.WindDirection = 0;
            WindSpeedX = 0;
            WindSpeedY = 0;
            IsConformPlayer1 = false;
            IsConformPlayer2 = false;
            StopCamera();
            p1.ContinueGame();
            p2.ContinueGame();
            p1.ContinueGame();
            SetCameraType((int)EnumCameraType.CameraType_Auto);
            GameFifo.SetFifoScene(1, (int)EnumTypeScene.PreparingBox);
            GameFifo.SetFifoScene(2, (int)EnumTypeScene.PreparingBox);
            GameStep = EnumGameStep.Start;
            SetMenuMode();
        }

        if (GameStep == EnumGameStep.Start)
        {
            if (IsConformPlayer1 == true || IsConformPlayer2 == true)
            {
                GameStep = EnumGameStep.StartConform;
            }
        }
        else if (GameStep == EnumGameStep.StartConform)
        {
            // Confirmation goes straight to the fight with IsGotoNextStep set. Because
            // NextStepTime has already passed, the first stage usually begins on the next frame.
            IsConformPlayer1 = false;
            IsConformPlayer2 = false;
            GameStep = EnumGameStep.Fighting;
            IsGotoNextStep = true;
            TrainingPractice = 0;
            GameFifo.SetFifoScene(1, (int)EnumTypeScene.Start);
            GameFifo.SetFifoScene(2, (int)EnumTypeScene.Start);
        }
        else if (GameStep == EnumGameStep.End)
        {
            return;
        }
        if (GameStep == EnumGameStep.Fighting)
        {
            // Stage 1 needs three hits from P1. Stage 2 switches the AI on to attack, and P1 needs
            // three successful defences.
            if (TrainingPractice == 1)
            {
                TrainingCount = p1.PunchCount;
                if (TrainingCount >= 3) GotoNextTrainingStep();
            }
            else if (TrainingPractice == 2)
            {
                p2.AIMode = 1;
                p2.AILevel = 2;
                TrainingCount = p1.DefenseSucceedCount;
                if (TrainingCount >= 3) GotoNextTrainingStep();
            }
            // SP is refilled every frame, so stamina never blocks a training action.
            p1.NowSP = p1.MaxSP;
            p2.NowSP = p2.MaxSP;
            p1.CheckUpdate();
            p2.CheckUpdate();
            p1.CheckOutBound();
            p2.CheckOutBound();
        }
    }

    /// <summary>
    /// 進入下一個訓練步驟
    /// </summary>
    void GotoNextTrainingStep()
    {
        IsGotoNextStep = true;
        NextStepTime = Time.time + 2.5f;
    }


    /// <summary>
    /// 設定訓練
    /// </summary>
    void DoTrainingGUI()
    {
        // Training screens use Base169, which ends up as 1% of the screen height.
        int ScreenWidth = Screen.width;
        int ScreenHeight = Screen.height;
        float Gu = ScreenWidth / 100f;
        float Gh = ScreenHeight / 100f;


        //大小
        float Base169 = 0.5625f;
        float CenterL = 20;   //位置  

        if (Gh / Gu > Base169) Base169 = Gh / Gu;
        Base169 = Gh;

        if (GameStep == EnumGameStep.Start)
        {
            CenterL = Gu * 50;
            GUI.DrawTexture(new Rect(CenterL - (Base169 * 40), Gh * 18, Base169 * 80, Base169 * 60), GetPicture("MsgBox"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(CenterL - (Base169 * 35), (Base169 * 30), Base169 * 70, Base169 * 30), GetPicture("TrainingWelcome"), ScaleMode.ScaleToFit);

            // Next uses index 0, which ChooseButton turns into StartConform. The Menu button on
            // the end screen quits.
            if (DrawButton(0, CenterL - (Base169 * 16), (Base169 * 55), Base169 * 32, Base169 * 8, GetPicture("Next"), GetPicture("NextL"))) { }

            GlobalSetting.ShowMouse();
        }
        else if (GameStep == EnumGameStep.End)
        {
            CenterL = Gu * 50;
            GUI.DrawTexture(new Rect(CenterL - (Base169 * 40), (Base169 * 18), Base169 * 80, Base169 * 60), GetPicture("MsgBox"), ScaleMode.ScaleToFit);
            GUI.DrawTexture(new Rect(CenterL - (Base169 * 25), (Base169 * 38), Base169 * 50, Base169 * 15), GetPicture("TrainingCongratulation"), ScaleMode.ScaleToFit);

            if (DrawButton(0, CenterL - (Base169 * 16), (Base169 * 55), Base169 * 32, Base169 * 8, GetPicture("Menu"), GetPicture("MenuL"))) { }
            GlobalSetting.ShowMouse();

            MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide);
            MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide2);
            MTeachProcess.Instance().CloseMe((int)EnumTeachWhichOne.PauseGameEventHide3);
        }
        else if (TrainingPractice > 0)
        {
            if (IsGamePause == false) ShowTrainingUI();

            float Step = 0;

            CenterL = Base169 * 5;
            GUI.DrawTexture(new Rect(CenterL, Base169 * 1.5f, Base169 * 20, Base169 * 6), GetPicture("WindBG1"), ScaleMode.ScaleToFit);
            // The animation start time is pinned while the count is 0 and reset whenever the count
            // changes, so each new point animates from its own start.
            if (TrainingCount == 0 || OldTrainingCount != TrainingCount)
            {
                OldTrainingCount = TrainingCount;
                ArrowChangePicTime = Time.time;
            }
            if (TrainingCount > 0)
            {
                // Step counts plain seconds: the arrow grows for one second in the screen centre,
                // then flies for one second into slot TrainingCount − 1.
                Step = Time.time - ArrowChangePicTime;
                DrawMovePicture(Gu * 50, Base169 * 35, Base169 * UIPostion1.x, Base169 * UIPostion1.x, CenterL + (Base169 * 4) + ((TrainingCount - 1) * (Base169 * 4)), (Base169 * 3), Base169 * 4, Base169 * 4, Step, GetPicture("ArrowRed"));
            }
            for (int i = 0; i < 3; i++)
            {
                // A slot turns red once a later point exists, or once its own arrow has finished
                // flying (Step of 2 or more).
                if (TrainingCount > i + 1 || (TrainingCount == i + 1 && Step >= 2))
                {
                    GUI.DrawTexture(new Rect(CenterL + (Base169 * 4) + (i * Base169 * 4), (Base169 * 3), Base169 * 4, Base169 * 4), GetPicture("ArrowRed"), ScaleMode.ScaleToFit);
                }
                else
                {
                    GUI.DrawTexture(new Rect(CenterL + (Base169 * 4) + (i * Base169 * 4), (Base169 * 3), Base169 * 4, Base169 * 4), GetPicture("ArrowWhite"), ScaleMode.ScaleToFit);
                }
            }
        }

        // 遊戲中的功能選單
        if (IsGamePause == true)
        {
            float x = (Gu * 50) - ((Base169 * 80) / 2);
            float y = (Gh * 50) - ((Base169 * 80) / 2);
            GUI.DrawTexture(new Rect(x, (y + (Base169 * 5)), Base169 * 80, Base169 * 80), GetPicture("PauseGround"), ScaleMode.ScaleToFit);

            if (DrawButton(0, x + (Base169 * 9), (y + (Base169 * 44)), (Base169 * 32), (Base169 * 8),GetPicture("BtnBack"), GetPicture("BtnBackL"))) {  }

            if (DrawButton(1, x + (Base169 * 40), (y + (Base169 * 44)), (Base169 * 32), (Base169 * 8),GetPicture("Menu"),GetPicture("MenuL"))) {  }
            GlobalSetting.ShowMouse();
        }

        // 顯示UI
        float UIX = Gu * 50;
        if (UIString1 != string.Empty) GUI.DrawTexture(new Rect(UIX + (Base169 * UIPostion1.x), (Base169 * UIPostion1.y), (Base169 * UIPostion1.z), (Base169 * UIPostion1.w)), GetPicture(UIString1), ScaleMode.ScaleToFit);

    }

    private void ShowTrainingUI()
    {
        // Action status 0 is idle with no visible arrow, 1 is an arrow in hand or the bow being
        // raised, and 2 is aiming. Example: stage 1 at action stage 3 gives key "1_2" and teaching
        // step 3.
        int Actionstatus = 0;
        if (p1.NowActionType <= 1 && p1.IsArrowVisable)
        {
            Actionstatus = 1;
        }
        else if (p1.NowActionType == 2)
        {
            Actionstatus = 1;
        }
        else if (p1.NowActionType == 3)
        {
            Actionstatus = 2;
        }
        string key = TrainingPractice + "_" + Actionstatus;
        switch (key)
        {
            case "1_0":
                MTeachProcess.Instance().ShowStep(1);
                break;
            case "1_1":
                MTeachProcess.Instance().ShowStep(2);
                break;
            case "1_2":
                MTeachProcess.Instance().ShowStep(3);
                break;
            case "2_0":
                MTeachProcess.Instance().ShowStep(4);
                break;
        }
    }

    /// <summary>
    /// 改變風向
    /// </summary>
    /// <param name="MustChange">裝備強制各變風向</param>
    private void ChangeWindDirection(bool MustChange)
    {
        // In 1P mode, harder levels change the wind sooner, since the level factor is 3 −
        // GameLevel. Other modes use a factor of 2.
        int WindChangeLevel = 2;
        if (GameMode == (int)EnumGameMode.EnumGameMode_1P)
        {
            WindChangeLevel = 3 - GameLevel;
        }
        if (MustChange || Time.time > ChangeWindDirectionTime)
        {
            WindChangePicTime = Time.time;
            int OldWindDirection = WindDirection;
            // Keeps redrawing until the direction differs from the previous one, so every change
            // is visible.
            while (WindDirection == OldWindDirection)
                WindDirection = UnityEngine.Random.Range(1, 9);
            // Wind speed is drawn from the whole range SenceWindMinLevel..SenceWindMaxLevel
            // inclusive; the +1 makes the top level reachable, as Range leaves out its upper
            // bound. Example: min 1, max 4 gives 1, 2, 3 or 4.
            WindSpeed = UnityEngine.Random.Range(Sence.SenceWindMinLevel, Sence.SenceWindMaxLevel + 1);
            // The next change comes after 30 s plus a random share of 10 × the level factor.
            // Example: GameLevel 2 gives 30–40 s, and GameLevel 0 gives 30–60 s.
            ChangeWindDirectionTime = Time.time + 30 + (UnityEngine.Random.value * 10 * WindChangeLevel);
        }
        else return;

        if (GameMode == (int)EnumGameMode.EnumGameMode_Training)
        {
            WindSpeed = 3;
        }

        //風向
        p1.WindDirection = WindDirection;
        if (WindDirection == 1)
        {
            p2.WindDirection = 2;
            WindSpeedX = WindSpeed;
            WindSpeedY = 0;
        }
        else if (WindDirection == 2)
        {
            p2.WindDirection = 1;
            WindSpeedX = -WindSpeed;
            WindSpeedY = 0;
        }
        else if (WindDirection == 3)
        {
            p2.WindDirection = 4;
            WindSpeedX = 0;
            WindSpeedY = WindSpeed;
        }
        else if (WindDirection == 4)
        {
            p2.WindDirection = 3;
            WindSpeedX = 0;
            WindSpeedY = -WindSpeed;
        }
        else if (WindDirection == 5)
        {
            p2.WindDirection = 8;
            WindSpeedX = WindSpeed;
            WindSpeedY = WindSpeed;
        }
        else if (WindDirection == 6)
        {
            p2.WindDirection = 7;
            WindSpeedX = WindSpeed;
            WindSpeedY = -WindSpeed;
        }
        else if (WindDirection == 7)
        {
            p2.WindDirection = 6;
            WindSpeedX = -WindSpeed;
            WindSpeedY = WindSpeed;
        }
        else if (WindDirection == 8)
        {
            p2.WindDirection = 5;
            WindSpeedX = -WindSpeed;
            WindSpeedY = -WindSpeed;
        }
        else
        {
            p2.WindDirection = WindDirection;
            WindSpeedX = 0;
            WindSpeedY = 0;
        }
        // The wind sound plays on every change.
        if (WindSpeed >= 0 && p1.WindDirection >= 0)
        {
            SoundProcess.SoundPlay((int)ESoundFile.Menu, "wind");
        }
    }
    /// <summary>
    /// 繪製條形圖
    /// </summary>
    /// <param name="DBStyle"></param>
    /// <param name="GUILeft"></param>
    /// <param name="GUITop"></param>
    /// <param name="GUIWidth"></param>
    /// <param name="GUIHeight"></param>
    /// <param name="FG"></param>
    /// <param name="BG"></param>
    /// <param name="CurrentPer"></param>
    public void DrawBar(int DBStyle, float GUILeft, float GUITop, float GUIWidth, float GUIHeight, Texture2D FG, Texture2D BG, float CurrentPer)
    {
        // Clamps the fraction to 0..1 and draws the full background first.
        if (CurrentPer < 0) CurrentPer = 0;
        else if (CurrentPer > 1) CurrentPer = 1;
        float BaseLengthPer = 0.07f;         // 條圖啟始
        float PrimBarLengthPer = 0.86f;      // 格子的最大有效益長度

        Rect R = new Rect(GUILeft, GUITop, GUIWidth, GUIHeight);
        GUI.DrawTexture(R, BG, ScaleMode.ScaleToFit);
        if (DBStyle == 1)
        {
            // The fill spans 7% plus the fraction of the middle 86%, and the same fraction of the
            // texture is used, so it is cropped rather than stretched. Example: 0.5 gives 0.07 +
            // 0.43 = 0.5 of the width.
            CurrentPer = BaseLengthPer + (CurrentPer * PrimBarLengthPer);
            R.width = R.width * CurrentPer;
            // Fills narrower than 1 pixel are not drawn.
            if (R.width > 1)
            {
                Graphics.DrawTexture(R, FG, new Rect(0, 0, CurrentPer, 1), 0, 0, 0, 0);
            }
        }
        else if (DBStyle == 2)
        {
            // Style 2 fills from the right for P2: the left edge moves to 7% + (1−per)·86% of the
            // width and the bar ends at the right edge.
            CurrentPer = BaseLengthPer + ((1 - CurrentPer) * PrimBarLengthPer);
            // Example: a fraction of 0.25 gives 0.07 + 0.75 × 0.86 = 0.715. The fill starts 71.5%
            // across and covers the last 28.5%.
            R.x = R.x + (R.width * CurrentPer);
            R.width = R.width * (1 - CurrentPer);
            if (R.width > 1)
            {
                Graphics.DrawTexture(R, FG, new Rect(CurrentPer, 0, 1 - CurrentPer, 1), 0, 0, 0, 0);
            }
        }
    }
}
