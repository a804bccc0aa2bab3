using UnityEngine;

/// <summary>
/// This class represents a wave information.
/// </summary>
public class LBWaveInfo
{
    /// <summary>
    /// The time of wave.
    /// </summary>
    public float Time;

    /// <summary>
    /// The speed of wave.
    /// </summary>
    public float MoveSpeed;

    /// <summary>
    /// The range position of wave.
    /// </summary>
    public float MaxRange;

    /// <summary>
    /// The Frequency each seconds
    /// </summary>
    public float Frequency;

    /// <summary>
    /// The Duration
    /// </summary>
    public float Duration;

    /// <summary>
    /// The Damping
    /// </summary>
    public float Damping;

    /// <summary>
    /// The Damping After Destory
    /// </summary>
    public float DestoryDamping;

    /// <summary>
    /// The Effect Destory time
    /// </summary>
    public float DestoryDelay;

    /// <summary>
    /// The Effect position
    /// </summary>
    public Vector2 Position;
}
