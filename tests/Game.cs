// Test helper: starts the game as the start command does, for one device, drives it, and reads its state
// and the database (with parameters).
using System;
using System.Collections.Generic;
using System.IO;
using MySqlConnector;
using StandIn;
using UnityEngine;

public static class Game
{
	/// A fresh start (scene 0, then the game's scene) for a device: a new one by default, with its own data folder.
	public static string Start(string device = null)
	{
		device = device ?? "test-" + Guid.NewGuid().ToString("N").Substring(0, 12);
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", device);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", device));
		Scene.EnsureServer();
		Scene.Build();
		return device;
	}

	/// Starts and runs through loading and the connection chain to the lobby.
	public static string ToLobby(string device = null)
	{
		device = Start(device);
		if (!Until(() => StandIn.Engine.FindAny("MainRoot") != null && Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene))
		{
			throw new TimeoutException("no lobby: " + string.Join("; ", Engine.Errors));
		}
		Frames(30);
		return device;
	}

	public static T Script<T>(string objectName) where T : class { return Engine.FindAny(objectName).GetComponent<T>(); }

	public static MainRoot Root { get { return Script<MainRoot>("MainRoot"); } }
	public static GameDataManager Data { get { return Script<GameDataManager>("GameDataManager"); } }

	public static bool Until(Func<bool> done, int frames = 3000) { return Scene.RunUntil(done, frames); }

	public static void Frames(int n) { Commands.Frames(n); }

	/// What a tap on an NGUI button does: the method on the object's scripts, then one frame.
	public static void Tap(string objectName, string method, string arg = null)
	{
		string r = Commands.Call(objectName, method, arg);
		if (r != "ok") { throw new InvalidOperationException(r); }
	}

	public static string Label(string objectName) { return GameObject.Find(objectName).GetComponent<UILabel>().text; }

	public static string Options { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "Compass_APdataScript.xml")); } }

	/// One row of a table, by the device's UniqueName.
	public static Dictionary<string, object> Row(string table, string device)
	{
		List<Dictionary<string, object>> rows = Query("SELECT * FROM " + table + " WHERE UniqueName = @id", ("@id", device));
		return rows.Count == 0 ? null : rows[0];
	}

	public static List<Dictionary<string, object>> Query(string sql, params (string, object)[] args)
	{
		string cs = Environment.GetEnvironmentVariable("GAME_DB") ?? "Server=127.0.0.1;Port=3306;User ID=game;Password=game;Database=compass2012";
		List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
		using (MySqlConnection c = new MySqlConnection(cs))
		{
			c.Open();
			using (MySqlCommand cmd = new MySqlCommand(sql, c))
			{
				foreach ((string name, object value) in args) { cmd.Parameters.AddWithValue(name, value); }
				using (MySqlDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						Dictionary<string, object> row = new Dictionary<string, object>();
						for (int i = 0; i < r.FieldCount; i++) { row[r.GetName(i)] = r.GetValue(i); }
						rows.Add(row);
					}
				}
			}
		}
		return rows;
	}

	public static void Execute(string sql, params (string, object)[] args)
	{
		string cs = Environment.GetEnvironmentVariable("GAME_DB") ?? "Server=127.0.0.1;Port=3306;User ID=game;Password=game;Database=compass2012";
		using (MySqlConnection c = new MySqlConnection(cs))
		{
			c.Open();
			using (MySqlCommand cmd = new MySqlCommand(sql, c))
			{
				foreach ((string name, object value) in args) { cmd.Parameters.AddWithValue(name, value); }
				cmd.ExecuteNonQuery();
			}
		}
	}
}
