/*
 * Tests drive the library's effect and helper components through a scripted host and check what
 * they produce: meshes, Graphics.Drawn stamps, GL.Calls, material values and transforms. Each test
 * starts with Host.Reset, directly or in its helper, because Graphics.Drawn, GL.Calls, Input and
 * Debug.History are shared static state. The helpers Cam, Rend, Box and T build a tagged main
 * camera, a Standard-shader renderer, a bare box collider and a touch. Board, Fluid and Follow
 * apply the caller's settings before Build.Wake, so the component starts with them, and then step
 * the host once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class LibraryEffectsTests
{
    /// <summary>
    /// The MainCamera tag makes this the camera that Camera.main returns, which the screen-point
    /// and press tests rely on.
    /// </summary>
    static Camera Cam(Vector3 pos, Vector3 euler)
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.SetPositionAndRotation(pos, Quaternion.Euler(euler));
        return go.AddComponent<Camera>();
    }

    static MeshRenderer Rend(GameObject go, Texture tex = null)
    {
        var r = go.AddComponent<MeshRenderer>();
        // The material goes into sharedMaterial, but the tests read renderer.material afterwards,
        // so they see the component's instance of it.
        r.sharedMaterial = new Material(Shader.Find("Standard")) { mainTexture = tex };
        return r;
    }

    /// <summary>
    /// Only a collider is added, so the box blocks raycasts without drawing. The layer argument
    /// lets the obstacle test put it on layer 8.
    /// </summary>
    static GameObject Box(Vector3 pos, Vector3 size, int layer = 0)
    {
        var go = new GameObject("Box") { layer = layer };
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>
    /// Only the finger id, position and phase are set. Every other Touch field keeps its default.
    /// </summary>
    static Touch T(int id, float x, float y, TouchPhase phase) { return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase }; }

    /// <summary>
    /// The vectors count as equal when they are within 0.01 of each other in length, and the
    /// failure message prints both.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

    // A 2 x 2 quad at z 0 facing the camera at z -10, uv (0,0) at its lower left.
    static LBDrawingboard Board(Action<LBDrawingboard> set = null)
    {
        // Board resets the host itself, so each call starts a new scene, and a test can rebuild
        // the board several times.
        Host.Reset();
        Cam(new Vector3(0, 0, -10), Vector3.zero);
        var go = Build.Root("Board");
        Rend(go);
        // The collider uses the quad mesh because Unity reports RaycastHit.textureCoord only for
        // MeshCollider hits. This mesh maps x and y from -1..1 onto uv 0..1.
        go.AddComponent<MeshCollider>().sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(-1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, -1, 0) },
            uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) },
            triangles = new[] { 0, 1, 2, 0, 2, 3 }
        };
        var b = go.AddComponent<LBDrawingboard>();
        // The settings run before Build.Wake, so values such as TextureHeigth are in place when
        // the board creates its texture.
        set?.Invoke(b);
        Build.Wake(go);
        Host.Step(0.02f);
        return b;
    }

    /// <summary>
    /// The ray starts on the camera's plane and runs along +z, so it hits the quad at (x, y). For
    /// example, At(0, 0) hits uv (0.5, 0.5).
    /// </summary>
    static Ray At(float x, float y) { return new Ray(new Vector3(x, y, -10), Vector3.forward); }
    /// <summary>
    /// Stamp() gives the newest stamp and Stamp(5) the fifth from the end, each read as the centre
    /// of the drawn screen rect.
    /// </summary>
    static Vector2 Stamp(int back = 1) { return Graphics.Drawn[Graphics.Drawn.Count - back].screenRect.center; }

    [Fact]
    public void DrawingboardPaintsWhereTheRayHitsItsMesh()
    {
        LBDrawingboard b = Board();
        Texture board = b.GetComponent<Renderer>().material.mainTexture;
        // The only draw after setup is the clear fill, drawn onto the renderer's texture in
        // ClearColor.
        Assert.Same(board, Graphics.Drawn.Single().target);
        Assert.Equal(b.ClearColor, Graphics.Drawn[0].color);

        // The screen centre (360, 640) looks straight down the camera's axis onto the quad's
        // centre, so on a 256 px texture the stamp lands at (128, 128).
        Assert.True(b.DrawPoint(new Vector3(360, 640, 0), Color.red, Vector2.one));
        Assert.Equal(new Vector2(128, 128), Stamp());
        Assert.Equal(Color.red, Graphics.Drawn.Last().color);
        // A screen point that misses the mesh returns false and adds no draw, so the count stays
        // at the fill plus one stamp.
        Assert.False(b.DrawPoint(new Vector3(0, 0, 0), Color.red, Vector2.one));
        Assert.Equal(2, Graphics.Drawn.Count);

        b = Board(x => x.IsSeamless = true);
        b.DrawPoint(At(0, 0), Color.red, Vector2.one);
        // With IsSeamless, one stamp becomes nine, shifted by -256, 0 and +256 on each axis, so a
        // mark near an edge also shows on the opposite edge. The expected order is x-major.
        var expected = new[] { -128f, 128f, 384f }.SelectMany(x => new[] { -128f, 128f, 384f }.Select(y => new Vector2(x, y)));
        Assert.Equal(expected, Graphics.Drawn.Skip(1).Select(d => d.screenRect.center));

        b = Board(x => x.TextureHeigth = 128);
        b.DrawPoint(At(0, 0), Color.red, Vector2.one);
        // With a height of 128 the texture is 256 by 128, the centre stamp moves to (128, 64), and
        // only one pixel matrix is ever loaded, with its top at 0.
        Assert.Equal((new Rect(0, 0, 256, 128), new Vector2(128, 64)), (Graphics.Drawn[0].screenRect, Stamp()));
        Assert.Equal(new[] { "LoadPixelMatrix(0, 256, 128, 0)" }, GL.Calls.Where(c => c.StartsWith("LoadPixelMatrix")).Distinct());
    }

    [Fact]
    public void DrawingboardClampsToItsRangeAndCountsEachTileOnce()
    {
        LBDrawingboard b = Board();
        b.DrawPoint(At(0.999f, 0.999f), Color.red, Vector2.one);
        // A hit at uv (0.9995, 0.9995) is clamped to 0.94 on both axes. The stamp's y counts from
        // the top, so it lands at (240.64, 15.36).
        Near(new Vector2(0.94f * 256, 0.06f * 256), Stamp());
        b.DrawPoint(At(-0.999f, -0.999f), Color.red, Vector2.one);
        b.DrawPoint(At(-0.99f, -0.99f), Color.red, Vector2.one);
        // Both bottom-left hits clamp to uv 0.06 and land on the same spot, at y 0.94 × 256 from
        // the top.
        Near(new Vector2(0.06f * 256, 0.94f * 256), Stamp());
        // Three hits touch only two tiles. Coverage reaches 0.02 but not 0.03, which shows a
        // repeated tile is not counted twice.
        Assert.True(b.IsFinishDraw(0.02f));
        Assert.False(b.IsFinishDraw(0.03f));

        b = Board(x => { x.IsCircleLimit = true; x.CircleLimitRadius = 0.25f; });
        b.DrawPoint(At(0.8f, 0), Color.red, Vector2.one);
        // A hit at x 0.8 is uv 0.9, which is 0.4 from the centre. With a radius of 0.25 it is
        // pulled to uv 0.75, which is 192 px.
        Near(new Vector2(192, 128), Stamp());
        // The default radius leaves a hit on the board's corner where it is: it counts in the last tile.
        b = Board(x => x.IsCircleLimit = true);
        Assert.True(b.DrawPoint(At(1, 1), Color.red, Vector2.one));
        Assert.True(b.IsFinishDraw(0.01f));
    }

    [Fact]
    public void DrawingboardLineRunsFromStartToEndAndClearResetsCoverage()
    {
        // LimitRange of one turns off edge clamping, and FillTileNum 2 makes the coverage steps
        // coarse enough to check against halves.
        LBDrawingboard b = Board(x => { x.Linegap = 4; x.FillTileNum = 2; x.LimitRange = Vector2.one; });
        b.DrawLine(new Vector3(300, 640, 0), new Vector3(420, 640, 0), Color.red, Vector2.one);
        // The fill plus five stamps make 6 draws for a 120 px screen line with Linegap 4.
        Assert.Equal(6, Graphics.Drawn.Count);
        // The first and last stamps mirror each other about 128 and the middle stamp sits at 128,
        // so the stamps are spaced evenly from start to end.
        Assert.Equal(256f, Stamp(5).x + Stamp(1).x, 3);
        Assert.Equal(128f, Stamp(3).x, 3);
        // A horizontal line through the centre leaves coverage at least one half but below three
        // quarters.
        Assert.True(b.IsFinishDraw(0.5f));
        Assert.False(b.IsFinishDraw(0.75f));

        // Clear redraws the fill in ClearColor and drops the counted coverage, so even 0.25 is no
        // longer reached.
        b.Clear();
        Assert.False(b.IsFinishDraw(0.25f));
        Assert.Equal(b.ClearColor, Graphics.Drawn.Last().color);
    }

    static LBFluidWave Fluid(Action<LBFluidWave> set = null)
    {
        // Fluid does not reset the host, so the calling test must do it first and build any walls
        // before the surface is created.
        var go = Build.Root("Fluid");
        var w = go.AddComponent<LBFluidWave>();
        set?.Invoke(w);
        Build.Wake(go);
        Host.Step(0.02f);
        return w;
    }

    [Fact]
    public void FluidWaveBuildsItsSurfaceToTheEdgesItsRaysFind()
    {
        Host.Reset();
        // The wall's near face is at x 3.0, because its centre is at 3.1 and it is 0.2 thick.
        Box(new Vector3(3.1f, 0, 0), new Vector3(0.2f, 10, 10));
        LBFluidWave w = Fluid();
        Mesh mesh = w.GetComponent<MeshFilter>().sharedMesh;
        // The count is 194: index 0 is the centre, rings of 12 follow, ring 15 starts at index 169
        // and lies on the edges found by the rays, the 12 from index 181 sit below it, and one
        // vertex more.
        Assert.Equal(12 * 15 + 12 + 2, mesh.vertices.Length);
        // That is 14 bands of 12 quads between the 15 rings, at 6 indices each, plus 144 other
        // indices.
        Assert.Equal(3 * 12 * 4 + 14 * 12 * 6, mesh.triangles.Length);
        // Vertex 169 points toward +x. Its ray stops at the wall face, x 3, at the surface height
        // of 1.
        Near(new Vector3(3, 1, 0), mesh.vertices[1 + 14 * 12]);
        // Vertex 175 is six steps round, pointing the opposite way. Nothing blocks it, so it
        // reaches x -10.
        Assert.Equal(-10f, mesh.vertices[1 + 14 * 12 + 6].x, 1);
        Near(new Vector3(3, 0, 0), mesh.vertices[1 + 15 * 12]);

        w.BaseHeight = 2;
        w.Color = Color.red;
        w.SmoothValue = 9;
        // The new height, colour and smoothness take effect on the next step: the centre vertex,
        // the collider centre and the material all follow them.
        Host.Step(0.02f);
        Material mat = w.GetComponent<Renderer>().material;
        Assert.Equal(2f, mesh.vertices[0].y);
        Assert.Equal(2f, w.GetComponent<BoxCollider>().center.y);
        Assert.Equal(Color.red, mat.color);
        Assert.Equal(9f, mat.GetFloat("_Smooth"));
    }

    [Fact]
    public void FluidWaveSumsWavesFloorsThemAndDropsThemAfterTheirDelay()
    {
        Host.Reset();
        // MaxWaveCount 1 caps the live waves. Precision 6 gives rings of six vertices, as the
        // normal check below shows.
        LBFluidWave w = Fluid(x => { x.IsDebug = true; x.MaxWaveCount = 1; x.Precision = 6; x.PrecisionCircle = 3; });
        Mesh mesh = w.GetComponent<MeshFilter>().sharedMesh;
        w.AddWaveInLocalPosition(Vector2.zero, 5, 3, 6, 0, 0.5f, 0, 0.5f);
        // This second wave arrives while the first is still live. The log later shows the count
        // never reaches 2.
        w.AddWaveInWorldPosition(Vector3.zero);
        var heights = new List<float>();
        for (int i = 0; i < 24; i++)
        {
            Host.Step(0.05f);
            heights.Add(mesh.vertices[0].y);
            // The wave is round about the centre, so the vertices of a ring lean alike.
            Assert.All(mesh.normals.Skip(1).Take(6 * 2), (n, k) => Assert.Equal(mesh.normals[1 + k / 6 * 6].y, n.y, 4));
        }
        // Summed heights are floored at 0 and peak above 3.5. After 24 steps of 0.05 s every wave
        // is gone, and the centre is back at the base height of 1.
        Assert.Equal(0f, heights.Min());
        Assert.True(heights.Max() > 3.5f);
        Assert.DoesNotContain("Wave Count: 2", Debug.History);
        Assert.Equal("Wave Count: 0", Debug.History.Last());
        Assert.Equal(1f, mesh.vertices[0].y);
    }

    [Fact]
    public void FluidWaveStartsAWaveWhereAPressHitsIt()
    {
        Host.Reset();
        // The camera sits at height 100 pitched 90 degrees, so it looks straight down on the
        // surface at the origin.
        Cam(new Vector3(0, 100, 0), new Vector3(90, 0, 0));
        LBFluidWave w = Fluid();
        int touched = 0;
        w.OnTouch += s => touched++;
        UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(0, 0) };
        // A press at screen (0, 0) misses the surface and raises no OnTouch. The centre press
        // below hits it, raises OnTouch once and starts a wave.
        w.SendMessage("OnPress", true);
        Assert.Equal(0, touched);
        UICamera.currentTouch.pos = new Vector2(360, 640);
        w.SendMessage("OnPress", true);
        Assert.Equal(1, touched);
        Host.Frames(5);
        Assert.NotEqual(1f, w.GetComponent<MeshFilter>().sharedMesh.vertices[0].y);
    }

    [Fact]
    public void ScratchRenderDrawsTwelvePointsAsTrianglesWhilePointsDieOut()
    {
        Host.Reset();
        var s = new LBScratchRender();
        s.SetProperties(new Material(Shader.Find("Standard")), 0.05f, 0.1f, Color.blue, Color.white, Color.red, 0, 0.1f, 0.001f);
        s.AddNewPoint(Vector2.zero);
        s.AddNewPoint(Vector2.one);
        // Two points without a scratch cannot render, and Render then emits no GL calls at all.
        Assert.False(s.CanRender());
        s.Render();
        Assert.Empty(GL.Calls);

        s.AddScratch(new Vector2(0.1f, 0.1f), new Vector2(0.9f, 0.9f));
        s.AddNewPoint(Vector2.one);
        Assert.True(s.CanRender());
        Host.Step(0.1f);
        s.Render();
        // Begin(4) is GL.TRIANGLES. The colour is the average of Color.blue and Color.white,
        // reached after the 0.1 s step.
        Assert.Equal(new[] { "PushMatrix()", "LoadOrtho()", "Begin(4)", "Color(0.5, 0.5, 1, 1)" }, GL.Calls.Take(4));
        Assert.Equal(new[] { "End()", "PopMatrix()" }, GL.Calls.Skip(GL.Calls.Count - 2));
        // 120 vertices make 40 triangles. A second render without a time step emits 108, which is
        // 12 fewer, as points die out.
        Assert.Equal(120, GL.Calls.Count(c => c.StartsWith("Vertex3")));
        GL.Calls.Clear();
        s.Render();
        Assert.Equal(108, GL.Calls.Count(c => c.StartsWith("Vertex3")));
    }

    [Fact]
    public void SpriteSheetPlaysFramesFromTheTopLeftScrollsAndWaves()
    {
        Host.Reset();
        var tex = new Texture2D(4, 4);
        for (int x = 0; x < 4; x++)
            for (int y = 0; y < 4; y++) tex.SetPixel(x, y, y >= 2 ? (x < 2 ? Color.red : Color.green) : (x < 2 ? Color.blue : Color.yellow));
        var go = Build.Root("Sheet");
        Rend(go, tex);
        var rest = new[] { Vector3.zero, new Vector3(1, 2, 3) };
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = rest };
        var s = go.AddComponent<LBSpriteSheet>();
        s.TileX = 2; s.TileY = 2; s.Frames = 2; s.RollingSpeedX = 0.5f;
        Build.Wake(go);
        var seen = new List<Color>();
        for (int i = 0; i < 4; i++)
        {
            Host.Step(0.5f);
            seen.Add(((Texture2D)go.GetComponent<Renderer>().material.mainTexture).GetPixel(1, 1));
        }
        // These are the sampled pixel's colours after each 0.5 s step of the two-by-two sheet.
        Assert.Equal(new[] { Color.green, Color.blue, Color.yellow, Color.red }, seen);
        // RollingSpeedX 0.5 over 2 s scrolls the texture offset by exactly 1 in x.
        Assert.Equal(new Vector2(1, 0), go.GetComponent<Renderer>().material.mainTextureOffset);
        Vector3[] now = go.GetComponent<MeshFilter>().sharedMesh.vertices;
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(rest[i].x, now[i].x);
            // The wave moves vertices only in y, and by no more than 0.1, while x stays at rest.
            Assert.InRange(now[i].y - rest[i].y, -0.1f, 0.1f);
        }
    }

    static AutoFollowingCamera Follow(Action<AutoFollowingCamera> set = null)
    {
        Host.Reset();
        // The UI root and the UI camera, placed far below the scene at y -1000, give the touch
        // handling a UI camera to test touches against.
        new GameObject("UI Root").AddComponent<UIRoot>();
        var ui = new GameObject("UI Camera");
        ui.transform.position = new Vector3(0, -1000, 0);
        ui.AddComponent<UICamera>();
        ui.AddComponent<Camera>();
        var go = Build.Root("Camera");
        var c = go.AddComponent<AutoFollowingCamera>();
        c.Target = new GameObject("Target");
        // With smoothing off, the camera reaches its target position within one step, so positions
        // can be checked exactly.
        c.OpenSmooth = false;
        set?.Invoke(c);
        Build.Wake(go);
        Host.Step(0.02f);
        return c;
    }

    static void Drag(float x0, float y0, float x1, float y1)
    {
        // The touch begins at the start, moves to the end and ends there, with one host step for
        // each phase.
        foreach (Touch t in new[] { T(0, x0, y0, TouchPhase.Began), T(0, x1, y1, TouchPhase.Moved), T(0, x1, y1, TouchPhase.Ended) })
        {
            Input.SetTouches(t);
            Host.Step(0.02f);
        }
    }

    [Fact]
    public void FollowingCameraReachesFollowsSmoothlyAndPullsInToWalls()
    {
        AutoFollowingCamera c = Follow(x => x.FixCameraAngle = false);
        // With the target at the origin and the angle not fixed, the camera rests at an offset of
        // (12, 8, 0).
        Near(new Vector3(12, 8, 0), c.transform.position);
        c.Target.transform.position = new Vector3(0, 0, 6);
        Host.Step(0.02f);
        Near(new Vector3(12, 8, 6), c.transform.position);
        c.OpenSmooth = true;
        c.Target.transform.position = new Vector3(0, 0, 10);
        Host.Step(0.5f);
        // With smoothing on, a 4-unit move of the target is half covered after 0.5 s, so z goes
        // from 6 to 8.
        Near(new Vector3(12, 8, 8), c.transform.position);

        c.OpenSmooth = false;
        Box(new Vector3(5f, 0, 10), new Vector3(0.2f, 100, 100));
        Host.Step(0.02f);
        // The wall face at x 4.9 cuts the line from the target toward the camera, so the camera is
        // pulled in to x 4.9 and y 8 × 4.9 / 12 ≈ 3.27.
        Near(new Vector3(4.9f, 8 * 4.9f / 12, 10), c.transform.position);
    }

    [Fact]
    public void FollowingCameraFixAnglePushesTheAngleOutOfAWall()
    {
        AutoFollowingCamera c = Follow();
        Box(new Vector3(5f, 0, 0), new Vector3(0.2f, 100, 100));
        Host.Step(0.02f);
        // With FixCameraAngle left as created, the wall turns the camera to 62 degrees, and a
        // later drag does not change that angle.
        Assert.Equal(62f, c.Angle);
        Drag(300, 100, 210, 100);
        Assert.Equal(62f, c.Angle);
    }

    [Fact]
    public void FollowingCameraDragsAngleAndHeightAndPinchesDistance()
    {
        AutoFollowingCamera c = Follow();
        Drag(100, 100, 300, 140);
        // A drag of 200 px right turns the angle by 11.25 degrees, and 40 px up lowers Height from
        // 8 to 7.6.
        Assert.Equal(11.25f, c.Angle, 3);
        Assert.Equal(7.6f, c.Height, 3);

        Input.SetTouches(T(0, 144, 640, TouchPhase.Began), T(1, 432, 640, TouchPhase.Began));
        Host.Step(0.02f);
        Input.SetTouches(T(0, 72, 640, TouchPhase.Moved), T(1, 504, 640, TouchPhase.Moved));
        Host.Step(0.02f);
        // Spreading two fingers from 288 to 432 px apart sets Distance to 11.6.
        Assert.Equal(11.6f, c.Distance, 3);
    }

    [Fact]
    public void FollowingCameraIgnoresTouchesStartingOnAnObstacleOrUIUntilLifted()
    {
        AutoFollowingCamera c = Follow(x => x.TouchEventObstacleLayer = 1 << 8);
        Box(Vector3.zero, Vector3.one, 8);
        // A drag that starts at the screen centre hits the layer-8 box and is ignored as a whole,
        // so the angle stays 0. The next drag starts off the box and turns it.
        Drag(360, 640, 560, 640);
        Assert.Equal(0f, c.Angle);
        Drag(100, 100, 300, 100);
        Assert.Equal(11.25f, c.Angle, 3);

        // This box sits in front of the UI camera, so a touch that starts on it counts as a UI
        // touch and the angle stays put.
        Box(new Vector3(0, -1000, 10), new Vector3(100, 100, 1));
        Drag(100, 100, 300, 100);
        Assert.Equal(11.25f, c.Angle, 3);
    }

    class Counted : DirtyObject
    {
        public int refreshes;
        /// <summary>
        /// OnDoRefresh counts its own calls, so the test can see how many refreshes ran.
        /// </summary>
        protected override void OnDoRefresh() { refreshes++; }
    }

    [Fact]
    public void DirtyObjectRefreshesOnceEachTimeItIsDirty()
    {
        Host.Reset();
        var d = new GameObject("Dirty").AddComponent<Counted>();
        Host.Frames(3);
        // A new object refreshes once on its own. Each Dirty call then leads to exactly one more
        // refresh, however many frames pass.
        Assert.Equal(1, d.refreshes);
        d.Dirty();
        Host.Frames(3);
        Assert.Equal(2, d.refreshes);
    }

    [Fact]
    public void EntityReportsEachLoopAtItsCompletedFraction()
    {
        Host.Reset();
        var go = Build.Root("Hero");
        go.AddComponent<Animation>().AddClip(new AnimationClip { length = 2f }, "Run");
        var e = go.AddComponent<Entity>();
        Build.Wake(go);
        var done = new List<string>();
        e.OnAnimationCompletedWithName += (n, s, loops) => done.Add(n + loops + "@" + Time.time.ToString("0.0"));
        e.DelayPlayAnimation(0.5f, "Run", WrapMode.Loop);
        Host.Frames(4, 0.1f);
        Assert.False(e.IsPlaying("Run"));
        Host.Frames(2, 0.1f);
        Assert.True(e.IsPlaying("Run"));
        Host.Frames(9, 0.1f);
        // Playback starts after the 0.5 s delay, so one second into the 2 s clip the schedule
        // reads 0.5.
        Assert.Equal(0.5f, e.AnimationSchedule, 2);
        e.AnimationSpeed = 1.3f;
        Host.Frames(22, 0.1f);
        // Each completed loop is reported once with its count. At speed 1.3 a 2 s loop lasts about
        // 1.54 s, which is the gap between 2.2 and 3.7.
        Assert.Equal(new[] { "Run1@2.2", "Run2@3.7" }, done);
    }

    [Fact]
    public void BillBoardFacesAlongTheCameraAndCameraMotionTweens()
    {
        Host.Reset();
        Camera cam = Cam(new Vector3(0, 0, -10), new Vector3(20, 30, 0));
        cam.gameObject.AddComponent<CameraMotion>();
        var bb = new GameObject("Sprite").AddComponent<BillBoard>();
        bb.transform.position = new Vector3(5, 5, 5);
        Host.Step(0.02f);
        // The billboard turns to the camera's forward direction rather than toward the camera's
        // position.
        Near(cam.transform.forward, bb.transform.forward);

        CameraMotion.Instance.FOVLerp(30, 1);
        CameraMotion.Instance.Shake();
        Host.Frames(70);
        Assert.Equal(30f, cam.fieldOfView, 3);
        // After 70 frames the field of view has reached 30, and the shake has left the camera back
        // where it started.
        Near(new Vector3(0, 0, -10), cam.transform.position);
    }

    [Fact]
    public void MeshTestBuildsTheEightVertexCube()
    {
        Host.Reset();
        var go = new GameObject("Cube", typeof(MeshFilter), typeof(MeshRenderer));
        go.AddComponent<MeshTest>().Width = 2;
        Host.Step(0.02f);
        Mesh m = go.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(8, m.vertices.Length);
        Assert.Equal(8, m.uv.Length);
        Assert.Equal(36, m.triangles.Length);
        Assert.All(m.triangles, i => Assert.InRange(i, 0, 7));
        // Width 2 puts every corner at ±2 on each axis. Thirty-six indices make twelve triangles
        // over the eight shared vertices.
        Assert.All(m.vertices, v => Assert.Equal(new[] { 2f, 2f, 2f }, new[] { Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z) }));
        go.AddComponent<MeshCollider>().sharedMesh = m;
        // A ray from below at z -1.4 lies inside the ±2 footprint, so it hits the bottom face
        // through the collider.
        Assert.True(Physics.Raycast(new Ray(new Vector3(0, -10, -1.4f), Vector3.up)));
    }

    [Fact]
    public void WheelSpinsWithTheArrowKeysAndClampsItsMotionAmount()
    {
        Host.Reset();
        var go = Build.Root("Wheel");
        go.AddComponent<Rigidbody>();
        var w = go.AddComponent<ExampleWheelController>();
        w.acceleration = 10;
        w.motionVectorRenderer = Rend(new GameObject("Blur"));
        Build.Wake(go);
        Input.HoldKey(KeyCode.UpArrow, true);
        Host.Frames(3);
        // These are the motion amounts after 3 frames on the up arrow and then 5 frames on the
        // down arrow, with acceleration 10.
        Assert.Equal(0.25f, w.motionVectorRenderer.material.GetFloat("_MotionAmount"));
        Input.HoldKey(KeyCode.UpArrow, false);
        Input.HoldKey(KeyCode.DownArrow, true);
        Host.Frames(5);
        Assert.Equal(-0.2f, w.motionVectorRenderer.material.GetFloat("_MotionAmount"), 4);
    }

    [Fact]
    public void WaterBuildsItsGridSetsItsWavesAndKeepsOneRefractionCamera()
    {
        Host.Reset();
        Camera cam = Cam(new Vector3(0, 5, -10), new Vector3(30, 0, 0));
        var go = Build.Root("Sea");
        Material mat = Rend(go).sharedMaterial;
        var w = go.AddComponent<TORVILOR.Water>();
        w.TileWidth = 4; w.TileHeight = 3; w.WaveDirection = 90; w.RenderTexturePrecision = 0.5f;
        Build.Wake(go);
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        // Tiles of 4 by 3 give a grid of 5 by 4 vertices and 4 × 3 quads of 6 indices each,
        // centred on the object from (-2, -1.5) to (2, 1.5).
        Assert.Equal(5 * 4, mesh.vertices.Length);
        Assert.Equal(4 * 3 * 6, mesh.triangles.Length);
        Near(new Vector3(-2, 0, -1.5f), mesh.vertices[0]);
        Near(new Vector3(2, 0, 1.5f), mesh.vertices[19]);
        Assert.Equal(LayerMask.NameToLayer("Water"), go.layer);
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);

        Vector4 dir = mat.GetVector("_GDirectionAB");
        Near(new Vector3(0.1f, 0, 0), new Vector3(dir.x, dir.y, dir.z + dir.w));
        Assert.Equal(2f, mat.GetVector("_GAmplitude").x);

        cam.Render();
        Camera refraction = GameObject.Find("Sea______torvilor_refraction_camera").GetComponent<Camera>();
        // RenderTexturePrecision 0.5 of a 720 px screen gives a 360 px refraction texture. The
        // refraction camera skips the water's own layer.
        Assert.Equal(360, refraction.targetTexture.width);
        Assert.Equal(0, refraction.cullingMask & (1 << go.layer));
        Assert.Same(refraction.targetTexture, mat.GetTexture("_RefractionTex"));
        cam.transform.position = new Vector3(1, 2, 3);
        cam.Render();
        // A second render reuses the same refraction camera and moves it to the main camera's new
        // position.
        Assert.Same(refraction, GameObject.Find("Sea______torvilor_refraction_camera").GetComponent<Camera>());
        Near(cam.transform.position, refraction.transform.position);

        UnityEngine.Object.Destroy(go);
        Host.Step(0.02f);
        // Destroying the water also destroys the mesh it built.
        Assert.True(mesh == null);
    }

    [Fact]
    public void MaterialFactoryKeepsOneMaterialPerShaderAndDisposesThem()
    {
        Host.Reset();
        var f = new MaterialFactory();
        Material m = f.Get("Hidden/Post FX/Bloom");
        // Asking twice for the same shader name returns the same material. Its name is built from
        // the shader path.
        Assert.Same(m, f.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", m.name);
        Shader.Missing.Add("Hidden/Gone");
        // An unknown shader throws an ArgumentException that names the path.
        Assert.Equal("Shader not found (Hidden/Gone)", Assert.Throws<ArgumentException>(() => f.Get("Hidden/Gone")).Message);
        f.Dispose();
        Host.Step(0.02f);
        Assert.True(m == null);
        // Dispose destroys the cached materials, so a later Get builds a new one.
        Assert.NotSame(m, f.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void BlankSceneAndEmptyComponentsRunWithoutErrors()
    {
        Host.Reset();
        Host.RegisterScene("Blank", () => new GameObject("Loader", typeof(LoadingBlankScene), typeof(AdsManager), typeof(AdManagerInGame), typeof(DebugUILine)));
        UnityEngine.SceneManagement.SceneManager.LoadScene("Blank");
        Host.Frames(2);
        Assert.NotNull(GameObject.Find("Loader").GetComponent<LoadingBlankScene>());
        // The scene's components run for two frames without writing any log line.
        Assert.Empty(Debug.History);
    }
}
