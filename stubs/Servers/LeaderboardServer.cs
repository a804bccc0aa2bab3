// Stand-in for the game's leaderboard server: a small HTTP server on 127.0.0.1 (a free port). Each
// post (form fields score, name, mode) is kept as that name's best score in that mode, and answered
// with the mode's rows ranked by score (ties in the order first posted): the top ten, or the top
// nine and the poster's own row when it ranks lower; each row is stt (rank), name, score and me
// (the poster's own). The JSON object is framed as "[...]" and a line end; a post that lacks a
// field is answered 400 with nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public partial class LeaderboardServer : IDisposable
{
    const int ROWS = 10;
    readonly HttpListener m_Listener = new HttpListener();
    // Per mode, each name with its best score, in the order first posted.
    readonly Dictionary<int, List<KeyValuePair<string, int>>> m_Scores = new Dictionary<int, List<KeyValuePair<string, int>>>();

    public string Url { get; private set; }

    public LeaderboardServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        m_Listener.Prefixes.Add(Url);
        m_Listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await m_Listener.GetContextAsync(); }
            catch (Exception) { return; }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        string body;
        using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
        var form = HttpUtility.ParseQueryString(body);
        string reply = string.Empty;
        int score, mode;
        if (form["name"] != null && int.TryParse(form["score"], out score) && int.TryParse(form["mode"], out mode))
            reply = "[" + Submit(mode, form["name"], score) + "]\n";
        else
            context.Response.StatusCode = 400;
        byte[] bytes = Encoding.UTF8.GetBytes(reply);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    /// <summary>
    /// A post: keeps the score as the name's best in the mode and returns the rows answered to it.
    /// The example and tests also call it for the scores other players posted before.
    /// </summary>
    public string Submit(int mode, string name, int score)
    {
        lock (m_Scores)
        {
            List<KeyValuePair<string, int>> scores;
            if (!m_Scores.TryGetValue(mode, out scores)) m_Scores[mode] = scores = new List<KeyValuePair<string, int>>();
            int index = scores.FindIndex(s => s.Key == name);
            if (index < 0) scores.Add(new KeyValuePair<string, int>(name, score));
            else if (score > scores[index].Value) scores[index] = new KeyValuePair<string, int>(name, score);
            var ranked = scores.OrderByDescending(s => s.Value).Select((s, i) => new { stt = i + 1, name = s.Key, score = s.Value, me = s.Key == name }).ToList();
            var rows = ranked.Take(ROWS).ToList();
            if (!rows.Any(r => r.me)) rows = rows.Take(ROWS - 1).Concat(ranked.Where(r => r.me)).ToList();
            return JsonSerializer.Serialize(new { data = rows });
        }
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
