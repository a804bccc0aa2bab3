// Stand-in for NGUI's NGUITools: adding child objects, widgets and sprites, and finding a component
// up the hierarchy.
using UnityEngine;

public static partial class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    /// <summary>The sprite takes the size the atlas gives it.</summary>
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth)
    {
        UISprite sprite = AddChild<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.depth = depth;
        UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (data != null)
        {
            sprite.width = data.width;
            sprite.height = data.height;
        }
        return sprite;
    }

    /// <summary>
    /// A null go throws here, while NGUI's FindInParents returns null for it.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}
