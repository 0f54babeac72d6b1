/*
 * Runs the pearl shop page. SetPearlBuyPage fills five quantity labels and five price labels from
 * PriceTableScript.PearlDataList. Each of the five buy buttons passes its matching
 * Google.PayItemID entry to GameGUIManager.PurchaseCashQuery. Start caches the GUI manager, the
 * price table and the FenretoMobilePlatform component, and fills Pearl_pID with five product ID
 * strings.
 */
using UnityEngine;

public class UIPearlBuy : MonoBehaviour {
	
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private PriceTableScript	 PriceTableDataScript;
	
	private FenretoMobilePlatform fenretoPlatform;
	
	/// <summary>
	/// Slot i holds the widgets for scene objects PearlBuyLabel(i+1) and PearlPriceLabel(i+1);
	/// DestroyPearlBuyPage nulls all five slots.
	/// </summary>
	private UILabel[] 	PearlBuyLabel 	= new UILabel[5];
	private UILabel[] 	PearlPriceLabel = new UILabel[5];
	
	public string[] Pearl_pID = new string[5];
	
	// Use this for initialization
	void Start () 
	{
		//GUImanager 가져오기...
		GameObject GUIManager = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		GameObject DataManager = GameObject.Find("GameDataManager");
		PriceTableDataScript = DataManager.GetComponent<PriceTableScript>();
		
		GameObject Fenreto = GameObject.Find("FenretoMobilePlatform");
		fenretoPlatform = Fenreto.GetComponent<FenretoMobilePlatform>();

		Pearl_pID[0] = "com.example.aquadefense.pid0001";
		Pearl_pID[1] = "com.example.aquadefense.pid0002";
		Pearl_pID[2] = "com.example.aquadefense.pid0003";
		Pearl_pID[3] = "com.example.aquadefense.pid0004";
		Pearl_pID[4] = "com.example.aquadefense.pid0005";
	}
	
	public void SetPurchaseitem(string PurchaseID)
	{
	}

	/// <summary>
	/// Buttons 1 to 5 map to PayItemID indices 0 to 4, and each plays the click sound before
	/// starting the purchase query.
	/// </summary>
	public void OnCashBuyClick1()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		GUIManagerScript.PurchaseCashQuery(Google.PayItemID[0]);
	}
	
	public void OnCashBuyClick2()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		GUIManagerScript.PurchaseCashQuery(Google.PayItemID[1]);
	}
	
	public void OnCashBuyClick3()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		GUIManagerScript.PurchaseCashQuery(Google.PayItemID[2]);
	}
	
	public void OnCashBuyClick4()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		GUIManagerScript.PurchaseCashQuery(Google.PayItemID[3]);
	}
	
	public void OnCashBuyClick5()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		GUIManagerScript.PurchaseCashQuery(Google.PayItemID[4]);
	}
	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		// Throws when no active object with that name exists, because Find returns null.
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}

	public void DestroyPearlBuyPage()
	{
		for(int i=0; i<5; i++){
			PearlBuyLabel[i] = null;
			PearlPriceLabel[i] = null;
		}
	}

	/// <summary>
	/// Needs at least five entries in PearlDataList and active labels named PearlBuyLabel1..5 and
	/// PearlPriceLabel1..5; e.g. i = 0 writes "x " plus entry 0's PurchasePearl into PearlBuyLabel1
	/// and its PearlPrice into PearlPriceLabel1.
	/// </summary>
	public void SetPearlBuyPage()
	{
		for(int i=0; i<5; i++){
			string objName = "PearlBuyLabel" + (i+1).ToString();
			PearlBuyLabel[i] = GetLabelObjectComponent(objName);
			PearlBuyLabel[i].text = "x " + PriceTableDataScript.PearlDataList[i].PurchasePearl.ToString();

			objName = "PearlPriceLabel" + (i+1).ToString();
			PearlPriceLabel[i] = GetLabelObjectComponent(objName);
			PearlPriceLabel[i].text = PriceTableDataScript.PearlDataList[i].PearlPrice.ToString();
		}
	}
}
