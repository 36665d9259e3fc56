using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program the way the player stand-in does (fresh statics, the player's level set-ups,
/// "MainMenu"), runs frames and feeds the phone queue; records what it logs, plays and sends.
/// </summary>
public static class Run
{
	public static List<string> Log = new List<string>();
	public static List<string> Sounds = new List<string>();
	/// <summary>Part of the text of script errors a test lets pass: a game fault it notes but does not test.</summary>
	public static string KnownFault;
	static bool registered;
	static string dataPath;

	/// <summary>
	/// A new run; keepSaved starts it with the preferences a previous run saved, full clears the
	/// trial as the platform would after a purchase.
	/// </summary>
	public static void Start(bool paired = true, bool keepSaved = false, int seed = 1, bool full = false)
	{
		if (!registered)
		{
			SetUp.Register();
			Engine.Output += line => Log.Add(line);
			Engine.Sound += s => Sounds.Add(SetUp.Channel(s) + ":" + s.clip.name);
			registered = true;
		}
		ResetStatics();
		GameFifo.Reset();
		if (full) GameFifo.IsDemo = false;
		if (!keepSaved || dataPath == null)
		{
			dataPath = Path.Combine(Path.GetTempPath(), "archery-tests-" + Guid.NewGuid().ToString("N"));
			Application.persistentDataPath = dataPath;
		}
		Log.Clear();
		Sounds.Clear();
		KnownFault = null;
		Engine.Seed(seed);
		Engine.Boot("MainMenu");
		Frames(2);
		if (paired) Connect(1);
	}

	static Dictionary<FieldInfo, object> initial;

	/// <summary>Puts every static field of the game back to its value at the program's start.</summary>
	static void ResetStatics()
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(MainProcess).Assembly.GetTypes())
			{
				if (t.Name.StartsWith("<") || t.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Copy(f.GetValue(null));
			}
		}
		foreach (var p in initial) p.Key.SetValue(null, Copy(p.Value));
	}

	/// <summary>A copy of a start value that the run can change without touching the original.</summary>
	static object Copy(object v)
	{
		if (v == null || v is string || v.GetType().IsValueType || v is UnityEngine.Object || v is Delegate) return v;
		if (v is Array)
		{
			Array a = (Array)((Array)v).Clone();
			if (a.Rank == 1) for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i)), i);
			return a;
		}
		if (v is ArrayList) { ArrayList l = new ArrayList(); foreach (object o in (ArrayList)v) l.Add(Copy(o)); return l; }
		if (v is Hashtable) { Hashtable h = new Hashtable(); foreach (DictionaryEntry e in (Hashtable)v) h[e.Key] = Copy(e.Value); return h; }
		if (v is Queue) return new Queue(((Queue)v).ToArray());
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
	}

	public static void Connect(int phone)
	{
		GameFifo.SetStatus(phone, enumDeviceStatus.good);
		Frames(3);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.HasQuit; i++) Engine.Frame();
		if (KnownFault != null) Engine.Errors.RemoveAll(e => e.Contains(KnownFault));
		Assert.Empty(Engine.Errors);
	}

	public static void Seconds(float s) { Frames((int)Math.Ceiling(s / Engine.FrameTime)); }

	/// <summary>A phone's message, then a few frames for it to be read.</summary>
	public static void Send(string msg, int frames = 3)
	{
		GameFifo.Receive(msg);
		Frames(frames);
	}

	/// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
	public static void Until(Func<bool> condition, float seconds, string what)
	{
		for (int i = 0; i < seconds / Engine.FrameTime; i++)
		{
			if (condition()) return;
			Frames(1);
		}
		Assert.True(condition(), "timed out waiting for " + what + "\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - 30))));
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static bool Drawn(string texture) { return Engine.Drawing.Any(d => d.Name.EndsWith(texture)); }

	public static bool Played(string sound) { return Sounds.Any(s => s.EndsWith(sound)); }
}
