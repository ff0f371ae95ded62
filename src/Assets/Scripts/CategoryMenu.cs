/*
 * Builds a row of icon buttons once at start and reports the touched one's index through
 * categorySelected. Start also registers this menu as the MenuManager root menu, and Show relies
 * on Start having filled the arrays.
 */
using UnityEngine;
using System;

public class CategoryMenu : MonoBehaviour, IInputResponder, IMenu {
	public GameObject menuItem;
	public Texture[] icons;
	public float itemWidth;
	
	public event Action<int> categorySelected;
	
	public AudioSource click;
	
	Collider[] buttons;
	Renderer[] visuals;
	
	// Use this for initialization
	void Start () {
		buttons = new Collider[icons.Length];
		visuals = new Renderer[icons.Length];
		GameObject spawn;
		for(int i=0;i<icons.Length;++i) {
			spawn = Instantiate(menuItem) as GameObject;
			spawn.transform.parent = transform;
			buttons[i] = spawn.collider;
			visuals[i] = spawn.renderer;
			visuals[i].material.mainTexture = icons[i];
			// Items spread along the right axis from half the row width downward; with four icons
			// and width 1 the offsets are 2, 1, 0 and -1.
			spawn.transform.Translate(spawn.transform.right * (icons.Length * itemWidth * 0.5f - itemWidth*i), Space.World);
		}
		MenuManager.GetInstance().rootMenu = this;
	}
	
	public void Show(bool state) {
		for(int i=0;i<buttons.Length;++i) {
			buttons[i].enabled = state;
			visuals[i].enabled = state;
		}
	}
	
	public void ProcessInput(InputEvent e) {
		if(e.state == InputEvent.State.BEGIN) {
			for(int i=0;i<buttons.Length;++i) {
				if(buttons[i] == e.hit) {
					e.consumed = true;
					click.Play();
					if(categorySelected != null)
						categorySelected(i);
					break;
				}
			}
		}
	}
}
