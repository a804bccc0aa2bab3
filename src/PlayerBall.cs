using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家球
/// </summary>
public class PlayerBall : MonoBehaviour
{
    public static PlayerBall Instance { get; private set; }

    public ObstacleConfig.ColorType m_ColorType;

    /// <summary>
    /// 是否处于完美证明(螺旋)中, set by the helix; steering is off meanwhile
    /// </summary>
    public bool IsInPerfect { get; set; }

    private MeshRenderer m_Mesh;

    void Awake()
    {
        Instance = this;
        // The ball wears the selected skin, as the show ball does.
        GameObject skin = WJUtils.InstantiatePrefab("Skin/" + GameData.GetSkin(), gameObject);
        m_Mesh = skin.GetComponentInChildren<MeshRenderer>();
        SetColor();
    }

    void Update()
    {
        if (GameSceneManager.Instance.IsGameOver)
            return;
        transform.position += GameSceneManager.Instance.m_RootPlayer.forward * GameSceneManager.Instance.PlayerSpeed * Time.deltaTime;
    }

    public void Move(Transform rotatePoint, float rotate, float rotate01)
    {
        // Turns about the rotate point's axis, on the ring's radius.
        transform.RotateAround(rotatePoint.position, rotatePoint.forward, rotate);
    }

    /// <summary>
    /// 换颜色: one of the colours of the nearest obstacle ahead; the helix has none, so the colour is kept.
    /// </summary>
    public void SetColor()
    {
        var list = GameSceneManager.Instance.List_CurrentObstacle;
        if (list.Count == 0)
            return;
        List<ObstacleConfig.ColorType> types = new List<ObstacleConfig.ColorType>();
        foreach (var item in list[0].m_Circles)
        {
            if (item.m_Type != ObstacleConfig.ColorType.None)
                types.Add(item.m_Type);
        }
        if (types.Count == 0)
            return;
        m_ColorType = types[Random.Range(0, types.Count)];
        Color col = ObstacleConfig.Instance.GetColor(m_ColorType);
        foreach (var item in m_Mesh.sharedMaterials)
        {
            if (item.name != "Black")
                item.SetColor("_Color", col);
        }
    }

    /// <summary>
    /// 复活: the ball hidden by GameOver comes back where it fell.
    /// </summary>
    public void Rebirth()
    {
        gameObject.SetActive(true);
    }
}
