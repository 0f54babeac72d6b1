// Test helper: starts the game as the start command does, for one device, and reads its state.
using System;
using System.IO;
using StandIn;
using UnityEngine;

public static class Game
{
	/// A fresh start for a new device (its own id and data folder), through scene 0 to the loading page.
	public static string Start(string device = null)
	{
		device = device ?? "test-" + Guid.NewGuid().ToString("N").Substring(0, 12);
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", device);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", device));
		Scene.EnsureServer();
		Scene.Build();
		return device;
	}

	public static T Script<T>(string objectName) where T : class { return Engine.FindAny(objectName).GetComponent<T>(); }

	public static MainRoot Root { get { return Script<MainRoot>("MainRoot"); } }

	public static bool Until(Func<bool> done, int frames = 3000) { return Scene.RunUntil(done, frames); }

	public static string Label(string objectName) { return GameObject.Find(objectName).GetComponent<UILabel>().text; }

	public static string Options { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "Compass_APdataScript.xml")); } }
}
