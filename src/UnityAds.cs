using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
	private const string apple_app_store_id = "YOUR_APPLE_GAME_ID";
	private const string google_play_store_id = "YOUR_GOOGLE_PLAY_GAME_ID";

	private const string image_id = "video";
	private const string rewarded_video_id = "rewardedVideo";
	private const bool mIsTest = false;
	private void Awake()
	{
	}

	public void Prepare()
	{
		UILog.AddText ("Prepare UnityAds");
		// The App Store ID on iOS, the Google Play ID elsewhere.
		Advertisement.Initialize (Application.platform == RuntimePlatform.IPhonePlayer ? apple_app_store_id : google_play_store_id, mIsTest);
	}

	void Update()
	{
		if (AdManager.Instance == null)
			return;
		// Readiness is pushed to AdManager every frame, so its rewarded-video state tracks the SDK
		// continuously.
		AdManager.Instance.RewardVideoAdLoaded (AdManager.AdType.UnityAds, Advertisement.IsReady (rewarded_video_id));
	}

	public bool IsReadyVideoAd()
	{
		return Advertisement.IsReady (rewarded_video_id);
	}

	public bool IsReadyImageAd()
	{
		return Advertisement.IsReady (image_id);
	}

	/// <summary>
	/// Always reports success; Unity Ads loads placements itself after initialization.
	/// </summary>
	public bool RequestRewardVedioAd()
	{
		return true;
	}

	public void ShowRewardAd()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;

		Advertisement.Show (rewarded_video_id, options);
	}
	/// <summary>
	/// Shares the reward handler, so finishing this ad also fires RewardTrigger.
	/// </summary>
	public void ShowImageAd()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;

		Advertisement.Show (image_id, options);
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			UILog.AddText("UnityAds ShowResult.Finished");
			AdManager.Instance.RewardVideoAdLoaded (AdManager.AdType.UnityAds, false);
			AdManager.Instance.RewardTrigger();
			break;
		// A skipped ad is not watched through: it cancels, as a failed show does.
		case ShowResult.Skipped:
			UILog.AddText("UnityAds ShowResult.Skipped");
			AdManager.Instance.RewardVideoAdLoaded (AdManager.AdType.UnityAds, false);
			AdManager.Instance.CancelTrigger();
			break;
		// In every case the loaded flag is cleared until Update reports readiness again.
		case ShowResult.Failed:
			UILog.AddText("UnityAds ShowResult.Failed");
			AdManager.Instance.RewardVideoAdLoaded (AdManager.AdType.UnityAds, false);
			AdManager.Instance.CancelTrigger();
			break;
		}
	}
}
