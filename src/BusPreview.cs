/*
 * Spins its own transform about Y and holds one attached object at a time, returning the previous
 * one to PoolManager when another is attached; Instance points at whichever ran Awake last.
 */
using UnityEngine;

public class BusPreview : MonoBehaviour 
{
    public static BusPreview Instance = null;
    GameObject mCurAttachObject;
    private void Awake()
    {
        Instance = this;
    }

	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        Vector3 _EulerAngle = this.transform.eulerAngles;

        // 50 degrees per second of scaled time, so the spin stops while Time.timeScale is 0.
        _EulerAngle.y += Time.deltaTime * 50.0f;

        this.transform.eulerAngles = _EulerAngle;
	}

    //=========================================================
    // Attach 처리
    //=========================================================
    public void Attach(GameObject _obj)
    {
        if (mCurAttachObject != null)
        {
            PoolManager.Instance.Push(mCurAttachObject);
        }

        // Zeroing this rotation and the object's local Y angle makes each new object start from
        // world yaw zero.
        this.transform.eulerAngles = Vector3.zero;
        _obj.transform.parent = this.transform;
		_obj.transform.localPosition = Vector3.zero;

        Vector3 _localAngle = _obj.transform.localEulerAngles;

        _localAngle.y = 0.0f;
        _obj.transform.localEulerAngles = _localAngle;

        mCurAttachObject = _obj;
    }


}
