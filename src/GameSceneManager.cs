/*
 * Runs one play session of a ball-and-ring game. It loads a level row from a table picked by game
 * mode, spawns ring obstacles at even spacing along m_RootPlayer.forward, keeps score, power and
 * progress, and handles level changes, game over and continues. RestartGame resets the counters,
 * calls SetLevelData, then starts either the guide coroutine (level 0) or CreatObstacle, along
 * with CreatPlayer. Other objects report back through AddScore, AddPower, AddPassObstacle and
 * GameOver, and the class announces changes through its On... actions. Horizontal drags from
 * UIManager's touch layer turn the ball around m_RotatePoint. IsGameOver and m_bChangeLevel gate
 * the camera follow and the drag input.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 游戏进行时场景管理
/// </summary>
public class GameSceneManager : PBase
{
    /// <summary>
    /// m_RootPlayer's forward sets the direction obstacles are laid out in, and LateUpdate moves
    /// m_RootPlayer along z behind the player.
    /// </summary>
    [Header("Binding Property")]
    [SerializeField] private ObstacleConfig m_ObstacleConfig;
    [SerializeField] private SpeedLine m_SpeedParticle;
    public Transform m_RootShow;
    public Transform m_RootPlayer;
    public Transform m_RotatePoint;

    /// <summary>
    /// Found by object name in SuperStart. It plays the background music and also the one-shot move
    /// sounds in OnDragEvent.
    /// </summary>
    [HideInInspector]
    public AudioSource m_AudioBG;

    /// <summary>
    /// 最大能量
    /// </summary>
    public const int MAX_POWER = 5;

    /// <summary>
    /// 最大障碍物数量
    /// </summary>
    private const int MAX_OBSTACLE = 4;


    /// <summary>
    /// Only a fresh RestartGame resets this to 0. While it is above 0, GameOver ends the run
    /// instead of offering another continue.
    /// </summary>
    private int ContinueTimes = 0;

    /// <summary>
    /// 玩家球移动速度
    /// </summary>
    private float m_PlayerSpeed = 0f;
    /// <summary>
    /// Each death in the level lowers PlayerSpeed by 0.2 outside Endless mode, with a floor of 7.
    /// Example: base 10 with 3 deaths gives 9.4. A row with base 6 still reports 7, because the
    /// floor also raises it.
    /// </summary>
    public int m_LevelDeadCount = 0;
    /// <summary>
    /// PerfectCount goes up on every AddPower call and ObstacleClearCount on every normal AddScore
    /// call. ChangeLevel and GameOver both save them to GameData and zero them.
    /// </summary>
    private int PerfectCount = 0;
    private int ObstacleClearCount = 0;

    /// <summary>
    /// 创建障碍物的列表序号
    /// </summary>
    private int m_CreatObstacleNum;

    /// <summary>
    /// 跳过障碍物列表序号
    /// </summary>
    private int m_PassObstacleNum;
    /// <summary>
    /// SetLevelData uses this to pick the Level_2Table source. RestartGame(true) sets it only after
    /// its own SetLevelData call, so the first pass after a fresh start still loads the normal
    /// table. Only a later pass with no death in between loads rows from MapRuleTemplate2Table2.
    /// GameOver, a fresh start and the end of the guide clear it.
    /// </summary>
    private bool m_bCurLevelNoDead = false;

    /// <summary>
    /// 完成障碍
    /// </summary>
    private GameObject m_CompleteObject;

    /// <summary>
    /// 展示球
    /// </summary>
    private GameObject m_ShowBall;

    /// <summary>
    /// Created once by CreatPlayer and recoloured on later restarts. GameOver destroys it only when
    /// no continue is offered.
    /// </summary>
    private PlayerBall m_Player;

    /// <summary>
    /// Kept so PlayBackgroundAudio can cancel a fade in progress. Co_CreatObstacle is stopped by
    /// PerfectTime before the helix is placed.
    /// </summary>
    private Coroutine Co_AudioBGStop;
    private Coroutine Co_CreatObstacle;
    /// <summary>
    /// 引导步骤
    /// </summary>
    private int m_GuideStep = 0;
    /// <summary>
    /// _WaitPlayMoveAudio holds this true for 0.5 s, so a new move sound can start at most twice
    /// per second.
    /// </summary>
    private bool m_bMoveAudioPlay = false;

    /// <summary>
    /// 是否处于换关状态
    /// </summary>
    private bool m_bChangeLevel = false;
    /// <summary>
    /// Holds the blevelPass of the last RestartGame. GameOver uses it to allow a continue even
    /// before two obstacles are passed.
    /// </summary>
    private bool m_bPassLevel = false;
    /// <summary>
    /// Init sets this when the screen diagonal is 7 inches or more. It selects the slower
    /// RotateSpeed_OnIpad for drags.
    /// </summary>
    private bool m_bIsIPad = false;

    /// <summary>
    /// One level row copied from the table matching GameData.GameType. key must parse as an int,
    /// because CurrentLevel and ChangeLevel parse it, and "0" marks the guide level. Obstacle holds
    /// one difficulty level per obstacle, taken from the comma-split Circle field.
    /// </summary>
    public struct LevelData
    {
        public string key;
        public int ScorePer;
        public float BallSpeed;
        public float RotateSpeed;
        public string[] Obstacle;
    }
    private LevelData m_LevelData;

    /// <summary>
    /// Each action is invoked with ?., so none of them needs a listener.
    /// </summary>
    public System.Action<float> OnLevelPercentUpdate;
    public System.Action<int> OnPowerUpdate;
    public System.Action<int> OnScoreUpdate;
    public System.Action<int> OnLevelUpdate;
    public System.Action OnLevelComplete;
    public System.Action OnGameOver;
    public System.Action OnPointDownEvent;

    /// <summary>
    /// SetLevelData overwrites LEVEL_OBSTACLE_NUM with the row's obstacle count. SuperStart
    /// overwrites MAX_LEVEL_NUM with the normal table's count minus one. Example: 32 rows gives 31.
    /// </summary>
    private int LEVEL_OBSTACLE_NUM = 40;
    private int MAX_LEVEL_NUM = 31;

    /// <summary>
    /// 镜头跟随距离
    /// </summary>
    [SerializeField] private float CameraFollowDistance = 3f;

    /// <summary>
    /// 下一个障碍物距离
    /// </summary>
    [SerializeField] private float ObstacleDistance = 5f;
    /// <summary>
    /// 玩家滑动绕圈圈速度
    /// </summary>
    [SerializeField] private float RotateSpeed = 20;
    /// <summary>
    /// Replaces RotateSpeed in OnDragEvent when m_bIsIPad is true.
    /// </summary>
    [SerializeField] private float RotateSpeed_OnIpad = 14;
    /// <summary>
    /// 绕圈圈速度上限值
    /// </summary>
    [SerializeField] private float RaoteSpeedMax = 50;

    /// <summary>
    /// Maps a difficulty level to every MissionConfigTemplate of that level. GetLevelMissionData
    /// fills each level's entry on its first use, and the cache is never cleared.
    /// </summary>
    private Dictionary<int, List<MissionConfigTemplate>> Dic_ObstacleLevel = new Dictionary<int, List<MissionConfigTemplate>>();

    /// <summary>
    /// Init assigns this, so it stays null until this object's SuperAwake has run.
    /// </summary>
    public static GameSceneManager Instance { get; private set; }

    /// <summary>
    /// 是否游戏结束
    /// </summary>
    public bool IsGameOver { get; private set; }
    /// <summary>
    /// 玩家是否处于按压中
    /// </summary>
    public bool IsPress { get; private set; }
    /// <summary>
    /// This class never adds to the list. It reads Count to cap live obstacles at MAX_OBSTACLE and
    /// to make CreatPlayer and PerfectTime wait, and ClearObstacle empties it.
    /// </summary>
    public List<ObstacleBase> List_CurrentObstacle = new List<ObstacleBase>();

    /// <summary>
    /// 下个障碍物放置位置
    /// </summary>
    public Vector3 CreatObstaclePosition
    {
        // Example with forward along +z and ObstacleDistance 5: the last obstacle at z 20 puts the
        // next one at z 25. With an empty list, the start is the player's z on the axis (x = y =
        // 0), or m_RotatePoint before any player exists.
        get
        {
            if (List_CurrentObstacle.Count != 0)
            {
                return List_CurrentObstacle[List_CurrentObstacle.Count - 1].transform.position + m_RootPlayer.forward * ObstacleDistance;
            }
            else
            {
                if (m_Player == null)
                {
                    return m_RotatePoint.position + m_RootPlayer.forward * ObstacleDistance;
                }
                return new Vector3(0, 0, m_Player.transform.position.z) + m_RootPlayer.forward * ObstacleDistance;

            }
        }
    }

    /// <summary>
    /// 玩家小球移动速度
    /// </summary>
    public float PlayerSpeed { get { var p = m_PlayerSpeed; if (GameData.GameType != GameData.GameModeType.Endless) { p -= m_LevelDeadCount * 0.2f; if (p < 7) { p = 7; } } return p; } }

    public int GameScore { get; private set; }
    public int GamePower { get; private set; }
    /// <summary>
    /// SetDeadObstacleID sets this, and both game-over tracking calls send it.
    /// </summary>
    public string DeadObstacleID { get; private set; }
    /// <summary>
    /// LevelUseTime holds the real time at the last fresh start, so the run time reported at game
    /// over spans every level passed since then.
    /// </summary>
    public float LevelUseTime { get; private set; }
    public bool IsRefeshBest { get; private set; }

    /// <summary>
    /// int.Parse throws if the current row's key is not numeric.
    /// </summary>
    public int CurrentLevel { get { return int.Parse(m_LevelData.key); } }
    public float CurrentLevelRotate { get { return m_LevelData.RotateSpeed; } }

    /// <summary>
    /// 当前关卡完成进度
    /// </summary>
    public float CurrentPercent { get { return m_PassObstacleNum * 1.0f / LEVEL_OBSTACLE_NUM; } }
    /// <summary>
    /// Only OnBannerShow reads this. It returns early when the flag is false and does nothing else
    /// in either case.
    /// </summary>
    private bool b_ShowBanner = true;

    /// <summary>
    /// Turns off vSync, limits input to one touch and sets the tablet flag from the diagonal in
    /// inches. Example: 2048x1536 at 264 dpi gives 2560 / 264 ≈ 9.7, so tablet. 1080x1920 at 440
    /// dpi gives ≈ 2203 / 440 ≈ 5.0, so phone.
    /// </summary>
    public void Init()
    {
        QualitySettings.vSyncCount = 0;
        Input.multiTouchEnabled = false;
        m_ObstacleConfig.Init();
        var diagonal = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
        var size = diagonal / Screen.dpi;
        if (size >= 7)
        {
            m_bIsIPad = true;
        }
        else
        {
            m_bIsIPad = false;
        }
        Instance = this;
    }

    /// <summary>
    /// Instance and the config are set up here, during SuperAwake.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();
        Init();
    }

    /// <summary>
    /// Hooks the touch handlers and sets IsGameOver to true, which keeps LateUpdate idle until the
    /// first RestartGame. MAX_LEVEL_NUM counts only the normal table, yet Endless and the other
    /// modes use the same limit.
    /// </summary>
    protected override void SuperStart()
    {
        base.SuperStart();
        OnBannerShow();

        UIManager.Instance.m_TouchPlayEvent.onDrag += OnDragEvent;
        UIManager.Instance.m_TouchPlayEvent.onPointerDown += OnPointerDownEvent;
        UIManager.Instance.m_TouchPlayEvent.onPointerUp += OnPointertUpEvent;

        IsGameOver = true;
        // If no object has this exact name, GameObject.Find returns null and GetComponent throws.
        m_AudioBG = GameObject.Find("_LBLibraryUnity_").GetComponent<AudioSource>();

        MAX_LEVEL_NUM = MapRuleTemplateNormal.Dic().Count - 1;

        BaseService._instance.ShowAds(true, true, false);
    }

    /// <summary>
    /// The rig copies only the player's z, minus CameraFollowDistance. It stops moving while the
    /// game is over and during the pause of a non-endless level change.
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (IsGameOver || m_bChangeLevel)
            return;

        if (m_Player != null) m_RootPlayer.position = new Vector3(0, 0, m_Player.transform.position.z - CameraFollowDistance);
    }
    public void ShowBanner()
    {
        b_ShowBanner = true;
    }

    public void HideBanner()
    {
        b_ShowBanner = false;
        WJUtils.HideAds();
    }

    protected void OnBannerShow()
    {
        if (!b_ShowBanner)
        {
            return;
        }
    }


    #region 关卡管理

    /// <summary>
    /// blevelPass false starts a fresh run: score, continues and run timer are reset and
    /// MTHelper.Level goes up. blevelPass true moves to the next level and keeps the score. In both
    /// cases the per-level counters are zeroed and old obstacles are cleared before the new ones
    /// spawn.
    /// </summary>
    public void RestartGame(bool blevelPass = false)
    {
        ShowCircleAnime(false);

        IsGameOver = false;
        IsPress = false;
        m_bPassLevel = blevelPass;

        ResetPower();
        //当前关卡通过，进入下一关时(重新开始游戏时为false)
        if (!blevelPass)
        {
            m_bCurLevelNoDead = false;
            ResetScore();
            ContinueTimes = 0;
            LevelUseTime = Time.realtimeSinceStartup;

            MTHelper.Level++;
        }

        m_LevelDeadCount = 0;
        m_GuideStep = 0;
        m_CreatObstacleNum = 0;
        m_PassObstacleNum = 0;
        m_bMoveAudioPlay = false;
        IsRefeshBest = false;
        PerfectCount = 0;
        ObstacleClearCount = 0;

        // This must run before spawning, because CreatObstaclePosition bases the first new
        // obstacle on the last one still in the list.
        ClearObstacle();

        int key = GameData.GetLevelCurrent();
        if (GameData.GameType == GameData.GameModeType.Endless)
        {
            // Endless always begins at row 1, whatever level is saved. Example: saved level 7
            // loads row 1, and saved level 0 loads guide row 0.
            SetLevelData(key != 0 ? 1 : 0);
        }
        else
        {
            SetLevelData(key);
        }

        if (key == 0)
        {
            StartCoroutine(CreatGuide());
        }
        else
        {
            Co_CreatObstacle = StartCoroutine(CreatObstacle(ObstacleDistance));
        }
        StartCoroutine(CreatPlayer());
        // After a level pass, a "bg" clip that is already playing carries on without restarting. A
        // fresh start restarts it from the beginning.
        PlayBackgroundAudio("bg", !blevelPass);

        if (!blevelPass)
        {
            MTHelper.Track("gameStart", GameData.GetLevelCurrent());
        }
        else
        {
            m_bCurLevelNoDead = true;    //关卡通过重新开始时
        }
        // The last argument is 2 when moving on after a pass and 1 on a fresh start.
        MTHelper.Track("levelStart", GameData.GetLevelCurrent(), blevelPass ? 2 : 1);
    }

    /// <summary>
    /// 清除障碍物
    /// </summary>
    private void ClearObstacle()
    {
        // Destroy takes effect at the end of the frame, but the list is emptied at once, so spawn
        // positions restart from the player straight away.
        if (m_CompleteObject != null) Destroy(m_CompleteObject);
        List_CurrentObstacle.ForEach(x => { Destroy(x.gameObject); });
        List_CurrentObstacle.Clear();
    }

    /// <summary>
    /// 设置关卡数据
    /// </summary>
    /// <param name="mapKey"></param>
    private void SetLevelData(int mapKey)
    {
        // Levels past the table reuse a random row from its top fifth. Example: MAX_LEVEL_NUM 31
        // gives Random.Range(24, 32), so rows 24 to 31. OnLevelUpdate still reports the raw
        // mapKey.
        int key = mapKey;
        if (mapKey > MAX_LEVEL_NUM)
        {
            key = Random.Range((int)(MAX_LEVEL_NUM * 0.8f), MAX_LEVEL_NUM + 1);
        }
        // Old, Endless and Level_1Table each read their own table. Level_2Table switches between
        // two tables. Any other mode keeps the previous m_LevelData.
        switch (GameData.GameType)
        {
            case GameData.GameModeType.Old:
                MapRuleTemplateNormal oldModeRow = MapRuleTemplateNormal.Tem(key);
                m_LevelData = new LevelData { key = oldModeRow.key, ScorePer = oldModeRow.ScorePer, BallSpeed = oldModeRow.BallSpeed, RotateSpeed = oldModeRow.RotateSpeed, Obstacle = oldModeRow.Circle.Split(',') };
                break;
            case GameData.GameModeType.Endless:
                MapRuleTemplateEndless endlessRow = MapRuleTemplateEndless.Tem(key);
                m_LevelData = new LevelData { key = endlessRow.key, ScorePer = endlessRow.ScorePer, BallSpeed = endlessRow.BallSpeed, RotateSpeed = endlessRow.RotateSpeed, Obstacle = endlessRow.Circle.Split(',') };
                break;
            case GameData.GameModeType.Level_2Table:
                if (m_bCurLevelNoDead)
                {
                    MapRuleTemplate2Table2 table2Row = MapRuleTemplate2Table2.Tem(key);
                    m_LevelData = new LevelData { key = table2Row.key, ScorePer = table2Row.ScorePer, BallSpeed = table2Row.BallSpeed, RotateSpeed = table2Row.RotateSpeed, Obstacle = table2Row.Circle.Split(',') };
                }
                else
                {
                    MapRuleTemplateNormal normalRow = MapRuleTemplateNormal.Tem(key);
                    m_LevelData = new LevelData { key = normalRow.key, ScorePer = normalRow.ScorePer, BallSpeed = normalRow.BallSpeed, RotateSpeed = normalRow.RotateSpeed, Obstacle = normalRow.Circle.Split(',') };
                }
                break;
            case GameData.GameModeType.Level_1Table:
                MapRuleTemplate1Table table1Row = MapRuleTemplate1Table.Tem(key);
                m_LevelData = new LevelData { key = table1Row.key, ScorePer = table1Row.ScorePer, BallSpeed = table1Row.BallSpeed, RotateSpeed = table1Row.RotateSpeed, Obstacle = table1Row.Circle.Split(',') };
                break;
            default:
                break;
        }
        // Example: Circle "1,1,2,3" gives a 4-obstacle level. Progress and the spawn count both
        // use this length.
        LEVEL_OBSTACLE_NUM = m_LevelData.Obstacle.Length;
        m_PlayerSpeed = m_LevelData.BallSpeed;
        OnLevelUpdate?.Invoke(mapKey);
    }

    /// <summary>
    /// 获取关卡障碍物数据
    /// </summary>
    /// <returns></returns>
    public MissionConfigTemplate GetLevelMissionData()
    {
        // Each guide call returns the next tutorial config, keyed "1001", "1002" and so on.
        // RestartGame zeroes m_GuideStep.
        if (m_LevelData.key == "0")
        {
            m_GuideStep++;
            return MissionConfigTemplate.Tem((1000 + m_GuideStep).ToString());
        }
        // m_CreatObstacleNum is the number of obstacles spawned so far in this level. It must stay
        // below Obstacle.Length when this is called.
        int key = int.Parse(m_LevelData.Obstacle[m_CreatObstacleNum]);
        if (!Dic_ObstacleLevel.ContainsKey(key))
        {
            Dic_ObstacleLevel.Add(key, new List<MissionConfigTemplate>());
            var dic = MissionConfigTemplate.Dic();
            foreach (var item in dic)
            {
                if (item.Value.level == key)
                {
                    Dic_ObstacleLevel[key].Add(item.Value);
                }
            }
        }
        // Picks uniformly among the cached configs of that difficulty. The list must not be empty.
        return Dic_ObstacleLevel[key][UnityEngine.Random.Range(0, Dic_ObstacleLevel[key].Count)];
    }

    /// <summary>
    /// 过关
    /// </summary>
    public void ChangeLevel()
    {
        // Setting m_bChangeLevel blocks drag input and camera follow until _ChangeLevel clears it.
        GameData.SetPerfectNum(PerfectCount);
        GameData.SetObstacleClear(ObstacleClearCount);
        PerfectCount = 0;
        ObstacleClearCount = 0;
        m_bChangeLevel = true;
        MTHelper.Track("levelEnd", GameData.GetLevelCurrent(), GameScore, 2);
        if (GameData.GameType != GameData.GameModeType.Endless) OnLevelComplete?.Invoke();
        // Inside the table, the next level is the row key plus one, for example "12" gives 13.
        // Past it, the saved counter just goes up (35 gives 36), because the row key there is
        // random.
        if (GameData.GetLevelCurrent() <= MAX_LEVEL_NUM)
        {
            GameData.SetLevelCurrent(int.Parse(m_LevelData.key) + 1);
        }
        else
        {
            GameData.SetLevelCurrent(GameData.GetLevelCurrent() + 1);
        }
        StartCoroutine(_ChangeLevel());
    }

    /// <summary>
    /// Endless loads the next row in place and keeps the obstacles that already exist. Other modes
    /// wait 3 s of scaled time, then rebuild the level through RestartGame(true).
    /// </summary>
    private IEnumerator _ChangeLevel()
    {
        if (GameData.GameType == GameData.GameModeType.Endless)
        {
            m_bChangeLevel = false;
            BackgroundColor.Instance.ChangeBackground();
            int nowlevel = GameData.GetLevelCurrent();
            SetLevelData(nowlevel);
            yield return null;
        }
        else
        {
            BackgroundColor.Instance.ChangeBackground();
            // m_bChangeLevel stays true for these 3 s of scaled time, blocking drag and camera
            // follow until RestartGame(true).
            yield return new WaitForSeconds(1.5f);
            // The ad call sits between the two waits, inside the pause.
            BaseService._instance.ShowAds(false, true, false);
            yield return new WaitForSeconds(1.5f);
            RestartGame(true);
            m_bChangeLevel = false;
        }

    }

    #endregion

    #region 创建对象

    private IEnumerator CreatGuide()
    {
        //障碍物初始化
        for (int i = 0; i < m_LevelData.Obstacle.Length; i++)
        {
            // Every guide obstacle is spawned here, one per frame, without the MAX_OBSTACLE cap
            // that CreatObstacle uses.
            var ob = WJUtils.InstantiatePrefab("Obstacle/Circle");
            ob.transform.position = CreatObstaclePosition;
            ob.transform.forward = -m_RootPlayer.forward;
            m_CreatObstacleNum++;
            yield return new WaitForEndOfFrame();
        }
        if (GameData.GameType != GameData.GameModeType.Endless)
        {
            m_CompleteObject = WJUtils.InstantiatePrefab("Obstacle/LevelComplete");
            m_CompleteObject.transform.position = CreatObstaclePosition + m_RootPlayer.forward * ObstacleDistance * 0.5f;
            m_CompleteObject.transform.forward = -m_RootPlayer.forward;
        }

        // Half the travel time between two obstacles. Example: distance 5 at speed 10 gives 0.25 s
        // before the first prompt and 0.5 s between the later ones.
        float stopTime = ObstacleDistance / PlayerSpeed * 0.5f;

        yield return new WaitForSeconds(stopTime);
        UIManager.Instance.OpenWindow<UIGameGuide>(EUIName.GameGuide, (win) =>
        {
            win.Open(0);
        });
        // WaitForSeconds uses scaled time, so nothing advances while timeScale is 0. WaitUntil
        // keeps checking each frame until the guide window resumes time.
        Time.timeScale = 0;
        yield return new WaitUntil(() => Time.timeScale != 0);

        yield return new WaitForSeconds(stopTime * 2);
        UIManager.Instance.OpenWindow<UIGameGuide>(EUIName.GameGuide, (win) =>
        {
            win.Open(1);
        });
        Time.timeScale = 0;
        yield return new WaitUntil(() => Time.timeScale != 0);

        yield return new WaitForSeconds(stopTime * 2);
        UIManager.Instance.OpenWindow<UIGameGuide>(EUIName.GameGuide, (win) =>
        {
            win.Open(2);
        });
        // After the third prompt, time stays paused here with no wait.
        Time.timeScale = 0;
        m_bCurLevelNoDead = false;
        if (GameData.GameType == GameData.GameModeType.Endless)
        {
            // m_CreatObstacleNum already equals the guide length at this point. CreatObstacle's
            // first pass therefore calls ChangeLevel, which moves Endless on to row 1.
            Co_CreatObstacle = StartCoroutine(CreatObstacle(ObstacleDistance));
        }
    }

    /// <summary>
    /// 创建玩家
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreatPlayer()
    {
        // The ball appears only once an obstacle is listed. A new ball is placed 0.55 below
        // m_RotatePoint, and an existing one is only recoloured.
        yield return new WaitUntil(() => List_CurrentObstacle.Count > 0);

        if (m_Player == null)
        {
            GameObject p = WJUtils.InstantiatePrefab("Player/Player");
            p.transform.SetPositionAndRotation(m_RotatePoint.position - Vector3.up * 0.55f, m_RotatePoint.rotation);
            m_Player = p.GetComponent<PlayerBall>();
        }
        else
        {
            m_Player.SetColor();
        }
    }

    /// <summary>
    /// 创建障碍物
    /// </summary>
    /// <param name="preDistanceAdd">相当于第一个障碍物离玩家的距离(会被清0)</param>
    /// <returns></returns>
    private IEnumerator CreatObstacle(float preDistanceAdd = 0)
    {
        // One WaitForEndOfFrame is reused. The count goes up a frame after each spawn, and
        // preDistanceAdd applies only to the first spawn. Example: RestartGame passes 5, so the
        // first ring is 10 ahead of the player and later rings are 5 apart.
        WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

        //普通模式障碍物创建
        if (GameData.GameType != GameData.GameModeType.Endless)
        {
            //当前关卡障碍物还未创建	
            while (m_CreatObstacleNum < LEVEL_OBSTACLE_NUM)
            {
                //未达到同屏障碍物上限
                if (List_CurrentObstacle.Count < MAX_OBSTACLE)
                {
                    GameObject ob = WJUtils.InstantiatePrefab("Obstacle/Circle");
                    ob.transform.position = CreatObstaclePosition + m_RootPlayer.forward * preDistanceAdd;
                    preDistanceAdd = 0;
                    yield return waitFrame;
                    m_CreatObstacleNum++;
                }
                yield return waitFrame;
            }
            //关卡障碍物已经全部创建完毕
            m_CompleteObject = WJUtils.InstantiatePrefab("Obstacle/LevelComplete");
            // The finish marker goes half a gap past the last ring. Example: a last ring at z 200
            // puts it at z 207.5.
            m_CompleteObject.transform.position = CreatObstaclePosition + m_RootPlayer.forward * ObstacleDistance * 0.5f;
            m_CompleteObject.transform.forward = -m_RootPlayer.forward;
            yield break;
        }

        //无尽模式障碍物创建
        while (true)
        {
            //当前关卡障碍物已经全部创建完毕
            if (m_CreatObstacleNum >= LEVEL_OBSTACLE_NUM)
            {
                m_CreatObstacleNum = 0;
                // ChangeLevel loads the next row in place, so spawning goes on without a gap.
                ChangeLevel();
            }
            if (List_CurrentObstacle.Count < MAX_OBSTACLE)
            {
                GameObject ob = WJUtils.InstantiatePrefab("Obstacle/Circle");
                ob.transform.position = CreatObstaclePosition + m_RootPlayer.forward * preDistanceAdd;
                preDistanceAdd = 0;
                yield return waitFrame;
                m_CreatObstacleNum++;
            }

            yield return waitFrame;
        }
    }

    /// <summary>
    /// 完美证明时间
    /// </summary>
    /// <returns></returns>
    private IEnumerator PerfectTime()
    {
        if (Co_CreatObstacle != null) StopCoroutine(Co_CreatObstacle);
        // Rings still alive get cleared, so they are taken back off the spawn count. Example: 12
        // spawned with 3 alive leaves 9.
        m_CreatObstacleNum -= List_CurrentObstacle.Count;

        if (GameData.GameType == GameData.GameModeType.Endless && m_CreatObstacleNum < 0)
        {
            int cont = m_CreatObstacleNum;
            // A negative count means some cleared rings belonged to the previous row, since
            // ChangeLevel had already advanced the saved level. Example: -2 with a 20-ring
            // previous row reloads that row at index 18.
            SetLevelData(GameData.GetLevelCurrent() - 1);
            m_CreatObstacleNum = (m_LevelData.Obstacle.Length + cont);
        }

        ClearObstacle();
        if (m_CompleteObject != null) Destroy(m_CompleteObject);
        var helix = WJUtils.InstantiatePrefab("Obstacle/Helix").GetComponent<ObstacleHelix>();
        // The helix is placed its full depth ahead of the spawn point. Spawning then resumes with
        // half a gap once the list is non-empty again.
        helix.transform.position = CreatObstaclePosition + m_RootPlayer.forward * helix.m_Bounds.extents.z * 2;
        helix.transform.forward = -m_RootPlayer.forward;
        yield return new WaitUntil(() => List_CurrentObstacle.Count > 0);
        Co_CreatObstacle = StartCoroutine(CreatObstacle(ObstacleDistance * 0.5f));
    }

    #endregion

    #region 玩家发射粒子控制
    public void SetSpeedParticleType(bool fast)
    {
        m_SpeedParticle.SetType(fast);
    }

    /// <summary>
    /// 获取玩家颜色
    /// </summary>
    public ObstacleConfig.ColorType GetPlayerColor()
    {
        // Returns None whenever no ball exists, for example before CreatPlayer has finished.
        if (m_Player == null)
        {
            return ObstacleConfig.ColorType.None;
        }
        return m_Player.m_ColorType;
    }
    #endregion


    /// <summary>
    /// 同时只能播放一个滑动声音
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private IEnumerator _WaitPlayMoveAudio(float time)
    {
        m_bMoveAudioPlay = true;
        yield return new WaitForSeconds(time);
        m_bMoveAudioPlay = false;
    }

    private void OnDragEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        IsPress = true;
        // IsPress is set before this guard, so presses still register while steering is locked.
        if (m_Player == null || m_Player.IsInPerfect || m_bChangeLevel) return;
        var dot = Vector2.Dot(Vector2.right, eventData.delta);
        // The dot product with right is just delta.x. Example: delta.x 60, deltaTime 0.016 and
        // speed 20 give 19.2, below the cap of 50, so rorate01 is 0.384.
        var rotate = Mathf.Clamp(Time.deltaTime * (m_bIsIPad ? RotateSpeed_OnIpad : RotateSpeed) * dot, -RaoteSpeedMax, RaoteSpeedMax);
        float rorate01 = rotate / RaoteSpeedMax;
        m_Player.Move(m_RotatePoint, rotate, rorate01);
        if (Mathf.Abs(rotate) > 15 && !m_bMoveAudioPlay)
        {
            var ac = Resources.Load<AudioClip>("Audio/move");
            StartCoroutine(_WaitPlayMoveAudio(0.5f));
            // In the example above, the volume is Lerp(0.3, 1, 14.2 / 125) ≈ 0.38. At the cap of
            // 50, it reaches only about 0.55.
            m_AudioBG.PlayOneShot(ac, Mathf.Lerp(0.3f, 1, Mathf.Abs(rotate - 5) / 125f));
        }
    }

    private void OnPointerDownEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        IsPress = true;
        // Listeners of OnPointDownEvent are told on every press, whether or not the player then
        // drags.
        OnPointDownEvent?.Invoke();
    }

    private void OnPointertUpEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        IsPress = false;
    }

    /// <summary>
    /// 增加分数
    /// </summary>
    public void AddScore(int combo = 0, int perfectScore = 0)
    {
        //防止异常现象发生,目前最多10分
        if (combo > 10) combo = 10;
        //完美证明状态加分
        if (perfectScore > 0)
        {
            // A perfect-state bonus adds only perfectScore. It does not count as an obstacle
            // clear.
            GameScore += perfectScore;
        }
        else
        {
            ObstacleClearCount++;
            // Past the table, each clear is worth the level number plus combo. Example: level 40
            // with combo 3 adds 43.
            if (GameData.GetLevelCurrent() > MAX_LEVEL_NUM)
            {
                GameScore += GameData.GetLevelCurrent() + combo;
            }
            else
            {
                GameScore += m_LevelData.ScorePer + combo;
            }
        }
        OnScoreUpdate?.Invoke(GameScore);
    }

    /// <summary>
    /// 重置局内分数
    /// </summary>
    public void ResetScore()
    {
        GameScore = 0;
        OnScoreUpdate?.Invoke(0);
    }

    /// <summary>
    /// 增加攻击力
    /// </summary>
    public void AddPower(int power = 1)
    {
        // PerfectCount goes up even when power is already full. Reaching MAX_POWER starts
        // PerfectTime once. Later calls change nothing until ResetPower, which only RestartGame
        // calls here.
        PerfectCount++;
        if (GamePower >= MAX_POWER)
            return;
        GamePower += power;
        if (GamePower >= MAX_POWER)
        {
            StartCoroutine(PerfectTime());
        }
        OnPowerUpdate?.Invoke(GamePower);
    }

    public void ResetPower()
    {
        GamePower = 0;
        OnPowerUpdate?.Invoke(0);
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver(bool overConfirm)
    {
        // && binds before ||. The game ends outright when death comes before 2 passed rings on a
        // start that did not follow a pass, or on the guide level.
        if (!m_bPassLevel && m_PassObstacleNum < 2 || m_LevelData.key == "0")
            overConfirm = true;

        GameData.SetScoreContinue(GameScore);
        GameData.SetLevelTimeContinue(Time.realtimeSinceStartup - LevelUseTime);
        m_bCurLevelNoDead = false;
        // A continue is offered at most once per run, and only when an ad reports itself ready.
        if (ContinueTimes > 0 || overConfirm || !Advertisement.IsReady())
        {
            //不能继续游戏
            ClearObstacle();
            // Destroying the ball makes the next CreatPlayer build a new one.
            Destroy(m_Player.gameObject);
            IsGameOver = true;
            // Coroutines are stopped before StopBackgroundAudio, so its new fade survives.
            StopAllCoroutines();
            IsRefeshBest = GameData.SetScoreBest(GameScore);
            OnGameOver?.Invoke();

            StopBackgroundAudio();
            UIManager.Instance.OpenWindow<UIGameOver>(EUIName.GameOver);
            MTHelper.Track("levelEnd", GameData.GetLevelCurrent(), GameScore, 1, DeadObstacleID, CurrentPercent);
            MTHelper.Track("gameEnd", GameData.GetScoreBest(), GameData.GetScoreContinue(), GameData.GetLevelTimeContinue(), GameScore, Time.realtimeSinceStartup - LevelUseTime, DeadObstacleID, CurrentPercent, GameData.GetLevelCurrent());
        }
        else
        {
            //可以继续游戏
            m_Player.gameObject.SetActive(false);
            UIManager.Instance.OpenWindow<UIGameContinue>(EUIName.GameContinue);
            // The PlayerPrefs flag makes this registration happen at most once per install.
            if (m_LevelData.key != "0" && PlayerPrefs.GetInt("hasRegisterNotification", 0) == 0)
            {
                PlayerPrefs.SetInt("hasRegisterNotification", 1);
                WJUtils.RegisterNotification();
            }
        }
        // Counted in both branches, so a continued level runs slower.
        m_LevelDeadCount++;

        GameData.SetPerfectNum(PerfectCount);
        GameData.SetObstacleClear(ObstacleClearCount);
        PerfectCount = 0;
        ObstacleClearCount = 0;
    }

    /// <summary>
    /// The continue count is raised before _Continue starts.
    /// </summary>
    public void ContinueGame()
    {
        ContinueTimes++;
        StartCoroutine(_Continue());
    }

    /// <summary>
    /// The ball is recoloured before the particle copies its colour. Rebirth comes 0.8 s of scaled
    /// time after ContinueGame.
    /// </summary>
    private IEnumerator _Continue()
    {
        yield return new WaitForSeconds(.3f);
        UIManager.Instance.GetOpenWindow<UIGameContinue>(EUIName.GameContinue).Close();
        m_Player.SetColor();
        var p = WJUtils.InstantiatePrefab("Particles/Reborn_gather").GetComponent<RebirthParticle>();
        p.transform.position = m_Player.transform.position;
        p.SetColor(m_ObstacleConfig.GetColor(m_Player.m_ColorType));
        yield return new WaitForSeconds(0.5f);
        m_Player.Rebirth();
    }

    public void AddPassObstacle()
    {
        m_PassObstacleNum++;
        if (GameData.GameType != GameData.GameModeType.Endless)
        {
            // Example: 10 of 40 gives 0.25. Endless neither reports progress nor resets this count
            // when it changes rows.
            OnLevelPercentUpdate?.Invoke(m_PassObstacleNum * 1.0f / LEVEL_OBSTACLE_NUM);
        }
    }

    #region 音效控制
    public void ShowCircleAnime(bool show)
    {
        m_RootShow.gameObject.SetActive(show);
        string skin = GameData.GetSkin();
        // The display ball is rebuilt only when the skin name changes. Its GameObject name is set
        // to the skin so the next call can compare.
        if (m_ShowBall == null || m_ShowBall.name != skin)
        {
            if (m_ShowBall != null) Destroy(m_ShowBall);
            m_ShowBall = WJUtils.InstantiatePrefab("Skin/" + GameData.GetSkin(), m_RootShow.gameObject);
            m_ShowBall.name = skin;
            m_ShowBall.transform.localPosition = new Vector3(0, -0.55f, -2);
            // Random.Range(1, 5) excludes 5, so it picks colour types 1 to 4.
            Color col = ObstacleConfig.Instance.GetColor((ObstacleConfig.ColorType)UnityEngine.Random.Range(1, 5));
            var mesh = m_ShowBall.GetComponentInChildren<MeshRenderer>();
            // This edits sharedMaterials, so every renderer using those materials changes colour
            // too. Materials named "Black" keep their colour.
            foreach (var item in mesh.sharedMaterials)
            {
                if (item.name != "Black")
                    item.SetColor("_Color", col);
            }
        }
    }
    /// <summary>
    /// Always cancels a running fade and restores full volume. A clip already loaded with the same
    /// name is not reloaded, and restarts only when reset is true.
    /// </summary>
    public void PlayBackgroundAudio(string name, bool reset = false)
    {
        if (Co_AudioBGStop != null) StopCoroutine(Co_AudioBGStop);
        m_AudioBG.volume = 1;
        if (m_AudioBG.clip != null && m_AudioBG.clip.name == name)
        {
            if (reset) m_AudioBG.Play();
            return;
        }

        m_AudioBG.clip = Resources.Load<AudioClip>("Audio/" + name);
        m_AudioBG.Play();
    }
    public void StopBackgroundAudio()
    {
        Co_AudioBGStop = StartCoroutine(_AudioBGLerpStop());
    }
    private IEnumerator _AudioBGLerpStop()
    {
        // Volume falls linearly from 1 to 0 over 3 s of scaled time, checked each frame. With
        // timeScale at 0, the fade does not move.
        float time = 3;
        yield return new WaitWhile(() => { m_AudioBG.volume = time / 3; time -= Time.deltaTime; return time > 0; });
        m_AudioBG.Stop();
    }
    #endregion

    #region 震动相关
    /// <summary>
    /// A positive time calls Handheld.Vibrate every frame until that scaled time runs out.
    /// Otherwise it vibrates once.
    /// </summary>
    public void DeviceVibrate(float time = 0)
    {
        if (time > 0)
        {
            StartCoroutine(_DeviceVibrate(time));
        }
        else
        {
            Handheld.Vibrate();
        }
    }
    private IEnumerator _DeviceVibrate(float time)
    {
        yield return new WaitWhile(() => { Handheld.Vibrate(); time -= Time.deltaTime; return time > 0; });
    }
    #endregion

    public void SetDeadObstacleID(string key)
    {
        DeadObstacleID = key;
    }

    /// <summary>
    /// Editor context-menu entry. It deletes every PlayerPrefs key, including the notification
    /// flag.
    /// </summary>
    [ContextMenu("Clear PlayerPrefs")]
    private void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
