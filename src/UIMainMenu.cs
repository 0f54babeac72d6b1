/*
 * Runs the in-game menu popup with Resume, Restart and Scene buttons. SetMainMenuPage caches the
 * popup's objects by name. Pressing a button squashes it and releasing it bounces it back. A click
 * plays a sound, turns off every menu collider, shrinks the popup and has the GUI manager destroy
 * it once the tween ends. Resume only sets the root's scene event reason back to the running game
 * mode. Restart and Scene set the manager's StartRankType to 1 or 2, reset the background and
 * switch to the start menu scene.
 */
using UnityEngine;

public class UIMainMenu : MonoBehaviour {
	/// <summary>
	/// These five references are null until SetMainMenuPage runs and again after
	/// DestroyMainMenuPage, so every click handler depends on SetMainMenuPage having been called
	/// first.
	/// </summary>
	private GameObject MainMenuPopupObject;
	private GameObject MainMenuRestartObject;
	private GameObject MainMenuResumeObject;
	private GameObject MainMenuSceneObject;
	private GameObject MainMenuPopCollider;
	
	private MainRoot 	MainRootScript	= null;
	private GameGUIManager GUIManagerScript;
	
	void Start ()
	{
		// LinePangGUIManager 할당.
		GameObject ScriptObject; ScriptObject = GameObject.Find ("LinePangGUIManager");  
		GUIManagerScript 	= ScriptObject.GetComponent(typeof(GameGUIManager)) as GameGUIManager;
		
		ScriptObject 		= GameObject.Find ("MainRoot");
		MainRootScript 		= ScriptObject.GetComponent(typeof(MainRoot)) as MainRoot;
	}
	
	public void OnResumePress()
	{
		// Press feedback squashes the button to 60% width and 80% height over 0.15 s. The matching
		// release handler tweens it back to full size with a 0.3 s bounce.
		TweenScale tweenScale = TweenScale.Begin (MainMenuResumeObject, 0.15f, new Vector3(0.6f, 0.8f, 1) );
		tweenScale.method = UITweener.Method.EaseOut;
	}
	
	public void OnResumeRelease()
	{
		TweenScale tweenScale = TweenScale.Begin (MainMenuResumeObject, 0.3f, new Vector3(1, 1, 1) );
		tweenScale.method = UITweener.Method.BounceIn;
	}
	
	public void OnResumeClick()
	{
		GameObject SoundObject = GameObject.Find ("GUISound"); 
		GUISound MainGUISound = SoundObject.GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.UIButtonSound();
		
		// All four colliders are turned off before the close tween, so a second click can't start
		// another close or scene change during the 0.15 s shrink.
		MainMenuPopCollider.collider.enabled 	= false;
		MainMenuRestartObject.collider.enabled 	= false;
		MainMenuResumeObject.collider.enabled 	= false;
		MainMenuSceneObject.collider.enabled 	= false;
		
		TweenScale tweenScale = TweenScale.Begin (MainMenuPopupObject, 0.15f, new Vector3(0,0,1) );
		tweenScale.method = UITweener.Method.EaseOut;
		tweenScale.eventReceiver = this.gameObject;
		// The tween calls this method by name on eventReceiver when it finishes, and the GUI
		// manager then destroys the popup.
		tweenScale.callWhenFinished = "OnDestroyMainMenuPopup";
		
		// Resume returns to whichever game mode was running, chosen by the root's bDefenseMode
		// flag. It only sets the reason and does not call OnActiveSceneEventChanged.
		if(MainRootScript.bDefenseMode) MainRootScript.MainSceneEventReason = MainRoot.SceneEventChangeReason.DefenseGameScene;
		else							MainRootScript.MainSceneEventReason = MainRoot.SceneEventChangeReason.MainGameScene;
	}
	
	public void OnScenePress()
	{
		TweenScale tweenScale = TweenScale.Begin (MainMenuSceneObject, 0.15f, new Vector3(0.6f, 0.8f, 1) );
		tweenScale.method = UITweener.Method.EaseOut;
	}
	
	public void OnSceneRelease()
	{
		TweenScale tweenScale = TweenScale.Begin (MainMenuSceneObject, 0.3f, new Vector3(1, 1, 1) );
		tweenScale.method = UITweener.Method.BounceIn;
	}
	
	public void OnSceneClick()
	{
		GameObject SoundObject = GameObject.Find ("GUISound"); 
		GUISound MainGUISound = SoundObject.GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.UIButtonSound();
		
		MainMenuPopCollider.collider.enabled 	= false;
		MainMenuRestartObject.collider.enabled 	= false;
		MainMenuResumeObject.collider.enabled 	= false;
		MainMenuSceneObject.collider.enabled 	= false;
		
		TweenScale tweenScale = TweenScale.Begin (MainMenuPopupObject, 0.15f, new Vector3(0,0,1) );
		tweenScale.method = UITweener.Method.EaseOut;
		tweenScale.eventReceiver = this.gameObject;
		tweenScale.callWhenFinished = "OnDestroyMainMenuPopup";
		
		// Scene passes 2 where Restart passes 1. Both then go to the start menu scene, so this
		// value is the only difference between the two paths here.
		GUIManagerScript.StartRankType = 2;
		GUIManagerScript.OrgPositionBG();
		
		// The scene change is asked for at once and does not wait for the popup's close tween to
		// finish.
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.StartMenuScene);
	}
	
	// 리스타트 프레스.
	public void OnRestartPress()
	{
		TweenScale tweenScale = TweenScale.Begin (MainMenuRestartObject, 0.15f, new Vector3(0.6f, 0.8f, 1) );
		tweenScale.method = UITweener.Method.EaseOut;
	}
	
	public void OnRestartRelease()
	{
		TweenScale tweenScale = TweenScale.Begin (MainMenuRestartObject, 0.3f, new Vector3(1, 1, 1) );
		tweenScale.method = UITweener.Method.BounceIn;
	}
	
	public void OnRestartClick()
	{
		GameObject SoundObject = GameObject.Find ("GUISound"); 
		GUISound MainGUISound = SoundObject.GetComponent( typeof(GUISound)) as GUISound;
			MainGUISound.UIButtonSound();
		
		MainMenuPopCollider.collider.enabled 	= false;
		MainMenuRestartObject.collider.enabled 	= false;
		MainMenuResumeObject.collider.enabled 	= false;
		MainMenuSceneObject.collider.enabled 	= false;
		
		TweenScale tweenScale = TweenScale.Begin (MainMenuPopupObject, 0.15f, new Vector3(0,0,1) );
		tweenScale.method = UITweener.Method.EaseOut;
		tweenScale.eventReceiver = this.gameObject;
		tweenScale.callWhenFinished = "OnDestroyMainMenuPopup";
		
		// [스타트랭크(1)] 처음으로 이동
		GUIManagerScript.StartRankType = 1;
		GUIManagerScript.OrgPositionBG();
		
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.StartMenuScene);
	}
	
	// Destroy 
	public void OnDestroyMainMenuPopup()
	{
		GUIManagerScript.OnDestroyMainMenuPopup();
	}
	
	// 자동 리소스 삭제.
	public void DestroyMainMenuPage()
	{
		MainMenuPopupObject		= null;
		MainMenuRestartObject 	= null;
		MainMenuResumeObject	= null;
		MainMenuSceneObject		= null;
		MainMenuPopCollider		= null;
	}
	
	public void SetMainMenuPage()
	{
		// GameObject.Find returns only active objects, so the popup must exist and be active when
		// this runs. Otherwise the fields stay null.
		MainMenuPopupObject		= GameObject.Find("MainMenuPopupObject");
		MainMenuRestartObject 	= GameObject.Find("MainMenuRestartObject");
		MainMenuResumeObject 	= GameObject.Find("MainMenuResumeObject");
		MainMenuSceneObject 	= GameObject.Find("MainMenuSceneObject");
		MainMenuPopCollider		= GameObject.Find("MainMenuPopCollider");
	}
}
