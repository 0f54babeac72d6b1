/*
 * Builds one row of a score ranking list from the stUserScoreTable in UserScoreInfo, which must be
 * set before Start runs. Start finds the shared managers by object name, then walks the child
 * labels, sprites, textures and buttons by their names to fill in rank, name, score, medal,
 * profile image and the message "shell" widgets. The flags bLastWeekScore, bGiftFriend,
 * bProudFriend and bHighScore pick which score is shown and what a click on the row does. For
 * plain rows a countdown held in difTotalSeconds is seeded by SetLeftInviteTime and run down in
 * Update. When it runs out, QueryLeftInviteTime clears the invite, redraws the shell and posts a
 * request that deletes the invite record.
 */
using UnityEngine;
using System.Collections;

public class UIUserRank : MonoBehaviour {


	MainRoot MainRootScript;

	UserScoreTableScript  ScoreTableScript	 = null;
	GameDataManager 				DataManagerScript	= null;
	ProfileImageListScript 			ImageListScript		= null;	
	GameGUIManager					GUIManagerScript	= null;	

	/// <summary>
	/// Copied from UserScoreInfo.UserID in Start and compared with MainRootScript.UserID to tell
	/// whether this row is the local player's.
	/// </summary>
	int nUserID = -1;
	/// <summary>
	/// One-based rank shown in RankLabel; 1 to 3 also get a medal or crown.
	/// </summary>
	public int nCurrentPosition = -1;
	public stUserScoreTable 		UserScoreInfo;
	public bool 					bLastWeekScore 		= false;
	public bool 					bGiftFriend	 		= false;
	public bool 					bProudFriend 		= false;
	public bool 					bHighScore 			= false;
	/// <summary>
	/// Picks the popup OnInviteClick opens for a proud row: 0, 1 or 2. Any other value opens
	/// nothing.
	/// </summary>
	public int 						nProudType 			= 0;
	UITexture						UserImageSprite		= null;
	UISprite						ShellBackSprite		= null;
	UISprite						ShellSprite			= null;
	UISprite 						UserShellSprite = null;
	UILabel							RankLabel		= null;

	

	/// <summary>
	/// Seconds left before the invite on this row expires; a value of zero or less means no
	/// countdown is running.
	/// </summary>
	double							difTotalSeconds 	= 0;

	// Use this for initialization
	void Start () {

		// GameObject.Find returns null when no object has that name, so the GetComponent calls
		// below throw if these scene objects are missing.
		GameObject objRoot = GameObject.Find( "MainRoot" );
		MainRootScript = objRoot.GetComponent<MainRoot>();

		GameObject objScript = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = objScript.GetComponent<GameGUIManager>();		


		GameObject objScore = GameObject.Find( "GameDataManager" );
		ScoreTableScript = objScore.GetComponent<UserScoreTableScript>();


		GameObject objData = GameObject.Find( "GameDataManager" );		
		DataManagerScript = objData.GetComponent<GameDataManager>();		
		ImageListScript = objData.GetComponent<ProfileImageListScript>();	


		// UserScoreInfo is read here without a null check, so it must be assigned before the first
		// frame.
		nUserID = UserScoreInfo.UserID;

		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		for( int i = 0, max = labels.Length; i < max; ++i )
		{
			// HighScore wins over LastWeekScore, which wins over TotalScore; nScore only decides
			// whether the score label shows a plain "0".
			int nScore = UserScoreInfo.TotalScore;
			if( bLastWeekScore )
			{
				nScore = UserScoreInfo.LastWeekScore;
			}

			if( bHighScore )
			{
				nScore = UserScoreInfo.HighScore;
			}

			if( labels[i].name == "UserLevelLabel" )
			{
				int nLevel = UserScoreInfo.userLevel;
				labels[i].text = nLevel.ToString();
			}
			else if( labels[i].name == "RankLabel" )
			{
				RankLabel = labels[i];
				// Three-digit ranks get a label height of 20.
				if( nCurrentPosition >= 100 )
				{				
					RankLabel.height = 20;
				}

				RankLabel.text = nCurrentPosition.ToString();
			}
			else if( labels[i].name == "UserNameLabel" )
			{
				// The local player and friends always show userName. Other players show their
				// nickname when it is non-empty, else userName.
				if( MainRootScript.UserID == nUserID )
				{
					labels[i].text = UserScoreInfo.userName.ToString();				
				}
				else if( UserScoreInfo.bFriend )
				{
					labels[i].text = UserScoreInfo.userName.ToString();				
				}
				else if( UserScoreInfo.userNickName.Length > 0 )
				{
					labels[i].text = UserScoreInfo.userNickName.ToString();
				}
				else
				{
					labels[i].text = UserScoreInfo.userName.ToString();
				}

			}
			else if( labels[i].name == "UserScoreLabel" )
			{
				if( nScore <= 0 )
				{
					labels[i].text = "0";
				}
				else 
				{
					// The score text is read again from the field here, and bLastWeekScore is
					// checked before bHighScore, so this order differs from the one used for
					// nScore.
					if( bLastWeekScore )
					{
						string strRankSource = UserScoreInfo.LastWeekScore.ToString();
						int nLength = strRankSource.Length;	
						
						// Commas go in every three digits, counting from the right. Each insert is
						// left of all earlier ones, so their indices stay valid. For "1234567":
						// j=4 gives "1234,567", j=1 gives "1,234,567", and j=-2 ends the loop.
						int j = nLength;
						while( j > 0 )
						{
							j -= 3;

							if( j > 0 )
							{
								strRankSource = strRankSource.Insert( j, "," );    
							}						
						}
								
						labels[i].text = strRankSource;
					}	
					else
					{
						string strRankSource = string.Empty;
						if( bHighScore )
						{
							strRankSource = UserScoreInfo.HighScore.ToString();
						}
						else
						{
							strRankSource = UserScoreInfo.TotalScore.ToString();
						}
					
						int nLength = strRankSource.Length;
						
						int j = nLength;
						while( j > 0 )
						{
							j -= 3;
							if( j > 0 )
							{
								strRankSource = strRankSource.Insert( j, "," );    
							}						
						}				
				
						labels[i].text = strRankSource;
					}
				}
			}
		}

		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();
		for( int i = 0, max = sprites.Length; i < max; ++i )
		{
			if( sprites[i].name == "RankMedalSprite" )
			{
				Vector3 vecMedalPos = sprites[i].transform.localPosition;	

				// The medal keeps its z position. High-score rows swap it for a crown moved to x
				// -140, y 1.
				if( nCurrentPosition == 1 )
				{					
					sprites[i].enabled = true;

					if( bHighScore )
					{
						vecMedalPos.x = -140f;
						vecMedalPos.y = 1f;
						sprites[i].transform.localPosition = vecMedalPos;
						sprites[i].spriteName = "gold_crown";
					}
					else
					{
						sprites[i].spriteName = "gold_medal";
					}

					sprites[i].MakePixelPerfect();
				}
				else if( nCurrentPosition == 2 )
				{
					sprites[i].enabled = true;

					if( bHighScore )
					{
						vecMedalPos.x = -140f;
						vecMedalPos.y = 1f;
						sprites[i].transform.localPosition = vecMedalPos;
						sprites[i].spriteName = "silver_crown";
					}
					else
					{
						sprites[i].spriteName = "silver_medal";
					}
					sprites[i].MakePixelPerfect();
				}
				else if( nCurrentPosition == 3 )
				{
					sprites[i].enabled = true;
					if( bHighScore )
					{
						vecMedalPos.x = -140f;
						vecMedalPos.y = 1f;
						sprites[i].transform.localPosition = vecMedalPos;
						sprites[i].spriteName = "blonz_crown";
					}
					else
					{
						sprites[i].spriteName = "blonze_medal";
					}
					sprites[i].MakePixelPerfect();
				}
				else
				{
					// Ranks outside 1 to 3 show the number label instead of a medal; this uses the
					// RankLabel found in the label loop above.
					RankLabel.enabled = true;
					sprites[i].enabled = false;
				}

			}
			else if( sprites[i].name == "RankBarSprite" )
			{
				// The local player's bar uses a separate sprite so the row stands out.
				if( MainRootScript.UserID == nUserID )
				{
					sprites[i].spriteName = "main_popup_bar_me";
					sprites[i].MakePixelPerfect();
				}
				else
				{
					sprites[i].spriteName = "main_popup_bar_03";
					sprites[i].MakePixelPerfect();
				}
			}

		}



		UITexture[] textures = gameObject.GetComponentsInChildren<UITexture>();
		for( int i = 0, max = textures.Length; i < max; ++i )
		{
			if( textures[i].name == "UserImageSprite" )
			{
				UserImageSprite = textures[i];							
			}
		}

		// Only URLs longer than 10 characters that already have a loaded texture in the shared
		// image table are used. Otherwise the texture is left as it is, and Update tries again
		// every frame.
		if( UserScoreInfo.userImageURL.Length > 10 && ImageListScript.dicUserImageTableList.ContainsKey( UserScoreInfo.userImageURL ) == true )
		{
			if( ImageListScript.dicUserImageTableList[UserScoreInfo.userImageURL].ImageTexture != null )
			{
				UserImageSprite.mainTexture = ImageListScript.dicUserImageTableList[UserScoreInfo.userImageURL].ImageTexture;
			}
		}



		UIButtonMessage[] buttonMessages = gameObject.GetComponentsInChildren<UIButtonMessage>();
		for( int i = 0, max = buttonMessages.Length; i < max; ++i )
		{
			// Routes every button's message on the row to this object, so OnInviteClick here gets
			// the clicks.
			buttonMessages[i].target = transform.gameObject;
		}

		for( int i = 0, max2 = transform.GetChildCount(); i < max2; ++i )
		{
			Transform Current = transform.GetChild(i);
			if( Current.gameObject.name == "UserShellObject"  )
			{
				// Players for whom bGameCenterUser is false get no shell widgets at all; the break
				// also ends the search over the children.
				if( MainRootScript.bGameCenterUser == false )
				{
					Current.gameObject.SetActive(false);
					break;
				}

				bool bBreak = false;

				// Rows for non-friends other than the local player hide the whole shell object as
				// soon as the first matching sprite is checked. Sprites not reached yet keep their
				// fields null.
				UISprite[] shellSprites = Current.gameObject.GetComponentsInChildren<UISprite>();
				for( int j = 0, max = shellSprites.Length; j < max; ++j )
				{
					if( shellSprites[j].name == "UserShellSprite" )
					{
						UserShellSprite = shellSprites[j];
					
						// The local player's shell text shows whether they receive messages: "N"
						// means off.
						if( MainRootScript.UserID == nUserID )
						{		
							if( MainRootScript.userMessageYn == "N" )
							{
								UserShellSprite.spriteName = "shell_off_text";
							}
							else
							{
								UserShellSprite.spriteName = "shell_on_text";
							}
							UserShellSprite.MakePixelPerfect();
						}
						else if( UserScoreInfo.bFriend )
						{
							// Friend shell states, in priority: messages blocked, then gift or
							// proud mode (a take-off sprite if already proud-sent in proud mode),
							// then already invited, then ready to give.
							if( UserScoreInfo.userMessageYn == "N" )
							{
								UserShellSprite.spriteName = "shell_block";
							}
							else if( bGiftFriend || bProudFriend )
							{
						
								UserShellSprite.spriteName = "shell_give";
								if( bProudFriend == true && UserScoreInfo.bProudFriend == true )
								{
							
									UserShellSprite.spriteName = "shell_take_off";
								}
							}
							else if( UserScoreInfo.Invited == true )
							{
								UserShellSprite.spriteName = "shell_take_off";
							}
							else
							{
								UserShellSprite.spriteName = "shell_give";
							}

							UserShellSprite.MakePixelPerfect();
						}
						else
						{
							Current.gameObject.SetActive(false);
							bBreak = true;
							break;
						}

					}
					else if( shellSprites[j].name == "ShellSprite" )
					{
						ShellSprite = shellSprites[j];

						// In gift mode the shell icon is hidden and ShellBackSprite shows a gift
						// icon in its place.
						if( bGiftFriend )
						{
							ShellSprite.enabled = false;
						}
						else if( MainRootScript.UserID == nUserID )
						{
							if( MainRootScript.userMessageYn == "N" )
							{
								ShellSprite.spriteName = "shell_off";
							}
							else
							{
								ShellSprite.spriteName = "shell";
							}
							ShellSprite.MakePixelPerfect();
						}
						else if( UserScoreInfo.bFriend )
						{
							if( UserScoreInfo.userMessageYn == "N" )
							{								
								ShellSprite.spriteName = "shell_off";
							}
							else
							{
								ShellSprite.spriteName = "shell";
							}
							ShellSprite.MakePixelPerfect();
						}
						else
						{
							Current.gameObject.SetActive(false);
							bBreak = true;
							break;
						}
					}
					else if( shellSprites[j].name == "ShellBackSprite" )
					{
						ShellBackSprite = shellSprites[j];

						// Rows whose UserScoreInfo is not a friend lose the shell object at this
						// sprite, even the local player's row.
						if( !UserScoreInfo.bFriend )
						{
							Current.gameObject.SetActive(false);
							bBreak = true;
							break;
						}

						if( bGiftFriend )
						{
							ShellBackSprite.spriteName = "gift_icon";
							ShellBackSprite.MakePixelPerfect();
						}
	
					}
				}
	
				// Ends the scan of the children once the shell object has been hidden.
				if( bBreak == true )
				{
					break;
				}
			}
		}

		// Last-week lists never show shell widgets, whatever was set up above.
		if( bLastWeekScore )
		{
			for( int i = 0, max2 = transform.GetChildCount(); i < max2; ++i )
			{
				Transform Current = transform.GetChild(i);
				if( Current.gameObject.name == "UserShellObject"  )
				{
					Current.gameObject.SetActive(false);				
				}
			}
		}

		// Only plain ranking rows run the invite countdown.
		if( bLastWeekScore == false && bGiftFriend == false && bProudFriend == false )
		{
			SetLeftInviteTime();			
		}
	}



	// Update is called once per frame
	void Update () 
	{
		// Repeated each frame so a profile image that finishes loading after Start still appears.
		if( UserScoreInfo.userImageURL.Length > 10 && ImageListScript.dicUserImageTableList.ContainsKey( UserScoreInfo.userImageURL ) == true )
		{
			if( ImageListScript.dicUserImageTableList[UserScoreInfo.userImageURL].ImageTexture != null )
			{
				UserImageSprite.mainTexture = ImageListScript.dicUserImageTableList[UserScoreInfo.userImageURL].ImageTexture;
			}
		}
	

		if( bLastWeekScore == true &&  bGiftFriend == true && bProudFriend == true )
		{
			return;
		}
		
		// Counts down with smoothed frame time. Once it drops to zero or below, the check above
		// fails, so QueryLeftInviteTime runs only once per countdown.
		if( difTotalSeconds > 0 )
		{		
			difTotalSeconds -= Time.smoothDeltaTime;			

			if( difTotalSeconds <= 0 )
			{				
				QueryLeftInviteTime();
			}
		}
	}

	public void Release()
	{

		// Releases the score record and drops the references this row holds.
		UserScoreInfo.Release();
		UserScoreInfo = null;
		
		UserImageSprite = null;
	}

	/// <summary>
	/// Redraws both shell sprites from the current message flag. The local player's row is always
	/// drawn as off, and friend rows follow the same priority Start uses. Both sprites must have
	/// been found in Start.
	/// </summary>
	public void DisableMessage( )
	{
		if( MainRootScript.UserID == nUserID )
		{
			UserShellSprite.spriteName = "shell_off_text";
			ShellSprite.spriteName = "shell_off";

			ShellSprite.MakePixelPerfect();
			UserShellSprite.MakePixelPerfect();
		}
		else
		{
			if( UserScoreInfo.userMessageYn == "N" )
			{
				UserShellSprite.spriteName = "shell_block";
				UserShellSprite.MakePixelPerfect();

				ShellSprite.spriteName = "shell_off";	
				ShellSprite.MakePixelPerfect();
			}
			else
			{
				
				// In gift or proud mode, sprite names change only when a proud message was already
				// sent. They are still re-snapped to pixel size.
				if( bProudFriend == true || bGiftFriend == true )
				{
					if( bProudFriend == true && UserScoreInfo.bProudFriend == true )
					{
						ShellSprite.spriteName = "shell";
						UserShellSprite.spriteName = "shell_take_off";
					}
				}
				else if( UserScoreInfo.Invited == true )
				{
					ShellSprite.spriteName = "shell";
					UserShellSprite.spriteName = "shell_take_off";
				}
				else
				{
					ShellSprite.spriteName = "shell";
					UserShellSprite.spriteName = "shell_give";
				}
				

				ShellSprite.MakePixelPerfect();
				UserShellSprite.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// LeftInviteTime holds a DateTime.ToBinary value as text; strings of two characters or fewer
	/// mean no pending invite.
	/// </summary>
	public void SetLeftInviteTime()
	{
		if( UserScoreInfo.LeftInviteTime.Length > 2 )
		{
  			long temp = System.Convert.ToInt64( UserScoreInfo.LeftInviteTime );
    		System.DateTime InviteDate = System.DateTime.FromBinary( temp );
			System.DateTime CurrentDate = MainRootScript.CurrentDateTime;	

			System.TimeSpan difTime = CurrentDate.Subtract( InviteDate );
			int nSendMinute = MainRootScript.SendFriendMessageMinute;
			double elapsedSeconds = difTime.TotalSeconds;

			// Remaining = allowed minutes × 60 − elapsed. For example, a 60-minute limit with 1800
			// seconds elapsed leaves 1800 seconds; an already expired invite goes straight to
			// QueryLeftInviteTime.
			difTotalSeconds = nSendMinute * 60 - elapsedSeconds;

			if( difTotalSeconds <= 0 )
			{
				QueryLeftInviteTime();
			}		
		}
	}

	public void QueryLeftInviteTime( )
	{		
		// The invite is cleared first, so the Invited check below draws the ready-to-give shell.
		UserScoreInfo.Invited = false;
		// A row whose shell widgets Start hid has no sprites to redraw; the expired row still goes.
		if( UserShellSprite == null || ShellSprite == null )
		{
			StartCoroutine( SetUserSendMessageQuery() );
			return;
		}
		if( UserScoreInfo.userMessageYn == "N" )
		{			
			UserShellSprite.spriteName = "shell_block";
			UserShellSprite.MakePixelPerfect();

			ShellSprite.spriteName = "shell_off";	
			ShellSprite.MakePixelPerfect();
		}
		else
		{
			if( UserScoreInfo.Invited == true )
			{
				ShellSprite.spriteName = "shell";
				UserShellSprite.spriteName = "shell_take_off";
			}
			else
			{
				ShellSprite.spriteName = "shell";
				UserShellSprite.spriteName = "shell_give";
			}
			
			ShellSprite.MakePixelPerfect();
			UserShellSprite.MakePixelPerfect();
		}

		StartCoroutine( SetUserSendMessageQuery() );
	}

	/// <summary>
	/// Posts a single delete statement for this row's invite record, keyed by UserScoreInfo.AutoID.
	/// It waits for the request to finish but never reads the reply.
	/// </summary>
	public IEnumerator SetUserSendMessageQuery()
	{		
		string RemoteScriptUrl = "http://www.gameserver.example/xe/APGame/v10/selectupdatequerywrapper.php";
		WWWForm PostForm = new WWWForm();

		string query = string.Format( "DELETE FROM AP_InviteFriendTableInfo WHERE InviteCountID={0}", UserScoreInfo.AutoID );

		PostForm.AddField("mswtype",     "singlequery");
		PostForm.AddField("mswdatabase", "compass2012");
		PostForm.AddField("mswstatement",query);
		PostForm.AddField("mswdata",     "n.d.");
 		
		WWW wwwRequest = new WWW(RemoteScriptUrl , PostForm);
		yield return wwwRequest;
	}       

	/// <summary>
	/// Same texture lookup as in Start and Update, for callers that want to refresh the image right
	/// away.
	/// </summary>
	public void SetTextureImage()
	{
		if( UserScoreInfo.userImageURL.Length > 10 && ImageListScript.dicUserImageTableList.ContainsKey( UserScoreInfo.userImageURL ) == true )
		{
			if( ImageListScript.dicUserImageTableList[UserScoreInfo.userImageURL].ImageTexture != null )
			{
				UserImageSprite.mainTexture = ImageListScript.dicUserImageTableList[UserScoreInfo.userImageURL].ImageTexture;
			}
		}
	}

	/// <summary>
	/// Checked in this order: last-week rows ignore clicks, then gift rows, then proud rows, then
	/// the local player's own row, and last any other friend row.
	/// </summary>
	public void OnInviteClick()
	{
		if( bLastWeekScore == true )
		{
			return;
		}

		if( bGiftFriend == true )
		{
			GameObject SoundObject 		= GameObject.Find("GUISound");		
			GUISound   Sound		= SoundObject.GetComponent<GUISound>();		
			
			Sound.UIButtonSound();
			
			// The target account ID and MDN are stored on the shared score table before the popup
			// opens.
			if( UserScoreInfo.userMessageYn == "Y" )
			{
				ScoreTableScript.SendMessageFriendID = UserScoreInfo.userAccountID;
				ScoreTableScript.SendMessageFriendMdn = UserScoreInfo.UserMDN;

				GUIManagerScript.OpenGiftPearlPopup( ScoreTableScript.SendMessageFriendID );
			}
		}
		else if( bProudFriend == true )
		{
			GameObject SoundObject 		= GameObject.Find("GUISound");		
			GUISound   Sound		= SoundObject.GetComponent<GUISound>();		
			
			Sound.UIButtonSound();

			// A proud message is offered only to friends who accept messages and have not already
			// been proud-sent.
			if( UserScoreInfo.userMessageYn == "Y" && UserScoreInfo.bProudFriend == false )
			{
				ScoreTableScript.SendMessageFriendID = UserScoreInfo.userAccountID;
				ScoreTableScript.SendMessageFriendMdn = UserScoreInfo.UserMDN;

				string strMessage = string.Format( "{0}님에게 자랑하실래요?", UserScoreInfo.userName );
				if( nProudType == 0 )
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDPROUD, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, strMessage );
				}
				else if( nProudType == 1 )
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDPROUDLEVEL, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, strMessage );
				}
				else if( nProudType == 2 )
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDPROUDMEDAL, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, strMessage );
				}
			}
		}
		else if( MainRootScript.UserID == nUserID )
		{
			GameObject SoundObject 		= GameObject.Find("GUISound");		
			GUISound   Sound		= SoundObject.GetComponent<GUISound>();		
			
			Sound.UIButtonSound();

			// Clicking the local player's own row toggles receiving messages. The flag is kept in
			// step across MainRoot, this row and both score dictionaries under the player's
			// UniqueName, and then the Android activity is told.
			if( MainRootScript.bGameCenterUser == true )
			{
				if( UserScoreInfo.userMessageYn == "Y" )
				{
					MainRootScript.userMessageYn = "N";
					UserScoreInfo.userMessageYn = "N";

					if( ScoreTableScript.dicScoreTableList.ContainsKey( MainRootScript.UniqueName ) == true )
					{
						stUserScoreTable  Info = ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName];
						Info.userMessageYn = "N";						
					}

					if( ScoreTableScript.dicFriendTableList.ContainsKey( MainRootScript.UniqueName ) == true )
					{
						stUserScoreTable  Info = ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName];
						Info.userMessageYn = "N";						
					}						

					UserShellSprite.spriteName = "shell_off_text";
					ShellSprite.spriteName = "shell_off";

					ShellSprite.MakePixelPerfect();
					UserShellSprite.MakePixelPerfect();

					// Calls into the current Android activity through the UnityPlayer class, so
					// this only works on an Android build.
					AndroidJavaClass unity = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
        			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>( "currentActivity" );
					currentActivity.Call( "SetDisableReceiveGameMessage" );			
				}
				else
				{
					MainRootScript.userMessageYn = "Y";
					UserScoreInfo.userMessageYn = "Y";

					if( ScoreTableScript.dicScoreTableList.ContainsKey( MainRootScript.UniqueName ) == true )
					{
						stUserScoreTable  Info = ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName];
						Info.userMessageYn = "Y";						
					}

					if( ScoreTableScript.dicFriendTableList.ContainsKey( MainRootScript.UniqueName ) == true )
					{
						stUserScoreTable  Info = ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName];
						Info.userMessageYn = "Y";						
					}			

					UserShellSprite.spriteName = "shell_on_text";
					ShellSprite.spriteName = "shell";

					ShellSprite.MakePixelPerfect();
					UserShellSprite.MakePixelPerfect();


					AndroidJavaClass unity = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
        			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>( "currentActivity" );
					currentActivity.Call( "SetEnableReceiveGameMessage" );								
				}
			}
		}
		else if( UserScoreInfo.userMessageYn == "Y" && UserScoreInfo.Invited == false && MainRootScript.bGameCenterUser == true )
		{
			GameObject SoundObject 		= GameObject.Find("GUISound");		
			GUISound   Sound		= SoundObject.GetComponent<GUISound>();		
			
			Sound.UIButtonSound();

			ScoreTableScript.SendMessageFriendID = UserScoreInfo.userAccountID;
			ScoreTableScript.SendMessageFriendMdn = UserScoreInfo.UserMDN;

			string strMessage = string.Format( "{0}님에게 가리비를 보내시겠어요?", UserScoreInfo.userName );
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDHEART, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, strMessage );

		}
	}

	
		
}
