/*
 * Drives a profile page where the player picks one of nine default profile pictures, opens the
 * device gallery, or edits a nickname in a scaling popup. Start caches the shared MainRoot, GUI
 * manager, score table and image list components. SetMyInfoPage must then run while the page's
 * objects are in the scene, because it finds the labels, textures and sprites by name.
 * DestroyMyInfoPage drops those references when the page goes away. A picture choice updates the
 * shown texture, the score table and the Android activity together. A name edit flows from
 * ModifyNameLabel into MainRoot, the visible label and the score table.
 */
using UnityEngine;

public class UIMyInfo : MonoBehaviour
{
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private UserScoreTableScript ScoreTableScript;
	private ProfileImageListScript ImageListScript;
	private GameObject NameModifyObject;
	private GameObject ProfilePopupObject;
	private UILabel ModifyNameLabel;
	private UILabel UserNameLabel;
	private UITexture MyProfileImage;
	/// <summary>
	/// Nine default picture slots, filled by SetMyInfoPage from objects named DefaultImage0 to
	/// DefaultImage8; index i pairs with key i of the image list dictionary.
	/// </summary>
	private UITexture[] DefaultImage = new UITexture[9];
	/// <summary>
	/// Marker moved over the chosen default picture, and hidden when a gallery picture is shown
	/// instead.
	/// </summary>
	private UISprite ImageChoiceSprite;
	private UISprite NameModifySprite;
 
    /// <summary>
    /// Finds its collaborators by scene object name, so MainRoot, the GUI manager object and
    /// GameDataManager must exist when this component starts; the score table and the image list
    /// both live on GameDataManager.
    /// </summary>
    void Start()
    {
		GameObject objMainRoot = GameObject.Find("MainRoot");
		MainRootScript = objMainRoot.GetComponent<MainRoot>();
		
		GameObject objLinePangGUIManager = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = objLinePangGUIManager.GetComponent<GameGUIManager>();
		
		GameObject objGameDataManager = GameObject.Find("GameDataManager");
		ScoreTableScript = objGameDataManager.GetComponent<UserScoreTableScript>();
		
		ImageListScript = objGameDataManager.GetComponent<ProfileImageListScript>();
		
    }

    void Update()
    {

    }
	
	/// <summary>
	/// OnDefaultImage1 to OnDefaultImage8 repeat these steps for their own index. After the click
	/// sound, this acts only when key 0 exists and has a texture: the marker moves to slot 0's
	/// position, the score table and the profile image take the texture, and the entry's ImageType
	/// and ImageID go to the Android activity through SetBasicImage. If the key is missing or its
	/// texture is null, only the sound plays.
	/// </summary>
	public void OnDefaultImage0()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();	
	
		if(ImageListScript.dicImageTableList.ContainsKey(0) && ImageListScript.dicImageTableList[0].DefaultImageTexture != null)
		{
			ImageChoiceSprite.transform.localPosition = DefaultImage[0].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[0].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[0].DefaultImageTexture;
			
			// Reaches the running Android activity through the Unity player class; this path works
			// only in an Android player, and the activity must define SetBasicImage.
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[0].ImageType, ImageListScript.dicImageTableList[0].ImageID);
		}
	}

	public void OnDefaultImage1()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();	

		if(ImageListScript.dicImageTableList.ContainsKey(1) && ImageListScript.dicImageTableList[1].DefaultImageTexture != null)
		{ 
			ImageChoiceSprite.transform.localPosition = DefaultImage[1].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[1].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[1].DefaultImageTexture;
					
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[1].ImageType, ImageListScript.dicImageTableList[1].ImageID);
		}
	}


	public void OnDefaultImage2()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();

		if(ImageListScript.dicImageTableList.ContainsKey(2) && ImageListScript.dicImageTableList[2].DefaultImageTexture != null)
		{
			ImageChoiceSprite.transform.localPosition = DefaultImage[2].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[2].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[2].DefaultImageTexture;
			
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[2].ImageType, ImageListScript.dicImageTableList[2].ImageID);
		}
	}
	
	
	public void OnDefaultImage3()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
	
		if(ImageListScript.dicImageTableList.ContainsKey(3) && ImageListScript.dicImageTableList[3].DefaultImageTexture != null)
		{
			ImageChoiceSprite.transform.localPosition = DefaultImage[3].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[3].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[3].DefaultImageTexture;
		
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[3].ImageType, ImageListScript.dicImageTableList[3].ImageID);
		}
	}

	public void OnDefaultImage4()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(4) && ImageListScript.dicImageTableList[4].DefaultImageTexture != null)
		{
			ImageChoiceSprite.transform.localPosition = DefaultImage[4].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[4].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[4].DefaultImageTexture;
		
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[4].ImageType, ImageListScript.dicImageTableList[4].ImageID);
		}
	}


	public void OnDefaultImage5()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();	
	
		if(ImageListScript.dicImageTableList.ContainsKey(5) && ImageListScript.dicImageTableList[5].DefaultImageTexture != null)
		{
			ImageChoiceSprite.transform.localPosition = DefaultImage[5].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[5].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[5].DefaultImageTexture;
			
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[5].ImageType, ImageListScript.dicImageTableList[5].ImageID);
		}
	}



	public void OnDefaultImage6()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(6) && ImageListScript.dicImageTableList[6].DefaultImageTexture != null)
		{
			ImageChoiceSprite.transform.localPosition = DefaultImage[6].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[6].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[6].DefaultImageTexture;
			
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[6].ImageType, ImageListScript.dicImageTableList[6].ImageID);
		}
	}



	public void OnDefaultImage7()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
	
		if(ImageListScript.dicImageTableList.ContainsKey(7) && ImageListScript.dicImageTableList[7].DefaultImageTexture != null)
		{
			ImageChoiceSprite.transform.localPosition = DefaultImage[7].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[7].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[7].DefaultImageTexture;
			
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[7].ImageType, ImageListScript.dicImageTableList[7].ImageID);
		}
	}

	/// <summary>
	/// Index 8 is the last slot, since DefaultImage holds nine entries (0 to 8).
	/// </summary>
	public void OnDefaultImage8()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();

		if(ImageListScript.dicImageTableList.ContainsKey(8) && ImageListScript.dicImageTableList[8].DefaultImageTexture != null)
		{
			ImageChoiceSprite.transform.localPosition = DefaultImage[8].transform.localPosition;
			ImageChoiceSprite.enabled = true;
			ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[8].DefaultImageTexture);
			MyProfileImage.mainTexture = ImageListScript.dicImageTableList[8].DefaultImageTexture;
			
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("SetBasicImage", ImageListScript.dicImageTableList[8].ImageType, ImageListScript.dicImageTableList[8].ImageID);
		}
	}
	
	/// <summary>
	/// Scales NameModifyObject from the zero scale set by SetMyInfoPage up to full size over 0.15
	/// seconds. It also turns on the NameModifySprite collider so the editor takes input;
	/// OnNameDestroyPopup turns the collider off again.
	/// </summary>
	public void OnProfileName()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
	
		TweenScale kTween = TweenScale.Begin(NameModifyObject, 0.15f, new Vector3(1f, 1f, 1f));
		kTween.method = UITweener.Method.EaseOut;
		NameModifySprite.collider.enabled = true;
	}
	
	/// <summary>
	/// Asks the Android activity to run SetInvokeGallery and returns at once; nothing here waits
	/// for a result. SetMyImage is the method that shows ImageListScript.GalleryImageTexture once
	/// it is set.
	/// </summary>
	public void OnGalleryClick()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
	
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     	AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("SetInvokeGallery");
	}
	
		/// <summary>
		/// Shrinks the whole profile popup to zero, then sends OnProfileDestroyPopup to this
		/// GameObject when the tween ends. callWhenFinished names the receiving method by string,
		/// so renaming that method silently breaks the link.
		/// </summary>
		public void OnProfileClose()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
	
		TweenScale kTween = TweenScale.Begin(ProfilePopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		kTween.method = UITweener.Method.EaseOut;
		kTween.eventReceiver = gameObject;
		kTween.callWhenFinished = "OnProfileDestroyPopup";
	}
	
	/// <summary>
	/// Plays the click sound, then runs the same close sequence that StartNameClose gives callers
	/// that need no sound.
	/// </summary>
	public void OnNameClose()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
	
		StartNameClose();
	}
	
	/// <summary>
	/// Commits the edit before closing. When both labels are bound, ModifyNameLabel's text becomes
	/// MainRoot.userName and the shown name, and the score table updates its nickname. If either
	/// label is null, the commit is skipped and only the shrink runs.
	/// </summary>
	public void StartNameClose()
	{
		if(ModifyNameLabel != null && UserNameLabel != null)
		{
			MainRootScript.userName = ModifyNameLabel.text;
			UserNameLabel.text = ModifyNameLabel.text;
			ScoreTableScript.SetMyNickname();
		}
		
		TweenScale kTween = TweenScale.Begin(NameModifyObject, 0.15f, new Vector3(0f, 0f, 1f));
		kTween.method = UITweener.Method.EaseOut;
		// OnNameDestroyPopup runs only after the shrink finishes, so the editor's collider stays
		// enabled during the animation.
		kTween.eventReceiver = gameObject;
		kTween.callWhenFinished = "OnNameDestroyPopup";
	}

	/// <summary>
	/// Sends the current ModifyNameLabel text to the activity's SetUserInfo. It does not touch
	/// MainRoot.userName or the labels; StartNameClose does that.
	/// </summary>
	public void OnNameModifyClick()
	{
		GameObject objGUISound = GameObject.Find("GUISound");
		GUISound objGUISoundScript  = objGUISound.GetComponent<GUISound>();
		objGUISoundScript.UIButtonSound();
	
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     	AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
	
		activity.Call("SetUserInfo",ModifyNameLabel.text);
	}
	
	/// <summary>
	/// Shows the loaded gallery picture in place of the default one and hides the marker, since no
	/// default slot is selected. Does nothing while MyProfileImage is unbound or no gallery texture
	/// exists.
	/// </summary>
	public void SetMyImage()
	{
		if(MyProfileImage != null && ImageListScript.GalleryImageTexture != null)
		{
			MyProfileImage.mainTexture = ImageListScript.GalleryImageTexture;
			ImageChoiceSprite.enabled = false;
		}
	}
	
	/// <summary>
	/// Finish callback of the StartNameClose tween; disabling the collider keeps the zero-scaled
	/// editor from catching touches.
	/// </summary>
	public void OnNameDestroyPopup()
	{
		NameModifySprite.collider.enabled = false;
	}
	



	



	
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, and the GetComponent call on
	/// that null then throws; the two helpers below share this behaviour.
	/// </summary>
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject myObject = GameObject.Find(ObjectName);	
		return myObject.GetComponent<UISprite>();
	}
	
	UITexture GetTextureObjectComponent(string ObjectName)
	{
		GameObject myObject = GameObject.Find(ObjectName);	
		return myObject.GetComponent<UITexture>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject myObject = GameObject.Find(ObjectName);	
		return myObject.GetComponent<UILabel>();
	}

		
	/// <summary>
	/// Drops the references bound by SetMyInfoPage, though MyProfileImage keeps its value. Handlers
	/// that use these fields need SetMyInfoPage to run again first.
	/// </summary>
	public void DestroyMyInfoPage()
	{
		NameModifyObject = null;
		ProfilePopupObject = null;
		ModifyNameLabel = null;
		UserNameLabel = null;
		
		for(int i = 0; i < 9; i++)
		{
			DefaultImage[i] = null;
		}
		
		ImageChoiceSprite = null;
		NameModifySprite = null;
	}
	
	/// <summary>
	/// Both name labels start from MainRoot.userName. Each slot shows its dictionary texture when
	/// one exists; slots without one keep the texture from the scene. The profile image shows the
	/// score table's stored image only when that is non-null. The page ends with the marker hidden,
	/// the name editor at zero scale and its collider off, so OnProfileName is needed to show the
	/// editor.
	/// </summary>
	public void SetMyInfoPage()
	{
		NameModifyObject = GameObject.Find("NameModifyObject");
		ProfilePopupObject = GameObject.Find("ProfilePopupObject");

		ModifyNameLabel = GetLabelObjectComponent("ModifyNameLabel");
		UserNameLabel = GetLabelObjectComponent("UserNameLabel");
		ModifyNameLabel.text = MainRootScript.userName;
		UserNameLabel.text = MainRootScript.userName;

		for(int i = 0; i < 9; i++)
		{
			// For example, i = 3 gives the object name DefaultImage3.
			string strObjectName = "DefaultImage" + i.ToString();
			DefaultImage[i] = GetTextureObjectComponent(strObjectName);
			
			if(ImageListScript.dicImageTableList.ContainsKey(i) && ImageListScript.dicImageTableList[i].DefaultImageTexture != null)
			{
				DefaultImage[i].mainTexture = ImageListScript.dicImageTableList[i].DefaultImageTexture; 
			}
		}

		MyProfileImage = GetTextureObjectComponent("MyProfileImage");
		
		Texture2D kTexture = ScoreTableScript.GetMyImage();
		if (kTexture != null)
		{
			MyProfileImage.mainTexture = kTexture;
		}

		ImageChoiceSprite = GetSpriteObjectComponent("ImageChoiceSprite");
		NameModifySprite = GetSpriteObjectComponent("NameModifySprite");
		
		ImageChoiceSprite.enabled = false;
		NameModifyObject.transform.localScale = new Vector3(0f, 0f, 1f);
		NameModifySprite.collider.enabled = false;
		
	}
}
