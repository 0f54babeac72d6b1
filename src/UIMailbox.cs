/*
 * Runs the in-game mailbox list and the claiming of its gifts. SetMailboxPage finds the parent
 * object and sets bLoading, and SetMailbox then turns each entry of
 * HeartMessageTableScript.dicMailboxTableList into a prefab row, keyed by position in
 * CurrentHeartMessageList. Claiming a row through MailboxAddHeart destroys it, credits the reward
 * to MainRoot totals, opens a popup and starts SetUserSendMessageQuery. That coroutine posts a
 * delete for the entry, removes it from the table, then destroys and rebuilds every row.
 * DestroyMailboxPage clears the rows and resets bLoading, so a reply that arrives after the page
 * closes draws nothing.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;
using System.Collections.Generic;

public class UIMailbox : MonoBehaviour
{
    /// <summary>
    /// These references are looked up by scene object name in Start, so those objects must exist
    /// then and Start must run before any other method here is used.
    /// </summary>
    private MainRoot MainRootScript;
    private GameGUIManager GUIManagerScript;
    private GameDataManager DataManagerScript;
    private UIStartRank UIStartRankScript;
    private UserHeartMessageTableScript HeartMessageTableScript;

    /// <summary>
    /// Table key of the most recent claim, set before each delete coroutine starts and read by both
    /// query coroutines.
    /// </summary>
    private long InviteID;

    /// <summary>
    /// Parent transform for the rows, found in SetMailboxPage and cleared in DestroyMailboxPage.
    /// </summary>
    private GameObject HeartMessageObject;

    // Line Pang Objects
    public GameObject HeartMessagePrefab;
    public UIScrollView MailboxDragPanel;

    /// <summary>
    /// Maps a row's position (0, 1, 2, ...) to its instance, and the same number is stored in the
    /// row's MessagePos.
    /// </summary>
    private Dictionary<int, GameObject> CurrentHeartMessageList = new Dictionary<int, GameObject>();

    /// <summary>
    /// When false, SetMailbox returns at once, so rows are only built while the page is open.
    /// </summary>
    public bool bLoading;

    // Line Pang Variables
    private int nHeartMessageCount;

    /// <summary>
    /// The count is stored XORed with MainRootScript.KeyCode and XORed again on read; with value 5
    /// and KeyCode 3 the stored field is 6, and 6 ^ 3 gives back 5, as long as KeyCode has not
    /// changed in between.
    /// </summary>
    public int HeartMessageCount
    {
        get
        {
            int ret = nHeartMessageCount ^ MainRootScript.KeyCode;

            return ret;
        }
        set
        {
            int val = value ^ MainRootScript.KeyCode;

            nHeartMessageCount = val;
        }
    }

    void Start()
    {
        GameObject MainRootObject = GameObject.Find("MainRoot");
        MainRootScript = MainRootObject.GetComponent<MainRoot>();

        GameObject GUIManagerObject = GameObject.Find("LinePangGUIManager");
        GUIManagerScript = GUIManagerObject.GetComponent<GameGUIManager>();

        GameObject DataManagerObject = GameObject.Find("GameDataManager");
        DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
        HeartMessageTableScript = DataManagerObject.GetComponent<UserHeartMessageTableScript>();

        GameObject StartRankObject = GameObject.Find("StartRankGUI");
        UIStartRankScript = StartRankObject.GetComponent<UIStartRank>();
    }


    /// <summary>
    /// Does nothing if no row has position nPos. Otherwise it destroys that row first, then grants
    /// the reward; on the gift and default paths nInviteID must be a key of dicMailboxTableList,
    /// because the indexer throws when it is missing.
    /// </summary>
    public void MailboxAddHeart(int nPos, long nInviteID, int GiftType, int InviteType)
    {

        if (CurrentHeartMessageList.ContainsKey(nPos))
        {
            GameObject kObject = CurrentHeartMessageList[nPos];

            MailboxAddHeart HeartMessageInfo = kObject.GetComponent<MailboxAddHeart>();
            HeartMessageInfo.Release();

            Destroy(kObject);
            kObject = null;

            CurrentHeartMessageList.Remove(nPos);
            // Only the first positive field is granted, checked in order: caviar, cash, gold,
            // coin; if all are zero, one heart is added. Caviar only opens the popup with type 3
            // and adds nothing to MainRoot totals here.
            if (InviteType == 3) // Gift
            {
                if (HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCaviar > 0)
                {
                    InviteID = nInviteID;
                    GUIManagerScript.OpenGiftQueryPopup(3, HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCaviar);
                    StartCoroutine(SetUserSendMessageQuery());
                }
                else if (HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCash > 0)
                {
                    MainRootScript.TotalCash += HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCash;

                    InviteID = nInviteID;
                    GUIManagerScript.OpenGiftQueryPopup(0, HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCash);
                    StartCoroutine(SetUserSendMessageQuery());
                }
                else if (HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftGold > 0)
                {
                    MainRootScript.TotalGold += HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftGold;

                    InviteID = nInviteID;
                    GUIManagerScript.OpenGiftQueryPopup(1, HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftGold);
                    StartCoroutine(SetUserSendMessageQuery());
                }
                else if (HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCoin > 0)
                {
                    // Hearts are read, changed and written back through the TotalHeart property
                    // rather than incremented in place.
                    int nHeart = MainRootScript.TotalHeart;
                    nHeart += HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCoin;
                    MainRootScript.TotalHeart = nHeart;

                    InviteID = nInviteID;
                    GUIManagerScript.OpenGiftQueryPopup(2, HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCoin);
                    StartCoroutine(SetUserSendMessageQuery());

                    // Refreshes the heart display after TotalHeart has changed.
                    UIStartRankScript.SetHeartSprite();
                }
                else
                {
                    int nHeart = MainRootScript.TotalHeart;
                    nHeart++;
                    MainRootScript.TotalHeart = nHeart;

                    InviteID = nInviteID;
                    GUIManagerScript.OpenGiftQueryPopup(2, 1);
                    StartCoroutine(SetUserSendMessageQuery());

                    UIStartRankScript.SetHeartSprite();
                }

            }
            else if (GiftType > 0)
            {
                // No total is changed here; the cash gift is handed to GetGiftCashQuery by its
                // type.
                GUIManagerScript.GetGiftCashQuery(GiftType);

                InviteID = nInviteID;
                StartCoroutine(SetUserSendMessageQuery());
            }
            else
            {
                // Default claim: exactly one heart.
                int nHeart = MainRootScript.TotalHeart;
                nHeart++;
                MainRootScript.TotalHeart = nHeart;

                InviteID = nInviteID;

                StartCoroutine(SetUserSendMessageQuery());

                GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.MailboxAddHeart);

                UIStartRankScript.SetHeartSprite();
            }
        }
    }



    // Operate send table query
    public IEnumerator SetUserSendMessageQuery()
    {
        string RemoteScriptUrl = "http://www.gameserver.example/xe/APGame/v10/selectupdatequerywrapper.php";

        WWWForm PostForm = new WWWForm();
        // This claim's message: another claim may set InviteID before the reply comes.
        long nInviteID = InviteID;

        // Deletes the server row whose InviteCountID is the captured key.
        string query = string.Format("DELETE FROM AP_InviteFriendTableInfo WHERE InviteCountID={0}", nInviteID);

        PostForm.AddField("mswtype", "singlequery");
        PostForm.AddField("mswdatabase", "compass2012");
        PostForm.AddField("mswstatement", query);
        PostForm.AddField("mswdata", "n.d.");

        WWW wwwRequest = new WWW(RemoteScriptUrl, PostForm);
        yield return wwwRequest;

        // Only isDone gates the cleanup; the reply text is not read.
        if (wwwRequest.isDone)
        {

            // The ContainsKey check lets the removal be skipped when the entry is already gone.
            if (HeartMessageTableScript.dicMailboxTableList.ContainsKey(nInviteID))
            {
                HeartMessageTableScript.dicMailboxTableList[nInviteID].Release();

                HeartMessageTableScript.dicMailboxTableList.Remove(nInviteID);
            }

            // Every row is destroyed and rebuilt, so positions are renumbered from 0 and no gap is
            // left by the claimed row.
            SetHeartMessageRelease();
            SetMailbox();
        }
    }

    /// <summary>
    /// Credits every table entry at once, then opens the all-claim popup; entries are not removed
    /// from the table and no delete query is sent here.
    /// </summary>
    public void AllTakeHeart()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();

        if (HeartMessageTableScript.dicMailboxTableList.Count <= 0)
        {
            GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "수신함에 메세지가 없어요.");

        }
        else
        {

            foreach (KeyValuePair<long, UserMailboxTable> pair in HeartMessageTableScript.dicMailboxTableList)
            {
                // Type 3 entries follow the same order as a single claim (cash, gold, coin, else
                // one heart), with no caviar check.
                if (pair.Value.Invited == 3)
                {
                    if (pair.Value.GiftCash > 0)
                    {
                        MainRootScript.TotalCash += pair.Value.GiftCash;
                    }
                    else if (pair.Value.GiftGold > 0)
                    {
                        MainRootScript.TotalGold += pair.Value.GiftGold;
                    }
                    else if (pair.Value.GiftCoin > 0)
                    {
                        int nHeart = MainRootScript.TotalHeart;
                        nHeart += pair.Value.GiftCoin;
                        MainRootScript.TotalHeart = nHeart;
                    }
                    else
                    {
                        int nHeart = MainRootScript.TotalHeart;
                        nHeart++;
                        MainRootScript.TotalHeart = nHeart;
                    }
                }
                else
                {
                    // GiftCashType 1 to 6 adds the matching GiftCashN from the data manager to
                    // TotalCash and a fixed amount per type to PurchaseCash; for example, type 2
                    // adds GiftCash2 and 5500. A positive type outside 1 to 6 adds nothing, and 0
                    // or less adds one heart.
                    if (pair.Value.GiftCashType > 0)
                    {
                        if (pair.Value.GiftCashType == 1)
                        {
                            MainRootScript.TotalCash += DataManagerScript.GiftCash1;

                            int nPurchase = MainRootScript.PurchaseCash + 1100;
                            MainRootScript.PurchaseCash = nPurchase;
                        }
                        else if (pair.Value.GiftCashType == 2)
                        {
                            MainRootScript.TotalCash += DataManagerScript.GiftCash2;

                            int nPurchase = MainRootScript.PurchaseCash + 5500;
                            MainRootScript.PurchaseCash = nPurchase;
                        }
                        else if (pair.Value.GiftCashType == 3)
                        {
                            MainRootScript.TotalCash += DataManagerScript.GiftCash3;

                            int nPurchase = MainRootScript.PurchaseCash + 33000;
                            MainRootScript.PurchaseCash = nPurchase;
                        }
                        else if (pair.Value.GiftCashType == 4)
                        {
                            MainRootScript.TotalCash += DataManagerScript.GiftCash4;

                            int nPurchase = MainRootScript.PurchaseCash + 55000;
                            MainRootScript.PurchaseCash = nPurchase;
                        }
                        else if (pair.Value.GiftCashType == 5)
                        {
                            MainRootScript.TotalCash += DataManagerScript.GiftCash5;

                            int nPurchase = MainRootScript.PurchaseCash + 33000;
                            MainRootScript.PurchaseCash = nPurchase;
                        }
                        else if (pair.Value.GiftCashType == 6)
                        {
                            MainRootScript.TotalCash += DataManagerScript.GiftCash6;

                            int nPurchase = MainRootScript.PurchaseCash + 55000;
                            MainRootScript.PurchaseCash = nPurchase;
                        }
                    }
                    else
                    {
                        int nHeart = MainRootScript.TotalHeart;
                        nHeart++;
                        MainRootScript.TotalHeart = nHeart;
                    }
                }
            }

            GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.MailboxAllAddHeart);

            UIStartRankScript.SetHeartSprite();
        }
    }

    /// <summary>
    /// Destroys every row and empties the map; SetMailbox needs the map empty because Add throws on
    /// a key that already exists.
    /// </summary>
    public void SetHeartMessageRelease()
    {
        foreach (KeyValuePair<int, GameObject> pair in CurrentHeartMessageList)
        {
            GameObject HLRef = pair.Value;

            MailboxAddHeart HeartMessageInfo = HLRef.GetComponent<MailboxAddHeart>();
            HeartMessageInfo.Release();

            Destroy(HLRef);
            HLRef = null;
        }

        CurrentHeartMessageList.Clear();
    }

    /// <summary>
    /// Removes only rows whose bTreasure is false and keeps treasure rows under their old
    /// positions, so keys may then have gaps.
    /// </summary>
    public void SetTreasureHeartMessageRelease()
    {
        // Keys are collected first and removed after the loop, because removing from a Dictionary
        // while enumerating it throws.
        List<int> DictionaryKey = new List<int>();

        foreach (KeyValuePair<int, GameObject> pair in CurrentHeartMessageList)
        {
            GameObject HLRef = pair.Value;
            MailboxAddHeart HeartMessageInfo = HLRef.GetComponent<MailboxAddHeart>();

            if (HeartMessageInfo.bTreasure == false)
            {
                DictionaryKey.Add(pair.Key);

                HeartMessageInfo.Release();
                Destroy(HLRef);

                HLRef = null;
            }
        }

        for (int i = 0; i < DictionaryKey.Count; ++i)
            CurrentHeartMessageList.Remove(DictionaryKey[i]);
    }

    /// <summary>
    /// Same delete as SetUserSendMessageQuery, but it reads the InviteID field rather than a
    /// captured copy and does not rebuild the rows afterwards.
    /// </summary>
    public IEnumerator SetAllSendMessageQuery()
    {
        string RemoteScriptUrl = "http://www.gameserver.example/xe/APGame/v10/selectupdatequerywrapper.php";

        WWWForm PostForm = new WWWForm();

        string query = string.Format("DELETE FROM AP_InviteFriendTableInfo WHERE InviteCountID={0}", InviteID);

        PostForm.AddField("mswtype", "singlequery");
        PostForm.AddField("mswdatabase", "compass2012");
        PostForm.AddField("mswstatement", query);
        PostForm.AddField("mswdata", "n.d.");

        WWW wwwRequest = new WWW(RemoteScriptUrl, PostForm);
        yield return wwwRequest;

        if (wwwRequest.isDone)
        {

            if (HeartMessageTableScript.dicMailboxTableList.ContainsKey(InviteID))
            {
                HeartMessageTableScript.dicMailboxTableList[InviteID].Release();

                HeartMessageTableScript.dicMailboxTableList.Remove(InviteID);
            }
        }
    }

    /// <summary>
    /// Also resets bLoading, so a delete coroutine still running calls SetMailbox without
    /// rebuilding rows on a closed page.
    /// </summary>
    public void DestroyMailboxPage()
    {
        foreach (KeyValuePair<int, GameObject> pair in CurrentHeartMessageList)
        {
            GameObject HLRef = pair.Value;

            MailboxAddHeart HeartMessageInfo = HLRef.GetComponent<MailboxAddHeart>();
            HeartMessageInfo.Release();

            Destroy(HLRef);
            HLRef = null;
        }
        CurrentHeartMessageList.Clear();

        MailboxDragPanel = null;
        HeartMessageObject = null;
        bLoading = false;
    }

    /// <summary>
    /// Plays the button sound, then closes the current popup through the GUI manager, passing
    /// false.
    /// </summary>
    public void OnPopupClose()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();

        GUIManagerScript.ClosePrevPopup(false);
    }

    /// <summary>
    /// Rows are laid out downward from y = 122 in steps of 72, for example 122, 50, -22 for three
    /// entries, in the dictionary's enumeration order.
    /// </summary>
    public void SetMailbox()
    {
        if (bLoading == false)
            return;

        float y_offset = 122;
        Vector3 NormalScale = new Vector3(1, 1, 1);

        // With an empty table no rows are created and the list stays empty.
        if (HeartMessageTableScript.dicMailboxTableList.Count > 0)
        {
            int nPos = 0;
            foreach (KeyValuePair<long, UserMailboxTable> pair in HeartMessageTableScript.dicMailboxTableList)
            {
                Vector3 newPos = new Vector3(0, y_offset, 0);

                GameObject HLRef = Instantiate(HeartMessagePrefab) as GameObject;
                // Parenting to HeartMessageObject needs SetMailboxPage to have run; local scale
                // and position are set after parenting so they are relative to that parent.
                HLRef.transform.parent = HeartMessageObject.transform;
                HLRef.transform.localScale = NormalScale;
                HLRef.transform.localPosition = newPos;

                MailboxAddHeart MessageInfo = HLRef.GetComponent<MailboxAddHeart>();
                // MessagePos equals the map key, which MailboxAddHeart uses to find this row.
                MessageInfo.MessagePos = nPos;
                MessageInfo.bTestHeart = false;
                MessageInfo.GiftCashType = pair.Value.GiftCashType;
                // The entry and the row reference each other, and InviteCountID holds the entry's
                // table key.
                pair.Value.UIMailboxHeartScript = MessageInfo;
                MessageInfo.UserTableInfo = pair.Value;
                MessageInfo.InviteCountID = pair.Key;

                y_offset -= 72;

                CurrentHeartMessageList.Add(nPos, HLRef);
                nPos++;
            }

        }
    }

    /// <summary>
    /// Finds an active object by name and returns its UISprite; if Find returns null, the
    /// GetComponent call throws.
    /// </summary>
    UISprite GetSpriteObjectComponent(string ObjectName)
    {
        GameObject Go = GameObject.Find(ObjectName);
        return Go.GetComponent<UISprite>();
    }

    /// <summary>
    /// Entry point for opening the page: HeartMessageObject must be found and bLoading set before
    /// SetMailbox will build anything.
    /// </summary>
    public void SetMailboxPage()
    {
        HeartMessageObject = GameObject.Find("HeartMessageObject");

        bLoading = true;
        SetMailbox();
    }
}
