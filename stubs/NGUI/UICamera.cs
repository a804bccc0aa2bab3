// Stand-in for NGUI's UICamera: the touch that the message being delivered (OnPress, OnDrag...)
// comes from.
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
    public partial class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static MouseOrTouch currentTouch;
}
