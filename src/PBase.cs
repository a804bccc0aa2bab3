using UnityEngine;

/// <summary>
/// Base of the scene managers: Unity's messages are kept private here and handed on to the
/// Super* hooks, so subclasses extend them by override.
/// </summary>
public class PBase : MonoBehaviour
{
    private void Awake()
    {
        this.SuperAwake();
    }

    private void Start()
    {
        this.SuperStart();
    }

    protected virtual void SuperAwake()
    {

    }

    protected virtual void SuperStart()
    {

    }

    protected virtual void LateUpdate()
    {

    }
}
