/*
 * Lets the user swap, flip, rotate and zoom a frame overlay from a FrameEditMenu, and widens it to
 * fit the screen's aspect. Start records the untouched scale, then subscribes to the menu's item
 * and action events. It fills the menu with the loader's icons and applies the width multiplier
 * once. ResetFrameAspect and ReturnToDefaultFrameApsect work as a pair. The first stores the
 * current texture and scale, undoes the widening and reloads the last frame from resourceNames.
 * The second puts the stored values back, so it must follow a call to the first.
 */
using UnityEngine;
using Prime31;

[RequireComponent(typeof(FrameEditMenu))]
public class FrameChanger : MonoBehaviour {

	public Renderer frame;
	public FrameResourceLoader frames;
	private Texture origFrameTex;
	private Vector3 origScale;

	public float rotationIncrement = 10;
	public float zoomFactor = 1.05f;
	private Vector3 savedScale;

	// Use this for initialization
	void Start () {

		origScale = frame.transform.localScale;
		
		//get FrameIconMenu
		FrameEditMenu menu = GetComponent<FrameEditMenu>();
		
		// Item 0 is the blank frame. Any other id maps to frame id-1 in the loader, so icon 3
		// loads frame 2.
		menu.itemClicked += (id) => {
			if(id == 0) {
				frame.material.mainTexture = frames.blank;
				// origScale was captured before widening, so restoring it and reapplying the
				// multiplier drops any zoom while keeping the screen-fit width.
				frame.transform.localScale = origScale;
				Vector3 scale = frame.transform.localScale;
				
				scale.x *= frames.GetFrameWidthMultiplier();
				frame.transform.localScale = scale;
				
				frame.transform.parent.position = Vector3.zero;
			}
			else {
				frame.material.mainTexture = frames.LoadTexture(id-1);
			}
		};

		menu.actionClicked += (id) => {
			Debug.Log ("performed action " + id);
			switch(id) {
			//rotations
			case 0:	//flip180
				frame.transform.Rotate(Vector3.up, 180, Space.Self);
				break;
			case 1:
				frame.transform.Rotate(Vector3.right, 180, Space.Self);
				break;

				//zooming		
			case 2:	//zoomin
				frame.transform.localScale *= zoomFactor;
				break;
			case 3:	//zoomout
				frame.transform.localScale *= 1.0f/zoomFactor;
				break;

			case 4: //ccw
				frame.transform.Rotate(Vector3.forward, -rotationIncrement, Space.Self);
				break;
			case 5:	//cw
				frame.transform.Rotate(Vector3.forward, rotationIncrement, Space.Self);
				break;
			}
		};

		menu.SetContent(frames.icons);

		Vector3 scale = frame.transform.localScale;
		scale.x *= frames.GetFrameWidthMultiplier();
		frame.transform.localScale = scale;

		origFrameTex = null;
	}

	public bool FrameVisible {
		get {
			return frame.enabled;
		}
		set {
			frame.enabled = value;
		}
	}

	public void ResetFrameAspect() {
		origFrameTex = frame.material.mainTexture;
		savedScale = frame.transform.localScale;
		Vector3 scale = savedScale;
		// Dividing by the multiplier undoes only the widening from Start. Any zoom applied since
		// then stays in the scale.
		scale.x /= frames.GetFrameWidthMultiplier();
		frame.transform.localScale = scale;
		if(origFrameTex != frames.blank)
			frame.material.mainTexture = frames.LoadTexture(frames.GetLastID(), false);
	}
	
	public void ReturnToDefaultFrameApsect() {
		frame.material.mainTexture = origFrameTex;
		frame.transform.localScale = savedScale;
	}
}
