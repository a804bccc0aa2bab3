/*
 * Splits the material's main texture into a TileX by TileY grid of frame textures at start, then
 * each frame shows the next one, scrolls the texture offset and moves the mesh vertices up and
 * down in a sine wave. Start must call NecessaryPartsTest before ResetTextures, because
 * ResetTextures reads the renderer that NecessaryPartsTest finds. Update relies on the frame array
 * and the saved vertex copies built by these two calls.
 */
using System;
using UnityEngine;

/// <summary>
/// This class represents a sprite sheet effect component.
/// </summary>
public class LBSpriteSheet : MonoBehaviour
{
    public int TileX = 8;

    public int TileY = 8;

    public float RollingSpeedX;

    public float RollingSpeedY;

    public float WaveRange = 0.1f;

    public float WaveFrequency = 1;

    /// <summary>
    /// Frames shown per second: mSpriteSheetIndex grows by deltaTime times this value.
    /// </summary>
    public float Frames = 24;

    protected MeshRenderer mMeshRender;

    protected MeshFilter mMeshFilter;

    protected Texture2D[] mSegmentTextures;

    protected float mSpriteSheetIndex;

    /// <summary>
    /// Each vertex has its own wave phase, seeded at random between 0 and 360.
    /// </summary>
    protected float[] mVerticesTime;

    /// <summary>
    /// The mesh's starting vertex positions. The wave offset is always added to these, so offsets
    /// never build up from frame to frame.
    /// </summary>
    protected Vector3[] mVertices;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        NecessaryPartsTest();
        ResetTextures();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        mSpriteSheetIndex += Time.deltaTime * Frames;
        // With Frames 24 and an 8 by 8 sheet, after 3 seconds the index is 72, and 72 % 64 shows
        // frame 8.
        int textureIndex = (int)mSpriteSheetIndex % mSegmentTextures.Length;
        mMeshRender.material.mainTexture = mSegmentTextures[textureIndex];
        mMeshRender.material.mainTextureOffset += new Vector2(RollingSpeedX, RollingSpeedY) * Time.deltaTime;
        if(WaveRange != 0)
        {
            Vector3[] changevertices = mMeshFilter.mesh.vertices;
            for (int i = 0; i < changevertices.Length; i++)
            {
                // Only y moves: the base y plus WaveRange times the sine of this vertex's phase.
                changevertices[i] = new Vector3(mVertices[i].x, mVertices[i].y + WaveRange * WJUtils.HighPerformanceSin(mVerticesTime[i]), mVertices[i].z);
                mVerticesTime[i] += Time.deltaTime * WaveFrequency;
            }

            mMeshFilter.mesh.vertices = changevertices;
        }
    }

    /// <summary>
    /// Test the necessary parts.
    /// </summary>
    protected void NecessaryPartsTest()
    {
        mMeshRender = gameObject.GetComponent<MeshRenderer>();
        if (mMeshRender == null || mMeshRender.material == null)
        {
            Debug.LogError("Need a MeshRender and material!!!!");
        }

        mMeshFilter = gameObject.GetComponent<MeshFilter>();
        if (mMeshFilter == null || mMeshFilter.mesh == null)
        {
            Debug.LogError("Need a mMeshFilter and mesh!!!!");
        }

        mVerticesTime = new float[mMeshFilter.mesh.vertices.Length];
        for (int i = 0; i < mVerticesTime.Length; i++)
        {
            mVerticesTime[i] = UnityEngine.Random.Range(0.0f, 360.0f);
        }

        mVertices = new Vector3[mMeshFilter.mesh.vertices.Length];
        for (int i = 0; i < mVertices.Length; i++)
        {
            mVertices[i] = mMeshFilter.mesh.vertices[i];
        }
    }

    /// <summary>
    /// Resets the textures.
    /// </summary>
    protected void ResetTextures()
    {
        mSpriteSheetIndex = 0;
        int textureLen = TileX * TileY;
        mSegmentTextures = new Texture2D[textureLen];
        Texture2D sheetTexture = (Texture2D)mMeshRender.material.mainTexture;
        // Integer division drops leftover pixels: a 1030 pixel width split into 8 tiles gives 128
        // pixels each and leaves 6 columns unused.
        int pw = sheetTexture.width / TileX;
        int ph = sheetTexture.height / TileY;
        for (int i = 0; i < TileY; i++)
        {
            for (int j = 0; j < TileX; j++)
            {
                int index = j + i * TileX;
                // GetPixels counts rows from the bottom, so the top row (i = 0) is read at y = ph
                // * (TileY - 1). Frames are therefore numbered left to right, top to bottom.
                Color[] pixels = sheetTexture.GetPixels(pw * j, ph * (TileY - i - 1), pw, ph);
                mSegmentTextures[index] = new Texture2D(pw, ph);
                mSegmentTextures[index].SetPixels(pixels);
                mSegmentTextures[index].Apply();
            }
        }
    }
}
