/*
 * Serializable per-user record of scores, level, current and previous rank positions, friend flags
 * and profile strings, with a UI reference that Release drops. Numbers start at zero, both names
 * at GuestPlayer and the other strings empty.
 */
using UnityEngine;
using System;

[System.Serializable]
public class stUserScoreTable
{
	public UIUserRank UIUserRankScript;
	
	public int UserID = 0;
	public int HighScore = 0;
	public int TotalScore = 0;
	public int LastWeekScore = 0;
	public int userExp = 0;
	public int userLevel = 0;

	public int CurrentTotalRankOrder = 0;
	public int CurrentFriendRankOrder = 0;
	public int CurrentHonorRankOrder = 0;
	
	public int PrevFriendRankOrder = 0;
	public int LastTotalRankOrder = 0;
	public int LastFriendRankOrder = 0;
	
	public bool bFriend = false;
	public bool bProudFriend = false;
	public bool Invited = false;
	
	public long AutoID = 0;
	
	public string userName  			= "GuestPlayer";		// Extra Load
	public string userNickName  	    = "GuestPlayer";		// Basic Load
	public string userAccountID   		= string.Empty;			// Extra Load
	public string userImageURL   	    = string.Empty; 		// Extra Load
	public string userMessageYn   		= string.Empty; 		// Extra Load
	public string LeftInviteTime   		= string.Empty; 		// Extra Load
	public string UserMDN   			= string.Empty; 		// Extra Load
	public string FacebookId   			= string.Empty; 		// Extra Load
	public string LeftGameTime			= string.Empty; 		// Extra Load
	public string LeftGameDateTime		= string.Empty; 		// Extra Load

	/// <summary>
	/// Drops only the UI reference; the score data stays readable after release.
	/// </summary>
	public void Release() {
		UIUserRankScript = null;
		
	}
}
