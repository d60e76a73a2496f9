/*
 * Holds the bus model's wheel colliders, wheel transforms, brake light and entrance and exit
 * points, and slides an optional mesh between two local positions. BusStart snaps the mesh to
 * kStartFromPos, BusPlay moves it toward kStartToPos, and BusStop moves it back; Update advances
 * whichever move is active until it arrives.
 */
using UnityEngine;


public class BusModel : MonoBehaviour {
	public WheelCollider kFrontLeftWheel;
	public WheelCollider kFrontRightWheel;
	public WheelCollider kRearLeftWheel;
	public WheelCollider kRearRightWheel;

	public Transform kFrontLeftWheelTf;
	public Transform kFrontRightWheelTf;
	public Transform[] kRearWheelTf;

	public enum WheelRotType { None, X, Y, Z};
	public WheelRotType kFrontWheelRotType = WheelRotType.X;
	public WheelRotType kRearWheelRotType = WheelRotType.X;

	public GameObject kBreakLight;

	public Transform kEntrance;
	public Transform kExit;

	public bool kIsBreakReverse = false;

	public Transform kAnimationMesh;
	public Vector3 kStartFromPos;
	public Vector3 kStartToPos;

	private bool mIsStartAnimation = false;
	private bool mIsStopAnimation = false;

	void Awake()
	{
		if (!kIsBreakReverse) {
			kBreakLight.gameObject.SetActive (true);
		} else {
			kBreakLight.gameObject.SetActive (false);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (mIsStartAnimation) {
			// MoveTowards with Time.deltaTime covers one local unit per second, so a gap of 0.5
			// closes in about half a second; the exact equality then clears the flag.
			kAnimationMesh.localPosition = Vector3.MoveTowards (kAnimationMesh.localPosition, kStartToPos, Time.deltaTime);
			if (kAnimationMesh.localPosition == kStartToPos) {
				mIsStartAnimation = false;
			}
		}
		// If both flags are set at once, the two steps pull against each other within the same
		// frame.
		if (mIsStopAnimation) {
			kAnimationMesh.localPosition = Vector3.MoveTowards (kAnimationMesh.localPosition, kStartFromPos, Time.deltaTime);
			if (kAnimationMesh.localPosition == kStartFromPos) {
				mIsStopAnimation = false;
			}
		}
	}

	public void BusStop()
	{
		// Without an animation mesh, all three calls return before doing anything.
		if (kAnimationMesh == null)
			return;
		mIsStopAnimation = true;
	}

	public void BusPlay()
	{
		if (kAnimationMesh == null)
			return;
		mIsStartAnimation = true;
	}

	public void BusStart()
	{
		if (kAnimationMesh == null)
			return;
		kAnimationMesh.localPosition = kStartFromPos;
	}

	/// <summary>
	/// Marks the entrance in green and the exit in blue in the editor, then resets the gizmo color
	/// to white.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		if (kEntrance != null) {
			Gizmos.DrawSphere (kEntrance.position, 0.5f);		
		}
		Gizmos.color = Color.blue;
		if (kExit != null) {
			Gizmos.DrawSphere (kExit.position, 0.5f);
		}
		Gizmos.color = Color.white;
	}
}
