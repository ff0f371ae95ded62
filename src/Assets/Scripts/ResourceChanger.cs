/*
 * Applies the item chosen in an ItemsMenu to a ResourceManager and opens its palette menu.
 */
using UnityEngine;
using Prime31;

[RequireComponent(typeof(ItemsMenu))]
public class ResourceChanger : MonoBehaviour {
	public PaletteChanger paletteMenu;
	public ResourceManager resources { get; set; }
	public IAPMenu iap;

	// Use this for initialization
	void Start () {
		GetComponent<ItemsMenu>().itemClicked += (id) => {
			// Item 0 clears the resource and saves asset -1. Other ids map to resource id-1, and
			// locked ones open the purchase menu.
			if(id == 0) {
				resources.Clear();
				SaveManager.GetInstance().SetAsset(-1);
			}
			else if(resources.isResourceUnlocked(id-1)) {
				resources.ApplyDefaultResource(id-1);
				paletteMenu.palette = resources.GetPalette(id-1);
				paletteMenu.visual = resources.visual;
				MenuManager.GetInstance().ShowMenu(paletteMenu.gameObject.GetComponent<FloatingPalettemenu>(), true);
			}
			else
				MenuManager.GetInstance().ShowMenu(iap, false);

		};
	}
}
