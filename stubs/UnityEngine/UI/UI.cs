// Stand-in for Unity's UGUI (UnityEngine.UI): the widgets the windows hold, with the state they
// show; nothing is drawn. Button.onClick is what the editor's listeners are wired to.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public partial class UnityEvent
    {
        readonly List<Action> mListeners = new List<Action>();
        public void AddListener(Action call) { mListeners.Add(call); }
        public void RemoveListener(Action call) { mListeners.Remove(call); }
        public void RemoveAllListeners() { mListeners.Clear(); }
        /// <summary>
        /// Only listeners added in code are called here; Unity's UnityEvent.Invoke also calls the
        /// persistent listeners set in the inspector.
        /// </summary>
        public void Invoke() { foreach (var call in mListeners.ToArray()) call(); }
    }
}

namespace UnityEngine
{
    public partial class RectTransform
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.UI
{
    public partial class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public partial class Text : Graphic
    {
        public string text = string.Empty;
    }

    public partial class Image : Graphic
    {
        public Sprite sprite;
    }

    public partial class RawImage : Graphic
    {
        public Texture texture;
        public void SetNativeSize()
        {
            if (texture != null) ((RectTransform)transform).sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public partial class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public partial class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public partial class InputField : Selectable
    {
        public string text = string.Empty;
    }
}
