// Stand-in for the Unity engine (UnityEngine): time, input, screen, application, device, log, HTTP (WWW),
// audio, animation and assets. Sounds, URLs and the log are printed; HTTP is real.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		/// Fixed step per frame (GAME_FRAME_STEP seconds, default 1/30).
		public static readonly float Step = ReadStep();
		static float now;
		static float ReadStep()
		{
			string s = Environment.GetEnvironmentVariable("GAME_FRAME_STEP");
			return string.IsNullOrEmpty(s) ? 1f / 30f : float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}
		internal static void Reset() { now = 0f; away = 0f; }
		internal static void Advance() { now += Step; }
		/// Time that passes with no frames (the app put away): only the real-time clock sees it.
		static float away;
		internal static void Skip(float seconds) { away += seconds; }
		public static float deltaTime { get { return Step; } }
		public static float smoothDeltaTime { get { return Step; } }
		public static float time { get { return now; } }
		public static float realtimeSinceStartup { get { return now + away; } }
		public static int frameCount { get { return StandIn.Engine.FrameCount; } }
	}

	public enum KeyCode { None, Escape, Return, Space, O }

	public static class Input
	{
		public static Vector3 mousePosition;
		static bool button, buttonDown, buttonUp;
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		internal static void Reset() { button = buttonDown = buttonUp = false; down.Clear(); up.Clear(); }
		internal static void EndFrame() { buttonDown = buttonUp = false; down.Clear(); up.Clear(); }

		/// Fed by the start: the pointer goes down, moves, or comes up at a screen position.
		public static void Press(Vector3 p) { mousePosition = p; button = true; buttonDown = true; }
		public static void Move(Vector3 p) { mousePosition = p; }
		public static void Release() { button = false; buttonUp = true; }
		/// A key tapped: down and up within the next frame.
		public static void Tap(KeyCode k) { down.Add(k); up.Add(k); }

		public static bool GetMouseButton(int b) { return button; }
		public static bool GetMouseButtonDown(int b) { return buttonDown; }
		public static bool GetMouseButtonUp(int b) { return buttonUp; }
		public static bool GetKey(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) { p = System.IO.Path.Combine(Environment.CurrentDirectory, "data"); }
				System.IO.Directory.CreateDirectory(p);
				return p;
			}
		}
		public static void OpenURL(string url) { StandIn.Engine.Print("Application.OpenURL " + url); }
		public static void Quit() { StandIn.Engine.Print("Application.Quit"); StandIn.Engine.QuitRequested = true; }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			StandIn.Engine.Print("Application.LoadLevelAsync " + index);
			StandIn.Engine.LevelRequested = index;
			return new AsyncOperation();
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get { return true; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
				return string.IsNullOrEmpty(id) ? "local-device" : id;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { StandIn.Engine.Print("Debug.Log " + message); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// Real HTTP: a GET, or a form POST. The request is made when the WWW is created, so it is done by the
	/// next frame. The standard proxy setting (HTTP_PROXY) decides where it goes.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			text = string.Empty;
			try
			{
				HttpResponseMessage reply = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = Encoding.UTF8.GetString(reply.Content.ReadAsByteArrayAsync().Result);
				if (!reply.IsSuccessStatusCode) { error = (int)reply.StatusCode + " " + reply.ReasonPhrase; }
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}
		/// Images are not drawn here: a blank texture.
		public Texture2D texture { get { return new Texture2D(1, 1); } }
		public void Dispose() { }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = "blank"; }
	}

	public class Material : Object
	{
		public int renderQueue;
		public Material() { }
		public Material(Material source) { if (source != null) { renderQueue = source.renderQueue; } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = true;
			StandIn.Engine.Print("AudioSource.Play " + gameObject.name + (clip == null ? "" : " " + clip.name));
		}
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour { }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public float speed = 1f;
	}

	/// No clip plays here: a started clip counts as already finished.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public AnimationState this[string clipName]
		{
			get
			{
				if (!states.TryGetValue(clipName, out AnimationState s)) { s = states[clipName] = new AnimationState(); }
				return s;
			}
		}
		public bool Play() { return true; }
		public bool Play(string animationName) { return true; }
		public void Stop() { }
		public bool IsPlaying(string clipName) { return false; }
		public bool isPlaying { get { return false; } }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
		public float normalizedTime;
	}

	/// No animation runs here: parameters are kept. The controller's transitions are given in the object's settings:
	/// a bool parameter named in BoolStates, set true, enters that state (full name, e.g. "Layer.State"), which plays
	/// for StateLength seconds (normalizedTime 0 to 1) and replays while the parameter stays true; otherwise the
	/// state is the entry state at its end.
	public class Animator : Behaviour, StandIn.ICloneFix
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public Dictionary<string, string> BoolStates = new Dictionary<string, string>();
		public float StateLength = 1f;
		string parameter;
		float enteredAt;
		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			if (value && BoolStates.ContainsKey(name)) { parameter = name; enteredAt = Time.time; }
		}
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			if (parameter == null) { return new AnimatorStateInfo { nameHash = 0, normalizedTime = 1f }; }
			float t = (Time.time - enteredAt) / StateLength;
			if (t >= 1f && GetBool(parameter)) { enteredAt += StateLength * (int)t; t -= (int)t; }
			else if (t >= 1f) { parameter = null; return new AnimatorStateInfo { nameHash = 0, normalizedTime = 1f }; }
			return new AnimatorStateInfo { nameHash = StringToHash(BoolStates[parameter]), normalizedTime = t };
		}
		public static int StringToHash(string name) { return name.GetHashCode(); }
		void StandIn.ICloneFix.AfterClone() { bools = new Dictionary<string, bool>(bools); BoolStates = new Dictionary<string, string>(BoolStates); }
	}
}
