using UnityEngine;

/// <summary>
/// The prefabs the code loads by Resources path: blank placeholder models carrying the scripts the
/// code expects on them and the references their inspector fields would hold, and a small level.
/// </summary>
public static partial class ExampleGame
{
    /// <summary>
    /// Traffic model names as Map lists them: (name, count) gives "name 01" .. "name 0count".
    /// </summary>
    static readonly (string name, int count)[] TRAFFIC_SERIES =
    {
        ("Bus", 6), ("Car", 6), ("Taxi", 2), ("Truck", 6), ("Pickup Truck", 6), ("SUV", 3), ("Muscle Car", 3),
        ("Camping Car", 2), ("Container", 3), ("Container Empty", 3), ("Container Log", 3), ("Container Tanker", 3),
    };
    static readonly string[] TRAFFIC_SINGLES =
    {
        "Ambulance", "FireTruck", "Police", "EmergencyAmbulance", "EmergencyFireTruck", "EmergencyPolice",
    };

    const int PASSENGER_MODELS = 16;

    static void RegisterPrefabs()
    {
        EngineHost.RegisterPrefab("Map/Town", BuildTown);
        EngineHost.RegisterPrefab("Effect/NaviArrow", BuildNaviArrow);

        for (int i = 0; i < CDT_BusData_Manager.Instance.GetInfoSize(); i++)
        {
            string name = CDT_BusData_Manager.Instance.GetInfoByIndex(i).Prefab;
            EngineHost.RegisterPrefab(PathDef.MODEL + name, () => BuildBus(name));
        }
        foreach ((string series, int count) in TRAFFIC_SERIES)
        {
            for (int i = 1; i <= count; i++)
            {
                RegisterCar(series + " " + i.ToString("00"));
            }
        }
        foreach (string name in TRAFFIC_SINGLES)
        {
            RegisterCar(name);
        }
        for (int i = 0; i < PASSENGER_MODELS; i++)
        {
            string name = "Passenger" + i;
            EngineHost.RegisterPrefab(PathDef.MODEL + name, () => BuildPassenger(name));
        }
    }

    static void RegisterCar(string _name)
    {
        EngineHost.RegisterPrefab(PathDef.MODEL + _name, () => BuildCar(_name));
    }

    static BoxCollider Box(GameObject _go, Vector3 _center, Vector3 _size)
    {
        BoxCollider box = _go.AddComponent<BoxCollider>();
        box.center = _center;
        box.size = _size;
        return box;
    }

    /// <summary>
    /// Player bus: the bus box first (BusStop measures parking with it), then the door and brake-light
    /// spots. It faces +z; the doors are on its right.
    /// </summary>
    static GameObject BuildBus(string _name)
    {
        GameObject bus = new GameObject(_name);
        bus.layer = GameManager.LAYER_MASK_PLAYER;
        GameObject body = Part(bus, "Body", Vector3.zero);
        body.layer = GameManager.LAYER_MASK_PLAYER;
        Box(body, new Vector3(0f, 1.5f, 0f), new Vector3(2.5f, 3f, 10f));
        bus.AddComponent<Rigidbody>().isKinematic = true;

        BusModel model = bus.AddComponent<BusModel>();
        model.kEntrance = Part(bus, "Entrance", new Vector3(1.5f, 0f, 3f)).transform;
        model.kExit = Part(bus, "Exit", new Vector3(1.5f, 0f, -2f)).transform;
        model.kBreakLight = Part(bus, "BreakLight", new Vector3(0f, 1f, -5f));
        return bus;
    }

    static GameObject BuildCar(string _name)
    {
        GameObject car = new GameObject(_name);
        car.layer = GameManager.LAYER_MASK_VEHICLE;
        bool container = _name.StartsWith("Container");
        bool truck = _name.Contains("Truck");
        bool large = container || truck || _name.StartsWith("Bus");
        Box(car, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, large ? 8f : 4.5f));
        Part<Renderer>(car, "Model", Vector3.zero);
        Vehicle vehicle = car.AddComponent<Vehicle>();
        vehicle.kHornType = container ? Vehicle.Horn.Container : truck ? Vehicle.Horn.Truck : Vehicle.Horn.Car;
        return car;
    }

    static GameObject BuildPassenger(string _name)
    {
        GameObject passenger = new GameObject(_name);
        passenger.AddComponent<Animator>();
        Box(passenger, new Vector3(0f, 0.9f, 0f), new Vector3(0.6f, 1.8f, 0.6f));
        passenger.AddComponent<Passenger>();
        return passenger;
    }

    /// <summary>
    /// Three trace sprites, the number NaviArrow places.
    /// </summary>
    static GameObject BuildNaviArrow()
    {
        NaviArrow arrow = Root<NaviArrow>("NaviArrow");
        for (int i = 0; i < 3; i++)
        {
            arrow.kTraceUnitList.Add(Part<SpriteRenderer>(arrow.gameObject, "Trace" + i, Vector3.zero).gameObject);
        }
        return arrow.gameObject;
    }

    //=========================================================
    // The level
    //=========================================================

    /// <summary>
    /// Bus lane: eastbound along z = -3, from the start spot to stop 0, over the crossroad at the
    /// origin to stop 1.
    /// </summary>
    static readonly Vector3 BUS_START = new Vector3(-60f, 0f, -3f);
    static readonly Vector3 STOP0 = new Vector3(-30f, 0f, -3f);
    static readonly Vector3 STOP1 = new Vector3(30f, 0f, -3f);
    static readonly Quaternion EAST = Quaternion.Euler(0f, 90f, 0f);

    /// <summary>
    /// Map "Map/Town": two traffic roads crossing at a crossroad at the origin (eastbound on z = 3,
    /// northbound on x = -3), both respawn curves that continue at each other; every traffic point is
    /// at least 10 apart, and each road has a point just past the junction, where a crossing car
    /// counts as through. A navigation track per stop, the bus start spot and two stops; a train on
    /// its railway, a walking pedestrian and a speed bump on the bus lane.
    /// </summary>
    static GameObject BuildTown()
    {
        Map map = Root<Map>("Town");
        GameObject root = map.gameObject;

        GameObject traffic = Part(root, "VehicleTrack", Vector3.zero);
        TrackCurve east = Track(traffic, "East",
            new Vector3(-100f, 0f, 3f), new Vector3(-50f, 0f, 3f), new Vector3(-15f, 0f, 3f),
            new Vector3(10f, 0f, 3f), new Vector3(50f, 0f, 3f), new Vector3(100f, 0f, 3f));
        TrackCurve north = Track(traffic, "North",
            new Vector3(-3f, 0f, -100f), new Vector3(-3f, 0f, -50f), new Vector3(-3f, 0f, -15f),
            new Vector3(-3f, 0f, 10f), new Vector3(-3f, 0f, 50f), new Vector3(-3f, 0f, 100f));
        east.kIsRespawn = true;
        north.kIsRespawn = true;
        east.kAttentionCurves.Add(north);
        north.kAttentionCurves.Add(east);

        CrossRoad cross = Part<CrossRoad>(root, "CrossRoad", Vector3.zero);
        cross.gameObject.AddComponent<Rigidbody>();
        Box(cross.gameObject, new Vector3(0f, 3f, 0f), new Vector3(16f, 6f, 16f));

        GameObject navi = Part(root, "NaviTrack", Vector3.zero);
        Track(navi, "0", BUS_START, STOP0);
        Track(navi, "1", STOP0, new Vector3(0f, 0f, -3f), STOP1);

        Part(root, "BusStart", BUS_START).transform.rotation = EAST;

        GameObject stops = Part<BusStopGroup>(root, "BusStops", Vector3.zero).gameObject;
        Stop(stops, "BusStop0", STOP0);
        Stop(stops, "BusStop1", STOP1);

        BuildTrain(root);

        // A pedestrian on the pavement south of the bus lane, walking east and back.
        GameObject walker = Part(root, "Walker", new Vector3(-40f, 0f, -12f));
        walker.transform.rotation = EAST;
        walker.AddComponent<Animator>();
        Box(walker, new Vector3(0f, 0.9f, 0f), new Vector3(0.6f, 1.8f, 0.6f));
        walker.AddComponent<People>().kState = People.State.Walk;

        // A speed bump across the bus lane between the crossroad and stop 1 (a trigger, as SpeedBump
        // takes OnTriggerEnter).
        GameObject bump = Part<SpeedBump>(root, "SpeedBump", new Vector3(15f, 0f, -3f)).gameObject;
        Box(bump, new Vector3(0f, 0.25f, 0f), new Vector3(1f, 0.5f, 5f)).isTrigger = true;
        return root;
    }

    /// <summary>
    /// A railway south of the town, bent at its east end and starting over at its west end, with a
    /// train of three 6-long cars on it. The cars stand beside the train's root, which Train moves
    /// onto the middle car after placing them; the root's kinematic body and box, over the three
    /// cars on the straight, take the hits.
    /// </summary>
    static void BuildTrain(GameObject _map)
    {
        TrackCurve rail = Track(Part(_map, "Railway", Vector3.zero), "0",
            new Vector3(-90f, 0f, -40f), new Vector3(30f, 0f, -40f), new Vector3(30f, 0f, -100f));
        rail.kNextCurves.Add(rail);

        Train train = Part<Train>(_map, "Train", Vector3.zero);
        train.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Box(train.gameObject, new Vector3(0f, 1.5f, 0f), new Vector3(18f, 3f, 3f));
        train.kCurTrack = rail;
        for (int i = 0; i < 3; i++)
        {
            GameObject car = Part(_map, "TrainCar" + i, Vector3.zero);
            Box(car, new Vector3(0f, 1.5f, 0f), new Vector3(3f, 3f, 6f));
            train.kTrailerList.Add(car.transform);
        }
    }

    /// <summary>
    /// A curve through the given world points (the map sits at the origin), one CurvePoint child each.
    /// </summary>
    static TrackCurve Track(GameObject _parent, string _name, params Vector3[] _points)
    {
        TrackCurve curve = Part<TrackCurve>(_parent, _name, Vector3.zero);
        for (int i = 0; i < _points.Length; i++)
        {
            Part<CurvePoint>(curve.gameObject, "P" + i, _points[i]);
        }
        return curve;
    }

    /// <summary>
    /// A stop box on the bus lane, facing east, with room for a 10 x 2.5 bus; riders queue on the
    /// pavement to the bus's right and walk off along it.
    /// </summary>
    static void Stop(GameObject _group, string _name, Vector3 _pos)
    {
        GameObject stop = Part(_group, _name, _pos);
        stop.transform.rotation = EAST;
        Box(stop, new Vector3(0f, 3f, 0f), new Vector3(5f, 6f, 14f));
        stop.AddComponent<BusStop>();
        Part(stop, "GetInPassenger", new Vector3(4.5f, 0f, 3f));
        Part(stop, "GetOutPassenger", new Vector3(4.5f, 0f, -3f));
    }
}
