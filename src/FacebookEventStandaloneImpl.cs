/*
 * Writes Facebook events to the Unity console instead of sending them, for the editor and other
 * platforms.
 */
using UnityEngine;

public class FacebookEventStandaloneImpl : IFacebookEvent
{

    public void logPurchaseEvent(string price, string currency)
    {
        Debug.Log(string.Format("price:{0} - currency:{1}【编辑模式】", price, currency));
    }

    public void logCustomEvent(string eventName, string parameters)
    {
        Debug.Log(string.Format("eventName:{0} - parameters:{1}【编辑模式】", eventName, parameters));
    }
}
