/*
 * Drives one beam turret mounted on a ship, NPC ship or structure. Start parses a
 * semicolon-separated item record into the module fields and applies buffs through updateBuffs.
 * Each frame, Update picks a target, fills the reload timer and calls Aim. Aim leads the target,
 * turns the rotator and elevator through Rotate and Elevate, and calls fireTurret once the barrel
 * is within about one degree of the aim point while in range. MODULE_life counts wear upward, and
 * reaching MODULE_durability shuts the module off until repairModule clears it. When a UI button
 * is linked, it is read and written every frame to share target, on/off state and timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class script_module_beam : MonoBehaviour
{
    public Transform target; // set direction to this target
    public Transform rotator;
    public Transform elevator;
    public Transform turret_base;
    public ParticleSystem[] blast_fx;
    public Light light_fx;
    public Animation gun_anime;
    public AudioSource sound_fx_1;

    /// <summary>
    /// Raw item record, split on ';' by Start and updateBuffs; it must be set before Start runs,
    /// because Start parses it at once.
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
    /// Accumulated wear, not remaining health: it rises from 0, and the module is switched off once
    /// it reaches MODULE_durability.
    /// </summary>
    public float MODULE_life;
    /// <summary>
    /// Seconds of scaled game time since the last shot, capped at MODULE_cycle_rate; a shot needs
    /// it to reach the cycle rate.
    /// </summary>
    public float fire_timer;
    /// <summary>
    /// A tenth of the angle in degrees between the elevator's forward and the aim vector, stored by
    /// Aim; below 0.1, meaning under one degree, counts as locked on.
    /// </summary>
    public float MODULE_lockon_angle;

    // module data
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
    public GameObject last_fired_shot;
    public int MODULE_slot_id;
    public float MODULE_mobility_modifer;
    /// <summary>
    /// Empty keeps the limits from the record; otherwise it holds five '/'-separated numbers that
    /// replace the four limits and set the modifier.
    /// </summary>
    public string MODULE_mobility = ""; // buffs current elevation/rotation from game database file
    private float tmp_intensity;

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
    /// Adds dmg to the wear and caps it at durability, so hits never push MODULE_life past the
    /// stopping point; e.g. life 9, durability 10 and dmg 3 gives 10.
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
    /// Sets the current wear directly from an integer; it does not change MODULE_durability.
    /// </summary>
    public void SET_MODULE_durability(int life)
    {
        MODULE_life = life;
    }

    public void SET_MODULE_mobility(string mobility)
    {
        MODULE_mobility = mobility;
    }

    /// <summary>
    /// Fields are read by fixed index: index 0 is not read, and field 16 holds min/max elevation
    /// and rotation separated by '/'. A missing or non-numeric field makes Parse throw, so
    /// MODULE_raw_data, MODULE_parent_ship and any mobility string must be assigned before this
    /// runs.
    /// </summary>
    void Start()
    {

        MODULE_target = null;
        string[] clean_data = MODULE_raw_data.Split(';');

        MODULE_id = int.Parse(clean_data[1]);
        MODULE_name = clean_data[2];
        MODULE_type = clean_data[3];
        MODULE_class = clean_data[4];
        MODULE_subclass = clean_data[5];
        MODULE_image_path = clean_data[6];
        MODULE_size = float.Parse(clean_data[7]);
        MODULE_baseprice = float.Parse(clean_data[8]);
        MODULE_prefab_id = int.Parse(clean_data[9]);
        // The ammo type is fixed at 5 here, and field 10 of the record is not read.
        MODULE_ammo_type_id = 5;
        MODULE_projectile_id = int.Parse(clean_data[11]);
        MODULE_is_stackable = bool.Parse(clean_data[12]);
        MODULE_cycle_rate = float.Parse(clean_data[13]);
        MODULE_turnspeed = float.Parse(clean_data[14]);
        MODULE_maxrange = float.Parse(clean_data[15]);
        string[] clean_data_1 = clean_data[16].Split('/');
        MODULE_minElevation = float.Parse(clean_data_1[0]);
        MODULE_maxElevation = float.Parse(clean_data_1[1]);
        MODULE_minRotation = float.Parse(clean_data_1[2]);
        MODULE_maxRotation = float.Parse(clean_data_1[3]);
        MODULE_mobility_modifer = 0f;

        // A mobility string set before Start replaces the record's rotation and elevation limits
        // and supplies the modifier as its fifth value.
        if(MODULE_mobility != "")
        {
            string[] clean_mobility = MODULE_mobility.Split('/');
            MODULE_minElevation = float.Parse(clean_mobility[0]);
            MODULE_maxElevation = float.Parse(clean_mobility[1]);
            MODULE_minRotation = float.Parse(clean_mobility[2]);
            MODULE_maxRotation = float.Parse(clean_mobility[3]);
            MODULE_mobility_modifer = float.Parse(clean_mobility[4]);
        }

        MODULE_projectile_speed = float.Parse(clean_data[17]);
        MODULE_energy_use = float.Parse(clean_data[18]);
        MODULE_durability = float.Parse(clean_data[19]);
        MODULE_damage = float.Parse(clean_data[20]);
        MODULE_special_ability = clean_data[21];
        MODULE_description = clean_data[22];
        MODULE_is_active = false;
        MODULE_is_loading = false;
        MODULE_is_firing = false;
        MODULE_is_in_range = false;
        MODULE_is_locked_on = false;
        // Starts the muzzle light at full, so Update fades it out over the first frames.
        light_fx.intensity = 1;
        light_fx.range = 3;

        // Runs after the base stats are parsed, since updateBuffs rebuilds range, energy, cycle
        // rate, damage and durability from the raw record.
        updateBuffs();
    }

    // Update is called once per frame
    void Update()
    {

        // Checked every frame so a worn module stays off, though the parent checks below can
        // switch an NPC or structure turret on again in the same frame.
        if (MODULE_life >= MODULE_durability)
        {
            MODULE_is_active = false;
        }

        if (MODULE_target != null)
        {
            // Aim also calls fireTurret when in range and locked on, so shots are fired from here.
            Aim(MODULE_target.transform.position);
        }
        else
        {
            // set turret to default rotation
            rotator.localRotation = Quaternion.Lerp(rotator.localRotation, new Quaternion(rotator.localRotation.x, 0, rotator.localRotation.z, 1), 0.02f);
            // Both lerps move 2% of the remaining way each frame, so the return toward zero yaw
            // and pitch slows near rest and depends on frame rate.
            elevator.localRotation = Quaternion.Lerp(elevator.localRotation, new Quaternion(0, elevator.localRotation.y, elevator.localRotation.z, 1), 0.02f);
        }

        // ## CALL THIS AFTER AIM SECTION ABOVE ##........light glow after firing
        if (light_fx.intensity > 0)
        {
            tmp_intensity = light_fx.intensity;
            // Fades the light by 0.25 each frame, kept within 0..5, so from 1 it is out after four
            // frames.
            tmp_intensity = Mathf.Clamp(tmp_intensity -= 0.25f, 0, 5);
            light_fx.intensity = tmp_intensity;
        }

        // fire current module if active
        if (MODULE_is_active)
        {
            // Reload time scales with the game speed option; e.g. at speed 2, a 3-second cycle
            // fills in 1.5 real seconds.
            fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
        }
        else
        {
            // Inactive modules lose their reload progress and target, so reactivating always
            // starts a full cycle.
            fire_timer = 0;
            MODULE_target = null;
        }

        // Capping keeps the UI bar at full and stops a ready turret from building up more than one
        // cycle.
        if (fire_timer > MODULE_cycle_rate)
        {
            fire_timer = MODULE_cycle_rate;
        }

        // The button holds the chosen target and on/off state; they are read from it, and timer,
        // cycle rate and wear are written back every frame.
        if (MODULE_ui_btn != null)
        {
            MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
            MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life; // give current module wear
            // When wear reaches durability, the module and its button are switched off and a
            // repair notice is posted; since the button then reads inactive, the notice is not
            // repeated on following frames.
            if(MODULE_is_active == true && MODULE_life >= MODULE_durability)
            {
                // destroy module
                MODULE_is_active = false;
                MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;

                 // repair notification
                    GameObject g_notify = PANEL_notify.GO;
                    g_notify.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
            }
        }

        // hardcoded turret args
        if (MODULE_parent_ship.tag == "NPC_SHIP")
        {
            // NPC parents override the button with their own target and switch the module on only
            // while attacking a non-resource target; losing the target switches it off.
            if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null)
            {
                MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;
                if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_attacking == true)
                {
                    if (MODULE_target.tag != "RESOURCE")
                    {
                        MODULE_is_active = true;
                    }
                }
            }
            else
            {
                MODULE_is_active = false;
            }
        } else if (MODULE_parent_ship.tag == "STRUCTURE")
        {
            // Structures activate for any non-resource target they hold, with no attacking check.
            if(MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target != null)
            {
                MODULE_target = MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target;
                if (MODULE_target.tag != "RESOURCE")
                {
                    MODULE_is_active = true;
                }
            } else
            {
                MODULE_is_active = false;
            }
        }
    }

    /// <summary>
    /// Leads the target when in range and may fire, then turns the turret one step toward the aim
    /// point. The lock check reads MODULE_lockon_angle from the previous call, because that value
    /// is only updated further down.
    /// </summary>
    public void Aim(Vector3 aimtarget)
    {
        // rotator
        Plane currentRotationPlane = new Plane(rotator.right, rotator.position);

        // Prediction code
        if(Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position) < MODULE_maxrange)
        {
            // Lead is distance divided by projectile speed, times target speed, applied along the
            // target's forward; e.g. 100 units away, projectile speed 50 and target speed 10 gives
            // a point 20 units ahead.
            float target_speed = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
            float distance = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
            float projectile_speed = MODULE_projectile_speed;
            float time = (distance / projectile_speed) * target_speed;
            aimtarget = MODULE_target.transform.position + MODULE_target.transform.forward * time;

            // if turret aimed at target an in range
            if (MODULE_lockon_angle < 0.1f)
            {
                MODULE_is_locked_on = true;
                fireTurret();
            } else
            {
                MODULE_is_locked_on = false;
            }
        }

        //// elevator
        Vector3 aimvec = (aimtarget) - elevator.position;

        // Turn rate scales with the angle: 30 degrees gives 3, clamped to 1 for full speed, while
        // 5 degrees gives 0.5, so the turret slows as it closes in.
        float val_elevator = 0.1f * Vector3.Angle(aimvec, elevator.transform.forward);
        MODULE_lockon_angle = val_elevator;
        if (val_elevator > 1.0f)
        {
            val_elevator = 1.0f;
        }

        // new method
        if (currentRotationPlane.GetSide(aimtarget))
        {
            Rotate(val_elevator);
        }
        else
        {
            Rotate(-val_elevator);

        }

        // elevator
        Plane currentRotation2Plane = new Plane(elevator.up, elevator.position);
        // The same test against the elevator's up plane chooses the pitch direction.
        if (currentRotation2Plane.GetSide(aimtarget))
        {
            Elevate(val_elevator);

        }
        else
        {
            Elevate(-val_elevator);

        }
    }

    /// <summary>
    /// Direction is inverted and the clamp uses the negated limits, so with min 0 and max 45 the
    /// local x angle stays within -45..0.
    /// </summary>
    public void Elevate(float direction)
    {
        direction = Mathf.Clamp(-direction, -1, +1);
        float pitchAngle = elevator.localEulerAngles.x + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
        // localEulerAngles returns 0..360, so angles above 180 are made negative for the clamp to
        // work; e.g. 350 becomes -10.
        if (pitchAngle > 180)
        {
            pitchAngle -= 360;
        }
        pitchAngle = Mathf.Clamp(pitchAngle, -MODULE_maxElevation, -MODULE_minElevation);
        elevator.localEulerAngles = new Vector3(pitchAngle, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
    }

    public void Rotate(float direction)
    {
        direction = Mathf.Clamp(direction, -1, +1);
        // Each step is direction times turnspeed degrees per scaled second.
        float rotatorAngle = rotator.localEulerAngles.y + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
        if (rotatorAngle > 180)
        {
            rotatorAngle -= 360;
        }
        // When both limits are zero, no clamp is applied and the turret spins freely; any non-zero
        // limit enables the clamp.
        if(Mathf.Abs(MODULE_minRotation) + Mathf.Abs(MODULE_maxRotation) > 0)
        {
            // rotation limits
            rotatorAngle = Mathf.Clamp(rotatorAngle, MODULE_minRotation, MODULE_maxRotation);
        }
        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, rotatorAngle, rotator.localEulerAngles.z);
    }

    /// <summary>
    /// Decides from parent and target tags whether the shot is allowed, then fires only if the
    /// timer is full and the parent has enough energy. The rules are separate ifs that can only set
    /// shouldfire to true, so any one match allows the shot.
    /// </summary>
    public void fireTurret()
    {
        // make sure ship isnt firing on a target its not meant to; for ex player firing on eachother, unless is toggled to friendly fire
        bool shouldfire = false;

        // if npc ship is merc and target is npc ship, check hostile and raider states
        if (MODULE_parent_ship != null && MODULE_target != null)
        {
            // Player ships fire on NPCs only if the NPC is hostile or a raider, or friendly fire
            // is on; the friendly-fire flag always comes from the player's ship, even for NPC
            // parents.
            if (MODULE_parent_ship.tag == "SHIP" && MODULE_target.tag == "NPC_SHIP")
            {
                if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile == true || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider == true || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
                {
                    shouldfire = true;
                }
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_target.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)
            {
                if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile == true || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider == true || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
                {
                    shouldfire = true;
                }
            }
            // Non-mercenary NPC ships may fire at any target.
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == false)
            {
                shouldfire = true;
            }
            // Stations, structures and crates need friendly fire on before player or mercenary
            // shooters may hit them.
            if ((MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)) && MODULE_target.tag == "STATION" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
            {
                shouldfire = true;
            }
            if ((MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)) && MODULE_target.tag == "STRUCTURE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
            {
                shouldfire = true;
            }
            if ((MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)) && MODULE_target.tag == "CRATE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
            {
                shouldfire = true;
            }
            // Raider structures are valid targets for any ship.
            if ((MODULE_parent_ship.tag == "SHIP" || MODULE_parent_ship.tag == "NPC_SHIP") && (MODULE_target.tag == "STRUCTURE" && MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_is_raider == true))
            {
                shouldfire = true;
            }
            // Structures may fire at anything.
            if(MODULE_parent_ship.tag == "STRUCTURE")
            {
                shouldfire = true;
            }
        }

        if(shouldfire == false)
        {
            return;
        }

        // redundancy code just inc case cant fire: if no enerngy recharges in the mean time, no need to remove the target; this wont run the actual reload code below 
        float mod_energy = 10000;
        if (MODULE_parent_ship.tag == "SHIP")
        {
            mod_energy = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
        }
        if (MODULE_parent_ship.tag == "NPC_SHIP")
        {
            mod_energy = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
        }
        // Both timer and energy must be ready; otherwise nothing happens and the target is kept,
        // so the shot is tried again on the next locked frame.
        if (fire_timer >= MODULE_cycle_rate && mod_energy >= MODULE_energy_use)
        {
            if (MODULE_parent_ship.tag == "SHIP")
            {
                MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= MODULE_energy_use;
                // Integer Random.Range excludes 100, giving 1..99; with a chance of 10, wear rises
                // by 1 on 9 of 99 shots. Only the player's ship takes wear here.
                if (Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage)
                {
                    MODULE_life += 1;
                }
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP")
            {
                MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= MODULE_energy_use;
            }
            // The shot prefab is chosen by projectile id, placed at the elevator and pointed at
            // the same led position Aim uses.
            GameObject shot = Instantiate(GlobalPrefabs.ITEM_ammo[MODULE_projectile_id]) as GameObject;
            shot.transform.position = elevator.position;
            shot.transform.rotation = elevator.rotation;

            float target_speed = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
            float distance = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
            float projectile_speed = MODULE_projectile_speed;
            float time = (distance / projectile_speed) * target_speed;

            shot.transform.LookAt(MODULE_target.transform.position + MODULE_target.transform.forward * time);
            shot.GetComponent<Rigidbody>().velocity = shot.transform.forward * MODULE_projectile_speed;
            // The shot's beam script receives damage, target, source light, range and owner before
            // it moves.
            shot.GetComponent<script_beam_a>().AMMO_damage = MODULE_damage;
            shot.GetComponent<script_beam_a>().BEAM_target = MODULE_target;
            shot.GetComponent<script_beam_a>().BEAM_source = light_fx.gameObject;
            shot.GetComponent<script_beam_a>().BEAM_range = MODULE_maxrange;
            shot.GetComponent<script_beam_a>().BEAM_owner = MODULE_parent_ship;

            // layers 12-31 unused
            int bullet_layer = 0;
            // The bullet collider layer depends on the shooter, and later checks override earlier
            // ones: a mercenary that is also a raider ends on 19, and law and warteam_a share 21.
            if (MODULE_parent_ship.tag == "SHIP")
            {
                bullet_layer = 14;
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP")
            {
                bullet_layer = 15;
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc)
            {
                bullet_layer = 17;
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_raider)
            {
                bullet_layer = 19;
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_law)
            {
                bullet_layer = 21;
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_a)
            {
                bullet_layer = 21;
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_b)
            {
                bullet_layer = 31;
            } if (MODULE_parent_ship.tag == "STRUCTURE") // assume has turrets
            {
                bullet_layer = 29;
            }
            shot.transform.Find("invisible bullet").GetComponent<BoxCollider>().gameObject.layer = bullet_layer;

            // Shots are removed after three seconds whether or not they hit.
            Destroy(shot, 3.0f);

            // Resetting the timer starts the next cycle, which Update refills.
            fire_timer = 0;
            foreach (ParticleSystem fx in blast_fx)
            {
                fx.Play();
            }
            // The light flashes to 1, and Update fades it by 0.25 per frame.
            light_fx.intensity = 1;
            gun_anime.Play();
            // The 3D sound option blends from fully spatial at 0 to fully 2D at 30; e.g. 15 gives
            // 0.5.
            sound_fx_1.spatialBlend = 1f - (GlobalVars.GAME_OPTIONS_3d_sound / 30f);
            sound_fx_1.Play();
            last_fired_shot = shot;

            // add to stats
            if (MODULE_parent_ship.tag == "SHIP")
            {

                // add to weap_stat
                GlobalVars.PLAYER_stats[3].STATpoints += 1; // 3 is weapon stat
            }
        }
    }
    /// <summary>
    /// For the player's ship, rebuilds the stats from the raw record, so repeated calls don't
    /// compound. The general buff is applied first, then skill buffs, then ship buffs, each
    /// multiplying the running value: range 100 with general 0.1, range skill 0.2 and ship 0.1
    /// gives 110, then 132, then 145.2. Other parents keep the values Start parsed.
    /// </summary>
    public void updateBuffs()
    {
        string[] clean_data = MODULE_raw_data.Split(';');

        if (MODULE_parent_ship.tag == "SHIP")
        {
            MODULE_maxrange = float.Parse(clean_data[15]) + (float.Parse(clean_data[15]) * GlobalVars.PLAYER_buff_beam_general);
            MODULE_energy_use = float.Parse(clean_data[18]) - (float.Parse(clean_data[18]) * GlobalVars.PLAYER_buff_beam_general);
            MODULE_cycle_rate = float.Parse(clean_data[13]) - (float.Parse(clean_data[13]) * GlobalVars.PLAYER_buff_beam_general);
            MODULE_damage = float.Parse(clean_data[20]) + (float.Parse(clean_data[20]) * GlobalVars.PLAYER_buff_beam_general);
            // Durability gets the general and skill buffs but no ship buff.
            MODULE_durability = float.Parse(clean_data[19]) + (float.Parse(clean_data[19]) * GlobalVars.PLAYER_buff_beam_general);
            // additional player skill buffs
            MODULE_maxrange += MODULE_maxrange * GlobalVars.PLAYER_buff_beam_range;
            MODULE_energy_use -= MODULE_energy_use * GlobalVars.PLAYER_buff_beam_energyuse;
            MODULE_cycle_rate -= MODULE_cycle_rate * GlobalVars.PLAYER_buff_beam_cyclerate;
            MODULE_damage += MODULE_damage * GlobalVars.PLAYER_buff_beam_damage;
            MODULE_durability += MODULE_durability * GlobalVars.PLAYER_buff_beam_durability;

            // ship buffs
            MODULE_maxrange += MODULE_maxrange * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_beam_range;
            MODULE_energy_use -= MODULE_energy_use * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_beam_energy;
            MODULE_cycle_rate -= MODULE_cycle_rate * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_beam_speed;
            MODULE_damage += MODULE_damage * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_beam_strength;

            // These floors keep cycle rate and energy use at 0.5 or more, however large the
            // reductions.
            if (MODULE_cycle_rate < 0.5f)
            {
                MODULE_cycle_rate = 0.5f;
            }
            if (MODULE_energy_use < 0.5f)
            {
                MODULE_energy_use = 0.5f;
            }
        }
    }

    /// <summary>
    /// Clears all wear so the module can be switched on again.
    /// </summary>
    public void repairModule()
    {
        MODULE_life = 0;
    }
}
