/*
 * Keeps a stack of menus with the root at the bottom, and shows and registers menus with
 * InputDispatcher as they are pushed and popped. Awake sets the singleton and, at the end of the
 * first frame, pushes the root. ShowMenu pushes, GoBack pops and re-activates the new top, and
 * GoToRoot and ChangeRoot unwind everything down to a single root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour {

	public IMenu rootMenu;

	Stack<IMenu> menus;

	static MenuManager instance; 
	
	public static MenuManager GetInstance(){
		return instance;
	}

	void Awake(){
		if(instance==null){
			menus=new Stack<IMenu>();
			instance=this;
			StartCoroutine(RegisterRoot());
		}else{
			Debug.LogError("duplicate singleton instance detected: MenuManager");
		}
	}
	
	IEnumerator RegisterRoot(){
		// Waits until the end of the first frame, after other scripts' Awake and Start have run.
		yield return new WaitForEndOfFrame();
		menus.Push(rootMenu);
		rootMenu.Show(true);
		InputDispatcher.GetInstance().RegisterResponder(rootMenu);
	}

	public void ShowMenu(IMenu m,bool keepPrevious=false){
		//deregister responder of current top menu
		if(menus.Count>1 && !keepPrevious){
			IMenu last=menus.Peek();
			InputDispatcher.GetInstance().DeregisterResponder(last);
			last.Show(false);
		}
		InputDispatcher.GetInstance().RegisterResponder(m);
		m.Show(true);
		menus.Push(m);
	}

	public void GoBack(){
		if(menus.Count>0){
			IMenu last=menus.Pop();
			InputDispatcher.GetInstance().DeregisterResponder(last);
			last.Show(false);
			//activate top menu again if any
			if(menus.Count>0){
				last=menus.Peek();
				// Deregistering before registering covers a top menu that stayed registered,
				// through keepPrevious or as the root.
				InputDispatcher.GetInstance().DeregisterResponder(last);
				InputDispatcher.GetInstance().RegisterResponder(last);
				last.Show(true);
			}
		}
	}

	public void GoToRoot(){
		while(menus.Count>0){
			//get current top menu
			IMenu top=menus.Pop();
			//remove it
			InputDispatcher.GetInstance().DeregisterResponder(top);
			top.Show(false);
		}
		InputDispatcher.GetInstance().DeregisterResponder(rootMenu);

		menus.Clear();
		menus.Push(rootMenu);
		InputDispatcher.GetInstance().RegisterResponder(rootMenu);
		rootMenu.Show(true);
	}
	public void ChangeRoot(IMenu newroot){
		while(menus.Count>0){
			//get current top menu
			IMenu top=menus.Pop();
			//remove it
			InputDispatcher.GetInstance().DeregisterResponder(top);
			top.Show(false);
		}
		InputDispatcher.GetInstance().DeregisterResponder(rootMenu);
		rootMenu.Show(false);

		menus.Clear();
		// From here on, GoToRoot returns to newroot.
		rootMenu=newroot;
		menus.Push(rootMenu);
		InputDispatcher.GetInstance().RegisterResponder(rootMenu);
		rootMenu.Show(true);
	}

}
