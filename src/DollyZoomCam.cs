/*
 * Keeps the target's frustum height constant while the camera moves forward or back, which
 * produces a dolly zoom. Start records the height once, and each frame turns it into a field of
 * view for the current distance, then moves.
 */
using UnityEngine;

public class DollyZoomCam : MonoBehaviour
{
	public Camera kTargetCam;
	public Transform kDollyZoomTarget;
	
	private float initHeightAtDist;

	// Use this for initialization
	void Start ()
	{
		StartDZ();	
	}
	
	// Update is called once per frame
	void Update ()
	{
		DollyZoomUpdate();		
	}
	
	void DollyZoomUpdate()
	{
		float currDistance = Vector3.Distance(transform.position, kDollyZoomTarget.position);
		kTargetCam.fieldOfView = FOVForHeightAndDistance(initHeightAtDist, currDistance);		
		transform.Translate(Input.GetAxis("Vertical") * Vector3.forward * Time.deltaTime * 5f);
	}
	
	float FrustumHeightAtDistance(float distance)
	{
		return 2.0f * distance * Mathf.Tan(kTargetCam.fieldOfView * 0.5f * Mathf.Deg2Rad);
	}
	
	float FOVForHeightAndDistance(float height, float distance)
	{
		// This is the inverse of the height formula. A 60° view at distance 10 gives a height of
		// 11.55, so at distance 20 the view becomes about 32.2°.
		return 2.0f * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg;
	}
	
	void StartDZ()
	{
		float distance = Vector3.Distance(transform.position, kDollyZoomTarget.position);
		initHeightAtDist = FrustumHeightAtDistance(distance);
	}
	
	void StopDZ()
	{
		
	}
}
