using UnityEngine;

/// <summary>
/// 复活界面: continue once after a rewarded ad, or give up.
/// </summary>
public class UIGameContinue : MonoBehaviour
{
    public void ButtonEvent_Continue()
    {
        Common.PlaySoundEffect("Common:button");
        BaseService._instance.ShowAds(false, false, true);
        // GameSceneManager closes this window when the ball comes back.
        GameSceneManager.Instance.ContinueGame();
    }

    public void ButtonEvent_GiveUp()
    {
        Common.PlaySoundEffect("Common:button");
        GameSceneManager.Instance.GameOver(true);
        Close();
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
