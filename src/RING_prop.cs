using UnityEngine;

/// <summary>
/// A coloured ring prop. The loader sets RING_raw_color from the sector file and Start tints the
/// ring's renderers with it.
/// </summary>
public class RING_prop : MonoBehaviour {

	public string RING_raw_color;

	/// <summary>
	/// RING_raw_color must be four comma-separated floats, r,g,b,a, e.g. "0.12,0.40,0.33,0.25".
	/// </summary>
	void Start () {
		string[] parsed_colors = RING_raw_color.Split(',');
		Color ring_color = new Color(float.Parse(parsed_colors[0]), float.Parse(parsed_colors[1]), float.Parse(parsed_colors[2]), float.Parse(parsed_colors[3]));
		foreach (Renderer ring_renderer in GetComponentsInChildren<Renderer>()) {
			ring_renderer.material.color = ring_color;
		}
	}
}
