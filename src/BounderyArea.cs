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
		// Only objects on layer 10 end the run; the bus falls out before the crash is reported.
		if (_col.gameObject.layer == 10) {
			BusController.Instance.FallOut ();
			PlayManager.Instance.Crash ();
		}
	}
}
