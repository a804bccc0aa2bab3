/*
 * Application root, derived from WJApplication. On awake it stops AppsFlyer tracking when the
 * analytics consent flag is off, subscribes to the GDPR dialog event, runs the base awake and then
 * initializes game data. Regaining focus records the login again through GameData. Losing focus
 * while mIsPlayed is set clears that flag and the enter counter and stamps the background time.
 */
using System;
using UnityEngine;

public class ApplicationScene : WJApplication
{
    private bool mIsPlayed;
    private int mEnterTimes;

    private DateTime mEnterBackgroundTime = DateTime.Now;

    protected override void SuperOnAwake()
    {
        if (GameData.GetGDPR_Analytics() == false)
        {
            AppsFlyerEventHelper.stopTracking();
        }

        WJUtils.OnShowGDPRDialog += OnShowGDPRDialog;

        base.SuperOnAwake();

        // Initialize runs after base.SuperOnAwake, so the base setup is in place before the AB
        // type, skin unlocks and login are set up.
        Initialize();
    }
    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus == true)
        {
            GameData.SetLogin();
        }
        else
        {
            if (mIsPlayed == true)
            {
                mIsPlayed = false;
                mEnterTimes = 0;
                mEnterBackgroundTime = DateTime.Now;
            }
        }
    }
    private void Initialize()
    {
        GameData.InitABType();
        SkinSceneManager.InitUnlockSkin();
        GameData.SetLogin();
    }
    private void OnShowGDPRDialog()
    {
        Debug.Log("===========GDPR Callback=====");
        // Marks the user as an EU user and clears verification before the consent dialog opens. No
        // dialog opens when there is no UIManager instance.
        GameData.SetGDPR_EUUser(1);
        GameData.SetGDPR_Verify(false);

        if (UIManager.Instance != null)
        {
            UIManager.Instance.OpenGDPR_FirstTime();
        }
    }
}
