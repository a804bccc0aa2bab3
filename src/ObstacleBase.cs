using UnityEngine;

/// <summary>
/// 障碍物基类: a ring of coloured arcs that the ball must cross on its own colour.
/// </summary>
public class ObstacleBase : MonoBehaviour
{
    /// <summary>
    /// 命中中心标记的角度范围(两侧各)
    /// </summary>
    const float CENTER_ANGLE = 8f;

    /// <summary>
    /// 圆环, one for each colour: red, green, yellow, blue
    /// </summary>
    public CircleUnit[] m_Circles = new CircleUnit[0];

    /// <summary>
    /// MissionConfigTemplate key
    /// </summary>
    public string m_Key;

    protected bool m_bMotion = false;
    protected bool m_bPass = false;

    void Awake()
    {
        // The mission row is read at once, while the creation counter still holds this obstacle.
        SuperAwake();
    }

    void Start()
    {
        // Registered once placed: the creator places it after the last one in the list.
        // CreatPlayer waits for the first one.
        GameSceneManager.Instance.List_CurrentObstacle.Add(this);
    }

    /// <summary>
    /// Builds the arcs from the level's mission row. Arcs follow each other from angle 0 in colour
    /// order, each taking the larger of its start and end; the void spots share what is left of
    /// the ring and come after the first arcs, one each.
    /// </summary>
    protected virtual void SuperAwake()
    {
        MissionConfigTemplate data = GameSceneManager.Instance.GetLevelMissionData();
        m_Key = data.key;
        m_bMotion = data.MotionBool;
        float[] start = { data.redstart, data.greenstart, data.yellowstart, data.bluestart };
        float[] end = { data.redend, data.greenend, data.yellowend, data.blueend };

        float total = 0;
        for (int i = 0; i < start.Length; i++)
        {
            total += Mathf.Max(start[i], end[i]);
        }
        float voidAngle = data.voidnumber > 0 ? (360 - total) / data.voidnumber : 0;
        int voids = data.voidnumber;
        float angle = 0;
        for (int i = 0; i < m_Circles.Length; i++)
        {
            m_Circles[i].transform.localEulerAngles = new Vector3(0, 0, angle);
            m_Circles[i].Init((ObstacleConfig.ColorType)(i + 1), start[i], end[i]);
            if (m_Circles[i].m_Type == ObstacleConfig.ColorType.None)
                continue;
            angle += Mathf.Max(start[i], end[i]);
            if (voids > 0)
            {
                angle += voidAngle;
                voids--;
            }
        }
    }

    protected virtual void Update()
    {
        if (m_bMotion) transform.Rotate(0, 0, GameSceneManager.Instance.CurrentLevelRotate * Time.deltaTime);

        PlayerBall player = PlayerBall.Instance;
        if (m_bPass || player == null || !player.gameObject.activeSelf)
            return;
        // The obstacle faces the player, so the ball has crossed it once it is behind its plane.
        Vector3 local = transform.InverseTransformPoint(player.transform.position);
        OnPlayerApproach(player, local);
        if (local.z > 0)
            return;
        m_bPass = true;
        OnPlayerCross(local);
    }

    /// <summary>
    /// Each frame before the ball has crossed, with its position in this obstacle's space.
    /// </summary>
    protected virtual void OnPlayerApproach(PlayerBall player, Vector3 local)
    {
    }

    /// <summary>
    /// 玩家穿过: the ball's angle about the obstacle's axis picks the arc under it.
    /// </summary>
    protected virtual void OnPlayerCross(Vector3 local)
    {
        GameSceneManager gsm = GameSceneManager.Instance;
        float angle = Vector3.SignedAngle(Vector3.right, new Vector3(local.x, local.y, 0), Vector3.forward);
        if (angle < 0) angle += 360;

        CircleUnit unit = null;
        foreach (var item in m_Circles)
        {
            if (item.m_Type != ObstacleConfig.ColorType.None && item.m_Type == gsm.GetPlayerColor() && item.CheckAngleInArea(angle))
                unit = item;
        }
        // Out of the list first, so a helix started below does not count it as still alive.
        gsm.List_CurrentObstacle.Remove(this);

        if (unit == null)
        {
            gsm.SetDeadObstacleID(m_Key);
            if (GameData.GetVibrate()) gsm.DeviceVibrate();
            gsm.GameOver(false);
        }
        else
        {
            bool center = unit.m_CenterMark != null && unit.m_CenterMark.gameObject.activeSelf
                && Mathf.Abs(angle - (unit.AngleStart + unit.AngleCurrent / 2)) <= CENTER_ANGLE;
            // Power counts centre hits in a row, and the combo is that count.
            if (center) gsm.AddPower(); else gsm.ResetPower();
            gsm.AddScore(center ? gsm.GamePower : 0);
            gsm.AddPassObstacle();
            PlayerBall.Instance.SetColor();
        }
        Destroy(gameObject);
    }
}
