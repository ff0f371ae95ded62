/*
 * Wires the category menu for creative mode. A chosen category sets the instantiator's resources
 * and fills and shows the items menu from the root, without writing any saved state.
 */
using UnityEngine;

[RequireComponent(typeof(CategoryMenu))]
public class CreativemodeItemCreator : MonoBehaviour {
	public ResourceManager[] resources;
	public CreativemodeInstantiator changer;
	
	void Start () {
		CategoryMenu cats = GetComponent<CategoryMenu>();
		cats.categorySelected += (sel) => {
			changer.resources = resources[sel];
			ItemsMenu items = changer.GetComponent<ItemsMenu>();
			items.SetContent(resources[sel].icons);
			items.SetEnabledAssets(resources[sel].NumUnlocked);
			MenuManager.GetInstance().GoToRoot();
			MenuManager.GetInstance().ShowMenu(items, false);
		};

	}
}
