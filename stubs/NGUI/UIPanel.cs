// Stand-in for NGUI's UIPanel: a depth and a clip region (centre and size in local units, moved by
// clipOffset) whose corners are given in world space.
using UnityEngine;

public partial class UIPanel : MonoBehaviour
{
    public int depth;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, Screen.width, Screen.height);
    public Vector2 clipOffset;

    public float width { get { return baseClipRegion.z; } }
    public float height { get { return baseClipRegion.w; } }

    /// <summary>Bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            float cx = baseClipRegion.x + clipOffset.x, cy = baseClipRegion.y + clipOffset.y;
            float hw = width / 2f, hh = height / 2f;
            return new[]
            {
                transform.TransformPoint(new Vector3(cx - hw, cy - hh)), transform.TransformPoint(new Vector3(cx - hw, cy + hh)),
                transform.TransformPoint(new Vector3(cx + hw, cy + hh)), transform.TransformPoint(new Vector3(cx + hw, cy - hh)),
            };
        }
    }
}
