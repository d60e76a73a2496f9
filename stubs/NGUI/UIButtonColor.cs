// Plain stand-in for the NGUI interface library's UIButtonColor: tints the widget on its own object with the
// default colour, or the disabled colour while the button is disabled. Colour changes are always instant here.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public Color disabledColor = Color.gray;

    private bool mIsEnabled = true;
    private bool mHasDefault;
    private Color mDefaultColor;

    // Until set, the default colour is the widget's colour when first asked for.
    public Color defaultColor
    {
        get
        {
            if (!mHasDefault)
            {
                UIWidget widget = GetComponent<UIWidget>();
                mDefaultColor = widget != null ? widget.color : Color.white;
                mHasDefault = true;
            }
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value;
            mHasDefault = true;
        }
    }

    public bool isEnabled
    {
        get { return mIsEnabled && enabled; }
        set
        {
            mIsEnabled = value;
            UpdateColor(true);
        }
    }

    public void UpdateColor(bool instant)
    {
        Color target = mIsEnabled ? defaultColor : disabledColor;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = target;
        }
    }
}
