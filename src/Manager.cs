using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Common-scene singleton, kept for the whole run. It boots the game behind the title, then moves
/// between the Lobby and Stage scenes, which it loads additively beside Common and unloads again.
/// Every move and the quit save the state first.
/// </summary>
public class Manager : MonoBehaviour
{
    public static Manager Instance = null;

    /// <summary>
    /// Lobby or Stage once booted: SoundManager.PlayBGM indexes its sources with it, and only those
    /// two have one.
    /// </summary>
    public static CommonEnum.SceneType kCurScene = CommonEnum.SceneType.Common;
    /// <summary>
    /// Set to Stage by StageUIRoot when a Stage scene was opened without Common; boot then adopts
    /// that stage instead of loading the lobby.
    /// </summary>
    public static CommonEnum.SceneType kNextScene = CommonEnum.SceneType.None;
    public static bool kIsLoadedStage;
    public static bool kIsLoadedLobby;
    public static bool kIsLoadedCommon;

    /// <summary>
    /// RuleInfo.Load appends to a static list, so it runs once per process.
    /// </summary>
    static bool mIsRuleLoaded = false;

    bool mIsMoving = false;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        kIsLoadedCommon = true;
        kCurScene = CommonEnum.SceneType.Common;
        // Only a stage opened directly is up before Common; its root woke already.
        kIsLoadedStage = StageUIRoot.Instance != null;
        kIsLoadedLobby = false;

        if (!mIsRuleLoaded)
        {
            RuleInfo.Load();
            mIsRuleLoaded = true;
        }
    }

    void Start()
    {
        mIsMoving = true;
        StartCoroutine(Boot());
    }

    /// <summary>
    /// Runs once every object of Common is awake: the language check relabels CommonUIRoot's
    /// labels, and it comes before Recorder.Load because the quest rows keep localised titles.
    /// </summary>
    IEnumerator Boot()
    {
        UITitle title = CommonUIRoot.Instance.kTitle;
        title.FirstScreen(true);
        title.SetProgress(0);

        LangHelper.FirstSettingCheck();
        Recorder.instance.Load();
        title.SetProgress(50);
        yield return null;

        if (kNextScene == CommonEnum.SceneType.Stage && kIsLoadedStage)
        {
            kCurScene = CommonEnum.SceneType.Stage;
            Relabel(StageUIRoot.Instance);
        }
        else
        {
            yield return LoadScene(CommonEnum.SceneType.Lobby);
        }
        kNextScene = CommonEnum.SceneType.None;
        mIsMoving = false;

        yield return Reveal(title);
    }

    /// <summary>
    /// Loads the course in LocalInfo.selectCourse, from the lobby or again from the stage (restart).
    /// </summary>
    public void ToStage()
    {
        MoveScene(CommonEnum.SceneType.Stage, true);
    }

    /// <summary>
    /// Back to the lobby; time runs again (the pause screen leaves it stopped).
    /// </summary>
    public void ToLobby()
    {
        MoveScene(CommonEnum.SceneType.Lobby, false);
    }

    /// <summary>
    /// Unloads the current Lobby or Stage scene and loads _scene (Lobby or Stage). _reload: true
    /// loads _scene again even when it is the current one (a restart); false leaves a current
    /// _scene as it is. A request while a scene is loading is ignored; one during the title's
    /// fade-out replaces that fade's pending music start.
    /// </summary>
    public void MoveScene(CommonEnum.SceneType _scene, bool _reload)
    {
        if (_scene != CommonEnum.SceneType.Lobby && _scene != CommonEnum.SceneType.Stage)
        {
            return;
        }
        if (mIsMoving || (!_reload && _scene == kCurScene))
        {
            return;
        }
        StopAllCoroutines();
        StartCoroutine(Move(_scene));
    }

    IEnumerator Move(CommonEnum.SceneType _scene)
    {
        mIsMoving = true;
        Save();
        SoundManager.Instance.Stop();

        UITitle title = CommonUIRoot.Instance.kTitle;
        title.ActProgress(true);
        title.FirstScreen(false);

        if (kIsLoadedLobby)
        {
            kIsLoadedLobby = false;
            SceneManager.UnloadSceneAsync("Lobby");
        }
        if (kIsLoadedStage)
        {
            kIsLoadedStage = false;
            SceneManager.UnloadSceneAsync("Stage");
        }
        title.SetProgress(50);
        // The old scene's objects go at the end of this frame.
        yield return null;

        yield return LoadScene(_scene);
        mIsMoving = false;
        yield return Reveal(title);
    }

    /// <summary>
    /// Loads _scene beside Common, with time running (the pause screen stops it), and waits until
    /// the scene's UI root is awake.
    /// </summary>
    IEnumerator LoadScene(CommonEnum.SceneType _scene)
    {
        kCurScene = _scene;
        Time.timeScale = 1f;
        SceneManager.LoadScene(_scene.ToString(), LoadSceneMode.Additive);

        if (_scene == CommonEnum.SceneType.Lobby)
        {
            while (LobbyUIRoot.Instance == null)
            {
                yield return null;
            }
            kIsLoadedLobby = true;
            Relabel(LobbyUIRoot.Instance);
        }
        else
        {
            while (StageUIRoot.Instance == null)
            {
                yield return null;
            }
            kIsLoadedStage = true;
            Relabel(StageUIRoot.Instance);
        }
    }

    /// <summary>
    /// A language change relabels only the scenes loaded at that time, so each scene's UILanguage
    /// labels take the saved language when it comes up.
    /// </summary>
    static void Relabel(Component _root)
    {
        LangHelper.Translation(LocalInfo.language, _root.GetComponentsInChildren<UILanguage>(true));
    }

    /// <summary>
    /// Fades the title out (1 s) and then starts the scene's music; by then the previous track's
    /// 0.5 s fade-out is over, so a restarted stage does not find its own track still playing.
    /// </summary>
    IEnumerator Reveal(UITitle _title)
    {
        _title.SetProgress(100);
        _title.ActProgress(false);
        yield return new WaitForSecondsRealtime(1f);

        SoundManager.Instance.PlayUpdate();
    }

    /// <summary>
    /// LocalInfo writes through to PlayerPrefs; the ad cooldowns live in AdManager until copied.
    /// </summary>
    void Save()
    {
        LocalInfo.rewardTimer = AdManager.Instance.kVideoRewardTimer;
        LocalInfo.freeTimer = AdManager.Instance.kFreeRewardTimer;
        PlayerPrefs.Save();
    }

    void OnApplicationQuit()
    {
        Save();
    }
}
