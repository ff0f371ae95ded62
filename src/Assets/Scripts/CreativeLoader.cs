/*
 * Loads a user image as the model in creative mode and drives the flow from editing items, to
 * picking a frame, to saving. forwardAction holds the next step for the forward button.
 * showFramePickerHandler moves to the frame menu and arms takePicture. Back re-enables items and
 * rearms the frame step.
 */
using System.IO;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CameraImagePicker))]
public class CreativeLoader : MonoBehaviour {
	public Renderer modelVisual;
	public NavigationMenu navmenu;
	public CategoryMenu categories;
	public FrameEditMenu frames;
	public AccessoryCollection items;
	public SaveMenu save;
	
	private System.Action forwardAction;
	private float ts;
	public float preventButtonDoubleClick = 0.5f;

	// Use this for initialization
	IEnumerator Start ()
	{
		Texture2D tex = new Texture2D(4, 4);
		// The image path comes from the "texfile" preference. The 4x4 size is only a placeholder,
		// since LoadImage replaces it with the decoded image's size.
		byte[] buf = File.ReadAllBytes(PlayerPrefs.GetString("texfile"));
		tex.LoadImage(buf);

		modelVisual.material.mainTexture = tex;

		Vector3 s = Vector3.one;
		// Width is scaled by height/width, so a 1000x750 image gives x = 0.75. Portrait images are
		// also rotated below.
		s.x *= 1.0f*tex.height/tex.width;
		modelVisual.transform.localScale = s;
		if(tex.width < tex.height)
			modelVisual.transform.localRotation = Quaternion.Euler(0, 180, -90);

        yield return new WaitForEndOfFrame();

		navmenu.ShowButtons(true, true, true, true, false);
		
		navmenu.goHome += () => {
			Application.LoadLevel(0);
		};

		navmenu.goForward += () => {
			forwardAction();
		};

		navmenu.goBack += () => {
			//reenable all items
			items.Enable();
			forwardAction = showFramePickerHandler;
			navmenu.ShowButtons(true, true, true, true, false);
			frames.GetComponent<FrameChanger>().FrameVisible = false;
			MenuManager.GetInstance().ChangeRoot(categories);
		};
		
		if(LoadingIndicator.GetInstance() != null)
			LoadingIndicator.GetInstance().Show(false);

		save.done += () => {
			navmenu.PopButtonState();
		};

		forwardAction = showFramePickerHandler;
		ts = Time.time;
	}

	void showFramePickerHandler() {
		// takePicture ignores forward presses until this time passes, so one double tap cannot run
		// through the frame step straight into saving.
		ts = Time.time + preventButtonDoubleClick;
		Debug.Log("picking frame");
		items.Disable();
		navmenu.ShowButtons(true, true, true, true, true);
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
			MenuManager.GetInstance().ShowMenu(save, false);
			navmenu.PushButtonState();
			navmenu.ShowButtons(false, false, false, false, false);
		}
	}
}
