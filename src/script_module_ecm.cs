/*
 * Runs a ship-mounted ECM turret: it reads the module's stats from a semicolon-separated data
 * string, turns the turret toward a target, and drains ship energy each cycle to put timed
 * disabling effects on that target. Start parses the stats, and updateBuffs later re-derives some
 * of them from the same string with player and ship bonuses. Each frame, Update aims, advances the
 * fire timer and calls ecmObject when a cycle completes. For the player's ship it syncs target,
 * active state and wear with the UI button; for NPC ships it follows the ship's own target.
 * MODULE_life counts wear upward, and the module stops once it reaches MODULE_durability.
 */
using UnityEngine;
using System;

public class script_module_ecm : MonoBehaviour{
	/// <summary>
	/// Optional override for the turret limits, in the form minElev/maxElev/minRot/maxRot/modifier;
	/// Start uses it only when it is not empty.
	/// </summary>
	public string MODULE_mobility = "";
	public Transform target;
	public Transform rotator;	
	public Transform elevator;
	/// <summary>
	/// Local rotations captured in Start, so rotator and elevator must be assigned before Start
	/// runs.
	/// </summary>
	public Quaternion start_rotator;
	public Quaternion start_elevator;
	public Transform turret_base;
	public ParticleSystem[] blast_fx;
	public Animation gun_anime;
	public AudioSource sound_fx_1;
	public string MODULE_raw_data;
	public GameObject MODULE_parent_ship;
	public GameObject MODULE_target;
	public GameObject MODULE_ui_btn;
	public bool MODULE_is_active;
	public bool MODULE_is_loading;
	public bool MODULE_is_firing;
	public bool MODULE_is_in_range;
	public bool MODULE_is_locked_on;	
	/// <summary>
	/// Accumulated wear, not remaining health: 0 is new (see repairModule), and the module stops at
	/// MODULE_durability.
	/// </summary>
	public float MODULE_life;
	public float fire_timer;
	/// <summary>
	/// Last measured aiming error, as a tenth of the angle in degrees between the barrel and the
	/// target.
	/// </summary>
	public float MODULE_lockon_angle;
	public int MODULE_id;
	public string MODULE_name;
	public string MODULE_type;
	public string MODULE_class;
	public string MODULE_subclass;
	public string MODULE_image_path;
	public float MODULE_size;
	public float MODULE_baseprice;
	public int MODULE_prefab_id;
	public int MODULE_ammo_type_id;
	public int MODULE_projectile_id;
	public bool MODULE_is_stackable;
	public float MODULE_cycle_rate;
	public float MODULE_turnspeed;
	public float MODULE_maxrange;
	public float MODULE_minElevation;
	public float MODULE_maxElevation;
	public float MODULE_minRotation;
	public float MODULE_maxRotation;
	public float MODULE_projectile_speed;
	public float MODULE_energy_use;
	public float MODULE_durability;
	public float MODULE_damage;
	public string MODULE_special_ability;
	public string MODULE_description;
	public GameObject MAIN_missions;
	public int MODULE_slot_id;
	public float MODULE_mobility_modifer = 0f;

	public void SET_MODULE_raw_data(string M_raw_data){
		this.MODULE_raw_data = M_raw_data;
	}
	
	public void SET_MODULE_parent_ship (GameObject M_parent_ship) {
		this.MODULE_parent_ship = M_parent_ship;
	}
	
	public void SET_MODULE_ui_btn (GameObject M_ui_btn) {
		this.MODULE_ui_btn = M_ui_btn;
	}

	/// <summary>
	/// Adds wear and caps it at durability. For example, with durability 50, life 48 and dmg 5,
	/// life becomes 50 rather than 53.
	/// </summary>
	public void SET_MODULE_takes_damage (float dmg) {
		this.MODULE_life = this.MODULE_life + dmg;
		if (this.MODULE_life >= this.MODULE_durability) {
			this.MODULE_life = this.MODULE_durability;
		}
	}

	/// <summary>
	/// Despite its name, this sets the current wear value, not the durability limit.
	/// </summary>
	public void SET_MODULE_durability(int life) {
		this.MODULE_life = life;
	}
	
	public void SET_MODULE_mobility(string mobility) {
		this.MODULE_mobility = mobility;
	}

	// Use this for initialization
	void Start () {
		MODULE_target = null;
		// Tabs are removed before splitting, so a tab-padded row parses the same as a compact one.
		MODULE_raw_data = MODULE_raw_data.Replace("\t", "");
		string[] splitArray = MODULE_raw_data.Split(';');

		// Index 0 and index 10 are not read. The ammo type below is fixed at 4 whatever the data
		// holds. Any short row or badly formatted number throws here.
		MODULE_id = int.Parse(splitArray[1]);
		MODULE_name = splitArray[2];
		MODULE_type = splitArray[3];
		MODULE_class = splitArray[4];
		MODULE_subclass = splitArray[5];
		MODULE_image_path = splitArray[6];
		MODULE_size = float.Parse(splitArray[7]);
		MODULE_baseprice = float.Parse(splitArray[8]);
		MODULE_prefab_id = int.Parse(splitArray[9]);

		MODULE_ammo_type_id = 4;
		MODULE_projectile_id = int.Parse(splitArray[11]);
		MODULE_is_stackable = bool.Parse(splitArray[12]);
		MODULE_cycle_rate = float.Parse(splitArray[13]);
		MODULE_turnspeed = float.Parse(splitArray[14]);
		MODULE_maxrange = float.Parse(splitArray[15]);
		// Field 16 holds the default limits as minElev/maxElev/minRot/maxRot. A non-empty
		// MODULE_mobility replaces all four and also supplies a fifth value, the modifier.
		string[] mobility_array = splitArray[16].Split('/');
		MODULE_minElevation = float.Parse(mobility_array[0]);
		MODULE_maxElevation = float.Parse(mobility_array[1]);
		MODULE_minRotation = float.Parse(mobility_array[2]);
		MODULE_maxRotation = float.Parse(mobility_array[3]);
		MODULE_mobility_modifer = 0f;
		if (MODULE_mobility != "") {
			string[] MODULE_mobility_splitarray = MODULE_mobility.Split('/');
			MODULE_minElevation = float.Parse(MODULE_mobility_splitarray[0]);
			MODULE_maxElevation = float.Parse(MODULE_mobility_splitarray[1]);
			MODULE_minRotation = float.Parse(MODULE_mobility_splitarray[2]);
			MODULE_maxRotation = float.Parse(MODULE_mobility_splitarray[3]);
			MODULE_mobility_modifer = float.Parse(MODULE_mobility_splitarray[4]);
		}

		MODULE_projectile_speed = float.Parse(splitArray[17]);
		MODULE_energy_use = float.Parse(splitArray[18]);
		MODULE_durability = float.Parse(splitArray[19]);	
		MODULE_damage = float.Parse(splitArray[20]);		
		MODULE_special_ability = splitArray[21];	
		MODULE_description = splitArray[22];

		MODULE_is_active = false;
		MODULE_is_loading = false;
		MODULE_is_firing = false;
		MODULE_is_in_range = false;
		MODULE_is_locked_on = false;

		// These are stored after the parse, so a parse exception leaves them unset.
		start_rotator = rotator.localRotation;
		start_elevator = elevator.localRotation;

		MAIN_missions = GameObject.Find("MAIN_missions");
	}
	
	// Update is called once per frame
	public void Update () {
		
		// Kill Effect if removed from space
		if ( this.MODULE_parent_ship.tag == "SHIP" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true && MODULE_is_active == true ) {
			this.MODULE_is_active = false;
			foreach (ParticleSystem ps in blast_fx) {
				ps.Stop();
			}
		}
		// Stops the effects when the module is worn out, or when it is inactive and its first
		// particle system is still playing.
		if (this.MODULE_life >= this.MODULE_durability || this.MODULE_is_active == false && blast_fx[0].isPlaying == true ) {
			this.MODULE_is_active = false;
			foreach (ParticleSystem ps in blast_fx) {
				ps.Stop();
			}
		}
		if(MODULE_target != null) {
			Aim(MODULE_target.transform.position);
		} else {
			// With no target, each frame eases the rotator 2% of the way toward zero yaw and the
			// elevator toward zero pitch, so the turret drifts back to rest.
			rotator.localRotation = Quaternion.Lerp(rotator.localRotation, new Quaternion(rotator.localRotation.x, 0, rotator.localRotation.z, 1f), 0.02f);
			elevator.localRotation = Quaternion.Lerp(elevator.localRotation, new Quaternion(0, elevator.localRotation.y, elevator.localRotation.z, 1f), 0.02f);
		}



		if (MODULE_is_active == true) {
			// Game time is scaled by the game-speed option, so the cycle rate is measured in
			// game-speed seconds.
			fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
			if (blast_fx[0].isPlaying == false) {
				foreach (ParticleSystem ps in blast_fx) {
					ps.Play();
				}
			}

			if (fire_timer > MODULE_cycle_rate)
			{
				// The timer resets when the cycle completes, even if the energy check below fails,
				// so a ship low on energy waits a full cycle before it tries again.
				fire_timer = 0;

				// Check to see if ship has enough energy to fire!!
				float ship_energy = 10000;
				if (this.MODULE_parent_ship.tag == "SHIP") {
					ship_energy = this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
				}
				if (this.MODULE_parent_ship.tag == "NPC_SHIP") {
					ship_energy = this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
				}

				if ( ship_energy >= MODULE_energy_use ) {

					// The int overload gives 1 to 99. Wear rises by one only when the roll is
					// under the world damage-chance option, so an option of 10 wears the module on
					// rolls 1 to 9.
					float module_takes_damage = UnityEngine.Random.Range (1,100);
					if (module_takes_damage < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage) {
						MODULE_life++;
					}

					if (this.MODULE_parent_ship.tag == "SHIP") {
						this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy = this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy - MODULE_energy_use;
					}
					if (this.MODULE_parent_ship.tag == "NPC_SHIP") {
						this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy = this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy - MODULE_energy_use;
					}					

					ecmObject();
				}
			}
		}
		else {
			fire_timer = 0;
			MODULE_target = null;
		}


		// The UI button takes control here, after firing, so target and active changes made there
		// take effect on the next frame. Timer, cycle rate and wear are copied back for display.
		if (MODULE_ui_btn != null && MODULE_parent_ship.tag == "SHIP" ) {
			MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
			MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life;

			// Module Max Life Reached
			if (MODULE_is_active && MODULE_life >= MODULE_durability) {
				MODULE_is_active = false;
				MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
				// The notification fires only in the frame that turns an active, worn-out module
				// off. After that MODULE_is_active is false, so it does not repeat.
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
			}
		}
		
		// NPC modules are active exactly while their ship has a target, which overrides the reset
		// done in the inactive branch above.
		if (MODULE_parent_ship.tag == "NPC_SHIP" ) {
			if ( MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null ) {
				MODULE_target	= MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;
				MODULE_is_active = true;
			} else {
				MODULE_is_active = false;
			}
		}

	}

	public void Aim(Vector3 aimtarget) {
		Plane plane = new Plane(rotator.right, rotator.position);
		Vector3 targetDirection = aimtarget - elevator.position;

		// The step is a tenth of the error in degrees, capped at 1, so the turret turns at full
		// speed beyond 10 degrees and slows as it closes. A 4-degree error gives 0.4.
		float angle = 0.1f*Vector3.Angle(targetDirection, elevator.transform.forward);
		MODULE_lockon_angle = angle;
		if (angle > 1)
			angle = 1;

		// Which side of the rotator's right-facing plane the target lies on sets the turn
		// direction. The elevator's up-facing plane sets the pitch direction in the same way
		// below.
		if( plane.GetSide(aimtarget) ) {
			Rotate(angle);
		} else {
			Rotate(-angle);
		}

		Plane plane2 = new Plane(elevator.up, elevator.position);
		if(plane2.GetSide(aimtarget)) {
			Elevate(angle);
		}else{
			Elevate(-angle);
		}
	}

	public void Elevate(float direction) {
		// The direction is negated and the clamp uses negated limits, because the pitch is applied
		// on the local x axis, where negative values tilt the barrel up.
		direction = Mathf.Clamp(-direction, -1, 1);
		float rotation = elevator.localEulerAngles.x + (direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed) );

		// Euler angles read back as 0 to 360, so values above 180 are wrapped to negative before
		// the clamp. For example, 350 becomes -10.
		if(rotation > 180) {
			rotation -= 360;
		}
		rotation = Mathf.Clamp(rotation, -MODULE_maxElevation, -MODULE_minElevation);
		elevator.localEulerAngles = new Vector3( rotation, elevator.localEulerAngles.y, elevator.localEulerAngles.z );
	}

	public void Rotate(float direction) {
		direction = Mathf.Clamp(direction, -1, 1);
		float rotation = rotator.localEulerAngles.y + (direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed)  );
		if(rotation > 180) {
			rotation -= 360;
		}

		// Rotation limits of 0 and 0 mean the rotation is unrestricted, so the clamp is skipped.
		if( Mathf.Abs(MODULE_minRotation) + Mathf.Abs(MODULE_maxRotation) > 0 ) {
			rotation = Mathf.Clamp(rotation, MODULE_minRotation, MODULE_maxRotation);
		}
		rotator.localEulerAngles = new Vector3( rotator.localEulerAngles.x, rotation, rotator.localEulerAngles.z );
	}	

	public void repairModule() {
		MODULE_life = 0;
	}

	public void updateBuffs() {
		// Recomputes from the raw row each time, so repeated calls do not compound. Only the
		// player's ship gets bonuses, and MODULE_raw_data must already be set.
		string[] splitArray = MODULE_raw_data.Split(';');
		if (MODULE_parent_ship.tag == "SHIP" ) {
			// Each operation level is worth 2.5%. At level 4, a base range of 1000 becomes 1100,
			// and cycle time, energy use, damage and durability move by the same 10%.
			MODULE_maxrange = float.Parse(splitArray[15]) + (float.Parse(splitArray[15]) * (GlobalVars.PLAYER_buff_ecm_operation * 0.025f));
			MODULE_energy_use = float.Parse(splitArray[18]) - (float.Parse(splitArray[18]) * (GlobalVars.PLAYER_buff_ecm_operation * 0.025f));
			MODULE_cycle_rate = float.Parse(splitArray[13]) - (float.Parse(splitArray[13]) * (GlobalVars.PLAYER_buff_ecm_operation * 0.025f));
			MODULE_damage = float.Parse(splitArray[20]) + (float.Parse(splitArray[20]) * (GlobalVars.PLAYER_buff_ecm_operation * 0.025f));
			MODULE_durability = float.Parse(splitArray[19]) + (float.Parse(splitArray[19]) * (GlobalVars.PLAYER_buff_ecm_operation * 0.025f));
			
			// The global and ship bonuses are fractions applied in turn, so they multiply. For
			// example, +0.1 and then +0.1 on 1100 gives 1331.
			MODULE_maxrange = MODULE_maxrange + (MODULE_maxrange * GlobalVars.PLAYER_buff_ecm_range);
			MODULE_energy_use = MODULE_energy_use - (MODULE_energy_use * GlobalVars.PLAYER_buff_ecm_energy);
			MODULE_damage = MODULE_damage + (MODULE_damage * GlobalVars.PLAYER_buff_ecm_strength);

			MODULE_maxrange = MODULE_maxrange + (MODULE_maxrange * this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_ecm_range);
			MODULE_energy_use = MODULE_energy_use - (MODULE_energy_use * this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_ecm_energy);
			MODULE_damage = MODULE_damage + (MODULE_damage * this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_ecm_strength);
			
			// The floors keep heavy bonuses from pushing cycle time or energy use to zero or
			// below.
			if ( MODULE_cycle_rate < 0.5f ) {
				MODULE_cycle_rate = 0.5f;
			}
			if ( MODULE_energy_use < 0.5f ) {
				MODULE_energy_use = 0.5f;
			}
			
		}
	}

	
	public void ecmObject(){
		// Resets the timer itself, so a direct call also restarts the cycle.
		fire_timer = 0;

		if (MODULE_target != null) {

			// A mercenary NPC never uses ECM on the player: its module switches off instead.
			if (MODULE_target.tag == "SHIP" && MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) {
				MODULE_is_active = false;
				return;
			}
						
			float target_distance = Vector3.Distance(MODULE_parent_ship.transform.position,MODULE_target.transform.position);
			
			// The special ability reads as name,length. The length is parsed even for targets that
			// are out of range.
			string[] special_ability_split = MODULE_special_ability.Split(',');

			float ability_length = (float)float.Parse(special_ability_split[1]);
			// The effect lasts 10 seconds plus a random value between half the damage and the full
			// damage. With damage 20, that gives 20 to 30.
			float timer = 10f + UnityEngine.Random.Range(MODULE_damage/2f,MODULE_damage);
			
			if (target_distance <= MODULE_maxrange) {
				// An NPC target gets only the web effect, with no resistance roll.
				if (MODULE_target.tag == "NPC_SHIP"){
					if (special_ability_split[0] == "web"){
						MODULE_target.GetComponent<NPC_SHIP>().ECMTIMER_web = timer;
					}
				}
				if (MODULE_target.tag == "SHIP"){
					// The player resists unless random_resist exceeds random_roll. With length 50
					// and no resistance bonus, the resist value falls between 0 and 49 and the
					// roll between 0 and 99, and each 0.5 of resistance adds 100 to the roll's
					// range.
					float random_resist = UnityEngine.Random.Range(0,Mathf.RoundToInt(ability_length) );
					float random_roll = UnityEngine.Random.Range(0,100 + Mathf.RoundToInt(MODULE_target.GetComponent<SHIP>().SHIP_buff_ecm_resistance * 200f) );
					if (special_ability_split[0] == "web"){
						if (random_resist > random_roll) {
							// Web and jam add to any time already running, while scramble and
							// disrupt replace it.
							MODULE_target.GetComponent<SHIP>().ECMTIMER_web += timer;
							PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("ecm_attack.png", "Propulsion Targeted by ECM", "Your ship's engines have been targeted by a magnetic web coil. You are currently without thrust until the engines can be restarted.");
						}
					} else if (special_ability_split[0] == "scramble"){
						if (random_resist > random_roll) {
							MODULE_target.GetComponent<SHIP>().ECMTIMER_scramble = timer;
						}
					}else if (special_ability_split[0] == "jam"){
						if (random_resist > random_roll) {
							MODULE_target.GetComponent<SHIP>().ECMTIMER_jam += timer;
						}
					}else if (special_ability_split[0] == "disrupt" ) {
						if (random_resist > random_roll) {
							MODULE_target.GetComponent<SHIP>().ECMTIMER_disrupt = timer;
						}
					}
				}
			}

			// A sound option of 0 gives fully 3D audio, and 30 gives flat 2D audio. For example,
			// 15 gives a blend of 0.5.
			sound_fx_1.spatialBlend = (1f - (GlobalVars.GAME_OPTIONS_3d_sound / 30f));
			sound_fx_1.Play();
		}
	}
}
