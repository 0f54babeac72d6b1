// The lobby's start and ranking screen (UIStartRank) and the item selection before a round (UIItemSelect):
// the ranking rows from the server, items and boosters charged on the server, and the start into the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyStartTests
{
	// A new player, whose user row the server then holds with these values, back in the lobby.
	static string Player(params (string column, object value)[] values)
	{
		// Game.ToLobby with no argument gives a new device whose user row the updates below
		// change; ToLobby(device) then reloads the lobby so it shows the updated columns instead
		// of those it loaded first.
		string device = Game.ToLobby();
		foreach ((string column, object value) in values)
		{
			// Each pair is written by its own UPDATE on the device's row, so with no pairs the
			// player keeps the server's defaults.
			Game.Execute("UPDATE AP_UserBaseTableInfo SET " + column + " = @v WHERE UniqueName = @id", ("@v", value), ("@id", device));
		}
		Game.ToLobby(device);
		return device;
	}

	// Another player on the server who played this week, with its score row.
	static void Rival(string name, int score, int lastWeek, int high)
	{
		Game.Execute("INSERT INTO AP_UserBaseTableInfo (userName, UniqueName) VALUES (@n, @n)", ("@n", name));
		// The score row takes its UserID from the user row inserted just above, so that insert
		// must come first; both time columns are set to now.
		Game.Execute("INSERT INTO AP_ScoreTableInfo (UserID, UniqueName, userNickName, TotalScore, LastWeekScore, HighScore, LeftGameTime, LeftGameDateTime)" +
			" SELECT UserID, UniqueName, @n, @s, @l, @h, @t, NOW() FROM AP_UserBaseTableInfo WHERE UniqueName = @n",
			("@n", name), ("@s", score), ("@l", lastWeek), ("@h", high), ("@t", DateTime.Now.ToBinary()));
	}

	// Takes these players off the server again, so their top scores push no other test's players down.
	static void Forget(params string[] names)
	{
		// The tests call this in finally and include the device, so a failed assertion still
		// removes every row they added.
		foreach (string name in names)
		{
			Game.Execute("DELETE FROM AP_ScoreTableInfo WHERE UniqueName = @n", ("@n", name));
			Game.Execute("DELETE FROM AP_UserBaseTableInfo WHERE UniqueName = @n", ("@n", name));
		}
	}

	// The ranking rows on the page, top first: (account, rank label, score label).
	static List<(string who, string rank, string score)> Ranking()
	{
		// Rows are sorted by their local y, highest first, so the list follows the page from top
		// to bottom whatever their hierarchy order; each row's labels are found by child name.
		return GameObject.Find("StartRankDragUIObject").GetComponentsInChildren<UIUserRank>()
			.OrderByDescending(r => r.transform.localPosition.y)
			.Select(r => (r.UserScoreInfo.userAccountID, r.transform.Find("RankLabel").GetComponent<UILabel>().text, r.transform.Find("UserScoreLabel").GetComponent<UILabel>().text))
			.ToList();
	}

	// The rows of these accounts, in page order; they must follow each other with ranks one apart.
	static List<string> Adjacent(List<(string who, string rank, string score)> rows, params string[] names)
	{
		// Ranks are counted from the first account's own label, so the group may sit anywhere in
		// the list: if the first is rank 7, the next two must be 8 and 9. A row past the end of
		// the list throws and fails the test as well.
		int first = rows.FindIndex(r => r.who == names[0]);
		Assert.True(first >= 0, "no row for " + names[0]);
		int rank = int.Parse(rows[first].rank);
		for (int i = 0; i < names.Length; i++)
		{
			Assert.Equal(names[i], rows[first + i].who);
			Assert.Equal((rank + i).ToString(), rows[first + i].rank);
		}
		// Returns the matched rows' score labels, which the tests compare with N's formatting.
		return rows.Skip(first).Take(names.Length).Select(r => r.score).ToList();
	}

	/// <summary>
	/// Formats with group separators and no decimals in the invariant culture, so 2000000001
	/// becomes 2,000,000,001 on any machine.
	/// </summary>
	static string N(int n) { return n.ToString("N0", CultureInfo.InvariantCulture); }

	// Scores above anything else on the shared server, so these players rank among themselves.
	static int TopScore() { return 2_000_000_000 + System.Random.Shared.Next(100_000_000); }

	[Fact]
	public void WeeklyRankingShowsTheServersPlayersInScoreOrderWithThePlayersOwnRank()
	{
		// top lies between 2,000,000,000 and 2,099,999,999, so top + 2 stays below int.MaxValue
		// (2,147,483,647) and cannot overflow.
		int top = TopScore();
		string device = Game.ToLobby();
		// The rival names start with the device's name, which keeps them apart from other tests'
		// players.
		string above = device + "-above", below = device + "-below";
		Rival(above, top + 2, 0, 0);
		Rival(below, top, 0, 0);
		// The device's own score row, made by ToLobby, is set between the two rivals, with its
		// time columns set to now like theirs.
		Game.Execute("UPDATE AP_ScoreTableInfo SET TotalScore = @s, LeftGameTime = @t, LeftGameDateTime = NOW() WHERE UniqueName = @id", ("@s", top + 1), ("@t", DateTime.Now.ToBinary()), ("@id", device));
		try
		{
			// Reloading fetches the ranking again with all three rows in place.
			Game.ToLobby(device);
			List<(string who, string rank, string score)> rows = Ranking();
			// Expected page order: above (top + 2), then the device (top + 1), then below (top),
			// on consecutive ranks.
			Assert.Equal(new[] { N(top + 2), N(top + 1), N(top) }, Adjacent(rows, above, device, below));
			// The separate own-rank label must show the same rank as the device's row.
			Assert.Equal(rows.Find(r => r.who == device).rank, Game.Label("StartRankMyRankLabel"));
		}
		finally
		{
			Forget(above, below, device);
		}
	}

	[Fact]
	public void LastWeekAndHighScoreTabsRankByThoseScores()
	{
		int top = TopScore();
		string device = Game.ToLobby();
		string one = device + "-one", two = device + "-two";
		// The total scores are small, so only the tab's column decides. two leads last week (top +
		// 2 against top), one leads the high scores, and the device sits between them at top + 1
		// on both tabs.
		Rival(one, 5, top, top + 2);
		Rival(two, 9, top + 2, top);
		Game.Execute("UPDATE AP_ScoreTableInfo SET LastWeekScore = @s, HighScore = @s, LeftGameTime = @t, LeftGameDateTime = NOW() WHERE UniqueName = @id", ("@s", top + 1), ("@t", DateTime.Now.ToBinary()), ("@id", device));
		try
		{
			Game.ToLobby(device);
			// Switching tabs rebuilds the list ordered by that tab's column.
			Game.Tap("StartRankGUI", "OnLastWeekRankClick");
			List<(string who, string rank, string score)> rows = Ranking();
			Assert.Equal(new[] { N(top + 2), N(top + 1), N(top) }, Adjacent(rows, two, device, one));
			Assert.Equal(rows.Find(r => r.who == device).rank, Game.Label("StartRankMyRankLabel"));

			Game.Tap("StartRankGUI", "OnHighScoreRankClick");
			rows = Ranking();
			Assert.Equal(new[] { N(top + 2), N(top + 1), N(top) }, Adjacent(rows, one, device, two));
			Assert.Equal(rows.Find(r => r.who == device).rank, Game.Label("StartRankMyRankLabel"));
		}
		finally
		{
			Forget(one, two, device);
		}
	}

	[Fact]
	public void ChosenItemsAndABoosterAreChargedInGoldAndFreeItemsOnTheServer()
	{
		string device = Player(("TotalGold", 3000), ("FreeTimeItem", 2));
		Game.Tap("StartRankGUI", "OnStartClick");
		Game.Tap("ItemSelectGUI", "OnItemClick3");	// item_blue, 1000 gold (no booster brings it)
		Game.Tap("ItemSelectGUI", "OnItemClick2");	// item_time, one of the two free ones
		Game.Tap("ItemSelectGUI", "OnBoosterClick");
		// The booster asks first, and its 1500-gold price is in the popup text.
		Assert.Contains("1500골드로 부스터를", Game.Label("MessagePopupLabel"));
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		// The purchase goes to the server, so the test waits for the completion message before
		// reading the row.
		Assert.True(Game.Until(() => Game.Label("MessagePopupLabel").Contains("부스터 구매가 완료")));
		Game.Frames(10);
		// Only the booster is charged so far: 3000 - 1500 = 1500. Chosen items are not paid when
		// picked.
		Assert.Equal(1500, Game.Column(device, "TotalGold"));
		// The saved booster type is the one the selection screen holds, and it is not zero.
		Assert.Equal((int)Game.Script<UIItemSelect>("ItemSelectGUI").GameBoosterType, Game.Column(device, "GameBoosterType"));
		Assert.NotEqual(0, Game.Column(device, "GameBoosterType"));

		Game.Tap("MessagePopupGUI", "OnMessageOkClick");
		Game.Tap("StartRankGUI", "OnStartClick");
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene));
		// Starting charges the items: 1500 - 1000 = 500 gold for blue and 2 - 1 = 1 free time item
		// left. The booster type is reset to 0.
		Assert.Equal(new[] { 500, 1, 0 }, new[] { Game.Column(device, "TotalGold"), Game.Column(device, "FreeTimeItem"), Game.Column(device, "GameBoosterType") });
	}

	[Fact]
	public void StartSpendsAShellSendsTheStartGameUpdateAndEntersTheGame()
	{
		string device = Game.ToLobby();
		Game.Tap("StartRankGUI", "OnStartClick");
		// The first tap opens the item selection; a second tap on the same button starts the
		// round.
		Game.Tap("StartRankGUI", "OnStartClick");
		// One of the five shells is spent at once.
		Assert.Equal("4", Game.Label("HeartCountLabel"));
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene));
		var user = Game.Row("AP_UserBaseTableInfo", device);
		Assert.Equal(new[] { 4, 1 }, new[] { Convert.ToInt32(user["TotalHeart"]), Convert.ToInt32(user["PlayGameCount"]) });
		// LeftHeartTime is now set, so the missing shell is being timed.
		Assert.NotEqual(0L, Convert.ToInt64(user["LeftHeartTime"]));
	}

	[Fact]
	public void WithTooLittleGoldLeftForTheChosenItemsTheStartShowsTheGoldMessageAndSpendsNothing()
	{
		string device = Player(("TotalGold", 1900));
		Game.Tap("StartRankGUI", "OnStartClick");
		Game.Tap("ItemSelectGUI", "OnItemClick3");	// 1000 gold
		Game.Tap("ItemSelectGUI", "OnBoosterClick");
		// With 1900 - 1500 = 400 gold left, the 1000-gold item chosen before can no longer be
		// covered.
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");	// 1500 gold: 400 left
		Assert.True(Game.Until(() => Game.Label("MessagePopupLabel").Contains("부스터 구매가 완료")));
		Game.Tap("MessagePopupGUI", "OnMessageOkClick");
		Game.Frames(10);

		Game.Tap("StartRankGUI", "OnStartClick");
		Assert.Contains("골드가 부족해요", Game.Label("MessagePopupLabel"));
		// Waiting 150 frames shows the start was refused, not just delayed.
		Game.Frames(150);
		Assert.Equal(MainRoot.SceneEventChangeReason.StartMenuScene, Game.Root.MainSceneEventReason);
		Assert.Equal("5", Game.Label("HeartCountLabel"));
		// Nothing is spent: gold stays 400, shells 5 and the play count 0.
		Assert.Equal(new[] { 400, 5, 0 }, new[] { Game.Column(device, "TotalGold"), Game.Column(device, "TotalHeart"), Game.Column(device, "PlayGameCount") });
	}

	[Fact]
	public void SlotsHoldThreeItemsAPickedItemComesBackOutAndOnlyPaidItemsMustBeCovered()
	{
		Player(("TotalGold", 600), ("FreeTimeItem", 1), ("FreeFeverItem", 1));
		Game.Tap("StartRankGUI", "OnStartClick");
		// 600 gold covers the hint's 500, and the time and fever items each use the single free
		// piece the player holds.
		foreach (string button in new[] { "OnItemClick1", "OnItemClick2", "OnItemClick4", "OnItemClick5", "OnItemClick1", "OnItemClick3" })
		{
			Game.Tap("ItemSelectGUI", button);
		}
		// hint (500) in, time and fever (free) in, lineup finds no slot, hint out again, blue (1000) refused.
		Assert.Equal(new[] { -1, 1, 3 }, Game.Script<UIItemSelect>("ItemSelectGUI").GameItemSlot);
		// Only paid items count against the gold. With the hint out, blue's 1000 alone exceeds the
		// 600, so blue is refused and the gold message shows.
		Assert.Contains("골드가 부족해요", Game.Label("MessagePopupLabel"));
	}

	[Fact]
	public void WithoutShellsTheStartShowsTheShellMessageButADailyFreePassStartsAnyway()
	{
		string device = Player(("TotalHeart", 0));
		Game.Tap("StartRankGUI", "OnStartClick");
		// The second tap tries to start the round.
		Game.Tap("StartRankGUI", "OnStartClick");
		// The shell message is its own popup (art only), asking to go to the shell shop.
		Assert.NotNull(GameObject.Find("PearlMessagePopYesObject"));
		Game.Frames(150);
		Assert.Equal(MainRoot.SceneEventChangeReason.StartMenuScene, Game.Root.MainSceneEventReason);
		// No round was counted.
		Assert.Equal(0, Game.Column(device, "PlayGameCount"));

		// A free pass stamped one hour ago is still running, so the start goes ahead without
		// shells.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET LeftTodayFreepassTime = @t WHERE UniqueName = @id", ("@t", DateTime.Now.AddHours(-1).ToBinary()), ("@id", device));
		Game.ToLobby(device);
		Game.Tap("StartRankGUI", "OnStartClick");
		Game.Tap("StartRankGUI", "OnStartClick");
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene));
		// The free pass spends no shell: shells stay 0 while the play count becomes 1.
		Assert.Equal(new[] { 0, 1 }, new[] { Game.Column(device, "TotalHeart"), Game.Column(device, "PlayGameCount") });
	}

	[Fact]
	public void AShellThatComesDueInTheLobbyIsCountedAndSaved()
	{
		string device = Game.ToLobby();
		// Back-dating the timer by HeartBonusMinute less ten seconds makes the fifth shell due
		// about ten seconds after the lobby loads.
		DateTime started = DateTime.Now.AddMinutes(-Game.Root.HeartBonusMinute).AddSeconds(10);
		Game.Execute("UPDATE AP_UserBaseTableInfo SET TotalHeart = 4, LeftHeartTime = @t WHERE UniqueName = @id", ("@t", started.ToBinary()), ("@id", device));
		Game.ToLobby(device);
		Assert.Equal("4", Game.Label("HeartCountLabel"));
		// Waits up to 600 frames for the count to reach 5.
		Assert.True(Game.Until(() => Game.Label("HeartCountLabel") == "5", 600));
		Game.Frames(60);
		// With all five shells, the timer is cleared to 0 and both values are saved on the server.
		Assert.Equal(new[] { 5L, 0L }, new[] { Convert.ToInt64(Game.Row("AP_UserBaseTableInfo", device)["TotalHeart"]), Convert.ToInt64(Game.Row("AP_UserBaseTableInfo", device)["LeftHeartTime"]) });
	}
}
