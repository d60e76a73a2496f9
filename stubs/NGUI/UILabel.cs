// Plain stand-in for the NGUI interface library's UILabel: keeps its text (null is kept as empty text).
public class UILabel : UIWidget
{
    private string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }
}
