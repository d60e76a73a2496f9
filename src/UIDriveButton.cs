/*
 * Turns two hold buttons into a steering value in [-1, 1] that AngleRatio returns. Holding left
 * raises it and holding right lowers it by unscaled seconds, so a swing from 0 to full takes about
 * one second. With both held the changes cancel, and with neither held the value eases back to 0.
 */
using UnityEngine;

public class UIDriveButton : MonoBehaviour
{
    UITouchButton   mDriveLeft;
    UITouchButton   mDriveRight;
    
    float           mCurrentHandleAngle = 0;


    void Awake()
    {
        mDriveLeft  = transform.Find("DriveLeftButton").GetComponent<UITouchButton>();
        mDriveRight = transform.Find("DriveRightButton").GetComponent<UITouchButton>();
    }


    void Start()
    {
        
    }


    void Update()
    {
        if (!mDriveLeft.kIsPress && !mDriveRight.kIsPress)
        {
            // The factor is deltaTime*2.5, so at 60 fps about 4% of the value is removed each
            // frame; at timeScale 0 the easing stops, while presses still count.
            mCurrentHandleAngle = Mathf.Lerp(mCurrentHandleAngle, 0, Time.deltaTime * 2.5f);
        }

        if (mDriveLeft.kIsPress)
        {
            mCurrentHandleAngle += Time.unscaledDeltaTime;
        }

        if (mDriveRight.kIsPress)
        {
            mCurrentHandleAngle -= Time.unscaledDeltaTime;
        }
        

        if (mCurrentHandleAngle > 1)
        {
            mCurrentHandleAngle = 1;
        }

        if (mCurrentHandleAngle < -1)
        {
            mCurrentHandleAngle = -1;
        }
    }


    public float AngleRatio()
    {
        return mCurrentHandleAngle;
    }
}
