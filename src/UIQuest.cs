/*
 * Shows up to eight quest rows in a scrolling grid and lets the player claim finished quests.
 * Awake clones the template row seven times, caches each row's widgets into parallel arrays by
 * child index, and repositions the grid. SetData fills the rows from
 * Recorder.instance.GetQuestInfo and stores each row's index in its button's UIData.
 * OnCompleteClick reads that index back to find the same quest, grant its reward and show a popup.
 * OnEnableAnimation replays a staggered scale-in of the rows.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIQuest : UIBase {

    private GameObject mItemGo;
    private UIGrid mGrid;

    private GameObject mRewardBox;
    private TweenScale mRewardTween;
    private UISprite mRewardGemSpr;
    private UISprite mRewardGoldSpr;
    private UISprite mRewardPartsSpr;
    private UILabel mRewardLabel;
    private UILabel mTitleLabel;

    /// <summary>
    /// Parallel per-row caches: index i in every array belongs to the i-th child of the grid. The
    /// size of eight matches the template row plus seven clones.
    /// </summary>
    private TweenScale[] mListTweens = new TweenScale[8];
    private UILabel[] mListTitleLabels = new UILabel[8];
    private UIProgressBar[] mListProgressBars = new UIProgressBar[8];
    private UILabel[] mListProgressLabels = new UILabel[8];
    private UIButton[] mListCompleteButtons = new UIButton[8];
    private UISprite[] mListRewardGemSprs = new UISprite[8];
    private UISprite[] mListRewardGoldSprs = new UISprite[8];
    private UISprite[] mListRewardPartsSprs = new UISprite[8];
    private UILabel[] mListRewarAmountLabels = new UILabel[8];

    private UIScrollView mScrollView;

    private CommonEnum.Language mCurrentLanguage;

    private void Awake() {
        mGrid = transform.Find("Scroll View/Grid").GetComponent<UIGrid>();
        mItemGo = transform.Find("Scroll View/Grid/Item").gameObject;
        mScrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();

        // Starts at 1 because the template row is already the first child. Each clone is parented
        // to the grid with its local scale and position reset, so it does not keep an arbitrary
        // offset or scale.
        for (int i = 1; i < 8; i++) {
            GameObject boxGo = Instantiate(mItemGo);
            boxGo.transform.parent = mGrid.transform;
            boxGo.transform.localScale = Vector3.one;
            boxGo.transform.localPosition = Vector3.zero;
        }

        // Rows are read by child position, so every row must contain Label, Progress,
        // Progress/Label, Button, RewardGemSpr, RewardGoldSpr, RewardPartsSpr and RewardLabel.
        for (int i = 0; i < mGrid.transform.childCount; i++) {
            Transform tr = mGrid.transform.GetChild(i);
            mListTweens[i] = tr.GetComponent<TweenScale>();
            mListTitleLabels[i] = tr.Find("Label").GetComponent<UILabel>();
            mListProgressBars[i] = tr.Find("Progress").GetComponent<UIProgressBar>();
            mListProgressLabels[i] = tr.Find("Progress/Label").GetComponent<UILabel>();
            mListCompleteButtons[i] = tr.Find("Button").GetComponent<UIButton>();
            mListRewardGemSprs[i] = tr.Find("RewardGemSpr").GetComponent<UISprite>();
            mListRewardGoldSprs[i] = tr.Find("RewardGoldSpr").GetComponent<UISprite>();
            mListRewardPartsSprs[i] = tr.Find("RewardPartsSpr").GetComponent<UISprite>();
            mListRewarAmountLabels[i] = tr.Find("RewardLabel").GetComponent<UILabel>();
        }
        // 동적으로 생성된 자식들을 다시 순서대로 정렬해준다.
        mGrid.Reposition();

        mRewardBox = transform.Find("RewardBox").gameObject;
        mRewardTween = transform.Find("RewardBox/Message").GetComponent<TweenScale>();
        mRewardGemSpr = transform.Find("RewardBox/Message/RewardGemSpr").GetComponent<UISprite>();
        mRewardGoldSpr = transform.Find("RewardBox/Message/RewardGoldSpr").GetComponent<UISprite>();
        mRewardPartsSpr = transform.Find("RewardBox/Message/RewardPartsSpr").GetComponent<UISprite>();
        mRewardLabel = transform.Find("RewardBox/Message/RewardLabel").GetComponent<UILabel>();
        mTitleLabel = transform.Find("RewardBox/Message/TitleLabel").GetComponent<UILabel>();

        mRewardBox.SetActive(false);
    }

    private void Start() {

    }

    /// <summary>
    /// Stops any running cascade before starting a new one, so reopening the panel mid-animation
    /// starts it over. It also returns the scroll view to its start position.
    /// </summary>
    public override void OnEnableAnimation() {
        StopAllCoroutines();
        StartCoroutine(ListAnimationUpdate());
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Hides every row, then on each frame shows row i once the elapsed time reaches i × 0.075 s
    /// and plays its tween from the start. With eight rows the loop runs about 0.6 s: row 4, for
    /// example, appears at 0.3 s and the last row at 0.525 s.
    /// </summary>
    private IEnumerator ListAnimationUpdate() {
        for (int i = 0; i < mListTweens.Length; i++) {
            mListTweens[i].gameObject.SetActive(false);
        }

        float curTime = 0;
        float totalTime = mListTweens.Length * 0.075F;
        while (curTime <= totalTime) {
            curTime += Time.deltaTime;
            for (int i = 0; i < mListTweens.Length; i++) {
                if (curTime < i * 0.075) {
                    continue;
                }
                if (!mListTweens[i].gameObject.activeSelf) {
                    mListTweens[i].gameObject.SetActive(true);
                    mListTweens[i].ResetToBeginning();
                    mListTweens[i].PlayForward();
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// The list must not be longer than eight, the size of the row arrays. Rows beyond the end of
    /// the list keep whatever they showed before.
    /// </summary>
    public void SetData() {
        GameData.QuestInfo[] list = Recorder.instance.GetQuestInfo();

        for (int i = 0; i < list.Length; i++) {
            GameData.QuestInfo _info = list[i];

            // The row index is stored on the button so that OnCompleteClick can look the quest up
            // again in the same list.
            mListCompleteButtons[i].GetComponent<UIData>().kNumber = i;

            mListTitleLabels[i].text = _info.titleName;

            // The division is done in float. For example, 3 of 10 gives 0.3 with the button
            // disabled, and 10 of 10 gives 1.0 with the button enabled.
            mListProgressBars[i].value = (float)_info.curCount / _info.maxCount;
            if (_info.curCount >= _info.maxCount) {
                mListCompleteButtons[i].isEnabled = true;
            } else {
                mListCompleteButtons[i].isEnabled = false;
            }

            string thousandCurCount = StringHelper.ThousandCommaText(_info.curCount);
            string thousandMaxCount = StringHelper.ThousandCommaText(_info.maxCount);

            mListProgressLabels[i].text = StringHelper.ThreeMix(thousandCurCount, " / ", thousandMaxCount);

            mListRewardGemSprs[i].enabled = false;
            mListRewardGoldSprs[i].enabled = false;
            mListRewardPartsSprs[i].enabled = false;

            // A claimed quest loses its button and reward amount. Otherwise the button is shown with
            // the single sprite matching the reward type.
            if (Recorder.instance.IsQuestComplete(_info.uid)) {
                mListCompleteButtons[i].gameObject.SetActive(false);
                mListRewarAmountLabels[i].text = string.Empty;
            } else {
                mListCompleteButtons[i].gameObject.SetActive(true);
                switch (_info.rewardType) {
                    case LobbyEnum.RewardType.Gem:
                        mListRewardGemSprs[i].enabled = true;
                        break;
                    case LobbyEnum.RewardType.Gold:
                        mListRewardGoldSprs[i].enabled = true;
                        break;
                    case LobbyEnum.RewardType.Parts:
                        mListRewardPartsSprs[i].enabled = true;
                        break;
                }
                mListRewarAmountLabels[i].text = StringHelper.ThousandCommaText(_info.rewardAmount);
            }
        }
    }

    private void Update() {

    }

    /// <summary>
    /// Grants the reward for the clicked row, marks the quest complete, then rebuilds the list.
    /// Anything GetQuestInfo changes after QuestRefresh shows up in SetData.
    /// </summary>
    public void OnCompleteClick(UIData _data) {
        // The popup is shown and replayed before the reward is applied. It stays open until
        // OnRewardBoxComfirmClick hides it.
        mRewardBox.SetActive(true);
        mRewardTween.ResetToBeginning();
        mRewardTween.PlayForward();
        GameData.QuestInfo[] list = Recorder.instance.GetQuestInfo();
        // kNumber was set by SetData, so this lookup relies on GetQuestInfo returning the quests
        // in the same order as when the list was last filled.
        GameData.QuestInfo info = list[_data.kNumber];
        mTitleLabel.text = info.titleName;

        mRewardGemSpr.enabled = false;
        mRewardGoldSpr.enabled = false;
        mRewardPartsSpr.enabled = false;

        // Each reward type goes to its own store. Gems and bus parts are added directly to
        // LocalInfo, and gold goes through Recorder.instance.AddMyGold. Only the sprite for the
        // granted type is left enabled.
        switch (info.rewardType) {
            case LobbyEnum.RewardType.Gem:
                LocalInfo.myGem += info.rewardAmount;
                mRewardGemSpr.enabled = true;
                mRewardLabel.text = StringHelper.ThousandCommaText(info.rewardAmount);
                break;
            case LobbyEnum.RewardType.Gold:
                mRewardGoldSpr.enabled = true;
                Recorder.instance.AddMyGold(info.rewardAmount);
                mRewardLabel.text = StringHelper.ThousandCommaText(info.rewardAmount);
                break;
            case LobbyEnum.RewardType.Parts:
                mRewardPartsSpr.enabled = true;
                LocalInfo.myBusParts += info.rewardAmount;
                mRewardLabel.text = StringHelper.ThousandCommaText(info.rewardAmount);
                break;
        }

        LobbyUIRoot.Instance.kTopMenu.Refresh();

        // QuestComplete must come before SetData so the row shows as claimed.
        Recorder.instance.QuestComplete(info.uid);
        Recorder.instance.QuestRefresh();
        SetData();
    }

    /// <summary>
    /// Closes the reward popup that OnCompleteClick opened.
    /// </summary>
    public void OnRewardBoxComfirmClick() {
        mRewardBox.SetActive(false);
    }
}
