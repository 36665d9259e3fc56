// The player's part in place of the scene and prefab files: the helpers the level and prefab
// set-ups build with, and the list of levels and prefabs. Positions are set only where the game's
// code computes with them; every texture is a blank placeholder.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static partial class SetUp
{
	/// <summary>Registers every level and prefab with the engine.</summary>
	public static void Register()
	{
		Engine.AddLevel("MainMenu", MainMenu);
		Engine.AddLevel("ChooseMenu", ChooseMenu);
		Engine.AddLevel("SettingMenu", SettingMenu);
		Engine.AddLevel("Fighting", Fighting);
		RegisterFighters();
		RegisterFight();
	}

	/// <summary>An empty object, under the parent if one is given.</summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>An object with a renderer showing the placeholder texture of that name.</summary>
	public static GameObject Picture(string name, GameObject parent = null, string texture = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<Renderer>().material.mainTexture = new Texture2D(texture ?? name);
		return go;
	}

	public static GameObject Scale(GameObject go, float x, float y, float z)
	{
		go.transform.localScale = new Vector3(x, y, z);
		return go;
	}

	/// <summary>Adds an Animation with the named states and lengths; the first is the default clip.</summary>
	public static Animation Anim(GameObject go, params object[] namesAndLengths)
	{
		Animation a = go.AddComponent<Animation>();
		for (int i = 0; i + 1 < namesAndLengths.Length; i += 2)
		{
			string n = (string)namesAndLengths[i];
			a.AddClip(new AnimationClip(n, Convert.ToSingle(namesAndLengths[i + 1])), n);
		}
		return a;
	}

	public static Camera Cam(GameObject go)
	{
		return go.AddComponent<Camera>();
	}

	/// <summary>The SoundProcess channel that an audio source stands for.</summary>
	public static int Channel(AudioSource source)
	{
		ArrayList audios = (ArrayList)typeof(SoundProcess).GetField("Audios", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		return audios.IndexOf(source);
	}
}
