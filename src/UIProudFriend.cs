/*
 * Shows a scrolling popup of friends' rank rows for one brag type, creating row objects only for a
 * sliding window of the list. SetFriendList turns dicFriendTableList, minus the player's own
 * entry, into TotalProudFriendList with a y position for each row. SetProudFriendPage creates the
 * first 20 rows and sets bLoading. From then on, Update reads the scroll offset every frame and
 * UpdateFriendList adds and removes rows ten at a time. Each row is also linked back to its
 * friend's table entry through UIUserRankScript, and DestroyProudFriendPage destroys the rows and
 * stops the polling.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIProudFriend : MonoBehaviour {
	
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private UserScoreTableScript ScoreTableScript;
	
	private GameObject ProudFriendPopupObject;
	public GameObject ProudFriendPrefab;
	/// <summary>
	/// While this is null, Update and UpdateFriendList do nothing; DestroyProudFriendPage sets it
	/// to null.
	/// </summary>
	public UIScrollView FriendDragPanel;
	
	/// <summary>
	/// Index of the ten-row page the window last moved to; page 0 means rows 0 to 19 are live.
	/// </summary>
	private int nCurrentListPos;
	private int ProudType;
	
	public bool bLoading;
	
	/// <summary>
	/// Holds the created row objects, keyed by their index in TotalProudFriendList.
	/// </summary>
	private Dictionary<int, GameObject> 
		CurrentProudFriendList = new Dictionary<int, GameObject>();
	
	private List<ProudFriendData> 
		TotalProudFriendList = new List<ProudFriendData>();

	// Use this for initialization
	void Start () {
		GameObject Root = GameObject.Find("MainRoot");
		MainRootScript	= Root.GetComponent<MainRoot>();
		
		//GUImanager 가져오기...
		GameObject GUIManager = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		GameObject DataManager = GameObject.Find("GameDataManager");
		ScoreTableScript = DataManager.GetComponent<UserScoreTableScript>();
	}
	
	public void OnPopupClose() 
	{
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		GameObject PopupObject = GameObject.Find("ProudFriendPopupObject");
		TweenScale twScale 
			= TweenScale.Begin(PopupObject, 0.15f, new Vector3(0,0,1.0f));
		twScale.method = UITweener.Method.EaseIn;
		twScale.eventReceiver = transform.gameObject;
		twScale.callWhenFinished = "OnDestroyProudFriendPopup";
	}
		
	public void OnDestroyProudFriendPopup()
	{
		GUIManagerScript.OnDestroyProudFriendPopup();
	}

	void Update ()
	{
		// Checks the scroll position every frame, but only while bLoading is set and a panel is
		// assigned.
		if(bLoading)
		{
			if(FriendDragPanel == null)
			{
				return;
			}
			
			UpdateFriendList();
		}
	}

	private void UpdateFriendList()
	{
		if(FriendDragPanel == null)
		{
			return;
		}
		
		// Rows are 72 units tall and a page is ten rows, so each 720 units of panel offset is one
		// page; e.g. y = 1500 gives nY = 20 and nListPos = 2.
		int nY = (int)(FriendDragPanel.transform.localPosition.y / 72);
		
		int nListPos = nY / 10;

		if(nListPos != nCurrentListPos)
		{
			// A negative page is ignored.
			if(nListPos < 0)
			{
				return;
			}
			
			//우측 스크롤바의 내림
			if(nListPos > nCurrentListPos)
			{
				// Moving down to page p creates rows 20+(p-1)*10 through +9 and destroys rows
				// (p-1)*10 through +9; e.g. p = 1 adds rows 20..29 and drops 0..9, leaving 10..29
				// live.
				nCurrentListPos = nListPos;
				
				int initial = 20 + ((nCurrentListPos-1) * 10);
				int final = initial + 10;
				
				int delInitial = (nCurrentListPos-1) * 10;
				int delFinal = delInitial + 10;
				
				if(delInitial < 0)
				{
					delInitial = 0;
				}
				
				// Near the end of the list, the create range is clamped to the list size, and
				// delFinal = 0 empties the delete loop, so no rows are destroyed in that step.
				if(final > TotalProudFriendList.Count)
				{
					final = TotalProudFriendList.Count;
					delFinal = 0;
				}				
				
				Vector3 initScale = new Vector3(1,1,1);
				
				for(int i = initial;i < final; i++)
				{
					// ContainsKey skips rows that already exist, so overlapping ranges never try
					// to add the same key twice.
					if(!CurrentProudFriendList.ContainsKey(i))
					{
						Vector3 pos = TotalProudFriendList[i].ListPos;
						
						GameObject ImageFriendClone =
							(GameObject)Instantiate(ProudFriendPrefab);
						ImageFriendClone.transform.parent = ProudFriendPopupObject.transform;
						ImageFriendClone.transform.localScale = initScale;
						ImageFriendClone.transform.localPosition = pos;
						UIUserRank scriptProudFriend = ImageFriendClone.GetComponent<UIUserRank>();
						scriptProudFriend.bProudFriend = true;
						scriptProudFriend.nProudType = ProudType;
						ScoreTableScript.dicFriendTableList[TotalProudFriendList[i].FriendTable.userAccountID].UIUserRankScript = scriptProudFriend;
						scriptProudFriend.UserScoreInfo = TotalProudFriendList[i].FriendTable;

						CurrentProudFriendList.Add(i,ImageFriendClone);
					}
				}
				
				for(int i = delInitial; i < delFinal; i++)
				{
					if(CurrentProudFriendList.ContainsKey(i))
					{
						Destroy(CurrentProudFriendList[i]);
						CurrentProudFriendList[i] = null;
						CurrentProudFriendList.Remove(i);
					}
				}
			}
			else if(nListPos < nCurrentListPos)
			{
				// Moving up to page p recreates rows p*10 through +9 and destroys rows 20+p*10
				// through +9; e.g. going from page 1 back to 0 adds rows 0..9 and drops 20..29.
				nCurrentListPos = nListPos;
				int initial = nCurrentListPos * 10;
				int final = initial + 10;
				
				if(initial < 0)
				{
					initial = 0;
				}
				
				int delInitial = 20 + (nCurrentListPos) * 10;
				int delFinal = delInitial + 10;
				
				// delInitial is capped at the list count; indices past the end were never created,
				// and ContainsKey guards the remaining range.
				if(delInitial > TotalProudFriendList.Count)
				{
					delInitial = TotalProudFriendList.Count;
				}
				
				Vector3 initScale = new Vector3(1,1,1);
				
				for(int i = initial;i < final; i++)
				{
					if(!CurrentProudFriendList.ContainsKey(i))
					{
						
						Vector3 pos = TotalProudFriendList[i].ListPos;
						
						GameObject ImageFriendClone =
							(GameObject)Instantiate(ProudFriendPrefab);
						ImageFriendClone.transform.parent = ProudFriendPopupObject.transform;
						ImageFriendClone.transform.localScale = initScale;
						ImageFriendClone.transform.localPosition = pos;
						UIUserRank scriptProudFriend = ImageFriendClone.GetComponent<UIUserRank>();
						scriptProudFriend.bProudFriend = true;
						scriptProudFriend.nProudType = ProudType;
						ScoreTableScript.dicFriendTableList[TotalProudFriendList[i].FriendTable.userAccountID].UIUserRankScript = scriptProudFriend;
						scriptProudFriend.UserScoreInfo = TotalProudFriendList[i].FriendTable;
						CurrentProudFriendList.Add(i,ImageFriendClone);
					}
				}
				
				for(int i = delInitial; i < delFinal; i++)
				{
					if(CurrentProudFriendList.ContainsKey(i))
					{
						Destroy(CurrentProudFriendList[i]);
						CurrentProudFriendList[i] = null;
						CurrentProudFriendList.Remove(i);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys every created row and clears bLoading, which stops Update's per-frame checks.
	/// </summary>
	public void DestroyProudFriendPage()
	{
		foreach(KeyValuePair<int, GameObject> pair in CurrentProudFriendList)
		{
			GameObject destroyProudGameObject = pair.Value;
			Destroy(destroyProudGameObject);
			destroyProudGameObject = null;
		}
		
		CurrentProudFriendList.Clear();
		
		ProudFriendPopupObject = null;
		FriendDragPanel = null;
		
		bLoading = false;
	}
	
	public void SetFriendList()
	{
		TotalProudFriendList.Clear();
		
		// The first row sits at y = 122 and each later one 72 lower, matching the 72-unit row size
		// that UpdateFriendList divides by; e.g. the third friend gets y = -22.
		float nYPos = 122f;
		
		int size = 0;
		
		if(ScoreTableScript.dicFriendTableList.Count > 0)
		{
			foreach( KeyValuePair<string,stUserScoreTable> pair in ScoreTableScript.dicFriendTableList)
			{
				// The player's own entry is left out, so nListID and positions count only friends.
				if(pair.Value.userAccountID == MainRootScript.UniqueName)
				{
					continue;
				}
			
				Vector3 pos = new Vector3(0,nYPos,0);
				ProudFriendData friendData;
				friendData = new ProudFriendData();
				friendData.nListID = size;
				friendData.ListPos = pos;
				friendData.FriendTable = pair.Value;

				TotalProudFriendList.Add(friendData);
				++size;
				
				nYPos -= 72;
			}
		}
	}
	

	public void SetGUIFriendList()
	{
		Vector3 initScale = new Vector3(1,1,1);

		if(TotalProudFriendList.Count > 0)
		{
			int total = TotalProudFriendList.Count;
		
			for(int i=0;i<total;++i)
			{ 
				Vector3 pos = TotalProudFriendList[i].ListPos;
				
				GameObject ImageFriendClone =
					(GameObject)Instantiate(ProudFriendPrefab);
				ImageFriendClone.transform.parent = ProudFriendPopupObject.transform;
				ImageFriendClone.transform.localScale = initScale;
				ImageFriendClone.transform.localPosition = pos;
				
				UIUserRank scriptProudFriend = ImageFriendClone.GetComponent<UIUserRank>();
				scriptProudFriend.bProudFriend = true;
				// Every row, in this first batch or added by scrolling, gets the popup's brag type.
				scriptProudFriend.nProudType = ProudType;
				// Links the friend's table entry to this row, looked up by the row's
				// userAccountID.
				ScoreTableScript.dicFriendTableList[TotalProudFriendList[i].FriendTable.userAccountID].UIUserRankScript = scriptProudFriend;
				
				scriptProudFriend.UserScoreInfo = TotalProudFriendList[i].FriendTable;

				CurrentProudFriendList.Add(i,ImageFriendClone);
				
				// Stops after index 19, so at most 20 rows are created up front; e.g. with 35
				// friends, rows 0..19 are built and the rest wait for scrolling.
				if(i >= 19)
				{
					break;
				}
			}
		}
	}

	public void SetProudFriendPage(int nProudType)
	{
		ProudFriendPopupObject = GameObject.Find("ProudFriendDragUIObject");
		nCurrentListPos = 0;
		
		// Cleared before SetGUIFriendList adds keys starting from 0, because Dictionary.Add throws
		// on a duplicate key.
		CurrentProudFriendList.Clear();
		
		ProudType = nProudType;
		
		SetGUIFriendList();
		// bLoading is set only after the first rows exist, so Update's window logic starts from
		// page 0.
		bLoading = true;
	}
}
