/*
 * Main menu that starts the creative mode from a camera or gallery image, opens the model chooser
 * or purchase menu, and resumes the auto mode from the navigation forward button. Start moves the
 * menu for screens with a narrow aspect ratio and hooks the image picker callbacks. After two
 * frames it shows ads unless ads or everything was purchased, then wires navMenu.goForward. The
 * prevendDblclk flag blocks all input between opening a picker and that picker's callback, so a
 * second touch cannot open another one. Level loads are delayed by one second, and submenus by 0.2
 * seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(CameraImagePicker))]
public class MainMenu : MonoBehaviour,IInputResponder,IMenu {

	public Collider snap,galery,automode,iap;

	public Renderer visual;

	public Renderer buttonsVisual;

	public Texture2D menuBackground;

	public int creativeLevel=1;

	public ModelChooser modelChooser;

	public NavigationMenu navMenu;
	public IAPMenu iapMenu;

	public float ipadOffset;

	public Renderer iapVisual;

	// Use this for initialization
	IEnumerator Start () {
		visible=false;

		//check for ipad make right locateable
		float ratio=1.0f*Mathf.Max(Screen.width,Screen.height)/Mathf.Min(Screen.width,Screen.height);
		// Longer side over shorter side, so 1024x768 gives 1.33 and gets shifted, while 1920x1080
		// gives 1.78 and does not.
		if(ratio<1.39/*HDTV 16:9*/){
			transform.Translate(Vector3.right*ipadOffset,Space.World);
		}

		GetComponent<CameraImagePicker>().imageTaken+= delegate(string tname) {
			// The chosen image's name is left in PlayerPrefs under texfile for the creative level
			// to read after the load.
			PlayerPrefs.SetString("texfile",tname);
			PlayerPrefs.Save();
			FlurryIntegration.ReportEvent("creative");
			StartCoroutine(_loadLevel(creativeLevel));
			prevendDblclk=true;
		};
		GetComponent<CameraImagePicker>().imageAborted+=delegate {/*this is called also if saving works*/
			if(LoadingIndicator.GetInstance()!=null){
				LoadingIndicator.GetInstance().Show(false);
				// The flag is re-armed only when a loading indicator exists.
				prevendDblclk=true;
			}
		};

		// Two frame waits come before the ad calls.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		//ad
		if(!InAppPurchase.IsPurchased(InAppPurchase.Ads) 
		   && !InAppPurchase.IsPurchased(InAppPurchase.All)){
		

			//ad
			Revmob.GetInstance().ShowFullscreen();

			ChartboostIntegration.ShowAds();
		}


		navMenu.goForward+=delegate {
			// load_autosave=1 makes the auto mode level resume its saved state; ModelChooser
			// deletes this key to start fresh.
			PlayerPrefs.SetInt("load_autosave",1);
			PlayerPrefs.Save();
			if(LoadingIndicator.GetInstance()!=null){
				LoadingIndicator.GetInstance().Show(true);
			}
			StartCoroutine(_loadLevel(modelChooser.autoModeLevel));
		};
		prevendDblclk=true;
	}

	bool visible;

	public void Show(bool state){
		// Showing the menu also re-arms input; hiding it disables input.
		prevendDblclk=visible=state;
		snap.enabled=iap.enabled=automode.enabled=galery.enabled=state;
		buttonsVisual.enabled=state;
		iapVisual.enabled=state;
		if(state){
			visual.material.mainTexture=menuBackground;
			// The forward button appears only after a model has been chosen once, which stores the
			// automodel key.
			navMenu.ShowButtons(false,false,PlayerPrefs.HasKey("automodel"),true,false);
		}
	}

	
	//avoid sending two images when button has been touched twice
	bool prevendDblclk;

	public void ProcessInput(InputEvent e){	
		
		// Input is ignored while hidden or while a picker is pending.
		if(visible && prevendDblclk){
			//snap
			if(e.state==InputEvent.State.BEGIN && snap==e.hit){
				e.consumed=true;
				CameraImagePicker cip=GetComponent<CameraImagePicker>();
				cip.UseCameraForCapture();
				// The picker is anchored to a screen rectangle made by projecting two points 0.1
				// world units to either side of the button; Abs keeps the size positive whichever
				// corner lands lower.
				Vector3 bl=snap.transform.position+new Vector3(0.1f,0.1f,0);
				bl=Camera.main.WorldToScreenPoint(bl);
				Vector3 ur=snap.transform.position+new Vector3(-0.1f,-0.1f,0);
				ur=Camera.main.WorldToScreenPoint(ur);
				if(LoadingIndicator.GetInstance()!=null){
					LoadingIndicator.GetInstance().Show(true);
				}
				cip.PresentImagePicker(new Rect(bl.x,bl.y,Mathf.Abs(bl.x-ur.x),Mathf.Abs(bl.y-ur.y)));
				// Stays false until imageTaken or imageAborted sets it back.
				prevendDblclk=false;
			}else if(e.state==InputEvent.State.BEGIN && galery==e.hit){
				e.consumed=true;
				CameraImagePicker cip=GetComponent<CameraImagePicker>();
				cip.UsePictureLibrary();
				Vector3 bl=galery.transform.position+new Vector3(0.1f,0.1f,0);
				bl=Camera.main.WorldToScreenPoint(bl);
				Vector3 ur=galery.transform.position+new Vector3(-0.1f,-0.1f,0);
				ur=Camera.main.WorldToScreenPoint(ur);
				if(LoadingIndicator.GetInstance()!=null){
					LoadingIndicator.GetInstance().Show(true);
				}
				cip.PresentImagePicker(new Rect(bl.x,bl.y,Mathf.Abs(bl.x-ur.x),Mathf.Abs(bl.y-ur.y)));
				prevendDblclk=false;
			}//automode
			else if(e.state==InputEvent.State.BEGIN && automode==e.hit){
				e.consumed=true;
				
				// The submenu opens 0.2 seconds later through the menu manager rather than right
				// away.
				StartCoroutine(_delayShowMenu(modelChooser));
			}//iap
			else if(e.state==InputEvent.State.BEGIN && iap==e.hit){
				e.consumed=true;
				
				StartCoroutine(_delayShowMenu(iapMenu));
			}
		}
	}

	IEnumerator _loadLevel(int lid){
		// The one-second wait leaves time for the loading indicator to appear before the level
		// loads.
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel(lid);
	}

	IEnumerator _delayShowMenu(IMenu m){
		yield return new WaitForSeconds(0.2f);
		MenuManager.GetInstance().ShowMenu(m);
	}

}
