/*
 * Holds the game's session state and drives its top-level flow. Awake picks a random key and finds
 * sibling scripts. Start resets state through Release, loads or creates the option file in the
 * persistent data folder, and raises the first scene event. Update then advances a local clock,
 * steps the database loading sequence one state per frame while in ConnectDatabaseScene, and fades
 * background music. Scene and game changes go through OnActiveSceneEventChanged and
 * OnActiveMainGameEventChanged, which record the reason before notifying subscribers. Most player
 * numbers sit in private fields XOR-masked with the key and must be read and written through their
 * properties.
 */
using UnityEngine;

using System;
using System.IO;
using System.Security;
using System.Xml;

//---------------------------------------------------------------------
// LINE Pang main system script.
//---------------------------------------------------------------------
public class MainRoot : MonoBehaviour
{
	// Base variable.
	[HideInInspector] public SceneEventChangeReason		MainSceneEventReason;
	/// <summary>
	/// Set by OnActiveSceneEventChanged to the reason that was current just before the latest
	/// change.
	/// </summary>
	[HideInInspector] public SceneEventChangeReason		PrevMainSceneEventReason;
	[HideInInspector] public MainGameEventChangeReason	MainGameEventReason;
	/// <summary>
	/// Step of the database loading sequence that Update dispatches on. Update stores Done after
	/// issuing a request, so the next step starts only when another value is stored here.
	/// </summary>
	[HideInInspector] public ConnectDatabaseEventChangeReason	ConnectEventReason;
	
	
	// Add Script Variable
	GameDataManager DataManagerScript;
	SqlTableEditor 	SqlTableScript;
	UserScoreTableScript	ScoreTableScript;
	
	UserFriendTableScript	FriendTableScript;
	ProfileImageListScript	ImageListScript;
	
	UIStartLoading	UIStartLoadingScript;
	GameGUIManager 	GUIManagerScript;
	FenretoMobilePlatform	fenretoPlatform;
	UIAddFriend		UIAddFriendScript;
							
	public int 	CurrentGameVersion;		// Must be changed when release.
	public int 	GameTestState;			// 0 = normal, 1 = game center, 2 = Index
	public int 	GameEventState;				// >= 1, Default = 1, on magnetic item Event.

	public Camera  				MainCamera;
	public AudioSource 			audioSource;
	public AudioClip 			LobbyClip;
	public AudioClip 			InGameClip;
	
	/// <summary>
	/// Fade state. SetFadeOutBGM and PlayBGM each set one flag and clear the other. fFadeSec is the
	/// wait before each volume step, and fCurrentDealyTime is the time counted toward that wait;
	/// both fades share it.
	/// </summary>
	bool bFadeOutBGM;
	bool bFadeOnBGM;
	float fFadeSec;
	float fCurrentDealyTime;
	
	[HideInInspector] public int 	ServerGameVersion = 0;

	/// <summary>
	/// Release replaces this initial value with an empty string during Start.
	/// </summary>
	[HideInInspector] public string userName = "GuestPlayer";

	[HideInInspector] public string userMDN = string.Empty;
	[HideInInspector] public string userURL = string.Empty;
	[HideInInspector] public string userMessageYn = string.Empty;

	[HideInInspector] public int   		UserID = 0;
	[HideInInspector] public bool  		Inspect = false;
	[HideInInspector] public bool  		IsFacebook = false;
	[HideInInspector] public int 		Rank = 0;

	[HideInInspector] public string 	UniqueName = string.Empty;
	[HideInInspector] public string 	FenretoUniqueName = string.Empty;

	[HideInInspector] public string 	strLeftRankTime = string.Empty;
	[HideInInspector] public string 	strLeftHeartTime = string.Empty;
	[HideInInspector] public string 	strStartGameTime = string.Empty;
	[HideInInspector] public string 	strLeftGameTime = string.Empty;
	[HideInInspector] public string 	strLeftConnectTime = string.Empty;
	[HideInInspector] public string 	strLeadConnectTime = string.Empty;
	[HideInInspector] public string 	strNoticeInfo = string.Empty;
	[HideInInspector] public string 	CouponValue = string.Empty;
	[HideInInspector] public string 	NextCouponValue = string.Empty;
	[HideInInspector] public string 	strImageNoticeUrl = string.Empty;
	[HideInInspector] public string 	strImageNoticeUrl1 = string.Empty;
	public bool bGameCenterUser = false;
	
	[HideInInspector] public string  	APP_ID;
	[HideInInspector] public int 		BP_PORT;
	
	/// <summary>
	/// These have no initializer; Release gives them 5 and 60 through their properties.
	/// </summary>
	int 	nHeartBonusMinute;			// add heart time = nHeartBonusMinute:00
	int 	nSendFriendMessageMinute;	// send friend message = nSendFriendMessageMinute:00
	
	int 	nGoldMedal = 0;
	int 	nSilverMedal = 0;
	int 	nBronzeMedal = 0;
	
	int 	nTotalHeart = 0;
	int 	nEarnGold = 0;
	int 	nCurrentScore = 0;
	int 	nTotalScore = 0;
	int 	nHighScore = 0;
	int 	nTotalCash = 0;
	int 	nPlayGameCount = 0;
	int 	nInviteCount = 0;
	int 	nItemPoint = 0;
	int 	nSendPoint = 0;
	int 	nMaxSendPoint = 0;
	int 	nBoastPoint = 0;
	int 	nMaxBoastPoint = 0;
	int 	nAttendancePoint = 0;
	int 	nCurrentPoint = 0;
	int 	nTotalPoint = 0;
	int 	nRewardCount = 0;
	int 	nFacebookLink = 0;
	int 	nCouponCount = 0;
	int 	nBlockUser = 0;
	int 	nGameReview = 0;
	int 	nEventCount = 0;
	[HideInInspector] public int 	PurchaseCash = 0;
	int 	nTotalGold = 0;
	int 	nCurrentLevel = 0;
	int 	nCurrentExp = 0;
	
	/// <summary>
	/// These int fields are initialised to raw 0 rather than through their properties. Reading one
	/// before it has been set gives back nKeyCode, not 0, so Release sets each of them through its
	/// property.
	/// </summary>
	int 	nCurrentSlotCount = 0;	// 프리미엄 소환카운트
	int 	nCaviarSlotCount = 0;	// 캐비어 슬롯카운트
	

	int 	nClearShipLevel = 0;
	
	
	[HideInInspector] public string CaviarSlotID = string.Empty;
	[HideInInspector] public string CaviarID = string.Empty;
	[HideInInspector] public string CaviarLevel = string.Empty;
	[HideInInspector] public string EquippedCaviar = string.Empty;
	[HideInInspector] public string CaviarBookList = string.Empty;
		
	/// <summary>
	/// Local copy of the current time. Update moves it forward by frame time and by time spent
	/// paused, and only while DateTimeInit is true.
	/// </summary>
	[HideInInspector] public DateTime CurrentDateTime;
	/// <summary>
	/// The connect sequence clears this before asking SqlTableScript for the time, which stops the
	/// clock from advancing.
	/// </summary>
	public bool DateTimeInit = false;
	
	/// <summary>
	/// OnApplicationPause sets PauseTime on resume, and Update consumes it by adding
	/// fPauseTimeInterval once. The interval holds the pause start time while paused and the paused
	/// length after resuming.
	/// </summary>
	bool PauseTime = false;
	float fPauseTimeInterval = 0.0f;
	
	/// <summary>
	/// Per-launch mask for the XOR properties, picked in Awake. Masked values kept from one launch
	/// would decode to other numbers under another launch's key.
	/// </summary>
	int 	nKeyCode;
	
	public bool bDefenseMode = false;
	
	//---------------------------------------------------------------------
	// Event type.
	//---------------------------------------------------------------------
	public enum SceneEventChangeReason
	{
		None = 0,
		
		StartLoadingScene,		// Start Loading
		ConnectGameCenter,		// Connect GameCenter
		RequestUserInfo,		// Request User Information
		RequestFriend,			// Request Friend Information
		InviteTargetFriend,		// Invite Facebook Target Friend
		DefaultImageList,		// Load First Image
		ConnectDatabaseScene,	// Access Database Scene
					
		StartMenuScene,			// Start Main Menu
		
		MainGameScene,			// Running Main Game.
		DefenseGameScene,		// Defense Mode = Running Main Game.
		
		PauseGameMenuScene,		// Pause Game Menu
		EndGameScene,			// End Game
		
		PopupEventScene,		// Popup Event Scene
	}
	// The pet kind: index into GameDataManager.CurrentWhaleLevel and UserScoreTableScript.WhaleList.
	public enum WhaleStateType
	{
		Whale = 0,
		KillerWhale,
		Shark,
		MantaRay,
	}
	public enum MainGameEventChangeReason
	{
		None = 0,
		
		StartWait,
		StartGame,
		
		LeadGameWait,
		LeadGame,	// Pang! Pang!
		
		LastPangGame,	// Last Pang Game
		
		EndGame,
	}
	
	public enum ConnectDatabaseEventChangeReason
	{
		None = 0,
		
		SelectedUser,
		GetUser,
		FriendList,
		AddContact,
		AddChannel,
		GetContactFriendList,
		GetChannelFriendList,
		
		CreateUser,
		
		GetGameDatabase,	// Get Base Infomation.
		GetUserDatabase,	// Get User Detail Information.
		GetUserRank,		// Get User's Current Rank.
		GetFriendScoreDatabase,			// Get My Friend's Score Information.
		GetHonorScoreDatabase,			// Get The First Three Highest Scores Information.
		GetScoreDatabase,				// Get Score Rank Information.
		GetLastWeekScoreDatabase,		// Get Score What Last Week Ranking
		
		GetFriendMessage,
		
		SetUserInfo,	// Check user score state.
		
		// Done
		Done,
		/// <summary>
		/// Set by Update after the SetUserInfo step; on the next frame Update fills the add-friend
		/// list and moves to StartMenuScene.
		/// </summary>
		Success,
	}
	//--------------------------------------------------
	
	//---------------------------------------------------------------------
	// Event handler.
	//---------------------------------------------------------------------
	public delegate void SceneEventHandler	( object sender, SceneEventChangeReason reason );
	
	public delegate void MainGameEventHandler	( object sender, MainGameEventChangeReason reason );
	//--------------------------------------------------
		
	// Ready event.
	public event SceneEventHandler	ActiveSceneEventChanged;
	public event MainGameEventHandler	ActiveMainGameEventChanged;
	
	
	/// <summary>
	/// Runs after Awake, so nKeyCode is already set when Release writes the masked fields through
	/// their properties.
	/// </summary>
	void Start () 
	{
		float fHeight = Screen.height;
		float fWidth = Screen.width;
		float fRadio = fWidth / 480f;

		UIStartLoadingScript = GameObject.Find("StartLoadingGUI").GetComponent<UIStartLoading>();
		
		UIAddFriendScript	= GameObject.Find("AddFriendGUI").GetComponent<UIAddFriend>();
		
		GUIManagerScript	= GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
		
		fenretoPlatform	= GameObject.Find("FenretoMobilePlatform").GetComponent<FenretoMobilePlatform>();
		
		Release();
		
		// On first launch the file is written with defaults. On later launches its values are
		// copied into GameDataManager.
		if ( File.Exists(GetDataPath()) )
		{
			ReadXml();	// 기존 파일이 존재하면 읽기실행.
		}
		else
		{
			CreateXml();
		}
        
		// Raised last, after Release and after the option file exists, so StartLoadingScene
		// handlers see the reset state.
		OnActiveSceneEventChanged( SceneEventChangeReason.StartLoadingScene );
	}
	
	/// <summary>
	/// Resets the session to a signed-out state. Masked numbers are set through their properties,
	/// so each stored field holds value ^ nKeyCode. Audio is stopped, but the clip and the fade
	/// flags are left as they are.
	/// </summary>
	public void Release ()
	{
		audioSource.Stop();
		
		MainSceneEventReason = SceneEventChangeReason.None;
		PrevMainSceneEventReason = SceneEventChangeReason.None;
		MainGameEventReason = MainGameEventChangeReason.None;
		ConnectEventReason = ConnectDatabaseEventChangeReason.None;
		
		userName = string.Empty;
		
		ServerGameVersion = 0;
		
		UserID = 0;
		Inspect = false;
		bGameCenterUser = false;

		userMDN = string.Empty;

		strLeftRankTime = string.Empty;
		strNoticeInfo = string.Empty;
		userURL = string.Empty;
		userMessageYn = string.Empty;
		
		UniqueName = string.Empty;
		strLeftHeartTime = string.Empty;
		strLeftGameTime = string.Empty;
		
		// Default intervals in minutes: 60 for friend messages and 5 for the heart bonus.
		SendFriendMessageMinute = 60;
		HeartBonusMinute = 5;
		
		CurrentExp = 0;
		TotalScore = 0;
		TotalHeart = 0;
		EarnGold = 0;
		CurrentScore = 0;
		TotalCash = 0;
		BlockUser = 0;
		EventCount = 0;
		PlayGameCount = 0;
		InviteCount = 0;
		
		PurchaseCash = 0;
		TotalGold = 0;
		HighScore = 0;
		CurrentLevel = 0;
		GameReview = 0;
		FacebookLink = 0;
		CouponCount = 0;
		ItemPoint = 0;
		SendPoint = 0;
		BoastPoint = 0;
		AttendancePoint = 0;
		TotalPoint = 0;
		MaxSendPoint = 0;
		MaxBoastPoint = 0;
		RewardCount = 0;
		GoldMedal = 0;
		SilverMedal = 0;
		BronzeMedal = 0;
		CurrentPoint = 0;
		CurrentSlotCount = 0;
		CaviarSlotCount = 0;
		ClearShipLevel = 0;
	}
	
	/// <summary>
	/// The platform's sign-in: the player's own row, in the format of SetFriendScoreInfo. The
	/// player is then a game center user, whose name comes from the platform.
	/// </summary>
	public void SetUserInfo(string message)
	{
		MSWRecordSet mswRec = new MSWResultParser(message).RecordSet;
		// With several rows the last one wins. With none, nothing changes and bGameCenterUser
		// keeps its earlier value.
		while(mswRec.Read())
		{
			userName = mswRec.Fields["name"].ToString();
			userMDN = mswRec.Fields["mdn"].ToString();
			userURL = mswRec.Fields["imageUrl"].ToString();
			userMessageYn = mswRec.Fields["messageYn"].ToString();
			bGameCenterUser = true;
		}
	}
	
	
	/// <summary>
	/// Runs before Start, so the key and the GameDataManager scripts exist before Release and
	/// ReadXml use them.
	/// </summary>
	void Awake()
	{
		// Random.Range with int arguments excludes the upper bound, so the key is never
		// int.MaxValue and never negative.
		nKeyCode = UnityEngine.Random.Range( 0, int.MaxValue );
		
		SqlTableScript = GetComponent<SqlTableEditor>();

		// All four data scripts come from one object named GameDataManager. If that object is
		// absent, GDM is null and the next line throws.
		GameObject GDM = GameObject.Find("GameDataManager");		
		DataManagerScript = GDM.GetComponent<GameDataManager>();
		ScoreTableScript = GDM.GetComponent<UserScoreTableScript>();
		
		FriendTableScript = GDM.GetComponent<UserFriendTableScript>();
		ImageListScript = GDM.GetComponent<ProfileImageListScript>();
		
	}
	
	/// <summary>
	/// Measures how long the app stayed paused, using the real-time clock. A garbage collection is
	/// forced on pause only during a running game scene.
	/// </summary>
	void OnApplicationPause ( bool bPause  )
	{
		if ( bPause )
		{
			if (MainSceneEventReason == SceneEventChangeReason.MainGameScene
				|| MainSceneEventReason == SceneEventChangeReason.DefenseGameScene )
			{
				System.GC.Collect();
			}
			fPauseTimeInterval =  Time.realtimeSinceStartup;
		}
		else
		{
			// Example: paused at 100.0 s and resumed at 160.0 s gives 60.0, which Update then adds
			// to CurrentDateTime.
			fPauseTimeInterval =  Time.realtimeSinceStartup - fPauseTimeInterval;
			
			PauseTime = true;
		}
	}
	
	void Update () 
	{
		if ( DateTimeInit )
		{
			// If DateTimeInit is false on resume, PauseTime stays set. The interval is then added
			// on the first frame after the clock is initialised.
			if ( PauseTime )
			{
				PauseTime = false;
				CurrentDateTime = CurrentDateTime.AddSeconds( fPauseTimeInterval );
				fPauseTimeInterval = 0.0f;
				
				// Called once per resume, after the clock has caught up, so the heart timer
				// resumes from the corrected time.
				GUIManagerScript.ResumeAddHeart();
			}
			else
			{
				// smoothDeltaTime is a smoothed frame time, so between pauses the clock follows
				// real time only approximately.
				CurrentDateTime = CurrentDateTime.AddSeconds( Time.smoothDeltaTime );
			}
		}
		
		// Covers None through StartMenuScene, the enum's first nine values. Escape exits only from
		// loading and menu scenes, never during play, pause or end scenes.
		if ( (int)MainSceneEventReason >= 0
			&& (int)MainSceneEventReason <= (int)SceneEventChangeReason.StartMenuScene )
		{
			if ( Input.GetKeyUp( UnityEngine.KeyCode.Escape ) )
			{
				// Calls a Java method named FenretoExitGame on the current Unity activity; this
				// works only in an Android build.
				AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            
				jo.Call("FenretoExitGame");
			}
		}
		
		// Each branch stores Done or Success before sending its request, so a pending request is
		// not sent again on the next frame.
		if ( MainSceneEventReason == SceneEventChangeReason.ConnectDatabaseScene )
		{
			// Call From ConnectEditor ( i.e SQLConnectDatabase or UserConnectDatabase )
			
			if ( ConnectEventReason == ConnectDatabaseEventChangeReason.None )
			{
				// None starts the sequence. The first request is for the current time, and
				// DateTimeInit is cleared so the clock stops advancing meanwhile.
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				if ( UIStartLoadingScript.LoadingLabel != null )
				{
					UIStartLoadingScript.LoadingLabel.text = "사용자 정보를 불러 오는 중입니다";
				}
				
				DateTimeInit = false;
				
				SqlTableScript.CurrentTimeInfomation();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.SelectedUser )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				SqlTableScript.SelectUserInfomation();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetUser )
			{
				// These steps send no request here; they only halt dispatching until another state
				// is stored.
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.AddContact )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.AddChannel  )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.FriendList )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetContactFriendList )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetChannelFriendList )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.CreateUser )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				SqlTableScript.CreateUserDatabase(string.Empty);
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetGameDatabase )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				SqlTableScript.GetBaseTableInfo();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetUserDatabase )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				SqlTableScript.GetUserBaseTableInfo();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetUserRank )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				SqlTableScript.GetUserRank();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetFriendScoreDatabase )
			{
				if ( UIStartLoadingScript.LoadingLabel != null )
				{
					UIStartLoadingScript.LoadingLabel.text = "친구 정보를 불러 오는 중입니다";
				}
				
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				SqlTableScript.GetFriendScoreTableInfo();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetHonorScoreDatabase )
			{
				if ( UIStartLoadingScript.LoadingLabel != null )
				{
					UIStartLoadingScript.LoadingLabel.text = "명예랭킹 정보를 불러 오는 중입니다";
				}
				
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				SqlTableScript.GetHonorScoreTableInfo();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetScoreDatabase )
			{
				if ( UIStartLoadingScript.LoadingLabel != null )
				{
					UIStartLoadingScript.LoadingLabel.text = "전체랭킹 정보를 불러 오는 중입니다";
				}

				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
									
				SqlTableScript.GetScoreTableInfo();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetLastWeekScoreDatabase )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				// Sends the same request as the GetScoreDatabase step.
				SqlTableScript.GetScoreTableInfo();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.GetFriendMessage )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				
				SqlTableScript.GetUserFriendMessageInfo();
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.SetUserInfo )
			{
				if ( UIStartLoadingScript.LoadingLabel != null )
				{
					UIStartLoadingScript.LoadingLabel.text = "게임을 시작합니다";
				}
				
					// Update user state.
				ScoreTableScript.SetMyInfo();
				ScoreTableScript.SetUserImage();
				

				// Unlike the other branches, this one sends no request and moves straight to
				// Success, so the menu opens on the next frame.
				ConnectEventReason = ConnectDatabaseEventChangeReason.Success;
			}
			else if ( ConnectEventReason == ConnectDatabaseEventChangeReason.Success )
			{
				// Runs once. The scene change below takes MainSceneEventReason out of
				// ConnectDatabaseScene, and this block stops running.
				UIAddFriendScript.SetFriendList();
				
				OnActiveSceneEventChanged( SceneEventChangeReason.StartMenuScene );
			}
		}
		
		// Both fade updates run every frame. Normally at most one flag is set, and both count time
		// in fCurrentDealyTime.
		UpdateFadeOutBGM();
		UpdateFadeOnBGM();
	}
	
	//
	public void SetFadeOutBGM ( float fDealy )
	{
		// Starts a fade-out and cancels any fade-in. fCurrentDealyTime is not reset, so time
		// already counted carries over into the first wait.
		bFadeOutBGM = true;
		bFadeOnBGM = false;
		fFadeSec = fDealy;
	}
	
	public void SetRankLoad ()
	{
	}
	
	/// <summary>
	/// Waits fFadeSec, lowers the volume by 8 times the frame time, then starts the wait again.
	/// Example: at 60 fps a step is about 0.13, so fading from volume 1 takes about 8 steps; with
	/// fFadeSec at 0.1 that is roughly 0.8 s. Nothing happens while BGM is off.
	/// </summary>
	void UpdateFadeOutBGM ()
	{
		if ( ! DataManagerScript.BGM_Play )
		{
			return;
		}
		
		if ( bFadeOutBGM )
		{
			fCurrentDealyTime += Time.smoothDeltaTime;
			if ( fCurrentDealyTime >= fFadeSec )
			{
				fCurrentDealyTime = 0;
				float fVolume = audioSource.volume;
				
				fVolume -= 8.0f * Time.smoothDeltaTime;
				
				if ( fVolume <= 0.0f )
				{
					bFadeOutBGM = false;
					fVolume = 0.0f;
				}
				
				audioSource.volume = fVolume;
			}
		}
	}
	
	/// <summary>
	/// Mirror of UpdateFadeOutBGM. It raises the volume and clears bFadeOnBGM once the volume
	/// reaches 1.
	/// </summary>
	void UpdateFadeOnBGM ()
	{
		if ( ! DataManagerScript.BGM_Play )
		{
			return;
		}
		
		if ( bFadeOnBGM )
		{
			fCurrentDealyTime += Time.smoothDeltaTime;
			if ( fCurrentDealyTime >= fFadeSec )
			{
				fCurrentDealyTime = 0;
				float fVolume = audioSource.volume;
				
				fVolume += 8.0f * Time.smoothDeltaTime;
				
				if ( fVolume >= 1.0f )
				{
					bFadeOnBGM = false;
					fVolume = 1.0f;
				}
				
				audioSource.volume = fVolume;
			}
		}
	}
	
	/// <summary>
	/// Resets the per-round gold and score, then raises the game scene event. Defense mode first
	/// hides two background objects.
	/// </summary>
	public void SetStartGame ()
	{
		EarnGold = 0;
		CurrentScore = 0;
			
		// 1 is the value of WhaleStateType.KillerWhale. In that state the round starts from the
		// score GetKillerWhale returns instead of 0.
		if ( DataManagerScript.CurrentWhaleState == 1 )
		{
			CurrentScore = DataManagerScript.GetKillerWhale();
		}
		
		if ( bDefenseMode )
		{
			GUIManagerScript.WaterWaveObject.SetActive( false );
			GUIManagerScript.BgBubble.SetActive( false );
			
			OnActiveSceneEventChanged( SceneEventChangeReason.DefenseGameScene );
		}
		else
		{
			OnActiveSceneEventChanged( SceneEventChangeReason.MainGameScene );
		}
	}
	
	/// <summary>
	/// Only the volume changes: the clip keeps playing, and a fade still running keeps moving the
	/// volume.
	/// </summary>
	public void StopBGM ()
	{
		audioSource.volume = 0.0f;
	}
	
	public void ResumeBGM ()
	{
		audioSource.volume = 1.0f;
	}
	
	/// <summary>
	/// Restarts looping music with the lobby or in-game clip and starts a fade-in from the current
	/// volume. With BGM off, the volume is forced to 0 and stays there, because the fade updates
	/// return early.
	/// </summary>
	public void PlayBGM ( bool bLobby, float fDealy )
	{
		audioSource.loop = true;
		fFadeSec = fDealy;
		bFadeOnBGM = true;
		bFadeOutBGM = false;
		
		if ( ! DataManagerScript.BGM_Play )
		{
			audioSource.volume = 0.0f;
		}
		
		if ( bLobby )	// Lobby BGM.
		{
			audioSource.clip = LobbyClip;
		}
		else	// In-game BGM.
		{
			audioSource.clip = InGameClip;
		}
		
		audioSource.Play();
	}
	
	/// <summary>
	/// Every XML method here reads and writes this one file in the persistent data folder, which is
	/// kept between runs.
	/// </summary>
	string GetDataPath()
	{
		string DataPath = string.Empty;
		
		DataPath = Application.persistentDataPath + "/Compass_APdataScript.xml";
		
		return DataPath;
	}
	
	//-------------------------------------------------
	// make xml file.
	//-------------------------------------------------
	void CreateXml()
	{
		// Writes root/GameOption with six children: NoticeDay and ImageNoticeDay as -1, and
		// Condition, BGM, FX and HELP as 1. This is the layout ReadXml and ModifyXml expect. The
		// values are not copied into GameDataManager here.
		XmlDocument xmlDoc = new XmlDocument();
		
		// XML Data - true or false type.
		
		//
		// Version Info
		//
		
		xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0","utf-8","yes"));
	
			XmlElement rootElement = xmlDoc.CreateElement( string.Empty, "root", string.Empty );
	
				//Toggle Node
				XmlElement nodeToggle = (CreateNode ( xmlDoc, "GameOption", string.Empty ) as XmlElement);
			
	           		
		rootElement.AppendChild ( nodeToggle );
		nodeToggle.AppendChild ( CreateNode( xmlDoc, "NoticeDay", "-1") );
		nodeToggle.AppendChild ( CreateNode( xmlDoc, "ImageNoticeDay", "-1") );
		nodeToggle.AppendChild ( CreateNode( xmlDoc, "Condition", "1") );
		nodeToggle.AppendChild ( CreateNode( xmlDoc, "BGM", "1") );
		nodeToggle.AppendChild ( CreateNode( xmlDoc, "FX", "1") );
		nodeToggle.AppendChild ( CreateNode( xmlDoc, "HELP", "1") );
		
		xmlDoc.AppendChild( rootElement );
			
		xmlDoc.Save( GetDataPath() );
	}
	
	/// <summary>
	/// Setting InnerXml parses the text as markup, so a value must be a well-formed XML fragment;
	/// plain numbers such as those CreateXml passes are.
	/// </summary>
	XmlNode CreateNode( XmlDocument xmlDoc, string name, string innerXml )
	{
		XmlNode node = xmlDoc.CreateElement( string.Empty, name, string.Empty );
		node.InnerXml = innerXml;
		return node;
	}

	/// <summary>
	/// Copies each known child of /root/GameOption into GameDataManager. For the four flags, 1
	/// means true and any other number false; the two notice days are stored as numbers. Unknown
	/// names are ignored, and a missing node leaves its setting unchanged.
	/// </summary>
	void ReadXml()
	{
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, no external resources named in the file are fetched while loading.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load( GetDataPath() );
		XmlNodeList nameNodes = xmlDoc.SelectNodes( @"/root/GameOption" );

		// read data
	    foreach ( XmlNode grandChildNode in nameNodes )
		{
			XmlNodeList parentNodeList = grandChildNode.ChildNodes;
			
			// Each child is cast to XmlElement, so GameOption must contain only elements. Text
			// that is not an integer makes int.Parse throw FormatException.
			foreach ( XmlElement xmlElem in parentNodeList )
			{
				if ( xmlElem.Name == "BGM" )
				{
					string strValue = xmlElem.InnerText;
					int nValue = int.Parse( strValue );
					
					if ( nValue == 1 )
					{
						DataManagerScript.BGM_Play = true;
					}
					else
					{
						DataManagerScript.BGM_Play = false;
					}
				}
				else if ( xmlElem.Name == "FX" )
				{
					string strValue = xmlElem.InnerText;
					int nValue = int.Parse( strValue );
					
					if ( nValue == 1 )
					{
						DataManagerScript.FX_Play = true;
					}
					else
					{
						DataManagerScript.FX_Play = false;
					}
				}
				else if ( xmlElem.Name == "HELP" )
				{
					string strValue = xmlElem.InnerText;
					int nValue = int.Parse( strValue );
					
					if ( nValue == 1 )
					{
						DataManagerScript.HelpPage = true;
					}
					else
					{
						DataManagerScript.HelpPage = false;
					}
				}
				else if ( xmlElem.Name == "Condition" )
				{
					string strValue = xmlElem.InnerText;
					int nValue = int.Parse( strValue );
					
					if ( nValue == 1 )
					{
						DataManagerScript.ConditionPage = true;
					}
					else
					{
						DataManagerScript.ConditionPage = false;
					}
				}
				else if ( xmlElem.Name == "NoticeDay" )
				{
					string strValue = xmlElem.InnerText;
					int nValue = int.Parse( strValue );
					DataManagerScript.NoticeDay = nValue;
				}
				else if ( xmlElem.Name == "ImageNoticeDay" )
				{
					string strValue = xmlElem.InnerText;
					int nValue = int.Parse( strValue );
					DataManagerScript.ImageNoticeDay = nValue;
				}
        	}
		}
	}
	
	//---------------------
	// Modify Node Value.
	//---------------------
	public void ModifyXml ( string ParentNode, string ChildNode, int nValue )
	{
		// Loads the file and runs ParentNode as an XPath query. Under each match it sets the first
		// child named ChildNode, then saves. Example: ModifyXml("/root/GameOption", "BGM", 0)
		// makes the next ReadXml turn BGM off. With no match the file is saved unchanged.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load( GetDataPath() );
		XmlNodeList nameNodes = xmlDoc.SelectNodes( ParentNode );

		foreach ( XmlNode grandChildNode in nameNodes )
		{
			XmlNodeList parentNodeList = grandChildNode.ChildNodes;
			
			foreach ( XmlElement xmlElem in parentNodeList )
			{
				if ( xmlElem.Name == ChildNode )
				{
					xmlElem.InnerText = nValue.ToString();
					break;
				}
			}
		}
		
		xmlDoc.Save( GetDataPath() );
	}
	
	public void ModifyXml ( string ParentNode, string ChildNode, float fValue )
	{
		// Same steps as the int version, but the text comes from float.ToString in the current
		// culture. ReadXml parses every node it knows with int.Parse, so those nodes need whole
		// numbers.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load( GetDataPath() );
		XmlNodeList nameNodes = xmlDoc.SelectNodes( ParentNode );

		foreach ( XmlNode grandChildNode in nameNodes )
		{
			XmlNodeList parentNodeList = grandChildNode.ChildNodes;
			
			foreach ( XmlElement xmlElem in parentNodeList )
			{
				if ( xmlElem.Name == ChildNode )
				{
					xmlElem.InnerText = fValue.ToString();
					break;
				}
			}
		}
		
		xmlDoc.Save( GetDataPath() );
	}
	
	public void ModifyXml ( string ParentNode, string ChildNode, string strValue )
	{
		// Same steps as the int version, writing strValue as plain text.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load( GetDataPath() );
		XmlNodeList nameNodes = xmlDoc.SelectNodes( ParentNode );

		foreach ( XmlNode grandChildNode in nameNodes )
		{
			XmlNodeList parentNodeList = grandChildNode.ChildNodes;
			
			foreach ( XmlElement xmlElem in parentNodeList )
			{
				if ( xmlElem.Name == ChildNode )
				{
					xmlElem.InnerText = strValue;
					break;
				}
			}
		}
		
		xmlDoc.Save( GetDataPath() );
	}
	
	
	//-------------------------------------------------
	// main game event function - GUI and bird.
	//-------------------------------------------------	
	public void OnActiveMainGameEventChanged ( MainGameEventChangeReason reason )
	{
		// Stored before subscribers run, so handlers that read MainGameEventReason already see the
		// new reason.
		MainGameEventReason = reason;
		
		if ( ActiveMainGameEventChanged != null )
		{
			ActiveMainGameEventChanged( this, reason );
		}
	}
	//--------------------------------------------------
	
	//-------------------------------------------------
	// main scene event.
	//-------------------------------------------------
	public void OnActiveSceneEventChanged ( SceneEventChangeReason reason )
	{
		// The old reason is saved, then replaced, then subscribers run, so a handler sees both the
		// new reason and the one before it. With no subscribers, only the two fields change.
		PrevMainSceneEventReason = MainSceneEventReason;
		
		MainSceneEventReason = reason;
		
		if ( ActiveSceneEventChanged != null )
		{
			ActiveSceneEventChanged( this, reason );
		}
	}
	//--------------------------------------------------
	
	//-----------------------------------------
	// Current Connect Game
	//-----------------------------------------
	public int HeartBonusMinute
	{
		// XOR with nKeyCode is its own inverse. With key 5, setting 12 stores 9, and reading 9
		// gives back 12. Every property below uses the same scheme on its own field.
		get { return nHeartBonusMinute ^ nKeyCode; }
		set { nHeartBonusMinute = value ^ nKeyCode; }
	}
	
	public int SendFriendMessageMinute
	{
		get { return nSendFriendMessageMinute ^ nKeyCode; }
		set { nSendFriendMessageMinute = value ^ nKeyCode; }
	}
	
	public int GoldMedal
	{
		get { return nGoldMedal ^ nKeyCode; }
		set { nGoldMedal = value ^ nKeyCode; }
	}

	public int SilverMedal
	{
		get { return nSilverMedal ^ nKeyCode; }
		set { nSilverMedal = value ^ nKeyCode; }
	}
	
	public int BronzeMedal
	{
		get { return nBronzeMedal ^ nKeyCode; }
		set { nBronzeMedal = value ^ nKeyCode; }
	}
	
	public int TotalHeart
	{
		get { return nTotalHeart ^ nKeyCode; }
		set { nTotalHeart = value ^ nKeyCode; }
	}
	
	public int EarnGold
	{
		get { return nEarnGold ^ nKeyCode; }
		set { nEarnGold = value ^ nKeyCode; }
	}
	
	public int CurrentScore
	{
		get { return nCurrentScore ^ nKeyCode; }
		set { nCurrentScore = value ^ nKeyCode; }
	}
	
	public int TotalScore
	{
		get { return nTotalScore ^ nKeyCode; }
		set { nTotalScore = value ^ nKeyCode; }
	}
	
	public int HighScore
	{
		get { return nHighScore ^ nKeyCode; }
		set { nHighScore = value ^ nKeyCode; }
	}
	
	public int TotalCash
	{
		get { return nTotalCash ^ nKeyCode; }
		set { nTotalCash = value ^ nKeyCode; }
	}
	
	public int PlayGameCount
	{
		get { return nPlayGameCount ^ nKeyCode; }
		set { nPlayGameCount = value ^ nKeyCode; }
	}
	
	public int InviteCount
	{
		get { return nInviteCount ^ nKeyCode; }
		set { nInviteCount = value ^ nKeyCode; }
	}
	
	public int ItemPoint
	{
		get { return nItemPoint ^ nKeyCode; }
		set { nItemPoint = value ^ nKeyCode; }
	}
	
	public int SendPoint
	{
		get { return nSendPoint ^ nKeyCode; }
		set { nSendPoint = value ^ nKeyCode; }
	}
	
	public int MaxSendPoint
	{
		get { return nMaxSendPoint ^ nKeyCode; }
		set { nMaxSendPoint = value ^ nKeyCode; }
	}
	
	public int BoastPoint
	{
		get { return nBoastPoint ^ nKeyCode; }
		set { nBoastPoint = value ^ nKeyCode; }
	}
	
	public int MaxBoastPoint
	{
		get { return nMaxBoastPoint ^ nKeyCode; }
		set { nMaxBoastPoint = value ^ nKeyCode; }
	}
	
	public int AttendancePoint
	{
		get { return nAttendancePoint ^ nKeyCode; }
		set { nAttendancePoint = value ^ nKeyCode; }
	}
	
	public int CurrentPoint
	{
		get { return nCurrentPoint ^ nKeyCode; }
		set { nCurrentPoint = value ^ nKeyCode; }
	}
	
	public int TotalPoint
	{		
		get { return nTotalPoint ^ nKeyCode; }
		set { nTotalPoint = value ^ nKeyCode; }
	}
	
	public int RewardCount
	{		
		get { return nRewardCount ^ nKeyCode; }
		set { nRewardCount = value ^ nKeyCode; }
	}
	
	public int FacebookLink
	{		
		get { return nFacebookLink ^ nKeyCode; }
		set { nFacebookLink = value ^ nKeyCode; }
	}
	
	public int CouponCount
	{		
		get { return nCouponCount ^ nKeyCode; }
		set { nCouponCount = value ^ nKeyCode; }
	}
	
	public int BlockUser
	{
		get { return nBlockUser ^ nKeyCode; }
		set { nBlockUser = value ^ nKeyCode; }
	}
	
	public int GameReview
	{
		get { return nGameReview ^ nKeyCode; }
		set { nGameReview = value ^ nKeyCode; }
	}
	
	public int EventCount
	{
		get { return nEventCount ^ nKeyCode; }
		set { nEventCount = value ^ nKeyCode; }
	}
	
	public int TotalGold
	{		
		get { return nTotalGold ^ nKeyCode; }
		set { nTotalGold = value ^ nKeyCode; }
	}
	
	public int CurrentLevel
	{		
		get { return nCurrentLevel ^ nKeyCode; }
		set { nCurrentLevel = value ^ nKeyCode; }
	}
	
	public int CurrentExp
	{		
		get { return nCurrentExp ^ nKeyCode; }
		set { nCurrentExp = value ^ nKeyCode; }
	}
	
	public int CurrentSlotCount
	{		
		get { return nCurrentSlotCount ^ nKeyCode; }
		set { nCurrentSlotCount = value ^ nKeyCode; }
	}
	
	public int CaviarSlotCount
	{		
		get { return nCaviarSlotCount ^ nKeyCode; }
		set { nCaviarSlotCount = value ^ nKeyCode; }
	}
	
	public int ClearShipLevel
	{		
		get { return nClearShipLevel ^ nKeyCode; }
		set { nClearShipLevel = value ^ nKeyCode; }
	}
	
	/// <summary>
	/// Read-only: the key is chosen only in Awake, and there is no setter.
	/// </summary>
	public int KeyCode
	{		
		get { return nKeyCode; }
	}
}
