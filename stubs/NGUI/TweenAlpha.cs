// Plain stand-in for the NGUI interface library's TweenAlpha: fades the widget on its object from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null)
        {
            return;
        }
        Color color = widget.color;
        color.a = Mathf.Lerp(from, to, factor);
        widget.color = color;
    }
}
