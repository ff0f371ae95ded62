/*
 * Keeps a single music player across scene loads. The first instance enables its audio source only
 * if the stored music setting is above zero (default 1) and starts playback. Later copies destroy
 * themselves.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour {
	private static MusicController instance;

	public static MusicController GetInstance() { return instance; }

	// Use this for initialization
	void Start () {
		Debug.Log("initializing music");
		if(instance == null) {
			instance = this;
			instance.audio.enabled = (PlayerPrefs.GetInt("music", 1) > 0);
			instance.audio.Play();
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// Acts on the kept instance and persists the choice as 1 or 0.
	/// </summary>
	public void PlayMusic(bool state) {
		Debug.Log("setting music to " + state);
		instance.audio.enabled = state;
		PlayerPrefs.SetInt("music", state ? 1 : 0);
		PlayerPrefs.Save();
	}
}
