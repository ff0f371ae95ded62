/*
 * Shows one swatch per colour triple of a ColorPalette and raises itemClicked with the touched
 * swatch's index, while a separate dismiss collider returns to the root menu. SetContent can be
 * called repeatedly and replaces earlier swatches, and the visible flag makes swatches created
 * later match the current Show state.
 */
using UnityEngine;
using System;

public class FloatingPalettemenu : MonoBehaviour, IInputResponder, IMenu {
	public GameObject menuItem;
	public Renderer bg;
	public float itemWidth;
	
	public event Action<int> itemClicked;
	
	Renderer[] visuals;
	Collider[] sensors;
	bool visible;
	
	public AudioSource click;
	public Collider dismiss;
	
	// Use this for initialization
	void Start () {
		visuals = null;
		sensors = null;
		visible = false;
		bg.enabled = false;
	}
	
	public void SetContent(ColorPalette pal) {
		// Old swatch objects are destroyed before the arrays are replaced, so repeated calls do
		// not pile up items.
		if(sensors != null) {
			for(int i=0;i<sensors.Length;++i) {
				if(sensors[i] != null)
					Destroy(sensors[i].gameObject);
			}
		}
		sensors = new Collider[pal.primary.Length];
		visuals = new Renderer[pal.primary.Length];
		GameObject spawn;
		for(int i=0;i<pal.primary.Length;++i) {
			spawn = Instantiate(menuItem) as GameObject;
			spawn.transform.parent = transform;
			spawn.transform.localPosition = menuItem.transform.position;
			sensors[i] = spawn.GetComponent<Collider>();
			sensors[i].enabled = visible;
			visuals[i] = spawn.GetComponent<Renderer>();
			visuals[i].enabled = visible;
			// The three palette arrays share one index, so secondary and detail need at least as
			// many entries as primary.
			visuals[i].material.SetColor("_Color", pal.primary[i]);
			visuals[i].material.SetColor("_Color2", pal.secondary[i]);
			visuals[i].material.SetColor("_Color3", pal.detail[i]);
			// Each swatch moves down by itemWidth times its index, stacking the list downward.
			spawn.transform.Translate(-spawn.transform.up * itemWidth * i, Space.World);
		}
	}
	
	public void Show (bool state) {
		// Before any SetContent call, only the dismiss collider and its renderer change.
		if(sensors != null) {
			for(int i=0;i<sensors.Length;++i)
				sensors[i].enabled = visuals[i].enabled = state;
			bg.enabled = state;
		}
		visible = state;
		dismiss.enabled = state;
		dismiss.renderer.enabled = state;
	}
	
	public void ProcessInput(InputEvent e) {
		if(e.state == InputEvent.State.BEGIN) {
			if(e.hit == dismiss) {
				MenuManager.GetInstance().GoToRoot();
				e.consumed = true;
				click.Play();
			}
			if(sensors != null) {
				for(int i=0;i<sensors.Length;++i) {
					if(sensors[i] == e.hit) {
						e.consumed = true;
						click.Play();
						if(itemClicked != null)
							itemClicked(i);
					}
				}
			}
		}
	}
}
