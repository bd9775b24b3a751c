/*
 * Builds a sandbox new-game setup screen in which the player picks pilot details and world
 * settings through sliders grouped into category panels. Start reads game-mode descriptions and
 * station type names from MOD text files, fills a fixed structure list, applies the UI scale from
 * the title scene's object, then launches preloadAssets. That coroutine fills the face, faction,
 * profession and entertainment lists one step at a time, then refreshes the pilot options.
 * openSandBoxPanel hides every category panel, shows the requested one and refreshes its values.
 * The SANDBOX_ fields hold the chosen values, and the LIST_ and ARRAY_ collections are shared with
 * the rest of the class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using System.Threading;
using System.Globalization;

public partial class MAIN_new_sandbox : MonoBehaviour {

	public GameObject PANEL_main;

	public GameObject PANEL_boxmain;
	public GameObject PANEL_console;
	public GameObject panel_loading;
	public GameObject MAIN_title;
	public Text sandbox_console;
	public GameObject FADER;
	public Animation FADER_anime;
	public Text error_pilot_name;
	public CanvasScaler canvas_scaler;
	public Image scene_load_pbar;

	/// <summary>
	/// The faction and profession sliders get their ranges from the list counts in loadFactions and
	/// loadProfessions, and the accessory slider gets its ranges from loadNPCHeads, so each slider
	/// value can serve as an index into its list.
	/// </summary>
	public Slider SLIDER_pilot_gender;
	public Slider SLIDER_pilot_face;
	public Slider SLIDER_pilot_accessory;
	public Slider SLIDER_pilot_faction;
	public Slider SLIDER_pilot_profession;
	public Slider SLIDER_pilot_gamemode;

	public RawImage RIMAGE_pilot_face;
	public RawImage RIMAGE_pilot_accessory;
	public RawImage RIMAGE_pilot_faction;
	public RawImage RIMAGE_pilot_profession;

	public InputField VALUE_pilot_name;
	public Text VALUE_pilot_faction;
	public Text VALUE_pilot_faction_desc;
	public Text VALUE_pilot_profession;
	public Text VALUE_pilot_profession_desc;
	public Text VALUE_pilot_gamemode;
	public Text VALUE_pilot_gamemode_desc;

	public GameObject PANEL_galaxy_layout;
	
	/// <summary>
	/// Each category panel pairs one Slider per setting with a VALUE_ Text of the same suffix, and
	/// openSandBoxPanel calls that category's update...Options("") whenever the panel is shown.
	/// </summary>
	public Slider SLIDER_galaxy_number_of_sectors;
	public Slider SLIDER_galaxy_sector_layout;
	public Slider SLIDER_galaxy_show_unexplored;
	public Slider SLIDER_galaxy_allow_warpdrive;
	public Slider SLIDER_galaxy_sector_environment;
	public Slider SLIDER_galaxy_sector_security;
	
	public Text VALUE_galaxy_number_of_sectors;
	public Text VALUE_galaxy_sector_layout;
	public Text VALUE_galaxy_show_unexplored;
	public Text VALUE_galaxy_allow_warpdrive;
	public Text VALUE_galaxy_sector_environment;
	public Text VALUE_galaxy_sector_security;
	
	public GameObject PANEL_resources;
	
	public Slider SLIDER_resource_spawn_frequency;
	public Slider SLIDER_resource_spawn_rarity;
	public Slider SLIDER_resource_spawn_value;
	public Slider SLIDER_resource_cluster_value;
	public Slider SLIDER_resource_respawn;
	public Slider SLIDER_resource_harvest_rate;
	public Slider SLIDER_resource_harvest_ratio;
	
	public Text VALUE_resource_spawn_frequency;
	public Text VALUE_resource_spawn_rarity;
	public Text VALUE_resource_spawn_value;
	public Text VALUE_resource_cluster_value;
	public Text VALUE_resource_respawn;
	public Text VALUE_resource_harvest_rate;
	public Text VALUE_resource_harvest_ratio;
	
	public GameObject PANEL_economy;
	
	public Slider SLIDER_economy_market_frequency;
	public Slider SLIDER_economy_shipyard_frequency;
	public Slider SLIDER_economy_buy_item_mod;
	public Slider SLIDER_economy_sell_item_mod;
	public Slider SLIDER_economy_buy_order_profit;
	public Slider SLIDER_economy_sell_order_profit;
	public Slider SLIDER_economy_buy_ship_mod;
	public Slider SLIDER_economy_base_tax;
	public Slider SLIDER_economy_event_frequency;
	
	public Text VALUE_economy_market_frequency;
	public Text VALUE_economy_shipyard_frequency;
	public Text VALUE_economy_buy_item_mod;
	public Text VALUE_economy_sell_item_mod;
	public Text VALUE_economy_buy_order_profit;
	public Text VALUE_economy_sell_order_profit;
	public Text VALUE_economy_buy_ship_mod;
	public Text VALUE_economy_base_tax;
	public Text VALUE_economy_event_frequency;
	
	public GameObject PANEL_missions;
	
	public Slider SLIDER_missions_generation_rate;
	public Slider SLIDER_missions_payment_mod;
	public Slider SLIDER_missions_bonus_value;
	public Slider SLIDER_missions_bonus_size;
	public Slider SLIDER_missions_faction_penalty;
	public Slider SLIDER_missions_payment_penalty;
	public Slider SLIDER_missions_deposit_req;
	public Slider SLIDER_missions_available;
	
	public Text VALUE_missions_generation_rate;
	public Text VALUE_missions_payment_mod;
	public Text VALUE_missions_bonus_value;
	public Text VALUE_missions_bonus_size;
	public Text VALUE_missions_faction_penalty;
	public Text VALUE_missions_payment_penalty;
	public Text VALUE_missions_deposit_req;
	public Text VALUE_missions_available;
	
	public GameObject PANEL_npcs;
	
	public Slider SLIDER_npc_speed;
	public Slider SLIDER_npc_attack;
	public Slider SLIDER_npc_intelligence;
	public Slider SLIDER_npc_law;
	public Slider SLIDER_npc_fdrop_shot;
	public Slider SLIDER_npc_fdrop_kill;
	public Slider SLIDER_npc_take_dmg;
	public Slider SLIDER_npc_crate_drop;
	
	public Text VALUE_npc_speed;
	public Text VALUE_npc_attack;
	public Text VALUE_npc_intelligence;
	public Text VALUE_npc_law;
	public Text VALUE_npc_fdrop_shot;
	public Text VALUE_npc_fdrop_kill;
	public Text VALUE_npc_take_dmg;
	public Text VALUE_npc_crate_drop;
	
	public GameObject PANEL_mercs;
	
	public Slider SLIDER_merc_level_progression;
	public Slider SLIDER_merc_payroll_rate;
	public Slider SLIDER_merc_loyalty_drain;
	public Slider SLIDER_merc_loyalty_bonus;
	public Slider SLIDER_merc_faction_hire_modifier;
	public Slider SLIDER_merc_takedmg_modifier;
	public Slider SLIDER_merc_death_faction_penalty;
	
	public Text VALUE_merc_level_progression;
	public Text VALUE_merc_payroll_rate;
	public Text VALUE_merc_loyalty_drain;
	public Text VALUE_merc_loyalty_bonus;
	public Text VALUE_merc_faction_hire_modifier;
	public Text VALUE_merc_takedmg_modifier;
	public Text VALUE_merc_death_faction_penalty;
	
	public GameObject PANEL_raiders;

	public Slider SLIDER_raider_spawn_timer;
	public Slider SLIDER_raider_speed;
	public Slider SLIDER_raider_attack;
	public Slider SLIDER_raider_defense;
	public Slider SLIDER_raider_takedmg_modifier;

	public Text VALUE_raider_spawn_timer;
	public Text VALUE_raider_speed;
	public Text VALUE_raider_attack;
	public Text VALUE_raider_defense;
	public Text VALUE_raider_takedmg_modifier;
	
	public GameObject PANEL_stations;
	
	public Slider SLIDER_station_frequency;
	public Slider SLIDER_station_level;
	public Slider SLIDER_station_refinery_speed;
	public Slider SLIDER_station_fabricator_speed;
	public Slider SLIDER_station_university_speed;
	public Slider SLIDER_repair_armor_modfier;
	public Slider SLIDER_repair_module_modfier;
	public Slider SLIDER_storage_lease_space;
	public Slider SLIDER_storage_lease_cost;
	public Slider SLIDER_dock_fee_modifier;
	
	public Text VALUE_station_frequency;
	public Text VALUE_station_level;
	public Text VALUE_station_refinery_speed;
	public Text VALUE_station_fabricator_speed;
	public Text VALUE_station_university_speed;
	public Text VALUE_repair_armor_modfier;
	public Text VALUE_repair_module_modfier;
	public Text VALUE_storage_lease_space;
	public Text VALUE_storage_lease_cost;
	public Text VALUE_dock_fee_modifier;
	
	public GameObject PANEL_ship;
	
	public Slider SLIDER_ship_lifesupport_drain;
	public Slider SLIDER_ship_afterburner_drain;
	public Slider SLIDER_ship_shield_recharge;
	public Slider SLIDER_ship_energy_recharge;
	public Slider SLIDER_ship_critical_hit;
	public Slider SLIDER_ship_critical_chance;
	public Slider SLIDER_ship_module_damage;
	public Slider SLIDER_ship_takedmg_modifier;
	
	public Text VALUE_ship_lifesupport_drain;
	public Text VALUE_ship_afterburner_drain;
	public Text VALUE_ship_shield_recharge;
	public Text VALUE_ship_energy_recharge;
	public Text VALUE_ship_critical_hit;
	public Text VALUE_ship_critical_chance;
	public Text VALUE_ship_module_damage;
	public Text VALUE_ship_takedmg_modifier;
	
	public GameObject PANEL_events;
	
	public Slider SLIDER_events_economic;
	public Slider SLIDER_events_political;
	public Slider SLIDER_events_research;
	public Slider SLIDER_events_raider;
	public Slider SLIDER_events_environment;
	public Slider SLIDER_events_security;
	public Slider SLIDER_events_social;
	public Slider SLIDER_events_faction;
	
	public Text VALUE_events_economic;
	public Text VALUE_events_political;
	public Text VALUE_events_research;
	public Text VALUE_events_raider;
	public Text VALUE_events_environment;
	public Text VALUE_events_security;
	public Text VALUE_events_social;
	public Text VALUE_events_faction;
	
	public GameObject PANEL_extras;
	
	public Slider SLIDER_extras_game_speed;
	public Slider SLIDER_extras_death_penalty;
	public Slider SLIDER_extras_ship_slow;
	public Slider SLIDER_extras_interior_speed;
	public Slider SLIDER_extras_turret_accuracy;
	public Slider SLIDER_extras_star_recharge;
	
	public Text VALUE_extras_game_speed;
	public Text VALUE_extras_death_penalty;
	public Text VALUE_extras_ship_slow;
	public Text VALUE_extras_interior_speed;
	public Text VALUE_extras_turret_accuracy;
	public Text VALUE_extras_star_recharge;
	
	public GameObject PANEL_skybox;
	
	public Slider SLIDER_skybox_layer_frequency;
	public Slider SLIDER_skybox_color_variation;
	public Slider SLIDER_skybox_fog_frequency;
	public Slider SLIDER_skybox_prop_frequency;
	
	public Text VALUE_skybox_layer_frequency;
	public Text VALUE_skybox_color_variation;
	public Text VALUE_skybox_fog_frequency;
	public Text VALUE_skybox_prop_frequency;
	
	public GameObject PANEL_warpgates;
	
	public Slider SLIDER_warpgates_links;
	public Slider SLIDER_warpgates_toll_frequency;
	public Slider SLIDER_warpgates_toll_modifier;
	public Slider SLIDER_warpgates_locked_frequency;
	public Slider SLIDER_warpgates_key_frequency;
	public Slider SLIDER_warpgates_key_modifier;
	
	public Text VALUE_warpgates_links;
	public Text VALUE_warpgates_toll_frequency;
	public Text VALUE_warpgates_toll_modifier;
	public Text VALUE_warpgates_locked_frequency;
	public Text VALUE_warpgates_key_frequency;
	public Text VALUE_warpgates_key_modifier;
	
	/// <summary>
	/// Chosen sandbox settings, one field per slider with the same suffix; they are public, so
	/// Unity serializes them and shows them in the Inspector, and other components can read them.
	/// </summary>
	public int SANDBOX_galaxy_number_of_sectors;
	public int SANDBOX_galaxy_sector_layout;
	public int SANDBOX_galaxy_show_unexplored;
	public int SANDBOX_galaxy_allow_warpdrive;
	public int SANDBOX_galaxy_sector_environment;
	public float SANDBOX_galaxy_sector_security;
	
	public float SANDBOX_resource_spawn_frequency;
	public float SANDBOX_resource_spawn_rarity;
	public float SANDBOX_resource_spawn_value;
	public float SANDBOX_resource_cluster_value;
	public float SANDBOX_resource_respawn;
	public float SANDBOX_resource_harvest_rate;
	public float SANDBOX_resource_harvest_ratio;
	
	public int SANDBOX_economy_market_frequency;
	public int SANDBOX_economy_shipyard_frequency;
	public float SANDBOX_economy_buy_item_mod;
	public float SANDBOX_economy_sell_item_mod;
	public float SANDBOX_economy_buy_order_profit;
	public float SANDBOX_economy_sell_order_profit;
	public float SANDBOX_economy_buy_ship_mod;
	public float SANDBOX_economy_base_tax;
	public int SANDBOX_economy_event_frequency;
	
	public float SANDBOX_missions_generation_rate;
	public float SANDBOX_missions_payment_mod;
	public float SANDBOX_missions_bonus_value;
	public float SANDBOX_missions_bonus_size;
	public float SANDBOX_missions_faction_penalty;
	public float SANDBOX_missions_payment_penalty;
	public float SANDBOX_missions_deposit_req;
	public float SANDBOX_missions_available;
	
	public float SANDBOX_npc_speed;
	public float SANDBOX_npc_attack;
	public int SANDBOX_npc_intelligence;
	public int SANDBOX_npc_law;
	public float SANDBOX_npc_fdrop_shot;
	public float SANDBOX_npc_fdrop_kill;
	public float SANDBOX_npc_take_dmg;
	public float SANDBOX_npc_crate_drop;
	
	public float SANDBOX_merc_level_progression;
	public float SANDBOX_merc_payroll_rate;
	public float SANDBOX_merc_loyalty_drain;
	public float SANDBOX_merc_loyalty_bonus;
	public float SANDBOX_merc_faction_hire_modifier;
	public float SANDBOX_merc_takedmg_modifier;
	public float SANDBOX_merc_death_faction_penalty;
	
	public float SANDBOX_raider_spawn_timer;
	public float SANDBOX_raider_speed;
	public float SANDBOX_raider_attack;
	public float SANDBOX_raider_defense;
	public float SANDBOX_raider_takedmg_modifier;
	
	public int SANDBOX_station_frequency;
	public int SANDBOX_station_level;
	public float SANDBOX_station_refinery_speed;
	public float SANDBOX_station_fabricator_speed;
	public float SANDBOX_station_university_speed;
	public float SANDBOX_repair_armor_modfier;
	public float SANDBOX_repair_module_modfier;
	public float SANDBOX_storage_lease_space;
	public float SANDBOX_storage_lease_cost;
	public float SANDBOX_dock_fee_modifier;
	
	public float SANDBOX_ship_lifesupport_drain;
	public float SANDBOX_ship_afterburner_drain;
	public float SANDBOX_ship_shield_recharge;
	public float SANDBOX_ship_energy_recharge;
	public float SANDBOX_ship_critical_hit;
	public float SANDBOX_ship_critical_chance;
	public float SANDBOX_ship_module_damage;
	public float SANDBOX_ship_takedmg_modifier;
	
	public int SANDBOX_events_economic;
	public int SANDBOX_events_political;
	public int SANDBOX_events_research;
	public int SANDBOX_events_raider;
	public int SANDBOX_events_environment;
	public int SANDBOX_events_security;
	public int SANDBOX_events_social;
	public int SANDBOX_events_faction;
	
	public float SANDBOX_extras_game_speed;
	public int SANDBOX_extras_death_penalty;
	public float SANDBOX_extras_ship_slow;
	public float SANDBOX_extras_interior_speed;
	public float SANDBOX_extras_turret_accuracy;
	public float SANDBOX_extras_star_recharge;
	
	public int SANDBOX_skybox_layer_frequency;
	public int SANDBOX_skybox_color_variation;
	public int SANDBOX_skybox_fog_frequency;
	public int SANDBOX_skybox_prop_frequency;
	
	public int SANDBOX_warpgates_links;
	public int SANDBOX_warpgates_toll_frequency;
	public float SANDBOX_warpgates_toll_modifier;
	public int SANDBOX_warpgates_locked_frequency;
	public int SANDBOX_warpgates_key_frequency;
	public float SANDBOX_warpgates_key_modifier;
	
	public int SANDBOX_pilot_gender;
	public int SANDBOX_pilot_face;
	public int SANDBOX_pilot_accessory;
	public int SANDBOX_pilot_faction;
	public int SANDBOX_pilot_profession;
	public int SANDBOX_pilot_gamemode;
	
	/// <summary>
	/// SANDBOX_pilot_startship is set to a fixed ship data id in Start.
	/// </summary>
	public string SANDBOX_pilot_name;
	public string SANDBOX_pilot_startship;
	public string SANDBOX_pilot_face_image_filename;

	public float alpha_fade;
	
	/// <summary>
	/// Forcing en-US culture makes number parsing and formatting on the main thread use '.' as the
	/// decimal separator whatever the system locale. Awake runs before Start, so the int.Parse in
	/// loadProfessions and any later float formatting already see this culture.
	/// </summary>
	void Awake() {
		Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
	}
	
	// Use this for initialization
	void Start () {
		
		Application.targetFrameRate = 60;
		
		// Random.Range with int arguments excludes its maximum, so the default name runs from
		// NewPilot1000 to NewPilot9998, for example NewPilot4821.
		VALUE_pilot_name.text = "NewPilot" + Random.Range(1000,9999).ToString();
		
		FADER_anime.Play("new_campaign_fadein");
		
		// Game mode names and their description texts share an index, so entry 1 of
		// ARRAY_game_mode goes with entry 1 of ARRAY_game_desc; both arrays need at least three
		// slots.
		ARRAY_game_mode[0] = "Freeplay";
		ARRAY_game_mode[1] = "Original HSE";
		ARRAY_game_mode[2] = "Peaceful Universe";
		
		// File.ReadAllText throws if a description file is missing, which ends Start at this
		// point; the station types, start ship, UI scale and preloadAssets coroutine would then
		// never be set up.
		ARRAY_game_desc[0] = File.ReadAllText(Application.dataPath + "/MOD/objects/gm_sandbox.txt");
		ARRAY_game_desc[1] = File.ReadAllText(Application.dataPath + "/MOD/objects/gm_hse_original.txt");
		ARRAY_game_desc[2] = File.ReadAllText(Application.dataPath + "/MOD/objects/gm_peaceful.txt");
		
		// Tabs are stripped and blank lines skipped, then the second ';'-separated field of each
		// line is taken as a station type. For example, "\tSTATION;mining;..." adds "mining". A
		// comment line is skipped only if its first field is exactly "//", so it must be written
		// as "//;...". Every other non-blank line needs at least two fields.
		string[] file_ECONOMY = File.ReadAllLines(Application.dataPath + "/MOD/events/station_economy.txt");
		foreach (string line_ECONOMY in file_ECONOMY) {
			string linecoma_ECONOMY = line_ECONOMY.Replace("\t","");
			if (linecoma_ECONOMY != null && linecoma_ECONOMY != "") {
				string[] commalist_ECONOMY = linecoma_ECONOMY.Split(';');
				if (commalist_ECONOMY[0] != "//") {
					LIST_station_types.Add(commalist_ECONOMY[1]);
				}
			}
		}
		
		SANDBOX_pilot_startship = "ship_data_(excavation_escort_1_startship)";
		
		// GameObject.Find returns only active objects, so when this scene runs without the title
		// scene's object, MAIN_title is null and the UI scale, colours and sounds below are
		// skipped.
		MAIN_title = GameObject.Find("MAIN_title");
		
		// Structure data file names are fixed here rather than read from a folder; each Start
		// appends them to LIST_structures_data.
		LIST_structures_data.Add("structure_dock_1.txt");
		LIST_structures_data.Add("structure_energy_gen_1.txt");
		LIST_structures_data.Add("structure_farm_1.txt");
		LIST_structures_data.Add("structure_gun_platform_1.txt");
		LIST_structures_data.Add("structure_habitat_1.txt");
		LIST_structures_data.Add("structure_machine_1.txt");
		LIST_structures_data.Add("structure_medical_1.txt");
		LIST_structures_data.Add("structure_office_1.txt");
		LIST_structures_data.Add("structure_raider_hideout.txt");
		LIST_structures_data.Add("structure_recon_1.txt");
		LIST_structures_data.Add("structure_storage_1.txt");
		
		// UI scale and colours come from the title scene's options, so this screen matches the
		// settings the player chose there.
		if (MAIN_title != null) {
			canvas_scaler.scaleFactor = MAIN_title.GetComponent<MAIN_title>().OPTION_ui_scale;
			MAIN_title.GetComponent<MAIN_title>().setUIColors();
		}

		StartCoroutine(preloadAssets());
	}

	/// <summary>
	/// Runs each loader in turn with a 0.25 second wait between them, so the work is spread over
	/// several frames and takes at least one second. updatePilotOptions comes last so it only runs
	/// after the face, faction and profession lists and the slider ranges are in place.
	/// WaitForSeconds uses scaled time.
	/// </summary>
	public IEnumerator preloadAssets() {
		
		loadNPCHeads();
		
		yield return new WaitForSeconds(0.25f);
		
		loadFactions();
		
		yield return new WaitForSeconds(0.25f);
		
		loadProfessions();
		
		yield return new WaitForSeconds(0.25f);
		
		loadEntertainment();
		
		yield return new WaitForSeconds(0.25f);
		
		updatePilotOptions("");
	}

	/// <summary>
	/// The scene is loaded by name, so "title" must be present in the build's scene list.
	/// </summary>
	public void backtotitle() {
		SceneManager.LoadScene("title");
	}

	/// <summary>
	/// Takes a panel key from a UI button. It first hides every category panel, then shows at most
	/// one. "" or "main" shows the main box, and any unknown key leaves all panels hidden. Each
	/// category's update runs before FadeIn, so the panel shows fresh values as it fades in. The
	/// click sound plays whatever the key was.
	/// </summary>
	public void openSandBoxPanel(string panel) {
		
		PANEL_boxmain.SetActive(false);
		PANEL_galaxy_layout.SetActive(false);
		PANEL_resources.SetActive(false);
		PANEL_economy.SetActive(false);
		PANEL_missions.SetActive(false);
		PANEL_npcs.SetActive(false);
		PANEL_mercs.SetActive(false);
		PANEL_raiders.SetActive(false);
		PANEL_stations.SetActive(false);
		PANEL_ship.SetActive(false);
		PANEL_events.SetActive(false);
		PANEL_extras.SetActive(false);
		PANEL_skybox.SetActive(false);
		PANEL_warpgates.SetActive(false);
		
		if (panel == "" || panel == "main") {
			PANEL_boxmain.SetActive(true);
			FadeIn(PANEL_boxmain);
		}
		
		if (panel == "galaxy") {
			PANEL_galaxy_layout.SetActive(true);
			updateGalaxyOptions("");
			FadeIn(PANEL_galaxy_layout);
		}
		
		if (panel == "resource") {
			PANEL_resources.SetActive(true);
			updateResourceOptions("");
			FadeIn(PANEL_resources);
		}
		
		if (panel == "economy") {
			PANEL_economy.SetActive(true);
			updateEconomyOptions("");
			FadeIn(PANEL_economy);
		}
		
		if (panel == "missions") {
			PANEL_missions.SetActive(true);
			updateMissionsOptions("");
			FadeIn(PANEL_missions);
		}
		
		if (panel == "npcs") {
			PANEL_npcs.SetActive(true);
			updateNpcsOptions("");
			FadeIn(PANEL_npcs);
		}
		
		if (panel == "mercs") {
			PANEL_mercs.SetActive(true);
			updateMercOptions("");
			FadeIn(PANEL_mercs);
		}
		
		if (panel == "raiders") {
			PANEL_raiders.SetActive(true);
			updateRaidersOptions("");
			FadeIn(PANEL_raiders);
		}
		
		if (panel == "stations") {
			PANEL_stations.SetActive(true);
			updateStationsOptions("");
			FadeIn(PANEL_stations);
		}
		
		if (panel == "ship") {
			PANEL_ship.SetActive(true);
			updateShipOptions("");
			FadeIn(PANEL_ship);
		}
		
		if (panel == "events") {
			PANEL_events.SetActive(true);
			updateEventsOptions("");
			FadeIn(PANEL_events);
		}
		
		if (panel == "extras") {
			PANEL_extras.SetActive(true);
			updateExtrasOptions("");
			FadeIn(PANEL_extras);
		}
		
		if (panel == "skybox") {
			PANEL_skybox.SetActive(true);
			updateSkyboxOptions("");
			FadeIn(PANEL_skybox);
		}
		
		if (panel == "warpgates") {
			PANEL_warpgates.SetActive(true);
			updateWarpgateOptions("");
			FadeIn(PANEL_warpgates);
		}
		
		if (MAIN_title != null) {
			// Sound index 1 is used for panel changes, while mouseOverBtn uses index 0 for hover.
			MAIN_title.GetComponent<MAIN_title>().playGUISFX(1);
		}
	}

	public void mouseOverBtn() {
		if (MAIN_title != null) {
			MAIN_title.GetComponent<MAIN_title>().playGUISFX(0);
		}
	}

	/// <summary>
	/// Sorts the PNG files in the faces folder by the text before their first underscore. For
	/// example, "male_03.png" goes to the male list, "female_03.png" to the female list and
	/// "accessory_2.png" to the accessory list. Files with any other prefix are ignored. The lists
	/// are appended to, not cleared, so a second call would add duplicates.
	/// </summary>
	public void loadNPCHeads() {
		// The trailing slash matters because the directory path is built by string concatenation.
		DirectoryInfo directory = new DirectoryInfo(Application.dataPath+"/MOD/scripting/npcs/faces/");
		FileInfo[] info = directory.GetFiles("*.png");
		foreach (FileInfo f in info) {
			string image_name = f.Name;
			string[] image_namear = image_name.Split('_');
			if (image_namear[0] == "male") LIST_male_heads.Add(image_name);
			if (image_namear[0] == "female") LIST_female_heads.Add(image_name);
			if (image_namear[0] == "accessory") LIST_accessory_heads.Add(image_name);
		}
		// Setting maxValue to Count - 1 keeps the slider inside the list's index range; with no
		// accessory images it becomes -1.
		SLIDER_pilot_accessory.maxValue = LIST_accessory_heads.Count - 1;
	}

	/// <summary>
	/// Keeps every full line whose first ';'-separated field is "FACTION", in file order, so a
	/// faction's position in the file is its slider index. Unlike the other loaders, it does not
	/// strip tabs, so a line starting with a tab is skipped. The list is appended to, not cleared.
	/// </summary>
	public void loadFactions() {
		string[] file_FACT = File.ReadAllLines(Application.dataPath + "/MOD/factions/factions_database.txt");
		foreach (string line_FACT in file_FACT) {
			string[] commalist_FACT = line_FACT.Split(';');
			if (commalist_FACT[0] == "FACTION") {
				LIST_factions_data.Add(line_FACT);
			}
		}
		SLIDER_pilot_faction.minValue = 0;
		SLIDER_pilot_faction.maxValue = LIST_factions_data.Count-1;
	}

	/// <summary>
	/// Keeps a tab-stripped line only if its first field is "PROFESSION" and its seventh field
	/// (index 6) parses as an integer of zero or more. For example, a line with -1 in that field is
	/// left out of the list and the slider range. Because of the &amp;&amp; short-circuit, only
	/// PROFESSION lines are parsed, and each needs at least seven fields. int.Parse throws on
	/// anything that is not a whole number.
	/// </summary>
	public void loadProfessions() {
		string[] file_PROF = File.ReadAllLines(Application.dataPath + "/MOD/professions/professions_database.txt");
		foreach (string line_PROF in file_PROF) {
			string linecoma_PROF = line_PROF.Replace("\t","");
			string[] commalist_PROF = linecoma_PROF.Split(';');
			if (commalist_PROF[0] == "PROFESSION" && int.Parse(commalist_PROF[6]) >= 0) {
				LIST_professions_data.Add(linecoma_PROF);
			}
		}
		SLIDER_pilot_profession.minValue = 0;
		SLIDER_pilot_profession.maxValue = LIST_professions_data.Count-1;
	}
	
	/// <summary>
	/// Clears the list first, so calling it again rebuilds the list rather than duplicating
	/// entries.
	/// </summary>
	public void loadEntertainment() {
		LIST_entertainment_data.Clear();
		string[] file_ENT = File.ReadAllLines(Application.dataPath + "/MOD/objects/station_entertainment.txt");
		foreach (string line_ENT in file_ENT) {
			string linecoma_ENT = line_ENT.Replace("\t","");
			string[] commalist_ENT = linecoma_ENT.Split(';');
			if (commalist_ENT[0] == "ENTERTAINMENT") {
				// Rebuilds the entry without its second field, keeping fields 0 and 2 to 7. For
				// example, "ENTERTAINMENT;x;a;b;c;d;e;f" becomes "ENTERTAINMENT;a;b;c;d;e;f". Each
				// ENTERTAINMENT line therefore needs at least eight fields.
				LIST_entertainment_data.Add(commalist_ENT[0] + ";" + commalist_ENT[2] + ";" + commalist_ENT[3] + ";" + commalist_ENT[4] + ";" + commalist_ENT[5] + ";" + commalist_ENT[6] + ";" + commalist_ENT[7]);
			}
		}
	}
	
	/// <summary>
	/// Reads an image from Application.dataPath + path + img, so path must begin and end with '/',
	/// as in "/MOD/scripting/npcs/faces/". The 2x2 texture is only a starting size, because
	/// Texture2D.LoadImage resizes it to the PNG or JPG data. When the file does not exist, the
	/// method returns null, so callers must check for it.
	/// </summary>
	public Texture2D loadImage(string path, string img) {
		string fullpath = Application.dataPath + path + img;
		Texture2D tex = new Texture2D (2, 2, TextureFormat.RGB24, false);
		if (File.Exists(fullpath)) {
			byte[] fileData;
			fileData = File.ReadAllBytes(fullpath);
			tex.LoadImage(fileData);
			return tex;
		} else {
			return null;
		}
	}
}
