/*
 * Drives the settings screen: four sliders for music, sound effects, resolution and quality, plus
 * three buttons in row 4, navigated by key messages from GameFifo or by the mouse. Start reads the
 * slider track ends from the scene, fills the Menus grid and shows the stored levels. Update then
 * polls mouse and keys each frame, while OnGUI makes whichever cell MenuRow and MenuColumn point
 * at blink. Every value change goes through a Show*Level method, which clamps it, stores it in
 * SoundProcess or GlobalSetting and moves the matching knob.
 */
using UnityEngine;
using System.Collections;

public class SettingProcess : MonoBehaviour {

// Use this for initialization
	void Start () {
		GlobalSetting.RefreshLangTexture(GameObject.Find("Music Design"));
		cam = GameObject.Find("UICamera");

		GlobalSetting.Init();
		
		// The track ends are read from where the first two knobs sit in the scene, before any Show
		// call moves them.
		GameObject Obj = GameObject.Find("SlidingButton_1");
		MinX = Obj.transform.position.x;
		Obj = GameObject.Find("SlidingButton_2");
		MaxX = Obj.transform.position.x;
		
		// Keys follow "m{row},{column}"; rows 0 to 3 hold one slider each, and row 4 holds three
		// buttons.
		Menus["m0,0"] = GameObject.Find("SlidingButton_1");
		Menus["m1,0"] = GameObject.Find("SlidingButton_2");
		Menus["m2,0"] = GameObject.Find("SlidingButton_3");
		Menus["m3,0"] = GameObject.Find("SlidingButton_4");
		Menus["m4,0"] = GameObject.Find("Button_Back");
		Menus["m4,1"] = GameObject.Find("Button_Default value");
		Menus["m4,2"] = GameObject.Find("Button_Confirmation");
		
		ShowMusicLevel(SoundProcess.MusicLevel);
		ShowSoundLevel(SoundProcess.SoundLevel);
		ShowResolutionLevel(GlobalSetting.ResolutionLevel);
		ShowQualityLevel(GlobalSetting.QualityLevel);
	}
	
	/// <summary>
	/// -1 means nothing is highlighted yet; the first Update steps down to row 0.
	/// </summary>
	private int MenuRow=-1;
	private int MenuColumn=0;
	private int RowCount=3;
	private float MoveTime=0;
	
	private GameObject OldHilightMenu;
	private GameObject cam;
	
	private float MinX = 4.91291f;
	private float MaxX = 0.2753487f;
	private GameObject MouseDownButton;
	private Vector3 offSet=Vector3.zero;
	private Hashtable Menus = new Hashtable();
	
	void ShowMusicLevel(float val){
		if(val > 1)	val = 1;
		if(val < 0)	val = 0;
		SoundProcess.MusicLevel = val;
		SoundProcess.SetSoundVolume(0, 1);
		MoveSlidingButton(GameObject.Find("SlidingButton_1"),val);
	}
	void ShowSoundLevel(float val){
		if(val > 1)	val = 1;
		if(val < 0)	val = 0;
		SoundProcess.SoundLevel = val;
		SoundProcess.SetSoundVolume(1, 1);
		MoveSlidingButton(GameObject.Find("SlidingButton_2"),val);
	}
	void ShowResolutionLevel(float val){
		if(val > 2)	val = 2;
		if(val < 0)	val = 0;
		GlobalSetting.ResolutionLevel = (int)val;
		// Level 0, 1 or 2 maps to knob position 0, 0.5 or 1 along the track.
		MoveSlidingButton(GameObject.Find("SlidingButton_3"),val/2);
		GlobalSetting.SetResolutionLevel();
	}
	void ShowQualityLevel(float val){
		if(val > 1)	val = 1;
		if(val < 0)	val = 0;
		GlobalSetting.QualityLevel = (int)val;
		MoveSlidingButton(GameObject.Find("SlidingButton_4"),val/1);
	}
	void MoveSlidingButton(GameObject obj,float val){
		Vector3 pos = obj.transform.position;
		pos.x = MinX + (MaxX - MinX)*val;
		obj.transform.position = pos;
	}

	void OnGUI(){
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)	return;
		GlobalSetting.ShowMouse();

		string iKey="m"+MenuRow+","+MenuColumn;
		// Hundredths of a second since MoveTime, modulo 100, so the highlight alternates between
		// action 10 and action 11 every half second.
		int ani = (int)((Time.time - MoveTime)*100)%100;
 		if(ani < 50){
			ani=10;
		}else{
			ani=11;
		}	
		if(Menus.Contains(iKey)){	
			SetMenuAction((GameObject)Menus[iKey], ani);
		}
	}
	void Update () {
		if(DeviceProcess.ProcessType != EnumDeviceProcessType.None)	return;
		if(DYMsgManager.IsEnable)	return;
		CheckPadInput();
		
		if(MenuRow < 0){
			MoveMenu(1,0);			
		}
		
		string message = GameFifo.GetMsg();		
		if(message.IndexOf("Key:Enter",0) >= 0){
			string iKey="m"+MenuRow+","+MenuColumn;
			if(Menus.Contains(iKey)){	
				SetMenuAction((GameObject)Menus[iKey], 2);
			}
		}else if (message.IndexOf("Key:Up",0) >= 0){
			MoveMenu(-1,0);
		}else if (message.IndexOf("Key:Down",0) >= 0){
			MoveMenu(1,0);
		}else if (message.IndexOf("Key:Left",0) >= 0){
			MoveMenu(0,-1);
		}else if (message.IndexOf("Key:Right",0) >= 0){
			MoveMenu(0,1);
		}else if(message.IndexOf("CloseVelnevoAPP",0) >= 0){
			StartCoroutine(GlobalSetting.CloseVelnevoAPP());
		}
	}	
	public void MoveMenu(int row,int column){
		// Backdating by half a second starts the blink in its second phase: an elapsed 0.5 gives
		// 50, so action 11.
		MoveTime = Time.time - 0.5f;
		string iKey="";
		// Left or right on a slider row changes that setting, by 0.1 for volumes or by 1 for
		// levels, and leaves the highlight where it is.
		if(MenuRow >=0 && MenuRow <= RowCount && column != 0){
			if(MenuRow == 0){
				ShowMusicLevel(SoundProcess.MusicLevel+column*0.1f);				
			}else if(MenuRow == 1){
				ShowSoundLevel(SoundProcess.SoundLevel+column*0.1f);				
			}else if(MenuRow == 2){
				ShowResolutionLevel(GlobalSetting.ResolutionLevel+column);				
			}else if(MenuRow == 3){
				ShowQualityLevel(GlobalSetting.QualityLevel+column);
			}
			return;
		}
		
		if(OldHilightMenu) {
			SetMenuAction(OldHilightMenu, 0);
		}
		
		if(row == 0){
			MenuColumn += column;
		}else{
			MenuRow += row;
			MenuColumn = 0;
		}
		
		iKey="m"+MenuRow+","+MenuColumn;
		// Wrap-around rules: past the right end goes back to column 0, past the left end scans to
		// the last existing column, down past the bottom goes to row 0, and up past the top scans
		// to the last row. For example, Right from "m4,2" lands on "m4,0".
		if(!Menus.Contains(iKey))
		{
			if(column>0){
				MenuColumn = 0;
			}else if(column<0){
				MenuColumn = 1;
				while(Menus.Contains("m"+MenuRow+","+MenuColumn)){
					MenuColumn++;
				}
				MenuColumn--;
			}else if(row>0){
				MenuRow = 0;
			}else if(row<0){
				MenuRow = 0;
				while(Menus.Contains("m"+MenuRow+","+MenuColumn)){
					MenuRow++;
				}
				MenuRow--;
			}
		}
		iKey="m"+MenuRow+","+MenuColumn;
		if(Menus.Contains(iKey)){
			GameObject go = (GameObject)Menus[iKey];
			if(go.renderer.enabled){
				if(OldHilightMenu) SetMenuAction(OldHilightMenu, 0);
				OldHilightMenu = go;
				SetMenuAction(go, 1);
			}else{
				// A cell whose renderer is hidden is skipped by repeating the same step from it.
				MoveMenu(row,column);
			}
		}
	}
	public void MoveToObject(GameObject obj){
		// Scans rows 0 to 4 and columns 0 to 1 for a cell with the same name, ending a row at its
		// first missing key. It then steps there with a row move followed by a column move.
		for(int tMenuRow=0;tMenuRow<=4;tMenuRow++){
			for(int tMenuColumn=0;tMenuColumn<=1;tMenuColumn++){
				string iKey="m"+tMenuRow+","+tMenuColumn;
				if(!Menus.Contains(iKey))break;
				GameObject go = (GameObject)Menus[iKey];
				if(go.name == obj.name){
					if(MenuRow != tMenuRow)	MoveMenu(tMenuRow-MenuRow,0);
					if(MenuColumn != tMenuColumn)	MoveMenu(0,tMenuColumn-MenuColumn);
					return;
				}
			}
		}		
	}
	
	public void CheckPadInput(){ //檢查滑鼠
		Ray camRay = cam.camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(camRay, out hit,Mathf.Infinity)){
			GameObject hitObj = hit.transform.gameObject;
			OldHilightMenu = hitObj;
			if(Input.GetMouseButtonDown(0)){
				MouseDownButton = null;
				if(hitObj.name.IndexOf("SlidingButton") >= 0){
					MouseDownButton = hitObj;
					// The ray origin follows the mouse on the camera's near plane; keeping the
					// offset stops the knob from jumping to the cursor.
					offSet = MouseDownButton.transform.position - camRay.origin;
					Debug.Log(gameObject.name + "GetMouseButton........");
					MoveToObject(MouseDownButton);
					
					SetMenuAction(hitObj, 1);
					SoundProcess.SoundPlay((int)ESoundFile.Sound, "MenuMove");
				}else{
					OldHilightMenu = hitObj;
					SetMenuAction(hitObj, 1);
					// Other hits are highlighted and then activated at once with action 2, as
					// Enter does.
					SetMenuAction(hitObj, 2);
				}
			}
		}	
		
		if(MouseDownButton == null)	return;
		Vector3 Pos = new Vector3(camRay.origin.x + offSet.x, MouseDownButton.transform.position.y,camRay.origin.z + offSet.z);
		if(Pos.x < MinX){
			Pos.x = MinX;
		}else if(Pos.x > MaxX){
			Pos.x = MaxX;
		}	
		float val = (Pos.x - MinX) / (MaxX - MinX);
		
		if(Input.GetMouseButtonUp(0)){
			Debug.Log(MouseDownButton.name + "GetMouseButtonUp........");
			int RealVal = 0;
			if(MouseDownButton.name == "SlidingButton_3"){
				// Resolution snaps on release by at most two steps, each needing more than 0.3
				// past the level. For example, level 0 with the knob at 0.8 gives 1.6, which
				// passes 0.3 and then 1.3, so the result is level 2.
				val  = val * 2;
				RealVal = GlobalSetting.ResolutionLevel;
				if(val > RealVal + 0.3f){
					RealVal += 1;
					if(val > RealVal + 0.3f){
						RealVal += 1;
					}
				}else if(val < RealVal - 0.3f){
					RealVal -= 1;
					if(val < RealVal - 0.3f){
						RealVal -= 1;
					}
				}
				ShowResolutionLevel(RealVal);
			}else if(MouseDownButton.name == "SlidingButton_4"){
				RealVal = GlobalSetting.QualityLevel;
				// Quality moves one step once the knob is more than 0.2 away from the current
				// level.
				if(val > RealVal + 0.2f){
					RealVal += 1;
				}else if(val < RealVal - 0.2f){
					RealVal -= 1;
				}
				ShowQualityLevel(RealVal);
			}
			MouseDownButton = null;
		}else{
			MouseDownButton.transform.position = Pos;
			// Volume sliders apply live while dragging; resolution and quality knobs only move
			// visually until release.
			if(MouseDownButton.name == "SlidingButton_1"){
				ShowMusicLevel(val);
			}	
			if(MouseDownButton.name == "SlidingButton_2"){
				ShowSoundLevel(val);
			}	
		}	
	}
	/// <summary>
	/// Forwards the action code to whichever of MenuChooseMode and MenuChooseOption the object has.
	/// Here 0 is sent on leaving a cell, 1 highlights, 2 activates, and 10 or 11 blink.
	/// </summary>
	public void SetMenuAction(GameObject hitObj,int ActionType){
		MenuChooseMode HitMenuMode = hitObj.GetComponent<MenuChooseMode>();
		if(HitMenuMode)	HitMenuMode.SetMenuAction(ActionType);
		
		MenuChooseOption HitMenuOption = hitObj.GetComponent<MenuChooseOption>();
		if(HitMenuOption)	HitMenuOption.SetMenuAction(ActionType);	
	}

	public void DoDefault(){
		// Defaults are written first so that each Show call below clamps, stores and repositions
		// from them.
		SoundProcess.MusicLevel =	GlobalSetting.DefaultMusicLevel;
		SoundProcess.SoundLevel =	GlobalSetting.DefaultSoundLevel; 
		GlobalSetting.ResolutionLevel =	GlobalSetting.DefaultResolutionLevel;
		GlobalSetting.QualityLevel =	GlobalSetting.DefaultQualityLevel;

		ShowMusicLevel(SoundProcess.MusicLevel);
		ShowSoundLevel(SoundProcess.SoundLevel);
		ShowQualityLevel(GlobalSetting.QualityLevel);
		ShowResolutionLevel(GlobalSetting.ResolutionLevel);
		
		GlobalSetting.SetResolutionLevel();
	}
}
