using UnityEngine;

/// <summary>
/// Tells an EU user that a consent is missing.
/// </summary>
public class UIGDPRTips : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
