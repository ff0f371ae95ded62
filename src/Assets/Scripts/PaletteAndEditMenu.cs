/*
 * Drives the edit screen's scrolling strip of action buttons and hands palette display to
 * paletteMenu. Assigning Colors rebuilds the action buttons, passes the palette to paletteMenu and
 * relays its itemClicked as this menu's itemClicked. Show walks the buttons array, so Colors must
 * be assigned first. Input handling matches ItemsMenu's one-finger drag and tap scheme, plus a
 * confirm button that returns to the root menu.
 */
using UnityEngine;

/**
 * 
 * Manages two sub menus for the editing screen. One holds the different editing operations where the other 
 * holds indivudual sets of color palettes.
 * 
 **/
public class PaletteAndEditMenu : MonoBehaviour,IInputResponder,IMenu {
	
	public GameObject menuItem;
	public float itemWidth;

	public Collider confirmButton;

	public int maxVisibleItems;

	public AudioSource click;

    /**
     * Holds the actions in the top menu: rotation, deletion, etc.
     */ 
	public Texture2D[] actions;

	public Collider dragBackdrop;

    public FloatingPalettemenu paletteMenu;

	Collider[] buttons;
	Renderer[] visuals;

	ColorPalette entries;

	bool visible;

	float beginpos;
	
	Vector3 p;
	Vector3 startpos;
	
	int fid;
	
	float minX,maxX;

	bool moved;

	public event System.Action<int> itemClicked;
	public event System.Action<int> actionClicked;
	
	public enum EditAction{MIRRORX,MIRRORY,ROTATEL,ROTATER,SCALEL,SCALES,DELETE};

	public ColorPalette Colors{
		get{
			return entries;}
		set{
			entries=value;
			if(buttons!=null){
				for(int i=0;i<buttons.Length;i++){
					if(buttons[i]!=null){
						Destroy(buttons[i].gameObject);
					}
				}
			}
			
			// Only actions get buttons here; palette entries are shown by paletteMenu.
			int n=actions.Length;
			
			buttons=new Collider[n];
			visuals=new Renderer[n];
			
			// The layout starts from the position saved in Start, so each rebuild starts from the
			// same origin.
			transform.position=p;
			
			GameObject g;
			for(int i=0;i<actions.Length;i++){
				g=Instantiate(menuItem) as GameObject;
				g.transform.parent=transform;
				buttons[i]=g.GetComponent<Collider>();
				buttons[i].enabled=visible;
				visuals[i]=g.GetComponent<Renderer>();
				visuals[i].enabled=visible;
				
				visuals[i].material.mainTexture=actions[i];
				// Icons are tinted black at first.
				visuals[i].material.SetColor("_Color",new Color(0,0,0));//sets default black icns but opac and lum are changed in sub menu
				g.transform.Translate(-g.transform.right*itemWidth*i,Space.World);
			}
			
			// A null palette still rebuilds the action buttons but leaves paletteMenu's content
			// unchanged.
			if(entries!=null){
                paletteMenu.SetContent(entries);
			}
            paletteMenu.itemClicked+=delegate(int id) {
				if(itemClicked!=null){itemClicked(id);}
			};
			// Centers the visible part, for example 4 actions, 5 visible and width 1 shift by 2.
			transform.Translate(transform.right*Mathf.Min(n,maxVisibleItems)*itemWidth*0.5f,Space.World);
			startpos=transform.position;
			
			minX=transform.position.x;
			// Drag limit along x, for example 7 actions, 5 visible and width 1 allow up to minX+2;
			// with fewer actions than visible slots maxX is below minX, so no drag position passes
			// the limit.
			maxX=minX+(n-maxVisibleItems)*itemWidth;
		}
	}

	// Use this for initialization
	void Start () {
		buttons=null;
		visuals=null;
		visible=false;

		entries=null;

		p=transform.position;

		moved=false;
	}

	public void Show(bool state){
		visible=state;
		for(int i=0;i<buttons.Length;i++){
			buttons[i].enabled=state;
			visuals[i].enabled=state;
		}
		confirmButton.enabled=state;
		confirmButton.GetComponent<Renderer>().enabled=state;
		// The palette menu is handed to the menu manager with true on every call, for hiding as
		// well as showing.
		MenuManager.GetInstance().ShowMenu(paletteMenu,true);
	}


	public void ProcessInput(InputEvent e){
		switch(e.state){
		case InputEvent.State.BEGIN:
			moved=false;
			if(dragBackdrop==e.hit){
				e.consumed=true;
				fid=e.id;
				beginpos=e.pos.x;
				startpos=transform.position;
			}else if(confirmButton==e.hit){
				e.consumed=true;
				click.Play();
				// Confirm acts right away on touch start and returns to the root menu.
				MenuManager.GetInstance().GoToRoot();
			}else{
				for(int i=0;i<buttons.Length;i++){
					if(buttons[i]==e.hit){
						e.consumed=true;
						fid=e.id;
						beginpos=e.pos.x;
						startpos=transform.position;
						break;
					}			
				}
			}
			break;
		case InputEvent.State.UPDATE:
			if(e.id==fid){
				if(moved || Mathf.Abs(beginpos-e.pos.x)>0.03f){
					// Unlike ItemsMenu, drag updates are consumed here.
					e.consumed=true;
					Vector3 t=transform.position;
					transform.position=startpos;
					float off=e.pos.x-beginpos;
					transform.Translate(transform.right*off,Space.World);
					if(transform.position.x<minX || transform.position.x>maxX){
						transform.position=t;
					}
					moved=true;
				}
			}
			break;
		case InputEvent.State.END:
			if(e.id==fid){
				
				if(!moved){
					for(int i=0;i<buttons.Length;i++){
						if(buttons[i]==e.hit){
							e.consumed=true;
							// The index is the button's slot, which is the index of its texture in
							// actions.
							if(i<actions.Length){
								if(actionClicked!=null){actionClicked(i);}
							}else{
								if(itemClicked!=null){itemClicked(i-actions.Length);}
							}

							click.Play();
							break;
						}			
					}
				}
				
				// Clearing the finger id stops later updates from dragging until a new BEGIN hits.
				fid=-1;
			}
			break;
		}
	}
}
