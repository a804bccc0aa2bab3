// Stand-in for UnityEngine.Resources: GameObjects come from the prefab recipes registered with
// Host.RegisterPrefab (an asset outside the scene); other assets are blank placeholders named after
// the last part of their path. An untyped load guesses the asset kind from the folder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (!s_Assets.TryGetValue("prefab:" + path, out Object asset) || asset == null)
            {
                asset = Host.BuildAsset(path);
                if (asset != null) s_Assets["prefab:" + path] = asset;
            }
            if (asset != null && (type == typeof(Object) || type == typeof(GameObject))) return asset;
            if (asset != null && typeof(Component).IsAssignableFrom(type)) return ((GameObject)asset).GetComponent(type);
            if (type == typeof(Object))
                type = path.StartsWith("Audio/") ? typeof(AudioClip) : path.StartsWith("Animation/") ? typeof(AnimationClip) : null;
            if (type == null || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            string key = type.FullName + ":" + path;
            if (!s_Assets.TryGetValue(key, out asset) || asset == null)
            {
                asset = typeof(Texture).IsAssignableFrom(type) ? new Texture2D(64, 64) : (Object)Activator.CreateInstance(type, true);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                s_Assets[key] = asset;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }
}
