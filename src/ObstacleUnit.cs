using UnityEngine;

/// <summary>
/// 障碍物单元: one coloured piece of an obstacle.
/// </summary>
public class ObstacleUnit : MonoBehaviour
{
    public Transform m_CenterMark;
    public ObstacleConfig.ColorType m_Type;

    public virtual void SetColor(ObstacleConfig.ColorType type)
    {
        m_Type = type;
        GetComponent<Renderer>().material.color = ObstacleConfig.Instance.GetColor(type);
    }

    public virtual Vector3 GetCenter()
    {
        return transform.position;
    }
}
