/*
 * Shows a scrolling list of the player's friends for gifting, creating row objects only for a
 * window of about twenty rows around the scroll position. SetFriendList turns the score table's
 * friend dictionary into TotalProudFriendList with fixed positions, skipping the player's own
 * account. SetGiftFriendPage then finds the popup objects, builds the first twenty rows and sets
 * bLoading. While bLoading is set, Update calls UpdateFriendList each frame, which adds and
 * destroys rows in bands of ten as the drag panel moves. DestroyGiftFriendPage destroys the live
 * rows and stops the updates, and each created row's UIUserRank is also stored back into the
 * matching score table entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGiftFriend : MonoBehaviour
{
	private void Start()
	{
		this.MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		this.GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
		this.ScoreTableScript = GameObject.Find("GameDataManager").GetComponent<UserScoreTableScript>();
	}

	/// <summary>
	/// Coupon entry stays available until CouponCount reaches 2; from then on only an OK-style
	/// message popup opens.
	/// </summary>
	public void OnCouponClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		if (this.MainRootScript.CouponCount < 2)
		{
			this.GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.COUPON_INPUT, UIMessagePopup.PopupStyle.POPUP_COUPON, 0, 0, "쿠폰번호를 입력하세요.");
		}
		else
		{
			this.GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "이미 쿠폰번호를 등록하셨어요.");
		}
	}

	public void OnPopupClose()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		this.GUIManagerScript.ClosePrevPopup(false);
	}

	private void Update()
	{
		// Rows are managed only between SetGiftFriendPage and DestroyGiftFriendPage, and only
		// while a drag panel is assigned.
		if (this.bLoading)
		{
			if (this.FriendDragPanel == null)
			{
				return;
			}
			this.UpdateFriendList();
		}
	}

	/// <summary>
	/// Rows are 72 units tall, so the panel's y offset gives the top visible row, and each page is
	/// 10 rows. For page p the live window covers rows 10p to 10p+19. Example: y = 800 gives row 11
	/// and page 1. Moving from page 0 to 1 creates rows 20 to 29 and destroys rows 0 to 9, leaving
	/// rows 10 to 29. Moving back to page 0 creates rows 0 to 9 and destroys rows 20 to 29.
	/// </summary>
	private void UpdateFriendList()
	{
		if (this.FriendDragPanel == null)
		{
			return;
		}
		// The cast truncates toward zero, so a small overscroll such as y = -50 still gives row 0
		// and page 0. Only y at or below -720 gives a negative page, which is ignored.
		int scrollRow = (int)(this.FriendDragPanel.transform.localPosition.y / 72f);
		int listPage = scrollRow / 10;
		if (listPage != this.nCurrentListPos)
		{
			if (listPage < 0)
			{
				return;
			}
			if (listPage > this.nCurrentListPos)
			{
				this.nCurrentListPos = listPage;
				int addStart = 20 + (this.nCurrentListPos - 1) * 10;
				int addEnd = addStart + 10;
				int deleteStart = (this.nCurrentListPos - 1) * 10;
				int deleteEnd = deleteStart + 10;
				if (deleteStart < 0)
				{
					deleteStart = 0;
				}
				// Near the end, the add band is cut to the list length and nothing is deleted, so
				// the last rows keep the earlier band as well. If addStart is already past the
				// end, the add loop does nothing.
				if (addEnd > this.TotalProudFriendList.Count)
				{
					addEnd = this.TotalProudFriendList.Count;
					deleteEnd = 0;
				}
				Vector3 localScale = new Vector3(1f, 1f, 1f);
				for (int i = addStart; i < addEnd; i++)
				{
					// The ContainsKey check prevents a second row for an index already shown;
					// Dictionary.Add would throw on a duplicate key.
					if (!this.CurrentProudFriendList.ContainsKey(i))
					{
						Vector3 listPos = this.TotalProudFriendList[i].ListPos;
						GameObject friendRow = Object.Instantiate(this.ProudFriendPrefab) as GameObject;
						friendRow.transform.parent = this.ProudFriendPopupObject.transform;
						friendRow.transform.localScale = localScale;
						friendRow.transform.localPosition = listPos;
						UIUserRank rankScript = friendRow.GetComponent<UIUserRank>();
						rankScript.bGiftFriend = true;
						// Links the new row's UIUserRank into the score table entry for that
						// account. The indexer throws if the account is no longer in
						// dicFriendTableList.
						this.ScoreTableScript.dicFriendTableList[this.TotalProudFriendList[i].FriendTable.userAccountID].UIUserRankScript = rankScript;
						rankScript.UserScoreInfo = this.TotalProudFriendList[i].FriendTable;
						this.CurrentProudFriendList.Add(i, friendRow);
					}
				}
				// Destroys only rows actually present, so indexes that were never shown are
				// skipped.
				for (int j = deleteStart; j < deleteEnd; j++)
				{
					if (this.CurrentProudFriendList.ContainsKey(j))
					{
						Object.Destroy(this.CurrentProudFriendList[j]);
						this.CurrentProudFriendList[j] = null;
						this.CurrentProudFriendList.Remove(j);
					}
				}
			}
			else if (listPage < this.nCurrentListPos)
			{
				this.nCurrentListPos = listPage;
				int addStart = this.nCurrentListPos * 10;
				int addEnd = addStart + 10;
				if (addStart < 0)
				{
					addStart = 0;
				}
				int deleteStart = 20 + this.nCurrentListPos * 10;
				int deleteEnd = deleteStart + 10;
				// Only deleteStart is clamped to the list length; the loop still runs to
				// deleteEnd, and ContainsKey skips indexes that have no row.
				if (deleteStart > this.TotalProudFriendList.Count)
				{
					deleteStart = this.TotalProudFriendList.Count;
				}
				Vector3 localScale = new Vector3(1f, 1f, 1f);
				for (int k = addStart; k < addEnd; k++)
				{
					if (!this.CurrentProudFriendList.ContainsKey(k))
					{
						Vector3 listPos = this.TotalProudFriendList[k].ListPos;
						GameObject friendRow = Object.Instantiate(this.ProudFriendPrefab) as GameObject;
						friendRow.transform.parent = this.ProudFriendPopupObject.transform;
						friendRow.transform.localScale = localScale;
						friendRow.transform.localPosition = listPos;
						UIUserRank rankScript = friendRow.GetComponent<UIUserRank>();
						rankScript.bGiftFriend = true;
						this.ScoreTableScript.dicFriendTableList[this.TotalProudFriendList[k].FriendTable.userAccountID].UIUserRankScript = rankScript;
						rankScript.UserScoreInfo = this.TotalProudFriendList[k].FriendTable;
						this.CurrentProudFriendList.Add(k, friendRow);
					}
				}
				for (int l = deleteStart; l < deleteEnd; l++)
				{
					if (this.CurrentProudFriendList.ContainsKey(l))
					{
						Object.Destroy(this.CurrentProudFriendList[l]);
						this.CurrentProudFriendList[l] = null;
						this.CurrentProudFriendList.Remove(l);
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys every live row and clears the references. Update then does nothing until
	/// SetGiftFriendPage runs again and a drag panel is assigned.
	/// </summary>
	public void DestroyGiftFriendPage()
	{
		foreach (KeyValuePair<int, GameObject> keyValuePair in this.CurrentProudFriendList)
		{
			Object.Destroy(keyValuePair.Value);
		}
		this.CurrentProudFriendList.Clear();
		this.ProudFriendPopupObject = null;
		this.MailboxCouponObject = null;
		this.FriendDragPanel = null;
		this.bLoading = false;
	}

	/// <summary>
	/// Rebuilds the full list in dictionary enumeration order, excluding the entry whose account ID
	/// equals MainRoot.UniqueName. Positions start at y = 122 and drop 72 per included friend, so
	/// the third friend sits at 122 - 144 = -22. nListID counts only included friends and so equals
	/// the list index. An empty dictionary leaves the list empty.
	/// </summary>
	public void SetFriendList()
	{
		this.TotalProudFriendList.Clear();
		float posY = 122f;
		int listID = 0;
		if (this.ScoreTableScript.dicFriendTableList.Count > 0)
		{
			foreach (KeyValuePair<string, stUserScoreTable> keyValuePair in this.ScoreTableScript.dicFriendTableList)
			{
				if (keyValuePair.Value.userAccountID != this.MainRootScript.UniqueName)
				{
					Vector3 listPos = new Vector3(0f, posY, 0f);
					GiftFriendData giftFriendData = new GiftFriendData();
					giftFriendData.nListID = listID;
					giftFriendData.ListPos = listPos;
					giftFriendData.FriendTable = keyValuePair.Value;
					this.TotalProudFriendList.Add(giftFriendData);
					listID++;
					posY -= 72f;
				}
			}
		}
	}

	/// <summary>
	/// Creates rows for list indexes 0 to 19 at most, the initial window that UpdateFriendList
	/// later shifts; a list of 5 friends makes 5 rows. ProudFriendPopupObject must already be
	/// found, and CurrentProudFriendList must not yet hold these indexes, both of which
	/// SetGiftFriendPage ensures.
	/// </summary>
	public void SetGUIFriendList()
	{
		Vector3 localScale = new Vector3(1f, 1f, 1f);
		if (this.TotalProudFriendList.Count > 0)
		{
			int count = this.TotalProudFriendList.Count;
			for (int i = 0; i < count; i++)
			{
				Vector3 listPos = this.TotalProudFriendList[i].ListPos;
				GameObject friendRow = Object.Instantiate(this.ProudFriendPrefab) as GameObject;
				friendRow.transform.parent = this.ProudFriendPopupObject.transform;
				friendRow.transform.localScale = localScale;
				friendRow.transform.localPosition = listPos;
				UIUserRank rankScript = friendRow.GetComponent<UIUserRank>();
				rankScript.bGiftFriend = true;
				this.ScoreTableScript.dicFriendTableList[this.TotalProudFriendList[i].FriendTable.userAccountID].UIUserRankScript = rankScript;
				rankScript.UserScoreInfo = this.TotalProudFriendList[i].FriendTable;
				this.CurrentProudFriendList.Add(i, friendRow);
				// The break comes after adding, so index 19 is the last row created, giving 20
				// rows.
				if (i >= 19)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Uses whatever SetFriendList last put into TotalProudFriendList. Resetting nCurrentListPos
	/// and the dictionary before building rows keeps them matching the page-0 window. bLoading is
	/// set last, so Update starts only after the first rows exist.
	/// </summary>
	public void SetGiftFriendPage()
	{
		this.ProudFriendPopupObject = GameObject.Find("GiftFriendDragUIObject");
		this.MailboxCouponObject = GameObject.Find("MailboxCouponObject");
		// The coupon object is hidden unless MainRoot reports a Game Center user.
		if (!this.MainRootScript.bGameCenterUser)
		{
			this.MailboxCouponObject.SetActive(false);
		}
		this.nCurrentListPos = 0;
		this.CurrentProudFriendList.Clear();
		this.SetGUIFriendList();
		this.bLoading = true;
	}

	private MainRoot MainRootScript;

	private GameGUIManager GUIManagerScript;

	private UserScoreTableScript ScoreTableScript;

	/// <summary>
	/// Rows now on screen, keyed by index into TotalProudFriendList.
	/// </summary>
	private Dictionary<int, GameObject> CurrentProudFriendList = new Dictionary<int, GameObject>();

	/// <summary>
	/// Every friend to list, with a fixed position; built by SetFriendList.
	/// </summary>
	private List<GiftFriendData> TotalProudFriendList = new List<GiftFriendData>();

	private GameObject ProudFriendPopupObject;

	public GameObject ProudFriendPrefab;

	private GameObject MailboxCouponObject;

	public UIScrollView FriendDragPanel;

	/// <summary>
	/// Page (scroll row divided by 10) that the live window was last built for.
	/// </summary>
	private int nCurrentListPos;

	public bool bLoading;
}
