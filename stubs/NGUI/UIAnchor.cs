// Stand-in for NGUI's UIAnchor: keeps its object at a side of the screen, pixelOffset away from it
// (UI units of one pixel, origin at the screen's centre).
using UnityEngine;

public partial class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public Vector2 pixelOffset = Vector2.zero;

    void Update()
    {
        float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? -0.5f
            : side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? 0.5f : 0f;
        float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? -0.5f
            : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 0.5f : 0f;
        transform.localPosition = new Vector3(x * Screen.width + pixelOffset.x, y * Screen.height + pixelOffset.y, transform.localPosition.z);
    }
}
