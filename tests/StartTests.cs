/*
 * Checks how the game scene starts up: it opens on the main menu and records the login. It starts
 * menu music, shows the default skin and shows a video ad. EU users get the GDPR consent window
 * first and have tracking stopped. The device's GDPR message, regained focus after a new day, and
 * newly unlocked skins open windows or update counters. Returning from the skin scene runs the
 * menu's unlock check again without restarting the kept application object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// The music source lives on the kept application object found by this name.
    /// </summary>
    static AudioSource Music() { return GameObject.Find("_LBLibraryUnity_").GetComponent<AudioSource>(); }

    [Fact]
    public void GameSceneStartsOnTheMainMenuAndRecordsTheLogin()
    {
        Play.Start();
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
        Assert.Equal(1, GameData.GetLoginDays());
        Assert.True(PlayerPrefs.HasKey("RC_FirstLoginDate"));
        Assert.Equal("bg1", Music().Played.Last());
        Assert.Equal("Ball_1", GameSceneManager.Instance.m_RootShow.GetChild(0).name);
        Assert.Contains("video", UnityEngine.Advertisements.Advertisement.Shown);
        Assert.False(Play.Logged("AppsFlyer Stop Tracking"));
    }

    [Fact]
    public void AnEuUserWhoHasNotAnsweredGetsTheConsentWindowFirst()
    {
        // An EU user with analytics off is asked for consent before the menu, and tracking stops.
        Play.Start(() => { GameData.SetGDPR_EUUser(1); GameData.SetGDPR_Analytics(false); });
        Assert.Equal(new[] { "GDPR" }, Play.Windows());
        Assert.True(GameData.GetGDPR_Verify());
        Assert.True(Play.Logged("AppsFlyer Stop Tracking"));
        Play.Run("click Btn_Accept");
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
    }

    [Fact]
    public void TheDevicesGdprMessageFlagsAnEuUserAndOpensTheConsentWindow()
    {
        Play.Start();
        Play.Run("gdpr");
        Assert.True(GameData.GetGDPR_EUUser());
        Assert.Equal(new[] { "MainMenu", "GDPR" }, Play.Windows());
    }

    [Fact]
    public void RegainedFocusRecordsTheLoginAgain()
    {
        Play.Start();
        // With an old login date, losing focus changes nothing, and regaining it counts a second
        // login day.
        PlayerPrefs.SetString("RC_LoginDate", "2000-1-1");
        Play.Run("focus off");
        Assert.Equal(1, GameData.GetLoginDays());
        Play.Run("focus on");
        Assert.Equal(2, GameData.GetLoginDays());
    }

    [Fact]
    public void ANewlyUnlockedSkinOpensTheUnlockWindowAtStart()
    {
        // One login day is enough to unlock a skin, so the menu opens the unlock window and sets
        // the new-skin hint.
        Play.Start(() => PlayerPrefs.SetInt("RC_LoginDays", 1));
        Assert.Equal(new[] { "MainMenu", "SkinUnlock" }, Play.Windows());
        Assert.True(GameData.GetNewSkinHint());
    }

    [Fact]
    public void TheKeptApplicationObjectIsNotStartedAgainWhenGameSceneReloads()
    {
        Play.Start();
        Play.Run("click Btn_Skin", "frames 2");
        // The count is raised while in the skin scene, so only the check on the way back can open
        // the unlock window.
        PlayerPrefs.SetInt("RC_LoginDays", 2);
        Play.Run("click Btn_Back", "frames 2");
        Assert.Equal(new[] { "MainMenu", "SkinUnlock" }, Play.Windows());
    }
}
