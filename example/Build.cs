using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the editor does when it loads a scene or a prefab: makes the objects, adds the components
/// and fills their serialized fields, then wakes them. Objects are made inactive and woken by
/// Wake, so fields are set before Awake, as Unity deserializes before it wakes.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A root that stays asleep until Wake.</summary>
    public static GameObject Root(string name)
    {
        return Obj(name, null, false);
    }

    public static GameObject Wake(GameObject root)
    {
        root.SetActive(true);
        return root;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static RectTransform Rect(string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent, active);
        return go.AddComponent<RectTransform>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button whose onClick is wired to a listener, as set in the inspector.</summary>
    public static Button Button(string name, Transform parent, Action onClick, bool active = true)
    {
        var b = Add<Button>(name, parent, active);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
}
