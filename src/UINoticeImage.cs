/*
 * Shows an image notice popup. SetNoticeImagePage binds the scene objects, picks which of
 * MainRoot's notice image URLs to load, and scales the popup in. The tween's finish callback
 * starts SetNoticeTexture, which downloads the image and sizes the texture widget to it. Closing
 * hides the image, scales the popup out and lets the GUI manager remove it. A checkbox writes the
 * day, or -1, under ImageNoticeDay in the option XML.
 */
using UnityEngine;
using System.Collections;

public class UINoticeImage : MonoBehaviour
{
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private GameObject NoticeImagePopupObject;
	private UISprite NoticeImageTodaySprite;
	private UITexture NoticeImageSprite;
	private Texture2D NoticeImage = null;
	private string NoticeImageURL = string.Empty;
	private int RandUrl;
	private bool bImageNoticePopup;
	
    void Start()
    {
		GameObject objMainRoot = GameObject.Find("MainRoot");
		MainRootScript = objMainRoot.GetComponent<MainRoot>();
		
		GameObject objLinePangGUIManager = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = objLinePangGUIManager.GetComponent<GameGUIManager>();

		// Random.Range with int arguments excludes the upper bound, so the start value is 0 or 1.
		RandUrl = Random.Range(0,2);
    }
	
	public void OnImageNoticeClick()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
		
		// The image is hidden at once instead of shrinking with the popup; OnDestroyImageNotice
		// runs when the tween ends.
		NoticeImageSprite.enabled = false;
		
		TweenScale kTween = TweenScale.Begin(NoticeImagePopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		kTween.method = UITweener.Method.EaseOut;
		kTween.eventReceiver = transform.gameObject;
		kTween.callWhenFinished = "OnDestroyImageNotice";
	}
	
	public void OnImageTodayCheckClick()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
		
		if(NoticeImageTodaySprite.enabled == false)
		{
			NoticeImageTodaySprite.enabled = true;
			int Today = MainRootScript.CurrentDateTime.Day;
			MainRootScript.ModifyXml("/root/GameOption", "ImageNoticeDay", Today);
		}
		else
		{
			NoticeImageTodaySprite.enabled = false;
			MainRootScript.ModifyXml("/root/GameOption", "ImageNoticeDay", -1);
		}
	}
	
	public void OnNoticeWebClick()
	{
		Application.OpenURL("http://community.example/notice/5");
	}
	
	public void OnDestroyImageNotice()
	{
		GUIManagerScript.OnDestroyNoticeImagePopup();
	}

	public void OnSetImageNotice()
	{
		StartCoroutine(SetNoticeTexture());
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

	public void DestroyNoticeImagePage()
	{
		NoticeImagePopupObject = null;
		NoticeImageTodaySprite = null;
		NoticeImageSprite = null;
	}
	
	/// <summary>
	/// Started by OnSetImageNotice. Yielding the WWW request resumes the coroutine after the
	/// download ends. The widget's scale is then set to the image's pixel size before the texture
	/// is assigned; a 400x300 image gives scale (400, 300, 0).
	/// </summary>
	public IEnumerator SetNoticeTexture()
	{
		WWW wwwRequest = new WWW(NoticeImageURL);
		
		yield return wwwRequest;
		
		if(wwwRequest.isDone)
		{
		   NoticeImage = wwwRequest.texture;
			
		   NoticeImageSprite.transform.localScale = new Vector3(NoticeImage.width,NoticeImage.height,0);		
		   NoticeImageSprite.mainTexture = NoticeImage;
		}
	}
	
	public void SetNoticeImagePage()
	{
		NoticeImageTodaySprite = GetSpriteObjectComponent("NoticeImageTodaySprite");
		NoticeImageTodaySprite.enabled = false;
		
		GameObject ObjectNoticeImageSprite = GameObject.Find("NoticeImageSprite");
		NoticeImageSprite = ObjectNoticeImageSprite.GetComponent<UITexture>();
		
		bImageNoticePopup = GUIManagerScript.bImageNoticePopup;
		
		NoticeImagePopupObject = GameObject.Find("NoticeImagePopupObject");
		
		// Alternates between the two URLs only when both are longer than one character, flipping
		// RandUrl on each call. A start value of 1 yields strImageNoticeUrl1 first, then
		// strImageNoticeUrl, and so on. Otherwise strImageNoticeUrl is used alone.
		if(MainRootScript.strImageNoticeUrl.Length >1 && MainRootScript.strImageNoticeUrl1.Length>1)
		{
			if(RandUrl == 0)
			{
				RandUrl++;
		    	NoticeImageURL = MainRootScript.strImageNoticeUrl;
				
			}
			else
			{
				RandUrl = 0;
		    	NoticeImageURL = MainRootScript.strImageNoticeUrl1;				
			}		
		}
		else
		{
			NoticeImageURL = MainRootScript.strImageNoticeUrl;
		}
		
		TweenScale kTween = TweenScale.Begin(NoticeImagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
		kTween.method = UITweener.Method.EaseOut;
		kTween.eventReceiver = transform.gameObject;
		kTween.callWhenFinished = "OnSetImageNotice";
	}
}
