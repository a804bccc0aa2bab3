using UnityEngine;

/// <summary>
/// 玩家球
/// </summary>
public class PlayerBall : MonoBehaviour
{
    public ObstacleConfig.ColorType m_ColorType;

    public bool IsInPerfect { get; private set; }

    public void Move(Transform rotatePoint, float rotate, float rotate01)
    {
    }

    public void SetColor()
    {
    }

    public void Rebirth()
    {
    }
}
