/*
 * Works as a trigger-based intersection that lets waiting AI vehicles cross one at a time and
 * tells the player's UI whether the crossing is clear. Vehicles entering in Goto mode are held and
 * queued. While no emergency count is set and the player is outside, each Update releases the
 * first queued vehicle that does not conflict with those already crossing. Crossing vehicles drop
 * out when their distance passes their crossing end length or when they leave the trigger. The
 * player sees green only when every crossing vehicle is waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrossRoad : MonoBehaviour
{
    public static List<CrossRoad> kRegistList = new List<CrossRoad>();

    private bool mIsInPlayer;
    private int mEmergencyCount;
    private List<Vehicle> mWaitVehicleList = new List<Vehicle>();   // 크로스로드를 빠져나가려는 차량들
    private List<Vehicle> mPlayVehicleList = new List<Vehicle>();
    /// <summary>
    /// Handed to each entering vehicle and then advanced. It goes back to int.MinValue whenever no
    /// vehicle is crossing.
    /// </summary>
    private int mEnterTicket = int.MinValue;                        // 로드에 진입한 순서

    private void Awake()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = true;

        BoxCollider collider = GetComponent<BoxCollider>();
        collider.isTrigger = true;

        gameObject.layer = GameManager.LAYER_MASK_ROAD;
    }

    void Start() { }

    public void Reset()
    {
        mEmergencyCount = 0;
    }

    private void OnEnable()
    {
        kRegistList.Add(this);
    }

    private void OnDisable()
    {
        kRegistList.Remove(this);
    }

    /// <summary>
    /// Returns false when any vehicle now crossing is on a track listed in this vehicle's attention
    /// curves.
    /// </summary>
    private bool GotoCross(Vehicle _vehicle)
    {
        List<TrackCurve> tAttentionList = _vehicle.kCurTrack.kAttentionCurves;

        for (int i = 0; i < mPlayVehicleList.Count; i++)
        {
            Vehicle vehicle = mPlayVehicleList[i];

            if (tAttentionList.Contains(vehicle.kCurTrack))
            {
                return false;
            }
        }

        return true;
    }

    public void OutVehicle(Vehicle _vehicle)
    {
        mWaitVehicleList.Remove(_vehicle);
        mPlayVehicleList.Remove(_vehicle);
    }

    private void Update()
    {
        if (mPlayVehicleList.Count == 0)
        {
            mEnterTicket = int.MinValue;
        }

        for (int i = 0; i < mPlayVehicleList.Count; i++)
        {
            var vehicle = mPlayVehicleList[i];
            if (vehicle.kCrossEndLen < vehicle.GetDistance())
            {
                // Stepping i back after RemoveAt keeps the next element from being skipped.
                mPlayVehicleList.RemoveAt(i);
                i--;
            }
        }

        // While the player is inside, green is re-sent every frame; red is sent only on entry.
        if (mIsInPlayer && IsGreenLight())
        {
            StageUIRoot.Instance.kDriveInfo.TrafficLight(this, UIDriveInfo.LightColor.Green);
        }

        if (mEmergencyCount > 0 || mIsInPlayer) return;

        for (int i = 0; i < mWaitVehicleList.Count; i++)
        {
            Vehicle vehicle = mWaitVehicleList[i];

            if (GotoCross(vehicle))
            {
                mPlayVehicleList.Add(vehicle);
                vehicle.Wait(false);

                // Removing during the loop is harmless because the method returns straight after,
                // admitting one vehicle per frame.
                mWaitVehicleList.Remove(vehicle);
                return; // 한번에 하나
            }
        }
    }

    private void OnTriggerExit(Collider _col)
    {
        if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER)
        {
            mIsInPlayer = false;
        }

        if (_col.gameObject.layer == GameManager.LAYER_MASK_VEHICLE)
        {
            Vehicle vehicle = _col.GetComponent<Vehicle>();
            if (vehicle == null) return;

            vehicle.OutCrossRoad();
            mPlayVehicleList.Remove(vehicle);
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        if (_col.gameObject.layer == GameManager.LAYER_MASK_VEHICLE)
        {
            Vehicle vehicle = _col.GetComponent<Vehicle>();
            if (vehicle == null) return;

            if (vehicle.kActType == Vehicle.ActiveType.Goto)
            {
                vehicle.Wait(true);
                // Inserting at Count appends, so the queue keeps arrival order.
                mWaitVehicleList.Insert(mWaitVehicleList.Count, vehicle);
            }

            vehicle.InCrossRoad(mEnterTicket);

            mEnterTicket++;
            // Wraps before the increment can overflow, so the next ticket after int.MaxValue is
            // int.MinValue.
            if (mEnterTicket >= int.MaxValue) mEnterTicket = int.MinValue;
        }

        if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER)
        {
            mIsInPlayer = true;

            if (IsGreenLight())
            {
                StageUIRoot.Instance.kDriveInfo.TrafficLight(this, UIDriveInfo.LightColor.Green);
            }
            else
            {
                StageUIRoot.Instance.kDriveInfo.TrafficLight(this, UIDriveInfo.LightColor.Red);
            }
        }
    }

    /// <summary>
    /// An empty crossing list counts as green.
    /// </summary>
    private bool IsGreenLight()
    {
        for (int i = 0; i < mPlayVehicleList.Count; i++)
        {
            var vehicle = mPlayVehicleList[i];

            if (vehicle.kIsWait == false)
            {
                return false;
            }
        }

        return true;
    }


}
