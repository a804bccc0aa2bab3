using UnityEngine;

/// <summary>
/// NGUI helpers of the WJ framework: buttons and sprites made in code from an atlas.
/// </summary>
public static class WJNGUITools
{
    /// <summary>
    /// A button named after its sprite, holding a child sprite of that name, that calls method on
    /// target when clicked.
    /// </summary>
    public static GameObject AddButton(GameObject parent, UIAtlas atlas, string spriteName, int depth, MonoBehaviour target, string method)
    {
        GameObject buttonObj = NGUITools.AddChild(parent);
        buttonObj.name = spriteName;
        UISprite sprite = AddSprite(buttonObj, atlas, spriteName, depth);
        // The collider takes the touches, sized as the sprite.
        buttonObj.AddComponent<BoxCollider>().size = new Vector3(sprite.width, sprite.height, 1f);
        UIButton button = buttonObj.AddComponent<UIButton>();
        button.tweenTarget = sprite.gameObject;
        button.onClick.Add(new EventDelegate(target, method));
        return buttonObj;
    }

    /// <summary>
    /// A sprite of the atlas under parent, named after the sprite.
    /// </summary>
    public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteName, int depth)
    {
        UISprite sprite = NGUITools.AddSprite(parent, atlas, spriteName, depth);
        sprite.name = spriteName;
        return sprite;
    }
}
