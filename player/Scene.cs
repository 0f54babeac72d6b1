// The start's engine part, shared by the player and the tests: it builds the prefabs and the scene's objects
// with their scripts from settings/, fills the inspector values, and starts the game's server stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	static string settingsDir;

	/// The repository's root: the folder that holds settings/.
	public static string Root
	{
		get
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				if (Directory.Exists(Path.Combine(d.FullName, "settings")) && Directory.Exists(Path.Combine(d.FullName, "src"))) { return d.FullName; }
			}
			throw new DirectoryNotFoundException("settings/ not found above " + AppContext.BaseDirectory);
		}
	}

	/// Starts the game as the engine does: the prefabs, then scene 0 (settings/scene0.json, the logo), which asks
	/// for scene 1 (settings/scene.json, the game) when it is done.
	public static void Build()
	{
		settingsDir = Path.Combine(Root, "settings");
		Engine.Reset();
		prefabs.Clear();
		pendingValues.Clear();
		Engine.Loading = true;
		string prefabDir = Path.Combine(settingsDir, "prefabs");
		foreach (string file in Directory.Exists(prefabDir) ? Directory.GetFiles(prefabDir, "*.json") : new string[0])
		{
			Engine.BuildingPrefab = true;
			prefabs[Path.GetFileNameWithoutExtension(file)] = Make(Path.GetFileNameWithoutExtension(file), JObject.Parse(File.ReadAllText(file)), null);
			Engine.BuildingPrefab = false;
		}
		foreach (KeyValuePair<string, GameObject> pair in prefabs) { FillTree(pair.Value); }
		Load("scene0.json");
	}

	/// One frame; a level that the game asked for is loaded after it.
	public static void Frame()
	{
		Engine.Frame();
		if (Engine.LevelRequested == 1)
		{
			Engine.UnloadLevel();
			Load("scene.json");
		}
	}

	/// Runs frames until the condition holds (or the limit passes); true if it held.
	public static bool RunUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done()) { return true; }
			Frame();
		}
		return done();
	}

	static void Load(string sceneFile)
	{
		Engine.Loading = true;
		JArray scene = JArray.Parse(File.ReadAllText(Path.Combine(settingsDir, sceneFile)));
		List<KeyValuePair<GameObject, JObject>> made = new List<KeyValuePair<GameObject, JObject>>();
		foreach (JObject o in scene)
		{
			made.Add(new KeyValuePair<GameObject, JObject>(Make((string)o["name"], o, null), o));
		}
		foreach (KeyValuePair<GameObject, JObject> pair in made)
		{
			foreach (string file in Directory.GetFiles(settingsDir, pair.Key.name + ".*json"))
			{
				if (Path.GetFileName(file) == pair.Key.name + ".json" || Path.GetFileName(file).StartsWith(pair.Key.name + ".")) { Fill(pair.Key, JObject.Parse(File.ReadAllText(file))); }
			}
		}
		foreach (KeyValuePair<GameObject, JObject> pair in made) { FillTree(pair.Key); }
		Engine.EndLoad();
	}

	/// One object (and its children) from its description: components, their values, children.
	static GameObject Make(string name, JObject o, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		if (o["active"] != null) { go.SetActive((bool)o["active"]); }
		bool blank = true;
		foreach (JToken t in (JArray)o["components"] ?? new JArray())
		{
			go.AddComponent(TypeOf((string)t));
			blank = false;
		}
		if (blank) { Engine.MakeBlank(go); }
		if (o["values"] is JObject values) { pendingValues[go] = values; }
		foreach (JObject child in (JArray)o["children"] ?? new JArray()) { Make((string)child["name"], child, go.transform); }
		return go;
	}

	static readonly Dictionary<GameObject, JObject> pendingValues = new Dictionary<GameObject, JObject>();

	static void FillTree(GameObject go)
	{
		if (pendingValues.TryGetValue(go, out JObject v)) { Fill(go, v); pendingValues.Remove(go); }
		Blanks(go);
		for (int i = 0; i < go.transform.childCount; i++) { FillTree(go.transform.GetChild(i).gameObject); }
	}

	static Type TypeOf(string name)
	{
		Type t = typeof(MainRoot).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
		if (t == null) { throw new InvalidDataException("no component type " + name); }
		return t;
	}

	/// Inspector values: { "Component": { "field": value } }. Engine objects are named by strings: "prefab:Name",
	/// "object:Name" (a scene object, or its component of the field's type); other strings name blank assets.
	static void Fill(GameObject go, JObject values)
	{
		if (pendingValues.TryGetValue(go, out JObject own) && own == values) { pendingValues.Remove(go); }
		foreach (JProperty p in values.Properties())
		{
			Component c = go.GetComponent(TypeOf(p.Name));
			JsonSerializer s = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new EngineObjects() }, ObjectCreationHandling = ObjectCreationHandling.Replace });
			using (JsonReader r = p.Value.CreateReader()) { s.Populate(r, c); }
		}
	}

	/// What a scene file leaves empty: audio sources, clips and other art become blank placeholders.
	static void Blanks(GameObject go)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				if (t.Assembly != typeof(MainRoot).Assembly) { break; }
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(mb);
					if (f.FieldType == typeof(AudioSource) && v == null) { f.SetValue(mb, go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>()); }
					else if (Asset(f.FieldType) && (v == null || (v is Object u && !u))) { f.SetValue(mb, Blank(f.FieldType, f.Name)); }
					else if (f.FieldType.IsArray && Asset(f.FieldType.GetElementType()) && v is Array a)
					{
						for (int i = 0; i < a.Length; i++) { if (a.GetValue(i) == null) { a.SetValue(Blank(f.FieldType.GetElementType(), f.Name + i), i); } }
					}
				}
			}
		}
	}

	static bool Asset(Type t) { return t == typeof(AudioClip) || t == typeof(Material) || t == typeof(Texture2D) || t == typeof(AnimationClip) || t == typeof(Camera); }

	static Object Blank(Type t, string name)
	{
		if (t == typeof(Texture2D)) { return new Texture2D(1, 1); }
		if (t == typeof(Camera)) { return new GameObject(name).AddComponent<Camera>(); }
		Object o = (Object)Activator.CreateInstance(t);
		o.name = name;
		return o;
	}

	class EngineObjects : JsonConverter
	{
		public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
		public override bool CanWrite { get { return false; } }
		public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { throw new NotSupportedException(); }
		public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
		{
			string text = (string)r.Value;
			if (text == null) { return null; }
			GameObject go = null;
			if (text.StartsWith("prefab:")) { go = prefabs[text.Substring(7)]; }
			else if (text.StartsWith("object:")) { go = Engine.FindAny(text.Substring(7)); }
			else { return Blank(t, text); }
			if (t == typeof(GameObject) || t == typeof(Object)) { return go; }
			return go.GetComponent(t);
		}
	}

	/// Starts the game's server stand-in (stubs/GameServer) unless something answers on its port, waits for its
	/// "listening" line, and points the game's HTTP at it through the standard proxy setting. MariaDB must be up (db/setup.sh).
	public static Process EnsureServer()
	{
		string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8123";
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
		if (Answers(int.Parse(port))) { return null; }
		string dll = Path.Combine(Root, "stubs", "GameServer", "bin", "Debug", "net10.0", "GameServer.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
		Process server = Process.Start(info);
		// Wait for the server's own line: a connect while its listener starts can break the start.
		System.Threading.ManualResetEventSlim listening = new System.Threading.ManualResetEventSlim();
		server.OutputDataReceived += (o, e) => { if (e.Data != null && e.Data.StartsWith("GameServer listening")) { listening.Set(); } };
		server.BeginOutputReadLine();
		listening.Wait(10000);
		AppDomain.CurrentDomain.ProcessExit += (o, e) => { try { server.Kill(); } catch (InvalidOperationException) { } };
		return server;
	}

	static bool Answers(int port)
	{
		try { using (TcpClient c = new TcpClient("127.0.0.1", port)) { return true; } }
		catch (SocketException) { return false; }
	}
}
