/*
 * Runs the game's server round trips. Each public sender builds an SQL statement, posts it as a
 * form to a remote script through Unity's WWW, and starts a coroutine that parses the reply with
 * MSWResultParser and writes the values into MainRoot, GameDataManager, the score and mailbox
 * tables, caviar data and UI scripts. The startup coroutines hand over by setting
 * MainRootScript.ConnectEventReason to the next stage: time, user check or creation, game info,
 * user info, rank, friend, honor and weekly scores, then messages. Every request goes through the
 * shared WWWRequest and RemoteScriptUrl fields, so only one should be pending at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
 
using UnityEngine;

public class SqlTableEditor : MonoBehaviour
{
	#region Data State struct
	/// <summary>
	/// Member names are turned into column names with ToString(), both to read fields of the user
	/// row in RequestGameUserInfomation and to build the queries. Renaming a member,
	/// LaedConnectTime included, changes which column is read. TotalCount comes last, so its value
	/// equals the number of members before it.
	/// </summary>
	public enum AP_UserBaseTableInfo
	{
		UserID,
		userName,
		UniqueName,
		UserMDN,
		LeadConnectDateTime,
		LeftConnectDateTime,
		LaedConnectTime,
		LeftConnectTime,
		LeftGameTime,
		LeftHeartTime,
        LeftTodayFreepassTime,
        LeftWeekFreepassTime,
		FreeHintItem,
		FreeTimeItem,
		FreeBoomItem,
        FreeFeverItem,
        FreeLineupItem,
        FreeScoreItem,
        FreeWhistleItem,
        GameBoosterType,
		GoldMedal,
		SilverMedal,
		BronzeMedal,
		HighScore,
        TotalScore,
        TotalHeart,
		CurrentLevel,
		CurrentExp,
		AttendanceCount,
		CurrentPoint,
        TotalPoint,
        MaxSendPoint,
        MaxBoastPoint,
        RewardCount,
        GiftPoint,
        HintUpgradeLevel,
        CreateShellUpgradeLevel,
        LinkRandomUpgradeLevel,
        FeverTimeUpgradeLevel,
        ComboDealyUpgradeLevel,
        GoldIncreaseUpgradeLevel,
        LastPangScoreUpgradeLevel,
        CurrentWhaleState,
        WhaleLevel,
        KillerWhaleLevel,
        SharkLevel,
        MantaRayLevel,
        TodayMissionClear,
        TotalGold,
        TotalCash,
        BlockUser,
        UserNoticeInfo,
        GameReview,
        EventCount,
        PlayGameCount,
        InviteCount,
        PurchaseCash,
        FacebookLink,
        CouponCount,
        CouponValue,
		CaviarSlotID,
		CaviarID,
		CaviarLevel,
		EquippedCaviar,
		CaviarBookList,
		CurrentSlotCount,
        CaviarSlotCount,
        ClearShipLevel,
		TotalCount,
	}

	/// <summary>
	/// Column names of the game settings row. GetBaseTableInfo selects on GameID, and
	/// RequestMainGameInfomation reads the notice, inspect, version, test and event columns by
	/// these names.
	/// </summary>
	public enum AP_GameBaseTableInfo
	{
		GameID,
		NoticeInfo,
		ImageNoticeUrl,
        ImageNoticeUrl1,
        Inspect,
        GameTestState,
        GoogleGameVersion,
		GameVersion,
        GameEventState,
		TotalCount,
	}

    /// <summary>
    /// Column names of score rows. The rank, weekly, honor and friend score replies are read
    /// through them, and the UniqueName and UserID names also go into the WHERE conditions the
    /// senders build.
    /// </summary>
    public enum AP_ScoreTableInfo
    {
        UserID,
        UniqueName,
        userNickName,
        userLevel,
        userImageUrl,
        HighScore,
        TotalScore,
        LastWeekScore,
        LeftGameTime,
        LeftGameDateTime,
        LastWeekTime,
        TotalCount,
    }

    /// <summary>
    /// Column names of invite and message rows, read in RequestUserFriendMessageInfomation. Invited
    /// decides whether a row becomes a mailbox entry or marks a friend's score entry as invited.
    /// </summary>
    public enum AP_InviteFriendTableInfo
    {
        InviteCountID,
        UniqueName,
        SendUniqueName,
        LeftInviteTime,
        CashCount,
        GiftCaviar,
        GiftCash,
        GiftGold,
        GiftCoin,
        Invited,
        TotalCount,
	}

	/// <summary>
	/// Kinds of ranking table. The value is held in the public enTableState field, which starts at
	/// None.
	/// </summary>
	public enum TableState
	{
        None,
        FriendTable,
        HonorTable,
        ScoreTable,
	}
	
	public TableState enTableState = TableState.None;
    #endregion

    #region Class Member Variable

	/// <summary>
	/// Scene components that every request and reply method reads or writes. All of them are filled
	/// once in Awake by looking up GameObjects by name, so Awake must have run before any sender is
	/// called.
	/// </summary>
	private MainRoot		MainRootScript	= null;
    private PuzzleManager   PuzzleManagerScript = null;
    private GameDataManager DataManagerScript   = null;
    private GameItemDataSettings ItemDataScript = null;
    private UserScoreTableScript UserScoreTable = null;
    private UserHeartMessageTableScript HeartMessageTableScript = null;
    private UIStartRank     UIStartRankScript   = null;
    private UIStartMenu     UIStartMenuScript   = null;
    private UIConnect       UIConnectScript     = null;
    private UIInven         UIInvenScript = null;
    private CaviarDataScript CaviarScript = null;
	
	/// <summary>
	/// The one request handle shared by every sender and coroutine. Senders dispose and null it
	/// before creating a new one, and each coroutine reads it again after its yield. A second
	/// request must therefore not be started while one is pending, or the first coroutine reads the
	/// second one's result.
	/// </summary>
	private WWW WWWRequest = null;
	
	private string RemoteScriptUrl = string.Empty;
    /// <summary>
    /// The last main statement passed to InsertQueryString or UpdateQueryString.
    /// UpdateQueryReconnect resends it after a failed update.
    /// </summary>
    private string strPrevQuery = string.Empty;

    public bool     bLocalMode = true;
    /// <summary>
    /// True while the single retry started by UpdateQueryReconnect is pending. RequestQuery checks
    /// it so that a second failure clears the busy flag instead of retrying again.
    /// </summary>
    private bool    bReconnect = false;
    /// <summary>
    /// Stays false until the first rank reply. RequestUserRank uses it to choose between continuing
    /// the startup chain and refreshing the friend page.
    /// </summary>
    public bool     bFirstLoad = false;
    public bool     bUserLoad = false;
    /// <summary>
    /// Toggled by GetScoreTableInfo. While it is true, the score reply being processed covers the
    /// previous week rather than the current one.
    /// </summary>
    public bool     bLastWeekLoad = false;
    #endregion

    #region Unity MonoBehaviour Variables
    /// <summary>
    /// Looks up each dependency by GameObject name. GameObject.Find returns null for a missing or
    /// inactive object, so the chained GetComponent then throws and the rest of Awake is skipped,
    /// leaving later references null.
    /// </summary>
    void     Awake( ){
        //Main Root Game Object Script Access!
        MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();

        //Data Manager Script Access!
        GameObject DataManagerObject = GameObject.Find("GameDataManager");
        // These three components are all taken from the same GameDataManager object, so they must
        // all be attached to it.
        DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
        UserScoreTable = DataManagerObject.GetComponent<UserScoreTableScript>();
        HeartMessageTableScript = DataManagerObject.GetComponent<UserHeartMessageTableScript>();

        //Item Data Manager Script Access!
        ItemDataScript = GameObject.Find("ItemDataSettings").GetComponent<GameItemDataSettings>();

        //Game Puzzle Manager Script Access!
        PuzzleManagerScript = GameObject.Find("PuzzleManager").GetComponent<PuzzleManager>();

        //UIStartRankScript Script Access!
        UIStartRankScript = GameObject.Find("StartRankGUI").GetComponent<UIStartRank>();

        //UIStartMenuScript Script Access!
        UIStartMenuScript = GameObject.Find("StartMenuGUI").GetComponent<UIStartMenu>();

        //UIInvenScript Script Access!
        UIInvenScript = GameObject.Find("InvenGUI").GetComponent<UIInven>();

        //UIConnectScript Script Access!
        UIConnectScript = GameObject.Find("ConnectGUI").GetComponent<UIConnect>();

        //CaviarDataSettings Script Access
        CaviarScript = GameObject.Find("CaviarDataSettings").GetComponent<CaviarDataScript>();
      }
    #endregion

    #region Current Time Method
    /// <summary>
    /// Fetches the server time with a plain GET, since no form is posted. CurrentTimeInfomation
    /// sets RemoteScriptUrl before starting it. The result is the DateTime that the week
    /// calculations in GetUserRank and GetScoreTableInfo rely on.
    /// </summary>
    public IEnumerator CurrentTime()
    {
        WWWRequest = new WWW( RemoteScriptUrl );
        yield return WWWRequest;
        // After the yield the request has finished, so the error field is what decides the branch.
        if( WWWRequest.isDone )
        {
            if( WWWRequest.error != null )
            {
                // On a network error the method SetBackExitGame is called on the current Android
                // activity through UnityPlayer. This path only reaches an activity in an Android
                // player.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
                jo.Call("SetBackExitGame");
            }
            else
            {
                MSWResultParser Parser = new MSWResultParser( WWWRequest.text );
                MSWRecordSet    ReadData = Parser.RecordSet;
                string DateValue = string.Empty;
                // When several rows come back, the last one wins. With no rows DateValue stays
                // empty, Convert.ToDateTime then throws FormatException, and the stage below is
                // never set.
                while( ReadData.Read() )
                {
                    DateValue           = ReadData.Fields[ "DateTime" ].ToString();
                }

                // Convert.ToDateTime(string) parses with the current culture, so the server's date
                // text must be readable in the device culture.
                System.DateTime NowDateTime     = Convert.ToDateTime( DateValue );
                // CurrentDateTime and DateTimeInit are assigned before the stage changes, so they
                // are already in place for the code that runs on SelectedUser.
                MainRootScript.CurrentDateTime  = NowDateTime;
                MainRootScript.DateTimeInit     = true;
                UIConnectScript.isCalculating   = false;


                MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.SelectedUser;
            }
        }
    }
    #endregion

    #region DataBase Base Info Method
    #region Send Request Method
    /// <summary>
    /// Reply to the COUNT query built by SelectUserInfomation. The reply must carry a UserCount
    /// column. A positive count goes to loading the existing user; zero, or an empty reply that
    /// leaves nCount at 0, goes to CreateUser. For example, a count of 1 leads to GetGameDatabase.
    /// </summary>
    public IEnumerator RequestUserInfomation( WWWForm postForm )
    {
        WWWRequest = new WWW( RemoteScriptUrl, postForm );
        yield return WWWRequest;
        if( WWWRequest.isDone )
        {
            // On a request error the coroutine ends without touching ConnectEventReason, so the
            // stage keeps its current value. The other reply coroutines below follow the same
            // pattern.
            if( WWWRequest.error != null ){ yield break; }

            MSWResultParser Parser = new MSWResultParser( WWWRequest.text );
            MSWRecordSet    ReadData = Parser.RecordSet;
            int nCount = 0;
            while( ReadData.Read() )
            {
                nCount = Convert.ToInt32( ReadData.Fields[ "UserCount" ].ToString() );
            }

            if( nCount > 0 )
            {
                MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetGameDatabase;
            }
            else
            {
                MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.CreateUser;
            }
        }
    }
    /// <summary>
    /// Reply to the INSERT from CreateUserDatabase. The UserAutoID column of the last row becomes
    /// MainRootScript.UserID, or 0 if no rows came back. The chain then continues to
    /// GetGameDatabase just as it does for an existing user.
    /// </summary>
    public IEnumerator RequestCreateUserInfomation( WWWForm postForm )
    {
        WWWRequest = new WWW( RemoteScriptUrl, postForm );
        yield return WWWRequest;
        if( WWWRequest.isDone )
        {
            if( WWWRequest.error != null ){ yield break; }

            MSWResultParser Parser = new MSWResultParser( WWWRequest.text );
            MSWRecordSet    ReadData = Parser.RecordSet;
            int UserAutoID          = 0;
            while( ReadData.Read() )
            {
                UserAutoID      =  Convert.ToInt32( ReadData.Fields[ "UserAutoID" ].ToString() );
            }

            MainRootScript.UserID = UserAutoID;
            MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetGameDatabase;
        }
    }
    /// <summary>
    /// Reply to GetUserRank's COUNT ... AS Rank query. The count of this week's rows scoring at
    /// least the player's TotalScore becomes MainRootScript.Rank.
    /// </summary>
    public IEnumerator RequestUserRank( WWWForm postForm )
    {
        WWWRequest = new WWW( RemoteScriptUrl, postForm );
        yield return WWWRequest;
        if( WWWRequest.isDone )
        {
            if( WWWRequest.error != null ){ yield break; }

            MSWResultParser Parser = new MSWResultParser( WWWRequest.text );
            MSWRecordSet    ReadData = Parser.RecordSet;
            int nRank                = 0;
            while( ReadData.Read() )
            {
                nRank             = Convert.ToInt32( ReadData.Fields[ "Rank" ].ToString() );
            }
            // A count of 0 occurs when no row in the week window matches. It is shown as rank 1,
            // so the rank is always at least 1.
            if (nRank == 0) {
                nRank = 1;
            }
            
            MainRootScript.Rank = nRank;

            // Only the first rank reply continues the startup chain to GetFriendScoreDatabase.
            // Later replies re-sort the scores and redraw the connect page in place, without
            // changing the stage.
            if (!bFirstLoad)
            {
                bFirstLoad = true;
                MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetFriendScoreDatabase;
            }
            else {
                this.UserScoreTable.ModifySortScore();
                this.UIConnectScript.UpdateConnectPage(UIConnect.ConnectFlag.GetFriendMessage);
            }
        }
    }

    /// <summary>
    /// Reply to InsertQueryString's two-statement request. On error the connect UI is told the send
    /// failed through SetSendFriendMessageQuery(false). On success the busy flag is cleared before
    /// parsing, and the returned InviteCountID is stored as AutoID on the score entry of
    /// UserScoreTable.SendMessageFriendID.
    /// </summary>
    public IEnumerator RequestInsertQuery( WWWForm postForm )
    {
        WWWRequest = new WWW( RemoteScriptUrl, postForm );
        yield return WWWRequest;
		if( WWWRequest.isDone )
		{
			if( WWWRequest.error != null ){ UIConnectScript.SetSendFriendMessageQuery(false); yield break; }

			UIConnectScript.isCalculating = false;
            MSWResultParser Parser = new MSWResultParser( WWWRequest.text );
            MSWRecordSet    ReadData = Parser.RecordSet;
            int InviteCountID       = 0;
            while( ReadData.Read() )
            {
                InviteCountID   =  Convert.ToInt32( ReadData.Fields[ "InviteCountID" ].ToString() );
            }

            // The assignment is skipped when that friend has no score entry. stUserScoreTable is a
            // reference type, since it is assigned null elsewhere in this class, so setting AutoID
            // on the local variable changes the stored entry.
            if (UserScoreTable.dicScoreTableList.ContainsKey(UserScoreTable.SendMessageFriendID) == true)
            {
                stUserScoreTable ScoreTable = UserScoreTable.dicScoreTableList[UserScoreTable.SendMessageFriendID];
                ScoreTable.AutoID = InviteCountID;
            }
		}
    }

    /// <summary>
    /// Reads the single game settings row selected by GetBaseTableInfo into MainRoot. That covers
    /// the notice texts, image URLs, inspect flag, server version, test state and event state.
    /// </summary>
    public IEnumerator RequestMainGameInfomation( WWWForm postForm )
    {
        WWWRequest = new WWW( RemoteScriptUrl, postForm );
        yield return WWWRequest;
        if( WWWRequest.isDone )
        {
            if( WWWRequest.error != null ){ yield break; }

            MSWResultParser Parser = new MSWResultParser( WWWRequest.text );
            MSWRecordSet    ReadData = Parser.RecordSet;
            while( ReadData.Read() )
            {
                MainRootScript.strNoticeInfo    = ReadData.Fields[SqlTableEditor.AP_GameBaseTableInfo.NoticeInfo.ToString()].ToString();
                MainRootScript.strImageNoticeUrl= ReadData.Fields[SqlTableEditor.AP_GameBaseTableInfo.ImageNoticeUrl.ToString()].ToString();
                MainRootScript.strImageNoticeUrl1= ReadData.Fields[SqlTableEditor.AP_GameBaseTableInfo.ImageNoticeUrl1.ToString()].ToString();
                int nValue = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_GameBaseTableInfo.Inspect.ToString()].ToString());
                // Only the value 1 turns Inspect on; 0, 2 or any other number leaves it false.
                MainRootScript.Inspect = (nValue == 1) ? true : false;
                nValue = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_GameBaseTableInfo.GoogleGameVersion.ToString()].ToString());
                MainRootScript.ServerGameVersion = nValue;
                nValue = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_GameBaseTableInfo.GameTestState.ToString()].ToString());
                MainRootScript.GameTestState = nValue;
                nValue = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_GameBaseTableInfo.GameEventState.ToString()].ToString());
                MainRootScript.GameEventState = nValue;
            }
            // The stage advances even when no row came back, in which case MainRoot keeps its
            // earlier values.
            MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetUserDatabase;
        }
    }

    /// <summary>
    /// Reads the player's full user row into MainRoot, GameDataManager, item data, caviar data and
    /// UI draw values. It then makes sure the player has an entry in the score tables and moves on
    /// to GetUserRank. Every numeric column goes through Convert.ToInt32 on its text, so an empty
    /// or non-numeric value throws FormatException and ends the coroutine before the stage is set.
    /// </summary>
    public IEnumerator RequestGameUserInfomation( WWWForm postForm )
    {
        WWWRequest = new WWW( RemoteScriptUrl, postForm );
        yield return WWWRequest;
        if( WWWRequest.isDone )
        {
            if( WWWRequest.error != null ){ yield break; }

            MSWResultParser Parser = new MSWResultParser( WWWRequest.text );
            MSWRecordSet    ReadData = Parser.RecordSet;
            while( ReadData.Read() )
            {
                MainRootScript.UserID       = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.UserID.ToString()].ToString() );

                // Game Center users keep the name already set locally; the server name is only
                // taken for other users.
                if (MainRootScript.bGameCenterUser == false)
                {
                    MainRootScript.userName = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.userName.ToString()].ToString();
                }

                // The server's UniqueName is only taken when none is set locally. In that case the
                // senders queried by SystemInfo.deviceUniqueIdentifier, so this records the ID the
                // row was found under for all later queries.
                if (MainRootScript.UniqueName.Length <= 0)
                {
                    MainRootScript.UniqueName = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString()].ToString();
                }

                // Times are kept as text. strLeftConnectTime is later read by GetScoreTableInfo
                // with Convert.ToInt64 and DateTime.FromBinary, so that column must hold a
                // DateTime binary number.
                MainRootScript.strLeadConnectTime   = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.LaedConnectTime.ToString()].ToString();
                MainRootScript.strLeftConnectTime   = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.LeftConnectTime.ToString()].ToString();
                MainRootScript.strLeftGameTime      = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.LeftGameTime.ToString()].ToString();
                MainRootScript.strLeftHeartTime     = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.LeftHeartTime.ToString()].ToString();
                // The freepass time strings are stored here and converted by InitLeftFreepassTime
                // once the loop has ended.
                DataManagerScript.LeftTodayFreepassTime = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.LeftTodayFreepassTime.ToString()].ToString();
                DataManagerScript.LeftWeekFreepassTime = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.LeftWeekFreepassTime.ToString()].ToString();
                int nValue                          = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.HighScore.ToString()].ToString() );
                MainRootScript.HighScore            = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.TotalScore.ToString()].ToString() );
                MainRootScript.TotalScore           = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.TotalHeart.ToString()].ToString() );
                MainRootScript.TotalHeart           = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CurrentLevel.ToString()].ToString() );
                MainRootScript.CurrentLevel         = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CurrentExp.ToString()].ToString() );
                MainRootScript.CurrentExp           = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.AttendanceCount.ToString()].ToString() );
                DataManagerScript.AttendanceCount   = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CurrentPoint.ToString()].ToString() );
                MainRootScript.CurrentPoint         = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.TotalPoint.ToString()].ToString() );
                MainRootScript.TotalPoint           = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.MaxSendPoint.ToString()].ToString() );
                MainRootScript.MaxSendPoint         = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.MaxBoastPoint.ToString()].ToString() );
                MainRootScript.MaxBoastPoint        = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.RewardCount.ToString()].ToString() );
                MainRootScript.RewardCount         = nValue;

                // Each upgrade column is written to the CurrentUpgradeLevel slot given by its
                // UpgradeKeyIndex. Keeping column and index paired matters, because the names
                // differ, as with ComboDealy and COMBODEALY or LinkRandom and MANYLINKCREATE.
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.HintUpgradeLevel.ToString()].ToString() );
                DataManagerScript.CurrentUpgradeLevel[(int)GameDataManager.UpgradeKeyIndex.UPGRADE_HINTTHROW]    = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CreateShellUpgradeLevel.ToString()].ToString() );
                DataManagerScript.CurrentUpgradeLevel[(int)GameDataManager.UpgradeKeyIndex.UPGRADE_CREATESHELL]    = nValue;
                // The puzzle chance setup runs only for a level above 0. A level of 0 leaves
                // PuzzleManager as it was.
                if (nValue > 0) PuzzleManagerScript.SetShellCreateChance();
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.LinkRandomUpgradeLevel.ToString()].ToString() );
                DataManagerScript.CurrentUpgradeLevel[(int)GameDataManager.UpgradeKeyIndex.UPGRADE_MANYLINKCREATE] = nValue;
                if (nValue > 0) PuzzleManagerScript.SetManyLinkChance();
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FeverTimeUpgradeLevel.ToString()].ToString() );
                DataManagerScript.CurrentUpgradeLevel[(int)GameDataManager.UpgradeKeyIndex.UPGRADE_FEVERTIME]     = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.ComboDealyUpgradeLevel.ToString()].ToString() );
                DataManagerScript.CurrentUpgradeLevel[(int)GameDataManager.UpgradeKeyIndex.UPGRADE_COMBODEALY]   = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.GoldIncreaseUpgradeLevel.ToString()].ToString() );
                DataManagerScript.CurrentUpgradeLevel[(int)GameDataManager.UpgradeKeyIndex.UPGRADE_GOLDINCREASE] = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.LastPangScoreUpgradeLevel.ToString()].ToString() );
                DataManagerScript.CurrentUpgradeLevel[(int)GameDataManager.UpgradeKeyIndex.UPGRADE_LASTPANGSCORE] = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CurrentWhaleState.ToString()].ToString() );
                DataManagerScript.CurrentWhaleState                                                               = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.WhaleLevel.ToString()].ToString() );
                DataManagerScript.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.Whale]                  = nValue;
                // Only the Whale level is raised to at least 1; a stored 0 becomes 1. The killer
                // whale, shark and manta ray levels are kept as read, 0 included.
                if (DataManagerScript.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.Whale] < 1)
                    DataManagerScript.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.Whale] = 1;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.KillerWhaleLevel.ToString()].ToString() );
                DataManagerScript.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.KillerWhale]                 = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.SharkLevel.ToString()].ToString() );
                DataManagerScript.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.Shark]                  = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.MantaRayLevel.ToString()].ToString() );
                DataManagerScript.CurrentWhaleLevel[(int)MainRoot.WhaleStateType.MantaRay]                = nValue;
                // Item counts go into ItemDataList by ItemList index, and several pairs differ in
                // name. FreeFeverItem fills ITEM_TIME_X_2, FreeLineupItem fills ITEM_SORT and
                // FreeScoreItem fills ITEM_SCORE_X_2.
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FreeHintItem.ToString()].ToString() );
                ItemDataScript.ItemDataList[(int)GameItemDataSettings.ItemList.ITEM_HINT].ItemCount                       = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FreeTimeItem.ToString()].ToString() );
                ItemDataScript.ItemDataList[(int)GameItemDataSettings.ItemList.ITEM_TIME].ItemCount                       = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FreeBoomItem.ToString()].ToString() );
                ItemDataScript.ItemDataList[(int)GameItemDataSettings.ItemList.ITEM_BOMB].ItemCount                        = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FreeFeverItem.ToString()].ToString() );
                ItemDataScript.ItemDataList[(int)GameItemDataSettings.ItemList.ITEM_TIME_X_2].ItemCount                   = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FreeLineupItem.ToString()].ToString() );
                ItemDataScript.ItemDataList[(int)GameItemDataSettings.ItemList.ITEM_SORT].ItemCount                       = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FreeScoreItem.ToString()].ToString() );
                ItemDataScript.ItemDataList[(int)GameItemDataSettings.ItemList.ITEM_SCORE_X_2].ItemCount                  = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FreeWhistleItem.ToString()].ToString() );
                ItemDataScript.ItemDataList[(int)GameItemDataSettings.ItemList.ITEM_WHISTLE].ItemCount                    = nValue;
                
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.GameBoosterType.ToString()].ToString() );
                DataManagerScript.GameBoosterType                                                                 = nValue;

                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.GoldMedal.ToString()].ToString() );
                MainRootScript.GoldMedal            = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.SilverMedal.ToString()].ToString() );
                MainRootScript.SilverMedal          = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.BronzeMedal.ToString()].ToString() );
                MainRootScript.BronzeMedal          = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.TotalGold.ToString()].ToString() );
                MainRootScript.TotalGold            = nValue;
                // A negative gold balance is stored as 0, for example -50 becomes 0. Cash is
                // treated the same way just below.
                if (MainRootScript.TotalGold < 0)
                    MainRootScript.TotalGold        = 0;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.TotalCash.ToString()].ToString() );
                MainRootScript.TotalCash            = nValue;
                if (MainRootScript.TotalCash < 0)
                    MainRootScript.TotalCash = 0;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.BlockUser.ToString()].ToString() );
                MainRootScript.BlockUser            = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.GameReview.ToString()].ToString() );
                MainRootScript.GameReview           = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.EventCount.ToString()].ToString() );
                MainRootScript.EventCount           = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.PlayGameCount.ToString()].ToString() );
                MainRootScript.PlayGameCount        = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.InviteCount.ToString()].ToString() );
                MainRootScript.InviteCount          = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.FacebookLink.ToString()].ToString() );
                MainRootScript.FacebookLink         = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CouponCount.ToString()].ToString() );
                MainRootScript.CouponCount          = nValue;
                // CouponValue is the one coupon column kept as text rather than converted to a
                // number.
                MainRootScript.CouponValue          = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CouponValue.ToString()].ToString();
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.PurchaseCash.ToString()].ToString() );
                MainRootScript.PurchaseCash         = nValue;
                //카비아 정보
                MainRootScript.CaviarSlotID         = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CaviarSlotID.ToString()].ToString();
                // The caviar columns are comma-separated text lists. They are kept as strings on
                // MainRoot and expanded into objects after the loop ends.
                MainRootScript.CaviarID             = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CaviarID.ToString()].ToString();
                MainRootScript.CaviarLevel  = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CaviarLevel.ToString()].ToString();
                MainRootScript.EquippedCaviar  = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.EquippedCaviar.ToString()].ToString();
                MainRootScript.CaviarBookList  = ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CaviarBookList.ToString()].ToString();
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CurrentSlotCount.ToString()].ToString() );
                MainRootScript.CurrentSlotCount= nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.CaviarSlotCount.ToString()].ToString() );
                MainRootScript.CaviarSlotCount      = nValue;
                nValue                              = Convert.ToInt32(     ReadData.Fields[SqlTableEditor.AP_UserBaseTableInfo.ClearShipLevel.ToString()].ToString() );
                MainRootScript.ClearShipLevel      = nValue;
            }
            //지역변수로 처리.
            if (MainRootScript.CaviarSlotID.Length > 0)
            {
                // The slot, ID and level lists are parallel: position i of each forms one caviar.
                // For example, "3,5", "10,12" and "1,2" give slot 3 with ID 10 at level 1, and
                // slot 5 with ID 12 at level 2. The lists come from the last row read, or from
                // earlier MainRoot values if no row came back.
                string[] strSlotID = MainRootScript.CaviarSlotID.Split(',');
                string[] strID = MainRootScript.CaviarID.Split(',');
                string[] strLevel = MainRootScript.CaviarLevel.Split(',');

                // The loop is bounded by the slot list. The ID and level lists need at least as
                // many entries, or indexing them throws IndexOutOfRangeException, and any
                // non-numeric entry throws FormatException.
                for (int nIndex = 0; nIndex < strSlotID.Length; nIndex++)
                {
                    CaviarInformation caviarInfo = new CaviarInformation();
                    caviarInfo.CaviarSlotID = Convert.ToInt32(strSlotID[nIndex]);
                    caviarInfo.CaviarID = Convert.ToInt32(strID[nIndex]);
                    caviarInfo.CaviarLevel = Convert.ToInt32(strLevel[nIndex]);
                    CaviarScript.CaviarInformationList.Add(caviarInfo);
                    // Dictionary.Add throws ArgumentException on a repeated slot ID. That includes
                    // running this again while DicCaviarInformationList still holds the earlier
                    // entries.
                    CaviarScript.DicCaviarInformationList.Add(caviarInfo.CaviarSlotID, caviarInfo);
                }
            }
            if (MainRootScript.EquippedCaviar.Length > 0)
            {
                string[] strEquip = MainRootScript.EquippedCaviar.Split(',');
                for (int nIndex = 0; nIndex < strEquip.Length; nIndex++)
                {
                    // The i-th equipped value goes into EquippedCaviarID[i], so the list must not
                    // have more entries than that array has elements.
                    UIInvenScript.EquippedCaviarID[nIndex].nSlotID = Convert.ToInt32(strEquip[nIndex]);
                }
            }
            if (MainRootScript.CaviarBookList.Length > 0)
            {
                string[] strBook = MainRootScript.CaviarBookList.Split(',');
                for (int nIndex = 0; nIndex < strBook.Length; nIndex++)
                {
                    int nCaviarID = Convert.ToInt32(strBook[nIndex]);
                    // Each listed caviar ID is marked as owned in the caviar catalogue. An ID
                    // missing from DicCaviarDataList throws KeyNotFoundException.
                    CaviarScript.DicCaviarDataList[nCaviarID].CaviarOwned = true;
                }
            }
            // Called only after the caviar and equipped lists above are filled, so the slots are
            // built from the new data.
            UIInvenScript.SetCaviarSlot();


			//Server To Local Value
			UIStartRankScript.DrawCurrentGift = MainRootScript.CurrentPoint;
            // The UI draw values are seeded from the server values. The Prev copies are set equal
            // to the current ones, so the two start with no difference between them.
            UIStartRankScript.DrawCurrentReward = MainRootScript.RewardCount;
			UIStartMenuScript.DrawCurrentExp = MainRootScript.CurrentExp;
			UIStartMenuScript.PrevDrawCurrentExp = MainRootScript.CurrentExp;
			UIStartMenuScript.DrawCurrentLevel = MainRootScript.CurrentLevel;
			UIStartMenuScript.PrevDrawCurrentLevel = MainRootScript.CurrentLevel;
			UIStartMenuScript.DrawCurrentTotalGold = MainRootScript.TotalGold;
            UIStartMenuScript.DrawCurrentTotalPearl = MainRootScript.TotalCash;
            // Runs after the loop has assigned the two freepass time strings it works from.
            DataManagerScript.InitLeftFreepassTime();

            // Ensures the player's own score entry, keyed by UniqueName, carries the values just
            // loaded. An existing entry is updated in place; otherwise a new one is created.
            stUserScoreTable scoreTable = null;
            if (UserScoreTable.dicScoreTableList.ContainsKey(MainRootScript.UniqueName) == true)
            {
                scoreTable = UserScoreTable.dicScoreTableList[MainRootScript.UniqueName];
                scoreTable.UserID = MainRootScript.UserID;
                scoreTable.userNickName = MainRootScript.userName;
                scoreTable.userName = MainRootScript.userName;
                scoreTable.userLevel = MainRootScript.CurrentLevel;
                scoreTable.HighScore = MainRootScript.HighScore;
                scoreTable.TotalScore = MainRootScript.TotalScore;
                scoreTable.LeftGameTime = MainRootScript.strLeftGameTime;
                // The player's own entry is always marked as not a friend.
                scoreTable.bFriend = false;
            }
            else
            {
                scoreTable = new stUserScoreTable();
                scoreTable.UserID = MainRootScript.UserID;
                scoreTable.userAccountID = MainRootScript.UniqueName;
                scoreTable.userNickName = MainRootScript.userName;
                scoreTable.userName = MainRootScript.userName;
                scoreTable.userLevel = MainRootScript.CurrentLevel;
                scoreTable.HighScore = MainRootScript.HighScore;
                scoreTable.TotalScore = MainRootScript.TotalScore;
                scoreTable.LeftGameTime = MainRootScript.strLeftGameTime;
                scoreTable.bFriend = false;

                // A new own entry is added to both the score and the friend dictionaries. Add
                // throws ArgumentException if the friend dictionary already holds this key while
                // the score dictionary does not.
                UserScoreTable.dicScoreTableList.Add(scoreTable.userAccountID, scoreTable);
                UserScoreTable.dicFriendTableList.Add(scoreTable.userAccountID, scoreTable);
            }

            // The next stage is GetUserRank, which needs the UniqueName settled above.
            MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetUserRank;
        }
    }

    /// <summary>
    /// Merges the weekly ranking rows from GetScoreTableInfo into dicScoreTableList by UniqueName.
    /// Existing entries get fresh IDs, levels, scores and times but keep their nickname; unknown
    /// players are added as new non-friend entries.
    /// </summary>
    public IEnumerator RequestUserScoreInfomation( WWWForm postForm )
    {
        WWWRequest = new WWW( RemoteScriptUrl, postForm );
        yield return WWWRequest;
        if( WWWRequest.isDone )
        {
            if( WWWRequest.error != null ){ yield break; }

            MSWResultParser Parser = new MSWResultParser( WWWRequest.text );
            MSWRecordSet    ReadData = Parser.RecordSet;
            while( ReadData.Read() )
            {
                string UniqueName = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString()].ToString();

                if (UserScoreTable.dicScoreTableList.ContainsKey(UniqueName) == true)
                {
                    stUserScoreTable OrgValue = UserScoreTable.dicScoreTableList[UniqueName];
                    OrgValue.UserID = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UserID.ToString()]);
                    OrgValue.userLevel = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userLevel.ToString()]);
                    OrgValue.HighScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.HighScore.ToString()]);
                    OrgValue.TotalScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.TotalScore.ToString()]);
                    OrgValue.LastWeekScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LastWeekScore.ToString()]);
                    OrgValue.LeftGameTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
                    OrgValue.LeftGameDateTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameDateTime.ToString()].ToString();

                    // The image URL is refreshed, and copied to MainRoot, only for the player's
                    // own row.
                    if (OrgValue.userAccountID == MainRootScript.UniqueName)
                    {
                        OrgValue.userImageURL = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userImageUrl.ToString()].ToString();
                        MainRootScript.userURL = OrgValue.userImageURL;
                    }
                }
                else
                {
                    stUserScoreTable scoreTable = new stUserScoreTable();
                    scoreTable.UserID = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UserID.ToString()]);
                    scoreTable.userAccountID = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString()].ToString();
                    scoreTable.userNickName = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userNickName.ToString()].ToString();
                    scoreTable.userLevel = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userLevel.ToString()]);

                    scoreTable.userImageURL = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userImageUrl.ToString()].ToString();

                    scoreTable.HighScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.HighScore.ToString()]);
                    scoreTable.TotalScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.TotalScore.ToString()]);
                    scoreTable.LastWeekScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LastWeekScore.ToString()]);
                    scoreTable.LeftGameTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
                    scoreTable.LeftGameDateTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameDateTime.ToString()].ToString();
                    scoreTable.bFriend = false;

                    // When the new row is the player's own, its image URL goes to MainRoot, and
                    // the entry also joins the friend dictionary if it is not there yet.
                    if (scoreTable.userAccountID == MainRootScript.UniqueName)
                    {
                        MainRootScript.userURL = scoreTable.userImageURL;
                        if (UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == false)
                        {
                            UserScoreTable.dicFriendTableList.Add(UniqueName, scoreTable);
                        }
                    }

                    UserScoreTable.dicScoreTableList.Add(scoreTable.userAccountID, scoreTable);
                }

            }

            // When the flag is false the reply covers the current week, so week scores are set,
            // the table is sorted and the chain moves to GetFriendMessage. When it is true the
            // reply covered last week and the stage becomes GetLastWeekScoreDatabase; the next
            // GetScoreTableInfo call flips the flag back and requests the current week.
            if (!bLastWeekLoad)
            {
                UserScoreTable.SetWeekScore();
                UserScoreTable.SortScoreTable();
                MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetFriendMessage;
            }
            else
            {
                MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetLastWeekScoreDatabase;
            }
        }
    }

    /// <summary>
    /// Merges the all-time top 100 by HighScore from GetHonorScoreTableInfo into the score and
    /// honor dictionaries. It then moves to GetScoreDatabase.
    /// </summary>
    public IEnumerator RequestUserHonorScoreInfomation(WWWForm postForm)
    {
        WWWRequest = new WWW(RemoteScriptUrl, postForm);
        yield return WWWRequest;
        if (WWWRequest.isDone)
        {
            if (WWWRequest.error != null) { yield break; }

            MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
            MSWRecordSet ReadData = Parser.RecordSet;
            while (ReadData.Read())
            {
                string UniqueName = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString()].ToString();

                // For a known player only HighScore is refreshed, and the shared entry is put into
                // the honor dictionary if it is missing there.
                if (UserScoreTable.dicScoreTableList.ContainsKey(UniqueName) == true)
                {
                    stUserScoreTable OrgValue = UserScoreTable.dicScoreTableList[UniqueName];
                    OrgValue.HighScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.HighScore.ToString()]);

                    if (UserScoreTable.dicHonorTableList.ContainsKey(UniqueName) == false)
                    {
                        UserScoreTable.dicHonorTableList.Add(UniqueName, OrgValue);
                    }
                }
                else
                {
                    stUserScoreTable scoreTable = new stUserScoreTable();
                    scoreTable.UserID = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UserID.ToString()]);
                    scoreTable.userAccountID = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString()].ToString();
                    scoreTable.userNickName = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userNickName.ToString()].ToString();
                    scoreTable.userLevel = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userLevel.ToString()]);

                    scoreTable.userImageURL = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userImageUrl.ToString()].ToString();

                    scoreTable.HighScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.HighScore.ToString()]);
                    scoreTable.TotalScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.TotalScore.ToString()]);
                    scoreTable.LastWeekScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LastWeekScore.ToString()]);
                    scoreTable.LeftGameTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
                    scoreTable.LeftGameDateTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameDateTime.ToString()].ToString();
                    scoreTable.bFriend = false;

                    // Here the player's own row is recognised by UserID rather than by UniqueName,
                    // so MainRootScript.UserID must already be loaded.
                    if (scoreTable.UserID == MainRootScript.UserID)
                    {
                        if (UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == false)
                        {
                            UserScoreTable.dicFriendTableList.Add(UniqueName, scoreTable);
                        }
                    }

                    // Unknown players go into both dictionaries under the same UniqueName key as
                    // the same object.
                    UserScoreTable.dicScoreTableList.Add(scoreTable.userAccountID, scoreTable);
                    UserScoreTable.dicHonorTableList.Add(scoreTable.userAccountID, scoreTable);
                }

            }


            MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetScoreDatabase;
        }
    }
    
    /// <summary>
    /// Refreshes every player already in dicScoreTableList with the rows from
    /// GetFriendScoreTableInfo. Each matched entry is fully updated and added to the friend
    /// dictionary if it is missing there. The chain then moves to GetHonorScoreDatabase.
    /// </summary>
    public IEnumerator RequestUserFriendScoreInfomation(WWWForm postForm)
    {
        WWWRequest = new WWW(RemoteScriptUrl, postForm);
        yield return WWWRequest;
        if (WWWRequest.isDone)
        {
            if (WWWRequest.error != null) { yield break; }

            MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
            MSWRecordSet ReadData = Parser.RecordSet;
            while (ReadData.Read())
            {
                string UniqueName = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString()].ToString();

                if (UserScoreTable.dicScoreTableList.ContainsKey(UniqueName) == true)
                {
                    stUserScoreTable OrgValue = UserScoreTable.dicScoreTableList[UniqueName];

                    OrgValue.UserID = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UserID.ToString()]);
                    OrgValue.userNickName = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userNickName.ToString()].ToString();
                    OrgValue.userImageURL = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userImageUrl.ToString()].ToString();
                    OrgValue.userLevel = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userLevel.ToString()]);
                    OrgValue.HighScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.HighScore.ToString()]);
                    OrgValue.TotalScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.TotalScore.ToString()]);
                    OrgValue.LastWeekScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LastWeekScore.ToString()]);
                    OrgValue.LeftGameTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
                    OrgValue.LeftGameDateTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameDateTime.ToString()].ToString();

                    // Only the player's own row updates the profile image URL on MainRoot.
                    if(UniqueName == MainRootScript.UniqueName)
                    {
                        MainRootScript.userURL = OrgValue.userImageURL;
                    }
                    
                    if (UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == false)
                    {
                        UserScoreTable.dicFriendTableList.Add(UniqueName, OrgValue);
                    }
                   
                }
                else
                {
                    stUserScoreTable scoreTable = new stUserScoreTable();
                    scoreTable.UserID = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UserID.ToString()]);
                    scoreTable.userAccountID = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString()].ToString();
                    scoreTable.userNickName = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userNickName.ToString()].ToString();
                    scoreTable.userLevel = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userLevel.ToString()]);

                    scoreTable.HighScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.HighScore.ToString()]);
                    scoreTable.TotalScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.TotalScore.ToString()]);
                    scoreTable.LastWeekScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LastWeekScore.ToString()]);
                    scoreTable.LeftGameTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
                    scoreTable.LeftGameDateTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameDateTime.ToString()].ToString();
                    scoreTable.bFriend = false;
                }
            }

            MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetHonorScoreDatabase;
        }
    }

    /// <summary>
    /// Refresh path for friends, using the UserID-based query built by GetFriendScoreTableInfo2.
    /// Scores and times of listed friends are updated, the table is re-sorted and the connect page
    /// redrawn. It does not change ConnectEventReason.
    /// </summary>
    public IEnumerator RequestUserFriendScoreInfomation2(WWWForm postForm)
    {
        WWWRequest = new WWW(RemoteScriptUrl, postForm);
        yield return WWWRequest;
        if (WWWRequest.isDone)
        {
            if (WWWRequest.error != null) { yield break; }

            MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
            MSWRecordSet ReadData = Parser.RecordSet;
            while (ReadData.Read())
            {
                string UniqueName = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString()].ToString();
                if (UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == true)
                {
                    stUserScoreTable OrgValue = UserScoreTable.dicScoreTableList[UniqueName];
                    OrgValue.UserID = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.UserID.ToString()]);
                    OrgValue.userLevel = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.userLevel.ToString()]);
                    OrgValue.HighScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.HighScore.ToString()]);
                    OrgValue.TotalScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.TotalScore.ToString()]);
                    OrgValue.LastWeekScore = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LastWeekScore.ToString()]);
                    OrgValue.LeftGameTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
                    OrgValue.LeftGameDateTime = ReadData.Fields[SqlTableEditor.AP_ScoreTableInfo.LeftGameDateTime.ToString()].ToString();
                }
            }

            UserScoreTable.ModifySortScore();
            UIConnectScript.UpdateConnectPage(UIConnect.ConnectFlag.GetFriendMessage);
        }
    }

    /// <summary>
    /// Reads the invite and message rows addressed to the player. Gift rows become mailbox entries,
    /// and other rows mark the sending friend's score entry as already invited.
    /// </summary>
    public IEnumerator RequestUserFriendMessageInfomation( WWWForm postForm )
    {
        WWWRequest = new WWW( RemoteScriptUrl, postForm );
        yield return WWWRequest;
        if( WWWRequest.isDone )
        {
            if( WWWRequest.error != null ) { yield break; }

            MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
            MSWRecordSet ReadData = Parser.RecordSet;
            while (ReadData.Read())
            {
                string UniqueName = ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.UniqueName.ToString()].ToString();

                // Rows for any other UniqueName are skipped, even though the query already filters
                // on the player's name.
                if (UniqueName != MainRootScript.UniqueName)
                {
                    continue;
                }

                int nInvited = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.Invited.ToString()]);
                // An Invited value of 1, 2 or 3 means a gift message for the mailbox. Any other
                // value, such as 0, takes the else branch and marks the sender as invited.
                if( nInvited == 1 || nInvited == 2 || nInvited == 3 )
                {
                    long InviteCountID = Convert.ToInt64(ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.InviteCountID.ToString()]);
                    // Mailbox entries are keyed by InviteCountID, and an ID already present is
                    // skipped. Reading the same reply twice therefore adds each message only once;
                    // for example, ID 42 seen again leaves the mailbox unchanged.
                    if (HeartMessageTableScript.dicMailboxTableList.ContainsKey(InviteCountID) == false)
                    {
                        UserMailboxTable MailboxTable = new UserMailboxTable();
                        MailboxTable.InviteCountID = InviteCountID;
                        MailboxTable.GiftCashType = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.CashCount.ToString()]);
                        MailboxTable.SendUniqueName = ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.SendUniqueName.ToString()].ToString();
                        MailboxTable.LeftInviteTime = ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.LeftInviteTime.ToString()].ToString();
                        MailboxTable.GiftCaviar = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.GiftCaviar.ToString()]);
                        MailboxTable.GiftCash = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.GiftCash.ToString()]);
                        MailboxTable.GiftGold = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.GiftGold.ToString()]);
                        MailboxTable.GiftCoin = Convert.ToInt32(ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.GiftCoin.ToString()]);
                        MailboxTable.Invited = nInvited;
                        HeartMessageTableScript.dicMailboxTableList.Add(MailboxTable.InviteCountID, MailboxTable);
                    }
                }
                else
                {
                    // For invite rows the sender's score entry gets the row ID as AutoID, the
                    // invite time and Invited = true. Senders without a score entry are ignored.
                    string friendUniqueName = ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.SendUniqueName.ToString()].ToString();
                    if (UserScoreTable.dicScoreTableList.ContainsKey(friendUniqueName) == true)
                    {
                        stUserScoreTable OrgValue = UserScoreTable.dicScoreTableList[friendUniqueName];
                        OrgValue.AutoID = Convert.ToInt64(ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.InviteCountID.ToString()]);
                        OrgValue.LeftInviteTime = ReadData.Fields[SqlTableEditor.AP_InviteFriendTableInfo.LeftInviteTime.ToString()].ToString();
                        OrgValue.Invited = true;
                    }
                }
            }

           // When the connect UI asked for the refresh, only its busy flag is cleared. Otherwise
           // this is the startup chain, which moves on to SetUserInfo.
           if (UIConnectScript.CurrentFlag == UIConnect.ConnectFlag.GetFriendMessage || UIConnectScript.CurrentFlag == UIConnect.ConnectFlag.GetRefreshFriendMessage )
                UIConnectScript.isCalculating = false;
            else
                MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.SetUserInfo;
        }
    }

    /// <summary>
    /// Sends an update statement after a 0.3-second wait, so RemoteScriptUrl and the form are used
    /// only once the wait ends; another sender changing the URL during that wait redirects this
    /// request. On error it retries once through UpdateQueryReconnect. A failure during the retry,
    /// or success on either try, clears the connect UI busy flag.
    /// </summary>
    public IEnumerator RequestQuery(WWWForm postForm)
    {
        yield return new WaitForSeconds(0.3f);

        WWWRequest = new WWW(RemoteScriptUrl, postForm);
        yield return WWWRequest;
        if (WWWRequest.isDone)
        {
            if (WWWRequest.error != null)
            {
                if (!bReconnect)
                    UpdateQueryReconnect();
                else
                    UIConnectScript.isCalculating = false;
            }
            else
            {
                UIConnectScript.isCalculating = false;
            }
        }
    }
    #endregion

    #region Send Request Method
    /// <summary>
    /// Starts the startup chain's first request, the server time, which later stages use for their
    /// week windows.
    /// </summary>
    public void CurrentTimeInfomation()
    {
        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/getnowtime.php";
        StartCoroutine(CurrentTime());
    }

    /// <summary>
    /// Asks the server how many user rows carry the player's ID. RequestUserInfomation uses the
    /// count to choose between loading and creating the user.
    /// </summary>
    public void SelectUserInfomation()
    {
        WWWForm returnForm = new WWWForm();
              
        System.DateTime selectDate = MainRootScript.CurrentDateTime.Date;
        int nDayofWeek = (int)selectDate.DayOfWeek;
        int nSubDay = (int)DayOfWeek.Thursday - nDayofWeek;///목요일 기준.
        if (nSubDay <= 0) { nSubDay += 7; }
        System.DateTime endTimeWeek = selectDate.AddDays(nSubDay);
        System.DateTime strTimeWeek = endTimeWeek.AddDays(-7);

        string TargetTable = "AP_UserBaseTableInfo";
        string Query;
        // With no UniqueName set yet, the device's unique identifier is used as the ID.
        // CreateUserDatabase and GetUserBaseTableInfo apply the same fallback, so all three look
        // up the same row.
        if (MainRootScript.UniqueName.Length < 1)
        {
            Query = "SELECT COUNT(" + SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString() + ") FROM compass2012." + TargetTable 
                                    + " WHERE " + SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString() + " = " + "'" + EscapeSqlValue(SystemInfo.deviceUniqueIdentifier) + "'";
        }
        else
        {
            Query = "SELECT COUNT(" + SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString() + ") FROM compass2012." + TargetTable 
                                    + " WHERE " + SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString() + " = " + "'" + EscapeSqlValue(MainRootScript.UniqueName) + "'";
        }
        // Every request posts the same form fields: the query type, the database name, the
        // statement under mswstatement, and mswdata. Only the statement and the target script
        // differ between senders.
        returnForm.AddField("mswtype",      "singlequery");
        returnForm.AddField("mswdatabase",  "compass2012");
        returnForm.AddField("mswstatement",  Query);
        returnForm.AddField("mswdata",      "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/selectuserwrapper.php";

        StartCoroutine( RequestUserInfomation( returnForm ) );
    }

    /// <summary>
    /// Inserts a new user row holding MainRootScript.userName and the player's ID, using the same
    /// device-ID fallback as SelectUserInfomation. The ID is also posted unescaped as
    /// mswuniquedata.
    /// </summary>
    public void CreateUserDatabase( string strName )
    {
        // The previous request handle is disposed and cleared before a new one is created. The
        // other senders below do the same.
        if (WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();
        string TargetTable = "AP_UserBaseTableInfo";
        string FieldQuery = "INSERT INTO compass2012.{0} ({1}, {2}) VALUES('{3}', '{4}')";
        string Query;
        if (MainRootScript.UniqueName.Length < 1)
        {
            Query = string.Format(FieldQuery,
                                  TargetTable,
                                  SqlTableEditor.AP_UserBaseTableInfo.userName.ToString(),
                                  SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString(),
                                  EscapeSqlValue(MainRootScript.userName),
                                  EscapeSqlValue(SystemInfo.deviceUniqueIdentifier));
        }
        else
        {
            Query = string.Format(FieldQuery,
                                  TargetTable,
                                  SqlTableEditor.AP_UserBaseTableInfo.userName.ToString(),
                                  SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString(),
                                  EscapeSqlValue(MainRootScript.userName),
                                  EscapeSqlValue(MainRootScript.UniqueName));
        }
        returnForm.AddField("mswtype",      "singlequery");
        returnForm.AddField("mswdatabase",  "compass2012");
        returnForm.AddField("mswstatement",  Query);
        
        if (MainRootScript.UniqueName.Length < 1)
        {
            returnForm.AddField("mswuniquedata", SystemInfo.deviceUniqueIdentifier);
        }
        else
        {
            returnForm.AddField("mswuniquedata", MainRootScript.UniqueName);
        }

        returnForm.AddField("mswdata",      "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/createselectuser.php";

        StartCoroutine( RequestCreateUserInfomation( returnForm ) );
    }

    /// <summary>
    /// Requests the game settings row whose GameID is 1 and hands the reply to
    /// RequestMainGameInfomation.
    /// </summary>
    public void GetBaseTableInfo()
    {
         if(WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();
        string TargetTable = "AP_GameBaseTableInfo";
        string FieldQuery = "SELECT * FROM compass2012.{0} WHERE {1} = '{2}'";
        string Query = string.Format(FieldQuery,
                                     TargetTable,
                                     SqlTableEditor.AP_GameBaseTableInfo.GameID.ToString(),
                                     1 );
        returnForm.AddField("mswtype",      "singlequery");
        returnForm.AddField("mswdatabase",  "compass2012");
        returnForm.AddField("mswstatement", Query);
        returnForm.AddField("mswdata",      "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/getdatabasetableinfo.php";
        StartCoroutine( RequestMainGameInfomation( returnForm ) );
    }

    /// <summary>
    /// Requests the player's full user row by UniqueName, or by device ID when none is set, for
    /// RequestGameUserInfomation.
    /// </summary>
    public void GetUserBaseTableInfo()
    {
         if(WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();
        string TargetTable = "AP_UserBaseTableInfo";
        string FieldQuery = "SELECT * FROM compass2012.{0} WHERE {1} = '{2}'";
        string Query;
        if (MainRootScript.UniqueName.Length < 1)
        {
            Query = string.Format(FieldQuery,
                                    TargetTable,
                                    SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString(),
                                    EscapeSqlValue(SystemInfo.deviceUniqueIdentifier) );
        }
        else
        {
            Query = string.Format(FieldQuery,
                                    TargetTable,
                                    SqlTableEditor.AP_UserBaseTableInfo.UniqueName.ToString(),
                                    EscapeSqlValue(MainRootScript.UniqueName) );
        }
        returnForm.AddField("mswtype",      "singlequery");
        returnForm.AddField("mswdatabase",  "compass2012");
        returnForm.AddField("mswstatement", Query);
        returnForm.AddField("mswdata",      "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/getdatabasetableinfo.php";

        StartCoroutine( RequestGameUserInfomation( returnForm ) );
    }

    /// <summary>
    /// Builds the rank query: count this week's score rows whose TotalScore is at least the
    /// player's. The count is the player's rank, with ties sharing the higher place.
    /// </summary>
    public void GetUserRank()
    {
        if(WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();

        //GetThisWeekScore
        System.DateTime selectDate = MainRootScript.CurrentDateTime.Date;
        int nDayofWeek = (int)selectDate.DayOfWeek;
        // The week runs from Thursday to Thursday. Thursday is 4, so on a Monday (1) nSubDay is 3
        // and the window is last Thursday to this Thursday. On a Thursday, 0 becomes 7, giving
        // today to next Thursday. On a Saturday (6), -2 becomes 5, giving the Thursday just gone
        // to the next one.
        int nSubDay = (int)DayOfWeek.Thursday - nDayofWeek;///목요일 기준.
        if (nSubDay <= 0) { nSubDay += 7; }
        System.DateTime endTimeWeek = selectDate.AddDays(nSubDay);
        System.DateTime strTimeWeek = endTimeWeek.AddDays(-7);

        string TargetTable = "AP_ScoreTableInfo";
        string FieldQuery = "SELECT COUNT(" + SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString() + ") AS Rank FROM compass2012.{0}";
        string ConditionQuery = string.Empty;
        // The subquery fetches the player's own TotalScore. For example, with week scores 800, 500
        // (the player) and 300, two rows are at least 500, giving rank 2. The dates are written as
        // yyyy-MM-dd strings for BETWEEN.
        ConditionQuery += " WHERE " +
                          " (SELECT TotalScore FROM compass2012.{0} WHERE {0}.UniqueName = " + "'" + EscapeSqlValue(MainRootScript.UniqueName) + "') <= TotalScore" +
                             " AND LeftGameDateTime BETWEEN " + "'" + strTimeWeek.Date.ToString("yyyy-MM-dd") + "'" + " AND "
                                                              + "'" + endTimeWeek.Date.ToString("yyyy-MM-dd") + "'" +
                         " ORDER BY TotalScore DESC";

        FieldQuery += ConditionQuery;
        string Query = string.Format(FieldQuery, TargetTable );
            
        returnForm.AddField("mswtype",      "singlequery");
        returnForm.AddField("mswdatabase",  "compass2012");
        returnForm.AddField("mswstatement", Query);
        returnForm.AddField("mswdata",      "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/test.php";
        
        StartCoroutine( RequestUserRank( returnForm ) );
    }

    /// <summary>
    /// Requests the top 100 weekly score rows for RequestUserScoreInfomation. It chooses between
    /// last week and the current week by comparing the player's last connect time with the start of
    /// this week.
    /// </summary>
    public void GetScoreTableInfo()
    {
        if (WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();

        //GetThisWeekScore
        System.DateTime selectDate = MainRootScript.CurrentDateTime.Date;
        int nDayofWeek = (int)selectDate.DayOfWeek;
        int nSubDay = (int)DayOfWeek.Thursday - nDayofWeek;///목요일 기준.
        if (nSubDay <= 0) { nSubDay += 7; }
        System.DateTime endTimeWeek = selectDate.AddDays(nSubDay);
        System.DateTime strTimeWeek = endTimeWeek.AddDays(-7);
        // The start of the previous week, seven days before this week's Thursday.
        System.DateTime strTimeWeek2 = strTimeWeek.AddDays(-7);

        // strLeftConnectTime must hold a DateTime binary value. Convert.ToInt64 throws
        // FormatException on any other text.
        long nTime = Convert.ToInt64(MainRootScript.strLeftConnectTime);
        System.DateTime leftConnectTime = System.DateTime.FromBinary(nTime);

        string TargetTable = "AP_ScoreTableInfo";
        string FieldQuery = "SELECT * FROM compass2012.{0}";
        string ConditionQuery = string.Empty;

		// The previous week is requested only when the last connect was before this week's start
		// and it was not requested on the call before. For example, a player last seen two weeks
		// ago gets last week on the first call; the next call sets the flag false and gets the
		// current week.
		if (leftConnectTime.CompareTo(strTimeWeek) == -1 && bLastWeekLoad == false)
        {
            bLastWeekLoad = true;
		}
		else {
            bLastWeekLoad = false;
		}

        if (bLastWeekLoad)
        {
            // Window from two Thursdays ago to last Thursday, sorted by TotalScore and limited to
            // the first 100 rows.
            ConditionQuery += " WHERE" +
                              " LeftGameDateTime BETWEEN " + "'" + strTimeWeek2.ToString("yyyy-MM-dd") + "'" + " AND "
                                                           + "'" + strTimeWeek.ToString("yyyy-MM-dd") + "'" +
                              " ORDER BY TotalScore DESC LIMIT 0, 100";
			
        }
        else {
            // Window from the Thursday just gone to the next one, sorted by TotalScore and limited
            // to the first 100 rows.
            ConditionQuery += " WHERE" +
                              " LeftGameDateTime BETWEEN " + "'" + strTimeWeek.ToString("yyyy-MM-dd") + "'" + " AND "
                                                           + "'" + endTimeWeek.ToString("yyyy-MM-dd") + "'" +
                              " ORDER BY TotalScore DESC LIMIT 0, 100";
        }

        FieldQuery += ConditionQuery;

        string Query = string.Format(FieldQuery, TargetTable);

        returnForm.AddField("mswtype", "singlequery");
        returnForm.AddField("mswdatabase", "compass2012");
        returnForm.AddField("mswstatement", Query);
        returnForm.AddField("mswdata", "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/getdatabasetableinfo.php";

        StartCoroutine(RequestUserScoreInfomation(returnForm));
    }

    /// <summary>
    /// Requests the all-time top 100 by HighScore, with no date filter, for
    /// RequestUserHonorScoreInfomation.
    /// </summary>
    public void GetHonorScoreTableInfo()
    {
        if (WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();
        
        string TargetTable = "AP_ScoreTableInfo";
        string FieldQuery = "SELECT * FROM compass2012.{0}";
        string ConditionQuery = string.Empty;

        ConditionQuery += " ORDER BY HighScore DESC LIMIT 0, 100";
        
        FieldQuery += ConditionQuery;

        string Query = string.Format(FieldQuery, TargetTable);

        returnForm.AddField("mswtype", "singlequery");
        returnForm.AddField("mswdatabase", "compass2012");
        returnForm.AddField("mswstatement", Query);
        returnForm.AddField("mswdata", "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/getdatabasetableinfo.php";

        StartCoroutine(RequestUserHonorScoreInfomation(returnForm));
    }

    /// <summary>
    /// Builds one query that matches every UniqueName in dicScoreTableList with OR. The first key
    /// adds WHERE, the rest add OR. If the dictionary is empty no WHERE is appended, so the
    /// statement selects the whole table.
    /// </summary>
    public void GetFriendScoreTableInfo()
    {
        if (WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();

        string TargetTable = "AP_ScoreTableInfo";
        string FieldQuery = "SELECT * FROM compass2012.{0}";
        string ConditionQuery = string.Empty;

        int nIndex = 0;
        foreach (KeyValuePair<string, stUserScoreTable> row in UserScoreTable.dicScoreTableList)
        {
            if (nIndex == 0)
                ConditionQuery += " WHERE " + TargetTable + "." + SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString() + "=" + "'" + EscapeSqlValue(row.Value.userAccountID.ToString()) + "'";
            else
                ConditionQuery += " OR " + TargetTable + "." + SqlTableEditor.AP_ScoreTableInfo.UniqueName.ToString() + "=" + "'" + EscapeSqlValue(row.Value.userAccountID.ToString()) + "'";

            nIndex++;
        }

        FieldQuery += ConditionQuery;

        string Query = string.Format(FieldQuery, TargetTable);

        returnForm.AddField("mswtype", "singlequery");
        returnForm.AddField("mswdatabase", "compass2012");
        returnForm.AddField("mswstatement", Query);
        returnForm.AddField("mswdata", "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/getdatabasetableinfo.php";

        StartCoroutine(RequestUserFriendScoreInfomation(returnForm));
    }

    /// <summary>
    /// Refreshes only the friend dictionary's players, matched by numeric UserID. With one entry or
    /// none it skips the request and just re-sorts and redraws the connect page.
    /// </summary>
    public void GetFriendScoreTableInfo2()
    {
        if (UserScoreTable.dicFriendTableList.Count <= 1)
        {
            UserScoreTable.ModifySortScore();
            UIConnectScript.UpdateConnectPage(UIConnect.ConnectFlag.GetFriendMessage);
            return;
        }

        if (WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();
        
        string TargetTable = "AP_ScoreTableInfo";
        string FieldQuery = "SELECT * FROM compass2012.{0}";
        string ConditionQuery = string.Empty;

        int nIndex = 0;
        foreach (KeyValuePair<string, stUserScoreTable> row in UserScoreTable.dicFriendTableList)
        {
            // UserIDs are numbers, so they are written without quotes and are not passed through
            // EscapeSqlValue.
            if (nIndex == 0)
                ConditionQuery += " WHERE " + TargetTable + "." + SqlTableEditor.AP_ScoreTableInfo.UserID.ToString() + "=" + row.Value.UserID.ToString();
            else
                ConditionQuery += " OR " + TargetTable + "." + SqlTableEditor.AP_ScoreTableInfo.UserID.ToString() + "=" + row.Value.UserID.ToString();

            nIndex++;
        }

        FieldQuery += ConditionQuery;

        string Query = string.Format(FieldQuery, TargetTable);

        returnForm.AddField("mswtype", "singlequery");
        returnForm.AddField("mswdatabase", "compass2012");
        returnForm.AddField("mswstatement", Query);
        returnForm.AddField("mswdata", "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/getdatabasetableinfo.php";

        StartCoroutine(RequestUserFriendScoreInfomation2(returnForm));
    }

    /// <summary>
    /// Requests all invite rows addressed to the player's UniqueName, for
    /// RequestUserFriendMessageInfomation.
    /// </summary>
    public void GetUserFriendMessageInfo()
    {
        if( WWWRequest != null ) { WWWRequest.Dispose(); WWWRequest = null; }
        WWWForm returnForm = new WWWForm();
        string TargetTable  = "AP_InviteFriendTableInfo";
        string FieldQuery = "SELECT * FROM compass2012.{0} WHERE {1} = '{2}'";
        string Query = string.Format(FieldQuery,
                                     TargetTable,
                                     SqlTableEditor.AP_InviteFriendTableInfo.UniqueName.ToString(),
                                     EscapeSqlValue(MainRootScript.UniqueName) );
        returnForm.AddField("mswtype",      "singlequery");
        returnForm.AddField("mswdatabase",  "compass2012");
        returnForm.AddField("mswstatement",  Query);
        returnForm.AddField("mswdata",      "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/getdatabasetableinfo.php";

        StartCoroutine( RequestUserFriendMessageInfomation( returnForm ) );
    }

    /// <summary>
    /// Sends a caller-built statement together with a second statement to the friend-message
    /// script. StopAllCoroutines stops every coroutine on this component, including a pending
    /// startup stage or retry, before the old handle is disposed.
    /// </summary>
    public void InsertQueryString(string query, string subquery)
    {
		if( WWWRequest != null )
        {
            StopAllCoroutines();
            WWWRequest.Dispose();
            WWWRequest = null;
        }

        WWWForm returnForm = new WWWForm();
        // Only the main statement is kept for UpdateQueryReconnect; the second statement is not
        // saved.
        strPrevQuery = query;
        
        returnForm.AddField("mswtype",      "singlequery");
        returnForm.AddField("mswdatabase",  "compass2012");
        returnForm.AddField("mswstatement",  query );
        returnForm.AddField("mswstatement1",  subquery );
        returnForm.AddField("mswdata",      "n.d.");
        
        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/sendfriendmessage.php";
        // A new send starts with no retry pending. UpdateQueryString resets the flag the same way.
        bReconnect = false;
        StartCoroutine( RequestInsertQuery( returnForm ) );
    }
    
    /// <summary>
    /// Sends a caller-built update statement through RequestQuery, which retries it once on a
    /// network error.
    /// </summary>
    public void UpdateQueryString(string query)
    {
        if (WWWRequest != null)
        {
            StopAllCoroutines();
            WWWRequest.Dispose();
            WWWRequest = null;
        }

        WWWForm returnForm  = new WWWForm();
        strPrevQuery        = query;
        
        returnForm.AddField("mswtype", "singlequery");
        returnForm.AddField("mswdatabase", "compass2012");
        returnForm.AddField("mswstatement", query);
        returnForm.AddField("mswdata", "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/selectupdatequerywrapper.php";
        bReconnect = false;
        StartCoroutine(RequestQuery(returnForm));
    }

    /// <summary>
    /// Resends strPrevQuery with bReconnect set, so RequestQuery gives up after this attempt. It
    /// does not stop coroutines, because it is called from inside RequestQuery, which ends right
    /// after the call.
    /// </summary>
    public void UpdateQueryReconnect()
    {
        if (WWWRequest != null) { WWWRequest.Dispose(); WWWRequest = null; }

        bReconnect = true;
        WWWForm returnForm = new WWWForm();

        returnForm.AddField("mswtype", "singlequery");
        returnForm.AddField("mswdatabase", "compass2012");
        returnForm.AddField("mswstatement", strPrevQuery);
        returnForm.AddField("mswdata", "n.d.");

        RemoteScriptUrl = "http://www.meldaria.example/xe/APGame/v10/selectupdatequerywrapper.php";
        StartCoroutine(RequestQuery(returnForm));
    }

    /// <summary>
    /// Doubles backslashes first and then single quotes, for values placed inside quoted SQL
    /// literals. For example, a\'b becomes a\\''b and it's becomes it''s. Null and empty strings
    /// are returned unchanged.
    /// </summary>
    private static string EscapeSqlValue(string value)
    {
        if (string.IsNullOrEmpty(value)) return value;
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
    #endregion
    #endregion
}
