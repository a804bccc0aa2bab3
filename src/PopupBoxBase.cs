/*
 * Base for NGUI popup panels that animate a child named "content" and a dimming child "mask" in
 * and out with DOTween. Show picks one of three animation pairs by mode and stores that mode, so
 * Hide later plays the matching reverse. During each transition a full-screen event mask widget
 * swallows touches; the On* hooks turn it on at the start and off at the end, and subclasses can
 * override them. Completion flows from the tween's OnComplete to OnShowedOver or OnHidedOver, then
 * to the caller's callback.
 */
using UnityEngine;
using DG.Tweening;

public class PopupBoxBase : MonoBehaviour {
    /// <summary>
    /// Number of popup instances that have run Awake and not yet been destroyed.
    /// </summary>
    public static int PopupCount = 0;

    protected UISprite mMask;
    protected GameObject mContent;
    protected UIWidget mEventMask;
    protected bool mIsShowed = false;
    protected UIWidget mContentWidget;
    /// <summary>
    /// Alpha the mask fades in to, starting from 0.
    /// </summary>
    protected float mMaskAlpha = 0.45f;

    public enum PopupMode
    {
        ScaleOutback,
        ScaleOutbackWithAlpha,
        RotateMoveWithAlpha,
    }

    /// <summary>
    /// Mode of the last Show; until Show runs it holds the enum default, ScaleOutback, which Hide
    /// then uses.
    /// </summary>
    protected PopupMode mPopupMode;

    private void Awake()
    {
        PopupCount++;
        this.SuperAwake();
    }

    private void Start()
    {
        this.SuperStart();
    }

    private void OnDestroy()
    {
        PopupCount--;
    }

    protected virtual void SuperAwake()
    {
        mContent = WJUtils.FindGameObjectByName(gameObject, "content");
        if(mContent == null) {
            Debug.LogError("Need a content in the gameobject!");
        }
        mContentWidget = mContent.GetComponent<UIWidget>();
        GameObject mask = WJUtils.FindGameObjectByName(gameObject, "mask");
        mMask = mask.GetComponent<UISprite>();
        if(mMask == null) {
            Debug.LogError("Need a mask in the gameobject!");
        }
        // Popups start hidden; OnBeginShow reactivates the object.
        gameObject.SetActive(false);

        // Invisible child widget with a 9999-unit collider at depth 999 that catches every touch
        // over the popup while an animation runs; it is left active here so it is live the moment
        // the popup shows.
        mEventMask = NGUITools.AddChild<UIWidget>(gameObject);
        mEventMask.gameObject.AddComponent<BoxCollider>().size = new Vector3(9999.0f, 9999.0f);
        mEventMask.depth = 999;
        mEventMask.name = "PopupMenu Event Mask";
        mEventMask.gameObject.SetActive(true);
    }

    protected virtual void SuperStart()
    {

    }

    protected virtual void OnShowedOver()
    {
        mEventMask.gameObject.SetActive(false);
        mIsShowed = true;
    }

    protected virtual void OnHidedOver()
    {
        gameObject.SetActive(false);
        mEventMask.gameObject.SetActive(false);
        mIsShowed = false;
    }

    protected virtual void OnBeginShow()
    {
        Common.PlaySoundEffect("Common:popup");
        mEventMask.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    protected virtual void OnBeginHide()
    {
        Common.PlaySoundEffect("Common:close");
        mEventMask.gameObject.SetActive(true);
    }

    protected void FadeinMask(float duration)
    {
        // Killing by the mask id stops any fade still running from a previous show or hide, so the
        // two never fight over alpha; the new tween is tagged with the same id.
        DOTween.Kill(mMask);
        mMask.alpha = 0;
        DOTween.To(() => mMask.alpha, (a) => mMask.alpha = a, mMaskAlpha, duration).SetEase(Ease.InOutSine).SetId(mMask);
    }

    protected void FadeoutMask(float duration)
    {
        DOTween.Kill(mMask);
        DOTween.To(() => mMask.alpha, (a) => mMask.alpha = a, 0, duration).SetEase(Ease.Linear).SetId(mMask);
    }

    protected delegate void EventPopupModeCallback(ED_Void callback);

    protected void Show_ScaleOutback(ED_Void callback)
    {
        // Content grows from 30% to full size over 0.6s, overshooting with OutBack; the mask fade
        // takes 1s, so it is still darkening when the callback fires.
        mContent.transform.localScale = Vector3.one * 0.3f;
        DOTween.Kill(mContent.transform);
        mContent.transform.DOScale(1.0f, 0.6f).SetEase(Ease.OutBack).OnComplete(delegate { if (callback != null) callback(); });
        FadeinMask(1.0f);
    }

    protected void Hide_ScaleOutback(ED_Void callback)
    {
        DOTween.Kill(mContent.transform);
        // Reverse: shrinks to 30% with InBack; the callback waits on the 0.6s scale tween, not the
        // 0.3s mask fade.
        mContent.transform.DOScale(0.3f, 0.6f).SetEase(Ease.InBack).OnComplete(delegate { if (callback != null) callback(); });
        FadeoutMask(0.3f);
    }

    protected void Show_ScaleOutbackWithAlpha(ED_Void callback)
    {
        if (this.mContentWidget == null) Debug.LogError("Need ContentWidget!!!!");
        // Starts transparent at 85% scale; the 0.35s scale tween drives the callback while alpha
        // and mask finish at 0.3s.
        mContentWidget.alpha = 0.0f;
        mContent.transform.localScale = Vector3.one * 0.85f;
        DOTween.Kill(mContent.transform);
        mContent.transform.DOScale(1.0f, 0.35f).SetEase(Ease.OutBack).OnComplete(delegate { if (callback != null) callback(); });
        DOTween.Kill(mContentWidget);
        DOTween.To(() => mContentWidget.alpha, (a) => mContentWidget.alpha = a, 1, 0.3f).SetEase(Ease.Linear).SetId(mContentWidget);
        FadeinMask(0.3f);
    }

    protected void Hide_ScaleOutbackWithAlpha(ED_Void callback)
    {
        if (this.mContentWidget == null) Debug.LogError("Need ContentWidget!!!!");
        DOTween.Kill(mContent.transform);
        mContent.transform.DOScale(0.85f, 0.35f).SetEase(Ease.InBack).OnComplete(delegate { if (callback != null) callback(); });
        DOTween.Kill(mContentWidget);
        DOTween.To(() => mContentWidget.alpha, (a) => mContentWidget.alpha = a, 0, 0.3f).SetEase(Ease.Linear).SetId(mContentWidget);
        FadeoutMask(0.3f);
    }

    protected void Show_RotateMoveWithAlpha(ED_Void callback)
    {
        if (this.mContentWidget == null) Debug.LogError("Need ContentWidget!!!!");
        mContentWidget.alpha = 0.0f;
        // Starts tilted -5° and 220 units below rest; the relative move lifts it back over 0.6s
        // while the rotation to 0 runs from 0.3s to 0.6s and triggers the callback.
        mContent.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -5.0f));
        mContent.transform.localPosition -= Vector3.up * 220.0f;

        DOTween.Kill(mContent.transform);
        mContent.transform.DOLocalMove(Vector3.up * 220.0f, 0.6f).SetEase(Ease.InOutSine).SetRelative(true);
        mContent.transform.DOLocalRotate(Vector3.zero, 0.3f, RotateMode.Fast).SetEase(Ease.InOutSine).SetDelay(0.3f).OnComplete(delegate { if (callback != null) callback(); });
        DOTween.Kill(mContentWidget);
        DOTween.To(() => mContentWidget.alpha, (a) => mContentWidget.alpha = a, 1, 0.5f).SetEase(Ease.Linear).SetId(mContentWidget);
        FadeinMask(1.0f);
    }

    protected void Hide_RotateMoveWithAlpha(ED_Void callback)
    {
        if (this.mContentWidget == null) Debug.LogError("Need ContentWidget!!!!");
        DOTween.Kill(mContent.transform);
        // Moves down 220 relative to the current position, then back to its rest position once
        // hidden, where the next show starts from.
        mContent.transform.DOLocalMove(-Vector3.up * 220.0f, 0.6f).SetEase(Ease.InOutSine).SetRelative(true).OnComplete(delegate { mContent.transform.localPosition += Vector3.up * 220.0f; });
        // Tilts back to -5° over the second half of the 0.6s, restoring the start pose the next
        // show expects; its completion ends the hide.
        mContent.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, -5.0f), 0.3f, RotateMode.Fast).SetEase(Ease.InOutSine).SetDelay(0.3f).OnComplete(delegate { if (callback != null) callback(); });
        DOTween.Kill(mContentWidget);
        DOTween.To(() => mContentWidget.alpha, (a) => mContentWidget.alpha = a, 0, 0.5f).SetEase(Ease.Linear).SetId(mContentWidget);
        FadeoutMask(0.3f);
    }

    public void Show(float delay, ED_Void onshowed, PopupMode mode = PopupMode.ScaleOutback)
    {
        // Empty tween of length delay used as a timer; its completion runs the immediate overload.
        DOTween.To(() => 0, (v) => { }, 0, delay).OnComplete(delegate { Show(onshowed, mode); });
    }

    public void Show(ED_Void onshowed = null, PopupMode mode = PopupMode.ScaleOutback)
    {
        EventPopupModeCallback func = null;
        mPopupMode = mode;
        switch(mPopupMode)
        {
            case PopupMode.ScaleOutback     : func = Show_ScaleOutback; break;
            case PopupMode.ScaleOutbackWithAlpha: 
                func = Show_ScaleOutbackWithAlpha; break;
            case PopupMode.RotateMoveWithAlpha:
                func = Show_RotateMoveWithAlpha; break;

        }
        // Activation and the event mask come first so the popup is visible and input-blocked
        // before tweens start; on completion OnShowedOver clears the mask, then the caller is
        // told.
        this.OnBeginShow();
        func(delegate {
            this.OnShowedOver();
            if (onshowed != null) onshowed();
        });
    }

    public void Hide(ED_Void onhide = null, bool autoDestroy = false)
    {
        EventPopupModeCallback func = null;
        switch (mPopupMode) {
            case PopupMode.ScaleOutback     : func = Hide_ScaleOutback; break;
            case PopupMode.ScaleOutbackWithAlpha: 
                func = Hide_ScaleOutbackWithAlpha; break;
            case PopupMode.RotateMoveWithAlpha:
                func = Hide_RotateMoveWithAlpha; break;
        }
        this.OnBeginHide();
        func(delegate {
            this.OnHidedOver();
            if (onhide != null) onhide();
            // Destroy comes after onhide, so the callback still sees the object; OnDestroy then
            // lowers PopupCount.
            if (autoDestroy) GameObject.Destroy(this.gameObject);
        });
    }
}
