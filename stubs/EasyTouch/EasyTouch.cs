// Plain stand-in for EasyTouch 3.x's EasyTouch: the static touch events, raised by the host's Press and Release.
using System.Collections.Generic;
using UnityEngine;

public static class EasyTouch
{
    public delegate void TouchHandler(Gesture gesture);

    /// <summary>
    /// Raised at the start of every frame for each finger that is down, in the order they went down.
    /// </summary>
    public static event TouchHandler On_TouchDown;

    /// <summary>
    /// Raised once when a finger is lifted.
    /// </summary>
    public static event TouchHandler On_TouchUp;

#pragma warning disable 0067 // a touch is never cancelled here: no call, notification or focus loss interrupts it
    public static event TouchHandler On_Cancel;
#pragma warning restore 0067

    // the fingers that are down: the object each one picked, where it is on the screen
    private static readonly List<Gesture> sTouches = new List<Gesture>();

    static EasyTouch()
    {
        EngineHost.FrameStarted += RaiseTouchDown;
        EngineHost.ResetDone += () => sTouches.Clear();
    }

    /// <summary>
    /// Host side: puts a finger down on pickObject at the screen position, or moves the finger already
    /// on it there. While it is down, On_TouchDown is raised once at the start of every frame.
    /// </summary>
    public static void Press(GameObject pickObject, Vector2 position = default(Vector2))
    {
        Gesture touch = Find(pickObject);
        if (touch == null)
        {
            touch = new Gesture();
            touch.pickObject = pickObject;
            sTouches.Add(touch);
        }
        touch.position = position;
    }

    /// <summary>
    /// Host side: lifts the finger that is on pickObject, raising On_TouchUp once. Does nothing when no
    /// finger is on it.
    /// </summary>
    public static void Release(GameObject pickObject)
    {
        Gesture touch = Find(pickObject);
        if (touch == null)
            return;

        sTouches.Remove(touch);
        if (On_TouchUp != null)
            On_TouchUp(Copy(touch));
    }

    private static Gesture Find(GameObject pickObject)
    {
        foreach (Gesture touch in sTouches)
        {
            if (ReferenceEquals(touch.pickObject, pickObject))
                return touch;
        }
        return null;
    }

    private static void RaiseTouchDown()
    {
        // a copy, so a handler that presses or releases does not disturb this frame's list
        foreach (Gesture touch in sTouches.ToArray())
        {
            if (On_TouchDown != null)
                On_TouchDown(Copy(touch));
        }
    }

    // each handler gets its own gesture, as EasyTouch hands out one per event
    private static Gesture Copy(Gesture touch)
    {
        Gesture gesture = new Gesture();
        gesture.pickObject = touch.pickObject;
        gesture.position = touch.position;
        return gesture;
    }
}
