/*
 * Applies edit actions and colour choices from a PaletteAndEditMenu to whichever accessory the
 * collection has selected. Setting Palette also pushes it to the menu's colours, so the menu shows
 * the palette held here.
 */
using UnityEngine;

[RequireComponent(typeof(PaletteAndEditMenu))]
public class ItemEditor : MonoBehaviour {
	public AccessoryCollection accessories;

	private ColorPalette _palette;
	public ColorPalette Palette {
		get { return _palette; }
		set { 
			_palette = value;
			this.GetComponent<PaletteAndEditMenu>().Colors = value;
		}
	}
	 
	public float rotationIncrement = 10;
	public float zoomfactor = 1.05f;
	private int selectedAsset;
	
	// Use this for initialization
	void Start () {
		PaletteAndEditMenu menu = this.GetComponent<PaletteAndEditMenu>();

		//do like this and allow register of multiple handlers
		menu.actionClicked += (sel) => {
			GameObject obj = accessories.GetSelected();
			// With no selected accessory, every action is ignored.
			if(obj != null) {
				switch((PaletteAndEditMenu.EditAction) sel) {
				case PaletteAndEditMenu.EditAction.MIRRORX:	//left-right mirror
					obj.transform.Rotate(Vector3.up, 180, Space.Self);
					Debug.Log("mirrorx");
					break;
				case PaletteAndEditMenu.EditAction.MIRRORY:	//up-down mirror
					obj.transform.Rotate(Vector3.right, 180, Space.Self);
					Debug.Log("mirrory");
					break;
				case PaletteAndEditMenu.EditAction.ROTATEL:	//ccw rotation
					obj.transform.Rotate(Vector3.forward, -rotationIncrement, Space.Self);
					break;
				case PaletteAndEditMenu.EditAction.ROTATER:	//cw rotation
					obj.transform.Rotate(Vector3.forward, rotationIncrement, Space.Self);
					break;
				case PaletteAndEditMenu.EditAction.SCALEL:	//zoom in
					// Scaling multiplies all axes, so a zoom in followed by a zoom out returns to
					// the starting scale apart from float rounding.
					obj.transform.localScale *= zoomfactor;
					break;
				case PaletteAndEditMenu.EditAction.SCALES:	//zoom out
					obj.transform.localScale *= 1.0f/zoomfactor;
					break;
				case PaletteAndEditMenu.EditAction.DELETE:	//delete
					accessories.DeleteSelected();
					MenuManager.GetInstance().GoToRoot();
					break;
				}
			}
		};
		
		menu.itemClicked += (sel) => {
			GameObject obj = accessories.GetSelected();
			// The chosen index is recorded even when nothing is selected. SaveManager may be
			// absent, hence the check.
			if(SaveManager.GetInstance() != null)
				SaveManager.GetInstance().SetPalette(sel);

			if(obj != null) {
				// sel indexes the palette's primary, secondary and detail arrays in parallel, one
				// array for each shader colour property.
				obj.renderer.material.SetColor("_Color",Palette.primary[sel]);
				obj.renderer.material.SetColor("_Color2", Palette.secondary[sel]);
				obj.renderer.material.SetColor("_Color3", Palette.detail[sel]);
			}
		};
	}
}
