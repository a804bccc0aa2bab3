// Stand-in for UnityEngine.Camera's projection: the ray of a perspective camera through a screen
// point (pixels, origin at the bottom-left), starting on the near plane.
using System;

namespace UnityEngine
{
    public partial class Camera
    {
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = new Vector3((pos.x / pixelWidth * 2f - 1f) * tan * aspect, (pos.y / pixelHeight * 2f - 1f) * tan, 1f);
            return new Ray(transform.position + transform.rotation * dir * nearClipPlane, transform.rotation * dir);
        }
    }
}
