/*
 * Shows a popup comparing the player with one other friend after a game and animates their two
 * rank cards swapping places. SetRankChangePage looks up its widgets by name and fills both cards.
 * The data comes from UserScoreTableScript's friend table and ProfileImageListScript's cached
 * images, keyed by UIResult.DiffUserUniqueName for the other user and MainRoot.UniqueName for the
 * player. It then starts position tweens whose finish callbacks chain through
 * OnDiffStart/OnMyStart and then OnDiffEnd/OnMyEnd. DestroyRankChangePage drops the cached
 * widgets, and the close handler either hands off to the level-up popup or restores the main
 * scene.
 */
using UnityEngine;
using System;

public class UIRankChanage : MonoBehaviour
{
	/// <summary>
	/// Scene components cached once in Start; the click handlers and SetRankChangePage rely on them
	/// being set before they run.
	/// </summary>
	private MainRoot MainRootScript;
	private UserScoreTableScript ScoreTableScript;
	private GameGUIManager GUIManagerScript;
	private ProfileImageListScript ImageListScript;
	private UIResult UIResultScript;
	
	/// <summary>
	/// Widgets found by name in SetRankChangePage and cleared in DestroyRankChangePage, so they
	/// only refer to live objects while the page is set up.
	/// </summary>
	private GameObject RankChangeCloseObject;
	private GameObject RankChangeBoastObject;
	private GameObject DiffOrderObject;
	private GameObject MyOrderObject;
	
	/// <summary>
	/// Diff* fields make up the other user's card and My* fields the player's own card.
	/// </summary>
	private UITexture DiffImageSprite = null;
	private UILabel DiffRankLabel = null;
	private UILabel DiffScoreLabel = null;
	private UILabel DiffNameLabel = null;
		
	private UITexture MyImageSprite = null;
	private UILabel MyRankLabel = null;
	private UILabel MyScoreLabel = null;
	private UILabel MyNameLabel = null;
	
	// Use this for initialization
	void Start ()
	{
		// Each lookup expects the named object to exist and be active when Start runs;
		// GameObject.Find returns null otherwise and the chained GetComponent call then throws.
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		
		GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
		
		GameObject DataManagerObject = GameObject.Find("GameDataManager");
		ScoreTableScript = DataManagerObject.GetComponent<UserScoreTableScript>();
		ImageListScript = DataManagerObject.GetComponent<ProfileImageListScript>();
		
		UIResultScript = GameObject.Find("ResultGUI").GetComponent<UIResult>();
	}
	
	#region # UI EVENT #
	
	//------------------------------------------------------------------------------
	// RankClose
	//------------------------------------------------------------------------------	
	public void OnRankChangeClosePress()
	{
		// Pressing squashes the button to 0.6 by 0.8 over 0.15 s; the release handler springs it
		// back to full size over 0.3 s with a bounce.
		TweenScale Tween = TweenScale.Begin(RankChangeCloseObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		Tween.method = UITweener.Method.EaseOut;
	}
	
	public void OnRankChangeCloseRelease()
	{
		TweenScale Tween = TweenScale.Begin(RankChangeCloseObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		Tween.method = UITweener.Method.BounceIn;
	}
	
	public void OnRankChangeCloseClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		// A pending level-up takes priority: the flag is cleared first so the next close click
		// skips this branch, and the level-up popup is opened in place of the close steps below.
		if(UIResultScript.bLevelUp == true)
		{
			UIResultScript.bLevelUp = false;
			GUIManagerScript.OpenUILevelUpPopup();		
		}
		else
		{
			//UI 초기화
			// Slides the main scene top and bottom bars back to the origin, undoing the offsets of
			// 85 and -190 applied in SetRankChangePage.
			TweenPosition.Begin(GameObject.Find("MainSceneTopObject"), 0.15f, new Vector3(0, 0, 0));
			
			TweenPosition.Begin(GameObject.Find("MainSceneBottomObject"), 0.15f, new Vector3(0, 0, 0));
			
		 	MainRootScript.PlayBGM(true, 0.4f);  
						
			//마지막 창
			// Disables the result collider before the popup closes so it no longer catches touches
			// on the main scene.
			GameObject.Find("ResultColliderObject").collider.enabled = false;
			GUIManagerScript.ClosePrevPopup(false);
		}
	}
	
	//------------------------------------------------------------------------------
	// RankBoast
	//------------------------------------------------------------------------------	
	public void OnRankChangeBoastPress()
	{
		TweenScale Tween = TweenScale.Begin(RankChangeBoastObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		Tween.method = UITweener.Method.EaseOut;
	}
	
	public void OnRankChangeBoastRelease()
	{
		TweenScale Tween = TweenScale.Begin(RankChangeBoastObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		Tween.method = UITweener.Method.BounceIn;
	}
	
	public void OnRankChangeBoastClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		GUIManagerScript.OpenProudFriendPopup(0);
	}
	
	#endregion // # UI EVENT #
	
    //---------------------------------------------------------------------------------
    // 순위 카드 이동
    //---------------------------------------------------------------------------------	
	
	public void OnDiffStart()
	{
		// Second leg of the other card's path: after SetRankChangePage lifts it to y 174, this
		// drops it to y -94, then OnDiffEnd settles it at y -31. The tween calls OnDiffEnd by name
		// on this object, so renaming that method breaks the chain.
		TweenPosition Tween = TweenPosition.Begin(DiffOrderObject, 0.5f, new Vector3(0, -94, 0));
		Tween.delay = 0.0f;
		Tween.method = UITweener.Method.EaseOut;
		Tween.eventReceiver = this.transform.gameObject;
		Tween.callWhenFinished = "OnDiffEnd";
	}
	
	public void OnMyStart()
	{
		// Plays a voice cue as the player's card starts rising from y -94 to 174; OnMyEnd then
		// eases it back to 138, so it ends above the other card at -31.
		GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>().InGameComboSound(2);
		
		TweenPosition Tween = TweenPosition.Begin(MyOrderObject, 0.5f, new Vector3(0, 174, 0));
		Tween.delay = 0.0f;
		Tween.method = UITweener.Method.EaseOut;
		Tween.eventReceiver = this.transform.gameObject;
		Tween.callWhenFinished = "OnMyEnd";
	}
	
	public void OnDiffEnd()
	{		
		// Final leg with no callback, which ends the other card's chain.
		TweenPosition.Begin(DiffOrderObject, 0.5f, new Vector3(0, -31, 0));
	}
	public void OnMyEnd()
	{		
		TweenPosition.Begin(MyOrderObject, 0.5f, new Vector3(0, 138, 0));
	}
	
	
	#region # OBJECT COMPONENT #
	
	//------------------------------------------------------------------------------
	// GetSpriteObjectComponent
	//------------------------------------------------------------------------------	
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		// Name-based lookups; a missing or inactive object makes GameObject.Find return null and
		// GetComponent then throws.
		return GameObject.Find(ObjectName).GetComponent<UISprite>();
	}
	
	//------------------------------------------------------------------------------
	// GetLabelObjectComponent
	//------------------------------------------------------------------------------	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}
	
	//------------------------------------------------------------------------------
	// GetTextureObjectComponent
	//------------------------------------------------------------------------------	
	private UITexture GetTextureObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UITexture>();
	}
	#endregion OBJECT COMPONENT
	
	#region # 순위 변경 화면 #
	
	//------------------------------------------------------------------------------
	// DestroyRankChangePage
	//------------------------------------------------------------------------------	
	
	public void DestroyRankChangePage()
	{		
		// Only releases the cached references; the next SetRankChangePage looks every widget up
		// again.
		RankChangeCloseObject = null;
		RankChangeBoastObject = null;
		DiffOrderObject = null;
		MyOrderObject = null;
		
		DiffImageSprite = null;
		DiffRankLabel = null;
		DiffScoreLabel = null;
		DiffNameLabel = null;
		
		MyImageSprite = null;
		MyRankLabel = null;
		MyScoreLabel = null;
		MyNameLabel = null;

	}
	
	//------------------------------------------------------------------------------
	// SetRankChangePage
	//------------------------------------------------------------------------------	
	
	public void SetRankChangePage()
	{
		//UI 초기화	
		// Pushes the top bar up by 85 and the bottom bar down by 190 to make room; closing moves
		// them back to zero.
		TweenPosition.Begin(GameObject.Find("MainSceneTopObject"), 0.15f, new Vector3(0, 85, 0));
		
		TweenPosition.Begin(GameObject.Find("MainSceneBottomObject"), 0.15f, new Vector3(0, -190, 0));
		  
		//순위 표시
		RankChangeCloseObject = GameObject.Find("RankChangeCloseObject");
		RankChangeBoastObject = GameObject.Find("RankChangeBoastObject");
		DiffOrderObject = GameObject.Find("DiffOrderObject");
		MyOrderObject = GameObject.Find("MyOrderObject");

		// The picture widgets are UITexture rather than UISprite, so a profile image can be
		// assigned directly through mainTexture.
		DiffImageSprite = GetTextureObjectComponent("DiffImageSprite");
		DiffRankLabel = GetLabelObjectComponent("DiffRankLabel");
		DiffScoreLabel = GetLabelObjectComponent("DiffScoreLabel");
		DiffNameLabel = GetLabelObjectComponent("DiffNameLabel");
		
		MyImageSprite = GetTextureObjectComponent("MyImageSprite");
		MyRankLabel = GetLabelObjectComponent("MyRankLabel");
		MyScoreLabel = GetLabelObjectComponent("MyScoreLabel");
		MyNameLabel = GetLabelObjectComponent("MyNameLabel");			
		
		// Each card is filled only if its user is in the friend table; otherwise its labels and
		// picture keep whatever they showed before.
		if(ScoreTableScript.dicFriendTableList.ContainsKey(UIResultScript.DiffUserUniqueName))
		{
			DiffRankLabel.text = ScoreTableScript.dicFriendTableList[UIResultScript.DiffUserUniqueName].CurrentFriendRankOrder.ToString();
			DiffNameLabel.text = ScoreTableScript.dicFriendTableList[UIResultScript.DiffUserUniqueName].userName;
			
			string totalScoreString = ScoreTableScript.dicFriendTableList[UIResultScript.DiffUserUniqueName].TotalScore.ToString();
            // Inserts a comma every three digits from the right. For 1234567 the length 7 gives
            // insert points 4 and then 1, producing 1,234,567. With three digits or fewer the
            // first step already leaves i not positive, so nothing is inserted.
            int i = totalScoreString.Length;
            while (i > 0)
            {
                i -= 3;
                if (i > 0)
                	totalScoreString = totalScoreString.Insert(i, ",");
            }
			
			DiffScoreLabel.text = totalScoreString;
			
			// The picture is replaced only if the image list has an entry for this user's image
			// URL and that entry's texture is not null; otherwise the widget keeps its current
			// texture.
			if(ImageListScript.dicUserImageTableList.ContainsKey(ScoreTableScript.dicFriendTableList[UIResultScript.DiffUserUniqueName].userImageURL) &&
			ImageListScript.dicUserImageTableList[ScoreTableScript.dicFriendTableList[UIResultScript.DiffUserUniqueName].userImageURL].ImageTexture != null)
			{
				DiffImageSprite.mainTexture = ImageListScript.dicUserImageTableList[ScoreTableScript.dicFriendTableList[UIResultScript.DiffUserUniqueName].userImageURL].ImageTexture;
			}				
		}			
				
		if(ScoreTableScript.dicFriendTableList.ContainsKey(MainRootScript.UniqueName))
		{
			MyRankLabel.text = ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName].CurrentFriendRankOrder.ToString();
			// The player's name comes from MainRoot, while the rank, score and image URL come from
			// the player's own friend-table entry.
			MyNameLabel.text = MainRootScript.userName;
			
			string totalScoreString = ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName].TotalScore.ToString();
            int i = totalScoreString.Length;
            while (i > 0)
            {
                i -= 3;
                if (i > 0)
                	totalScoreString = totalScoreString.Insert(i, ",");
            }
			
			MyScoreLabel.text = totalScoreString;
			
			if(ImageListScript.dicUserImageTableList.ContainsKey(ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName].userImageURL) &&
				ImageListScript.dicUserImageTableList[ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName].userImageURL].ImageTexture != null)
			{
				MyImageSprite.mainTexture = ImageListScript.dicUserImageTableList[ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName].userImageURL].ImageTexture;
			}				
		}
		
		// Both cards wait 0.3 s, then tween for 0.5 s in opposite directions: the other card up to
		// y 174 and the player's down to y -94. Their finish callbacks start the crossing legs and
		// are named by string, so the target methods must keep these names.
		TweenPosition Tween = TweenPosition.Begin(DiffOrderObject, 0.5f, new Vector3(0, 174, 0));
		Tween.delay = 0.3f;
		Tween.method = UITweener.Method.EaseOut;
		Tween.eventReceiver = this.transform.gameObject;
		Tween.callWhenFinished = "OnDiffStart";
		
		Tween = TweenPosition.Begin(MyOrderObject, 0.5f, new Vector3(0, -94, 0));
		Tween.delay = 0.3f;
		Tween.method = UITweener.Method.EaseOut;
		Tween.eventReceiver = this.transform.gameObject;
		Tween.callWhenFinished = "OnMyStart";
		
		//효과음		
		GameObject.Find("GUISound").GetComponent<GUISound>().ResultPopupSound();
	}

	#endregion
}
