/*
 * Drives an on-screen steering wheel from touches on kRoundRange. Each touch-down event measures
 * the signed angle between the previous and the current direction from the wheel's screen point to
 * the finger. It rotates the wheel by that angle and adds it to a total capped at ±360 degrees.
 * After release, Update eases the total back to 0 and rotates the wheel by the same step, so
 * AngleRatio reports total/360 in [-1, 1].
 */
using UnityEngine;

public class UIDriveHandle : UITouchControl
{
    public Transform    kRoundRange;
    float               mTotalHandleAngle   = 0;
    float               mDeltaHandleAngle   = 0;
    Vector3             mOldDirection       = Vector3.zero;
    float               mMaxHandleAngle     = 360;

    [HideInInspector]
    public bool         kIsPress;


    void OnEnable()
    {
        EasyTouch.On_TouchDown  += OnTouchStart;
        EasyTouch.On_TouchUp    += OnTouchEnd;
        EasyTouch.On_Cancel     += OnTouchEnd;

        SetActive(false);
    }


    void OnDisable()
    {
        EasyTouch.On_TouchDown  -= OnTouchStart;
        EasyTouch.On_TouchUp    -= OnTouchEnd;
        EasyTouch.On_Cancel     -= OnTouchEnd;
    }

    void Update()
    {
        if (kIsPress == false)
        {
            // The wheel is turned by the per-frame change, not the new total, so its rotation
            // stays equal to mTotalHandleAngle.
            float old = mTotalHandleAngle;
            mTotalHandleAngle = Mathf.Lerp(mTotalHandleAngle, 0, Time.deltaTime * 2.5f);
            float rotAngle = mTotalHandleAngle - old;
            transform.Rotate(Vector3.forward, rotAngle);
        }
    }


    public void OnTouchStart(Gesture gesture)
    {
        if (gesture.pickObject != kRoundRange.gameObject)
        {
            return;
        }

        Vector3 screenPos = StageUIRoot.Instance.kCamera.WorldToScreenPoint( transform.position );
        Vector3 inputPos = gesture.position;

        Vector3 direction = inputPos - screenPos;
        direction.Normalize();

        // On the first event of a press, the old direction equals the new one, so the delta is 0
        // and the wheel does not jump to the finger.
        if (kIsPress == false)
        {
            mOldDirection = direction;
        }

        mDeltaHandleAngle = Vector3.Angle(mOldDirection, direction);

        // Vector3.Angle is unsigned (0 to 180); the sign of the cross product's z makes clockwise
        // turns negative.
        if (Vector3.Cross(mOldDirection, direction).z < 0)
        {
            mDeltaHandleAngle = -mDeltaHandleAngle;
        }

        // 각도 보정
        // 최대로 이동할 수 있는 각도 값이 -360 보다 작거나 360보다 클 경우 보정한다.

        // 합산된 값이 최대 회전할 수 있는 각도를 넘어가는 경우
        if (Mathf.Abs(mTotalHandleAngle + mDeltaHandleAngle) > mMaxHandleAngle)
        {
            // +값으로 넘어가는경우
            if (mDeltaHandleAngle > 0)
            {
                // Example: total 350 with delta 20 gives |370| > 360, so delta becomes 10 and the
                // total stops at 360; total -350 with delta -20 gives delta -10.
                mDeltaHandleAngle = mMaxHandleAngle - Mathf.Abs(mTotalHandleAngle);
            }
            else
            {
                mDeltaHandleAngle = Mathf.Abs(mTotalHandleAngle) - mMaxHandleAngle;
            }
        }


        transform.Rotate(Vector3.forward, mDeltaHandleAngle);
        mTotalHandleAngle += mDeltaHandleAngle;

        mOldDirection = direction;

        kIsPress = true;
        SetActive(true);
    }


    public void OnTouchEnd(Gesture gesture)
    {
        if (gesture.pickObject != kRoundRange.gameObject)
        {
            return;
        }

        kIsPress = false;
        SetActive(false);
    }



    public float AngleRatio()
    {
        // Example: a total of 180 degrees returns 0.5.
        return (mTotalHandleAngle / mMaxHandleAngle);
    }
}
