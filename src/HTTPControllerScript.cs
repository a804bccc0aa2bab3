using System.Collections;

/// <summary>
/// Talks to the leaderboard server.
/// </summary>
public static class HTTPControllerScript
{
    public static IEnumerator SubmitScore(int score, string name, int modeId, System.Action<string> onResult)
    {
        yield break;
    }
}
