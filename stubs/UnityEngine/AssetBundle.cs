// Stand-in for UnityEngine.AssetBundle. A bundle file here is a plain text format of this stand-in
// only: the first line "AssetBundle", then one "asset name=prefab path" line per GameObject it
// holds, built by the recipe registered with Host.RegisterPrefab (a scene bundle may list nothing).
// A file that does not start so fails to load (null), as a damaged bundle does. Unload only marks
// the bundle unloaded: the prefab assets belong to the recipes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        readonly Dictionary<string, string> m_Assets = new Dictionary<string, string>();

        public static AssetBundle LoadFromFile(string path)
        {
            string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            if (lines.Length == 0 || lines[0] != "AssetBundle") return null;
            var bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
            for (int i = 1; i < lines.Length; i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0) bundle.m_Assets[lines[i].Substring(0, eq)] = lines[i].Substring(eq + 1);
            }
            return bundle;
        }

        public Object LoadAsset(string name, Type type)
        {
            return !m_Destroyed && m_Assets.TryGetValue(name, out string prefab) ? Resources.Load(prefab, type) : null;
        }

        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }
}
