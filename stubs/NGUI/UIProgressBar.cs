// Plain stand-in for the NGUI interface library's UIProgressBar: keeps its value, clamped to 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    private float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
