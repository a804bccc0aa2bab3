/*
 * Builds a cube mesh in code and puts it on the object's MeshFilter when the component starts. The
 * cube spans -Width to Width on each axis, so Width 1 gives an edge length of 2. Start always
 * builds the 8-vertex version, where faces share corner vertices and their UVs. CreatMesh24 gives
 * each face its own four vertices and UVs and recalculates normals, but nothing shown calls it.
 * Test is an inspector context-menu action that logs the current mesh's data.
 */
using UnityEngine;

public class MeshTest : MonoBehaviour 
{
    private MeshFilter          m_MeshFilter;
    /// <summary>
    /// Half the cube's edge length; it is read only while a mesh is being built, so changing it
    /// later does not reshape an existing mesh.
    /// </summary>
    public float Width=1f;
    private MeshRenderer        m_MeshRenderer;
	// Use this for initialization
	void Start () 
    {
        // Both builders write to m_MeshFilter, so the object needs a MeshFilter before Start runs.
        m_MeshFilter = this.gameObject.GetComponent<MeshFilter>();
        m_MeshRenderer = this.gameObject.GetComponent<MeshRenderer>();
        CreatCubeMesh8();

	}
    /// <summary>
    /// Builds a 24-vertex cube: six faces, each with four vertices of its own, so every face can
    /// carry its own UVs and flat normals.
    /// </summary>
    private void CreatMesh24()
    {
        System.Collections.Generic.List<Vector3> listVertices = new System.Collections.Generic.List<Vector3>();
        System.Collections.Generic.List<Vector2> listUVs = new System.Collections.Generic.List<Vector2>();
        System.Collections.Generic.List<int> listTriangles = new System.Collections.Generic.List<int>();
        // Vertices are listed in groups of four per face, and the loop below depends on that
        // grouping.
        listVertices.Add(new Vector3(-Width, -Width, -Width));
        listVertices.Add(new Vector3(-Width, Width, -Width));
        listVertices.Add(new Vector3(Width, Width, -Width));
        listVertices.Add(new Vector3(Width, -Width, -Width));
        listVertices.Add(new Vector3(-Width, Width, -Width));
        listVertices.Add(new Vector3(-Width, Width, Width));
        listVertices.Add(new Vector3(Width, Width, Width));
        listVertices.Add(new Vector3(Width, Width, -Width));
        listVertices.Add(new Vector3(-Width, Width, Width));
        listVertices.Add(new Vector3(-Width, -Width, Width));
        listVertices.Add(new Vector3(Width, -Width, Width));
        listVertices.Add(new Vector3(Width, Width, Width));
        listVertices.Add(new Vector3(-Width, -Width, Width));
        listVertices.Add(new Vector3(-Width, -Width, -Width));
        listVertices.Add(new Vector3(Width, -Width, -Width));
        listVertices.Add(new Vector3(Width, -Width, Width));
        listVertices.Add(new Vector3(-Width, -Width, -Width));
        listVertices.Add(new Vector3(-Width, -Width, Width));
        listVertices.Add(new Vector3(-Width, Width, Width));
        listVertices.Add(new Vector3(-Width, Width, -Width));
        listVertices.Add(new Vector3(Width, -Width, -Width));
        listVertices.Add(new Vector3(Width, Width, -Width));
        listVertices.Add(new Vector3(Width, Width, Width));
        listVertices.Add(new Vector3(Width, -Width, Width));

        // Steps one face at a time, e.g. i = 4 adds triangles (4,5,6) and (4,6,7), splitting the
        // quad along its 4–6 diagonal.
        for (int i = 0; i < listVertices.Count; i += 4)
        {
            listTriangles.Add(i); listTriangles.Add(i + 1); listTriangles.Add(i + 2);
            listTriangles.Add(i); listTriangles.Add(i + 2); listTriangles.Add(i + 3);

            // Four UVs per face keep the UV count equal to the vertex count (24), which a Mesh
            // requires when uv is assigned.
            listUVs.Add(new Vector2(1f, 0f)); listUVs.Add(new Vector2(0f, 0f)); listUVs.Add(new Vector2(0f, 1f)); listUVs.Add(new Vector2(1f, 1f));
        }
        Mesh wujiangM = new Mesh() { vertices = listVertices.ToArray(), uv = listUVs.ToArray(), triangles = listTriangles.ToArray() };
        // Because faces do not share vertices, the recalculated normals stay flat per face instead
        // of being averaged across corners.
        wujiangM.RecalculateNormals();
        // sharedMesh assigns this mesh directly to the filter rather than making a per-renderer
        // copy.
        m_MeshFilter.sharedMesh = wujiangM;
    }
    /// <summary>
    /// Builds the cube from only its 8 corners; every face reuses these vertices, so each corner
    /// has exactly one UV for all faces touching it.
    /// </summary>
    private void CreatCubeMesh8()
    {
        System.Collections.Generic.List<Vector3> verts = new System.Collections.Generic.List<Vector3>();
        System.Collections.Generic.List<Vector2> uv = new System.Collections.Generic.List<Vector2>();
        //前面
        verts.Add(new Vector3(-this.Width, -this.Width, -this.Width));
        verts.Add(new Vector3(-this.Width, Width, -this.Width));
        verts.Add(new Vector3(Width, Width, -this.Width)); 
        verts.Add(new Vector3(Width, -this.Width, -this.Width));
        // One UV per vertex just added, so uv and verts both reach 8 entries and stay the same
        // length.
        uv.Add(new Vector2(1f, 0f)); uv.Add(new Vector2(0f, 0f)); uv.Add(new Vector2(0f, 1f)); uv.Add(new Vector2(1f, 1f));
        //后面
        verts.Add(new Vector3(-this.Width, -this.Width, this.Width));
        verts.Add(new Vector3(-this.Width, this.Width, this.Width));
        verts.Add(new Vector3(this.Width, this.Width, this.Width));
        verts.Add(new Vector3(this.Width, -this.Width, this.Width));
        uv.Add(new Vector2(0f, 1f)); uv.Add(new Vector2(1f, 1f)); uv.Add(new Vector2(1f, 0f)); uv.Add(new Vector2(0f, 0f));
        // 36 indices, a multiple of three, giving 12 triangles; every index must stay below 8, the
        // vertex count.
        int[] tris3 = {0,1,2,0,2,3,//前面
                            1,5,6,1,6,2, //右面
                            4,6,5,//上面
                            4,7,6, //后面
                            4,0,7, //左面
                            0,3,7,0,4,5, 0,5,1, //下面
                            3,2,6,3,6,7 };
        // Unlike CreatMesh24, this path makes no RecalculateNormals call before assigning the
        // mesh.
        Mesh wufangM = new Mesh() { vertices = verts.ToArray(), uv = uv.ToArray(), triangles = tris3 };
        m_MeshFilter.sharedMesh = wufangM;
    }
    /// <summary>
    /// Adds a "Test" entry to the component's context menu in the Inspector, so this runs from the
    /// editor rather than from gameplay.
    /// </summary>
    [ContextMenu("Test")]
    void Test()
    {
        Mesh wujiangM = this.gameObject.GetComponent<MeshFilter>().sharedMesh;
        Debug.Log(wujiangM.subMeshCount);
        // Logs each vertex position, then each triangle index in the order stored in the mesh.
        for (int i = 0; i < wujiangM.vertices.Length; i++)
        {
            Debug.Log(i + "==vertices==" + wujiangM.vertices[i]);
        }
        for (int i = 0; i < wujiangM.triangles.Length; i++)
        {
            Debug.Log(i + "==triangles==" + wujiangM.triangles[i]);
        }
        for (int i = 0; i < wujiangM.uv.Length; i++)
        {
            Debug.Log(i + "==uv==" + wujiangM.uv[i]);
        }
        // The meshes built in this class set only uv, so these uv2 to uv4 loops log nothing for
        // them.
        for (int i = 0; i < wujiangM.uv2.Length; i++)
        {
            Debug.Log(i + "==uv2==" + wujiangM.uv2[i]);
        }
        for (int i = 0; i < wujiangM.uv3.Length; i++)
        {
            Debug.Log(i + "==uv3==" + wujiangM.uv3[i]);
        }
        for (int i = 0; i < wujiangM.uv4.Length; i++)
        {
            Debug.Log(i + "==uv4==" + wujiangM.uv4[i]);
        }
    }
}
