using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the example's GameScene on a fresh engine and a data folder of its own, and runs
/// session lines as the example does.
/// </summary>
static class Play
{
    public static void Start(Action setUp = null)
    {
        Scenes.Start(Path.Combine(Path.GetTempPath(), "ring-tests", Guid.NewGuid().ToString("N")), false, setUp);
    }

    public static void Run(params string[] lines)
    {
        foreach (var line in lines) Session.Run(line);
    }

    public static string[] Windows()
    {
        return Session.Windows().ToArray();
    }

    public static bool Logged(string text)
    {
        return Debug.History.Any(l => l.Contains(text));
    }
}
