// Stand-ins for the ad plug-ins: Chartboost (ChartboostAndroid, ChartboostAndroidManager), RevMob and PlayHaven.
// No ad network here: a cache request is answered as cached in the next frame, and an ad shown prints a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid
{
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
		Debug.Log("Chartboost: started");
	}

	public static void cacheInterstitial(string location)
	{
		Engine.Later(() => { if(ChartboostAndroidManager.didCacheInterstitialEvent != null) ChartboostAndroidManager.didCacheInterstitialEvent(location); });
	}

	public static void cacheMoreApps()
	{
		Engine.Later(() => { if(ChartboostAndroidManager.didCacheMoreAppsEvent != null) ChartboostAndroidManager.didCacheMoreAppsEvent(); });
	}

	public static void showInterstitial(string location)
	{
		Debug.Log("Chartboost: interstitial shown");
	}

	public static void showMoreApps()
	{
		Debug.Log("Chartboost: more apps shown");
	}
}

public static class ChartboostAndroidManager
{
	public static Action<string> didCacheInterstitialEvent;
	/// <summary>
	/// No cache request fails in this stub, so these two events are never raised; the real plug-ins
	/// raise them when an ad cannot be cached.
	/// </summary>
	public static Action<string> didFailToCacheInterstitialEvent;
	public static Action didCacheMoreAppsEvent;
	public static Action didFailToCacheMoreAppsEvent;
}

public class RevMob
{
	public static RevMob Start(Dictionary<string, string> appIds)
	{
		Debug.Log("RevMob: started");
		return new RevMob();
	}

	public void ShowFullscreen()
	{
		Debug.Log("RevMob: fullscreen ad shown");
	}
}

namespace PlayHaven
{
	public class PlayHavenManager
	{
		public static readonly PlayHavenManager instance = new PlayHavenManager();

		public void ContentRequest(string placement, bool showsOverlayImmediately)
		{
			Debug.Log("PlayHaven: content request " + placement);
		}
	}
}
