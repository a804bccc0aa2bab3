using UnityEngine;

/// <summary>
/// Game-wide shortcuts: sound effects by "Group:name", the purchase record and the first rating
/// prompt.
/// </summary>
public static class Common
{
    /// <summary>
    /// "Common:button" plays Resources "Audio/Common/button" through WJSound2D.
    /// </summary>
    public static void PlaySoundEffect(string name)
    {
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + name.Replace(':', '/'));
        WJSound2D.PlayEffect(clip, false);
    }

    /// <summary>
    /// Purchaser records "RemoveAds" when the purchase is paid.
    /// </summary>
    public static bool IsInAppPurchased()
    {
        return PlayerPrefs.HasKey("RemoveAds");
    }

    /// <summary>
    /// Asks for a rating once; "first_rate_show" marks that it was asked.
    /// </summary>
    public static void ShowFirstTimeRate()
    {
        if (PlayerPrefs.GetInt("first_rate_show", 0) == 1)
            return;
        PlayerPrefs.SetInt("first_rate_show", 1);
        PlayerPrefs.Save();
        WJUtils.ShowRateDialog();
    }
}
