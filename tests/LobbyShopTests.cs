/*
 * Lobby tests for everything that spends or earns currency: power-ups, pets, the gold and shell
 * shops, the gift draw, coupons, the review and page rewards, and the shell refill. Most tests
 * begin with Game.LobbyWith, which presets columns of the device's user row and restarts the game
 * so it loads them. They then tap the scripts by object and method name, and answer the message
 * popup with Answer and Ok. Each test checks that the MainRoot counters, the lobby labels and the
 * AP_UserBaseTableInfo row agree. The refill tests express times through ClockSecondsAgo on the
 * game's own clock, then restart so the timer is read from the row.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Lobby jobs that spend and earn: power-ups, pets, the gold and shell shops, the gift draw, coupons,
// the review and page rewards, and the shell refill.
public class LobbyShopTests
{
	/// <summary>
	/// Only active objects count, so a hidden popup part reads as absent.
	/// </summary>
	static bool Active(string name) { return Engine.Objects.Any(go => go.name == name && go.activeInHierarchy); }

	/// <summary>
	/// The popup is read as empty when none is open. A failed wait reports the expected text and
	/// what was actually shown.
	/// </summary>
	static void Answer(string button, string expected)
	{
		Game.Tap("MessagePopupGUI", button);
		Assert.True(Game.Until(() => (Game.Message() ?? "").Contains(expected)), "no message " + expected + "; " + Game.Message());
	}

	/// <summary>
	/// Ten frames let the popup close before the next tap.
	/// </summary>
	static void Ok()
	{
		Game.Tap("MessagePopupGUI", "OnMessageOkClick");
		Game.Frames(10);
	}

	/// <summary>
	/// The offset is taken from the game's CurrentDateTime, not the system clock, and returned in
	/// the DateTime.ToBinary form stored in LeftHeartTime.
	/// </summary>
	static long ClockSecondsAgo(int seconds) { return Game.Root.CurrentDateTime.AddSeconds(-seconds).ToBinary(); }

	//---------------------------------------------------------------------
	// Power-ups.
	//---------------------------------------------------------------------
	[Fact]
	public void PowerUpSpendsGoldSavesItsLevelAndLengthensTheNextRound()
	{
		string device = Game.LobbyWith("TotalGold = 3000");
		Game.Tap("StartRankGUI", "OnUpgradeClick");
		// Two level-ups of slot 2 together take 1500 of the 3000 gold and save level 2 as
		// CreateShellUpgradeLevel.
		for (int i = 0; i < 2; i++)
		{
			Game.Tap("UpgradeGUI", "OnUpgradeClick2");
			Answer("OnMessageYesClick", "파워업에 성공했어요.");
			Ok();
		}
		Assert.Equal("2", Game.Label("UpgradeLevelLabel2"));
		Assert.Equal(1500, Game.Column(device, "TotalGold"));
		Assert.Equal(2, Game.Column(device, "CreateShellUpgradeLevel"));

		Game.Tap("UpgradeGUI", "OnMessageUpgradeNoClick");
		// The wait lasts until the lobby counter shows the spent gold and the power-up window has
		// closed.
		Assert.True(Game.Until(() => Game.Label("GoldCountLabel") == "1,500" && !Active("UpgradePopupObject")));
		Game.StartRound();
		// Slot 2's level shows in the next round as 61 on the time label.
		Assert.Equal("61", Game.Label("LeftTimeLabel"));
	}

	[Fact]
	public void PowerUpWithTooLittleGoldOffersTheGoldShopAndSpendsNothing()
	{
		string device = Game.LobbyWith("TotalGold = 400");
		Game.Tap("StartRankGUI", "OnUpgradeClick");
		Game.Tap("UpgradeGUI", "OnUpgradeClick1");
		Answer("OnMessageYesClick", "골드가 부족해요. 골드 구매 창으로 이동하실래요?");
		Game.Frames(30);
		// With 400 gold, slot 1 is refused. Memory (TotalGold and CurrentUpgradeLevel[0]) and the
		// row (TotalGold and HintUpgradeLevel) all stay unchanged.
		Assert.Equal(400, Game.Root.TotalGold);
		Assert.Equal(0, Game.Data.CurrentUpgradeLevel[0]);
		Assert.Equal(400, Game.Column(device, "TotalGold"));
		Assert.Equal(0, Game.Column(device, "HintUpgradeLevel"));

		// Accepting the offer opens the gold shop, whose first option reads "x 5,000".
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.Equal("x 5,000", Game.Label("GoldBuyLabel1"));
	}

	[Fact]
	public void TopLevelsShowMaxAndOfferNoMore()
	{
		Game.LobbyWith("TotalGold = 100000, LastPangScoreUpgradeLevel = 10, FeverTimeUpgradeLevel = 10, WhaleLevel = 6");
		Game.Tap("StartRankGUI", "OnUpgradeClick");
		Assert.Equal("MAX", Game.Label("UpgradePriceLabel7"));
		Assert.Equal("max", GameObject.Find("UpgradeTextSprite7").GetComponent<UISprite>().spriteName);
		// Tapping a slot shown as MAX opens no popup at all.
		Game.Tap("UpgradeGUI", "OnUpgradeClick7");
		Assert.Null(Game.Message());
		// The slot before it at the top does not cap the fever time's next level.
		Assert.Equal("MAX", Game.Label("UpgradePriceLabel4"));
		Game.Tap("UpgradeGUI", "OnUpgradeClick5");
		Assert.Contains("다음 [009600]0.5[-]초 증가", Game.Message());
		// The popup and then the power-up window are closed before the pet shop opens.
		Game.Tap("MessagePopupGUI", "OnMessageNoClick");
		Game.Frames(10);
		Game.Tap("UpgradeGUI", "OnMessageUpgradeNoClick");
		Game.Frames(10);

		Game.Tap("StartMenuGUI", "OnPetshopClick");
		Assert.Equal("MAX", Game.Label("WhalePriceLabel1"));
		// At WhaleLevel 6, the pet's plus sprite has its collider disabled, so it cannot be
		// tapped. The gold stays at 100000.
		Assert.False(GameObject.Find("LevelPlusSprite1").collider.enabled);
		Assert.Equal(100000, Game.Root.TotalGold);
	}

	//---------------------------------------------------------------------
	// Pets.
	//---------------------------------------------------------------------
	[Fact]
	public void PetLevelledWithGoldThenOneBoughtWithPearlsIsChosenForTheNextRound()
	{
		string device = Game.LobbyWith("TotalCash = 30, TotalGold = 100000");
		Game.Tap("StartMenuGUI", "OnPetshopClick");
		Game.Tap("WhaleGUI", "OnWhaleClick1");
		Answer("OnMessageYesClick", "레벨업에 성공했어요.");
		Ok();
		// The gold level-up moves WhaleLevel from 1 to 2.
		Assert.Equal(2, Game.Column(device, "WhaleLevel"));
		Game.Tap("WhaleGUI", "OnWhaleSelect2");
		Assert.Equal("30", Game.Label("MessagePopPriceLabel"));
		// The second pet costs 30 pearls, which leaves 0 and sets KillerWhaleLevel to 1. The check
		// sprite marks it as chosen.
		Answer("OnMessageYesClick", "구매에 성공했어요.");
		Ok();
		Assert.Equal("popup_check", GameObject.Find("WhaleTextSprite2").GetComponent<UISprite>().spriteName);
		Assert.Equal(0, Game.Column(device, "TotalCash"));
		Assert.Equal(1, Game.Column(device, "KillerWhaleLevel"));

		Game.Tap("WhaleGUI", "OnWhaleCloseClick");
		Game.Frames(10);
		Game.StartRound();
		// Starting the round saves the chosen pet as CurrentWhaleState 1, awaited for up to 300
		// frames.
		Assert.True(Game.Until(() => Game.Column(device, "CurrentWhaleState") == 1, 300));
	}

	[Fact]
	public void PetsWithTooLittleOfTheirCurrencySpendNothing()
	{
		string device = Game.LobbyWith("TotalCash = 29, TotalGold = 2999");
		Game.Tap("StartMenuGUI", "OnPetshopClick");
		// 29 pearls is one short of the 30-pearl price seen in the previous test.
		Game.Tap("WhaleGUI", "OnWhaleSelect2");
		Answer("OnMessageYesClick", "진주가 부족해요.");
		// No closes the shop offer without opening the shop.
		Game.Tap("MessagePopupGUI", "OnMessageNoClick");
		Game.Frames(10);
		Game.Tap("WhaleGUI", "OnWhaleClick1");
		Answer("OnMessageYesClick", "골드가 부족해요.");
		Game.Frames(30);

		var row = Game.Row("AP_UserBaseTableInfo", device);
		// Neither refusal changes the row or the MainRoot counters.
		Assert.Equal(new[] { 29, 2999, 0, 1 }, new[] { "TotalCash", "TotalGold", "KillerWhaleLevel", "WhaleLevel" }.Select(c => Convert.ToInt32(row[c])).ToArray());
		Assert.Equal(new[] { 29, 2999 }, new[] { Game.Root.TotalCash, Game.Root.TotalGold });
	}

	//---------------------------------------------------------------------
	// Shops.
	//---------------------------------------------------------------------
	[Fact]
	public void GoldShopTradesPearlsForGold()
	{
		string device = Game.LobbyWith("TotalGold = 1000, TotalCash = 20");
		Game.Tap("StartMenuGUI", "OnBuyGoldClick");
		Game.Tap("GoldBuyGUI", "OnGoldBuyClick1");
		// The first gold option trades 5 pearls for 5000 gold, so 20 pearls and 1000 gold become
		// 15 and 6000.
		Assert.Contains("진주 5개를 소모하여 5,000골드로 교환하실래요?", Game.Message());
		Answer("OnMessageYesClick", "골드로 교환했어요.");
		Ok();
		Assert.True(Game.Until(() => Game.Label("GoldCountLabel") == "6,000" && Game.Label("PearlCountLabel") == "15"));
		var row = Game.Row("AP_UserBaseTableInfo", device);
		// Spending the 5 pearls also adds 5 to CurrentPoint.
		Assert.Equal(new[] { 6000, 15, 5 }, new[] { "TotalGold", "TotalCash", "CurrentPoint" }.Select(c => Convert.ToInt32(row[c])).ToArray());
	}

	[Fact]
	public void ShellShopOfferedAtTheStartWithNoShellsTradesPearlsForShells()
	{
		string device = Game.LobbyWith("TotalHeart = 0, TotalCash = 3");
		StartTapsWithNoShells();
		Game.Tap("ShellBuyGUI", "OnShellBuyClick2");
		Answer("OnMessageYesClick", "가리비로 교환했어요.");
		Ok();
		Assert.Equal("16", Game.Label("HeartCountLabel"));
		// Option 2 trades the device's 3 pearls for 16 shells, leaving 0 pearls.
		Assert.Equal(new[] { 16, 0 }, new[] { Game.Column(device, "TotalHeart"), Game.Column(device, "TotalCash") });
	}

	static void StartTapsWithNoShells()
	{
		// These are the same two taps as StartRound, but with no shells the scene stays at the
		// lobby and the pearl offer opens instead of a round.
		Game.Tap("StartRankGUI", "OnStartClick");
		Game.Tap("StartRankGUI", "OnStartClick");
		Assert.Equal(MainRoot.SceneEventChangeReason.StartMenuScene, Game.Root.MainSceneEventReason);
		// Accepting the pearl offer opens the shell shop.
		Game.Tap("MessagePopupGUI", "OnMessagePearlYesClick");
		Assert.Equal("x 16", Game.Label("ShellBuyLabel2"));
	}

	[Fact]
	public void ShopsWithTooFewPearlsOfferThePearlShopAndSpendNothing()
	{
		string device = Game.LobbyWith("TotalHeart = 0, TotalCash = 2, TotalGold = 10");
		StartTapsWithNoShells();
		Game.Tap("ShellBuyGUI", "OnShellBuyClick2");
		// 2 pearls is one short of the 3 that shell option 2 took in the previous test, and short
		// of the gold option's 5.
		Answer("OnMessageYesClick", "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
		Game.Tap("MessagePopupGUI", "OnMessageNoClick");
		Game.Frames(10);
		Game.Tap("StartMenuGUI", "OnBuyGoldClick");
		Game.Tap("GoldBuyGUI", "OnGoldBuyClick1");
		Answer("OnMessageYesClick", "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
		// Accepting this offer opens the pearl shop.
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(Active("PearlBuyLabel1"));
		Game.Frames(30);

		var row = Game.Row("AP_UserBaseTableInfo", device);
		// Neither refusal changes hearts, pearls or gold, in the row or in memory.
		Assert.Equal(new[] { 0, 2, 10 }, new[] { "TotalHeart", "TotalCash", "TotalGold" }.Select(c => Convert.ToInt32(row[c])).ToArray());
		Assert.Equal(new[] { 0, 2, 10 }, new[] { Game.Root.TotalHeart, Game.Root.TotalCash, Game.Root.TotalGold });
	}

	//---------------------------------------------------------------------
	// Gift points and the draw.
	//---------------------------------------------------------------------
	[Fact]
	public void GiftDrawSpendsOneRewardAndCreditsWhatItShows()
	{
		string device = Game.LobbyWith("RewardCount = 1");
		Game.Tap("StartRankGUI", "OnGiftClick");
		Game.Tap("GiftHelpGUI", "OnGiftBoxClick3");
		// A second box tapped while the first shakes is not drawn.
		Game.Tap("GiftHelpGUI", "OnGiftBoxClick1");
		// The reward sprite may take up to 600 frames to appear.
		Assert.True(Game.Until(() => Active("RewardSprite"), 600));
		// The opened sprite is box 3's, so the tap on box 1 during the shake was ignored. Box 3 is
		// hidden afterwards.
		Assert.Equal("gift3_open", GameObject.Find("RewardSprite").GetComponent<UISprite>().spriteName);
		Assert.False(Active("GiftBoxSprite3"));
		Assert.True(Game.Until(() => Game.Column(device, "RewardCount") == 0, 300));
		var row = Game.Row("AP_UserBaseTableInfo", device);
		// The counters in memory match the saved row, so the drawn reward was both credited and
		// written.
		Assert.Equal(new[] { Game.Root.TotalGold, Game.Root.TotalHeart }, new[] { Convert.ToInt32(row["TotalGold"]), Convert.ToInt32(row["TotalHeart"]) });

		Game.Tap("RewardGUI", "OnRewardCloseClick");
		// Closing the reward updates the lobby's reward count to 0.
		Assert.True(Game.Until(() => Game.Label("GiftRewardCountLabel") == "0"));
		Assert.False(Active("RewardSprite"));
		// This seed draws shells: the lobby's counter shows them.
		Assert.Equal(Game.Column(device, "TotalHeart").ToString(), Game.Label("HeartCountLabel"));
	}

	[Fact]
	public void GiftPointsPastAHundredMakeARewardThatTheGiftBoxDraws()
	{
		Game.LobbyWith("CurrentPoint = 96, TotalCash = 5");
		Game.Tap("StartRankGUI", "OnGiftClick");
		// With no reward to draw yet, the first box is hidden.
		Assert.False(Active("GiftBoxSprite1"));
		Game.Tap("GiftHelpGUI", "OnHelpCloseClick");
		Game.Frames(10);

		Game.Tap("StartMenuGUI", "OnBuyGoldClick");
		Game.Tap("GoldBuyGUI", "OnGoldBuyClick1");
		Answer("OnMessageYesClick", "골드로 교환했어요.");
		Ok();
		// The 96 starting points plus the 5 from the pearl trade make 101. That becomes one reward
		// with 1 point carried over, shown as "1/100".
		Assert.Equal(new[] { 1, 1 }, new[] { Game.Root.RewardCount, Game.Root.CurrentPoint });
		Assert.True(Game.Until(() => Game.Label("GiftRewardCountLabel") == "1" && Game.Label("GiftPointLabel") == "1/100"));
		Assert.True(GameObject.Find("GiftSprite").GetComponent<UISprite>().enabled);

		Game.Tap("StartRankGUI", "OnGiftClick");
		// The reward made by the trade now shows the first box.
		Assert.True(Active("GiftBoxSprite1"));
	}

	//---------------------------------------------------------------------
	// Coupons.
	//---------------------------------------------------------------------
	const string Coupon = "555000009550";	// digits 0-3 add up to 15, digits 8-11 to 19

	[Fact]
	public void ValidCouponIsSavedAndSendsTwentyPearlsToTheMailbox()
	{
		string device = Game.LobbyWith("TotalCash = 0");
		Game.Tap("StartMenuGUI", "OnOptionClick");
		Game.Tap("OptionGUI", "OnCouponClick");
		// The coupon is typed into the popup's input field through the command line before it is
		// confirmed.
		Commands.Run("type MessagePopupInput " + Coupon);
		Answer("OnMessageYesClick", "쿠폰등록이 완료되었습니다. 편지함을 확인해보세요.");
		// A valid coupon sets CouponCount to 1, saves the number and mails 20 pearls as an Invited
		// 3 row.
		Assert.Equal(1, Game.Column(device, "CouponCount"));
		Assert.Equal(Coupon, Game.Row("AP_UserBaseTableInfo", device)["CouponValue"]);
		var gift = Game.Query("SELECT GiftCash, Invited FROM AP_InviteFriendTableInfo WHERE UniqueName = @id", ("@id", device));
		Assert.Equal((20, 3), (Convert.ToInt32(gift.Single()["GiftCash"]), Convert.ToInt32(gift.Single()["Invited"])));
		Assert.True(Game.Until(() => Game.Label("MailMessageLabel") == "1"));
	}

	[Fact]
	public void CouponNumbersAreCheckedAndEachIsTakenOnce()
	{
		// The valid number is preset as already used, so that only the duplicate check can refuse
		// it below.
		string device = Game.LobbyWith("CouponValue = @used", ("@used", Coupon));
		Game.Tap("StartMenuGUI", "OnMessageGiftClick");
		Game.Tap("GiftFriendGUI", "OnCouponClick");
		// Changing the last digit makes digits 8-11 sum to 20 instead of 19.
		Commands.Run("type MessagePopupInput 555000009551");
		Answer("OnMessageYesClick", "쿠폰번호가 일치하지 않습니다. 번호를 다시 확인해 주세요.");
		Commands.Run("type MessagePopupInput 5550ABCD955X");
		Answer("OnMessageYesClick", "쿠폰번호가 일치하지 않습니다. 번호를 다시 확인해 주세요.");
		Commands.Run("type MessagePopupInput " + Coupon);
		Answer("OnMessageYesClick", "이미 입력된 쿠폰번호입니다. 번호를 다시 확인해 주세요.");
		Game.Frames(30);
		// None of the three refusals counts a coupon or mails anything.
		Assert.Equal(0, Game.Column(device, "CouponCount"));
		Assert.Empty(Game.Query("SELECT InviteCountID FROM AP_InviteFriendTableInfo WHERE UniqueName = @id", ("@id", device)));

		// With CouponCount at 2, the coupon window refuses before any number is typed.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET CouponCount = 2 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		Game.Tap("StartMenuGUI", "OnOptionClick");
		Game.Tap("OptionGUI", "OnCouponClick");
		Assert.Contains("이미 쿠폰번호를 등록하셨어요.", Game.Message());
	}

	//---------------------------------------------------------------------
	// Review and the page reward.
	//---------------------------------------------------------------------
	[Fact]
	public void LevelThreeAsksForAReviewThatGivesAThousandGold()
	{
		// The exp bar is full: the next round's end is a level-up to 3, whatever it scores.
		string device = Game.LobbyWith("CurrentLevel = 2, CurrentExp = 400, TotalCash = 0");
		Game.StartRound();
		// Up to 4000 frames for the round to play out and return to the lobby.
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene, 4000));
		// The result chain (rank change, level up, medal) is closed popup by popup up to the review.
		Func<bool> review = () => (Game.Message() ?? "").Contains("리뷰를 남겨 주시면 1000 골드를 선물로 드려요.");
		// At most three passes. Each pass waits for the review or for one of the three result
		// popups, closes whichever popup is showing, and the loop ends as soon as the review
		// appears.
		for (int i = 0; i < 3 && Game.Until(() => review() || Active("RankChangeCloseObject") || Active("LevelUpCloseObject") || Active("MedalCloseObject")) && !review(); i++)
		{
			if (Active("RankChangeCloseObject")) { Game.Tap("RankChangeGUI", "OnRankChangeCloseClick"); }
			else if (Active("LevelUpCloseObject")) { Game.Tap("LevelUpGUI", "OnLevelUpCloseClick"); }
			else { Game.Tap("MedalGUI", "OnMedalCloseClick"); }
			Game.Frames(20);
		}
		Assert.True(review());
		Assert.Equal(3, Game.Root.CurrentLevel);
		// The result popup credits the round's gold to the counter as it counts up.
		Assert.True(Game.Until(() => Game.Root.TotalGold == Game.Column(device, "TotalGold")));
		int gold = Game.Root.TotalGold;
		Answer("OnMessageYesClick", "소중한 의견 고맙습니다. 1000 골드를 선물로 드려요.");
		// Accepting the review adds 1000 gold to that total and sets GameReview to 1.
		Assert.Equal((gold + 1000, 1), (Game.Column(device, "TotalGold"), Game.Column(device, "GameReview")));
	}

	[Fact]
	public void PageVisitGivesThirtyPearlsOnce()
	{
		string device = Game.LobbyWith("TotalCash = 5");
		for (int i = 0; i < 2; i++)
		{
			Game.Tap("StartRankGUI", "OnFacebookClick");
			Assert.Contains("30 진주", Game.Message());
			Game.Tap("MessagePopupGUI", "OnMessageYesClick");
			Game.Frames(60);
			// Only the first visit thanks the player and pays. The second Yes leaves no popup
			// open.
			if (i == 0) { Assert.Contains("방문해 주셔서 감사합니다. 30 진주를 선물로 드려요.", Game.Message()); Ok(); }
		}
		Assert.Null(Game.Message());
		// 5 + 30 = 35 pearls, paid once, with FacebookLink set to 1.
		Assert.Equal((35, 1), (Game.Column(device, "TotalCash"), Game.Column(device, "FacebookLink")));
		Assert.Equal(35, Game.Root.TotalCash);
	}

	//---------------------------------------------------------------------
	// Shell refill.
	//---------------------------------------------------------------------
	[Fact]
	public void ShellsComeBackOnTheTimerAndAfterAPause()
	{
		string device = Game.ToLobby();
		// 270 s ago on the game clock, so the next shell is due about 30 s after the restart.
		long started = ClockSecondsAgo(270);
		Game.Execute("UPDATE AP_UserBaseTableInfo SET TotalHeart = 2, LeftHeartTime = @t WHERE UniqueName = @id", ("@t", started), ("@id", device));
		Game.ToLobby(device);
		Assert.Equal("2", Game.Label("HeartCountLabel"));
		Assert.True(Game.Until(() => Game.Label("HeartCountLabel") == "3"));
		// After the refill the timer starts over from 05:00, allowing up to ten seconds of
		// ticking.
		Assert.Matches("^(05:00|04:5[0-9])$", Game.Label("HeartTimeLabel"));
		Assert.True(Game.Until(() => Game.Column(device, "TotalHeart") == 3, 300));
		// The saved start advances by exactly 300 s from the old one, so the refill keeps the
		// original schedule instead of restarting it from now.
		Assert.Equal(DateTime.FromBinary(started).AddSeconds(300), DateTime.FromBinary(Convert.ToInt64(Game.Row("AP_UserBaseTableInfo", device)["LeftHeartTime"])));

		Commands.Run("pause 600");
		// After the pause the count reaches 5 within 30 frames. The timer label empties, and
		// LeftHeartTime is saved as 0.
		Assert.True(Game.Until(() => Game.Label("HeartCountLabel") == "5", 30));
		Assert.Equal("", Game.Label("HeartTimeLabel"));
		Assert.True(Game.Until(() => Game.Column(device, "TotalHeart") == 5, 300));
		Assert.Equal(0L, Convert.ToInt64(Game.Row("AP_UserBaseTableInfo", device)["LeftHeartTime"]));
	}

	[Fact]
	public void ChargeTimePowerUpShortensTheShellTimer()
	{
		string device = Game.ToLobby();
		// 250 s ago: due at the top level's 240 s, 50 s off at the plain 300 s.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET TotalHeart = 2, LeftHeartTime = @t, HintUpgradeLevel = 10 WHERE UniqueName = @id", ("@t", ClockSecondsAgo(250)), ("@id", device));
		Game.ToLobby(device);
		// The 30-frame limit requires the shell to come at once from the row's time, not after a
		// wait.
		Assert.True(Game.Until(() => Game.Label("HeartCountLabel") == "3", 30));
		Assert.True(Game.Until(() => Game.Column(device, "TotalHeart") == 3, 300));
	}
}
