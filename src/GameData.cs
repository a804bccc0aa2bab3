/*
 * Stores player progress, settings, consent flags and the A/B test assignment in Unity PlayerPrefs
 * through static getter/setter pairs keyed by the private constants. Most setters call
 * PlayerPrefs.Save at once. Some setters chain into other calls: SetLevelCurrent runs
 * Track_AF_Level, SetScoreBest runs Track_AF_Score and may open the rate prompt, and SetLogin runs
 * Track_AF_Login. Each of those trackers records one-time milestone flags under literal keys.
 * InitABType must run before Version_ABTest or SetTestModeABType are relied on, because it
 * computes the base version number both use.
 */
using System;
using UnityEngine;

public class GameData
{
    #region----PlayerPrefs join times tracking keys----

    /// <summary>
    /// Written once by SetLogin as unpadded year-month-day text and parsed back by Track_AF_Login.
    /// </summary>
    private const string KEY_FIRST_LOGIN_DATE = "RC_FirstLoginDate";

    #endregion

    //皮肤
    private const string KEY_SKIN = "RC_Skin";

    private const string KEY_SCORE = "RC_Score";
    private const string KEY_VIBRATE = "RC_Vibrate";
    private const string KEY_NEWAPP = "RC_NewApp";

    private const string KEY_SCORE_CONTINUE = "RC_ScoreContinue";
    private const string KEY_LEVEL_TIME_CONTINUE = "RC_LevelTimeContinue";

    private const string KEY_LEVEL_CURRENT = "RC_LevelCurrent";
    private const string KEY_LOGIN_DAYS = "RC_LoginDays";
    private const string KEY_LOGIN_DATE = "RC_LoginDate";

    private const string KEY_OBSTACLE_CLEAR = "RC_ObstacleClear";
    private const string KEY_PERFECT_NUM = "RC_PerfectNum";

    private const string KEY_NEW_SKIN_HINT = "RC_NewSkinHint";

    private const string KEY_RATE_NO_ADS = "RC_FisrtRateNoAds";

    private const string KEY_GDPR_EU_USER = "RC_GDPR_EUUser";
    private const string KEY_GDPR_VERIFY = "RC_GDPR_Verify";
    private const string KEY_GDPR_ANALYTICS = "RC_GDPR_ANALYTICS";
    private const string KEY_GDPR_ADS = "RC_GDPR_ADS";
  
    private const string KEY_AB_TEST = "RC_ABTest";             // has test user

    /// <summary>
    /// Holds the GameModeType integer chosen on the first InitABType, so later runs reuse the same
    /// mode.
    /// </summary>
    private const string KEY_GAME_MODE = "RC_GameMode";         // ab test type
    
    /// <summary>
    /// Base number built from Application.version in InitABType; it stays 0 until that method has
    /// run.
    /// </summary>
    private static int DEFAULT_AB_VERSION;

    /// <summary>
    /// Member order matters: the saved mode is stored as this integer, and Version_ABTest adds it
    /// (0 to 3) to the base version, so reordering or inserting members changes both.
    /// </summary>
    public enum GameModeType
    {
        Old,
        Endless,
        Level_2Table,
        Level_1Table
    }

    public const bool ABTest_TestMode = false;          // true: change version to test

    // Current AB type
    public static GameModeType GameType { get; private set; }  

    public static string Version_ABTest { get; private set; }

    public GameData()
    {
    }

    /// <summary>
    /// Any int is stored, but GetGDPR_EUUser treats only 1 as an EU user.
    /// </summary>
    public static void SetGDPR_EUUser(int type) {
        PlayerPrefs.SetInt(KEY_GDPR_EU_USER, type);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_EUUser() {
        return PlayerPrefs.GetInt(KEY_GDPR_EU_USER, 0) == 1;
    }

    public static void SetGDPR_Verify(bool verify) {
        PlayerPrefs.SetInt(KEY_GDPR_VERIFY, verify ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_Verify() {
        return PlayerPrefs.GetInt(KEY_GDPR_VERIFY, 0) == 1;
    }

    public static void SetGDPR_Analytics(bool allow) {
        PlayerPrefs.SetInt(KEY_GDPR_ANALYTICS, allow ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Defaults to 1, so analytics count as allowed until a choice is stored; ads at GetGDPR_ADS
    /// behave the same way.
    /// </summary>
    public static bool GetGDPR_Analytics() {
        return PlayerPrefs.GetInt(KEY_GDPR_ANALYTICS, 1) == 1;
    }

    public static void SetGDPR_ADS(bool allow) {
        PlayerPrefs.SetInt(KEY_GDPR_ADS, allow ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_ADS() {
        return PlayerPrefs.GetInt(KEY_GDPR_ADS, 1) == 1;
    }

    /// <summary>
    /// Returns early for non-EU users. For EU users it stops tracking when analytics were refused
    /// and passes the stored ads choice on, so it should run after the consent values are saved.
    /// </summary>
    public static void InitGDPRState()
    {
        if (!GetGDPR_EUUser())
        {
            return;
        }

        // 设置Analytics的接受状态
        if (!GetGDPR_Analytics())
        {
            AppsFlyerEventHelper.stopTracking();
        }

        WJUtils.setGDPRAdsConsent(GetGDPR_ADS());
    }

    /// <summary>
    /// Sets each milestone flag once, when the current level first reaches 10, 30 or 60; a jump
    /// straight to 60 sets all three in one call. ClearGameLevelData does not delete these flags.
    /// </summary>
    public static void Track_AF_Level()
    {
        int level = GetLevelCurrent();

        if (level >= 10 && PlayerPrefs.GetInt("level 10 reached", 0) == 0)
        {
            PlayerPrefs.SetInt("level 10 reached", 1);
            PlayerPrefs.Save();
        }
        if (level >= 30 && PlayerPrefs.GetInt("level 30 reached", 0) == 0)
        {
            PlayerPrefs.SetInt("level 30 reached", 1);
            PlayerPrefs.Save();
        }
        if (level >= 60 && PlayerPrefs.GetInt("level 60 reached", 0) == 0)
        {
            PlayerPrefs.SetInt("level 60 reached", 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same one-time pattern for best-score thresholds; for example a best of 350 sets the 100, 200
    /// and 300 flags.
    /// </summary>
    public static void Track_AF_Score()
    {
        int best = GetScoreBest();
        if (best >= 100 && PlayerPrefs.GetInt("100 score reached", 0) == 0)
        {
            PlayerPrefs.SetInt("100 score reached", 1);
            PlayerPrefs.Save();
        }
        if (best >= 200 && PlayerPrefs.GetInt("200 score reached", 0) == 0)
        {
            PlayerPrefs.SetInt("200 score reached", 1);
            PlayerPrefs.Save();
        }
        if (best >= 300 && PlayerPrefs.GetInt("300 score reached", 0) == 0)
        {
            PlayerPrefs.SetInt("300 score reached", 1);
            PlayerPrefs.Save();
        }
        if (best >= 500 && PlayerPrefs.GetInt("500 score reached", 0) == 0)
        {
            PlayerPrefs.SetInt("500 score reached", 1);
            PlayerPrefs.Save();
        }
        if (best >= 1000 && PlayerPrefs.GetInt("1000 score reached", 0) == 0)
        {
            PlayerPrefs.SetInt("1000 score reached", 1);
            PlayerPrefs.Save();
        }
        if (best >= 2000 && PlayerPrefs.GetInt("2000 score reached", 0) == 0)
        {
            PlayerPrefs.SetInt("2000 score reached", 1);
            PlayerPrefs.Save();
        }
    }

    public static void Track_AF_Login()
    {
        // The "0-0-0" default would give year 0, which DateTime rejects, so SetLogin writes this
        // key before it calls this method.
        string strFirstLogin = PlayerPrefs.GetString(KEY_FIRST_LOGIN_DATE, "0-0-0");
        string[] strs = strFirstLogin.Split(new char[] { '-' });
        DateTime dt = new DateTime(int.Parse(strs[0]), int.Parse(strs[1]), int.Parse(strs[2]));

        // Days counts whole days from midnight of the first login day. The flags need an exact
        // match, so a player who is absent on day 3 never gets that flag.
        TimeSpan th = DateTime.Now - dt;
        if (th.Days == 1 && PlayerPrefs.GetInt("Day 1 Retained", 0) == 0)
        {
            PlayerPrefs.SetInt("Day 1 Retained", 1);
            PlayerPrefs.Save();
        }
        if (th.Days == 3 && PlayerPrefs.GetInt("Day 3 Retained", 0) == 0)
        {
            PlayerPrefs.SetInt("Day 3 Retained", 1);
            PlayerPrefs.Save();
        }
        if (th.Days == 7 && PlayerPrefs.GetInt("Day 7 Retained", 0) == 0)
        {
            PlayerPrefs.SetInt("Day 7 Retained", 1);
            PlayerPrefs.Save();
        }
        if (th.Days == 14 && PlayerPrefs.GetInt("Day 14 Retained", 0) == 0)
        {
            PlayerPrefs.SetInt("Day 14 Retained", 1);
            PlayerPrefs.Save();
        }
    }

    #region----clear game restart level----

    /// <summary>
    /// Deletes the best score along with run progress and counters; skin, settings, login, consent
    /// and A/B keys stay.
    /// </summary>
    public static void ClearGameLevelData()
    {
        PlayerPrefs.DeleteKey(KEY_SCORE);
        PlayerPrefs.DeleteKey(KEY_SCORE_CONTINUE);
        PlayerPrefs.DeleteKey(KEY_LEVEL_TIME_CONTINUE);
        PlayerPrefs.DeleteKey(KEY_LEVEL_CURRENT);
        PlayerPrefs.DeleteKey(KEY_OBSTACLE_CLEAR);
        PlayerPrefs.DeleteKey(KEY_PERFECT_NUM);
    }

    #endregion

    /* No Ads */
    public static void SetRateNoAds(bool noAds)
    {
        PlayerPrefs.SetInt(KEY_RATE_NO_ADS, noAds ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetRateNoAds()
    {
        return PlayerPrefs.GetInt(KEY_RATE_NO_ADS, 0) == 1;
    }

    /* SKIN */
    public static void SetSkin(string name)     // name == "Ball_1"
    {
        PlayerPrefs.SetString(KEY_SKIN, name);
        PlayerPrefs.Save();
    }

    public static string GetSkin()
    {
        return PlayerPrefs.GetString(KEY_SKIN, "Ball_1");
    }

    /* SCORE */
    public static bool SetScoreBest(int score)
    {
        int scoreOld = GetScoreBest();
        if (score > scoreOld)
        {
            Debug.Log("=========set best score : " + score + "==old score=" + GetScoreBest());
            PlayerPrefs.SetInt(KEY_SCORE, score);
            PlayerPrefs.Save();
            if (scoreOld > 0)
            {
                // The no-ads reward is granted only while "first_rate_show" is still 0; that key
                // is not written in this file.
                if (PlayerPrefs.GetInt("first_rate_show", 0) == 0)
                {
                    SetRateNoAds(true);
                }
                Common.ShowFirstTimeRate();
            }

            Track_AF_Score();

            return true;
        }
        else if (scoreOld > 0 && score >= 100)
        {
            if (PlayerPrefs.GetInt("first_rate_show", 0) == 0)
            {
                SetRateNoAds(true);
            }
            Common.ShowFirstTimeRate();
        }
        return false;
    }

    public static int GetScoreBest()
    {
        return PlayerPrefs.GetInt(KEY_SCORE, 0);
    }

    /* VIBRATE */
    public static bool GetVibrate()
    {
        return PlayerPrefs.GetInt(KEY_VIBRATE, 1) == 1;
    }

    public static void SetVibrate(bool open)
    {
        PlayerPrefs.SetInt(KEY_VIBRATE, open ? 1 : 0);
        PlayerPrefs.Save();
    }

    /* NEW APP */
    public static bool GetNewApp()
    {
        // Defaults to 1, so this reads true until SetNewApp stores 0.
        return PlayerPrefs.GetInt(KEY_NEWAPP, 1) > 0;
    }

    public static void SetNewApp(bool bNew = false)
    {
        PlayerPrefs.SetInt(KEY_NEWAPP, bNew ? 1 : 0);
        PlayerPrefs.Save();
    }

    /* SCORE CONTINUE */
    public static void SetScoreContinue(int score)
    {
        // No Save call here. The value sits in PlayerPrefs memory until the next Save, such as the
        // one in any other setter here.
        PlayerPrefs.SetInt(KEY_SCORE_CONTINUE, score);
    }

    public static int GetScoreContinue()
    {
        return PlayerPrefs.GetInt(KEY_SCORE_CONTINUE, 0);
    }

    /* WITH TIME CONTINUE */
    public static void SetLevelTimeContinue(float time)
    {
        PlayerPrefs.SetFloat(KEY_LEVEL_TIME_CONTINUE, time);
        PlayerPrefs.Save();
    }

    public static float GetLevelTimeContinue()
    {
        return PlayerPrefs.GetFloat(KEY_LEVEL_TIME_CONTINUE, 0);
    }

    /* LEVEL */

    // current level
    public static void SetLevelCurrent(int level)
    {
        PlayerPrefs.SetInt(KEY_LEVEL_CURRENT, level);
        PlayerPrefs.Save();

        Track_AF_Level();
    }

    public static int GetLevelCurrent()
    {
        return PlayerPrefs.GetInt(KEY_LEVEL_CURRENT, 0);
    }

    /* LOGIN DATES */
    public static void SetLogin()
    {
        // Components are unpadded, matching the split-and-parse below and the "0-0-0" default.
        string strNow = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;
        string[] strs = PlayerPrefs.GetString(KEY_LOGIN_DATE, "0-0-0").Split(new char[] { '-' });

        // first login date
        if (!PlayerPrefs.HasKey(KEY_FIRST_LOGIN_DATE))
        {
            PlayerPrefs.SetString(KEY_FIRST_LOGIN_DATE, strNow);
            PlayerPrefs.Save();
        }

        // login date change and login days plus 1
        if (DateTime.Now.Year > int.Parse(strs[0]) || DateTime.Now.Month > int.Parse(strs[1]) || DateTime.Now.Day > int.Parse(strs[2]))
        {
            PlayerPrefs.SetInt(KEY_LOGIN_DAYS, GetLoginDays() + 1);
            PlayerPrefs.SetString(KEY_LOGIN_DATE, strNow);
            PlayerPrefs.Save();
        }

        Track_AF_Login();
    }

    public static int GetLoginDays()
    {
        return PlayerPrefs.GetInt(KEY_LOGIN_DAYS, 0);
    }

    /* OBSTACLE CLEAR */
    public static void SetObstacleClear(int addNum)
    {
        // Non-positive values are ignored, and positive ones add to the running total;
        // SetPerfectNum works the same way.
        if (addNum <= 0) return;

        PlayerPrefs.SetInt(KEY_OBSTACLE_CLEAR, GetObstacleClear() + addNum);
        PlayerPrefs.Save();
    }

    public static int GetObstacleClear()
    {
        return PlayerPrefs.GetInt(KEY_OBSTACLE_CLEAR, 0);
    }

    /* PERFECT NUMS */
    public static void SetPerfectNum(int addNum)
    {
        if (addNum <= 0) return;

        PlayerPrefs.SetInt(KEY_PERFECT_NUM, GetPerfectNum() + addNum);
        PlayerPrefs.Save();
    }

    public static int GetPerfectNum()
    {
        return PlayerPrefs.GetInt(KEY_PERFECT_NUM, 0);
    }

    /* SHOW NEW SKIN HINT */
    public static void SetNewSkinHint(bool show)
    {
        PlayerPrefs.SetInt(KEY_NEW_SKIN_HINT, show ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetNewSkinHint()
    {
        return PlayerPrefs.GetInt(KEY_NEW_SKIN_HINT, 0) == 1;
    }

    public static void InitABType()
    {
        // "1.2.3" becomes "123" and is padded to "1230"; "1.2" becomes "1200". Five or more digits
        // get no padding. int.Parse throws if the version contains anything but digits and dots.
        string curVersion = Application.version.Replace(".", string.Empty);
        for (int i = 0, size = 4 - curVersion.Length; i < size; i++)
            curVersion += "0";
        DEFAULT_AB_VERSION = int.Parse(curVersion);

	    // Only users flagged by SetUserABTest get a device-derived mode; everyone else starts as
	    // Old.
	    if (GetUserABTest())
	    {
	        // Last 6 bits of the device
		    string uid = WJUtils.GetDeviceUID();
		    // Takes the UID's last six characters; Substring throws if the UID is shorter than
		    // six.
		    uid = uid.Substring(uid.Length - 6, 6);

		    // Convert the hexadecimal number to the ten-digit number
		    int num = Convert.ToInt32(uid, 16);
		    // Take the remainder of 4
		    num = num % 4;

            Debug.Log("##########AB Test uid New User============" + uid + "====" + num);

            // Assign different versions of the user
		    switch (num)
		    {
		        // The original edition
		        case 0:
		            GameType = GameModeType.Old;
		            break;
		        // Unlimited
		        case 1:
		            GameType = GameModeType.Endless;
		            break;
		        // Limited levels (two gears)
		        case 2:
		            GameType = GameModeType.Level_2Table;
		            break;
		        // Limited (only one gear)
		        case 3:
		            GameType = GameModeType.Level_1Table;
		            break;
		        default:
		            GameType = GameModeType.Old;
		            break;
		    }
	    }
	    else
	    {
	        GameType = GameModeType.Old;
	    }

	    // Prepare for test user type

	    var savedGameMode = PlayerPrefs.GetInt(KEY_GAME_MODE, -1);
	    if (savedGameMode >= 0)
	    {
	        GameType = (GameModeType)savedGameMode;
	   	}
	    else
	    {
            PlayerPrefs.SetInt(KEY_GAME_MODE, (int)GameType);
            PlayerPrefs.Save();
        }

        // return the version number now
        Version_ABTest = (DEFAULT_AB_VERSION + (int)GameType).ToString();

        Debug.Log("##########AB Test version ============" + Version_ABTest);
    }

    /// <summary>
    /// Changes only the in-memory mode, not KEY_GAME_MODE, so the next InitABType restores the
    /// saved mode. The version uses DEFAULT_AB_VERSION, which InitABType sets.
    /// </summary>
    public static void SetTestModeABType(GameModeType type)
    {
        GameType = type;
        Version_ABTest = (DEFAULT_AB_VERSION + (int)GameType).ToString();
    }

    /// <summary>
    /// Affects the assignment only if it is set before InitABType runs and while no mode is saved
    /// yet.
    /// </summary>
    public static void SetUserABTest(bool doTest)
    {
        PlayerPrefs.SetInt(KEY_AB_TEST, doTest ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetUserABTest()
    {
        return PlayerPrefs.GetInt(KEY_AB_TEST, 0) == 1;
    }
}
