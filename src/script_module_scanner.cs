/*
 * Runs a ship-mounted scanner module. Start parses the module's stats from a semicolon-separated
 * record. Each FixedUpdate then turns a two-part turret (a yaw rotator and a pitch elevator)
 * toward the current target, and while the module is active it runs a cycle timer, spends the
 * parent ship's energy and runs a scan once the timer passes the cycle rate. A scan builds up to
 * five text blocks from the target's tagged component, shows them on the scan panel, writes a
 * journal file for every target type except stations, and reports wormholes. A linked UI button
 * supplies the target and on/off state for the player, and the NPC ship's own target drives NPC
 * modules. Wear builds up in MODULE_life until it reaches MODULE_durability, which forces the
 * module off.
 */
using UnityEngine;

public class script_module_scanner : MonoBehaviour
{
    //roatation  path
    public Transform target;
    /// <summary>
    /// Yawed about its local Y axis by Rotate, and its right vector decides the turn direction in
    /// Aim.
    /// </summary>
    public Transform rotator;
    /// <summary>
    /// Pitched about its local X axis by Elevate; its forward vector is the aim line used for the
    /// lock-on angle and for the scan raycast.
    /// </summary>
    public Transform elevator;
    /// <summary>
    /// Local rotations of the two turret parts as they were in Start, before any aiming moved them.
    /// </summary>
    public Quaternion start_rotator;
    public Quaternion start_elevator;

	//module data
	public Transform turret_base;
	/// <summary>
	/// Effects that play while the module is active and stop when it is off. FixedUpdate reads
	/// element 0 as the state of the whole set, so the array needs at least one entry.
	/// </summary>
	public ParticleSystem[] blast_fx;
	public Animation gun_anime;
	public AudioSource sound_fx_1;
    /// <summary>
    /// Optional override of the record's mobility field, in the form
    /// minElevation/maxElevation/minRotation/maxRotation/modifier. An empty string keeps the
    /// record's limits.
    /// </summary>
    public string MODULE_mobility = "";

    /// <summary>
    /// Semicolon-separated stat record that Start parses; it must be set before Start runs or the
    /// Split call there throws.
    /// </summary>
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
    /// Wear counter: 0 is fresh, and it goes up as the module is used. When it reaches
    /// MODULE_durability, FixedUpdate keeps the module off until repairModule resets it.
    /// </summary>
    public float MODULE_life;
    /// <summary>
    /// Seconds of game-speed-scaled time since the last scan, or since the module was switched on.
    /// </summary>
    public float fire_timer;
    /// <summary>
    /// One tenth of the angle in degrees between the barrel and the target, stored before Aim
    /// clamps it. For example, 25 degrees off gives 2.5.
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
/// <summary>
/// Read only from the fifth field of the MODULE_mobility override, and reset to 0 in Start.
/// </summary>
public float MODULE_mobility_modifer;

	//SET METHODS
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
    /// Adds dmg to the wear counter and caps it at durability. For example, with durability 50,
    /// life 48 and dmg 5, life becomes 50, not 53.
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
    /// Sets the current wear value directly, not the durability limit. Start does not reset
    /// MODULE_life, so a value set before Start is kept.
    /// </summary>
    public void SET_MODULE_durability(int life)
    {
        MODULE_life = life;           
    }
    public void SET_MODULE_mobility(string mobility)
    {
        MODULE_mobility = mobility;
    }

	//ON START
    void Start()
    {
        // Clears any target before the first FixedUpdate, so the turret starts in the idle-return
        // branch.
        MODULE_target = null;

        //split raw data
        string[] stats_Array = MODULE_raw_data.Split(';');
        MODULE_id = System.Int32.Parse(stats_Array[1]);
        MODULE_name = stats_Array[2].ToString();
        MODULE_type = stats_Array[3].ToString();
        MODULE_class = stats_Array[4].ToString();
        MODULE_subclass = stats_Array[5].ToString();
        MODULE_image_path = stats_Array[6].ToString();
        MODULE_size = float.Parse(stats_Array[7]);
        MODULE_baseprice = float.Parse(stats_Array[8]);
        MODULE_prefab_id = System.Int32.Parse(stats_Array[9]);
        // Field 10 of the record is skipped; the ammo type id is set to a fixed value instead.
        MODULE_ammo_type_id = 4;
        MODULE_projectile_id = System.Int32.Parse(stats_Array[11]);
        MODULE_is_stackable = bool.Parse(stats_Array[12]);
        MODULE_cycle_rate = float.Parse(stats_Array[13]);
        MODULE_turnspeed = float.Parse(stats_Array[14]);
        MODULE_maxrange = float.Parse(stats_Array[15]);
        // Field 16 holds four slash-separated limits in degrees:
        // minElevation/maxElevation/minRotation/maxRotation.
        string[] mobility = stats_Array[16].Split('/');
        MODULE_minElevation = float.Parse(mobility[0]);
        MODULE_maxElevation = float.Parse(mobility[1]);
        MODULE_minRotation = float.Parse(mobility[2]);
        MODULE_maxRotation = float.Parse(mobility[3]);
        MODULE_mobility_modifer = 0f;
        // A non-empty override replaces all four limits and also needs a fifth field for the
        // modifier, or indexing new_mobility[4] throws.
        if (MODULE_mobility != "")
        {
            string[] new_mobility = MODULE_mobility.Split('/');
            MODULE_minElevation = float.Parse(new_mobility[0]);
            MODULE_maxElevation = float.Parse(new_mobility[1]);
            MODULE_minRotation = float.Parse(new_mobility[2]);
            MODULE_maxRotation = float.Parse(new_mobility[3]);
            MODULE_mobility_modifer = float.Parse(new_mobility[4]);
        }

        MODULE_projectile_speed = float.Parse(stats_Array[17]);
        MODULE_energy_use = float.Parse(stats_Array[18]);
        MODULE_durability = float.Parse(stats_Array[19]);
        MODULE_damage = float.Parse(stats_Array[20]);
        MODULE_special_ability = stats_Array[21].ToString();
        MODULE_description = stats_Array[22].ToString();
        MODULE_is_active = false;
        MODULE_is_loading = false;
        MODULE_is_firing = false;
        MODULE_is_in_range = false;
        MODULE_is_locked_on = false;

        // Captured after the record is parsed and before any aiming, so these are the rotations
        // the turret parts had when placed.
        start_rotator = rotator.localRotation;
        start_elevator = elevator.localRotation;

        // Found by object name. The scan path later calls GetComponent on it, so scans need an
        // object with this exact name in the scene.
        this.MAIN_missions = GameObject.Find("MAIN_missions");
    }

    public void FixedUpdate()
    {
        //all modules check to see if parent ship is docked and not active
        if (MODULE_parent_ship != null && MODULE_parent_ship.tag == "SHIP")
        {
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station)
            {
                if (MODULE_is_active)
                {
                    MODULE_is_active = false;
                    foreach (ParticleSystem blast in blast_fx)
                    {
                        blast.Stop();
                    }
                }
            }
        }

        //check to see if module takes damage or turn off
        if (MODULE_life >= MODULE_durability)
        {
            MODULE_is_active = false;
            foreach (ParticleSystem blast in blast_fx)
            {
                blast.Stop();
            }
        }
        else
        {
            if ((MODULE_is_active == false) && (blast_fx[0].isPlaying))
            {
                foreach (ParticleSystem blast in blast_fx)
                {
                    blast.Stop();
                }
            }
        }
		
        // AIM TOWARDS TARGET
        if (MODULE_target != null)
        {
            Aim(MODULE_target.transform.position);
        }
        else
        {
            rotator.localRotation = Quaternion.Lerp(rotator.localRotation, new Quaternion(rotator.localRotation.x, 0, rotator.localRotation.z, 1), 0.02f);
            elevator.localRotation = Quaternion.Lerp(elevator.localRotation, new Quaternion(0, elevator.localRotation.y, elevator.localRotation.z, 1), 0.02f);
        }
            
        // Only active modules advance the timer and spend energy. Inactive modules reset the
        // timer, drop the target and snap yaw to zero, which overrides the easing applied earlier
        // in the same step.
        if (MODULE_is_active)
        {
            // Time.deltaTime inside FixedUpdate gives the fixed step length, scaled here by the
            // game speed. For example, 0.02 s at speed 2 adds 0.04 per step.
            fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
            
            // Restarts the whole effect set whenever element 0 has stopped, so effects come back
            // after docking or wear had stopped them.
            if (!blast_fx[0].isPlaying)
            {
                foreach (ParticleSystem blast in blast_fx)
                {
                    blast.Play();
                }
            }
            /////CYCLE RATE
            if ((MODULE_is_active) && (fire_timer > MODULE_cycle_rate))
            {
                //check energy and decriment
                float energy = 10000;
                // Energy starts at 10000 for parents tagged neither SHIP nor NPC_SHIP. Such
                // parents pass the check whenever the energy use is at most 10000, and nothing is
                // deducted from them.
                if (MODULE_parent_ship.tag == "SHIP")
                {
                    energy = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
                }
                if (MODULE_parent_ship.tag == "NPC_SHIP")
                {
                    energy = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
                }
                if (energy >= MODULE_energy_use)
                {
                    //set chance to take damage
                    if (Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage)
                    {
                        // Random.Range with int arguments returns 1 to 99. With a chance setting
                        // of 10, values 1 to 9 pass, so wear goes up by one on about 9 of 99
                        // cycles.
                        MODULE_life += 1;
                    }

                    if (MODULE_parent_ship.tag == "SHIP")
                    {
                        MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= MODULE_energy_use;
                    }
                    if (MODULE_parent_ship.tag == "NPC_SHIP")
                    {
                        MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= MODULE_energy_use;
                    }
                    
                    // The timer resets before the scan runs, so the next cycle is timed from this
                    // scan whatever the scan finds.
                    fire_timer = 0;
                    scanObject();
                }
            }
        }
        else
        {
            // Clearing the target here means the button or NPC sync below must supply it again
            // before the next step can aim.
            fire_timer = 0;
            MODULE_target = null;
            rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, 0, rotator.localEulerAngles.z);
        }

        
        //check to see if ui connected and get data and set data
        if (MODULE_ui_btn != null)
        {
            // The button is the source of truth for the player's target and on/off state, and it
            // receives the timer, cycle rate and wear for display. Because this comes after the
            // aiming and firing code, values read here take effect on the next step.
            MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
            MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life;
            if (MODULE_is_active)
            {
                if (MODULE_life >= MODULE_durability)
                {
                    MODULE_is_active = false;
                    MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
                }
            }
        }

        // This assumes a parent ship is assigned. An NPC module is active exactly while its ship
        // has a target, and it takes over that target, overriding anything set earlier in the
        // step.
        if (MODULE_parent_ship.tag == "NPC_SHIP")
        {
            if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null)
            {
                MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;
                MODULE_is_active = true;
            }
            else
			{
                MODULE_is_active = false;
			}
        }
    }


    //turret aiming
    public void Aim(Vector3 aimtarget)
    {
        //Rotate
        Plane rotateplane = new Plane(rotator.right, rotator.position);
        // The direction is measured from the elevator's position, so the yaw test and the pitch
        // test use the same pivot point.
        Vector3 rotatedirection = aimtarget - elevator.position;
        // Turn speed falls off within 10 degrees of the target. For example, 25 degrees off gives
        // 2.5, clamped to 1 for full speed, while 4 degrees off gives 0.4, or 40% of the turn
        // speed.
        float rotateStrength = 0.1f * Vector3.Angle(rotatedirection, elevator.transform.forward);
        MODULE_lockon_angle = rotateStrength;
        if (rotateStrength > 1){rotateStrength = 1f;}
        // The plane's normal is the rotator's right vector. A target on that side gives a positive
        // yaw step, and a target on the other side gives a negative one.
        if (rotateplane.GetSide(aimtarget)){Rotate(rotateStrength);}else{Rotate(-rotateStrength);}
		//Elevate
        Plane elevateplane = new Plane(elevator.up, elevator.position);
        // The same strength drives pitch, and the elevator's up vector decides which way it goes,
        // so both axes slow down together as the barrel closes on the target.
        if (elevateplane.GetSide(aimtarget)){Elevate(rotateStrength);}else{Elevate(-rotateStrength);}
    }
    /// <summary>
    /// Moves the elevator pitch by up to MODULE_turnspeed degrees per second of game-speed-scaled
    /// time, within the elevation limits.
    /// </summary>
    public void Elevate(float direction)
    {
        // The sign is flipped because a negative local X euler angle tilts the forward vector
        // upward. A target above the plane (a positive direction) therefore lowers X, which raises
        // the barrel.
        direction = Mathf.Clamp(-direction, -1f, 1f);
        float elevateValue = (elevator.localEulerAngles.x) + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
        // localEulerAngles reports 0 to 360. Values above 180 are mapped to negative ones so the
        // clamp works across zero; for example, 350 becomes -10.
        if (elevateValue > 180f){elevateValue -= 360f;}
        // Limits are negated to match the flipped sign. With minElevation -10 and maxElevation 45,
        // X is held between -45 and 10, which allows 45 degrees up and 10 degrees down.
        elevateValue = Mathf.Clamp(elevateValue, -MODULE_maxElevation, -MODULE_minElevation);
        elevator.localEulerAngles = new Vector3(elevateValue, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
    }
    /// <summary>
    /// Moves the rotator yaw by up to MODULE_turnspeed degrees per second of game-speed-scaled
    /// time.
    /// </summary>
    public void Rotate(float direction)
    {
        direction = Mathf.Clamp(direction, -1f, 1f);
        float rotateValue = rotator.localEulerAngles.y + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
        if (rotateValue > 180f){rotateValue -= 360f;}
        // When both rotation limits are 0, yaw is not clamped and the turret can turn all the way
        // around. Otherwise yaw stays inside the limits, for example -90 to 90.
        if (Mathf.Abs(MODULE_minRotation) + Mathf.Abs(MODULE_maxRotation) > 0)
        {
            rotateValue = Mathf.Clamp(rotateValue, MODULE_minRotation, MODULE_maxRotation);
        }
        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, rotateValue, rotator.localEulerAngles.z);
    }

    /// <summary>
    /// Clears all wear, so the checks in FixedUpdate stop forcing the module off.
    /// </summary>
    public void repairModule()
    {
        MODULE_life = 0;
    }

    public void updateBuffs()
    {

    }
	
    //scan object method
    public void scanObject()
    {
        // Building the report needs a target. The wormhole check further down runs on every call,
        // even when there is no target.
        if (MODULE_target != null)
        {
            string MODULE_scan_title_final = "";
            string MODULE_scan_data_1_final = "";
            string MODULE_scan_data_2_final = "";
            string MODULE_scan_data_3_final = "";
            string MODULE_scan_data_4_final = "";
            string MODULE_scan_data_5_final = "";
            string MODULE_scan_image = "";
			// Range is measured from the parent ship's position, not from the turret's.
			float distance = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);

            bool is_hit = false;
            RaycastHit hit;
            Vector3 forward = elevator.transform.TransformDirection(Vector3.forward);    
            // Any collider along the barrel's forward line within max range satisfies this test,
            // even when the target itself is farther away than max range.
            if (Physics.Raycast(elevator.transform.position, forward, out hit, MODULE_maxrange))
            {
                is_hit = true;
            }
            else
            {
                is_hit = false;
            }

            if ((distance <= MODULE_maxrange) || is_hit)
            {
                //scan data - STATION
                if (MODULE_target.tag == "STATION")
                {
                    // Stations fill all five blocks, and the fifth block is used only here. No
                    // journal file is written for stations.
                    MODULE_scan_image = "station.png";
                    MODULE_scan_title_final = MODULE_target.GetComponent<STATION>().STATION_name + " Scan Data.";

					MODULE_scan_data_1_final = "<color='cyan'>OVERVIEW</color>\n";
                    MODULE_scan_data_1_final += "The " + MODULE_target.GetComponent<STATION>().STATION_name + " station is a " + MODULE_target.GetComponent<STATION>().STATION_type + " station. It is currently owned by " + MODULE_target.GetComponent<STATION>().STATION_owner;
                    MODULE_scan_data_1_final += " of the " + MODULE_target.GetComponent<STATION>().STATION_faction + " faction. " + MODULE_target.GetComponent<STATION>().STATION_name + " is classed as a level " + MODULE_target.GetComponent<STATION>().STATION_level.ToString() + " facility.";
                    MODULE_scan_data_1_final += "\nTimestamp: " + GlobalVars.PLAYER_playtime.ToString();

                    MODULE_scan_data_2_final = "<color='cyan'>DETAILS</color>\n";
                    MODULE_scan_data_2_final += "Station Level: " + MODULE_target.GetComponent<STATION>().STATION_level.ToString();
					MODULE_scan_data_2_final += "\nMax HP: " + MODULE_target.GetComponent<STATION>().STATION_max_hp.ToString();
					MODULE_scan_data_2_final += "\nCurrent HP: " + MODULE_target.GetComponent<STATION>().STATION_hp.ToString();
                    MODULE_scan_data_2_final += "\nDocking Fee: " + MODULE_target.GetComponent<STATION>().STATION_dockfee.ToString();
                    MODULE_scan_data_2_final += "\nDocked Ships: " + MODULE_target.GetComponent<STATION>().NPC_docked_ships.Count.ToString();
                    MODULE_scan_data_2_final += "\n\n<color='cyan'>LOCATION</color>\n" + "x:" + MODULE_target.transform.position.x.ToString() + "\ny:" + MODULE_target.transform.position.y.ToString() + "\nz:" + MODULE_target.transform.position.z.ToString();
                    
                    MODULE_scan_data_3_final = "<color='cyan'>SERVICE</color>";
                    if (MODULE_target.GetComponent<STATION>().SERVICES_lounge) { MODULE_scan_data_3_final += "\nPilot Lounge"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_market) { MODULE_scan_data_3_final += "\nMarket"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_refinery) { MODULE_scan_data_3_final += "\nRefinery"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_garage) { MODULE_scan_data_3_final += "\nGarage"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_university) { MODULE_scan_data_3_final += "\nUniversity"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_hangar) { MODULE_scan_data_3_final += "\nShip Hangar"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_storage) { MODULE_scan_data_3_final += "\nStorage Bay"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_fabricator) { MODULE_scan_data_3_final += "\nFabricator"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_contracts) { MODULE_scan_data_3_final += "\nContract Missions"; }
                    if (MODULE_target.GetComponent<STATION>().SERVICES_admin) { MODULE_scan_data_3_final += "\nAdmin Offices"; }

                    // The station id indexes the global station table, whose market lists are
                    // comma-separated item ids.
                    int location_id = MODULE_target.GetComponent<STATION>().STATION_id;
                    string[] market_supply = GlobalDatabase.STAITEMS[location_id].STATIONmarket_supply.Split(',');
                    string[] market_demand = GlobalDatabase.STAITEMS[location_id].STATIONmarket_demand.Split(',');
                    // Supply and demand are shown only when both lists are non-empty. Each id is
                    // parsed as an int, and ids of 0 or less are skipped; for example, "3,0,7"
                    // lists items 3 and 7.
                    if (GlobalDatabase.STAITEMS[location_id].STATIONmarket_supply != "" && GlobalDatabase.STAITEMS[location_id].STATIONmarket_demand != "")
                    {
                        MODULE_scan_data_4_final = "<color='cyan'>SUPPLY</color>\n";
                        foreach (string item in market_supply)
                        {
                            int item_id = System.Int32.Parse(item);
                            if (item_id > 0)
                            {
                                MODULE_scan_data_4_final += GlobalDatabase.DBITEMS[item_id].DBname + "\n";
                            }
                        }

                        MODULE_scan_data_5_final = "<color='cyan'>DEMAND</color>\n";
                        foreach (string item in market_demand)
                        {
                            int item_id = System.Int32.Parse(item);
                            if (item_id > 0)
                            {
                                MODULE_scan_data_5_final += GlobalDatabase.DBITEMS[item_id].DBname + "\n";
                            }
                        }
                    }
                }//end STATION

                //scan data - RESOURCE
                if (MODULE_target.tag == "RESOURCE")
                {
                    // For resources, structures, NPC ships, warpgates and crates, the title gets a
                    // random number from 99999 to 999998 appended, since the int overload excludes
                    // the upper bound.
                    MODULE_scan_image = MODULE_target.GetComponent<RESOURCE>().RESOURCE_icon;
                    MODULE_scan_title_final = MODULE_target.GetComponent<RESOURCE>().RESOURCE_name + " " + Random.Range(99999, 999999).ToString();

                    MODULE_scan_data_1_final = "<color='cyan'>OVERVIEW</color>\n";
                    MODULE_scan_data_1_final += MODULE_target.GetComponent<RESOURCE>().RESOURCE_name + "\n";
                    MODULE_scan_data_1_final += GlobalDatabase.DBITEMS[MODULE_target.GetComponent<RESOURCE>().RESOURCE_id].DBdesc;
                    MODULE_scan_data_1_final += "\nTimestamp: " + GlobalVars.PLAYER_playtime.ToString();

                    MODULE_scan_data_2_final = "<color='cyan'>DETAILS</color>\n";
                    MODULE_scan_data_2_final += "Level: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_level.ToString();
                    MODULE_scan_data_2_final += "\nType: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_type;
                    MODULE_scan_data_2_final += "\nClass: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_class;
                    MODULE_scan_data_2_final += "\nHavestablility: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_base_harvestability.ToString();
                    MODULE_scan_data_2_final += "\nGrow rate: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_grow_rate.ToString() + " / Value: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_grow_rate.ToString();
                    MODULE_scan_data_2_final += "\nCurrent Value: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_value.ToString();
                    MODULE_scan_data_2_final += "\nMax Value: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_max_value.ToString();
                    MODULE_scan_data_2_final += "\nScale: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_scale_modifier.ToString();

                    MODULE_scan_data_3_final = "<color='cyan'>HARVEST</color>\n";
                    // Each non-"0" entry names a harvestable item. The item's DBvalue_2 is a
                    // colon-separated list of id-count pairs. For example, "12-3:15-1" adds the
                    // lines " - <name of 12> x 3" and " - <name of 15> x 1".
                    string[] item_s = MODULE_target.GetComponent<RESOURCE>().RESOURCE_items.Split(',');
                    foreach (string item in item_s)
                    {
                        if (item != "0")
                        {
                            MODULE_scan_data_3_final += GlobalDatabase.DBITEMS[int.Parse(item)].DBname + "\n";
                            string[] item_sub_s = GlobalDatabase.DBITEMS[int.Parse(item)].DBvalue_2.Split(':');
                            foreach (string item_sub in item_sub_s)
                            {
                                if (item_sub != null && item_sub != "")
                                {
                                    string[] item_parts = item_sub.Split('-');
                                    // Entries that do not split into exactly two parts on '-' are
                                    // skipped. Empty entries, such as those from a trailing colon,
                                    // are filtered out before this.
                                    if (item_parts.Length == 2)
                                    {
                                        MODULE_scan_data_3_final += " - " + GlobalDatabase.DBITEMS[int.Parse(item_parts[0])].DBname + " x " + item_parts[1] + "\n";
                                    }
                                }
                            }
                            MODULE_scan_data_3_final += "\n";
                        }
                    }
                    MODULE_scan_data_3_final += "\n<color='cyan'>SPECS</color>\n";
                    MODULE_scan_data_3_final += "Harvest pfID: " + MODULE_target.GetComponent<RESOURCE>().RESOURCE_prefab_id.ToString();
                    

                    MODULE_scan_data_4_final = "Mission Obj: " + MODULE_target.GetComponent<RESOURCE>().MISSION_obj.ToString() + "\n";
                    MODULE_scan_data_4_final += "\n<color='cyan'>LOCATION</color>\n" + "x:" + MODULE_target.transform.position.x.ToString() + "\ny:" + MODULE_target.transform.position.y.ToString() + "\nz:" + MODULE_target.transform.position.z.ToString();

                    // Only four of the blocks go to the journal; block 5 stays empty for every
                    // type except stations.
                    makeJournalData("resource", MODULE_scan_title_final, MODULE_scan_image, MODULE_scan_data_1_final, MODULE_scan_data_2_final, MODULE_scan_data_3_final, MODULE_scan_data_4_final);
                }//end RESOURCE

                //scan data - STRUCTURE
                if (MODULE_target.tag == "STRUCTURE")
                {
                    // Structures and NPC ships take their scan image from the target component;
                    // stations, warpgates and crates use fixed file names.
                    MODULE_scan_image = MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_icon_filename;
                    MODULE_scan_title_final = MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_name + " " + Random.Range(99999, 999999).ToString();
                    
                    MODULE_scan_data_1_final = "<color='cyan'>OVERVIEW</color>\n";
                    MODULE_scan_data_1_final += MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_desc + "\n";
                    MODULE_scan_data_1_final += "\nTimestamp: " + GlobalVars.PLAYER_playtime.ToString();

                    MODULE_scan_data_2_final = "<color='cyan'>DETAILS</color>\n";
                    MODULE_scan_data_2_final += "Level: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_level.ToString();
                    MODULE_scan_data_2_final += "\nType: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_type;
                    MODULE_scan_data_2_final += "\nClass: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_class;
                    MODULE_scan_data_2_final += "\nCurrent HP: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_hp.ToString();
                    MODULE_scan_data_2_final += "\nMax HP: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_max_hp.ToString();
                    MODULE_scan_data_2_final += "\nAOE Effect: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_effect;
                    MODULE_scan_data_2_final += "\nAOE Range: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_effect_range.ToString();
                    MODULE_scan_data_2_final += "\nAOE Value: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_effect_value.ToString();

                    MODULE_scan_data_3_final = "<color='cyan'>OWNER</color>\n";
                    MODULE_scan_data_3_final += MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_owner + "\n";
                    MODULE_scan_data_3_final += "Faction: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_faction + "\n";
                    MODULE_scan_data_3_final += "Mission Obj: " + MODULE_target.GetComponent<STRUCTURE>().MISSION_obj.ToString() + "\n";
                    MODULE_scan_data_3_final += "\n<color='cyan'>LOCATION</color>\n" + "x:" + MODULE_target.transform.position.x.ToString() + "\ny:" + MODULE_target.transform.position.y.ToString() + "\nz:" + MODULE_target.transform.position.z.ToString();

                    MODULE_scan_data_4_final = "<color='cyan'>OPERATION: </color> " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_has_power.ToString();
                    MODULE_scan_data_4_final += "\nCharge: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_gen_power_rate.ToString() + " Drain: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_power_drain.ToString();
                    // The "n0" format writes whole numbers with group separators; for example,
                    // 12345.6 becomes "12,346" under an English culture.
                    MODULE_scan_data_4_final += "\nPower: " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_power_points.ToString("n0") + " of " + MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_power_points_max.ToString("n0");

                    makeJournalData("structure", MODULE_scan_title_final, MODULE_scan_image, MODULE_scan_data_1_final, MODULE_scan_data_2_final, MODULE_scan_data_3_final, MODULE_scan_data_4_final);
                }//end STRUCTURE

                //scan data - SHIP
                if (MODULE_target.tag == "NPC_SHIP")
                {
                    MODULE_scan_image = MODULE_target.GetComponent<NPC_SHIP>().SHIP_icon_filename;
                    MODULE_scan_title_final = MODULE_target.GetComponent<NPC_SHIP>().SHIP_name + " " + Random.Range(99999, 999999).ToString();

                    MODULE_scan_data_1_final = "<color='cyan'>OVERVIEW</color>\n";
                    MODULE_scan_data_1_final += MODULE_target.GetComponent<NPC_SHIP>().SHIP_description + "\n";
                    MODULE_scan_data_1_final += "\nTimestamp: " + GlobalVars.PLAYER_playtime.ToString();

                    MODULE_scan_data_2_final = "<color='cyan'>DETAILS</color>\n";
                    MODULE_scan_data_2_final += "Type: " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_level.ToString();
                    MODULE_scan_data_2_final += "\nClass: " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_class;
                    MODULE_scan_data_2_final += "\n\n<color='cyan'>SPECS</color>\n";
                    MODULE_scan_data_2_final += "HP total: \n" + MODULE_target.GetComponent<NPC_SHIP>().SHIP_hp.ToString();
                    MODULE_scan_data_2_final += "\nShield: \n" + MODULE_target.GetComponent<NPC_SHIP>().SHIP_shield.ToString() + " / " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_max_shield.ToString();
                    MODULE_scan_data_2_final += "\nArmor: \n" + MODULE_target.GetComponent<NPC_SHIP>().SHIP_armor.ToString() + " / " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_max_armor.ToString();
                    MODULE_scan_data_2_final += "\nEnergy: \n" + MODULE_target.GetComponent<NPC_SHIP>().SHIP_energy.ToString() + " / " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_max_energy.ToString();
                    MODULE_scan_data_2_final += "\nClass: \n" + MODULE_target.GetComponent<NPC_SHIP>().SHIP_cargo.ToString() + " / " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_max_cargo.ToString();
                    
                    MODULE_scan_data_3_final = "<color='cyan'>DETAILS</color>\n";
                    MODULE_scan_data_3_final += "Owner: " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_owner + "\n";
                    MODULE_scan_data_3_final += "Faction: " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_faction + "\n";
                    MODULE_scan_data_3_final += "Combat Capable: \n" + MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_combat_capable.ToString() + "\n";
                    MODULE_scan_data_3_final += "Mining Capable: \n" + MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_mining_capable.ToString() + "\n";
                    MODULE_scan_data_3_final += "Tactics: " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_tactics + "\n";
                    MODULE_scan_data_3_final += "Task: " + MODULE_target.GetComponent<NPC_SHIP>().SHIP_task_at_hand + "\n";

                    MODULE_scan_data_4_final = "<color='cyan'>RESISTANCE</color>\n";
                    // Resistances are fractions shown as whole percentages; for example, 0.25
                    // gives "25%".
                    MODULE_scan_data_4_final += "Impact : " + ((MODULE_target.GetComponent<NPC_SHIP>().SHIP_impact_resistance) * 100).ToString("F0") + "%\n";
                    MODULE_scan_data_4_final += "Energy : " + ((MODULE_target.GetComponent<NPC_SHIP>().SHIP_energy_resistance) * 100).ToString("F0") + "%\n";
                    MODULE_scan_data_4_final += "Explosive : " + ((MODULE_target.GetComponent<NPC_SHIP>().SHIP_explosive_resistance) * 100).ToString("F0") + "%\n";

                    makeJournalData("ship", MODULE_scan_title_final, MODULE_scan_image, MODULE_scan_data_1_final, MODULE_scan_data_2_final, MODULE_scan_data_3_final, MODULE_scan_data_4_final);
                }//end SHIP

                //scan data - WARPGATE
                if (MODULE_target.tag == "WARPGATE")
                {
                    MODULE_scan_image = "warpgate.png";
                    MODULE_scan_title_final = MODULE_target.GetComponent<WARPGATE>().WARPGATE_name + " " + Random.Range(99999, 999999).ToString();

                    MODULE_scan_data_1_final = "<color='cyan'>OVERVIEW</color>\n";
                    MODULE_scan_data_1_final += "Gate to: " + MODULE_target.GetComponent<WARPGATE>().WARPGATE_name + "\n";
                    MODULE_scan_data_1_final += "Faction: " + MODULE_target.GetComponent<WARPGATE>().WARPGATE_faction + "\n";
                    MODULE_scan_data_1_final += "\nTimestamp: " + GlobalVars.PLAYER_playtime.ToString();

                    MODULE_scan_data_2_final = "<color='cyan'>SPECS</color>\n";
                    MODULE_scan_data_2_final += "HP: ( " + MODULE_target.GetComponent<WARPGATE>().WARPGATE_hp.ToString() + " / " + MODULE_target.GetComponent<WARPGATE>().WARPGATE_max_hp.ToString() + " )\n";
                    MODULE_scan_data_2_final += "Gate Fee: " + MODULE_target.GetComponent<WARPGATE>().WARPGATE_fee.ToString() + "\n";
                    bool locked = false;
                    // A negative gate fee is reported as locked; for example, a fee of -1 shows
                    // "Gate Locked: True".
                    if (MODULE_target.GetComponent<WARPGATE>().WARPGATE_fee < 0)
                    {
                        locked = true;
                    }
                    MODULE_scan_data_2_final += "Gate Locked: " + locked.ToString() + "\n";

                    MODULE_scan_data_3_final = "<color='cyan'>DETAILS</color>\n";
                    MODULE_scan_data_3_final += "Gate ID: " + MODULE_target.GetComponent<WARPGATE>().WARPGATE_id.ToString() + "\n";
                    MODULE_scan_data_3_final += "Exit ID: " + MODULE_target.GetComponent<WARPGATE>().WARPGATE_exit_id.ToString() + "\n";

                    MODULE_scan_data_4_final = "<color='cyan'>LOCATION</color>\nx:" + MODULE_target.transform.position.x.ToString() + "\ny:" + MODULE_target.transform.position.y.ToString() + "\nz:" + MODULE_target.transform.position.z.ToString();
                    
                    makeJournalData("misc", MODULE_scan_title_final, MODULE_scan_image, MODULE_scan_data_1_final, MODULE_scan_data_2_final, MODULE_scan_data_3_final, MODULE_scan_data_4_final);
                }//end WARPGATE

                    //scan data - CRATE
                if (MODULE_target.tag == "CRATE")
                {
                    // Crates use a fixed image and, like warpgates, are filed in the journal under
                    // the "misc" type.
                    MODULE_scan_image = "crate.png";
                    MODULE_scan_title_final = MODULE_target.GetComponent<CRATE>().CRATE_name + " " + Random.Range(99999, 999999).ToString();
                    
                    MODULE_scan_data_1_final = "<color='cyan'>OVERVIEW</color>\n";
                    MODULE_scan_data_1_final += "Name: " + MODULE_target.GetComponent<CRATE>().CRATE_name + "\n";
                    MODULE_scan_data_1_final += "Faction: " + MODULE_target.GetComponent<CRATE>().CRATE_faction + "\n";
                    MODULE_scan_data_1_final += "Owner: " + MODULE_target.GetComponent<CRATE>().CRATE_owner + "\n";
                    MODULE_scan_data_1_final += "\nTimestamp: " + GlobalVars.PLAYER_playtime.ToString();

                    MODULE_scan_data_2_final = "<color='cyan'>SPECS</color>\n";
                    MODULE_scan_data_2_final += "Level: " + MODULE_target.GetComponent<CRATE>().CRATE_level.ToString() + "\n";
                    MODULE_scan_data_2_final += "Max Capacity: " + MODULE_target.GetComponent<CRATE>().CRATE_max_capacity.ToString() + "\n";
                    MODULE_scan_data_2_final += "HP: ( " + MODULE_target.GetComponent<CRATE>().CRATE_hp.ToString() + " / " + MODULE_target.GetComponent<CRATE>().CRATE_max_hp.ToString() + " )\n";
                    MODULE_scan_data_2_final += "Level: " + MODULE_target.GetComponent<CRATE>().CRATE_level.ToString() + "\n";

                    MODULE_scan_data_3_final = "<color='cyan'>DURABILITY</color>\n";
                    MODULE_scan_data_3_final += "Max Lifetime: " + MODULE_target.GetComponent<CRATE>().CRATE_max_lifetime.ToString() + "\n";
                    MODULE_scan_data_3_final += "LIfetime: " + MODULE_target.GetComponent<CRATE>().CRATE_lifetime.ToString() + "\n";

                    
                    MODULE_scan_data_4_final = "<color='cyan'>LOCATION</color>\nx:" + MODULE_target.transform.position.x.ToString() + "\ny:" + MODULE_target.transform.position.y.ToString() + "\nz:" + MODULE_target.transform.position.z.ToString();

                    makeJournalData("misc", MODULE_scan_title_final, MODULE_scan_image, MODULE_scan_data_1_final, MODULE_scan_data_2_final, MODULE_scan_data_3_final, MODULE_scan_data_4_final);
                }//end CRATE
            }
            else if (MODULE_parent_ship.tag != "NPC_SHIP")
            {
                // Only non-NPC modules show the out-of-range notice, so NPC scans that miss fail
                // without a message.
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("scan_targets.png", "Target out of Range.", "The target you are attempting to scan is not currently within range for this module to function properly. Fly towards the target as the scanner continues to cycle until your ship is within the required range.");
            }

            // The title stays empty when the target is out of range or its tag matches none of the
            // six handled types. In that case nothing is shown, no mission is checked, and the
            // module keeps cycling.
            if (MODULE_scan_title_final != "")
            {
                //Check Missions
                MAIN_missions.GetComponent<MAIN_missions>().checkMissionObjectivesType(MODULE_target, "SCAN");

                // A successful scan first reports a SCAN objective for the target, then fills the
                // shared scan panel and plays a GUI sound.
                GameObject PANEL_scandata = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_scandata;
                PANEL_scandata.SetActive(true);
                PANEL_scandata.GetComponent<PANEL_scandata>().SCAN_title.text = MODULE_scan_title_final;
                PANEL_scandata.GetComponent<PANEL_scandata>().SCAN_data_1.text = MODULE_scan_data_1_final;
                PANEL_scandata.GetComponent<PANEL_scandata>().SCAN_data_2.text = MODULE_scan_data_2_final;
                PANEL_scandata.GetComponent<PANEL_scandata>().SCAN_data_3.text = MODULE_scan_data_3_final;
                PANEL_scandata.GetComponent<PANEL_scandata>().SCAN_data_4.text = MODULE_scan_data_4_final;
                PANEL_scandata.GetComponent<PANEL_scandata>().SCAN_data_5.text = MODULE_scan_data_5_final;
                // The image file name is assigned before updateData, so the refresh uses this
                // scan's image.
                PANEL_scandata.GetComponent<PANEL_scandata>().SCAN_image_filename = MODULE_scan_image;
                PANEL_scandata.GetComponent<PANEL_scandata>().updateData();
                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

                // Clearing the button's active flag makes a player scan one-shot. The next
                // FixedUpdate reads the flag as inactive and then resets the timer and drops the
                // target.
                if (MODULE_ui_btn != null)
                {
                    MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                    foreach (ParticleSystem blast in blast_fx)
                    {
                        blast.Stop();
                    }
                }
            }
        }



        //check for wormholes
        GameObject[] WARPGATE_c = GameObject.FindGameObjectsWithTag("WARPGATE");
        // Every object tagged WARPGATE is checked on every scan, hit or miss. Each wormhole among
        // them gets its own notice, and their texts are joined into one message box.
        string wormhole_msg = "";
        foreach (GameObject target_w in WARPGATE_c)
        {
            if (target_w.GetComponent<WARPGATE>().WARPGATE_is_wormhole)
            {
                // The wormhole distance is measured from this module's transform, not from the
                // parent ship, and is shown rounded to whole meters.
                float worm_distance = Vector3.Distance(target_w.transform.position, transform.position);
                string data_wormhole_scan_msg = "Active Scanner detects Wormhole energy in this sector. The wormhole is located within " + worm_distance.ToString("F0") + " meters from your current location.\n\n";
                wormhole_msg += data_wormhole_scan_msg;
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("wormhole.png", "Wormhole Energy Detected", data_wormhole_scan_msg);
                // A wormhole closer than 500 is added to the global player ship's targeting list,
                // even when an NPC module ran the scan.
                if (worm_distance < 500)
                {
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(target_w);
                }
            }
        }

        // The message box appears only when at least one wormhole was found.
        if (wormhole_msg != "")
        {
            GameObject NEW_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
            NEW_msgbox.SetActive(true);
            NEW_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Wormhole detected";
            NEW_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = wormhole_msg;
            NEW_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "wormhole.png";
            NEW_msgbox.GetComponent<PANEL_msgbox>().updateMsg();
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        }
    }


    /// <summary>
    /// Writes one scan as a text file in the current save's journal folder. The first three lines
    /// are key;value pairs for the title, image and the player's current sector name, followed by
    /// the four data blocks, each ending in CRLF; the blocks keep their own internal line breaks.
    /// </summary>
    public void makeJournalData(string scan_type, string scan_title, string scan_image, string scan_data_1, string scan_data_2, string scan_data_3, string scan_data_4)
    {
        // The journal folder sits under the game's data path in MOD/saves/<save folder>/journal/.
        // WriteAllText does not create folders, so this directory must already exist.
        string journalDir = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/";
        // The file name is the scan type plus a random six-digit number, for example
        // "ship_123456.txt". A repeated number replaces the earlier file, because WriteAllText
        // overwrites.
        string journalFilename = scan_type + "_" + Random.Range(99999, 999999).ToString() + ".txt";
        string journalText = "scan_title;" + scan_title + "\r\n";
        journalText += "scan_image;" + scan_image + "\r\n";
        journalText += "scan_sector;" + GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECname + "\r\n";
        journalText += scan_data_1 + "\r\n";
        journalText += scan_data_2 + "\r\n";
        journalText += scan_data_3 + "\r\n";
        journalText += scan_data_4 + "\r\n";
        System.IO.File.WriteAllText(journalDir + journalFilename, journalText);
    }
    
}
