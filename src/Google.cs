/*
 * Bridges Unity to an Android in-app billing plugin that lives on the current Unity activity.
 * Start waits one second, then Initiate fetches the activity and sends it InAppInit once.
 * CallPaymentRequest stores the success and cancel callbacks in static fields and asks the
 * activity to buy the product at the given index. Log and PurchaseComplete receive string messages
 * and can invoke the stored cancel callback. ConsumeComplete parses a Sku from JSON, passes it to
 * the stored billing callback, then clears that callback. CallPaymentRequest uses AndroidPlugin
 * directly, so Initiate must have set it first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json;

public class Google : MonoBehaviour
{
    //.. Purchase Section start ...................................            
    static PayBilling mBilling;
    static BillingCancel mCancel;
    static string AppID;

    IEnumerator Start()
    {
        // The one-second wait delays plugin setup until after the component has started.
        yield return new WaitForSeconds(1.0f);
        Initiate();
    }

    static AndroidJavaObject AndroidPlugin = null;
    static string GoogleKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    public static string[] PayItemID = new string[5] { "pid0001", "pid0002", "pid0003", "pid0004", "pid0005" };
    #region Functions

    //.. Funtions Start ..............................................................................................             
    static bool Initiate()
    {
        // Attaches the calling thread to the JVM before any JNI call is made.
        AndroidJNI.AttachCurrentThread();

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (jc != null)
        {
            // AndroidPlugin is static and shared by every instance, so this guard sends InAppInit
            // only the first time.
            if (AndroidPlugin == null)
            {
                AndroidPlugin = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidPlugin.Call("InAppInit", GoogleKey, true);
            }
            jc.Dispose();
            
            if (AndroidPlugin == null)
                return false;

            return true;
        }
        return false;
    }

    public static void CallPaymentRequest(int ItemID, string TID, PayBilling pBilling, BillingCancel pCancel)
    {
        mCancel = pCancel;
        mBilling = pBilling;
        // ItemID indexes PayItemID, so valid values are 0 to 4; for example, 2 requests "pid0003".
        // TID is passed through unchanged as the second argument.
        AndroidPlugin.Call("InAppBuyItem", PayItemID[ItemID], TID);
    }
    #endregion

    // 구글 공통 로그 -------------------------------------
    public void Log(string str)
    {
        Debug.Log(str);
        // Only these five exact texts trigger the cancel callback; any other text is just logged.
        if(str == "결제실패" || str == "인벤토리 로딩 실패" || str == "Helper 삭제됨." || str == "아이템 소비 실패" || str == "아이템 소비 에러")
        {
            mCancel();
        }
    }

    // 구글 결제 완료 -------------------------------------
    public struct Verification
    {
        public string orderId;
        public string packageName;
        public string productID;
        public string purchaseTime;
        public string purchaseState;
        public string developerPayload;
        public string purchaseToken;
    }

    public void PurchaseComplete(string strParam)
    {
        mCancel();
    }

    // 구글 소비 완료 -------------------------------------
    public struct ConsumeData
    {
        public string PurchaseData;
        public string Signature;
    }

    public void ConsumeComplete(string strParam)
    {
        // strParam must be JSON with a Sku field; for example, {"Sku":"pid0001"} passes "pid0001"
        // to the callback.
        var info = JsonConvert.DeserializeObject<ConsumeInfo>(strParam);
        mBilling(info.Sku);
        // Clearing the callback ties each success report to a single CallPaymentRequest.
        mBilling = null;
    }
}

/// <summary>
/// Carries only the Sku read from the consume-complete JSON; Json.NET ignores other fields by
/// default.
/// </summary>
internal class ConsumeInfo
{
    public string Sku;
}
