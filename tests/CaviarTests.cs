// Caviars from the lobby: the inventory's draws, upgrade, sale and equip, the slots bought with pearls,
// and an equipped caviar's bonus in the next round.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class CaviarTests
{
	/// <summary>
	/// The inventory script is looked up by its object name on every read rather than held, so each
	/// use finds it afresh.
	/// </summary>
	static UIInven Inven { get { return Game.Script<UIInven>("InvenGUI"); } }
	static CaviarDataScript Caviars { get { return Game.Script<CaviarDataScript>("CaviarDataSettings"); } }

	/// <summary>
	/// Reads one column of the device's user row as text, so tests compare numbers and
	/// comma-separated lists as strings; for example CaviarSlotID "0,1" lists two filled slots.
	/// </summary>
	static string User(string device, string column) { return Game.Row("AP_UserBaseTableInfo", device)[column].ToString(); }

	/// <summary>
	/// Game messages carry the NGUI color tags [554B7F] and [-]. This waits until the shown message
	/// is exactly the given text inside those tags.
	/// </summary>
	static bool WaitMessage(string text) { return Game.Until(() => Game.Message() == "[554B7F]" + text + "[-]"); }

	/// A device whose name holds a quote, as a player's name may.
	static string Quoted() { return "test-o'" + Guid.NewGuid().ToString("N").Substring(0, 10); }

	/// A tap on the inventory's k-th cell: its NGUI button message.
	static void TapCell(int k)
	{
		// The cell's UIButtonMessage is sent directly, and one frame then passes so the handler's
		// result can be read.
		Inven.CurrentCaviarObjectList[k].GetComponent<UIButtonMessage>().Send();
		Game.Frames(1);
	}

	static void CloseMessage(string method)
	{
		// Calls the message popup's yes, no or ok handler. The ten frames that follow let the
		// popup finish before the next tap.
		Game.Tap("MessagePopupGUI", method);
		Game.Frames(10);
	}

	[Fact]
	public void BuyingWithGoldAndWithPearlsAddsTheCaviarAndWritesTheRow()
	{
		// Gold and pearls are enough for one draw of each kind. The asserts below show a gold draw
		// costs 3000 (5000 to 2000) and a pearl draw costs 20 (30 to 10).
		string device = Game.LobbyWith("TotalGold = @g, TotalCash = @c", ("@g", 5000), ("@c", 30));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");

		Game.Tap("InvenGUI", "OnPurchaseCaviarGold");
		// The first draw fills slot 0 and writes its id, level 0 and the collection list
		// CaviarBookList.
		Assert.True(Game.Until(() => User(device, "CaviarSlotID") == "0"));
		int first = int.Parse(User(device, "CaviarID"));
		// A gold draw yields only rank a or c.
		Assert.Contains(Caviars.DicCaviarDataList[first].CaviarRank, new[] { "a", "c" });
		Assert.Equal(("2000", "30", "0", first.ToString()), (User(device, "TotalGold"), User(device, "TotalCash"), User(device, "CaviarLevel"), User(device, "CaviarBookList")));

		Game.Tap("InvenGUI", "OnGachaPopupClose");
		Game.Frames(10);
		// The pearl draw is made after the draw popup is closed.
		Game.Tap("InvenGUI", "OnPurchaseCaviarCash");
		Assert.True(Game.Until(() => User(device, "CaviarSlotID") == "0,1"));
		string[] ids = User(device, "CaviarID").Split(',');
		// The new draw is appended, so the earlier caviar stays first in CaviarID.
		Assert.Equal(first.ToString(), ids[0]);
		Assert.Contains(Caviars.DicCaviarDataList[int.Parse(ids[1])].CaviarRank, new[] { "b", "a", "s" });
		Assert.Equal(("2000", "10", "0,0"), (User(device, "TotalGold"), User(device, "TotalCash"), User(device, "CaviarLevel")));
		// Each id drawn appears in CaviarBookList once, in any order: two draws of the same id
		// give one entry. Only the drawn ids are deduplicated, so the saved list must hold no
		// repeats.
		Assert.Equal(ids.Select(int.Parse).Distinct().OrderBy(i => i), User(device, "CaviarBookList").Split(',').Select(int.Parse).OrderBy(i => i));
		Assert.Equal(2, Caviars.CaviarInformationList.Count);
	}

	[Fact]
	public void TooLittleGoldOrPearlsShowsTheGamesMessageAndDrawsNothing()
	{
		// Each balance is one short of its price: 2999 gold against 3000, and 19 pearls against
		// 20.
		string device = Game.LobbyWith("TotalGold = @g, TotalCash = @c", ("@g", 2999), ("@c", 19));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");

		Game.Tap("InvenGUI", "OnPurchaseCaviarGold");
		// The not-enough-gold prompt offers the gold shop, and the test declines it with the no
		// handler.
		Assert.Equal("[554B7F]골드가 부족해요. 골드 구매 창으로 이동하실래요?[-]", Game.Message());
		CloseMessage("OnMessageNoClick");
		Game.Tap("InvenGUI", "OnPurchaseCaviarCash");
		Assert.Equal("[554B7F]진주가 부족해요. 진주 구매 창으로 이동하실래요?[-]", Game.Message());
		CloseMessage("OnMessageNoClick");

		// 240 frames give any late draw time to land before the test checks that nothing was
		// written.
		Game.Frames(240);
		Assert.Empty(Caviars.CaviarInformationList);
		Assert.Equal(("2999", "19", ""), (User(device, "TotalGold"), User(device, "TotalCash"), User(device, "CaviarSlotID")));
	}

	[Fact]
	public void UpgradeChargesEachTryAndRaisesTheLevelOnlyWhenItSucceedsUpToTheTop()
	{
		// Caviar 1 at level 3 of 0..4: the last step costs 2000 gold at 30%.
		string device = Game.LobbyWith("TotalGold = @g, CaviarSlotID = '0', CaviarID = '1', CaviarLevel = '3'", ("@g", 100000));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");
		TapCell(0);

		// The expected gold balance. Every try costs 2000, whether it succeeds or fails.
		int gold = 100000;
		bool failed = false;
		// Keeps trying until the level leaves 3. At 30% per try, all 40 tries fail with chance
		// 0.7^40, about 6e-7.
		for (int i = 0; i < 40 && User(device, "CaviarLevel") == "3"; i++)
		{
			Game.Tap("InvenGUI", "OnCaviarUpgradeClick");
			Assert.Contains("(강화확률 30%)", Game.Message());
			Game.Tap("MessagePopupGUI", "OnMessageYesClick");
			// Waits for either outcome: success and failure messages both end in "했습니다." before
			// the closing color tag.
			Assert.True(Game.Until(() => Game.Message() != null && Game.Message().EndsWith("했습니다.[-]")));
			gold -= 2000;
			bool success = Game.Message() == "[554B7F]강화에 성공했습니다.[-]";
			failed |= !success;
			Assert.Equal((gold.ToString(), success ? "4" : "3"), (User(device, "TotalGold"), User(device, "CaviarLevel")));
			CloseMessage("OnMessageOkClick");
		}
		Assert.Equal("4", User(device, "CaviarLevel"));
		// At the top level the upgrade price label reads 0.
		Assert.Equal("0", Game.Label("CaviarUpgradePriceLabel"));

		// Another try at level 4 is refused and charges nothing.
		Game.Tap("InvenGUI", "OnCaviarUpgradeClick");
		Assert.Equal("[554B7F]더이상 강화하실 수 없습니다.[-]", Game.Message());
		Assert.Equal(gold.ToString(), User(device, "TotalGold"));
	}

	[Fact]
	public void SellingPaysThePriceByLevelAndRemovesItButAnEquippedOneStays()
	{
		// Slot 0: caviar 4, equipped. Slot 3: caviar 7 (price 1500) at level 3.
		string device = Game.LobbyAs(Quoted(), "TotalGold = @g, CaviarSlotID = '0,3', CaviarID = '4,7', CaviarLevel = '0,3', EquippedCaviar = '0,-1,-1'", ("@g", 1000));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");

		// Cell 0 holds the caviar that EquippedCaviar's first entry points to, so selling it is
		// refused.
		TapCell(0);
		Game.Tap("InvenGUI", "OnCaviarSellClick");
		Assert.Equal("[554B7F]장착된 캐비어는 판매하실 수 없습니다.[-]", Game.Message());
		CloseMessage("OnMessageOkClick");

		// Cell 1 is the caviar in slot 3: after the sale only caviar 4 remains.
		TapCell(1);
		Game.Tap("InvenGUI", "OnCaviarSellClick");
		// The popup shows the sale price of 2400, which is added to the 1000 gold, giving 3400.
		Assert.Equal("2400", Game.Label("MessagePopPriceLabel"));
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(WaitMessage("캐비어를 판매했습니다."));
		// The sale removes the sold caviar's slot, id and level entries and leaves the equip list
		// unchanged.
		Assert.Equal(("3400", "0", "4", "0", "0,-1,-1"), (User(device, "TotalGold"), User(device, "CaviarSlotID"), User(device, "CaviarID"), User(device, "CaviarLevel"), User(device, "EquippedCaviar")));
	}

	[Fact]
	public void AnEquipSlotTappedInTheLobbyTakesTheCaviarChosenInTheInventoryAndGivesItBack()
	{
		// A CaviarSlotCount of 2 means the second equip slot is already open.
		string device = Game.LobbyAs(Quoted(), "CaviarSlotID = '0', CaviarID = '2', CaviarLevel = '0', CaviarSlotCount = 2");

		Game.Tap("StartRankGUI", "OnCaviarSlotClick2");
		TapCell(0);
		Game.Tap("InvenGUI", "OnCaviarSelectClick");
		// Inventory slot 0 is written at the second position of EquippedCaviar, the slot that was
		// tapped; -1 marks an empty position.
		Assert.True(Game.Until(() => User(device, "EquippedCaviar") == "-1,0,-1"));
		Game.Tap("InvenGUI", "OnPopupClose");
		Game.Frames(10);

		// Tapping the filled equip slot again clears it.
		Game.Tap("StartRankGUI", "OnCaviarSlotClick2");
		Assert.True(Game.Until(() => User(device, "EquippedCaviar") == "-1,-1,-1"));
	}

	[Fact]
	public void PearlsBuyAnInventorySlotAndTheNextEquipSlots()
	{
		// 70 pearls pay for an inventory slot (5), equip slot 2 (20) and equip slot 3 (40): 70 to
		// 65, then 45, then 5.
		string device = Game.LobbyWith("TotalCash = @c", ("@c", 70));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");
		// Cell 16 is locked, and buying it raises CurrentSlotCount to 17.
		TapCell(16);
		Assert.Equal("[554B7F]슬롯이 잠겨있습니다.\n진주 5개를 소모하여 해제하시겠습니까?[-]", Game.Message());
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(WaitMessage("슬롯을 구매했습니다."));
		Assert.Equal(("65", "17"), (User(device, "TotalCash"), User(device, "CurrentSlotCount")));
		Assert.False(Inven.CurrentCaviarObjectList[16].GetComponent<UICaviarInfo>().bLocked);
		CloseMessage("OnMessageOkClick");
		Game.Tap("InvenGUI", "OnPopupClose");
		Game.Frames(10);

		Game.Tap("StartRankGUI", "OnCaviarSlotClick2");
		Assert.Equal("[554B7F]슬롯이 잠겨있습니다.\n진주 20개를 소모하여 해제하시겠습니까?[-]", Game.Message());
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(WaitMessage("슬롯을 구매했습니다."));
		Assert.Equal(("45", "2"), (User(device, "TotalCash"), User(device, "CaviarSlotCount")));
		// The lock sprite of equip slot 2 is hidden once the slot is bought.
		Assert.False(Game.Script<UISprite>("CaviarLockSprite2").enabled);
		CloseMessage("OnMessageOkClick");

		// Equip slot 3 opens only after slot 2, which is now bought.
		Game.Tap("StartRankGUI", "OnCaviarSlotClick3");
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(Game.Until(() => User(device, "CaviarSlotCount") == "3"));
		Assert.Equal("5", User(device, "TotalCash"));
	}

	[Fact]
	public void ALockedEquipSlotDeclinedIsNotWhereTheInventoryEquips()
	{
		// 30 pearls would pay for equip slot 2, but the prompt is declined. The slot count stays
		// 1, so equipping uses the first position.
		string device = Game.LobbyWith("TotalCash = 30, CaviarSlotID = '0', CaviarID = '8', CaviarLevel = '0'");
		Game.Tap("StartRankGUI", "OnCaviarSlotClick2");
		CloseMessage("OnMessageNoClick");

		Game.Tap("StartMenuGUI", "OnGameInfoClick");
		TapCell(0);
		Game.Tap("InvenGUI", "OnCaviarSelectClick");
		Assert.True(Game.Until(() => User(device, "EquippedCaviar") == "0,-1,-1"));
		Assert.Equal(("30", "1"), (User(device, "TotalCash"), User(device, "CaviarSlotCount")));
	}

	[Fact]
	public void ALockedEquipSlotWithTooFewPearlsIsNotWhereTheInventoryEquips()
	{
		// 5 pearls are below the 20 for equip slot 2, so pressing yes leads to the
		// not-enough-pearls prompt.
		string device = Game.LobbyWith("TotalCash = 5, CaviarSlotID = '0', CaviarID = '8', CaviarLevel = '0'");
		Game.Tap("StartRankGUI", "OnCaviarSlotClick2");
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.Equal("[554B7F]진주가 부족해요. 진주 구매 창으로 이동하실래요?[-]", Game.Message());
		CloseMessage("OnMessageNoClick");

		Game.Tap("StartMenuGUI", "OnGameInfoClick");
		TapCell(0);
		Game.Tap("InvenGUI", "OnCaviarSelectClick");
		Assert.True(Game.Until(() => User(device, "EquippedCaviar") == "0,-1,-1"));
		Assert.Equal(("5", "1"), (User(device, "TotalCash"), User(device, "CaviarSlotCount")));
	}

	[Fact]
	public void AFullInventoryRefusesADrawAndTooFewPearlsBuyNoSlot()
	{
		// With CurrentSlotCount 1, the one caviar fills the inventory. 4 pearls are one short of
		// the 5 an inventory slot costs.
		string device = Game.LobbyWith("TotalGold = @g, TotalCash = @c, CurrentSlotCount = 1, CaviarSlotID = '0', CaviarID = '1', CaviarLevel = '0'", ("@g", 5000), ("@c", 4));

		// The third equip slot opens only after the second.
		Game.Tap("StartRankGUI", "OnCaviarSlotClick3");
		Assert.Null(Game.Message());

		Game.Tap("StartMenuGUI", "OnGameInfoClick");
		Game.Tap("InvenGUI", "OnPurchaseCaviarGold");
		// The gold draw is refused because the inventory is full, and no gold is taken.
		Assert.Equal("[554B7F]슬롯이 부족합니다.[-]", Game.Message());
		CloseMessage("OnMessageOkClick");

		// Cell 1 is beyond the single open slot, so tapping it offers to buy that slot.
		TapCell(1);
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.Equal("[554B7F]진주가 부족해요. 진주 구매 창으로 이동하실래요?[-]", Game.Message());
		// Sixty frames later the row must still hold the starting gold, pearls, slot count and the
		// single caviar.
		Game.Frames(60);
		Assert.Equal(("5000", "4", "1", "0"), (User(device, "TotalGold"), User(device, "TotalCash"), User(device, "CurrentSlotCount"), User(device, "CaviarSlotID")));
	}

	[Fact]
	public void AnEquippedScoreCaviarAndTheScoreBoosterAddTheirPercentsToTheNextRoundsScore()
	{
		// Caviar 8 at level 0: score +3%; the Score Plus booster bought before: +10%. The help page was
		// seen before (the phone's options).
		string device = Game.ToLobby();
		// Seeds the caviar, the equip list and the booster (as the enum's integer) straight into
		// the row.
		Game.Execute("UPDATE AP_UserBaseTableInfo SET CaviarSlotID = '0', CaviarID = '8', CaviarLevel = '0', EquippedCaviar = '0,-1,-1', GameBoosterType = @b WHERE UniqueName = @id",
			("@b", (int)UIItemSelect.BoosterType.ScorePlus), ("@id", device));
		// The options file is written before the lobby is reloaded below, so the help setting is
		// in place when the reload runs.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Compass_APdataScript.xml"), Game.Options.Replace("<HELP>1</HELP>", "<HELP>0</HELP>"));
		Game.ToLobby(device);

		Game.Tap("StartRankGUI", "OnStartClick");
		Game.Frames(30);
		Game.Tap("ItemSelectGUI", "OnGameStartClick");
		Assert.True(Game.Until(() => Game.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame));
		Game.Frames(40);
		// Draws at most three chains, each the first one Game.Chains offers, and stops early if
		// there are none.
		for (int n = 0; n < 3; n++)
		{
			List<int> chain = Game.Chains().FirstOrDefault();
			if (chain == null) { break; }
			Game.Draw(chain);
			Game.Frames(30);
		}
		// Waits up to 4000 frames for the round to end back in the lobby.
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene, 4000));
		Game.Frames(30);

		double raw = Game.Root.CurrentScore;
		Assert.True(raw > 0);
		// The saved total adds the bonus percent, 3% and 10% to the raw score, then truncates. For
		// example, raw 1000 with a 0.05 bonus gives (int)(1000 × 1.18) = 1180.
		Assert.Equal((int)(raw * (1 + Game.Data.CurrentBonusPercent() + 0.03 + 0.1)), int.Parse(User(device, "TotalScore")));
	}
}
