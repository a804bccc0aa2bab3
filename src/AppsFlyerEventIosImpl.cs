/*
 * iOS implementation of IAppsFlyerEvent that passes event strings and stop requests to native
 * functions linked into the app through __Internal.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class AppsFlyerEventIosImpl : IAppsFlyerEvent
{
    [DllImport("__Internal")]
    private static extern void _trackAppsFlyerEvent(string parameters);

    public void trackEvent(string parameters)
    {
        _trackAppsFlyerEvent(parameters);
    }

    [DllImport("__Internal")]
    private static extern void _stopTracking();

    public void stopTracking()
    {
        _stopTracking();
    }
}
