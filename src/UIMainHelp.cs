/*
 * Runs a two-page help popup. SetMainHelpPage looks up the popup's objects by name and shows page
 * 0. The next and prev handlers move the page within 0..1 and redraw it through SetHelp. Closing
 * shrinks the popup and lets the GUI manager destroy it once the tween ends. Start must already
 * have fetched the manager and root references that closing uses. After DestroyMainHelpPage clears
 * the cached references, SetMainHelpPage must run again before any page button is used.
 */
using UnityEngine;

public class UIMainHelp : MonoBehaviour {
	/// <summary>
	/// Current page index. The click handlers keep it at 0 or 1, the only two cases SetHelp
	/// handles.
	/// </summary>
	private int nCurrentPage;
	
	private UISprite	HelpNextSprite;
	private UISprite HelpPrevSprite;
	private UISprite	MainHelpSprite;
	
	private GameObject 	MainHelpPopupObject;
	private GameObject	MainHelpPopCollider;
	
	private MainRoot 	MainRootScript	= null;
	private GameGUIManager GUIManagerScript;
	
	private UISprite GetSpriteObjectComponent( string ObjectName )
	{
		GameObject CurrentObject = GameObject.Find( ObjectName );
		return CurrentObject.GetComponent( "UISprite" ) as UISprite;
	}
	
	void Start ()
	{
		GameObject ScriptObject; ScriptObject = GameObject.Find ("LinePangGUIManager");  
		GUIManagerScript 	= ScriptObject.GetComponent(typeof(GameGUIManager)) as GameGUIManager;
		
		ScriptObject 		= GameObject.Find ("MainRoot");
		MainRootScript 		= ScriptObject.GetComponent(typeof(MainRoot)) as MainRoot;
		
	}
	
	void Update ()
	{
		
	}
	
	// Help Close Click Event.
	public void OnHelpCloseClick()
	{
		// Turning off the backdrop collider first stops more clicks on the popup while it shrinks
		// away.
		MainHelpPopCollider.collider.enabled = false;
		
		GameObject SoundObject = GameObject.Find ("GUISound");
		GUISound MainGUISound = SoundObject.GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.UIButtonSound();
		
		TweenScale tweenScale = TweenScale.Begin (MainHelpPopupObject, 0.15f, new Vector3(0,0,1) );
		tweenScale.method = UITweener.Method.EaseOut;
		tweenScale.eventReceiver = this.gameObject;
		// TweenScale calls this method by name on eventReceiver when the 0.15 s shrink ends, so
		// renaming OnDestroyMainHelpPopup breaks the teardown.
		tweenScale.callWhenFinished = "OnDestroyMainHelpPopup";
		
		// Puts back the scene event reason that was saved before the help popup opened.
		MainRootScript.MainSceneEventReason = MainRootScript.PrevMainSceneEventReason;
	}
	
	// Destroy 
	public void OnDestroyMainHelpPopup()
	{
		GUIManagerScript.OnDestroyMainHelpPopup();
	}
	
	// Destroy MainHelpPageObject
	public void DestroyMainHelpPage()
	{
		nCurrentPage = 0;
		MainHelpPopupObject	= null;
		MainHelpPopCollider = null;
		HelpNextSprite = null;
		HelpPrevSprite = null;
		MainHelpSprite = null;
	}
	
	public void OnNextClick()
	{
		nCurrentPage++;
		
		// Clamps at the last page, so a next click on page 1 stays on 1.
		if( nCurrentPage >= 1)
		{
			nCurrentPage = 1;
		}
		
		GameObject SoundObject = GameObject.Find ("GUISound");
		GUISound MainGUISound = SoundObject.GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.UIButtonSound();
		
		SetHelp();
	}
	
	public void OnPrevClick()
	{
		nCurrentPage--;
		
		// Clamps at the first page, so a prev click on page 0 stays on 0.
		if( nCurrentPage <= 0)
		{
			nCurrentPage = 0;
		}
		
		GameObject SoundObject = GameObject.Find ("GUISound");
		GUISound MainGUISound = SoundObject.GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.UIButtonSound();
		
		SetHelp();
	}
	
	public void SetHelp()
	{
		switch( nCurrentPage )
		{
			case 0:
				// Each page shows only the arrow that leads to the other page and enables only
				// that arrow's collider. It then swaps the main image and resizes it to the
				// sprite's native size.
				HelpNextSprite.enabled = true;
				HelpNextSprite.collider.enabled = true;
				HelpPrevSprite.enabled = false;
				HelpPrevSprite.collider.enabled = false;
				MainHelpSprite.spriteName = "tuto01";
				MainHelpSprite.MakePixelPerfect();
			break;
			
			case 1:
				HelpNextSprite.enabled = false;
				HelpNextSprite.collider.enabled = false;
				HelpPrevSprite.enabled = true;
				HelpPrevSprite.collider.enabled = true;
				MainHelpSprite.spriteName = "tuto02";
				MainHelpSprite.MakePixelPerfect();
			break;
		}
	}
	
	// Main Help Page Initialize.
	public void SetMainHelpPage()
	{
		nCurrentPage = 0;
		
		MainHelpPopupObject	= GameObject.Find("MainHelpPopupObject");
		MainHelpPopCollider = GameObject.Find("MainHelpPopCollider");
		
		HelpNextSprite = GetSpriteObjectComponent( "HelpNextSprite" );
		HelpPrevSprite = GetSpriteObjectComponent( "HelpPrevSprite" );
		MainHelpSprite = GetSpriteObjectComponent( "MainHelpSprite" );
		
		SetHelp();
	}
}
