using UnityEngine;

/// <summary>
/// This class represents a LBScrollView.
/// </summary>
[ExecuteInEditMode]
public class LBScrollview : MonoBehaviour
{
    /// <summary>
    /// The sub grid.
    /// </summary>
    protected GameObject mSubGrid;

    /// <summary>
    /// The container size.
    /// </summary>
    public Vector2 ContainerSize = Vector2.one;

    /// <summary>
    /// The value of spring
    /// </summary>
    public float Spring = 10;

    /// <summary>
    /// The value of auto correct spring.
    /// </summary>
    public float AutoSpring = 3;

    /// <summary>
    /// The inertia.
    /// </summary>
    public float Inertia = 1;

    /// <summary>
    /// The drag scale.
    /// </summary>
    public Vector2 DragScale = Vector2.one;

    /// <summary>
    /// The total zone of sub grid.
    /// </summary>
    protected Vector2 mSubGridSize = Vector2.zero;

    /// <summary>
    /// The offset of sub grid by the (0 ,0 ,0)
    /// </summary>
    protected Vector2 mSubGridOffset = Vector2.zero;

    /// <summary>
    /// The current pull ponit.
    /// </summary>
    protected Vector2 mPullPoint = Vector2.zero;

    /// <summary>
    /// The current touch identifier
    /// </summary>
    protected int mTouchId = int.MinValue;

    /// <summary>
    /// The last touch screen position.
    /// </summary>
    protected Vector2 mLastPos = Vector2.zero;

    /// <summary>
    /// The last move direction.
    /// </summary>
    protected Vector2 mLastMoveDir = Vector2.zero;

    /// <summary>
    /// The state of auto scroll.
    /// </summary>
    protected bool mIsAutoScroll = true;

    /// <summary>
    /// A delegate type for hooking up change notifications.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="delta">Delta.</param>
    public delegate void EventScrolling(LBScrollview sender, Vector2 delta);

    /// <summary>
    /// Occurs when on scrolling event.
    /// </summary>
    public event EventScrolling OnScrolling;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        Refresh();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if (!Application.isPlaying)
        {
            Refresh();
        }

        if (mSubGrid)
        {
            Vector2 subGridPos = mSubGrid.transform.localPosition;
            // Adding the offset compares the grid's item centre, not its pivot, with the pull
            // point.
            subGridPos += mSubGridOffset;
            // The grid moves a fraction of the remaining distance each frame, clamped to 1 so a
            // long frame never overshoots the pull point; dragging uses Spring, release uses
            // AutoSpring.
            Vector3 translation = (Vector3)((mPullPoint - subGridPos) * Mathf.Clamp(Time.deltaTime * (!mIsAutoScroll ? Spring : AutoSpring), 0, 1));
            mSubGrid.transform.localPosition += translation;
            if (OnScrolling != null)
            {
                OnScrolling(this, (Vector2)translation);
            }
        }
    }

    /// <summary>
    /// Resets size of the sub grid.
    /// </summary>
    protected void ResetSubGridSize()
    {
        LBScrollviewDragItem[] items = mSubGrid.GetComponentsInChildren<LBScrollviewDragItem>();
        Vector2 maxPos = Vector2.one * float.MinValue;
        Vector2 minPos = Vector2.one * float.MaxValue;
        for (int i = 0; i < items.Length; i++)
        {
            Vector2 itemPos = items[i].transform.localPosition;
            minPos = Vector2.Min(minPos, itemPos);
            maxPos = Vector2.Max(maxPos, itemPos);
        }
        // With no drag items the grid has no offset and no size.
        if (items.Length == 0)
        {
            minPos = maxPos = Vector2.zero;
        }

        // The offset is the centre of the item bounds and the size is their extent, measured
        // between item pivots.
        mSubGridOffset = (minPos + maxPos) / 2;
        mSubGridSize = maxPos - minPos;
        mPullPoint = mSubGridOffset;
    }

    /// <summary>
    /// Fixeds the grid.
    /// </summary>
    protected void FixedGrid()
    {
        mSubGrid = WJUtils.FindGameObjectByName(gameObject, "lsv__Grid");
        if (mSubGrid == null)
        {
            mSubGrid = new GameObject("lsv__Grid");
            WJUtils.AddChild(gameObject, mSubGrid, true);
            mSubGrid.transform.localPosition = Vector3.zero;
            mSubGrid.transform.localRotation = Quaternion.identity;
            mSubGrid.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Restricts pull point in container rect.
    /// </summary>
    protected void RestrictPullPointInContainerRect()
    {
        #region x
        // The grid is clamped only when both of its edges lie on the same side of the container;
        // when the grid is wider than the container either edge may pass.
        float gridLeft = mPullPoint.x - (mSubGridSize.x / 2f);
        float gridRight = mPullPoint.x + (mSubGridSize.x / 2f);
        float containerLeft = -ContainerSize.x / 2f;
        float containerRight = -containerLeft;
        if (mPullPoint.x < 0)
        {
            if (gridLeft < containerLeft && gridRight < containerRight)
            {
                // The smaller overshoot is used so the grid moves just far enough to align one
                // edge.
                float distance = Mathf.Min(containerLeft - gridLeft, containerRight - gridRight);
                mPullPoint.x += distance;
            }
        }
        else
        {
            if (gridLeft > containerLeft && gridRight > containerRight)
            {
                float distance = Mathf.Min(gridLeft - containerLeft, gridRight - containerRight);
                mPullPoint.x -= distance;
            }
        }
        #endregion

        #region y
        float gridTop = mPullPoint.y + (mSubGridSize.y / 2f);
        float gridBottom = mPullPoint.y - (mSubGridSize.y / 2f);
        float containerTop = ContainerSize.y / 2f;
        float containerBottom = -containerTop;
        if (mPullPoint.y < 0)
        {
            if (gridTop < containerTop && gridBottom < containerBottom)
            {
                float distance = Mathf.Min(containerTop - gridTop, containerBottom - gridBottom);
                mPullPoint.y += distance;
            }
        }
        else
        {
            if (gridTop > containerTop && gridBottom > containerBottom)
            {
                float distance = Mathf.Min(gridTop - containerTop, gridBottom - containerBottom);
                mPullPoint.y -= distance;
            }
        }

        #endregion
    }

    /// <summary>
    /// Converts local position to world position.
    /// </summary>
    /// <returns>The world position.</returns>
    /// <param name="p">local position</param>
    protected Vector3 L2W(Vector3 p)
    {
        return gameObject.transform.localToWorldMatrix.MultiplyPoint(p);
    }

    /// <summary>
    /// Calculates the hit local position.
    /// </summary>
    /// <returns>The hit screen position.</returns>
    /// <param name="screenPos">Screen position.</param>
    protected Vector2 CalcHitLocalPosition(Vector2 screenPos)
    {
        Vector3 mousePos = screenPos;
        mousePos.z = Camera.main.nearClipPlane;
        Plane eventPlane = new Plane(gameObject.transform.forward, gameObject.transform.position);
        Ray eventRay = Camera.main.ScreenPointToRay(mousePos);
        float hitDistance = 0;
        // If the ray misses the plane, hitDistance stays as Raycast leaves it, so the returned
        // point may not lie on the plane.
        eventPlane.Raycast(eventRay, out hitDistance);
        return transform.worldToLocalMatrix.MultiplyPoint(eventRay.GetPoint(hitDistance));
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public void Refresh()
    {
        FixedGrid();
        ResetSubGridSize();
    }

    /// <summary>
    /// Record the touch infomation
    /// </summary>
    /// <param name="pressed">If set to <c>true</c> pressed.</param>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            // Only the first touch is tracked; further presses are ignored until it is released.
            if (mTouchId == int.MinValue)
            {
                mTouchId = UICamera.currentTouchID;
                mLastPos = CalcHitLocalPosition(UICamera.currentTouch.pos);
                // Restarting the pull point at the current grid position stops any ongoing spring
                // motion when a touch begins.
                mPullPoint = mSubGrid.transform.localPosition;
                mPullPoint += mSubGridOffset;
                mIsAutoScroll = false;
                mLastMoveDir = Vector2.zero;
            }
        }
        else if (mTouchId == UICamera.currentTouchID)
        {
            // The last per-event drag delta, times Inertia, sets how far the grid keeps going
            // after release.
            mPullPoint += mLastMoveDir * Inertia;
            RestrictPullPointInContainerRect();
            mIsAutoScroll = true;
            mTouchId = int.MinValue;
        }
    }

    /// <summary>
    /// Calculate pull point
    /// </summary>
    public void Drag()
    {
        if (mTouchId == UICamera.currentTouchID)
        {
            Vector2 dragPos = CalcHitLocalPosition(UICamera.currentTouch.pos);
            mLastMoveDir = dragPos - mLastPos;
            // DragScale of zero on an axis locks scrolling on that axis.
            mLastMoveDir.x = mLastMoveDir.x * DragScale.x;
            mLastMoveDir.y = mLastMoveDir.y * DragScale.y;
            mPullPoint += mLastMoveDir;
            mLastPos = dragPos;
        }
    }

    /// <summary>
    /// Remove all other drag items
    /// </summary>
    public void RemoveEventFocus()
    {
        UICamera.MouseOrTouch t = UICamera.currentTouch;
        // Without a current touch, the tracked touch is looked up by id so its drag state can be
        // cleared.
        if (t == null && mTouchId != int.MinValue)
        {
            t = UICamera.GetTouch(mTouchId, false);
        }

        if (t != null)
        {
            t.dragStarted = false;
            t.pressed = null;
            t.dragged = null;
            t.current = null;
        }

        mTouchId = int.MinValue;
        RestrictPullPointInContainerRect();
    }

    /// <summary>
    /// Moves to top.
    /// </summary>
    public void MoveToTop()
    {
        // Top and bottom both work on the x axis, aligning the grid's left or right edge with the
        // container.
        float pos = -ContainerSize.x / 2f;
        pos += mSubGridSize.x / 2f;
        mPullPoint.x = pos;
    }

    /// <summary>
    /// Moves to bottom.
    /// </summary>
    public void MoveToBottom()
    {
        float pos = ContainerSize.x / 2f;
        pos -= mSubGridSize.x / 2f;
        mPullPoint.x = pos;
    }
}
