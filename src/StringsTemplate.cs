/*
 * Builds the text table on first use and serves it by key, in the same lazy way as the skin table:
 * Dic fills it once and Tem looks an entry up.
 */
using System.Collections.Generic;

/// <summary>
/// Text table keyed "@1001" and so on.
/// </summary>
public class StringsTemplate
{
    public string key;
    public string text;

    public static Dictionary<string, StringsTemplate> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;
            // Entries with {0} are composite format strings; formatted with 2, the first one reads
            // "Log in 2 days to unlock".
            Add("@1001", "Log in {0} days to unlock");
            Add("@1002", "Score {0} in one game to unlock");
            Add("@1016", "OK");
            Add("@1017", "Log in to unlock");
            Add("@1023", "Make {0} perfect passes to unlock");
            Add("@1024", "Pass {0} rings to unlock");
            Add("@1025", "Reach level {0} to unlock");
        }
        return msData;
    }

    public static StringsTemplate Tem(string key)
    {
        StringsTemplate tem;
        if (Dic().TryGetValue(key, out tem))
            return tem;
        // A missing key gives null, not an exception.
        return null;
    }

    private static void Add(string key, string text)
    {
        msData.Add(key, new StringsTemplate { key = key, text = text });
    }

    protected static Dictionary<string, StringsTemplate> msData = new Dictionary<string, StringsTemplate>();
    protected static bool msIsInit = false;
}
