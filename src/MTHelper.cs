using System.Collections.Generic;

/// <summary>
/// Game tracking: events with their values go to AppsFlyer and Facebook.
/// </summary>
public static class MTHelper
{
    /// <summary>
    /// Runs started in this session.
    /// </summary>
    public static int Level = 0;

    /// <summary>
    /// The values are sent in order as "p0", "p1", ...
    /// </summary>
    public static void Track(string eventName, params object[] values)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        for (int i = 0; i < values.Length; i++)
        {
            parameters["p" + i] = values[i] == null ? string.Empty : values[i].ToString();
        }
        AppsFlyerEventHelper.LogCustomEvent(eventName, parameters);
        FacebookEventHelper.LogCustomEvent(eventName, parameters);
    }

    public static void TrackAppsflyerAndFacebook(string eventName)
    {
        AppsFlyerEventHelper.LogCustomEvent(eventName);
        FacebookEventHelper.LogCustomEvent(eventName);
    }
}
