/*
 * Sends Facebook events on Android by calling static Java methods on the UBridge class through
 * JNI, passing every argument as a string.
 */
using UnityEngine;

public class FacebookEventAndroidImpl : IFacebookEvent
{
    private static AndroidJavaClass sUBridgeJavaClass;
    private static AndroidJavaClass UBridgeJavaClass
    {
        get
        {
            // The Java class is looked up once, on first use, and cached in a static field.
            if (sUBridgeJavaClass == null)
            {
                sUBridgeJavaClass = new AndroidJavaClass("galtevio.utils.UBridge");
            }
            return sUBridgeJavaClass;
        }
    }

    public void logPurchaseEvent(string price, string currency)
    {
        UBridgeJavaClass.CallStatic("logFacebookPurchaseEvent", new object[]{price, currency});
    }

    public void logCustomEvent(string eventName, string parameters)
    {
        UBridgeJavaClass.CallStatic("logFacebookEvent", new object[] { eventName, parameters });
    }
}
