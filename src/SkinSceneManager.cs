using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 皮肤场景管理. The static part keeps which skins the player has already been told about, in
/// "RC_SkinSeen" as keys joined by ",".
/// </summary>
public class SkinSceneManager : MonoBehaviour
{
    private const string KEY_SKIN_SEEN = "RC_SkinSeen";

    public static SkinSceneManager Instance { get; private set; }

    /// <summary>
    /// (unlocked, condition text) of the skin the carousel entered.
    /// </summary>
    public event System.Action<bool, string> OnSelectSkinEvent;

    void Awake()
    {
        Instance = this;
    }

    public void MoveToSelectSkin()
    {
    }

    public void SetSkin()
    {
    }

    #region Unlock
    /// <summary>
    /// 解锁条件: each type reads its own counter.
    /// </summary>
    public static bool IsUnlock(SkinConfigTemplate skin)
    {
        switch (skin.Unlocktype)
        {
            case 0:
                return true;
            case 1:
                return GameData.GetLoginDays() >= skin.UnlockValue;
            case 2:
                return GameData.GetScoreBest() >= skin.UnlockValue;
            case 4:
                return GameData.GetLevelCurrent() >= skin.UnlockValue;
            case 9:
                return GameData.GetObstacleClear() >= skin.UnlockValue;
            case 10:
                return GameData.GetPerfectNum() >= skin.UnlockValue;
            default:
                return false;
        }
    }

    /// <summary>
    /// At start-up, skins that are already unlocked count as seen.
    /// </summary>
    public static void InitUnlockSkin()
    {
        List<string> seen = GetSeenSkins();
        foreach (var skin in SkinConfigTemplate.Dic().Values)
        {
            if (IsUnlock(skin) && !seen.Contains(skin.key))
                seen.Add(skin.key);
        }
        SetSeenSkins(seen);
    }

    /// <summary>
    /// The next skin unlocked since the last call, marked as seen; null when there is none.
    /// </summary>
    public static SkinConfigTemplate CheckNewSkinUnlock()
    {
        List<string> seen = GetSeenSkins();
        foreach (var skin in SkinConfigTemplate.Dic().Values)
        {
            if (IsUnlock(skin) && !seen.Contains(skin.key))
            {
                seen.Add(skin.key);
                SetSeenSkins(seen);
                return skin;
            }
        }
        return null;
    }

    private static List<string> GetSeenSkins()
    {
        string seen = PlayerPrefs.GetString(KEY_SKIN_SEEN, string.Empty);
        return new List<string>(seen.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    private static void SetSeenSkins(List<string> seen)
    {
        PlayerPrefs.SetString(KEY_SKIN_SEEN, string.Join(",", seen.ToArray()));
        PlayerPrefs.Save();
    }
    #endregion
}
