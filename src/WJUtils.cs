using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Helpers of the WJ framework: hierarchy search, prefab loading, maths, and the calls that go to
/// the device through the native bridge.
/// </summary>
public static class WJUtils
{
    /// <summary>
    /// The native side asks for the GDPR consent dialog.
    /// </summary>
    public static event ED_Void OnShowGDPRDialog;

    private static AndroidJavaClass sUBridgeJavaClass;
    private static AndroidJavaClass UBridgeJavaClass
    {
        get
        {
            if (sUBridgeJavaClass == null)
                sUBridgeJavaClass = new AndroidJavaClass("wj.utils.UBridge");
            return sUBridgeJavaClass;
        }
    }

    private static float[] sSinTable;

    #region Hierarchy
    /// <summary>
    /// Searches the children of root, inactive ones too, depth first.
    /// </summary>
    public static GameObject FindGameObjectByName(GameObject root, string name)
    {
        foreach (Transform child in root.transform)
        {
            if (child.name == name)
                return child.gameObject;
            GameObject found = FindGameObjectByName(child.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static T FindComponent<T>(GameObject root, string name) where T : Component
    {
        GameObject obj = FindGameObjectByName(root, name);
        return obj == null ? null : obj.GetComponent<T>();
    }

    /// <summary>
    /// Puts child under parent on the parent's layer; resetTransform clears its local transform.
    /// </summary>
    public static void AddChild(GameObject parent, GameObject child, bool resetTransform)
    {
        child.transform.SetParent(parent.transform, false);
        child.layer = parent.layer;
        if (resetTransform)
        {
            child.transform.localPosition = Vector3.zero;
            child.transform.localRotation = Quaternion.identity;
            child.transform.localScale = Vector3.one;
        }
    }

    public static GameObject InstantiatePrefab(string path, GameObject parent = null)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError("Prefab not found: " + path);
            return null;
        }
        GameObject obj = Object.Instantiate(prefab);
        if (parent != null)
            AddChild(parent, obj, false);
        return obj;
    }

    public static GameObject InstantiatePrefab(string path, Vector3 position, Quaternion rotation, GameObject parent)
    {
        GameObject obj = InstantiatePrefab(path, parent);
        if (obj == null)
            return null;
        obj.transform.localPosition = position;
        obj.transform.localRotation = rotation;
        return obj;
    }
    #endregion

    #region Math
    /// <summary>
    /// Sine of an angle in degrees, read from a table of whole degrees.
    /// </summary>
    public static float HighPerformanceSin(float degree)
    {
        if (sSinTable == null)
        {
            sSinTable = new float[360];
            for (int i = 0; i < 360; i++)
                sSinTable[i] = Mathf.Sin(i * Mathf.Deg2Rad);
        }
        return sSinTable[((int)degree % 360 + 360) % 360];
    }

    /// <summary>
    /// dp to pixels at the screen's density (160 dpi is one pixel a dp).
    /// </summary>
    public static Vector2 Dp2Pixel(Vector2 dp)
    {
        float dpi = Screen.dpi > 0 ? Screen.dpi : 160f;
        return dp * (dpi / 160f);
    }

    /// <summary>
    /// Angle from one direction to the other, signed by the turn about the up axis.
    /// </summary>
    public static float CalcIncludedAngle(Vector3 from, Vector3 to)
    {
        float angle = Vector3.Angle(from, to);
        return Vector3.Cross(from, to).y < 0 ? -angle : angle;
    }
    #endregion

    #region Device
    public static string GetDeviceUID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static bool IsMoreGameEnabled()
    {
        return UBridgeJavaClass.CallStatic<bool>("isMoreGameEnabled");
    }

    public static void ShowMoreGameDialog(string appleId, string url)
    {
        UBridgeJavaClass.CallStatic("showMoreGameDialog", url);
    }

    public static void GameCenterShowLeaderBoard()
    {
        UBridgeJavaClass.CallStatic("showLeaderBoard");
    }

    public static void RegisterNotification()
    {
        UBridgeJavaClass.CallStatic("registerNotification");
    }

    public static void ShowRateDialog()
    {
        UBridgeJavaClass.CallStatic("showRateDialog");
    }

    public static void setGDPRAdsConsent(bool consent)
    {
        UBridgeJavaClass.CallStatic("setGDPRAdsConsent", consent);
    }

    public static void HideAds()
    {
        Advertisement.Banner.Hide();
    }

    public static void ShowGDPRDialog()
    {
        if (OnShowGDPRDialog != null)
            OnShowGDPRDialog();
    }
    #endregion
}
