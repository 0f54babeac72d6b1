using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The lobby's start and ranking screen: the ranking rows (this week, last week, high score), the
/// shell (heart) counter with its refill time, the gift-point gauge and the start button, which
/// first opens the item selection and then starts the game from it.
/// </summary>
public class UIStartRank : MonoBehaviour {
	
	/// <summary>
	/// What the start button does next. None: it opens the item selection. ItemSelect: the item
	/// selection is open, so it starts the game. GameStart: the game is being started. Opening a
	/// shop or another lobby popup puts it back to None.
	/// </summary>
	public enum StartFlag
	{
		None = 0,
		ItemSelect,
		GameStart,
	}
	
	MainRoot MainRootScript;
	GameGUIManager GUIManagerScript;
	GameDataManager DataManagerScript;
	UserScoreTableScript ScoreTableScript;
	UIItemSelect UIItemSelectScript;
	UIInven UIInvenScript;
	
	[HideInInspector] public StartFlag enStartFalg = StartFlag.None;
	[HideInInspector] public int nShopType;
	[HideInInspector] public bool bOnGift;
	[HideInInspector] public UISprite WhaleIconSprite;
	
	public GameObject RankRowPrefab;
	
	GameObject StartRankDragUIObject;
	GameObject StartButtonObject;
	UISprite StartButtonSprite;
	UISprite MenuLabelSprite;
	
	UISprite[] HeartSprite = new UISprite[5];
	UILabel HeartCountLabel;
	UILabel HeartTimeLabel;
	
	UISprite GiftGaugeSprite;
	UISprite GiftSprite;
	UILabel GiftPointLabel;
	UILabel GiftRewardLabel;
	
	UISprite[] CaviarLockSprite = new UISprite[3];
	UILabel MyRankLabel;
	
	// 0 this week, 1 last week, 2 high score, 3 friends this week, 4 friends last week.
	int nRankType;
	
	List<RankObjectData> TotalRankList = new List<RankObjectData>();
	List<GameObject> CurrentRankList = new List<GameObject>();
	
	// Seconds until the next shell; 0 while no refill is running.
	double fLeftHeartSec;
	
	int nDrawCurrentGift;
	int nDrawCurrentReward;
	float fGiftUpdateDeltaTime;
	
	void Start () {
		GameObject Mainroot_Object = GameObject.Find ("MainRoot");
		MainRootScript = Mainroot_Object.GetComponent<MainRoot> (); 	
		
		GameObject GUI_Object = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUI_Object.GetComponent<GameGUIManager>();      
		
		GameObject DataManager_Object = GameObject.Find("GameDataManager");
		DataManagerScript = DataManager_Object.GetComponent<GameDataManager>();      
		ScoreTableScript = DataManager_Object.GetComponent<UserScoreTableScript>();      
		
		GameObject ItemSelect_Object = GameObject.Find("ItemSelectGUI");
		UIItemSelectScript = ItemSelect_Object.GetComponent<UIItemSelect>();      
		
		GameObject Inven_Object = GameObject.Find("InvenGUI");
		UIInvenScript = Inven_Object.GetComponent<UIInven>();      
		
		DrawCurrentGift = 0;
		DrawCurrentReward = 0;
	}
	
	/// <summary>
	/// Called by the owner each frame while the lobby is shown, like UIStartMenu.MainSceneUpdate:
	/// the shell refill countdown and the gift gauge.
	/// </summary>
	public void StartRankUpdate() {
		UpdateLeftHeartTime();
		UpdateGiftPoint();
	}
	
	//---------------------------------------------------------------------
	// Start button.
	//---------------------------------------------------------------------
	public void OnStartPress() {
		TweenScale EventObject = TweenScale.Begin (StartButtonObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f)); 
		EventObject.method = UITweener.Method.EaseOut;
	}
	
	public void OnStartRelease() { 
		TweenScale EventObject = TweenScale.Begin (StartButtonObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f)); 
		EventObject.method = UITweener.Method.BounceIn;
	}
	
	public void OnStartClick(){
		if(enStartFalg == StartFlag.GameStart){
			return;
		}
		
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIStartButtonSound();  
		
		// The first press opens the item selection for the puzzle round; the next one starts the
		// game from it.
		if(enStartFalg == StartFlag.None){
			MainRootScript.bDefenseMode = false;
			OpenItemSelect();
		} else if(enStartFalg == StartFlag.ItemSelect){
			UIItemSelectScript.OnGameStartClick();
		}
	}
	
	/// <summary>
	/// The defense button: the ship list shows the ships and how far the player has cleared, and
	/// the item selection opens beneath it for a defense round (MainRoot.SetStartGame). The round
	/// stays chosen for a restart, until the start button's first press chooses the puzzle round.
	/// </summary>
	public void OnDefenseClick(){
		if(enStartFalg == StartFlag.GameStart){
			return;
		}
		
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		MainRootScript.bDefenseMode = true;
		OpenItemSelect();
		GUIManagerScript.OpenShipListPopup();
		SetStartSpriteEnable(false);
	}
	
	void OpenItemSelect(){
		enStartFalg = StartFlag.ItemSelect;
		UIItemSelectScript.SetItemSelectPage();
	}
	
	/// <summary>
	/// Shows or hides the start button and its collider. The lobby popups hide it when they open,
	/// so it cannot be pressed under them; it is shown again when the page is set up.
	/// </summary>
	public void SetStartSpriteEnable(bool bEnable){
		if(StartButtonSprite != null){
			StartButtonSprite.enabled = bEnable;
		}
		if(StartButtonObject != null){
			StartButtonObject.collider.enabled = bEnable;
		}
	}
	
	/// <summary>
	/// The title sprite of the menu area, e.g. "buy_shell_text" while the shell shop is open.
	/// </summary>
	public void SetMenuLabelSprite(string strSprite){
		if(MenuLabelSprite == null){
			return;
		}
		MenuLabelSprite.spriteName = strSprite;
		MenuLabelSprite.MakePixelPerfect();
	}
	
	//---------------------------------------------------------------------
	// Shells (hearts): 5 is full. Below that one comes back every HeartBonusMinute minutes,
	// counted from the time kept in MainRoot.strLeftHeartTime (DateTime.ToBinary text; "0" or
	// empty when no refill runs).
	//---------------------------------------------------------------------
	public void SetHeartSprite(){
		int nHeart = MainRootScript.TotalHeart;
		
		fLeftHeartSec = 0;
		if(nHeart < 5 && MainRootScript.strLeftHeartTime.Length > 2){
			double fBonusSec = GetHeartChargeSec();
			long nLeftHeartTime = Convert.ToInt64(MainRootScript.strLeftHeartTime);
			TimeSpan difTime = MainRootScript.CurrentDateTime.Subtract(DateTime.FromBinary(nLeftHeartTime));
			
			fLeftHeartSec = fBonusSec - difTime.TotalSeconds;
			// A shell that is already due is added by the next frame's update.
			if(fLeftHeartSec <= 0){
				fLeftHeartSec = 0.01;
			}
		}
		
		for(int i = 0; i < 5; i++){
			if(HeartSprite[i] == null){
				continue;
			}
			if(i < nHeart){
				HeartSprite[i].spriteName = "shell";
			} else {
				HeartSprite[i].spriteName = "shell_off";
			}
			HeartSprite[i].MakePixelPerfect();
		}
		
		if(HeartCountLabel != null){
			HeartCountLabel.text = nHeart.ToString();
		}
		DrawLeftHeartTime();
	}
	
	/// <summary>
	/// Seconds for one shell: HeartBonusMinute less the charge-time power-up (upgrade 0, seconds).
	/// </summary>
	double GetHeartChargeSec(){
		return MainRootScript.HeartBonusMinute * 60 - DataManagerScript.GetDecreaseChargeSec();
	}
	
	void DrawLeftHeartTime(){
		if(HeartTimeLabel == null){
			return;
		}
		if(fLeftHeartSec > 0){
			int nSec = (int)Math.Ceiling(fLeftHeartSec);
			HeartTimeLabel.text = string.Format("{0:00}:{1:00}", nSec / 60, nSec % 60);
		} else {
			HeartTimeLabel.text = string.Empty;
		}
	}
	
	void UpdateLeftHeartTime(){
		// Not while the game is being started: the AddHeart query would take over the connect popup.
		if(fLeftHeartSec <= 0 || enStartFalg == StartFlag.GameStart){
			return;
		}
		
		fLeftHeartSec -= Time.smoothDeltaTime;
		if(fLeftHeartSec <= 0){
			AddLeftTimeHeart();
			SetHeartSprite();
		} else {
			DrawLeftHeartTime();
		}
	}
	
	/// <summary>
	/// Adds every shell that has come due since strLeftHeartTime, moves that time on by the
	/// refills used (or clears it at 5) and saves both with the AddHeart query.
	/// </summary>
	void AddLeftTimeHeart(){
		if(MainRootScript.TotalHeart >= 5 || MainRootScript.strLeftHeartTime.Length <= 2){
			return;
		}
		
		double fBonusSec = GetHeartChargeSec();
		long nLeftHeartTime = Convert.ToInt64(MainRootScript.strLeftHeartTime);
		DateTime LeftHeartDate = DateTime.FromBinary(nLeftHeartTime);
		TimeSpan difTime = MainRootScript.CurrentDateTime.Subtract(LeftHeartDate);
		
		int nAddHeart = (int)(difTime.TotalSeconds / fBonusSec);
		if(nAddHeart <= 0){
			return;
		}
		
		int nHeart = MainRootScript.TotalHeart + nAddHeart;
		if(nHeart >= 5){
			MainRootScript.TotalHeart = 5;
			MainRootScript.strLeftHeartTime = "0";
		} else {
			MainRootScript.TotalHeart = nHeart;
			LeftHeartDate = LeftHeartDate.AddSeconds(nAddHeart * fBonusSec);
			MainRootScript.strLeftHeartTime = LeftHeartDate.ToBinary().ToString();
		}
		
		GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.AddHeart);
	}
	
	//---------------------------------------------------------------------
	// Lobby buttons: the power-ups, the gift box (the draw while a reward is saved, its help
	// otherwise) and the official page's one-time pearl gift. Like the shops, they put the start
	// button away while their popup is open.
	//---------------------------------------------------------------------
	public void OnUpgradeClick(){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		GUIManagerScript.OpenUpgradePopup();
		SetStartSpriteEnable(false);
		enStartFalg = StartFlag.None;
	}
	
	public void OnGiftClick(){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		GUIManagerScript.OpenGiftHelpPopup(MainRootScript.RewardCount <= 0);
		SetStartSpriteEnable(false);
		enStartFalg = StartFlag.None;
	}
	
	public void OnFacebookClick(){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FACEBOOK_LINK, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "공식 페이지를 방문하시면 30 진주를 선물로 드려요.");
	}
	
	//---------------------------------------------------------------------
	// Gift gauge: 100 points make one reward (UIConnect.GetGiftPoint). The shown values
	// DrawCurrentGift/DrawCurrentReward count up to MainRoot.CurrentPoint/RewardCount while
	// bOnGift is set.
	//---------------------------------------------------------------------
	public void StartGiftPoint(){
		fGiftUpdateDeltaTime = 0.0f;
		bOnGift = true;
	}
	
	/// <summary>
	/// The "reward ready" sprite: shown when the gauge fills up, hidden when the reward popup closes.
	/// </summary>
	public void SetGiftSprite(bool bEnable){
		if(GiftSprite != null){
			GiftSprite.enabled = bEnable;
		}
	}
	
	void UpdateGiftPoint(){
		if(!bOnGift){
			return;
		}
		
		// Rewards drawn since the last update are taken off at once; only gains are counted up.
		if(DrawCurrentReward > MainRootScript.RewardCount){
			DrawCurrentReward = MainRootScript.RewardCount;
			DrawCurrentGift = 0;
		}
		
		fGiftUpdateDeltaTime += Time.deltaTime;
		if(fGiftUpdateDeltaTime > 0.020f){
			fGiftUpdateDeltaTime = 0.0f;
			
			if(DrawCurrentReward != MainRootScript.RewardCount){
				// Fill the gauge to 100, then one more reward, and start again from 0.
				DrawCurrentGift++;
				if(DrawCurrentGift >= 100){
					DrawCurrentGift = 0;
					DrawCurrentReward++;
					SetGiftSprite(true);
				}
			} else if(DrawCurrentGift < MainRootScript.CurrentPoint){
				DrawCurrentGift++;
			} else {
				DrawCurrentGift = MainRootScript.CurrentPoint;
				bOnGift = false;
			}
		}
		
		DrawGiftPoint();
	}
	
	void DrawGiftPoint(){
		if(GiftGaugeSprite != null){
			GiftGaugeSprite.fillAmount = DrawCurrentGift / 100.0f;
		}
		if(GiftPointLabel != null){
			GiftPointLabel.text = DrawCurrentGift.ToString() + "/100";
		}
		if(GiftRewardLabel != null){
			GiftRewardLabel.text = DrawCurrentReward.ToString();
		}
	}
	
	//---------------------------------------------------------------------
	// Caviar equip slots: the lock sprite of a slot goes once the slot is bought.
	//---------------------------------------------------------------------
	public void SetCaviarCanel(int nSlot){
		if(CaviarLockSprite[nSlot] == null){
			return;
		}
		CaviarLockSprite[nSlot].enabled = UIInvenScript.EquippedCaviarID[nSlot].bLock;
	}
	
	/// <summary>
	/// A tap on an equip slot of this page; UIInven.ItemSelectSlotID keeps which one. A locked slot
	/// offers itself for pearls (20 for the second, 40 for the third; only the next one, as buying
	/// opens the slots in order), an equipped one takes its caviar off, an empty one opens the
	/// inventory, whose equip button then fills this slot.
	/// </summary>
	public void OnCaviarSlotClick1(){ CaviarSlotClick(0); }
	public void OnCaviarSlotClick2(){ CaviarSlotClick(1); }
	public void OnCaviarSlotClick3(){ CaviarSlotClick(2); }
	
	void CaviarSlotClick(int nSlot){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		if(UIInvenScript.EquippedCaviarID[nSlot].bLock){
			if(nSlot != MainRootScript.CaviarSlotCount){
				return;
			}
			UIInvenScript.ItemSelectSlotID = nSlot;
			int nPearl = nSlot == 1 ? 20 : 40;
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_CAVIARSLOT, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "슬롯이 잠겨있습니다.\n진주 " + nPearl.ToString() + "개를 소모하여 해제하시겠습니까?");
		} else if(UIInvenScript.EquippedCaviarID[nSlot].nSlotID != -1){
			UIInvenScript.ItemSelectSlotID = nSlot;
			UIInvenScript.CancleCaviar();
		} else {
			UIInvenScript.ItemSelectSlotID = nSlot;
			GUIManagerScript.OpenUIInvenPopup();
		}
	}
	
	//---------------------------------------------------------------------
	// Ranking. Rows are 72 units apart from y 122, like the friend lists. Each row is a
	// UIUserRank that reads nCurrentPosition, bLastWeekScore, bHighScore and UserScoreInfo in its
	// Start, so they are set right after Instantiate.
	//---------------------------------------------------------------------
	public void OnWeekRankClick(){
		OnRankTabClick(0);
	}
	
	public void OnLastWeekRankClick(){
		OnRankTabClick(1);
	}
	
	public void OnHighScoreRankClick(){
		OnRankTabClick(2);
	}
	
	public void OnFriendRankClick(){
		OnRankTabClick(3);
	}
	
	public void OnFriendLastWeekRankClick(){
		OnRankTabClick(4);
	}
	
	void OnRankTabClick(int nType){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		SetRankList(nType);
	}
	
	/// <summary>
	/// This week: the top 100 by TotalScore plus the player (GroupRankScoreTableList). Last week:
	/// GroupRankLastWeekScoreTableList by LastWeekScore. High score: HonorTableList by HighScore,
	/// first 100. Friends: the player and the platform's friends, FriendRankScoreTableList by
	/// TotalScore and FriendLastWeekScoreTableList by LastWeekScore. Each list is already sorted by
	/// UserScoreTableScript and carries its rank order.
	/// </summary>
	void SetRankList(int nType){
		DestroyRankList();
		nRankType = nType;
		
		List<stUserScoreTable> ScoreList = ScoreTableScript.GroupRankScoreTableList;
		if(nRankType == 1){
			ScoreList = ScoreTableScript.GroupRankLastWeekScoreTableList;
		} else if(nRankType == 2){
			ScoreList = ScoreTableScript.HonorTableList;
		} else if(nRankType == 3){
			ScoreList = ScoreTableScript.FriendRankScoreTableList;
		} else if(nRankType == 4){
			ScoreList = ScoreTableScript.FriendLastWeekScoreTableList;
		}
		
		float fYPos = 122f;
		// The lists are already cut to 100 rows (this week: plus the player, last, when ranked below).
		for(int i = 0; i < ScoreList.Count; i++){
			RankObjectData RankData = new RankObjectData();
			RankData.ScoreTable = ScoreList[i];
			RankData.nListID = i;
			RankData.ListPos = new Vector3(0, fYPos, 0);
			TotalRankList.Add(RankData);
			
			fYPos -= 72f;
		}
		
		Vector3 initScale = new Vector3(1, 1, 1);
		for(int i = 0; i < TotalRankList.Count; i++){
			GameObject RankClone = (GameObject)Instantiate(RankRowPrefab);
			RankClone.transform.parent = StartRankDragUIObject.transform;
			RankClone.transform.localScale = initScale;
			RankClone.transform.localPosition = TotalRankList[i].ListPos;
			
			UIUserRank scriptUserRank = RankClone.GetComponent<UIUserRank>();
			scriptUserRank.bLastWeekScore = (nRankType == 1 || nRankType == 4);
			scriptUserRank.bHighScore = (nRankType == 2);
			scriptUserRank.nCurrentPosition = GetRankOrder(TotalRankList[i].ScoreTable);
			scriptUserRank.UserScoreInfo = TotalRankList[i].ScoreTable;
			TotalRankList[i].ScoreTable.UIUserRankScript = scriptUserRank;
			
			CurrentRankList.Add(RankClone);
		}
		
		SetMyRank();
	}
	
	int GetRankOrder(stUserScoreTable ScoreTable){
		if(nRankType == 1){
			return ScoreTable.LastTotalRankOrder;
		} else if(nRankType == 2){
			return ScoreTable.CurrentHonorRankOrder;
		} else if(nRankType == 3){
			return ScoreTable.CurrentFriendRankOrder;
		} else if(nRankType == 4){
			return ScoreTable.LastFriendRankOrder;
		}
		return ScoreTable.CurrentTotalRankOrder;
	}
	
	/// <summary>
	/// This week's own rank is the one the server counted (MainRoot.Rank); the other two come
	/// from the player's own score entry.
	/// </summary>
	void SetMyRank(){
		if(MyRankLabel == null){
			return;
		}
		
		int nMyRank = 0;
		if(nRankType == 0){
			nMyRank = MainRootScript.Rank;
		} else if(ScoreTableScript.dicScoreTableList.ContainsKey(MainRootScript.UniqueName)){
			nMyRank = GetRankOrder(ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName]);
		}
		MyRankLabel.text = nMyRank.ToString();
	}
	
	void DestroyRankList(){
		for(int i = 0; i < CurrentRankList.Count; i++){
			Destroy(CurrentRankList[i]);
		}
		CurrentRankList.Clear();
		TotalRankList.Clear();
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
	/// Called on leaving the lobby: drops the rows and the page references, and closes the item
	/// selection if it is open.
	/// </summary>
	public void DestroyStartRankPage(){
		UIItemSelectScript.DestroyItemSelectPage();
		
		DestroyRankList();
		
		StartRankDragUIObject = null;
		StartButtonObject = null;
		StartButtonSprite = null;
		MenuLabelSprite = null;
		WhaleIconSprite = null;
		HeartCountLabel = null;
		HeartTimeLabel = null;
		GiftGaugeSprite = null;
		GiftSprite = null;
		GiftPointLabel = null;
		GiftRewardLabel = null;
		MyRankLabel = null;
		for(int i = 0; i < 5; i++){
			HeartSprite[i] = null;
		}
		for(int i = 0; i < 3; i++){
			CaviarLockSprite[i] = null;
		}
		
		bOnGift = false;
	}
	
	/// <summary>
	/// Called on entering the lobby (StartMenuScene). GUIManager.StartRankType 1 ("restart" from
	/// the pause menu) opens the item selection straight away; it is used once and cleared.
	/// </summary>
	public void SetStartRankPage(){
		enStartFalg = StartFlag.None;
		fGiftUpdateDeltaTime = 0.0f;
		
		StartRankDragUIObject = GameObject.Find("StartRankDragUIObject");
		StartButtonObject = GameObject.Find("StartButtonObject");
		StartButtonSprite = GetSpriteObjectComponent("StartButtonSprite");
		MenuLabelSprite = GetSpriteObjectComponent("MenuLabelSprite");
		WhaleIconSprite = GetSpriteObjectComponent("WhaleIconSprite");
		
		for(int i = 0; i < 5; i++){
			HeartSprite[i] = GetSpriteObjectComponent("HeartSprite" + (i + 1).ToString());
		}
		HeartCountLabel = GetLabelObjectComponent("HeartCountLabel");
		HeartTimeLabel = GetLabelObjectComponent("HeartTimeLabel");
		
		GiftGaugeSprite = GetSpriteObjectComponent("GiftGaugeSprite");
		GiftSprite = GetSpriteObjectComponent("GiftSprite");
		GiftPointLabel = GetLabelObjectComponent("GiftPointLabel");
		GiftRewardLabel = GetLabelObjectComponent("GiftRewardCountLabel");
		
		MyRankLabel = GetLabelObjectComponent("StartRankMyRankLabel");
		
		for(int i = 0; i < 3; i++){
			CaviarLockSprite[i] = GetSpriteObjectComponent("CaviarLockSprite" + (i + 1).ToString());
			SetCaviarCanel(i);
		}
		
		SetStartSpriteEnable(true);
		SetHeartSprite();
		SetGiftSprite(DrawCurrentReward > 0);
		DrawGiftPoint();
		// Points earned in the game just played are counted up on the gauge.
		if(DrawCurrentGift != MainRootScript.CurrentPoint || DrawCurrentReward != MainRootScript.RewardCount){
			StartGiftPoint();
		}
		
		SetRankList(0);
		
		if(GUIManagerScript.StartRankType == 1){
			OpenItemSelect();
		}
		GUIManagerScript.StartRankType = 0;
	}
	
	/// <summary>
	/// Masked with MainRootScript.KeyCode like UIStartMenu's shown values; read and write only
	/// through the property.
	/// </summary>
	public int DrawCurrentGift{ 
		get 
		{ 
			int Mix = nDrawCurrentGift^MainRootScript.KeyCode;
			return Mix;
		}
		set 
		{
			nDrawCurrentGift = value^MainRootScript.KeyCode;
		}
	}
	
	public int DrawCurrentReward{ 
		get 
		{ 
			int Mix = nDrawCurrentReward^MainRootScript.KeyCode;
			return Mix;
		}
		set 
		{
			nDrawCurrentReward = value^MainRootScript.KeyCode;
		}
	}
}
