// Stand-in for NGUI's widgets: UIWidget (colour and alpha, depth, size in pixels), UISprite (a sprite
// of an atlas), UILabel (text) and UITexture (a texture). Nothing is drawn.
using UnityEngine;

public partial class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100, height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public partial class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public partial class UILabel : UIWidget
{
    public string text = string.Empty;
}

public partial class UITexture : UIWidget
{
    public Texture mainTexture;
}
