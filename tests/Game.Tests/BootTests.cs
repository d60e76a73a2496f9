/*
 * Drives the whole game from boot through the GameTest harness. Each test moves simulated time
 * forward with Run, gives input through UI handlers or EngineHost.PressKey, and checks scene
 * flags, active objects and label text found by path. Restart checks what survives a second start,
 * such as the gem count and the chosen language. The last test reloads the quest table in a
 * finally block, because its bad load leaves the shared table singleton only partly filled for
 * later tests.
 */
using System;
using System.IO;
using CommonEnum;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot and title, scene changes, localised text, Escape; and the data tables' rules on
/// unknown ids and bad cells.
/// </summary>
public class BootTests : GameTest
{
    [Fact]
    public void BootReachesTheLobbyAndASecondStartFindsTheSavedState()
    {
        // Kept in a local so it can still be checked once hidden. The lobby is already loaded
        // here, under the title, before any Run.
        UITitle title = CommonUIRoot.Instance.kTitle;
        Assert.Equal(SceneType.Lobby, Manager.kCurScene);
        Assert.True(Manager.kIsLoadedLobby);
        Assert.True(LobbyUIRoot.Instance.kMainMenu.gameObject.activeSelf);
        Assert.Equal(LobbyEnum.Menu.StageSelect, LobbyUIRoot.Instance.GetMenu());

        Run(0.2f);
        Assert.True(title.gameObject.activeSelf);
        // After 0.2 s the title is still up and shows the full load. One more second hides it.
        Assert.Equal("100%", Label(title, "LoadingLabel"));
        Run(1);
        Assert.False(title.gameObject.activeSelf);

        // The count reads 7 after the restart, so the added gems were kept across it.
        LocalInfo.myGem += 7;
        Restart();

        Assert.Equal(7, LocalInfo.myGem);
        Assert.Equal(SceneType.Lobby, Manager.kCurScene);
    }

    [Fact]
    public void PlayingACourseLoadsTheStageAndThePauseMenuReturnsToTheLobby()
    {
        // Gives the title time to go before the lobby taps. Stage 0's first course is 20000001, as
        // asserted below.
        Run(1.2f);
        OpenStage(0);
        LobbyUIRoot.Instance.kCourseSelect.OnCourseButtonClick(CourseButton(0));
        LobbyUIRoot.Instance.kMainMenu.OnPlayClick();
        Run(1.5f);

        Assert.Equal(20000001, LocalInfo.selectCourse);
        Assert.Equal(SceneType.Stage, Manager.kCurScene);
        Assert.True(Manager.kIsLoadedStage);
        Assert.False(Manager.kIsLoadedLobby);
        // The stage replaced the lobby, so its UI root is gone, not just hidden.
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(LobbyUIRoot)));

        // In the stage, Escape opens the pause board and stops time. The lobby button must set
        // timeScale back to 1, as checked after the reload.
        Escape();
        Assert.True(StageUIRoot.Instance.kPuase.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        StageUIRoot.Instance.kPuase.OnLobbyButtonClick();
        Run(1.5f);

        Assert.Equal(SceneType.Lobby, Manager.kCurScene);
        Assert.True(Manager.kIsLoadedLobby);
        Assert.False(Manager.kIsLoadedStage);
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(StageUIRoot)));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(LobbyUIRoot.Instance.kMainMenu.gameObject.activeSelf);
        // In the lobby the same key opens the message box instead of a pause.
        Escape();
        Assert.True(CommonUIRoot.Instance.kMessage.gameObject.activeSelf);
    }

    [Fact]
    public void ALanguageChangeRelabelsMarkedLabelsAndTheQuestList()
    {
        // The course select's mode name is a label marked with UILanguage (90200004: "Normal").
        Assert.Equal("Normal", Label(LobbyUIRoot.Instance.kCourseSelect, "Normal/Label"));
        // A direct table lookup, which must switch language along with the marked labels.
        Assert.Equal("Quit the game?", LangHelper.GetText(90500007));

        LobbyUIRoot.Instance.kTopMenu.OnSettingButtonClick();
        LobbyUIRoot.Instance.GetComponentInChildren<UISetting>().OnJapaneseClick();
        // Half a second lets the relabelling reach the labels and the quest list.
        Run(0.5f);
        Assert.Equal(Language.Japanese, LocalInfo.language);
        Assert.Equal("[JP] Normal", Label(LobbyUIRoot.Instance.kCourseSelect, "Normal/Label"));
        Assert.Equal("[JP] Quit the game?", LangHelper.GetText(90500007));
        Assert.Equal("[JP] Clear 1 tutorial", Label(LobbyUIRoot.Instance.kQuest, "Scroll View/Grid/Item/Label"));

        // The language choice outlives a restart.
        Restart();
        Assert.Equal("[JP] Normal", Label(LobbyUIRoot.Instance.kCourseSelect, "Normal/Label"));
    }

    [Fact]
    public void TablesAnswerUnknownIdsWithNothingAndStopAtABadCell()
    {
        // Unknown ids give null from the managers and an empty string from GetText, rather than
        // throwing.
        Assert.Null(CDT_StageData_Manager.Instance.GetInfo(20000091));
        Assert.Null(CDT_LocalizingData_Manager.Instance.GetInfo(1));
        Assert.Equal("", LangHelper.GetText(1));

        // The second row has an empty Count cell. Load throws FormatException there, keeps row 1
        // that was read before it, and never adds row 3.
        const string bad = "<DT_QuestData>"
            + "<Row><ID>1</ID><Name>2</Name><Type>0</Type><Count>1</Count><RewardType>0</RewardType><RewardAmount>5</RewardAmount><ListEnd>1</ListEnd></Row>"
            + "<Row><ID>3</ID><Name>4</Name><Type>1</Type><Count></Count><RewardType>0</RewardType><RewardAmount>5</RewardAmount><ListEnd>1</ListEnd></Row>"
            + "</DT_QuestData>";
        try
        {
            Assert.Throws<FormatException>(() => CDT_QuestData_Manager.Instance.Load(new StringReader(bad)));
            Assert.NotNull(CDT_QuestData_Manager.Instance.GetInfo(1));
            Assert.Null(CDT_QuestData_Manager.Instance.GetInfo(3));
        }
        finally
        {
            // Reloads the real table, so tests that run later see every quest again.
            CDT_QuestData_Manager.Instance.LoadAsset();
        }
    }

    static string Label(Component _root, string _path)
    {
        // Find never returns null in this harness. A mistyped path yields a new empty placeholder,
        // not a missing object.
        return _root.transform.Find(_path).GetComponent<UILabel>().text;
    }

    /// <summary> A tap on a stage button of the stage select, which opens its course select. </summary>
    static void OpenStage(int _stage)
    {
        UIStageSelect stageSelect = LobbyUIRoot.Instance.GetComponentInChildren<UIStageSelect>();
        // Four stages to a page: stage 5 is found at "Page1/Stage5".
        Transform button = stageSelect.transform.Find("Scroll View/Grid/Page" + _stage / 4 + "/Stage" + _stage);
        stageSelect.OnCourseSelectClick(button.GetComponent<UIData>());
    }

    static UIData CourseButton(int _index)
    {
        // Buttons are numbered from 1, so index 0 is "Course1".
        return LobbyUIRoot.Instance.kCourseSelect.transform.Find("CourseGrid/Course" + (_index + 1) + "/Button").GetComponent<UIData>();
    }

    void Escape()
    {
        EngineHost.PressKey(KeyCode.Escape);
        // A short run lets the key press be handled before the caller checks.
        Run(0.1f);
    }
}
