/*
 * Per-scene singleton that on Awake gathers vehicle track curves, spawnable track points and
 * navigation tracks from its child objects. It also fills a vehicle name pool from the selected
 * course's per-type counts and adds a ground trigger under the boundary. Once kIsOccRun is set,
 * the OccludeUpdate coroutine switches static obstacle groups and registered vehicles on or off by
 * camera angle and distance, spreading the work over several frames. FixedUpdate refreshes each
 * group's range flag only when the camera enters a new grid cell. InitVehicleGenerate spawns the
 * starting traffic after the pool manager exists and kIsOccRun is set, and NaviActive and
 * NaviGuideClear place and remove pooled guide arrows along a navigation track.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Map : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDisable, so other code must check it for null while the map is
    /// inactive.
    /// </summary>
    public static Map Instance = null;

    /// <summary>
    /// Number of vehicles InitVehicleGenerate spawns: the size of the name pool, capped at the
    /// number of spawnable track points.
    /// </summary>
    private int mRandomCarCount = 0;
    /// <summary>
    /// Next entry of mVehicleNameList to spawn; it wraps to 0, so the pool is handed out in order
    /// and then repeats.
    /// </summary>
    private int mVehicleGenIndex = 0;
    private Transform mRespawnSpot = null;

    private string[] AmbulanceNameList = new string[] {
        "Ambulance"
    };
    private string[] FireTruckNameList = new string[] {
        "FireTruck"
    };
    private string[] PoliceNameList = new string[] {
        "Police"
    };

    private string[] EmergencyAmbulanceNameList = new string[] {
        "EmergencyAmbulance"
    };
    private string[] EmergencyFireTruckNameList = new string[] {
        "EmergencyFireTruck"
    };
    private string[] EmergencyPoliceNameList = new string[] {
        "EmergencyPolice"
    };

    private string[] BusNameList = new string[] {
        "Bus 01",
        "Bus 02",
        "Bus 03",
        "Bus 04",
        "Bus 05",
        "Bus 06"
    };

    private string[] CarNameList = new string[] {
        "Car 01",
        "Car 02",
        "Car 03",
        "Car 04",
        "Car 05",
        "Car 06"
    };

    private string[] TaxiNameList = new string[] {
        "Taxi 01",
        "Taxi 02"
    };

    private string[] TruckNameList = new string[] {
        "Truck 01",
        "Truck 02",
        "Truck 03",
        "Truck 04",
        "Truck 05",
        "Truck 06"
    };

    private string[] PickupTruckNameList = new string[] {
        "Pickup Truck 01",
        "Pickup Truck 02",
        "Pickup Truck 03",
        "Pickup Truck 04",
        "Pickup Truck 05",
        "Pickup Truck 06"
    };

    private string[] SUVNameList = new string[] {
        "SUV 01",
        "SUV 02",
        "SUV 03"
    };

    private string[] MuscleNameList = new string[] {
        "Muscle Car 01",
        "Muscle Car 02",
        "Muscle Car 03"
    };

    private string[] CampingCarNameList = new string[] {
        "Camping Car 01",
        "Camping Car 02"
    };

    private string[] EmptyContainerNameList = new string[] {
        "Container 01",
        "Container 02",
        "Container 03",
        "Container Empty 01",
        "Container Empty 02",
        "Container Empty 03"
    };

    private string[] FillContainerNameList = new string[] {
        "Container Log 01",
        "Container Log 02",
        "Container Log 03",
        "Container Tanker 01",
        "Container Tanker 02",
        "Container Tanker 03"
    };

    /// <summary>
    /// Curves flagged kIsRespawn; RandomRespawn picks among their first points and SetNextRespawn
    /// links them after another curve.
    /// </summary>
    private List<TrackCurve> mTrackRespawnList = new List<TrackCurve>();
    public List<CurvePoint> kRespawnPointList = new List<CurvePoint>();

    /// <summary>
    /// Points on non-static curves that are not on layer 11; InitVehicleGenerate chooses its
    /// starting spawn positions from these.
    /// </summary>
    private List<CurvePoint> mTrackPointList = new List<CurvePoint>();

    /// <summary>
    /// Navigation tracks, indexed by their child name, which NaviActive receives as _index.
    /// </summary>
    private List<TrackCurve> mNaviTrackList = new List<TrackCurve>();
    /// <summary>
    /// Arrows currently taken from the pool; NaviGuideClear returns them and NearNavClose searches
    /// them.
    /// </summary>
    private List<GameObject> mNavArrowList = new List<GameObject>();

    /// <summary>
    /// Scratch list for InitVehicleGenerate; a point is removed once it has been tried, so no point
    /// is tried twice.
    /// </summary>
    private List<CurvePoint> mInitRespawnList = new List<CurvePoint>();

    /// <summary>
    /// One entry per vehicle to spawn, built by the AddVehicleList calls in Awake in their fixed
    /// order.
    /// </summary>
    private List<string> mVehicleNameList = new List<string>();

    #region 장애물 은폐율 컬링
    /// <summary>
    /// Grid size used for the size of the ground trigger made in Awake.
    /// </summary>
    public int kOccColumnCount = 10;
    public int kOccRowCount = 10;

    [HideInInspector][SerializeField]
    public List<GameData.OccData> kStaticOccList = new List<GameData.OccData>();
    
    /// <summary>
    /// Last camera cell seen by FixedUpdate. Starting at int.MaxValue makes sure the first
    /// FixedUpdate after kIsOccRun is set always refreshes the range flags.
    /// </summary>
    int oldOccuIndexX = int.MaxValue;
    int oldOccuIndexZ = int.MaxValue;
    #endregion

    /// <summary>
    /// Scratch list reused by RandomRespawn on each call.
    /// </summary>
    private List<CurvePoint> mRespawnPoint = new List<CurvePoint>();

    void Awake()
    {
        Instance = this;

        // The map root is forced to the origin, so the local positions of its children are also
        // world positions.
        transform.position = Vector3.zero;

        // Finds curves anywhere under the VehicleTrack child; Awake throws if that child is
        // missing.
        TrackCurve[] trackCurveArray = transform.Find("VehicleTrack").GetComponentsInChildren<TrackCurve>();
        for (int i = 0; i < trackCurveArray.Length; ++i)
        {
            if (trackCurveArray[i].kIsRespawn == true)
            {
                mTrackRespawnList.Add(trackCurveArray[i]);
                // The curve's indexer at 0 gives its first point, which is the respawn point for
                // that curve.
                kRespawnPointList.Add(trackCurveArray[i][0]);
            }
        }

        // Runs after the respawn list is complete and is called on every curve, whether or not it
        // is a respawn curve.
        for (int i = 0; i < trackCurveArray.Length; ++i)
        {
            trackCurveArray[i].RespawnUpdate();
        }

        CurvePoint[] TrackPointArray = transform.Find("VehicleTrack").GetComponentsInChildren<CurvePoint>();
        for (int i = 0; i < TrackPointArray.Length; ++i)
        {
            // Points on static curves and points on layer 11 can never be starting spawn
            // positions.
            if(TrackPointArray[i].curve.kIsStatic == false && TrackPointArray[i].gameObject.layer != 11)
            {
                mTrackPointList.Add(TrackPointArray[i]);
            }
        }

        Transform naviTrackRoot = transform.Find("NaviTrack");
        // The NaviTrack children must be named "0" up to childCount-1, because each one is looked
        // up by its index string.
        for ( int i = 0; i < naviTrackRoot.childCount; ++i)
        {
            mNaviTrackList.Add(naviTrackRoot.Find(i.ToString()).GetComponent<TrackCurve>());
        }

        // The per-type counts come from the table entry for the selected course.
        DT_VehicleData_Info vehicleInfo = CDT_VehicleData_Manager.Instance.GetInfo(LocalInfo.selectCourse);

        AddVehicleList(CarNameList, vehicleInfo.Car);
        AddVehicleList(BusNameList, vehicleInfo.Bus);
        AddVehicleList(TaxiNameList, vehicleInfo.Taxi);
        AddVehicleList(TruckNameList, vehicleInfo.Truck);
        AddVehicleList(PickupTruckNameList, vehicleInfo.PickupTruck);
        AddVehicleList(SUVNameList, vehicleInfo.SUV);
        AddVehicleList(MuscleNameList, vehicleInfo.Muscle);
        AddVehicleList(CampingCarNameList, vehicleInfo.Camping);
        AddVehicleList(EmptyContainerNameList, vehicleInfo.EmptyContainer);
        AddVehicleList(FillContainerNameList, vehicleInfo.FillContainer);
        AddVehicleList(AmbulanceNameList, vehicleInfo.Ambulance);
        AddVehicleList(FireTruckNameList, vehicleInfo.FireTruck);
        AddVehicleList(PoliceNameList, vehicleInfo.Police);
        AddVehicleList(EmergencyAmbulanceNameList, vehicleInfo.EmergencyAmbulance);
        AddVehicleList(EmergencyFireTruckNameList, vehicleInfo.EmergencyFireTruck);
        AddVehicleList(EmergencyPoliceNameList, vehicleInfo.EmergencyPolice);

        // Example: with 40 names in the pool and 25 usable track points, 25 vehicles are spawned.
        mRandomCarCount = mVehicleNameList.Count;
        if (mTrackPointList.Count < mRandomCarCount)
        {
            mRandomCarCount = mTrackPointList.Count;
        }

        mRespawnSpot = transform.Find("BusStart");

        Transform boundery = transform.Find("Boundery");
        boundery.localPosition = Vector3.zero;

        // Ground trigger under the boundary, sized from the grid. A 10 by 10 grid gives 10*25+200
        // = 450 units on each side. It sits 10 units below the origin on the area layer.
        GameObject oneMillionDownload = new GameObject();
        oneMillionDownload.name = "OneMillionDownload";
        oneMillionDownload.transform.parent = boundery;
        oneMillionDownload.transform.localPosition = new Vector3(0, -10, 0);
        oneMillionDownload.transform.localRotation = Quaternion.identity;
        oneMillionDownload.transform.localScale = new Vector3((kOccColumnCount * 5f * 5f) + 200, 1, (kOccRowCount * 5f * 5f) + 200);
        oneMillionDownload.layer = StageDef.LAYER_AREA;
        oneMillionDownload.AddComponent<BounderyArea>();
        oneMillionDownload.AddComponent<BoxCollider>();

        // The coroutine waits until kIsOccRun is set, so it can be started here before culling is
        // switched on.
        StartCoroutine(OccludeUpdate());
    }

    void OnDisable()
    {
        // Stops the culling loop and any spawning still running, so neither one keeps using
        // Instance after the map is disabled.
        StopAllCoroutines();
        Instance = null;
    }

    /// <summary>
    /// Adds _count names by cycling through _list. Example: TaxiNameList with _count 5 gives Taxi
    /// 01, Taxi 02, Taxi 01, Taxi 02, Taxi 01. A count of 0 adds nothing.
    /// </summary>
    public void AddVehicleList(string[] _list, int _count)
    {
        if (_count == 0)
        {
            return;
        }

        int index = 0;
        for (int i = 0; i < _count; ++i)
        {
            mVehicleNameList.Add(_list[index]);
            ++index;

            if (index >= _list.Length)
            {
                index = 0;
            }
        }
    }

    /// <summary>
    /// Moves _tf onto the middle trace of the arrow that is nearest to it and turns _tf to face the
    /// arrow's direction along the track.
    /// </summary>
    public void NearNavClose(Transform _tf)
    {
        int index = 0;
        float dist = float.PositiveInfinity;
        for (int i = 0; i < mNavArrowList.Count; ++i)
        {
            float d = Vector3.Distance(mNavArrowList[i].transform.position, _tf.position);
            // If two arrows are at the same distance, the first one in the list wins, because the
            // comparison is strict.
            if (dist > d)
            {
                dist = d;
                index = i;
            }
        }

        NaviArrow navi = mNavArrowList[index].GetComponent<NaviArrow>();

        _tf.forward = navi.Forward();
        _tf.position = navi.Position();
    }

    /// <summary>
    /// Places one pooled arrow every 15 units from the start of the chosen track. An index that is
    /// out of range does nothing.
    /// </summary>
    public void NaviActive(int _index)
    {
        if(mNaviTrackList.Count == 0)
        {
            return;
        }
        if(mNaviTrackList.Count <= _index)
        {
            return;
        }
        TrackCurve curve = mNaviTrackList[_index];

        float distance = 15;

        // The loop runs lastIndex+1 times, where lastIndex is the track length divided by 15 and
        // truncated. Example: a length of 40 gives lastIndex 2, so arrows sit at 0, 15 and 30; a
        // length of 45 also adds one at 45.
        for (int j = 0, lastIndex = (int)(curve.ToLength(curve.pointCount - 1) / distance); j < lastIndex + 1; ++j)
        {
            GameObject obj = PoolManager.Instance.Pop("Effect/NaviArrow", null);

            NaviArrow navi = obj.GetComponent<NaviArrow>();
            navi.SetTrack(mNaviTrackList[_index], j * distance);
            navi.kIsPlay = true;
            // The Contains check keeps one entry per object, so a pooled arrow handed out again is
            // not added twice.
            if(mNavArrowList.Contains(obj) == false)
            {
                mNavArrowList.Add(obj);
            }
        }
    }

    /// <summary>
    /// Returns every arrow that NaviActive placed to the pool and empties the list.
    /// </summary>
    public void NaviGuideClear()
    {
        for(int i = 0; i < mNavArrowList.Count; ++i)
        {
            PoolManager.Instance.Push(mNavArrowList[i].gameObject);
        }
        mNavArrowList.Clear();
    }

    #region 장애물 은폐율 컬링
    /// <summary>
    /// The counter is never reset between passes, so yields happen after every CULL_ONE_FRAME_COUNT
    /// items in total, counted across both loops and across passes.
    /// </summary>
    private int mOccludeComputeCount = 0;
    /// <summary>
    /// Returns true on every _max-th call. Example: with _max 3, calls 1 and 2 return false and
    /// call 3 returns true and resets the counter.
    /// </summary>
    private bool AddOccludeCompute(int _max)
    {
        ++mOccludeComputeCount;
        if (mOccludeComputeCount >= _max)
        {
            mOccludeComputeCount = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// kIsOccRun gates the FixedUpdate range pass, the culling coroutine and the initial spawning.
    /// </summary>
    public bool kIsOccGrid = false;
    public bool kIsOccRun = false;

    /// <summary>
    /// Sets each static group's range flag from its distance to the camera. OccludeUpdate uses that
    /// flag.
    /// </summary>
    void FixedUpdate()
    {
        if (kIsOccRun == false)
        {
            return;
        }

        Vector3 camPos = Camera.main.transform.position;

        // The cast truncates toward zero, so negative coordinates map to the same cell as the
        // positive side. Cell 0 therefore spans OCCULDE_SIZE on both sides of the origin.
        int camX = (int)(camPos.x / StageDef.OCCULDE_SIZE);
        int camZ = (int)(camPos.z / StageDef.OCCULDE_SIZE);

        // Skips the distance pass while the camera stays in the same cell; range flags only change
        // when the camera crosses a cell edge.
        if(oldOccuIndexX == camX && oldOccuIndexZ == camZ)
        {
            return;
        }

        oldOccuIndexX = camX;
        oldOccuIndexZ = camZ;

        for (int i = 0; i < kStaticOccList.Count; ++i)
        {
            GameData.OccData data = kStaticOccList[i];

            float dist = Vector3.Distance(data.center, camPos);
            if (dist < StageDef.CULL_STRUCT_RENDERER_DIST)
            {
                data.range = true;
            }
            else
            {
                data.range = false;
            }
        }
    }

    /// <summary>
    /// Runs forever once kIsOccRun is set. The camera and bus positions are read once per pass, at
    /// its start.
    /// </summary>
    IEnumerator OccludeUpdate()
    {
        while (kIsOccRun == false)
        {
            yield return null;
        }
        while (true)
        {
            Vector3 camForward = Camera.main.transform.forward;
            Vector3 camPos = Camera.main.transform.position;
            Vector3 busPos = BusController.Instance.transform.position;

            // Yields a frame when there are no groups, so a pass over empty lists cannot loop
            // without returning.
            if(kStaticOccList.Count == 0)
            {
                yield return null;
            }
            for (int i = 0; i < kStaticOccList.Count; ++i)
            {
                GameData.OccData data = kStaticOccList[i];

                List<BaseUnit> unitList = data.unitList;

                // Groups out of range are hidden. Groups in range are hidden only when they lie
                // outside CULL_CAM_ANGLE of the camera's forward direction and farther than
                // CULL_BACK_DIST; otherwise they are shown.
                if(data.range)
                {
                    float angle = Vector3.Angle(camForward, data.center - camPos);
                    if (angle > StageDef.CULL_CAM_ANGLE)
                    {
                        float dist = Vector3.Distance(data.center, camPos);
                        if (dist > StageDef.CULL_BACK_DIST)
                        {
                            // data.on records the current active state, so SetActive runs only
                            // when that state changes.
                            if (data.on)
                            {
                                for (int j = 0; j < unitList.Count; ++j)
                                {
                                    unitList[j].gameObject.SetActive(false);
                                }
                                data.on = false;
                            }
                        }
                        else if (!data.on)
                        {
                            for (int j = 0; j < unitList.Count; ++j)
                            {
                                unitList[j].gameObject.SetActive(true);
                            }
                            data.on = true;
                        }
                    }
                    else if (!data.on)
                    {
                        for (int j = 0; j < unitList.Count; ++j)
                        {
                            unitList[j].gameObject.SetActive(true);
                        }
                        data.on = true;
                    }
                }
                else if (data.on)
                {
                    for (int j = 0; j < unitList.Count; ++j)
                    {
                        unitList[j].gameObject.SetActive(false);
                    }
                    data.on = false;
                }
                // Only active groups have their collision updated; their units can be hit only
                // while the group center is within COLLISION_CULL_DIST of the bus.
                if(data.on)
                {
                    float dist = Vector3.Distance(data.center, busPos);
                    if (dist < StageDef.COLLISION_CULL_DIST)
                    {
                        for (int j = 0; j < unitList.Count; ++j)
                        {
                            unitList[j].SetHitable(true);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < unitList.Count; ++j)
                        {
                            unitList[j].SetHitable(false);
                        }
                    }
                }

                if (AddOccludeCompute(StageDef.CULL_ONE_FRAME_COUNT))
                {
                    yield return null;
                }
            }
            // Same guard as for the groups: with no vehicles, a frame is still yielded.
            if(Vehicle.kRegistList.Count == 0)
            {
                yield return null;
            }
            for (int i = 0; i < Vehicle.kRegistList.Count; ++i)
            {
                Vehicle vehicle = Vehicle.kRegistList[i];

                // Crashed vehicles and vehicles without a current track keep their current
                // visibility.
                if (vehicle.kIsCrash == true)
                    continue;

                if (vehicle.kCurTrack == null)
                    continue;

                Vector3 pos = vehicle.transform.position;
                float dist = Vector3.Distance(pos, camPos);

                // A vehicle within render distance is hidden only if it is outside the camera
                // angle and also past CULL_BACK_DIST. Beyond render distance it is always hidden.
                if (dist < StageDef.CULL_VEHICLE_RENDERER_DIST)
                {
                    float angle = Vector3.Angle(camForward, pos - camPos);
                    if (angle > StageDef.CULL_CAM_ANGLE && dist > StageDef.CULL_BACK_DIST)
                    {
                        vehicle.SetVisible(false);
                    }
                    else
                    {
                        vehicle.SetVisible(true);
                    }
                }
                else
                {
                    vehicle.SetVisible(false);
                }

                if(AddOccludeCompute(StageDef.CULL_ONE_FRAME_COUNT))
                {
                    yield return null;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Starts spawning mRandomCarCount vehicles; the spawning waits until PoolManager exists and
    /// kIsOccRun is set.
    /// </summary>
    public void InitVehicleGenerate()
    {
        StartCoroutine(InitVehicleGenerate(mRandomCarCount));
    }

    IEnumerator InitVehicleGenerate(int _count)
    {
        while (PoolManager.Instance == null)
        {
            yield return null;
        }
        while(kIsOccRun == false)
        {
            yield return null;
        }

        mInitRespawnList.Clear();
        // The global vehicle registry is emptied before spawning, so the distance checks below
        // only see vehicles spawned by this run.
        Vehicle.kRegistList.Clear();

        Transform bus = BusController.Instance.transform;

        // Candidates are the stored track points within VEHICLE_RANGE_OUT_DIST of the bus.
        for (int i = 0; i < mTrackPointList.Count; ++i)
        {
            CurvePoint point = mTrackPointList[i];

            float dist = Vector3.Distance(point.transform.position, bus.position);
            if(dist > StageDef.VEHICLE_RANGE_OUT_DIST)
            {
                continue;
            }
            if (point.gameObject.layer == 11)
            {
                continue;
            }
            mInitRespawnList.Add(point);
        }
        // With no candidates near the bus, nothing is spawned.
        if (mInitRespawnList.Count == 0)
        {
            yield break;
        }
        for (int i = 0; i < _count; ++i)
        {
            int oldCount = Vehicle.kRegistList.Count;
            // Retries random points, one try per frame, until one is at least 10 units from every
            // registered vehicle. Each point is tried once; when none is left, no more are spawned.
            while(oldCount == Vehicle.kRegistList.Count && mInitRespawnList.Count > 0)
            {
                int selectIndex = Random.Range(0, mInitRespawnList.Count);
                CurvePoint point = mInitRespawnList[selectIndex];
                mInitRespawnList.RemoveAt(selectIndex);

                bool apply = true;
                for (int j = 0; j < Vehicle.kRegistList.Count; ++j)
                {
                    if (Vector3.Distance(point.position, Vehicle.kRegistList[j].transform.position) < 10)
                    {
                        apply = false;
                        break;
                    }
                }
                if (apply)
                {
                    // Names are taken in pool order, not at random, so the mix of types follows
                    // the order of the AddVehicleList calls.
                    string name = mVehicleNameList[mVehicleGenIndex];

                    Vehicle vehicle = PoolManager.Instance.GetVehicle(name);
                    Vehicle.kRegistList.Add(vehicle);
                    // The vehicle is placed on the chosen point's curve at that point's index and
                    // then set into its pose right away.
                    vehicle.SetTrack(point.curve, point.Index());
                    vehicle.ImmediatelyStance();

                    mVehicleGenIndex++;
                    if (mVehicleNameList.Count <= mVehicleGenIndex)
                    {
                        mVehicleGenIndex = 0;
                    }

                    
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Returns the "BusStart" child found in Awake, or null if it was missing.
    /// </summary>
    public Transform RespawnSpot()
    {
        return mRespawnSpot;
    }

    /// <summary>
    /// Picks at random among respawn curves whose first point is within VEHICLE_RANGE_RESPAWN_DIST
    /// of the bus. It returns null when none is close enough.
    /// </summary>
    public CurvePoint RandomRespawn()
    {
        Transform bus = BusController.Instance.transform;

        mRespawnPoint.Clear();
        for (int i = 0; i < mTrackRespawnList.Count; ++i)
        {
            CurvePoint point = mTrackRespawnList[i][0]; //상행의 시작 리스폰 포인트만 사용
            float dist = Vector3.Distance(point.transform.position, bus.position);
            if (dist < StageDef.VEHICLE_RANGE_RESPAWN_DIST)
            {
                mRespawnPoint.Add(point);
            }
        }
        if (mRespawnPoint.Count == 0)
        {
            return null;
        }

        int index = Random.Range(0, mRespawnPoint.Count);
        return mRespawnPoint[index];
    }

    /// <summary>
    /// Appends every respawn curve to _curve's successors. Calling it twice on the same curve adds
    /// them twice.
    /// </summary>
    public void SetNextRespawn(TrackCurve _curve)
    {
        for (int i = 0; i < mTrackRespawnList.Count; ++i)
        {
            _curve.kNextCurves.Add(mTrackRespawnList[i]);
        }
    }
}
