/*
 * Shows a large list of data items as a grid inside an NGUI scroll view, and gives view objects
 * only to cells near the visible panel. Items are laid out row-major, MaxColumn per row, at
 * CellWidth by CellHeight spacing. Each frame SwapperUpdate frees views that drift more than half
 * a cell outside the panel, then gives visible items a view, reusing the nearest free one before
 * creating one through OnCreateSubItem. DataInfo and BufferInfo point at each other, and every
 * step keeps that pair of links matched. Adding or clearing items sets IsDirty for a full
 * re-layout, while a removal animates the remaining views and blocks input until it ends.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
public class ScrollViewSwapper : MonoBehaviour
{
    /// <summary>
    /// Factory for new item views; if it is still null at the next re-layout, a placeholder that
    /// logs a warning is used instead.
    /// </summary>
    public ED_0Param_Return<GameObject> OnCreateSubItem;
    [SerializeField]
    protected int mMaxColumn = 512;
    [SerializeField]
    protected float mCellWidth = 128f, mCellHeight = 128f;
    public int MaxColumn
    {
        get { return mMaxColumn; }
        set
        {
            // Kept at 1 or more because the layout divides by it and takes remainders by it; the
            // dirty flag makes the next Update lay out the grid again.
            mMaxColumn = Mathf.Max(value, 1);
            IsDirty = true;
        }
    }
    public float CellWidth
    {
        get { return mCellWidth; }
        set
        {
            mCellWidth = Mathf.Max(value, 1f);
            IsDirty = true;
        }
    }
    public float CellHeight
    {
        get { return mCellHeight; }
        set
        {
            mCellHeight = Mathf.Max(value, 1f);
            IsDirty = true;
        }
    }
    /// <summary>
    /// Pool of item views; an entry whose DataRef is null is free for reuse.
    /// </summary>
    private List<BufferInfo> mItemBuffer = new List<BufferInfo>();
    private List<DataInfo> mDatas = new List<DataInfo>();
    private UIScrollView mScrollView = null;
    private UIWidget mBoundWidget = null;
    public bool IsDirty = true;
    /// <summary>
    /// True while a removal animation runs; Update pauses meanwhile, so tweened views are not
    /// recycled or reassigned mid-move.
    /// </summary>
    private bool mIsRemoving = false;
    /// <summary>
    /// Input blocker created lazily by EnableEvent under the UI root rather than under this object,
    /// so OnDestroy removes it explicitly.
    /// </summary>
    private UIPanel mEventMask = null;
    private void Update()
    {
        if (!mIsRemoving)
        {
            DirtyTest();
            SwapperUpdate();
        }
    }
    private void Awake()
    {
        // Layout and Update read this scroll view's panel, so an ancestor UIScrollView is
        // required.
        mScrollView = NGUITools.FindInParents<UIScrollView>(this.gameObject);
    }
    private void OnDestroy()
    {
        if (mEventMask)
        {
            Destroy(mEventMask.gameObject);
        }
    }
    protected void DirtyTest()
    {
        if (IsDirty)
        {
            if (OnCreateSubItem == null)
            {
                OnCreateSubItem = VirtualCreateTempGameObject;
            }
            // All views are freed before layout clears each data item's view, so neither side of
            // the link is left pointing at the other. The views the new layout does not take
            // again are parked off-screen.
            ResetBufferToCanUse();
            ResetCellRegion(true, true);
            SwapperUpdate();
            MoveInvalidItemBufferToOutSide();
            IsDirty = false;
        }
    }
    protected void SwapperUpdate(List<BufferInfo> newBuffer = null)
    {
        // Panel corners 1 and 3 are NGUI's top-left and bottom-right, converted into this grid's
        // local space.
        Vector2 topLeft = transform.worldToLocalMatrix.MultiplyPoint(mScrollView.panel.worldCorners[1]);
        Vector2 bottomRight = transform.worldToLocalMatrix.MultiplyPoint(mScrollView.panel.worldCorners[3]);
        // A view is released only once it is more than half a cell outside the panel, so a view
        // that is partly on screen keeps its data.
        Vector2 invalidTopleft = topLeft + new Vector2(-CellWidth / 2, +CellHeight / 2);
        Vector2 invalidbottomRight = bottomRight + new Vector2(CellWidth / 2, -CellHeight / 2);
        // 回收脱离视角的buffer
        foreach (var buffer in mItemBuffer)
        {
            var pos = buffer.Trans.localPosition;
            if (buffer.DataRef != null)
            {
                if (pos.x < invalidTopleft.x ||
                    pos.x > invalidbottomRight.x ||
                    pos.y < invalidbottomRight.y ||
                    pos.y > invalidTopleft.y)
                {
                    buffer.DataRef.Buffer = null;
                    buffer.DataRef = null;
                }
            }
        }
        // 生成数据
        int datasCount = mDatas.Count;
        // Finds the nearest column and row for each corner; rows grow downward as y becomes more
        // negative. With 128-unit cells, y = -200 gives ceil(-0.5 + 1.5625) = 2, which is the row
        // spanning -192 to -320.
        int leftMostIndex = Mathf.FloorToInt(0.5f + topLeft.x / CellWidth);
        int rightMostIndex = Mathf.FloorToInt(0.5f + bottomRight.x / CellWidth);
        int topMostIndex = Mathf.CeilToInt(-0.5f - topLeft.y / CellHeight);
        int bottomMostIndex = Mathf.CeilToInt(-0.5f - bottomRight.y / CellHeight);
        for (int curRowIndex = topMostIndex; curRowIndex <= bottomMostIndex; curRowIndex++)
        {
            // Cells above row 0, outside columns 0 to MaxColumn - 1, or past the last item have no
            // data and are skipped.
            if (curRowIndex < 0) continue;
            int curRowColumn = MaxColumn * curRowIndex;
            for (int curColumnIndex = leftMostIndex; curColumnIndex <= rightMostIndex; curColumnIndex++)
            {
                if (curColumnIndex < 0 || curColumnIndex >= this.MaxColumn) continue;
                int finalIndex = curRowColumn + curColumnIndex;
                if (finalIndex < 0 || finalIndex >= datasCount) continue;
                // 属于显示范围, 但还没有生成数据buffer, 则生成
                var dataItem = mDatas[finalIndex];
                if (dataItem.Buffer == null)
                {
                    dataItem.Buffer = GetBuffer(dataItem, dataItem.Position);
                    // ShowTimes counts how often this item has received a view; OnDataEnter may go
                    // unanswered, while OnDataChanged uses Unity's default of requiring a
                    // receiver.
                    dataItem.Buffer.Trans.SendMessage("OnDataEnter", ++dataItem.ShowTimes, SendMessageOptions.DontRequireReceiver);
                    dataItem.Buffer.Trans.SendMessage("OnDataChanged", dataItem.ItemData);
                    if (newBuffer != null)
                    {
                        newBuffer.Add(dataItem.Buffer);
                    }
                }
            }
        }
    }
    protected BufferInfo GetBuffer(DataInfo dataRef, Vector2 localPos)
    {
        BufferInfo minBuffer = null;
        float minDistance = float.MaxValue;
        // 找到数据偏移量最近且还没被使用的, 进而复用. 避免频繁的实例化和释放
        foreach (var buffer in mItemBuffer)
        {
            // Picks the free view nearest the target cell by squared distance, which orders
            // candidates the same way true distance does.
            if (buffer.DataRef == null)
            {
                var pos = (Vector2)buffer.Trans.localPosition;
                float distance = Vector2.SqrMagnitude(pos - localPos);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    minBuffer = buffer;
                }
            }
        }
        // 如果没有可用的, 则实例化新的
        if (minBuffer == null)
        {
            // With no free view, a new one is made, activated and reset to identity rotation and
            // unit scale under this object before it joins the pool.
            var go = OnCreateSubItem();
            if (!go.activeSelf) go.SetActive(true);
            var trans = go.transform;
            trans.parent = this.gameObject.transform;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.localPosition = localPos;
            minBuffer = new BufferInfo(trans, dataRef);
            mItemBuffer.Add(minBuffer);
        }
        else
        {
            minBuffer.DataRef = dataRef;
            minBuffer.Trans.localPosition = localPos;
        }
        return minBuffer;
    }
    protected void ResetBufferToCanUse()
    {
        for (int i = 0; i < mItemBuffer.Count; i++)
        {
            mItemBuffer[i].DataRef = null;
        }
    }
    protected void ResetCellRegion(bool resetScrollViewPosition, bool clearDataBuffer)
    {
        if (mDatas.Count > 0)
        {
            // Bounds run from the outer corner of cell 0 to the outer corner of the farthest cell.
            // With 10 items, MaxColumn 4 and 128-unit cells, the farthest centre is (384, -256),
            // which gives an area of 512 by 384.
            Vector2 topLeft = new Vector2(-CellWidth / 2f, +CellHeight / 2f), bottomRight = topLeft;
            for (int i = 0; i < mDatas.Count; i++)
            {
                mDatas[i].Position = new Vector2(CellWidth * (i % MaxColumn), -CellHeight * (i / MaxColumn));
                if (clearDataBuffer) mDatas[i].Buffer = null;
                bottomRight.x = Mathf.Max(bottomRight.x, mDatas[i].Position.x);
                bottomRight.y = Mathf.Min(bottomRight.y, mDatas[i].Position.y);
            }
            bottomRight += new Vector2(CellWidth / 2f, -CellHeight / 2f);
            // On a scrollable axis the area is stretched to at least the panel's size, so short
            // content still fills the panel.
            if (mScrollView.canMoveVertically && topLeft.y - bottomRight.y < mScrollView.panel.height)
                bottomRight.y -= (mScrollView.panel.height - (topLeft.y - bottomRight.y));
            if (mScrollView.canMoveHorizontally && bottomRight.x - topLeft.x < mScrollView.panel.width)
                bottomRight.x += (mScrollView.panel.width - (bottomRight.x - topLeft.x));
            Vector2 boundCenter = (bottomRight + topLeft) * 0.5f;
            // The bound widget spans the whole grid behind the items at depth -1 and carries a
            // collider with UIDragScrollView, so empty space can be dragged and the scroll view
            // has content bounds.
            if (!mBoundWidget)
            {
                mBoundWidget = new GameObject("_BoundWidget")
                {
                    transform = { parent = this.transform },
                    layer = this.gameObject.layer,
                }.AddComponent<UIWidget>();
                mBoundWidget.transform.localRotation = Quaternion.identity;
                mBoundWidget.transform.localScale = Vector3.one;
                mBoundWidget.depth = -1;
                mBoundWidget.gameObject.AddComponent<BoxCollider>();
                mBoundWidget.gameObject.AddComponent<UIDragScrollView>();
            }
            mBoundWidget.width = (int)(bottomRight.x - topLeft.x);
            mBoundWidget.height = (int)(topLeft.y - bottomRight.y);
            mBoundWidget.transform.localPosition = boundCenter;
            mBoundWidget.GetComponent<BoxCollider>().size = new Vector2(mBoundWidget.width, mBoundWidget.height);
            if (resetScrollViewPosition) mScrollView.ResetPosition();
        }
        else if (mBoundWidget)
        {
            Destroy(mBoundWidget.gameObject);
            mBoundWidget = null;
        }
    }
    protected void FadeoutItem(Transform trans, float duration)
    {
        var widget = trans.GetComponent<UIWidget>();
        if (widget != null)
        {
            // Alpha tweens use the widget as their id, so a new fade kills the previous alpha
            // tween on the same widget.
            DOTween.Kill(widget);
            DOTween.To(() => widget.alpha, x => widget.alpha = x, 0f, duration)
            .SetEase(Ease.Linear)
            .SetId(widget);
        }
        trans.DOKill();
        // The view shrinks to 0.15 and is destroyed when the tween completes; the caller has
        // already taken it out of the pool.
        trans.DOScale(0.15f, duration)
            .SetEase(Ease.InOutSine)
            .OnComplete(() =>
            {
                Destroy(trans.gameObject);
            });
    }
    protected void FadeinItem(Transform trans, float duration)
    {
        var widget = trans.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = 0f;
            DOTween.Kill(widget);
            DOTween.To(() => widget.alpha, x => widget.alpha = x, 1f, duration)
            .SetEase(Ease.Linear)
            .SetId(widget);
        }
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one * 0.15f;
        trans.DOKill();
        trans.DOScale(1f, duration)
            .SetEase(Ease.InOutSine);
    }
    protected void EnableEvent(bool b)
    {
        if (mEventMask == null)
        {
            // The mask is a depth-999 panel under the object named UI Root, with a 9999 by 9999
            // collider that catches input above the other UI.
            mEventMask = NGUITools.AddChild<UIPanel>(GameObject.Find("UI Root"));
            mEventMask.name = "ScrollView-Swapper-Event-Mask";
            mEventMask.depth = 999;
            var bg = NGUITools.AddChild<UIWidget>(mEventMask.gameObject);
            var boxCollider = bg.gameObject.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(9999, 9999);
        }
        // The mask is shown when b is false, so false blocks input and true restores it.
        mEventMask.gameObject.SetActive(!b);
    }
    protected void RemoveList(List<object> datas)
    {
        // 1. 从数据面板找到对应的对象并放入临时列表
        var removingDataInfoList = new List<DataInfo>();
        // Matches ItemData by reference equality. Each match is taken out of the caller's list, so
        // each listed value removes at most one data item, and the break stops iterating that list
        // right after it changes.
        foreach (var data in this.mDatas)
        {
            foreach (var removedData in datas)
            {
                if (data.ItemData == removedData)
                {
                    datas.Remove(removedData);
                    removingDataInfoList.Add(data);
                    break;
                }
            }
        }
        // 2. 从数据列表和显示列表移除
        float waitDuration = 0f;
        foreach (var removedData in removingDataInfoList)
        {
            mDatas.Remove(removedData);
            if (removedData.Buffer != null)
            {
                mItemBuffer.Remove(removedData.Buffer);
                FadeoutItem(removedData.Buffer.Trans, 0.15f);
                waitDuration = 0.15f;
            }
        }
        // 3. 重新登记对象的位置信息
        ResetCellRegion(false, false);
        foreach (var data in this.mDatas)
        {
            if (data.Buffer != null)
            {
                var curPos = (Vector2)data.Buffer.Trans.localPosition;
                if (curPos != data.Position)
                {
                    data.Buffer.Trans.DOLocalMove(data.Position, 0.3f)
                        .SetEase(Ease.InOutSine);
                    waitDuration = 0.3f;
                }
            }
        }
        // 4. 如果有对象需要放移动了, 则需要延时显示加载新对象
        if (waitDuration > 0f)
        {
            // The wait is 0.3 s if any view moved, otherwise 0.15 s for fades; the extra 0.05 s
            // lets the tweens finish before new views fill the gaps.
            mIsRemoving = true;
            EnableEvent(false);
            Invoke("OnMovingCompleted", waitDuration + 0.05f);
        }
        else
        {
            // Nothing animates, so freed views are parked at once; the next Update fills any newly
            // visible cells.
            MoveInvalidItemBufferToOutSide();
        }
    }
    void OnMovingCompleted()
    {
        var newBuffer = new List<BufferInfo>();
        this.SwapperUpdate(newBuffer);
        if (newBuffer.Count > 0)
        {
            foreach (var buffer in newBuffer)
            {
                FadeinItem(buffer.Trans, 0.15f);
            }
            Invoke("OnRemovingCompleted", 0.15f);
        }
        else
        {
            OnRemovingCompleted();
        }
    }
    void OnRemovingCompleted()
    {
        MoveInvalidItemBufferToOutSide();
        mIsRemoving = false;
        mScrollView.Press(false);
        EnableEvent(true);
    }
    void MoveInvalidItemBufferToOutSide()
    {
        // Free views are parked 99999 units along the axis the view does not scroll, which keeps
        // them outside the visible area.
        var moveDir = (mScrollView.movement != UIScrollView.Movement.Horizontal) ? Vector3.right : Vector3.up;
        moveDir *= 99999;
        foreach (var buffer in mItemBuffer)
        {
            if (buffer.DataRef == null)
            {
                buffer.Trans.localPosition = moveDir;
            }
        }
    }
    protected class DataInfo
    {
        public int ShowTimes = 0;
        public BufferInfo Buffer = null;
        public Vector2 Position = Vector2.zero;
        public object ItemData = null;
        public DataInfo(Vector2 pos, object data)
        {
            Position = pos;
            ItemData = data;
            Buffer = null;
        }
    }
    protected class BufferInfo
    {
        public Transform Trans = null;
        public DataInfo DataRef = null;
        public BufferInfo(Transform trans, DataInfo dataRef)
        {
            Trans = trans;
            DataRef = dataRef;
        }
    }
    /// <summary>
    /// Runs one Update pass now, so a pending re-layout or fill applies without waiting a frame; it
    /// does nothing while a removal runs.
    /// </summary>
    public void ExecuteImmediate()
    {
        Update();
    }
    public void Add(object data)
    {
        // The position is a placeholder; the dirty re-layout assigns the real cell.
        this.mDatas.Add(new DataInfo(Vector2.zero, data));
        IsDirty = true;
    }
    public void Remove(object data)
    {
        this.RemoveList(new List<object>() { data });
    }
    public void RemoveList<T>(List<T> datas)
    {
        var objList = new List<object>();
        for (int i = 0, iMax = datas.Count; i < iMax; i++)
        {
            objList.Add(datas[i]);
        }
        RemoveList(objList);
    }
    public void ClearData()
    {
        this.mDatas.Clear();
        // The views stay in the pool, and the next re-layout frees and parks them.
        this.IsDirty = true;
    }
    public void ClearAll()
    {
        foreach (var buffer in mItemBuffer)
        {
            Destroy(buffer.Trans.gameObject);
        }
        this.mItemBuffer.Clear();
        this.mDatas.Clear();
        this.IsDirty = true;
    }
    public List<T> Query<T>(ED_1Param_Return<bool, T> queryCallback)
    {
        var retList = new List<T>();
        for (int i = 0; i < this.mDatas.Count; i++)
        {
            // Each ItemData is cast to T, so an item of another type throws; null items are
            // skipped.
            T data = (T)this.mDatas[i].ItemData;
            if (data != null && queryCallback(data))
            {
                retList.Add(data);
            }
        }
        return retList;
    }
    public List<T> GetDataList<T>()
    {
        return Query<T>(sender => true);
    }
    GameObject VirtualCreateTempGameObject()
    {
        Debug.LogWarning("需要在事件回调OnCreateSubItem中加入创建子项对象的实现!!!!");
        return new GameObject("SubItem-Invalid");
    }
}
