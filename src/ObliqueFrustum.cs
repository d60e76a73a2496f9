using UnityEngine;

public class ObliqueFrustum : MonoBehaviour
{
	public Camera kTargetCam;
	public float kHorizObl;
	public float kVertObl;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		SetObliqueness(kHorizObl, kVertObl);
	}
	
	void SetObliqueness(float horizObl, float vertObl)
	{
		Matrix4x4 mat = kTargetCam.projectionMatrix;
		// Entries [0,2] and [1,2] skew the frustum off centre without rotating the camera.
		mat[0,2] = horizObl;
		mat[1,2] = vertObl;
		kTargetCam.projectionMatrix = mat;
	}
}
