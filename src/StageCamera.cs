using UnityEngine;
using StageEnum;

/// <summary>
/// Stage camera following the player's bus. The view depends on the bus state: Parking before the
/// engine starts, BusStop inside the target stop, else Forward or Backward by the driving
/// direction. The far setting (LocalInfo.camViewFar) stretches every offset.
/// </summary>
public class StageCamera : MonoBehaviour
{
    public static StageCamera Instance = null;

    [HideInInspector]
    public Camera kCamera;

    private const float FAR_SCALE = 1.5f;
    private const float FOLLOW_SPEED = 4f;

    private float mDistScale = 1f;
    // Driving view kept while the bus stands still, so stopping does not flip the camera.
    private CamView mDriveView = CamView.Forward;
    private bool mIsPlaced = false;

    void Awake()
    {
        Instance = this;
        kCamera = GetComponent<Camera>();
        gameObject.tag = "MainCamera";
        ViewTypeUpdate();
    }

    public void ViewTypeUpdate()
    {
        mDistScale = LocalInfo.camViewFar ? FAR_SCALE : 1f;
    }

    public CamView GetView()
    {
        BusController bus = BusController.Instance;
        if (bus == null || !bus.kIsEngineOn)
            return CamView.Parking;
        if (bus.kIsInBusStop)
            return CamView.BusStop;
        if (bus.GetCurrentSpeed() < 0f)
            mDriveView = CamView.Backward;
        else if (bus.GetCurrentSpeed() > 0f)
            mDriveView = CamView.Forward;
        return mDriveView;
    }

    void LateUpdate()
    {
        if (BusController.Instance == null)
            return;

        // Distance behind the bus (negative = in front of it) and height, per view.
        float back, height;
        switch (GetView())
        {
            case CamView.Parking: back = 12f; height = 7f; break;
            case CamView.BusStop: back = 8f; height = 14f; break;
            case CamView.Backward: back = -10f; height = 6f; break;
            default: back = 10f; height = 5f; break;
        }

        Transform target = BusController.Instance.transform;
        Vector3 forward = Vector3.ProjectOnPlane(target.forward, Vector3.up).normalized;
        Vector3 goal = target.position + (-forward * back + Vector3.up * height) * mDistScale;
        // The first frame places the camera at once; later frames ease toward the goal.
        transform.position = mIsPlaced ? Vector3.Lerp(transform.position, goal, Mathf.Min(1f, Time.deltaTime * FOLLOW_SPEED)) : goal;
        mIsPlaced = true;
        transform.LookAt(target.position);
    }
}
