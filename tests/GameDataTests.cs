/*
 * Checks the PlayerPrefs-backed GameData rules for login days and retention flags, the A/B game
 * mode and its version tag, the best score and rating prompt, GDPR hand-off and the counters. Each
 * test starts from a reset host, so PlayerPrefs and the log are empty, and seeds the stored dates
 * by hand to stand for earlier days.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    public GameDataTests() { Host.Reset(); Debug.Echo = false; }

    static string Date(int daysAgo)
    {
        var d = DateTime.Now.AddDays(-daysAgo);
        // Dates are written without zero padding, so a day three days back might read 2024-3-7;
        // the stored values must match this form exactly.
        return d.Year + "-" + d.Month + "-" + d.Day;
    }

    [Fact]
    public void LoginCountsEachNewDayOnceAndSetsRetentionOnTheExactDay()
    {
        GameData.SetLogin();
        // A second login on the same day does not add to the day count.
        GameData.SetLogin();
        Assert.Equal(1, GameData.GetLoginDays());
        Assert.Equal(Date(0), PlayerPrefs.GetString("RC_FirstLoginDate"));

        PlayerPrefs.SetString("RC_LoginDate", Date(1));
        PlayerPrefs.SetString("RC_FirstLoginDate", Date(3));
        // The last login being yesterday makes this a new day, and a first login exactly three
        // days back sets the Day 3 flag but no Day 1 flag.
        GameData.SetLogin();
        Assert.Equal(2, GameData.GetLoginDays());
        Assert.Equal(1, PlayerPrefs.GetInt("Day 3 Retained"));
        Assert.False(PlayerPrefs.HasKey("Day 1 Retained"));

        PlayerPrefs.SetString("RC_FirstLoginDate", Date(2));
        // The last login is now today, so this call changes nothing and Day 1 stays unset.
        GameData.SetLogin();
        Assert.False(PlayerPrefs.HasKey("Day 1 Retained"));
    }

    [Fact]
    public void AbTypeComesFromTheDeviceIdForATestUserAndTheStoredModeWins()
    {
        Application.version = "1.2.3";
        SystemInfo.deviceUniqueIdentifier = "device-00000e";   // 14 % 4 = 2
        GameData.InitABType();
        Assert.Equal(GameData.GameModeType.Old, GameData.GameType);
        // Without the test-user flag, the mode is Old, and the tag is the version with its dots
        // removed plus the mode number, 123 then 0.
        Assert.Equal("1230", GameData.Version_ABTest);

        // The stored mode would otherwise win, so it is removed before the test-user path is
        // tried.
        PlayerPrefs.DeleteKey("RC_GameMode");
        GameData.SetUserABTest(true);
        GameData.InitABType();
        Assert.Equal(GameData.GameModeType.Level_2Table, GameData.GameType);
        // As a test user, the device id gives mode 2, Level_2Table, and so the tag 1232.
        Assert.Equal("1232", GameData.Version_ABTest);

        PlayerPrefs.SetInt("RC_GameMode", 1);
        GameData.InitABType();
        // A stored mode of 1 takes precedence over the device id and gives Endless.
        Assert.Equal(GameData.GameModeType.Endless, GameData.GameType);
    }

    [Fact]
    public void BestScoreAsksForARatingOnlyAfterAFirstScoreAndOnlyOnce()
    {
        // The first score is always a new best; a lower 40 is not, and does not bring the rating
        // prompt.
        Assert.True(GameData.SetScoreBest(150));
        Assert.False(GameData.SetScoreBest(40));
        Assert.False(PlayerPrefs.HasKey("first_rate_show"));

        // The lower 120 is not a best either, yet here the prompt is shown and recorded once.
        Assert.False(GameData.SetScoreBest(120));
        Assert.True(GameData.GetRateNoAds());
        Assert.Equal(1, PlayerPrefs.GetInt("first_rate_show"));

        GameData.SetRateNoAds(false);
        Assert.True(GameData.SetScoreBest(200));
        Assert.Equal(200, GameData.GetScoreBest());
        Assert.False(GameData.GetRateNoAds());
        // Across the whole test, only one rating dialog is logged.
        Assert.Single(Debug.History.FindAll(l => l.Contains("showRateDialog")));
    }

    [Fact]
    public void GdprStateIsHandedOnOnlyForAnEuUser()
    {
        Assert.True(GameData.GetGDPR_ADS());
        Assert.True(GameData.GetGDPR_Analytics());
        GameData.SetGDPR_Analytics(false);
        GameData.SetGDPR_ADS(false);
        GameData.InitGDPRState();
        // While the user is not marked as in the EU, the GDPR settings are not passed on and
        // nothing is logged.
        Assert.Empty(Debug.History);

        GameData.SetGDPR_EUUser(1);
        GameData.InitGDPRState();
        Assert.Contains("AppsFlyer Stop Tracking.", Debug.History);
        // For an EU user, analytics off stops AppsFlyer tracking and ads off goes to the bridge as
        // False.
        Assert.Contains("[Java] wj.utils.UBridge.setGDPRAdsConsent(False)", Debug.History);
    }

    [Fact]
    public void CountersIgnoreAmountsThatAreNotPositive()
    {
        GameData.SetObstacleClear(3);
        GameData.SetObstacleClear(0);
        GameData.SetObstacleClear(-2);
        GameData.SetPerfectNum(2);
        GameData.SetPerfectNum(-1);
        // Zero and negative amounts are ignored, so only the 3 and the 2 are counted.
        Assert.Equal(3, GameData.GetObstacleClear());
        Assert.Equal(2, GameData.GetPerfectNum());
    }
}
