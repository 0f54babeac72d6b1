/*
 * Lets the player trade pearls for gold in five fixed packages. SetGoldBuyPage fills the five
 * amount and price labels from PriceTableScript.GoldDataList and marks no package as chosen. Each
 * buy button records its package index in nPurchaseItemPos and opens a yes/no popup showing the
 * pearl cost and gold. PurchaseGoldItem then checks the pearl balance and either offers the cash
 * shop or opens the BuyGold query.
 */
using UnityEngine;

public class UIGoldBuy : MonoBehaviour
{
	private void Start()
	{
		GameObject mainRootObject = GameObject.Find("MainRoot");
		this.MainRootScript = mainRootObject.GetComponent<MainRoot>();
		this.SqlTableScript = mainRootObject.GetComponent<SqlTableEditor>();
		this.GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
		this.PriceTableDataScript = GameObject.Find("GameDataManager").GetComponent<PriceTableScript>();
	}

	/// <summary>
	/// Needs nPurchaseItemPos set by a buy button, because the price lookup comes first. If
	/// TotalCash minus the cost is negative, for example 30 pearls against a cost of 50, it plays
	/// the cancel sound, offers the cash shop and returns false; an exact balance is enough.
	/// Otherwise it plays the purchase sound, opens the BuyGold query and returns true.
	/// </summary>
	public bool PurchaseGoldItem()
	{
		if (this.MainRootScript.TotalCash - this.PriceTableDataScript.GoldDataList[this.nPurchaseItemPos].NeedPearl < 0)
		{
			GameObject gameObject = GameObject.Find("GUISound");
			GUISound component = gameObject.GetComponent<GUISound>();
			component.InGameBubbleCancelSound();
			this.GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_CASHSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
			return false;
		}
		GameObject gameObject2 = GameObject.Find("GUISound");
		GUISound component2 = gameObject2.GetComponent<GUISound>();
		component2.UIPurchaseSound();
		if (this.nPurchaseItemPos >= 0)
		{
			this.GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.BuyGold);
			return true;
		}
		return false;
	}

	private void PurchaseMessage(int nPos)
	{
		// The pearl cost and gold amount fill the {0} and {1} slots of the message. Both are read
		// through nPurchaseItemPos, which each caller sets to nPos just before.
		this.GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.GOLD_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, this.PriceTableDataScript.GoldDataList[this.nPurchaseItemPos].NeedPearl, this.PriceTableDataScript.GoldDataList[this.nPurchaseItemPos].PurchaseGold, "진주 {0}개를 소모하여 {1}골드로 교환하실래요?");
	}

	public void OnGoldBuyClick1()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		this.nPurchaseItemPos = 0;
		this.PurchaseMessage(this.nPurchaseItemPos);
	}

	public void OnGoldBuyClick2()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		this.nPurchaseItemPos = 1;
		this.PurchaseMessage(this.nPurchaseItemPos);
	}

	public void OnGoldBuyClick3()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		this.nPurchaseItemPos = 2;
		this.PurchaseMessage(this.nPurchaseItemPos);
	}

	public void OnGoldBuyClick4()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		this.nPurchaseItemPos = 3;
		this.PurchaseMessage(this.nPurchaseItemPos);
	}

	public void OnGoldBuyClick5()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		this.nPurchaseItemPos = 4;
		this.PurchaseMessage(this.nPurchaseItemPos);
	}

	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}

	public void DestroyGoldBuyPage()
	{
		for (int i = 0; i < 5; i++)
		{
			this.GoldBuyLabel[i] = null;
			this.GoldPriceLabel[i] = null;
		}
	}

	/// <summary>
	/// Resets the choice to -1 so no package counts as picked until a button is pressed. Expects at
	/// least five GoldDataList entries and active labels named GoldBuyLabel1 to 5 and
	/// GoldPriceLabel1 to 5.
	/// </summary>
	public void SetGoldBuyPage()
	{
		this.nPurchaseItemPos = -1;
		for (int i = 0; i < 5; i++)
		{
			string objectName = "GoldBuyLabel" + (i + 1).ToString();
			this.GoldBuyLabel[i] = this.GetLabelObjectComponent(objectName);
			string goldText = this.PriceTableDataScript.GoldDataList[i].PurchaseGold.ToString();
			// Inserts commas from the right every three digits, so earlier insert positions stay
			// valid. Example: 1234567 has length 7, so inserting at positions 4 and then 1 gives
			// 1,234,567, and the next step, -2, ends the loop. A three-digit value like 500
			// reaches 0 and gets no comma.
			int commaPos = goldText.Length;
			while (commaPos > 0)
			{
				commaPos -= 3;
				if (commaPos > 0)
				{
					goldText = goldText.Insert(commaPos, ",");
				}
			}
			this.GoldBuyLabel[i].text = "x " + goldText;
			objectName = "GoldPriceLabel" + (i + 1).ToString();
			this.GoldPriceLabel[i] = this.GetLabelObjectComponent(objectName);
			// Pearl prices are shown without separators.
			this.GoldPriceLabel[i].text = this.PriceTableDataScript.GoldDataList[i].NeedPearl.ToString();
		}
	}

	private MainRoot MainRootScript;

	private GameGUIManager GUIManagerScript;

	private SqlTableEditor SqlTableScript;

	private PriceTableScript PriceTableDataScript;

	private UILabel[] GoldBuyLabel = new UILabel[5];

	private UILabel[] GoldPriceLabel = new UILabel[5];

	public int nPurchaseItemPos = -1;
}
