/*
 * Controls the main menu. Menus maps keys of the form "m{row},{column}" to button objects, and
 * MenuRow and MenuColumn name the highlighted one. Update reads key strings from GameFifo and
 * moves the cursor or presses the current button, unless the message manager or achievement list
 * takes the input. OnGUI keeps re-selecting the current button. Every change reaches the buttons
 * through SetMenuAction, which forwards to their MenuChooseMode, and those buttons call
 * MoveToObject back when hovered.
 */
using UnityEngine;
using System.Collections;

public class MenuProcess : MonoBehaviour
{
	private Hashtable Menus = new Hashtable();
	
	private int MenuRow = 0;
	private int MenuColumn = 0;
	
	private float ClickTime = 0;
	private float HilightTime = 0;
	private bool IsHilight = true;
	
	private GameObject OldHilightMenu;
	
	private GameObject ControlUI;
	private GameObject ControlScene;
	private GameObject ControlFire;
	
	// Use this for initialization
	void Start ()
	{
		ControlUI = GameObject.Find("MotionArcher_UI_main interface");
		ControlScene = GameObject.Find("SenceMenu");
		ControlFire = GameObject.Find("Directional light_UI");
		
		GlobalSetting.RefreshLangTexture(GameObject.Find("Logo"));
		
		Time.timeScale = 1;

		MainProcess.IsTouchMode = false;

		MainProcess.GameMode = (int)EnumGameMode.EnumGameMode_1P;
		DeviceProcess.IsCheckDevice = GameFifo.IsCheckDevice;
		
		GlobalSetting.Init();
		
		GameFifo.SetFifoScene(1, (int)EnumTypeScene.CheckDevice);
		GameFifo.SetFifoScene(2, (int)EnumTypeScene.CheckDevice);

		SetMenus();

		ControlUI.transform.FindChild("Achievment").gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Demo builds fill rows 0 to 4 with Buy_All last and disable the two-player button. Full
	/// builds put two-player at row 1 and deactivate Buy_All. Row 0 starts highlighted.
	/// </summary>
	public void SetMenus()
	{
		Debug.Log("SetMenus GameFifo.IsDemo = " + GameFifo.IsDemo);
		if (GameFifo.IsDemo)
		{
			Menus["m0,0"] = GameObject.Find("Button_Single pair of war");
			Menus["m1,0"] = GameObject.Find("Button_Training mode");
			Menus["m2,0"] = GameObject.Find("Button_Game options");
			Menus["m3,0"] = GameObject.Find("Button_Quit game");
			Menus["m4,0"] = GameObject.Find("Button_Buy_All");
			GlobalSetting.SetGameObjectEnabled(GameObject.Find("Button_Double battle"), false);
		}
		else
		{
			Menus["m0,0"] = GameObject.Find("Button_Single pair of war");
			Menus["m1,0"] = GameObject.Find("Button_Double battle");
			Menus["m2,0"] = GameObject.Find("Button_Training mode");
			Menus["m3,0"] = GameObject.Find("Button_Game options");
			Menus["m4,0"] = GameObject.Find("Button_Quit game");
			GameObject.Find("Button_Buy_All").SetActiveRecursively(false);
		}

		OldHilightMenu = (GameObject)Menus["m0,0"];
	}
	
	public void RefreshMenuTexture()
	{
		Debug.Log("RefreshMenuTexture LangCode = " + GameFifo.LangCode);
	}

    private void OnGUI()
    {
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)
		{
			return;
		}
		
		GlobalSetting.ShowMouse();
		
		string key = "m" + MenuRow + "," + MenuColumn;
		
		// Toggles IsHilight every 0.3 seconds, then re-sends action 11 so the current button keeps
		// its selected texture on every GUI event.
		if (Time.time > HilightTime)
		{
			IsHilight = !IsHilight;
			HilightTime += 0.3f;
		}
		
		int ActionType = 11;

		if (Menus.Contains(key))
		{
			SetMenuAction((GameObject)Menus[key], ActionType);
		}
    }
	
	// Update is called once per frame
	void Update ()
	{
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)
		{
			return;
		}
		
		if(GameFifo.IsAndroid == true)
		{
			CheckPadInput();
		}
		
		string GameKey = GameFifo.GetMsg();
		
		// While the message manager is enabled it receives every key and the menu ignores them.
		if(DYMsgManager.IsEnable)
		{
			DYMsgManager.Me.DYMsgUpdate(GameKey);

			return;
		}
		
		// While the achievement list is open, keys page or close it and X shows the message
		// manager; the menu itself gets nothing.
		if (MAchivementUIManager.Instance().mUI == null)
		{
			if (GameKey.IndexOf("Key:X") >= 0)
			{		
				MAchivementUIManager.Instance().OpenListUI();
			}
		}
		else if(MAchivementUIManager.Instance().mUI != null)
		{	
			if (GameKey.IndexOf("Key:Up") >= 0)
			{
				MAchivementUIManager.Instance().ToPageGO(1);
			}
			else if (GameKey.IndexOf("Key:Down") >= 0)
			{
				MAchivementUIManager.Instance().ToPageGO(-1);
			}
			else if (GameKey.IndexOf("Key:Menu", 0) >= 0)
			{
				MAchivementUIManager.Instance().CloseListUI();
			}
			else if (GameKey.IndexOf("Key:X") >= 0)
			{
				DYMsgManager.Show();
			}
			return;
		}
		
		if (GameKey.IndexOf("Key:Enter", 0) >= 0)
		{
			string key = "m" + MenuRow + "," + MenuColumn;
			
			if (Menus.Contains(key))
			{
				SetMenuAction((GameObject)Menus[key], 2);
			}
		}
		else if (GameKey.IndexOf("Key:Up", 0) >= 0)
		{
			MoveMenu(-1, 0);
		}
		else if (GameKey.IndexOf("Key:Down", 0) >= 0)
		{
			MoveMenu(1, 0);
		}
		else if (GameKey.IndexOf("Key:Left", 0) >= 0)
		{
			MoveMenu(0, -1);
		}
		else if (GameKey.IndexOf("Key:Right", 0) >= 0)
		{
			MoveMenu(0, 1);
		}
		else if (GameKey.IndexOf("CloseVelnevoAPP", 0) >= 0)
		{
		    StartCoroutine(GlobalSetting.CloseVelnevoAPP());
		}
	}
	
	/// <summary>
	/// Un-highlights the old entry, then steps, and a vertical move resets the column to 0. Past
	/// the end, moving down or right wraps to 0, while moving up or left scans to the last existing
	/// entry. With rows 0 to 4, Up from row 0 tries row -1 and lands on row 4, and Left in a
	/// one-column row lands on column 0. A disabled target is skipped by repeating the same step.
	/// </summary>
	public void MoveMenu(int row, int column)
	{
		if (OldHilightMenu)
		{
			SetMenuAction(OldHilightMenu, 0);
		}
		
		string key = "";
		
		if (row == 0)
		{
			MenuColumn = MenuColumn + column;
		}
		else
		{
			MenuRow = MenuRow + row;
			MenuColumn = 0;
		}
		
		key = "m" + MenuRow + "," + MenuColumn;
		if (!Menus.Contains(key))
		{
			if (column > 0)
			{
				MenuColumn = 0;
			}
			else if (column < 0)
			{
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
		
		key = "m" + MenuRow + "," + MenuColumn;
		if (Menus.Contains(key))
		{
			GameObject HilightMenu = (GameObject)Menus[key];
			if (GlobalSetting.GetGameObjectEnabled(HilightMenu))
			{
				if (OldHilightMenu)
				{
					SetMenuAction(OldHilightMenu, 0);
				}

				OldHilightMenu = HilightMenu;
				SetMenuAction(HilightMenu, 1);
			}
			else
			{
				MoveMenu(row, column);
			}
		}
	}
	
	/// <summary>
	/// Finds obj by name in rows 0 to 6 and columns 0 to 2, stopping each row at its first missing
	/// column. It then moves there by row and column deltas, so MoveMenu does the highlighting.
	/// </summary>
	public void MoveToObject(GameObject obj)
	{
		string key;
		GameObject HilightMenu;
		
		for(int Row = 0 ; Row <= 6 ; Row++)
		{
			for(int Column = 0 ; Column <= 2 ; Column++)
			{
				key = "m" + Row + "," + Column;
				if (!Menus.Contains(key))
				{
					break;
				}
				
				HilightMenu = (GameObject)Menus[key];
				if (HilightMenu.name == obj.name)
				{
					if (MenuRow != Row)
					{
						MoveMenu(Row - MenuRow, 0);
					}
					if (MenuColumn != Column)
					{
						MoveMenu(0, Column - MenuColumn);
					}
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// On Android, a left press or tap, at most once per 0.5 seconds, raycasts from UICamera and
	/// sends enter then press to whatever it hits. Objects without MenuChooseMode ignore both,
	/// though OldHilightMenu still becomes the hit object.
	/// </summary>
	public void CheckPadInput()
	{
		if (Input.GetMouseButtonDown(0) == false)
		{
			return;
		}

		if (Time.time < ClickTime)
		{
			return;
		}
		
		ClickTime = Time.time + 0.5f;

		GameObject CameraObj;
		RaycastHit hit = new RaycastHit();
		
		CameraObj = GameObject.Find("UICamera");
		if (!CameraObj)
		{
			return;
		}
		
		Ray ray = CameraObj.camera.ScreenPointToRay(Input.mousePosition);
				
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			GameObject hitObj = hit.transform.gameObject;
			OldHilightMenu = hitObj;
			SetMenuAction(hitObj, 1);
			SetMenuAction(hitObj, 2);
		}
	}
	
	public void SetMenuAction(GameObject hitObj, int ActionType)
	{
		MenuChooseMode ChooseMode = hitObj.GetComponent<MenuChooseMode>();
		
		if(ChooseMode)
		{
			ChooseMode.SetMenuAction(ActionType);
		}
	}
}
