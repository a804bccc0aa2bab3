/*
 * Scrolls a horizontal row of child nodes by moving this transform along local x, so node i is
 * centred when x is -i * CellGap. Move follows drags, Sprint tweens to the nearest node after a
 * release, and MoveToIndex jumps or tweens to one node. Update raises onExit and then onEnter
 * whenever the rounded node index changes.
 */
using DG.Tweening;
using UnityEngine;
public class ScrollRoot : MonoBehaviour
{
    private int mNodeCount = 0;
    private float mTotalLength = 0f;
    private Transform mTrans;
    public float CellGap = 2;
    public float ScrollFactor = 9;
    public float InertiaForce = 10;
    public float SelectedScale = 2;
    // Event
    public event System.Action<int> onEnter;
    public event System.Action<int> onExit;
    /// <summary>
    /// -1 means no node has been entered yet, so the first test raises only onEnter.
    /// </summary>
    private int mLastEnterIndex = -1;
    private void Awake()
    {
        mTrans = this.transform;
    }
    void Update()
    {
        ExcuteNodeEnterExitTest();
    }
    void ExcuteNodeEnterExitTest()
    {
        // Rounds to the nearest node: with CellGap 2 and x = -3.2, 0.5 + 1.6 = 2.1, which
        // truncates to 2.
        int curIndex = (int)(0.5f - mTrans.localPosition.x / CellGap);
        curIndex = Mathf.Clamp(curIndex, 0, mNodeCount - 1);
        if (mLastEnterIndex != curIndex)
        {
            if (mLastEnterIndex != -1)
            {
                if (onExit != null) onExit(mLastEnterIndex);
            }
            mLastEnterIndex = curIndex;
            if (onEnter != null) onEnter(mLastEnterIndex);
        }
    }
    public GameObject AddNode(string prefabPath)
    {
        // Set before the counter increments, so after n nodes it is the last node's x, (n - 1) *
        // CellGap, which serves as the far scroll limit.
        mTotalLength = this.mNodeCount * CellGap;
        return WJUtils.InstantiatePrefab(prefabPath, new Vector3(CellGap * (mNodeCount++), 0f, 0f), Quaternion.Euler(0f, -90f, 0f), this.gameObject);
    }
    public void AddNode(GameObject obj)
    {
        mTotalLength = this.mNodeCount * CellGap;
        obj.transform.SetParent(transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(CellGap * (mNodeCount++), 0f, 0f);
        obj.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
    }
    public void DragBegin()
    {
        mTrans.DOKill();
    }
    public void Move(float x)
    {
        var curX = mTrans.localPosition.x;
        x *= ScrollFactor / Screen.height;
        // Past either end the step is damped by 0.5 / (overshoot + 1); at x = 1 the step is
        // multiplied by 0.25.
        if (curX <= -mTotalLength)
        {
            x *= 0.5f / (-mTotalLength - curX + 1f);
        }
        else if (curX > 0f)
        {
            x *= 0.5f / (curX + 1f);
        }
        mTrans.DOKill();
        mTrans.localPosition = mTrans.localPosition + new Vector3(x, 0f, 0f);
    }
    public void MoveToIndex(int index, bool immediate)
    {
        mTrans.DOKill();
        var localPos = new Vector3(-Mathf.Clamp(index, 0, mNodeCount - 1) * CellGap, 0f, 0f);
        if (immediate)
        {
            mTrans.localPosition = localPos;
        }
        else
        {
            mTrans.DOLocalMove(localPos, 0.6f)
                .SetEase(Ease.OutSine);
        }
    }
    public void Sprint(float x)
    {
        x *= InertiaForce * ScrollFactor / Screen.height;
        // Projects the release speed ahead by InertiaForce, then snaps to the node nearest that
        // landing point.
        int curIndex = (int)(0.5f - (mTrans.localPosition.x + x) / CellGap);
        curIndex = Mathf.Clamp(curIndex, 0, mNodeCount - 1);
        mTrans.DOKill(false);
        // The duration is 0.2 per unit between the target and the current x (held within the
        // scroll range), kept between 0.15 and 0.6 seconds.
        mTrans.DOLocalMoveX(-curIndex * CellGap,
            Mathf.Clamp(Mathf.Abs(-Mathf.Clamp(mTrans.localPosition.x, -mTotalLength, 0f) - Mathf.Abs(-curIndex * CellGap)) * 0.2f, 0.15f, 0.6f))
        .SetEase(Ease.OutSine);
    }
}
