// Stand-in for NGUI's UICamera: the UI camera (mainCamera is the camera of the first active
// UICamera) and the touch that the message being delivered (OnPress, OnDrag...) comes from.
using System.Linq;
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
    public partial class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static MouseOrTouch currentTouch;

    public static Camera mainCamera
    {
        get
        {
            UICamera ui = Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UICamera>()).FirstOrDefault(c => c != null && c.enabled);
            return ui != null ? ui.GetComponent<Camera>() : null;
        }
    }
}
