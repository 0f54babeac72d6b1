/*
 * End-to-end tests of friend invites, shell and boast messages, pearl gifts, the mailbox and the
 * friend ranking. Each test uses Game to start the game and reach the lobby, then calls the NGUI
 * scripts by object and method name. It then checks both the labels on screen and the MySQL rows
 * behind them. Users and mail rows are seeded with direct SQL before the game starts, so the game
 * reads them when it loads. The constructor wraps Engine.Output so that every printed line is
 * recorded in printed and still forwarded. Dispose restores that output and deletes the invite,
 * score and user rows of every id listed in friends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Friends, messages, mailbox and ranking. The platform's friends are the database's users with a phone number:
// each test adds its own and removes them afterwards.
public class FriendsMailTests : IDisposable
{
	/// <summary>
	/// Ids made by Friend during this test, in creation order. Dispose deletes every table row
	/// keyed by them.
	/// </summary>
	readonly List<string> friends = new List<string>();
	/// <summary>
	/// Every line the engine printed during this test. Assertions on the Android calls search it.
	/// </summary>
	readonly List<string> printed = new List<string>();
	/// <summary>
	/// The output in place before the test, captured at construction. Dispose puts it back, and the
	/// recorder forwards each line to it.
	/// </summary>
	readonly Action<string> output = Engine.Output;

	/// <summary>
	/// xUnit builds a new instance for each test, so each test records into its own list while the
	/// previous output still receives every line.
	/// </summary>
	public FriendsMailTests() { Engine.Output = line => { printed.Add(line); output(line); }; }

	public void Dispose()
	{
		// Output is restored before the cleanup, so the deletes below run with the original
		// output.
		Engine.Output = output;
		foreach (string f in friends)
		{
			// Invite rows are removed in both directions, as recipient and as sender, so mail that
			// a test device sent to a friend or received from one is also deleted.
			Game.Execute("DELETE FROM AP_InviteFriendTableInfo WHERE UniqueName = @f OR SendUniqueName = @f", ("@f", f));
			Game.Execute("DELETE FROM AP_ScoreTableInfo WHERE UniqueName = @f", ("@f", f));
			Game.Execute("DELETE FROM AP_UserBaseTableInfo WHERE UniqueName = @f", ("@f", f));
		}
	}

	/// <summary>
	/// A new device gains one shell from the invite, ending at 6, so it started with 5. The mailbox
	/// test agrees: two shells there give 7.
	/// </summary>
	[Fact]
	public void InvitingAFriendGivesAShellAndCountsTheInvite()
	{
		string friend = Friend("Mina");
		string device = Game.ToLobby();
		Game.Tap("StartMenuGUI", "OnAddFriendClick");
		// Picks the first active InviteFriend row whose UIUserFriend info carries the friend's id.
		// First throws if the list lacks the friend, which fails the test.
		GameObject row = Row("InviteFriend", r => r.GetComponent<UIUserFriend>().UserFriendInfo.UserID == friend);
		Assert.Equal("Mina님을 초대해 주세요", Child<UILabel>(row, "InviteFriendMessageLabel").text);

		Invite(row);
		Assert.True(Game.Until(() => MessageShown("친구를 초대하고 가리비 1개를 받았어요.")));
		Assert.Equal("6", Game.Label("HeartCountLabel"));
		// Reading the user row as well as the label shows that the shell and the invite count were
		// written to the database, not only displayed.
		Assert.Equal((6, 1), Hearts(device));
	}

	[Fact]
	public void TheTenthInviteMailsTheOperatorGoldAndAFriendIsInvitedOnce()
	{
		string friend = Friend("Mina");
		string device = Game.Start();
		// Start does not wait for the lobby, so the test polls until the game has created the user
		// row. Only then can the UPDATE below find a row to change.
		Assert.True(Game.Until(() => Game.Row("AP_UserBaseTableInfo", device) != null));
		// An InviteCount of 9 makes the next invite the tenth. ToLobby then restarts the same
		// device, so the game loads the new count.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET InviteCount = 9 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		Game.Tap("StartMenuGUI", "OnAddFriendClick");
		GameObject row = Row("InviteFriend", r => r.GetComponent<UIUserFriend>().UserFriendInfo.UserID == friend);

		Invite(row);
		Assert.True(Game.Until(() => MessageShown("친구 10명 초대 이벤트를 달성하여 1000골드를 선물받았어요. 편지함을 확인해보세요.")));
		Assert.Equal(10, Hearts(device).invites);
		// The reward is a mail row sent to the device under the operator's sender name. Single
		// fails if there is no such row or more than one.
		var gift = Game.Query("SELECT GiftGold, Invited FROM AP_InviteFriendTableInfo WHERE UniqueName = @id AND SendUniqueName = '운영자'", ("@id", device)).Single();
		Assert.Equal((1000, 3), (Convert.ToInt32(gift["GiftGold"]), Convert.ToInt32(gift["Invited"])));
		// The mailbox badge counts that single operator row.
		Assert.Equal("1", Game.Label("MailMessageLabel"));

		// The popup is closed and given 30 frames before the same row is pressed again.
		Game.Tap("MessagePopupGUI", "OnMessageOkClick");
		Game.Frames(30);
		// The second invite to the same friend is refused. Hearts and invite count stay at 6 and
		// 10, so the refusal spends and counts nothing.
		Invite(row);
		Assert.True(Game.Until(() => MessageShown("초대할 수 없는 대상이에요.")));
		Assert.Equal((6, 10), Hearts(device));
	}

	[Fact]
	public void AShellSentFromTheRankingReachesTheFriendsMailboxAndASecondWithinTheCooldownIsRefused()
	{
		// A total of 1 gives the friend a score row, which is what lists them in the ranking.
		string friend = Friend("Mina", total: 1);
		string sender = Friend("Jun");
		Game.ToLobby(sender);
		Game.Tap("StartRankGUI", "OnFriendRankClick");
		GameObject friendRow = Row("RankRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == friend);
		Assert.Equal("shell_give", Child<UISprite>(friendRow, "UserShellSprite").spriteName);

		// The server refusing the message ends in the game's send-failed message, not a busy popup.
		Game.Execute("CREATE OR REPLACE TRIGGER refuse_message BEFORE INSERT ON AP_InviteFriendTableInfo FOR EACH ROW SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'refused'");
		// The trigger is dropped in finally, so a failed assertion cannot leave inserts into the
		// invite table blocked for later tests.
		try
		{
			Press(friendRow);
			Game.Tap("MessagePopupGUI", "OnMessageInviteYesClick");
			// The wait is capped at 300 frames instead of the default 3000.
			Assert.True(Game.Until(() => MessageShown("친구에게 메세지 전송을 할 수 없어요."), 300));
		}
		finally { Game.Execute("DROP TRIGGER IF EXISTS refuse_message"); }
		Game.Tap("MessagePopupGUI", "OnMessageOkClick");
		Game.Frames(30);

		// After the refused send, a new send is accepted, so a failed insert does not start the
		// cooldown.
		Press(friendRow);
		Assert.Equal("Jun님이 [버블 아쿠아팝] 가리비를 선물했어요", Text("InviteMessageLabel"));
		Game.Tap("MessagePopupGUI", "OnMessageInviteYesClick");
		Assert.True(Game.Until(() => MessageShown("친구에게 가리비 1개를 선물했어요.")));
		Game.Tap("MessagePopupGUI", "OnMessageOkClick");
		Game.Frames(30);
		// A third send right after the successful one falls within the cooldown and is refused.
		Press(friendRow);
		Game.Tap("MessagePopupGUI", "OnMessageInviteYesClick");
		Assert.True(Game.Until(() => MessageShown("친구에게 메세지 전송을 할 수 없어요.")));
		// UniqueName holds the recipient and SendUniqueName the sender. Exactly one Invited = 1
		// row shows that neither refused attempt wrote anything.
		Assert.Single(Game.Query("SELECT InviteCountID FROM AP_InviteFriendTableInfo WHERE UniqueName = @to AND SendUniqueName = @from AND Invited = 1", ("@to", friend), ("@from", sender)));

		// The friend's id is a UniqueName too, so restarting with it plays as the friend and opens
		// that user's mailbox.
		Game.ToLobby(friend);
		Assert.Equal("1", Game.Label("MailMessageLabel"));
		Game.Tap("StartMenuGUI", "OnMailBoxClick");
		Assert.Equal("Jun님이 선물한 가리비가 도착했어요.", Game.Label("heartMessageLabel"));
	}

	[Fact]
	public void AnExpiredCooldownRowIsDeletedWhenTheRankingShowsTheFriend()
	{
		string friend = Friend("Mina", total: 1);
		string sender = Friend("Jun");
		// The seeded row has the sender as UniqueName and the friend as SendUniqueName, with
		// Invited 0. Its time is 61 minutes back, stored as DateTime.ToBinary text, which the test
		// expects to be past the cooldown.
		Game.Execute("INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, Invited) VALUES (@from, @to, @time, 0)",
			("@from", sender), ("@to", friend), ("@time", DateTime.Now.AddMinutes(-61).ToBinary().ToString()));
		Game.ToLobby(sender);
		Game.Tap("StartRankGUI", "OnFriendRankClick");
		GameObject friendRow = Row("RankRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == friend);
		Assert.Equal("shell_give", Child<UISprite>(friendRow, "UserShellSprite").spriteName);
		// The row is deleted while the ranking loads, so the test polls until no invite row for
		// the sender remains.
		Assert.True(Game.Until(() => Game.Query("SELECT InviteCountID FROM AP_InviteFriendTableInfo WHERE UniqueName = @id", ("@id", sender)).Count == 0));
	}

	[Fact]
	public void ThePlayersOwnRankRowTurnsGameMessagesOffAndOn()
	{
		// A second player in the ranking is enough to list the player's own row beside them.
		Friend("Mina", total: 1);
		string device = Game.ToLobby();
		Game.Tap("StartRankGUI", "OnFriendRankClick");
		GameObject myRow = Row("RankRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == device);

		Press(myRow);
		// Each press flips MainRoot.userMessageYn and prints the matching Android call, first to
		// disable game messages and then to enable them again.
		Assert.Equal("N", Game.Root.userMessageYn);
		Assert.Contains("Android com.unity3d.player.UnityPlayer.currentActivity.SetDisableReceiveGameMessage()", printed);
		Press(myRow);
		Assert.Equal("Y", Game.Root.userMessageYn);
		Assert.Contains("Android com.unity3d.player.UnityPlayer.currentActivity.SetEnableReceiveGameMessage()", printed);
	}

	[Fact]
	public void BoastingToAFriendAfterPassingThemEarnsBoastPoints()
	{
		string friend = Friend("Mina", total: 1);
		string device = Game.ToLobby();
		// The friend's total of 1 is the score the round must pass. Until then waits, within its
		// frame limit, for the rank change screen to name the friend.
		Game.StartRound();
		Assert.True(Game.Until(() => Text("DiffNameLabel") == "Mina"));

		Game.Tap("RankChangeGUI", "OnRankChangeBoastClick");
		Press(Row("ProudFriendRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == friend));
		Assert.True(MessageShown("Mina님에게 자랑하실래요?"));
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(Game.Until(() => MessageShown("친구에게 자랑했어요.")));
		// The boast prints an Android call that carries the friend's id.
		Assert.Contains("Android com.unity3d.player.UnityPlayer.currentActivity.SetSendProudMessage(" + friend + ")", printed);
		var user = Game.Row("AP_UserBaseTableInfo", device);
		// One boast adds 5 to each point column, starting from 0.
		Assert.Equal((5, 5, 5), (Convert.ToInt32(user["MaxBoastPoint"]), Convert.ToInt32(user["CurrentPoint"]), Convert.ToInt32(user["TotalPoint"])));
	}

	[Fact]
	public void FirstAmongFriendsAfterAGameGivesTheGoldMedalAndBoastsPastTheCapEarnNothing()
	{
		string friend = Friend("Mina", total: 1);
		string device = Game.Start();
		Assert.True(Game.Until(() => Game.Row("AP_UserBaseTableInfo", device) != null));
		// With MaxBoastPoint already at 101, the boast below leaves it at 101 and adds nothing to
		// CurrentPoint, unlike the 5 earned in the previous test.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET MaxBoastPoint = 101 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		Game.StartRound();
		Assert.True(Game.Until(() => Text("DiffNameLabel") == "Mina"));
		Game.Tap("RankChangeGUI", "OnRankChangeCloseClick");
		// FindAny returns null until the medal exists, and the null-conditional keeps the poll
		// from throwing in the meantime.
		Assert.True(Game.Until(() => Engine.FindAny("MedalSprite")?.GetComponent<UISprite>().spriteName == "medal_gold"));

		Game.Tap("MedalGUI", "OnMedalBoastClick");
		Press(Row("ProudFriendRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == friend));
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(Game.Until(() => MessageShown("친구에게 자랑했어요.")));
		var user = Game.Row("AP_UserBaseTableInfo", device);
		Assert.Equal((101, 0), (Convert.ToInt32(user["MaxBoastPoint"]), Convert.ToInt32(user["CurrentPoint"])));
	}

	[Fact]
	public void GiftingPearlsToAFriendEndsUnpaidAndTheGiftIsWrittenOnlyWhenPaid()
	{
		string friend = Friend("Mina");
		string device = Game.ToLobby();
		Game.Tap("StartMenuGUI", "OnMessageGiftClick");
		Press(Row("GiftFriendRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == friend));
		// The first buy option only prints a purchase request with the product code 0901232261.
		// The popup stays open and no gift row exists yet.
		Game.Tap("GiftPearlGUI", "OnGiftPearlBuyClick1");
		Game.Frames(60);
		Assert.Contains(printed, line => line.StartsWith("Android com.unity3d.player.UnityPlayer.currentActivity.SetPurchaseQuestion(0901232261,"));
		Assert.NotNull(GameObject.Find("GiftPopupObject"));
		Assert.Empty(Game.Query("SELECT InviteCountID FROM AP_InviteFriendTableInfo WHERE SendUniqueName = @id", ("@id", device)));

		// Passing the same code to SetPurchaseitem completes the purchase. Only then is the row
		// written: to the friend, with CashCount 5 and Invited 2.
		Game.Script<UIGiftPearl>("GiftPearlGUI").SetPurchaseitem("0901232261");
		Assert.True(Game.Until(() => MessageShown("Mina님에게 진주 목걸이를 선물 했어요.")));
		var gift = Game.Query("SELECT UniqueName, CashCount, Invited FROM AP_InviteFriendTableInfo WHERE SendUniqueName = @id", ("@id", device)).Single();
		Assert.Equal((friend, 5, 2), ((string)gift["UniqueName"], Convert.ToInt32(gift["CashCount"]), Convert.ToInt32(gift["Invited"])));
	}

	[Fact]
	public void TakingFriendsShellsFromTheMailboxAddsAHeartEachAndRemovesTheirMessagesEvenTakenAtOnce()
	{
		// NewDevice makes an id without starting the game, so its mail rows exist before the
		// device's first start.
		string device = NewDevice();
		Mail(device, Friend("Mina"), invited: 1);
		Mail(device, Friend("Jun"), invited: 1);
		Game.ToLobby(device);
		Assert.Equal("2", Game.Label("MailMessageLabel"));
		Game.Tap("StartMenuGUI", "OnMailBoxClick");
		List<GameObject> rows = Engine.Objects.Where(go => go.name == "HeartMessage" && go.activeInHierarchy).ToList();
		// The labels are sorted before comparing, because the mailbox's row order is not part of
		// the check.
		Assert.Equal(new[] { "Jun님이 선물한 가리비가 도착했어요.", "Mina님이 선물한 가리비가 도착했어요." }, rows.Select(r => Child<UILabel>(r, "heartMessageLabel").text).OrderBy(t => t));

		// Both taps before either reply comes.
		foreach (GameObject row in rows) { row.GetComponent<MailboxAddHeart>().OnMailboxAddHeart(); }
		// The 5 starting shells plus one per message give 7. The cleared rows and the absence of
		// any HeartMessage object show that neither reply was lost or applied twice.
		Assert.True(Game.Until(() => MessageShown("편지함에서 가리비 1개를 받았어요.")));
		Game.Frames(30);
		Assert.Equal("7", Game.Label("HeartCountLabel"));
		Assert.Equal(7, Hearts(device).hearts);
		Assert.Empty(Game.Query("SELECT InviteCountID FROM AP_InviteFriendTableInfo WHERE UniqueName = @id", ("@id", device)));
		Assert.Null(Engine.FindAny("HeartMessage"));
	}

	[Fact]
	public void AnOperatorGiftFromTheMailboxAddsItsGoldToTheUserRow()
	{
		string device = NewDevice();
		Mail(device, "운영자", invited: 3, gold: 1000);
		Game.ToLobby(device);
		Game.Tap("StartMenuGUI", "OnMailBoxClick");
		// The mail row's GiftGold of 1000 appears in the message text.
		Assert.Equal("운영자로부터 1000골드를 선물받았어요", Game.Label("heartMessageLabel"));

		Game.Tap("HeartMessage", "OnMailboxAddHeart");
		Assert.True(Game.Until(() => MessageShown("편지함에서 1000골드를 받았어요.")));
		// The lobby counter formats the gold with a thousands separator.
		Assert.True(Game.Until(() => Game.Label("GoldCountLabel") == "1,000"));
		Assert.Equal(1000, Convert.ToInt32(Game.Row("AP_UserBaseTableInfo", device)["TotalGold"]));
		Assert.Empty(Game.Query("SELECT InviteCountID FROM AP_InviteFriendTableInfo WHERE UniqueName = @id", ("@id", device)));
	}

	[Fact]
	public void ANecklaceFromTheMailboxAddsItsPearlsAndItsPrice()
	{
		string friend = Friend("Mina");
		string device = NewDevice();
		Mail(device, friend, invited: 2, necklace: 5);
		Game.ToLobby(device);
		Game.Tap("StartMenuGUI", "OnMailBoxClick");
		// The message text shows the pearl amount from GameDataManager.GiftCash5, not the row's
		// CashCount.
		Assert.Equal("Mina님이 진주 목걸이를 선물하였습니다.(" + Game.Data.GiftCash5 + "진주)", Game.Label("heartMessageLabel"));

		Game.Tap("HeartMessage", "OnMailboxAddHeart");
		Assert.True(Game.Until(() => MessageShown("편지함에서 진주 목걸이를 받았습니다.")));
		var user = Game.Row("AP_UserBaseTableInfo", device);
		// Taking the necklace adds GiftCash5 to TotalCash and records 33000 as PurchaseCash.
		Assert.Equal((Game.Data.GiftCash5, 33000), (Convert.ToInt32(user["TotalCash"]), Convert.ToInt32(user["PurchaseCash"])));
		Assert.Empty(Game.Query("SELECT InviteCountID FROM AP_InviteFriendTableInfo WHERE UniqueName = @id", ("@id", device)));
	}

	[Fact]
	public void ReceivingAllMessagesAddsEveryGiftAndEmptiesTheMailbox()
	{
		string friend = Friend("Mina");
		string device = NewDevice();
		Mail(device, friend, invited: 1);
		Mail(device, "운영자", invited: 3, gold: 300);
		Mail(device, friend, invited: 2, necklace: 5);
		Game.ToLobby(device);
		Game.Tap("StartMenuGUI", "OnMailBoxClick");

		Game.Tap("MailboxGUI", "AllTakeHeart");
		Assert.True(Game.Until(() => MessageShown("편지함에서 메세지를 모두 받았어요.")));
		var user = Game.Row("AP_UserBaseTableInfo", device);
		// One shell gives 5 + 1 = 6 hearts, the operator row gives 300 gold, and the necklace
		// gives GiftCash5 pearls plus the 33000 PurchaseCash.
		Assert.Equal((6, 300, Game.Data.GiftCash5, 33000), (Convert.ToInt32(user["TotalHeart"]), Convert.ToInt32(user["TotalGold"]), Convert.ToInt32(user["TotalCash"]), Convert.ToInt32(user["PurchaseCash"])));
		Assert.Empty(Game.Query("SELECT InviteCountID FROM AP_InviteFriendTableInfo WHERE UniqueName = @id", ("@id", device)));
		Assert.Null(Engine.FindAny("HeartMessage"));
	}

	[Fact]
	public void ReceivingAllFromAnEmptyMailboxSaysSo()
	{
		// A fresh device that has never received mail.
		Game.ToLobby();
		Game.Tap("StartMenuGUI", "OnMailBoxClick");
		Game.Tap("MailboxGUI", "AllTakeHeart");
		Assert.True(MessageShown("수신함에 메세지가 없어요."));
	}

	[Fact]
	public void FriendRankingTabsListTheFriendsAndThePlayerThisWeekAndLastWeek()
	{
		string friend = Friend("Mina", total: 1234, last: 56789);
		string device = Game.ToLobby();

		Game.Tap("StartRankGUI", "OnFriendRankClick");
		GameObject friendRow = Row("RankRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == friend);
		// The friend's 1234 is shown as "1,234" in first place with the gold medal.
		Assert.Equal(("1", "Mina", "1,234", "gold_medal"), (Child<UILabel>(friendRow, "RankLabel").text, Child<UILabel>(friendRow, "UserNameLabel").text,
			Child<UILabel>(friendRow, "UserScoreLabel").text, Child<UISprite>(friendRow, "RankMedalSprite").spriteName));
		// The player's own row has the bar sprite that marks the player.
		Assert.Equal("main_popup_bar_me", Child<UISprite>(Row("RankRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == device), "RankBarSprite").spriteName);
		// With a total of 0, the player ranks second behind the friend.
		Assert.Equal("2", Game.Label("StartRankMyRankLabel"));

		Game.Tap("StartRankGUI", "OnFriendLastWeekRankClick");
		friendRow = Row("RankRow", r => r.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == friend);
		// The last-week tab ranks by LastWeekScore, so 56789 is shown as "56,789".
		Assert.Equal(("1", "56,789"), (Child<UILabel>(friendRow, "RankLabel").text, Child<UILabel>(friendRow, "UserScoreLabel").text));

	}

	// A user of the platform (one with a phone number), with a score row played now.
	string Friend(string name, int total = 0, int last = 0)
	{
		// The id is "friend-" followed by 12 hex characters of a new GUID. It is listed before any
		// insert, so Dispose cleans up even if an insert below fails.
		string id = "friend-" + Guid.NewGuid().ToString("N").Substring(0, 12);
		friends.Add(id);
		Game.Execute("INSERT INTO AP_UserBaseTableInfo (userName, UniqueName, UserMDN) VALUES (@name, @id, '01000000000')", ("@name", name), ("@id", id));
		// The score row copies UserID and UniqueName from the user row just inserted, so the two
		// rows match. LeftGameTime is in DateTime.ToBinary form and LeftGameDateTime is a
		// DateTime, both set to now.
		Game.Execute("INSERT INTO AP_ScoreTableInfo (UserID, UniqueName, userNickName, TotalScore, LastWeekScore, LeftGameTime, LeftGameDateTime)"
			+ " SELECT UserID, UniqueName, @name, @total, @last, @time, @date FROM AP_UserBaseTableInfo WHERE UniqueName = @id",
			("@name", name), ("@total", total), ("@last", last), ("@time", DateTime.Now.ToBinary()), ("@date", DateTime.Now), ("@id", id));
		return id;
	}

	/// <summary>
	/// The row is addressed to device and sent from from. As the tests use it, Invited 1 is a
	/// friend's shell, 2 a necklace whose size goes in CashCount, and 3 an operator gift carrying
	/// GiftGold.
	/// </summary>
	static void Mail(string device, string from, int invited, int gold = 0, int necklace = 0)
	{
		Game.Execute("INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, CashCount, GiftGold, Invited) VALUES (@to, @from, @time, @cash, @gold, @invited)",
			("@to", device), ("@from", from), ("@time", DateTime.Now.ToBinary().ToString()), ("@cash", necklace), ("@gold", gold), ("@invited", invited));
	}

	static void Invite(GameObject row)
	{
		// The invite button is a child sprite of the row. Pressing it opens the confirm popup,
		// which the Yes tap then accepts.
		Press(Child<Transform>(row, "FriendInviteBackSprite").gameObject);
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
	}

	static (int hearts, int invites) Hearts(string device)
	{
		// The database side of the heart and invite counts, read for the device's UniqueName.
		var user = Game.Row("AP_UserBaseTableInfo", device);
		return (Convert.ToInt32(user["TotalHeart"]), Convert.ToInt32(user["InviteCount"]));
	}

	/// <summary>
	/// The same id format that Game.Start gives a new device.
	/// </summary>
	static string NewDevice() { return "test-" + Guid.NewGuid().ToString("N").Substring(0, 12); }

	// A label's text once the object exists (GameObject.Find would leave a placeholder that a popup's page then finds).
	static string Text(string name) { return Engine.FindAny(name)?.GetComponent<UILabel>().text; }

	/// <summary>
	/// This is false, not an exception, when no popup label exists yet, so Until can poll it.
	/// </summary>
	static bool MessageShown(string text) { return Text("MessagePopupLabel")?.Contains(text) == true; }

	// What a tap on the object's NGUI button does.
	static void Press(GameObject button)
	{
		// One frame lets the handler's effects appear before the caller checks them.
		button.GetComponent<UIButtonMessage>().Send();
		Game.Frames(1);
	}

	static GameObject Row(string name, Func<GameObject, bool> match)
	{
		// Only active objects are considered, so rows hidden from an earlier screen are skipped.
		// First throws when none matches.
		return Engine.Objects.Where(go => go.name == name && go.activeInHierarchy).First(match);
	}

	static T Child<T>(GameObject row, string name) where T : Component
	{
		// Returns null when no component of that type has the name.
		return row.GetComponentsInChildren<T>().FirstOrDefault(c => c.name == name);
	}
}
