/*
 * Shows a medal result popup for ranks 1 to 3 and animates its shine. SetMedalPage fades the
 * background music and slides the scene's top and bottom bars away. It then caches the popup's
 * sprites by name, picks the medal art from nCurrentRank, starts the shine and plays a voice and a
 * popup sound. While the shine flag is on, Update spins the background glow and moves each of four
 * sparkles to a random spot in its own corner area, fading it out. Closing brings the music back,
 * and DestroyMedalPage stops the shine and slides the bars home.
 */
using UnityEngine;

public class UIMedal : MonoBehaviour {
	private UISprite[] 		MedalShineSprite= new UISprite[4];
	private GameObject		MedalCloseObject;
	private GameObject		MedalBoastObject;
	private GameObject		MedalShineBGSprite;
	
	private UISprite 		MedalSprite;
	private UISprite 		MedalTextSprite;
	
	/// <summary>
	/// Set this before SetMedalPage. Any value other than 1, 2 or 3 leaves the medal sprites
	/// unchanged.
	/// </summary>
	public int nCurrentRank;
	private MainRoot 	MainRootScript	= null;
	private GameDataManager DataManagerScript;
	private GameGUIManager GUIManagerScript;
	UserFriendTableScript FriendTableScript = null;
	
	private bool 	 bResultShine = false;
	/// <summary>
	/// Glow rotation speed in degrees per second, applied in Update.
	/// </summary>
	float fShineSpeed  = 40;
	float fRotValue = 0.0f;
	
	float fRandPosX 	= 0.0f;
	float fRandPosY 	= 0.0f;
	
	/// <summary>
	/// Countdown timers in seconds, one per sparkle. A sparkle respawns when its timer reaches
	/// zero.
	/// </summary>
	float[] fCreateValue = new float[4];
	
	private UISprite GetSpriteObjectComponent( string ObjectName )
	{
		return GameObject.Find( ObjectName ).GetComponent( "UISprite" ) as UISprite;
	}
	
	void Start ()
	{
		MainRootScript 		= GameObject.Find ("MainRoot").GetComponent(typeof(MainRoot)) as MainRoot;
		
		// LinePangGUIManager 할당.
		GUIManagerScript 	= GameObject.Find ("LinePangGUIManager").GetComponent(typeof(GameGUIManager)) as GameGUIManager;
		
		// GameDataManager 할당.
		GameObject ScriptObject = GameObject.Find ("GameDataManager");  
		DataManagerScript = ScriptObject.GetComponent(typeof(GameDataManager)) as GameDataManager;
		
		FriendTableScript = ScriptObject.GetComponent(typeof(UserFriendTableScript)) as UserFriendTableScript;
	}
	
	void Update ()
	{
		// 반짝임 효과.
		if(bResultShine)
		{
			// Rotation Value.
			float fDeltaTime = Time.smoothDeltaTime;
			// The angle only decreases, so the glow always turns the same way at a steady rate
			// even when the frame rate changes.
			fRotValue -= fShineSpeed * fDeltaTime;
			
			// Wraps the angle back to 360 once it drops below 0. For example, at 40 deg/s a 0.02 s
			// step from 0.5 gives -0.3, which becomes 360. Starting from 0, the first frame wraps
			// at once.
			if(fRotValue >= 360.0f)
			{
				fRotValue = 360.0f;
			}
			else if(fRotValue < 0.0f)
			{
				fRotValue = 360.0f;
			}
			
			MedalShineBGSprite.transform.localRotation= Quaternion.Euler(0,0,fRotValue);
			
			for(int i = 0; i < 4; i++)
			{
				// When a timer runs out, its sprite moves and fades, and the timer restarts at 1.5
				// s. Each sparkle therefore reappears every 1.5 s.
				fCreateValue[i] -= fDeltaTime;
				if(fCreateValue[i] <= 0.0f)
				{
					if(i == 0)
					{
						fCreateValue[i]	= 1.5f;
						// Integer arguments select the int overload of Random.Range, which leaves
						// out the upper bound. X here falls between -110 and -81. Sparkles 0 and 2
						// sit on the left and 1 and 3 on the right. Sparkles 0 and 1 sit higher
						// (210 to 249) than 2 and 3 (80 to 99).
						fRandPosX 	= Random.Range( -110 , -80 );
						fRandPosY 	= Random.Range( 210 , 250 );
					}
					else if(i == 1)
					{
						fCreateValue[i]	= 1.5f;
						fRandPosX 	= Random.Range( 80 , 110 );
						fRandPosY 	= Random.Range( 210 , 250 );
					}
					else if(i == 2)
					{
						fCreateValue[i]	= 1.5f;
						fRandPosX 	= Random.Range( -110 , -80 );
						fRandPosY 	= Random.Range( 80 , 100 );
					}
					else if(i == 3)
					{
						fCreateValue[i]	= 1.5f;
						fRandPosX 	= Random.Range( 80 , 110 );
						fRandPosY 	= Random.Range( 80 , 100 );
					}
					
					MedalShineSprite[i].transform.localPosition = new Vector3( fRandPosX , fRandPosY, 1.0f );
					// Fades from full opacity to zero over 0.8 to 0.95 s. Since that is shorter
					// than the 1.5 s cycle, each sparkle stays invisible until it respawns.
					TweenAlpha.Begin( MedalShineSprite[i].gameObject, (Random.Range( 0.8f, 0.95f )), 0.0f).from = 1.0f;
				}
			}
		}
	}
	
	public void OnMedalClosePress()
	{
		TweenScale tweenScale = TweenScale.Begin (MedalCloseObject, 0.15f, new Vector3(0.6f, 0.8f, 1) );
		tweenScale.method = UITweener.Method.EaseOut;
	}
	
	public void OnMedalCloseRelease()
	{
		TweenScale tweenScale = TweenScale.Begin (MedalCloseObject, 0.3f, new Vector3(1, 1, 1) );
		tweenScale.method = UITweener.Method.BounceIn;
	}
	
	public void OnMedalCloseClick()
	{
		// Playing the BGM again undoes the fade started in SetMedalPage.
		MainRootScript.PlayBGM (true, 0.4f);
		
		GUISound MainGUISound = GameObject.Find ("GUISound").GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.UIButtonSound();
		
		// Turns off input on the result backdrop before going back to the previous popup.
		GameObject.Find ("ResultColliderObject").collider.enabled 	= false;
		
		GUIManagerScript.ClosePrevPopup(false);
	}
	
	public void OnMedalBoastPress()
	{
		TweenScale tweenScale = TweenScale.Begin (MedalBoastObject, 0.15f, new Vector3(0.6f, 0.8f, 1) );
		tweenScale.method = UITweener.Method.EaseOut;
	}
	
	public void OnMedalBoastRelease()
	{
		TweenScale tweenScale = TweenScale.Begin (MedalBoastObject, 0.3f, new Vector3(1, 1, 1) );
		tweenScale.method = UITweener.Method.BounceIn;
	}
	
	public void OnMedalBoastClick()
	{
		GUISound MainGUISound = GameObject.Find ("GUISound").GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.UIButtonSound();
		
		GUIManagerScript.OpenProudFriendPopup( 2 );
	}
	
	// Destroy MedalPage
	public void DestroyMedalPage()
	{
		MedalCloseObject = null;
		MedalBoastObject = null;
		MedalShineBGSprite = null;
		bResultShine = false;
		
		TweenPosition.Begin (GameObject.Find ("MainSceneTopObject"), 0.15f, new Vector3(0.0f, 0.0f, 0.0f) );
		
		TweenPosition.Begin (GameObject.Find ("MainSceneBottomObject"), 0.15f, new Vector3(0.0f, 0.0f, 0.0f) );
	}
	
	void SetMedal()
	{
		if(nCurrentRank == 1)
		{
			MedalSprite.spriteName = "medal_gold";
			MedalTextSprite.spriteName = "medal_text02";
			MedalSprite.MakePixelPerfect();
			MedalTextSprite.MakePixelPerfect();
		}
		else if(nCurrentRank == 2)
		{
			MedalSprite.spriteName = "medal_silver";
			MedalTextSprite.spriteName = "medal_text03";
			MedalSprite.MakePixelPerfect();
			MedalTextSprite.MakePixelPerfect();
		}
		else if(nCurrentRank == 3)
		{
			MedalSprite.spriteName = "medal_bronz";
			MedalTextSprite.spriteName = "medal_text04";
			MedalSprite.MakePixelPerfect();
			MedalTextSprite.MakePixelPerfect();
		}
	}
	
	// MedalPage.
	public void SetMedalPage()
	{
		MainRootScript.SetFadeOutBGM(0.1f);
		
		TweenPosition.Begin (GameObject.Find ("MainSceneTopObject"), 0.15f, new Vector3(0.0f, 85.0f, 0.0f) );
		
		TweenPosition.Begin (GameObject.Find ("MainSceneBottomObject"), 0.15f, new Vector3(0.0f, -190.0f, 0.0f) );
		
		// Object Assign.
		MedalCloseObject			= GameObject.Find("MedalCloseObject");
		MedalBoastObject			= GameObject.Find("MedalBoastObject");
		MedalShineBGSprite			= GameObject.Find("MedalShineBGSprite");
		
		MedalSprite					= GetSpriteObjectComponent( "MedalSprite" );
		MedalTextSprite				= GetSpriteObjectComponent( "MedalTextSprite" );
		
		for(int i = 0; i < 4; i++)
		{
			// Looks up the sparkle sprites named MedalShineSprite1 to MedalShineSprite4.
			MedalShineSprite[i]		= GetSpriteObjectComponent( "MedalShineSprite"+(i+1).ToString() );
			// Staggers the first spawns at 0, 0.375, 0.75 and 1.125 s, a quarter of the 1.5 s
			// cycle apart, so the sparkles appear one after another.
			fCreateValue[i]		= 0.375f*i;
		}
		
		// SetMedal uses MedalSprite and MedalTextSprite, so it must run after they are looked up.
		SetMedal();
		
		// Medal Shine Start.
		bResultShine		= true;
		fShineSpeed	 		= 40.0f;
		// Resets the angle and the glow's rotation, so each opening starts the spin from zero.
		fRotValue 			= 0.0f;
		
		MedalShineBGSprite.transform.localRotation= Quaternion.Euler(0,0,0);
		
		GUIVoiceSound MainVoiceSound = GameObject.Find ("GUIVoiceSound").GetComponent( typeof(GUIVoiceSound)) as GUIVoiceSound;
			MainVoiceSound.InGameComboSound(2);
		
		GUISound MainGUISound = GameObject.Find ("GUISound").GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.ResultPopupSound();
	}
}
