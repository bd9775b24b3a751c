/*
 * Places a tactical HUD marker over one world object and keeps it on screen. Start picks and tints
 * the marker's icons from item_type, and for NPC ships from their class, faction and role. It also
 * clears the labels when the object is already in the ship's target inventory. LateUpdate projects
 * the object to the screen every frame and clamps the marker inside the borders. It refreshes
 * drone and mercenary status and destroys the marker once the object is gone. A left click targets
 * the object. A right click pressed and released on the same marker opens or closes the radial
 * ship HUD for NPCs and resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_tactical_hud : MonoBehaviour {

	public GameObject item_object;
	public GameObject start_rightclick_target;
	public Text item_name;
	public Text item_details;
	public string item_type;
	public string item_owner;
	/// <summary>
	/// Index layout used here: 0 and 10 to 19 for NPCs (10 is the base layer, 11 to 19 are class
	/// icons), 2 station, 3 resource, 4 warpgate, 5 crate, 6 structure, 7 drone. An NPC marker
	/// needs at least 20 entries.
	/// </summary>
	public GameObject[] icons;

	public Vector3 pos;

	public float border, top_border;

	void Start () {
    
		if (item_type == "Npc") {
			// A class not listed below keeps icons[10], the same object as the base layer, so it
			// shows a single icon.
			GameObject this_icon = icons[10];
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Shuttle") {
				this_icon = icons[11];
			}
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Escort") {
				this_icon = icons[12];
			}
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Utility") {
				this_icon = icons[13];
			}
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Frigate") {
				this_icon = icons[14];
			}
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Cruiser") {
				this_icon = icons[15];
			}
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Carrier") {
				this_icon = icons[16];
			}
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Battlecruiser") {
				this_icon = icons[17];
			}
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Destroyer") {
				this_icon = icons[18];
			}
			if (item_object.GetComponent<NPC_SHIP>().SHIP_class == "Dreadnought") {
				this_icon = icons[19];
			}

			icons[10].SetActive(true);
			// The base layer is shown for every NPC in its faction color; a raider, law or
			// mercenary tint below replaces that color.
			icons[10].GetComponent<Image>().color = GlobalVars.PLAYER_factions[item_object.GetComponent<NPC_SHIP>().SHIP_faction_id].FACTIONcolor;

			this_icon.SetActive(true);
			// Checked in order: raider is red, then law is blue, then mercenary is lime. A
			// mercenary also swaps its labels for the owner and the ship name.
			if (item_object.GetComponent<NPC_SHIP>().SHIP_is_raider) {
				this_icon.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
				item_name.text = "<color='red'>" + item_name.text + "</color>";
				item_details.text = "<color='red'>" + item_details.text + "</color>";
				icons[10].GetComponent<Image>().color = new Color32(255, 0, 0, 255);
				this_icon.SetActive(true);
			} else if (item_object.GetComponent<NPC_SHIP>().SHIP_is_law) {
				this_icon.GetComponent<Image>().color = new Color32(0, 0, 255, 255);
				item_name.text = "<color='blue'>" + item_name.text + "</color>";
				item_details.text = "<color='blue'>" + item_details.text + "</color>";
				icons[10].GetComponent<Image>().color = new Color32(0, 0, 255, 255);
			} else if (item_object.GetComponent<NPC_SHIP>().SHIP_is_merc) {
				this_icon.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
				item_name.text = "<color='lime'>" + item_object.GetComponent<NPC_SHIP>().SHIP_owner + "</color>";
				item_details.text = "<color='lime'>" + item_object.GetComponent<NPC_SHIP>().SHIP_name + "</color>";
				icons[10].GetComponent<Image>().color = new Color32(0, 255, 0, 255);
			}
			// Mission NPCs get the olive tint on the class icon last, so it overrides the role
			// color on that icon but not on the base layer.
			if (item_object.GetComponent<NPC_SHIP>().MISSION_npc) {
				this_icon.GetComponent<Image>().color = new Color32(170, 170, 25, 255);
			}
		} else if (item_type == "Station") {
			icons[2].SetActive(true);
		} else if (item_type == "Resource") {
			icons[3].SetActive(true);
			if (item_object.GetComponent<RESOURCE>().MISSION_obj) {
				icons[3].GetComponent<Image>().color = new Color32(170, 170, 25, 255);
			}
		} else if (item_type == "Warpgate") {
			icons[4].SetActive(true);
			icons[4].GetComponent<Image>().color = new Color32(255, 0, 255, 255);
		} else if (item_type == "Crate") {
			icons[5].SetActive(true);
			icons[10].GetComponent<Image>().color = new Color32(170, 170, 25, 255);
			if (item_object.GetComponent<CRATE>().MISSION_obj) {
					icons[5].GetComponent<Image>().color = new Color32(170, 170, 25, 255);
			}
		} else if (item_type == "Structure") {
			icons[6].SetActive(true);
			if (item_object.GetComponent<STRUCTURE>().MISSION_obj) {
				icons[6].GetComponent<Image>().color = new Color32(170, 170, 25, 255);
			}
		} else if (item_type == "Drone") {
			icons[7].SetActive(true);
		} else {
			// Any other item_type hides icons 10 and 0.
			icons[10].SetActive(false);
			icons[0].SetActive(false);
		}
		// Objects already in the target inventory show empty name and detail labels.
		foreach (GameObject this_inv_item in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory) {
			if (this_inv_item != null && this_inv_item == item_object) {
				item_name.text = "";
				item_details.text = "";
				break;
			}
		}
	}
	
	void LateUpdate () {
		
		if (item_object != null) {
	
			pos = MAIN_camera.CAMERA_main.WorldToScreenPoint (item_object.transform.position);

			// The border shrinks with the UI scaler: a scaler of 1 gives 75, 0.5 gives 57.5 and 0
			// gives 40. top_border keeps another 35 px free at the top.
			border = 75 - 35 * (1 - GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler);
			top_border = 35;

			// A positive z means the object is in front of the camera, and it is simply clamped
			// inside the border.
			if (pos.z > 0) {
				pos.x = Mathf.Clamp (pos.x, border, Screen.width - border);
				pos.y = Mathf.Clamp (pos.y, border, Screen.height - border - top_border);
			} else {
				// For an object behind the camera, x is mirrored and y is pinned to an edge. On a
				// 1920-wide screen, a clamped x of 300 becomes 1620. A y below half the height
				// goes to the top edge and anything else goes to the bottom.
				pos.x = Screen.width - Mathf.Clamp (pos.x, border, Screen.width - border);
				if (pos.y < (Screen.height / 2)) {
					pos.y = Screen.height - border - top_border;
				} else {
					pos.y = border;
				}
			}

			this.gameObject.transform.position = new Vector3(pos.x, pos.y, 0);

			if (item_type == "Drone") {
				// Drone colors apply only to the player's own drones: orange when out of range,
				// green when selected, white otherwise. "Docked" sets full transparency and
				// overrides all three.
				if (item_object.GetComponent<DRONE>().DRONE_parent == GlobalGUIVars.SHIP_gameobject) {
					if (!item_object.GetComponent<DRONE>().DRONE_is_in_range) {
						icons[7].GetComponent<Image>().color = new Color32(255, 155, 0, 255);
					} else if (item_object.GetComponent<DRONE>().DRONE_is_selected) {
						icons[7].GetComponent<Image>().color = new Color32(0, 255, 0, 255);
					} else {
						icons[7].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
					}
					if (item_object.GetComponent<DRONE>().DRONE_command == "Docked") {
						icons[7].GetComponent<Image>().color = new Color32(0, 0, 0, 0);
					}
				}
			}

			// Mercenary details are rewritten every frame as "autotask / task at hand", or as the
			// ship name when the autotask is "Disabled".
			if (item_type == "Npc" && item_object.GetComponent<NPC_SHIP>().SHIP_is_merc) {
				if (item_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask != "Disabled") {
					item_details.text = "<color='cyan'>" + item_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask + " / " + item_object.GetComponent<NPC_SHIP>().SHIP_task_at_hand + "</color>";
				} else {
					item_details.text = "<color='lime'>" + item_object.GetComponent<NPC_SHIP>().SHIP_name + "</color>";
				}
			}

			if (GlobalVars.GAME_galaxy_map_on) {
				// While the galaxy map is open, the marker is moved off screen rather than
				// deactivated, so it comes back on the next frame once the map closes.
				this.gameObject.transform.position = new Vector3(-100, -100, -100);
			}

		} else {
			// When the tracked object has been destroyed, Unity's null check succeeds and the
			// marker removes itself.
			Destroy (this.gameObject);
		}
	}

	public void clickSelectTarget() {
		if (Input.GetMouseButtonDown (0)) {	
			// A left click on a drone or a mercenary ship does nothing, not even the sound.
			if (item_type != "Drone" && !(item_type == "Npc" && item_object.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
				bool is_ship_targeted = false;
				foreach (GameObject this_inv_item in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory) {
					if (this_inv_item == item_object) {
						is_ship_targeted = true;
						break;
					}
				}
				if (item_type != "Drone") {
					// The first click only adds the object to the target inventory. A click on an
					// object already in it makes it the current target and the autopilot target.
					if (is_ship_targeted) {
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = item_object;
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = item_object;
					} else {
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(item_object);
                    }
				}

				MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(14);
			
				// Holding the lalt key also passes the object to the fleet panel, so the selected
				// fleet targets it too.
				if (Input.GetKey(GlobalVars.KEY_OPTIONS_lalt)) {
					PANEL_fleet.GO.GetComponent<PANEL_fleet>().clickTargetAllSelected(item_object);
				}
			}
		} else if (Input.GetMouseButtonDown (1)) {		
			// A right press only records the object. rightClickRelease acts only if the release
			// lands on the same marker, and rightClickClear cancels the press.
			if (item_type == "Npc" || item_type == "Resource") {
				start_rightclick_target = item_object;
			}
		}
	}

	public void rightClickRelease() {
		// A matching release also adds non-drone, non-mercenary objects to the target inventory
		// when they are not there yet.
		if (item_object == start_rightclick_target) {
			bool is_ship_targeted = false;
			foreach (GameObject this_inv_item in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory) {
				if (this_inv_item == item_object) {
					is_ship_targeted = true;
					break;
				}
			}
			if (item_type != "Drone") {
				if (!(item_type == "Npc" && item_object.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
					if (!is_ship_targeted) {
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(item_object);
					}
				}
			}
			if (item_type == "Npc" || item_type == "Resource") {
				// The radial HUD is changed only when its mode is "done" or empty. Otherwise
				// start_rightclick_target stays set until rightClickClear.
				if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode == "done" || MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode == "") {
					// If the small HUD is already open on this object, its mode is set to "close".
					// Otherwise it is opened, pointed at this object and set to "reset".
					if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.activeSelf && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().HUD_target_object == item_object) {
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode = "close";
					} else {
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.SetActive(true);
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().HUD_target_object = item_object;
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode = "reset";	
					}
					start_rightclick_target = null;
				}
			}
		}
	}

	public void rightClickClear() {
		start_rightclick_target = null;
	}

}
