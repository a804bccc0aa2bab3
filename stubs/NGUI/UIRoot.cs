// Stand-in for NGUI's UIRoot in its default flexible scaling: the UI height is the screen height
// kept within 320..1536, and pixelSizeAdjustment turns screen pixels into UI units.
using UnityEngine;

public partial class UIRoot : MonoBehaviour
{
    public float pixelSizeAdjustment { get { return Mathf.Clamp(Screen.height, 320, 1536) / (float)Screen.height; } }
}
