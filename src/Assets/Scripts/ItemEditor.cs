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
			if(obj != null) {
				switch(sel) {
				case 0:	//left-right mirror
					obj.transform.Rotate(Vector3.up, 180, Space.Self);
					Debug.Log("mirrorx");
					break;
				case 1:	//up-down mirror
					obj.transform.Rotate(Vector3.right, 180, Space.Self);
					Debug.Log("mirrory");
					break;
				case 2:	//ccw rotation
					obj.transform.Rotate(Vector3.forward, -rotationIncrement, Space.Self);
					break;
				case 3:	//cw rotation
					obj.transform.Rotate(Vector3.forward, rotationIncrement, Space.Self);
					break;
				case 4:	//zoom in
					obj.transform.localScale *= zoomfactor;
					break;
				case 5:	//zoom out
					obj.transform.localScale *= 1.0f/zoomfactor;
					break;
				case 6:	//delete
					accessories.DeleteSelected();
					MenuManager.GetInstance().GoToRoot();
					break;
				}
			}
		};
		
		menu.itemClicked += (sel) => {
			GameObject obj = accessories.GetSelected();
			if(SaveManager.GetInstance() != null)
				SaveManager.GetInstance().SetPalette(sel);

			if(obj != null) {
				obj.renderer.material.SetColor("_Color",Palette.primary[sel]);
				obj.renderer.material.SetColor("_Color2", Palette.secondary[sel]);
				obj.renderer.material.SetColor("_Color3", Palette.detail[sel]);
			}
		};
	}
}
