/*
 * Starts a Flurry Android analytics session on load and forwards named events to it through a
 * static helper.
 */
using UnityEngine;

[RequireComponent(typeof(PersistantObject))]
public class FlurryIntegration : MonoBehaviour {
	public string apikey_ios;
	public string apikey_android;
	
	void Awake() { 
		FlurryAndroid.onStartSession(apikey_android, false, false, false);
	}
	
	public static void ReportEvent(string evtname)
	{
		FlurryAndroid.logEvent(evtname);
	}
}
