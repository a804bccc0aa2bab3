/*
 * Builds the skin table on first use and serves it by key: Dic fills the shared dictionary once,
 * guarded by msIsInit, and Tem looks one entry up through it.
 */
using System.Collections.Generic;

/// <summary>
/// Skin table. Unlocktype: 0 free, 1 login days, 2 best score, 4 level, 9 obstacles cleared,
/// 10 perfects; UnlockValue is the count needed.
/// </summary>
public class SkinConfigTemplate
{
    public string key;
    public int Unlocktype;
    public int UnlockValue;

    public static Dictionary<string, SkinConfigTemplate> Dic()
    {
        if (!msIsInit)
        {
            // Add throws on a key that is already present, so each key may be listed only once
            // here.
            msIsInit = true;
            Add("Ball_1", 0, 0);
            Add("Ball_2", 1, 2);
            Add("Ball_3", 2, 100);
            Add("Ball_4", 4, 10);
            Add("Ball_5", 9, 200);
            Add("Ball_6", 10, 30);
        }
        return msData;
    }

    public static SkinConfigTemplate Tem(string key)
    {
        SkinConfigTemplate tem;
        if (Dic().TryGetValue(key, out tem))
            return tem;
        // An unknown key gives null rather than an exception, so callers must check the result.
        return null;
    }

    private static void Add(string key, int unlocktype, int unlockValue)
    {
        msData.Add(key, new SkinConfigTemplate { key = key, Unlocktype = unlocktype, UnlockValue = unlockValue });
    }

    protected static Dictionary<string, SkinConfigTemplate> msData = new Dictionary<string, SkinConfigTemplate>();
    protected static bool msIsInit = false;
}
