// Stand-in for NGUI's UIScrollView and UIDragScrollView: a pressed touch drags the panel's content
// along the movement axes (the panel moves, its clip region stays on screen); ResetPosition puts the
// top-left of the widgets' bounds at the top-left of the clip region.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public partial class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    bool mPressed;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    /// <summary>
    /// Custom allows neither axis here; NGUI decides Custom movement by the scroll view's
    /// customMovement vector.
    /// </summary>
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    public void Press(bool pressed) { mPressed = pressed; }

    public void Drag()
    {
        // The touch delta moves the content directly, without the momentum or the restriction to
        // the panel bounds of NGUI's drag.
        if (!mPressed || UICamera.currentTouch == null) return;
        Vector2 delta = UICamera.currentTouch.delta;
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f));
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= (Vector2)relative;
    }

    public void ResetPosition()
    {
        Vector2 min = Vector2.one * float.MaxValue, max = Vector2.one * float.MinValue;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            foreach (var corner in new[] { new Vector2(-w.width, -w.height), new Vector2(w.width, w.height) })
            {
                Vector2 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner / 2f));
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
        }
        if (min.x > max.x) return;
        UIPanel p0 = panel;
        float left = p0.baseClipRegion.x + p0.clipOffset.x - p0.width / 2f, top = p0.baseClipRegion.y + p0.clipOffset.y + p0.height / 2f;
        MoveRelative(new Vector3(canMoveHorizontally ? left - min.x : 0f, canMoveVertically ? top - max.y : 0f));
    }
}

public partial class UIDragScrollView : MonoBehaviour
{
    UIScrollView mScrollView;

    UIScrollView scrollView { get { return mScrollView ? mScrollView : (mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject)); } }

    void OnPress(bool pressed) { if (scrollView) scrollView.Press(pressed); }

    void OnDrag(Vector2 delta) { if (scrollView) scrollView.Drag(); }
}
