/*
 * Toggles the highlight on the imported image by setting its material's _selected value to 1 or 0.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ImportedImageManipulator : MonoBehaviour {
	public Renderer visual;

	public void Deselect() {
		visual.material.SetFloat("_selected", 0);
	}

	public void Select() {
		visual.material.SetFloat("_selected", 1);
	}
}
