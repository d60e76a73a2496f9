/*
 * Drives the lobby's stage select screen: three mode toggles, ten stage buttons spread over three
 * scroll pages, page dots and previous/next arrows. The chosen mode and page are kept in
 * LocalInfo.recentMode and LocalInfo.selectPage, which Refresh reads back. Refresh redraws the
 * buttons for the current mode from Recorder and recentres on the saved page. The arrows move
 * mCurPage, and OnCenterDrag syncs the dots and arrows whenever the scroll view reports a centred
 * page. Picking a stage hands its index to the lobby and opens course select.
 */
using UnityEngine;

public class UIStageSelect : UIBase
{
    UICenterOnChild         mScrollCenter;
    UIButton                mNextButton;
    UIButton                mPrevButton;
    UIButton[]              mStageButtonArr         = new UIButton[10];
    GameObject[]            mPageObjectArr          = new GameObject[3];
    UISprite[]              mPagePointSprArr        = new UISprite[3];
    UIToggle[]              mModeToggleArr          = new UIToggle[3];
    UISprite[]              mModeLockSprArr         = new UISprite[3];
    UISprite[]              mModeUnseletedSprArr    = new UISprite[3];
    /// <summary>
    /// Index of the centred page, from 0 to 2.
    /// </summary>
    int                     mCurPage;
    /// <summary>
    /// Stays false until Refresh has run once; until then, centring does not write
    /// LocalInfo.selectPage.
    /// </summary>
    bool                    mIsInitPage;                    // 테스트용으로 값을 바꾼 첫턴에만 값을 변경해준다.

    void Awake()
    {
        mScrollCenter = transform.Find("Scroll View/Grid").GetComponent<UICenterOnChild>();
        mNextButton = transform.Find("SelectMove/NextButton").GetComponent<UIButton>();
        mPrevButton = transform.Find("SelectMove/PrevButton").GetComponent<UIButton>();

        mModeToggleArr[0] = transform.Find("ModeGrid/NormalToggle").GetComponent<UIToggle>();
        mModeLockSprArr[0] = transform.Find("ModeGrid/NormalToggle/Lock").GetComponent<UISprite>();
        mModeUnseletedSprArr[0] = transform.Find("ModeGrid/NormalToggle/Background/Icon").GetComponent<UISprite>();

        mModeToggleArr[1] = transform.Find("ModeGrid/AccidentFreeToggle").GetComponent<UIToggle>();
        mModeLockSprArr[1] = transform.Find("ModeGrid/AccidentFreeToggle/Lock").GetComponent<UISprite>();
        mModeUnseletedSprArr[1] = transform.Find("ModeGrid/AccidentFreeToggle/Background/Icon").GetComponent<UISprite>();

        mModeToggleArr[2] = transform.Find("ModeGrid/CrazyToggle").GetComponent<UIToggle>();
        mModeLockSprArr[2] = transform.Find("ModeGrid/CrazyToggle/Lock").GetComponent<UISprite>();
        mModeUnseletedSprArr[2] = transform.Find("ModeGrid/CrazyToggle/Background/Icon").GetComponent<UISprite>();

        // recentMode indexes the toggle array, so it must be 0, 1 or 2.
        mModeToggleArr[LocalInfo.recentMode].value = true;

        for (int i = 0; i < 10; ++i)
        {
            // Four stages per page: stages 0–3 go on Page0, 4–7 on Page1 and 8–9 on Page2; the
            // hierarchy must use these names.
            int page = i / 4;

            mStageButtonArr[i] = transform.Find("Scroll View/Grid/Page" + page + "/Stage" + i).GetComponent<UIButton>();
        }

        for (int i = 0; i < mStageButtonArr.Length; ++i)
        {
            // Each button's UIData number is its stage index, which OnCourseSelectClick reads
            // back.
            mStageButtonArr[i].GetComponent<UIData>().kNumber = i;
        }

        for (int i = 0; i < 3; ++i)
        {
            mPagePointSprArr[i] = transform.Find("SelectMove/PagePoint/" + i).GetComponent<UISprite>();
            mPageObjectArr[i] = transform.Find("Scroll View/Grid/Page" + i).gameObject;
        }
    }


	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public override void OnEnableEvent()
    {
        mScrollCenter.onCenter += OnCenterDrag;
    }
    void OnDisable()
    {
        mScrollCenter.onCenter -= OnCenterDrag;
    }


    public void OnCenterDrag(GameObject _obj)
    {
        // If the centred object is not one of the pages, mCurPage keeps its previous value.
        for (int i = 0; i < mPageObjectArr.Length; ++i)
        {
            if (mPageObjectArr[i] == _obj)
            {
                mCurPage = i;
                break;
            }
        }

        if (mIsInitPage)
        {
            LocalInfo.selectPage = mCurPage;
        }

        PageMoveButtonUpdate(mCurPage);
    }


    public void OnNextButtonClick()
    {
        // Page 2 is the last page, so the arrow does nothing there; otherwise the new page is
        // saved before centring.
        if (mCurPage == 2)
        {
            return;
        }

        mCurPage++;
        LocalInfo.selectPage = mCurPage;
        mScrollCenter.CenterOn(mPageObjectArr[mCurPage].transform);
    }

    public void OnPrevButtonClick()
    {
        // Page 0 is the first page, so nothing moves before it.
        if (mCurPage == 0)
        {
            return;
        }

        mCurPage--;
        LocalInfo.selectPage = mCurPage;
        mScrollCenter.CenterOn(mPageObjectArr[mCurPage].transform);
    }


    // 인게임에서 플레이하면서 갱신되는 값을 최신화 해준다.
    public void SetData()
    {
        for (int i = 0; i < 3; ++i)
        {
            // The loop index is cast to ModeType, so the toggle order must follow the enum order.
            CommonEnum.ModeType type = (CommonEnum.ModeType)i;

            switch (type)
            {
                case CommonEnum.ModeType.NormalAndTraing:
                    mModeToggleArr[i].GetComponent<UIButton>().isEnabled = true;
                    mModeUnseletedSprArr[i].enabled = true;
                    mModeLockSprArr[i].enabled = false;
                    break;

                case CommonEnum.ModeType.AccidentFree:
                case CommonEnum.ModeType.Crazy:

                    // AccidentFree and Crazy unlock together through IsExtendModeOpen. A locked
                    // toggle has its button disabled, its icon hidden and its lock sprite shown.
                    if (Recorder.instance.IsExtendModeOpen())
                    {
                        mModeToggleArr[i].GetComponent<UIButton>().isEnabled = true;
                        mModeUnseletedSprArr[i].enabled = true;
                        mModeLockSprArr[i].enabled = false;
                    }
                    else
                    {
                        mModeToggleArr[i].GetComponent<UIButton>().isEnabled = false;
                        mModeUnseletedSprArr[i].enabled = false;
                        mModeLockSprArr[i].enabled = true;
                    }
                    break;
            }
        }
    }



    /// <summary>
    /// Called only from OnCenterDrag.
    /// </summary>
    void PageMoveButtonUpdate(int _page)
    {
        // 페이지 포인트 색상 전환
        for (int i = 0; i < mPagePointSprArr.Length; ++i)
        {
            mPagePointSprArr[i].color = Color.white;
        }

        // _page must be 0 to 2, or this index throws.
        mPagePointSprArr[_page].color = Color.black;

        // Example: page 1 shows both arrows and darkens the middle dot.
        if (_page == 0)
        {
            mPrevButton.gameObject.SetActive(false);
        }
        else
        {
            mPrevButton.gameObject.SetActive(true);
        }

        if (_page == 2)
        {
            mNextButton.gameObject.SetActive(false);
        }
        else
        {
            mNextButton.gameObject.SetActive(true);
        }
    }


    public void OnModeSelected(UIData _data)
    {
        // 같은 모드는 값이 바뀌지 않도록 처리.
        if (LocalInfo.recentMode == _data.kNumber)
        {
            // Setting the toggle again keeps the current mode shown as selected after a click on
            // it, and Refresh is skipped.
            mModeToggleArr[LocalInfo.recentMode].value = true;
            return;
        }

        LocalInfo.recentMode = _data.kNumber;

        Refresh();
    }

    public void Refresh()
    {
        mModeToggleArr[LocalInfo.recentMode].value = true;

        // 중앙으로 당겨올때 애니메이션 재생을 위해 페이지를 리셋 한다.
        for (int i = 0; i < 3; ++i)
        {
            var scale = mPageObjectArr[i].GetComponent<TweenScale>();
            scale.ResetToBeginning();
            scale.PlayForward();
        }

        // 대상 모드에 따른 버튼 이미지, 버튼 비활성화체크, 라벨 갱신.
        for (int i = 0; i < mStageButtonArr.Length; ++i)
        {
            // Each stage button needs a child named ProgressLabel.
            UILabel text = mStageButtonArr[i].transform.Find("ProgressLabel").GetComponent<UILabel>();

            switch ((CommonEnum.ModeType)LocalInfo.recentMode)
            {
                case CommonEnum.ModeType.NormalAndTraing:
                    // A stage whose main mission type is Training shows its Training progress in
                    // normal mode, and is disabled with "-/-" in the other two modes.
                    if (Recorder.instance.GetMainMissionType(i) == CommonEnum.MissionType.Training)
                    {
                        // Both the open state and the count come from the mission type that
                        // matches the mode, here Training or Normal; TwoMix builds the label from
                        // the clear count and "/3".
                        mStageButtonArr[i].isEnabled = Recorder.instance.IsOpenMission(i, CommonEnum.MissionType.Training);

                        int clearCount = Recorder.instance.GetMissionClearCount(i, CommonEnum.MissionType.Training);
                        text.text = clearCount.ToString().TwoMix("/3");
                    }
                    else
                    {
                        mStageButtonArr[i].isEnabled = Recorder.instance.IsOpenMission(i, CommonEnum.MissionType.Normal);

                        int clearCount = Recorder.instance.GetMissionClearCount(i, CommonEnum.MissionType.Normal);
                        text.text = clearCount.ToString().TwoMix("/3");
                    }
                    break;

                case CommonEnum.ModeType.AccidentFree:
                    if (Recorder.instance.GetMainMissionType(i) == CommonEnum.MissionType.Training)
                    {
                        mStageButtonArr[i].isEnabled = false;
                        text.text = "-/-";
                    }
                    else
                    {
                        // The other stages use their AccidentFree mission record; the Crazy case
                        // below follows the same pattern with its own mission type.
                        mStageButtonArr[i].isEnabled = Recorder.instance.IsOpenMission(i, CommonEnum.MissionType.AccidentFree);

                        int clearCount = Recorder.instance.GetMissionClearCount(i, CommonEnum.MissionType.AccidentFree);
                        text.text = clearCount.ToString().TwoMix("/3");
                    }
                    break;

                case CommonEnum.ModeType.Crazy:
                    if (Recorder.instance.GetMainMissionType(i) == CommonEnum.MissionType.Training)
                    {
                        mStageButtonArr[i].isEnabled = false;
                        text.text = "-/-";
                    }
                    else
                    {
                        mStageButtonArr[i].isEnabled = Recorder.instance.IsOpenMission(i, CommonEnum.MissionType.Crazy);

                        int clearCount = Recorder.instance.GetMissionClearCount(i, CommonEnum.MissionType.Crazy);
                        text.text = clearCount.ToString().TwoMix("/3");
                    }
                    break;
            }
        }

        // selectPage must be 0 to 2, because it picks the page object to centre on.
        mCurPage = LocalInfo.selectPage;
        mScrollCenter.CenterOn(mPageObjectArr[mCurPage].transform);

        if (mIsInitPage == false)
        {
            // From here on, centring saves the page to LocalInfo.selectPage.
            mIsInitPage = true;
        }
    }

    public void OnCourseSelectClick(UIData _data)
    {
        // The index is handed to both screens before SetMenu switches to course select.
        LobbyUIRoot.Instance.kMainMenu.SetStageIndex(_data.kNumber);
        LobbyUIRoot.Instance.kCourseSelect.SetStageIndex(_data.kNumber);

        LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.CourseSelect);
    }
}
