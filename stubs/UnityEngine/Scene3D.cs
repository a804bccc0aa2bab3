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
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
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
        /// <summary>
        /// Unity's length is read-only and comes from the clip's curves; this stub has no curves,
        /// so a clip lasts one second unless set.
        /// </summary>
        public float length = 1f;
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public partial class AnimationState
    {
        internal AnimationClip m_Clip;
        internal bool m_Playing;
        public string name;
        public float time, speed = 1f;
        public WrapMode wrapMode;
        public float length { get { return m_Clip.length; } }
        public static implicit operator bool(AnimationState state) { return !ReferenceEquals(state, null); }
    }

    // States advance with scaled time when read: Once (and Default) stops at the end and rewinds,
    // ClampForever holds the last time, Loop and PingPong run on.
    public partial class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        float m_LastTime;
        public AnimationClip clip;
        public bool playAutomatically = true;

        public void AddClip(AnimationClip clip, string newName) { m_States[newName] = new AnimationState { m_Clip = clip, name = newName }; }

        public AnimationState this[string name] { get { Tick(); return m_States.TryGetValue(name, out AnimationState s) ? s : null; } }
        public bool isPlaying { get { Tick(); return m_States.Values.Any(s => s.m_Playing); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s && s.m_Playing; }

        void Tick()
        {
            float dt = Time.time - m_LastTime;
            m_LastTime = Time.time;
            foreach (AnimationState s in m_States.Values.Where(x => x.m_Playing))
            {
                s.time += dt * s.speed;
                if (s.time < s.length) continue;
                if (s.wrapMode == WrapMode.ClampForever) s.time = s.length;
                else if (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default) { s.m_Playing = false; s.time = 0f; }
            }
        }

        public bool Play()
        {
            if (clip == null) return false;
            if (!m_States.ContainsKey(clip.name)) AddClip(clip, clip.name);
            return Play(clip.name);
        }
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (!state) return false;
            foreach (AnimationState s in m_States.Values) if (s != state) { s.m_Playing = false; s.time = 0f; }
            state.m_Playing = true;
            return true;
        }
        /// <summary>
        /// fadeLength is ignored: the animation starts at once and the others stop, where Unity
        /// blends over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { Tick(); foreach (AnimationState s in m_States.Values) { s.m_Playing = false; s.time = 0f; } }
    }

    public partial class ParticleEmitter : Component
    {
        public bool emit = true;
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
        /// <summary>
        /// isPlaying stays true until Stop, since nothing advances the system; in Unity a
        /// non-looping system stops on its own.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public partial struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        /// <summary>
        /// Only built-in layer names are known, so a project-defined layer gives -1 here, while
        /// Unity finds it in the project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(s_Names, layerName); }
    }
}
