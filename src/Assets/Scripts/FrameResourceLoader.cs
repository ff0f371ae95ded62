/*
 * Loads frame textures by index from Resources, choosing between two name lists by screen shape,
 * and frees unused assets after each load. lastId records the index of the most recent
 * screen-based load so callers can reload it from the other list later. The overload with an
 * explicit list choice leaves it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

public class FrameResourceLoader : MonoBehaviour {
	public string[] resourceNames;
	public string[] resourceNames5;
	public Texture2D[] icons;
	public Texture blank;
	private bool unloadingActive;
	private bool loadIPhone;
	private int lastId;
	
	// Use this for initialization
	void Awake () {
		unloadingActive = false;
		// A long side over short side above 1.4 selects resourceNames5. For example, 1136x640
		// gives 1.78 (true) and 1024x768 gives 1.33 (false).
		loadIPhone = 1.0f * Mathf.Max(Screen.width, Screen.height)/Mathf.Min(Screen.width, Screen.height) > 1.4f;
	}
	
	public Texture2D LoadTexture(int id) {
		lastId = id;
		Texture2D tex;
		if(loadIPhone)
			tex = Resources.Load(resourceNames5[id], typeof(Texture2D)) as Texture2D;
		else
			tex = Resources.Load(resourceNames[id], typeof(Texture2D)) as Texture2D;
		
		// The flag allows at most one pending cleanup coroutine, so several loads in the same
		// frame share it.
		if(!unloadingActive) {
			StartCoroutine(UnloadUnused());
			unloadingActive = true;
		}
		
		return tex;
	}

	public int GetLastID() {
		return lastId;
	}

	public Texture2D LoadTexture(int id, bool ip5Aspect) {
		Texture2D tex;
		if(ip5Aspect)
			tex = Resources.Load(resourceNames5[id], typeof(Texture2D)) as Texture2D;
		else
			tex = Resources.Load(resourceNames[id], typeof(Texture2D)) as Texture2D;
		
		if(!unloadingActive) {
			StartCoroutine(UnloadUnused());
			unloadingActive = true;
		}
		
		return tex;
	}
	
	public float GetFrameWidthMultiplier() { 
		if(Screen.width > 0 && Screen.height > 0) {
			//calculate aspect
			float aspect = 1.0f * Mathf.Min(Screen.width, Screen.height)/Mathf.Max(Screen.width, Screen.height);
			// For 640x1136 the aspect is 0.563 and the result is about 0.751. If either side is
			// zero, the fixed 0.75 below is returned instead.
			return 2048*aspect/1536;
		}

		return 0.75f;
	}
	
	IEnumerator UnloadUnused() {
		yield return new WaitForEndOfFrame();
		Debug.Log("cleaning up frames");
		Resources.UnloadUnusedAssets();
		unloadingActive = false;
	}
	
	public Texture2D GetIcon(int id) { return icons[id]; }
}
