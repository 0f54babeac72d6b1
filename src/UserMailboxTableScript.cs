/*
 * Keeps the mailbox entries, each holding a sender, gift amounts and read state, in a dictionary
 * keyed by long. GetAllTakeHeart deletes the collected entries on the server; after the request
 * finishes, the same kind of entries are dropped locally and the mailbox UI is rebuilt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UserMailboxTable {
	public 		MailboxAddHeart		UIMailboxHeartScript;
	
	public string 		UniqueName 		 = string.Empty;
	public string 		SendUniqueName 	 = string.Empty;
	public long	 		InviteCountID 	 = 0;
	
	public string 		LeftInviteTime	 = string.Empty;
	
	public int	  	    GiftCashType  	 = 0;
	public int		    GiftCaviar       = 0;
	public int		    GiftCash        = 0;
	public int		    GiftGold        = 0;
	public int		    GiftCoin        = 0;
	
	public int		    Invited 	= 0; //0 new, 1 read, 2 push
	
	public UserMailboxTable() {
	}

	public void Release() {
		UIMailboxHeartScript = null;
	}
}

public class UserHeartMessageTableScript : MonoBehaviour {
	private MainRoot		MainRootScript;
	private UIMailbox		UIMailboxScript;
	private UIConnect       UIConnectScript;
	
	public Dictionary<long, UserMailboxTable>	dicMailboxTableList	= new Dictionary<long, UserMailboxTable>();
	
	void Awake() {
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();

		UIMailboxScript = GameObject.Find("MailboxGUI").GetComponent<UIMailbox>();
		
		UIConnectScript = GameObject.Find("ConnectGUI").GetComponent<UIConnect>();
	}
	
	public void Release() {
		if (dicMailboxTableList.Count > 0) {
		    foreach(KeyValuePair<long, UserMailboxTable> item in dicMailboxTableList) {
				item.Value.Release();
			}
		}
		
		dicMailboxTableList.Clear();
	}
	
	/// <summary>
	/// Removes every entry whose GiftCaviar is zero or less, so one holding 3 stays while ones
	/// holding 0 or -1 go. Keys are collected first because removing from a dictionary during
	/// foreach throws.
	/// </summary>
	public void TreasureRelease() {
	    List<long> deleteList = new List<long>();
				
		if (dicMailboxTableList.Count > 0) {
		    foreach(KeyValuePair<long, UserMailboxTable> item in dicMailboxTableList) {
				if (item.Value.GiftCaviar <= 0) {
					deleteList.Add(item.Key);
					item.Value.Release();
				}
			}
		}
		
		for (int i=0; i<deleteList.Count; i++) {
			dicMailboxTableList.Remove(deleteList[i]);			
		}
	}
	
	public void GetAllTakeHeart() {
		// Single quotes in the user's name are doubled, and null becomes empty, before the name is
		// placed in the SQL text. The server deletes only rows with Invited of 1 or more, while
		// TreasureRelease drops local entries by GiftCaviar alone.
		string	removeQuery	 		= string.Format("DELETE FROM AP_InviteFriendTableInfo WHERE UniqueName='{0}' AND Invited>=1 AND GiftCaviar<=0", (MainRootScript.UniqueName ?? string.Empty).Replace("'", "''"));
		
		// The success page is shown before the request completes.
		UIConnectScript.UpdateConnectPage(UIConnect.ConnectFlag.MailboxAllAddHeartSuccess);
		StartCoroutine(SetAllSendMessageQuery(removeQuery));
	}
	
	// 1. MailBox All Add Heart	
	public IEnumerator SetAllSendMessageQuery(string strQuery) {		
		string RemoteScriptUrl = "http://www.game-server.example/xe/APGame/v10/selectupdatequerywrapper.php";
	
		WWWForm PostForm = new WWWForm();
        PostForm.AddField("mswtype", "singlequery");
        PostForm.AddField("mswdatabase", "gamedb2012");
        PostForm.AddField("mswstatement", strQuery);	
		PostForm.AddField("mswdata", "n.d.");
				
        WWW wwwRequest = new WWW(RemoteScriptUrl, PostForm);
  		yield return wwwRequest;
		
		// isDone is true once the request has finished, including when it failed, so the local
		// cleanup runs either way; isCalculating is cleared last.
		if (wwwRequest.isDone) {
			TreasureRelease();
			UIMailboxScript.SetHeartMessageRelease();
			UIMailboxScript.SetMailbox();
			UIConnectScript.isCalculating = false;
		}
	}
}
