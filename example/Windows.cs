using UnityEngine;

/// <summary>
/// The consent window, its tips and the message box, as their prefabs hold them, and the LB
/// library's NGUI message box.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterWindows()
    {
        Host.RegisterPrefab("UI/Prefab/" + EUIName.GDPR, GDPR);
        Host.RegisterPrefab("UI/Prefab/" + EUIName.GDPRTips, GDPRTips);
        Host.RegisterPrefab("UI/Prefab/MessageBox", MessageBox);
        Host.RegisterPrefab("UI/MessageBox", LibraryMessageBox);
    }

    /// <summary>
    /// Page 0 the notice, page 1 its details, page 2 the choices.
    /// </summary>
    static GameObject GDPR()
    {
        var win = WindowRoot<UIGDPR>("GDPR");
        win.m_Pages = new GameObject[3];
        for (int i = 0; i < 3; i++) win.m_Pages[i] = Build.Obj("Page_" + i, win.transform);
        Transform notice = win.m_Pages[0].transform, choices = win.m_Pages[2].transform;
        Build.Button("Btn_Accept", notice, win.ButtonEvent_Accept);
        Build.Button("Btn_Options", notice, () => win.ButtonEvent_Page(2));
        Build.Button("Btn_Details", notice, () => win.ButtonEvent_Page(1));
        Build.Button("Btn_Back", win.m_Pages[1].transform, () => win.ButtonEvent_Page(0));
        win.Btn_Ads = new[] { Build.Button("Btn_AdsOn", choices, win.ButtonEvent_Ads), Build.Button("Btn_AdsOff", choices, win.ButtonEvent_Ads) };
        win.Btn_Analytics = new[] { Build.Button("Btn_AnalyticsOn", choices, win.ButtonEvent_Analytics), Build.Button("Btn_AnalyticsOff", choices, win.ButtonEvent_Analytics) };
        Build.Button("Btn_Confirm", choices, win.ButtonEvent_Confirm);
        return Build.Wake(win.gameObject);
    }

    static GameObject GDPRTips()
    {
        var win = WindowRoot<UIGDPRTips>("GDPRTips");
        Build.Button("Btn_Tips", win.transform, win.ButtonEvent_GDPR);
        Build.Button("Btn_TipsClose", win.transform, win.Close);
        return Build.Wake(win.gameObject);
    }

    static GameObject MessageBox()
    {
        var box = WindowRoot<UIMessageBox>("MessageBox");
        box.Text_Info = Build.Text("Text_Info", box.transform);
        box.Text_Btn = Build.Text("Text_Btn", Build.Button("Btn_OK", box.transform, box.ButtonEvent_OK).transform);
        return Build.Wake(box.gameObject);
    }

    /// <summary>
    /// The view MessageBox.Popup loads (InfoDialog through it): the description and the Yes, No and
    /// Ok buttons in its content, and the mask behind.
    /// </summary>
    static GameObject LibraryMessageBox()
    {
        var box = new GameObject("MessageBox");
        Transform content = Build.Add<UIWidget>("content", box.transform).transform;
        Build.Add<UISprite>("mask", box.transform);
        Build.Add<UILabel>("Description", content);
        foreach (var name in new[] { "Yes", "No", "Ok" }) Build.Add<UIButton>(name, content);
        return box;
    }
}
