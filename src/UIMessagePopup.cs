/*
 * Drives one reusable NGUI message popup and two variants of it, an invite popup and a pearl
 * popup, for the game's menus. SetMessagePopupPage has to run first: it finds the popup parts by
 * name and hides every button. SetMessage then stores the popup type and style, shows the matching
 * buttons, fills the label and scales the popup in. Press and release handlers shrink a button and
 * bounce it back. Click handlers turn off input, act on the stored type by calling other screen
 * scripts, and scale the popup to zero. When that tween finishes it calls OnDestroyMessagePopup by
 * name, which hands over to the GUI manager.
 */
using UnityEngine;
using System;

/// <summary>
/// The tweens name this component's GameObject as eventReceiver, so their finish callbacks arrive
/// here.
/// </summary>
public class UIMessagePopup : MonoBehaviour {
	
	/// <summary>
	/// Decides both how SetMessage fills the popup and what the Ok, Yes and No clicks do. NONE,
	/// ITEMSELECT_PURCHASE, DAYFREE_PURCHASE, WEEKFREE_PURCHASE and LEADGAME have no case in
	/// SetMessage, so they store type and style but start no scale-in tween.
	/// </summary>
	public enum PopupType
	{
		NONE,
		MOVE_GOLDSHOP,
		MOVE_STARTCOINSHOP,
		MOVE_CASHSHOP,
		GOLD_PURCHASE,
		STARTCOIN_PURCHASE,
		ITEMSELECT_PURCHASE,
		PURCHASE_SUCCESS,
		NOTUSEINFO_MESSAGE,
		FRIEND_INVITE,
		FRIEND_INVITE_SUCCESS,
		FRIEND_INVITE_FAILED,
		MOVE_SENDHEART,
		MOVE_SENDHEART_SUCCESS,
		MOVE_SENDHEART_FAILED,
		MOVE_SENDPROUDLEVEL,
		MOVE_SENDPROUD,
		MOVE_SENDPROUDMEDAL,
		MOVE_GETHEART,
		FACEBOOK_LINK,
		UPGRADE_PURCHASE,
		UPGRADE_PURCHASE_SUCCESS,
		WHALE_PURCHASE,
		WHALE_PURCHASE_SUCCESS,
		DAYFREE_PURCHASE,
		WEEKFREE_PURCHASE,
		REWARD_DRAW,
		TODAY_MISSION,
		GAME_REVIEW,
		COUPON_INPUT,
		DEFAULT_MESSAGE,
		DIFGAMEVERSION,
		BLOCKUSER,
		INSPECT,
		BOOSTER,
		LEADGAME,
		UPGRADE_CAVIAR,
		SELL_CAVIAR,
		PURCHASE_INVENSLOT,
		PURCHASE_CAVIARSLOT,
		EXIT_GAME,
	}
	
	/// <summary>
	/// Decides which buttons SetMessage shows: OK alone, Yes and No, none at all for POPUP_MISSION,
	/// or Yes and No plus the coupon input field.
	/// </summary>
	public enum PopupStyle
	{
		POPUP_MISSION,
		POPUP_YESNO,
		POPUP_OK,
		POPUP_COUPON
	}
	
	/// <summary>
	/// Scene scripts cached once in Start; the click handlers call into them to open shops, buy
	/// items and open query popups.
	/// </summary>
	MainRoot MainRootScript;
	GameGUIManager GUIManagerScript;
	GameDataManager DataManagerScript;
	UserFriendTableScript FriendTableScript;
	UserScoreTableScript ScoreTableScript;
	UIStartRank UIStartRankScript;
	UIShellBuy UIShellBuyScript;
	UIPearlBuy UIPearlBuyScript;
	UIGoldBuy UIGoldBuyScript;
	UIUpgrade UIUpgradeScript;
	UIWhale UIWhaleScript;
	UIMedal UIMedalScript;
	UIItemSelect UIItemSelectScript;
	UIInven UIInvenScript;
	
	/// <summary>
	/// Popup parts found by name in SetMessagePopupPage and set to null in DestroyMessagePopupPage,
	/// so they are only usable between those two calls.
	/// </summary>
	GameObject MessagePopupObject;
	GameObject MessagePopNoObject;
	GameObject MessagePopYesObject;
	GameObject MessagePopOkObject;
	/// <summary>
	/// Disabled at the start of every click handler and turned back on only in the cases that keep
	/// the popup open or hand the decision to a purchase call.
	/// </summary>
	GameObject MessagePopCollider;
	
	/// <summary>
	/// Second popup, used only by MOVE_SENDHEART, with its own Yes and No buttons and label.
	/// </summary>
	GameObject InviteMessagePopupObject;
	GameObject InviteMessagePopNoObject;
	GameObject InviteMessagePopYesObject;
	
	/// <summary>
	/// Third popup, used only by MOVE_STARTCOINSHOP; its Yes button opens the shell shop.
	/// </summary>
	GameObject PearlMessagePopupObject;
	GameObject PearlMessagePopNoObject;
	GameObject PearlMessagePopYesObject;
	
	/// <summary>
	/// Coupon entry object; Update reads its UIInput text and spreads it over the object's child
	/// labels.
	/// </summary>
	GameObject MessagePopupInput;
	
	GameObject MessagePopupPriceObject;
	UILabel MessagePopupLabel;
	UILabel InviteMessageLabel;
	UILabel MessagePopInputLabel;
	/// <summary>
	/// Assigned only when a COUPON_INPUT popup opens; Update reads it only while bInput is true.
	/// </summary>
	UIInput MessageInput;
	
	UISprite MessagePopPriceSprite;
	UILabel MessagePopPriceLabel;
	
	/// <summary>
	/// Last type and style passed to SetMessage. The click handlers branch on enPopupType, so a new
	/// SetMessage call changes what a pending click will do.
	/// </summary>
	PopupType enPopupType = PopupType.MOVE_GOLDSHOP;
	PopupStyle enPopupStyle = PopupStyle.POPUP_YESNO;
	
	/// <summary>
	/// Set only when a COUPON_INPUT popup opens and cleared by DestroyMessagePopupPage, which stops
	/// Update from touching the input objects after they are released.
	/// </summary>
	bool bInput = false;
	
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so each named object here
	/// must exist and be active when Start runs, or the GetComponent call throws.
	/// </summary>
	void Start () {
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		
		GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
		
		GameObject DataManagerObject = GameObject.Find("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
		FriendTableScript = DataManagerObject.GetComponent<UserFriendTableScript>();
		ScoreTableScript = DataManagerObject.GetComponent<UserScoreTableScript>();
		
		UIStartRankScript = GameObject.Find("StartRankGUI").GetComponent<UIStartRank>();
		
		UIShellBuyScript = GameObject.Find("ShellBuyGUI").GetComponent<UIShellBuy>();
		
		UIPearlBuyScript = GameObject.Find("PearlBuyGUI").GetComponent<UIPearlBuy>();
		
		UIGoldBuyScript = GameObject.Find("GoldBuyGUI").GetComponent<UIGoldBuy>();
		
		UIUpgradeScript = GameObject.Find("UpgradeGUI").GetComponent<UIUpgrade>();
		
		UIWhaleScript = GameObject.Find("WhaleGUI").GetComponent<UIWhale>();
		
		UIMedalScript = GameObject.Find("MedalGUI").GetComponent<UIMedal>();
		
		UIItemSelectScript = GameObject.Find("ItemSelectGUI").GetComponent<UIItemSelect>();
		
		UIInvenScript = GameObject.Find("InvenGUI").GetComponent<UIInven>();
	}
	
	/// <summary>
	/// While the coupon popup is open, splits the typed code each frame into up to three groups of
	/// four characters, one group per label.
	/// </summary>
	void Update () {
		if(bInput){
			// Each group takes four characters when the text runs past the group's end, and the
			// remainder otherwise. For example, 6 characters give "abcd", "ef" and an empty third
			// label. Twelve or more fill all three labels, and characters after the twelfth are
			// not shown.
			int iCntSeq = 4;
			string couponInput = MessageInput.text;
			// Needs at least three UILabel children; the first three returned are filled in that
			// order.
			UILabel[] labels = MessagePopupInput.GetComponentsInChildren<UILabel>();
			// All three labels are cleared first, so a label left past the end of a shorter text
			// shows blank instead of older characters.
			for(int i = 0; i < 3; i++){
				labels[i].text = string.Empty;
			}
			
			if(couponInput.Length > 0){
				labels[0].text = couponInput.Substring(0, (couponInput.Length % iCntSeq == 0 || couponInput.Length > iCntSeq ? iCntSeq : couponInput.Length % iCntSeq));
			}
			if(couponInput.Length > iCntSeq){
				labels[1].text = couponInput.Substring(iCntSeq, (couponInput.Length % iCntSeq == 0 || couponInput.Length > (iCntSeq + iCntSeq) ? iCntSeq : couponInput.Length % iCntSeq));
			}
			if(couponInput.Length > (iCntSeq + iCntSeq)){
				labels[2].text = couponInput.Substring((iCntSeq + iCntSeq), (couponInput.Length % iCntSeq == 0 || couponInput.Length > (iCntSeq + iCntSeq + iCntSeq) ? iCntSeq : couponInput.Length % iCntSeq));
			}
		}
	}
	
	// InviteMessagePopup
	public void OnMessageInviteNoPress ()
	{
		// Shrinks the button to 0.6 by 0.8 over 0.15 seconds as press feedback; the matching
		// Release handler bounces it back to full size over 0.3 seconds.
		TweenScale ResultTween = TweenScale.Begin(InviteMessagePopNoObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
	}
	
	public void OnMessageInviteNoRelease ()
	{
		TweenScale ResultTween = TweenScale.Begin(InviteMessagePopNoObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		ResultTween.method = UITweener.Method.BounceIn;
	}
	
	public void OnMessageInviteNoClick ()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		// The blocker and both buttons are turned off first, so no further click fires while the
		// popup shrinks away.
		MessagePopCollider.collider.enabled = false;
		
		InviteMessagePopNoObject.collider.enabled = false;
		InviteMessagePopYesObject.collider.enabled = false;
		
		// Scaling to zero hides the popup. When the tween ends it calls OnDestroyMessagePopup on
		// this object by method name, so renaming that method breaks every close.
		TweenScale ResultTween = TweenScale.Begin(InviteMessagePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
		ResultTween.eventReceiver = transform.gameObject;
		ResultTween.callWhenFinished = "OnDestroyMessagePopup";
	}
	
	public void OnMessageInviteYesPress ()
	{
		TweenScale ResultTween = TweenScale.Begin(InviteMessagePopYesObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
	}
	
	public void OnMessageInviteYesRelease ()
	{
		TweenScale ResultTween = TweenScale.Begin(InviteMessagePopYesObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		ResultTween.method = UITweener.Method.BounceIn;
	}
	
	public void OnMessageInviteYesClick ()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		MessagePopCollider.collider.enabled = false;
		
		InviteMessagePopNoObject.collider.enabled = false;
		InviteMessagePopYesObject.collider.enabled = false;
		
		string strConnectFlag = "";
		// Only MOVE_SENDHEART does anything here: it opens the query popup that sends the friend
		// message. Any other type just closes the popup.
		switch(enPopupType){
		case PopupType.MOVE_SENDHEART :
			strConnectFlag = "가리비를 선물했어요";
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.SendFriendMessage);
			break;
		}
		
		TweenScale ResultTween = TweenScale.Begin(InviteMessagePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
		ResultTween.eventReceiver = transform.gameObject;
		ResultTween.callWhenFinished = "OnDestroyMessagePopup";
	}
	
	// PearlMessagePopup
	public void OnMessagePearlNoPress ()
	{
		TweenScale ResultTween = TweenScale.Begin(PearlMessagePopNoObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
	}
	
	public void OnMessagePearlNoRelease ()
	{
		TweenScale ResultTween = TweenScale.Begin(PearlMessagePopNoObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		ResultTween.method = UITweener.Method.BounceIn;
	}
	
	/// <summary>
	/// Closes the pearl popup without further action, with the same collider shutdown and closing
	/// tween as the other No handlers.
	/// </summary>
	public void OnMessagePearlNoClick ()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		MessagePopCollider.collider.enabled = false;
		
		PearlMessagePopNoObject.collider.enabled = false;
		PearlMessagePopYesObject.collider.enabled = false;
		
		TweenScale ResultTween = TweenScale.Begin(PearlMessagePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
		ResultTween.eventReceiver = transform.gameObject;
		ResultTween.callWhenFinished = "OnDestroyMessagePopup";
	}
	
	public void OnMessagePearlYesPress ()
	{
		TweenScale ResultTween = TweenScale.Begin(PearlMessagePopYesObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
	}
	
	public void OnMessagePearlYesRelease ()
	{
		TweenScale ResultTween = TweenScale.Begin(PearlMessagePopYesObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		ResultTween.method = UITweener.Method.BounceIn;
	}
	
	public void OnMessagePearlYesClick ()
	{
		MessagePopCollider.collider.enabled = false;
		
		PearlMessagePopNoObject.collider.enabled = false;
		PearlMessagePopYesObject.collider.enabled = false;
		
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		// Switches the menu to the shell shop and resets the start rank screen's start sprite and
		// start flag before the pearl popup closes.
		UIStartRankScript.SetMenuLabelSprite("buy_shell_text");
		GUIManagerScript.OpenShellBuyPopup();
		UIStartRankScript.SetStartSpriteEnable(false);
		UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		
		TweenScale ResultTween = TweenScale.Begin(PearlMessagePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
		ResultTween.eventReceiver = transform.gameObject;
		ResultTween.callWhenFinished = "OnDestroyMessagePopup";
	}
	
	// MessagePopup
	public void OnMessageOkPress ()
	{
		TweenScale ResultTween = TweenScale.Begin(MessagePopOkObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
	}
	
	public void OnMessageOkRelease ()
	{
		TweenScale ResultTween = TweenScale.Begin(MessagePopOkObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		ResultTween.method = UITweener.Method.BounceIn;
	}
	
	/// <summary>
	/// Each OK click closes the main popup after the type-specific step below.
	/// </summary>
	public void OnMessageOkClick ()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		MessagePopCollider.collider.enabled = false;
		// A sent heart starts the gift points and purchase successes set the gift flag. The
		// version, block and inspection messages ask the Android activity to exit.
		switch(enPopupType){
		case PopupType.MOVE_SENDHEART_SUCCESS :
			UIStartRankScript.StartGiftPoint();
			break;
		case PopupType.UPGRADE_PURCHASE_SUCCESS :
		case PopupType.WHALE_PURCHASE_SUCCESS :
		case PopupType.PURCHASE_SUCCESS :
			UIStartRankScript.bOnGift = true;
			break;
		case PopupType.FRIEND_INVITE_SUCCESS :
		case PopupType.FRIEND_INVITE_FAILED :
		case PopupType.DEFAULT_MESSAGE :
			break;
		case PopupType.DIFGAMEVERSION :
		case PopupType.BLOCKUSER :
			// Opens the store page, then calls SetExitGame on UnityPlayer.currentActivity. This
			// goes through the Android Java bridge, so this path expects an Android build.
			Application.OpenURL("https://store.example/apps/details?id=com.example.game");
			AndroidJavaClass nativefuction = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = nativefuction.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("SetExitGame");
			break;
		// Inspection skips the store page and only asks the activity to exit.
		case PopupType.INSPECT :
			AndroidJavaClass nativefuction_INSPECT = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity_INSPECT = nativefuction_INSPECT.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity_INSPECT.Call("SetExitGame");		
			break;
		}
		
		TweenScale ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
		ResultTween.eventReceiver = transform.gameObject;
		ResultTween.callWhenFinished = "OnDestroyMessagePopup";
	}
	
	public void OnMessageNoPress ()
	{
		TweenScale ResultTween = TweenScale.Begin(MessagePopNoObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
	}
	
	public void OnMessageNoRelease ()
	{
		TweenScale ResultTween = TweenScale.Begin(MessagePopNoObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		ResultTween.method = UITweener.Method.BounceIn;
	}
	
	public void OnMessageNoClick ()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		MessagePopCollider.collider.enabled = false;
		
		MessagePopNoObject.collider.enabled = false;
		MessagePopYesObject.collider.enabled = false;
		
		// A locked slot that was not bought is no longer the one the inventory equips into.
		if(enPopupType == PopupType.PURCHASE_CAVIARSLOT){
			UIInvenScript.ItemSelectSlotID = -1;
		}
		
		TweenScale ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
		ResultTween.eventReceiver = transform.gameObject;
		ResultTween.callWhenFinished = "OnDestroyMessagePopup";	
	}
	
	public void OnMessageYesPress ()
	{
		TweenScale ResultTween = TweenScale.Begin(MessagePopYesObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f));
		ResultTween.method = UITweener.Method.EaseOut;
	}
	
	public void OnMessageYesRelease ()
	{
		TweenScale ResultTween = TweenScale.Begin(MessagePopYesObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
		ResultTween.method = UITweener.Method.BounceIn;
	}
	
	/// <summary>
	/// Unlike OK and No, this handler can leave the popup open or reopen it with a new message,
	/// depending on the stored type.
	/// </summary>
	public void OnMessageYesClick ()
	{
		MessagePopCollider.collider.enabled = false;
		
		MessagePopNoObject.collider.enabled = false;
		MessagePopYesObject.collider.enabled = false;
		
		// IsMove decides whether the closing tween runs at the end. Cases that keep the popup on
		// screen, or reopen it through OpenMessagePopup, set it to false.
		bool IsMove = true;
		switch(enPopupType){
		case PopupType.MOVE_GOLDSHOP :
			GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
			// The gold shop opens only while MainGameEventReason is None; otherwise the popup just
			// closes.
			if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.None){
				GUIManagerScript.OpenBuyGoldPopup();
				UIStartRankScript.SetStartSpriteEnable(false);
				UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
			}
			
			break;
		case PopupType.MOVE_STARTCOINSHOP :
			GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
			if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.None){
				GUIManagerScript.OpenShellBuyPopup();
				UIStartRankScript.SetStartSpriteEnable(false);
				UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
			}
			break;
		case PopupType.MOVE_CASHSHOP :
			GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
			// The cash shop case has no event check and always opens the pearl popup.
			GUIManagerScript.OpenUIPearlPopup();
			UIStartRankScript.SetStartSpriteEnable(false);
			UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
			break;
		case PopupType.GOLD_PURCHASE :
			// The purchase call's result decides whether the popup closes. The blocker collider is
			// turned back on whatever the result.
			IsMove = UIGoldBuyScript.PurchaseGoldItem();
			MessagePopCollider.collider.enabled = true;
			break;
		case PopupType.STARTCOIN_PURCHASE :
			IsMove = UIShellBuyScript.PurchaseShellItem();
			MessagePopCollider.collider.enabled = true;
			break;
		case PopupType.UPGRADE_PURCHASE :
			IsMove = UIUpgradeScript.PurchaseUpgradeState();
			MessagePopCollider.collider.enabled = true;
			break;
		case PopupType.WHALE_PURCHASE :
			IsMove = UIWhaleScript.PurchaseWhaleState();
			MessagePopCollider.collider.enabled = true;
			break;
		case PopupType.FRIEND_INVITE :
			// Invite, reward draw, sell and booster cases hand off to another screen or query
			// popup, then the popup closes.
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.FriendInviteHeart);
			break;
		case PopupType.MOVE_SENDPROUD :
			// strConnectFlag is declared in this section but is in scope for the whole switch
			// block, which is why the following sections assign it without declaring it.
			string strConnectFlag = string.Format("최고점수 달성", MainRootScript.TotalScore.ToString());
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.SendFriendProudMessage);
			break;
		case PopupType.MOVE_SENDPROUDLEVEL :
			strConnectFlag = "레벨업을 했어요";
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.SendFriendProudMessage);
			break;
		case PopupType.MOVE_SENDPROUDMEDAL :
			strConnectFlag = "";
			// Ranks 1, 2 and 3 each pick a medal word; any other rank leaves only the fixed
			// suffix.
			if(UIMedalScript.nCurrentRank == 1){
				strConnectFlag = "금";
			}else if(UIMedalScript.nCurrentRank == 2){
				strConnectFlag = "은";
			}else if(UIMedalScript.nCurrentRank == 3){
				strConnectFlag = "동";
			}
			strConnectFlag += "메달을 획득했어요";
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.SendFriendProudMessage);
			break;
		case PopupType.REWARD_DRAW :
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.DrawReward);
			break;
		case PopupType.FACEBOOK_LINK :
			// The page opens on every Yes, but the query popup opens only while FacebookLink is
			// still 0.
			Application.OpenURL("https://social.example/gamepage");
			if(MainRootScript.FacebookLink == 0){
				GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.FacebookLink);
			}
			break;
		case PopupType.GAME_REVIEW :
			Application.OpenURL("https://store.example/apps/details?id=com.example.game");
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.GameReview);
			break;
		case PopupType.COUPON_INPUT :
			int valueO = 0;
			int valueT = 0;
			string strCheckVal = string.Empty;
			// The code is read straight from the UIInput under the coupon object, not from the
			// split labels, so characters past the twelfth are part of it.
			strCheckVal = MessagePopupInput.GetComponentInChildren<UIInput>().text;
			// Digits 0-3 and 8-11 are added up, so a number with other characters there does not match.
			if(strCheckVal.Length > 11 && System.Text.RegularExpressions.Regex.IsMatch(strCheckVal, "^[0-9]{4}.{4}[0-9]{4}")){
				// The regex has already confirmed these characters are digits, so Convert.ToInt32
				// gets one digit each time and returns 0 to 9.
				for(int i = 0; i < 4; i++){
					valueO += System.Convert.ToInt32(strCheckVal[i].ToString());
				}
				for(int i = 8; i < 12; i++){
					valueT += System.Convert.ToInt32(strCheckVal[i].ToString());
				}
			}
			// The code passes only when the first group adds up to 15 and the third to 19. For
			// example, 1239, any four characters, then 4555 gives 1+2+3+9 and 4+5+5+5. Failing the
			// length or pattern check leaves both sums at 0, which goes to the mismatch branch.
			if(valueO == 15 && valueT == 19){
				// CouponValue holds earlier codes separated by commas. An exact match reopens the
				// coupon popup with a different message and keeps it from closing.
				string[] arrCouponVal = MainRootScript.CouponValue.Split(',');
				bool CheckValue = true;
				for(int i = 0; i < arrCouponVal.Length; i++){
					 if(arrCouponVal[i] == strCheckVal){
					 	GUIManagerScript.OpenMessagePopup(PopupType.COUPON_INPUT, PopupStyle.POPUP_COUPON, 0, 0, "이미 입력된 쿠폰번호입니다. 번호를 다시 확인해 주세요.");
						MessagePopCollider.collider.enabled = true;
						IsMove = false;
						CheckValue = false;
						break;
					 }
				}
				if(CheckValue){
					// A new code is stored as NextCouponValue. The query popup opens only while
					// CouponCount is below 2; at 2 or more the popup simply closes.
					MainRootScript.NextCouponValue = strCheckVal;
					if(MainRootScript.CouponCount < 2){
						GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.Coupon);
					}
				}
			}else{
				// A failed pattern or sum check reopens the coupon popup with an error message and
				// keeps it from closing.
				GUIManagerScript.OpenMessagePopup(PopupType.COUPON_INPUT, PopupStyle.POPUP_COUPON, 0, 0, "쿠폰번호가 일치하지 않습니다. 번호를 다시 확인해 주세요.");
				MessagePopCollider.collider.enabled = true;
				IsMove = false;
			}
			break;
		case PopupType.BOOSTER :
			UIItemSelectScript.SetBoosterBuy(2);
			break;
		case PopupType.UPGRADE_CAVIAR :
			IsMove = UIInvenScript.PurchaseCaviarState();
			MessagePopCollider.collider.enabled = true;
			break;
		case PopupType.SELL_CAVIAR :
			GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.SellCaviar);
			break;
		case PopupType.PURCHASE_INVENSLOT :
				// An inventory slot needs at least 5 in TotalCash. With less, the popup is
				// reopened as a MOVE_CASHSHOP yes/no prompt, whose Yes opens the pearl popup.
				if(MainRootScript.TotalCash < 5){
				GUIManagerScript.OpenMessagePopup(PopupType.MOVE_CASHSHOP, PopupStyle.POPUP_YESNO, 0, 0, "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
				MessagePopCollider.collider.enabled = true;
				IsMove = false;
			}
			else
			{
				GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.BuyInvenSlot);	
			}
			break;
		case PopupType.PURCHASE_CAVIARSLOT :
			// Slot 1 needs 20 and slot 2 needs 40 in TotalCash. With less, the slot selection is
			// reset to -1 and the cash shop prompt opens. Any other slot ID does nothing here and
			// the popup closes.
			if(UIInvenScript.ItemSelectSlotID == 1){
				if(MainRootScript.TotalCash < 20){
					GUIManagerScript.OpenMessagePopup(PopupType.MOVE_CASHSHOP, PopupStyle.POPUP_YESNO, 0, 0, "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
					MessagePopCollider.collider.enabled = true;
					IsMove = false;
					UIInvenScript.ItemSelectSlotID = -1;
				}
				else
				{
					GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.BuyCaviarSlot);	
				}
				
			}else if(UIInvenScript.ItemSelectSlotID == 2){
				if(MainRootScript.TotalCash < 40){
					GUIManagerScript.OpenMessagePopup(PopupType.MOVE_CASHSHOP, PopupStyle.POPUP_YESNO, 0, 0, "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
					MessagePopCollider.collider.enabled = true;
					IsMove = false;
					UIInvenScript.ItemSelectSlotID = -1;
				}else{
					GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.BuyCaviarSlot);	
				}
			}
			break;
		case PopupType.EXIT_GAME :
			// Application.Quit has no effect in the Unity editor, only in a built player.
			Application.Quit();
			break;
		}
		if(IsMove){
			TweenScale ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			ResultTween.eventReceiver = transform.gameObject;
			ResultTween.callWhenFinished = "OnDestroyMessagePopup";	
		}
	}
	
	public void OnMessageUpdate (GameObject go, string text)
	{
	}
	
	/// <summary>
	/// Reached by the closing tweens through callWhenFinished; it only forwards to the GUI manager.
	/// </summary>
	public void OnDestroyMessagePopup()
	{
		GUIManagerScript.OnDestroyMessagePopup();
	}
	
	/// <summary>
	/// Requires SetMessagePopupPage to have run. Buttons are set by style first and content by type
	/// second, so the type switch can override the style, as MOVE_SENDHEART and MOVE_STARTCOINSHOP
	/// do by hiding the main popup. ConsumePearl and PurchaseValue are read only by the purchase
	/// and price cases.
	/// </summary>
	public void SetMessage(PopupType ePopupType, PopupStyle ePopupStyle, int ConsumePearl, int PurchaseValue, string strMessage)
	{
		enPopupType = ePopupType;
		enPopupStyle = ePopupStyle;
		
		switch(enPopupStyle)
		{
		case PopupStyle.POPUP_OK :
			MessagePopOkObject.SetActive(true);
			MessagePopYesObject.SetActive(false);
			MessagePopNoObject.SetActive(false);
			MessagePopOkObject.collider.enabled = true;
			break;
		case PopupStyle.POPUP_YESNO :
			MessagePopOkObject.SetActive(false);
			MessagePopYesObject.SetActive(true);
			MessagePopNoObject.SetActive(true);
			MessagePopYesObject.collider.enabled = true;
			MessagePopNoObject.collider.enabled = true;
			break;
		// A mission popup shows no buttons at all.
		case PopupStyle.POPUP_MISSION :
			MessagePopOkObject.SetActive(false);
			MessagePopYesObject.SetActive(false);
			MessagePopNoObject.SetActive(false);
			break;
		case PopupStyle.POPUP_COUPON :
			MessagePopOkObject.SetActive(false);
			MessagePopYesObject.SetActive(true);
			MessagePopNoObject.SetActive(true);
			MessagePopYesObject.collider.enabled = true;
			MessagePopNoObject.collider.enabled = true;
			MessagePopInputLabel.enabled = true;
			// The input label is enabled but scaled to zero, so it takes no visible space.
			MessagePopInputLabel.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			MessagePopupInput.SetActive(true);
			MessagePopupInput.collider.enabled = true;
			break;
		}
		
		// The price row starts hidden, and only the whale, caviar upgrade and caviar sell cases
		// show it again.
		MessagePopupPriceObject.SetActive(false);
		// Wraps the text in an NGUI colour tag closed by [-]. Where this text then goes through
		// string.Format, it must hold no stray braces, or Format throws a FormatException.
		strMessage = "[554B7F]"+strMessage+"[-]";
		switch(enPopupType)
		{
		case PopupType.MOVE_GOLDSHOP :
			// ResultTween is declared in this first section. A switch block is one scope in C#, so
			// later sections only assign it, and this declaration has to stay above them.
			TweenScale ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			MessagePopupLabel.text = strMessage;
			break;
		case PopupType.MOVE_STARTCOINSHOP :
			// Uses the pearl popup instead of the main one and sets no label text.
			MessagePopupObject.SetActive(false);
			PearlMessagePopYesObject.collider.enabled = true;
			PearlMessagePopYesObject.SetActive(true);
			PearlMessagePopNoObject.collider.enabled = true;
			PearlMessagePopNoObject.SetActive(true);
			ResultTween = TweenScale.Begin(PearlMessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			break;
		case PopupType.MOVE_CASHSHOP :
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			MessagePopupLabel.text = strMessage;
			break;
		case PopupType.NOTUSEINFO_MESSAGE :
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			MessagePopupLabel.text = strMessage;
			break;
		case PopupType.GOLD_PURCHASE :
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			// Commas go in every three digits, counting from the right. Inserting from the end
			// keeps the earlier indices valid. For 1234567, iTemp becomes 4 and then 1, giving
			// 1234,567 and then 1,234,567. Three digits or fewer get no comma.
			string strConsumePearl = string.Format("{0}",PurchaseValue.ToString());
			int iCharCount = strConsumePearl.Length;
			int iTemp = iCharCount;
			while(iTemp > 0){
				iTemp = iTemp - 3;
				if(iTemp > 0){
					strConsumePearl = strConsumePearl.Insert(iTemp, ",");
				}
			}
			// The message needs {0} for ConsumePearl and {1} for the comma-grouped PurchaseValue.
			strMessage = string.Format(strMessage, ConsumePearl, strConsumePearl);
			MessagePopupLabel.text = strMessage;
			break;
		case PopupType.STARTCOIN_PURCHASE :
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			// Same digit grouping as GOLD_PURCHASE, reusing the variables declared in that
			// section.
			strConsumePearl = string.Format("{0}",PurchaseValue.ToString());
			iCharCount = strConsumePearl.Length;
			iTemp = iCharCount;
			while(iTemp > 0){
				iTemp = iTemp - 3;
				if(iTemp > 0){
					strConsumePearl = strConsumePearl.Insert(iTemp, ",");
				}
			}
			strMessage = string.Format(strMessage, ConsumePearl, strConsumePearl);
			MessagePopupLabel.text = strMessage;
			break;
		case PopupType.MOVE_SENDHEART :
			// Switches to the invite popup. The greeting is set only when SendMessageFriendID is a
			// key of dicFriendTableList; otherwise the label keeps the empty, disabled state that
			// SetMessagePopupPage left.
			MessagePopupObject.SetActive(false);
			InviteMessagePopYesObject.collider.enabled = true;
			InviteMessagePopYesObject.SetActive(true);
			InviteMessagePopNoObject.collider.enabled = true;
			InviteMessagePopNoObject.SetActive(true);

			if(ScoreTableScript.dicFriendTableList.ContainsKey(ScoreTableScript.SendMessageFriendID)){
				string strSelGiftMsg = string.Format("{0}님이 [버블 아쿠아팝] 가리비를 선물했어요", MainRootScript.userName);
				InviteMessageLabel.text = strSelGiftMsg;
				InviteMessageLabel.enabled = true;
				// Yes stays clickable only when the friend's userMessageYn is "Y" and Invited is
				// false. Otherwise its sprites are greyed and its collider turned off, so only No
				// works.
				if(ScoreTableScript.dicFriendTableList[ScoreTableScript.SendMessageFriendID].userMessageYn == "Y" &&
					   !ScoreTableScript.dicFriendTableList [ScoreTableScript.SendMessageFriendID].Invited){
				}else{
					UISprite[] sprites = InviteMessagePopYesObject.GetComponentsInChildren<UISprite>();
					for(int i = 0, imax = sprites.Length; i < imax; i++){
						sprites[i].color = new Color(0.59f, 0.59f, 0.59f);
					}
					InviteMessagePopYesObject.collider.enabled = false;
				}
			}
			ResultTween = TweenScale.Begin(InviteMessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			break;
		case PopupType.UPGRADE_PURCHASE :
			// {0} in the message receives the comma-grouped PurchaseValue, and a line with the
			// selected upgrade's current and next value is appended after it.
			string strValue = string.Format("{0}",PurchaseValue.ToString());
			int iLength = strValue.Length;
			int iCnt = iLength;
			while(iCnt > 0){
				iCnt = iCnt - 3;
				if(iCnt > 0){
					strValue = strValue.Insert(iCnt, ",");
				}
			}
			
			string strGameDataValue = string.Empty;
			// SelectedUpgradeState 0 to 6 picks the stat shown; any other value appends nothing.
			switch(UIUpgradeScript.SelectedUpgradeState){
			case 0 :
				float fValue1 = DataManagerScript.GetDecreaseChargeSec();
				float fValue2 = DataManagerScript.GetNextDecreaseChargeSec();
				strGameDataValue = string.Format("\n(현재 [009600]{0}[-]초 감소->다음 [009600]{1}[-]초 감소)", fValue1, fValue2);
				break;
			case 1 :
				fValue1 = DataManagerScript.GetTimeIncrease();
				fValue2 = DataManagerScript.GetNextTimeIncrease();
				strGameDataValue = string.Format("\n(현재 [009600]{0}[-]초 증가->다음 [009600]{1}[-]초 증가)", fValue1, fValue2);
				break;
			case 2 :
				fValue1 = DataManagerScript.GetManyRinkRate();
				fValue2 = DataManagerScript.GetNextManyRinkRate();
				strGameDataValue = string.Format("\n(현재 [009600]{0}%[-] 생성->다음 [009600]{1}%[-] 생성)", fValue1, fValue2);
				break;
			case 3 :
				fValue1 = DataManagerScript.GetAddComboTimeSec();
				float fValue3 = DataManagerScript.GetNextAddComboTimeSec();
				strGameDataValue = string.Format("\n(현재 [009600]{0}[-]초 증가->다음 [009600]{1}[-]초 증가)", fValue1, fValue3);
				break;
			case 4 :
				fValue1 = DataManagerScript.GetAddFeverTimeSec();
				float fValue4 = DataManagerScript.GetNextAddFeverTimeSec();
				strGameDataValue = string.Format("\n(현재 [009600]{0}[-]초 증가->다음 [009600]{1}[-]초 증가)", fValue1, fValue4);
				break;
			case 5 :
				fValue1 = DataManagerScript.GetGoldIncreaseRate();
				float fValue5 = DataManagerScript.GetNextGoldIncreaseRate();
				strGameDataValue = string.Format("\n(현재 [009600]{0}%[-] 증가->다음 [009600]{1}%[-] 증가)", fValue1, fValue5);
				break;
			case 6 :
				fValue1 = DataManagerScript.GetLastPangIncreaseRate();
				float fValue6 = DataManagerScript.GetNextLastPangIncreaseRate();
				strGameDataValue = string.Format("\n(현재 [009600]{0}%[-] 증가->다음 [009600]{1}%[-] 증가)", fValue1, fValue6);
				break;
			}
			
			string strResultMessage = string.Format(strMessage, strValue);
			strResultMessage = strResultMessage + strGameDataValue;
			MessagePopupLabel.text = strResultMessage;
			
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			break;
		case PopupType.WHALE_PURCHASE :
			MessagePopupPriceObject.SetActive(true);
			// PurchaseValue takes priority over ConsumePearl. With both at zero, the sprite and
			// label keep whatever they showed before.
			if(PurchaseValue > 0){
				MessagePopPriceSprite.spriteName = "main_popup_gold";
				MessagePopPriceLabel.text = PurchaseValue.ToString();
			}else if(ConsumePearl > 0){
				MessagePopPriceSprite.spriteName = "buy_pearl";
				MessagePopPriceLabel.text = ConsumePearl.ToString();
			}
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			MessagePopupLabel.text = strMessage;
			break;
		case PopupType.COUPON_INPUT :
			// Shows Yes, No and the input again and caches the UIInput for Update. Setting bInput
			// starts the per-frame label split, and the message label moves up to 170 to make
			// room.
			MessagePopYesObject.collider.enabled = true;
			MessagePopYesObject.SetActive(true);
			MessagePopNoObject.collider.enabled = true;
			MessagePopNoObject.SetActive(true);
			MessagePopupInput.collider.enabled = true;
			MessagePopupInput.SetActive(true);
			MessageInput = MessagePopupInput.GetComponent<UIInput>();
			bInput = true;
			MessagePopupLabel.gameObject.transform.localPosition = new Vector3(0.0f, 170.0f, 0.0f);
			MessagePopupLabel.text = strMessage;
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			break;
		case PopupType.BOOSTER :
			// Moves the popup down to -150 before scaling it in.
			MessagePopupObject.transform.localPosition = new Vector3(0.0f, -150.0f, -6.0f);
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			MessagePopupLabel.text = strMessage;
			break;
		case PopupType.UPGRADE_CAVIAR :
			// Same gold-or-pearl price display as WHALE_PURCHASE.
			MessagePopupPriceObject.SetActive(true);
			if(PurchaseValue > 0){
				MessagePopPriceSprite.spriteName = "main_popup_gold";
				MessagePopPriceLabel.text = PurchaseValue.ToString();
			}else if(ConsumePearl > 0){
				MessagePopPriceSprite.spriteName = "buy_pearl";
				MessagePopPriceLabel.text = ConsumePearl.ToString();
			}
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			MessagePopupLabel.text = strMessage;
			break;
		case PopupType.SELL_CAVIAR :
			MessagePopupPriceObject.SetActive(true);
			if(PurchaseValue > 0){
				MessagePopPriceSprite.spriteName = "main_popup_gold";
				MessagePopPriceLabel.text = PurchaseValue.ToString();
			}else if(ConsumePearl > 0){
				MessagePopPriceSprite.spriteName = "buy_pearl";
				MessagePopPriceLabel.text = ConsumePearl.ToString();
			}
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			MessagePopupLabel.text = strMessage;
			break;
		// Plain message types: scale the main popup in and show the wrapped text.
		case PopupType.PURCHASE_SUCCESS :
		case PopupType.FRIEND_INVITE :
		case PopupType.FRIEND_INVITE_SUCCESS :
		case PopupType.FRIEND_INVITE_FAILED :
		case PopupType.MOVE_SENDHEART_SUCCESS :
		case PopupType.MOVE_SENDHEART_FAILED :
		case PopupType.MOVE_SENDPROUDLEVEL :
		case PopupType.MOVE_SENDPROUD :
		case PopupType.MOVE_SENDPROUDMEDAL :
		case PopupType.MOVE_GETHEART :
		case PopupType.FACEBOOK_LINK :
		case PopupType.UPGRADE_PURCHASE_SUCCESS :
		case PopupType.WHALE_PURCHASE_SUCCESS :
		case PopupType.REWARD_DRAW :
		case PopupType.GAME_REVIEW :
		case PopupType.DEFAULT_MESSAGE :
		case PopupType.DIFGAMEVERSION :
		case PopupType.BLOCKUSER :
		case PopupType.INSPECT :
		case PopupType.PURCHASE_INVENSLOT :
		case PopupType.PURCHASE_CAVIARSLOT :
		case PopupType.EXIT_GAME :
			ResultTween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			ResultTween.method = UITweener.Method.EaseOut;
			MessagePopupLabel.text = strMessage;
			break;
		// Mission popups get no tween and no text here.
		case PopupType.TODAY_MISSION :
			break;
		}
	}

	/// <summary>
	/// Find returns null for a missing or inactive object, so an unknown name makes GetComponent
	/// throw.
	/// </summary>
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Drops every cached popup reference and stops Update's coupon handling. SetMessagePopupPage
	/// must run again before the next SetMessage.
	/// </summary>
	public void DestroyMessagePopupPage()
	{
		MessagePopupObject = null;
		MessagePopNoObject = null;
		MessagePopYesObject = null;
		MessagePopOkObject = null;
		MessagePopCollider = null;
		
		MessagePopupInput = null;
		
		MessagePopupLabel = null;
		InviteMessageLabel = null;
		MessagePopInputLabel = null;
		
		InviteMessagePopupObject = null;
		InviteMessagePopNoObject = null;
		InviteMessagePopYesObject = null;
		
		PearlMessagePopupObject = null;
		PearlMessagePopNoObject = null;
		PearlMessagePopYesObject = null;
		
		bInput = false;
	}
	
	/// <summary>
	/// Finds each popup part by name, clears the labels, and hides all buttons and the input with
	/// their colliders off, so SetMessage starts from a blank state. Find returns only active
	/// objects, so these parts must be active when this runs.
	/// </summary>
	public void SetMessagePopupPage()
	{
		MessagePopupObject = GameObject.Find("MessagePopupObject");
		MessagePopNoObject = GameObject.Find("MessagePopNoObject");		
		MessagePopYesObject = GameObject.Find("MessagePopYesObject");	
		MessagePopOkObject = GameObject.Find("MessagePopOkObject");		
		MessagePopCollider = GameObject.Find("MessagePopCollider");
		
		MessagePopupInput = GameObject.Find("MessagePopupInput");
		
		InviteMessagePopupObject = GameObject.Find("InviteMessagePopupObject");
		InviteMessagePopNoObject = GameObject.Find("InviteMessagePopNoObject");		
		InviteMessagePopYesObject = GameObject.Find("InviteMessagePopYesObject");		
		
		PearlMessagePopupObject = GameObject.Find("PearlMessagePopupObject");
		PearlMessagePopNoObject = GameObject.Find("PearlMessagePopNoObject");		
		PearlMessagePopYesObject = GameObject.Find("PearlMessagePopYesObject");
		
		// Labels are emptied, and the invite and input labels stay disabled until SetMessage turns
		// them on.
		MessagePopupLabel = GetLabelObjectComponent("MessagePopupLabel");
		MessagePopupLabel.text = string.Empty;
		
		InviteMessageLabel = GetLabelObjectComponent("InviteMessageLabel");
		InviteMessageLabel.text = string.Empty;
		InviteMessageLabel.enabled = false;
		
		MessagePopInputLabel = GetLabelObjectComponent("MessagePopInputLabel");
		MessagePopInputLabel.text = string.Empty;
		MessagePopInputLabel.enabled = false;
		
		MessagePopupPriceObject = GameObject.Find("MessagePopupPriceObject");
		MessagePopPriceSprite = GetSpriteObjectComponent("MessagePopPriceSprite");
		MessagePopPriceLabel = GetLabelObjectComponent("MessagePopPriceLabel");
		// The price row stays hidden until a price case in SetMessage shows it.
		MessagePopupPriceObject.SetActive(false);
		
		MessagePopOkObject.collider.enabled = false;
		MessagePopOkObject.SetActive(false);
		MessagePopYesObject.collider.enabled = false;
		MessagePopYesObject.SetActive(false);
		MessagePopNoObject.collider.enabled = false;
		MessagePopNoObject.SetActive(false);
		MessagePopupInput.collider.enabled = false;
		MessagePopupInput.SetActive(false);
		
		InviteMessagePopYesObject.collider.enabled = false;
		InviteMessagePopYesObject.SetActive(false);
		InviteMessagePopNoObject.collider.enabled = false;
		InviteMessagePopNoObject.SetActive(false);
		
		PearlMessagePopNoObject.collider.enabled = false;
		PearlMessagePopNoObject.SetActive(false);
		PearlMessagePopYesObject.collider.enabled = false;
		PearlMessagePopYesObject.SetActive(false);
	}
}
