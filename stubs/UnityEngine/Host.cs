// The engine's frame loop, which Unity itself would run: objects and behaviours of the scene, one
// frame per Step (Start, Update, coroutines, Invoke, LateUpdate, end-of-frame coroutines, deferred
// destroys, scene loads), prefab recipes for Resources.Load and scene builders for SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Invocation { public MonoBehaviour owner; public string method; public float due; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int s_Loading, s_Asset;
        static bool s_InFrame;
        static string s_PendingScene;

        internal static bool Loading { get { return s_Loading > 0; } }
        public static int FrameCount { get { return Time.frameCount; } }
        public static event Action Resetting;

        public static void Reset()
        {
            foreach (GameObject go in Objects) foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (GameObject go in Objects) go.m_Destroyed = true;
            Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); Invokes.Clear(); s_Destroys.Clear();
            s_Prefabs.Clear(); s_Scenes.Clear(); Resources.s_Assets.Clear();
            s_Loading = s_Asset = 0; s_InFrame = false; s_PendingScene = null;
            SceneManager.s_Active = new Scene(string.Empty);
            PlayerPrefs.DeleteAll(); Time.Reset(); Input.Reset(); Application.Reset(); Screen.Reset();
            SystemInfo.deviceUniqueIdentifier = "stand-in-device"; QualitySettings.vSyncCount = 1; Handheld.vibrations = 0;
            Debug.History.Clear();
            Advertisements.Advertisement.Reset(); global::Billing.Reset(); AndroidJavaClass.Answers.Clear();
            Resetting?.Invoke();
        }

        public static void RegisterPrefab(string path, Func<GameObject> recipe) { s_Prefabs[path] = recipe; }
        public static void RegisterScene(string name, Action builder) { s_Scenes[name] = builder; }

        public static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Step(dt); }

        public static void Step(float deltaTime)
        {
            s_InFrame = true;
            Time.Advance(deltaTime);
            Behaviours.RemoveAll(b => b.m_Destroyed);
            // Each Step sends only Start, Update and LateUpdate to behaviours, and
            // OnApplicationFocus goes out only through Focus. Unity also calls FixedUpdate on its
            // fixed timestep, and OnGUI, and Step sends neither.
            foreach (MonoBehaviour mb in Behaviours.ToArray())
                if (mb.m_Live && !mb.m_Started) { mb.m_Started = true; Send(mb, "Start"); }
            foreach (MonoBehaviour mb in Behaviours.ToArray()) if (mb.m_Live && mb.m_Started) Send(mb, "Update");
            RunCoroutines(false);
            foreach (Invocation inv in Invokes.ToArray())
            {
                if (inv.owner.m_Destroyed) { Invokes.Remove(inv); continue; }
                if (Time.time < inv.due) continue;
                Invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.owner, m, null);
            }
            foreach (MonoBehaviour mb in Behaviours.ToArray()) if (mb.m_Live && mb.m_Started) Send(mb, "LateUpdate");
            RunCoroutines(true);
            // Queued destroys run here, after LateUpdate and after the end-of-frame coroutines.
            // Unity destroys objects after the current Update loop but before rendering, so before
            // WaitForEndOfFrame coroutines resume.
            foreach (var d in s_Destroys.ToArray())
                if (Time.time >= d.Value) { s_Destroys.Remove(d); DestroyNow(d.Key); }
            s_InFrame = false;
            if (s_PendingScene != null) { string scene = s_PendingScene; s_PendingScene = null; LoadScene(scene); }
            Input.EndFrame();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToArray()) if (co.Ready(endOfFrame)) co.Advance();
            Coroutines.RemoveAll(co => co.m_Done);
        }

        // Unity's OnApplicationFocus to every live behaviour.
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray()) if (mb.m_Live) Send(mb, "OnApplicationFocus", focus);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return s_Methods[key] = m;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return;
            if (Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator routine && !mb.m_Destroyed)
                mb.StartCoroutine(routine);
        }

        internal static void Register(GameObject go)
        {
            if (s_Asset > 0) go.m_IsAsset = true;
            else Objects.Add(go);
        }

        internal static void QueueDestroy(Object obj, float t) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            Component[] comps = go != null ? go.GetComponentsInChildren<Component>(true) : obj is Component c ? new[] { c } : new Component[0];
            MonoBehaviour[] mbs = comps.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour mb in mbs) if (mb.m_Live) { mb.m_Live = false; Send(mb, "OnDisable"); }
            foreach (MonoBehaviour mb in mbs) if (mb.m_Awoken) Send(mb, "OnDestroy");
            foreach (MonoBehaviour mb in mbs) mb.StopAllCoroutines();
            foreach (Component comp in comps)
            {
                comp.m_Destroyed = true;
                if (comp is Transform t) { t.gameObject.m_Destroyed = true; Objects.Remove(t.gameObject); }
            }
            if (!ReferenceEquals(go, null)) go.transform.parent?.m_Children.Remove(go.transform);
            else if (obj is Component one) one.gameObject.m_Components.Remove(one);
            obj.m_Destroyed = true;
        }

        // Builds a prefab asset from its recipe: objects outside the scene, never awake.
        internal static GameObject BuildAsset(string path)
        {
            if (!s_Prefabs.TryGetValue(path, out Func<GameObject> recipe)) return null;
            s_Asset++;
            try { GameObject go = recipe(); go.m_PrefabPath = path; return go; }
            finally { s_Asset--; }
        }

        // Creates objects in the scene as a scene file or prefab would: Awake/OnEnable come once the
        // whole batch exists (and, for Instantiate, is placed).
        static GameObject Load(Func<GameObject> make, Action<GameObject> place)
        {
            int first = Objects.Count;
            GameObject root;
            s_Loading++;
            try { root = make(); place?.Invoke(root); }
            finally { s_Loading--; }
            if (s_Loading == 0)
                foreach (GameObject go in Objects.Skip(first).ToArray())
                    foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray()) mb.Sync();
            return root;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> pose)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
                Object clone = original.Copy();
                clone.name = original.name + "(Clone)";
                return clone;
            }
            // Outside a recipe, an object from Resources.Load is copied by running its recipe
            // again. Changes made to the loaded asset therefore do not reach the copy, whereas
            // Unity copies the asset as it stands.
            Func<GameObject> make = source.m_PrefabPath != null && s_Asset == 0 ? s_Prefabs[source.m_PrefabPath] : () => Clone(source);
            GameObject copy = Load(make, go =>
            {
                go.name = source.name + "(Clone)";
                go.transform.SetParent(parent, worldSpace || pose != null);
                if (pose != null) go.transform.SetPositionAndRotation(pose.Item1, pose.Item2);
            });
            if (original is GameObject) return copy;
            int index = source.m_Components.IndexOf((Component)original);
            return copy.m_Components[index];
        }

        static readonly HashSet<Type> s_EngineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        // Copies a scene hierarchy with its components' fields; references into the hierarchy are
        // pointed at the copies.
        static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            foreach (var pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                // Every instance field is copied, private and non-serialized ones too. Reference
                // values other than mapped Objects or Object arrays are shared with the source.
                // Unity's Instantiate copies only serialized fields and gives the clone its own
                // copies of serialized lists and classes.
                for (Type t = pair.Key.GetType(); !s_EngineTypes.Contains(t); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            }
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, m_Active = source.m_Active };
            Transform st = source.transform, t = go.transform;
            t.SetParent(parent, false);
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.m_Components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (copy is Behaviour b) b.enabled = ((Behaviour)c).enabled;
                if (copy is MonoBehaviour mb) Behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children) CloneTree(child.gameObject, t, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Object[] array && array.Any(x => x != null && map.ContainsKey(x)))
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(copy[i], map);
                return copy;
            }
            return value;
        }

        internal static void LoadScene(string name)
        {
            if (!s_Scenes.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // A load asked for during Step waits for the end of that Step, and outside Step it
            // happens at once. Unity's SceneManager.LoadScene always completes in the next frame.
            if (s_InFrame) { s_PendingScene = name; return; }
            foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.m_Keep).ToArray()) DestroyNow(go);
            SceneManager.s_Active = new Scene(name);
            Load(() => { builder(); return null; }, null);
        }
    }
}
