// Stand-in for the game engine's built-in components and assets (UnityEngine API, 4.x era):
// cameras, renderers, colliders, animation, audio, textures. Rendering is a record of what is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 16, height = 16;
	}

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		internal byte[] data = new byte[0];
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public Texture2D(string name) { this.name = name; }
		/// <summary>
		/// The bytes are stored without decoding and true is returned every time, so width and
		/// height stay as they were. Unity decodes PNG or JPG data, resizes the texture and returns
		/// false on bad data.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return true; }
		/// <summary>
		/// Returns the stored bytes as they are; Unity encodes the texture's pixels as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Texture texture) { mainTexture = texture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[] { new Material() };
		/// <summary>
		/// The getter hands out the shared first material; Unity's material getter gives the
		/// renderer its own copy on first use.
		/// </summary>
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
		internal override Component CloneComponent()
		{
			Renderer r = (Renderer)MemberwiseClone();
			r.mats = new Material[mats.Length];
			for (int i = 0; i < mats.Length; i++) r.mats[i] = (Material)mats[i].CloneObject();
			return r;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 1f;
	}

	public class Camera : Behaviour
	{
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public float nearClipPlane = 0.3f;
		public float aspect = 16f / 9f;
		public float orthographicSize = 5f;
		/// <summary>An orthographic ray along the camera's forward axis through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 screen)
		{
			// Every camera casts orthographic rays here; a perspective camera in Unity casts rays
			// spreading out from its position.
			float u = (screen.x / Screen.width - 0.5f) * 2f * orthographicSize * Screen.width / Screen.height;
			float v = (screen.y / Screen.height - 0.5f) * 2f * orthographicSize;
			Quaternion r = transform.rotation;
			Vector3 origin = transform.position + r * new Vector3(u, v, 0);
			return new Ray(origin, r * Vector3.forward);
		}
	}

	public class Light : Behaviour { }
	public class AudioListener : Behaviour { }

	/// <summary>An axis-aligned box at the object's position, sized by its scale.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal Vector3 lastCenter;
		internal bool seen;
		internal Vector3 center { get { return transform.position; } }
		internal override Component CloneComponent() { Collider c = (Collider)MemberwiseClone(); c.seen = false; return c; }
		internal Vector3 half
		{
			get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f; }
		}
	}
	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public float characterSize = 1f;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationCurve { }

	public class AnimationState
	{
		public string name;
		public WrapMode wrapMode = WrapMode.Default;
		public float speed = 1f;
		public int layer;
		public float weight = 1f;
		public float length;
		public float time;
		public bool enabled;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	/// <summary>
	/// Named states with a length each. A playing state's time moves by deltaTime x speed: Once
	/// (and Default) stops and rewinds at either end, Loop wraps, ClampForever holds at the end.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		}
		/// <summary>Adds a state (the set-ups' part); the first becomes the default clip.</summary>
		public AnimationState AddClip(AnimationClip c, string newName)
		{
			AnimationState s = new AnimationState();
			s.name = newName;
			s.length = c.length;
			states.Add(s);
			if (clip == null) clip = c;
			return s;
		}
		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>Stops the other states of the same layer; a stopped state starts from its current time.</summary>
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s && o.layer == s.layer && o.enabled) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// Switches at once with no fade; Unity blends over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
				{
					if (s.length > 0) { s.time %= s.length; if (s.time < 0) s.time += s.length; }
				}
				else if (s.wrapMode == WrapMode.ClampForever)
				{
					if (s.time > s.length) s.time = s.length;
					if (s.time < 0) s.time = 0;
				}
				else if (s.time >= s.length || s.time < 0)
				{
					s.enabled = false;
					s.time = 0;
				}
			}
		}
		internal override Component CloneComponent()
		{
			Animation a = (Animation)MemberwiseClone();
			a.states = new List<AnimationState>();
			foreach (AnimationState s in states) a.states.Add(s.Copy());
			return a;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

	/// <summary>Plays its clip for the clip's length in real time (a looping one until Stop).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public AudioRolloffMode rolloffMode;
		bool playing;
		float endTime;
		public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup < endTime); } }
		public void Play()
		{
			if (clip == null) return;
			playing = true;
			endTime = Time.realtimeSinceStartup + clip.length;
			Engine.SoundStarted(this);
		}
		public void Stop() { playing = false; }
		/// <summary>
		/// Pause acts like Stop here, while Unity keeps a paused source's playback position.
		/// </summary>
		public void Pause() { playing = false; }
	}
}
