// Plain stand-in for the NGUI interface library's UITweener: a one-shot tween. While enabled it moves its factor
// towards the end of the current direction by unscaled frame time (NGUI tweens ignore the time scale, so they also
// play while the game is paused), applies the value every frame, and disables itself when it gets there.
// So `enabled` / `isActiveAndEnabled` means "still running".
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float mFactor;
    private float mDirection = 1f;

    // Setting the factor applies that point of the tween at once; a running tween goes on from there.
    public float tweenFactor
    {
        get { return mFactor; }
        set
        {
            mFactor = Mathf.Clamp01(value);
            OnUpdate(mFactor);
        }
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    // Back to the start of the current direction (0 after PlayForward, 1 after PlayReverse), applied at once.
    public void ResetToBeginning()
    {
        mFactor = mDirection > 0f ? 0f : 1f;
        OnUpdate(mFactor);
    }

    private void Play(float direction)
    {
        mDirection = direction;
        enabled = true;
    }

    private void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + step * mDirection);
        OnUpdate(mFactor);
        if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
        {
            enabled = false;
        }
    }

    // Applies the tween's value at this factor (0 = from, 1 = to).
    protected abstract void OnUpdate(float factor);
}
