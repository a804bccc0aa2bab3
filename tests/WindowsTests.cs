/*
 * Exercises the game's menu, skin, ad, GDPR and message windows through the Play harness:
 * Play.Start takes an optional setup action for PlayerPrefs or GameData, Play.Run executes text
 * commands such as "click X", "frames N" and "focus on", and Play.Windows lists the open windows.
 * Assertions then read back PlayerPrefs, GameData, UIManager windows, the recorded ads and the
 * Debug log. The static helpers re-query the window or button on every call, so a test still
 * reaches the current instance after a window is reopened. Event handlers added by a test are
 * removed in finally blocks so they do not leak into later tests.
 */
using System.Collections.Generic;
using Stores.Scripts.Stores_base;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class WindowsTests
{
    /// <summary>
    /// Looked up afresh on each call, which is why the GDPR test can compare Menu() against a menu
    /// instance it saved earlier.
    /// </summary>
    static UIMainMenu Menu() { return UIManager.Instance.GetOpenWindow<UIMainMenu>(EUIName.MainMenu); }
    static UIGDPR Gdpr() { return UIManager.Instance.GetOpenWindow<UIGDPR>(EUIName.GDPR); }
    /// <summary>
    /// Used to check which button of an On/Off pair is currently visible.
    /// </summary>
    static bool Shown(string button) { return Session.FindButton(button) != null; }
    static GameObject Warning() { return UIManager.Instance.Btn_GDPRWarning.gameObject; }

    /// <summary>
    /// Marks the player as an EU user (flag 1) and sets the verify and ads consent flags in one
    /// step for the GDPR setups.
    /// </summary>
    static void EUUser(bool verified, bool ads)
    {
        GameData.SetGDPR_EUUser(1);
        GameData.SetGDPR_Verify(verified);
        GameData.SetGDPR_ADS(ads);
    }

    [Fact]
    public void MenuSettingsSoundAudioVibrateAndTestMode()
    {
        Play.Start(() => PlayerPrefs.SetInt("RC_LevelCurrent", 5));
        var menu = Menu();
        // Nullable so that Assert.True(muted) fails when the mute callback never fires and muted
        // stays null.
        bool? muted = null;
        WJSound2D.EventMute onMute = m => muted = m;
        WJSound2D.OnMuteCallback += onMute;
        // The count is taken before any clicks, so later comparisons measure only the music plays
        // this test causes.
        var music = GameSceneManager.Instance.m_AudioBG.Played;
        int musicPlays = music.Count;
        // The handler is removed even if a command throws.
        try { Play.Run("click Btn_Setting", "click Btn_AudioOn"); }
        finally { WJSound2D.OnMuteCallback -= onMute; }
        Assert.True(menu.Root_Settings.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isSound2DMute"));
        Assert.True(muted);
        Assert.True(Shown("Btn_AudioOff") && !Shown("Btn_AudioOn"));
        // One "Common:button" before the mute, none while muted.
        var played = GameObject.Find("_WJSound2D_").GetComponent<AudioSource>().Played;
        Play.Run("click Btn_Setting", "click Btn_Setting");
        Assert.Equal(new[] { "button" }, played);
        // Muting starts no music; unmuting starts it again.
        Assert.Equal(musicPlays, music.Count);
        Play.Run("click Btn_AudioOff");
        Assert.Equal(0, PlayerPrefs.GetInt("isSound2DMute"));
        // Unmuting must add exactly one music play on top of the count taken before muting.
        Assert.Equal(musicPlays + 1, music.Count);

        // Pressing the On button turns vibration off and swaps in the Off button.
        Play.Run("click Btn_VibrateOn");
        Assert.False(GameData.GetVibrate());
        Assert.True(Shown("Btn_VibrateOff") && !Shown("Btn_VibrateOn"));

        // The AB test button is inactive, so it is driven through onClick.Invoke rather than a
        // "click" command.
        Assert.False(menu.Btn_ABTestMode.gameObject.activeSelf);
        var types = new List<string>();
        // Each of the four presses moves to the next mode label: Endless, Level_2Table,
        // Level_1Table, then Old.
        for (int i = 0; i < 4; i++)
        {
            menu.Btn_ABTestMode.onClick.Invoke();
            types.Add(menu.Label_ABTestMode.text);
        }
        Assert.Equal(new[] { "Endless", "Level_2Table", "Level_1Table", "Old" }, types);
        // Changing the mode resets the level that setup stored as 5 back to 0.
        Assert.Equal(0, GameData.GetLevelCurrent());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GdprButtonOpensChoicesForEUUserOnly(bool eu)
    {
        // Consent given (EU) or refused (non-EU): no tips either way.
        Play.Start(() => { if (eu) EUUser(true, true); else GameData.SetGDPR_ADS(false); });
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
        Assert.Equal(eu, Menu().Btn_GDPR.gameObject.activeSelf);
        Play.Run("click Btn_Setting");
        // Invoked directly because the button is hidden for non-EU users. For EU users it opens
        // GDPR and closes the settings panel; otherwise nothing opens and settings stay open.
        Menu().Btn_GDPR.onClick.Invoke();
        Play.Run("frames 1");
        Assert.Equal(eu ? new[] { "MainMenu", "GDPR" } : new[] { "MainMenu" }, Play.Windows());
        Assert.Equal(!eu, Menu().Root_Settings.activeSelf);
        // For EU users GDPR opens on the third of its three pages, so only index 2 is active.
        if (eu) Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(Gdpr().m_Pages, p => p.activeSelf));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RemoveAdsPaidOrUnpaid(bool paid)
    {
        Play.Start();
        // In the unpaid run no paid answer is set, so the purchase callback must not fire.
        if (paid) Billing.AnswerPaid(Purchaser.removeads);
        int told = 0;
        ED_Void onBought = () => told++;
        Store.OnStorePurchasedCallback += onBought;
        try { Play.Run("click Btn_RemoveAds"); }
        finally { Store.OnStorePurchasedCallback -= onBought; }
        Assert.Equal(paid, PlayerPrefs.HasKey("RemoveAds"));
        Assert.Equal(paid ? 1 : 0, told);
        Assert.Equal(!paid, Advertisement.Banner.IsShowing);

        // The menu opened again, and the ads asked for then.
        Advertisement.Shown.Clear();
        // The menu is closed and reopened, and two frames are run before ads are requested, so the
        // remove-ads button state is read from a fresh menu.
        UIManager.Instance.CloseAllWindow();
        UIManager.Instance.OpenWindow<UIMainMenu>(EUIName.MainMenu);
        Play.Run("frames 2");
        BaseService._instance.ShowAds(false, true, true);
        Assert.Equal(!paid, Shown("Btn_RemoveAds"));
        // Paid: no ads are shown. Unpaid: three ad kinds are recorded, in this order.
        Assert.Equal(paid ? new string[0] : new[] { "crossPromotion", "video", "rewardedVideo" }, Advertisement.Shown);
    }

    [Fact]
    public void SkinButtonLoadsSkinScene()
    {
        Play.Start();
        Play.Run("click Btn_Skin");
        Assert.Equal("SkinScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FocusFindsNewSkinAndUseWearsIt()
    {
        Play.Start();
        // With the default login days the first focus opens no unlock window; RC_LoginDays set to
        // 2 followed by a focus cycle brings up the Ball_2 unlock.
        Play.Run("focus on");
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
        PlayerPrefs.SetInt("RC_LoginDays", 2);
        Play.Run("focus off", "focus on");
        Assert.Equal(new[] { "MainMenu", "SkinUnlock" }, Play.Windows());
        var win = UIManager.Instance.GetOpenWindow<UISkinUnlock>(EUIName.SkinUnlock);
        Assert.Equal("Ball_2", win.RI_Icon.texture.name);
        Assert.Equal(new Vector2(64, 64), ((RectTransform)win.RI_Icon.transform).sizeDelta);
        Assert.True(GameData.GetNewSkinHint());
        var menu = Menu();
        // SkinMark is forced on so the test can see that pressing Use clears it.
        menu.SkinMark.SetActive(true);

        Play.Run("click Btn_Use");
        Assert.Equal("Ball_2", GameData.GetSkin());
        Assert.False(GameData.GetNewSkinHint());
        Assert.False(menu.SkinMark.activeSelf);
        Transform show = GameSceneManager.Instance.m_RootShow;
        // The show root must hold exactly one child, named after the worn ball.
        Assert.True(show.gameObject.activeSelf && show.childCount == 1 && show.GetChild(0).name == "Ball_2");
        // Once the skin is worn, a further focus opens no unlock window.
        Play.Run("focus on");
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
    }

    /// <summary>
    /// Rows give unlock type, value and expected text. Type 0 gives an empty text, and type 1 words
    /// a single day differently from several days.
    /// </summary>
    [Theory]
    [InlineData(0, 0, "")]
    [InlineData(1, 1, "Log in to unlock")]
    [InlineData(1, 3, "Log in 3 days to unlock")]
    [InlineData(2, 100, "Score 100 in one game to unlock")]
    [InlineData(4, 10, "Reach level 10 to unlock")]
    [InlineData(9, 200, "Pass 200 rings to unlock")]
    [InlineData(10, 30, "Make 30 perfect passes to unlock")]
    [InlineData(3, 5, "New skin!")]
    public void UnlockTextByType(int type, int value, string text)
    {
        Play.Start();
        UISkinUnlock win = null;
        // Open is called inside the open callback, which is also where win is captured.
        UIManager.Instance.OpenWindow<UISkinUnlock>(EUIName.SkinUnlock, w => { win = w; w.Open(new SkinConfigTemplate { key = "Ball_3", Unlocktype = type, UnlockValue = value }); });
        Assert.Equal(text, win.Text_Info.text);
    }

    [Fact]
    public void FirstTimeConsentClosedAfterGameOverOpensMenu()
    {
        Play.Start();
        var oldMenu = Menu();
        // The "gdpr" command opens consent on its first page and sets the verify flag.
        Play.Run("gdpr");
        Assert.Equal(new[] { "MainMenu", "GDPR" }, Play.Windows());
        Assert.True(GameData.GetGDPR_Verify());
        Assert.True(Gdpr().m_Pages[0].activeSelf);
        // Details then Back returns to the first page before Accept is pressed.
        Play.Run("click Btn_Details", "click Btn_Back", "click Btn_Accept");
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
        // Accepting opens a new MainMenu instance, and because the user is now EU its GDPR button
        // is visible.
        Assert.True(Menu() != oldMenu && Menu().Btn_GDPR.gameObject.activeSelf);
        Assert.True(GameData.GetGDPR_ADS() && GameData.GetGDPR_Analytics());
        Assert.True(Play.Logged("[Java] wj.utils.UBridge.setGDPRAdsConsent(True)"));
        Assert.False(Play.Logged("AppsFlyer Stop Tracking.") || Warning().activeSelf);
    }

    [Fact]
    public void RefusedConsentIsStoredThenTipsAndWarningReopenIt()
    {
        // An unverified EU user sees only the GDPR window at start, with no menu behind it.
        Play.Start(() => EUUser(false, true));
        Assert.Equal(new[] { "GDPR" }, Play.Windows());
        Play.Run("click Btn_Options", "click Btn_AdsOn", "click Btn_AnalyticsOn", "click Btn_Confirm");
        Assert.False(GameData.GetGDPR_ADS() || GameData.GetGDPR_Analytics());
        Assert.True(Play.Logged("[Java] wj.utils.UBridge.setGDPRAdsConsent(False)") && Play.Logged("AppsFlyer Stop Tracking."));
        // Refusing opens the menu with the tips window and turns on the warning button.
        Assert.Equal(new[] { "MainMenu", "GDPRTips" }, Play.Windows());
        Assert.True(Warning().activeSelf);

        // Tips reopens GDPR on its first page and hides the warning.
        Play.Run("click Btn_Tips");
        Assert.Equal(new[] { "MainMenu", "GDPR" }, Play.Windows());
        Assert.True(Gdpr().m_Pages[0].activeSelf && !Warning().activeSelf);
        // Confirming without touching the toggles keeps the refusal, so the tips and warning come
        // back.
        Play.Run("click Btn_Options", "click Btn_Confirm");
        Assert.Equal(new[] { "MainMenu", "GDPRTips" }, Play.Windows());
        Assert.True(Warning().activeSelf);

        Play.Run("click Btn_GDPRWarning");
        Assert.Equal(new[] { "MainMenu", "GDPR" }, Play.Windows());
        Play.Run("click Btn_Accept");
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
        Assert.False(Warning().activeSelf);
    }

    [Fact]
    public void TipsAtStartAndWarningHiddenWhileRunIsOn()
    {
        // Verified but with ads refused, the tips window already shows at start.
        Play.Start(() => EUUser(true, false));
        Assert.Equal(new[] { "MainMenu", "GDPRTips" }, Play.Windows());
        UIManager.Instance.CheckShowGDPRWarning();
        Assert.True(Warning().activeSelf);
        // Once a run is started with RestartGame, the same check hides the warning.
        GameSceneManager.Instance.RestartGame(false);
        UIManager.Instance.CheckShowGDPRWarning();
        Assert.False(Warning().activeSelf);
    }

    [Fact]
    public void MessageBoxTextsAndOk()
    {
        Play.Start();
        // A box opened by the "message" command gets the default button text "OK".
        Play.Run("message Saved.");
        var box = UIManager.Instance.m_RootWindow.GetComponentInChildren<UIMessageBox>();
        Assert.Equal("Saved.", box.Text_Info.text);
        Assert.Equal("OK", box.Text_Btn.text);
        bool closed = false;
        // Reopening the box with a custom button text and a callback; pressing OK runs the
        // callback and leaves only MainMenu open.
        box.Open("Saved.", "Later", () => closed = true);
        Assert.Equal("Later", box.Text_Btn.text);
        Play.Run("click Btn_OK");
        Assert.True(closed);
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
    }

    [Fact]
    public void AnalyticsHelpersAndFirstRateOnce()
    {
        // The score is set to 50 at setup, and two later new bests must still trigger the rate
        // dialog only once.
        Play.Start(() => PlayerPrefs.SetInt("RC_Score", 50));
        MTHelper.Track("levelStart", 3, 1);
        MTHelper.TrackAppsflyerAndFacebook("new balls selected");
        BaseService.LogEvent("Leaderboard");
        GameData.SetScoreBest(60);
        GameData.SetScoreBest(70);
        // Track writes its arguments as p0,3,p1,1 pairs to both the AppsFlyer log and the event
        // log.
        Assert.True(Play.Logged("AppsFlyerEvent=>  parameters:levelStart,p0,3,p1,1【"));
        Assert.True(Play.Logged("eventName:levelStart - parameters:p0,3,p1,1【"));
        Assert.True(Play.Logged("AppsFlyerEvent=>  parameters:new balls selected【") && Play.Logged("eventName:new balls selected - parameters:【"));
        Assert.True(Play.Logged("AppsFlyerEvent=>  parameters:Leaderboard【") && Play.Logged("eventName:Leaderboard - parameters:【"));
        // Assert.Single fails unless exactly one history line contains the rate-dialog call.
        Assert.Single(Debug.History, l => l.Contains("[Java] wj.utils.UBridge.showRateDialog()"));
    }
}
