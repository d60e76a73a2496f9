/*
 * Runs the in-stage tutorial. Refresh chooses a chapter from the first-time mode flags in
 * LocalInfo or from the selected course, sets which HUD pieces start visible, and begins at step
 * 0. Each NextStep advances the step, shows that step's tooltip text and arrow child under
 * "Chap<n>", and reveals HUD pieces as their step arrives. Some steps hide the overlay so the
 * player can act, and Update resumes once the stage camera reaches the expected view. When the
 * step count reaches the chapter's child count, the controls are restored and the tutorial
 * deactivates.
 */
using UnityEngine;

public class UIStageTutorial : UIBase
{
	/// <summary>
	/// Values 0 to 10 index mChapterArr and the children "Chap0" to "Chap10". ForwardMove to
	/// MoneyWeight also map to courses through selectCourse - 20000001.
	/// </summary>
	public enum Chapter { None = -1, ForwardMove, ConerAndBack, BusStop, StarCollider, Timer, OptionRestart, VehicleSpeedBump, Cross, MoneyWeight, FirstAccientFree, FirstCrazy }
	/// <summary>
	/// These are step indexes inside particular chapters, so several names share 1 or 2. Compare
	/// them with mStepIndex only under the matching chapter.
	/// </summary>
	public enum EventStep
	{
		None = 0,
		EngineBtn = 2,
		GotoBusStop = 4,
		PassengerInfo = 1,
		StarInfo = 2,
		TimerInfo = 2,
		Restart = 1,
		Pause = 2,
		PassengerPay = 1,
	}

	/// <summary>
	/// Must equal the number of Chapter values other than None, and the number of "Chap" children
	/// Awake looks up.
	/// </summary>
	private const int TOTAL_CHAPTER_COUNT = 11;
	private Chapter mCurChapter = Chapter.None;
	private int mStepIndex = 0;
	/// <summary>
	/// Each chapter can hold at most 10 arrow steps; Awake throws if a "Chap" child has more
	/// children than that.
	/// </summary>
	private GameObject[,] mChapterArrowArr = new GameObject[TOTAL_CHAPTER_COUNT, 10];
	private GameObject[] mChapterArr = new GameObject[TOTAL_CHAPTER_COUNT];
	private UILabel mTooltipLabel;
	private GameObject mBackground;
	private GameObject mTooltip;
	private TweenScale mNextTooltipTween;

	public GameObject kInstrumentPanel;
	public GameObject kEngineButton;
	public GameObject kDirectionCtrl, kVelocityCtrl;
	public GameObject kPassenger, kStars, kTimer, kResetButton, kPauseButton, kGold, kGem;

	private void Awake()
	{
		mBackground = transform.Find("Background").gameObject;
		mBackground.SetActive(false);
		mTooltip = transform.Find("Tooltip").gameObject;
		for (int i = 0; i < TOTAL_CHAPTER_COUNT; i++)
		{
			mChapterArr[i] = transform.Find("Chap" + i).gameObject;
			mChapterArr[i].transform.localPosition = Vector3.zero;
		}

		mTooltipLabel = transform.Find("Tooltip/Box/Label").GetComponent<UILabel>();
		mTooltipLabel.text = string.Empty;

		for (int chap = 0; chap < mChapterArr.Length; chap++)
		{
			for (int step = 0; step < mChapterArr[chap].transform.childCount; step++)
			{
				mChapterArrowArr[chap, step] = mChapterArr[chap].transform.GetChild(step).gameObject;
				mChapterArrowArr[chap, step].SetActive(false);
			}
		}

		mNextTooltipTween = transform.Find("Tooltip/Box").GetComponent<TweenScale>();
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// ForwardMove step 2 waits for the camera to leave the Parking view.
		if (mCurChapter == Chapter.ForwardMove && mStepIndex == (int)EventStep.EngineBtn)
		{
			if (StageCamera.Instance.GetView() != StageEnum.CamView.Parking)
			{
				NextStep();
			}
		}

		// BusStop step 4 waits for the camera to switch to the BusStop view.
		if (mCurChapter == Chapter.BusStop && mStepIndex == (int)EventStep.GotoBusStop)
		{
			if (StageCamera.Instance.GetView() == StageEnum.CamView.BusStop)
			{
				NextStep();
			}
		}
	}

	public void Refresh()
	{
		// Starts at -1 so that the increment in NextStep shows step 0 first.
		mStepIndex = -1;

		// Clearing the flag makes each first-time mode tutorial play only once. The course switch
		// below runs afterwards and overrides the chapter if the course matches one of its cases.
		if (LocalInfo.recentMode == (int)CommonEnum.ModeType.AccidentFree && LocalInfo.firstAccientFree == true)
		{
			gameObject.SetActive(true);
			LocalInfo.firstAccientFree = false;
			mCurChapter = Chapter.FirstAccientFree;
		}
		if (LocalInfo.recentMode == (int)CommonEnum.ModeType.Crazy && LocalInfo.firstCrazy == true)
		{
			gameObject.SetActive(true);
			LocalInfo.firstCrazy = false;
			mCurChapter = Chapter.FirstCrazy;
		}

		// For example, selectCourse 20000003 gives 2, which is BusStop. Only offsets 0 to 8 have
		// cases, so other courses keep the chapter already chosen.
		switch ((Chapter)(LocalInfo.selectCourse - 20000001))
		{
			case Chapter.ForwardMove:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(false);
					kEngineButton.SetActive(false);
					kPassenger.SetActive(false);
					kStars.SetActive(false);
					kTimer.SetActive(false);
					kResetButton.SetActive(false);
					kPauseButton.SetActive(false);
					kGold.SetActive(false);
					kGem.SetActive(false);

					StageUIRoot.Instance.kPlayState.gameObject.SetActive(false);
					mCurChapter = Chapter.ForwardMove;
					break;
				}
			case Chapter.ConerAndBack:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(true);
					kEngineButton.SetActive(false);

					StageUIRoot.Instance.kPlayState.gameObject.SetActive(false);
					mCurChapter = Chapter.ConerAndBack;
					break;
				}
			case Chapter.BusStop:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(true);
					kEngineButton.SetActive(false);

					StageUIRoot.Instance.kPlayState.gameObject.SetActive(false);
					mCurChapter = Chapter.BusStop;
					break;
				}
			case Chapter.StarCollider:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(true);
					kEngineButton.SetActive(false);
					kPassenger.SetActive(false);
					kStars.SetActive(false);
					kTimer.SetActive(false);
					kResetButton.SetActive(false);
					kPauseButton.SetActive(false);
					kGold.SetActive(false);
					kGem.SetActive(false);

					mCurChapter = Chapter.StarCollider;
					break;
				}
			case Chapter.Timer:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(true);
					kEngineButton.SetActive(false);
					kPassenger.SetActive(true);
					kStars.SetActive(true);
					kTimer.SetActive(false);
					kResetButton.SetActive(false);
					kPauseButton.SetActive(false);
					kGold.SetActive(false);
					kGem.SetActive(false);

					mCurChapter = Chapter.Timer;
					break;
				}
			case Chapter.OptionRestart:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(true);
					kEngineButton.SetActive(false);
					kPassenger.SetActive(true);
					kStars.SetActive(true);
					kTimer.SetActive(true);
					kResetButton.SetActive(false);
					kPauseButton.SetActive(false);
					kGold.SetActive(false);
					kGem.SetActive(false);

					mCurChapter = Chapter.OptionRestart;
					break;
				}
			case Chapter.VehicleSpeedBump:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(true);
					kEngineButton.SetActive(false);
					kPassenger.SetActive(true);
					kStars.SetActive(true);
					kTimer.SetActive(true);
					kResetButton.SetActive(true);
					kPauseButton.SetActive(true);
					kGold.SetActive(false);
					kGem.SetActive(false);

					mCurChapter = Chapter.VehicleSpeedBump;
					break;
				}
			case Chapter.Cross:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(true);
					kEngineButton.SetActive(false);
					kPassenger.SetActive(true);
					kStars.SetActive(true);
					kTimer.SetActive(true);
					kResetButton.SetActive(true);
					kPauseButton.SetActive(true);
					kGold.SetActive(false);
					kGem.SetActive(false);

					mCurChapter = Chapter.Cross;
					break;
				}
			case Chapter.MoneyWeight:
				{
					gameObject.SetActive(true);
					kInstrumentPanel.SetActive(true);
					kEngineButton.SetActive(false);
					kPassenger.SetActive(true);
					kStars.SetActive(true);
					kTimer.SetActive(true);
					kResetButton.SetActive(true);
					kPauseButton.SetActive(true);
					kGold.SetActive(false);
					kGem.SetActive(false);

					mCurChapter = Chapter.MoneyWeight;
					break;
				}
		}

		// Shows step 0, or hides the overlay if the chapter is still None.
		NextStep();
	}

	private void SetScreen(bool _on)
	{
		for (int chap = 0; chap < mChapterArr.Length; chap++)
		{
			mChapterArr[chap].SetActive(_on);
		}
		mTooltip.SetActive(_on);
		mBackground.SetActive(_on);
	}

	public void NextStep()
	{
		// Only the overlay is hidden here; the GameObject's own active state is left as it was.
		if (mCurChapter == Chapter.None)
		{
			SetScreen(false);
			return;
		}

		// Every chapter root is activated, but ChapterUpdate later leaves just one arrow visible
		// across all of them.
		SetScreen(true);

		mNextTooltipTween.ResetToBeginning();
		mNextTooltipTween.PlayForward();

		mStepIndex++;

		// A chapter whose root has 6 children finishes on the seventh call, when the index reaches
		// 6. The controls come back and the tutorial deactivates itself.
		if (mStepIndex == mChapterArr[(int)mCurChapter].transform.childCount)
		{
			kEngineButton.SetActive(true);
			kDirectionCtrl.SetActive(true);
			kVelocityCtrl.SetActive(true);
			gameObject.SetActive(false);

			// OptionRestart ends by opening the pause screen with time stopped.
			if (mCurChapter == Chapter.OptionRestart)
			{
				StageUIRoot.Instance.kPuase.gameObject.SetActive(true);
				Time.timeScale = 0.0f;
				StageUIRoot.Instance.kPuase.OnControlButtonClick();
			}
			return;
		}

		switch (mCurChapter)
		{
			case Chapter.ForwardMove:
				// At step 2 the overlay hides and the engine button appears; Update calls NextStep
				// once the camera leaves Parking.
				if (mStepIndex == (int)EventStep.EngineBtn)
				{
					SetScreen(false);
					kEngineButton.SetActive(true);
				}
				else
				{
					ChapterTooltip(90300001, mStepIndex);
					ChapterUpdate(mCurChapter, mStepIndex);
				}
				break;
			case Chapter.ConerAndBack:
				ChapterTooltip(90300009, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
			case Chapter.BusStop:
				if (mStepIndex == (int)EventStep.GotoBusStop)
				{
					SetScreen(false);
					kEngineButton.SetActive(true);
				}
				else
				{
					// BusStop step 5 turns the driving controls and instrument panel on again.
					if (mStepIndex == 5)
					{
						kDirectionCtrl.SetActive(true);
						kVelocityCtrl.SetActive(true);
						kInstrumentPanel.SetActive(true);
					}
					ChapterTooltip(90300014, mStepIndex);
					ChapterUpdate(mCurChapter, mStepIndex);
				}
				break;
			case Chapter.StarCollider:
				// Passenger and star HUD pieces appear at steps 1 and 2 of this chapter, matching
				// their hidden state from Refresh.
				if (mStepIndex == (int)EventStep.PassengerInfo)
				{
					kPassenger.SetActive(true);
				}
				if (mStepIndex == (int)EventStep.StarInfo)
				{
					kStars.SetActive(true);
				}

				ChapterTooltip(90300021, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
			case Chapter.Timer:
				if (mStepIndex == (int)EventStep.TimerInfo)
				{
					kTimer.SetActive(true);
				}
				ChapterTooltip(90300026, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
			case Chapter.OptionRestart:
				if (mStepIndex == (int)EventStep.Restart)
				{
					kResetButton.SetActive(true);
				}
				if (mStepIndex == (int)EventStep.Pause)
				{
					kPauseButton.SetActive(true);
				}
				ChapterTooltip(90300031, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
			case Chapter.VehicleSpeedBump:
				ChapterTooltip(90300035, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
			case Chapter.Cross:
				ChapterTooltip(90300041, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
			case Chapter.MoneyWeight:
				if (mStepIndex == (int)EventStep.PassengerPay)
				{
					kGold.SetActive(true);
					kGem.SetActive(true);
				}

				ChapterTooltip(90300046, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
			case Chapter.FirstAccientFree:
				ChapterTooltip(90300058, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
			case Chapter.FirstCrazy:
				ChapterTooltip(90300063, mStepIndex);
				ChapterUpdate(mCurChapter, mStepIndex);
				break;
		}
	}

	private void ChapterTooltip(int _beginLabel, int _step)
	{
		// The text id is the chapter's base id plus the step: BusStop step 3 reads 90300014 + 3 =
		// 90300017. It uses mStepIndex, which every caller also passes as _step.
		mTooltipLabel.text = LangHelper.GetText(_beginLabel + (mStepIndex));
	}

	/// <summary>
	/// Hides every arrow in every chapter, then shows only the one for this chapter and step. Slots
	/// past a chapter's child count are never touched.
	/// </summary>
	private void ChapterUpdate(Chapter _chap, int _step)
	{
		int chap = (int)_chap;
		mChapterArr[chap].SetActive(true);
		for (int chapter = 0; chapter < mChapterArr.Length; chapter++)
		{
			for (int step = 0; step < mChapterArr[chapter].transform.childCount; step++)
			{
				mChapterArrowArr[chapter, step].SetActive(false);
			}
		}

		mChapterArrowArr[chap, _step].SetActive(true);
	}
}
