/*
 * Posts images to Facebook and Twitter through the Android plugins, logging in first when needed.
 * A single instance subscribes to the plugin events in Awake. Those handlers set login and error
 * fields that the posting coroutines poll every 0.2 seconds, so the static entry points work only
 * after that instance has awoken. Results go back to the caller through a completion callback that
 * receives an error message, or null on Twitter success.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(PersistantObject))]
public class SocialNetworks : MonoBehaviour
{
	private bool firstPass = true;
	public string twitterKey;
	public string twitterSecret;
	/// <summary>
	/// Stored only after Twitter login succeeds, and cleared right after either request handler
	/// invokes it.
	/// </summary>
	private System.Action<string> twitterCompletitionCallback;
	
	private static SocialNetworks instance;
	
	private bool twlogin;
	private bool twerror;
	/// <summary>
	/// fblogin means the Facebook login attempt has finished, not that it succeeded; fberror holds
	/// the failure text.
	/// </summary>
	private bool fblogin;
	private string fberror;
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;

			// initialization
			fblogin = false;
			fberror = null;
			
			twlogin = false;
			twerror = false;
			
			FacebookAndroid.init(true);
			FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SUPPRESS_SSO);
			TwitterAndroid.init(twitterKey, twitterSecret);
			
			// facebook
			FacebookManager.sessionOpenedEvent += FBSessionSuccess;
			FacebookManager.loginFailedEvent += FBLoginFailed;
			FacebookManager.reauthorizationSucceededEvent += FBReauthSuccess;
			FacebookManager.reauthorizationFailedEvent += FBReauthFailed;
			
			// twitter
			TwitterManager.requestDidFinishEvent += twitterRequestSuccessfull;
			TwitterManager.requestDidFailEvent += twitterRequestFailed;
			TwitterManager.loginSucceededEvent += (string screenName) => { twlogin = true; twerror = false; };
			TwitterManager.loginFailedEvent += (string error) => { twlogin = false; twerror = true; Debug.Log(error); };
		} else {
			Destroy(gameObject);
		}
	}
	
	void twitterRequestSuccessfull(object arg)
	{
		Debug.Log("twitter request successful");
		
		if (twitterCompletitionCallback != null) {
			twitterCompletitionCallback(null);
			twitterCompletitionCallback=null;
		}
	}

	void twitterRequestFailed(string error)
	{
		Debug.Log("twitter request failed with error " + error);
		
		if (twitterCompletitionCallback != null) {
			twitterCompletitionCallback(error);
			twitterCompletitionCallback=null;
		}
	}

	void FBSessionSuccess()
	{
		Debug.Log("facebook session opened");
		fblogin = true;
	}
	
	void FBReauthSuccess()
	{
		Debug.Log("reauth success");
		fblogin = true;
	}
	
	void FBReauthFailed(Prime31.P31Error err)
	{
		if (err != null)
		{
			fberror = err.message;
			Debug.Log("facebook reauth failed: code: " + err.code + " message: " + err.message + " userinfo: " + err.userInfo);
		}

		// Ends the wait in the Facebook coroutine even on failure; fberror tells it which way the
		// attempt went.
		fblogin = true;
	}
	
	public static void SaveImageToFacebook(string message, string filename, System.Action<string, object> completition)
	{
		// The file is read before the coroutine starts, so it must already exist when this is
		// called.
		byte[] buf = System.IO.File.ReadAllBytes(filename);
		instance.StartCoroutine(instance._FacebookAndroidFix(message, buf, completition));
	}
	
	void FBLoginFailed(Prime31.P31Error err)
	{
		if (err != null)
		{
			// The first login failure that carries an error is swallowed without setting fblogin,
			// so the coroutine keeps waiting instead of reporting it.
			if (firstPass) {
				firstPass = false;
				return;
			}
			fberror = err.message;
			Debug.Log("facebook login failed: code : " + err.code + " message: " + err.message + " userinfo: " + err.userInfo);
		}
		
		fblogin = true;
	}
	
	IEnumerator _FacebookAndroidFix(string message, byte[] data, System.Action<string, object> completition) {
		if (!FacebookAndroid.isSessionValid()) {			
			Debug.Log("loging in to facebook");
			
			fblogin = false;
			fberror = null;
						
			FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SUPPRESS_SSO);
			FacebookAndroid.loginWithPublishPermissions(new string[] { "publish_stream" });
			
			// Polls until one of the session or failure handlers marks the attempt finished.
			while (!fblogin)
			{
				yield return new WaitForSeconds(0.2f);
			}
			
			if (fberror != null)
			{
				if (completition != null) {
					completition(fberror, null);
				}
				yield break;
			}
		}
		
		
		// Checked again because a finished login does not guarantee a valid session.
		if (FacebookAndroid.isSessionValid()) {
			Facebook.instance.postImage(data, message, completition);
		} else if (fberror != null && fberror != string.Empty) {
			completition(fberror, null);
		} else {
			completition("Error!", null);
		}
	}
	
	public static void SaveImageToTwitter(string message, string filename, System.Action<string> completition) {
		
		instance.StartCoroutine(instance._saveTwitterImageCoroutine(message, filename, completition));
	}
	
	IEnumerator _saveTwitterImageCoroutine(string message, string filename, System.Action<string> completition) {
		Debug.Log("begin twitter post");
		
		// The flags are reset so that a result from an earlier attempt cannot end this wait.
		twlogin = false;
		twerror = false;
		if (!TwitterAndroid.isLoggedIn()) {
			TwitterAndroid.showLoginDialog();
		} else {
			twlogin = true;
		}
		
		// Waits for the login events wired in Awake; an already logged-in user skips straight
		// past.
		while (!twlogin && !twerror)
		{
			yield return new WaitForSeconds(0.2f);
		}

		if (twerror) {
			if (completition != null) {
				completition("Error, please try again later");
			}
			yield break;
		}
		// Stored before posting so the request events can hand their result to this caller.
		twitterCompletitionCallback = completition;
		Debug.Log("posting message to twitter");

	    var buf = System.IO.File.ReadAllBytes(filename);
	    TwitterAndroid.postStatusUpdate(message, buf);
	}
}
