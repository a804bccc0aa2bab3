/*
 * End-to-end checks of the game scene, run through session lines on a fresh engine for each test.
 * They cover scoring, power, death and continue, level changes, the tutorial, endless mode, the
 * helix, ball speed and arc meshes. Start writes the level and mode before the scene loads, then
 * touches the menu to begin a run. Cross, through Aim, turns the ball onto an arc of the nearest
 * obstacle and steps frames until that obstacle is destroyed. The static properties re-read the
 * scene singletons on every access, so they stay valid after each restart.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Type = ObstacleConfig.ColorType;

public class RunTests
{
    static GameSceneManager Gsm { get { return GameSceneManager.Instance; } }
    static PlayerBall Ball { get { return PlayerBall.Instance; } }
    /// <summary>
    /// The first entry of the current obstacle list; the first test shows it lies at the lowest z,
    /// which makes it the next obstacle the ball reaches.
    /// </summary>
    static ObstacleBase Next { get { return Gsm.List_CurrentObstacle[0]; } }
    /// <summary>
    /// GameObject.Find only returns active objects, so these helpers throw if the named HUD element
    /// is hidden or missing.
    /// </summary>
    static string Hud(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static float Fill(string name) { return GameObject.Find(name).GetComponent<Image>().fillAmount; }

    /// <summary>A device at this level (and game mode) whose player touches the main menu.</summary>
    static void Start(int level, int mode = 0)
    {
        // The prefs go through the start-up hook so they are in place when the scene loads; the
        // touch and ten frames then start the run from the main menu.
        Play.Start(() => { PlayerPrefs.SetInt("RC_LevelCurrent", level); PlayerPrefs.SetInt("RC_GameMode", mode); });
        Play.Run("down", "frames 10");
    }

    /// <summary>The ball's angle about the next obstacle's axis, as the obstacle reads it.</summary>
    static float Angle()
    {
        Vector3 l = Next.transform.InverseTransformPoint(Ball.transform.position);
        // Atan2 gives -180 to 180 degrees; adding 360 and taking % 360 maps this to [0, 360), e.g.
        // a local point (0, -1) gives -90 and then 270.
        return (float)(Math.Atan2(l.y, l.x) * 180 / Math.PI + 360) % 360;
    }

    /// <summary>
    /// Drags the ball to a share of an arc of the next obstacle, on the ball's colour or not: a drag
    /// of 3 px turns it one degree, the other way round in the obstacle's frame.
    /// </summary>
    static void Aim(bool own, float share)
    {
        // Takes the first coloured arc whose colour equals the ball's when own is true, or differs
        // from it when own is false; First throws if there is no such arc.
        CircleUnit arc = Next.m_Circles.First(u => u.m_Type != Type.None && (u.m_Type == Ball.m_ColorType) == own);
        // Wraps the target minus the current angle into [-180, 180), so the drag takes the short
        // way: target 10 from 350 gives -340, then 200, then 20 degrees.
        float d = ((arc.AngleStart + arc.AngleCurrent * share - Angle()) % 360 + 540) % 360 - 180;
        // Drags in steps of at most 45 degrees and subtracts each step from d without measuring
        // again; d = 100 gives drags of -135, -135 and -30 px.
        for (; Math.Abs(d) > 0.01f; d -= Math.Clamp(d, -45, 45))
            Play.Run("drag " + (-3 * Math.Clamp(d, -45, 45)).ToString(CultureInfo.InvariantCulture) + " 0");
    }

    /// <summary>Steps until the next obstacle (or the helix) is crossed.</summary>
    static void Cross(bool own = true, float share = 0.25f)
    {
        ObstacleBase ob = Next;
        // An obstacle with no arcs, such as the helix, is crossed without aiming.
        if (ob.m_Circles.Length > 0) Aim(own, share);
        // The captured obstacle turns false through Unity's destroyed-object check once it has
        // been passed, which ends the loop; 600 frames is the cap.
        for (int i = 0; i < 600 && ob; i++) Play.Run("frames 1");
    }

    static void ToContinueWindow()
    {
        // At level 1 two passes followed by a wrong colour reach the continue window, which
        // several tests depend on.
        Start(1);
        Cross();
        Cross();
        Cross(false);
    }

    [Fact]
    public void ATouchStartsARunWhosePassesScoreAndCentreHitsGivePower()
    {
        Start(1);
        Assert.Equal(new[] { "GamePlay" }, Play.Windows());
        Assert.Equal(4, Gsm.List_CurrentObstacle.Count);
        // Consecutive obstacles stand 5 units apart along z.
        Assert.Equal(new[] { 5f, 5f, 5f }, Gsm.List_CurrentObstacle.Skip(1).Select((o, i) => o.transform.position.z - Gsm.List_CurrentObstacle[i].transform.position.z));
        Assert.Equal(11.5f, Next.transform.position.z);
        Assert.Equal("1", Hud("Text_Level"));

        // Hitting a quarter of the way into the arc scores 1 and gives no power.
        Cross();
        Assert.Equal(1, Gsm.GameScore);
        Assert.Equal(0, Gsm.GamePower);
        // Hitting the centre of the arc gives a power point, and the score goes from 1 to 3.
        Cross(true, 0.5f);
        Assert.Equal(1, Gsm.GamePower);
        Assert.Equal(3, Gsm.GameScore);
        Assert.Equal("3", Hud("Text_Score"));
        // Both bars read 0.2 here: power 1 of 5, and 2 passes of the 10 that clear level 1.
        Assert.Equal(0.2f, Fill("Im_Power"), 3);
        Assert.Equal(0.2f, Fill("Im_Progress"), 3);
        Assert.Contains(Next.m_Circles, u => u.m_Type == Ball.m_ColorType);
        // The player root follows 3 units behind the ball.
        Assert.Equal(Ball.transform.position.z - 3, Gsm.m_RootPlayer.position.z, 3);
        Cross();
        // A pass that misses the centre resets power to 0.
        Assert.Equal(0, Gsm.GamePower);
    }

    [Fact]
    public void AWrongColourAfterTwoPassesOpensTheContinueWindow()
    {
        ToContinueWindow();
        Assert.Equal(new[] { "GamePlay", "GameContinue" }, Play.Windows());
        Assert.False(Ball.gameObject.activeSelf);
        Assert.False(Gsm.IsGameOver);
        // DeadObstacleID is only checked for its leading character.
        Assert.StartsWith("1", Gsm.DeadObstacleID);
        Assert.True(Play.Logged("registerNotification"));
        Assert.Equal(1, PlayerPrefs.GetInt("hasRegisterNotification"));
        Assert.Equal(1, Handheld.vibrations);
    }

    [Fact]
    public void DyingBeforeTheSecondObstacleOrWithNoAdReadyEndsTheRun()
    {
        // At level 3 a death at the very first obstacle skips the continue window and destroys the
        // ball.
        Start(3);
        Cross(false);
        Assert.Equal(new[] { "GamePlay", "GameOver" }, Play.Windows());
        Assert.True(Gsm.IsGameOver);
        Assert.True(PlayerBall.Instance == null);

        Start(1);
        // With the rewarded ad reported as not ready, the same two passes and a death as in
        // ToContinueWindow end the run.
        UnityEngine.Advertisements.Advertisement.Ready = false;
        Cross();
        Cross();
        Cross(false);
        Assert.Equal(new[] { "GamePlay", "GameOver" }, Play.Windows());
    }

    [Fact]
    public void ContinuingRevivesTheBallAndASecondDeathEndsTheRun()
    {
        ToContinueWindow();
        float z = Ball.transform.position.z;
        Play.Run("click Btn_Continue", "frames 20");
        Assert.Equal(new[] { "GamePlay" }, Play.Windows());
        Assert.Contains("rewardedVideo", UnityEngine.Advertisements.Advertisement.Shown);
        // The rebirth effect takes the ball's colour on its first particle system and half alpha
        // on its second.
        var particle = GameObject.Find("Reborn_gather(Clone)").GetComponent<RebirthParticle>();
        Assert.Equal(ObstacleConfig.Instance.GetColor(Ball.m_ColorType), particle.m_Particle[0].main.startColor.color);
        Assert.Equal(0.5f, particle.m_Particle[1].main.startColor.color.a);
        Assert.False(Ball.gameObject.activeSelf);
        // The ball comes back only after further frames, close to where it died and facing an arc
        // of its own colour.
        Play.Run("frames 30");
        Assert.True(Ball.gameObject.activeSelf);
        Assert.InRange(Ball.transform.position.z - z, 0f, 0.3f);
        Assert.Contains(Next.m_Circles, u => u.m_Type == Ball.m_ColorType);

        Cross();
        Cross(false);
        Assert.Equal(new[] { "GamePlay", "GameOver" }, Play.Windows());
        // The final score is stored as the best score.
        Assert.Equal(Gsm.GameScore, GameData.GetScoreBest());
        Assert.Equal(Gsm.GameScore.ToString(), Hud("Text_Score"));
        Assert.True(Play.Logged("gameEnd"));
        // After the game over a touch goes back to the main menu, and a second touch starts a new
        // run that is not over.
        Play.Run("frames 1", "down");
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
        Play.Run("frames 1", "down");
        Assert.Equal(new[] { "GamePlay" }, Play.Windows());
        Assert.False(Gsm.IsGameOver);
    }

    [Fact]
    public void TheLastObstacleLeadsToTheNextLevelAfterThreeSeconds()
    {
        Start(1);
        var background = BackgroundColor.Instance;
        // Black is set first so the later check proves the background took one of its own colours.
        background.Im_BG.color = Color.black;
        for (int i = 0; i < 10; i++) Cross();
        Assert.Equal(1f, Fill("Im_Progress"));
        // The level is counted up, the clear count stored and the obstacle list emptied only after
        // these extra frames.
        Play.Run("frames 62");
        Assert.Equal(2, GameData.GetLevelCurrent());
        Assert.Equal(10, GameData.GetObstacleClear());
        Assert.True(Play.Logged("levelEnd"));
        Assert.Empty(Gsm.List_CurrentObstacle);
        Play.Run("frames 190");
        Assert.Contains(background.Im_BG.color, background.m_Color);
        Assert.Equal("2", Hud("Text_Level"));
        Assert.Equal("10", Hud("Text_Score"));
        Assert.Equal(0f, Fill("Im_Progress"));
        Assert.NotEmpty(Gsm.List_CurrentObstacle);
        Cross();
        // A pass at level 2 raises the score from 10 to 12.
        Assert.Equal(12, Gsm.GameScore);
    }

    [Fact]
    public void TheTutorialPausesThreeTimesUntilThePlayerTouches()
    {
        Start(0);
        for (int step = 0; step < 3; step++)
        {
            // Steps until the guide pauses time (time scale 0) or 200 frames pass.
            for (int i = 0; i < 200 && Time.timeScale != 0; i++) Play.Run("frames 1");
            Assert.Equal(new[] { "GamePlay", "GameGuide" }, Play.Windows());
            // Only the child named after the current step is active in the guide window.
            Assert.Equal("Step_" + step, GameObject.Find("GameGuide").transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
            float z = Ball.transform.position.z;
            Play.Run("frames 30");
            // While paused the ball does not move, even over 30 frames.
            Assert.Equal(z, Ball.transform.position.z);
            Play.Run("down");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(new[] { "GamePlay" }, Play.Windows());
            // After the third step the loop does not cross, so the cross below the loop clears the
            // final obstacle and ends level 0.
            if (step < 2) Cross();
        }
        Cross();
        Play.Run("frames 66");
        Assert.Equal(1, GameData.GetLevelCurrent());
    }

    [Fact]
    public void EndlessSwitchesLevelsWithoutAPause()
    {
        Start(1, (int)GameData.GameModeType.Endless);
        // Endless mode starts at level 2, not at the stored level 1, and logs the level end at
        // once.
        Assert.Equal(2, GameData.GetLevelCurrent());
        Assert.Equal("2", Hud("Text_Level"));
        Assert.True(Play.Logged("levelEnd"));
        Cross();
        Assert.Equal(Ball.transform.position.z - 3, Gsm.m_RootPlayer.position.z, 3);
        // In endless mode the progress bar stays empty after a pass.
        Assert.Equal(0f, Fill("Im_Progress"));
    }

    [Fact]
    public void FiveCentreHitsInARowRunTheHelixAndCreationGoesOnAfterIt()
    {
        Start(1);
        for (int i = 0; i < 5; i++) Cross(true, 0.5f);
        // Five centre hits in a row, plus a few frames, put the helix first in the list.
        Play.Run("frames 4");
        var helix = Assert.IsType<ObstacleHelix>(Next);
        // AddPower at 5 keeps power at 5 and adds no second helix.
        Gsm.AddPower();
        Assert.Equal(5, Gsm.GamePower);
        Assert.Single(Gsm.List_CurrentObstacle.OfType<ObstacleHelix>());
        // The helix sits 7.5 units before the obstacle that follows it.
        Assert.Equal(Gsm.List_CurrentObstacle[1].transform.position.z, helix.transform.position.z + 7.5f, 3);
        int score = Gsm.GameScore;
        // Steps until the ball enters its perfect state, or for 200 frames at most.
        for (int i = 0; i < 200 && !Ball.IsInPerfect; i++) Play.Run("frames 1");
        Assert.True(GameObject.Find("Fast").activeSelf);
        Play.Run("frames 10");
        Assert.True(Camera.main.fieldOfView > 60);
        Vector3 at = Ball.transform.position;
        Play.Run("drag 90 0");
        // During the helix a drag does not move the ball sideways.
        Assert.Equal(at.x, Ball.transform.position.x);
        Cross();
        Assert.False(Ball.IsInPerfect);
        // Crossing the helix adds 10 points and resets power.
        Assert.Equal(score + 10, Gsm.GameScore);
        Assert.Equal(0, Gsm.GamePower);
        Assert.Contains(Next.m_Circles, u => u.m_Type == Ball.m_ColorType);
    }

    [Fact]
    public void PlayerSpeedFallsWithDeathsDownToSevenOutsideEndless()
    {
        Start(1);
        Gsm.m_LevelDeadCount = 1;
        // One death gives 7.3; with three deaths the speed stops at its floor of 7.
        Assert.Equal(7.3f, Gsm.PlayerSpeed, 3);
        Gsm.m_LevelDeadCount = 3;
        Assert.Equal(7f, Gsm.PlayerSpeed);
        Start(1, (int)GameData.GameModeType.Endless);
        Gsm.m_LevelDeadCount = 3;
        // In endless mode deaths are ignored and the level 2 row of the endless table sets the
        // speed.
        Assert.Equal(MapRuleTemplateEndless.Tem(2).BallSpeed, Gsm.PlayerSpeed);
    }

    [Fact]
    public void PastTheTableALevelReusesATopRowAndScoresItsNumber()
    {
        Start(40);
        Assert.Equal("40", Hud("Text_Level"));
        // Level 40 lies past the level table, so a row from 24 to 31 is used in its place while
        // the HUD still shows 40.
        Assert.InRange(Gsm.CurrentLevel, 24, 31);
        // Only obstacles whose mission row has MotionBool set start rotated about z.
        Assert.All(Gsm.List_CurrentObstacle, o => Assert.Equal(MissionConfigTemplate.Tem(o.m_Key).MotionBool, o.transform.localEulerAngles.z > 0));
        Assert.Contains(Gsm.List_CurrentObstacle, o => MissionConfigTemplate.Tem(o.m_Key).MotionBool);
        Cross();
        // A pass at level 40 scores 40, the level number.
        Assert.Equal(40, Gsm.GameScore);
        Gsm.AddScore(12);
        Assert.Equal(90, Gsm.GameScore);
    }

    [Fact]
    public void AnArcHasTwoGroupsOfFourVerticesASegmentBoundaryAndAHalfOpenRange()
    {
        Play.Start();
        var unit = new GameObject("Unit").AddComponent<CircleUnit>();
        unit.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        unit.m_MeshFilter = unit.gameObject.AddComponent<MeshFilter>();
        unit.m_MeshCollider = unit.gameObject.AddComponent<MeshCollider>();
        unit.transform.localEulerAngles = new Vector3(0, 0, 30);
        unit.Init(Type.Red, 90, 90);
        // A 90 degree arc gives ceil(64 × 90 / 360) = 16 segments, so (16 × 2 + 2) × 2 = 68
        // vertices.
        Assert.Equal(68, unit.m_MeshFilter.sharedMesh.vertices.Length);
        Assert.Same(unit.m_MeshFilter.sharedMesh, unit.m_MeshCollider.sharedMesh);
        // With the unit turned to 30 degrees the arc covers [30, 120): its start is inside and its
        // end is not.
        Assert.Equal(new[] { false, true, true, false }, new[] { 29.9f, 30f, 119.9f, 120f }.Select(unit.CheckAngleInArea));
        unit.transform.localEulerAngles = new Vector3(0, 0, 300);
        Assert.False(unit.CheckAngleInArea(10));

        unit.Init(Type.Green, 180, 60);
        Play.Run("frames 30");
        // After 30 frames the drawn arc reads 120 degrees, and its vertex count follows the same
        // segment formula.
        Assert.Equal(120f, unit.AngleCurrent, 0);
        Assert.Equal((Mathf.CeilToInt(64 * unit.AngleCurrent / 360) * 2 + 2) * 2, unit.m_MeshFilter.sharedMesh.vertices.Length);
        unit.Init(Type.None, 0, 0);
        Play.Run("frames 5");
        // An arc of type None with length 0 ends up with an empty mesh.
        Assert.Empty(unit.m_MeshFilter.sharedMesh.vertices);
    }
}
