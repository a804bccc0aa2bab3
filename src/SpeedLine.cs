using UnityEngine;

public class SpeedLine : MonoBehaviour
{
    public void SetType(bool fast)
    {
    }
}
