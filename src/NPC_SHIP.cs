/*
 * Runs one computer-controlled ship: an ordinary NPC, a raider, a law ship or a mercenary hired
 * into the player's fleet. Start sets defaults and calls LoadShipData, which builds the hull from
 * a text file, mounts modules and derives the stats. Update then regenerates energy and shield,
 * levels up, tracks mercenary morale and loyalty, handles death, and picks a destination from the
 * follow target, the target or thinkTaskAI. FixedUpdate turns the thrust mode and formation pull
 * that Update set into rigidbody forces. thinkTaskAI is a state machine over SHIP_task_at_hand and
 * the mode counters, and arrival handlers in Update advance it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System;
using System.IO.Compression;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Random = UnityEngine.Random;

public class NPC_SHIP : MonoBehaviour
{
	/// <summary>
	/// Fetched in Start from this object. Update reads its velocity for SHIP_speed, and FixedUpdate
	/// applies all thrust and formation forces to it.
	/// </summary>
	public Rigidbody SHIP_rigidbody;
	public GameObject list_npc_hud;

	/// <summary>
	/// Mount points read from MODSLOT lines in LoadShipData, indexed by the slot number in field 2.
	/// MODULE lines later place their module at the stored point, so a MODSLOT line must come
	/// before any MODULE line that uses its slot. Slot numbers above 49 fall outside these arrays.
	/// </summary>
	public Vector3[] SHIP_modslot_pos = new Vector3[50];
	public Vector3[] SHIP_modslot_rot = new Vector3[50];

	/// <summary>
	/// Filled by LoadShipData with the spawned module for each slot, at the same index as the slot
	/// position and rotation arrays.
	/// </summary>
	public GameObject[] SHIP_active_modules = new GameObject[50];
	public GameObject[] SHIP_passive_modules = new GameObject[50];
	/// <summary>
	/// Engine parts in the order their ITEM lines appear; SHIP_engine_slots is both the next free
	/// index and the count so far.
	/// </summary>
	public GameObject[] SHIP_engines = new GameObject[50];
	/// <summary>
	/// Free-text mode compared by exact string. The values this class reacts to are "Disabled",
	/// "Auto Mining", "Auto Patrol", "Auto Transport", "Auto Scan" and "Auto Crate". thinkTaskAI
	/// sets it back to "Disabled" when the ship lacks the capability for the chosen task or when
	/// the task runs out of work.
	/// </summary>
	public string SHIP_merc_autotask = "Disabled";
	/// <summary>
	/// LoadShipData and a positive swapMaterial id use element 0, and any other swapMaterial id
	/// uses element 1, so at least two entries are expected.
	/// </summary>
	public Material[] SHIP_material;
	public GameObject SHIP_pilot_cam;
	/// <summary>
	/// Particle prefabs spawned by shipFX. Update only asks for indices 0 and 1.
	/// </summary>
	public GameObject [] SHIP_fx;

	private float SHIP_collider_x;
	private float SHIP_collider_y;
	private float SHIP_collider_z;
	public string SHIP_filename;
	public string SHIP_icon_filename;
	public RawImage SHIP_icon;
	public string SHIP_data;
	/// <summary>
	/// Index into GlobalVars.PLAYER_factions. Start clamps it to 0..17 before looking up the
	/// faction name.
	/// </summary>
	public int SHIP_faction_id;

	public string SHIP_name;
	public string SHIP_type;
	public string SHIP_class;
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

	public float SHIP_base_scan_speed;
	public int SHIP_base_scan_max_targets;
	public float SHIP_base_scan_pulserange;
	public float SHIP_base_scan_pulsespeed;
	public float SHIP_base_price;
	public string SHIP_description;

	/// <summary>
	/// After loading, a white colour is replaced by the faction colour at 0.6 alpha, and raiders
	/// are forced to red.
	/// </summary>
	public Color SHIP_engine_color;

	public float SHIP_impact_resistance;
	public float SHIP_energy_resistance;
	public float SHIP_explosive_resistance;

	public string SHIP_module_list;
	public bool MISSION_npc;
	public int MISSION_key;
	public string MISSION_ship_owner;
	public string MISSION_mode;

	public string SHIP_pilot_face_1;
	public string SHIP_pilot_face_2;
	public bool SHIP_pilot_can_talk;
	public float SHIP_pilot_talk_timer;
	public float SHIP_pilot_hostile_timer;
	public int SHIP_pilot_dialog_id;
	public float SHIP_xp;
	public float SHIP_next_level_xp;
	public int SHIP_level;

	public int SHIP_raider_level;
	public float SHIP_raider_dmg_bonus;
	public float SHIP_morale;
	public float SHIP_loyalty;
	public float SHIP_payroll;
	public string SHIP_talent;
	public string SHIP_merc_status;
	public string SHIP_merc_location;

	public int SHIP_formation_id;
	public GameObject SHIP_formation_leader;
	public Vector3 SHIP_formation_position;
	public Vector3[] formation_broad;
	public Vector3[] formation_delta;
	public Vector3[] formation_wall;
	public Vector3[] formation_capital;

	/// <summary>
	/// One of "Neutral", "Aggressive" or "Evasive". Update uses it to decide how a merc reacts to
	/// the player's target and to being attacked. takeDamage switches civilians to "Aggressive"
	/// once a raider hits them, and undocking sets non-mercs back to "Neutral".
	/// </summary>
	public string SHIP_tactics;

	public float SHIP_level_progression;

	public float SHIP_shield;
	public float SHIP_max_shield;
	public float SHIP_armor;
	public float SHIP_max_armor;
	public float SHIP_energy;
	public float SHIP_max_energy;
	public float SHIP_cargo;
	public float SHIP_max_cargo;
	public float SHIP_speed;
	/// <summary>
	/// Starts at the file's base speed. Update raises it to the current speed whenever the ship
	/// goes faster, so it holds the highest speed seen.
	/// </summary>
	public float SHIP_max_speed;
	public float SHIP_max_turn;
	public float SHIP_thrust;
	public float SHIP_max_thrust;
	public float SHIP_mass;
	public float SHIP_turntilt;
	public float SHIP_lifesupport;
	public float SHIP_engine_burn;
	public float SHIP_max_lifesupport;
	public float SHIP_recharge;
	public float SHIP_shield_recharge;
	public float SHIP_scan_speed;
	public int SHIP_scan_max_targets;
	public float SHIP_scan_pulserange;
	public float SHIP_scan_pulsespeed;
	public int SHIP_target_count;
	public int SHIP_max_target_count;

	/// <summary>
	/// Recomputed as shield plus armor every frame and after every hit. The ship dies in Update
	/// once that sum is zero or below.
	/// </summary>
	public float SHIP_hp;
	public float SHIP_max_hp;
	public string SHIP_owner;
	public string SHIP_faction;

	public string SHIP_scripting_filename;
	public int SHIP_scripting_id;
	public GameObject SHIP_target;
	public GameObject SHIP_follow_target;
	public GameObject SHIP_autopilot_target;
	public GameObject SHIP_offender;

	/// <summary>
	/// Counted down by Update. While it is above zero, FixedUpdate applies no thrust. thinkTaskAI
	/// sets it to 2 after most job hand-offs, so the ship pauses before the next leg.
	/// </summary>
	public float SHIP_wait_timer;
	/// <summary>
	/// Scaled seconds since the last periodic re-plan. Update calls thinkTaskAI when it passes
	/// SHIP_max_timer, which is 60 from Start.
	/// </summary>
	public float SHIP_timer;
	public float SHIP_max_timer;
	public bool SHIP_is_dying;

	public bool SHIP_autopilot;
	public bool SHIP_autotarget;
	public bool SHIP_autodock;
	public bool SHIP_autowarp;
	public bool SHIP_autoscan;

	public bool SHIP_is_thrusting;
	public bool SHIP_is_recharging;
	public bool SHIP_is_attacking;
	public bool SHIP_is_mining;
	public bool SHIP_is_transporting;
	/// <summary>
	/// Small integer stage counters that thinkTaskAI and the arrival checks in Update step through.
	/// resetAI puts the transport, crate and scan stages back to 0.
	/// </summary>
	public int SHIP_patrol_mode;
	public float patrol_timer;
	public int SHIP_transport_mode;
	public int SHIP_scan_mode;
	public int SHIP_crate_collect_mode;
	public int SHIP_warpgate_mode;
	public bool SHIP_is_warping;
	public bool SHIP_is_scanning;
	public bool SHIP_is_docking;
	public bool SHIP_is_launching;
	public bool SHIP_attack_pass;
	public bool SHIP_is_mining_capable;
	public bool SHIP_is_combat_capable;
	public bool SHIP_is_transport_capable;
	public bool SHIP_is_scan_capable;
	public bool SHIP_is_crate_collect_capable;
	public bool SHIP_is_retreating;
	public bool SHIP_is_retreating_to_station;

	public bool SHIP_is_cloaked;
	/// <summary>
	/// -1 means no assigned war. Any other value marks the ship hostile at load, makes thinkTaskAI
	/// treat ships of that faction as war targets, and stops lawEnforcementCheck from calling law
	/// ships.
	/// </summary>
	public int SHIP_war_faction_id = -1;
	public bool SHIP_is_law;
	public bool SHIP_is_merc;
	public bool SHIP_is_raider;
	public bool SHIP_is_hostile;
	public bool SHIP_is_friend;
	public bool SHIP_is_afterburner;
	public bool SHIP_is_shift_afterburner;
	public bool SHIP_is_selected_merc;
	public bool SHIP_is_formation_locked;
	public bool SHIP_is_dead;

	/// <summary>
	/// When any entry is non-null, thinkTaskAI's MINE branch sends the miner to the first live
	/// entry instead of the nearest resource.
	/// </summary>
	public List<GameObject> SHIP_event_targets = new List <GameObject>();

	public float SHIP_afterburner;

	public int SHIP_engine_slots;
	public GameObject[] SHIP_attacked_by_list = new GameObject[10];

	/// <summary>
	/// Cargo held as database items. addToShipCargo recomputes SHIP_cargo as the sum of size times
	/// quantity over this list, and LoadShipData locks every starting item.
	/// </summary>
	public List<DATABASE_ITEM> NPC_cargo_inventory = new List<DATABASE_ITEM>();

	/// <summary>
	/// Heading the ship turns toward. It is kept between frames, so when a heading vector is zero,
	/// which LookRotation cannot use, the previous heading stays in place.
	/// </summary>
	private Quaternion targetRotation;

	public GameObject NEAREST_star;
	public Vector3 SHIP_new_location;
	public Vector3 SHIP_attackpass_location;
	public Vector3 SHIP_start_position;
	public GameObject SHIP_attacking_target;
	public float SHIP_attack_pass_timer;
	public string SHIP_task_at_hand;

	/// <summary>
	/// Scratch list that is rebuilt on every useBomb call.
	/// </summary>
	public List<int> available_bombs = new List<int>();


	public GameObject SHIP_attacked_by;
	public string make_ship_filename;

	/// <summary>
	/// Set by Update to "FORWARD", "SLOW" or an empty string. FixedUpdate only pushes for the first
	/// two.
	/// </summary>
	public string SHIP_thrust_mode;

	private GameObject fleet_panel;
	private float SHIP_dmg_taken;
	private float double_click_timer;

	/// <summary>
	/// Distance to SHIP_new_location, recomputed each frame. It is replaced by the raycast hit
	/// distance when the target is straight ahead, and capped at 1000 by the afterburner check. It
	/// selects the thrust bands and scales the SLOW force.
	/// </summary>
	public float SHIP_path_distance;
	private RaycastHit SHIP_path_hit;
	private Ray SHIP_path_ray;

	private float fx_timer;
	private float xp_timer;

	/// <summary>
	/// Frame time scaled by the world game speed. Every timer, regen and thrust step in this class
	/// uses it, so a game speed of 0 freezes them all. FixedUpdate reuses whatever value the last
	/// Update stored.
	/// </summary>
	public float GAMETIMER;
	/// <summary>
	/// While above zero, FixedUpdate applies no thrust and counts it down.
	/// </summary>
	public float ECMTIMER_web;
	public ParticleSystem SHIP_cloak_fx;
	/// <summary>
	/// While above zero on a non-mission ship, Update keeps SHIP_is_cloaked set and counts it down.
	/// </summary>
	public float CLOAKTIMER;
	public float REMINDTIMER;
	/// <summary>
	/// Strength of the pull toward the formation slot. Update sets it for mercs following the
	/// player, and FixedUpdate multiplies it by the game speed. A value of 0 lets the ship fly on
	/// its own thrust.
	/// </summary>
	private float formation_gravity;

	public float SHIP_target_distance;

	public bool SHIP_is_warteam_a;
	public bool SHIP_is_warteam_b;

	/// <summary>
	/// Resets runtime state before LoadShipData, so any level, xp, morale, loyalty, payroll or
	/// talent lines in the ship file override these defaults. The talk timer is zeroed first, so
	/// the 300 that LoadShipData gives raiders survives. The flags set after the call are never
	/// read from the file.
	/// </summary>
	private void Start ()
	{
		SHIP_thrust = 0;
		SHIP_max_timer = 60.0f;
		SHIP_is_dying = false;

		SHIP_rigidbody = GetComponent<Rigidbody> ();
		SHIP_afterburner = 4.0f;
		SHIP_level_progression = 0.1618f;
		SHIP_level = 1;
		SHIP_xp = 0;
		SHIP_dmg_taken = 0;
		// Default threshold of 1000 for level 1. From the second level on, Update's level-up
		// formula replaces it.
		SHIP_next_level_xp = SHIP_level * 1000;
		SHIP_morale = 1f;
		SHIP_loyalty = 1f;
		SHIP_talent = "none";
		SHIP_payroll = 1f;
		SHIP_formation_position = Vector3.zero;
		SHIP_tactics = "Neutral";
		SHIP_hp = 420;
		SHIP_pilot_talk_timer = 0;
		SHIP_pilot_hostile_timer = 0f;
		SHIP_pilot_can_talk = false;
		SHIP_is_formation_locked = false;

		SHIP_target_distance = 0f;

		LoadShipData ();
		// LoadShipData already assigned this same base mass to the rigidbody.
		SHIP_rigidbody.mass = SHIP_base_mass;
		SHIP_is_afterburner = false;
		SHIP_is_shift_afterburner = false;
		SHIP_autopilot = true;
		SHIP_autotarget = false;
		SHIP_autodock = false;
		SHIP_autowarp = false;
		SHIP_autoscan = false;

		SHIP_is_thrusting = false;
		SHIP_autopilot_target = null;
		SHIP_is_attacking = false;
		SHIP_is_mining = false;
		SHIP_is_transporting = false;
		SHIP_patrol_mode = 0;
		SHIP_transport_mode = 0;
		SHIP_scan_mode = 0;
		SHIP_crate_collect_mode = 0;
		SHIP_warpgate_mode = 0;
		SHIP_is_warping = false;
		SHIP_is_scanning = false;
		SHIP_is_docking = false;
		SHIP_is_launching = false;
		SHIP_attack_pass = false;
		SHIP_attack_pass_timer = 5f;
		SHIP_is_retreating = false;
		SHIP_is_retreating_to_station = false;

		fleet_panel = GameObject.Find( "panel_SHIP_FLEET" );

		// The clamp keeps the faction index within 0..17 for this lookup and for every later
		// PLAYER_factions access keyed on it.
		SHIP_faction_id = Mathf.Clamp( SHIP_faction_id, 0, 17 );
		SHIP_faction = GlobalVars.PLAYER_factions [SHIP_faction_id].FACTIONname;

		ECMTIMER_web = 0;
		SHIP_task_at_hand = "none";
	}

	/// <summary>
	/// Runs the per-frame simulation in this order: bookkeeping and regen, level-up, then either
	/// the living-ship branch or the death branch. The death branch destroys the object and
	/// returns. After that come navigation, steering, arrival handlers, merc formation pull and
	/// timers. A dead ship returns at once, so nothing runs on it in the frames before Destroy
	/// takes effect.
	/// </summary>
	public void Update ()
	{
		if ( SHIP_is_dead )
			return;

		GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

		SHIP_speed = SHIP_rigidbody.velocity.magnitude;
		if ( SHIP_max_speed < SHIP_speed )
			SHIP_max_speed = SHIP_speed;

		// A faction score under -1.5 forces hostility every frame. The hostile timer below can
		// clear the flag, but it is set again on the next frame until the score recovers.
		if ( GlobalVars.PLAYER_factions [SHIP_faction_id].FACTIONscore < -1.5f )
		{
			SHIP_is_hostile = true;
			SHIP_pilot_can_talk = false;
		}

		// Talking is allowed once the talk timer runs out, provided the ship is neither hostile
		// nor law. The timer is then pinned at 0 rather than going further negative.
		SHIP_pilot_talk_timer -= GAMETIMER;
		if ( SHIP_pilot_talk_timer <= 0f && !SHIP_is_hostile && !SHIP_is_law )
		{
			SHIP_pilot_can_talk = true;
			SHIP_pilot_talk_timer = 0f;
		}
		else
			SHIP_pilot_can_talk = false;

		// Mission ships may talk whenever the talk timer has run out, even when they are hostile
		// or law, because this check overrides the one above.
		if ( MISSION_npc && SHIP_pilot_talk_timer <= 0 )
			SHIP_pilot_can_talk = true;

		// Hostility wears off when SHIP_pilot_hostile_timer runs out. The timer is stored at 0, so
		// if the flag is later set without a new timer, it clears on the next frame.
		if ( SHIP_is_hostile )
		{
			SHIP_pilot_hostile_timer -= GAMETIMER;
			if ( SHIP_pilot_hostile_timer <= 0 )
			{
				SHIP_is_hostile = false;
				SHIP_pilot_hostile_timer = 0.0f;
			}
		}


		// Energy and shield regenerate linearly per scaled second and snap to their maximum once
		// reached. One frame can overshoot the cap by a single step before the next frame clamps
		// it.
		float REGGEN = GAMETIMER * SHIP_recharge; //Reactor Recharge
		if ( SHIP_energy < SHIP_max_energy )
			SHIP_energy += REGGEN;
		else
			SHIP_energy = SHIP_max_energy;

		if ( SHIP_shield < SHIP_max_shield )
			SHIP_shield += (SHIP_shield_recharge * GAMETIMER);
		else
			SHIP_shield = SHIP_max_shield;

		// Only one level is gained per frame, because the threshold is subtracted once. Example
		// with SANDBOX_merc_level_progression 1, reaching level 2: the next threshold is 2*500 +
		// 500 = 1500. Base thrust 100 becomes 100 + 100*0.02 + 2 = 104. Max cargo 200 becomes 219,
		// max energy 100 becomes 109, max armor 100 becomes 106 and max shield 100 becomes 110.
		if ( SHIP_xp >= SHIP_next_level_xp )
		{
			// At level 100 the xp is still consumed in threshold-sized steps, but no stats change.
			if ( SHIP_level < 100 )
			{
				SHIP_xp -= SHIP_next_level_xp;
				SHIP_level++;
				SHIP_next_level_xp = SHIP_level * 500 + ( 500f * (float)GlobalVars.SANDBOX_merc_level_progression );
				SHIP_level_progression = (float)GlobalVars.SANDBOX_merc_level_progression;

				SHIP_base_thrust += SHIP_base_thrust * ( SHIP_level_progression * 0.02f) + 2;
				// Thrust is kept within 10..1000. SHIP_max_thrust is set to the full base thrust
				// here, whereas LoadShipData set it to 75% of base.
				SHIP_base_thrust = Mathf.Clamp( SHIP_base_thrust, 10.0f, 1000.0f );
				SHIP_max_thrust = SHIP_base_thrust;
				SHIP_max_cargo += SHIP_max_cargo * ( SHIP_level_progression * 0.05f ) + 9;
				SHIP_max_energy += SHIP_max_energy * ( SHIP_level_progression * 0.04f ) + 5;
				SHIP_max_armor += SHIP_max_armor * ( SHIP_level_progression * 0.03f ) + 3;
				SHIP_max_shield += SHIP_max_shield * ( SHIP_level_progression * 0.03f ) + 7;

				if ( SHIP_is_merc )
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify( "level_adjusted.png", SHIP_owner + " has gain a level of experience. ", "The mercenary stats have been increased as a result of this achievement. Their ship has been also been upgraded to better suit a merc of this level." );
			}
			else
				SHIP_xp -= SHIP_next_level_xp;
		}



		// Recomputed before the alive check, so the regen applied above counts toward survival
		// this frame.
		SHIP_hp = SHIP_shield + SHIP_armor;

		if ( SHIP_hp > 0 )
		{
			// Every SHIP_max_timer scaled seconds a non-merc re-plans, unless the player is
			// docked. The timer is reset either way.
			SHIP_timer += GAMETIMER;
			if ( SHIP_timer > SHIP_max_timer )
			{
				if ( !GlobalVars.PLAYER_isdocked && !SHIP_is_merc )
					thinkTaskAI();

				SHIP_timer = 0;
			}


			// Below a quarter of max hp (for example under 100 of 400), a non-raider flags a
			// retreat and re-plans every frame, which points it at the nearest station. A raider
			// only has its re-plan timer held at zero and keeps to its current task.
			if ( SHIP_hp < ( SHIP_max_hp / 4 ) )
			{
				if ( !SHIP_is_raider )
				{
					SHIP_timer = 0;
					SHIP_is_retreating_to_station = true;

					if ( !GlobalVars.PLAYER_isdocked )
					{
						thinkTaskAI();
					}
				}
				else
					SHIP_timer = 0;
			}

			// While the player is docked, mercs are kept at full energy, shield and armor.
			if ( SHIP_is_merc && GlobalVars.PLAYER_isdocked )
			{
				SHIP_energy = SHIP_max_energy;
				SHIP_shield = SHIP_max_shield;
				SHIP_armor = SHIP_max_armor;
			}


			// Every 10 scaled seconds, damage effects are spawned according to how low hp is. The
			// tiers add up: under one eighth of max hp a check spawns 1+2+2, so five of effect 0
			// and five of effect 1.
			fx_timer -= GAMETIMER;
			if ( fx_timer <= 0 )
			{
				fx_timer = 10f;

				if ( SHIP_hp < ( SHIP_max_hp / 2 ) )
				{
					shipFX( 1, 0 );
					shipFX( 1, 1 );
				}
				if ( SHIP_hp < ( SHIP_max_hp / 4 ) )
				{
					shipFX( 2, 0 );
					shipFX( 2, 1 );
				}
				if ( SHIP_hp < ( SHIP_max_hp / 8 ) )
				{
					shipFX( 2, 0 );
					shipFX( 2, 1 );
				}
			}

			if ( CLOAKTIMER > 0 && !MISSION_npc )
			{
				SHIP_is_cloaked = true;
				CLOAKTIMER -= GAMETIMER;
			}
			else
				SHIP_is_cloaked = false;

			if ( SHIP_is_merc )
			{
				// One tick per scaled second is worth 1 xp. A tick adds 5 more when the merc has a
				// target and is attacking, mining, transporting or scanning, and 3 more when an
				// autotask is set, so at most 9 xp per second.
				xp_timer -= GAMETIMER;
				if ( xp_timer <= 0 )
				{
					xp_timer = 1f;
					SHIP_xp += 1f;

					if ( SHIP_target != null )
					{
						if ( SHIP_is_attacking || SHIP_is_mining || SHIP_is_transporting || SHIP_is_scanning )
							SHIP_xp += 5f;
					}

					if ( SHIP_merc_autotask != "Disabled" )
						SHIP_xp += 3f;
				}

				// Each talent adds morale only while its matching activity runs, at 0.001 per
				// scaled second times the loyalty bonus. Support gains at all times, and any
				// autotask adds a further 0.0001.
				if ( SHIP_talent == "Mining" && SHIP_is_mining )
					SHIP_morale += ( 0.001f * GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_bonus );
				if ( SHIP_talent == "Support" )
					SHIP_morale += ( 0.001f * GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_bonus );
				if ( SHIP_talent == "Recon" && SHIP_is_scanning )
					SHIP_morale += ( 0.001f * GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_bonus );
				if ( SHIP_talent == "Transport" && SHIP_is_transporting )
					SHIP_morale += ( 0.001f * GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_bonus );
				if ( SHIP_talent == "Combat" && SHIP_is_attacking )
					SHIP_morale += ( 0.001f * GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_bonus );

				if ( SHIP_merc_autotask != "Disabled" )
					SHIP_morale += ( 0.0001f * GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_bonus );

				// Morale is held within 0..1 before the loyalty update reads it.
				SHIP_morale = Mathf.Clamp( SHIP_morale, 0, 1f );
				if ( !SHIP_is_friend )
				{
					// Morale and loyalty drift only while the player is undocked. Morale loses
					// 0.00001 per scaled second times SANDBOX_merc_loyalty_drain.
					if ( !GlobalVars.PLAYER_isdocked )
					{
						//These block are the loyalty functions for the mercenaries based on morale
						if ( SHIP_morale > 0 )
							SHIP_morale -= GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_drain * 0.00001f;

						// Morale above 0.5 raises loyalty and morale below 0.5 lowers it, both
						// scaled by SANDBOX_merc_loyalty_drain; at exactly 0.5 loyalty stays put.
						// With drain 1 and morale 0.4, loyalty falls by 0.000035 per scaled
						// second, so a full 1.0 takes about 28,600 scaled seconds to reach zero.
						if ( SHIP_morale > 0.50f )
							SHIP_loyalty += GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_drain * 0.000025f;
						else if ( SHIP_morale > 0.75f )
							SHIP_loyalty += GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_drain * 0.00003f;
						else if ( SHIP_morale < 0.5f )
							SHIP_loyalty -= GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_drain * 0.000035f;
						else if ( SHIP_morale < 0.25f )
							SHIP_loyalty -= GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_drain * 0.00004f;
					}

					// The merc quits. The player pays a severance of level*1000 reduced by
					// PLAYER_buff_merc_cost: level 3 with a 0.2 buff costs 3000 - 600 = 2400
					// credits. The merc's faction standing drops by level*0.04 (0.12 here),
					// clamped to -10..10. The fleet entry for this object is removed, and the ship
					// stays in space as a non-merc.
					if( SHIP_loyalty < 0f )
					{
						string MERC_FACTION_NAME = GlobalVars.PLAYER_factions [SHIP_faction_id].FACTIONname;
						float PAYOUT = ( ( SHIP_level * 1000 ) - ( GlobalVars.PLAYER_buff_merc_cost * ( SHIP_level * 1000 ) ) );
						float HAWK_RATING = ( SHIP_level * 0.04f );

						GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore-=HAWK_RATING;
						GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore = Mathf.Clamp(GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore,-10f,10f);
						GlobalVars.PLAYER_credits -= PAYOUT;

						PLAYER_FLEET MERC_SHIP_FLEET = null;
						// Finds the fleet record whose game object is this ship. If none matches,
						// Remove receives null and the list is unchanged.
						foreach ( PLAYER_FLEET PLF in GlobalVars.PLAYER_fleet )
						{
							if ( PLF.FLEETgameobject == gameObject )
							{
								MERC_SHIP_FLEET = PLF;
								break;
							}
						}
						GlobalVars.PLAYER_fleet.Remove (MERC_SHIP_FLEET);

						GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
						MSGBOX.SetActive(true);
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "A Mercenary has abandoned the fleet.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = SHIP_owner + " was not happy at all with your leadership and has decided to go separate ways. They have taken with them " + PAYOUT.ToString("n0") + " credits as severance. Your faction standing with the " + MERC_FACTION_NAME + " faction has dropped by " + HAWK_RATING.ToString() + " points.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "merc_quit.png";
						MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();

						// Clearing the flag keeps the merc-only branches from running for this
						// ship from here on.
						SHIP_is_merc = false;

						GameObject FLEET_PANEL = GameObject.Find ("panel_SHIP_FLEET");
						if (FLEET_PANEL != null)
						{
							FLEET_PANEL.GetComponent<PANEL_fleet> ().loadFleetList ();
						}

					}else if ( !SHIP_is_friend && SHIP_loyalty >= 0.99f ) {
						// Loyalty at 0.99 or more turns the merc into a friend. Loyalty and morale
						// are set to 1 and payroll to 0, and after that only the friend branch
						// below adjusts them.
						SHIP_loyalty = 1f;
						SHIP_morale = 1f;
						SHIP_payroll = 0f;
						SHIP_is_friend = true;
						GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
						MSGBOX.SetActive(true);
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "A Mercenary has befriended you.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = SHIP_owner + " has is very impressed with your leadership. They have offered to join your fleet permenantly, and will no longer require payment. Their loyalty and morale will always recharge to 100%";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "merc_friend.png";
						MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();

					}
				}else{
					// In the friend branch, loyalty and morale only rise, at 0.00002 per scaled
					// second times the loyalty bonus, and both are clamped to 0..1.
					SHIP_loyalty += GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_bonus * 0.00002f;
					SHIP_morale += GAMETIMER * GlobalVars.SANDBOX_merc_loyalty_bonus * 0.00002f;

					SHIP_loyalty = Mathf.Clamp( SHIP_loyalty, 0, 1f );
					SHIP_morale = Mathf.Clamp( SHIP_morale, 0, 1f );
				}
			}
		}
		else if ( SHIP_hp <= 0 && !SHIP_is_dead ) //Ship died unfortunatly
		{
			// Marking the ship dead first makes the early return at the top of Update skip this
			// object on any frame before Destroy removes it.
			SHIP_is_dead = true;
			GameObject SHIP_BOOM = (GameObject)Instantiate( GlobalPrefabs.FX_explosion[3] );
			SHIP_BOOM.transform.position = gameObject.transform.position;
			Destroy( SHIP_BOOM, 13f );

			// The defaults cover any class not listed: two drops of value 1 from a single material
			// id. Example Cruiser: ten drops, each picking material id 20, 21 or 22 (the upper
			// bound of the integer Range is exclusive), each with a maximum value of 3.
			int LOOP_MEDIUM = 1;
			int LOOP_LOOP = 2;
			float RESOURCE_VALUE = 1;

			if( SHIP_class == "Shuttle" )
			{
				LOOP_LOOP = 2;
				RESOURCE_VALUE = 1;
				LOOP_MEDIUM = 1;
			}
			if( SHIP_class == "Escort" )
			{
				LOOP_LOOP = 4;
				RESOURCE_VALUE = 2;
				LOOP_MEDIUM = 1;
			}
			if( SHIP_class == "Utility" )
			{
				LOOP_LOOP = 5;
				RESOURCE_VALUE = 2;
				LOOP_MEDIUM = 2;
			}
			if( SHIP_class == "Frigate" )
			{
				LOOP_LOOP = 8;
				RESOURCE_VALUE = 3;
				LOOP_MEDIUM = 2;
			}
			if( SHIP_class == "Cruiser" )
			{
				LOOP_LOOP = 10;
				RESOURCE_VALUE = 3;
				LOOP_MEDIUM = 3;
			}
			if( SHIP_class == "Carrier" )
			{
				LOOP_LOOP = 15;
				RESOURCE_VALUE = 5;
				LOOP_MEDIUM = 3;
			}


			for ( int o = 0; o < LOOP_LOOP; o++ )
			{
				// Each drop reads the database row for the chosen id, split on ';'. Rows with
				// fewer than 21 fields are skipped, because field 20 is read. Field 9 picks the
				// resource prefab, and the remaining fields fill in the resource's identity and
				// growth data.
				int SELECT_MAT_ID = Random.Range (20, 20 + LOOP_MEDIUM);

				string[] fmat = GlobalDatabase.DBITEMS [SELECT_MAT_ID].DBrawdata.Split (';');
				if (fmat.Length >= 21)
				{
					int MAT_DROP_ID = int.Parse (fmat [9]);
					GameObject RES_DROP = (GameObject)Instantiate ( GlobalPrefabs.ITEM_resources [ MAT_DROP_ID ], transform.position, Quaternion.identity);
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_line_id = 0;
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_max_value = RESOURCE_VALUE;
					// The value falls between half the maximum plus one and the maximum plus one,
					// for example 2.5 to 4 when RESOURCE_VALUE is 3.
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_value = Random.Range (RESOURCE_VALUE / 2f, RESOURCE_VALUE) + 1f;
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_id = int.Parse (fmat [1]);
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_name = fmat [2];
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_icon = fmat [6];
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_type = fmat [11];
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_class = fmat [3];
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_subclass =fmat [20];
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_level = int.Parse (fmat [10]);
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_base_harvestability = float.Parse (fmat [15]);
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_can_grow = bool.Parse (fmat [16]);
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_grow_rate = float.Parse (fmat [17]);
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_grow_value = float.Parse (fmat [18]);
					RES_DROP.GetComponent<RESOURCE> ().RESOURCE_items = fmat [19];
				}
			}

			// When the player's ship was the last attacker of a non-raider with a faction id above
			// 0, standing with that faction drops by a quarter of SANDBOX_npc_fdrop_kill, clamped
			// to -10..10. Both the cargo crate and a loot crate are dropped.
			if ( SHIP_attacked_by != null && SHIP_attacked_by.tag == "SHIP" && !SHIP_is_raider && SHIP_faction_id > 0 )
			{
				GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore -= (GlobalVars.SANDBOX_npc_fdrop_kill * 0.25f);
				GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore = Mathf.Clamp(GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore,-10f,10f);

				PANEL_notify.GO.GetComponent<PANEL_notify> ().addNotify ("notify_npc_kill.png", SHIP_name + " has been destroyed.", SHIP_owner + " has given up the ghost. With the destruction of the " + SHIP_name + ", the pilot vowed to stay behind with his robot crew." );

				GlobalVars.PLAYER_stats [59].STATpoints++;
				dropCargo ();
				dropLoot ();
			}else if ( SHIP_attacked_by != null && SHIP_attacked_by.tag == "SHIP" && SHIP_is_raider || SHIP_attacked_by != null && SHIP_attacked_by.tag == "NPC_SHIP" && SHIP_attacked_by.GetComponent<NPC_SHIP> ().SHIP_is_merc && SHIP_is_raider ) { //was this ship a raider?
				// Reached when a raider was last hit by the player's ship or by a merc. Unless the
				// sector is a wormhole, the sector's faction (SECfid minus one as the index) gains
				// a quarter of SANDBOX_npc_fdrop_kill. Only a loot crate drops, not the cargo
				// crate.
				GlobalVars.PLAYER_stats [60].STATpoints++;
				float RAT = (GlobalVars.SANDBOX_npc_fdrop_kill*0.25f);

				if ( !GlobalVars.SECTOR_is_wormhole )
				{
					int REP_RAIDERS_SECTOR_INDEX = GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECfid - 1;
					GlobalVars.PLAYER_factions[REP_RAIDERS_SECTOR_INDEX].FACTIONscore += RAT;
					GlobalVars.PLAYER_factions[REP_RAIDERS_SECTOR_INDEX].FACTIONscore = Mathf.Clamp(GlobalVars.PLAYER_factions[REP_RAIDERS_SECTOR_INDEX].FACTIONscore,-10f,10f);
				}

				PANEL_notify.GO.GetComponent<PANEL_notify> ().addNotify ("notify_raider_kill.png", "The raider " + SHIP_owner + " has been dispatched." , "The lowly criminal will not be bother anyone any longer. With the destruction of his stolen " + SHIP_name + ", all that remains is his memory. The "  + GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECfaction + " rating has raised +" + RAT.ToString("F2"));
				dropLoot ();
			}


			// A mission ship is matched to the player's missions by MISSION_key. This ship's
			// MISSION_mode decides what its death means for that mission.
			if (MISSION_npc)
			{
				foreach (PLAYER_MISSION PM in GlobalVars.PLAYER_missions)
				{
					if (PM.MISSIONkey == MISSION_key && MISSION_mode == "KILL_PILOT")
					{
						PM.MISSIONcomplete = true;
						PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objectives Complete", PM.MISSIONtitle);
						GlobalVars.PLAYER_stats [36].STATpoints++;
						break;
					}

					// Only the first kill, while the objective is still 0, spawns the recovery
					// crate. MISSIONdata split on '#' gives the item id at index 7 and the
					// quantity at index 6.
					if (PM.MISSIONkey == MISSION_key && MISSION_mode == "KILL_RECOVER")
					{
						if (PM.MISSIONobjective == 0)
						{
							PM.MISSIONobjective = 1;
							GameObject MISSION_CRATE = (GameObject)Instantiate(GlobalPrefabs.ITEMPF[7], gameObject.transform.position, Quaternion.identity);
							MISSION_CRATE.GetComponent<CRATE>().CRATE_name = SHIP_owner + " Crate ID:" + Random.Range(10000f, 99999f).ToString("F2");
							MISSION_CRATE.GetComponent<CRATE>().CRATE_faction = GlobalVars.PLAYER_factions[PM.MISSIONfactionid].FACTIONname;
							MISSION_CRATE.GetComponent<CRATE>().MISSION_obj = true;
							MISSION_CRATE.GetComponent<CRATE>().MISSION_key = MISSION_key;
							MISSION_CRATE.GetComponent<CRATE>().MISSION_crate_owner = SHIP_owner;

							MISSION_CRATE.GetComponent<CRATE>().CRATE_inventory.Clear();
							string[] MISSION_CARGO_RAW = PM.MISSIONdata.Split('#');
							MISSION_CRATE.GetComponent<CRATE>().CRATE_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[int.Parse(MISSION_CARGO_RAW[7])].DBrawdata, int.Parse(MISSION_CARGO_RAW[6]), 0f, ""));
							GlobalVars.PLAYER_stats [37].STATpoints++;
							break;
						}
					}

					// Each kill with this key bumps the counter. The mission completes when the
					// counter equals the target count in field 3 of MISSIONdata, for example on
					// the fifth kill when field 3 is 5.
					if (PM.MISSIONkey == MISSION_key && MISSION_mode == "KILL_RAIDERS")
					{
						PM.MISSIONobjective += 1;
						string[] MRAW = PM.MISSIONdata.Split('#');
						if (PM.MISSIONobjective == int.Parse(MRAW[3]) )
						{
							PM.MISSIONcomplete = true;
							PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objectives Complete", PM.MISSIONtitle);
							GlobalVars.PLAYER_stats [36].STATpoints++;
							break;
						}
					}

					if (PM.MISSIONkey == MISSION_key && MISSION_mode == "CHAT_PILOT")
					{
						PM.MISSIONcomplete = true;
						PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objectives Complete", PM.MISSIONtitle);
						break;
					}
				}

				// Refreshes the mission list only if the mission panel currently exists.
				GameObject MISSION_PANEL = GameObject.Find ("panel_MISSIONS");
				if (MISSION_PANEL != null)
				{
					MISSION_PANEL.GetComponent<stats_mission_box_script>().scrollMissions (0);
				}
			}

			// The player pays funeral costs of level*500 reduced by the merc cost buff: level 4
			// with a 0.25 buff costs 2000 - 500 = 1500 credits. Standing with the merc's faction
			// drops by SANDBOX_merc_death_faction_penalty*0.001, and the fleet entry is removed as
			// in the quitting case.
			if ( SHIP_is_merc )
			{
				string MERC_FACTION_NAME = GlobalVars.PLAYER_factions [SHIP_faction_id].FACTIONname;
				float PAYOUT = ( ( SHIP_level * 500 ) - ( GlobalVars.PLAYER_buff_merc_cost * ( SHIP_level * 500) ) );
				float REPUTATION_COST = (float)GlobalVars.SANDBOX_merc_death_faction_penalty * 0.001f;

				GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore-=REPUTATION_COST;
				GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore = Mathf.Clamp(GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONscore,-10f,10f);
				GlobalVars.PLAYER_credits -= PAYOUT;

				PLAYER_FLEET MERC_SHIP_FLEET = null;
				foreach ( PLAYER_FLEET PLF in GlobalVars.PLAYER_fleet )
				{
					if ( PLF.FLEETgameobject == gameObject )
					{
						MERC_SHIP_FLEET = PLF;
						break;
					}
				}
				GlobalVars.PLAYER_fleet.Remove (MERC_SHIP_FLEET);


				GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX.SetActive(true);
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "A Mercenary has been killed.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "According to their contract, you are responsible for paying the funeral costs. The total expense comes to " + PAYOUT.ToString("n0") + " credits. Friends and family back home are not happy about " + SHIP_owner + "'s death and hold you personally responsible, Your faction standing with the " + MERC_FACTION_NAME + " faction has dropped by " + REPUTATION_COST.ToString() + " points.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "merc_dead.png";
				MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();

				GameObject FLEET_PANEL = GameObject.Find ("panel_SHIP_FLEET");
				if (FLEET_PANEL != null)
				{
					FLEET_PANEL.GetComponent<PANEL_fleet> ().loadFleetList ();
				}
			}

			// The object is destroyed and the method returns, so no navigation runs for a dead
			// ship this frame.
			Destroy (gameObject);
			return;
		}

		SHIP_path_distance = Vector3.Distance (SHIP_new_location, transform.position); //Update this distances between the new ship location and the position of the ship

		// By operator precedence this reads as (autopilot on and player undocked) or (player
		// docked and this ship is a merc).
		if ( SHIP_autopilot && !GlobalVars.PLAYER_isdocked || GlobalVars.PLAYER_isdocked && SHIP_is_merc )
		{
			// Mercs with no autotask that are not retreating take orders from their tactics,
			// provided the player's ship exists.
			if ( SHIP_is_merc && GlobalGUIVars.SHIP_gameobject != null && SHIP_merc_autotask == "Disabled" && !SHIP_is_retreating_to_station )
			{
				// Evasive drops any attacker and follows the player without fighting.
				if ( SHIP_tactics == "Evasive" )
				{
					SHIP_attacked_by = null;
					SHIP_follow_target = GlobalGUIVars.SHIP_gameobject;
					SHIP_is_attacking = false;
				}
				else if ( SHIP_tactics == "Neutral" )
				{
					// Neutral follows the player and copies the player's target when it suits the
					// merc: a resource for a mining-capable ship, or an active NPC ship for a
					// combat-capable one.
					SHIP_follow_target = GlobalGUIVars.SHIP_gameobject;
					if ( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_target != null )
					{
						if ( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_target.tag == "RESOURCE" && SHIP_is_mining_capable )
						{
							SHIP_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_target;
						}
						if ( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_target.tag == "NPC_SHIP" && SHIP_is_combat_capable && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_target.activeSelf )
						{
							SHIP_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_target;
							SHIP_is_attacking = true;
						}
					}
				}
				else if ( SHIP_tactics == "Aggressive" )
				{
					// Aggressive heads straight for its own target. When it has none, it goes for
					// whatever last hit the player.
					if (SHIP_target != null)
					{
						if ( SHIP_target.tag == "RESOURCE" && SHIP_is_mining_capable )
						{
							SHIP_follow_target = null;
							SHIP_new_location = SHIP_target.transform.position;

							// Once within 1 unit of full cargo, the merc drops back to Neutral, so
							// on later frames it follows the player again.
							if ( SHIP_cargo >= SHIP_max_cargo - 1 )
							{
								SHIP_tactics = "Neutral";
								PANEL_notify.GO.GetComponent<PANEL_notify> ().addNotify ("cargo_full.png", SHIP_owner + "'s Cargo Bay is full. ", SHIP_name + " will now return to the fleet formation. You will need to clear some cargo space from their ship if you want " + SHIP_owner + " to continue mining oeprations." );
							}
						}

						if ( (SHIP_target.tag == "NPC_SHIP" || SHIP_target.tag == "STRUCTURE" ) && SHIP_is_combat_capable )
						{
							SHIP_follow_target = null;
							SHIP_new_location = SHIP_target.transform.position;
							SHIP_is_attacking = true;
						}
					}
					else if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_last_attacked_by != null)
					{
						SHIP_follow_target = null;
						SHIP_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_last_attacked_by;
						SHIP_attacked_by = SHIP_target;
						SHIP_new_location = SHIP_target.transform.position;
						SHIP_is_attacking = true;
					}
				}
			}

			/*
			 * This block of script is used to set targets and locations numerically on where a ship should go. 
			 * Decends down the list from the players if selected to target the players target, to a general target
			 * to a location. 
			 */

			// Following a target. The target is usually the player's ship, but can be other craft as well
			if ( GlobalGUIVars.SHIP_gameobject != null && SHIP_follow_target == GlobalGUIVars.SHIP_gameobject )
			{
				// The formation offset is subtracted from the player's position, so the slot moves
				// and turns with the leader.
				setShipFormation ();
				SHIP_new_location = SHIP_follow_target.transform.position - SHIP_formation_position;
			}
			else if ( SHIP_target != null )
			{ 
				SHIP_new_location = SHIP_target.transform.position;
				SHIP_follow_target = null;

			}
			else
			{
				// With no follow target and no target, a ship re-plans when it has no destination
				// (the zero vector), or when it is a merc with an autotask. A merc with autotasks
				// disabled waits for orders instead.
				if (SHIP_new_location == Vector3.zero && ( !SHIP_is_merc || SHIP_is_merc && SHIP_merc_autotask != "Disabled") && (!GlobalVars.PLAYER_isdocked))
					thinkTaskAI ();
				else if (SHIP_is_merc && SHIP_merc_autotask != "Disabled" && SHIP_target == null && !GlobalVars.PLAYER_isdocked )
					thinkTaskAI ();
			}

			// Reactions to the last attacker apply only while no autotask is set. Aggressive turns
			// on the attacker, Evasive retreats to a station, and Neutral forgets the attack. A
			// ship with no weapons reacts only when it is Evasive.
			if ( SHIP_attacked_by != null && !SHIP_is_retreating_to_station && SHIP_merc_autotask == "Disabled" )
			{
				if (SHIP_is_combat_capable)
				{
					if (SHIP_tactics == "Aggressive")
					{
						SHIP_target = SHIP_attacked_by;
						SHIP_new_location = SHIP_target.transform.position;
						SHIP_follow_target = null;
						SHIP_is_attacking = true;
					}
					else if (SHIP_tactics == "Evasive")
					{
						SHIP_is_retreating_to_station = true;
						SHIP_attacked_by = null;
						SHIP_is_attacking = false;
						thinkTaskAI();
					}
					else if (SHIP_tactics == "Neutral")
					{
						SHIP_attacked_by = null;
						SHIP_is_attacking = false;
					}
				}
				else if (SHIP_tactics == "Evasive")
				{
					SHIP_timer = 0;
					SHIP_is_retreating_to_station = true;
					thinkTaskAI();
				}
			}


			//This block checks the pathway, or whether there is an obstruction between the navigation controller and the ship.
			//If the obstruction is the ship's target, the path distance becomes the distance to that hit.
			SHIP_path_ray = new Ray (transform.position, Vector3.forward);
			// Casts a 1000-unit ray from the nose. If it strikes the current target, then for
			// aggressive ships and autotasked mercs the distance to the hit surface replaces the
			// distance to the target's centre, so the thrust bands and the attack-pass trigger
			// measure to the hull.
			if ( Physics.Raycast ( transform.position, transform.TransformDirection( Vector3.forward ), out SHIP_path_hit, 1000.0f ) )
			{
				if ( SHIP_target == SHIP_path_hit.transform.gameObject )
				{ 
					if ( SHIP_tactics == "Aggressive" || ( SHIP_is_merc && SHIP_merc_autotask != "Disabled" ) )
						SHIP_path_distance = SHIP_path_hit.distance;
				}
			}

			// The ship is only to advance toward its heading if the path distance from the ship to its destination is more than 5
			if ( SHIP_path_distance > 5f )
				SHIP_thrust = Mathf.Lerp( SHIP_thrust, SHIP_max_thrust, GAMETIMER );
			else
				SHIP_thrust = Mathf.Lerp( SHIP_thrust, 0, GAMETIMER );


			// A merc mirrors the player's afterburner flags. In that case no extra thrust or
			// energy cost is applied here.
			if ( SHIP_is_merc && ( GlobalGUIVars.SHIP_gameobject != null ) && ( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_afterburner || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_shift_afterburner ) )
			{
				SHIP_is_afterburner = true;
				SHIP_is_shift_afterburner = true;
			}
			else
			{
				//Check to see if the distance is more than the max limit that the system distance within the navigation controller. If so, the ship is boosted forward if it has enough reserve energy.
				if (SHIP_path_distance > 1000f)
				{
					// Destinations beyond 1000 units are capped at 1000 for the later distance
					// checks. With more than a quarter of max energy, the ship eases thrust toward
					// max thrust times SHIP_afterburner (4 from Start) and burns ten times its
					// engine rate per scaled second.
					SHIP_path_distance = 1000f;
					if (SHIP_energy > SHIP_max_energy * 0.25f )
					{
						SHIP_is_afterburner = true;
						SHIP_is_shift_afterburner = true;
						SHIP_thrust = Mathf.Lerp( SHIP_thrust, SHIP_max_thrust * SHIP_afterburner, GAMETIMER );
						SHIP_energy -= ( SHIP_engine_burn * 10f * GAMETIMER );
					}
					else
					{
						SHIP_is_afterburner = false;
						SHIP_is_shift_afterburner = false;
					}
				}
				else
				{
					SHIP_is_afterburner = false;
					SHIP_is_shift_afterburner = false;
				}
			}
			/*
			 * Use this block to manually control the heading and the thrust of the ship when NPC is in an attack mode.
			 * The heading and thrust are overridden to maneuver the ships through attack passes and attack vectors.
			 */

			if ( SHIP_is_attacking && !SHIP_is_formation_locked && !GlobalVars.PLAYER_lock_formation_speed && SHIP_follow_target != GlobalGUIVars.SHIP_gameobject )
			{
				// Attack steering runs only when the ship is neither formation-locked nor
				// following the player. Until within 100 units, the ship points at its
				// destination. Inside 100 it starts a pass toward a random point up to 500 units
				// from the target, or up to 1000 from the origin if that point lies over 4000 out.
				// A roll of 91..99 on 0..99 (nine chances in a hundred) also drops a bomb.
				if ( !SHIP_attack_pass )
				{
					if ( SHIP_path_distance < 100 ) //Check to see if the target is within 100. If so, enabled attack pass. 
					{
						SHIP_attack_pass = true;
						if ( SHIP_target != null )
						{
							SHIP_attackpass_location = SHIP_target.transform.position + ( Random.insideUnitSphere * 500f );//Calculates the attack pass point around the target
							if ( Vector3.Distance(SHIP_attackpass_location, Vector3.zero) > 4000f )//If the attack point is beyond the boundaries of the sector, recalculate the attack point
								SHIP_attackpass_location = Random.insideUnitSphere * 1000f;
						}

						if ( Random.Range (0, 100) > 90 )
						{
							useBomb();		//uses a bomb if one is availible in the inventory
						}
					}
					else
					{
						Vector3 NEW_TARGET = SHIP_new_location - transform.position; //vector between the ship and it's target
						if ( NEW_TARGET != Vector3.zero )
							targetRotation = Quaternion.LookRotation ( NEW_TARGET ); //sets the ship's trajectory to look at the target
					}
				}

				if ( SHIP_attack_pass && SHIP_target != null ) //if there are targets
				{
					// A pass ends once the ship is over 500 units out or the pass timer passes 10
					// scaled seconds, and the timer then restarts from 0. Start seeds the timer at
					// 5, so the first pass ends after 5 seconds.
					if ( SHIP_path_distance > 500f || SHIP_attack_pass_timer > 10f ) //if the targets are beyond a certain distance or a certain amount of time has passed, disable attack pass
					{
						SHIP_attack_pass = false;
						SHIP_attack_pass_timer = 0f;
					}
					else
					{
						SHIP_attack_pass_timer += GAMETIMER;
						if ( SHIP_attackpass_location != Vector3.zero ) //makes sure that the attack pass coordinates are not equal to 0,0,0
							targetRotation = Quaternion.LookRotation ( SHIP_attackpass_location - transform.position );
					}
				}
				// Rotation and full forward thrust continue for the whole attack, costing engine
				// burn every scaled second.
				if ( GAMETIMER > 0 )
					transform.rotation = Quaternion.Lerp ( transform.rotation, targetRotation, SHIP_max_turn * GAMETIMER );
				SHIP_thrust_mode = "FORWARD";
				SHIP_is_thrusting = true;
				SHIP_energy -= GAMETIMER * SHIP_engine_burn;
			}
			else
			{

				// Overrides the thrust and the heading of the ship if the target of the ship is the player.
				// Used only for ship maneuvering.

				if ( SHIP_is_merc && SHIP_merc_autotask == "Disabled" )
				{
					// Mercs following the player stop inside 50 units, slow down inside 100 plus
					// twice their speed, and thrust forward beyond that while energy lasts. At
					// speed 40 the slow band runs from 50 to 180 units.
					if ( SHIP_follow_target != null || SHIP_target == GlobalGUIVars.SHIP_gameobject )
					{
						if ( SHIP_path_distance < 50f )
						{
							SHIP_thrust_mode = "";
							SHIP_is_thrusting = false;
						}
						else if (SHIP_path_distance < ( 100f + ( SHIP_speed * 2f ) ) )
						{
							SHIP_thrust_mode = "SLOW";
							SHIP_is_thrusting = true;
						}
						else if (SHIP_path_distance >= ( 100f + ( SHIP_speed * 2f ) ) && SHIP_energy > 0 )
						{
							SHIP_thrust_mode = "FORWARD";
							SHIP_is_thrusting = true;
							SHIP_energy -= ( SHIP_engine_burn * GAMETIMER );
						}
					}
					else
					{
						// Other merc destinations use wider bands: stop inside 300 units, slow
						// inside 350 plus twice the speed (300 to 410 at speed 30), and go forward
						// beyond that. Arriving inside 300 re-plans only for autotasked mercs that
						// are not retreating.
						if ( SHIP_path_distance < 300f )
						{
							SHIP_thrust_mode = "";
							SHIP_is_thrusting = false;

							if ( !SHIP_is_merc && !SHIP_is_retreating_to_station )
								thinkTaskAI();
							else if ( SHIP_is_merc && SHIP_merc_autotask != "Disabled" && !SHIP_is_retreating_to_station )
								thinkTaskAI();

						}
						else if ( SHIP_path_distance < ( 350f + ( SHIP_speed * 2f ) ) )
						{
							SHIP_thrust_mode = "SLOW";
							SHIP_is_thrusting = true;
						}
						else if ( SHIP_path_distance >= ( 350f + ( SHIP_speed * 2 ) ) && SHIP_energy > 0 )
						{
							SHIP_thrust_mode = "FORWARD";
							SHIP_is_thrusting = true;
							SHIP_energy -= ( SHIP_engine_burn * GAMETIMER );
						}
					}
				}
				else
				{
					// The same bands apply to non-mercs and autotasked mercs. For a non-merc,
					// arriving within 300 units is what moves it on to its next task.
					if ( SHIP_path_distance < 300f )
					{
						SHIP_thrust_mode = "";
						SHIP_is_thrusting = false;

						if ( !SHIP_is_merc && !SHIP_is_retreating_to_station )
							thinkTaskAI ();
						else if ( SHIP_is_merc && SHIP_merc_autotask != "Disabled" && !SHIP_is_retreating_to_station )
							thinkTaskAI ();

					}
					else if ( SHIP_path_distance < ( 350f + ( SHIP_speed * 2f ) ) )
					{
						SHIP_thrust_mode = "SLOW";
						SHIP_is_thrusting = true;
					}
					else if ( SHIP_path_distance >= ( 350f + ( SHIP_speed * 2 ) ) && SHIP_energy > 0 )
					{
						SHIP_thrust_mode = "FORWARD";
						SHIP_is_thrusting = true;
						SHIP_energy -= ( SHIP_engine_burn * GAMETIMER );
					}
				}


				/*
				 * Use this block to set the ship's trajectory. The trajectory is applied to a quaternation for interpolation. 
				 * The ship's rotation is interpolated to the trajectory.
				 */

				Vector3 var_SHIP_HEADING = SHIP_new_location - transform.position;
				if ( var_SHIP_HEADING != Vector3.zero )
					targetRotation = Quaternion.LookRotation ( var_SHIP_HEADING );
				// While coasting, a ship with a target faces it unless formation is locked, and an
				// idle merc without a target matches the player's facing.
				if ( !SHIP_is_thrusting )
				{
					if ( SHIP_target != null && !SHIP_is_formation_locked && !GlobalVars.PLAYER_lock_formation_speed )
					{
						Vector3 var_SHIP_new_heading = SHIP_target.transform.position - transform.position;
						if ( var_SHIP_new_heading != Vector3.zero )
							targetRotation = Quaternion.LookRotation ( var_SHIP_new_heading );
					}
					if ( SHIP_is_merc && SHIP_target == null && GlobalGUIVars.SHIP_gameobject != null && SHIP_merc_autotask == "Disabled" )
						targetRotation = GlobalGUIVars.SHIP_gameobject.transform.rotation;
				}

				// A merc in formation whose target is over 500 units away keeps the player's
				// heading instead of turning toward the target.
				if ( SHIP_is_merc && SHIP_follow_target == GlobalGUIVars.SHIP_gameobject && SHIP_target != null )
				{
					if ( Vector3.Distance ( SHIP_target.transform.position, transform.position ) > 500f )
						targetRotation = GlobalGUIVars.SHIP_gameobject.transform.rotation;
				}

				if ( GAMETIMER > 0 )
					transform.rotation = Quaternion.Lerp ( transform.rotation, targetRotation, SHIP_max_turn * GAMETIMER );

			}



			//Check to see if there is a target. If so, check the distance between the current controlled ship and its target and save it to a variable.
			if ( SHIP_target != null )
			{
				// Arrival handlers are chosen by distance to the target. Docking happens within
				// 500 of a station when transporting or retreating. A merc's silo deposit and silo
				// load happen within 200, and station unload within 300. The merc scan and crate
				// stages advance from 1 to 2 within 500, so the next thinkTaskAI call finishes
				// them.
				float shipTargetDistance = Vector3.Distance (SHIP_target.transform.position, gameObject.transform.position);


				/*
				 Some target actions have trigger distances. In this case, if the target of the current ship is close to the trigger, the target action is processes to finalized the target action
				*/
				if ( SHIP_is_transporting && shipTargetDistance < 500f && SHIP_target.tag == "STATION" )
				{
					dockAtStation();
				}
				if ( SHIP_is_retreating_to_station && shipTargetDistance < 500f  && SHIP_target.tag == "STATION" )
				{
					dockAtStation();
				}
				if ( SHIP_is_transporting && SHIP_is_merc && shipTargetDistance < 200f && SHIP_target.tag == "STRUCTURE" && SHIP_target.GetComponent<STRUCTURE> ().STRUCTURE_type == "Silo" )
				{
					depositAtStructure();
				}

				if ( SHIP_transport_mode == 1 && SHIP_is_merc && shipTargetDistance < 200f && SHIP_target.tag == "STRUCTURE" && SHIP_target.GetComponent<STRUCTURE>().STRUCTURE_type == "Silo" )
				{
					loadFromStructure();
				}
				if ( SHIP_transport_mode == 3 && SHIP_is_merc && shipTargetDistance < 300f && SHIP_target.tag == "STATION" )
				{
					unloadToStation();
				}
				if ( SHIP_scan_mode == 1 && SHIP_is_merc && shipTargetDistance < 500f )
				{
					SHIP_scan_mode = 2;
				}
				if ( SHIP_crate_collect_mode == 1 && SHIP_is_merc && shipTargetDistance < 500f )
				{
					SHIP_crate_collect_mode = 2;
				}
			}
			

		}

		if ( SHIP_is_merc )
		{
			// Formation pull for mercs following the player. The lock tolerance is 50 plus 4% of
			// the leader's speed, for example 54 at leader speed 100.
			if ( GAMETIMER > 0 && GlobalGUIVars.SHIP_gameobject != null && SHIP_follow_target == GlobalGUIVars.SHIP_gameobject )  
			{
				float FORMATION_TARGET_DISTANCE = Vector3.Distance ( SHIP_new_location, transform.position );
				float FORMATION_DISTANCE = 200f;
				float FORMATION_SPEED = SHIP_speed;
				float LEADER_SPEED = SHIP_follow_target.GetComponent<SHIP>().SHIP_rigidbody.velocity.magnitude;
				float FORMATION_SPEED_DIFFERENCE = 50f + ( LEADER_SPEED * 0.04f );


				if ( GlobalVars.PLAYER_lock_formation_speed && SHIP_merc_autotask == "Disabled" )
				{
					// With formation speed lock on, a locked merc inside the tolerance is placed
					// exactly on its slot each frame and turned toward the leader's rotation. Once
					// it is farther than the tolerance, the check below releases the lock and sets
					// the pull to 0.
					if (SHIP_is_formation_locked)
					{
						if (FORMATION_TARGET_DISTANCE < FORMATION_SPEED_DIFFERENCE)
						{
							transform.position = ( SHIP_follow_target.transform.position - SHIP_formation_position );
							transform.rotation = Quaternion.Lerp ( transform.rotation, SHIP_follow_target.transform.rotation, SHIP_max_turn * GAMETIMER );
						}
						else
						{
							formation_gravity = 1f; //syncronize ship to formation
						}
					}else{
						// An unlocked merc locks once it is within 2 units of its slot, and the
						// notice is sent only on that change.
						if (FORMATION_TARGET_DISTANCE < 2f )
						{
							if (!SHIP_is_formation_locked)
							{
								SHIP_is_formation_locked = true;
								PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("ship_basestat.png", "A Ship has locked formation with you. ", "A fleet ship has locked formation with your ship. This ship will now fly together with your ship until giving them a new command, or by unlocking the formation from the fleet command panel.");
							}
						}else if ( FORMATION_TARGET_DISTANCE < FORMATION_DISTANCE ) {
							if (LEADER_SPEED > (FORMATION_SPEED - 5f))
							{
								// Inside 200 units the pull scales with distance: 100 units away
								// gives clamp(100/200, 0.01, 1)*0.2 = 0.1. If the leader's speed
								// is at or below this ship's speed minus 5, the pull drops to
								// 0.001. Beyond 200 units it is 0.
								formation_gravity = Mathf.Clamp( FORMATION_TARGET_DISTANCE / FORMATION_DISTANCE, 0.01f, 1f) * 0.2f; //syncronize ship to formation
							}else{
								formation_gravity = 0.001f;
							}
						}else{
							formation_gravity = 0f; //go on your own
						}
					}

					if ( SHIP_is_formation_locked && FORMATION_TARGET_DISTANCE > FORMATION_SPEED_DIFFERENCE )
					{
						SHIP_is_formation_locked = false;
						formation_gravity = 0f; //go on your own
					}
				}else{
					SHIP_is_formation_locked = false;

					if ( FORMATION_TARGET_DISTANCE < FORMATION_DISTANCE ) {
						if (LEADER_SPEED > (FORMATION_SPEED - 5f) )
						{
							formation_gravity = Mathf.Clamp( FORMATION_TARGET_DISTANCE / FORMATION_DISTANCE, 0.01f, 1f) * 0.2f; //syncronize ship to formation
						}else{
							formation_gravity = 0.001f;
						}
					}else{
						formation_gravity = 0f; //go on your own
					}
				}
			}

			if ( SHIP_merc_autotask != "Disabled" )
				SHIP_is_formation_locked = false;

			// A merc whose status is anything other than "Active" deactivates itself, which stops
			// its Update until something reactivates it.
			if ( SHIP_merc_status != "Active" )
				gameObject.SetActive( false );
		}





		// Counting stops at -1, so the value never drifts far below zero.
		if ( SHIP_wait_timer > -1f && GAMETIMER > 0 )
			SHIP_wait_timer -= GAMETIMER;

		//Update the ship's distance from its target.
		if ( SHIP_target != null )
			SHIP_target_distance = Vector3.Distance ( SHIP_target.transform.position, gameObject.transform.position );
		else
			SHIP_target_distance = 0f;
	}


	/*
	 This is the physics update script. The Unity physics is used for slow maneuvers and rotations. Forces are applied through this routine
	*/
	private void FixedUpdate ()
	{
		// Formation pull scaled by game speed. At pull 0.1 and game speed 1, a ship 100 units from
		// its slot gets a velocity change of 10 toward it each physics step, and turns toward the
		// player's facing by 0.1 + 5*0.1 = 0.6 degrees per step.
		float TF = formation_gravity * GlobalVars.WORLD_OPTIONS_game_speed;

		
		if ( GAMETIMER > 0 && GlobalGUIVars.SHIP_gameobject != null && SHIP_is_merc && SHIP_follow_target == GlobalGUIVars.SHIP_gameobject )
		{
			if ( SHIP_merc_autotask == "Disabled" )
			{
				SHIP_rigidbody.AddForce ( ( SHIP_new_location - transform.position ) * TF, ForceMode.VelocityChange );
				float SPEED = 0.1f + ( 5.0f * TF );
				transform.rotation = Quaternion.RotateTowards ( transform.rotation, GlobalGUIVars.SHIP_gameobject.transform.rotation, SPEED );
			}

			// While the player warps, mercs in formation lose 10% of their velocity each physics
			// step.
			if ( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_is_warping  )
				SHIP_rigidbody.velocity = Vector3.Lerp ( SHIP_rigidbody.velocity, Vector3.zero, 0.1f );
		}
		// Thrust is kept within 0..800 before use.
		SHIP_thrust = Mathf.Clamp ( SHIP_thrust, 0, 800f );


		// Thrust is applied only when no ECM web timer is running, the game is not paused and the
		// wait timer has run out; on any other step the web timer counts down. FORWARD pushes
		// thrust*1000. SLOW pushes 7500 plus a share that grows with distance: 350 units at thrust
		// 100 gives 7500 + 1*50000 = 57500. Both are scaled by GAMETIMER.
		if ( ECMTIMER_web <= 0 && GAMETIMER > 0 && SHIP_wait_timer <= 0 )
		{
			if ( SHIP_thrust_mode == "FORWARD" )
				SHIP_rigidbody.AddForce ( transform.forward * ( SHIP_thrust * 1000f ) * GAMETIMER );
			if ( SHIP_thrust_mode == "SLOW" )
			{
				float calculated_thrust = 7500f + ( ( SHIP_path_distance / 350f) * (SHIP_thrust * 500) );
				SHIP_rigidbody.AddForce ( transform.forward * ( calculated_thrust * GAMETIMER ) );
			}
		}
		else
			ECMTIMER_web -= GAMETIMER;


		// With game speed 0 the rigidbody is held still.
		if ( GlobalVars.WORLD_OPTIONS_game_speed == 0 )
			SHIP_rigidbody.velocity = Vector3.zero;
	}



	/*
	 This function chooses a task from a list of tasks generated randomly from themed events assigned at ship creation
	*/
	public void thinkTaskAI ()
	{
		// Nothing is planned while the player is docked. Below, an ordered chain of checks returns
		// as soon as an ongoing job applies. Only when none applies are the flags reset and a new
		// task chosen.
		if ( GlobalVars.PLAYER_isdocked )
			return;

		GameObject ATTACK_WAR_V = null;

		// A retreating ship targets the nearest station on each call, and with no station at all
		// the retreat is cancelled. NEAREST starts at the first station, so a station is chosen
		// even when every one is farther than 10000.
		if ( SHIP_is_retreating_to_station )
		{
			GameObject[] STATIONS = GameObject.FindGameObjectsWithTag ( "STATION" );
			if ( STATIONS.Length != 0 )
			{
				//find closest location
				GameObject NEAREST = STATIONS[0];
				float distance = 10000.0f;
				foreach ( GameObject T in STATIONS )
				{
					var MINI_distance = Vector3.Distance ( T.transform.position, gameObject.transform.position );
					if ( MINI_distance < distance )
					{
						distance = MINI_distance;
						NEAREST = T;
					}
				}
				SHIP_target = NEAREST;
				return;
			}else{
				SHIP_is_retreating_to_station = false;
				return;
			}
		}

		// A non-merc miner within 10 of full heads to the nearest station as a transport and docks
		// on arrival. Without a station, it falls back to patrolling and continues down the chain.
		if ( !SHIP_is_merc && SHIP_is_mining && SHIP_cargo >= SHIP_max_cargo - 10 )
		{
			SHIP_is_mining = false;
			GameObject CLOSEST_STATION = findClosestStation();

			if ( CLOSEST_STATION != null ) {
				SHIP_target = CLOSEST_STATION;
				SHIP_is_transporting = true;
				return;
			}
			else
			{
				SHIP_is_attacking = false;
				SHIP_task_at_hand = "PATROL";
				SHIP_patrol_mode = 0;
				SHIP_target = null;
			}
		}

		// An auto-mining merc within 10 of full flies to the nearest silo, or back to the player
		// if there is none, and waits 2 seconds.
		if ( !SHIP_is_transporting && SHIP_is_merc && SHIP_merc_autotask == "Auto Mining" && SHIP_is_mining && SHIP_cargo >= SHIP_max_cargo - 10 )
		{
			SHIP_is_mining = false;
			SHIP_is_transporting = true;
			GameObject SILOS_REFINERY = findClosestSilo();

			if ( SILOS_REFINERY != null )
			{
				SHIP_target = SILOS_REFINERY;
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("cargo_full.png", SHIP_owner + "'s Cargo Bay is full. ", SHIP_name + " will now return to the closest silo. If your silo is empty, the merc will automatically deposit the ore and " + SHIP_owner + " will automatically continue mining oeprations." );
			}else{
				SHIP_target = GlobalGUIVars.SHIP_gameobject;
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("cargo_full.png", SHIP_owner + "'s Cargo Bay is full. ", SHIP_name + " will now return to the fleet formation. You will need to clear some cargo space from their ship if you want " + SHIP_owner + " to continue mining oeprations." );
			}

			SHIP_wait_timer = 2f;
			return;

		}

		// A miner that still has room and has a resource targeted keeps mining.
		if ( SHIP_is_mining && SHIP_cargo < SHIP_max_cargo - 10 && SHIP_target != null && SHIP_target.tag == "RESOURCE" )
			return;

		// A transport stays on its delivery, unless it is an auto-mining merc that has room again;
		// that merc returns to mining after a 2 second wait.
		if ( SHIP_is_transporting )
		{
			if (SHIP_is_merc && SHIP_merc_autotask == "Auto Mining" && SHIP_cargo < SHIP_max_cargo - 10 )
			{
				SHIP_is_transporting = false;
				SHIP_wait_timer = 2f;
				PANEL_notify.GO.GetComponent<PANEL_notify> ().addNotify ("cargo_full.png", SHIP_owner + " will return to mining. ", SHIP_name + " has been programmed for auto mining, and will return to the task now that there is cargo space available." );
			}
			else
				return;
		}
		// Auto Transport cycles through transport modes. Mode 0 sets 1 and targets the nearest
		// silo, where Update calls loadFromStructure within 200 units; that sets 2 and re-plans.
		// Mode 2 sets 3 and targets the nearest station, where unloadToStation within 300 units
		// sets 0 again. Without a silo or station, the merc follows the player.
		if ( SHIP_transport_mode == 0 && SHIP_is_merc && SHIP_merc_autotask == "Auto Transport" )
		{
			SHIP_task_at_hand = "LOAD ORE";
			SHIP_transport_mode = 1;
			GameObject SILOS_REFINERY = findClosestSilo();
			if ( SILOS_REFINERY != null )
				SHIP_target = SILOS_REFINERY;
			else
			{
				SHIP_target = GlobalGUIVars.SHIP_gameobject;
				SHIP_follow_target = SHIP_target;
			}
			SHIP_wait_timer = 2f;
			return;
		}
		if ( SHIP_transport_mode == 2 && SHIP_is_merc && SHIP_merc_autotask == "Auto Transport" )
		{
			SHIP_task_at_hand = "DEPOSIT ORE";
			SHIP_transport_mode = 3;
			GameObject CLOSEST_STATION = findClosestStation();
			if ( CLOSEST_STATION != null )
				SHIP_target = CLOSEST_STATION;
			else
			{
				SHIP_target = GlobalGUIVars.SHIP_gameobject;
				SHIP_follow_target = SHIP_target;
			}
			SHIP_wait_timer = 2f;
			return;
		}

		// Auto Scan mode 0 targets the nearest unscanned station, gate or structure within 25000
		// units and sets mode 1. With none left, the autotask is switched off and the merc returns
		// to the formation.
		if ( SHIP_scan_mode == 0 && SHIP_is_merc && SHIP_merc_autotask == "Auto Scan" )
		{
			SHIP_task_at_hand = "SCANNING";
			SHIP_scan_mode = 1;

			GameObject UNSCANNED = findClosestUnscanned();
			if ( UNSCANNED != null )
			{
				SHIP_target = UNSCANNED;
				SHIP_follow_target = null;
				return;
			}else{
				SHIP_target = null;
				SHIP_follow_target = SHIP_target;
				SHIP_merc_autotask = "Disabled";
				SHIP_scan_mode = 0;
				PANEL_notify.GO.GetComponent<PANEL_notify> ().addNotify ("notify_scan_complete.png", SHIP_owner + " has successfully scanned all targets in local space. ", "There are no more targets in local space that need to be scanned. The merc will return to the formation and await new commands." );
				return;
			}
		}

		// While flying to a scan target, nothing else is planned.
		if ( SHIP_scan_mode == 1 )
		{
			SHIP_follow_target = null;
			return;
		}
		// Mode 2, which Update sets within 500 units, marks the target prescanned and adds it to
		// the player's targeting. It then returns to mode 0, so the next call picks another
		// target.
		if ( SHIP_scan_mode == 2 && SHIP_is_merc && SHIP_merc_autotask == "Auto Scan" )
		{
			if ( SHIP_target != null )
			{
				if ( SHIP_target.tag == "STATION" )
					SHIP_target.GetComponent<STATION>().STATION_prescanned = true;

				if ( SHIP_target.tag == "WARPGATE" )
					SHIP_target.GetComponent<WARPGATE>().WARPGATE_prescanned = true;

				if ( SHIP_target.tag == "STRUCTURE" )
					SHIP_target.GetComponent<STRUCTURE>().STRUCTURE_prescanned = true;


				if (SHIP_target.tag != "SHIP")	//why would I scan myself?
				{
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting( SHIP_target );
					SHIP_task_at_hand = "LOCKED";
				}
			}
			SHIP_scan_mode = 0;
			SHIP_wait_timer = 2f;
			return;
		}

		// Patrol mode 0 picks a random point 4000 units from the origin and falls straight into
		// the mode 1 check in the same call.
		if ( SHIP_task_at_hand == "PATROL" && SHIP_patrol_mode == 0 )
		{
			SHIP_new_location = Random.onUnitSphere * 4000f;
			SHIP_patrol_mode = 1;
		}
		if ( SHIP_task_at_hand == "PATROL" && SHIP_patrol_mode == 1 )
		{
			// The patrol turns into POLICE when patrol_timer reaches 20 or the ship is within 350
			// units of its point. patrol_timer grows by one frame's GAMETIMER per call, so it
			// counts calls rather than elapsed time.
			if ( patrol_timer >= 20f || SHIP_path_distance < 350f )
			{
				SHIP_task_at_hand = "POLICE";
				SHIP_target = null;
				patrol_timer = 0;
			}
			else
				patrol_timer += GAMETIMER;

			return;
		}

		if ( SHIP_task_at_hand == "POLICE" )
		{
			// Ordinary ships police on a roll of 0..9 out of 0..99, a 10% chance; mercs and law
			// ships always do. The first raider found is attacked; otherwise the attacker of the
			// first hostile non-raider becomes the target. If nothing is found, law ships go to a
			// warp gate and others patrol again. On a failed roll the ship patrols and the chain
			// continues.
			if ( Random.Range ( 0, 100 ) < 10 || SHIP_is_merc || SHIP_is_law )
			{
				SHIP_patrol_mode = 0;
				if ( SHIP_target != null )
					return;

				GameObject[] RADAR_SHIPS = GameObject.FindGameObjectsWithTag ( "NPC_SHIP" );
				bool POLICE_DONE = false;
				foreach ( GameObject SPOT_TARGET in RADAR_SHIPS )
				{
					if ( SPOT_TARGET != null )
					{
						if ( SPOT_TARGET.GetComponent<NPC_SHIP>().SHIP_is_raider )
						{
							SHIP_target = SPOT_TARGET;
							SHIP_is_attacking = true;
							POLICE_DONE = true;
							break;
						}

						if( !SPOT_TARGET.GetComponent<NPC_SHIP>().SHIP_is_raider && SPOT_TARGET.GetComponent<NPC_SHIP>().SHIP_is_hostile )
						{
							SHIP_target = SPOT_TARGET.GetComponent<NPC_SHIP>().SHIP_attacked_by;
							SHIP_is_attacking = true;
							POLICE_DONE = true;
							break;
						}
					}
				}

				if ( !POLICE_DONE || SHIP_target == null )
				{
					if (SHIP_is_law)
					{
						SHIP_task_at_hand = "GATE WARP";
					}else{
						SHIP_task_at_hand = "PATROL";
						SHIP_patrol_mode = 0;
						patrol_timer = 0;
						return;
					}
				}else{
					return;
				}
			}
			else
			{
				SHIP_task_at_hand = "PATROL";
				SHIP_patrol_mode = 0;
			}
		}

		// GATE WARP picks a gate and flies to it. Once within 100 units the ship is destroyed.
		// With no gate, it patrols instead.
		if ( SHIP_task_at_hand == "GATE WARP" && SHIP_warpgate_mode == 0 )
		{
			GameObject[] WARPGATES = GameObject.FindGameObjectsWithTag ( "WARPGATE" );
			int GATE_SELECT = Random.Range ( 0, WARPGATES.Length - 1 );

			if ( WARPGATES.Length >= 1  && WARPGATES[GATE_SELECT] != null)
			{
				SHIP_target = WARPGATES[GATE_SELECT];
				SHIP_new_location = SHIP_target.transform.position;
				SHIP_warpgate_mode = 1;
				SHIP_is_attacking = false;
			}
			else
			{
				SHIP_is_attacking = false;
				SHIP_task_at_hand = "PATROL";
				SHIP_patrol_mode = 0;
				SHIP_target = null;
				return;
			}
		}
		if ( SHIP_task_at_hand == "GATE WARP" && SHIP_warpgate_mode == 1 )
		{
			if ( SHIP_path_distance < 100f )
				Destroy ( gameObject );
			else
				return;
		}

		// While flying to a crate in stage 1, nothing else is planned.
		if ( SHIP_task_at_hand == "CRATE COLLECT" && SHIP_crate_collect_mode == 1 )
			return;

		// Crate stage 2, reached within 500 units, loots the targeted crate into this ship, and
		// for mercs pays crate credits based on loyalty. A hold fuller than max minus 10 sends the
		// ship back to the player instead and ends a merc's autotask.
		if ( SHIP_task_at_hand == "CRATE COLLECT" && SHIP_crate_collect_mode == 2 ) //look for crates and collect them
		{
			if ( SHIP_cargo > SHIP_max_cargo - 10 )
			{
				SHIP_target = GlobalGUIVars.SHIP_gameobject;
				SHIP_follow_target = SHIP_target;
				if (SHIP_is_merc)
				{
					SHIP_merc_autotask = "Disabled";
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("storage_transfer.png", SHIP_owner + " Cargo bay is full of crate loot. ", "The is no additional room for loot on this merc ship. The merc will return to the formation so that you can transfer the cargo they collected.");
				}
			}
			else
			{
				if ( SHIP_target != null && SHIP_target.tag == "CRATE" )
				{
					SHIP_target.GetComponent<CRATE> ().removeAllCargo ( gameObject );

					if (SHIP_is_merc)
					{
						PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("storage_transfer.png", SHIP_owner + " has successfully looted a crate in local space. ", "The contents of a local crate has been transfered to your merc. When this merc's cargo is full, they will return to your ship to drop off the contents of their cargo.");
						SHIP_target.GetComponent<CRATE>().getCrateCredits(SHIP_loyalty);
					}
				}
				SHIP_crate_collect_mode = 0;
			}

			SHIP_wait_timer = 2f;
			return;
		}

		// A merc with no autotask has every stage counter cleared, so no half-finished job
		// resumes.
		if ( SHIP_is_merc && SHIP_merc_autotask == "Disabled" )
		{
			SHIP_patrol_mode = 0;
			SHIP_transport_mode = 0;
			SHIP_scan_mode = 0;
			SHIP_crate_collect_mode = 0;
			SHIP_warpgate_mode = 0;
			patrol_timer = 0;
			SHIP_task_at_hand = "none";
		}

		// resetAI clears every activity flag before the new task is chosen.
		resetAI ();


		// A merc autotask maps to a task only if the ship has the matching capability; otherwise
		// the autotask is switched off.
		if ( SHIP_is_merc && SHIP_merc_autotask != "Disabled" ) //merc autotask stuffs
		{
			if (SHIP_merc_autotask == "Auto Mining" && !SHIP_is_transporting)
			{
				if ( SHIP_is_mining_capable )
					SHIP_task_at_hand = "MINE";
				else
					SHIP_merc_autotask = "Disabled";
			}
			if ( SHIP_merc_autotask == "Auto Patrol" )
			{
				if ( SHIP_is_combat_capable )
					SHIP_task_at_hand = "PATROL";
				else
					SHIP_merc_autotask = "Disabled";
			}
			if ( SHIP_merc_autotask == "Auto Transport" )
			{
				if ( SHIP_is_transport_capable )
					SHIP_task_at_hand = "TRANSPORT_ORE";
				else
					SHIP_merc_autotask = "Disabled";
			}
			if ( SHIP_merc_autotask == "Auto Scan" )
			{
				if ( SHIP_is_scan_capable )
					SHIP_task_at_hand = "SCANNING";
				else
					SHIP_merc_autotask = "Disabled";
			}
			if ( SHIP_merc_autotask == "Auto Crate" )
			{
				if ( SHIP_is_crate_collect_capable )
					SHIP_task_at_hand = "CRATE COLLECT";
				else
					SHIP_merc_autotask = "Disabled";
			}
		}

		// Targets are cleared so the task branches below start from nothing.
		SHIP_follow_target = null;
		SHIP_target = null;


		
		if ( !SHIP_is_merc )
		{
			if ( SHIP_is_combat_capable )
			{
				// FACTIONvalues holds comma-separated entries indexed by faction id, each with a
				// score after a '#'. An NPC ship of a faction scored below -2.1, or of this ship's
				// war faction, becomes a war target. The loop stops at the first match, so at most
				// one candidate is collected, and the ship then turns hostile for 300 seconds.
				string[] WAR_BLOCK = GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONvalues.Split(',');
				GameObject[] CHECK_FACTION_WARS = GameObject.FindGameObjectsWithTag("NPC_SHIP");

				List<GameObject> WAR_FACTION = new List<GameObject>();
				foreach (GameObject WFS in CHECK_FACTION_WARS)
				{
					if (WFS != null && WFS != gameObject && !WFS.GetComponent<NPC_SHIP>().SHIP_is_raider && !WFS.GetComponent<NPC_SHIP>().SHIP_is_law)
					{
						int WAR_ID = WFS.GetComponent<NPC_SHIP>().SHIP_faction_id;
						if (float.Parse(WAR_BLOCK[WAR_ID].Split('#')[1]) < -2.1f || SHIP_war_faction_id == WAR_ID)
						{
							WAR_FACTION.Add(WFS);
							break;
						}
					}
				}

				if (WAR_FACTION.Count > 0)
				{
					int WSRTF = Random.Range(0, WAR_FACTION.Count);
					ATTACK_WAR_V = WAR_FACTION[WSRTF];
					SHIP_task_at_hand = "ATTACK_WAR_NPC";
					SHIP_is_hostile = true;
					SHIP_pilot_hostile_timer = 300f;
				}
			}


			// Without a war target, mining-capable ships mine. Armed ships hunt raiders on a roll
			// above 900 of 0..999 (99 chances in 1000) and patrol otherwise.
			if ( SHIP_task_at_hand != "ATTACK_WAR_NPC" )
			{
				if ( SHIP_is_mining_capable )
				{
					SHIP_task_at_hand = "MINE";
				}
				else if ( SHIP_is_combat_capable && ATTACK_WAR_V == null )
				{
					if (Random.Range (0, 1000) > 900)
						SHIP_task_at_hand = "ATTACK_RAIDER";
					else
						SHIP_task_at_hand = "PATROL";
				}
				else
					SHIP_task_at_hand = "PATROL";
			}


			// Raiders override the choice: ATTACK_PLAYER on a roll of 751..999 out of 1..999,
			// about a quarter of the time, once the player is past level 1, and ATTACK_NPC
			// otherwise. Law ships are set to POLICE last, overriding everything above.
			if ( SHIP_is_raider )
			{
				if ( Random.Range ( 1, 1000 ) > 750 && GlobalVars.PLAYER_level > 1 )
					SHIP_task_at_hand = "ATTACK_PLAYER";
				else
					SHIP_task_at_hand = "ATTACK_NPC";
			}

			if ( SHIP_is_law)
				SHIP_task_at_hand = "POLICE";
		}

		if ( SHIP_task_at_hand == "MINE" && SHIP_is_mining_capable )
		{
			// Picks the nearest resource within 10000 units, defaulting to the first one found,
			// and a live event target takes priority. A mission objective resource is never mined;
			// the ship patrols instead.
			GameObject[] LODE_RESOURCE = GameObject.FindGameObjectsWithTag ( "RESOURCE" );
			GameObject NEAREST_ROCK = null;

			bool ROCKS = false;
			if ( LODE_RESOURCE.Length != 0 )
			{
				NEAREST_ROCK = LODE_RESOURCE[0];
				float distance = 10000.0f;
				foreach ( GameObject T in LODE_RESOURCE )
				{
					float CAM_DISTANCE = Vector3.Distance ( T.transform.position, gameObject.transform.position );
					if ( CAM_DISTANCE < distance )
					{
						distance = CAM_DISTANCE;
						NEAREST_ROCK = T;
					}
					ROCKS = true;
				}
			}

			if (ROCKS)
			{
				SHIP_target = NEAREST_ROCK;
				
				if ( SHIP_event_targets.Count > 0 )
				{	//Select the first valid event target. if there are still resources in the event target list the miner shall go there to provide support for the event.
					foreach (GameObject M in SHIP_event_targets)
					{
						if (M != null)
						{
							SHIP_target = M;
							break;
						}
					}
				}

				if (!SHIP_target.GetComponent<RESOURCE> ().MISSION_obj) //cant mine mission objective resource types
				{
					SHIP_is_mining = true;
				}else
					SHIP_task_at_hand = "PATROL";
			}else{
				SHIP_task_at_hand = "PATROL";
			}
		} 
		else if ( SHIP_task_at_hand == "TRANSPORT_ORE" )
		{
		}
		else if ( SHIP_task_at_hand == "ATTACK_NPC" )
		{
			// A randomly picked NPC ship is attacked only if it is not a raider, not a merc and
			// not this ship. Otherwise the ship stays without a target until the next re-plan.
			GameObject[] BATTLE_NPCS = GameObject.FindGameObjectsWithTag ( "NPC_SHIP" );
			int BATTLE_NPC = Random.Range( 0, BATTLE_NPCS.Length - 1 );
			if ( BATTLE_NPCS[BATTLE_NPC] != null && !BATTLE_NPCS[BATTLE_NPC].GetComponent<NPC_SHIP>().SHIP_is_raider && !BATTLE_NPCS[BATTLE_NPC].GetComponent<NPC_SHIP>().SHIP_is_merc && BATTLE_NPCS[BATTLE_NPC] != gameObject )
			{
				SHIP_target = BATTLE_NPCS[BATTLE_NPC];
				SHIP_is_attacking = true;
			}
		}
		else if ( SHIP_task_at_hand == "ATTACK_WAR_NPC" )
		{
			if ( ATTACK_WAR_V != null )
			{
				SHIP_target = ATTACK_WAR_V;
				SHIP_is_attacking = true;
			}
		}
		else if ( SHIP_task_at_hand == "ATTACK_RAIDER" )
		{
			// A randomly picked NPC ship is attacked only if it is a raider.
			GameObject[] BATTLE_NPCS = GameObject.FindGameObjectsWithTag ( "NPC_SHIP" );
			int BATTLE_NPC = Random.Range( 0, BATTLE_NPCS.Length - 1 );
			if ( BATTLE_NPCS[BATTLE_NPC] != null && BATTLE_NPCS[BATTLE_NPC].GetComponent<NPC_SHIP>().SHIP_is_raider )
			{
				SHIP_target = BATTLE_NPCS[BATTLE_NPC];
				SHIP_is_attacking = true;
			}
		}
		else if ( SHIP_task_at_hand == "ATTACK_PLAYER" )
		{
			// A cloaked or missing player sends the raider on patrol toward a random point within
			// plus or minus 4000 on each axis.
			GameObject PLAYER_TARGET = GameObject.FindWithTag ( "SHIP" );

			if ( PLAYER_TARGET != null && !PLAYER_TARGET.GetComponent<SHIP> ().SHIP_is_cloaked )
			{
				SHIP_target = PLAYER_TARGET;
				SHIP_is_attacking = true;
			}else{
				SHIP_task_at_hand = "PATROL";
				SHIP_new_location = new Vector3 ( Random.Range ( -4000, 4000 ), Random.Range ( -4000, 4000 ), Random.Range ( -4000, 4000 ) );
			}
		}
		else if ( SHIP_task_at_hand == "POLICE" ) //Task at hand is for the police
		{
			// Same scan as the POLICE branch above, but without the chance roll; when nothing is
			// found, the ship falls back to patrol.
			GameObject[] RADAR_SHIPS = GameObject.FindGameObjectsWithTag ( "NPC_SHIP" );
			bool POLICE_DONE = false;
			foreach ( GameObject SPOT_TARGET in RADAR_SHIPS )
			{
				if ( SPOT_TARGET != null )
				{
					if ( SPOT_TARGET.GetComponent<NPC_SHIP>().SHIP_is_raider )
					{
						SHIP_target = SPOT_TARGET;
						SHIP_is_attacking = true;
						POLICE_DONE = true;
						break;
					}

					if( !SPOT_TARGET.GetComponent<NPC_SHIP>().SHIP_is_raider && SPOT_TARGET.GetComponent<NPC_SHIP>().SHIP_is_hostile )
					{
						SHIP_target = SPOT_TARGET.GetComponent<NPC_SHIP>().SHIP_attacked_by;
						SHIP_is_attacking = true;
						POLICE_DONE = true;
						break;
					}
				}
			}

			if ( !POLICE_DONE || SHIP_target == null )
			{
				SHIP_task_at_hand = "PATROL";
			}

			SHIP_patrol_mode = 0;
		}

		if ( SHIP_task_at_hand == "CRATE COLLECT" )
		{
			// Picks a random crate and sets stage 1, so Update advances to stage 2 within 500
			// units. With no crates, a merc's autotask is switched off and the task is cleared.
			SHIP_crate_collect_mode = 1;

			GameObject[] LODE_CRATES = GameObject.FindGameObjectsWithTag ( "CRATE" );

			int PICKUP_CRATE = Random.Range ( 0, LODE_CRATES.Length - 1 );
			if (LODE_CRATES.Length >= 1 && LODE_CRATES[PICKUP_CRATE] != null)
			{
				SHIP_target = LODE_CRATES [PICKUP_CRATE];
				return;
			}
			else
			{
				if (SHIP_is_merc)
				{
					SHIP_merc_autotask = "Disabled";
					SHIP_target = null;
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("crate.png", "No crates in local space." , "There are no crates that can be currently located in local space. Try again when there are some crates to collect.");
				}
				SHIP_task_at_hand = "";
				SHIP_patrol_mode = 0;
			}
		}

	
	}


	/// <summary>
	/// Clears the activity flags and the transport, crate and scan stages, and sets the task to
	/// "none"; the patrol and gate modes are left alone. SHIP_timer is set 5 below SHIP_max_timer,
	/// so with the default of 60 the next periodic re-plan comes after 5 scaled seconds.
	/// </summary>
	public void resetAI ()
	{
		SHIP_is_attacking = false;
		SHIP_is_mining = false;
		SHIP_is_transporting = false;
		SHIP_is_warping = false;
		SHIP_is_scanning = false;
		SHIP_is_docking = false;
		SHIP_is_launching = false;
		SHIP_is_recharging = false;
		SHIP_is_retreating_to_station = false;
		SHIP_transport_mode = 0;
		SHIP_crate_collect_mode = 0;
		SHIP_scan_mode = 0;
		SHIP_task_at_hand = "none";
		SHIP_timer = SHIP_max_timer - 5;
	}

	/// <summary>
	/// Clicks over UI are ignored. A plain click on a non-merc targets it for the player, and a
	/// second click within 1 second engages autopilot to it. A plain click on a merc opens the
	/// fleet panel, or the transfer panel when docked, and selects the merc's fleet row. Alt-click
	/// orders all selected fleet ships to target this one; control-click alone does nothing.
	/// </summary>
	private void OnMouseDown ()
	{
		if ( MAIN_gui.checkMouseOverUItag ( "hud_ui" ) )
			return;

		if ( MAIN_gui.checkMouseOverUI () )
			return;

		if ( !Input.GetKey (GlobalVars.KEY_OPTIONS_lcontrol) && !Input.GetKey (GlobalVars.KEY_OPTIONS_lalt) )  //keyboard inputs on click
		{   
			if ( !SHIP_is_merc )
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().addToShipTargeting ( gameObject ); //select ship

				MAIN_gui.GO.GetComponent<MAIN_gui> ().playGUISFX(14);

				if ( Time.time - double_click_timer < 1 ) // Double click = autopilot
				{
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().autoPilotToTarget ( gameObject );
				}
				double_click_timer = Time.time;
			}
			else
			{
				if (!MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_ship_fleet_state && (!GlobalVars.PLAYER_isdocked)) 
				{
					MAIN_gui.GO.GetComponent<MAIN_gui> ().toggleFLEETpanel ();
				}else if(GlobalVars.PLAYER_isdocked) {
					MAIN_gui.GO.GetComponent<MAIN_gui> ().toggleTRANSFERpanel(gameObject, "open");
				}

				// The fleet row is matched by its SHIP_gameobject being this ship.
				foreach (Transform child in PANEL_fleet.GO.GetComponent<PANEL_fleet>().fleet_scrollbox.transform)
				{
					if (child.gameObject != null && child.gameObject.GetComponent<list_fleet_box_script>() != null)
					{
						if (child.gameObject.GetComponent<list_fleet_box_script>().SHIP_gameobject != null && child.gameObject.GetComponent<list_fleet_box_script>().SHIP_gameobject == gameObject)
						{
							child.gameObject.GetComponent<list_fleet_box_script>().clickShipItemButton();
						}
					}
				}
			}
		}else if( Input.GetKey(GlobalVars.KEY_OPTIONS_lalt) ) {
			PANEL_fleet.GO.GetComponent<PANEL_fleet> ().clickTargetAllSelected ( gameObject );
		}
	}

	//Load in the ships attributes from the inputted ship.txt file and calculate the resulting effect on shield, armor, energy, mass, thrust, etc.
	public void LoadShipData ()
	{
		/*
		Ship text file loading sequence.
		The text file is read and the required items specified in the ship data file is referenced to the ITEM codex.
		The ships, modules, items are loaded as gameobjects into the ship structure. With this information, the resulting
		shield, armor, energy, lifesupport values are calculated.

		This sequence is used for both mercenaries and NPC ships.	
		*/

		string FILENAME_ADDITIVE = "";
		// Mercs read SHIP_filename as a path under the data folder, while other ships read
		// MOD/ships_npc/<name>.txt.
		SHIP_module_list = "";
		if( SHIP_is_merc )
			FILENAME_ADDITIVE = Application.dataPath + SHIP_filename;
		else
			FILENAME_ADDITIVE = Application.dataPath + "/MOD/ships_npc/" + SHIP_filename + ".txt";
		
		if ( File.Exists( FILENAME_ADDITIVE ) )
		{
			// The file is read in two passes. The first pass builds the hull from ITEM lines so
			// the mesh can be merged; the second mounts slots and modules and reads the
			// attributes. Lines are split on ';' and those starting with "//" are skipped. The
			// capability flags are reset here, and only weapon or miner modules set them again.
			string[] SHIP_LINES = File.ReadAllLines( FILENAME_ADDITIVE );
			SHIP_is_combat_capable = false;
			SHIP_is_mining_capable = false;

			for ( int i = 0; i < SHIP_LINES.Length; i++ ) // For each line in the ship file...
			{
				string[] LINE = SHIP_LINES[i].Split ( ';' ); // Split each line by the delimiter
				if (LINE [0] != "//") //Check for comments in the text file. Ignore comments.
				{
					if (LINE [0] == "ITEM") // Read a sting label and determine the type of data being contained. If ITEM, load in a ship from the item codex
					{
						int num = i;
						// ITEM fields: 3 is the ship-part prefab index, 4..6 the position and 7..9
						// the euler angles.
						int ITEM_id = int.Parse (LINE [3]);
						//ship model comes from the item database. 
						GameObject LOAD_SHIP_MODEL = (GameObject)Instantiate ( GlobalPrefabs.ITEM_shipparts [ITEM_id], new Vector3 ( 0, 0, 0 ), Quaternion.identity );
						LOAD_SHIP_MODEL.transform.SetParent ( transform );										//setting parent to the spaceship object
						LOAD_SHIP_MODEL.transform.position = new Vector3 ( float.Parse ( LINE [4] ), float.Parse ( LINE [5] ), float.Parse ( LINE [6] ) );	//coord locations for ship structure
						LOAD_SHIP_MODEL.transform.eulerAngles = new Vector3 ( float.Parse ( LINE [7] ), float.Parse ( LINE [8] ), float.Parse ( LINE [9] ) );	//rots for the ship structure
						LOAD_SHIP_MODEL.name = "component_" + num.ToString ();
						LOAD_SHIP_MODEL.tag = "ship_component";
						if ((bool)LOAD_SHIP_MODEL.transform.Find ("sail_mesh"))
						{
							Destroy ( LOAD_SHIP_MODEL.transform.Find ("sail_mesh").GetComponent<BoxCollider>() ); //remove the sail box collider
						}


						//Check to see if item specified in the file is an engine. For now, the id's for engines are 30-39 references on item of type engine
						if (int.Parse (LINE [3]) >= 30 && int.Parse (LINE [3]) <= 39 )
						{
							SHIP_engines [SHIP_engine_slots] = LOAD_SHIP_MODEL;
							SHIP_engine_slots++;
						}
					}
				}
			}

			/* 
			This code block turns the structure of the ship into a single material mesh.
			Each building block lacks a skin and instead links to another material. The blocks are assembled 
			together to form a single material mesh. This is also where the materials are swapped out.
			*/
			MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
			// Every child mesh is collected with its world matrix, and its object is deactivated.
			// The list can include this ship's own MeshFilter, which is why the ship is set active
			// again after combining. Entry 0 is replaced by MAIN_gui's tinymesh, and CombineMeshes
			// then merges all entries into one submesh.
			CombineInstance[] combine = new CombineInstance[meshFilters.Length];

			for (int X = 0; X < meshFilters.Length; X++)
			{
				combine[X].mesh = meshFilters[X].sharedMesh;
				combine[X].transform = meshFilters[X].transform.localToWorldMatrix;
				meshFilters[X].gameObject.SetActive(false);
			}
			
			combine[0].mesh = MAIN_gui.GO.GetComponent<MAIN_gui>().tinymesh;
			transform.GetComponent<MeshFilter> ().mesh = new Mesh ();
			transform.GetComponent<MeshFilter> ().mesh.CombineMeshes ( combine, true, true );
			transform.gameObject.SetActive(true);
			transform.GetComponent<MeshRenderer> ().material = SHIP_material [0];

			// A convex MeshCollider is fitted to the merged mesh. Each call to LoadShipData adds
			// another collider.
			transform.gameObject.AddComponent<MeshCollider> ();
			transform.GetComponent<MeshCollider> ().sharedMesh = transform.GetComponent<MeshFilter> ().mesh;  //collider fitted to the structure
			transform.GetComponent<MeshCollider> ().convex = true;

			//Set the layer of the ship to be universal. This is important when SHIP_warteam_b or SHIP_warteam_a
			//are attempting to destroy this ship.
			gameObject.layer = 16;

			// If the line in the text file is PILOTCAM or MODSLOT, the item codex is referenced and loads in the item.
			// MODULE, CARGO and the ship attribute lines are read in the same pass.
			bool ENGINE_COLOR_LOADED = false;
			for ( int i = 0; i < SHIP_LINES.Length; i++ )
			{
				string[] LINE = SHIP_LINES[i].Split(';');
				if ( LINE[0]!="//")
				{
					if ( LINE[0]=="MODSLOT" || LINE[0]=="PILOTCAM")
					{
						int num = i;
						int ITEM_id = int.Parse( LINE[3] );
						GameObject LOAD_SHIP_MODEL = (GameObject)Instantiate ( GlobalPrefabs.ITEM_shipparts[ ITEM_id ], new Vector3( 0, 0, 0), Quaternion.identity );
                        // The MODSLOT and PILOTCAM prefabs need a child named "mesh", whose
                        // BoxCollider is removed.
                        Destroy(LOAD_SHIP_MODEL.transform.Find("mesh").GetComponent<BoxCollider>()); //disable ship model collider
						LOAD_SHIP_MODEL.transform.SetParent( transform );
						LOAD_SHIP_MODEL.transform.position = new Vector3(float.Parse(LINE[4]),float.Parse(LINE[5]),float.Parse(LINE[6]));
						LOAD_SHIP_MODEL.transform.eulerAngles = new Vector3(float.Parse(LINE[7]),float.Parse(LINE[8]),float.Parse(LINE[9]));
						LOAD_SHIP_MODEL.name = "component_" + num.ToString();
						LOAD_SHIP_MODEL.tag ="ship_component";

						if (LINE[0]=="PILOTCAM")
							SHIP_pilot_cam = LOAD_SHIP_MODEL;
						if (LINE[0]=="MODSLOT")
						{
							// The slot number in field 2 indexes the position and rotation arrays
							// that MODULE lines read later in this pass.
							SHIP_modslot_pos[int.Parse(LINE[2])] =  new Vector3(float.Parse(LINE[4]),float.Parse(LINE[5]),float.Parse(LINE[6]));
							SHIP_modslot_rot[int.Parse(LINE[2])] = new Vector3(float.Parse(LINE[7]),float.Parse(LINE[8]),float.Parse(LINE[9]));
						}
					}
					/*
					 if the statement is module, the statement follows the line syntax:
					 Meaning of the line: The line is a module in the module slot referring the itemdatabase index listed
					 Note that the Module Id is a reference for the Item Database and NOT a module ID
					 MODULE;0;1;20004;  
					 'index 0' is the module slot 		| LINE[1]
					 'index 1' is the module id 		| LINE[2]
					 'index 20004' is the item id 		| LINE[3]

					 Hence, the module is a reference, not a module. To find out what the module id is, 
					 look up the item id in the item database and it will list out the module id.
					 */
					else if ( LINE[0]=="MODULE" )
					{
						// The code reads the database item id from field 2 and the slot from field
						// 1. The item's raw data, with tabs removed and split on ';', gives the
						// module prefab index at field 9, a name part at field 1 and the class at
						// field 5. If no earlier MODSLOT line filled the slot, the module is
						// placed at the zero vector.
						int LOAD_ITEM_ID = int.Parse ( LINE[2] );
						string ITEM_RAWSTRING = GlobalDatabase.DBITEMS [LOAD_ITEM_ID].DBrawdata;

						// Declare the new item raw data item from the database where the key groups are accessed.
						if (ITEM_RAWSTRING != "")
						{
							string[] ITEM_RAWGROUP = ITEM_RAWSTRING.Replace ("\t", "").Split (';');
							int ITEM_TYPE_ALLOCATION = int.Parse (ITEM_RAWGROUP [9]);
							int LINE_VALUE = int.Parse ( LINE [1] );
							GameObject LOAD_SHIP_MODEL = (GameObject)Instantiate (GlobalPrefabs.ITEM_module [ ITEM_TYPE_ALLOCATION ], new Vector3 ( 0, 0, 0 ), Quaternion.identity);
							LOAD_SHIP_MODEL.transform.SetParent (transform);
							LOAD_SHIP_MODEL.transform.position = SHIP_modslot_pos [ LINE_VALUE ];
							LOAD_SHIP_MODEL.transform.eulerAngles = SHIP_modslot_rot [ LINE_VALUE ];
							LOAD_SHIP_MODEL.name = "module_" + LINE_VALUE.ToString () + "_" + ITEM_RAWGROUP [1];
							LOAD_SHIP_MODEL.tag = "ship_module";
							int ITEM_TYPE = int.Parse (LINE [2]);
							string ITEM_SUBCLASS = GlobalDatabase.DBITEMS [ITEM_TYPE].DBsubclass;

							// The colour of each entry in the module list text only groups the
							// module by subclass for display.
							if (ITEM_SUBCLASS == "GUN" || ITEM_SUBCLASS == "LAUNCHER" || ITEM_SUBCLASS == "LASER" || ITEM_SUBCLASS == "BEAM" || ITEM_SUBCLASS == "TORPEDO")
							{
								SHIP_module_list = SHIP_module_list + "<color='cyan'>" + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBname + "</color>   Level: " + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBlevel + "\n";
							}
							else if (ITEM_SUBCLASS == "MINER" || ITEM_SUBCLASS == "SALVAGE")
							{
								SHIP_module_list = SHIP_module_list + "<color='yellow'>" + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBname + "</color>   Level: " + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBlevel + "\n";
							}
							else if (ITEM_SUBCLASS == "ECM" || ITEM_SUBCLASS == "CLOAK")
							{
								SHIP_module_list = SHIP_module_list + "<color='magenta'>" + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBname + "</color>   Level: " + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBlevel + "\n";
							}
							else if (ITEM_SUBCLASS == "SCANNER" || ITEM_SUBCLASS == "SHIELD" || ITEM_SUBCLASS == "TRACTOR")
							{
								SHIP_module_list = SHIP_module_list + "<color='green'>" + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBname + "</color>   Level: " + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBlevel + "\n";
							}
							else
							{
								SHIP_module_list = SHIP_module_list + "<color='white'>" + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBname + "</color>   Level: " + GlobalDatabase.DBITEMS [ ITEM_TYPE ].DBlevel + "\n";
							}
							LOAD_SHIP_MODEL.SendMessage ("SET_MODULE_raw_data", ITEM_RAWSTRING);
							LOAD_SHIP_MODEL.SendMessage ("SET_MODULE_parent_ship", gameObject);
							SHIP_active_modules [LINE_VALUE] = LOAD_SHIP_MODEL;

							//Check to see if the module id is either a a gun, laser, beam, launcher or torpedo launcher class
							//and if so, set the ship to be a combat ship
							if (ITEM_RAWGROUP [5] == "GUN" || ITEM_RAWGROUP [5] == "LASER" || ITEM_RAWGROUP [5] == "BEAM" || ITEM_RAWGROUP [5] == "LAUNCHER" || ITEM_RAWGROUP [5] == "TORPEDO")
								SHIP_is_combat_capable = true;
							if (ITEM_RAWGROUP [5] == "MINER")
								SHIP_is_mining_capable = true;
						}
					}
					else if ( LINE [0] == "CARGO" )      //used for loading in initial ship cargo
					{
						// CARGO lines give the quantity, then the item id. The load is capped by
						// SHIP_max_cargo as it stands when the line is read, and only a
						// SHIP_base_cargo line earlier in the file sets it.
						int CARGO_QTY = int.Parse (LINE [1]);
						int CARGO_ID = int.Parse (LINE [2]);
						addToShipCargo (CARGO_ID, CARGO_QTY);
					}
					else
					{
						// Any other command, such as ship type, armor, cargo, etc string variables are declared and data is transferred.
						// Current data variables are the name, description, shields, armor, energy, cargo, syeed, max speed, faction, object destruction references etc.
						if ( LINE[0]== "SHIP_filename" )
							SHIP_filename = LINE[1];
						if ( LINE[0]== "SHIP_name" )
							SHIP_name = LINE[1];
						if( LINE[0]== "SHIP_type" )
							SHIP_type = LINE[1];
						if( LINE[0]== "SHIP_class" )
							SHIP_class = LINE[1];
						if( LINE[0]== "SHIP_base_shield" )
							SHIP_base_shield = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_armor" )
							SHIP_base_armor = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_energy" )
							SHIP_base_energy = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_cargo" )
						{
							SHIP_base_cargo = float.Parse ( LINE [1] );
							// A negative base cargo falls back to 200.
							if ( SHIP_base_cargo < 0 )
								SHIP_base_cargo = 200f;

							SHIP_max_cargo = SHIP_base_cargo;
						}

						if( LINE[0]== "SHIP_base_speed" )
							SHIP_base_speed = float.Parse(LINE[1]);

						if( LINE[0]== "SHIP_base_thrust" )
							SHIP_base_thrust = float.Parse(LINE[1]);

						if( LINE[0]== "SHIP_base_mass" )
							SHIP_base_mass = float.Parse(LINE[1]);

						if ( LINE[0]== "SHIP_base_turn" )
							SHIP_base_turn = float.Parse(LINE[1]);

						if ( LINE[0]== "SHIP_collider_x" )
							SHIP_collider_x = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_collider_y" )
							SHIP_collider_y = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_collider_z" )
							SHIP_collider_z = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_turntilt" )
							SHIP_base_turntilt = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_lifesupport" )
							SHIP_base_lifesupport = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_engine_burn" )
							SHIP_base_engine_burn = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_recharge" )
							SHIP_base_recharge = float.Parse(LINE[1]);

						if ( LINE[0]== "SHIP_base_scan_speed" )
							SHIP_base_scan_speed = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_scan_max_targets" )
							SHIP_base_scan_max_targets = int.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_scan_pulsespeed" )
							SHIP_base_scan_pulsespeed = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_base_scan_pulserange" )
							SHIP_base_scan_pulserange = float.Parse(LINE[1]);

						if ( LINE[0]== "SHIP_base_price" )
							SHIP_base_price = float.Parse(LINE[1]);
						
						if ( LINE[0]== "SHIP_description" )
							SHIP_description = LINE[1];

						if ( LINE[0]== "SHIP_impact_resistance" )
							SHIP_impact_resistance = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_energy_resistance" )
							SHIP_energy_resistance = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_explosive_resistance" )
							SHIP_explosive_resistance = float.Parse(LINE[1]);
						// An engine colour line needs five fields: R, G, B and A, each clamped to
						// 0..1. Until such a line has loaded, every other attribute line resets
						// the colour to white, and white is swapped for the faction colour at 0.6
						// alpha. A file with attribute lines but no valid colour line therefore
						// gets the faction tint.
						if ( LINE[0]== "SHIP_engine_color" )
						{
							if ( LINE.Length > 4 )
							{
								float COLOR_R_LOAD = Mathf.Clamp ( float.Parse ( LINE [1] ), 0, 1 );
								float COLOR_G_LOAD = Mathf.Clamp ( float.Parse ( LINE [2] ), 0, 1 );
								float COLOR_B_LOAD = Mathf.Clamp ( float.Parse ( LINE [3] ), 0, 1 );
								float COLOR_A_LOAD = Mathf.Clamp ( float.Parse ( LINE [4] ), 0, 1 );
								SHIP_engine_color = new Color ( COLOR_R_LOAD, COLOR_G_LOAD, COLOR_B_LOAD, COLOR_A_LOAD );
								ENGINE_COLOR_LOADED = true;
							}
						}else if ( !ENGINE_COLOR_LOADED ) {
							SHIP_engine_color = new Color ( 1f, 1f, 1f, 1f );
						}

						if ( SHIP_engine_color == Color.white )
						{
							SHIP_engine_color = new Color ( GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONcolor.r, GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONcolor.g, GlobalVars.PLAYER_factions[SHIP_faction_id].FACTIONcolor.b, 0.6f );
						}

						// A pilot name from the file is used only when none was assigned before
						// loading.
						if ( LINE[0]== "SHIP_owner" && SHIP_owner == "" )
							SHIP_owner = LINE[1];

						if ( LINE[0]== "SHIP_xp" )
							SHIP_xp = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_next_level_xp" )
							SHIP_next_level_xp = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_level" )
							SHIP_level = int.Parse(LINE[1]);

						if ( LINE[0]== "SHIP_morale" )
							SHIP_morale = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_loyalty" )
							SHIP_loyalty = float.Parse(LINE[1]);
						if ( LINE[0]== "SHIP_payroll" )
							SHIP_payroll = float.Parse(LINE[1]);

						if ( LINE[0]== "SHIP_talent" )
							SHIP_talent = LINE[1];

						if ( LINE[0]== "SHIP_pilot_face_1" )
							SHIP_pilot_face_1 = LINE[1];
						if ( LINE[0]== "SHIP_pilot_face_2" )
							SHIP_pilot_face_2 = LINE[1];

						if ( LINE[0]== "SHIP_scripting_id" && LINE[1] != "" )
							SHIP_scripting_id = int.Parse( LINE[1] );

						if ( LINE[0] == "SHIP_scripting_file" && LINE[1] != "" )
							SHIP_scripting_filename = LINE[1];


					}
				}

			} // end ship loop

			//Lock cargo so that mercs and other NPC's don't just steal items out of the NPC cargo
			foreach ( DATABASE_ITEM NPCI in NPC_cargo_inventory )
			{
				NPCI.DBis_locked = true;
			}

			// Raider stats grow 1.2% per raider level. At level 10 that adds 12% to shield and
			// armor and 30% to energy, and gives a damage bonus of 2.5. Thrust growth is also
			// scaled by SANDBOX_raider_speed.
			if ( SHIP_is_raider )
			{
				SHIP_level = SHIP_raider_level;
				SHIP_base_thrust += ( SHIP_base_thrust * ( (float)SHIP_level * 0.012f ) ) * GlobalVars.SANDBOX_raider_speed;
				SHIP_base_shield += ( SHIP_base_shield * ( (float)SHIP_level * 0.012f ) );
				SHIP_base_armor += ( SHIP_base_armor * ( (float)SHIP_level * 0.012f ) );
				SHIP_base_energy += ( SHIP_base_energy * ( (float)SHIP_level * 0.03f ) );
				SHIP_raider_dmg_bonus = (float)SHIP_level*0.25f;
				SHIP_engine_color = Color.red;
				SHIP_pilot_talk_timer = 300f;
				gameObject.layer = 20;
			}

			if (SHIP_is_merc)
			{
				// Layer assignments below run in order and the last match wins, so a warteam b
				// ship ends on layer 30 whatever else it is.
				gameObject.layer = 18;
				if ( SHIP_talent == "Transport" )
					SHIP_is_transport_capable = true;
				if ( SHIP_talent == "Pirate" )
					SHIP_is_crate_collect_capable = true;
				if ( SHIP_talent == "Recon" )
					SHIP_is_scan_capable = true;
			}

			if ( SHIP_is_law )
			{
				gameObject.layer = 22;
			}
			if ( SHIP_is_warteam_a )
			{
				gameObject.layer = 22;
			}
			if ( SHIP_is_warteam_b )
			{
				gameObject.layer = 30;
			}

			//Temporary in-battle declaration
			if ( SHIP_war_faction_id > -1 )
			{
				SHIP_is_hostile = true;
				SHIP_pilot_hostile_timer = 300f;
			}

			//Final declaration of stats and attribute, as well as ship data.
			SHIP_shield = SHIP_base_shield;
			SHIP_max_shield = SHIP_base_shield;
			SHIP_armor = SHIP_base_armor;
			SHIP_max_armor = SHIP_base_armor;
			SHIP_energy = SHIP_base_energy;
			SHIP_max_energy = SHIP_base_energy;

			SHIP_max_cargo = SHIP_base_cargo;
			SHIP_max_speed = SHIP_base_speed;
			if ( !SHIP_is_raider )
				SHIP_base_thrust *= (float)GlobalVars.SANDBOX_npc_speed;
			SHIP_max_thrust = SHIP_base_thrust * 0.75f;

			SHIP_mass = SHIP_base_mass;
			SHIP_rigidbody.mass = SHIP_mass;

			SHIP_max_turn = SHIP_base_turn;
			SHIP_turntilt = SHIP_base_turn;
			SHIP_max_lifesupport = 100f;
			SHIP_lifesupport = SHIP_max_lifesupport;
			SHIP_engine_burn = SHIP_base_engine_burn;
			SHIP_recharge = SHIP_base_recharge;

			SHIP_scan_speed = SHIP_base_scan_speed;
			SHIP_scan_max_targets = SHIP_base_scan_max_targets;
			SHIP_scan_pulsespeed = SHIP_base_scan_pulsespeed;
			SHIP_scan_pulserange = SHIP_base_scan_pulserange;
			SHIP_max_target_count = SHIP_scan_max_targets;

			SHIP_icon_filename = SHIP_filename + ".png";
			SHIP_morale = Mathf.Clamp ( SHIP_morale, 0, 1 );
			SHIP_loyalty = Mathf.Clamp ( SHIP_loyalty, 0, 1 );
			// A loyalty of 1 read from the file makes the merc a friend at once.
			if ( SHIP_loyalty >= 1 )
				SHIP_is_friend = true;

			// Max hp is the sum of max shield and max armor, matching how Update derives hp.
			SHIP_max_hp = SHIP_max_shield + SHIP_max_armor;
			SHIP_hp = SHIP_max_hp;

			// An empty or "none" owner gets a generated name, and a non-empty mission owner name
			// replaces it after that.
			if ( SHIP_owner == "" || SHIP_owner == "none")
				SHIP_owner = GameObject.Find ( "MAIN_generator" ).GetComponent<MAIN_generator> ().nameGenerator ( "npc_name_nt" );

			if ( MISSION_ship_owner != "" )	//Mission ships use the mission pilot name
				SHIP_owner = MISSION_ship_owner;


			transform.position = SHIP_start_position;		//insert ships into the game universe
			if ( SHIP_pilot_face_1 == "" )
			{
				// A roll above 35 (64 of 100 values) picks a male head, otherwise a female one.
				// Raiders have their accessory head replaced just below.
				int ROLL_COIN = Random.Range ( 0, 100 );
				int MHEAD = Random.Range ( 0, GlobalDatabase.NPC_male_heads.Count - 1 );
				int FHEAD = Random.Range ( 0, GlobalDatabase.NPC_female_heads.Count - 1 );
				int AHEAD = Random.Range ( 0, GlobalDatabase.NPC_accessory_heads.Count - 1 );

				if ( ROLL_COIN > 35 )
					SHIP_pilot_face_1 = GlobalDatabase.NPC_male_heads [MHEAD];
				else
					SHIP_pilot_face_1 = GlobalDatabase.NPC_female_heads [FHEAD];
				
				SHIP_pilot_face_2 = GlobalDatabase.NPC_accessory_heads [AHEAD];
			}

			if ( SHIP_is_raider )
			{
				int ARAIDER = Random.Range ( 0, GlobalDatabase.NPC_raider_heads.Count - 1 );
				SHIP_pilot_face_2 = GlobalDatabase.NPC_raider_heads [ARAIDER];
			}


			gameObject.transform.SetParent ( MAIN_gui.GO.GetComponent<MAIN_gui> ().map_objects.transform, false );

		} //end of file exists check - destroy ship if no file found
		else
			Destroy ( gameObject );
	}

	/// <summary>
	/// Loads the PNG named by SHIP_icon_filename from MOD/ships_npc into SHIP_icon. LoadImage
	/// resizes the 2x2 placeholder to the image, and a missing file leaves the icon untouched.
	/// </summary>
	public void loadIcon ()
	{
		string FILENAME_ADDITIVE = Application.dataPath + "/MOD/ships_npc/" + SHIP_icon_filename;

		Texture2D tex = new Texture2D ( 2, 2, TextureFormat.RGB24, false );
		if ( File.Exists ( FILENAME_ADDITIVE ))
		{
			byte[] fileData = File.ReadAllBytes ( FILENAME_ADDITIVE );
			tex.LoadImage ( fileData );
			SHIP_icon.texture = tex;
		}
	}

	/// <summary>
	/// Adds cargo, or removes it with a negative quantity, and returns how many units did not fit.
	/// SHIP_cargo is first recomputed from the inventory. An overflowing load is cut to the free
	/// space divided by the per-unit size in field 7, rounded: 20 units of size 3 into 50 free
	/// loads 17 and returns 3. A stackable entry with the same id takes the change; otherwise a new
	/// entry is added. An id with no database entry changes nothing and returns 0.
	/// </summary>
	public int addToShipCargo ( int item_id, int item_qty )
	{
		/*
			The contents of the NPC cargo are checked to ensure that there is enough room.
			If not, then the difference is returned into the get_difference integer.
		*/
		int get_difference = 0;
		if (GlobalDatabase.DBITEMS [ item_id ] != null )
		{
			int loading_qty = item_qty;
			SHIP_cargo = 0f;

			foreach (DATABASE_ITEM ITEM in NPC_cargo_inventory)
			{
				SHIP_cargo += (ITEM.DBsize * ITEM.DBqty);
			}

			float freespace = SHIP_max_cargo - SHIP_cargo;
			string RAWSTRING = GlobalDatabase.DBITEMS [ item_id ].DBrawdata;
			string[] RAW_ITEMGROUP = RAWSTRING.Split (';');
			if (int.Parse (RAW_ITEMGROUP [ 1 ]) == item_id)
			{
				float resize_loadqty = float.Parse (RAW_ITEMGROUP [7]);
				if (item_qty * resize_loadqty > freespace) //Fix for the raider missile leak
				{
					loading_qty = Mathf.RoundToInt (freespace / resize_loadqty);
				}
			}

			get_difference = item_qty - loading_qty;
			if (RAWSTRING != "")
			{
				bool matched = false;
				SHIP_cargo += ( GlobalDatabase.DBITEMS [ item_id ].DBsize * loading_qty );

				foreach (DATABASE_ITEM ITEM in NPC_cargo_inventory)
				{
					if (item_id == ITEM.DBid && ITEM.DBis_stackable)
					{
						matched = true;
						ITEM.DBqty += loading_qty;
					}
				}

				if (!matched)
				{
					NPC_cargo_inventory.Add (new DATABASE_ITEM ( RAWSTRING, loading_qty, 0f, "" ));
				}
			}
		}
		return get_difference;
	}

	/// <summary>
	/// Uses the default formation type; for mercs, the fleet's chosen type replaces it.
	/// </summary>
	public void setShipFormation ()
	{
		setShipFormation ("");
	}

	/// <summary>
	/// Builds the slot offset from the leader's right, up and forward axes, scaled by the formation
	/// distance, and Update subtracts it from the leader's position. Ids 10 and above reuse table
	/// row id-10 and add 2 to the forward scale. With distance 50 and a row of (1, 0, 2), id 11
	/// gets 50 right plus 104 forward, where id 1 gets 100. Non-mercs use distance 1 and need
	/// SHIP_formation_leader set.
	/// </summary>
	public void setShipFormation ( string set_formation )
	{
		float FORMATION_DISTANCE = 1f;
		int SHIP_FORMATION_ID = SHIP_formation_id;
		string SHIP_FORMATION_TYPE = "Broad";

		if ( set_formation != "" )
			SHIP_FORMATION_TYPE = set_formation;

		if ( SHIP_is_merc )
		{
			FORMATION_DISTANCE = GlobalVars.PLAYER_FLEET_formation_distance;
			SHIP_FORMATION_TYPE = GlobalVars.PLAYER_FLEET_formation;
			SHIP_formation_leader = GlobalGUIVars.SHIP_gameobject;
		}


		/*
		 * ship formation id set up also references a formation arrange for x y z parameters.
		 */
		if ( SHIP_FORMATION_ID < 10 )
		{
			if ( SHIP_FORMATION_TYPE == "Broad" )
			{
				SHIP_formation_position = ( FORMATION_DISTANCE * formation_broad[SHIP_FORMATION_ID].x ) * SHIP_formation_leader.transform.right;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_broad[SHIP_FORMATION_ID].y ) * SHIP_formation_leader.transform.up;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_broad[SHIP_FORMATION_ID].z ) * SHIP_formation_leader.transform.forward;
			}
			if ( SHIP_FORMATION_TYPE == "Delta" )
			{
				SHIP_formation_position = ( FORMATION_DISTANCE * formation_delta[SHIP_FORMATION_ID].x ) * SHIP_formation_leader.transform.right;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_delta[SHIP_FORMATION_ID].y ) * SHIP_formation_leader.transform.up;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_delta[SHIP_FORMATION_ID].z ) * SHIP_formation_leader.transform.forward;
			}
			if ( SHIP_FORMATION_TYPE == "Wall" )
			{
				SHIP_formation_position = ( FORMATION_DISTANCE * formation_wall[SHIP_FORMATION_ID].x ) * SHIP_formation_leader.transform.right;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_wall[SHIP_FORMATION_ID].y ) * SHIP_formation_leader.transform.up;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_wall[SHIP_FORMATION_ID].z ) * SHIP_formation_leader.transform.forward;
			}
			if ( SHIP_FORMATION_TYPE == "Capital" )
			{
				SHIP_formation_position = ( FORMATION_DISTANCE * formation_capital[SHIP_FORMATION_ID].x ) * SHIP_formation_leader.transform.right;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_capital[SHIP_FORMATION_ID].y ) * SHIP_formation_leader.transform.up;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_capital[SHIP_FORMATION_ID].z ) * SHIP_formation_leader.transform.forward;
			}
		}

		/*
		 * If the ship formation ID is 10 or more, there are multiple squadrons. Distribute the squadron based on the second row of
		 * formation coordinates.
		 */
		if ( SHIP_FORMATION_ID >= 10 )
		{
			if ( SHIP_FORMATION_TYPE == "Broad" )
			{
				SHIP_formation_position = ( FORMATION_DISTANCE * formation_broad[SHIP_FORMATION_ID - 10].x ) * SHIP_formation_leader.transform.right;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_broad[SHIP_FORMATION_ID - 10].y ) * SHIP_formation_leader.transform.up;
				SHIP_formation_position += ( ( FORMATION_DISTANCE + 2f ) * formation_broad[SHIP_FORMATION_ID - 10].z ) * SHIP_formation_leader.transform.forward;
			}
			if ( SHIP_FORMATION_TYPE == "Delta" )
			{
				SHIP_formation_position = ( FORMATION_DISTANCE * formation_delta[SHIP_FORMATION_ID - 10].x ) * SHIP_formation_leader.transform.right;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_delta[SHIP_FORMATION_ID - 10].y ) * SHIP_formation_leader.transform.up;
				SHIP_formation_position += ( ( FORMATION_DISTANCE + 2f ) * formation_delta[SHIP_FORMATION_ID - 10].z ) * SHIP_formation_leader.transform.forward;
			}
			if ( SHIP_FORMATION_TYPE == "Wall" )
			{
				SHIP_formation_position = ( FORMATION_DISTANCE * formation_wall[SHIP_FORMATION_ID - 10].x ) * SHIP_formation_leader.transform.right;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_wall[SHIP_FORMATION_ID - 10].y ) * SHIP_formation_leader.transform.up;
				SHIP_formation_position += ( ( FORMATION_DISTANCE + 2f ) * formation_wall[SHIP_FORMATION_ID - 10].z ) * SHIP_formation_leader.transform.forward;
			}
			if ( SHIP_FORMATION_TYPE == "Capital" )
			{
				SHIP_formation_position = ( FORMATION_DISTANCE * formation_capital[SHIP_FORMATION_ID - 10].x ) * SHIP_formation_leader.transform.right;
				SHIP_formation_position += ( FORMATION_DISTANCE * formation_capital[SHIP_FORMATION_ID - 10].y ) * SHIP_formation_leader.transform.up;
				SHIP_formation_position += ( ( FORMATION_DISTANCE + 2f ) * formation_capital[SHIP_FORMATION_ID - 10].z ) * SHIP_formation_leader.transform.forward;
			}
		}
	}



	//Take damage, calculate resistances and what is dealt by the opponent.
	public void takeDamage ( int ammo_id, float dmg_value, GameObject owner_go )
	{
		// Raider defense scales the raw damage first. A null attacker then ends the call with no
		// effect.
		if ( SHIP_is_raider )
			dmg_value *= (float)GlobalVars.SANDBOX_raider_defense;

		//Check to see if the damage source is a blank
		if ( owner_go == null )
			return;


		//Damage types
		//None = -1
		//Impact = 0
		//Energy = 1
		//Explosive = 2

		//The buffs of the player's ship are added to the initial damage source

		float FINAL_BUFF_IMPACT = 0f;
		float FINAL_BUFF_ENERGY = 0f;
		float FINAL_BUFF_EXPLOSIVE = 0f;
		// Buffs come only from the player's ship. An ammo id below -1 uses beam buffs and exactly
		// -1 uses laser buffs. Positive ids use projectile buffs for subclass "1" or "2" and
		// missile buffs for "3". Id 0 gets no buffs.
		if ( owner_go.tag == "SHIP" )
		{
			if ( ammo_id < -1 )
			{
				FINAL_BUFF_IMPACT = owner_go.GetComponent<SHIP> ().SHIP_buff_beam_impact_damage;
				FINAL_BUFF_ENERGY = owner_go.GetComponent<SHIP> ().SHIP_buff_beam_energy_damage;
				FINAL_BUFF_EXPLOSIVE = owner_go.GetComponent<SHIP> ().SHIP_buff_beam_explosive_damage;
			}
			else if ( ammo_id < 0 )
			{
				FINAL_BUFF_IMPACT = owner_go.GetComponent<SHIP> ().SHIP_buff_laser_impact_damage;
				FINAL_BUFF_ENERGY = owner_go.GetComponent<SHIP> ().SHIP_buff_laser_energy_damage;
				FINAL_BUFF_EXPLOSIVE = owner_go.GetComponent<SHIP> ().SHIP_buff_laser_explosive_damage;
			}
			else if ( ammo_id > 0 )
			{
				if ( GlobalDatabase.DBITEMS [ammo_id].DBsubclass == "1" || GlobalDatabase.DBITEMS [ammo_id].DBsubclass == "2" )
				{   //  from projectile class
					FINAL_BUFF_IMPACT = owner_go.GetComponent<SHIP> ().SHIP_buff_projectile_impact_damage;
					FINAL_BUFF_ENERGY = owner_go.GetComponent<SHIP> ().SHIP_buff_projectile_energy_damage;
					FINAL_BUFF_EXPLOSIVE = owner_go.GetComponent<SHIP> ().SHIP_buff_projectile_explosive_damage;
				}
				else if ( (ammo_id > 0) && GlobalDatabase.DBITEMS [ammo_id].DBsubclass == "3" )
				{   //  from missile class
					FINAL_BUFF_IMPACT = owner_go.GetComponent<SHIP> ().SHIP_buff_missile_impact_damage;
					FINAL_BUFF_ENERGY = owner_go.GetComponent<SHIP> ().SHIP_buff_missile_energy_damage;
					FINAL_BUFF_EXPLOSIVE = owner_go.GetComponent<SHIP> ().SHIP_buff_missile_explosive_damage;
				}
			}
		}

		//add a ship to the attacked by list
		bool add_ship_to_attacked_list = true;
		// add_ship_to_attacked_list stays true, making the attacker this ship's target, only when
		// all ten slots already hold this attacker.
		for ( int i = 0; i < SHIP_attacked_by_list.Length; i++ ) 
		{
			if ( SHIP_attacked_by_list[i] != owner_go || SHIP_attacked_by_list[i] == null )
			{
				SHIP_attacked_by_list [ i ] = owner_go;
				add_ship_to_attacked_list = false;
				break;
			}				
		}

		if ( add_ship_to_attacked_list )
		{
			SHIP_target = owner_go;
		}

		// For a merc, hits from the player's ship or from another merc do not set
		// SHIP_attacked_by, so they trigger none of Update's tactics reactions. Other ships record
		// any attacker.
		if ( !SHIP_is_merc || ( owner_go.tag != "NPC_SHIP" || !owner_go.GetComponent<NPC_SHIP> ().SHIP_is_merc ) && owner_go.tag != "SHIP" )
			SHIP_attacked_by = owner_go;


		//Declaring damage buffs
		float IMPACT_dmg_buff = 0f;
		float ENERGY_dmg_buff = 0f;
		float EXPLOSIVE_dmg_buff = 0f;

		// Per-type multipliers come from the ammo's value_2..4 fields, while beams and lasers deal
		// pure energy at multiplier 1. Example: a laser hit of 10 with a player energy buff of 0.2
		// and energy resistance 0.25 gives (0.2 + 1) * 10 = 12, then 25% less, so 9.
		if ( ammo_id > 0 )
		{
			IMPACT_dmg_buff = float.Parse ( GlobalDatabase.DBITEMS [ ammo_id ].DBvalue_2 );
			ENERGY_dmg_buff = float.Parse ( GlobalDatabase.DBITEMS [ ammo_id ].DBvalue_3 );
			EXPLOSIVE_dmg_buff = float.Parse ( GlobalDatabase.DBITEMS [ ammo_id ].DBvalue_4 );
		}else{
			ENERGY_dmg_buff = 1f;
		}

		IMPACT_dmg_buff = ( FINAL_BUFF_IMPACT + IMPACT_dmg_buff ) * dmg_value;
		ENERGY_dmg_buff = ( FINAL_BUFF_ENERGY + ENERGY_dmg_buff ) * dmg_value;
		EXPLOSIVE_dmg_buff = ( FINAL_BUFF_EXPLOSIVE + EXPLOSIVE_dmg_buff ) * dmg_value;

		IMPACT_dmg_buff -= ( IMPACT_dmg_buff * SHIP_impact_resistance );
		ENERGY_dmg_buff -= ( ENERGY_dmg_buff * SHIP_energy_resistance );
		EXPLOSIVE_dmg_buff -= ( EXPLOSIVE_dmg_buff * SHIP_explosive_resistance );

		dmg_value = IMPACT_dmg_buff + ENERGY_dmg_buff + EXPLOSIVE_dmg_buff;


		// A crit multiplies the damage by SANDBOX_ship_critical_hit when the 0..99 roll exceeds
		// 100 minus the chance. A chance of 5 succeeds on 96..99, four times in a hundred.
		if ( Random.Range ( 0, 100 ) > 100f-(float)GlobalVars.SANDBOX_ship_critical_chance )
		{
			dmg_value *= (float)GlobalVars.SANDBOX_ship_critical_hit;
		}

		// One sandbox modifier is then applied by side: merc, raider or ordinary NPC.
		if( SHIP_is_merc )
		{
			dmg_value *= GlobalVars.SANDBOX_merc_takedmg_modifier;
		}else if( SHIP_is_raider ){
			dmg_value *= (float)GlobalVars.SANDBOX_raider_takedmg_modifier;
		}else{
			dmg_value *= (float)GlobalVars.SANDBOX_npc_take_dmg;
		}

		// The whole hit lands on the shield while any shield remains, so a big hit can drive the
		// shield negative rather than spill into armor. Because hp is the sum of the two, the
		// excess still lowers hp.
		if ( SHIP_shield > 0 )
			SHIP_shield -= dmg_value;
		else if ( SHIP_armor > 0 )
			SHIP_armor -= dmg_value;

		SHIP_hp = SHIP_shield + SHIP_armor;
		SHIP_dmg_taken = SHIP_dmg_taken + dmg_value;

		if ( SHIP_attacked_by != null && !SHIP_is_raider ) //Check to see if the ship how took damage was either the player or an act of friendly fire occurred.
		{
			// Applies when the player's ship, or a merc, hit this non-raider while the player has
			// friendly fire on and is targeting this ship. The ship turns hostile for 60 seconds
			// and, unless it is law or a mission ship, calls the law after a delay. With sector
			// level 3, a roll of 20 and SANDBOX_npc_law 1, the delay is 70 + 20 = 90 seconds.
			// Invoke counts Unity time, not GAMETIMER.
			if ( SHIP_attacked_by.tag == "SHIP" || SHIP_attacked_by.tag == "NPC_SHIP" && SHIP_attacked_by.GetComponent<NPC_SHIP>().SHIP_is_merc )
			{
				if ( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_friendly_fire )
				{
					if ( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_target != null && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_target == gameObject && !SHIP_is_hostile )
					{
						SHIP_is_hostile = true;
						SHIP_pilot_hostile_timer = 60.0f;

						if (!SHIP_is_law && !MISSION_npc)
						{
							float LAW_ENFORCEMENT_TIMER = ( 100f - ( GlobalVars.SECTOR_level * 10f ) ) + ( Random.Range ( 10, 30 ) * (float)GlobalVars.SANDBOX_npc_law );
							Invoke("lawEnforcementCheck", LAW_ENFORCEMENT_TIMER );
							PANEL_notify.GO.GetComponent<PANEL_notify> ().addNotify ("event_security_up.png", SHIP_owner + " has successfully notified the Astrox Security Patrol. ", "An act of aggression has been reported to the Astrox Security Patrol (ASP). Law enforcement ships will arrive in approximately (" + LAW_ENFORCEMENT_TIMER.ToString("F0") + ") seconds to secure the area. Please return to the nearest station immediately for your safety.");
						}
					}
				}
			}	
		}

		// A raider hitting a civilian makes it Aggressive and schedules a law check, using the
		// same delay formula as above.
		if ( SHIP_tactics != "Aggressive" && !SHIP_is_merc && !SHIP_is_raider && SHIP_attacked_by != null && SHIP_attacked_by.tag == "NPC_SHIP" && SHIP_attacked_by.GetComponent<NPC_SHIP>().SHIP_is_raider )
		{
			SHIP_tactics = "Aggressive";
			float LAW_ENFORCEMENT_TIMER = ( 100f - ( GlobalVars.SECTOR_level * 10f ) ) + ( Random.Range ( 10, 30 ) * (float)GlobalVars.SANDBOX_npc_law );
			Invoke("lawEnforcementCheck", LAW_ENFORCEMENT_TIMER );
		}

		// Damage numbers are shown only for hits involving the player or a merc.
		if ( dmg_value > 0 && (SHIP_attacked_by != null ) )
		{
			if ( SHIP_attacked_by.tag == "SHIP" || (SHIP_attacked_by.tag == "NPC_SHIP" && ( SHIP_attacked_by.GetComponent<NPC_SHIP>().SHIP_is_merc || SHIP_is_merc ) ) )
			{
				MAIN_gui.GO.GetComponent<MAIN_gui> ().showUIHud ("damage", dmg_value, gameObject);
			}
		}

		// The player earns dmg/10 rounded, and a merc attacker earns 1 + dmg/15 rounded. A
		// 47-point hit gives the player 5 and a merc 4.
		if ( SHIP_attacked_by != null && SHIP_attacked_by.tag == "SHIP" ) //Attacked by the player
			GlobalVars.PLAYER_xp += Mathf.RoundToInt ( dmg_value / 10f ); //Receive an amount of XP based on the damage done to an enemy ship
		else if ( SHIP_attacked_by != null && SHIP_attacked_by.tag == "NPC_SHIP" && SHIP_attacked_by.GetComponent<NPC_SHIP> ().SHIP_is_merc )
			SHIP_attacked_by.GetComponent<NPC_SHIP> ().SHIP_xp += ( 1 + Mathf.RoundToInt ( dmg_value / 15f ) ); //Rewards the NPC ship, if mercenary, with an amount of XP based on the damage done to an enemy ship.
	}


	/*
	 The law enforcement is called upon when a ship commits an inappropriate action in sector.
	*/
	public void lawEnforcementCheck ()
	{
		// Law ships are requested only for ships with no assigned war faction.
		if( SHIP_war_faction_id == -1)
			MAIN_vars.GO.GetComponent<MAIN_vars> ().lawEnforcement (10, gameObject, SHIP_attacked_by);
	}


	public void dropCargo ()
	{
		// Each cargo entry goes into the crate when a 1..99 roll times SANDBOX_npc_crate_drop is
		// below the world drop chance. With a multiplier of 1 and a chance of 50, rolls 1..49
		// pass, 49 of 99.
		GameObject SHIP_CRATE = (GameObject)Instantiate ( GlobalPrefabs.ITEMPF [ 7 ], transform.position, Quaternion.identity);
		SHIP_CRATE.GetComponent<CRATE> ().CRATE_max_capacity = 1000f;
		SHIP_CRATE.GetComponent<CRATE> ().CRATE_name = SHIP_name + " Crate (" + Random.Range (100, 999).ToString() + ")";
		SHIP_CRATE.GetComponent<CRATE> ().CRATE_owner = SHIP_owner;
		SHIP_CRATE.GetComponent<CRATE> ().CRATE_class = SHIP_class;
		SHIP_CRATE.GetComponent<CRATE> ().CRATE_inventory.Clear ();

		foreach ( DATABASE_ITEM ITEM in NPC_cargo_inventory )
		{
			if (Random.Range (1, 100) * GlobalVars.SANDBOX_npc_crate_drop < GlobalVars.WORLD_OPTIONS_chance_crate_item_drop) 
			{
				SHIP_CRATE.GetComponent<CRATE> ().addToCrateCargo (ITEM.DBid, ITEM.DBqty);
			}
		}

		if (GlobalVars.PLAYER_tactical_overlay)
			MAIN_gui.GO.GetComponent<MAIN_gui> ().toggleTacticalOverlay ("refresh");
	}

	public void dropLoot ()
	{
		MAIN_generator.GO.GetComponent<MAIN_generator> ().dropLootCrate ( SHIP_level, "ship", gameObject );

		if (GlobalVars.PLAYER_tactical_overlay)
			MAIN_gui.GO.GetComponent<MAIN_gui> ().toggleTacticalOverlay ("refresh");
	}


	/*
	 This function sends the current cargo that the merc ship is carrying over to the structure. 
	 The bulk of the cargo is deposited in this function.
	 The rest gets transfered in a crate.
	*/
	public void depositAtStructure ()
	{
		//Sending cargo to the structure if the ship is a silo
		int LOAD_ITEM_VAL = 0;
		//get space in silo
		float SILO_SPACE = SHIP_target.GetComponent<STRUCTURE> ().STRUCTURE_cargo_max + GlobalVars.PLAYER_buff_structure_cargo_size * SHIP_target.GetComponent<STRUCTURE> ().STRUCTURE_cargo_max;
		foreach (DATABASE_ITEM ITEM in SHIP_target.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory)
		{
			SILO_SPACE -= ITEM.DBsize * ITEM.DBqty;
		}

		bool needDropCrate = false;


		foreach (DATABASE_ITEM ITEM in NPC_cargo_inventory)
		{
			if (ITEM.DBtype == "Resource")
			{
				// Each resource loads as many whole units as fit, and any shortfall flags the rest
				// for a crate. With 100 space, size 2 and 80 units, 50 go in and 30 are left over.
				LOAD_ITEM_VAL = Mathf.RoundToInt (Mathf.Floor (SILO_SPACE / ITEM.DBsize));
				if (SILO_SPACE < ITEM.DBsize)
					LOAD_ITEM_VAL = 0;

				if (LOAD_ITEM_VAL > 0 && LOAD_ITEM_VAL >= ITEM.DBqty)
				{
					LOAD_ITEM_VAL = ITEM.DBqty;
				}else
					needDropCrate = true;//if there are some leftover loot we need to drop it into a box

				if ( LOAD_ITEM_VAL > 0 )
				{
					SHIP_target.GetComponent<STRUCTURE>().addToCargo( ITEM.DBid, LOAD_ITEM_VAL );
					SILO_SPACE -= ITEM.DBsize * LOAD_ITEM_VAL;
					addToShipCargo (ITEM.DBid, -LOAD_ITEM_VAL);
				}
			}
		}

		//drop the leftovers as a loot crate
		if (needDropCrate)
		{
			// Every resource still aboard goes into one crate with a capacity of 10000 and is
			// removed from the ship.
			GameObject SHIP_CRATE = (GameObject)Instantiate ( GlobalPrefabs.ITEMPF [ 7 ], transform.position, Quaternion.identity);
			SHIP_CRATE.GetComponent<CRATE> ().CRATE_max_capacity = 10000f;
			SHIP_CRATE.GetComponent<CRATE> ().CRATE_name = SHIP_name + " Crate (" + Random.Range (100, 999).ToString() + ")";
			SHIP_CRATE.GetComponent<CRATE> ().CRATE_owner = SHIP_owner;
			SHIP_CRATE.GetComponent<CRATE> ().CRATE_class = SHIP_class;
			SHIP_CRATE.GetComponent<CRATE> ().CRATE_inventory.Clear ();

			foreach ( DATABASE_ITEM ITEM in NPC_cargo_inventory )
			{
				if (ITEM.DBtype == "Resource" && ITEM.DBqty > 0)
				{
					SHIP_CRATE.GetComponent<CRATE> ().addToCrateCargo (ITEM.DBid, ITEM.DBqty);
					addToShipCargo (ITEM.DBid, -ITEM.DBqty);
				}
			}

			if (GlobalVars.PLAYER_tactical_overlay)
				MAIN_gui.GO.GetComponent<MAIN_gui> ().toggleTacticalOverlay ("refresh");
		}


		// Energy refills and thinkTaskAI runs at once to plan the next leg.
		SHIP_energy = SHIP_max_energy; //restore energy
		thinkTaskAI ();  //Autopilot rounts back to thinktaskAI function
	}



	/*
	 This function loads ore from the silo into the ship's cargo
	*/
	public void loadFromStructure ()
	{
		// Loads only the first resource entry that has stock, taking as many units as the hold
		// fits. It then saves the silo's cargo and moves to transport mode 2.
		int LOAD_ITEM_VAL = 0;
		float CARGO_SPACE = Mathf.Clamp ( SHIP_max_cargo - SHIP_cargo, 0, 100000 );
		foreach (DATABASE_ITEM ITEM in SHIP_target.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory)
		{
			if ( ITEM.DBtype == "Resource" && ITEM.DBqty > 0 )
			{
				LOAD_ITEM_VAL = Mathf.RoundToInt ( Mathf.Floor ( CARGO_SPACE / ITEM.DBsize ) );

				if ( CARGO_SPACE < ITEM.DBsize )
					LOAD_ITEM_VAL = 0;

				if ( LOAD_ITEM_VAL >= ITEM.DBqty )
					LOAD_ITEM_VAL = ITEM.DBqty;

				if ( LOAD_ITEM_VAL <= 0 )
					break;

				addToShipCargo ( ITEM.DBid, LOAD_ITEM_VAL );

				ITEM.DBqty -= LOAD_ITEM_VAL;
				break;
			}
		}

		SHIP_target.GetComponent<STRUCTURE>().saveStructureCargo();
		SHIP_transport_mode = 2;
		SHIP_energy = SHIP_max_energy; //restore energy
		thinkTaskAI (); //Autopilot function goes back to thinktaskAI
	}


	/*
	 This function drops off the ore cargo in the station
	*/
	public void unloadToStation ()
	{
		// Does nothing unless the station is within 300 units. Otherwise every resource is moved
		// into station storage and the transport cycle returns to mode 0.
		if ( Vector3.Distance ( SHIP_target.transform.position, gameObject.transform.position) > 300f )
			return;

		SHIP_transport_mode = 0;
		foreach ( DATABASE_ITEM ITEM in NPC_cargo_inventory )
		{
			if ( ITEM.DBtype == "Resource" && ITEM.DBqty > 0 )
			{
				SHIP_target.GetComponent<STATION> ().addToStationStorage ( ITEM.DBid, ITEM.DBqty );
				addToShipCargo ( ITEM.DBid, -ITEM.DBqty );
			}
		}
	}


	/*
	 This function docks the ship at the station, and for NPC ships removes the ore from the cargo.
	*/
	public void dockAtStation ()
	{
		// The ship is recorded at the station and deactivated, which stops its Update. Mercs
		// refresh the fleet panel. Non-mercs lose all resource cargo, and SHIP_cargo is recomputed
		// from what remains.
		SHIP_target.GetComponent<STATION> ().NPC_docked_ships.Add ( gameObject );
		SHIP_is_docking = true;
		SHIP_is_transporting = false;
		gameObject.SetActive ( false );

		if ( SHIP_is_merc )
		{
			GameObject FLEET_PANEL = GameObject.Find ("panel_SHIP_FLEET");
			SHIP_is_formation_locked = false;
			if (FLEET_PANEL != null)
				FLEET_PANEL.GetComponent<PANEL_fleet>().loadFleetList ();
		}

		if ( !SHIP_is_merc )
		{
			//Create a list of items. A foreach statement is used to add items that are resources to the list. It is then removed.
			List<DATABASE_ITEM> ITEMS_TO_REMOVE = new List<DATABASE_ITEM>();
			foreach ( DATABASE_ITEM ITEM in NPC_cargo_inventory )
			{
				if ( ITEM.DBtype == "Resource" )
				{
					ITEMS_TO_REMOVE.Add ( ITEM );
				}
			}

			foreach ( DATABASE_ITEM ITEM in ITEMS_TO_REMOVE )
			{
				NPC_cargo_inventory.Remove ( ITEM );
			}

			SHIP_cargo = 0;
			foreach (DATABASE_ITEM ITEM in NPC_cargo_inventory)
			{
				SHIP_cargo += (ITEM.DBsize * ITEM.DBqty);
			}						
		}

		if ( GlobalVars.PLAYER_tactical_overlay )
			MAIN_gui.GO.GetComponent<MAIN_gui> ().toggleTacticalOverlay ("refresh");
	}

	/*
	 This function repairs the ship (shield, armor, power, and hull integrity) and brings it out of the port.
	*/
	public void undockFromStation ()
	{
		// Refills energy, shield and armor and recomputes hp. Mercs clear their retreat, and
		// non-mercs return to Neutral tactics.
		SHIP_energy = SHIP_max_energy;
		SHIP_shield = SHIP_max_shield;
		SHIP_armor = SHIP_max_armor;
		SHIP_max_hp = SHIP_max_shield + SHIP_max_armor;
		SHIP_hp = SHIP_max_hp;

		if ( SHIP_is_merc )
		{
			GameObject FLEET_PANEL = GameObject.Find ("panel_SHIP_FLEET");
			if (FLEET_PANEL != null)
			{
				FLEET_PANEL.GetComponent<PANEL_fleet> ().loadFleetList ();
			}
			SHIP_is_retreating_to_station = false;
		}else{
			SHIP_tactics = "Neutral";
		}
		SHIP_attacked_by = null;
		// The station is captured before the target is cleared, so a merc can remove itself from
		// that station's docked list after reactivating.
		GameObject DOCKED_STATION = SHIP_target;
		SHIP_target = null;
		SHIP_follow_target = null;
		SHIP_is_hostile = false;
		resetAI ();
		gameObject.SetActive ( true );

		if ( SHIP_is_merc && DOCKED_STATION != null && DOCKED_STATION.tag == "STATION" )
		{
			foreach ( GameObject GO in DOCKED_STATION.GetComponent<STATION>().NPC_docked_ships )
			{
				if ( GO == gameObject )
				{
					DOCKED_STATION.GetComponent<STATION> ().NPC_docked_ships.Remove ( GO );
					break;
				}
			}
		}

		if ( GlobalVars.PLAYER_tactical_overlay )
			MAIN_gui.GO.GetComponent<MAIN_gui> ().toggleTacticalOverlay ("refresh");
	}

	/// <summary>
	/// A positive id selects material 0, and zero or a negative id selects material 1. A
	/// non-numeric id makes int.Parse throw.
	/// </summary>
	public void swapMaterial ( string id )
	{
		if ( int.Parse ( id ) > 0 )
		{
			GetComponent<MeshRenderer> ().material = SHIP_material [ 0 ]; //material swapping on NPC ship
		}else{
			GetComponent<MeshRenderer> ().material = SHIP_material [ 1 ];
		}
	}


	/*
	 This function detects if the bomb is usable and grabs a usable bomb from the cargo inventory if it exists. It then is released from the ship.
	*/
	public void useBomb ()
	{
		// Collects the ids of bomb items with stock and drops one chosen at random at the ship's
		// position. The first entry with that id loses one unit, and it is removed from cargo once
		// it reaches zero.
		DATABASE_ITEM UNLOADED_ITEM = null;
		int LOADING_BOMB_ID = 0;

		available_bombs.Clear ();	// clears the bomb array

		foreach (DATABASE_ITEM ITEM in NPC_cargo_inventory)
		{
			if (ITEM.DBsubclass == "Bomb" && ITEM.DBqty > 0)
			{
				available_bombs.Add (ITEM.DBid);
			}
		}

		if (available_bombs.Count > 0)
		{
			int BOMB_CHOICE = Random.Range ( 0, available_bombs.Count - 1 );
			LOADING_BOMB_ID = available_bombs [BOMB_CHOICE];

			if ( LOADING_BOMB_ID > 0 )
			{
				foreach ( DATABASE_ITEM ITEM in NPC_cargo_inventory )
				{
					if ( ITEM.DBid == LOADING_BOMB_ID )
					{
						GameObject ITEM_BOMB = (GameObject)Instantiate ( GlobalPrefabs.ITEM_usable [ ITEM.DBprefab_id ] );
						ITEM_BOMB.GetComponent<AOE_bomb> ().item_raw_data = ITEM.DBrawdata;
						ITEM_BOMB.transform.position = transform.position;
						ITEM.DBqty--;

						if ( ITEM.DBqty > 0 )
							break;
						else
						{
							UNLOADED_ITEM = ITEM;
							break;
						}
					}
				}
			}

			if ( UNLOADED_ITEM != null )
			{
				NPC_cargo_inventory.Remove ( UNLOADED_ITEM );
				UNLOADED_ITEM = null;
			}
		}
	}


	/*
	 These particle system functions check the status of the NPC ship and determines what kind of damage to burst out
	*/
	public void shipFX ( int count, int prefab_id )
	{
		// Effects spawn at random vertices of this ship's merged mesh, facing outward from its
		// centre. They are parented to the ship so they move with it, and each runs a 10 second
		// particle timer.
		Vector3[] ship_vertices = GetComponent<MeshFilter> ().mesh.vertices; 

		for ( int i = 0; i < count; i++ )
		{
			int RANDOM_CHOICE = Random.Range ( 0, ship_vertices.Length );
			Vector3 SHIP_MESH_VERTEX = transform.TransformPoint (ship_vertices [ RANDOM_CHOICE ]);

			Quaternion ship_spawn_rotation = Quaternion.LookRotation ( SHIP_MESH_VERTEX - transform.position );
			GameObject SHIP_DMG_PARTICLE = (GameObject)Instantiate ( SHIP_fx [ prefab_id ], SHIP_MESH_VERTEX, Quaternion.identity );
			SHIP_DMG_PARTICLE.transform.rotation = ship_spawn_rotation;
			SHIP_DMG_PARTICLE.transform.SetParent ( transform );

			SHIP_DMG_PARTICLE.GetComponent<ship_fx> ().particle_system_timer = 10f;
		}
	}


	/*
	 This function returns a game object of a silo. The closest one to the ship is returned and set as the target, for mining purposes.
	*/
	public GameObject findClosestSilo ()
	{
		// Only silos within 10000 units qualify, and the method returns null when none does.
		GameObject[] structures = GameObject.FindGameObjectsWithTag ( "STRUCTURE" );
		GameObject nearest = null;
		if ( structures.Length != 0 )
		{
			float distance = 10000.0f;
			foreach ( GameObject structure in structures )
			{
				if ( structure != null && structure.GetComponent<STRUCTURE> ().STRUCTURE_type == "Silo" )
				{
					float calc_dist = Vector3.Distance ( structure.transform.position, gameObject.transform.position );
					if ( calc_dist < distance )
					{
						distance = calc_dist;
						nearest = structure;
					}
				}
			}
		}

		if ( nearest != null )
			return nearest;

		return null;
	}


	/* 
	 This function returns a station for the ship. The closest one to the ship is returned and set as the target, for mining purposes.
	*/
	public GameObject findClosestStation ()
	{
		// Only stations within 10000 units qualify, and the method returns null when none does.
		GameObject[] stations = GameObject.FindGameObjectsWithTag ( "STATION" );
		GameObject nearest = null;
		if ( stations.Length != 0 )
		{
			float distance = 10000.0f;
			foreach ( GameObject station in stations )
			{
				if ( station != null )
				{
					float calc_distance = Vector3.Distance ( station.transform.position, gameObject.transform.position );
					if ( calc_distance < distance )
					{
						distance = calc_distance;
						nearest = station;
					}
				}
			}
		}
		return nearest;
	}


	/*
	 This function returns the closest game object that has not been scanned. This option is primarily used for scanning ships.
	 The closest game object is set as the default target to find and scan.
	*/
	public GameObject findClosestUnscanned ()
	{
		// One best distance, starting at 25000, is shared across stations, gates and structures.
		// The result is therefore the nearest unscanned object of any of the three kinds, or null.
		GameObject nearest = null;
		float distance = 25000f;

		GameObject[] check_stations = GameObject.FindGameObjectsWithTag ("STATION");
		if ( check_stations.Length != 0 )
		{
			foreach ( GameObject station in check_stations )
			{
				if ( station != null && !station.GetComponent<STATION>().STATION_prescanned )
				{
					float calc_distance = Vector3.Distance ( station.transform.position, gameObject.transform.position );
					if ( calc_distance < distance )
					{
						distance = calc_distance;
						nearest = station;
					}
				}
			}
		}

		GameObject[] check_gates = GameObject.FindGameObjectsWithTag ("WARPGATE");
		if ( check_gates.Length != 0 )
		{
			foreach ( GameObject warpgate in check_gates )
			{
				if ( warpgate != null && !warpgate.GetComponent<WARPGATE>().WARPGATE_prescanned )
				{
					float calc_distance = Vector3.Distance ( warpgate.transform.position, gameObject.transform.position );
					if ( calc_distance < distance )
					{
						distance = calc_distance;
						nearest = warpgate;
					}
				}
			}
		}

		GameObject[] check_structures = GameObject.FindGameObjectsWithTag ("STRUCTURE");

		if ( check_structures.Length != 0 )
		{
			foreach ( GameObject structure in check_structures )
			{
				if ( structure != null && !structure.GetComponent<STRUCTURE>().STRUCTURE_prescanned )
				{
					float calc_distance = Vector3.Distance ( structure.transform.position, gameObject.transform.position );
					if ( calc_distance < distance )
					{
						distance = calc_distance;
						nearest = structure;
					}
				}
			}
		}
		 
		return nearest;
	}
}
