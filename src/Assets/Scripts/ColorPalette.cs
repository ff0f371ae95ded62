/*
 * Holds three parallel colour arrays for one palette; def must be a valid index in all three.
 */
using UnityEngine;

public class ColorPalette : MonoBehaviour {
	public Color[] primary;
	public Color[] secondary;
	public Color[] detail;
	public int def;

	public Color GetPrimaryDefault() { return primary[def]; }
	public Color GetSecondaryDefault()  { return secondary[def]; }
	public Color GetDetailDefault() { return detail[def]; }

}
