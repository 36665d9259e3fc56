/*
 * Shows a downloaded full-screen image and turns an X key press into a game-switch command sent
 * through GameFifo. Show starts the download and enables drawing after one second. Once a command
 * is sent, Update polls GameFifo.sSwitchGameResultMessage each frame: a reply of 0 or -1 exits the
 * game, and any other code shows a message dialog. OnGUI, Update, DYMsgUpdate and Show all return
 * early while MDefineCenter.Instance().mShowDyMsn is false.
 */
using UnityEngine;
using System.Collections;

public class DYMsgManager : MonoBehaviour 
{
	/// <summary>
	/// WaitEnable sets this true one second after Show. WaitDisable, or a switch result of 0 or -1,
	/// sets it false again. It gates both drawing and key handling.
	/// </summary>
	public static bool IsEnable = false;              	// 是否啟動顯示字串

	public static DYMsgManager Me = null;
	/// <summary>
	/// True from InvokeSendMsg until a reply is read or the two-second wait runs out;
	/// LookSwitchGameResult polls only while it is set.
	/// </summary>
	private static bool IsSwitchGame = false;             	// 已送出切換遊戲要求
	private static bool IsDisplayMessage = false;         	// 顯示遊戲訊息

	private Texture2D ErrorMsgPic       = null;           	// 錯誤訊息背景圖
	private Texture2D OKButtonPic       = null;           	// 確認鈕圖

	/// <summary>
	/// DYMsgUpdate ignores every key while this is set. OnGUI clears it on each frame the dialog is
	/// shown, so Enter or Menu can still close the dialog.
	/// </summary>
	public static bool WaitSwitchGame = false;            	// 按下STRAT鈕後即不允許擴充通訊，直到切換完成
	public static bool mFirstShow = false;

	private float mWaitSwitchResultTime = 0.0f;           	// 等待切換完成的回應
	

	private static string GameID = "123";              // 遊戲編號
	private static string LanID =  "CHS"; 	 	      	// 語系編號

	private GUIStyle myStyle;
	private string mWarningText1 = "内存空间不足，请前往 “星河游戏中心” \n开启该游戏，以进行本活动!!!\n\n客服专线：000-0000-0000";
	private string mWarningText2 = "此机型不支持本活动，敬请见谅!!!\n\n客服专线：000-0000-0000";

	private string mShowText = "??";


	public Font mChineseFont;
	/// <summary>
	/// Assigns Me so that Show reuses this instance, and DontDestroyOnLoad keeps it alive across
	/// scene loads.
	/// </summary>
	void Awake ()
	{		
		mChineseFont = Resources.Load("Font/FONT_HY") as Font;
			
		DontDestroyOnLoad(gameObject);
		
		Me = this;
		
		DYMsgDownload.Init(GameID,LanID);

		ErrorMsgPic = (Texture2D)Resources.Load("ServerMessage/DialogBg001");

		myStyle = new GUIStyle();
		myStyle.font = mChineseFont;
		myStyle.normal.textColor = Color.black;
	}

	void OnGUI ()
	{        
		if(MDefineCenter.Instance().mShowDyMsn == false)
			return;
		
		
		if (!IsEnable) return;
		
		// 下載動態畫面
		if(!DYMsgDownload.IsFinish)  return;
		
		// 判斷裝置狀態
        if(DeviceProcess.ProcessType == EnumDeviceProcessType.Single)
        {
            // Single mode needs device 1 playing and double mode needs devices 1 and 2. Any other
            // process type draws without a device check.
            if(GameFifo.Devices[1].Status != enumDeviceStatus.Plaing) return;
        }
        else if(DeviceProcess.ProcessType == EnumDeviceProcessType.Double)
        {
            if(GameFifo.Devices[1].Status != enumDeviceStatus.Plaing) return;
            if(GameFifo.Devices[2].Status != enumDeviceStatus.Plaing) return;
        }
		
		// 顯示動態畫面
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), DYMsgDownload.MsgTexture);
		
		// 顯示錯誤訊息
		if (IsDisplayMessage)
		{
			WaitSwitchGame = false;

			float width;
			float height;
			
			width = 453;
			height = 214;
			
			GUI.depth = 110;
			// Centers the 453x214 dialog: on a 1280x720 screen its corner is at (413.5, 253), and
			// the label below sits 30 and 40 pixels inside that corner.
			GUI.DrawTexture(new Rect(Screen.width/2 - width/2, Screen.height/2 - height/2 , width,height), ErrorMsgPic);
				
			float xx;
			float yy;
			
			xx = 108.5f;
			yy = 45.5f;


			GUI.Label(new Rect(Screen.width/2 - width/2+30, Screen.height/2 - height/2+40 , width,height), mShowText,myStyle);
		}
	}

	void Update () {
		if(MDefineCenter.Instance().mShowDyMsn == false)
			return;

		LookSwitchGameResult();
	}

	void LookSwitchGameResult ()
	{
		// 待切換遊戲結果
		if (IsSwitchGame)
		{
			// 尚未回應結果
			if (string.IsNullOrEmpty(GameFifo.sSwitchGameResultMessage))
            {
				Debug.Log("Mira:  IsNullOrEmpty == true");
				mWaitSwitchResultTime += Time.deltaTime;
                // Gives up after about 2 seconds with no reply. This clears IsSwitchGame and
                // WaitSwitchGame so keys are read again and another X press can send a new request.
                if(mWaitSwitchResultTime > 2)
                {
                    IsSwitchGame = false;
                    WaitSwitchGame = false;
                    mWaitSwitchResultTime = 0;
                }
				return;
			}

			mWaitSwitchResultTime = 0;
			
			int Result=255;
			// On a non-numeric reply TryParse sets Result to 0, so the initial 255 never survives
			// and such a reply takes the success branch.
			int.TryParse(GameFifo.sSwitchGameResultMessage, out Result);
  		      switch(Result)
			{
			case 0:
				// 切換成功
				Debug.Log("DYMsgManager 0 - Mira");
				IsEnable = false;
				GameFifo.sSwitchGameResultMessage = string.Empty;
				GlobalSetting.ExitGame();
			break;
				
			case -1:
				// 切換失敗
				IsEnable = false;
				GameFifo.sSwitchGameResultMessage = string.Empty;
				GlobalSetting.ExitGame();
			break;
				
			// Codes -4 and -3 show fixed warning texts. Any other code is shown as its number, so
			// a reply of "-2" displays -2.
			case -4:
				// 記憶卡沒東西
				Debug.Log("DYMsgManager -2 - Mira");
				IsDisplayMessage = true;
				mShowText = mWarningText1;
			break;
				
			case -3:
				// 機型不支援
				Debug.Log("DYMsgManager -3 - Mira");
				 mShowText = "-3";
				 mShowText = mWarningText2;
				IsDisplayMessage = true;
			break;

			default:
				 mShowText = Result.ToString();
				IsDisplayMessage = true;
			break;
			}
			     
			// For the dialog cases the reply string stays set; a later key handled in DYMsgUpdate
			// clears it.
			IsSwitchGame = false;
		}
	}

	public void DYMsgUpdate (string iInputMsg)
	{
		if(MDefineCenter.Instance().mShowDyMsn == false)
			return;
		
		
		if (!IsEnable) return;
		
		// 下載動態畫面
		if(!DYMsgDownload.IsFinish)  return;
		
		// 待切換遊戲結果
		if (WaitSwitchGame) return;

		if (iInputMsg == string.Empty) return;

		// enter
		if (iInputMsg.IndexOf("Key:X") >= 0)
		{            
			Debug.Log("Mira: "+iInputMsg);
			// 正常按下X鈕觸發
			if (DYMsgDownload.Command != string.Empty)
			{
				
				if (DYMsgDownload.Command == string.Empty || DYMsgDownload.Command == null)
				{
					StartCoroutine(WaitDisable());
					WaitSwitchGame = false;
					GameFifo.sSwitchGameResultMessage = string.Empty;
				}
                else
                {
                    if (!IsSwitchGame)
                    {
                        WaitSwitchGame = true;
						InvokeSendMsg();
                    }

                    // With the dialog up, X still sends a fresh request above. WaitSwitchGame is
                    // then released and the old reply cleared, so keys stay live while the new
                    // reply is awaited.
                    if(IsDisplayMessage)
                    {
                        WaitSwitchGame = false;
                        GameFifo.sSwitchGameResultMessage = string.Empty;
                    }

				}
			}
		}
		else if (iInputMsg.IndexOf("Key:Enter") >= 0)
		{
			// Enter and Menu both close through WaitDisable, so the image and dialog disappear one
			// second later rather than at once.
			StartCoroutine(WaitDisable());
			WaitSwitchGame = false;
			// 異常直接關閉視窗
			GameFifo.sSwitchGameResultMessage = string.Empty;
		}
		// back
		else if (iInputMsg.IndexOf("Key:Menu") >= 0)
		{
			StartCoroutine(WaitDisable());
			WaitSwitchGame = false;
			// 異常直接關閉視窗 
			GameFifo.sSwitchGameResultMessage = string.Empty;
		}
	}

	private void InvokeSendMsg ()
	{
		IsSwitchGame = true;
		GameFifo.SendMsg(DYMsgDownload.Command);
	}


	public static void Show ()
	{
		if(MDefineCenter.Instance().mShowDyMsn == false)
			return;
		
		
		if (Me == null)
		{
			GameObject go = new GameObject();
			go.name = "DYMsgManager";
			Me = go.AddComponent<DYMsgManager>();
		}

		Me.StartCoroutine(WaitEnable());
		Me.StartCoroutine(DYMsgDownload.DownloadThread());

	}

	public static IEnumerator WaitEnable ()
	{
		yield return new WaitForSeconds(1f);
		IsEnable = true;
	}

	public static IEnumerator WaitDisable ()
	{
		yield return new WaitForSeconds(1f);
		IsEnable = false;
		IsDisplayMessage = false;
	}
}
