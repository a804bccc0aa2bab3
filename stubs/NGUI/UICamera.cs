// Stand-in for NGUI's UICamera: the touch being handled while NGUI sends its OnPress, OnDrag and
// OnClick messages. Press, Drag and Release feed a touch as NGUI would deliver it: the press goes to
// the touched object, drags and the release to the object that holds the press (none once a
// handler has dropped it), and a release without a drag is also a click.
using System.Collections.Generic;
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
    public partial class MouseOrTouch
    {
        public Vector2 pos, delta;
        public bool dragStarted;
        public GameObject pressed, dragged, current;
    }

    static readonly Dictionary<int, MouseOrTouch> sTouches = new Dictionary<int, MouseOrTouch>();
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;

    static UICamera() { Host.Resetting += () => { sTouches.Clear(); currentTouch = null; }; }

    public static MouseOrTouch GetTouch(int id, bool createIfMissing = false)
    {
        MouseOrTouch touch;
        if (!sTouches.TryGetValue(id, out touch) && createIfMissing) sTouches[id] = touch = new MouseOrTouch();
        return touch;
    }

    public static void Press(GameObject go, Vector2 pos, int id = 0)
    {
        MouseOrTouch touch = GetTouch(id, true);
        touch.pos = pos;
        touch.delta = Vector2.zero;
        touch.dragStarted = false;
        touch.pressed = touch.current = go;
        touch.dragged = null;
        Notify(id, go, "OnPress", true);
    }

    public static void Drag(Vector2 pos, int id = 0)
    {
        MouseOrTouch touch = GetTouch(id);
        if (touch == null) return;
        touch.delta = pos - touch.pos;
        touch.pos = pos;
        if (!touch.dragStarted && touch.pressed != null)
        {
            touch.dragStarted = true;
            touch.dragged = touch.pressed;
        }
        Notify(id, touch.dragged, "OnDrag", touch.delta);
    }

    public static void Release(int id = 0)
    {
        MouseOrTouch touch = GetTouch(id);
        if (touch == null) return;
        GameObject go = touch.pressed;
        bool click = !touch.dragStarted;
        Notify(id, go, "OnPress", false);
        if (click) Notify(id, go, "OnClick", null);
        sTouches.Remove(id);
    }

    public static void Click(GameObject go, int id = 0)
    {
        Press(go, Vector2.zero, id);
        Release(id);
    }

    static void Notify(int id, GameObject go, string message, object arg)
    {
        if (go == null || !go.activeInHierarchy) return;
        currentTouchID = id;
        currentTouch = GetTouch(id);
        go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        currentTouch = null;
    }
}
