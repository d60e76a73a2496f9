/*
 * Runs the in-game pause panel, which switches between a Menu child and a Setting child, each
 * opened by replaying its TweenScale from the start. Continue sets Time.timeScale back to 1 and
 * hides the panel, and Lobby hands off to Manager.Instance.ToLobby. The Setting view mirrors two
 * LocalInfo flags, camViewFar and driveHandle, onto pairs of UIToggles. Each click writes its flag
 * at once and restyles the pair, and commit returns to the menu and has StageCamera and the UIPad
 * apply the flags.
 */
using UnityEngine;

public class UIPause : UIBase {
    private UIToggle mCameraCtrlFar;
    private UIToggle mCameraCtrlNear;
    private UIToggle mDirveCtrlHandle;
    private UIToggle mDirveCtrlButton;

    private GameObject mMenu, mSetting;

    /// <summary>
    /// The child paths are fixed, including the Dirve spelling, so the prefab hierarchy must keep
    /// these names for the lookups to find their components.
    /// </summary>
    private void Awake() {
        mMenu = transform.Find("Menu").gameObject;
        mSetting = transform.Find("Setting").gameObject;

        mCameraCtrlFar = transform.Find("Setting/Camera/CameraCtrlFar").GetComponent<UIToggle>();
        mCameraCtrlNear = transform.Find("Setting/Camera/CameraCtrlNear").GetComponent<UIToggle>();
        mDirveCtrlHandle = transform.Find("Setting/Dirve/DriveCtrlHandle").GetComponent<UIToggle>();
        mDirveCtrlButton = transform.Find("Setting/Dirve/DriveCtrlButton").GetComponent<UIToggle>();

        
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Each reopen starts on the menu with Setting hidden, even if the panel was closed while
    /// Setting was showing.
    /// </summary>
    public override void OnEnableEvent() {
        mMenu.SetActive(true);
        mMenu.GetComponent<TweenScale>().ResetToBeginning();
        mMenu.GetComponent<TweenScale>().PlayForward();
        mSetting.SetActive(false);
    }

    public void OnContinueButtonClick() {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void OnLobbyButtonClick() {
        Manager.Instance.ToLobby();
    }

    /// <summary>
    /// Turns on the toggle that matches each stored flag, then colors both pairs with _instant true
    /// so Setting opens already styled rather than fading from old colors.
    /// </summary>
    public void OnControlButtonClick() {
        if (LocalInfo.driveHandle) {
            mDirveCtrlHandle.value = true;
        }
        else {
            mDirveCtrlButton.value = true;
        }

        if (LocalInfo.camViewFar) {
            mCameraCtrlFar.value = true;
        }
        else {
            mCameraCtrlNear.value = true;
        }

        CameraButtonColorUpdate(true);
        DriveButtonColorUpdate(true);




        mMenu.SetActive(false);
        mSetting.SetActive(true);
        mSetting.GetComponent<TweenScale>().ResetToBeginning();
        mSetting.GetComponent<TweenScale>().PlayForward();
        
    }

    /// <summary>
    /// LocalInfo already holds the choices written by the click handlers, so this only pushes them
    /// to the camera and the drive pad.
    /// </summary>
    public void OnControlCommit() {
        mMenu.SetActive(true);
        mSetting.SetActive(false);

        StageCamera.Instance.ViewTypeUpdate();
        StageUIRoot.Instance.kUIPad.DriveTypeUpdate();
    }

    /// <summary>
    /// The flag changes right away, before any commit, and the pair restyles with a normal,
    /// non-instant color change.
    /// </summary>
    public void OnCameraNearClick() {
        LocalInfo.camViewFar = false;
        CameraButtonColorUpdate(false);
    }

    public void OnCameraFarClick() {
        LocalInfo.camViewFar = true;
        CameraButtonColorUpdate(false);
    }

    /// <summary>
    /// The selected option gets opaque white as its defaultColor and the other gets white at alpha
    /// 0.5. For example, camViewFar true leaves Far at alpha 1 and Near at 0.5. UpdateColor then
    /// applies the new color, immediately when _instant is true.
    /// </summary>
    private void CameraButtonColorUpdate(bool _instant) {
        if (LocalInfo.camViewFar) {
            mCameraCtrlFar.GetComponent<UIButton>().defaultColor = Color.white;
            mCameraCtrlNear.GetComponent<UIButton>().defaultColor = Color.white.SetAlpha(0.5f);
        }
        else {
            mCameraCtrlFar.GetComponent<UIButton>().defaultColor = Color.white.SetAlpha(0.5f);
            mCameraCtrlNear.GetComponent<UIButton>().defaultColor = Color.white;
        }

        mCameraCtrlFar.GetComponent<UIButton>().UpdateColor(_instant);
        mCameraCtrlNear.GetComponent<UIButton>().UpdateColor(_instant);
    }

    public void OnDriveCtrlHandle() {
        LocalInfo.driveHandle = true;
        DriveButtonColorUpdate(false);
    }

    public void OnDirveCtrlButton() {
        LocalInfo.driveHandle = false;
        DriveButtonColorUpdate(false);
    }

    /// <summary>
    /// Uses the same scheme keyed on LocalInfo.driveHandle: true highlights Handle and false
    /// highlights Button.
    /// </summary>
    private void DriveButtonColorUpdate(bool _instant) {
        if (LocalInfo.driveHandle) {
            mDirveCtrlHandle.GetComponent<UIButton>().defaultColor = Color.white;
            mDirveCtrlButton.GetComponent<UIButton>().defaultColor = Color.white.SetAlpha(0.5f);
        }
        else {
            mDirveCtrlHandle.GetComponent<UIButton>().defaultColor = Color.white.SetAlpha(0.5f);
            mDirveCtrlButton.GetComponent<UIButton>().defaultColor = Color.white;
        }

        mDirveCtrlHandle.GetComponent<UIButton>().UpdateColor(_instant);
        mDirveCtrlButton.GetComponent<UIButton>().UpdateColor(_instant);
    }

}
