/*
 * Trails a target from behind and above. Each frame it eases the camera toward that offset and
 * aims at a point ahead of the target. Reset snaps to the bus controller's transform.
 */
using UnityEngine;

public class FollowView : MonoBehaviour
{
	public Transform kTarget;
	public float kLookup = 0;

	public float kHeight = 12.0f;
	public float kForwordLook = 10.0f;
	public float kBackDist = 5.0f;
	
	Vector3 mLookAt;
	float mTension = 1.75f;

	void Awake ()
	{

	}

	void Start ()
	{

	}

	public void Reset()
	{
		kTarget = BusController.Instance.transform;
		transform.position = kTarget.position + -kTarget.forward * kBackDist + Vector3.up * kHeight;
		mLookAt = kTarget.position + kTarget.forward * kForwordLook + Vector3.up * kLookup;
	}
	
	void Update ()
	{
		if (kTarget == null)
			return;
		
		Vector3 target = kTarget.position + -kTarget.forward * kBackDist + Vector3.up * kHeight;
		// Moves deltaTime times 1.75 of the remaining gap each frame, about 0.03 at 60 fps, so the
		// camera eases in rather than snapping.
		transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * mTension);

		mLookAt = kTarget.position + kTarget.forward * kForwordLook + Vector3.up * kLookup;
		transform.LookAt(mLookAt);
	}
}
