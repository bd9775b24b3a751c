/*
 * Holds the game's shared state as public static fields in three classes that have no methods at
 * all. GlobalVars carries world and sandbox tuning values, options, key bindings, the one current
 * sector, the player and the player's buff totals. GlobalGUIVars keeps two scene object
 * references, and GlobalPrefabs keeps fixed-size arrays of prefabs and sprites. Each field has a
 * single copy, so a write from any code is seen by every reader at once. Fields with no
 * initializer start at the C# default: 0, false, null, all-zero structs, or KeyCode.None for key
 * bindings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CurvedUI;

/// <summary>
/// Every member is static except the nested enum, so an instance made through the implicit public
/// constructor carries no state of its own; C# only lets static fields be reached through the class
/// name, never through an instance.
/// </summary>
public class GlobalVars
{
    // COMPUTED GAME VARIABLES
    public static bool panel_ship_menu_is_active = false;
    /// <summary>
    /// These panel flags and the map editor flag are independent bools; nothing here makes them
    /// exclusive, so several can be true at the same time, and setting one leaves the others
    /// unchanged.
    /// </summary>
    public static bool panel_ship_editor_is_active = false;
    public static bool panel_skybox_editor_is_active = false;
    public static bool panel_galaxy_editor_is_active = false;
    public static bool GAME_OPTIONS_map_editor_mode = false;
    /// <summary>
    /// Starts null; string concatenation treats null as empty text, but calling a method such as
    /// Length or Trim on it before assignment throws NullReferenceException.
    /// </summary>
    public static string VERSION_build_number;
    /// <summary>
    /// WORLD_OPTIONS fields with an initializer start at that value, while those without one, such
    /// as star_recharge_rate, tax_rate or harvest_rate, read 0 until assigned; a float multiplied
    /// by such a field gives 0, and a float divided by it gives Infinity, or NaN when the dividend
    /// is also 0.
    /// </summary>
    public static float WORLD_OPTIONS_game_speed = 1;
    public static float WORLD_OPTIONS_star_recharge_rate;
    public static float WORLD_OPTIONS_lifesupport_drain_rate;
    /// <summary>
    /// Stored as a float, while the crate drop chance just below is an int; the int field keeps
    /// whole numbers only, so a value like 2.5 must be cast and is truncated to 2 on the way in.
    /// </summary>
    public static float WORLD_OPTIONS_chance_module_takes_damage = 10;
    public static int WORLD_OPTIONS_chance_crate_item_drop;
    public static float WORLD_OPTIONS_harvest_rate;
    public static float WORLD_OPTIONS_repair_armor_modfier;
    public static float WORLD_OPTIONS_repair_module_modfier;
    /// <summary>
    /// Several SANDBOX_ fields further down share a suffix with a WORLD_OPTIONS field, for example
    /// merc_loyalty_drain and merc_loyalty_bonus; they are separate fields, writing one never
    /// changes the other, and the SANDBOX_ copies start at 0 where these two start at 0.5.
    /// </summary>
    public static float WORLD_OPTIONS_merc_loyalty_drain = 0.5f;
    public static float WORLD_OPTIONS_merc_loyalty_bonus = 0.5f;
    public static float WORLD_OPTIONS_tax_rate;
    public static float WORLD_OPTIONS_shipyard_price_rate = 0.52f;
    public static float WORLD_OPTIONS_storage_lease_cost;
    public static float WORLD_OPTIONS_storage_lease_space;
    public static float WORLD_OPTIONS_ship_shield_recharge_rate = 2.1f;
    public static float WORLD_OPTIONS_ship_energy_recharge_rate = 1.25f;
    public static float WORLD_OPTIONS_ship_takedmg_modifier = 0.5f;
    public static float WORLD_OPTIONS_merc_takedmg_modifier = 0.5f;
    public static float WORLD_OPTIONS_npc_takedmg_modifier = 1;
    public static float WORLD_OPTIONS_raider_takedmg_modifier = 1;
    public static float WORLD_OPTIONS_turret_accuracy_modifier = 1;
    public static float WORLD_OPTIONS_critical_hit_modifier = 2f;
    /// <summary>
    /// Starts at 2, the same number as critical_hit_modifier above, but the two fields are
    /// independent, so changing one leaves the other at its own value.
    /// </summary>
    public static float WORLD_OPTIONS_critical_hit_chance = 2f;
    public static float WORLD_OPTIONS_fraction_drop_per_shot;
    public static float WORLD_OPTIONS_fraction_drop_per_kill;
    public static float WORLD_OPTIONS_raider_spawn_timer;
    public static float WORLD_OPTIONS_stats_notify_timer;
    public static float WORLD_OPTIONS_raider_speed = 1;
    public static float WORLD_OPTIONS_raider_attack = 1;
    public static float WORLD_OPTIONS_raider_defense = 1;
    public static float WORLD_OPTIONS_merc_level_progression = 1.618f;
    public static float WORLD_OPTIONS_mission_bonus_value;
    public static float WORLD_OPTIONS_mission_bonus_size;
    public static float WORLD_OPTIONS_merc_death_faction_penalty;
    /// <summary>
    /// Both table limits are ints that start at 0, so a loop written as i from 0 while i &lt; limit
    /// runs no times until a limit is assigned.
    /// </summary>
    public static int WORLD_OPTIONS_max_raider_table = 0;
    public static int WORLD_OPTIONS_max_officer_table = 0;
    public static float WORLD_OPTIONS_interior_walk_speed = 1;
    public static float WORLD_OPTIONS_ship_slow_distance;
    public static float WORLD_OPTIONS_afterburner_drain_rate = 17.5f;
    public static float WORLD_OPTIONS_galaxy_map_max_distance = 20000f;
    public static bool WORLD_OPTIONS_galaxy_map_auto = true;
    /// <summary>
    /// A float here, while SANDBOX_extras_death_penalty further down is an int; copying float to
    /// int needs an explicit cast that drops the fraction, for example 0.75 becomes 0.
    /// </summary>
    public static float WORLD_OPTIONS_death_penalty = 0f;
    public static float WORLD_OPTIONS_mission_pay_modifier = 0f;
    public static float WORLD_OPTIONS_buyorder_profit_margin = 0f;
    public static float WORLD_OPTIONS_sellorder_profit_margin = 0f;
    public static float WORLD_OPTIONS_resource_respawn;
    /// <summary>
    /// A bool, while SANDBOX_galaxy_show_unexplored is an int; C# has no implicit conversion
    /// between the two, so moving a value across needs a test such as != 0 in one direction and a
    /// conditional in the other.
    /// </summary>
    public static bool WORLD_OPTIONS_show_unexplored_sectors = false;
    /// <summary>
    /// An int, so only whole frames per second can be stored; it starts at 60.
    /// </summary>
    public static int WORLD_OPTIONS_target_framerate = 60;
    public static bool WORLD_OPTIONS_follow_cam = true;
    public static float WORLD_OPTIONS_wormhole_chance = 0.01f;
    public static float WORLD_OPTIONS_autocam_rotate_timer;
    public static float WORLD_OPTIONS_station_university_speed = 1f;
    /// <summary>
    /// Of the twelve SETTING_ flags, ten start true; only SETTING_pscan_rescan and
    /// SETTING_modbtn_target_shiplock start false.
    /// </summary>
    public static bool SETTING_pscan_npc = true;
    public static bool SETTING_pscan_raider = true;
    public static bool SETTING_pscan_law = true;
    public static bool SETTING_pscan_station = true;
    public static bool SETTING_pscan_warpgate = true;
    public static bool SETTING_pscan_structure = true;
    public static bool SETTING_pscan_asteroid = true;
    public static bool SETTING_pscan_junk = true;
    public static bool SETTING_pscan_crate = true;
    public static bool SETTING_pscan_bandbox = true;
    public static bool SETTING_pscan_rescan = false;
    public static bool SETTING_modbtn_target_shiplock = false;

    // INPUT OPTIONS
    public static float INPUT_OPTIONS_mouse_scroll_sensitivity;
    /// <summary>
    /// Both input options have no initializer and read 0 until assigned.
    /// </summary>
    public static float INPUT_OPTIONS_camera_drag_speed;

    // KEYBOARD BINDINGS
    public static KeyCode KEY_OPTIONS_forward;
    public static KeyCode KEY_OPTIONS_right;
    public static KeyCode KEY_OPTIONS_left;
    public static KeyCode KEY_OPTIONS_reverse;
    public static KeyCode KEY_OPTIONS_lshift;
    public static KeyCode KEY_OPTIONS_system_toggle;
    public static KeyCode KEY_OPTIONS_cargo_toggle;
    public static KeyCode KEY_OPTIONS_targeting_toggle;
    public static KeyCode KEY_OPTIONS_stats_toggle;
    public static KeyCode KEY_OPTIONS_autopilot_panel_toggle;
    public static KeyCode KEY_OPTIONS_tactical_overlay_toggle;
    public static KeyCode KEY_OPTIONS_fleet_toggle;
    public static KeyCode KEY_OPTIONS_camera_slowzoom_in;
    public static KeyCode KEY_OPTIONS_camera_slowzoom_out;
    public static KeyCode KEY_OPTIONS_autopilot_toggle;
    public static KeyCode KEY_OPTIONS_autotarget_toggle;
    public static KeyCode KEY_OPTIONS_autodock_toggle;
    public static KeyCode KEY_OPTIONS_autowarp_toggle;
    public static KeyCode KEY_OPTIONS_autoscan_toggle;
    public static KeyCode KEY_OPTIONS_options_toggle;
    public static KeyCode KEY_OPTIONS_pilot_toggle;
    public static KeyCode KEY_OPTIONS_journal_toggle;
    public static KeyCode KEY_OPTIONS_map_toggle;
    public static KeyCode KEY_OPTIONS_gps_toggle;
    public static KeyCode KEY_OPTIONS_alt_camera_view;
    public static KeyCode KEY_OPTIONS_auto_afterburner;
    public static KeyCode KEY_OPTIONS_action;
    public static KeyCode KEY_OPTIONS_clear_all_targets;

    /// <summary>
    /// The second group of bindings follows the same rule: each reads KeyCode.None until something
    /// assigns a key.
    /// </summary>
    public static KeyCode KEY_OPTIONS_scan;
    public static KeyCode KEY_OPTIONS_ship_toggle;
    public static KeyCode KEY_OPTIONS_ls_toggle;
    public static KeyCode KEY_OPTIONS_camera_fov;
    public static KeyCode KEY_OPTIONS_camera_lock;
    public static KeyCode KEY_OPTIONS_camera_release;
    public static KeyCode KEY_OPTIONS_camera_ui;
    public static KeyCode KEY_OPTIONS_allmodules_on;
    public static KeyCode KEY_OPTIONS_allmodules_off;
    public static KeyCode KEY_OPTIONS_friendly_fire;
    public static KeyCode KEY_OPTIONS_allmodules_target;
    public static KeyCode KEY_OPTIONS_drones_launch;
    public static KeyCode KEY_OPTIONS_drones_dock;
    public static KeyCode KEY_OPTIONS_lcontrol;
    public static KeyCode KEY_OPTIONS_lalt;
    public static KeyCode KEY_OPTIONS_lbracket;
    public static KeyCode KEY_OPTIONS_rbracket;
    public static KeyCode KEY_OPTIONS_toggle_panels;
    public static KeyCode KEY_OPTIONS_sort_targets;

    // SANDBOX OPTIONS
    public static int SANDBOX_galaxy_number_of_sectors;
    public static int SANDBOX_galaxy_sector_layout;
    public static int SANDBOX_galaxy_show_unexplored;
    public static int SANDBOX_galaxy_allow_warpdrive;
    public static int SANDBOX_galaxy_sector_environment;
    public static float SANDBOX_galaxy_sector_security;
    public static float SANDBOX_resource_spawn_frequency;
    public static float SANDBOX_resource_spawn_rarity;
    public static float SANDBOX_resource_spawn_value;
    public static float SANDBOX_resource_cluster_value;
    public static float SANDBOX_resource_respawn;
    public static float SANDBOX_resource_harvest_rate;
    public static float SANDBOX_resource_harvest_ratio;
    /// <summary>
    /// Counts and frequencies in this block are ints while rates and modifiers are floats; integer
    /// division truncates, so dividing two of these ints such as 3 by 2 gives 1, not 1.5.
    /// </summary>
    public static int SANDBOX_economy_market_frequency;
    public static int SANDBOX_economy_shipyard_frequency;
    public static float SANDBOX_economy_buy_item_mod;
    public static float SANDBOX_economy_sell_item_mod;
    public static float SANDBOX_economy_sell_special_mod;
    public static float SANDBOX_economy_buy_order_profit;
    public static float SANDBOX_economy_sell_order_profit;
    public static float SANDBOX_economy_buy_ship_mod;
    public static float SANDBOX_economy_base_tax;
    public static int SANDBOX_economy_event_frequency;
    public static float SANDBOX_missions_generation_rate;
    public static float SANDBOX_missions_payment_mod;
    public static float SANDBOX_missions_bonus_value;
    public static float SANDBOX_missions_bonus_size;
    public static float SANDBOX_missions_faction_penalty;
    public static float SANDBOX_missions_payment_penalty;
    public static float SANDBOX_missions_deposit_req;
    public static float SANDBOX_missions_available;
    public static float SANDBOX_npc_speed;
    public static float SANDBOX_npc_attack;
    public static int SANDBOX_npc_intelligence;
    public static int SANDBOX_npc_law;
    public static float SANDBOX_npc_fdrop_shot;
    public static float SANDBOX_npc_fdrop_kill;
    public static float SANDBOX_npc_take_dmg;
    public static float SANDBOX_npc_crate_drop;
    public static float SANDBOX_merc_level_progression;
    public static float SANDBOX_merc_payroll_rate;
    public static float SANDBOX_merc_loyalty_drain;
    public static float SANDBOX_merc_loyalty_bonus;
    public static float SANDBOX_merc_faction_hire_modifier;
    public static float SANDBOX_merc_takedmg_modifier;
    public static float SANDBOX_merc_death_faction_penalty;
    public static float SANDBOX_raider_spawn_timer;
    public static float SANDBOX_raider_speed;
    public static float SANDBOX_raider_attack;
    public static float SANDBOX_raider_defense;
    public static float SANDBOX_raider_takedmg_modifier;
    public static int SANDBOX_station_frequency;
    public static int SANDBOX_station_level;
    public static float SANDBOX_station_refinery_speed;
    public static float SANDBOX_station_fabricator_speed;
    public static float SANDBOX_station_university_speed;
    public static float SANDBOX_repair_armor_modfier;
    public static float SANDBOX_repair_module_modfier;
    public static float SANDBOX_storage_lease_space;
    public static float SANDBOX_storage_lease_cost;
    public static float SANDBOX_dock_fee_modifier;
    public static float SANDBOX_ship_lifesupport_drain;
    public static float SANDBOX_ship_afterburner_drain;
    public static float SANDBOX_ship_shield_recharge;
    public static float SANDBOX_ship_energy_recharge;
    public static float SANDBOX_ship_critical_hit;
    public static float SANDBOX_ship_critical_chance;
    public static float SANDBOX_ship_module_damage;
    public static float SANDBOX_ship_takedmg_modifier;
    public static int SANDBOX_events_economic;
    public static int SANDBOX_events_political;
    public static int SANDBOX_events_research;
    public static int SANDBOX_events_raider;
    public static int SANDBOX_events_environment;
    public static int SANDBOX_events_security;
    public static int SANDBOX_events_social;
    public static int SANDBOX_events_faction;
    public static float SANDBOX_extras_game_speed;
    public static int SANDBOX_extras_death_penalty = 0;
    public static float SANDBOX_extras_ship_slow;
    public static float SANDBOX_extras_interior_speed;
    public static float SANDBOX_extras_turret_accuracy;
    public static float SANDBOX_extras_star_recharge;
    public static int SANDBOX_skybox_layer_frequency;
    public static int SANDBOX_skybox_color_variation;
    public static int SANDBOX_skybox_fog_frequency;
    public static int SANDBOX_skybox_prop_frequency;
    public static int SANDBOX_warpgates_links;
    public static int SANDBOX_warpgates_toll_frequency;
    public static float SANDBOX_warpgates_toll_modifier;
    public static int SANDBOX_warpgates_locked_frequency;
    public static int SANDBOX_warpgates_key_frequency;
    public static float SANDBOX_warpgates_key_modifier;
    /// <summary>
    /// Pilot gender, face, accessory, faction, profession and game mode are ints starting at 0,
    /// while the name, start ship and face image file name are strings that read null until
    /// assigned.
    /// </summary>
    public static int SANDBOX_pilot_gender;
    public static int SANDBOX_pilot_face;
    public static int SANDBOX_pilot_accessory;
    public static int SANDBOX_pilot_faction;
    public static int SANDBOX_pilot_profession;
    public static int SANDBOX_pilot_gamemode;
    public static string SANDBOX_pilot_name;
    public static string SANDBOX_pilot_startship;
    public static string SANDBOX_pilot_face_image_filename;

    // GAME OPTIONS
    public static int GAME_OPTIONS_platform = 0; // OPTION_platform of game_config.txt: 1 Steam, 2 GOG
    /// <summary>
    /// An int, unlike the bool toggles below it, so it can hold more than two states.
    /// </summary>
    public static int GAME_OPTIONS_GRAPHICS_vsync;
    /// <summary>
    /// The only field in this graphics group given a starting value; every other one starts at 0 or
    /// false.
    /// </summary>
    public static float GAME_OPTIONS_GRAPHICS_bloom_brightness = 0.7f;
    public static bool GAME_OPTIONS_GRAPHICS_volumetric_fog;
    public static bool GAME_OPTIONS_GRAPHICS_space_particles;
    /// <summary>
    /// Has no initializer, so it reads 0 until assigned; any size multiplied by it comes out as 0
    /// in the meantime.
    /// </summary>
    public static float GAME_OPTIONS_GRAPHICS_ui_scaler;
    public static bool GAME_OPTIONS_GRAPHICS_depth;
    public static bool GAME_OPTIONS_GRAPHICS_blur;
    public static bool GAME_OPTIONS_GRAPHICS_fog;
    public static bool GAME_OPTIONS_GRAPHICS_bloom;
    public static bool GAME_OPTIONS_GRAPHICS_exposure;
    public static bool GAME_OPTIONS_GRAPHICS_skybox;
    public static bool GAME_OPTIONS_GRAPHICS_particles;
    public static bool GAME_OPTIONS_GRAPHICS_space_traffic;
    public static bool GAME_OPTIONS_GRAPHICS_station_traffic;

    /// <summary>
    /// The three volume floats have no initializer and read 0 until assigned.
    /// </summary>
    public static float GAME_OPTIONS_GRAPHICS_music_vol;
    public static float GAME_OPTIONS_GRAPHICS_soundfx_vol;
    public static float GAME_OPTIONS_GRAPHICS_ui_vol;
    public static float GAME_OPTIONS_3d_sound = 0;

    /// <summary>
    /// Color is a struct, so these five UI colours start as (0, 0, 0, 0), black with zero alpha,
    /// which is fully transparent until a colour is assigned.
    /// </summary>
    public static Color GAME_OPTIONS_GRAPHICS_ui_color_1;
    public static Color GAME_OPTIONS_GRAPHICS_ui_color_2;
    public static Color GAME_OPTIONS_GRAPHICS_ui_color_3;
    public static Color GAME_OPTIONS_GRAPHICS_ui_color_4;
    public static Color GAME_OPTIONS_GRAPHICS_ui_color_sensors;
    /// <summary>
    /// The skybox tint a sector starts with until its light_s line sets one: the neutral mid grey.
    /// </summary>
    public static Color float_rgba = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public static float GAME_OPTIONS_last_dock_cam_distance = 0;
    public static bool GAME_OPTIONS_3D_map = true;
    public static float GAME_OPTIONS_mouseover_delay = 1.5f;
    public static bool GAME_OPTIONS_open_panels = false;
    public static string GAME_OPTIONS_open_panels_state;
    public static string GAME_OPTIONS_galaxy_box;
    public static string GAME_OPTIONS_tactical_box;
    public static bool GAME_OPTIONS_invert_mouse;
    public static float GAME_OPTIONS_cam_fov = 60;
    /// <summary>
    /// Holds a number as text rather than as a number; turning it into one needs parsing, and
    /// int.Parse throws on null or non-numeric text, while int.TryParse returns false instead.
    /// </summary>
    public static string GAME_OPTIONS_target_panel_resize = "0";
    public static bool GAME_OPTIONS_run_in_background = false;
    public static bool GAME_OPTIONS_market_popup = true;
    public static bool GAME_OPTIONS_skill_train_popup = true;
    public static bool GAME_OPTIONS_mission_accept_popup = true;
    public static bool GAME_OPTIONS_repair_complete_popup = true;
    public static bool GAME_OPTIONS_refinery_move_popup = true;
    public static bool GAME_OPTIONS_refinery_export_storage = false;
    public static bool GAME_OPTIONS_instant_skill_training = false;
    public static bool GAME_OPTIONS_autopilot_select = false;
    public static float GAME_OPTIONS_engine_trail_time = 5f;
    public static bool GAME_OPTIONS_enable_controller_inputs = false;

    /// <summary>
    /// The strings here read null, the bools false and the ints 0 until assigned; 0 for
    /// GAME_selected_map_sector cannot by itself be told apart from a real value of 0.
    /// </summary>
    public static string GAME_loading_log;
    public static string GAME_savegame_folder;
    public static bool GAME_galaxy_map_on;
    public static int GAME_selected_map_sector;
    public static int GAME_total_stations;
    public static bool BLOCK_clicks;

    // SECTOR VARIABLES
    public static int SECTOR_id;
    public static int SECTOR_fid;
    public static string SECTOR_name;
    public static float SECTOR_level;
    public static string SECTOR_faction;
    /// <summary>
    /// Vector3 is a struct, so this starts at (0, 0, 0) until assigned.
    /// </summary>
    public static Vector3 SECTOR_location;
    public static string SECTOR_filename;
    public static float SECTOR_ls_food;
    public static float SECTOR_ls_water;
    public static float SECTOR_ls_thermal;
    public static float SECTOR_ls_waste;
    public static bool SECTOR_is_wormhole;
    public static int SECTOR_cop_count;

    // PLAYER VARIABLES
    public static string PLAYER_name;
    public static int PLAYER_level;
    public static float PLAYER_xp;
    public static float PLAYER_next_level_xp;
    public static float PLAYER_last_level_xp;
    public static string PLAYER_avatar;
    /// <summary>
    /// Held as a double, so whole credit amounts stay exact up to 2^53 (about 9.0e15), whereas a
    /// float such as PLAYER_residual_credits below is exact for whole numbers only up to
    /// 16,777,216.
    /// </summary>
    public static double PLAYER_credits;
    public static float PLAYER_residual_credits;
    public static int PLAYER_skill_points;
    public static string PLAYER_sector;
    public static int PLAYER_sector_id;
    public static bool PLAYER_isdocked;
    public static string PLAYER_isdocked_type;
    public static bool PLAYER_tactical_overlay;

    public static string PLAYER_station;
    public static int PLAYER_station_faction_id;
    public static float PLAYER_playtime;
    public static int PLAYER_max_missions;
    public static string PLAYER_face_1;
    public static string PLAYER_face_2;
    public static int PLAYER_profession_id;
    public static string PLAYER_profession;
    public static string PLAYER_profession_bonus;
    public static string PLAYER_autopilot_settings;
    public static bool PLAYER_lock_formation_speed;
    public static string PLAYER_SHIP_fullpath_filename;
    public static Vector3 PLAYER_active_ship_position;
    public static Vector3 PLAYER_docked_at_position;
    /// <summary>
    /// Quaternion is a struct whose default is (0, 0, 0, 0), which is not Quaternion.identity (0,
    /// 0, 0, 1); this field holds that zero value until assigned.
    /// </summary>
    public static Quaternion PLAYER_active_ship_rotation;
    public static string PLAYER_STATION_fullpath_filename;
    public static string PLAYER_STATION_filename;

    public static string PLAYER_MAP_fullpath_filename;

    /// <summary>
    /// Each list is created once when the class is first initialized and starts empty; the fields
    /// are not readonly, so one can be replaced, and code still holding the earlier list keeps
    /// reading that one instead of the new list.
    /// </summary>
    public static List<PLAYER_SKILL> PLAYER_skills = new List<PLAYER_SKILL>();
    public static List<PLAYER_MEDAL> PLAYER_medals = new List<PLAYER_MEDAL>();
    public static List<PLAYER_MISSION> PLAYER_missions = new List<PLAYER_MISSION>();
    public static List<PLAYER_FACTION> PLAYER_factions = new List<PLAYER_FACTION>();
    public static List<PLAYER_STAT> PLAYER_stats = new List<PLAYER_STAT>();
    public static List<PLAYER_NEWS> PLAYER_news = new List<PLAYER_NEWS>();
    public static List<PLAYER_FLEET> PLAYER_fleet = new List<PLAYER_FLEET>();
    public static List<PLAYER_PLOT> PLAYER_plot = new List<PLAYER_PLOT>();
    public static List<PLAYER_KEY> PLAYER_keys = new List<PLAYER_KEY>();
    public static List<PLAYER_PRESCAN> PLAYER_prescan = new List<PLAYER_PRESCAN>();
    public static List<PLAYER_BOOKMARK> PLAYER_bookmarks = new List<PLAYER_BOOKMARK>();

    // FLEET VARS
    public static int PLAYER_FLEET_max_pilots = 0;
    public static string PLAYER_FLEET_active_pilots;
    public static string PLAYER_FLEET_formation;
    public static float PLAYER_FLEET_formation_distance;
    public static float PLAYER_FLEET_skill_combat = 0;
    public static float PLAYER_FLEET_skill_defense = 0;
    public static float PLAYER_FLEET_skill_speed = 0;

    /// <summary>
    /// Eight weapon groups (projectile, laser, beam, launcher, miner, salvager, tractor, torpedo)
    /// each have an int _operation field plus float general, range, energyuse, cyclerate, damage
    /// and durability fields, all starting at 0.
    /// </summary>
    public static int PLAYER_buff_projectile_operation = 0;
    public static float PLAYER_buff_projectile_general = 0;
    public static float PLAYER_buff_projectile_range = 0;
    public static float PLAYER_buff_projectile_energyuse = 0;
    public static float PLAYER_buff_projectile_cyclerate = 0;
    public static float PLAYER_buff_projectile_damage = 0;
    public static float PLAYER_buff_projectile_durability = 0;

    public static int PLAYER_buff_laser_operation = 0;
    public static float PLAYER_buff_laser_general = 0;
    public static float PLAYER_buff_laser_range = 0;
    public static float PLAYER_buff_laser_energyuse = 0;
    public static float PLAYER_buff_laser_cyclerate = 0;
    public static float PLAYER_buff_laser_damage = 0;
    public static float PLAYER_buff_laser_durability = 0;

    public static int PLAYER_buff_beam_operation = 0;
    public static float PLAYER_buff_beam_general = 0;
    public static float PLAYER_buff_beam_range = 0;
    public static float PLAYER_buff_beam_energyuse = 0;
    public static float PLAYER_buff_beam_cyclerate = 0;
    public static float PLAYER_buff_beam_damage = 0;
    public static float PLAYER_buff_beam_durability = 0;

    public static int PLAYER_buff_launcher_operation = 0;
    public static float PLAYER_buff_launcher_general = 0;
    public static float PLAYER_buff_launcher_range = 0;
    public static float PLAYER_buff_launcher_energyuse = 0;
    public static float PLAYER_buff_launcher_cyclerate = 0;
    public static float PLAYER_buff_launcher_damage = 0;
    public static float PLAYER_buff_launcher_durability = 0;

    public static int PLAYER_buff_miner_operation = 0;
    public static float PLAYER_buff_miner_general = 0;
    public static float PLAYER_buff_miner_range = 0;
    public static float PLAYER_buff_miner_energyuse = 0;
    public static float PLAYER_buff_miner_cyclerate = 0;
    public static float PLAYER_buff_miner_damage = 0;
    public static float PLAYER_buff_miner_durability = 0;

    public static int PLAYER_buff_salvager_operation = 0;
    public static float PLAYER_buff_salvager_general = 0;
    public static float PLAYER_buff_salvager_range = 0;
    public static float PLAYER_buff_salvager_energyuse = 0;
    public static float PLAYER_buff_salvager_cyclerate = 0;
    public static float PLAYER_buff_salvager_damage = 0;
    public static float PLAYER_buff_salvager_durability = 0;

    /// <summary>
    /// The active shield group has the same fields as the weapon groups except range, so a loop
    /// over weapon fields by name finds no range entry here.
    /// </summary>
    public static int PLAYER_buff_shield_active_operation = 0;
    public static float PLAYER_buff_shield_active_general = 0;
    public static float PLAYER_buff_shield_active_energyuse = 0;
    public static float PLAYER_buff_shield_active_cyclerate = 0;
    public static float PLAYER_buff_shield_active_damage = 0;
    public static float PLAYER_buff_shield_active_durability = 0;

    public static int PLAYER_buff_tractor_operation = 0;
    public static float PLAYER_buff_tractor_general = 0;
    public static float PLAYER_buff_tractor_range = 0;
    public static float PLAYER_buff_tractor_energyuse = 0;
    public static float PLAYER_buff_tractor_cyclerate = 0;
    public static float PLAYER_buff_tractor_damage = 0;
    public static float PLAYER_buff_tractor_durability = 0;

    public static int PLAYER_buff_torpedo_operation = 0;
    public static float PLAYER_buff_torpedo_general = 0;
    public static float PLAYER_buff_torpedo_range = 0;
    public static float PLAYER_buff_torpedo_energyuse = 0;
    public static float PLAYER_buff_torpedo_cyclerate = 0;
    public static float PLAYER_buff_torpedo_damage = 0;
    public static float PLAYER_buff_torpedo_durability = 0;

    /// <summary>
    /// ECM and cloak groups differ from the weapon groups: each has an int _operation and float
    /// strength, energy, range and resistance fields, all starting at 0.
    /// </summary>
    public static int PLAYER_buff_ecm_operation = 0;
    public static float PLAYER_buff_ecm_strength = 0;
    public static float PLAYER_buff_ecm_energy = 0;
    public static float PLAYER_buff_ecm_range = 0;
    public static float PLAYER_buff_ecm_resistance = 0;

    public static int PLAYER_buff_cloak_operation = 0;
    public static float PLAYER_buff_cloak_strength = 0;
    public static float PLAYER_buff_cloak_energy = 0;
    public static float PLAYER_buff_cloak_range = 0;
    public static float PLAYER_buff_cloak_resistance = 0;

    /// <summary>
    /// One int operation level for each of the eight hull classes, escort through dreadnought, all
    /// starting at 0.
    /// </summary>
    public static int PLAYER_buff_escort_operation = 0;
    public static int PLAYER_buff_utility_operation = 0;
    public static int PLAYER_buff_frigate_operation = 0;
    public static int PLAYER_buff_cruiser_operation = 0;
    public static int PLAYER_buff_carrier_operation = 0;
    public static int PLAYER_buff_destroyer_operation = 0;
    public static int PLAYER_buff_battlecruiser_operation = 0;
    public static int PLAYER_buff_dreadnought_operation = 0;

    /// <summary>
    /// Ship handling, cargo, life support, shield, armor, energy and resistance buffs are all
    /// floats starting at 0, so until assigned none of them change a value they are added to.
    /// </summary>
    public static float PLAYER_buff_ship_turnspeed = 0;
    public static float PLAYER_buff_ship_engine_burn = 0;
    public static float PLAYER_buff_ship_maxthrust = 0;
    public static float PLAYER_buff_ship_afterburner = 0;
    public static float PLAYER_buff_ship_mass = 0;
    public static float PLAYER_buff_ship_scanspeed = 0;
    public static float PLAYER_buff_ship_scanrange = 0;
    public static float PLAYER_buff_ship_maxtarget = 0;

    public static float PLAYER_buff_ship_maxcargo = 0;

    public static float PLAYER_buff_ship_maxls = 0;
    public static float PLAYER_buff_ship_foodls = 0;
    public static float PLAYER_buff_ship_waterls = 0;
    public static float PLAYER_buff_ship_thermalls = 0;
    public static float PLAYER_buff_ship_wastels = 0;

    public static float PLAYER_buff_ship_maxshield = 0;
    public static float PLAYER_buff_ship_shieldregen = 0;
    public static float PLAYER_buff_ship_maxarmor = 0;
    public static float PLAYER_buff_ship_armorrepair = 0;
    public static float PLAYER_buff_ship_maxenergy = 0;
    public static float PLAYER_buff_ship_energyregen = 0;

    public static float PLAYER_buff_ship_impact_resistance = 0;
    public static float PLAYER_buff_ship_energy_resistance = 0;
    public static float PLAYER_buff_ship_explosive_resistance = 0;

    public static float PLAYER_buff_refinery_size = 0;
    public static float PLAYER_buff_refinery_cost = 0;
    public static float PLAYER_buff_refinery_speed = 0;

    public static float PLAYER_buff_market_tax = 0;
    public static float PLAYER_buff_market_discount = 0;
    public static float PLAYER_buff_merc_cost = 0;
    public static float PLAYER_buff_merc_rating_required = 0;

    public static float PLAYER_buff_fabrication_speed = 0;
    public static float PLAYER_buff_fabrication_cost = 0;

    public static float PLAYER_buff_armor_repair_cost = 0;
    public static float PLAYER_buff_module_repair_cost = 0;

    public static float PLAYER_buff_storage_lease_space = 0;
    public static float PLAYER_buff_storage_lease_cost = 0;

    public static float PLAYER_buff_university_discount = 0;
    public static float PLAYER_buff_university_train_speed = 0;

    public static float PLAYER_buff_mission_payment = 0;
    public static float PLAYER_buff_mission_rating = 0;

    /// <summary>
    /// structure_build_operation is a float, unlike the other _operation fields, which are ints;
    /// comparing it with an int level promotes the int to float.
    /// </summary>
    public static float PLAYER_buff_structure_build_operation = 0;
    public static float PLAYER_buff_structure_cargo_size = 0;
    public static float PLAYER_buff_structure_build_cost = 0;
    public static float PLAYER_buff_structure_build_materials = 0;
    public static float PLAYER_buff_structure_build_time = 0;

    /// <summary>
    /// drone_operation and drone_max are ints while every other drone buff is a float; all start at
    /// 0.
    /// </summary>
    public static int PLAYER_buff_drone_operation = 0;
    public static float PLAYER_buff_drone_range = 0;
    public static float PLAYER_buff_drone_energy = 0;
    public static float PLAYER_buff_drone_armor = 0;
    public static float PLAYER_buff_drone_cargo = 0;
    public static float PLAYER_buff_drone_speed = 0;
    public static int PLAYER_buff_drone_max = 0;
    public static float PLAYER_buff_drone_combat = 0;
    public static float PLAYER_buff_drone_mining = 0;
    public static float PLAYER_buff_drone_defense = 0;
    public static float PLAYER_buff_drone_repair = 0;
    public static float PLAYER_buff_drone_salvage = 0;
    public static float PLAYER_buff_drone_tractor = 0;
    public static float PLAYER_buff_drone_scanner = 0;
    public static float PLAYER_buff_drone_bomber = 0;
    public static float PLAYER_buff_drone_leech = 0;
    public static float PLAYER_buff_drone_burglar = 0;

    public static Vector3 PLAYER_dock_level_pos;
    /// <summary>
    /// Both preview ids start at -1 rather than the int default 0, so they differ from an id of 0
    /// until assigned.
    /// </summary>
    public static int MISSION_preview_to_id = -1;
    public static int MISSION_preview_from_id = -1;

    /// <summary>
    /// Holds references, not copies; when a Unity GameObject in it is destroyed the entry stays in
    /// the list and compares equal to null, so readers of the list can meet such entries.
    /// </summary>
    public static List<GameObject> SECTOR_map_objects = new List<GameObject>();
    /// <summary>
    /// Fixed at 100 slots, all null at first; valid indexes are 0 to 99, and index 100 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] SECTOR_array = new string[100];

    /// <summary>
    /// Script line ids that station dialogs open at. A COMM call starts at line 1 of its file.
    /// </summary>
    public enum STATION_SCRIPT { SS_COMM = 1 }

}

/// <summary>
/// Two shared scene object references, both null until assigned; as with the other classes, one
/// copy serves every reader.
/// </summary>
public class GlobalGUIVars{

  public static GameObject SHIP_gameobject = null;
  public static GameObject SHIP_last_target_btn = null;
}

/// <summary>
/// Each array is allocated once at its stated length with every slot null; a slot stays null until
/// filled, so reading an unfilled slot yields null rather than an exception, while an index at or
/// past the length throws.
/// </summary>
public class GlobalPrefabs
{
    // --- arrays of prefab gameObjects
    public static GameObject[] ITEMPF = new GameObject[100];
    public static GameObject[] ITEM_resources = new GameObject[100];
    public static GameObject[] ITEM_shipparts = new GameObject[100];
    /// <summary>
    /// 101 slots rather than 100, so valid indexes run 0 to 100.
    /// </summary>
    public static GameObject[] ITEM_module = new GameObject[101];
    public static GameObject[] ITEM_ammo = new GameObject[100];
    public static GameObject[] FX_explosion = new GameObject[20];
    public static GameObject[] ITEM_props = new GameObject[100];
    /// <summary>
    /// A single Skybox reference rather than an array; it starts null.
    /// </summary>
    public static Skybox ITEM_skybox;
    public static GameObject[] ITEM_usable = new GameObject[25];
    public static GameObject[] INTERIOR_parts = new GameObject[20];
    /// <summary>
    /// 229 slots, so valid indexes run 0 to 228.
    /// </summary>
    public static GameObject[] INTERIOR_structure_parts = new GameObject[229];

    // --- billboard ad prefab objects
    public static Sprite[] BILLBOARD_ads = new Sprite[200];
    /// <summary>
    /// A separate int that starts at 0; the array keeps 200 slots whatever this counter holds, so
    /// indexing BILLBOARD_ads with a value of 200 or more throws IndexOutOfRangeException.
    /// </summary>
    public static int BILLBOARD_ads_max_count = 0;
}
