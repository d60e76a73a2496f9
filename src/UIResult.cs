/*
 * Drives the end-of-stage result screen. Awake caches the child panels, labels, buttons and
 * tweens, and switches the tweens off so nothing animates early. Failed swaps to the failure
 * panel, and ResultFailTween plays its tweens and then slides in the menu. On success, Successed,
 * SetMainBoard and SetSubBoard prepare the boards. The sub board of notices plays first when there
 * is anything new to report. ResultMainTween waits until the main board becomes active, then shows
 * stars or the passed font, counts up each nonzero reward and reveals the menu.
 */
using UnityEngine;
using System.Collections;
using DATATABLE;

public class UIResult : UIBase
{

	//-------------------------------------------------graphic
	private Transform mSuccessed;
	private Transform mFailed;
	/// <summary>
	/// Boards under the success panel, shown one at a time; activating the main board is what
	/// releases ResultMainTween's wait loop.
	/// </summary>
	private Transform mMainBoader;
	private Transform mSubBoader;

	private GameObject mClear;
	private GameObject mPassed;
	private GameObject mStars;
	private GameObject mMainMenu;
	
	private UILabel mPassBonusLabel;
	private UILabel mStarBonusLabel;
	private UILabel mMissionPayLabel;
	private UILabel mPassangerPayLabel;
	private UILabel mLicensePartsLabel;

	private UILabel mGemLabel;
	
	private UILabel mBusShopLabel;
	private UILabel mCourseLabel;

	private UIButton mGemButton;
	private UIButton mNextCourseButton;
	private UIButton mBusShopButton;
	private UIButton mRestartButton;

	private TweenScale mFontTween;
	private TweenScale mMissionPayTween;
	private TweenScale mPassngerPayTween;
	private TweenScale mPartsTween;
	private TweenScale mGemTween;
	
	private TweenPosition mFailedWordTween;
	private TweenAlpha mFailedBgTween;
	private TweenPosition mMenuPosTween;
	
	/// <summary>
	/// Fixed slots bound to Notice0..2. ResultSubTween fills them from index 0 upward, and at most
	/// two of them in any branch.
	/// </summary>
	private UINoticeLine[] mNoticeArr = new UINoticeLine[3];
	/// <summary>
	/// Star fill sprites: ClearInactive disables all of them, and StarView0..2 re-enable them one
	/// at a time.
	/// </summary>
	private UISprite[] mStarFill = new UISprite[3];

	//-------------------------------------------------function

	void Awake()
	{
		// Every path here must match the prefab hierarchy, because Find returns null for a missing
		// child and the chained GetComponent call then throws.
		mSuccessed 		= transform.Find("Successed");
		mFailed 		= transform.Find("Failed");
		mMainBoader		= transform.Find("Successed/Main");
		mSubBoader		= transform.Find("Successed/Sub");
		
		// Each tween is disabled right after lookup so it does not run on its own; it only plays
		// when ResetToBeginning and PlayForward are called later.
		mFailedWordTween 	= transform.Find("Failed/Word").GetComponent<TweenPosition>(); mFailedWordTween.enabled = false;
		mFailedBgTween 		= transform.Find("Failed/Background").GetComponent<TweenAlpha>(); mFailedBgTween.enabled = false;

		mNextCourseButton	= transform.Find("Menu/NextButton").GetComponent<UIButton>();
		mCourseLabel		= transform.Find("Menu/NextButton/CourseLabel").GetComponent<UILabel>();
		mRestartButton		= transform.Find("Menu/RestartButton").GetComponent<UIButton>();

		mBusShopButton	= transform.Find("Menu/BusShopButton").GetComponent<UIButton>();
		mBusShopLabel	= transform.Find("Menu/BusShopButton/ExLabel").GetComponent<UILabel>();
		// Stays empty unless ResultFailTween fills it for a non-Training mission.
		mBusShopLabel.text = string.Empty;

		mNoticeArr[0]	= mSubBoader.Find("Grid/Notice0").GetComponent<UINoticeLine>();
		mNoticeArr[1]	= mSubBoader.Find("Grid/Notice1").GetComponent<UINoticeLine>();
		mNoticeArr[2]	= mSubBoader.Find("Grid/Notice2").GetComponent<UINoticeLine>();
		
		mPassBonusLabel	= mMainBoader.Find("Reward/PassBonusLabel").GetComponent<UILabel>();
		mStarBonusLabel = mMainBoader.Find("Reward/StarBonusLabel").GetComponent<UILabel>();
		mMissionPayLabel	= mMainBoader.Find("Reward/MissionPayLabel").GetComponent<UILabel>();
		mPassangerPayLabel	= mMainBoader.Find("Reward/PassangerPayLabel").GetComponent<UILabel>();
		mLicensePartsLabel	= mMainBoader.Find("Reward/LicenseLabel").GetComponent<UILabel>();
		
		mGemLabel			= mMainBoader.Find("AdReward/GemLabel").GetComponent<UILabel>();
		mGemButton			= mMainBoader.Find("AdReward/GemButton").GetComponent<UIButton>();

		mMissionPayTween		= mMainBoader.Find("Reward/MissionPayIcon").GetComponent<TweenScale>(); mMissionPayTween.enabled = false;
		mPassngerPayTween		= mMainBoader.Find("Reward/PassangerIcon").GetComponent<TweenScale>(); mPassngerPayTween.enabled = false;
		mPartsTween				= mMainBoader.Find("Reward/PartsIcon").GetComponent<TweenScale>(); mPartsTween.enabled = false;
		mGemTween				= mMainBoader.Find("AdReward/Icon").GetComponent<TweenScale>(); mGemTween.enabled = false;
		
		mFontTween 				= mMainBoader.transform.Find("Font").GetComponent<TweenScale>(); mFontTween.enabled = false;
		
		mMainMenu			= transform.Find("Menu").gameObject;
		mMenuPosTween			= transform.Find("Menu").GetComponent<TweenPosition>(); mMenuPosTween.enabled = false;

		mStars				= mMainBoader.Find("Stars").gameObject;
		mStarFill[0]		= mStars.transform.Find("Star0/Fill").GetComponent<UISprite>();
		mStarFill[1]		= mStars.transform.Find("Star1/Fill").GetComponent<UISprite>();
		mStarFill[2]		= mStars.transform.Find("Star2/Fill").GetComponent<UISprite>();
		
		// Hidden here and again in ClearInactive; only mPassed is switched on, for Training
		// results.
		mClear				= mMainBoader.Find("Font/Clear").gameObject; mClear.SetActive(false);
		mPassed				= mMainBoader.Find("Font/Passed").gameObject;
	}

	void Start()
	{
	}
	
	void Update()
	{
	}

	public void ToLobby()
	{
		Manager.Instance.ToLobby();
	}

	public void OnRestartClick()
	{
		Manager.Instance.ToStage();
	}
	
	/// <summary>
	/// Increments LocalInfo.selectCourse and sets LobbyUIRoot.ReserveCourse before returning to the
	/// lobby, so both are already set when the lobby loads.
	/// </summary>
	public void OnNextCourse1Click()
	{
		AdManager.Instance.ShowInterstitialAd(null);

		LocalInfo.selectCourse++;
		
		LobbyUIRoot.ReserveCourse = true;
		
		Manager.Instance.ToLobby();
	}

	/// <summary>
	/// A click while notices are still animating only jumps them to their end state. A click after
	/// all three report finished swaps to the main board, which unblocks ResultMainTween. Clicks
	/// while the main board is showing do nothing.
	/// </summary>
	public void OnBoarderClick()
	{
		if(mSubBoader.gameObject.activeSelf)
		{
			bool isTweenFinish = true;
			for(int index = 0; index < mNoticeArr.Length; ++index)
			{
				if(!mNoticeArr[index].IsTweenFinish())
				{
					isTweenFinish = false;
				}
			}
			
			if(isTweenFinish)
			{
				mSubBoader.gameObject.SetActive(false);
				mMainBoader.gameObject.SetActive(true);
			}
			else
			{
				for(int index = 0; index < mNoticeArr.Length; ++index)
				{
					mNoticeArr[index].TweenFinish();
				}
			}
		}
	}
	
	/// <summary>
	/// StarView0..2 are separate methods because ResultMainTween calls them through Invoke with the
	/// name "StarView" plus the index, so renaming them breaks that call silently.
	/// </summary>
	private void StarView0()
	{
		mStarFill[0].enabled = true;
		TweenScale tween = mStarFill[0].GetComponent<TweenScale>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	private void StarView1()
	{
		mStarFill[1].enabled = true;
		TweenScale tween = mStarFill[1].GetComponent<TweenScale>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	private void StarView2()
	{
		mStarFill[2].enabled = true;
		TweenScale tween = mStarFill[2].GetComponent<TweenScale>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	/// <summary>
	/// Moves the restart button into the next-course button's place and hides the next-course
	/// button. It shows the bus-shop button except on Training stages, waits out the word tween,
	/// then reveals the menu.
	/// </summary>
	IEnumerator ResultFailTween()
	{
		mNextCourseButton.gameObject.SetActive(false);
		mRestartButton.transform.position = mNextCourseButton.transform.position;
		
		mBusShopButton.gameObject.SetActive(true);
		if(Recorder.instance.GetMainMissionType(PlayManager.Instance.kCurStageIndex) == CommonEnum.MissionType.Training)
		{
			mBusShopButton.gameObject.SetActive(false);
		}
		else
		{
			// Random.Range with int arguments excludes the upper bound, so one of three
			// consecutive text ids is picked.
			mBusShopLabel.text = LangHelper.GetText(Random.Range(90500011, 90500014));
		}

		mFailedWordTween.ResetToBeginning();
		mFailedWordTween.PlayForward();
		
		mFailedBgTween.ResetToBeginning();
		mFailedBgTween.PlayForward();
		
		// Only the word tween's duration is waited out; the background fade is not awaited before
		// the menu appears.
		float curTime = mFailedWordTween.duration;
		while(curTime > 0.0f)
		{
			curTime -= Time.deltaTime;
			yield return null;
		}
		
		mMainMenu.SetActive(true);
		mMenuPosTween.PlayForward();
	}
	
	/// <summary>
	/// Runs for the whole success animation. Each phase waits by adding Time.deltaTime each frame
	/// until its duration is reached, so the phases play strictly one after another.
	/// </summary>
	IEnumerator ResultMainTween(CommonEnum.MissionType _type, int _bonusGold, int _passangerGold, int _partsCnt, int _gemCnt)
	{
		// Polled every frame. The main board becomes active either when ResultSubTween has nothing
		// to show or when OnBoarderClick leaves the sub board.
		while(!mMainBoader.gameObject.activeSelf)
		{
			yield return null;
		}
		
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayEffect("Fanfare2");
		
		float curTime = 0.0f;
		float maxTime = 0.0f;
		
		TweenScale tween = mMainBoader.GetComponent<TweenScale>();
		tween.ResetToBeginning();
		tween.PlayForward();
		
		// Star and font effects start only once the board's own scale tween has run for its full
		// duration.
		maxTime = tween.duration;
		while(curTime < maxTime)
		{
			curTime += Time.deltaTime;
			yield return null;
		}

		switch(_type)
		{
		case CommonEnum.MissionType.Normal:
		case CommonEnum.MissionType.AccidentFree:
		case CommonEnum.MissionType.Crazy:
			
			{
				// The star count is read here, after the board tween, not when SetMainBoard was
				// called. With 0 stars no StarView runs and only the 0.4s wait remains.
				int starCnt = PlayManager.Instance.kMissionStar;
				
				// Stars start 0.2s apart, plus 0.4s for the last to finish. For example, 3 stars
				// give 3*0.2+0.4 = 1.0s.
				curTime = 0.0f;
				maxTime = starCnt * 0.2f + 0.4f;
				for(int index = 0; index < starCnt; ++index)
				{
					// Star i starts i*0.2s after this loop. For example, with 3 stars, StarView0,
					// 1 and 2 fire at 0, 0.2 and 0.4 seconds.
					Invoke("StarView" + index.ToString(), index * 0.2f);
				}
				
				while(curTime < maxTime)
				{
					curTime += Time.deltaTime;
					yield return null;
				}
			}
			break;			
		case CommonEnum.MissionType.Training:
			
			{
				// Training has no stars, so the font scale tween plays instead, followed by a
				// fixed 0.5s pause.
				mFontTween.ResetToBeginning();
				mFontTween.PlayForward();
				
				curTime = 0.0f;
				maxTime = 0.5f;
				while(curTime < maxTime)
				{
					curTime += Time.deltaTime;
					yield return null;
				}
			}
			break;
		}

		// A zero reward skips its block entirely, leaving the label at the "0" written by
		// ClearInactive. Clamping curTime makes the last frame show the exact total: for 1000,
		// curTime 0.25 shows 500 and the clamped 0.5 shows 1000.
		if(_bonusGold != 0)
		{
			curTime = 0.0f;
			maxTime = 0.5f;
			mMissionPayTween.PlayForward();
			
			SoundManager.Instance.PlayEffect("ScoreCounting");
			while(curTime < maxTime)
			{
				curTime += Time.deltaTime;
				
				if(curTime > maxTime)
				{
					curTime = maxTime;
				}
				
				// The cast truncates: for a total of 999 at 30% progress, Lerp gives 299.7, which
				// is shown as 299.
				int cnt = (int)Mathf.Lerp(0.0f, _bonusGold, curTime / maxTime);
				mMissionPayLabel.text = StringHelper.ThousandCommaText(cnt);
				yield return null;
			}
			
			SoundManager.Instance.PlayEffect("ResultCheck");
		}

		// Same count-up as the mission pay, for the passenger pay, run after the mission pay has
		// finished.
		if(_passangerGold != 0)
		{
			curTime = 0.0f;
			maxTime = 0.5f;
			mPassngerPayTween.PlayForward();
			
			SoundManager.Instance.PlayEffect("ScoreCounting");
			while(curTime < maxTime)
			{
				curTime += Time.deltaTime;
				
				if(curTime > maxTime)
				{
					curTime = maxTime;
				}

				int cnt = (int)Mathf.Lerp(0.0f, _passangerGold, curTime / maxTime);
				mPassangerPayLabel.text = StringHelper.ThousandCommaText(cnt);
				yield return null;
			}
			
			SoundManager.Instance.PlayEffect("ResultCheck");
		}
		
		// Parts and gems use plain ToString with no StringHelper formatting; the parts label is
		// reset to "0" by SetMainBoard instead of ClearInactive.
		if(_partsCnt != 0)
		{
			curTime = 0.0f;
			maxTime = 0.5f;
			mPartsTween.PlayForward();
			
			SoundManager.Instance.PlayEffect("ScoreCounting");
			while(curTime < maxTime)
			{
				curTime += Time.deltaTime;
				
				if(curTime > maxTime)
				{
					curTime = maxTime;
				}
				
				int cnt = (int)Mathf.Lerp(0.0f, _partsCnt, curTime / maxTime);
				mLicensePartsLabel.text = cnt.ToString();
				yield return null;
			}
			
			SoundManager.Instance.PlayEffect("ResultCheck");
		}
		
		// The gem label ends at _gemCnt, and AddGem later parses that number to add the ad reward.
		if(_gemCnt != 0)
		{
			curTime = 0.0f;
			maxTime = 0.5f;
			mGemTween.PlayForward();
			
			SoundManager.Instance.PlayEffect("ScoreCounting");
			while(curTime < maxTime)
			{
				curTime += Time.deltaTime;
				
				if(curTime > maxTime)
				{
					curTime = maxTime;
				}
				
				int cnt = (int)Mathf.Lerp(0.0f, _gemCnt, curTime / maxTime);
				mGemLabel.text = cnt.ToString();
				yield return null;
			}
			
			SoundManager.Instance.PlayEffect("ResultCheck");
		}
		
		// The menu appears only after every nonzero counter has finished.
		mMainMenu.SetActive(true);
		mMenuPosTween.PlayForward();
	}
	
	/// <summary>
	/// With no new license, no new course and no mode unlock, the sub board is skipped and the main
	/// board is activated at once. Otherwise the sub board plays its scale tween, then fills notice
	/// slots.
	/// </summary>
	IEnumerator ResultSubTween(int _newLicense, int _newCourse, bool _extendModeOpen)
	{
		if(_newLicense == 0 && _newCourse == 0 && !_extendModeOpen)
		{
			mSubBoader.gameObject.SetActive(false);
			mMainBoader.gameObject.SetActive(true);
			yield break;
		}

		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayEffect("Fanfare1");
		
		mSubBoader.gameObject.SetActive(true);
		mMainBoader.gameObject.SetActive(false);
		
		float curTime = 0.0f;
		float maxTime = 0.0f;
		
		TweenScale tween = mSubBoader.GetComponent<TweenScale>();
		tween.ResetToBeginning();
		tween.PlayForward();
		
		maxTime = tween.duration;
		while(curTime < maxTime)
		{
			curTime += Time.deltaTime;
			yield return null;
		}
		
		int fillIndex = 0;
		// License comes before course, so a lone course notice takes slot 0. When _extendModeOpen
		// is true, only the two mode notices are shown, whatever the license and course values
		// are.
		if(!_extendModeOpen)
		{
			if(_newLicense != 0)
			{
				mNoticeArr[fillIndex].gameObject.SetActive(true);
				mNoticeArr[fillIndex].NewLicense(_newLicense, fillIndex);
				fillIndex++;
			}
			
			if(_newCourse != 0)
			{
				mNoticeArr[fillIndex].gameObject.SetActive(true);
				mNoticeArr[fillIndex].NewCourse(_newCourse, fillIndex);
				fillIndex++;
			}
		}
		else
		{
			mNoticeArr[fillIndex].gameObject.SetActive(true);
			mNoticeArr[fillIndex].NewMode(CommonEnum.ModeType.AccidentFree, fillIndex);
			fillIndex++;
			
			mNoticeArr[fillIndex].gameObject.SetActive(true);
			mNoticeArr[fillIndex].NewMode(CommonEnum.ModeType.Crazy, fillIndex);
			fillIndex++;
		}
	}
	
	/// <summary>
	/// Returns the main board to a blank state before a new result. The gem button ends up visible
	/// only when the stage is not Training and a reward video is ready; the first SetActive(true)
	/// is overwritten in every branch.
	/// </summary>
	void ClearInactive()
	{
		mStars.SetActive(false);
		mPassed.SetActive(false);
		mClear.SetActive(false);
		mMainMenu.SetActive(false);
		
		mPassBonusLabel.gameObject.SetActive(false);
		mStarBonusLabel.gameObject.SetActive(false);
		
		mGemButton.gameObject.SetActive(true);
		if(Recorder.instance.GetMainMissionType(PlayManager.Instance.kCurStageIndex) == CommonEnum.MissionType.Training)
		{
			mGemButton.gameObject.SetActive(false);
		}
		else if(AdManager.Instance.IsRewardVideoAdReady())
		{
			mGemButton.gameObject.SetActive(true);
		}
		else
		{
			mGemButton.gameObject.SetActive(false);
		}

		mBusShopButton.gameObject.SetActive(false);
		
		// The gem label must be a plain integer, because AddGem parses it with int.Parse.
		mMissionPayLabel.text = "0";
		mPassangerPayLabel.text = "0";
		mGemLabel.text = "0";
		
		mMissionPayTween.ResetToBeginning(); mMissionPayTween.enabled = false;
		mPartsTween.ResetToBeginning(); mPartsTween.enabled = false;
		mPassngerPayTween.ResetToBeginning(); mPassngerPayTween.enabled = false;
		mGemTween.ResetToBeginning(); mGemTween.enabled = false;
		mMenuPosTween.ResetToBeginning(); mMenuPosTween.enabled = false;
		
		for(int index = 0; index < mStarFill.Length; ++index)
		{
			mStarFill[index].enabled = false;
		}
	}
	
	/// <summary>
	/// Stops the BGM and plays the failure sound before the failure tweens start.
	/// </summary>
	public void Failed()
	{
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayEffect("Failed");
		
		mSuccessed.gameObject.SetActive(false);
		mFailed.gameObject.SetActive(true);
		StartCoroutine(ResultFailTween());
	}
	
	/// <summary>
	/// Only switches panels; the animations start in SetMainBoard and SetSubBoard.
	/// </summary>
	public void Successed()
	{
		mSuccessed.gameObject.SetActive(true);
		mFailed.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// ClearInactive runs first so that the results of earlier screens do not carry over. The type
	/// switch then shows either stars with the star bonus label, or the passed font with the pass
	/// bonus label.
	/// </summary>
	public void SetMainBoard(CommonEnum.MissionType _type, int _bonusGold, int _passangerGold, int _partsCnt, int _gemCnt)
	{
		ClearInactive();
		
		mLicensePartsLabel.text = "0";
		switch(_type)
		{
		case CommonEnum.MissionType.Normal:
		case CommonEnum.MissionType.AccidentFree:
		case CommonEnum.MissionType.Crazy:
			mStars.SetActive(true);
			mStarBonusLabel.gameObject.SetActive(true);
			break;			
		case CommonEnum.MissionType.Training:
			mPassed.SetActive(true);
			mPassBonusLabel.gameObject.SetActive(true);
			break;
		}

		StartCoroutine(ResultMainTween(_type, _bonusGold, _passangerGold, _partsCnt, _gemCnt));
	}
	
	/// <summary>
	/// The next-course button is visible only when the stage table has an entry for selectCourse +
	/// 1. It stores _newCourse in its UIData.kNumber.
	/// </summary>
	public void SetSubBoard(int _newLicense, int _newCourse, bool _extendModeOpen)
	{
		mNextCourseButton.gameObject.SetActive(false);
		
		for(int index = 0; index < mNoticeArr.Length; ++index)
		{
			mNoticeArr[index].gameObject.SetActive(false);
		}
		
		DT_StageData_Info nextCourse = CDT_StageData_Manager.Instance.GetInfo(LocalInfo.selectCourse + 1);
		if(nextCourse != null)
		{
			mNextCourseButton.gameObject.SetActive(true);
			mNextCourseButton.GetComponent<UIData>().kNumber = _newCourse;
		}
		
		StartCoroutine(ResultSubTween(_newLicense, _newCourse, _extendModeOpen));

		// Visibility and clickability are decided separately. For example, 20000006 gives 6, so
		// the button is disabled and its label turns gray, while 20000007 gives 7, so it stays
		// enabled.
		int curCourse = LocalInfo.selectCourse - 20000000;
		if (curCourse % 3 == 0)
		{
			mNextCourseButton.isEnabled = false;
			mCourseLabel.color = Color.gray;
		}
		else
		{
			mNextCourseButton.isEnabled = true;
			mCourseLabel.color = Color.white;
		}
	}
	
	/// <summary>
	/// Shows the confirmation text and registers ShowRewardVideo as the message box's callback
	/// instead of playing the ad directly.
	/// </summary>
	public void OnAddGemClick()
	{
		// The count shown is the one AddGem grants.
		string msg = string.Format(LangHelper.GetText(90500005), RuleInfo.GEM_STAGE_AD_COUNT);
		UIMessageBox.SetMessage(msg);
		
						
		UIMessageBox.Set(ShowRewardVideo);
	}
	
	public void ShowRewardVideo()
	{
		// StartAD is paired with the FinishAD call at the start of AddGem, which the ad manager
		// receives as its callback.
		CommonUIRoot.Instance.StartAD();
		
		AdManager.Instance.ShowRewardVideoAd(AddGem);
	}
	
	public void OnBusshopClick()
	{
		// Sets the bus-shop reservation flag before the scene move so that it is already set when
		// the lobby loads.
		LobbyUIRoot.ReserveBusShop = true;
		Manager.Instance.MoveScene(CommonEnum.SceneType.Lobby, false);
	}
	
	public void AddGem()
	{
		CommonUIRoot.Instance.FinishAD();
		
		// The gem total is added to whatever the label shows: a label of "5" with a count of 3
		// becomes "8". The gems are also added to LocalInfo.myGem and sent to the reward system,
		// then the button is disabled.
		int resultGem = int.Parse(mGemLabel.text) + RuleInfo.GEM_STAGE_AD_COUNT;
		mGemLabel.text = resultGem.ToString();
		
		LocalInfo.myGem += RuleInfo.GEM_STAGE_AD_COUNT;
		CommonUIRoot.Instance.kReward.GainFreeRewardGem(RuleInfo.GEM_STAGE_AD_COUNT);
		
		mGemButton.isEnabled = false;
	}
}
