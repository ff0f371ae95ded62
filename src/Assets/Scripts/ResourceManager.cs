/*
 * Maps a resource id to its texture, palette and icon, applies them to the visual renderer, and
 * limits ids by purchase state. Loading a texture also records the id in SaveManager for the
 * current article, so ApplyDefaultResource and ApplySave update the save as a side effect.
 */
using UnityEngine;
using System.Collections;

public class ResourceManager : MonoBehaviour {
	
	public string[] resourceNames;
	public ColorPalette[] palettes;
	public Texture2D[] icons;
	// in app purchase
	public int baseUnlocked = 4;
	
	public Renderer visual;
	public Texture2D blank;
	
	private bool unloadingActive;
	private Texture2D[] unlocked;
	
	void Awake() {
		unloadingActive = false;
		unlocked = null;
	}
	
	public Texture2D LoadTexture(int id) {
		if (SaveManager.GetInstance() != null)
			SaveManager.GetInstance().SetAsset(id);
		Texture2D tex = Resources.Load(resourceNames[id], typeof(Texture2D)) as Texture2D;
		// unloadingActive is set once and not cleared here, so UnloadUnused is scheduled at most
		// once per component.
		if(!unloadingActive) {
			StartCoroutine(UnloadUnused());
			unloadingActive = true;
		}
		return tex;
	}
	
	public void Clear() {
		if(visual != null) {
			visual.material.mainTexture = blank;
		}
	}
	
	/// <summary>
	/// Either the Assets or the All purchase unlocks every icon; otherwise only the first
	/// baseUnlocked ids count.
	/// </summary>
	public int NumUnlocked {
		get {
			if(InAppPurchase.IsPurchased(InAppPurchase.Assets) 
			|| InAppPurchase.IsPurchased(InAppPurchase.All))
				return icons.Length;
			return baseUnlocked;
		}
	}
	
	public bool isResourceUnlocked(int id) {
		if(InAppPurchase.IsPurchased(InAppPurchase.Assets) 
		|| InAppPurchase.IsPurchased(InAppPurchase.All))
			return true;
		return id < baseUnlocked;
	}
	
	public Texture2D[] GetUnlocked() {
		if(InAppPurchase.IsPurchased(InAppPurchase.All)
		|| InAppPurchase.IsPurchased(InAppPurchase.Assets))
			return icons;
		// The copy of the first baseUnlocked icons is built on first use and reused after that.
		if(unlocked == null) {
			unlocked = new Texture2D[baseUnlocked];
			System.Array.Copy(icons, unlocked, baseUnlocked);
		}
		return unlocked;
	}
	
	public ColorPalette GetPalette(int id) {
		return palettes[id];
	}
	
	public Texture2D GetIcon(int id) {
		return icons[id];
	}
	
	public void ApplyDefaultResource(int id) {
		// Stores the palette's def index before LoadTexture records the asset id.
		SaveManager.GetInstance().SetPalette(palettes[id].def);
		visual.material.SetTexture("_MainTex", LoadTexture(id));
		visual.material.SetColor("_Color", GetPalette(id).GetPrimaryDefault());
		visual.material.SetColor("_Color2", GetPalette(id).GetSecondaryDefault());
		visual.material.SetColor("_Color3", GetPalette(id).GetDetailDefault());
	}
	
	public void ApplySave(int asset, int pal) {
		// -1 is SaveManager's empty-slot value, so unset slots leave the material unchanged.
		if(asset >= 0 && pal >= 0) {
			visual.material.SetTexture("_MainTex", LoadTexture(asset));
			visual.material.SetColor("_Color", palettes[asset].primary[pal]);
			visual.material.SetColor("_Color2", palettes[asset].secondary[pal]);
			visual.material.SetColor("_Color3", palettes[asset].detail[pal]);
		}
	}
	
	IEnumerator UnloadUnused() {
		yield return new WaitForEndOfFrame();
		Debug.Log("unloading unused assets");
		Resources.UnloadUnusedAssets();
	}
}
