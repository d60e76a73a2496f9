/*
 * Numbers its child bus stops in hierarchy order at Awake and registers each in the shared stop
 * list. It also records the indices of the stops that take passengers.
 */
using UnityEngine;

public class BusStopGroup : MonoBehaviour
{
    public BusStopGroup() { }

    private void Awake()
    {
        BusStop[] busStopArr = GetComponentsInChildren<BusStop>();

        for (int i = 0; i < busStopArr.Length; i++)
        {
            BusStop busStop = busStopArr[i];
            busStop.kIndex = i;

            BusStop.kRegistList.Add(busStop);

            if (busStop.kIsNoPassenger) continue;
            BusStop.kPasBusStopList.Add(busStop.kIndex);
        }
    }

    private void OnDisable()
    {
    }

    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() { }
}
