/*
 * Brings up the engine and builds the game's scenes and shared prefabs. Start resets the host,
 * sets the device and application values, runs setUp, registers every builder through Register,
 * then loads GameScene and steps two frames. Register hands the scene and prefab builders to Host,
 * calling the partial Register methods whose bodies live in the other parts of Scenes.
 * BuildGameScene, like the prefab builders, makes all roots asleep, wires their references, public
 * fields directly and private ones through Field, and wakes them last in a fixed order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs of the game, registered with the engine stand-in. Each part of the game
/// registers its own in its own file through one of the partial Register methods.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// One frame at 60 frames a second, about 0.0167 seconds, the step used by Host.Frames and
    /// Session.
    /// </summary>
    public const float FRAME = 1f / 60f;

    /// <summary>
    /// A fresh engine with the game's scenes and prefabs, its device settings (then setUp, for
    /// what the device already holds), and GameScene loaded and stepped through its first frames.
    /// </summary>
    public static void Start(string dataPath, bool echo = false, System.Action setUp = null)
    {
        Host.Reset();
        Debug.Echo = echo;
        Application.persistentDataPath = dataPath;
        Application.version = "1.0.0";
        SystemInfo.deviceUniqueIdentifier = "example-device-0a1b2c";
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 420;
        // A fixed seed, so UnityEngine.Random yields the same values on each start.
        Random.InitState(7);
        // setUp runs after the device values and before the scene loads, so it can change them or
        // store saved data that Awake then finds.
        if (setUp != null) setUp();
        Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
        // Two frames of FRAME each, about 0.033 seconds in all.
        Host.Frames(2, FRAME);
    }

    public static void Register()
    {
        Host.RegisterScene("GameScene", BuildGameScene);
        RegisterStartPrefabs();
        RegisterWindows();
        RegisterRun();
        RegisterSkinScene();
        RegisterLeaderboard();
    }

    /// <summary>
    /// Declared without access modifiers and returning void, as partial methods of this kind must
    /// be; each body lives in its own part of Scenes.
    /// </summary>
    static partial void RegisterWindows();
    static partial void RegisterRun();
    static partial void RegisterSkinScene();
    static partial void RegisterLeaderboard();

    /// <summary>
    /// GameScene as its scene file holds it. Awake order follows the order of the objects here,
    /// and all of them are made before any wakes.
    /// </summary>
    static void BuildGameScene()
    {
        var camRoot = Build.Root("RootPlayer");
        var cam = Build.Add<Camera>("Main Camera", camRoot.transform);
        cam.gameObject.tag = "MainCamera";
        cam.gameObject.AddComponent<CameraMotion>();
        // The camera sits 1.5 behind and 0.2 above the root and the rotate point 1.5 ahead, so
        // they are 3 apart along z.
        cam.transform.localPosition = new Vector3(0, 0.2f, -1.5f);
        var rotatePoint = Build.Obj("RotatePoint", camRoot.transform);
        rotatePoint.transform.localPosition = new Vector3(0, 0, 1.5f);
        var speedLine = Build.Add<SpeedLine>("SpeedLine", camRoot.transform);
        speedLine.m_Normal = Build.Obj("Normal", speedLine.transform);
        speedLine.m_Fast = Build.Obj("Fast", speedLine.transform, false);

        var app = Build.Root("Application");
        app.AddComponent<ApplicationScene>();
        app.AddComponent<BaseService>();
        app.AddComponent<Stores.Scripts.Stores_base.Purchaser>();

        var lib = Build.Root("_LBLibraryUnity_");
        lib.AddComponent<AudioSource>();

        var config = Build.Root("ObstacleConfig");
        var obstacleConfig = config.AddComponent<ObstacleConfig>();

        var rootShow = Build.Root("RootShow");
        // Positions resolve on inactive objects too: the root is at the origin, so RootShow lands
        // at (0, 0, 1.5).
        rootShow.transform.position = rotatePoint.transform.position;

        var manager = Build.Root("GameSceneManager");
        var gsm = manager.AddComponent<GameSceneManager>();
        // Field sets the private fields by reflection; the public ones below are assigned
        // directly.
        Field(gsm, "m_ObstacleConfig", obstacleConfig);
        Field(gsm, "m_SpeedParticle", speedLine);
        gsm.m_RootShow = rootShow.transform;
        gsm.m_RootPlayer = camRoot.transform;
        gsm.m_RotatePoint = rotatePoint.transform;

        var uiRoot = Build.Root("UI Root");
        var bg = Build.Add<BackgroundColor>("Background", uiRoot.transform);
        bg.Im_BG = Build.Add<Image>("BG", bg.transform);
        bg.Sp_BG = new[] { Resources.Load<Sprite>("UI/Background/bg_1"), Resources.Load<Sprite>("UI/Background/bg_2") };
        bg.m_Color = new[] { new Color(0.16f, 0.18f, 0.32f), new Color(0.30f, 0.14f, 0.30f), new Color(0.10f, 0.26f, 0.30f) };
        var ui = uiRoot.AddComponent<UIManager>();
        ui.m_TouchPlayEvent = Build.Add<UGUIEvent>("TouchPlay", uiRoot.transform);
        ui.m_RootWindow = Build.Rect("Windows", uiRoot.transform);
        // The GDPR warning button starts hidden and passes 0 to its handler.
        ui.Btn_GDPRWarning = Build.Button("Btn_GDPRWarning", uiRoot.transform, () => ui.ButtonEvent_WarningGDPR(0), false);

        // Awake order follows this array: camera root first, GameSceneManager after
        // ObstacleConfig, UI Root last.
        foreach (var root in new[] { camRoot, app, lib, config, rootShow, manager, uiRoot })
            Build.Wake(root);
    }

    /// <summary>
    /// Sets a private serialized field, as the inspector does.
    /// </summary>
    public static void Field(object target, string name, object value)
    {
        // Looks the field up on the runtime type, public or not; private fields of base types are
        // not found, and for an unknown name GetField gives null, so the SetValue call throws
        // NullReferenceException.
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// The windows start-up opens, and the show balls of the skins.
    /// </summary>
    static void RegisterStartPrefabs()
    {
        Host.RegisterPrefab("UI/Prefab/" + EUIName.MainMenu, MainMenu);
        Host.RegisterPrefab("UI/Prefab/" + EUIName.SkinUnlock, SkinUnlock);
        // One prefab per key of SkinConfigTemplate.Dic(), e.g. key k gives path "Skin/k".
        foreach (var key in SkinConfigTemplate.Dic().Keys)
        {
            // Each lambda keeps its own key and builds the ball only when that prefab is asked
            // for.
            string skin = key;
            Host.RegisterPrefab("Skin/" + skin, () => Ball(skin));
        }
    }

    public static T WindowRoot<T>(string name) where T : Component
    {
        // The root stays asleep until the caller's Wake, so the Awake of T waits for the fields
        // the caller fills.
        var root = Build.Root(name);
        root.AddComponent<RectTransform>();
        return root.AddComponent<T>();
    }

    /// <summary>
    /// A ball: a sphere mesh with its colour material and a black line material.
    /// </summary>
    public static GameObject Ball(string name)
    {
        var ball = Build.Root(name);
        var mesh = Build.Add<MeshRenderer>("Mesh", ball.transform);
        mesh.gameObject.AddComponent<MeshFilter>();
        // Material 0 takes the ball's name, material 1 is named "Black".
        mesh.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = name }, new Material(Shader.Find("Standard")) { name = "Black" } };
        return Build.Wake(ball);
    }

    static GameObject MainMenu()
    {
        var menu = WindowRoot<UIMainMenu>("MainMenu");
        var t = menu.transform;
        menu.Root_Settings = Build.Obj("Root_Settings", t);
        var settings = menu.Root_Settings.transform;
        menu.SkinMark = Build.Obj("SkinMark", t);
        // The leaderboard is built inside the menu and stays asleep until opened.
        menu.leaderBoard = Leaderboard(t);
        Build.Button("Btn_Setting", t, menu.ButtonEvent_Setting);
        Build.Button("Btn_Skin", t, menu.ButtonEvent_Skin);
        Build.Button("Btn_Rank", t, menu.OpenLeaderBoard);
        menu.Btn_RemoveAds = Build.Button("Btn_RemoveAds", t, menu.ButtonEvent_RemoveAds);
        // Index 0 is the On button and 1 the Off button; both call the same handler.
        menu.Btn_Audio = new[] { Build.Button("Btn_AudioOn", settings, menu.ButtonEvent_Audio), Build.Button("Btn_AudioOff", settings, menu.ButtonEvent_Audio) };
        menu.Btn_Vibrate = new[] { Build.Button("Btn_VibrateOn", settings, menu.ButtonEvent_Vibrate), Build.Button("Btn_VibrateOff", settings, menu.ButtonEvent_Vibrate) };
        menu.Btn_GDPR = Build.Button("Btn_GDPR", settings, menu.ButtonEvent_GDPR);
        menu.Btn_ABTestMode = Build.Button("Btn_ABTestMode", settings, menu.ButtonEvent_ABTestMode);
        menu.Label_ABTestMode = Build.Text("Label_ABTestMode", menu.Btn_ABTestMode.transform);
        return Build.Wake(menu.gameObject);
    }

    static GameObject SkinUnlock()
    {
        var win = WindowRoot<UISkinUnlock>("SkinUnlock");
        win.RI_Icon = Build.Add<RawImage>("RI_Icon", win.transform);
        win.RI_Icon.gameObject.AddComponent<RectTransform>();
        win.Text_Info = Build.Text("Text_Info", win.transform, "New skin!");
        Build.Button("Btn_Use", win.transform, win.ButtonEvent_Use);
        Build.Button("Btn_Close", win.transform, win.Close);
        return Build.Wake(win.gameObject);
    }
}
