/*
 * Wraps the Chartboost Android plugin. On load it starts a session, requests an interstitial and a
 * more-apps page, and listens for cache results that set two static readiness flags. The static
 * Show methods check those flags, display the cached content and then request the next one.
 */
using UnityEngine;


[RequireComponent(typeof(PersistantObject))]
public class ChartboostIntegration : MonoBehaviour {
	public string app_ios;
	public string secret_ios;
	public string app_android;
	public string secret_android;

	/// <summary>
	/// Set only by the cache event handlers, and static so the static Show methods can read them.
	/// </summary>
	static bool moreappsready;
	static bool adready;
	
	void Awake()
	{
		moreappsready = adready = false;
		ChartboostAndroid.init(app_android, secret_android, true);
		ChartboostAndroid.cacheInterstitial(null);
		ChartboostAndroid.cacheMoreApps();
		ChartboostAndroidManager.didCacheInterstitialEvent += intersitialCached;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += failedToCacheIntersitial;
		ChartboostAndroidManager.didCacheMoreAppsEvent += moreAppsCached;
		ChartboostAndroidManager.didFailToCacheMoreAppsEvent += failedToCacheMoreApps;
	}
	
	static void intersitialCached(string space)
	{
		Debug.Log("intersitial cached for space " + space);
		adready = true;
	}
	
	static void failedToCacheIntersitial(string space)
	{
		adready = false;
		Debug.Log("failed to cache intersitital for space " + space);
	}

	static void moreAppsCached()
	{
		moreappsready = true;
		Debug.Log("more apps cached");
	}
	
	static void failedToCacheMoreApps()
	{
		moreappsready = false;
		Debug.Log("more apps failed to cache");
	}
	
	public static void ShowAds() {
		if (InAppPurchase.IsPurchased(InAppPurchase.Ads))
		{
			return;
		}

		if (!adready)
		{
			return;
		}
		
		ChartboostAndroid.showInterstitial(null);
		// Requests the next interstitial so that a later call can show one again once it is
		// cached.
		ChartboostAndroid.cacheInterstitial(null);
	}
	
	public static void ShowMoreApps() {
		if (!moreappsready) {
			return;
		}
		
		ChartboostAndroid.showMoreApps();
		ChartboostAndroid.cacheMoreApps();
	}
	
}
