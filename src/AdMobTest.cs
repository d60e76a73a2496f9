using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GoogleMobileAds.Api;

//@ Admob 최신버젼
//https://stackoverflow.com/questions/45992743/admob-banner-and-interstitial-not-showing-on-device
public class AdMobTest : SequenceController
{
	//androd
	//banner
	//Client ID			ca-app-pub-3940256099942544~3347511713
	//Banner ID			ca-app-pub-3940256099942544/6300978111

	//interstial
	//Client ID			ca-app-pub-3940256099942544~3347511713
	//Interstital ID	ca-app-pub-3940256099942544/1033173712

	//reward
	//Client ID			ca-app-pub-3940256099942544~3347511713
	//Reward ID			ca-app-pub-3940256099942544/5224354917

	public static AdMobTest Instance;

	public string android_banner_id;
	public string android_interstitial_id;
	public string android_reward_interstitial_id;

	// Replace with your prod IOS ID.
	public string ios_banner_id;
	// Replace with your prod IOS ID.
	public string ios_interstitial_id;
	// Replace with your prod IOS ID
	public string ios_reward_interstitial_id;

	private BannerView bannerView;
	private InterstitialAd mInterstitialAd;
	private Coroutine mInterstialAdRequestCor;

	private RewardBasedVideoAd mRewardInterstitialAd;

	private void Awake()
	{
		// The last instance to wake becomes Instance, and callers that run before Awake see null.
		Instance = this;

		kInstanceDone = true;
	}


	public override void OnStart()
	{

	}


	// Update is called once per frame
	public override void OnUpdate()
	{
		
	}

	public void RequestBannerAd()
	{
		string banner_id = string.Empty;

		// The Android ID is used on every platform.
		banner_id = android_banner_id;

		// Create a smart banner at the top of the screen.
		bannerView = new BannerView(banner_id, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();

		bannerView.LoadAd(request);
	}


	/// <summary>
	/// Loads a fresh interstitial and shows it as soon as it has loaded.
	/// </summary>
	public void RequestInterstitialAd()
	{
		string interstitial_id = string.Empty;

		interstitial_id = android_interstitial_id;

		// The ad of an earlier request is freed before a new one takes its place.
		if (mInterstitialAd != null) {
			mInterstitialAd.Destroy();
		}

		// Initialize an InterstitialAd.
		mInterstitialAd = new InterstitialAd(interstitial_id);

		// Create an ad request with test devices.
		AdRequest.Builder builder = new AdRequest.Builder();
		// Devices on this list receive test ads from this request.
		AdRequest request = builder.AddTestDevice("SIMULATOR")
			.AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
		

		// Each request creates a new InterstitialAd, so these handlers are attached once per ad.
		mInterstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;
		mInterstitialAd.OnAdFailedToLoad += HandleInInterstiatialAdFailed;

		// Load the interstitial with the request.
		mInterstitialAd.LoadAd(request);

		// One wait at a time: an earlier request's wait ends here.
		if (mInterstialAdRequestCor != null) {
			StopCoroutine(mInterstialAdRequestCor);
		}
		mInterstialAdRequestCor = StartCoroutine(InterstialAdRequestUpdate());

	}

	private IEnumerator InterstialAdRequestUpdate()
	{
		// Polls once per frame; if loading fails, this loop only ends because
		// HandleInInterstiatialAdFailed stops it.
		while (!this.mInterstitialAd.IsLoaded())
		{
			yield return null;
		}
		mInterstitialAd.Show();
	}


	public void RequestRewardInterstitialAd()
	{

		// The ad is shared: its handlers are added on the first request only.
		bool isFirstRequest = mRewardInterstitialAd == null;
		// RewardBasedVideoAd.Instance is shared, so the same object is returned on every call.
		mRewardInterstitialAd = RewardBasedVideoAd.Instance;

		string interstitial_id = string.Empty;

		interstitial_id = android_reward_interstitial_id;

		if (isFirstRequest) {
			mRewardInterstitialAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
			mRewardInterstitialAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			mRewardInterstitialAd.OnAdOpening += HandleRewardBasedVideoOpened;
			mRewardInterstitialAd.OnAdStarted += HandleRewardBasedVideoStarted;
			mRewardInterstitialAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
			mRewardInterstitialAd.OnAdClosed += HandleRewardBasedVideoClosed;
			mRewardInterstitialAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		}

		AdRequest.Builder builder = new AdRequest.Builder();
		AdRequest request = builder.AddTestDevice("SIMULATOR")
							.AddTestDevice("YOUR_OTHER_TEST_DEVICE_ID")
							.Build();

		mRewardInterstitialAd.LoadAd(request, "ca-app-pub-3940256099942544/5224354917");
	}

	public void ShowRewardAd() {
		// Needs RequestRewardInterstitialAd to have run first; while the ad is not loaded, the
		// call does nothing.
		if (mRewardInterstitialAd.IsLoaded()) {
			mRewardInterstitialAd.Show();
		}
	}

	private IEnumerator RewardInterstialAdRequestUpdate()
	{
		while (!mRewardInterstitialAd.IsLoaded()) {
			yield return null;
		}
		mRewardInterstitialAd.Show();
	}

	public void HandleInInterstiatialAdLoaded(object sender, System.EventArgs args)
	{
	}

	public void HandleInInterstiatialAdFailed(object sender, System.EventArgs args)
	{
		// Nothing will load: the wait for it ends.
		StopCoroutine(mInterstialAdRequestCor);
	}

	public void HandleOnInterstitialAdClosed(object sender, System.EventArgs args) 
	{
	}


	public void ShowBannerAd()
	{
		
		// Needs RequestBannerAd to have run first, since bannerView is null before that.
		bannerView.Show();
	}

	public void ShowInterstitialAd()
	{
		mInterstitialAd.Show();
	}

	//! RewardBasedVideoAd 
	#region Reward Ad
	public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
	{
		UILog.AddText("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		UILog.AddText(
			"HandleRewardBasedVideoFailedToLoad event received with message: "
							 + args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
	{
		UILog.AddText("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
	{
		UILog.AddText("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
		UILog.AddText("HandleRewardBasedVideoClosed event received");
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		// The amount is a double, so it may print with a fractional part.
		double amount = args.Amount;
		UILog.AddText(
			"HandleRewardBasedVideoRewarded event received for "
						+ amount.ToString() + " " + type);
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
	{
		UILog.AddText("HandleRewardBasedVideoLeftApplication event received");
	}
	#endregion
}
