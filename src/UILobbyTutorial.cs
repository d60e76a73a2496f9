/*
 * Runs a lobby tutorial made of chapters. Each chapter is a "Chap" child object whose own children
 * are the arrows for its steps. Refresh picks a chapter from Recorder progress and resets the step
 * counter. Each NextStep call advances one step: it shows the screen, replays the tooltip tween,
 * sets the tooltip text and shows only that step's arrow. When the step count reaches the
 * chapter's child count, the tutorial hides itself; at the end of the introduction it first moves
 * to the stage scene.
 */
using UnityEngine;
using Zentator;

public class UILobbyTutorial : UIBase
{
	public enum Chapter
	{
		None = -1,
		Introduce = 0,
		OpenExtendMode,
		OpenPickup,
	}

	public enum EventStep
	{
		None = 0,
	}

	/// <summary>
	/// Number of Chap objects loaded; a Chapter value used as an index into mChapterArr must stay
	/// below it.
	/// </summary>
	private const int		TOTAL_CHAPTER_COUNT = 2;

	private Chapter			mCurChapter = Chapter.None;
	private int				mStepIndex;

	private UILabel			mTooltipLabel;
	private GameObject		mBackground;
	private GameObject		mTooltip;
	/// <summary>
	/// Holds up to 10 arrows per chapter, so each Chap object may have at most 10 children.
	/// </summary>
	private GameObject[,]	mChapterArrowArr = new GameObject[TOTAL_CHAPTER_COUNT, 10];
	private GameObject[]	mChapterArr = new GameObject[TOTAL_CHAPTER_COUNT];
	private TweenScale		mNextTooltipTween;

	void Awake()
	{
		mBackground = transform.Find("Background").gameObject;
		mBackground.SetActive(false);

		mTooltip = transform.Find("Tooltip").gameObject;

		for (int i = 0; i < TOTAL_CHAPTER_COUNT; ++i)
		{
			mChapterArr[i] = transform.Find("Chap" + i).gameObject;
			mChapterArr[i].transform.localPosition = Vector3.zero;
		}

		mTooltipLabel = transform.Find("Tooltip/Box/Label").GetComponent<UILabel>();
		mTooltipLabel.text = string.Empty;

		for (int i = 0; i < mChapterArr.Length; ++i)
		{
			for (int j = 0; j < mChapterArr[i].transform.childCount; ++j)
			{
				mChapterArrowArr[i, j] = mChapterArr[i].transform.GetChild(j).gameObject;
				mChapterArrowArr[i, j].SetActive(false);
			}
		}


		mNextTooltipTween = transform.Find("Tooltip/Box").GetComponent<TweenScale>();
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void Refresh()
	{
		// Starts at -1 so the first NextStep lands on step 0.
		mStepIndex = -1;

		// Introduce applies while course 20000001 is not cleared; the extend-mode chapter only
		// after that. If neither holds, mCurChapter keeps its previous value.
		if (!Recorder.instance.IsClearCourse(20000001))
		{
			gameObject.SetActive(true);
			mCurChapter = Chapter.Introduce;
		}
		else if (Recorder.instance.IsNewExtendModeOpen())
		{
			gameObject.SetActive(true);
			mCurChapter = Chapter.OpenExtendMode;
		}

		NextStep();
	}

	private void SetScreen(bool _on)
	{
		for (int i = 0; i < mChapterArr.Length; ++i)
		{
			mChapterArr[i].SetActive(_on);
		}

		mTooltip.SetActive(_on);
		mBackground.SetActive(_on);
	}

	public void NextStep()
	{
		if (mCurChapter == Chapter.None)
		{
			SetScreen(false);
			return;
		}

		SetScreen(true);

		mNextTooltipTween.ResetToBeginning();
		mNextTooltipTween.PlayForward();

		++mStepIndex;

		// A chapter with four arrows shows steps 0 to 3, and the fifth call ends it.
		if (mStepIndex == mChapterArr[(int)mCurChapter].transform.childCount)
		{
			if (mCurChapter == Chapter.Introduce)
			{
				// first step clear
				Manager.Instance.MoveScene(CommonEnum.SceneType.Stage, false);
			}
			gameObject.SetActive(false);
			return;
		}

		switch (mCurChapter)
		{
		case Chapter.Introduce:
			ChapterTooltip(90300051, mStepIndex);
			ChapterUpdate(mCurChapter, mStepIndex);
			break;

		case Chapter.OpenExtendMode:
			ChapterTooltip(90300055, mStepIndex);
			ChapterUpdate(mCurChapter, mStepIndex);
			break;
		}
	}

	private void ChapterTooltip(int _beginLabel, int _step)
	{
		// The text id is the chapter's base id plus the step; for example, Introduce step 2 reads
		// 90300053.
		mTooltipLabel.text = LangHelper.GetText(_beginLabel + mStepIndex);
	}

	private void ChapterUpdate(Chapter _chap, int _step)
	{
		mChapterArr[(int)_chap].SetActive(true);
		// Every arrow in all chapters is hidden first, so only the current step's arrow remains
		// visible.
		for (int i = 0; i < mChapterArr.Length; ++i)
		{
			for (int j = 0; j < mChapterArr[i].transform.childCount; ++j)
			{
				mChapterArrowArr[i, j].SetActive(false);
			}
		}

		mChapterArrowArr[(int)_chap, _step].SetActive(true);
	}
}
