using System;
using System.IO;

/// <summary>
/// The start: GameScene built as the engine would load it, then one input line a step from
/// standard input, printing what the game logs and which windows are open.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string data = Path.Combine(Path.GetTempPath(), "ring-example-" + Environment.ProcessId);
        var leaderboard = Scenes.StartLeaderboardServer(("Ann", 300), ("Bob", 120), ("Cid", 45));
        Scenes.Start(data, true);
        Console.WriteLine("windows: " + string.Join(", ", Session.Windows()));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string result = Session.Run(line);
            if (result != null) Console.WriteLine(result);
        }
        leaderboard.Dispose();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}
