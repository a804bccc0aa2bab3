using UnityEngine;

/// <summary>
/// 速度线: the lines streaming past the camera, fast in the helix.
/// </summary>
public class SpeedLine : MonoBehaviour
{
    public GameObject m_Normal;
    public GameObject m_Fast;

    public void SetType(bool fast)
    {
        m_Normal.SetActive(!fast);
        m_Fast.SetActive(fast);
    }
}
