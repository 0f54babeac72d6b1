/*
 * Shows the invite-friend page, keeping UI rows alive only for a moving window of entries around
 * the scroll position. SetFriendList copies the invite table into TotalInviteFriendList and gives
 * each entry a fixed row position. SetAddFriendPage then finds the scene objects, builds the first
 * 20 rows and sets bLoading. While bLoading is set, Update calls UpdateFriendList every frame,
 * which adds and destroys rows in blocks of ten as the panel scrolls. Each live row and its table
 * entry point at each other through the account ID, and DestroyAddFriendPage releases every live
 * row and drops the scene references.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAddFriend : MonoBehaviour {

	private MainRoot			MainRootScript;
	private GameGUIManager		GUIManagerScript;
	/// <summary>
	/// Holds dicInviteFriendTableList, keyed by account ID; each live row and its entry in it refer
	/// to each other.
	/// </summary>
	private UserFriendTableScript	FriendTableScript;
	
	//////////////////////////////////////////////////////////////////////////

	private GameObject		InviteFriendObject;
	/// <summary>
	/// Row template, instantiated once per visible entry; it must carry a UIUserFriend component.
	/// </summary>
	public GameObject		InviteFriendPrefab;
	
	/// <summary>
	/// Live rows keyed by their index in TotalInviteFriendList, so the set of keys is the visible
	/// window.
	/// </summary>
	private Dictionary<int, GameObject> CurrentInviteFriendList = new Dictionary<int, GameObject>();
	/// <summary>
	/// Every invite entry in the table's enumeration order, each with its fixed local position;
	/// SetFriendList rebuilds it.
	/// </summary>
	private List<InviteFriendData> TotalInviteFriendList = new List<InviteFriendData>();
	/// <summary>
	/// Scrolled panel whose local y drives the row window; DestroyAddFriendPage sets it to null,
	/// which stops Update from scrolling.
	/// </summary>
	public UIScrollView		FriendDragPanel;
	
	private UILabel			InviteCountLabel;
	/// <summary>
	/// Invite reward badges for 10, 20 and 30 invites, in that order.
	/// </summary>
	private UISprite[]		InviteEventSprite = new UISprite[3];  
	
	//현재 리스트 포지션
	private int				nCurrentListPos;
	/// <summary>
	/// Set by SetAddFriendPage once the rows and sprites exist; gates Update and
	/// UpdateInviteFriend.
	/// </summary>
	public bool				bLoading = false;
	//////////////////////////////////////////////////////////////////////////

	// Use this for initialization
	void Start () 
	{
		// Managers are looked up by scene object name, so those objects must be active when this
		// component starts.
		GameObject MainRootObject = GameObject.Find( "MainRoot" );
		MainRootScript = MainRootObject.GetComponent<MainRoot>();

		GameObject GUIObject = GameObject.Find( "LinePangGUIManager" );
		GUIManagerScript = GUIObject.GetComponent<GameGUIManager>();

		GameObject FriendObject = GameObject.Find( "GameDataManager" );
		FriendTableScript = FriendObject.GetComponent<UserFriendTableScript>();
	}
	
	public void OnPopupClose()
	{
		GameObject SoundObject = GameObject.Find( "GUISound" );
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		GUIManagerScript.ClosePrevPopup( false );
	}
	
	void Update()
	{
		if(bLoading == true)
		{
			if(FriendDragPanel == null)
				return;
			
			UpdateFriendList();
		}
	}
	
	void UpdateFriendList()
	{
		if(FriendDragPanel == null)
			return;
		
		// Rows are 72 units apart, so the scroll offset divided by 72 gives the rows scrolled
		// past, and dividing that by 10 gives the block of ten; y = 1500 gives 20 rows and block
		// 2. Integer division truncates toward zero.
		int nTempListPos = (int)(FriendDragPanel.transform.localPosition.y / 72);
		int nListPos = nTempListPos / 10;
		if(nListPos != nCurrentListPos)
		{
			// A negative block, reached at y of -720 or less, leaves the window as it is.
			if(nListPos < 0)
				return;
			
			if(nListPos > nCurrentListPos)	//밑으로 내려갈때
			{
				nCurrentListPos	= nListPos;
				// Scrolling down to block n adds the ten rows starting at 20 + (n-1)*10 and drops
				// the ten starting at (n-1)*10; moving from block 0 to 1 adds rows 20 to 29 and
				// removes 0 to 9, leaving 10 to 29 live.
				int nStart =  20 + ( nCurrentListPos - 1 ) * 10 ;
				int nEnd = nStart + 10;
				
				int nDeleteStart = (nCurrentListPos - 1) * 10;
				int nDeleteEnd = nDeleteStart + 10;
				if(nDeleteStart < 0)
					nDeleteStart = 0;
				
				// Near the end of the list the add range is cut to the list length and no rows are
				// deleted in this step, so the last rows stay on screen.
				if(nEnd > TotalInviteFriendList.Count)
				{
					nEnd = TotalInviteFriendList.Count;
					nDeleteEnd = 0;
				}
				
				Vector3 LocalScale = new Vector3(1.0f, 1.0f, 1.0f);
				for(int i = nStart ; i < nEnd; i ++)
				{
					// ContainsKey keeps a row from being created twice, since Dictionary.Add
					// throws on a key that already exists.
					if(CurrentInviteFriendList.ContainsKey(i) == false)
					{
						Vector3 LocalPos = TotalInviteFriendList[i].ListPos;
						GameObject	FriendInfo		= (GameObject)Instantiate(InviteFriendPrefab);
						FriendInfo.transform.parent = InviteFriendObject.transform;
						FriendInfo.transform.localScale = LocalScale;
						FriendInfo.transform.localPosition = LocalPos;
						
						UIUserFriend FriendInfoScript		= FriendInfo.GetComponent<UIUserFriend>();
						FriendInfoScript.nUserPos							= i;
						
						// Stores the row on the table entry and the entry on the row, both found
						// by the entry's account ID.
						FriendTableScript.dicInviteFriendTableList[TotalInviteFriendList[i].FriendTable.UserAccountID].UIUserFriendScript = FriendInfoScript;
						FriendInfoScript.UserFriendInfo			= FriendTableScript.dicInviteFriendTableList[TotalInviteFriendList[i].FriendTable.UserAccountID];
						
						CurrentInviteFriendList.Add(i, FriendInfo);
					}
				}
				
				for(int i = nDeleteStart; i < nDeleteEnd ; i++)
				{
					// Each dropped row gets Release before its GameObject is destroyed and its key
					// removed, so the keys keep matching the live rows.
					if(CurrentInviteFriendList.ContainsKey(i) == true)
					{
						UIUserFriend FriendInfoScript		= CurrentInviteFriendList[i].GetComponent<UIUserFriend>();
						FriendInfoScript.Release();
						
						Destroy( CurrentInviteFriendList[i] );
						CurrentInviteFriendList[i] = null;
						CurrentInviteFriendList.Remove(i);
					}
				}
				
			}
			else if(nListPos < nCurrentListPos)	//위로 올라갈때
			{
				nCurrentListPos	= nListPos;
				// Scrolling up to block n restores rows n*10 to n*10+9 and drops the ten starting
				// at 20 + n*10; moving from block 2 to 1 restores 10 to 19 and removes 30 to 39.
				int nDeleteStart =  (nCurrentListPos) * 10 ;
				int nDeleteEnd = nDeleteStart + 10;
				if(nDeleteStart < 0)
					nDeleteStart = 0;
				
				int nStart = 20 + ( nCurrentListPos ) * 10 ;
				int nEnd = nStart + 10;
				
				// A drop range that starts past the list end is moved to the end; ContainsKey then
				// skips keys that have no row.
				if(nStart > TotalInviteFriendList.Count)
				{
					nStart = TotalInviteFriendList.Count ;
				}
				
				Vector3 LocalScale = new Vector3(1.0f, 1.0f, 1.0f);
				for(int i = nDeleteStart ; i < nDeleteEnd; i ++)
				{
					if(CurrentInviteFriendList.ContainsKey(i) == false)
					{
						Vector3 LocalPos = TotalInviteFriendList[i].ListPos;
						GameObject	FriendInfo		= (GameObject)Instantiate(InviteFriendPrefab);
						FriendInfo.transform.parent = InviteFriendObject.transform;
						FriendInfo.transform.localScale = LocalScale;
						FriendInfo.transform.localPosition = LocalPos;
						
						UIUserFriend FriendInfoScript		= FriendInfo.GetComponent<UIUserFriend>();
						FriendInfoScript.nUserPos							= i;
						
						FriendTableScript.dicInviteFriendTableList[TotalInviteFriendList[i].FriendTable.UserAccountID].UIUserFriendScript = FriendInfoScript;
						FriendInfoScript.UserFriendInfo			= FriendTableScript.dicInviteFriendTableList[TotalInviteFriendList[i].FriendTable.UserAccountID];
						
						CurrentInviteFriendList.Add(i, FriendInfo);
					}
				}
				
				for(int i = nStart; i < nEnd ; i++)
				{
					if(CurrentInviteFriendList.ContainsKey(i) == true)
					{
						UIUserFriend FriendInfoScript		= CurrentInviteFriendList[i].GetComponent<UIUserFriend>();
						FriendInfoScript.Release();
						
						Destroy( CurrentInviteFriendList[i] );
						CurrentInviteFriendList[i] = null;
						CurrentInviteFriendList.Remove(i);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Re-checks the badges against the current invite count; a count of 25 shows the first two and
	/// hides the third. The early return covers the time before SetAddFriendPage and after
	/// DestroyAddFriendPage, when the sprites are not assigned.
	/// </summary>
	public void UpdateInviteFriend()
	{
		if(bLoading == false)
			return;
		
		if(MainRootScript.InviteCount >= 10)
		{
			InviteEventSprite[0].enabled = true;	
			InviteEventSprite[0].MakePixelPerfect();
		}
		else
			InviteEventSprite[0].enabled = false;	
		
		if(MainRootScript.InviteCount >= 20)
		{
			InviteEventSprite[1].enabled = true;	
			InviteEventSprite[1].MakePixelPerfect();
		}
		else
			InviteEventSprite[1].enabled = false;	
		
		if(MainRootScript.InviteCount >= 30)
		{
			InviteEventSprite[2].enabled = true;	
			InviteEventSprite[2].MakePixelPerfect();
		}
		else
			InviteEventSprite[2].enabled = false;	
	}
	
	/// <summary>
	/// Tears the page down: every live row is released and destroyed, the scene references are
	/// dropped, and clearing bLoading stops the per-frame scrolling.
	/// </summary>
	public void DestroyAddFriendPage()
	{
		foreach( KeyValuePair<int, GameObject> pair in CurrentInviteFriendList )
		{
			GameObject FriendInfo = pair.Value;
			UIUserFriend FriendInfoScript = FriendInfo.GetComponent<UIUserFriend>();
			FriendInfoScript.Release();
			
			Destroy(FriendInfo);
			FriendInfo = null;
		}
		CurrentInviteFriendList.Clear();
		
		InviteFriendObject = null;
		FriendDragPanel = null;
		for(int i = 0 ; i < 3; i++)
		{
			InviteEventSprite[i] = null;
		}
		InviteCountLabel = null;
		bLoading = false;
		
		
		GameObject MainSceneBottomObject = GameObject.Find( "MainSceneBottomObject" );	
		// Slides the bottom bar back to its origin, undoing the -190 offset from SetAddFriendPage.
		TweenPosition.Begin( MainSceneBottomObject, 0.15f, new Vector3 ( 0, 0, 0 ) );
	}
	
	/// <summary>
	/// Rebuilds the entry list from the invite table without creating any GameObjects. Rows sit 72
	/// units apart from y = 122, so entry 0 is at 122, entry 1 at 50 and entry 3 at -94.
	/// SetGUIFriendList builds rows from whatever this list holds.
	/// </summary>
	public void SetFriendList()
	{
		TotalInviteFriendList.Clear();
		
		int nPosY = 122;
		
		int nListID = 0;
		if(FriendTableScript.dicInviteFriendTableList.Count > 0)
		{
			foreach(KeyValuePair<string, UserFriendTable> pair in FriendTableScript.dicInviteFriendTableList)
			{
				Vector3 LocalPos = new Vector3(0, nPosY, 0);
				InviteFriendData TempFriendInfo = new InviteFriendData();
				TempFriendInfo.nListID = nListID;
				TempFriendInfo.ListPos = LocalPos;
				TempFriendInfo.FriendTable = pair.Value;
				
				TotalInviteFriendList.Add(TempFriendInfo);
				nListID++;
				
				nPosY -= 72;
			}
		}
	}
	
	/// <summary>
	/// Creates rows for at most the first 20 entries (indexes 0 to 19), the window UpdateFriendList
	/// expects at block 0. InviteFriendObject must be set, and the dictionary must not already hold
	/// those keys.
	/// </summary>
	public void SetGUIFriendList()
	{
		Vector3 LocalScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		if(TotalInviteFriendList.Count > 0)
		{
			int nEnd = TotalInviteFriendList.Count;
			for(int i = 0; i < nEnd ; i++)
			{
				Vector3 LocalPos = TotalInviteFriendList[i].ListPos;
				GameObject	FriendInfo		= (GameObject)Instantiate(InviteFriendPrefab);
				FriendInfo.transform.parent = InviteFriendObject.transform;
				FriendInfo.transform.localScale = LocalScale;
				FriendInfo.transform.localPosition = LocalPos;
				
				UIUserFriend FriendInfoScript		= FriendInfo.GetComponent<UIUserFriend>();
				FriendInfoScript.nUserPos							= i;
				
				FriendTableScript.dicInviteFriendTableList[TotalInviteFriendList[i].FriendTable.UserAccountID].UIUserFriendScript = FriendInfoScript;
				FriendInfoScript.UserFriendInfo			= FriendTableScript.dicInviteFriendTableList[TotalInviteFriendList[i].FriendTable.UserAccountID];
				
				CurrentInviteFriendList.Add(i, FriendInfo);
				if(i >= 19)
					break;
			}
		}
	}
	
	/// <summary>
	/// Finds an active scene object by name and returns its sprite; the object must exist.
	/// </summary>
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject TargetObject = GameObject.Find( ObjectName );
		return TargetObject.GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject TargetObject = GameObject.Find( ObjectName );
		return TargetObject.GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Opens the page: slides the bottom bar down 190 units, resets the window to block 0, builds
	/// the first rows, finds the three badges and the count label, and sets the badges from the
	/// invite count.
	/// </summary>
	public void SetAddFriendPage()
	{
		GameObject MainSceneBottomObject = GameObject.Find( "MainSceneBottomObject" );	
		TweenPosition.Begin( MainSceneBottomObject, 0.15f, new Vector3 ( 0, -190, 0 ) );
		
		////////////////////////////////////////////////////
		InviteFriendObject = GameObject.Find("FriendDragUIObject");
		
		//변수 초기화
		nCurrentListPos = 0;
		// Clear drops keys without destroying their rows, so any earlier page must already have
		// been torn down by DestroyAddFriendPage.
		CurrentInviteFriendList.Clear();
		
		SetGUIFriendList();
				
		for(int i = 0 ; i < 3 ; i ++)
		{
			string ObjectName = "InviteEventSprite" + i.ToString();
			InviteEventSprite[i] = GetSpriteObjectComponent(ObjectName);
		}
		InviteCountLabel	= GetLabelObjectComponent("InviteCountLabel");
		
		if(MainRootScript.InviteCount >= 10)
		{
			InviteEventSprite[0].enabled = true;	
			InviteEventSprite[0].MakePixelPerfect();
		}
		else
			InviteEventSprite[0].enabled = false;	
		
		if(MainRootScript.InviteCount >= 20)
		{
			InviteEventSprite[1].enabled = true;	
			InviteEventSprite[1].MakePixelPerfect();
		}
		else
			InviteEventSprite[1].enabled = false;	
		
		if(MainRootScript.InviteCount >= 30)
		{
			InviteEventSprite[2].enabled = true;	
			InviteEventSprite[2].MakePixelPerfect();
		}
		else
			InviteEventSprite[2].enabled = false;	
		// Set last so that Update starts scrolling only after the rows and sprites are in place.
		bLoading = true;
	}
}
