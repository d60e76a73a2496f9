using UnityEngine;


public class BounderyArea : MonoBehaviour
{
	void Start()
	{
	}
	void Update()
	{
	}

	void OnCollisionEnter(Collision _col)
	{
		// Only objects on the player layer end the run; the bus falls out before the crash is reported.
		if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER) {
			BusController.Instance.FallOut ();
			PlayManager.Instance.Crash ();
		}
	}
}
