// Stand-in for the game engine's player loop (UnityEngine API, 4.x era): levels and prefabs built
// by set-up functions, the frame (Start, FixedUpdate, Update, coroutines, triggers, OnGUI, Invoke,
// destroys, level load), instantiation, physics boxes and the record of what a frame drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>One picture or text that a frame drew.</summary>
	public class Drawn
	{
		public string Name;
		public Rect Rect;
		public override string ToString() { return Name + " " + Rect; }
	}

	/// <summary>The engine's host side: the player stand-in and tests drive it from here.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		/// <summary>Debug lines, script errors, level loads and sounds, as the player prints them.</summary>
		public static event Action<string> Output;
		public static event Action<AudioSource> Sound;
		public static List<string> Errors = new List<string>();
		public static List<Drawn> Drawing = new List<Drawn>();
		public static bool HasQuit;

		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static List<string> levelOrder = new List<string>();
		static Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
		static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		static List<GameObject> objects = new List<GameObject>();
		static List<Component> scripts = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		static HashSet<ValueTuple<Collider, Collider>> touching = new HashSet<ValueTuple<Collider, Collider>>();
		static bool building, makingAsset;
		static List<GameObject> built = new List<GameObject>();
		static string pendingLevel;
		static int serials;

		public static void AddLevel(string name, Action setUp) { levels[name] = setUp; if (!levelOrder.Contains(name)) levelOrder.Add(name); }
		public static void AddPrefab(string path, Action<GameObject> setUp) { prefabs[path] = setUp; }

		internal static void Print(string line) { if (Output != null) Output(line); }
		internal static void SoundStarted(AudioSource s) { if (Sound != null) Sound(s); }
		internal static void ScriptError(Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(line);
			Print(line);
		}

		/// <summary>Starts a fresh run: no objects, time 0, and the given first level loaded.</summary>
		public static void Boot(string level)
		{
			objects.Clear(); scripts.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); touching.Clear();
			assets.Clear(); Errors.Clear(); Drawing.Clear(); built.Clear();
			HasQuit = false; pendingLevel = null; building = makingAsset = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Screen.Reset();
			Application.loadedLevelName = string.Empty;
			Load(level);
		}

		/// <summary>The objects of the level and the kept ones, in the order they were made.</summary>
		public static List<GameObject> Objects() { return new List<GameObject>(objects); }

		public static void Seed(int seed) { Random.Source = new System.Random(seed); }

		internal static void Register(GameObject go)
		{
			go.serial = ++serials;
			if (makingAsset) { go.asset = true; return; }
			objects.Add(go);
			if (building) built.Add(go);
		}

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			scripts.Add(c);
			if (!building && !c.owner.asset && c.owner.activeInHierarchy) Awake((MonoBehaviour)c);
		}

		static void Awake(MonoBehaviour m)
		{
			if (m.awoken || m.destroyed) return;
			m.awoken = true;
			m.Send("Awake");
		}

		internal static void WakeTree(GameObject go)
		{
			if (building || go.asset || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Awake((MonoBehaviour)c);
			foreach (Transform t in go.transform.children.ToArray()) WakeTree(t.gameObject);
		}

		/// <summary>The registered prefab at a path, built once and kept out of the level.</summary>
		internal static Object Asset(string path)
		{
			GameObject go;
			if (assets.TryGetValue(path, out go)) return go;
			Action<GameObject> setUp;
			if (!prefabs.TryGetValue(path, out setUp)) return null;
			makingAsset = true;
			try
			{
				string[] parts = path.Split('/');
				go = new GameObject(parts[parts.Length - 1]);
				setUp(go);
			}
			finally { makingAsset = false; }
			assets[path] = go;
			return go;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (name.IndexOf('/') < 0) { if (go.name == name) return go; }
				else if (go.transform.parent == null)
				{
					string rest = name.TrimStart('/');
					int i = rest.IndexOf('/');
					if (i < 0) { if (go.name == rest) return go; continue; }
					if (go.name != rest.Substring(0, i)) continue;
					Transform t = go.transform.Find(rest.Substring(i + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>Copies the object's whole tree with every component and field value; references into the tree point at the copies.</summary>
		internal static Object Instantiate(Object original)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component) { Instantiate(((Component)original).gameObject); return lastCopy[original]; }
			if (!(original is GameObject)) return original.CloneObject();
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is MonoBehaviour) CopyFields((MonoBehaviour)pair.Key, (MonoBehaviour)pair.Value, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component && !(pair.Value is Transform)) Added((Component)pair.Value);
			lastCopy = map;
			return copy;
		}
		static Dictionary<Object, Object> lastCopy;

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			bool making = makingAsset;
			makingAsset = false;
			GameObject go = new GameObject(source.name);
			makingAsset = making;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			Transform t = go.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) t.SetParent(parent);
			map[source.transform] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.CloneComponent();
				if (n is MonoBehaviour) { ((MonoBehaviour)n).enabled = ((MonoBehaviour)c).enabled; }
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) if (!child.destroyed) CopyTree(child.gameObject, t, map);
			return go;
		}

		/// <summary>Copies what the engine would save of a script: public fields of plain, engine or object types.</summary>
		static void CopyFields(MonoBehaviour from, MonoBehaviour to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				// Only public fields are copied here. Unity also copies private fields marked
				// SerializeField, along with lists and Serializable classes.
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (!Saved(f.FieldType)) continue;
					object v = f.GetValue(from);
					if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
						v = a;
					}
					f.SetValue(to, Remap(v, map));
				}
			}
		}
		static bool Saved(Type t)
		{
			if (t.IsArray) return Saved(t.GetElementType());
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine");
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object c;
			if ((object)o != null && map.TryGetValue(o, out c)) return c;
			return v;
		}

		internal static void ScheduleDestroy(Object o, float at) { destroys.Add(new KeyValuePair<float, Object>(at, o)); }

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.SetParent(null);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				MonoBehaviour m = comp as MonoBehaviour;
				if (m != null && m.awoken) m.Send("OnDestroy");
				comp.destroyed = true;
				scripts.Remove(comp);
				if (!(comp is Transform)) comp.owner.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { ScriptError(ex); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object w = e.Current;
				if (w is IEnumerator) { co.stack.Push((IEnumerator)w); continue; }
				if (w is WaitForSeconds) w = Time.time + ((WaitForSeconds)w).seconds;
				else if (!(w is WWW) && !(w is Coroutine)) w = null;
				co.wait = w;
				co.frame = Time.frameCount;
				return;
			}
			co.done = true;
		}

		static bool Ready(Coroutine co)
		{
			if (co.frame >= Time.frameCount) return false;
			if (co.wait is float) return Time.time >= (float)co.wait;
			if (co.wait is WWW) return ((WWW)co.wait).isDone;
			if (co.wait is Coroutine) return ((Coroutine)co.wait).done;
			return true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + delay, new KeyValuePair<MonoBehaviour, string>(owner, method)));
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(inv => inv.Value.Key == owner && inv.Value.Value == method);
		}

		static bool Live(Component c)
		{
			return !c.destroyed && c.owner.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
		}

		/// <summary>Runs one frame of FrameTime seconds.</summary>
		public static void Frame() { Frame(FrameTime); }

		public static void Frame(float dt)
		{
			if (HasQuit) return;
			Time.Advance(dt);
			Input.BeginFrame();
			for (bool again = true; again; )
			{
				again = false;
				foreach (Component c in scripts.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m == null || m.started || !m.awoken || !Live(m)) continue;
					m.started = true;
					again = true;
					m.Send("Start");
				}
			}
			// FixedUpdate runs at most once per frame here, whatever dt is. Unity runs it at its
			// fixed timestep, which can mean zero or several times in one frame.
			if (Time.timeScale > 0) Each("FixedUpdate");
			Each("Update");
			foreach (GameObject go in objects.ToArray())
			{
				Animation a = go.animation;
				if (a != null && Live(a)) a.Advance(Time.deltaTime);
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			Triggers();
			Drawing.Clear();
			Each("OnGUI");
			foreach (GameObject go in objects.ToArray())
			{
				GUITexture g = go.guiTexture;
				if (g == null || !Live(g) || g.texture == null) continue;
				// Centred on the object's viewport position, the scale's share of the screen plus the inset; y counted from the top.
				Vector3 p = go.transform.position, s = go.transform.lossyScale;
				float w = s.x * Screen.width + g.pixelInset.width, h = s.y * Screen.height + g.pixelInset.height;
				float left = p.x * Screen.width - s.x * Screen.width / 2 + g.pixelInset.x, bottom = p.y * Screen.height - s.y * Screen.height / 2 + g.pixelInset.y;
				Drawing.Add(new Drawn { Name = g.texture.name, Rect = new Rect(left, Screen.height - bottom - h, w, h) });
			}
			foreach (var inv in invokes.ToArray())
			{
				if (inv.Key > Time.time) continue;
				invokes.Remove(inv);
				MonoBehaviour m = inv.Value.Key;
				if (!m.destroyed) m.Send(inv.Value.Value);
			}
			foreach (var d in destroys.ToArray())
			{
				if (d.Key > Time.time) continue;
				destroys.Remove(d);
				DestroyNow(d.Value);
			}
			if (pendingLevel != null && !HasQuit)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static void Each(string message)
		{
			foreach (Component c in scripts.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.started && Live(m)) m.Send(message);
			}
		}

		internal static void RequestLevel(string name)
		{
			if (!levels.ContainsKey(name)) throw new ArgumentException("Level '" + name + "' is not in the build.");
			pendingLevel = name;
		}

		/// <summary>Destroys every root not kept, builds the level, wakes it, then tells the kept objects.</summary>
		static void Load(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.kept) DestroyNow(go);
			foreach (var d in destroys.ToArray()) if (d.Value.destroyed) destroys.Remove(d);
			Print("Load level: " + name);
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			List<GameObject> kept = new List<GameObject>(objects);
			building = true;
			built.Clear();
			try { levels[name](); }
			finally { building = false; }
			foreach (GameObject go in built.ToArray()) WakeTree(go);
			int index = levelOrder.IndexOf(name);
			// Only objects kept from before get OnLevelWasLoaded here. Unity also sends it to the
			// scripts of the level just loaded.
			foreach (GameObject go in kept)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && Live(c)) ((MonoBehaviour)c).Send("OnLevelWasLoaded", index);
		}

		internal static void Quit()
		{
			if (HasQuit) return;
			foreach (Component c in scripts.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) ((MonoBehaviour)c).Send("OnApplicationQuit");
			PlayerPrefs.Save();
			HasQuit = true;
			Print("Quit");
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is Collider && !c.destroyed && ((Collider)c).enabled && go.activeInHierarchy) list.Add((Collider)c);
			return list;
		}

		/// <summary>
		/// A pair where one box is a trigger and whose path in this frame crosses the other box
		/// sends OnTriggerEnter to both, once per entry.
		/// </summary>
		static void Triggers()
		{
			List<Collider> list = Colliders();
			HashSet<ValueTuple<Collider, Collider>> now = new HashSet<ValueTuple<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> enters = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < list.Count; i++)
			{
				Collider a = list[i];
				if (!a.seen) { a.lastCenter = a.center; a.seen = true; }
				for (int j = i + 1; j < list.Count; j++)
				{
					Collider b = list[j];
					// Trigger pairs are tested here without any Rigidbody. Unity sends trigger
					// messages only when one of the two colliders has a Rigidbody.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!b.seen) { b.lastCenter = b.center; b.seen = true; }
					Vector3 half = a.half + b.half;
					Vector3 from = a.lastCenter - b.lastCenter;
					Vector3 to = a.center - b.center;
					bool inside = Math.Abs(to.x) <= half.x && Math.Abs(to.y) <= half.y && Math.Abs(to.z) <= half.z;
					float t;
					bool crossed = inside || SegmentBox(from, to, Vector3.zero - half, half, out t);
					ValueTuple<Collider, Collider> key = ValueTuple.Create(a, b);
					if (inside) now.Add(key);
					if (crossed && !touching.Contains(key)) enters.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (Collider c in list) c.lastCenter = c.center;
			touching = now;
			foreach (var pair in enters)
			{
				// Only OnTriggerEnter is sent. OnTriggerStay and OnTriggerExit never come from
				// this stub.
				Send(pair.Key, pair.Value);
				Send(pair.Value, pair.Key);
			}
		}

		static void Send(Collider to, Collider other)
		{
			if (to.destroyed || other.destroyed) return;
			foreach (Component c in to.owner.components.ToArray())
				if (c is MonoBehaviour && Live(c)) ((MonoBehaviour)c).Send("OnTriggerEnter", other);
		}

		/// <summary>Where the segment enters the box, as a fraction in [0, 1].</summary>
		static bool SegmentBox(Vector3 p, Vector3 q, Vector3 min, Vector3 max, out float enter)
		{
			float t0 = 0, t1 = 1;
			enter = 0;
			float[] ps = { p.x, p.y, p.z }, qs = { q.x, q.y, q.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				float d = qs[i] - ps[i];
				if (Math.Abs(d) < 1e-9f)
				{
					if (ps[i] < mins[i] || ps[i] > maxs[i]) return false;
					continue;
				}
				float a = (mins[i] - ps[i]) / d, b = (maxs[i] - ps[i]) / d;
				if (a > b) { float s = a; a = b; b = s; }
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			enter = t0;
			return true;
		}

		/// <summary>The nearest box that the segment enters; boxes holding the start point are passed over.</summary>
		internal static bool Cast(Vector3 from, Vector3 to, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				// Boxes are treated as axis-aligned, so the object's rotation is ignored. Unity
				// casts against the collider's rotated shape.
				Vector3 min = c.center - c.half, max = c.center + c.half;
				if (from.x >= min.x && from.x <= max.x && from.y >= min.y && from.y <= max.y && from.z >= min.z && from.z <= max.z) continue;
				float t;
				if (!SegmentBox(from, to, min, max, out t) || t >= best) continue;
				best = t;
				hit.collider = c;
				hit.point = from + (to - from) * t;
				hit.distance = (to - from).magnitude * t;
			}
			return hit.collider != null;
		}
	}
}
