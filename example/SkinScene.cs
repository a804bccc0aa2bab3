/*
 * Registers SkinScene and the Skin window, and builds the scene the same way: roots asleep, fields
 * set, then woken in order. Its UI Root is wired like GameScene's, with the touch event, the
 * window root and a hidden GDPR warning button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SkinScene as its scene file holds it, and its window.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterSkinScene()
    {
        Host.RegisterScene("SkinScene", BuildSkinScene);
        Host.RegisterPrefab("UI/Prefab/" + EUIName.Skin, SkinWindow);
    }

    /// <summary>
    /// The camera looks at the carousel, whose first node sits at the origin.
    /// </summary>
    static void BuildSkinScene()
    {
        var camRoot = Build.Root("Main Camera");
        camRoot.AddComponent<Camera>();
        camRoot.tag = "MainCamera";
        // 4 back and 0.5 up from the origin, where the carousel's first node sits.
        camRoot.transform.localPosition = new Vector3(0, 0.5f, -4f);

        var manager = Build.Root("SkinSceneManager");
        var ssm = manager.AddComponent<SkinSceneManager>();
        ssm.m_ScrollRoot = Build.Add<ScrollRoot>("ScrollRoot", manager.transform);

        var uiRoot = Build.Root("UI Root");
        var ui = uiRoot.AddComponent<UIManager>();
        ui.m_TouchPlayEvent = Build.Add<UGUIEvent>("TouchPlay", uiRoot.transform);
        ui.m_RootWindow = Build.Rect("Windows", uiRoot.transform);
        ui.Btn_GDPRWarning = Build.Button("Btn_GDPRWarning", uiRoot.transform, () => ui.ButtonEvent_WarningGDPR(0), false);

        // Camera wakes first, then SkinSceneManager, UI Root last.
        foreach (var root in new[] { camRoot, manager, uiRoot })
            Build.Wake(root);
    }

    static GameObject SkinWindow()
    {
        var win = WindowRoot<UISkin>("Skin");
        win.Text_Unlock = Build.Text("Text_Unlock", win.transform);
        // Btn_Select is kept in a field; Btn_Back is only wired.
        win.Btn_Select = Build.Button("Btn_Select", win.transform, win.ButtonEvent_Select);
        Build.Button("Btn_Back", win.transform, win.ButtonEvent_Back);
        return Build.Wake(win.gameObject);
    }
}
