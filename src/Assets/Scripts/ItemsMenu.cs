/*
 * Horizontally scrolling strip of icon buttons built from a texture list, with an optional leading
 * delete button. SetContent must run before Show or input handling, since both walk the buttons
 * array it creates. Input follows one finger from BEGIN to END: a touch on the backdrop or a
 * button starts tracking, horizontal movement drags the strip within limits, and release without
 * dragging raises itemClicked with the slot index. With delete set, slot 0 is the delete button
 * and icon k sits in slot k+1.
 */
using UnityEngine;

public class ItemsMenu : MonoBehaviour,IInputResponder,IMenu {

	public GameObject menuItem;
	public float itemWidth;

	public int maxVisibleItems;

	public AudioSource click;

	public Collider dragBackdrop;

	public Texture delete;

	public event System.Action<int> itemClicked;

	Collider[] buttons;
	Renderer[] visuals;

	bool visible;

	float beginpos;
		
	Vector3 p;
	Vector3 startpos;

	int fid;

	float minX,maxX;

	bool moved;

	// Use this for initialization
	void Start () {
		fid=-1;
		// The starting position is kept so SetContent can reset to it, so repeated rebuilds do not
		// pile up the centering shift.
		p=transform.position;
		visible=false;
		moved=false;
	}
	
	public void SetContent(Texture2D[] icns){
		if(buttons!=null){
			for(int i=0;i<buttons.Length;i++){
				if(buttons[i]!=null){
					Destroy(buttons[i].gameObject);
				}
			}
		}
		// One extra slot is reserved for the delete button when its texture is set.
		int n=icns.Length;
		if(delete!=null){
			n++;
		}

		buttons=new Collider[n];
		visuals=new Renderer[n];

		// Every layout is computed from the original position, not from where an earlier drag left
		// the strip.
		transform.position=p;

		GameObject g;

		GameObject gg=Instantiate(menuItem) as GameObject;
		gg.transform.parent=transform;
		buttons[0]=gg.GetComponent<Collider>();
		// New items start enabled or hidden according to visible, which only Start sets.
		buttons[0].enabled=visible;
		visuals[0]=gg.GetComponent<Renderer>();
		visuals[0].enabled=visible;
		visuals[0].material.mainTexture=delete;
		visuals[0].material.SetFloat("_selected",0);

		int j=0;
		for(int i=delete==null?0:1;i<n;i++){
			g=Instantiate(menuItem) as GameObject;
			g.transform.parent=transform;
			buttons[i]=g.GetComponent<Collider>();
			buttons[i].enabled=visible;
			visuals[i]=g.GetComponent<Renderer>();
			visuals[i].enabled=visible;
			visuals[i].material.mainTexture=icns[j];
			++j;
			visuals[i].material.SetFloat("_selected",0);
			// Each item is shifted left by its slot index times itemWidth, so slot 0 stays at the
			// strip origin.
			g.transform.Translate(-g.transform.right*itemWidth*i,Space.World);
		}

		// Centers the visible part, for example 3 icons, maxVisibleItems 5 and itemWidth 1 give a
		// shift of 1.5 to the right.
		transform.Translate(transform.right*Mathf.Min(icns.Length,maxVisibleItems)*itemWidth*0.5f,Space.World);
		startpos=transform.position;
		
		minX=transform.position.x;
		// Drag limit along x, for example 8 icons, 5 visible and width 1 allow up to minX+4.
		maxX=minX+(icns.Length-maxVisibleItems)*itemWidth+itemWidth;

	}

	public void SetEnabledAssets(int numitems){
		for(int i=delete==null?0:1;i<visuals.Length;i++){
			// Slots with an index above numitems get _selected 1 and the rest get 0; the delete
			// slot is skipped when present.
			visuals[i].material.SetFloat("_selected",i>numitems?1:0);
		}
	}

	public void Show(bool state){
		for(int i=0;i<buttons.Length;i++){
			buttons[i].enabled=state;
			visuals[i].enabled=state;
		}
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
				// Motion counts as a drag only past 0.03 in pos.x; after that every update drags,
				// so a tap cannot start again mid-gesture.
				if(moved || Mathf.Abs(beginpos-e.pos.x)>0.03f){
					Vector3 t=transform.position;
					// The offset is applied from the position at touch start rather than step by
					// step, and a result outside minX..maxX puts the strip back where it was.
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

				// A release counts as a click only if no drag happened and the finger is still on
				// a button.
				if(!moved){
					for(int i=0;i<buttons.Length;i++){
						if(buttons[i]==e.hit){
							e.consumed=true;
							click.Play();
							if(itemClicked!=null){itemClicked(i);}
							break;
						}			
					}
				}

				fid=-1;
			}
			break;
		}
	}

}
