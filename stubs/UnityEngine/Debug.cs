// Stand-in for UnityEngine.Debug: the engine's console. Every line is kept in History and, while
// Echo is on, written to standard output, so the example prints what the game logs and tests read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Debug
    {
        public static readonly List<string> History = new List<string>();
        public static bool Echo = true;

        static void Write(string kind, object message)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            History.Add(line);
            if (Echo) System.Console.WriteLine(line);
        }

        public static void Log(object message) { Write(string.Empty, message); }
        public static void LogFormat(string format, params object[] args) { Write(string.Empty, string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(System.Exception exception) { Write("Exception: ", exception); }
    }
}
