/*
 * Handles the confirm button of the condition popup. It plays the click sound and turns the
 * condition page off, both in GameDataManager and in the option file through ModifyXml. It then
 * shrinks the popup to zero over 0.15 s, and when the tween ends it asks the GUI manager to
 * destroy the popup.
 */
using UnityEngine;

public class UICondition : MonoBehaviour 
{
	//매니저 변수들
	private MainRoot 		MainRootScript;
	private GameGUIManager	GUIManagerScript;
	private GameDataManager	DataManagerScript;
	//////////////////////////////////////////////////////////////////////////
	
	// Use this for initialization
	void Start () 
	{
		GameObject MainRootObject = GameObject.Find( "MainRoot" );
		MainRootScript = MainRootObject.GetComponent<MainRoot>();

		GameObject GUIObject = GameObject.Find( "LinePangGUIManager" );
		GUIManagerScript = GUIObject.GetComponent<GameGUIManager>();

		GameObject DataObject = GameObject.Find( "GameDataManager" );
		DataManagerScript = DataObject.GetComponent<GameDataManager>();
		
	}
	
	/// <summary>
	/// Called by name when the shrink tween finishes, so its name must match callWhenFinished.
	/// </summary>
	public void OnDestroyConditionPopup()
	{
		GUIManagerScript.OnDestroyConditionPopup();
	}
	
	public void OnConditionClick()
	{
		GameObject SoundObject = GameObject.Find( "GUISound" );
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		DataManagerScript.ConditionPage = false;
		MainRootScript.ModifyXml( "/root/GameOption", "Condition", 0 );
		
		GameObject ConditionPopupObject = GameObject.Find( "ConditionPopupObject" );	
		TweenScale PopupScale = TweenScale.Begin( ConditionPopupObject, 0.15f, Vector3.zero );
		PopupScale.method = UITweener.Method.EaseOut;
		PopupScale.eventReceiver = gameObject;
		PopupScale.callWhenFinished = "OnDestroyConditionPopup";
	}
}
