/*
 * Measures frame rate over half-second windows of real time into two smoothed static values, and
 * draws a test-version banner plus debug logs when IsShow is true.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
	private float updateInterval = 0.5F;
	private float lastInterval = 0;
	private float frames = 0;
	public static float fps = 0;
	public static float AvgFPS;
	private bool IsShow = false;
	private Texture2D picTestVersion;

	// Use this for initialization
	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		picTestVersion = (Texture2D)Resources.Load("Photos/alpha");
	}

	void OnGUI()
	{
		if (IsShow == false) return;
		float UnitSpace = Screen.height / 100f;
		GUI.DrawTexture(new Rect(Screen.width - UnitSpace * 52, Screen.height - UnitSpace * 6, UnitSpace * 50, UnitSpace * 5), picTestVersion);
		if (GameFifo.DebugMode)
		{
			int i = 0;
			foreach (string fifolog in GameFifo.FiFoLogs)
			{
				GUI.Box(new Rect(Screen.width - 210, Screen.height - 230 + (i * 20), 200, 20), fifolog);
				i++;
			}
		}
	}
	void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// For example, 30 frames in 0.5 s gives 60; fps keeps three quarters of its old value,
			// and AvgFPS keeps four fifths.
			float FpsValue = frames / (timeNow - lastInterval);
			// The first sample seeds the average, so it does not start climbing from 0.
			if (fps == 0) fps = FpsValue;
			fps = (fps * 3 + FpsValue) / 4;
			if (AvgFPS == 0) AvgFPS = fps;
			AvgFPS = (AvgFPS * 4 + fps) / 5;
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
