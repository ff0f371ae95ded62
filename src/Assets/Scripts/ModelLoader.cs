/*
 * Sets up the preset-model scene. It loads the model texture chosen in preferences, wires the
 * navigation menu, model chooser and save menu, and restores an autosave when one is requested.
 * forwardAction moves from showFramePickerHandler to takePicture, and back resets it to the frame
 * step. ts blocks forward presses briefly after entering the frame step. Going home saves state
 * through SaveManager before loading scene 0.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class ModelLoader : MonoBehaviour {
	public string[] modelResources;
	public Renderer modelVisual;
	public NavigationMenu navMenu;
	public CameraImagePicker picker;
	public CategoryMenu categories;
	public FrameEditMenu frames;
	public SaveMenu save;
	public InPlaceModelChooser modelChooser;
	private System.Action forwardAction;

	private float ts;
	public float preventButtonDoubleclick = 0.5f;
	
	// Use this for initialization
	IEnumerator Start () {
		// The preference "automodel" holds the index into modelResources and defaults to 0.
		// modelChosen below updates it.
		Texture2D tex = Resources.Load(modelResources[PlayerPrefs.GetInt("automodel", 0)], typeof(Texture2D)) as Texture2D;
		 modelVisual.material.mainTexture = tex;
		
		navMenu.ShowButtons(true, true, true, true, false);
		navMenu.ShowModelChoooser(true);
		navMenu.ShowResetButton(true);
		
		navMenu.goHome += () => {
			SaveManager.GetInstance().Save();
			Application.LoadLevel(0);
		};
		
		navMenu.goForward += () => {
			forwardAction();
		};
		
		navMenu.goBack += () => {
			forwardAction = showFramePickerHandler;
			navMenu.ShowButtons(true, true, true, true, false);
			navMenu.ShowModelChoooser(true);
			navMenu.ShowResetButton(true);
			MenuManager.GetInstance().ChangeRoot(categories);
			frames.GetComponent<FrameChanger>().FrameVisible = false;
		};
		
		navMenu.resetScene += () => {
			categories.GetComponent<AutomodeItemInitializer>().ResetScene();
		};

		navMenu.chooseModel += () => {
			MenuManager.GetInstance().ShowMenu(modelChooser, false);
		};

		modelChooser.modelChosen += (sel) => {
			modelVisual.material.mainTexture = Resources.Load(modelResources[sel]) as Texture2D;
			PlayerPrefs.SetInt("automodel", sel);
			Debug.Log("model chosen");
			// The previous model texture is no longer referenced by the renderer, so unloading
			// here lets it be freed.
			Resources.UnloadUnusedAssets();
		};
		
		if(LoadingIndicator.GetInstance() != null)
			LoadingIndicator.GetInstance().Show(false);

		save.done += () => {
			navMenu.PopButtonState();
		};

		// This is set before the autosave branch yields, so forward already works during that
		// frame.
		forwardAction = showFramePickerHandler;

		if(PlayerPrefs.GetInt("load_autosave",0) > 0) {
			// The request key is deleted and saved before loading, so a later load of this scene
			// does not restore the autosave again.
			PlayerPrefs.DeleteKey("load_autosave");
			PlayerPrefs.Save();
			Debug.Log("loading autosave");
			yield return new WaitForEndOfFrame();

			int[] assets = SaveManager.GetInstance().GetAssets();
			int[] palettes = SaveManager.GetInstance().GetPalettes();

			
			AutomodeItemInitializer init = categories.GetComponent<AutomodeItemInitializer>();
			// Entry i of the saved asset and palette arrays is applied to resources[i]. The
			// SaveManager's current article is set to i first.
			for(int i = 0; i < assets.Length; i++) {
				SaveManager.GetInstance().SetArticle((SaveManager.ClothingArticle) i);
				init.resources[i].ApplySave(assets[i], palettes[i]);
			}
		}
		else
			SaveManager.GetInstance().Reset();

		ts = Time.time;
	}

	void showFramePickerHandler() {
		Debug.Log("picking frame");
		ts = Time.time + preventButtonDoubleclick;
		
		navMenu.ShowButtons(true, true, true, true, true);
		forwardAction = takePicture;
		frames.GetComponent<FrameChanger>().FrameVisible = true;
		MenuManager.GetInstance().ChangeRoot(frames);

		if(!InAppPurchase.IsPurchased(InAppPurchase.Ads) && !InAppPurchase.IsPurchased(InAppPurchase.All)) {
			Revmob.GetInstance().ShowFullscreen();
			ChartboostIntegration.ShowAds();
			
		}
	}

	void takePicture() {
		if(ts < Time.time) {
			navMenu.PushButtonState();
			navMenu.ShowButtons(false, false, false, false, false);
			MenuManager.GetInstance().ShowMenu(save, false);
		}
	}
}
