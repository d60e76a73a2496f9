/*
 * Runs the on-screen driving controls: steering through either a handle or a button widget,
 * accelerator and brake buttons, the speed needle, a speed warning, the door panel, and the engine
 * and horn buttons. Awake finds the child widgets by path and measures the direction indicator's
 * radius, then DriveTypeUpdate picks the steering widget from LocalInfo.driveHandle. Each frame
 * Update turns the steering ratio into an angle and swings the direction point around the handle.
 * Other code polls IsAccel, IsBreak and DriveAngle, while EngineOn slides the control groups in
 * and EngineOff snaps them back.
 */
using UnityEngine;
using StageEnum;

public class UIPad : MonoBehaviour
{
    /// //////////////////////////////////////////////////////////
    /// 조작부
    /// //////////////////////////////////////////////////////////
    // 운전 방식
    private UIDriveHandle           mDriveHandle;
    private UIDriveButton           mDriveButton;
    // 엑셀, 브레이크
    private UITouchButton           mDriveAccel;
    private UITouchButton           mDriveBreak;
    // 엔진 온오프
    private UIButton                mEngineButton;
    // 계기판 속도와 바늘
    private TweenPosition           mInstrumentPanelTween;
    private Transform               mSpeedNeedle;
    // 핸들 방향
    private UISprite                mDirPoint;
    private UISprite                mLeftSprite;
    private UISprite                mRightSprite;
    // 문 오픈 상태
    private bool                    mIsOpenDoor = false;
    /// <summary>
    /// Distance from the direction point to the handle center, measured once in Awake; Update keeps
    /// the point on a circle of this radius.
    /// </summary>
    private float                   mDirPointToCenter;
    private DriveType               mCurDriveType;

    // 트윈
    private TweenPosition           mDirectionCtrlTween;
    private TweenPosition           mVelocityCtrlTween;
    private TweenPosition           mEngineTween;
    private TweenPosition           mHornTween;
    private TweenPosition           mSpeedWarningTween;

    void Awake()
    {
        // 운전 방식
        mDriveHandle                = transform.Find("DirectionCtrl/DriveHandle").GetComponent<UIDriveHandle>();
        mDriveButton                = transform.Find("DirectionCtrl/DriveButton").GetComponent<UIDriveButton>();
        // 엑셀, 브레이크
        mDriveAccel                 = transform.Find("VelocityCtrl/AccelButton").GetComponent<UITouchButton>();
        mDriveBreak                 = transform.Find("VelocityCtrl/BreakButton").GetComponent<UITouchButton>();
        mSpeedWarningTween          = transform.Find("VelocityCtrl/SpeedWarning").GetComponent<TweenPosition>();
        // The warning stays hidden until SpeedWarning shows it.
        mSpeedWarningTween.gameObject.SetActive(false);

        // 계기판
        mInstrumentPanelTween       = transform.Find("VelocityCtrl/InstrumentPanel").GetComponent<TweenPosition>();
        // Disabled so the panel tween does not play until DoorOpenButton drives it.
        mInstrumentPanelTween.enabled = false;
        mSpeedNeedle                = transform.Find("VelocityCtrl/InstrumentPanel/SpeedNeedle");
        // 핸들 방향
        mDirPoint                   = transform.Find("DirectionCtrl/HandleInfo/Point").GetComponent<UISprite>();
        mLeftSprite                 = transform.Find("DirectionCtrl/HandleInfo/Left").GetComponent<UISprite>();
        mRightSprite                = transform.Find("DirectionCtrl/HandleInfo/Right").GetComponent<UISprite>();
        mDirPointToCenter           = Vector3.Distance(mDirPoint.transform.position, mDriveHandle.transform.position);

        // 엔진
        mEngineButton               = transform.Find("EngineButton").GetComponent<UIButton>();

        mDirectionCtrlTween         = transform.Find("DirectionCtrl").GetComponent<TweenPosition>();
        // The four control groups start rewound and stopped; EngineOn plays them and EngineOff
        // returns them here.
        mDirectionCtrlTween.ResetToBeginning();
        mDirectionCtrlTween.enabled = false;
        mVelocityCtrlTween          = transform.Find("VelocityCtrl").GetComponent<TweenPosition>();
        mVelocityCtrlTween.ResetToBeginning();
        mVelocityCtrlTween.enabled  = false;
        mEngineTween                = transform.Find("EngineButton").GetComponent<TweenPosition>();
        mEngineTween.ResetToBeginning();
        mEngineTween.enabled        = false;
        mHornTween                  = transform.Find("HornButton").GetComponent<TweenPosition>();
        mHornTween.ResetToBeginning();
        mHornTween.enabled          = false;

        // Puts only this root object on the controller layer. The children keep their own layers.
        gameObject.layer            = StageDef.LAYER_CONTROLLER;

        DriveTypeUpdate();
    }

    void Start()
    {

    }

    public void DriveTypeUpdate()
    {
        // None 은 임시 
        if (LocalInfo.driveHandle)
            mCurDriveType = DriveType.Handle;
        else
            mCurDriveType = DriveType.Button;

        // Call this again after LocalInfo.driveHandle changes; only the chosen widget stays
        // active.
        switch (mCurDriveType)
        {
            case DriveType.None:
                mDriveHandle.gameObject.SetActive(false);
                mDriveButton.gameObject.SetActive(false);
                break;
            case DriveType.Button:
                mDriveHandle.gameObject.SetActive(false);
                mDriveButton.gameObject.SetActive(true);
                break;
            case DriveType.Handle:
                mDriveHandle.gameObject.SetActive(true);
                mDriveButton.gameObject.SetActive(false);
                break;
        }
    }


    void Update()
    {
        // 핸들 방향
        float angle = 0;
        switch (mCurDriveType)
        {
            case DriveType.None:
                return;
            case DriveType.Button:
                // 버튼 각
                angle = mDriveButton.AngleRatio() * StageDef.DRIVE_ANGLE;
                break;
            case DriveType.Handle:
                // 핸들 각
                angle = mDriveHandle.AngleRatio() * StageDef.DRIVE_ANGLE;
                break;
        }
        
        // The up vector scaled by the radius is rotated by angle around the handle's forward axis,
        // so the point orbits the handle center; the handle transform is used even when the button
        // widget is the active one.
        Vector3 off = Quaternion.AngleAxis(angle, mDriveHandle.transform.forward) * (transform.up * mDirPointToCenter);
        mDirPoint.transform.position = mDriveHandle.transform.position + off;

        // Within 2 degrees either side both arrows are dimmed to 0.35 alpha; at -2 or less only
        // the right arrow is at full alpha, and at 2 or more only the left.
        if (angle <= -2f)
        {
            Color leftColor = mLeftSprite.color;
            leftColor.a = 0.35f;
            mLeftSprite.color = leftColor;
            Color rightColor = mRightSprite.color;
            rightColor.a = 1f;
            mRightSprite.color = rightColor;
        }
        else if (angle >= 2f)
        {
            Color leftColor = mLeftSprite.color;
            leftColor.a = 1f;
            mLeftSprite.color = leftColor;
            Color rightColor = mRightSprite.color;
            rightColor.a = 0.35f;
            mRightSprite.color = rightColor;
        }
        else
        {
            Color leftColor = mLeftSprite.color;
            leftColor.a = 0.35f;
            mLeftSprite.color = leftColor;
            Color rightColor = mRightSprite.color;
            rightColor.a = 0.35f;
            mRightSprite.color = rightColor;
        }
    }

    public bool IsAccel()
    {
        // Returns false when the button was not found instead of throwing.
        if (mDriveAccel == null)
            return false;
        return mDriveAccel.kIsPress;
    }

    public bool IsBreak()
    {
        if (mDriveBreak == null)
            return false;
        return mDriveBreak.kIsPress;
    }

    /// <summary>
    /// Returns the widget's raw ratio without the DRIVE_ANGLE scaling Update applies, and 0 when
    /// neither widget type is selected.
    /// </summary>
    public float DriveAngle()
    {
        switch (mCurDriveType)
        {
            case DriveType.Button:
                return mDriveButton.AngleRatio();
            case DriveType.Handle:
                return mDriveHandle.AngleRatio();
        }
        return 0f;
    }

    public void SpeedWarning()
    {
        mSpeedWarningTween.gameObject.SetActive(true);
        mSpeedWarningTween.ResetToBeginning();
        mSpeedWarningTween.PlayForward();

        // CancelInvoke without arguments drops every pending Invoke on this component, so a
        // repeated warning restarts the 5-second hide timer.
        CancelInvoke();
        Invoke("SpeedWarningRelease", 5f);
    }

    void SpeedWarningRelease()
    {
        mSpeedWarningTween.gameObject.SetActive(false);
    }

    public void SpeedUpdate(float _cur, float _max)
    {
        // The needle turns from 0 to -180 degrees about z: a speed of 30 out of 60 gives -90, and
        // the other euler components are kept.
        float z = (_cur / _max) * -180f;
        Vector3 angle = mSpeedNeedle.eulerAngles;
        angle.z = z;
        mSpeedNeedle.eulerAngles = angle;
    }

    public void DoorOpenButton(bool _isActive)
    {
        // Repeated calls with the same state do nothing.
        if (mIsOpenDoor == _isActive)
            return;

        mIsOpenDoor = _isActive;
        if (_isActive)
        {
            mInstrumentPanelTween.PlayForward();
        }
        else
        {
            mInstrumentPanelTween.PlayReverse();
        }
    }

    /// <summary>
    ///     계기판에서 문의 상태를 보고 열어줌
    /// </summary>
    public void DoorOpen()
    {
        // Ignored while the panel tween component is still enabled.
        if (mInstrumentPanelTween.isActiveAndEnabled)
            return;

        PlayManager.Instance.BusOpenDoor();
        SoundManager.Instance.PlayEffect("Door Unlock");
        // Closing through DoorOpenButton also resets mIsOpenDoor, so the next call with true plays
        // the panel again.
        DoorOpenButton(false);
    }

    public void EngineOff()
    {
        // 엔진 비어있을 때
        mEngineButton.gameObject.SetActive(true);
        mEngineButton.isEnabled = true;

        // Snaps the four groups back to their start without animating, unlike EngineOn which plays
        // them.
        mDirectionCtrlTween.ResetToBeginning();
        mDirectionCtrlTween.enabled = false;
        mVelocityCtrlTween.ResetToBeginning();
        mVelocityCtrlTween.enabled = false;
        mEngineTween.ResetToBeginning();
        mEngineTween.enabled = false;
        mHornTween.ResetToBeginning();
        mHornTween.enabled = false;
    }

    public void EngineOn()
    {
        // The engine button is disabled so it cannot be pressed again until EngineOff re-enables
        // it.
        mEngineButton.isEnabled = false;

        mDirectionCtrlTween.ResetToBeginning();
        mDirectionCtrlTween.PlayForward();
        mVelocityCtrlTween.ResetToBeginning();
        mVelocityCtrlTween.PlayForward();
        mEngineTween.ResetToBeginning();
        mEngineTween.PlayForward();
        mHornTween.ResetToBeginning();
        mHornTween.PlayForward();

        BusController.Instance.EngineStart();
    }

    public void OnHornButtonPress()
    {
        // Paired with OnHornButtonRelease, which is the only place here that calls HornOff.
        SoundManager.Instance.HornOn();
    }

    public void OnHornButtonRelease()
    {
        SoundManager.Instance.HornOff();
    }
}
