// Plain stand-in for the NGUI interface library's TweenPosition: moves its object from `from` to `to`, in local
// space or, with worldSpace, in world space.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    protected override void OnUpdate(float factor)
    {
        Vector3 value = Vector3.Lerp(from, to, factor);
        if (worldSpace)
        {
            transform.position = value;
        }
        else
        {
            transform.localPosition = value;
        }
    }
}
