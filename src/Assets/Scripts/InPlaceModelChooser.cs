/*
 * Offers three model colliders and reports the touched one as index 0, 1 or 2 through modelChosen.
 * Start hides them, and Show toggles the renderer together with all three colliders.
 */
using UnityEngine;
using System;

public class InPlaceModelChooser : MonoBehaviour, IInputResponder, IMenu {
	public Collider model1;
	public Collider model2;
	public Collider model3;
	public NavigationMenu navMenu;
	
	public event Action<int> modelChosen;
	
	void Start () {
		renderer.enabled = model1.enabled = model2.enabled = model3.enabled = false;
	}
	
	public void Show(bool state) {
		renderer.enabled = model1.enabled = model2.enabled = model3.enabled = state;
	}
	
	public void ProcessInput(InputEvent e) {
		if(model1 == e.hit) {
			e.consumed = true;
			// The menu goes back before the event fires, so handlers run after navigation.
			MenuManager.GetInstance().GoBack();
			if(modelChosen != null) modelChosen(0);
		}
		else if(model2 == e.hit) {
			e.consumed = true;
			MenuManager.GetInstance().GoBack();
			if(modelChosen != null) modelChosen(1);
		}
		else if(model3 == e.hit) {
			e.consumed = true;
			MenuManager.GetInstance().GoBack();
			if(modelChosen != null) modelChosen(2);
		}
	}
}
