// Stand-in for the game engine's static services (UnityEngine API, 4.x era): time, input, screen,
// application and levels, resources, saved preferences, log, immediate GUI, render settings,
// physics queries and downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>time and deltaTime are scaled by timeScale; realtimeSinceStartup is not.</summary>
	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1f;
		public static int frameCount;
		static float levelStart;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = levelStart = 0; timeScale = 1f; frameCount = 0; }
		internal static void Advance(float dt)
		{
			frameCount++;
			// realtimeSinceStartup grows by the host's frame step here, so it stands still between
			// frames; in Unity it follows the wall clock.
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void LevelLoaded() { levelStart = time; }
	}

	public enum KeyCode { None = 0, Escape = 27, F8 = 289 }

	/// <summary>Keys and the left mouse button are down and up in the frames the host says.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		static List<KeyValuePair<int, string>> queued = new List<KeyValuePair<int, string>>();
		internal static void Reset() { mousePosition = Vector3.zero; down.Clear(); up.Clear(); queued.Clear(); }
		/// <summary>The key is down in the next frame and up in the one after ("mouse0" is the left button).</summary>
		public static void Press(string key)
		{
			queued.Add(new KeyValuePair<int, string>(Time.frameCount + 1, "down:" + key.ToLowerInvariant()));
			queued.Add(new KeyValuePair<int, string>(Time.frameCount + 2, "up:" + key.ToLowerInvariant()));
		}
		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (var q in queued.ToArray())
			{
				if (q.Key > Time.frameCount) continue;
				queued.Remove(q);
				if (q.Value.StartsWith("down:")) down.Add(q.Value.Substring(5)); else up.Add(q.Value.Substring(3));
			}
		}
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString().ToLowerInvariant()); }
		public static bool GetKeyDown(string key) { return down.Contains(key.ToLowerInvariant()); }
		public static bool GetKeyUp(string key) { return up.Contains(key.ToLowerInvariant()); }
		/// <summary>
		/// Only button 0 is tracked; other buttons read false here, unlike Unity, which reports
		/// them too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down.Contains("mouse0"); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up.Contains("mouse0"); }
	}

	public struct Resolution { public int width, height; }

	/// <summary>A 1280x720 window on a 1920x1080 desktop.</summary>
	public static class Screen
	{
		public static int width, height;
		public static bool showCursor = true;
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
		/// <summary>Opens at the size SetResolution last set, kept with the saved settings (1280x720 at first).</summary>
		internal static void Reset() { width = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1280); height = PlayerPrefs.GetInt("Screenmanager Resolution Height", 720); showCursor = true; }
		/// <summary>
		/// The fullscreen argument is ignored here; Unity switches between windowed and full-screen
		/// mode with it.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; PlayerPrefs.SetInt("Screenmanager Resolution Width", w); PlayerPrefs.SetInt("Screenmanager Resolution Height", h); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "archery-duel");
		/// <summary>The load happens at the end of the frame; loadedLevelName names the old level until then.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void Quit() { Engine.Quit(); }
	}

	public static class Resources
	{
		/// <summary>The prefab registered under the path, else a blank placeholder named after it.</summary>
		public static Object Load(string path)
		{
			// Unity returns null for a path with no asset; this stub never returns null.
			Object o = Engine.Asset(path);
			if ((object)o != null) return o;
			if (path.StartsWith("Music/")) return new AudioClip { name = path, length = 60f };
			if (path.StartsWith("sound/")) return new AudioClip { name = path, length = 1f };
			if (path.StartsWith("Font/")) return new Font { name = path };
			return new Texture2D(path);
		}
	}

	/// <summary>Kept in a file under persistentDataPath, written on Save and at quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Reset() { values = null; }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('\t');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}
		public static int GetInt(string key, int d) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : d; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key, float d)
		{
			string v; float r;
			return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : d;
		}
		public static string GetString(string key, string d) { string v; return Values.TryGetValue(key, out v) ? v : d; }
		public static void SetInt(string key, int v) { Values[key] = v.ToString(); }
		public static void SetFloat(string key, float v) { Values[key] = v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string v) { Values[key] = v; }
		public static void Save()
		{
			if (values == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (var p in values) lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(Convert.ToString(message, System.Globalization.CultureInfo.InvariantCulture)); }
		/// <summary>
		/// Warnings and errors go out as plain messages here; Unity logs each at its own severity.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public class GUIStyleState { public Color textColor = Color.black; }
	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public bool stretchWidth, stretchHeight;
	}
	public class GUISkin : ScriptableObject { }

	/// <summary>Records what the frame drew; a null texture draws nothing.</summary>
	public static class GUI
	{
		public static int depth;
		public static void DrawTexture(Rect r, Texture t) { DrawTexture(r, t, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode mode) { if (t != null) Engine.Drawing.Add(new Drawn { Name = t.name, Rect = r }); }
		/// <summary>
		/// The style is ignored here; Unity draws the text in the style's font and colour.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style) { Engine.Drawing.Add(new Drawn { Name = "\"" + text + "\"", Rect = r }); }
		public static void Box(Rect r, string text) { Label(r, text, null); }
	}

	public static class Graphics
	{
		/// <summary>
		/// The source rectangle and borders are ignored and the whole texture is stretched; Unity
		/// draws only the source part and keeps the borders unscaled.
		/// </summary>
		public static void DrawTexture(Rect r, Texture t, Rect source, int left, int right, int top, int bottom) { GUI.DrawTexture(r, t); }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	public static class RenderSettings
	{
		public static FogMode fogMode;
		public static Color fogColor, ambientLight;
		public static float fogDensity, fogStartDistance, fogEndDistance;
		public static Material skybox;
	}

	public class LightmapData { public Texture2D lightmapFar, lightmapNear; }
	public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }
	public static class LightmapSettings
	{
		static LightmapData[] maps = new LightmapData[0];
		public static LightmapsMode lightmapsMode;
		/// <summary>The getter returns a copy, so a change must be assigned back.</summary>
		public static LightmapData[] lightmaps
		{
			get
			{
				LightmapData[] copy = new LightmapData[maps.Length];
				for (int i = 0; i < maps.Length; i++) copy[i] = new LightmapData { lightmapFar = maps[i].lightmapFar, lightmapNear = maps[i].lightmapNear };
				return copy;
			}
			set { maps = value; }
		}
	}

	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }
	public static class QualitySettings { public static QualityLevel currentLevel = QualityLevel.Good; }
	public static class iPhoneSettings { public static bool screenCanDarken = true; }

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			// An infinite distance is cut to 100000 units here, so farther colliders are missed;
			// Unity casts without a limit.
			if (float.IsInfinity(distance)) distance = 100000f;
			return Engine.Cast(ray.origin, ray.origin + ray.direction * distance, out hit);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Engine.Cast(start, end, out hit); }
	}

	public static class LayerMask
	{
		static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };
		/// <summary>
		/// Only the first five built-in layer names are known; any other name gives -1 here, while
		/// Unity returns the index of a named user layer.
		/// </summary>
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	/// <summary>Downloads in the background; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		Task<byte[]> task;
		public WWW(string url)
		{
			if (url.StartsWith("file://")) task = Task.Run(() => File.ReadAllBytes(url.Substring(7)));
			else task = new HttpClient().GetByteArrayAsync(url);
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(16, 16, TextureFormat.RGB24, false); t.LoadImage(bytes); return t; } }
	}
}
