using UnityEngine;

/// <summary>
/// Spins kWing around its local Z at a random speed in degrees per second chosen again each time it
/// is enabled.
/// </summary>
public class Windmill : MonoBehaviour
{
    public Transform kWing;

    public float kMinSpeed = 1f;

    public float kMaxSpeed = 3f;

    private float mCurSpeed;

    private void OnEnable()
    {
        mCurSpeed = Random.Range(kMinSpeed, kMaxSpeed);
    }
	
    // Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (kWing == null)
        {
            return;
        }

        kWing.Rotate(0, 0, Time.deltaTime * mCurSpeed);
	}
}
