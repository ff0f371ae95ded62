/*
 * Turns accessory menu clicks into placed accessories. It also routes the accessory collection's
 * selection events either to the item editor or back to the root menu.
 */
using UnityEngine;
using Prime31;

[RequireComponent(typeof(ItemsMenu))]
public class CreativemodeInstantiator : MonoBehaviour {
	public AccessoryCollection accessories;
	public ItemEditor editMenu;
	public ResourceManager resources {get;set;}
	public IAPMenu iap;

	// Use this for initialization
	void Start () {
		GetComponent<ItemsMenu>().itemClicked += (sel) => {
			// Locked items open the purchase menu instead. resources is not set here, so it must
			// be assigned before the first click.
			if(resources.isResourceUnlocked(sel)) {
				accessories.CreatePrefab(resources.LoadTexture(sel), resources.GetPalette(sel));
				
				editMenu.Palette = resources.GetPalette(sel);
				MenuManager.GetInstance().ShowMenu(editMenu.gameObject.GetComponent<PaletteAndEditMenu>(), false);
			}
			else
				MenuManager.GetInstance().ShowMenu(iap, false);

		};

		accessories.picked += (ColorPalette pal) => {
			editMenu.Palette = pal;
			MenuManager.GetInstance().ShowMenu(editMenu.gameObject.GetComponent<PaletteAndEditMenu>(), false);
		};

		accessories.deselected += () => {
			MenuManager.GetInstance().GoToRoot();
		};
		
		accessories.imagePicked += () => {
			editMenu.Palette = null;
			MenuManager.GetInstance().ShowMenu(editMenu.gameObject.GetComponent<PaletteAndEditMenu>(), false);
		};

	}
	
}
