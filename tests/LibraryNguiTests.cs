/*
 * Tests drive the library's UI components, such as popups, menus, a snapshot viewer and two scroll
 * views, through UICamera clicks, presses and drags, and check transforms, alphas, sounds, logs
 * and messages. Fresh resets the host, turns off log echo and adds a UI Root. Menu, PopupMenuOn,
 * ScrollView and Swapper build scenes on top of that. Receiver collects what components send by
 * message, and Played reads the sounds back from the _WJSound2D_ audio source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stores.Scripts.Stores_base;
using UnityEngine;
using Xunit;

/// <summary>A message receiver for the library's targets and the swapper's item views.</summary>
public class Receiver : MonoBehaviour
{
    public readonly List<object> Got = new List<object>();
    public object Data;
    /// <summary>
    /// The menu and the snapshot name "On" as their target method, so each value they send lands in
    /// Got.
    /// </summary>
    void On(object value) { Got.Add(value); }
    /// <summary>
    /// The swapper reports an entry count here. Tests read 1 for a view's first entry and 2 later.
    /// </summary>
    void OnDataEnter(int times) { Got.Add(times); }
    /// <summary>
    /// Only the newest data is kept, which is enough to see which item a view shows.
    /// </summary>
    void OnDataChanged(object data) { Data = data; }
}

public class LibraryNguiTests
{
    /// <summary>
    /// One host step of Scenes.FRAME, used wherever a single frame is enough.
    /// </summary>
    const float F = Scenes.FRAME;
    /// <summary>
    /// This key in AndroidJavaClass.Answers answers the more-games check, so a test can turn that
    /// button off.
    /// </summary>
    const string MoreGames = "wj.utils.UBridge.isMoreGameEnabled";

    static void Fresh()
    {
        Host.Reset();
        Debug.Echo = false;
        Build.Add<UIRoot>("UI Root", null);
    }

    static T Child<T>(GameObject parent, string name) where T : Component { return Build.Add<T>(name, parent.transform); }
    /// <summary>
    /// The lookup is by name anywhere under the root. Tests rely on it returning null once a button
    /// is removed.
    /// </summary>
    static GameObject Find(Component root, string name) { return WJUtils.FindGameObjectByName(root.gameObject, name); }
    static List<string> Played { get { return GameObject.Find("_WJSound2D_").GetComponent<AudioSource>().Played; } }
    static bool Logged(string text) { return Debug.History.Any(l => l.Contains(text)); }
    /// <summary>
    /// The tolerance here is 0.05, looser than the effects tests, because tweened UI positions stop
    /// close to their targets rather than on them.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.05f, expected + " != " + actual); }

    [Fact]
    public void LoadingFadeTweensAlphaOverSixTenthsThenCallsBack()
    {
        Host.Reset();
        var fade = new GameObject("Loading").AddComponent<LoadingFade01>();
        var widget = new GameObject("Widget").AddComponent<UIWidget>();
        widget.transform.SetParent(fade.transform, false);
        fade.Init();
        // Init starts every widget under the fade fully transparent.
        Assert.Equal(0f, widget.alpha);
        bool shown = false;
        fade.FadeIn(() => shown = true);
        Host.Frames(30);
        Assert.False(shown);
        // After 30 frames the fade is past halfway but not done. By 40 frames it has called back
        // at full alpha.
        Assert.InRange(widget.alpha, 0.5f, 0.99f);
        Host.Frames(10);
        Assert.True(shown);
        Assert.Equal(1f, widget.alpha);
        fade.FadeOut(null);
        Host.Frames(40);
        Assert.Equal(0f, widget.alpha);
    }

    [Fact]
    public void ButtonEffectMakesItsAnimationOnceAndPlaysTheSoundEachClick()
    {
        Fresh();
        var button = Build.Add<UIButton>("Btn", null);
        button.gameObject.AddComponent<ButtonEffect>();
        Host.Step(F);
        UICamera.Click(button.gameObject);
        UICamera.Click(button.gameObject);
        var animation = button.GetComponentsInChildren<Animation>().Single();
        // Two clicks leave a single Animation on the button, but each click plays the sound again.
        Assert.True(animation.IsPlaying("Button(Clone)"));
        Assert.Equal(new[] { "button", "button" }, Played);
    }

    [Theory]
    [InlineData(3, "Yes,No")]
    [InlineData(4, "Ok")]
    [InlineData(0, "")]
    public void MessageBoxShowsTheButtonsItsFlagsNameAndReportsTheClick(int flags, string shown)
    {
        Fresh();
        Scenes.Register();
        int count = PopupBoxBase.PopupCount;
        var results = new List<MessageBox.Result>();
        MessageBox box = MessageBox.Popup("Sure?", flags, r => results.Add(r));
        Host.Step(F);
        Assert.Equal(count + 1, PopupBoxBase.PopupCount);
        Assert.Equal("Sure?", Find(box, "Description").GetComponent<UILabel>().text);
        // Flags 3 show Yes and No, 4 shows Ok, and 0 shows no buttons. Only those buttons are
        // created.
        Assert.Equal(shown, string.Join(",", box.GetComponentsInChildren<UIButton>().Select(b => b.name)));
        GameObject eventMask = Find(box, "PopupMenu Event Mask");
        Assert.True(eventMask.activeSelf);
        Host.Frames(25);
        // The event mask blocks input for the 25 frames of the opening animation and goes up again
        // while the box closes.
        Assert.False(eventMask.activeSelf);
        if (flags != 0)
        {
            UICamera.Click(Find(box, shown.Split(',').Last()));
            // The last button clicked is No for flags 3 and Ok for flags 4, and the callback gets
            // exactly one result.
            Assert.Equal(flags == 3 ? MessageBox.Result.No : MessageBox.Result.OK, results.Single());
            Assert.True(eventMask.activeSelf);
            Host.Frames(25);
            Assert.False(box.gameObject.activeSelf);
        }
        Assert.Equal(new[] { "popup" }.Concat(flags == 0 ? new string[0] : new[] { "close" }), Played);
        UnityEngine.Object.Destroy(box.gameObject);
        Host.Step(F);
        // Destroying the box brings PopupCount back to its earlier value.
        Assert.Equal(count, PopupBoxBase.PopupCount);
    }

    [Fact]
    public void PopupBoxShowsAndHidesInEachMode()
    {
        Fresh();
        foreach (PopupBoxBase.PopupMode mode in Enum.GetValues(typeof(PopupBoxBase.PopupMode)))
        {
            var go = new GameObject("Box");
            var content = Child<UIWidget>(go, "content");
            var mask = Child<UISprite>(go, "mask");
            content.transform.localPosition = new Vector3(0, 50);
            var box = go.AddComponent<PopupBoxBase>();
            var log = new List<string>();
            box.Show(() => log.Add("shown"), mode);
            Host.Frames(62);
            // In every mode the box settles within 62 frames at its rest pose: scale one, position
            // (0, 50), no rotation, content alpha 1 and mask alpha 0.45.
            Assert.Equal(new[] { "shown" }, log);
            Near(Vector3.one, content.transform.localScale);
            Near(new Vector3(0, 50), content.transform.localPosition);
            Near(Vector3.right, content.transform.localRotation * Vector3.right);
            Assert.Equal(1f, content.alpha, 3);
            Assert.Equal(0.45f, mask.alpha, 3);
            // With destroy set to true, the hide callback runs with the content back at its rest
            // position, and the object is gone after 40 frames.
            box.Hide(() => { log.Add("hidden"); Near(new Vector3(0, 50), content.transform.localPosition); }, true);
            Host.Frames(40);
            Assert.Equal(new[] { "shown", "hidden" }, log);
            Assert.Equal(0f, mask.alpha, 3);
            Assert.True(go == null);
        }
    }

    static LBPopupMenu Menu(UIAnchor.Side side)
    {
        // The root is built inactive, so the menu's fields are all set before SetActive(true) lets
        // it build its buttons.
        var root = Build.Obj("Menu", GameObject.Find("UI Root").transform, false);
        var menu = root.AddComponent<LBPopupMenu>();
        menu.GetComponent<UIAnchor>().side = side;
        menu.ButtonAtlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        // Only the open sprite is in the atlas, and its 75 px size sets the button spacing.
        menu.ButtonAtlas.spriteList.Add(new UISpriteData { name = "but_menu_open", width = 75, height = 75 });
        menu.ButtonMain = "but_menu_open";
        menu.ButtonMainOpened = "but_menu_close";
        menu.ButtonHorizontal = new List<string> { "but_take_photo", "but_home", "but_store" };
        menu.ButtonVertical = new List<string> { "but_info", "but_mgame", "but_gamecenter", "but_mic_o" };
        menu.ButtonHorizontalOutSide = new List<string> { "but_music" };
        menu.ButtonVerticalOutSide = new List<string> { "but_rate" };
        menu.ButtonMusic = "but_music";
        menu.ButtonMusicMute = "but_music_mute";
        menu.ClickAudioClip = new AudioClip { name = "click" };
        menu.ClickAnimation = new AnimationClip();
        root.SetActive(true);
        return menu;
    }

    [Fact]
    public void MenuRowsOpenAlongEachCornerAndNotFromOtherSides()
    {
        // 75 px buttons: the main one sits 38 px into its corner, the rows step 75 + 10 px.
        foreach (var (side, x, y) in new[] { (UIAnchor.Side.BottomLeft, 1, 1), (UIAnchor.Side.TopLeft, 1, -1),
            (UIAnchor.Side.TopRight, -1, -1), (UIAnchor.Side.BottomRight, -1, 1), (UIAnchor.Side.Left, 0, 0) })
        {
            Fresh();
            var menu = Menu(side);
            int opened = 0;
            menu.OnOpenMenu += () => opened++;
            // The x and y signs point away from each corner. A Left anchor has no corner, so the
            // menu stays at (38, 38) and never opens.
            var origin = x == 0 ? new Vector3(38, 38) : new Vector3(38 * x, 38 * y);
            Func<string, Vector3> at = name => Find(menu, name).transform.localPosition;
            Near(origin, at("but_menu_open"));
            // Closed, each outside button sits one step, 85 px, beyond the main button.
            Near(origin + new Vector3(85 * x, 0), at("but_music"));
            menu.OpenMenu(false);
            Host.Frames(15);
            Assert.True(menu.IsOpened);
            Assert.Equal(x == 0 ? 0 : 1, opened);
            Assert.Equal(x != 0, Find(menu, "but_home").activeSelf);
            // Open, a row button sits by its place in the list: but_home is 2 steps out and
            // but_gamecenter 3. The outside buttons go past the rows, to 4 and 5 steps.
            Near(origin + new Vector3(2 * 85 * x, 0), at("but_home"));
            Near(origin + new Vector3(0, 3 * 85 * y), at("but_gamecenter"));
            Near(origin + new Vector3(4 * 85 * x, 0), at("but_music"));
            Near(origin + new Vector3(0, 5 * 85 * y), at("but_rate"));
            menu.CloseMenu(false);
            Host.Frames(15);
            Assert.False(Find(menu, "but_home").activeSelf);
            Near(origin, at("but_home"));
            // Closing folds the row buttons back onto the main button and hides them.
            Near(origin + new Vector3(0, 85 * y), at("but_rate"));
        }
    }

    [Fact]
    public void MenuClickPlaysTogglesForwardsAndTheMusicButtonFlipsMute()
    {
        Fresh();
        var target = new GameObject("Target").AddComponent<Receiver>();
        var menu = Menu(UIAnchor.Side.BottomLeft);
        menu.ClickTarget = target.gameObject;
        menu.ClickTargetMethod = "On";
        int closed = 0;
        menu.OnCloseMenu += () => closed++;
        GameObject main = Find(menu, "but_menu_open"), music = Find(menu, "but_music");
        UICamera.Click(main);
        Assert.True(menu.IsOpened);
        // A click on the main button opens the menu and sends the menu itself to the target's On.
        // It also plays the click sound and the ClickAni animation.
        Assert.Same(menu, target.Got.Single());
        Assert.Equal(new[] { "click" }, Played);
        Assert.True(main.GetComponent<Animation>().IsPlaying("ClickAni"));
        // While open, the button tweens its close sprite and hides the open sprite.
        Assert.Same(Find(main.transform, "but_menu_close"), main.GetComponent<UIButton>().tweenTarget);
        Assert.False(main.transform.Find("but_menu_open").gameObject.activeSelf);
        UICamera.Click(music);
        // The music button flips WJSound2D.Mute, swaps its sprites and is forwarded to the target
        // too.
        Assert.True(WJSound2D.Mute);
        Assert.Equal(2, target.Got.Count);
        Assert.False(music.transform.Find("but_music").gameObject.activeSelf);
        Assert.True(music.transform.Find("but_music_mute").gameObject.activeSelf);
        WJSound2D.Mute = false;
        // Clearing Mute from outside the menu swaps the sprites back, so the button follows the
        // mute flag itself.
        Assert.True(music.transform.Find("but_music").gameObject.activeSelf);
        UICamera.Click(main);
        Assert.Equal(1, closed);
        Assert.True(main.transform.Find("but_menu_open").gameObject.activeSelf);
    }

    [Fact]
    public void MenuRemovesAButtonOfEachRowAndMovesWithItsOffset()
    {
        Fresh();
        Screen.dpi = 320;
        var menu = Menu(UIAnchor.Side.TopRight);
        menu.OpenMenu(false);
        // Removing buttons while the menu is open closes it, and takes the names out of both the
        // lists and the scene.
        foreach (var name in new[] { "but_home", "but_info", "but_music", "but_rate" }) menu.RemoveButton(name);
        Host.Step(F);
        Assert.False(menu.IsOpened);
        Assert.Equal(new[] { "but_take_photo", "but_store" }, menu.ButtonHorizontal);
        Assert.Equal(new[] { "but_mgame", "but_gamecenter", "but_mic_o" }, menu.ButtonVertical);
        Assert.Empty(menu.ButtonHorizontalOutSide.Concat(menu.ButtonVerticalOutSide));
        Assert.All(new[] { "but_home", "but_info", "but_music", "but_rate" }, n => Assert.Null(Find(menu, n)));
        menu.SetDpOffset(new Vector2(10, -5));
        // At 320 dpi one dp is two pixels, so a dp offset of (10, -5) becomes (20, -10).
        Assert.Equal(new Vector2(20, -10), menu.GetPixelOffset());
        Host.Step(F);
        // The top-right anchor puts the menu at (360, 640), and the pixel offset is added to that.
        Near(new Vector3(380, 630), menu.transform.localPosition);
        menu.SetPixelOffset(Vector2.zero);
        Host.Step(F);
        Near(new Vector3(360, 640), menu.transform.localPosition);
    }

    static PopupMenu PopupMenuOn(Action setUp = null)
    {
        Fresh();
        Scenes.Register();
        new GameObject("Store").AddComponent<Purchaser>();
        // More games are on by default. A test's setUp runs after this line and before the menu is
        // built, so it can change that answer.
        AndroidJavaClass.Answers[MoreGames] = true;
        if (setUp != null) setUp();
        var menu = Menu(UIAnchor.Side.BottomLeft);
        // The menu sends its clicks to its own OnPopupMenuClick.
        menu.ClickTarget = menu.gameObject;
        menu.ClickTargetMethod = "OnPopupMenuClick";
        var popup = menu.gameObject.AddComponent<PopupMenu>();
        Host.Step(F);
        return popup;
    }

    [Fact]
    public void PopupMenuMaskFadesInOnOpenAndATouchOnItClosesTheMenu()
    {
        var popup = PopupMenuOn();
        int opens = 0, closes = 0;
        popup.OnMenuOpen += () => opens++;
        popup.OnMenuClose += () => closes++;
        GameObject mask = popup.transform.Find("Mask").gameObject;
        var sprite = mask.GetComponent<UISprite>();
        Assert.False(mask.activeSelf);
        // The mask stays hidden until the menu opens, and its depth of 450 keeps it above other
        // widgets.
        Assert.Equal(450, sprite.depth);
        UICamera.Click(Find(popup, "but_menu_open"));
        Assert.True(mask.activeSelf);
        Host.Frames(20);
        Assert.Equal(0.3f, sprite.alpha, 3);
        UICamera.Press(mask, Vector2.zero);
        Assert.False(LBPopupMenu.Current.IsOpened);
        // A press on the mask closes the menu and clears the pressed object, so the touch goes no
        // further.
        Assert.Null(UICamera.GetTouch(0).pressed);
        UICamera.Release();
        Host.Frames(10);
        Assert.True(mask.activeSelf);
        Host.Frames(10);
        // The mask fades out over 20 frames and only then hides, which is why it is still shown
        // after 10.
        Assert.False(mask.activeSelf);
        Assert.Equal(0f, sprite.alpha, 3);
        Assert.Equal((1, 1), (opens, closes));
    }

    [Fact]
    public void PopupMenuButtonsDoTheirActions()
    {
        var popup = PopupMenuOn();
        var log = new List<string>();
        popup.OnClickTakePhoto += () => log.Add("photo");
        popup.OnClickGoHome += () => log.Add("home");
        LBPopupMenu menu = LBPopupMenu.Current;
        foreach (var name in new[] { "but_take_photo", "but_home", "but_store", "but_menu_open", "but_mic_o", "but_mgame", "but_info", "but_gamecenter" })
        {
            menu.OpenMenu(false);
            Host.Frames(15);
            UICamera.Click(Find(menu, name));
            log.Add(menu.IsOpened ? "open" : "closed");
        }
        // Each button leaves the menu open or closed after its click: photo and info close it,
        // home and more games leave it open, and the main button toggles.
        Assert.Equal("photo closed home open closed closed open open closed open", string.Join(" ", log));
        Assert.Equal(5, Played.Count(p => p == "button"));
        // Store, more games and leaderboard each reach their service, and the logs show the calls.
        Assert.True(Logged("[Billing] purchase removeads: unpaid"));
        Assert.True(Logged("[Java] wj.utils.UBridge.showMoreGameDialog(market://search?q=lorvaria&c=apps)"));
        Assert.True(Logged("[Java] wj.utils.UBridge.showLeaderBoard()"));
        Host.Step(F);
        GameObject info = GameObject.Find("MessageBox(Clone)");
        // The info button opens a message box with only an Ok button, which closes it after its
        // 25-frame animation.
        Assert.Equal("Version 1.0.0", Find(info.transform, "Description").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "Ok" }, info.GetComponentsInChildren<UIButton>().Select(b => b.name));
        UICamera.Click(Find(info.transform, "Ok"));
        Host.Frames(25);
        Assert.False(info.activeSelf);
    }

    [Fact]
    public void PopupMenuDropsTheStoreOncePurchasedAndMoreGamesWhenOff()
    {
        // The saved purchase and the more-games answer are set before the menu is built, so
        // neither button is ever created.
        var popup = PopupMenuOn(() => { PlayerPrefs.SetInt("RemoveAds", 1); AndroidJavaClass.Answers[MoreGames] = false; });
        Host.Step(F);
        Assert.Null(Find(popup, "but_store"));
        Assert.Null(Find(popup, "but_mgame"));

        popup = PopupMenuOn();
        int purchased = 0;
        popup.OnPurchased += () => purchased++;
        Billing.AnswerPaid("removeads");
        LBPopupMenu.Current.OpenMenu(false);
        UICamera.Click(Find(popup, "but_store"));
        Host.Step(F);
        // A paid purchase raises OnPurchased once and removes the store button, but leaves more
        // games in place.
        Assert.Equal(1, purchased);
        Assert.Null(Find(popup, "but_store"));
        Assert.NotNull(Find(popup, "but_mgame"));
    }

    [Fact]
    public void SnapshotFitsThePictureAndForwardsButtonNames()
    {
        Fresh();
        var target = new GameObject("Target").AddComponent<Receiver>();
        var root = Build.Root("Snapshot");
        var mask = Child<UISprite>(root, "MaskTexture");
        var bg = Build.Obj("SnapshotBg", root.transform);
        var texture = Child<UITexture>(bg, "SnapshotTexture");
        texture.width = 200;
        texture.height = 150;
        texture.transform.localScale = new Vector3(2, 2, 1);
        GameObject save = Child<UIButton>(bg, "ButtonSave").gameObject, close = Child<UIButton>(bg, "ButtonClose").gameObject;
        var snapshot = root.AddComponent<LBSnapshot>();
        snapshot.ButtonClickTarget = target.gameObject;
        snapshot.ButtonClickTargetMethod = "On";
        Build.Wake(root);
        Assert.False(bg.activeSelf);
        snapshot.ShowSnapshot(new Texture2D(160, 90));
        Assert.True(bg.activeSelf && mask.gameObject.activeSelf);
        Assert.Equal(0.3f, mask.alpha);
        // A 200 × 150 texture at scale 2 becomes 400 × 300 at scale 1, which keeps its size on
        // screen.
        Assert.Equal((400, 300), (texture.width, texture.height));
        Near(Vector3.one, texture.transform.localScale);
        // A 160 × 90 picture is 16/9 against the frame's 4/3, so the background stretches by 4/3
        // in x. The buttons shrink by the inverse, 0.75, to keep their shape.
        Assert.Equal(4f / 3f, bg.transform.localScale.x, 3);
        Assert.Equal(0.75f, save.transform.localScale.x, 3);
        UICamera.Click(save);
        // Save only forwards its name. Close also hides the background and lowers the mask to
        // alpha 0.01.
        Assert.True(bg.activeSelf);
        UICamera.Click(close);
        Assert.False(bg.activeSelf || mask.gameObject.activeSelf);
        Assert.Equal(0.01f, mask.alpha);
        Assert.Equal(new object[] { "ButtonSave", "ButtonClose" }, target.Got);
    }

    /// <summary>A 500 x 400 grid of four items in a 300 x 200 container, seen by a camera that
    /// maps one screen pixel to one unit on the scroll view's plane.</summary>
    static LBScrollview ScrollView(out Transform grid)
    {
        Fresh();
        var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // With the default 60-degree view, a distance of 640 / tan(30°) makes the 640 px half
        // screen span 640 units.
        camera.transform.position = new Vector3(0, 0, -(float)(640 / Math.Tan(Math.PI / 6)));
        var root = Build.Root("Scroll");
        grid = Build.Obj("lsv__Grid", root.transform).transform;
        // The items sit at ±250 and ±200, so the grid is 200 units wider and taller than the
        // container.
        foreach (var p in new[] { new Vector2(-250, 200), new Vector2(250, 200), new Vector2(-250, -200), new Vector2(250, -200) })
            Child<LBScrollviewDragItem>(grid.gameObject, "Item").transform.localPosition = p;
        var scroll = root.AddComponent<LBScrollview>();
        // The container is 300 × 200, so each edge can travel 100 units.
        scroll.ContainerSize = new Vector2(300, 200);
        Build.Wake(root);
        Host.Step(F);
        return scroll;
    }

    static readonly Vector2 Centre = new Vector2(360, 640);

    [Fact]
    public void ScrollViewFollowsTheDragUntilFocusIsRemovedAndMovesToItsEnds()
    {
        var scroll = ScrollView(out Transform grid);
        Vector2 moved = Vector2.zero;
        scroll.OnScrolling += (sender, delta) => moved += delta;
        UICamera.Press(grid.GetChild(0).gameObject, Centre);
        UICamera.Drag(Centre + new Vector2(-50, 0));
        Host.Frames(60);
        // While the item holds focus, a 50 px drag moves the grid 50 units.
        Near(new Vector3(-50, 0), grid.localPosition);
        scroll.RemoveEventFocus();
        UICamera.Drag(Centre + new Vector2(-150, 30));
        UICamera.Release();
        Host.Frames(60);
        // After RemoveEventFocus the rest of the drag is ignored, and the grid stays where it was.
        Near(new Vector3(-50, 0), grid.localPosition);
        scroll.MoveToBottom();
        Host.Frames(300);
        // MoveToBottom lines up the right edges: 250 - 100 = 150, half the container. MoveToTop
        // lines up the left edges at +100.
        Near(new Vector3(-100, 0), grid.localPosition);
        scroll.MoveToTop();
        Host.Frames(300);
        Near(new Vector3(100, 0), grid.localPosition);
        // The OnScrolling deltas add up to the grid's movement from its start at zero.
        Near(grid.localPosition, moved);

        // Emptied, the grid has no size: its centre goes to the container's left edge.
        foreach (Transform item in grid) UnityEngine.Object.Destroy(item.gameObject);
        Host.Step(F);
        scroll.Refresh();
        scroll.MoveToTop();
        Host.Frames(300);
        Near(new Vector3(-150, 0), grid.localPosition);
    }

    [Fact]
    public void ScrollViewReleaseKeepsTheGridEdgesOnEachSideOfTheContainer()
    {
        var scroll = ScrollView(out Transform grid);
        // Each drag overshoots far beyond the limits. On release the grid settles 100 in on both
        // axes, because (500 - 300) / 2 and (400 - 200) / 2 both equal 100.
        foreach (var (drag, rest) in new[] { (new Vector2(400, 400), new Vector3(100, 100)), (new Vector2(-1200, -1200), new Vector3(-100, -100)) })
        {
            UICamera.Press(grid.GetChild(0).gameObject, Centre);
            UICamera.Drag(Centre + drag);
            UICamera.Release();
            Host.Frames(300);
            // Dragged right and up, the left and bottom edges stop at the container's; then the others.
            Near(rest, grid.localPosition);
        }
    }

    static ScrollViewSwapper Swapper(List<Receiver> views)
    {
        Fresh();
        var root = Build.Root("Scroll");
        root.AddComponent<UIScrollView>();
        // The clip region is 300 wide and the cells are 100, so items 0 to 3 get views at first
        // and later items get none.
        root.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 300, 128);
        var swapper = Child<ScrollViewSwapper>(root, "Swapper");
        swapper.CellWidth = 100;
        swapper.CellHeight = 128;
        // Views are made on demand. Each is recorded so the test can follow which item it shows.
        swapper.OnCreateSubItem = () =>
        {
            var view = new GameObject("View");
            view.AddComponent<UIWidget>();
            views.Add(view.AddComponent<Receiver>());
            return view;
        };
        Build.Wake(root);
        for (int i = 0; i < 10; i++) swapper.Add("item" + i);
        Host.Step(F);
        return swapper;
    }

    static void DragSwapper(ScrollViewSwapper swapper, float dx)
    {
        // The drag goes through the swapper's bound widget and is followed by one step, so the
        // views are swapped before the checks.
        UICamera.Press(Find(swapper, "_BoundWidget"), Vector2.zero);
        UICamera.Drag(new Vector2(dx, 0));
        UICamera.Release();
        Host.Step(F);
    }

    [Fact]
    public void SwapperGivesViewsNearThePanelAndReusesTheNearestFreeOneAsItScrolls()
    {
        var views = new List<Receiver>();
        var swapper = Swapper(views);
        Assert.Equal(new object[] { "item0", "item1", "item2", "item3" }, views.Select(v => v.Data));
        // Every new view got its data and one OnDataEnter with a count of 1.
        Assert.All(views, v => Assert.Equal(new object[] { 1 }, v.Got));
        DragSwapper(swapper, -250);
        // Items 0 and 1 left the panel; item 4 takes the nearer freed view (item 1's), item 5 the other.
        Assert.Equal(new object[] { "item5", "item4", "item2", "item3" }, views.Select(v => v.Data));
        DragSwapper(swapper, 250);
        Assert.Equal(new object[] { "item1", "item0", "item2", "item3" }, views.Select(v => v.Data));
        // Scrolled back, the second view shows item0 again, reports 2 from OnDataEnter and returns
        // to item0's cell at the origin.
        Assert.Equal(2, views[1].Got.Last());
        Near(new Vector3(0, 0), views[1].transform.localPosition);
    }

    [Fact]
    public void SwapperRemovalFadesOutMovesTheRestWithInputMaskedThenClears()
    {
        var views = new List<Receiver>();
        var swapper = Swapper(views);
        swapper.Remove(swapper.GetDataList<string>()[1]);
        GameObject eventMask = GameObject.Find("ScrollView-Swapper-Event-Mask");
        // While the removal runs, the event mask panel sits at depth 999, above the scroll view,
        // to block input.
        Assert.Equal(999, eventMask.GetComponent<UIPanel>().depth);
        Host.Frames(12);
        // The removed item's view fades out and is destroyed within 12 frames, but the mask stays
        // up while the rest move.
        Assert.True(views[1] == null);
        Assert.True(eventMask.activeSelf);
        Host.Frames(40);
        Assert.False(eventMask.activeSelf);
        Near(new Vector3(100, 0), views[2].transform.localPosition);
        // The later views shift one cell left, and a new view for item4 fills the gap at full
        // alpha.
        Near(new Vector3(200, 0), views[3].transform.localPosition);
        Assert.Equal("item4", views[4].Data);
        Assert.Equal(1f, views[4].GetComponent<UIWidget>().alpha);
        Assert.Equal(9, swapper.GetDataList<string>().Count);
        Assert.Equal(new[] { "item3" }, swapper.Query<string>(s => s.EndsWith("3")));
        swapper.ClearData();
        Host.Step(F);
        Assert.Empty(swapper.GetDataList<string>());
        Assert.Null(Find(swapper, "_BoundWidget"));
        // ClearData empties the list and removes the bound widget, but keeps the four views for
        // reuse.
        Assert.Equal(4, views.Count(v => v != null));
        // The freed views are parked away from the panel.
        Assert.All(views.Where(v => v != null), v => Near(new Vector3(0, 99999), v.transform.localPosition));
        swapper.ClearAll();
        Host.Step(F);
        // ClearAll destroys the parked views too.
        Assert.All(views, v => Assert.True(v == null));
    }
}
