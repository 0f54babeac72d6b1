/*
 * Holds friend records for a friend list. UserFriendTable carries one friend's ids, name, image
 * link, invitation flags and channel, plus a UI reference that Release drops.
 * UserFriendTableScript keeps them in a dictionary keyed by string and releases each entry before
 * clearing it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class UserFriendTable {
	public UIUserFriend UIUserFriendScript; 		// 뭔가 수정해야 할 일이 있으면 UIUserFriend 손대라
	
	/// <summary>
	/// Explicit values keep each channel's number fixed if members are reordered.
	/// </summary>
	public enum ChannelType
	{
		None				= 0,
		Fenreto			= 1,
		Contact				= 2,
		Facebook			= 3,
	}
	
	public string		UserID	 			= null;
	public string		UserAccountID		= null;
	public string		userName 			= null;
	public string		UserImageUrl 		= null;
	
	public bool			bInvitation			= false;
	public bool			bInvited			= false;
	
	public ChannelType enType				= ChannelType.None;
	
	public UserFriendTable() {
	}
		
	public void Release() {
		UIUserFriendScript = null;
	}
}

public class UserFriendTableScript : MonoBehaviour {
	private MainRoot			MainRootScript;
	private UIAddFriend			UIAddFriendScript;	
	private ProfileImageListScript ImageListScript;	
	public string				inviteFriendID		= string.Empty;	
	public string				inviteFriendMdn		= string.Empty;	
	public Dictionary<string, UserFriendTable>	dicInviteFriendTableList	= new Dictionary<string, UserFriendTable>();
		
	void Awake() {
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		
		UIAddFriendScript = GameObject.Find("AddFriendGUI").GetComponent<UIAddFriend>();
        
		ImageListScript = GameObject.Find("GameDataManager").GetComponent<ProfileImageListScript>();
	}
	
	public void Release() {
		// The count check only skips an empty loop, and Clear runs either way. Entries are
		// released first so none keeps its UI reference.
		if (dicInviteFriendTableList.Count > 0) {
		    foreach(KeyValuePair<string, UserFriendTable> item in dicInviteFriendTableList) {
				item.Value.Release();
			}
		}
		
		dicInviteFriendTableList.Clear();
	}
	
	public void SetUserImage() {		
	}
	
	public void SetFriendState(string message) {
	}
}
