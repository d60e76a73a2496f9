using System;
using System.Linq;
using SA.Android;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The Common scene's services: ads (AdManager with UnityAds and AdMob), Google sign-in and the
/// leaderboards, and sound (SoundManager), driven from the buttons that use them.
/// </summary>
public class ServiceTests : GameTest
{
    static LobbyUIRoot Lobby => LobbyUIRoot.Instance;
    static bool LobbyInput => Lobby.kCamera.GetComponent<UICamera>().enabled;
    static bool AdBox => CommonUIRoot.Instance.kADBox.activeSelf;

    /// <summary> Engine, horn, ambient, lobby music, stage music, effects: the sources in Awake's order. </summary>
    static AudioSource Source(int _index) => SoundManager.Instance.GetComponentsInChildren<AudioSource>()[_index];
    static AudioSource Engine => Source(0);
    static AudioSource Horn => Source(1);
    static AudioSource LobbyMusic => Source(3);
    static AudioSource StageMusic => Source(4);
    static AudioSource Effect => Source(5);

    static int AdWatches() => Recorder.instance.GetQuestInfo()
        .Single(q => CDT_QuestData_Manager.Instance.GetInfo(q.uid).Type == (int)LobbyEnum.QuestType.AdVideo).curCount;

    /// <summary> The lobby's video button, its confirm box, OK. </summary>
    static void WatchVideo()
    {
        Lobby.kMainMenu.OnVideoButtonClick();
        CommonUIRoot.Instance.kMessage.OnOkClick();
    }

    [Fact]
    public void RewardedVideoHoldsTheInputRewardsCountsTheWatchAndGivesTheInputBack()
    {
        Run(1f);
        AdsStandIn.FailNextShow();
        WatchVideo();
        Assert.True(AdBox);
        Assert.False(LobbyInput);
        Run(0.2f);
        // A video that could not play: nothing for it, and the input is back.
        Assert.False(AdBox);
        Assert.True(LobbyInput);
        Assert.Equal(0, LocalInfo.myGem);
        Assert.Equal(0, AdWatches());
        // The ad stopped the music; the lobby's comes back.
        Run(1f);
        Assert.True(LobbyMusic.isPlaying);
        // A video skipped before its end earns nothing either.
        AdsStandIn.SkipNextShow();
        WatchVideo();
        Run(0.2f);
        Assert.True(LobbyInput);
        Assert.Equal(0, LocalInfo.myGem);
        Assert.Equal(0, AdWatches());

        WatchVideo();
        Assert.False(LobbyInput);
        Assert.Equal(1, AdWatches());
        // The reward is handed out on the ad manager's next update; the input only 0.1 s after it.
        EngineHost.Frame();
        Assert.Equal(20, LocalInfo.myGem);
        Assert.False(LobbyInput);
        Run(0.2f);
        Assert.True(LobbyInput);
        Assert.False(AdBox);
        Assert.True(AdManager.Instance.IsRewardVideoAdReady());
    }

    /// <summary> The result screen's next-course button on course selectCourse; true if it showed an interstitial. </summary>
    bool NextCourseShowsAnAd()
    {
        Manager.Instance.ToStage();
        Run(3f);
        Assert.True(AdManager.Instance.IsInterstitialAdReady());
        StageUIRoot.Instance.kResult.OnNextCourse1Click();
        bool shown = !AdManager.Instance.IsInterstitialAdReady();
        Run(3f);
        return shown;
    }

    [Fact]
    public void InterstitialShowsOnlyAfterItsCooldownAndTheNextOneLoadsWhenItCloses()
    {
        LocalInfo.selectCourse = 20000010;
        Assert.False(NextCourseShowsAnAd());
        Run(300f);
        Assert.True(NextCourseShowsAnAd());
        Assert.False(NextCourseShowsAnAd());
        Run(300f);
        Assert.True(NextCourseShowsAnAd());
        // A caller's follow-up runs once the interstitial has closed.
        Run(300f);
        bool followedUp = false;
        AdManager.Instance.ShowInterstitialAd(() => followedUp = true);
        Run(0.1f);
        Assert.True(followedUp);
    }

    [Fact]
    public void GoogleButtonSignsInWithAWelcomeThenOpensTheLeaderboards()
    {
        LoginLeaderBoard google = Lobby.GetComponentInChildren<LoginLeaderBoard>(true);
        google.googleButton();
        Assert.Equal(new[] { "SignIn", "Welcome" }, AndroidStandIn.Shown);
        google.googleButton();
        google.googleButton();
        Assert.Equal(new[] { "SignIn", "Welcome", "Leaderboards", "Leaderboards" }, AndroidStandIn.Shown);
    }

    static readonly string[] LOBBY_TRACKS = { "L_New Beginnings", "L_We Can", "L_Work Of Art" };

    /// <summary> Frames until _music changes track (placeholder tracks last 1 s); the new track. </summary>
    static string NextTrack(AudioSource _music)
    {
        string track = _music.clip.name;
        for (int i = 0; i < 60 && _music.clip.name == track; i++)
        {
            EngineHost.Frame();
        }
        return _music.clip.name;
    }

    /// <summary> A tap on the open settings' BGM or Effect switch. </summary>
    static void Switch(string _sound) => Tap("Lobby UI Root/Setting/Etc/" + _sound + "Button", "On" + _sound + "Click");

    void Stage()
    {
        LocalInfo.selectCourse = 20000010;
        Manager.Instance.ToStage();
        Run(3f);
    }

    [Fact]
    public void MusicRotatesEffectsEngineAndHornPlayAndTheSettingsSilenceAndResumeThem()
    {
        SoundManager sound = SoundManager.Instance;
        Run(1f);
        Assert.True(LobbyMusic.isPlaying);
        sound.BGMVolume(0.5f);
        Assert.Equal(0.5f, StageMusic.volume);
        int at = Array.IndexOf(LOBBY_TRACKS, NextTrack(LobbyMusic));
        Assert.Equal(LOBBY_TRACKS[(at + 1) % 3], NextTrack(LobbyMusic));

        Lobby.kTopMenu.OnSettingButtonClick();
        Switch("BGM");
        Run(1.5f);
        Assert.False(LobbyMusic.isPlaying);
        Switch("BGM");
        Run(0.1f);
        Assert.True(LobbyMusic.isPlaying);
        // Off and on again while the music fades out: it plays on.
        Switch("BGM");
        Run(0.2f);
        Switch("BGM");
        Run(1f);
        Assert.True(LobbyMusic.isPlaying);

        Switch("Effect");
        Stage();
        Assert.Same(sound, SoundManager.Instance);
        Assert.True(StageMusic.isPlaying);
        Assert.StartsWith("S_", StageMusic.clip.name);
        Assert.False(LobbyMusic.isPlaying);
        StageUIRoot.Instance.kUIPad.EngineOn();
        StageUIRoot.Instance.kUIPad.OnHornButtonPress();
        Run(0.1f);
        Assert.False(Effect.isPlaying || Engine.isPlaying || Horn.isPlaying);

        StageUIRoot.Instance.kPuase.OnLobbyButtonClick();
        Run(3f);
        Lobby.kTopMenu.OnSettingButtonClick();
        Switch("Effect");
        Stage();
        StageUIRoot.Instance.kUIPad.EngineOn();
        Run(0.1f);
        Assert.True(Effect.isPlaying);
        Assert.Equal("Engine Loop", Engine.clip.name);
        Run(1f);
        // The start sound is over; the engine runs on.
        Assert.False(Effect.isPlaying);
        Assert.True(Engine.isPlaying);
        StageUIRoot.Instance.kUIPad.OnHornButtonPress();
        Run(2f);
        Assert.True(Horn.isPlaying);
        StageUIRoot.Instance.kUIPad.OnHornButtonRelease();
        Assert.False(Horn.isPlaying);
    }
}
