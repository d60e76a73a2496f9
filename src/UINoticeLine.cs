/*
 * Drives one row of an unlock notice for a licence, course or mode. Each New* call hides every
 * icon, fills the label from a localized format string, and keeps the label hidden. It then starts
 * a coroutine that waits _lineIndex * 0.4 seconds before showing the "New" icon, the matching icon
 * and the label, and replaying the scale tween. Rows with rising indexes therefore pop in one
 * after another. IsTweenFinish and TweenFinish let a caller wait for the pop-in or skip it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UINoticeLine : MonoBehaviour
{
	private TweenScale mTweeneScale;
	private GameObject mLicenseIcon, mCourseIcon, mAccientFreeIcon, mCrazyIcon, mNewIcon;
	private UILabel mOpenLabel;

	private void Awake()
	{
		mTweeneScale = GetComponent<TweenScale>();
		mLicenseIcon = transform.Find("LicenseIcon").gameObject;
		mCourseIcon = transform.Find("CourseIcon").gameObject;
		mNewIcon = transform.Find("New").gameObject;
		mAccientFreeIcon = transform.Find("AccientFreeIcon").gameObject;
		mCrazyIcon = transform.Find("PickupIcon").gameObject;
		mOpenLabel = transform.Find("Label").GetComponent<UILabel>();
	}

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	/// <summary>
	/// An inactive row counts as finished; otherwise the row is done once the TweenScale component
	/// is no longer active and enabled.
	/// </summary>
	public bool IsTweenFinish()
	{
		if (!gameObject.activeSelf)
		{
			return true;
		}

		if (mTweeneScale.isActiveAndEnabled)
		{
			return false;
		}

		return true;
	}

	public void TweenFinish()
	{
		// Puts the tween's factor at its end value, so the pop-in counts as complete.
		mTweeneScale.tweenFactor = 1.0f;
	}

	public void NewLicense(int _licenseLev, int _lineIndex)
	{
		mLicenseIcon.SetActive(false);
		mCourseIcon.SetActive(false);
		mNewIcon.SetActive(false);
		mCrazyIcon.SetActive(false);
		mAccientFreeIcon.SetActive(false);

		mOpenLabel.text = string.Format(LangHelper.GetText(90400001), _licenseLev.ToString());
		mOpenLabel.enabled = false;
		// The row index staggers the reveal: row 2 waits 0.8 s.
		StartCoroutine(ActiveLicense(_lineIndex * 0.4f));
	}

	public IEnumerator ActiveLicense(float _delay)
	{
		// Because the test is >=, a zero delay still waits one frame: 0 passes, deltaTime is
		// subtracted, and the loop exits on the next check.
		while (_delay >= 0.0f)
		{
			// Time.deltaTime is scaled, so the wait does not advance while Time.timeScale is 0.
			_delay -= Time.deltaTime;
			yield return null;
		}

		mNewIcon.SetActive(true);
		mLicenseIcon.SetActive(true);
		mOpenLabel.enabled = true;
		mTweeneScale.ResetToBeginning();
		mTweeneScale.PlayForward();
	}

	public void NewCourse(int _id, int _lineIndex)
	{
		mLicenseIcon.SetActive(false);
		mCourseIcon.SetActive(false);
		mNewIcon.SetActive(false);
		mCrazyIcon.SetActive(false);
		mAccientFreeIcon.SetActive(false);

		mOpenLabel.text = string.Format(LangHelper.GetText(90400002), StageHelper.GetCourseFullName(_id));
		mOpenLabel.enabled = false;
		StartCoroutine(ActiveCourse(_lineIndex * 0.4f));
	}
	public IEnumerator ActiveCourse(float _delay)
	{
		while (_delay >= 0.0f)
		{
			_delay -= Time.deltaTime;
			yield return null;
		}

		mNewIcon.SetActive(true);
		mCourseIcon.SetActive(true);
		mOpenLabel.enabled = true;
		mTweeneScale.ResetToBeginning();
		mTweeneScale.PlayForward();
	}

	public void NewMode(CommonEnum.ModeType _type, int _lineIndex)
	{
		mLicenseIcon.SetActive(false);
		mCourseIcon.SetActive(false);
		mNewIcon.SetActive(false);
		mCrazyIcon.SetActive(false);
		mAccientFreeIcon.SetActive(false);

		// A mode type outside the three cases leaves the name empty in the formatted text.
		string name = string.Empty;
		switch (_type)
		{
			case CommonEnum.ModeType.NormalAndTraing:
				name = LangHelper.GetText(90200004);
				break;
			case CommonEnum.ModeType.AccidentFree:
				name = LangHelper.GetText(90200005);
				break;
			case CommonEnum.ModeType.Crazy:
				name = LangHelper.GetText(90200006);
				break;
		}

		mOpenLabel.text = string.Format(LangHelper.GetText(90400003), name);
		mOpenLabel.enabled = false;
		StartCoroutine(ActiveMode(_type, _lineIndex * 0.4f));
	}

	public IEnumerator ActiveMode(CommonEnum.ModeType _type, float _delay)
	{
		while (_delay >= 0.0f)
		{
			_delay -= Time.deltaTime;
			yield return null;
		}

		mNewIcon.SetActive(true);
		// NormalAndTraing matches no case, so only the "New" icon is added for it.
		switch (_type)
		{
			case CommonEnum.ModeType.AccidentFree:
				mAccientFreeIcon.SetActive(true);
				break;
			case CommonEnum.ModeType.Crazy:
				mCrazyIcon.SetActive(true);
				break;
		}

		mOpenLabel.enabled = true;
		mTweeneScale.ResetToBeginning();
		mTweeneScale.PlayForward();
	}
}
