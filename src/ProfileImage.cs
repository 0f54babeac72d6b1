/*
 * Runs one selectable profile picture on the profile screen. Start finds the shared managers and
 * the named child sprite and texture. It then marks this tile as selected if its URL matches the
 * profile's current one. Update polls the shared URL-keyed texture cache every frame and shows the
 * picture once it has loaded. A click plays the button sound and passes this tile's URL to
 * UIProfile.
 */
using UnityEngine;

public class ProfileImage : MonoBehaviour 
{
	private GameDataManager DataManagerScript;
	
	private ProfileImageListScript ImageListScript;
	private UserScoreTableScript ScoreTableScript;
	
	private UIProfile UIProfileScript;
	
	private UITexture ProfileImageTexture;
	private UISprite ProfileSelectSprite;
	
	public string imageURL = string.Empty;

	void Start () 
	{
		GameObject GameDataManagerObject = GameObject.Find("GameDataManager");
		DataManagerScript = GameDataManagerObject.GetComponent<GameDataManager>();
		
		ImageListScript = GameDataManagerObject.GetComponent<ProfileImageListScript>();
		ScoreTableScript = GameDataManagerObject.GetComponent<UserScoreTableScript>();
		
		GameObject ProfileObject = GameObject.Find("ProfileGUI");
		UIProfileScript = ProfileObject.GetComponent<UIProfile>();
		
		UISprite[] SpriteList = GetComponentsInChildren<UISprite>();
		for(int iCount = 0; iCount < SpriteList.Length; iCount++)
		{
			if(SpriteList[iCount].name == "ProfileSelectSprite")
			{
				ProfileSelectSprite = SpriteList[iCount];
			}
		}
		
		UITexture[] TextureList = GetComponentsInChildren<UITexture>();
		for(int iCount = 0; iCount < TextureList.Length; iCount++)
		{
			if(TextureList[iCount].name == "ProfileImageTexture")
			{
				ProfileImageTexture = TextureList[iCount];
			}
		}
		
		ProfileImageSelect(UIProfileScript.ProfileImageUrl);
	}

	void Update () 
	{
		// URLs of ten characters or fewer, including the empty default, are treated as absent and
		// never looked up.
		if(imageURL.Length > 10)
		{
			if(ImageListScript.dicUserImageTableList.ContainsKey(imageURL))
			{
				if(ImageListScript.dicUserImageTableList[imageURL].ImageTexture != null)
				{
					// The texture is assigned again on every frame once it exists, so a texture
					// later replaced in the cache under the same URL shows up without extra calls.
					ProfileImageTexture.mainTexture = ImageListScript.dicUserImageTableList[imageURL].ImageTexture;
				}
			}
		}
	}
	
	public void Release()
	{
	}
	
	public void ProfileImageSelect(string strURL)
	{
		if(imageURL == strURL)
		{
			// The selection marker is centered horizontally on the tile while its y and z stay as
			// they were.
			ProfileSelectSprite.enabled = true;
			ProfileSelectSprite.transform.localPosition = new Vector3(0.0f, ProfileSelectSprite.transform.localPosition.y, ProfileSelectSprite.transform.localPosition.z);
		}
		else
		{
			ProfileSelectSprite.enabled = false;
		}
	}
	
	public void OnSelectImage()
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		UIProfileScript.SetProfileSelect(imageURL);
	}
}
