// Stand-in for NGUI's UIButton: a clickable widget whose onClick delegates run, with
// UIButton.current set, when it gets the OnClick message; tweenTarget is what its press effect tints.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public GameObject tweenTarget;

    protected virtual void OnClick()
    {
        if (current != null || !enabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}
