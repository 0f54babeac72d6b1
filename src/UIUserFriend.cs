/*
 * Drives one row of a friend list. Start finds the managers and the row's child label, texture and
 * sprites by name. It then writes the friend's name into the invite message, applies any cached
 * profile texture, and gives the invite button an off look with no collider when the friend has no
 * invitation or is already invited. Update keeps applying the cached texture, so an image that
 * loads later still appears. Clicking invite stores the friend's ID on UserFriendTableScript and
 * opens a yes/no invite message through GameGUIManager. UserFriendInfo must be assigned before
 * Start, since Start reads it.
 */
using UnityEngine;

public class UIUserFriend : MonoBehaviour
{
	private MainRoot				MainRootScript;
	private UserFriendTableScript	FriendTableScript;
	private ProfileImageListScript	ImageListScript;
	
	private GameGUIManager			GUIManagerScript;
	
	// 유저 정보	
	public UserFriendTable			UserFriendInfo;
	public int						nUserPos;
	
	// User Message
	private UILabel					InviteMessageLabel;
	
	// User Image Object
	private UITexture				UserImageSprite;
	
	// Invite
	private UISprite				FriendInviteBackSprite;
	private UISprite				FriendInviteTextSprite;
	
	// Use this for initialization
	void Start ()
	{
		GameObject MainRootObject = GameObject.Find( "MainRoot" );
        MainRootScript = MainRootObject.GetComponent<MainRoot> ();
		
		GameObject GUIManager = GameObject.Find ("LinePangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager> ();
		
		GameObject DataManager = GameObject.Find ("GameDataManager");
		FriendTableScript = DataManager.GetComponent<UserFriendTableScript> ();
		ImageListScript = DataManager.GetComponent<ProfileImageListScript> ();
		
	    UILabel[] UILabels = this.GetComponentsInChildren<UILabel> ();
		for (int i=0, End=UILabels.Length; i<End; ++i) {
			// Only the child named InviteFriendMessageLabel gets text; any other labels are left
			// as they are.
			if (UILabels[i].name == "InviteFriendMessageLabel") {
				InviteMessageLabel = UILabels[i];
				string InviteMessage = string.Format ("{0}님을 초대해 주세요", UserFriendInfo.userName);
				InviteMessageLabel.text = InviteMessage;
			}
		}
		
	    UITexture[] UITextures = this.GetComponentsInChildren<UITexture> ();
		for (int i=0, End=UITextures.Length; i<End; ++i) {
	        if (UITextures[i].name == "UserImageSprite") {
	        	UserImageSprite = UITextures[i];
	        }
		}
		// A URL of 10 characters or fewer counts as no image. The texture is applied only when the
		// list has an entry for that URL and its texture is loaded.
		if (UserFriendInfo.UserImageUrl.Length > 10 && ImageListScript.dicUserImageTableList.ContainsKey (UserFriendInfo.UserImageUrl) &&
            ImageListScript.dicUserImageTableList[UserFriendInfo.UserImageUrl].ImageTexture != null) {
	        UserImageSprite.mainTexture = ImageListScript.dicUserImageTableList[UserFriendInfo.UserImageUrl].ImageTexture;
		}
		
	    UISprite[] UISprites = this.GetComponentsInChildren<UISprite> ();
        for (int i=0, End=UISprites.Length; i<End; ++i) {
        	if (UISprites[i].name == "FriendInviteBackSprite") {
				FriendInviteBackSprite = UISprites[i];
				// No invitation and already invited get the same off look. The collider is
				// disabled so the button takes no clicks.
				if (UserFriendInfo.bInvitation == false) {
					FriendInviteBackSprite.spriteName = "add_off";
		            FriendInviteBackSprite.MakePixelPerfect ();
					FriendInviteBackSprite.collider.enabled = false;
				} else if (UserFriendInfo.bInvited == true) {
					FriendInviteBackSprite.spriteName = "add_off";
		            FriendInviteBackSprite.MakePixelPerfect ();
					FriendInviteBackSprite.collider.enabled = false;
				}
	        } else if (UISprites[i].name == "FriendInviteTextSprite") {
				FriendInviteTextSprite = UISprites[i];
				if (UserFriendInfo.bInvitation == false) {
					FriendInviteTextSprite.enabled = false;
				} else if (UserFriendInfo.bInvited == true) {
					FriendInviteTextSprite.enabled = false;
				}
	        }
        }

	    UIButtonMessage[] UIButtonMessages = this.GetComponentsInChildren<UIButtonMessage> ();
        for (int i=0, End=UIButtonMessages.Length; i<End; ++i) {
			// Points every UIButtonMessage in the row at this object, so their messages reach this
			// component.
			UIButtonMessages[i].target = this.transform.gameObject;
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Repeats the Start check every frame, so a texture that finishes loading after Start is
		// shown once it is ready.
		if (UserFriendInfo.UserImageUrl.Length > 10 && ImageListScript.dicUserImageTableList.ContainsKey (UserFriendInfo.UserImageUrl) &&
            ImageListScript.dicUserImageTableList[UserFriendInfo.UserImageUrl].ImageTexture != null) {
	        UserImageSprite.mainTexture = ImageListScript.dicUserImageTableList[UserFriendInfo.UserImageUrl].ImageTexture;
		}
	}
	
	public void DisableInvite ()
	{
		// Gives the button the same off look Start uses. It changes no flags on UserFriendInfo.
		FriendInviteBackSprite.spriteName = "add_off";
        FriendInviteBackSprite.MakePixelPerfect ();
		FriendInviteBackSprite.collider.enabled = false;
		FriendInviteTextSprite.enabled = false;
	}
	
	public void Release ()
	{
		// Releases the friend record before dropping the reference to it.
		UserFriendInfo.Release ();
		UserFriendInfo = null;	
		UserImageSprite = null;
	}
	
	public void OnFriendInviteClick ()
	{
		// Repeats the conditions Start uses, so a click on an uninvitable row does nothing and
		// plays no sound.
		if (UserFriendInfo.bInvitation == false || UserFriendInfo.bInvited == true) {
			return;
		}
		
		GameObject AudioObject = GameObject.Find( "GUISound" );
        GUISound GUISoundScript = AudioObject.GetComponent<GUISound> ();
		GUISoundScript.UIButtonSound ();
		
		// The ID is kept on the shared table script; the popup itself receives only the message
		// text.
		FriendTableScript.inviteFriendID = UserFriendInfo.UserID;
		
		string tempMessage = string.Format ("{0}님을 초대하면 가리비를 드려요. 메세지를 보내실래요?", UserFriendInfo.userName);
		GUIManagerScript.OpenMessagePopup (UIMessagePopup.PopupType.FRIEND_INVITE, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, tempMessage);
	}

}
