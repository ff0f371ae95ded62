/*
 * Keeps a stack of placed accessory objects over an imported image and lets touch input select,
 * drag and pinch-scale either one accessory or the image. It registers with the input dispatcher,
 * which feeds ProcessInput. Selection is an index into the list plus an image flag, and two finger
 * ids track a drag finger and a second, scaling finger. Picking an accessory moves it to the end
 * of the list, restacks every depth and raises picked with its palette. Touching the backdrop
 * clears the selection and raises deselected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AccessoryCollection : MonoBehaviour, IInputResponder  {
	public GameObject placeablePrefab;
	public Collider backdrop;
	public ImportedImageManipulator image;

	private List<Record> objects;
	/// <summary>
	/// Index into objects of the selected accessory, or -1 when none; a pick or a create always
	/// sets it to the last entry.
	/// </summary>
	private int selected;

	/// <summary>
	/// fid1 is the finger that drags and fid2 a second finger that scales; -1 means unassigned.
	/// </summary>
	private int fid1;
	private int fid2;
	private Vector3 prev_pos1;
	/// <summary>
	/// Distance from the second finger to the first finger's last position, used as the baseline
	/// for the next scale step.
	/// </summary>
	private float prev_distance;

	public float zoffset = -0.5f;
	
	private class Record {
		public GameObject obj;
		public ColorPalette pal;

		public Record(GameObject o, ColorPalette p) {
			obj = o;
			pal = p;
		}
	}

	private bool imageSelected;

	public event Action<ColorPalette> picked;
	public event Action imagePicked;
	public event Action deselected;

	// Use this for initialization
	System.Collections.IEnumerator Start () {
		objects = new List<Record>();
		selected = -1;
		fid1 = -1;
		fid2 = -1;
		InputDispatcher.GetInstance().RegisterResponder(this);

		imageSelected = true;
		image.Select();

		// Raising imagePicked only at the end of the frame lets handlers added in other Start
		// calls of this frame receive it.
		yield return new WaitForEndOfFrame();

		if(imagePicked != null)
			imagePicked();
	}

	public GameObject CreatePrefab(Texture2D image, ColorPalette palette) {
		//disable currently selected
		if(selected != -1)
			objects[selected].obj.renderer.material.SetFloat("_selected", 0);

		if(imageSelected) {
			this.image.Deselect();
		}

		

		//create
		GameObject newObject = Instantiate(placeablePrefab) as GameObject;
		// Keeps the aspect ratio with the longer side at 0.8, e.g. a 1024x512 texture gives a
		// scale of (0.8, 0.4, 0.8).
		Vector3 baseScale = Vector3.one * 0.8f;

		if(image.width > image.height)
			baseScale.y *= 1.0f * image.height/image.width;
		else
			baseScale.x *= 1.0f * image.width/image.height;

		newObject.transform.localScale = baseScale;
		newObject.renderer.material.mainTexture = image;

		//set palette color
		newObject.renderer.material.SetColor("_Color", palette.GetPrimaryDefault());
		newObject.renderer.material.SetColor("_Color2", palette.GetSecondaryDefault());
		newObject.renderer.material.SetColor("_Color3", palette.GetDetailDefault());

		//enable selected
		newObject.renderer.material.SetFloat("_selected", 1);

		Vector3 tmp = newObject.transform.position;
		objects.Add(new Record(newObject, palette));
		// Depth follows the list size, e.g. the third object with zoffset -0.5 gets 0.01*3 + 0.03
		// + 0.5 = 0.56.
		tmp.z = 0.01f*objects.Count + 0.03f - zoffset;
		newObject.transform.position = tmp;

		selected = objects.Count-1;

		return newObject;
	}

	/// <summary>
	/// An accessory selection takes precedence over the image.
	/// </summary>
	public GameObject GetSelected() {
		if(selected != -1)
			return objects[selected].obj;
		else if(imageSelected)
			return image.gameObject;
		else
			return null;
	}

	/// <summary>
	/// Removes the highlight and stops input, but keeps the selection index so Enable can resume
	/// input.
	/// </summary>
	public void Disable() {
		if(selected != -1) {
			objects[selected].obj.renderer.material.SetFloat("_selected", 0);
		}
		else if(imageSelected) {
			image.Deselect();
		}
		InputDispatcher.GetInstance().DeregisterResponder(this);
	}

	public void Enable() {
		InputDispatcher.GetInstance().RegisterResponder(this);
	}

	/// <summary>
	/// Finger ids are cleared so an ongoing drag does not move another object; the image cannot be
	/// deleted here.
	/// </summary>
	public void DeleteSelected() {
		if(selected != -1) {
			Destroy(objects[selected].obj);
			objects.RemoveAt(selected);
			selected = -1;
			fid1 = fid2 = -1;
		}
	}

	public void ProcessInput (InputEvent e) {
		//deselect selected asset if backdrop is touched
		if((selected != -1 || imageSelected) && backdrop == e.hit) {
			e.consumed = true;
			//deselect
			if(selected != -1) {
				objects[selected].obj.renderer.material.SetFloat("_selected", 0);
			}
			selected = -1;
			fid1 = fid2 = -1;
			if(imageSelected) {
				image.Deselect();
			}

			if(deselected != null)
				deselected();
		}
		
		// && binds before ||, so a new pick is possible when nothing is selected or when no drag
		// finger is held.
		if(selected == -1 && !imageSelected || fid1 == -1) {
			if(e.state == InputEvent.State.BEGIN) {
				//test if collider image was hit
				if(image.collider == e.hit) {
					e.consumed = true;
					imageSelected = true;
					image.Select();
					fid1 = e.id;
					fid2 = -1;
					prev_pos1 = e.pos;

					//deselect accessory
					if(selected != -1) {
						objects[selected].obj.renderer.material.SetFloat("_selected", 0);
						selected = -1;
					}

					if(imagePicked != null)
						imagePicked();
				}
				else {
					if(imageSelected) {
						imageSelected = false;
						image.Deselect();
					}

					for(int i = 0; i < objects.Count; i++) {
						if(e.hit == objects[i].obj.collider) {
							e.consumed = true;

							//also deselect here
							if(selected != -1) {
								objects[selected].obj.renderer.material.SetFloat("_selected", 0);
							}

							// Moving the pick to the end of the list makes the list order the
							// stacking order.
							Record pick = objects[i];
							objects.RemoveAt(i);
							objects.Add(pick);
							selected = objects.Count - 1;
							fid1 = e.id;
							fid2 = -1;
							prev_pos1 = e.pos;

							pick.obj.renderer.material.SetFloat("_selected", 1);

							//reorder list
							for(int j = 0; j < objects.Count; j++) {
								Vector3 tmp = objects[j].obj.transform.position;
								// Each entry's depth comes from its list position, 0.1 apart, e.g.
								// with zoffset -0.5 the first gets 0.63 and the second 0.73.
								tmp.z = 0.1f*(j+1) + 0.03f - zoffset;
								objects[j].obj.transform.position = tmp;
							}

							//send color palette event
							if(picked != null) {
								picked(pick.pal);
							}
							break;
						}
					}
				}
			}
		
		}
		else if(e.state == InputEvent.State.UPDATE && fid1 == e.id) {
			// Dragging applies only while no second finger is down, moving the target by the
			// change in e.pos.
			if(fid2 == -1) {
				Debug.Log ("move");
				if(imageSelected)
					image.transform.position += (e.pos - prev_pos1);
				else
					objects[selected].obj.transform.position += (e.pos - prev_pos1);
			}
			// Updated even during a pinch, so the scaling distance is measured to the first
			// finger's current position.
			prev_pos1 = e.pos;
		}
		else if(e.state == InputEvent.State.BEGIN && fid2 == -1) {
			if(image.collider == e.hit) {
				fid2 = e.id;
				prev_distance = (e.pos - prev_pos1).magnitude;
			}
			else {
				for(int i = 0; i < objects.Count; i++) {
					if(e.hit == objects[i].obj.collider) {
						fid2 = e.id;
						prev_distance = (e.pos - prev_pos1).magnitude;
						break;
					}
				}
			}
		}
		else if(e.state == InputEvent.State.UPDATE && fid2 == e.id){
			// Scales by the ratio of distances, e.g. fingers moving from 100 to 150 apart multiply
			// the scale by 1.5.
			float current_dist = (e.pos - prev_pos1).magnitude;

			if(imageSelected) {
				image.transform.localScale *= current_dist/prev_distance;
			}
			else {
				objects[selected].obj.transform.localScale *= current_dist/prev_distance;
			}
			prev_distance = current_dist;
				Debug.Log ("zoom");
		}
		else if(e.state == InputEvent.State.END) {
			if(fid2 == e.id) {
				fid2 = -1;
			}
			else if(fid1 == e.id) {
				fid1 = -1;
			}
		}
	}

	void LateUpdate() {
		// Once no touches remain, both finger ids are cleared so the next touch starts a fresh
		// pick; this happens only while an accessory is selected.
		if(selected != -1 && Input.touchCount == 0) {
			fid1 = fid2 = -1;
		}
	}
}
