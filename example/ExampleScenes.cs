using UnityEngine;

/// <summary>
/// The scene builders: each makes its scene's root objects with the components the scene holds,
/// plus the children that lookups through GetComponent(s)InChildren, child counts and inspector
/// fields need. Every other child the scripts look for by path is a placeholder.
/// </summary>
public static partial class ExampleGame
{
    /// <summary>
    /// Arrows per chapter of the stage tutorial (Chap0 ForwardMove .. Chap10 FirstCrazy), one per
    /// tooltip text of the chapter.
    /// </summary>
    static readonly int[] STAGE_TUTORIAL_STEPS = { 8, 5, 7, 5, 5, 4, 6, 5, 5, 5, 5 };

    /// <summary>
    /// Arrows per chapter of the lobby tutorial (Chap0 Introduce, Chap1 OpenExtendMode).
    /// </summary>
    static readonly int[] LOBBY_TUTORIAL_STEPS = { 4, 3 };

    static void BuildCommon()
    {
        GameObject ui = Root<CommonUIRoot>("Common UI Root").gameObject;
        Node<UITitle>(ui, "Title");
        Node<UIMessageBox>(ui, "MessageBox");
        Node<UILog>(ui, "Log");
        Node<UIReward>(ui, "Reward");

        Root<Manager>("Manager");
        Root<SoundManager>("SoundManager");
        GameObject ads = Root<AdMob>("AdManager").gameObject;
        ads.AddComponent<UnityAds>();
        ads.AddComponent<AdManager>();
        Root<InAppPurchaser>("InAppPurchaser");
        Root<GoogleService>("GoogleService");
    }

    static void BuildLobby()
    {
        GameObject ui = Root<LobbyUIRoot>("Lobby UI Root").gameObject;
        Panel<UILobbyTopMenu>(ui, "TopMenu");
        GameObject mainMenu = Panel<UIMainMenu>(ui, "MainMenu").gameObject;
        // The Google button: signs in, or opens the leaderboards once signed in.
        Node<LoginLeaderBoard>(mainMenu, "LeaderBoardButton");
        GameObject stageSelect = Panel<UIStageSelect>(ui, "StageSelect").gameObject;
        // The stage pages side by side, one window apart, as the scroll view shows them.
        for (int i = 0; i < CommonDef.MAX_PAGE_COUNT; i++)
        {
            Node(stageSelect, "Scroll View/Grid/Page" + i).transform.localPosition = new Vector3(1000 * i, 0, 0);
        }
        // The mode toggles carry their mode (LocalInfo.recentMode) as their inspector sets it.
        string[] modes = { "NormalToggle", "AccidentFreeToggle", "CrazyToggle" };
        for (int i = 0; i < modes.Length; i++)
        {
            Node<UIData>(stageSelect, "ModeGrid/" + modes[i]).kNumber = i;
        }
        GameObject courseSelect = Panel<UICourseSelect>(ui, "CourseSelect").gameObject;
        // The mode names are fixed texts, relabelled through UILanguage.
        Marked(courseSelect, "Normal/Label", 90200004);
        Marked(courseSelect, "AccidentFree/Label", 90200005);
        Marked(courseSelect, "Crazy/Label", 90200006);
        Panel<UICashShop>(ui, "CashShop");
        Panel<UISetting>(ui, "Setting");
        Panel<UICouponBox>(ui, "CouponBox");

        // The bus list's template item: its data and its sprite (found through GetComponentInChildren).
        GameObject busShop = Panel<UIBusShop>(ui, "BusShop").gameObject;
        Node<UIData>(busShop, "Scroll View/Grid/Item").gameObject.AddComponent<UISprite>();

        // The quest row template is cloned before its widgets are asked for, so it carries its tween.
        GameObject quest = Panel<UIQuest>(ui, "Quest").gameObject;
        Node<TweenScale>(quest, "Scroll View/Grid/Item");

        GameObject tutorial = Panel<UILobbyTutorial>(ui, "Tutorial").gameObject;
        for (int i = 0; i < LOBBY_TUTORIAL_STEPS.Length; i++)
        {
            Arrows(tutorial, "Chap" + i, LOBBY_TUTORIAL_STEPS[i]);
        }

        Root<BusPreview>("BusPreview");
        Root<Camera>("ModelCamera").gameObject.AddComponent<ModelCamera>();
        Root<PoolManager>("PoolManager");
    }

    static void BuildStage()
    {
        GameObject ui = Root<StageUIRoot>("Stage UI Root").gameObject;

        GameObject pad = Node<UIPad>(ui, "Pad").gameObject;
        UIDriveHandle handle = Node<UIDriveHandle>(pad, "DirectionCtrl/DriveHandle");
        handle.kRoundRange = Node(handle.gameObject, "RoundRange").transform;

        UIDriveInfo driveInfo = Panel<UIDriveInfo>(ui, "DriveInfo");
        driveInfo.kChargeObject = Node(driveInfo.gameObject, "GetMoney/Charge");
        driveInfo.kBusStop = Node<UIIconUnit>(driveInfo.gameObject, "IconText/BusStop");
        driveInfo.kRespawn = Node<UIIconUnit>(driveInfo.gameObject, "IconText/Respawn");
        driveInfo.kCaution = Node<UIIconUnit>(driveInfo.gameObject, "IconText/Caution");
        // The stars over the bus start hidden: a star mission shows them and they fill.
        Node(driveInfo.gameObject, "Stars").SetActive(false);

        GameObject playState = Panel<UIPlayState>(ui, "PlayState").gameObject;
        Panel<UIResult>(ui, "Result");
        Panel<UIPause>(ui, "Pause");

        UIEmotion emotion = Node<UIEmotion>(ui, "Emotion");
        emotion.kEmotionObject = Node<UIEmotionUnit>(emotion.gameObject, "Unit");

        // The tutorial reveals the pad's and the play state's parts by reference.
        UIStageTutorial tutorial = Panel<UIStageTutorial>(ui, "Tutorial");
        tutorial.kInstrumentPanel = Node(pad, "VelocityCtrl/InstrumentPanel");
        tutorial.kEngineButton = Node(pad, "EngineButton");
        tutorial.kDirectionCtrl = Node(pad, "DirectionCtrl");
        tutorial.kVelocityCtrl = Node(pad, "VelocityCtrl");
        tutorial.kPassenger = Node(playState, "Passenger");
        tutorial.kStars = Node(playState, "Stars");
        tutorial.kTimer = Node(playState, "Timer");
        tutorial.kResetButton = Node(playState, "RestartButton");
        tutorial.kPauseButton = Node(playState, "PauseButton");
        tutorial.kGold = Node(playState, "Gold");
        tutorial.kGem = Node(playState, "Gem");
        for (int i = 0; i < STAGE_TUTORIAL_STEPS.Length; i++)
        {
            Arrows(tutorial.gameObject, "Chap" + i, STAGE_TUTORIAL_STEPS[i]);
        }

        Root<PlayManager>("PlayManager");
        Root<Camera>("StageCamera").gameObject.AddComponent<StageCamera>();
        Root<PoolManager>("PoolManager");
    }

    /// <summary>
    /// A fixed label at a path under _parent, marked with the text id it shows.
    /// </summary>
    static void Marked(GameObject _parent, string _path, int _textId)
    {
        UILanguage marked = Node<UILanguage>(_parent, _path);
        marked.kLangeageUID = _textId;
        marked.gameObject.AddComponent<UILabel>();
    }
}
