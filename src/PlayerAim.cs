/*
 * StartAim sets the zoom to 12, and Update then shrinks it toward 0 while fading in the overlay
 * and the optional AimDot. StopAim makes Update grow the zoom back to 12 while fading out, then
 * hides both and idles. The overlay's x and y scale equal fEyeshotZoom, and its alpha is 1 minus
 * zoom/12.
 */
using UnityEngine;

public class PlayerAim : MonoBehaviour
{
	public GameObject AimDot = null;

	public bool IsAimed = false;

	private float fEyeshotZoom = 0f;
	private float fEyeshotZoomMax = 12f;

	private float fReaAim = 0f; 
	private float fReaAimMax = 40f;
	
	private bool IsRun;

	void Start ()
	{
		if (AimDot)
		{
			AimDot.guiTexture.enabled= false;	
		}
		this.guiTexture.enabled = false;	
		IsRun = false;
	}

	void Update ()
	{
		if (!IsRun)
		{
			return;
		}
		
		// At 15 per second the zoom goes from 12 to 0 in 0.8 s; zooming out at 40 per second takes
		// 0.3 s.
		float ChangeSpeed = Time.deltaTime * 15f;

		if (IsAimed)
		{
			// 瞄準動作加速
			if (fEyeshotZoom > 0f)
			{
				fEyeshotZoom -= ChangeSpeed;
				this.guiTexture.enabled = true;

				if (AimDot)
				{
					AimDot.guiTexture.enabled = true;	
				}
			}
			if (fEyeshotZoom < 0f)
			{
				fEyeshotZoom = 0f;
			}

			fReaAim -= ChangeSpeed;
			if (fReaAim < 0f)
			{
				fReaAim = 0f;
			}

			if (AimDot)
			{
				Color dotColor = AimDot.guiTexture.color;
				// The dot follows fReaAim instead, which falls from 40 at the same rate, so the
				// dot reaches full opacity after about 2.7 s.
				dotColor.a = 1f - (fReaAim / fReaAimMax);
				AimDot.guiTexture.color = dotColor;
			}
		}
		else
		{
			// 瞄準相關動作減速
			ChangeSpeed = Time.deltaTime * 40f;
			if (fEyeshotZoom < fEyeshotZoomMax)
			{
				fEyeshotZoom += ChangeSpeed;
			}
			if (fEyeshotZoom > fEyeshotZoomMax)
			{
				fEyeshotZoom = fEyeshotZoomMax;
				this.guiTexture.enabled = false;

				if (AimDot)
				{
					AimDot.guiTexture.enabled = false;	
				}

				IsRun = false;
			}

			if (AimDot)
			{
				Color dotColor = AimDot.guiTexture.color;
				dotColor.a = 1f - (fEyeshotZoom / fEyeshotZoomMax);
				AimDot.guiTexture.color = dotColor;
			}
		}
		
		Color aimColor = this.guiTexture.color;
		aimColor.a = 1f - (fEyeshotZoom / fEyeshotZoomMax);
		this.guiTexture.color = aimColor;

		Vector3 BackupScale = transform.localScale;
		BackupScale.x = fEyeshotZoom;
		BackupScale.y = fEyeshotZoom;
		transform.localScale = BackupScale;
	}

	public void StartAim ()
	{
		fEyeshotZoom = fEyeshotZoomMax;
		fReaAim = fReaAimMax;
		IsRun = true;
		IsAimed = true;
	}

	/// <summary>
	/// IsRun stays true here, so Update plays the fade-out before hiding the overlay.
	/// </summary>
	public void StopAim ()
	{
		IsAimed = false;
	}
}
