/*
 * Tracks which reward video, interstitial and banner ads are loaded, requests new ones through the
 * AdMob and UnityAds components on the same GameObject, shows them, and runs one stored callback
 * afterwards. The trigger methods only set flags. OnUpdate consumes each flag on its next run: it
 * resumes lobby sound, runs AfterAd, notifies CommonUIRoot for reward and cancel, and requests a
 * replacement ad. OnUpdate also counts three timers down in unscaled seconds, clamped at zero, and
 * the interstitial timer gates ShowInterstitialAd. Awake must run before OnPrepare or any request,
 * because it sets Instance and fetches the components.
 */
using UnityEngine;

public class AdManager : SequenceController
{
    public enum AdType
    {
        AdMob,
        UnityAds,
        /// <summary>
        /// Max is not a network: cast to int it gives the count of real networks, 2, which sizes
        /// mAdVideoReady.
        /// </summary>
        Max
    }
    public static AdManager Instance;

    bool mAdBannerReady;
    bool mAdImageReady;

    /// <summary>
    /// One readiness flag per network, indexed by (int)AdType; all start false.
    /// </summary>
    bool[] mAdVideoReady = new bool[(int)AdType.Max];

    [HideInInspector]
    public AdColony mAdColony;

    [HideInInspector]
    public AdMob mAdMob;

    [HideInInspector]
    public UnityAds mUnityAds;

    public delegate void AfterAdFunc();
    /// <summary>
    /// Holds a single pending callback: a later Show call replaces it, and AfterAd clears it after
    /// running it.
    /// </summary>
    AfterAdFunc mAfterAdFunc;

    /// <summary>
    /// Set by RewardTrigger, CancelTrigger and InterstitialTrigger and cleared by OnUpdate, so the
    /// follow-up work runs on the next update rather than inside the caller.
    /// </summary>
    bool mIsRewardTrigger;
    bool mIsCancelTrigger;
    bool mIsInterstitialTrigger;

    /// <summary>
    /// Seconds left before ShowInterstitialAd may show anything; with FORCE_STAGE_AD_TIMER at 300,
    /// no interstitial appears in the first 300 unscaled seconds after Awake or after each finished
    /// interstitial.
    /// </summary>
    float mCurLeftInterstitialTime;

    public float kVideoRewardTimer;
    public float kFreeRewardTimer;

    void Awake()
    {
        Instance = this;

        kInstanceDone = true;
        RewardVideoAdLoaded(AdType.AdMob, false);
        mAdMob = GetComponent<AdMob>();
        InterstitialAdLoaded(false);

        RewardVideoAdLoaded(AdType.UnityAds, false);
        mUnityAds = GetComponent<UnityAds>();

        kVideoRewardTimer = LocalInfo.rewardTimer;
        kFreeRewardTimer = LocalInfo.freeTimer;
        mCurLeftInterstitialTime = RuleInfo.FORCE_STAGE_AD_TIMER;
    }

    public override void OnPrepare()
    {
        // Both components are dereferenced without a null check, so this requires AdMob and
        // UnityAds components on this GameObject.
        if( mAdMob.enabled )
            mAdMob.Prepare();

        if (mUnityAds.enabled)
            mUnityAds.Prepare();

        RequestRewardVideoAd();
        RequestInterstitialAD();
    }

    public void RewardVideoAdLoaded(AdType _type, bool _isReady)
    {
        // Only a change is stored and logged; reporting ready twice in a row does nothing the
        // second time.
        if (mAdVideoReady[(int)_type] == _isReady)
            return;

        mAdVideoReady[(int)_type] = _isReady;

        if (_isReady)
            UILog.AddText(_type.ToString() + " RewardVideoAd Ready");
        else
            UILog.AddText(_type.ToString() + " RewardVideoAd Empty");
    }

    public void InterstitialAdLoaded(bool _isReady)
    {
        if (mAdImageReady == _isReady)
            return;

        if(_isReady)
            UILog.AddText("AdMob Interstitial Ready");
        else
            UILog.AddText("AdMob Interstitial Empty");

        mAdImageReady = _isReady;
    }

    public void BannerAdLoaded(bool _isReady)
    {
        if (mAdBannerReady == _isReady)
            return;

        if (_isReady)
            UILog.AddText("AdMob Banner Ready");
        else
            UILog.AddText("AdMob Banner Empty");

        mAdBannerReady = _isReady;
    }

    public override void OnUpdate()
    {
        // unscaledDeltaTime keeps these countdowns running while Time.timeScale is 0, and clamping
        // keeps the time left from going negative.
        kVideoRewardTimer -= Time.unscaledDeltaTime;
        if (kVideoRewardTimer < 0.0f)
            kVideoRewardTimer = 0.0f;

        kFreeRewardTimer -= Time.unscaledDeltaTime;
        if (kFreeRewardTimer < 0.0f)
            kFreeRewardTimer = 0.0f;

        mCurLeftInterstitialTime -= Time.unscaledDeltaTime;
        if (mCurLeftInterstitialTime < 0.0f)
            mCurLeftInterstitialTime = 0.0f;

        // When several flags are set in one frame they are handled in a fixed order: reward, then
        // cancel, then interstitial.
        if (mIsRewardTrigger)
        {
            UILog.AddText("RewardInfo Reward Tirgger Event");
            mIsRewardTrigger = false;
            if (Manager.kCurScene == CommonEnum.SceneType.Lobby)
                SoundManager.Instance.PlayUpdate();
            // The callback runs before FinishAD and before the replacement request.
            AfterAd();
            CommonUIRoot.Instance.FinishAD();
            RequestRewardVideoAd();
        }

        if (mIsCancelTrigger)
        {
            UILog.AddText("RewardInfo Cancel Tirgger Event");
            // A cancel does not call AfterAd, so the stored callback is not run here.
            mIsCancelTrigger = false;
            if (Manager.kCurScene == CommonEnum.SceneType.Lobby)
                SoundManager.Instance.PlayUpdate();
            CommonUIRoot.Instance.FinishAD();
        }

        if (mIsInterstitialTrigger)
        {
            mIsInterstitialTrigger = false;
            if (Manager.kCurScene == CommonEnum.SceneType.Lobby)
                SoundManager.Instance.PlayUpdate();
            AfterAd();
            RequestInterstitialAD();
            // The cooldown restarts when an interstitial has finished, not when it was shown.
            mCurLeftInterstitialTime = RuleInfo.FORCE_STAGE_AD_TIMER;
        }
    }

    public bool RequestRewardVideoAd()
    {
        // Only UnityAds is requested, and only while its slot is not ready, so an ad that is
        // already loaded is not requested again.
        if (mUnityAds != null && mUnityAds.enabled && !mAdVideoReady[(int)AdType.UnityAds])
        {
            UILog.AddText("RequestRewardVideoAd UnityAds");
            return mUnityAds.RequestRewardVedioAd();
        }

        return false;
    }

    public bool RequestBannerAD()
    {
        if (mAdMob == null)
            return false;

        return false;
    }

    public bool RequestInterstitialAD()
    {
        if (mAdMob == null)
            return false;

        if (mAdMob.enabled && !mAdImageReady)
        {
            UILog.AddText("RequestInterstitialAD AdMob");
            return mAdMob.RequestInterstitialAd();
        }

        return false;
    }

    public bool IsRewardVideoAdReady()
    {
        // True if any network slot is ready, AdMob's included.
        for (int i = 0; i < mAdVideoReady.Length; ++i)
            if (mAdVideoReady[i])
                return true;

        return false;
    }

    public bool IsInterstitialAdReady()
    {
        return mAdImageReady;
    }

    public bool IsBannerAdReady()
    {
        return mAdBannerReady;
    }

    public void ShowRewardVideoAd(AfterAdFunc _func)
    {
        UILog.AddText("Try Show RewardVideoAd");

        mAfterAdFunc = _func;

        // Only the UnityAds slot is checked; when it is not ready nothing is shown and the
        // callback just set stays stored.
        if (mUnityAds.enabled && mAdVideoReady[(int)AdType.UnityAds])
        {
            UILog.AddText("ShowRewardVideoAd UnityAds");
            SoundManager.Instance.Stop();
            mUnityAds.ShowRewardAd();
            return;
        }

    }

    public void ShowInterstitialAd(AfterAdFunc _func = null)
    {
        // Returns silently while the cooldown runs; e.g. 120 s after an interstitial closed the
        // timer still holds 180. The callback is stored only when an ad is actually shown.
        if (mCurLeftInterstitialTime > 0.0f)
            return;

        UILog.AddText("Try Show InterstitialAd");

        if(!IsInterstitialAdReady())
            return;

        if (mAdMob == null)
            return;

        if (mAdMob.enabled && mAdImageReady)
        {
            mAfterAdFunc = _func;
            SoundManager.Instance.Stop();
            mAdMob.ShowInterstitialAd();
        }
    }

    public void ShowBannerAd()
    {
        UILog.AddText("Try Show BannerAd");
        if (mAdMob == null)
            return;
    }

    public void HideBannerAd()
    {
        if (mAdMob == null)
            return;
    }
    public void AfterAd()
    {
        if (mAfterAdFunc != null)
            mAfterAdFunc();
        // Clearing after the call also wipes a callback that the invoked one set by calling a Show
        // method.
        mAfterAdFunc = null;
    }

    public void RewardTrigger() 
    {
        mIsRewardTrigger = true;
        // Each call records one watch, even if the flag is already set and OnUpdate has not
        // consumed it yet.
        Recorder.instance.AddAdVideoWatch();
    }
    /// <summary>
    /// True only between RewardTrigger and the next OnUpdate.
    /// </summary>
    public bool IsRewardTrigger() { return mIsRewardTrigger; }
    public void InterstitialTrigger() { mIsInterstitialTrigger = true; }
    public void CancelTrigger() { mIsCancelTrigger = true; }

    void OnApplicationQuit()
    {
    }
}
public class AdColony : MonoBehaviour 
{

}

public class AdColonyTest : SequenceController
{
}
