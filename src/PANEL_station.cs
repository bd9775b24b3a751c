/*
 * Runs the docked-station screen. Every open* method first calls closeAllStationPanels, then sets
 * the dock camera height and the ship's station spot, and finally shows one service panel and
 * raises it above its siblings. updateStationPanelData reads the player's station file, turns
 * service buttons and interior structures on or off, and builds the details text. LateUpdate
 * mirrors the player's credits and theme colours every frame. Undocking goes from undockBtn to the
 * undockingSequence coroutine, which first calls stationSave to rewrite the station file (merging
 * storage, refinery and fabricator inventories in at the <STORAGE> marker) and only then clears
 * those inventories. Shared state lives mostly in static GlobalVars fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Security.Cryptography;
using Random=UnityEngine.Random;
using System.IO.Compression;

/// <summary>
/// Station hub component that sits on the station panel object, which is deactivated at the end of
/// undocking.
/// </summary>
public class PANEL_station : MonoBehaviour
{
	public string STATION_fullpath_filename;
	public GameObject STATION_interior;
	public GameObject MAIN_camera;
	public GameObject panel_lounge;
	public GameObject panel_refinery;
	public GameObject panel_market;
	public GameObject panel_garage;
	public GameObject panel_hangar;
	public GameObject panel_storage;
	public GameObject panel_university;
	public GameObject panel_fabricator;
	public GameObject panel_missions;
	public GameObject panel_offices;
	/// <summary>
	/// These two references are reassigned by name lookup in closeAllStationPanels, so values set
	/// in the Inspector are replaced on the first close.
	/// </summary>
	public GameObject panel_ship_details;
	public GameObject panel_ship_lifesupport;
	public GameObject panel_mercs;
	public GameObject list_merc_ship;
	public GameObject panel_station_services;
	public GameObject btn_lounge;
	public GameObject btn_market;
	public GameObject btn_refinery;
	public GameObject btn_garage;
	public GameObject btn_hangar;
	public GameObject btn_university;
	public GameObject btn_storage;
	public GameObject btn_fabricator;
	public GameObject btn_contracts;
	public GameObject btn_admin;
	public GameObject btn_undock;
	
	/// <summary>
	/// Copy of GlobalVars.PLAYER_credits, refreshed each frame in LateUpdate before formatting.
	/// </summary>
	public double show_credits;
	public Text var_credits;
	public Text txt_station_name;
	public Text txt_station_sector;
	public Text txt_station_details;
	public RawImage station_icon;

	public GameObject DOCKING_box;
	public GameObject SHIPYARD_carousel;
	public GameObject REFINERY_carousel;
	public GameObject FACBRICATOR_carousel;

	/// <summary>
	/// Passed to PANEL_refinery.preProcessRefinery each time the refinery is opened; it is not
	/// written anywhere in this class.
	/// </summary>
	public float refinery_dock_time_elapsed;
	public float fabricator_dock_time_elapsed;
	/// <summary>
	/// Set by undockBtn and cleared near the end of undockingSequence, so repeated clicks during
	/// the roughly 1.15 s sequence start no second coroutine.
	/// </summary>
	public bool is_undocking;

	public Image MAIN_image_header;
	public Image MAIN_image_titlebar;
	public Image MAIN_image_background;

	/// <summary>
	/// Together with the panels' own active flags, these decide whether stationSave records the
	/// current playtime or 0 as the active time.
	/// </summary>
	public bool refinery_has_been_opened;
	public bool fabricator_has_been_opened;

	// Start is called before the first frame update
	void Start(){
		// Reset on start so stationSave records an active time only after the service was opened
		// at least once.
		refinery_has_been_opened = false;
		fabricator_has_been_opened = false;
	}

	// Update is called once per frame
	void LateUpdate(){
		// Runs in LateUpdate so the label shows the credits after any changes made during this
		// frame's Update calls.
		show_credits = GlobalVars.PLAYER_credits;
		var_credits.text = show_credits.ToString("n0");
		// Colours are compared first so the Image is only reassigned when the option actually
		// changed.
		if(MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1){MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;}
		if(MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2){MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;}
	}



	/// <summary>
	/// Step order matters: the galaxy view is switched off, every panel is closed, and only then is
	/// this panel activated, filled and faded in.
	/// </summary>
	public void openLounge(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		// Each service uses its own dock height: lounge 200, refinery 1000, market 2000, garage
		// 3000, university 4000, hangar 5000, storage 6000, fabricator 7000, missions 8000,
		// offices 8500.
		GlobalVars.PLAYER_dock_level_pos.y = 200.0f;
		this.panel_lounge.SetActive(true);
		// The panel is activated before its news list is built, so its components are live while
		// they fill.
		this.panel_lounge.GetComponent<PANEL_lounge>().showNewsList();
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Lounge";

		this.panel_lounge.GetComponent<PANEL_lounge>().FadeIn();
		// SetAsLastSibling draws this panel above the other station panels under the same parent.
		this.panel_lounge.transform.SetAsLastSibling();
	}

	public void openRefinery(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 1000;
		this.panel_refinery.SetActive(true);
		// updateRefinery runs before preProcessRefinery, which receives the stored
		// refinery_dock_time_elapsed value.
		this.panel_refinery.GetComponent<PANEL_refinery>().updateRefinery();
		this.panel_refinery.GetComponent<PANEL_refinery>().preProcessRefinery(refinery_dock_time_elapsed);
		// Marks the refinery as opened so stationSave may write the current playtime for it.
		refinery_has_been_opened = true;
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Refinery";

		this.panel_refinery.GetComponent<PANEL_refinery>().FadeIn();
		// The carousel is switched back on here because closeAllStationPanels always turns it off.
		this.REFINERY_carousel.SetActive(true);
		this.panel_refinery.transform.SetAsLastSibling();
	}

	public void openFabricator(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 7000.0f;
		this.panel_fabricator.SetActive(true);
		this.panel_fabricator.GetComponent<PANEL_fabricator>().updateFabricator();
		// Mirrors openRefinery: the fabricator is refreshed, then preprocessed with its stored
		// elapsed time, then flagged as opened.
		this.panel_fabricator.GetComponent<PANEL_fabricator>().preProcessFabricator(fabricator_dock_time_elapsed);
		fabricator_has_been_opened = true;
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Fabricator";

		this.panel_fabricator.GetComponent<PANEL_fabricator>().FadeIn();
		this.FACBRICATOR_carousel.SetActive(true);
		this.panel_fabricator.transform.SetAsLastSibling();
	}

	public void openMarket(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 2000.0f;
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Market";
		// The sort type is reset to "ALL" before openMarket builds the panel. Unlike the lounge,
		// this method never calls SetActive on the panel itself.
		this.panel_market.GetComponent<PANEL_market>().SORT_type = "ALL";

		this.panel_market.GetComponent<PANEL_market>().openMarket();
		this.panel_market.GetComponent<PANEL_market>().FadeIn();
		this.panel_market.transform.SetAsLastSibling();
	}

	public void openGarage(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 3000.0f;
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Garage";
		// The garage panel is not activated here; only openGaragePanel is called before FadeIn.
		this.panel_garage.GetComponent<PANEL_garage>().openGaragePanel();

		this.panel_garage.GetComponent<PANEL_garage>().FadeIn();
		this.panel_garage.transform.SetAsLastSibling();
	}

	public void openUniversity(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 4000.0f;
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Univeristy";
		this.panel_university.GetComponent<PANEL_university>().openUniversity();

		this.panel_university.GetComponent<PANEL_university>().FadeIn();
		this.panel_university.transform.SetAsLastSibling();
	}

	public void openHangar(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 5000.0f;
		// openHanger is called before loadHangarFromStation; the shipyard carousel is re-enabled
		// after the fade starts.
		this.panel_hangar.GetComponent<PANEL_hangar>().openHanger();
		this.panel_hangar.GetComponent<PANEL_hangar>().loadHangarFromStation();
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Hangar";

		this.panel_hangar.GetComponent<PANEL_hangar>().FadeIn();
		this.SHIPYARD_carousel.SetActive(true);
		this.panel_hangar.transform.SetAsLastSibling();
	}

	public void openStorage(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 6000.0f;
		this.panel_storage.SetActive(true);
		// The add/edit locker box is hidden and the locker view is reset to "0" before
		// updateStorage, so the list rebuilds from that default.
		this.panel_storage.GetComponent<PANEL_storage>().box_add_edit_locker.SetActive(false);
		this.panel_storage.GetComponent<PANEL_storage>().show_locker = "0";
		this.panel_storage.GetComponent<PANEL_storage>().updateStorage();
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Storage";

		this.panel_storage.GetComponent<PANEL_storage>().FadeIn();
		this.panel_storage.transform.SetAsLastSibling();
	}

	public void openMissions(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 8000.0f;
		this.panel_missions.SetActive(true);
		// Missions are reloaded from the station on every open, not cached between visits.
		this.panel_missions.GetComponent<PANEL_missions>().loadMissionsFromStation();
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Missions";

		this.panel_missions.GetComponent<PANEL_missions>().FadeIn();
		this.panel_missions.transform.SetAsLastSibling();
	}

	public void openOffices(){
		//toggle off galaxy display
		if(GlobalVars.GAME_galaxy_map_on){MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

		closeAllStationPanels();
		GlobalVars.PLAYER_dock_level_pos.y = 8500.0f;
		this.panel_offices.SetActive(true);
		this.panel_offices.GetComponent<PANEL_offices>().loadOfficesFromStation();
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_station_spot = "Offices";

		this.panel_offices.GetComponent<PANEL_offices>().FadeIn();
		this.panel_offices.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Rebuilds the mercenary list: every existing row is destroyed, then one row is added per
	/// non-null fleet entry. Unity defers Destroy until the end of the frame, so old rows are still
	/// present while the new ones are added.
	/// </summary>
	public void showMercList(){
		foreach(Transform child in panel_mercs.transform){
			GameObject.Destroy(child.gameObject);
		}
		foreach(PLAYER_FLEET fleet in GlobalVars.PLAYER_fleet){
			if(fleet != null){
				GameObject mercship = GameObject.Instantiate(list_merc_ship);
				// Passing false keeps the prefab's local layout values instead of preserving its
				// world position under the new parent.
				mercship.transform.SetParent(panel_mercs.transform, false);
				mercship.GetComponent<list_merc_ship>().merc_ship_gameobject = fleet.FLEETgameobject;
				// Any status other than exactly "Active" shows the inactive overlay on the row.
				if(fleet.FLEETstatus != "Active"){
					mercship.GetComponent<list_merc_ship>().inactive_state.SetActive(true);
				}
			}
		}
	}


	/// <summary>
	/// Hides every station panel and carousel and restores the ship's default look; every open*
	/// method and undockBtn call this first. GameObject.Find only returns active objects, so the
	/// ship panels are caught only while visible, and the null checks cover the case where they are
	/// already hidden.
	/// </summary>
	public void closeAllStationPanels(){
		this.panel_ship_details = GameObject.Find("panel_SHIP_DETAILS");
		this.panel_ship_lifesupport = GameObject.Find("panel_SHIP_SUPPORT");
		if(panel_ship_details != null){panel_ship_details.SetActive(false);}
		if(panel_ship_lifesupport != null){panel_ship_lifesupport.SetActive(false);}

		this.panel_lounge.SetActive(false);
		this.panel_market.SetActive(false);
		this.panel_garage.SetActive(false);
		this.panel_hangar.SetActive(false);
		this.panel_storage.SetActive(false);
		this.panel_university.SetActive(false);
		this.panel_missions.SetActive(false);
		this.panel_offices.SetActive(false);
		// The fabricator is closed through its own method instead of being deactivated directly.
		this.panel_fabricator.GetComponent<PANEL_fabricator>().closeFabricatorPanel();
		this.SHIPYARD_carousel.SetActive(false);
		this.FACBRICATOR_carousel.SetActive(false);
		this.REFINERY_carousel.SetActive(false);
		
		// A running refinery keeps its GameObject active and is only made invisible through
		// CanvasGroup alpha 0; an idle refinery is deactivated.
		if(this.panel_refinery.GetComponent<PANEL_refinery>().REFINERY_is_active){
			this.panel_refinery.GetComponent<PANEL_refinery>().GetComponent<CanvasGroup>().alpha = 0.0f;
		}else{
			this.panel_refinery.SetActive(false);
		}
		
		// Material slot 0 is put back on the ship mesh and on each active module.
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<MeshRenderer>().material = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_materials[0];

		foreach(GameObject mat in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules){
			if(mat != null){
				mat.GetComponent<meshCombineTurrets>().swapMaterial(0);
			}
		}

		// When an NPC HUD exists, the camera's alternate-view override and its target are cleared
		// before the HUD is destroyed.
		GameObject NPC_hud = GameObject.Find("npc_hud");
		if(NPC_hud != null){
			GameObject MC = GameObject.Find("MAIN_camera");
			MC.GetComponent<MAIN_camera>().override_alt_view = false;
			MC.GetComponent<MAIN_camera>().override_alt_view_target = null;
		}

		Destroy(NPC_hud);
		// -1 clears both mission preview endpoints.
		GlobalVars.MISSION_preview_to_id = -1;
		GlobalVars.MISSION_preview_from_id = -1;
		
	}

	public void stationBtnMouseOver(){
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
	}

	public void stationBtnClosePanel(){
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
	}

	public void undockBtn(){
		// Undocking is refused while a sequence is already running or while the hangar is
		// switching ships. The mission preview ids below are still reset in either case.
		if(!is_undocking && !panel_hangar.GetComponent<PANEL_hangar>().is_switching_ships){
			is_undocking = true;
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(24);
			DOCKING_box.SetActive(true);
			closeAllStationPanels();
			// closeAllStationPanels runs before the coroutine, so the refinery and fabricator
			// active flags read by stationSave come from the panels as they stand after closing.
			StartCoroutine(undockingSequence());
		}
		GlobalVars.MISSION_preview_to_id = -1;
		GlobalVars.MISSION_preview_from_id = -1;
	}

	/// <summary>
	/// Step order matters: stationSave runs first because it writes the refinery and fabricator
	/// inventories into the file, and those lists are cleared afterwards. Waits of 0.5 s, 0.4 s and
	/// 0.25 s space out the steps. The object is deactivated last, which also stops this coroutine.
	/// </summary>
	public IEnumerator undockingSequence(){
		stationSave();
		yield return new WaitForSeconds(0.5f);
		// Inventory lists and their UI rows are emptied so the next docking starts without the
		// previous station's refinery and fabricator contents.
		panel_refinery.GetComponent<PANEL_refinery>().REFINERY_inventory.Clear();
		foreach(Transform child in panel_refinery.GetComponent<PANEL_refinery>().list_cargo_content_box.transform){
			GameObject.Destroy(child.gameObject);
		}
		panel_fabricator.GetComponent<PANEL_fabricator>().FABRICATOR_inventory.Clear();
		foreach(Transform child in panel_fabricator.GetComponent<PANEL_fabricator>().list_cargo_content_box.transform){
			GameObject.Destroy(child.gameObject);
		}
		// All objects tagged station_bot are destroyed before the fade starts.
		foreach(GameObject bot in GameObject.FindGameObjectsWithTag("station_bot")){Destroy(bot);}
		// The fader starts fully transparent white and is switched to fade_in mode.
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_in";
		GameObject.Find("STATION_INTERIOR").GetComponent<STATION_INTERIOR>().undock_eject = true;
		yield return new WaitForSeconds(0.4f);
		// Scan data is saved before is_undocking is cleared and undockFromStation runs.
		MAIN_vars.GO.GetComponent<MAIN_vars>().saveStationScanData();
		yield return new WaitForSeconds(0.25f);
		is_undocking = false;
		DOCKING_box.SetActive(false);
		MAIN_vars.GO.GetComponent<MAIN_vars>().undockFromStation();
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Rewrites the player's station file in one pass. Existing STORAGE and LOCKER lines are
	/// dropped, and the active-time, lease and storage lines are regenerated. Current storage,
	/// locker, refinery and fabricator contents are then inserted after the &lt;STORAGE&gt; marker,
	/// and the whole file is overwritten.
	/// </summary>
	public void stationSave(){
		bool check_refinery = false;
		bool check_fabricator = false;
		bool refinery_open = panel_refinery.GetComponent<PANEL_refinery>().REFINERY_is_active;
		bool fabricator_open = panel_fabricator.GetComponent<PANEL_fabricator>().FABRICATOR_is_active;
		float made_refinery_time = 0.0f;
		float made_fabricator_time = 0.0f;

		// The playtime is stored only if the service is active and was opened since Start;
		// otherwise 0 is written. For example, an active refinery opened at playtime 3600 writes
		// refinery_active_time;3600.
		if(refinery_open && refinery_has_been_opened){
			made_refinery_time = GlobalVars.PLAYER_playtime;
		}

		if(fabricator_open && fabricator_has_been_opened){
			made_fabricator_time = GlobalVars.PLAYER_playtime;
		}
		
		string[] lines = System.IO.File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
		string station_info = "";
		for(int i = 0; i < lines.Length; i++){
			string[] spot = lines[i].Split(';');

			// These lines are skipped here because the current inventories are rebuilt and
			// inserted at the <STORAGE> marker below.
			if(spot[0] == "STORAGE" || spot[0] == "LOCKER"){
				//mute because we will add them later
			}else if(spot[0] == "STATION" && spot[1] == "refinery_active_time"){
				station_info += "STATION;refinery_active_time;" + made_refinery_time.ToString() + "\r\n";
				check_refinery = true;
			}else if(spot[0] == "STATION" && spot[1] == "fabricator_active_time"){
				station_info += "STATION;fabricator_active_time;" + made_fabricator_time.ToString() + "\r\n";
				check_fabricator = true;
			}else if(spot[0] == "STATION" && spot[1] == "lease"){
				// The lease value is replaced by storage_level from the storage panel found at
				// UI_PANEL index 13.
				station_info += "STATION;lease;" + MAIN_gui.UI_PANEL[13].GetComponent<PANEL_storage>().storage_level.ToString()+"\r\n";
			}else if(spot[0] == "STATION" && spot[1] == "storage" && spot[2] == "False" && MAIN_gui.UI_PANEL[13].GetComponent<PANEL_storage>().has_storage){
				station_info += "STATION;storage;True\r\n";
			}else if(spot[0] == "// SERVICES"){
				if(!check_refinery){station_info += "STATION;refinery_active_time;" + made_refinery_time.ToString() + "\r\n";}
				if(!check_fabricator){station_info += "STATION;fabricator_active_time;" + made_fabricator_time.ToString() + "\r\n";}
				station_info += "// SERVICES;servicename;bool\r\n";
			}else{
				station_info += lines[i] + "\r\n";
			}
		}

		string storage_items = "";
		foreach(DATABASE_ITEM item in panel_storage.GetComponent<PANEL_storage>().STORAGE_inventory){
			if(item != null){
				// Lines look like STORAGE;id;qty;0 plus an optional locker field. For example,
				// item 12, qty 5, locker "2" gives STORAGE;12;5;0;2. An empty locker or "0" omits
				// the field.
				if(item.DBlocker != "" && item.DBlocker != "0"){
					storage_items += "STORAGE;" + item.DBid.ToString() + ";" + item.DBqty.ToString() + ";0;" + item.DBlocker + "\r\n";
				}else{
					storage_items += "STORAGE;" + item.DBid.ToString() + ";" + item.DBqty.ToString() + ";0\r\n";
				}
			}
		}
		foreach(string locker in panel_storage.GetComponent<PANEL_storage>().STORAGE_locker){
			// Locker entries are stored as complete lines and written back unchanged.
			if(locker != null){storage_items += locker + "\r\n";}
		}
		foreach(DATABASE_ITEM item in panel_refinery.GetComponent<PANEL_refinery>().REFINERY_inventory){
			if(item != null){
				// Refinery and fabricator contents use the same line format, tagged REFINERY or
				// FABRICATOR in the locker field.
				storage_items += "STORAGE;" + item.DBid.ToString() + ";" + item.DBqty.ToString() + ";0;REFINERY\r\n";
			}
		}
		foreach(DATABASE_ITEM item in panel_fabricator.GetComponent<PANEL_fabricator>().FABRICATOR_inventory){
			if(item != null){
				storage_items += "STORAGE;" + item.DBid.ToString() + ";" + item.DBqty.ToString() + ";0;FABRICATOR\r\n";
			}
		}


		// The marker is kept and the generated lines follow it. Replace affects every occurrence;
		// if the file has no marker, none of the storage lines are written.
		station_info = station_info.Replace("<STORAGE>", "<STORAGE>\r\n" + storage_items);

		System.IO.File.WriteAllText(GlobalVars.PLAYER_STATION_fullpath_filename, station_info);
	}





	/// <summary>
	/// Parses the station file to fill the details panel. Each service line sets its button and
	/// interior structure, and counts of ITEM, SHIP, SKILL, MERC and MISSION lines feed the
	/// summary. It then refreshes storage, mercenaries and button colours, and schedules
	/// storageChecker.
	/// </summary>
	public void updateStationPanelData(){
		string[] lines = System.IO.File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
		int market_count = 0;
		int market_volume = 0;
		int shipyard_count = 0;
		int skill_count = 0;
		int mercs_count = 0;
		int mission_count = 0;
		int count_services = 0;

		string station_name = "";
		string station_type = "";
		string station_faction = "";
		string station_owner = "";
		int station_level = 0;
		float station_dockfee = 0;

		foreach(string line in lines){
			string[] spot = line.Split(';');
			if(spot[0] == "STATION" && spot[1] == "name"){station_name = spot[2];}
			if(spot[0] == "STATION" && spot[1] == "type"){station_type = spot[2];}
			// The owner label and its newline are only added when the file has an owner line;
			// otherwise the details text starts with the level.
			if(spot[0] == "STATION" && spot[1] == "owner"){station_owner = "Owner: " + spot[2] + "\n";}
			// The icon loads as soon as its line is reached, before parsing finishes.
			if(spot[0] == "STATION" && spot[1] == "icon"){loadIcon(station_icon, spot[2]);}
			
			if(spot[0] == "STATION" && spot[1] == "level"){
				station_level = int.Parse(spot[2]);
			}
			if(spot[0] == "STATION" && spot[1] == "faction"){station_faction = spot[2];}
			if(spot[0] == "STATION" && spot[1] == "dockfee"){station_dockfee = float.Parse(spot[2]);}

			//SERVICES ------
			if(spot[0] == "SERVICES" && spot[1] == "lounge"){
				// Each service line shows or hides its button and the matching STATION_structures
				// entry. Structures 1 to 9 map to lounge, market, refinery, garage, university,
				// hangar, storage, fabricator and contracts, and structure 0 maps to admin. A
				// service with no line keeps its previous button state.
				if(bool.Parse(spot[2])){
					btn_lounge.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[1].SetActive(true);
				}else{
					btn_lounge.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[1].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "market"){
				if(bool.Parse(spot[2])){
					btn_market.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[2].SetActive(true);
				}else{
					btn_market.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[2].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "refinery"){
				if(bool.Parse(spot[2])){
					btn_refinery.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[3].SetActive(true);
				}else{
					btn_refinery.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[3].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "garage"){
				if(bool.Parse(spot[2])){
					btn_garage.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[4].SetActive(true);
				}else{
					btn_garage.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[4].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "university"){
				if(bool.Parse(spot[2])){
					btn_university.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[5].SetActive(true);
				}else{
					btn_university.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[5].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "hangar"){
				if(bool.Parse(spot[2])){
					btn_hangar.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[6].SetActive(true);
				}else{
					btn_hangar.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[6].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "storage"){
				if(bool.Parse(spot[2])){
					btn_storage.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[7].SetActive(true);
				}else{
					btn_storage.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[7].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "fabricator"){
				if(bool.Parse(spot[2])){
					btn_fabricator.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[8].SetActive(true);
				}else{
					btn_fabricator.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[8].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "contracts"){
				if(bool.Parse(spot[2])){
					btn_contracts.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[9].SetActive(true);
				}else{
					btn_contracts.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[9].SetActive(false);
				}
			}
			if(spot[0] == "SERVICES" && spot[1] == "admin"){
				if(bool.Parse(spot[2])){
					btn_admin.SetActive(true);
					count_services++;
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[0].SetActive(true);
				}else{
					btn_admin.SetActive(false);
					STATION_interior.GetComponent<STATION_INTERIOR>().STATION_structures[0].SetActive(false);
				}
			}

			// Field 1 of each ITEM line is summed as volume. For example, two lines with 10 and 25
			// give "Market Items: 2 (35)m3".
			if(spot[0] == "ITEM"){
				market_count++;
				market_volume += int.Parse(spot[1]);
			}
			if(spot[0] == "SHIP"){shipyard_count++;}
			if(spot[0] == "SKILL"){skill_count++;}
			if(spot[0] == "MERC"){mercs_count++;}
			if(spot[0] == "MISSION"){mission_count++;}
		}

		station_owner = station_owner + "Station Level: " + station_level.ToString() + " \n";
		station_owner = station_owner + "Type:" + station_type + "\n";
		station_owner = station_owner + "Faction: " + station_faction + "\n";
		station_owner = station_owner + "Dock Fee: " + station_dockfee.ToString("F0") + "\n";

		//tax rates
		float faction_seeded = 0.0f;
		if(GlobalVars.PLAYER_station_faction_id >0){
			// The station faction id is 1-based, so it is reduced by one to index PLAYER_factions;
			// 0 or below means no faction discount.
			faction_seeded = GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id -1].FACTIONscore * 0.05f;
		}else{
			faction_seeded = 0.0f;
		}
		float show_standard_tax_rate = GlobalVars.WORLD_OPTIONS_tax_rate - GlobalVars.PLAYER_buff_market_tax;
		// Worked example: tax rate 0.10, market buff 0.02 and faction score 1 give a base tax of
		// 0.08 (shown as 8.0%) and a faction tax of (0.10 - 0.05) * 0.5 = 0.025 (shown as 2.5%).
		float show_faction_tax_rate = (GlobalVars.WORLD_OPTIONS_tax_rate - faction_seeded) * 0.5f;

		station_owner = station_owner + "Base Tax: " + (show_standard_tax_rate * 100.0f).ToString("F1") + "% \n";
		station_owner = station_owner + "Faction Tax: " + (show_faction_tax_rate * 100.0f).ToString("F1") + "% \n";

		// These summary lines depend on button states set in the loop above, so the loop must
		// finish before they are built.
		if(btn_market.activeSelf){station_owner = station_owner + "Market Items: " + market_count.ToString() + 
			" ("+market_volume.ToString()+")m3 \n";}
		if(btn_hangar.activeSelf){station_owner = station_owner + "Shipyard Items: " + shipyard_count.ToString() + 
			" \n";}
		if(btn_university.activeSelf){station_owner = station_owner + "University Skills: " + skill_count.ToString() + 
			" \n";}
		if(btn_lounge.activeSelf){station_owner = station_owner + "Mercenaries Available: " + mercs_count.ToString() + 
			" \n";}
		if(btn_contracts.activeSelf){station_owner = station_owner + "Missions Available: " + mission_count.ToString() + 
			" \n";}

		txt_station_details.text = station_owner;
		txt_station_name.text = station_name;
		txt_station_sector.text = GlobalVars.SECTOR_name;
		MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();

		foreach(PLAYER_MISSION Mission in GlobalVars.PLAYER_missions){
			string[] Mstr = Mission.MISSIONdata.Split('#');
			// Fields 1 to 4 of the '#'-split mission data are compared with the station filename.
			// Any match shows the storage button even when the storage service is off.
			if(GlobalVars.PLAYER_STATION_filename == Mstr[1] || GlobalVars.PLAYER_STATION_filename == Mstr[2]
			|| GlobalVars.PLAYER_STATION_filename == Mstr[3] || GlobalVars.PLAYER_STATION_filename == Mstr[4]){
				btn_storage.SetActive(true);
				break;
			}
		}

		showMercList();
		colorUIButtons();
		// The 0.1 s delay re-reads has_storage after updateStorage has run, then recolours so that
		// newly shown buttons are included.
		Invoke("storageChecker", 0.1f);
	}


	public void storageChecker(){
		// Only ever shows the button; hiding is left to the services parsing.
		if(MAIN_gui.UI_PANEL[13].GetComponent<PANEL_storage>().has_storage){btn_storage.SetActive(true);}
		colorUIButtons();
	}


	/// <summary>
	/// The 2x2 texture is a placeholder that LoadImage resizes to the file's image. If the file
	/// does not exist, the RawImage keeps its previous texture.
	/// </summary>
	public void loadIcon(RawImage icon, string filename){
		string FILEPATH = Application.dataPath + "/MOD/stations/images/" + filename;
		Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
		if(File.Exists(FILEPATH)){
			byte[] fileData = System.IO.File.ReadAllBytes(FILEPATH);
			tex.LoadImage(fileData);
			icon.texture = tex;
		}
	}


	/// <summary>
	/// FindGameObjectsWithTag only returns active objects, so buttons activated later need another
	/// call, as storageChecker does.
	/// </summary>
	public void colorUIButtons(){
		foreach(GameObject ui in GameObject.FindGameObjectsWithTag("ui_color_btn")){
			if(ui != null){
				if(ui.GetComponent<Image>() != null){
					ui.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
				}
			}
		}
	}





}
