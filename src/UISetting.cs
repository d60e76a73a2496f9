/*
 * Runs the settings panel, whose sound, language, camera distance and drive control choices are
 * all kept in LocalInfo fields. Refresh copies the stored values into the toggles and recolours
 * the paired camera and drive buttons; Awake calls it once. Click handlers write the new choice to
 * LocalInfo and update the matching visuals. A language change also switches LangHelper and
 * rebuilds the quest list. OnEnableAnimation scales the panel's sections in one after another.
 */
using System.Collections;
using UnityEngine;

public class UISetting : UIBase {
    private UIToggle mBgmSoundToggle;        // BGM
    private UIToggle mEffectSoundToggle;     // 이펙트 사운드

    private UIToggle mKoreanButton;       // 언어셋팅 : 한글
    private UIToggle mEnglishButton;      // 언어셋팅 : 영어
    private UIToggle mJapaneseButton;     // 언어셋팅 : 일본어
    private UIToggle mSpanishButton;
    private UIToggle mChinaButton;        // 언어셋팅 : 중국어

    private UIToggle mCameraCtrlFar;
    private UIToggle mCameraCtrlNear;

    private UIToggle mDirveCtrlHandle;
    private UIToggle mDirveCtrlButton;

    private UIButton mLogButton;

    /// <summary>
    /// One tween per direct child of this object, used for the staggered entrance.
    /// </summary>
    private TweenScale[] mSectionTweens = new TweenScale[4];

    private void Awake() {
        mBgmSoundToggle = transform.Find("Etc/BGMButton").GetComponent<UIToggle>();       // BGM
        mEffectSoundToggle = transform.Find("Etc/EffectButton").GetComponent<UIToggle>();    // 이펙트 사운드

        mKoreanButton = transform.Find("Languege/Grid/KoreanButton").GetComponent<UIToggle>();      // 언어셋팅 : 한글
        mEnglishButton = transform.Find("Languege/Grid/EnglishButton").GetComponent<UIToggle>();     // 언어셋팅 : 영어
        mJapaneseButton = transform.Find("Languege/Grid/JapaneseButton").GetComponent<UIToggle>();    // 언어셋팅 : 일본어
        mSpanishButton = transform.Find("Languege/Grid/SpanishButton").GetComponent<UIToggle>();
        mChinaButton = transform.Find("Languege/Grid/ChinaButton").GetComponent<UIToggle>();        // 언어셋팅 : 중국어

        mCameraCtrlFar = transform.Find("Camera/CameraCtrlFar").GetComponent<UIToggle>();
        mCameraCtrlNear = transform.Find("Camera/CameraCtrlNear").GetComponent<UIToggle>();

        mDirveCtrlHandle = transform.Find("Dirve/DriveCtrlHandle").GetComponent<UIToggle>();
        mDirveCtrlButton = transform.Find("Dirve/DriveCtrlButton").GetComponent<UIToggle>();

        mLogButton = transform.Find("Etc/LogButton").GetComponent<UIButton>();
        mLogButton.gameObject.SetActive(false);

        // Takes one tween per direct child, by position, so the object is expected to have four
        // children, each with a TweenScale.
        for (int i = 0; i < transform.childCount; i++) {
            mSectionTweens[i] = transform.GetChild(i).GetComponent<TweenScale>();
        }

        mBgmSoundToggle.value = LocalInfo.bgmSound;
        mEffectSoundToggle.value = LocalInfo.effectSound;

        Refresh();
    }

    private void Start() {

    }

    private void Update() {

    }

    public override void OnEnableAnimation() {
        StopAllCoroutines();
        StartCoroutine(ListAnimationUpdate());
    }

    /// <summary>
    /// Each section appears once the elapsed time reaches i × 0.1 s. Sections 0 to 3 show at 0,
    /// 0.1, 0.2 and 0.3 s, and the loop ends after about 0.4 s.
    /// </summary>
    private IEnumerator ListAnimationUpdate() {
        // 전부 비활성화
        for (int i = 0; i < mSectionTweens.Length; i++) {
            mSectionTweens[i].gameObject.SetActive(false);
        }

        float curTime = 0;
        float totalTime = mSectionTweens.Length * 0.1F;
        while (curTime <= totalTime) {
            curTime += Time.deltaTime;
            for (int i = 0; i < mSectionTweens.Length; i++) {
                if (curTime < i * 0.1F) {
                    continue;
                }
                if (!mSectionTweens[i].gameObject.activeSelf) {
                    mSectionTweens[i].gameObject.SetActive(true);
                    mSectionTweens[i].ResetToBeginning();
                    mSectionTweens[i].PlayForward();
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Setting 화면에 표시 될 버튼들의 상태 갱신.
    /// </summary>
    public void Refresh() {
        gameObject.SetActive(true);

        // Only the toggle that matches the stored choice is set to true. This code does not change
        // the other toggle of each pair.
        if (LocalInfo.driveHandle) {
            mDirveCtrlHandle.value = true;
        } else {
            mDirveCtrlButton.value = true;
        }

        if (LocalInfo.camViewFar) {
            mCameraCtrlFar.value = true;
        } else {
            mCameraCtrlNear.value = true;
        }

        switch (LocalInfo.language) {
            case CommonEnum.Language.Korean:
                mKoreanButton.value = true;
                break;
            case CommonEnum.Language.English:
                mEnglishButton.value = true;
                break;
            case CommonEnum.Language.Japanese:
                mJapaneseButton.value = true;
                break;
            case CommonEnum.Language.Spanish:
                mSpanishButton.value = true;
                break;
            case CommonEnum.Language.China:
                mChinaButton.value = true;
                break;
        }

        // 현재 설정상태 반영
        mBgmSoundToggle.value = LocalInfo.bgmSound;
        mEffectSoundToggle.value = LocalInfo.effectSound;

        // Passing true applies the colours at once instead of through the buttons' colour
        // transition.
        CameraButtonColorUpdate(true);
        DriveButtonColorUpdate(true);
    }

    public void OnCloseClick() {
        LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.StageSelect);
    }

    /// <summary>
    /// 언어 변경
    /// </summary>
    /// <param name="_type"></param>
    private void ChangeLanguage(CommonEnum.Language _type) {
        SoundManager.Instance.Toggle();
        LocalInfo.language = _type;
        LangHelper.ChangeLanguage(_type);
        Recorder.instance.QuestRefresh();
        LobbyUIRoot.Instance.kQuest.SetData();
    }

    /// <summary>
    /// 한글 버튼 눌렀을 때.
    /// </summary>
    public void OnKoreanClick() {
        // Returning early when Korean is already selected skips the sound, the language switch and
        // the quest rebuild. The other language handlers follow the same pattern.
        if (LocalInfo.language == CommonEnum.Language.Korean) {
            return;
        }
        ChangeLanguage(CommonEnum.Language.Korean);
    }

    /// <summary>
    /// 영어 버튼 눌렀을 때.
    /// </summary>
    public void OnEnglishClick() {
        if (LocalInfo.language == CommonEnum.Language.English) {
            return;
        }
        ChangeLanguage(CommonEnum.Language.English);
    }

    /// <summary>
    /// 일본어 버튼 눌렀을 때.
    /// </summary>
    public void OnJapaneseClick() {
        if (LocalInfo.language == CommonEnum.Language.Japanese) {
            return;
        }
        ChangeLanguage(CommonEnum.Language.Japanese);
    }

    /// <summary>
    /// 스페인어 버튼 눌렀을 때
    /// </summary>
    public void OnSpanishClick() {
        if (LocalInfo.language == CommonEnum.Language.Spanish) {
            return;
        }
        ChangeLanguage(CommonEnum.Language.Spanish);
    }

    /// <summary>
    /// 중국어 버튼 눌렀을 때.
    /// </summary>
    public void OnChinaClick() {
        // Performs the same steps as ChangeLanguage, written out inline for China.
        if (LocalInfo.language == CommonEnum.Language.China) {
            return;
        }

        SoundManager.Instance.Toggle();
        LocalInfo.language = CommonEnum.Language.China;
        LangHelper.ChangeLanguage(CommonEnum.Language.China);
        Recorder.instance.QuestRefresh();
        LobbyUIRoot.Instance.kQuest.SetData();
    }

    /// <summary>
    /// 언어 버튼 색상을 현재 셋팅 상태에 맞춰 변경.
    /// </summary>
    /// <param name="_instant"></param>
    private void LanguegeButtonUpdate(bool _instant) {
        mKoreanButton.GetComponent<UIButton>().UpdateColor(_instant);
        mEnglishButton.GetComponent<UIButton>().UpdateColor(_instant);
        mJapaneseButton.GetComponent<UIButton>().UpdateColor(_instant);
    }

    public void OnBGMClick() {
        // Stores the toggle's current value in LocalInfo.bgmSound, then calls PlayUpdate after the
        // setting is stored. OnEffectClick does the same for effect sound.
        SoundManager.Instance.Toggle();
        LocalInfo.bgmSound = mBgmSoundToggle.value;
        SoundManager.Instance.PlayUpdate();
    }

    public void OnEffectClick() {
        SoundManager.Instance.Toggle();
        LocalInfo.effectSound = mEffectSoundToggle.value;
        SoundManager.Instance.PlayUpdate();
    }

    /// <summary>
    /// Clicks pass false, so the colour change goes through UIButton's normal transition.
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
    /// The selected option is drawn in full white and the other at half alpha. For example, with
    /// camViewFar true, Far is white and Near is white at 0.5 alpha. UpdateColor then applies the
    /// new defaultColor, instantly when _instant is true.
    /// </summary>
    private void CameraButtonColorUpdate(bool _instant) {
        if (LocalInfo.camViewFar) {
            mCameraCtrlFar.GetComponent<UIButton>().defaultColor = Color.white;
            mCameraCtrlNear.GetComponent<UIButton>().defaultColor = ColorHelper.SetAlpha(Color.white, 0.5F);
        } else {
            mCameraCtrlFar.GetComponent<UIButton>().defaultColor = ColorHelper.SetAlpha(Color.white, 0.5F);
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
    /// Same scheme as CameraButtonColorUpdate, keyed on LocalInfo.driveHandle: true highlights the
    /// handle toggle, false highlights the button toggle.
    /// </summary>
    private void DriveButtonColorUpdate(bool _instant) {
        if (LocalInfo.driveHandle) {
            mDirveCtrlHandle.GetComponent<UIButton>().defaultColor = Color.white;
            mDirveCtrlButton.GetComponent<UIButton>().defaultColor = ColorHelper.SetAlpha(Color.white, 0.5F);
        } else {
            mDirveCtrlHandle.GetComponent<UIButton>().defaultColor = ColorHelper.SetAlpha(Color.white, 0.5F);
            mDirveCtrlButton.GetComponent<UIButton>().defaultColor =Color.white;
        }

        mDirveCtrlHandle.GetComponent<UIButton>().UpdateColor(_instant);
        mDirveCtrlButton.GetComponent<UIButton>().UpdateColor(_instant);
    }

    /// <summary>
    /// Opens the coupon panel held by LobbyUIRoot; the settings panel stays active.
    /// </summary>
    public void OnCouponClick() {
        LobbyUIRoot.Instance.kCoupon.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the log panel held by CommonUIRoot. Awake hides the button that would trigger this.
    /// </summary>
    public void OnLogClick() {
        CommonUIRoot.Instance.kLog.gameObject.SetActive(true);
    }
}
