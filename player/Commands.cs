// The start's typed commands (shared with the tests): what a user's taps and the screen would do.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;

public static class Commands
{
	public static string Run(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "frames": Frames(int.Parse(w[1])); return "ok " + Engine.FrameCount;
			case "call": return Call(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
			case "type": Find(w[1]).GetComponent<UIInput>().Type(string.Join(" ", w.Skip(2))); return "ok";
			case "press": Input.Press(Point(w)); Scene.Frame(); return "ok";
			case "move": Input.Move(Point(w)); Scene.Frame(); return "ok";
			case "release": Input.Release(); Scene.Frame(); return "ok";
			case "pause": Engine.Pause(float.Parse(w[1], CultureInfo.InvariantCulture)); Scene.Frame(); return "ok";
			case "key": Input.Tap((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Scene.Frame(); return "ok";
			case "show": return Show();
			default: return "unknown command: " + w[0];
		}
	}

	public static void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) { Scene.Frame(); } }

	static Vector3 Point(string[] w) { return new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0f); }

	/// The billing's answers to a purchase (the store's paid callbacks): not taps, so no command delivers them.
	static readonly string[] Billing = { "PurchaseComplete", "ConsumeComplete", "SetPurchaseitem" };

	/// An active object by name, or NAME#k: the k-th active object of that name (from 1) in the order show lists them.
	static GameObject Find(string name)
	{
		int k = name.LastIndexOf('#');
		if (k < 0) { return GameObject.Find(name); }
		return Engine.Objects.Where(g => g.name == name.Substring(0, k) && g.activeInHierarchy && !Shrunk(g.transform)).ElementAtOrDefault(int.Parse(name.Substring(k + 1)) - 1);
	}

	/// What an NGUI button message does: the method by name on that object's scripts; what it destroys is gone
	/// before the next frame, as a tap's is at the end of its own frame.
	public static string Call(string objectName, string method, string arg)
	{
		if (Billing.Contains(method)) { return method + " is the billing's answer, not a tap"; }
		GameObject go = Find(objectName);
		if (go == null) { return "no active object " + objectName; }
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = Engine.FindMethod(mb.GetType(), method);
			if (m == null) { continue; }
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
			object r = m.Invoke(mb, args);
			if (r is System.Collections.IEnumerator routine) { mb.StartCoroutine(routine); }
			Engine.FlushDestroy();
			Scene.Frame();
			return "ok";
		}
		return "no method " + method + " on " + objectName;
	}

	static object Convert(string arg, Type t)
	{
		if (arg == null) { return t.IsValueType ? Activator.CreateInstance(t) : null; }
		if (t.IsEnum) { return Enum.Parse(t, arg); }
		if (t == typeof(GameObject)) { return GameObject.Find(arg); }
		return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
	}

	/// The stand-in screen: the scene state, then every active object's label text and sprite name.
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		GameObject root = GameObject.Find("MainRoot");
		MainRoot main = root == null ? null : root.GetComponent<MainRoot>();
		if (main != null) { sb.AppendLine("scene " + main.MainSceneEventReason + " / " + main.MainGameEventReason); }
		foreach (GameObject go in Engine.Objects.ToArray())
		{
			if (!go.activeInHierarchy || Shrunk(go.transform)) { continue; }
			UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
			UISprite sprite = go.GetComponents<UISprite>().FirstOrDefault();
			if (label != null && label.enabled && label.text.Length > 0) { sb.AppendLine(go.name + " \"" + label.text.Replace("\n", "\\n") + "\""); }
			else if (sprite != null && sprite.enabled && sprite.spriteName.Length > 0) { sb.AppendLine(go.name + " [" + sprite.spriteName + "]"); }
		}
		return sb.ToString().TrimEnd();
	}

	/// Scaled to nothing (a popup before its open tween or after its close tween): not on the screen.
	static bool Shrunk(Transform t)
	{
		for (; t != null; t = t.parent) { if (t.localScale.x == 0f || t.localScale.y == 0f) { return true; } }
		return false;
	}
}
