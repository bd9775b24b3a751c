/*
 * Drives one sector marker on the galaxy map. Start colours it by the current map filter, and
 * Update refreshes the warp box, records the last mouse button pressed and flags mission preview
 * sectors. The click handler forwards to the MAP_sector object according to that recorded button,
 * and hover events drive the shared galaxy hover panel. warpToSector works out the fuel cost,
 * spends one fuel type and sets the warp state, then schedules the fade and the map load with
 * Invoke. fuel_req, fuel_type_id and fuel_count carry state from warpToSector to loadMap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class list_galaxy_map_item : MonoBehaviour{
	/// <summary>
	/// Index into GlobalDatabase.SECITEMS; the warp target filename is built from it as
	/// "sector_&lt;id&gt;.txt".
	/// </summary>
	public int var_sector_id;
	public Text var_name;
	public Image img_btn;
	public Image img_sphere;
	public Image img_star;
	public Image img_ring;
	public Image img_dot;

	public GameObject MAP_sector;
	public GameObject warp_drive;
	public GameObject mission_data;

	public Text warp_drive_details;
	public Text mission_details;

	Vector2 mouse_pos;
	public Color sector_color;

	public GameObject panel_mission_job;
	/// <summary>
	/// Only read by setSectorColor, and only for unexplored sectors, where it turns the dot green.
	/// </summary>
	public bool proxy_explored;

	/// <summary>
	/// Recomputed by both warpToSector and showWarpDriveBox; fuel_type_id and fuel_count are
	/// written only by warpToSector and read later by loadMap.
	/// </summary>
	public int fuel_req;
	public int fuel_type_id;
	public int fuel_count;

	/// <summary>
	/// Holds the button from the last frame a press began, until another press replaces it;
	/// clickTheSector acts only on 0 and 1.
	/// </summary>
	public int mousebtn;

	void Start(){
		// An empty filter mode falls back to "Factions" inside setSectorColor.
		setSectorColor(MAIN_gui.GO.GetComponent<MAIN_gui>().MAP_FILTER_mode);
		panel_mission_job = GameObject.Find("panel_mission_job");
	}
	void Update(){
		// Refreshing each frame while the box is open keeps the distance, fuel and cooldown
		// countdown current.
		if(warp_drive.activeSelf == true){
			showWarpDriveBox();
		}
		// The else-if chain gives the left button priority when several go down in the same frame.
		if(Input.GetMouseButtonDown(0)){
			mousebtn = 0;
		}
		else if(Input.GetMouseButtonDown(1)){
			mousebtn = 1;
		}
		else if(Input.GetMouseButtonDown(2)){
			mousebtn = 2;
		}
		// When both preview ids name this sector, both lines are appended. The yellow sphere
		// overrides whatever setSectorColor chose.
		if(var_sector_id == GlobalVars.MISSION_preview_to_id || var_sector_id == GlobalVars.MISSION_preview_from_id){
			img_sphere.color = new Color(1f, 1f, 0f, 1f);
			mission_data.SetActive(true);
			// Resetting the text each frame stops the lines from piling up.
			mission_details.text = "";
			if(var_sector_id == GlobalVars.MISSION_preview_from_id){
				mission_details.text += "<color='lime'>Mission Start Sector</color>\n";
			}
			if(var_sector_id == GlobalVars.MISSION_preview_to_id){
				mission_details.text += "<color='orange'>Mission End Sector</color>";
			}
		}else{
			if(mission_data.activeSelf == true){
				mission_data.SetActive(false);
			}
		}
	}
	public void clickTheSector(){
		// A right click plays the GUI sound before forwarding; a middle click does nothing.
		if(mousebtn == 0){
			MAP_sector.GetComponent<MAP_sector>().clickMouse();
		}
		else if(mousebtn == 1){
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
			MAP_sector.GetComponent<MAP_sector>().clickRightMouse();
		}
	}
	public void onMapMouseOver(){
		// The hover panel opens only for explored sectors, but onMapMouseOut always hides it.
		if(GlobalDatabase.SECITEMS[var_sector_id].SECexplored == true){
			MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().MAP_sector_id = var_sector_id;
			MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().updateMouseOver();
			MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().FadeIn();
			MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().showNeighbors();		
		}
	}
	public void onMapMouseOut(){
		// Neighbours are hidden before the panel is deactivated.
		MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().hideNeighbors();
		MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.SetActive(false);
	}
	/// <summary>
	/// Picks sector_color for the given mode. The unexplored override is applied after every mode,
	/// and the current player sector override comes last. An unknown mode keeps the default
	/// half-transparent white.
	/// </summary>
	public void setSectorColor(string mode){
		if(mode == ""){
			mode = "Factions";
		}
		// A missing database entry returns before any image is touched.
		if(GlobalDatabase.SECITEMS[var_sector_id] == null){
			return;
		}
		string sector_faction = GlobalDatabase.SECITEMS[var_sector_id].SECfaction;
		string sector_filename = GlobalDatabase.SECITEMS[var_sector_id].SECfilename;
		float sec_lvl = GlobalDatabase.SECITEMS[var_sector_id].SEClvl;
		// SECls holds '#'-separated numbers, and the first four are averaged, e.g. "1#2#3#2" gives
		// 8/4 = 2. With fewer than four fields environment stays 0, which Environment mode shows
		// as the greenest shade.
		string[] eco_levels = GlobalDatabase.SECITEMS[var_sector_id].SECls.Split('#');
		float environment = 0;
		if(eco_levels.Length >= 4){
			environment = (float.Parse(eco_levels[0])+float.Parse(eco_levels[1])+float.Parse(eco_levels[2])+float.Parse(eco_levels[3]))/4f;
		}
		sector_color = new Color(1f, 1f, 1f, 0.5f);
		if(mode=="Factions"){
			// Separate ifs, but a faction matches at most one group; an unlisted faction keeps the
			// default colour.
			if(sector_faction == "Alpha" || sector_faction == "Science" || sector_faction == "Civil"){
				sector_color = new Color(0.5f, 0.22f, 0f, 1f);
			}
			if(sector_faction == "Trade" || sector_faction == "Financial" || sector_faction == "Commerce"){
				sector_color = Color.green;
			}
			if(sector_faction == "Pirate" || sector_faction == "Outlaw" || sector_faction == "Sovereign"){
				sector_color = new Color(1f, 0f, 0f, 1f);
			}
			if(sector_faction == "Temple" || sector_faction == "Missionary" || sector_faction == "Orthodox"){
				sector_color = new Color(0.3f, 0f, 0.6f, 1f);
			}
			if(sector_faction == "Labor" || sector_faction == "Contractor" || sector_faction == "Extractors"){
				sector_color = new Color(1f, 0.92f, 0.016f, 1f);
			}
			if(sector_faction == "Law" || sector_faction == "Enforcement" || sector_faction == "Judicial"){
				sector_color = Color.blue;
			}
		}
		if(mode=="Security"){
			// Higher security is greener. The tests are strict, so 6.5 fails the 6.5 test and
			// takes the 5 band, giving (0.5, 0.5, 0).
			if(sec_lvl > 8.5f){
				sector_color = new Color(0f, 0.99f, 0f, 1f);
			}
			else if(sec_lvl > 6.5f){
				sector_color = new Color(0.1f, 0.9f, 0f, 1f);
			}
			else if(sec_lvl > 5f){
				sector_color = new Color(0.5f, 0.5f, 0f, 1f);
			}
			else if(sec_lvl > 3.5f){
				sector_color = new Color(0.7f, 0.3f, 0f, 1f);
			}
			else if(sec_lvl > 2.5f){
				sector_color = new Color(0.8f, 0.2f, 0f, 1f);
			}
			else if(sec_lvl <= 2.5f){
				sector_color = new Color(0.99f, 0f, 0f, 1f);
			}
		}
		if(mode=="Environment"){
			// A lower environment average is greener. Example: 1.0 fails the 1 test and lands in
			// the 1.5 band, giving (0.4, 0.6, 0).
			if(environment < 0.25f){
				sector_color = new Color(0f, 0.99f, 0f, 1f);
			}
			else if(environment < 0.5f){
				sector_color = new Color(0.1f, 0.9f, 0f, 1f);
			}
			else if(environment < 1f){
				sector_color = new Color(0.2f, 0.8f, 0f, 1f);
			}
			else if(environment < 1.5f){
				sector_color = new Color(0.4f, 0.6f, 0f, 1f);
			}
			else if(environment < 2f){
				sector_color = new Color(0.6f, 0.4f, 0f, 1f);
			}
			else if(environment < 2.5f){
				sector_color = new Color(0.8f, 0.2f, 0f, 1f);
			}
			else if(environment >= 2.5f){
				sector_color = new Color(0.99f, 0f, 0f, 1f);
			}
		}
		if(mode=="Missions"){
			// Dimmed unless a player mission touches this sector. Fields 1 to 4 of the mission
			// data are the start, end and two intermediate locations.
			sector_color = new Color(1f, 1f, 1f, 0.1f);
			foreach(PLAYER_MISSION pm in GlobalVars.PLAYER_missions){
				string test_sector = "";
				string[] mdata = pm.MISSIONdata.Split('#');
				// A mission with fewer than five '#' fields is skipped, and the scan moves on to
				// the next mission.
				if(mdata.Length < 5){
					continue;
				}
				string[] from_sector_data = mdata[1].Split('_');
				string[] to_sector_data = mdata[2].Split('_');
				string[] inter_sector1_data = mdata[3].Split('_');
				string[] inter_sector2_data = mdata[4].Split('_');

				// A two-part value like "sector_12" is compared as is and gives bright yellow. A
				// value like "sector_12_station" is compared as "sector_12.txt" and gives dark
				// yellow. The fields are checked in the order start, end, inter 1, inter 2, and
				// each break leaves the whole mission loop, so the first match wins.
				if(from_sector_data[0] == "sector"){
					if(from_sector_data.Length == 2){								
						test_sector = "sector_"+from_sector_data[1];
						if(sector_filename == test_sector){
							sector_color = new Color(0.99f, 0.99f, 0f, 1f);
							break;
						}
					}
					else{
						if(from_sector_data[2] == "station"){
							test_sector = "sector_"+from_sector_data[1]+".txt";
							if(sector_filename == test_sector){
								sector_color = new Color(0.5f, 0.5f, 0f, 1f);
								break;
							}
						}
					}
				}
				if(to_sector_data[0] == "sector"){
					if(to_sector_data.Length == 2){								
						test_sector = "sector_"+to_sector_data[1];
						if(sector_filename == test_sector){
							sector_color = new Color(0.99f, 0.99f, 0f, 1f);
							break;
						}
					}
					else{
						if(to_sector_data[2] == "station"){
							test_sector = "sector_"+to_sector_data[1]+".txt";
							if(sector_filename == test_sector){
								sector_color = new Color(0.5f, 0.5f, 0f, 1f);
								break;
							}
						}
					}
				}
				//inter sector 1
				if(inter_sector1_data[0] == "sector"){
					if(inter_sector1_data.Length == 2){			
						test_sector = "sector_"+inter_sector1_data[1];
						if(sector_filename == test_sector){
							sector_color = new Color(0.99f, 0.99f, 0f, 1f);
							break;
						}
					}
					else{
						if(inter_sector1_data[2] == "station"){
							test_sector = "sector_"+inter_sector1_data[1]+".txt";
							if(sector_filename == test_sector){
								sector_color = new Color(0.5f, 0.5f, 0f, 1f);
								break;
							}
						}
					}
				}
				//inter sector 2
				if(inter_sector2_data[0] == "sector"){
					if(inter_sector2_data.Length == 2){								
						test_sector = "sector_"+inter_sector2_data[1];
						if(sector_filename == test_sector){
							sector_color = new Color(0.99f, 0.99f, 0f, 1f);
							break;
						}
					}
					else{
						if(inter_sector2_data[2] == "station"){
							test_sector = "sector_"+inter_sector2_data[1]+".txt";
							if(sector_filename == test_sector){
								sector_color = new Color(0.5f, 0.5f, 0f, 1f);
								break;
							}
						}
					}
				}
			}
		}
		if(mode=="Assets"){
			// Each child of the asset panel names a location filename. Its second '_' part is
			// rebuilt into "sector_<id>.txt" and compared against this sector.
			sector_color = new Color(1f, 1f, 1f, 0.1f);
			string test_sector = "";
			Transform asset_panel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_assets.transform;			
			foreach(Transform child in asset_panel){
				test_sector = child.GetComponent<list_player_asset_script>().ASSET_location_filename;
				int asset_num = child.GetComponent<list_player_asset_script>().ASSET_number_of_items;
				string[] test_sector_data = test_sector.Split('_');
				test_sector = "sector_"+test_sector_data[1]+".txt";
				if(sector_filename == test_sector){
					// Shade by item count: 1 gives dark grey, 5 gives mid grey, 50 gives light
					// grey and 100 or more gives near white. The first matching child decides.
					if(asset_num < 2){
						sector_color = new Color(0.2f, 0.2f, 0.2f, 1f);
					}
					else if(asset_num < 10){
						sector_color = new Color(0.5f, 0.5f, 0.5f, 1f);
					}
					else if(asset_num < 100){
						sector_color = new Color(0.75f, 0.75f, 0.75f, 1f);
					}
					else{
						sector_color = new Color(0.99f, 0.99f, 0.99f, 1f);
					}
					break;
				}
			}
		}
		if(mode=="Unexplored"){
			sector_color = new Color(1f, 1f, 1f, 0.1f);
			// Warp gate entries are '#'-separated, and the loop stops before the last segment.
			// Each entry's third ';' field is read as a filename, e.g. "sector_7.txt" gives
			// "7.txt", then 7. Magenta marks a sector with any unexplored neighbour.
			string[] connected_sectors = GlobalDatabase.SECITEMS[var_sector_id].SECwarpgates.Split('#');
			for(int i=0; i<connected_sectors.Length-1; i++){
				string[] connected_data = connected_sectors[i].Split(';');
				if(connected_data.Length >=3){
					string[] sector_data = connected_data[2].Split('_');
					if(sector_data.Length >=2){
						int lookup_sec_id = int.Parse(sector_data[1].Split('.')[0]);
						if(GlobalDatabase.SECITEMS[lookup_sec_id].SECexplored == false){
							sector_color = new Color(1f, 0f, 1f, 0.99f);
							break;
						}
					}
				}
			}
		}
		if(mode=="Bookmarks"){
			sector_color = new Color(1f, 1f, 1f, 0.1f);
			// Cyan if any bookmark stores this sector id.
			foreach(PLAYER_BOOKMARK pb in GlobalVars.PLAYER_bookmarks){
				if(pb.BOOKMARKsectorid == var_sector_id){
					sector_color = Color.cyan;
					break;
				}
			}
		}
		// An unexplored sector overrides every mode: it is near invisible and has no ring. Its dot
		// is green when proxy_explored is set and translucent grey otherwise.
		if(GlobalDatabase.SECITEMS[var_sector_id].SECexplored == false){
			sector_color = new Color(0.1f, 0.1f, 0.1f, 0.1f);			
			img_ring.color = new Color(0f, 0f, 0f, 0f);
			img_dot.color = new Color(1f, 1f, 1f, 1f);
			if(proxy_explored){
				img_dot.color = Color.green;
			}else{
				img_dot.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
			}
		}else{
			img_ring.color = new Color(1f, 1f, 1f, 1f);
		}		
		img_sphere.color = sector_color;
		// Multiplying a Color scales all four channels, e.g. (0.5, 0.22, 0, 1) becomes (1, 0.44,
		// 0, 2).
		img_star.color = sector_color*2;
		img_btn.color = sector_color;
		// The player's current sector always shows a cyan sphere, whatever the mode.
		if(GlobalVars.PLAYER_sector == sector_filename){
			img_sphere.color = Color.cyan;
		}	
	}
	public void warpToSector(){
		// Warping is blocked while a warp is in progress or the cooldown timer is still running.
		if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping == true || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_timer > 0f){
			return;
		}
		float req_dist = Vector3.Distance(GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECposition, GlobalDatabase.SECITEMS[var_sector_id].SECposition);
		// The cost is 5% of the distance plus 1% of the distance per fleet ship, cut by the
		// hyperwarp speed fraction and clamped to 10..2000. Example: distance 1000 with 2 ships
		// gives 50 + 20 = 70, and speed 0.3 removes 21, leaving 49.
		fuel_req = Mathf.RoundToInt(req_dist * 0.05f)+Mathf.RoundToInt(GlobalVars.PLAYER_fleet.Count * req_dist * 0.01f);
		fuel_req -= Mathf.RoundToInt(fuel_req * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_speed);
		fuel_req = Mathf.Clamp(fuel_req, 10, 2000);
		fuel_type_id = 0;
		fuel_count = 0;
		// Fuel types are tried in the order 11, 400, 401, 402. Only the first type the ship holds
		// enough of is used; types are never mixed. The items needed are 1 + round(fuel_req /
		// DBvalue_10) of that type.
		if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(11, 1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[11].DBvalue_10)))==true){
			fuel_type_id = 11;
			// The amount removed is the amount the check asked for, and it is negative because
			// addToShipCargo subtracts it. Example: 49 fuel at 10 units per item checks for 6
			// and removes 6, so fuel_count is -6.
			fuel_count = (1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[fuel_type_id].DBvalue_10)))*-1;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(fuel_type_id, (1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[fuel_type_id].DBvalue_10)))*-1);
		}else
		if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(400, 1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[400].DBvalue_10)))==true){
			fuel_type_id = 400;
			fuel_count = (1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[fuel_type_id].DBvalue_10)))*-1;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(400, fuel_count);
		}else
		if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(401, 1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[401].DBvalue_10)))==true){
			fuel_type_id = 401;
			fuel_count = (1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[fuel_type_id].DBvalue_10)))*-1;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(fuel_type_id, fuel_count);
		}else
		if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(402, 1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[402].DBvalue_10)))==true){
			fuel_type_id = 402;
			fuel_count = (1+Mathf.RoundToInt(fuel_req/float.Parse(GlobalDatabase.DBITEMS[fuel_type_id].DBvalue_10)))*-1;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(402, fuel_count);
		}
		// A fuel_type_id of 0 means no type could cover the cost, so nothing was removed.
		if(fuel_type_id > 0){
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().warp_sound_fx.Play();
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping = true;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping_to_filename = "sector_"+(var_sector_id).ToString()+".txt";
			foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet){
				if (pf.FLEETgameobject != null){
					// Fleet entries without a live game object are skipped.
					pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_warping = true;
				}
			}
			if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory.Count > 0){
				foreach(GameObject drone_obj in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory){
					if(drone_obj.GetComponent<DRONE>().DRONE_is_docked == false){
						// Only drones that are undocked lose the 50 energy.
						drone_obj.GetComponent<DRONE>().DRONE_energy -= 50f;
					}
				}
			}
			// The cooldown is (1 - speed) * 100 + 10 seconds, so speed 0.3 gives 80 seconds and
			// speed 0 gives 110.
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_timer = (1f-GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_speed)*100f+10f; //seconds

			// The map data is saved before the scene changes. Invoke looks the methods up by their
			// string names, so renaming faceToBlack or loadMap would stop them from being called.
			MAIN_vars.GO.GetComponent<MAIN_vars>().saveActiveMapData();			
			Invoke("faceToBlack", 0.25f);
			Invoke("loadMap", 2f);            
		}else{
			// Without fuel only the message box opens; no cargo, warp flag or timer is changed.
			GameObject p = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			p.SetActive(true);
			p.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Warp drive requires fuel.";
			p.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required fuel to activate the warp drive system. Harvest Electron Orbs or purchase the proper warp drive fuel. For obvious reasons, it is highly recommended that you always carry enough fuel for a safe warp home.";
			p.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "warp_drive.png";
			p.GetComponent<PANEL_msgbox>().updateMsg();
		}
	}
	public void loadMap(){
		// The notification reads fuel_count and fuel_type_id as warpToSector left them, so this
		// must follow a successful warpToSector.
		MAIN_generator.GO.GetComponent<MAIN_generator>().loadMap("sector_"+var_sector_id.ToString()+".txt", 0);
		PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("warp_drive.png", "Warp Drive to "+GlobalDatabase.SECITEMS[var_sector_id].SECname, "You have arrived at the "+GlobalDatabase.SECITEMS[var_sector_id].SECname+" sector. The warp drive used "+fuel_count.ToString()+" ("+GlobalDatabase.DBITEMS[fuel_type_id].DBname+") with an efficiency of "+(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_speed*100f).ToString("F0")+"%");
	}
	public void faceToBlack(){
		// The fader starts from fully transparent black with mode "fade_in".
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_in";
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color = new Color(0f, 0f, 0f, 0f);
	}
	public void showWarpDriveBox(){
		warp_drive.SetActive(true);
		// Uses the same cost formula as warpToSector; change both together or the displayed cost
		// will differ from the fuel spent.
		float req_dist = Vector3.Distance(GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECposition, GlobalDatabase.SECITEMS[var_sector_id].SECposition);
		fuel_req = Mathf.RoundToInt(req_dist * 0.05f)+Mathf.RoundToInt(GlobalVars.PLAYER_fleet.Count * req_dist * 0.01f);
		fuel_req -= Mathf.RoundToInt(fuel_req * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_speed);
		fuel_req = Mathf.Clamp(fuel_req, 10, 2000);
		warp_drive_details.text = "Distance: "+req_dist.ToString("F0")+" km\n";
		warp_drive_details.text += "Fuel Units Req: "+fuel_req.ToString()+"\n";
		warp_drive_details.text += "Warp Speed: "+(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_speed*100f).ToString("F2")+"\n";
		if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_timer > 0f){
			warp_drive_details.text += "<color='orange'>Ready in: "+GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_hyperwarp_timer.ToString("F0")+" seconds.</color>";
		}else{
			warp_drive_details.text += "<color='lime'>Warp Drive Ready</color>";
		}
	}
}
