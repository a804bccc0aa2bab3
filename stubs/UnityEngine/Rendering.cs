// Stand-ins for UnityEngine's render data: Shader, Material (its properties kept by name), Texture and
// Texture2D (pixels kept), Sprite, Mesh, MeshFilter, Renderer and MeshRenderer. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        static readonly List<string> s_Properties = new List<string>();

        /// <summary>
        /// Each call makes a new Shader, so two finds of one name give different objects, while
        /// Unity returns the same loaded shader.
        /// </summary>
        public static Shader Find(string name) { return Missing.Contains(name) ? null : new Shader { name = name }; }
        public static int PropertyToID(string name)
        {
            if (!s_Properties.Contains(name)) s_Properties.Add(name);
            return s_Properties.IndexOf(name);
        }
        internal static string NameOf(int id) { return s_Properties[id]; }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader == null ? string.Empty : shader.name; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Values = new Dictionary<string, object>(source.m_Values);
        }

        T Get<T>(string property) { return m_Values.TryGetValue(property, out object v) ? (T)v : default(T); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get<Vector2>("_MainTex_Offset"); } set { m_Values["_MainTex_Offset"] = value; } }
        public void SetColor(string property, Color value) { m_Values[property] = value; }
        public Color GetColor(string property) { return Get<Color>(property); }
        public void SetFloat(string property, float value) { m_Values[property] = value; }
        public void SetFloat(int id, float value) { SetFloat(Shader.NameOf(id), value); }
        public float GetFloat(string property) { return Get<float>(property); }
        public float GetFloat(int id) { return GetFloat(Shader.NameOf(id)); }
        public void SetVector(string property, Vector4 value) { m_Values[property] = value; }
        public void SetVector(int id, Vector4 value) { SetVector(Shader.NameOf(id), value); }
        public Vector4 GetVector(string property) { return Get<Vector4>(property); }
        public Vector4 GetVector(int id) { return GetVector(Shader.NameOf(id)); }
        public void SetTexture(string property, Texture value) { m_Values[property] = value; }
        public void SetTexture(int id, Texture value) { SetTexture(Shader.NameOf(id), value); }
        public Texture GetTexture(string property) { return Get<Texture>(property); }
        public Texture GetTexture(int id) { return GetTexture(Shader.NameOf(id)); }
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped here; Unity clamps or repeats them by the
        /// texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }
        public void SetPixels(Color[] colors) { m_Pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// Empty here; in Unity, Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public partial class Sprite : Object { }

    public partial class Mesh : Object
    {
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0], uv3 = new Vector2[0], uv4 = new Vector2[0];
        public Color[] colors = new Color[0];

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); }
        }
        /// <summary>
        /// Indices are stored unchecked; Unity refuses triangles that point past the end of
        /// vertices.
        /// </summary>
        public int[] triangles { get { return m_SubMeshes.SelectMany(t => t).ToArray(); } set { m_SubMeshes = new List<int[]> { (int[])value.Clone() }; } }
        public void SetTriangles(int[] triangles, int submesh) { m_SubMeshes[submesh] = (int[])triangles.Clone(); }

        public void Clear()
        {
            vertices = normals = new Vector3[0];
            uv = uv2 = uv3 = uv4 = new Vector2[0];
            colors = new Color[0];
            m_SubMeshes = new List<int[]> { new int[0] };
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            int[] tris = triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 face = Vector3.Cross(vertices[tris[i + 1]] - vertices[tris[i]], vertices[tris[i + 2]] - vertices[tris[i]]);
                for (int k = 0; k < 3; k++) n[tris[i + k]] += face;
            }
            normals = n.Select(v => v.normalized).ToArray();
        }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh
        {
            // Reading mesh gives the shared mesh itself; Unity duplicates an assigned shared mesh
            // on the first read, so edits stay on this filter.
            get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        Material m_Instance;
        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial != m_Instance) sharedMaterial = m_Instance = new Material(sharedMaterial);
                return sharedMaterial;
            }
            set { sharedMaterial = m_Instance = value; }
        }
    }

    public partial class MeshRenderer : Renderer { }
}
