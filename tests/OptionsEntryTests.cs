/*
 * Drives the lobby's options, profile, entry popups and exit with taps and typed commands on the
 * running game, then checks labels, sprites, the saved option text and the server's rows. Most
 * tests begin at QuietLobby, which accepts the terms, reads the story to its end and gives the
 * name Diver, so the lobby has no first-start popups in the way. Tests that change the shared game
 * base row copy it with BaseRow first and write it back with RestoreBaseRow in finally.
 * Game.Printed collects the lines printed while an action runs, which is how calls on the current
 * activity and quitting are observed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Options, profile, the popups on reaching the lobby, the base table's stop messages and the exit.
public class OptionsEntryTests
{
	[Fact]
	public void MusicAndSoundSwitchedOffAreSavedAndKeptAfterARestart()
	{
		// Music and sound effects are switched off one after the other in the options popup.
		string device = QuietLobby();
		Game.Tap("StartMenuGUI", "OnOptionClick");
		Game.Tap("OptionGUI", "OnBgmClick");
		Game.Tap("OptionGUI", "OnFxClick");
		Assert.Equal("option_off", Sprite("OptionMusicLabelSprite"));
		// Music off silences the root audio source at once.
		Assert.Equal(0f, Game.Root.audioSource.volume);
		// Game.Options holds the saved option text, where each switch is an element holding 0 or
		// 1.
		Assert.Contains("<BGM>0</BGM>", Game.Options);
		Assert.Contains("<FX>0</FX>", Game.Options);
		// With sound effects off, closing the popup plays no button clip.
		Assert.DoesNotContain(Game.Printed(() => Game.Tap("OptionGUI", "OnPopupClose")), l => l.Contains("UIButtonClip"));

		// Reloading the lobby reads both switches back from the saved options.
		Game.ToLobby(device);
		Assert.False(Game.Data.BGM_Play);
		Assert.False(Game.Data.FX_Play);
		Assert.Equal(0f, Game.Root.audioSource.volume);
		Game.Tap("StartMenuGUI", "OnOptionClick");
		Assert.Equal("option_off", Sprite("OptionFXLabelSprite"));
		// Switching music on again restores full volume and saves 1.
		Game.Tap("OptionGUI", "OnBgmClick");
		Assert.Equal(1f, Game.Root.audioSource.volume);
		Assert.Contains("<BGM>1</BGM>", Game.Options);
	}

	[Fact]
	public void HelpFromTheOptionsTurnsItsTwoPagesAndClosesBackToTheLobby()
	{
		QuietLobby();
		Game.Tap("StartMenuGUI", "OnOptionClick");
		Game.Tap("OptionGUI", "OnHelpClick");
		Assert.Equal("tuto01", Sprite("MainHelpSprite"));
		// Two Next taps on the two-page help stay on the second page, whose Next sprite is then
		// hidden.
		Game.Tap("MainHelpGUI", "OnNextClick");
		Game.Tap("MainHelpGUI", "OnNextClick");
		Assert.Equal("tuto02", Sprite("MainHelpSprite"));
		Assert.False(GameObject.Find("HelpNextSprite").GetComponent<UISprite>().enabled);
		Game.Tap("MainHelpGUI", "OnPrevClick");
		Assert.Equal("tuto01", Sprite("MainHelpSprite"));

		// Closing help opened from the options removes the popup and returns to the lobby without
		// playing the lobby clip again.
		List<string> printed = Game.Printed(() => { Game.Tap("MainHelpGUI", "OnHelpCloseClick"); Game.Frames(10); });
		Assert.Null(Engine.FindAny("MainHelpPopupObject"));
		Assert.Equal(MainRoot.SceneEventChangeReason.StartMenuScene, Game.Root.MainSceneEventReason);
		Assert.DoesNotContain(printed, l => l.Contains("LobbyClip"));
	}

	[Fact]
	public void LogoutGoesToThePhone()
	{
		string device = QuietLobby();
		Game.Tap("StartMenuGUI", "OnOptionClick");
		// The logout button is active, and the player ID label shows the device name.
		Assert.True(GameObject.Find("OptionLogoutObject").collider.enabled);
		Assert.Equal(device, Game.Label("PlayerIDLabel"));
		// Logout is observed through the call it prints on the current activity.
		Assert.Contains(Game.Printed(() => Game.Tap("OptionGUI", "OnLogoutClick")), l => l.EndsWith("currentActivity.StartDisableGameCenter()"));
	}

	[Fact]
	public void ANewNicknameAndAvatarAreSavedToTheUserAndScoreRows()
	{
		string device = QuietLobby();
		Game.Tap("StartMenuGUI", "OnOptionClick");
		Game.Tap("OptionGUI", "OnModifyClick");
		// The input filter drops the comma and the hash, so typing Sea,Star# leaves SeaStar.
		Commands.Run("type ProfilePopupInput Sea,Star#");
		Assert.Equal("SeaStar", Game.Label("ProfileInputLabel"));
		// Picking an image sets the avatar, which the score row stores as an image address.
		Game.Tap("ProfileImage", "OnSelectImage");
		Game.Tap("ProfileGUI", "OnProfileOkClick");
		// The server's answer comes later, so the test waits for the message popup.
		Assert.True(Game.Until(() => Engine.FindAny("MessagePopupLabel") != null));
		Assert.Equal("[554B7F]회원정보가 수정되었습니다.[-]", Game.Label("MessagePopupLabel"));

		// The new name reaches both the user row and the score row.
		Assert.Equal("SeaStar", Game.Row("AP_UserBaseTableInfo", device)["userName"]);
		Dictionary<string, object> score = Game.Row("AP_ScoreTableInfo", device);
		Assert.Equal("SeaStar", score["userNickName"]);
		Assert.Equal("http://www.aquagame.example/img/aqua/1.png", score["userImageUrl"]);
	}

	[Fact]
	public void ANicknameLeftEmptyByTheInputFilterIsNotSent()
	{
		string device = QuietLobby();
		Game.Tap("StartMenuGUI", "OnOptionClick");
		Game.Tap("OptionGUI", "OnModifyClick");
		// Every typed character is filtered out, so the name is empty.
		Commands.Run("type ProfilePopupInput ,;#");
		Game.Tap("ProfileImage", "OnSelectImage");
		Game.Tap("ProfileGUI", "OnProfileOkClick");
		Game.Frames(60);
		// No connecting label means no request was sent; the popup stays open and the score row
		// keeps the name Diver from QuietLobby.
		Assert.Null(Engine.FindAny("ConnectLabel"));
		Assert.NotNull(Engine.FindAny("ProfilePopupObject"));
		Assert.Equal("Diver", Game.Row("AP_ScoreTableInfo", device)["userNickName"]);
	}

	[Fact]
	public void TheFirstStartShowsTheTermsThenTheStoryAndAcceptedTermsStayAccepted()
	{
		string device = Game.ToLobby();
		// Only a device on its first start sees the terms popup.
		Assert.Equal("condition_popup", Sprite("ConditionPopupObject"));
		Game.Tap("ConditionGUI", "OnConditionClick");
		Game.Frames(10);
		Assert.Null(Engine.FindAny("ConditionPopupObject"));
		// Accepting is saved in the options as Condition 0.
		Assert.Contains("<Condition>0</Condition>", Game.Options);
		Assert.Equal("story_text01", Sprite("StoryTextSprite1"));
		// Next turns to the story's second page, which is checked after 60 frames.
		Game.Tap("StoryGUI", "OnNextClick");
		Game.Frames(60);
		Assert.Equal("story_text02_4", Sprite("StoryTextSprite24"));
		Assert.True(Engine.FindAny("StoryNextButton").activeSelf);

		// On reload neither the terms nor the story come back.
		Game.ToLobby(device);
		Assert.Null(Engine.FindAny("ConditionPopupObject"));
		Assert.Null(Engine.FindAny("StoryTextSprite1"));
	}

	[Fact]
	public void AfterTheStoryANewDeviceMustGiveItsNameOnceAndItsRankRowShowsIt()
	{
		string device = TermsAndStory();
		// The profile popup follows the story with its close button hidden, so a name must be
		// given.
		Assert.False(Engine.FindAny("ProfilePopCloseObject").activeSelf);
		GiveName("Diver");
		Assert.Null(Engine.FindAny("ProfilePopupObject"));
		Assert.Null(Game.Message());
		Assert.Equal("Diver", Game.Row("AP_UserBaseTableInfo", device)["userName"]);
		Assert.Equal("Diver", Game.Row("AP_ScoreTableInfo", device)["userNickName"]);

		Game.ToLobby(device);
		Assert.Null(Engine.FindAny("ProfilePopupObject"));
		// The device's row is picked from all objects by the account ID its UIUserRank holds; only
		// active RankRow objects count.
		GameObject myRow = Engine.Objects.First(go => go.name == "RankRow" && go.activeInHierarchy && go.GetComponent<UIUserRank>().UserScoreInfo.userAccountID == device);
		Assert.Equal("Diver", myRow.GetComponentsInChildren<UILabel>().First(l => l.name == "UserNameLabel").text);
	}

	[Fact]
	public void NoticesFromTheBaseTableShowUntilNotAgainTodayIsChecked()
	{
		string device = QuietLobby();
		// The base row with GameID 1 is shared by every test, so it is copied first and written
		// back in finally.
		Dictionary<string, object> baseRow = BaseRow();
		try
		{
			Game.Execute("UPDATE AP_GameBaseTableInfo SET NoticeInfo = @t, ImageNoticeUrl = @u WHERE GameID = 1",
				("@t", "Double gold this week"), ("@u", "http://img.example/notice.png"));
			Game.ToLobby(device);
			Assert.Equal("Double gold this week", Game.Label("NoticeInfoLabel"));
			// The image notice's texture is loaded from its address.
			Assert.NotNull(GameObject.Find("NoticeImageSprite").GetComponent<UITexture>().mainTexture);
			// The options store the day of the month from the game's own clock, so the test reads
			// that same clock.
			int today = Game.Root.CurrentDateTime.Day;

			// Checking not-again-today and then closing saves that day for the image notice.
			Game.Tap("NoticeImageGUI", "OnImageTodayCheckClick");
			Game.Tap("NoticeImageGUI", "OnImageNoticeClick");
			Game.Frames(10);
			Assert.Contains("<ImageNoticeDay>" + today + "</ImageNoticeDay>", Game.Options);
			// The closed image notice is scaled to zero rather than destroyed, and the text notice
			// then shows.
			Assert.Equal(0f, Engine.FindAny("NoticeImagePopupObject").transform.localScale.x);
			Assert.True(GameObject.Find("NoticeInfoLabel").GetComponent<UILabel>().enabled);
			// The text notice is closed the same way but is destroyed.
			Game.Tap("NoticeGUI", "OnTodayCheckClick");
			Game.Tap("NoticeGUI", "OnNoticeClick");
			Game.Frames(10);
			Assert.Contains("<NoticeDay>" + today + "</NoticeDay>", Game.Options);
			Assert.Null(Engine.FindAny("NoticePopupObject"));

			// On the same day neither notice opens again.
			Game.ToLobby(device);
			Assert.Null(Engine.FindAny("NoticePopupObject"));
		}
		finally { RestoreBaseRow(baseRow); }
	}

	[Fact]
	public void TheAttendanceDayIsStampedAndPaidOnceEvenWhenClosedAtOnce()
	{
		string device = QuietLobby();
		// Attendance count 3 and TotalCash 10 before the start.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET AttendanceCount = 3, TotalCash = 10 WHERE UniqueName = @id", ("@id", device));
		// A full start with this device brings up the attendance popup.
		Game.Start(device);
		Assert.True(Game.Until(() => Engine.FindAny("AttendanceCheckLabel") != null));
		// The expected reward is read from the game data's EarnGoldbyAttendance for day 3.
		int reward = Game.Data.EarnGoldbyAttendance(3);
		Assert.Equal("진주 " + reward + "개를\n받았습니다!", Game.Label("AttendanceCheckLabel"));
		Game.Tap("AttendanceGUI", "OnAttendanceClick");
		// Closing at once still pays: cash becomes 10 plus the reward.
		Game.Frames(60);
		Assert.Null(Engine.FindAny("AttendanceCheckLabel"));
		Assert.Equal(10 + reward, Game.Root.TotalCash);

		// After a reload, day 3 shows as stamped, and tapping again pays nothing more.
		Game.ToLobby(device);
		Game.Frames(60);
		Assert.Equal("3day_on", Sprite("AttendanceSprite3"));
		Assert.True(GameObject.Find("AttendanceCheckSprite3").GetComponent<UISprite>().enabled);
		Game.Tap("AttendanceGUI", "OnAttendanceClick");
		Assert.Equal(10 + reward, Game.Root.TotalCash);
	}

	[Fact]
	public void HelpOnTheFirstRoundHoldsTheStartAndClosesBackIntoTheRound()
	{
		QuietLobby();
		Game.Tap("StartRankGUI", "OnStartClick");
		// The first round on a new device opens help before play.
		Game.Tap("ItemSelectGUI", "OnGameStartClick");
		Assert.True(Game.Until(() => Engine.FindAny("MainHelpSprite") != null));
		Assert.Contains("<HELP>0</HELP>", Game.Options);
		// After 90 frames the round still waits to start, so help holds the clock.
		Game.Frames(90);
		Assert.Equal(MainRoot.MainGameEventChangeReason.StartWait, Game.Root.MainGameEventReason);

		// Closing help lets the round start in the game scene.
		Game.Tap("MainHelpGUI", "OnHelpCloseClick");
		Assert.True(Game.Until(() => Game.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame));
		Assert.Equal(MainRoot.SceneEventChangeReason.MainGameScene, Game.Root.MainSceneEventReason);
	}

	[Fact]
	public void VersionMaintenanceAndBlockStopAtTheirMessageAndOkEndsTheGame()
	{
		Dictionary<string, object> baseRow = BaseRow();
		try
		{
			// With the stored version set to 7, entry stops at the update message, before the
			// terms popup.
			Game.Execute("UPDATE AP_GameBaseTableInfo SET GoogleGameVersion = @v WHERE GameID = 1", ("@v", 7));
			string device = Game.ToLobby();
			Assert.Equal("[554B7F]새로운 버전이 있습니다. 업데이트 후 이용해 주세요.[-]", Game.Label("MessagePopupLabel"));
			Assert.Null(Engine.FindAny("ConditionPopupObject"));
			// OK calls the activity's exit and asks the engine to quit.
			Assert.Contains(Game.Printed(() => Game.Tap("MessagePopupGUI", "OnMessageOkClick")), l => l.EndsWith("currentActivity.SetExitGame()"));
			Assert.True(Engine.QuitRequested);

			// With the version cleared and Inspect set, the maintenance message shows instead.
			Game.Execute("UPDATE AP_GameBaseTableInfo SET GoogleGameVersion = 0, Inspect = 1 WHERE GameID = 1");
			Game.ToLobby(device);
			Assert.Equal("[554B7F]서버 점검 중입니다. 잠시 후 다시 접속해 주세요.[-]", Game.Label("MessagePopupLabel"));

			// The base row is restored first, so only the block applies.
			RestoreBaseRow(baseRow);
			// BlockUser 1 stops this account at its own message.
			Game.Execute("UPDATE AP_UserBaseTableInfo SET BlockUser = 1 WHERE UniqueName = @id", ("@id", device));
			Game.ToLobby(device);
			Assert.Equal("[554B7F]이용이 제한된 계정입니다.[-]", Game.Label("MessagePopupLabel"));
		}
		finally { RestoreBaseRow(baseRow); }
	}

	[Fact]
	public void EscapeInTheLobbyAsksAndYesQuits()
	{
		QuietLobby();
		// Escape in the lobby calls the activity's exit hook and shows the quit question.
		List<string> printed = Game.Printed(() => Commands.Run("key Escape"));
		Assert.Contains(printed, l => l.EndsWith("currentActivity.FenretoExitGame()"));
		Assert.Equal("[554B7F]게임을 종료 하시겠습니까?[-]", Game.Label("MessagePopupLabel"));
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(Engine.QuitRequested);
	}

	// A first start with the terms accepted, the story read to its end and a name given.
	static string QuietLobby()
	{
		string device = TermsAndStory();
		GiveName("Diver");
		return device;
	}

	static string TermsAndStory()
	{
		// Accepts the terms, turns the story twice and closes it, waiting after each tap for the
		// popups to change; the story must be gone at the end.
		string device = Game.ToLobby();
		Game.Tap("ConditionGUI", "OnConditionClick");
		Game.Frames(10);
		Game.Tap("StoryGUI", "OnNextClick");
		Game.Frames(60);
		Game.Tap("StoryGUI", "OnNextClick");
		Game.Frames(60);
		Game.Tap("StoryGUI", "OnCloseClick");
		Game.Frames(30);
		Assert.Null(Engine.FindAny("StoryTextSprite1"));
		return device;
	}

	static void GiveName(string name)
	{
		// Types the name into the profile input and confirms; 60 frames give the save time to
		// finish.
		Commands.Run("type ProfilePopupInput " + name);
		Game.Tap("ProfileGUI", "OnProfileOkClick");
		Game.Frames(60);
	}

	/// <summary>
	/// Reads the sprite name from the UISprite of an active object found by name.
	/// </summary>
	static string Sprite(string objectName) { return GameObject.Find(objectName).GetComponent<UISprite>().spriteName; }

	// The lines the stand-ins print (phone calls, Application.Quit, sounds) while the action runs.
	static Dictionary<string, object> BaseRow() { return Game.Query("SELECT * FROM AP_GameBaseTableInfo WHERE GameID = 1")[0]; }

	/// <summary>
	/// Writes back the five columns the tests change, from the copy BaseRow took.
	/// </summary>
	static void RestoreBaseRow(Dictionary<string, object> row)
	{
		Game.Execute("UPDATE AP_GameBaseTableInfo SET NoticeInfo = @n, ImageNoticeUrl = @u, ImageNoticeUrl1 = @u1, Inspect = @i, GoogleGameVersion = @v WHERE GameID = 1",
			("@n", row["NoticeInfo"]), ("@u", row["ImageNoticeUrl"]), ("@u1", row["ImageNoticeUrl1"]), ("@i", row["Inspect"]), ("@v", row["GoogleGameVersion"]));
	}
}
