/*
 * Sells pearl gift packages for another player on Android. SetGiftPopupPage records the
 * recipient's unique name. Each buy button plays the button sound and passes a product ID, title
 * and message to the current Android activity's SetPurchaseQuestion method. SetPurchaseitem
 * forwards a purchase ID with the stored recipient to the GUI manager's PurchaseGiftCashQuery.
 */
using UnityEngine;

public class UIGiftPearl : MonoBehaviour
{
	private void Start()
	{
		this.GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
		// Start fills the two product IDs, replacing any values set on the public array; buttons 1
		// and 2 use indexes 0 and 1.
		this.GiftCash_pID[0] = "0901232261";
		this.GiftCash_pID[1] = "0901232262";
	}

	public void SetPurchaseQuestion(string item, string title, string message)
	{
		// Goes through Unity's JNI bridge to the running activity, so this works only in an
		// Android player.
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("SetPurchaseQuestion", new object[]
		{
			item,
			title,
			message
		});
	}

	public void SetPurchaseitem(string PurchaseID)
	{
		// Sends the name stored by the last SetGiftPopupPage, which is the empty string before any
		// such call.
		this.GUIManagerScript.PurchaseGiftCashQuery(PurchaseID, this.ReceiveUniqueName);
	}

	public void OnGiftPearlBuyClick1()
	{
		GameObject gameObject = GameObject.Find("GUISound");
		GUISound component = gameObject.GetComponent<GUISound>();
		component.UIButtonSound();
		string title = "진주 450개 선물하기";
		string message = "진주 450개를 선물하기 상품을 구매하시면 현금 33000원이 결제됩니다. 구매하시겠습니까?";
		this.SetPurchaseQuestion(this.GiftCash_pID[0], title, message);
	}

	public void OnGiftPearlBuyClick2()
	{
		GameObject gameObject = GameObject.Find("GUISound");
		GUISound component = gameObject.GetComponent<GUISound>();
		component.UIButtonSound();
		string title = "진주 850개 선물하기";
		string message = "진주 850개를 선물하기 상품을 구매하시면 현금 55000원이 결제됩니다. 구매하시겠습니까?";
		this.SetPurchaseQuestion(this.GiftCash_pID[1], title, message);
	}

	public void DestroyGiftPage()
	{
		this.GiftPopupObject = null;
	}

	public void SetGiftPopupPage(string UniqueName)
	{
		this.ReceiveUniqueName = UniqueName;
		this.GiftPopupObject = GameObject.Find("GiftPopupObject");
	}

	private GameGUIManager GUIManagerScript;

	private GameObject GiftPopupObject;

	private string ReceiveUniqueName = string.Empty;

	public string[] GiftCash_pID = new string[2];
}
