using UnityEngine;

/// <summary>
/// An area in space that opens its script's dialogue when the player ship flies into it. The
/// loader sizes AOE_collider, a trigger sphere on this object, to AOE_radius.
/// </summary>
public class AOE_trigger : MonoBehaviour {

	public SphereCollider AOE_collider;
	public float AOE_radius;

	// SCRIPTING
	public string AOE_scripting_filename;
	public int AOE_scripting_id;
	public string AOE_title;
	public string AOE_image;

	/// <summary>
	/// Fires on every entry of the player ship, so leaving and flying back in opens the dialogue
	/// again. MAIN_scripting reads the script, title and image from this object.
	/// </summary>
	void OnTriggerEnter(Collider touch_object) {
		if (touch_object.gameObject.tag == "SHIP") {
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
			MAIN_scripting.GO.GetComponent<MAIN_scripting>().openDialogBox(gameObject);
		}
	}
}
