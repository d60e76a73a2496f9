// Plain stand-in for EasyTouch 3.x's Gesture: the object a touch picked and where the touch is on the screen.
using UnityEngine;

public class Gesture
{
    public GameObject pickObject;

    public Vector2 position;
}
