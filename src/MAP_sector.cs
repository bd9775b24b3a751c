/*
 * Runs one sector marker on the galaxy map. It draws lines to neighbouring sectors from its
 * warpgate string, keeps a screen-space HUD label updated, and plans GPS routes for the player's
 * ship. Start schedules the line build and creates the HUD label. Update moves the marker,
 * refreshes line endpoints, scrolls the texture of GPS lines leaving the player's sector, and
 * picks the label colour. A click selects the sector and calls SetGPS, which searches paths from
 * the player's sector through warpgate data in GlobalDatabase.SECITEMS. shortestRoute writes the
 * chosen path to the ship, then calls makeGreenLineGPSRoute on every sector to recolour all lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MAP_sector : MonoBehaviour {

	public int MAP_sector_id;
	public int MAP_sector_fid;
	public string MAP_sector_name;
	public float MAP_sector_level;
	public string MAP_sector_faction;
	public string MAP_sector_filename;
	public Vector3 MAP_sector_position;
	/// <summary>
	/// '#'-separated warpgate entries, each with ';'-separated fields; field 1 is parsed as an id
	/// and field 2 is a target filename such as "sector_12.txt" or "generate".
	/// </summary>
	public string MAP_sector_warpgates;
	public string MAP_sector_details;
	public Material MAP_line_material;
	public GameObject MAP_camera;
	public GameObject MAP_hud_item;
	public GameObject GALAXY_UI_map;
	public GameObject GALAXY_UI_map_hud_item;
	public Vector3 GALAXY_UI_pos;
	/// <summary>
	/// Complete comma-separated routes collected by pathfinderGPS and emptied by shortestRoute once
	/// it has picked one.
	/// </summary>
	public List<string> paths_found = new List<string>();
	public ParticleSystem starflare;
	public int GPS_path_counter;
	public bool MAP_unexplored_mouseover;

	// Name Set UI
	public Text MAP_name;
	public Text MAP_id;
	public Text MAP_security_lvl;
	public Text MAP_gps_details;
	public Text MAP_selector_info;

	public int newfrom_id;
	public string newpath;

	/// <summary>
	/// Parallel lists: createWarpGateLinesDelay adds a line and its target sector together, so
	/// lines[i] runs to warpgate_line_to[i].
	/// </summary>
	public List<LineRenderer> lines = new List<LineRenderer>();
	public List<GameObject> warpgate_line_to = new List<GameObject>();

	public GameObject PANEL_system;

	public Color blank_line_color;
	public Color default_line_color;
	public Color gps_line_color;

	public GameObject[] warpgate_indicators;

	public Vector3 start_position;

	public Vector2 shifter;
	/// <summary>
	/// Scroll offset for GPS lines; it runs from 0.05 down to 0 and restarts, giving one cycle per
	/// second.
	/// </summary>
	public float line_timer;

	/// <summary>
	/// Set by makeGreenLineGPSRoute when this sector is unexplored but a warpgate neighbour is
	/// explored; it lets the sector be selected and targeted anyway.
	/// </summary>
	public bool proxy_explored;

	// Use this for initialization
	void Start () {
		proxy_explored = false;
		// Recorded before any lerping, so the 3D map mode can always return to the authored
		// height.
		start_position = transform.position;
		newfrom_id = 0;
		line_timer = 0.05f;

	    newpath = "0";
	    GPS_path_counter = 0;
	    paths_found.Clear();

		// Only schedules the build; the lines appear half a second later.
		createWarpGateLines();

		// Setup Line Colors
		blank_line_color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		default_line_color = new Color(0.0f, 0.4f, 0.4f, 0.5f);
		gps_line_color = Color.magenta;

		createGalaxyHud();

		// The camera starts on the sector whose filename matches the player's current sector.
		if (GlobalVars.PLAYER_sector == MAP_sector_filename)
		{
			MAP_camera.GetComponent<MAP_camera>().target = gameObject;
		}
	}

	// Update is called once per frame
	void Update () {

		// Pin map stuff
		line_timer -= (Time.deltaTime * 0.05f);

		// The timer falls by 0.05 per second, so it drops below zero about once a second and is
		// reset to 0.05.
		if (line_timer < 0.0f)
		{
			line_timer = 0.05f;
		}

		// 2D Map Positioning
		if (GlobalVars.GAME_OPTIONS_3D_map == false)
		{
			// Each frame the marker moves a quarter of its remaining distance; in 2D mode y heads
			// to 0, e.g. 40, 30, 22.5 and so on.
			transform.position = Vector3.Lerp(transform.position, new Vector3(start_position.x, 0.0f, start_position.z), 0.25f);
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, start_position, 0.25f);
		}

		if (GlobalVars.GAME_galaxy_map_on == true)
		{
			// cnt counts only non-null lines and is used as the index into warpgate_line_to.
			int cnt = 0;

			foreach (LineRenderer line in lines)
			{
				if (line != null)
				{
					line.SetPosition(0, gameObject.transform.position);
					line.SetPosition(1, warpgate_line_to[cnt].transform.position);

					// Only magenta lines leaving the player's own sector get the scrolling texture
					// offset.
					if (GlobalVars.PLAYER_sector_id == MAP_sector_id && line.GetComponent<LineRenderer>().startColor == gps_line_color)
					{
						shifter = new Vector2(line_timer, 0.0f);
						line.GetComponent<LineRenderer>().material.SetTextureOffset("_MainTex", shifter);
					}

					cnt++;
				}
			}
		}

		// The label shows while the map is open and the sector is explored, unexplored sectors are
		// set to show, or the mouse is over it; otherwise the else branch hides it and resets the
		// mouseover flag.
		if (GlobalVars.GAME_galaxy_map_on == true && (GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == true || GlobalVars.SANDBOX_galaxy_show_unexplored == 1 || MAP_unexplored_mouseover == true))
		{
			if (GALAXY_UI_map_hud_item.activeSelf == false)
			{
				GALAXY_UI_map_hud_item.SetActive(true);
			}

			GALAXY_UI_pos = MAP_camera.GetComponent<Camera>().WorldToScreenPoint(transform.position);

			// A positive z means the point is in front of the camera; points behind it are parked
			// at (-100, -100), off screen.
			if (GALAXY_UI_pos.z > 0.0f)
			{
				GALAXY_UI_map_hud_item.transform.position = new Vector3(GALAXY_UI_pos.x, GALAXY_UI_pos.y, 0.0f);
			}
			else
			{
				GALAXY_UI_map_hud_item.transform.position = new Vector3(-100.0f, -100.0f, 0.0f);
			}

			// This overwrites the name-plus-level text from createGalaxyHud with the name alone.
			MAP_sector_details = MAP_sector_name;

			// Later assignments take priority: cyan for the player's sector, magenta for the GPS
			// destination, white otherwise; the lime rules below can still replace any of these.
			if (GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == true)
			{
				if (GlobalVars.PLAYER_sector_id == MAP_sector_id)
				{
					if (MAP_camera.GetComponent<MAP_camera>().target_home != gameObject)
					{
						MAP_camera.GetComponent<MAP_camera>().target_home = gameObject;
					}

					GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().var_name.text = "<color='cyan'><size='25'>" + MAP_sector_details + "</size></color>";
				}
				else if (GlobalGUIVars.SHIP_gameobject != null && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_path != "" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_destination_id == MAP_sector_id)
				{
					GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().var_name.text = "<color='magenta'>" + MAP_sector_details + "</color>";
				}
				else
				{
					if (GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().var_name.text != "<color='white'><size='16'>" + MAP_sector_details + "</size></color>")
					{
						GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().var_name.text = "<color='white'><size='16'>" + MAP_sector_details + "</size></color>";
					}
				}
			}
			else
			{
				// Unexplored sectors get an empty label, unless the mouseover rule below fills it
				// in.
				GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().var_name.text = "";
			}

			if (GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == true && GlobalVars.SANDBOX_pilot_gamemode == 1 && GlobalDatabase.SECITEMS[MAP_sector_id].SECgamemode_data == "clear")
			{
				GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().var_name.text = "<color='lime'><size='25'>" + MAP_sector_details + "</size></color>";
			}

			// The warp drive box appears only for the selected sector when the ship can hyperwarp,
			// is not docked, and is not already in that sector.
			if (GlobalVars.GAME_selected_map_sector == MAP_sector_id && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_hyperwarp_capable == true && GlobalVars.PLAYER_isdocked == false && GlobalVars.PLAYER_sector_id != MAP_sector_id)
			{
				if (GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().warp_drive.activeSelf == false)
				{
					// showWarpDriveBox runs only while the box is inactive, not every frame.
					GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().showWarpDriveBox();
				}
			}
			else
			{
				GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().warp_drive.SetActive(false);
			}

			if (MAP_unexplored_mouseover == true)
			{
				if (GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().var_name.text != "<color='lime'><size='16'>" + MAP_sector_details + "</size></color>")
				{
					GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().var_name.text = "<color='lime'><size='16'>" + MAP_sector_details + "</size></color>";
				}
			}
		}
		else
		{
			MAP_unexplored_mouseover = false;
			GALAXY_UI_map_hud_item.SetActive(false);
		}
	}

	/// <summary>
	/// Creates the label under GALAXY_UI_map and links it back to this sector object and its id.
	/// </summary>
	public void createGalaxyHud()
	{
		// Level is formatted to one decimal, so "Name" with level 4 becomes "Name\n4.0".
		MAP_sector_details = MAP_sector_name + "\n" + MAP_sector_level.ToString("F1");

		GameObject temp_map_hud = Instantiate(MAP_hud_item) as GameObject;
		temp_map_hud.transform.SetParent(GALAXY_UI_map.transform, false);
		temp_map_hud.GetComponent<list_galaxy_map_item>().var_name.text = MAP_sector_details;
		temp_map_hud.GetComponent<list_galaxy_map_item>().MAP_sector = gameObject;
		temp_map_hud.GetComponent<list_galaxy_map_item>().var_sector_id = MAP_sector_id;

		GALAXY_UI_map_hud_item = temp_map_hud;
	}

	public void clickMouse()
	{
		clickMouseMode("");
	}

	/// <summary>
	/// The "searchlist" mode skips the mouse-over-UI check so a click from a search list still goes
	/// through.
	/// </summary>
	public void clickMouseMode(string mode)
	{
		PANEL_system = GameObject.Find("panel_SHIP_SYSTEM");

		if (MAIN_gui.checkMouseOverUI() == false || mode == "searchlist")
		{
			// Holding left Control also centres and focuses the map camera on this sector.
			if (Input.GetKey(KeyCode.LeftControl) == true)
			{
				MAP_camera.GetComponent<MAP_camera>().target = gameObject;
				MAP_camera.GetComponent<MAP_camera>().cam_is_focused = true;
			}

			GPS_path_counter = 500;

			// A second click on the already selected sector acts on the GPS; the first click only
			// selects it and plans a route.
			if (GlobalVars.GAME_selected_map_sector == MAP_sector_id)
			{
				if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on == false)
				{
					// With the GPS off and the sector reachable (explored directly or through a
					// neighbour), the click turns the GPS on and stops here.
					if (proxy_explored == true || GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == true)
					{
						PANEL_system.GetComponent<PANEL_system>().toggleGPS();
						return;
					}
				}

				if (proxy_explored == false && GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == false)
				{
					print(GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored);
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_gps_off.png", "GPS Autopilot Error", "Your GPS computer does not have the required warpgate information to travel to this location. You cannot use your GPS to travel through unexplored sectors.");
				}

				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_mode = "Ready";
			}
			else
			{
				// Selecting an unreachable sector still selects it, but no route is planned.
				GlobalVars.GAME_selected_map_sector = MAP_sector_id;

				if (GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == true || proxy_explored == true || GlobalVars.SANDBOX_galaxy_show_unexplored == 1)
				{
					SetGPS();
					// clickDelay runs half a second later and sets the ship's GPS mode to "Ready"
					// if the GPS is on by then.
					Invoke("clickDelay", 0.5f);
				}
			}
		}
	}

	public void clickRightMouse()
	{
		// A right click only focuses the camera on this sector, and only when the mouse is not
		// over UI.
		PANEL_system = GameObject.Find("panel_SHIP_SYSTEM");

		if (MAIN_gui.checkMouseOverUI() == false)
		{
			MAP_camera.GetComponent<MAP_camera>().target = gameObject;
			MAP_camera.GetComponent<MAP_camera>().cam_is_focused = true;
		}
	}

	public void clickDelay()
	{
		if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on == true)
		{
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_mode = "Ready";
		}
	}

	/// <summary>
	/// Lines of the player's current sector become green and 20 wide; all other sectors' lines get
	/// the default colour and width 10.
	/// </summary>
	public void checkForNeighbors()
	{
		if (GlobalVars.PLAYER_sector == MAP_sector_filename)
		{
			foreach (LineRenderer line in lines)
			{
				if (line != null)
				{
					line.startColor = Color.green;
					line.endColor = Color.green;
					line.startWidth = 20.0f;
					line.endWidth = 20.0f;
				}
			}
		}
		else
		{
			foreach (LineRenderer line in lines)
			{
				if (line != null)
				{
					line.startColor = default_line_color;
					line.endColor = default_line_color;
					line.startWidth = 10.0f;
					line.endWidth = 10.0f;
				}
			}
		}
	}

	/// <summary>
	/// Restyles this sector's lines for the current GPS route; shortestRoute calls it on every
	/// sector, so each sector only needs to handle lines that start at itself.
	/// </summary>
	public void makeGreenLineGPSRoute()
	{
		// Turn off previous GPS route
		foreach (LineRenderer line in lines)
		{
			if (line != null)
			{
				// Lines of explored sectors fade from a solid start colour to transparent, green
				// for the player's sector; unexplored sectors' lines are made fully transparent.
				if (GlobalVars.PLAYER_sector == MAP_sector_filename)
				{
					if (GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == true)
					{
						line.startColor = Color.green;
						line.endColor = blank_line_color;
					}
					else
					{
						line.startColor = blank_line_color;
						line.endColor = blank_line_color;
					}
				}
				else
				{
					// Check if explored
					if (GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == true)
					{
						line.startColor = default_line_color;
						line.endColor = blank_line_color;
					}
					else
					{
						// Turn off the lines that cannot be seen
						line.startColor = blank_line_color;
						line.endColor = blank_line_color;
					}
				}

				line.startWidth = 20.0f;
				line.endWidth = 20.0f;
			}
		}

		// Get SHIP_gps_path
		string sectorpath = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_path;

		// For path "3,7,9", sector 7 finds itself at index 1 and highlights
		// "galaxy_map_line_7to9"; the last entry keeps target_id at -1.
		if (sectorpath != "" && sectorpath != null)
		{
			string[] list_of_parsed = sectorpath.Split(new char[]{','});

			for (int i = 0; i < list_of_parsed.Length; i++)
			{
				int parsed_int = int.Parse(list_of_parsed[i]);

				// Ready the target value
				int target_id = -1;

				if (i < list_of_parsed.Length -1)
				{
					target_id = int.Parse(list_of_parsed[i + 1]);
				}

				if (MAP_sector_id == parsed_int)
				{
					// Lines are found by the name createWarpGateLinesDelay gives them, and the
					// loop stops at the first match for this sector.
					GameObject galaxy_line = GameObject.Find("galaxy_map_line_" + MAP_sector_id.ToString() + "to" + target_id.ToString());
					if (galaxy_line != null)
					{
						galaxy_line.GetComponent<LineRenderer>().startColor = gps_line_color;
						galaxy_line.GetComponent<LineRenderer>().endColor = gps_line_color;
						galaxy_line.GetComponent<LineRenderer>().startWidth = 50.0f;
						galaxy_line.GetComponent<LineRenderer>().endWidth = 50.0f;
					}
					break;
				}
			}
		}

		// An unexplored sector checks its warpgate targets, and the first explored one sets
		// proxy_explored on both the sector and its HUD item.
		if (GlobalDatabase.SECITEMS[MAP_sector_id].SECexplored == false)
		{
			string[] stuff_warpgates = MAP_sector_warpgates.Split(new char[] { '#' });

			// The last '#' segment is not examined by this loop.
			for (int x = 0; x < (int)(stuff_warpgates.Length-1); x++)
			{
				string wgate_data = stuff_warpgates[x];

				if (wgate_data != "")
				{
					string[] split1 = wgate_data.Split(new char[] { ';' });

					string filename_target = split1[2];
					filename_target = filename_target.Replace("sector_", "");
					filename_target = filename_target.Replace(".txt", "");

					// "generate" entries have no numeric sector and are skipped.
					if (filename_target != "generate")
					{
						int target_id = int.Parse(filename_target);

						if (GlobalDatabase.SECITEMS[target_id].SECexplored == true)
						{
							proxy_explored = true;
							GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>().proxy_explored = proxy_explored;
							break;
						}
					}
				}
			}
		}
	}

	public void createWarpGateLines()
	{
		// The target search by tag and line name runs half a second after Start rather than during
		// it.
		Invoke("createWarpGateLinesDelay", 0.5f);
	}

	public void createWarpGateLinesDelay()
	{
		char[] c = new char[1];
		c[0] = '#';

		string[] split2 = MAP_sector_warpgates.Split(c);

		// Every segment is visited; empty ones, such as after a trailing '#', are skipped below.
		for (int i = 0; i <= (int)(split2.Length - 1); i++)
		{
			string wgate_data = split2[i];

			if (wgate_data != "")
			{
				char[] c2 = new char[1];
				c2[0] = ';';

				string[] split1 = wgate_data.Split(c2);

				string filename_target = split1[2];
				int wgate_target_id = int.Parse(split1[1]);

				GameObject sector_target = null;

				// The target is matched by the filename in field 2, not by the id parsed from
				// field 1.
				foreach (GameObject sector in GameObject.FindGameObjectsWithTag("GALAXY_SECTOR"))
				{
					if (sector.GetComponent<MAP_sector>().MAP_sector_filename == filename_target)
					{
						sector_target = sector;
						break;
					}
				}

				if (sector_target != null)
				{
					// Names run from this sector to the target, so a repeated entry adds nothing,
					// while the reverse line from the other sector has its own name.
					if (GameObject.Find("galaxy_map_line_" + MAP_sector_id.ToString() + "to" + sector_target.GetComponent<MAP_sector>().MAP_sector_id.ToString()) == null)
					{
						// Add to line-to list
						warpgate_line_to.Add(sector_target);

						// Create the line
						LineRenderer line = new GameObject().AddComponent<LineRenderer>();
						lines.Add(line);

						line.startWidth = 50.0f;
						line.endWidth = 50.0f;
						line.positionCount = 2;
						line.SetPosition(0, gameObject.transform.position);
						line.SetPosition(1, sector_target.transform.position);
						line.gameObject.name = "galaxy_map_line_" + MAP_sector_id.ToString() + "to" + sector_target.GetComponent<MAP_sector>().MAP_sector_id.ToString();
						line.gameObject.tag = "GALAXY_LINE";
						// Layer 13 and the galaxy_objects parent group the line with the other
						// galaxy map objects; Update keeps its endpoints current.
						line.gameObject.layer = 13;
						line.material = MAP_line_material;
						line.transform.SetParent(MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_objects.transform, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the ship's route and destination first, so a failed search or clicking the player's
	/// own sector leaves the ship without a route.
	/// </summary>
	public void SetGPS() 
	{
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_path = "";
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_destination_id = -1;

		if (GlobalVars.PLAYER_sector_id != MAP_sector_id) 
		{
			int from = GlobalVars.PLAYER_sector_id;
			int to = MAP_sector_id;

			// The search starts from the player's sector id, and each recursive step appends one
			// sector to this comma-separated string.
			string path = from.ToString();

			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_destination_id = to;

			GPS_path_counter = 500;
			pathfinderGPS(from, MAP_sector_id, path);
			shortestRoute();
		}
		
		if (MAIN_gui.checkMouseOverUI() == false)
		{
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		}			

		GPS_path_counter = 500;
	}


	/// <summary>
	/// Depth-first search over warpgates, adding complete routes to paths_found; it never revisits
	/// a sector already in the current path, which keeps it from looping.
	/// </summary>
	public void pathfinderGPS (int from_id, int to_id, string path)
	{
		string[] stuff_warpgates = GlobalDatabase.SECITEMS[from_id].SECwarpgates.Split(new char[] { '#' });

		// split1 holds the sectors already on this path, checked before each step.
		string[] split1 = path.Split(new char[]{','});

		if (stuff_warpgates.Length >= 1)
		{
			for (int x = 0; x < (int)(stuff_warpgates.Length); x++)
			{
				string wgate_data = stuff_warpgates[x];

				if (wgate_data != "")
				{
					string[] temp_split = wgate_data.Split(new char[]{';'});

					string filename_target = temp_split[2];

					if (filename_target != "generate")
					{
						bool DONOTCHECK = false;
						int target_id = int.Parse(filename_target.Replace("sector_", "").Replace(".txt", ""));

						string route = path + "," + target_id.ToString();

						string[] split = route.Split(new char[]{','});

						// Example: with path "3,7", a gate back to 3 is skipped, while a gate to 9
						// is explored as "3,7,9".
						for (int i = 0; i < split1.Length; i++)
						{
							int parse = int.Parse(split1[i]);

							if (target_id == parse)
							{
								DONOTCHECK = true;
								break;
							}
						}

						if (DONOTCHECK == false)
						{
							// Check if its found target
							if (target_id == to_id)
							{
								paths_found.Add(route);
								GPS_path_counter = (int)split.Length;
								return;
							}
							else
							{
								pathfinderGPS(target_id, to_id, route);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks the shortest recorded route that only passes through explored sectors, unless the
	/// world options allow unexplored ones, and stores it on the ship.
	/// </summary>
	public void shortestRoute()
	{
		// Save the paths
		if (paths_found.Count > 0)
		{
			string short_one = "";

			// Shortness is measured by the string's character count: "3,7,9" (5 characters) beats
			// "3,12,9" (6).
			for (int i = 0; i < (int)paths_found.Count; i++)
			{
				string route_i = paths_found[i];
				string[] split = route_i.Split(new char[]{','});

				bool available = true;
				int value = 0;

				foreach (string s in split)
				{
					value = int.Parse(s);

					// One unexplored sector anywhere on the route, start included, rules the route
					// out.
					if (GlobalDatabase.SECITEMS[value].SECexplored == false)
					{
						available = false;
						break;
					}
				}

				if (GlobalVars.WORLD_OPTIONS_show_unexplored_sectors == true)
				{
					available = true;
				}

				if (route_i != "" & available == true)
				{
					if (route_i.Length < short_one.Length || short_one == "")
					{
						short_one = route_i;
					}
				}
			}

			if (short_one != "")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_path = short_one;
			}
			else
			{
				// If no route qualifies, the destination and path are cleared and the pilot is
				// told the GPS cannot route there.
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_destination_id = -1;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_path = "";
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_gps_off.png", "GPS Autopilot Error", "Your GPS computer does not have the required warpgate information to travel to this location. You cannot use your GPS to travel through unexplored sectors.");
			}

			// Clear the found paths
			paths_found.Clear();

			// The ship system panel is told to refresh via SendMessage("setPanelData") so it shows
			// the new route.
			PANEL_system = GameObject.Find("panel_SHIP_SYSTEM");
			PANEL_system.SendMessage("setPanelData");
		}

		// The recolouring runs even when no routes were found, so old GPS highlights are cleared
		// too.
		foreach (GameObject sector in GameObject.FindGameObjectsWithTag("GALAXY_SECTOR"))
		{
			sector.GetComponent<MAP_sector>().makeGreenLineGPSRoute();
		}
	}
}
