/*
 * Runs the in-play HUD overlays around the bus: money popups, bus stop banners, the traffic light
 * panel, respawn and speed bump icons, parking and crash notices, and the star and timer readouts.
 * Awake caches the child widgets by path and hides most of them, so the public methods rely on
 * Awake having run first. Icons and money popups come from pools that grow by cloning a template
 * and reuse any entry whose GameObject is inactive. FixedUpdate polls the bus's distance to map
 * points and speed bumps, while Update keeps the stars and timer pinned beside the bus's projected
 * position.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using StageEnum;

public class UIDriveInfo : UIBase
{
    /// ///////////////////////////
    /// 신호등
    public enum LightColor
    {
        /// <summary>
        /// None is the starting value of mCurLightColor, so the first Red or Green call to
        /// TrafficLight always counts as a change.
        /// </summary>
        None = -1,
        Red = 0,
        Green,
        Max
    }
    /// ///////////////////////////

    // 돈
    public GameObject           kChargeObject;
    /// <summary>
    /// Pool of money popups; Awake adds the kChargeObject template itself as the first entry, so
    /// the template is shown and reused like any clone.
    /// </summary>
    private List<GameObject>    mChargeList = new List<GameObject>();
    private Transform           mGetMoneyContain;
    // 정류장
    private TweenPosition       mBusStopGotoTween;
    private TweenPosition       mBusStopStayTween;
    private UILabel             mBusStopGotoLabel;
    private UILabel             mBusStopStayLabel;
    /// <summary>
    /// Parent for cloned respawn and caution icons.
    /// </summary>
    private Transform           mIconText;
    public UIIconUnit           kBusStop;
    public UIIconUnit           kRespawn;
    public UIIconUnit           kCaution;
    // 신호등
    private TweenPosition       mTrafficLightTween;
    private GameObject          mRedLight;
    private GameObject          mGreenLight;
    /// <summary>
    /// Crossroad of the light now shown; with mCurLightColor it lets TrafficLight ignore calls that
    /// repeat the same state.
    /// </summary>
    private CrossRoad           mCurCrossRoad;
    // 타이머 표시
    private GameObject              mTimer;
    private GameObject              mStars;
    private UILabel                 mTimeLabel;
    /// <summary>
    /// Fill sprites of the three stars; FillStar fills index 0 first.
    /// </summary>
    private UISprite[]              mStarSprArr = new UISprite[3];
    private TweenScale              mStarTween;
    // 스폰 지점
    private List<UIIconUnit>        mRespawnPoolList    = new List<UIIconUnit>();
    /// <summary>
    /// Respawn points that already got an icon; FixedUpdate skips them, and the list itself is
    /// handed to the icon through SetTracking.
    /// </summary>
    private List<CurvePoint>        mRespawnUsedList    = new List<CurvePoint>();
    // 과속 방지턱
    private List<UIIconUnit>        mCautionPoolList    = new List<UIIconUnit>();
    /// <summary>
    /// Same role as mRespawnUsedList, for speed bumps.
    /// </summary>
    private List<SpeedBump>         mCautionUsedList    = new List<SpeedBump>();
    // 주차 공지 정보
    private TweenAlpha[]            mParkingTweenAlphas = new TweenAlpha[(int)ParkingType.Max];
    private TweenScale[]            mParkingTweenScales = new TweenScale[(int)ParkingType.Max];
    private UISprite[]              mParkingTypeSprs    = new UISprite[(int)ParkingType.Max];
    /// <summary>
    /// The running NoticeRelease, kept so a newer notice can stop it.
    /// </summary>
    private Coroutine               mNoticeReleaseCor;
    // 손상 정보
    private UISprite[]              mDamageSprite       = new UISprite[(int)DamageType.Max];
    private TweenScale[]            mDamageTweenScale   = new TweenScale[(int)DamageType.Max];
    private TweenAlpha[]            mDamageTweenAlpha   = new TweenAlpha[(int)DamageType.Max];
    private LightColor              mCurLightColor      = LightColor.None;
    
    void Awake()
    {
        // IconText must be found here because ActiveRespawn and ActiveCaution parent their clones
        // under it.
        mIconText               = transform.Find("IconText");
        mChargeList.Add(kChargeObject);

        // 재생성 지점 초기화
        kChargeObject.SetActive(false);
        kRespawn.gameObject.SetActive(false);
        mRespawnPoolList.Add(kRespawn);
        kCaution.gameObject.SetActive(false);
        mCautionPoolList.Add(kCaution);

        mGetMoneyContain        = transform.Find("GetMoney");

        // 주차 공지 정보
        mParkingTweenAlphas[0]  = transform.Find("Nice").GetComponent<TweenAlpha>();
        mParkingTweenScales[0]  = transform.Find("Nice").GetComponent<TweenScale>();
        mParkingTypeSprs[0]     = transform.Find("Nice").GetComponent<UISprite>();
        mParkingTweenAlphas[1]  = transform.Find("Good").GetComponent<TweenAlpha>();
        mParkingTweenScales[1]  = transform.Find("Good").GetComponent<TweenScale>();
        mParkingTypeSprs[1]     = transform.Find("Good").GetComponent<UISprite>();
        mParkingTweenAlphas[2]  = transform.Find("WellDone").GetComponent<TweenAlpha>();
        mParkingTweenScales[2]  = transform.Find("WellDone").GetComponent<TweenScale>();
        mParkingTypeSprs[2]     = transform.Find("WellDone").GetComponent<UISprite>();

        // 정류장 정보
        mBusStopGotoTween       = transform.Find("BusStop/Goto").GetComponent<TweenPosition>();
        // Each banner tween is rewound and disabled so it stays at its start position until a
        // BusStop method plays it.
        mBusStopGotoTween.ResetToBeginning();
        mBusStopGotoTween.enabled = false;
        mBusStopStayTween       = transform.Find("BusStop/Stay").GetComponent<TweenPosition>();
        mBusStopStayTween.ResetToBeginning();
        mBusStopStayTween.enabled = false;
        mBusStopGotoLabel       = transform.Find("BusStop/Goto/Label").GetComponent<UILabel>();
        mBusStopStayLabel       = transform.Find("BusStop/Stay/Label").GetComponent<UILabel>();

        // 손상 정보
        mDamageSprite[0]        = transform.Find("Crash").GetComponent<UISprite>();
        mDamageTweenAlpha[0]    = transform.Find("Crash").GetComponent<TweenAlpha>();
        mDamageTweenScale[0]    = transform.Find("Crash").GetComponent<TweenScale>();
        mDamageSprite[1]        = transform.Find("Oops").GetComponent<UISprite>();
        mDamageTweenAlpha[1]    = transform.Find("Oops").GetComponent<TweenAlpha>();
        mDamageTweenScale[1]    = transform.Find("Oops").GetComponent<TweenScale>();

        // 신호 체계
        mTrafficLightTween      = transform.Find("TrafficLight").GetComponent<TweenPosition>();
        mRedLight               = transform.Find("TrafficLight/RedEnable").gameObject;
        mGreenLight             = transform.Find("TrafficLight/GreenEnable").gameObject;

        // The bound of 2 matches the two damage slots filled above.
        for (int i = 0; i < 2; i++)
        {
            mDamageSprite[i].enabled = false;
            mDamageTweenAlpha[i].enabled = false;
            mDamageTweenScale[i].enabled = false;
        }
        for (int i = 0; i < mParkingTypeSprs.Length; i++)
        {
            mParkingTypeSprs[i].enabled = false;
        }
        kRespawn.gameObject.SetActive(false);
        kCaution.gameObject.SetActive(false);
        kBusStop.gameObject.SetActive(false);
        // The light panel starts rewound, stopped and inactive; TrafficLight activates it.
        mTrafficLightTween.ResetToBeginning();
        mTrafficLightTween.enabled = false;
        mTrafficLightTween.gameObject.SetActive(false);

        mTimer                  = transform.Find("Timer").gameObject;
        mStars                  = transform.Find("Stars").gameObject;
        mStarTween              = mStars.GetComponent<TweenScale>();
        // Disabled so the star pulse only plays when CrashStar starts it.
        mStarTween.enabled      = false;
        
        mTimeLabel              = transform.Find("Timer/Label").GetComponent<UILabel>();

        for (int i = 0; i < 3; ++i)
        {
            // Children are expected as Star0, Star1 and Star2, each with a Fill sprite.
            mStarSprArr[i] = transform.Find("Stars/Star" + i + "/Fill").GetComponent<UISprite>();
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // Runs every frame so the stars follow the bus: its world position is mapped to UI space
        // by StageToUIPos, then shifted 0.4 left and 0.1 up.
        if (mStars.activeSelf)
        {
            Vector3 pos = StageHelper.StageToUIPos(BusController.Instance.transform.position);
            pos.y += 0.1f;
            pos.x -= 0.4f;
            mStars.transform.position = pos;
        }

        if (mTimer.activeSelf)
        {
            // Same left shift as the stars, but 0.02 below the bus point, so the timer sits under
            // the stars.
            Vector3 pos = StageHelper.StageToUIPos(BusController.Instance.transform.position);
            pos.y -= 0.02f;
            pos.x -= 0.4f;
            mTimer.transform.position = pos;
        }
    }

    void FixedUpdate()
    {
        // Icons are spawned only while a play is running.
        if (!PlayManager.Instance.kIsPlay)
            return;

        // A respawn point gets an icon the first time the bus comes within CULL_ICON_RANGE; adding
        // it to mRespawnUsedList before ActiveRespawn keeps later ticks from spawning a second
        // icon for it.
        for (int i = 0; i < Map.Instance.kRespawnPointList.Count; i++)
        {
            CurvePoint pt = Map.Instance.kRespawnPointList[i];
            if (mRespawnUsedList.Contains(pt))
                continue;
            
            if (Vector3.Distance(BusController.Instance.transform.position, pt.position) < StageDef.CULL_ICON_RANGE)
            {
                mRespawnUsedList.Add(pt);

                // 뜬다.
                ActiveRespawn(pt);
            }
        }

        // SpeedBump.kRegistList is scanned the same way for caution icons.
        for (int i = 0; i < SpeedBump.kRegistList.Count; i++)
        {
            SpeedBump sb = SpeedBump.kRegistList[i];
            if (mCautionUsedList.Contains(sb))
                continue;

            if (Vector3.Distance(BusController.Instance.transform.position, sb.transform.position) < StageDef.CULL_ICON_RANGE)
            {
                mCautionUsedList.Add(sb);

                // 뜬다.
                ActiveCaution(sb);
            }
        }
    }

    /// ////////////////////////////////////////////////////////
    /// 신호등
    /// ////////////////////////////////////////////////////////
    public void TrafficLight(CrossRoad _cross, LightColor _color)
    {
        // Calls that repeat the current crossroad and color do nothing, so this can be called
        // every tick without restarting the panel.
        if (mCurCrossRoad != _cross || 
            mCurLightColor != _color)
        {
            // Only the light's own pending release is dropped; BusStopGotoInfoRelease still runs.
            CancelInvoke("TrafficLightRelease");

            mCurCrossRoad = _cross;
            mCurLightColor = _color;

            switch (_color)
            {
                // Green shows the panel and schedules TrafficLightRelease after 2 seconds; Invoke
                // finds the method by its name string, so the string must change if the method is
                // renamed.
                case LightColor.Green:
                    mTrafficLightTween.ResetToBeginning();
                    mTrafficLightTween.gameObject.SetActive(true);
                    mRedLight.SetActive(false);
                    mGreenLight.SetActive(true);
                    Invoke("TrafficLightRelease", 2f);
                    break;
                // Red shows the panel with no timer; it stays until a later call changes the
                // state.
                case LightColor.Red:
                    mTrafficLightTween.ResetToBeginning();
                    mTrafficLightTween.gameObject.SetActive(true);
                    mRedLight.SetActive(true);
                    mGreenLight.SetActive(false);
                    break;
            }
        }
    }

    public void TrafficLightRelease()
    {
        // Plays the panel tween forward from the start position TrafficLight reset it to.
        mTrafficLightTween.PlayForward();
    }


    /// ////////////////////////////////////////////////////////
    /// 버스 정류장 지점
    /// ////////////////////////////////////////////////////////
    public void ActiveBusStop(Vector3 _worldPos)
    {
        kBusStop.Play(UIIconUnit.Type.BusStop, _worldPos);
    }

    public void InactiveBusStop()
    {
        kBusStop.gameObject.SetActive(false);
    }

    /// ////////////////////////////////////////////////////////
    /// 재생성 지점
    /// ////////////////////////////////////////////////////////
    public void ActiveRespawn(CurvePoint _pt)
    {
        // Reuses the first pooled icon whose GameObject is inactive.
        for (int i = 0; i < mRespawnPoolList.Count; i++)
        {
            if (!mRespawnPoolList[i].gameObject.activeSelf)
            {
                mRespawnPoolList[i].SetTracking(mRespawnUsedList, _pt);
                mRespawnPoolList[i].Play(UIIconUnit.Type.Respawn, _pt.position);
                return;
            }
        }

        // No free icon: the template is cloned and the clone joins the pool so later calls can
        // reuse it.
        GameObject clone = GameObject.Instantiate(kRespawn.gameObject);
        UIIconUnit unit = clone.GetComponent<UIIconUnit>();
        // Assigning transform.parent keeps the world scale, so localScale is reset to one right
        // after reparenting.
        unit.transform.parent = mIconText;
        unit.transform.localScale = Vector3.one;
        unit.SetTracking(mRespawnUsedList, _pt);
        unit.Play(UIIconUnit.Type.Respawn, _pt.position);
        mRespawnPoolList.Add(unit);
    }

    public void ActiveCaution(SpeedBump _sb)
    {
        // Same pooling as ActiveRespawn, using the caution template and the bump's position.
        for (int i = 0; i < mCautionPoolList.Count; i++)
        {
            if (!mCautionPoolList[i].gameObject.activeSelf)
            {
                mCautionPoolList[i].SetTracking(mCautionUsedList, _sb);
                mCautionPoolList[i].Play(UIIconUnit.Type.SpeedBump, _sb.transform.position);
                return;
            }
        }

        GameObject clone = GameObject.Instantiate(kCaution.gameObject);
        UIIconUnit unit = clone.GetComponent<UIIconUnit>();
        unit.transform.parent = mIconText;
        unit.transform.localScale = Vector3.one;
        unit.SetTracking(mCautionUsedList, _sb);
        unit.Play(UIIconUnit.Type.SpeedBump, _sb.transform.position);
        mCautionPoolList.Add(unit);
    }


    /// ////////////////////////////////////////////////////////
    /// 돈을 얻음
    /// ////////////////////////////////////////////////////////
    public void MoneyTweenFinish(GameObject _obj)
    {
        // Deactivating the popup returns it to the pool, since ChargeInfoUpdate picks inactive
        // entries.
        _obj.SetActive(false);
    }

    public void ChargeInfoUpdate(int _gold, int _gem)
    {
        // Unused을 찾는다.
        GameObject unusedObject = null;
        for (int i = 0; i < mChargeList.Count; i++)
        {
            GameObject clone = mChargeList[i];
            if (!clone.activeSelf)
            {
                unusedObject = clone;
                break;
            }
        }

        // 없으면 생성
        if (unusedObject == null)
        {
            // Clones go under GetMoney and are added to mChargeList, so the pool only grows.
            unusedObject = GameObject.Instantiate(kChargeObject);
            unusedObject.transform.parent = mGetMoneyContain;
            unusedObject.transform.localScale = Vector3.one;
            mChargeList.Add(unusedObject);
        }
        unusedObject.SetActive(true);

        // 트위닝 위치를 지정.
        Vector3 startPos = StageCamera.Instance.kCamera.WorldToScreenPoint(BusController.Instance.transform.position);
        // The stage camera projected the bus to screen space; this maps that point back into the
        // UI camera's world space, and z is then taken from the UI camera's position.
        startPos = StageUIRoot.Instance.kCamera.ScreenToWorldPoint(startPos);
        startPos.z = StageUIRoot.Instance.kCamera.transform.position.z;
        // Random jitter, x between -0.2 and 0.6 and y between -0.1 and 0.1, keeps successive
        // popups from landing on the same spot.
        startPos.x += UnityEngine.Random.Range(-0.2F, 0.6F);
        startPos.y += UnityEngine.Random.Range(-0.1F, 0.1F);

        // 트위너 찾아
        TweenPosition target = unusedObject.GetComponent<TweenPosition>();
        // 월드 스페이스로 바꾸고
        target.worldSpace = true;
        // 시작과 끝 위치
        target.from = startPos + Vector3.up * 0.6F;
        // The popup rises 0.2 units, from 0.6 to 0.8 above the jittered point.
        target.to = startPos + Vector3.up * 0.8F;
        // 리셋하고
        target.ResetToBeginning();
        // 시작!
        target.PlayForward();

        // 돈
        UILabel goldLabel = unusedObject.transform.Find("GoldLabel").GetComponent<UILabel>();
        goldLabel.text = StringHelper.TwoMix("+", _gold.ToString());
        // 젬
        UISprite gemSprite = unusedObject.transform.Find("GemSprite").GetComponent<UISprite>();
        UILabel gemLabel = unusedObject.transform.Find("GemLabel").GetComponent<UILabel>();
        // Zero or negative gem counts hide the gem icon and clear its label.
        if (_gem > 0)
        {
            gemSprite.enabled   = true;
            gemLabel.text       = StringHelper.TwoMix("+", _gem.ToString());
        }
        else
        {
            gemSprite.enabled   = false;
            gemLabel.text       = string.Empty;
        }

        // GetComponentsInChildren also returns a TweenAlpha on the popup root itself.
        TweenAlpha[] tweenAlpha = unusedObject.GetComponentsInChildren<TweenAlpha>();
        for (int i = 0; i < tweenAlpha.Length; i++)
        {
            tweenAlpha[i].ResetToBeginning();
            tweenAlpha[i].PlayForward();
        }
    }

    /// ////////////////////////////////////////////////////////
    /// 주차 공지 정보
    /// ////////////////////////////////////////////////////////
    public void NoticeParking()
    {
        // No result is passed in; the type is drawn at random from 0 to Max - 1, since integer
        // Random.Range excludes its upper bound.
        ParkingType pt = (ParkingType)UnityEngine.Random.Range(0, (int)ParkingType.Max);

        // 스프라이트 감춤
        for (int i = 0; i < mParkingTypeSprs.Length; i++)
        {
            mParkingTypeSprs[i].enabled = false;
        }

        // 해당 정보로..
        mParkingTypeSprs[(int)pt].enabled = true;
        mParkingTweenAlphas[(int)pt].ResetToBeginning();
        mParkingTweenAlphas[(int)pt].PlayForward();
        mParkingTweenScales[(int)pt].ResetToBeginning();
        mParkingTweenScales[(int)pt].PlayForward();

        // A new notice restarts the 2.5-second hide timer; a running FullFillUpdate star fill goes on.
        if (mNoticeReleaseCor != null)
        {
            StopCoroutine(mNoticeReleaseCor);
        }
        mNoticeReleaseCor = StartCoroutine(NoticeRelease(pt));
    }

    /// <summary>
    /// Counts unscaled time, so the 2.5-second wait runs even when Time.timeScale is 0; at the end
    /// only the sprite is hidden and the tweens are left as they are.
    /// </summary>
    IEnumerator NoticeRelease(ParkingType _type)
    {
        float curTime = 0;
        while (curTime <= 2.5f)
        {
            curTime += UnityEngine.Time.unscaledDeltaTime;
            yield return null;
        }

        mParkingTypeSprs[(int)_type].enabled = false;
    }


    /// ////////////////////////////////////////////////////////
    /// 충돌
    /// ////////////////////////////////////////////////////////
    public void Crash()
    {
        // Crazy mode shows no damage notice.
        if (PlayManager.Instance.kCurrentMode == CommonEnum.ModeType.Crazy)
            return;

        for (int i = 0; i < mDamageSprite.Length; i++)
        {
            mDamageSprite[i].enabled = false;
        }

        // Integer Random.Range excludes Max, so chance ranges from 0 to Max - 1 as an index.
        int chance = UnityEngine.Random.Range(0, (int)DamageType.Max);
        mDamageSprite[chance].enabled = true;
        mDamageTweenAlpha[chance].ResetToBeginning();
        mDamageTweenAlpha[chance].PlayForward();
        mDamageTweenScale[chance].ResetToBeginning();
        mDamageTweenScale[chance].PlayForward();        
    }

    /// ////////////////////////////////////////////////////////
    /// 정류장
    /// ////////////////////////////////////////////////////////
    public void BusStopStayInfo(int _gotoIndex, int _totalCount)
    {
        // While the stay tween is enabled, the call is ignored and the label is not rewritten.
        if (mBusStopStayTween.isActiveAndEnabled)
            return;

        // The index is zero-based: with _gotoIndex 2 and _totalCount 5 the format receives 3 and
        // 5.
        mBusStopStayLabel.text = string.Format(LangHelper.GetText(90500015), _gotoIndex + 1, _totalCount);
        mBusStopStayTween.PlayForward();
    }

    public void BusStopStayInfoRelease()
    {
        mBusStopStayTween.PlayReverse();
    }

    public void BusStopGotoInfo(int _gotoIndex, int _totalCount)
    {
        // Unlike the stay banner there is no guard here, and each call adds another pending
        // release.
        mBusStopGotoLabel.text = string.Format(LangHelper.GetText(90500014), _gotoIndex + 1, _totalCount);
        mBusStopGotoTween.PlayForward();
        // Hides itself after 3 seconds.
        Invoke("BusStopGotoInfoRelease", 3f);
    }

    public void BusStopGotoInfoRelease()
    {
        mBusStopGotoTween.PlayReverse();
    }

    /// ////////////////////////////////////////////////////////
    /// 별과 타이머
    /// ////////////////////////////////////////////////////////
    IEnumerator FullFillUpdate()
    {
        // The ratio grows 0.4 per second of scaled time, so the three stars fill in about 2.5
        // seconds and the fill pauses when Time.timeScale is 0.
        float curRatio = 0;
        while (curRatio <= 1f)
        {
            curRatio += Time.deltaTime * 0.4f;
            FillStar(curRatio);

            yield return null;
        }
    }

    public void ShowStar(bool _on)
    {
        // The fill restarts only when the stars go from hidden to shown; the coroutine runs on
        // this component, so hiding the stars does not stop it.
        if (mStars.activeSelf == false && _on)
        {
            StartCoroutine(FullFillUpdate());
        }
        mStars.SetActive(_on);
    }

    public void ShowTimer(bool _on)
    {
        mTimer.SetActive(_on);
    }

    public void CrashStar()
    {
        // Replays the star scale tween from its start.
        mStarTween.ResetToBeginning();
        mStarTween.PlayForward();
    }

    public void FillStar(float _ratio)
    {
        // Each star covers a third of the ratio: at 0.8 stars 0 and 1 are full and star 2 gets
        // (0.8 - 0.66) / 0.33, about 0.42; at 0.5 star 1 gets about 0.52 and star 2 is empty.
        if (_ratio >= 0.66f)
        {
            mStarSprArr[2].fillAmount = (_ratio - 0.66f) / 0.33f;
            mStarSprArr[1].fillAmount = 1f;
            mStarSprArr[0].fillAmount = 1f;
        }
        else if (_ratio >= 0.33f)
        {
            mStarSprArr[2].fillAmount = 0f;
            mStarSprArr[1].fillAmount = (_ratio - 0.33f) / 0.33f;
            mStarSprArr[0].fillAmount = 1f;
        }
        else
        {
            mStarSprArr[2].fillAmount = 0f;
            mStarSprArr[1].fillAmount = 0f;
            mStarSprArr[0].fillAmount = _ratio / 0.33f;
        }
    }

    public void TimeUpdate(float _time)
    {
        // Splits seconds into whole minutes and seconds, both truncated: 125.7 gives min 2 and sec
        // 5, which are then formatted and joined around " : ".
        int min     = (int)(_time / 60);
        int sec     = (int)(_time % 60);
        string minSt = StringHelper.FloatTo2FrontString(min);
        string secSt = StringHelper.FloatTo2FrontString(sec);
        mTimeLabel.text = StringHelper.ThreeMix(minSt, " : ", secSt);
    }
}
