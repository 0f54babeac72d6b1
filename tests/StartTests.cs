/*
 * Drives the game through the Game helper and compares what lands in the database, on MainRoot and
 * on lobby labels. A test starts the game and polls with Until until MainRoot exists, or reaches
 * the lobby with ToLobby, which returns the device name that keys the user's rows by UniqueName.
 * Passing that name back to ToLobby re-enters the lobby for the same device, so a test can edit
 * the row with Execute in between and check that the edited values are read back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartWritesTheOptionsFileWithItsDefaults()
	{
		Game.Start();
		// Polls until MainRoot exists and the options XML has been written under
		// persistentDataPath, so the asserts below read a finished file.
		Assert.True(Game.Until(() => StandIn.Engine.FindAny("MainRoot") != null && File.Exists(Path.Combine(Application.persistentDataPath, "Compass_APdataScript.xml"))));
		Assert.Contains("<BGM>1</BGM>", Game.Options);
		Assert.Contains("<Condition>1</Condition>", Game.Options);
	}

	[Fact]
	public void NewDeviceGetsItsRowsOnceAndReachesTheLobbyWithThem()
	{
		string device = Game.ToLobby();
		var user = Game.Row("AP_UserBaseTableInfo", device);
		Assert.Equal(Convert.ToInt32(user["UserID"]), Game.Root.UserID);
		Assert.NotNull(Game.Row("AP_ScoreTableInfo", device));
		Assert.Equal(user["CurrentLevel"].ToString(), Game.Label("CurrentLevelLabel"));
		Assert.Equal(user["TotalHeart"].ToString(), Game.Label("HeartCountLabel"));

		// Edits the stored row directly, then re-enters the lobby with the same device so these
		// values must come from the database.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET TotalGold = 4321, TotalCash = 12, CurrentLevel = 3 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		// Single proves that re-entering the lobby added no second user row for the same
		// UniqueName.
		Assert.Single(Game.Query("SELECT UserID FROM AP_UserBaseTableInfo WHERE UniqueName = @id", ("@id", device)));
		Assert.Equal(Convert.ToInt32(user["UserID"]), Game.Root.UserID);
		Assert.Equal(4321, Game.Root.TotalGold);
		// The gold label groups thousands, so 4321 shows as "4,321"; the pearl label shows
		// TotalCash.
		Assert.Equal("4,321", Game.Label("GoldCountLabel"));
		Assert.Equal("12", Game.Label("PearlCountLabel"));
		Assert.Equal("3", Game.Label("CurrentLevelLabel"));
	}

	[Fact]
	public void PetLevelsFromTheUserRowLandInTheSlotOfTheirKind()
	{
		string device = Game.ToLobby();
		Game.Execute("UPDATE AP_UserBaseTableInfo SET WhaleLevel = 2, KillerWhaleLevel = 3, SharkLevel = 4, MantaRayLevel = 5 WHERE UniqueName = @id", ("@id", device));
		Game.ToLobby(device);
		// Each level is read at the index of its WhaleStateType, so the expected order is Whale 2,
		// KillerWhale 3, Shark 4, MantaRay 5.
		Assert.Equal(new[] { 2, 3, 4, 5 }, new[] {
			Game.Data.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.Whale], Game.Data.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.KillerWhale],
			Game.Data.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.Shark], Game.Data.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.MantaRay] });
	}

	[Fact]
	public void TheLoadingScreenMovesOnToTheDatabase()
	{
		Game.Start();
		Assert.True(Game.Until(() => StandIn.Engine.FindAny("MainRoot") != null && Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.ConnectDatabaseScene));
		// Before the user row comes, every counter reads 0.
		MainRoot root = Game.Root;
		// Seven counters are compared against a zero-filled int[7].
		Assert.Equal(new int[7], new[] { root.GoldMedal, root.SilverMedal, root.BronzeMedal, root.CurrentPoint, root.CurrentSlotCount, root.CaviarSlotCount, root.ClearShipLevel });
	}
}
