/*
 * Android implementation of IAppsFlyerEvent. It forwards event strings and stop requests as static
 * calls on the Java class wj.utils.UBridge, which is created on first use and cached in a static
 * field.
 */
using UnityEngine;

public class AppsFlyerEventAndroidImpl : IAppsFlyerEvent
{
    static AndroidJavaClass sUBridgeJavaClass;
    static AndroidJavaClass UBridgeJavaClass
    {
        get
        {
            if (sUBridgeJavaClass == null)
                sUBridgeJavaClass = new AndroidJavaClass("wj.utils.UBridge");
            return sUBridgeJavaClass;
        }
    }

    public void trackEvent(string parameters)
    {
        UBridgeJavaClass.CallStatic("trackAppsFlyerEvent", parameters);
    }

    public void stopTracking()
    {

        UBridgeJavaClass.CallStatic("stopAppsFlyerTracking");
        Debug.Log("Android Stop AppsFlyer Tracking.");
    }
}
