/*
 * Drives a choose-screen button that sends back, next, level and place choices to ChooseProcess.
 * Mouse events reach it through the MeshCollider it adds. The menu controller calls SetMenuAction,
 * which runs the same handlers with IsMouseMode cleared, so the pad-connected, disabled and
 * two-player checks are skipped. ChooseType selects the action and NextStep its argument.
 */
using UnityEngine;

public class MenuChooseButton : MonoBehaviour {
	
	public Texture2D texture1;
	public Texture2D texture2;
	
	private GameObject ChooseObj;
	private ChooseProcess CP;
	
	public int ChooseType = 0;
	public int NextStep = 1;
	
	private float ClickTime = 0;
	
	private bool IsMouseMode = true;
	
	public bool IsEnabled = true;
				
	// Use this for initialization
	void Awake() 
	{
		if(texture1 != null && ChooseType == 0)
		{
			GlobalSetting.RefreshLangTexture(gameObject);
			GlobalSetting.RefreshLangTexture(ref texture1);
			GlobalSetting.RefreshLangTexture(ref texture2);
		}

		gameObject.AddComponent<MeshCollider>();
		ChooseObj = GameObject.Find("ChooseProcess");
		if (ChooseObj)
		{
			CP = ChooseObj.GetComponent<ChooseProcess>();
		}
	}
	
	/// <summary>
	/// Actions 0, 1 and 2 are exit, enter and press, while 10 and 11 only change selection.
	/// IsMouseMode is restored afterwards, so it is false only during the call.
	/// </summary>
	public void SetMenuAction(int ActionType)
	{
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
		
		if(IsMouseMode && IsEnabled == false)
		{
			return;
		}

		if(GlobalSetting.GetGameObjectEnabled(gameObject) == false)
		{
			return;
		}
		
		// Clicks within 0.1 seconds of the last accepted one are ignored.
		if (Time.time < ClickTime)
		{
			return;
		}
		
		ClickTime = Time.time + 0.1f;
		
		if (CP == null)
		{
			return;
		}
		
		// In touch mode a tap also runs the hover path, so the button is highlighted before it
		// acts.
		if(MainProcess.IsTouchMode && IsMouseMode)
		{
			OnMouseEnter();
		}
		
		int NextID = 0;
		
		// Back runs before the two-player check below, so it still works by mouse in 2P mode,
		// while the other types do not.
		if(ChooseType == 0 && NextStep == 1)
		{
			CP.GoBack();
		}
				
		if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P && IsMouseMode == true)
		{
			return;
 		}

		if(ChooseType == 1)
		{
			CP.GoNext();
		}
		else if(ChooseType == 3)
		{
			// Cycles levels 0 to 2: level 2 with NextStep 1 gives 3, which wraps to 0, and level 0
			// with NextStep -1 wraps to 2. NextStep 0 confirms instead of cycling.
			NextID = MainProcess.GameLevel + NextStep;
			
			if (NextID < 0)
			{
				NextID = 2;
			}
			
			if (NextID > 2)
			{
				NextID = 0;
			}
			
			if (NextStep == 0)
			{
				SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
				CP.GoNext();
			}
			else
			{
				CP.ChooseLevel(NextID);
			}
		}
		else if (ChooseType == 4)
		{
			SoundProcess.SoundPlay((int)ESoundFile.Menu, "MenuConform");
			CP.GoNext();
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
		
		if(IsMouseMode && IsEnabled == false)
		{
			return;
		}

		if(GlobalSetting.GetGameObjectEnabled(gameObject) == false)
		{
			return;
		}
				
		if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P && IsMouseMode == true)
		{
			return;
		}
		
		if(IsMouseMode && ChooseType != 3)
		{
			CP.MoveToObject(gameObject);
		}
		
		SetSelected(true);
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
		
		if(IsMouseMode && IsEnabled == false)
		{
			return;
		}
		
		if(GlobalSetting.GetGameObjectEnabled(gameObject) == false)
		{
			return;
		}			
		
		if (MainProcess.GameMode == (int)EnumGameMode.EnumGameMode_2P && IsMouseMode == true)
		{
			return;
		}
		
		SetSelected(false);
	}
	
	/// <summary>
	/// Type 1 reports the player and returns without a texture swap, and type 3 with NextStep 0
	/// keeps its texture. Type 4 reports the place on select and then swaps textures like the rest.
	/// </summary>
	private void SetSelected(bool isSelected)
	{
		if(GlobalSetting.GetGameObjectEnabled(gameObject) == false)
		{
			return;
		}

		if(ChooseType == 1)
		{
			if (isSelected == true)
			{
				CP.ChoosePlayer(NextStep);
			}
			
			return;
		}
		else if (ChooseType == 3)
		{
			if (NextStep == 0)
			{
				return;
			}
		}
		else if (ChooseType == 4)
		{
			if (isSelected == true)
			{
				CP.ChoosePlace(NextStep);
			}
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
