/*
 * Handles one settings option button: hover or controller selection swaps between its two
 * textures, and a press only plays a sound. Mouse hover also tells SettingProcess to move its
 * cursor here.
 */
using UnityEngine;

public class MenuChooseOption : MonoBehaviour 
{
	
	public Texture2D Texture1;
	public Texture2D Texture2;

	public int SettingType = 0;
		
	private GameObject SettingObj;
	private SettingProcess SP;
	
	public float NextStep = 0.1f;
	
	private bool IsMouseMode = true;

	// Use this for initialization
	void Awake() 
	{
		gameObject.AddComponent<MeshCollider>();
		SettingObj = GameObject.Find("SettingProcess");
		if (SettingObj)
		{
			SP = SettingObj.GetComponent<SettingProcess>();
		}
	}
			
	/// <summary>
	/// Actions 2 and 3 both run the press handler. IsMouseMode is false only during the call, which
	/// disables the pad-connected check and skips SP.MoveToObject.
	/// </summary>
	public void SetMenuAction(int ActionType)
	{
		IsMouseMode = false;
		
		if(ActionType == 0)
		{
			DoMouseExit();
		}
		else if(ActionType == 1)
		{
			DoMouseEnter();
		}
		else if(ActionType == 2)
		{
			DoMouseDown();
		}
		else if(ActionType == 3)
		{
			DoMouseDown();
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
		
	private void DoMouseDown()
	{
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)
		{
			return;
		}

		if(IsMouseMode && GameFifo.Devices[(int)enumDevice.Pad].Status == enumDeviceStatus.Connect)
		{
			return;
		}

		SoundProcess.SoundPlay(1, "MenuMove");
	}

	private void DoMouseEnter()
	{
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)
		{
			return;
		}
		
		if(IsMouseMode && GameFifo.Devices[(int)enumDevice.Pad].Status == enumDeviceStatus.Connect)
		{
			return;
		}

		if(IsMouseMode)
		{
			SP.MoveToObject(gameObject);
		}
		
		SetSelected(true);
	}

	private void DoMouseExit()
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
		
	/// <summary>
	/// Unlike the other menu buttons, this does not check whether the object is enabled.
	/// </summary>
	public void SetSelected(bool isSelected)
	{
		if (isSelected)
		{
			renderer.material.mainTexture = Texture2;
		}
		else
		{
			renderer.material.mainTexture = Texture1;
		}
	}
}
