/*
 * Drives the start-up loading screen. A countdown in Update fades the back sprite out, and NGUI
 * tween callbacks then swap it to the "loading" sprite and fade it back in. A second countdown
 * then stores the device identifier and asks MainRoot to switch to the database-connect scene.
 * OnStartLoading, SetStartLoadingPage and DestroyStartLoadingPage each reset the shared countdown
 * and flags together. Start must run first to cache MainRoot and SqlTableEditor, and
 * SetStartLoadingPage must run before the sprites are used.
 */
using UnityEngine;


public class UIStartLoading : MonoBehaviour {

	MainRoot				MainRootScript;
	SqlTableEditor			SqlTableScript;
	GameGUIManager			GUIManagerScript;
	UserFriendTableScript	FriendTableScript;

	private FenretoMobilePlatform fenretoPlatform = null;

	UISprite		StartBackSprite;
	UISprite		LoadingIconSprite;
	UISprite		LoadingSpriteSprite;

	public UISprite	DeviceSignSprite;
	public UISprite	FacebookSignSprite;

	public UILabel	LoadingLabel;

	public bool		DeviceLogin = false;
	/// <summary>
	/// Countdown shared by both Update phases; it is set to 1.0 by OnStartLoading, 0.5 by
	/// OnGamelogoAlpha, 2.0 by DestroyStartLoadingPage and 0.0 by SetStartLoadingPage, and ticked
	/// down with Time.smoothDeltaTime.
	/// </summary>
	private float	fStartLoadingSec = 0.0f;
	/// <summary>
	/// When this and bStartLoadingFlag are both true, Update runs the connect countdown instead of
	/// the fade countdown.
	/// </summary>
	private bool	bStartLoading = false;
	private bool	bStartConnect = false;

	private bool	bStartLoadingFlag = true;	// true 이면 입장, false 이면 퇴장

	private int		nDrawTexture = 0;					// 콤보로 그려줄 텍스쳐 카운트
	private float	fDrawDealySec = 0.0f;				// 다음 장 그려지는 시간

	enum StartLoadingTextureList
	{
		None = 0,
		loading_burger01,
		loading_burger02,
		loading_burger03,
		TotalCount
	}

	/// <summary>
	/// GameObject.Find returns null for missing or inactive objects, so each object looked up here
	/// must be active in the scene or the following GetComponent call throws.
	/// </summary>
	void Start ()
	{
	
		// 메인
		GameObject	MainRootObj		= GameObject.Find("MainRoot");
		MainRootScript				= MainRootObj.GetComponent<MainRoot>();
		SqlTableScript				= MainRootObj.GetComponent<SqlTableEditor>();

		// 데이타
		GameObject	DataManagerObj	= GameObject.Find("GameDataManager");
		FriendTableScript			= DataManagerObj.GetComponent<UserFriendTableScript>();

		// UI
		GameObject	GUIManagerObj	= GameObject.Find("LinePangGUIManager");
		GUIManagerScript			= GUIManagerObj.GetComponent<GameGUIManager>();

		fenretoPlatform = GameObject.Find("FenretoMobilePlatform").GetComponent<FenretoMobilePlatform>();
	}

	void Update ()
	{

		// Everything below runs only while the scene reason lies between StartLoadingScene and
		// ConnectDatabaseScene, so the enum order of those values matters.
		if( (MainRoot.SceneEventChangeReason.StartLoadingScene <= MainRootScript.MainSceneEventReason) && (MainRootScript.MainSceneEventReason <= MainRoot.SceneEventChangeReason.ConnectDatabaseScene) )
		{
			// Fade phase: a 1.0 second countdown at about 60 frames per second starts the tween
			// after roughly 60 frames.
			if( bStartLoadingFlag == false )
			{
				fStartLoadingSec -= Time.smoothDeltaTime;

				if( fStartLoadingSec <= 0.0f )
				{
					// Setting the flag first keeps the tween from being started again on the next
					// frame.
					bStartLoadingFlag = true;

					// 로고 alpha 값을 0 으로 내려주기.
					TweenAlpha	ta = TweenAlpha.Begin( StartBackSprite.transform.gameObject, 1.0f, 0.0f);
					ta.eventReceiver = gameObject;
					// NGUI sends this message by name, so the string must match the OnlogoAlpha
					// method exactly.
					ta.callWhenFinished = "OnlogoAlpha";
				}
			}
			else if( true == bStartLoading )
			{
				if( bStartConnect == false )
				{
					fStartLoadingSec -= Time.smoothDeltaTime;
					
					
					if( fStartLoadingSec <= 0.0f )
					{
						// Set before the scene change so later frames still in range do not
						// request it again.
						bStartConnect = true;
						MainRootScript.UniqueName = SystemInfo.deviceUniqueIdentifier;
						MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.ConnectDatabaseScene);
					}
				}				
			}	// end for if( true == bStartLoading )
		}
	}


	/// <summary>
	/// Restarts at the fade phase; one second later Update fades StartBackSprite, which only
	/// SetStartLoadingPage assigns.
	/// </summary>
	public void	OnStartLoading()
	{
		fStartLoadingSec = 1.0f;
		bStartLoadingFlag = false;
		bStartLoading = false;
	}


	public void OnlogoAlpha()
	{
		// Runs when the fade-out tween ends; the sprite is swapped while invisible, then faded to
		// full alpha over two seconds.
		StartBackSprite.spriteName = "loading";
		StartBackSprite.MakePixelPerfect();
		TweenAlpha	ta = TweenAlpha.Begin( StartBackSprite.transform.gameObject, 2.0f, 1.0f);
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "OnGamelogoAlpha";
	}

	public void OnGamelogoAlpha()
	{
		LoadingLabel.enabled = true;
		LoadingLabel.text = "게임 데이터를 불러 오는 중입니다";

		// Switches Update to the connect phase: about half a second later the device identifier is
		// stored and the scene changes to ConnectDatabaseScene.
		bStartConnect = false;
		bStartLoading = true;

		fDrawDealySec = 0.0f;
		nDrawTexture = 0;
		fStartLoadingSec = 0.5f;
	}

	public void OnDeviceSign()
	{
		// Only a device login queries user data; otherwise the sign buttons are just hidden.
		if( true == DeviceLogin)
		{
			if( LoadingLabel.text != null )
			{
				LoadingLabel.enabled = true;
			}
			
			// Disabling the collider as well as the sprite stops further taps on the hidden
			// button.
			if( DeviceSignSprite != null )
			{
				DeviceSignSprite.enabled = false;
				DeviceSignSprite.collider.enabled = false;
			}
			
			if( FacebookSignSprite != null )
			{
				FacebookSignSprite.enabled = false;
				FacebookSignSprite.collider.enabled = false;
			}
			
			MainRootScript.UniqueName = SystemInfo.deviceUniqueIdentifier;
			
			SqlTableScript.SelectUserInfomation();
		}
		else
		{
			if( LoadingLabel.text != null )
			{
				LoadingLabel.enabled = true;
			}
			
			if( DeviceSignSprite != null )
			{
				DeviceSignSprite.enabled = false;
				DeviceSignSprite.collider.enabled = false;
			}
			
			if( FacebookSignSprite != null )
			{
				FacebookSignSprite.enabled = false;
				FacebookSignSprite.collider.enabled = false;
			}
		}
	}


	public void OnFacebookSign()
	{
		if( LoadingLabel.text != null )
		{
			LoadingLabel.enabled = true;
		}

		if( DeviceSignSprite != null )
		{
			DeviceSignSprite.enabled = false;
			DeviceSignSprite.collider.enabled = false;
		}

		if( FacebookSignSprite != null )
		{
			FacebookSignSprite.enabled = false;
			FacebookSignSprite.collider.enabled = false;
		}

		// Uses the same device identifier as the device path before querying user data.
		MainRootScript.UniqueName = SystemInfo.deviceUniqueIdentifier;
				
		SqlTableScript.SelectUserInfomation();
	}

	/// <summary>
	/// The named object must exist and be active, as Find returns null otherwise.
	/// </summary>
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject findObj = GameObject.Find(ObjectName);
		return findObj.GetComponent<UILabel>();
	}


	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject findObj = GameObject.Find(ObjectName);
		return findObj.GetComponent<UISprite>();
	}


	/// <summary>
	/// StartLoading 화면 삭제 (내부에서 알아서 true, false 설정)
	/// </summary>
	public void DestroyStartLoadingPage()
	{
		// Each element is null-checked because this may run before SetStartLoadingPage has
		// assigned it.
		if( StartBackSprite != null )
		{
			StartBackSprite.enabled = false;
		}

		if( LoadingIconSprite != null )
		{
			LoadingIconSprite.enabled = false;
		}

		if( LoadingSpriteSprite != null )
		{
			LoadingSpriteSprite.enabled = false;
		}

		if( DeviceSignSprite != null )
		{
			DeviceSignSprite.enabled = false;
			DeviceSignSprite.collider.enabled = false;
		}

		if( FacebookSignSprite != null )
		{
			FacebookSignSprite.enabled = false;
			FacebookSignSprite.collider.enabled = false;
		}

		if( LoadingLabel != null )
		{
			LoadingLabel.enabled = false;
		}

		// Leaves the state at the fade phase with a two-second countdown, so while the scene
		// reason stays in range Update starts the fade tween again after two seconds.
		fStartLoadingSec = 2.0f;
		bStartLoadingFlag = false;
		bStartLoading = false;
	}



	/// <summary>
	/// Set the start loading page.
	/// </summary>
	public void SetStartLoadingPage()
	{
		// Releases the start scene UI before this page's sprites are looked up by name.
		GameObject StartObj			= GameObject.Find("UIStartScenePrefab");
		UIStartScene UIStartObj		= StartObj.GetComponent<UIStartScene>();
		UIStartObj.Release();

		StartBackSprite				= GetSpriteObjectComponent("StartBackSprite");
		LoadingIconSprite			= GetSpriteObjectComponent("LoadingIconSprite");
		LoadingSpriteSprite			= GetSpriteObjectComponent("LoadingSpriteSprite");

		DeviceSignSprite			= GetSpriteObjectComponent("DeviceSignSprite");
		FacebookSignSprite			= GetSpriteObjectComponent("FacebookSignSprite");

		LoadingLabel				= GetLabelObjectComponent("LoadingLabel");
		LoadingLabel.enabled		= true;

		DeviceLogin					= false;
		DeviceSignSprite.enabled	= false;
		DeviceSignSprite.collider.enabled = false;
		FacebookSignSprite.enabled	= false;
		FacebookSignSprite.collider.enabled = false;
		// DeviceLogin ends up true, so OnDeviceSign takes its query path.
		DeviceLogin					= true;
		LoadingIconSprite.enabled	= false;
		LoadingSpriteSprite.enabled	= false;

		StartBackSprite.enabled			= true;
		StartBackSprite.spriteName = "loading";
		StartBackSprite.MakePixelPerfect();
		StartBackSprite.alpha = 1.0f;

		// With both flags true, the countdown at 0 and bStartConnect false, the first in-range
		// Update finds 0 minus one frame's delta at or below zero and requests
		// ConnectDatabaseScene at once, skipping the fade.
		bStartLoadingFlag			= true;
		bStartLoading				= true;
		fStartLoadingSec			= 0.0f;
		bStartConnect				= false;

		nDrawTexture				= 0;
		fDrawDealySec				= 0.0f;
	}
}
