// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. An ad is ready unless
// the setting Ready is turned off; what was shown is kept in Shown so a run can read it.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static partial class Advertisement
    {
        public static bool Ready = true;
        public static readonly List<string> Shown = new List<string>();

        public static bool IsReady() { return Ready; }
        public static bool IsReady(string placementId) { return Ready; }

        public static void Show(string placementId)
        {
            Shown.Add(placementId);
            Debug.Log("[Ads] show " + placementId);
        }

        public static partial class Banner
        {
            public static bool IsShowing;
            public static void Show(string placementId) { IsShowing = true; Debug.Log("[Ads] show banner " + placementId); }
            public static void Hide() { IsShowing = false; Debug.Log("[Ads] banner hidden"); }
        }

        public static void Reset()
        {
            Ready = true;
            Shown.Clear();
            Banner.IsShowing = false;
        }
    }
}
