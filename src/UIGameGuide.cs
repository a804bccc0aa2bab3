using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 新手引导: one step's hint while the tutorial is paused; a touch resumes it.
/// </summary>
public class UIGameGuide : MonoBehaviour
{
    public GameObject[] m_Steps;

    void Start()
    {
        UIManager.Instance.m_TouchPlayEvent.onPointerDown += OnPointerDownEvent;
    }

    void OnDestroy()
    {
        UIManager.Instance.m_TouchPlayEvent.onPointerDown -= OnPointerDownEvent;
    }

    public void Open(int step)
    {
        for (int i = 0; i < m_Steps.Length; i++)
        {
            m_Steps[i].SetActive(i == step);
        }
    }

    private void OnPointerDownEvent(PointerEventData eventData)
    {
        // The tutorial waits for the time scale to come back.
        Time.timeScale = 1;
        Close();
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
