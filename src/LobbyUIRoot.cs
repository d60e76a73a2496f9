using UnityEngine;

/// <summary>
/// Root of the lobby UI. Exposes the panels other scripts use; keeps the top bar and the main menu
/// up and shows one menu panel at a time, refreshed as it opens.
/// </summary>
public class LobbyUIRoot : SequenceController
{
    public static LobbyUIRoot Instance;

    /// <summary>
    /// Set by the result screen before it returns here; the next OnPrepare opens the course select
    /// of LocalInfo.selectCourse's stage, or the bus shop, once, and clears them.
    /// </summary>
    public static bool ReserveCourse;
    public static bool ReserveBusShop;

    [HideInInspector]
    public Camera kCamera;
    [HideInInspector]
    public UILobbyTopMenu kTopMenu;
    [HideInInspector]
    public UIMainMenu kMainMenu;
    [HideInInspector]
    public UICourseSelect kCourseSelect;
    [HideInInspector]
    public UICashShop kCashShop;
    [HideInInspector]
    public UIQuest kQuest;
    [HideInInspector]
    public UICouponBox kCoupon;

    UIStageSelect mStageSelect;
    UIBusShop mBusShop;
    UISetting mSetting;
    UILobbyTutorial mTutorial;

    UIBase[] mAllUIBaseArr;
    LobbyEnum.Menu mCurMenu = LobbyEnum.Menu.None;

    void Awake()
    {
        Instance = this;
        kInstanceDone = true;

        kCamera = transform.Find("Camera").GetComponent<Camera>();
        kTopMenu = GetComponentInChildren<UILobbyTopMenu>(true);
        kMainMenu = GetComponentInChildren<UIMainMenu>(true);
        kCourseSelect = GetComponentInChildren<UICourseSelect>(true);
        kCashShop = GetComponentInChildren<UICashShop>(true);
        kQuest = GetComponentInChildren<UIQuest>(true);
        kCoupon = GetComponentInChildren<UICouponBox>(true);
        mStageSelect = GetComponentInChildren<UIStageSelect>(true);
        mBusShop = GetComponentInChildren<UIBusShop>(true);
        mSetting = GetComponentInChildren<UISetting>(true);
        mTutorial = GetComponentInChildren<UILobbyTutorial>(true);

        // As in StageUIRoot: every panel is switched on once, so each wakes, then all are hidden.
        mAllUIBaseArr = GetComponentsInChildren<UIBase>(true);
        for (int i = 0; i < mAllUIBaseArr.Length; ++i)
        {
            mAllUIBaseArr[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < mAllUIBaseArr.Length; ++i)
        {
            mAllUIBaseArr[i].gameObject.SetActive(false);
        }
    }

    public override void OnPrepare()
    {
        kTopMenu.gameObject.SetActive(true);
        kMainMenu.gameObject.SetActive(true);
        kTopMenu.Refresh();

        bool reserveCourse = ReserveCourse;
        bool reserveBusShop = ReserveBusShop;
        ReserveCourse = false;
        ReserveBusShop = false;

        if (reserveCourse)
        {
            // The stage of the course the result screen moved on to, opened as a stage button does.
            int stage = CDT_StageData_Manager.Instance.GetInfo(LocalInfo.selectCourse).StageIndex;
            kMainMenu.SetStageIndex(stage);
            kCourseSelect.SetStageIndex(stage);
            SetMenu(LobbyEnum.Menu.CourseSelect);
        }
        else if (reserveBusShop)
        {
            SetMenu(LobbyEnum.Menu.BusShop);
        }
        else
        {
            SetMenu(LobbyEnum.Menu.StageSelect);
        }

        // Shows itself only when a chapter is due (first course not cleared, or new modes open).
        mTutorial.Refresh();
    }

    /// <summary>
    /// Shows _menu's panel (and its main-menu buttons), hides the other panels and the coupon box,
    /// then refreshes the shown panel. The panel is switched on first, since some refreshes start
    /// coroutines.
    /// </summary>
    public void SetMenu(LobbyEnum.Menu _menu)
    {
        mCurMenu = _menu;
        kMainMenu.SetButtonType(_menu);

        kCoupon.gameObject.SetActive(false);
        mStageSelect.gameObject.SetActive(_menu == LobbyEnum.Menu.StageSelect);
        kCourseSelect.gameObject.SetActive(_menu == LobbyEnum.Menu.CourseSelect);
        mBusShop.gameObject.SetActive(_menu == LobbyEnum.Menu.BusShop);
        kCashShop.gameObject.SetActive(_menu == LobbyEnum.Menu.CashShop);
        kQuest.gameObject.SetActive(_menu == LobbyEnum.Menu.Quest);
        mSetting.gameObject.SetActive(_menu == LobbyEnum.Menu.Setting);

        switch (_menu)
        {
            case LobbyEnum.Menu.StageSelect:
                mStageSelect.SetData();
                mStageSelect.Refresh();
                break;
            case LobbyEnum.Menu.CourseSelect:
                kCourseSelect.PageUpdate();
                break;
            case LobbyEnum.Menu.BusShop:
                mBusShop.SetData();
                mBusShop.Refresh();
                break;
            case LobbyEnum.Menu.CashShop:
                kCashShop.Refresh();
                break;
            case LobbyEnum.Menu.Quest:
                kQuest.SetData();
                break;
            case LobbyEnum.Menu.Setting:
                mSetting.Refresh();
                break;
        }
    }

    public LobbyEnum.Menu GetMenu()
    {
        return mCurMenu;
    }

    /// <summary>
    /// Escape: from a sub-menu back to the stage select; on the stage select, ask to quit.
    /// </summary>
    public void Backspace()
    {
        if (mCurMenu != LobbyEnum.Menu.StageSelect)
        {
            SetMenu(LobbyEnum.Menu.StageSelect);
            return;
        }
        UIMessageBox.Set(UIMessageBox.Type.Quit, Application.Quit, null);
    }
}
