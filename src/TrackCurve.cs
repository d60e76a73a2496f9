using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Path made of straight segments between its CurvePoint children, taken in child order. Distances
/// along it are measured from the first point.
/// </summary>
public class TrackCurve : MonoBehaviour
{
    public List<TrackCurve> kNextCurves = new List<TrackCurve>();
    /// <summary>
    /// Curves that cross this one inside a junction; CrossRoad holds a car on this curve while a
    /// car on one of these is crossing.
    /// </summary>
    public List<TrackCurve> kAttentionCurves = new List<TrackCurve>();
    public bool kIsRespawn;
    public bool kIsStatic;

    private List<CurvePoint> mPointList;

    void Awake()
    {
        Points();
    }

    /// <summary>
    /// Map.Awake runs before this curve's own Awake (parents wake first) and already reads the
    /// points and their curve, so the list is collected on first use, whoever comes first.
    /// </summary>
    private List<CurvePoint> Points()
    {
        if (mPointList == null)
        {
            mPointList = new List<CurvePoint>();
            for (int i = 0; i < transform.childCount; ++i)
            {
                CurvePoint point = transform.GetChild(i).GetComponent<CurvePoint>();
                if (point == null)
                {
                    continue;
                }
                point.curve = this;
                mPointList.Add(point);
            }
        }
        return mPointList;
    }

    public CurvePoint this[int _index]
    {
        get { return Points()[_index]; }
    }

    public int pointCount
    {
        get { return Points().Count; }
    }

    /// <summary>
    /// Length of the path from point 0 to point _index; 0 for point 0.
    /// </summary>
    public float ToLength(int _index)
    {
        List<CurvePoint> points = Points();
        float length = 0f;
        for (int i = 1; i <= _index; ++i)
        {
            length += Vector3.Distance(points[i - 1].position, points[i].position);
        }
        return length;
    }

    /// <summary>
    /// Point _dist along the path, clamped to the first and last points, so negative distances
    /// give the start and distances past the end give the end.
    /// </summary>
    public Vector3 GetPointAtDistance(float _dist)
    {
        List<CurvePoint> points = Points();
        Vector3 from = points[0].position;
        if (_dist <= 0f)
        {
            return from;
        }

        for (int i = 1; i < points.Count; ++i)
        {
            Vector3 to = points[i].position;
            float segment = Vector3.Distance(from, to);
            if (_dist <= segment)
            {
                return Vector3.Lerp(from, to, _dist / segment);
            }
            _dist -= segment;
            from = to;
        }
        return from;
    }

    /// <summary>
    /// A curve that leads nowhere continues at every respawn curve. Map calls this once per curve
    /// after collecting the respawn curves.
    /// </summary>
    public void RespawnUpdate()
    {
        Points();
        if (kNextCurves.Count == 0)
        {
            Map.Instance.SetNextRespawn(this);
        }
    }
}
