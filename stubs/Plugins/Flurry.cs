// Stand-in for the Flurry analytics plug-in (FlurryAndroid): no analytics service here, each call prints a line.
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool enableLogging, bool reportLocation, bool reportCrashes)
	{
		Debug.Log("Flurry: session started");
	}

	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry: event " + eventName);
	}
}
