using UnityEngine;

/// <summary>
/// 关卡完成: the line after a level's last obstacle.
/// </summary>
public class LevelComplete : MonoBehaviour
{
    private bool m_bReach = false;

    void Update()
    {
        PlayerBall player = PlayerBall.Instance;
        if (m_bReach || player == null || !player.gameObject.activeSelf)
            return;
        // It faces the player, so the ball reaches it at its plane.
        if (transform.InverseTransformPoint(player.transform.position).z > 0)
            return;
        m_bReach = true;
        GameSceneManager.Instance.ChangeLevel();
    }
}
