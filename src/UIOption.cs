/*
 * Runs the options page: toggles for background music and sound effects, buttons that open the
 * profile, help and coupon popups, and a logout call into the Android activity. Start caches
 * MainRoot, GameGUIManager and GameDataManager by scene object name. SetOptionPage slides the
 * bottom bar down, looks up the page's widgets and paints them from the BGM_Play and FX_Play flags
 * and MainRoot's user state. DestroyOptionPage slides the bar back and drops the references. The
 * toggle handlers use the label sprites that SetOptionPage found, so SetOptionPage must run before
 * any of them, and each toggle saves its new state through MainRoot.ModifyXml.
 */
using UnityEngine;

public class UIOption : MonoBehaviour {
	
	/// <summary>
	/// Found by scene object name in Start, and every handler below expects Start to have run
	/// already.
	/// </summary>
	private GameGUIManager GUIManagerScript;
	private MainRoot MainRootScript;
	private GameDataManager DataManagerScript;
	
	private GameObject OptionMusicObject;
	private GameObject OptionFXObject;
	private GameObject ButtonObject;
	private GameObject ModifyInfoObject;
	private GameObject OptionLogoutObject;
	private GameObject OptionHelpObject;
	private GameObject OptionCouponObject;

	/// <summary>
	/// SetOptionPage fills these from scene objects of the same names; OptionMusicLabelSprite and
	/// OptionFXLabelSprite are the two toggles' on/off images.
	/// </summary>
	private UISprite 	OptionMusicLabelSprite;
	private UISprite 	OptionFXLabelSprite;
	private UISprite 	ModifyInfoSprite;
	private UISprite 	OptionLogoutSprite;
	private UISprite	ModifyInfoTextSprite;
	private UISprite 	OptionLogoutTextSprite;
	private UISprite	OptionCouponSprite;
	private UISprite 	OptionCouponTextSprite;
	
	private UISprite 	PlayerIDSprite;
	private UILabel 	PlayerIDLabel;


	// Use this for initialization
	void Start () {
		GameObject Root = GameObject.Find("MainRoot");
		MainRootScript	= Root.GetComponent<MainRoot>();
		
		//GUImanager 가져오기...
		GameObject GUIManager = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();

		GameObject DataManager = GameObject.Find("GameDataManager");
		DataManagerScript = DataManager.GetComponent<GameDataManager>();
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Flips BGM_Play, then makes playback, the saved option and the toggle image follow the new
	/// value; e.g. starting from true, it stops the music, stores BGM as 0 under /root/GameOption
	/// and shows option_off.
	/// </summary>
	public void OnBgmClick()
	{
		// The click sound is looked up by name on every click, so a GUISound object must exist in
		// the scene or GetComponent is called on null and throws.
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		DataManagerScript.BGM_Play = !DataManagerScript.BGM_Play;

		if(DataManagerScript.BGM_Play){
			MainRootScript.ResumeBGM();
			MainRootScript.ModifyXml("/root/GameOption", "BGM", 1);
		}else{
			MainRootScript.StopBGM();
			MainRootScript.ModifyXml("/root/GameOption", "BGM", 0);
		}
		
		if(DataManagerScript.BGM_Play == false){
			OptionMusicLabelSprite.spriteName = "option_off";
			// MakePixelPerfect resizes the sprite to its new image's native size, so on and off
			// images of different sizes are not stretched.
			OptionMusicLabelSprite.MakePixelPerfect();
		}else{
			OptionMusicLabelSprite.spriteName = "option_on";
			OptionMusicLabelSprite.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Works like OnBgmClick but for FX_Play, and only the saved FX value and the image change;
	/// nothing here starts or stops any sound.
	/// </summary>
	public void OnFxClick()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		DataManagerScript.FX_Play = !DataManagerScript.FX_Play;
		
		if(DataManagerScript.FX_Play){
			MainRootScript.ModifyXml("/root/GameOption", "FX", 1);
		}else{
			MainRootScript.ModifyXml("/root/GameOption", "FX", 0);
		}
		
		if(DataManagerScript.FX_Play == false){
			OptionFXLabelSprite.spriteName = "option_off";
			OptionFXLabelSprite.MakePixelPerfect();
		}else{
			OptionFXLabelSprite.spriteName = "option_on";
			OptionFXLabelSprite.MakePixelPerfect();
		}
	}
	
	public void OnModifyClick()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
	
		GUIManagerScript.OpenUIProfilePopup();
	}

	/// <summary>
	/// Hands logout to the Android side by calling StartDisableGameCenter on the current activity
	/// through the JNI bridge; AndroidJavaClass only works in an Android player.
	/// </summary>
	public void OnLogoutClick()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject CurrentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		CurrentActivity.Call("StartDisableGameCenter", new object[0]);
	}
	
	public void OnHelpClick()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		GUIManagerScript.OpenMainHelpPopup();
	}
	
	public void OnCouponClick()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		// A CouponCount of 0 or 1 opens the coupon input popup; at 2 or more the player only gets
		// an OK popup saying a coupon is already registered.
		if(MainRootScript.CouponCount < 2){
			GUIManagerScript.OpenMessagePopup(
				UIMessagePopup.PopupType.COUPON_INPUT,
				UIMessagePopup.PopupStyle.POPUP_COUPON,
				0,0,
				"쿠폰번호를 입력하세요.");
		}else{
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
				UIMessagePopup.PopupStyle.POPUP_OK,
				0,0,
				"이미 쿠폰번호를 등록하셨어요.");
		}
	}
	
	public void OnPopupClose()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		// Closes the most recent popup through GameGUIManager after the click sound.
		GUIManagerScript.ClosePrevPopup(false);
	}
	
	/// <summary>
	/// Both lookup helpers rely on GameObject.Find, which returns only active objects, so the
	/// page's objects must be active when SetOptionPage runs.
	/// </summary>
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject newObject = GameObject.Find(ObjectName);
		return newObject.GetComponent<UISprite>();
	}
	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject newObject = GameObject.Find(ObjectName);
		return newObject.GetComponent<UILabel>();
	}

	/// <summary>
	/// Reverses SetOptionPage: it tweens MainSceneBottomObject back to the origin over 0.15 s and
	/// clears the cached widget references.
	/// </summary>
	public void DestroyOptionPage()
	{
		GameObject ObjectAnchor = GameObject.Find("MainSceneBottomObject");
		TweenPosition.Begin(ObjectAnchor, 0.15f, new Vector3(0,0,0));
		
		OptionMusicObject = null;
		OptionFXObject = null;
		ModifyInfoObject = null;
		OptionLogoutObject = null;
		OptionHelpObject = null;
		OptionCouponObject = null;
		
		ModifyInfoSprite = null;
		OptionLogoutSprite = null;
		ModifyInfoTextSprite = null;
		OptionLogoutTextSprite = null;

		PlayerIDLabel = null;
		PlayerIDSprite = null;
	}

	public void SetOptionPage()
	{
		GameObject ObjectAnchor = GameObject.Find("MainSceneBottomObject");
		// Slides the bottom bar down to y = -190 over 0.15 s to make room for the page;
		// DestroyOptionPage moves it back to 0.
		TweenPosition.Begin(ObjectAnchor, 0.15f, new Vector3(0,-190,0));
		
		OptionMusicObject = GameObject.Find("OptionMusicObject");
		OptionFXObject = GameObject.Find("OptionFXObject");
		ModifyInfoObject = GameObject.Find("ModifyInfoObject");
		OptionLogoutObject = GameObject.Find("OptionLogoutObject");
		OptionHelpObject = GameObject.Find("OptionHelpObject");
		OptionCouponObject = GameObject.Find("OptionCouponObject");
		
		OptionMusicLabelSprite = GetSpriteObjectComponent("OptionMusicLabelSprite");
		OptionFXLabelSprite = GetSpriteObjectComponent("OptionFXLabelSprite");
		ModifyInfoSprite = GetSpriteObjectComponent("ModifyInfoSprite");
		OptionLogoutSprite = GetSpriteObjectComponent("OptionLogoutSprite");
		OptionCouponSprite = GetSpriteObjectComponent("OptionCouponSprite");

		ModifyInfoTextSprite = GetSpriteObjectComponent("ModifyInfoTextSprite");
		OptionLogoutTextSprite = GetSpriteObjectComponent("OptionLogoutTextSprite");
		OptionCouponTextSprite = GetSpriteObjectComponent("OptionCouponTextSprite");
		
		PlayerIDLabel = GetLabelObjectComponent("PlayerIDLabel");
		PlayerIDSprite = GetSpriteObjectComponent("PlayerIDSprite");

		// The ID label always receives UniqueName, but for players whose bGameCenterUser is false
		// both the label and its background sprite are hidden.
		PlayerIDLabel.text = MainRootScript.UniqueName;
			if(MainRootScript.bGameCenterUser == false){
				PlayerIDLabel.enabled = false;
				PlayerIDSprite.enabled = false;
			}

		// Syncs the toggle images with the stored flags so the page opens showing the current
		// state.
		if(!DataManagerScript.BGM_Play){
			OptionMusicLabelSprite.spriteName = "option_off";
			OptionMusicLabelSprite.MakePixelPerfect();
		}else{
			OptionMusicLabelSprite.spriteName = "option_on";
			OptionMusicLabelSprite.MakePixelPerfect();
		}
		
		if(!DataManagerScript.FX_Play){
			OptionFXLabelSprite.spriteName = "option_off";
			OptionFXLabelSprite.MakePixelPerfect();
		}else{
			OptionFXLabelSprite.spriteName = "option_on";
			OptionFXLabelSprite.MakePixelPerfect();
		}
		
		//로그아웃 기능을 막음...
			if(MainRootScript.bGameCenterUser == false){
				// With the collider disabled, the button no longer receives clicks, and the 0.59
				// grey tint on both sprites marks it as unavailable.
				OptionLogoutObject.collider.enabled = false;
				OptionLogoutSprite.color = new Color(0.59f, 0.59f, 0.59f);
				OptionLogoutTextSprite.color = new Color(0.59f, 0.59f, 0.59f);
			}
	}
}
