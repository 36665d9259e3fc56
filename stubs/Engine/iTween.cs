// Stand-in for the tweening plug-in: MoveTo and ScaleTo move an object's position or scale to the
// given values over "time" seconds, then call sFinishEven.
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds a component that moves position or scale linearly and removes itself when the
/// time is up; the iTween plug-in eases with easeOutExpo by default, which this stub does not.
/// </summary>
public class iTween : MonoBehaviour
{
	public delegate void FinishEven();
	public static FinishEven sFinishEven;

	Vector3 from, to;
	bool scale;
	float duration, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.from = target.transform.position;
		t.to = args.Contains("Position") ? (Vector3)args["Position"] : t.from;
		t.duration = args.Contains("time") ? (float)args["time"] : 1f;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.scale = true;
		t.from = target.transform.localScale;
		t.to = t.from;
		if (args.Contains("x")) t.to.x = (float)args["x"];
		if (args.Contains("y")) t.to.y = (float)args["y"];
		t.duration = args.Contains("time") ? (float)args["time"] : 1f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		Vector3 v = Vector3.Lerp(from, to, duration > 0 ? elapsed / duration : 1f);
		if (scale) transform.localScale = v; else transform.position = v;
		if (elapsed < duration) return;
		Destroy(this);
		if (sFinishEven != null) sFinishEven();
	}
}
