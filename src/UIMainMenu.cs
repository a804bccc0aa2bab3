/*
 * Runs the main menu window of the game scene. On start it sets the audio, vibrate, GDPR,
 * remove-ads and skin-mark controls from stored settings, and opens an unlock window for any newly
 * unlocked skin. It also listens to the shared touch area of UIManager: a touch while the game is
 * over restarts play, opens the GamePlay window and destroys the menu, and OnDestroy removes that
 * listener. Its buttons toggle settings, open GDPR page 2, cycle the test mode or load the skin
 * scene.
 */
using DG.Tweening;
using Facebook.Unity;
using Facebook.Unity.Example;
using Stores.Scripts.Stores_base;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIMainMenu : MonoBehaviour {
    public static UIMainMenu _instance;

    public GameObject Root_Settings;
    public GameObject SkinMark;
    public GameObject leaderBoard;

    public Button[] Btn_Audio;
    public Button[] Btn_Vibrate;
    public Button Btn_GDPR;
    public Button Btn_ABTestMode;
    public Button Btn_RemoveAds;
    public Text Label_ABTestMode;

    void Awake() {
        _instance = this;
    }

    void Start () {
        BaseService.ShowCrossAds();
        GameSceneManager.Instance.ShowCircleAnime(true);
        UIManager.Instance.GDPRTipsCheckShow();
        
        UIManager.Instance.m_TouchPlayEvent.onPointerDown += OnPointerDownEvent;
        GameSceneManager.Instance.PlayBackgroundAudio("bg1", false);

        // Btn_Audio[0] shows while sound is unmuted (flag 0) and Btn_Audio[1] while it is muted
        // (flag 1); ButtonEvent_Audio keeps the same pairing.
        Btn_Audio[0].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMute", 0) == 0);
        Btn_Audio[1].gameObject.SetActive(PlayerPrefs.GetInt("isSound2DMute", 0) == 1);

        Btn_Vibrate[0].gameObject.SetActive(GameData.GetVibrate());
        Btn_Vibrate[1].gameObject.SetActive(!GameData.GetVibrate());
        
        Btn_GDPR.gameObject.SetActive(GameData.GetGDPR_EUUser());


        Btn_ABTestMode.gameObject.SetActive(false);
        Label_ABTestMode.text = string.Empty + GameData.GameType;

        SkinMark.SetActive(GameData.GetNewSkinHint());
        Root_Settings.gameObject.SetActive(false);
        CheckSkin();

        // Only whether the key exists is checked, not its value.
        if (PlayerPrefs.HasKey("RemoveAds")) {
            _instance.Btn_RemoveAds.gameObject.SetActive(false);
        }
    }

    public void Close()
    {
        Destroy(gameObject);
    }
    void OnDestroy()
    {
        // UIManager outlives this window, so without this the destroyed menu's handler would still
        // be called on later touches.
        UIManager.Instance.m_TouchPlayEvent.onPointerDown -= OnPointerDownEvent;
    }
    private void OnPointerDownEvent(PointerEventData eventData)
    {
        if (GameSceneManager.Instance != null && GameSceneManager.Instance.IsGameOver)
        {
            GameSceneManager.Instance.RestartGame(false);
            UIManager.Instance.OpenWindow<UIGamePlay>(EUIName.GamePlay);
            Close();
        }
    }

    public void ButtonEvent_Setting () {
        Root_Settings.SetActive(!Root_Settings.activeSelf);
        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_Challenge () {
        Common.PlaySoundEffect("Common:button");
    }

    public void ButtonEvent_Rank () {
         Common.PlaySoundEffect("Common:button");
    }
    public void ButtonEvent_Skin () {
        Common.PlaySoundEffect("Common:button");
        SceneManager.LoadScene("SkinScene");
    }
    public void ButtonEvent_RemoveAds() {
        Purchaser._instance.BuyProduct(Purchaser.removeads);
    }
    public void ButtonEvent_Audio () {
        // state is true when sound is currently muted, and the press inverts it. For example, flag
        // 1 gives Mute = false, restarts the background track and shows Btn_Audio[0].
        bool state = (PlayerPrefs.GetInt("isSound2DMute", 0) == 1);

        WJSound2D.Mute = !state;
        if (state) {
            GameSceneManager.Instance.m_AudioBG.Play();
        }
        Btn_Audio[0].gameObject.SetActive(state);
        Btn_Audio[1].gameObject.SetActive(!state);
    }
    public void ButtonEvent_Vibrate() {
        bool state = !GameData.GetVibrate();
        GameData.SetVibrate(state);
        Btn_Vibrate[0].gameObject.SetActive(state);
        Btn_Vibrate[1].gameObject.SetActive(!state);
    }

    public void ButtonEvent_GDPR() {
        Common.PlaySoundEffect("Common:button");
        if ( !GameData.GetGDPR_EUUser())
            return;
        Root_Settings.SetActive(false);
        UIManager.Instance.OpenGDPRWin(2);
    }

    public void ButtonEvent_ABTestMode() {
        int max = 3;

        // Cycles the mode through 0..3: from 3 the next value is 4, which exceeds max and wraps to
        // 0. Stored level data is cleared after the switch.
        int nextMode = (int)GameData.GameType + 1;
        if (nextMode > max)
            nextMode = 0;
        GameData.SetTestModeABType((GameData.GameModeType)nextMode);
        Label_ABTestMode.text = string.Empty + GameData.GameType;

        GameData.ClearGameLevelData();
    }

    private void CheckSkin() {
        // This also runs when the app regains focus, so a skin unlocked in the meantime gets its
        // unlock window; the window opens only when a skin is returned.
        var skin =  SkinSceneManager.CheckNewSkinUnlock();
        if (skin != null) {
            UIManager.Instance.OpenWindow<UISkinUnlock>(EUIName.SkinUnlock, (win) => {
                win.Open(skin);
            });
        }
    }


    public void OpenLeaderBoard() {
        leaderBoard.gameObject.SetActive(true);
    }

    private void OnApplicationFocus(bool isFocus) {
        if(isFocus)
            CheckSkin();
    }
}
