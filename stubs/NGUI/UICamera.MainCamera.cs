// Stand-in for NGUI's UICamera.mainCamera: the camera of the first active UICamera.
using System.Linq;
using UnityEngine;

public partial class UICamera
{
    public static Camera mainCamera
    {
        get
        {
            UICamera ui = Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UICamera>()).FirstOrDefault(c => c != null && c.enabled);
            return ui != null ? ui.GetComponent<Camera>() : null;
        }
    }
}
