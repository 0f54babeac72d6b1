using UnityEngine;

//---------------------------------------------------------------------
// Opens, stacks and closes every page and popup (skeleton: being written).
//---------------------------------------------------------------------
public class GameGUIManager : MonoBehaviour
{
	public GameObject WaterWaveObject;
	public GameObject BgBubble;
	[HideInInspector] public bool bReview, bPearlPopup, bNoticePopup, bImageNoticePopup, bProfilePopup, ResultGamePopup;
	[HideInInspector] public int StartRankType;

	public void OpenMessagePopup(UIMessagePopup.PopupType type, UIMessagePopup.PopupStyle style, int nConsumePearl, int nPurchaseValue, string strMessage) { }
	public void OnDestroyMessagePopup() { }
	public void OpenQueryPopup(UIConnect.ConnectFlag flag) { }
	public void DestroyConnectPopup() { }
	public void ClosePrevPopup(bool bFlag) { }
	public void OrgPositionBG() { }
	public void ResumeAddHeart() { }
	public void OpenGiftQueryPopup(int nType, int nCount) { }
	public void GetGiftCashQuery(int nType) { }
	public void PurchaseCashQuery(string strID) { }
	public void PurchaseGiftCashQuery(string strID, string strUniqueName) { }
	public void OpenProudFriendPopup(int nType) { }
	public void OpenRewardPopup(bool bTreasure) { }
	public void OpenGiftPearlPopup(string strUniqueName) { }
	public void OpenUIPearlPopup() { }
	public void OpenShellBuyPopup() { }
	public void OpenBuyGoldPopup() { }
	public void OpenMainHelpPopup() { }
	public void OpenWhalePopup() { }
	public void OpenUIProfilePopup() { }
	public void OpenUILevelUpPopup() { }
	public void OpenUILeadGamePopup() { }
	public void OpenUIInvenPopup() { }
	public void OpenOptionPopup() { }
	public void OpenMainMenuPopup() { }
	public void OpenMailboxPopup() { }
	public void OpenGiftFriendPopup() { }
	public void OpenAddFriendPopup() { }
	public void OnDestroyMainMenuPopup() { }
	public void OnDestroyMainHelpPopup() { }
	public void OnDestroyInvenPopup() { }
	public void OnDestroyGiftHelpPopup() { }
	public void OnDestroyConditionPopup() { }
	public void OnDestroyAttendancePopup() { }
	public void OnDestroyNoticePopup() { }
	public void OnDestroyNoticeImagePopup() { }
	public void OnDestroyProfilePopup() { }
	public void OnDestroyProudFriendPopup() { }
	public void OnDestroyShipListPopup() { }
	public void OnDestroyStoryPopup() { }
	public void OnDestroyUpgradePopup() { }
	public void OnDestroyWhalePopup() { }
}
