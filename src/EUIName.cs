/// <summary>
/// Windows of UIManager; each one's prefab is "UI/Prefab/&lt;name&gt;".
/// </summary>
public enum EUIName
{
    MainMenu,
    Skin,
    SkinUnlock,
    GameOver,
    GameContinue,
    GameGuide,
    GamePlay,
    GDPR,
    GDPRTips,
}
