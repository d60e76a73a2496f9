using System.Collections.Generic;
using UnityEngine;
using StageEnum;

/// <summary>
/// Runs one mission in the Stage scene: sets the course up from DT_StageData (map, bus, traffic,
/// passengers), leads the bus from stop to stop, lets riders off and on with their fares, counts
/// the time down, takes stars for crashes, and ends the mission cleared or failed with its
/// records, rewards and result screen.
/// </summary>
public class PlayManager : MonoBehaviour
{
    public static PlayManager Instance = null;

    [HideInInspector]
    public CommonEnum.ModeType kCurrentMode;
    [HideInInspector]
    public CommonEnum.MissionType kMissionType;
    // kIsPlay: driving under way, from the engine start until the mission ends.
    [HideInInspector]
    public bool kIsPlay, kIsFinish, kIsClear;
    // Target stop (BusStop.kRegistList index) and the stop the bus stands in (-1 = none).
    [HideInInspector]
    public int kNextBusStopIndex, kStayBusStopIndex = StageDef.NONE_INDEX;
    [HideInInspector]
    public int kCurStageIndex, kMissionStar, kCrashCount;
    [HideInInspector]
    public float kRemainTime, kDriveTime;
    // Fares, gems and riders delivered so far in this mission.
    [HideInInspector]
    public int kPassengerGold, kGemCount, kDeliveredCount;

    private struct Rider
    {
        public int kTo;
        public int kType;
    }

    private DT_StageData_Info mStageInfo;
    private DT_BusData_Info mBusInfo;
    private BusController mBus;
    private List<Rider> mRiderList = new List<Rider>();
    // Waiting riders per stop, head of the queue first. Passenger removes itself when it boards.
    private List<Passenger>[] mWaitLists = new List<Passenger>[0];
    private List<Passenger> mNoWaitList = new List<Passenger>();
    private Passenger mBoarding;
    private bool mIsReady = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        mStageInfo = CDT_StageData_Manager.Instance.GetInfo(LocalInfo.selectCourse);
        mBusInfo = CDT_BusData_Manager.Instance.GetInfo(LocalInfo.selectBus);

        kCurStageIndex = mStageInfo.StageIndex;
        kMissionType = (CommonEnum.MissionType)mStageInfo.MissionType;
        kCurrentMode = (CommonEnum.ModeType)LocalInfo.recentMode;
        kRemainTime = mStageInfo.StartTime + mBusInfo.AddTime;
        kMissionStar = CommonDef.MAX_STAR_COUNT;
        kStayBusStopIndex = StageDef.NONE_INDEX;

        // The registries are static: empty them before the new map's stops and walkers wake.
        BusStop.kRegistList.Clear();
        BusStop.kPassengerList.Clear();
        BusStop.kPasBusStopList.Clear();
        People.kWalkerList.Clear();
        Vehicle.kRegistList.Clear();

        Instantiate(Resources.Load(mStageInfo.MapPrefab) as GameObject);

        GameObject bus = PoolManager.Instance.GetControlBus(mBusInfo.Prefab);
        mBus = bus.GetComponent<BusController>();
        if (mBus == null)
        {
            mBus = bus.AddComponent<BusController>();
        }
        Transform spot = Map.Instance.RespawnSpot();
        bus.transform.position = spot.position;
        bus.transform.rotation = spot.rotation;

        Map.Instance.kIsOccRun = true;
        Map.Instance.InitVehicleGenerate();

        PassengerSetup();
    }

    /// <summary>
    /// Spreads PassengerCount riders at random over the stops that take passengers, except the
    /// last stop, at most 16 per stop.
    /// </summary>
    private void PassengerSetup()
    {
        int stopCount = BusStop.kRegistList.Count;
        mWaitLists = new List<Passenger>[stopCount];
        for (int i = 0; i < stopCount; ++i)
        {
            mWaitLists[i] = new List<Passenger>();
        }

        List<int> stops = new List<int>();
        for (int i = 0; i < BusStop.kPasBusStopList.Count; ++i)
        {
            if (BusStop.kPasBusStopList[i] < stopCount - 1)
            {
                stops.Add(BusStop.kPasBusStopList[i]);
            }
        }

        int[] spread = new int[stopCount];
        for (int i = 0; i < mStageInfo.PassengerCount && stops.Count > 0; ++i)
        {
            int pick = Random.Range(0, stops.Count);
            spread[stops[pick]]++;
            if (spread[stops[pick]] >= StageDef.MAX_PASSENGER_TYPE)
            {
                stops.RemoveAt(pick);
            }
        }

        for (int i = 0; i < stopCount; ++i)
        {
            if (spread[i] == 0)
                continue;
            int first = BusStop.kPassengerList.Count;
            BusStop.kRegistList[i].PassengerGenerate(spread[i]);
            mWaitLists[i].AddRange(BusStop.kPassengerList.GetRange(first, BusStop.kPassengerList.Count - first));
        }
    }

    /// <summary>
    /// The HUD is set on the first frame, after StageUIRoot.OnPrepare has shown its panels.
    /// </summary>
    private void HudSetup()
    {
        UIPlayState state = StageUIRoot.Instance.kPlayState;
        UIDriveInfo info = StageUIRoot.Instance.kDriveInfo;

        state.TimeUpdate(kRemainTime);
        info.TimeUpdate(kRemainTime);
        state.PassengerUpdate(0, mBusInfo.ContainCount);
        state.GoldUpdate(0);
        state.SetStarCount(CommonDef.MAX_STAR_COUNT);
        state.FillStar(StarRatio());
        if (mBusInfo.AddTime > 0)
        {
            state.AddTime();
        }

        // Stars and timer over the bus belong to the star missions.
        bool starMission = kMissionType != CommonEnum.MissionType.Training;
        info.ShowStar(starMission);
        info.ShowTimer(starMission);
    }

    void Update()
    {
        if (!mIsReady)
        {
            mIsReady = true;
            HudSetup();
            ArmBusStop(0);
        }

        if (kIsFinish)
            return;

        StageUIRoot.Instance.kPlayState.TimePuase(Time.timeScale == 0f);

        if (!kIsPlay)
            return;

        kDriveTime += Time.deltaTime;
        kRemainTime = Mathf.Max(0f, kRemainTime - Time.deltaTime);
        StageUIRoot.Instance.kPlayState.TimeUpdate(kRemainTime);
        StageUIRoot.Instance.kDriveInfo.TimeUpdate(kRemainTime);
        if (kRemainTime <= 0f)
        {
            Finish(false);
            return;
        }

        if (mBus.kIsDoorOpen)
        {
            BoardingUpdate();
        }
        else if (mBus.IsParked() && NobodyToServe())
        {
            DoorClose();
        }
    }

    /// <summary>
    /// Called by BusController.EngineStart: the clock and the driving start.
    /// </summary>
    public void PlayStart()
    {
        if (kIsFinish)
            return;
        kIsPlay = true;
    }

    private float StarRatio()
    {
        return kMissionStar * 0.33f;
    }

    /// <summary>
    /// Makes stop _index the target: only its trigger and guide are on, the navigation arrows
    /// lead to it and the HUD points at it.
    /// </summary>
    private void ArmBusStop(int _index)
    {
        kNextBusStopIndex = _index;
        for (int i = 0; i < BusStop.kRegistList.Count; ++i)
        {
            BusStop.kRegistList[i].SetCollider(i == _index);
            BusStop.kRegistList[i].ActiveGuide(i == _index);
        }

        Map.Instance.NaviGuideClear();
        Map.Instance.NaviActive(_index);

        UIDriveInfo info = StageUIRoot.Instance.kDriveInfo;
        info.BusStopGotoInfo(_index, BusStop.kRegistList.Count);
        info.ActiveBusStop(BusStop.kRegistList[_index].transform.position);
    }

    /// <summary>
    /// Funnel for every hit. Crazy mode has no penalty; otherwise a star is lost (down to 0), and in
    /// Accident Free the crash ends the mission as failed.
    /// </summary>
    public void Crash()
    {
        if (kIsFinish)
            return;

        kCrashCount++;
        if (kCurrentMode == CommonEnum.ModeType.Crazy)
            return;

        UIDriveInfo info = StageUIRoot.Instance.kDriveInfo;
        UIPlayState state = StageUIRoot.Instance.kPlayState;
        info.Crash();
        SoundManager.Instance.CrashVoice();
        BusController.Instance.EmotionEvent(Emotion.Bad);

        if (kMissionStar > 0)
        {
            kMissionStar--;
            info.CrashStar();
            info.FillStar(StarRatio());
            state.StarUpdate(kMissionStar);
            state.FillStar(StarRatio());
        }
        if (kCurrentMode == CommonEnum.ModeType.AccidentFree)
        {
            Finish(false);
        }
    }

    /// <summary>
    /// Door button: only when parked, standing with all four corners in the target stop. Riders
    /// for this stop (every rider at the last stop) get off and pay; the waiting riders then board
    /// one by one in BoardingUpdate.
    /// </summary>
    public void BusOpenDoor()
    {
        if (!kIsPlay || !mBus.IsParked())
            return;

        mBus.kIsDoorOpen = true;
        mBoarding = null;

        bool lastStop = kNextBusStopIndex == BusStop.kRegistList.Count - 1;
        int charge = LocalInfo.noAd ? (int)(mStageInfo.PassengerCharge * RuleInfo.BEGINNER_PACKAGE_PASSENGER_GOLD_BONUS) : mStageInfo.PassengerCharge;
        int gemChance = LocalInfo.noAd ? (int)(RuleInfo.GEM_ADD_PERCENT * RuleInfo.BEGINNER_PACKAGE_PASSENGER_GEM_BONUS) : RuleInfo.GEM_ADD_PERCENT;
        int gold = 0;
        int gem = 0;
        int off = 0;
        for (int i = 0; i < mRiderList.Count; ++i)
        {
            Rider rider = mRiderList[i];
            if (rider.kTo != kNextBusStopIndex && !lastStop)
                continue;
            mRiderList.RemoveAt(i);
            i--;

            Passenger passenger = PoolManager.Instance.GetPassenger("Passenger" + rider.kType, null);
            passenger.kPeopleType = rider.kType;
            passenger.transform.position = mBus.ExitPos();
            passenger.GetoffBus();

            gold += charge;
            if (Random.Range(0, 10000) < gemChance)
            {
                gem++;
            }
            off++;
        }

        if (off > 0)
        {
            kDeliveredCount += off;
            kPassengerGold += gold;
            kGemCount += gem;
            mBus.PassengerSumCount(-off);
            StageUIRoot.Instance.kDriveInfo.ChargeInfoUpdate(gold, gem);
            StageUIRoot.Instance.kPlayState.GoldUpdate(kPassengerGold);
            StageUIRoot.Instance.kPlayState.GemUpdate(kGemCount);
        }
    }

    /// <summary>
    /// While the door is open: the queue head walks in; when it has boarded the next one goes.
    /// With nobody left (or the bus full) the door closes and the next stop is armed.
    /// </summary>
    private void BoardingUpdate()
    {
        List<Passenger> queue = GetonPassengerList();
        if (mBoarding != null && queue.Contains(mBoarding))
            return;

        mBoarding = null;
        if (queue.Count > 0 && mRiderList.Count < mBusInfo.ContainCount)
        {
            mBoarding = queue[0];
            mBoarding.GetonBus();
            return;
        }

        DoorClose();
    }

    /// <summary>
    /// Nobody is to get off at the target stop (anyone aboard at the last) and nobody waits there:
    /// standing parked in it serves it.
    /// </summary>
    private bool NobodyToServe()
    {
        bool lastStop = kNextBusStopIndex == BusStop.kRegistList.Count - 1;
        foreach (Rider rider in mRiderList)
        {
            if (rider.kTo == kNextBusStopIndex || lastStop)
                return false;
        }
        return GetonPassengerList().Count == 0;
    }

    private void DoorClose()
    {
        mBus.kIsDoorOpen = false;

        int next = kNextBusStopIndex + 1;
        if (next >= BusStop.kRegistList.Count)
        {
            Finish(true);
            return;
        }

        mBus.kBusInEdgeCount = 0;
        mBus.kIsInBusStop = false;
        kStayBusStopIndex = StageDef.NONE_INDEX;
        StageUIRoot.Instance.kDriveInfo.BusStopStayInfoRelease();
        ArmBusStop(next);
    }

    /// <summary>
    /// A rider reached the entrance. Its destination must lie ahead: a stop already passed (or
    /// this one) is replaced by a random later stop.
    /// </summary>
    public void GetOnBusInfo(int _fromStopIndex, int _toStopIndex, int _peopleType)
    {
        int stopCount = BusStop.kRegistList.Count;
        if (_toStopIndex <= _fromStopIndex)
        {
            _toStopIndex = Mathf.Min(Random.Range(_fromStopIndex + 1, stopCount), stopCount - 1);
        }

        Rider rider = new Rider();
        rider.kTo = _toStopIndex;
        rider.kType = _peopleType;
        mRiderList.Add(rider);
    }

    /// <summary>
    /// The live queue of the target stop; a boarding Passenger removes itself from it.
    /// </summary>
    public List<Passenger> GetonPassengerList()
    {
        if (kNextBusStopIndex < 0 || kNextBusStopIndex >= mWaitLists.Length)
            return mNoWaitList;
        return mWaitLists[kNextBusStopIndex];
    }

    /// <summary>
    /// Ends the mission once: records it, pays the rewards of a clear and shows the result.
    /// </summary>
    private void Finish(bool _clear)
    {
        kIsFinish = true;
        kIsPlay = false;
        kIsClear = _clear;

        mBus.Halt();
        SoundManager.Instance.StopEffect();
        Map.Instance.NaviGuideClear();
        UIDriveInfo info = StageUIRoot.Instance.kDriveInfo;
        info.InactiveBusStop();
        info.ShowStar(false);
        info.ShowTimer(false);

        Recorder.instance.AddQuestCount(LobbyEnum.QuestType.DriveTime, (int)kDriveTime);

        UIResult result = StageUIRoot.Instance.kResult;
        result.gameObject.SetActive(true);

        if (!_clear)
        {
            PlayerPrefs.Save();
            result.Failed();
            return;
        }

        bool training = kMissionType == CommonEnum.MissionType.Training;
        int star = training ? 0 : kMissionStar;
        int parts = PartsReward();

        int newCourse, newLicense;
        bool extendModeOpen;
        Recorder.instance.CourseClear(mStageInfo.ID, star, out newCourse, out newLicense, out extendModeOpen);

        int bonusGold = RuleInfo.MISSION_CLEAR_REWARD_GOLD + StarRewardGold() * star;
        Recorder.instance.AddMyGold(bonusGold + kPassengerGold);
        LocalInfo.myBusParts += parts;
        LocalInfo.myGem += kGemCount;

        Recorder.instance.AddQuestCount(LobbyEnum.QuestType.Passenger, kDeliveredCount);
        if (kCrashCount == 0)
        {
            Recorder.instance.AddQuestCount(LobbyEnum.QuestType.Accient, 1);
        }
        if (training)
        {
            Recorder.instance.AddQuestCount(LobbyEnum.QuestType.Tutorial, 1);
        }
        PlayerPrefs.Save();

        // SetSubBoard shows the news (or goes straight on); the main board waits for it.
        result.Successed();
        result.SetSubBoard(newLicense, newCourse, extendModeOpen);
        result.SetMainBoard(kMissionType, bonusGold, kPassengerGold, parts, kGemCount);
    }

    private int StarRewardGold()
    {
        switch (kMissionType)
        {
            case CommonEnum.MissionType.Normal: return RuleInfo.NORMAL_STAR_REWARD_GOLD;
            case CommonEnum.MissionType.AccidentFree: return RuleInfo.ACCIDENTFREE_STAR_REWARD_GOLD;
            case CommonEnum.MissionType.Crazy: return RuleInfo.CRAZY_STAR_REWARD_GOLD;
        }
        return 0;
    }

    /// <summary>
    /// Parts for a clear: the DT_PartsCycleData row (in ID order) picked by the number of courses
    /// cleared before this one, cycling through the table; x1.5 with the beginner package.
    /// </summary>
    private int PartsReward()
    {
        List<DT_PartsCycleData_Info> rows = new List<DT_PartsCycleData_Info>(CDT_PartsCycleData_Manager.Instance.GetInfoList());
        if (rows.Count == 0)
            return 0;
        rows.Sort((a, b) => a.ID.CompareTo(b.ID));

        int clearCount = 0;
        List<DT_StageData_Info> courses = CDT_StageData_Manager.Instance.GetInfoList();
        for (int i = 0; i < courses.Count; ++i)
        {
            if (Recorder.instance.IsClearCourse(courses[i].ID))
            {
                clearCount++;
            }
        }

        int parts = rows[clearCount % rows.Count].PartsCount;
        if (LocalInfo.noAd)
        {
            parts = (int)(parts * RuleInfo.BEGINNER_PACKAGE_PARTS_BONUS);
        }
        return parts;
    }
}
