/*
 * Runs a tutorial overlay from the camera object it sits on. ShowStep switches between numbered
 * steps, each showing a title, a text panel and a shared background in a 2D UI. It also plays a
 * window of an animation on a figure loaded from Resources, and Update rewinds that window so it
 * loops until another step or CloseMe stops it. Steps 1 to 3 share and reuse the figure in mAniGO,
 * while step 4 and ShowLittleWrite load their own. Start must run first, since it sets the shared
 * instance and looks up cameras, light and UI children.
 */
using UnityEngine;

public class MTeachProcess : MonoBehaviour {
	private int mStep;
	private GameObject[] mWordAy;
	public GameObject m2DUI;
	private GameObject[] mTitleAy;
	private GameObject mAniGO;
	public GameObject mShakeAniGO1;
	public GameObject mShakeAniGO2;
	private float mAniLength;
	private float mMinAni;
	private float mMaxAni;
	private bool mLimitPlayAni;
	private string mPlayAniState;
	Camera m2DTeachCamera;
	Camera m3DTeacherCamera;
	UIGABYAnchor mUIGABYAnchor;
	public int mPageIndex=1;
	Light mTEACHlight;
	/// <summary>
	/// Set in Start, so Instance() returns null before then.
	/// </summary>
	static MTeachProcess sharedInstance;
	public MTeachProcess()
	{
		
	}
	public static MTeachProcess Instance()
	{
		return sharedInstance;	
	}
	/// <summary>
	/// mStep starts at 0, so ShowStep(-1) runs fully, hiding all panels and destroying any figure.
	/// CloseMe then turns off both cameras and the light and leaves mStep at -1.
	/// </summary>
	void Start () {
		sharedInstance = this;
		m2DTeachCamera  = transform.GetComponent<Camera>();
		m3DTeacherCamera=GameObject.Find("3DTeacherCamera").transform.GetComponent<Camera>();
		// Both cameras get a fixed 1.6 aspect ratio whatever the screen size.
		m2DTeachCamera.aspect=1.6f;
		m3DTeacherCamera.aspect=1.6f;
		mTEACHlight=GameObject.Find("TEACHlight").transform.GetComponent<Light>();
		mTEACHlight.enabled=false;
		// Index 3 holds the step5Word panel, which step 4 shows. Index 4 is the background shown
		// with every step.
		mWordAy=new GameObject[5] { m2DUI.transform.FindChild("step1Word").gameObject,m2DUI.transform.FindChild("step2Word").gameObject,
									m2DUI.transform.FindChild("step3Word").gameObject,m2DUI.transform.FindChild("step5Word").gameObject,
								    m2DUI.transform.FindChild("BG").gameObject };
		mTitleAy=new GameObject[2] { m2DUI.transform.FindChild("step1Title").gameObject,
									 m2DUI.transform.FindChild("step2Title").gameObject };
		ShowStep(-1);
		CloseMe((int)EnumTeachWhichOne.PauseGameEventHide);
		
	}
	
	
	
	void Update () {
		if(mLimitPlayAni)
		{
			// Loops a segment. For example, step 1 plays "shejian" from 0, and once normalizedTime
			// reaches 0.3 it is set back to 0 and played again.
			if(mAniGO.animation[mPlayAniState].normalizedTime>=mMaxAni)
			{
				mAniGO.animation[mPlayAniState].normalizedTime=mMinAni;
				mAniGO.animation.Play(mPlayAniState);
			}
		}
		mWaitTIme+=Time.deltaTime;
	}
	public void ShowStep(int iStep)
	{
		// Repeating the current step does nothing, which is why CloseMe resets mStep.
		if(mStep==iStep)
			return;
		// Leaving step 4: its figure lacks the states of steps 1 to 3, so it is destroyed and
		// they load their own.
		if(mStep==4&&mAniGO!=null)
		{
			GameObject.Destroy(mAniGO);
			mAniGO=null;
		}
		mTEACHlight.enabled=true;
		  mStep=iStep;
		m2DTeachCamera.enabled=true;
		m3DTeacherCamera.enabled=true;
		m2DUI.SetActiveRecursively(true);
		for(int i=0;i<5;i++)
		{
			mWordAy[i].SetActiveRecursively(false);
		}
		for(int j=0;j<2;j++)
		{
			mTitleAy[j].SetActiveRecursively(false);
		}
			// A reused figure is stopped and the loop flag cleared. Each case below then starts
			// its own window through LimitAni.
			if(mAniGO!=null)
			{
				mAniGO.animation.Stop();
				mLimitPlayAni=false;
			}
		Debug.LogWarning("ShowStep----"+iStep);
		switch(iStep)
		{
		case 1:
			mTitleAy[0].SetActiveRecursively(true);
			mWordAy[0].SetActiveRecursively(true);
			mWordAy[4].SetActiveRecursively(true);
			 
			mTitleAy[0].transform.localPosition=new Vector3(0f,-0.06f,-0.0483607f+-0.09f);
			mTitleAy[0].transform.localScale=new Vector3(-0.48f,1f,0.09f);
			 
			mWordAy[0].transform.localPosition=new Vector3(0.0024264f+0.1f,-0.3537207f+-0.1f,-0.1097817f+-0.13f);
			mWordAy[0].transform.localScale=new Vector3(-0.33f,1f,0.39f);
			
			if(mAniGO==null)
			{
				mAniGO=MakeGO("whriteMan/step1-2-3");
			}
			if(mAniGO!=null)
			{
				// The figure is placed near y = 9998.4, far from the rest of the scene.
				mAniGO.transform.localPosition=new Vector3(5.98901f,10000f-1.562f,-0.753142f);
				// At speed 0.25 with a 2-second clip, the window 0 to 0.3 covers 0.6 seconds of
				// clip and takes 2.4 seconds before Update rewinds it.
				LimitAni("shejian",0f,0.3f,0.25f);
			}
			
			break;
		case 2:
			
			mTitleAy[0].SetActiveRecursively(true);
			mWordAy[1].SetActiveRecursively(true);
			mWordAy[4].SetActiveRecursively(true);
			
			
			mTitleAy[0].transform.localPosition=new Vector3(0f,-0.06f,-0.0483607f+-0.09f);
			mTitleAy[0].transform.localScale=new Vector3(-0.52f,1.020983f,0.09f);
			 
			mWordAy[1].transform.localPosition=new Vector3(-0.03708204f,-0.4271136f,-0.1525759f);
			mWordAy[1].transform.localScale=new Vector3(-0.31f,1f,0.34f);
			
			if(mAniGO==null)
			{
				mAniGO=MakeGO("whriteMan/step1-2-3");
			}
			if(mAniGO!=null)
			{
				mAniGO.transform.localPosition=new Vector3(5.98901f,10000f-1.562f,-0.753142f);
				// Steps 1 and 2 play two parts of the same clip. This one loops from 0.4 to the
				// end.
				LimitAni("shejian",0.4f,1f,0.25f);
			}
			break;
		case 3:
		
			mTitleAy[0].SetActiveRecursively(true);
			mWordAy[2].SetActiveRecursively(true);
			mWordAy[4].SetActiveRecursively(true);
			
			mTitleAy[0].transform.localPosition=new Vector3(0f,-0.06f,-0.0483607f+-0.09f);
			mTitleAy[0].transform.localScale=new Vector3(-0.52f,1f,0.09f);
			
			  
			mWordAy[2].transform.localPosition=new Vector3(0f,-0.4315468f,-0.1911341f);
			mWordAy[2].transform.localScale=new Vector3(-0.3f,1f,0.36f);
			
			if(mAniGO==null)
			{
				mAniGO=MakeGO("whriteMan/step1-2-3");
			}
			if(mAniGO!=null)
			{
				mAniGO.transform.localPosition=new Vector3(5.98901f,10000f-1.562f,-0.753142f);
				LimitAni("miaozhun",0f,1f,1);
			}
			break;
		case 4:
			// Destroy is deferred: the field is cleared so that step 4 loads its own figure.
			if(mAniGO!=null)
			{
				GameObject.Destroy(mAniGO);
				mAniGO=null;
			}
			mTitleAy[1].SetActiveRecursively(true);
			mWordAy[3].SetActiveRecursively(true);
			mWordAy[4].SetActiveRecursively(true);
			 
			mTitleAy[1].transform.localPosition=new Vector3(0f,-0.06f,-0.2365482f);
			mTitleAy[1].transform.localScale=new Vector3(-0.52f,1f,0.09f);
			
			 
			mWordAy[3].transform.localPosition=new Vector3(-0.0124264f,-0.4211436f,-0.115371f);
			mWordAy[3].transform.localScale=new Vector3(-0.30f,1f,0.36f);
			
			if(mAniGO==null)
			{
				mAniGO=MakeGO("whriteMan/step4");
			}
			if(mAniGO!=null)
			{
				mAniGO.transform.localPosition=new Vector3(1.778887f,10000f-1.318f,-0.5253880f);
				LimitAni("action",0f,1f,1f);
			}
		  
			break;
		default:
			// Destroy is deferred, so the field is cleared at once.
			if(mAniGO!=null)
			{
				GameObject.Destroy(mAniGO);
				mAniGO=null;
			}
			// aAniGO, which only MakeGO2 fills, is removed here as well.
			if(aAniGO!=null)
			{
				GameObject.Destroy(aAniGO);
			}
			break;
			
		};
		
	}
	GameObject aAniGO;
	/// <summary>
	/// Loads at most one copy: while aAniGO holds an object, later calls return at once.
	/// </summary>
	void MakeGO2(string iPath)
	{
		if(aAniGO!=null)
			return;
		aAniGO=Instantiate(Resources.Load(iPath)) as GameObject;
	}
	/// <summary>
	/// The cast gives null when the loaded asset is not a GameObject, and ShowStep checks for that
	/// before using the result.
	/// </summary>
	GameObject MakeGO(string iPath)
	{
		return Instantiate(Resources.Load(iPath)) as GameObject;
	}
	float mWaitTIme;
	/// <summary>
	/// Requires mAniGO to hold a figure with a state named iAniState. ClampForever holds the last
	/// frame instead of stopping the state.
	/// </summary>
	void LimitAni(string iAniState,float iMin,float iMax,float iSpeed)
	{
		mAniLength=mAniGO.animation[iAniState].length;
		mAniGO.animation[iAniState].wrapMode=WrapMode.ClampForever;
		
		mMinAni=iMin;
		mMaxAni=iMax;
		mPlayAniState=iAniState;
		mAniGO.animation[mPlayAniState].normalizedTime=iMin;
		mAniGO.animation[mPlayAniState].speed=iSpeed;
		mAniGO.animation.Play(mPlayAniState);
		mLimitPlayAni=true;
	}
	/// <summary>
	/// Does nothing while mAniGO holds any figure. It enables only the 3D camera and plays
	/// "shejian" once without a loop window. CloseMe with PauseGameEventHide removes it.
	/// </summary>
	public void ShowLittleWrite()
	{
		if(mAniGO!=null)
		{
			return;
		}
		m3DTeacherCamera.enabled=true;
		mAniGO=MakeGO("whriteMan/step5");
		mAniGO.animation["shejian"].wrapMode=WrapMode.ClampForever;
		mAniGO.animation.Play("shejian");
	}
	
	/// <summary>
	/// Creates the figure only when mShakeAniGO1 is empty, so in 1P mode "powerless" rises once per
	/// created figure, not once per call.
	/// </summary>
	public void ShowShakeWrite2()
	{
		if(mShakeAniGO1!=null)
		{
			return;
		}
		mShakeAniGO1=MakeGO("whriteMan/shake");
		mShakeAniGO1.animation["Take 001"].wrapMode=WrapMode.ClampForever;
		mShakeAniGO1.animation.Play();
		
		if(MainProcess.GameMode==(int)EnumGameMode.EnumGameMode_1P)
		{
			AchievementManager.AddVarCount("powerless",1);
		}
	}
	/// <summary>
	/// Same pattern for the second shake figure, without an achievement count.
	/// </summary>
	public void ShowShakeWrite3()
	{
		if(mShakeAniGO2!=null)
		{
			return;
		}
		mShakeAniGO2=MakeGO("whriteMan/shake2");
		Debug.Log("268="+mShakeAniGO2);
		mShakeAniGO2.animation["Take 001"].wrapMode=WrapMode.ClampForever;
		mShakeAniGO2.animation.Play();
	}
	
	/// <summary>
	/// Both cameras are turned off for every iType. The type only chooses what to destroy:
	/// PauseGameEventHide the step figure, PauseGameEventHide2 the first shake figure, and any
	/// other value the second.
	/// </summary>
	public void CloseMe(int iType)
	{
		m2DTeachCamera.enabled=false;
		m3DTeacherCamera.enabled=false;
        if(iType==(int)EnumTeachWhichOne.PauseGameEventHide)
		{
			if(mAniGO!=null)
			{
				mLimitPlayAni=false;
				mAniGO.animation.Stop();
				// Destroy is deferred, so the field is cleared at once: a ShowStep in the same frame
				// loads a new figure instead of reusing this one.
				GameObject.Destroy(mAniGO.gameObject);
				mAniGO=null;
			}
		}
		else if(iType==(int)EnumTeachWhichOne.PauseGameEventHide2)
		{
			 
			if(mShakeAniGO1!=null)
			{
				// Clearing the flag here also ends Update's rewinding of a step figure that is
				// still playing.
				mLimitPlayAni=false;
				mShakeAniGO1.animation.Stop();
				GameObject.Destroy(mShakeAniGO1.gameObject);
				mShakeAniGO1=null;
			}
		}
        else
		{
			if(mShakeAniGO2!=null)
			{
			Debug.Log("307="+mShakeAniGO2);
				mLimitPlayAni=false;
				mShakeAniGO2.animation.Stop();
				GameObject.Destroy(mShakeAniGO2.gameObject);
				mShakeAniGO2=null;
			}
		}
	  
		// Lets the next ShowStep run even for the step just shown.
		mStep=-1;
		mTEACHlight.enabled=false;
	 
	}
}
