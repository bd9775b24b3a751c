/*
 * Loads a saved pilot from a folder under the game's data path into the game's static state. Start
 * publishes this GameObject through the static GO and invokes loadSavedGame a tenth of a second
 * later. loadSavedGame picks the save name from the title object or the test flag. Only when that
 * save folder exists does it run the player, options, galaxy station, galaxy map and
 * specials-pruning steps, then invoke prepLoadMap a second later to reopen panels and load the
 * player's sector map. loadPlayerData empties the global player collections, rebuilds them from
 * semicolon-separated lines in player_data.txt, spawns the player ship and fleet drones, and reads
 * the factions file.
 */
using System;
using System.Threading;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.Video;
using System.IO;
using System.IO.Compression;

public partial class MAIN_generator : MonoBehaviour
{
	
	#region VARIABLES
	
	//AUDIO
	public AudioMixer AUDIO_mixer = null;
	
	//UI
	public GameObject UI_logo = null;
	
	//CANVAS
	public GameObject UI_CANVAS = null;
	public CanvasScaler CANVAS_scaler = null;
	
	//DEBUG
	public GameObject UI_DEBUG = null;
	
	//CAMERAS
	public GameObject MAIN_camera = null;
	
	//VARS
	public GameObject MAIN_vars = null;
	
	//MAP 
	public GameObject MAP_camera;
	public Transform MAP_objects;
	
	//SKYBOX
	public GameObject SKYBOX = null;
	
	//PANELS
	public GameObject PANEL_system = null;
	public GameObject PANEL_pilot = null;
	public GameObject PANEL_map_editor = null;
	public GameObject GALAXY_MAP_prefab = null;
	
	//MISSIONS
	public GameObject MAIN_missions = null;
	
	//GALAXY MAP
	public GameObject galaxy_map_hud_item = null;
	public GameObject GALAXY_UI_map = null;
	
	//DOCKED STATE
	public GameObject docked_at_gameobject = null;
	
	//Counts
	public int RESEOURCE_counter = 0;
	public int NPC_counter = 0;
	public int STATION_counter = 0;
	public int WARPGATE_counter = 0;
	public int CRATE_counter =0;
	
	//SKYBOX
	public Material skybox_material = null;
	public Color skybox_tmpcolor = GlobalVars.float_rgba;
	
	//THIS OBJECT STATIC ACCESS THROUGH OTHER SCRIPTS HERE
	public static GameObject GO;
	
	/// <summary>
	/// Set by loadTestSave, where it makes loadSavedGame use the save name "testpilot" instead of
	/// the title object's name.
	/// </summary>
	public bool is_test_load = false;
	public GameObject MAIN_title = null;
	/// <summary>
	/// Set to true at the start of each loadSavedGame call.
	/// </summary>
	public bool is_LOADSAVE_data = false;
	
	//MAP
	public int MAP_line_count;
	
	
	#endregion VARIABLES
	
	
	
	
	//#########
	//CORE TIME 
	//#########
	
	//INIT
	//----
	void Awake () 
	{
		//DEFAULT FOR FLOAT CONVERSIONS
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
	}
	/// <summary>
	/// loadSavedGame is invoked by its name as a string, so renaming that method would make this
	/// call fail to find it rather than fail to compile.
	/// </summary>
	void Start () 
	{
		// The static is assigned in Start, not Awake, so a script that reads MAIN_generator.GO
		// before this Start has run sees null.
		GO = this.gameObject;
		
		//LOAD THE PILOT THE TITLE NAMED, ONCE THE OTHER OBJECTS HAVE STARTED
		Invoke("loadSavedGame", 0.1f);
	}
	
	
	//LOAD FUNCTIONS
	//--------------
	public void loadTestSave()
	{
		// The flag is not cleared again here, so later loadSavedGame calls on this object also
		// load "testpilot".
		is_test_load = true;
		loadSavedGame();	
		
		
	}
	/// <summary>
	/// Runs the load steps in a fixed order: player data first, so that GlobalVars.PLAYER_sector
	/// and the save folder global are set before the later steps and the delayed map load read
	/// them.
	/// </summary>
	public void loadSavedGame()
	{
		//RESET
		is_LOADSAVE_data = true;
		
		string save_name = "";
		
		//CLEAR VOLUME
		AUDIO_mixer.SetFloat("soundfx_vol", 0f);
		MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_msgbox.SetActive(false);
		//--------
		MAIN_title = (GameObject.Find("MAIN_title"));
		// The title object is looked up by its exact name, so it must be called "MAIN_title" in
		// the scene for its PILOT_LOAD_NAME to be used.
		if(MAIN_title != null){save_name = (MAIN_title.GetComponent<MAIN_title>().PILOT_LOAD_NAME);}
		// Applied after the title lookup, so the test name wins over any name the title object
		// holds.
		if(is_test_load){save_name = "testpilot";}
		
		
		//GET FOLDER
		string STORAGE_PATH = Application.dataPath + "/MOD/saves/";
		
		//UPDATE GLOBAL
		GlobalVars.GAME_savegame_folder = save_name;
		//---	
		if (Directory.Exists(STORAGE_PATH + save_name))
		{

			//HIDE FADER...
			if(MAIN_gui.GO != null){
				// An opaque black fader in "fade_wait" mode covers the screen while the save loads
				// and the map waits for its delayed start.
				MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_wait";
				MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color = new Color(0f, 0f, 0f, 1f);
				}
			
			//LOAD PLAYER DATA
			loadPlayerData(save_name);
			
			//OPTIONS
			loadPlayerOptions();
			
			//GALAXY STATIONS CORE DATABASE...
			loadGalaxyStations();

			//LOAD IN GALAXY MAP
			loadGalaxyMap();

			//WIPE THE DATABASE OF ANY SPECIAL ITEMS THAT ARENT IN PLAYER INVENTORY, OTHERWISE DELETE IT
			pruneSpecialsDatabase();
			
			//PAUSE AND THEN INITIALIZE MAP
			Invoke("prepLoadMap",1.0f);


			//LOAD RESIZES FOR PANELS
			GameObject panel_targeting = GameObject.Find ("panel_SHIP_TARGETS");
			// The targeting panel is found by object name; if no object has that name, its saved
			// resize settings are not loaded.
			if (panel_targeting != null) { panel_targeting.GetComponent<PANEL_targeting>().loadResizeSettings(); }
			
			

		}
		
		//DEFAULT
		MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode = "";
	}

	/// <summary>
	/// Invoked one second after loadSavedGame; it reopens the saved panels and then loads the map
	/// for the sector that loadPlayerData read into GlobalVars.PLAYER_sector.
	/// </summary>
	public void prepLoadMap()
	{
		//LOAD PANEL STATES
		togglePanelStates();
		
		//CENTER SECTOR MAP ON PLAYER
		loadMap(GlobalVars.PLAYER_sector, 0);

	}

	/// <summary>
	/// GAME_OPTIONS_open_panels_state must hold at least seven comma-separated "True"/"False"
	/// values in the order navigation, cargo, mission tip box, stats, autopilot, targeting, fleet.
	/// Each true value calls that panel's toggle rather than setting a state. For example,
	/// "True,False,False,False,False,False,True" toggles only navigation and fleet. Any other text
	/// makes bool.Parse throw.
	/// </summary>
	public void togglePanelStates()
	{
		//LOAD PANEL STATES
		if (GlobalVars.GAME_OPTIONS_open_panels)
		{
			//PARSE VISIBIBLE STATES
			string[] panelstates = GlobalVars.GAME_OPTIONS_open_panels_state.Split(',');
			
			//UPDATE UI 
			if ( bool.Parse(panelstates[0]) ) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleNAVIGATIONpanel(); }
			if ( bool.Parse(panelstates[1]) ) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleCARGOpanel(); }
			if ( bool.Parse(panelstates[2]) ) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleMissionTipBox(); }
			if ( bool.Parse(panelstates[3]) ) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSTATSpanel(""); }
			if ( bool.Parse(panelstates[4]) ) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleAUTOPILOTpanel();  }
			if ( bool.Parse(panelstates[5]) ) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTARGETINGpanel();  }
			if ( bool.Parse(panelstates[6]) ) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleFLEETpanel();  }
			
		}
				
	}
	
	/// <summary>
	/// Prepares the default files in the save folder, merges the save's item database, empties all
	/// player state, parses player_data.txt, spawns the ship and reads factions. The folder must
	/// already exist, which loadSavedGame checks before calling this.
	/// </summary>
	public void loadPlayerData(string save_name)
	{

		//SET UP DEFAULT FILES INCASE MISSING BEFORE PARSING... CREATE THEM IF MISSING....
		if (!File.Exists (Application.dataPath + "/MOD/saves/" + save_name + "/log_notifications.txt")) {
			// Creates the notification log with a header line if it is absent. File.WriteAllText
			// does not create folders, so this depends on the save folder existing.
			File.WriteAllText(Application.dataPath + "/MOD/saves/" + save_name + "/log_notifications.txt", "//; LOG DATA (Astrox Imperium) ");
		}
		
		//DEFAULT PLAYER JOURNAL FOLDER
		if (!Directory.Exists(Application.dataPath + "/MOD/saves/" + save_name + "/journal"))
		{Directory.CreateDirectory(Application.dataPath + "/MOD/saves/" + save_name + "/journal");}
		
		//CREATE DEFAULT PLAYER DATABASE...
		if (!File.Exists (Application.dataPath + "/MOD/saves/" + save_name + "/player_database.txt")) {
			// A new player database holds only a comment line, so the merge loop below changes
			// nothing for it.
			File.WriteAllText(Application.dataPath + "/MOD/saves/" + save_name + "/player_database.txt", "// SPECIAL ITEMS DATABASE \r\n");
		}


		//WIPE ERROR LOG ON LOAD
		File.WriteAllText(Application.dataPath + "/MOD/saves/" + save_name + "/error_log.txt", "");

		//PARSE OVER ALL ADDED ITEMS, MERGING THEM WITH THE MAIN ITEMS DATABASE...
		string[] lines0 = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + save_name + "/player_database.txt");
		// Each line has its tabs removed and is split on ';'. Lines whose first field is ITEM,
		// MODULE or PMODULE replace the global item entry at the integer id in field 1. For
		// example, "ITEM;42;..." rebuilds DBITEMS[42] from the whole cleaned line. All other
		// lines, such as the header comment, are ignored.
		foreach(string line in lines0)
		{
			//FILTER OUT ANY BAD TABS
			string clean_line = line.Replace("\t", ""); 
			string[] db_split = clean_line.Split(';');

			
			//UPDATE DEFAULT DATABASE AS THEY CAN UPDATE...
			if (db_split[0] == "ITEM" || db_split[0] == "MODULE" || db_split[0] == "PMODULE")
			{
				//id
				int db_id = int.Parse(db_split[1]);
				GlobalDatabase.DBITEMS[db_id] = new DATABASE_ITEM (clean_line, 0, 0, "");
			}
		}
		
		//TURN OFF SENSORS BLUE SO THE BACKDROP DOESNT SHOW WITHOUT A SHIP DOCKED SETTING IT
		MAIN_camera.GetComponent<MAIN_camera> ().toggleSensorsBlue(0);

		//DEFAULT
		string PlayerDataFile = Application.dataPath + "/MOD/saves/" + save_name + "/player_data.txt";
		
		//DESTROY old PLAYER
		GameObject old_player = GameObject.FindGameObjectWithTag("SHIP");
		// Destroy takes effect at the end of the frame, so the old ship tagged "SHIP" still exists
		// while the rest of this method runs.
		if (old_player != null) { Destroy(old_player); }
		
		//RESET SKILLS...
		GlobalVars.PLAYER_skills.Clear();
		// Every player collection is emptied before parsing because the parse below only appends;
		// without this, a second load would duplicate skills, missions, fleet entries and the
		// rest.
		PANEL_pilot.GetComponent<PANEL_pilot> ().wipeSkillsBox (); //WIPE PILOT PANEL
		GlobalVars.PLAYER_medals.Clear();
		GlobalVars.PLAYER_missions.Clear();
		GlobalVars.PLAYER_factions.Clear();
		GlobalVars.PLAYER_news.Clear();
		GlobalVars.PLAYER_stats.Clear();
		GlobalVars.PLAYER_fleet.Clear();
		GlobalVars.PLAYER_plot.Clear();
		GlobalVars.PLAYER_keys.Clear();
		GlobalVars.PLAYER_bookmarks.Clear();

		//RESET SKILL POINT ACCRUAL
		MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().resetSkillpointTimer();

		//RESET DOCKED STATE OF SHIP
		docked_at_gameobject = null;
		
		//DESTROY ANY NPC SHIPS / DRONES ON SCREEN...
		foreach (GameObject npc_ship in GameObject.FindGameObjectsWithTag("NPC_SHIP"))
		{Destroy(npc_ship);}
		// Drones are destroyed here and the saved fleet drones are recreated from MERC lines
		// during the parse.
		foreach (GameObject drone in GameObject.FindGameObjectsWithTag("DRONE"))
		{Destroy(drone);}

		//DEFAULT
		GlobalVars.GAME_loading_log = "LOADING SAVE: (" + PlayerDataFile + ") \n";
		// Gives each MERC drone a formation id in file order: the first MERC line gets 0, the next
		// 1, and so on.
		int ship_fletter_counter = 0;
		// Five "False" values stay in place unless the file has a PLAYER autopilot_settings line.
		GlobalVars.PLAYER_autopilot_settings = "False,False,False,False,False";

		//PARSE OVER DATA FILE READING USING THE API DOC LAYOUT... ***UPDATE FI NEW DATA ADDED!
		if (File.Exists(PlayerDataFile))
		{
			
			//GO THROUGH EACH LINE....
			string[] lines = File.ReadAllLines(PlayerDataFile);
			// Every line is tested against every record type in turn, with no else between them.
			// Field 0 names the type, and each branch expects its own field count.
			foreach(string line in lines)
			{

				//SPLIT EACH LINE INTO PARTICLES USING ; AS A MARK
				string[] line_split = line.Split(';');
				
				//PLAYER OWNER
				if ( line_split[0] == "PLAYER" && line_split[1] == "name" ) { GlobalVars.PLAYER_name = line_split[2]; }
				// PLAYER lines are "PLAYER;key;value". For example, "PLAYER;credits;1500.5" sets
				// PLAYER_credits to 1500.5. Number parsing relies on the en-US culture set in
				// Awake, so '.' is read as the decimal mark.
				if ( line_split[0] == "PLAYER" && line_split[1] == "level" ) { GlobalVars.PLAYER_level = int.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "xp" ) { GlobalVars.PLAYER_xp = float.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "next_level_xp" ) { GlobalVars.PLAYER_next_level_xp = float.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "last_level_xp" ) { GlobalVars.PLAYER_last_level_xp = float.Parse(line_split[2]); }

				if ( line_split[0] == "PLAYER" && line_split[1] == "avatar" ) { GlobalVars.PLAYER_avatar = line_split[2]; }
				if ( line_split[0] == "PLAYER" && line_split[1] == "credits" ) { GlobalVars.PLAYER_credits = float.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "residual_credits" ) { GlobalVars.PLAYER_residual_credits = float.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "skill_points" ) { GlobalVars.PLAYER_skill_points = int.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "sector" ) { GlobalVars.PLAYER_sector = line_split[2]; }
				if ( line_split[0] == "PLAYER" && line_split[1] == "sector_id" ) { GlobalVars.PLAYER_sector_id = int.Parse(line_split[2]); }
				// The one value fills both the station filename and the station name; the filename
				// is later joined into the full station path.
				if ( line_split[0] == "PLAYER" && line_split[1] == "station" ) { GlobalVars.PLAYER_STATION_filename = line_split[2]; GlobalVars.PLAYER_station = line_split[2]; }
				if ( line_split[0] == "PLAYER" && line_split[1] == "isdocked" ) { GlobalVars.PLAYER_isdocked = bool.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "playtime" ) { GlobalVars.PLAYER_playtime = float.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "fleet_formation" ) { GlobalVars.PLAYER_FLEET_formation = line_split[2]; }
				if ( line_split[0] == "PLAYER" && line_split[1] == "fleet_formation_distance" ) { GlobalVars.PLAYER_FLEET_formation_distance = float.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "max_missions" ) { GlobalVars.PLAYER_max_missions = int.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "face_1" ) { GlobalVars.PLAYER_face_1 = line_split[2]; }
				if ( line_split[0] == "PLAYER" && line_split[1] == "face_2" ) { GlobalVars.PLAYER_face_2 = line_split[2]; }
				if ( line_split[0] == "PLAYER" && line_split[1] == "profession_id" ) { GlobalVars.PLAYER_profession_id = int.Parse(line_split[2]); }
				if ( line_split[0] == "PLAYER" && line_split[1] == "autopilot_settings" ) { GlobalVars.PLAYER_autopilot_settings = line_split[2]; }

				
				//SCANNER SETTINGS
				if ( line_split[0] == "PLAYER" && line_split[1] == "passive_scanner_settings" ) { 

					// Expects nine comma-separated booleans in the order npc, raider, law,
					// station, warpgate, structure, asteroid, junk, crate.
					string[] p_scan = line_split[2].Split(new char[]{','});
					GlobalVars.SETTING_pscan_npc = bool.Parse(p_scan[0]);
					GlobalVars.SETTING_pscan_raider = bool.Parse(p_scan[1]);
					GlobalVars.SETTING_pscan_law = bool.Parse(p_scan[2]);
					GlobalVars.SETTING_pscan_station = bool.Parse(p_scan[3]);
					GlobalVars.SETTING_pscan_warpgate = bool.Parse(p_scan[4]);
					GlobalVars.SETTING_pscan_structure = bool.Parse(p_scan[5]);
					GlobalVars.SETTING_pscan_asteroid = bool.Parse(p_scan[6]);
					GlobalVars.SETTING_pscan_junk = bool.Parse(p_scan[7]);
					GlobalVars.SETTING_pscan_crate = bool.Parse(p_scan[8]);

				}
				
				
				//GET PLAYERS ACTIVE SHIP FILENAME
				if ( line_split[0] == "SHIP" && bool.Parse(line_split[2]) )
				{GlobalVars.PLAYER_SHIP_fullpath_filename = line_split[1];
					// A SHIP line counts only when field 2 parses as true. Field 1 is the ship
					// file path and fields 6 to 8 its x, y, z position. If several lines are true,
					// the last one wins.
					GlobalVars.PLAYER_active_ship_position = new Vector3(float.Parse(line_split[6]), float.Parse(line_split[7]), float.Parse(line_split[8]));}
				//------------																						
				
				//FLEET DRONES
				if ( line_split[0] == "MERC" ) {
					
					//DRONE NPC
					GameObject new_drone = Instantiate(GlobalPrefabs.ITEMPF[6], new Vector3(0f,0f,0f), Quaternion.identity);
					// MERC lines give the ship file in field 1, merc status in field 2, location
					// in field 3 and start position in fields 5 to 7. The drone is spawned from
					// prefab slot 6 at the origin and then given these values.
					new_drone.GetComponent<NPC_SHIP> ().SHIP_filename = line_split[1];
					new_drone.GetComponent<NPC_SHIP>().SHIP_start_position = new Vector3(float.Parse(line_split[5]), float.Parse(line_split[6]), float.Parse(line_split[7]));
					new_drone.GetComponent<NPC_SHIP> ().SHIP_is_merc = true;
					new_drone.GetComponent<NPC_SHIP> ().SHIP_formation_id = ship_fletter_counter;
					new_drone.GetComponent<NPC_SHIP> ().SHIP_merc_status = line_split[2];


					new_drone.GetComponent<NPC_SHIP> ().SHIP_merc_location = line_split[3];


					//MISSION STAFF ESCORT
					if (line_split.Length > 8) {
						if (line_split [8] != "") {
							// The optional field 8 holds '#'-separated mission data. For example,
							// "12#a#b" sets mission key 12, mode "a" and owner "b". An empty field
							// leaves the drone as an ordinary merc.
							string[] mission_info  =line_split [8].Split('#');

							new_drone.GetComponent<NPC_SHIP> ().MISSION_npc = true;
							new_drone.GetComponent<NPC_SHIP> ().MISSION_key = int.Parse(mission_info[0]);
							new_drone.GetComponent<NPC_SHIP> ().MISSION_mode = mission_info[1];
							new_drone.GetComponent<NPC_SHIP> ().MISSION_ship_owner = mission_info[2];


						}
					}



					//ADD DRONE TO ROSTER ON LOAD
					GlobalVars.PLAYER_fleet.Add (new PLAYER_FLEET(new_drone, line)); 
					
					// Only MERC lines advance the formation counter, so ids stay contiguous
					// however the other records are interleaved.
					ship_fletter_counter = ship_fletter_counter+1;
				}
				
				//PILOT SKILLS
				if (line_split[0] == "SKILL")
				{
					//ID
					int skill_id = int.Parse(line_split[1]);
					//LEVEL
					int skill_level = int.Parse(line_split[2]);
					//XP
					float skill_xp = float.Parse(line_split[3]);
					// The fifth field is optional; a skill line with only four fields gets a time
					// of 0.
					float skill_time = 0.0f;
					if(line_split.Length > 4) { skill_time = float.Parse(line_split[4]); }
					//CREATE ONE
					GlobalVars.PLAYER_skills.Add( new PLAYER_SKILL (skill_id, skill_level, skill_xp, skill_time ) );
					
				}

				//MEDALS
				if (line_split[0] == "MEDAL")
				{
					
					int medal_id = int.Parse(line_split[1]);
					// Field 2 of a MEDAL line is not read; every loaded medal is created with this
					// flag on.
					bool medal_on = true;
					string medal_received = line_split[3];
					string medal_readMessage = line_split[4];
					string medal_npc = line_split[5];
					
					GlobalVars.PLAYER_medals.Add( new PLAYER_MEDAL (medal_id, medal_on, medal_received, medal_readMessage, medal_npc ) );
				}
				
				//MISSIONS
				if (line_split[0] == "MISSION")
				{
					// MISSION lines need at least twelve fields, from id in field 1 through the
					// correlation ids in field 11.
					int mission_id = int.Parse(line_split[1]);
					float mission_time = float.Parse(line_split[2]); //TIME
					int mission_stage = int.Parse(line_split[3]);
					string mission_msg1 = line_split[4];
					string mission_msg2 = line_split[5];
					int mission_value = int.Parse(line_split[6]);
					int mission_exp = int.Parse(line_split[7]);
					
					//VARIANT MISSION VARS...
					bool mission_read = bool.Parse(line_split[8]);
					float mission_time_left = float.Parse(line_split[9]);
					float mission_distance_left = float.Parse(line_split[10]);
					string mission_correlation_ids = line_split[11];
					
					GlobalVars.PLAYER_missions.Add( new PLAYER_MISSION (mission_id, mission_time, mission_stage, mission_msg1, mission_msg2, mission_value, mission_exp, mission_read, mission_time_left, mission_distance_left, mission_correlation_ids  ) );
				}
				
				//STATS
				if (line_split[0] == "STAT")
				{
					// STAT lines carry id, name, points and description in fields 1 to 4.
					int stat_id = int.Parse(line_split[1]);
					string stat_name = line_split[2];
					float stat_points = float.Parse(line_split[3]);
					string stat_desc = line_split[4];
					
					GlobalVars.PLAYER_stats.Add( new PLAYER_STAT (stat_id, stat_name, stat_points, stat_desc  ) );
				}
				
				//PLOT
				if (line_split[0] == "PLOT")
				{
					
					string stat_plot = line_split[1];
					string stat_plot_status = line_split[2];

					// Only fields 1 and 2 are kept, joined again with ';' into the string the PLOT
					// entry is built from.
					GlobalVars.PLAYER_plot.Add( new PLAYER_PLOT (stat_plot+";"+stat_plot_status  ) );
				}

				//KEYS
				if (line_split[0] == "KEY"){
					
					string key1 = line_split[1];
					string key2 = line_split[2];
					string key3 = line_split[3];

					// The three KEY fields are joined again with ';', and any fields after them
					// are dropped.
					GlobalVars.PLAYER_keys.Add( new PLAYER_KEY (key1+";"+key2+";"+key3 ) );
				}

				//BOOKMARKS
				if (line_split[0] == "BOOKMARK"){
					// Bookmark lines with fewer than seven fields are skipped; fields 1 to 6 are
					// rejoined and any later fields are dropped.
					if(line_split.Length >= 7){
					GlobalVars.PLAYER_bookmarks.Add( new PLAYER_BOOKMARK (line_split[1]+";"+line_split[2]+";"+line_split[3]+";"+line_split[4]+";"+line_split[5]+";"+line_split[6]));
					}

				}


				//STATION
				GlobalVars.PLAYER_STATION_fullpath_filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" +  GlobalVars.PLAYER_STATION_filename;

			}
			//################
			GlobalVars.GAME_loading_log = GlobalVars.GAME_loading_log + "SAVE GAME: (" + GlobalVars.PLAYER_name + ") has been loaded. \n";
			//################
			//GET ACTIVE PROFESSION INFO
			foreach (DATABASE_PROFESSION dbp in GlobalDatabase.DBPROFESSIONS)
			{if ((dbp != null) && (dbp.PROFESSIONid == GlobalVars.PLAYER_profession_id)) { GlobalVars.PLAYER_profession = dbp.PROFESSIONname; GlobalVars.PLAYER_profession_bonus = dbp.PROFESSIONbuffs; break; } }
			//FORMAT PROFESSION BUFFS
			string new_bonus_formatted = "";
			// Buffs look like "name-0.1,other-0.05": "name-0.1" becomes "NAME +10%". A profession
			// with no buffs, or no matching profession id, leaves an entry without '-', which
			// is skipped.
			string[] pbonus_split = GlobalVars.PLAYER_profession_bonus.Split(new char[]{','});
			foreach(string pbonus in pbonus_split)
			{
				string[] pbonus0 = pbonus.Split('-');
				if (pbonus0.Length < 2) { continue; }
				new_bonus_formatted = new_bonus_formatted + (pbonus0[0].ToUpper() + " +" + ((float.Parse(pbonus0[1])) * 100f).ToString() + "%" + " \n");
			}
			// From here on PLAYER_profession_bonus holds the formatted display text, not the raw
			// buff list.
			GlobalVars.PLAYER_profession_bonus = new_bonus_formatted;
			//UPDATE SKILLS / PROFESSIONS ON PILOT PANEL
			PANEL_pilot.GetComponent<PANEL_pilot>().updateSkillBuffs();
			
			//CLEAR OUT SHIP BEFORE LOAD CAUSE ITS NOT BEING DESTROYED IN THE EDITOR
			if (GlobalGUIVars.SHIP_gameobject != null) { Destroy(GlobalGUIVars.SHIP_gameobject); }
			
			
			//LOAD SHIP
			GameObject ship_load = Instantiate(GlobalPrefabs.ITEMPF[0], new Vector3(0f,0f,0f), Quaternion.identity);
			// The ship is spawned from prefab slot 0 at the origin and told its file and start
			// position. If no SHIP line was marked active, these globals keep whatever values they
			// already held.
			ship_load.GetComponent<SHIP> ().SHIP_fullpath_filename = GlobalVars.PLAYER_SHIP_fullpath_filename;
			ship_load.GetComponent<SHIP> ().SHIP_start_pos = GlobalVars.PLAYER_active_ship_position;
			ship_load.GetComponent<SHIP> ().initialize_first_load = "";
		
			//UPDATE MAP SECTOR
			GlobalVars.GAME_selected_map_sector = GlobalVars.PLAYER_sector_id;

			//CHECK IF VALID LOAD NEW FLEET FORMATION...
			if (GlobalVars.PLAYER_FLEET_formation == "") {
				// An empty formation name falls back to "Broad".
				GlobalVars.PLAYER_FLEET_formation = "Broad";
			}

			//LOAD PLAYER FACTIONS
			string FactionDataFile = Application.dataPath + "/MOD/saves/" + save_name + "/factions/factions_database.txt";
			// The factions file is optional; if it is missing, PLAYER_factions stays empty after
			// the clear above.
			if (File.Exists(FactionDataFile))
			{
				string[] faction_lines = File.ReadAllLines(FactionDataFile);
				foreach(string faction_line in faction_lines)
				{
					string[] faction_split = faction_line.Split(';');

					if (faction_split[0] == "FACTION")
					{
						int faction_id = int.Parse(faction_split[1]);
						int faction_group = int.Parse(faction_split[2]);
						string faction_name = faction_split[3];
						float faction_standing = float.Parse(faction_split[4]);
						string faction_data1 = faction_split[5];
						string faction_data2 = faction_split[6];
						string faction_data3 = faction_split[7];

						//DEFAULT COLOR
						Color faction_color = new Color(1f, 1f, 1f, 1f);
						// FACTION lines need at least eight fields. An optional ninth field gives
						// an "r,g,b,a" color, such as "1,0.5,0,1"; without it the faction is
						// white.
						if (faction_split.Length > 8)
						{
							string[] color_split = faction_split[8].Split(',');
							faction_color = new Color(float.Parse(color_split[0]), float.Parse(color_split[1]), float.Parse(color_split[2]), float.Parse(color_split[3]));
						}

						GlobalVars.PLAYER_factions.Add( new PLAYER_FACTION (faction_id, faction_group, faction_name, faction_standing, faction_data1, faction_data2, faction_data3, faction_color ) );
					}
				}
			}

		}
		else { GlobalVars.GAME_loading_log = GlobalVars.GAME_loading_log + "SAVE GAME ERROR: (" + PlayerDataFile + ") does not exist. \n"; }
		
		
	}
	
	//END LOAD FUNCS
	
	


} //END MAIN GENERATOR CLASS
