/*
 * Runs the shop page that trades pearls for shells. SetShellBuyPage fills five rows of quantity
 * and price labels from PriceTableScript.HeartDataList. Each buy button stores its row index in
 * nPurchaseItemPos and opens a yes/no confirmation with that row's pearl price and shell amount.
 * PurchaseShellItem then checks TotalCash against the price. It opens the cash-shop prompt when
 * the player is short, and otherwise opens the BuyCoin query popup.
 */
using UnityEngine;

public class UIShellBuy : MonoBehaviour
{

	private MainRoot MainRootScript = null;
	private GameGUIManager GUIManagerScript = null;
	private SqlTableEditor SqlTableScript = null;
	private UIStartRank UIStartRankScript = null;
	private PriceTableScript PriceTableDataScript = null;
	
	private UILabel[] ShellBuyLabel = new UILabel[5];
	private UILabel[] ShellPriceLabel = new UILabel[5];
	
	/// <summary>
	/// Selected row in HeartDataList, from 0 to 4. It must be set by one of the click handlers
	/// before PurchaseMessage or PurchaseShellItem runs.
	/// </summary>
	public int nPurchaseItemPos = -1;
	
	void Start ()
	{
	    GameObject MRManager  = GameObject.Find("MainRoot"); 
		MainRootScript   = MRManager.GetComponent<MainRoot>();
	    SqlTableScript   = MRManager.GetComponent<SqlTableEditor>();
		
		GameObject GUIManager = GameObject.Find("LinePangGUIManager"); 		
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		GameObject URankObject = GameObject.Find("StartRankGUI"); 
		UIStartRankScript = URankObject.GetComponent<UIStartRank>();
		
		GameObject PriceData = GameObject.Find("GameDataManager"); 
		PriceTableDataScript = PriceData.GetComponent<PriceTableScript>();
	}

	/// <summary>
	/// A shortfall is detected by subtraction: with TotalCash 10 and NeedPearl 15, the result is
	/// -5, so the cash-shop prompt opens and the method returns false. This method does not deduct
	/// pearls itself; on success it only opens the BuyCoin query popup and returns true.
	/// </summary>
	public bool PurchaseShellItem()
	{
		if ((MainRootScript.TotalCash - PriceTableDataScript.HeartDataList[nPurchaseItemPos].NeedPearl) < 0)
		{
			GameObject SoundObject = GameObject.Find("GUISound"); 	
	        GUISound   UISound     = SoundObject.GetComponent<GUISound>();
			UISound.InGameBubbleCancelSound();	
			UIMessagePopup.PopupType	PopType;
			int nPrice;
			nPrice = 0;
			PopType = UIMessagePopup.PopupType.MOVE_CASHSHOP;
			GUIManagerScript.OpenMessagePopup(PopType, UIMessagePopup.PopupStyle.POPUP_YESNO, nPrice, 0, "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
			return false;
		}
		else
		{
			GameObject SoundObject = GameObject.Find("GUISound"); 	
	        GUISound   UISound     = SoundObject.GetComponent<GUISound>();
			UISound.UIPurchaseSound();
			if (nPurchaseItemPos>=0)
			{
				GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.BuyCoin);
				return true;
			}
			else
				return false;
		}
	}
	
	/// <summary>
	/// The price and shell amount come from the nPurchaseItemPos field and are passed to the
	/// message popup as its two values.
	/// </summary>
	void PurchaseMessage(int nPos)
	{
		UIMessagePopup.PopupType	PopupTypeVal;
		int nPrice;
		int nReturnValue;
		nPrice = PriceTableDataScript.HeartDataList[nPurchaseItemPos].NeedPearl;
		nReturnValue = PriceTableDataScript.HeartDataList[nPurchaseItemPos].PurchaseHeart;
		PopupTypeVal = UIMessagePopup.PopupType.STARTCOIN_PURCHASE;
		GUIManagerScript.OpenMessagePopup(PopupTypeVal, UIMessagePopup.PopupStyle.POPUP_YESNO, nPrice, nReturnValue, "진주 {0}개를 소모하여 가리비 {1}개로 교환하실래요?");		
	}
	
	/// <summary>
	/// The five handlers differ only in the row index they store: 0 to 4 for buttons 1 to 5.
	/// </summary>
	public void OnShellBuyClick1()
    {     
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		nPurchaseItemPos = 0;
		PurchaseMessage(nPurchaseItemPos);
	}
	
	public void OnShellBuyClick2()
    {      
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		nPurchaseItemPos = 1;
		PurchaseMessage(nPurchaseItemPos);
	}
	
	public void OnShellBuyClick3()
    {       
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		nPurchaseItemPos = 2;
		PurchaseMessage(nPurchaseItemPos);
	}
	
	public void OnShellBuyClick4()
    {     
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		nPurchaseItemPos = 3;
		PurchaseMessage(nPurchaseItemPos);
	}
	
	public void OnShellBuyClick5()
    {      
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		nPurchaseItemPos = 4;
		PurchaseMessage(nPurchaseItemPos);
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Releases the label references that SetShellBuyPage collected.
	/// </summary>
	public void DestroyShellBuyPage()
	{
		for (int i=0; i<5;i++)
		{
			ShellBuyLabel[i] = null;
			ShellPriceLabel[i] = null;
		}
		
	}
	
	/// <summary>
	/// Needs labels named ShellBuyLabel1 to ShellBuyLabel5 and ShellPriceLabel1 to ShellPriceLabel5
	/// in the scene, and at least five HeartDataList entries.
	/// </summary>
	public void SetShellBuyPage()
	{
		for (int i=0;i<5;i++)
		{
			string Name = "ShellBuyLabel"  + (i+1).ToString();
			ShellBuyLabel[i] = GetLabelObjectComponent(Name);
			ShellBuyLabel[i].text = "x " + PriceTableDataScript.HeartDataList[i].PurchaseHeart.ToString();
		
			Name = "ShellPriceLabel"  + (i+1).ToString();
			ShellPriceLabel[i] = GetLabelObjectComponent(Name);
			ShellPriceLabel[i].text = PriceTableDataScript.HeartDataList[i].NeedPearl.ToString();
		}
	}
}
