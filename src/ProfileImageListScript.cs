/*
 * Keeps two profile-picture caches: server-listed default images, indexed from zero in arrival
 * order, and user or gallery images keyed by URL. SetDefaultImageState fills the default list from
 * a result message and starts one download per entry. SetGalleryImage and SetGameUserImage load
 * URL-keyed textures through WWW coroutines, which ProfileImage components then read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DefaultUserImage
{
	public string ImageID;
	public string ImageUrl;
	public string ImageType;
	public Texture2D DefaultImageTexture;
	
	public void Release()
	{
		DefaultImageTexture = null;
	}
	
	public IEnumerator SetUserTexture()
	{
		// The download is skipped when a texture is already held or when the URL has ten
		// characters or fewer.
		if(DefaultImageTexture == null && ImageUrl.Length > 10)
		{
			WWW wwwRequest = new WWW(ImageUrl);
			yield return wwwRequest;
			
			if(wwwRequest.isDone)
			{
				DefaultImageTexture = wwwRequest.texture;
			}
		}
	}
}

public class UserImageTexture
{
	public bool bUserImageLoading;
	public Texture2D ImageTexture;
}

public class ProfileImageListScript : MonoBehaviour 
{
	private MainRoot MainRootScript;
	private UserScoreTableScript ScoreTableScript;
	
	private UIMyInfo UIMyInfoScript;
	
	public Dictionary<int, DefaultUserImage> dicImageTableList = new Dictionary<int, DefaultUserImage>();
	public Dictionary<string, UserImageTexture> dicUserImageTableList = new Dictionary<string, UserImageTexture>();
	
	public Texture2D GalleryImageTexture = null;

	void Start () 
	{
		GameObject MainRootObject = GameObject.Find("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		
		GameObject GameDataManagerObject = GameObject.Find("GameDataManager");
		ScoreTableScript = GameDataManagerObject.GetComponent<UserScoreTableScript>();
		
		GameObject ProfileObject = GameObject.Find("MyInfoGUI");
		UIMyInfoScript = ProfileObject.GetComponent<UIMyInfo>();
	}
	
	public void Release()
	{
		if(dicImageTableList.Count > 0)
		{
			foreach (KeyValuePair<int, DefaultUserImage> dicEntry in dicImageTableList)
			{
				dicEntry.Value.Release();
			}
		}
		// Only the default-image cache is emptied; URL-keyed textures survive a Release.
		dicImageTableList.Clear();
		
		GalleryImageTexture = null;
	}
	
	public void SetGalleryImage(string path)
	{
		// The path is recorded on MainRoot first. An empty entry is then added because
		// SetGalleryTexture indexes the dictionary by this path and would throw on a missing key.
		MainRootScript.userURL = path;
		
		if(!dicUserImageTableList.ContainsKey(path))
		{
			dicUserImageTableList.Add(path, new UserImageTexture());
		}
		
		StartCoroutine(SetGalleryTexture(path));
	}
	
	public IEnumerator SetGalleryTexture(string path)
	{
		if(dicUserImageTableList[path].bUserImageLoading == true)
		{
			yield return null;
		}
		dicUserImageTableList[path].bUserImageLoading = true;
		
		WWW wwwRequest = new WWW(path);
		yield return wwwRequest;
			
		if(wwwRequest.isDone)
		{
			dicUserImageTableList[path].ImageTexture = wwwRequest.texture;
			// The same texture object becomes both the cache entry and the current gallery
			// picture. Each display of the player's own image is then refreshed.
			GalleryImageTexture = dicUserImageTableList[path].ImageTexture;
			
			UIMyInfoScript.SetMyImage();
			
			ScoreTableScript.SetMyImage(GalleryImageTexture);
		}
	}
	
	public void SetUserImage()
	{
		if(dicImageTableList.Count > 0)
		{
			foreach (KeyValuePair<int, DefaultUserImage> dicEntry in dicImageTableList)
			{
				DefaultUserImage TempDefaultImage = dicEntry.Value;
				StartCoroutine(TempDefaultImage.SetUserTexture());
			}
		}
	}
	
	public void SetGameUserImage()
	{
		if(dicUserImageTableList.Count > 0)
		{
			foreach (KeyValuePair<string, UserImageTexture> dicEntry in dicUserImageTableList)
			{
				// Re-downloads every cached URL. Each coroutine runs up to its first yield inside
				// this loop, and it changes only entry contents, not the dictionary itself.
				StartCoroutine(SetUserTexture(dicEntry.Key));
			}
		}
	}
	
	public IEnumerator SetUserTexture(string ImageUrl)
	{
		// Callers must pass a URL that is already a key of dicUserImageTableList. Short URLs are
		// ignored without touching the dictionary.
		if(ImageUrl.Length > 10)
		{
			if(dicUserImageTableList[ImageUrl].bUserImageLoading == true)
			{
				yield return null;
			}
			dicUserImageTableList[ImageUrl].bUserImageLoading = true;
			
			WWW wwwRequest = new WWW(ImageUrl);
			yield return wwwRequest;
			
			if(wwwRequest.isDone)
			{
				dicUserImageTableList[ImageUrl].ImageTexture = wwwRequest.texture;
			}
		}
	}
	
	public void SetDefaultImageState(string message)
	{
		MSWResultParser parser = new MSWResultParser(message);
		
		MSWRecordSet recordSet = parser.RecordSet;
		
		// Keys run 0, 1, 2 in record order. Because Dictionary.Add throws on a duplicate key, a
		// second call needs Release to clear the list first.
		int iCount = 0;
		while(recordSet.Read())
		{
			DefaultUserImage DefaultUserImage = new DefaultUserImage();
			DefaultUserImage.ImageID = recordSet.Fields["ImgId"].ToString();
			DefaultUserImage.ImageUrl = recordSet.Fields["ImgUrl"].ToString();
			DefaultUserImage.ImageType = recordSet.Fields["ImgType"].ToString();
			
			dicImageTableList.Add(iCount, DefaultUserImage);
			iCount++;
		}
		
		// Downloads start only after every record has been added.
		SetUserImage();
	}
}
