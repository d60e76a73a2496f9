using UnityEngine;

/// <summary>
/// Base of the scene controllers. Awake of each subclass sets its Instance and kInstanceDone;
/// the hooks are driven from here: OnPrepare then OnStart once in Start (after every Awake of the
/// scene), OnUpdate every frame.
/// </summary>
public class SequenceController : MonoBehaviour
{
    public bool kInstanceDone;

    void Start()
    {
        OnPrepare();
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    public virtual void OnPrepare() { }

    public virtual void OnStart() { }

    public virtual void OnUpdate() { }
}
