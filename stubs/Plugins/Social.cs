// Stand-ins for the Prime31 Facebook and Twitter plug-ins (FacebookAndroid, FacebookManager, Facebook, TwitterAndroid,
// TwitterManager, Prime31.P31Error). No sign-in service here: a login succeeds at once and a
// post is written into outbox/ under persistentDataPath; a post that cannot be written reports its error.
using System;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
		public int code;
		public string message;
		public object userInfo;
	}
}

public enum FacebookSessionLoginBehavior { SUPPRESS_SSO }

public static class FacebookAndroid
{
	static bool session;

	public static void init(bool printDebug) { }
	public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior) { }
	public static bool isSessionValid() { return session; }

	public static void loginWithPublishPermissions(string[] permissions)
	{
		Debug.Log("Facebook: logged in");
		// The event fires inside this call, before it returns; the Prime31 plug-in reports a login
		// later through FacebookManager.
		session = true;
		if(FacebookManager.sessionOpenedEvent != null)
			FacebookManager.sessionOpenedEvent();
	}
}

public static class FacebookManager
{
	public static Action sessionOpenedEvent;
	public static Action<Prime31.P31Error> loginFailedEvent;
	public static Action reauthorizationSucceededEvent;
	public static Action<Prime31.P31Error> reauthorizationFailedEvent;
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		string error = Post("facebook", message, image);
		completionHandler(error, error == null ? "posted" : null);
	}

	// the error message, or null when the post was written
	internal static string Post(string network, string message, byte[] image)
	{
		try {
			Debug.Log(network + ": posted " + Device.Outbox(network, message, image));
			return null;
		}
		catch(Exception e) {
			return e.Message;
		}
	}
}

public static class TwitterAndroid
{
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret) { }
	public static bool isLoggedIn() { return loggedIn; }

	public static void showLoginDialog()
	{
		Debug.Log("Twitter: logged in");
		loggedIn = true;
		if(TwitterManager.loginSucceededEvent != null)
			TwitterManager.loginSucceededEvent("user");
	}

	public static void postStatusUpdate(string status, byte[] image)
	{
		string error = Facebook.Post("twitter", status, image);
		if(error == null && TwitterManager.requestDidFinishEvent != null)
			TwitterManager.requestDidFinishEvent("posted");
		if(error != null && TwitterManager.requestDidFailEvent != null)
			TwitterManager.requestDidFailEvent(error);
	}
}

public static class TwitterManager
{
	public static Action<object> requestDidFinishEvent;
	public static Action<string> requestDidFailEvent;
	public static Action<string> loginSucceededEvent;
	public static Action<string> loginFailedEvent;
}
