/*
 * Editor and fallback implementation of IAppsFlyerEvent that only writes events and stop requests
 * to the Unity log.
 */
using UnityEngine;

public class AppsFlyerEventStandaloneImpl : IAppsFlyerEvent
{
    public void trackEvent(string parameters)
    {
        Debug.Log(string.Format("AppsFlyerEvent=>  parameters:{0}【编辑模式】", parameters));
    }

    public void stopTracking()
    {
        Debug.Log("AppsFlyer Stop Tracking.");
    }
}
