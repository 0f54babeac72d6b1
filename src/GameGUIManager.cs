using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------------
// Opens, stacks and closes every page and popup, and follows MainRoot's scene events.
// A popup is a prefab instance holding the named objects its page script finds in Set…Page;
// the page script itself stays on its "XxxGUI" object.
//---------------------------------------------------------------------
public class GameGUIManager : MonoBehaviour
{
	// Lobby background.
	public GameObject WaterWaveObject;
	public GameObject BgBubble;

	// Popup prefabs (instantiated on open, destroyed on close).
	public GameObject MessagePopupPrefab;
	public GameObject ConnectPopupPrefab;
	public GameObject ResultPopupPrefab;
	public GameObject RankChangePopupPrefab;
	public GameObject LevelUpPopupPrefab;
	public GameObject MedalPopupPrefab;
	public GameObject ConditionPopupPrefab;
	public GameObject StoryPopupPrefab;
	public GameObject NoticePopupPrefab;
	public GameObject AttendancePopupPrefab;
	public GameObject MainMenuPopupPrefab;
	public GameObject MainHelpPopupPrefab;
	public GameObject ShipListPopupPrefab;
	public GameObject LeadGamePopupPrefab;
	public GameObject OptionPopupPrefab;
	public GameObject ProfilePopupPrefab;
	public GameObject ProudFriendPopupPrefab;
	public GameObject RewardPopupPrefab;
	public GameObject GiftPearlPopupPrefab;
	public GameObject PearlBuyPopupPrefab;
	public GameObject ShellBuyPopupPrefab;
	public GameObject GoldBuyPopupPrefab;
	public GameObject WhalePopupPrefab;
	public GameObject InvenPopupPrefab;
	public GameObject MailboxPopupPrefab;
	public GameObject GiftFriendPopupPrefab;
	public GameObject AddFriendPopupPrefab;
	public GameObject GiftHelpPopupPrefab;
	public GameObject UpgradePopupPrefab;

	// The round's page, an instance per round holding the objects UIMainGame hides (the clock, the ship
	// health): SetMainGamePage finds them by name, and Find does not see one a past round left hidden.
	public GameObject MainGamePagePrefab;

	[HideInInspector] public bool bReview, bPearlPopup, bNoticePopup, bImageNoticePopup, bProfilePopup, ResultGamePopup;
	[HideInInspector] public int StartRankType;

	// Seconds a bought continue adds: the length of the triple fever it starts (UIMainGame.SetFever, type 2).
	const float LEAD_GAME_TIME = 10.0f;

	enum PopupPage
	{
		None = 0,
		Result,
		RankChange,
		LevelUp,
		Medal,
		Condition,
		Story,
		Notice,
		Attendance,
		MainMenu,
		MainHelp,
		LeadGame,
		Option,
		Profile,
		ProudFriend,
		Reward,
		GiftPearl,
		PearlBuy,
		ShellBuy,
		GoldBuy,
		Whale,
		Inven,
		Mailbox,
		GiftFriend,
		AddFriend,
		GiftHelp,
		ShipList,
		Upgrade,
	}

	MainRoot				MainRootScript;
	GameDataManager			DataManagerScript;
	UserScoreTableScript	ScoreTableScript;
	UserFriendTableScript	FriendTableScript;

	UIStartLoading	UIStartLoadingScript;
	UIStartMenu		UIStartMenuScript;
	UIStartRank		UIStartRankScript;
	UIMainGame		UIMainGameScript;
	UIConnect		UIConnectScript;
	UIMessagePopup	UIMessagePopupScript;
	UIResult		UIResultScript;
	UIRankChanage	UIRankChangeScript;
	UILevelUp		UILevelUpScript;
	UIMedal			UIMedalScript;
	UICondition		UIConditionScript;
	UIStory			UIStoryScript;
	UINotice		UINoticeScript;
	UINoticeImage	UINoticeImageScript;
	UIAttendance	UIAttendanceScript;
	UIMainMenu		UIMainMenuScript;
	UIMainHelp		UIMainHelpScript;
	UIOption		UIOptionScript;
	UIProfile		UIProfileScript;
	UIProudFriend	UIProudFriendScript;
	UIReward		UIRewardScript;
	UIGiftPearl		UIGiftPearlScript;
	UIPearlBuy		UIPearlBuyScript;
	UIShellBuy		UIShellBuyScript;
	UIGoldBuy		UIGoldBuyScript;
	UIWhale			UIWhaleScript;
	UIInven			UIInvenScript;
	UIMailbox		UIMailboxScript;
	UIGiftFriend	UIGiftFriendScript;
	UIAddFriend		UIAddFriendScript;
	UIGiftHelp		UIGiftHelpScript;
	UIShipList		UIShipListScript;
	UIUpgrade		UIUpgradeScript;

	GameObject MessagePopupObject;		// open message popup instance
	GameObject ConnectPopupObject;		// open connect (query) popup instance
	GameObject MainGamePageObject;		// the running round's page instance

	// Open popups, bottom first. ClosePrevPopup closes the last one.
	List<PopupPage> PopupStack = new List<PopupPage>();
	Dictionary<PopupPage, GameObject> dicPopupObject = new Dictionary<PopupPage, GameObject>();

	// Popups still to show on entering the lobby, in order.
	List<PopupPage> EntryPopupList = new List<PopupPage>();
	bool bNoticeTextPage;		// the text notice page is set in the open notice popup
	bool bFirstLobby = true;	// the next lobby entry is the first after loading
	bool bLobby;				// the lobby page is set (UIStartMenu.MainSceneUpdate runs)
	int nMedalRank;				// medal to show in the result chain (1 gold, 2 silver, 3 bronze)

	void Awake ()
	{
		// Wired in Awake: MainRoot.Start raises the first scene event before the other Starts run.
		GameObject MainRootObject = GameObject.Find("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		MainRootScript.ActiveSceneEventChanged += OnSceneEventChanged;

		GameObject DataManagerObject = GameObject.Find("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
		ScoreTableScript = DataManagerObject.GetComponent<UserScoreTableScript>();
		FriendTableScript = DataManagerObject.GetComponent<UserFriendTableScript>();

		UIStartLoadingScript	= GameObject.Find("StartLoadingGUI").GetComponent<UIStartLoading>();
		UIStartMenuScript		= GameObject.Find("StartMenuGUI").GetComponent<UIStartMenu>();
		UIStartRankScript		= GameObject.Find("StartRankGUI").GetComponent<UIStartRank>();
		UIMainGameScript		= GameObject.Find("MainGameGUI").GetComponent<UIMainGame>();
		UIConnectScript			= GameObject.Find("ConnectGUI").GetComponent<UIConnect>();
		UIMessagePopupScript	= GameObject.Find("MessagePopupGUI").GetComponent<UIMessagePopup>();
		UIResultScript			= GameObject.Find("ResultGUI").GetComponent<UIResult>();
		UIRankChangeScript		= GameObject.Find("RankChangeGUI").GetComponent<UIRankChanage>();
		UILevelUpScript			= GameObject.Find("LevelUpGUI").GetComponent<UILevelUp>();
		UIMedalScript			= GameObject.Find("MedalGUI").GetComponent<UIMedal>();
		UIConditionScript		= GameObject.Find("ConditionGUI").GetComponent<UICondition>();
		UIStoryScript			= GameObject.Find("StoryGUI").GetComponent<UIStory>();
		UINoticeScript			= GameObject.Find("NoticeGUI").GetComponent<UINotice>();
		UINoticeImageScript		= GameObject.Find("NoticeImageGUI").GetComponent<UINoticeImage>();
		UIAttendanceScript		= GameObject.Find("AttendanceGUI").GetComponent<UIAttendance>();
		UIMainMenuScript		= GameObject.Find("MainMenuGUI").GetComponent<UIMainMenu>();
		UIMainHelpScript		= GameObject.Find("MainHelpGUI").GetComponent<UIMainHelp>();
		UIOptionScript			= GameObject.Find("OptionGUI").GetComponent<UIOption>();
		UIProfileScript			= GameObject.Find("ProfileGUI").GetComponent<UIProfile>();
		UIProudFriendScript		= GameObject.Find("ProudFriendGUI").GetComponent<UIProudFriend>();
		UIRewardScript			= GameObject.Find("RewardGUI").GetComponent<UIReward>();
		UIGiftPearlScript		= GameObject.Find("GiftPearlGUI").GetComponent<UIGiftPearl>();
		UIPearlBuyScript		= GameObject.Find("PearlBuyGUI").GetComponent<UIPearlBuy>();
		UIShellBuyScript		= GameObject.Find("ShellBuyGUI").GetComponent<UIShellBuy>();
		UIGoldBuyScript			= GameObject.Find("GoldBuyGUI").GetComponent<UIGoldBuy>();
		UIWhaleScript			= GameObject.Find("WhaleGUI").GetComponent<UIWhale>();
		UIInvenScript			= GameObject.Find("InvenGUI").GetComponent<UIInven>();
		UIMailboxScript			= GameObject.Find("MailboxGUI").GetComponent<UIMailbox>();
		UIGiftFriendScript		= GameObject.Find("GiftFriendGUI").GetComponent<UIGiftFriend>();
		UIAddFriendScript		= GameObject.Find("AddFriendGUI").GetComponent<UIAddFriend>();
		UIGiftHelpScript		= GameObject.Find("GiftHelpGUI").GetComponent<UIGiftHelp>();
		UIShipListScript		= GameObject.Find("ShipListGUI").GetComponent<UIShipList>();
		UIUpgradeScript			= GameObject.Find("UpgradeGUI").GetComponent<UIUpgrade>();

		// The lobby background objects are scene objects; found by name when the inspector leaves them empty.
		if( WaterWaveObject == null )
		{
			WaterWaveObject = GameObject.Find("WaterWaveObject");
		}
		if( BgBubble == null )
		{
			BgBubble = GameObject.Find("BgBubble");
		}
	}

	void Update ()
	{
		// UIStartMenu's counters and badges, and UIStartRank's shell timer and gift gauge, are driven
		// from here while the lobby page is set.
		if( bLobby && MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene )
		{
			UIStartMenuScript.MainSceneUpdate();
			UIStartRankScript.StartRankUpdate();
		}
	}

	//---------------------------------------------------------------------
	// Scene events.
	//---------------------------------------------------------------------
	void OnSceneEventChanged ( object sender, MainRoot.SceneEventChangeReason reason )
	{
		switch( reason )
		{
		case MainRoot.SceneEventChangeReason.StartLoadingScene :
			UIStartLoadingScript.SetStartLoadingPage();
			break;
		case MainRoot.SceneEventChangeReason.StartMenuScene :
			SetLobbyScene();
			break;
		case MainRoot.SceneEventChangeReason.MainGameScene :
		case MainRoot.SceneEventChangeReason.DefenseGameScene :
			SetGameScene();
			break;
		case MainRoot.SceneEventChangeReason.EndGameScene :
			EveryplayControll.StopRecording();
			UIMainGameScript.DestroyMainGamePage();
			RemoveMainGamePage();
			OpenQueryPopup( UIConnect.ConnectFlag.EndGame );
			break;
		}
	}

	void SetLobbyScene ()
	{
		MainRoot.SceneEventChangeReason PrevReason = MainRootScript.PrevMainSceneEventReason;

		if( PrevReason <= MainRoot.SceneEventChangeReason.ConnectDatabaseScene )
		{
			UIStartLoadingScript.DestroyStartLoadingPage();
		}

		// Leaving a game from the pause menu (return or restart) comes straight here: the round ends
		// as at its normal end (UIMainGame), without a result.
		if( PrevReason == MainRoot.SceneEventChangeReason.PauseGameMenuScene )
		{
			EveryplayControll.NowStopRecording();
			MainRootScript.OnActiveMainGameEventChanged( MainRoot.MainGameEventChangeReason.None );
			RemoveMainGamePage();
		}

		// The end-game query chain switches scene with its popup still open.
		if( ConnectPopupObject != null )
		{
			DestroyConnectPopup();
		}

		OrgPositionBG();
		MainRootScript.PlayBGM( true, 0.4f );

		if( bLobby == false )
		{
			bLobby = true;
			UIStartMenuScript.SetStartMenuPage();
			// SetStartRankPage reads StartRankType (1 restart: straight to the item selection, 2 lobby).
			UIStartRankScript.SetStartRankPage();
		}

		if( ResultGamePopup )
		{
			ResultGamePopup = false;
			OpenResultPopup();
		}

		if( bFirstLobby )
		{
			bFirstLobby = false;
			OpenEntryPopups();
		}
	}

	void SetGameScene ()
	{
		CloseAllPopups();

		if( bLobby )
		{
			bLobby = false;
			UIStartMenuScript.DestoryStartMenuPage();
			UIStartRankScript.DestroyStartRankPage();
		}

		MainRootScript.PlayBGM( false, 0.4f );
		RemoveMainGamePage();
		MainGamePageObject = Instantiate( MainGamePagePrefab ) as GameObject;
		UIMainGameScript.SetMainGamePage();
		// The round is recorded for the result popup's play and share buttons.
		EveryplayControll.StartRecording();
	}

	void RemoveMainGamePage ()
	{
		if( MainGamePageObject != null )
		{
			RemovePopupObject( MainGamePageObject );
			MainGamePageObject = null;
		}
	}

	/// <summary>
	/// Original position of the lobby background: reset and shown again.
	/// </summary>
	public void OrgPositionBG ()
	{
		WaterWaveObject.transform.localPosition = Vector3.zero;
		WaterWaveObject.SetActive( true );
		BgBubble.transform.localPosition = Vector3.zero;
		BgBubble.SetActive( true );
	}

	//---------------------------------------------------------------------
	// Entering the lobby: terms, story, the first name, notices, attendance.
	//---------------------------------------------------------------------
	void OpenEntryPopups ()
	{
		// Maintenance, a blocked user or an old version stop here; the message's OK ends the game.
		// A server version of 0 means none was given.
		if( MainRootScript.Inspect )
		{
			OpenMessagePopup( UIMessagePopup.PopupType.INSPECT, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "서버 점검 중입니다. 잠시 후 다시 접속해 주세요." );
			return;
		}
		if( MainRootScript.BlockUser != 0 )
		{
			OpenMessagePopup( UIMessagePopup.PopupType.BLOCKUSER, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "이용이 제한된 계정입니다." );
			return;
		}
		if( MainRootScript.ServerGameVersion != 0 && MainRootScript.ServerGameVersion != MainRootScript.CurrentGameVersion )
		{
			OpenMessagePopup( UIMessagePopup.PopupType.DIFGAMEVERSION, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "새로운 버전이 있습니다. 업데이트 후 이용해 주세요." );
			return;
		}

		EntryPopupList.Clear();

		// The terms and the story are shown once, on the first run.
		if( DataManagerScript.ConditionPage )
		{
			EntryPopupList.Add( PopupPage.Condition );
			EntryPopupList.Add( PopupPage.Story );
		}
		// A player without a name is asked for one first (UIProfile's first submit: no close button).
		if( MainRootScript.userName.Length == 0 )
		{
			EntryPopupList.Add( PopupPage.Profile );
		}
		int Today = MainRootScript.CurrentDateTime.Day;
		bool bText = MainRootScript.strNoticeInfo.Length > 0 && DataManagerScript.NoticeDay != Today;
		bool bImage = MainRootScript.strImageNoticeUrl.Length > 1 && DataManagerScript.ImageNoticeDay != Today;
		if( bText || bImage )
		{
			// bNoticePopup false: the text notice is still to be shown.
			bNoticePopup = !bText;
			bImageNoticePopup = bImage;
			EntryPopupList.Add( PopupPage.Notice );
		}
		if( 1 <= DataManagerScript.AttendanceCount && DataManagerScript.AttendanceCount <= 7 )
		{
			EntryPopupList.Add( PopupPage.Attendance );
		}

		NextEntryPopup();
	}

	void NextEntryPopup ()
	{
		if( EntryPopupList.Count <= 0 )
		{
			return;
		}

		PopupPage page = EntryPopupList[0];
		EntryPopupList.RemoveAt( 0 );

		switch( page )
		{
		case PopupPage.Condition :
			OpenPopupObject( PopupPage.Condition, ConditionPopupPrefab );
			break;
		case PopupPage.Story :
			OpenPopupObject( PopupPage.Story, StoryPopupPrefab );
			UIStoryScript.SetStoryPage();
			break;
		case PopupPage.Profile :
			OpenPopupObject( PopupPage.Profile, ProfilePopupPrefab );
			UIProfileScript.SetProfilePage();
			break;
		case PopupPage.Notice :
			OpenPopupObject( PopupPage.Notice, NoticePopupPrefab );
			bNoticeTextPage = ( bNoticePopup == false );
			if( bNoticeTextPage )
			{
				UINoticeScript.SetNoticePage();
			}
			if( bImageNoticePopup )
			{
				UINoticeImageScript.SetNoticeImagePage();
			}
			break;
		case PopupPage.Attendance :
			OpenPopupObject( PopupPage.Attendance, AttendancePopupPrefab );
			UIAttendanceScript.SetAttendancePage();
			break;
		}
	}

	//---------------------------------------------------------------------
	// Result chain: result, rank change (→ level up), level up, medal, review.
	//---------------------------------------------------------------------
	void OpenResultPopup ()
	{
		ClosePopup( PopupPage.Result );

		// A medal for climbing into the top three of the friend ranking.
		nMedalRank = 0;
		if( UIResultScript.bRankChange && ScoreTableScript.dicFriendTableList.ContainsKey( MainRootScript.UniqueName ) )
		{
			int nOrder = ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName].CurrentFriendRankOrder;
			if( 1 <= nOrder && nOrder <= 3 )
			{
				nMedalRank = nOrder;
			}
		}

		OpenPopupObject( PopupPage.Result, ResultPopupPrefab );
		UIResultScript.SetResultPopupPage();

		NextResultPopup();
	}

	void NextResultPopup ()
	{
		if( UIResultScript.bRankChange )
		{
			UIResultScript.bRankChange = false;
			SetResultCollider();
			OpenPopupObject( PopupPage.RankChange, RankChangePopupPrefab );
			UIRankChangeScript.SetRankChangePage();
		}
		else if( UIResultScript.bLevelUp )
		{
			UIResultScript.bLevelUp = false;
			OpenUILevelUpPopup();
		}
		else if( nMedalRank > 0 )
		{
			UIMedalScript.nCurrentRank = nMedalRank;
			nMedalRank = 0;
			SetResultCollider();
			OpenPopupObject( PopupPage.Medal, MedalPopupPrefab );
			UIMedalScript.SetMedalPage();
		}
		else if( bReview )
		{
			OpenMessagePopup( UIMessagePopup.PopupType.GAME_REVIEW, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0,
				"게임이 재미있으셨나요? 리뷰를 남겨 주시면 1000 골드를 선물로 드려요." );
		}
	}

	// The result popups switch this collider off as they close.
	void SetResultCollider ()
	{
		GameObject ResultColliderObject = GameObject.Find("ResultColliderObject");
		ResultColliderObject.collider.enabled = true;
	}

	public void OpenUILevelUpPopup ()
	{
		SetResultCollider();
		OpenPopupObject( PopupPage.LevelUp, LevelUpPopupPrefab );
		UILevelUpScript.SetLevelUpPage();
		// The level-up fills the shells.
		if( bLobby )
		{
			UIStartRankScript.SetHeartSprite();
		}
	}

	//---------------------------------------------------------------------
	// Popup instances.
	//---------------------------------------------------------------------
	GameObject OpenPopupObject ( PopupPage page, GameObject Prefab )
	{
		ClosePopup( page );

		GameObject PopupObject = Instantiate( Prefab ) as GameObject;
		dicPopupObject[page] = PopupObject;
		PopupStack.Add( page );
		return PopupObject;
	}

	// Hidden at once, so the same frame's GameObject.Find no longer sees it, and destroyed.
	void RemovePopupObject ( GameObject PopupObject )
	{
		PopupObject.SetActive( false );
		Destroy( PopupObject );
	}

	void ClosePopup ( PopupPage page )
	{
		if( dicPopupObject.ContainsKey( page ) == false )
		{
			return;
		}

		DestroyPage( page );

		RemovePopupObject( dicPopupObject[page] );
		dicPopupObject.Remove( page );
		PopupStack.Remove( page );

		OnPopupClosed( page );
	}

	void DestroyPage ( PopupPage page )
	{
		switch( page )
		{
		case PopupPage.Result :			UIResultScript.DestroyResultPopupPage(); break;
		case PopupPage.RankChange :		UIRankChangeScript.DestroyRankChangePage(); break;
		case PopupPage.LevelUp :		UILevelUpScript.DestroyLevelUpPage(); break;
		case PopupPage.Medal :			UIMedalScript.DestroyMedalPage(); break;
		case PopupPage.Story :			UIStoryScript.DestroyStoryPopupPage(); break;
		case PopupPage.Notice :
			if( bNoticeTextPage )
			{
				UINoticeScript.DestroyNoticePage();
			}
			UINoticeImageScript.DestroyNoticeImagePage();
			break;
		case PopupPage.Attendance :		UIAttendanceScript.DestroyAttendancePage(); break;
		case PopupPage.MainMenu :		UIMainMenuScript.DestroyMainMenuPage(); break;
		case PopupPage.MainHelp :		UIMainHelpScript.DestroyMainHelpPage(); break;
		case PopupPage.Option :			UIOptionScript.DestroyOptionPage(); break;
		case PopupPage.Profile :		UIProfileScript.DestroyProfilePage(); break;
		case PopupPage.ProudFriend :	UIProudFriendScript.DestroyProudFriendPage(); break;
		case PopupPage.Reward :			UIRewardScript.DestroyRewardPage(); break;
		case PopupPage.GiftPearl :		UIGiftPearlScript.DestroyGiftPage(); break;
		case PopupPage.PearlBuy :		UIPearlBuyScript.DestroyPearlBuyPage(); break;
		case PopupPage.ShellBuy :		UIShellBuyScript.DestroyShellBuyPage(); break;
		case PopupPage.GoldBuy :		UIGoldBuyScript.DestroyGoldBuyPage(); break;
		case PopupPage.Whale :			UIWhaleScript.DestroyWhalePopupPage(); break;
		case PopupPage.Inven :			UIInvenScript.DestroyInvenPopupPage(); break;
		case PopupPage.Mailbox :		UIMailboxScript.DestroyMailboxPage(); break;
		case PopupPage.GiftFriend :		UIGiftFriendScript.DestroyGiftFriendPage(); break;
		case PopupPage.AddFriend :		UIAddFriendScript.DestroyAddFriendPage(); break;
		case PopupPage.GiftHelp :		UIGiftHelpScript.DestroyGiftHelpPage(); break;
		case PopupPage.ShipList :		UIShipListScript.DestroyShipListPopupPage(); break;
		case PopupPage.Upgrade :		UIUpgradeScript.DestroyUpgradePopupPage(); break;
		}
	}

	void OnPopupClosed ( PopupPage page )
	{
		switch( page )
		{
		case PopupPage.RankChange :
		case PopupPage.LevelUp :
		case PopupPage.Medal :
			// The next one follows once the chain's open popups are all closed.
			if( !dicPopupObject.ContainsKey( PopupPage.RankChange ) && !dicPopupObject.ContainsKey( PopupPage.LevelUp )
				&& !dicPopupObject.ContainsKey( PopupPage.Medal ) && bLobby )
			{
				NextResultPopup();
			}
			break;
		case PopupPage.Condition :
		case PopupPage.Story :
		case PopupPage.Profile :
		case PopupPage.Notice :
		case PopupPage.Attendance :
			NextEntryPopup();
			break;
		case PopupPage.Reward :
			// The gift gauge takes off the reward just drawn; shells it gave are counted.
			if( bLobby )
			{
				UIStartRankScript.StartGiftPoint();
				UIStartRankScript.SetHeartSprite();
			}
			break;
		}

		// The lobby's start button, hidden while a lobby popup is open, comes back with the last one.
		if( bLobby && PopupStack.Count == ( dicPopupObject.ContainsKey( PopupPage.Result ) ? 1 : 0 ) )
		{
			UIStartRankScript.SetStartSpriteEnable( true );
		}
	}

	void CloseAllPopups ()
	{
		EntryPopupList.Clear();
		nMedalRank = 0;
		while( PopupStack.Count > 0 )
		{
			ClosePopup( PopupStack[PopupStack.Count - 1] );
		}
		if( MessagePopupObject != null )
		{
			OnDestroyMessagePopup();
		}
	}

	/// <summary>
	/// Closes the popup on top (the callers' own popup, or for UIGameInfo the one beneath it).
	/// </summary>
	public void ClosePrevPopup ( bool bFlag )
	{
		if( PopupStack.Count <= 0 )
		{
			return;
		}
		ClosePopup( PopupStack[PopupStack.Count - 1] );
	}

	//---------------------------------------------------------------------
	// Message popup.
	//---------------------------------------------------------------------
	public void OpenMessagePopup ( UIMessagePopup.PopupType type, UIMessagePopup.PopupStyle style, int nConsumePearl, int nPurchaseValue, string strMessage )
	{
		// A message opened from an open one (or while one closes) replaces it.
		if( MessagePopupObject != null )
		{
			UIMessagePopupScript.DestroyMessagePopupPage();
			RemovePopupObject( MessagePopupObject );
		}

		MessagePopupObject = Instantiate( MessagePopupPrefab ) as GameObject;
		UIMessagePopupScript.SetMessagePopupPage();
		UIMessagePopupScript.SetMessage( type, style, nConsumePearl, nPurchaseValue, strMessage );
	}

	public void OnDestroyMessagePopup ()
	{
		UIMessagePopupScript.DestroyMessagePopupPage();
		if( MessagePopupObject != null )
		{
			RemovePopupObject( MessagePopupObject );
		}
		MessagePopupObject = null;
	}

	//---------------------------------------------------------------------
	// Connect (server query) popup.
	//---------------------------------------------------------------------
	public void OpenQueryPopup ( UIConnect.ConnectFlag flag )
	{
		if( ConnectPopupObject == null )
		{
			ConnectPopupObject = Instantiate( ConnectPopupPrefab ) as GameObject;
		}
		UIConnectScript.SetConnectPopupPage( flag );

		// These pages wait for the friend platform: the invitation or message goes out through the phone's
		// activity, whose answer (UIConnect.SetFriendInviteQuery / SetSendFriendMessageQuery) ends the wait.
		if( flag == UIConnect.ConnectFlag.FriendInviteHeart )
		{
			SendPlatformRequest( "SetInviteFriend", FriendTableScript.inviteFriendID );
		}
		else if( flag == UIConnect.ConnectFlag.SendFriendMessage )
		{
			SendPlatformRequest( "SetSendHeartMessage", ScoreTableScript.SendMessageFriendID );
		}
		else if( flag == UIConnect.ConnectFlag.SendFriendProudMessage )
		{
			SendPlatformRequest( "SetSendProudMessage", ScoreTableScript.SendMessageFriendID );
		}
	}

	void SendPlatformRequest ( string strMethod, string strFriendID )
	{
		AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject CurrentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		CurrentActivity.Call( strMethod, strFriendID );
	}

	public void DestroyConnectPopup ()
	{
		UIConnectScript.DestroyConnectPopupPage();
		if( ConnectPopupObject != null )
		{
			RemovePopupObject( ConnectPopupObject );
		}
		ConnectPopupObject = null;
	}

	public void PurchaseCashQuery ( string strID )
	{
		UIConnectScript.PurchaseCashID = strID;
		OpenQueryPopup( UIConnect.ConnectFlag.BuyCash );
	}

	public void PurchaseGiftCashQuery ( string strID, string strUniqueName )
	{
		UIConnectScript.GiftPurchaseID = strID;
		UIConnectScript.ReceiveUniqueName = strUniqueName;
		OpenQueryPopup( UIConnect.ConnectFlag.GiftCash );
	}

	public void OpenGiftQueryPopup ( int nType, int nCount )
	{
		UIConnectScript.OperatorGiftType = nType;
		UIConnectScript.OperatorGiftCount = nCount;
		OpenQueryPopup( UIConnect.ConnectFlag.OperatorGift );
	}

	public void GetGiftCashQuery ( int nType )
	{
		UIConnectScript.GetGiftType = nType;
		OpenQueryPopup( UIConnect.ConnectFlag.GetGiftCash );
	}

	/// <summary>
	/// Back from an app pause, with MainRoot's clock moved on: the lobby's shell (heart) timer is
	/// worked out again; shells that came due are added and saved (AddHeart query) by UIStartRank.
	/// </summary>
	public void ResumeAddHeart ()
	{
		if( bLobby )
		{
			UIStartRankScript.SetHeartSprite();
		}
	}

	//---------------------------------------------------------------------
	// Lobby popups.
	//---------------------------------------------------------------------
	public void OpenRewardPopup ( bool bTreasure )
	{
		UIRewardScript.bTreasure = bTreasure;
		SetResultCollider();
		OpenPopupObject( PopupPage.Reward, RewardPopupPrefab );
		UIRewardScript.SetRewardPopupPage();

		// A drawn gift box gives way to its reward (its close button stays off after the pick).
		ClosePopup( PopupPage.GiftHelp );
	}

	/// <summary>
	/// The gift box popup: its help page, or the five-box draw of one saved reward.
	/// </summary>
	public void OpenGiftHelpPopup ( bool bHelp )
	{
		OpenPopupObject( PopupPage.GiftHelp, GiftHelpPopupPrefab );
		UIGiftHelpScript.SetGiftHelpPopupPage( bHelp );
	}

	public void OpenUpgradePopup ()
	{
		OpenPopupObject( PopupPage.Upgrade, UpgradePopupPrefab );
		UIUpgradeScript.SetUpgradePopupPage();
	}

	public void OpenProudFriendPopup ( int nType )
	{
		OpenPopupObject( PopupPage.ProudFriend, ProudFriendPopupPrefab );
		UIProudFriendScript.SetProudFriendPage( nType );
	}

	public void OpenGiftPearlPopup ( string strUniqueName )
	{
		OpenPopupObject( PopupPage.GiftPearl, GiftPearlPopupPrefab );
		UIGiftPearlScript.SetGiftPopupPage( strUniqueName );
	}

	// The shops share one place: opening one closes another that is open.
	void CloseShopPopups ()
	{
		ClosePopup( PopupPage.PearlBuy );
		ClosePopup( PopupPage.ShellBuy );
		ClosePopup( PopupPage.GoldBuy );
	}

	public void OpenUIPearlPopup ()
	{
		CloseShopPopups();
		OpenPopupObject( PopupPage.PearlBuy, PearlBuyPopupPrefab );
		UIPearlBuyScript.SetPearlBuyPage();
	}

	public void OpenShellBuyPopup ()
	{
		CloseShopPopups();
		OpenPopupObject( PopupPage.ShellBuy, ShellBuyPopupPrefab );
		UIShellBuyScript.SetShellBuyPage();
	}

	public void OpenBuyGoldPopup ()
	{
		CloseShopPopups();
		OpenPopupObject( PopupPage.GoldBuy, GoldBuyPopupPrefab );
		UIGoldBuyScript.SetGoldBuyPage();
	}

	public void OpenWhalePopup ()
	{
		OpenPopupObject( PopupPage.Whale, WhalePopupPrefab );
		UIWhaleScript.SetWhalePopupPage();
	}

	public void OpenUIProfilePopup ()
	{
		bProfilePopup = true;
		UIProfileScript.bFirstSubmit = false;
		OpenPopupObject( PopupPage.Profile, ProfilePopupPrefab );
		UIProfileScript.SetProfilePage();
	}

	public void OpenUIInvenPopup ()
	{
		OpenPopupObject( PopupPage.Inven, InvenPopupPrefab );
		UIInvenScript.SetInvenPopupPage();
	}

	public void OpenOptionPopup ()
	{
		OpenPopupObject( PopupPage.Option, OptionPopupPrefab );
		UIOptionScript.SetOptionPage();
	}

	public void OpenMailboxPopup ()
	{
		OpenPopupObject( PopupPage.Mailbox, MailboxPopupPrefab );
		UIMailboxScript.SetMailboxPage();
	}

	public void OpenGiftFriendPopup ()
	{
		OpenPopupObject( PopupPage.GiftFriend, GiftFriendPopupPrefab );
		UIGiftFriendScript.SetGiftFriendPage();
	}

	public void OpenAddFriendPopup ()
	{
		OpenPopupObject( PopupPage.AddFriend, AddFriendPopupPrefab );
		UIAddFriendScript.SetAddFriendPage();
	}

	/// <summary>
	/// Help holds the scene it opens over (the first round's start, the lobby's update) in PopupEventScene;
	/// UIMainHelp's close puts the previous scene back.
	/// </summary>
	public void OpenMainHelpPopup ()
	{
		MainRootScript.OnActiveSceneEventChanged( MainRoot.SceneEventChangeReason.PopupEventScene );
		OpenPopupObject( PopupPage.MainHelp, MainHelpPopupPrefab );
		UIMainHelpScript.SetMainHelpPage();
	}

	public void OpenShipListPopup ()
	{
		OpenPopupObject( PopupPage.ShipList, ShipListPopupPrefab );
		UIShipListScript.SetShipListPopupPage();
	}

	//---------------------------------------------------------------------
	// In-game popups.
	//---------------------------------------------------------------------
	/// <summary>
	/// Pause menu: the game pauses until UIMainMenu resumes it or leaves for the lobby.
	/// </summary>
	public void OpenMainMenuPopup ()
	{
		MainRootScript.MainSceneEventReason = MainRoot.SceneEventChangeReason.PauseGameMenuScene;
		OpenPopupObject( PopupPage.MainMenu, MainMenuPopupPrefab );
		UIMainMenuScript.SetMainMenuPage();
	}

	/// <summary>
	/// The continue offer when time runs out (UIMainGame waits in the LeadGame state).
	/// PopupType.LEADGAME has no handling in UIMessagePopup, so this popup and its answer are kept here.
	/// </summary>
	public void OpenUILeadGamePopup ()
	{
		OpenPopupObject( PopupPage.LeadGame, LeadGamePopupPrefab );

		GameObject LabelObject = GameObject.Find("LeadGameLabel");
		LabelObject.GetComponent<UILabel>().text = "[554B7F]진주 5개로 이어하시겠어요?[-]";

		GameObject PopupObject = GameObject.Find("LeadGamePopupObject");
		PopupObject.transform.localScale = Vector3.zero;
		TweenScale Tween = TweenScale.Begin( PopupObject, 0.15f, Vector3.one );
		Tween.method = UITweener.Method.EaseOut;
	}

	public void OnLeadGameYesClick ()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		UIMainGameScript.LeadGameTime( LEAD_GAME_TIME );
		CloseLeadGamePopup();
	}

	public void OnLeadGameNoClick ()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.InGameBubbleCancelSound();

		CloseLeadGamePopup();
	}

	void CloseLeadGamePopup ()
	{
		GameObject PopupObject = GameObject.Find("LeadGamePopupObject");
		TweenScale Tween = TweenScale.Begin( PopupObject, 0.15f, new Vector3( 0.0f, 0.0f, 1.0f ) );
		Tween.method = UITweener.Method.EaseOut;
		Tween.eventReceiver = gameObject;
		Tween.callWhenFinished = "OnDestroyLeadGamePopup";
	}

	// The round goes on: with the bought time, or on to the last pang when the clock is at 0.
	void OnDestroyLeadGamePopup ()
	{
		ClosePopup( PopupPage.LeadGame );
		MainRootScript.OnActiveMainGameEventChanged( MainRoot.MainGameEventChangeReason.StartGame );
	}

	//---------------------------------------------------------------------
	// Close relays (the page's shrink tween has finished).
	//---------------------------------------------------------------------
	public void OnDestroyMainMenuPopup ()		{ ClosePopup( PopupPage.MainMenu ); }
	public void OnDestroyMainHelpPopup ()		{ ClosePopup( PopupPage.MainHelp ); }
	public void OnDestroyInvenPopup ()			{ ClosePopup( PopupPage.Inven ); }
	public void OnDestroyConditionPopup ()		{ ClosePopup( PopupPage.Condition ); }
	public void OnDestroyAttendancePopup ()		{ ClosePopup( PopupPage.Attendance ); }
	public void OnDestroyProfilePopup ()		{ ClosePopup( PopupPage.Profile ); }
	public void OnDestroyProudFriendPopup ()	{ ClosePopup( PopupPage.ProudFriend ); }
	public void OnDestroyStoryPopup ()			{ ClosePopup( PopupPage.Story ); }
	public void OnDestroyWhalePopup ()			{ ClosePopup( PopupPage.Whale ); }
	public void OnDestroyNoticePopup ()			{ ClosePopup( PopupPage.Notice ); }

	// Opened elsewhere: their pages are released here, and an instance is removed if this manager holds one.
	public void OnDestroyGiftHelpPopup ()
	{
		if( dicPopupObject.ContainsKey( PopupPage.GiftHelp ) ) { ClosePopup( PopupPage.GiftHelp ); }
		else { UIGiftHelpScript.DestroyGiftHelpPage(); }
	}

	public void OnDestroyShipListPopup ()
	{
		if( dicPopupObject.ContainsKey( PopupPage.ShipList ) ) { ClosePopup( PopupPage.ShipList ); }
		else { UIShipListScript.DestroyShipListPopupPage(); }
	}

	public void OnDestroyUpgradePopup ()
	{
		if( dicPopupObject.ContainsKey( PopupPage.Upgrade ) ) { ClosePopup( PopupPage.Upgrade ); }
		else { UIUpgradeScript.DestroyUpgradePopupPage(); }
	}

	/// <summary>
	/// The image notice closed: the text notice stays (UINotice shows it if not yet shown), or the
	/// notice popup closes when there is no text notice.
	/// </summary>
	public void OnDestroyNoticeImagePopup ()
	{
		UINoticeImageScript.DestroyNoticeImagePage();
		if( bNoticeTextPage )
		{
			UINoticeScript.OnDestroyImageNotice();
		}
		else
		{
			OnDestroyNoticePopup();
		}
	}
}
