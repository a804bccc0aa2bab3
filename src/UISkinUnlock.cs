using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISkinUnlock : MonoBehaviour {
    public RawImage RI_Icon;

    public Text Text_Info;
    
    private SkinConfigTemplate m_UnlockSkin;
    

    /// <summary>
    /// Opening sets the new-skin hint. The icon is loaded from "Icon/Skin/&lt;key&gt;" and sized to
    /// its texture.
    /// </summary>
    public void Open (SkinConfigTemplate skin) {
        GameData.SetNewSkinHint(true);
        m_UnlockSkin = skin;
        RI_Icon.texture = Resources.Load<Texture>("Icon/Skin/"+ skin.key);
        RI_Icon.SetNativeSize();
        Text_Info.text = UnlockText(skin, Text_Info.text);
    }

    /// <summary>
    /// The unlock condition of a skin, as this window and SkinScene show it.
    /// </summary>
    public static string UnlockText (SkinConfigTemplate skin, string text) {
        // Unlocktype picks the template, and UnlockValue fills {0}. Type 0 clears the text, and
        // unlisted types leave the given text (the prefab's, in this window) unchanged.
        switch (skin.Unlocktype) {
            case 0:
                text = string.Empty;
                break;
            case 1:
                // A value of 1 or less uses "@1017", which shows no number.
                if(skin.UnlockValue > 1)
                    text = string.Format(StringsTemplate.Tem("@1001").text, skin.UnlockValue);
                else
                    text = (StringsTemplate.Tem("@1017").text);
                break;
            case 2:
                text = string.Format(StringsTemplate.Tem("@1002").text, skin.UnlockValue );

                break;
            
            case 4:
                text = string.Format(StringsTemplate.Tem("@1025").text, skin.UnlockValue);
                break;
            case 9:
                text = string.Format(StringsTemplate.Tem("@1024").text, skin.UnlockValue);
                break;
            case 10:
                text = string.Format(StringsTemplate.Tem("@1023").text, skin.UnlockValue);
                break;
        }
        return text;
    }

    public void Close () {
        Destroy(gameObject);
    }

    public void ButtonEvent_Use () {
        // Stores the chosen skin first, so that the show ball is rebuilt with it, then clears the
        // hint and hides the mark on the open menu or game-over window.
        GameData.SetSkin(m_UnlockSkin.key);
        GameData.SetNewSkinHint(false);
        UIMainMenu target = UIManager.Instance.GetOpenWindow<UIMainMenu>(EUIName.MainMenu);
        if (target != null) {
            GameSceneManager.Instance.ShowCircleAnime(true);
            target.SkinMark.SetActive(false);
        }

        UIGameOver target2 = UIManager.Instance.GetOpenWindow<UIGameOver>(EUIName.GameOver);
        if (target2 != null) {
            GameSceneManager.Instance.ShowCircleAnime(false);
            target2.SkinMark.SetActive(false);
        }

        Common.PlaySoundEffect("Common:button");
        Close();
    }

}
