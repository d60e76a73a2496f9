using UnityEngine;

using GoogleMobileAds.Api;


// 애드몹 광고 
// 설정하기 
// https://developers.google.com/admob/unity/start?hl=ko#using_unity_plugin

public class AdMob : MonoBehaviour {

	//! 광고를 발급한 곳에 대한 ID
	// Replace with your prod ad unit ID.
	private const string android_banner_id = "";

	// Replace with your prod ad unit ID.
	private const string android_interstitial_id = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";

	// Replace with your prod ad unit ID.
	private const string android_reward_id = "";

	// Replace with your prod IOS ID.
	private const string ios_banner_id = "";

	// Replace with your prod IOS ID.
	private const string ios_interstitial_id = "";

	// Replace with your prod IOS ID
	private const string ios_reward_interstitial_id = "";
	
	//Banner
	private BannerView mBannerAd = null;
	private AdRequest mBannerRequest = null;

	//RewardAdvertisement
	private string mRewardAdUnitId = null;
	private RewardBasedVideoAd mRewardVideoAd = null;
	private AdRequest mRewardVedioRequest = null;

	//Interstitial Ad 
	private InterstitialAd mInterstitialAd = null;
	private AdRequest mInterstitialRequest = null;

	private bool mIsGetReward = false;
	

	private const string TEST_DEVICE = "YOUR_TEST_DEVICE_ID";

	private const bool mIsTest = false;

	private void Awake()
	{		
		
	}

	public void Prepare()
	{
		UILog.AddText("Prepare AdMob");
		// Prepare should run only once: each call adds the reward handlers again to the shared
		// RewardBasedVideoAd, so every reward event would reach them twice.
		RewardAdPrepare();
		InterstitialAdPrepare();
	}


	

	void Update()
	{
		
	}


	private void RewardAdPrepare()
	{
		// Full version
		mRewardAdUnitId = string.Empty;

			mRewardVedioRequest = new AdRequest.Builder().Build();			

		// RewardBasedVideoAd.Instance is one shared object, so handlers added here stay attached
		// for the life of the app.
		mRewardVideoAd = RewardBasedVideoAd.Instance;

		mRewardVideoAd.OnAdLoaded += OnRewardVideoLoaded;
		mRewardVideoAd.OnAdFailedToLoad += OnRewardVideoFailedToLoad;
		mRewardVideoAd.OnAdOpening += OnRewardVideoOpen;
		mRewardVideoAd.OnAdClosed += OnRewardVideoClosed;
		mRewardVideoAd.OnAdRewarded += OnRewardVideoComplete;
		mRewardVideoAd.OnAdLeavingApplication += OnRewardVideoLeaving;
	}

	private void InterstitialAdPrepare() {
		string interstitial_id = android_interstitial_id;

		// The interstitial request is built once and reused for every LoadAd until the next
		// prepare.
		mInterstitialRequest = new AdRequest.Builder().Build();

		// Only creates the ad; nothing loads until RequestInterstitialAd is called.
		mInterstitialAd = new InterstitialAd(interstitial_id);

		mInterstitialAd.OnAdLoaded += OnInterstitialAdLoaded;
		mInterstitialAd.OnAdClosed += OnInterstitialAdClosed;

	}

	private void BannerAdPrepare() {
		string banner_id;
		banner_id = string.Empty;

			mBannerRequest = new AdRequest.Builder().Build();

		mBannerAd = new BannerView(banner_id, AdSize.SmartBanner, AdPosition.Bottom);
		mBannerAd.OnAdLoaded += OnBannerLoaded;

	}

	public void HandleOnRewardVedioAdLoaded(object sender, System.EventArgs e)
	{
		  
    }


	public bool RequestRewardVedioAd()
	{
		return false;

	}

	//! 전면 광고를  한번 쏘고 다음 거를 쏠수 있도록 준비한다.
	public bool RequestInterstitialAd()
	{
		// Null until Prepare has run.
		if (mInterstitialAd == null) {
			return false;
		}
		// True only means the load was started; success arrives later through
		// OnInterstitialAdLoaded.
		mInterstitialAd.LoadAd(mInterstitialRequest);

		return true;
	}


	

	public bool RequestBannerAd()
	{		
		return false;
	}

	// event
	public void OnRewardVideoLoaded(object sender, System.EventArgs args)
	{
	}

	public void OnRewardVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	public void OnRewardVideoOpen(object sender, System.EventArgs args)
	{
	}

	public void OnRewardVideoComplete(object sender, System.EventArgs args)
	{
	}

	public void OnRewardVideoClosed(object sender, System.EventArgs args)
	{
	}

	public void OnRewardVideoLeaving(object sender, System.EventArgs e)
	{

	}

	public void OnInterstitialAdLoaded(object sender, System.EventArgs e)
	{
		// Tells AdManager that an interstitial is ready to show.
		AdManager.Instance.InterstitialAdLoaded(true);
	}
  
	//! Interstitial Ad 는 한번 보여 주면 해제해서 다시 Prepare 해줘야한다. 그 이벤트 감지 함수.
	public void OnInterstitialAdClosed(object sender, System.EventArgs args)
	{
		UILog.AddText("AdMob HandleOnImageAdClosed");		
		// The loaded flag is cleared before InterstitialTrigger runs, so that call already sees no
		// ad ready.
		AdManager.Instance.InterstitialAdLoaded(false);

		AdManager.Instance.InterstitialTrigger();

		// A destroyed ad cannot load again: a new one takes its place for the next request.
		mInterstitialAd.Destroy();
		// The replacement is created but not loaded; the next RequestInterstitialAd loads it.
		InterstitialAdPrepare();
	}



	public void OnBannerLoaded(object sender, System.EventArgs e)
	{
	}

	public void ShowBannerAd()
	{
	}

	//! 전면 광고를 보여 준다.
	public void ShowInterstitialAd()
	{
		// Needs Prepare to have run, since mInterstitialAd is null before that.
		mInterstitialAd.Show();
	}

	public void ShowRewardAd()
	{

	}

	public void HideBannerAd()
	{		
	}
}
