/*
 * Forwards Facebook events on iOS to native functions linked into the app, sending null instead of
 * an empty parameters string.
 */
using System.Runtime.InteropServices;

public class FacebookEventIosImpl : IFacebookEvent
{
    [DllImport("__Internal")]
    private static extern void _logCustomEvent(string eventName, string parameters);
    [DllImport("__Internal")]
    private static extern void _logPurchaseEvent(string price, string currency);


    public void logPurchaseEvent(string price, string currency)
    {
        _logPurchaseEvent(price, currency);
    }

    public void logCustomEvent(string eventName, string parameters)
    {
        _logCustomEvent(eventName, parameters == string.Empty ? null : parameters);
    }
}
