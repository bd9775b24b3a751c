/*
 * Drives one drone as a per-frame state machine keyed on the DRONE_command string. It picks an
 * orbit point around its target, flies there, and on each action cycle checks whether the target
 * is in reach, then runs whichever ability matches: mining, salvage, combat, defense, repair,
 * towing, scanning, bombing, leeching or stealing. When cargo is full, bombs run out, a stage
 * counter reaches 10 or energy is spent, the drone flies back to DRONE_parent and parks through
 * dockDrone; for delivery, reload and recharge trips it then unloads or resupplies and relaunches
 * after a timed wait. loadDrone parses the stats from a ';'-separated record and, for drones of
 * the player ship, compounds player and ship buffs into them. droneDoAction applies the chosen
 * effect and calls the cargo, theft, bomb and scan helpers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every field is public except two temporaries, so other components can read and set command,
/// target and stats directly. The Update command chain branches only on DRONE_command, and a value
/// it does not know, such as "Docked", makes the chain do nothing that frame.
/// </summary>
public class DRONE : MonoBehaviour {

	//misc//
	public int DRONE_id;
	public string DRONE_name;
	public string DRONE_type;
	/// <summary>
	/// False until the first docked frame has run, so recharge and repair in the bay are skipped on
	/// that frame; Start resets it to false.
	/// </summary>
	public bool DRONE_first_load;
	/// <summary>
	/// Raw '#'-separated ability block: field 0 holds an 'r,g,b,a' light color and fields 1 to 10
	/// hold the ten ability strengths, in the order loadDrone parses them.
	/// </summary>
	public string DRONE_abilities;

	//basic data//
	public string DRONE_command;
	/// <summary>
	/// Current ability or delivery step, such as "Mining", "Deliver Ore" or "Reload". The Action
	/// branch of Update sets it; droneDoAction and OnTriggerEnter read it to pick an effect, and
	/// the docked branch reads it to decide whether to relaunch.
	/// </summary>
	public string DRONE_action;
	public int DRONE_level;
	/// <summary>
	/// Leash distance from DRONE_parent; beyond it the drone is flagged out of range and its
	/// velocity is damped every frame. loadDrone also derives DRONE_action_distance from it, before
	/// buffs.
	/// </summary>
	public float DRONE_range;
	public float DRONE_speed;
	/// <summary>
	/// Force magnitude for the current frame, recomputed from DRONE_speed on each undocked frame,
	/// so writing to it lasts only until the next frame.
	/// </summary>
	public float DRONE_thrust;
	public float DRONE_max_energy;
	/// <summary>
	/// Battery level. It drains in flight and is spent by each ability, and reaching zero while
	/// away from the parent forces a return to the bay; leeching is the one action that adds to it.
	/// </summary>
	public float DRONE_energy;
	public float DRONE_max_hp;
	public float DRONE_hp;
	/// <summary>
	/// Effect objects indexed by the playDroneFx callers: 0 mining, 1 attack, 2 intercepted shot, 3
	/// repair, 4 salvage, 5 towing, 6 scanning, 7 bombing, 8 leeching, 9 stealing. The array
	/// therefore needs at least ten entries for every ability to play its effect.
	/// </summary>
	public GameObject[] DRONE_fx;
	public float DRONE_size;
	/// <summary>
	/// Owner that the drone idles around, docks into and delivers to. Comparing it with
	/// GlobalGUIVars.SHIP_gameobject is how this code tells player drones from others.
	/// </summary>
	public GameObject DRONE_parent;
	/// <summary>
	/// Object the drone flies to and acts on. A null target is replaced by DRONE_parent on the next
	/// undocked frame, which makes the parent the idle target.
	/// </summary>
	public GameObject DRONE_target;
	public bool DRONE_is_autotarget;
	/// <summary>
	/// ';'-separated record parsed by loadDrone; Start calls loadDrone, so it has to be set before
	/// Start runs.
	/// </summary>
	public string DRONE_raw_data;
	public string DRONE_icon_filename;

	//inventory data//
	public List<DATABASE_ITEM> DRONE_cargo_inventory = new List<DATABASE_ITEM>();
	
	//unity components//
	public Light DRONE_light;
	public ParticleSystem DRONE_halo;
	public Rigidbody DRONE_rigidbody;
	public BoxCollider DRONE_collider;
	/// <summary>
	/// Enabled by Update only while DRONE_aoe_is_active is true and the drone is undocked;
	/// repairing and defending turn that flag on.
	/// </summary>
	public SphereCollider DRONE_aoe_collider;
	public Material[] DRONE_materials;
	public MeshRenderer DRONE_mesh_renderer;

	//motion vars//
	public Vector3 DRONE_goto_location;
	/// <summary>
	/// Random offset of length DRONE_orbit_distance, or 10 when the player is docked and the drone
	/// idles at its parent; it is subtracted from the target position to get the point the drone
	/// steers toward.
	/// </summary>
	public Vector3 DRONE_goto_orbit_shift;
	public float DRONE_dist_to_target;
	public float DRONE_dist_to_ship;

	//cargo vars//
	public float DRONE_cargo;
	/// <summary>
	/// Cargo volume limit. Bomber drones reuse DRONE_cargo as their loaded-bomb count: a reload
	/// sets it to 1 and each drop clears it to 0.
	/// </summary>
	public float DRONE_cargo_max;
	/// <summary>
	/// Per-type parameter from field 21 of the record, parsed as an int where used: attack damage,
	/// bomb item id, or energy handed over on recharge. A burglar overwrites it with the id of the
	/// item it stole and blanks it after delivery.
	/// </summary>
	public string DRONE_special_value;

	//abilities vars//
	public float DRONE_mining;
	public float DRONE_attack;
	public float DRONE_defense;
	public float DRONE_repair;
	public float DRONE_salvage;
	public float DRONE_tractor;
	public float DRONE_scanner;
	public float DRONE_bomber;
	public float DRONE_leech;
	public float DRONE_burglar;

	//states//
	public bool DRONE_is_docked;
	public bool DRONE_is_selected;
	public bool DRONE_is_in_range;
	/// <summary>
	/// Request flag for the area collider; each undocked frame, Update brings
	/// DRONE_aoe_collider.enabled into line with it.
	/// </summary>
	public bool DRONE_aoe_is_active;
	/// <summary>
	/// Accumulates GAMETIMER. In Goto it counts toward the next action cycle and in the bay toward
	/// relaunch after 5; it is reset to 0 at each switch.
	/// </summary>
	public float DRONE_action_timer;
	/// <summary>
	/// Scaled seconds between action checks. Start sets 3, so at game speed 1 a drone tries its
	/// ability roughly every three seconds.
	/// </summary>
	public float DRONE_action_cycle_time;
	/// <summary>
	/// Reach for an action: both the ray length and the distance at which the target counts as
	/// reachable. Start sets 250, then loadDrone replaces it with one fifth of the unbuffed range,
	/// e.g. range 500 gives 100.
	/// </summary>
	public float DRONE_action_distance;
	public float DRONE_orbit_distance;
	/// <summary>
	/// Progress counter for scanning, leeching and stealing. Each cycle adds the rounded ability
	/// strength, 10 is the threshold, and the counter is zeroed on every docked frame.
	/// </summary>
	public float DRONE_action_stage;

	//temporary vars//
	public float GAMETIMER;
	/// <summary>
	/// Thrust after the close-range reductions in Goto, computed fresh on every Goto frame.
	/// </summary>
	public float ADJ_DRONE_thrust;
	/// <summary>
	/// Sum of the eleven player drone buffs as seen when the drone last loaded or last raised the
	/// upgrade notice; Update compares a fresh sum against it.
	/// </summary>
	public float drone_upgrade_value;
	private float tmp_upgrade_value;
	/// <summary>
	/// Limit that the Goto action timer is compared against; it is set from DRONE_action_cycle_time
	/// on every Goto frame.
	/// </summary>
	private float action_max_timer;


	//main loop//
	void Start () {
		// Start resets the transient state and loop timings before loadDrone parses the stats, so
		// loadDrone's value for DRONE_action_distance replaces the 250 set here.
		DRONE_first_load = false;
		DRONE_aoe_is_active = false;
		DRONE_action_timer = 0;
		DRONE_action_cycle_time = 3;
		DRONE_orbit_distance = 25;
		DRONE_action_distance = 250;
		loadDrone ();
	}

	/// <summary>
	/// Each frame runs three stages in order. First comes upkeep while undocked: death, area
	/// collider, upgrade notice, target fallback, range and thrust. Then exactly one branch of the
	/// command chain runs, and last comes the energy and bay handling keyed on whether the command
	/// is "Docked". Because the chain is else-if, a command set in one branch is only acted on the
	/// next frame.
	/// </summary>
	void Update () {
		GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

		//docked test
		if (DRONE_is_docked == false) {
			//destroy drone //
			if(DRONE_hp<0 && DRONE_parent == GlobalGUIVars.SHIP_gameobject){
				// Only drones owned by the player ship are removed on death, and HP of exactly 0
				// does not count. The drone is taken out of the ship's drone list before the
				// object is destroyed.
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory.Remove(gameObject);
				Destroy(gameObject);
			}

			//drone aoe //
			if(DRONE_aoe_collider.enabled == false && DRONE_aoe_is_active == true){
				// Toggling only on a mismatch avoids writing the enabled flag every frame.
				DRONE_aoe_collider.enabled = true;
			}else if(DRONE_aoe_collider.enabled == true && DRONE_aoe_is_active == false){
				DRONE_aoe_collider.enabled = false;
			}

			//drone upgrade gui feedback//
			tmp_upgrade_value =  GlobalVars.PLAYER_buff_drone_range 
							   + GlobalVars.PLAYER_buff_drone_mining 
							   + GlobalVars.PLAYER_buff_drone_combat 
							   + GlobalVars.PLAYER_buff_drone_defense 
							   + GlobalVars.PLAYER_buff_drone_repair 
							   + GlobalVars.PLAYER_buff_drone_salvage 
							   + GlobalVars.PLAYER_buff_drone_tractor 
							   + GlobalVars.PLAYER_buff_drone_scanner 
							   + GlobalVars.PLAYER_buff_drone_bomber 
							   + GlobalVars.PLAYER_buff_drone_leech 
							   + GlobalVars.PLAYER_buff_drone_burglar;
			// Any change in the summed buffs, up or down, shows the upgrade notice once and stores
			// the new sum. The drone's own stats stay as loaded until loadDrone runs again.
			if(tmp_upgrade_value != drone_upgrade_value){
				drone_upgrade_value = tmp_upgrade_value;
				GameObject msgbox_upgrade = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox_upgrade.SetActive(true);
				msgbox_upgrade.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Drone firmware upgrade required.";
				msgbox_upgrade.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "A newly trained skill requires that you upgrade your drones to improve their abilities. The bonus from this skill will not be applied until the drone is docked, and recovered into the cargo bay for upgrades.";
				msgbox_upgrade.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "drones.png";
				msgbox_upgrade.GetComponent<PANEL_msgbox>().updateMsg();	
				MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
			}

			//go idle if no target //
			if (DRONE_target == null) {
				// A null target means idle, so the drone falls back to orbiting its parent; this
				// is also how a "Return" command, which nulls the target, finishes.
				DRONE_target = DRONE_parent;
			}

			//calculations //
			DRONE_dist_to_ship = Vector3.Distance (this.transform.position, DRONE_parent.transform.position);
			DRONE_dist_to_target = Vector3.Distance (this.transform.position, DRONE_target.transform.position);
			if (DRONE_dist_to_ship <= DRONE_range) {
				DRONE_is_in_range = true;
			}else{
				DRONE_is_in_range = false;
				// Out of range, velocity is cut to 75% every frame, e.g. 40 becomes 30 and then
				// 22.5.
				DRONE_rigidbody.velocity = DRONE_rigidbody.velocity * .75f;
				action_max_timer = action_max_timer * 8;
			}

			this.transform.LookAt(DRONE_target.transform);
			// Thrust is lower while the player is docked or the drone is within orbit distance of
			// its parent. Example: speed 10 with a 0.02 frame at game speed 1 gives 10*0.4 = 4
			// close in, versus 10*2 = 20 further out.
			if (GlobalVars.PLAYER_isdocked == true || DRONE_dist_to_ship<DRONE_orbit_distance ) {
				DRONE_thrust = DRONE_speed * (GAMETIMER*20);
			}else{
				DRONE_thrust = DRONE_speed * (GAMETIMER*100);
			}

		}


		//commands//

		//get new location//
		if (DRONE_command == "Get Location") {
			// A new random orbit point is drawn on every pass, so each action cycle moves the
			// drone to a different spot around the target, 25 units out with Start's orbit
			// distance.
			DRONE_goto_orbit_shift = Random.onUnitSphere * DRONE_orbit_distance;
			DRONE_command = "Goto";
			// With the player docked and the drone idling at its parent, the orbit shrinks to 10
			// units.
			if(GlobalVars.PLAYER_isdocked == true && DRONE_target == DRONE_parent){
				DRONE_goto_orbit_shift = Random.onUnitSphere * 10;
			}
		}

		//return home //
		else if (DRONE_command == "Return") {
			// Clearing the target lets the undocked upkeep re-point it at the parent on the next
			// frame, before Get Location runs.
			DRONE_target = null;
			DRONE_command = "Get Location";
		}

		//goto location//
		else if (DRONE_command == "Goto") {

			//approach target//
			DRONE_goto_location = DRONE_target.transform.position - DRONE_goto_orbit_shift;

			this.transform.LookAt(DRONE_target.transform);
			// The timer advances only in Goto, so time spent docking or in other states does not
			// count toward the next cycle.
			DRONE_action_timer = DRONE_action_timer + GAMETIMER;

			//switch to action loop//
			action_max_timer = DRONE_action_cycle_time;
			// Once the timer passes the cycle time, e.g. 3 s, the Action branch runs on the next
			// frame; thrust is still applied on this one.
			if (DRONE_action_timer > action_max_timer) {
				DRONE_action_timer = 0;
				DRONE_command = "Action";
			}

			//apply thrust with nerf if super close to target//
			ADJ_DRONE_thrust = DRONE_thrust;
			// Within 100 units of the target thrust is halved; a mining or salvage drone near a
			// RESOURCE drops to a fifth instead, e.g. 20 becomes 10 or 4.
			if (DRONE_dist_to_target < 100) {
				ADJ_DRONE_thrust = DRONE_thrust / 2;
			}		
			if (DRONE_dist_to_target < 100) {
				if(DRONE_salvage>0 || DRONE_mining > 0){
					if(DRONE_target.tag == "RESOURCE"){
						ADJ_DRONE_thrust = DRONE_thrust / 5;
					}
				}
			}

			// Direction is normalized, so ADJ_DRONE_thrust alone sets the size of the force added
			// toward the orbit point on each Goto frame.
			DRONE_rigidbody.AddForce ((DRONE_goto_location - this.transform.position).normalized * ADJ_DRONE_thrust);
		}

		//action in progress //
		else if (DRONE_command == "Action") {
			DRONE_command = "Get Location"; //failsafe to repeat the action loop if nothing is done for some reason

			//look at target //
			this.transform.LookAt(DRONE_target.transform);

			//check to see if the current target is acquireable in time with the current aim.//
			RaycastHit hit;
			// The ray is cast along the drone's facing, which LookAt has just aimed at the target,
			// and is limited to DRONE_action_distance; the distance test lets a close target pass
			// this gate too.
			if(Physics.Raycast(this.transform.position,this.transform.forward,out hit, DRONE_action_distance, -8197) || DRONE_dist_to_target <= DRONE_action_distance ){
				// Every ability below acts only when the ray landed on the target itself. The
				// checks are independent ifs, so a drone with several abilities can run more than
				// one per cycle, and the last one to set DRONE_action and DRONE_command decides
				// the next state.
				if(hit.transform == DRONE_target.transform){

					//mining//
					if(hit.transform.gameObject.tag == "RESOURCE" && DRONE_energy > 0){
						// Mining takes asteroid or energy resources; with cargo full, the drone
						// switches to Deliver Ore and heads for the bay instead of mining.
						if(hit.transform.gameObject.GetComponent<RESOURCE>().RESOURCE_type == "Asteroid" || hit.transform.gameObject.GetComponent<RESOURCE>().RESOURCE_type == "Energy"){
							if(DRONE_mining > 0){
								if(DRONE_cargo < DRONE_cargo_max){
									DRONE_action = "Mining";
									DRONE_command = "Get Location";
									droneDoAction(hit.transform.gameObject);
								}else{
									DRONE_action = "Deliver Ore";
									DRONE_command = "Dock Bay";
								}
							}
						}
						//salvage//
						if(hit.transform.gameObject.GetComponent<RESOURCE>().RESOURCE_type == "Salvage" && DRONE_salvage > 0){
							// Salvage uses the same cargo limit, with Deliver Debris as its return
							// trip.
							if(DRONE_cargo < DRONE_cargo_max){
								DRONE_action = "Salvaging";
								DRONE_command = "Get Location";
								droneDoAction(hit.transform.gameObject);
							}else{
								DRONE_action = "Deliver Debris";
								DRONE_command = "Dock Bay";
							}
						}
					}


					//combat//
					if(DRONE_attack > 0 && DRONE_energy > 0){

						// do_damage starts false, and any of these rules can set it: raider or
						// hostile NPC ships; any NPC ship or structure when this is a player drone
						// and the player's friendly fire is on; any SHIP-tagged ship when this is
						// not a player drone; and raider structures.
						bool do_damage = false;

						//NPC base violation//
						if(hit.transform.gameObject.tag == "NPC_SHIP" && hit.transform.gameObject.GetComponent<NPC_SHIP>().SHIP_is_raider==true){
							do_damage = true;
						}
						//NPC hostile as default//
						if(hit.transform.gameObject.tag == "NPC_SHIP" && hit.transform.gameObject.GetComponent<NPC_SHIP>().SHIP_is_hostile==true){
							do_damage = true;
						}
						//NPC friendly fire//
						if(hit.transform.gameObject.tag == "NPC_SHIP" && DRONE_parent == GlobalGUIVars.SHIP_gameobject && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true){
							do_damage = true;
						}
						//Other player ships//
						if(hit.transform.gameObject.tag == "SHIP" && DRONE_parent != GlobalGUIVars.SHIP_gameobject){
							do_damage = true;
						}
						//structure raider//
						if(hit.transform.gameObject.tag == "STRUCTURE" && hit.transform.gameObject.GetComponent<STRUCTURE>().STRUCTURE_is_raider==true){
							do_damage = true;
						}
						if(hit.transform.gameObject.tag == "STRUCTURE" && DRONE_parent == GlobalGUIVars.SHIP_gameobject && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true){
							do_damage = true;
						}

						// The attack itself costs DRONE_attack energy inside droneDoAction.
						if(do_damage==true){
							DRONE_action = "Attacking";
							DRONE_command = "Get Location";
							droneDoAction(hit.transform.gameObject);
						}
					}

					//defense//
					if(hit.transform.gameObject == DRONE_target && DRONE_defense > 0 && DRONE_energy > 0){
						// Defending and repairing only need the ray to hit the target, which may
						// be the parent itself. They set DRONE_aoe_is_active, and the interception
						// and healing happen in OnTriggerEnter.
						DRONE_action = "Defending";
						DRONE_command = "Get Location";
						droneDoAction(hit.transform.gameObject);
					}

					//repair//
					if(hit.transform.gameObject == DRONE_target && DRONE_repair > 0 && DRONE_energy > 0){
						DRONE_action = "Repairing";
						DRONE_command = "Get Location";
						droneDoAction(hit.transform.gameObject);
					}

					//tractor//
					if(hit.transform.gameObject == DRONE_target && DRONE_tractor > 0 && DRONE_energy > 0){
						// Towing is gated here only on the target; droneDoAction skips it when the
						// target is the parent.
						DRONE_action = "Towing";
						DRONE_command = "Get Location";
						droneDoAction(hit.transform.gameObject);
					}	

					//scanner//
					if(DRONE_scanner > 0 && DRONE_energy > 0){
						// Scanning has no test beyond the ray gate; droneDoAction skips it when
						// the target is the parent.
						DRONE_action = "Scanning";
						DRONE_command = "Get Location";
						droneDoAction(hit.transform.gameObject);
					} 

					//bomber//
					if(DRONE_bomber > 0 && DRONE_energy > 0){

						// Bombing uses the same hostility rules as combat.
						bool do_damage = false;

						//NPC base violation//
						if(hit.transform.gameObject.tag == "NPC_SHIP" && hit.transform.gameObject.GetComponent<NPC_SHIP>().SHIP_is_raider==true){
							do_damage = true;
						}
						//NPC hostile as default//
						if(hit.transform.gameObject.tag == "NPC_SHIP" && hit.transform.gameObject.GetComponent<NPC_SHIP>().SHIP_is_hostile==true){
							do_damage = true;
						}
						//NPC friendly fire//
						if(hit.transform.gameObject.tag == "NPC_SHIP" && DRONE_parent == GlobalGUIVars.SHIP_gameobject && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true){
							do_damage = true;
						}
						//Other player ships//
						if(hit.transform.gameObject.tag == "SHIP" && DRONE_parent != GlobalGUIVars.SHIP_gameobject){
							do_damage = true;
						}
						//structure raider//
						if(hit.transform.gameObject.tag == "STRUCTURE" && hit.transform.gameObject.GetComponent<STRUCTURE>().STRUCTURE_is_raider==true){
							do_damage = true;
						}
						if(hit.transform.gameObject.tag == "STRUCTURE" && DRONE_parent == GlobalGUIVars.SHIP_gameobject && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true){
							do_damage = true;
						}

						if(do_damage==true){
							// Here DRONE_cargo holds the loaded-bomb count. With a bomb loaded the
							// drone bombs; with none it docks to reload the item named by
							// DRONE_special_value.
							if(DRONE_cargo > 0){
								DRONE_action = "Bombing";
								DRONE_command = "Get Location";
								droneDoAction(hit.transform.gameObject);
							}else{
								DRONE_action = "Reload";
								DRONE_command = "Dock Bay";
							}
						}
					}

					//leech//
					if(hit.transform.gameObject == DRONE_target && DRONE_target != DRONE_parent && DRONE_leech > 0 && DRONE_energy > 0){		
						// Leeching repeats until the stage counter reaches 10, then the drone
						// returns to hand the energy over; the parent is never a leech target.
						if(DRONE_action_stage < 10){
							DRONE_action = "Leeching";
							DRONE_command = "Get Location";
							droneDoAction(hit.transform.gameObject);	
						}else{
							DRONE_action = "Recharge";
							DRONE_command = "Dock Bay";	
						}
					}	

					//burglar//
					if(hit.transform.gameObject == DRONE_target && DRONE_target != DRONE_parent && DRONE_burglar > 0 && DRONE_energy > 0){		
						// Stealing also runs until stage 10; from then on the drone docks to
						// deliver whatever id stealCargoItem left in DRONE_special_value.
						if(DRONE_action_stage < 10){
							DRONE_action = "Stealing";
							DRONE_command = "Get Location";
							droneDoAction(hit.transform.gameObject);	
						}else{
							DRONE_action = "Deliver Item";
							DRONE_command = "Dock Bay";	
						}
					}				
				}
			}else{
				//drone is off target, break ability state.
				DRONE_action = "";
			}

		}

		//dock bay //
		else if (DRONE_command == "Dock Bay") {
			DRONE_dist_to_ship = Vector3.Distance (this.transform.position, DRONE_parent.transform.position);
			// Docking happens once the drone is within 20 units. Thrust toward the parent is still
			// added this frame, but dockDrone has made the rigidbody kinematic, so that force does
			// not move it.
			if (DRONE_dist_to_ship < 20) {
				dockDrone ();
			}
			DRONE_rigidbody.AddForce ((DRONE_parent.transform.position - this.transform.position).normalized * DRONE_thrust);	
		}

		//undock bay //
		else if (DRONE_command == "Undock Bay") {
			// Relaunch places the drone within 5 units of its parent and restores physics, undoing
			// dockDrone.
			this.transform.position = DRONE_parent.transform.position + Random.insideUnitSphere * 5;
			DRONE_rigidbody.isKinematic = false;
			DRONE_command = "Get Location";
		}

		//assigned target//
		else if (DRONE_command == "Engage") {
			// Engage copies the player ship's current target whoever owns this drone; if that
			// target is null, it becomes the parent on the next frame.
			DRONE_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target;
			DRONE_command = "Get Location";
		}


		//drone is alive and in flight//
		if (DRONE_energy < 0) {
			// Ability costs can push energy below zero; this clamp pulls it back to 0 once per
			// frame.
			DRONE_energy = 0;
		}
		// Any command other than "Docked" counts as flying, and the drone drains 0.05 per scaled
		// second; e.g. 100 energy lasts 2000 s of game time without ability use.
		if (DRONE_command != "Docked") {
			DRONE_is_docked = false;
			DRONE_energy -= GAMETIMER * .05f;

			//drone is out of energy , issue dock command//
			if(DRONE_energy<=0 && DRONE_target != DRONE_parent){
				// Running dry forces a return, drops the area effect and re-targets the parent.
				// Once the target is the parent this no longer fires, so an empty drone idling at
				// its parent does not keep re-issuing the dock.
				DRONE_energy = 0;
				DRONE_command = "Dock Bay";
				DRONE_target = DRONE_parent;
				DRONE_aoe_is_active = false;
			}
		}

		//drone has docked//
		if (DRONE_command == "Docked") {
			// While docked, the is_docked flag stops the upkeep block, and the stage counter is
			// reset so scanning, leeching and stealing start over after relaunch.
			DRONE_is_docked = true;
			DRONE_action_stage = 0;

			//after the first load, recharge the drone battery and repair HP.//
			if(DRONE_first_load == true){
				// Recharge and repair draw from the player ship's energy, whichever object owns
				// the drone. Energy climbs 1.25 and HP 0.25 per scaled second, each costing the
				// ship 0.75, and both stop once the ship's energy is no longer above 0.
				if(DRONE_energy < DRONE_max_energy && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy>0){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy -= GAMETIMER * .75f;
					DRONE_energy += GAMETIMER * 1.25f;
				}
				if(DRONE_hp < DRONE_max_hp && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy>0){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy -= GAMETIMER * .75f;
					DRONE_hp += GAMETIMER * .25f;
				}
			}
			DRONE_first_load = true;

			//offload cargo if not empty //
			if(DRONE_cargo > 0){
				// Only SHIP-tagged parents receive the items, but the list and the cargo volume
				// are cleared for every parent.
				foreach(DATABASE_ITEM item in DRONE_cargo_inventory){
					//transfer to parent//
					if(DRONE_parent.tag == "SHIP"){
						DRONE_parent.GetComponent<SHIP>().addToShipCargo(item.DBid, item.DBqty);
					}
				}
				DRONE_cargo_inventory.Clear();
				DRONE_cargo = 0;
			}


			//deliver ore//
			if(DRONE_action == "Deliver Ore" || DRONE_action == "Deliver Debris" || DRONE_action == "Reload" || DRONE_action == "Recharge" || DRONE_action == "Deliver Item"){
				// Only these five actions relaunch. A drone that docked for any other reason, such
				// as running out of energy, stays "Docked" until its command is changed.
				DRONE_action_timer = DRONE_action_timer + GAMETIMER;
				// After more than 5 scaled seconds in the bay, the action is restored to its
				// working form and the drone is relaunched.
				if (DRONE_action_timer > 5) {
					DRONE_action_timer = 0;
					if(DRONE_action == "Deliver Ore"){
						DRONE_action = "Mining";
					}
					if(DRONE_action == "Deliver Debris"){
						DRONE_action = "Salvaging";
					}
					//deliver loot//
					if(DRONE_action == "Deliver Item"){
						// A burglar goes back to Stealing whether or not it carried anything.
						DRONE_action = "Stealing";
						// DRONE_special_value holds the stolen item id. It is blanked after
						// delivery, so a dock with nothing stolen since delivers nothing.
						if(DRONE_special_value != "" && int.Parse(DRONE_special_value)>0){
							//deliver item to structure//
							if(DRONE_parent.tag == "STRUCTURE"){
								// The item is added with quantity 1 to whichever kind of parent
								// the tag names.
								DRONE_parent.GetComponent<STRUCTURE>().addToCargo(int.Parse(DRONE_special_value),1);
							}
							//deliver item to npc ship//
							if(DRONE_parent.tag == "NPC_SHIP"){
								DRONE_parent.GetComponent<NPC_SHIP>().addToShipCargo(int.Parse(DRONE_special_value),1);
							}
							//deliver item to player ship//
							if(DRONE_parent.tag == "SHIP"){

								DRONE_parent.GetComponent<SHIP>().addToShipCargo(int.Parse(DRONE_special_value),1);
							}
							DRONE_special_value = "";
						}
					}



					//reload ammo from player ship cargo//
					if(DRONE_action == "Reload"){
						// Reload takes one bomb of id DRONE_special_value from the player ship.
						// Without stock, the drone turns to "Empty", targets its parent and still
						// relaunches, so it returns to orbiting there.
						if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(int.Parse(DRONE_special_value), 1)){
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(DRONE_special_value),-1);
							DRONE_action = "Bombing";
							DRONE_cargo = 1;
						}else{
							DRONE_action = "Empty";
							DRONE_target = DRONE_parent;
						}
					}
					//recharge energy from player ship battery//
					if(DRONE_action == "Recharge"){
						// Recharge hands DRONE_special_value energy to the player ship, then
						// resumes leeching.
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy += int.Parse(DRONE_special_value);
						DRONE_action = "Leeching";
					}
					DRONE_command = "Undock Bay";
				}
			}
				
		}

		//player is docked//
		if (GlobalVars.PLAYER_isdocked==true && DRONE_parent==GlobalGUIVars.SHIP_gameobject) {
			// While the player is docked, that player's drones are held at full energy every
			// frame.
			DRONE_energy = DRONE_max_energy;
		}

	} //update loop //



	//docks the drone //
	public void dockDrone(){
		// Guarded so repeat calls do nothing. It freezes physics, moves the drone to a fixed
		// far-off point and switches the command, so Update's docked stage takes over on the next
		// frame.
		if (DRONE_command != "Docked") {
			DRONE_rigidbody.isKinematic = true;
			this.transform.position = new Vector3 (0, -60000, 0);
			DRONE_command = "Docked";
		}
	}

	//droneDoAction //
	public void droneDoAction(GameObject action_gameobject){

		//no actions while the player is docked//
		if (GlobalVars.PLAYER_isdocked == true) {
			// While the player is docked no ability has any effect, and the skill bonus at the end
			// is not added either.
			return;
		}

		// Applies the effect of the DRONE_action that Update chose to the hit object. Each action
		// is its own if, so only the branch matching the current string runs. Every call that gets
		// past the docked check ends by adding to the pilot panel's drone skill bonus.
		this.transform.LookAt (action_gameobject.transform);

		//mining//
		if (DRONE_action == "Mining" || DRONE_action == "Salvaging") {
			// Mining yield is the mining strength times the sandbox harvest rate, rounded, while
			// salvage ignores the rate. Example: mining 4 at rate 1.5 gives 6.
			int mining_amt = Mathf.RoundToInt(DRONE_mining * GlobalVars.SANDBOX_resource_harvest_rate);
			if(DRONE_action=="Salvaging"){
				mining_amt = Mathf.RoundToInt(DRONE_salvage);
			}
			
			// Nothing happens when the resource is empty or the rounded yield is 0, e.g. mining
			// 0.4 at rate 1.
			if (action_gameobject.GetComponent<RESOURCE> ().RESOURCE_value > 0 && mining_amt > 0) {
				// RESOURCE_items is a comma list of item ids. The yield is offered to each id in
				// turn, and an id of 0 is skipped.
				string[] itemids = action_gameobject.GetComponent<RESOURCE> ().RESOURCE_items.Split (',');
				// Energy cost is 0.23 per unit, charged once for the whole yield before any cargo
				// limit cuts it; e.g. a yield of 6 costs 1.38.
				DRONE_energy -= mining_amt * .23f;
				foreach (string tmpid in itemids) {
					int itemid = int.Parse (tmpid);
					int returned_qty = 0;
					if (itemid > 0) {
						// addToDroneCargo returns what did not fit, and that amount is taken off
						// the yield, so later ids and the stats below see only what fit. Example:
						// a yield of 6 with 2 units returned leaves 4.
						returned_qty = addToDroneCargo (itemid, mining_amt);
					}
					if (returned_qty > 0) {
						mining_amt -= returned_qty;
					}

					// Player-owned drones add the yield to a per-item stats slot: item ids 1 to 11
					// map to slots 11 to 21 and ids 20 to 23 to slots 22 to 25; other ids count
					// nowhere.
					if (DRONE_parent != null && DRONE_parent.tag == "SHIP") {

						//update player resource mined stats//
						if (itemid == 1) {
							GlobalVars.PLAYER_stats [11].STATpoints += mining_amt;
						}else if (itemid == 2) {
							GlobalVars.PLAYER_stats [12].STATpoints += mining_amt;
						}else if (itemid == 3) {
							GlobalVars.PLAYER_stats [13].STATpoints += mining_amt;
						}else if (itemid == 4) {
							GlobalVars.PLAYER_stats [14].STATpoints += mining_amt;
						}else if (itemid == 5) {
							GlobalVars.PLAYER_stats [15].STATpoints += mining_amt;
						}else if (itemid == 6) {
							GlobalVars.PLAYER_stats [16].STATpoints += mining_amt;
						}else if (itemid == 7) {
							GlobalVars.PLAYER_stats [17].STATpoints += mining_amt;
						}else if (itemid == 8) {
							GlobalVars.PLAYER_stats [18].STATpoints += mining_amt;
						}else if (itemid == 9) {
							GlobalVars.PLAYER_stats [19].STATpoints += mining_amt;
						}else if (itemid == 10) {
							GlobalVars.PLAYER_stats [20].STATpoints += mining_amt;
						}else if (itemid == 11) {
							GlobalVars.PLAYER_stats [21].STATpoints += mining_amt;
						}else if (itemid == 20) {
							GlobalVars.PLAYER_stats [22].STATpoints += mining_amt;
						}else if (itemid == 21) {
							GlobalVars.PLAYER_stats [23].STATpoints += mining_amt;
						}else if (itemid == 22) {
							GlobalVars.PLAYER_stats [24].STATpoints += mining_amt;
						}else if (itemid == 23) {
							GlobalVars.PLAYER_stats [25].STATpoints += mining_amt;
						}

					}

						
				}
				if (DRONE_parent != null) {
					if (DRONE_parent.tag == "SHIP") {
						// XP rises by the resource's level once per mining action, not once per
						// unit.
						GlobalVars.PLAYER_xp += action_gameobject.GetComponent<RESOURCE> ().RESOURCE_level;
					}
				}
				//sfx//
				if (DRONE_action == "Mining") {
					playDroneFx (0);
				}
				if (DRONE_action == "Salvaging") {
					playDroneFx (4);
				}
				//hud//
				if(DRONE_parent != null){
					// Only player drones and merc NPC drones show the HUD number and call
					// harvestValue and resourceUpdate on the resource; other drones skip both.
					if(DRONE_parent.tag == "SHIP" || (DRONE_parent.tag == "NPC_SHIP" && DRONE_parent.GetComponent<NPC_SHIP>().SHIP_is_merc == true)){
						MAIN_gui.GO.GetComponent<MAIN_gui>().showUIHud ("harvest", mining_amt, DRONE_target.gameObject);
						//resource update//
						action_gameobject.gameObject.GetComponent<RESOURCE>().harvestValue(mining_amt, Mathf.RoundToInt(1 * GlobalVars.SANDBOX_resource_harvest_ratio));
						action_gameobject.gameObject.GetComponent<RESOURCE> ().resourceUpdate (DRONE_parent);
					}
				}
			}
		}
			
		//combat//
		if(DRONE_action == "Attacking"){		//attacking//
			// Damage is the integer in DRONE_special_value, passed with the attack strength and
			// the owner to whichever takeDamage the tag selects; int.Parse throws if the field is
			// not an integer.
			int dmg_transmitted = int.Parse(DRONE_special_value);

			if(action_gameobject.tag == "NPC_SHIP"){
				action_gameobject.GetComponent<NPC_SHIP>().takeDamage(dmg_transmitted,DRONE_attack,DRONE_parent);
			}

			if(action_gameobject.tag == "STRUCTURE"){
				action_gameobject.GetComponent<STRUCTURE>().takeDamage(dmg_transmitted,DRONE_attack,DRONE_parent);
			}

			if(action_gameobject.tag == "SHIP"){
				action_gameobject.GetComponent<SHIP>().takeDamage(dmg_transmitted,DRONE_attack,DRONE_parent);
			}

			if(DRONE_parent != null){
				if(DRONE_parent.tag == "SHIP"){
					GlobalVars.PLAYER_xp += 1;
				}
			}
			// Each attack costs energy equal to DRONE_attack, e.g. attack 3 drains 3 per cycle.
			DRONE_energy -= DRONE_attack * 1;
			playDroneFx(1);
			
		}
			
		//repairing drone ship or other NPC ship//
		if(DRONE_action == "Repairing"){
			// Only the flag and the cost are set here; healing happens in OnTriggerEnter when the
			// target enters the trigger.
			DRONE_aoe_is_active = true;
			DRONE_energy -= DRONE_repair * 1;
			if(DRONE_parent != null){
				if(DRONE_parent.tag == "SHIP"){
					GlobalVars.PLAYER_xp += 2;
				}
			}
		}


		//defending drone ship or other NPC ship//
		if(DRONE_action == "Defending"){
			DRONE_aoe_is_active = true;
			DRONE_energy -= DRONE_defense * 1;
			if(DRONE_parent != null){
				if(DRONE_parent.tag == "SHIP"){
					GlobalVars.PLAYER_xp += 2;
				}
			}
		}
	


		//towing//
		if (DRONE_action == "Towing" && DRONE_parent != DRONE_target) {
			// Towing pulls the target toward the parent with a VelocityChange impulse of tractor
			// times 5, so tractor 2 adds 10 units per second of speed each cycle regardless of the
			// target's mass; the target needs a Rigidbody.
			action_gameobject.GetComponent<Rigidbody> ().AddForce ((DRONE_parent.transform.position - action_gameobject.transform.position).normalized * (DRONE_tractor * 5), ForceMode.VelocityChange);
			DRONE_energy -= DRONE_tractor * 1;
			if(DRONE_parent != null){
				if(DRONE_parent.tag == "SHIP"){
					GlobalVars.PLAYER_xp += 3;
				}
			}
			playDroneFx (5);
		}
			

		//scanning//
		if (DRONE_action == "Scanning" && DRONE_parent != DRONE_target) {
			// Scanning costs its strength in energy every cycle, including the cycle that delivers
			// the report.
			DRONE_energy -= DRONE_scanner * 1;
			//scanner buildup//
			if (DRONE_action_stage < 10) {
				// The stage grows by the rounded scanner strength until it reaches 10, and the
				// cycle after that produces the report. With strength 3 the stage goes 3, 6, 9,
				// 12, so the fifth cycle scans; a strength that rounds to 0 never finishes.
				DRONE_action_stage += Mathf.RoundToInt (DRONE_scanner);
				playDroneFx (6);
			}
			
			//scanner has completed, deliver results//
			else {
				scanObject (DRONE_target);
				DRONE_action_stage = 0;
				if(DRONE_parent != null){
					if(DRONE_parent.tag == "SHIP"){
						GlobalVars.PLAYER_xp += 3;
					}
				}
			}

		}

		//bombing//
		if (DRONE_action == "Bombing") {
			// Each drop costs five times the bomber strength in energy, spawns the bomb item at
			// the target and empties the single loaded slot, so the next cycle docks to reload.
			DRONE_energy -= DRONE_bomber * 5;
			dropBomb(int.Parse(DRONE_special_value));
			DRONE_cargo = 0;

			playDroneFx (7);

			if(DRONE_parent != null){
				if(DRONE_parent.tag == "SHIP"){
					GlobalVars.PLAYER_xp += 1;
				}
			}

		}
	

		//leeching//
		if (DRONE_action == "Leeching") {
			// Leeching gains energy instead of spending it, five times the leech strength per
			// cycle, and advances the stage toward the return-at-10 threshold in Update.
			DRONE_energy += DRONE_leech * 5;
			DRONE_action_stage += Mathf.RoundToInt (DRONE_leech);

			playDroneFx (8);

			if(DRONE_parent != null){
				if(DRONE_parent.tag == "SHIP"){
					GlobalVars.PLAYER_xp += 1;
				}
			}
		}

		//burglar//
		if (DRONE_action == "Stealing") {
		
			// Stealing costs its strength per cycle. The call that lifts the stage to 10 or more
			// also steals, and the next Action cycle sees the full stage and sends the drone to
			// deliver; with strength 4 the theft comes on the third cycle (4, 8, 12).
			DRONE_energy -= DRONE_burglar * 1;
			if(DRONE_action_stage < 10){
				DRONE_action_stage += Mathf.RoundToInt (DRONE_burglar);
				playDroneFx (9);
			}

			if (DRONE_action_stage >= 10) {
				stealCargoItem(DRONE_target);
				if(DRONE_parent != null){
					if(DRONE_parent.tag == "SHIP"){
						GlobalVars.PLAYER_xp += 3;
					}
				}
			}
		}		
	



		// Every call that gets this far adds 0.002 to the pilot panel's drone skill bonus, so 500
		// calls add 1.
		MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_drones += .002f;

	}//droneDoAction//


	//add to drone cargo//
	public int addToDroneCargo(int item_id, int item_qty){
		// Adds up to item_qty units of item_id and returns the units that did not fit. Volume
		// comes from field 7 of the item's database record. When the full amount does not fit, the
		// stored count is the free space divided by the volume, rounded: 2 free at volume 0.5 with
		// 6 offered stores 4 and returns 2.
		int my_return =  0;
		int overflow = 0;
		float available_space = DRONE_cargo_max - DRONE_cargo;
		string new_raw_data = GlobalDatabase.DBITEMS [item_id].DBrawdata;
		string[] itemdata = new_raw_data.Split (';');
		// The record has to carry its own id in field 1; otherwise no units are counted and the
		// whole quantity comes back as overflow.
		if (int.Parse (itemdata [1]) == item_id) {
			float my_vol = float.Parse (itemdata [7]);
			DRONE_cargo += item_qty * my_vol;
			if (item_qty * my_vol <= available_space) {
				my_return = item_qty;
			} else {
				my_return = Mathf.RoundToInt(available_space / my_vol);
			}
		}
		overflow = item_qty - my_return;
		if (new_raw_data != "") {
			bool found = false;
			foreach (DATABASE_ITEM item in DRONE_cargo_inventory) {
				// Stackable items merge into an existing entry with the same id; anything else
				// gets a new entry, even for a repeated id.
				if (item_id == item.DBid && item.DBis_stackable == true) {
					found = true;
					item.DBqty += my_return;
					break;
				}
			}

			if (found == false) {
				DRONE_cargo_inventory.Add (new DATABASE_ITEM (new_raw_data, my_return, 0, ""));
			}
		}
		return overflow;
	}//add to drone cargo//


	//steal cargo item//
	public void stealCargoItem(GameObject target){
		// Takes one unit from a random cargo slot of the target and records the stolen id in
		// DRONE_special_value. NPC ships, player ships and structures each have their own
		// hostility rules, and other tags are ignored. A slot picked at random with zero quantity
		// yields nothing for that call.
		int item_id = 0; //stolen item id//
		int my_loot = 0; //index of the object selected//
		//steal from NPC//
		if(target.tag=="NPC_SHIP" && (target.GetComponent<NPC_SHIP>().SHIP_is_raider==true || target.GetComponent<NPC_SHIP>().SHIP_is_hostile==true || (DRONE_parent == GlobalGUIVars.SHIP_gameobject && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true))){
			if(target.GetComponent<NPC_SHIP>().NPC_cargo_inventory.Count > 0){
				// Random.Range with int bounds excludes the upper bound, so the index always falls
				// on an existing slot.
				my_loot = Random.Range(0, target.GetComponent<NPC_SHIP>().NPC_cargo_inventory.Count);
				if(target.GetComponent<NPC_SHIP>().NPC_cargo_inventory[my_loot].DBqty > 0){
					item_id = target.GetComponent<NPC_SHIP>().NPC_cargo_inventory[my_loot].DBid;
					// Removal uses the target's own add method with a quantity of -1.
					target.GetComponent<NPC_SHIP>().addToShipCargo(item_id,-1);
					DRONE_special_value = item_id.ToString();
				}
			}
		}

		//steal from SHIP//
		if(target.tag=="SHIP" && DRONE_parent != GlobalGUIVars.SHIP_gameobject && target.GetComponent<SHIP>().SHIP_cargo_inventory.Count>0){
			// SHIP-tagged ships are only robbed by drones that the player ship does not own.
			my_loot = Random.Range(0, target.GetComponent<SHIP>().SHIP_cargo_inventory.Count);
			if(target.GetComponent<SHIP>().SHIP_cargo_inventory[my_loot].DBqty > 0){
				item_id = target.GetComponent<SHIP>().SHIP_cargo_inventory[my_loot].DBid;
				target.GetComponent<SHIP>().addToShipCargo(item_id,-1);
				DRONE_special_value = item_id.ToString();
			}
		}

		//steal struct
		if(target.tag=="STRUCTURE" 
			&& (target.GetComponent<STRUCTURE>().STRUCTURE_is_raider==true || (DRONE_parent.tag == "SHIP" && DRONE_parent.GetComponent<SHIP>().SHIP_friendly_fire == true))
			){
			// For structures, the friendly-fire rule checks whether this drone's parent is a SHIP
			// with friendly fire on, rather than comparing against the player ship.
			if(target.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.Count>0){
				my_loot = Random.Range(0, target.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.Count);
				if(target.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[my_loot].DBqty > 0){
					item_id = target.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[my_loot].DBid;
					target.GetComponent<STRUCTURE>().addToCargo(item_id,-1);
					DRONE_special_value = item_id.ToString();
				}
			}
		}

	}



	//play FX//
	public void playDroneFx(int id){

		//turn off all active FX//
		foreach (GameObject go in DRONE_fx) {
			// All effects are switched off first, so at most one shows at a time, and null slots
			// are skipped. A negative id just turns everything off.
			if (go != null) {
				go.SetActive (false);
			}
		}

		//play selected FX//
		if (id >= 0) {
			DRONE_fx [id].SetActive (true);
		}

	}

	//drop bomb at target//
	public void dropBomb(int bomb_id){
		// Spawns the usable-item prefab named by the bomb item's DBprefab_id, hands it the item's
		// raw data and places it at the current target's position.
		GameObject ord = Instantiate(GlobalPrefabs.ITEM_usable[GlobalDatabase.DBITEMS [bomb_id].DBprefab_id]);
		ord.GetComponent<AOE_bomb> ().item_raw_data = GlobalDatabase.DBITEMS [bomb_id].DBrawdata;
		ord.transform.position = DRONE_target.transform.position;
	}

	//load drone//
	public void loadDrone(){

		//load drone command//
		if (DRONE_command == "") {
			// Parses the raw record into stats, colors the light and halo, and for player drones
			// applies buffs and registers with the ship. An empty command becomes Get Location;
			// any other value, such as "Docked", is kept.
			DRONE_command = "Get Location";
		}

		//intit startup values//
		DRONE_is_selected = false;

		//parse raw data and load variables//
		string[] drone_data = DRONE_raw_data.Split(';');
		// Fields used from the ';' record: 1 id, 2 name, 6 icon, 7 size, 10 level, 15 range, 16
		// speed, 17 max HP, 18 max energy, 19 ability block, 20 cargo max, 21 special value; the
		// record needs at least 22 fields.
		DRONE_id = int.Parse(drone_data[1]);
		DRONE_name = drone_data[2];
		DRONE_icon_filename = drone_data[6];
		DRONE_size = float.Parse(drone_data[7]);

		DRONE_level = int.Parse(drone_data[10]);
		DRONE_range = float.Parse(drone_data[15]);
		DRONE_speed = float.Parse(drone_data[16]);
		DRONE_max_hp = float.Parse(drone_data[17]);
		DRONE_max_energy = float.Parse(drone_data[18]);
		DRONE_abilities = drone_data[19];
		DRONE_cargo_max = float.Parse(drone_data[20]);
		DRONE_special_value = drone_data[21];
		// Thrust starts equal to speed, and Update overwrites it on the first undocked frame.
		DRONE_thrust = DRONE_speed;

		//update drone abilities//
		string[] drone_abilities = DRONE_abilities.Split ('#');
		// A strength of 0 disables that ability, since every ability check in Update requires a
		// value above 0.
		DRONE_mining = float.Parse (drone_abilities [1]);
		DRONE_attack = float.Parse (drone_abilities [2]);
		DRONE_defense = float.Parse (drone_abilities [3]);
		DRONE_repair = float.Parse (drone_abilities [4]);
		DRONE_salvage = float.Parse (drone_abilities [5]);
		DRONE_tractor = float.Parse (drone_abilities [6]);
		DRONE_scanner = float.Parse (drone_abilities [7]);
		DRONE_bomber = float.Parse (drone_abilities [8]);
		DRONE_leech = float.Parse (drone_abilities [9]);
		DRONE_burglar = float.Parse (drone_abilities [10]);
		// Action reach is a fifth of the base range, taken before the range buffs below: range 500
		// gives 100 even if buffs later raise range to 660.
		DRONE_action_distance = DRONE_range / 5;

		// Color field 0 holds four comma-separated floats, red, green, blue and alpha, used for
		// both the light and the particle halo.
		string[] halo_color_array = drone_abilities[0].Split(',');
		DRONE_light.color = new Color(
				float.Parse(halo_color_array[0]),
				float.Parse(halo_color_array[1]),
				float.Parse(halo_color_array[2]),
				float.Parse(halo_color_array[3])
		);
			
		// ParticleSystem.main returns a struct that writes through to the system, so setting
		// startColor on this copy takes effect.
		var halo_color = DRONE_halo.main;
		halo_color.startColor = new Color (
				float.Parse (halo_color_array [0]),
				float.Parse (halo_color_array [1]),
				float.Parse (halo_color_array [2]),
				float.Parse (halo_color_array [3])
		);
	
		//tactical overlay//
		if(GlobalVars.PLAYER_tactical_overlay == true){
			// With the tactical overlay on, the drone switches to DRONE_materials[1] through
			// swapMaterial("0").
			swapMaterial("0");
		}


		//apply player and ship perks to the player's drones//
		if (DRONE_parent == GlobalGUIVars.SHIP_gameobject) {
			
			//player perks//
			DRONE_range += DRONE_range * GlobalVars.PLAYER_buff_drone_range;
			// Each buff is a fraction added on top, and player buffs then ship buffs compound:
			// range 500 with a player buff of 0.1 and a ship buff of 0.2 becomes 550, then 660.
			DRONE_max_hp += DRONE_max_hp * GlobalVars.PLAYER_buff_drone_armor;
			DRONE_max_energy += DRONE_max_energy * GlobalVars.PLAYER_buff_drone_energy;
			DRONE_cargo_max += DRONE_cargo_max * GlobalVars.PLAYER_buff_drone_cargo;
			DRONE_speed += DRONE_speed * GlobalVars.PLAYER_buff_drone_speed;

			//ship perks//
			DRONE_max_energy += DRONE_max_energy * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_buff_drone_energy;
			DRONE_max_hp += DRONE_max_hp * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_buff_drone_armor;
			DRONE_speed += DRONE_speed * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_buff_drone_speed;
			DRONE_cargo_max += DRONE_cargo_max * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_buff_drone_cargo;
			DRONE_range += DRONE_range * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_buff_drone_range;


			// Ability strengths get the player's per-ability buff plus the ship's general strength
			// buff, added together rather than compounded: attack 4 with 0.25 and 0.25 becomes 6.
			float mod = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP> ().SHIP_buff_drone_strength;

			//ability overrides//
			DRONE_mining += DRONE_mining * (GlobalVars.PLAYER_buff_drone_mining + mod);
			DRONE_attack += DRONE_attack * (GlobalVars.PLAYER_buff_drone_combat + mod);
			DRONE_defense += DRONE_defense * (GlobalVars.PLAYER_buff_drone_defense + mod);
			DRONE_repair += DRONE_repair * (GlobalVars.PLAYER_buff_drone_repair + mod);
			DRONE_salvage += DRONE_salvage * (GlobalVars.PLAYER_buff_drone_salvage + mod);
			DRONE_tractor += DRONE_tractor * (GlobalVars.PLAYER_buff_drone_tractor + mod);
			DRONE_scanner += DRONE_scanner * (GlobalVars.PLAYER_buff_drone_scanner + mod);
			DRONE_bomber += DRONE_bomber * (GlobalVars.PLAYER_buff_drone_bomber + mod);
			DRONE_leech += DRONE_leech * (GlobalVars.PLAYER_buff_drone_leech + mod);
			DRONE_burglar += DRONE_burglar * (GlobalVars.PLAYER_buff_drone_burglar + mod);
			
			//drone upgrade gui feedback//
			drone_upgrade_value =  GlobalVars.PLAYER_buff_drone_range 
				+ GlobalVars.PLAYER_buff_drone_mining 
				+ GlobalVars.PLAYER_buff_drone_combat 
				+ GlobalVars.PLAYER_buff_drone_defense 
				+ GlobalVars.PLAYER_buff_drone_repair 
				+ GlobalVars.PLAYER_buff_drone_salvage 
				+ GlobalVars.PLAYER_buff_drone_tractor 
				+ GlobalVars.PLAYER_buff_drone_scanner 
				+ GlobalVars.PLAYER_buff_drone_bomber 
				+ GlobalVars.PLAYER_buff_drone_leech 
				+ GlobalVars.PLAYER_buff_drone_burglar;
			// Only empty energy or empty HP is refilled here; partly spent values carry over.
			if(DRONE_energy<=0){
				DRONE_energy = DRONE_max_energy;
			}
			if(DRONE_hp<=0){
				DRONE_hp = DRONE_max_hp;
			}
			DRONE_cargo = 0;
			// Player drones add themselves to the ship's drone list, which the death check in
			// Update removes them from, and then refresh the fleet panel.
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory.Add(gameObject);
			PANEL_fleet.GO.GetComponent<PANEL_fleet>().showDroneList();
			// A drone loaded as docked is parked at once; otherwise it starts at the ship's
			// position.
			if(DRONE_is_docked == false){
				this.transform.position = GlobalGUIVars.SHIP_gameobject.transform.position;
			}else{
				dockDrone();
			}
		}

	}//loadDrone//

	//swap material to tactical overlay if enabled//
	public void swapMaterial(string id){
		// Any id above 0 selects DRONE_materials[0], and 0 or below selects [1]; the id has to
		// parse as an int.
		if(int.Parse(id)>0){
			DRONE_mesh_renderer.material = DRONE_materials[0];
		}else{
			DRONE_mesh_renderer.material = DRONE_materials[1];
		}
	}

	//on trigger//
	public void OnTriggerEnter(Collider other){
		//defense//
		if(DRONE_action == "Defending" && other.tag == "AMMO" && other.gameObject.layer != 14 && other.gameObject.layer != 17){
			// Defense stops AMMO-tagged objects entering the trigger, except those on layers 14
			// and 17, destroying each one for five times the defense strength in energy.
			playDroneFx(2);
			DRONE_energy -= DRONE_defense*5;
			Destroy(other.gameObject);
		}
		
		//help repair drone ship or other ships//
		if(DRONE_action == "Repairing" && DRONE_target == other.gameObject ){

			//repair SHIP//
			if(other.tag == "SHIP" && other.gameObject.GetComponent<SHIP>().SHIP_armor < other.gameObject.GetComponent<SHIP>().SHIP_max_armor){
				// Repair heals only the current target and only while it is below its maximum,
				// adding DRONE_repair per trigger entry at twice that in energy; e.g. repair 5
				// gives 5 armor for 10 energy.
				playDroneFx(3);
				DRONE_energy -= DRONE_repair*2;
				other.gameObject.GetComponent<SHIP>().SHIP_armor+=DRONE_repair;
			}
			//repair NPC_SHIP//
			if(other.tag == "NPC_SHIP" && other.gameObject.GetComponent<NPC_SHIP>().SHIP_armor < other.gameObject.GetComponent<NPC_SHIP>().SHIP_max_armor){
				playDroneFx(3);
				DRONE_energy -= DRONE_repair*2;
				other.gameObject.GetComponent<NPC_SHIP>().SHIP_armor+=DRONE_repair;
			}
			//repair STRUCTURE//
			if(other.tag == "STRUCTURE" && other.gameObject.GetComponent<STRUCTURE>().STRUCTURE_hp < other.gameObject.GetComponent<STRUCTURE>().STRUCTURE_max_hp){
				playDroneFx(3);
				DRONE_energy -= DRONE_repair*2;
				other.gameObject.GetComponent<STRUCTURE>().STRUCTURE_hp+=DRONE_repair;
			}
			
			
		}
	}//on trigger//
	
	
	//scan object //
	public void scanObject(GameObject drone_target){
		// Builds a scan report from the target's tag: a title, an image name and three rich-text
		// blocks. It shows the report in the scan data panel and reports a SCAN objective to the
		// missions object. Tags other than the six handled leave the title empty, so nothing is
		// shown and no objective is reported, and a null target does nothing.
		if(drone_target != null){
			string dialog_title = "";
			string dialog_data_1 = "";
			string dialog_data_2 = "";
			string dialog_data_3 = "";
			string dialog_image_filename = "";


			if(drone_target.tag == "STATION"){
				dialog_image_filename = "station.png";
				dialog_title = drone_target.GetComponent<STATION> ().STATION_name + " Scan Data.";
				dialog_data_1 = "<color='cyan'>Overview:</color>\n";
				dialog_data_1 += "The " + drone_target.GetComponent<STATION> ().STATION_name + " station is a " + drone_target.GetComponent<STATION> ().STATION_type+" station. It is currently owned by " + drone_target.GetComponent<STATION> ().STATION_owner;
				dialog_data_1 += " of the " + drone_target.GetComponent<STATION> ().STATION_faction +" faction. " + drone_target.GetComponent<STATION> ().STATION_name + " is classed as a level "+drone_target.GetComponent<STATION> ().STATION_level.ToString()+" facility.";
				dialog_data_2 = "<color='cyan'>Details:</color>\n";
				dialog_data_2 += "Station Level: " + drone_target.GetComponent<STATION> ().STATION_level.ToString ();
				dialog_data_2 += "\nMax HP: " + drone_target.GetComponent<STATION> ().STATION_max_hp.ToString ();
				dialog_data_2 += "\nCurrent HP: " + drone_target.GetComponent<STATION>().STATION_hp.ToString();
				dialog_data_2 += "\nDocking Fee: " + drone_target.GetComponent<STATION>().STATION_dockfee.ToString();
				dialog_data_2 += "\nDocked Ships: "+ drone_target.GetComponent<STATION>().NPC_docked_ships.Count.ToString();
				// Position is printed per axis with default float formatting.
				dialog_data_2 += "\n\n<color='cyan'>Location:</color>\nx:"+drone_target.transform.position.x.ToString()+"\ny:"+drone_target.transform.position.y.ToString()+"\nz:"+drone_target.transform.position.z.ToString();
				dialog_data_3 = "<color='cyan'>Services:</color>";
				if(drone_target.GetComponent<STATION>().SERVICES_lounge==true){
					dialog_data_3 += "\nPilot Lounge";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_market==true){
					dialog_data_3 += "\nMarket";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_refinery==true){
					dialog_data_3 += "\nRefinery";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_garage==true){
					dialog_data_3 += "\nGarage";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_university==true){
					dialog_data_3 += "\nUniversity";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_hangar==true){
					dialog_data_3 += "\nShip Hangar";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_storage==true){
					dialog_data_3 += "\nStorage Bay";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_fabricator==true){
					dialog_data_3 += "\nFabricator";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_contracts==true){
					dialog_data_3 += "\nContract Missions";
				}
				if(drone_target.GetComponent<STATION>().SERVICES_admin==true){
					dialog_data_3 += "\nAdmin Offices";
				}
			}

			if (drone_target.tag == "RESOURCE") {
				dialog_image_filename = drone_target.GetComponent<RESOURCE> ().RESOURCE_icon;
				dialog_title = drone_target.GetComponent<RESOURCE> ().RESOURCE_name + " Scan Data.";
				dialog_data_1 = "<color='cyan'>Overview:</color>\n";
				dialog_data_1 += drone_target.GetComponent<RESOURCE> ().RESOURCE_name+"\n";
				dialog_data_1 += GlobalDatabase.DBITEMS [drone_target.GetComponent<RESOURCE> ().RESOURCE_id].DBdesc;
				dialog_data_2 = "<color='cyan'>Details:</color>\n";
				dialog_data_2 += "Level: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_level.ToString ();
				dialog_data_2 += "\nType: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_type;
				dialog_data_2 += "\nClass: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_class;
				dialog_data_2 += "\nHavestablility: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_base_harvestability.ToString ();
				dialog_data_2 += "\nGrow rate: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_grow_rate.ToString () + " / Value: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_grow_rate.ToString ();
				dialog_data_2 += "\nCurrent Value: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_value.ToString ();
				dialog_data_2 += "\nMax Value: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_max_value.ToString ();
				dialog_data_2 += "\nScale: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_scale_modifier.ToString ();
				dialog_data_3 = "<color='cyan'>Harvest:</color>\n";
				// The harvest list names, from the database, each item id in RESOURCE_items other
				// than "0".
				string[] mitems = drone_target.GetComponent<RESOURCE>().RESOURCE_items.Split(',');
				foreach(string m in mitems){
					if(m != "0"){
						dialog_data_3 += GlobalDatabase.DBITEMS [int.Parse (m)].DBname + "\n";
					}
				}
				
				dialog_data_3 += "\n<color='cyan'>Specs:</color>\n";
				dialog_data_3 += "Harvest pfID: " + drone_target.GetComponent<RESOURCE> ().RESOURCE_prefab_id.ToString ();
				dialog_data_3 += "\nMission Obj: " + drone_target.GetComponent<RESOURCE> ().MISSION_obj.ToString () + "\n";
				dialog_data_3 += "\n<color='cyan'>Location:</color>\nx:"+drone_target.transform.position.x.ToString()+"\ny:"+drone_target.transform.position.y.ToString()+"\nz:"+drone_target.transform.position.z.ToString();
			}
			
			if (drone_target.tag == "STRUCTURE") {
				dialog_image_filename = drone_target.GetComponent<STRUCTURE> ().STRUCTURE_icon_filename;
				dialog_title = drone_target.GetComponent<STRUCTURE> ().STRUCTURE_name;
				dialog_data_1 = "<color='cyan'>Overview:</color>\n";
				dialog_data_1 += drone_target.GetComponent<STRUCTURE> ().STRUCTURE_desc+"\n";
				dialog_data_2 = "<color='cyan'>Details:</color>\n";
				dialog_data_2 += "Level: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_level.ToString ();
				dialog_data_2 += "\nType: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_type;
				dialog_data_2 += "\nClass: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_class;
				dialog_data_2 += "\nCurrent HP: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_hp.ToString ();
				dialog_data_2 += "\nMax HP: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_max_hp.ToString ();
				dialog_data_2 += "\nAOE Effect: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_effect;
				dialog_data_2 += "\nAOE Range: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_effect_range.ToString ();
				dialog_data_2 += "\nAOE Value: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_effect_value.ToString ();
				dialog_data_3 = "<color='cyan'>Owner:</color>\n";
				dialog_data_3 += drone_target.GetComponent<STRUCTURE> ().STRUCTURE_owner + "\n";
				dialog_data_3 += "Faction: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_faction + "\n";
				dialog_data_3 += "Mission Obj: " + drone_target.GetComponent<STRUCTURE> ().MISSION_obj.ToString () + "\n";
				dialog_data_3 += "\n<color='cyan'>Location:</color>\nx:"+drone_target.transform.position.x.ToString()+"\ny:"+drone_target.transform.position.y.ToString()+"\nz:"+drone_target.transform.position.z.ToString();

				dialog_data_3 += "\n\n<color='cyan'>Operational: </color> "+ drone_target.GetComponent<STRUCTURE>().STRUCTURE_has_power.ToString();
				dialog_data_3 += "\nCharge: "+ drone_target.GetComponent<STRUCTURE>().STRUCTURE_gen_power_rate.ToString()+" Drain: "+drone_target.GetComponent<STRUCTURE>().STRUCTURE_power_drain.ToString();
				// The "n0" format prints a grouped number with no decimals.
				dialog_data_3 += "\nPower: " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_power_points.ToString ("n0") + " of " + drone_target.GetComponent<STRUCTURE> ().STRUCTURE_power_points_max.ToString ("n0");

			}
			if (drone_target.tag == "NPC_SHIP") {
				dialog_image_filename = drone_target.GetComponent<NPC_SHIP> ().SHIP_icon_filename;
				dialog_title = drone_target.GetComponent<NPC_SHIP> ().SHIP_name;
				dialog_data_1 = "<color='cyan'>Overview:</color>\n";
				dialog_data_1 += drone_target.GetComponent<NPC_SHIP> ().SHIP_description + "\n";
				dialog_data_2 = "<color='cyan'>Details:</color>\n";
				dialog_data_2 += "Type: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_level.ToString ();
				dialog_data_2 += "\nClass: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_class;

				dialog_data_2 += "\n\n<color='cyan'>Specs:</color>\n";
				dialog_data_2 += "HP total: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_hp.ToString ();
				dialog_data_2 += "\nShield: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_shield.ToString () + " / " + drone_target.GetComponent<NPC_SHIP> ().SHIP_max_shield.ToString ();
				dialog_data_2 += "\nArmor: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_armor.ToString () + " / " + drone_target.GetComponent<NPC_SHIP> ().SHIP_max_armor.ToString ();
				dialog_data_2 += "\nEnergy: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_energy.ToString () + " / " + drone_target.GetComponent<NPC_SHIP> ().SHIP_max_energy.ToString ();
				dialog_data_2 += "\nClass: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_cargo.ToString () + " / " + drone_target.GetComponent<NPC_SHIP> ().SHIP_max_cargo.ToString ();
				
				
				dialog_data_3 = "<color='cyan'>Details:</color>\n";
				dialog_data_3 += "Owner: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_owner + "\n";
				dialog_data_3 += "Faction: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_faction + "\n";
				dialog_data_3 += "Combat Capable: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_is_combat_capable.ToString () + "\n";
				dialog_data_3 += "Mining Capable: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_is_mining_capable.ToString () + "\n";
				dialog_data_3 += "Tactics: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_tactics + "\n";
				dialog_data_3 += "Task: " + drone_target.GetComponent<NPC_SHIP> ().SHIP_task_at_hand + "\n";
				dialog_data_3 += "\n\n<color='cyan'>Location:</color>\nx:"+drone_target.transform.position.x.ToString()+"\ny:"+drone_target.transform.position.y.ToString()+"\nz:"+drone_target.transform.position.z.ToString();
			}

			if (drone_target.tag == "WARPGATE") {
				dialog_image_filename = "warpgate.png";
				dialog_title = drone_target.GetComponent<WARPGATE> ().WARPGATE_name;
				dialog_data_1 = "<color='cyan'>Overview:</color>\n";
				dialog_data_1 += "Gate to: " + drone_target.GetComponent<WARPGATE> ().WARPGATE_name+"\n";
				dialog_data_1 += "Faction: " + drone_target.GetComponent<WARPGATE> ().WARPGATE_faction+"\n";

				//data 2//
				dialog_data_2 = "<color='cyan'>Specs:</color>\n";
				dialog_data_2 += "HP: ( "+drone_target.GetComponent<WARPGATE>().WARPGATE_hp.ToString()+" / "+drone_target.GetComponent<WARPGATE> ().WARPGATE_max_hp.ToString() + " )\n";
				dialog_data_2 += "Gate Fee: " + drone_target.GetComponent<WARPGATE> ().WARPGATE_fee.ToString () + "\n";
				bool locked = false;
				// A negative gate fee is reported as locked.
				if (drone_target.GetComponent<WARPGATE> ().WARPGATE_fee < 0) {
					locked = true;
				}
				dialog_data_2 += "Gate Locked: " + locked.ToString () + "\n";
				
				//data 3//
				dialog_data_3 = "<color='cyan'>Details:</color>\n";
				dialog_data_3 += "Gate ID: " + drone_target.GetComponent<WARPGATE>().WARPGATE_id.ToString()+"\n";
				dialog_data_3 += "Exit ID: " + drone_target.GetComponent<WARPGATE>().WARPGATE_exit_id + "\n";
				dialog_data_3 += "\n\n<color='cyan'>Location:</color>\nx:"+drone_target.transform.position.x.ToString()+"\ny:"+drone_target.transform.position.y.ToString()+"\nz:"+drone_target.transform.position.z.ToString();
				
			}

			if (drone_target.tag == "CRATE") {
				dialog_image_filename = "crate.png";
				dialog_title = drone_target.GetComponent<CRATE> ().CRATE_name;
				dialog_data_1 = "<color='cyan'>Overview:</color>\n";
				dialog_data_1 += "Name: " + drone_target.GetComponent<CRATE>().CRATE_name +"\n";
				dialog_data_1 += "Faction: " + drone_target.GetComponent<CRATE>().CRATE_faction+"\n";
				dialog_data_1 += "Owner: " + drone_target.GetComponent<CRATE>().CRATE_owner + "\n";
				
				//data 2//
				dialog_data_2 = "<color='cyan'>Specs:</color>\n";
				dialog_data_2 += "Level: " + drone_target.GetComponent<CRATE> ().CRATE_level.ToString () + "\n";
				dialog_data_2 += "Max Capacity: " + drone_target.GetComponent<CRATE> ().CRATE_max_capacity.ToString () + "\n";
				dialog_data_2 += "HP: ( "+drone_target.GetComponent<CRATE>().CRATE_hp.ToString()+" / "+drone_target.GetComponent<CRATE> ().CRATE_max_hp.ToString() + " )\n";
				dialog_data_2 += "Level: " + drone_target.GetComponent<CRATE> ().CRATE_level.ToString () + "\n";
				
				//data 3//
				dialog_data_3 = "<color='cyan'>Durability:</color>\n";
				dialog_data_3 += "Max Lifetime: " + drone_target.GetComponent<CRATE> ().CRATE_max_lifetime.ToString () + "\n";
				dialog_data_3 += "LIfetime: " +drone_target.GetComponent<CRATE>().CRATE_lifetime.ToString()+"\n";	
				dialog_data_3 += "\n\n<color='cyan'>Location:</color>\nx:"+drone_target.transform.position.x.ToString()+"\ny:"+drone_target.transform.position.y.ToString()+"\nz:"+drone_target.transform.position.z.ToString();
				
			}



			//show the scan report panel//
			if(dialog_title!=""){
				//update mission data objective//
				GameObject.Find("MAIN_missions").GetComponent<MAIN_missions>().checkMissionObjectivesType(drone_target,"SCAN");
				//show file notes//
				GameObject msgbox_notification = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_scandata;
				// The panel is activated before its fields are filled, and updateData runs only
				// after every field is set.
				msgbox_notification.SetActive(true);
				msgbox_notification.GetComponent<PANEL_scandata>().SCAN_title.text = dialog_title;
				msgbox_notification.GetComponent<PANEL_scandata>().SCAN_data_1.text = dialog_data_1;
				msgbox_notification.GetComponent<PANEL_scandata>().SCAN_data_2.text = dialog_data_2;
				msgbox_notification.GetComponent<PANEL_scandata>().SCAN_data_3.text = dialog_data_3;
				msgbox_notification.GetComponent<PANEL_scandata>().SCAN_image_filename = dialog_image_filename;
				msgbox_notification.GetComponent<PANEL_scandata>().updateData();		
				MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
			}
		}
	}//scan object//

}
