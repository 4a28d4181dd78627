/*
 * Collects the constant keys, ad placement names, in-app product IDs and the store, policy and
 * package strings that other code reads.
 */
using UnityEngine;

public static class GameIDs
{
	public const string CHARTBOOST_APP_ID = "YOUR_CHARTBOOST_APP_ID";
    public const string CHARTBOOST_APP_SIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";

	public const string UNITY_AD_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
	public const string Unity_Ads_NORMAL_VIDEO_PLACEMENT_ID = "video";
	public const string Unity_Ads_REWARDED_VIDEO_PLACEMENT_ID = "rewardedVideo";

	public const string APPLOVIN_AD_SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";

	/// <summary>
	/// Readonly fixes only the array reference; its elements can still be changed, and RateURL
	/// below is a plain static field that can be reassigned.
	/// </summary>
	public static readonly string[] IN_APP_IDs =
	{
		"com.evretix.glowingballs.extramoves",
        "com.evretix.glowingballs.removeads"
    };

	public static string RateURL = "http://play.google.com/store/apps/details?id=com.evretix.glowingballs";

	public const int AppStoreID = 0;

	public const string GameAnalyticsGameKey = "YOUR_GAMEANALYTICS_GAME_KEY";
	public const string GameAnalyticsSecretKey = "YOUR_GAMEANALYTICS_SECRET_KEY";

	public const string PrivacyPolicyURL = "https://privacy.example/PrivacyPolicy.pdf";

	public const string PackageName = "com.evretix.glowingballs";
}
