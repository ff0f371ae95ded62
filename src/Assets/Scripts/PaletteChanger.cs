/*
 * Applies palette colours to a target renderer. Assigning palette fills the floating menu.
 * Clicking item id writes that index's three colours to the material's colour slots and saves the
 * index when a save manager exists.
 */
using UnityEngine;

[RequireComponent(typeof(FloatingPalettemenu))]
public class PaletteChanger : MonoBehaviour {
	private ColorPalette _palette;
	public Renderer visual {get;set;}

	public ColorPalette palette {
		get { return _palette; }
		set { 
			_palette = value;
			this.GetComponent<FloatingPalettemenu>().SetContent(value);
		}
	}

	// Use this for initialization
	void Start () {
		FloatingPalettemenu menu = this.GetComponent<FloatingPalettemenu>();
		
		//do like this and allow register of multiple handlers
		
		menu.itemClicked += (id) => {
			if(SaveManager.GetInstance() != null)
				SaveManager.GetInstance().SetPalette(id);
			// visual must be set before any click, and id must be valid in all three palette
			// arrays.
			visual.material.SetColor("_Color", palette.primary[id]);
			visual.material.SetColor("_Color2", palette.secondary[id]);
			visual.material.SetColor("_Color3", palette.detail[id]);
		};
	}
}
