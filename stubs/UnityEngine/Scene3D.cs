// Stand-ins for UnityEngine's scene components that hold settings only: Camera (main is the enabled
// camera tagged MainCamera), Collider/BoxCollider/MeshCollider, Rigidbody, Animation, ParticleSystem
// and LayerMask. Projection, raycasts and physics are elsewhere or absent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public RenderTexture targetTexture;
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public static Camera main
        {
            get
            {
                return Host.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public partial class Collider : Component
    {
        public bool enabled = true;
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
    }

    public partial class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;
    }

    public partial class AnimationClip : Object
    {
        public float length = 1f;
    }

    public partial class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public string playing { get; private set; }

        public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            if (!m_Clips.ContainsKey(animation) && (clip == null || clip.name != animation)) return false;
            playing = animation;
            return true;
        }
    }

    public partial class ParticleSystem : Component
    {
        public partial struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public partial struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
        }

        internal float m_Duration = 5f;
        internal MinMaxGradient m_StartColor = Color.white;
        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public partial struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(s_Names, layerName); }
    }
}
