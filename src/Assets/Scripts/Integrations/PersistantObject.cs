/*
 * Keeps the first instance alive across scene loads and keeps the screen awake while the app runs;
 * later copies destroy their whole GameObject.
 */
using UnityEngine;

public class PersistantObject : MonoBehaviour {
	private static PersistantObject instance;
	
	void Awake() {
		if (instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		} else {
			Destroy(gameObject);
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus){
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		} else {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
	
}
