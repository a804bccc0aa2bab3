using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerEventHelper
{
    static IAppsFlyerEvent sAppsFlyerEvent;
    static IAppsFlyerEvent appsFlyerEvent
    {
        get
        {
            if (sAppsFlyerEvent == null)
            {
#if UNITY_EDITOR
                sAppsFlyerEvent = new AppsFlyerEventStandaloneImpl();
#elif UNITY_ANDROID
                sAppsFlyerEvent = new AppsFlyerEventAndroidImpl();
#elif UNITY_IOS
                sAppsFlyerEvent = new AppsFlyerEventIosImpl();
#else
                sAppsFlyerEvent = new AppsFlyerEventStandaloneImpl();
#endif
            }
            return sAppsFlyerEvent;
        }
    }

    public static void LogCustomEvent(string eventName, Dictionary<string, string> parameters)
    {
        string eventInfo = eventName;
        if (parameters != null) {
            foreach (KeyValuePair<string, string> keyValue in parameters)
            {
                eventInfo += string.Format(",{0},{1}", keyValue.Key, keyValue.Value);
            }
        }
        appsFlyerEvent.trackEvent(eventInfo);
    }

    public static void LogCustomEvent(string eventName, string key, string value)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>(1);
        dict[key] = value;
        LogCustomEvent(eventName, dict);
    }

    public static void LogCustomEvent(string eventName)
    {
        LogCustomEvent(eventName, null);
    }

    public static void LogPurchaseEvent(int revenue, string content_type, string content_id, string currency)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["af_revenue"] = revenue.ToString();
        parameters["af_content_type"] = content_type;
        parameters["af_content_id"] = content_id;
        parameters["af_currency"] = currency;
        LogCustomEvent("af_purchase", parameters);
    }

    public static void stopTracking()
    {
        appsFlyerEvent.stopTracking();
    }
}
