/*
 * Asset type holding a string array and an animation curve.
 */
using UnityEngine;

public class Test : ScriptableObject {
	public string[] text;		
	public AnimationCurve curve;

}
