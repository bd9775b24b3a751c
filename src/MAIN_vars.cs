using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene's game-state object: it writes the save files that MAIN_generator's loaders read
/// back, docks and undocks the player, counts warp jumps, keeps faction ratings, hires mercs and
/// calls law enforcement. Every file is written in the same ';'-separated line layout its loader
/// parses.
/// </summary>
public class MAIN_vars : MonoBehaviour
{

	#region VARIABLES

	//INTERIORS (set in the scene)
	public GameObject STATION_interior_prefab = null;
	public GameObject STRUCTURE_interior = null;

	//LOAD / SAVE STATE
	// Set by the generator before it re-docks the player after a load, so that docking does not
	// save (or charge, or generate) over the state that was just loaded.
	public bool first_load_ignore_save = false;
	// True while this object writes the save files, so the timed checks in the pilot panel wait.
	public bool is_LOADSAVE_data = false;

	//THIS OBJECT STATIC ACCESS THROUGH OTHER SCRIPTS HERE
	public static GameObject GO;

	#endregion VARIABLES



	void Start()
	{
		// Other scripts reach this component through the static GO, so it stays null until Start
		// has run on this object.
		GO = this.gameObject;
	}



	//##########
	//SAVE GAME
	//##########

	/// <summary>
	/// Writes every save file of the running game: player data, the active ship, the current sector,
	/// the scan of the docked station and the factions.
	/// </summary>
	public void saveTheGameState()
	{
		is_LOADSAVE_data = true;

		savePlayerData();
		saveActiveShipData();
		saveActiveMapData();
		// The station scan only exists while docked at a station; structures have no station file.
		if (GlobalVars.PLAYER_isdocked && GlobalVars.PLAYER_isdocked_type == "station") { saveStationScanData(); }
		saveFactionData();

		is_LOADSAVE_data = false;
	}

	/// <summary>
	/// Rewrites player_data.txt in the layout loadPlayerData reads. SHIP lines are owned by the
	/// hangar code, which edits the file directly, so they are carried over from the file and only
	/// the active ship's line is refreshed; every other record is rebuilt from memory.
	/// </summary>
	public void savePlayerData()
	{
		string PlayerDataFile = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_data.txt";
		string[] lines = new string[0];
		if (File.Exists(PlayerDataFile)) { lines = File.ReadAllLines(PlayerDataFile); }

		//SHIP STATE USED BELOW
		SHIP ship = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>();
		Vector3 ship_pos = GlobalGUIVars.SHIP_gameobject.transform.position;
		GlobalVars.PLAYER_autopilot_settings = ship.SHIP_autopilot.ToString() + "," + ship.SHIP_autotarget.ToString() + "," + ship.SHIP_autodock.ToString() + "," + ship.SHIP_autowarp.ToString() + "," + ship.SHIP_autoscan.ToString();
		string pscan = GlobalVars.SETTING_pscan_npc.ToString() + "," + GlobalVars.SETTING_pscan_raider.ToString() + "," + GlobalVars.SETTING_pscan_law.ToString() + "," + GlobalVars.SETTING_pscan_station.ToString() + "," + GlobalVars.SETTING_pscan_warpgate.ToString() + "," + GlobalVars.SETTING_pscan_structure.ToString() + "," + GlobalVars.SETTING_pscan_asteroid.ToString() + "," + GlobalVars.SETTING_pscan_junk.ToString() + "," + GlobalVars.SETTING_pscan_crate.ToString();

		//PLAYER
		string save_data = "// PLAYER DATA (" + GlobalVars.PLAYER_name + ")\r\n";
		save_data += "PLAYER;name;" + GlobalVars.PLAYER_name + "\r\n";
		save_data += "PLAYER;level;" + GlobalVars.PLAYER_level.ToString() + "\r\n";
		save_data += "PLAYER;xp;" + GlobalVars.PLAYER_xp.ToString() + "\r\n";
		save_data += "PLAYER;next_level_xp;" + GlobalVars.PLAYER_next_level_xp.ToString() + "\r\n";
		save_data += "PLAYER;last_level_xp;" + GlobalVars.PLAYER_last_level_xp.ToString() + "\r\n";
		save_data += "PLAYER;avatar;" + GlobalVars.PLAYER_avatar + "\r\n";
		save_data += "PLAYER;credits;" + GlobalVars.PLAYER_credits.ToString() + "\r\n";
		save_data += "PLAYER;residual_credits;" + GlobalVars.PLAYER_residual_credits.ToString() + "\r\n";
		save_data += "PLAYER;skill_points;" + GlobalVars.PLAYER_skill_points.ToString() + "\r\n";
		save_data += "PLAYER;sector;" + GlobalVars.PLAYER_sector + "\r\n";
		save_data += "PLAYER;sector_id;" + GlobalVars.PLAYER_sector_id.ToString() + "\r\n";
		save_data += "PLAYER;station;" + GlobalVars.PLAYER_STATION_filename + "\r\n";
		save_data += "PLAYER;isdocked;" + GlobalVars.PLAYER_isdocked.ToString() + "\r\n";
		save_data += "PLAYER;playtime;" + GlobalVars.PLAYER_playtime.ToString() + "\r\n";
		save_data += "PLAYER;fleet_formation;" + GlobalVars.PLAYER_FLEET_formation + "\r\n";
		save_data += "PLAYER;fleet_formation_distance;" + GlobalVars.PLAYER_FLEET_formation_distance.ToString() + "\r\n";
		save_data += "PLAYER;max_missions;" + GlobalVars.PLAYER_max_missions.ToString() + "\r\n";
		save_data += "PLAYER;face_1;" + GlobalVars.PLAYER_face_1 + "\r\n";
		save_data += "PLAYER;face_2;" + GlobalVars.PLAYER_face_2 + "\r\n";
		save_data += "PLAYER;profession_id;" + GlobalVars.PLAYER_profession_id.ToString() + "\r\n";
		save_data += "PLAYER;autopilot_settings;" + GlobalVars.PLAYER_autopilot_settings + "\r\n";
		save_data += "PLAYER;passive_scanner_settings;" + pscan + "\r\n";

		//OTHER PLAYER LINES THE LOADER DOES NOT KNOW ARE KEPT AS THEY ARE
		string written_keys = ",name,level,xp,next_level_xp,last_level_xp,avatar,credits,residual_credits,skill_points,sector,sector_id,station,isdocked,playtime,fleet_formation,fleet_formation_distance,max_missions,face_1,face_2,profession_id,autopilot_settings,passive_scanner_settings,";
		foreach (string line in lines)
		{
			string[] line_split = line.Split(';');
			if (line_split[0] == "PLAYER" && line_split.Length > 1 && !written_keys.Contains("," + line_split[1] + ","))
			{ save_data += line + "\r\n"; }
		}

		//SHIPS: SHIP;<filepath>;<active>;<docked>;<station>;<sector>;x;y;z
		save_data += "// SHIPS\r\n";
		foreach (string line in lines)
		{
			string[] line_split = line.Split(';');
			if (line_split[0] == "SHIP")
			{
				if (line_split[1] == GlobalVars.PLAYER_SHIP_fullpath_filename)
				{
					save_data += "SHIP;" + line_split[1] + ";True;" + GlobalVars.PLAYER_isdocked.ToString() + ";" + GlobalVars.PLAYER_STATION_filename + ";" + GlobalVars.PLAYER_sector + ";" + ship_pos.x.ToString("F2") + ";" + ship_pos.y.ToString("F2") + ";" + ship_pos.z.ToString("F2") + "\r\n";
				}
				else
				{
					save_data += line + "\r\n";
				}
			}
		}
		GlobalVars.PLAYER_active_ship_position = ship_pos;

		//FLEET: MERC;<filepath>;<status>;<location>;<sector>;x;y;z;[key#mode#owner]
		save_data += "// FLEET\r\n";
		foreach (PLAYER_FLEET fleet in GlobalVars.PLAYER_fleet)
		{
			if (fleet.FLEETgameobject != null)
			{
				NPC_SHIP merc = fleet.FLEETgameobject.GetComponent<NPC_SHIP>();
				// Active mercs travel with the player; parked ones keep where they were left.
				string merc_sector = fleet.FLEETsector;
				Vector3 merc_pos = fleet.FLEETposition;
				if (merc.SHIP_merc_status == "Active")
				{
					merc_sector = GlobalVars.PLAYER_sector;
					merc_pos = fleet.FLEETgameobject.transform.position;
				}
				save_data += "MERC;" + fleet.FLEETfilename + ";" + merc.SHIP_merc_status + ";" + merc.SHIP_merc_location + ";" + merc_sector + ";" + merc_pos.x.ToString("F2") + ";" + merc_pos.y.ToString("F2") + ";" + merc_pos.z.ToString("F2");
				if (merc.MISSION_npc)
				{
					save_data += ";" + merc.MISSION_key.ToString() + "#" + merc.MISSION_mode + "#" + merc.MISSION_ship_owner;
				}
				save_data += "\r\n";

				saveMercShipData(fleet.FLEETfilename, merc);
			}
		}

		//SKILLS: SKILL;id;level;time;totaltime
		save_data += "// SKILLS\r\n";
		foreach (PLAYER_SKILL skill in GlobalVars.PLAYER_skills)
		{
			save_data += "SKILL;" + skill.SKILLid.ToString() + ";" + skill.SKILLlevel.ToString() + ";" + skill.SKILLtime.ToString() + ";" + skill.SKILLtotaltime.ToString() + "\r\n";
		}

		//MEDALS: MEDAL;id;on;image;name;description
		save_data += "// MEDALS\r\n";
		foreach (PLAYER_MEDAL medal in GlobalVars.PLAYER_medals)
		{
			save_data += "MEDAL;" + medal.MEDALid.ToString() + ";" + medal.MEDALbool.ToString() + ";" + medal.MEDALimg + ";" + medal.MEDALname + ";" + medal.MEDALdesc + "\r\n";
		}

		//MISSIONS: MISSION;id;timer;key;data;title;faction;objective;complete;pay;cvalue;desc
		save_data += "// MISSIONS\r\n";
		foreach (PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
		{
			save_data += "MISSION;" + mission.MISSIONid.ToString() + ";" + mission.MISSIONtimer.ToString() + ";" + mission.MISSIONkey.ToString() + ";" + mission.MISSIONdata + ";" + mission.MISSIONtitle + ";" + mission.MISSIONfactionid.ToString() + ";" + mission.MISSIONobjective.ToString() + ";" + mission.MISSIONcomplete.ToString() + ";" + mission.MISSIONpay.ToString() + ";" + mission.MISSIONcvalue.ToString() + ";" + mission.MISSIONdesc + "\r\n";
		}

		//STATS: STAT;id;name;points;type
		save_data += "// STATS\r\n";
		foreach (PLAYER_STAT stat in GlobalVars.PLAYER_stats)
		{
			save_data += "STAT;" + stat.STATid.ToString() + ";" + stat.STATname + ";" + stat.STATpoints.ToString() + ";" + stat.STATtype + "\r\n";
		}

		//PLOT: PLOT;name;value
		save_data += "// PLOT\r\n";
		foreach (PLAYER_PLOT plot in GlobalVars.PLAYER_plot)
		{
			save_data += "PLOT;" + plot.PLOTname + ";" + plot.PLOTvalue + "\r\n";
		}

		//KEYS: KEY;sector;warpgate id;gate to
		save_data += "// KEYS\r\n";
		foreach (PLAYER_KEY key in GlobalVars.PLAYER_keys)
		{
			save_data += "KEY;" + key.KEYsector.ToString() + ";" + key.KEYwgid.ToString() + ";" + key.KEYgateto.ToString() + "\r\n";
		}

		//BOOKMARKS: BOOKMARK;sector id;title;notes;x;y;z
		save_data += "// BOOKMARKS\r\n";
		foreach (PLAYER_BOOKMARK bookmark in GlobalVars.PLAYER_bookmarks)
		{
			save_data += "BOOKMARK;" + bookmark.BOOKMARKsectorid.ToString() + ";" + bookmark.BOOKMARKtitle + ";" + bookmark.BOOKMARKnotes + ";" + bookmark.BOOKMARKposition.x.ToString("F2") + ";" + bookmark.BOOKMARKposition.y.ToString("F2") + ";" + bookmark.BOOKMARKposition.z.ToString("F2") + "\r\n";
		}

		File.WriteAllText(PlayerDataFile, save_data);
	}

	/// <summary>
	/// Rewrites the active ship's file in place: hull, slot and description lines stay, while the
	/// live stats, colours, modules, cargo and drones are written again in the layout
	/// SHIP.LoadShipData reads (MODULE;slot;item;life;mobility;ammo, CARGO;qty;item,
	/// DRONE;item;hp;energy;docked).
	/// </summary>
	public void saveActiveShipData()
	{
		string ShipDataFile = Application.dataPath + GlobalVars.PLAYER_SHIP_fullpath_filename;
		SHIP ship = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>();

		//LIVE VALUES
		Dictionary<string, string> ship_values = new Dictionary<string, string>();
		ship_values["SHIP_shield"] = ship.SHIP_shield.ToString();
		ship_values["SHIP_armor"] = ship.SHIP_armor.ToString();
		ship_values["SHIP_energy"] = ship.SHIP_energy.ToString();
		ship_values["SHIP_ls_points"] = ship.SHIP_lifesupport.ToString();
		ship_values["SHIP_ls_food"] = ship.SHIP_ls_food_id.ToString();
		ship_values["SHIP_ls_water"] = ship.SHIP_ls_water_id.ToString();
		ship_values["SHIP_ls_thermal"] = ship.SHIP_ls_thermal_id.ToString();
		ship_values["SHIP_ls_waste"] = ship.SHIP_ls_waste_id.ToString();
		ship_values["SHIP_engine_color"] = colorToString(ship.SHIP_engine_color, ";");
		ship_values["SHIP_material_color_a"] = colorToString(ship.SHIP_material_color_a, ";");
		ship_values["SHIP_material_color_b"] = colorToString(ship.SHIP_material_color_b, ";");
		ship_values["SHIP_material_texture_a"] = ship.SHIP_material_tex_a;
		ship_values["SHIP_material_texture_b"] = ship.SHIP_material_tex_b;
		ship_values["SHIP_material_texture_c"] = ship.SHIP_material_tex_c;

		//MODULES
		string modules_data = "";
		for (int i = 0; i < ship.SHIP_active_module_btns.Length; i++)
		{
			if (ship.SHIP_active_module_btns[i] != null)
			{
				list_module_script module = ship.SHIP_active_module_btns[i].GetComponent<list_module_script>();
				int ammo_id = module.MODULE_preload_ammo_id;
				if (module.MODULE_loaded_ammo_item != null) { ammo_id = module.MODULE_loaded_ammo_item.DBid; }
				// The module scripts read the mobility back as elevation/rotation limits and the modifier.
				string mobility = module.MODULE_mobility_range;
				if (mobility != "") { mobility += "/" + moduleMobilityModifier(module.MODULE_gameobject, module.MODULE_subclass).ToString(); }
				modules_data += "MODULE;" + i.ToString() + ";" + module.MODULE_item_id.ToString() + ";" + Mathf.RoundToInt(module.MODULE_life).ToString() + ";" + mobility + ";" + ammo_id.ToString() + "\r\n";
			}
		}
		for (int i = 0; i < ship.SHIP_passive_modules.Length; i++)
		{
			if (ship.SHIP_passive_modules[i] != null)
			{
				// Passive modules are named "pmodule_<slot>_<item id>" when they are fitted.
				string[] pmodule_name = ship.SHIP_passive_modules[i].name.Split('_');
				modules_data += "PMODULE;" + i.ToString() + ";" + pmodule_name[2] + "\r\n";
			}
		}

		//CARGO AND DRONES
		string cargo_data = "";
		foreach (DATABASE_ITEM item in ship.SHIP_cargo_inventory)
		{
			if (item != null && item.DBqty > 0)
			{
				cargo_data += "CARGO;" + item.DBqty.ToString() + ";" + item.DBid.ToString() + "\r\n";
			}
		}
		foreach (GameObject drone in ship.SHIP_drone_inventory)
		{
			if (drone != null)
			{
				cargo_data += "DRONE;" + drone.GetComponent<DRONE>().DRONE_id.ToString() + ";" + drone.GetComponent<DRONE>().DRONE_hp.ToString() + ";" + drone.GetComponent<DRONE>().DRONE_energy.ToString() + ";" + drone.GetComponent<DRONE>().DRONE_is_docked.ToString() + "\r\n";
			}
		}

		//REBUILD FILE
		string[] lines = File.ReadAllLines(ShipDataFile);
		string save_data = "";
		bool modules_written = false;
		bool cargo_written = false;
		foreach (string line in lines)
		{
			string[] line_split = line.Split(';');
			if (line_split[0] == "MODULE" || line_split[0] == "PMODULE" || line_split[0] == "CARGO" || line_split[0] == "DRONE")
			{
				//rebuilt below
			}
			else if (ship_values.ContainsKey(line_split[0]))
			{
				save_data += line_split[0] + ";" + ship_values[line_split[0]] + "\r\n";
				ship_values.Remove(line_split[0]);
			}
			else if (line_split[0] == "<MODULES>")
			{
				save_data += "<MODULES>\r\n" + modules_data;
				modules_written = true;
			}
			else if (line_split[0] == "<CARGO>")
			{
				save_data += "<CARGO>\r\n" + cargo_data;
				cargo_written = true;
			}
			else
			{
				save_data += line + "\r\n";
			}
		}
		// Values the file did not have yet, and the blocks of files without markers, go at the end.
		foreach (KeyValuePair<string, string> value in ship_values)
		{
			save_data += value.Key + ";" + value.Value + "\r\n";
		}
		if (!modules_written) { save_data += "<MODULES>\r\n" + modules_data; }
		if (!cargo_written) { save_data += "<CARGO>\r\n" + cargo_data; }

		File.WriteAllText(ShipDataFile, save_data);
	}

	/// <summary>
	/// Writes the live state of the loaded sector back into its map file. Lines keep their place, so
	/// the line ids the objects were loaded with stay valid: resources keep their remaining value (0
	/// once harvested away), scanned stations, gates and structures get the "prescan" tag, the
	/// sector's game mode state is kept, and the free crates are written again from the scene, into the
	/// crate lines first.
	/// </summary>
	public void saveActiveMapData()
	{
		string[] mapline = File.ReadAllLines(GlobalVars.PLAYER_MAP_fullpath_filename);

		//RESOURCES STILL IN SPACE, BY THEIR MAP NAME
		Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
		foreach (GameObject resource in GameObject.FindGameObjectsWithTag("RESOURCE"))
		{
			if (!resources.ContainsKey(resource.name)) { resources.Add(resource.name, resource); }
		}

		//PRESCANNED OBJECT LINES, AND THE JUMPS LEFT OF EACH WORMHOLE BY ITS LINE
		List<int> prescanned_lines = new List<int>();
		Dictionary<int, int> wormhole_jumps = new Dictionary<int, int>();
		foreach (GameObject station in GameObject.FindGameObjectsWithTag("STATION"))
		{
			if (station.GetComponent<STATION>().STATION_prescanned) { prescanned_lines.Add(station.GetComponent<STATION>().STATION_line_id); }
		}
		foreach (GameObject warpgate in GameObject.FindGameObjectsWithTag("WARPGATE"))
		{
			if (warpgate.GetComponent<WARPGATE>().WARPGATE_prescanned) { prescanned_lines.Add(warpgate.GetComponent<WARPGATE>().WARPGATE_line_id); }
			if (warpgate.GetComponent<WARPGATE>().WARPGATE_is_wormhole) { wormhole_jumps[warpgate.GetComponent<WARPGATE>().WARPGATE_line_id] = Mathf.RoundToInt(warpgate.GetComponent<WARPGATE>().WARPGATE_fee); }
		}
		foreach (GameObject structure in GameObject.FindGameObjectsWithTag("STRUCTURE"))
		{
			if (structure.GetComponent<STRUCTURE>().STRUCTURE_prescanned) { prescanned_lines.Add(structure.GetComponent<STRUCTURE>().STRUCTURE_line_id); }
		}
		foreach (PLAYER_PRESCAN prescan in GlobalVars.PLAYER_prescan)
		{
			if (prescan.PRESCANobject != null)
			{
				if (prescan.PRESCANobject.tag == "STATION") { prescanned_lines.Add(prescan.PRESCANobject.GetComponent<STATION>().STATION_line_id); }
				if (prescan.PRESCANobject.tag == "WARPGATE") { prescanned_lines.Add(prescan.PRESCANobject.GetComponent<WARPGATE>().WARPGATE_line_id); }
				if (prescan.PRESCANobject.tag == "STRUCTURE") { prescanned_lines.Add(prescan.PRESCANobject.GetComponent<STRUCTURE>().STRUCTURE_line_id); }
			}
		}

		//FREE CRATES OF THE SCENE, CRATE;name;owner;class;max_cap;lifetime;max_life;credits;x;y;z;unsealed;scriptfile;scriptid;mission_key;{itemid#qty,...}
		List<string> crate_lines = new List<string>();
		foreach (GameObject crate_object in GameObject.FindGameObjectsWithTag("CRATE"))
		{
			CRATE crate = crate_object.GetComponent<CRATE>();
			// Mission crates are spawned again from the mission keys on every load.
			if (crate.MISSION_key <= 0)
			{
				string crate_cargo = "";
				foreach (DATABASE_ITEM item in crate.CRATE_inventory)
				{
					if (item != null && item.DBqty > 0)
					{
						if (crate_cargo != "") { crate_cargo += ","; }
						crate_cargo += item.DBid.ToString() + "#" + item.DBqty.ToString();
					}
				}
				Vector3 crate_pos = crate_object.transform.position;
				crate_lines.Add("CRATE;" + crate.CRATE_name + ";" + crate.CRATE_owner + ";" + crate.CRATE_class + ";" + crate.CRATE_max_capacity.ToString() + ";" + crate.CRATE_lifetime.ToString() + ";" + crate.CRATE_max_lifetime.ToString() + ";" + crate.CRATE_credits.ToString() + ";" + crate_pos.x.ToString("F2") + ";" + crate_pos.y.ToString("F2") + ";" + crate_pos.z.ToString("F2") + ";" + crate.CRATE_unsealed.ToString() + ";" + crate.CRATE_scripting_filename + ";" + crate.CRATE_scripting_id.ToString() + ";" + crate.MISSION_key.ToString() + ";" + crate_cargo);
			}
		}

		//REBUILD FILE
		string save_data = "";
		int line_count = 0;
		foreach (string line in mapline)
		{
			string[] linedata = line.Split(new char[] { ';' });
			string new_line = line;

			if (linedata[0] == "SECTOR" && linedata.Length > 2 && linedata[1] == "gamemode_data")
			{
				new_line = "SECTOR;gamemode_data;" + GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data;
			}

			//RESOURCE;itemid;x;y;z;max value;value;...
			if (linedata[0] == "RESOURCE")
			{
				string resource_value = "0";
				if (resources.ContainsKey("RESOURCE_" + line_count.ToString()))
				{
					resource_value = resources["RESOURCE_" + line_count.ToString()].GetComponent<RESOURCE>().RESOURCE_value.ToString();
				}
				linedata[6] = resource_value;
				new_line = string.Join(";", linedata);
			}

			//WARPGATE;id;sector file;exit id;x;y;z;toll;... - the loader reads the toll as a whole number
			if (linedata[0] == "WARPGATE" && wormhole_jumps.ContainsKey(line_count))
			{
				linedata[7] = wormhole_jumps[line_count].ToString();
				new_line = string.Join(";", linedata);
			}

			if ((linedata[0] == "STATION" || linedata[0] == "WARPGATE" || linedata[0] == "STRUCTURE") && prescanned_lines.Contains(line_count) && linedata[linedata.Length - 1] != "prescan")
			{
				new_line = new_line + ";prescan";
			}

			// Crate lines take the scene's crates, and stay blank for crates taken or expired.
			if (linedata[0] == "CRATE")
			{
				new_line = "";
				if (crate_lines.Count > 0) { new_line = crate_lines[0]; crate_lines.RemoveAt(0); }
			}
			save_data += new_line + "\r\n";
			line_count++;
		}

		foreach (string crate_line in crate_lines) { save_data += crate_line + "\r\n"; }

		File.WriteAllText(GlobalVars.PLAYER_MAP_fullpath_filename, save_data);
	}

	/// <summary>
	/// Writes the journal's record of the docked station, journal/&lt;station filename&gt;, in the
	/// sections PANEL_journal.displayStationFile reads: an overview, then market orders, market
	/// items, university skills, ships, offices and missions.
	/// </summary>
	public void saveStationScanData()
	{
		string[] lines = File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
		string scan_overview = "";
		string scan_services = "";
		string scan_orders = "";
		string scan_items = "";
		string scan_skills = "";
		string scan_ships = "";
		string scan_offices = "";
		string scan_missions = "";

		foreach (string line in lines)
		{
			string[] spot = line.Split(';');
			if (spot[0] == "STATION" && spot[1] == "name") { scan_overview += "[s:24][c:cyan]" + spot[2] + "[/c][/s]\r\n"; }
			if (spot[0] == "STATION" && (spot[1] == "type" || spot[1] == "faction" || spot[1] == "owner" || spot[1] == "level" || spot[1] == "dockfee"))
			{
				scan_overview += spot[1].ToUpper() + ": [c:yellow]" + spot[2] + "[/c]\r\n";
			}
			if (spot[0] == "SERVICES" && bool.Parse(spot[2])) { scan_services += "[c:lime]" + spot[1].ToUpper() + "[/c]\r\n"; }
			if (spot[0] == "BUYORDER" || spot[0] == "SELLORDER") { scan_orders += "[c:yellow]" + spot[0] + "[/c] " + spot[1] + " [c:lime]" + spot[3] + "[/c]\r\n"; }
			//ITEM;id;qty;price modifier
			if (spot[0] == "ITEM" && GlobalDatabase.DBITEMS[int.Parse(spot[1])] != null)
			{
				scan_items += "[c:white]" + GlobalDatabase.DBITEMS[int.Parse(spot[1])].DBname + "[/c] x [c:lime]" + spot[2] + "[/c]\r\n";
			}
			//SKILL;id;price
			if (spot[0] == "SKILL" && GlobalDatabase.DBSKILLS[int.Parse(spot[1])] != null)
			{
				scan_skills += "[c:white]" + GlobalDatabase.DBSKILLS[int.Parse(spot[1])].SKILLname + "[/c]\r\n";
			}
			//SHIP;n;condition;ship file
			if (spot[0] == "SHIP" && spot.Length > 3) { scan_ships += "[c:white]" + spot[3].Replace(".txt", "") + "[/c]\r\n"; }
			//OFFICE;name;manager;...
			if (spot[0] == "OFFICE") { scan_offices += "[c:white]" + spot[1] + "[/c] " + spot[2] + "\r\n"; }
			//MISSION;id;time;key;data;title;...
			if (spot[0] == "MISSION" && spot.Length > 5) { scan_missions += "[c:white]" + spot[5] + "[/c]\r\n"; }
		}

		string scan_data = scan_overview;
		scan_data += "[c:grey]" + GlobalVars.SECTOR_name + "[/c]\r\n";
		scan_data += "<Station Services>\r\n" + scan_services;
		scan_data += "<Station Market Orders>\r\n" + scan_orders;
		scan_data += "<Station Market Items>\r\n" + scan_items;
		scan_data += "<Station University Skills>\r\n" + scan_skills;
		scan_data += "<Station Ships>\r\n" + scan_ships;
		scan_data += "<Station Offices>\r\n" + scan_offices;
		scan_data += "<Station Missions>\r\n" + scan_missions;

		string journal_folder = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/";
		if (!Directory.Exists(journal_folder)) { Directory.CreateDirectory(journal_folder); }
		File.WriteAllText(journal_folder + GlobalVars.PLAYER_STATION_filename, scan_data);
	}

	/// <summary>
	/// Rewrites factions/factions_database.txt. Comment lines stay, and each FACTION line takes the
	/// next faction of the list in load order, in the field order the faction loader reads:
	/// FACTION;parent id;id;name;score;icon;values;description;r,g,b,a.
	/// </summary>
	public void saveFactionData()
	{
		string FactionDataFile = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/factions/factions_database.txt";
		string[] lines = new string[0];
		if (File.Exists(FactionDataFile)) { lines = File.ReadAllLines(FactionDataFile); }

		string save_data = "";
		int faction_count = 0;
		foreach (string line in lines)
		{
			if (line.Split(';')[0] != "FACTION")
			{
				save_data += line + "\r\n";
			}
			else if (faction_count < GlobalVars.PLAYER_factions.Count)
			{
				save_data += factionLine(GlobalVars.PLAYER_factions[faction_count]) + "\r\n";
				faction_count++;
			}
		}
		for (int i = faction_count; i < GlobalVars.PLAYER_factions.Count; i++)
		{
			save_data += factionLine(GlobalVars.PLAYER_factions[i]) + "\r\n";
		}

		File.WriteAllText(FactionDataFile, save_data);
	}



	//##########
	//DOCKING
	//##########

	/// <summary>
	/// What docking at a station or a structure shares: off the galaxy map, the player's docked
	/// state and where the ship docked, and the ship stopped with no target.
	/// </summary>
	void setDockedState(string docked_type, string filename)
	{
		GameObject ship_object = GlobalGUIVars.SHIP_gameobject;
		SHIP ship = ship_object.GetComponent<SHIP>();

		//LEAVE THE GALAXY MAP
		if (GlobalVars.GAME_galaxy_map_on) { MAIN_camera.GO.GetComponent<MAIN_camera>().toggleGalaxyView(); }

		//PLAYER DOCKED STATE
		GlobalVars.PLAYER_isdocked = true;
		GlobalVars.PLAYER_isdocked_type = docked_type;
		GlobalVars.PLAYER_station = filename;
		GlobalVars.PLAYER_STATION_filename = filename;
		GlobalVars.PLAYER_STATION_fullpath_filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + filename;
		GlobalVars.PLAYER_docked_at_position = ship_object.transform.position;

		//SHIP
		ship.SHIP_thrust = 0;
		ship.SHIP_autopilot_target = null;
		ship.SHIP_target = null;
		if (ship.SHIP_is_afterburner) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSHIPafterburner(); }
	}

	/// <summary>
	/// Docks the player inside a station: dock state and station globals, the station interior around
	/// the ship, the station panel with its storage, then the dock-time missions and events and a
	/// save. A re-dock right after a load (first_load_ignore_save) only restores the state.
	/// </summary>
	public void dockInsideStation(string station_filename)
	{
		GameObject ship_object = GlobalGUIVars.SHIP_gameobject;
		SHIP ship = ship_object.GetComponent<SHIP>();
		setDockedState("station", station_filename);
		ship.SHIP_is_docked_at_station = true;
		foreach (GameObject station_object in GameObject.FindGameObjectsWithTag("STATION"))
		{
			if (station_object.GetComponent<STATION>().STATION_filename == station_filename) { ship.SHIP_docked_target = station_object; break; }
		}

		//STATION FILE
		string station_faction = "";
		string station_color = "";
		string station_icon = "";
		string station_interior_seed = "";
		float station_dockfee = 0f;
		// The cargo panel offers the station storage where the station has it; the refinery and
		// fabricator get back what the station kept for them (STORAGE lines tagged REFINERY or
		// FABRICATOR) and catch up on the playtime since stationSave stamped them running.
		PANEL_station station_panel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.GetComponent<PANEL_station>();
		PANEL_refinery refinery = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_refinery.GetComponent<PANEL_refinery>();
		PANEL_fabricator fabricator = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_fabricator.GetComponent<PANEL_fabricator>();
		station_panel.refinery_dock_time_elapsed = station_panel.fabricator_dock_time_elapsed = 0f;
		foreach (string line in File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename))
		{
			string[] spot = line.Split(';');
			if (spot[0] == "SERVICES" && spot[1] == "storage") { MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo.GetComponent<PANEL_cargo>().station_has_storage = bool.Parse(spot[2]); }
			if (spot[0] == "STORAGE" && spot.Length > 4 && spot[4] == "REFINERY") { refinery.grabToRefineryInventory(int.Parse(spot[1]), int.Parse(spot[2])); }
			if (spot[0] == "STORAGE" && spot.Length > 4 && spot[4] == "FABRICATOR") { fabricator.FABRICATOR_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[int.Parse(spot[1])].DBrawdata, int.Parse(spot[2]), 0f, "")); }
			if (spot[0] == "STATION" && spot[1] == "refinery_active_time" && float.Parse(spot[2]) > 0f) { station_panel.refinery_dock_time_elapsed = GlobalVars.PLAYER_playtime - float.Parse(spot[2]); }
			if (spot[0] == "STATION" && spot[1] == "fabricator_active_time" && float.Parse(spot[2]) > 0f) { station_panel.fabricator_dock_time_elapsed = GlobalVars.PLAYER_playtime - float.Parse(spot[2]); }
			if (spot[0] == "STATION" && spot[1] == "faction") { station_faction = spot[2]; }
			if (spot[0] == "STATION" && spot[1] == "color") { station_color = spot[2]; }
			if (spot[0] == "STATION" && spot[1] == "icon") { station_icon = spot[2]; }
			if (spot[0] == "STATION" && spot[1] == "interior_seed") { station_interior_seed = spot[2]; }
			if (spot[0] == "STATION" && spot[1] == "dockfee") { station_dockfee = float.Parse(spot[2]); }
		}
		GlobalVars.PLAYER_station_faction_id = getFactionId(station_faction);

		//STATION INTERIOR, PLACED AROUND THE SHIP
		GameObject station_interior = Instantiate(STATION_interior_prefab, ship_object.transform.position, Quaternion.identity);
		station_interior.name = "STATION_INTERIOR";
		station_interior.tag = "STATION_interior";
		station_interior.GetComponent<STATION_INTERIOR>().STATION_seed = station_interior_seed;
		station_interior.GetComponent<STATION_INTERIOR>().STATION_color = station_color;
		station_interior.GetComponent<STATION_INTERIOR>().STATION_logo_file = station_icon;
		ship.station_interior_go = station_interior;

		//STATION PANEL
		GameObject panel_station = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main;
		panel_station.GetComponent<PANEL_station>().STATION_interior = station_interior;
		panel_station.GetComponent<PANEL_station>().STATION_fullpath_filename = GlobalVars.PLAYER_STATION_fullpath_filename;
		panel_station.GetComponent<PANEL_station>().refinery_has_been_opened = false;
		panel_station.GetComponent<PANEL_station>().fabricator_has_been_opened = false;
		panel_station.SetActive(true);
		panel_station.GetComponent<PANEL_station>().closeAllStationPanels();
		MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().loadStorageFromStation();
		panel_station.GetComponent<PANEL_station>().updateStationPanelData();

		if (!first_load_ignore_save)
		{
			//DOCK FEE
			GlobalVars.PLAYER_credits -= station_dockfee * GlobalVars.SANDBOX_dock_fee_modifier;

			//NEW MISSIONS AND NEWS AT THIS STATION
			MAIN_generator.GO.GetComponent<MAIN_generator>().generateDockedStationMission(0);
			MAIN_event.GO.GetComponent<MAIN_event>().generateDockEventsDelay();
		}

		//ESCORTS WAITING HERE, MISSIONS ENDING HERE
		MAIN_missions.GO.GetComponent<MAIN_missions>().setupMissionObjects("ESCORT", null);
		MAIN_missions.GO.GetComponent<MAIN_missions>().recheckMissions();

		if (GlobalVars.PLAYER_tactical_overlay) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh"); }

		//SAVE ON DOCK
		if (!first_load_ignore_save) { saveTheGameState(); }
		first_load_ignore_save = false;
	}

	/// <summary>
	/// Called by the station panel at the end of its undocking sequence, after it has saved the
	/// station: the ship flies again from where it docked and the interior removes itself.
	/// </summary>
	public void undockFromStation()
	{
		SHIP ship = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>();

		GlobalVars.PLAYER_isdocked = false;
		GlobalVars.PLAYER_isdocked_type = "";

		ship.SHIP_is_docked_at_station = false;
		ship.SHIP_docked_target = null;
		ship.SHIP_thrust = 0;
		ship.SHIP_station_spot = "";
		ship.station_interior_go = null;
		GlobalGUIVars.SHIP_gameobject.transform.position = GlobalVars.PLAYER_docked_at_position;

		//PANELS
		MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.SetActive(false);
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_out";

		if (GlobalVars.PLAYER_tactical_overlay) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh"); }
	}

	/// <summary>
	/// Docks the player inside a structure: dock state, the structure interior built from the
	/// structure file's PART lines (lockboxes filled from their saved cargo), and the structure
	/// panel. A re-dock right after a load only restores the state.
	/// </summary>
	public void dockInsideStructure(string structure_filename, GameObject structure_object)
	{
		GameObject ship_object = GlobalGUIVars.SHIP_gameobject;
		SHIP ship = ship_object.GetComponent<SHIP>();
		STRUCTURE structure = structure_object.GetComponent<STRUCTURE>();
		setDockedState("structure", structure_filename);
		ship.SHIP_docked_target = structure_object;

		//STRUCTURE FILE: MOD copy first, then the save's own structures
		string filename = Application.dataPath + "/MOD/structures/" + structure_filename;
		if (!File.Exists(filename)) { filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures/" + structure_filename; }
		string[] lines = File.ReadAllLines(filename);
		bool structure_btn_undock = true;
		Vector3 fps_start_location = Vector3.zero;

		//INTERIOR
		STRUCTURE_interior.SetActive(true);
		foreach (string line in lines)
		{
			string[] DATA = line.Split(';');
			if (DATA[0] == "STRUCTURE" && DATA[1] == "btn_undock") { structure_btn_undock = bool.Parse(DATA[2]); }

			//PART;prefab id;type;x;y;z;rx;ry;rz;var_a..var_h
			if (DATA[0] == "PART")
			{
				GameObject STRUCT_PART = Instantiate(GlobalPrefabs.INTERIOR_structure_parts[int.Parse(DATA[1])], Vector3.zero, Quaternion.identity);
				STRUCT_PART.transform.SetParent(STRUCTURE_interior.transform, false);
				STRUCT_PART.transform.position = new Vector3(float.Parse(DATA[3]), float.Parse(DATA[4]), float.Parse(DATA[5]));
				STRUCT_PART.transform.eulerAngles = new Vector3(float.Parse(DATA[6]), float.Parse(DATA[7]), float.Parse(DATA[8]));
				STRUCT_PART.name = "PART_" + DATA[1] + "_" + DATA[2];
				STRUCT_PART.tag = "structure_placed_model";

				structure_part_data part = STRUCT_PART.GetComponent<structure_part_data>();
				part.type = DATA[2];
				part.var_a = DATA.Length > 9 ? DATA[9] : "null";
				part.var_b = DATA.Length > 10 ? DATA[10] : "null";
				part.var_c = DATA.Length > 11 ? DATA[11] : "null";
				part.var_d = DATA.Length > 12 ? DATA[12] : "null";
				part.var_e = DATA.Length > 13 ? DATA[13] : "null";
				part.var_f = DATA.Length > 14 ? DATA[14] : "null";
				part.var_g = DATA.Length > 15 ? DATA[15] : "null";
				part.var_h = DATA.Length > 16 ? DATA[16] : "null";
				part.setupSpecials();

				// A lockbox is a crate named by field 9 holding field 12 as "id,qty#id,qty", the
				// layout STRUCTURE.saveStructureLockbox writes back on undock; fields 13 to 15 are
				// its lock, the plot that opens it and the plot value needed.
				if (DATA[2] == "Lockbox")
				{
					STRUCT_PART.tag = "LOCKBOX";
					CRATE lockbox = STRUCT_PART.GetComponent<CRATE>();
					lockbox.CRATE_name = part.var_a;
					lockbox.CRATE_class = "Lockbox";
					lockbox.CRATE_lockbox_islocked = part.var_e;
					lockbox.CRATE_lockbox_plottrigger = part.var_f;
					lockbox.CRATE_lockbox_checkval = part.var_g;
					lockbox.CRATE_inventory.Clear();
					foreach (string lockbox_item in part.var_d.Split('#'))
					{
						string[] lockbox_item_d = lockbox_item.Split(',');
						if (lockbox_item_d.Length == 2)
						{
							lockbox.addToCrateCargo(int.Parse(lockbox_item_d[0]), int.Parse(lockbox_item_d[1]));
						}
					}
				}

				if (part.var_a == "START") { fps_start_location = STRUCT_PART.transform.position; }
			}
		}

		// The first-person view starts 1.5 units above the start part.
		GameObject interior_fps = GameObject.Find("STRUCTURE_INTERIOR/INTERIOR/FPS");
		if (interior_fps != null) { interior_fps.transform.position = new Vector3(fps_start_location.x, fps_start_location.y + 1.5f, fps_start_location.z); }

		//STRUCTURE PANEL
		GameObject panel_structure = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_structure_admin;
		PANEL_structure structure_panel = panel_structure.GetComponent<PANEL_structure>();
		structure_panel.STRUCTURE_gameobject = structure_object;
		structure_panel.STRUCTURE_filename = structure_filename;
		structure_panel.STRUCTURE_icon_filename = structure.STRUCTURE_icon_filename;
		structure_panel.STRUCTURE_faction_id = structure.STRUCTURE_faction_id;
		structure_panel.STRUCTURE_default_scripting_filename = structure.STRUCTURE_default_scripting_filename;
		structure_panel.STRUCTURE_default_scripting_id = structure.STRUCTURE_default_scripting_id;
		structure_panel.STRUCTURE_name_original = structure.STRUCTURE_name;
		structure_panel.STRUCTURE_details_original = structure.STRUCTURE_faction + " " + structure.STRUCTURE_type;
		structure_panel.STRUCTURE_btn_undock = structure_btn_undock;
		structure_panel.STRUCTURE_is_admin = structure.STRUCTURE_admin;
		structure_panel.STRUCTURE_show_UI = true;
		panel_structure.SetActive(true);

		if (GlobalVars.PLAYER_tactical_overlay) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh"); }

		//SAVE ON DOCK
		if (!first_load_ignore_save) { saveTheGameState(); }
		first_load_ignore_save = false;
	}

	/// <summary>
	/// Leaves a structure: the lockboxes are written back to the structure file, the interior parts
	/// go, and the ship flies again from where it docked.
	/// </summary>
	public void undockFromStructure()
	{
		SHIP ship = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>();
		GameObject panel_structure = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_structure_admin;

		//LOCKBOX CONTENTS BACK TO THE STRUCTURE FILE
		panel_structure.GetComponent<PANEL_structure>().STRUCTURE_gameobject.GetComponent<STRUCTURE>().saveStructureLockbox();

		//INTERIOR
		foreach (Transform part in STRUCTURE_interior.transform)
		{
			if (part.gameObject.tag == "structure_placed_model" || part.gameObject.tag == "LOCKBOX") { Destroy(part.gameObject); }
		}
		STRUCTURE_interior.SetActive(false);

		//PLAYER STATE
		GlobalVars.PLAYER_isdocked = false;
		GlobalVars.PLAYER_isdocked_type = "";
		ship.SHIP_docked_target = null;
		ship.SHIP_thrust = 0;
		GlobalGUIVars.SHIP_gameobject.transform.position = GlobalVars.PLAYER_docked_at_position;

		//PANELS
		panel_structure.SetActive(false);
		if (MAIN_scripting.GO.GetComponent<MAIN_scripting>().PANEL_dialog.activeSelf) { MAIN_scripting.GO.GetComponent<MAIN_scripting>().PANEL_dialog.SetActive(false); }
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;

		if (GlobalVars.PLAYER_tactical_overlay) { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh"); }
	}



	//##########
	//GALAXY
	//##########

	/// <summary>
	/// The fewest warp jumps from one sector to another over the warp gates of the loaded galaxy
	/// (the gate lines kept in each sector's SECwarpgates, as MAP_sector's GPS reads them). The same
	/// sector, or one no gate route reaches, gives 0.
	/// </summary>
	public int PATHFINDER_start(int from_id, int to_id)
	{
		if (from_id == to_id) { return 0; }

		// Breadth first: every sector is reached first by its shortest route.
		Dictionary<int, int> jumps = new Dictionary<int, int>();
		Queue<int> sectors_to_check = new Queue<int>();
		jumps[from_id] = 0;
		sectors_to_check.Enqueue(from_id);

		while (sectors_to_check.Count > 0)
		{
			int sector_id = sectors_to_check.Dequeue();
			if (GlobalDatabase.SECITEMS[sector_id] == null) { continue; }

			string[] stuff_warpgates = GlobalDatabase.SECITEMS[sector_id].SECwarpgates.Split(new char[] { '#' });
			foreach (string wgate_data in stuff_warpgates)
			{
				if (wgate_data != "")
				{
					//WARPGATE;id;exit sector file;exit id;...
					string filename_target = wgate_data.Split(new char[] { ';' })[2];
					if (filename_target != "generate")
					{
						int target_id = int.Parse(filename_target.Replace("sector_", "").Replace(".txt", ""));
						if (!jumps.ContainsKey(target_id))
						{
							jumps[target_id] = jumps[sector_id] + 1;
							if (target_id == to_id) { return jumps[target_id]; }
							sectors_to_check.Enqueue(target_id);
						}
					}
				}
			}
		}

		return 0;
	}



	//##########
	//FACTIONS
	//##########

	/// <summary>
	/// The id (1 based, list index + 1) of the faction with this name, or 0 when the player's
	/// faction list has none, which the callers treat as no faction.
	/// </summary>
	public int getFactionId(string faction_name)
	{
		foreach (PLAYER_FACTION faction in GlobalVars.PLAYER_factions)
		{
			if (faction.FACTIONname.ToLower() == faction_name.ToLower()) { return faction.FACTIONid; }
		}
		return 0;
	}

	/// <summary>
	/// A world event between two factions (by list index) moves the player's rating with both of
	/// them by the same amount, held between -10 and 10 like every other rating change.
	/// </summary>
	public void modifyFactionRating(int faction_id_1, int faction_id_2, float rating)
	{
		GlobalVars.PLAYER_factions[faction_id_1].FACTIONscore = Mathf.Clamp(GlobalVars.PLAYER_factions[faction_id_1].FACTIONscore + rating, -10f, 10f);
		if (faction_id_2 != faction_id_1)
		{
			GlobalVars.PLAYER_factions[faction_id_2].FACTIONscore = Mathf.Clamp(GlobalVars.PLAYER_factions[faction_id_2].FACTIONscore + rating, -10f, 10f);
		}
	}



	//##########
	//MERCS
	//##########

	/// <summary>
	/// Hires a merc: the NPC ship file is copied into the save's ships folder with its pilot, level
	/// and faces, the merc joins the active fleet next to the player with the MERC line the loader
	/// reads, and the player data is saved. mode "mission" marks an escort ship of mission_key.
	/// </summary>
	public void hireMerc(string merc_filename, int merc_level, string merc_owner, string mode, int mission_key, string face_1, string face_2)
	{
		string merc_file = "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + merc_filename + ".txt";
		string source_file = Application.dataPath + "/MOD/ships_npc/" + merc_filename;

		//MERC SHIP FILE
		Dictionary<string, string> merc_values = new Dictionary<string, string>();
		merc_values["SHIP_owner"] = merc_owner;
		merc_values["SHIP_level"] = merc_level.ToString();
		if (face_1 != "") { merc_values["SHIP_pilot_face_1"] = face_1; }
		if (face_2 != "") { merc_values["SHIP_pilot_face_2"] = face_2; }
		float merc_payroll = 0f;
		string[] merc_lines = File.ReadAllLines(source_file + ".txt");
		foreach (string line in merc_lines)
		{
			string[] line_split = line.Split(';');
			if (line_split[0] == "SHIP_payroll") { merc_payroll = float.Parse(line_split[1]); }
		}
		File.WriteAllText(Application.dataPath + merc_file, withShipValues(merc_lines, merc_values));
		if (File.Exists(source_file + ".png")) { File.Copy(source_file + ".png", Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + merc_filename + ".png", true); }

		//JOIN THE FLEET
		Vector3 merc_pos = GlobalGUIVars.SHIP_gameobject.transform.position;
		GameObject new_merc = Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
		new_merc.GetComponent<NPC_SHIP>().SHIP_filename = merc_file;
		new_merc.GetComponent<NPC_SHIP>().SHIP_start_position = merc_pos;
		new_merc.GetComponent<NPC_SHIP>().SHIP_is_merc = true;
		new_merc.GetComponent<NPC_SHIP>().SHIP_formation_id = GlobalVars.PLAYER_fleet.Count;
		new_merc.GetComponent<NPC_SHIP>().SHIP_merc_status = "Active";
		new_merc.GetComponent<NPC_SHIP>().SHIP_merc_location = "Active Fleet Member";

		string merc_line = "MERC;" + merc_file + ";Active;Active Fleet Member;" + GlobalVars.PLAYER_sector + ";" + merc_pos.x.ToString("F2") + ";" + merc_pos.y.ToString("F2") + ";" + merc_pos.z.ToString("F2");
		if (mode == "mission")
		{
			new_merc.GetComponent<NPC_SHIP>().MISSION_npc = true;
			new_merc.GetComponent<NPC_SHIP>().MISSION_key = mission_key;
			new_merc.GetComponent<NPC_SHIP>().MISSION_mode = mode;
			new_merc.GetComponent<NPC_SHIP>().MISSION_ship_owner = merc_owner;
			merc_line += ";" + mission_key.ToString() + "#" + mode + "#" + merc_owner;
		}
		GlobalVars.PLAYER_fleet.Add(new PLAYER_FLEET(new_merc, merc_line));

		//PANELS
		if (PANEL_fleet.GO != null) { PANEL_fleet.GO.GetComponent<PANEL_fleet>().loadFleetList(); }
		if (GlobalVars.PLAYER_isdocked && GlobalVars.PLAYER_isdocked_type == "station")
		{
			MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.GetComponent<PANEL_station>().showMercList();
		}
		if (mode == "mission")
		{
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("escort_ship.png", merc_owner + " has joined your fleet.", "Escort " + merc_owner + " safely to the destination of the mission.");
		}
		else
		{
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
			GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			msgbox.SetActive(true);
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = merc_owner + " has joined your Fleet.";
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have hired " + merc_owner + " as a mercenary. They will follow your active fleet and collect their payroll every pay period.";
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "merc_activated.png";
			msgbox.GetComponent<PANEL_msgbox>().updateMsg();

			// The payroll matches the lounge: base payroll times level, less the player's merc buff.
			float payroll = (merc_payroll * merc_level) - (merc_payroll * GlobalVars.PLAYER_buff_merc_cost);
			GameObject panel_lounge = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_lounge;
			panel_lounge.GetComponent<PANEL_lounge>().updateMercLog("HIRED", merc_level.ToString(), merc_owner, payroll.ToString("F0"), GlobalVars.SECTOR_name);
			panel_lounge.GetComponent<PANEL_lounge>().showMercsList();
		}

		savePlayerData();
	}



	//##########
	//LAW
	//##########

	/// <summary>
	/// Law ships answer an attack on a station, structure or NPC: law_level ships at most are in the
	/// sector at a time (the callers ask 5 for a station, 10 for a structure or NPC), each spawned
	/// near the victim in the victim's faction with the attacker as target, the way the scripts'
	/// SPAWN_LAW command sets up a law ship.
	/// </summary>
	public void lawEnforcement(int law_level, GameObject law_target, GameObject law_attacker)
	{
		int law_faction_id = 0;
		string law_faction = "";
		if (law_target.tag == "STATION") { law_faction_id = law_target.GetComponent<STATION>().STATION_faction_id; law_faction = law_target.GetComponent<STATION>().STATION_faction; }
		if (law_target.tag == "STRUCTURE") { law_faction_id = law_target.GetComponent<STRUCTURE>().STRUCTURE_faction_id; law_faction = law_target.GetComponent<STRUCTURE>().STRUCTURE_faction; }
		if (law_target.tag == "NPC_SHIP") { law_faction_id = law_target.GetComponent<NPC_SHIP>().SHIP_faction_id; law_faction = law_target.GetComponent<NPC_SHIP>().SHIP_faction; }

		//LAW SHIPS: the war capable ships of the npc ship table
		List<string> law_ships = new List<string>();
		foreach (string line in File.ReadAllLines(Application.dataPath + "/MOD/objects/ships_npc_database.txt"))
		{
			string[] line_val = line.Replace("\t", "").Split(new[] { ";" }, StringSplitOptions.None);
			if (line_val[0] == "NPCSHIP" && bool.Parse(line_val[3]) == true) { law_ships.Add(line_val[2]); }
		}

		int ship_level = Mathf.Clamp(Mathf.RoundToInt(GlobalVars.SECTOR_level), 1, 10);
		while (GlobalVars.SECTOR_cop_count < law_level && law_ships.Count > 0)
		{
			GlobalVars.SECTOR_cop_count++;
			GameObject new_ship = Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
			new_ship.GetComponent<NPC_SHIP>().SHIP_filename = law_ships[UnityEngine.Random.Range(0, law_ships.Count)];
			new_ship.GetComponent<NPC_SHIP>().SHIP_start_position = law_target.transform.position + UnityEngine.Random.onUnitSphere * 500f;
			new_ship.GetComponent<NPC_SHIP>().SHIP_faction_id = law_faction_id;
			new_ship.GetComponent<NPC_SHIP>().SHIP_faction = law_faction;
			new_ship.GetComponent<NPC_SHIP>().SHIP_level = ship_level;
			new_ship.GetComponent<NPC_SHIP>().SHIP_is_law = true;
			new_ship.GetComponent<NPC_SHIP>().SHIP_target = law_attacker;
			new_ship.GetComponent<NPC_SHIP>().SHIP_attacked_by = law_attacker;
			new_ship.GetComponent<NPC_SHIP>().SHIP_is_attacking = true;
		}

		if (GlobalVars.PLAYER_tactical_overlay == true)
		{
			MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
		}
	}



	//##########
	//BUG REPORT
	//##########

	/// <summary>
	/// Opens the message box in EMAIL_ERROR mode; its SEND EMAIL button mails the loading log and
	/// the save's error log held in MSGBOX_value_1.
	/// </summary>
	public void bugReportPanel()
	{
		string error_log_file = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/error_log.txt";
		string report = "Version: " + GlobalVars.VERSION_build_number + "\n" + GlobalVars.GAME_loading_log + "\n";
		if (File.Exists(error_log_file)) { report += File.ReadAllText(error_log_file); }

		GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
		msgbox.SetActive(true);
		msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Send a Bug Report";
		msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Something went wrong? Send the game's loading and error logs by email so the problem can be found and fixed. Describe what you were doing when it happened.";
		msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "bug_report.png";
		msgbox.GetComponent<PANEL_msgbox>().MSGBOX_mode = "EMAIL_ERROR";
		msgbox.GetComponent<PANEL_msgbox>().MSGBOX_value_1 = report;
		msgbox.GetComponent<PANEL_msgbox>().updateMsg();
	}



	//##########
	//HELPERS
	//##########

	// FACTION;parent id;id;name;score;icon;values;description;r,g,b,a
	private string factionLine(PLAYER_FACTION faction)
	{
		return "FACTION;" + faction.FACTIONparentid.ToString() + ";" + faction.FACTIONid.ToString() + ";" + faction.FACTIONname + ";" + faction.FACTIONscore.ToString() + ";" + faction.FACTIONiconfilename + ";" + faction.FACTIONvalues + ";" + faction.FACTIONdescription + ";" + colorToString(faction.FACTIONcolor, ",");
	}

	private string colorToString(Color color, string separator)
	{
		return color.r.ToString() + separator + color.g.ToString() + separator + color.b.ToString() + separator + color.a.ToString();
	}

	// Only these subclasses carry a mobility modifier (the garage sets it); any other is 0.
	private float moduleMobilityModifier(GameObject module, string subclass)
	{
		if (subclass == "GUN") { return module.GetComponent<script_module_gun>().MODULE_mobility_modifer; }
		if (subclass == "LASER") { return module.GetComponent<script_module_laser>().MODULE_mobility_modifer; }
		if (subclass == "BEAM") { return module.GetComponent<script_module_beam>().MODULE_mobility_modifer; }
		if (subclass == "LAUNCHER") { return module.GetComponent<script_module_launcher>().MODULE_mobility_modifer; }
		if (subclass == "MINER") { return module.GetComponent<script_module_miner>().MODULE_mobility_modifer; }
		if (subclass == "SALVAGER") { return module.GetComponent<script_module_salvager>().MODULE_mobility_modifer; }
		if (subclass == "TRACTOR") { return module.GetComponent<script_module_tractor>().MODULE_mobility_modifer; }
		if (subclass == "TORPEDO") { return module.GetComponent<script_module_torpedo>().MODULE_mobility_modifer; }
		if (subclass == "ECM") { return module.GetComponent<script_module_ecm>().MODULE_mobility_modifer; }
		return 0f;
	}

	// A merc's progress (level, xp, loyalty, morale) lives in its own ship file in the save. A merc
	// just hired has not read its file yet (its Start sets level 1), so its file is kept as written.
	private void saveMercShipData(string merc_file, NPC_SHIP merc)
	{
		string merc_path = Application.dataPath + merc_file;
		if (!File.Exists(merc_path) || merc.SHIP_level == 0) { return; }

		Dictionary<string, string> merc_values = new Dictionary<string, string>();
		merc_values["SHIP_level"] = merc.SHIP_level.ToString();
		merc_values["SHIP_xp"] = merc.SHIP_xp.ToString();
		merc_values["SHIP_next_level_xp"] = merc.SHIP_next_level_xp.ToString();
		merc_values["SHIP_loyalty"] = merc.SHIP_loyalty.ToString();
		merc_values["SHIP_morale"] = merc.SHIP_morale.ToString();

		File.WriteAllText(merc_path, withShipValues(File.ReadAllLines(merc_path), merc_values));
	}

	/// <summary>
	/// A ship file's text with the given "key;value" lines rewritten in place and the keys it
	/// lacked added at the end; every other line is kept.
	/// </summary>
	string withShipValues(string[] lines, Dictionary<string, string> values)
	{
		string ship_data = "";
		foreach (string line in lines)
		{
			string[] line_split = line.Split(';');
			if (values.ContainsKey(line_split[0]))
			{
				ship_data += line_split[0] + ";" + values[line_split[0]] + "\r\n";
				values.Remove(line_split[0]);
			}
			else
			{
				ship_data += line + "\r\n";
			}
		}
		foreach (KeyValuePair<string, string> value in values)
		{
			ship_data += value.Key + ";" + value.Value + "\r\n";
		}
		return ship_data;
	}

} //END MAIN VARS CLASS
