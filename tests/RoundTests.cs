/*
 * Plays puzzle rounds started from the lobby by drawing cell-id chains from Game.Chains with
 * Game.Draw. Each test checks scores, the clock, the pause menu, the continue offer, or what the
 * end of a round saves and shows back in the lobby. The three static properties read the live
 * PuzzleManager and MainRoot's scene and game states on each access, so they follow changes
 * between frames. Every test ends by asserting that Engine.Errors is empty, so any error logged
 * during the round fails it.
 */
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

	/// <summary>
	/// Counts active objects whose effect script is set to time; objects without the script give
	/// null, which is not true, so they are skipped.
	/// </summary>
	static int TimeEffects() { return Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<PuzzleItemEffectScript>()?.SetTime == true); }

	/// <summary>
	/// The 4000-frame limit must outlast the rest of the round and its end steps.
	/// </summary>
	static bool ToLobbyAfterRound() { return Game.Until(() => Scene == MainRoot.SceneEventChangeReason.StartMenuScene, 4000); }

	[Fact]
	public void ARoundPlayedWithThePointerIsSavedAndShownInTheLobby()
	{
		string device = Game.ToLobby();
		// The round is recorded from its start to a little after its end.
		Assert.Contains("Everyplay StartRecording (not supported)", Game.Printed(Game.StartRound));
		List<int> chain = Game.Chains().First();
		Game.Draw(chain);
		// The first chain from Game.Chains scores 30 on a fresh round.
		Assert.Equal(30, Game.Root.CurrentScore);
		Assert.Equal("30", Game.Label("CurrentScoreLabel"));
		Game.Frames(30);
		// After 30 frames each drawn cell holds a kind within 0 to Puzzle_DoubleScore again.
		Assert.All(chain, id => Assert.InRange(Puzzle.GetPuzzleID2Position(id), 0, (int)PuzzleEnum.Puzzle_DoubleScore));

		// Recording stops once the round ends and the lobby is back; 150 more frames let the save
		// finish.
		Assert.Contains("Everyplay StopRecording", Game.Printed(() => { Assert.True(ToLobbyAfterRound()); Game.Frames(150); }));
		int score = Game.Data.GetCurrentScore();
		Assert.True(score >= 30);
		var user = Game.Row("AP_UserBaseTableInfo", device);
		var best = Game.Row("AP_ScoreTableInfo", device);
		// One round from level 1 gives 40 exp and keeps level 1. High and total score become the
		// round's score, and gold becomes the round's added gold.
		Assert.Equal(new object[] { 40, 1, score, score, Game.Data.GetAddGold() }, new object[] { user["CurrentExp"], user["CurrentLevel"], user["HighScore"], user["TotalScore"], user["TotalGold"] });
		Assert.Equal(new object[] { score, score, 1 }, new object[] { best["HighScore"], best["TotalScore"], best["userLevel"] });
		Assert.Equal("40", Game.Label("AddExpLabel"));
		Assert.Equal(score.ToString("N0"), Game.Label("TotalScoreLabel"));
		// The round's start closed the item selection; back in the lobby it stays closed.
		Assert.Equal(0f, Engine.FindAny("ItemSelectPopupObject").transform.localScale.x);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePauseMenuHoldsTheClockResumesAndQuitsWithoutSaving()
	{
		string device = Game.ToLobby();
		Game.StartRound();
		Game.Tap("MainGameGUI", "OnPauseClick");
		Assert.Equal(MainRoot.SceneEventChangeReason.PauseGameMenuScene, Scene);
		// The time left is read while paused and must not change over 90 frames.
		string paused = Game.Label("LeftTimeLabel");
		Game.Frames(90);
		Assert.Equal(paused, Game.Label("LeftTimeLabel"));

		Game.Tap("MainMenuGUI", "OnResumeClick");
		Assert.Equal(MainRoot.SceneEventChangeReason.MainGameScene, Scene);
		Game.Frames(90);
		// Once resumed, the clock runs again and the menu popup is gone.
		Assert.NotEqual(paused, Game.Label("LeftTimeLabel"));
		Assert.Null(Engine.FindAny("MainMenuPopupObject"));

		Game.Draw(Game.Chains().First());
		Game.Tap("MainGameGUI", "OnPauseClick");
		// Quitting from the menu after scoring returns to the lobby. The board is emptied, so cell
		// 0 has no kind, and no high score is saved.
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
		Game.StartRound();
		Game.Tap("MainGameGUI", "OnPauseClick");
		Game.Tap("MainMenuGUI", "OnRestartClick");
		Game.Frames(30);
		Assert.Equal(MainRoot.SceneEventChangeReason.StartMenuScene, Scene);
		// Restart returns to the lobby with the start flag at ItemSelect, so the item selection
		// opens.
		Assert.Equal(UIStartRank.StartFlag.ItemSelect, Game.Script<UIStartRank>("StartRankGUI").enStartFalg);

		Game.Tap("ItemSelectGUI", "OnGameStartClick");
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.StartGame));
		Game.Frames(30);
		Game.Draw(Game.Chains().First());
		// The new round's score starts from zero, so one chain gives 30 again.
		Assert.Equal(30, Game.Root.CurrentScore);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ContinuingWithPearlsAtTimeUpAddsTimeAndATripleFever()
	{
		string device = Game.ToLobby();
		// 7 pearls, enough for one continue at 5.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET TotalCash = 7 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		Game.StartRound();
		// With no chains drawn, the clock runs out into the continue offer at 0 seconds.
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.LeadGame));
		Assert.Equal("0", Game.Label("LeftTimeLabel"));
		Assert.Contains("진주 5개", Game.Label("LeadGameLabel"));

		Game.Tap("LinePangGUIManager", "OnLeadGameYesClick");
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.StartGame));
		// 7 - 5 = 2 pearls left, and fever type 3 is the triple fever.
		Assert.Equal(2, Game.Root.TotalCash);
		Assert.Equal(3, Puzzle.nFeverType);
		Game.Frames(1);
		// One frame after the continue, the clock shows 9 seconds.
		Assert.Equal("9", Game.Label("LeftTimeLabel"));
		Game.Draw(Game.Chains().First());

		int resumed = Engine.FrameCount;
		Assert.True(Game.Until(() => State == MainRoot.MainGameEventChangeReason.LastPangGame));
		// The added time lasts 290 to 310 frames until the last pang.
		Assert.InRange(Engine.FrameCount - resumed, 290, 310);
		Assert.Null(Engine.FindAny("LeadGamePopupObject"));
		Assert.True(ToLobbyAfterRound());
		Game.Frames(150);
		Assert.True(Convert.ToInt32(Game.Row("AP_ScoreTableInfo", device)["HighScore"]) > 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TimeTilesInAChainAddFiveSecondsEachAndTheirEffectsGoWhereTheyLand()
	{
		Game.ToLobby();
		Game.StartRound();
		List<int> chain = Game.Chains().First();
		// The first two chain cells become time tiles before the draw.
		foreach (int id in chain.Take(2)) { Puzzle.dicPuzzleObject[id].GetComponent<GamePuzzleScript>().SetTimeItem(); }
		int left = int.Parse(Game.Label("LeftTimeLabel"));
		Game.Draw(chain);
		// Two time tiles add 2 × 5 = 10 seconds.
		Assert.Equal(left + 10, int.Parse(Game.Label("LeftTimeLabel")));
		// Each time tile leaves one time effect, and all are gone 60 frames later.
		Assert.Equal(2, TimeEffects());
		Game.Frames(60);
		Assert.Equal(0, TimeEffects());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AChainScoresItsKindAndCountWithTheComboAndSkipsOtherKindsAShortOneMisses()
	{
		Game.ToLobby();
		Game.StartRound();
		// A chain whose first cell has a neighbour of another kind: the drag passes over it.
		int other = -1;
		// other is set inside the predicate, so it holds the neighbour found for the chain that
		// matched; -1 from FirstOrDefault means that cell has no neighbour of another kind.
		List<int> chain = Game.Chains().First(c => (other = Game.Near(c[0]).FirstOrDefault(n => Puzzle.GetPuzzleID2Position(n) != Puzzle.GetPuzzleID2Position(c[0]), -1)) != -1);
		// Expected points for three cells of the chain's kind, with 0 as the second argument.
		int first = Game.Data.GetEarnScore(Puzzle.GetPuzzleID2Position(chain[0]), 0, 3, 3, false, 0);
		int otherKind = Puzzle.GetPuzzleID2Position(other);
		// The drag crosses other between the first two chain cells. It is skipped, so only the
		// three cells of one kind score, and other keeps its kind.
		Game.Draw(new List<int> { chain[0], other, chain[1], chain[2] });
		Assert.Equal(first, Game.Root.CurrentScore);
		Assert.Equal(otherKind, Puzzle.GetPuzzleID2Position(other));

		Game.Frames(20);
		chain = Game.Chains().First();
		// The next chain drawn right after differs only by 1 in the second argument and must earn
		// more.
		int second = Game.Data.GetEarnScore(Puzzle.GetPuzzleID2Position(chain[0]), 1, 3, 3, false, 0);
		Assert.True(second > first);
		Game.Draw(chain);
		Assert.Equal(first + second, Game.Root.CurrentScore);

		Game.Frames(20);
		chain = Game.Chains().First();
		int kind = Puzzle.GetPuzzleID2Position(chain[0]);
		// A two-cell drag scores nothing, shows the miss sprite and leaves both cells as they
		// were.
		Game.Draw(chain.GetRange(0, 2));
		Assert.Equal(first + second, Game.Root.CurrentScore);
		Assert.True(GameObject.Find("InGameMissSprite").GetComponent<UISprite>().enabled);
		Assert.Equal(new[] { kind, kind }, new[] { Puzzle.GetPuzzleID2Position(chain[0]), Puzzle.GetPuzzleID2Position(chain[1]) });
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExpReachingTheLevelsNeedLevelsUpWithAPearlAndFullShells()
	{
		string device = Game.ToLobby();
		// 160 exp plus one round's 40 reaches level 2.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET CurrentExp = 160, TotalHeart = 2, TotalCash = 0 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		Game.StartRound();
		Game.Draw(Game.Chains().First());
		Assert.True(ToLobbyAfterRound());
		Game.Frames(150);

		var user = Game.Row("AP_UserBaseTableInfo", device);
		// Level 2 resets exp to 0, gives one pearl and fills the shells from 2 to 5.
		Assert.Equal(new object[] { 2, 0, 1, 5 }, new object[] { user["CurrentLevel"], user["CurrentExp"], user["TotalCash"], user["TotalHeart"] });
		Assert.Equal(2, Convert.ToInt32(Game.Row("AP_ScoreTableInfo", device)["userLevel"]));
		Assert.Equal("2", Game.Label("LevelUpUserLabel"));
		Game.Tap("LevelUpGUI", "OnLevelUpCloseClick");
		Assert.Null(Engine.FindAny("LevelUpUserLabel"));
		Assert.Equal("2", Game.Label("CurrentLevelLabel"));
		Assert.Equal(1, Game.Root.TotalCash);
		// With the shells full, the timer label is empty.
		Assert.Equal(("5", ""), (Game.Label("HeartCountLabel"), Game.Label("HeartTimeLabel")));
		Assert.Empty(Engine.Errors);
	}
}
