// Test helper: starts the game as the start command does, for one device, drives it, and reads its state
// and the database (with parameters).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		// The same boards and draws on every run.
		Environment.SetEnvironmentVariable("GAME_SEED", "1");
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

	/// The lines the engine prints while the action runs.
	public static List<string> Printed(Action action)
	{
		List<string> lines = new List<string>();
		Action<string> output = Engine.Output;
		Engine.Output = line => { lines.Add(line); output(line); };
		try { action(); }
		finally { Engine.Output = output; }
		return lines;
	}

	public static string Label(string objectName) { return GameObject.Find(objectName).GetComponent<UILabel>().text; }

	/// A new device's user row set as given (values as parameters), then a fresh start to the lobby with it.
	public static string LobbyWith(string set, params (string, object)[] args) { return LobbyAs(null, set, args); }

	/// The same for a device of the given name.
	public static string LobbyAs(string device, string set, params (string, object)[] args)
	{
		device = ToLobby(device);
		Execute("UPDATE AP_UserBaseTableInfo SET " + set + " WHERE UniqueName = @id", args.Append(("@id", (object)device)).ToArray());
		ToLobby(device);
		return device;
	}

	public static int Column(string device, string column) { return Convert.ToInt32(Row("AP_UserBaseTableInfo", device)[column]); }

	/// The open message popup's text, or null (looked up without leaving a placeholder behind).
	public static string Message()
	{
		GameObject go = Engine.Objects.FirstOrDefault(g => g.name == "MessagePopupLabel" && g.activeInHierarchy);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	/// The lobby's start button twice (item selection, then the start query); the first game's help holds
	/// the round until it is closed.
	public static void StartRound()
	{
		Tap("StartRankGUI", "OnStartClick");
		Tap("StartRankGUI", "OnStartClick");
		if (!Until(() => Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.PopupEventScene || Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame)) { throw new TimeoutException("no round"); }
		if (Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.PopupEventScene) { Tap("MainHelpGUI", "OnHelpCloseClick"); }
		if (!Until(() => Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame)) { throw new TimeoutException("no round"); }
	}

	/// Screen pixel of a board cell's centre: column c, row r at (120 + 96c, 928 - 96r), id = c * 7 + r.
	public static Vector3 Cell(int id) { return new Vector3(120 + 96 * (id / 7), 928 - 96 * (id % 7), 0); }

	/// The pointer pressed on the first cell, dragged over the others a frame each, released.
	public static void Draw(IList<int> cells)
	{
		Input.Press(Cell(cells[0]));
		Frames(1);
		for (int i = 1; i < cells.Count; i++) { Input.Move(Cell(cells[i])); Frames(1); }
		Input.Release();
		Frames(1);
	}

	/// Every three neighbouring cells of one basic kind, in drawing order.
	public static IEnumerable<List<int>> Chains()
	{
		PuzzleManager puzzle = Script<PuzzleManager>("PuzzleManager");
		for (int a = 0; a < 42; a++)
		{
			int kind = puzzle.GetPuzzleID2Position(a);
			if (kind < 0 || kind > (int)PuzzleEnum.Puzzle_Turtle) { continue; }
			foreach (int b in Near(a).Where(b => puzzle.GetPuzzleID2Position(b) == kind))
			{
				foreach (int c in Near(b).Where(c => c != a && puzzle.GetPuzzleID2Position(c) == kind)) { yield return new List<int> { a, b, c }; }
			}
		}
	}

	public static IEnumerable<int> Near(int id)
	{
		for (int dc = -1; dc <= 1; dc++)
		{
			for (int dr = -1; dr <= 1; dr++)
			{
				int c = id / 7 + dc, r = id % 7 + dr;
				if ((dc != 0 || dr != 0) && c >= 0 && c < 6 && r >= 0 && r < 7) { yield return c * 7 + r; }
			}
		}
	}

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
