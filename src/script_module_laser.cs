/*
 * Runs a laser turret module on a player ship, NPC ship or structure: it parses its stats from a
 * semicolon-separated item record, turns and elevates toward a target, and spawns projectiles when
 * firing is allowed. SET_MODULE_raw_data and SET_MODULE_parent_ship must be called before Start,
 * because Start splits the raw record and updateBuffs reads the parent's tag. Each frame, Update
 * picks a target and an active flag from the UI button or the parent, then calls Aim. Aim calls
 * fireTurret once lock-on is reached, and fireTurret checks permissions, cost and the cycle timer
 * before it fires. MODULE_life counts wear upward until it reaches MODULE_durability, at which
 * point the module stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class script_module_laser : MonoBehaviour
{
	public Transform target;
	public Transform rotator;
	public Transform elevator;
	public Transform turret_base;
	public ParticleSystem[] blast_fx;
	public Light light_fx;
	public Animation gun_anime;
	public Animation gun_anime_b;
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
	/// Wear counter: 0 means undamaged, and reaching MODULE_durability disables the module.
	/// </summary>
	public float MODULE_life;
	/// <summary>
	/// Seconds of game time since the last shot; Update caps it at MODULE_cycle_rate, so a ready
	/// turret stays ready.
	/// </summary>
	public float fire_timer;
	/// <summary>
	/// Set by Aim as a tenth of the angle in degrees between the elevator's forward and the aim
	/// point, so 0.1 means about 1 degree off.
	/// </summary>
	public float MODULE_lockon_angle;
	public bool MODULE_is_alternating_barrel;
	/// <summary>
	/// Toggles between 0 and 1 to alternate barrels when a second animation is assigned.
	/// </summary>
	public int MODULE_last_barrel_fired;

	public DATABASE_ITEM MODULE_loaded_ammo_item;
	public int MODULE_loaded_ammo_qty;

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
    public int MODULE_slot_id;
    public string MODULE_mobility = "";
    public float MODULE_mobility_modifer;

    public void SET_MODULE_raw_data(string M_raw_data)
	{
		MODULE_raw_data = M_raw_data;
	}

	public void SET_MODULE_parent_ship(GameObject M_parent_ship)
	{
		MODULE_parent_ship = M_parent_ship;
	}

	public void SET_MODULE_ui_btn(GameObject M_ui_btn)
	{
		MODULE_ui_btn = M_ui_btn;
	}


	/// <summary>
	/// Damage adds wear rather than subtracting, and wear is capped at durability. For example,
	/// life 8, durability 10 and dmg 5 give 10.
	/// </summary>
	public void SET_MODULE_takes_damage(float dmg)
	{
		MODULE_life += dmg;
		if (MODULE_life >= MODULE_durability)
		{
			MODULE_life = MODULE_durability;
		}
	}

	/// <summary>
	/// Writes the wear counter directly, not the maximum durability.
	/// </summary>
	public void SET_MODULE_durability(int life)
	{
		MODULE_life = life;
	}

	public void SET_MODULE_mobility(string mobility)
	{
		MODULE_mobility = mobility;
	}

	// Use this for initialization
	public void Start ()
	{
		MODULE_target = null;

		// Fields are read by position, and index 0 is never used; a short or malformed record
		// throws here.
		string[] raw_item_data_1 = MODULE_raw_data.Split(';');

		MODULE_id = int.Parse(raw_item_data_1[1]);
		MODULE_name = raw_item_data_1[2];
		MODULE_type = raw_item_data_1[3];
		MODULE_class = raw_item_data_1[4];
		MODULE_subclass = raw_item_data_1[5];
		MODULE_image_path = raw_item_data_1[6];
		MODULE_size = float.Parse(raw_item_data_1[7]);
		MODULE_baseprice = float.Parse(raw_item_data_1[8]);
		MODULE_prefab_id = int.Parse(raw_item_data_1[9]);
		// The ammo type comes from this constant, not from the record, and index 10 is skipped;
		// loadNPCAmmo matches cargo subclass against it as the string "4".
		MODULE_ammo_type_id = 4;
		MODULE_projectile_id = int.Parse(raw_item_data_1[11]);
		MODULE_is_stackable = bool.Parse(raw_item_data_1[12]);
		MODULE_cycle_rate = float.Parse(raw_item_data_1[13]);
		MODULE_turnspeed = float.Parse(raw_item_data_1[14]);
		MODULE_maxrange = float.Parse(raw_item_data_1[15]);

		// Field 16 holds four slash-separated limits in the order
		// minElevation/maxElevation/minRotation/maxRotation.
		string[] raw_data_2 = raw_item_data_1[16].Split('/');
		MODULE_minElevation = float.Parse(raw_data_2[0]);
		MODULE_maxElevation = float.Parse(raw_data_2[1]);
		MODULE_minRotation = float.Parse(raw_data_2[2]);
		MODULE_maxRotation = float.Parse(raw_data_2[3]);
        MODULE_mobility_modifer = 0.0f;

        // A non-empty mobility string, set before Start, replaces those four limits and supplies a
        // fifth value as the modifier.
        if (MODULE_mobility != "")
        {
            string[] raw_data_3 = MODULE_mobility.Split('/');
            MODULE_minElevation = float.Parse(raw_data_3[0]);
            MODULE_maxElevation = float.Parse(raw_data_3[1]);
            MODULE_minRotation = float.Parse(raw_data_3[2]);
            MODULE_maxRotation = float.Parse(raw_data_3[3]);
            MODULE_mobility_modifer = float.Parse(raw_data_3[4]);
        }
		
		
		MODULE_projectile_speed = float.Parse(raw_item_data_1[17]);
		MODULE_energy_use = float.Parse(raw_item_data_1[18]);
		MODULE_durability = float.Parse(raw_item_data_1[19]);
		MODULE_damage = float.Parse(raw_item_data_1[20]);
		MODULE_special_ability = raw_item_data_1[21];
		MODULE_description = raw_item_data_1[22];

		MODULE_is_active = false;
		MODULE_is_loading = false;
		MODULE_is_firing = false;
		MODULE_is_in_range = false;
		MODULE_is_locked_on = false;

		MODULE_is_alternating_barrel = false;
		if (gun_anime_b != null)
		{
			MODULE_is_alternating_barrel = true;
		}
		MODULE_last_barrel_fired = 0;

		// Replaces range, energy, cycle rate, damage and durability with buffed values for player
		// ships and structures; NPC ships keep the values parsed above.
		updateBuffs();
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Checked before the UI sync as well, so modules without a UI button also stop once worn
		// out.
		if (MODULE_life >= MODULE_durability)
		{
			MODULE_is_active = false;
		}

		if (MODULE_target != null)
		{
			Aim(MODULE_target.transform.position);
		}
		else
		{
			// With no target, each frame eases the rotator's y component and the elevator's x
			// component 2% toward zero, drifting the turret back to rest.
			rotator.localRotation = Quaternion.Lerp(rotator.localRotation, new Quaternion(rotator.localRotation.x, 0, rotator.localRotation.z, 1), 0.02f);
			elevator.localRotation = Quaternion.Lerp(elevator.localRotation, new Quaternion(0, elevator.localRotation.y, elevator.localRotation.z, 1), 0.02f);
		}

		// Subtracts everything above 0.25, so a 5.0 muzzle flash drops to 0.25 on the next frame;
		// values at or below 0.25 are left unchanged.
		if (light_fx.intensity > 0.0f)
		{
			float int_tmp = light_fx.intensity;
			int_tmp = Mathf.Clamp(int_tmp - 0.25f, 0.0f, 5.0f);
			light_fx.intensity -= int_tmp;
		}
	
		// Fire Cycle
		if (MODULE_is_active == true)
		{
			// Game speed scales the timer, so at speed 2 a 1-second cycle completes in half a real
			// second.
			fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
		}
		else
		{
			fire_timer = 0.0f;
			MODULE_target = null;
		}

		if (fire_timer > MODULE_cycle_rate)
		{
			fire_timer = MODULE_cycle_rate;
		}

		// The UI button is the source of target, active state and loaded ammo, and the module
		// pushes its timer, cycle rate and life back for display.
		if (MODULE_ui_btn != null)
		{
			MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
			MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
			MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life;
			MODULE_loaded_ammo_item = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_loaded_ammo_item;
			if (MODULE_loaded_ammo_item != null)
			{
				MODULE_ui_btn.GetComponent<list_module_script>().MODULE_ammo_qty = MODULE_loaded_ammo_item.DBqty;
			}

			// Repeated after the sync because the button may have just reactivated a worn-out
			// module; switching the button off as well keeps it from turning back on next frame.
			if (MODULE_is_active && MODULE_life >= MODULE_durability)
			{
				MODULE_is_active = false;
				MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
			}
		}

		// For NPC owners the parent's target overrides whatever the UI sync set, and NPCs refill
		// ammo only when the current item is missing or empty.
		if (MODULE_parent_ship.tag == "NPC_SHIP")
		{
			if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null)
			{
				MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;
				if (MODULE_loaded_ammo_item == null || MODULE_loaded_ammo_item.DBqty <= 0)
				{
					loadNPCAmmo();
				}
				// An NPC fires only while attacking and never at targets tagged RESOURCE;
				// otherwise the active flag is left as it was.
				if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_attacking && MODULE_target.tag != "RESOURCE")
				{
					MODULE_is_active = true;
				}
			}
			else
			{
				MODULE_is_active = false;
			}
		}

		if (MODULE_parent_ship.tag == "STRUCTURE")
		{
			if (MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target != null)
			{
				MODULE_target = MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target;
				if (MODULE_target.tag != "RESOURCE")
				{
					MODULE_is_active = true;
				}
			}
			else
			{
				MODULE_is_active = false;
			}
		}
	}

	/// <summary>
	/// Collects cargo items of type "Ammo" whose subclass equals the ammo type id, then loads the
	/// first one with a positive quantity. If none has stock, the previously loaded item is kept.
	/// </summary>
	public void loadNPCAmmo()
	{
		string AMMO_subclass_tmp = MODULE_ammo_type_id.ToString();
		List<DATABASE_ITEM> temp_ammo_list = new List<DATABASE_ITEM>();
		temp_ammo_list.Clear();

		foreach(DATABASE_ITEM DI in MODULE_parent_ship.GetComponent<NPC_SHIP>().NPC_cargo_inventory)
		{
			if (DI.DBtype == "Ammo" && DI.DBsubclass == AMMO_subclass_tmp)
			{
				temp_ammo_list.Add(DI);
			}
		}

		if (temp_ammo_list.Count > 0)
		{
			foreach(DATABASE_ITEM DI_2 in temp_ammo_list)
			{
				if (DI_2.DBqty > 0)
				{
					MODULE_loaded_ammo_item = DI_2;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Turns the turret a step toward aimtarget each frame and fires when it is close enough. The
	/// lock-on test uses MODULE_lockon_angle from the previous call, because the angle is
	/// recomputed only after that test.
	/// </summary>
	public void Aim(Vector3 aimtarget)
	{
		Plane plane_1 = new Plane(rotator.right, rotator.position);
		Vector3 vec1;
		float angle;
		Plane plane_2;
		
		// Inside max range, the aim point is moved ahead along the target's forward by distance /
		// projectile speed × target speed. For example, distance 100, speed 50 and target speed 20
		// give a lead of 40 units.
		if (Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position) < MODULE_maxrange)
		{
			// Predictive aiming based on target speed and projectile speed
            float TARGET_SPEED = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
            float TARGET_DISTANCE = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
            float LASER_SPEED = MODULE_projectile_speed;
            float Time_To_Hit = TARGET_DISTANCE / LASER_SPEED * TARGET_SPEED;
            aimtarget = MODULE_target.transform.position + (MODULE_target.transform.forward * Time_To_Hit);


			// Below 0.1, meaning under about 1 degree off, the turret counts as locked and tries
			// to fire every frame; fireTurret itself enforces the cycle timer.
			if (MODULE_lockon_angle < 0.1f)
			{
				MODULE_is_locked_on = true;
				fireTurret();
			}
			else
			{
				MODULE_is_locked_on = false;
			}
		}

		vec1 = aimtarget - elevator.position;
		// Scales the turn step: 5 degrees off gives 0.5 of full turn speed, and 10 or more degrees
		// is capped at 1. Near the target this slows the turn smoothly.
		angle = 0.1f * Vector3.Angle(vec1, elevator.GetComponent<Transform>().transform.forward);
		MODULE_lockon_angle = angle;
		if (angle > 1.0f)
		{
			angle = 1.0f;
		}

		// The side of the rotator's right plane the point lies on picks the yaw direction, and the
		// elevator's up plane picks the pitch direction.
		if (plane_1.GetSide(aimtarget))
		{
			Rotate(angle);
		}
		else
		{
			Rotate(-angle);
		}

		plane_2 = new Plane(elevator.up, elevator.position);
		if (plane_2.GetSide(aimtarget))
		{
			Elevate(angle);
		}
		else
		{
			Elevate(-angle);
		}
	}

	public void Elevate(float direction)
	{
		float rot;

		// The sign is flipped because a negative local x rotation raises the barrel. For the same
		// reason the limits are applied as -max..-min.
		direction = Mathf.Clamp(-direction, -1.0f, 1.0f);
		rot = elevator.localEulerAngles.x + (direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed));

		// Euler angles come back in 0..360, so values above 180 are mapped to negatives (350
		// becomes -10) before clamping against signed limits.
		if (rot > 180.0f)
		{
			rot = rot - 360.0f;
		}
		rot = Mathf.Clamp(rot, -MODULE_maxElevation, -MODULE_minElevation);
		elevator.localEulerAngles = new Vector3(rot, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
	}

	public void Rotate(float direction)
	{
		float rot;
		direction = Mathf.Clamp(direction, -1.0f, 1.0f);
		rot = rotator.localEulerAngles.y + (direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed));

		if (rot > 180.0f)
		{
			rot = rot - 360.0f;
		}
		rot = Mathf.Clamp(rot, MODULE_minRotation, MODULE_maxRotation);
		rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, rot, rotator.localEulerAngles.z);
	}

	/// <summary>
	/// Decides whether this owner may shoot this target; each rule below can only set FIRE_OK to
	/// true. The shot goes ahead only if it is affordable and the cycle has elapsed.
	/// </summary>
	public void fireTurret()
	{
		bool FIRE_OK = false;

		if (MODULE_parent_ship != null && MODULE_target != null)
		{
			// Check if ship target is an npc ship
			if (MODULE_parent_ship.tag == "SHIP" && MODULE_target.tag == "NPC_SHIP")
			{
				if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile == true || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider == true || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
				{
					FIRE_OK = true;
				}
			}

			// Check if npc ship target is another npc ship
			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_target.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)
			{
				if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile == true || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider == true || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
				{
					FIRE_OK = true;
				}
			}

			// A non-mercenary NPC may fire at any target without further checks.
			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == false)
			{
				FIRE_OK = true;
			}

			if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true))
			{
				if (MODULE_target.tag == "STATION" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
				{
					FIRE_OK = true; 
				}
			}

			if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true))
			{
				if (MODULE_target.tag == "STRUCTURE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
				{
					FIRE_OK = true; 
				}
			}

			if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true))
			{
				if (MODULE_target.tag == "CRATE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
				{
					FIRE_OK = true; 
				}
			}

			if ( (MODULE_parent_ship.tag == "SHIP" || MODULE_parent_ship.tag == "NPC_SHIP") && ( MODULE_target.tag == "STRUCTURE" && MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_is_raider == true))
			{
				FIRE_OK = true; 
			}

			if (MODULE_parent_ship.tag == "STRUCTURE")
			{
				FIRE_OK = true;
			}

		}

		if(FIRE_OK == false)
		{return;}

		// Structures do not read an energy value here, so this default lets their shots pass the
		// energy check; their cost is taken from power points further down.
		float PARENT_ENERGY = 10000.0f;
		if (MODULE_parent_ship.tag == "SHIP")
		{
			PARENT_ENERGY = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
		}

		if (MODULE_parent_ship.tag == "NPC_SHIP")
		{
			PARENT_ENERGY = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
		}

		// Fire the main turret
		if ((fire_timer >= MODULE_cycle_rate && PARENT_ENERGY >= MODULE_energy_use && MODULE_loaded_ammo_item == null) || (fire_timer >= MODULE_cycle_rate && MODULE_loaded_ammo_item != null && MODULE_loaded_ammo_item.DBqty > 0))
		{
			if (MODULE_parent_ship.tag == "SHIP")
			{
				// Modules have a chance of taking 1 damage per use
				if (UnityEngine.Random.Range(1,100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage)
				{
					MODULE_life += 1.0f;
				}

				if (MODULE_loaded_ammo_item == null)
				{
					MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= MODULE_energy_use;
				}
				else
				{
					// The player spends one unit of cargo per shot. NPC ammo is never decremented
					// here, so only their energy shots cost anything.
					MODULE_parent_ship.GetComponent<SHIP>().addToShipCargo(MODULE_loaded_ammo_item.DBid, -1);
				}
			}

			if (MODULE_parent_ship.tag == "NPC_SHIP")
			{
				if (MODULE_loaded_ammo_item == null)
				{
					MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= MODULE_energy_use;
				}
			}

			if (MODULE_parent_ship.tag == "STRUCTURE")
			{
				MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_power_points -= MODULE_energy_use;
			}

			GameObject laser_round_tmp;
			// The projectile id indexes the global ammo prefab array, and the spawned round must
			// carry script_laser_a, a Rigidbody and a child named "col".
			laser_round_tmp = Instantiate(GlobalPrefabs.ITEM_ammo[MODULE_projectile_id]);

			laser_round_tmp.transform.position = elevator.position;
			laser_round_tmp.transform.rotation = elevator.rotation;

            float TARGET_SPEED = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
            float TARGET_DISTANCE = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
            float LASER_SPEED = MODULE_projectile_speed;
            // Same lead calculation as in Aim, so the round flies toward the predicted point
            // rather than along the barrel.
            float Time_To_Hit = TARGET_DISTANCE / LASER_SPEED * TARGET_SPEED;
            laser_round_tmp.transform.LookAt(MODULE_target.transform.position + (MODULE_target.transform.forward * Time_To_Hit));

			laser_round_tmp.GetComponent<script_laser_a>().LASER_damage = MODULE_damage;
			laser_round_tmp.GetComponent<Rigidbody>().velocity = (laser_round_tmp.transform.forward * MODULE_projectile_speed);
			laser_round_tmp.GetComponent<script_laser_a>().LASER_owner = MODULE_parent_ship;
			// The -1 is passed directly as the round's AMMO_id.
			laser_round_tmp.GetComponent<script_laser_a>().AMMO_id = -1;
			laser_round_tmp.GetComponent<script_laser_a>().LASER_range = MODULE_maxrange;

			// The collider layer is chosen by owner, and later checks overwrite earlier ones. An
			// NPC that is both a mercenary and a raider gets 19, and warteam_b wins over law.
			int MODULE_LAYER = 0;
			if (MODULE_parent_ship.tag == "SHIP") {MODULE_LAYER = 14;}
			if (MODULE_parent_ship.tag == "NPC_SHIP") {MODULE_LAYER = 15;}

			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true) {MODULE_LAYER = 17;}
			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_raider == true) {MODULE_LAYER = 19;}
			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_law == true) {MODULE_LAYER = 21;}
			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_a == true) {MODULE_LAYER = 21;}
			if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_b == true) {MODULE_LAYER = 31;}

			if (MODULE_parent_ship.tag == "STRUCTURE") {MODULE_LAYER = 29;}

			laser_round_tmp.transform.Find("col").GetComponent<BoxCollider>().gameObject.layer = MODULE_LAYER;

			// Resetting the timer starts the next cycle; this runs only when a round was actually
			// spawned.
			fire_timer = 0.0f;

			foreach(ParticleSystem ps in blast_fx)
			{
				ps.Play();
			}

			light_fx.intensity = 5.0f;

			// With two barrel animations the barrels alternate 0, 1, 0…; with one, the same
			// animation plays every shot.
			if (MODULE_is_alternating_barrel && MODULE_last_barrel_fired == 0)
			{
				gun_anime.Play();
				MODULE_last_barrel_fired = 1;
			}
			else if (MODULE_is_alternating_barrel && MODULE_last_barrel_fired == 1)
			{
				gun_anime_b.Play();
				MODULE_last_barrel_fired = 0;
			}
			else
			{
				gun_anime.Play();
			}

			// A setting of 0 gives fully 3D sound, and 30 gives fully 2D.
			sound_fx_1.spatialBlend = 1.0f - (GlobalVars.GAME_OPTIONS_3d_sound / 30.0f);
            sound_fx_1.Play();
            if (MODULE_parent_ship.tag == "SHIP")
            {
                GlobalVars.PLAYER_stats[2].STATpoints++;
            }
		}
	}

	/// <summary>
	/// Recomputes from the raw record each time, so repeated calls do not compound buffs.
	/// </summary>
	public void updateBuffs()
	{
		string[] raw_item_data_tmp = MODULE_raw_data.Split (';');

		// Ship Modules
		if (MODULE_parent_ship.tag == "SHIP")
		{
			// Player ships apply the general buff to the base value, then the player's specific
			// buff, then the ship's buff. For example, range 100 with general 0.1, player range
			// buff 0.2 and ship buff 0 gives 132.
			MODULE_maxrange = float.Parse(raw_item_data_tmp[15]) + (float.Parse(raw_item_data_tmp[15]) * GlobalVars.PLAYER_buff_laser_general);
			MODULE_energy_use = float.Parse(raw_item_data_tmp[18]) - (float.Parse(raw_item_data_tmp[18]) * GlobalVars.PLAYER_buff_laser_general);
			MODULE_cycle_rate = float.Parse(raw_item_data_tmp[13]) - (float.Parse(raw_item_data_tmp[13]) * GlobalVars.PLAYER_buff_laser_general);
			MODULE_damage = float.Parse(raw_item_data_tmp[20]) + (float.Parse(raw_item_data_tmp[20]) * GlobalVars.PLAYER_buff_laser_general);
			MODULE_durability = float.Parse(raw_item_data_tmp[19]) + (float.Parse(raw_item_data_tmp[19]) * GlobalVars.PLAYER_buff_laser_general);

			MODULE_maxrange += MODULE_maxrange * GlobalVars.PLAYER_buff_laser_range;
			MODULE_energy_use -= MODULE_energy_use * GlobalVars.PLAYER_buff_laser_energyuse;
			MODULE_cycle_rate -= MODULE_cycle_rate * GlobalVars.PLAYER_buff_laser_cyclerate;
			MODULE_damage += MODULE_damage * GlobalVars.PLAYER_buff_laser_damage;
			MODULE_durability += MODULE_durability * GlobalVars.PLAYER_buff_laser_durability;

			MODULE_maxrange += MODULE_maxrange * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_laser_range;
			MODULE_energy_use -= MODULE_energy_use * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_laser_energy;
			MODULE_cycle_rate -= MODULE_cycle_rate * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_laser_speed;
			MODULE_damage += MODULE_damage * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_laser_strength;
		}

		// STATION Modules
		if (MODULE_parent_ship.tag == "STRUCTURE")
		{
			// Structures multiply range and damage by 6 and durability by 11, and halve energy use
			// and cycle rate.
			MODULE_maxrange = float.Parse(raw_item_data_tmp[15]) + (float.Parse(raw_item_data_tmp[15]) * 5);
			MODULE_energy_use = float.Parse(raw_item_data_tmp[18]) - (float.Parse(raw_item_data_tmp[18]) * 0.5f);
			MODULE_cycle_rate = float.Parse(raw_item_data_tmp[13]) - (float.Parse(raw_item_data_tmp[13]) * 0.5f);
			MODULE_damage = float.Parse(raw_item_data_tmp[20]) + (float.Parse(raw_item_data_tmp[20]) * 5);
			MODULE_durability = float.Parse(raw_item_data_tmp[19]) + (float.Parse(raw_item_data_tmp[19]) * 10);
		}

		// These floors keep buffs from pushing the cycle time or the energy cost below 0.5, or to
		// zero or negative.
		if (MODULE_cycle_rate < 0.5f)
		{
			MODULE_cycle_rate = 0.5f;
		}
		if (MODULE_energy_use < 0.5f)
		{
			MODULE_energy_use = 0.5f;
		}
	}

	/// <summary>
	/// Clears all wear, so Update no longer deactivates the module for damage.
	/// </summary>
	public void repairModule()
	{
		MODULE_life = 0.0f;
	}
}
