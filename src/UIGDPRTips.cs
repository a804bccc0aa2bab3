using UnityEngine;

/// <summary>
/// Tells an EU user that a consent is missing. UIManager closes it when the consent window opens.
/// </summary>
public class UIGDPRTips : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }

    public void ButtonEvent_GDPR()
    {
        Common.PlaySoundEffect("Common:button");
        UIManager.Instance.OpenGDPRWin(0);
    }
}
