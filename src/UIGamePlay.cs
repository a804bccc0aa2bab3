using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏中界面: score, level, progress and power.
/// </summary>
public class UIGamePlay : MonoBehaviour
{
    public Text Text_Score;
    public Text Text_Level;
    public Image Im_Progress;
    public Image Im_Power;

    void Start()
    {
        GameSceneManager gsm = GameSceneManager.Instance;
        gsm.OnScoreUpdate += OnScoreUpdate;
        gsm.OnLevelUpdate += OnLevelUpdate;
        gsm.OnLevelPercentUpdate += OnLevelPercentUpdate;
        gsm.OnPowerUpdate += OnPowerUpdate;

        // The run has already started when this window opens, so its first values are read here.
        // Endless always starts from its own level 1.
        OnScoreUpdate(gsm.GameScore);
        OnLevelUpdate(GameData.GameType == GameData.GameModeType.Endless ? gsm.CurrentLevel : GameData.GetLevelCurrent());
        OnPowerUpdate(gsm.GamePower);
    }

    void OnDestroy()
    {
        GameSceneManager gsm = GameSceneManager.Instance;
        gsm.OnScoreUpdate -= OnScoreUpdate;
        gsm.OnLevelUpdate -= OnLevelUpdate;
        gsm.OnLevelPercentUpdate -= OnLevelPercentUpdate;
        gsm.OnPowerUpdate -= OnPowerUpdate;
    }

    private void OnScoreUpdate(int score)
    {
        Text_Score.text = score.ToString();
    }

    private void OnLevelUpdate(int level)
    {
        // A new level starts with no progress.
        Text_Level.text = level.ToString();
        Im_Progress.fillAmount = 0;
    }

    private void OnLevelPercentUpdate(float percent)
    {
        Im_Progress.fillAmount = percent;
    }

    private void OnPowerUpdate(int power)
    {
        Im_Power.fillAmount = power * 1.0f / GameSceneManager.MAX_POWER;
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
