/*
 * Holds leaderboard entries for the local player and others in three dictionaries keyed by account
 * id, and rebuilds sorted lists from them, writing rank numbers back onto the shared entries.
 * Awake finds MainRoot and the UI scripts by object name, and Start copies inspector data into the
 * runtime upgrade and whale arrays and sets level bonuses. SetFriendScoreInfo merges friend
 * records into the score dictionary, SetWeekScore rolls scores over at a weekly Thursday boundary
 * and ranks last week, and SortScoreTable or ModifySortScore rank current totals. Release empties
 * the lists and the score and friend dictionaries.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Vectrosity;

/// <summary>
/// Orders entries by TotalScore, highest first, by comparing y against x; ties compare as 0 and
/// List.Sort is unstable, so tied entries keep no fixed order.
/// </summary>
internal class UserScoreComparer : IComparer<stUserScoreTable>
{
	public int Compare(stUserScoreTable x, stUserScoreTable y)
    {		
        return y.TotalScore.CompareTo(x.TotalScore);
    }
}

/// <summary>
/// Same descending order on HighScore; used for the honor list.
/// </summary>
internal class UserHighScoreComparer : IComparer<stUserScoreTable>
{
	public int Compare(stUserScoreTable x, stUserScoreTable y)
    {		
        return y.HighScore.CompareTo(x.HighScore);
    }
}

/// <summary>
/// Descending on LastWeekScore; SetWeekScore uses it for last week's ranking.
/// </summary>
internal class UserLastScoreComparer : IComparer<stUserScoreTable>
{
	public int Compare(stUserScoreTable x, stUserScoreTable y)
    {		
        return y.LastWeekScore.CompareTo(x.LastWeekScore);
    }
}



public class UserScoreTableScript : MonoBehaviour
{
	MainRoot MainRootScript;
	UIStartRank UIStartRankScript;
	UIGiftFriend UIGiftFriendScript;
	UIProudFriend UIProudFriendScript;
	UIResult UIResultScript;

	ProfileImageListScript ImageListScript;
	
	public int MyAllRankOrder;
	public int MyRankGroup;
	
	/// <summary>
	/// Sorted views over the dictionary entries; they share the same objects, so rank fields
	/// written while walking a list are visible through the dictionaries.
	/// </summary>
	public List<stUserScoreTable> AllRankScoreTableList = new List<stUserScoreTable>();
	public List<stUserScoreTable> AllRankLastScoreTableList = new List<stUserScoreTable>();
	public List<stUserScoreTable> FriendRankScoreTableList = new List<stUserScoreTable>();
	public List<stUserScoreTable> HonorTableList = new List<stUserScoreTable>();
	public List<stUserScoreTable> GroupRankScoreTableList = new List<stUserScoreTable>();

	/// <summary>
	/// Keyed by account id, the key SetFriendScoreInfo uses and the one matched against
	/// MainRootScript.UniqueName to find the local player.
	/// </summary>
	public Dictionary<string, stUserScoreTable> dicScoreTableList = new Dictionary<string, stUserScoreTable>();
	public Dictionary<string, stUserScoreTable> dicFriendTableList = new Dictionary<string, stUserScoreTable>();
	public Dictionary<string, stUserScoreTable> dicHonorTableList = new Dictionary<string, stUserScoreTable>();

	/// <summary>
	/// Filled by SetWeekScore without clearing first; Release empties them.
	/// </summary>
	public List<stUserScoreTable> GroupRankLastWeekScoreTableList = new List<stUserScoreTable>();
	public List<stUserScoreTable> FriendLastWeekScoreTableList = new List<stUserScoreTable>();

	public GenericPuzzleData[] GenericDataList;

	public string SendMessageFriendID = string.Empty;
	public string SendMessageFriendMdn = string.Empty;

	/// <summary>
	/// Runtime copies for 7 upgrade kinds; Start indexes into each element and its DataList without
	/// creating them, so both must already be populated.
	/// </summary>
	[HideInInspector]
	public RealUpgradeLevelData[] UgradeList = new RealUpgradeLevelData[7];

	/// <summary>
	/// One entry per whale, each with 7 levels filled by Start from TempWhaleList.
	/// </summary>
	[HideInInspector]
	public RealWhaleLevelData[] WhaleList = new RealWhaleLevelData[GameDataManager.MaxWhaleCount];

	
	public LevelExpData[] LevelExpList;
	public LinkScoreData[] LinkScoreList;
	public ComboScoreData[] ComboScoreList;

	/// <summary>
	/// Plain inspector values that Start copies into UgradeList and WhaleList.
	/// </summary>
	public UpgradeLevelData[] TempUgradeList;
	public WhaleLevelData[] TempWhaleList;


	void Start()
	{
		GameObject MainRootObject = GameObject.Find("MainRoot");
		// Fixed bounds of 7 kinds by 11 levels; both the runtime and Temp arrays must be at least
		// that large or indexing throws.
		for(int i = 0; i < 7; i++)
		{
			for(int j = 0; j < 11; j++)
			{
				UgradeList[i].DataList[j].MainRootScript = MainRootObject.GetComponent<MainRoot>();
				UgradeList[i].DataList[j].NeedGold = TempUgradeList[i].DataList[j].NeedGold;
				UgradeList[i].DataList[j].UpgradeValue =TempUgradeList[i].DataList[j].UpgradeValue;
			}
		}

		// Seven levels per whale, with the same size rule as the upgrade loop.
		for(int i = 0; i < GameDataManager.MaxWhaleCount; i++)
		{
			for(int j = 0; j < 7; j++)
			{
				// MainRootScript must be set before NeedGold and BuyType, because their setters
				// XOR the value with its KeyCode and throw while it is null.
				WhaleList[i].DataList[j].MainRootScript = MainRootObject.GetComponent<MainRoot>();
				WhaleList[i].DataList[j].NeedGold  = TempWhaleList[i].DataList[j].NeedGold;
				WhaleList[i].DataList[j].WhaleValue = TempWhaleList[i].DataList[j].WhaleValue;
				WhaleList[i].DataList[j].BuyType = TempWhaleList[i].DataList[j].BuyType;
			}

			WhaleList[i].strWhaleName = TempWhaleList[i].strWhaleName;
			WhaleList[i].NeedLevel = TempWhaleList[i].NeedLevel;
			WhaleList[i].NeedInvite = TempWhaleList[i].NeedInvite;
		}

        // The bonus is i times 0.004, halved for even i above 0: i=3 gives 0.012, i=4 gives
        // 0.016/2 = 0.008, i=5 gives 0.020, and i=0 gives 0.
        for(int i = 0; i < LevelExpList.Length; i++)
        {
        	float	fper = 0.0f; 
        	fper = i*0.004f;
        	
        	if(i%2 == 0 && i != 0)
        	{
        		fper /= 2.0f;
        	}

        	LevelExpList[i].PercentBonus = fper; 
        }
	}



	/// <summary>
	/// Looks up scene objects by name; if one is missing, Find returns null and the GetComponent
	/// call throws. Every other method relies on MainRootScript being set here.
	/// </summary>
	void Awake()
	{
		GameObject MainObject = GameObject.Find("MainRoot");
		MainRootScript = MainObject.GetComponent<MainRoot>();

		GameObject GuiObject = GameObject.Find("StartRankGUI");
		UIStartRankScript = GuiObject.GetComponent<UIStartRank>();

		GuiObject = GameObject.Find("GiftFriendGUI");
		UIGiftFriendScript = GuiObject.GetComponent<UIGiftFriend>();

		GuiObject = GameObject.Find("ProudFriendGUI");
		UIProudFriendScript = GuiObject.GetComponent<UIProudFriend>();

		GuiObject = GameObject.Find("ResultGUI");
		UIResultScript = GuiObject.GetComponent<UIResult>();

		GuiObject = GameObject.Find("GameDataManager");
		ImageListScript = GuiObject.GetComponent<ProfileImageListScript>();
	}
	
	/// <summary>
	/// Calls Release on each score entry, then empties all lists and the score and friend
	/// dictionaries; dicHonorTableList keeps its entries.
	/// </summary>
	public void Release()
	{
		if(dicScoreTableList.Count > 0)
		{
			foreach(var uiUserTable in dicScoreTableList)
			{
				uiUserTable.Value.Release();
			}
		}

		AllRankScoreTableList.Clear();
		AllRankLastScoreTableList.Clear();
		FriendRankScoreTableList.Clear();
		HonorTableList.Clear();
		GroupRankScoreTableList.Clear();
		dicFriendTableList.Clear();
		dicScoreTableList.Clear();

		GroupRankLastWeekScoreTableList.Clear();
		FriendLastWeekScoreTableList.Clear();
	}
		
	/// <summary>
	/// Builds the lists by appending dictionary values, so it expects them empty, as after Release;
	/// ModifySortScore clears and refills them instead.
	/// </summary>
	public void SortScoreTable()
	{
		foreach(var uiUserTable in dicScoreTableList)
		{
			AllRankScoreTableList.Add(uiUserTable.Value);
		}

		AllRankScoreTableList.Sort(new UserScoreComparer());		
		
		// Ranks count from 1 in sorted order, so tied scores still get distinct numbers.
		int nCurrRankOrder = 1;
		int nCalcGroup = 0;
		foreach(stUserScoreTable UserScoreTable in AllRankScoreTableList)
		{
			UserScoreTable.CurrentTotalRankOrder = nCurrRankOrder;
			
			// The group holds the top 100 plus the local player, and a player inside the top 100
			// is added only once. Example: the local player at rank 250 gives ranks 1 to 100 plus
			// 250, 101 entries.
			if(UserScoreTable.userAccountID == MainRootScript.UniqueName)
			{
				GroupRankScoreTableList.Add(UserScoreTable);
				nCalcGroup++;
			}
			else if(nCurrRankOrder <= 100)
			{
				GroupRankScoreTableList.Add(UserScoreTable);
				nCalcGroup++;
			}
			
			nCurrRankOrder++;
		}

		foreach(var uiUserTable in dicFriendTableList)
		{
			FriendRankScoreTableList.Add(uiUserTable.Value);
		}
		
		FriendRankScoreTableList.Sort(new UserScoreComparer());
		
		nCurrRankOrder = 1;
		foreach(stUserScoreTable UserScoreTable in FriendRankScoreTableList)
		{
			UserScoreTable.CurrentFriendRankOrder = nCurrRankOrder;
			// Prev is set equal to Current so a later ModifySortScore can tell whether the local
			// player moved up.
			UserScoreTable.PrevFriendRankOrder = nCurrRankOrder;
			nCurrRankOrder++;
		}

		// Called only after the friend ranks have been assigned.
		UIGiftFriendScript.SetFriendList();
		UIProudFriendScript.SetFriendList();
		
		// Honor ranks follow HighScore rather than TotalScore.
		nCurrRankOrder = 1;

		foreach(var uiUserTable in dicHonorTableList)
		{
			HonorTableList.Add(uiUserTable.Value);
		}
		
		HonorTableList.Sort(new UserHighScoreComparer());
		
		foreach(stUserScoreTable UserScoreTable in HonorTableList)
		{
			UserScoreTable.CurrentHonorRankOrder = nCurrRankOrder;
			nCurrRankOrder++;
		}

		
	}

	/// <summary>
	/// Rebuilds all three lists and the group from scratch and re-ranks them; unlike
	/// SortScoreTable, it also tells UIResultScript whether the local player's friend rank improved
	/// and who is ranked just below.
	/// </summary>
	public void ModifySortScore()
	{
		AllRankScoreTableList.Clear();
		FriendRankScoreTableList.Clear();
		HonorTableList.Clear();

		foreach(var uiUserTable in dicScoreTableList)
		{
			AllRankScoreTableList.Add(uiUserTable.Value);
		}

		foreach(var uiUserTable in dicFriendTableList)
		{
			FriendRankScoreTableList.Add(uiUserTable.Value);
		}

		foreach(var uiUserTable in dicHonorTableList)
		{
			HonorTableList.Add(uiUserTable.Value);
		}
			
		FriendRankScoreTableList.Sort(new UserScoreComparer());
		AllRankScoreTableList.Sort(new UserScoreComparer());
		HonorTableList.Sort(new UserHighScoreComparer());
		
		GroupRankScoreTableList.Clear();
		
		int nCurrRankOrder = 1;
		int nCalcGroup = 0;
		bool bCalcGroup = false;
		foreach(stUserScoreTable UserScoreTable in AllRankScoreTableList)
		{
			UserScoreTable.CurrentTotalRankOrder = nCurrRankOrder;
			if(UserScoreTable.userAccountID == MainRootScript.UniqueName)
			{
				bCalcGroup = true;
			}
			
			// Ranks 1 to 100 each go into the group, and the check below breaks once the 100th is
			// added. With more than 100 entries the loop stops at rank 100, so later entries keep
			// their old CurrentTotalRankOrder and a local player beyond rank 100 is not added.
			if(nCurrRankOrder <= 100)
			{
				GroupRankScoreTableList.Add(UserScoreTable);
				nCalcGroup++;
			}
			else if(bCalcGroup)
			{
				GroupRankScoreTableList.Add(UserScoreTable);
				nCalcGroup++;
			}
				
			if(nCalcGroup > 99)
				break;
			
			nCurrRankOrder++;
		}

		nCurrRankOrder = 1;
		// 0 before the local player is seen, 1 right after, 2 once the next other entry is found.
		// With the order A, Me, B, DiffUserUniqueName becomes B; it is left unchanged when the
		// local player is last or absent.
		int nFindFriend = 0;
		foreach(stUserScoreTable UserScoreTable in FriendRankScoreTableList)
		{
			// Checked before the self test below, so the local player's own entry never sets
			// DiffUserUniqueName.
			if(nFindFriend == 1)
			{
				if(UserScoreTable.userAccountID != MainRootScript.UniqueName)
				{
					nFindFriend = 2;
					UIResultScript.DiffUserUniqueName = UserScoreTable.userAccountID;
				}
			}
			UserScoreTable.CurrentFriendRankOrder = nCurrRankOrder;
			// Every friend's proud flag is cleared on each rebuild.
			UserScoreTable.bProudFriend = false;
			nCurrRankOrder++;

			if(UserScoreTable.userAccountID == MainRootScript.UniqueName)
			{
				nFindFriend = 1;
			}
		}

		if(dicFriendTableList.ContainsKey(MainRootScript.UniqueName))
		{
			// A larger previous number means the player climbed: rank 5 to 3 sets bRankChange. It
			// is only ever set to true here, never back to false.
			if(dicFriendTableList[MainRootScript.UniqueName].PrevFriendRankOrder > dicFriendTableList[MainRootScript.UniqueName].CurrentFriendRankOrder)
			{
				UIResultScript.bRankChange = true;
			}

			// Storing the current rank makes the next call compare against this one.
			dicFriendTableList[MainRootScript.UniqueName].PrevFriendRankOrder = dicFriendTableList[MainRootScript.UniqueName].CurrentFriendRankOrder;
		}

		nCurrRankOrder = 1;
		foreach(stUserScoreTable UserScoreTable in HonorTableList)
		{
			UserScoreTable.CurrentHonorRankOrder = nCurrRankOrder;
			nCurrRankOrder++;
		}
	}

	/// <summary>
	/// Copies the URL and name from MainRoot onto the local entry in the score dictionary only;
	/// does nothing if there is no entry.
	/// </summary>
	public void SetMyInfo()
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable  UserScoreTable = dicScoreTableList[MainRootScript.UniqueName];
			
			UserScoreTable.userImageURL = MainRootScript.userURL;
													
			UserScoreTable.userName = MainRootScript.userName;
		}
	}

	public string GetMyNickname()
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable  UserScoreTable = dicScoreTableList[MainRootScript.UniqueName];	
			return UserScoreTable.userNickName;
		}

		// Fallback when the local player has no score entry.
		return "GuestUser";
	}

	/// <summary>
	/// Sets both name and nickname to MainRoot's userName, in the score and friend dictionaries,
	/// wherever the entry is present.
	/// </summary>
	public void SetMyNickname()
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable  UserScoreTable = dicScoreTableList[MainRootScript.UniqueName];
						
			UserScoreTable.userName = MainRootScript.userName;
			UserScoreTable.userNickName = MainRootScript.userName;
		}

		if(dicFriendTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable  UserScoreTable = dicFriendTableList[MainRootScript.UniqueName];
						
			UserScoreTable.userName = MainRootScript.userName;
			UserScoreTable.userNickName = MainRootScript.userName;
		}
	}

	/// <summary>
	/// Updates the local entry's image URL in both dictionaries and asks the attached row UI, if
	/// any, to reload its texture.
	/// </summary>
	public void SetMyImage(Texture2D UserImage)
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable  UserScoreTable = dicScoreTableList[MainRootScript.UniqueName];
			
			UserScoreTable.userImageURL = MainRootScript.userURL;
			if(UserScoreTable.UIUserRankScript != null)
				UserScoreTable.UIUserRankScript.SetTextureImage();
		}

		if(dicFriendTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable  UserScoreTable = dicFriendTableList[MainRootScript.UniqueName];
			UserScoreTable.userImageURL = MainRootScript.userURL;
			if(UserScoreTable.UIUserRankScript != null)
				UserScoreTable.UIUserRankScript.SetTextureImage();
		}
	}

	/// <summary>
	/// Looks only in the friend dictionary, then in the image cache by URL; returns null if either
	/// lookup misses.
	/// </summary>
	public Texture2D GetMyImage()
	{
		if(dicFriendTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable  UserScoreTable = dicFriendTableList[MainRootScript.UniqueName];	
			
			if(ImageListScript.dicUserImageTableList.ContainsKey(UserScoreTable.userImageURL))
			{
					return ImageListScript.dicUserImageTableList[UserScoreTable.userImageURL].ImageTexture;
			}					
		}
		
		return null;
	}

	/// <summary>
	/// Adds an empty UserImageTexture for each group URL not yet cached, so a repeated URL is
	/// registered once; a null URL makes ContainsKey throw.
	/// </summary>
	public void SetUserImage()
	{
		for(int i = 0; i < GroupRankScoreTableList.Count; i++)
		{
			if(!ImageListScript.dicUserImageTableList.ContainsKey(GroupRankScoreTableList[i].userImageURL))
				ImageListScript.dicUserImageTableList.Add(GroupRankScoreTableList[i].userImageURL, new UserImageTexture());
		}
	}

	/// <summary>
	/// Each record's id is the dictionary key. A known id gets its name, UserMDN, image URL and
	/// message flag refreshed and its nickname cleared; a new id gets a fresh entry with UserID 0;
	/// both are marked bFriend. Only dicScoreTableList changes, and an id repeated in the message
	/// just updates the entry added earlier.
	/// </summary>
	public void SetFriendScoreInfo(string message)
	{
		MSWResultParser mswPar = new MSWResultParser(message);
		MSWRecordSet mswRec = mswPar.RecordSet;
		
		while(mswRec.Read()) 
		{	
			string inviteID = mswRec.Fields["id"].ToString();

			if(dicScoreTableList.ContainsKey(inviteID))
			{
				stUserScoreTable UserScoreTable = dicScoreTableList[inviteID];
				UserScoreTable.userName = mswRec.Fields["name"].ToString();
				UserScoreTable.UserMDN = mswRec.Fields["mdn"].ToString();
				
				UserScoreTable.userNickName = string.Empty;
				UserScoreTable.userImageURL = mswRec.Fields["imageUrl"].ToString();
				
				UserScoreTable.userMessageYn = mswRec.Fields["messageYn"].ToString();
				
				UserScoreTable.bFriend = true;
			}
			else
			{
				stUserScoreTable UserScoreTable = new stUserScoreTable();
				
				UserScoreTable.UserID = 0;
				UserScoreTable.userName = mswRec.Fields["name"].ToString();
				UserScoreTable.UserMDN = mswRec.Fields["mdn"].ToString();
				UserScoreTable.userNickName = string.Empty;
				UserScoreTable.userAccountID = inviteID;
				
				UserScoreTable.userImageURL = mswRec.Fields["imageUrl"].ToString();
				
				UserScoreTable.userMessageYn = mswRec.Fields["messageYn"].ToString();
				
				UserScoreTable.bFriend = true;
				
				dicScoreTableList.Add(inviteID, UserScoreTable);
			}

		}
	}

	/// <summary>
	/// Resets totals at a weekly boundary of Thursday 00:00 on the local date, then ranks last
	/// week's scores.
	/// </summary>
	public void SetWeekScore()
	{
		DateTime DateToday = DateTime.Today;
		int nResetDay = (int)DayOfWeek.Thursday;

		// Counts days to the next Thursday strictly after today: on Monday (1), nDiff is 4 - 1 =
		// 3; on Thursday it is 0 and becomes 7. NextLastDay, 7 days earlier, is therefore the
		// latest Thursday on or before today, the start of this week.
		int nDiff = nResetDay - (int)DateToday.DayOfWeek;
		
		if(nDiff <= 0)
		{
			nDiff+=7;
		}
		
		
		DateTime LastDay = DateToday.AddDays(nDiff);
		DateTime NextLastDay = LastDay.AddDays(-7);
				
		foreach(var UserScoreTable in dicScoreTableList)
		{
			stUserScoreTable uiScoreTable = UserScoreTable.Value;

			// Entries whose LeftGameTime has 2 characters or fewer are left as they are; longer
			// ones must be a number that DateTime.FromBinary decodes, or Convert.ToInt64 throws.
			if(uiScoreTable.LeftGameTime.Length > 2)
			{
				Int64 DateVal = Convert.ToInt64(uiScoreTable.LeftGameTime);
				DateTime LeftDate = DateTime.FromBinary(DateVal);

				TimeSpan TimeSpanTemp;
				double dbSecondsTemp;
				
				TimeSpanTemp = LeftDate.Subtract(NextLastDay);
				dbSecondsTemp = TimeSpanTemp.TotalSeconds;
				
				// If the player last left before this week began and also before last week's
				// start, both scores drop to 0; otherwise the total becomes last week's score and
				// restarts at 0. Entries that left during this week keep their scores.
				if(dbSecondsTemp < 0)
				{
					DateTime LastLastDay = NextLastDay.AddDays(-7);
					TimeSpanTemp = LeftDate.Subtract(LastLastDay);
					dbSecondsTemp = TimeSpanTemp.TotalSeconds;

					if(dbSecondsTemp < 0)
					{
						//if this week has no playing,last week and total score is 0						
						uiScoreTable.LastWeekScore = 0;
						uiScoreTable.TotalScore = 0;
						// The local player is matched by UserID here, not by UniqueName, and
						// MainRoot's own TotalScore is reset to match.
						if(uiScoreTable.UserID == MainRootScript.UserID)
						{
							MainRootScript.TotalScore = 0;
						}						
					}
					else
					{	
						//current total score assign last week score
						uiScoreTable.LastWeekScore = uiScoreTable.TotalScore;
						uiScoreTable.TotalScore = 0;
						if(uiScoreTable.UserID == MainRootScript.UserID)
						{
							MainRootScript.TotalScore = 0;
						}
						
					}
				}
			}
		}
		
		
		// Built from every score entry: at load this runs before SortScoreTable fills AllRankScoreTableList.
		AllRankLastScoreTableList = new List<stUserScoreTable>(dicScoreTableList.Values);
	
		AllRankLastScoreTableList.Sort(new UserLastScoreComparer());		
		
		int nCurrRankOrder = 1;
		int nCalcGroup = 0;
		bool bCalcGroup = false;
		foreach(stUserScoreTable UserScoreTable in AllRankLastScoreTableList)
		{		
			// LastTotalRankOrder is written only for entries the loop reaches; as in
			// ModifySortScore, the loop stops once 100 entries are in the group, so ranks past 100
			// are not written.
			UserScoreTable.LastTotalRankOrder = nCurrRankOrder;
			if(UserScoreTable.userAccountID == MainRootScript.UniqueName)
			{
				bCalcGroup = true;
			}
			
			if(nCurrRankOrder <= 100)
			{
				GroupRankLastWeekScoreTableList.Add(UserScoreTable);
				nCalcGroup++;
				
			}
			else if(bCalcGroup)
			{
				GroupRankLastWeekScoreTableList.Add(UserScoreTable);
				nCalcGroup++;			
			}
				
			if(nCalcGroup > 99)
				break;
			
			nCurrRankOrder++;
			
		}
		
		//-------calcualte Friend Rank
		
		nCurrRankOrder = 1;
		// Walks the full last-week order, numbering only friends and the local player (matched by
		// UserID) from 1, and stops after the 100th, so the numbers follow last-week score among
		// friends.
		foreach(stUserScoreTable UserScoreTable in AllRankLastScoreTableList)
		{		
			if(UserScoreTable.bFriend || (UserScoreTable.UserID == MainRootScript.UserID))
			{
				UserScoreTable.LastFriendRankOrder = nCurrRankOrder;
				FriendLastWeekScoreTableList.Add(UserScoreTable);
				
				nCurrRankOrder++;
				if(nCurrRankOrder > 100)
					break;
			}
			
		}
		
	}

	/// <summary>
	/// Returns 0 when the local player has no score entry.
	/// </summary>
	public int GetLastWeekScore()
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable  UserScoreTable = dicScoreTableList[MainRootScript.UniqueName];	
							
			return UserScoreTable.LastWeekScore;
		}
		
		return 0;
	}
}
