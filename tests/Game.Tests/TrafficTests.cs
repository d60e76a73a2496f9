using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Traffic on the example's small level (Map "Map/Town"): cars on two crossing roads, the crossroad,
/// the train, the walker and the navigation arrows, in a stage loaded as the game loads it.
/// </summary>
public class TrafficTests : GameTest
{
    static Map Town => Map.Instance;
    static Transform Bus => BusController.Instance.transform;

    /// <summary> Course 20000010 (one car, one taxi) on stage, its traffic on the road and none held. </summary>
    void Stage()
    {
        LocalInfo.selectCourse = 20000010;
        Manager.Instance.ToStage();
        Run(2f);
        for (int i = 0; i < 300 && Vehicle.kRegistList.Any(v => v.kIsWait); i++)
        {
            Run(0.1f);
        }
    }

    static TrackCurve Road(string _name) => Town.transform.Find("VehicleTrack/" + _name).GetComponent<TrackCurve>();

    static Vehicle Car(string _name) => Vehicle.kRegistList.Single(v => v.name == _name);

    static void Place(Vehicle _car, string _road, int _point)
    {
        _car.SetTrack(Road(_road), _point);
        _car.ImmediatelyStance();
    }

    static void Near(Vector3 _expected, Vector3 _actual) => Assert.True(Vector3.Distance(_expected, _actual) < 0.001f, _expected + " != " + _actual);

    static GameObject Banner(string _light) => StageUIRoot.Instance.kDriveInfo.transform.Find("TrafficLight/" + _light).gameObject;

    [Fact]
    public void MapSpawnsTheCoursesCarsOnTheRoadsAndTheyDriveOnToTheNextCurves()
    {
        Stage();
        Assert.Equal(new[] { "Car 01", "Taxi 01" }, Vehicle.kRegistList.Select(v => v.name).OrderBy(n => n));

        Dictionary<Vehicle, int> switches = Vehicle.kRegistList.ToDictionary(v => v, v => 0);
        for (int second = 0; second < 30; second++)
        {
            Dictionary<Vehicle, float> before = switches.Keys.ToDictionary(v => v, v => v.GetDistance());
            Run(1f);
            foreach (Vehicle car in switches.Keys.ToList())
            {
                Assert.Equal(Town.transform.Find("VehicleTrack"), car.kCurTrack.transform.parent);
                Near(car.kCurTrack.GetPointAtDistance(car.GetDistance()), car.transform.position);
                if (car.GetDistance() < before[car])
                {
                    switches[car]++;
                }
            }
        }
        // 200-long roads at 10 a second: every car reached an end at least once and went on.
        Assert.All(switches.Values, n => Assert.True(n >= 1));
    }

    [Fact]
    public void CrossroadReleasesOneCarAtATimeAndHoldsAllWhileTheBusIsInside()
    {
        Stage();
        Vector3 start = Bus.position;
        // In the junction's south-east quarter, clear of both roads.
        Vector3 inside = new Vector3(3.5f, 0f, -5f);
        Vehicle east = Car("Car 01"), north = Car("Taxi 01");

        // Two cars head for the junction on crossing roads while the bus waits in it: both stop at
        // its edge, and the light is green.
        Place(east, "East", 2);
        Place(north, "North", 2);
        Bus.position = inside;
        Run(0.2f);
        Assert.True(Banner("GreenEnable").activeInHierarchy);
        Run(1.3f);
        Assert.True(east.kIsWait && north.kIsWait);

        // The bus leaves: one car crosses while the other still waits.
        Bus.position = start;
        Run(0.2f);
        Vehicle first = east.kIsWait ? north : east, second = east.kIsWait ? east : north;
        Assert.False(first.kIsWait);
        Assert.True(second.kIsWait);

        // The bus drives in while a car crosses: red.
        Bus.position = inside;
        Run(0.2f);
        Assert.True(Banner("RedEnable").activeInHierarchy);
        Assert.False(Banner("GreenEnable").activeInHierarchy);
        Bus.position = start;
        Run(0.5f);
        Assert.True(second.kIsWait);

        // Once the first is past the junction's far point (25 on from its edge), the second goes.
        Run(2f);
        Assert.False(second.kIsWait);
        float at = second.GetDistance();
        Run(0.5f);
        Assert.True(second.GetDistance() > at);
    }

    [Fact]
    public void TrainCarsKeepTheirSpacingAndTrainAndWalkerStopWhileCrashed()
    {
        Stage();
        Train train = Town.GetComponentInChildren<Train>();
        People walker = Town.GetComponentInChildren<People>();
        List<Transform> cars = train.kTrailerList;
        Run(3f);

        // 6-long cars, 6 apart, along the rail (z = -40) at 10 a second.
        for (int i = 1; i < cars.Count; i++)
        {
            Assert.Equal(-40f, cars[i].position.z, 3);
            Assert.Equal(6f, cars[i - 1].position.x - cars[i].position.x, 2);
        }
        float head = cars[0].position.x;
        Vector3 step = walker.transform.position;
        Run(1f);
        Assert.Equal(10f, cars[0].position.x - head, 1);
        Assert.Equal(1.5f, Vector3.Distance(step, walker.transform.position), 1);

        // The bus stands on the rail ahead of the train: one hit stops the train while the bus stays;
        // then the bus runs into the walker, who stands still while crashed too.
        Bus.position = cars[0].position + new Vector3(12f, 0f, 0f);
        Run(4f);
        Assert.True(train.kIsCrash);
        Assert.Equal(1, PlayManager.Instance.kCrashCount);
        head = cars[0].position.x;
        Bus.position = walker.transform.position;
        Run(0.2f);
        Assert.True(walker.kIsCrash);
        step = walker.transform.position;
        Run(1f);
        Assert.Equal(head, cars[0].position.x);
        Assert.Equal(step, walker.transform.position);

        // 3 s after the bus has gone both move on.
        Bus.position = Town.RespawnSpot().position;
        Run(3.5f);
        Assert.False(train.kIsCrash || walker.kIsCrash);
        Assert.True(cars[0].position.x > head);
        Assert.NotEqual(step, walker.transform.position);
    }

    [Fact]
    public void CarsBeyondTheCullingDistanceFromTheCameraAreHiddenAndShownAgainWithin()
    {
        Stage();
        Vehicle car = Car("Car 01");
        Renderer model = car.GetComponentInChildren<Renderer>();
        Bus.position = new Vector3(0f, 0f, 400f);
        Run(1f);
        Assert.False(model.enabled);

        // Back at the start, the car just ahead on the eastbound road.
        Bus.position = Town.RespawnSpot().position;
        Place(car, "East", 2);
        Run(0.5f);
        Assert.True(model.enabled);
    }

    static List<GameObject> Arrows() => EngineHost.RootObjects().Where(o => o.GetComponent<NaviArrow>() != null).ToList();

    [Fact]
    public void NavigationLaysArrowsEvery15AlongTheTrackAndClearReturnsThemToThePool()
    {
        Stage();
        // Stop 0 is armed: track 0 runs 30 from the start spot to it.
        Assert.Equal(new[] { -60f, -45f, -30f }, Arrows().Where(a => a.activeSelf).Select(a => a.transform.position.x).OrderBy(x => x));

        Town.NaviGuideClear();
        Assert.DoesNotContain(Arrows(), a => a.activeSelf);
        Town.NaviActive(1);
        Assert.Equal(new[] { -30f, -15f, 0f, 15f, 30f }, Arrows().Where(a => a.activeSelf).Select(a => a.transform.position.x).OrderBy(x => x));
        Assert.Equal(5, Arrows().Count);

        // Out of range: nothing laid.
        Town.NaviGuideClear();
        Town.NaviActive(2);
        Assert.DoesNotContain(Arrows(), a => a.activeSelf);
    }

    [Fact]
    public void CurveMeasuresLengthAndPointsAlongItsBentPathClampedAtBothEnds()
    {
        Stage();
        TrackCurve rail = Town.transform.Find("Railway/0").GetComponent<TrackCurve>();

        // (-90, -40) to (30, -40), then south to (30, -100).
        Assert.Equal(0f, rail.ToLength(0));
        Assert.Equal(120f, rail.ToLength(1), 3);
        Assert.Equal(180f, rail.ToLength(2), 3);
        Near(new Vector3(-30f, 0f, -40f), rail.GetPointAtDistance(60f));
        Near(new Vector3(30f, 0f, -40f), rail.GetPointAtDistance(120f));
        Near(new Vector3(30f, 0f, -70f), rail.GetPointAtDistance(150f));
        Near(new Vector3(-90f, 0f, -40f), rail.GetPointAtDistance(-5f));
        Near(new Vector3(30f, 0f, -100f), rail.GetPointAtDistance(500f));
        Assert.Equal(2, rail[2].Index());
    }
}
