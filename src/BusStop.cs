/*
 * Marks a parking zone for the bus, fills it with waiting passengers and runs two animated guide
 * trails around its rectangle. Awake reads the zone's four corners from its trigger box at a fixed
 * height and places the trails on opposite corners. It then disables the collider until
 * SetCollider turns it back on. While this stop is the one PlayManager names as next, the trigger
 * callbacks count how many bus corners lie inside the box and write that count and the stay index
 * to BusController and PlayManager. Once all four corners are in, the trails switch to a green,
 * wider style. The static lists are shared by every stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BusStop : MonoBehaviour
{
    /// <summary>
    /// Filled by BusStopGroup in child order; its count is passed to the stay info as the total
    /// number of stops.
    /// </summary>
    public static List<BusStop> kRegistList = new List<BusStop>();
    public static List<Passenger> kPassengerList = new List<Passenger>();
    public static List<int> kPasBusStopList = new List<int>();       // 승객이 있는 버스정류장 리스트

    private BoxCollider mCollider;

    /// <summary>
    /// Scratch buffer for the bus corners, refilled on every stay callback instead of allocating a
    /// new array.
    /// </summary>
    private Vector3[] mPlayerFourEdgePoint = new Vector3[4];
    /// <summary>
    /// Corners are stored in perimeter order (left-up, right-up, right-down, left-down), so
    /// stepping the index by one walks around the rectangle.
    /// </summary>
    private Vector3[] mBusStopFourEdgePoint = new Vector3[4];

    private TrailRenderer mGuideLineTrail1;
    private TrailRenderer mGuideLineTrail2;
    private float mGuideLineSpeed = 15f;
    /// <summary>
    /// Target corner of each trail. Trail one starts at corner 0 heading to 1, and trail two starts
    /// at corner 2 heading to 3, so the pair circle half a lap apart.
    /// </summary>
    private int mTrailToPosIndex1;
    private int mTrailToPosIndex2;

    private Color GUIDE_START_COLOR_OUT = Color.yellow;
    private Color GUIDE_END_COLOR_OUT = new Color(1f, 0.92f, 0.016f, 0.5f);

    private Color GUIDE_START_COLOR_IN = new Color(0.5f, 1f, 0.5f, 1f);
    private Color GUIDE_END_COLOR_IN = new Color(0.5f, 1f, 0.5f, 0.5f);

    private List<int> mPassengerDiceList = new List<int>();

    /// <summary>
    /// Last style applied. It lets BusGuideInRange skip repeated calls, so the notice fires only
    /// when the state changes.
    /// </summary>
    private bool mIsBusIn;

    [HideInInspector]
    public Transform kGetonPassengerSpot;
    [HideInInspector]
    public Transform kGetoffPassengerSpot;

    [HideInInspector]
    public int kIndex;
    public bool kIsNoPassenger;

    private void Awake()
    {
        mCollider = GetComponent<BoxCollider>();
        mCollider.isTrigger = true;
        // The bounds are read while the collider is on: a disabled one reports empty bounds at the
        // origin.
        var bounds = mCollider.bounds;
        mCollider.enabled = false;

        gameObject.layer = GameManager.LAYER_MASK_STOP;

        // Half extents are taken along the stop's own right and forward axes, so the corners
        // follow its rotation rather than the axis-aligned bounds.
        var tX = mCollider.size.x * 0.5f;
        var tZ = mCollider.size.z * 0.5f;

        mBusStopFourEdgePoint[0] = bounds.center - transform.right * tX + transform.forward * tZ;            // Left Up
        mBusStopFourEdgePoint[1] = bounds.center + transform.right * tX + transform.forward * tZ;            // Right Up
        mBusStopFourEdgePoint[2] = bounds.center + transform.right * tX - transform.forward * tZ;            // Right Down
        mBusStopFourEdgePoint[3] = bounds.center - transform.right * tX - transform.forward * tZ;            // Left Down

        for (int i = 0; i < mBusStopFourEdgePoint.Length; i++)
        {
            var point = mBusStopFourEdgePoint[i];
            // Height is pinned at 2 so the trails travel at one level whatever the collider's
            // centre height.
            point.y = 2f;
            mBusStopFourEdgePoint[i] = point;
        }

        mGuideLineTrail1 = transform.Find("GuideLine0").GetComponent<TrailRenderer>();
        mGuideLineTrail2 = transform.Find("GuideLine1").GetComponent<TrailRenderer>();

        mGuideLineTrail1.transform.position = mBusStopFourEdgePoint[0];
        mGuideLineTrail2.transform.position = mBusStopFourEdgePoint[2];

        mTrailToPosIndex1 = 1;
        mTrailToPosIndex2 = 3;

        mGuideLineTrail1.gameObject.SetActive(false);
        mGuideLineTrail2.gameObject.SetActive(false);

        BusGuideInRange(false);

        mGuideLineTrail1.startWidth = 0.3f;
        mGuideLineTrail1.endWidth = 0f;
        mGuideLineTrail1.time = 1.5f;

        mGuideLineTrail2.startWidth = 0.3f;
        mGuideLineTrail2.endWidth = 0f;
        mGuideLineTrail2.time = 1.5f;
        mGuideLineTrail1.startColor = GUIDE_START_COLOR_OUT;
        mGuideLineTrail1.endColor = GUIDE_END_COLOR_OUT;
        mGuideLineTrail2.startColor = GUIDE_START_COLOR_OUT;
        mGuideLineTrail2.endColor = GUIDE_END_COLOR_OUT;

        kGetonPassengerSpot = transform.Find("GetInPassenger");
        kGetoffPassengerSpot = transform.Find("GetOutPassenger");
    }

    void Start() { }

    void Update()
    {
        GuideLineUpdate();
    }

    private void BusGuideInRange(bool _in)
    {
        // Stay callbacks arrive every physics step, so an unchanged state returns here before any
        // notice, sound or style is reapplied.
        if (mIsBusIn == _in) return;

        // Only the out-to-in change tells the player to park and plays the sound; leaving the zone
        // is silent.
        if (mIsBusIn != _in && _in)
        {
            StageUIRoot.Instance.kDriveInfo.NoticeParking();
            SoundManager.Instance.PlayEffect("OnGreen");
        }

        mIsBusIn = _in;

        if (_in)
        {
            mGuideLineTrail1.startColor = GUIDE_START_COLOR_IN;
            mGuideLineTrail1.endColor = GUIDE_END_COLOR_IN;
            mGuideLineTrail2.startColor = GUIDE_START_COLOR_IN;
            mGuideLineTrail2.endColor = GUIDE_END_COLOR_IN;

            mGuideLineTrail1.startWidth = 0.5f;
            mGuideLineTrail1.endWidth = 0f;
            mGuideLineTrail1.time = 1.5f;

            mGuideLineTrail2.startWidth = 0.5f;
            mGuideLineTrail2.endWidth = 0f;
            mGuideLineTrail2.time = 1.5f;
        }
        else
        {
            mGuideLineTrail1.startWidth = 0.3f;
            mGuideLineTrail1.endWidth = 0f;
            mGuideLineTrail1.time = 1.5f;

            mGuideLineTrail2.startWidth = 0.3f;
            mGuideLineTrail2.endWidth = 0f;
            mGuideLineTrail2.time = 1.5f;
            mGuideLineTrail1.startColor = GUIDE_START_COLOR_OUT;
            mGuideLineTrail1.endColor = GUIDE_END_COLOR_OUT;
            mGuideLineTrail2.startColor = GUIDE_START_COLOR_OUT;
            mGuideLineTrail2.endColor = GUIDE_END_COLOR_OUT;
        }
    }

    private void GuideLineUpdate()
    {
        if (mGuideLineTrail1.gameObject.activeSelf)
        {
            // Each frame the trail moves up to 15 units per second toward its target corner, about
            // 0.25 units at 60 fps.
            mGuideLineTrail1.transform.position = Vector3.MoveTowards(mGuideLineTrail1.transform.position, mBusStopFourEdgePoint[mTrailToPosIndex1], Time.deltaTime * mGuideLineSpeed);

            // MoveTowards lands exactly on the target once it is within one step, so the index
            // advances and wraps from 3 back to 0.
            if (mGuideLineTrail1.transform.position == mBusStopFourEdgePoint[mTrailToPosIndex1])
            {
                mTrailToPosIndex1++;

                if (mTrailToPosIndex1 == 4)
                {
                    mTrailToPosIndex1 = 0;
                }
            }
        }

        if (mGuideLineTrail2.gameObject.activeSelf)
        {
            mGuideLineTrail2.transform.position = Vector3.MoveTowards(mGuideLineTrail2.transform.position, mBusStopFourEdgePoint[mTrailToPosIndex2], Time.deltaTime * mGuideLineSpeed);

            if (mGuideLineTrail2.transform.position == mBusStopFourEdgePoint[mTrailToPosIndex2])
            {
                mTrailToPosIndex2++;

                if (mTrailToPosIndex2 == 4)
                {
                    mTrailToPosIndex2 = 0;
                }
            }
        }
    }

    private void OnTriggerExit(Collider _col)
    {
        if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER)
        {
            // Exit is not filtered by the next-stop index, so leaving any enabled stop clears the
            // edge count, the stay index and the stay UI.
            BusController.Instance.kBusInEdgeCount = 0;

            PlayManager.Instance.kStayBusStopIndex = StageDef.NONE_INDEX;
            StageUIRoot.Instance.kDriveInfo.BusStopStayInfoRelease();
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        // Only the stop the bus must serve next reacts, so passing other stops shows nothing.
        if (PlayManager.Instance.kNextBusStopIndex != kIndex) return;

        if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER)
        {
            StageUIRoot.Instance.kDriveInfo.BusStopStayInfo(kIndex, kRegistList.Count);
            BusController.Instance.kIsInBusStop = true;
        }
    }

    private void OnTriggerStay(Collider _col)
    {
        if (PlayManager.Instance.kNextBusStopIndex != kIndex) return;

        // With the door open, the edge count and guide style stay at whatever they last were.
        if (BusController.Instance.kIsDoorOpen) return;

        if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER)
        {
            BoxCollider tCollider = GetComponent<BoxCollider>();
            BusController.Instance.kBusInEdgeCount = BoundsContainedCount(tCollider.bounds, _col.transform);

            // Green needs all four corners inside; for example, three corners in keeps the yellow
            // style.
            if (BusController.Instance.kBusInEdgeCount == 4)
            {
                BusGuideInRange(true);
            }
            else
            {
                BusGuideInRange(false);
            }

            // The stay index is set even when only some corners are inside.
            PlayManager.Instance.kStayBusStopIndex = kIndex;
        }
    }

    /// <summary>
    /// Draws _count distinct passenger types without replacement from 0 to MAX_PASSENGER_TYPE minus
    /// one. _count must not exceed that range, or the empty dice list is indexed and throws.
    /// </summary>
    public void PassengerGenerate(int _count)
    {
        if (kIsNoPassenger) return;       // 승객이 없는 경우

        int count = 0;

        mPassengerDiceList.Clear();
        for (int i = 0; i < StageDef.MAX_PASSENGER_TYPE; i++)
        {
            mPassengerDiceList.Add(i);
        }

        Passenger frontPassenger = null;
        for (int i = 0; i < _count; i++)
        {
            int diceNum = UnityEngine.Random.Range(0, mPassengerDiceList.Count);
            int diceValue = mPassengerDiceList[diceNum];
            mPassengerDiceList.RemoveAt(diceNum);

            Passenger tPassenger = PoolManager.Instance.GetPassenger("Passenger" + diceValue, null);
            // The third passenger (count 2) stands 2 units ahead along the spot's forward axis. It
            // is then shifted up to 2 units to the left along the right axis.
            tPassenger.transform.position = kGetonPassengerSpot.position + kGetonPassengerSpot.forward * 1f * count;        // 줄 세우기
            tPassenger.transform.position += kGetonPassengerSpot.right * UnityEngine.Random.Range(-2f, 0f);
            tPassenger.kPeopleType = diceValue;
            // Each passenger is linked to the one spawned just before it, and the first gets null.
            tPassenger.SetBusStop(this, frontPassenger);

            kPassengerList.Add(tPassenger);
            frontPassenger = tPassenger;
            count++;
        }
    }

    /// <summary>
    /// Resets to the out style first, so a freshly shown guide never starts green.
    /// </summary>
    public void ActiveGuide(bool _isActive)
    {
        BusGuideInRange(false);

        mGuideLineTrail1.gameObject.SetActive(_isActive);
        mGuideLineTrail2.gameObject.SetActive(_isActive);
    }

    public void SetCollider(bool _isActive)
    {
        mCollider.enabled = _isActive;
    }

    #region Container Interface
    /// <summary>
    /// Multiplies, over x, y and z, the clamped fraction of obj that lies inside region. For
    /// example, obj x 0 to 4 in region x -10 to 2 (centre -4) gives a delta of 4 - 2 = 2, so 1 -
    /// 2/4 = 0.5 on that axis.
    /// </summary>
    private float BoundsContainedPercentage(Bounds obj, Bounds region)
    {
        float p = 1.0f;
        for (int i = 0; i < 3; i++)
        {
            var objAxisDelta = obj.min[i] > region.center[i] ? obj.max[i] - region.max[i] : region.min[i] - obj.min[i];
            p *= Mathf.Clamp01(1.0f - objAxisDelta / obj.size[i]);
        }
        return p;
    }

    private int BoundsContainedCount(Bounds _busStop, Transform _bus)
    {
        // Corners come from the first BoxCollider in the bus hierarchy, built along the bus's own
        // axes around that box's world centre.
        BoxCollider box = _bus.GetComponentInChildren<BoxCollider>();

        var bounds = box.bounds;
        var tX = box.size.x * 0.5f;
        var tZ = box.size.z * 0.5f;

        mPlayerFourEdgePoint[0] = bounds.center - _bus.right * tX + _bus.forward * tZ;            // Left Up
        mPlayerFourEdgePoint[1] = bounds.center + _bus.right * tX + _bus.forward * tZ;            // Right Up
        mPlayerFourEdgePoint[2] = bounds.center + _bus.right * tX - _bus.forward * tZ;            // Right Down
        mPlayerFourEdgePoint[3] = bounds.center - _bus.right * tX - _bus.forward * tZ;            // Left Down

        int count = 0;

        for (int i = 0; i < mPlayerFourEdgePoint.Length; i++)
        {
            // Each corner is tested against this stop's own box.
            if (PointInOABB(mPlayerFourEdgePoint[i], mCollider))
            {
                count++;
            }
        }

        return count;
    }

    private bool PointInOABB(Vector3 point, BoxCollider box)
    {
        // Moves the point into the box's local space, scale included, and subtracts the local
        // centre, so it can be compared with half sizes. The inequalities are strict, so a corner
        // lying exactly on a face counts as outside.
        point = box.transform.InverseTransformPoint(point) - box.center;

        float halfX = (box.size.x * 0.5f);
        float halfY = (box.size.y * 0.5f);
        float halfZ = (box.size.z * 0.5f);
        if (point.x < halfX && point.x > -halfX &&
           point.y < halfY && point.y > -halfY &&
           point.z < halfZ && point.z > -halfZ)
            return true;

        else
            return false;
    }
    #endregion
}
