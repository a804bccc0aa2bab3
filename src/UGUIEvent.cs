/*
 * Each handler passes the event data to its matching delegate field and skips the call while
 * nothing is subscribed. The fields are public, so other code can add handlers with += or
 * overwrite them all with =.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Full-screen touch area: hands the EventSystem's pointer calls on as events.
/// </summary>
public class UGUIEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public System.Action<PointerEventData> onPointerDown;
    public System.Action<PointerEventData> onPointerUp;
    public System.Action<PointerEventData> onDrag;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null) onPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null) onPointerUp(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(eventData);
    }
}
