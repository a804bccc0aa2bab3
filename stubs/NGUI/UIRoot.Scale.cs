// Stand-in for NGUI's UIRoot scaling, in its default flexible style: the UI height is the screen
// height kept within 320..1536, and pixelSizeAdjustment turns screen pixels into UI units.
using UnityEngine;

public partial class UIRoot
{
    public float pixelSizeAdjustment { get { return Mathf.Clamp(Screen.height, 320, 1536) / (float)Screen.height; } }
}
