/*
 * Turns each frame's touches into InputEvent objects and passes them to registered responders,
 * newest first, until one marks the event consumed. A touch is reported only when a ray from the
 * main camera hits a collider in collisionMask within range. Its position is then taken from a
 * plane built in Awake. Finger ids seen at BEGIN are tracked, so that once no touches remain, any
 * id not yet closed gets a synthetic END.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputDispatcher : MonoBehaviour 
{
	public LayerMask collisionMask;
	
	public float range = 100f;
	
	List<IInputResponder> recivers;
	Plane plane;
	Ray r;
	RaycastHit hit;
	Vector3 pos;
	
	/// <summary>
	/// Holds ids whose BEGIN hit something. An id is removed only when its END also hits; any ids
	/// left over are closed once touchCount drops to zero.
	/// </summary>
	List<int> detectedIds;
	
	/// <summary>
	/// Set only by the first Awake. Any later copy logs an error and leaves its lists null.
	/// </summary>
	static InputDispatcher instance;
	
	static public InputDispatcher GetInstance() {
		return instance;
	}
	
	bool allowedUpdate;
	
	void Awake() {
		if(instance == null) {
			recivers = new List<IInputResponder>(8);
			// The plane is fixed at Awake, so moving the object afterwards does not move it.
			plane = new Plane(transform.forward, transform.position);
			detectedIds = new List<int>();
			instance = this;
			allowedUpdate = true;
		}
		else
			Debug.LogError("duplicate singleton instance detected: InputDispatcher");
	}
	
	void AllowUpdates() {
		allowedUpdate = true;
	}
	
	// update input from touches
	void Update() {
		if(allowedUpdate) {
			foreach(Touch t in Input.touches) {
				switch(t.phase) {
				case TouchPhase.Began:
					r = Camera.main.ScreenPointToRay(new Vector3(t.position.x, t.position.y));
					if(Physics.Raycast(r, out hit, range, collisionMask)) {
						float distance;
						// The physics hit supplies only the collider. The reported position is
						// where the same ray crosses the plane.
						plane.Raycast(r, out distance);
						pos = r.GetPoint(distance);
						Debug.Log("UI hit: " + hit.collider + " from " + hit.collider.transform.parent);
						InputEvent ec = new InputEvent(t.fingerId, new Vector3(t.deltaPosition.x, t.deltaPosition.y), pos, hit.collider, InputEvent.State.BEGIN);
						detectedIds.Add(t.fingerId);
						// Walks from the last registered responder back to the first, so later
						// registrations see the event first and can consume it.
						for(int i=recivers.Count-1;i>=0;--i) {
							recivers[i].ProcessInput(ec);
							if(ec.consumed) break;
						}
					}
					break;
				case TouchPhase.Moved:
					r = Camera.main.ScreenPointToRay(new Vector3(t.position.x, t.position.y));
					if(Physics.Raycast(r, out hit, range, collisionMask)) {
						float distance;
						plane.Raycast(r, out distance);
						pos = r.GetPoint(distance);
						InputEvent ec = new InputEvent(t.fingerId, new Vector3(t.deltaPosition.x, t.deltaPosition.y), pos, hit.collider, InputEvent.State.UPDATE);
						for(int i=recivers.Count-1;i>=0;--i) {
							recivers[i].ProcessInput(ec);
							if(ec.consumed) break;
						}
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					r = Camera.main.ScreenPointToRay(new Vector3(t.position.x, t.position.y));
					if(Physics.Raycast(r, out hit, range, collisionMask)) {
						float distance;
						plane.Raycast(r, out distance);
						pos = r.GetPoint(distance);
						InputEvent ec = new InputEvent(t.fingerId, new Vector3(t.deltaPosition.x, t.deltaPosition.y), pos, hit.collider, InputEvent.State.END);
						detectedIds.Remove(t.fingerId);
						for(int i=recivers.Count-1;i>=0;--i) {
							recivers[i].ProcessInput(ec);
							if(ec.consumed) break;
						}
					}
					break;
				default:
					break;
				}
			}
			if(Input.touchCount == 0) {
				foreach(int id in detectedIds) {
					// The synthetic END carries zero delta, zero position and a null hit, so
					// responders must handle a null collider.
					InputEvent ec = new InputEvent(id, Vector3.zero, Vector3.zero, null, InputEvent.State.END);
					for(int i=recivers.Count-1;i>=0;--i) {
						recivers[i].ProcessInput(ec);
						if(ec.consumed) break;
					}
				}
				detectedIds.Clear();
			}
		}
	}
	
	public void RegisterResponder(IInputResponder r) {
		recivers.Add(r);
	}
	
	public void DeregisterResponder(IInputResponder r) {
		recivers.Remove(r);
	}
}

public class InputEvent {
	public enum State {
		BEGIN,
		UPDATE,
		END
	}
	
	public readonly State state;
	/// <summary>
	/// This is the only mutable field. A responder sets it to stop the dispatch loop for this
	/// event.
	/// </summary>
	public bool consumed;
	public readonly Vector3 delta;
	public readonly Vector3 pos;
	public readonly Collider hit;
	public readonly int id;
	
	public InputEvent(int id, Vector3 delta, Vector3 pos, Collider hit, InputEvent.State state) {
		this.consumed = false;
		this.delta = delta;
		this.pos = pos;
		this.hit = hit;
		this.id = id;
		this.state = state;
	}
}
