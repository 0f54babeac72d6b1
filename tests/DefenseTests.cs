using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// The defense round: chosen with the lobby's defense button (ship list, then the item selection's start), ships
/// come in and move, chains send damage stars at the leading ship, bosses use skills on the board, and the round's
/// stage is saved as ClearShipLevel.
public class DefenseTests
{
	static PuzzleManager Puzzle { get { return Game.Script<PuzzleManager>("PuzzleManager"); } }
	static ShipDataScript Ships { get { return Game.Script<ShipDataScript>("ShipDataSettings"); } }
	static GameShipScript Leading { get { return Ships.dicShipObject.Values.First().GetComponent<GameShipScript>(); } }
	static bool Playing { get { return Game.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame; } }

	[Fact]
	public void AChainDestroysTheLeadingShip()
	{
		Game.ToLobby();
		ToDefenseRound();
		Assert.True(Game.Until(() => Ships.dicShipObject.Count == 1 && Playing));
		GameShipScript ship = Leading;
		float x = ship.MainShipObject.transform.localPosition.x;
		Game.Frames(10);
		Assert.True(ship.MainShipObject.transform.localPosition.x < x);

		Assert.True(Chain() > 0);
		Assert.True(Game.Until(() => ship.ShipHealth < ship.MaxShipHealth, 60));
		Assert.Contains(Engine.Objects, o => o.activeInHierarchy && o.name == "UIPuzzleDamageLabel" && o.GetComponent<UILabel>().enabled);

		Assert.True(PlayUntil(() => Ships.DestroyShipCount == 1, 300));
		Assert.True(ship == null || !ship.gameObject.activeInHierarchy);
		Assert.True(Game.Until(() => Ships.CurrentShipStage == 1, 2));
		Assert.True(Game.Root.CurrentScore >= Ships.ShipDataList[0].ClearScore);
		Assert.True(Engine.Errors.Count == 0, string.Join("; ", Engine.Errors));
	}

	[Fact]
	public void ARoundLostToAShipSavesTheStageReached()
	{
		string device = Game.ToLobby();
		ToDefenseRound();
		Assert.True(PlayUntil(() => Ships.DestroyShipCount == 1, 600));

		// No more chains: the next ship gets through the board, the round is lost and its result saved.
		Assert.True(Game.Until(() => Puzzle.nGameVictory == 0, 600));
		int reached = Ships.CurrentShipStage;
		Assert.True(reached >= 1);
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene, 3000));
		Assert.Equal(reached, Convert.ToInt32(Game.Row("AP_UserBaseTableInfo", device)["ClearShipLevel"]));
		Game.Frames(60);
		Assert.Equal(reached.ToString(), Game.Label("ResultShipLevelLabel"));
		Assert.Empty(Ships.dicShipObject);
		Assert.True(Engine.Errors.Count == 0, string.Join("; ", Engine.Errors));
	}

	[Fact]
	public void TheFirstBossBlindsAndFreezesTheBoard()
	{
		Game.ToLobby();
		ToDefenseRound();
		Assert.True(PlayUntil(() => Ships.dicShipObject.Count == 1 && Leading.bBoss, 3000));
		GameShipScript boss = Leading;
		Assert.True(Game.Until(() => GameObject.Find("InGameBlindSprite").transform.localScale.x < 1f, 150));

		// Below 70% health its attack freezes one column.
		Assert.True(PlayUntil(() => Frozen().Count > 0, 1500));
		Assert.True(boss.ShipHealth < boss.MaxShipHealth * 0.7f);
		List<int> frozen = Frozen();
		Assert.Single(frozen.Select(id => id / Puzzle.PuzzleHeight).Distinct());
		Assert.All(frozen, id => Assert.Equal("ice", Bubble(id)));
	}

	[Fact]
	public void AWorseRoundKeepsTheSavedLevelAndTheShipListShowsIt()
	{
		string device = Game.ToLobby();
		Game.Execute("UPDATE AP_UserBaseTableInfo SET ClearShipLevel = 3 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		ToDefenseRound();
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene, 3000));
		Assert.Equal(3, Convert.ToInt32(Game.Row("AP_UserBaseTableInfo", device)["ClearShipLevel"]));

		Game.Frames(120);
		Game.Tap("StartRankGUI", "OnDefenseClick");
		Game.Frames(10);
		Color[] colors = Engine.Objects.Where(o => o.activeInHierarchy && o.name == "ShipSprite" && o.transform.parent.parent != null
			&& o.transform.parent.parent.name == "ShipListObject").Select(o => o.GetComponent<UISprite>().color).ToArray();
		Assert.Equal(Ships.ShipDataList.Length, colors.Length);
		Assert.Equal(new[] { Color.white, Color.white, Color.white, Color.black }, colors.Take(4));
	}

	[Fact]
	public void LeavingADefenseRoundClearsItsShipsTheNextStartsAtTheFirstStageAndTheStartButtonChoosesThePuzzleRound()
	{
		Game.ToLobby();
		// The second stage sends a second ship later: its spawn flags outnumber the first stage's.
		PatternData second = Ships.ShipPatternDesign[1];
		second.PatternShip = new[] { second.PatternShip[0], new PatternType { PatternShipID = 1, CreateDelay = 60 } };
		ToDefenseRound();
		Assert.True(PlayUntil(() => Ships.DestroyShipCount >= 1, 600));
		Leave();
		Assert.Empty(Ships.dicShipObject);
		Assert.DoesNotContain(Engine.Objects, o => o.GetComponent<GameShipScript>() != null);

		ToDefenseRound();
		Assert.True(Game.Until(() => Ships.dicShipObject.Count == 1));
		Assert.Equal(0, Ships.CurrentShipStage);
		Assert.Equal(0, Leading.nShipType);
		Leave();

		Game.Tap("StartRankGUI", "OnStartClick");
		Game.Tap("StartRankGUI", "OnStartClick");
		Assert.True(Game.Until(() => Playing));
		Assert.Equal(MainRoot.SceneEventChangeReason.MainGameScene, Game.Root.MainSceneEventReason);
		Game.Frames(100);
		Assert.Empty(Ships.dicShipObject);
		Assert.True(Engine.Errors.Count == 0, string.Join("; ", Engine.Errors));
	}

	/// The pause menu's way back to the lobby.
	static void Leave()
	{
		Game.Tap("MainGameGUI", "OnPauseClick");
		Game.Tap("MainMenuGUI", "OnSceneClick");
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene));
		Game.Frames(30);
	}

	/// The lobby's defense button, the ship list closed, and the start button under it.
	static void ToDefenseRound()
	{
		Game.Tap("StartRankGUI", "OnDefenseClick");
		Game.Frames(10);
		Game.Tap("ShipListGUI", "OnPopupClose");
		Game.Frames(10);
		Game.Tap("StartRankGUI", "OnStartClick");
		// The first game's help holds the round until it is closed.
		Assert.True(Game.Until(() => Playing || Engine.FindAny("MainHelpPopupObject") != null));
		if (Engine.FindAny("MainHelpPopupObject") != null) { Game.Tap("MainHelpGUI", "OnHelpCloseClick"); }
		Assert.True(Game.Until(() => Playing));
		Assert.Equal(MainRoot.SceneEventChangeReason.DefenseGameScene, Game.Root.MainSceneEventReason);
	}

	/// Draws chains while the round runs, until the condition holds.
	static bool PlayUntil(Func<bool> done, int frames)
	{
		int end = Engine.FrameCount + frames;
		while (!done() && Engine.FrameCount < end && Playing)
		{
			if (Chain() == 0) { Game.Frames(1); }
		}
		return done();
	}

	/// The best chain on the board (Best), drawn with the pointer; its length (0 if none).
	static int Chain()
	{
		List<int> best = Best();
		if (best.Count == 0) { return 0; }
		Game.Draw(best);
		return best.Count;
	}

	/// The longest chain of one kind (jokers join any), or else an urchin, which bursts with a tap.
	static List<int> Best()
	{
		List<int> best = new List<int>();
		for (int id = 0; id < 42; id++) { Longest(new List<int> { id }, best); }
		if (best.Count < 3)
		{
			best = Enumerable.Range(0, 42).Where(id => Free(id) && (Puzzle.GetPuzzleID2Position(id) == 6 || Puzzle.GetPuzzleID2Position(id) == 7)).Take(1).ToList();
		}
		return best;
	}

	static void Longest(List<int> path, List<int> best)
	{
		int last = path[path.Count - 1];
		int kind = Puzzle.GetPuzzleID2Position(path[0]), own = Puzzle.GetPuzzleID2Position(last);
		if (kind < 0 || kind > 5 || !Free(last) || (own != kind && own != 8)) { return; }
		if (path.Count > best.Count) { best.Clear(); best.AddRange(path); }
		if (best.Count >= 8) { return; }
		for (int dc = -1; dc <= 1; dc++)
		{
			for (int dr = -1; dr <= 1; dr++)
			{
				int c = last / 7 + dc, r = last % 7 + dr;
				if (c < 0 || c > 5 || r < 0 || r > 6 || path.Contains(c * 7 + r)) { continue; }
				path.Add(c * 7 + r);
				Longest(path, best);
				path.RemoveAt(path.Count - 1);
			}
		}
	}

	static bool Free(int id)
	{
		return Puzzle.dicPuzzleObject.TryGetValue(id, out GameObject go) && go.GetComponent<GamePuzzleScript>().collider.enabled;
	}

	static List<int> Frozen()
	{
		return Puzzle.dicPuzzleObject.Where(e => e.Value.GetComponent<GamePuzzleScript>().bFreeze).Select(e => e.Key).ToList();
	}

	static string Bubble(int id)
	{
		return Puzzle.dicPuzzleObject[id].GetComponentsInChildren<UISprite>().First(s => s.name == "UIPuzzleBubble").spriteName;
	}
}
