/*
 * Keeps one indicator alive across scene loads, hidden at start, and destroys later copies;
 * GetInstance returns null until the first Start runs.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour {
	static private LoadingIndicator instance;

	// Use this for initialization
	void Start () {
		if(instance == null) {
			instance = this;
			renderer.enabled = false;
			DontDestroyOnLoad(gameObject);
		
		}
		else
			Destroy(gameObject);
	}

	static public LoadingIndicator GetInstance() { return instance; }

	public void Show(bool state) {
		renderer.enabled = state;
	}
}
