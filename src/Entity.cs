/*
 * Wraps the object's legacy Animation component: it plays clips by cross-fade with a set speed and
 * wrap mode, and detects each completion frame by frame. Update runs OnPreTick, checks the current
 * clip's state, and on completion increments the loop count, raises both events and calls
 * OnNotifyAnimationCompleted before OnTick runs. mIsCompleted holds the completion until the
 * clip's time wraps, so each pass is reported once. PlayAnimation resets the clip name, loop count
 * and completion flag, and DelayPlayAnimation reaches it later through Invoke.
 */
using UnityEngine;

public class Entity : MonoBehaviour {

    public delegate void AnimationCompleted();
    public delegate void AnimationCompletedWithName(string name, Entity sender, int loopTimes);
    /// <summary>动画播放完成</summary>
    public event AnimationCompleted OnAnimationCompleted;
    public event AnimationCompletedWithName OnAnimationCompletedWithName;

    protected int mLoopTimes = 0;
    protected bool mIsCompleted = false;
    protected string mCurrentAnimationName = string.Empty;
    /// <summary>
    /// Fraction of the clip's length at which a playing clip counts as complete, e.g. 0.9 of a 2 s
    /// clip is 1.8 s; PlayAnimation sets it per call.
    /// </summary>
    protected float mMaxAniCompletedProcess = 0.9f;
    protected float mAnimationSpeed = 1f;

    public float AnimationSpeed
    {
        get { return mAnimationSpeed; }
        set
        {
            mAnimationSpeed = value;
            if (GetComponent<Animation>() != null && GetComponent<Animation>()[mCurrentAnimationName] != null)
            {
                GetComponent<Animation>()[mCurrentAnimationName].speed = mAnimationSpeed;
            }
        }
    }

    public float AnimationSchedule
    {
        get
        {
            if (IsPlaying() &&  GetComponent<Animation>()[mCurrentAnimationName] != null)
            { 
                // E.g. time 0.5 of a 2 s clip gives 0.25; the playing check is for any clip, not
                // only the current one.
                return GetComponent<Animation>()[mCurrentAnimationName].time / GetComponent<Animation>()[mCurrentAnimationName].length;
            }
            else
            {
                return 1f;
            }
        }
    }

    #region update

    void Update()
    {
        OnPreTick();

        AnimationState state = null;
        if (GetComponent<Animation>() != null)
        {
            state = GetComponent<Animation>()[mCurrentAnimationName];
        }
        // With no Animation component or no state for the current name, completion detection is
        // skipped.
        if (state)
        { 
            if (mIsCompleted)
            {
                if (state.time == 0f || state.time > state.length)
                {
                    // Reached when the time is 0 or past the length, as in a looping clip;
                    // resetting it to 0 lets the next pass complete again.
                    state.time = 0f;
                    mIsCompleted = false;
                }
            }
            else if ((GetComponent<Animation>().IsPlaying(mCurrentAnimationName)  && state.time / state.length >= mMaxAniCompletedProcess) 
                || !GetComponent<Animation>().IsPlaying(mCurrentAnimationName))
            {
                // Completion is reported at mMaxAniCompletedProcess of the length while playing,
                // or as soon as the clip stops, including after StopAnimation.
                mIsCompleted = true;
                mLoopTimes++;
                if (OnAnimationCompleted != null)
                {
                    OnAnimationCompleted();
                }
                if (OnAnimationCompletedWithName != null)
                {
                    OnAnimationCompletedWithName(mCurrentAnimationName, this, mLoopTimes);
                }
                OnNotifyAnimationCompleted(mCurrentAnimationName);
            }
        }
        
        OnTick();
     }

    protected virtual void OnTick() { }
    protected virtual void OnPreTick() { }
    /// <summary>
    /// 动画播放完成通知
    /// </summary>
    /// <param name="name"></param>
    protected virtual void OnNotifyAnimationCompleted(string name){ }

    #endregion

    #region play

    protected string mDelayAniName = string.Empty;
    protected WrapMode mDelayMode = WrapMode.Loop;

    protected void DelayPlay()
    {
        PlayAnimation(mDelayAniName, mDelayMode, 0.1f);
    }

    public void DelayPlayAnimation(float delay, string name, WrapMode wm)
    {
        mDelayMode = wm;
        mDelayAniName = name;
        // A second call before the delay ends overwrites the name and mode, so both invokes play
        // the latest clip.
        Invoke("DelayPlay", delay);
    }

    public virtual void PlayAnimation(string name, float fadelength, float maxAniCompletedProcess = 0.9f)
    {
        PlayAnimation(name, WrapMode.Once, fadelength, maxAniCompletedProcess);
    }

    public virtual void PlayAnimation(string name, WrapMode wm, float fadelength, float maxAniCompletedProcess = 0.9f)
    {
        if (GetComponent<Animation>() != null)
        {
            GetComponent<Animation>().CrossFade(name, fadelength);
            this.mMaxAniCompletedProcess = maxAniCompletedProcess;
            GetComponent<Animation>()[name].wrapMode = wm;
            GetComponent<Animation>()[name].speed = mAnimationSpeed;
            mCurrentAnimationName = name;
            mIsCompleted = false;
            mLoopTimes = 0;
        }
    }

    public virtual void StopAnimation()
    {
        if (GetComponent<Animation>() != null)
        {
            GetComponent<Animation>().Stop();
        }
    }

    public bool IsPlaying()
    {
        return GetComponent<Animation>() != null && GetComponent<Animation>().isPlaying;
    }

    public bool IsPlaying(string name)
    {
        return GetComponent<Animation>() != null && GetComponent<Animation>().IsPlaying(name);
    }
    #endregion
}
