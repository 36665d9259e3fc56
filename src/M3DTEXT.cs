using UnityEngine;

/// <summary>
/// Colours the 3D text on the same object.
/// </summary>
public class M3DTEXT : MonoBehaviour {
	/// <summary>
	/// rgb is 0xRRGGBB, e.g. 0x264b71.
	/// </summary>
	public void SetTextColor(uint rgb)
	{
		renderer.material.color = new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
	}
}
