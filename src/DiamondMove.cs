using UnityEngine;

public class DiamondMove : MonoBehaviour {
	public Vector3 TargetPosition;
	public float TargetRate;

	private float EndTime;
	private float TotalTime;
	private Vector3 StartPosition, TargetScale;
	// Use this for initialization
	void Start () {
		StartPosition = transform.position;
		TotalTime = TargetRate * 2.0f;
		// For example, a TargetRate of 1.5 gives a 3 second glide.
		EndTime = Time.time + TotalTime;

		TargetScale = transform.localScale * TargetRate;
		transform.localScale *= 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// Destroy takes effect after this frame, so the update still runs.
		if (MainProcess.GameStep == EnumGameStep.None || MainProcess.GameStep == EnumGameStep.Start) {
			Destroy(gameObject);
		}
		
		if (Time.time > EndTime) {
			return;
		}
		
		// Elapsed fraction runs from 0 to 1 and drives both position and scale.
		float parameter = TotalTime - (EndTime - Time.time);
		parameter /= TotalTime;
		
		transform.position = Vector3.Lerp(StartPosition, TargetPosition, parameter);
		
		transform.localScale = TargetScale * parameter;
	}
}
