/*
 * Shared navigation bar of seven buttons, each raising its own event when touched. Menus choose
 * which buttons to show through ShowButtons, which always hides reset and the model chooser; those
 * two are switched separately. PushButtonState and PopButtonState save and restore one snapshot of
 * the enabled flags. The bar registers itself with the input dispatcher in Start, so it receives
 * input whatever menu is active.
 */
using UnityEngine;

public class NavigationMenu : MonoBehaviour,IInputResponder {

	public Collider home;

	public Collider iap;

	public Collider forward;
	
	public Collider moreapps;

	public Collider back;

	public Collider reset;

	public Collider modelchooser;

	public float iPadOffset;

	/// <summary>
	/// A single saved snapshot, so a second push overwrites the first.
	/// </summary>
	bool hm,ia,fw,bk,ma,rs,mc;

	public event System.Action goHome;
	public event System.Action showIAP;
	public event System.Action goForward;
	public event System.Action showMoreApps;
	public event System.Action goBack;
	public event System.Action resetScene;
	public event System.Action chooseModel;


	// Use this for initialization
	void Start () {
		
		home.enabled=iap.enabled=back.enabled=moreapps.enabled=forward.enabled=reset.enabled=modelchooser.enabled=false;
		// Every button starts hidden and unclickable; collider and renderer are toggled together
		// throughout.
		home.renderer.enabled=iap.renderer.enabled=back.renderer.enabled=moreapps.renderer.enabled=forward.renderer.enabled=reset.renderer.enabled=modelchooser.renderer.enabled=false;
		if(Application.loadedLevel==0){
			// On level 0 only the forward and more-apps buttons are shown.
			ShowButtons(false,false,true,true,false);
		}
		InputDispatcher.GetInstance().RegisterResponder(this);
	}

	public void ShowButtons(bool h,bool i,bool f,bool m,bool b){
		home.enabled=home.renderer.enabled=h;
		iap.enabled=iap.renderer.enabled=i;
		forward.enabled=forward.renderer.enabled=f;
		moreapps.enabled=moreapps.renderer.enabled=m;
		back.enabled=back.renderer.enabled=b;
		// Reset and model chooser are always hidden here, whatever the arguments.
		reset.enabled=reset.renderer.enabled=false;
		modelchooser.enabled=modelchooser.renderer.enabled=false;
	}

	public void PushButtonState(){
		// Only collider enabled flags are saved; on restore each renderer follows its collider.
		hm=home.enabled;
		ia=iap.enabled;
		fw=forward.enabled;
		ma=moreapps.enabled;
		bk=back.enabled;
		rs=reset.enabled;
		mc=modelchooser.enabled;
	}

	public void PopButtonState(){
		home.enabled=home.renderer.enabled=hm;
		iap.enabled=iap.renderer.enabled=ia;
		forward.enabled=forward.renderer.enabled=fw;
		moreapps.enabled=moreapps.renderer.enabled=ma;
		back.enabled=back.renderer.enabled=bk;
		reset.enabled=reset.renderer.enabled=rs;
		modelchooser.enabled=modelchooser.renderer.enabled=mc;
	}

	public void ShowResetButton(bool state){
		reset.enabled=reset.renderer.enabled=state;
	}

	public void ShowModelChoooser(bool state){
		modelchooser.enabled=modelchooser.renderer.enabled=state;
	}

	public void ProcessInput(InputEvent e){
		// Only touch starts act; an event with no subscriber is skipped, but the touch is still
		// consumed.
		if(e.state==InputEvent.State.BEGIN){
			if(e.hit==home){
				e.consumed=true;
				if(goHome!=null){goHome();}
			}else if(e.hit==iap){
				if(showIAP!=null){showIAP();} 
				e.consumed=true;
			}else if(e.hit==forward){
				if(goForward!=null){goForward();} 
				e.consumed=true;
			}else if(e.hit==moreapps){
				if(showMoreApps!=null){showMoreApps();}
				// Besides its event, more-apps also requests PlayHaven content and Chartboost's
				// more-apps view.
				PlayHaven.PlayHavenManager.instance.ContentRequest("more_games", true);
				ChartboostIntegration.ShowMoreApps();
				e.consumed=true;		
			}else if(e.hit==back){
				if(goBack!=null){goBack();}
				e.consumed=true;
			}else if(e.hit==reset){
				if(resetScene!=null){resetScene();}
				e.consumed=true;
			}else if(e.hit==modelchooser){
				if(chooseModel!=null){chooseModel();}
				e.consumed=true;
			}
		}
	}
}
