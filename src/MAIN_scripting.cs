/*
 * Runs a line-based dialog script system for scene objects. Script files under MOD/scripting hold
 * semicolon-separated lines; a line is picked either by its id or at random among START lines, and
 * its command is applied to the dialog panel, the player globals, the player's ship or the scene.
 * openDialogBox, openStationDialogBox and openStructureDialogBox reset the panel with
 * wipeDialogBox, fill the NPC_* fields and then call loadScriptingLine or loadScriptingRandomLine.
 * Both loaders end in doScripting. doScripting copies the NPC_* fields into the panel, runs one
 * command, redraws the panel, and may call loadScriptingLine again for branches and chains. The
 * lines of the last file read by id are cached in LOADED_scripting_lines, and chained ids resolve
 * against that file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class MAIN_scripting : MonoBehaviour {

	/// <summary>
	/// Mission list box that GET_MISSION scrolls back to the top after adding a mission.
	/// </summary>
	public GameObject STATS_mission_box;
	/// <summary>
	/// Object carrying the MAIN_missions component; GET_MISSION uses it to generate and set up
	/// missions, and CHAT_MISSION_COMPLETE uses it to check objectives.
	/// </summary>
	public GameObject MAIN_missions;
	/// <summary>
	/// Dialog panel that every method writes to. wipeDialogBox reassigns it to npc_dialog or
	/// box_dialog, so until the first wipe it is whatever was assigned in the inspector.
	/// </summary>
	public GameObject PANEL_dialog;
	/// <summary>
	/// Panel chosen by wipeDialogBox when no active panel_STRUCTURE exists in the scene.
	/// </summary>
	public GameObject box_dialog;
	/// <summary>
	/// Panel chosen by wipeDialogBox while a panel_STRUCTURE object is active in the scene.
	/// </summary>
	public GameObject npc_dialog;
	/// <summary>
	/// Static handle to this component's GameObject, assigned in Start; it is null before Start has
	/// run.
	/// </summary>
	public static GameObject GO;
	/// <summary>
	/// Object the current conversation is with. NPC_CHAT, NPC_ATTACK, NPC_RETREAT, SET_VALUE and
	/// CHECK_VALUE read it. wipeDialogBox does not clear it, so it keeps the previous object
	/// whenever an entry point does not assign a new one.
	/// </summary>
	public GameObject TARGET_object;
	/// <summary>
	/// The NPC_* fields below hold the speaker's identity. doScripting copies them into the panel
	/// at the start of every line, so they survive the per-line panel reset.
	/// </summary>
	public string NPC_pilot_face_1;
	public string NPC_pilot_face_2;
	public string NPC_name;
	/// <summary>
	/// Index into GlobalVars.PLAYER_factions, used to look up the faction rating and name.
	/// </summary>
	public int NPC_faction_id;
	public string NPC_faction;
	/// <summary>
	/// Player's score with the speaker's faction. openDialogBox uses it to choose between the good,
	/// neutral and bad cold-call files.
	/// </summary>
	public float NPC_faction_rating;
	/// <summary>
	/// Debug panel that receives trace messages from the NPC ship branch of openDialogBox.
	/// </summary>
	public GameObject panel_debug;
	public string chain_filename;
	/// <summary>
	/// Overlay image that UI_SHOWIMAGE shows, places and sizes, and that UI_HIDEIMAGE hides.
	/// </summary>
	public RawImage UI_IMAGE;
	/// <summary>
	/// Name of the file currently held in LOADED_scripting_lines. doScripting also uses it as the
	/// file for a line's chain id.
	/// </summary>
	public string LOADED_scripting_file;
	/// <summary>
	/// Tab-stripped lines of LOADED_scripting_file, kept so that repeated lookups in the same file
	/// skip the disk read.
	/// </summary>
	public List<string> LOADED_scripting_lines = new List<string>();
	
	

	// Use this for initialization
	void Start () {
		// Publishes this GameObject through the static GO field.
		GO = this.gameObject;
	}

	/// <summary>
	/// Picks which dialog panel is in use, then blanks every field it shows. Each *_id is set to -1
	/// and each text and filename to an empty string, which marks the option or menu slot as
	/// unused. Call this before filling the NPC_* fields and running a script line. Otherwise the
	/// line's command would write into a panel still holding the previous conversation's options.
	/// </summary>
	public void wipeDialogBox(){
		string[] player_station_parts = GlobalVars.PLAYER_station.Split('_');
		// GameObject.Find only returns active objects, so npc_dialog is used only while the
		// structure panel is actually open.
		if(GameObject.Find("panel_STRUCTURE") != null){
			PANEL_dialog = npc_dialog;
		}else{
			PANEL_dialog = box_dialog;
		}
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_name = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_faction = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_faction_rating = 0.0f;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_pilot_face_1 = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_pilot_face_2 = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_filename = "";
	}

	public void openStationDialogBox(string name, int faction_id, string face_1, string face_2, string scripting_file, int scripting_id){
		wipeDialogBox();
		NPC_faction_id = faction_id;
		NPC_faction_rating = GlobalVars.PLAYER_factions[NPC_faction_id].FACTIONscore;
		NPC_name = name;
		NPC_faction = GlobalVars.PLAYER_factions[NPC_faction_id].FACTIONname;
		NPC_pilot_face_1 = face_1;
		NPC_pilot_face_2 = face_2;
		// Raises the panel's refresh flag before it is activated.
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_refresh = true;
		// The panel is shown before the script line runs, so an EXIT command in that line can
		// still close it.
		PANEL_dialog.SetActive(true);
		if(scripting_id>0 && scripting_file.Length>3){
			loadScriptingLine(scripting_file,scripting_id);
		}
	}

	/// <summary>
	/// Same flow as openStationDialogBox, but it can also record the object spoken to. A null
	/// target_object leaves TARGET_object pointing at whatever the previous dialog used, and NPC
	/// commands then act on that object.
	/// </summary>
	public void openStructureDialogBox(GameObject target_object, string name, int faction_id, string face_1, string face_2, string scripting_file, int scripting_id){
		wipeDialogBox();
		NPC_faction_id = faction_id;
		NPC_faction_rating = GlobalVars.PLAYER_factions[NPC_faction_id].FACTIONscore;
		NPC_name = name;
		NPC_faction = GlobalVars.PLAYER_factions[NPC_faction_id].FACTIONname;
		NPC_pilot_face_1 = face_1;
		NPC_pilot_face_2 = face_2;
		if(target_object != null){
			TARGET_object = target_object;
		}
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_refresh = true;
		PANEL_dialog.SetActive(true);
		if(scripting_id>0 && scripting_file.Length>3){
			loadScriptingLine(scripting_file,scripting_id);
		}
	}

	/// <summary>
	/// Fills the NPC_* fields from the component that matches the object's tag, then runs that
	/// object's script line. The tag checks are separate ifs, but an object has a single tag, so at
	/// most one branch runs. An object whose tag matches none of them gets a wiped panel that is
	/// never activated here.
	/// </summary>
	public void openDialogBox(GameObject target_object){
		wipeDialogBox();
		// Set before the tag blocks, so a CHAT_MISSION_COMPLETE run during the open already reads
		// the new object.
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_target_object = target_object;
		// NPC ships run their scripted line when they have one. Otherwise they "cold call" a
		// random START line chosen by the ship's type and the player's faction rating.
		if(target_object.tag == "NPC_SHIP"){
			TARGET_object = target_object;
			int scripting_id = target_object.GetComponent<NPC_SHIP>().SHIP_scripting_id;
			string scripting_filename = target_object.GetComponent<NPC_SHIP>().SHIP_scripting_filename;
			panel_debug.GetComponent<PANEL_debug>().printDebug("SCRIPT: " + scripting_filename + " - " + scripting_id);
			NPC_faction_id = target_object.GetComponent<NPC_SHIP>().SHIP_faction_id;
			// Raiders skip the faction lookup, so NPC_faction_rating keeps whatever value it last
			// held.
			if(!target_object.GetComponent<NPC_SHIP>().SHIP_is_raider){
				NPC_faction_rating = GlobalVars.PLAYER_factions[NPC_faction_id].FACTIONscore;
			}
			NPC_name = target_object.GetComponent<NPC_SHIP>().SHIP_owner;
			NPC_faction = target_object.GetComponent<NPC_SHIP>().SHIP_faction;
			NPC_pilot_face_1 = target_object.GetComponent<NPC_SHIP>().SHIP_pilot_face_1;
			NPC_pilot_face_2 = target_object.GetComponent<NPC_SHIP>().SHIP_pilot_face_2;
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_refresh = true;
			PANEL_dialog.SetActive(true);
			// The same id-above-0 and name-longer-than-3 rule decides between a fixed line and a
			// random opening line.
			if(scripting_id>0 && scripting_filename.Length>3){
				panel_debug.GetComponent<PANEL_debug>().printDebug("HAS SCRIPT: " + scripting_filename + "  " + scripting_id);
				loadScriptingLine(scripting_filename,scripting_id);
			}else{
				panel_debug.GetComponent<PANEL_debug>().printDebug("COLD CALL: " + scripting_filename + "  " + scripting_id);
				// Order of precedence for the cold call: raider file, then law file, then the
				// ship's own file, then rating bands. The bands work like this: a rating above
				// 0.50 picks good, a rating from -0.10 to 0.50 inclusive picks neutral, and
				// anything lower picks bad. For example, 0.50 picks neutral, 0.51 picks good and
				// -0.11 picks bad.
				if(target_object.GetComponent<NPC_SHIP>().SHIP_is_raider){
					loadScriptingRandomLine("npc_raiders.txt");
				}else if(target_object.GetComponent<NPC_SHIP>().SHIP_is_law){
					loadScriptingRandomLine("npc_law_enforcement.txt");
				}else if(scripting_filename != "" && scripting_filename != null){
					panel_debug.GetComponent<PANEL_debug>().printDebug("RANDOM SCRIPTING: " + scripting_filename);
					loadScriptingRandomLine(scripting_filename);
				}else if(NPC_faction_rating > 0.50f){
					loadScriptingRandomLine("npc_good.txt");
				}else if(NPC_faction_rating >= -0.10f && NPC_faction_rating <= 0.50f){
					loadScriptingRandomLine("npc_neutral.txt");
				}else{
					loadScriptingRandomLine("npc_bad.txt");
				}
			}
		}
		// Warpgates set no faction id or rating, so those fields keep their previous values. Face
		// 1 is blanked and the gate's icon is shown as face 2.
		if(target_object.tag == "WARPGATE"){
			TARGET_object = target_object;
			int scripting_id = target_object.GetComponent<WARPGATE>().WARPGATE_scripting_id;
			string scripting_filename = target_object.GetComponent<WARPGATE>().WARPGATE_scripting_filename;
			NPC_name = target_object.GetComponent<WARPGATE>().WARPGATE_name;
			NPC_faction = target_object.GetComponent<WARPGATE>().WARPGATE_faction;
			NPC_pilot_face_1 = "blank.png";
			NPC_pilot_face_2 = target_object.GetComponent<WARPGATE>().WARPGATE_icon_filename;

			if(scripting_id>0 && scripting_filename.Length>3){
				loadScriptingLine(scripting_filename,scripting_id);
			}
			// In this and the following tag branches, the panel is activated only after the script
			// line has run.
			PANEL_dialog.SetActive(true);
		}
		// Stations use a fixed station.png face and look up the rating for their faction id.
		if(target_object.tag == "STATION"){
			TARGET_object = target_object;
			int scripting_id = target_object.GetComponent<STATION>().STATION_scripting_id;
			string scripting_filename = target_object.GetComponent<STATION>().STATION_scripting_filename;
			NPC_faction_id = target_object.GetComponent<STATION>().STATION_faction_id;
			NPC_faction_rating = GlobalVars.PLAYER_factions[NPC_faction_id].FACTIONscore;
			NPC_name = target_object.GetComponent<STATION>().STATION_name;
			NPC_faction = target_object.GetComponent<STATION>().STATION_faction;
			NPC_pilot_face_1 = "blank.png";
			NPC_pilot_face_2 = "station.png";
			if(scripting_id>0 && scripting_filename.Length>3){
				loadScriptingLine(scripting_filename,scripting_id);
			}
			PANEL_dialog.SetActive(true);
		}
		if(target_object.tag == "STRUCTURE"){
			TARGET_object = target_object;
			int scripting_id = target_object.GetComponent<STRUCTURE>().STRUCTURE_default_scripting_id;
			string scripting_filename = target_object.GetComponent<STRUCTURE>().STRUCTURE_default_scripting_filename;
			NPC_faction_id = target_object.GetComponent<STRUCTURE>().STRUCTURE_faction_id;
			if(target_object.GetComponent<STRUCTURE>().STRUCTURE_scripting_id>0){
				scripting_id = target_object.GetComponent<STRUCTURE>().STRUCTURE_scripting_id;
				scripting_filename = target_object.GetComponent<STRUCTURE>().STRUCTURE_scripting_filename;
			}
			NPC_faction_rating = GlobalVars.PLAYER_factions[NPC_faction_id].FACTIONscore;
			NPC_name = target_object.GetComponent<STRUCTURE>().STRUCTURE_name;
			NPC_faction = target_object.GetComponent<STRUCTURE>().STRUCTURE_faction;
			NPC_pilot_face_1 = "blank.png";
			NPC_pilot_face_2 = target_object.GetComponent<STRUCTURE>().STRUCTURE_icon_filename;
			if(scripting_id>0 && scripting_filename.Length>3){
				loadScriptingLine(scripting_filename,scripting_id);
			}
			PANEL_dialog.SetActive(true);
		}
		// Resources have no faction, so the faction label is "None" and the id and rating are left
		// unchanged.
		if(target_object.tag == "RESOURCE"){
			TARGET_object = target_object;
			int scripting_id = target_object.GetComponent<RESOURCE>().RESOURCE_scripting_id;
			string scripting_filename = target_object.GetComponent<RESOURCE>().RESOURCE_scripting_filename;
			NPC_name = target_object.GetComponent<RESOURCE>().RESOURCE_name;
			NPC_faction = "None";
			NPC_pilot_face_1 = "blank.png";
			NPC_pilot_face_2 = target_object.GetComponent<RESOURCE>().RESOURCE_icon;
			if(scripting_id>0 && scripting_filename.Length>3){
				loadScriptingLine(scripting_filename,scripting_id);
			}
			PANEL_dialog.SetActive(true);
		}
		// Crates take their name, faction label and icon from the CRATE component.
		if(target_object.tag == "CRATE"){
			TARGET_object = target_object;
			int scripting_id = target_object.GetComponent<CRATE>().CRATE_scripting_id;
			string scripting_filename = target_object.GetComponent<CRATE>().CRATE_scripting_filename;
			NPC_name = target_object.GetComponent<CRATE>().CRATE_name;
			NPC_faction = target_object.GetComponent<CRATE>().CRATE_faction;
			NPC_pilot_face_1 = "blank.png";
			NPC_pilot_face_2 = target_object.GetComponent<CRATE>().CRATE_icon_filename;
			if(scripting_id>0 && scripting_filename.Length>3){
				loadScriptingLine(scripting_filename,scripting_id);
			}
			PANEL_dialog.SetActive(true);
		}
		// Stars always show the name "Star" and no faction.
		if(target_object.tag == "STAR"){
			TARGET_object = target_object;
			int scripting_id = target_object.GetComponent<STAR>().STAR_scripting_id;
			string scripting_filename = target_object.GetComponent<STAR>().STAR_scripting_filename;
			NPC_name = "Star";
			NPC_faction = "None";
			NPC_pilot_face_1 = "blank.png";
			NPC_pilot_face_2 = target_object.GetComponent<STAR>().STAR_icon_filename;
			if(scripting_id>0 && scripting_filename.Length>3){
				loadScriptingLine(scripting_filename,scripting_id);
			}
			PANEL_dialog.SetActive(true);
		}
		// Area triggers show their title and image in place of a name and face.
		if(target_object.tag == "AOE_trigger"){
			TARGET_object = target_object;
			int scripting_id = target_object.GetComponent<AOE_trigger>().AOE_scripting_id;
			string scripting_filename = target_object.GetComponent<AOE_trigger>().AOE_scripting_filename;
			NPC_name = target_object.GetComponent<AOE_trigger>().AOE_title;
			NPC_faction = "None";
			NPC_pilot_face_1 = "blank.png";
			NPC_pilot_face_2 = target_object.GetComponent<AOE_trigger>().AOE_image;
			if(scripting_id>0 && scripting_filename.Length>3){
				loadScriptingLine(scripting_filename,scripting_id);
			}
			PANEL_dialog.SetActive(true);
		}
	}

	/// <summary>
	/// Reads the whole file fresh on each call and collects the lines that have more than ten
	/// fields and "START" in field 2. It then runs one of them at random. The LOADED_* cache is
	/// left untouched, so a chain id on the chosen line resolves against whatever file
	/// loadScriptingLine read last.
	/// </summary>
	public void loadScriptingRandomLine(string filename){
		if(File.Exists(Application.dataPath + "/MOD/scripting/" + filename)){
			string[] line_stream = File.ReadAllLines(Application.dataPath + "/MOD/scripting/" + filename);
			List<string> good_lines = new List<string>();
			foreach (string line_data in line_stream){
				// Tabs are stripped so that indented script lines still compare equal to "START"
				// and parse cleanly.
				string strip_tab = line_data.Replace("\t","");
				string[] line_stream_parts = strip_tab.Split(';');
				if(line_stream_parts.Length >10){
					if(line_stream_parts[2] == "START"){
						good_lines.Add(strip_tab);
					}
				}
			}

			// Random.Range with int bounds excludes the maximum, so with 3 START lines the index
			// is 0, 1 or 2. The file needs at least one START line: with none, Range(0, 0) returns
			// 0 and good_lines[0] throws.
			int randomIndex = UnityEngine.Random.Range(0, good_lines.Count);
			string random_line = good_lines[randomIndex];
			doScripting(random_line);
		}else{
			// A missing file only writes an error into the panel message; no command runs.
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = "SCRIPTING ERROR: " + filename + " does not exist.";
		}
	}

	/// <summary>
	/// Finds the line whose field 1 equals line_id and runs it. The file is read from disk only
	/// when its name differs from LOADED_scripting_file. Edits to a file that is already cached are
	/// therefore not seen until another file has been loaded in between. If no line matches,
	/// nothing runs and the panel keeps its current contents.
	/// </summary>
	public void loadScriptingLine(string filename, int line_id){
		string full_scripting_path = Application.dataPath + "/MOD/scripting/" + filename;
		if(File.Exists(full_scripting_path)){
			if(LOADED_scripting_file != filename){
				// The cache is cleared and refilled, not appended to, so it always mirrors exactly
				// one file.
				LOADED_scripting_lines.Clear();
				string[] line_stream = File.ReadAllLines(Application.dataPath + "/MOD/scripting/" + filename);
				
				foreach (string line_data in line_stream){
					string strip_tab = line_data.Replace("\t","");
					LOADED_scripting_lines.Add(strip_tab);
				}
				LOADED_scripting_file = filename;
			}

			foreach (string line_data in LOADED_scripting_lines){

					string[] line_stream_parts = line_data.Split(';');
					// Lines with eleven or fewer fields, such as comments or blank lines, are
					// skipped.
					if(line_stream_parts.Length >10){
						string lds_id = line_stream_parts[1];
						// The id is compared as text, so 12 matches "12" but not "012" or " 12".
						// The first matching line wins.
						if(line_id.ToString() == lds_id){
							doScripting(line_data);
							// The break right after doScripting is required. A nested call may
							// Clear and refill LOADED_scripting_lines, and continuing this foreach
							// afterwards would throw InvalidOperationException.
							break;
						}
					}
			}
		}else{
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = "SCRIPTING ERROR: " + full_scripting_path + " does not exist.";
		}
		
	}

	/// <summary>
	/// Executes one script line. Field 3 is the command, field 4 is a chain id, field 5 is the
	/// message, and fields 6 to 9 are four command-specific argument slots. At least eleven fields
	/// are required because fields up to index 10 are indexed without checks. Field 4 must parse as
	/// an integer, or int.Parse throws before any command runs.
	/// </summary>
	public void doScripting(string line_data){
		string[] line_stream_parts = line_data.Split(';');
		string command = line_stream_parts[3];
		int no_options = int.Parse(line_stream_parts[4]);
		string link1_message = line_stream_parts[5];
		string link1_options = line_stream_parts[6];
		string link2_options = line_stream_parts[7];
		string link3_options = line_stream_parts[8];
		string link4_options = line_stream_parts[9];
		string trader_bonus = line_stream_parts[10];
		// Field 11 is optional and defaults to an empty string when a line has exactly eleven
		// fields.
		string station_price_percent = line_stream_parts.Length > 11 ? line_stream_parts[11] : "";



		// Each line starts from the NPC identity and an empty message and option set. A command
		// only fills the slots it uses, and leftovers from the previous line never show.
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_name = NPC_name;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_faction = NPC_faction;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_faction_rating = NPC_faction_rating;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_pilot_face_1 = NPC_pilot_face_1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_pilot_face_2 = NPC_pilot_face_2;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_filename = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_text = "";
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_id = -1;
		PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_filename = "";

		// Notification title, message and log text are filled in by the command branches that call
		// addNotify.
		string notify_message = "";
		string notify_log = "";
		string notify_title = "";

		// Moves the main box 2000 units down from its current anchored position. The shift is
		// relative, so two HIDE lines move it 4000 units down.
		if(command == "HIDE"){
			PANEL_dialog.GetComponent<PANEL_dialog>().box_main_rect.anchoredPosition = new Vector2(PANEL_dialog.GetComponent<PANEL_dialog>().box_main_rect.anchoredPosition.x, PANEL_dialog.GetComponent<PANEL_dialog>().box_main_rect.anchoredPosition.y - 2000);
		}
		// Closes the dialog and, if the structure panel is open with its UI showing, toggles that
		// UI so the structure view changes with it.
		if(command == "EXIT"){
			PANEL_dialog.SetActive(false);
			GameObject target = GameObject.Find("panel_STRUCTURE");

			if(target != null && target.GetComponent<PANEL_structure>().STRUCTURE_show_UI){
				target.GetComponent<PANEL_structure>().toggleStructureUi();
			}
		}
		if(command == "TEXT"){
			string[] link1_options_split = link1_options.Split('>');

			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;		
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link1_options_split[2];
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link1_options_split[1]);
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link1_options_split[0];
		} 
		// Up to three options, one per argument slot. A slot is used only when it splits into
		// exactly three parts, so an empty field leaves that option unset.
		if(command == "OPTION"){
			string[] link1_options_split = link1_options.Split('>');
			string[] link2_options_split = link2_options.Split('>');
			string[] link3_options_split = link3_options.Split('>');
			
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;		
			if(link1_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link1_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link1_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link1_options_split[0];
			}
			if(link2_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_filename = link2_options_split[0];
			}
			if(link3_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_text = link3_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_filename = link3_options_split[0];
			}
		}
		// Up to nine menu entries, three per argument slot, each entry being a consecutive
		// file>id>text triple. For example, "a.txt>2>Buy>a.txt>3>Sell" splits into six parts and
		// fills menu entries 1 and 2. The >= tests mean extra trailing parts are ignored.
		if(command == "MENU"){
			string[] link1_options_split = link1_options.Split('>');
			string[] link2_options_split = link2_options.Split('>');
			string[] link3_options_split = link3_options.Split('>');
			
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;		
			if(link1_options_split.Length >= 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_filename = link1_options_split[0];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_id = int.Parse(link1_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_1_text = link1_options_split[2];
			}
			if(link1_options_split.Length >= 6){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_filename = link1_options_split[3];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_id = int.Parse(link1_options_split[4]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_2_text = link1_options_split[5];
			}
			if(link1_options_split.Length >= 9){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_filename = link1_options_split[6];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_id = int.Parse(link1_options_split[7]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_3_text = link1_options_split[8];
			}
			if(link2_options_split.Length >= 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_filename = link2_options_split[0];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_4_text = link2_options_split[2];
			}
			if(link2_options_split.Length >= 6){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_filename = link2_options_split[3];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_id = int.Parse(link2_options_split[4]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_5_text = link2_options_split[5];
			}
			if(link2_options_split.Length >= 9){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_filename = link2_options_split[6];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_id = int.Parse(link2_options_split[7]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_6_text = link2_options_split[8];
			}
			if(link3_options_split.Length >= 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_filename = link3_options_split[0];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_7_text = link3_options_split[2];
			}
			if(link3_options_split.Length >= 6){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_filename = link3_options_split[3];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_id = int.Parse(link3_options_split[4]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_8_text = link3_options_split[5];
			}
			if(link3_options_split.Length >= 9){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_filename = link3_options_split[6];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_id = int.Parse(link3_options_split[7]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_menu_9_text = link3_options_split[8];
			}
		}
		// Field 6 is the item id and field 7 the quantity. Field 8 is an optional follow-up
		// option, and for BUY_ITEM field 9 is the price subtracted from credits. The item id
		// indexes GlobalDatabase.DBITEMS directly.
		if(command == "GET_ITEM" || command == "BUY_ITEM")
		{
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			
			int item_id = int.Parse(link1_options);
			int item_qty = int.Parse(link2_options);
			string[] link3_options_split = link3_options.Split('>');
			if(link3_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link3_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link3_options_split[0];
			}

			if(command == "BUY_ITEM"){
				GlobalVars.PLAYER_credits -= float.Parse(link4_options);
			}

			// The volume shown in the notification is the item size times the quantity. For
			// example, a size of 2.5 and a quantity of 4 reports "10.0m3".
			float cargo_size = GlobalDatabase.DBITEMS[item_id].DBsize  * item_qty;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(item_id,item_qty);

			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(GlobalDatabase.DBITEMS[item_id].DBimage,"(" + item_qty.ToString() + ") " + GlobalDatabase.DBITEMS[item_id].DBname + "(s) transfered.",cargo_size.ToString("F1") + "m3 has been transfered into your cargo storage bay.");
		}
		// Field 6 is the skill id and field 7 the training time, which is used for both time
		// arguments of the new PLAYER_SKILL. A skill the player already has is not added again.
		// For BUY_SKILL the price in field 9 is still subtracted, because the charge does not
		// depend on have_skill.
		if(command == "GET_SKILL" || command == "BUY_SKILL"){
			int skill_id = int.Parse(link1_options);
			int skill_train_time = int.Parse(link2_options);
			string[] link3_options_split = link3_options.Split('>');
			string skill_name = (GlobalDatabase.DBSKILLS[skill_id]).SKILLname;

			bool have_skill = false;

			// Stops at the first owned skill with a matching id.
			foreach (PLAYER_SKILL psk in GlobalVars.PLAYER_skills){
				if(psk.SKILLid == skill_id){
					have_skill = true;
					break;
				}
			}

		
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			if(link3_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link3_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link3_options_split[0];
			}
			if(command == "BUY_SKILL"){
				GlobalVars.PLAYER_credits -= float.Parse(link4_options);
			}

			if(!have_skill){
				GlobalVars.PLAYER_skills.Add(new PLAYER_SKILL(skill_id,0,skill_train_time,skill_train_time));
				notify_title = "notify_skill_training_complete.png";
				notify_message = "Training " + skill_name + " skill.";
				notify_log = "The " + skill_name + " skill has started training.";
			}else{
				notify_title = "notify_skill_training_complete.png";
				notify_message = "Already have the " + skill_name + " skill.";
				notify_log = "You currently have the " + skill_name + " skill already.";
			} 
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}
		// Field 6 is the medal id, looked up in GlobalDatabase.DBMEDALS, with null entries
		// skipped. The first match is added to the player's medals. An id with no match adds
		// nothing, and the notification then shows empty text.
		if(command == "GET_MEDAL"){
			int medal_id = int.Parse(link1_options);
			string new_medal_image = "";
			string new_medal_title = "";
			string new_medal_desc = "";
			string[] link2_options_split = link2_options.Split('>');
			
			foreach (DATABASE_MEDAL dbm in GlobalDatabase.DBMEDALS) {
				if(dbm != null && medal_id == dbm.MEDALid){
					new_medal_image = dbm.MEDALimage;
					new_medal_title = dbm.MEDALtitle;
					new_medal_desc = dbm.MEDALdesc;
					GlobalVars.PLAYER_medals.Add(new PLAYER_MEDAL(dbm.MEDALid,true,new_medal_image,new_medal_title,new_medal_desc));
					break;
				}	
			}

			if(link2_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link2_options_split[0];
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			notify_title = new_medal_image;
			notify_message = new_medal_title + " medal awarded. ";
			notify_log = "You have been awarded the " + new_medal_title + " medal. " + new_medal_desc;
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}
		// Field 6 names a file under MOD/documents. Its scan_title, scan_image and scan_sector
		// lines supply the notification text, and the file is copied into the current save's
		// journal folder. When the source file is missing, no copy happens and the notification is
		// raised with empty values.
		if(command == "GET_DOCUMENT"){
			string new_doc_filename = link1_options;
			string new_doc_image = "";
			string new_doc_title = "";
			string new_doc_sector = "";

			string[] link2_options_split = link2_options.Split('>');

			string src_doc_file = Application.dataPath + "/MOD/documents/" + new_doc_filename;
			if(File.Exists(src_doc_file)){
				string[] line_stream = File.ReadAllLines(src_doc_file);
			
				foreach (string doc_line_data in line_stream){
					string[] doc_line_parts = doc_line_data.Split(';');
					// Each key line must hold a semicolon followed by the value, because
					// doc_line_parts[1] is read without a length check.
					if(doc_line_parts[0] == "scan_title"){
						new_doc_title = doc_line_parts[1];
					}
					if(doc_line_parts[0] == "scan_image"){
						new_doc_image = doc_line_parts[1];
					}
					if(doc_line_parts[0] == "scan_sector"){
						new_doc_sector = doc_line_parts[1];
						// Scanning stops at scan_sector, so title or image lines placed after it
						// are never read.
						break;
					}
				}


				string dest_doc_file = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/" + new_doc_filename;
				// An existing journal copy is kept; the document is only copied the first time it
				// is acquired.
				if(!File.Exists(dest_doc_file)){
					FileInfo fi = new FileInfo(src_doc_file);
					fi.CopyTo(dest_doc_file, true);
				}
			}


			if(link2_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link2_options_split[0];
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			notify_title = new_doc_image;
			notify_message = new_doc_title + " acquired. ";
			notify_log = "You have acquired the " + new_doc_title + " document. The " + new_doc_sector + " document can now be accessed anytime from your pilot JOURNAL.";
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}
		
		// Mirror of GET_ITEM: the same fields, but the quantity is passed to addToShipCargo
		// negated so the items are removed from cargo.
		if(command == "TAKE_ITEM")
		{
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			
			int item_id = int.Parse(link1_options);
			int item_qty = int.Parse(link2_options);
			string[] link3_options_split = link3_options.Split('>');
			if(link3_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link3_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link3_options_split[0];
			}

			float cargo_size = GlobalDatabase.DBITEMS[item_id].DBsize  * item_qty;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(item_id,-item_qty);

			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(GlobalDatabase.DBITEMS[item_id].DBimage,"(" + item_qty.ToString() + ") " + GlobalDatabase.DBITEMS[item_id].DBname + "(s) transfered.",cargo_size.ToString("F1") + "m3 has been removed from your cargo storage bay.");
		}
		
		// Field 6 is a signed integer added to credits. For example, "-250" subtracts 250. The
		// sign chooses between the add_credits and minus_credits notification icons.
		if(command == "ADJ_CREDITS")
		{
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			
			int credit_adjust = int.Parse(link1_options);
			GlobalVars.PLAYER_credits += credit_adjust;
			string[] link2_options_split = link2_options.Split('>');
			if(link2_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link2_options_split[0];
			}else{
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = "";
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = -1;
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = "";
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_text = "";
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_id = -1;
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_2_filename = "";
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_text = "";
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_id = -1;
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_3_filename = "";
			
			// Zero counts as a gain and uses the add_credits message.
			if(credit_adjust >= 0){
				notify_title = "add_credits.png";
				notify_message = "You received " + credit_adjust.ToString() + " credits.";
				notify_log = "Your financial account has increased by " + credit_adjust.ToString() + " credits. You now have " + GlobalVars.PLAYER_credits.ToString() + " credits available.";
			}
			if(credit_adjust < 0){
				notify_title = "minus_credits.png";
				notify_message = "You have lost " + credit_adjust.ToString() + " credits.";
				notify_log = "Your financial account has decreased by " + credit_adjust.ToString() + " credits. You now have " + GlobalVars.PLAYER_credits.ToString() + " credits available.";
			}
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}


		// Adds the signed integer in field 6 to the player's experience. The notification reports
		// the amount and the new total.
		if(command == "ADJ_XP")
		{
			int xp_adjust = int.Parse(link1_options);
			GlobalVars.PLAYER_xp += xp_adjust;
			string[] link2_options_split = link2_options.Split('>');
			if(link2_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link2_options_split[0];
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			if(xp_adjust >= 0){
				notify_title = "xp_adjusted.png";
				notify_message = "You received " + xp_adjust.ToString() + " experience points.";
				notify_log = "Your pilot experience has increased by " + xp_adjust.ToString() + " experience points. You now have " + GlobalVars.PLAYER_xp.ToString() + " xp total.";
			}
			if(xp_adjust < 0){
				notify_title = "xp_adjusted.png";
				notify_message = "You have lost " + xp_adjust.ToString() + " experience points.";
				notify_log = "Your pilot has decreased by " + xp_adjust.ToString() + " experience points. You now have " + GlobalVars.PLAYER_xp.ToString() + " xp total.";
			}
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}
		// Adds the signed integer in field 6 to the player's skill points, then reports the change
		// and the new total.
		if(command == "ADJ_SP")
		{
			int sp_adjust = int.Parse(link1_options);
			GlobalVars.PLAYER_skill_points += sp_adjust;
			string[] link2_options_split = link2_options.Split('>');
			if(link2_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link2_options_split[0];
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			if(sp_adjust >= 0){
				notify_title = "sp_adjusted.png";
				notify_message = "You received " + sp_adjust.ToString() + " skill points.";
				notify_log = "Your skill points have increased by " + sp_adjust.ToString() + " points. You now have " + GlobalVars.PLAYER_skill_points.ToString() + " skill points available.";
			}
			if(sp_adjust < 0){
				notify_title = "sp_adjusted.png";
				notify_message = "You have lost " + sp_adjust.ToString() + " skill points.";
				notify_log = "Your skill points have decreased by " + sp_adjust.ToString() + " points. You now have " + GlobalVars.PLAYER_skill_points.ToString() + " skill points available.";
			}
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}
		// Adds the signed field 6 to the player level and clamps the result to 1 to 100. For
		// example, 98 + 5 gives 100 and 3 - 5 gives 1. The notification reports the requested
		// change rather than the clamped difference.
		if(command == "ADJ_LVL")
		{
			int lvl_adjust = int.Parse(link1_options);
			GlobalVars.PLAYER_level += lvl_adjust;
			if(GlobalVars.PLAYER_level > 100){
				GlobalVars.PLAYER_level = 100;
			}else if(GlobalVars.PLAYER_level < 1){
				GlobalVars.PLAYER_level = 1;
			}

			string[] link2_options_split = link2_options.Split('>');
			if(link2_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link2_options_split[0];
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			if(lvl_adjust >= 0){
				notify_title = "lvl_adjusted.png";
				notify_message = "You received " + lvl_adjust.ToString() + " level.";
				notify_log = "Your level has increased by " + lvl_adjust.ToString() + ". You now are level " + GlobalVars.PLAYER_level.ToString() + ".";
			}
			if(lvl_adjust < 0){
				notify_title = "lvl_adjusted.png";
				notify_message = "You have lost " + lvl_adjust.ToString() + " level.";
				notify_log = "Your level has decreased by " + lvl_adjust.ToString() + ". You now are level " + GlobalVars.PLAYER_level.ToString() + ".";
			}
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}
		// Changes a current ship value by name: SHIELD, ARMOR, ENERGY or LIFESUPPORT. Each value
		// is capped at its maximum, but there is no lower bound. For example, shield 80 with max
		// 100 and +50 becomes 100, and -120 becomes -40. An unknown name changes nothing and
		// leaves the notification title empty.
		if(command == "ADJ_SHIP_STAT" || command == "BUY_SHIP_STAT")
		{
			string stat_name = link1_options;
			int stat_value = int.Parse(link2_options);
			
			if(stat_name == "SHIELD"){
				notify_title = "stat_shield.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield += stat_value;
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield > GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_shield){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_shield;
				}
			}else if(stat_name == "ARMOR"){
				notify_title = "stat_armor.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor += stat_value;
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor > GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor;
				}
			}else if(stat_name == "ENERGY"){
				notify_title = "stat_energy.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy += stat_value;
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy > GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_energy){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_energy;
				}
			}else if(stat_name == "LIFESUPPORT"){
				notify_title = "stat_lifesupport.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport += stat_value;
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport > GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport;
				}
			}
			
			string[] link3_options_split = link3_options.Split('>');
			if(link3_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link3_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link3_options_split[0];
			}
			if(command == "BUY_SHIP_STAT"){
				GlobalVars.PLAYER_credits -= float.Parse(link4_options);
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			if(stat_value >= 0){
				notify_message = "You gained " + stat_value.ToString() + " " + stat_name + " points.";
				notify_log = "Your " + stat_name + " points have increased by " + stat_value.ToString() + ".";
			}
			if(stat_value < 0){
				notify_message = "You lost " + stat_value.ToString() + " " + stat_name + " points.";
				notify_log = "Your " + stat_name + " points have decreased by " + stat_value.ToString() + ".";
			}
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}

		// Changes one of nine base ship values by name, with no cap in either direction. An
		// unrecognised name changes nothing and leaves the notification title empty.
		if(command == "ADJ_SHIP_BASESTAT" || command == "BUY_SHIP_BASESTAT")
		{
			string stat_name = link1_options;
			int stat_value = int.Parse(link2_options);
			
			if(stat_name == "SHIELD"){
				notify_title = "stat_shield.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_shield += stat_value;
			}else if(stat_name == "ARMOR"){
				notify_title = "stat_armor.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_armor += stat_value;
			}else if(stat_name == "ENERGY"){
				notify_title = "stat_energy.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_energy += stat_value;
			}else if(stat_name == "LIFESUPPORT"){
				notify_title = "stat_lifesupport.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_lifesupport += stat_value;
			}else if(stat_name == "CARGO"){
				notify_title = "ship_basestat.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_cargo += stat_value;
			}else if(stat_name == "THRUST"){
				notify_title = "ship_basestat.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_thrust += stat_value;
			}else if(stat_name == "MASS"){
				notify_title = "ship_basestat.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_mass += stat_value;
			}else if(stat_name == "TARGETS"){
				notify_title = "ship_basestat.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_scan_max_targets += stat_value;
			}else if(stat_name == "TURN"){
				notify_title = "ship_basestat.png";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_turn += stat_value;
			}
			
			string[] link3_options_split = link3_options.Split('>');
			if(link3_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link3_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link3_options_split[0];
			}
			if(command == "BUY_SHIP_BASESTAT"){
				GlobalVars.PLAYER_credits -= float.Parse(link4_options);
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			if(stat_value >= 0){
				notify_message = "You gained " + stat_value.ToString() + " " + stat_name + " points.";
				notify_log = "Your " + stat_name + " points have increased by " + stat_value.ToString() + ".";
			}
			if(stat_value < 0){
				notify_message = "You lost " + stat_value.ToString() + " " + stat_name + " points.";
				notify_log = "Your " + stat_name + " points have decreased by " + stat_value.ToString() + ".";
			}
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}


		// Field 6 is an index into GlobalVars.PLAYER_factions and field 7 a float added to that
		// score. For example, "0.15" raises a rating of 0.40 to 0.55. BUY_FACTION also subtracts
		// the price in field 9.
		if(command == "ADJ_FACTION" || command == "BUY_FACTION")
		{
			int faction_id = int.Parse(link1_options);
			float faction_amt = float.Parse(link2_options);
			string[] link3_options_split = link3_options.Split('>');
			GlobalVars.PLAYER_factions[faction_id].FACTIONscore += faction_amt;
			if(command == "BUY_FACTION"){
				GlobalVars.PLAYER_credits -= float.Parse(link4_options);
			}
			if(link3_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link3_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link3_options_split[0];
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			if(faction_amt >= 0){
				notify_title = "event_political.png";
				notify_message = "You gained " + faction_amt.ToString() + " " + GlobalVars.PLAYER_factions[faction_id].FACTIONname + " faction rating points.";
				notify_log = "Your " + GlobalVars.PLAYER_factions[faction_id].FACTIONname + " faction rating has increased by " + faction_amt.ToString() + ".";
			}
			if(faction_amt < 0){
				notify_title = "event_political.png";
				notify_message = "You lost " + faction_amt.ToString() + " " + GlobalVars.PLAYER_factions[faction_id].FACTIONname + " faction rating  points.";
				notify_log = "Your " + GlobalVars.PLAYER_factions[faction_id].FACTIONname + " faction rating has decreased by " + faction_amt.ToString() + ".";
			}
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}
		
		// Changes the level of a skill the player already owns by field 7, clamped to 1 to 10. For
		// example, level 9 + 3 gives 10. If the skill is not owned, nothing changes and skill_name
		// stays empty in the "required" notification. For BUY_SKILL_LVL the price in field 9 is
		// subtracted either way.
		if(command == "ADJ_SKILL_LVL" || command == "BUY_SKILL_LVL"){
			int skill_id = int.Parse(link1_options);
			int level_adjust = int.Parse(link2_options);
			string[] link3_options_split = link3_options.Split('>');
			string skill_name = "";
			bool have_skill = false;
			foreach (PLAYER_SKILL psk in GlobalVars.PLAYER_skills){
				if(psk.SKILLid == skill_id){
					psk.SKILLlevel += level_adjust;
					if(psk.SKILLlevel > 10){
						psk.SKILLlevel = 10;
					}else if(psk.SKILLlevel < 1){
						psk.SKILLlevel = 1;
					}
					skill_name = (GlobalDatabase.DBSKILLS[psk.SKILLid]).SKILLname;
					have_skill = true;
					break;
				}
			}

			
			if(link3_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link3_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link3_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link3_options_split[0];
			}
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			if(command == "BUY_SKILL_LVL"){
				GlobalVars.PLAYER_credits -= float.Parse(link4_options);
			}
			if(have_skill){
				if(level_adjust >= 0){
					notify_title = "notify_skill_training_complete.png";
					notify_message = "You gained +" + level_adjust.ToString() + " level of " + skill_name + ".";
					notify_log = "The " + skill_name + " skill level has increased by " + level_adjust.ToString() + ".";
				}
				if(level_adjust < 0){
					notify_title = "notify_skill_training_complete.png";
					notify_message = "You lost -" + level_adjust.ToString() + " level of " + skill_name + ".";
					notify_log = "The " + skill_name + " skill level has decreased by " + level_adjust.ToString() + ".";
				}
			}else{
				notify_title = "skill_required.png";
				notify_message = "The " + skill_name + " skill is required.";
				notify_log = "The " + skill_name + " skill is required before you can train any additional levels.";
			}
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(notify_title,notify_message,notify_log);
		}

		// Field 6 is a float time. An NPC ship's talk timer is set to the raw value. An NPC
		// actor's scripting timer becomes the current playtime plus that value, which is an
		// absolute moment. For example, a playtime of 300 and a value of 30 give 330.
		if(command == "NPC_CHAT"){

			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			float time_adjust = float.Parse(link1_options);
			string[] link2_options_split = link2_options.Split('>');
			if(link2_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link2_options_split[0];
			}	

			if(TARGET_object != null){
				if(TARGET_object.tag == "NPC_SHIP"){
					TARGET_object.GetComponent<NPC_SHIP>().SHIP_pilot_talk_timer = time_adjust;
				}
				if(TARGET_object.tag == "NPC_ACTOR"){
					TARGET_object.GetComponent<structure_part_data>().SCRIPTING_timer = time_adjust + GlobalVars.PLAYER_playtime;
				}
			}
		}

		// Turns the current target against the player's ship and sets its talk timer to 60.
		// bool.Parse reads field 6, which accepts "true" or "false" in any case. TARGET_object
		// must be non-null and carry an NPC_SHIP component.
		if(command == "NPC_ATTACK"){
			TARGET_object.GetComponent<NPC_SHIP>().SHIP_target = GlobalGUIVars.SHIP_gameobject;
			TARGET_object.GetComponent<NPC_SHIP>().SHIP_attacked_by = GlobalGUIVars.SHIP_gameobject;
			TARGET_object.GetComponent<NPC_SHIP>().SHIP_pilot_talk_timer = 60;
			TARGET_object.GetComponent<NPC_SHIP>().SHIP_is_hostile = bool.Parse(link1_options);
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			string[] link2_options_split = link2_options.Split('>');
			if(link2_options_split.Length == 3){

				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link2_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link2_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link2_options_split[0];
			}	
		}
		// Flags the target ship to retreat and asks its AI to re-plan immediately. The follow-up
		// option for this command comes from field 6 rather than field 7.
		if(command == "NPC_RETREAT"){
			TARGET_object.GetComponent<NPC_SHIP>().SHIP_is_retreating_to_station = true;
			TARGET_object.GetComponent<NPC_SHIP>().thinkTaskAI();
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			string[] link1_options_split = link1_options.Split('>');
			if(link1_options_split.Length == 3){
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link1_options_split[2];
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link1_options_split[1]);
				PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link1_options_split[0];
			}	
		}

		// Jumps to one of three links chosen uniformly, since Random.Range(0, 3) gives 0, 1 or 2.
		// String.Split always returns at least one element, so all three length checks pass. Each
		// of fields 6 to 8 must therefore hold at least file>id, or the parse or index throws.
		if(command == "GOTO_RANDOM"){
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;
			

			string[] link_options_split_1 = link1_options.Split('>');
			string[] link_options_split_2 = link2_options.Split('>');
			string[] link_options_split_3 = link3_options.Split('>');
			
			int rnd = -1; 
			int[] active_links = new int[3]; 
			string[] active_file = new string[3]; 

			if(link_options_split_1.Length != 0){
				active_links[0] = int.Parse(link_options_split_1[1]);
				active_file[0] = link_options_split_1[0];
			}
				
			if(link_options_split_2.Length != 0){
				active_links[1] = int.Parse(link_options_split_2[1]);
				active_file[1] = link_options_split_2[0];
			}
			
			if(link_options_split_3.Length != 0){
				active_links[2] = int.Parse(link_options_split_3[1]);
				active_file[2] = link_options_split_3[0];
			}

			rnd = UnityEngine.Random.Range(0,active_links.Length);

			if(rnd > -1){
				loadScriptingLine(active_file[rnd],active_links[rnd]);						
			}
		}

		// Compares a named player value, taken from field 5, against the integer threshold in
		// field 7. The operator in field 6 is "-" for less than, "+" for greater than, "=" for
		// equal or "!" for not equal. A true result runs the file>id link in field 8, and a false
		// one runs the link in field 9. For example, level 12 with "-" and "10" is false and takes
		// field 9. An unknown name compares 0.
		if(command == "CHECK_PLAYER"){
			bool envoke_true = false;
			double player_val = 0;
			if(link1_message == "level"){
				player_val = GlobalVars.PLAYER_level;
			}
			if(link1_message == "xp"){
				player_val = GlobalVars.PLAYER_xp;
			}
			if(link1_message == "next_level_xp"){
				player_val = GlobalVars.PLAYER_next_level_xp;
			}
			if(link1_message == "credits"){
				player_val = GlobalVars.PLAYER_credits;
			}
			if(link1_message == "skill_points"){
				player_val = GlobalVars.PLAYER_skill_points;
			}
			if(link1_message == "playtime"){
				player_val = GlobalVars.PLAYER_playtime;
			}
			if(link1_message == "max_missions"){
				player_val = GlobalVars.PLAYER_max_missions;
			}
			
			// The threshold goes through int.Parse, so a value like "12.5" throws instead of
			// comparing.
			if(link1_options == "-" && player_val < int.Parse(link2_options)){
				envoke_true = true;
			}
			if(link1_options == "+" && player_val > int.Parse(link2_options)){
				envoke_true = true;
			}
			if(link1_options == "=" && int.Parse(link2_options) == player_val){
				envoke_true = true;
			}
			if(link1_options == "!" && int.Parse(link2_options) != player_val){
				envoke_true = true;
			}

			string[] link3_options_split = link3_options.Split('>');
			string[] link4_options_split = link4_options.Split('>');
			
			// A missing or malformed branch link, with fewer than two parts, simply runs nothing.
			if(envoke_true == true){
				if(link3_options_split.Length >= 2){
					loadScriptingLine(link3_options_split[0],int.Parse(link3_options_split[1]));						
				}
			}else{
				if(link4_options_split.Length >= 2){
					loadScriptingLine(link4_options_split[0],int.Parse(link4_options_split[1]));						
				}
			}
		}
		// Same comparison scheme as CHECK_PLAYER, applied to named values of the player's ship.
		// The threshold is still an integer, so "=" only matches ship values that are exactly
		// whole numbers.
		if(command == "CHECK_SHIP"){
			bool envoke_true = false;
			float player_val = 0.0f;
			if(link1_message == "shield"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield;
			}
			if(link1_message == "shield_max"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_shield;
			}
			if(link1_message == "armor"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor;
			}
			if(link1_message == "armor_max"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor;
			}
			if(link1_message == "energy"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy;
			}
			if(link1_message == "energy_max"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_energy;
			}
			if(link1_message == "cargo"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
			}
			if(link1_message == "cargo_max"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo;
			}
			if(link1_message == "active_slots"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_slots;
			}
			if(link1_message == "passive_slots"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_passive_slots;
			}
			if(link1_message == "life_support"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport;
			}
			if(link1_message == "max_life_support"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport;
			}
			if(link1_message == "max_targets"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scan_max_targets;
			}
			if(link1_message == "ls_food"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_food;
			}
			if(link1_message == "ls_water"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_water;
			}
			if(link1_message == "ls_thermal"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_thermal;
			}
			if(link1_message == "ls_waste"){
				player_val = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_waste;
			}
			
			if(link1_options == "-" && player_val < int.Parse(link2_options)){
				envoke_true = true;
			}
			if(link1_options == "+" && player_val > int.Parse(link2_options)){
				envoke_true = true;
			}
			if(link1_options == "=" && int.Parse(link2_options) == player_val){
				envoke_true = true;
			}
			if(link1_options == "!" && int.Parse(link2_options) != player_val){
				envoke_true = true;
			}
			
			string[] link3_options_split = link3_options.Split('>');
			string[] link4_options_split = link4_options.Split('>');
			
			if(envoke_true == true){
				if(link3_options_split.Length >= 2){
					loadScriptingLine(link3_options_split[0],int.Parse(link3_options_split[1]));
				}
			}else{
				if(link4_options_split.Length >= 2){
					loadScriptingLine(link4_options_split[0],int.Parse(link4_options_split[1]));
				}
			}
		}
		// Field 5 is an item id, compared against each cargo entry. An item that is absent from
		// cargo never matches, so even "-" with a threshold of 1 takes the false branch rather
		// than treating the item as zero.
		if(command == "CHECK_CARGO"){
			bool envoke_true = false;
			
			foreach (DATABASE_ITEM pci in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory){
				if(int.Parse(link1_message) == pci.DBid){
					if(link1_options == "-" && pci.DBqty < int.Parse(link2_options)){
						envoke_true = true;
						break;
					}else if(link1_options == "+" && pci.DBqty > int.Parse(link2_options)){
						envoke_true = true;
						break;
					}else if(link1_options == "=" && int.Parse(link2_options) == pci.DBqty){
						envoke_true = true;
						break;
					}else if(link1_options == "!" && int.Parse(link2_options) != pci.DBqty){
						envoke_true = true;
						break;
					}
				}
			}
			
			string[] link3_options_split = link3_options.Split('>');
			string[] link4_options_split = link4_options.Split('>');
			
			if(envoke_true == true){
				if(link3_options_split.Length >= 2){
					loadScriptingLine(link3_options_split[0],int.Parse(link3_options_split[1]));
				}
			}else{
				if(link4_options_split.Length >= 2){
					loadScriptingLine(link4_options_split[0],int.Parse(link4_options_split[1]));
				}
			}
		}
		// Compares the score of the faction whose id is in field 5 against a float threshold. Here
		// "=" is an exact float comparison. An unknown faction id takes the false branch.
		if(command == "CHECK_FACTION"){
			bool envoke_true = false;
			
			foreach (PLAYER_FACTION pf in GlobalVars.PLAYER_factions){
				if(pf.FACTIONid == int.Parse(link1_message)){
					if(link1_options == "-" && pf.FACTIONscore < float.Parse(link2_options)){
						envoke_true = true;
						break;
					}else if(link1_options == "+" && pf.FACTIONscore > float.Parse(link2_options)){
						envoke_true = true;
						break;
					}else if(link1_options == "=" && pf.FACTIONscore == float.Parse(link2_options)){
						envoke_true = true;
						break;
					}else if(link1_options == "!" && float.Parse(link2_options) != pf.FACTIONscore){
						envoke_true = true;
						break;
					}
				}
			}
			
			string[] link3_options_split = link3_options.Split('>');
			string[] link4_options_split = link4_options.Split('>');
			
			if(envoke_true == true){
				if(link3_options_split.Length >= 2){
					loadScriptingLine(link3_options_split[0],int.Parse(link3_options_split[1]));
				}
			}else{
				if(link4_options_split.Length >= 2){
					loadScriptingLine(link4_options_split[0],int.Parse(link4_options_split[1]));
				}
			}
		}

		// Records the current playtime under the name in field 5. An existing entry is
		// overwritten; otherwise a new one is created from a name;value string.
		if(command == "SET_TIMER"){
			bool plotted = false;
			foreach (PLAYER_PLOT plot in GlobalVars.PLAYER_plot){
					if(plot.PLOTname == link1_message){
						plot.PLOTvalue = GlobalVars.PLAYER_playtime.ToString();
						plotted = true;
						break;
					}
			}
			if(plotted == false){
				GlobalVars.PLAYER_plot.Add(new PLAYER_PLOT(link1_message + ";" + GlobalVars.PLAYER_playtime.ToString()));
			}
		}

		// A timer is true for "-" once the stored time plus the duration in field 7 is below the
		// current playtime. For example, stored 100, duration 60 and playtime 170 give 160 < 170,
		// which is true. "+" is true while the deadline is still ahead. A name never set with
		// SET_TIMER takes the false branch.
		if(command == "CHECK_TIMER"){
			bool envoke_true = false;
			
			foreach (PLAYER_PLOT plot in GlobalVars.PLAYER_plot){
				if(plot.PLOTname == link1_message){
					float plot_value = float.Parse(plot.PLOTvalue);
					if(link1_options == "-" && plot_value + float.Parse(link2_options) < GlobalVars.PLAYER_playtime){
						envoke_true = true;
						break;
					}else if(link1_options == "+" && plot_value + float.Parse(link2_options) > GlobalVars.PLAYER_playtime){
						envoke_true = true;
						break;
					}else if(link1_options == "=" && plot_value + float.Parse(link2_options) == GlobalVars.PLAYER_playtime){
						envoke_true = true;
						break;
					}else if(link1_options == "!" && plot_value + float.Parse(link2_options) != GlobalVars.PLAYER_playtime){
						envoke_true = true;
						break;
					}
				}
			}
			
			string[] link3_options_split = link3_options.Split('>');
			string[] link4_options_split = link4_options.Split('>');
			
			if(envoke_true == true){
				if(link3_options_split.Length >= 2){
					loadScriptingLine(link3_options_split[0],int.Parse(link3_options_split[1]));
				}
			}else{
				if(link4_options_split.Length >= 2){
					loadScriptingLine(link4_options_split[0],int.Parse(link4_options_split[1]));
				}
			}
		}


		// Stores the text in field 6 under the name in field 5. A name of the form "MISSION.x" is
		// rewritten with the mission key of the current NPC actor, ship or structure. For example,
		// key 123456 and "MISSION.stage" give "123456.stage", so the value stays tied to that
		// mission.
		if(command == "SET_VALUE"){
			string[] sp = link1_message.Split('.');
			string mkey = ""; 
			if(sp.Length != 0 && sp[0] == "MISSION"){
				if(TARGET_object != null){
					if(TARGET_object.tag == "NPC_ACTOR"){
						mkey = "" + TARGET_object.GetComponent<structure_part_data>().SCRIPTING_mission_key;
					}
					if(TARGET_object.tag == "NPC_SHIP"){
						mkey = "" + TARGET_object.GetComponent<NPC_SHIP>().MISSION_key;
					}
					if(TARGET_object.tag == "STRUCTURE"){
						mkey = "" + TARGET_object.GetComponent<STRUCTURE>().MISSION_key;
					}
				}
				if(mkey != ""){
					// sp[1] assumes the name contains a dot. Without a target of one of those
					// tags, or with an empty key, the name stays literally "MISSION.x".
					link1_message = mkey + "." + sp[1];
				}				
			}

			bool plotted = false;
			foreach (PLAYER_PLOT plot in GlobalVars.PLAYER_plot){
					if(plot.PLOTname == link1_message){
						plot.PLOTvalue = link1_options;
						plotted = true;
						break;
					}
			}
			if(plotted == false){
				GlobalVars.PLAYER_plot.Add(new PLAYER_PLOT(link1_message + ";" + link1_options));
			}
		}
		// Adds field 6 to the stored value. Both are parsed as floats, so the existing value must
		// be numeric. A missing entry is created holding the increment itself. Unlike SET_VALUE,
		// no MISSION prefix rewriting happens here.
		if(command == "INC_VALUE"){
			bool plotted = false;
			foreach (PLAYER_PLOT plot in GlobalVars.PLAYER_plot){
					if(plot.PLOTname == link1_message){
						plot.PLOTvalue = (float.Parse(plot.PLOTvalue) + float.Parse(link1_options)).ToString();
						plotted = true;
						break;
					}
			}
			if(plotted == false){
				GlobalVars.PLAYER_plot.Add(new PLAYER_PLOT(link1_message + ";" + link1_options));
			}
		}

		// Uses the same MISSION.x rewriting as SET_VALUE, then tests the stored value. Numeric
		// operators compare it after TryParse, which turns non-numeric text into 0. "-" is true
		// when the stored value is below the threshold in field 7: stored "3" with "-" and "5" is
		// true. IS and ISNOT compare the raw text. A name that is not stored takes the false
		// branch, even for ISNOT.
		if(command == "CHECK_VALUE"){
			string[] sp = link1_message.Split('.');
			string mkey = ""; 
			if(sp.Length != 0 && sp[0] == "MISSION"){
				if(TARGET_object != null){
					if(TARGET_object.tag == "NPC_ACTOR"){
						mkey = "" + TARGET_object.GetComponent<structure_part_data>().SCRIPTING_mission_key;
					}
					if(TARGET_object.tag == "NPC_SHIP"){
						mkey = "" + TARGET_object.GetComponent<NPC_SHIP>().MISSION_key;
					}
					if(TARGET_object.tag == "STRUCTURE"){
						mkey = "" + TARGET_object.GetComponent<STRUCTURE>().MISSION_key;
					}
				}
				if(mkey != ""){
					link1_message = mkey + "." + sp[1];
				}				
			}


			bool envoke_true = false;
			
			foreach (PLAYER_PLOT plot in GlobalVars.PLAYER_plot){
				if(plot.PLOTname == link1_message){
					int plot_value = 0;
					int.TryParse(plot.PLOTvalue, out plot_value);

					if(link1_options == "-" && int.Parse(link2_options) > plot_value){
						envoke_true = true;
						break;
					}else if(link1_options == "+" && int.Parse(link2_options) < plot_value){
						envoke_true = true;
						break;
					}else if(link1_options == "=" && int.Parse(link2_options) == plot_value){
						envoke_true = true;
						break;
					}else if(link1_options == "!" && int.Parse(link2_options) != plot_value){
						envoke_true = true;
						break;
					}else if(link1_options == "IS" && link2_options == plot.PLOTvalue){
						envoke_true = true;
						break;
					}else if(link1_options == "ISNOT" && link2_options != plot.PLOTvalue){
						envoke_true = true;
						break;
					}

					
				}
			}
			
			string[] link3_options_split = link3_options.Split('>');
			string[] link4_options_split = link4_options.Split('>');
			
			if(envoke_true == true){
				if(link3_options_split.Length >= 2){
					loadScriptingLine(link3_options_split[0],int.Parse(link3_options_split[1]));
				}
			}else{
				if(link4_options_split.Length >= 2){
					loadScriptingLine(link4_options_split[0],int.Parse(link4_options_split[1]));
				}
			}
		}

		// Compares the points of the player stat whose id is in field 5 against the integer
		// threshold in field 7. An id the player lacks takes the false branch.
		if(command == "CHECK_STAT"){
			bool envoke_true = false;
			int stat_id = int.Parse(link1_message);

			foreach (PLAYER_STAT pst in GlobalVars.PLAYER_stats){
				if(pst.STATid == stat_id){
					float stat_points = pst.STATpoints;
					if(link1_options == "-" && stat_points < int.Parse(link2_options)){
						envoke_true = true;
						break;
					}else if(link1_options == "+" && stat_points > int.Parse(link2_options)){
						envoke_true = true;
						break;
					}else if(link1_options == "=" && int.Parse(link2_options) == stat_points){
						envoke_true = true;
						break;
					}else if(link1_options == "!" && int.Parse(link2_options) != stat_points){
						envoke_true = true;
						break;
					}
				}
			}

			string[] link3_options_split = link3_options.Split('>');
			string[] link4_options_split = link4_options.Split('>');

			if(envoke_true == true){
				if(link3_options_split.Length >= 2){
					loadScriptingLine(link3_options_split[0],int.Parse(link3_options_split[1]));
				}
			}else{
				if(link4_options_split.Length >= 2){
					loadScriptingLine(link4_options_split[0],int.Parse(link4_options_split[1]));
				}
			}
		}

		// Instantiates the ship prefab at the origin and gives it its real start point through
		// SHIP_start_position, parsed from "x#y#z" in field 6. Field 5 is the ship file, field 7 a
		// faction index that also supplies the faction name, field 8 the level and field 9 the
		// owner.
		if(command == "SPAWN_NPC" || command == "SPAWN_LAW"){
			GameObject new_ship = (GameObject)Instantiate(GlobalPrefabs.ITEMPF[6],Vector3.zero,Quaternion.identity);
			new_ship.GetComponent<NPC_SHIP>().SHIP_filename = link1_message;
			string[] spawn_location = link1_options.Split('#');
			new_ship.GetComponent<NPC_SHIP>().SHIP_start_position = new Vector3(float.Parse(spawn_location[0]),float.Parse(spawn_location[1]),float.Parse(spawn_location[2]));
			new_ship.GetComponent<NPC_SHIP>().SHIP_faction_id = int.Parse(link2_options);
			new_ship.GetComponent<NPC_SHIP>().SHIP_faction = GlobalVars.PLAYER_factions[int.Parse(link2_options)].FACTIONname;
			new_ship.GetComponent<NPC_SHIP>().SHIP_level = int.Parse(link3_options);
			new_ship.GetComponent<NPC_SHIP>().SHIP_owner = link4_options;
			if(command == "SPAWN_LAW"){
				new_ship.GetComponent<NPC_SHIP>().SHIP_is_law = true;
			}


			// The tactical overlay is refreshed so that newly spawned objects appear on it
			// immediately.
			if(GlobalVars.PLAYER_tactical_overlay == true){	
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
			}
		}

		// Spawns the number of raiders given in field 7, each at a random point within 500 units
		// of "x#y#z". For example, a centre of 1000#0#0 puts every x between 500 and 1500. Raiders
		// get the faction label "Pirate" and no faction id.
		if(command == "SPAWN_RAIDERS"){
			int raiders_qty = int.Parse(link2_options);
			for(int ii=0;ii<raiders_qty;ii++){
				Vector3 rnd_offset = UnityEngine.Random.insideUnitSphere * 500;
				string[] spawn_location = link1_options.Split('#');
				rnd_offset = new Vector3(rnd_offset.x + float.Parse(spawn_location[0]),rnd_offset.y + float.Parse(spawn_location[1]),rnd_offset.z + float.Parse(spawn_location[2]));
				GameObject new_ship = (GameObject)Instantiate(GlobalPrefabs.ITEMPF[6],Vector3.zero,Quaternion.identity);
				new_ship.GetComponent<NPC_SHIP>().SHIP_filename = link1_message;
				new_ship.GetComponent<NPC_SHIP>().SHIP_start_position = rnd_offset;
				new_ship.GetComponent<NPC_SHIP>().SHIP_faction = "Pirate";
				new_ship.GetComponent<NPC_SHIP>().SHIP_level = int.Parse(link3_options);
				new_ship.GetComponent<NPC_SHIP>().SHIP_is_raider = true;
			}

			if(GlobalVars.PLAYER_tactical_overlay == true){	
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
			}
		}

		// Field 5 lists the contents as comma-separated id#qty pairs, such as "12#3,40#1" for
		// three of item 12 and one of item 40. Field 6 is the position, field 7 a faction index,
		// and field 8 the owner whose name prefixes "'s Crate". The prefab's default inventory is
		// cleared first, so only the listed items remain.
		if(command == "SPAWN_CRATE"){
			GameObject new_crate = (GameObject)Instantiate(GlobalPrefabs.ITEMPF[7],Vector3.zero,Quaternion.identity);
			new_crate.GetComponent<CRATE>().CRATE_name = link3_options + "'s Crate";

			new_crate.GetComponent<CRATE>().CRATE_faction = GlobalVars.PLAYER_factions[int.Parse(link2_options)].FACTIONname;
			string[] spawn_location = link1_options.Split('#');
			new_crate.transform.position = new Vector3(float.Parse(spawn_location[0]),float.Parse(spawn_location[1]),float.Parse(spawn_location[2]));
			new_crate.GetComponent<CRATE>().CRATE_inventory.Clear();
			string[] crate_items = link1_message.Split(',');
			for(int ii=0;ii<crate_items.Length;ii++){
				string[] item_qty = crate_items[ii].Split('#');
				int item_id = int.Parse(item_qty[0]);
					new_crate.GetComponent<CRATE>().CRATE_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata,int.Parse(item_qty[1]),0,""));
			}

			if(GlobalVars.PLAYER_tactical_overlay == true){	
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
			}
		}

		// Builds a resource node from the raw database record of the item in field 5, split on
		// semicolons. Column 9 selects the prefab in ITEM_resources, and the other fixed columns
		// fill the node's properties. Field 7 sets both the starting and the maximum value, so the
		// node spawns full.
		if(command == "SPAWN_RESOURCE"){
			int item_id = int.Parse(link1_message);
			string[] item_parts = GlobalDatabase.DBITEMS[item_id].DBrawdata.Split(';');
			int rgo_id = int.Parse(item_parts[9]);
			string[] spawn_location = link1_options.Split('#');
			GameObject resource = (GameObject)Instantiate(GlobalPrefabs.ITEM_resources[rgo_id],new Vector3(float.Parse(spawn_location[0]),float.Parse(spawn_location[1]),float.Parse(spawn_location[2])),Quaternion.identity);
			resource.GetComponent<RESOURCE>().RESOURCE_max_value = float.Parse(link2_options);
			resource.GetComponent<RESOURCE>().RESOURCE_value = float.Parse(link2_options);
			resource.GetComponent<RESOURCE>().RESOURCE_id = int.Parse(item_parts[1]);
			resource.GetComponent<RESOURCE>().RESOURCE_name = item_parts[2];
			resource.GetComponent<RESOURCE>().RESOURCE_icon = item_parts[6];
			resource.GetComponent<RESOURCE>().RESOURCE_type = item_parts[11];
			resource.GetComponent<RESOURCE>().RESOURCE_class = item_parts[3];
			resource.GetComponent<RESOURCE>().RESOURCE_subclass = item_parts[20];
			resource.GetComponent<RESOURCE>().RESOURCE_level = int.Parse(item_parts[10]);
			resource.GetComponent<RESOURCE>().RESOURCE_base_harvestability = float.Parse(item_parts[15]);
			resource.GetComponent<RESOURCE>().RESOURCE_can_grow = bool.Parse(item_parts[16]);
			resource.GetComponent<RESOURCE>().RESOURCE_grow_rate = float.Parse(item_parts[17]);
			resource.GetComponent<RESOURCE>().RESOURCE_grow_value = float.Parse(item_parts[18]);
			resource.GetComponent<RESOURCE>().RESOURCE_items = item_parts[19];

			if(GlobalVars.PLAYER_tactical_overlay == true){	
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
			}
		}


		// Stores a key record joined as field 5;field 6;field 7.
		if(command == "WARP_KEY")
		{
			GlobalVars.PLAYER_keys.Add(new PLAYER_KEY(link1_message + ";" + link1_options + ";" + link2_options));
		}
		// Loads the sector named in field 5, then places the player's ship at "x#y#z" from field 6
		// once loadMap has returned.
		if(command == "WARP_TO_SECTOR")
		{
			GameObject.Find("MAIN_generator").GetComponent<MAIN_generator>().loadMap(link1_message, 0);
			
			string[] warp_vector = link1_options.Split('#');
			GlobalGUIVars.SHIP_gameobject.transform.position = new Vector3( (float.Parse(warp_vector[0])),  (float.Parse(warp_vector[1])),  (float.Parse(warp_vector[2])));
		}
		if(command == "WARP_TO_POS")
		{
			string[] warp_vector = link1_options.Split('#');
			GlobalGUIVars.SHIP_gameobject.transform.position = new Vector3( (float.Parse(warp_vector[0])),  (float.Parse(warp_vector[1])),  (float.Parse(warp_vector[2])));
		}
		// Leaves a structure first when the structure panel is open, then docks inside the station
		// named in field 5.
		if(command == "DOCK_AT_STATION")
		{
			if(GameObject.Find("panel_STRUCTURE")){
				MAIN_vars.GO.GetComponent<MAIN_vars>().undockFromStructure();
			}
			MAIN_vars.GO.GetComponent<MAIN_vars>().dockInsideStation(link1_message);
		}
		// Clears the ship's target before undocking from the structure.
		if(command == "UNDOCK_STRUCTURE")
		{
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = null;
			MAIN_vars.GO.GetComponent<MAIN_vars>().undockFromStructure();
		}

		// Field 6 is the option link, field 7 an "x#y" offset from the screen centre, field 8 a
		// "w#h" size and field 9 the image file. Y is flipped so that a positive offset moves the
		// image down. For example, on a 1920x1080 screen an offset of 100#50 places it at (1060,
		// 490).
		if(command == "UI_SHOWIMAGE")
		{

			string[] link1_options_split = link1_options.Split('>');

			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_message = link1_message;		
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_text = link1_options_split[2];
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_id = int.Parse(link1_options_split[1]);
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_opt_1_filename = link1_options_split[0];
			string[] xy_pos = link2_options.Split('#');
			string[] wh_size = link3_options.Split('#');

			UI_IMAGE.gameObject.SetActive(true);
			UI_IMAGE.texture = loadIcon(link4_options);
			// Screen.width / 2 is integer division, so an odd width such as 1921 gives a centre of
			// 960.
			float cx = Screen.width/2;
			float cy = Screen.height/2;
			UI_IMAGE.transform.position = new Vector2(cx + float.Parse(xy_pos[0]),Screen.height - (cy + float.Parse(xy_pos[1])));
			UI_IMAGE.GetComponent<RectTransform>().sizeDelta = new Vector2(float.Parse(wh_size[0]),float.Parse(wh_size[1]));
		}	
		if(command == "UI_HIDEIMAGE")
		{
			UI_IMAGE.gameObject.SetActive(false);
		}

		// Sets the dialog panel's anchored position absolutely from "x#y" in field 5. HIDE, by
		// contrast, moves box_main_rect relatively.
		if(command == "UI_MOVEBOX")
		{
			string[] xy_pos = link1_message.Split('#');
			PANEL_dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(float.Parse(xy_pos[0]),float.Parse(xy_pos[1]));
		}

		// Opens or closes the GUI panel named in field 5 according to field 6. Each toggle runs
		// only when the current state differs, so OPEN on an already open panel does nothing.
		if(command == "UI_TOGGLE_PANEL")
		{
			if(link1_message == "NAV" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_navigation_state == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleNAVIGATIONpanel();
			}else if(link1_message == "NAV" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_navigation_state == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleNAVIGATIONpanel();
			}
			if(link1_message == "CARGO" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo_state == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleCARGOpanel();
			}else if(link1_message == "CARGO" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo_state == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleCARGOpanel();
			}
			if(link1_message == "STATS" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_stats_state == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSTATSpanel("");
			}else if(link1_message == "STATS" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_stats_state == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSTATSpanel("");
			}
			if(link1_message == "MISSION" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().STATSbox_mission.activeSelf == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleMissionTipBox();
			}else if(link1_message == "MISSION" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().STATSbox_mission.activeSelf == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleMissionTipBox();
			}
			if(link1_message == "AUTOPILOT" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_autopilot_state == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleAUTOPILOTpanel();
			}else if(link1_message == "AUTOPILOT" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_autopilot_state == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleAUTOPILOTpanel();
			}
			if(link1_message == "TARGETING" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_target_state == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTARGETINGpanel();
			}else if(link1_message == "TARGETING" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_target_state == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTARGETINGpanel();
			}
			if(link1_message == "FLEET" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_fleet_state == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleFLEETpanel();
			}else if(link1_message == "FLEET" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_fleet_state == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleFLEETpanel();
			}
			if(link1_message == "SHIP" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_details.activeSelf == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSHIPDETAILSpanel();
			}else if(link1_message == "SHIP" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_details.activeSelf == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSHIPDETAILSpanel();
			}
			if(link1_message == "PILOT" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_pilot_state == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().togglePILOTpanel();
			}else if(link1_message == "PILOT" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_pilot_state == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().togglePILOTpanel();
			}
			if(link1_message == "LS" && link1_options == "OPEN" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_lifesupport.activeSelf == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSHIPLIFESUPPORTpanel();
			}else if(link1_message == "LS" && link1_options == "CLOSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_lifesupport.activeSelf == true){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSHIPLIFESUPPORTpanel();
			}
			
			
		}	
		// NPC_name is updated as well as the panel, because doScripting copies NPC_name into the
		// panel at the start of every later line in the conversation.
		if(command == "UI_NAME")
		{
			NPC_name = link1_message;		
			PANEL_dialog.GetComponent<PANEL_dialog>().panel_name.text = link1_message;		
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_name = link1_message;		
		}
		// Faces are stored in the NPC_* fields for the same reason, and refreshFace redraws them
		// right away.
		if(command == "UI_CHANGEIMAGE")
		{
			NPC_pilot_face_1 = link1_message;		
			NPC_pilot_face_2 = link1_options;	
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_pilot_face_1 = link1_message;		
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_pilot_face_2 = link1_options;	
			PANEL_dialog.GetComponent<PANEL_dialog>().refreshFace();
		}	
		// Field 5 is a faction index used for the rating and field 6 the label to show. The label
		// is redrawn as "name / rating" with two decimals, for example "Traders / 0.25".
		if(command == "UI_CHANGEFACTION_ID")
		{
			NPC_faction_id = int.Parse(link1_message);
			NPC_faction = link1_options;
			NPC_faction_rating = GlobalVars.PLAYER_factions[NPC_faction_id].FACTIONscore;
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_faction = NPC_faction;		
			PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_faction_rating = NPC_faction_rating;		
			PANEL_dialog.GetComponent<PANEL_dialog>().panel_faction.text = NPC_faction + " / " + NPC_faction_rating.ToString("F2");
		}	

		// Field 5 is the mission id. A random key in 100000 to 999998 is drawn, since the int
		// maximum is excluded. The semicolon-separated text from generateNewMission is parsed into
		// a PLAYER_MISSION together with fields 6 to 8, and the mission and its objects are set
		// up. Finally the stats panel and the mission box are made visible.
		if(command == "GET_MISSION")
		{
			int mission_id = int.Parse(link1_message);
			// The same mission_key is passed to generateNewMission and setupMission so that both
			// refer to one mission instance.
			int mission_key = UnityEngine.Random.Range(100000,999999);
			string[] mission_parts = MAIN_missions.GetComponent<MAIN_missions>().generateNewMission("random",mission_id,mission_key,-1).Split(';');

			
			PLAYER_MISSION pm = new PLAYER_MISSION(int.Parse(mission_parts[1]),
			                               					float.Parse(mission_parts[2]),
			                               					int.Parse(mission_parts[3]),
			                               					mission_parts[4],
			                               					mission_parts[5],
			                               					int.Parse(link1_options),
			                                				0,
			                               					false,
			                                				float.Parse(mission_parts[8]),
			                               					0.0f,
			                               					mission_parts[7],
			                               					link2_options,
					                               			int.Parse(link3_options));
			GlobalVars.PLAYER_missions.Add(pm);

			MAIN_missions.GetComponent<MAIN_missions>().setupMission(mission_id, GlobalDatabase.DBMISSIONS[mission_id].MISSIONtime, 
			                                                         mission_key, 
			                                                         mission_parts[4],
			                                                         GlobalDatabase.DBMISSIONS[mission_id].MISSIONtitle,
			                                                         int.Parse(link1_options),
			                                                         GlobalDatabase.DBMISSIONS[mission_id].MISSIONcredits);

			MAIN_missions.GetComponent<MAIN_missions>().setupMissionObjects("SINGLE",pm);
			STATS_mission_box.GetComponent<stats_mission_box_script>().scrollMissions(0);
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_1.png","New Mission Acquired.",pm.MISSIONtitle);
			if(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_stats_state == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSTATSpanel("");
			}
			if(MAIN_gui.GO.GetComponent<MAIN_gui>().STATSbox_mission.activeSelf == false){
				MAIN_gui.GO.GetComponent<MAIN_gui>().STATSbox_mission.SetActive(true);
			}
		}

		// Checks objectives against the object stored on the panel. Within this class only
		// openDialogBox assigns it, so a conversation opened through the station or structure
		// entry points may see an earlier object or null.
		if(command == "CHAT_MISSION_COMPLETE"){
			if(PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_target_object != null){
			    MAIN_missions.GetComponent<MAIN_missions>().checkMissionObjectives(PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_target_object);
			}
		}
		
		// Redraws the panel once the command has filled its fields.
		PANEL_dialog.GetComponent<PANEL_dialog>().updateDialogBox();

		int chain_id = no_options;
		
		if(chain_id>0){
			loadScriptingLine(LOADED_scripting_file,chain_id);
		}
	}


	/// <summary>
	/// Redraws the dialog panel without running any script line.
	/// </summary>
	public void delayUpdatedDialog(){
		PANEL_dialog.GetComponent<PANEL_dialog>().updateDialogBox();
	}

	/// <summary>
	/// Loads an image by filename, searching MOD/objects, then the NPC faces folder, then
	/// MOD/structures, and falling back to MOD/objects/blank.png. The 2x2 texture is only a
	/// placeholder, because LoadImage resizes it to the loaded image. Every call allocates a new
	/// texture.
	/// </summary>
	public Texture2D loadIcon(string ui_image){
		Texture2D ui_images = new Texture2D(2, 2, TextureFormat.RGB24, false);
		
		string pa = Application.dataPath  + "/MOD/objects/" + ui_image;
		string pb = Application.dataPath  + "/MOD/scripting/npcs/faces/" + ui_image;
		string pc = Application.dataPath  + "/MOD/structures/" + ui_image;
		if(File.Exists(pa)){
			byte[] imgA = File.ReadAllBytes(pa); 
			ui_images.LoadImage(imgA); 
			return ui_images;
		}
		
		if(File.Exists(pb)){
			byte[] imgB = File.ReadAllBytes(pb); 
			ui_images.LoadImage(imgB); 
			return ui_images;
		}
		
		if(File.Exists(pc)){
			byte[] imgC = File.ReadAllBytes(pc); 
			ui_images.LoadImage(imgC); 
			return ui_images;
		}
		
		// The fallback read has no existence check, so blank.png must be present in MOD/objects.
		byte[] img = File.ReadAllBytes(Application.dataPath  + "/MOD/objects/blank.png"); 
		ui_images.LoadImage(img); 
		return ui_images;
		
	}
}
