/*
 * Controls an upgrade popup listing seven upgrades. Each upgrade has an info, price and level
 * label plus a text sprite, found by 1-based object names in SetUpgradePopupPage and filled by
 * SetUpgradeInfo from GameDataManager values. Clicking an upgrade stores its index in
 * SelectedUpgradeState and, if the upgrade still has a price, opens a yes/no purchase message
 * through GameGUIManager. PurchaseUpgradeState later checks gold against that same index and
 * passes the upgrade on to a query popup. Closing shrinks the popup to zero scale; when that tween
 * ends, GameGUIManager destroys the popup and UIStartRank starts its gift-point step. Start must
 * run before any handler, and SetUpgradePopupPage before any click handler.
 */
using UnityEngine;

public class UIUpgrade : MonoBehaviour
{
    private MainRoot                MainRootScript;
    private GameDataManager         DataManagerScript;
    private GameGUIManager          GUIManagerScript;
    private SqlTableEditor          SqlTableScript;
    private PuzzleManager           PuzzleManagerScript;
    private UIStartRank             UIStartRankScript;
	
    private GameObject              UpgradePopCollider;
    private GameObject              UpgradePopupObject;
    private GameObject              UpgradeMessagePopNoObject;
	
	/// <summary>
	/// Seven slots: index i matches upgrade state i and object names ending in i + 1.
	/// </summary>
	private GameObject[]            UpgradeObject = new GameObject[7];
	private UILabel[]				UpgradeInfoLabel = new UILabel[7];
	private UILabel[]				UpgradePriceLabel = new UILabel[7];
	private UILabel[]				UpgradeLevelLabel = new UILabel[7];
	private UISprite[]				UpgradeTextSprite = new UISprite[7];
	
    /// <summary>
    /// Index 0 to 6 of the last clicked upgrade; SetUpgradePopupPage resets it to -1, meaning none.
    /// </summary>
    public int                      SelectedUpgradeState = -1;
    private bool                    isCalculating;
	
	private int						nUpgradePage;
	
	void Start ()
    {
		GameObject MainRoot = GameObject.Find ("MainRoot");
        MainRootScript = MainRoot.GetComponent<MainRoot> ();
        SqlTableScript = MainRoot.GetComponent<SqlTableEditor> ();
		
        GameObject LineManager = GameObject.Find ("LinePangGUIManager");
        GUIManagerScript = LineManager.GetComponent<GameGUIManager> ();
        
		GameObject DataManager = GameObject.Find ("GameDataManager");
        DataManagerScript = DataManager.GetComponent<GameDataManager> ();
        
		GameObject PuzzleManager = GameObject.Find ("PuzzleManager");
		PuzzleManagerScript = PuzzleManager.GetComponent<PuzzleManager> ();
        
		GameObject StartRankGUIObject = GameObject.Find ("StartRankGUI");
        UIStartRankScript = StartRankGUIObject.GetComponent<UIStartRank> ();
		
		nUpgradePage = 0;
    }
    
    public void OnMessageUpgradeNoPress ()
    {
		// Shrinks the No button to 0.6 x 0.8 while pressed; the release handler restores scale 1
		// with a bounce.
		TweenScale Tween = TweenScale.Begin (UpgradeMessagePopNoObject, 0.15f, new Vector3 (0.6f, 0.8f, 1f));
		Tween.method = UITweener.Method.EaseOut;
    }
    
    public void OnMessageUpgradeNoRelease ()
    {        
		TweenScale Tween = TweenScale.Begin (UpgradeMessagePopNoObject, 0.3f, new Vector3 (1f, 1f, 1f));
		Tween.method = UITweener.Method.BounceIn;
    }
    
    public void OnMessageUpgradeNoClick ()
    {
		GameObject.Find ("GUISound").GetComponent<GUISound> ().InGameBubbleCancelSound ();
		
		// Both colliders are disabled before the shrink, so the popup cannot be clicked again
		// while it closes.
		UpgradePopCollider.collider.enabled = false;
		UpgradeMessagePopNoObject.collider.enabled = false;
		
		// OnDestroyUpgradePopup is called by name when this 0.15 s tween ends.
		TweenScale Tween = TweenScale.Begin (UpgradePopupObject, 0.15f, new Vector3 (0f, 0f, 1f));
		Tween.method = UITweener.Method.EaseOut;
		Tween.eventReceiver = this.transform.gameObject;
		Tween.callWhenFinished = "OnDestroyUpgradePopup";
    }
    
    public void OnUpgradeClick1 ()
    {
        SelectedUpgradeState = 0;
        
        int UpgradeNeedGold = DataManagerScript.GetUpgradeStateNeedGold (SelectedUpgradeState);
        // A price of zero or less is what SetUpgradeInfo shows as MAX, so no popup opens;
        // SelectedUpgradeState is still updated. The other OnUpgradeClick handlers repeat this
        // pattern with state N - 1 and their own message.
        if (UpgradeNeedGold > 0) {
            string tempMessage = string.Format ("가리비 충전시간 감소를 {0}골드 소모하여 파워업 하실래요?", UpgradeNeedGold);
            GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.UPGRADE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, tempMessage);
        }
    }
    
    public void OnUpgradeClick2 ()
    {
        SelectedUpgradeState = 1;
        
        int UpgradeNeedGold = DataManagerScript.GetUpgradeStateNeedGold (SelectedUpgradeState);
        if (UpgradeNeedGold > 0) {
            string tempMessage = string.Format ("게임 제한시간을 {0}골드 소모하여 파워업 하실래요?", UpgradeNeedGold);
            GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.UPGRADE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, tempMessage);
        }
    }
    
    public void OnUpgradeClick3 ()
    {
        SelectedUpgradeState = 2;

        int UpgradeNeedGold = DataManagerScript.GetUpgradeStateNeedGold (SelectedUpgradeState);
        if (UpgradeNeedGold > 0) {
            string tempMessage = string.Format ("10링크를 만드는 생성확률을 {0}골드 소모하여 파워업 하실래요?", UpgradeNeedGold);
            GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.UPGRADE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, tempMessage);
        }
    }
    
    public void OnUpgradeClick4 () 
    {
        SelectedUpgradeState = 3;

        int UpgradeNeedGold = DataManagerScript.GetUpgradeStateNeedGold (SelectedUpgradeState);
        if (UpgradeNeedGold > 0) {
            string tempMessage = string.Format ("콤보 지속 시간을 {0}골드 소모하여 파워업 하실래요?", UpgradeNeedGold);
            GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.UPGRADE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, tempMessage);
        }
    }
    
    public void OnUpgradeClick5 ()
    {
        SelectedUpgradeState = 4;

        int UpgradeNeedGold = DataManagerScript.GetUpgradeStateNeedGold (SelectedUpgradeState);
        if (UpgradeNeedGold > 0) {
            string tempMessage = string.Format ("피버 지속 시간을 {0}골드 소모하여 파워업 하실래요?", UpgradeNeedGold);
            GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.UPGRADE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, tempMessage);
        }
    }
    
    public void OnUpgradeClick6 ()
    {
        SelectedUpgradeState = 5;

        int UpgradeNeedGold = DataManagerScript.GetUpgradeStateNeedGold (SelectedUpgradeState);
        if (UpgradeNeedGold > 0) {
            string tempMessage = string.Format ("골드 획득량을 {0}골드 소모하여 파워업 하실래요?", UpgradeNeedGold);
            GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.UPGRADE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, tempMessage);
        }
    }
    
    public void OnUpgradeClick7 ()
    {
        SelectedUpgradeState = 6;
        
        int UpgradeNeedGold = DataManagerScript.GetUpgradeStateNeedGold (SelectedUpgradeState);
        if (UpgradeNeedGold > 0) {
            string tempMessage = string.Format ("라스트세이브 획득점수를 {0}골드 소모하여 파워업 하실래요?", UpgradeNeedGold);
            GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.UPGRADE_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, tempMessage);
        }
    }
    
    public bool PurchaseUpgradeState ()
    {
        // Re-reads the price for the stored index, so the purchase always concerns the most
        // recently clicked upgrade.
        int GoldNeed = DataManagerScript.GetUpgradeStateNeedGold (SelectedUpgradeState);
        // Example: 500 gold against a 700 price gives -200, so the gold-shop prompt opens and
        // false is returned. With exactly 700 gold the difference is 0, which is not below zero,
        // and the purchase continues.
        if (MainRootScript.TotalGold - GoldNeed < 0) {
            
            GameObject AudioObject = GameObject.Find ("GUISound");
            GUISound GUISoundScript = AudioObject.GetComponent<GUISound> ();
            GUISoundScript.InGameBubbleCancelSound ();
        
            GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족해요. 골드 구매 창으로 이동하실래요?");
            return false;
        }

        // Gold Sound
        GameObject GoldAudioObject = GameObject.Find ("GUISound");
        GUISound GoldSoundScript = GoldAudioObject.GetComponent<GUISound> ();
        GoldSoundScript.UIPurchaseSound ();

        // With -1 no query popup opens; any clicked index opens the UpgradeCharac query popup.
        if (SelectedUpgradeState >= 0) {
            GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.UpgradeCharac);
        }
        
        // States 1 and 2 also call their PuzzleManager setters at once, after the query popup is
        // opened.
        if (SelectedUpgradeState == 1) {
            PuzzleManagerScript.SetShellCreateChance();
        }

        if (SelectedUpgradeState == 2) {
            PuzzleManagerScript.SetManyLinkChance();
        }

        return true;
    }
    
    public void SetUpgradeInfo ()
	{
		// Each of the seven blocks below fills slot i in the same way. The current effect value
		// goes into the info text inside NGUI color markup, the level comes from
		// CurrentUpgradeLevel[i], and a non-positive price switches the sprite to max and the
		// price label to MAX.
		float fValue = DataManagerScript.GetDecreaseChargeSec ();
		int iNeedGold = DataManagerScript.GetUpgradeStateNeedGold (0);
		string OutInfo = string.Format ("ช่วยลดเวลาการเพิ่มเปลือกหอย \n(ปัจุบัน [009600]{0}[-]Sec ลดลง)", fValue);
		UpgradeInfoLabel[0].text = OutInfo;
		UpgradeLevelLabel[0].text = DataManagerScript.CurrentUpgradeLevel[0].ToString ();
		if (iNeedGold > 0) {
			UpgradePriceLabel[0].text = iNeedGold.ToString ();
		} else {
			// Nothing in this class sets the sprite back, so a slot shown as max keeps that look
			// for as long as these references live.
			UpgradeTextSprite[0].spriteName = "max";
			UpgradeTextSprite[0].MakePixelPerfect ();
			UpgradePriceLabel[0].text = "MAX";
		}
		
		fValue = DataManagerScript.GetTimeIncrease ();
		iNeedGold = DataManagerScript.GetUpgradeStateNeedGold (1);
		OutInfo = string.Format ("ช่วยเพิ่มเวลาในการเล่น \n(ปัจุบัน [009600]{0}[-]초 เพิ่มขึ้น)", fValue);
		UpgradeInfoLabel[1].text = OutInfo;
		UpgradeLevelLabel[1].text = DataManagerScript.CurrentUpgradeLevel[1].ToString ();
		if (iNeedGold > 0) {
			UpgradePriceLabel[1].text = iNeedGold.ToString ();
		} else {
			UpgradeTextSprite[1].spriteName = "max";
			UpgradeTextSprite[1].MakePixelPerfect ();
			UpgradePriceLabel[1].text = "MAX";
		}		
		
		fValue = DataManagerScript.GetManyRinkRate ();
		iNeedGold = DataManagerScript.GetUpgradeStateNeedGold (2);
		OutInfo = string.Format ("เมื่อเริ่มเกม จะช่วยเพิ่มโอกาส ในการช่วยเหลือ เพื่อนชาวสัตว์น้ำ ได้มากขึ้น \n(ปัจุบัน [009600]{0}%[-] 생성)", fValue);
		UpgradeInfoLabel[2].text = OutInfo;
		UpgradeLevelLabel[2].text = DataManagerScript.CurrentUpgradeLevel[2].ToString ();
		if (iNeedGold > 0) {
			UpgradePriceLabel[2].text = iNeedGold.ToString ();
		} else {
			UpgradeTextSprite[2].spriteName = "max";
			UpgradeTextSprite[2].MakePixelPerfect ();
			UpgradePriceLabel[2].text = "MAX";
		}

		fValue = DataManagerScript.GetAddComboTimeSec ();
		iNeedGold = DataManagerScript.GetUpgradeStateNeedGold (3);
		OutInfo = string.Format ("ช่วยเพิ่มระยะเวลา Combo \n(ปัจุบัน [009600]{0}[-]초 เพิ่มขึ้น)", fValue);
		UpgradeInfoLabel[3].text = OutInfo;
		UpgradeLevelLabel[3].text = DataManagerScript.CurrentUpgradeLevel[3].ToString ();
		if (iNeedGold > 0) {
			UpgradePriceLabel[3].text = iNeedGold.ToString ();
		} else {
			UpgradeTextSprite[3].spriteName = "max";
			UpgradeTextSprite[3].MakePixelPerfect ();
			UpgradePriceLabel[3].text = "MAX";
		}
		
		fValue = DataManagerScript.GetAddFeverTimeSec ();
		iNeedGold = DataManagerScript.GetUpgradeStateNeedGold (4);
		OutInfo = string.Format ("ช่วยเพิ่มระยะเวลา Fever \n(ปัจุบัน [009600]{0}[-]초 เพิ่มขึ้น)", fValue);
		UpgradeInfoLabel[4].text = OutInfo;
		UpgradeLevelLabel[4].text = DataManagerScript.CurrentUpgradeLevel[4].ToString ();
		if (iNeedGold > 0) {
			UpgradePriceLabel[4].text = iNeedGold.ToString ();
		} else {
			UpgradeTextSprite[4].spriteName = "max";
			UpgradeTextSprite[4].MakePixelPerfect ();
			UpgradePriceLabel[4].text = "MAX";
		}
		
		fValue = DataManagerScript.GetGoldIncreaseRate ();
		iNeedGold = DataManagerScript.GetUpgradeStateNeedGold (5);
		OutInfo = string.Format ("ช่วยเพิ่มปริมาณ Gold ที่ได้รับ \n(ปัจุบัน [009600]{0}%[-] เพิ่มขึ้น)", fValue);
		UpgradeInfoLabel[5].text = OutInfo;
		UpgradeLevelLabel[5].text = DataManagerScript.CurrentUpgradeLevel[5].ToString ();
		if (iNeedGold > 0) {
			UpgradePriceLabel[5].text = iNeedGold.ToString ();
		} else {
			UpgradeTextSprite[5].spriteName = "max";
			UpgradeTextSprite[5].MakePixelPerfect ();
			UpgradePriceLabel[5].text = "MAX";
		}	

		fValue = DataManagerScript.GetLastPangIncreaseRate ();
		iNeedGold = DataManagerScript.GetUpgradeStateNeedGold (6);
		OutInfo = string.Format ("ช่วยเพิ่มคะแนนที่ได้รับจาก 'Last Save' \n(ปัจุบัน [009600]{0}%[-] เพิ่มขึ้น)", fValue);
		UpgradeInfoLabel[6].text = OutInfo;
		UpgradeLevelLabel[6].text = DataManagerScript.CurrentUpgradeLevel[6].ToString ();
		if (iNeedGold > 0) {
			UpgradePriceLabel[6].text = iNeedGold.ToString ();
		} else {
			UpgradeTextSprite[6].spriteName = "max";
			UpgradeTextSprite[6].MakePixelPerfect ();
			UpgradePriceLabel[6].text = "MAX";
		}
	}
	
	public void OnDestroyUpgradePopup ()
	{
		// The GUI manager destroys the popup first, then the rank screen's gift-point step starts.
		GUIManagerScript.OnDestroyUpgradePopup ();
		UIStartRankScript.StartGiftPoint ();
	}
	
	private UISprite GetSpriteObjectComponent (string ObjectName)
	{
		return GameObject.Find (ObjectName).GetComponent <UISprite> ();
	}
	
	private UILabel GetLabelObjectComponent (string ObjectName)
	{
		return GameObject.Find (ObjectName).GetComponent <UILabel> ();
	}
    
    public void DestroyUpgradePopupPage ()
    {
		// Clears every cached reference so the next SetUpgradePopupPage finds the objects again;
		// SelectedUpgradeState is left unchanged.
		UpgradePopCollider = null;
		UpgradePopupObject = null;
		UpgradeMessagePopNoObject = null;
		
        for (int i = 0; i < 7; i++) {
			UpgradeObject[i] = null;
			UpgradeTextSprite[i] = null;
			UpgradeInfoLabel[i] = null;
			UpgradePriceLabel[i] = null;
			UpgradeLevelLabel[i] = null;
        }
    }
    
	
    public void SetUpgradePopupPage ()
    {
		SelectedUpgradeState = -1;
	
		UpgradePopCollider = GameObject.Find ("UpgradePopCollider");		
		
		UpgradePopupObject = GameObject.Find ("UpgradePopupObject");
		UpgradeMessagePopNoObject = GameObject.Find ("UpgradeMessagePopNoObject");
		// Re-enabled because the No-click handler disables this collider when closing.
		UpgradeMessagePopNoObject.collider.enabled = true;
		UpgradeMessagePopNoObject.SetActive (true);
		
		// Grows the popup to full scale in 0.15 s; closing reverses this to zero scale.
		TweenScale Tween = TweenScale.Begin (UpgradePopupObject, 0.15f, new Vector3 (1f, 1f, 1f));
		Tween.method = UITweener.Method.EaseOut;
		
        for (int i = 0; i < 7; i++) {
			// For example, i = 0 finds UpgradeObject1, UpgradeInfoLabel1 and so on. If a name is
			// missing, Find returns null and the GetComponent call on it throws.
			string ObjectName = "UpgradeObject" + (i + 1).ToString ();
			UpgradeObject[i] = GameObject.Find (ObjectName);	
						
			ObjectName = "UpgradeInfoLabel" + (i + 1).ToString ();
			UpgradeInfoLabel[i] = GetLabelObjectComponent (ObjectName);
			
			ObjectName = "UpgradePriceLabel" + (i + 1).ToString ();
			UpgradePriceLabel[i] = GetLabelObjectComponent (ObjectName);
						
			ObjectName = "UpgradeLevelLabel" + (i + 1).ToString ();
			UpgradeLevelLabel[i] = GetLabelObjectComponent (ObjectName);
	
			ObjectName = "UpgradeTextSprite" + (i + 1).ToString ();
			UpgradeTextSprite[i] = GetSpriteObjectComponent (ObjectName);	
        }
        
        // Runs only after all seven slots are filled, because SetUpgradeInfo writes to every slot.
        SetUpgradeInfo ();
    }
    
}
