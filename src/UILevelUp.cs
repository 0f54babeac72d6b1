using UnityEngine;

public class UILevelUp : MonoBehaviour {
	
	private MainRoot 			MainRootScript 		= null;						// MainRoot에 대한 Script Component

	private GameDataManager		DataManagerScript	= null;						// GameDataManagier에 대한 Script Component
	private GameGUIManager		GUIManagerScript	= null;						// GameGUIManager에 대한 Script Component
	
	//===============================================================
	// LevelUp Facebook Shine Operation을 위한 변수
	//===============================================================
	private GameObject	LevelUpCloseObject 			= null;						// 닫기 버튼
	private GameObject	LevelUpBoastObject 			= null;						// 자랑하기 버튼
	private GameObject	LevelUpShineSprite 			= null;						// 좌상단의 광선 Sprite
	private UILabel 	LevelUpUserLabel 			= null;						// 현재 Level 정보
	private UILabel 	LevelExpBonusLabel			= null;						// 레벨 경험치 추가 정보
	
	private bool		bResultShine				= false;					// 광선 연출 유무
	private float		fRotValue					= 0f;						// 회전 값
	private float		fShineSpeed					= 40f;						// 회전 속도

	/// <summary>
	/// GameObject.Find only sees active objects, so MainRoot, LinePangGUIManager and
	/// GameDataManager must be active when Start runs, or GetComponent throws on null.
	/// SetLevelUpPage relies on these references, so it must run after Start.
	/// </summary>
	void Start () {
		//=========================================================================
		// MainRoot에 대한 Script Component를 가져온다
		//=========================================================================
		MainRootScript = GameObject.Find ("MainRoot").GetComponent<MainRoot>();
		
		//=========================================================================
		// GameGUIManager에 대한 Script Component를 가져온다
		//=========================================================================
		GUIManagerScript = GameObject.Find ("LinePangGUIManager").GetComponent<GameGUIManager>();
		
		//=========================================================================
		// GameDataManager에 대한 Script Component를 가져온다
		//=========================================================================
		DataManagerScript = GameObject.Find ("GameDataManager").GetComponent<GameDataManager>();
	}

	void Update () {
		if(bResultShine){
			//----------------------------------------------------------
			// Idle 상태의 광선 움직임은 -40의 속도로 움직인다
			//----------------------------------------------------------
			float	fRate			= Time.smoothDeltaTime;											// Time Managing
			// Angle drops by fShineSpeed degrees per second, so at 40 one full turn takes 9
			// seconds; smoothDeltaTime evens out frame spikes.
			fRotValue				-= (fShineSpeed * fRate);
			
			//==========================================================
			// Check Limit Value
			//==========================================================
			if(fRotValue >= 360.0f){
				fRotValue		= 360.0f;
			}else if(fRotValue < 0.0f){
				fRotValue		= 360.0f;
			}
			
			//----------------------------------------------------------
			// 회전하는 광선의 Sprite은 z축을 기준으로 회전한다
			//----------------------------------------------------------
			// Only valid while bResultShine is true, since LevelUpShineSprite is null before
			// SetLevelUpPage and after DestroyLevelUpPage.
			LevelUpShineSprite.transform.localRotation	= Quaternion.Euler(0,0,fRotValue);										// Result Shine Sprite
		}
	}
	
	//---------------------------------------------------------------------
	// LevelUp Close Button을 누른다
	//---------------------------------------------------------------------
	public void 	OnLevelUpClosePress(){
		// Press shrinks the button unevenly to 0.6 by 0.8 over 0.15 seconds, and release restores
		// it to 1 with a 0.3 second bounce. A release that comes before the press tween ends
		// replaces it.
		TweenScale		_TweenScale			= TweenScale.Begin (LevelUpCloseObject, 0.15f, new Vector3(0.6f,0.8f,1.0f) );
		_TweenScale.method 					= UITweener.Method.EaseOut;
	}

	//---------------------------------------------------------------------
	// LevelUp Close Button을 해제한다
	//---------------------------------------------------------------------
	public void 	OnLevelUpCloseRelease(){
		TweenScale		_TweenScale			= TweenScale.Begin (LevelUpCloseObject, 0.30f, new Vector3(1.0f, 1.0f, 1.0f) );
		_TweenScale.method 					= UITweener.Method.BounceIn;
	}

	//---------------------------------------------------------------------
	// LevelUp Close Button을 클릭한다
	//---------------------------------------------------------------------
	public void 	OnLevelUpCloseClick(){
		MainRootScript.PlayBGM (true, 0.4f);
		
		GameObject.Find ("GUISound").GetComponent<GUISound>().UIButtonSound ();	// GUI UI Button 효과음
		
		// Disables this collider before the popup closes; Find throws here if ResultColliderObject
		// is not active.
		GameObject.Find ("ResultColliderObject").collider.enabled = false;	// Result Collider Object
		
		//---------------------------------------------------------------------
		// Level Up Popup을 Destroy시킨다
		//---------------------------------------------------------------------
		GUIManagerScript.ClosePrevPopup (false);
	}

	//---------------------------------------------------------------------
	// LevelUp Boast Button을 누른다
	//---------------------------------------------------------------------
	public void 	OnLevelUpBoastPress(){
		TweenScale		_TweenScale			= TweenScale.Begin (LevelUpBoastObject, 0.15f, new Vector3(0.6f,0.8f,1.0f) );
		_TweenScale.method 					= UITweener.Method.EaseOut;
	}

	//---------------------------------------------------------------------
	// LevelUp Boast Button을 해제한다
	//---------------------------------------------------------------------
	public void 	OnLevelUpBoastRelease(){
		TweenScale		_TweenScale			= TweenScale.Begin (LevelUpBoastObject, 0.30f, new Vector3(1.0f, 1.0f, 1.0f) );
		_TweenScale.method 					= UITweener.Method.BounceIn;
	}

	//---------------------------------------------------------------------
	// LevelUp Boast Button을 클릭한다
	//---------------------------------------------------------------------
	public void 	OnLevelUpBoastClick(){
		GameObject.Find ("GUISound").GetComponent<GUISound>().UIButtonSound ();	// GUI UI Button 효과음

		// Opens the friend popup over this one without closing the level-up page.
		GUIManagerScript.OpenProudFriendPopup (1);
	}

	//=====================================================================
	// Get Sprite Component for GameObject
	//=====================================================================
	private UISprite	GetSpriteObjectComponent( string ObjectName){
		// Find returns null for a missing or inactive object, and the following GetComponent call
		// then throws.
		return 		GameObject.Find( ObjectName ).GetComponent<UISprite>();											// Get Script
	}

	//=====================================================================
	// Gegt Label Component for GameObject
	//=====================================================================
	private UILabel	GetLabelObjectComponent( string ObjectName){
		// Same lookup as the sprite helper, returning the UILabel; a missing object throws instead
		// of returning null.
		return 		GameObject.Find( ObjectName ).GetComponent<UILabel>();												// Get Script
	}
	
	
	//===========================================================================================
	// [ GameGUIManagger.cs 로 부터 호출된다 ]																   
	//===========================================================================================
	// 해당 Page 소멸
	//===========================================================================================
	public void 	DestroyLevelUpPage( ){
		//-----------------------------------------------
		// [ Page 내부의 초기화 한다 ]
		//-----------------------------------------------
		LevelUpCloseObject 								= null;
		LevelUpBoastObject 								= null;
		LevelUpShineSprite 								= null;

		LevelUpUserLabel 								= null;
		LevelExpBonusLabel								= null;

		// Stops Update from rotating the sprite now that its reference is cleared; both happen in
		// the same call, so no frame sees one without the other.
		bResultShine									= false;
		
		//-----------------------------------------------
		// [ 상, 하단의 GUI Object를 원래 Position 위치시킨다 ]
		//-----------------------------------------------
		TweenPosition.Begin (GameObject.Find("MainSceneTopObject"), 0.15f, new Vector3(0.0f, 0.0f, 0.0f));

		TweenPosition.Begin (GameObject.Find("MainSceneBottomObject"), 0.15f, new Vector3(0.0f, 0.0f, 0.0f));
	}

	//=====================================================================
	// [ GameGUIManagger.cs 로 부터 호출된다 ]																						   
	//=====================================================================
	// UILevelUp Page Reset 
	//=====================================================================
	public void		SetLevelUpPage(){

		//-----------------------------------------------
		// [ 상, 하단의 GUI Object를 Page 연출한다 ]
		//-----------------------------------------------
		TweenPosition.Begin (GameObject.Find("MainSceneTopObject"), 0.15f, new Vector3(0.0f, 85.0f, 0.0f));

		TweenPosition.Begin (GameObject.Find("MainSceneBottomObject"), 0.15f, new Vector3(0.0f, -190.0f, 0.0f));

		//===============================================
		//	[ 레벨업 이므로 하트가 5개 이하로 떨어지지 않도록 한다 ] 
		//===============================================
		if(MainRootScript.TotalHeart < 5) {
			MainRootScript.TotalHeart = 5;
		}

		//===============================================
		//	[ 레벨업 이므로 현재 Coin에 1 증가시킨다 ] 
		//===============================================
		MainRootScript.TotalCash++;

		//=====================================================================
		// 뒤로가기를 했을 경우 전달되는 값 초기화
		//=====================================================================
		MainRootScript.strLeftGameTime		= "0";

		//=====================================================================
		// Level Up Facebook Image Operation 변수 초기화
		//=====================================================================
		LevelUpCloseObject				 	= GameObject.Find("LevelUpCloseObject");	
		LevelUpBoastObject					= GameObject.Find("LevelUpBoastObject");	
		LevelUpShineSprite					= GameObject.Find("LevelUpShineSprite");	

		LevelUpUserLabel					= GetLabelObjectComponent( "LevelUpUserLabel" );
		LevelExpBonusLabel					= GetLabelObjectComponent( "LevelExpBonusLabel" );

		// Label objects must be found before this, otherwise the text assignment throws.
		LevelUpUserLabel.text				= MainRootScript.CurrentLevel.ToString();	
		
		// Bonus is a fraction scaled to a percent, so 0.15 gives "15%". The int cast truncates, so
		// 0.129 gives "12%".
		float		fLevelExpBonus			= DataManagerScript.CurrentLevelExpBonus();
		fLevelExpBonus						*= 100;
		
		int			iLevelExpBonus			= (int)fLevelExpBonus;
		string 		strBonusLabel			= iLevelExpBonus.ToString() + "%";
		
		LevelExpBonusLabel.text				= strBonusLabel;

		// Speed and angle are reset with the flag so each opening starts the spin at 0 with the
		// default speed.
		bResultShine						= true;
		fShineSpeed							= 40;
		fRotValue							= 0.0f;

		// Applies the zero angle immediately, so the sprite does not show the previous angle
		// before the first Update.
		LevelUpShineSprite.transform.localRotation	= Quaternion.Euler( 0,0,0 );
		
		//===============================================
		//  UI Voice Label Sound											   
		//===============================================
		GameObject.Find ("GUIVoiceSound").GetComponent<GUIVoiceSound>().LevelUpSound ();
		
		//===============================================
		//  Result Open Sound 효과음											   
		//===============================================
		GameObject.Find ("GUISound").GetComponent<GUISound>().ResultPopupSound ();
		
	}
}
