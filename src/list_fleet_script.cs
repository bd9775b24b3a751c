/*
 * Drives one row of the fleet list, bound to a PLAYER_FLEET entry and its NPC ship object. Each
 * LateUpdate re-tints the bar, picks which of the activate, deactivate and retire buttons to show
 * from the dock state and fleet status, and refreshes the status and location text. Activate and
 * deactivate write the new status to both the NPC_SHIP and the fleet entry, show a message box,
 * reload the station merc list and renumber formation slots through resetFleetFormation. Retire
 * removes the entry from GlobalVars.PLAYER_fleet, deletes the ship's save files, adds a line to
 * the merc log and reloads the fleet lists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
 
public class list_fleet_script : MonoBehaviour {

/// <summary>
/// Fleet entry shown by this row; while it or npc_ship is null, LateUpdate only re-tints the bar.
/// </summary>
public PLAYER_FLEET PLAYER_FLEET_item;

public Text var_name;
public Text var_class;
public Text var_type;
public Text var_status;
public Text var_location;
public Text var_level;
public Text var_payroll;
public Text var_xp;
public Text var_loyalty;
public Text var_morale;
public Text var_specialty;

/// <summary>
/// File name read by loadIcon from the save's ships folder; nothing is appended to it, so it must
/// include the extension.
/// </summary>
public string SHIP_icon_filename;

public RawImage img_ship;
public RawImage img_face_1;
public RawImage img_face_2;
public RawImage SHIP_img_icon;
public RawImage SHIP_img_state;

public GameObject list_fleet_content_box;
public GameObject npc_ship;
public GameObject npc_mouse_over;

public GameObject btn_retire;
public GameObject btn_activate;
public GameObject btn_deactivate;

/// <summary>
/// Filled by LateUpdate the first time it is empty. Any lookup result, including "Unknown", is
/// non-empty, so later changes to FLEETstation are not looked up again.
/// </summary>
public string merc_station_name;
public Image MAIN_image_bar;

/// <summary>
/// Replaced by a new texture on each loadIcon call.
/// </summary>
private Texture2D imgtex;

//-------------------------------------------------------------
void LateUpdate() {
	
	//UI COLORING
	if (MAIN_image_bar != null && MAIN_image_bar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) {
		// Assigns only when the colour differs, so an unchanged option costs no write per frame.
		MAIN_image_bar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
	}
	
	if (npc_ship != null && PLAYER_FLEET_item != null) {
		//Hide fleet buttons unless docked at a station
		if (GlobalVars.PLAYER_isdocked && GlobalVars.PLAYER_isdocked_type == "station" && !npc_ship.GetComponent<NPC_SHIP>().MISSION_npc) {
			//Deactivate - Actives
			if (PLAYER_FLEET_item.FLEETstatus == "Active") {
				// An active member can only be deactivated, so the other two buttons are hidden.
				btn_deactivate.SetActive(true);
				btn_activate.SetActive(false);
				btn_retire.SetActive(false);
			}
			//Activate - Deactivated at Current Station
			else if (PLAYER_FLEET_item.FLEETstatus == "De-Activated" && GlobalVars.PLAYER_STATION_filename == PLAYER_FLEET_item.FLEETstation) {
				// Activation is offered only for a ship parked at the station the player is docked
				// at; for any other case this branch leaves the buttons as they were.
				btn_deactivate.SetActive(false);
				btn_activate.SetActive(true);
			}
			//Retire - Deactivated
			if (PLAYER_FLEET_item.FLEETstatus == "De-Activated") {
				// Retire is shown for any de-activated ship, whatever station it waits at.
				btn_retire.SetActive(true);
			}
		}
		else {
			// Checking activeSelf first avoids calling SetActive every frame on buttons that are
			// already hidden.
			if (btn_deactivate.activeSelf) { btn_deactivate.SetActive(false); }
			if (btn_activate.activeSelf) { btn_activate.SetActive(false); }
			if (btn_retire.activeSelf) { btn_retire.SetActive(false); }
		}
		
		var_status.text = PLAYER_FLEET_item.FLEETstatus;
		if (merc_station_name == "") { merc_station_name = getStationName(); }
		var_location.text = merc_station_name;
		
		if (PLAYER_FLEET_item.FLEETstatus == "Active") {
			// Active members show this label instead of the cached station name.
			var_location.text = "Active Fleet Member";
		}
	}
}

//--------------------------------------------------------
public void loadIcon() {
	
	string image_to_load = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + SHIP_icon_filename;
	// The 512x512 size is only a starting size, because LoadImage resizes the texture to the
	// loaded image.
	imgtex = new Texture2D(512, 512, TextureFormat.ARGB32, false);
	
	// If the file is missing, the icon keeps its old texture and the new one goes unused.
	if (System.IO.File.Exists(image_to_load)) {
		var filePath = System.IO.File.ReadAllBytes(image_to_load);
		imgtex.LoadImage(filePath);
		SHIP_img_icon.texture = imgtex;
	}
}

// ON MOUSE CLICK -----------------------------------------------------------
public void clickShipItemButton() {
	//Play GUI FX
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(10);
	
	// Passes when the player's docked flag equals the ship's docking flag, both true or both
	// false, and the member is Active. A docked player with a ship that is not docking gets only
	// the click sound.
	if (GlobalVars.PLAYER_isdocked == npc_ship.GetComponent<NPC_SHIP>().SHIP_is_docking
		&& PLAYER_FLEET_item.FLEETstatus == "Active") {
		GameObject mcam = GameObject.Find("MAIN_camera");
		// The camera is aimed at the ship only outside pilot view; the transfer panel opens in
		// either case.
		if (!mcam.GetComponent<MAIN_camera>().CAMERA_pilot_view) {
			mcam.GetComponent<MAIN_camera>().override_alt_view = true;
			mcam.GetComponent<MAIN_camera>().override_alt_view_target = npc_ship;
		}
		
		MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(npc_ship, "open");
	}
}

// ON MOUSE ROLL OVER -----------------------------------------------------------
public void mouseRollOver() {
	//Play GUI FX
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
	
	// The hover HUD is a single shared object, so this row's faces, ship image, name and target
	// are copied into it before it is shown.
	npc_mouse_over.GetComponent<list_npc_hud_script>().img_face_1.texture = img_face_1.texture;
	npc_mouse_over.GetComponent<list_npc_hud_script>().img_face_2.texture = img_face_2.texture;
	npc_mouse_over.GetComponent<list_npc_hud_script>().img_ship.texture = img_ship.texture;
	npc_mouse_over.GetComponent<list_npc_hud_script>().SHIP_owner.text = var_name.text;
	npc_mouse_over.GetComponent<list_npc_hud_script>().target = PLAYER_FLEET_item.FLEETgameobject;
	
	npc_mouse_over.SetActive(true);
}

// ON MOUSE ROLL OUT -----------------------------------------------------------
public void mouseRollOut() {
	npc_mouse_over.SetActive(false);
}

// ON MOUSE SCROLL -----------------------------------------------------------
public void mouseScroll() {
	Vector2 scrollPos = list_fleet_content_box.transform.position;
	// The wheel axis is inverted and scaled by 100 and the sensitivity. Axis 0.1 with sensitivity
	// 1 lowers y by 10, so scrolling up moves the content down.
	scrollPos.y += GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -1 * 100);
	// z is always set to 1, whatever it was before.
	list_fleet_content_box.transform.position = new Vector3(scrollPos.x, scrollPos.y, 1);
}

//-------------------------------------------------------------
public void sendToDock() {
	npc_ship.GetComponent<NPC_SHIP>().SHIP_is_retreating_to_station = true;
	// Calling thinkTaskAI right after setting the flag makes the ship act on the retreat at once.
	npc_ship.GetComponent<NPC_SHIP>().thinkTaskAI();
}

//-------------------------------------------------------------
public void openCargo() {
	MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(npc_ship, "open");
}

//-------------------------------------------------------------
public void activateMerc() {
	// The ship is updated first and then copied into the fleet entry, so both hold the same status
	// and location.
	npc_ship.GetComponent<NPC_SHIP>().SHIP_merc_status = "Active";
	npc_ship.GetComponent<NPC_SHIP>().SHIP_merc_location = "Active Fleet Member";
	PLAYER_FLEET_item.FLEETstatus = npc_ship.GetComponent<NPC_SHIP>().SHIP_merc_status;
	PLAYER_FLEET_item.FLEETstation = npc_ship.GetComponent<NPC_SHIP>().SHIP_merc_location;
	PLAYER_FLEET_item.FLEETgameobject.SetActive(true);
	
	GameObject mbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
	mbox.SetActive(true);
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = npc_ship.GetComponent<NPC_SHIP>().SHIP_owner + " has been activated. ";
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have requested that " + npc_ship.GetComponent<NPC_SHIP>().SHIP_owner + " will rejoin your active fleet. Their command status will be reinstated, and you will be permitted to assign their tasks.";
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "merc_activated.png";
	mbox.GetComponent<PANEL_msgbox>().updateMsg();
	
	GameObject.Find("panel_STATION").GetComponent<PANEL_station>().showMercList();
	// Formation slots are renumbered before placement, so the offset used on the next line is the
	// new one.
	resetFleetFormation();
	// Places the ship at its formation offset behind the player ship.
	PLAYER_FLEET_item.FLEETgameobject.transform.position = GlobalGUIVars.SHIP_gameobject.transform.position - PLAYER_FLEET_item.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_formation_position;
}

//-------------------------------------------------------------
public void deactivateMerc() {
	npc_ship.GetComponent<NPC_SHIP>().SHIP_merc_status = "De-Activated";
	// Stores the station file name, which is the value getStationName and LateUpdate compare
	// against.
	npc_ship.GetComponent<NPC_SHIP>().SHIP_merc_location = GlobalVars.PLAYER_STATION_filename;
	PLAYER_FLEET_item.FLEETstatus = npc_ship.GetComponent<NPC_SHIP>().SHIP_merc_status;
	PLAYER_FLEET_item.FLEETstation = npc_ship.GetComponent<NPC_SHIP>().SHIP_merc_location;
	PLAYER_FLEET_item.FLEETgameobject.SetActive(false);
	
	GameObject mbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
	mbox.SetActive(true);
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = npc_ship.GetComponent<NPC_SHIP>().SHIP_owner + " has been de-activated. ";
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have requested that " + npc_ship.GetComponent<NPC_SHIP>().SHIP_owner + " stand-by at this station until further request. Their command status will be removed until are activated, and rejoin the fleet.";
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "merc_activated.png";
	mbox.GetComponent<PANEL_msgbox>().updateMsg();
	
	GameObject.Find("panel_STATION").GetComponent<PANEL_station>().showMercList();
	resetFleetFormation();
}

//-------------------------------------------------------------
public void retireMerc() {
	
	// Matching is by game object reference. Removing inside the foreach is allowed only because
	// the loop breaks at once; going on would throw.
	foreach (PLAYER_FLEET fleet_item in GlobalVars.PLAYER_fleet) {
		if (fleet_item.FLEETgameobject == PLAYER_FLEET_item.FLEETgameobject) {
			GlobalVars.PLAYER_fleet.Remove(fleet_item);
			break;
		}
	}
	
	string merc_file = npc_ship.GetComponent<NPC_SHIP>().SHIP_filename;
	// Deletes both the .txt and .png save files; File.Delete does not throw for a missing file,
	// though it does throw for a missing folder.
	System.IO.File.Delete(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + merc_file + ".txt");
	System.IO.File.Delete(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + merc_file + ".png");
	
	GameObject mbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
	mbox.SetActive(true);
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = npc_ship.GetComponent<NPC_SHIP>().SHIP_owner + " has been retired from your Fleet. ";
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The time has come to let a member of your Fleet go their own way. " + npc_ship.GetComponent<NPC_SHIP>().SHIP_owner + " will no longer be collecting a paycheck. You save " + npc_ship.GetComponent<NPC_SHIP>().SHIP_payroll.ToString() + " credits every pay period.";
	mbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "merc_fired.png";
	mbox.GetComponent<PANEL_msgbox>().updateMsg();
	
	//UPDATE LOG FILE!
	updateMercLog("RETIRE",npc_ship.GetComponent<NPC_SHIP>().SHIP_level.ToString(),npc_ship.GetComponent<NPC_SHIP>().SHIP_owner,npc_ship.GetComponent<NPC_SHIP>().SHIP_payroll.ToString(),GlobalVars.SECTOR_name);

	//Reset is_merc
	npc_ship.GetComponent<NPC_SHIP>().SHIP_is_merc = false;
	
	//Reload fleet lists
	PANEL_fleet.GO.GetComponent<PANEL_fleet>().showFleetList();
	PANEL_pilot.GO.GetComponent<PANEL_pilot>().showFleetBoxDelay();
	GameObject.Find("panel_STATION").GetComponent<PANEL_station>().showMercList();
	resetFleetFormation();
	
}

public void resetFleetFormation() {
	// Counts only active members, so slots stay consecutive from 0.
	int id = 0;
	
	//Update fleet formation IDs
	foreach (PLAYER_FLEET fleet_item in GlobalVars.PLAYER_fleet) {
		// For a list of Active, De-Activated, Active, the slots are 0, none and 1, in list order.
		if (fleet_item.FLEETgameobject != null && fleet_item.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_merc_status == "Active") {
			fleet_item.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_formation_id = id;
			fleet_item.FLEETgameobject.GetComponent<NPC_SHIP>().setShipFormation();
			id++;
		}
	}
}

public void updateMercLog(string type, string level, string ship, string pay, string location) {
	// ReadAllLines throws if log_merc.txt does not exist.
	string[] fileLines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_merc.txt");
	string new_merc_log_file = "";
	int log_line_counter = 0;
	int log_max = 45;
	// The header's first field is "//", so the filter below drops it when the file is read back.
	string log_credits = "//;LOG DATA FILE (Astrox Imperium)\r\n";
				
	// The newest entry goes right after the header, ahead of all older lines.
	new_merc_log_file = log_credits + type + ";" + level + ";" + ship + ";" + pay + ";" + location + "\r\n";
	foreach (string fileLine in fileLines) {
		// Only lines whose text before the first ';' is exactly "//" are dropped as headers; all
		// other lines count as entries.
		string fileLine_trim = fileLine.Split(';')[0];
		if (fileLine_trim != "//") {
			log_line_counter++;
			//Only save the last x lines due to button / scroller limitations
			if (log_line_counter <= log_max) {
				// Keeps the first 45 older entries. With 50 on file, the result is the new entry
				// plus 45, and the last 5 are lost.
				new_merc_log_file = new_merc_log_file + fileLine + "\r\n";
			}
		}
	}
	
	// Overwrites the whole log with the rebuilt text.
	System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_merc.txt", new_merc_log_file);
}

public string getStationName() {
	// Returned when no station matches or PLAYER_FLEET_item is null.
	string tryer = "Unknown";
	foreach (STATION_ITEM station_item in GlobalDatabase.STAITEMS) {
		// The first station whose file name matches wins.
		if (station_item != null && PLAYER_FLEET_item != null && PLAYER_FLEET_item.FLEETstation == station_item.STATIONfilename) {
			tryer = station_item.STATIONname;
			break;
		}
	}
	return tryer;
}

}
