/*
 * A horizontally scrolling strip of color swatches built from a palette. Assigning Colors rebuilds
 * one item per primary color and computes the scroll limits. ProcessInput then tells a drag from a
 * tap by tracking the finger id from BEGIN through END. It scrolls the strip on drags and raises
 * itemClicked with the swatch index on taps.
 */
using UnityEngine;

public class PaletteMenu : MonoBehaviour, IInputResponder, IMenu {
	public GameObject menuItem;
	public float itemWidth;
	public Collider confirmButton;
	public int maxVisibleItems;
	
	public event System.Action<int> itemClicked;
	
	public AudioSource click;
	
	public Collider dragBackdrop;
	
	private Collider[] buttons;
	private Renderer[] visuals;
	private ColorPalette entries;
	
	private bool visible;
	private float beginpos;
	private Vector3 p;
	private Vector3 startpos;

	private int fid;
	private float minX;
	private float maxX;
	
	private bool moved;
	
	public ColorPalette Colors { 
		get { 
			return entries;
		}
		// Colors must be set before Show is called, since Show walks the buttons array that this
		// setter builds.
		set { 
			entries = value;
			
			if (buttons != null) {
				for (int i = 0; i < buttons.Length; i++)
				{
					if (buttons[i]!=null)
					{
						Destroy(buttons[i].gameObject);
					}
				}
			}
			
			buttons = new Collider[entries.primary.Length];
			visuals = new Renderer[entries.primary.Length];
			
			// Returns to the position captured in Start, so repeated assignments do not add up the
			// centering shift below.
			transform.position = p;
			
			for (int i = 0; i < entries.primary.Length; i++)
			{
				GameObject go = Instantiate(menuItem) as GameObject;
				go.transform.parent = transform;
		
				buttons[i] = go.GetComponent<Collider>();
				buttons[i].enabled = visible;
				
				visuals[i] = go.GetComponent<Renderer>();
				visuals[i].enabled = visible;
				
				visuals[i].material.SetColor("_Color", entries.primary[i]);
				visuals[i].material.SetColor("_Color2", entries.secondary[i]);
				visuals[i].material.SetColor("_Color3", entries.detail[i]);
		
				// Items are laid out against transform.right, one itemWidth apart, with index 0
				// furthest along it.
				go.transform.Translate(-go.transform.right * itemWidth * i, Space.World);
			}
					
			// Shifts right by half the visible width. With itemWidth 1, 5 items and
			// maxVisibleItems 3, that is 1.5 units, and maxX becomes minX + 2, the scroll room for
			// the two hidden items.
			transform.Translate(transform.right * Mathf.Min(entries.primary.Length, maxVisibleItems) * itemWidth * 0.5f, Space.World);
			startpos = transform.position;
			minX = transform.position.x;
			maxX = minX + (entries.primary.Length - maxVisibleItems) * itemWidth;
		}
	}
	
	// Use this for initialization
	void Start () {
		buttons = null;
		visuals = null;
		visible = false;
		entries = null;

		p = transform.position;
		moved = false;
	}
	
	public void Show(bool state)
	{
		visible = state;
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].enabled = state;
			visuals[i].enabled = state;
		}
		confirmButton.enabled = state;
		confirmButton.GetComponent<Renderer>().enabled = state;
	}
	
	public void ProcessInput(InputEvent e)
	{
		switch (e.state) {
		case InputEvent.State.BEGIN:
			moved = false;
			if (dragBackdrop == e.hit)
			{
				e.consumed = true;
				fid = e.id;
				beginpos = e.pos.x;
				startpos = transform.position;
				break;
			}
			if (confirmButton == e.hit)
			{
				e.consumed = true;
				click.Play();
				MenuManager.GetInstance().GoToRoot();
				break;
			}
			for (int i = 0; i < buttons.Length; i++) {
				if (buttons[i] == e.hit)
				{
					e.consumed = true;
					fid = e.id;
					beginpos = e.pos.x;
					startpos = transform.position;
					break;
				}
			}
			break;
		case InputEvent.State.UPDATE:
			if (e.id == fid)
			{
				// A move of more than 0.03 along x starts a drag; once moved is set, every later
				// update follows the finger.
				if (moved || Mathf.Abs(beginpos - e.pos.x) > 0.03f)
				{
					Vector3 oldpos = transform.position;
					// The position is recomputed from startpos plus the total finger delta, not
					// accumulated per update.
					transform.position = startpos;
					float delta = e.pos.x - beginpos;
					transform.Translate(transform.right * delta, Space.World);
				
					if (transform.position.x < minX || transform.position.x > maxX)
					{
						// A step past minX or maxX is undone by restoring the previous position.
						transform.position = oldpos;
					}

					moved = true;
				}
			}
			break;
		case InputEvent.State.END:
			if (e.id == fid) { 
				// Only a touch that never dragged counts as a tap, and only if it ends on a
				// swatch.
				if (!moved)
				{
					for (int i = 0; i < buttons.Length; i++) {
						if (buttons[i] == e.hit)
						{
							e.consumed = true;
							if (itemClicked != null)
							{
								itemClicked(i);
							}
							click.Play();
							break;
						}
					}
				}
				fid = -1;
			}
			break;
		}
	}
}
