/************************************************************/
// 片頭動畫
/************************************************************/
using UnityEngine;

public class MotionProcess : MonoBehaviour
{

	/// <summary>
	/// Update reads this each frame as left, top, width and height in viewport fractions, with top
	/// counted down from the screen's top edge.
	/// </summary>
	public Rect EditCameraRect = new Rect(0.5f, 0.5f, 0.3f, 0.3f);
	
	private Camera UICamera;
	private GameObject Player;
	
	private class MotionData
	{
		public Rect CameraRect = new Rect(0f, 0f, 0f, 0f);				// (座標為相對值)
		public Vector3 CameraMovePostion = new Vector3(0f, 0f, 0f);
		public Vector3 CameraLookPostion = new Vector3(0f, 0f, 0f);
	}
	
	private Vector3 CameraNowMovePosition;
	private Vector3 MoveTargetPostion = new Vector3(0f, 0f, 0f);

	private Vector3 MoveRunStartPostion = new Vector3(0f, 0f, 0f);
	private Vector3 MoveRunTargetPostion = new Vector3(0f, 0f, 0f);
	public Vector3 LookTargetPosition = new Vector3(0f, 0f, 0f);

	
	//////////////////////////////////////////////////
	// Start
	//////////////////////////////////////////////////
	void Start ()
	{
		// Children named MotionCamera and MotionPlayer must exist under this transform, or these
		// lookups fail.
		UICamera = transform.Find("MotionCamera").camera;
		Player = transform.Find("MotionPlayer").gameObject;
	}

	//////////////////////////////////////////////////
	// OnGUI
	//////////////////////////////////////////////////
	void OnGUI ()
	{
	}

	void Update ()
	{
		// Horizontal values are scaled by height/width and offset from mid-screen. At 1280x720, WH
		// is 0.5625, and the default rect gives x 0.781, y 0.2, width 0.169 and height 0.3.
		float WH = Screen.height * 1f / Screen.width;
        UICamera.camera.rect = new Rect(0.5f +EditCameraRect.left * WH, 
										1f - EditCameraRect.top - EditCameraRect.height,   // 使用 1f - 的原因是，指定的表格座標原點在左上角，恰與螢幕座標相反
										EditCameraRect.width * WH, 
										EditCameraRect.height);
	}
}
