using UnityEngine;

/// <summary>
/// GDPR consent window.
/// </summary>
public class UIGDPR : MonoBehaviour
{
    private System.Action m_OnClose;

    public void Open(int page, System.Action onClose)
    {
        m_OnClose = onClose;
    }

    public void Close()
    {
        Destroy(gameObject);
        if (m_OnClose != null)
            m_OnClose();
    }
}
