using UnityEngine;

/// <summary>
/// 完美证明螺旋: the ball runs through it without steering and scores once out.
/// </summary>
public class ObstacleHelix : ObstacleBase
{
    /// <summary>
    /// 范围, local: the helix runs from its position back towards the player
    /// </summary>
    public Bounds m_Bounds;

    /// <summary>
    /// 完美证明得分
    /// </summary>
    public int m_PerfectScore = 10;

    private bool m_bEnter = false;

    protected override void SuperAwake()
    {
    }

    protected override void OnPlayerApproach(PlayerBall player, Vector3 local)
    {
        if (!m_bEnter && local.z <= m_Bounds.max.z)
        {
            m_bEnter = true;
            player.IsInPerfect = true;
            GameSceneManager.Instance.SetSpeedParticleType(true);
            CameraMotion.Instance.FOVLerp(75, 0.5f);
        }
    }

    protected override void OnPlayerCross(Vector3 local)
    {
        GameSceneManager gsm = GameSceneManager.Instance;
        PlayerBall.Instance.IsInPerfect = false;
        gsm.SetSpeedParticleType(false);
        CameraMotion.Instance.FOVLerp(60, 0.5f);
        gsm.List_CurrentObstacle.Remove(this);
        gsm.ResetPower();
        gsm.AddScore(0, m_PerfectScore);
        PlayerBall.Instance.SetColor();
        Destroy(gameObject);
    }
}
