/*
 * Registers itself as the menu manager's root menu and, whenever shown, forwards the showing to
 * realRoot.
 */
using UnityEngine;

public class DummyRootMenu : MonoBehaviour,IInputResponder,IMenu {

	public MainMenu realRoot;

	void Start () {
		MenuManager.GetInstance().rootMenu=this;
	}

	public void Show(bool state){
		if(state){
			MenuManager.GetInstance().ShowMenu(realRoot,false);
		}
	}

	public void ProcessInput(InputEvent e){
	}
}
