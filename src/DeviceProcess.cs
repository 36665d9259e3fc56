/*
 * Pauses play and shows a device-pairing screen while a device slot needed by MainProcess.GameMode
 * is not in good status, then resumes play once the devices connect. Update polls GameFifo once
 * per real-time second, picks or clears the process type, and routes key messages to the menu.
 * SetProcessType freezes Time.timeScale on entering a screen and restores it on returning to None.
 * OnGUI draws the panel, a QR texture or online picture per slot, and one quit or menu button
 * through DrawButton. The state is static, so the static entry points and any instance share it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// None means no screen and play not paused; Single and NoTouch watch device slot 1 with the same
/// layout, Double watches slots 1 and 2, and Clear is not handled by the shown code.
/// </summary>
public enum EnumDeviceProcessType
{
	None,
	Single,
	Double,
	Clear,
	NoTouch
}
/// <summary>
/// 綁手環的輸入處理
/// </summary>
public class DeviceProcess : MonoBehaviour {
	public static bool IsCheckDevice = false;	// 是否有裝置偵測，關閉則是省略偵測流程繼續往下
	public static EnumDeviceProcessType ProcessType = EnumDeviceProcessType.None;
	/// <summary>
	/// Only ever set false here, and Single returns to None only while it is false.
	/// </summary>
	private static bool IsUserConform = false;
	/// <summary>
	/// Texture cache shared by all instances, keyed by the name under Photos/UI/; entries are never
	/// removed.
	/// </summary>
	private static Hashtable Pictures = new Hashtable();

	/// <summary>
	/// Optional overlay picture name; when not empty it is drawn in every state, including None.
	/// </summary>
	public string UIString1 = string.Empty;
	/// <summary>
	/// x and y are the offset from screen center and from the top, z and w the size, all in
	/// UnitSpace units.
	/// </summary>
	public Vector4 UIPostion1 = new Vector4(0, 0, 0, 0);
	public string UIString2 = string.Empty;
	public Vector4 UIPostion2 = new Vector4(0, 0, 0, 0);

	/// <summary>
	/// Highlighted button; every process type sets MaxButtonIndex to 0, so only index 0 exists.
	/// </summary>
	private static int ButtonIndex = 0;
	private static int MaxButtonIndex = 0;
	private static bool IsButtonPushing = false;
	/// <summary>
	/// Next real-time moment for the periodic GameFifo poll in Update.
	/// </summary>
	private static float CheckTime = 0;
	/// <summary>
	/// timeScale saved before freezing; 0 means nothing is saved.
	/// </summary>
	private static float OldTimeScale = 0;

	/// <summary>
	/// Armed when a slot is not good on entering a screen, and cleared with one connect sound once
	/// it becomes good.
	/// </summary>
	private static bool IsCheckDeviceConnect1 = false;
	private static bool IsCheckDeviceConnect2 = false;

	/// <summary>
	/// Time of the last accepted mouse click, used for the 0.3 s gap in DrawButton.
	/// </summary>
	private float ButtonClickTime = 0;
	private GUIStyle ButtonStyle = new GUIStyle();
	/// <summary>
	/// Earliest real time for the next UserInfo2 request, spaced 0.2 s apart.
	/// </summary>
	private float mWaitTime;

	/// <summary>
	/// 依據MainProcess.GameMode最決定進入的Device偵測流程，這時將完全鎖住手環
	/// 建議進入任何關卡後第一個顯示的畫面來執行
	/// </summary>
	public static void ChooseType()
	{
        // Forces the screen for the current mode even if devices are already good; Update then
        // returns to None on its next pass when they are. Modes other than 1P, 2P and Training
        // leave ProcessType unchanged.
        IsCheckDevice = true;
		IsUserConform = false;
		MainProcess.IsTouchMode = false;
		if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_1P) SetProcessType(EnumDeviceProcessType.Single);
		else if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P) SetProcessType(EnumDeviceProcessType.Double);
		else if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_Training) SetProcessType(EnumDeviceProcessType.NoTouch);
	}

	// Use this for initialization
	void Start () {
        // Requests go out at once, and the first periodic poll is delayed by one second.
        IsCheckDevice = GameFifo.IsCheckDevice;
		ButtonStyle.stretchWidth = ButtonStyle.stretchHeight = true;
		GlobalSetting.Init();
		ProcessType = EnumDeviceProcessType.None;
		GameFifo.SendMsg("UnsetAllPlayDev");
		GameFifo.SendMsg("UserInfo2");
		GameFifo.SendMsg("GetDevList");
		CheckTime = Time.realtimeSinceStartup + 1;
	}
	/// <summary>
	/// 綁手環的UI顯示與處理
	/// </summary>
	void OnGUI()
	{
		if (LogoProcess.IsShow) return;
		if (IsCheckDevice == false) return;
		// Layout scales with screen height and centers on MiddleX; at 1920x1080 UnitSpace is about
		// 12.7 px, and ForYAdjust lifts everything by 108 px.
		float UnitSpace = Screen.height / 85f;
		float MiddleX = Screen.width * 0.5f;
		float ForYAdjust = -Screen.height * 0.1f;
		if (ProcessType == EnumDeviceProcessType.Single || ProcessType == EnumDeviceProcessType.NoTouch)
		{

			// At 1920x1080 this panel starts near x 7 and is about 1906 px wide, so it spans
			// almost the full width.
			GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 75, UnitSpace * 8 + ForYAdjust, UnitSpace * 150, UnitSpace * 85), GetPicture("Control device"), ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 39, UnitSpace * 10 + ForYAdjust, UnitSpace * 80, UnitSpace * 80), GetPicture("Two-dimensional frame"), ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 14.5f, UnitSpace * 22 + ForYAdjust, UnitSpace * 30, UnitSpace * 8), GetPicture("Button_1P game player"), ScaleMode.StretchToFill);
			DrawButton(0, MiddleX - UnitSpace * 24f, UnitSpace * 79f + ForYAdjust, UnitSpace * 50, UnitSpace * 14, GetPicture("Button_Quit game"), GetPicture("Button_Quit game_L"));


			GlobalSetting.ShowMouse();
			// A good slot shows the online picture; otherwise the QR texture is drawn only once it
			// exists, so nothing appears there before GetQRString has produced one.
			if (GameFifo.Devices[1].Status == enumDeviceStatus.good ) GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 13, UnitSpace * 34.5f + ForYAdjust, UnitSpace * 27.5f, UnitSpace * 27.5f), GetPicture("On line"), ScaleMode.StretchToFill);
			else
			{
				if( GameFifo.Devices[1].QREncodeTexture != null ) GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 13.3f, UnitSpace * 34.2f + ForYAdjust, UnitSpace * 28, UnitSpace * 28), GameFifo.Devices[1].QREncodeTexture, ScaleMode.StretchToFill);
			}
		}
		else if(ProcessType == EnumDeviceProcessType.Double)
		{
			GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 75, UnitSpace * 8 + ForYAdjust, UnitSpace * 150, UnitSpace * 85), GetPicture("Control device"), ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 65, UnitSpace * 10 + ForYAdjust, UnitSpace * 80, UnitSpace * 80), GetPicture("Two-dimensional frame"), ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 15, UnitSpace * 10 + ForYAdjust, UnitSpace * 80, UnitSpace * 80), GetPicture("Two-dimensional frame"), ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 40, UnitSpace * 22 + ForYAdjust, UnitSpace * 30, UnitSpace * 8), GetPicture("Button_1P game player"), ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(MiddleX + UnitSpace * 10, UnitSpace * 22 + ForYAdjust, UnitSpace * 30, UnitSpace * 8), GetPicture("Button_2P game player"), ScaleMode.StretchToFill);
			// Both pictures use index 0, so ChooseButton treats them the same.
			if (GameFifo.Devices[1].Status == enumDeviceStatus.good) DrawButton(0, MiddleX - UnitSpace * 13, UnitSpace * 83f + ForYAdjust, UnitSpace * 30, UnitSpace * 8, GetPicture("BtnMenu"), GetPicture("BtnMenuL"));
			else DrawButton(0, MiddleX - UnitSpace * 24, UnitSpace * 79f + ForYAdjust, UnitSpace * 50, UnitSpace * 14, GetPicture("Button_Quit game"), GetPicture("Button_Quit game_L"));

			GlobalSetting.ShowMouse();
			if (GameFifo.Devices[1].Status == enumDeviceStatus.good) GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 39, UnitSpace * 34.5f + ForYAdjust, UnitSpace * 27.5f, UnitSpace * 27.5f), GetPicture("On line"), ScaleMode.StretchToFill);
			else
			{
                if (GameFifo.Devices[1].QREncodeTexture != null) GUI.DrawTexture(new Rect(MiddleX - UnitSpace * 39.3f, UnitSpace * 34.2f + ForYAdjust, UnitSpace * 28, UnitSpace * 28), GameFifo.Devices[1].QREncodeTexture, ScaleMode.StretchToFill);
			}
			if (GameFifo.Devices[2].Status == enumDeviceStatus.good) GUI.DrawTexture(new Rect(MiddleX + UnitSpace * 11.2f, UnitSpace * 34.5f + ForYAdjust, UnitSpace * 27.5f, UnitSpace * 27.5f), GetPicture("On line"), ScaleMode.StretchToFill);
			else
			{
                if (GameFifo.Devices[2].QREncodeTexture != null) 
				GUI.DrawTexture(new Rect(MiddleX + UnitSpace * 11, UnitSpace * 34.2f + ForYAdjust, UnitSpace * 28, UnitSpace * 28), GameFifo.Devices[2].QREncodeTexture, ScaleMode.StretchToFill); 
			}
		}


		if( UIString1!=string.Empty) GUI.DrawTexture(new Rect(MiddleX + UnitSpace * UIPostion1.x, UnitSpace * UIPostion1.y + ForYAdjust, UnitSpace * UIPostion1.z, UnitSpace * UIPostion1.w), GetPicture(UIString1));
		if (UIString2 != string.Empty) GUI.DrawTexture(new Rect(MiddleX + UnitSpace * UIPostion2.x, UnitSpace * UIPostion2.y + ForYAdjust, UnitSpace * UIPostion2.z, UnitSpace * UIPostion2.w), GetPicture(UIString2));
	}

	// Update is called once per frame
	void Update ()
	{
		// Keeps the type at None, so OnGUI draws nothing and no polling or input handling runs.
		if (IsCheckDevice == false)
		{
			ProcessType = EnumDeviceProcessType.None;
			return;
		}

		// Real time is used because timeScale may be 0 while a screen is shown, which stops scaled
		// time.
		if (Time.realtimeSinceStartup > CheckTime)
		{
			CheckTime = Time.realtimeSinceStartup + 1;
			GameFifo.GetQRString(1);
			GameFifo.GetQRString(2);
			if (GameFifo.IsGetLicense == false) GameFifo.SendMsg("License");
			if (GameFifo.UserInfo.IsRead == false) GameFifo.SendMsg("UserInfo2");
			// The device list is re-requested while slot 1 is not good, except on the Double
			// screen.
			if (ProcessType != EnumDeviceProcessType.Double && GameFifo.Devices[1].Status != enumDeviceStatus.good) GameFifo.SendMsg("GetDevList");
		}
		// Polling still runs while the logo shows, but screen and input changes wait for it to
		// close.
		if (LogoProcess.IsShow) return;
		if (IsCheckDeviceConnect1 && GameFifo.Devices[1].Status == enumDeviceStatus.good)
		{
			IsCheckDeviceConnect1 = false;
			SoundProcess.SoundPlay((int)ESoundFile.Sound, "DeviceConnect");
		}
		if (IsCheckDeviceConnect2 && GameFifo.Devices[2].Status == enumDeviceStatus.good)
		{
			IsCheckDeviceConnect2 = false;
			SoundProcess.SoundPlay((int)ESoundFile.Sound, "DeviceConnect");
		}

		// In None, decide whether a screen is needed: 1P only outside touch mode with slot 1 not
		// good, 2P when either slot is not good, Training when slot 1 is not good.
		if (ProcessType == EnumDeviceProcessType.None)
		{
			IsUserConform = false;
			if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_1P)
			{
                if (MainProcess.IsTouchMode == false && GameFifo.Devices[1].Status != enumDeviceStatus.good) SetProcessType(EnumDeviceProcessType.Single);
			}
			else if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P)
			{
				if (GameFifo.Devices[1].Status != enumDeviceStatus.good || GameFifo.Devices[2].Status != enumDeviceStatus.good) SetProcessType(EnumDeviceProcessType.Double);
			}
			else if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_Training)
			{
				if (GameFifo.Devices[1].Status != enumDeviceStatus.good) SetProcessType(EnumDeviceProcessType.NoTouch);
			}
			// While the user name is empty, UserInfo2 is sent at most every 0.2 s; the return here
			// only skips that request.
			if (string.IsNullOrEmpty(GameFifo.UserInfo.Name))
			{
				if (Time.realtimeSinceStartup < mWaitTime)
					return;
				Debug.Log("TESTER 206 GetUserInfo2");
				mWaitTime = Time.realtimeSinceStartup + 0.2f;
				GameFifo.SendMsg("UserInfo2");
			}
			// No menu input is read while no screen is shown.
			return;
		}
		else if (ProcessType == EnumDeviceProcessType.Single)
		{
			// Each screen closes as soon as all of its watched slots are good.
			if (GameFifo.Devices[1].Status == enumDeviceStatus.good && IsUserConform == false) SetProcessType(EnumDeviceProcessType.None);
		}
		else if (ProcessType == EnumDeviceProcessType.Double)
		{
			if (GameFifo.Devices[1].Status == enumDeviceStatus.good && GameFifo.Devices[2].Status == enumDeviceStatus.good) SetProcessType(EnumDeviceProcessType.None);
		}
		else if (ProcessType == EnumDeviceProcessType.NoTouch)
		{
			if(GameFifo.Devices[1].Status==enumDeviceStatus.good) SetProcessType(EnumDeviceProcessType.None);
		}
		// The checks above may have just switched to None, which also restored timeScale.
		if (ProcessType == EnumDeviceProcessType.None) return;

		// One message per frame; the first matching key wins, so Enter takes precedence over Left
		// and Right.
		string Msg = GameFifo.GetMsg();
		if (Msg.IndexOf("Key:Enter", 0) >= 0) ChooseButton();
		else if (Msg.IndexOf("Key:Left", 0) >= 0) MoveMenu(-1);
		else if (Msg.IndexOf("Key:Right", 0) >= 0) MoveMenu(+1);
		else if (Msg.IndexOf("Key:Menu", 0) >= 0) GlobalSetting.DeviceCheckExitGame();
		// Escape, F8 or a close message work only while a slot reports bad.
		if (GameFifo.Devices[1].Status == enumDeviceStatus.bad || GameFifo.Devices[2].Status == enumDeviceStatus.bad)
		{
			if (Input.GetKeyDown(KeyCode.Escape)) GlobalSetting.DeviceCheckExitGame();
			else if (Input.GetKeyDown(KeyCode.F8)) GlobalSetting.DeviceCheckExitGame();
			else if (Msg.IndexOf("CloseVelnevoAPP", 0) >= 0) StartCoroutine(GlobalSetting.CloseVelnevoAPP());
		}
	}
	/// <summary>
	/// 取出Unity System/Assets/Resources裡的Photos開頭的圖檔
	/// </summary>
	public Texture2D GetPicture(string key)
	{
		// Whatever LoadTexture2D returns is stored, so later calls never reload that key.
		if (Pictures.Contains(key)) return (Texture2D)Pictures[key];
		Pictures[key] = GlobalSetting.LoadTexture2D("Photos/UI/" + key);
		return (Texture2D)Pictures[key];
	}
	/// <summary>
	/// 依據index跟位置畫出按鈕
	/// </summary>
	private bool DrawButton(int index, float left, float top, float width, float height, Texture2D btnPic1, Texture2D btnPic2)
	{
		// Input.mousePosition counts y from the bottom, GUI rects from the top, so y is flipped.
		int MouseX = (int)Input.mousePosition.x;
		int MouseY = (int)(Screen.height - Input.mousePosition.y);
		Texture2D ShowPic;

		// Tenths within the current second, 0 to 9; the selected button is highlighted in the
		// first half, e.g. at 12.34 s the value 3 highlights it, at 12.78 s the value 7 does not,
		// giving a one-second blink.
		int AnimeValue = (int)((Time.realtimeSinceStartup * 10) % 10);
		if (AnimeValue < 5 && index == ButtonIndex) AnimeValue = 0;
		else AnimeValue = 1;

		bool IsMouseOn = (MouseX >= left && MouseY >= top && MouseX <= left + width && MouseY <= top + height);
		// OnGUI can run several times in one frame while GetMouseButtonUp stays true for that
		// frame; the 0.3 s gap keeps one release from firing twice.
		bool IsClicked = (IsMouseOn && Input.GetMouseButtonUp(0) && ButtonClickTime + 0.3f < Time.realtimeSinceStartup);
		if (IsClicked && IsMouseOn)
		{
			ButtonClickTime = Time.realtimeSinceStartup;
		}
		// Hovering also moves the selection here, playing the move sound only when the index
		// changes; negative indexes only highlight.
		if (IsMouseOn || AnimeValue == 0)
		{
			if (index >= 0)
			{
				if (ButtonIndex != index) SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuMove");
				ButtonIndex = index;
			}
			ShowPic = btnPic2;
		}
		else ShowPic = btnPic1;
		GUI.DrawTexture(new Rect(left, top, width, height), ShowPic, ScaleMode.StretchToFill);

		// A click selects this index and runs its action immediately.
		if (IsClicked && index >= 0)
		{
			ButtonIndex = index;
			ChooseButton();
		}
		return IsClicked;
	}

	/// <summary>
	/// 依據狀態來決定顯示類型
	/// </summary>
	public static void SetProcessType(EnumDeviceProcessType type)
	{
		// On None, the saved timeScale is restored; in the Fighting scene the device(s) for the
		// mode are told they are play devices.
		ProcessType = type;
		if (ProcessType == EnumDeviceProcessType.None)
		{
			if (OldTimeScale != 0) Time.timeScale = OldTimeScale;
			OldTimeScale = 0;
			if (Application.loadedLevelName == "Fighting")
			{
				Debug.Log("loadedLevelName=Fighting >>> SetAsPlayDev ");
				GameFifo.SendDevMsg(1, "SetAsPlayDev");
				if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P) GameFifo.SendDevMsg(2, "SetAsPlayDev");
			}
		}
		else
		{
			// Saving only a nonzero value keeps repeated calls during a pause from overwriting the
			// saved 1 with 0.
			if(Time.timeScale!=0) OldTimeScale = Time.timeScale;
			Time.timeScale = 0;
			ButtonIndex = 0;
			if (ProcessType == EnumDeviceProcessType.Single)
			{
				MaxButtonIndex = 0;
				if (GameFifo.Devices[1].Status != enumDeviceStatus.good) IsCheckDeviceConnect1 = true;
			}
			else if (ProcessType == EnumDeviceProcessType.Double)
			{
				MaxButtonIndex = 0;
				ButtonIndex = 0;
				if (GameFifo.Devices[1].Status != enumDeviceStatus.good) IsCheckDeviceConnect1 = true;
				if (GameFifo.Devices[2].Status != enumDeviceStatus.good) IsCheckDeviceConnect2 = true;
			}
			else if (ProcessType == EnumDeviceProcessType.NoTouch)
			{
				MaxButtonIndex = 0;
				ButtonIndex = 0;
				if (GameFifo.Devices[1].Status != enumDeviceStatus.good) IsCheckDeviceConnect1 = true;
			}
		}
	}
	/// <summary>
	/// 依照ID來決定輸入後動作
	/// </summary>
	private void ChooseButton()
	{
		// Guards against re-entry while an action is running.
		if (IsButtonPushing) return;
		IsButtonPushing = true;
		SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
		if (ProcessType == EnumDeviceProcessType.Single)
		{
			// In every type, index 0 leads to GlobalSetting.DeviceCheckExitGame.
			if (ButtonIndex == 0) GlobalSetting.DeviceCheckExitGame();
		}
		else if (ProcessType == EnumDeviceProcessType.Double)
		{
			if (ButtonIndex == 0) GlobalSetting.DeviceCheckExitGame();
		}
		else if (ProcessType == EnumDeviceProcessType.NoTouch)
		{
			if (ButtonIndex == 0) GlobalSetting.DeviceCheckExitGame();
		}
		IsButtonPushing = false;
	}

	/// <summary>
	/// 移動鍵盤反應
	/// </summary>
	/// <param name="cur"></param>
	private void MoveMenu(int cur)
	{
		// Wraps around: with MaxButtonIndex 2, moving right from 2 gives 0 and left from 0 gives
		// 2; with 0 it always stays 0.
		if (MaxButtonIndex < 0) return;
		ButtonIndex += cur;
		if (ButtonIndex < 0) ButtonIndex = MaxButtonIndex;
		if (ButtonIndex > MaxButtonIndex) ButtonIndex = 0;
	}
}
