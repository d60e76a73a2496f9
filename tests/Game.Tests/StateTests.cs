/*
 * Checks what Recorder keeps for a player: a new player's defaults, what a course clear records
 * and opens, and gold reaching the wallet and the gold quest. Each test changes state through
 * Recorder calls and reads it back through Recorder queries, LocalInfo or the lobby's labels,
 * found by path. Restart makes a new start, so what is read after it comes from the save. The
 * quest helpers pick rows of the quest window's grid by child index, and the window is opened with
 * OnQuestClick before a row is read.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Saved progress, course opening, gold and the gold quest.
/// </summary>
public class StateTests : GameTest
{
    /// <summary>
    /// Child index of the gain-gold quest in the quest window's grid; if the grid's rows are
    /// reordered, these tests read another quest.
    /// </summary>
    const int QUEST_ROW_GAIN_GOLD = 6;

    [Fact]
    public void ANewPlayersProgressIsSavedAndReadBackByANewStart()
    {
        Assert.Equal(1, LocalInfo.myLicenseLev);
        Assert.True(Recorder.instance.IsContainBus(10000001));
        Assert.True(Recorder.instance.IsOpenCourse(20000001));
        Assert.False(Recorder.instance.IsOpenCourse(20000002));

        // A 2-star clear plus 1500 gold, then a new start: every check after Restart reads the
        // state that was kept.
        Clear(20000001, 2);
        Recorder.instance.AddMyGold(1500);
        Restart();

        Assert.True(Recorder.instance.IsClearCourse(20000001));
        Assert.Equal(2, Recorder.instance.GetCourseStar(20000001));
        Assert.True(Recorder.instance.IsOpenCourse(20000002));
        Assert.Equal("1,500", TopBar("Gold/Label"));
        LobbyUIRoot.Instance.kMainMenu.OnQuestClick();
        // Progress reads current / target with thousands separators, so 1500 gold shows as "1,500
        // / 10,000".
        Assert.Equal("1,500 / 10,000", QuestRowLabel(QUEST_ROW_GAIN_GOLD, "Progress/Label"));
    }

    [Fact]
    public void ACourseOpensAfterTheOneBeforeItAndKeepsItsBestStars()
    {
        Assert.Equal(20000002, Clear(20000001, 2));
        Assert.True(Recorder.instance.IsOpenCourse(20000002));
        Assert.False(Recorder.instance.IsOpenCourse(20000003));

        // Clearing a cleared course again opens nothing, so Clear returns 0, and the lower 1 star
        // does not replace the kept 2.
        Assert.Equal(0, Clear(20000001, 1));
        Assert.Equal(2, Recorder.instance.GetCourseStar(20000001));
        Clear(20000001, 5);
        // The 5 stars asked for are kept as 3.
        Assert.Equal(3, Recorder.instance.GetCourseStar(20000001));
    }

    [Fact]
    public void GoldAddedThroughRecorderFillsTheWalletAndTheGoldQuest()
    {
        Recorder.instance.AddMyGold(9999);
        Assert.Equal(9999, LocalInfo.myGold);
        LobbyUIRoot.Instance.kMainMenu.OnQuestClick();
        Assert.Equal("9,999 / 10,000", QuestRowLabel(QUEST_ROW_GAIN_GOLD, "Progress/Label"));
        // The claim button stays disabled below the target: 9,999 of 10,000 is one gold short, and
        // the next gold enables it.
        Assert.False(QuestButton(QUEST_ROW_GAIN_GOLD).isEnabled);

        Recorder.instance.AddMyGold(1);
        LobbyUIRoot.Instance.kMainMenu.OnQuestClick();
        Assert.Equal("10,000 / 10,000", QuestRowLabel(QUEST_ROW_GAIN_GOLD, "Progress/Label"));
        Assert.True(QuestButton(QUEST_ROW_GAIN_GOLD).isEnabled);
    }

    /// <summary> Records a clear as the result screen does; returns the course it opened (0: none). </summary>
    static int Clear(int _course, int _star)
    {
        // Only the opened course is returned; newLicense and extendModeOpen are dropped.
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
}
