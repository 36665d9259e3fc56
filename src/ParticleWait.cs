/*
 * Keeps this object's particle emitter, plus an optional second one, silent for WaitTime seconds,
 * then starts both and plays SoundName through SoundProcess. Emission stops StopTime seconds after
 * Start, and the object is destroyed after DestroyTime when that value is positive.
 */
using UnityEngine;

public class ParticleWait : MonoBehaviour
{
	public GameObject OtherParticle = null;
	public float WaitTime = 0.0f;
	public float StopTime = 100f;
	public float DestroyTime = 0f;
	public string SoundName = string.Empty;

	private bool IsShowOutBoundParticle = false;
	private float OutBoundParticleTime = 0f;
	private GameObject OutBoundParticle = null;
	private float StopEmitTime = 0f;
	
	void Start ()
	{
		particleEmitter.emit = false;

		if (OtherParticle)
		{
			OtherParticle.particleEmitter.emit = false;
		}

		OutBoundParticleTime = Time.time + WaitTime;
		StopEmitTime = Time.time + StopTime;
		IsShowOutBoundParticle = true;

		if (DestroyTime > 0f)
		{
			Destroy(gameObject, DestroyTime);
		}
	}

	void Update ()
	{
		if (IsShowOutBoundParticle && Time.time > OutBoundParticleTime)
		{
			IsShowOutBoundParticle = false;
			particleEmitter.emit = true;

			if (OtherParticle)
			{
				OtherParticle.particleEmitter.emit = true;
			}

			if (SoundName != string.Empty)
			{
				SoundProcess.SoundPlay(1, SoundName);
			}
		}

		// Zeroing StopTime afterwards makes the stop run only once. A StopTime of zero or less at
		// start means emission never stops.
		if (StopTime > 0f && Time.time > StopEmitTime)
		{
			particleEmitter.emit = false;

			if (OtherParticle)
			{
				OtherParticle.particleEmitter.emit = false;
			}
			StopTime = 0f;
		}

		gameObject.GetComponent(string.Empty);
	}
}
