using System;
using UnityEngine;

/// <summary>
/// This class represents a LBScrollview drag item, the script should only be used in LBScrollview'child.
/// </summary>
public class LBScrollviewDragItem : MonoBehaviour
{
    /// <summary>
    /// The scroll view.
    /// </summary>
    public LBScrollview ScrollView;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // The scroll view is looked up once at start, so reparenting later has no effect.
        ScrollView = FindScrollView(gameObject);
    }

    /// <summary>
    /// Raises the press event.
    /// </summary>
    /// <param name="pressed">If set to <c>true</c> pressed.</param>
    private void OnPress(bool pressed)
    {
        // Press and drag events are forwarded so touches on children move the whole scroll view.
        if (ScrollView)
        {
            ScrollView.Press(pressed);
        }
    }

    /// <summary>
    /// Raises the drag event.
    /// </summary>
    /// <param name="delta">Delta.</param>
    private void OnDrag(Vector2 delta)
    {
        if (ScrollView)
        {
            ScrollView.Drag();
        }
    }

    /// <summary>
    /// Finds the scroll view in the indicate Game Object's parent.
    /// </summary>
    /// <returns>The scroll view.</returns>
    /// <param name="go">Go.</param>
    private LBScrollview FindScrollView(GameObject go)
    {
        LBScrollview sv = null;
        // The search starts at the parent, so a scroll view on this same object is never found.
        for (Transform t = go.transform.parent; t != null && sv == null; t = t.parent)
        {
            sv = t.gameObject.GetComponent<LBScrollview>();
        }

        return sv;
    }
}
