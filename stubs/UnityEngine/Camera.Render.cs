// Stand-in for more of UnityEngine.Camera: ScreenToWorldPoint (perspective, z the depth along the
// view), the depth texture and rendering path settings, and Render: nothing is drawn, but every
// enabled renderer of an active object in the culling mask gets OnWillRenderObject (no frustum test).
using System.Linq;

namespace UnityEngine
{
    [System.Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public partial class Camera
    {
        public DepthTextureMode depthTextureMode;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = new Vector3((position.x / pixelWidth * 2f - 1f) * tan * aspect, (position.y / pixelHeight * 2f - 1f) * tan, 1f);
            return transform.position + transform.rotation * (dir * position.z);
        }

        public void Render()
        {
            foreach (Renderer r in Host.Objects.Where(g => g.activeInHierarchy && (cullingMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.m_Components.OfType<Renderer>()).Where(r => r.enabled && !r.m_Destroyed).ToArray())
                r.gameObject.SendMessage("OnWillRenderObject", SendMessageOptions.DontRequireReceiver);
        }
    }
}
