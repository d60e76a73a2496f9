using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 4: saved progress, course and licence opening, gold and quests, coupons, number formats.
/// </summary>
public class StateTests : GameTest
{
    const int QUEST_ROW_TUTORIAL = 0;
    const int QUEST_ROW_GAIN_GOLD = 6;

    [Fact]
    public void ANewPlayersProgressIsSavedAndReadBackByANewStart()
    {
        Assert.Equal(1, LocalInfo.myLicenseLev);
        Assert.True(Recorder.instance.IsContainBus(10000001));
        Assert.True(Recorder.instance.IsOpenCourse(20000001));
        Assert.False(Recorder.instance.IsOpenCourse(20000002));

        Clear(20000001, 2);
        Recorder.instance.AddMyGold(1500);
        Restart();

        Assert.True(Recorder.instance.IsClearCourse(20000001));
        Assert.Equal(2, Recorder.instance.GetCourseStar(20000001));
        Assert.True(Recorder.instance.IsOpenCourse(20000002));
        Assert.Equal("1,500", TopBar("Gold/Label"));
        LobbyUIRoot.Instance.kMainMenu.OnQuestClick();
        Assert.Equal("1,500 / 10,000", QuestRowLabel(QUEST_ROW_GAIN_GOLD, "Progress/Label"));
    }

    [Fact]
    public void ACourseOpensAfterTheOneBeforeItAndKeepsItsBestStars()
    {
        Assert.Equal(20000002, Clear(20000001, 2));
        Assert.True(Recorder.instance.IsOpenCourse(20000002));
        Assert.False(Recorder.instance.IsOpenCourse(20000003));

        Assert.Equal(0, Clear(20000001, 1));
        Assert.Equal(2, Recorder.instance.GetCourseStar(20000001));
        Clear(20000001, 5);
        Assert.Equal(3, Recorder.instance.GetCourseStar(20000001));
    }

    [Fact]
    public void ClearingAStagesMainMissionOpensTheNextStageTheModesAndALicence()
    {
        int newLicense;
        bool extendModeOpen;
        Clear(20000001, 3);
        Clear(20000002, 3);
        Assert.False(Recorder.instance.IsExtendModeOpen());
        Assert.False(Recorder.instance.IsOpenCourse(20000010));

        Recorder.instance.CourseClear(20000003, 3, out int newCourse, out newLicense, out extendModeOpen);
        Assert.Equal(20000010, newCourse);
        Assert.Equal(0, newLicense);
        Assert.True(extendModeOpen);
        Assert.True(Recorder.instance.IsOpenCourse(20000004));
        Assert.True(Recorder.instance.IsOpenCourse(20000007));
        Assert.True(Recorder.instance.IsNewExtendModeOpen());
        Assert.False(Recorder.instance.IsNewExtendModeOpen());

        Clear(20000010, 1);
        Clear(20000011, 1);
        Assert.False(Recorder.instance.IsOpenCourse(20000019));
        Recorder.instance.CourseClear(20000012, 1, out newCourse, out newLicense, out extendModeOpen);
        Assert.Equal(2, newLicense);
        Assert.False(extendModeOpen);
        Assert.Equal(2, LocalInfo.myLicenseLev);
        Assert.True(Recorder.instance.IsOpenCourse(20000019));
        Assert.False(Recorder.instance.IsOpenCourse(20000028));
    }

    [Fact]
    public void GoldAddedThroughRecorderFillsTheWalletAndTheGoldQuest()
    {
        Recorder.instance.AddMyGold(9999);
        Assert.Equal(9999, LocalInfo.myGold);
        LobbyUIRoot.Instance.kMainMenu.OnQuestClick();
        Assert.Equal("9,999 / 10,000", QuestRowLabel(QUEST_ROW_GAIN_GOLD, "Progress/Label"));
        Assert.False(QuestButton(QUEST_ROW_GAIN_GOLD).isEnabled);

        Recorder.instance.AddMyGold(1);
        LobbyUIRoot.Instance.kMainMenu.OnQuestClick();
        Assert.Equal("10,000 / 10,000", QuestRowLabel(QUEST_ROW_GAIN_GOLD, "Progress/Label"));
        Assert.True(QuestButton(QUEST_ROW_GAIN_GOLD).isEnabled);
    }

    [Fact]
    public void AQuestIsClaimableAtItsCountAndTheNextInItsChainFollows()
    {
        Recorder.instance.AddQuestCount(LobbyEnum.QuestType.Tutorial, 1);
        LobbyUIRoot.Instance.kMainMenu.OnQuestClick();
        Assert.True(QuestButton(QUEST_ROW_TUTORIAL).isEnabled);

        LobbyUIRoot.Instance.kQuest.OnCompleteClick(QuestButton(QUEST_ROW_TUTORIAL).GetComponent<UIData>());
        Run(1);

        Assert.Equal(1000, LocalInfo.myGold);
        Assert.Equal("1,000", TopBar("Gold/Label"));
        Assert.Equal("Clear 5 tutorials", QuestRowLabel(QUEST_ROW_TUTORIAL, "Label"));
        Assert.Equal("1 / 5", QuestRowLabel(QUEST_ROW_TUTORIAL, "Progress/Label"));
        Assert.False(QuestButton(QUEST_ROW_TUTORIAL).isEnabled);
        Assert.Equal("1,000 / 10,000", QuestRowLabel(QUEST_ROW_GAIN_GOLD, "Progress/Label"));
    }

    [Fact]
    public void ACouponIsGrantedOnceAndRefusedTheSecondTime()
    {
        Assert.Equal("Invalid coupon.", EnterCoupon("unlicensed"));
        Assert.Equal(0, LocalInfo.myGem);

        Assert.Equal("", EnterCoupon("UNLICENSED"));
        Assert.Equal(500, LocalInfo.myGem);
        Assert.Equal("500", TopBar("Gem/Label"));
        Assert.False(LobbyUIRoot.Instance.kCoupon.gameObject.activeSelf);
        Restart();

        Assert.Equal("Coupon already used.", EnterCoupon("UNLICENSED"));
        Assert.Equal(500, LocalInfo.myGem);
    }

    [Fact]
    public void NumbersAreFormattedTheSameInEveryCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal("1,234,567", StringHelper.ThousandCommaText(1234567));
            Assert.Equal("05", StringHelper.FloatTo2FrontString(5.7f));
            Assert.Equal("14:59", StringHelper.FloatToTime1(899.0f));
            Assert.Equal("15:00", StringHelper.FloatToTime1(899.2f));
            Assert.Equal("00:00", StringHelper.FloatToTime1(-0.5f));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary> Records a clear as the result screen does; returns the course it opened (0: none). </summary>
    static int Clear(int _course, int _star)
    {
        Recorder.instance.CourseClear(_course, _star, out int newCourse, out int newLicense, out bool extendModeOpen);
        return newCourse;
    }

    static string TopBar(string _path)
    {
        return LobbyUIRoot.Instance.kTopMenu.transform.Find(_path).GetComponent<UILabel>().text;
    }

    static Transform QuestRow(int _row)
    {
        return LobbyUIRoot.Instance.kQuest.transform.Find("Scroll View/Grid").GetChild(_row);
    }

    static string QuestRowLabel(int _row, string _path)
    {
        return QuestRow(_row).Find(_path).GetComponent<UILabel>().text;
    }

    static UIButton QuestButton(int _row)
    {
        return QuestRow(_row).Find("Button").GetComponent<UIButton>();
    }

    /// <summary>
    /// Opens the coupon box from the settings, types _code and confirms; returns the message box's
    /// text and closes it, or "" when no message box came up.
    /// </summary>
    string EnterCoupon(string _code)
    {
        LobbyUIRoot.Instance.kTopMenu.OnSettingButtonClick();
        LobbyUIRoot.Instance.GetComponentInChildren<UISetting>().OnCouponClick();
        Run(0.1f);
        UICouponBox box = LobbyUIRoot.Instance.kCoupon;
        box.transform.Find("Pivot/Input").GetComponent<UIInput>().value = _code;
        box.OnConfirmButtonClick();
        Run(0.1f);

        UIMessageBox message = CommonUIRoot.Instance.kMessage;
        if (!message.gameObject.activeSelf)
        {
            return "";
        }
        message.OnCancelClick();
        return UIMessageBox.kContentsLabel.text;
    }
}
