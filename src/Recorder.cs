using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved progress: courses, stage missions, quests, coupons and owned buses. Everything is kept in
/// PlayerPrefs and written with PlayerPrefs.Save() after each change; only the quest rows and the
/// per-stage course lists are cached in memory.
/// Argument kinds: stage index 0..9, course id (DT_StageData, 200000xx), bus id (DT_BusData).
/// </summary>
public class Recorder
{
    public static Recorder instance = new Recorder();

    const int DEFAULT_BUS = 10000001;
    const string REC_QUEST_COUNT = "QuestCount";
    const string REC_QUEST_COMPLETE = "QuestComplete";
    const string REC_COUPON_USE = "CouponUse";
    const string REC_CONTAIN_BUS = "ContainBus";
    const string REC_NEW_EXTEND_MODE = "NewExtendModeOpen";

    // Course ids of each stage in ID order: [0..2] main mission, [3..5] AccidentFree, [6..8] Crazy.
    Dictionary<int, List<int>> mCourseLists;
    GameData.QuestInfo[] mQuestArr;

    public void Load()
    {
        QuestRefresh();
    }

    //=========================================================
    // Courses
    //=========================================================

    public List<int> GetCourseList(int _stageIndex)
    {
        if (mCourseLists == null)
        {
            mCourseLists = new Dictionary<int, List<int>>();
            List<DT_StageData_Info> rows = CDT_StageData_Manager.Instance.GetInfoList();
            for (int i = 0; i < rows.Count; ++i)
            {
                if (!mCourseLists.ContainsKey(rows[i].StageIndex))
                {
                    mCourseLists.Add(rows[i].StageIndex, new List<int>());
                }
                mCourseLists[rows[i].StageIndex].Add(rows[i].ID);
            }
            foreach (List<int> list in mCourseLists.Values)
            {
                list.Sort();
            }
        }
        List<int> courses;
        if (mCourseLists.TryGetValue(_stageIndex, out courses))
        {
            return courses;
        }
        return new List<int>();
    }

    public int StageCharge(int _stageIndex)
    {
        List<int> courses = GetCourseList(_stageIndex);
        if (courses.Count == 0)
        {
            return 0;
        }
        return CDT_StageData_Manager.Instance.GetInfo(courses[0]).PassengerCharge;
    }

    public bool IsClearCourse(int _courseId)
    {
        return PlayerPrefs.GetInt(PathDef.REC_CLEAR_COURSE + _courseId, 0) != 0;
    }

    public int GetCourseStar(int _courseId)
    {
        return PlayerPrefs.GetInt(PathDef.REC_COURSE_STAR + _courseId, 0);
    }

    /// <summary>
    /// Needs the stage's licence; the extended groups need IsExtendModeOpen; the first course of a
    /// group needs the last main course of the previous stage cleared (stage 0: none), the others
    /// the course before them.
    /// </summary>
    public bool IsOpenCourse(int _courseId)
    {
        DT_StageData_Info info = CDT_StageData_Manager.Instance.GetInfo(_courseId);
        if (info == null || info.OpenLicense > LocalInfo.myLicenseLev)
        {
            return false;
        }
        List<int> courses = GetCourseList(info.StageIndex);
        int pos = courses.IndexOf(_courseId);
        if (pos >= 3 && !IsExtendModeOpen())
        {
            return false;
        }
        if (pos % 3 != 0)
        {
            return IsClearCourse(courses[pos - 1]);
        }
        return info.StageIndex == 0 || IsClearCourse(LastMainCourse(info.StageIndex - 1));
    }

    /// <summary>
    /// Records a clear and reports what it opened: newCourse is the first course opened by it
    /// (preferring the same mode group as the cleared course), newLicense the raised licence level,
    /// extendModeOpen whether it opened AccidentFree and Crazy. Each is 0/false when nothing opened.
    /// </summary>
    public void CourseClear(int _courseId, int _star, out int _newCourse, out int _newLicense, out bool _extendModeOpen)
    {
        DT_StageData_Info info = CDT_StageData_Manager.Instance.GetInfo(_courseId);
        List<DT_StageData_Info> rows = CDT_StageData_Manager.Instance.GetInfoList();
        List<int> wasClosed = new List<int>();
        for (int i = 0; i < rows.Count; ++i)
        {
            if (!IsOpenCourse(rows[i].ID))
            {
                wasClosed.Add(rows[i].ID);
            }
        }
        bool wasExtendOpen = IsExtendModeOpen();

        PlayerPrefs.SetInt(PathDef.REC_CLEAR_COURSE + _courseId, 1);
        int star = Mathf.Clamp(_star, 0, CommonDef.MAX_STAR_COUNT);
        if (star > GetCourseStar(_courseId))
        {
            PlayerPrefs.SetInt(PathDef.REC_COURSE_STAR + _courseId, star);
        }

        _newLicense = 0;
        if (info != null && _courseId == LastMainCourse(info.StageIndex))
        {
            List<int> next = GetCourseList(info.StageIndex + 1);
            if (next.Count > 0)
            {
                int license = CDT_StageData_Manager.Instance.GetInfo(next[0]).OpenLicense;
                if (license > LocalInfo.myLicenseLev)
                {
                    LocalInfo.myLicenseLev = license;
                    _newLicense = license;
                }
            }
        }

        _extendModeOpen = !wasExtendOpen && IsExtendModeOpen();
        if (_extendModeOpen)
        {
            PlayerPrefs.SetInt(REC_NEW_EXTEND_MODE, 1);
        }

        _newCourse = 0;
        int group = info != null ? CourseGroup(_courseId) : 0;
        for (int i = 0; i < wasClosed.Count; ++i)
        {
            int id = wasClosed[i];
            if (IsOpenCourse(id) && (_newCourse == 0 || (CourseGroup(id) == group && CourseGroup(_newCourse) != group)))
            {
                _newCourse = id;
            }
        }

        AddQuestCount(LobbyEnum.QuestType.MissionComplete, 1);
    }

    int CourseGroup(int _courseId)
    {
        return GetCourseList(CDT_StageData_Manager.Instance.GetInfo(_courseId).StageIndex).IndexOf(_courseId) / 3;
    }

    int LastMainCourse(int _stageIndex)
    {
        List<int> courses = GetCourseList(_stageIndex);
        return courses.Count >= 3 ? courses[2] : 0;
    }

    //=========================================================
    // Stage missions
    //=========================================================

    /// <summary>
    /// Mission type of the stage's first course: Training for the training stage, Normal for the
    /// others; None for a stage without rows.
    /// </summary>
    public CommonEnum.MissionType GetMainMissionType(int _stageIndex)
    {
        List<int> courses = GetCourseList(_stageIndex);
        if (courses.Count == 0)
        {
            return CommonEnum.MissionType.None;
        }
        return (CommonEnum.MissionType)CDT_StageData_Manager.Instance.GetInfo(courses[0]).MissionType;
    }

    public bool IsOpenMission(int _stageIndex, CommonEnum.MissionType _type)
    {
        List<int> courses = GetCourseList(_stageIndex);
        for (int i = 0; i < courses.Count; ++i)
        {
            if (CDT_StageData_Manager.Instance.GetInfo(courses[i]).MissionType == (int)_type)
            {
                return IsOpenCourse(courses[i]);
            }
        }
        return false;
    }

    public int GetMissionClearCount(int _stageIndex, CommonEnum.MissionType _type)
    {
        List<int> courses = GetCourseList(_stageIndex);
        int count = 0;
        for (int i = 0; i < courses.Count; ++i)
        {
            if (CDT_StageData_Manager.Instance.GetInfo(courses[i]).MissionType == (int)_type && IsClearCourse(courses[i]))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// AccidentFree and Crazy open together once the last main course of stage 0 is cleared.
    /// </summary>
    public bool IsExtendModeOpen()
    {
        int course = LastMainCourse(0);
        return course != 0 && IsClearCourse(course);
    }

    /// <summary>
    /// True once after the extended modes opened, so the lobby announces them a single time.
    /// </summary>
    public bool IsNewExtendModeOpen()
    {
        if (PlayerPrefs.GetInt(REC_NEW_EXTEND_MODE, 0) == 0)
        {
            return false;
        }
        PlayerPrefs.SetInt(REC_NEW_EXTEND_MODE, 0);
        PlayerPrefs.Save();
        return true;
    }

    //=========================================================
    // Quests
    //=========================================================

    /// <summary>
    /// One row per QuestType that has table rows, in QuestType order, so a row index stays stable
    /// across refreshes. The same array is returned until QuestRefresh rebuilds it.
    /// </summary>
    public GameData.QuestInfo[] GetQuestInfo()
    {
        if (mQuestArr == null)
        {
            QuestRefresh();
        }
        return mQuestArr;
    }

    public bool IsQuestComplete(int _questUid)
    {
        return PlayerPrefs.GetInt(REC_QUEST_COMPLETE + _questUid, 0) != 0;
    }

    public void QuestComplete(int _questUid)
    {
        PlayerPrefs.SetInt(REC_QUEST_COMPLETE + _questUid, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rebuilds the rows: per QuestType, the chain is its table rows in ID order up to the first
    /// with ListEnd 1; the current quest is the first unclaimed one, or the last once all are claimed.
    /// </summary>
    public void QuestRefresh()
    {
        List<DT_QuestData_Info> rows = new List<DT_QuestData_Info>(CDT_QuestData_Manager.Instance.GetInfoList());
        rows.Sort((a, b) => a.ID.CompareTo(b.ID));
        List<GameData.QuestInfo> list = new List<GameData.QuestInfo>();
        for (int type = 0; type < (int)LobbyEnum.QuestType.Max; ++type)
        {
            DT_QuestData_Info current = null;
            for (int i = 0; i < rows.Count; ++i)
            {
                if (rows[i].Type != type)
                {
                    continue;
                }
                current = rows[i];
                if (!IsQuestComplete(rows[i].ID) || rows[i].ListEnd == 1)
                {
                    break;
                }
            }
            if (current == null)
            {
                continue;
            }
            GameData.QuestInfo info = new GameData.QuestInfo();
            info.uid = current.ID;
            info.titleName = LangHelper.GetText(current.Name);
            info.maxCount = current.Count;
            info.curCount = Math.Min(GetQuestCount((LobbyEnum.QuestType)type), current.Count);
            info.rewardType = (LobbyEnum.RewardType)current.RewardType;
            info.rewardAmount = current.RewardAmount;
            list.Add(info);
        }
        mQuestArr = list.ToArray();
    }

    public bool IsNewCompleteQuest()
    {
        GameData.QuestInfo[] list = GetQuestInfo();
        for (int i = 0; i < list.Length; ++i)
        {
            if (list[i].curCount >= list[i].maxCount && !IsQuestComplete(list[i].uid))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts are cumulative per QuestType and never restart: each row of a chain compares the
    /// total against its own Count. DriveTime counts seconds.
    /// </summary>
    public void AddQuestCount(LobbyEnum.QuestType _type, int _amount)
    {
        int count = GetQuestCount(_type) + _amount;
        PlayerPrefs.SetInt(REC_QUEST_COUNT + _type, count);
        if (mQuestArr != null)
        {
            for (int i = 0; i < mQuestArr.Length; ++i)
            {
                DT_QuestData_Info row = CDT_QuestData_Manager.Instance.GetInfo(mQuestArr[i].uid);
                if (row.Type == (int)_type)
                {
                    mQuestArr[i].curCount = Math.Min(count, mQuestArr[i].maxCount);
                }
            }
        }
        PlayerPrefs.Save();
    }

    int GetQuestCount(LobbyEnum.QuestType _type)
    {
        return PlayerPrefs.GetInt(REC_QUEST_COUNT + _type, 0);
    }

    //=========================================================
    // Coupons, buses, wallet
    //=========================================================

    // Index into RuleInfo.couponList.
    public bool IsUsedCoupon(int _couponIndex)
    {
        return PlayerPrefs.GetInt(REC_COUPON_USE + _couponIndex, 0) != 0;
    }

    public void CouponUse(int _couponIndex)
    {
        PlayerPrefs.SetInt(REC_COUPON_USE + _couponIndex, 1);
        PlayerPrefs.Save();
    }

    public bool IsContainBus(int _busId)
    {
        return _busId == DEFAULT_BUS || PlayerPrefs.GetInt(REC_CONTAIN_BUS + _busId, 0) != 0;
    }

    /// <summary>
    /// Marks a bus owned; a newly owned bus counts once for the BusCount quest.
    /// </summary>
    public void ContainBus(int _busId)
    {
        if (IsContainBus(_busId))
        {
            return;
        }
        PlayerPrefs.SetInt(REC_CONTAIN_BUS + _busId, 1);
        AddQuestCount(LobbyEnum.QuestType.BusCount, 1);
    }

    public void AddMyGold(int _gold)
    {
        LocalInfo.myGold += _gold;
        AddQuestCount(LobbyEnum.QuestType.GainGold, _gold);
    }

    public void AddAdVideoWatch()
    {
        AddQuestCount(LobbyEnum.QuestType.AdVideo, 1);
    }
}
