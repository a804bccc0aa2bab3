// Stand-ins for UnityEngine.Screen, Application, SystemInfo, QualitySettings and Handheld: device and
// platform values are settings that the example and tests set; OpenURL and Vibrate are logged.
using System.IO;

namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width = 720, height = 1280;
        public static float dpi = 320f;
        internal static void Reset() { width = 720; height = 1280; dpi = 320f; }
    }

    public static partial class Application
    {
        static readonly string s_Root = Path.Combine(Path.GetTempPath(), "unity-stand-in");
        public static string persistentDataPath, streamingAssetsPath, version;
        public static bool isPlaying = true;

        static Application() { Reset(); }
        internal static void Reset()
        {
            // Unity builds persistentDataPath from the user's data folder and the app's company
            // and product names; here it sits under the temp folder.
            persistentDataPath = Path.Combine(s_Root, "persistent");
            streamingAssetsPath = Path.Combine(s_Root, "StreamingAssets");
            version = "1.0.0";
            isPlaying = true;
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static partial class SystemInfo
    {
        public static string deviceUniqueIdentifier = "stand-in-device";
    }

    public static partial class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static partial class Handheld
    {
        public static int vibrations;
        public static void Vibrate() { vibrations++; Debug.Log("Handheld.Vibrate"); }
    }
}
