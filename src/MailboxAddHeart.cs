/*
 * Drives one mailbox entry that shows a gift message and handles its claim button. Start finds the
 * shared managers by object name and builds the label text from UserTableInfo and the fields set
 * before Start. It then toggles sprites under ShellObject and applies the sender's profile texture
 * when one is loaded. Update keeps retrying that texture every frame. OnMailboxAddHeart plays the
 * button sound. It then either warns that caviar slots are full or forwards the claim to
 * UIMailbox.MailboxAddHeart. Release hands the mail row back through its own Release and drops the
 * reference.
 */
using UnityEngine;

public class MailboxAddHeart : MonoBehaviour 
{
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private UIMailbox UIMailboxScript;
	private UILabel heartMessageLabel;

	private GameDataManager DataManagerScript;
	private CaviarDataScript CaviarScript;
	private ProfileImageListScript ImageListScript;
	private UserScoreTableScript ScoreTableScript;
	private UITexture UserImageSprite;

	/// <summary>
	/// Must be assigned before Start, which reads it throughout.
	/// </summary>
	public UserMailboxTable UserTableInfo;
	public long InviteCountID = 0;											// 인벤테이블에 들어간 초대카운트 이다.
	public int MessagePos = 0;												// 말풍선의 위치
	public int GiftCashType = 0;											// 진주를 선물받았을때 진주의 타입
	public bool bTestHeart = false;											// 테스트하트인지 체크
	/// <summary>
	/// Start also sets this to true when Invited is 3 and GiftCaviar is positive.
	/// </summary>
	public bool bTreasure = false;											// 보물상자인지 체크
	
	// Use this for initialization
	void Start () 
	{
		// Every lookup is by GameObject name, so MainRoot, LinePangGUIManager, GameDataManager,
		// CaviarDataSettings and MailboxGUI must all exist when this entry starts.
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();

		GameObject DataManagerObject = GameObject.Find("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
		ImageListScript = DataManagerObject.GetComponent<ProfileImageListScript>();
		ScoreTableScript = DataManagerObject.GetComponent<UserScoreTableScript>();

		CaviarScript = GameObject.Find("CaviarDataSettings").GetComponent<CaviarDataScript>();

		UIMailboxScript = GameObject.Find("MailboxGUI").GetComponent<UIMailbox>();

		UILabel[] ChildLabel = GetComponentsInChildren<UILabel>();
		for(int i = 0; i < ChildLabel.Length; ++i)
		{
			if(ChildLabel[i].name == "heartMessageLabel")
			{
				heartMessageLabel = ChildLabel[i];
				// Message priority is: the test heart, then Invited 3 (gifts "from the operator"),
				// then GiftCashType above 0, then a scallop-gift message naming the sender.
				if(bTestHeart == true)		heartMessageLabel.text = "테스트 하트 받기";
				else if(UserTableInfo.Invited == 3)
				{
					string strTemp = string.Empty;
					// Only the first positive field counts, in the order GiftCaviar, GiftCash,
					// GiftGold, GiftCoin. For example, GiftCash 0 and GiftGold 500 shows the gold
					// text with 500; all zeros falls back to the one-scallop text. Only GiftCaviar
					// sets bTreasure, which changes both the sprites and what the click does.
					if(UserTableInfo.GiftCaviar > 0)
					{
						bTreasure = true;
						strTemp = string.Format("보물상자를 획득했어요");
					}
					else if(UserTableInfo.GiftCash > 0)	strTemp = string.Format("운영자로부터 {0}진주를 선물받았어요", UserTableInfo.GiftCash);
					else if(UserTableInfo.GiftGold > 0)	strTemp = string.Format("운영자로부터 {0}골드를 선물받았어요", UserTableInfo.GiftGold);
					else if(UserTableInfo.GiftCoin > 0)	strTemp = string.Format("운영자로부터 가리비 {0}개를 선물받았어요", UserTableInfo.GiftCoin);
					else strTemp = string.Format("운영자로부터 가리비 1개를 선물받았어요");
					heartMessageLabel.text = strTemp;
				}
				else if(GiftCashType > 0)
				{
					string strTemp = string.Empty;
					// Sender name lookup: a key found in the friend table gives userName, a key in
					// the score table gives userNickName, and otherwise the raw SendUniqueName is
					// shown.
					if(ScoreTableScript.dicFriendTableList.ContainsKey(UserTableInfo.SendUniqueName))
					{
						stUserScoreTable stScore = ScoreTableScript.dicScoreTableList[UserTableInfo.SendUniqueName];
						strTemp = stScore.userName;
					}
					else if(ScoreTableScript.dicScoreTableList.ContainsKey(UserTableInfo.SendUniqueName))
					{
						stUserScoreTable stScore = ScoreTableScript.dicScoreTableList[UserTableInfo.SendUniqueName];
						strTemp = stScore.userNickName;
					}
					else strTemp = UserTableInfo.SendUniqueName;

					string strMsg = string.Empty;
					// Odd types 1, 3 and 5 use the pearl necklace text and even types 2, 4 and 6
					// the black pearl one, each with the amount from GiftCash1 to GiftCash6. A
					// type above 6 leaves strMsg empty, so the label goes blank.
					if(GiftCashType == 1)		strMsg = string.Format("{0}님이 진주 목걸이를 선물하였습니다.({1}진주)", strTemp , DataManagerScript.GiftCash1);
					else if(GiftCashType == 2)	strMsg = string.Format("{0}님이 흑진주 목걸이를 선물하였습니다.({1}진주)", strTemp , DataManagerScript.GiftCash2); 
					else if(GiftCashType == 3)	strMsg = string.Format("{0}님이 진주 목걸이를 선물하였습니다.({1}진주)", strTemp , DataManagerScript.GiftCash3); 
					else if(GiftCashType == 4)	strMsg = string.Format("{0}님이 흑진주 목걸이를 선물하였습니다.({1}진주)", strTemp , DataManagerScript.GiftCash4); 
					else if(GiftCashType == 5)	strMsg = string.Format("{0}님이 진주 목걸이를 선물하였습니다.({1}진주)", strTemp , DataManagerScript.GiftCash5); 
					else if(GiftCashType == 6)	strMsg = string.Format("{0}님이 흑진주 목걸이를 선물하였습니다.({1}진주)", strTemp , DataManagerScript.GiftCash6);

					heartMessageLabel.text = strMsg;
				}
				else if(ScoreTableScript.dicFriendTableList.ContainsKey(UserTableInfo.SendUniqueName))
				{
					stUserScoreTable stScore = ScoreTableScript.dicScoreTableList[UserTableInfo.SendUniqueName];
					string strMsg = string.Format("{0}님이 선물한 가리비가 도착했어요.", stScore.userName);
					heartMessageLabel.text = strMsg;
				}
				else if(ScoreTableScript.dicScoreTableList.ContainsKey(UserTableInfo.SendUniqueName))
				{
					stUserScoreTable stScore = ScoreTableScript.dicScoreTableList[UserTableInfo.SendUniqueName];
					string strMsg = string.Format("{0}님이 선물한 가리비가 도착했어요.", stScore.userNickName);
					heartMessageLabel.text = strMsg;
				}
				else
				{
					string strMsg = string.Format("{0}님이 선물한 가리비가 도착했어요.", UserTableInfo.SendUniqueName);
					heartMessageLabel.text = strMsg;
				}
			}
		}

		// Invited 2 or 3 shows GiftBackSprite and hides ShellSprite and ShellBackSprite. bTreasure
		// overrides that, leaving only ShellBackSprite and TreasureSprite visible.
		for(int i = 0 ; i < transform.GetChildCount(); ++i)
		{
			Transform ChildTrans = transform.GetChild(i);
			if(ChildTrans.gameObject.name == "ShellObject")
			{
				UISprite[] Sprites = ChildTrans.gameObject.GetComponentsInChildren<UISprite>();
				for(int j = 0 ; j < Sprites.Length; j++)
				{
					if(Sprites[j].name == "ShellSprite")
					{
						if(UserTableInfo.Invited == 3 || UserTableInfo.Invited == 2)		Sprites[j].enabled = false;
						else		Sprites[j].enabled = true;
						
						if(bTreasure == true)										Sprites[j].enabled = false;
					}
					else if(Sprites[j].name == "ShellBackSprite")
					{
						if(UserTableInfo.Invited == 3 || UserTableInfo.Invited == 2)		Sprites[j].enabled = false;
						else		Sprites[j].enabled = true;
						
						if(bTreasure == true)										Sprites[j].enabled = true;
					}
					else if(Sprites[j].name == "GiftBackSprite")
					{
						if(UserTableInfo.Invited == 3 || UserTableInfo.Invited == 2)		Sprites[j].enabled = true;
						else		Sprites[j].enabled = false;
						
						if(bTreasure == true)										Sprites[j].enabled = false;
					}
					else if(Sprites[j].name == "TreasureSprite")
					{
						if(bTreasure == true)		Sprites[j].enabled = true;
						else						Sprites[j].enabled = false;
					}
				}
			}
		}

		UITexture[] ChildTexture = GetComponentsInChildren<UITexture>();
		for(int i = 0; i < ChildTexture.Length; ++i)
		{
			if(ChildTexture[i].name == "UserImageSprite")
			{
				UserImageSprite = ChildTexture[i];
				// The texture is replaced only when the URL is longer than 10 characters and its
				// image has finished loading; otherwise the UITexture keeps what it had.
				if(ScoreTableScript.dicScoreTableList.ContainsKey(UserTableInfo.SendUniqueName))
				{
					stUserScoreTable stScore = ScoreTableScript.dicScoreTableList[UserTableInfo.SendUniqueName];
					if(stScore.userImageURL.Length > 10 && ImageListScript.dicUserImageTableList.ContainsKey(stScore.userImageURL) && ImageListScript.dicUserImageTableList[stScore.userImageURL].ImageTexture != null)
					{
						UserImageSprite.mainTexture = ImageListScript.dicUserImageTableList[stScore.userImageURL].ImageTexture;
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// 업데이트로 지속체크 해준다
		if(ScoreTableScript.dicScoreTableList.ContainsKey(UserTableInfo.SendUniqueName))
		{
			// Repeats the Start lookup so that a profile image that loads after Start still
			// appears; this depends on Start having found UserImageSprite.
			stUserScoreTable stScore = ScoreTableScript.dicScoreTableList[UserTableInfo.SendUniqueName];
			if(stScore.userImageURL.Length > 10 && ImageListScript.dicUserImageTableList.ContainsKey(stScore.userImageURL) && ImageListScript.dicUserImageTableList[stScore.userImageURL].ImageTexture != null)
			{
				UserImageSprite.mainTexture = ImageListScript.dicUserImageTableList[stScore.userImageURL].ImageTexture;
			}
		}
	}

	public void Release()
	{
		// Hands the mail row back through its own Release, then drops this entry's reference to
		// it.
		UserTableInfo.Release();
		UserTableInfo = null;
	}

	public void OnMailboxAddHeart()
	{
		GameObject go = GameObject.Find("GUISound");
		GUISound SoundScript = go.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		// 보물상자를 받는데 4개가 차있으면 팝업을 표시해준다.
		if(bTreasure == true &&  CaviarScript.CaviarInformationList.Count >= MainRootScript.CurrentSlotCount)
		{
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "캐비어 슬롯이 부족합니다.\n슬롯을 비우거나 확장해주세요.");
		}
		else		UIMailboxScript.MailboxAddHeart(MessagePos, UserTableInfo.InviteCountID, GiftCashType, UserTableInfo.Invited);
	}
}
