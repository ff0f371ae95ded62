/*
 * A message panel: SetText word-wraps the text, Show toggles the text, background and cancel
 * collider together, and touching cancel returns to the root menu.
 */
using UnityEngine;
using System.Text;

public class InfoMenu : MonoBehaviour, IInputResponder, IMenu 
{
	public Collider cancel;
	public TextMesh txt;
	public Renderer bg;
	public int maxWidth = 25;
	
	void Start() {
		txt.renderer.enabled = false;
		cancel.enabled = false;
		bg.enabled = false;
	}
	
	public void SetText(string text) {
		StringBuilder sb = new StringBuilder();
		int nc = 0;
		string[] splits = text.Split(' ');
		for(int i=0;i<splits.Length;++i) {
			// Counts include one trailing space per word; with maxWidth 25, "Starting purchase
			// ..." stays on one line, with checks of 8, 17 and 21. Words are never split.
			if(nc + splits[i].Length > maxWidth) {
				nc = 0;
				sb.AppendLine();
			}
			nc += splits[i].Length + 1;
			sb.Append(splits[i]);
			sb.Append(" ");
		}
		txt.text = sb.ToString();
	}
	
	public void Show(bool state) {
		txt.renderer.enabled = state;
		cancel.enabled = state;
		bg.enabled = state;
	}
	
	public void ProcessInput(InputEvent e) {
		if(e.state == InputEvent.State.BEGIN && e.hit == cancel) {
			e.consumed = true;
			Debug.Log("info menu dismissed");
			MenuManager.GetInstance().GoToRoot();
		}
	}
}
