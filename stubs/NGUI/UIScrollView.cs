// Plain stand-in for the NGUI interface library's UIScrollView: the panel whose position scrolls its content.
// Centring moves it; ResetPosition puts it back where it was first found. The scroll view is taken as unrotated.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;

    private bool mHasStart;
    private Vector3 mStartPosition;

    public void ResetPosition()
    {
        transform.localPosition = StartPosition();
    }

    // Moves the scroll view so that the given point (in world space) sits where the scroll view's own origin
    // was at the start, i.e. in the middle of its window.
    public void MoveToCentre(Vector3 worldPoint)
    {
        Vector3 offset = Vector3.Scale(transform.InverseTransformPoint(worldPoint), transform.localScale);
        transform.localPosition = StartPosition() - offset;
    }

    // How far the scroll view is from having the given point in the middle of its window.
    public float DistanceFromCentre(Vector3 worldPoint)
    {
        Vector3 offset = Vector3.Scale(transform.InverseTransformPoint(worldPoint), transform.localScale);
        return (StartPosition() - offset - transform.localPosition).magnitude;
    }

    private Vector3 StartPosition()
    {
        if (!mHasStart)
        {
            mStartPosition = transform.localPosition;
            mHasStart = true;
        }
        return mStartPosition;
    }
}
