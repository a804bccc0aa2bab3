using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GDPR consent window. Page 0 is the first-time notice, page 1 its details and page 2 the
/// choices, which the settings open directly. Confirmed choices are stored in GameData and handed
/// on by GameData.InitGDPRState.
/// </summary>
public class UIGDPR : MonoBehaviour
{
    public GameObject[] m_Pages;

    // Index 0 is shown while the consent is given, index 1 while it is refused.
    public Button[] Btn_Ads;
    public Button[] Btn_Analytics;

    private System.Action m_OnClose;
    private bool m_Ads;
    private bool m_Analytics;

    public void Open(int page, System.Action onClose)
    {
        m_OnClose = onClose;
        // The choices start from what is stored, so an unchanged confirm keeps them.
        m_Ads = GameData.GetGDPR_ADS();
        m_Analytics = GameData.GetGDPR_Analytics();
        ShowChoices();
        ShowPage(page);
    }

    public void Close()
    {
        Destroy(gameObject);
        if (m_OnClose != null)
            m_OnClose();
    }

    public void ButtonEvent_Page(int page)
    {
        Common.PlaySoundEffect("Common:button");
        ShowPage(page);
    }

    public void ButtonEvent_Ads()
    {
        m_Ads = !m_Ads;
        ShowChoices();
    }

    public void ButtonEvent_Analytics()
    {
        m_Analytics = !m_Analytics;
        ShowChoices();
    }

    /// <summary>
    /// Page 0: both consents are given at once.
    /// </summary>
    public void ButtonEvent_Accept()
    {
        m_Ads = true;
        m_Analytics = true;
        ButtonEvent_Confirm();
    }

    public void ButtonEvent_Confirm()
    {
        Common.PlaySoundEffect("Common:button");
        GameData.SetGDPR_ADS(m_Ads);
        GameData.SetGDPR_Analytics(m_Analytics);
        GameData.InitGDPRState();
        Close();
    }

    private void ShowPage(int page)
    {
        for (int i = 0; i < m_Pages.Length; i++)
            m_Pages[i].SetActive(i == page);
    }

    private void ShowChoices()
    {
        Btn_Ads[0].gameObject.SetActive(m_Ads);
        Btn_Ads[1].gameObject.SetActive(!m_Ads);
        Btn_Analytics[0].gameObject.SetActive(m_Analytics);
        Btn_Analytics[1].gameObject.SetActive(!m_Analytics);
    }
}
