using UnityEngine;

/// <summary>
/// One point of a TrackCurve, placed as a child of the curve's object. The owning curve fills in
/// curve when it collects its points.
/// </summary>
public class CurvePoint : MonoBehaviour
{
    public TrackCurve curve;

    public Vector3 position
    {
        get { return transform.position; }
    }

    /// <summary>
    /// Position of this point in its curve, or -1 when the curve does not hold it.
    /// </summary>
    public int Index()
    {
        for (int i = 0; i < curve.pointCount; ++i)
        {
            if (curve[i] == this)
            {
                return i;
            }
        }
        return StageDef.NONE_INDEX;
    }
}
