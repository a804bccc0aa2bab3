using UnityEngine;

/// <summary>
/// 障碍物配置: the four ring colours.
/// </summary>
public class ObstacleConfig : MonoBehaviour
{
    public enum ColorType
    {
        None,
        Red,
        Green,
        Yellow,
        Blue,
    }

    public static ObstacleConfig Instance { get; private set; }

    /// <summary>
    /// 颜色, one for each ColorType in order; None is white.
    /// </summary>
    public Color[] m_Colors = new Color[]
    {
        Color.white,
        new Color(0.96f, 0.26f, 0.36f),
        new Color(0.30f, 0.85f, 0.45f),
        new Color(1.00f, 0.82f, 0.20f),
        new Color(0.25f, 0.55f, 0.98f),
    };

    public void Init()
    {
        Instance = this;
    }

    public Color GetColor(ColorType type)
    {
        return m_Colors[(int)type];
    }
}
