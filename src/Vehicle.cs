using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Computer car that drives along a TrackCurve by distance at kMaxSpeed, takes a random follow-on
/// curve at the end of each track, holds while a CrossRoad makes it wait and stops while crashed.
/// </summary>
public class Vehicle : CollisionUnit
{
    /// <summary>
    /// Cars on the road, culled by Map. Map clears and fills it when it spawns traffic; a car
    /// leaves it when disabled.
    /// </summary>
    public static List<Vehicle> kRegistList = new List<Vehicle>();

    public enum ActiveType
    {
        Stop,       // not placed on a track yet
        Goto,       // driving along kCurTrack
    }

    public enum Horn
    {
        Car,
        Container,
        Truck,
    }

    public Horn kHornType = Horn.Car;

    public float kMaxSpeed = 10f;

    [HideInInspector]
    public ActiveType kActType = ActiveType.Stop;

    [HideInInspector]
    public TrackCurve kCurTrack;

    [HideInInspector]
    public bool kIsWait;

    /// <summary>
    /// Track distance past which the car no longer counts as crossing the junction it entered.
    /// </summary>
    [HideInInspector]
    public float kCrossEndLen;

    private float mCurDistWay;
    private float mTotalDistWay;
    private bool mIsInCross;

    /// <summary>
    /// Heading is taken between the path points this far behind and ahead, which also rounds the
    /// turn at each curve point.
    /// </summary>
    private const float STANCE_LOOK_DIST = 1f;

    protected override void AwakeEvent()
    {
        // CrossRoad and CollisionUnit only react to cars on the vehicle layer.
        gameObject.layer = GameManager.LAYER_MASK_VEHICLE;
    }

    protected override void OnDisableEvent()
    {
        // A junction keeps its own waiting and crossing lists; a car leaving the road must not stay
        // in them.
        for (int i = 0; i < CrossRoad.kRegistList.Count; ++i)
        {
            CrossRoad.kRegistList[i].OutVehicle(this);
        }
        OutCrossRoad();
        kIsWait = false;

        kRegistList.Remove(this);
    }

    void Update()
    {
        if (kActType != ActiveType.Goto)
        {
            return;
        }
        if (kIsWait || kIsCrash)
        {
            return;
        }

        mCurDistWay = mCurDistWay + Time.deltaTime * kMaxSpeed;

        if (mCurDistWay >= mTotalDistWay)
        {
            if (kCurTrack.kNextCurves.Count > 0)
            {
                NextTrack();
            }
            else
            {
                // A track with no follow-on curve is a dead end: the car stays at its last point.
                mCurDistWay = mTotalDistWay;
            }
        }

        ImmediatelyStance();
    }

    /// <summary>
    /// Moves onto a random follow-on curve at distance 0. While crossing, the junction end is
    /// shifted by the old track's length so it stays at the same place on the road.
    /// </summary>
    private void NextTrack()
    {
        float oldTotalDist = mTotalDistWay;

        int select = Random.Range(0, kCurTrack.kNextCurves.Count);
        SetTrack(kCurTrack.kNextCurves[select], 0);

        if (mIsInCross)
        {
            kCrossEndLen = kCrossEndLen - oldTotalDist;
        }
    }

    /// <summary>
    /// Puts the car on _track at the point _pointIndex and starts driving. Call ImmediatelyStance
    /// to move it there at once.
    /// </summary>
    public void SetTrack(TrackCurve _track, int _pointIndex)
    {
        kCurTrack = _track;
        mTotalDistWay = kCurTrack.ToLength(kCurTrack.pointCount - 1);
        mCurDistWay = kCurTrack.ToLength(_pointIndex);
        kActType = ActiveType.Goto;
    }

    /// <summary>
    /// Places the car at its distance on the track, facing along the path.
    /// </summary>
    public void ImmediatelyStance()
    {
        transform.position = kCurTrack.GetPointAtDistance(mCurDistWay);

        // Both samples clamp to the track, so at either end the heading comes from one side only.
        Vector3 behind = kCurTrack.GetPointAtDistance(mCurDistWay - STANCE_LOOK_DIST);
        Vector3 ahead = kCurTrack.GetPointAtDistance(mCurDistWay + STANCE_LOOK_DIST);
        if (Vector3.Distance(ahead, behind) > 0.01f)
        {
            transform.forward = ahead - behind;
        }
    }

    public float GetDistance()
    {
        return mCurDistWay;
    }

    public void Wait(bool _wait)
    {
        kIsWait = _wait;
    }

    /// <summary>
    /// Called by CrossRoad when the car enters it. The car counts as crossing until it passes the
    /// next point of its track (the map puts one at the far side of each junction). The entry
    /// ticket is not needed: CrossRoad itself releases waiting cars in entry order.
    /// </summary>
    public void InCrossRoad(int _enterTicket)
    {
        mIsInCross = true;
        kCrossEndLen = mCurDistWay;

        if (kActType != ActiveType.Goto)
        {
            return;
        }

        kCrossEndLen = mTotalDistWay;
        for (int i = 0; i < kCurTrack.pointCount; ++i)
        {
            float length = kCurTrack.ToLength(i);
            if (length > mCurDistWay)
            {
                kCrossEndLen = length;
                break;
            }
        }
    }

    /// <summary>
    /// Called by CrossRoad when the car leaves it.
    /// </summary>
    public void OutCrossRoad()
    {
        mIsInCross = false;
        kCrossEndLen = 0f;
    }
}
