/*
 * Starts one RevMob session with per-platform app ids and exposes it through a static accessor for
 * showing fullscreen ads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Revmob : MonoBehaviour
{	
	public string appid_ios;
	public string appid_android;
	
	private static Revmob instance;
	
	RevMob rm;
	
	public static Revmob GetInstance()
	{
		return instance;
	}
	
	// Use this for initialization
	void Start () {
		if (instance == null) {
			Dictionary<string, string> apps = new Dictionary<string, string>();
			apps.Add("Android", appid_android);
			apps.Add("IOS", appid_ios);
			rm = RevMob.Start(apps);
			instance = this;
		} else {
			Debug.LogError("Duplicate revmob instance detected");
		}
	}
	
	public void ShowFullscreen()
	{
		if (rm != null && !InAppPurchase.IsPurchased(InAppPurchase.Ads)) {
			rm.ShowFullscreen();
		}
	}
}
