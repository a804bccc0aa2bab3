using UnityEngine;

/// <summary>
/// Force on all the data to update.
/// 强制所有数据进行更新。类似于MVC
/// </summary>

public class DirtyObject : MonoBehaviour
{
    /// <summary>
    /// Starts dirty so the first Update runs OnDoRefresh once without anyone calling Dirty.
    /// </summary>
    protected bool mIsDirty = true;

    public bool IsDirty
    {
        set
        {
            mIsDirty = value;
        }
        get
        {
            return mIsDirty;
        }
    }

    /// <summary>
    /// Mark the object as needing to be refreshed.
    /// </summary>

    public void Dirty() { IsDirty = true; }

    /// <summary>
    /// Method triggered when a refresh is performed.
    /// </summary>

    protected virtual void OnDoRefresh() { }

    /// <summary>
    /// Refresh the object once if it has been marked dirty.
    /// </summary>

    protected virtual void SuperUpdate()
    {
        if (mIsDirty)
        {
            OnDoRefresh();
            // Cleared after OnDoRefresh, so a Dirty() call made inside OnDoRefresh is lost and
            // gets no second refresh.
            mIsDirty = false;
        }
    }

    /// <summary>
    /// Private, so subclasses change per-frame work by overriding SuperUpdate.
    /// </summary>
    void Update()
    {
        SuperUpdate();
    }
}
