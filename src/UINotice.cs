/*
 * Runs a text notice popup. SetNoticePage binds the label and checkbox sprite, copies MainRoot's
 * notice text and the GUI manager's popup flags, and scales the popup in. The text stays hidden
 * until that tween finishes. Closing scales the popup out and hands removal to the GUI manager. A
 * checkbox writes the day of month, or -1, under NoticeDay in the game option XML.
 */
using UnityEngine;

public class UINotice : MonoBehaviour
{
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private GameObject NoticePopupObject;
	private UILabel NoticeInfoLabel;
	private UISprite NoticeTodaySprite;
	private string NoticeImageURL = string.Empty;
	private int RandUrl;
	private bool bNoticePopup;
	private bool bImageNoticePopup;
	
    void Start()
    {
		GameObject objMainRoot = GameObject.Find("MainRoot");
		MainRootScript = objMainRoot.GetComponent<MainRoot>();
		
		GameObject objLinePangGUIManager = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = objLinePangGUIManager.GetComponent<GameGUIManager>();

		RandUrl = Random.Range(0,2);
    }
	
	public void OnNoticeClick()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
		
		TweenScale kTween = TweenScale.Begin(NoticePopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		kTween.method = UITweener.Method.EaseOut;
		kTween.eventReceiver = transform.gameObject;
		kTween.callWhenFinished = "OnDestroyNotice";
	}
	
	public void OnTodayCheckClick()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
	
		// The sprite's enabled state is the checkbox. Checking writes the day of month from
		// MainRoot.CurrentDateTime (for example 17 on the 17th); unchecking writes -1.
		if(NoticeTodaySprite.enabled == false)
		{
			NoticeTodaySprite.enabled = true;
			int Today = MainRootScript.CurrentDateTime.Day;
			MainRootScript.ModifyXml("/root/GameOption", "NoticeDay", Today);
		}
		else
		{
			NoticeTodaySprite.enabled = false;
			MainRootScript.ModifyXml("/root/GameOption", "NoticeDay", -1);
		}
	}
	
	/// <summary>
	/// When bNoticePopup, copied in SetNoticePage, is false, the text popup scales in and
	/// OnSetNotice shows its label. Otherwise the GUI manager destroys the notice popup.
	/// </summary>
	public void OnDestroyImageNotice()
	{
		if(bNoticePopup == false)
		{
		    TweenScale kTween = TweenScale.Begin(NoticePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
			kTween.method = UITweener.Method.EaseOut;
			kTween.eventReceiver = transform.gameObject;
			kTween.callWhenFinished = "OnSetNotice";
		}
		else
		{
			GUIManagerScript.OnDestroyNoticePopup();
		}
	}
		
	public void OnDestroyNotice()
	{
		GUIManagerScript.OnDestroyNoticePopup();
	}

	public void OnSetNotice()
	{
		NoticeInfoLabel.enabled = true;
	}
	
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject myObject = GameObject.Find(ObjectName);	
		return myObject.GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject myObject = GameObject.Find(ObjectName);	
		return myObject.GetComponent<UILabel>();
	}

	/// <summary>
	/// Releases the bound scene references; SetNoticePage must run again before the click handlers
	/// are used.
	/// </summary>
	public void DestroyNoticePage()
	{
		NoticeInfoLabel = null;
		NoticePopupObject = null;
		NoticeInfoLabel = null;
		NoticeTodaySprite = null;
	}
	
	public void SetNoticePage()
	{		
		NoticeTodaySprite = GetSpriteObjectComponent("NoticeTodaySprite");
		NoticeTodaySprite.enabled = false;
		
		NoticeInfoLabel = GetLabelObjectComponent("NoticeInfoLabel");
		NoticeInfoLabel.text = MainRootScript.strNoticeInfo;
		// Stays hidden during the 0.15 second scale-in; OnSetNotice enables it when the tween
		// finishes.
		NoticeInfoLabel.enabled = false;		

		bNoticePopup = GUIManagerScript.bNoticePopup;
		bImageNoticePopup = GUIManagerScript.bImageNoticePopup;
		
		NoticePopupObject = GameObject.Find("NoticePopupObject");
		
		TweenScale kTween = TweenScale.Begin(NoticePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
		kTween.method = UITweener.Method.EaseOut;
		kTween.eventReceiver = transform.gameObject;
		kTween.callWhenFinished = "OnSetNotice";
	}
}
