using UnityEngine;

public class ObstacleHelix : ObstacleBase
{
    public Bounds m_Bounds;
}
