/*
 * Connects the shared LBPopupMenu.Current to game events: it hides the store and more-game buttons
 * when they don't apply, dims the screen with a touch-catching mask while the menu is open, and
 * routes button clicks by name to events or actions. Open and close notifications from the menu
 * drive the mask fade and are forwarded as OnMenuOpen and OnMenuClose.
 */
using UnityEngine;
using DG.Tweening;


public class PopupMenu : MonoBehaviour
{  
    public delegate void EventParamNull();
    public event EventParamNull OnClickGoHome;
    public event EventParamNull OnClickTakePhoto;
    public event EventParamNull OnPurchased;

    public event EventParamNull OnMenuOpen;
    public event EventParamNull OnMenuClose;

    protected NGUIEventDelegate mMask;

    private void Start()
    {
        Store.OnStorePurchasedCallback += OnStoreCallback;
        LBPopupMenu.Current.OnCloseMenu += OnClosePopupMenu;
        LBPopupMenu.Current.OnOpenMenu += OnOpenPopupMenu;
        CreateMaskSprite();

        if (Common.IsInAppPurchased())
            LBPopupMenu.Current.RemoveButton("but_store");
        if (!WJUtils.IsMoreGameEnabled())
            LBPopupMenu.Current.RemoveButton("but_mgame");
    }

    void OnDestroy()
    {
        Store.OnStorePurchasedCallback -= OnStoreCallback;
    }

    private void CreateMaskSprite()
    {
        // The depth passed here is replaced next; placing it 50 below the buttons keeps the mask
        // under them. Alpha starts at 0, and the 2999 scale with a box collider covers the screen
        // for touches.
        var maskSprite = NGUITools.AddSprite(this.gameObject, LBPopupMenu.Current.ButtonAtlas, "none", int.MaxValue);
        maskSprite.depth = LBPopupMenu.Current.ButtonDepth - 50;
        maskSprite.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        mMask = maskSprite.gameObject.AddComponent<NGUIEventDelegate>();
        mMask.transform.localScale = new Vector3(2999.0f, 2999.0f, 1.0f);
        mMask.gameObject.SetActive(false);
        mMask.gameObject.AddComponent<BoxCollider>();
        mMask.OnTouchBegin += OnTouchMaskSprite;
        mMask.name = "Mask";
    }

    private void OnTouchMaskSprite(NGUIEventDelegate sender)
    {
        // Touching outside the buttons closes the menu; focus is then dropped from the mask.
        LBPopupMenu.Current.CloseMenu(true);
        mMask.RemoveEventFocus(); 
    }

    private void OnOpenPopupMenu()
    {
        // Activated before fading to 0.3 so the collider is live while the menu is open; killing
        // by the sprite id stops a close fade still running.
        mMask.gameObject.SetActive(true); 
        var maskSprite = mMask.GetComponent<UISprite>();
        DOTween.Kill(maskSprite);
        DOTween.To(() => maskSprite.alpha, (a) => maskSprite.alpha = a, 0.3f, 0.3f).SetEase(Ease.Linear).SetId(maskSprite);
        if (OnMenuOpen != null) OnMenuOpen();
    }

    private void OnClosePopupMenu()
    { 
        var maskSprite = mMask.GetComponent<UISprite>();
        DOTween.Kill(maskSprite);
        // The mask stays active, and keeps catching touches, until this 0.3s fade ends;
        // OnMenuClose is raised at once, not after the fade.
        DOTween.To(() => maskSprite.alpha, (a) => maskSprite.alpha = a, 0, 0.3f).SetEase(Ease.Linear).SetId(maskSprite).OnComplete(() => 
            { 
                mMask.gameObject.SetActive(false); 
            });
        if (OnMenuClose != null) OnMenuClose();
    }

    private void OnStoreCallback()
    {
        // Raised on every store purchase; the store button goes only when the purchase check now
        // passes.
        if (OnPurchased != null) OnPurchased();
        if (Common.IsInAppPurchased())
            LBPopupMenu.Current.RemoveButton("but_store");
    }

    public void OnPopupMenuClick(LBPopupMenu popupMenu)
    {
        // UIButton.current is the NGUI button whose click is being dispatched; take photo, store
        // and info close the menu, home and the sound-only buttons leave it open, and unknown
        // names do nothing.
        string name = UIButton.current.name;
        
        if (name == "but_take_photo") {
            if (OnClickTakePhoto != null) OnClickTakePhoto();
            LBPopupMenu.Current.CloseMenu(false);
        } else if (name == "but_home") {
            Common.PlaySoundEffect("Common:button");
            if (OnClickGoHome != null) OnClickGoHome();
        } else if (name == "but_store") {  
            Store.ShowMainStore();
            LBPopupMenu.Current.CloseMenu(false);
        } else if (name == "but_menu_open") {
            Common.PlaySoundEffect("Common:button");
        } else if (name == "but_mic_o") { 
            Common.PlaySoundEffect("Common:button");
        } else if (name == "but_mgame") {
            Common.PlaySoundEffect("Common:button");
            WJUtils.ShowMoreGameDialog("YOUR_APPLE_ID", "market://search?q=lorvaria&c=apps");
        } else if (name == "but_info") {
            InfoDialog.ShowDialog();
            LBPopupMenu.Current.CloseMenu(false);
        } else if (name == "but_gamecenter") {
            Common.PlaySoundEffect("Common:button");
            WJUtils.GameCenterShowLeaderBoard();
        }
    }
}
