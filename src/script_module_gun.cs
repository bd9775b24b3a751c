/*
 * Drives one turret module on a player ship, NPC ship or structure. It reads the module's stats
 * from a semicolon-separated record, and for player ships it scales them by buffs. Each physics
 * step it aims at the current target, or eases back to straight ahead when there is none, and
 * fires when the lead point is lined up. Firing needs a full cycle timer, enough energy, enough
 * loaded ammo and a passing firing rule. The player's target, on/off state and ammo come from a
 * linked UI button. NPC ships and structures take their target from their own component. Raw data,
 * parent ship and mobility must be set before Start runs, because Start parses them and calls
 * updateBuffs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class script_module_gun : MonoBehaviour {

	/// <summary>
	/// rotator turns on its local y axis and elevator pitches on its local x axis. Bullets spawn at
	/// elevator's position and rotation.
	/// </summary>
	public Transform target, rotator, elevator, turret_base;
	public ParticleSystem[] blast_fx;
	public Light light_fx;
	public Animation gun_anime;
	public AudioSource sound_fx_1;

	/// <summary>
	/// Record split on ';'. Field 0 and field 10 are never read. Field 16 holds four '/' values:
	/// min elevation, max elevation, min rotation and max rotation.
	/// </summary>
	public string MODULE_raw_data;
	public GameObject MODULE_parent_ship, MODULE_target, MODULE_ui_btn;
	public bool MODULE_is_active, MODULE_is_loading, MODULE_is_firing, MODULE_is_in_range, MODULE_is_locked_on;
	/// <summary>
	/// MODULE_life counts wear upward from 0, which is a repaired module; the module is disabled at
	/// MODULE_durability. fire_timer fills toward MODULE_cycle_rate. MODULE_lockon_angle keeps the
	/// last aim step from Aim.
	/// </summary>
	public float MODULE_life, fire_timer, MODULE_lockon_angle;
	public int MODULE_id;
	public string MODULE_name, MODULE_type, MODULE_class, MODULE_subclass;
	public string MODULE_image_path;
	/// <summary>
	/// Optional '/' string with five values: the four mobility limits followed by a modifier. It
	/// replaces field 16 when it is not empty.
	/// </summary>
	public string MODULE_mobility = "";	
	public float MODULE_size, MODULE_baseprice;
	public int MODULE_prefab_id, MODULE_ammo_type_id, MODULE_projectile_id;
	public bool MODULE_is_stackable;
	public float MODULE_cycle_rate, MODULE_turnspeed, MODULE_maxrange, MODULE_minElevation, MODULE_maxElevation, MODULE_minRotation, MODULE_maxRotation, MODULE_projectile_speed, MODULE_energy_use, MODULE_durability, MODULE_damage;
	public string MODULE_special_ability;
	public string MODULE_description;
	public DATABASE_ITEM MODULE_loaded_ammo_item;
	public int MODULE_loaded_ammo_qty;
	/// <summary>
	/// Ammo units taken per firing: 1 for a single turret, 2 for a dual turret, 6 for an auto
	/// turret.
	/// </summary>
	public int ammo_qty_used;
	public bool MODULE_is_autogun;

	public int MODULE_slot_id;	
	
	public float MODULE_mobility_modifer;

	//--// INTERNAL
	private float tmp_intensity;
	
	
	//--// SETTERS/GETTERS:
	//----------------------------------------------
	public void SET_MODULE_raw_data(string M_raw_data) {
    	MODULE_raw_data = M_raw_data;
	}
	
	public void SET_MODULE_parent_ship(GameObject M_parent_ship) {
    	MODULE_parent_ship = M_parent_ship;
	}	
	
	public void SET_MODULE_ui_btn(GameObject M_ui_btn) {
    	MODULE_ui_btn = M_ui_btn;
	}	
	
	/// <summary>
	/// Adds to the wear counter and caps it at durability, so the value never passes the point
	/// where the module breaks.
	/// </summary>
	public void SET_MODULE_takes_damage(float dmg) {	
		MODULE_life = MODULE_life + dmg;
		if (MODULE_life >= MODULE_durability) {
			MODULE_life = MODULE_durability;
		}
	}

	/// <summary>
	/// Writes the wear counter directly, not the durability limit.
	/// </summary>
	public void SET_MODULE_durability(int life) {
    	MODULE_life = life;
	}
	
	public void SET_MODULE_mobility(string mobility) {
    	MODULE_mobility = mobility;
	}



	//--// UTILITIES:
	//------------------------------------------------
	void Start () {
		MODULE_is_autogun = false;

		MODULE_target = null;
		
		// Indexes up to 22 are read, so a record with fewer fields throws here. Parsing uses the
		// current culture.
		string[] data = MODULE_raw_data.Split(';');
		MODULE_id = Int32.Parse(data[1]);
		MODULE_name = data[2];
		MODULE_type = data[3];
		MODULE_class = data[4];
		MODULE_subclass = data[5];
		MODULE_image_path = data[6];
		MODULE_size = float.Parse(data[7]);
		MODULE_baseprice = float.Parse(data[8]);
		MODULE_prefab_id = Int32.Parse(data[9]);
		
		// The ammo type comes from the class text instead of the record. Any class not listed
		// falls back to type 1.
		if (MODULE_class == "20mm Dual Turret" || MODULE_class == "20mm Turret" || MODULE_class == "20mm Auto Turret") {
			MODULE_ammo_type_id = 1;
		} else
		if (MODULE_class == "60mm Dual Turret" || MODULE_class == "60mm Turret" || MODULE_class == "60mm Auto Turret") {
			MODULE_ammo_type_id = 2;
		} else {
			MODULE_ammo_type_id = 1;
		}		
		
	    ammo_qty_used = 1;
		if (MODULE_class == "20mm Dual Turret" || MODULE_class == "60mm Dual Turret") {
        	ammo_qty_used = 2;
		}
		
		// Auto turrets take 6 ammo because fireTurret fires 6 bullets per cycle for them.
		if (MODULE_class == "20mm Auto Turret" || MODULE_class == "60mm Auto Turret") {
			MODULE_is_autogun = true;
       		ammo_qty_used = 6;
		}
		
		MODULE_projectile_id = Int32.Parse(data[11]);
		MODULE_is_stackable = Boolean.Parse(data[12]);
		MODULE_cycle_rate = float.Parse(data[13]);
		MODULE_turnspeed = float.Parse(data[14]);
		MODULE_maxrange = float.Parse(data[15]);
		
		string[] mobility = data[16].Split('/');
		MODULE_minElevation = float.Parse(mobility[0]);
		MODULE_maxElevation = float.Parse(mobility[1]);
		MODULE_minRotation = float.Parse(mobility[2]);
		MODULE_maxRotation = float.Parse(mobility[3]);
		// The per-slot mobility string overrides the record's limits. Without one, the modifier is
		// 0.
		if (MODULE_mobility != "") {
			string[] mobilityD = MODULE_mobility.Split('/');
			MODULE_minElevation = float.Parse(mobilityD[0]);
			MODULE_maxElevation = float.Parse(mobilityD[1]);
			MODULE_minRotation = float.Parse(mobilityD[2]);
			MODULE_maxRotation = float.Parse(mobilityD[3]);
			MODULE_mobility_modifer = float.Parse(mobilityD[4]);
		} else {
			MODULE_mobility_modifer = 0;
		}
		
		
		MODULE_projectile_speed = float.Parse(data[17]);
		MODULE_energy_use = float.Parse(data[18]);		
		MODULE_durability = float.Parse(data[19]);
		MODULE_damage = float.Parse(data[20]);		
		MODULE_special_ability = data[21];
		MODULE_description = data[22];
		
		MODULE_is_active = false;
		MODULE_is_loading = false;
		MODULE_is_firing = false;
		MODULE_is_in_range = false;
		MODULE_is_locked_on = false;		
		
		// For player ships this replaces range, energy, cycle rate, damage and durability with
		// buffed values. Other owners keep the values parsed above.
		updateBuffs();
	}
	
	void FixedUpdate() {
		// UPDATE DURABILITY
		if (MODULE_life >= MODULE_durability) {
			MODULE_is_active = false;
		}

		//--// AIM TURRET AT TARGET BASED ON PROJECTILE SPEED AND TARGET VELOCITY AND DISTANCE:
		if (MODULE_target != null) {
			
			// Aim may call fireTurret in this same step, using the fire_timer left by the previous
			// step.
			Aim(MODULE_target.transform.position);
			
		} else {
			//--// if no target, aim turret straight-ahead:
			rotator.localRotation = Quaternion.Lerp(rotator.localRotation, new Quaternion(rotator.localRotation.x, 0, rotator.localRotation.z, 1), 0.02f);
			elevator.localRotation = Quaternion.Lerp(elevator.localRotation, new Quaternion(0, elevator.localRotation.y, elevator.localRotation.z, 1), 0.02f);
		}
	
		//--// turret flash light fx:
		if (light_fx.intensity > 0) {
			tmp_intensity = light_fx.intensity;
			// Fades 0.25 per physics step, so the flash set to 5 by a shot is gone after 20 steps.
			tmp_intensity = Mathf.Clamp(tmp_intensity = tmp_intensity - 0.25f, 0, 5);
			light_fx.intensity = tmp_intensity;
		}
		
		//--// cycle rate and time accumulation
		if (MODULE_is_active) {
			// Scaled by the game speed option, so faster game speed shortens the real wait between
			// shots.
			fire_timer = fire_timer + (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
		} else {
			fire_timer = 0;
			MODULE_target = null;
		}
		
		//... cap fire timer at max value i.e. cycle rate
		if (fire_timer > MODULE_cycle_rate) {
			// The timer stops at a full cycle, so idle time does not store up extra shots.
			fire_timer = MODULE_cycle_rate;
		}
		
		
		//--// update UI element with latest data
		if (MODULE_ui_btn != null) {
			// On the player side, the UI button decides the target and on/off state. This
			// overwrites the wear check at the top of the step, which is why wear is checked again
			// just below.
			MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
			MODULE_is_active = (MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active);
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life;
			MODULE_loaded_ammo_item = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_loaded_ammo_item;
			if (MODULE_loaded_ammo_item != null) {
				MODULE_ui_btn.GetComponent<list_module_script>().MODULE_ammo_qty = MODULE_loaded_ammo_item.DBqty;
			}
			
			//--// INFORM PLAYER MODULE NEED REPAIRS
			if (MODULE_is_active && MODULE_life >= MODULE_durability) {
				MODULE_is_active = false;
				MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
			}
			
		}
		
		
		//--// fire turret if NPC ship and it has a target:
		if (MODULE_parent_ship.tag == "NPC_SHIP") {
			// NPC turrets follow the ship's target. They turn on only while the ship is attacking
			// and the target is not a resource.
			if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null) {
				MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;
				
				// check ammo, load or reload turret if needed
				if (MODULE_loaded_ammo_item == null || MODULE_loaded_ammo_item.DBqty <= 0) {
					// Reloads when no ammo item is held or the held stack is empty.
					loadNPCAmmo();
				}
				
				if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_attacking) {
					
					if (MODULE_target.tag != "RESOURCE") {
						MODULE_is_active = true;
					}
					
				}
			} else {
				MODULE_is_active = false;
			}
		}
		
		if (MODULE_parent_ship.tag == "STRUCTURE") {		
			// Structures fire at any non-resource target they hold, with no attacking flag needed.
			if (MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target != null) {
				MODULE_target = MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target;
					
				if (MODULE_target.tag != "RESOURCE") {
					MODULE_is_active = true;
				}
				
			} else {
				MODULE_is_active = false;
			}
		}
		
	
	}
	
	public void loadNPCAmmo() {
		// The ammo type id is matched as text against the cargo item's subclass, for example type
		// 2 matches DBsubclass "2".
		string tmp_ammo_type = MODULE_ammo_type_id.ToString();
		
		List<DATABASE_ITEM> ammo_list = new List<DATABASE_ITEM>();
		ammo_list.Clear();
		
		if (MODULE_parent_ship.tag == "NPC_SHIP") {
			foreach (DATABASE_ITEM item in MODULE_parent_ship.GetComponent<NPC_SHIP>().NPC_cargo_inventory) {
				if (item.DBtype == "Ammo" && item.DBsubclass == tmp_ammo_type) {
					ammo_list.Add(item);
				}
			}
		} else
		if (MODULE_parent_ship.tag == "STRUCTURE") {
			foreach (DATABASE_ITEM item in MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory) {
				if (item.DBtype == "Ammo" && item.DBsubclass == tmp_ammo_type) {
					ammo_list.Add(item);
				}
			}
		}		

		// pick first ammo with positive qty:
		if (ammo_list.Count > 0) {
			foreach (DATABASE_ITEM item in ammo_list) {
				if (item.DBqty > 0) {
					MODULE_loaded_ammo_item = item;
					return;
				}
			}
		}
		
	}	
	
	
	public void Aim (Vector3 aimtarget) {
		//--// PREDICT AIM POINT:
		if (Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position) < MODULE_maxrange) {
			float targetspeed = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
			float gundistance = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
			float gunbulletspeed = MODULE_projectile_speed;
			// The result is a distance, not a time: the flight time multiplied by the target's
			// speed. Example: 100 units away, projectile speed 50 and target speed 10 give a lead
			// of 20 units along the target's forward axis.
			float timetohit = gundistance / gunbulletspeed * targetspeed;
			Vector3 targetposition = MODULE_target.transform.position + MODULE_target.transform.forward * timetohit;
			
			aimtarget = targetposition;
			
			// Uses the step size from the previous call. A value under 0.1 means the barrel was
			// within 1 degree of the aim point.
			if (MODULE_lockon_angle < 0.1f) {
				MODULE_is_locked_on = true;
				fireTurret();
			} else {
				MODULE_is_locked_on = false;
			}
			
		} else {
			//... do nothing
		}

		Vector3 aim = aimtarget - elevator.position;
		// Scales the angle by 0.1 and clamps it to 0.01–1, so the turret slows down as it closes
		// in. An angle of 30° gives a full step of 1, and 0.5° gives 0.05, which counts as locked
		// on.
		float elevation = Mathf.Clamp(0.1f * Vector3.Angle(aim, elevator.transform.forward), 0.01f, 1);

		MODULE_lockon_angle = elevation;

		Plane plane = new Plane(rotator.right, rotator.position);
		Plane plane1 = new Plane(elevator.up, elevator.position);

		// The side of each plane through the pivot sets the turn direction, and the step size
		// stays the same in either direction.
		if (plane.GetSide(aimtarget)) Rotate(elevation);
			else Rotate(-elevation);

		if (plane1.GetSide(aimtarget)) Elevate(elevation);
			else Elevate(-elevation);
		
	}

	public void Elevate (float direction) {
		// The sign is flipped because a positive local x angle pitches the barrel down.
		direction = Mathf.Clamp(-direction, -1, 1);
		float goalelevation = elevator.localEulerAngles.x + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
		// Euler angles come back as 0–360, so values above 180 are moved to -180..180 before
		// clamping.
		if (goalelevation > 180) goalelevation = goalelevation - 360;
		// Limits are negated to match the flipped pitch. Example: min -5 and max 60 give x clamped
		// to -60..5.
		goalelevation = Mathf.Clamp(goalelevation, -MODULE_maxElevation, -MODULE_minElevation);
		elevator.localEulerAngles = new Vector3(goalelevation, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
	}

	public void Rotate (float direction) {
		direction = Mathf.Clamp(direction, -1, 1);
		float goalrotation = rotator.localEulerAngles.y + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
		if (goalrotation > 180) goalrotation = goalrotation - 360;
		// When both rotation limits are 0, the turret can turn all the way around with no clamp.
		if (Mathf.Abs(MODULE_minRotation) + Mathf.Abs(MODULE_maxRotation) > 0) {
			goalrotation = Mathf.Clamp(goalrotation, MODULE_minRotation, MODULE_maxRotation);
		}
		rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, goalrotation, rotator.localEulerAngles.z);		
	}	
	
	
	public void fireTurret() {	
	
		// FRIENDLY FIRE?
		bool friendly_fire = false;
		if (MODULE_parent_ship != null && MODULE_target != null) {
			if (MODULE_parent_ship.tag == "SHIP" && MODULE_target.tag == "NPC_SHIP") {
				if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
					friendly_fire = true;
				}
			}
			
			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_target.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) {
				if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
					friendly_fire = true;
				}
			}
			
			// Non-mercenary NPC ships may fire at anything they target.
			if (MODULE_parent_ship.tag == "NPC_SHIP" && !MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) {
				friendly_fire = true;
			}			

			if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
				if (MODULE_target.tag == "STATION" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
					friendly_fire = true;
				}			
			}

			if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
				if (MODULE_target.tag == "STRUCTURE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
					friendly_fire = true;
				}			
			}

			if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
				if (MODULE_target.tag == "CRATE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
					friendly_fire = true;
				}			
			}
			
			// A raider structure may always be fired on by a ship or an NPC ship.
			if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP")) {
				if (MODULE_target.tag == "STRUCTURE" && MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_is_raider) {
					friendly_fire = true;
				}			
			}
			
			if (MODULE_parent_ship.tag == "STRUCTURE") {
				friendly_fire = true;
			}
			
		}
		
		if (!friendly_fire) {
			return;
		}
		
		
		// CHECK IF PARENT SHIP HAS ENOUGH ENERGY TO FIRE TURRET
		float tmp_ship_energy = 10000;
		if (MODULE_parent_ship.tag == "SHIP") {
			tmp_ship_energy = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
		}
		if (MODULE_parent_ship.tag == "NPC_SHIP") {
			tmp_ship_energy = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
		}
		// All four conditions must hold together: a full cycle, enough energy, a loaded item and
		// at least one shot's worth of ammo.
		if (fire_timer >= MODULE_cycle_rate && tmp_ship_energy >= MODULE_energy_use && MODULE_loaded_ammo_item != null && MODULE_loaded_ammo_item.DBqty >= ammo_qty_used) {

			//--// ammo used per shot
			if (MODULE_parent_ship.tag == "SHIP" && MODULE_loaded_ammo_item != null) {
				MODULE_parent_ship.GetComponent<SHIP>().addToShipCargo(MODULE_loaded_ammo_item.DBid, -ammo_qty_used);
			}
			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_loaded_ammo_item != null) {
				MODULE_parent_ship.GetComponent<NPC_SHIP>().addToShipCargo(MODULE_loaded_ammo_item.DBid, -ammo_qty_used);
			}
	
			if (MODULE_parent_ship.tag == "SHIP") {
				MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy  = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy - MODULE_energy_use;
				
				//... possible chance to take damage every time module fires
				if (UnityEngine.Random.Range(1,100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage) {
					MODULE_life = MODULE_life + 1;
				}
				
			}
			if (MODULE_parent_ship.tag == "NPC_SHIP") {
				MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy  = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy - MODULE_energy_use;
			}
			

			int tmp_loop = 1;
			if (MODULE_is_autogun) {
				tmp_loop = 6;
			}		
				
			// Ammo and energy have already been spent, so bullets are scheduled even if the target
			// is lost during the burst.
			StartCoroutine(shootBullet(tmp_loop));
			// Resetting the timer here makes the next shot wait a full cycle rate.
			fire_timer = 0;
			
			if (MODULE_parent_ship.tag == "SHIP") {
				GlobalVars.PLAYER_stats[1].STATpoints += 1;
			}
		
		}
	}
	
     IEnumerator shootBullet(int fireloop) {
		int i = 1;
		
		// Each pass waits 0.15 s, so an auto turret's 6 shots span about 0.9 s. Passes with no
		// target spawn nothing but still wait.
		while (i <= fireloop) {
		     if (MODULE_target != null) {
				GameObject bullet = Instantiate(GlobalPrefabs.ITEM_ammo[MODULE_projectile_id]);
				bullet.transform.position = elevator.position;
				bullet.transform.rotation = elevator.rotation;
	
				//--// PREDICT AIM POINT:
				Vector3 targetVelocity = MODULE_target.GetComponent<Rigidbody>().velocity;
				float targetspeed = targetVelocity.magnitude;
				float gundistance = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
				float gunbulletspeed = MODULE_projectile_speed;
				// Same lead formula as Aim, computed again for each bullet so later shots in a
				// burst follow the target's motion.
				float timetohit = gundistance / gunbulletspeed * targetspeed;
				bullet.transform.LookAt(MODULE_target.transform.position + MODULE_target.transform.forward * timetohit);
			
				bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * MODULE_projectile_speed;
				bullet.GetComponent<script_ammo_a>().AMMO_accuracy = 1;
				bullet.GetComponent<script_ammo_a>().AMMO_target = MODULE_target;
				bullet.GetComponent<script_ammo_a>().AMMO_damage = MODULE_damage;
				
				bullet.GetComponent<script_ammo_a>().AMMO_owner = MODULE_parent_ship;

				if (MODULE_loaded_ammo_item != null) {
					bullet.GetComponent<script_ammo_a>().AMMO_id = MODULE_loaded_ammo_item.DBid;
				}
	
				//... SET BULLET LAYER MASK TO PARENT SHIP
				int tmp_layer_id = 0;
				if (MODULE_parent_ship.tag == "SHIP") {
					tmp_layer_id = 14;
				}					
				if (MODULE_parent_ship.tag == "NPC_SHIP") {
					tmp_layer_id = 15;
				}					
				if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) {
					tmp_layer_id = 17;
				}
				if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_raider) {
					tmp_layer_id = 19;
				}
				if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_law) {
					tmp_layer_id = 21;
				}
				if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_a) {
					tmp_layer_id = 21;
				}				
				if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_b) {
					tmp_layer_id = 31;
				}				
				if (MODULE_parent_ship.tag == "STRUCTURE") {
					tmp_layer_id = 29;
				}
				bullet.GetComponent<BoxCollider>().gameObject.layer = tmp_layer_id;
				 
				// Bullets that hit nothing are removed after 10 seconds.
				Destroy(bullet, 10);

				//--// fire particles, light, anim, sound:		
				foreach (ParticleSystem ps in blast_fx) {
					ps.Play();
				}
				
				light_fx.intensity = 5;
				gun_anime.Play();
				
				sound_fx_1.spatialBlend = (1.0f - GlobalVars.GAME_OPTIONS_3d_sound / 30);
				sound_fx_1.Play();
			 }
			 
			//--// wait before next loop		
			yield return new WaitForSeconds(0.15f);
			i++;
		 }
     }
	
	
	
	/// <summary>
	/// Parses the base stats again from the raw record each time, so calling it more than once does
	/// not stack buffs.
	/// </summary>
	public void updateBuffs() {
		
		//--// PLAYER SHIP:
		string[] data = MODULE_raw_data.Split(';');
		
		if (MODULE_parent_ship.tag == "SHIP") {
			
			// The general player buff comes first, then each specific player buff is applied to
			// that result. Example: cycle rate 2 with a general buff of 0.1 gives 1.8, and a
			// cycle-rate buff of 0.2 then gives 1.44.
			MODULE_maxrange = float.Parse(data[15]) + float.Parse(data[15]) * GlobalVars.PLAYER_buff_projectile_general;
			MODULE_energy_use = float.Parse(data[18]) - float.Parse(data[18]) * GlobalVars.PLAYER_buff_projectile_general;
			MODULE_cycle_rate = float.Parse(data[13]) - float.Parse(data[13]) * GlobalVars.PLAYER_buff_projectile_general;
			MODULE_damage = float.Parse(data[20]) + float.Parse(data[20]) * GlobalVars.PLAYER_buff_projectile_general;
			MODULE_durability = float.Parse(data[19]) + float.Parse(data[19]) * GlobalVars.PLAYER_buff_projectile_general;
			
			
			MODULE_maxrange += MODULE_maxrange * GlobalVars.PLAYER_buff_projectile_range;
			MODULE_energy_use -= MODULE_energy_use * GlobalVars.PLAYER_buff_projectile_energyuse;
			MODULE_cycle_rate -= MODULE_cycle_rate * GlobalVars.PLAYER_buff_projectile_cyclerate;
			MODULE_damage += MODULE_damage * GlobalVars.PLAYER_buff_projectile_damage;
			MODULE_durability += MODULE_durability * GlobalVars.PLAYER_buff_projectile_durability;
			
			
			//--// SHIP MODULE BUFFS ADD:
			MODULE_maxrange += MODULE_maxrange * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_gun_range;
			MODULE_energy_use -= MODULE_energy_use * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_gun_energy;
			MODULE_cycle_rate -= MODULE_cycle_rate * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_gun_speed;
			MODULE_damage += MODULE_damage * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_gun_strength;
		
			
			//... clamp buffs to no less than some minimum
			if (MODULE_cycle_rate < 0.5f) {
				MODULE_cycle_rate = 0.5f;
			}
			if (MODULE_energy_use < 0.5f) {
				MODULE_energy_use = 0.5f;
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Clears all wear. The module still stays off until it is turned on again.
	/// </summary>
	public void repairModule() {
		MODULE_life = 0;
	}

}
