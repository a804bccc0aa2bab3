using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundColor : MonoBehaviour
{
    public static BackgroundColor Instance { get; private set; }

    public Image Im_BG;
    public Sprite[] Sp_BG;
    public Color[] m_Color;
    public float ChangeColorInterval = 20f;

    private void Start()
    {
        // Set in Start, so code in other objects' Awake still sees null.
        Instance = this;
        // Sp_BG and m_Color must be non-empty; the int Range excludes the upper bound, so every
        // index can be picked.
        Im_BG.sprite = Sp_BG[Random.Range(0, Sp_BG.Length)];
        Im_BG.color = GetRandomColor();
    }

    public void ChangeBackground()
    {
        Im_BG.sprite = Sp_BG[Random.Range(0, Sp_BG.Length)];
        StartCoroutine(ChangeColor(GetRandomColor()));
    }
    IEnumerator ChangeColor(Color color)
    {
        var total = 2f;
        var time = 0f;

        var oldColor = Im_BG.color;
        // The predicate runs once per frame and does the fade: it advances time, sets the lerped
        // colour, and ends the wait after 2 seconds, on the chosen colour.
        yield return new WaitWhile(() =>
        {
            time += Time.deltaTime;
            Im_BG.color = Color.Lerp(oldColor, color, time / total);
            return time < total;
        });
    }

    private Color GetRandomColor()
    {
        return m_Color[Random.Range(0, m_Color.Length)];
    }
}
