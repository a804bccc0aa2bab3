using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 游戏结束界面: a touch on the play area goes back to the main menu, where the next run starts.
/// </summary>
public class UIGameOver : MonoBehaviour
{
    public GameObject SkinMark;
    public Text Text_Score;
    public Text Text_Best;
    public GameObject NewBest;

    void Start()
    {
        Text_Score.text = GameSceneManager.Instance.GameScore.ToString();
        Text_Best.text = GameData.GetScoreBest().ToString();
        NewBest.SetActive(GameSceneManager.Instance.IsRefeshBest);
        // SkinMark follows the stored new-skin hint, as the main menu's does.
        SkinMark.SetActive(GameData.GetNewSkinHint());
        UIManager.Instance.m_TouchPlayEvent.onPointerDown += OnPointerDownEvent;
    }

    void OnDestroy()
    {
        UIManager.Instance.m_TouchPlayEvent.onPointerDown -= OnPointerDownEvent;
    }

    private void OnPointerDownEvent(PointerEventData eventData)
    {
        UIManager.Instance.CloseAllWindow();
        UIManager.Instance.OpenWindow<UIMainMenu>(EUIName.MainMenu);
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
