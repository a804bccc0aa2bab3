using UnityEngine;

/// <summary>
/// Turns the NGUI touch messages of its object into events: OnTouchBegin when a touch presses it.
/// The object needs a collider to be touched.
/// </summary>
public class NGUIEventDelegate : MonoBehaviour
{
    public delegate void EventTouch(NGUIEventDelegate sender);
    public event EventTouch OnTouchBegin;

    private void OnPress(bool pressed)
    {
        if (pressed && OnTouchBegin != null)
        {
            OnTouchBegin(this);
        }
    }

    /// <summary>
    /// Lets go of the current touch, so that its drag and release reach no object.
    /// </summary>
    public void RemoveEventFocus()
    {
        UICamera.MouseOrTouch t = UICamera.currentTouch;
        if (t != null)
        {
            t.dragStarted = false;
            t.pressed = null;
            t.dragged = null;
            t.current = null;
        }
    }
}
