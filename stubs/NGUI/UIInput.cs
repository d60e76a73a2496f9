// Plain stand-in for the NGUI interface library's UIInput: keeps the typed text (null is kept as empty) and the
// placeholder text shown while it is empty.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    private string mValue = string.Empty;
    private string mDefaultText = string.Empty;

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? string.Empty; }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? string.Empty; }
    }
}
