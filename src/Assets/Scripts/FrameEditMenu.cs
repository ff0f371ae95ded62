/*
 * A horizontal strip of action buttons that can be dragged sideways, paired with an ItemsMenu of
 * frame icons and a manipulator object that one finger moves and a second finger scales. Touches
 * are tracked by finger id: fid for the strip drag, and man_fid and man_fid2 for the manipulator.
 * An action fires on release only if the touch never became a drag. Start must run before
 * SetContent, because it stores the home position p and forwards frameItems clicks through
 * itemClicked.
 */
using UnityEngine;
using System;

public class FrameEditMenu : MonoBehaviour, IInputResponder, IMenu 
{
	public GameObject menuItem;
	public float itemWidth;
	public int maxVisibleItems;
	public AudioSource click;
	public Collider dragBackdrop;
	public Texture2D[] actions;
	public Collider frameManipulator;
	public ItemsMenu frameItems;
	
	Collider[] buttons;
	Renderer[] visuals;
	bool visible;
	float beginpos;
	Vector3 p;
	Vector3 startpos;
	int fid;
	float minX;
	float maxX;
	bool moved;
	
	// manipulator
	int man_fid;
	Vector3 man_startpos;
	int man_fid2;
	Vector3 man_startpos2;
	float prevDistance;
	
	public event Action<int> itemClicked;
	public event Action<int> actionClicked;
	
	// Use this for initialization
	void Start () {
		fid = -1;
		p = transform.position;
		visible = false;
		moved = false;
		frameManipulator.enabled = false;
		man_fid = -1;
		man_fid2 = -1;
		frameItems.itemClicked += delegate(int id) {
			if(itemClicked != null)
				itemClicked(id);
		};
	}
	
	public void SetContent(Texture2D[] icns) {
		Debug.Log("setting content on " + name + " #" + icns.Length);
		if(buttons != null) {
			for(int i=0;i<buttons.Length;++i) {
				if(buttons[i] != null)
					Destroy(buttons[i].gameObject);
			}
		}
		// Buttons come from the actions textures; icns only goes to frameItems.
		int length = actions.Length;
		buttons = new Collider[length];
		visuals = new Renderer[length];
		// Returning to p first keeps repeated calls from adding up the centring shift below.
		transform.position = p;
		GameObject spawn;
		for(int i=0;i<actions.Length;++i) {
			spawn = Instantiate(menuItem) as GameObject;
			spawn.transform.parent = transform;
			buttons[i] = spawn.collider;
			buttons[i].enabled = visible;
			visuals[i] = spawn.renderer;
			visuals[i].enabled = visible;
			visuals[i].material.mainTexture = actions[i];
			visuals[i].material.SetFloat("_selected", 0f);
			spawn.transform.Translate(-spawn.transform.right * itemWidth * i, Space.World);
		}
		frameItems.SetContent(icns);
		// Shifts right by half the visible width; with 6 actions, 4 visible and width 1, the strip
		// moves 2 units and maxX ends 2 above minX.
		transform.Translate(transform.right * Mathf.Min(length, maxVisibleItems) * itemWidth * 0.5f, Space.World);
		startpos = transform.position;
		minX = transform.position.x;
		maxX = minX + (length - maxVisibleItems) * itemWidth;
	}
	
	public void SetEnabledAssets(int numitems) {
		frameItems.SetEnabledAssets(numitems);
	}
	
	public void Show(bool state) {
		for(int i=0;i<buttons.Length;++i) {
			buttons[i].enabled = state;
			visuals[i].enabled = state;
		}
		frameManipulator.enabled = state;
		if(state) {
			MenuManager.GetInstance().ShowMenu(frameItems, false);
		}
	}
	
	public void ProcessInput(InputEvent e) {
		switch(e.state) {
		case InputEvent.State.BEGIN:
			moved = false;
			if(dragBackdrop == e.hit) {
				e.consumed = true;
				fid = e.id;
				beginpos = e.pos.x;
				startpos = transform.position;
			}
			else if(frameManipulator == e.hit) {
				e.consumed = true;
				if(man_fid == -1) {
					man_fid = e.id;
					man_startpos = e.pos;
					man_fid2 = -1;
				}
				else {
					man_fid2 = e.id;
					man_startpos2 = e.pos;
					// The pinch baseline is the distance between the two touch points at the
					// moment the second finger lands.
					prevDistance = (man_startpos - man_startpos2).magnitude;
				}
			}
			else {
				for(int i=0;i<buttons.Length;++i) {
					if(buttons[i] == e.hit) {
						e.consumed = true;
						fid = e.id;
						beginpos = e.pos.x;
						startpos = transform.position;
						break;
					}
				}
			}
			break;
		case InputEvent.State.UPDATE:
			// A drag starts only after the finger travels more than 0.03 in x; once moved is set,
			// every later update follows the finger.
			if(e.id == fid && (moved || Mathf.Abs(beginpos - e.pos.x) > 0.03f)) {
				Vector3 t = transform.position;
				transform.position = startpos;
				float off = e.pos.x - beginpos;
				transform.Translate(transform.right * off, Space.World);
				// A step that would leave the minX to maxX range restores the previous position
				// rather than clamping to the edge.
				if(transform.position.x < minX || transform.position.x > maxX)
					transform.position = t;
				moved = true;
			}
			if(e.id == man_fid) {
				frameManipulator.transform.position += e.pos - man_startpos;
				man_startpos = e.pos;
			}
			else if(e.id == man_fid2) {
				float newDistance = (man_startpos - e.pos).magnitude;
				// Scale follows the ratio of distances, so going from 2 to 3 apart multiplies
				// localScale by 1.5; man_startpos holds the first finger's latest position because
				// its updates overwrite it.
				frameManipulator.transform.localScale *= newDistance / prevDistance;
				prevDistance = newDistance;
			}
			break;
		case InputEvent.State.END:
			if(e.id == fid) {
				if(!moved) {
					for(int i=0;i<buttons.Length;++i) {
						if(buttons[i] == e.hit) {
							e.consumed = true;
							click.Play();
							if(actionClicked != null)
								actionClicked(i);
							break;
						}
					}
				}
				fid = -1;
			}
			if(e.id == man_fid) {
				// Lifting the first manipulator finger also ends the pinch.
				man_fid = man_fid2 = -1;
			}
			if(e.id == man_fid2) {
				man_fid2 = -1;
			}
			break;
		default:
			break;
		}
	}
}
