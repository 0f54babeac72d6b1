using UnityEngine;

/// <summary>
/// Item and booster selection before a round, shown inside the start rank screen. Up to three
/// items go into GameItemSlot; an item is free while its ItemCount lasts, otherwise it costs
/// ItemPrice in gold (in pearls when Cash is set). The price is taken when the game starts;
/// ThreadedStartGameQuery then uses up the free items and gives gift points for the paid ones.
/// </summary>
public class UIItemSelect : MonoBehaviour {
	
	// The order of ItemDataList (GameItemDataSettings.ItemList); the names are the sprite names.
	public enum ItemType
	{
		item_hint = 0,
		item_time,
		item_blue,
		item_fever,
		item_lineup,
		item_score,
		item_whistle,
	}
	
	// Saved as an int in GameDataManager.GameBoosterType; 0 is no booster.
	public enum BoosterType
	{
		None = 0,
		TimePlus,
		LinkPlus,
		FeverStart,
		LineupStart,
		HintStart,
		DoubleScoreStart,
		Bomb,
		Whistle,
		ScorePlus,
		ExpPlus,
		GoldPlus,
	}
	
	/// <summary>
	/// One booster the draw can give: its name and text, the free item it brings (-1 none, else
	/// an ItemDataList index) and its weight in the draw.
	/// </summary>
	[System.Serializable]
	public class BoosterData
	{
		public BoosterType Booster;
		public string BoosterName;
		public string BoosterInfo;
		public int AddItem = -1;
		public int BoosterProb;
	}
	
	MainRoot MainRootScript;
	GameGUIManager GUIManagerScript;
	GameDataManager DataManagerScript;
	GameItemDataSettings ItemDataScript;
	UIStartRank UIStartRankScript;
	UIConnect UIConnectScript;
	
	[HideInInspector] public int[] GameItemSlot = new int[3] { -1, -1, -1 };
	[HideInInspector] public BoosterType GameBoosterType = BoosterType.None;
	[HideInInspector] public int BoosterAddItem = -1;
	[HideInInspector] public string strLabel = string.Empty;
	
	// Gold for one booster draw, and the UIConnect.BoosterRate it is bought at (gift points 10 / rate).
	public int BoosterPrice;
	public int BoosterRate = 1;
	public BoosterData[] BoosterDataList;
	
	GameObject ItemSelectPopupObject;
	UISprite[] ItemSprite = new UISprite[7];
	UISprite[] ItemCheckSprite = new UISprite[7];
	UILabel[] ItemCountLabel = new UILabel[7];
	UILabel[] ItemPriceLabel = new UILabel[7];
	UISprite[] ItemSlotSprite = new UISprite[3];
	UISprite BoosterSprite;
	UILabel BoosterLabel;
	UILabel BoosterInfoLabel;
	UILabel BoosterPriceLabel;
	
	void Start () {
		GameObject Mainroot_Object = GameObject.Find ("MainRoot");
		MainRootScript = Mainroot_Object.GetComponent<MainRoot> (); 	
		
		GameObject GUI_Object = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUI_Object.GetComponent<GameGUIManager>();      
		
		GameObject DataManager_Object = GameObject.Find("GameDataManager");
		DataManagerScript = DataManager_Object.GetComponent<GameDataManager>();      
		
		GameObject ItemData_Object = GameObject.Find("ItemDataSettings");
		ItemDataScript = ItemData_Object.GetComponent<GameItemDataSettings>();      
		
		GameObject StartRank_Object = GameObject.Find("StartRankGUI");
		UIStartRankScript = StartRank_Object.GetComponent<UIStartRank>();      
		
		GameObject Connect_Object = GameObject.Find("ConnectGUI");
		UIConnectScript = Connect_Object.GetComponent<UIConnect>();      
	}
	
	//---------------------------------------------------------------------
	// Items. The seven buttons pass their ItemDataList index.
	//---------------------------------------------------------------------
	public void OnItemClick1(){ SelectItem(0); }
	public void OnItemClick2(){ SelectItem(1); }
	public void OnItemClick3(){ SelectItem(2); }
	public void OnItemClick4(){ SelectItem(3); }
	public void OnItemClick5(){ SelectItem(4); }
	public void OnItemClick6(){ SelectItem(5); }
	public void OnItemClick7(){ SelectItem(6); }
	
	// A filled slot is emptied by pressing it.
	public void OnItemSlotClick1(){ ReleaseItemSlot(0); }
	public void OnItemSlotClick2(){ ReleaseItemSlot(1); }
	public void OnItemSlotClick3(){ ReleaseItemSlot(2); }
	
	/// <summary>
	/// An item already chosen is taken back out; otherwise it goes into the first empty slot, if
	/// the gold (or pearls) for all the paid items chosen still suffices.
	/// </summary>
	void SelectItem(int nItem){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIItemSelectSound();  
		
		for(int i = 0; i < 3; i++){
			if(GameItemSlot[i] == nItem){
				ReleaseItemSlot(i);
				return;
			}
		}
		
		int nSlot = -1;
		for(int i = 0; i < 3; i++){
			if(GameItemSlot[i] == -1){
				nSlot = i;
				break;
			}
		}
		if(nSlot == -1){
			return;
		}
		
		GameItemSlot[nSlot] = nItem;
		if(!CheckItemPrice()){
			GameItemSlot[nSlot] = -1;
			return;
		}
		
		SetItemSlot();
	}
	
	void ReleaseItemSlot(int nSlot){
		GameItemSlot[nSlot] = -1;
		SetItemSlot();
	}
	
	int GetItemGold(){
		int nGold = 0;
		for(int i = 0; i < 3; i++){
			if(GameItemSlot[i] != -1){
				ItemData Data = ItemDataScript.ItemDataList[GameItemSlot[i]];
				if(Data.ItemCount <= 0 && !Data.Cash){
					nGold += Data.ItemPrice;
				}
			}
		}
		return nGold;
	}
	
	int GetItemCash(){
		int nCash = 0;
		for(int i = 0; i < 3; i++){
			if(GameItemSlot[i] != -1){
				ItemData Data = ItemDataScript.ItemDataList[GameItemSlot[i]];
				if(Data.ItemCount <= 0 && Data.Cash){
					nCash += Data.ItemPrice;
				}
			}
		}
		return nCash;
	}
	
	/// <summary>
	/// False, with the shop message, when the chosen paid items cost more than the player has.
	/// </summary>
	bool CheckItemPrice(){
		if(GetItemGold() > MainRootScript.TotalGold){
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족해요. 골드 구매 창으로 이동하실래요?");
			return false;
		}
		if(GetItemCash() > MainRootScript.TotalCash){
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_CASHSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
			return false;
		}
		return true;
	}
	
	void SetItemSlot(){
		for(int i = 0; i < 3; i++){
			if(ItemSlotSprite[i] == null){
				continue;
			}
			if(GameItemSlot[i] != -1){
				ItemSlotSprite[i].enabled = true;
				ItemSlotSprite[i].spriteName = ItemDataScript.ItemDataList[GameItemSlot[i]].ItemType.ToString();
				ItemSlotSprite[i].MakePixelPerfect();
			} else {
				ItemSlotSprite[i].enabled = false;
			}
		}
		
		for(int i = 0; i < ItemDataScript.ItemDataList.Length && i < 7; i++){
			if(ItemCheckSprite[i] == null){
				continue;
			}
			ItemCheckSprite[i].enabled = false;
			for(int j = 0; j < 3; j++){
				if(GameItemSlot[j] == i){
					ItemCheckSprite[i].enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Shows an item's free count, or its price once none are left.
	/// </summary>
	public void SetItemCount2(int nItem){
		if(ItemCountLabel[nItem] == null){
			return;
		}
		
		ItemData Data = ItemDataScript.ItemDataList[nItem];
		if(Data.ItemCount > 0){
			ItemCountLabel[nItem].enabled = true;
			ItemCountLabel[nItem].text = Data.ItemCount.ToString();
			ItemPriceLabel[nItem].enabled = false;
		} else {
			ItemCountLabel[nItem].enabled = false;
			ItemPriceLabel[nItem].enabled = true;
			ItemPriceLabel[nItem].text = Data.ItemPrice.ToString();
		}
	}
	
	//---------------------------------------------------------------------
	// Booster: a draw for gold. Step 1 asks (PopupType.BOOSTER), step 2 (its Yes) buys it.
	//---------------------------------------------------------------------
	public void OnBoosterClick(){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		// One booster at a time; it is used up by the next game.
		if(GameBoosterType != BoosterType.None){
			return;
		}
		SetBoosterBuy(1);
	}
	
	public void SetBoosterBuy(int nStep){
		if(MainRootScript.TotalGold < BoosterPrice){
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족해요. 골드 구매 창으로 이동하실래요?");
			return;
		}
		
		if(nStep == 1){
			string strMessage = string.Format("{0}골드로 부스터를 구매하시겠어요?", BoosterPrice);
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.BOOSTER, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, BoosterPrice, strMessage);
		} else if(nStep == 2){
			BoosterData Data = GetRandomBooster();
			
			MainRootScript.TotalGold -= BoosterPrice;
			GameBoosterType = Data.Booster;
			DataManagerScript.GameBoosterType = (int)GameBoosterType;
			BoosterAddItem = Data.AddItem;
			strLabel = Data.BoosterName;
			
			UIConnectScript.BoosterRate = BoosterRate;
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.Booster);
		}
	}
	
	/// <summary>
	/// Weighted pick over BoosterDataList by BoosterProb; a roll in [0, total) picks the entry
	/// whose running sum first passes it.
	/// </summary>
	BoosterData GetRandomBooster(){
		int nTotalProb = 0;
		for(int i = 0; i < BoosterDataList.Length; i++){
			nTotalProb += BoosterDataList[i].BoosterProb;
		}
		
		int nRandom = UnityEngine.Random.Range(0, nTotalProb);
		for(int i = 0; i < BoosterDataList.Length; i++){
			if(nRandom < BoosterDataList[i].BoosterProb){
				return BoosterDataList[i];
			}
			nRandom -= BoosterDataList[i].BoosterProb;
		}
		return BoosterDataList[BoosterDataList.Length - 1];
	}
	
	BoosterData GetBoosterData(BoosterType enBooster){
		for(int i = 0; i < BoosterDataList.Length; i++){
			if(BoosterDataList[i].Booster == enBooster){
				return BoosterDataList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// The booster panel: the booster held for the next game, or the price of a draw.
	/// </summary>
	public void BoosetInfo(){
		if(BoosterLabel == null){
			return;
		}
		
		BoosterData Data = GetBoosterData(GameBoosterType);
		if(Data != null){
			strLabel = Data.BoosterName;
			BoosterSprite.spriteName = "booster_effec03";
			BoosterLabel.text = Data.BoosterName;
			BoosterInfoLabel.text = Data.BoosterInfo;
			BoosterPriceLabel.enabled = false;
		} else {
			strLabel = string.Empty;
			BoosterSprite.spriteName = "booster_effec01";
			BoosterLabel.text = string.Empty;
			BoosterInfoLabel.text = string.Empty;
			BoosterPriceLabel.enabled = true;
			BoosterPriceLabel.text = BoosterPrice.ToString();
		}
		BoosterSprite.MakePixelPerfect();
	}
	
	//---------------------------------------------------------------------
	// Start: one shell (none while a free pass runs), and the gold/pearls of the paid items.
	//---------------------------------------------------------------------
	public void OnGameStartClick(){
		if(UIStartRankScript.enStartFalg == UIStartRank.StartFlag.GameStart){
			return;
		}
		
		bool bFreepass = DataManagerScript.LeftTodayFreepass || DataManagerScript.LeftWeekFreepass;
		if(!bFreepass && MainRootScript.TotalHeart <= 0){
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_STARTCOINSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "가리비가 부족해요. 가리비 구매 창으로 이동하실래요?");
			return;
		}
		if(!CheckItemPrice()){
			return;
		}
		
		MainRootScript.TotalGold -= GetItemGold();
		MainRootScript.TotalCash -= GetItemCash();
		
		if(!bFreepass){
			// The refill clock starts when the count drops below full.
			if(MainRootScript.TotalHeart >= 5 || MainRootScript.strLeftHeartTime.Length <= 2){
				MainRootScript.strLeftHeartTime = MainRootScript.CurrentDateTime.ToBinary().ToString();
			}
			MainRootScript.TotalHeart--;
			if(MainRootScript.TotalHeart >= 5){
				MainRootScript.strLeftHeartTime = "0";
			}
		}
		MainRootScript.strStartGameTime = MainRootScript.CurrentDateTime.ToBinary().ToString();
		UIStartRankScript.SetHeartSprite();
		
		UIStartRankScript.enStartFalg = UIStartRank.StartFlag.GameStart;
		UIStartRankScript.SetStartSpriteEnable(false);
		GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.StartGame);
	}
	
	public void OnItemSelectCloseClick(){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		
		TweenScale EventObject = TweenScale.Begin (ItemSelectPopupObject, 0.15f, new Vector3(0, 0, 1.0f)); 
		EventObject.method = UITweener.Method.EaseIn;
		EventObject.eventReceiver = gameObject;
		EventObject.callWhenFinished = "OnDestroyItemSelectPopup";
	}
	
	public void OnDestroyItemSelectPopup(){
		DestroyItemSelectPage();
	}
	
	//---------------------------------------------------------------------
	// Page.
	//---------------------------------------------------------------------
	UISprite GetSpriteObjectComponent(string ObjectName){
		GameObject NoticeObject = GameObject.Find(ObjectName);
		return NoticeObject.GetComponent<UISprite>();   
	}
	
	UILabel GetLabelObjectComponent(string ObjectName){
		GameObject NoticeObject = GameObject.Find(ObjectName);
		return NoticeObject.GetComponent<UILabel>();   
	}
	
	/// <summary>
	/// Closes the popup (scaled away, as its close button leaves it) and drops the page references.
	/// GameItemSlot and GameBoosterType stay as they are: the game and its result screen read them
	/// after the page is gone.
	/// </summary>
	public void DestroyItemSelectPage(){
		if(ItemSelectPopupObject != null){
			ItemSelectPopupObject.transform.localScale = new Vector3(0, 0, 1.0f);
		}
		ItemSelectPopupObject = null;
		for(int i = 0; i < 7; i++){
			ItemSprite[i] = null;
			ItemCheckSprite[i] = null;
			ItemCountLabel[i] = null;
			ItemPriceLabel[i] = null;
		}
		for(int i = 0; i < 3; i++){
			ItemSlotSprite[i] = null;
		}
		BoosterSprite = null;
		BoosterLabel = null;
		BoosterInfoLabel = null;
		BoosterPriceLabel = null;
	}
	
	/// <summary>
	/// Called by the start rank screen when its start button is first pressed. The slots start
	/// empty and the booster is the one saved on the server (GameDataManager.GameBoosterType), so
	/// a booster bought earlier and not yet used is kept.
	/// </summary>
	public void SetItemSelectPage(){
		for(int i = 0; i < 3; i++){
			GameItemSlot[i] = -1;
		}
		GameBoosterType = (BoosterType)DataManagerScript.GameBoosterType;
		BoosterAddItem = -1;
		
		ItemSelectPopupObject = GameObject.Find("ItemSelectPopupObject");
		TweenScale EventObject = TweenScale.Begin (ItemSelectPopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f)); 
		EventObject.method = UITweener.Method.EaseOut;
		
		for(int i = 0; i < ItemDataScript.ItemDataList.Length && i < 7; i++){
			ItemSprite[i] = GetSpriteObjectComponent("ItemSprite" + (i + 1).ToString());
			ItemSprite[i].spriteName = ItemDataScript.ItemDataList[i].ItemType.ToString();
			ItemSprite[i].MakePixelPerfect();
			ItemCheckSprite[i] = GetSpriteObjectComponent("ItemCheckSprite" + (i + 1).ToString());
			ItemCountLabel[i] = GetLabelObjectComponent("ItemCountLabel" + (i + 1).ToString());
			ItemPriceLabel[i] = GetLabelObjectComponent("ItemPriceLabel" + (i + 1).ToString());
			SetItemCount2(i);
		}
		for(int i = 0; i < 3; i++){
			ItemSlotSprite[i] = GetSpriteObjectComponent("ItemSlotSprite" + (i + 1).ToString());
		}
		SetItemSlot();
		
		BoosterSprite = GetSpriteObjectComponent("BoosterSprite");
		BoosterLabel = GetLabelObjectComponent("BoosterLabel");
		BoosterInfoLabel = GetLabelObjectComponent("BoosterInfoLabel");
		BoosterPriceLabel = GetLabelObjectComponent("BoosterPriceLabel");
		BoosetInfo();
	}
}
