using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// The puzzle round from the lobby's start button: chains drawn with the pointer, the pause menu, the
/// continue offer at time-up, and the end-game save with the result popups back in the lobby.
public class RoundTests
{
	static PuzzleManager Puzzle { get { return Game.Script<PuzzleManager>("PuzzleManager"); } }
	static MainRoot.SceneEventChangeReason Scene { get { return Game.Root.MainSceneEventReason; } }
	static MainRoot.MainGameEventChangeReason State { get { return Game.Root.MainGameEventReason; } }

	/// The lobby's start button, the item selection's start, the start query; the first game's help holds
	/// the round in its start wait until it is closed.
	static void StartRound()
	{
		Game.Tap("StartRankGUI", "OnStartClick");
		Game.Tap("ItemSelectGUI", "OnGameStartClick");
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.StartGame || Engine.FindAny("MainHelpPopupObject") != null));
		if (Engine.FindAny("MainHelpPopupObject") != null)
		{
			Game.Frames(90);
			Assert.Equal(MainRoot.MainGameEventChangeReason.StartWait, State);
			Game.Tap("MainHelpGUI", "OnHelpCloseClick");
		}
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.StartGame));
		Game.Frames(30);
	}

	/// Screen pixel of a cell's centre: column c, row r at (120 + 96c, 928 - 96r), id = c * 7 + r.
	static Vector3 Cell(int id) { return new Vector3(120 + 96 * (id / 7), 928 - 96 * (id % 7), 0); }

	/// Press on the first cell, drag over the others one frame each, release.
	static void Draw(IList<int> cells)
	{
		Input.Press(Cell(cells[0]));
		Game.Frames(1);
		for (int i = 1; i < cells.Count; i++) { Input.Move(Cell(cells[i])); Game.Frames(1); }
		Input.Release();
		Game.Frames(1);
	}

	/// Three neighbouring cells of one basic kind, in drawing order.
	static List<int> FindChain() { return Chains().First(); }

	static IEnumerable<List<int>> Chains()
	{
		for (int a = 0; a < 42; a++)
		{
			int kind = Puzzle.GetPuzzleID2Position(a);
			if (kind < 0 || kind > (int)PuzzleEnum.Puzzle_Turtle) { continue; }
			foreach (int b in Near(a))
			{
				if (Puzzle.GetPuzzleID2Position(b) != kind) { continue; }
				foreach (int c in Near(b))
				{
					if (c != a && Puzzle.GetPuzzleID2Position(c) == kind) { yield return new List<int> { a, b, c }; }
				}
			}
		}
	}

	static IEnumerable<int> Near(int id)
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

	static bool ToLobbyAfterRound() { return Game.Until(() => Scene == MainRoot.SceneEventChangeReason.StartMenuScene, 4000); }

	[Fact]
	public void ARoundPlayedWithThePointerIsSavedAndShownInTheLobby()
	{
		string device = Game.ToLobby();
		StartRound();
		List<int> chain = FindChain();
		Draw(chain);
		Assert.Equal(30, Game.Root.CurrentScore);
		Assert.Equal("30", Game.Label("CurrentScoreLabel"));
		Game.Frames(30);
		Assert.All(chain, id => Assert.InRange(Puzzle.GetPuzzleID2Position(id), 0, (int)PuzzleEnum.Puzzle_DoubleScore));

		Assert.True(ToLobbyAfterRound());
		Game.Frames(150);
		int score = Game.Data.GetCurrentScore();
		Assert.True(score >= 30);
		var user = Game.Row("AP_UserBaseTableInfo", device);
		var best = Game.Row("AP_ScoreTableInfo", device);
		Assert.Equal(new object[] { 40, 1, score, score, Game.Data.GetAddGold() }, new object[] { user["CurrentExp"], user["CurrentLevel"], user["HighScore"], user["TotalScore"], user["TotalGold"] });
		Assert.Equal(new object[] { score, score, 1 }, new object[] { best["HighScore"], best["TotalScore"], best["userLevel"] });
		Assert.Equal("40", Game.Label("AddExpLabel"));
		Assert.Equal(score.ToString("N0"), Game.Label("TotalScoreLabel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePauseMenuHoldsTheClockResumesAndQuitsWithoutSaving()
	{
		string device = Game.ToLobby();
		StartRound();
		Game.Tap("MainGameGUI", "OnPauseClick");
		Assert.Equal(MainRoot.SceneEventChangeReason.PauseGameMenuScene, Scene);
		string paused = Game.Label("LeftTimeLabel");
		Game.Frames(90);
		Assert.Equal(paused, Game.Label("LeftTimeLabel"));

		Game.Tap("MainMenuGUI", "OnResumeClick");
		Assert.Equal(MainRoot.SceneEventChangeReason.MainGameScene, Scene);
		Game.Frames(90);
		Assert.NotEqual(paused, Game.Label("LeftTimeLabel"));
		Assert.Null(Engine.FindAny("MainMenuPopupObject"));

		Draw(FindChain());
		Game.Tap("MainGameGUI", "OnPauseClick");
		Game.Tap("MainMenuGUI", "OnSceneClick");
		Game.Frames(30);
		Assert.Equal(MainRoot.SceneEventChangeReason.StartMenuScene, Scene);
		Assert.Equal(MainRoot.MainGameEventChangeReason.None, State);
		Assert.Equal(-1, Puzzle.GetPuzzleID2Position(0));
		Assert.Equal(0, Convert.ToInt32(Game.Row("AP_UserBaseTableInfo", device)["HighScore"]));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestartFromThePauseMenuOpensTheItemSelectionAndTheNextRoundStarts()
	{
		Game.ToLobby();
		StartRound();
		Game.Tap("MainGameGUI", "OnPauseClick");
		Game.Tap("MainMenuGUI", "OnRestartClick");
		Game.Frames(30);
		Assert.Equal(MainRoot.SceneEventChangeReason.StartMenuScene, Scene);
		Assert.Equal(UIStartRank.StartFlag.ItemSelect, Game.Script<UIStartRank>("StartRankGUI").enStartFalg);

		Game.Tap("ItemSelectGUI", "OnGameStartClick");
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.StartGame));
		Game.Frames(30);
		Draw(FindChain());
		Assert.Equal(30, Game.Root.CurrentScore);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ContinuingWithPearlsAtTimeUpAddsTimeAndATripleFever()
	{
		string device = Game.ToLobby();
		Game.Execute("UPDATE AP_UserBaseTableInfo SET TotalCash = 7 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		StartRound();
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.LeadGame));
		Assert.Equal("0", Game.Label("LeftTimeLabel"));
		Assert.Contains("진주 5개", Game.Label("LeadGameLabel"));

		Game.Tap("LinePangGUIManager", "OnLeadGameYesClick");
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.StartGame));
		Assert.Equal(2, Game.Root.TotalCash);
		Assert.Equal(3, Puzzle.nFeverType);
		Game.Frames(1);
		Assert.Equal("9", Game.Label("LeftTimeLabel"));
		Draw(FindChain());

		int resumed = Engine.FrameCount;
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.LastPangGame));
		Assert.InRange(Engine.FrameCount - resumed, 290, 310);
		Assert.Null(Engine.FindAny("LeadGamePopupObject"));
		Assert.True(ToLobbyAfterRound());
		Game.Frames(150);
		Assert.True(Convert.ToInt32(Game.Row("AP_ScoreTableInfo", device)["HighScore"]) > 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AChainScoresItsKindAndCountWithTheComboAndSkipsOtherKindsAShortOneMisses()
	{
		Game.ToLobby();
		StartRound();
		// A chain whose first cell has a neighbour of another kind: the drag passes over it.
		int other = -1;
		List<int> chain = Chains().First(c => (other = Near(c[0]).FirstOrDefault(n => Puzzle.GetPuzzleID2Position(n) != Puzzle.GetPuzzleID2Position(c[0]), -1)) != -1);
		int first = Game.Data.GetEarnScore(Puzzle.GetPuzzleID2Position(chain[0]), 0, 3, 3, false, 0);
		int otherKind = Puzzle.GetPuzzleID2Position(other);
		Draw(new List<int> { chain[0], other, chain[1], chain[2] });
		Assert.Equal(first, Game.Root.CurrentScore);
		Assert.Equal(otherKind, Puzzle.GetPuzzleID2Position(other));

		Game.Frames(20);
		chain = FindChain();
		int second = Game.Data.GetEarnScore(Puzzle.GetPuzzleID2Position(chain[0]), 1, 3, 3, false, 0);
		Assert.True(second > first);
		Draw(chain);
		Assert.Equal(first + second, Game.Root.CurrentScore);

		Game.Frames(20);
		chain = FindChain();
		int kind = Puzzle.GetPuzzleID2Position(chain[0]);
		Draw(chain.GetRange(0, 2));
		Assert.Equal(first + second, Game.Root.CurrentScore);
		Assert.True(GameObject.Find("InGameMissSprite").GetComponent<UISprite>().enabled);
		Assert.Equal(new[] { kind, kind }, new[] { Puzzle.GetPuzzleID2Position(chain[0]), Puzzle.GetPuzzleID2Position(chain[1]) });
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExpReachingTheLevelsNeedLevelsUpWithAPearlAndFullShells()
	{
		string device = Game.ToLobby();
		Game.Execute("UPDATE AP_UserBaseTableInfo SET CurrentExp = 160, TotalHeart = 2, TotalCash = 0 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		StartRound();
		Draw(FindChain());
		Assert.True(ToLobbyAfterRound());
		Game.Frames(150);

		var user = Game.Row("AP_UserBaseTableInfo", device);
		Assert.Equal(new object[] { 2, 0, 1, 5 }, new object[] { user["CurrentLevel"], user["CurrentExp"], user["TotalCash"], user["TotalHeart"] });
		Assert.Equal(2, Convert.ToInt32(Game.Row("AP_ScoreTableInfo", device)["userLevel"]));
		Assert.Equal("2", Game.Label("LevelUpUserLabel"));
		Game.Tap("LevelUpGUI", "OnLevelUpCloseClick");
		Assert.Null(Engine.FindAny("LevelUpUserLabel"));
		Assert.Equal("2", Game.Label("CurrentLevelLabel"));
		Assert.Equal(1, Game.Root.TotalCash);
		Assert.Empty(Engine.Errors);
	}
}
