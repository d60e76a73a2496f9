/*
 * Shows the renderer only when the stage camera is within 100 units and no collider lies in
 * between. It can also turn the object to face that camera.
 */
using UnityEngine;

public class LensTexture : MonoBehaviour
{
	private Renderer mRenderer;
	public bool kIsLookCamera = true;

	// Use this for initialization
	void Awake ()
	{
		gameObject.layer = StageDef.LAYER_FX;
		mRenderer = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (StageCamera.Instance == null)
			return;
		
		Vector3 diff = (StageCamera.Instance.transform.position - transform.position);
		float dist = diff.magnitude;
		if (dist > 100)
		{
			mRenderer.enabled = false;
			return;
		}

		// Casts from this object toward the camera over exactly their distance, so only colliders
		// between the two hide the renderer.
		bool isOccu = Physics.Raycast(transform.position, diff, diff.magnitude,
							  StageDef.HITLAYER_COLLIDER);
		if (isOccu)
		{
			mRenderer.enabled = false;
		}
		else
		{
			mRenderer.enabled = true;
		}
		
		if (kIsLookCamera)
		{
			transform.LookAt(StageCamera.Instance.transform.position);
		}
	}
}
