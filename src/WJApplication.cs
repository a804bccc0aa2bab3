using UnityEngine;

/// <summary>
/// Application object of the WJ framework. It lives across scenes and receives the messages the
/// native side sends to it.
/// </summary>
public class WJApplication : MonoBehaviour
{
    private static WJApplication sInstance;

    private void Awake()
    {
        // A scene loaded again brings its own application object; the one kept alive stays.
        if (sInstance != null)
        {
            Destroy(gameObject);
            return;
        }
        sInstance = this;
        this.SuperOnAwake();
    }

    protected virtual void SuperOnAwake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Sent by the native side when the device is in a region that needs GDPR consent.
    /// </summary>
    private void onShowGDPRDialog(string param)
    {
        WJUtils.ShowGDPRDialog();
    }
}
