// The host: does Unity's part for the app. It starts level 0, runs the frames and turns the commands of the README
// into touches; the tests drive it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Host
{
	readonly SortedDictionary<int, Touch> fingers = new SortedDictionary<int, Touch>();

	public Host()
	{
		Levels.Register();
		Engine.Start(0);
		Run(1);
	}

	public void Run(float seconds)
	{
		for(float end = Time.time + seconds - Engine.frameTime / 2; Time.time < end;)
			Frame();
	}

	// one frame with the fingers as they are; then a finger that went down or moved rests, one that went up is gone
	void Frame()
	{
		Input.touches = fingers.Values.ToArray();
		Engine.Frame();
		foreach(Touch t in Input.touches) {
			Touch rest = t;
			rest.phase = TouchPhase.Stationary;
			rest.deltaPosition = new Vector2(0, 0);
			if(t.phase == TouchPhase.Ended)
				fingers.Remove(t.fingerId);
			else
				fingers[t.fingerId] = rest;
		}
	}

	// runs one command; false once the app has quit
	public bool Command(string line)
	{
		string[] w = line.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0)
			return true;
		switch(w[0]) {
		case "screen":
			Screen();
			return true;
		case "tap":
			if(!Down(0, w[1], 0, 0))
				return true;
			Frame();
			Up(0);
			break;
		case "down":
			Down(int.Parse(w[1]), w[2], w.Length > 4 ? Number(w[3]) : 0, w.Length > 4 ? Number(w[4]) : 0);
			break;
		case "move":
			Move(int.Parse(w[1]), Number(w[2]), Number(w[3]));
			break;
		case "up":
			Up(int.Parse(w[1]));
			break;
		case "pick":
			Device.Pick(line.Trim().Substring(4).Trim());
			break;
		case "cancel":
			Device.Cancel();
			break;
		case "wait":
			Run(Number(w[1]));
			return true;
		case "quit":
			// as a phone does when the app leaves the screen
			Engine.Broadcast("OnApplicationPause", true);
			Engine.Broadcast("OnApplicationFocus", false);
			return false;
		default:
			Console.WriteLine("unknown command: " + line);
			return true;
		}
		Run(1);
		return true;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static IEnumerable<GameObject> Tappable()
	{
		return Engine.objects.Where(g => g.collider != null && g.collider.enabled);
	}

	// the object's name, or NAME#K where several tappable objects share it
	public static string Label(GameObject g)
	{
		List<GameObject> same = Tappable().Where(o => o.name == g.name).ToList();
		return same.Count > 1 && same.Contains(g) ? g.name + "#" + same.IndexOf(g) : g.name;
	}

	public static GameObject Find(string label)
	{
		return Tappable().FirstOrDefault(g => Label(g) == label);
	}

	void Screen()
	{
		Console.WriteLine("level " + Application.loadedLevel);
		foreach(GameObject g in Engine.objects) {
			Renderer r = g.renderer;
			bool shown = r != null && r.enabled, tappable = Tappable().Contains(g);
			if(!shown && !tappable)
				continue;
			// a tappable object with no renderer shown: its collider's place and size only
			Bounds box = shown ? r.bounds : g.collider.bounds;
			Vector3 lo = Camera.main.WorldToScreenPoint(box.min), hi = Camera.main.WorldToScreenPoint(box.max);
			string look = "";
			if(shown) {
				Texture tex = r.material.mainTexture;
				TextMesh text = g.GetComponent<TextMesh>();
				look = string.Format(CultureInfo.InvariantCulture, " texture {0} color {1}{2}", tex == null || string.IsNullOrEmpty(tex.name) ? "-" : tex.name,
					r.material.GetColor("_Color"), text == null ? "" : " text \"" + text.text + "\"");
			}
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:0},{2:0}) {3:0}x{4:0}{5}{6}",
				Label(g), (lo.x + hi.x) / 2, (lo.y + hi.y) / 2, hi.x - lo.x, hi.y - lo.y, look, tappable ? " [tap]" : ""));
		}
	}

	bool Down(int finger, string label, float dx, float dy)
	{
		GameObject g = Find(label);
		if(g == null) {
			Console.WriteLine("nothing to tap named " + label);
			return false;
		}
		Vector3 p = Camera.main.WorldToScreenPoint(g.collider.bounds.center);
		fingers[finger] = new Touch { fingerId = finger, position = new Vector2(p.x + dx, p.y + dy), phase = TouchPhase.Began };
		return true;
	}

	void Move(int finger, float dx, float dy)
	{
		Touch t;
		if(!fingers.TryGetValue(finger, out t))
			return;
		t.position = new Vector2(t.position.x + dx, t.position.y + dy);
		t.deltaPosition = new Vector2(dx, dy);
		t.phase = TouchPhase.Moved;
		fingers[finger] = t;
	}

	void Up(int finger)
	{
		Touch t;
		if(!fingers.TryGetValue(finger, out t))
			return;
		t.phase = TouchPhase.Ended;
		fingers[finger] = t;
	}
}
