using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class represents a scratch render.
/// </summary>
[RequireComponent(typeof(Camera))]
public class LBScratchRender
{
    /// <summary>
    /// This class represents a wait point.
    /// </summary>
    public class WaitPoint
    {
        /// <summary>
        /// Wait point
        /// </summary>
        public Vector2 Point = Vector2.zero;

        /// <summary>
        /// Wait time
        /// </summary>
        public float WaitTime = 0;
    }

    /// <summary>
    /// This struct represents a scratch vertex.
    /// </summary>
    public struct ScratchVer
    {
        /// <summary>
        /// The position of vertex.
        /// </summary>
        public Vector3 Vertexes;

        /// <summary>
        /// The color of vertex.
        /// </summary>
        public Color Color;
    }

    /// <summary>
    /// Maximum index
    /// </summary>
    protected const int MaxIndex = 12;

    /// <summary>
    /// Last index
    /// </summary>
    protected int mLastIndex = 0;

    /// <summary>
    /// The material of the render.
    /// </summary>
    protected Material mMaterial;

    /// <summary>
    /// The z value of scratch render.
    /// </summary>
    protected float mZValue;

    /// <summary>
    /// The die out time
    /// </summary>
    protected float mDieoutTime;

    /// <summary>
    /// The die out time that record during the game
    /// </summary>
    protected float mDieoutTimeRec = 0;

    /// <summary>
    /// The with of scratch
    /// </summary>
    protected float mScratchWith = 1.0f;

    /// <summary>
    /// The color on top of the concave
    /// </summary>
    protected Color mTopColor = Color.white;

    /// <summary>
    /// The color in the concave
    /// </summary>
    protected Color mMidColor = Color.red;

    /// <summary>
    /// The color on the bottom of the concave
    /// </summary>
    protected Color mBottomColor = Color.white;

    /// <summary>
    /// The length of segments
    /// </summary>
    protected float mForwardLength = 10.0f;

    /// <summary>
    /// The points of scratch render, include 12 points 12 point able to be use.
    /// </summary>
    protected ScratchVer[] mVertexes = new ScratchVer[MaxIndex * 6 * 2];

    /// <summary>
    /// The min with of scratch.
    /// </summary>
    protected float mMinWith = 0.001f;

    /// <summary>
    /// The paths.
    /// </summary>
    protected List<Vector2> mPaths = new List<Vector2>();

    /// <summary>
    /// The rotation matrix.
    /// </summary>
    protected Matrix4x4 mRotationMatrix = new Matrix4x4();

    /// <summary>
    /// The temporary points.
    /// </summary>
    protected List<Vector2> mTempPoints = new List<Vector2>();

    /// <summary>
    /// Initializes a new instance of the <see cref="LBScratchRender"/> class.
    /// </summary>
    public LBScratchRender()
    {
        Effect = null;
        IsUsed = false;
        Tag = int.MinValue;
        // The matrix turns a direction 90 degrees counter-clockwise about Z, so CalcVerticalPoint
        // offsets to the left of the path direction.
        mRotationMatrix.SetTRS(Vector3.zero, Quaternion.Euler(0, 0, 90), Vector3.one);
    }

    /// <summary>
    /// Get or set the render is used.
    /// </summary>
    /// <value>The is used.</value>
    public bool IsUsed { get; set; }

    /// <summary>
    /// Get or set the tag of render.
    /// </summary>
    /// <value>The tag.</value>
    public int Tag { get; set; }

    /// <summary>
    /// Set or get the effect.
    /// </summary>
    public ParticleEmitter Effect { get; set; }

    /// <summary>
    /// Sets the properties of scratch render.
    /// </summary>
    /// <param name="mat">Material.</param>
    /// <param name="with">With.</param>
    /// <param name="forwardLength">Forward length.</param>
    /// <param name="bottomColor">Bottom color.</param>
    /// <param name="topColor">Top color.</param>
    /// <param name="midColor">Mid color.</param>
    /// <param name="zvalue">Z value.</param>
    /// <param name="dieoutTime">Die out time.</param>
    /// <param name="minWith">Minimum with.</param>
    public void SetProperties(Material mat, float with, float forwardLength, Color bottomColor, Color topColor, Color midColor, float zvalue, float dieoutTime, float minWith)
    {
        mScratchWith = with;
        mTopColor = topColor;
        mBottomColor = bottomColor;
        mMidColor = midColor;
        mForwardLength = forwardLength;
        mMaterial = mat;
        mZValue = zvalue;
        mDieoutTime = dieoutTime;
        mMinWith = minWith;
    }

    /// <summary>
    /// Clear the scratch path.
    /// </summary>
    public void Clear()
    {
        mLastIndex = 0;
        mPaths.Clear();
        if (Effect != null)
        {
            Effect.emit = false;
        }
    }

    /// <summary>
    /// Adds a new point to path.
    /// </summary>
    /// <param name="point">Point.</param>
    public void AddNewPoint(Vector2 point)
    {
        // The path keeps at most MaxIndex (12) points; once full, the oldest is dropped so
        // mLastIndex stays equal to mPaths.Count.
        if (mLastIndex < MaxIndex)
        {
            mLastIndex++;
        }
        else
        {
            mPaths.RemoveAt(0);
            mLastIndex = MaxIndex;
        }

        mPaths.Add(point);
    }

    /// <summary>
    /// Add a Linear scratch.
    /// </summary>
    /// <param name="star">Star.</param>
    /// <param name="end">End.</param>
    public void AddScratch(Vector2 star, Vector2 end)
    {
        IsUsed = false;
        // Clear resets mLastIndex and the path, so the loop below always fills exactly MaxIndex
        // points.
        Clear();
        Vector2 dir = end - star;
        float len = dir.magnitude;
        // Spacing divides by MaxIndex - 1 so the 12 points span the whole segment, first at star
        // and last at end; a length of 20 gives a spacing of about 1.82.
        float step = len / (MaxIndex - 1);
        dir.Normalize();
        for (int i = 0; i < MaxIndex; i++)
        {
            AddNewPoint(star + dir * i * step);
        }
    }

    /// <summary>
    /// Determines whether this instance can render.
    /// </summary>
    /// <returns><c>true</c> if this instance can render; otherwise, <c>false</c>.</returns>
    public bool CanRender()
    {
        // Vertex generation reads mPaths[mLastIndex - 2] and indexes 1 and 2, so at least three
        // points are required.
        return mLastIndex > 2;
    }

    /// <summary>
    /// Render this instance.
    /// </summary>
    public void Render()
    {
        if (CanRender())
        {
            int vertexesCount = GenerateVextexes();
            DrawVextexes(vertexesCount);
            // One point fades per elapsed die-out period, so the trail shrinks from its oldest end
            // while rendering continues.
            RemoveFirstPoint();
        }
    }

    /// <summary>
    /// Generates the vextexes.
    /// </summary>
    /// <returns>The vextexes.</returns>
    protected int GenerateVextexes()
    {
        int index = 0;
        // The final direction is extended by mForwardLength to form the pointed tip of the slash.
        Vector2 lastVector = mPaths[mLastIndex - 1] - mPaths[mLastIndex - 2];
        lastVector = lastVector.normalized * mForwardLength;
        // Tip and tail vertices use the average of top and bottom colours so both halves meet
        // without a seam.
        Color mixColor = mTopColor * 0.5f + mBottomColor * 0.5f;

        #region Forward
        mVertexes[index].Vertexes = mPaths[0];
        mVertexes[index].Color = mixColor;
        index++;
        mVertexes[index].Vertexes = mPaths[1];
        mVertexes[index].Color = mMidColor;
        index++;
        mVertexes[index].Vertexes = CalcVerticalPoint(1, 2, mScratchWith);
        mVertexes[index].Color = mTopColor;
        index++;
        mTempPoints.Clear();
        // mTempPoints[k] holds the upper edge point for path index k + 1, which is why the loops
        // below read index i - 1.
        for (int i = 1; i < mLastIndex - 1; i++)
        {
            mTempPoints.Add(CalcVerticalPoint(i, i + 1, mScratchWith));
        }

        // Each segment between two inner path points emits two triangles (six vertices) forming a
        // quad on the upper side.
        for (int i = 1; i < mLastIndex - 2; i++)
        {
            mVertexes[index].Vertexes = mPaths[i];
            mVertexes[index].Color = mMidColor;
            index++;
            mVertexes[index].Vertexes = mPaths[i + 1];
            mVertexes[index].Color = mMidColor;
            index++;
            mVertexes[index].Vertexes = mTempPoints[i - 1];
            mVertexes[index].Color = mTopColor;
            index++;
            mVertexes[index].Vertexes = mTempPoints[i - 1];
            mVertexes[index].Color = mTopColor;
            index++;
            mVertexes[index].Vertexes = mTempPoints[i];
            mVertexes[index].Color = mTopColor;
            index++;
            mVertexes[index].Vertexes = mPaths[i + 1];
            mVertexes[index].Color = mMidColor;
            index++;
        }

        // The head is drawn as two triangles, upper and lower, sharing the extended tip point.
        mVertexes[index].Vertexes = mPaths[mLastIndex - 2];
        mVertexes[index].Color = mMidColor;
        index++;
        mVertexes[index].Vertexes = mPaths[mLastIndex - 1] + lastVector;
        mVertexes[index].Color = mixColor;
        index++;
        mVertexes[index].Vertexes = CalcVerticalPoint(mLastIndex - 2, mLastIndex - 1, mScratchWith);
        mVertexes[index].Color = mTopColor;
        index++;
        mVertexes[index].Vertexes = mPaths[mLastIndex - 2];
        mVertexes[index].Color = mMidColor;
        index++;
        mVertexes[index].Vertexes = mPaths[mLastIndex - 1] + lastVector;
        mVertexes[index].Color = mixColor;
        index++;
        mVertexes[index].Vertexes = CalcVerticalPoint(mLastIndex - 2, mLastIndex - 1, -mScratchWith);
        mVertexes[index].Color = mBottomColor;
        index++;
        #endregion

        #region Backward
        // Reflecting each upper edge point through its path point gives the matching lower edge
        // point without recomputing the perpendicular.
        for (int i = 1; i < mLastIndex - 1; i++)
        {
            mTempPoints[i - 1] = mPaths[i] + mPaths[i] - mTempPoints[i - 1];
        }

        for (int i = 1; i < mLastIndex - 2; i++)
        {
            mVertexes[index].Vertexes = mPaths[i];
            mVertexes[index].Color = mMidColor;
            index++;
            mVertexes[index].Vertexes = mPaths[i + 1];
            mVertexes[index].Color = mMidColor;
            index++;
            mVertexes[index].Vertexes = mTempPoints[i - 1];
            mVertexes[index].Color = mBottomColor;
            index++;
            mVertexes[index].Vertexes = mTempPoints[i - 1];
            mVertexes[index].Color = mBottomColor;
            index++;
            mVertexes[index].Vertexes = mTempPoints[i];
            mVertexes[index].Color = mBottomColor;
            index++;
            mVertexes[index].Vertexes = mPaths[i + 1];
            mVertexes[index].Color = mMidColor;
            index++;
        }

        mVertexes[index].Vertexes = mPaths[0];
        mVertexes[index].Color = mixColor;
        index++;
        mVertexes[index].Vertexes = mPaths[1];
        mVertexes[index].Color = mMidColor;
        index++;
        mVertexes[index].Vertexes = CalcVerticalPoint(1, 2, -mScratchWith);
        mVertexes[index].Color = mBottomColor;
        #endregion
        // index points at the last written slot, so the count is one more; with 12 points this is
        // 3 + 54 + 6 + 54 + 3 = 120 vertices, within the 144-slot buffer.
        return index + 1;
    }

    /// <summary>
    /// Draws the vextexes.
    /// </summary>
    /// <param name="vertexesCount">Vertexes count.</param>
    protected void DrawVextexes(int vertexesCount)
    {
        // Every material pass redraws the full triangle list.
        for (int pass = 0; pass < mMaterial.passCount; pass++)
        {
            mMaterial.SetPass(pass);
            GL.PushMatrix();

            // LoadOrtho maps 0..1 to the screen, so path points are expected in normalized
            // viewport coordinates.
            GL.LoadOrtho();
            GL.Begin(GL.TRIANGLES);

            for (int i = 0; i < vertexesCount; i++)
            {
                GL.Color(mVertexes[i].Color);
                GL.Vertex3(mVertexes[i].Vertexes.x, mVertexes[i].Vertexes.y, mZValue);
            }

            GL.End();
            GL.PopMatrix();
        }
    }

    /// <summary>
    /// Calcs the vertical point.
    /// </summary>
    /// <returns>The vertical point.</returns>
    /// <param name="indexP1">Index p1.</param>
    /// <param name="indexP2">Index p2.</param>
    /// <param name="length">Length.</param>
    protected Vector2 CalcVerticalPoint(int indexP1, int indexP2, float length)
    {
        Vector2 verticalVector = mPaths[indexP2] - mPaths[indexP1];
        verticalVector.Normalize();
        // Width grows with the point index, so the trail tapers toward its oldest end; the sign is
        // kept and the magnitude never falls below mMinWith. For index 6 and width 1, 6/12 gives
        // 0.5.
        length = length < 0 ? Mathf.Min(length * (indexP1 / (float)(MaxIndex)), -mMinWith) : Mathf.Max(length * (indexP1 / (float)(MaxIndex)), mMinWith);
        verticalVector = mRotationMatrix.MultiplyVector(verticalVector) * length;
        return mPaths[indexP1] + verticalVector;
    }

    /// <summary>
    /// Removes the first point.
    /// </summary>
    protected void RemoveFirstPoint()
    {
        mDieoutTimeRec += Time.deltaTime;
        // The accumulator resets to zero instead of subtracting, so at most one point is removed
        // per frame.
        if (mDieoutTimeRec >= mDieoutTime)
        {
            mDieoutTimeRec = 0;
            if (mLastIndex > 0)
            {
                mLastIndex--;
                mPaths.RemoveAt(0);
            }
        }
    }
}
