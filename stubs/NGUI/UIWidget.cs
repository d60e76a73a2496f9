// Plain stand-in for the NGUI interface library's UIWidget: keeps its colour (alpha included) and depth; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private Color mColor = Color.white;
    private int mDepth;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}
