/*
 * Moves a chain of trailers along a TrackCurve and keeps the train root on the middle trailer.
 * Each trailer sits a fixed distance behind the first, derived from the box collider depths, and
 * faces along its own recent motion. Update culls, then sets speed, then moves. A crash sets the
 * speed to zero. At the end of a curve the train jumps to a random entry of kNextCurves.
 */
using UnityEngine;
using System.Collections.Generic;

public class Train : CollisionUnit
{
    [SerializeField]
    public TrackCurve kCurTrack;

    [SerializeField]
    public int kStartIndex;

    private float mTotalDistWay;

    private float mCurDistWay;

    public float kMaxSpeed = 10f;

    private float mCurSpeed = 10f;

    public List<Transform> kTrailerList = new List<Transform>();

    private int mMiddleIndex;

    /// <summary>
    /// Distance of each trailer behind the first one; index 0 is always 0.
    /// </summary>
    private List<float> mDistOffSetList = new List<float>();

    private List<Vector3> mOldPosList = new List<Vector3>();

    protected override void AwakeEvent()
    {
        mDistOffSetList.Add(0f);

        float offset = 0f;
        for (int cnt = 1; cnt < kTrailerList.Count; cnt++)
        {
            BoxCollider prevCol = kTrailerList[cnt - 1].GetComponent<BoxCollider>();
            // Front half-depth of the collider: half its z size plus its z centre offset.
            float prevDist = prevCol.size.z * 0.5f + prevCol.center.z;

            BoxCollider curCol = kTrailerList[cnt].GetComponent<BoxCollider>();
            float curDist = curCol.size.z * 0.5f + curCol.center.z;

            // For example, a previous trailer of size z 4 and centre 0 (2) and a current one of
            // size z 6 and centre 0.5 (3.5) add a gap of 5.5.
            offset = offset + prevDist + curDist;
            mDistOffSetList.Add(offset);
        }

        // This must run after the offsets are built, because SetTrack uses them to seed the old
        // positions.
        if (kCurTrack != null)
        {
            SetTrack(kCurTrack, kStartIndex);
        }

        for (int cnt = 0; cnt < kTrailerList.Count; cnt++)
        {
            kTrailerList[cnt].GetComponent<BoxCollider>().isTrigger = true;
        }

        mCurSpeed = kMaxSpeed;
        // The vehicle layer is assigned to the train root every wake, overriding whatever the prefab had.
        gameObject.layer = GameManager.LAYER_MASK_VEHICLE;

        // For example, 5 trailers give index 2 and 4 trailers also give 2.
        mMiddleIndex = (int)(kTrailerList.Count * 0.5f);
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (kCurTrack == null)
        {
            return;
        }

        CullUpdate();
        SpeedUpdate();
	    MoveUpdate();
	}

    private void CullUpdate()
    {
        if (kIsCrash)
        {
            return;
        }

        float dist = Vector3.Distance(transform.position, BusController.Instance.transform.position);

        // Beyond 300 units the train is hidden; its hit state is decided separately. While
        // crashed, both keep their last values.
        if (dist >= 300.0f)
        {
            SetVisible(false);
        }
        else
        {
            SetVisible(true);
        }
        
        if (dist >= StageDef.COLLISION_CULL_DIST)
        {
            SetHitable(false);
        }
        else
        {
            SetHitable(true);
        }
    }

    private void SpeedUpdate()
    {
        if (kIsCrash)
        {
            mCurSpeed = 0f;
        }
        else
        {
            mCurSpeed = kMaxSpeed;
        }
    }

    private void MoveUpdate()
    {
        // The switch waits until the distance has reached the end and the last trailer's position
        // equals the first's.
        if (mCurDistWay >= mTotalDistWay && kTrailerList[kTrailerList.Count - 1].position == kTrailerList[0].position)
        {
            // Each next curve is equally likely, and the new curve is entered at point 0.
            int select = Random.Range(0, kCurTrack.kNextCurves.Count);
            TrackCurve selectCurve = kCurTrack.kNextCurves[select];
            SetTrack(selectCurve, 0);
        }

        mCurDistWay = mCurDistWay + Time.deltaTime * mCurSpeed;

        for (int cnt = 0; cnt < kTrailerList.Count; cnt++)
        {
            kTrailerList[cnt].position = kCurTrack.GetPointAtDistance(mCurDistWay - mDistOffSetList[cnt]);

            // Heading updates only after a move of more than 0.01, so a stopped trailer keeps its
            // facing instead of taking a near-zero direction.
            if (Vector3.Distance(kTrailerList[cnt].position, mOldPosList[cnt]) > 0.01f)
            {
                kTrailerList[cnt].forward = kTrailerList[cnt].position - mOldPosList[cnt];
                mOldPosList[cnt] = kTrailerList[cnt].position;
            }
        }

        transform.position = kTrailerList[mMiddleIndex].position;
    }

    public void SetTrack(TrackCurve _track, int _index = 0)
    {
        kCurTrack = _track;
        // Total length is measured up to the last control point.
        mTotalDistWay = kCurTrack.ToLength(kCurTrack.pointCount - 1);
        kStartIndex = _index;
        mCurDistWay = kCurTrack.ToLength(kStartIndex);

        mOldPosList.Clear();
        for (int cnt = 0; cnt < kTrailerList.Count; cnt++)
        {
            mOldPosList.Add(kCurTrack.GetPointAtDistance(mCurDistWay - mDistOffSetList[cnt]));
        }
    }

    public float GetDistance()
    {
        return mCurDistWay;
    }

    public float GetDistRatio()
    {
        // This ratio can pass 1, because the distance keeps growing past the end until the track
        // switch happens.
        return mCurDistWay / mTotalDistWay;
    }

    protected override void OnDisableEvent()
    {
    }
}
