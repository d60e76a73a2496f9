/*
 * Drives the stage HUD, which shows a passenger count, a timer, three fillable stars, and gold and
 * gem counters. Awake caches each group's label, sprite and tweens by fixed child paths and
 * disables the tweens. A tween later runs only when a method calls ResetToBeginning and then
 * PlayForward to pulse an icon. Game code pushes values in through the update methods. The pause
 * and restart handlers set Time.timeScale and hand off to the pause panel or to Manager.Instance.
 */
using UnityEngine;

public class UIPlayState : UIBase {
    /// <summary>
    /// Indices 0 to 2 map to the children Star0 to Star2, and the Awake loop fills all three arrays
    /// in step.
    /// </summary>
    private UISprite[] mStarSprArr = new UISprite[3];
    private TweenScale[] mStarsTweenScale = new TweenScale[3];
    private TweenAlpha[] mStarsTweenAlpha = new TweenAlpha[3];

    private TweenScale mPassengerTween, mGoldTween, mGemTween, mTimeTween;
    private UILabel mTimeLabel, mPassengerLabel, mGoldLabel, mGemLabel;
    private TweenAlpha mTimePauseTween;


    private GameObject mPassenger, mTimer, mStars, mGold, mGem;

    private void Awake() {
        mPassenger = transform.Find("Passenger").gameObject;
        mTimer = transform.Find("Timer").gameObject;
        mStars = transform.Find("Stars").gameObject;
        mGold = transform.Find("Gold").gameObject;
        mGem = transform.Find("Gem").gameObject;


        mTimeLabel = transform.Find("Timer/Label").GetComponent<UILabel>();
        mTimeTween = transform.Find("Timer/Sprite").GetComponent<TweenScale>();
        // The tweens start disabled so that nothing pulses on load.
        mTimeTween.enabled = false;

        mPassengerLabel = transform.Find("Passenger/Label").GetComponent<UILabel>();
        mPassengerTween = transform.Find("Passenger/Sprite").GetComponent<TweenScale>();
        mPassengerTween.enabled = false;

        mGoldTween = transform.Find("Gold/Sprite").GetComponent<TweenScale>();
        mGoldTween.enabled = false;

        mGoldLabel = transform.Find("Gold/Label").GetComponent<UILabel>();
        mGoldLabel.text = "0"; // clean

        mGemTween = transform.Find("Gem/Sprite").GetComponent<TweenScale>();
        mGemTween.enabled = false;

        mGemLabel = transform.Find("Gem/Label").GetComponent<UILabel>();
        mGemLabel.text = "0"; // clean


        // This TweenAlpha sits on the timer label itself, and TimePuase uses it to blink the time.
        mTimePauseTween = transform.Find("Timer/Label").GetComponent<TweenAlpha>();
        mTimePauseTween.enabled = false;

        for(int i = 0; i < 3; i++) {
            mStarSprArr[i] = transform.Find("Stars/Star" + i.ToString() + "/Fill").GetComponent<UISprite>();
            mStarsTweenScale[i] = transform.Find("Stars/Star" + i.ToString() + "/Fill").GetComponent<TweenScale>();
            mStarsTweenAlpha[i] = transform.Find("Stars/Star" + i.ToString() + "/Fill").GetComponent<TweenAlpha>();

            mStarsTweenScale[i].enabled = false;
            mStarsTweenAlpha[i].enabled = false;
        }
    }

    // Use this for initialization
    void Start () {


    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void TourMode() {
        mPassenger.SetActive(false);
        mTimer.SetActive(false);
        mStars.SetActive(false);
        mGold.SetActive(false);
        mGem.SetActive(false);
    }

    /// <summary>
    /// Shows the pause panel and freezes scaled time; UIPause.OnContinueButtonClick sets the scale
    /// back to 1.
    /// </summary>
    public void OnPauseButtonClick() {
        StageUIRoot.Instance.kPuase.gameObject.SetActive(true);
        Time.timeScale = 0;
    }

    public void PassengerUpdate(int _cur, int _max) {
        mPassengerLabel.text = StringHelper.ThreeMix(_cur.ToString(), " / ", _max.ToString());
    }

    public void PassengerIncrease() {
        mPassengerTween.ResetToBeginning();
        mPassengerTween.PlayForward();
    }


    /// <summary>
    /// The blink starts only if it isn't already running, so repeated pause calls don't restart it.
    /// Stopping the tween leaves alpha wherever the fade reached, so on resume alpha is reset to 1
    /// to show the label fully.
    /// </summary>
    public void TimePuase(bool _pause) {
        if (_pause) {
            if (!mTimePauseTween.isActiveAndEnabled) {
                mTimePauseTween.PlayForward();
                mTimePauseTween.enabled = true;
            }
        }
        else {
            if (mTimePauseTween.isActiveAndEnabled) {
                Color _txtColor = mTimeLabel.color;
                _txtColor.a = 1;
                mTimeLabel.color = _txtColor;
                mTimePauseTween.enabled = false;

            }
            
        }

    }

    /// <summary>
    /// Splits _ratio into three bands of 0.33 and fills the stars left to right. For example, 0.5
    /// gives star 0 full, star 1 (0.5-0.33)/0.33 ≈ 0.52 and star 2 empty. A ratio of 0.8 gives
    /// stars 0 and 1 full and star 2 ≈ 0.42.
    /// </summary>
    public void FillStar(float _ratio) {        

        if (_ratio >= 0.66f) {
            mStarSprArr[2].fillAmount = ((_ratio - 0.66f) / 0.33f);
            mStarSprArr[1].fillAmount = 1;
            mStarSprArr[0].fillAmount = 1;
        }
        else if (_ratio >= 0.33f) {
            mStarSprArr[2].fillAmount = 0;
            mStarSprArr[1].fillAmount = ((_ratio - 0.33f) / 0.33f);
            mStarSprArr[0].fillAmount = 1;
        }
        else {
            mStarSprArr[2].fillAmount = 0;
            mStarSprArr[1].fillAmount = 0;
            mStarSprArr[0].fillAmount = (_ratio / 0.33f);
        }

    }

    public void AddTime() {
        mTimeTween.ResetToBeginning();
        mTimeTween.PlayForward();
    }

    /// <summary>
    /// Hides all three stars, then shows the first _count of them, so _count is expected to be 0 to
    /// 3.
    /// </summary>
    public void SetStarCount(int _count) {
        for(int ii=0; ii<mStarSprArr.Length; ii++) {
            mStarSprArr[ii].gameObject.SetActive(false);
        }
        for (int ii = 0; ii < _count; ii++) {
            mStarSprArr[ii].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Splits seconds into whole minutes and leftover whole seconds: 125.7 gives 2 and 5, each
    /// formatted by FloatTo2FrontString before being joined with " : ".
    /// </summary>
    public void TimeUpdate(float _time) {
        int _min = (int)(_time / 60);
        int _sec = (int)(_time % 60f);

        string _minText = StringHelper.FloatTo2FrontString(_min);
        string _secText = StringHelper.FloatTo2FrontString(_sec);
        mTimeLabel.text = StringHelper.ThreeMix(_minText, " : ", _secText);
    }

    public void GoldUpdate(int _money) {
        mGoldLabel.text = StringHelper.ThousandCommaText(_money);
        mGoldTween.ResetToBeginning();
        mGoldTween.PlayForward();
    }

    /// <summary>
    /// A zero amount returns early, keeping the previous text and playing no pulse, whereas
    /// GoldUpdate always pulses.
    /// </summary>
    public void GemUpdate(int _money) {
        if (_money == 0)
            return;
        mGemLabel.text = StringHelper.ThousandCommaText(_money);
        mGemTween.ResetToBeginning();
        mGemTween.PlayForward();
    }

    /// <summary>
    /// Pulses the star at index _starCount, which must be 0 to 2; negative values are ignored.
    /// </summary>
    public void StarUpdate(int _starCount) {
        if (_starCount < 0)
            return;

        mStarsTweenScale[_starCount].ResetToBeginning();
        mStarsTweenScale[_starCount].PlayForward();

        mStarsTweenAlpha[_starCount].ResetToBeginning();
        mStarsTweenAlpha[_starCount].PlayForward();        
    }

    /// <summary>
    /// GameRestart sets the time scale back to 1 before the stage loads through
    /// Manager.Instance.ToStage.
    /// </summary>
    public void OnRestartClick() {
        Time.timeScale = 0;
        GameRestart();
    }

    public void GameContinue() {
        Time.timeScale = 1;
    }

    public void GameRestart() {
        Time.timeScale = 1;
        Manager.Instance.ToStage();
    }
}
