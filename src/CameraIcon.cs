using UnityEngine;

public class CameraIcon : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns the icon's forward axis toward the stage camera every frame.
		transform.LookAt(StageCamera.Instance.transform);
	}
}
