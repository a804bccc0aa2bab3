/*
 * Checks the skin scene, which opens from the menu's skin button and shows one carousel node per
 * skin row. Nodes sit 2 units apart along x, so showing node n puts the carousel at x = -2n. The
 * tests cover opening the scene, the start position, dragging, selecting and going back, the
 * unlock rules and texts, and the new-unlock check. Move, Sprint and MoveToIndex are driven
 * directly, with Host.Step advancing time so the snap timing can be checked.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SkinTests
{
    static ScrollRoot Carousel { get { return SkinSceneManager.Instance.m_ScrollRoot; } }
    static float X { get { return Carousel.transform.localPosition.x; } }
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    static void EnterSkinScene(Action setUp = null)
    {
        Play.Start(setUp);
        Play.Run("click Btn_Skin", "frames 3");
    }

    [Fact]
    public void SkinSceneOpensTheSkinWindowAndChecksTheGdprWarning()
    {
        // An EU user who was verified but has ads consent off must see the GDPR warning button in
        // the skin window.
        EnterSkinScene(() => { PlayerPrefs.SetInt("RC_GDPR_EUUser", 1); PlayerPrefs.SetInt("RC_GDPR_Verify", 1); PlayerPrefs.SetInt("RC_GDPR_ADS", 0); });
        Assert.Equal("SkinScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "Skin" }, Play.Windows());
        Assert.True(Shown("Btn_GDPRWarning"));
        Assert.Equal(SkinConfigTemplate.Dic().Count, Carousel.transform.childCount);
    }

    [Fact]
    public void TheCarouselStartsOnTheSkinInUseAndShowsItsCondition()
    {
        // Ball_4 (level 10) in use while the level counter was cleared: locked.
        EnterSkinScene(() => PlayerPrefs.SetString("RC_Skin", "Ball_4"));
        // The carousel opens on the skin in use: x = -6 is node 3.
        Assert.Equal(-6f, X, 3);
        Assert.False(Shown("Btn_Select"));
        Assert.Equal("Reach level 10 to unlock", GameObject.Find("Text_Unlock").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void DraggingMovesTheCarouselToTheNextSkin()
    {
        EnterSkinScene();
        Assert.True(Shown("Btn_Select"));
        Assert.False(Shown("Text_Unlock"));
        // A 300 px drag to the left moves one node, to x = -2; that skin is locked, so the select
        // button hides and its unlock text shows.
        Play.Run("down", "drag -300 0", "up", "frames 40");
        Assert.Equal(-2f, X, 3);
        Assert.False(Shown("Btn_Select"));
        Assert.Equal("Log in 2 days to unlock", GameObject.Find("Text_Unlock").GetComponent<UnityEngine.UI.Text>().text);

        // A node added to the scrolled carousel takes the next place on it.
        int count = Carousel.transform.childCount;
        var node = new GameObject("Extra");
        Carousel.AddNode(node);
        GameObject prefabNode = Carousel.AddNode("Skin/Ball_1");
        // Added nodes continue the 2-unit spacing from the current child count, and a node built
        // from a prefab path is turned 270 degrees about y.
        Assert.Equal(new Vector3(2 * count, 0, 0), node.transform.localPosition);
        Assert.Equal(new Vector3(2 * count + 2, 0, 0), prefabNode.transform.localPosition);
        Assert.Equal(270f, prefabNode.transform.localEulerAngles.y, 3);
    }

    [Fact]
    public void SelectStoresTheSkinAndBackLeavesIt()
    {
        EnterSkinScene(() => PlayerPrefs.SetInt("RC_Score", 100));
        var manager = SkinSceneManager.Instance;
        // A score of 100 unlocks Ball_3, so selecting it stores the skin, shows it on the menu and
        // leaves the select event field cleared.
        Play.Run("down", "drag -900 0", "up", "frames 40", "click Btn_Select", "frames 2");
        Assert.Equal("Ball_3", GameData.GetSkin());
        Assert.True(Play.Logged("new balls selected"));
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
        Assert.Equal("Ball_3", GameSceneManager.Instance.m_RootShow.GetChild(0).name);
        Assert.Null(typeof(SkinSceneManager).GetField("OnSelectSkinEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager));

        // Leaving with Back after moving the carousel keeps the skin stored earlier.
        Play.Run("click Btn_Skin", "frames 3", "down", "drag 900 0", "up", "frames 40", "click Btn_Back", "frames 2");
        Assert.Equal("Ball_3", GameData.GetSkin());
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
    }

    [Fact]
    public void EachUnlockTypeReadsItsCounterAgainstItsValue()
    {
        Host.Reset();
        // The counter keys are indexed by unlock type; types with a null key here are not read
        // from a counter.
        var keys = new[] { null, "RC_LoginDays", "RC_Score", null, "RC_LevelCurrent", null, null, null, null, "RC_ObstacleClear", "RC_PerfectNum" };
        foreach (var skin in SkinConfigTemplate.Dic().Values.Where(s => s.Unlocktype != 0))
            foreach (int delta in new[] { -1, 0, 1 })
            {
                PlayerPrefs.SetInt(keys[skin.Unlocktype], skin.UnlockValue + delta);
                // A skin unlocks once its counter reaches its value: -1 stays locked, while 0 and
                // +1 unlock it.
                Assert.Equal(delta >= 0, SkinSceneManager.IsUnlock(skin));
            }
        Assert.True(SkinSceneManager.IsUnlock(new SkinConfigTemplate { Unlocktype = 0 }));
        // Type 3 is never unlocked here, and its text falls back to the string passed in.
        Assert.False(SkinSceneManager.IsUnlock(new SkinConfigTemplate { Unlocktype = 3 }));
        Assert.Equal("Log in to unlock", UISkinUnlock.UnlockText(new SkinConfigTemplate { Unlocktype = 1, UnlockValue = 1 }, "x"));
        Assert.Equal("x", UISkinUnlock.UnlockText(new SkinConfigTemplate { Unlocktype = 3 }, "x"));
    }

    [Fact]
    public void ANewlyUnlockedSkinIsReturnedOnce()
    {
        // Unlocked at start-up: already seen, so the menu opens no unlock window.
        Play.Start(() => PlayerPrefs.SetInt("RC_Score", 100));
        Assert.Equal(new[] { "MainMenu" }, Play.Windows());
        // Skins already unlocked at start-up are not reported again.
        Assert.Null(SkinSceneManager.CheckNewSkinUnlock());
        PlayerPrefs.SetInt("RC_LevelCurrent", 10);
        Play.Run("focus on");
        // Raising the level and regaining focus opens the unlock window, and the next check
        // returns null, so each unlock is reported once.
        Assert.Equal(new[] { "MainMenu", "SkinUnlock" }, Play.Windows());
        Assert.Null(SkinSceneManager.CheckNewSkinUnlock());
    }

    [Fact]
    public void MoveIsDampedPastEitherEnd()
    {
        EnterSkinScene();
        // 192 px at 9 / 1920 a px is 0.9; past an end it is scaled by 0.5 / (overshoot + 1).
        Carousel.Move(192);
        Assert.Equal(0.9f, X, 3);
        Carousel.Move(192);
        Assert.Equal(0.9f + 0.9f * 0.5f / 1.9f, X, 3);
        // Node 5 at -10 is the left end; from there a -192 px move comes out at 0.9 × 0.5 / (0 +
        // 1) = 0.45, reaching -10.45.
        Carousel.MoveToIndex(5, true);
        Carousel.Move(-192);
        Assert.Equal(-10.45f, X, 3);
    }

    [Fact]
    public void SprintSnapsToTheProjectedNodeWithinItsDurationBounds()
    {
        EnterSkinScene();
        // -100 px projects 10 x 100 x 9 / 1920 = 4.69 ahead: node 2; 4 units would take 0.8 s, held to 0.6.
        Carousel.Sprint(-100);
        // The snap is unfinished at 0.58 s and done by 0.61 s, which matches the 0.6 s upper
        // bound.
        Host.Step(0.58f);
        Assert.NotEqual(-4f, X, 3);
        Host.Step(0.03f);
        Assert.Equal(-4f, X, 3);
        // A short hop is held to 0.15 s; a far fling stops at the last node.
        Carousel.MoveToIndex(2, true);
        // Placed 0.1 units from node 2, a zero-speed sprint returns to it and takes the 0.15 s
        // lower bound.
        Carousel.transform.localPosition = new Vector3(-3.9f, 0, 0);
        Carousel.Sprint(0);
        Host.Step(0.14f);
        Assert.NotEqual(-4f, X, 3);
        Host.Step(0.02f);
        Assert.Equal(-4f, X, 3);
        // A very fast fling stops at the last node, x = -10.
        Carousel.Sprint(-100000);
        Host.Step(0.61f);
        Assert.Equal(-10f, X, 3);
    }

    [Fact]
    public void MoveToIndexIsClampedToTheNodes()
    {
        EnterSkinScene();
        // Negative indices go to node 0 at once; indices past the end go to the last node, with
        // animation when the second argument is false.
        Carousel.MoveToIndex(-3, true);
        Assert.Equal(0f, X, 3);
        Carousel.MoveToIndex(99, false);
        Host.Step(0.61f);
        Assert.Equal(-10f, X, 3);
    }
}
