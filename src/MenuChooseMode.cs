/*
 * Runs a main-menu or settings button. Hovering highlights it, tells whichever MenuProcess,
 * SettingProcess and ChooseProcess exist to move their cursor to it, and plays feedback. A click
 * saves or resets settings, sets the game mode, or loads a scene or exits. The menu controller
 * reaches the same handlers through SetMenuAction.
 */
using UnityEngine;

public class MenuChooseMode : MonoBehaviour {
	
	public int ButtonType = 0;
	public int GameMode = 0;
	
	public Texture2D texture1;
	public Texture2D texture2;
	
	public string LoadSenceName = string.Empty;
	
	private MenuProcess MP = null;
	private ChooseProcess CP = null;
	private SettingProcess SP = null;
	
	private float ClickTime = 0;
	
	private bool IsMouseMode = true;
	
	void Awake() 
	{
		GlobalSetting.RefreshLangTexture(gameObject);
		GlobalSetting.RefreshLangTexture(ref texture1);
		GlobalSetting.RefreshLangTexture(ref texture2);
		
		gameObject.AddComponent<MeshCollider>();
		GameObject MPObj;
		MPObj = GameObject.Find("MenuProcess");
		if (MPObj)
		{
			MP = MPObj.GetComponent<MenuProcess>();
		}
		MPObj = GameObject.Find("ChooseProcess");
		if (MPObj)
		{
			CP = MPObj.GetComponent<ChooseProcess>();
		}
		MPObj = GameObject.Find("SettingProcess");
		if (MPObj)
		{
			SP = MPObj.GetComponent<SettingProcess>();
		}
	}
	
	/// <summary>
	/// Ignores calls that arrive while an earlier call on this button is still running.
	/// MenuProcess.MoveToObject calls back here through MoveMenu, and this check stops that loop
	/// from recursing. Actions are 0 exit, 1 enter, 2 press, and 10 or 11 for texture only.
	/// </summary>
	public void SetMenuAction(int ActionType)
	{
		if(!IsMouseMode)
		{
			return;
		}
		
		IsMouseMode = false;
		
		if(ActionType == 0)
		{
			OnMouseExit();
		}
		else if(ActionType == 1)
		{
			OnMouseEnter();
		}
		else if(ActionType == 2)
		{
			OnMouseDown();
		}
		else if(ActionType == 10)
		{
			SetSelected(false);
		}
		else if (ActionType == 11)
		{
			SetSelected(true);
		}
		
		IsMouseMode = true;
	}
		
	private void OnMouseDown()
	{
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)
		{
			return;
		}
		
		if(IsMouseMode && GameFifo.Devices[(int)enumDevice.Pad].Status == enumDeviceStatus.Connect)
		{
			return;
		}
		
		if(GlobalSetting.GetGameObjectEnabled(gameObject) == false)
		{
			return;
		}
		
		if (Time.time < ClickTime)
		{
			return;
		}
		
		ClickTime = Time.time + 0.1f;
		
		// Only positive GameMode values overwrite the global mode, so 0 leaves the current mode as
		// it is.
		if(GameMode > 0)
		{
			MainProcess.GameMode = GameMode;
		}
		
		// Type 5 writes the current sound, music, resolution and quality levels to PlayerPrefs and
		// applies quality, and type 6 resets through SettingProcess. Both still go on to the scene
		// checks below.
		if(ButtonType == 5)
		{
			PlayerPrefs.SetFloat("SoundLevel", SoundProcess.SoundLevel);
			PlayerPrefs.SetFloat("MusicLevel", SoundProcess.MusicLevel);
			
			PlayerPrefs.SetInt("ResolutionLevel", GlobalSetting.ResolutionLevel);
			PlayerPrefs.SetInt("QualityLevel", GlobalSetting.QualityLevel);
			GlobalSetting.SetQualitySetting();
			
			SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
		}
		else if(ButtonType == 6)
		{
			SP.DoDefault();
			SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
		}
		else if(LoadSenceName == "ChooseMenu")
		{
			SoundProcess.SoundPlay(1, "MotionArcher");
		}
		else
		{
			SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
		}
		
		// GameMode 4 sends a message and exits instead of loading a scene, and an empty
		// LoadSenceName loads nothing.
		if(GameMode == 4)
		{
			GameFifo.SendMsg("GetFullVersion");
		    GlobalSetting.ExitGame();
		}
		else if(LoadSenceName == "exit")
		{
		    GlobalSetting.ExitGame();
		}
		else if(LoadSenceName.Length > 0)
		{
			if(LoadSenceName == "Fighting")
			{
				Loading.OpenLoading();
			}
			
			Application.LoadLevel(LoadSenceName);
		}
	}
	
	private void OnMouseEnter()
	{
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)
		{
			return;
		}
		
		if(IsMouseMode && GameFifo.Devices[(int)enumDevice.Pad].Status == enumDeviceStatus.Connect)
		{
			return;
		}
		
		if(GlobalSetting.GetGameObjectEnabled(gameObject) == false)
		{
			return;
		}
		
		// Only type 0 buttons move the main menu cursor.
		if(ButtonType == 0 &&  MP != null)
		{
			MP.MoveToObject(gameObject);
		}
		
		if(SP != null)
		{
			SP.MoveToObject(gameObject);
		}
		
		if(CP != null)
		{
			CP.MoveToObject(gameObject);
		}

		SetSelected(true);
		
		if(gameObject.animation != null)
		{
			gameObject.animation.Play("Button_shak");
		}
		
		SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuMove");
	}

	private void OnMouseExit()
	{
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)
		{
			return;
		}
		
		if(IsMouseMode && GameFifo.Devices[(int)enumDevice.Pad].Status == enumDeviceStatus.Connect)
		{
			return;
		}
		
		SetSelected(false);
	}
	
	public void SetSelected(bool isSelected)
	{		
		if(GlobalSetting.GetGameObjectEnabled(gameObject) == false)
		{
			return;
		}

		if (isSelected)
		{
			renderer.material.mainTexture = texture2;
		}
		else
		{
			renderer.material.mainTexture = texture1;
		}
	}
}
