/*
 * Wires a category menu to the items menu. Choosing a category stores it as the saved clothing
 * article, points the resource changer at that category's resources, fills the items menu with its
 * icons and unlock count, and shows the menu from the root.
 */
using UnityEngine;

[RequireComponent(typeof(CategoryMenu))]
public class AutomodeItemInitializer : MonoBehaviour {
	public ResourceChanger changer;
	public ResourceManager[] resources;
	public Texture blank;
	
	// Use this for initialization
	void Start () {
		CategoryMenu cats = GetComponent<CategoryMenu>();
		cats.categorySelected += (sel) => {
			// sel is both cast to a clothing article and used as an index into resources, so the
			// two orders must match.
			SaveManager.GetInstance().SetArticle((SaveManager.ClothingArticle) sel);
			changer.resources = resources[sel];
			ItemsMenu items = changer.GetComponent<ItemsMenu>();
			items.SetContent(resources[sel].icons);
			items.SetEnabledAssets(resources[sel].NumUnlocked);
			MenuManager.GetInstance().GoToRoot();
			MenuManager.GetInstance().ShowMenu(items, false);
		};
	}

	/// <summary>
	/// Clears the save, then each resource manager; unused assets are unloaded once per manager
	/// inside the loop.
	/// </summary>
	public void ResetScene() {
		SaveManager.GetInstance().Reset();
		for(int i = 0; i < resources.Length; i++) {
			resources[i].Clear();
			Debug.Log ("resetting scene");
			Resources.UnloadUnusedAssets();
		}

	}
}
