/*
 * Runs the player's ship. It loads the ship's layout and stats from a semicolon-separated text
 * file, turns keyboard, controller and mouse input into thrust and rotation, and offers cargo,
 * targeting, module, damage and drone helpers that GUI panels and other scripts call. Update works
 * as a small state machine on initialize_first_load: the first frame calls LoadShipData, the
 * second rebuilds pilot buffs and calls updateShipStats, and later frames run the flight loop.
 * Update only computes values such as SHIP_thrust_mode, SHIP_pathfinder_thrust, SHIP_orbit_thrust
 * and targetRotation, and FixedUpdate turns them into rigidbody forces and applies the rotation.
 * Every derived stat is rebuilt from the SHIP_base_* fields each time updateShipStats runs.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// Start stores this GameObject in GlobalGUIVars.SHIP_gameobject, so a later SHIP instance replaces
/// it in that global. LoadShipData, loadShipTextures, launchDrone and the GPS code reach the ship
/// through that global rather than through this.
/// </summary>
public class SHIP : MonoBehaviour
{
    // object references
    public GameObject MAIN_GUI;
    /// <summary>
    /// Looked up by name in Start and used only for the PageUp and PageDown screenshot hotkeys.
    /// </summary>
    public GameObject MAIN_generator;
    public GameObject PANEL_targets;
    public GameObject PANEL_cargo;
    public GameObject PANEL_system;
    /// <summary>
    /// Receiver for dropCargo. When null, a new crate is spawned at the ship. Otherwise its tag
    /// selects the receiver: "CRATE" calls the crate's addToCrateCargo and "NPC_SHIP" calls the NPC
    /// ship's addToShipCargo.
    /// </summary>
    public GameObject SHIP_transfer_cargo_target;
    public GameObject PANEL_fleet;
    /// <summary>
    /// Engine particle components; nothing in this class reads or writes them.
    /// </summary>
    public Component[] SHIP_engine_ps;
    public Rigidbody SHIP_rigidbody;
    public BoxCollider SHIP_collider;
    public Material[] SHIP_materials;
    public Material SHIP_base_material;
    public Material SHIP_active_material;
    /// <summary>
    /// Cargo entries. A stackable item shares one entry whose DBqty changes, while a non-stackable
    /// item gets a new entry for each positive add. Read by the cargo helpers and by
    /// addModuleToShip when it looks for preloaded ammo.
    /// </summary>
    public List<DATABASE_ITEM> SHIP_cargo_inventory = new List<DATABASE_ITEM>();
    /// <summary>
    /// Objects the targeting computer holds. addToShipTargeting keeps it free of duplicates and
    /// caps it through SHIP_target_count versus SHIP_max_target_count. Autotargeting picks the
    /// nearest non-null entry.
    /// </summary>
    public List<GameObject> SHIP_target_inventory = new List<GameObject>();
    /// <summary>
    /// Kept free of duplicates by addToscannedInventory.
    /// </summary>
    public List<GameObject> SHIP_scanned_objects_inventory = new List<GameObject>();
    /// <summary>
    /// Prefab for the HUD button that addModuleToShip creates for each installed active module.
    /// </summary>
    public GameObject list_module_component;
    public GameObject SHIP_pilot_cam;

    // ship+module related vars
    public Vector3[] SHIP_modslot_pos = new Vector3[50];
    /// <summary>
    /// SHIP_modslot_pos and this array are indexed by the slot id in field 2 of each MODSLOT line
    /// and hold that line's position and rotation fields. addModuleToShip uses the position as the
    /// module's localPosition and the rotation as its eulerAngles. All the slot arrays have 50
    /// entries, so slot ids run from 0 to 49.
    /// </summary>
    public Vector3[] SHIP_modslot_rot = new Vector3[50];
    /// <summary>
    /// Slot GameObjects created from MODSLOT lines. An active module is parented to its slot's
    /// object, so a slot id must have a MODSLOT entry before a module can be installed into it.
    /// </summary>
    public GameObject[] SHIP_active_modslots = new GameObject[50];
    /// <summary>
    /// A non-null entry marks the slot as occupied. addModuleToShip returns early for an occupied
    /// slot, and takeDamage picks a random entry from here to damage.
    /// </summary>
    public GameObject[] SHIP_active_modules = new GameObject[50];
    /// <summary>
    /// HUD button paired with the module in SHIP_active_modules at the same index. ECM disruption
    /// walks this array to switch buttons off.
    /// </summary>
    public GameObject[] SHIP_active_module_btns = new GameObject[50];
    /// <summary>
    /// Passive modules by slot id. updateShipStats folds each one's type, mode and value into the
    /// derived stats.
    /// </summary>
    public GameObject[] SHIP_passive_modules = new GameObject[50];
    /// <summary>
    /// Filled by the ITEM lines whose prefab id is 30 to 39, in file order. SHIP_engine_slots is
    /// the next free index.
    /// </summary>
    public GameObject[] SHIP_engines = new GameObject[50];
    /// <summary>
    /// Effect prefabs indexed by the prefab_id argument of shipFX. Update passes 0 and 1.
    /// </summary>
    public GameObject[] SHIP_fx;
    /// <summary>
    /// SHIP_collider_x, _y and _z are read from the ship file and are not used elsewhere in this
    /// class.
    /// </summary>
    public float SHIP_collider_x;
    public float SHIP_collider_y;
    public float SHIP_collider_z;
    public GameObject editor_box_col;
    public Vector3 SHIP_start_pos;
    public string SHIP_filename;
    /// <summary>
    /// Path relative to Application.dataPath, which LoadShipData prepends before reading the file.
    /// </summary>
    public string SHIP_fullpath_filename;
    public List<GameObject> SHIP_drone_inventory = new List<GameObject>();
    /// <summary>
    /// Startup state: "" means not loaded, "load" is set just before LoadShipData runs,
    /// LoadShipData sets "stats", and the next frame computes stats and sets "done". Flight logic
    /// runs only in the "done" state.
    /// </summary>
    public string initialize_first_load = "";
    public bool load_stablizer = true;
    public string SHIP_data;
    public int SHIP_faction_id;
    public string SHIP_name;
    public string SHIP_type;
    public string SHIP_class;
    /// <summary>
    /// The SHIP_base_* values are raw figures from the ship file. updateShipStats copies them into
    /// the SHIP_max_* and related fields and then applies modules, specials and pilot buffs, so
    /// they must not be changed by gameplay.
    /// </summary>
    public float SHIP_base_shield;
    public float SHIP_base_armor;
    public float SHIP_base_energy;
    public float SHIP_base_cargo;
    public float SHIP_base_speed;
    public float SHIP_base_turn;
    public float SHIP_base_thrust;
    public float SHIP_base_mass;
    public float SHIP_base_turntilt;
    public float SHIP_base_lifesupport;
    public float SHIP_base_engine_burn;
    public float SHIP_base_recharge;
    public float SHIP_base_shield_recharge;
    public float SHIP_base_scan_speed;
    public int SHIP_base_scan_max_targets;
    public float SHIP_base_scan_pulserange;
    public float SHIP_base_scan_pulsespeed;
    public float SHIP_base_price;
    public float SHIP_base_impact_resistance;
    public float SHIP_base_energy_resistance;
    public float SHIP_base_explosive_resistance;
    public int SHIP_base_drones;
    public int SHIP_max_drones;
    public string SHIP_description;
    public string SHIP_manufacturer;
    public string SHIP_manufacturer_icon;
    /// <summary>
    /// Fractions of each damage type that takeDamage removes. updateShipStats clamps them to
    /// 0..0.99, so some damage always gets through.
    /// </summary>
    public float SHIP_impact_resistance;
    public float SHIP_energy_resistance;
    public float SHIP_explosive_resistance;
    public Color SHIP_engine_color;
    public Color SHIP_material_color_a;
    public Color SHIP_material_color_b;
    public string SHIP_material_tex_a;
    public string SHIP_material_tex_b;
    public string SHIP_material_tex_c;
    /// <summary>
    /// Each current value is paired with its SHIP_max_* cap. Update regenerates shield, energy and
    /// armor up to those caps.
    /// </summary>
    public float SHIP_shield;
    public float SHIP_max_shield;
    public float SHIP_armor;
    public float SHIP_max_armor;
    public float SHIP_energy;
    public float SHIP_max_energy;
    /// <summary>
    /// Current load. The cargo helpers compute free space as SHIP_max_cargo minus this value.
    /// </summary>
    public float SHIP_cargo;
    public float SHIP_max_cargo;
    public float SHIP_speed;
    /// <summary>
    /// updateShipStats resets this to SHIP_base_speed, and Update raises it whenever the measured
    /// velocity is higher, so between stat updates it holds the peak speed reached.
    /// </summary>
    public float SHIP_max_speed;
    public float SHIP_max_turn;
    public float SHIP_thrust;
    /// <summary>
    /// Sideways force used for orbiting. It grows by 50 per game second while the autopilot sees
    /// the target in front, up to SHIP_max_thrust, and decays at the same rate otherwise.
    /// </summary>
    public float SHIP_orbit_thrust;
    /// <summary>
    /// Rotates the autopilot's look direction around Y while orbiting, and its sign chooses the
    /// direction of the sideways orbit force in FixedUpdate.
    /// </summary>
    public float SHIP_orbit_angle;
    public float SHIP_orbit_speed;
    public float SHIP_max_thrust;
    /// <summary>
    /// Thrust cap without afterburner, set equal to SHIP_max_thrust at the end of updateShipStats.
    /// Update overwrites SHIP_max_thrust every frame (with the afterburner multiplier or not), so
    /// this field is the stable reference.
    /// </summary>
    public float SHIP_max_active_thrust;
    /// <summary>
    /// Multiplier on thrust while the afterburner is on. It starts at 2.15 and passives, specials
    /// and pilot buffs raise it.
    /// </summary>
    public float SHIP_afterburner;
    public float SHIP_mass;
    /// <summary>
    /// Count of MODSLOT lines. takeDamage picks module slots in 1..SHIP_active_slots.
    /// </summary>
    public int SHIP_active_slots;
    public int SHIP_passive_slots;
    public int SHIP_engine_slots;
    /// <summary>
    /// Current life-support points. Update pins it to -0.1 once it reaches zero, which keeps it on
    /// the exhausted side of the warning checks.
    /// </summary>
    public float SHIP_lifesupport;
    public float SHIP_engine_burn;
    public float SHIP_max_lifesupport;
    public float SHIP_recharge;
    public float SHIP_shield_recharge;
    public float SHIP_armor_regeneration;
    public float SHIP_scan_speed;
    public int SHIP_scan_max_targets;
    public float SHIP_scan_pulserange;
    public float SHIP_scan_pulsespeed;
    public float SHIP_scan_speed_timer;
    public int SHIP_target_count;
    public int SHIP_max_target_count;
    /// <summary>
    /// Comma-separated list of "Name#value" pairs, parsed by updateShipStats.
    /// </summary>
    public string SHIP_specials_raw;
    /// <summary>
    /// Save-slot marker: "new" fills armor to max on the next stat update, "activated" adds
    /// SHIP_armor_addup_bonus to armor, and both then become "none". LoadShipData leaves an
    /// "activated" value in place.
    /// </summary>
    public string SHIP_owner;
    /// <summary>
    /// SHIP_ls_*_id fields are database item ids for the four life-support categories. A value of 0
    /// or less means no item, and for any item DBvalue_2 is parsed as its supply value.
    /// </summary>
    public int SHIP_ls_food_id;
    public int SHIP_ls_water_id;
    public int SHIP_ls_thermal_id;
    public int SHIP_ls_waste_id;
    /// <summary>
    /// SHIP_ls_food, _water, _thermal and _waste are each SHIP_base_lifesupport times the fitted
    /// item's value. Their sum feeds SHIP_max_lifesupport.
    /// </summary>
    public float SHIP_ls_food;
    public float SHIP_ls_water;
    public float SHIP_ls_thermal;
    public float SHIP_ls_waste;
    /// <summary>
    /// Positive drain rate per game second at drain multiplier 1, computed in Update.
    /// </summary>
    public float SHIP_ls_drain;
    /// <summary>
    /// Scales the forward force in FixedUpdate. At thrust 100 and game speed 1 the force is 100 * 1
    /// * 50 = 5000.
    /// </summary>
    public float SHIP_base_speed_modifier = 50f;
    /// <summary>
    /// The gun through tractor strength, speed, energy and range buffs are assigned (not summed)
    /// from specials in updateShipStats, so the last matching special wins.
    /// </summary>
    public float SHIP_buff_gun_strength;
    public float SHIP_buff_laser_strength;
    public float SHIP_buff_beam_strength;
    public float SHIP_buff_missile_strength;
    public float SHIP_buff_torpedo_strength;
    public float SHIP_buff_miner_strength;
    public float SHIP_buff_salvager_strength;
    public float SHIP_buff_tractor_strength;
    public float SHIP_buff_gun_speed;
    public float SHIP_buff_laser_speed;
    public float SHIP_buff_beam_speed;
    public float SHIP_buff_missile_speed;
    public float SHIP_buff_torpedo_speed;
    public float SHIP_buff_miner_speed;
    public float SHIP_buff_salvager_speed;
    public float SHIP_buff_tractor_speed;
    public float SHIP_buff_gun_energy;
    public float SHIP_buff_laser_energy;
    public float SHIP_buff_beam_energy;
    public float SHIP_buff_missile_energy;
    public float SHIP_buff_torpedo_energy;
    public float SHIP_buff_miner_energy;
    public float SHIP_buff_salvager_energy;
    public float SHIP_buff_tractor_energy;
    public float SHIP_buff_gun_range;
    public float SHIP_buff_laser_range;
    public float SHIP_buff_beam_range;
    public float SHIP_buff_missile_range;
    public float SHIP_buff_torpedo_range;
    public float SHIP_buff_miner_range;
    public float SHIP_buff_salvager_range;
    public float SHIP_buff_tractor_range;
    /// <summary>
    /// ECM, cloak, drone and weapon-damage buffs. updateShipStats zeroes most of them before
    /// summing passives, specials and pilot buffs; the drone buffs are assigned from specials
    /// instead.
    /// </summary>
    public float SHIP_buff_ecm_strength;
    public float SHIP_buff_ecm_energy;
    public float SHIP_buff_ecm_range;
    public float SHIP_buff_ecm_resistance;
    public float SHIP_buff_drone_strength;
    public float SHIP_buff_drone_energy;
    public float SHIP_buff_drone_range;
    public float SHIP_buff_drone_armor;
    public float SHIP_buff_drone_speed;
    public float SHIP_buff_drone_cargo;
    public float SHIP_buff_cloak_strength;
    public float SHIP_buff_cloak_energy;
    public float SHIP_buff_cloak_range;
    public float SHIP_buff_cloak_resistance;
    public float SHIP_buff_projectile_impact_damage;
    public float SHIP_buff_projectile_energy_damage;
    public float SHIP_buff_projectile_explosive_damage;
    public float SHIP_buff_laser_impact_damage;
    public float SHIP_buff_laser_energy_damage;
    public float SHIP_buff_laser_explosive_damage;
    public float SHIP_buff_beam_impact_damage;
    public float SHIP_buff_beam_energy_damage;
    public float SHIP_buff_beam_explosive_damage;
    public float SHIP_buff_missile_impact_damage;
    public float SHIP_buff_missile_energy_damage;
    public float SHIP_buff_missile_explosive_damage;
    /// <summary>
    /// Extra max armor from Armor passives, Armor specials and the pilot armor buff, summed during
    /// updateShipStats and added to current armor when SHIP_owner is "activated".
    /// </summary>
    public float SHIP_armor_addup_bonus;

    //ship targeting
    public GameObject SHIP_target;
    /// <summary>
    /// Steering target. The GPS cancels itself when this no longer equals
    /// SHIP_gps_destination_target.
    /// </summary>
    public GameObject SHIP_autopilot_target;
    public GameObject SHIP_docked_target;
    public GameObject NEAREST_star;
    public GameObject SHIP_last_attacked_by;
    /// <summary>
    /// SHIP_autopilot, autotarget, autodock, autowarp and autoscan start false in Start, and
    /// LoadShipData then overrides them from PLAYER_autopilot_settings.
    /// </summary>
    public bool SHIP_autopilot;
    public bool SHIP_autotarget;
    public bool SHIP_autodock;
    public bool SHIP_autowarp;
    public bool SHIP_autoscan;
    public bool SHIP_auto_afterburner;
    public bool SHIP_friendly_fire;
    public bool SHIP_auto_orbit;
    public string SHIP_station_spot;

    //ship gps vars
    public bool SHIP_gps_is_on;
    /// <summary>
    /// Comma-separated sector ids. The GPS reads index 1 as the next sector to jump to.
    /// </summary>
    public string SHIP_gps_path;
    /// <summary>
    /// -1 means no destination.
    /// </summary>
    public int SHIP_gps_destination_id;
    public GameObject SHIP_gps_destination_target;
    /// <summary>
    /// GPS stage: "Ready" picks the gate, "LockGate" waits for warp to begin, and "Warping" waits
    /// for it to end and then recomputes the route.
    /// </summary>
    public string SHIP_gps_mode;
    public string SHIP_gps_autodock;
    /// <summary>
    /// Object to autopilot to once the GPS reaches the destination sector. It is cleared after the
    /// handoff.
    /// </summary>
    public GameObject SHIP_gps_autodock_target;

    //cargo
    public int SHIP_crate_count;

    //ship checks
    public GameObject station_interior_go;
    public bool SHIP_is_thrusting;
    public bool SHIP_is_docked_at_station;
    public bool SHIP_is_warping;
    public string SHIP_is_warping_to_filename;
    public bool SHIP_is_afterburner;
    /// <summary>
    /// Set only while left shift drives the afterburner, and cleared as soon as shift is released.
    /// </summary>
    public bool SHIP_is_shift_afterburner;
    public bool SHIP_is_hyperwarp_capable;
    public bool SHIP_is_hyperwarping;
    public int SHIP_hyperwarp_destination;
    /// <summary>
    /// Counts down by GAMETIMER each frame while positive.
    /// </summary>
    public float SHIP_hyperwarp_timer;
    public float SHIP_hyperwarp_speed;
    /// <summary>
    /// Rotation built in Update and applied as is in every FixedUpdate, even while warping or
    /// docked.
    /// </summary>
    Quaternion targetRotation;
    /// <summary>
    /// Autopilot's desired facing, possibly offset by the orbit angle.
    /// </summary>
    Quaternion targetlookRotation;
    /// <summary>
    /// True while any turn key or stick direction is active. It blocks the autopilot steering block
    /// for that frame.
    /// </summary>
    bool keyboard_steering;
    public bool mouse_steering;
    /// <summary>
    /// Seconds the left mouse button has been held outside the UI. Mouse steering starts once it
    /// passes 0.35.
    /// </summary>
    float mouse_down;
    /// <summary>
    /// Added to eulerAngles.y in manual steering and clamped to plus or minus SHIP_max_turn by the
    /// key handlers.
    /// </summary>
    float turn_direction;
    /// <summary>
    /// Added to eulerAngles.x in manual steering while left alt is held.
    /// </summary>
    float yaw_direction;
    /// <summary>
    /// Target Z angle. It is eased toward 0 or 360, whichever side of 180 it is on.
    /// </summary>
    float tilt_direction;
    public AudioSource warp_sound_fx;
    public bool SHIP_is_dead;
    /// <summary>
    /// SHIP_key_* flags are sampled each frame only when input is not blocked by the UI, so they
    /// keep their last value while it is blocked.
    /// </summary>
    public bool SHIP_key_W;
    public bool SHIP_key_A;
    public bool SHIP_key_S;
    public bool SHIP_key_D;
    /// <summary>
    /// SHIP_joy_* flags come from the Vertical and Horizontal axes with a dead zone of 0.1.
    /// </summary>
    public bool SHIP_joy_W;
    public bool SHIP_joy_A;
    public bool SHIP_joy_S;
    public bool SHIP_joy_D;
    public bool SHIP_joy_thrust;
    public bool SHIP_joy_reverse;
    public bool SHIP_joy_afterburner;
    public bool SHIP_key_LSHIFT;
    public bool SHIP_key_LMOUSE;
    public bool SHIP_key_left_alt;
    /// <summary>
    /// Grows by GAMETIMER every frame outside the docked early return.
    /// </summary>
    public float SHIP_dock_timer;
    public GameObject SHIP_closest_target;
    /// <summary>
    /// "" (none), "FORWARD" or "REVERSE". Update clears it at the start of each flight frame, and
    /// FixedUpdate reads it to choose the force.
    /// </summary>
    string SHIP_thrust_mode;
    Vector3 pathfind_direction;
    /// <summary>
    /// Countdown for the damage-effect check, reset to 10 game seconds each time it fires.
    /// </summary>
    float fx_timer;
    /// <summary>
    /// ECMTIMER_web blocks forward, reverse and pathfinding forces while positive.
    /// ECMTIMER_scramble and ECMTIMER_disrupt act once when positive and are zeroed. ECMTIMER_jam
    /// counts down and keeps the tactical overlay closed.
    /// </summary>
    public float ECMTIMER_web;
    public float ECMTIMER_scramble;
    public float ECMTIMER_jam;
    public float ECMTIMER_disrupt;
    /// <summary>
    /// Collects game time until it passes one second, then credits it to PLAYER_playtime.
    /// </summary>
    float GAMETICK;
    /// <summary>
    /// Frame time scaled by game speed. It is 0 while paused, which stalls every lerp and timer
    /// that uses it.
    /// </summary>
    public float GAMETIMER;
    /// <summary>
    /// Avoidance force computed by the autopilot each frame and applied in FixedUpdate. It is zero
    /// unless an obstacle blocks the forward ray.
    /// </summary>
    public Vector3 SHIP_pathfinder_thrust;
    public ParticleSystem SHIP_cloak_fx;
    /// <summary>
    /// While positive the ship counts as cloaked and the cloak particles play.
    /// </summary>
    public float CLOAKTIMER;
    public bool SHIP_is_cloaked;

    //tactical overlay checks
    public bool docked_with_tactical;
    /// <summary>
    /// Not read or written in this class.
    /// </summary>
    public bool ship_in_station_position;

    //keyboard
    public bool mouse_hold_menu;

    /// <summary>
    /// Caches scene objects by name and sets the defaults that the first Update frames rely on. It
    /// also publishes this GameObject in GlobalGUIVars.SHIP_gameobject, which LoadShipData reads a
    /// frame later.
    /// </summary>
    void Start()
    {
        MAIN_GUI = GameObject.Find("MAIN_gui");
        MAIN_generator = GameObject.Find("MAIN_generator");
        PANEL_targets = GameObject.Find("panel_SHIP_TARGETS");
        PANEL_cargo = GameObject.Find("panel_SHIP_CARGO");
        PANEL_system = GameObject.Find("panel_SHIP_SYSTEM");
        PANEL_fleet = GameObject.Find("panel_SHIP_FLEET");
        SHIP_rigidbody = GetComponent<Rigidbody>();
        SHIP_collider = GetComponent<BoxCollider>();
        // Kept kinematic until LoadShipData finishes, which then releases the rigidbody to
        // physics.
        SHIP_rigidbody.isKinematic = true;
        SHIP_thrust_mode = "";
        GlobalGUIVars.SHIP_gameobject = gameObject;
        SHIP_autopilot = false;
        SHIP_autotarget = false;
        SHIP_autodock = false;
        SHIP_autowarp = false;
        SHIP_autoscan = false;
        SHIP_is_warping = false;
        SHIP_is_dead = false;
        SHIP_gps_is_on = false;
        SHIP_auto_afterburner = false;
        SHIP_friendly_fire = false;
        SHIP_orbit_angle = 0;
        SHIP_orbit_speed = 1;
        mouse_down = 0;
        turn_direction = 1;
        yaw_direction = 0;
        tilt_direction = 1;
        SHIP_scan_speed_timer = 0;
        SHIP_thrust = 0;
        // Same base value that updateShipStats restores on every recalculation.
        SHIP_afterburner = 2.15f;
        SHIP_gps_mode = "Ready";
        // -1 means no GPS destination.
        SHIP_gps_destination_id = -1;
        SHIP_gps_autodock = "";
        SHIP_gps_autodock_target = null;
        // A fresh Standard material copied from the base one, so later color, emission and texture
        // changes affect only this ship. SHIP_materials must already hold at least one element.
        SHIP_active_material = new Material(Shader.Find("Standard"));
        SHIP_active_material.CopyPropertiesFromMaterial(SHIP_base_material);
        SHIP_materials[0] = SHIP_active_material;
    }

    // Update is called once per frame
    void Update()
    {
        // Per frame: the startup states, then input, ECM and cloak timers, GPS, energy, shield and
        // life support, thrust and steering, autopilot, autotargeting, damage effects and the
        // death check. Everything uses GAMETIMER rather than raw delta time, so game speed 0
        // freezes timers and motion while input is still read.
        GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

        // The three-stage start below spreads loading over frames: LoadShipData, then stat
        // calculation on the next frame, then normal flight.
        if (initialize_first_load == "")            // first load
        {
            initialize_first_load = "load";
            // LoadShipData sets the state to "stats" when it finishes, so the next frame takes the
            // stats branch.
            LoadShipData();
        }
        else if (initialize_first_load == "stats")          // stats were reset during 'load'
        {
            // set/reset initial stat buffers from skills before computing ship stats
            MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().resetSkillBuffs();
            // then call skill bonus to ship stats bonus
            MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().updateProfessionBuffs();
            // Pilot buffs must be rebuilt before updateShipStats, since that method reads the
            // GlobalVars.PLAYER_buff_* values these calls produce.
            MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().updateSkillBuffs();
            // then update ship stats with skill, modules, and specials bonus
            updateShipStats();
            // Thrust is zeroed so the ship starts at rest after its stats are applied.
            SHIP_thrust = 0;
            initialize_first_load = "done";
        }
        else
        {
            GAMETICK += GAMETIMER;

            // With GAMETIMER 0.016 at game speed 1, GAMETICK passes 1.0 after about 63 frames, and
            // that whole amount is added to playtime.
            if (GAMETICK > 1.0f)
            {
                GlobalVars.PLAYER_playtime += GAMETICK;
                GAMETICK = 0;
            }

            // Keeps counting during flight and warp; while docked the method returns before this
            // line is reached.
            SHIP_dock_timer += GAMETIMER;
            SHIP_thrust_mode = "";

            // if editing text/ui input fields, supress keyboard inputs
            bool ui_is_blocked = false;
            // keyboard controls (only if one or more keys were pressed, and not editing UI fields)
            if (Input.anyKey)
            {
                // Input fields are checked only while no mouse button is held. A focused field
                // tagged "input_field" blocks every keyboard hotkey below for this frame.
                if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2))
                {
                    GameObject[] input_fields = GameObject.FindGameObjectsWithTag("input_field");
                    foreach (GameObject input in input_fields)
                    {
                        if (input.GetComponent<InputField>().isFocused == true)
                        {
                            ui_is_blocked = true;
                            break;
                        }
                    }
                }
            }
            // Keyboard handling also needs the debug and game-options panels closed and the
            // application focused. When blocked, the key flags keep their previous values.
            if (!MAIN_GUI.GetComponent<MAIN_gui>().panel_debug.activeSelf && !ui_is_blocked && !MAIN_GUI.GetComponent<MAIN_gui>().panel_gameoptions.activeSelf && Application.isFocused == true)
            {
                // ship (directional) thrust controls
                SHIP_key_W = Input.GetKey(GlobalVars.KEY_OPTIONS_forward);
                // A, S and D, like W above, use the rebindable keys in GlobalVars. Left alt
                // changes what W and S mean further down.
                SHIP_key_A = Input.GetKey(GlobalVars.KEY_OPTIONS_left);
                SHIP_key_S = Input.GetKey(GlobalVars.KEY_OPTIONS_reverse);
                SHIP_key_D = Input.GetKey(GlobalVars.KEY_OPTIONS_right);
                SHIP_key_left_alt = Input.GetKey(GlobalVars.KEY_OPTIONS_lalt);

                // activate / toggle SHIP MODULES (hotkeys 1-0 and alt+1-0)
                if (Input.GetKeyDown(KeyCode.Alpha1) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    // Keys 1 to 9 and 0 without left alt map to hotkeys 1 to 10, and with left alt
                    // to 11 to 20. hotkeyModuleToggle maps each number to a module button by its
                    // position in the HUD list.
                    hotkeyModuleToggle(1);
                }
                if (Input.GetKeyDown(KeyCode.Alpha2) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(2);
                }
                if (Input.GetKeyDown(KeyCode.Alpha3) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(3);
                }
                if (Input.GetKeyDown(KeyCode.Alpha4) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(4);
                }
                if (Input.GetKeyDown(KeyCode.Alpha5) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(5);
                }
                if (Input.GetKeyDown(KeyCode.Alpha6) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(6);
                }
                if (Input.GetKeyDown(KeyCode.Alpha7) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(7);
                }
                if (Input.GetKeyDown(KeyCode.Alpha8) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(8);
                }
                if (Input.GetKeyDown(KeyCode.Alpha9) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(9);
                }
                if (Input.GetKeyDown(KeyCode.Alpha0) && !Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(10);
                }
                // alt+1-0
                if (Input.GetKeyDown(KeyCode.Alpha1) && Input.GetKey(KeyCode.LeftAlt))
                {
                    // This block is the left-alt variant of the number keys, giving hotkeys 11 to
                    // 20.
                    hotkeyModuleToggle(11);
                }
                if (Input.GetKeyDown(KeyCode.Alpha2) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(12);
                }
                if (Input.GetKeyDown(KeyCode.Alpha3) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(13);
                }
                if (Input.GetKeyDown(KeyCode.Alpha4) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(14);
                }
                if (Input.GetKeyDown(KeyCode.Alpha5) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(15);
                }
                if (Input.GetKeyDown(KeyCode.Alpha6) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(16);
                }
                if (Input.GetKeyDown(KeyCode.Alpha7) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(17);
                }
                if (Input.GetKeyDown(KeyCode.Alpha8) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(18);
                }
                if (Input.GetKeyDown(KeyCode.Alpha9) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(19);
                }
                if (Input.GetKeyDown(KeyCode.Alpha0) && Input.GetKey(KeyCode.LeftAlt))
                {
                    hotkeyModuleToggle(20);
                }

                // controller inputs
                if (GlobalVars.GAME_OPTIONS_enable_controller_inputs)
                {
                    // Joystick buttons 0, 1 and 2 drive thrust, afterburner and reverse. The flags
                    // stay at their last value when controller input is disabled.
                    SHIP_joy_afterburner = Input.GetKey("joystick button 1");
                    SHIP_joy_thrust = Input.GetKey("joystick button 0");
                    SHIP_joy_reverse = Input.GetKey("joystick button 2");

                    // Pushing the left stick forward reads as a negative Vertical value, so
                    // negative sets W. Values within plus or minus 0.1 clear both flags.
                    if (Input.GetAxis("Vertical") < -0.1)                           // left thumb forward
                    {
                        SHIP_joy_W = true;
                        SHIP_joy_S = false;
                    }
                    else if (Input.GetAxis("Vertical") > 0.1f)                      // left thumb backward
                    {
                        SHIP_joy_W = false;
                        SHIP_joy_S = true;
                    }
                    else
                    {
                        SHIP_joy_W = false;
                        SHIP_joy_S = false;
                    }

                    // Same dead-zone handling on the Horizontal axis for A and D.
                    if (Input.GetAxis("Horizontal") < -0.1)                         // left thumb left
                    {
                        SHIP_joy_A = true;
                        SHIP_joy_D = false;
                    }
                    else if (Input.GetAxis("Horizontal") > 0.1f)                    // left thumb right
                    {
                        SHIP_joy_A = false;
                        SHIP_joy_D = true;
                    }
                    else
                    {
                        SHIP_joy_A = false;
                        SHIP_joy_D = false;
                    }
                }

                // Sampled with the other keys, so it is also frozen while input is blocked.
                SHIP_key_LSHIFT = Input.GetKey(GlobalVars.KEY_OPTIONS_lshift);
                SHIP_key_LMOUSE = Input.GetMouseButton(0);

                // shift has precedent over everything (auto-cancel warp)
                if (SHIP_is_warping && SHIP_key_LSHIFT)
                {
                    // Shift cancels any afterburner state while warping. The normal afterburner
                    // code below runs only outside warp.
                    SHIP_is_shift_afterburner = false;
                    SHIP_is_afterburner = false;
                }

                // ctrl is not pressed? use NORMAL keyboard hotkeys
                if (!Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol))
                {
                    // rapid lower/increase game speed
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_lbracket))
                    {
                        // The left bracket steps speed down: 3 becomes 1, and 1 or less becomes 0.
                        // A value from 1 to 3 reached only through the options is likewise stepped
                        // to 1 or 0.
                        if (GlobalVars.WORLD_OPTIONS_game_speed <= 1)
                        {
                            GlobalVars.WORLD_OPTIONS_game_speed = 0;
                            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("gamespeed_0.png", "Game speed Paused", "The gamespeed has been set to normal speed. (x0) ");
                        }
                        else if (GlobalVars.WORLD_OPTIONS_game_speed <= 3)
                        {
                            GlobalVars.WORLD_OPTIONS_game_speed = 1;
                            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("gamespeed_1.png", "Game speed Normal", "The gamespeed has been set to normal speed. (x1) ");
                        }
                    }
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_rbracket))
                    {
                        // The right bracket steps speed up: 1 or more becomes 3, and 0 becomes 1.
                        // Pressing it from pause therefore gives 0, then 1, then 3.
                        if (GlobalVars.WORLD_OPTIONS_game_speed >= 1)
                        {
                            GlobalVars.WORLD_OPTIONS_game_speed = 3;
                            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("gamespeed_3.png", "Game speed Turbo", "The gamespeed has been set to turbo speed. (x3) ");
                        }
                        else if (GlobalVars.WORLD_OPTIONS_game_speed >= 0)
                        {
                            GlobalVars.WORLD_OPTIONS_game_speed = 1;
                            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("gamespeed_1.png", "Game speed Normal", "The gamespeed has been set to normal speed. (x1) ");
                        }
                    }
                    // Shows or hides all panels based on the ship-stats panel's current state,
                    // passing the string "True" or "False".
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_toggle_panels))
                    {
                        if (MAIN_GUI.GetComponent<MAIN_gui>().panel_ship_stats_state == true)
                        {
                            MAIN_GUI.GetComponent<MAIN_gui>().toggleAllPanelsOn("False");
                        }
                        else
                        {
                            MAIN_GUI.GetComponent<MAIN_gui>().toggleAllPanelsOn("True");
                        }
                    }
                    // PageDown passes false and PageUp passes true to the screenshot routine.
                    if (Input.GetKeyDown(KeyCode.PageDown))
                    {
                        MAIN_generator.GetComponent<MAIN_generator>().takeScreenShot(false);
                    }
                    if (Input.GetKeyDown(KeyCode.PageUp))
                    {
                        MAIN_generator.GetComponent<MAIN_generator>().takeScreenShot(true);
                    }
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_system_toggle))
                    {
                        MAIN_GUI.GetComponent<MAIN_gui>().toggleNAVIGATIONpanel();
                    }
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_cargo_toggle))
                    {
                        MAIN_GUI.GetComponent<MAIN_gui>().toggleCARGOpanel();
                    }
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_stats_toggle))
                    {
                        MAIN_GUI.GetComponent<MAIN_gui>().toggleSTATSpanel("");
                    }
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_ship_toggle))
                    {
                        MAIN_GUI.GetComponent<MAIN_gui>().toggleSHIPDETAILSpanel();
                    }
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_ls_toggle))
                    {
                        MAIN_GUI.GetComponent<MAIN_gui>().toggleSHIPLIFESUPPORTpanel();
                    }
                    // Switches the camera between ship and galaxy view and plays GUI sound 22.
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_map_toggle))
                    {
                        MAIN_camera.GO.GetComponent<MAIN_camera>().toggleGalaxyView();
                        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(22);
                    }
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_pilot_toggle))
                    {
                        MAIN_GUI.GetComponent<MAIN_gui>().togglePILOTpanel();
                    }
                    if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_journal_toggle))
                    {
                        MAIN_GUI.GetComponent<MAIN_gui>().toggleSHIPJournalpanel();
                    }
                }

                // Targeting, autopilot, scanning and module hotkeys work only while undocked.
                if (!GlobalVars.PLAYER_isdocked)
                {
                    // ship targeting and autopilot (NORMAL KEYBOARD COMMANDS)
                    if (!Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol))
                    {
                        // With control not held, the keys below toggle panels and autopilot flags.
                        // With control held, the else branch handles the all-module commands.
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_targeting_toggle))
                        {
                            MAIN_GUI.GetComponent<MAIN_gui>().toggleTARGETINGpanel();
                        }
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_autopilot_panel_toggle))
                        {
                            MAIN_GUI.GetComponent<MAIN_gui>().toggleAUTOPILOTpanel();
                        }
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_fleet_toggle))
                        {
                            MAIN_GUI.GetComponent<MAIN_gui>().toggleFLEETpanel();
                        }
                        // pulseScan spawns nothing while a scanner object still exists, so
                        // repeated presses do not stack scans.
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_scan))
                        {
                            pulseScan();
                        }
                        // Any argument other than "on" makes toggleAutopilot flip the state.
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_autopilot_toggle))
                        {
                            toggleAutopilot("on / off");
                        }
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_autotarget_toggle))
                        {
                            SHIP_autotarget = !SHIP_autotarget;
                        }
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_autodock_toggle))
                        {
                            SHIP_autodock = !SHIP_autodock;
                        }
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_autowarp_toggle))
                        {
                            SHIP_autowarp = !SHIP_autowarp;
                        }
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_autoscan_toggle))
                        {
                            SHIP_autoscan = !SHIP_autoscan;
                        }
                        // GPS toggling is handled by the system panel, which owns the route UI.
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_gps_toggle))
                        {
                            PANEL_system.GetComponent<PANEL_system>().toggleGPS();
                        }
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_auto_afterburner))
                        {
                            SHIP_auto_afterburner = !SHIP_auto_afterburner;
                        }
                        // Clears the whole targeting panel list.
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_clear_all_targets))
                        {
                            PANEL_targets.GetComponent<PANEL_targeting>().clearTargetingList();
                        }
                        // tactical hud only if a few conditions are met
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_tactical_overlay_toggle))
                        {
                            // only if ECM jam is not active
                            if (ECMTIMER_jam <= 0)
                            {
                                // Opens or closes the tactical overlay only while no jam is
                                // active; otherwise the jam notice below shows the remaining
                                // seconds.
                                MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("none");
                                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
                            }
                            else
                            {
                                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("ecm_attack.png", "Tactical Sensors Jammed by ECM", "You cannot access the ship's tactical sensors while the ship is being attacked with a sensors jammer. Rebooting in: " + ECMTIMER_jam.ToString("F0") + " seconds.");
                                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(21);
                            }
                        }
                    } // END Normal Keyboard Commands.
					// if CTRL is being held, then the user wants to use ship hotkeys
					else if (Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol))
					{
                        // Control-held commands delegate to the GUI, which walks the module
                        // buttons.
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_allmodules_on))
						{
							MAIN_GUI.GetComponent<MAIN_gui>().allModulesOn();
						}
						if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_allmodules_off))
						{
							MAIN_GUI.GetComponent<MAIN_gui>().allModulesOff();
						}
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_friendly_fire))
                        {
                            MAIN_GUI.GetComponent<MAIN_gui>().toggleSHIPfriendlyfire();
                        }
                        if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_allmodules_target))
                        {
                            MAIN_GUI.GetComponent<MAIN_gui>().allModulesTarget();
                        }
                    } // END CTRL button is pressed.
                } //END IF NOT ISDOCKED
            } // END ANY KEY, NOT FOCUSED ON INPUT FIELD


            // evaluate ship timers
            if (SHIP_scan_speed_timer > 0)
            {
                // This countdown stops at zero or below; autotargeting increments it.
                SHIP_scan_speed_timer -= GAMETIMER;
            }
            // ecm
            if (ECMTIMER_web > 0)
            {
                // The web ends once this reaches zero; until then FixedUpdate skips thrust and the
                // autopilot skips avoidance thrust.
                ECMTIMER_web -= GAMETIMER;
            }
            // Scramble acts once: the target list is cleared, a notice is shown, and the timer is
            // zeroed, so the attacker must set it again for another effect.
            if (ECMTIMER_scramble > 0)
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_target.GetComponent<PANEL_targeting>().clearTargetingList();
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("ecm_attack.png", "Targeting Scrambled by ECM", "Your targeting computer system has suffered from an ECM attack. All of the current target information was lost.");
                ECMTIMER_scramble = 0;
            }
            // While jammed, an open overlay is force-closed with the "ECMCRASH" mode each frame,
            // and a notice with the remaining seconds is posted.
            if (ECMTIMER_jam > 0)
            {
                ECMTIMER_jam -= GAMETIMER;
                if (GlobalVars.PLAYER_tactical_overlay)
                {
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("ecm_attack.png", "Tactical Sensors Jammed by ECM", "You cannot access the ship's tactical sensors while the ship is being attacked with a sensors jammer. Rebooting in: " + ECMTIMER_jam.ToString("F0") + " seconds.");
                    MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("ECMCRASH");
                }
            }
            // Disruption is also one-shot. Each installed button has a 50 in 100 chance to be
            // switched off, since Range(0, 100) returns 0..99 and only 0..49 pass.
            if (ECMTIMER_disrupt > 0)
            {
                ECMTIMER_disrupt = 0;
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("ecm_attack.png", "Modules Disrupted by ECM", "One or more of your modules have been disrupted by an incoming ECM attack. You will need to reactivate the module manually.");
                foreach (GameObject module in SHIP_active_module_btns)
                {
                    int random = UnityEngine.Random.Range(0, 100);
                    if (random < 50 && module != null)
                    {
                        module.GetComponent<list_module_script>().MODULE_is_active = false;
                    }
                }
            }
            // cloaking control
            if (CLOAKTIMER > 0)
            {
                // The cloak state follows the timer alone; the particle system is started only if
                // it is not already playing.
                SHIP_is_cloaked = true;
                CLOAKTIMER -= GAMETIMER;
                if (SHIP_cloak_fx.isPlaying == false)
                    SHIP_cloak_fx.Play();
            }
            else
            {
                // Called every frame the timer is out.
                SHIP_cloak_fx.Stop();
                SHIP_is_cloaked = false;
            }


            // evaluate hyperwarping timer
            if (SHIP_hyperwarp_timer > 0)
            {
                // Hyperwarp timer countdown; only this line changes it in this class.
                SHIP_hyperwarp_timer -= GAMETIMER;
            }


            // SHIP GPS (gets processed only when in sector)
            if (SHIP_gps_is_on == true && GlobalVars.PLAYER_isdocked == false)
            {
                // GPS runs only while it is on and the ship is undocked, and is reset to "Ready"
                // otherwise.
                if (SHIP_gps_mode == "Ready")
                {
                    // check to see if the ship is in the sector already
                    if (SHIP_gps_destination_id >= 0 && GlobalVars.SECTOR_id == SHIP_gps_destination_id)
                    {
                        // Arrival: the afterburner is switched off, the route is cleared and the
                        // GPS is toggled off through the system panel.
                        if (SHIP_is_afterburner == true)
                        {
                            MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSHIPafterburner();
                        }
                        SHIP_gps_mode = "Ready";
                        SHIP_gps_path = "";
                        SHIP_gps_destination_id = -1;
                        PANEL_system.GetComponent<PANEL_system>().toggleGPS();
                        // If an autodock target was queued, it becomes the selected, GPS and
                        // autopilot target, so the cancel check below sees matching targets this
                        // frame.
                        if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock_target != null)
                        {
                            SHIP_target = SHIP_gps_autodock_target;
                            SHIP_gps_destination_target = SHIP_gps_autodock_target;
                            SHIP_autopilot_target = SHIP_gps_autodock_target;
                            addToShipTargeting(SHIP_gps_autodock_target);
                            SHIP_autopilot = true;
                            SHIP_gps_autodock_target = null;
                        }
                    }
                    else
                    {
                        // Moves to "LockGate" even when the path is empty; in that case no gate is
                        // chosen and the state waits until warp starts.
                        SHIP_gps_mode = "LockGate";
                        if (SHIP_gps_path != "")
                        {
                            // Index 0 holds the current sector, so index 1 is the next jump. For a
                            // path "4,7,9" the ship looks for a gate whose WARPGATE_goto_id is 7.
                            string[] path = SHIP_gps_path.Split(',');
                            int next_sector = int.Parse(path[1]);

                            GameObject[] gates = GameObject.FindGameObjectsWithTag("WARPGATE");
                            foreach (GameObject gate in gates)
                            {
                                // The first gate leading to the next sector becomes both the
                                // autopilot and GPS target, and autowarp is enabled so reaching it
                                // starts the jump.
                                if (gate.GetComponent<WARPGATE>().WARPGATE_goto_id == next_sector)
                                {
                                    // got match
                                    SHIP_target = gate;
                                    SHIP_gps_destination_target = gate;
                                    SHIP_autopilot_target = SHIP_target;
                                    addToShipTargeting(gate);
                                    SHIP_autopilot = true;
                                    SHIP_autowarp = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (SHIP_gps_mode == "LockGate")
                {
                    // wait until we arrive to sector
                    if (SHIP_is_warping == true)
                        SHIP_gps_mode = "Warping";
                }
                else if (SHIP_gps_mode == "Warping")
                {
                    // if no warp detected then that means we arrived at the new sector, repeat process
                    if (SHIP_is_warping != true)
                    {
                        // After warp ends, the route is recomputed from the new sector on the
                        // galaxy map object and the state goes back to "Ready", which picks the
                        // next gate.
                        GameObject refGO = GameObject.FindWithTag("GALAXY_SECTOR");
                        // Resets the map's pathfinding counter before the new search.
                        refGO.GetComponent<MAP_sector>().GPS_path_counter = 500;
                        refGO.GetComponent<MAP_sector>().pathfinderGPS(GlobalVars.SECTOR_id, SHIP_gps_destination_id, GlobalVars.SECTOR_id.ToString());
                        refGO.GetComponent<MAP_sector>().shortestRoute();
                        SHIP_gps_mode = "Ready";
                    }
                }

                // in case the user decides to change targets manually, cancel GPS
                if (SHIP_autopilot_target != SHIP_gps_destination_target)
                {
                    // Any target change away from the GPS destination, including autoPilotToTarget
                    // with another object, turns the GPS off.
                    PANEL_system.GetComponent<PANEL_system>().toggleGPS();
                    SHIP_gps_is_on = false;
                    SHIP_gps_mode = "Ready";
                }
            }
            else
            {
                // Leaving the GPS on while docked keeps it in "Ready", so undocking restarts from
                // gate selection.
                SHIP_gps_mode = "Ready";
            }


            // SHIP MODES
            if (GlobalVars.PLAYER_isdocked == true)
            {
                // Docked ships are fully refilled each frame and eased toward the identity
                // rotation. The return below skips autopilot, autotargeting, effects and the death
                // check.
                if (station_interior_go != null)
                {
                    SHIP_thrust = 0;
                    SHIP_energy = SHIP_max_energy;
                    SHIP_shield = SHIP_max_shield;
                    SHIP_lifesupport = SHIP_max_lifesupport;

                    // The lerp factor grows with turn speed. At SHIP_max_turn 2 and GAMETIMER
                    // 0.02, each frame covers 4% of the remaining angle.
                    targetRotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, SHIP_max_turn * GAMETIMER);
                }
                else
                {
                    // The interior can appear a frame after docking, so the search repeats until
                    // it is found.
                    station_interior_go = GameObject.Find("STATION_INTERIOR");
                }
                // nothing else to process while docked
                return;
            }
            else if (SHIP_is_warping != true && GlobalVars.panel_ship_editor_is_active != true && !GlobalVars.panel_skybox_editor_is_active && GlobalVars.PLAYER_isdocked != true && SHIP_is_dead == false)
            {
                // ship energy and shield regenerate
                float energy_recharge = 4.15f * (SHIP_recharge + GlobalVars.SANDBOX_ship_energy_recharge);
                // Recharge per game second is 4.15 times (SHIP_recharge plus the sandbox bonus).
                // For example, 0.05 gives 0.2075 energy per second, clamped to 0..SHIP_max_energy.
                SHIP_energy += GAMETIMER * energy_recharge;
                SHIP_energy = Mathf.Clamp(SHIP_energy, 0, SHIP_max_energy);

                if (SHIP_shield < SHIP_max_shield)
                {
                    // Shield and armor regenerate linearly and snap to their caps once reached. A
                    // value over its cap is cut down on the next frame.
                    SHIP_shield += (SHIP_shield_recharge + GlobalVars.SANDBOX_ship_shield_recharge) * GAMETIMER;
                }
                else
                {
                    SHIP_shield = SHIP_max_shield;
                }

                if (SHIP_armor < SHIP_max_armor)
                {
                    SHIP_armor += SHIP_armor_regeneration * GAMETIMER;
                }
                else
                {
                    SHIP_armor = SHIP_max_armor;
                }

                // ship ls over cap check
                if (SHIP_lifesupport > SHIP_max_lifesupport)
                {
                    // Caps life support at the current maximum, which can shrink after a stat
                    // update.
                    SHIP_lifesupport = SHIP_max_lifesupport;
                }
                else if (SHIP_lifesupport <= 0)             // if already 0 or negative, then it's negative
                {
                    // Zero or below becomes -0.1 so it stays below zero, where the warning check
                    // expects it.
                    SHIP_lifesupport = -0.1f;
                }

                // ship ls drainage (IF NO LIFESUPPORT ITEM? THEN same as 0)
                float food_ls = 0; float water_ls = 0; float thermal_ls = 0; float waste_ls = 0;
                // grab data if available
                if (SHIP_ls_food_id > 0)
                {
                    // Each fitted item's DBvalue_2 is its supply for that category. An id of zero
                    // or below leaves the supply at 0.
                    food_ls = float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_food_id].DBvalue_2);
                }
                if (SHIP_ls_water_id > 0)
                {
                    water_ls = float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_water_id].DBvalue_2);
                }
                if (SHIP_ls_thermal_id > 0)
                {
                    thermal_ls = float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_thermal_id].DBvalue_2);
                }
                if (SHIP_ls_waste_id > 0)
                {
                    waste_ls = float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_waste_id].DBvalue_2);
                }

                // Each category's supply minus the sector's demand. Only deficits are summed, so a
                // surplus in one category never offsets another.
                float ls_drain = 0;
                float food_drain = food_ls - GlobalVars.SECTOR_ls_food;
                float water_drain = water_ls - GlobalVars.SECTOR_ls_water;
                float thermal_drain = thermal_ls - GlobalVars.SECTOR_ls_thermal;
                float waste_drain = waste_ls - GlobalVars.SECTOR_ls_waste;

                // if positive means doing good
                if (food_drain < 0)
                {
                    // Example: food supply 2 against sector demand 3 gives -1, and water 5 against
                    // 4 gives +1, which is ignored; ls_drain ends at -1.
                    ls_drain += food_drain;
                }
                if (water_drain < 0)
                {
                    ls_drain += water_drain;
                }
                if (thermal_drain < 0)
                {
                    ls_drain += thermal_drain;
                }
                if (waste_drain < 0)
                {
                    ls_drain += waste_drain;
                }

                // the WORLD_OPTIONS_lifesupport_drain_rate is used as a multiplier
                float ls_negative = GlobalVars.WORLD_OPTIONS_lifesupport_drain_rate * ls_drain * -GAMETIMER;
                // With drain rate 1 and ls_drain -1, SHIP_ls_drain is 1 and ls_negative at
                // GAMETIMER 0.02 is 0.02, which the next line subtracts from life support.
                SHIP_ls_drain = GlobalVars.WORLD_OPTIONS_lifesupport_drain_rate * ls_drain * -1;

                SHIP_lifesupport -= ls_negative;
                // The amount drained this frame is also added to the pilot panel's life-support
                // skill counter.
                MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_lifesupport += ls_negative;

                // update ship lifesupport (before updating visuals)
                // if run out: show pulsing gui, emit sound
                if (SHIP_lifesupport <= 0 && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_LS_warning.activeSelf == false && SHIP_is_dead == false)
                {
                    // The warning panel is checked through activeSelf, so it is set up only on the
                    // frame life support first reaches zero, with a 60 second timer.
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_LS_warning.SetActive(true);
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_LS_warning.GetComponent<PANEL_ls_warning>().WARNING_timer = 60;
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_LS_warning.GetComponent<PANEL_ls_warning>().WARNING_is_on = true;
                }
                // Recovery above zero hides the panel again once.
                if (SHIP_lifesupport > 0 && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_LS_warning.activeSelf == true && SHIP_is_dead == false)
                {
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_LS_warning.SetActive(false);
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_LS_warning.GetComponent<PANEL_ls_warning>().WARNING_is_on = false;
                }


                // ship speed and thrust controls
                SHIP_speed = SHIP_rigidbody.velocity.magnitude;
                // Peak tracking only; see the field note.
                if (SHIP_max_speed < SHIP_speed)
                {
                    SHIP_max_speed = SHIP_speed;
                }

                // Releasing shift always clears the shift-afterburner flag, even if another
                // afterburner source stays on.
                if (!SHIP_key_LSHIFT)
                {
                    SHIP_is_shift_afterburner = false;
                }

                // The condition reduces to shift being held. It multiplies the thrust cap: with
                // SHIP_max_active_thrust 100 and multiplier 2.15 the cap is 215, and energy drains
                // at SHIP_engine_burn times the sandbox drain factor per game second.
                if (SHIP_key_LSHIFT == true || (SHIP_key_LSHIFT == true && SHIP_autopilot == true))        // afterburner ON
                {
                    SHIP_max_thrust = SHIP_max_active_thrust * SHIP_afterburner;
                    SHIP_thrust = Mathf.Lerp(SHIP_thrust, SHIP_max_thrust, GAMETIMER);
                    SHIP_energy -= SHIP_engine_burn * GlobalVars.SANDBOX_ship_afterburner_drain * GAMETIMER;
                    SHIP_is_shift_afterburner = true;
                    SHIP_is_afterburner = true;
                }
                else if (SHIP_auto_afterburner == true || SHIP_joy_afterburner == true)
                {
                    // Auto afterburner and the controller button use the same boost and drain
                    // without marking the shift state.
                    SHIP_max_thrust = SHIP_max_active_thrust * SHIP_afterburner;
                    SHIP_thrust = Mathf.Lerp(SHIP_thrust, SHIP_max_thrust, GAMETIMER);
                    SHIP_energy -= SHIP_engine_burn * GlobalVars.SANDBOX_ship_afterburner_drain * GAMETIMER;
                    SHIP_is_afterburner = true;
                }
                else
                {
                    // Without any afterburner source the cap returns to the normal value and auto
                    // afterburner is switched off.
                    SHIP_max_thrust = SHIP_max_active_thrust;
                    SHIP_auto_afterburner = false;
                    SHIP_is_afterburner = false;
                    SHIP_is_shift_afterburner = false;
                }
                // if energy == 0 turn OFF afterburner
                if (SHIP_energy <= 0 && SHIP_is_afterburner == true)
                {
                    // The afterburner flags drop once energy is gone, but SHIP_max_thrust keeps
                    // the boosted value for this frame.
                    SHIP_auto_afterburner = false;
                    SHIP_is_afterburner = false;
                }


                // KEYBOARD BASED THRUST CONTROLS
                if ((SHIP_key_W && !SHIP_key_S && !SHIP_is_afterburner) || SHIP_joy_thrust)
                {
                    // W without S, when not in afterburner, or the controller thrust button, eases
                    // thrust toward the normal cap. At GAMETIMER 0.02 thrust moves 2% of the gap
                    // per frame.
                    SHIP_thrust = Mathf.Lerp(SHIP_thrust, SHIP_max_active_thrust, GAMETIMER);
                }
                else
                {
                    // Thrust coasts down only without an autopilot target; otherwise the autopilot
                    // block sets it.
                    if (!SHIP_autopilot || SHIP_target == null)
                    {
                        if (SHIP_is_afterburner == false)
                            SHIP_thrust = Mathf.Lerp(SHIP_thrust, 0, GAMETIMER);
                    }
                    // Autopilot with no target and manual steering input switches itself off.
                    if (SHIP_autopilot == true && SHIP_target == null && keyboard_steering == true)
                    {
                        SHIP_autopilot = false;
                    }
                }
                // With left alt held, W and S pitch the ship instead of reversing.
                if (!SHIP_key_left_alt)
                {
                    if ((SHIP_key_S && !SHIP_key_W) || SHIP_joy_reverse)
                    {
                        // Reverse eases toward minus a quarter of the current cap. The mode tells
                        // FixedUpdate to push backward with a fixed force.
                        SHIP_thrust = Mathf.Lerp(SHIP_thrust, -SHIP_max_thrust / 4, GAMETIMER);
                        SHIP_thrust_mode = "REVERSE";
                    }
                }


                // thrust check
                if (SHIP_thrust > 0 && SHIP_energy - (SHIP_thrust / 100 * (SHIP_engine_burn * GAMETIMER)) > 1)
                {
                    // Forward thrust is applied only while energy would stay above 1 after this
                    // frame's cost, thrust / 100 * burn * GAMETIMER. At thrust 100, burn 10 and
                    // GAMETIMER 0.02 that cost is 0.2.
                    if (SHIP_autopilot && SHIP_autopilot_target != null)
                    {
                        // set a range of 'forward' so that the ship doesnt have issues orienting perfectly forward
                        Vector3 ap_vect = SHIP_autopilot_target.transform.position - transform.position;
                        ap_vect = ap_vect.normalized;
                        // Under autopilot the engines fire only when the target lies within about
                        // 35 degrees of the nose, since 0.82 is roughly the cosine of 35 degrees.
                        if (Vector3.Dot(ap_vect.normalized, transform.forward) >= 0.82f)
                        {
                            SHIP_thrust_mode = "FORWARD";
                            SHIP_is_thrusting = true;
                            SHIP_energy -= SHIP_thrust / 100 * (SHIP_engine_burn * GAMETIMER);
                        }
                    }
                    else
                    {
                        SHIP_thrust_mode = "FORWARD";
                        SHIP_is_thrusting = true;
                        SHIP_energy -= SHIP_thrust / 100 * (SHIP_engine_burn * GAMETIMER);
                    }
                }
                else
                {
                    // Reached when thrust is zero or negative or energy is too low. A REVERSE mode
                    // set above is kept.
                    SHIP_is_thrusting = false;
                }


                // KEYBOARD BASED TURN CONTROLS
                if (!MAIN_GUI.GetComponent<MAIN_gui>().panel_bookmark.activeSelf)
                {
                    // Any key or stick direction counts as manual steering for this frame. The
                    // autopilot and turn decay below depend on it.
                    if (SHIP_key_A || SHIP_key_D || SHIP_joy_W || SHIP_joy_S || SHIP_joy_A || SHIP_joy_D)
                        keyboard_steering = true;
                    else
                        keyboard_steering = false;

                    // mouse steering detection
                    if (SHIP_key_LMOUSE == true && MAIN_gui.checkMouseOverUI() == false && mouse_down > 0.35f)
                    {
                        // Holding the left mouse button outside the UI longer than 0.35 seconds
                        // starts mouse steering, so a short click does not move the ship.
                        mouse_steering = true;
                    }
                    if (SHIP_key_LMOUSE == true && MAIN_gui.checkMouseOverUI() == false && mouse_down < 0.35f)
                    {
                        mouse_down += GAMETIMER;
                    }
                    if (SHIP_key_LMOUSE == false || mouse_hold_menu)
                    {
                        // Release, or a held menu, resets the hold timer and ends mouse steering.
                        mouse_down = 0;
                        mouse_steering = false;
                    }

                    if (SHIP_key_A || SHIP_joy_A)
                    {
                        // Turn rates ease toward the limit and are clamped to plus or minus
                        // SHIP_max_turn.
                        turn_direction = Mathf.Clamp(Mathf.Lerp(turn_direction, -SHIP_max_turn, GAMETIMER), -SHIP_max_turn, SHIP_max_turn);
                    }
                    if (SHIP_key_D || SHIP_joy_D)
                    {
                        turn_direction = Mathf.Clamp(Mathf.Lerp(turn_direction, SHIP_max_turn, GAMETIMER), -SHIP_max_turn, SHIP_max_turn);
                    }
                    if (SHIP_key_left_alt)
                    {
                        // With alt, keyboard S and controller W push eulerAngles.x one way, and
                        // keyboard W and controller S push it the other.
                        if (SHIP_key_S)
                            yaw_direction = Mathf.Lerp(yaw_direction, SHIP_max_turn, GAMETIMER);
                        if (SHIP_key_W && !SHIP_key_S)
                            yaw_direction = Mathf.Lerp(yaw_direction, -SHIP_max_turn, GAMETIMER);
                        if (SHIP_joy_W)
                            yaw_direction = Mathf.Lerp(yaw_direction, SHIP_max_turn, GAMETIMER);
                        if (SHIP_joy_S)
                            yaw_direction = Mathf.Lerp(yaw_direction, -SHIP_max_turn, GAMETIMER);

                    }
                    else
                    {
                        // Without alt the pitch offset eases back to zero.
                        yaw_direction = Mathf.Lerp(yaw_direction, 0, GAMETIMER);
                    }
                }
                if (!keyboard_steering && !mouse_steering)
                {
                    // Without steering input the turn rate decays ten times faster than it builds
                    // up.
                    turn_direction = Mathf.Lerp(turn_direction, 0, GAMETIMER * 10);
                }


                // GRABBING MOUSE COORDINATES TO GET STEERING OFFSETS
                if (!GlobalVars.GAME_galaxy_map_on && GAMETIMER > 0)
                {
                    // Steering is recomputed only while the galaxy map is closed and the game is
                    // not paused, and mouse steering needs control not to be held.
                    if (mouse_steering && !Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol))
                    {
                        Vector2 mouse_offsets;
                        // X is measured from the screen center in units of a quarter width, Y in
                        // half heights. On a 1920 wide screen with the mouse at x 1440, (960 -
                        // 1440) / 480 = -1.
                        mouse_offsets = new Vector2((Screen.width / 2 - Input.mousePosition.x) / (Screen.width / 4), (Screen.height / 2 - Input.mousePosition.y) / (Screen.height / 2));

                        // The negated offset sets the turn rate, so a mouse right of center gives
                        // a positive rate that banks the ship.
                        turn_direction = Mathf.Lerp(turn_direction, -mouse_offsets.x * SHIP_max_turn, GAMETIMER);
                        // Bank angle is the current Z angle minus the turn rate, then eased toward
                        // 0 below 180 or toward 360 above 180.
                        tilt_direction = transform.eulerAngles.z - (turn_direction);
                        if (tilt_direction < 180)
                        {
                            tilt_direction = Mathf.Lerp(tilt_direction, 0, GAMETIMER * 0.5f);
                        }
                        if (tilt_direction > 180)
                        {
                            tilt_direction = Mathf.Lerp(tilt_direction, 360, GAMETIMER * 0.5f);
                        }

                        Vector2 mp = Input.mousePosition;
                        if (GlobalVars.GAME_OPTIONS_invert_mouse)
                        {
                            // Inverting reflects the mouse Y before the ray is cast.
                            mp.y = Screen.height - mp.y;
                        }
                        Ray r = Camera.main.ScreenPointToRay(mp);
                        // Aims at a point 10000 units along the camera ray through the mouse.
                        Vector3 m_temp = (r.origin + r.direction * 10000);
                        Vector3 m_vect = m_temp;
                        targetRotation = Quaternion.LookRotation(m_vect - transform.position);
                        // Partial turn toward that point, scaled by turn speed, with the bank
                        // angle replacing Z below.
                        targetRotation = Quaternion.Lerp(transform.rotation, targetRotation, SHIP_max_turn * GAMETIMER);
                        targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x, targetRotation.eulerAngles.y, tilt_direction);
                    }
                    else
                    {
                        tilt_direction = transform.eulerAngles.z - (turn_direction);
                        if (tilt_direction < 180)
                        {
                            tilt_direction = Mathf.Lerp(tilt_direction, 0, GAMETIMER * 0.5f);
                        }
                        if (tilt_direction > 180)
                        {
                            tilt_direction = Mathf.Lerp(tilt_direction, 360, GAMETIMER * 0.5f);
                        }
                        // Keyboard steering adds the pitch offset to X and the turn rate to Y each
                        // frame, so a rate of 1 turns one degree per frame.
                        Quaternion updatedRotation = Quaternion.Euler(transform.eulerAngles.x + yaw_direction, transform.eulerAngles.y + turn_direction, tilt_direction);
                        targetRotation = updatedRotation;
                    }
                }


            }//END SHIP NORMAL OR WARPING ACTIVITY CHECK



            // ship autopilot
            if (GAMETIMER > 0 && SHIP_autopilot && SHIP_autopilot_target != null && keyboard_steering == false && GlobalVars.PLAYER_isdocked == false && mouse_steering == false)
            {
                // The autopilot needs a target, an unpaused game, no manual or mouse steering, and
                // the ship undocked. Docked frames have already returned above.
                RaycastHit hit_pathfind_left;
                RaycastHit hit_pathfind;
                RaycastHit hit_pathfind_long;
                RaycastHit hit_pathfind_close;

                // handle thrust acceleration rate/brakerate
                float thrust_acceleration_rate = 0.2f;
                // A lower rate eases more slowly, so braking near the target is gentler than
                // acceleration.
                float thrust_brake_rate = 0.05f;

                // raycast detection range to avoid asteroids
                float pathfind_range = Mathf.Clamp(500 + SHIP_speed * 1.5f, 500, 5000);
                // Obstacle look-ahead grows with speed. At speed 200, 500 + 300 = 800, and the
                // clamp keeps it within 500..5000.
                float pathfind_target_distance = Vector3.Distance(SHIP_autopilot_target.transform.position, transform.position);
                // Distance from the target at which the autopilot starts to brake, set in the
                // world options.
                float pathfind_target_close_distance = GlobalVars.WORLD_OPTIONS_ship_slow_distance;
                // Zeroed each frame, so avoidance force exists only while an obstacle blocks the
                // forward ray.
                SHIP_pathfinder_thrust = Vector3.zero;

                // set vector for the ship's current facing direction
                Vector3 pathfind_vect = transform.TransformDirection(Vector3.forward);

                pathfind_direction = Vector3.zero;
                // Rays use the fixed layer mask -9221. Avoidance runs only when the forward ray
                // hits something other than the target.
                if (Physics.Raycast(transform.position, transform.forward, out hit_pathfind, pathfind_range, -9221))
                {
                    // first line object hit is not the same as the autopilot object
                    if (hit_pathfind.transform != SHIP_autopilot_target.transform)
                    {
                        // Eight fan angles, 10 to 80 degrees, are probed in four directions. Each
                        // hit adds a unit vector away from that side, for example a hit at +i
                        // around up (to the right) pushes left.
                        for (int i = 10; i < 90; i += 10)
                        {
                            if (Physics.Raycast(transform.position, Quaternion.AngleAxis(i, transform.up) * transform.forward, out hit_pathfind_left, pathfind_range, -9221))
                            {
                                pathfind_direction += -transform.right;
                            }

                            if (Physics.Raycast(transform.position, Quaternion.AngleAxis(-i, transform.up) * transform.forward, out hit_pathfind_left, pathfind_range, -9221))
                            {
                                pathfind_direction += transform.right;
                            }

                            if (Physics.Raycast(transform.position, Quaternion.AngleAxis(i, transform.right) * transform.forward, out hit_pathfind_left, pathfind_range, -9221))
                            {
                                pathfind_direction += transform.up;
                            }

                            if (Physics.Raycast(transform.position, Quaternion.AngleAxis(-i, transform.right) * transform.forward, out hit_pathfind_left, pathfind_range, -9221))
                            {
                                pathfind_direction += -transform.up;
                            }
                        } // end for


                        // preventing zero movement if ship is targeting object in tight radius
                        if (pathfind_direction == Vector3.zero)
                        {
                            // When the forward ray is blocked but no side ray hits, the ship is
                            // pushed right so it still moves off the line.
                            pathfind_direction = transform.right;
                        }

                        // apply pathfinding thrust
                        if (ECMTIMER_web <= 0)
                        {
                            // Avoidance force is 25 times current thrust along the summed
                            // direction. A web stops it.
                            SHIP_pathfinder_thrust = pathfind_direction * SHIP_thrust * 25;
                        }
                    }
                } // END IF TARGET

				// target found, evaluate speed before slow down
				if (pathfind_target_distance < pathfind_target_close_distance)
				{
                    // Inside the slow distance thrust eases toward zero; the reverse check below
                    // can also trigger.
                    SHIP_thrust = Mathf.Lerp(SHIP_thrust, 0, GAMETIMER);
				}
				else
				{
                    // use different raycast to see if the way forward is clear
                    if (Physics.Raycast(transform.position, pathfind_vect, out hit_pathfind_long, SHIP_speed * 2.6f + pathfind_target_close_distance * 1, -9221))
                    {
                        // same object as target?
                        if (hit_pathfind_long.transform.gameObject == SHIP_autopilot_target)
                        {
                            // If the target is within the braking ray, which at speed 100 and slow
                            // distance 500 reaches 260 + 500 = 760 units, thrust eases down.
                            SHIP_thrust = Mathf.Lerp(SHIP_thrust, 0, GAMETIMER);
                        }
                    }

                    // The close ray overrides the above: reaching the target brakes at rate 0.05,
                    // and anything else in the way, or nothing at all, speeds up toward
                    // SHIP_max_thrust at rate 0.2.
                    if (Physics.Raycast(transform.position, pathfind_vect, out hit_pathfind_close, pathfind_target_close_distance, -9221))
					{
						if (hit_pathfind_close.transform.gameObject == SHIP_autopilot_target)
						{
							SHIP_thrust = Mathf.Lerp(SHIP_thrust, 0, GAMETIMER * thrust_brake_rate);
						}
						else
						{
							SHIP_thrust = Mathf.Lerp(SHIP_thrust, SHIP_max_thrust, GAMETIMER * thrust_acceleration_rate);
						}
					}
					else
					{
						SHIP_thrust = Mathf.Lerp(SHIP_thrust, SHIP_max_thrust, GAMETIMER * thrust_acceleration_rate);
					}
				} // end else thrust

				// backwards thrust if obstacle reached
				if (Physics.Raycast(transform.position, pathfind_vect, out hit_pathfind, pathfind_target_close_distance - 100, -9221))
				{
					// Within the slow distance minus 100, hitting the target or anything closer
					// than 100 units switches to REVERSE, which FixedUpdate turns into a fixed
					// backward force.
					if (hit_pathfind.transform.gameObject == SHIP_autopilot_target || hit_pathfind.distance < 100)
					{
						SHIP_thrust_mode = "REVERSE";
					}
				}

                // ship actual turning controls, aiming guiding vector towards target
                targetlookRotation = Quaternion.LookRotation(SHIP_autopilot_target.transform.position - transform.position);

                // The target counts as in front if a ray toward it hits it within the slow
                // distance, or if it is within the slow distance plus 100.
                if (SHIP_auto_orbit && SHIP_autopilot_target != null)
                {
                    bool is_object_infront = false;

                    float target_object_distance = Vector3.Distance(SHIP_autopilot_target.transform.position, transform.position);
                    // The ray is reused along the direct line to the target rather than the ship's
                    // nose.
                    pathfind_vect = (SHIP_autopilot_target.transform.position - transform.position).normalized;

                    if (Physics.Raycast(transform.position, pathfind_vect, out hit_pathfind_close, pathfind_target_close_distance, -9221))
                    {
                        if (hit_pathfind_close.transform.gameObject == SHIP_autopilot_target)
                        {
                            is_object_infront = true;
                        }
                    }
					// if close to slow zone
					if (target_object_distance <= GlobalVars.WORLD_OPTIONS_ship_slow_distance + 100)
					{
						is_object_infront = true;
					}
                    // if object is infront, orbit around it
                    if (is_object_infront)
                    {
                        // increase orbit
                        SHIP_orbit_thrust += GAMETIMER * 50;
                        // Orbit force grows by 50 per game second, capped at the current thrust
                        // cap, and the look direction is turned by SHIP_orbit_angle around Y so
                        // the ship faces past the target.
                        SHIP_orbit_thrust = Mathf.Clamp(SHIP_orbit_thrust, 0, SHIP_max_thrust);
                        Quaternion orbit_angle = Quaternion.Euler(0, SHIP_orbit_angle, 0);
                        targetlookRotation = targetlookRotation * orbit_angle;
                    }
                    else
                    {
                        // Away from the target the orbit force fades at the same rate.
                        SHIP_orbit_thrust -= GAMETIMER * 50;
                        if (SHIP_orbit_thrust < 0)
                        {
                            SHIP_orbit_thrust = 0;
                        }
                    }
                }
                // ship turn
                targetRotation = Quaternion.Lerp(transform.rotation, targetlookRotation, SHIP_max_turn * GAMETIMER);



                // turning towards target (first - axis)
                float localturn = transform.InverseTransformPoint(SHIP_autopilot_target.transform.position).x * 0.0002f;
                // The target's local X times 0.0002 chooses the turn side. A target 1000 units to
                // the right gives 0.2, eased toward +SHIP_max_turn. Exactly 0 leaves the turn rate
                // unchanged.
                if (localturn < 0)
                {
                    turn_direction = Mathf.Lerp(localturn, -SHIP_max_turn, GAMETIMER);
                }
                if (localturn > 0)
                {
                    turn_direction = Mathf.Lerp(localturn, SHIP_max_turn, GAMETIMER);
                }


                // tilt towards target (second axis)
                tilt_direction = transform.eulerAngles.z - (turn_direction);
                // Autopilot banking eases at half the manual rate.
                if (tilt_direction < 180)
                {
                    tilt_direction = Mathf.Lerp(tilt_direction, 0, GAMETIMER * 0.25f);
                }
                if (tilt_direction > 180)
                {
                    tilt_direction = Mathf.Lerp(tilt_direction, 360, GAMETIMER * 0.25f);
                }

                // The autopilot keeps the pitch and yaw from its lerped look rotation and uses its
                // own bank angle.
                targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x, targetRotation.eulerAngles.y, tilt_direction);
            }//END AUTOPILOT CHECK		


            // orbit thrust (lasts a few moments)
            if (SHIP_autopilot == false || SHIP_auto_orbit == false || SHIP_autopilot_target == null)
            {
                // Orbit force also fades whenever autopilot or orbit mode is off or there is no
                // target.
                SHIP_orbit_thrust -= GAMETIMER * 50;
                if (SHIP_orbit_thrust < 0)
                {
                    SHIP_orbit_thrust = 0;
                }
            }



            // autotargeting check
            if (SHIP_autotarget == true && SHIP_target == null && SHIP_target_inventory.Count > 0)
            {
                // Nearest non-null entry within 100000 units. Destroyed objects are skipped, and a
                // tie keeps the earlier entry.
                SHIP_closest_target = null;
                float closest = 100000;
                foreach (GameObject loop_target in SHIP_target_inventory)
                {
                    if (loop_target != null)
                    {
                        float distance = Vector3.Distance(loop_target.transform.position, transform.position);
                        if (closest > distance)
                        {
                            SHIP_closest_target = loop_target;
                            closest = distance;
                        }
                    }
                }

                if (SHIP_closest_target != null)
                {
                    SHIP_target = SHIP_closest_target;
                    // Only an empty autopilot target is filled, so an existing autopilot
                    // destination is kept.
                    if (SHIP_autopilot && SHIP_autopilot_target == null)
                    {
                        SHIP_autopilot_target = SHIP_target;
                    }
                    // Adds a whole second to the scan countdown each time a target is picked.
                    SHIP_scan_speed_timer++;
                }
            }

            // autoscan check
            if (SHIP_autoscan == true && SHIP_target_count < SHIP_max_target_count)
            {
                // Runs every frame while under the target limit. pulseScan spawns nothing while a
                // scanner exists, so this restarts a scan about every 30 seconds.
                pulseScan();
            }


            // at the end do some check on every X seconds
            fx_timer -= GAMETIMER;
            if (fx_timer <= 0)
            {
                // Checked every 10 game seconds. The thresholds add up: at max armor 1000 and
                // armor 100 all three pass, spawning 1 + 2 + 2 = 5 effects of each prefab.
                fx_timer = 10;
                if (SHIP_armor < SHIP_max_armor / 2)
                {
                    shipFX(1, 0);
                    shipFX(1, 1);
                }
                if (SHIP_armor < SHIP_max_armor / 4)
                {
                    shipFX(2, 0);
                    shipFX(2, 1);
                }
                if (SHIP_armor < SHIP_max_armor / 8)
                {
                    shipFX(2, 0);
                    shipFX(2, 1);
                }
            }

            // ship destroyed?
            if (SHIP_is_dead == false && SHIP_armor <= 0)
            {
                // Also checked in takeDamage, so death is caught whether armor drops from a hit or
                // otherwise.
                MAIN_gui.GO.GetComponent<MAIN_gui>().youDied();
            }
        }
    }

    /// <summary>
    /// Physics-step half of the flight model: turns the modes and forces chosen in Update into
    /// rigidbody forces, damps velocity while warping or docked, and applies targetRotation.
    /// </summary>
    void FixedUpdate()
    {
        if (SHIP_is_warping != true)
        {
            // Reverse force is a fixed -5 times the cap and is not scaled by game speed; a web
            // blocks both directions.
            if (SHIP_thrust_mode == "REVERSE" && ECMTIMER_web <= 0)
                SHIP_rigidbody.AddForce(transform.forward * (-SHIP_max_thrust * 5));
            if (SHIP_thrust_mode == "FORWARD" && ECMTIMER_web <= 0)
            {
                // Forward force is thrust * game speed * SHIP_base_speed_modifier, so 100 * 3 * 50
                // = 15000 at turbo speed.
                float finalthrust = SHIP_thrust * GlobalVars.WORLD_OPTIONS_game_speed * SHIP_base_speed_modifier;
                SHIP_rigidbody.AddForce(transform.forward * finalthrust, ForceMode.Force);
            }

            // SET PATHFINDING RIGIDBODY THRUST (ONLY APPLIES ON AUTO-AVOID)
            if (SHIP_pathfinder_thrust != Vector3.zero)
                SHIP_rigidbody.AddForce(SHIP_pathfinder_thrust, ForceMode.Force);

            // SET ORBITING RIGIDBODY THRUST (if active)
            if (SHIP_orbit_thrust > 0 && SHIP_is_docked_at_station == false)
            {
                // Orbit force applies only with autopilot and a target. While active, thrust is
                // pinned to 5.
                if (SHIP_autopilot_target && SHIP_autopilot)
                {
                    SHIP_thrust = 5;
                    Vector3 ap_direction = SHIP_autopilot_target.transform.position - transform.position;
                    // The cross product with world up gives a horizontal tangent around the
                    // target, and the sign of SHIP_orbit_angle picks clockwise or
                    // counterclockwise.
                    Vector3 force_vect = Vector3.Cross(Vector3.up, ap_direction).normalized;
                    int orbit_angle_multi = 1;
                    if (SHIP_orbit_angle < 0)
                    {
                        orbit_angle_multi = -1;
                    }
                    SHIP_rigidbody.AddForce(force_vect * (SHIP_orbit_thrust * SHIP_orbit_speed) * orbit_angle_multi);
                    RaycastHit hit_orbit;

                    // keep the ship at orbit distance from the target
                    Vector3 orbit_test_direction = (SHIP_autopilot_target.transform.position - transform.position).normalized;
                    // Within the slow distance minus 50 the ship is pushed away with a force
                    // proportional to the full vector to the target, so the push grows with
                    // distance inside that band.
                    if (Physics.Raycast(transform.position, orbit_test_direction, out hit_orbit, GlobalVars.WORLD_OPTIONS_ship_slow_distance - 50, -9221))
                    {
                        // too close to the autopilot target, push away
                        if (hit_orbit.transform.gameObject == SHIP_autopilot_target)
                        {
                            Vector3 final_vector = SHIP_autopilot_target.transform.position - transform.position;
                            SHIP_rigidbody.AddForce(final_vector * (SHIP_orbit_speed * -1));
                        }
                    }
                    // Within the slow distance plus 100 it is pulled in at a quarter of the orbit
                    // speed. When both rays hit, the net force is 0.75 of the push.
                    if (Physics.Raycast(transform.position, orbit_test_direction, out hit_orbit, GlobalVars.WORLD_OPTIONS_ship_slow_distance + 100, -9221))
                    {
                        // within orbit range of the autopilot target, pull in
                        if (hit_orbit.transform.gameObject == SHIP_autopilot_target)
                        {
                            Vector3 final_vector = SHIP_autopilot_target.transform.position - transform.position;
                            SHIP_rigidbody.AddForce(final_vector * (SHIP_orbit_speed * 0.25f));
                        }
                    }

                    // match the target's height
                    if (transform.position.y > SHIP_autopilot_target.transform.position.y)
                    {
                        // A fixed 250 along the ship's up axis moves it toward the target's
                        // height.
                        SHIP_rigidbody.AddForce(transform.up * -250);
                    }
                    if (transform.position.y < SHIP_autopilot_target.transform.position.y)
                    {
                        SHIP_rigidbody.AddForce(transform.up * 250);
                    }
                }
            }
        }

        // if warping/docking, allow ship to come to a 'rest' for a few miliseconds
        if (SHIP_is_warping == true || SHIP_is_docked_at_station == true)
        {
            // Velocity drops by 10% of its value each physics step while warping or docked, and
            // orbit force is cleared.
            SHIP_rigidbody.velocity = Vector3.Lerp(SHIP_rigidbody.velocity, Vector3.zero, 0.1f);
            SHIP_orbit_thrust = 0;
        }

        // Applied every physics step whatever the state, so anything that rotates the ship must go
        // through targetRotation.
        transform.rotation = targetRotation;

        // time stop
        if (GlobalVars.WORLD_OPTIONS_game_speed == 0)
        {
            // With game speed 0 the ship is held in place every step.
            SHIP_rigidbody.velocity = Vector3.zero;
        }
    }


    // turn autopilot on/off, only when not docked
    public void toggleAutopilot(string mode)
    {
        // "on" only ever enables, and does so even while docked. Any other string flips the state,
        // but only when undocked.
        if (mode == "on")
        {
            if (SHIP_autopilot == false)
            {
                SHIP_autopilot = true;
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_autopilot_on.png", "Autopilot Enabled", "You have enabled your ship's AUTOPILOT system. This will cause the ship to automatically navigate towards your selected target.");
            }
        }
        else
        {
            if (GlobalVars.PLAYER_isdocked != true)
            {
                SHIP_autopilot = !SHIP_autopilot;
                if (SHIP_autopilot)
                {
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_autopilot_on.png", "Autopilot Enabled", "You have enabled your ship's AUTOPILOT system. This will cause the ship to automatically navigate towards your selected target.");
                }
                else
                {
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_autopilot_off.png", "Autopilot Disabled", "You have disabled your ship's AUTOPILOT system. You now have manual control of the ship.");
                }
            }
        }
        // The overlay refreshes on every call, even when nothing changed.
        MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
    }

    // reset camera positions in case of alt view (avoid getting 'lost' placed)
    public void resetCameraOntoShip()
    {
        // Clearing the alternate view override makes the camera follow the ship again. It does
        // nothing when no main camera is registered.
        GameObject main_camera = MAIN_camera.GO;
        if (main_camera != null)
        {
            main_camera.GetComponent<MAIN_camera>().override_alt_view = false;
            main_camera.GetComponent<MAIN_camera>().override_alt_view_target = null;
        }
    }

    // parse ship data file and apply settings (modules, shiprender, etc).
    public void LoadShipData()
    {
        // Reads the whole file up front; a missing file throws here before any cleanup. The three
        // passes below each split the lines on ';' and skip lines whose first field is "//", so a
        // line must contain a ';' to be skipped.
        string[] raw_data = File.ReadAllLines(Application.dataPath + SHIP_fullpath_filename);

		// Removes the module HUD buttons except btn_lock_all, and the cargo rows next, since both
		// are rebuilt while the file is parsed.
		foreach (Transform child in MAIN_GUI.GetComponent<MAIN_gui>().panel_ship_modules_box.transform)
		{
			if (child.gameObject.name != "btn_lock_all")
			{
                Destroy(child.gameObject);
			}
		}
        foreach (Transform item in PANEL_cargo.GetComponent<PANEL_cargo>().list_cargo_content_box.transform)
        {
            Destroy(item.gameObject);
        }

        // Counters and life support start from zero. A life support still at 0 after parsing is
        // later filled to max.
        SHIP_active_slots = 0;
        SHIP_engine_slots = 0;
        SHIP_lifesupport = 0;

        // FIRST PASS: ASSIGN COMPONENTS OR ADDITIONAL ITEMS
        for (int i = 0; i < raw_data.Length; i++)
        {
            string[] raw_split = raw_data[i].Split(';');


            // First pass: only ITEM lines. Field 3 is the part prefab id, fields 4 to 6 the world
            // position and fields 7 to 9 the euler angles.
            if (raw_split[0] != "//")
            {
                if (raw_split[0] == "ITEM")
                {
                    int comp_count = i;
                    // item settings
                    int item_model_id = int.Parse(raw_split[3]);

                    // set ship components
                    GameObject ship_item = Instantiate(GlobalPrefabs.ITEM_shipparts[item_model_id], new Vector3(0, 0, 0), Quaternion.identity);
                    ship_item.transform.SetParent(transform);
                    ship_item.transform.position = new Vector3(float.Parse(raw_split[4]), float.Parse(raw_split[5]), float.Parse(raw_split[6]));
                    ship_item.transform.eulerAngles = new Vector3(float.Parse(raw_split[7]), float.Parse(raw_split[8]), float.Parse(raw_split[9]));
                    // Named after the line index, so names are unique within a file.
                    ship_item.name = "component_" + comp_count.ToString();
                    ship_item.tag = "ship_component";
                    // The sail mesh's box collider is removed so it does not collide on its own.
                    if (ship_item.transform.Find("sail_mesh"))  {  Destroy(ship_item.transform.Find("sail_mesh").GetComponent<BoxCollider>());  }

                    // Engine parts are recorded in file order; SHIP_engines holds at most 50.
                    if (int.Parse(raw_split[3]) >= 30 && int.Parse(raw_split[3]) <= 39)        //prefab id 30-39 = ship engines
                    {
                        SHIP_engines[SHIP_engine_slots] = ship_item;
                        SHIP_engine_slots++;
                        // apply display layer to prevent ship from warping immediately
                        foreach (Transform child in ship_item.transform)
                        {
                            child.gameObject.layer = 10;
                            foreach (Transform childchild in child)
                            {
                                childchild.gameObject.layer = 10;
                            }
                        }
                    }
                }
            }

        }

        // SET SHIP RENDERING FROM COMBINING MESHES, STORE IT ON THE SHIP OWN TRANSFORM
        if (!GlobalVars.panel_ship_editor_is_active) {
            // Every mesh under the ship, the root's own included, is copied into one combine list
            // with its world matrix, and each source object is deactivated. That is why the root
            // is reactivated afterwards.
            var meshFilters = GetComponentsInChildren<MeshFilter>();
            var combine = new CombineInstance[meshFilters.Length];
            for (int i = 0; i < meshFilters.Length; i++)
            {
                // The editor keeps the separate parts, so this merge is skipped while the ship
                // editor is open.
                combine[i].mesh = meshFilters[i].sharedMesh;
                combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
                meshFilters[i].gameObject.SetActive(false);
            }

            // add a simple cube to prevent bug of no data to proccess
            combine[0].mesh = MAIN_GUI.GetComponent<MAIN_gui>().tinymesh;

            transform.GetComponent<MeshFilter>().mesh = new Mesh();
            // 32-bit indices allow the combined mesh to exceed 65535 vertices.
            transform.GetComponent<MeshFilter>().mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
            // The true arguments merge everything into one submesh and apply the stored matrices.
            transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true, true);
            transform.gameObject.SetActive(true);
            transform.GetComponent<MeshRenderer>().material = SHIP_active_material;

            // need to set collider to match new combined mesh completely
            gameObject.AddComponent<MeshCollider>();
            // A convex mesh collider is needed because the rigidbody becomes non-kinematic at the
            // end of loading, and Unity allows only convex mesh colliders on such bodies.
            transform.GetComponent<MeshCollider>().sharedMesh = transform.GetComponent<MeshFilter>().mesh;
            transform.GetComponent<MeshCollider>().convex = true;
        }

        // SECOND PASS, ADD MODULES OR ASSIGN SETTINGS
        int modslot_count = 0;
        for (int i = 0; i < raw_data.Length; i++)
        {
            string[] raw_split = raw_data[i].Split(';');


            // Second pass: slot and camera objects, cargo, drones and key;value settings. Slots
            // must exist before the third pass installs modules into them.
            if (raw_split[0] != "//")
            {
                if (raw_split[0] == "MODSLOT" || raw_split[0] == "PILOTCAM")
                {
                    int comp_count = i;
                    // item settings
                    int item_model_id = int.Parse(raw_split[3]);

                    GameObject ship_item = Instantiate(GlobalPrefabs.ITEM_shipparts[item_model_id], new Vector3(0, 0, 0), Quaternion.identity);
                    // The part's "mesh" child must have a BoxCollider; it is removed so slots and
                    // the camera marker do not collide.
                    Destroy(ship_item.transform.Find("mesh").GetComponent<BoxCollider>());
                    ship_item.transform.SetParent(transform);
                    ship_item.transform.position = new Vector3(float.Parse(raw_split[4]), float.Parse(raw_split[5]), float.Parse(raw_split[6]));
                    ship_item.transform.eulerAngles = new Vector3(float.Parse(raw_split[7]), float.Parse(raw_split[8]), float.Parse(raw_split[9]));

                    if (raw_split[0] == "MODSLOT")
                    {
                        modslot_count++;
                        // Slot objects are numbered by a running count from 1, while the arrays
                        // are indexed by field 2.
                        ship_item.name = "modslot_" + modslot_count.ToString();
                    }
                    else
                    {
                        ship_item.name = "component_" + comp_count.ToString();
                    }

                    ship_item.tag = "ship_component";

                    // check for pilot camera POV
                    if (raw_split[0] == "PILOTCAM")
                    {
                        SHIP_pilot_cam = ship_item;
                    }

                    // check for modslot type
                    if (raw_split[0] == "MODSLOT")
                    {
                        // Field 2 is the slot id, so two MODSLOT lines with the same id replace
                        // each other's entries but both count in SHIP_active_slots.
                        SHIP_modslot_pos[int.Parse(raw_split[2])] = new Vector3(float.Parse(raw_split[4]), float.Parse(raw_split[5]), float.Parse(raw_split[6]));
                        SHIP_modslot_rot[int.Parse(raw_split[2])] = new Vector3(float.Parse(raw_split[7]), float.Parse(raw_split[8]), float.Parse(raw_split[9]));
                        SHIP_active_modslots[int.Parse(raw_split[2])] = ship_item;
                        SHIP_active_slots++;
                        // apply display layer to prevent ship from warping immediately
                        ship_item.layer = 10;
                        foreach (Transform child in ship_item.transform)
                        {
                            child.gameObject.layer = 10;
                            foreach (Transform childchild in child)
                            {
                                childchild.gameObject.layer = 10;
                            }
                        }

                    }

                }
                else if (raw_split[0] == "CARGO")
                {
                    int raw_qty = int.Parse(raw_split[1]);
                    int raw_item_id = int.Parse(raw_split[2]);
                    // Cargo loads here, before the third pass, so modules can find their preloaded
                    // ammo in the inventory.
                    loadToShipCargo(raw_item_id, raw_qty);
                }
                else if (raw_split[0] == "DRONE")
                {
                    int raw_item_id = int.Parse(raw_split[1]);
                    // Field 1 is the drone item id, field 2 its hp, field 3 its energy and field 4
                    // its docked flag. "pre_load" mode does not deduct the drone from cargo.
                    launchDrone(raw_item_id, float.Parse(raw_split[2]), float.Parse(raw_split[3]), bool.Parse(raw_split[4]), GlobalDatabase.DBITEMS[raw_item_id].DBrawdata, "pre_load");
                }
                else
                {
                    // SHIP_data
                    if (raw_split[0] == "SHIP_filename")
                    {
                        // Every other line is a key in field 0 with its value in field 1; unknown
                        // keys are ignored.
                        SHIP_filename = raw_split[1];
                    }
                    if (raw_split[0] == "SHIP_faction_id")
                    {
                        SHIP_faction_id = int.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_name")
                    {
                        SHIP_name = raw_split[1];
                    }
                    if (raw_split[0] == "SHIP_type")
                    {
                        SHIP_type = raw_split[1];
                    }
                    if (raw_split[0] == "SHIP_class")
                    {
                        SHIP_class = raw_split[1];
                    }
                    if (raw_split[0] == "SHIP_base_shield")
                    {
                        SHIP_base_shield = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_armor")
                    {
                        SHIP_base_armor = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_energy")
                    {
                        SHIP_base_energy = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_cargo")
                    {
                        SHIP_base_cargo = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_speed")
                    {
                        SHIP_base_speed = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_thrust")
                    {
                        SHIP_base_thrust = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_mass")
                    {
                        SHIP_base_mass = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_turn")
                    {
                        SHIP_base_turn = float.Parse(raw_split[1]);
                    }
                    // mesh size
                    if (raw_split[0] == "SHIP_collider_x")
                    {
                        SHIP_collider_x = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_collider_y")
                    {
                        SHIP_collider_y = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_collider_z")
                    {
                        SHIP_collider_z = float.Parse(raw_split[1]);
                    }

                    if (raw_split[0] == "SHIP_passive_slots")
                    {
                        SHIP_passive_slots = int.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_lifesupport")
                    {
                        SHIP_base_lifesupport = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_engine_burn")
                    {
                        SHIP_base_engine_burn = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_recharge")
                    {
                        SHIP_base_recharge = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_shield_recharge")
                    {
                        SHIP_base_shield_recharge = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_scan_speed")
                    {
                        SHIP_base_scan_speed = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_scan_max_targets")
                    {
                        SHIP_base_scan_max_targets = int.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_scan_pulsespeed")
                    {
                        SHIP_base_scan_pulsespeed = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_scan_pulserange")
                    {
                        SHIP_base_scan_pulserange = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_base_price")
                    {
                        SHIP_base_price = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_description")
                    {
                        SHIP_description = raw_split[1];
                    }
                    if (raw_split[0] == "SHIP_manufacturer")
                    {
                        SHIP_manufacturer = raw_split[1];
                    }
                    if (raw_split[0] == "SHIP_manufacturer_icon")
                    {
                        SHIP_manufacturer_icon = raw_split[1];
                    }

                    // new armor resistance section, while old ones are reusable
                    if (raw_split[0] == "SHIP_impact_resistance")
                    {
                        SHIP_base_impact_resistance = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_energy_resistance")
                    {
                        SHIP_base_energy_resistance = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_explosive_resistance")
                    {
                        SHIP_base_explosive_resistance = float.Parse(raw_split[1]);
                    }
                    // extra stuff
                    if (raw_split[0] == "SHIP_engine_color")
                    {
                        // Engine color channels are clamped to 0..1, unlike the material colors
                        // below.
                        float engine_r = Mathf.Clamp(float.Parse(raw_split[1]), 0, 1);
                        float engine_g = Mathf.Clamp(float.Parse(raw_split[2]), 0, 1);
                        float engine_b = Mathf.Clamp(float.Parse(raw_split[3]), 0, 1);
                        float engine_a = Mathf.Clamp(float.Parse(raw_split[4]), 0, 1);
                        SHIP_engine_color = new Color(engine_r, engine_g, engine_b, engine_a);
                    }
                    if (raw_split[0] == "SHIP_base_drones")
                    {
                        // The file may give a fractional count, which is rounded.
                        SHIP_base_drones = Mathf.RoundToInt(float.Parse(raw_split[1]));
                    }



                    if (raw_split[0] == "SHIP_shield")
                    {
                        // Saved current shield, armor and energy. A value of 0 is replaced by the
                        // base value through the checks below.
                        SHIP_shield = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_armor")
                    {
                        SHIP_armor = float.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_energy")
                    {
                        SHIP_energy = float.Parse(raw_split[1]);
                    }

                    if (raw_split[0] == "SHIP_specials_raw")
                    {
                        SHIP_specials_raw = raw_split[1];
                    }
                    // Keeps an "activated" marker set before loading, so updateShipStats can still
                    // grant the armor bonus.
                    if (SHIP_owner != "activated" && raw_split[0] == "SHIP_owner")
                    {
                        SHIP_owner = raw_split[1];
                    }

                    if (raw_split[0] == "SHIP_material_color_a")
                    {
                        // Alpha of color A becomes glossiness and color B becomes emission after
                        // parsing.
                        SHIP_material_color_a = new Color(float.Parse(raw_split[1]), float.Parse(raw_split[2]), float.Parse(raw_split[3]), float.Parse(raw_split[4]));
                    }
                    if (raw_split[0] == "SHIP_material_color_b")
                    {
                        SHIP_material_color_b = new Color(float.Parse(raw_split[1]), float.Parse(raw_split[2]), float.Parse(raw_split[3]), float.Parse(raw_split[4]));
                    }
                    if (raw_split[0] == "SHIP_material_texture_a")
                    {
                        SHIP_material_tex_a = raw_split[1];
                    }
                    if (raw_split[0] == "SHIP_material_texture_b")
                    {
                        SHIP_material_tex_b = raw_split[1];
                    }
                    if (raw_split[0] == "SHIP_material_texture_c")
                    {
                        SHIP_material_tex_c = raw_split[1];
                    }

                    // These checks run after every key line. A saved 0, or a missing line, ends up
                    // as the base value once the base line has been read in its own iteration.
                    if (SHIP_shield == 0)
                    {
                        SHIP_shield = SHIP_base_shield;
                    }
                    if (SHIP_armor == 0)            // old formatting..
                    {
                        SHIP_armor = SHIP_base_armor;
                    }
                    if (SHIP_energy == 0)
                    {
                        SHIP_energy = SHIP_base_energy;
                    }

                    if (raw_split[0] == "SHIP_ls_food")
                    {
                        SHIP_ls_food_id = int.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_ls_water")
                    {
                        SHIP_ls_water_id = int.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_ls_thermal")
                    {
                        SHIP_ls_thermal_id = int.Parse(raw_split[1]);
                    }
                    if (raw_split[0] == "SHIP_ls_waste")
                    {
                        SHIP_ls_waste_id = int.Parse(raw_split[1]);
                    }

                    // Saved life-support points; without this line life support stays 0 and is
                    // filled to max later.
                    if (raw_split[0] == "SHIP_ls_points")
                    {
                        SHIP_lifesupport = float.Parse(raw_split[1]);
                    }

                    // Missing or non-positive recharge falls back to 0.05, and shield recharge
                    // then defaults to a quarter of energy recharge, 0.0125.
                    if (SHIP_base_recharge <= 0) { SHIP_base_recharge = 0.05f; }
                    if (SHIP_base_shield_recharge <= 0) { SHIP_base_shield_recharge = SHIP_base_recharge * 0.25f; }

                }
            }
        }

        // THIRD PASS: ASSIGN COMPONENTS OR ADDITIONAL ITEMS
        for (int i = 0; i < raw_data.Length; i++)
        {
            // Third pass: modules, after slots and cargo exist. inv is false so nothing is taken
            // from cargo, and dragged_from is "" so a failed skill check returns the item nowhere.
            string[] raw_split = raw_data[i].Split(';');


            if (raw_split[0] != "//")
            {
                if (raw_split[0] == "MODULE" || raw_split[0] == "PMODULE")
                {
                    // The slot comes from field 1 and the item id from field 2. Fields 3 to 5
                    // (durability, mobility text, ammo id) are optional, so shorter lines still
                    // load.
                    int item_slot_id = int.Parse(raw_split[1]);
                    int item_id = int.Parse(raw_split[2]);
                    int mod_avg_mobility = 0;
                    int module_ammo_id = 0;
                    string mod_mob_written = "";

                    if (raw_split.Length > 3)
                    {
                        mod_avg_mobility = int.Parse(raw_split[3]);
                    }

                    if (raw_split.Length > 4)
                    {
                        mod_mob_written = raw_split[4];
                    }

                    if (raw_split.Length > 5)
                    {
                        module_ammo_id = int.Parse(raw_split[5]);
                    }

                    // A slot id without a MODSLOT line leaves SHIP_active_modslots null for that
                    // index, which addModuleToShip needs for parenting.
                    addModuleToShip(item_id, item_slot_id, false, "", mod_avg_mobility, mod_mob_written, module_ammo_id);
                }
            }
        }

        // apply ship colors to the material
        SHIP_active_material.color = SHIP_material_color_a;
        // Emission takes color B and glossiness takes color A's alpha.
        this.GetComponent<Renderer>().material.EnableKeyword("_EMISSION");
        this.GetComponent<Renderer>().material.SetColor("_EmissionColor", SHIP_material_color_b);
        this.GetComponent<Renderer>().material.SetFloat("_Glossiness", SHIP_material_color_a.a);
        // Renderer.material returns this renderer's instance; it replaces the stored material so
        // later texture calls change the same one.
        SHIP_materials[0] = this.GetComponent<Renderer>().material;
        SHIP_active_material = this.GetComponent<Renderer>().material;

        // update modslot color (some are null and will throw file as a missing error)
        foreach (GameObject slot in SHIP_active_modslots)
        {
            if (slot != null)
            {
                // Slots get the hull color, and its alpha as glossiness. Empty array entries are
                // skipped.
                slot.transform.Find("mesh").gameObject.GetComponent<MeshRenderer>().material.color = this.GetComponent<Renderer>().material.color;
                slot.transform.Find("mesh").gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Glossiness", this.GetComponent<Renderer>().material.color.a);
            }
        }

        // evalute new max ls
        if (SHIP_ls_food_id > 0)
        {
            // Each fitted item scales the base life support. Base 100 with a food item of value
            // 0.5 gives 50.
            SHIP_ls_food = SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_food_id].DBvalue_2);
        }
        else
        {
            SHIP_ls_food = 0;
        }
        if (SHIP_ls_water_id > 0)
        {
            SHIP_ls_water = SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_water_id].DBvalue_2);
        }
        else
        {
            SHIP_ls_water = 0;
        }
        if (SHIP_ls_thermal_id > 0)
        {
            SHIP_ls_thermal = SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_thermal_id].DBvalue_2);
        }
        else
        {
            SHIP_ls_thermal = 0;
        }
        if (SHIP_ls_waste_id > 0)
        {
            SHIP_ls_waste = SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_waste_id].DBvalue_2);
        }
        else
        {
            SHIP_ls_waste = 0;
        }

        // calc total and assign to max defined
        float raw_lifesupport_total = SHIP_ls_food + SHIP_ls_water + SHIP_ls_thermal + SHIP_ls_waste;
        // Sum of the four category buffs, then scaled. With a raw total of 50, buff sum 0.1 and
        // maxls buff 0.2, the extra is 5 + 10 = 15 and the max is 100 + 50 + 15 = 165.
        float player_lifesupport_total = GlobalVars.PLAYER_buff_ship_foodls + GlobalVars.PLAYER_buff_ship_waterls + GlobalVars.PLAYER_buff_ship_thermalls + GlobalVars.PLAYER_buff_ship_wastels;
        player_lifesupport_total = (raw_lifesupport_total * player_lifesupport_total) + (raw_lifesupport_total * GlobalVars.PLAYER_buff_ship_maxls);
        SHIP_max_lifesupport = SHIP_base_lifesupport + raw_lifesupport_total + player_lifesupport_total;
        // Zero means nothing was saved, so life support starts full; a saved value is kept within
        // 1..max.
        if (SHIP_lifesupport == 0)
        {
            SHIP_lifesupport = SHIP_max_lifesupport;
        }
        else
        {
            SHIP_lifesupport = Mathf.Clamp(SHIP_lifesupport, 1, SHIP_max_lifesupport);
        }

        // A ship saved with both shield and armor at zero or below restarts with base values.
        if (SHIP_shield <= 0 && SHIP_armor <= 0)
        {
            SHIP_shield = SHIP_base_shield;
            SHIP_armor = SHIP_base_armor;
        }

        // first loaded should have false, while spawned ones true
        SHIP_rigidbody.isKinematic = false;

        // force this gameObject to always be a WORLD OBJECT that is parented towards the map_objects folder
        this.gameObject.transform.SetParent(MAIN_gui.GO.GetComponent<MAIN_gui>().map_objects.transform, false);

        // set SHIP TEXTURES
        if (SHIP_material_tex_a == "null" || SHIP_material_tex_a == "")
        {
            // A texture name of "null" or empty falls back to these defaults before loading.
            SHIP_material_tex_a = "default_main.png";
        }
        if (SHIP_material_tex_b == "null" || SHIP_material_tex_b == "")
        {
            SHIP_material_tex_b = "default_detail.png";
        }
        if (SHIP_material_tex_c == "null" || SHIP_material_tex_c == "")
        {
            SHIP_material_tex_c = "default_glow.png";
        }
        // Names that match no entry in GlobalDatabase.SHIP_TEXTURES_NAME leave that map unchanged.
        loadShipTextures();

        // after loading a ship, have stat values reset
        initialize_first_load = "stats";

        // set default autopilot settings
        string[] temp_split = GlobalVars.PLAYER_autopilot_settings.Split(',');
        // PLAYER_autopilot_settings holds five comma-separated booleans in the order autopilot,
        // autotarget, autodock, autowarp, autoscan. A wrong count or spelling throws.
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = bool.Parse(temp_split[0]);
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autotarget = bool.Parse(temp_split[1]);
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock = bool.Parse(temp_split[2]);
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp = bool.Parse(temp_split[3]);
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autoscan = bool.Parse(temp_split[4]);

        // set ship to facing station if docked in upon load
        if (GlobalVars.PLAYER_isdocked)
        {
            // Docked ships are placed at the station interior's position and rotation.
            station_interior_go = GameObject.Find("STATION_INTERIOR");
            if (station_interior_go != null)
            {
                this.transform.position = station_interior_go.transform.position;
                this.transform.rotation = station_interior_go.transform.rotation;
            }
        }

        // Loading always revives the ship, since stats come from the saved file.
        SHIP_is_dead = false;
    }

    // load ship textures using the current texture filenames
    public void loadShipTextures()
    {
        // Linear search over the texture table. One name may match several of the three maps, and
        // each match sets its map on the ship's renderer material.
        for (int t = 0; t < GlobalDatabase.SHIP_TEXTURES_NAME.Length; t++)
        {
            if (GlobalDatabase.SHIP_TEXTURES_NAME[t] == SHIP_material_tex_a)
            {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.SetTexture("_MainTex", GlobalDatabase.SHIP_TEXTURES_RAW[t]);
            }
            if (GlobalDatabase.SHIP_TEXTURES_NAME[t] == SHIP_material_tex_b)
            {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.SetTexture("_DetailAlbedoMap", GlobalDatabase.SHIP_TEXTURES_RAW[t]);
            }
            if (GlobalDatabase.SHIP_TEXTURES_NAME[t] == SHIP_material_tex_c)
            {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.SetTexture("_EmissionMap", GlobalDatabase.SHIP_TEXTURES_RAW[t]);
            }
        }
    }

    // export a mesh filter to an OBJ file
    public static void MeshToFile(MeshFilter mf, string filename)
    {
        // The writer is disposed, closing the file, even if the conversion throws.
        using (StreamWriter sw = new StreamWriter(filename))
        {
            sw.Write(MeshToString(mf));
        }
    }

    /// <summary>
    /// Builds Wavefront OBJ text: a group name, vertex positions, normals and UVs, then for each
    /// submesh its material name and triangles. Indices are shifted by one because OBJ counts from
    /// 1, and one index is shared by v, vt and vn.
    /// </summary>
    public static string MeshToString(MeshFilter mf)
    {
        // MeshFilter.mesh returns an instance of the mesh for this filter, not the shared asset.
        Mesh m = mf.mesh;
        // The renderer must have at least one material per submesh, since mats is indexed by
        // submesh.
        Material[] mats = mf.GetComponent<MeshRenderer>().sharedMaterials;

        StringBuilder sb = new StringBuilder();
        sb.Append("g ").Append(mf.name).Append("\n");
        foreach (Vector3 v in m.vertices)
        {
            // Numbers are formatted with the current culture.
            sb.Append(string.Format("v {0} {1} {2}\n", v.x, v.y, v.z));
        }
        sb.Append("\n");
        foreach (Vector3 v in m.normals)
        {
            sb.Append(string.Format("vn {0} {1} {2}\n", v.x, v.y, v.z));
        }
        sb.Append("\n");
        foreach (Vector2 v in m.uv)
        {
            sb.Append(string.Format("vt {0} {1}\n", v.x, v.y));
        }
        for (int material = 0; material < m.subMeshCount; material++)
        {
            sb.Append("\n");
            sb.Append("usemtl ").Append(mats[material].name).Append("\n");
            sb.Append("usemap ").Append(mats[material].name).Append("\n");


			int[] triangles = m.GetTriangles(material);
			for (int i = 0; i < triangles.Length; i += 3)
			{
				// A triangle 0, 1, 2 is written as "f 1/1/1 2/2/2 3/3/3".
				sb.Append(string.Format("f {0}/{0}/{0} {1}/{1}/{1} {2}/{2}/{2}\n",
					triangles[i] + 1, triangles[i + 1] + 1, triangles[i + 2] + 1));
			}
        }
        return sb.ToString();
    }

    // add item to ship cargo and returns quantity if the ship doesnt have room for the added goods
    public int addToShipCargo(int item_id, int item_qty)
    {
        // Returns how many items did not fit. A negative item_qty removes items instead.
        int valid_cargo_qty = 0;
        int invalid_cargo_qty = 0;
        float free_capacity = SHIP_max_cargo - SHIP_cargo;

        // database item has weight information 'raw' + '8' in case of "0"
        string raw_item = GlobalDatabase.DBITEMS[item_id].DBrawdata;
        // In the database raw data, field 1 is the item id and field 7 its weight per unit.
        string[] item_split = raw_item.Split(';');
        // If the raw data's id differs from item_id, nothing is counted as fitting, so the whole
        // quantity is returned.
        if (int.Parse(item_split[1]) == item_id)
        {
            float itemweight = float.Parse(item_split[7]);
            // when not enough room for full load?
            if (item_qty * itemweight <= free_capacity)
            {
                // Example: free space 10 and weight 3. Five items need 15, so the else branch
                // takes RoundToInt(10 / 3) = 3 and returns 2.
                valid_cargo_qty = item_qty;
            }
            else
            {
                // floor free_capacity / itemweight
                valid_cargo_qty = Mathf.RoundToInt(free_capacity / itemweight);
            }
        }

        // return the left over cargo qty
        invalid_cargo_qty = item_qty - valid_cargo_qty;

        // if negative, force it to discard all load
        if (item_qty < 0)
        {
            // Removals bypass the capacity check and pass the negative count straight through;
            // with a negative quantity the check above also passes, so the leftover is 0.
            valid_cargo_qty = item_qty;
        }

        //add to inventory
        if (raw_item != "")
        {
            bool cargo_exists = false;
            foreach (DATABASE_ITEM item in SHIP_cargo_inventory)
            {
                // Only stackable items merge into an existing entry. A non-stackable item gets its
                // own entry, and a removal finds no stack to subtract from.
                if (item_id == item.DBid && item.DBis_stackable == true)
                {
                    cargo_exists = true;
                    item.DBqty += valid_cargo_qty;
                    break;
                }
            }
            // A new entry is created only for positive quantities, so removing an item that is not
            // held changes nothing.
            if (cargo_exists == false && item_qty > 0)
            {
                SHIP_cargo_inventory.Add(new DATABASE_ITEM(raw_item, valid_cargo_qty, 0, ""));
            }
        }
        // UPDATE CARGO LIST
        PANEL_cargo.GetComponent<PANEL_cargo>().updateCargo();

        // The cargo panel is refreshed before returning, on every call.
        return invalid_cargo_qty;
    }

    // check for item within ship cargo
    public bool checkShipForCargo(int item_id, int item_qty)
    {
        // Checks single entries only, so two non-stackable entries of the same item are not added
        // together.
        bool item_exists = false;
        foreach (DATABASE_ITEM item in SHIP_cargo_inventory)
        {
            if (item_id == item.DBid)
            {
                if (item.DBqty >= item_qty)
                {
                    item_exists = true;
                    break;
                }
            }
        }
        if (item_exists == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // called by ineracted gameobject to check for quantity of an item on ship inventory
    public int checkShipCargoForQty(int item_id)
    {
        // Returns the first matching entry's count, or 0 when the item is absent.
        int check_qty = 0;
        foreach (DATABASE_ITEM item in SHIP_cargo_inventory)
        {
            if (item_id == item.DBid)           // loop for the item id within ship cargo, then send qty back
            {
                check_qty = item.DBqty;
                break;
            }
        }
        return check_qty;
    }

    // Add cargo items, only to fill empty space. This version does not calculate mass, return excess cargo qty, nor update the cargo panel list.
    public void loadToShipCargo(int item_id, int item_qty)
    {
        // Used while loading the ship file. Items go in without a leftover count or panel refresh,
        // but the panel is refreshed at the end of updateShipStats.
        if (GlobalDatabase.DBITEMS[item_id] != null)
        {
            int valid_cargo_qty = 0;

            // When SHIP_max_cargo is below 1, as before updateShipStats has run on a fresh ship,
            // the full quantity is accepted.
            float free_capacity = SHIP_max_cargo - SHIP_cargo;
            string raw_item = GlobalDatabase.DBITEMS[item_id].DBrawdata;
            string[] item_split = raw_item.Split(';');
            if (int.Parse(item_split[1]) == item_id)
            {
                // An item heavier than the free space gets a quantity of 0, and a new entry is
                // still created with that count.
                float itemweight = float.Parse(item_split[7]);
                // when not enough room for full load?
                if (SHIP_max_cargo < 1 || item_qty * itemweight <= free_capacity)
                {
                    valid_cargo_qty = item_qty;
                }
                else if (itemweight <= free_capacity)
                {
                    // floor free_capacity / itemweight
                    valid_cargo_qty = Mathf.RoundToInt(free_capacity / itemweight);
                }
            }

            // add to inventory
            if (raw_item != "")
            {
                bool cargo_exists = false;
                foreach (DATABASE_ITEM item in SHIP_cargo_inventory)
                {
                    if (item_id == item.DBid && item.DBis_stackable == true)
                    {
                        cargo_exists = true;
                        item.DBqty += valid_cargo_qty;
                        break;
                    }
                }
                // Unlike addToShipCargo, an entry is created even for a zero quantity.
                if (cargo_exists == false)
                {
                    SHIP_cargo_inventory.Add(new DATABASE_ITEM(raw_item, valid_cargo_qty, 0, ""));
                }
            }
        }
    }

    // add targeting computer list
    public void addToShipTargeting(GameObject target)
    {
        // make sure the camera is back on the ship
        resetCameraOntoShip();

        // evaluate candidate first
        bool target_exists = false;
        // Duplicates are ignored, so re-targeting an object already in the list changes nothing.
        foreach (GameObject listItem in SHIP_target_inventory)
        {
            if (listItem == target)
            {
                target_exists = true;
                break;
            }
        }
        if (target_exists == false)
        {
			// The cap compares SHIP_target_count with SHIP_max_target_count; the list's own Count
			// is not checked.
			if (SHIP_target_count < SHIP_max_target_count)
			{
				// The panel is rebuilt after each successful add.
				SHIP_target_inventory.Add(target);
                // UPDATE TARGETING LIST
                PANEL_targets.GetComponent<PANEL_targeting>().updateTargetingList();
			}
			else
			{
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("max_targets.png", "Maximum Targets Acquired", "Your ship's targeting computer has reached the maximum number of targets it can retain at once. Remove an item from your targeting panel before attempting to target another object.");
			}

            // tactical overlay check to add/remove from the display, dont use toggle (eats up too much performance)
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                // When the overlay is on, the matching tactical HUD item gets its name and details
                // text cleared. This also runs when the target limit blocked the add.
                GameObject[] hud_instances = GameObject.FindGameObjectsWithTag("tactical");
                foreach (GameObject hud_item in hud_instances)
                {
                    if (hud_item.GetComponent<list_tactical_hud>() != null && hud_item.GetComponent<list_tactical_hud>().item_object == target)       // found a match
                    {
                        hud_item.GetComponent<list_tactical_hud>().item_name.text = "";
                        hud_item.GetComponent<list_tactical_hud>().item_details.text = "";
                        break;
                    }
                }
            }
        }
    }

    // remove from targeting computer list
    public void removeFromShipTargeting(GameObject target)
    {
        // Removing a missing object is harmless. Only the selection is cleared; an autopilot
        // target is left as is.
        SHIP_target_inventory.Remove(target);
        if (target == SHIP_target)
        {
            SHIP_target = null;
        }
        // UPDATE TARGETING LIST
        PANEL_targets.GetComponent<PANEL_targeting>().updateTargetingList();
    }

    /// <summary>
    /// Spawns a scanner at the ship and destroys it after 30 seconds. The name lookup means at most
    /// one scanner exists at a time.
    /// </summary>
    public void pulseScan()
    {
        if (GameObject.Find("pulse_scanner") == null)
        {
            GameObject refGO;
            refGO = Instantiate(GlobalPrefabs.ITEMPF[9], gameObject.transform.position, Quaternion.identity);
            refGO.name = "pulse_scanner";
            Destroy(refGO, 30f);
        }
    }

    // apply dmg to only SHIP, use only the ship's resistance value
    public void takeDamage(int ammo_id, float dmg_value, GameObject owner_go)
    {
        // Warping ships take no damage and do not record the attacker.
        if (SHIP_is_warping == false)
        {
            SHIP_last_attacked_by = owner_go;

            // remove variety
            float impact_dmg = 0;
            float energy_dmg = 0;
            float explosive_dmg = 0;

            // exclude null/lasers from assignment and proceed to calc only if there is ammo
            if (ammo_id > 0)
            {
                // Ammo values 2, 3 and 4 split the hit into impact, energy and explosive parts,
                // each scaled by dmg_value.
                impact_dmg = float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_2);
                energy_dmg = float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_3);
                explosive_dmg = float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_4);

                impact_dmg *= dmg_value;
                energy_dmg *= dmg_value;
                explosive_dmg *= dmg_value;

                // Each part loses its resistance share, clamped so it never turns negative. At dmg
                // 100, parts 0.5, 0.5 and 0, impact resistance 0.2 and energy resistance 0.5, the
                // result is 40 + 25 = 65.
                impact_dmg -= Mathf.Clamp(impact_dmg * SHIP_impact_resistance, 0, impact_dmg);
                energy_dmg -= Mathf.Clamp(energy_dmg * SHIP_energy_resistance, 0, energy_dmg);
                explosive_dmg -= Mathf.Clamp(explosive_dmg * SHIP_explosive_resistance, 0, explosive_dmg);

                dmg_value = impact_dmg + energy_dmg + explosive_dmg;
            }
            else            // only energy dmg
            {
                // Ammo id 0 or below is treated as pure energy damage.
                energy_dmg = dmg_value;
                energy_dmg -= Mathf.Clamp(energy_dmg * SHIP_energy_resistance, 0, energy_dmg);
                dmg_value = energy_dmg;
            }

            // apply dmg modifier
            dmg_value *= GlobalVars.SANDBOX_ship_takedmg_modifier;
            // NPC attackers scale damage further; a raider adds its own bonus on top, so a raider
            // factor of 1 with bonus 0.5 gives 1.5 times.
            if (SHIP_last_attacked_by != null)
            {
                if (SHIP_last_attacked_by.tag == "NPC_SHIP" && SHIP_last_attacked_by.GetComponent<NPC_SHIP>().SHIP_is_raider == false)
                {
                    dmg_value *= GlobalVars.SANDBOX_npc_attack;
                }
                else if (SHIP_last_attacked_by.tag == "NPC_SHIP" && SHIP_last_attacked_by.GetComponent<NPC_SHIP>().SHIP_is_raider == true)
                {
                    dmg_value *= GlobalVars.SANDBOX_raider_attack;
                    dmg_value += dmg_value * SHIP_last_attacked_by.GetComponent<NPC_SHIP>().SHIP_raider_dmg_bonus;
                }
            }

            // x% chance to take damage on module (random active one)
            if (UnityEngine.Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage)
            {
                // Range with int arguments excludes the upper bound, so the damage roll is 1..99
                // and the slot pick is 1..SHIP_active_slots; slot 0 is never picked.
                int random = UnityEngine.Random.Range(1, SHIP_active_slots + 1);
                if (SHIP_active_modules[random] != null)
                {
                    // The module handles damage through SendMessage, so it needs a
                    // SET_MODULE_takes_damage receiver.
                    SHIP_active_modules[random].SendMessage("SET_MODULE_takes_damage", 1f);
                }
            }

            // spawn popup visual damage numbers
            if (dmg_value > 0)
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().showUIHud("damage", dmg_value, gameObject);
            }

            // have to consider armor's circumstances and stats (different than shield, SHIP_armor_def and SHIP_armor_max)
            if (SHIP_shield > 0)
            {
                // Shield absorbs first and overflow spills into armor: shield 30 against 50 damage
                // leaves shield 0 and lowers armor by 20. Armor is not clamped on this path.
                SHIP_shield -= dmg_value;

                // overflow
                if (SHIP_shield < 0)
                {
                    SHIP_armor += SHIP_shield;
                    SHIP_shield = 0;
                }

            }
            else if (SHIP_armor > 0)
            {
                // Armor takes damage only if the shield was already empty before the hit, and is
                // clamped at 0.
                SHIP_armor -= dmg_value;

                // clamp at 0
                if (SHIP_armor < 0)
                {
                    SHIP_armor = 0;
                }
            }

            // ship destroyed?
            if (SHIP_is_dead == false && SHIP_armor <= 0)
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().youDied();
            }
        }
    }

    // drop ship cargo
    public void dropCargo(int cargo_id, int qty)
    {
        // if transfer target is null, then create a container to hold dumped cargo
        if (SHIP_transfer_cargo_target == null)
        {
            // Each dropped load without a target spawns a new crate of capacity 1000 at the ship,
            // named after the ship with a running count.
            GameObject refGO;
            refGO = Instantiate(GlobalPrefabs.ITEMPF[7], transform.position, Quaternion.identity);
            SHIP_crate_count++;
            refGO.GetComponent<CRATE>().CRATE_max_capacity = 1000;
            refGO.GetComponent<CRATE>().CRATE_name = SHIP_name + " Crate (" + SHIP_crate_count.ToString() + ")";
            refGO.GetComponent<CRATE>().CRATE_owner = "You";
            refGO.GetComponent<CRATE>().CRATE_class = "Ejection Storage";
            refGO.GetComponent<CRATE>().CRATE_inventory.Clear();
            refGO.GetComponent<CRATE>().addToCrateCargo(cargo_id, qty);
        }
        else
        {
            // otherwise cargo is transferred to npc ship or auto-assigned crate
            if (SHIP_transfer_cargo_target.tag == "CRATE")
            {
                // For a target whose tag is neither "CRATE" nor "NPC_SHIP" no receiver is called,
                // but the cargo is still deducted below.
                SHIP_transfer_cargo_target.GetComponent<CRATE>().addToCrateCargo(cargo_id, qty);
            }
            if (SHIP_transfer_cargo_target.tag == "NPC_SHIP")
            {
                SHIP_transfer_cargo_target.GetComponent<NPC_SHIP>().addToShipCargo(cargo_id, qty);
            }
        }
        // Removes the quantity through the negative-quantity path of addToShipCargo.
        addToShipCargo(cargo_id, -qty);
    }

    public void addModuleToShip(int module_id, int slot_id, bool inv, string dragged_from, int mod_life, string mod_mobility, int module_ammo_id)
    {
        // Overload without a cargo storage button, passing null.
        addModuleToShip(module_id, slot_id, inv, dragged_from, mod_life, mod_mobility, module_ammo_id, null);
    }

    // add module to ship data, or from loading ship block
    public void addModuleToShip(int module_id, int slot_id, bool inv, string dragged_from, int mod_life, string mod_mobility, int module_ammo_id, GameObject cargo_btn)
    {
        // HAS MODULE?
        if (GlobalDatabase.DBITEMS[module_id] != null)
        {
            // Module raw-data fields: 1 item id, 2 name, 3 class, 5 subclass, 9 model id, 10
            // required skill level.
            string raw_data = GlobalDatabase.DBITEMS[module_id].DBrawdata;
            string[] mod_split = raw_data.Split(';');
            string dbname = mod_split[2];
            string dbclass = mod_split[3];
            string dbsubclass = mod_split[5];
            int lo_req = int.Parse(mod_split[10]);
            int item_id = int.Parse(mod_split[1]);

            // slot already in use? leave the ship unchanged
            if ((dbclass == "Active Module" && SHIP_active_modules[slot_id] != null) || (dbclass == "Passive Module" && SHIP_passive_modules[slot_id] != null))
            {
                // An occupied slot returns here, before any cargo deduction.
                return;
            }

            if (dbclass == "Active Module" && SHIP_active_modules[slot_id] == null)        // slot is free? add the import/assignment
            {
                // has required lo?
                bool has_req_lo = false;
                // Each weapon or tool subclass needs its matching operation skill at least at the
                // module's level; other subclasses need none.
                if (dbsubclass == "GUN")
                {
                    if (GlobalVars.PLAYER_buff_projectile_operation >= lo_req)
                        has_req_lo = true;
                }
                else if (dbsubclass == "LAUNCHER")
                {
                    if (GlobalVars.PLAYER_buff_launcher_operation >= lo_req)
                        has_req_lo = true;
                }
                else if (dbsubclass == "LASER")
                {
                    if (GlobalVars.PLAYER_buff_laser_operation >= lo_req)
                        has_req_lo = true;
                }
                else if (dbsubclass == "BEAM")
                {
                    if (GlobalVars.PLAYER_buff_beam_operation >= lo_req)
                        has_req_lo = true;
                }
                else if (dbsubclass == "MINER")
                {
                    if (GlobalVars.PLAYER_buff_miner_operation >= lo_req)
                        has_req_lo = true;
                }
                else if (dbsubclass == "TRACTOR")
                {
                    if (GlobalVars.PLAYER_buff_tractor_operation >= lo_req)
                        has_req_lo = true;
                }
                else if (dbsubclass == "SALVAGER")
                {
                    if (GlobalVars.PLAYER_buff_salvager_operation >= lo_req)
                        has_req_lo = true;
                }
                else if (dbsubclass == "TORPEDO")
                {
                    if (GlobalVars.PLAYER_buff_torpedo_operation >= lo_req)
                        has_req_lo = true;
                }
                else if (dbsubclass == "ECM")
                {
                    if (GlobalVars.PLAYER_buff_ecm_operation >= lo_req)
                        has_req_lo = true;
                }
                else
                {
                    // dont need lo to use the module
                    has_req_lo = true;
                }

                if (has_req_lo == true)
                {
                    int item_mode_id = int.Parse(mod_split[9]);

                    // instantiate ship module
                    GameObject refGO = Instantiate(GlobalPrefabs.ITEM_module[item_mode_id], new Vector3(0, 0, 0), Quaternion.identity);
                    // Parenting to the ship first lets the slot position act as a local offset.
                    // The module is then moved under the slot object with its world pose kept, and
                    // scaled to 90%.
                    refGO.transform.SetParent(transform);
                    refGO.transform.localPosition = SHIP_modslot_pos[slot_id];
                    refGO.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    // SHIP_active_modslots[slot_id] must exist here, which is why the third pass
                    // of LoadShipData runs after the slot pass.
                    refGO.transform.SetParent(SHIP_active_modslots[slot_id].transform);
                    refGO.transform.eulerAngles = SHIP_modslot_rot[slot_id];
                    refGO.name = "module_" + slot_id.ToString() + "_" + item_id.ToString();
                    refGO.tag = "ship_module";

                    // apply display layer to prevent ship from warping immediately
                    refGO.layer = 10;
                    foreach (Transform child in refGO.transform)
                    {
                        child.gameObject.layer = 10;
                        foreach (Transform childchild in child)
                        {
                            childchild.gameObject.layer = 10;
                        }
                    }

                    // The HUD button is created before the SendMessage calls, since one of them
                    // hands it to the module.
                    GameObject refGO2 = Instantiate(list_module_component);

                    // prepare to set ship module
                    refGO.SendMessage("SET_MODULE_raw_data", raw_data);
                    // The module receives its raw data, ship, button, durability and mobility
                    // through SendMessage, so its script must have receivers with these names.
                    refGO.SendMessage("SET_MODULE_parent_ship", gameObject);
                    refGO.SendMessage("SET_MODULE_ui_btn", refGO2);
                    refGO.SendMessage("SET_MODULE_durability", mod_life);
                    refGO.SendMessage("SET_MODULE_mobility", mod_mobility);

                    // set ship module
                    SHIP_active_modules[slot_id] = refGO;

                    // configure ship module UI settings (HUD BUTTON)
                    refGO2.transform.SetParent(MAIN_GUI.GetComponent<MAIN_gui>().panel_ship_modules_box.transform, false);

                    refGO2.GetComponent<list_module_script>().MODULE_raw_data = raw_data;
                    refGO2.GetComponent<list_module_script>().MODULE_slot_id = slot_id;
                    refGO2.GetComponent<list_module_script>().MODULE_gameobject = refGO;
                    refGO2.GetComponent<list_module_script>().MODULE_hud_btn_gameobject = refGO2;

                    // set preloaded ammo to module, if any
                    if (module_ammo_id > 0)
                    {
                        // The first cargo entry with the saved ammo id is linked to the button;
                        // with no match the module starts without ammo.
                        foreach (DATABASE_ITEM item in SHIP_cargo_inventory)
                        {
                            if (item.DBid == module_ammo_id)
                            {
                                refGO2.GetComponent<list_module_script>().MODULE_loaded_ammo_item = item;
                                refGO2.GetComponent<list_module_script>().MODULE_preload_ammo_id = item.DBid;
                                break;
                            }
                        }
                    }

                    // add module to active ship modules array
                    SHIP_active_module_btns[slot_id] = refGO2;

                }
                else
                {
                    // On a failed skill check the item goes back to where it was dragged from:
                    // "SHIP" returns it to cargo and "CARGO_STORAGE" to storage with the given
                    // button.
                    if (dragged_from == "SHIP")
                    {
                        addToShipCargo(item_id, 1);
                    }
                    if (dragged_from == "CARGO_STORAGE")
                    {
                        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo.GetComponent<PANEL_cargo>().addStorageCargo(item_id, 1, cargo_btn);
                    }


                    // skill required message
                    GameObject refGO;
                    refGO = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                    refGO.SetActive(true);
                    refGO.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Skill training required to perform this action.";
                    refGO.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Level " + lo_req.ToString() + " of the Basic Operation skill is required to install this " + dbname + " module.";
                    refGO.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_skill.png";
                    refGO.GetComponent<PANEL_msgbox>().updateMsg();
                }


            }
            if (dbclass == "Passive Module" && SHIP_passive_modules[slot_id] == null)        // slot is free? add the import/assignment
            {
                // Passive modules are not checked for skill and always use prefab 100; they take
                // effect through updateShipStats, which reads their script values.
                int item_mode_id = 100;                                                 // default module model
                GameObject refGO;
                refGO = Instantiate(GlobalPrefabs.ITEM_module[item_mode_id], new Vector3(0, 0, 0), Quaternion.identity);
                refGO.transform.SetParent(transform);
                refGO.transform.localPosition = transform.position;
                refGO.name = "pmodule_" + slot_id.ToString() + "_" + item_id.ToString();
                refGO.tag = "ship_module";

                refGO.SendMessage("SET_MODULE_raw_data", raw_data);
                refGO.SendMessage("SET_MODULE_parent_ship", gameObject);
                // The module object itself is passed as its own UI button.
                refGO.SendMessage("SET_MODULE_ui_btn", refGO);

                SHIP_passive_modules[slot_id] = refGO;
            }

            // AFTER MODULE IS PLACED, A POSITIVE INTEGER CALLS TO DEDUCT FROM SHIP CARGO
            if (inv == true)
            {
                // Runs after both branches whatever their outcome; only the occupied-slot return
                // above skips it.
                addToShipCargo(item_id, -1);
            }
        }

    }

    /// <summary>
    /// Clears the array entries first, then destroys the objects, so later code in the same frame
    /// already sees the slot as free. Stats are not recomputed here.
    /// </summary>
    public void removeModuleFromShip(string modtype, int slot_id)
    {
        if (modtype == "Active Module")
        {
            GameObject refGO = SHIP_active_modules[slot_id];
            GameObject refGO2 = SHIP_active_module_btns[slot_id];
            SHIP_active_modules[slot_id] = null;
            SHIP_active_module_btns[slot_id] = null;
            Destroy(refGO);
            Destroy(refGO2);
        }
        if (modtype == "Passive Module")
        {
            GameObject refGO = SHIP_passive_modules[slot_id];
            SHIP_passive_modules[slot_id] = null;
            Destroy(refGO);
        }
    }

    // Used to update ship stat values after adding/removing a passive module from ship
    // Since data from right-click interactions isnt available, this used instead
    public void updateShipStats()
    {
        // applying shield/health initially
        SHIP_max_shield = SHIP_base_shield;
        // Every derived stat is rebuilt from base values, so calling this again does not compound
        // earlier bonuses. The stages run in order: passives, specials, life support, pilot buffs,
        // resistance clamps, then the save-slot bonus.
        SHIP_max_armor = SHIP_base_armor;
        SHIP_max_energy = SHIP_base_energy;
        SHIP_max_cargo = SHIP_base_cargo;
        SHIP_max_speed = SHIP_base_speed;
        SHIP_max_thrust = SHIP_base_thrust;
        SHIP_mass = SHIP_base_mass;
        SHIP_max_turn = SHIP_base_turn;
        SHIP_max_drones = SHIP_base_drones;

        SHIP_afterburner = 2.15f;
        SHIP_engine_burn = SHIP_base_engine_burn;
        SHIP_recharge = SHIP_base_recharge;

        // scan targeting
        SHIP_scan_speed = SHIP_base_scan_speed;
        SHIP_scan_max_targets = SHIP_base_scan_max_targets;
        // The target limit starts from the base scan value; passives and specials adjust it before
        // the pilot buff is added.
        SHIP_max_target_count = SHIP_scan_max_targets;

        SHIP_scan_pulsespeed = SHIP_base_scan_pulsespeed;
        SHIP_scan_pulserange = SHIP_base_scan_pulserange;

        SHIP_shield_recharge = SHIP_base_shield_recharge;
        // Armor regeneration comes only from the pilot armor-repair buff added later.
        SHIP_armor_regeneration = 0;

        // apply impact resistance
        SHIP_impact_resistance = SHIP_base_impact_resistance;
        SHIP_energy_resistance = SHIP_base_energy_resistance;
        SHIP_explosive_resistance = SHIP_base_explosive_resistance;

        // These buffs are zeroed here before summing; the gun-to-tractor buffs are not reset here
        // and are assigned from specials.
        SHIP_buff_ecm_strength = 0.0f;
        SHIP_buff_ecm_energy = 0.0f;
        SHIP_buff_ecm_range = 0.0f;
        SHIP_buff_ecm_resistance = 0.0f;

        SHIP_buff_drone_strength = 0.0f;
        SHIP_buff_drone_energy = 0.0f;
        SHIP_buff_drone_range = 0.0f;
        SHIP_buff_drone_armor = 0.0f;
        SHIP_buff_drone_speed = 0.0f;
        SHIP_buff_drone_cargo = 0.0f;

        SHIP_buff_projectile_impact_damage = 0.0f;
        SHIP_buff_projectile_energy_damage = 0.0f;
        SHIP_buff_projectile_explosive_damage = 0.0f;
        SHIP_buff_laser_impact_damage = 0.0f;
        SHIP_buff_laser_energy_damage = 0.0f;
        SHIP_buff_laser_explosive_damage = 0.0f;
        SHIP_buff_beam_impact_damage = 0.0f;
        SHIP_buff_beam_energy_damage = 0.0f;
        SHIP_buff_beam_explosive_damage = 0.0f;
        SHIP_buff_missile_impact_damage = 0.0f;
        SHIP_buff_missile_energy_damage = 0.0f;
        SHIP_buff_missile_explosive_damage = 0.0f;

        // hyperwarp (a galaxy that allows the warp drive gives it to every ship)
        SHIP_is_hyperwarp_capable = GlobalVars.SANDBOX_galaxy_allow_warpdrive == 1;
        // Warp speed comes only from Warp Drive passives.
        SHIP_hyperwarp_speed = 0;
        SHIP_armor_addup_bonus = 0;

        // go through each slot's passive modules to evaluate
        foreach (GameObject passive_module in SHIP_passive_modules)
        {
            if (passive_module != null)
            {
                // get type and mode of passing module
                string passive_type = passive_module.GetComponent<script_module_passive>().MODULE_passive_type;
                // Each passive's type and mode strings select one rule below; unmatched pairs are
                // ignored.
                string passive_mode = passive_module.GetComponent<script_module_passive>().MODULE_passive_mode;
                float passive_value = passive_module.GetComponent<script_module_passive>().MODULE_passive_value;

                if (passive_type == "Engine" && passive_mode == "Max Thrust")
                {
                    // Percentage passives compound in slot order: two +10% thrust modules turn 100
                    // into 110, then 121.
                    SHIP_max_thrust += SHIP_max_thrust * passive_value;
                }
                if (passive_type == "Engine" && passive_mode == "Burn Reduction")
                {
                    SHIP_engine_burn -= SHIP_engine_burn * passive_value;
                }
                if (passive_type == "Engine" && passive_mode == "Afterburner")
                {
                    SHIP_afterburner += SHIP_afterburner * passive_value;
                }
                if (passive_type == "Warp" && passive_mode == "Warp Drive")
                {
                    SHIP_is_hyperwarp_capable = true;
                    SHIP_hyperwarp_speed += passive_value;
                }
                if (passive_type == "Shield" && passive_mode == "Max Capacity")
                {
                    SHIP_max_shield += SHIP_max_shield * passive_value;
                }
                if (passive_type == "Shield" && passive_mode == "Recharge Rate")
                {
                    SHIP_shield_recharge += SHIP_shield_recharge * passive_value;
                }
                if (passive_type == "Energy" && passive_mode == "Max Capacity")
                {
                    SHIP_max_energy += SHIP_max_energy * passive_value;
                }
                if (passive_type == "Energy" && passive_mode == "Recharge Rate")
                {
                    SHIP_recharge += SHIP_recharge * passive_value;
                }
                if (passive_type == "Cargo" && passive_mode == "Expansion Bay")
                {
                    // Cargo bays scale the base cargo, so each bay adds the same amount regardless
                    // of order.
                    SHIP_max_cargo += SHIP_base_cargo * passive_value;
                }
                if (passive_type == "Cargo" && passive_mode == "Mass Reduction")
                {
                    SHIP_mass -= SHIP_mass * passive_value;
                }
                if (passive_type == "Navigation" && passive_mode == "Turn Speed")
                {
                    SHIP_max_turn += SHIP_max_turn * passive_value;
                }
                if (passive_type == "Navigation" && passive_mode == "Scan Speed")
                {
                    SHIP_scan_speed -= SHIP_scan_speed * passive_value;
                }
                if (passive_type == "Navigation" && passive_mode == "Pulse Speed")
                {
                    SHIP_scan_pulsespeed += SHIP_scan_pulsespeed * passive_value;
                }
                if (passive_type == "Navigation" && passive_mode == "Scan Range")
                {
                    SHIP_scan_pulserange += SHIP_scan_pulserange * passive_value;
                }
                if (passive_type == "Navigation" && passive_mode == "Max Targets")
                {
                    // Max Targets adds a rounded flat count, unlike the specials version, which
                    // scales by a factor.
                    SHIP_max_target_count += Mathf.RoundToInt(passive_value);
                }
                if (passive_type == "Armor" && passive_mode == "Max Armor")
                {
                    // Armor is raised first, and the bonus then records the raised max times the
                    // value: base 1000 with 0.1 gives max 1100 and a bonus of 110.
                    SHIP_max_armor += SHIP_max_armor * passive_value;
                    SHIP_armor_addup_bonus += SHIP_max_armor * passive_value;
                }
                if (passive_type == "Armor" && passive_mode == "Impact Resistance")
                {
                    // Resistances approach 1 with diminishing returns: 0.2 plus 0.5 of the
                    // remaining 0.8 gives 0.6.
                    SHIP_impact_resistance += (1.0f - SHIP_impact_resistance) * passive_value;
                }
                if (passive_type == "Armor" && passive_mode == "Energy Resistance")
                {
                    SHIP_energy_resistance += (1.0f - SHIP_energy_resistance) * passive_value;
                }
                if (passive_type == "Armor" && passive_mode == "Explosive Resistance")
                {
                    SHIP_explosive_resistance += (1.0f - SHIP_explosive_resistance) * passive_value;
                }
                if (passive_type == "ECM" && passive_mode == "ECM Resistance")
                {
                    SHIP_buff_ecm_resistance += passive_value;
                }
                if (passive_type == "Cloak" && passive_mode == "Cloak Resistance")
                {
                    SHIP_buff_cloak_resistance += passive_value;
                }
                if (passive_type == "Drone" && passive_mode == "Max Command")
                {
                    SHIP_max_drones += Mathf.RoundToInt(passive_value);
                }
                // advanced buffs
                if (passive_type == "ECM" && passive_mode == "ECM Power Boost")
                {
                    SHIP_buff_ecm_strength += passive_value;
                }
                if (passive_type == "ECM" && passive_mode == "ECM Energy Reduction")
                {
                    SHIP_buff_ecm_energy += passive_value;
                }
                if (passive_type == "ECM" && passive_mode == "ECM Range Boost")
                {
                    SHIP_buff_ecm_range += passive_value;
                }
                if (passive_type == "Cloak" && passive_mode == "Cloak Power Boost")
                {
                    SHIP_buff_cloak_strength += passive_value;
                }
                if (passive_type == "Cloak" && passive_mode == "Cloak Energy Reduction")
                {
                    SHIP_buff_cloak_energy += passive_value;
                }
                if (passive_type == "Cloak" && passive_mode == "Cloak Range Boost")
                {
                    SHIP_buff_cloak_range += passive_value;
                }
                // weapon damage buffs
                if (passive_type == "Weapons" && passive_mode == "Projectile Impact Damage")
                {
                    // Weapon damage buffs simply sum their values.
                    SHIP_buff_projectile_impact_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Projectile Energy Damage")
                {
                    SHIP_buff_projectile_energy_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Projectile Explosive Damage")
                {
                    SHIP_buff_projectile_explosive_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Laser Impact Damage")
                {
                    SHIP_buff_laser_impact_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Laser Energy Damage")
                {
                    SHIP_buff_laser_energy_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Laser Explosive Damage")
                {
                    SHIP_buff_laser_explosive_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Beam Impact Damage")
                {
                    SHIP_buff_beam_impact_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Beam Energy Damage")
                {
                    SHIP_buff_beam_energy_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Beam Explosive Damage")
                {
                    SHIP_buff_beam_explosive_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Missile Impact Damage")
                {
                    SHIP_buff_missile_impact_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Missile Energy Damage")
                {
                    SHIP_buff_missile_energy_damage += passive_value;
                }
                if (passive_type == "Weapons" && passive_mode == "Missile Explosive Damage")
                {
                    SHIP_buff_missile_explosive_damage += passive_value;
                }
            }
        }

        // special effects, will be reapplied with modules (if any)
        string[] raw_tag_split = SHIP_specials_raw.Split(',');
        // Specials are "Name#value" pairs separated by commas. An empty string yields one empty
        // name that matches nothing, but a matching name without '#' would throw on buffs[1].
        foreach (string raw_buff in raw_tag_split)
        {
            string[] buffs = raw_buff.Split('#');

            if (buffs[0] == "Thrust")
            {
                // Specials apply after passives, so percentages compound on values already raised
                // by modules.
                SHIP_max_thrust += SHIP_max_thrust * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Afterburner")
            {
                SHIP_afterburner += SHIP_afterburner * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Shield")
            {
                SHIP_max_shield += SHIP_max_shield * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Shield Recharge")
            {
                SHIP_shield_recharge += SHIP_shield_recharge * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Energy")
            {
                SHIP_max_energy += SHIP_max_energy * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Energy Recharge")
            {
                SHIP_recharge += SHIP_recharge * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Cargo")
            {
                SHIP_max_cargo += SHIP_max_cargo * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Mass")
            {
                SHIP_mass -= SHIP_mass * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Turn Speed")
            {
                SHIP_max_turn += SHIP_max_turn * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Scan Speed")
            {
                // The Scan Speed special adds to scan speed, while the passive of the same name
                // subtracts.
                SHIP_scan_speed += SHIP_scan_speed * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Pulse Speed")
            {
                SHIP_scan_pulsespeed += SHIP_scan_pulsespeed * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Scan Range")
            {
                SHIP_scan_pulserange += SHIP_scan_pulserange * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Max Targets")
            {
                // This special scales the current target limit: 4 targets with 0.5 gives 4 + 2 =
                // 6.
                SHIP_max_target_count += Mathf.RoundToInt(SHIP_max_target_count * float.Parse(buffs[1]));
            }
            if (buffs[0] == "Armor")
            {
                SHIP_max_armor += SHIP_max_armor * float.Parse(buffs[1]);
                // As with the passive, the bonus uses max armor after this special raised it.
                SHIP_armor_addup_bonus += SHIP_max_armor * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Impact Resistance")
            {
                SHIP_impact_resistance += (1.0f - SHIP_impact_resistance) * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Energy Resistance")
            {
                SHIP_energy_resistance += (1.0f - SHIP_energy_resistance) * float.Parse(buffs[1]);
            }
            if (buffs[0] == "Explosive Resistance")
            {
                SHIP_explosive_resistance += (1.0f - SHIP_explosive_resistance) * float.Parse(buffs[1]);
            }
            if (buffs[0] == "ECM Resistance")
            {
                SHIP_buff_ecm_resistance += float.Parse(buffs[1]);
            }
            if (buffs[0] == "ECM Strength")
            {
                SHIP_buff_ecm_strength += float.Parse(buffs[1]);
            }
            if (buffs[0] == "ECM Energy")
            {
                SHIP_buff_ecm_energy += float.Parse(buffs[1]);
            }
            if (buffs[0] == "ECM Range")
            {
                SHIP_buff_ecm_range += float.Parse(buffs[1]);
            }
            // defense - drone
            if (buffs[0] == "Drone")
            {
                // Drone count scales by a factor and is rounded; the drone stat specials below are
                // assigned, not summed.
                SHIP_max_drones += Mathf.RoundToInt(SHIP_max_drones * float.Parse(buffs[1]));
            }
            if (buffs[0] == "Drone Strength")
            {
                SHIP_buff_drone_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Drone Energy")
            {
                SHIP_buff_drone_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Drone Range")
            {
                SHIP_buff_drone_range = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Drone Armor")
            {
                SHIP_buff_drone_armor = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Drone Speed")
            {
                SHIP_buff_drone_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Drone Cargo")
            {
                SHIP_buff_drone_cargo = float.Parse(buffs[1]);
            }
            // cloak
            if (buffs[0] == "Cloak Resistance")
            {
                SHIP_buff_cloak_resistance += float.Parse(buffs[1]);
            }
            if (buffs[0] == "Cloak Strength")
            {
                SHIP_buff_cloak_strength += float.Parse(buffs[1]);
            }
            if (buffs[0] == "Cloak Energy")
            {
                SHIP_buff_cloak_energy += float.Parse(buffs[1]);
            }
            if (buffs[0] == "Cloak Range")
            {
                SHIP_buff_cloak_range += float.Parse(buffs[1]);
            }
            // module attack and defense
            if (buffs[0] == "Gun Strength")
            {
                // Gun to tractor strength, speed, energy and range specials overwrite the field,
                // so two specials of the same name keep the later value.
                SHIP_buff_gun_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Laser Strength")
            {
                SHIP_buff_laser_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Beam Strength")
            {
                SHIP_buff_beam_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Missile Strength")
            {
                SHIP_buff_missile_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Torpedo Strength")
            {
                SHIP_buff_torpedo_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Miner Strength")
            {
                SHIP_buff_miner_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Salvager Strength")
            {
                SHIP_buff_salvager_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Tractor Strength")
            {
                SHIP_buff_tractor_strength = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Gun Speed")
            {
                SHIP_buff_gun_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Laser Speed")
            {
                SHIP_buff_laser_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Beam Speed")
            {
                SHIP_buff_beam_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Missile Speed")
            {
                SHIP_buff_missile_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Torpedo Speed")
            {
                SHIP_buff_torpedo_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Miner Speed")
            {
                SHIP_buff_miner_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Salvager Speed")
            {
                SHIP_buff_salvager_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Tractor Speed")
            {
                SHIP_buff_tractor_speed = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Gun Energy")
            {
                SHIP_buff_gun_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Laser Energy")
            {
                SHIP_buff_laser_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Beam Energy")
            {
                SHIP_buff_beam_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Missile Energy")
            {
                SHIP_buff_missile_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Torpedo Energy")
            {
                SHIP_buff_torpedo_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Miner Energy")
            {
                SHIP_buff_miner_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Salvager Energy")
            {
                SHIP_buff_salvager_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Tractor Energy")
            {
                SHIP_buff_tractor_energy = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Gun Range")
            {
                SHIP_buff_gun_range = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Laser Range")
            {
                SHIP_buff_laser_range = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Beam Range")
            {
                SHIP_buff_beam_range = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Missile Range")
            {
                SHIP_buff_missile_range = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Torpedo Range")
            {
                SHIP_buff_torpedo_range = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Miner Range")
            {
                SHIP_buff_miner_range = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Salvager Range")
            {
                SHIP_buff_salvager_range = float.Parse(buffs[1]);
            }
            if (buffs[0] == "Tractor Range")
            {
                SHIP_buff_tractor_range = float.Parse(buffs[1]);
            }
        }

        // evalute new max ls
        if (SHIP_ls_food_id > 0)
        {
            // Life support is recalculated with the same formula LoadShipData uses, so fitting a
            // new item takes effect here.
            SHIP_ls_food = SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_food_id].DBvalue_2);
        }
        else
        {
            SHIP_ls_food = 0;
        }
        if (SHIP_ls_water_id > 0)
        {
            SHIP_ls_water = SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_water_id].DBvalue_2);
        }
        else
        {
            SHIP_ls_water = 0;
        }
        if (SHIP_ls_thermal_id > 0)
        {
            SHIP_ls_thermal = SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_thermal_id].DBvalue_2);
        }
        else
        {
            SHIP_ls_thermal = 0;
        }
        if (SHIP_ls_waste_id > 0)
        {
            SHIP_ls_waste = SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[SHIP_ls_waste_id].DBvalue_2);
        }
        else
        {
            SHIP_ls_waste = 0;
        }

        // calc total and assign to max defined
        float raw_lifesupport_total = SHIP_ls_food + SHIP_ls_water + SHIP_ls_thermal + SHIP_ls_waste;
        float player_lifesupport_total = GlobalVars.PLAYER_buff_ship_foodls + GlobalVars.PLAYER_buff_ship_waterls + GlobalVars.PLAYER_buff_ship_thermalls + GlobalVars.PLAYER_buff_ship_wastels;
        player_lifesupport_total = (raw_lifesupport_total * player_lifesupport_total) + (raw_lifesupport_total * GlobalVars.PLAYER_buff_ship_maxls);
        SHIP_max_lifesupport = SHIP_base_lifesupport + raw_lifesupport_total + player_lifesupport_total;

        // add player bonus
        SHIP_max_drones = SHIP_max_drones + GlobalVars.PLAYER_buff_drone_max;
        // Pilot buffs apply last, as fractions of the already modified values. A max-shield buff
        // of 0.1 on 1000 gives 1100.
        SHIP_max_shield = SHIP_max_shield + (SHIP_max_shield * GlobalVars.PLAYER_buff_ship_maxshield);
        SHIP_max_armor = SHIP_max_armor + (SHIP_max_armor * GlobalVars.PLAYER_buff_ship_maxarmor);
        // The pilot armor share also counts toward the armor bonus.
        SHIP_armor_addup_bonus += (SHIP_max_armor * GlobalVars.PLAYER_buff_ship_maxarmor);

        SHIP_max_energy = SHIP_max_energy + (SHIP_max_energy * GlobalVars.PLAYER_buff_ship_maxenergy);
        SHIP_max_cargo = SHIP_max_cargo + (SHIP_max_cargo * GlobalVars.PLAYER_buff_ship_maxcargo);
        SHIP_engine_burn = SHIP_engine_burn - (SHIP_engine_burn * GlobalVars.PLAYER_buff_ship_engine_burn);
        SHIP_max_thrust = SHIP_max_thrust + (SHIP_max_thrust * GlobalVars.PLAYER_buff_ship_maxthrust);
        // The non-afterburner thrust cap is fixed here; Update rebuilds SHIP_max_thrust from it
        // every frame.
        SHIP_max_active_thrust = SHIP_max_thrust;
        SHIP_mass = SHIP_mass - (SHIP_mass * GlobalVars.PLAYER_buff_ship_mass);
        SHIP_max_turn = SHIP_max_turn + (SHIP_max_turn * GlobalVars.PLAYER_buff_ship_turnspeed);
        SHIP_afterburner = SHIP_afterburner + (SHIP_afterburner * GlobalVars.PLAYER_buff_ship_afterburner);
        SHIP_recharge = SHIP_recharge + (SHIP_recharge * GlobalVars.PLAYER_buff_ship_energyregen);
        SHIP_scan_speed = SHIP_scan_speed - (SHIP_scan_speed * GlobalVars.PLAYER_buff_ship_scanspeed);
        SHIP_scan_pulserange = SHIP_scan_pulserange + (SHIP_scan_pulserange * GlobalVars.PLAYER_buff_ship_scanrange);
        SHIP_shield_recharge = SHIP_shield_recharge + (SHIP_shield_recharge * GlobalVars.PLAYER_buff_ship_shieldregen);
        SHIP_armor_regeneration += GlobalVars.PLAYER_buff_ship_armorrepair;

        // The pilot's extra targets are rounded and added, and both target fields are set to the
        // result.
        SHIP_scan_max_targets = SHIP_max_target_count + Mathf.RoundToInt(GlobalVars.PLAYER_buff_ship_maxtarget);
        SHIP_max_target_count = SHIP_scan_max_targets;
        SHIP_impact_resistance = SHIP_impact_resistance + ((1.0f - SHIP_impact_resistance) * GlobalVars.PLAYER_buff_ship_impact_resistance);
        SHIP_energy_resistance = SHIP_energy_resistance + ((1.0f - SHIP_energy_resistance) * GlobalVars.PLAYER_buff_ship_energy_resistance);
        SHIP_explosive_resistance = SHIP_explosive_resistance + ((1.0f - SHIP_explosive_resistance) * GlobalVars.PLAYER_buff_ship_explosive_resistance);
        // ECM and cloak buffs add pilot values on top of module and special values.
        SHIP_buff_ecm_resistance += GlobalVars.PLAYER_buff_ecm_resistance;
        SHIP_buff_ecm_strength += GlobalVars.PLAYER_buff_ecm_strength;
        SHIP_buff_ecm_energy += GlobalVars.PLAYER_buff_ecm_energy;
        SHIP_buff_ecm_range += GlobalVars.PLAYER_buff_ecm_range;
        SHIP_buff_cloak_resistance += GlobalVars.PLAYER_buff_cloak_resistance;
        SHIP_buff_cloak_strength += GlobalVars.PLAYER_buff_cloak_strength;
        SHIP_buff_cloak_energy += GlobalVars.PLAYER_buff_cloak_energy;
        SHIP_buff_cloak_range += GlobalVars.PLAYER_buff_cloak_range;

        // Resistances are clamped to 0..0.99 only after every stage, so intermediate values may
        // pass the limit.
        SHIP_impact_resistance = Mathf.Clamp(SHIP_impact_resistance, 0.0f, 0.99f);
        SHIP_energy_resistance = Mathf.Clamp(SHIP_energy_resistance, 0.0f, 0.99f);
        SHIP_explosive_resistance = Mathf.Clamp(SHIP_explosive_resistance, 0.0f, 0.99f);

        // DEALING WITH BONUS depending on the save slot type
        if (SHIP_owner == "new")
        {
            // A new save gets full armor on its first stat update.
            SHIP_armor = SHIP_max_armor;
            SHIP_owner = "none";
        }
        if (SHIP_owner == "activated")
        {
            // An activated save keeps its armor and gains the bonus computed above; both markers
            // switch to "none" so this happens once.
            SHIP_armor += SHIP_armor_addup_bonus;
            SHIP_owner = "none";
        }

        // after stats are recalculated, set rigidbody again (because of 2nd change about using mass) and other events
        SHIP_rigidbody = GetComponent<Rigidbody>();
        // Mass changes from modules and buffs take effect on the rigidbody here.
        SHIP_rigidbody.mass = SHIP_mass;

        // refresh cargo panel too
        if (PANEL_cargo == null)
        {
            // The cargo panel reference is looked up again if it was lost, then refreshed.
            PANEL_cargo = GameObject.Find("panel_SHIP_CARGO");
        }
        PANEL_cargo.GetComponent<PANEL_cargo>().updateCargo();

        // apply module stat changes because of bonus (after ship updates are recalculated)
        foreach (GameObject module in SHIP_active_modules)
        {
            if (module != null)
            {
                // Active modules recompute their own values from the new ship buffs through an
                // "updateBuffs" message.
                module.SendMessage("updateBuffs");
            }
        }
        // also refresh module_ui_btn too
        GameObject refGO2 = GameObject.Find("modules_box");
        // HUD buttons are matched by Unity's default clone name and restarted in "refresh" mode;
        // this is skipped while docked at a station.
        if (refGO2 != null && SHIP_is_docked_at_station == false)
        {
            foreach (Transform ui_btn in refGO2.transform)
            {
                if (ui_btn.gameObject.name == "list_module_component(Clone)")
                {
                    ui_btn.gameObject.GetComponent<list_module_script>().resetStart("refresh");
                }
            }
        }
    }

    // add unique items to scanned list
    public void addToscannedInventory(GameObject gameobject)
    {
        // Same effect as a List.Contains check before Add.
        bool go_exists = false;
        foreach (GameObject scanned_go in SHIP_scanned_objects_inventory)
        {
            if (scanned_go == gameobject)
            {
                go_exists = true;
                break;
            }
        }
        if (go_exists == false)
        {
            SHIP_scanned_objects_inventory.Add(gameobject);
        }
    }


    // update engine color, called by the module_engine itself
    public void updateEngineColor(Color newColor)
    {
        // Only stores the color; applying it is left to whoever reads the field.
        SHIP_engine_color = newColor;
    }

    // autopilot to an object
    public void autoPilotToTarget(GameObject ap_target)
    {
        // Sets only the autopilot target. The selected target is unchanged, and an active GPS
        // turns off on the next frame if this differs from its destination.
        SHIP_autopilot_target = ap_target;
        toggleAutopilot("on");
    }

    /// <summary>
    /// Spawns count copies of the chosen effect prefab at random vertices of the combined hull
    /// mesh, facing outward from the ship's center and parented to it. Each instance's timer is set
    /// to 10, and the prefab must have a ship_fx component.
    /// </summary>
    public void shipFX(int count, int prefab_id)
    {
        // Reading vertices copies the array on each call; the placeholder mesh added while
        // combining keeps it from being empty.
        Vector3[] vertices = GetComponent<MeshFilter>().mesh.vertices;
        for (int i = 0; i < count; i++)
        {
            int r = UnityEngine.Random.Range(0, vertices.Length);
            // Vertices are local to the ship, so they are converted to world space before
            // spawning.
            Vector3 v = transform.TransformPoint(vertices[r]);
            Quaternion rotation = Quaternion.LookRotation(v - transform.position);
            GameObject myObj = Instantiate(SHIP_fx[prefab_id], v, Quaternion.identity) as GameObject;
            myObj.transform.rotation = rotation;
            myObj.transform.SetParent(transform);
            myObj.GetComponent<ship_fx>().particle_system_timer = 10;
        }
    }

    /// <summary>
    /// Creates a drone owned by this ship. Saved drones pass their hp, energy and docked flag,
    /// while new launches pass hp 0 and mode "launch".
    /// </summary>
    public void launchDrone(int drone_id, float drone_hp, float drone_energy, bool is_docked, string raw_data, string mode)
    {
        // The drone's database level must not exceed the pilot's drone operation skill.
        if (GlobalDatabase.DBITEMS[drone_id].DBlevel <= GlobalVars.PLAYER_buff_drone_operation)
        {
            // A positive hp, meaning a restored drone, bypasses the drone limit; only new launches
            // are limited by SHIP_max_drones.
            if (GameObject.FindGameObjectsWithTag("DRONE").Length < GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_drones || drone_hp > 0)
            {
                // launch drone
                GameObject refGO = Instantiate(GlobalPrefabs.ITEMPF[2]);
                refGO.GetComponent<DRONE>().DRONE_raw_data = raw_data;
                refGO.GetComponent<DRONE>().DRONE_parent = gameObject;
                // Hp and energy are overridden only by positive values; otherwise the prefab's
                // defaults remain.
                if (drone_hp > 0)
                {
                    refGO.GetComponent<DRONE>().DRONE_hp = drone_hp;
                }
                if (drone_energy > 0)
                {
                    refGO.GetComponent<DRONE>().DRONE_energy = drone_energy;
                }
                if (is_docked == true)
                {
                    refGO.GetComponent<DRONE>().DRONE_is_docked = true;
                }
                if (mode == "launch")
                {
                    // Only a manual launch removes the drone item from cargo; loading from the
                    // ship file does not.
                    addToShipCargo(drone_id, -1);
                }

                // refresh the tactical overlay to show the new drone
                if (GlobalVars.PLAYER_tactical_overlay == true)
                {
                    MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
                }

                // Launch and bay notices are shown only for new launches, so loading saved drones
                // stays silent.
                if (drone_hp == 0)
                {
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", GlobalDatabase.DBITEMS[drone_id].DBname + " has been launched.", "The drone has been launched, and a command connection has been established.");
                }
            }
            else
            {
                if (drone_hp == 0)
                {
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", "Cannot Launch drone.", "Your ship does not have an available drone bay to control this drone.");
                }
            }
        }
        else
        {
            // The skill notice is shown for any mode, including drones restored while loading.
            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", "Failed to Launch Drone", "You do not have the required skills to control a level " + GlobalDatabase.DBITEMS[drone_id].DBlevel.ToString() + " drone. Your current have " + GlobalVars.PLAYER_buff_drone_operation.ToString() + " level(s) of Drone Operation trained.");
        }
    }

    // hotkeys
    public void hotkeyModuleToggle(int hotkey)
    {
        // Counts the HUD children in hierarchy order, skipping the lock button, so hotkey n
        // presses the nth module button. A number beyond the button count does nothing.
        int count = 0;
        foreach (Transform child in MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_modules_box.transform)
        {
            if (child.gameObject.name != "btn_lock_all")
            {
                count++;
                if (count == hotkey)
                {
                    child.gameObject.GetComponent<list_module_script>().clickModuleButton();
                    return;
                }
            }
        }
    }
}
