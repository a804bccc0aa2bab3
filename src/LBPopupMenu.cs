/*
 * Builds an NGUI popup menu in a screen corner. A main button fans a hidden row and a hidden
 * column of buttons out from under it with DOTween. Two outside groups stay visible beyond those
 * rows and slide further out while the menu is open. Awake runs InitPopupMenu, which creates the
 * main button first because every other button is placed from its origin position and sprite size.
 * Clicks on any button reach OnButtonClick, which toggles the menu, flips the global mute or
 * forwards the click to ClickTarget through SendMessage, and ToggleMenu flips m_opened before any
 * layout so the outside positions read the new state.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(UIAnchor))]
public class LBPopupMenu : MonoBehaviour
{

    /// <summary>
    /// Set by the last menu to run Awake; OnDestroy clears it only while it still points at this
    /// instance, so destroying an older menu does not null a newer one.
    /// </summary>
    public static LBPopupMenu Current;

    public UIAtlas ButtonAtlas;

    /// <summary>
    /// Sprite names double as identifiers: each is passed to AddButton as the sprite, then looked
    /// up with Transform.Find or compared against UIButton.current.name.
    /// </summary>
    public string ButtonMain;
    public string ButtonMainOpened;
    /// <summary>
    /// Fan-out buttons, hidden on the main button's spot while closed; horizontal ones spread along
    /// x and vertical ones along y.
    /// </summary>
    public List<string> ButtonHorizontal;
    public List<string> ButtonVertical;
    /// <summary>
    /// Buttons that stay visible outside the fan, each group parented under its own container
    /// child.
    /// </summary>
    public List<string> ButtonHorizontalOutSide;
    public List<string> ButtonVerticalOutSide;

    /// <summary>
    /// When ButtonMusic names an entry in any list and ButtonMusicMute is set, that button gets a
    /// second sprite, and WJSound2D.Mute decides which of the two is shown.
    /// </summary>
    public string ButtonMusic;
    public string ButtonMusicMute;

    public AudioClip ClickAudioClip;               //点击按钮的音效

    /// <summary>
    /// Receives SendMessage(ClickTargetMethod, this menu) for clicks on non-main buttons and for
    /// toggles with clickCallback true; a missing receiver is ignored.
    /// </summary>
    public GameObject ClickTarget;
    public string ClickTargetMethod;
    /// <summary>
    /// When set, every created button gets an Animation holding this clip under the name ClickAni.
    /// </summary>
    public AnimationClip ClickAnimation;

    /// <summary>
    /// Duration in seconds of every open, close and reposition tween.
    /// </summary>
    public float ANIMATION_TIME = 0.2f;
    /// <summary>
    /// Local position of the main button; the zero vector means compute one from the anchor corner
    /// and sprite size.
    /// </summary>
    public Vector2 ButtonPosition = Vector2.zero;
    /// <summary>
    /// Depth of the main button; other buttons count down from it so they render beneath it.
    /// </summary>
    public int ButtonDepth = 500;
    /// <summary>
    /// Gap added to the main sprite size to get the step between fanned buttons.
    /// </summary>
    public int ButtonSpace = 10;

    private bool m_opened = false;
    private GameObject m_buttonMain;
    private UIButton m_buttonMainUIButton;
    /// <summary>
    /// Used as the step for every other button, so all buttons are laid out as if they had the main
    /// sprite's size.
    /// </summary>
    private Vector2 m_buttonSize;
    /// <summary>
    /// Resting place of the main button; closed fan buttons tween back here.
    /// </summary>
    private Vector2 m_originPosition;
    private GameObject m_buttonMainSprite;
    private GameObject m_buttonMainOpenedSprite;
    private GameObject m_buttonMusicSprite;
    private GameObject m_buttonMusicMuteSprite;
    private GameObject m_verticalOutSideGo;
    private GameObject m_horizontalOutSideGo;

    /// <delegate cref="LBPopupMenu.OpenMenu" />
    public delegate void EventOpenMenu();
    /// <event cref="LBPopupMenu.OpenMenu" />
    public event EventOpenMenu OnOpenMenu;
    /// <delegate cref="LBPopupMenu.CloseMenu" />
    public delegate void EventCloseMenu();
    /// <event cref="LBPopupMenu.CloseMenu" />
    public event EventCloseMenu OnCloseMenu;

    void Awake() {
        InitPopupMenu();
        Current = this;

        // Lets RefreshMusicButton run whenever WJSound2D raises this callback.
        WJSound2D.OnMuteCallback += OnMuteCallback;
    }

    void OnDestroy() {
        if (Current == this)
        {
            Current = null;
        }

        // Unsubscribing stops the static event from holding and calling into a destroyed menu.
        WJSound2D.OnMuteCallback -= OnMuteCallback;
    }

    private GameObject AddButton(string spriteName, int depth, GameObject parent = null) {
        parent = (parent == null) ? this.gameObject : parent;
        GameObject buttonObj = WJNGUITools.AddButton(parent, ButtonAtlas, spriteName, depth, this, "OnButtonClick");
        if (ClickAnimation) {
            Animation ani = buttonObj.AddComponent<Animation>();
            ani.AddClip(ClickAnimation, "ClickAni");
            // Off so the clip plays only from OnButtonClick, not when the button is created.
            ani.playAutomatically = false;
        }
        return buttonObj;
    }

    private void CreateMainButton() {
        //创建主菜单
        m_buttonMain = AddButton(ButtonMain, ButtonDepth);
        m_buttonMainUIButton = m_buttonMain.GetComponent<UIButton>();
        // The main sprite is the child named after ButtonMain; ToggleMenu hides it while the
        // opened sprite is shown.
        m_buttonMainSprite = m_buttonMain.transform.Find(ButtonMain).gameObject;

        //设置主菜单的位置
        UISprite mainSprite = m_buttonMainSprite.GetComponent<UISprite>();
        m_buttonSize = new Vector2(mainSprite.width, mainSprite.height);
        // Auto-placement puts the button's centre half its size plus one unit in from the anchor
        // corner. Example: an 81 by 60 sprite gives 41 and 31 after the integer halving; TopRight
        // flips both to (-41, -31), while BottomLeft and any other side keep both positive.
        if (ButtonPosition.x == 0f && ButtonPosition.y == 0f)
        {
            float mx = mainSprite.width / 2 + 1;
            float my = mainSprite.height / 2 + 1;

            UIAnchor anchor = this.GetComponent<UIAnchor>();
            switch(anchor.side) {
                case UIAnchor.Side.TopLeft:
                    my = -my;
                    break;
                case UIAnchor.Side.TopRight:
                    mx = -mx;
                    my = -my;
                    break;
                case UIAnchor.Side.BottomRight:
                    mx = -mx;
                    break;
            }
            m_originPosition = new Vector2(mx, my);
        }
        else
        {
            m_originPosition = ButtonPosition;
        }
        m_buttonMain.transform.localPosition = m_originPosition;

        // The opened sprite is a hidden child of the main button at the same depth.
        if (!string.IsNullOrEmpty(ButtonMainOpened)) {
            UISprite sprite = WJNGUITools.AddSprite(m_buttonMain, ButtonAtlas, ButtonMainOpened, ButtonDepth);
            m_buttonMainOpenedSprite = sprite.gameObject;
            m_buttonMainOpenedSprite.SetActive(false);
        }
    }

    private void CreateHorizontalOutSideButtons(ref List<string> spriteNames) {
        m_horizontalOutSideGo = NGUITools.AddChild(this.gameObject);
        m_horizontalOutSideGo.name = "HorizontalOutSide";

        // Outside buttons are created visible and snapped to their closed layout without a tween.
        CreateOtherButtons(ref spriteNames, true, m_horizontalOutSideGo);
        ResetHorizontalOutSideButtonsPosition(true);
    }

    protected void CreateVerticalOutSideButtons(ref List<string> spriteNames) {
        m_verticalOutSideGo = NGUITools.AddChild(this.gameObject);
        m_verticalOutSideGo.name = "VerticalOutSide";

        CreateOtherButtons(ref spriteNames, true, m_verticalOutSideGo);
        ResetVerticalOutSideButtonsPosition(true);
    }

    /// <summary>
    /// Depth starts one below ButtonDepth and drops per button, so with ButtonDepth 500 the first
    /// three get 499, 498 and 497. Buttons start stacked on the main button and stay hidden unless
    /// isshowd is true.
    /// </summary>
    private void CreateOtherButtons(ref List<string> spriteNames, bool isshowd = false, GameObject parent = null) {
        int depth = ButtonDepth;
        foreach (string spriteName in spriteNames)
        {
            depth--;
            GameObject buttonObj = AddButton(spriteName, depth, parent);
            buttonObj.transform.localPosition = m_originPosition;
            if (spriteName == ButtonMusic && !string.IsNullOrEmpty(ButtonMusicMute))
            {
                m_buttonMusicSprite = buttonObj.transform.Find(ButtonMusic).gameObject;
                m_buttonMusicMuteSprite = WJNGUITools.AddSprite(buttonObj, ButtonAtlas, ButtonMusicMute, depth).gameObject;
                // Called at once so the music button matches the current mute state from creation.
                RefreshMusicButton();
            }
            buttonObj.SetActive(isshowd);
        }
    }

    private void OnButtonClick()
    {
        if(ClickAudioClip)
        {
            WJSound2D.PlayEffect(ClickAudioClip, false);
        }

        if(ClickAnimation) {
            Animation ani = UIButton.current.gameObject.GetComponent<Animation>();
            if(ani) {
                ani.Play("ClickAni");
            }
        }

        // The pressed button is identified through UIButton.current, so this relies on NGUI having
        // set it for the click.
        string shortName = UIButton.current.name;
        if(shortName == ButtonMain) {
            // The main button returns early because ToggleMenu itself sends the ClickTarget
            // message, which avoids sending it twice.
            ToggleMenu();
            return;
        } else if (shortName == ButtonMusic) {
            // The music button flips the mute and still falls through to notify ClickTarget.
            WJSound2D.Mute = !WJSound2D.Mute;
        }

        if(ClickTarget != null && !string.IsNullOrEmpty(ClickTargetMethod)) {
            ClickTarget.SendMessage(ClickTargetMethod, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Places button i at the origin plus (i+1) steps of mp, so the first sits one step from the
    /// main button. Example: an 80-wide sprite with ButtonSpace 10 at BottomLeft gives mp (90, 0)
    /// and x offsets 90, 180, 270. Find with a plain name searches only direct children of the
    /// menu.
    /// </summary>
    private void _OpenMenu(ref List<string> buttonNames, Vector2 mp)
    {
        Transform menuTransform = this.gameObject.transform;
        Vector3 newPosition = m_originPosition;
        for (int i = 0; i < buttonNames.Count; i++)
        {
            newPosition.x += mp.x;
            newPosition.y += mp.y;
            
            GameObject childObject = menuTransform.Find(buttonNames[i]).gameObject;
            childObject.SetActive(true);
            // DOKill stops a running close tween so its OnComplete cannot hide the button after it
            // has reopened.
            childObject.transform.DOKill();
            childObject.transform.DOLocalMove(newPosition, ANIMATION_TIME).SetEase(Ease.OutBack);
        }
    }

    private void _CloseMenu(ref List<string> buttonNames)
    {
        Transform menuTransform = this.gameObject.transform;
        Vector3 newPosition = m_originPosition;
        for (int i = 0; i < buttonNames.Count; i++)
        {
            GameObject childObject = menuTransform.Find(buttonNames[i]).gameObject;
            childObject.transform.DOKill();
            Tween tween = childObject.transform.DOLocalMove(newPosition, ANIMATION_TIME);
            tween.SetEase(Ease.Linear);
            // The button is hidden and its scale reset only once it reaches the origin;
            // childObject is declared inside the loop, so each callback acts on its own button.
            tween.OnComplete(new TweenCallback(()
                =>
                {
                    childObject.SetActive(false);
                    childObject.transform.localScale = Vector3.one;
                }));
        }
    }

    private void _OpenMenu(bool clickCallback)
    {
        float mx = m_buttonSize.x + ButtonSpace;
        float my = m_buttonSize.y + ButtonSpace;
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        // Only the four corner sides are handled; for any other side nothing moves and OnOpenMenu
        // is not raised.
        switch(anchor.side) {
            case UIAnchor.Side.BottomLeft:
                break;
            case UIAnchor.Side.TopLeft:
                my = -my;
                break;
            case UIAnchor.Side.TopRight:
                mx = -mx;
                my = -my;
                break;
            case UIAnchor.Side.BottomRight:
                mx = -mx;
                break;
            default:
                return;
        }
        
        _OpenMenu(ref ButtonHorizontal, new Vector2(mx, 0));
        _OpenMenu(ref ButtonVertical, new Vector2(0, my));

        // Outside targets depend on m_opened, already true here, so the outside groups move to
        // clear the full row and column.
        ResetHorizontalOutSideButtonsPosition(false);
        ResetVerticalOutSideButtonsPosition(false);

        // Raised once all tweens have started, not when they finish.
        if (OnOpenMenu != null)
        {
            OnOpenMenu();
        }
    }

    private void _CloseMenu(bool clickCallback)
    {
        _CloseMenu(ref ButtonHorizontal);
        _CloseMenu(ref ButtonVertical);

        // With m_opened now false, the outside groups slide back next to the main button.
        ResetHorizontalOutSideButtonsPosition(false);
        ResetVerticalOutSideButtonsPosition(false);

        if (OnCloseMenu != null)
        {
            OnCloseMenu();
        }
    }

    private void RefreshMusicButton()
    {
        bool isMute = WJSound2D.Mute;
        // Does nothing unless the music button was built with its mute sprite.
        if (m_buttonMusicSprite != null && m_buttonMusicMuteSprite != null)
        {
            m_buttonMusicSprite.SetActive(!isMute);
            m_buttonMusicMuteSprite.SetActive(isMute);
        }
    }

    /// <summary>
    /// Outside buttons start one step past the main button, plus the whole horizontal row while
    /// open. Example: open, three horizontal buttons, width 80 and space 10 give index 0 a move of
    /// (3+1+0)*90 = 360, against 90 when closed. Left corners move right, right corners move left,
    /// and other sides stay at the origin.
    /// </summary>
    private Vector3 GetHorizontalOutSideButtonPosition(int index) {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        UIAnchor.Side side = anchor.side;
        Vector3 newPosition = m_originPosition;
        int numberFromHorizontal = (m_opened ? ButtonHorizontal.Count : 0);
        float dpMove = (numberFromHorizontal + 1 + index) * (m_buttonSize.x + ButtonSpace);
        switch (side) {
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.TopLeft:
                newPosition.x += dpMove;
                break;
            case UIAnchor.Side.TopRight:
            case UIAnchor.Side.BottomRight:
                newPosition.x -= dpMove;
                break;
        }
        return newPosition;
    }

    /// <summary>
    /// Mirrors the horizontal case along y, using ButtonVertical.Count and the sprite height;
    /// bottom corners move up and top corners move down.
    /// </summary>
    private Vector3 GetVerticalOutSideButtonPosition(int index) {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        UIAnchor.Side side = anchor.side;
        Vector3 newPosition = m_originPosition;
        int numberFromVertical = (m_opened ? ButtonVertical.Count : 0);
        float dpMove = (numberFromVertical + 1 + index) * (m_buttonSize.y + ButtonSpace);
        switch (side) {
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.BottomRight:
                newPosition.y += dpMove;
                break;
            case UIAnchor.Side.TopLeft:
            case UIAnchor.Side.TopRight:
                newPosition.y -= dpMove;
                break;
        }
        return newPosition;
    }

    /// <summary>
    /// Snaps without a tween when immediately is true, as at creation; otherwise the ease matches
    /// the fan, OutBack while opening and Linear while closing. Targets follow each child's index
    /// in the container.
    /// </summary>
    private void ResetHorizontalOutSideButtonsPosition(bool immediately = false) {
        Transform childTransform;
        for (int i = 0; i < m_horizontalOutSideGo.transform.childCount; i++) {
            childTransform = m_horizontalOutSideGo.transform.GetChild(i);
            childTransform.DOKill();

            if (immediately) {
                childTransform.localPosition = GetHorizontalOutSideButtonPosition(i);
            }
            else {
                childTransform.DOLocalMove(GetHorizontalOutSideButtonPosition(i), ANIMATION_TIME).SetEase(m_opened ? Ease.OutBack : Ease.Linear);
            }
        }
    }

    private void ResetVerticalOutSideButtonsPosition(bool immediately = false) {
        Transform childTransform;
        for (int i = 0; i < m_verticalOutSideGo.transform.childCount; i++) {
            childTransform = m_verticalOutSideGo.transform.GetChild(i);
            childTransform.DOKill();

            if(immediately) {
                childTransform.localPosition = GetVerticalOutSideButtonPosition(i);
            }
            else {
                childTransform.DOLocalMove(GetVerticalOutSideButtonPosition(i), ANIMATION_TIME).SetEase(m_opened ? Ease.OutBack : Ease.Linear);
            }
        }
    }

    private void OnMuteCallback(bool isMute)
    {
        RefreshMusicButton();
    }


    public void InitPopupMenu()
    {
        // Without an atlas or a main sprite name nothing is built, and the outside containers stay
        // unset.
        if (ButtonAtlas == null || string.IsNullOrEmpty(ButtonMain)) {
            return;
        }
        // The main button must come first because the other buttons use its origin and size.
        CreateMainButton();
        CreateOtherButtons(ref ButtonHorizontal);
        CreateOtherButtons(ref ButtonVertical);
        CreateVerticalOutSideButtons(ref ButtonVerticalOutSide);
        CreateHorizontalOutSideButtons(ref ButtonHorizontalOutSide);
    }

    /// <summary>
    /// 开关菜单
    /// </summary>
    public void ToggleMenu(bool clickCallback = true)
    {
        // While the toggle runs, UIButton.current points at the main button, so a ClickTarget
        // receiver sees it whether the toggle came from a click or from code; it is set to null at
        // the end.
        UIButton.current = m_buttonMainUIButton;
        // Flipped before any layout because the open, close and outside-position helpers all read
        // m_opened.
        m_opened = !m_opened;

        if(m_buttonMainOpenedSprite != null) {
            m_buttonMainSprite.gameObject.SetActive(!m_opened);
            m_buttonMainOpenedSprite.gameObject.SetActive(m_opened);
        }

        if(m_opened) {
            //点击效果使用OpenMenu子对象
            if(m_buttonMainOpenedSprite != null) {
                // Moving tweenTarget keeps NGUI's press and hover effects on whichever main sprite
                // is visible.
                m_buttonMainUIButton.tweenTarget = m_buttonMainOpenedSprite.gameObject;
            }

            _OpenMenu(clickCallback);
        }
        else {
            //点击效果使用主菜单对象 
            if(m_buttonMainOpenedSprite != null) {
                m_buttonMainUIButton.tweenTarget = m_buttonMainSprite.gameObject;
            }

            _CloseMenu(clickCallback);
        }

        if (clickCallback && ClickTarget != null && !string.IsNullOrEmpty(ClickTargetMethod))
        {
            ClickTarget.SendMessage(ClickTargetMethod, this, SendMessageOptions.DontRequireReceiver);
        }

        UIButton.current = null;
    }

    /// <summary>
    /// 获取当前菜单状态
    /// </summary>
    public bool IsOpened
    {
        get { return m_opened; }
    }

    /// <summary>
    /// 打开菜单
    /// </summary>
    /// <param name="clickCallback">是否调用ClickTargetMethod方法</param>
    public void OpenMenu(bool clickCallback = true)
    {
        // A no-op when already open, so events are not raised again.
        if (!m_opened)
        {
            ToggleMenu(clickCallback);
        }
    }

    /// <summary>
    /// 关闭菜单
    /// </summary>
    /// <param name="clickCallback">是否调用ClickTargetMethod方法</param>
    public void CloseMenu(bool clickCallback = true)
    {
        // A no-op when already closed, so events are not raised again.
        if (m_opened)
        {
            ToggleMenu(clickCallback);
        }
    }

    /// <summary>
    /// 移除一个按钮
    /// </summary>
    public void RemoveButton(string name)
    {
        // The name is dropped from the first fan list that contains it, so later open and close
        // passes skip it.
        int index = ButtonHorizontal.IndexOf(name);
        if (index != -1)
        {
            ButtonHorizontal.RemoveAt(index);
        }
        else if ((index = ButtonVertical.IndexOf(name)) != -1)
        {
            ButtonVertical.RemoveAt(index);
        }

        // A matching direct child is destroyed; outside buttons live under their containers, so
        // those lists are checked only when no direct child matches.
        Transform buttonTransform = this.transform.Find(name);
        if (buttonTransform != null)
        {
            GameObject.Destroy(buttonTransform.gameObject);
        }
        else if ((index = ButtonHorizontalOutSide.IndexOf(name)) != -1) {
            ButtonHorizontalOutSide.RemoveAt(index);

            buttonTransform = m_horizontalOutSideGo.transform.Find(name);
            if (buttonTransform != null) {
                GameObject.Destroy(buttonTransform.gameObject);
            }
        }
        else if ((index = ButtonVerticalOutSide.IndexOf(name)) != -1) {
            ButtonVerticalOutSide.RemoveAt(index);

            buttonTransform = m_verticalOutSideGo.transform.Find(name);
            if (buttonTransform != null) {
                GameObject.Destroy(buttonTransform.gameObject);
            }
        }
        // If the menu was open, closing it also sends the ClickTarget message, since CloseMenu
        // defaults clickCallback to true.
        CloseMenu();
    }


    /// <summary>
    /// 设置相对瞄点的dp偏移值
    /// </summary>
    /// <param name="newDpOffset">new dp offset</param>
    public void SetDpOffset(Vector2 newDpOffset)
    {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        // WJUtils.Dp2Pixel converts the offset before it is stored; SetPixelOffset stores a value
        // unchanged and GetPixelOffset reads it back in pixels.
        anchor.pixelOffset = WJUtils.Dp2Pixel(newDpOffset);
    }

    public void SetPixelOffset(Vector2 newPixelOffset)
    {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        anchor.pixelOffset = newPixelOffset;
    }

    public Vector2 GetPixelOffset()
    {
        UIAnchor anchor = this.GetComponent<UIAnchor>();
        return anchor.pixelOffset;
    }

}
