/*
 * Drives the popup where the player picks, buys and levels up one of five sea creatures, indexed 0
 * to 4 across every per-slot array. SetWhalePopupPage opens it: it binds the scene objects, then
 * SetWhaleInfo fills prices, effect text and level unlocks, and SetWhaleSelect redraws ownership
 * and the highlight. Tap handlers record the tapped slot in PrevSelectedWhaleState and either
 * commit it to SelectedWhaleState or open a yes/no message popup, and PurchaseWhaleState later
 * checks the balance for that same slot. Closing writes SelectedWhaleState back to the data
 * manager and shrinks the popup, and DestroyWhalePopupPage drops the bound references.
 */
using UnityEngine;
using System;

public class UIWhale : MonoBehaviour {
	private MainRoot			MainRootScript;
	private GameDataManager		DataManagerScript;
	private GameGUIManager		GUIManagerScript;
	private SqlTableEditor		SqlTableScript;
	private PuzzleManager		PuzzleManagerScript;
	private UIStartRank			UIStartRankScript;
	
	// Whale Popup
	private GameObject WhalePopCollider  			= null;
    private GameObject WhalePopupObject				= null;						//WhalePopupObject
	private GameObject WhaleCloseObject				= null;						//CloseObject
	/// <summary>
	/// Each per-slot array is filled by SetWhalePopupPage from scene objects whose names end in the
	/// slot index plus one, so index 0 binds to the objects named with 1.
	/// </summary>
	private GameObject[] WhaleObject			    = new GameObject[5];		//[5]Object
	private GameObject[] WhaleSelectObject	        = new GameObject[5];		//[5]SelectObject
	private GameObject[] WhaleLevelObject	        = new GameObject[5];		//[5]LevelObject
	private GameObject[] WhaleChallengeObject	    = new GameObject[5];		//[5]ChallengeObject
	
	private UILabel[] WhalePriceLabel            	= new UILabel[5];			//NeedGold
	private UILabel[] LevelInfoLabel            	= new UILabel[5];			//LevelInfo			
	private UISprite[] WhaleCharSprite	            = new UISprite[5];			//[5] Whale Image
	private UISprite[] PearlSprite					= new UISprite[5];			//Pearl Or Gold
	private UISprite[] WhaleSelectSprite            = new UISprite[5];			//[5] Selected Button Icon
	private UISprite[] WhaleTextSprite              = new UISprite[5];			//[5] Selected Text Sprite
	private UISprite[] LevelPlusSprite              = new UISprite[5];			//[5] LevelPlus Button
	private UISprite[] LevelGaugeSprite             = new UISprite[5];			//[5] LevelGauge Sprite
	
	/// <summary>
	/// SetWhaleInfo sets an entry to true once the player's level unlocks that slot, and nothing in
	/// this class clears it, so an unlock persists across popup openings. SetWhaleSelect reads it
	/// to show an unowned slot with a starting gauge instead of the challenge panel.
	/// </summary>
	private bool[] bChallenge						= new bool[5];				//Challenge Mode
	
    /// <summary>
    /// SelectedWhaleState is the committed choice, written back to the data manager on close.
    /// PrevSelectedWhaleState is the slot last tapped, which purchase and level-up confirmation act
    /// on. Both start at -1, and SetWhalePopupPage overwrites them from the saved state.
    /// </summary>
    public int SelectedWhaleState    			    = -1;
	public int PrevSelectedWhaleState    			= -1;
	
	private bool isCalculating			   			= false;
	
	
	// Use this for initialization
	void Start () {
		// Looks up its collaborators by fixed scene object names. If any of these objects is
		// absent, GetComponent is called on null and Start throws, leaving the later handlers
		// without their references.
		GameObject MainRootObj = GameObject.Find("MainRoot");	
  		MainRootScript = MainRootObj.GetComponent<MainRoot>();
		SqlTableScript = MainRootObj.GetComponent<SqlTableEditor>();
		
		GameObject GUIManagerObj = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUIManagerObj.GetComponent<GameGUIManager>();
		
		GameObject DataManagerObj = GameObject.Find("GameDataManager");
		DataManagerScript = DataManagerObj.GetComponent<GameDataManager>();
		
		GameObject PuzzleManagerObj = GameObject.Find("PuzzleManager");
		PuzzleManagerScript = PuzzleManagerObj.GetComponent<PuzzleManager>();
		
		GameObject UIStartRankObj = GameObject.Find("StartRankGUI");
		UIStartRankScript = UIStartRankObj.GetComponent<UIStartRank>();
	}
        
    public void OnWhaleClosePress()
    {
		// Press squashes the close button to 0.6 by 0.8 in 0.15 seconds and release bounces it
		// back to full size in 0.3 seconds, so a press without a release leaves the button
		// squashed.
		TweenScale.Begin(WhaleCloseObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f)).method = UITweener.Method.EaseOut;
	}
	
	public void OnWhaleCloseRelease()
    {
		TweenScale.Begin(WhaleCloseObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f)).method = UITweener.Method.BounceIn;
	}
	
	public void OnWhaleCloseClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		// Colliders are turned off first so no further taps reach the popup while it shrinks;
		// SetWhalePopupPage re-enables the close button's collider on the next opening.
		WhalePopCollider.collider.enabled	= false;
		WhaleCloseObject.collider.enabled	= false;
		
		// The choice is saved only here, so selections made in the popup reach the data manager
		// only when it is closed this way.
		DataManagerScript.CurrentWhaleState = SelectedWhaleState;
		
       	// Shrinks the popup to zero in x and y. When the tween ends it calls OnDestroyWhalePopup
       	// on this object by name, so renaming that method breaks the close.
       	TweenScale ts = TweenScale.Begin(WhalePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		ts.method 			= UITweener.Method.EaseOut;
		ts.eventReceiver 	= gameObject;
		ts.callWhenFinished = "OnDestroyWhalePopup";
	}
	
	/// <summary>
	/// Slot 0 picker; OnWhaleSelect2 to 4 repeat it for slots 1 to 3. An owned slot, level above
	/// zero, is committed at once through SetWhaleSelect, while an unowned one opens a yes/no
	/// WHALE_PURCHASE popup asking to buy it by name.
	/// </summary>
	public void OnWhaleSelect1()
	{	
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		PrevSelectedWhaleState = 0;
					
		if (DataManagerScript.CurrentWhaleLevel[PrevSelectedWhaleState] > 0) {
			SetWhaleSelect();
		} else {
			string strWhaleName 	= DataManagerScript.GetWhaleName(PrevSelectedWhaleState);
			int	nWhaleBuyType  		= DataManagerScript.GetWhaleStateBuyType(PrevSelectedWhaleState);
			int nWhaleNeedGold 		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
			string	strWhaleMessage = strWhaleName + "를 구입하실래요?";
			
			// The price goes in the third argument when the buy type is 1 and in the fourth
			// otherwise; PurchaseWhaleState compares type 1 with cash and type 0 with gold.
			if (nWhaleBuyType == 1) {
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, nWhaleNeedGold, 0, strWhaleMessage);
			} else {
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, nWhaleNeedGold, strWhaleMessage);
			}
		}
	}
	
	public void OnWhaleSelect2()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		PrevSelectedWhaleState = 1;
					
		if (DataManagerScript.CurrentWhaleLevel[PrevSelectedWhaleState] > 0) {
			SetWhaleSelect();
		} else {
			string strWhaleName 	= DataManagerScript.GetWhaleName(PrevSelectedWhaleState);
			int	nWhaleBuyType  		= DataManagerScript.GetWhaleStateBuyType(PrevSelectedWhaleState);
			int nWhaleNeedGold 		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
			string	strWhaleMessage = strWhaleName + "를 구입하실래요?";
			
			if (nWhaleBuyType == 1) {
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, nWhaleNeedGold, 0, strWhaleMessage);
			} else {
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, nWhaleNeedGold, strWhaleMessage);
			}
		}
	}
	
	public void OnWhaleSelect3()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		PrevSelectedWhaleState = 2;
					
		if (DataManagerScript.CurrentWhaleLevel[PrevSelectedWhaleState] > 0) {
			SetWhaleSelect();
		} else {
			string strWhaleName 	= DataManagerScript.GetWhaleName(PrevSelectedWhaleState);
			int	nWhaleBuyType  		= DataManagerScript.GetWhaleStateBuyType(PrevSelectedWhaleState);
			int nWhaleNeedGold 		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
			string	strWhaleMessage = strWhaleName + "를 구입하실래요?";
			
			if (nWhaleBuyType == 1) {
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, nWhaleNeedGold, 0, strWhaleMessage);
			} else {
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, nWhaleNeedGold, strWhaleMessage);
			}
		}
	}
	
	public void OnWhaleSelect4()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		PrevSelectedWhaleState = 3;
					
		if (DataManagerScript.CurrentWhaleLevel[PrevSelectedWhaleState] > 0) {
			SetWhaleSelect();
		} else {
			string strWhaleName 	= DataManagerScript.GetWhaleName(PrevSelectedWhaleState);
			int	nWhaleBuyType  		= DataManagerScript.GetWhaleStateBuyType(PrevSelectedWhaleState);
			int nWhaleNeedGold 		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
			string	strWhaleMessage = strWhaleName + "를 구입하실래요?";
			
			if (nWhaleBuyType == 1) {
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, nWhaleNeedGold, 0, strWhaleMessage);
			} else {
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, nWhaleNeedGold, strWhaleMessage);
			}
		}
	}
		
	/// <summary>
	/// Level-up prompt for slot 0; OnWhaleClick2 to 4 follow it with their own effect lookups.
	/// Nothing opens when the slot is not owned, and the price is always passed as the fourth
	/// argument.
	/// </summary>
	public void OnWhaleClick1()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		PrevSelectedWhaleState = 0;
				
		int nWhaleNeedGold 		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
		
		
		if (DataManagerScript.CurrentWhaleLevel[PrevSelectedWhaleState] > 0)
		{
			string strWhaleMessage = string.Format("고래를 레벨업 하실래요?");
			// The effect is scaled by 100 for display, so a value of 0.25 shows as 25, next to the
			// value the following level would give.
			float fNowDamage  = DataManagerScript.GetWhale() * 100f;
			float fNextDamage = DataManagerScript.GetNextWhale() * 100f;
			
			strWhaleMessage += string.Format("\n피버시 [009600]{0}[-]피해 -> [009600]{1}[-]피해", fNowDamage, fNextDamage);
			
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, nWhaleNeedGold, strWhaleMessage);			
		}
	}
	
	public void OnWhaleClick2()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		PrevSelectedWhaleState = 1;
		
		int nWhaleNeedGold 		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
		
		if (DataManagerScript.CurrentWhaleLevel[PrevSelectedWhaleState] > 0)
		{
			string strWhaleMessage = string.Format("범고래를 레벨업 하실래요?");
			float fNowDamage  = DataManagerScript.GetKillerWhale() * 100f;
			float fNextDamage = DataManagerScript.GetNextKillerWhale() * 100f;
			
			strWhaleMessage += string.Format("\n피버시 [009600]{0}[-]피해 -> [009600]{1}[-]피해", fNowDamage, fNextDamage);
			
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, nWhaleNeedGold, strWhaleMessage);			
		}
	}
	
	public void OnWhaleClick3()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		PrevSelectedWhaleState = 2;
		
		int nWhaleNeedGold 		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
		
		
		if (DataManagerScript.CurrentWhaleLevel[PrevSelectedWhaleState] > 0)
		{
			string strWhaleMessage = string.Format("상어를 레벨업 하실래요?");
			// Shark and manta-ray effects are shown as returned, in seconds and percent, without
			// the x100 scaling used for the two whales.
			float fNowSecond  = DataManagerScript.GetShark();
			float fNextSecond = DataManagerScript.GetNextShark();
			
			strWhaleMessage += string.Format("\n피버시 [009600]{0}[-]초 -> [009600]{1}[-]초 정지", fNowSecond, fNextSecond);
			
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, nWhaleNeedGold, strWhaleMessage);			
		}
	}
	
	
	public void OnWhaleClick4()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		PrevSelectedWhaleState = 3;
		
		int nWhaleNeedGold 		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
		
		if (DataManagerScript.CurrentWhaleLevel[PrevSelectedWhaleState] > 0)
		{
			string strWhaleMessage = string.Format("가오리를 레벨업 하실래요?");
			float fNowPercent  = DataManagerScript.GetMantaRay();
			float fNextPercent = DataManagerScript.GetNextMantaRay();
			
			strWhaleMessage += string.Format("\n피버시 [009600]{0}[-]% -> [009600]{1}[-]% 느려짐", fNowPercent, fNextPercent);
			
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.WHALE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, nWhaleNeedGold, strWhaleMessage);			
		}
	}

	public void OnWhaleClick5()
	{
	}
	
	/// <summary>
	/// Checks the balance for PrevSelectedWhaleState: buy type 1 is compared with TotalCash and
	/// type 0 with TotalGold, and a shortfall opens a shop popup and returns false. With 300 gold
	/// and a price of 500, 300 - 500 is -200, so it fails. Any other outcome, including a buy type
	/// other than 0 or 1, commits the slot, plays the purchase sound and returns true; no balance
	/// is changed here.
	/// </summary>
	public bool	PurchaseWhaleState()
	{
		int	nWhaleBuyType  		= DataManagerScript.GetWhaleStateBuyType(PrevSelectedWhaleState);
		int nWhaleNeedGold		= DataManagerScript.GetWhaleStateNeedGold(PrevSelectedWhaleState);
		
		if (nWhaleBuyType == 1 && (MainRootScript.TotalCash-nWhaleNeedGold)<0) 
		{
			GameObject SoundObj = GameObject.Find("GUISound");	
			GUISound SoundScript = SoundObj.GetComponent<GUISound>();
			SoundScript.InGameBubbleCancelSound();
						
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_CASHSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "진주가 부족해요. 골드 구매 창으로 이동하실래요?");
			
			return false;
		} else if (nWhaleBuyType == 0 && (MainRootScript.TotalGold-nWhaleNeedGold)<0) {
			GameObject SoundObj = GameObject.Find("GUISound");	
			GUISound SoundScript = SoundObj.GetComponent<GUISound>();
			SoundScript.InGameBubbleCancelSound();	
			
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족해요. 골드 구매 창으로 이동하실래요?");
			
			return false;
		} else {	
			SelectedWhaleState = PrevSelectedWhaleState;
			
			GameObject SoundObj = GameObject.Find("GUISound");	
			GUISound SoundScript = SoundObj.GetComponent<GUISound>();
			SoundScript.UIPurchaseSound();
			
			// The upgrade query popup opens only for a real slot; with -1 still in place it is
			// skipped, but true is still returned.
			if (SelectedWhaleState >=0)
			{
				GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.UpgradeWhale);
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// Fills slots 0 to 3 with effect text and price, showing MAX when the price is zero or less.
	/// Between slots it applies the level unlocks: level 30 or more unlocks slot 1, 40 slot 2, 50
	/// slot 3, and above 120 slot 4.
	/// </summary>
	public void SetWhaleInfo()
	{
		float damage 		= DataManagerScript.GetWhale();
		int nWhaleNeedGold	= DataManagerScript.GetWhaleStateNeedGold(0);
		string strUpgradeInfo = string.Format("피버시 [24558C]{0}[-]피해", damage);
		LevelInfoLabel[0].text = strUpgradeInfo;
		
		if (nWhaleNeedGold > 0) {
			WhalePriceLabel[0].text = nWhaleNeedGold.ToString();
		} else {
			WhalePriceLabel[0].text = "MAX"; 
		}
		
		if (MainRootScript.CurrentLevel >= 30) {
			// SetChangeWhaleBuyType runs before the icon loop below reads GetWhaleStateBuyType, so
			// whatever it changes is already visible to that loop.
			DataManagerScript.SetChangeWhaleBuyType(1);
			bChallenge[1] = true;
		}
		
		damage 				= DataManagerScript.GetKillerWhale();
		nWhaleNeedGold		= DataManagerScript.GetWhaleStateNeedGold(1);
		strUpgradeInfo = string.Format("피버시 [24558C]{0}[-]데미지", damage);
		LevelInfoLabel[1].text = strUpgradeInfo;
		
		if (nWhaleNeedGold > 0) {
			WhalePriceLabel[1].text = nWhaleNeedGold.ToString();
		} else {
			WhalePriceLabel[1].text = "MAX"; 
		}
		
		if (MainRootScript.CurrentLevel >= 40) {
			DataManagerScript.SetChangeWhaleBuyType(2);
			bChallenge[2] = true;
		}
		
		damage 				= DataManagerScript.GetShark();
		nWhaleNeedGold		= DataManagerScript.GetWhaleStateNeedGold(2);
		strUpgradeInfo = string.Format("피버시 [24558C]{0}[-]초 정지", damage);
		LevelInfoLabel[2].text = strUpgradeInfo;
		
		if (nWhaleNeedGold > 0) {
			WhalePriceLabel[2].text = nWhaleNeedGold.ToString();
		} else {
			WhalePriceLabel[2].text = "MAX"; 
		}
		
		if (MainRootScript.CurrentLevel >= 50) {
			DataManagerScript.SetChangeWhaleBuyType(3);
			bChallenge[3] = true;
		}
		
		damage 				= DataManagerScript.GetMantaRay();
		nWhaleNeedGold		= DataManagerScript.GetWhaleStateNeedGold(3);
		strUpgradeInfo = string.Format("피버시 [24558C]{0}[-]% 느려짐", damage);
		LevelInfoLabel[3].text = strUpgradeInfo;
		
		if (nWhaleNeedGold > 0) {
			WhalePriceLabel[3].text = nWhaleNeedGold.ToString();
		} else {
			WhalePriceLabel[3].text = "MAX"; 
		}
		
		if (MainRootScript.CurrentLevel > 120) {
			DataManagerScript.SetChangeWhaleBuyType(4);
			bChallenge[4] = true;
		}
		
		damage 				= DataManagerScript.GetWhale();
		nWhaleNeedGold		= DataManagerScript.GetWhaleStateNeedGold(4);
		strUpgradeInfo = string.Format("[24558C]Comming Soon[-]");
		
		if (nWhaleNeedGold > 0) {
			WhalePriceLabel[4].text = nWhaleNeedGold.ToString();
		} else {
			WhalePriceLabel[4].text = "MAX"; 
		}
		
		// For each slot, finds the child named PearlSprite and sets it to the gold icon for buy
		// type 0 or the pearl icon for type 1, leaving it unchanged for other types.
		// MakePixelPerfect resets the sprite to its native size, so the half scale must be set
		// after it.
		for (int i=0; i<5; i++) {
			for (int j=0; j<WhaleObject[i].transform.GetChildCount(); j++) {
				var child = WhaleObject[i].transform.GetChild(j);
				
				var buytype = DataManagerScript.GetWhaleStateBuyType(i);
		
				if			(buytype == 0) {
					if (child.gameObject.name == "PearlSprite") {
						UISprite GoldBgSprite = child.gameObject.GetComponent<UISprite>();
						GoldBgSprite.spriteName = "main_popup_gold";
						GoldBgSprite.MakePixelPerfect();		
						GoldBgSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
					}
				} else if	(buytype == 1) {
					if (child.gameObject.name == "PearlSprite") {
						UISprite PearlBgSprite = child.gameObject.GetComponent<UISprite>();
						PearlBgSprite.spriteName = "buy_pearl";
						PearlBgSprite.MakePixelPerfect();
						PearlBgSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Commits PrevSelectedWhaleState and redraws all five slots. Owned slots show the level panel
	/// with a gauge of level over 6, so level 3 fills 0.5, and from level 6 on the level-up button
	/// is dimmed to 0.4 and unclickable. Unowned slots have the button disabled and show either a
	/// one-sixth gauge, if unlocked through bChallenge, or the challenge panel.
	/// </summary>
	public void SetWhaleSelect()
	{
		SelectedWhaleState = PrevSelectedWhaleState;
		
		for (int i=0; i<5; i++)
		{
			if(DataManagerScript.CurrentWhaleLevel[i] > 0) {	
				WhaleChallengeObject[i].SetActive(false);
				WhaleLevelObject[i].SetActive(true);
				LevelPlusSprite[i].alpha = 1.0f;
				LevelPlusSprite[i].collider.enabled = true;
				LevelGaugeSprite[i].fillAmount = (float)DataManagerScript.CurrentWhaleLevel[i] / 6.0f;
				
				if (DataManagerScript.CurrentWhaleLevel[i] >= 6) {
					LevelPlusSprite[i].alpha = 0.4f;
					LevelPlusSprite[i].collider.enabled = false;
				}
				
				// Only the committed slot gets the check text and selected button. The others get
				// the select text, scaled to 1.3 after MakePixelPerfect so the resize does not
				// undo it.
				if (i == SelectedWhaleState) {
					WhaleTextSprite[i].spriteName = "popup_check";
					WhaleTextSprite[i].MakePixelPerfect();
					WhaleSelectSprite[i].spriteName = "petshop_selected_button";
					WhaleSelectSprite[i].MakePixelPerfect();
				} else {
					WhaleTextSprite[i].spriteName = "select_text";
					WhaleTextSprite[i].MakePixelPerfect();
					WhaleTextSprite[i].transform.localScale = Vector3.one * 1.3f;
					WhaleSelectSprite[i].spriteName = "petshop_select_button";
					WhaleSelectSprite[i].MakePixelPerfect();
				}
			} else {
				LevelPlusSprite[i].alpha = 0.4f;
				LevelPlusSprite[i].collider.enabled = false;
				
				if		(bChallenge[i]) {
					WhaleChallengeObject[i].SetActive(false);
					WhaleLevelObject[i].SetActive(true);
					LevelGaugeSprite[i].fillAmount = 0.16666667f;
				} else {
					WhaleChallengeObject[i].SetActive(true);
					WhaleLevelObject[i].SetActive(false);	
					WhaleTextSprite[4].enabled = false;
				}
			}
		}
	}

		
	/// <summary>
	/// Tween callback set in OnWhaleCloseClick; hands the teardown to the GUI manager.
	/// </summary>
	public void OnDestroyWhalePopup() {
		GUIManagerScript.OnDestroyWhalePopup();
	}
	
	/// <summary>
	/// Both helpers look up a scene object by exact name and return its component; a missing object
	/// makes them throw.
	/// </summary>
	UISprite GetSpriteObjectComponent(string ObjectName) {
		return GameObject.Find(ObjectName).GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName) {
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Drops the references bound by SetWhalePopupPage so none are used after the popup goes.
	/// WhaleCharSprite is not cleared, so SetWhaleIcon can still read it.
	/// </summary>
	public void DestroyWhalePopupPage()
	{
			WhalePopCollider			= null;
			WhalePopupObject			= null;
			WhaleCloseObject			= null;
		for (int i=0; i<5; i++) {
			WhaleObject[i]				= null;
			WhaleSelectObject[i]		= null;
			WhaleLevelObject[i]			= null;
			WhaleChallengeObject[i]		= null;
			WhalePriceLabel[i]			= null;
			LevelInfoLabel[i]			= null;			
			WhaleTextSprite[i]			= null;
			WhaleSelectSprite[i]		= null;
			LevelPlusSprite[i]			= null;
			LevelGaugeSprite[i]			= null;
		}
	}
    
	/// <summary>
	/// Copies the committed slot's character sprite to the start screen icon. SelectedWhaleState
	/// must be 0 to 4, and SetWhalePopupPage must have run at least once, or the array lookup
	/// fails.
	/// </summary>
	public void SetWhaleIcon() {
		UIStartRankScript.WhaleIconSprite.spriteName = WhaleCharSprite[SelectedWhaleState].spriteName;
		UIStartRankScript.WhaleIconSprite.MakePixelPerfect();
	}
	
    /// <summary>
    /// Entry point for opening the popup: loads the saved choice into both state fields, binds the
    /// popup objects and per-slot components, and grows the popup to full size. It then runs
    /// SetWhaleInfo before SetWhaleSelect, since the latter reads the bChallenge flags the former
    /// sets.
    /// </summary>
    public void SetWhalePopupPage()
    {
		SelectedWhaleState = DataManagerScript.CurrentWhaleState;
		PrevSelectedWhaleState = SelectedWhaleState;
		
		WhalePopCollider	 		= GameObject.Find("WhalePopCollider");
		WhalePopupObject			= GameObject.Find("WhalePopupObject");
		WhaleCloseObject			= GameObject.Find("WhaleCloseObject");
		
		// Re-enabled because OnWhaleCloseClick turns it off during the previous close.
		WhaleCloseObject.collider.enabled 	= true;
		WhaleCloseObject.SetActive(true);

        TweenScale ts = TweenScale.Begin(WhalePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
		ts.method = UITweener.Method.EaseOut;
		
		for (int i=0; i<5; i++)
		{
			// 1. GameObject
			string strTempObjectName = "WhaleObject" + (i+1).ToString();
			WhaleObject[i]				= GameObject.Find(strTempObjectName);
		
			strTempObjectName = "WhaleSelectObject" + (i+1).ToString();
			WhaleSelectObject[i]		= GameObject.Find(strTempObjectName);
			
			strTempObjectName = "WhaleLevelObject" + (i+1).ToString();
			WhaleLevelObject[i]			= GameObject.Find(strTempObjectName);
			
			strTempObjectName = "WhaleChallengeObject" + (i+1).ToString();
			WhaleChallengeObject[i]		= GameObject.Find(strTempObjectName);
	
			// 2. Label
			string strTempLabelName = "WhalePriceLabel" + (i+1).ToString();
			WhalePriceLabel[i]			= GetLabelObjectComponent(strTempLabelName);
			
			strTempLabelName = "LevelInfoLabel" + (i+1).ToString();
			LevelInfoLabel[i]			= GetLabelObjectComponent(strTempLabelName);
			
			
			// 3. Sprite
			string strTempSpriteName = "WhaleCharSprite" + (i+1).ToString();
			WhaleCharSprite[i]			= GetSpriteObjectComponent(strTempSpriteName);
		
			strTempSpriteName = "WhaleTextSprite" + (i+1).ToString();
			WhaleTextSprite[i]			= GetSpriteObjectComponent(strTempSpriteName);
			
			strTempSpriteName = "WhaleSelectSprite" + (i+1).ToString();
			WhaleSelectSprite[i]		= GetSpriteObjectComponent(strTempSpriteName);
			
			strTempSpriteName = "LevelPlusSprite" + (i+1).ToString();
			LevelPlusSprite[i]			= GetSpriteObjectComponent(strTempSpriteName);
			
			strTempSpriteName = "LevelGaugeSprite" + (i+1).ToString();
			LevelGaugeSprite[i]			= GetSpriteObjectComponent(strTempSpriteName);
		}
 
		SetWhaleInfo();
		SetWhaleSelect();
	}
}
