// Stand-in for NGUI's UIAtlas sprite list and UISpriteData: each sprite's name and size in pixels.
using System.Collections.Generic;

public partial class UIAtlas
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        return spriteList.Find(s => s.name == name);
    }
}

public partial class UISpriteData
{
    public string name;
    public int width, height;
}
