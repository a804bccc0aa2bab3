using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Talks to the leaderboard server.
/// </summary>
public static class HTTPControllerScript
{
    /// <summary>
    /// The leaderboard server's address.
    /// </summary>
    public static string URL = "http://127.0.0.1:8080/";

    /// <summary>
    /// Posts the score under the name and mode, and hands back the server's reply text, or an
    /// empty text when the request fails.
    /// </summary>
    public static IEnumerator SubmitScore(int score, string name, int modeId, System.Action<string> onResult)
    {
        WWWForm form = new WWWForm();
        form.AddField("score", score);
        form.AddField("name", name);
        form.AddField("mode", modeId);

        using (UnityWebRequest www = UnityWebRequest.Post(URL, form))
        {
            yield return www.SendWebRequest();

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("SubmitScore error: " + www.error);
                onResult(string.Empty);
            }
            else
            {
                onResult(www.downloadHandler.text);
            }
        }
    }
}
