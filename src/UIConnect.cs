/*
 * Runs the modal connect popup that wraps the game's server round trips. SetConnectPopupPage or
 * UpdateConnectPage picks a ConnectFlag, raises isCalculating and starts the matching query
 * builder. Each builder edits the player's fields in MainRoot and passes an SQL statement to
 * SqlTableEditor, or posts it through FriendInviteGiftQuery. Update animates the loading sprite
 * every frame, and once isCalculating is false again it acts on CurrentFlag: it shows a result
 * message, refreshes a screen, chains into a follow-up flag or closes the popup. Callbacks such as
 * SetFriendInviteQuery, ConsumeComplete and PurchaseCancel report results through isWaitingQuery,
 * isCalculating and CurrentFlag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// Needs a scene in which every GUI and data object named in Start exists, because all
/// collaborators are resolved by name rather than assigned in the inspector.
/// </summary>
public class UIConnect : MonoBehaviour {
	/// <summary>
	/// Names both the query that SetConnectPopupPage starts and the branch that Update runs when
	/// that step ends. Several values are reached only as second steps chained from another branch,
	/// such as the Success flags and GetRefreshFriendMessage. TotalCount is a count sentinel, not
	/// an operation.
	/// </summary>
	public enum ConnectFlag
    {
		None,
		StartGame,
		EndGame,
        GetFriendMessage,
        GetRefreshFriendMessage,
        AddHeart,
        MailboxAddHeart,
        MailboxAllAddHeart,
        MailboxAllAddHeartSuccess,
		FriendInviteHeart,
		SendFriendMessage,
		SendFriendMessageSuccess,
        SendFriendProudMessage,
        SendFriendProudMessageSuccess,
		BuyGold,
		BuyCoin,
		BuyCash,
		BuyCancel,
        BuyDayFreepass,
        BuyWeekFreepass,
        GetGiftCash,
		GiftCash,
        OperatorGift,
        UpgradeCharac,
        UpgradeWhale,
        DrawReward,
        TodayMissionClear,
        GameReview,
        FacebookLink,
        Coupon,
        Booster,
        NameChange,
        BuyCaviar,
        UpgradeCaviar,
        BuyInvenSlot,
        BuyCaviarSlot,
        SellCaviar,
        EquipCaviar,
		TotalCount,
	};
   	
	/// <summary>
	/// Frame names of the short spinner. loading7 is the last frame Update shows before wrapping,
	/// and ToString on loading0 supplies the first sprite name in SetConnectPopupPage.
	/// </summary>
	private enum ConnectLoadingTextureList
	{
		loading0,
		loading1,
		loading2,
		loading3,
		loading4,
		loading5,
		loading6,
		loading7,		
		TotalCount,
	};

    /// <summary>
    /// Frames of the longer animation used when the popup has label text. turtle15 is the wrap
    /// point in Update, and turtle0.ToString() gives the first frame name.
    /// </summary>
    private enum ConnectLoadingTurtleTextureList
    {
        turtle0,
        turtle1,
        turtle2,
        turtle3,
        turtle4,
        turtle5,
        turtle6,
        turtle7,
        turtle8,
        turtle9,
        turtle10,
        turtle11,
        turtle12,
        turtle13,
        turtle14,
        turtle15,
        TotalCount,
    };

    /// <summary>
    /// Scene components resolved once in Start. The query builders read and write the player's
    /// totals through MainRootScript and send statements through SqlTableScript.
    /// </summary>
    private MainRoot MainRootScript;
	private SqlTableEditor SqlTableScript;
    private PriceTableScript PriceTableDataScript;
    private UserHeartMessageTableScript HeartMessageTableScript;
    private GameDataManager DataManagerScript;
    private GameItemDataSettings ItemDataScript;
    private ShipDataScript ShipScript;
    private CaviarDataScript CaviarScript;

    private GameGUIManager GUIManagerScript;
    private UIStartMenu UIStartMenuScript;
    private UIResult UIResultScript;
    private UserScoreTableScript ScoreTableScript;
    private UserFriendTableScript FriendTableScript;
    private UIUpgrade UIUpgradeScript;
    private UIWhale UIWhaleScript;
    private UIItemSelect UIItemSelectScript;
    private UIGoldBuy UIGoldBuyScript;
    private UIShellBuy UICoinBuyScript;
    private UIStartRank UIStartRankScript;
    private UIGiftPearl UIGiftScript;
    private UIPearlBuy UICashBuyScript;
    private UIReward UIRewardScript;
    private UIAddFriend UIAddFriendScript;
    private UIProfile UIProfileScript;
    private UIInven UIInvenScript;

    private FenretoMobilePlatform fenretoPlatform;

    /// <summary>
    /// Update acts on CurrentFlag only when this is false. Every path that starts work sets it to
    /// true first, so a step is handled once and not on every frame.
    /// </summary>
    public bool isCalculating = false;
    /// <summary>
    /// Outcome of the friend invite or message-send check, set by SetFriendInviteQuery and
    /// SetSendFriendMessageQuery. Update reads it to choose the success or failure branch, and
    /// SetConnectPopupPage resets it to false for each new popup.
    /// </summary>
    public bool isWaitingQuery = false;

    /// <summary>
    /// Popup widgets looked up by name in SetConnectPopupPage and set to null in
    /// DestroyConnectPopupPage. Non-empty ConnectLabel text selects the turtle animation instead of
    /// the plain spinner.
    /// </summary>
    private UILabel ConnectLabel;
    private UISprite ConnectBlackSprite;
	private UISprite ConnectLoadingSprite; 

    /// <summary>
    /// Tip panel pieces, also looked up in SetConnectPopupPage. The panel is made visible only for
    /// StartGame, through SetConnectItemComb.
    /// </summary>
    private GameObject ConnectItemCombObject;
    private UISprite[] ConnectItemSprite = new UISprite[3];
    private UISprite ConnectLoadSprite;
    private UILabel ConnectItemLabel;
    private UISprite ConnectTipSprite;
    private UILabel ConnectTipLabel;

    /// <summary>
    /// The operation the popup currently serves. SetConnectPopupPage, UpdateConnectPage and
    /// PurchaseCancel change it, and Update branches on it.
    /// </summary>
    public UIConnect.ConnectFlag CurrentFlag = UIConnect.ConnectFlag.None;
	/// <summary>
	/// Frame index shared by both animations. Each branch of Update wraps it to 0 after its own
	/// last frame, so a turtle index above 7 simply resets on the next spinner tick. For example,
	/// 12 steps to 13, which is greater than 7, and becomes 0.
	/// </summary>
	private int nLoadingList = 0;
    /// <summary>
    /// Gates all of Update. False means no popup is live and the widget fields may be null.
    /// </summary>
    private bool bLoading = false;
	/// <summary>
	/// Accumulates frame time toward the next animation frame and is reset to 0 on each step.
	/// </summary>
	private float fLoadingUpdateTime = 0.0f; 
	/// <summary>
	/// StartGame countdown in seconds. A value above zero blocks the flag dispatch in Update until
	/// it runs out.
	/// </summary>
	private float fLoadingDelay = 0.0f;

    /// <summary>
    /// Store product ID chosen for a pearl purchase. RequestTransactionID matches it against
    /// Google.PayItemID to get the payment index.
    /// </summary>
    public string PurchaseCashID = string.Empty;
    /// <summary>
    /// Index into PriceTableDataScript.PearlDataList for the last confirmed pearl purchase.
    /// </summary>
    private int purchaseCashPos = 0;
    /// <summary>
    /// Inputs for GiftCash: one of two fixed purchase IDs plus the receiving friend's unique name.
    /// Update clears both after it shows the success message.
    /// </summary>
    public string GiftPurchaseID = string.Empty;
    public string ReceiveUniqueName = string.Empty;

    /// <summary>
    /// Gift kind applied by GetGiftCashQuery, 1 to 6. Update shows one message for odd values and
    /// another for even values, then resets it to 0.
    /// </summary>
    public int GetGiftType = 0;

    /// <summary>
    /// Operator gift kind and amount. Kinds 0, 1 and 2 write TotalCash, TotalGold and TotalHeart,
    /// and kind 3 is a gacha draw. OperatorGiftQuery and the OperatorGift branch of Update read
    /// them, and that branch resets them to -1 and 0.
    /// </summary>
    public int OperatorGiftType = 0;
    public int OperatorGiftCount = 0;

    /// <summary>
    /// Divisor for the booster's gift points in SetBoosterQuery, where 10 / BoosterRate is integer
    /// division.
    /// </summary>
    public int BoosterRate = 0;

    /// <summary>
    /// Chooses the point bucket in GetGiftPoint and GetGiftPointQueryString. 0 also adds ItemPoint,
    /// 1 counts toward the boast cap and 2 toward the send cap. ThreadedStartGameQuery calls
    /// GetGiftPoint without setting it, so it uses whatever value the last caller left.
    /// </summary>
    public int GiftPointPos = 0;

    /// <summary>
    /// Pending purchase records, cleared both when a pearl purchase is saved and when it is
    /// cancelled.
    /// </summary>
    public List<FenretoPurchaseData> FenretoPurchaseDataList = new List<FenretoPurchaseData>();

	/// <summary>
	/// GameObject.Find sees only active objects and returns null otherwise. Each named object must
	/// therefore exist and be active when this runs, or the GetComponent call on that line throws a
	/// NullReferenceException.
	/// </summary>
	void Start () {
        GameObject MainRootObject = GameObject.Find("MainRoot");
        MainRootScript = MainRootObject.GetComponent<MainRoot>();
        SqlTableScript = MainRootObject.GetComponent<SqlTableEditor>();

        GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();

        fenretoPlatform = GameObject.Find("FenretoMobilePlatform").GetComponent<FenretoMobilePlatform>();

        GameObject GameDataManagerObject = GameObject.Find("GameDataManager");
        DataManagerScript = GameDataManagerObject.GetComponent<GameDataManager>();
        ScoreTableScript = GameDataManagerObject.GetComponent<UserScoreTableScript>();
        FriendTableScript = GameDataManagerObject.GetComponent<UserFriendTableScript>();
        PriceTableDataScript = GameDataManagerObject.GetComponent<PriceTableScript>();
        HeartMessageTableScript = GameDataManagerObject.GetComponent<UserHeartMessageTableScript>();

        ItemDataScript = GameObject.Find("ItemDataSettings").GetComponent<GameItemDataSettings>();

        CaviarScript = GameObject.Find("CaviarDataSettings").GetComponent<CaviarDataScript>();

        ShipScript = GameObject.Find("ShipDataSettings").GetComponent<ShipDataScript>();

        UIStartRankScript = GameObject.Find("StartRankGUI").GetComponent<UIStartRank>();

        UIStartMenuScript = GameObject.Find("StartMenuGUI").GetComponent<UIStartMenu>();

        UIUpgradeScript = GameObject.Find("UpgradeGUI").GetComponent<UIUpgrade>();

        UIWhaleScript = GameObject.Find("WhaleGUI").GetComponent<UIWhale>();

        UIItemSelectScript = GameObject.Find("ItemSelectGUI").GetComponent<UIItemSelect>();

        UIResultScript = GameObject.Find("ResultGUI").GetComponent<UIResult>();

        UIGoldBuyScript = GameObject.Find("GoldBuyGUI").GetComponent<UIGoldBuy>();

        UICoinBuyScript = GameObject.Find("ShellBuyGUI").GetComponent<UIShellBuy>();

        UIGiftScript = GameObject.Find("GiftPearlGUI").GetComponent<UIGiftPearl>();

        UICashBuyScript = GameObject.Find("PearlBuyGUI").GetComponent<UIPearlBuy>();

        UIRewardScript = GameObject.Find("RewardGUI").GetComponent<UIReward>();

        UIAddFriendScript = GameObject.Find("AddFriendGUI").GetComponent<UIAddFriend>();

        UIProfileScript = GameObject.Find("ProfileGUI").GetComponent<UIProfile>();

        UIInvenScript = GameObject.Find("InvenGUI").GetComponent<UIInven>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Nothing below runs until SetConnectPopupPage sets bLoading. Before that, ConnectLabel
        // may still be null.
        if (!bLoading)
            return;

        // Labelled popups (StartGame and EndGame) play the 16-frame turtle animation at one frame
        // per 0.04 s. Unlabelled popups play the 8-frame spinner at 0.08 s per frame.
        if (ConnectLabel.text.Length > 0)
        {
            // The counter is reset to zero on each step rather than reduced, so at most one frame
            // advances per Update even after a long stall.
            fLoadingUpdateTime += Time.smoothDeltaTime;
			if(fLoadingUpdateTime >= 0.04f)
			{
				fLoadingUpdateTime = 0.0f;
				nLoadingList++;
                if (nLoadingList > (int)ConnectLoadingTurtleTextureList.turtle15)
				{
					nLoadingList = 0;
				}
				// Builds the names turtle0 to turtle15, matching ConnectLoadingTurtleTextureList.
				// MakePixelPerfect resizes the widget to the new frame's native size, so frames of
				// different sizes display correctly.
				string strSpriteName = "turtle" + nLoadingList.ToString();
				if(ConnectLoadingSprite != null)
				{			
					ConnectLoadingSprite.spriteName = strSpriteName;
					ConnectLoadingSprite.MakePixelPerfect();
				}
			}
        }
        else
        {
            fLoadingUpdateTime += Time.smoothDeltaTime;
            if (fLoadingUpdateTime >= 0.08f)
            {
                fLoadingUpdateTime = 0.0f;
                nLoadingList++;
                if (nLoadingList > (int)ConnectLoadingTextureList.loading7)
                {
                    nLoadingList = 0;
                }
                // Builds loading0 to loading7, the same names that ConnectLoadingTextureList
                // spells.
                string strSpriteName = "loading" + nLoadingList.ToString();
                if (ConnectLoadingSprite != null)
                {
                    ConnectLoadingSprite.spriteName = strSpriteName;
                    ConnectLoadingSprite.MakePixelPerfect();
                }
            }
        }

		// While the StartGame countdown runs, the dispatch below is skipped, so nothing else
		// happens during the 3 s. When the countdown reaches zero it is clamped to 0, the popup is
		// closed and MainRoot starts the game.
		if(fLoadingDelay > 0.0f)
		{
			fLoadingDelay -= Time.smoothDeltaTime;
			if(fLoadingDelay <= 0.0f)
			{
				fLoadingDelay = 0.0f;
				GUIManagerScript.DestroyConnectPopup();
				MainRootScript.SetStartGame();
			}
		}
		else
		{
			// Dispatch runs only when the pending step is finished. Branches that set
			// isCalculating again, or call SetConnectPopupPage or UpdateConnectPage, chain into
			// another step instead of closing the popup.
			if(!isCalculating)
			{
                bLoading = true;
                
                if (CurrentFlag == ConnectFlag.StartGame)
                {
                    // The start query has finished. The popup is held 3 more seconds, with the tip
                    // panel showing, before the game begins.
                    fLoadingDelay = 3.0f;
                }
				else if(CurrentFlag == ConnectFlag.EndGame)
				{
                    // Score is saved. This requests the player's rank and marks the popup busy
                    // again so this branch does not fire on every frame.
                    SqlTableScript.GetUserRank();
					isCalculating = true;
				}
                else if (CurrentFlag == ConnectFlag.GetFriendMessage)
                {
                    // Friend messages are loaded. The popup stays marked busy while the result
                    // popup is flagged, the background is reset and the scene switches to the
                    // start menu.
                    isCalculating = true;
                    GUIManagerScript.ResultGamePopup = true;
                    GUIManagerScript.OrgPositionBG();
                    MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.StartMenuScene);
                }
                else if (CurrentFlag == ConnectFlag.GetRefreshFriendMessage)
                {
                    // The messages for exactly 10, 20 and 30 invites match the mailbox gifts
                    // FriendInviteHeartQuery inserts at those counts: 1000 gold, 1500 gold and 20
                    // cash. Any other count closes the popup without a message.
                    if (MainRootScript.InviteCount == 10)
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                            "친구 10명 초대 이벤트를 달성하여 1000골드를 선물받았어요. 편지함을 확인해보세요.");
                    }
                    else if (MainRootScript.InviteCount == 20)
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                            "친구 20명 초대 이벤트를 달성하여 1500골드를 선물받았어요. 편지함을 확인해보세요.");
                    }
                    else if (MainRootScript.InviteCount == 30)
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                            "친구 30명 초대 이벤트를 달성하여 진주 20개를 선물받았어요. 편지함을 확인해보세요.");
                    }
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.OperatorGift)
                {
                    // Kinds 0 to 2 build a message that includes the count. Kind 3 draws a gacha
                    // result and opens the reward popup instead, which is why only kinds below 3
                    // reach OpenMessagePopup.
                    string paramMessage = string.Empty;
                    if (OperatorGiftType == 0)
                    { 
                        paramMessage = string.Format("편지함에서 {0}진주를 받았어요.", OperatorGiftCount);
                    }
                    else if (OperatorGiftType == 1)
                    {
                        paramMessage = string.Format("편지함에서 {0}골드를 받았어요.", OperatorGiftCount);
                    }
                    else if (OperatorGiftType == 2)
                    {
                        paramMessage = string.Format("편지함에서 가리비 {0}개를 받았어요.", OperatorGiftCount);
                    }
                    else if (OperatorGiftType == 3)
                    {
                        ItemDataScript.GetRandomGacha(OperatorGiftCount);
                        GUIManagerScript.OpenRewardPopup(true);
                    }

                    if(OperatorGiftType < 3)
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, paramMessage);

                    // Clears the gift inputs so a later OperatorGift step must be given fresh
                    // values.
                    OperatorGiftType = -1;
                    OperatorGiftCount = 0;
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.MailboxAddHeart)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                            "편지함에서 가리비 1개를 받았어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.MailboxAllAddHeart)
                {
                    // Requests every pending mailbox gift through HeartMessageTableScript and
                    // marks the popup busy until that finishes.
                    isCalculating = true;
                    HeartMessageTableScript.GetAllTakeHeart();
                }
                else if (CurrentFlag == ConnectFlag.MailboxAllAddHeartSuccess)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, 
                        "편지함에서 메세지를 모두 받았어요.");
                    GUIManagerScript.DestroyConnectPopup();                                        
                }
                else if (CurrentFlag == ConnectFlag.AddHeart)
                {
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.FriendInviteHeart)
                {
                    // True means SetFriendInviteQuery(true) already ran FriendInviteHeartQuery. At
                    // a milestone count the popup chains into GetRefreshFriendMessage, so the
                    // mailbox is reloaded before the milestone message appears.
                    if (isWaitingQuery)
                    {
                        if (MainRootScript.InviteCount == 10)
                        {
                            UpdateConnectPage(ConnectFlag.GetRefreshFriendMessage);
                        }
                        else if (MainRootScript.InviteCount == 20)
                        {
                            UpdateConnectPage(ConnectFlag.GetRefreshFriendMessage);
                        }
                        else if (MainRootScript.InviteCount == 30)
                        {
                            UpdateConnectPage(ConnectFlag.GetRefreshFriendMessage);
                        }
                        else
                        {
                            GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                                "친구를 초대하고 가리비 1개를 받았어요.");
                            GUIManagerScript.DestroyConnectPopup();
                        }
                    }
                    else
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_FAILED, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                            "초대할 수 없는 대상이에요.");
                        GUIManagerScript.DestroyConnectPopup();
                    }
                }
                else if (CurrentFlag == ConnectFlag.SendFriendMessage)
                {
                    // On success the popup is rebuilt for SendFriendMessageSuccess, which may
                    // award send points before the final message.
                    if (isWaitingQuery)
                    {
                        SetConnectPopupPage(ConnectFlag.SendFriendMessageSuccess);
                    }
                    else
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDHEART_FAILED, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, 
                            "친구에게 메세지 전송을 할 수 없어요.");
                        GUIManagerScript.DestroyConnectPopup();
                    }
                }
                else if (CurrentFlag == ConnectFlag.SendFriendMessageSuccess)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDHEART_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "친구에게 가리비 1개를 선물했어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.SendFriendProudMessage)
                {
                    // No result is checked here. The boast step always moves on to
                    // SendFriendProudMessageSuccess, where boast points may be awarded.
                    SetConnectPopupPage(ConnectFlag.SendFriendProudMessageSuccess);
                }
                else if (CurrentFlag == ConnectFlag.SendFriendProudMessageSuccess)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "친구에게 자랑했어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.UpgradeCharac)
                {
                    // Refreshes the upgrade screen from the level UpgradeCharacQuery already
                    // raised in DataManagerScript.
                    UIUpgradeScript.SetUpgradeInfo();

                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "파워업에 성공했어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.UpgradeWhale)
                {
                    UIWhaleScript.SetWhaleInfo();
                    UIWhaleScript.SetWhaleSelect();

                    string paramMessage = string.Empty;
                    // A level of 1 or less after UpgradeWhaleQuery's increment means the creature
                    // went from 0 to 1, so the purchase message is chosen instead of the level-up
                    // message.
                    if (DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] <= 1)
                        paramMessage = "구매에 성공했어요.";
                    else
                        paramMessage = "레벨업에 성공했어요.";

                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        paramMessage);
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyCoin)
                {
                    // Refreshes the heart sprite for the TotalHeart that PurchaseCoinQuery raised.
                    UIStartRankScript.SetHeartSprite();

                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "가리비로 교환했어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyGold)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "골드로 교환했어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyCash)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "진주를 구매했어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyCancel)
                {
                    // Reached through PurchaseCancel, which sets this flag and clears
                    // isCalculating.
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "결제에 실패하였습니다.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyDayFreepass)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "하루 무제한 이용권을 구매했어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyWeekFreepass)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "일주일 무제한 이용권을 구매했어요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.DrawReward)
                {
                    // The connect popup is closed first, then the reward popup shows the result
                    // DrawRewardQuery already stored.
                    GUIManagerScript.DestroyConnectPopup();
                    GUIManagerScript.OpenRewardPopup(false);
                }
                else if (CurrentFlag == ConnectFlag.GameReview)
                {
                    // Clears the review prompt. SetReviewQuery also stored GameReview = 1, so
                    // ThreadedEndGameQuery will not raise the prompt again.
                    GUIManagerScript.bReview = false;
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "소중한 의견 고맙습니다. 1000 골드를 선물로 드려요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.FacebookLink)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "방문해 주셔서 감사합니다. 30 진주를 선물로 드려요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.Coupon)
                {
                    // Reloads mailbox info so the gift row posted by SetCouponQuery shows up. This
                    // also switches CurrentFlag before the popup is closed.
                    UpdateConnectPage(ConnectFlag.GetRefreshFriendMessage);

                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "쿠폰등록이 완료되었습니다. 편지함을 확인해보세요.");
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.Booster)
                {
                    // A BoosterAddItem of -1 means the booster came without an extra item, so no
                    // item count is refreshed.
                    if (UIItemSelectScript.BoosterAddItem != -1)
                        UIItemSelectScript.SetItemCount2(UIItemSelectScript.BoosterAddItem);

                    // The purchased label is wrapped in an NGUI colour tag: the hex colour opens
                    // it and [-] closes it.
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_SUCCESS, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "부스터 구매가 완료되었습니다.\n[F408AF](" + UIItemSelectScript.strLabel + ")[-]");
                    UIItemSelectScript.BoosetInfo();
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.NameChange)
                {
                    // A first-time profile submission closes the submit dialog. Later edits show a
                    // confirmation message instead.
                    if(UIProfileScript.bFirstSubmit)
                        UIProfileScript.CloseSubmit();
                    else
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                            "회원정보가 수정되었습니다.");

                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyCaviar)
                {
                    UIInvenScript.SetInven();
                    UIInvenScript.SetGachaInfo();
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.UpgradeCaviar)
                {
                    // Reads the outcome that UIInvenScript holds after UpgradeCaviar ran inside
                    // UpgradeCaviarQuery, then refreshes the info panel for the selected slot.
                    if (UIInvenScript.bUpgradeSuccess)
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                            "강화에 성공했습니다.");
                    else
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                            "강화에 실패했습니다.");
                    UIInvenScript.SetCaviarInfo(UIInvenScript.SelectedSlotID);
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyInvenSlot)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "슬롯을 구매했습니다.");
                    UIInvenScript.SetInven();
                    UIInvenScript.OnCaviarInfoClose();
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.BuyCaviarSlot)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "슬롯을 구매했습니다.");
                    // Refreshes the caviar slots, then passes the bought slot ID to the rank
                    // screen.
                    UIInvenScript.SetCaviarSlot();
                    UIStartRankScript.SetCaviarCanel(UIInvenScript.ItemSelectSlotID);
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.SellCaviar)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                        "캐비어를 판매했습니다.");
                    UIInvenScript.SetInven();
                    UIInvenScript.OnCaviarInfoClose();
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.EquipCaviar)
                {
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.GetGiftCash)
                {
                    string paramMessage = string.Empty;

                    // Odd and even gift kinds pair with the amounts GetGiftCashQuery applied. The
                    // kind is reset to 0 before the popup opens, so a repeat needs a fresh value.
                    if (GetGiftType == 1 || GetGiftType == 3 || GetGiftType == 5)
                        paramMessage = string.Format("편지함에서 진주 목걸이를 받았습니다.");
                    else if (GetGiftType == 2 || GetGiftType == 4 || GetGiftType == 6)
                        paramMessage = string.Format("편지함에서 흑진주 목걸이를 받았습니다.");

                    GetGiftType = 0;
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, paramMessage);
                    GUIManagerScript.DestroyConnectPopup();
                }
                else if (CurrentFlag == ConnectFlag.GiftCash)
                {
                    // Each purchase ID has its own message. The receiver must be in
                    // dicFriendTableList for its userName to be shown, and only then are the
                    // inputs cleared and the popup closed.
                    if (GiftPurchaseID == "0901232261")
                    {
                        if (ScoreTableScript.dicFriendTableList.ContainsKey(ReceiveUniqueName))
                        {
                            string paramTitle = string.Format("목걸이를 선물했어요");
                            string paramMessage = string.Format("{0}님에게 진주 목걸이를 선물 했어요.", ScoreTableScript.dicFriendTableList[ReceiveUniqueName].userName);

                            GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                                paramMessage);

                            GiftPurchaseID = string.Empty;
                            ReceiveUniqueName = string.Empty;
                            GUIManagerScript.DestroyConnectPopup();
                        }
                    }
                    else if (GiftPurchaseID == "0901232262")
                    {
                        string paramTitle = string.Format("목걸이를 선물했어요");
                        if (ScoreTableScript.dicFriendTableList.ContainsKey(ReceiveUniqueName))
                        {
                            string paramMessage = string.Format("{0}님에게 흑진주 목걸이를 선물 했어요.", ScoreTableScript.dicFriendTableList[ReceiveUniqueName].userName);

                            GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0,
                                paramMessage);

                            GiftPurchaseID = string.Empty;
                            ReceiveUniqueName = string.Empty;
                            GUIManagerScript.DestroyConnectPopup();
                        }
                    }
                }
			}
		}
	}

    /// <summary>
    /// Callback for the invite check. True records success, runs FriendInviteHeartQuery and
    /// refreshes the heart sprite, leaving isCalculating unchanged. False clears both flags, so
    /// Update shows the failure message on its next frame.
    /// </summary>
    public void SetFriendInviteQuery(bool bQuery)
    {
        if (bQuery)
        {
            isWaitingQuery = true;
            FriendInviteHeartQuery();
            UIStartRankScript.SetHeartSprite();
        }
        else
        {
            isWaitingQuery = false;
            isCalculating = false;
        }
    }

    /// <summary>
    /// Same contract for sending a friend message. True runs SendFriendMessageQuery; false clears
    /// both flags so Update reports the failure.
    /// </summary>
    public void SetSendFriendMessageQuery(bool bQuery)
    {
        if (bQuery)
        {
            isWaitingQuery = true;
            SendFriendMessageQuery();
        }
        else
        {
            isWaitingQuery = false;
            isCalculating = false;
        }
    }

    /// <summary>
    /// Entry point for a confirmed pearl payment, where pid is the index into PearlDataList.
    /// </summary>
    public void PurchaseSuccess(int pid)
    {
        PurchaseCashQuery(pid);
    }

    /// <summary>
    /// The payment was cancelled or failed. Switching to BuyCancel and clearing isCalculating makes
    /// Update show the failure message and close the popup.
    /// </summary>
    public void PurchaseCancel()
    {
        isCalculating = false;
        isWaitingQuery = false;
        CurrentFlag = UIConnect.ConnectFlag.BuyCancel;
        FenretoPurchaseDataList.Clear();
    }

    /// <summary>
    /// Find returns null for a missing or inactive object, so a wrong or inactive name throws on
    /// the GetComponent call.
    /// </summary>
    private UISprite GetSpriteObjectComponent(string ObjectName)
    {
        return GameObject.Find(ObjectName).GetComponent<UISprite>();
    }

    private UILabel GetLabelObjectComponent(string ObjectName)
    {
        return GameObject.Find(ObjectName).GetComponent<UILabel>();
    }

	/// <summary>
	/// Stops Update and drops the widget references. SetConnectPopupPage must run again before the
	/// popup can animate.
	/// </summary>
	public void DestroyConnectPopupPage()
    {
        bLoading = false;
        isCalculating = false;
		ConnectLabel = null;
		ConnectBlackSprite = null;
        ConnectLoadingSprite = null;   
		fLoadingUpdateTime = 0.0f;
	}

    /// <summary>
    /// Changes the step without rebuilding the popup widgets. Only the two friend-message flags
    /// start a request here; other flags wait until isCalculating is cleared.
    /// </summary>
    public void UpdateConnectPage(ConnectFlag enFlag)
    {
        CurrentFlag = enFlag;
        isCalculating = true;

        if (CurrentFlag == UIConnect.ConnectFlag.GetFriendMessage || CurrentFlag == UIConnect.ConnectFlag.GetRefreshFriendMessage)
        {
            SqlTableScript.GetUserFriendMessageInfo();
        }
    }

    public void SetConnectItemComb()
    {
        ConnectItemCombObject.SetActive(true);

        // Integer Random.Range excludes its upper bound, so this picks 1 to 7. The "00" format
        // pads it, giving Tip_01 to Tip_07.
        int randomPos = UnityEngine.Random.Range(1, 8);
        ConnectLoadSprite.spriteName = "Tip_" + randomPos.ToString("00");

        // Picks one of three item combinations, 0 to 2, each setting all three sprites and the
        // caption.
        randomPos = UnityEngine.Random.Range(0, 3);
        switch (randomPos)
        { 
        case 0 :
            ConnectItemSprite[0].spriteName = "item_whistle";
            ConnectItemSprite[1].spriteName = "item_score";
            ConnectItemSprite[2].spriteName = "item_blue";
            ConnectItemLabel.text = "내가 최고가 되는 그날까지 최강의 조합\n부스터는 필수!      - 바다사랑님 -";
            break;
        case 1:
            ConnectItemSprite[0].spriteName = "item_lineup";
            ConnectItemSprite[1].spriteName = "item_score";
            ConnectItemSprite[2].spriteName = "item_whistle";
            ConnectItemLabel.text = "불끈 솟아오르는 최고의 조합추천\n부스터는 필수에요!         - 파도소리님 -";            
            break;
        case 2:
            ConnectItemSprite[0].spriteName = "item_hint";
            ConnectItemSprite[1].spriteName = "item_time";
            ConnectItemSprite[2].spriteName = "item_lineup";
            ConnectItemLabel.text = "초보사용자에게 꼭 추천드리고 싶어요!\n                           - 산호초님 -";
            break;
        }

        // Picks one of eight tips, 0 to 7. MakePixelPerfect resets the sprite to native size, so
        // the scale must be applied after it or would be lost.
        randomPos = UnityEngine.Random.Range(0, 8);
        switch (randomPos)
        { 
        case 0:
            ConnectTipSprite.spriteName = "item_hint";
            ConnectTipSprite.MakePixelPerfect();
            ConnectTipSprite.transform.localScale = Vector3.one * 1.2f;
            ConnectTipLabel.text = "[망원경] 아이템은 초급사용자들에게 빠른 속도로 힌트를 알려줍니다. 피버타임때에는 더 빠른 속도로 힌트를 알려 드려요~!  초급사용자에게는 필수 아이템.";
            break;
        case 1:
            ConnectTipSprite.spriteName = "item_time";
            ConnectTipSprite.MakePixelPerfect();
            ConnectTipSprite.transform.localScale = Vector3.one * 1.2f;
            // The time item's tip text depends on whether defense mode is on.
            if(MainRootScript.bDefenseMode)
                ConnectTipLabel.text = "[거북이타임] 도망가는 배를 느려지게 하는 효과를 주는 아이템입니다.  아주 유용한 아이템입니다.";
            else
                ConnectTipLabel.text = "[시간보너스] 게임을 조금더 오래 하고 싶다면 시간 보너스 아이템을 사용해 보세요 바다 친구를 구하면 15초까지 증가합니다.";
            break;
        case 2:
            ConnectTipSprite.spriteName = "item_blue";
            ConnectTipSprite.MakePixelPerfect();
            ConnectTipSprite.transform.localScale = Vector3.one * 1.2f;
            ConnectTipLabel.text = "[성게다트] 많은 친구들을 구출하는 최고의 무기입니다.";
            break;
        case 3:
            ConnectTipSprite.spriteName = "item_fever";
            ConnectTipSprite.MakePixelPerfect();
            ConnectTipSprite.transform.localScale = Vector3.one * 1.2f;
            ConnectTipLabel.text = "[더블피버] 고급 사용자라면 더블 피버 아이템을 사용해 보세요. 빠른 콤보와 함께 쓰면 고득점을 올릴수 있답니다.";
            break;
        case 4:
            ConnectTipSprite.spriteName = "item_lineup";
            ConnectTipSprite.MakePixelPerfect();
            ConnectTipSprite.transform.localScale = Vector3.one * 1.2f;
            ConnectTipLabel.text = "[무지개] 초급 중급 고급 사용자들에게 없어서는 안되는 필수 아이템 입니다. 쉽게 빠르게 쓸수 있습니다.";
            break;
        case 5:
            ConnectTipSprite.spriteName = "item_score";
            ConnectTipSprite.MakePixelPerfect();
            ConnectTipSprite.transform.localScale = Vector3.one * 1.2f;
            ConnectTipLabel.text = "[더블찬스] 다재 다능한 아이템입니다. 고급 사용자들에게 필수 아이템이며, 고득점을 올리고 싶은 사용자에게는 없어서는 안될 필수 아이템입니다.";
            break;
        case 6:
            ConnectTipSprite.spriteName = "item_whistle";
            ConnectTipSprite.MakePixelPerfect();
            ConnectTipSprite.transform.localScale = Vector3.one * 1.2f;
            ConnectTipLabel.text = "[호루라기] 위급할때 사용해보세요. 놀라운일이 벌어진답니다. 화면에 있는 바다 친구들이 모두 한줄로 모입니다.";
            break;
        case 7:
            // The booster tip sprite uses a larger scale, 1.6 instead of 1.2.
            ConnectTipSprite.spriteName = "booster_effec03";
            ConnectTipSprite.MakePixelPerfect();
            ConnectTipSprite.transform.localScale = Vector3.one * 1.6f;
            ConnectTipLabel.text = "[부스터] 숨어 있는 최고의 아이템을 찾아 보세요. 고득점을 원하는 사용자들에게는 숨어 있는 부스터를 찾아 보세요.  놀라운 효과를 발휘합니다.";
            break;
        }
        
    }

    /// <summary>
    /// Builds the popup for enFlag and starts its work. Widgets are looked up afresh, flags are set
    /// so Update waits, and the flag's query builder runs. FriendInviteHeart, SendFriendMessage and
    /// SendFriendProudMessage start nothing here and wait for a callback or for isCalculating to be
    /// cleared.
    /// </summary>
    public void SetConnectPopupPage(ConnectFlag enFlag)
    {
        // Stops Update while the widget references are replaced, so it never reads a half-updated
        // set.
        isCalculating = false;
        bLoading = false;
        fLoadingUpdateTime = 0.0f;

		ConnectLabel = GetLabelObjectComponent("ConnectLabel");
		ConnectBlackSprite = GetSpriteObjectComponent("ConnectBlackSprite");
        ConnectLoadingSprite = GetSpriteObjectComponent("ConnectLoadingSprite");

        // Find cannot see inactive objects. The first call finds and caches the panel; later calls
        // reactivate it so its child sprites can be found, and it is hidden again below.
        if (ConnectItemCombObject == null) 
        {
            ConnectItemCombObject = GameObject.Find("ConnectItemCombObject");        
        }
        else
            ConnectItemCombObject.SetActive(true);

        for (int i = 0; i < 3; i++)
        {
            // Child sprites are named ConnectItemSprite1 to ConnectItemSprite3 and fill indices 0
            // to 2.
            string strSpriteObject = string.Format("ConnectItemSprite" + (i + 1).ToString());
            ConnectItemSprite[i] = GetSpriteObjectComponent(strSpriteObject);
        }
        ConnectLoadSprite = GetSpriteObjectComponent("ConnectLoadSprite");
        ConnectItemLabel = GetLabelObjectComponent("ConnectItemLabel");
        ConnectTipSprite = GetSpriteObjectComponent("ConnectTipSprite");
        ConnectTipLabel = GetLabelObjectComponent("ConnectTipLabel");

        // Hidden for every flag. Only StartGame shows it again, through SetConnectItemComb.
        ConnectItemCombObject.SetActive(false);

        // Marked busy before any query starts, so Update cannot act on the new flag early.
        // isWaitingQuery starts false for the invite and send callbacks.
        isCalculating = true;
        isWaitingQuery = false;
        bLoading = true;
        CurrentFlag = enFlag;
        // Default dim level of the backdrop. StartGame raises it to 1 for a fully opaque cover.
        ConnectBlackSprite.alpha = 0.6392157f;

        if (CurrentFlag == ConnectFlag.StartGame)
        {
            ConnectLabel.text = "게임 시작을 준비 중이에요~";
            ConnectBlackSprite.alpha = 1.0f;
            // Shows the tip panel while the start query runs and during the 3 s hold set in
            // Update.
            SetConnectItemComb();
            ThreadedStartGameQuery();
        }
        else if (CurrentFlag == ConnectFlag.EndGame)
        {
            ConnectLabel.text = "결과를 기록 할게요~";
            ThreadedEndGameQuery();
        }
        else if (CurrentFlag == ConnectFlag.OperatorGift)
        {
            ConnectLabel.text = string.Empty;
            OperatorGiftQuery();
        }
        else if (CurrentFlag == ConnectFlag.MailboxAddHeart)
        {
            ConnectLabel.text = string.Empty;
            ThreadedHeartQuery();
        }
        else if (CurrentFlag == ConnectFlag.MailboxAllAddHeart)
        {
            ConnectLabel.text = string.Empty;
            ThreadedAllMailboxQuery();
        }
        else if (CurrentFlag == ConnectFlag.FriendInviteHeart)
        {
            ConnectLabel.text = string.Empty;
        }
        else if (CurrentFlag == ConnectFlag.AddHeart)
        {
            ConnectLabel.text = string.Empty;
            ThreadedLeftTimeHeartQuery();
        }
        else if (CurrentFlag == ConnectFlag.SendFriendMessage)
        {
            ConnectLabel.text = string.Empty;
        }
        else if (CurrentFlag == ConnectFlag.SendFriendMessageSuccess)
        {
            ConnectLabel.text = string.Empty;
            // Send points are awarded only while MaxSendPoint is 200 or less. Otherwise the step
            // ends at once with no query, and Update shows the message on its next frame.
            if (MainRootScript.MaxSendPoint <= 200)
            {
                GiftPointPos = 2;
                SetGiftPointQuery();
            }
            else
            {
                isWaitingQuery = false;
                isCalculating = false;
            }
        }
        else if (CurrentFlag == ConnectFlag.SendFriendProudMessage)
        {
            ConnectLabel.text = string.Empty;
        }
        else if (CurrentFlag == ConnectFlag.SendFriendProudMessageSuccess)
        {
            ConnectLabel.text = string.Empty;
            // Boast points follow the same rule with a cap of 100.
            if (MainRootScript.MaxBoastPoint <= 100)
            {
                GiftPointPos = 1;
                SetGiftPointQuery();
            }
            else
            {
                isWaitingQuery = false;
                isCalculating = false;
            }
        }
        else if (CurrentFlag == ConnectFlag.UpgradeCharac)
        {
            ConnectLabel.text = string.Empty;
            UpgradeCharacQuery();
        }
        else if (CurrentFlag == ConnectFlag.UpgradeWhale)
        {
            ConnectLabel.text = string.Empty;
            UpgradeWhaleQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyGold)
        {
            ConnectLabel.text = string.Empty;
            PurchaseGoldQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyCoin)
        {
            ConnectLabel.text = string.Empty;
            PurchaseCoinQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyCash)
        {
            ConnectLabel.text = string.Empty;
            // Pearl purchases go through the payment coroutine first. The database is updated only
            // later, in PurchaseSuccess.
            requestTransactionData();
        }
        else if (CurrentFlag == ConnectFlag.BuyDayFreepass)
        {
            ConnectLabel.text = string.Empty;
            PurchaseDayFreepassQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyWeekFreepass)
        {
            ConnectLabel.text = string.Empty;
            PurchaseWeekFreepassQuery();
        }
        else if (CurrentFlag == ConnectFlag.DrawReward)
        {
            ConnectLabel.text = string.Empty;
            DrawRewardQuery();
        }
        else if (CurrentFlag == ConnectFlag.TodayMissionClear)
        {
            ConnectLabel.text = string.Empty;
            SetTodayMissionQuery();
        }
        else if (CurrentFlag == ConnectFlag.GetGiftCash)
        {
            ConnectLabel.text = string.Empty;
            GetGiftCashQuery();
        }
        else if (CurrentFlag == ConnectFlag.GiftCash)
        {
            ConnectLabel.text = string.Empty;
            GiftCashQuery();
        }
        else if (CurrentFlag == ConnectFlag.GameReview)
        {
            ConnectLabel.text = string.Empty;
            SetReviewQuery();
        }
        else if (CurrentFlag == ConnectFlag.FacebookLink)
        {
            ConnectLabel.text = string.Empty;
            SetFacebookLinkQuery();
        }
        else if (CurrentFlag == ConnectFlag.Coupon)
        {
            ConnectLabel.text = string.Empty;
            SetCouponQuery();
        }
        else if (CurrentFlag == ConnectFlag.Booster)
        {
            ConnectLabel.text = string.Empty;
            SetBoosterQuery();
        }
        else if (CurrentFlag == ConnectFlag.NameChange)
        {
            ConnectLabel.text = string.Empty;
            SetNameChangeQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyCaviar)
        {
            ConnectLabel.text = string.Empty;
            PurchaseCaviarQuery();
        }
        else if (CurrentFlag == ConnectFlag.UpgradeCaviar)
        {
            ConnectLabel.text = string.Empty;
            UpgradeCaviarQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyInvenSlot)
        {
            ConnectLabel.text = string.Empty;
            PurchaseInvenSlotQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyCaviarSlot)
        {
            ConnectLabel.text = string.Empty;
            PurchaseCaviarSlotQuery();
        }
        else if (CurrentFlag == ConnectFlag.SellCaviar)
        {
            ConnectLabel.text = string.Empty;
            SellCaviarQuery();
        }
        else if (CurrentFlag == ConnectFlag.EquipCaviar)
        {
            ConnectLabel.text = string.Empty;
            // Equipping runs with the backdrop and spinner hidden, so the popup does not cover the
            // screen.
            ConnectBlackSprite.enabled = false;
            ConnectLoadingSprite.enabled = false;
            EquipCaviarQuery();
        }

        // Picks the first frame of the animation Update will continue, using the same label-text
        // test.
        if (ConnectLabel.text.Length > 0)
        {
            ConnectLoadingSprite.spriteName = ConnectLoadingTurtleTextureList.turtle0.ToString();
            ConnectLoadingSprite.MakePixelPerfect();
        }
        else
        {
            ConnectLoadingSprite.spriteName = ConnectLoadingTextureList.loading0.ToString();
            ConnectLoadingSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Builds one UPDATE for the player row at game start: play count, heart timer, currency
    /// totals, booster reset and the items placed in the three slots.
    /// </summary>
    private void ThreadedStartGameQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        // Incremented in memory before being written, so MainRoot and the row agree.
        MainRootScript.PlayGameCount++;
        strStateItem += "AP_UserBaseTableInfo.PlayGameCount=" + MainRootScript.PlayGameCount.ToString();
        // strLeftHeartTime is written unquoted. A value of 2 characters or fewer, such as "0", is
        // written as 0 instead.
        if (MainRootScript.strLeftHeartTime.Length > 2)
        {
            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime;
        }
        else
        {
            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + 0;
        }

        strStateItem += ", AP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        // The booster resets to 0 for every new game, both in memory and in the row.
        DataManagerScript.GameBoosterType = 0;
        strStateItem += ", AP_UserBaseTableInfo.GameBoosterType=" + DataManagerScript.GameBoosterType.ToString();
        strStateItem += ", AP_UserBaseTableInfo.CurrentWhaleState=" + DataManagerScript.CurrentWhaleState.ToString();

        // A slot value of -1 means empty. A filled slot with a free count above 0 spends one free
        // copy and writes the new count. Otherwise the item's ItemPoint is credited through
        // GetGiftPoint.
        for (int i = 0; i < 3; i++)
        {
            if (UIItemSelectScript.GameItemSlot[i] != -1)
            {
                if (ItemDataScript.ItemDataList[UIItemSelectScript.GameItemSlot[i]].ItemCount > 0)
                {
                    ItemDataScript.ItemDataList[UIItemSelectScript.GameItemSlot[i]].ItemCount--;
                    strStateItem += GetFreeItemUseQueryString(UIItemSelectScript.GameItemSlot[i]);
                }
                else
                {
                    GetGiftPoint(ItemDataScript.ItemDataList[UIItemSelectScript.GameItemSlot[i]].ItemPoint);
                }
            }

            strStateItem += ", AP_UserBaseTableInfo.RewardCount=" + MainRootScript.RewardCount.ToString();

            strStateItem += ", AP_UserBaseTableInfo.CurrentPoint=" + MainRootScript.CurrentPoint.ToString();
            strStateItem += ", AP_UserBaseTableInfo.TotalPoint=" + MainRootScript.TotalPoint.ToString();
        }

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

	/// <summary>
	/// Applies a finished game: experience and level, gold, event and treasure gifts, ship level,
	/// level-up bonuses, the weekly score snapshot and best scores. Everything is written to both
	/// the user row and the score row in one UPDATE.
	/// </summary>
	private void ThreadedEndGameQuery()
    {	        
        // Example: CurrentExp 80, nAddExp 50 and a requirement of 100 give 130 >= 100. The level
        // rises once and 30 exp carries over. The while loop repeats for further levels, reading
        // the requirement again after each increment.
        int nAddExp = DataManagerScript.GetAddExp();

        int endCurrentExp = MainRootScript.CurrentExp + nAddExp;
        int endNextLevelExp = DataManagerScript.CurrentLevelExp();
        UIResultScript.bLevelUp = false;

        if (endNextLevelExp <= endCurrentExp)
        {
            UIResultScript.bLevelUp = true;
            MainRootScript.CurrentExp = endCurrentExp - endNextLevelExp;
            MainRootScript.CurrentLevel++;

            endNextLevelExp = DataManagerScript.CurrentLevelExp();
            while (endNextLevelExp <= MainRootScript.CurrentExp)
            {
                MainRootScript.CurrentExp = MainRootScript.CurrentExp - endNextLevelExp;
                MainRootScript.CurrentLevel++;
                endNextLevelExp = DataManagerScript.CurrentLevelExp();
            }

            // Reaching level 3, 6 or 9 raises the review prompt if the player has not reviewed
            // yet. This check runs only on the level-up path.
            if (MainRootScript.CurrentLevel == 3 || MainRootScript.CurrentLevel == 6 || MainRootScript.CurrentLevel == 9)
            {
                if (MainRootScript.GameReview == 0)
                    GUIManagerScript.bReview = true;
            }
            
            // Level is clamped to 120 after all increments, so a multi-level jump cannot pass it.
            if (MainRootScript.CurrentLevel >= 120) 
            {
                MainRootScript.CurrentLevel = 120;
            }
        }
        else
        {
            MainRootScript.CurrentExp = endCurrentExp;
        }
        UIStartMenuScript.DrawCurrentLevel = MainRootScript.CurrentLevel;

        int nScore = DataManagerScript.GetCurrentScore();
        int nAddGold = DataManagerScript.GetAddGold();
        // Earned gold goes only into the statement; MainRootScript.TotalGold is not changed in
        // this method.
        int endTotalGold = MainRootScript.TotalGold + nAddGold;
        // Game end time is stored as the DateTime binary value in text form. The same string fills
        // both tables' LeftGameTime columns below.
        MainRootScript.strLeftGameTime = MainRootScript.CurrentDateTime.ToBinary().ToString();

        string strStatement = "UPDATE AP_UserBaseTableInfo, AP_ScoreTableInfo";
        string strStateItem = " SET ";
        strStateItem += "AP_UserBaseTableInfo.LeftGameTime=" + MainRootScript.strLeftGameTime;
        strStateItem += ", AP_UserBaseTableInfo.CurrentExp=" + MainRootScript.CurrentExp.ToString();
        strStateItem += ", AP_UserBaseTableInfo.CurrentLevel=" + MainRootScript.CurrentLevel.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalGold=" + endTotalGold.ToString();

        // One-time event gift. EventCount goes from 0 to 1, and a mailbox row with GiftCash 10 and
        // Invited 3 is posted on its own coroutine.
        if (MainRootScript.GameEventState == 1 && MainRootScript.EventCount == 0)
        {
            MainRootScript.EventCount++;
            strStateItem += ", AP_UserBaseTableInfo.EventCount=" + MainRootScript.EventCount.ToString();
            string query = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, GiftCash, Invited) " +
                " VALUES('{0}', '{1}', '{2}', '{3}', '{4}')", 
                EscapeSqlValue(MainRootScript.UniqueName.ToString()),
                "운영자", MainRootScript.CurrentDateTime.ToBinary().ToString(),
                10, 3);
            StartCoroutine(FriendInviteGiftQuery(query));
        }

        // Defense mode posts one mailbox row per earned treasure in the GiftCaviar column, and
        // keeps the highest ClearShipLevel reached.
        if (MainRootScript.bDefenseMode)
        {
            if (ShipScript.EarnTreasureList.Count > 0)
            {
                for (int i = 0; i < ShipScript.EarnTreasureList.Count; i++)
                {
                    string query = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, GiftCaviar, Invited) " +
                        " VALUES('{0}', '{1}', '{2}', '{3}', '{4}')", 
                        EscapeSqlValue(MainRootScript.UniqueName.ToString()),
                        "운영자", MainRootScript.CurrentDateTime.ToBinary().ToString(),
                        ShipScript.EarnTreasureList[i], 3);
                    StartCoroutine(FriendInviteGiftQuery(query));
                }
            }

            if (UIResultScript.ResultShipLevel > MainRootScript.ClearShipLevel)
            {
                MainRootScript.ClearShipLevel = UIResultScript.ResultShipLevel;
            }
            strStateItem += ", AP_UserBaseTableInfo.ClearShipLevel=" + MainRootScript.ClearShipLevel.ToString();
        }

        // Level-up bonus, written to the statement only: heart timer 0, TotalHeart raised to 5 if
        // below 5 (otherwise kept), and TotalCash plus 1.
        if (UIResultScript.bLevelUp)
        {
            int HeartMax = 5;
            int nTotalCash = MainRootScript.TotalCash + 1;

            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + 0;
            if (MainRootScript.TotalHeart < 5)
                strStateItem += ", AP_UserBaseTableInfo.TotalHeart=" + HeartMax.ToString();
            else
                strStateItem += ", AP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart.ToString();

            strStateItem += ", AP_UserBaseTableInfo.TotalCash=" + nTotalCash.ToString();
        }

        // Finds the next Thursday strictly after today. Monday gives 4 - 1 = 3 days, Friday gives
        // 4 - 5 + 7 = 6, and Thursday itself gives 0 + 7. BeforeThursdayTime is 7 days earlier:
        // the latest Thursday midnight on or before today.
        System.DateTime NextThursdayTime = MainRootScript.CurrentDateTime.Date;
        int nDiffDays = DayOfWeek.Thursday - NextThursdayTime.DayOfWeek;
        if (nDiffDays <= 0)
            nDiffDays = nDiffDays + 7;

        NextThursdayTime = NextThursdayTime.AddDays(nDiffDays);

        System.DateTime BeforeThursdayTime = NextThursdayTime.AddDays(-7);

        // If the stored start time, a DateTime binary string, is earlier than that Thursday, the
        // old TotalScore is saved as LastWeekScore.
        if(MainRootScript.strStartGameTime.Length > 2)
        {
            long temp = Convert.ToInt64(MainRootScript.strStartGameTime);
            System.DateTime StartGameDataTime = DateTime.FromBinary(temp);
            TimeSpan tmpTS2 = StartGameDataTime.Subtract(BeforeThursdayTime);
            double TotalSecondsWeek = tmpTS2.TotalSeconds;
            if (TotalSecondsWeek < 0.0f)
            {
                strStateItem += ", AP_UserBaseTableInfo.LastWeekScore=" + MainRootScript.TotalScore.ToString();
            }
        }

        // Only a score better than TotalScore is written. One that also beats HighScore updates
        // both high score columns. For game center users it also calls SetLeaderBoard on the
        // Android activity through Unity's AndroidJavaClass bridge.
        if (MainRootScript.TotalScore < nScore)
        {
            strStateItem += ", AP_UserBaseTableInfo.TotalScore=" + nScore.ToString();
            strStateItem += ", AP_ScoreTableInfo.TotalScore=" + nScore.ToString();
            DataManagerScript.SetUserScore(nScore);
            if (MainRootScript.HighScore < nScore)
            {
                MainRootScript.HighScore = nScore;
                if (MainRootScript.bGameCenterUser)
                {
                    string paramStr_1 = "HighScore";
                    string paramStr_2 = MainRootScript.HighScore.ToString();
                    AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
                    currentActivity.Call("SetLeaderBoard", paramStr_1, paramStr_2, false);
                }
                strStateItem += ", AP_UserBaseTableInfo.HighScore=" + nScore.ToString();
                strStateItem += ", AP_ScoreTableInfo.HighScore=" + nScore.ToString();
            }
        }

        // The dictionary indexer throws if the player's own entry is missing from
        // dicScoreTableList.
        ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName].userLevel = MainRootScript.CurrentLevel;

        strStateItem += ", AP_ScoreTableInfo.LeftGameTime=" + MainRootScript.strLeftGameTime;
        // The date is a quoted literal in a fixed format. Text values are quoted and passed
        // through EscapeSqlValue.
        strStateItem += ", AP_ScoreTableInfo.LeftGameDateTime='" + MainRootScript.CurrentDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
        strStateItem += ", AP_ScoreTableInfo.userLevel=" + MainRootScript.CurrentLevel.ToString();
        strStateItem += ", AP_ScoreTableInfo.userImageUrl='" + EscapeSqlValue(MainRootScript.userURL) + "'";
        strStateItem += ", AP_ScoreTableInfo.userNickName='" + EscapeSqlValue(MainRootScript.userName.ToString()) + "'";

        strStatement += strStateItem;
        // The two-table UPDATE needs both UserID conditions to tie each table to the same player.
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        strStatement += " AND AP_ScoreTableInfo.UserID=" + MainRootScript.UserID.ToString();

        SqlTableScript.UpdateQueryString(strStatement);
	}

	/// <summary>
	/// Invite reward: one more TotalHeart and InviteCount in memory and in the row, plus milestone
	/// mailbox gifts.
	/// </summary>
	private void FriendInviteHeartQuery()
    {
		string strStatement = "UPDATE AP_UserBaseTableInfo";
		string strStateItem = " SET ";

		MainRootScript.TotalHeart ++;
        MainRootScript.InviteCount++;

        UIAddFriendScript.UpdateInviteFriend();

		strStateItem += "AP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart.ToString();
        strStateItem += ",AP_UserBaseTableInfo.InviteCount=" + MainRootScript.InviteCount.ToString();

        // Exactly 10, 20 and 30 invites insert rows with GiftGold 1000, GiftGold 1500 and GiftCash
        // 20, each with Invited 3 and the fixed SendUniqueName. Update shows the matching
        // messages.
        if (MainRootScript.InviteCount == 10)
        {
            string query = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, GiftGold, Invited) " +
                " VALUES('{0}', '{1}', '{2}', '{3}', '{4}')",
                EscapeSqlValue(MainRootScript.UniqueName.ToString()),
                "운영자", MainRootScript.CurrentDateTime.ToBinary().ToString(),
                1000, 3);
            StartCoroutine(FriendInviteGiftQuery(query));
        }
        if (MainRootScript.InviteCount == 20)
        {
            string query = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, GiftGold, Invited) " +
                " VALUES('{0}', '{1}', '{2}', '{3}', '{4}')",
                EscapeSqlValue(MainRootScript.UniqueName.ToString()),
                "운영자", MainRootScript.CurrentDateTime.ToBinary().ToString(),
                1500, 3);
            StartCoroutine(FriendInviteGiftQuery(query));
        }
        if (MainRootScript.InviteCount == 30)
        {
            string query = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, GiftCash, Invited) " +
                 " VALUES('{0}', '{1}', '{2}', '{3}', '{4}')",
                 EscapeSqlValue(MainRootScript.UniqueName.ToString()),
                 "운영자", MainRootScript.CurrentDateTime.ToBinary().ToString(),
                 20, 3);
            StartCoroutine(FriendInviteGiftQuery(query));
        }

		// At 5 or more hearts, the heart timer string is reset to "0" and stored with the rest.
		if(MainRootScript.TotalHeart >= 5)
		{
			MainRootScript.strLeftHeartTime = "0";
			strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime.ToString();
		}

		strStatement += strStateItem;
		strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
		SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Posts one statement as a form with type, database, statement and data fields to the remote
    /// wrapper script, ending when the request completes. Callers start it with StartCoroutine and
    /// do not wait, so these rows are written separately from the main UPDATE.
    /// </summary>
    public IEnumerator FriendInviteGiftQuery(string query)
    {
        string RemoteScriptUrl = "http://www.game-server.example/xe/APGame/v10/selectupdatequerywrapper.php";

        WWWForm PostForm = new WWWForm();
        PostForm.AddField("mswtype", "singlequery");
        PostForm.AddField("mswdatabase", "cynelor");
        PostForm.AddField("mswstatement", query);
        PostForm.AddField("mswdata", "n.d.");

        WWW wwwRequest = new WWW(RemoteScriptUrl, PostForm);

        yield return wwwRequest;
    }

    /// <summary>
    /// A message is stored as two mirrored rows: player to friend with Invited 0, and friend to
    /// player with Invited 1. Both are handed to InsertQueryString in one call.
    /// </summary>
    private void SendFriendMessageQuery()
    {
        string insertQueryStr = string.Format("INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, Invited) VALUES('{0}', '{1}', '{2}', '{3}')", EscapeSqlValue(MainRootScript.UniqueName.ToString()), EscapeSqlValue(Convert.ToString(ScoreTableScript.SendMessageFriendID)), MainRootScript.CurrentDateTime.ToBinary().ToString(), 0);
        string insertQueryStr2 = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, Invited) VALUES('{0}', '{1}', '{2}', '{3}')", EscapeSqlValue(Convert.ToString(ScoreTableScript.SendMessageFriendID)), EscapeSqlValue(MainRootScript.UniqueName.ToString()), MainRootScript.CurrentDateTime.ToBinary().ToString(), 1);
        SqlTableScript.InsertQueryString(insertQueryStr, insertQueryStr2);
    }

    /// <summary>
    /// MailboxAddHeart: stores the current TotalHeart and resets the heart timer at 5 or more.
    /// </summary>
    private void ThreadedHeartQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        strStateItem += "AP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart.ToString();
        if (MainRootScript.TotalHeart >= 5)
        {
            MainRootScript.strLeftHeartTime = "0";
            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime.ToString();
        }

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Writes TotalHeart, TotalGold, TotalCash and PurchaseCash together, so whatever the mailbox
    /// claim changed in MainRoot is stored.
    /// </summary>
    private void ThreadedAllMailboxQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        strStateItem += "AP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.PurchaseCash=" + MainRootScript.PurchaseCash.ToString();
        if (MainRootScript.TotalHeart >= 5)
        {
            MainRootScript.strLeftHeartTime = "0";
            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime.ToString();
        }

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Kinds 0 to 2 write the cash, gold or heart total already held in MainRoot. Kind 3 draws a
    /// gacha result with OperatorGiftCount, hands it to UIRewardScript and writes only what that
    /// result grants.
    /// </summary>
    private void OperatorGiftQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        if (OperatorGiftType == 0)
        {
            strStateItem += "AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        }
        else if (OperatorGiftType == 1)
        {
            strStateItem += "AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        }
        else if (OperatorGiftType == 2)
        {
            strStateItem += "AP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart.ToString();
        }
        else if (OperatorGiftType == 3)
        {
            ItemGachaData TreasureData = ItemDataScript.GetRandomGacha(OperatorGiftCount);
            UIRewardScript.TreasureData = TreasureData;
            
            switch (TreasureData.GachaType)
            { 
            case GachaItemType.Gold:
            {
                int nTotalGold = MainRootScript.TotalGold;           
                // Gold and pearl results are added in the statement only, not to MainRoot.
                nTotalGold += TreasureData.GachaQuantity;
                strStateItem += "AP_UserBaseTableInfo.TotalGold=" + nTotalGold.ToString();
            } break;
            case GachaItemType.Pearl:
            {
                int nTotalCash = MainRootScript.TotalCash;
                nTotalCash += TreasureData.GachaQuantity;
                strStateItem += "AP_UserBaseTableInfo.TotalCash=" + nTotalCash.ToString();
            } break;
            // Shell and Item results add no column here.
            case GachaItemType.Shell:
                break;
            case GachaItemType.Caviar:
            {
                int nSlotPos = 0;

                // Caviar quantity 0, 1 or 2 picks the caviar ID for grade "c", "b" or "a"; any
                // other quantity keeps slot 0. AddCaviar runs before the caviar strings are read,
                // so its changes are what get written.
                if (TreasureData.GachaQuantity == 0)
                    nSlotPos = CaviarScript.GetCaviarID("c");
                else if(TreasureData.GachaQuantity == 1)
                    nSlotPos = CaviarScript.GetCaviarID("b");
                else if(TreasureData.GachaQuantity == 2)
                    nSlotPos = CaviarScript.GetCaviarID("a");

                UIRewardScript.RewardCaviarPos = nSlotPos;

                UIInvenScript.AddCaviar(nSlotPos);
                strStateItem += "AP_UserBaseTableInfo.CaviarSlotID='" + MainRootScript.CaviarSlotID + "'"; 
                strStateItem += ", AP_UserBaseTableInfo.CaviarID='" + MainRootScript.CaviarID + "'";
                strStateItem += ", AP_UserBaseTableInfo.CaviarLevel='" + MainRootScript.CaviarLevel + "'";
                strStateItem += ", AP_UserBaseTableInfo.CaviarBookList='" + MainRootScript.CaviarBookList + "'";
            }break;
            case GachaItemType.Item:
                break;
            }
        }

        if (MainRootScript.TotalHeart >= 5)
        {
            MainRootScript.strLeftHeartTime = "0";
            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime.ToString();
        }

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// AddHeart: stores TotalHeart and the heart timer, using the same 2-character rule as
    /// ThreadedStartGameQuery.
    /// </summary>
    private void ThreadedLeftTimeHeartQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        strStateItem += "AP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart.ToString();

        if (MainRootScript.strLeftHeartTime.Length > 2)
        {
            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime.ToString();
        }
        else
        {
            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + 0;
        }

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    private void UpgradeCharacQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        // The cost is looked up before the level rises, so it is the price for the current level.
        int nNeedGold = DataManagerScript.GetUpgradeStateNeedGold(UIUpgradeScript.SelectedUpgradeState);
        MainRootScript.TotalGold -= nNeedGold;
        strStateItem += "AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();

        // Each case raises the selected upgrade by one, caps it at 10 and writes its own column.
        // An index with no case changes no level.
        switch (UIUpgradeScript.SelectedUpgradeState)
        {
            case (int)GameDataManager.UpgradeKeyIndex.UPGRADE_HINTTHROW:
                DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState]++;
                if (DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] >= 10)
                {
                    DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] = 10;
                }
                strStateItem += ", AP_UserBaseTableInfo.HintUpgradeLevel=" + DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState].ToString();                
                break;
            case (int)GameDataManager.UpgradeKeyIndex.UPGRADE_CREATESHELL:
                DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState]++;
                if (DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] >= 10)
                {
                    DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] = 10;
                }
                strStateItem += ", AP_UserBaseTableInfo.CreateShellUpgradeLevel=" + DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState].ToString();                
                break;
            case (int)GameDataManager.UpgradeKeyIndex.UPGRADE_MANYLINKCREATE:
                DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState]++;
                if (DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] >= 10)
                {
                    DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] = 10;
                }
                strStateItem += ", AP_UserBaseTableInfo.LinkRandomUpgradeLevel=" + DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState].ToString();                
                break;
            case (int)GameDataManager.UpgradeKeyIndex.UPGRADE_FEVERTIME:
                DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState]++;
                if (DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] >= 10)
                {
                    DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] = 10;
                }
                strStateItem += ", AP_UserBaseTableInfo.FeverTimeUpgradeLevel=" + DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState].ToString();
                break;
            case (int)GameDataManager.UpgradeKeyIndex.UPGRADE_COMBODEALY:
                DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState]++;
                if (DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] >= 10)
                {
                    DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] = 10;
                }
                strStateItem += ", AP_UserBaseTableInfo.ComboDealyUpgradeLevel=" + DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState].ToString();
                break;
            case (int)GameDataManager.UpgradeKeyIndex.UPGRADE_GOLDINCREASE:
                DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState]++;
                if (DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] >= 10)
                {
                    DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] = 10;
                }
                strStateItem += ", AP_UserBaseTableInfo.GoldIncreaseUpgradeLevel=" + DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState].ToString();
                break;
            case (int)GameDataManager.UpgradeKeyIndex.UPGRADE_LASTPANGSCORE:
                DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState]++;
                if (DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] >= 10)
                {
                    DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] = 10;
                }
                strStateItem += ", AP_UserBaseTableInfo.LastPangScoreUpgradeLevel=" + DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState].ToString();
                break;
        }
        
        // Gift points use the new level: 10 below level 6, otherwise 20. For example, going from 5
        // to 6 earns 20.
        int giftPoint = 0;
        if (DataManagerScript.CurrentUpgradeLevel[UIUpgradeScript.SelectedUpgradeState] < 6)
            giftPoint = 10;
        else
            giftPoint = 20;

        GiftPointPos = 0;
        strStateItem += GetGiftPointQueryString(giftPoint);

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    private void UpgradeWhaleQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        // Buy type 0 charges TotalGold and type 1 charges TotalCash, using the same price value.
        // Any other type charges nothing.
        int nNeedType = DataManagerScript.GetWhaleStateBuyType(UIWhaleScript.SelectedWhaleState);
        int nNeedGold = DataManagerScript.GetWhaleStateNeedGold(UIWhaleScript.SelectedWhaleState);

        if (nNeedType == 0)
        {
            MainRootScript.TotalGold -= nNeedGold;
            strStateItem += "AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        }
        else if (nNeedType == 1)
        {
            MainRootScript.TotalCash -= nNeedGold;
            strStateItem += "AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        }

        // Each creature is capped at level 6. Index 4 has no column and changes nothing.
        switch (UIWhaleScript.SelectedWhaleState)
        {
            case (int)MainRoot.WhaleStateType.Whale:
                DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState]++;
                if (DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] >= 6)
                {
                    DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] = 6;
                }
                strStateItem += ", AP_UserBaseTableInfo.WhaleLevel=" + DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState].ToString();                
                break;
            case (int)MainRoot.WhaleStateType.KillerWhale:
                DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState]++;
                if (DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] >= 6)
                {
                    DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] = 6;
                }
                strStateItem += ", AP_UserBaseTableInfo.KillerWhaleLevel=" + DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState].ToString();                
                break;
            case (int)MainRoot.WhaleStateType.Shark:
                DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState]++;
                if (DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] >= 6)
                {
                    DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] = 6;
                }
                strStateItem += ", AP_UserBaseTableInfo.SharkLevel=" + DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState].ToString();
                break;
            case (int)MainRoot.WhaleStateType.MantaRay:
                DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState]++;
                if (DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] >= 6)
                {
                    DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] = 6;
                }
                strStateItem += ", AP_UserBaseTableInfo.MantaRayLevel=" + DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState].ToString();
                break;
            case 4:                
                break;
        }

        // Points are 20 while the new level is below 4, otherwise 40.
        int giftPoint = 0;
        if (DataManagerScript.CurrentWhaleLevel[UIWhaleScript.SelectedWhaleState] < 4)
            giftPoint = 20;
        else
            giftPoint = 40;

        GiftPointPos = 0;
        strStateItem += GetGiftPointQueryString(giftPoint);

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Trades TotalCash for gold at the row UIGoldBuyScript selected, and adds that row's gift
    /// points in bucket 0.
    /// </summary>
    private void PurchaseGoldQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        MainRootScript.TotalCash -= PriceTableDataScript.GoldDataList[UIGoldBuyScript.nPurchaseItemPos].NeedPearl;
        MainRootScript.TotalGold += PriceTableDataScript.GoldDataList[UIGoldBuyScript.nPurchaseItemPos].PurchaseGold;
        strStateItem += "AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        GiftPointPos = 0;
        strStateItem += GetGiftPointQueryString(PriceTableDataScript.GoldDataList[UIGoldBuyScript.nPurchaseItemPos].GoldGiftPoint);
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Same exchange for hearts. At 5 or more hearts the timer is also reset.
    /// </summary>
    private void PurchaseCoinQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        MainRootScript.TotalCash -= PriceTableDataScript.HeartDataList[UICoinBuyScript.nPurchaseItemPos].NeedPearl;
        MainRootScript.TotalHeart += PriceTableDataScript.HeartDataList[UICoinBuyScript.nPurchaseItemPos].PurchaseHeart;
        strStateItem += "AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart.ToString();
        GiftPointPos = 0;
        strStateItem += GetGiftPointQueryString(PriceTableDataScript.HeartDataList[UICoinBuyScript.nPurchaseItemPos].HeartGiftPoint);
        if (MainRootScript.TotalHeart >= 5)
        {
            MainRootScript.strLeftHeartTime = "0";
            strStateItem += ", AP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime.ToString();
        }
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// PurchasePearl is added to TotalCash and PearlPrice to the running PurchaseCash total, both
    /// in memory and in the row.
    /// </summary>
    private void PurchaseCashQuery(int pid)
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        int nTotalCash = MainRootScript.TotalCash;
        int nPurchasePrice = MainRootScript.PurchaseCash;

        purchaseCashPos = pid;

        nTotalCash += PriceTableDataScript.PearlDataList[purchaseCashPos].PurchasePearl;
        nPurchasePrice += PriceTableDataScript.PearlDataList[purchaseCashPos].PearlPrice;

        strStateItem += "AP_UserBaseTableInfo.TotalCash=" + nTotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.PurchaseCash=" + nPurchasePrice.ToString();
        MainRootScript.TotalCash = nTotalCash;
        MainRootScript.PurchaseCash = nPurchasePrice;
        
        FenretoPurchaseDataList.Clear();

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// The pass start time is the current DateTime binary, and PurchaseCash rises by a fixed 4900.
    /// InitLeftFreepassTime runs after the time is set and before the statement is sent.
    /// </summary>
    private void PurchaseDayFreepassQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        
        DataManagerScript.LeftTodayFreepassTime = MainRootScript.CurrentDateTime.ToBinary().ToString();
        strStateItem += "AP_UserBaseTableInfo.LeftTodayFreepassTime=" + DataManagerScript.LeftTodayFreepassTime;

        int nPurchasePrice = MainRootScript.PurchaseCash + 4900;
        MainRootScript.PurchaseCash = nPurchasePrice;
        strStateItem += ", AP_UserBaseTableInfo.PurchaseCash=" + nPurchasePrice.ToString();
        
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
		DataManagerScript.InitLeftFreepassTime();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Week pass: the same steps, adding 19800 instead.
    /// </summary>
    private void PurchaseWeekFreepassQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        DataManagerScript.LeftWeekFreepassTime = MainRootScript.CurrentDateTime.ToBinary().ToString();
        strStateItem += "AP_UserBaseTableInfo.LeftWeekFreepassTime=" + DataManagerScript.LeftWeekFreepassTime;

        int nPurchasePrice = MainRootScript.PurchaseCash + 19800;
        MainRootScript.PurchaseCash = nPurchasePrice;
        strStateItem += ", AP_UserBaseTableInfo.PurchaseCash=" + nPurchasePrice.ToString();

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
		DataManagerScript.InitLeftFreepassTime();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Weighted pick over GachaDataList by GachaProb. With weights 50, 30 and 20 the total is 100;
    /// a roll of 65 fails the running sum 50 and passes 80, so index 1 is returned. Zero-weight
    /// entries are never picked, and a zero total gives Random.Range(0, 0) = 0 and a result of 0.
    /// </summary>
    public int GachaProbCount()
    {
        int tmpWholeCount = 0;

        for (int i = 0; i < ItemDataScript.GachaDataList.Length; i++)
        {
            tmpWholeCount += ItemDataScript.GachaDataList[i].GachaProb;
        }

        int randomCount = UnityEngine.Random.Range(0, tmpWholeCount);
        int tmpProbCount = 0;

        for (int i = 0; i < ItemDataScript.GachaDataList.Length; i++)
        {
            tmpProbCount += ItemDataScript.GachaDataList[i].GachaProb;
            if (randomCount < tmpProbCount)
                return i;
        }

        return 0;
    }

    /// <summary>
    /// Spends one reward ticket and applies the reward chosen in UIRewardScript. Item adds one free
    /// copy of RewardItemPos; Shell and Gold add the GachaQuantity2 amount at RewardCountPos to
    /// TotalHeart or TotalGold. Other types add nothing, and cash is rewritten unchanged.
    /// </summary>
    private void DrawRewardQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        MainRootScript.RewardCount--;
        strStateItem += "AP_UserBaseTableInfo.RewardCount=" + MainRootScript.RewardCount.ToString();

        int nTotalGold = MainRootScript.TotalGold;
        int nTotalCash = MainRootScript.TotalCash;
        int endTotalHeart = MainRootScript.TotalHeart;
        switch (ItemDataScript.GachaDataList[UIRewardScript.RewardPos].GachaType)
        {
        case GachaItemType.Item:                
            ItemDataScript.ItemDataList[UIRewardScript.RewardItemPos].ItemCount++;
            strStateItem += GetFreeItemUseQueryString(UIRewardScript.RewardItemPos);
            break;
        case GachaItemType.Shell:
            endTotalHeart += ItemDataScript.GachaDataList[UIRewardScript.RewardPos].GachaQuantity2[UIRewardScript.RewardCountPos].ItemQuantity;
            break;
        case GachaItemType.Gold:
            nTotalGold += ItemDataScript.GachaDataList[UIRewardScript.RewardPos].GachaQuantity2[UIRewardScript.RewardCountPos].ItemQuantity;
            break;
        }

        strStateItem += ", AP_UserBaseTableInfo.TotalCash=" + nTotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalGold=" + nTotalGold.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalHeart=" + endTotalHeart.ToString();

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    private void SetTodayMissionQuery()
    {
    }

    /// <summary>
    /// Kinds 1 to 6 add GiftCash1 to GiftCash6 to TotalCash, and 1100, 5500, 33000, 55000, 33000 or
    /// 55000 to PurchaseCash. Any other kind changes nothing but still writes both columns.
    /// </summary>
    private void GetGiftCashQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        if (GetGiftType == 1)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash1;

            int nGiftPhrice = MainRootScript.PurchaseCash + 1100;
            MainRootScript.PurchaseCash = nGiftPhrice;
        }
        else if (GetGiftType == 2)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash2;

            int nGiftPhrice = MainRootScript.PurchaseCash + 5500;
            MainRootScript.PurchaseCash = nGiftPhrice;
        }
        else if (GetGiftType == 3)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash3;

            int nGiftPhrice = MainRootScript.PurchaseCash + 33000;
            MainRootScript.PurchaseCash = nGiftPhrice;
        }
        else if (GetGiftType == 4)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash4;

            int nGiftPhrice = MainRootScript.PurchaseCash + 55000;
            MainRootScript.PurchaseCash = nGiftPhrice;
        }
        else if (GetGiftType == 5)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash5;

            int nGiftPhrice = MainRootScript.PurchaseCash + 33000;
            MainRootScript.PurchaseCash = nGiftPhrice;
        }
        else if (GetGiftType == 6)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash6;

            int nGiftPhrice = MainRootScript.PurchaseCash + 55000;
            MainRootScript.PurchaseCash = nGiftPhrice;
        }

        strStateItem += "AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.PurchaseCash=" + MainRootScript.PurchaseCash.ToString();

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Posts a mailbox row addressed to the receiver, from this player. CashCount is 5 for the
    /// first purchase ID and 6 for the second, with Invited 2.
    /// </summary>
    private void GiftCashQuery()
    {     
        string query = string.Empty; 
        if (GiftPurchaseID == "0901232261")
        {
            query = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, CashCount, Invited) " +
                " VALUES('{0}', '{1}', '{2}', '{3}', '{4}')",
                EscapeSqlValue(ReceiveUniqueName), EscapeSqlValue(MainRootScript.UniqueName.ToString()),
                MainRootScript.CurrentDateTime.ToBinary().ToString(), 5, 2);
        }
        else if (GiftPurchaseID == "0901232262")
        {
            query = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, CashCount, Invited) " +
                " VALUES('{0}', '{1}', '{2}', '{3}', '{4}')",
                EscapeSqlValue(ReceiveUniqueName), EscapeSqlValue(MainRootScript.UniqueName.ToString()),
                MainRootScript.CurrentDateTime.ToBinary().ToString(), 6, 2);
        }
        SqlTableScript.UpdateQueryString(query);
    }

    /// <summary>
    /// Review reward: 1000 gold and GameReview = 1, in memory and in the row.
    /// </summary>
    private void SetReviewQuery()
    { 
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        MainRootScript.TotalGold += 1000;
        MainRootScript.GameReview = 1;
        strStateItem += "AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        strStateItem += ", AP_UserBaseTableInfo.GameReview=" + 1;
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Link reward: 30 TotalCash and FacebookLink = 1.
    /// </summary>
    private void SetFacebookLinkQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        MainRootScript.TotalCash += 30;
        MainRootScript.FacebookLink = 1;
        strStateItem += "AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.FacebookLink=" + 1;
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Counts the coupon and posts an operator row with GiftCash 20.
    /// </summary>
    private void SetCouponQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        MainRootScript.CouponCount++;
        strStateItem += "AP_UserBaseTableInfo.CouponCount=" + MainRootScript.CouponCount.ToString();

        string couponStr = MainRootScript.CouponValue;
        // A CouponValue of "0" means no coupon has been used and is replaced. Otherwise the new
        // code is appended after a comma, so "A1" followed by "B2" gives "A1,B2".
        if (couponStr == "0")
            couponStr = MainRootScript.NextCouponValue;
        else
            couponStr = couponStr + ',' + MainRootScript.NextCouponValue;

        MainRootScript.CouponValue = couponStr;
        strStateItem += ", AP_UserBaseTableInfo.CouponValue='" + EscapeSqlValue(couponStr) + "'";

        string query = string.Format(" INSERT INTO AP_InviteFriendTableInfo (UniqueName, SendUniqueName, LeftInviteTime, GiftCash, Invited) " +
                " VALUES('{0}', '{1}', '{2}', '{3}', '{4}')",
                EscapeSqlValue(MainRootScript.UniqueName.ToString()),
                "운영자", MainRootScript.CurrentDateTime.ToBinary().ToString(),
                20, 3);
        StartCoroutine(FriendInviteGiftQuery(query));       

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Stores the gold and booster type already set in memory, plus the extra item's free count
    /// when there is one.
    /// </summary>
    private void SetBoosterQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";        
        strStateItem += "AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        strStateItem += ", AP_UserBaseTableInfo.GameBoosterType=" + DataManagerScript.GameBoosterType.ToString();        

        if (UIItemSelectScript.BoosterAddItem != -1)
        { 
            ItemDataScript.ItemDataList[UIItemSelectScript.BoosterAddItem].ItemCount++;
            strStateItem += GetFreeItemUseQueryString(UIItemSelectScript.BoosterAddItem);
        }

        GiftPointPos = 0;
        // Integer division: a BoosterRate of 1, 2 or 3 gives 10, 5 or 3 points.
        int tmpPoint = 10 / BoosterRate;
        strStateItem += GetGiftPointQueryString(tmpPoint);

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Renames the player in both tables, using the same pair of UserID conditions as
    /// ThreadedEndGameQuery.
    /// </summary>
    private void SetNameChangeQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo, AP_ScoreTableInfo";
        string strStateItem = " SET ";
        strStateItem += "AP_UserBaseTableInfo.userName='" + EscapeSqlValue(MainRootScript.userName.ToString()) + "'";
        strStateItem += ", AP_ScoreTableInfo.userNickName='" + EscapeSqlValue(MainRootScript.userName.ToString()) + "'";
        strStateItem += ", AP_ScoreTableInfo.userImageUrl='" + EscapeSqlValue(MainRootScript.userURL.ToString()) + "'";
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        strStatement += " AND AP_ScoreTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Awards 5 points to the bucket in GiftPointPos, which SetConnectPopupPage sets to 1 or 2. For
    /// those buckets the fragment starts with a column rather than a comma, so it must come first
    /// after SET.
    /// </summary>
    private void SetGiftPointQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        strStateItem += GetGiftPointQueryString(5);

        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UserID=" + MainRootScript.UserID.ToString();
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Doubles backslashes and single quotes for use inside a quoted literal, so O'Neil becomes
    /// O''Neil and a\b becomes a\\b. Null is returned as null.
    /// </summary>
    private static string EscapeSqlValue(string value)
    {
        if (value == null)
            return value;

        return value.Replace("\\", "\\\\").Replace("'", "''");
    }

    /// <summary>
    /// Maps an item index to its free-count column and returns ", Column=count" for appending after
    /// other columns. An index with no case returns an empty string.
    /// </summary>
    private string GetFreeItemUseQueryString(int nSlot)
    { 
        string retQueryStr = string.Empty;
        int nItemCount = ItemDataScript.ItemDataList[nSlot].ItemCount;

        switch(nSlot)
        {
            case (int)GameItemDataSettings.ItemList.ITEM_HINT:
                retQueryStr += ", AP_UserBaseTableInfo.FreeHintItem=" + nItemCount.ToString();
                break;
            case (int)GameItemDataSettings.ItemList.ITEM_TIME:
                retQueryStr += ", AP_UserBaseTableInfo.FreeTimeItem=" + nItemCount.ToString();
                break;
            case (int)GameItemDataSettings.ItemList.ITEM_BOMB:
                retQueryStr += ", AP_UserBaseTableInfo.FreeBoomItem=" + nItemCount.ToString();
                break;
            case (int)GameItemDataSettings.ItemList.ITEM_TIME_X_2:
                retQueryStr += ", AP_UserBaseTableInfo.FreeFeverItem=" + nItemCount.ToString();
                break;
            case (int)GameItemDataSettings.ItemList.ITEM_SORT:
                retQueryStr += ", AP_UserBaseTableInfo.FreeLineupItem=" + nItemCount.ToString();
                break;
            case (int)GameItemDataSettings.ItemList.ITEM_SCORE_X_2:
                retQueryStr += ", AP_UserBaseTableInfo.FreeScoreItem=" + nItemCount.ToString();
                break;
            case (int)GameItemDataSettings.ItemList.ITEM_WHISTLE:
                retQueryStr += ", AP_UserBaseTableInfo.FreeWhistleItem=" + nItemCount.ToString();
                break;
        }
        return retQueryStr;
    }

    /// <summary>
    /// In-memory counterpart of GetGiftPointQueryString, with no cap checks. It adds to
    /// CurrentPoint and TotalPoint and turns each full 100 of CurrentPoint into one RewardCount.
    /// For example, 95 + 230 = 325 gives three rewards and leaves 25.
    /// </summary>
    private void GetGiftPoint(int nPoint)
    {
        if (GiftPointPos == 0)
        {
            MainRootScript.ItemPoint += nPoint;
        }

        MainRootScript.CurrentPoint += nPoint;
        MainRootScript.TotalPoint += nPoint;
        if (MainRootScript.CurrentPoint >= 100)
        {            
            MainRootScript.CurrentPoint = MainRootScript.CurrentPoint - 100;
            MainRootScript.RewardCount ++;
            while (MainRootScript.CurrentPoint >= 100)
            {
                MainRootScript.CurrentPoint = MainRootScript.CurrentPoint - 100;
                MainRootScript.RewardCount ++;
            }
        }

        UIStartRankScript.bOnGift = true;
    }

    /// <summary>
    /// Adds nPoint to the chosen bucket and the shared totals, and returns the SET items that store
    /// them. Buckets 1 and 2 add only while the max is at or below its cap of 100 or 200, so a last
    /// award can pass the cap: 100 + 5 = 105. Over the cap it returns an empty string and changes
    /// nothing.
    /// </summary>
    private string GetGiftPointQueryString(int nPoint)
    { 
        string retQueryStr = string.Empty;
        
        if (GiftPointPos == 0)
        {
            MainRootScript.ItemPoint += nPoint;
        }

        if (GiftPointPos == 1)
        {
            if (MainRootScript.MaxBoastPoint <= 100)
            {
                MainRootScript.BoastPoint += nPoint;
                MainRootScript.MaxBoastPoint += nPoint;
                retQueryStr += "AP_UserBaseTableInfo.MaxBoastPoint=" + MainRootScript.MaxBoastPoint.ToString();
            }
            else
            {
                return retQueryStr;
            }
        }
        
        if (GiftPointPos == 2)
        {
            if (MainRootScript.MaxSendPoint <= 200)
            {
                MainRootScript.SendPoint += nPoint;
                MainRootScript.MaxSendPoint += nPoint;
                retQueryStr += "AP_UserBaseTableInfo.MaxSendPoint=" + MainRootScript.MaxSendPoint.ToString();
            }
            else
            {
                return retQueryStr;
            }
        }

        MainRootScript.CurrentPoint += nPoint;
        MainRootScript.TotalPoint += nPoint;
        // Each full 100 becomes a reward ticket, and RewardCount is written only when it changed.
        if (MainRootScript.CurrentPoint >= 100)
        {
            MainRootScript.CurrentPoint = MainRootScript.CurrentPoint - 100;
            MainRootScript.RewardCount ++;
            while (MainRootScript.CurrentPoint >= 100)
            {
                MainRootScript.CurrentPoint = MainRootScript.CurrentPoint - 100;
                MainRootScript.RewardCount ++;
            }

            retQueryStr += ", AP_UserBaseTableInfo.RewardCount=" + MainRootScript.RewardCount.ToString();
        }

        retQueryStr += ", AP_UserBaseTableInfo.CurrentPoint=" + MainRootScript.CurrentPoint.ToString();
        retQueryStr += ", AP_UserBaseTableInfo.TotalPoint=" + MainRootScript.TotalPoint.ToString();

        // bOnGift is raised on the rank screen whenever points were added.
        UIStartRankScript.bOnGift = true;

        return retQueryStr;
    }

    /// <summary>
    /// UIInvenScript.PurchaseCaviar runs before the values are read, so whatever it changed in the
    /// totals and caviar strings is written. The caviar queries key the row by UniqueName instead
    /// of UserID.
    /// </summary>
    private void PurchaseCaviarQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        UIInvenScript.PurchaseCaviar();

        strStateItem += "AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.CaviarSlotID='" + MainRootScript.CaviarSlotID + "'";
        strStateItem += ", AP_UserBaseTableInfo.CaviarID='" + MainRootScript.CaviarID + "'";
        strStateItem += ", AP_UserBaseTableInfo.CaviarLevel='" + MainRootScript.CaviarLevel + "'";
        strStateItem += ", AP_UserBaseTableInfo.CaviarBookList='" + MainRootScript.CaviarBookList + "'";
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UniqueName='" + EscapeSqlValue(MainRootScript.UniqueName.ToString()) + "'";
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// UpgradeCaviar runs first, so the totals and CaviarLevel it leaves in MainRoot are what get
    /// stored.
    /// </summary>
    private void UpgradeCaviarQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        UIInvenScript.UpgradeCaviar();

        strStateItem += "AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        strStateItem += ", AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();        
        strStateItem += ", AP_UserBaseTableInfo.CaviarLevel='" + MainRootScript.CaviarLevel + "'";
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UniqueName='" + EscapeSqlValue(MainRootScript.UniqueName.ToString()) + "'";
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// Fixed price: 5 TotalCash per inventory slot, with CurrentSlotCount raised by one.
    /// </summary>
    private void PurchaseInvenSlotQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";        

        MainRootScript.TotalCash -= 5;
        MainRootScript.CurrentSlotCount++;        

        strStateItem += "AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.CurrentSlotCount=" + MainRootScript.CurrentSlotCount.ToString();
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UniqueName='" + EscapeSqlValue(MainRootScript.UniqueName.ToString()) + "'";
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// CaviarSlotCount stops at 3. The price depends on the selected slot: 20 for slot 1, 40 for
    /// slot 2, and nothing for other slots.
    /// </summary>
    private void PurchaseCaviarSlotQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        if (MainRootScript.CaviarSlotCount < 3)
        { 
            MainRootScript.CaviarSlotCount++;
        }

        if (UIInvenScript.ItemSelectSlotID == 1)
        {
            MainRootScript.TotalCash -= 20;            
        }
        else if (UIInvenScript.ItemSelectSlotID == 2)
        {
            MainRootScript.TotalCash -= 40;
        }

        strStateItem += "AP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash.ToString();
        strStateItem += ", AP_UserBaseTableInfo.CaviarSlotCount=" + MainRootScript.CaviarSlotCount.ToString();
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UniqueName='" + EscapeSqlValue(MainRootScript.UniqueName.ToString()) + "'";
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// The sale runs in UIInvenScript.SellCaviar first, then the gold and caviar strings it left
    /// are written.
    /// </summary>
    private void SellCaviarQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";
        UIInvenScript.SellCaviar();
        string strUniqueName = EscapeSqlValue(MainRootScript.UniqueName.ToString());

        strStateItem += "AP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold.ToString();
        strStateItem += ", AP_UserBaseTableInfo.CaviarSlotID='" + MainRootScript.CaviarSlotID + "'";
        strStateItem += ", AP_UserBaseTableInfo.CaviarID='" + MainRootScript.CaviarID + "'";
        strStatement += " /**/";
        strStateItem += ", AP_UserBaseTableInfo.CaviarLevel='" + MainRootScript.CaviarLevel + "'";        
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UniqueName='" + strUniqueName + "'";
        SqlTableScript.UpdateQueryString(strStatement);
    }

    private void EquipCaviarQuery()
    {
        string strStatement = "UPDATE AP_UserBaseTableInfo";
        string strStateItem = " SET ";

        strStateItem += "AP_UserBaseTableInfo.EquippedCaviar='" + MainRootScript.EquippedCaviar.ToString() + "'";
        strStatement += strStateItem;
        strStatement += " WHERE AP_UserBaseTableInfo.UniqueName='" + EscapeSqlValue(MainRootScript.UniqueName.ToString()) + "'";
        SqlTableScript.UpdateQueryString(strStatement);
    }

    /// <summary>
    /// BuyCash starts the payment coroutine. The database is updated only from ConsumeComplete.
    /// </summary>
    void requestTransactionData()
    {
        StartCoroutine(RequestTransactionID());
    }

    /// <summary>
    /// Payment callback. The returned product ID is matched to its index in Google.PayItemID and
    /// passed to PurchaseSuccess; an ID with no match calls nothing.
    /// </summary>
    public void ConsumeComplete(string strParam)
    {
        Debug.Log(strParam);

        if (Google.PayItemID[0] == strParam)
            PurchaseSuccess(0);
        else if (Google.PayItemID[1] == strParam)
            PurchaseSuccess(1);
        else if (Google.PayItemID[2] == strParam)
            PurchaseSuccess(2);
        else if (Google.PayItemID[3] == strParam)
            PurchaseSuccess(3);
        else if (Google.PayItemID[4] == strParam)
            PurchaseSuccess(4);
    }

    /// <summary>
    /// Cancel callback registered in RequestTransactionID.
    /// </summary>
    public void ConsumeCancel()
    {
        PurchaseCancel();
    }

    /// <summary>
    /// Waits 0.1 s, maps PurchaseCashID to index 0 to 4 (or -1 if none match), then starts the
    /// payment with a fixed name string and the two callbacks.
    /// </summary>
    public IEnumerator RequestTransactionID()
    {
        yield return new WaitForSeconds(0.1f);
        int PayID = -1;
        if (Google.PayItemID[0] == PurchaseCashID)
            PayID = 0;
        else if (Google.PayItemID[1] == PurchaseCashID)
            PayID = 1;
        else if (Google.PayItemID[2] == PurchaseCashID)
            PayID = 2;
        else if (Google.PayItemID[3] == PurchaseCashID)
            PayID = 3;
        else if (Google.PayItemID[4] == PurchaseCashID)
            PayID = 4;

        Google.CallPaymentRequest(PayID, "AquaAdventure", new PayBilling(ConsumeComplete), new BillingCancel(ConsumeCancel));
    }
}
