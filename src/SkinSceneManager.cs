using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 皮肤场景管理. The static part keeps which skins the player has already been told about, in
/// "RC_SkinSeen" as keys joined by ",".
/// </summary>
public class SkinSceneManager : MonoBehaviour
{
    private const string KEY_SKIN_SEEN = "RC_SkinSeen";

    public static SkinSceneManager Instance { get; private set; }

    /// <summary>
    /// The carousel of show balls, one node a skin in table order.
    /// </summary>
    public ScrollRoot m_ScrollRoot;

    /// <summary>
    /// (unlocked, condition text) of the skin the carousel entered.
    /// </summary>
    public event System.Action<bool, string> OnSelectSkinEvent;

    private List<SkinConfigTemplate> m_Skins = new List<SkinConfigTemplate>();
    private int m_SelectIndex = 0;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        foreach (var skin in SkinConfigTemplate.Dic().Values)
        {
            m_Skins.Add(skin);
            m_ScrollRoot.AddNode("Skin/" + skin.key);
        }
        m_ScrollRoot.onEnter += OnEnterSkin;

        // The touch area drags the carousel; a release flings it to the nearest node.
        UIManager.Instance.m_TouchPlayEvent.onPointerDown += OnPointerDownEvent;
        UIManager.Instance.m_TouchPlayEvent.onDrag += OnDragEvent;
        UIManager.Instance.m_TouchPlayEvent.onPointerUp += OnPointerUpEvent;
    }

    private void OnPointerDownEvent(PointerEventData eventData)
    {
        m_ScrollRoot.DragBegin();
    }

    private void OnDragEvent(PointerEventData eventData)
    {
        m_ScrollRoot.Move(eventData.delta.x);
    }

    private void OnPointerUpEvent(PointerEventData eventData)
    {
        m_ScrollRoot.Sprint(eventData.delta.x);
    }

    private void OnEnterSkin(int index)
    {
        m_SelectIndex = index;
        var skin = m_Skins[index];
        if (OnSelectSkinEvent != null)
            OnSelectSkinEvent(IsUnlock(skin), UISkinUnlock.UnlockText(skin, string.Empty));
    }

    /// <summary>
    /// Puts the carousel on the skin in use at once and reports it, since the carousel may
    /// already have entered that node before anyone listened.
    /// </summary>
    public void MoveToSelectSkin()
    {
        int index = m_Skins.FindIndex(x => x.key == GameData.GetSkin());
        m_ScrollRoot.MoveToIndex(index, true);
        OnEnterSkin(index);
    }

    /// <summary>
    /// Stores the centred skin; UISkin offers it only while it is unlocked.
    /// </summary>
    public void SetSkin()
    {
        GameData.SetSkin(m_Skins[m_SelectIndex].key);
    }

    #region Unlock
    /// <summary>
    /// 解锁条件: each type reads its own counter.
    /// </summary>
    public static bool IsUnlock(SkinConfigTemplate skin)
    {
        switch (skin.Unlocktype)
        {
            case 0:
                return true;
            case 1:
                return GameData.GetLoginDays() >= skin.UnlockValue;
            case 2:
                return GameData.GetScoreBest() >= skin.UnlockValue;
            case 4:
                return GameData.GetLevelCurrent() >= skin.UnlockValue;
            case 9:
                return GameData.GetObstacleClear() >= skin.UnlockValue;
            case 10:
                return GameData.GetPerfectNum() >= skin.UnlockValue;
            default:
                return false;
        }
    }

    /// <summary>
    /// At start-up, skins that are already unlocked count as seen.
    /// </summary>
    public static void InitUnlockSkin()
    {
        List<string> seen = GetSeenSkins();
        foreach (var skin in SkinConfigTemplate.Dic().Values)
        {
            if (IsUnlock(skin) && !seen.Contains(skin.key))
                seen.Add(skin.key);
        }
        SetSeenSkins(seen);
    }

    /// <summary>
    /// The next skin unlocked since the last call, marked as seen; null when there is none.
    /// </summary>
    public static SkinConfigTemplate CheckNewSkinUnlock()
    {
        List<string> seen = GetSeenSkins();
        foreach (var skin in SkinConfigTemplate.Dic().Values)
        {
            if (IsUnlock(skin) && !seen.Contains(skin.key))
            {
                seen.Add(skin.key);
                SetSeenSkins(seen);
                return skin;
            }
        }
        return null;
    }

    private static List<string> GetSeenSkins()
    {
        string seen = PlayerPrefs.GetString(KEY_SKIN_SEEN, string.Empty);
        return new List<string>(seen.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    private static void SetSeenSkins(List<string> seen)
    {
        PlayerPrefs.SetString(KEY_SKIN_SEEN, string.Join(",", seen.ToArray()));
        PlayerPrefs.Save();
    }
    #endregion
}
