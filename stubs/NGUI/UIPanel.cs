// Plain stand-in for the NGUI interface library's UIPanel: keeps the render queue its widgets start at.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int startingRenderQueue = 3000;
}
