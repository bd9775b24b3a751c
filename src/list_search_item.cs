/*
 * Holds one row of the journal search results; clicking it steers the player's ship toward the
 * row's station. If the station is in another sector, the click sets GPS to that sector and stores
 * the station filename on the ship for autodocking. If the station is in the current sector and
 * the ship is not docked, it finds the station among tagged objects and starts autopilot on it.
 * loadIcon fills the row icon from the first MOD image folder that holds the file, and mouseScroll
 * moves the shared scroll box by wheel input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.IO.Compression;

public class list_search_item : MonoBehaviour {

	public GameObject panel_journal;
	public GameObject item_scrollbox;
    public RawImage scan_icon;
	public Text search_name;
	public Text search_location;
    public string search_type;
	public string search_filename;
	public string search_sector_filename;
	public Image MAIN_image_button;
	public int search_sector_id;

	public void loadUIcolor () {
        // Compares first so the color is only written when it differs from the current option
        // color.
        if (MAIN_image_button.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) {
            MAIN_image_button.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
    }

	public void clickSearchItem() {
		// When the sector has no map object nothing is routed, but the click sound at the end
		// still plays.
		if (GlobalDatabase.SECITEMS[search_sector_id].SECmapobject != null) {
			// Another sector: the route goes through the sector's GPS, and the station filename is
			// left in SHIP_gps_autodock for the ship to use.
			if (GlobalVars.PLAYER_sector != search_sector_filename) {
				GlobalDatabase.SECITEMS[search_sector_id].SECmapobject.GetComponent<MAP_sector>().SetGPS();
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock = search_filename;
				// toggleGPS is called only while GPS is off, so an already active GPS is left as
				// it is.
				if (!GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on) {
					GameObject.Find("panel_SHIP_SYSTEM").GetComponent<PANEL_system>().toggleGPS();
				}
			} else {
				// Same sector: nothing happens while the player is docked.
				if (!GlobalVars.PLAYER_isdocked) {
					GameObject[] station_array;
					station_array = GameObject.FindGameObjectsWithTag("STATION");
					foreach(GameObject station_object in station_array) {
						if (station_object.GetComponent<STATION>().STATION_filename == search_filename) {
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = station_object;	
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = station_object;	
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(station_object);
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = true;
							// The pending GPS autodock fields are cleared because the station is
							// now targeted directly.
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock_target = null;
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock = "";
							PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(
								"notify_gps_autotarget.png", 
								"GPS Autotarget is Active", 
								"Your current GPS Autotarget has been located. You ship will autopilot to the location of this target."
							);
							// Stops at the first station whose filename matches.
							break;
						}
					}
				}
			}
		}
			
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
	}
    
	public void loadIcon (string filename) {
        // Starts as a 2x2 placeholder; LoadImage replaces its size and pixels with those of the
        // image file.
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
        bool icon_found = false;
        // Folders are tried in this order: stations/images, structures, objects, items, skills,
        // ships_npc, then ships. icon_found skips every folder after the first match. If no file
        // exists, the icon keeps its current texture.
        string temp_DIR_path = Application.dataPath + "/MOD/stations/images/" + filename;
        if (File.Exists(temp_DIR_path)) {
            byte[] fileData = File.ReadAllBytes(temp_DIR_path);
            tex.LoadImage(fileData);
            scan_icon.texture = tex;
            icon_found = true;
        }
        temp_DIR_path = Application.dataPath + "/MOD/structures/" + filename;
        if (!icon_found && File.Exists(temp_DIR_path)) {
            byte[] fileData = File.ReadAllBytes(temp_DIR_path);
            tex.LoadImage(fileData);
            scan_icon.texture = tex;
            icon_found = true;
        }
        temp_DIR_path = Application.dataPath + "/MOD/objects/" + filename;
        if (!icon_found && File.Exists(temp_DIR_path)) {
            byte[] fileData = File.ReadAllBytes(temp_DIR_path);
            tex.LoadImage(fileData);
            scan_icon.texture = tex;
            icon_found = true;
        }
        temp_DIR_path = Application.dataPath + "/MOD/items/" + filename;
        if (!icon_found && File.Exists(temp_DIR_path)) {
            byte[] fileData = File.ReadAllBytes(temp_DIR_path);
            tex.LoadImage(fileData);
            scan_icon.texture = tex;
            icon_found = true;
        }
        temp_DIR_path = Application.dataPath + "/MOD/skills/" + filename;
        if (!icon_found && File.Exists(temp_DIR_path)) {
            byte[] fileData = File.ReadAllBytes(temp_DIR_path);
            tex.LoadImage(fileData);
            scan_icon.texture = tex;
            icon_found = true;
        }
        temp_DIR_path = Application.dataPath + "/MOD/ships_npc/" + filename;
		string temp_DIR_path_player = Application.dataPath + "/MOD/ships/" + filename;
        if (!icon_found && File.Exists(temp_DIR_path)) {
            byte[] fileData = File.ReadAllBytes(temp_DIR_path);
            tex.LoadImage(fileData);
            scan_icon.texture = tex;
            icon_found = true;
        } else if (!icon_found && File.Exists(temp_DIR_path_player)) {
            byte[] fileData = File.ReadAllBytes(temp_DIR_path_player);
            tex.LoadImage(fileData);
            scan_icon.texture = tex;
            icon_found = true;
        }
    }

	public void mouseScroll() {
		Vector2 thisPos = item_scrollbox.transform.position;
		// The wheel axis is scaled by 100 and negated. With sensitivity 1, an axis value of 0.1
		// gives -10, which moves the box 10 units down. The z position is always set to 1.
		float reScroll = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * 100 * -1);
		item_scrollbox.transform.position = new Vector3((thisPos.x), (thisPos.y + reScroll), 1f);
	}


}
