/*
 * Manages the window layer of a scene. Each window is a prefab under UI/Prefab named after its
 * EUIName; it is instantiated under m_RootWindow and found again by that object name. On start it
 * opens the scene's first window, but EU users who have not been asked yet get the first-time GDPR
 * window instead of the main menu. The GDPR part keeps the tips window, the warning button and the
 * menu's GDPR button in step with stored consent, and refreshes them whenever the GDPR window
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;
using Stores.Scripts.Stores_base;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    #region Data
    public RectTransform m_RootWindow;
    #endregion

    #region Properties
    [Header("Properties")]
    public UGUIEvent m_TouchPlayEvent;
    public Button Btn_GDPRWarning;
    #endregion

    void Awake () {
        Instance = this;
        m_RootWindow.anchoredPosition = Vector2.zero;
    }

    void Start () {
        string scene = SceneManager.GetActiveScene().name;
        switch (scene) {
            case "GameScene":
                if(GameData.GetGDPR_EUUser() && !GameData.GetGDPR_Verify()) {
                    // there is state of get consent first time as eu user
                    OpenGDPR_FirstTime();
                }
                else {
                    OpenWindow<UIMainMenu>(EUIName.MainMenu);
                    GDPRTipsCheckShow();
                }

                break;
            case "SkinScene":
                OpenWindow<UISkin>(EUIName.Skin);
                CheckShowGDPRWarning();
                break;
        }
    }

    // Update is called once per frame
    void Update () {
    }

    public void OpenWindow<T>(EUIName name, System.Action<T> openEvent = null) where T : MonoBehaviour {
        // Nothing checks for an existing window, so callers that must not open a duplicate test
        // GetOpenWindow first. Renaming the clone to the enum name lets GetOpenWindow and
        // CloseWindow find it, and SetAsLastSibling draws it above the other windows.
        GameObject prefab = WJUtils.InstantiatePrefab("UI/Prefab/" + name.ToString(), m_RootWindow.gameObject);
        prefab.name = name.ToString();

        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.SetAsLastSibling();
        var win = prefab.GetComponent<T>();
        
        if (openEvent != null) {
            openEvent(win);
        }
    }

    public T GetOpenWindow<T>(EUIName name) where T : MonoBehaviour
    {
        Transform go = m_RootWindow.Find(name.ToString());
        if (go != null)
        {
            return go.GetComponent<T>();
        }

        return null;
    }

    public void CloseAllWindow () {
        // Destroy takes effect at the end of the frame, so childCount does not shrink during the
        // loop and every child is reached.
        for (int i = 0; i < m_RootWindow.childCount; i++)
        {
            Destroy(m_RootWindow.GetChild(i).gameObject);
        }
    }

    public void CloseWindow<T>(EUIName name) where T : MonoBehaviour {
        T win = GetOpenWindow<T>(name);
        if (win != null) {
            // SendMessage runs the window's own Close, so that window's close work, such as
            // callbacks or scene loads, still happens.
            win.SendMessage("Close");
        }
    }

    public void GDPRTipsCheckShow() {
        if (GetOpenWindow<UIGDPRTips>(EUIName.GDPRTips) == null 
            && GetOpenWindow<UIGamePlay>(EUIName.GamePlay) == null
            &&GameData.GetGDPR_EUUser()) {
            if (!GameData.GetGDPR_ADS() || !GameData.GetGDPR_Analytics()) {
                OpenWindow<UIGDPRTips>(EUIName.GDPRTips);
            }
        }
    }

    #region GDPR
    public void ButtonEvent_WarningGDPR(int page) {
        Common.PlaySoundEffect("Common:button");
        OpenGDPRWin(page);
    }

    public void OpenGDPR_FirstTime() {
        // 顯示 first 的標記
        GameData.SetGDPR_Verify(true);
        if (GetOpenWindow<UIGDPR>(EUIName.GDPR) == null) {
            OpenGDPRWin(0, () => {
                if (GameSceneManager.Instance != null && GameSceneManager.Instance.IsGameOver) {
                    CloseAllWindow();
                    OpenWindow<UIMainMenu>(EUIName.MainMenu);
                }
            });
        }
    }

    public void OpenGDPRWin(int page, System.Action onClose = null) {
        CloseWindow<UIGDPRTips>(EUIName.GDPRTips);
        Btn_GDPRWarning.gameObject.SetActive(false);
        OpenWindow<UIGDPR>(EUIName.GDPR, (win) => {
            win.Open(page, () =>
            {
                if (onClose != null)
                    onClose();
                CheckShowGDPRWarning();
                UIMainMenu target = GetOpenWindow<UIMainMenu>(EUIName.MainMenu);
                if (SceneManager.GetActiveScene().name == "GameScene" && target != null) {
                    GDPRTipsCheckShow();
                    target.Btn_GDPR.gameObject.SetActive(true);
                }
            });
        });

    }

    public void CheckShowGDPRWarning() {
        // The warning stays hidden while a game is running; when there is no GameSceneManager or
        // the game is over, it shows for EU users missing either ads or analytics consent.
        if (GameSceneManager.Instance != null && !GameSceneManager.Instance.IsGameOver) {
            Btn_GDPRWarning.gameObject.SetActive(false);
        }
        else {
            Btn_GDPRWarning.gameObject.SetActive(GameData.GetGDPR_EUUser() && (!GameData.GetGDPR_ADS() || !GameData.GetGDPR_Analytics()));
        }
    }
    #endregion
}
