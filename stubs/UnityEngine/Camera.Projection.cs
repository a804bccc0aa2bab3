// Stand-in for UnityEngine.Camera's perspective projection (ScreenPointToRay, ScreenToWorldPoint,
// with fieldOfView as the vertical angle) and its Render: nothing is drawn, but every enabled
// renderer of an active object in the culling mask gets OnWillRenderObject (no frustum test).
using System.Linq;

namespace UnityEngine
{
    [System.Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public partial class Camera
    {
        public DepthTextureMode depthTextureMode;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        // The view-space direction through a screen point, at depth 1.
        Vector3 ViewDirection(Vector3 screen)
        {
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((screen.x / pixelWidth * 2f - 1f) * tan * aspect, (screen.y / pixelHeight * 2f - 1f) * tan, 1f);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * (ViewDirection(position) * position.z); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = transform.rotation * ViewDirection(position);
            return new Ray(transform.position + d * nearClipPlane, d);
        }

        public void Render()
        {
            foreach (Renderer r in Host.Objects.Where(g => g.activeInHierarchy && (cullingMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.m_Components.OfType<Renderer>()).Where(r => r.enabled && !r.m_Destroyed).ToArray())
                r.gameObject.SendMessage("OnWillRenderObject", SendMessageOptions.DontRequireReceiver);
        }
    }
}
