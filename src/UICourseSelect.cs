/*
 * Shows three courses of one stage for the mode played most recently, with lock, pass, star and
 * current-course markers, and starts the chosen course. SetStageIndex must run first, because it
 * loads the stage's course id list from Recorder and PageUpdate reads that list. PageUpdate clears
 * every marker, shows the mode banner, stores a course id in each button's UIData, rebuilds each
 * course's state from Recorder and plays a staggered pop-in. A course click highlights its button,
 * stores the id and enables the main menu's play button; PlayStage then writes that course to
 * LocalInfo and moves to the stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zentator;

public class UICourseSelect : UIBase
{
	private UILabel		mTitleLabel;
	private UILabel		mChargeLabel;

	private int			mCurStageIndex;
	/// <summary>
	/// Course id taken from the clicked button's UIData; it stays 0 until a course is clicked.
	/// </summary>
	private int			mSelectCourseID = 0;
	private UIButton[]	mCourseBtnArray = new UIButton[3];
	private Transform[] mCourseTfArray = new Transform[3];
	private GameObject[] mModeArray = new GameObject[3];
	/// <summary>
	/// Indexed [course slot, star], read from State/Star0 to State/Star2 under each course.
	/// </summary>
	private UISprite[,] mStarArr = new UISprite[3, 3];
	private UISprite[] mLockArr = new UISprite[9];
	private UISprite[] mPassArr = new UISprite[9];
	private GameObject[] mSplatArr = new GameObject[9];

	private List<int> mCourseIdList = new List<int>();

	void Awake()
	{
		mTitleLabel = transform.Find("TitleLabel").GetComponent<UILabel>();
		mChargeLabel = transform.Find("Charge/ChargeLabel").GetComponent<UILabel>();
		mChargeLabel.text = string.Empty;

		mCourseTfArray[0] = transform.Find("CourseGrid/Course1");
		mCourseTfArray[1] = transform.Find("CourseGrid/Course2");
		mCourseTfArray[2] = transform.Find("CourseGrid/Course3");

		for (int i = 0; i < 3; ++i)
		{
			mCourseBtnArray[i] = mCourseTfArray[i].Find("Button").GetComponent<UIButton>();
		}

		mModeArray[0] = transform.Find("Normal").gameObject;
		mModeArray[1] = transform.Find("AccidentFree").gameObject;
		mModeArray[2] = transform.Find("Crazy").gameObject;

		for (int i = 0; i < 3; ++i)
		{
			for (int j = 0; j < 3; ++j)
			{
				mStarArr[i, j] = mCourseTfArray[i].transform.Find("State/Star" + j).GetComponent<UISprite>();
			}
		}

		for(int i = 0; i < mCourseTfArray.Length; ++i)
		{
			mLockArr[i] = mCourseTfArray[i].Find("State/Lock").GetComponent<UISprite>();
			mPassArr[i] = mCourseTfArray[i].Find("State/Pass").GetComponent<UISprite>();
			mSplatArr[i] = mCourseTfArray[i].Find("State/Current").gameObject;
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void PlayStage()
	{
		DT_StageData_Info stageData = CDT_StageData_Manager.Instance.GetInfo(mSelectCourseID);

		LocalInfo.selectCourse = stageData.ID;
		Manager.Instance.ToStage();
	}

	public void OnCourseButtonClick(UIData _data)
	{
		// Every button goes back to blue first, so only the clicked one ends up orange.
		for (int i = 0; i < mCourseBtnArray.Length; ++i)
		{
			mCourseBtnArray[i].normalSprite = "btn_2_blue";
		}
		_data.GetComponent<UIButton>().normalSprite = "btn_2_orange";

		mSelectCourseID = _data.kNumber;

		LobbyUIRoot.Instance.kMainMenu.ActivePlayButton();
	}

	public void SetStageIndex(int _index)
	{
		mCurStageIndex = _index;
		mCourseIdList = Recorder.instance.GetCourseList(mCurStageIndex);
	}

	private void ChargeUpdate()
	{
		int charge = Recorder.instance.StageCharge(mCurStageIndex);
		mChargeLabel.text = StringHelper.ThousandCommaText(charge);
	}

	public void PageUpdate()
	{
		ChargeUpdate();

		// Play stays disabled until a course is clicked, because OnCourseButtonClick re-enables
		// it.
		LobbyUIRoot.Instance.kMainMenu.InactivePlayButton();

		for (int i = 0; i < mCourseTfArray.Length; ++i)
		{
			mLockArr[i].enabled = false;
			mPassArr[i].enabled = false;
			mSplatArr[i].SetActive(false);
		}

		for (int i = 0; i < 3; ++i)
		{
			for (int j = 0; j < 3; ++j)
			{
				mStarArr[i, j].enabled = false;
			}
		}

		for (int i = 0; i < mModeArray.Length; ++i)
		{
			mModeArray[i].SetActive(false);
		}

		// LocalInfo.recentMode is used directly as an index, so its values must stay 0 to 2 in the
		// order Normal, AccidentFree, Crazy that Awake builds.
		mModeArray[LocalInfo.recentMode].SetActive(true);

		// The course list holds three ids per mode in mode order, and index is that mode's offset.
		// For Crazy, index is 6 and the buttons get the ids at positions 6, 7 and 8, so the list
		// needs nine entries.
		int index = 0;
		switch ((CommonEnum.ModeType)LocalInfo.recentMode)
		{
		case CommonEnum.ModeType.NormalAndTraing:
			index = 0;
			break;

		case CommonEnum.ModeType.AccidentFree:
			index = 3;
			break;

		case CommonEnum.ModeType.Crazy:
			index = 6;
			break;
		}

		for (int i = 0; i < mCourseBtnArray.Length; ++i)
		{
			mCourseBtnArray[i].normalSprite = "btn_2_blue";
		}

		// The title always comes from the first course in the list, whatever mode is shown.
		mTitleLabel.text = LangHelper.GetText(CDT_StageData_Manager.Instance.GetInfo(mCourseIdList[0]).Name);
		for (int i = 0; i < 3; ++i)
		{
			int key = mCourseIdList[i + index];

			UIData data = mCourseBtnArray[i].GetComponent<UIData>();
			data.kNumber = key;

			bool isOpen = Recorder.instance.IsOpenCourse(key);
			bool isClear = Recorder.instance.IsClearCourse(key);

			if (isOpen)
			{
				mCourseBtnArray[i].isEnabled = true;
				mLockArr[i].enabled = false;
			}
			else
			{
				mCourseBtnArray[i].isEnabled = false;
				mLockArr[i].enabled = true;
			}

			DT_StageData_Info info = CDT_StageData_Manager.Instance.GetInfo(key);

			// Cleared Training courses show the Pass mark; cleared courses of the other listed
			// mission types show three stars instead.
			switch ((CommonEnum.MissionType)info.MissionType)
			{
			case CommonEnum.MissionType.Training:
				if (isClear)
				{
					mPassArr[i].enabled = true;
				}
				break;

			case CommonEnum.MissionType.Normal:
			case CommonEnum.MissionType.AccidentFree:
			case CommonEnum.MissionType.Crazy:
				if (isClear)
				{
					for (int j = 0; j < 3; ++j)
					{
						mStarArr[i, j].enabled = true;
					}

					// Stars fill in order. With courseStar 2, the first two are full and the third
					// is empty; with 0, all three are shown empty.
					int courseStar = Recorder.instance.GetCourseStar(key);

					if (courseStar >= 1)
					{
						mStarArr[i, 0].spriteName = "spr_star";
					}
					else
					{
						mStarArr[i, 0].spriteName = "spr_star_empty";
					}

					if (courseStar >= 2)
					{
						mStarArr[i, 1].spriteName = "spr_star";
					}
					else
					{
						mStarArr[i, 1].spriteName = "spr_star_empty";
					}

					if (courseStar >= 3)
					{
						mStarArr[i, 2].spriteName = "spr_star";
					}
					else
					{
						mStarArr[i, 2].spriteName = "spr_star_empty";
					}
				}
				break;
			}

			// The current marker goes on every open course that is not yet cleared, so more than
			// one can show.
			if (isOpen == true && isClear == false)
			{
				mSplatArr[i].SetActive(true);
			}
		}

		StartCoroutine(PageAnmation());
	}

	/// <summary>
	/// Hides the three courses, then reveals them at 0.1 s, 0.2 s and 0.3 s. Each is restarted
	/// once, and the loop ends when curTime passes 0.3 s.
	/// </summary>
	private IEnumerator PageAnmation()
	{
		TweenScale course1Tween = mCourseTfArray[0].GetComponent<TweenScale>();
		course1Tween.enabled = false;
		course1Tween.gameObject.SetActive(false);

		TweenScale course2Tween = mCourseTfArray[1].GetComponent<TweenScale>();
		course2Tween.enabled = false;
		course2Tween.gameObject.SetActive(false);

		TweenScale course3Tween = mCourseTfArray[2].GetComponent<TweenScale>();
		course3Tween.enabled = false;
		course3Tween.gameObject.SetActive(false);

		float curTime = 0f;
		float maxTime = 0.3f;
		while (curTime <= maxTime)
		{
			curTime += Time.deltaTime;

			if (curTime >= 0.1f)
			{
				if (course1Tween.gameObject.activeSelf == false)
				{
					course1Tween.gameObject.SetActive(true);
					course1Tween.ResetToBeginning();
					course1Tween.PlayForward();
				}
			}

			if (curTime >= 0.2f)
			{
				if (course2Tween.gameObject.activeSelf == false)
				{
					course2Tween.gameObject.SetActive(true);
					course2Tween.ResetToBeginning();
					course2Tween.PlayForward();
				}
			}

			if (curTime >= 0.3f)
			{
				if (course3Tween.gameObject.activeSelf == false)
				{
					course3Tween.gameObject.SetActive(true);
					course3Tween.ResetToBeginning();
					course3Tween.PlayForward();
				}
			}
			yield return null;
		}

		yield break;
	}
}
