/*
 * Runs the profile popup, where the player edits a name and picks one of 23 numbered avatar
 * images. SetProfilePage scales the popup in and builds a three-column grid of ProfileImage
 * clones. It registers each image URL with ProfileImageListScript and starts texture loads for
 * images that have none yet, and the same check runs again after each scroll drag.
 * SetProfileSelect records the chosen URL, and OnProfileOkClick commits the name and URL through
 * SetUsername into MainRoot and the score tables. Both close paths shrink the popup and let
 * GameGUIManager destroy it, and DestroyProfilePage unhooks the drag handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIProfile : MonoBehaviour {
	private MainRoot 			MainRootScript;
	private GameGUIManager 		GUIManagerScript;
	private UserScoreTableScript ScoreTableScript;
	private ProfileImageListScript 	ImageListScript;
	private SqlTableEditor SqlTableScript;
	public GameObject ProfileImagePrefab;
	
	private GameObject ProfilePopupObject;
	private GameObject ProfileImageObject;		//프로필 뒤에 회색 부분 오브젝트.
	private GameObject ProfilePopCloseObject;
	
	private UIScrollView 	ProfileDragPanel;
	private UILabel 		ProfileInputLabel;
	
	//유저들이 가질 수 있는 이미지 카운트
	public int 	ProfileImageCount; 

	/// <summary>
	/// SetProfilePage sets this to true when GameGUIManager.bProfilePopup is false, which is the
	/// same case where it hides the close button.
	/// </summary>
	public bool bFirstSubmit;
	
	//클라의 현재 프로필 이미지 리스트
	private Dictionary<int,GameObject> CurrentProfileImageList 
									= new Dictionary<int, GameObject>();
	
	string ProfileUserName = string.Empty;
	public string ProfileImageUrl = string.Empty;

	// Use this for initialization
	void Start () {
		GameObject Root = GameObject.Find("MainRoot");
		MainRootScript	= Root.GetComponent<MainRoot>();
		
		//GUImanager 가져오기...
		GameObject GUIManager = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		GameObject DataManager = GameObject.Find("GameDataManager");
		ScoreTableScript = DataManager.GetComponent<UserScoreTableScript>();
		ImageListScript = DataManager.GetComponent<ProfileImageListScript>();
		
		// SetProfilePage builds this many grid images, with URLs numbered 1 to ProfileImageCount.
		ProfileImageCount = 23;							//23개 프로필 사진
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Serves as the name input's onValidate: returning '\0' rejects the typed character, so ',',
	/// ';' and '#' can't enter the name while every other character passes through.
	/// </summary>
	public char nameValidator(string text, int pos, char ch )
	{
		if ( ch == ',' || ch == ';' || ch =='#') 
			return '\0';
		return ch;
	}
	
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject newObject = GameObject.Find(ObjectName);
		return newObject.GetComponent<UISprite>();
	}
	
	private UITexture GetTextureObjectComponent(string ObjectName)
	{
		GameObject newObject = GameObject.Find(ObjectName);
		return newObject.GetComponent<UITexture>();
	}

	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject newObject = GameObject.Find(ObjectName);
		return newObject.GetComponent<UILabel>();
	}

	public void OnPopupCloseClick()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		// Shrinks the popup to zero over 0.15 s; when the tween ends, it calls
		// OnDestroyProfilePopup on this object, which hands teardown to GameGUIManager.
		TweenScale twScale = TweenScale.Begin(ProfilePopupObject, 0.15f, Vector3.zero);
		twScale.method = UITweener.Method.EaseOut;
		twScale.eventReceiver = transform.gameObject;
		twScale.callWhenFinished = "OnDestroyProfilePopup";
	}
	
	/// <summary>
	/// Uses the same closing tween as OnPopupCloseClick, but without the click sound.
	/// </summary>
	public void CloseSubmit()
	{
		TweenScale twScale = TweenScale.Begin(ProfilePopupObject, 0.15f, Vector3.zero);
		twScale.method = UITweener.Method.EaseOut;
		twScale.eventReceiver = transform.gameObject;
		twScale.callWhenFinished = "OnDestroyProfilePopup";
	}

	public void OnProfileOkClick()
	{
		// An empty name is ignored. Otherwise it submits only when the name or the image differs
		// from what is stored; because || short-circuits, the score-table lookup runs only when
		// the name is unchanged, and then it needs an entry for UniqueName.
		if(ProfileInputLabel.text.Length > 0){
			if(MainRootScript.userName != ProfileInputLabel.text || ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName].userImageURL != ProfileImageUrl)
			{
				SetUsername();
			}
		}
	}
	
	public void OnDestroyProfilePopup()
	{
		GUIManagerScript.OnDestroyProfilePopup();
	}

	public void DestroyProfilePage()
	{
		ProfilePopupObject = null;
		ProfileImageObject = null;
		// Undoes the subscription made in SetProfilePage so that repeated openings don't stack
		// handlers, which means SetProfilePage must have run first.
		ProfileDragPanel.onDragFinished -= OnProfilePanelDragFinished;
		ProfileDragPanel = null;
		ProfileInputLabel = null;
	}
	
	/// <summary>
	/// For each image on the grid, starts a SetUserTexture coroutine when its URL is registered, is
	/// longer than 10 characters and its ImageTexture is still null; images that already have a
	/// texture are skipped.
	/// </summary>
	public void OnProfilePanelDragFinished()
	{
		foreach(KeyValuePair<int,GameObject> pair in CurrentProfileImageList)
		{
			ProfileImage scriptProfileImage = pair.Value.GetComponent<ProfileImage>();
			
			//해당 이미지 서버에있고, 스트링이 10글자 이상 존재하고, 유저텍스쳐가 널이면 IEnumerator
			if(ImageListScript.dicUserImageTableList.ContainsKey(scriptProfileImage.imageURL)
				&& scriptProfileImage.imageURL.Length > 10
				&& ImageListScript.dicUserImageTableList[scriptProfileImage.imageURL].ImageTexture == null)
			{
				StartCoroutine(ImageListScript.SetUserTexture(scriptProfileImage.imageURL));
			}
		}
	}
	
	/// <summary>
	/// Stores the chosen URL for the next submit and passes it to every grid image's
	/// ProfileImageSelect.
	/// </summary>
	public void SetProfileSelect(string imageURL)
	{
		ProfileImageUrl = imageURL;
		
		foreach(KeyValuePair<int,GameObject> pair in CurrentProfileImageList)
		{
			ProfileImage scriptProfileImage = pair.Value.GetComponent<ProfileImage>();
			scriptProfileImage.ProfileImageSelect(imageURL);
		}
	}
	
	/// <summary>
	/// Copies the name and URL into MainRoot, then into the score and honor table entries for
	/// UniqueName where they exist, putting the name into both userNickName and userName. It then
	/// opens the query popup with the NameChange flag.
	/// </summary>
	public void SetUsername()
	{
		ProfileUserName = ProfileInputLabel.text;
		MainRootScript.userName = ProfileUserName;
		MainRootScript.userURL = ProfileImageUrl;

		if( ScoreTableScript.dicScoreTableList.ContainsKey(MainRootScript.UniqueName))
		{
			ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName].userNickName = ProfileUserName;
			ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName].userName = ProfileUserName;
			ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName].userImageURL = ProfileImageUrl;
		}
		
		if( ScoreTableScript.dicHonorTableList.ContainsKey(MainRootScript.UniqueName))
		{
			ScoreTableScript.dicHonorTableList[MainRootScript.UniqueName].userNickName = ProfileUserName;
			ScoreTableScript.dicHonorTableList[MainRootScript.UniqueName].userName = ProfileUserName;
			ScoreTableScript.dicHonorTableList[MainRootScript.UniqueName].userImageURL = ProfileImageUrl;
		}
		
		GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.NameChange);
	}
	
	public void SetProfilePage()
	{
		ProfilePopupObject = GameObject.Find("ProfilePopupObject");
		ProfilePopupObject.transform.localScale = Vector3.zero;
		TweenScale twScale = TweenScale.Begin(ProfilePopupObject, 0.15f, Vector3.one);
		twScale.method = UITweener.Method.EaseOut;
		twScale.eventReceiver = transform.gameObject;
		
		ProfileImageObject = GameObject.Find("ProfileImageObject");
		
		ProfileDragPanel = GameObject.Find("ProfilePanel_ClipView").GetComponent<UIScrollView>();
		ProfileDragPanel.onDragFinished += OnProfilePanelDragFinished;
		
		ProfilePopCloseObject = GameObject.Find("ProfilePopCloseObject");
		// While bProfilePopup is false, the close button is deactivated and bFirstSubmit is
		// marked.
		if(GUIManagerScript.bProfilePopup == false)
		{
			bFirstSubmit = true;
			ProfilePopCloseObject.SetActive(false);
		}

		GameObject.Find("ProfilePopupInput").GetComponent<UIInput>().onValidate 
			= new UIInput.OnValidate (nameValidator);
		
		// An empty userURL falls back to a fixed default, which is image 20 of the same numbered
		// set the grid uses.
		if(MainRootScript.userURL.Length > 0)
		{
	 		ProfileImageUrl = MainRootScript.userURL;
		}
		else
		{
			ProfileImageUrl = "http://www.aquagame.example/img/aqua/20.png";
		}
		
		// Clearing first is required because the grid adds keys 0 to 22 and Dictionary.Add throws
		// on a duplicate key.
		CurrentProfileImageList.Clear();
		
		// In the grid, yPos drops 100 before each row of three, so rows sit at y = 20, -80, and so
		// on, with columns at x = -100, 0 and 100; e.g. i = 22 lands in row 7, column 1, at (0,
		// -680).
		float xPos = -100.0f;
		float yPos = 120.0f;
		Vector3 CloneImagePos = new Vector3(xPos,yPos,0);
		
		for(int i = 0; i < ProfileImageCount; i++)
		{
			if(i % 3== 0)
			{
				xPos = -100.0f;
				yPos -= 100.0f;
			}
			
			CloneImagePos.x = xPos;
			CloneImagePos.y = yPos;

			string profileURL = "http://www.aquagame.example/img/aqua/" + (i+1).ToString() + ".png";
			
			// Registering the URL lets OnProfilePanelDragFinished find it with ContainsKey.
			if(!(ImageListScript.dicUserImageTableList.ContainsKey(profileURL)))
			{
				ImageListScript.dicUserImageTableList.Add(profileURL, new UserImageTexture());
			}

			GameObject CloneProfileImage 
				= (GameObject)Instantiate(ProfileImagePrefab);
			CloneProfileImage.transform.parent = ProfileImageObject.transform;
			CloneProfileImage.transform.localScale = Vector3.one;
			CloneProfileImage.transform.localPosition = CloneImagePos;
			ProfileImage scriptProfileImage = CloneProfileImage.GetComponent<ProfileImage>();
			scriptProfileImage.imageURL = profileURL;
			
			CurrentProfileImageList.Add(i, CloneProfileImage);
			xPos += 100.0f;
		}
		
		// Runs the texture-load check once so that images start loading before any drag.
		OnProfilePanelDragFinished();
		
		ProfileInputLabel = GetLabelObjectComponent("ProfileInputLabel");
		ProfileInputLabel.text = MainRootScript.userName;
	}
}
