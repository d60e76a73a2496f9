/*
 * Base for UI panels. Each time a panel is enabled, it runs the OnEnableEvent hook, replays every
 * UITweener on the object from the start, and resets the local position to zero.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public virtual void OnEnableAnimation()
    {
        UITweener[] twList = GetComponents<UITweener>();
        for (int i = 0; i < twList.Length; ++i)
        {
            twList[i].ResetToBeginning();
            twList[i].PlayForward();
        }
    }

    public virtual void OnEnableEvent()
    {

    }

    private void OnEnable()
    {
        OnEnableEvent();
        OnEnableAnimation();
        transform.localPosition = Vector3.zero;
    }
}
