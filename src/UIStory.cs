/*
 * Runs a three-page story popup in which each page's text sprites appear one after another. Each
 * step is driven by a tween finish callback that calls this component by method name. SetStoryPage
 * finds every object by name, hides them, and shows page 0. SetStory then animates the current
 * page, and OnEnableTweenPos or OnEnableTweenPos2 advance nCurrentSprite and call SetStory again
 * until that page's sprite array is used up. OnNextClick slides the current page out and activates
 * the next one; when the slide ends, OnFlipPageEnd hides the old page and starts the new page's
 * text. After the last page the close button appears, and closing slides the page out before
 * GameGUIManager destroys the popup.
 */
using UnityEngine;

public class UIStory : MonoBehaviour
{
    private MainRoot                MainRootScript;
    private GameGUIManager          GUIManagerScript;
	
    private GameObject              StoryPopupCollider;
    private GameObject              StoryNextButton;
    private GameObject              StoryCloseButton;

    /// <summary>
    /// Pages indexed by nCurrentPage, filled from StoryImageObject1 to StoryImageObject3.
    /// </summary>
    private GameObject[]            StoryImageObject = new GameObject[3];
    private UISprite                StoryTextSprite1;
    /// <summary>
    /// Text sprites of page 1, revealed one at a time; StoryTextSprite3 serves page 2 the same way.
    /// </summary>
    private UISprite[]              StoryTextSprite2 = new UISprite[4];
    private UISprite[]              StoryTextSprite3 = new UISprite[5];

	private int						nCurrentPage;
	/// <summary>
	/// Next text sprite to reveal on the current page; reset to 0 on every page flip.
	/// </summary>
	private int						nCurrentSprite;
	
	private bool					bFlipPage;
	
	// Use this for initialization
	void Start ()
	{
		GameObject GUIManager = GameObject.Find ("LinePangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager> ();	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnCloseClick ()
	{
		GameObject AudioObject = GameObject.Find( "GUISound" );
        GUISound GUISoundScript = AudioObject.GetComponent<GUISound> ();
        GUISoundScript.UIButtonSound ();
		
		StoryCloseButton.SetActive (false);		
		
		// Slides the page 480 units left over 0.6 s. The popup is destroyed only when this tween
		// finishes.
		TweenPosition Tween = TweenPosition.Begin (StoryImageObject[nCurrentPage], 0.6f, new Vector3 (-480f, 0f, 0f));
		Tween.eventReceiver = this.transform.gameObject;
		Tween.callWhenFinished = "OnDestroyStoryPopup";
	}
	
	public void OnDestroyStoryPopup ()
	{
		GUIManagerScript.OnDestroyStoryPopup ();		
	}
	
	public void OnNextClick ()
	{
		GameObject AudioObject = GameObject.Find( "GUISound" );
        GUISound GUISoundScript = AudioObject.GetComponent<GUISound> ();
		GUISoundScript.UIButtonSound ();
		
		// The tween is begun on the old page before nCurrentPage is incremented below.
		TweenPosition Tween = TweenPosition.Begin (StoryImageObject[nCurrentPage], 0.6f, new Vector3 (-480f, 0f, 0f));
		Tween.eventReceiver = this.transform.gameObject;
		Tween.callWhenFinished = "OnFlipPageEnd";
		
		nCurrentPage++;
		nCurrentSprite = 0;
		// The next page becomes active immediately, so it is already there while the old page
		// slides away. Next stays hidden until OnStoryEnd, which is reached only from pages 0 and
		// 1, so nCurrentPage stays within 0 to 2.
		StoryImageObject[nCurrentPage].SetActive (true);
		StoryPopupCollider.collider.enabled = false;
		StoryNextButton.SetActive (false);
		
		bFlipPage = true;
	}
	
	public void OnFlipPageEnd ()
	{
		// nCurrentPage was already advanced, so subtracting one gives the page that just slid out.
		StoryImageObject[nCurrentPage - 1].SetActive (false);
		bFlipPage = false;
		SetStory ();		
	}
	
	public void OnStoryEnd ()
	{
		StoryPopupCollider.collider.enabled = true;
		StoryNextButton.SetActive (true);
	}
	
	public void SetStory ()
	{
		switch (nCurrentPage)
		{
			case 0:
				// Page 0 has a single text sprite, faded to full alpha in 0.15 s, after which Next
				// is offered.
				TweenAlpha Tween = TweenAlpha.Begin (StoryTextSprite1.gameObject, 0.15f, 1f);
				Tween.eventReceiver = this.transform.gameObject;
				Tween.callWhenFinished = "OnStoryEnd";
				break;
			
			case 1:
				StoryTextSprite2[nCurrentSprite].gameObject.SetActive (true);
				// Hooks the finish callback of the TweenScale component already on the sprite.
				TweenScale Tween1 = StoryTextSprite2[nCurrentSprite].GetComponent<TweenScale> ();
				Tween1.eventReceiver = this.transform.gameObject;
				Tween1.callWhenFinished = "OnEnableTweenPos";
				break;
			
			case 2:
				// On entering page 2, sprites 0 and 1 are shown together and nCurrentSprite jumps
				// to 1. The shared code below then sets the same callback on sprite 1 again.
				if (nCurrentSprite == 0) {
					StoryTextSprite3[0].gameObject.SetActive (true);
					nCurrentSprite = 1;
					StoryTextSprite3[1].gameObject.SetActive (true);
					TweenScale Tween2 = StoryTextSprite3[nCurrentSprite].GetComponent<TweenScale> ();
					Tween2.eventReceiver = this.transform.gameObject;
					Tween2.callWhenFinished = "OnEnableTweenPos2";
				} 
				
				StoryTextSprite3[nCurrentSprite].gameObject.SetActive (true);
				TweenScale Tween3 = StoryTextSprite3[nCurrentSprite].GetComponent<TweenScale> ();
				Tween3.eventReceiver = this.transform.gameObject;
				Tween3.callWhenFinished = "OnEnableTweenPos2";
				break;
		}			
	}
	
	public void OnEnableTweenPos ()
	{
		// With 4 sprites, indices 0 to 3 reveal in turn. The callback for index 3 ends the page
		// and re-enables Next.
		if (nCurrentSprite < StoryTextSprite2.Length - 1) {
			nCurrentSprite++;
			SetStory ();
		} else {
			OnStoryEnd ();
		}		
	}
	
	public void OnEnableTweenPos2 ()
	{
		// With 5 sprites, the callback for index 4 shows the close button instead of revealing
		// another sprite.
		if (nCurrentSprite < StoryTextSprite3.Length - 1) {
			nCurrentSprite++;
			SetStory ();
		} else {
			StoryCloseButton.SetActive (true);
		}		
	}
	
	private UISprite GetSpriteObjectComponent (string ObjectName)
	{
		GameObject spriteObject = GameObject.Find (ObjectName);
		return spriteObject.GetComponent <UISprite> ();
	}
	
	private UILabel GetLabelObjectComponent (string ObjectName)
	{
		GameObject labelObject = GameObject.Find (ObjectName);
		return labelObject.GetComponent <UILabel> ();
	}
	
	public void DestroyStoryPopupPage ()
    {
		// Drops cached sprite and page references; the next SetStoryPage call looks everything up
		// again.
		nCurrentPage = 0;
		
		StoryNextButton = GameObject.Find ("StoryNextButton");
		StoryCloseButton = GameObject.Find ("StoryCloseButton");
		
		StoryTextSprite1 = null;
		for (int i = 0; i < StoryTextSprite2.Length; i++) {
			StoryTextSprite2[i] = null;
		}
		for (int i = 0; i < StoryTextSprite3.Length; i++) {
			StoryTextSprite3[i] = null;
		}
		
		for (int i = 0; i < 3; i++) {
			StoryImageObject[i] = null;
		}
	}
	
	public void SetStoryPage ()
    {
		nCurrentPage = 0;
		
		StoryPopupCollider = GameObject.Find ("StoryPopupCollider");
		// The collider stays off until the first page's text finishes, when OnStoryEnd enables it.
		StoryPopupCollider.collider.enabled = false;

		StoryNextButton = GameObject.Find ("StoryNextButton");
		StoryCloseButton = GameObject.Find ("StoryCloseButton");
		
		StoryTextSprite1 = GetSpriteObjectComponent ("StoryTextSprite1");
		for (int i = 0; i < StoryTextSprite2.Length; i++) {
			// Names are the prefix plus a 1-based index; for example, i = 0 gives
			// StoryTextSprite21.
			string ObjectName = "StoryTextSprite2" + (i + 1).ToString ();
			StoryTextSprite2[i] = GetSpriteObjectComponent (ObjectName);
			StoryTextSprite2[i].gameObject.SetActive (false);
		}
		for (int i = 0; i < StoryTextSprite3.Length; i++) {
			string ObjectName = "StoryTextSprite3" + (i + 1).ToString ();
			StoryTextSprite3[i] = GetSpriteObjectComponent (ObjectName);
			StoryTextSprite3[i].gameObject.SetActive (false);
		}
		
		for (int i = 0; i < 3; i++) {
			string ObjectName = "StoryImageObject" + (i + 1).ToString ();
			StoryImageObject[i] = GameObject.Find (ObjectName);
			StoryImageObject[i].SetActive (false);
		}
		
		// Every page was just deactivated, so only page 0 ends up visible.
		StoryImageObject[nCurrentPage].SetActive (true);
		StoryNextButton.SetActive (false);
		StoryCloseButton.SetActive (false);
		SetStory ();
	}

}
