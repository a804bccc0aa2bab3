/*
 * Caches one Material per shader name. On a name's first request Get finds the shader, throwing
 * ArgumentException if it is missing, and builds a DontSave material; later requests return the
 * same instance. Dispose destroys every cached material through GraphicsUtils.Destroy and empties
 * the cache, so any later Get builds fresh materials.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                        throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                    // The name keeps only the text after the last slash, so Hidden/Foo becomes
                    // PostFX - Foo. A name without a slash is kept whole, since LastIndexOf
                    // returns -1.
                    material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var mat = enumerator.Current.Value;
                GraphicsUtils.Destroy(mat);
            }
            m_Materials.Clear();
        }
    }
}
