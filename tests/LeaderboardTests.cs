/*
 * Plays the main menu's leaderboard against a local leaderboard server and checks the text it
 * shows, the renaming popup, closing and row reuse, and how missing or odd replies are handled.
 * Open starts play with a stored best score, clicks the rank button and waits for loading to end;
 * Shown reads the board's texts as one string, whose first line is the player's own row.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : IDisposable
{
    IDisposable mServer;

    public void Dispose() { mServer?.Dispose(); }

    static GameObject Board { get { return UIMainMenu._instance.leaderBoard; } }
    static ItemLeaderboard[] Rows() { return Board.GetComponentsInChildren<ItemLeaderboard>(true); }
    static string Shown() { return Session.Run("texts LeaderBoard"); }

    static void Open(int best = 0)
    {
        Play.Start(() => PlayerPrefs.SetInt("RC_Score", best));
        Play.Run("click Btn_Rank");
        Wait();
    }

    static void Wait()
    {
        var loading = Board.GetComponentsInChildren<Text>().First(t => t.name == "Text_Loading");
        // This polls for up to 300 frames while the loading text is still shown, then runs 20 more
        // frames so rows and animations settle.
        for (int i = 0; i < 300 && loading.text == "Loading data..."; i++) Host.Step(Scenes.FRAME);
        Play.Run("frames 20");
    }

    [Fact]
    public void Open_ShowsRankedRowsAndOwnRow_CachesServerBest()
    {
        mServer = Scenes.StartLeaderboardServer(("Ann", 300), ("Guest", 150), ("Bob", 90));
        Open(100);
        // The server knows the player as Guest with 150, above the local 100, so the own row shows
        // rank 2 and 150 is stored as HighScore.
        Assert.Equal("Ranke Me: 2 Guest 150\n1 Ann 300\n2 Guest 150\n3 Bob 90", Shown());
        Assert.Equal(150f, PlayerPrefs.GetFloat("HighScore"));
    }

    [Fact]
    public void ChangeName_StoredAndOnlyOwnRowRenamed_ByRankAndScore()
    {
        mServer = Scenes.StartLeaderboardServer(("Ann", 300), ("Bob", 100));
        Open(100);
        Play.Run("click Btn_ChangeName", "type Zed", "click Btn_ConfirmName");
        // Only the player's own row takes the new name; Bob keeps his row with the same 100 score,
        // and the popup closes.
        Assert.Equal("Ranke Me: 3 Zed 100\n1 Ann 300\n2 Bob 100\n3 Zed 100", Shown());
        Assert.Equal("Zed", PlayerPrefs.GetString("USER_NAME"));
        Assert.False(Board.transform.Find("Border/ChangeNamePopup").gameObject.activeSelf);
    }

    [Fact]
    public void Close_ByButtonAndEscape_ShrinksThenHides_RowsReusedOnReopen()
    {
        var server = Scenes.StartLeaderboardServer(("Ann", 300));
        mServer = server;
        Open();
        var rows = Rows();
        Play.Run("click Btn_CloseBoard", "frames 8");
        // Eight frames in, the board is still active, but its border is shrinking; twenty more
        // frames hide it.
        Assert.True(Board.activeSelf && Board.transform.Find("Border").localScale.x < 1f);
        Play.Run("frames 20");
        Assert.False(Board.activeSelf);
        Assert.All(Board.transform.Find("Border/MyRank").GetComponentsInChildren<Text>(true), t => Assert.False(t.gameObject.activeSelf));

        // A new top score is added on the server before reopening, so the reply moves the player
        // down to rank 3.
        server.Submit(28, "Cid", 500);
        Session.FindButton("Btn_Rank").onClick.Invoke();
        Assert.Equal("Loading data...", Shown());
        Wait();
        Assert.Equal("Ranke Me: 3 Guest 0\n1 Cid 500\n2 Ann 300\n3 Guest 0", Shown());
        // The first two row objects are reused on reopening, and one more is added for the third
        // row.
        Assert.Equal(rows, Rows().Take(2));
        Assert.Equal(3, Rows().Length);
        Play.Run("key Escape", "frames 30");
        Assert.False(Board.activeSelf);
    }

    [Theory]
    [InlineData(null, "Data error!")]
    [InlineData("", "Data error!")]
    [InlineData("x{\"data\":[{\"stt\":7,\"name\":\"Eve\",\"score\":70,\"me\":true}]}y\n", "Ranke Me: 7 Eve 70\n7 Eve 70")]
    public void Reply_NoneOrEmptyIsDataError_FramedOneIsShown(string reply, string shown)
    {
        // A server is started and at once disposed only to get an address where nothing listens,
        // so a null reply means no server answers.
        using (var gone = new LeaderboardServer()) HTTPControllerScript.URL = gone.Url;
        if (reply != null)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(HTTPControllerScript.URL);
            listener.Start();
            // This listener answers a single request with the given text and then stops handling
            // requests.
            listener.BeginGetContext(r =>
            {
                var response = listener.EndGetContext(r).Response;
                response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
                response.Close();
            }, null);
            mServer = listener;
        }
        Open();
        // An empty body is a data error, while a JSON object with stray text before and after it
        // is still read.
        Assert.Equal(shown, Shown());
    }
}
