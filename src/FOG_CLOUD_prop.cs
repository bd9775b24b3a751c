using UnityEngine;

/// <summary>
/// A fog cloud prop. The loader sets FOG_raw_color from the sector file and Start tints the
/// cloud's particle systems with it.
/// </summary>
public class FOG_CLOUD_prop : MonoBehaviour {

	public string FOG_raw_color;

	/// <summary>
	/// FOG_raw_color must be four comma-separated floats, r,g,b,a, e.g. "0.12,0.40,0.33,0.25".
	/// </summary>
	void Start () {
		string[] parsed_colors = FOG_raw_color.Split(',');
		Color fog_color = new Color(float.Parse(parsed_colors[0]), float.Parse(parsed_colors[1]), float.Parse(parsed_colors[2]), float.Parse(parsed_colors[3]));
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
			var fog_ps = ps.main;
			fog_ps.startColor = fog_color;
		}
	}
}
