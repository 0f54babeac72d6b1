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
	static UIInven Inven { get { return Game.Script<UIInven>("InvenGUI"); } }
	static CaviarDataScript Caviars { get { return Game.Script<CaviarDataScript>("CaviarDataSettings"); } }

	/// A new device in the lobby, its user row first set as given.
	static string Lobby(string set, params (string, object)[] args)
	{
		string device = Game.ToLobby();
		Game.Execute("UPDATE AP_UserBaseTableInfo SET " + set + " WHERE UniqueName = @id", args.Append(("@id", (object)device)).ToArray());
		Game.ToLobby(device);
		return device;
	}

	static string User(string device, string column) { return Game.Row("AP_UserBaseTableInfo", device)[column].ToString(); }

	/// The open message popup's text, or null (looked up without leaving a placeholder behind).
	static string Message()
	{
		GameObject go = Engine.Objects.FirstOrDefault(g => g.name == "MessagePopupLabel" && g.activeInHierarchy);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	static bool WaitMessage(string text) { return Game.Until(() => Message() == "[554B7F]" + text + "[-]"); }

	/// A tap on the inventory's k-th cell: its NGUI button message.
	static void TapCell(int k)
	{
		Inven.CurrentCaviarObjectList[k].GetComponent<UIButtonMessage>().Send();
		Game.Frames(1);
	}

	static void CloseMessage(string method)
	{
		Game.Tap("MessagePopupGUI", method);
		Game.Frames(10);
	}

	[Fact]
	public void BuyingWithGoldAndWithPearlsAddsTheCaviarAndWritesTheRow()
	{
		string device = Lobby("TotalGold = @g, TotalCash = @c", ("@g", 5000), ("@c", 30));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");

		Game.Tap("InvenGUI", "OnPurchaseCaviarGold");
		Assert.True(Game.Until(() => User(device, "CaviarSlotID") == "0"));
		int first = int.Parse(User(device, "CaviarID"));
		Assert.Contains(Caviars.DicCaviarDataList[first].CaviarRank, new[] { "a", "c" });
		Assert.Equal(("2000", "30", "0", first.ToString()), (User(device, "TotalGold"), User(device, "TotalCash"), User(device, "CaviarLevel"), User(device, "CaviarBookList")));

		Game.Tap("InvenGUI", "OnGachaPopupClose");
		Game.Frames(10);
		Game.Tap("InvenGUI", "OnPurchaseCaviarCash");
		Assert.True(Game.Until(() => User(device, "CaviarSlotID") == "0,1"));
		string[] ids = User(device, "CaviarID").Split(',');
		Assert.Equal(first.ToString(), ids[0]);
		Assert.Contains(Caviars.DicCaviarDataList[int.Parse(ids[1])].CaviarRank, new[] { "b", "a", "s" });
		Assert.Equal(("2000", "10", "0,0"), (User(device, "TotalGold"), User(device, "TotalCash"), User(device, "CaviarLevel")));
		Assert.Equal(ids.Select(int.Parse).Distinct().OrderBy(i => i), User(device, "CaviarBookList").Split(',').Select(int.Parse).OrderBy(i => i));
		Assert.Equal(2, Caviars.CaviarInformationList.Count);
	}

	[Fact]
	public void TooLittleGoldOrPearlsShowsTheGamesMessageAndDrawsNothing()
	{
		string device = Lobby("TotalGold = @g, TotalCash = @c", ("@g", 2999), ("@c", 19));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");

		Game.Tap("InvenGUI", "OnPurchaseCaviarGold");
		Assert.Equal("[554B7F]골드가 부족해요. 골드 구매 창으로 이동하실래요?[-]", Message());
		CloseMessage("OnMessageNoClick");
		Game.Tap("InvenGUI", "OnPurchaseCaviarCash");
		Assert.Equal("[554B7F]진주가 부족해요. 진주 구매 창으로 이동하실래요?[-]", Message());
		CloseMessage("OnMessageNoClick");

		Game.Frames(240);
		Assert.Empty(Caviars.CaviarInformationList);
		Assert.Equal(("2999", "19", ""), (User(device, "TotalGold"), User(device, "TotalCash"), User(device, "CaviarSlotID")));
	}

	[Fact]
	public void UpgradeChargesEachTryAndRaisesTheLevelOnlyWhenItSucceedsUpToTheTop()
	{
		// Caviar 1 at level 3 of 0..4: the last step costs 2000 gold at 30%.
		string device = Lobby("TotalGold = @g, CaviarSlotID = '0', CaviarID = '1', CaviarLevel = '3'", ("@g", 100000));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");
		TapCell(0);

		int gold = 100000;
		bool failed = false;
		for (int i = 0; i < 40 && User(device, "CaviarLevel") == "3"; i++)
		{
			Game.Tap("InvenGUI", "OnCaviarUpgradeClick");
			Assert.Contains("(강화확률 30%)", Message());
			Game.Tap("MessagePopupGUI", "OnMessageYesClick");
			Assert.True(Game.Until(() => Message() != null && Message().EndsWith("했습니다.[-]")));
			gold -= 2000;
			bool success = Message() == "[554B7F]강화에 성공했습니다.[-]";
			failed |= !success;
			Assert.Equal((gold.ToString(), success ? "4" : "3"), (User(device, "TotalGold"), User(device, "CaviarLevel")));
			CloseMessage("OnMessageOkClick");
		}
		Assert.Equal("4", User(device, "CaviarLevel"));
		Assert.Equal("0", Game.Label("CaviarUpgradePriceLabel"));

		Game.Tap("InvenGUI", "OnCaviarUpgradeClick");
		Assert.Equal("[554B7F]더이상 강화하실 수 없습니다.[-]", Message());
		Assert.Equal(gold.ToString(), User(device, "TotalGold"));
	}

	[Fact]
	public void SellingPaysThePriceByLevelAndRemovesItButAnEquippedOneStays()
	{
		// Slot 0: caviar 4, equipped. Slot 3: caviar 7 (price 1500) at level 3.
		string device = Lobby("TotalGold = @g, CaviarSlotID = '0,3', CaviarID = '4,7', CaviarLevel = '0,3', EquippedCaviar = '0,-1,-1'", ("@g", 1000));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");

		TapCell(0);
		Game.Tap("InvenGUI", "OnCaviarSellClick");
		Assert.Equal("[554B7F]장착된 캐비어는 판매하실 수 없습니다.[-]", Message());
		CloseMessage("OnMessageOkClick");

		TapCell(1);
		Game.Tap("InvenGUI", "OnCaviarSellClick");
		Assert.Equal("2400", Game.Label("MessagePopPriceLabel"));
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(WaitMessage("캐비어를 판매했습니다."));
		Assert.Equal(("3400", "0", "4", "0", "0,-1,-1"), (User(device, "TotalGold"), User(device, "CaviarSlotID"), User(device, "CaviarID"), User(device, "CaviarLevel"), User(device, "EquippedCaviar")));
	}

	[Fact]
	public void AnEquipSlotTappedInTheLobbyTakesTheCaviarChosenInTheInventoryAndGivesItBack()
	{
		string device = Lobby("CaviarSlotID = '0', CaviarID = '2', CaviarLevel = '0', CaviarSlotCount = 2");

		Game.Tap("StartRankGUI", "OnCaviarSlotClick2");
		TapCell(0);
		Game.Tap("InvenGUI", "OnCaviarSelectClick");
		Assert.True(Game.Until(() => User(device, "EquippedCaviar") == "-1,0,-1"));
		Game.Tap("InvenGUI", "OnPopupClose");
		Game.Frames(10);

		Game.Tap("StartRankGUI", "OnCaviarSlotClick2");
		Assert.True(Game.Until(() => User(device, "EquippedCaviar") == "-1,-1,-1"));
	}

	[Fact]
	public void PearlsBuyAnInventorySlotAndTheNextEquipSlots()
	{
		string device = Lobby("TotalCash = @c", ("@c", 70));
		Game.Tap("StartMenuGUI", "OnGameInfoClick");
		TapCell(16);
		Assert.Equal("[554B7F]슬롯이 잠겨있습니다.\n진주 5개를 소모하여 해제하시겠습니까?[-]", Message());
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(WaitMessage("슬롯을 구매했습니다."));
		Assert.Equal(("65", "17"), (User(device, "TotalCash"), User(device, "CurrentSlotCount")));
		Assert.False(Inven.CurrentCaviarObjectList[16].GetComponent<UICaviarInfo>().bLocked);
		CloseMessage("OnMessageOkClick");
		Game.Tap("InvenGUI", "OnPopupClose");
		Game.Frames(10);

		Game.Tap("StartRankGUI", "OnCaviarSlotClick2");
		Assert.Equal("[554B7F]슬롯이 잠겨있습니다.\n진주 20개를 소모하여 해제하시겠습니까?[-]", Message());
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(WaitMessage("슬롯을 구매했습니다."));
		Assert.Equal(("45", "2"), (User(device, "TotalCash"), User(device, "CaviarSlotCount")));
		Assert.False(Game.Script<UISprite>("CaviarLockSprite2").enabled);
		CloseMessage("OnMessageOkClick");

		Game.Tap("StartRankGUI", "OnCaviarSlotClick3");
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.True(Game.Until(() => User(device, "CaviarSlotCount") == "3"));
		Assert.Equal("5", User(device, "TotalCash"));
	}

	[Fact]
	public void AFullInventoryRefusesADrawAndTooFewPearlsBuyNoSlot()
	{
		string device = Lobby("TotalGold = @g, TotalCash = @c, CurrentSlotCount = 1, CaviarSlotID = '0', CaviarID = '1', CaviarLevel = '0'", ("@g", 5000), ("@c", 4));

		// The third equip slot opens only after the second.
		Game.Tap("StartRankGUI", "OnCaviarSlotClick3");
		Assert.Null(Message());

		Game.Tap("StartMenuGUI", "OnGameInfoClick");
		Game.Tap("InvenGUI", "OnPurchaseCaviarGold");
		Assert.Equal("[554B7F]슬롯이 부족합니다.[-]", Message());
		CloseMessage("OnMessageOkClick");

		TapCell(1);
		Game.Tap("MessagePopupGUI", "OnMessageYesClick");
		Assert.Equal("[554B7F]진주가 부족해요. 진주 구매 창으로 이동하실래요?[-]", Message());
		Game.Frames(60);
		Assert.Equal(("5000", "4", "1", "0"), (User(device, "TotalGold"), User(device, "TotalCash"), User(device, "CurrentSlotCount"), User(device, "CaviarSlotID")));
	}

	// The round: links of three like tiles, by board position (7 rows a column, 96 px apart).
	static PuzzleManager Puzzle { get { return Game.Script<PuzzleManager>("PuzzleManager"); } }
	static Vector3 Cell(int id) { return new Vector3(120 + 96 * (id / 7), 928 - 96 * (id % 7), 0); }
	static IEnumerable<int> Near(int id)
	{
		for (int dc = -1; dc <= 1; dc++) for (int dr = -1; dr <= 1; dr++)
		{
			int c = id / 7 + dc, r = id % 7 + dr;
			if ((dc != 0 || dr != 0) && c >= 0 && c < 6 && r >= 0 && r < 7) { yield return c * 7 + r; }
		}
	}
	static int[] FindChain()
	{
		for (int a = 0; a < 42; a++)
		{
			int k = Puzzle.GetPuzzleID2Position(a);
			if (k < 0 || k > 5) { continue; }
			foreach (int b in Near(a).Where(b => Puzzle.GetPuzzleID2Position(b) == k))
			{
				foreach (int c in Near(b).Where(c => c != a && Puzzle.GetPuzzleID2Position(c) == k)) { return new[] { a, b, c }; }
			}
		}
		return null;
	}

	[Fact]
	public void AnEquippedScoreCaviarAddsItsPercentToTheNextRoundsScore()
	{
		// Caviar 8 at level 0: score +3%. The help page was seen before (the phone's options).
		string device = Game.ToLobby();
		Game.Execute("UPDATE AP_UserBaseTableInfo SET CaviarSlotID = '0', CaviarID = '8', CaviarLevel = '0', EquippedCaviar = '0,-1,-1' WHERE UniqueName = @id", ("@id", device));
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Compass_APdataScript.xml"), Game.Options.Replace("<HELP>1</HELP>", "<HELP>0</HELP>"));
		Game.ToLobby(device);

		Game.Tap("StartRankGUI", "OnStartClick");
		Game.Frames(30);
		Game.Tap("ItemSelectGUI", "OnGameStartClick");
		Assert.True(Game.Until(() => Game.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame));
		Game.Frames(40);
		for (int n = 0; n < 3; n++)
		{
			int[] chain = FindChain();
			if (chain == null) { break; }
			Input.Press(Cell(chain[0])); Game.Frames(1);
			Input.Move(Cell(chain[1])); Game.Frames(1);
			Input.Move(Cell(chain[2])); Game.Frames(1);
			Input.Release(); Game.Frames(30);
		}
		Assert.True(Game.Until(() => Game.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene, 4000));
		Game.Frames(30);

		double raw = Game.Root.CurrentScore;
		Assert.True(raw > 0);
		Assert.Equal((int)(raw * (1 + Game.Data.CurrentBonusPercent() + 0.03)), int.Parse(User(device, "TotalScore")));
	}
}
