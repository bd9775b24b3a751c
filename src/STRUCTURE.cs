/*
 * Runs one placed structure in a sector. LoadStructureData reads its semicolon-separated
 * definition file into the public fields and builds its model, slots, modules and cargo, and Start
 * then schedules connectPower so generators can feed nearby structures. Update integrates power
 * each frame and, only while powered, spawns traffic, tracks aggression and looks for raiders.
 * takeDamage applies resistances, spreads aggression to neighbours within 1000 units, calls
 * raiders or law enforcement and, once hp falls below zero, scatters drops and crates before
 * destroying the object. A finished upgrade on a Station type ends in upgradeToStation, which
 * writes a new station file, registers it on the map and in GlobalDatabase, and removes this
 * structure.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Linq;


/// <summary>
/// Most public fields are filled from the definition file or by other structures. Start's defaults
/// survive only for keys the file does not set, because LoadStructureData runs after them.
/// </summary>
public class STRUCTURE : MonoBehaviour
{
	/// <summary>
	/// Used by role in this class: element 1 is the normal look and element 2 the look while an
	/// upgrade is pending.
	/// </summary>
	public Material[] STRUCTURE_materials;
	public SphereCollider STRUCTURE_collider;
	public int STRUCTURE_id;
	public string STRUCTURE_filename;
	public string STRUCTURE_filename_raw;
	public string STRUCTURE_icon_filename;
	public string STRUCTURE_name;
	public string STRUCTURE_type;
	public string STRUCTURE_desc;
	public string STRUCTURE_class;
	public string STRUCTURE_owner;
	public string STRUCTURE_faction;
	public int STRUCTURE_faction_id;
	public string STRUCTURE_color;
	public int STRUCTURE_level;
	/// <summary>
	/// Index into STRUCTURE_models. It also picks the model whose MODSLOT children are cleared at
	/// the start of the next load.
	/// </summary>
	public int STRUCTURE_model_prefab_id;
	public float STRUCTURE_max_hp;
	public float STRUCTURE_hp;
	public string STRUCTURE_effect;
	public float STRUCTURE_effect_range;
	public float STRUCTURE_effect_value;
	public int STRUCTURE_line_id;
	public int STRUCTURE_max_traffic;
	public int STRUCTURE_current_traffic;
	/// <summary>
	/// Scaled seconds since the last traffic spawn; going past 60 spawns cars.
	/// </summary>
	public float STRUCTURE_timer_traffic;
	public float STRUCTURE_impact_resistance;
	public float STRUCTURE_energy_resistance;
	public float STRUCTURE_explosive_resistance;
	/// <summary>
	/// Counts down by one per hit in takeDamage, not by time. Below zero a raider structure may
	/// call for backup, and the counter restarts from STRUCTURE_spawn_timer_max.
	/// </summary>
	public float STRUCTURE_spawn_timer;
	public float STRUCTURE_spawn_timer_max;
	public float STRUCTURE_cargo_max;
	/// <summary>
	/// Value of PLAYER_playtime at which a pending upgrade completes; while playtime is lower, the
	/// structure counts as upgrading.
	/// </summary>
	public float STRUCTURE_upgrade_timer;
	public string STRUCTURE_upgrade_file;
	public bool STRUCTURE_is_dockable;
	/// <summary>
	/// Set from outside before loading. When true it overrides the file, so the structure loads as
	/// an undockable raider.
	/// </summary>
	public bool STRUCTURE_load_is_raider;
	public bool STRUCTURE_is_raider;
	public bool STRUCTURE_is_law;
	public bool STRUCTURE_is_exploding;
	public bool STRUCTURE_is_combat_capable;
	public bool STRUCTURE_is_mining_capable;
	public bool STRUCTURE_emergency;
	public bool STRUCTURE_agro;
	public float STRUCTURE_agro_timer;
	public float STRUCTURE_raidersearch_timer;
	public float STRUCTURE_agro_timer_max;
	public bool STRUCTURE_prescanned;
	public bool STRUCTURE_has_power;
	public bool STRUCTURE_gen_power;
	public bool STRUCTURE_admin;
	public float STRUCTURE_gen_power_rate;
	/// <summary>
	/// Stored power, kept between 0 and STRUCTURE_power_points_max by Update.
	/// </summary>
	public float STRUCTURE_power_points;
	public float STRUCTURE_power_points_max;
	public float STRUCTURE_power_drain;
	public GameObject STRUCTURE_power_halo;
	/// <summary>
	/// Set by the generator that powers this structure in connectPower, together with
	/// STRUCTURE_powered_cord, the cord object parented to that generator.
	/// </summary>
	public GameObject STRUCTURE_powered_by;
	public GameObject STRUCTURE_powered_cord;
	public GameObject[] STRUCTURE_models;
	public GameObject STRUCTURE_car;
	public GameObject STRUCTURE_attacked_by;
	public GameObject STRUCTURE_target;
	public GameObject STRUCTURE_power_cord;
	public GameObject STRUCTURE_power_bubble;
	/// <summary>
	/// Parallel 50-entry arrays indexed by slot id: the module object in each slot, and the slot's
	/// position and rotation read from MODSLOT lines. A slot id of 50 or more in the file would
	/// index past them.
	/// </summary>
	public GameObject[] STRUCTURE_active_modules = new GameObject[50];
	public Vector3[] STRUCTURE_modslot_pos = new Vector3[50];
	public Vector3[] STRUCTURE_modslot_rot = new Vector3[50];
	/// <summary>
	/// Set from outside. LoadStructureData parks the structure at the origin while building and
	/// moves it here at the end.
	/// </summary>
	public Vector3 STRUCTURE_start_pos;
	public Vector3 STRUCTURE_last_pos;
	public Rigidbody STRUCTURE_rigidbody;
	public int STRUCTURE_active_slots;
	public bool MISSION_obj;
	public int MISSION_key;
	public string MISSION_structure_owner;
	public string STRUCTURE_scripting_filename;
	public int STRUCTURE_scripting_id;
	public string STRUCTURE_default_scripting_filename;
	public int STRUCTURE_default_scripting_id;
	public List <DATABASE_ITEM> STRUCTURE_cargo_inventory = new List<DATABASE_ITEM>();
	/// <summary>
	/// Structures this generator fed in connectPower; disconnectPower walks this list to take back
	/// the added generation rate.
	/// </summary>
	public List <GameObject> STRUCTURE_powering_structures = new List<GameObject>();
	/// <summary>
	/// Scaled frame time, Time.deltaTime times the game speed option. It is refreshed at the top of
	/// each Update and reused by structureEffects during physics callbacks.
	/// </summary>
	public float GAMETIMER;
	/// <summary>
	/// Time.time of the last mouse press, used to detect a second press within one second.
	/// </summary>
	float double_click_timer;
	int attack_counter;
	/// <summary>
	/// Scaled seconds since the structure started, which stops growing once past 60; the cord
	/// resize in Update waits until it exceeds 10.
	/// </summary>
	float alive_counter;
	public bool is_upgrading;






	// Use this for initialization
	void Start ()
	{
		// Defaults set before loading, so any key present in the definition file overrides them.
		// The traffic timer starts at 60, so the first powered frame spawns cars at once.
		STRUCTURE_is_dockable = true;
		STRUCTURE_timer_traffic = 60f;
		STRUCTURE_agro = false;
		STRUCTURE_agro_timer = 0f;
		STRUCTURE_raidersearch_timer = 0f;
		STRUCTURE_agro_timer_max = 120f;
		STRUCTURE_emergency = false;
		STRUCTURE_is_exploding = false;
		STRUCTURE_current_traffic = 0;
		STRUCTURE_max_traffic = 3;
		STRUCTURE_gen_power = false;
		STRUCTURE_has_power = false;
		STRUCTURE_gen_power_rate = 0f;
		STRUCTURE_power_drain = 0f;
		STRUCTURE_power_points = 0f;
		STRUCTURE_power_points_max = 0f;
		STRUCTURE_spawn_timer = 10f;
		STRUCTURE_spawn_timer_max = 250f;

		LoadStructureData();
		// Runs a quarter second later rather than inside Start. By then other structures that
		// started in the same frame have also loaded their gen_power flags and positions, which
		// connectPower reads.
		Invoke ("connectPower", 0.25f);
	}
	



	// Update is called once per frame
	void Update ()
	{
		// A pending upgrade shows material 2 and an idle structure material 1. The swap is skipped
		// while the tactical overlay is on, so that overlay's material stays in place.
		if(STRUCTURE_upgrade_timer > GlobalVars.PLAYER_playtime)
		{
			if(GlobalVars.PLAYER_tactical_overlay == false)
			{
				GetComponent<MeshRenderer>().material = STRUCTURE_materials[2];
			}

			is_upgrading = true;
		}
		else
		{
			if(GlobalVars.PLAYER_tactical_overlay == false)
			{
				GetComponent<MeshRenderer>().material = STRUCTURE_materials[1];
			}

			// is_upgrading catches the frame the timer runs out. A non-station structure then
			// joins the power network, which connectPower refuses while upgrading. A Station type
			// becomes a real station a tenth of a second later.
			if(is_upgrading == true)
			{
				is_upgrading = false;
				
				if(STRUCTURE_type != "Station")
				{
					connectPower();
				}
				
				if(STRUCTURE_type == "Station")
				{
					Invoke ("upgradeToStation", 0.1f);
				}
			}
		}

		
		// Everything time-based below uses this scaled step; at 60 fps and game speed 2 it is
		// about 0.033.
		GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

		if(alive_counter < 60f)
		{
			alive_counter += GAMETIMER;
		}


		// Net power change this frame; for example, rate 2, drain 1 and step 0.5 give +0.5. The
		// clamp below caps points at the maximum. Only a result that dropped below zero marks the
		// structure unpowered, so a structure sitting at exactly 0 with no net change still counts
		// as powered.
		STRUCTURE_power_points += STRUCTURE_gen_power_rate * GAMETIMER;
		STRUCTURE_power_points -= STRUCTURE_power_drain * GAMETIMER;


		if(STRUCTURE_power_points > STRUCTURE_power_points_max)
		{
			STRUCTURE_power_points = STRUCTURE_power_points_max;
		}
		
		if(STRUCTURE_power_points < 0f)
		{
			STRUCTURE_power_points = 0f;
			STRUCTURE_has_power = false;
		}
		else
		{
			STRUCTURE_has_power = true;
		}
		

		// Halo visibility follows has_power. activeSelf is checked first, so SetActive is only
		// called when the state changes.
		if(STRUCTURE_has_power == true)
		{
			if(STRUCTURE_power_halo.activeSelf == false)
			{
				STRUCTURE_power_halo.SetActive(true);
			}


			STRUCTURE_timer_traffic += GAMETIMER;

			// With power, two cars are requested every 60 scaled seconds; without power the timer
			// is held at 0 below.
			if(STRUCTURE_timer_traffic > 60f)
			{
				STRUCTURE_timer_traffic = 0f;
				createTraffic(2);
			}
			

			//COMBAT
			if(STRUCTURE_is_combat_capable == true)
			{
				// While aggressive, the structure targets whoever last attacked it. agro_timer is
				// zeroed when it expires and by the raider search. At expiry (120 by default) the
				// structure regains 10% of max hp, capped at max, and calms down.
				if(STRUCTURE_agro == true)
				{
					STRUCTURE_target = STRUCTURE_attacked_by;
					
					//IF NOT ATTACKED FOR 2 MINUTES, SURRENDER
					STRUCTURE_agro_timer += GAMETIMER;
					
					if(STRUCTURE_agro_timer > STRUCTURE_agro_timer_max)
					{
						STRUCTURE_agro_timer = 0f;
						STRUCTURE_hp += STRUCTURE_max_hp * 0.1f;
						
						if(STRUCTURE_hp > STRUCTURE_max_hp)
						{
							STRUCTURE_hp = STRUCTURE_max_hp;
						}
						
						STRUCTURE_agro = false;
					}
				}
				else
				{
					STRUCTURE_target = null;
				}
			
				//RAIDER TARGETING
				if(STRUCTURE_raidersearch_timer < 10f)
				{
					// The scene-wide FindGameObjectsWithTag search below runs at most once per 10
					// scaled seconds.
					STRUCTURE_raidersearch_timer += GAMETIMER;
				}
				else
				{
					STRUCTURE_raidersearch_timer = 0f;
					GameObject[]items = GameObject.FindGameObjectsWithTag("NPC_SHIP");
					float temp_dist = 100000f;
					
					// temp_dist does not change inside the loop, so every non-mission raider
					// closer than 100000 units passes the test; with several, the last one in the
					// array ends up as attacker and target.
					foreach (GameObject item in items)
					{
						if(item.GetComponent<NPC_SHIP>().SHIP_is_raider == true && Vector3.Distance(transform.position, item.transform.position) < temp_dist && item.GetComponent<NPC_SHIP>().MISSION_npc == false)
						{
							STRUCTURE_agro = true;
							STRUCTURE_agro_timer = 0f;
							STRUCTURE_attacked_by = item;
							STRUCTURE_target = STRUCTURE_attacked_by;
						}
					}
				}
			}
		}
		else
		{
			if(STRUCTURE_power_halo.activeSelf == true)
			{
				STRUCTURE_power_halo.SetActive(false);
			}
		
			STRUCTURE_timer_traffic = 0f;
		}



		// The cord from the power source is stretched only after the structure has moved and has
		// been alive for more than 10 scaled seconds. Its z scale is distance/411, so 822 units
		// gives 2. It looks at the source mirrored away from this structure, the same target
		// connectPower used when it made the cord. At 1000 units or more, the range connectPower
		// uses, the cord is left as it was.
		if(transform.position != STRUCTURE_last_pos && alive_counter > 10f)
		{
			//RESIZE POWER CORD
			if(STRUCTURE_powered_by != null)
			{
				float temp_dist = Vector3.Distance (STRUCTURE_powered_by.transform.position, transform.position);
				
				if(temp_dist < 1000f)
				{
					STRUCTURE_powered_cord.transform.localScale = new Vector3(1f, 1f, temp_dist/411f);
					STRUCTURE_powered_cord.transform.LookAt (2*STRUCTURE_powered_by.transform.position - transform.position);
				}
			}




			// Remembering the position means the resize runs only on frames where the structure
			// actually moved.
			STRUCTURE_last_pos = transform.position;
		}
		
		// Eases the structure back toward upright; at a step of 0.02 it covers 2% of the remaining
		// angle each frame.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, GAMETIMER);
    }
	
	
	
	
	
	/// <summary>
	/// Loads with an empty mode, so upgrade_timer is read from the file.
	/// </summary>
	public void LoadStructureData()
	{
		LoadStructureData ("");
	}
	
	public void LoadStructureData(string mode)
	{



		// Clears everything a previous load built, so the method can run again on the same object,
		// for example with mode "upgrade".
		STRUCTURE_powering_structures.Clear ();
		STRUCTURE_cargo_inventory.Clear();
		STRUCTURE_active_slots = 0;


		// REMOVE MODULE SLOTS
		foreach (Transform child in STRUCTURE_models[STRUCTURE_model_prefab_id].transform)
		{
			// MODSLOT children still under the model chosen by the previous load are destroyed;
			// Destroy takes effect at the end of the frame.
			if (child.gameObject.name == "MODSLOT")
			{
				GameObject.Destroy(child.gameObject);
			}
		}

		int x = 0;

		// Destroys every placed module and zeroes all 50 slot entries, so slots missing from the
		// new file read as empty and at zero.
		foreach (GameObject go in STRUCTURE_active_modules)
		{
			if (go != null)
			{
				GameObject.Destroy (go);
			}
			
			STRUCTURE_active_modules[x] = null;
			STRUCTURE_modslot_pos[x] = Vector3.zero;
			STRUCTURE_modslot_rot[x] = Vector3.zero;
			
			x++;
		}





		STRUCTURE_admin = false;

		
		// Building happens at the origin. This way, slot positions from the file, assigned as
		// world positions, and the world matrices makeMesh combines both line up with offsets from
		// the structure. The real position is restored at the end.
		transform.position = Vector3.zero;
		

		
		// LOAD STRUCTURE DATA
		string filename = Application.dataPath + "/MOD/structures/" + STRUCTURE_filename;


		// Prefers the shared definition under MOD/structures and falls back to the copy in the
		// current save folder.
		if (!System.IO.File.Exists(filename) == true)
		{
			filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures/" + STRUCTURE_filename;
		}


		// A second underscore-separated part equal to "player" marks a player structure; its owner
		// becomes the player name below, and saveStructureCargo writes its cargo. A file name
		// without an underscore makes this index throw.
		if(STRUCTURE_filename.Split (char.Parse ("_")) [1] == "player")
		{
			STRUCTURE_admin = true;
		}



		string[] lines = System.IO.File.ReadAllLines(filename);
		
		// Both flags are rebuilt only from the MODULE lines, so they start cleared.
		STRUCTURE_is_combat_capable = false;
		STRUCTURE_is_mining_capable = false;
		
		// Each line is KIND;key-or-slot;value and so on. A STRUCTURE line sets one field; if a key
		// repeats, the last line wins. A line with fewer fields than a branch indexes throws.
		for(int i = 0; i < lines.Length; i++)
		{
			string[] temp_split = lines[i].Split(char.Parse(";"));
			
			// STRUCTURE DATA
			if(temp_split[0] == "STRUCTURE")
			{
				if(temp_split[1] == "id")
				{
					STRUCTURE_id = int.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "icon_filename")
				{
					STRUCTURE_icon_filename = temp_split[2];
				}
				
				if(temp_split[1] == "name")
				{
					STRUCTURE_name = temp_split[2];
				}
				
				if(temp_split[1] == "type")
				{
					STRUCTURE_type = temp_split[2];
				}
					
				if(temp_split[1] == "desc")
				{
					STRUCTURE_desc = temp_split[2];
				}

				if(temp_split[1] == "class")
				{
					STRUCTURE_class = temp_split[2];
				}

				if(temp_split[1] == "owner")
				{
					STRUCTURE_owner = temp_split[2];
				}
				
				if(temp_split[1] == "faction")
				{
					STRUCTURE_faction = temp_split[2];
				}
				
				if(temp_split[1] == "faction_id")
				{
					STRUCTURE_faction_id = int.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "color")
				{
					STRUCTURE_color = temp_split[2];
				}
				
				if(temp_split[1] == "level")
				{
					STRUCTURE_level = int.Parse (temp_split[2]);
				}

				if(temp_split[1] == "max_hp")
				{
					STRUCTURE_max_hp = float.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "hp")
				{
					STRUCTURE_hp = float.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "effect")
				{
					STRUCTURE_effect = temp_split[2];
				}
				
				if(temp_split[1] == "effect_range")
				{
					STRUCTURE_effect_range = float.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "effect_value")
				{
					STRUCTURE_effect_value = float.Parse (temp_split[2]);
				}

				if(temp_split[1] == "gen_power")
				{
					STRUCTURE_gen_power = bool.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "gen_power_rate")
				{
					STRUCTURE_gen_power_rate = float.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "power_points")
				{
					STRUCTURE_power_points = float.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "power_points_max")
				{
					STRUCTURE_power_points_max = float.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "power_drain")
				{
					STRUCTURE_power_drain = float.Parse (temp_split[2]);
				}
				
				// An empty value leaves the previous script setting in place.
				if(temp_split[1] == "default_script_file" && temp_split[2] != "")
				{
					STRUCTURE_default_scripting_filename = temp_split[2];
				}
				
				if(temp_split[1] == "default_script_id" && temp_split[2] != "")
				{
					STRUCTURE_default_scripting_id = int.Parse (temp_split[2]);
				}
				
				if(temp_split[1] == "is_raider")
				{
					STRUCTURE_is_raider = bool.Parse(temp_split[2]);
				}
				
				if(temp_split[1] == "is_law")
				{
					STRUCTURE_is_law = bool.Parse(temp_split[2]);
				}

				if(temp_split[1] == "is_dockable")
				{
					STRUCTURE_is_dockable = bool.Parse(temp_split[2]);
				}
				
				if(temp_split[1] == "cargo_max")
				{
					STRUCTURE_cargo_max = float.Parse(temp_split[2]);
				}

				// A reload in "upgrade" mode keeps the in-memory upgrade timer instead of the
				// file's.
				if(temp_split[1] == "upgrade_timer" && mode != "upgrade")
				{
					STRUCTURE_upgrade_timer = float.Parse(temp_split[2]);
				}

				if(temp_split[1] == "upgrade_file")
				{
					STRUCTURE_upgrade_file = temp_split[2];
				}
				
				// Shows only the chosen model, then bakes the visible meshes into the root mesh.
				// The id must be a valid index into STRUCTURE_models, or the load throws.
				if(temp_split[1] == "model_prefab_id")
				{
					STRUCTURE_model_prefab_id = int.Parse(temp_split[2]);
					
					foreach (GameObject go in STRUCTURE_models)
					{
						go.SetActive(false);
					}
					
					STRUCTURE_models[STRUCTURE_model_prefab_id].SetActive(true);
					
					//COMBINE ALL MESHES
					makeMesh(gameObject);
				}
			}
			
			
			// STRUCTURE MODULE SLOTS
			if(temp_split[0] == "MODSLOT")
			{
				// A MODSLOT line holds the slot index in field 2, the position in fields 4-6 and
				// the Euler angles in 7-9. A marker object is placed there, and the same values
				// are stored for addModuleToStructure, which applies them as local position and
				// rotation.
				GameObject TEMP_GO = Instantiate (GlobalPrefabs.ITEM_shipparts [97], new Vector3(0, 0, 0), Quaternion.identity);
				TEMP_GO.transform.SetParent (transform);

				TEMP_GO.transform.position = new Vector3(float.Parse (temp_split[4]), float.Parse (temp_split[5]), float.Parse (temp_split[6]));
				TEMP_GO.transform.eulerAngles = new Vector3(float.Parse (temp_split[7]), float.Parse (temp_split[8]), float.Parse (temp_split[9]));
				TEMP_GO.tag = "ship_component";

				STRUCTURE_modslot_pos[int.Parse (temp_split[2])] = new Vector3(float.Parse (temp_split[4]), float.Parse (temp_split[5]), float.Parse (temp_split[6]));
				STRUCTURE_modslot_rot[int.Parse (temp_split[2])] = new Vector3(float.Parse (temp_split[7]), float.Parse (temp_split[8]), float.Parse (temp_split[9]));
				
				STRUCTURE_active_slots++;
			}
			
			// STRUCTURE MODULES
			if(temp_split[0] == "MODULE")
			{
				// MODULE;slot;item. Field 5 of the item's tab-stripped raw data sets the
				// capability flags: GUN makes the structure combat capable, MINER mining capable.
				// The module is placed right away, so its MODSLOT line has to come earlier in the
				// file for the stored slot position to be used.
				int item_id = int.Parse (temp_split[2]);
				int slot_id = int.Parse (temp_split[1]);
				
				string raw_item = GlobalDatabase.DBITEMS[item_id].DBrawdata;
				
				
				if(raw_item != "")
				{
					string[] temp_split2 = (raw_item.Replace ("\t", "").Split(char.Parse(";")));
					
					if(temp_split2[5] == "GUN" || temp_split2 [5] == "LASER" || temp_split2 [5] == "BEAM" || temp_split2 [5] == "LAUNCHER" || temp_split2 [5] == "TORPEDO")
					{
						STRUCTURE_is_combat_capable = true;
					}
					
					if(temp_split2[5] == "MINER")
					{
						STRUCTURE_is_mining_capable = true;
					}
				}
				
				addModuleToStructure(item_id, slot_id, false);
			}
			
			//STRUCTURE CARGO
			if(temp_split[0] == "CARGO")
			{
				// CARGO;quantity;item id, merged into the list by addToCargo.
				int quantity = int.Parse(temp_split[1]);
				int item_id = int.Parse (temp_split[2]);
				
				addToCargo(item_id, quantity);
			}
		}

		// RE-PARENT MODULE SLOTS TO THE STRUCTURE
		foreach (Transform child in STRUCTURE_models[STRUCTURE_model_prefab_id].transform)
		{
			// Moves any child of the chosen model named exactly MODSLOT onto the structure root.
			if (child.gameObject.name == "MODSLOT")
			{
				child.SetParent(transform);
			}
		}





		// Applied after the file, so the external raider flag wins over the file's is_raider and
		// is_dockable.
		if(STRUCTURE_load_is_raider == true)
		{
			STRUCTURE_is_raider = true;
			STRUCTURE_is_dockable = false;
		}

		// For player structures, the file's owner field is replaced by the current player name.
		if(STRUCTURE_admin == true)
		{
			STRUCTURE_owner = GlobalVars.PLAYER_name;
		}


		//GET THE RAW FILENAME WITHOUT .TXT
		string[] temp_split3 = STRUCTURE_filename.Split (char.Parse ("."));
		// Text before the first dot; for example, "outpost.txt" gives "outpost".
		STRUCTURE_filename_raw = temp_split3 [0];

		// The trigger sphere's radius is the effect range, which bounds where OnTriggerStay
		// applies effects.
		STRUCTURE_collider.radius = STRUCTURE_effect_range;

		transform.position = STRUCTURE_start_pos;
		STRUCTURE_last_pos = STRUCTURE_start_pos;

		STRUCTURE_rigidbody = GetComponent<Rigidbody>();
		
		
		// Same split as in Update: a pending upgrade sets is_upgrading, and a Station type whose
		// timer has passed converts straight away.
		if(STRUCTURE_upgrade_timer > GlobalVars.PLAYER_playtime)
		{
			is_upgrading = true;
		}
		
		if(STRUCTURE_upgrade_timer <= GlobalVars.PLAYER_playtime && STRUCTURE_type == "Station")
		{
			Invoke ("upgradeToStation", 0.1f);
		}
    }
	
	
	
	/// <summary>
	/// Docking resets the running car count. Otherwise STRUCTURE_current_traffic only grows, so
	/// with a maximum of 3, at most three cars come out until the player docks again. Each car is
	/// destroyed after 300 seconds, and nothing spawns while the space traffic graphics option is
	/// off.
	/// </summary>
	public void createTraffic(int num_cars)
	{
		if(GlobalVars.PLAYER_isdocked == true)
		{
			STRUCTURE_current_traffic = 0;
		}
	
		if(GlobalVars.GAME_OPTIONS_GRAPHICS_space_traffic == true)
		{
			for(int i = 0; i < num_cars; i++)
			{
				STRUCTURE_current_traffic ++;
			
				if(STRUCTURE_current_traffic <= STRUCTURE_max_traffic)
				{
					GameObject CAR = Instantiate (STRUCTURE_car, transform.position, Quaternion.identity);
				
					Destroy (CAR, 300);
				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Only a generator that is not mid-upgrade connects. The cord and bubble templates are
	/// switched on for the duration, because Instantiate copies their active state; they are
	/// switched off again at the end.
	/// </summary>
	public void connectPower()
	{
		if(STRUCTURE_gen_power == true && is_upgrading == false)
		{
			STRUCTURE_has_power = true;
			
			STRUCTURE_power_cord.SetActive(true);
			STRUCTURE_power_bubble.SetActive(true);
			
			
			GameObject[] items = GameObject.FindGameObjectsWithTag("STRUCTURE");
			
			foreach (GameObject item in items)
			{
				//IF STRUCTURE DOES NOT GENERATE POWER AND IS NOT ALREADY POWERED - CONNECT IT TO THIS STRUCTURE
				if(item.GetComponent<STRUCTURE>().STRUCTURE_gen_power == false && item.GetComponent<STRUCTURE>().STRUCTURE_powered_by == null)
				{
					// item cannot be this structure, since this one generates power. Each consumer
					// within 1000 units is linked only to the first generator that reaches it.
					// That generator's rate is added to the consumer's own, the consumer is topped
					// up to max power, and a cord scaled distance/411 is aimed along the line
					// between them.
					float dist_to_object = Vector3.Distance (item.transform.position, transform.position);
					
					if(dist_to_object < 1000f)
					{
						STRUCTURE_powering_structures.Add(item);
					
						item.GetComponent<STRUCTURE>().STRUCTURE_gen_power_rate += STRUCTURE_gen_power_rate;
						item.GetComponent<STRUCTURE>().STRUCTURE_power_points = item.GetComponent<STRUCTURE>().STRUCTURE_power_points_max;
						item.GetComponent<STRUCTURE>().STRUCTURE_has_power = true;
	
						// POWER CORD
						GameObject power_cord = Instantiate(STRUCTURE_power_cord);
						power_cord.name = "power_cord";
						power_cord.transform.SetParent (transform, false);
						power_cord.transform.localScale = new Vector3(1f, 1f, dist_to_object/411f);
						power_cord.transform.LookAt (2*transform.position - item.transform.position);
					
						item.GetComponent<STRUCTURE>().STRUCTURE_powered_by = gameObject;
						item.GetComponent<STRUCTURE>().STRUCTURE_powered_cord = power_cord;
					}
				}
			}


			// WORMHOLE WARPGATE
			GameObject[] items2 = GameObject.FindGameObjectsWithTag("WARPGATE");
			
			// Only wormhole gates react. A Warpgate-type supply within 1000 units turns the
			// wormhole into a normal gate with no toll or fee and adds a cord and a bubble. Any
			// other generator in range halves the gate's maximum recharge time, and each further
			// call halves it again, e.g. 120 to 60 to 30.
			foreach (GameObject item in items2)
			{
				if(item.GetComponent<WARPGATE>().WARPGATE_is_wormhole == true)
				{
					//IF WORMHHOLE IS NOT ACTIVE AND THIS IS A WARP GATE POWER SUPPLY THEN ACTIVATE THE WORMHOLE!
					if(STRUCTURE_type == "Warpgate")
					{
						float dist_to_object = Vector3.Distance (item.transform.position, transform.position);

						if(dist_to_object < 1000f)
						{
							item.GetComponent<WARPGATE>().WARPGATE_is_wormhole = false;
							item.GetComponent<WARPGATE>().WARPGATE_type = "Warpgate";
							item.GetComponent<WARPGATE>().WARPGATE_is_wormhole = false;
							item.GetComponent<WARPGATE>().WARPGATE_toll = 0;
							item.GetComponent<WARPGATE>().WARPGATE_fee = 0f;

							GameObject power_cord = Instantiate(STRUCTURE_power_cord);
							power_cord.name = "power_cord";
							power_cord.transform.SetParent (transform, false);
							power_cord.transform.localScale = new Vector3(1f, 1f, dist_to_object/411f);
							power_cord.transform.LookAt (2*transform.position - item.transform.position);

							GameObject power_bubble = Instantiate(STRUCTURE_power_bubble);
							power_bubble.name = "power_cord";
							power_bubble.transform.SetParent (item.transform, false);
							power_bubble.transform.position =item.transform.position;

						}
					}
					else
					{
						float dist_to_object = Vector3.Distance (item.transform.position, transform.position);

						//UTILITY TO REDUCE RECHARGE TIME
						if(dist_to_object < 1000f)
						{
							float temp_wormhole_recharge_max = item.GetComponent<WARPGATE>().WARPGATE_wormhole_recharge_timer_max;
							item.GetComponent<WARPGATE>().WARPGATE_wormhole_recharge_timer_max -= temp_wormhole_recharge_max / 2f;
						}
					}
				}
			}
			
			STRUCTURE_power_cord.SetActive(false);
			STRUCTURE_power_bubble.SetActive(false);
		}
	}
	
	
	
	
	
	/// <summary>
	/// Subtracts this generator's rate from every consumer it fed that still exists.
	/// </summary>
	public void disconnectPower()
	{
		//UPDATE POWERED STRUCTURES
		foreach (GameObject item in STRUCTURE_powering_structures)
		{
			if(item != null)
			{
				item.GetComponent<STRUCTURE>().STRUCTURE_gen_power_rate -= STRUCTURE_gen_power_rate;
			}
		}
	}
	
	
	
	
	public void repositionPower ()
	{
	}
	
	
	
	
	
	/// <summary>
	/// Merges every MeshFilter under makefrom, except those tagged ignore_mesh, into one mesh using
	/// each filter's world matrix, hiding the source objects. makefrom's own filter comes first in
	/// the array and its object is hidden too, which is why it is re-enabled after combining. Its
	/// entry gets MAIN_gui's tinymesh, which also keeps a mesh baked by an earlier load out of the
	/// new one. The MeshCollider then takes the combined mesh.
	/// </summary>
	public void makeMesh(GameObject makefrom)
	{		
		MeshFilter[] meshFilters = makefrom.GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		
		//LOOP TO COMBINE ALL MESHES IN A SHIP OR STRUCTURE PREFAB
		for (int i = 0; i < meshFilters.Length; i++)
		{
			if(meshFilters [i].gameObject.tag != "ignore_mesh")
			{
				combine[i].mesh = meshFilters[i].sharedMesh;
				combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
				meshFilters[i].gameObject.SetActive(false);
			}
		}

		combine[0].mesh = MAIN_gui.GO.GetComponent<MAIN_gui>().tinymesh;

		makefrom.transform.GetComponent<MeshFilter>().mesh = new Mesh();
		makefrom.transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true, true);
		
		makefrom.transform.gameObject.SetActive(true);
		
		
		//SET THE MATERIAL
		makefrom.transform.GetComponent<MeshRenderer>().material = STRUCTURE_materials[1];
		
		
		//RESET THE MESH COLLIDER TO ACCOUNT FOR NEW MESH
		makefrom.transform.GetComponent<MeshCollider>().sharedMesh = transform.GetComponent<MeshFilter>().mesh;
	}
	
	
	
	
	
	/// <summary>
	/// Looks up the module's raw item data: field 3 is the category, field 1 the id and field 9 the
	/// prefab index. Only Active Modules are placed. An occupied slot prints SLOT FULL and keeps
	/// its module, and other categories are ignored.
	/// </summary>
	public void addModuleToStructure(int module_id, int slot_id, bool inv)
	{
		string item_raw = GlobalDatabase.DBITEMS [module_id].DBrawdata;
		string[] item_split = item_raw.Split (char.Parse (";"));
		
		string category = item_split[3];
		int item_id = int.Parse (item_split[1]);
		
		if(category == "Active Module" && STRUCTURE_active_modules[slot_id] != null)
		{
			print ("SLOT FULL");
			
			return;
		}


		if(category == "Active Module")
		{
			int prefab_id = int.Parse (item_split[9]);
			
			GameObject TEMP_GO = Instantiate (GlobalPrefabs.ITEM_module[prefab_id], new Vector3(0, 0, 0), Quaternion.identity);
			TEMP_GO.transform.SetParent (transform);

			// Slot transform stored by LoadStructureData; a slot never described by a MODSLOT line
			// stays at zero.
			TEMP_GO.transform.localPosition = STRUCTURE_modslot_pos[slot_id];
			TEMP_GO.transform.localEulerAngles = STRUCTURE_modslot_rot[slot_id];
			
			TEMP_GO.transform.localScale = new Vector3(9f, 9f, 9f);
			
			// The name encodes slot and item, e.g. slot 3 with item 120 gives module_3_120. Raw
			// data is sent before the parent, and the object is recorded in
			// STRUCTURE_active_modules so a reload can destroy it.
			TEMP_GO.name = "module_" + slot_id.ToString() + "_" + item_id.ToString();
			TEMP_GO.tag = "ship_module";

			TEMP_GO.SendMessage("SET_MODULE_raw_data", item_raw);
			TEMP_GO.SendMessage("SET_MODULE_parent_ship", gameObject);
			
			STRUCTURE_active_modules[slot_id] = TEMP_GO;
		}
	}







	/// <summary>
	/// Runs for each collider inside the effect sphere every physics step. An unpowered structure
	/// or the effect "none" does nothing.
	/// </summary>
	public void OnTriggerStay(Collider other)
	{
		//APPLY EFFECTS ONLY IF POWERED
		if(STRUCTURE_has_power == true && STRUCTURE_effect != "none")
		{
			if(other.gameObject.tag == "SHIP" ||other.gameObject.tag == "NPC_SHIP")
			{
				structureEffects(other.gameObject);
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Effects are keyed by STRUCTURE_effect, and most are scaled by GAMETIMER from the last
	/// Update; value 5 at a 0.02 step gives 0.1 per call. Player effects change the ship held in
	/// GlobalGUIVars.SHIP_gameobject rather than the colliding object.
	/// </summary>
	public void structureEffects(GameObject ship)
	{
		//PLAYER EFFECTS
		if(ship.gameObject.tag == "SHIP")
		{
			//NEGATIVE ENERGY
			if(STRUCTURE_effect == "aoe_-energy")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy -= STRUCTURE_effect_value;
			}
			
			//POSITIVE ENERGY
			if(STRUCTURE_effect == "aoe_+energy")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy += STRUCTURE_effect_value * GAMETIMER;
			}
			
			//NEGATIVE LS
			if(STRUCTURE_effect == "aoe_-ls")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport -= STRUCTURE_effect_value * GAMETIMER;
			}
			
			//POSITIVE LS
			if(STRUCTURE_effect == "aoe_+ls")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport += STRUCTURE_effect_value * GAMETIMER;
			}
			
			//NEGATIVE SHIELD
			if(STRUCTURE_effect == "aoe_-shield")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield -= STRUCTURE_effect_value * GAMETIMER;
			}
			
			//POSITIVE SHIELD
			if(STRUCTURE_effect == "aoe_+shield")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield += STRUCTURE_effect_value * GAMETIMER;
			}
			
			//NEGATIVE ARMOR
			if(STRUCTURE_effect == "aoe_-armor")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor -= STRUCTURE_effect_value * GAMETIMER;
			}
			
			//POSITIVE ARMOR
			if(STRUCTURE_effect == "aoe_+armor")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor += STRUCTURE_effect_value * GAMETIMER;
			}
			
			//NEGATIVE ALL
			if(STRUCTURE_effect == "aoe_-ship")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy -= STRUCTURE_effect_value * GAMETIMER;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport -= STRUCTURE_effect_value * GAMETIMER;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield -= STRUCTURE_effect_value * GAMETIMER;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor -= STRUCTURE_effect_value * GAMETIMER;
			}

			//POSITIVE ALL
			if(STRUCTURE_effect == "aoe_+ship")
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy += STRUCTURE_effect_value * GAMETIMER;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport += STRUCTURE_effect_value * GAMETIMER;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield += STRUCTURE_effect_value * GAMETIMER;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor += STRUCTURE_effect_value * GAMETIMER;
			}

		}
		


		//FLEET EFFECTS
		if(ship.tag == "NPC_SHIP" && ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)
		{
			//NEGATIVE LOYALTY
			if(STRUCTURE_effect == "aoe_-fleetloyalty")
			{
				// Fleet loyalty and xp effects reach only mercenary NPC ships.
				ship.GetComponent<NPC_SHIP>().SHIP_loyalty -= STRUCTURE_effect_value * GAMETIMER;
			}
			
			//POSTIVE LOYALTY
			if(STRUCTURE_effect == "aoe_+fleetloyalty")
			{
				ship.GetComponent<NPC_SHIP>().SHIP_loyalty += STRUCTURE_effect_value * GAMETIMER;
			}
			
			//NEGATIVE XP
			if(STRUCTURE_effect == "aoe_-fleetxp")
			{
				ship.GetComponent<NPC_SHIP>().SHIP_xp -= STRUCTURE_effect_value * GAMETIMER;
			}

			//POSITIVE XP
			if(STRUCTURE_effect == "aoe_+fleetxp")
			{
				ship.GetComponent<NPC_SHIP>().SHIP_xp += STRUCTURE_effect_value * GAMETIMER;
			}
		}

		//GRAVWEL TO ALL
		if(ship.tag == "SHIP" && STRUCTURE_effect == "aoe_gravwell")
		{
			// The gravity well lowers thrust on the player ship and on NPC ships on each call.
			ship.GetComponent<SHIP>().SHIP_thrust -= STRUCTURE_effect_value * GAMETIMER;
		}
		else if(ship.tag == "NPC_SHIP" && STRUCTURE_effect == "aoe_gravwell")
		{
			ship.GetComponent<NPC_SHIP>().SHIP_thrust -= STRUCTURE_effect_value * GAMETIMER;
		}

		// -scanspeed adds to the scan timer and +scanspeed subtracts from it; both apply only to
		// the player ship.
		if(ship.tag == "SHIP" && STRUCTURE_effect == "aoe_-scanspeed")
		{
			ship.GetComponent<SHIP>().SHIP_scan_speed_timer += STRUCTURE_effect_value * GAMETIMER;
		}
		else if(ship.tag == "SHIP" && STRUCTURE_effect == "aoe_+scanspeed")
		{
			ship.GetComponent<SHIP>().SHIP_scan_speed_timer -= STRUCTURE_effect_value * GAMETIMER;
		}
	}
	
	
	
	
	/// <summary>
	/// Each hit counts the backup counter down by one and records the attacker, before any damage
	/// is worked out.
	/// </summary>
	public void takeDamage(int ammo_id, float dmg_value, GameObject owner_go)
	{
		STRUCTURE_spawn_timer --;
		STRUCTURE_attacked_by = owner_go;
		
		float dmg_based_on_resist_energy = 0f;
		float dmg_based_on_resist_explosive = 0f;

		
		//IF ATTACKED BY A SHIP FIRING AMMO - CALCULATE DAMAGE BASED ON TYPE, STRUCTURE'S RESISTANCES, AND AVERAGE
		if(ammo_id > 0)
		{
			// For ammo ids above 0, item values 2-4 act as impact, energy and explosive
			// multipliers; each part is cut by the matching resistance, and the three are
			// averaged. Example: damage 30, multipliers 1, 0.5 and 0, impact resistance 0.2 and
			// the others 0 give 24 + 15 + 0 = 39, divided by 3 = 13. The random step below then
			// lands between 11.7 and 13.
			float dmg_based_on_impact = float.Parse (GlobalDatabase.DBITEMS[ammo_id].DBvalue_2);
			dmg_based_on_resist_energy = float.Parse (GlobalDatabase.DBITEMS[ammo_id].DBvalue_3);
			dmg_based_on_resist_explosive = float.Parse (GlobalDatabase.DBITEMS[ammo_id].DBvalue_4);
			
			dmg_based_on_impact  *= dmg_value;
			dmg_based_on_resist_energy  *= dmg_value;
			dmg_based_on_resist_explosive  *= dmg_value;
			
			float dmg_based_on_resist_impact = dmg_based_on_impact - dmg_based_on_impact * STRUCTURE_impact_resistance;
			dmg_based_on_resist_energy -= dmg_based_on_resist_energy * STRUCTURE_energy_resistance;
			dmg_based_on_resist_explosive -= dmg_based_on_resist_explosive * STRUCTURE_explosive_resistance;
			
			dmg_value = (dmg_based_on_resist_impact + dmg_based_on_resist_energy + dmg_based_on_resist_explosive) / 3f;
		}
		
		//RANDOMIZE THE AMOUNT OF DAMAGE BY UP TO 10% BELOW
		dmg_value = Random.Range (dmg_value - dmg_value/10, dmg_value);
		
		//APPLY TOTAL DAMAGE
		STRUCTURE_hp -= dmg_value;
		
		//SET UP RETALIATION IF NOT EXISTING
		if(STRUCTURE_agro == false)
		{
			// The first hit on a calm structure turns on aggression in every structure within 1000
			// units, this one included, all pointing at the same attacker. Later hits leave the
			// others alone.
			STRUCTURE_agro = true;
			
			GameObject[] items = GameObject.FindGameObjectsWithTag("STRUCTURE");
			
			foreach (GameObject item in items)
			{
				if(item != null)
				{
					if(Vector3.Distance(item.transform.position, gameObject.transform.position) < 1000f)
					{
						item.GetComponent<STRUCTURE>().STRUCTURE_attacked_by = STRUCTURE_attacked_by;
						item.GetComponent<STRUCTURE>().STRUCTURE_agro = true;
					}
				}
			}
		}
		
		
		//SPAWN ENEMIES IF THIS IS A RAIDER OUTPOST
		if(STRUCTURE_attacked_by != null)
		{
			// Reacts only to the player ship or mercenary NPCs. A raider structure calls
			// spawnRaiders once the hit counter drops below zero, and only while powered. With the
			// defaults 10 and 250, that happens on hit 11 and then every 251 hits.
			if(STRUCTURE_attacked_by.tag == "SHIP" || (STRUCTURE_attacked_by.tag == "NPC_SHIP" && STRUCTURE_attacked_by.GetComponent<NPC_SHIP>().SHIP_is_merc == true))
			{
				//RAIDER HIDEOUT CALLS OUT FOR BACKUP
				if(STRUCTURE_is_raider == true)
				{
					//MODDABLE TO CHANGE SPAWN INTERVAL
					if(STRUCTURE_spawn_timer < 0f)
					{
						STRUCTURE_spawn_timer = STRUCTURE_spawn_timer_max;
					
						if(STRUCTURE_has_power == true)
						{
							MAIN_generator.GO.GetComponent<MAIN_generator>().spawnRaiders ("forced", "hideout");
						}
					}
				}

				//LAW ENFORCEMENT
				else if(STRUCTURE_is_law == false)
				{
					// Structures that are neither raider nor law count hits. On the 51st hit with
					// no emergency pending, faction standing drops (faction ids are 1-based into
					// PLAYER_factions) and the emergency is flagged. Law enforcement is checked
					// after 60 minus 6 per sector level plus 5-29 seconds, e.g. 47-71 at sector
					// level 3.
					attack_counter ++;
					
					if(attack_counter > 50 && STRUCTURE_emergency == false)
					{
						attack_counter = 0;
					
						//NEGATIVE DIPLOMACY
						if(STRUCTURE_faction_id > 0)
						{
							GlobalVars.PLAYER_factions[STRUCTURE_faction_id - 1].FACTIONscore -= GlobalVars.WORLD_OPTIONS_fraction_drop_per_shot;
						}
						STRUCTURE_emergency = true;
						Invoke ("lawEnforcementCheck", 60f - GlobalVars.SECTOR_level * 6f + Random.Range(5, 30));
					}
				}
			}
		}
		
		
		//IF ATTACKED BY PLAYER - SEND INFO/WARNING BASED ON HOSTILITIES
		if(dmg_value > 0f && STRUCTURE_attacked_by != null)
		{
			// The damage readout is shown only for positive damage from the player or a mercenary.
			if(STRUCTURE_attacked_by.tag == "SHIP" || (STRUCTURE_attacked_by.tag == "NPC_SHIP" && STRUCTURE_attacked_by.GetComponent<NPC_SHIP>().SHIP_is_merc == true))
			{
				MAIN_gui.GO.GetComponent<MAIN_gui>().showUIHud ("damage", dmg_value, gameObject);
			}
		}

		//DESTRUCTION
		if(STRUCTURE_hp < 0f && STRUCTURE_is_exploding == false)
		{
			// Below zero hp the structure explodes once: is_exploding and the disabled collisions
			// keep later hits from running this again. A generator first takes back the power it
			// supplied.
			STRUCTURE_is_exploding = true;
			STRUCTURE_rigidbody.detectCollisions = false;
			
			if(STRUCTURE_gen_power == true)
			{
				disconnectPower();
			}
						
			// Level drives the count and value of drops. Level 5 gives 15 explosions, each with a
			// resource drop worth 250-500 out of a maximum of 500, and then 15 crates.
			int id = 0;
			int num_explosions = 10 + STRUCTURE_level;
			float robot_xp = 100 * STRUCTURE_level;

				
			for(int i = 0; i < num_explosions; i++)
			{
				//EXPLOSION
				GameObject explosion = Instantiate (GlobalPrefabs.FX_explosion[3]);
				explosion.transform.position = this.gameObject.transform.position + Random.insideUnitSphere * 100;
				Destroy (explosion, 13f);
					
				// RANDOMLY SPAWN RESOURCE DROPS
				id = Random.Range(1, 4);
						
				// id is 1-3 and the top is exclusive, so item_id runs from 20 up to 19 + id:
				// always 20 when id is 1, and 20-22 when id is 3.
				int item_id = Random.Range(20, 20 + id);
						
				string ITEM = GlobalDatabase.DBITEMS[item_id].DBrawdata;
				string[] it_split = (ITEM.Split(char.Parse(";")));
						
				// The drop's fields come from the item's raw data by position: 9 prefab, 1 id, 2
				// name, 6 icon, 11 type, 3 class, 20 subclass, 10 level, 15-18 harvest and growth
				// values, 19 items.
				int prefab_model = int.Parse (it_split[9]);
						
				GameObject RES_DROP = Instantiate(GlobalPrefabs.ITEM_resources[prefab_model], transform.position, Quaternion.identity);
						
						
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_line_id = 0;
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_max_value = robot_xp;
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_value = Random.Range (robot_xp/2, robot_xp);
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_id = int.Parse (it_split[1]);
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_name = it_split[2];
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_icon = it_split[6];
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_type = it_split[11];
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_class = it_split[3];
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_subclass = it_split[20];
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_level = int.Parse (it_split[10]);
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_base_harvestability = float.Parse (it_split[15]);
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_can_grow = bool.Parse (it_split[16]);
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_grow_rate = float.Parse (it_split[17]);
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_grow_value = float.Parse (it_split[18]);
				RES_DROP.GetComponent<RESOURCE>().RESOURCE_items = it_split[19];
			}
			
			//EXTRA DIPLOMACY HIT
			if(STRUCTURE_attacked_by != null && STRUCTURE_attacked_by.tag == "SHIP" && STRUCTURE_faction_id > 0)
			{
				// Only a kill by the player ship costs this extra standing and posts the notice;
				// the penalty is one hundredth of the per-kill option, so 50 becomes 0.5.
				GlobalVars.PLAYER_factions[STRUCTURE_faction_id - 1].FACTIONscore -= GlobalVars.WORLD_OPTIONS_fraction_drop_per_kill * 0.01f;
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify ("notify_structure_kill.png", STRUCTURE_name + " has been destroyed.", STRUCTURE_owner + " has been notified that " + STRUCTURE_name + " has been damaged beyond repair. Your current standing with the " + STRUCTURE_faction + " has decreased greatly for this offense.");
			}


			// STATS
			GlobalVars.PLAYER_stats [58].STATpoints ++;
				
			
			// DROP CRATES
			dropCargo (num_explosions);

			// DESTROY THIS
			Destroy (gameObject);
		}
	}

	
	
	
	/// <summary>
	/// Fired by the delayed Invoke in takeDamage. It does nothing if the attacker has since been
	/// destroyed.
	/// </summary>
	public void lawEnforcementCheck()
	{
		if(STRUCTURE_attacked_by != null)
		{
			MAIN_vars.GO.GetComponent<MAIN_vars>().lawEnforcement (10, gameObject, STRUCTURE_attacked_by);
		}
	}



	
		
	//STRUCTURE CARGO
	public void addToCargo(int item_id, int item_qty)
	{
		// Items with empty raw data are ignored. A stackable item already in cargo gets the
		// quantity added; otherwise a new entry is appended, so a non-stackable item loaded twice
		// appears twice.
		string item_raw = GlobalDatabase.DBITEMS [item_id].DBrawdata;
		
		if(item_raw != "")
		{
			bool add = false;
			
			foreach (DATABASE_ITEM item in STRUCTURE_cargo_inventory)
			{
				if(item_id == item.DBid && item.DBis_stackable == true)
				{
					item.DBqty += item_qty;
					add = true;
					break;
				}
			}
			
			if(add == false)
			{
				STRUCTURE_cargo_inventory.Add(new DATABASE_ITEM(item_raw, item_qty, 0f,  ""));
			}
		}
	}






	/// <summary>
	/// Every crate rolls against the whole cargo list, which is not reduced here. For each item, a
	/// roll of 1-99 above the drop-chance option adds between 1 and quantity minus 1, e.g. 1-9 from
	/// 10; a quantity of 1 gives 1.
	/// </summary>
	public void dropCargo(int crate_count)
	{
		for(int i = 0; i < crate_count; i++)
		{
			GameObject CRATE = Instantiate (GlobalPrefabs.ITEMPF[7], transform.position + Random.insideUnitSphere * 100f, Quaternion.identity);
			CRATE.GetComponent<CRATE>().CRATE_max_capacity = 1000f;
			CRATE.GetComponent<CRATE>().CRATE_name = STRUCTURE_name + " Crate";
			CRATE.GetComponent<CRATE>().CRATE_owner = STRUCTURE_owner;
			CRATE.GetComponent<CRATE>().CRATE_class = STRUCTURE_class;
			
			CRATE.GetComponent<CRATE>().CRATE_inventory.Clear ();
			
			//ADD CARGO
			foreach (DATABASE_ITEM item in STRUCTURE_cargo_inventory)
			{
				if(Random.Range (1, 100) > GlobalVars.WORLD_OPTIONS_chance_crate_item_drop)
				{
					CRATE.GetComponent<CRATE>().addToCrateCargo (item.DBid, Random.Range (1, item.DBqty));
				}
			}
		}
	}
	
	
	
	
	
	/// <summary>
	/// Writes only for player structures whose save file exists. Lines are copied up to the
	/// &lt;CARGO&gt; marker, with upgrade_timer rewritten and loose CARGO lines dropped. The marker
	/// is then followed by the current cargo and copying stops, so nothing after the marker in the
	/// file is kept. Entries with quantity 0 or less are skipped.
	/// </summary>
	public void saveStructureCargo()
	{
		if(STRUCTURE_admin == true)
		{
			string filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures/" + STRUCTURE_filename;
		
			if(System.IO.File.Exists(filename) == true)
			{
				string[] lines = System.IO.File.ReadAllLines(filename);
				string temp_SHIP_data = "";
			
				for(int i = 0; i < lines.Length; i++)
				{
	                string[] temp_split = lines[i].Split(char.Parse(";"));


					if(temp_split[0] == "STRUCTURE" && temp_split[1] == "upgrade_timer")
					{
						lines[i] = "STRUCTURE;upgrade_timer;" + STRUCTURE_upgrade_timer.ToString();
					}
				
					if(temp_split[0] == "<CARGO>")
					{
						temp_SHIP_data = temp_SHIP_data + "<CARGO>\r\n";

						foreach (DATABASE_ITEM item in STRUCTURE_cargo_inventory)
						{
							if(item != null && item.DBqty > 0)
							{
								temp_SHIP_data = temp_SHIP_data +  "CARGO;" + item.DBqty.ToString () + ";" + item.DBid.ToString () + "\r\n";
							}
						}
						
						break;
					}
					else if (temp_split[0] != "CARGO")
					{
						temp_SHIP_data = temp_SHIP_data +  lines [i] + "\r\n";
					}
				}
			
				//SAVE
                System.IO.File.WriteAllText(filename, temp_SHIP_data);
			}
		}
	}
	
	
	
	
	
	/// <summary>
	/// Rewrites each Lockbox PART line of the save file with the contents of the LOCKBOX crate
	/// whose name equals field 9. The contents go in field 12 as id,qty pairs joined by #, e.g.
	/// 12,3#40,1, and the line needs at least 17 fields. Other lines are copied unchanged. A
	/// Lockbox line with no matching crate is not written, and several matching crates each write a
	/// copy.
	/// </summary>
	public void saveStructureLockbox()
	{
		GameObject[] lockbox_items = GameObject.FindGameObjectsWithTag("LOCKBOX");
		string filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures/" + STRUCTURE_filename;
		
		if(System.IO.File.Exists(filename) == true)
		{
			string SHIP_data = "";
			string temp_cargo = "";
			string[] lines = System.IO.File.ReadAllLines(filename);
			
			for(int i = 0; i < lines.Length; i++)
			{
                string[] temp_split = lines[i].Split(char.Parse(";"));
				

				if(temp_split[0] == "PART" && temp_split[2] == "Lockbox")
				{
					temp_cargo = "";
					
					foreach (GameObject go in lockbox_items)
					{
						if(go.GetComponent<CRATE>().CRATE_name == temp_split[9])
						{
							foreach(DATABASE_ITEM item in go.GetComponent<CRATE>().CRATE_inventory)
							{
								if(item.DBqty > 0)
								{
									if(temp_cargo != "")
									{
										temp_cargo += "#";
									}
									
									temp_cargo = temp_cargo + item.DBid.ToString () + "," + item.DBqty.ToString ();
								}
							}
							
							SHIP_data = SHIP_data + temp_split[0] + ";" + temp_split[1] + ";" + temp_split[2] + ";" + temp_split[3] + ";" + temp_split[4] + ";" + temp_split[5] + ";" + temp_split[6] + ";" + temp_split[7] + ";" + temp_split[8] + ";" + temp_split[9] + ";" + temp_split[10] + ";" + temp_split[11] + ";" + temp_cargo + ";" + temp_split[13] + ";" + temp_split[14] + ";" + temp_split[15] + ";" + temp_split[16] + "\r\n";
						}
					}
				}
				else
				{
					SHIP_data = SHIP_data + lines[i] + "\r\n";
				}
			}
			
			//SAVE
            System.IO.File.WriteAllText(filename, SHIP_data);
		}
	}
	
	




	/// <summary>
	/// Generates a station file from a template, adds it to the player map and GlobalDatabase,
	/// spawns the station object at this position and destroys this structure.
	/// </summary>
	public void upgradeToStation()
	{

		// FIRST PICK A RANDOM STATION TYPE
		List<string> STATION_available_st_types = new List<string>();
		// The type is drawn from field 1 of each non-empty, tab-stripped line of
		// station_economy.txt.
		STATION_available_st_types.Clear();
		
		string[] temp_lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/events/station_economy.txt");
		
		foreach(string line in temp_lines)
		{
			string temp_line = line.Replace("\t", "");
			
			if(temp_line != null && temp_line != "")
			{
				string[] temp_split = temp_line.Split(char.Parse(";"));
				
				STATION_available_st_types.Add(temp_split[1]);
			}
		}
		
		int temp_type_int = Random.Range(0, STATION_available_st_types.Count);
		
		string STATION_type = STATION_available_st_types[temp_type_int];






		// GET A RANDOM ID
		int rand_id = Random.Range(999, 9999);
		// With ints the top is exclusive, so the id is 999-9998, giving names like
		// sector_4_station_1234.txt.
		string filename = "sector_" + GlobalVars.SECTOR_id.ToString () + "_station_" + rand_id.ToString () + ".txt";
		string template_filename = Application.dataPath + "/MOD/objects/station_template.txt";
		// The new station file goes into the current save's stations folder; the template stays
		// untouched.
		string dest_filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + filename;
		
		//READ TEMPLATE
		string data = System.IO.File.ReadAllText(template_filename);
		
		//SET DEFAULTS
		data = data.Replace ("<STATION_NAME>", GlobalVars.PLAYER_name + " " + Random.Range (99, 999).ToString ());
		// Fills the template placeholders. The name is the player name plus a number from 99 to
		// 998; faction, level and icon are fixed values.
		data = data.Replace ("<STATION_TYPE>", STATION_type);
		data = data.Replace ("<STATION_OWNER>", GlobalVars.PLAYER_name);
		data = data.Replace ("<STATION_FACTION>", "Alpha");
		data = data.Replace ("<STATION_LEVEL>", "10");
		data = data.Replace ("<STATION_ICON>", "new_station.png");
		data = data.Replace ("<STATION_FILENAME>", filename);
		
		//CREATE QUERY OF ALL ITEMS
		List<DATABASE_ITEM> item_list = new List<DATABASE_ITEM>();
		
		// Only database items below index 4000 can appear in the market.
		for (int i = 0; i <= GlobalDatabase.DBITEMS.Length-1; i++)
		{
			if (GlobalDatabase.DBITEMS[i] != null && i < 4000)
			{
				item_list.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[i].DBrawdata, 1, 1f, ""));
			}
		}
		
		//CREATE STATION MARKET
		string data_items = "";
		
		// Writes 101 market lines (0-100 inclusive), each with an item from list index 1 up to
		// Count-1, a quantity of 5-39 and a price factor of 0.75-2.00.
		for (int i = 0; i <= 100; i++)
		{
			int item_roll = Random.Range(1, item_list.Count);
			
			data_items = data_items + "ITEM;" + item_list[item_roll].DBid.ToString() + ";" + Random.Range(5, 40).ToString () + ";" + Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
		}
		
		//CREATE QUERY OF ALL SKILLS
		List<DATABASE_SKILL> skill_list = new List<DATABASE_SKILL>();
		
		for (int i = 0; i <= GlobalDatabase.DBSKILLS.Length-1; i++)
		{
			if (GlobalDatabase.DBSKILLS[i] != null)
			{
				skill_list.Add(new DATABASE_SKILL(GlobalDatabase.DBSKILLS[i].SKILLrawdata, 1f));
			}
		}
		
		//CREATE STATION SKILLS
		string data_skills = "";
		// Writes 51 skills picked the same way, each with an xp factor written to two decimals.
		for (int i = 0; i <= 50; i++)
		{
			int skill_roll = Random.Range(1, skill_list.Count);
			float skill_xp = Random.Range(0.75f, 2f);
			
			data_skills = data_skills + "SKILL;" + skill_list[skill_roll].SKILLid.ToString() + ";" + skill_xp.ToString("F2") + "\r\n";
		}
		
		
		//CREATE HANGAR SHIPS
		var dir = new System.IO.DirectoryInfo(Application.dataPath + "/MOD/ships/");
		var files = dir.GetFiles("*.txt");
		
		string data_hangar = "";
		// Five hangar slots numbered 1-5, each naming a ship definition file from MOD/ships with a
		// 0.75-2.00 factor.
		for (int i = 1; i <= 5; i++)
		{
			int roll_hangar_file = Random.Range(0, files.Length-1);

			data_hangar = data_hangar + "SHIP;" + i.ToString() + ";" + Random.Range(0.75f, 2f).ToString("F2") + ";" + System.IO.Path.GetFileName(files[roll_hangar_file].Name) + "\r\n";
		}

		
		//CREATE ENTERTAINMENT SETTINGS
		string[] gsettings = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/objects/station_entertainment.txt");
		string data_entertainment = "";
		
		foreach (string line in gsettings)
		{
			string[] temp_split = (line.Replace ("\t", "").Split(char.Parse(";")));
			
			// Keeps about half the ENTERTAINMENT lines, rewritten without their field 1.
			if(temp_split[0] == "ENTERTAINMENT" && Random.Range (0, 100) >= 50)
			{
				data_entertainment = data_entertainment + temp_split[0] + ";" + temp_split[2] + ";" + temp_split[3] + ";" + temp_split[4] + ";" + temp_split[5] + ";" + temp_split[6] + ";" + temp_split[7] + "\r\n";
			}
		}
		
		//INSERT ITEMS AND SKILLS
		data = data.Replace ("<MARKET_ITEMS>", data_items);
		data = data.Replace ("<SKILLS_ITEMS>", data_skills);
		data = data.Replace ("<HANGAR_ITEMS>", data_hangar);
		data = data.Replace ("<ENTERTAINMENT_ITEMS>", data_entertainment);
		
		
		//WRITE
		System.IO.File.WriteAllText(dest_filename, data);
		
		
		//UPDATE MAP
		string MAP_content = System.IO.File.ReadAllText(GlobalVars.PLAYER_MAP_fullpath_filename);
		
		// Inserts the new STATION line right after the map's header comment line. If that header
		// is missing, the map is written back unchanged.
		MAP_content = MAP_content.Replace ("// STATION;Sector filename;X poisition;Y position;Z position", "// STATION;Sector filename;X poisition;Y position;Z position\r\n" + "STATION;" + filename + ";" + transform.position.x.ToString () + ";" + transform.position.y.ToString () + ";" + transform.position.z.ToString ());
		
        System.IO.File.WriteAllText(GlobalVars.PLAYER_MAP_fullpath_filename, MAP_content);

		
		//LOAD THIS NEW STATION
		GameObject TEMP_GO = Instantiate (GlobalPrefabs.ITEMPF[10], transform.position, Quaternion.identity);
		// Parenting with false keeps the instantiate position as the local position under
		// MAP_objects.
		TEMP_GO.transform.SetParent (MAIN_generator.GO.GetComponent<MAIN_generator>().MAP_objects, false);
		
		TEMP_GO.GetComponent<STATION>().STATION_filename = filename;
		TEMP_GO.tag = "STATION";
		
		
		
		
		// LOAD THE STATION DATA INTO THE DATABASE SO THAT THE MAP IS FULLY FUNCTIONAL
		int id = GlobalVars.GAME_total_stations + 1;
		string[] lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + filename);
		
		
		//DATA
		int item_id = 0;
		string name = "";
		string type = "";
		string owner = "";
		string faction = "";
		string material = "";
		string color = "";
		int level = 0;
		string icon = "";
		string c_filename = "";
		float max_hp = 0f;
		float hp = 0f;
		float dockfee = 0f;
		float lease = 0f;
		string seed = "";
		string interior_seed = "";
		bool services_lounge = false;
		bool services_market = false;
		bool services_refinery = false;
		bool services_garage = false;
		bool services_university = false;
		bool services_hangar = false;
		bool services_storage = false;
		bool services_fabricator = false;
		bool services_contracts = false;
		bool services_admin = false;
		
		
		// Reading stops at SERVICES;admin, so that key must follow every other field needed here.
		// item_id stays 0 unless the file has a STATION;id line.
		foreach (string line in lines)
		{
			string[] temp_split = (line.Split(char.Parse(";")));
			
			if(temp_split[0] == "STATION" && temp_split[1] == "id")
			{
				item_id = id;
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "name")
			{
				name = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "level")
			{
				level = int.Parse(temp_split[2]);
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "type")
			{
				type = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "owner")
			{
				owner = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "faction")
			{
				faction = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "material")
			{
				material = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "color")
			{
				color = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "icon")
			{
				icon = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "filename")
			{
				c_filename = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "max_hp")
			{
				max_hp = float.Parse(temp_split[2]);
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "hp")
			{
				hp = float.Parse(temp_split[2]);
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "dockfee")
			{
				dockfee = float.Parse(temp_split[2]);
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "lease")
			{
				lease = float.Parse(temp_split[2]);
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "seed")
			{
				seed = temp_split[2];
			}
			if(temp_split[0] == "STATION" && temp_split[1] == "interior_seed")
			{
				interior_seed = temp_split[2];
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "lounge")
			{
				services_lounge = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "market")
			{
				services_market = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "refinery")
			{
				services_refinery = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "garage")
			{
				services_garage = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "university")
			{
				services_university = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "hangar")
			{
				services_hangar = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "storage")
			{
				services_storage = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "fabricator")
			{
				services_fabricator = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "contracts")
			{
				services_contracts = bool.Parse(temp_split[2]);
			}
			if(temp_split[0] == "SERVICES" && temp_split[1] == "admin")
			{
				services_admin = bool.Parse(temp_split[2]);
				break;
			}
		}


		string[] gsettings2 = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/events/station_economy.txt");
		string buy_items2 = "";
		string sell_items2 = "";
		bool already_set = false;
		
		foreach (string line in gsettings2)
		{
			string temp_line = line.Replace ("\t", "");
			
			if(temp_line != null && temp_line != "")
			{
				string[] temp_split = temp_line.Split(char.Parse(";"));
				
				// The first economy line whose field 1 equals or contains the type and has at
				// least five fields supplies the buy and sell lists. With no match, the fixed
				// lists below are used.
				if((temp_split[1] == type || temp_split[1].Contains (type)) && temp_split.Length >= 5)
				{
					buy_items2 = temp_split[3];
					sell_items2 = temp_split[4];
					already_set = true;
					break;
				}
			}
		}

		if(already_set == false)
		{
			buy_items2 = "353,302,351,312,300";
			sell_items2 = "330,322,341,333,325";
		}

		// Takes the second underscore-separated part of the generated name, the sector id:
		// sector_4_station_1234.txt gives 4.
		int faction_id = int.Parse(filename.Split (char.Parse ("."))[0].Split (char.Parse ("_"))[1]);

		
		// Registers the station at index id with the parsed values and economy lists, then this
		// structure is destroyed.
		GlobalDatabase.STAITEMS[id] = new STATION_ITEM(item_id, faction_id, type, name, owner, faction, material, color, level, icon, c_filename, max_hp, hp, dockfee, lease, seed, interior_seed, services_lounge, services_market, services_refinery, services_garage, services_university, services_hangar, services_storage, services_fabricator, services_contracts, services_admin, buy_items2, sell_items2);

		Destroy (gameObject);
	}







	/// <summary>
	/// Ignored over UI or while left Ctrl or Alt is held. A second press within one second, or any
	/// press when autopilot-on-select is off, sends the player ship here. Each press restarts the
	/// timer and plays a sound.
	/// </summary>
	void OnMouseDown()
	{
		if(!MAIN_gui.checkMouseOverUItag("hud_ui") && !MAIN_gui.checkMouseOverUI() && !Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt))
		{	
			if(Time.time - double_click_timer < 1.0f || GlobalVars.GAME_OPTIONS_autopilot_select == false)
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget (gameObject);
			}
			
			double_click_timer = Time.time;
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (2);
		}
	}
	
	
	
	
	/// <summary>
	/// In map editor mode, the release selects this structure's map line and sends a replacement
	/// STRUCTURE line with its position to one decimal. Otherwise a plain click adds it to the
	/// ship's targeting, Alt passes it to the fleet panel, and Ctrl alone does nothing.
	/// </summary>
	void OnMouseUp()
	{
		if(MAIN_gui.checkMouseOverUItag("hud_ui") || MAIN_gui.checkMouseOverUI())
		{
			// DO NOTHING
		}
		else
		{
			if(GlobalVars.GAME_OPTIONS_map_editor_mode == true)
			{
				GameObject temp_PANEL = GameObject.Find("panel_map_editor");
				temp_PANEL.GetComponent<PANEL_map_editor>().selected_map_object_line_id = STRUCTURE_line_id;
				
				string new_line = "STRUCTURE;" + STRUCTURE_filename + ";" + transform.position.x.ToString ("F1") + ";" + transform.position.y.ToString ("F1") + ";" + transform.position.z.ToString ("F1");
				temp_PANEL.GetComponent<PANEL_map_editor>().editMapData (new_line);
			}
			else
			{
				//IF SHIP EXISTS ADD THIS STRUCTURE TO THE TARGETING COMPUTER
				if(GlobalGUIVars.SHIP_gameobject != null && !Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt))
				{
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting (gameObject);
				}
				else if(Input.GetKey(GlobalVars.KEY_OPTIONS_lalt))
				{
					PANEL_fleet.GO.GetComponent<PANEL_fleet>().clickTargetAllSelected(gameObject);
				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// In map editor mode, the structure follows the mouse at its current depth from the main
	/// camera.
	/// </summary>
	void OnMouseDrag()
	{
		if(GlobalVars.GAME_OPTIONS_map_editor_mode == true)
		{
			float distance_to_screen = Camera.main.WorldToScreenPoint(transform.position).z;
			Vector3 move_to = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance_to_screen));
			
			transform.position = move_to;
		}
	}
	
	
	
	/// <summary>
	/// The index arrives as text and is parsed; a non-number or an out-of-range index throws.
	/// </summary>
	public void swapMaterial (string id)
	{
		int temp_id = int.Parse (id);
		GetComponent<MeshRenderer>().material = STRUCTURE_materials[temp_id];
	}
}
