using System.Collections.Generic;

public class FacebookEventHelper
{
    private static IFacebookEvent sFacebookEvent;
    private static IFacebookEvent facebookEvent
    {
        get
        {
            if (sFacebookEvent == null)
            {
                // Made once on first use, for the platform of the build.
#if UNITY_EDITOR
                sFacebookEvent = new FacebookEventStandaloneImpl();
#elif UNITY_ANDROID
                sFacebookEvent = new FacebookEventAndroidImpl();
#elif UNITY_IOS
                sFacebookEvent = new FacebookEventIosImpl();
#else
                sFacebookEvent = new FacebookEventStandaloneImpl();
#endif
            }
            return sFacebookEvent;
        }
    }

    public static void LogCustomEvent(string eventName, Dictionary<string, string> parameters)
    {
        string str = string.Empty;
        if (parameters != null)
        {
            foreach (var kv in parameters)
            {
                // Flattens pairs into one comma list, e.g. {a:1, b:2} gives "a,1,b,2," and then
                // "a,1,b,2" after the trailing comma goes. A null or empty dictionary gives an
                // empty string.
                str += string.Format("{0},{1},", kv.Key, kv.Value);
            }
            if (str != string.Empty)
            {
                str = str.Remove(str.Length - 1);   
            }
        }
        facebookEvent.logCustomEvent(eventName, str);
    }

    public static void LogCustomEvent(string eventName, string key, string value)
    {
        // A null key throws ArgumentNullException from Dictionary.
        LogCustomEvent(eventName, new  Dictionary<string, string>(1){ {key, value} });
    }

    public static void LogCustomEvent(string eventName)
    {
        LogCustomEvent(eventName, null);
    }

    public static void LogPurchaseEvent(string price, string currency)
    {
        facebookEvent.logPurchaseEvent(price, currency);
    }
}
