/*
 * Buys the first pearl pack by tapping through the lobby's store screens and stepping 60 frames.
 * Without a payment callback, TotalCash stays 0 in both the row and MainRoot. With
 * ConsumeComplete, both must equal the pack's PurchasePearl.
 */
using System;
using Xunit;

public class StoreTests
{
	static string BuyFirstPearlPack()
	{
		string device = Game.ToLobby();
		Game.Tap("StartMenuGUI", "OnBuyPearlClick");
		Game.Tap("PearlBuyGUI", "OnCashBuyClick1");
		Game.Frames(60);
		return device;
	}

	[Fact]
	public void AnUnpaidPearlPurchaseEndsInTheCancelMessageAndCreditsNothing()
	{
		string device = BuyFirstPearlPack();
		Assert.Contains("결제에 실패하였습니다.", Game.Label("MessagePopupLabel"));
		Assert.Equal(0, Convert.ToInt32(Game.Row("AP_UserBaseTableInfo", device)["TotalCash"]));
		Assert.Equal(0, Game.Root.TotalCash);
	}

	[Fact]
	public void ThePaidCallbackCreditsThePackBought()
	{
		string device = BuyFirstPearlPack();
		// The callback's Sku is PayItemID[0], the same first pack chosen by OnCashBuyClick1.
		Game.Script<Google>("Google").ConsumeComplete("{\"Sku\":\"" + Google.PayItemID[0] + "\"}");
		Game.Frames(10);
		int pearls = Game.Script<PriceTableScript>("GameDataManager").PearlDataList[0].PurchasePearl;
		Assert.Equal(pearls, Convert.ToInt32(Game.Row("AP_UserBaseTableInfo", device)["TotalCash"]));
		Assert.Equal(pearls, Game.Root.TotalCash);
	}
}
