// Stand-in for UnityEngine.Physics ray casts and RaycastHit: rays against the enabled box and mesh
// colliders of active scene objects, layer masks respected; as in Unity a ray that starts inside a
// box does not hit it, mesh back faces are not hit, and only non-convex meshes give textureCoord.
// Also Rigidbody.AddRelativeTorque.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Vector2 textureCoord;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static partial class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray) { return RaycastAll(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers).Length > 0; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers); }
        // One hit for each collider the ray meets within maxDistance, in no particular order.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).ToArray())
                foreach (Collider c in go.m_Components.OfType<Collider>().Where(x => x.enabled && !x.m_Destroyed))
                    if (c.Hit(ray, out RaycastHit hit) && hit.distance <= maxDistance) { hit.collider = c; hits.Add(hit); }
            return hits.ToArray();
        }
    }

    public partial class Collider
    {
        /// <summary>
        /// Collider kinds other than BoxCollider and MeshCollider never report a hit in this stub,
        /// whereas Unity casts against every collider shape.
        /// </summary>
        internal virtual bool Hit(Ray ray, out RaycastHit hit) { hit = default(RaycastHit); return false; }
    }

    public partial class BoxCollider
    {
        // Slabs in the box's local space; t stays a world distance since the mapping is affine.
        internal override bool Hit(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float min = center[i] - size[i] / 2f, max = center[i] + size[i] / 2f;
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                float t0 = (min - o[i]) / d[i], t1 = (max - o[i]) / d[i];
                if (t0 > t1) { float s = t0; t0 = t1; t1 = s; }
                if (t0 > enter) { enter = t0; axis = i; }
                exit = Mathf.Min(exit, t1);
            }
            if (axis < 0 || enter < 0f || enter > exit) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            hit.distance = enter;
            hit.point = ray.GetPoint(enter);
            hit.normal = (transform.rotation * n).normalized;
            return true;
        }
    }

    public partial class MeshCollider
    {
        internal override bool Hit(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (sharedMesh == null) return false;
            // A convex MeshCollider is still tested against the mesh's own triangles here, whereas
            // Unity casts against the convex hull it builds from the mesh.
            Vector3[] v = sharedMesh.vertices.Select(p => transform.TransformPoint(p)).ToArray();
            Vector2[] uv = sharedMesh.uv;
            int[] tris = sharedMesh.triangles;
            bool found = false;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = v[tris[i]], e1 = v[tris[i + 1]] - a, e2 = v[tris[i + 2]] - a;
                Vector3 face = Vector3.Cross(e1, e2);
                if (Vector3.Dot(face, ray.direction) >= 0f) continue;
                Vector3 p = Vector3.Cross(ray.direction, e2), s = ray.origin - a, q = Vector3.Cross(s, e1);
                float det = Vector3.Dot(e1, p), bu = Vector3.Dot(s, p) / det, bv = Vector3.Dot(ray.direction, q) / det, t = Vector3.Dot(e2, q) / det;
                if (bu < 0f || bv < 0f || bu + bv > 1f || t < 0f || (found && t >= hit.distance)) continue;
                found = true;
                hit.distance = t;
                hit.point = ray.GetPoint(t);
                hit.normal = face.normalized;
                hit.textureCoord = convex || uv.Length == 0 ? Vector2.zero
                    : uv[tris[i]] * (1f - bu - bv) + uv[tris[i + 1]] * bu + uv[tris[i + 2]] * bv;
            }
            return found;
        }
    }

    public partial class Rigidbody
    {
        // The stand-in keeps no mass, inertia or fixed step: the torque, turned from local to world
        // axes, changes the angular velocity as ForceMode.VelocityChange does, capped at
        // maxAngularVelocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }
}
