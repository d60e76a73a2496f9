// Plain stand-in for the NGUI interface library's UIBasicSprite: keeps the fill amount, clamped to 0..1.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
