using UnityEngine;
using StageEnum;

/// <summary>
/// Drives the player's bus from the on-screen pad and keeps its stop, door and passenger state.
/// Speeds are world units per second; DT_BusData Accel is read as thousandths of a unit per
/// second squared and Break as units per second squared. The transform is moved directly.
/// </summary>
public class BusController : MonoBehaviour
{
    public static BusController Instance = null;

    [HideInInspector]
    public Vehicle kCrashVehicle;
    // Bus-box corners inside the target stop (0..4), written by BusStop.
    [HideInInspector]
    public int kBusInEdgeCount;
    [HideInInspector]
    public bool kIsInBusStop;
    [HideInInspector]
    public bool kIsDoorOpen;
    [HideInInspector]
    public bool kIsEngineOn;

    private const float COAST_DECEL = 1f;          // speed lost per second with no pedal
    private const float TURN_RATE = 2f;            // yaw degrees per second = angle * DRIVE_ANGLE * ratio * TURN_RATE
    private const float STOP_SPEED = 0.05f;        // below this the bus counts as standing

    private DT_BusData_Info mBusInfo;
    private BusModel mModel;
    private float mSpeed = 0f;
    private bool mIsBrakeHold = false;
    private int mPassengerCount = 0;
    private int mLastStayIndex = StageDef.NONE_INDEX;

    void Awake()
    {
        Instance = this;
        mBusInfo = CDT_BusData_Manager.Instance.GetInfo(LocalInfo.selectBus);
        mModel = GetComponent<BusModel>();
    }

    void Update()
    {
        StopStateUpdate();

        PlayManager play = PlayManager.Instance;
        if (!kIsEngineOn || play == null || !play.kIsPlay)
            return;

        UIPad pad = StageUIRoot.Instance.kUIPad;
        bool accel = pad.IsAccel() && !kIsDoorOpen;
        bool brake = pad.IsBreak();
        SpeedUpdate(accel, brake, Time.deltaTime);

        // Positive angle turns left (negative yaw); the turn scales with the signed speed ratio.
        float yaw = -pad.DriveAngle() * StageDef.DRIVE_ANGLE * TURN_RATE * (mSpeed / mBusInfo.MaxSpeed) * Time.deltaTime;
        transform.Rotate(0f, yaw, 0f);
        Vector3 forward = Vector3.ProjectOnPlane(transform.forward, Vector3.up).normalized;
        transform.position += forward * mSpeed * Time.deltaTime;

        float ratio = Mathf.Abs(mSpeed) / mBusInfo.MaxSpeed;
        pad.SpeedUpdate(Mathf.Abs(mSpeed), mBusInfo.MaxSpeed);
        SoundManager.Instance.EngineLevel(ratio);

        bool brakeLight = brake || Mathf.Abs(mSpeed) < STOP_SPEED;
        mModel.kBreakLight.SetActive(brakeLight != mModel.kIsBreakReverse);

        pad.DoorOpenButton(IsParked());
    }

    /// <summary>
    /// Standing wholly in the target stop with the door shut.
    /// </summary>
    public bool IsParked()
    {
        PlayManager play = PlayManager.Instance;
        return kBusInEdgeCount == 4 && Mathf.Abs(mSpeed) < STOP_SPEED && !kIsDoorOpen &&
            play.kStayBusStopIndex == play.kNextBusStopIndex;
    }

    /// <summary>
    /// Accelerating adds Accel/1000 per second squared up to MaxSpeed. Braking removes Break per
    /// second squared; a brake held down to a stop keeps the bus there, and a fresh press while
    /// standing reverses up to a third of MaxSpeed. Without a pedal the bus slowly coasts to rest.
    /// </summary>
    private void SpeedUpdate(bool _accel, bool _brake, float _dt)
    {
        float max = mBusInfo.MaxSpeed;
        if (kIsDoorOpen)
        {
            mSpeed = 0f;
        }
        else if (_accel)
        {
            mSpeed += mBusInfo.Accel / 1000f * _dt;
        }
        else if (_brake)
        {
            if (mSpeed > 0f)
            {
                mSpeed = Mathf.Max(0f, mSpeed - mBusInfo.Break * _dt);
                mIsBrakeHold = true;
            }
            else if (!mIsBrakeHold)
            {
                mSpeed -= mBusInfo.Break * _dt;
            }
        }
        else
        {
            mSpeed = Mathf.MoveTowards(mSpeed, 0f, COAST_DECEL * _dt);
        }
        if (!_brake)
        {
            mIsBrakeHold = false;
        }
        mSpeed = Mathf.Clamp(mSpeed, -max / 3f, max);
    }

    /// <summary>
    /// BusStop's exit sets the stay index back to -1: that ends the stay in the stop.
    /// </summary>
    private void StopStateUpdate()
    {
        if (PlayManager.Instance == null)
            return;
        int stay = PlayManager.Instance.kStayBusStopIndex;
        if (mLastStayIndex >= 0 && stay < 0)
        {
            kIsInBusStop = false;
        }
        mLastStayIndex = stay;
    }

    public void EngineStart()
    {
        if (kIsEngineOn)
            return;
        kIsEngineOn = true;
        SoundManager.Instance.EngineOn("Engine Start", "Engine Loop");
        PlayManager.Instance.PlayStart();
    }

    public Vector3 EntrancePos()
    {
        return mModel.kEntrance.position;
    }

    public Vector3 ExitPos()
    {
        return mModel.kExit.position;
    }

    public void EmotionEvent(Emotion _emotion)
    {
        StageUIRoot.Instance.kEmotion.Express(mModel.kEntrance, _emotion);
    }

    public void PassengerSumCount(int _delta)
    {
        mPassengerCount = Mathf.Clamp(mPassengerCount + _delta, 0, mBusInfo.ContainCount);
        StageUIRoot.Instance.kPlayState.PassengerUpdate(mPassengerCount, mBusInfo.ContainCount);
        if (_delta > 0)
        {
            StageUIRoot.Instance.kPlayState.PassengerIncrease();
        }
    }

    public float GetCurrentSpeed()
    {
        return mSpeed;
    }

    public float MaxSpeed()
    {
        return mBusInfo.MaxSpeed;
    }

    /// <summary>
    /// Stops the bus and puts it back on the road: onto the nearest navigation arrow while one is
    /// out, else on the map's start spot.
    /// </summary>
    public void FallOut()
    {
        mSpeed = 0f;
        if (FindObjectOfType(typeof(NaviArrow)) != null)
        {
            Map.Instance.NearNavClose(transform);
        }
        else
        {
            Transform spot = Map.Instance.RespawnSpot();
            transform.position = spot.position;
            transform.rotation = spot.rotation;
        }
    }

    /// <summary>
    /// Brings the bus to rest on the spot (mission end).
    /// </summary>
    public void Halt()
    {
        mSpeed = 0f;
        StageUIRoot.Instance.kUIPad.SpeedUpdate(0f, mBusInfo.MaxSpeed);
        StageUIRoot.Instance.kUIPad.DoorOpenButton(false);
    }
}
