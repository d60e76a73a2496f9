/*
 * Drives the lobby's main menu. It switches which lobby panel is visible, passes button clicks on
 * to LobbyUIRoot, and runs two timed gem rewards plus a package offer. Awake looks up every panel
 * and widget by child path and hides them, and SetButtonType then shows the one panel chosen by
 * LobbyEnum.Menu. Update polls the video and free reward timers on AdManager every frame. It
 * switches each reward button between a countdown and a pulsing, clickable state. Claiming a
 * reward resets its timer, adds gems to LocalInfo.myGem and refreshes the top menu.
 */
using System;
using UnityEngine;

public class UIMainMenu : UIBase {

    private GameObject mStageSelectMenu;
    private GameObject mCourseSelectMenu;
    private GameObject mBusShopMenu;
    private GameObject mSettingMenu;
    private GameObject mQuestMenu;
    private GameObject mCashShopMenu;
    private GameObject mCourseQuestBalloon;
    private GameObject mStageQuestBalloon;

    private UIButton mPlayButton;

    private UIButton mBeginnerPackageButton;

    /// <summary>
    /// Widgets of the video reward button. The tween pulses the button while the reward can be
    /// claimed and is rewound while the timer runs.
    /// </summary>
    private UILabel mVideoTimerLabel;
    private UILabel mVideoGemLabel;
    private UIButton mVideoRewardButton;
    private TweenScale mVideoButtonTween;

    /// <summary>
    /// Same set of widgets for the free reward button, driven by
    /// AdManager.Instance.kFreeRewardTimer instead of the video timer.
    /// </summary>
    private UILabel mFreeTimerLabel;
    private UILabel mFreeGemLabel;
    private UIButton mFreeRewardButton;
    private TweenScale mFreeButtonTween;


    private int mCurStageIndex;

    /// <summary>
    /// Each child is looked up by a fixed path, so renaming one of these objects in the scene makes
    /// Find return null and the following .gameObject or GetComponent call throws. All panels start
    /// hidden, and SetButtonType decides which one appears.
    /// </summary>
    private void Awake() {
        mStageSelectMenu = transform.Find("StageSelect").gameObject;
        mStageSelectMenu.SetActive(false);

        mQuestMenu = transform.Find("Quest").gameObject;
        mQuestMenu.SetActive(false);

        mCourseSelectMenu = transform.Find("CourseSelect").gameObject;
        mCourseSelectMenu.SetActive(false);

        mBusShopMenu = transform.Find("BusShop").gameObject;
        mBusShopMenu.SetActive(false);

        mSettingMenu = transform.Find("Setting").gameObject;
        mSettingMenu.SetActive(false);

        mCashShopMenu = transform.Find("CashShop").gameObject;
        mCashShopMenu.SetActive(false);

        mCourseQuestBalloon = transform.Find("CourseSelect/QuestBalloon").gameObject;
        mStageQuestBalloon = transform.Find("StageSelect/QuestBalloon").gameObject;

        mPlayButton = transform.Find("CourseSelect/PlayButton").GetComponent<UIButton>();

        // Once noAd is set, the package button stays hidden for good, because ShowRewardButtons
        // only touches it while noAd is false.
        mBeginnerPackageButton = transform.Find("NoAdButton").GetComponent<UIButton>();
        if (LocalInfo.noAd) {
            mBeginnerPackageButton.gameObject.SetActive(false);
        }

        // Both reward buttons start disabled, with an empty timer and a stopped tween. Update then
        // sets their real state from the AdManager timers.
        mVideoRewardButton = transform.Find("VideoRewardButton").GetComponent<UIButton>();
        mVideoRewardButton.isEnabled = false;
        mVideoTimerLabel = transform.Find("VideoRewardButton/TimeLabel").GetComponent<UILabel>();
        mVideoTimerLabel.text = string.Empty;
        mVideoGemLabel = transform.Find("VideoRewardButton/GemLabel").GetComponent<UILabel>();
        // With GEM_LOBBY_AD_COUNT at 5, for example, the label reads X5.
        mVideoGemLabel.text = "X" + RuleInfo.GEM_LOBBY_AD_COUNT.ToString();
        mVideoButtonTween = transform.Find("VideoRewardButton").GetComponent<TweenScale>();
        mVideoButtonTween.ResetToBeginning();
        mVideoButtonTween.enabled = false;

        mFreeRewardButton = transform.Find("FreeRewardButton").GetComponent<UIButton>();
        mFreeRewardButton.isEnabled = false;
        mFreeTimerLabel = transform.Find("FreeRewardButton/TimeLabel").GetComponent<UILabel>();
        mFreeTimerLabel.text = string.Empty;
        mFreeGemLabel = transform.Find("FreeRewardButton/GemLabel").GetComponent<UILabel>();
        mFreeGemLabel.text = "X" + RuleInfo.GEM_LOBBY_FREE_COUNT.ToString();
        mFreeButtonTween = transform.Find("FreeRewardButton").GetComponent<TweenScale>();
        mFreeButtonTween.ResetToBeginning();
        mFreeButtonTween.enabled = false;
    }

    private void Start() {

    }

    /// <summary>
    /// A timer value of zero or less means the reward is ready. A ready button is enabled, hides
    /// its timer label and starts pulsing. Otherwise the label shows the remaining time through
    /// StringHelper.FloatToTime1 and the button is disabled.
    /// </summary>
    private void Update() {
        if (AdManager.Instance.kVideoRewardTimer <= 0) {
            mVideoRewardButton.isEnabled = true;
            if (!mVideoButtonTween.isActiveAndEnabled) {
                mVideoButtonTween.PlayForward();
            }
            mVideoTimerLabel.enabled = false;
        } else {
            mVideoTimerLabel.enabled = true;
            mVideoTimerLabel.text = StringHelper.FloatToTime1(AdManager.Instance.kVideoRewardTimer);
            mVideoRewardButton.isEnabled = false;
            // Rewinding the tween and forcing the scale back to one keeps the button from staying
            // at a mid-pulse size while it waits for the next reward.
            if (mVideoButtonTween.isActiveAndEnabled) {
                mVideoButtonTween.ResetToBeginning();
                mVideoRewardButton.transform.localScale = Vector3.one;
                mVideoButtonTween.enabled = false;
            }
        }

        if (AdManager.Instance.kFreeRewardTimer <= 0) {
            mFreeRewardButton.isEnabled = true;
            if (!mFreeButtonTween.isActiveAndEnabled) {
                mFreeButtonTween.PlayForward();
            }
            mFreeTimerLabel.enabled = false;
        } else {
            mFreeTimerLabel.enabled = true;
            mFreeTimerLabel.text = StringHelper.FloatToTime1(AdManager.Instance.kFreeRewardTimer);
            mFreeRewardButton.isEnabled = false;
            if (mFreeButtonTween.isActiveAndEnabled) {
                mFreeButtonTween.ResetToBeginning();
                mFreeRewardButton.transform.localScale = Vector3.one;
                mFreeButtonTween.enabled = false;
            }
        }
    }

    /// <summary>
    /// Everything is hidden first: every panel, both quest balloons and the reward buttons.
    /// Afterwards exactly one panel is visible, or none for a menu value the switch does not
    /// handle. The reward buttons come back only on StageSelect. A CourseSelect or StageSelect
    /// quest balloon appears only when Recorder reports a newly completed quest.
    /// </summary>
    public void SetButtonType(LobbyEnum.Menu _menu) {
        mStageSelectMenu.SetActive(false);
        mCourseSelectMenu.SetActive(false);
        mBusShopMenu.SetActive(false);
        mSettingMenu.SetActive(false);
        mQuestMenu.SetActive(false);
        mCourseQuestBalloon.SetActive(false);
        mStageQuestBalloon.SetActive(false);
        mCashShopMenu.SetActive(false);
        ShowRewardButtons(false);

        switch (_menu) {
            case LobbyEnum.Menu.Quest:
                mQuestMenu.SetActive(true);
                break;
            case LobbyEnum.Menu.BusShop:
                mBusShopMenu.SetActive(true);
                break;
            case LobbyEnum.Menu.CashShop:
                mCashShopMenu.SetActive(true);
                break;
            case LobbyEnum.Menu.CourseSelect:
                if (Recorder.instance.IsNewCompleteQuest()) {
                    mCourseQuestBalloon.SetActive(true);
                }
                mCourseSelectMenu.SetActive(true);
                // The play button is disabled each time course selection opens. ActivePlayButton
                // turns it back on.
                mPlayButton.isEnabled = false;
                break;
            case LobbyEnum.Menu.StageSelect:
                if (Recorder.instance.IsNewCompleteQuest()) {
                    mStageQuestBalloon.SetActive(true);
                }
                mStageSelectMenu.SetActive(true);

                ShowRewardButtons(true);

                break;
            case LobbyEnum.Menu.Setting:
                mSettingMenu.SetActive(true);
                break;
        }
    }

    public void OnQuestClick() {
        LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.Quest);
    }

    public void OnPlayClick() {
        LobbyUIRoot.Instance.kCourseSelect.PlayStage();
    }

    public void OnTourClick() {
    }

    public void ActivePlayButton() {
        mPlayButton.isEnabled = true;
    }

    public void InactivePlayButton() {
        mPlayButton.isEnabled = false;
    }

    public void OnShopButtonClick() {
        LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.BusShop);
    }

    public void SetStageIndex(int _index) {
        mCurStageIndex = _index;
    }

    /// <summary>
    /// 코스 선택 버튼
    /// </summary>
    public void OnCourseSelButtonClick() {
        LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.CourseSelect);
    }

    public void ReturnMain() {
        LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.StageSelect);
    }

    /// <summary>
    /// Asks for confirmation first. The text with ID 90500005 is formatted with the gem count, and
    /// ShowRewardVideo is given to UIMessageBox as the callback.
    /// </summary>
    public void OnVideoButtonClick() {
        string message = string.Format(LangHelper.GetText(90500005),
            RuleInfo.GEM_LOBBY_AD_COUNT);
        UIMessageBox.SetMessage(message);
        UIMessageBox.Set(ShowRewardVideo);
    }

    /// <summary>
    /// Calls StartAD before requesting the ad and passes AddRewardGem as the completion callback,
    /// which later calls FinishAD.
    /// </summary>
    public void ShowRewardVideo() {
        CommonUIRoot.Instance.StartAD();
        AdManager.Instance.ShowRewardVideoAd(AddRewardGem);
    }

    /// <summary>
    /// The video timer is restarted first, so the next Update sees a positive timer and puts the
    /// button back into its disabled countdown. The gem total is raised before the reward popup and
    /// kTopMenu.Refresh are called.
    /// </summary>
    public void AddRewardGem() {
        AdManager.Instance.kVideoRewardTimer = RuleInfo.GEM_LOBBY_AD_TIMER;
        LocalInfo.myGem += RuleInfo.GEM_LOBBY_AD_COUNT;
        CommonUIRoot.Instance.FinishAD();
        CommonUIRoot.Instance.kReward.GainFreeRewardGem(RuleInfo.GEM_LOBBY_AD_COUNT);
        LobbyUIRoot.Instance.kTopMenu.Refresh();
    }

    /// <summary>
    /// Shows or hides the two reward buttons together. The package button follows them only while
    /// LocalInfo.noAd is false.
    /// </summary>
    public void ShowRewardButtons(bool _isShow) {
        mVideoRewardButton.gameObject.SetActive(_isShow);
        mFreeRewardButton.gameObject.SetActive(_isShow);
        if (!LocalInfo.noAd) {
            mBeginnerPackageButton.gameObject.SetActive(_isShow);
        }
    }

    /// <summary>
    /// Works like AddRewardGem without an ad: it restarts the free timer, adds GEM_LOBBY_FREE_COUNT
    /// gems, shows the reward and refreshes the top menu.
    /// </summary>
    public void OnFreeButtonClick() {
        AdManager.Instance.kFreeRewardTimer = RuleInfo.GEM_LOBBY_FREE_TIMER;
        LocalInfo.myGem += RuleInfo.GEM_LOBBY_FREE_COUNT;
        CommonUIRoot.Instance.kReward.GainFreeRewardGem(RuleInfo.GEM_LOBBY_FREE_COUNT);
        LobbyUIRoot.Instance.kTopMenu.Refresh();
    }
    
    /// <summary>
    /// Builds the offer text from fixed literals. Each rate is paired with "%" through TwoMix, and
    /// the text with ID 90500030 is formatted with 500 and the three rates. The price line is built
    /// from "$ " and 3. BuyPackage is given to UIMessageBox as the callback.
    /// </summary>
    public void OnPackageButtonClick() {
        string rateGold = StringHelper.TwoMix(
            150f.ToString(), "%");
        string rateGem = StringHelper.TwoMix(
            200f.ToString(), "%");
        string rateParts = StringHelper.TwoMix(
            150f.ToString(), "%");

        string desc = string.Format(LangHelper.GetText(90500030),
            500, rateGold, rateGem, rateParts);
        UIMessageBox.SetMessage(desc);

        string priceDesc = StringHelper.TwoMix("$ ", 3.ToString());
        UIMessageBox.Set(UIMessageBox.Type.None, priceDesc,
            LangHelper.GetText(90200051), BuyPackage, null);
    }

    public void BuyPackage() {
        InAppPurchaser.Instance.BuyBeginnerPackage();
    }

    /// <summary>
    /// Hides the package button whatever the value of noAd.
    /// </summary>
    public void HidePackageButton() {
        mBeginnerPackageButton.gameObject.SetActive(false);
    }
}
