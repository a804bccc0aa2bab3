using UnityEngine;

/// <summary>
/// PlayerPrefs by key, saved at once.
/// </summary>
public static class PlayerPrefsController
{
    public static string GetStringData(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetStringData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
