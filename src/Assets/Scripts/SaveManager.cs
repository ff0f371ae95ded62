/*
 * A singleton that keeps the chosen asset id and palette index for each clothing article and
 * persists them to PlayerPrefs. SetArticle picks the slot that SetAsset and SetPalette write, and
 * -1 marks an empty slot. Saving happens when the component is disabled or the application loses
 * focus.
 */
using UnityEngine;
using System.Text;

public class SaveManager : MonoBehaviour {
	
	public enum ClothingArticle {
		DRESS,
		HAIR,
		SHOES,
		JEWELS,
		EARINGS,
		NECKLACE,
		HANDOBJECT,
		CROWN
	}

	private static SaveManager instance;
	
	public static SaveManager GetInstance() {
		return instance;
	}
	
	private int[] assets;
	private int[] palettes;
	
	private ClothingArticle current;

	void Awake() {
		// There are eight slots, one per ClothingArticle value.
		assets = new int[8];
		palettes = new int[8];
		for(int i=0;i<assets.Length;++i) {
			assets[i] = palettes[i] = -1;	
		}
		// A later duplicate logs an error but still loads into its own arrays.
		if(instance == null) {
			instance = this;
		}
		else {
			Debug.LogError("Duplicate instance detected of SaveManager");
		}
		Load();
	}
	
	public void SetArticle(ClothingArticle article) {
		current = article;
	}
	
	public void SetAsset(int id) {
		assets[(int)current] = id;
	}
	
	public void SetPalette(int id) {
		palettes[(int)current] = id;
	}
	
	public int[] GetAssets() {
		// Returns the field array itself, so callers see live state until Reset replaces it.
		return assets;
	}
	
	public int[] GetPalettes() {
		return palettes;
	}
	
	public void Save() {
		StringBuilder sb = new StringBuilder();
		for(int i=0;i<8;++i) {
			if(i > 0)
				sb.Append(';');
			// Each slot becomes "asset,palette", joined by ';', for example "3,0;-1,-1;...".
			sb.AppendFormat("{0},{1}", assets[i], palettes[i]);
		}
		PlayerPrefs.SetString("autosave", sb.ToString());
		PlayerPrefs.Save();
		Debug.Log("saved scene: " + sb.ToString());
	}
	
	public void Load() {
		if(PlayerPrefs.HasKey("autosave")) {
			string[] states = PlayerPrefs.GetString("autosave").Split(';');
			int result;
			for(int i=0;i<states.Length;++i) {
				string[] pairs = states[i].Split(',');
				// Entries that fail to parse keep their previous value.
				if(int.TryParse(pairs[0], out result))
					assets[i] = result;
				if(int.TryParse(pairs[1], out result))
					palettes[i] = result;
			}
			Debug.Log("saved scene loaded" + PlayerPrefs.GetString("autosave"));
			// The key only exists again after the next Save.
			PlayerPrefs.DeleteKey("autosave");
		}
	}
	
	public void Reset() {
		Debug.Log("save reset");
		PlayerPrefs.DeleteKey("autosave");
		PlayerPrefs.Save();
		assets = new int[8];
		palettes = new int[8];
		for(int i=0;i<assets.Length;++i) {
			assets[i] = palettes[i] = -1;	
		}
	}
	
	void OnDisable() {
		Save();
	}
	
	void OnApplicationFocus(bool state) {
		if(!state)
			Save();
	}
}
