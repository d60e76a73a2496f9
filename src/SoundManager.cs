/*
 * Keeps one set of audio sources alive across scene loads and plays background music, engine,
 * horn, ambient and one-shot effect sounds according to LocalInfo.bgmSound and
 * LocalInfo.effectSound. Awake creates a child AudioSource for each channel. PlayBGM picks the
 * next lobby or stage playlist title for a scene and fades it in, and StopBGM fades it out.
 * OnUpdate restarts music whenever the current non-looping track ends, so the playlist advances by
 * one title each time. Clips are loaded from Resources by name and cached in kUsedAudioClips,
 * which the BGM and effect lookups share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : SequenceController
{
    //참조로 날리면 유지되어야되서 static 선언으로..
    public static SoundManager Instance = null; //<참조용 인스턴스 선언

    /// <summary>
    /// Filled by GetBGMClip and GetEffectClip and keyed by the bare name without its folder, so a
    /// BGM and an effect with the same name share one entry, and whichever loads first is returned
    /// for both.
    /// </summary>
    Dictionary<string, AudioClip> kUsedAudioClips = new Dictionary<string, AudioClip>();
    Dictionary<string, AudioClip> kVoiceClips = new Dictionary<string, AudioClip>();
    Dictionary<string, AudioClip> kBGMClips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Indexed by SceneType cast to int, with one slot per scene value below Max; mBgmState names
    /// the slot in use.
    /// </summary>
    AudioSource[] mBGMSource = new AudioSource[(int)CommonEnum.SceneType.Max];
    /// <summary>
    /// PlayBGM and StopBGM cancel these before starting new fades, and each coroutine clears its
    /// own handle when it finishes.
    /// </summary>
    Coroutine mBGMPlayFadeInCor, mBGMStopFadeOutCor;
    /// <summary>
    /// Kept so PlayBGM can stop this source at once when it cancels an unfinished fade-out.
    /// </summary>
    AudioSource mBGMFadeOutSource;
    AudioSource mEffectSource, mAmbientSource, mEngineSource, mHornSource;
    /// <summary>
    /// None means no music is wanted, which also keeps OnUpdate from restarting tracks.
    /// </summary>
    CommonEnum.SceneType mBgmState = CommonEnum.SceneType.None;

    [HideInInspector]
    public bool kIsSystemOn = true;

    /// <summary>
    /// Cycled in order by PlayBGM; each name is a clip under Resources/Sound/BGM.
    /// </summary>
    string[] LobbyBGM = new string[] { "L_New Beginnings", "L_We Can", "L_Work Of Art" };
    string[] StageBGM = new string[] { "S_Dance Away", "S_Funk It", "S_Night On The Town", "S_That's How We Do" };

	/// <summary>
	/// EngineLevel adds its ratio to mBusPitchLow for pitch and uses mBusPitchHigh to scale volume.
	/// </summary>
	float mBusPitchLow = 0.5f, mBusPitchHigh = 1.3f;
	/// <summary>
	/// Next playlist position for each scene, wrapping to 0 past the end.
	/// </summary>
	int mLobbyBgmIndex = 0, mStageBgmIndex = 0;

    void Awake()
    {
        SoundManager.Instance = this; //<씬에 배치되어있는 애를 인스턴스에 보관.

        kInstanceDone = true;

        // EngineOn starts this loop, and EngineLevel then drives its pitch and volume.
        mEngineSource = AddSource("Engine");
        mEngineSource.loop = true;

        mHornSource = AddSource("Engine");
        mHornSource.loop = true;

        mAmbientSource = AddSource("Ambient");
        mAmbientSource.clip = Resources.Load("Sound/Ambient/CorwsCawing") as AudioClip;
        mAmbientSource.loop = true;

        // BGM sources don't loop, so OnUpdate can notice a track's end and move on to the next
        // title. PlayBGM replaces the clips set here on first play.
        mBGMSource[(int)CommonEnum.SceneType.Lobby] = AddSource("LobbyBGM");
        mBGMSource[(int)CommonEnum.SceneType.Lobby].clip = Resources.Load("Sound/BGM/Lobby") as AudioClip;
        mBGMSource[(int)CommonEnum.SceneType.Lobby].loop = false;

        mBGMSource[(int)CommonEnum.SceneType.Stage] = AddSource("StageBGM");
        mBGMSource[(int)CommonEnum.SceneType.Stage].clip = Resources.Load("Sound/BGM/Stage") as AudioClip;
        mBGMSource[(int)CommonEnum.SceneType.Stage].loop = false;

		mEffectSource = AddSource("Effect");

        // Keeps the manager, its child sources and any playing sound alive across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    public override void OnPrepare() { }

    /// <summary>
    /// Starts music for Manager.kCurScene when music is on and fades it out when off. When effects
    /// are off, it stops the effect, engine and ambient sources.
    /// </summary>
    public void PlayUpdate()
    {
        if (LocalInfo.bgmSound)
        {
            PlayBGM(Manager.kCurScene);
        }
        else
        {
            StopBGM();
        }

        if (LocalInfo.effectSound)
        {

        }
        else
        {
            StopEffect();
            StopAmbient();
        }
    }

    public void Stop()
    {
        StopBGM();
        StopEffect();
        StopAmbient();
    }

    public override void OnStart() { }

    /// <summary>
    /// PlayBGM later overwrites this with its own start volume.
    /// </summary>
    public void BGMVolume(float _volume)
    {
		for (int i = 0; i < mBGMSource.Length; i++) {
			// The Common slot has no source (Awake fills Lobby and Stage only).
			if (mBGMSource[i] != null) {
				mBGMSource[i].volume = _volume;
			}
		}
    }

    public void EffectVolume(float _volume)
    {
        mEffectSource.volume = _volume;
        mEngineSource.volume = _volume;
        mHornSource.volume = _volume;
        mAmbientSource.volume = _volume;
    }

    /// <summary>
    /// The start clip plays once, and the looping engine clip is delayed by the start clip's length
    /// so it begins as the start sound ends.
    /// </summary>
    public void EngineOn(string _start, string _egine)
    {
        if(LocalInfo.effectSound == false) {
            return ;
        }
        AudioClip clip = GetEffectClip(_start);
        mEffectSource.PlayOneShot(clip);
        mEngineSource.clip = GetEffectClip(_egine);
        mEngineSource.PlayDelayed(clip.length);
    }

    public void EngineLevel(float _ratio)
    {
        if(LocalInfo.effectSound == false) {
            return ;
        }
        // A higher ratio raises pitch and lowers volume. Ratio 0 gives pitch 0.5 and volume 1.0;
        // ratio 0.5 gives pitch 1.0 and volume about 0.69 (0.2 + 0.8/1.3 × 0.8).
        mEngineSource.pitch = mBusPitchLow + _ratio;
        mEngineSource.volume = 0.2f + (mBusPitchHigh - _ratio)/ mBusPitchHigh * 0.8f;
    }
    
    public void HornOn()
    {
        if(LocalInfo.effectSound == false) {
            return ;
        }
        // The horn source loops, so the horn sounds until HornOff.
        mHornSource.clip = GetEffectClip("Bus Horn");
        mHornSource.Play();
    }

    public void HornOff()
    {
        mHornSource.Stop();
    }

    public void PlayAmbient()
    {
    }

    public void StopAmbient()
    {
        mAmbientSource.Stop();
    }

    public void PlayBGM(CommonEnum.SceneType _state)
    {
        if(LocalInfo.bgmSound == false) {
            return ;
        }
        AudioSource curBgmSource = mBGMSource[(int)_state];

        // A fade-out still running (music switched off and on again, or stopped for an ad) would stop
        // the music at its end: it is called off and its track stopped, so the music starts afresh.
        if (mBGMStopFadeOutCor != null)
        {
            StopCoroutine(mBGMStopFadeOutCor);
            mBGMStopFadeOutCor = null;
            mBGMFadeOutSource.Stop();
        }

        // Music already playing for this scene is left alone, so repeated calls from PlayUpdate
        // don't restart the track.
        if (curBgmSource.isPlaying == true)
        {
            return;
        }

        // Cancelling an unfinished fade-in keeps two coroutines from setting the volume at once.
        if(mBGMPlayFadeInCor != null) {
        StopCoroutine(mBGMPlayFadeInCor);
        }

        switch (_state)
        {
            case CommonEnum.SceneType.Lobby:
                // This start volume becomes the fade-in target, and VolumeFadeIn ramps from 0 up
                // to it.
                curBgmSource.volume = 0.25f;
                curBgmSource.clip = GetBGMClip(LobbyBGM[mLobbyBgmIndex]);
                // The index advances after each pick, so with three lobby titles the order is 0,
                // 1, 2, 0, and so on.
                mLobbyBgmIndex++;
                if(mLobbyBgmIndex >= LobbyBGM.Length) {
                    mLobbyBgmIndex = 0;
                }
                break;
            case CommonEnum.SceneType.Stage:
                curBgmSource.volume = 0.25f;
                curBgmSource.clip = GetBGMClip(StageBGM[mStageBgmIndex]);
                mStageBgmIndex++;
                if(mStageBgmIndex >= StageBGM.Length) {
                    mStageBgmIndex = 0;
                }
                break;
            case CommonEnum.SceneType.Common:
                curBgmSource.volume = 0.2f;
                break;
        }

        curBgmSource.Play();

        // Recording the scene lets StopBGM find the source and lets OnUpdate queue the next track.
        mBgmState = _state;
        mBGMPlayFadeInCor = StartCoroutine(VolumeFadeIn(curBgmSource));
    }

    public void StopBGM()
    {
        if (mBgmState == CommonEnum.SceneType.None)
        {
            return;
        }

        if (mBGMSource[(int)mBgmState] == null)
        {
            return;
        }
        AudioSource curBgmSource = mBGMSource[(int)mBgmState];

        if (curBgmSource.isPlaying == false)
        {
            return;
        }

        if(this.mBGMStopFadeOutCor != null) {
        StopCoroutine(mBGMStopFadeOutCor);
        }
        // The state is cleared before the fade starts, so OnUpdate won't restart the track while
        // it fades out.
        mBgmState = CommonEnum.SceneType.None;
        mBGMFadeOutSource = curBgmSource;
        mBGMStopFadeOutCor = StartCoroutine(VolumeFadeOut(curBgmSource));
    }

    /// <summary>
    /// Ramps from 0 to the volume the source had on entry over 0.5 s of unscaled time, so the fade
    /// still runs when Time.timeScale is 0.
    /// </summary>
    IEnumerator VolumeFadeIn(AudioSource _fadeIn)
    {
        float curTime = 0.0f;
        float totalTime = 0.5f;
        float inVolume = _fadeIn.volume;

        _fadeIn.Play();
        
        while(curTime < totalTime) {
            curTime += UnityEngine.Time.unscaledDeltaTime;
            // Clamping makes the last step land exactly on the target volume.
            if(curTime > totalTime) {
                curTime = totalTime;
            }
            _fadeIn.volume = Mathf.Lerp(0f, inVolume, curTime / totalTime);
            yield return null;
        }

        mBGMPlayFadeInCor = null;
    }

    /// <summary>
    /// Ramps from the current volume down to 0 over 0.5 s of unscaled time, then stops the source.
    /// </summary>
    IEnumerator VolumeFadeOut(AudioSource _fadeOut)
    {
        float curTime = 0.0f;
        float totalTime = 0.5f;
        float outVolume = _fadeOut.volume;
        while (curTime < totalTime)
        {
            curTime += UnityEngine.Time.unscaledDeltaTime;
            if (curTime > totalTime)
            {
                curTime = totalTime;
            }
            _fadeOut.volume = Mathf.Lerp(outVolume, 0f, curTime / totalTime);
            yield return null;
        }
        _fadeOut.Stop();
        mBGMStopFadeOutCor = null;
    }

    public void Toggle()
    {
    }

    public void Click()
    {
        PlayEffect("Click");
    }

    /// <summary>
    /// Returns the cached clip or loads it from Resources/Sound/BGM. A missing clip returns null
    /// and is not cached, so it is searched for again on the next call.
    /// </summary>
    AudioClip GetBGMClip(string _name)
    {
        if (kUsedAudioClips.ContainsKey(_name) == true)
        {
            return kUsedAudioClips[_name];
        }
        AudioClip clip = Resources.Load("Sound/BGM/" + _name) as AudioClip;
        if (clip == null)
        {
            return null;
        }

        kUsedAudioClips.Add(_name, clip);
        return clip;
    }

    /// <summary>
    /// Works like GetBGMClip but loads from Resources/Sound/Effect.
    /// </summary>
    AudioClip GetEffectClip(string _name)
    {
        if (kUsedAudioClips.ContainsKey(_name) == true)
        {
            return kUsedAudioClips[_name];
        }
        AudioClip clip = Resources.Load("Sound/Effect/" + _name) as AudioClip;
        if (clip == null)
        {
            return null;
        }

        kUsedAudioClips.Add(_name, clip);
        return clip;
    }

    public void PlayEffect(string _name)
    {
        if(LocalInfo.effectSound == false) {
            return;
        }
        AudioClip clip = GetEffectClip(_name);
        // PlayOneShot overlaps with other shots still sounding on the same source.
        mEffectSource.PlayOneShot(clip);
    }

    public void StopEffect()
    {
        mEffectSource.Stop();
        mEngineSource.Stop();
    }

    /// <summary>
    /// Because BGM sources don't loop, a finished track makes PlayBGM pick the next title for the
    /// same scene.
    /// </summary>
    public override void OnUpdate()
    {
        if (mBgmState != CommonEnum.SceneType.None)
        {
            if (mBGMSource[(int)mBgmState].isPlaying == false)
            {
                PlayBGM(mBgmState);
            }
        }
    }

    /// <summary>
    /// Parenting the new object under the manager lets it survive scene loads along with the
    /// manager.
    /// </summary>
    public AudioSource AddSource(string _sourceName)
    {
        GameObject go = new GameObject(_sourceName);
        go.transform.parent = this.transform;
        go.name = _sourceName;

        AudioSource source = go.AddComponent<AudioSource>();
        return source;
    }

    public void Crash()
    {
        // Integer Random.Range excludes its maximum, so this picks Crash0 to Crash2.
        string name = "Crash" + UnityEngine.Random.Range(0, 3);
        PlayEffect(name);
    }

    public void CrashVoice()
    {
        // Picks CrashVoice0 to CrashVoice4.
        string name = "CrashVoice" + UnityEngine.Random.Range(0, 5);
        PlayEffect(name);
    }

    public void LikeVoice()
    {
        // Picks LikeVoice0 to LikeVoice5.
        string name = "LikeVoice" + UnityEngine.Random.Range(0, 6);
        PlayEffect(name);
    }

    /// <summary>
    /// Stops the engine and effect sounds and empties the clip caches, so later lookups reload
    /// their clips from Resources.
    /// </summary>
    public void Clear()
    {
        if(mEngineSource.isPlaying) {
        mEngineSource.Stop();
        }

        if(mEffectSource.isPlaying) {
        mEffectSource.Stop();
        }

        kBGMClips.Clear();
        kVoiceClips.Clear();
        kUsedAudioClips.Clear();
    }
}
