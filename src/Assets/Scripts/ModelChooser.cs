/*
 * Lets the player pick one of three models for the auto mode. Each model button stores its index
 * 0, 1 or 2 under automodel and clears load_autosave so the level starts from the beginning. It
 * then shows the loading indicator, reports the event and loads autoModeLevel after one second.
 * The navigation home button returns to the previous menu through the menu manager.
 */
using UnityEngine;
using System.Collections;

public class ModelChooser : MonoBehaviour,IInputResponder,IMenu {

	public Renderer visual;

	public Collider model1,model2,model3;

	public Texture2D menuBackground;

	public int autoModeLevel;

	public NavigationMenu navMenu;

	bool visible;

	// Use this for initialization
	void Start () {
		visible=false;
		// Colliders start disabled so hidden model buttons cannot be hit before Show(true).
		model3.enabled=model2.enabled=model1.enabled=false;

		
		navMenu.goHome+=delegate {
			MenuManager.GetInstance().GoBack();
		};
	}

	public void Show(bool state){
		visible=state;
		if(state){
			visual.material.mainTexture=menuBackground;
			// Only the home and more-apps navigation buttons are shown here.
			navMenu.ShowButtons(true,false,false,true,false);
		}
		model3.enabled=model2.enabled=model1.enabled=state;
	}

	public void ProcessInput(InputEvent e){
		// Only touch starts act, and only while the menu is shown.
		if(visible && e.state==InputEvent.State.BEGIN){
			if(e.hit==model1){
				e.consumed=true;
				//make sure it will play automatic from begin
				PlayerPrefs.DeleteKey("load_autosave");

				PlayerPrefs.SetInt("automodel",0);
				// Saved right away so the value survives the level load that follows.
				PlayerPrefs.Save();
				if(LoadingIndicator.GetInstance()!=null){
					LoadingIndicator.GetInstance().Show(true);
				}
				FlurryIntegration.ReportEvent("automode");
				StartCoroutine(_loadLevel(autoModeLevel));
				
			}else if(e.hit==model2){
				e.consumed=true;
				//make sure it will play automatic from begin
				PlayerPrefs.DeleteKey("load_autosave");

				PlayerPrefs.SetInt("automodel",1);
				PlayerPrefs.Save();
				if(LoadingIndicator.GetInstance()!=null){
					LoadingIndicator.GetInstance().Show(true);
				}
				FlurryIntegration.ReportEvent("automode");
				StartCoroutine(_loadLevel(autoModeLevel));
				
			}else if(e.hit==model3){
				e.consumed=true;
				//make sure it will play automatic from begin
				PlayerPrefs.DeleteKey("load_autosave");

				PlayerPrefs.SetInt("automodel",2);
				PlayerPrefs.Save();
				if(LoadingIndicator.GetInstance()!=null){
					LoadingIndicator.GetInstance().Show(true);
				}
				FlurryIntegration.ReportEvent("automode");
				StartCoroutine(_loadLevel(autoModeLevel));
				
			}
		}
	}


	IEnumerator _loadLevel(int lid){
		// Same one-second delay before loading as MainMenu uses.
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel(lid);
	}
}
