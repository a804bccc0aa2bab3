/// <summary>
/// One AppsFlyer target per platform; AppsFlyerEventHelper picks it.
/// </summary>
public interface IAppsFlyerEvent
{
    void trackEvent(string parameters);

    void stopTracking();
}
