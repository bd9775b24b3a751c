/*
 * Drives a searchlight module mounted on a ship or NPC ship. Start parses a semicolon-separated
 * module record into its stats and can replace the turning limits with a slash-separated mobility
 * string. Each frame, Update works out whether the module is on from docking, wear, a linked UI
 * button and an NPC parent's target. It aims the rotator and elevator with Aim, Rotate and
 * Elevate, lights the beam while on, and takes energy from the parent once per cycle.
 * SET_MODULE_raw_data, SET_MODULE_mobility and SET_MODULE_parent_ship must be called before Start
 * and Update run, because both read those values.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class script_module_spotlight : MonoBehaviour
{
    public Transform target;
    public Transform rotator;
    public Transform elevator;
    /// <summary>
    /// Local orientations of the rotator and elevator, captured as the last step of Start.
    /// </summary>
    public Quaternion start_rotator;
    public Quaternion start_elevator;
    public Transform turret_base;
    public ParticleSystem[] blast_fx;
    public Light light_fx;
    public Animation gun_anime;
    public AudioSource sound_fx_1;


    public GameObject light_volumetric;

    public string MODULE_raw_data;
    public GameObject MODULE_parent_ship;
    public GameObject MODULE_target;
    public GameObject MODULE_ui_btn;
    /// <summary>
    /// Recomputed every frame from docking, wear, the UI button and an NPC parent, in that order,
    /// so the last source to write it wins.
    /// </summary>
    public bool MODULE_is_active;
    public bool MODULE_is_loading;
    public bool MODULE_is_firing;

    public bool MODULE_is_in_range;
    public bool MODULE_is_locked_on;

    /// <summary>
    /// Accumulated wear counting up from 0; the module is switched off once this reaches
    /// MODULE_durability.
    /// </summary>
    public float MODULE_life;
    /// <summary>
    /// Game-speed-scaled seconds since the last energy draw; reset to 0 whenever the module is off.
    /// </summary>
    public float fire_timer;
    /// <summary>
    /// Last value from Aim: a tenth of the angle in degrees between the elevator's forward axis and
    /// the target, taken before the cap at 1.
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
    public int MODULE_slot_id;


    public float MODULE_mobility_modifer;
    /// <summary>
    /// Optional override for the turning limits; it only takes effect if set before Start parses
    /// the record.
    /// </summary>
    public string MODULE_mobility = "";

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
    /// Adds wear and caps it at durability, e.g. durability 10, life 9 and dmg 3 give 10, which
    /// makes Update switch the module off.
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
    /// Writes the accumulated wear MODULE_life directly; the durability limit itself comes only
    /// from the record.
    /// </summary>
    public void SET_MODULE_durability(int life)
    {
        MODULE_life = life;
    }

    public void SET_MODULE_mobility(string mobility)
    {
        MODULE_mobility = mobility;
    }



    void Start()
    {
        MODULE_target = null;
        // The record needs at least 23 fields; index 0 and field 10 are not read, and the ammo
        // type is fixed at 4 instead. A short record throws IndexOutOfRangeException, and
        // float.Parse follows the current culture's number format.
        string[] SPLIT_items = MODULE_raw_data.Split(';');
        MODULE_id = int.Parse(SPLIT_items[1]);
        MODULE_name = SPLIT_items[2];
        MODULE_type = SPLIT_items[3];
        MODULE_class = SPLIT_items[4];
        MODULE_subclass = SPLIT_items[5];
        MODULE_image_path = SPLIT_items[6];
        MODULE_size = float.Parse(SPLIT_items[7]);
        MODULE_baseprice = float.Parse(SPLIT_items[8]);
        MODULE_prefab_id = int.Parse(SPLIT_items[9]);
        MODULE_ammo_type_id = 4;
        MODULE_projectile_id = int.Parse(SPLIT_items[11]);
        MODULE_is_stackable = bool.Parse(SPLIT_items[12]);
        MODULE_cycle_rate = float.Parse(SPLIT_items[13]);
        MODULE_turnspeed = float.Parse(SPLIT_items[14]);
        MODULE_maxrange = float.Parse(SPLIT_items[15]);

        // Field 16 holds four slash-separated limits in the order min elevation, max elevation,
        // min rotation, max rotation, e.g. "0/60/-90/90".
        string[] SPLIT_GIMMICK_01 = SPLIT_items[16].Split('/');
        MODULE_minElevation = float.Parse(SPLIT_GIMMICK_01[0]);
        MODULE_maxElevation = float.Parse(SPLIT_GIMMICK_01[1]);
        MODULE_minRotation = float.Parse(SPLIT_GIMMICK_01[2]);
        MODULE_maxRotation = float.Parse(SPLIT_GIMMICK_01[3]);

        MODULE_mobility_modifer = 0f;

        // A mobility string replaces all four limits and needs a fifth part for the modifier; with
        // fewer parts this throws.
        if (MODULE_mobility != "")
        {
            string[] SPLIT_mobility = MODULE_mobility.Split('/');
            MODULE_minElevation = float.Parse(SPLIT_mobility[0]);
            MODULE_maxElevation = float.Parse(SPLIT_mobility[1]);
            MODULE_minRotation = float.Parse(SPLIT_mobility[2]);
            MODULE_maxRotation = float.Parse(SPLIT_mobility[3]);
            MODULE_mobility_modifer = float.Parse(SPLIT_mobility[4]);
        }



        MODULE_projectile_speed = float.Parse(SPLIT_items[17]);
        MODULE_energy_use = float.Parse(SPLIT_items[18]);
        MODULE_durability = float.Parse(SPLIT_items[19]);
        MODULE_damage = float.Parse(SPLIT_items[20]);
        MODULE_special_ability = SPLIT_items[21];
        MODULE_description = SPLIT_items[22];

        MODULE_is_active = false;
        MODULE_is_loading = false;
        MODULE_is_firing = false;
        MODULE_is_in_range = false;
        MODULE_is_locked_on = false;

        start_rotator = rotator.localRotation;
        start_elevator = elevator.localRotation;
    }

    public void Update()
    {

        // The docked test reads the global player ship rather than this parent, so it only applies
        // when the parent is tagged SHIP.
        if (MODULE_parent_ship.tag == "SHIP")
        {
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true)
            {
                MODULE_is_active = false;
            }

        }

        if (MODULE_life >= MODULE_durability)
        {
            MODULE_is_active = false;
        }

        // HANDLE MODULE TARGET ROTATION
        if (MODULE_target != null)
        {
            Aim(MODULE_target.transform.position);
        }
        else
        {
            // With no target, each frame moves 2% of the way toward zero yaw on the rotator and
            // zero pitch on the elevator; the step is per frame, not scaled by time.
            rotator.localRotation = Quaternion.Lerp(rotator.localRotation, new Quaternion(rotator.localRotation.x, 0f, rotator.localRotation.z, 1f), 0.02f);
            elevator.localRotation = Quaternion.Lerp(elevator.localRotation, new Quaternion(0f, elevator.localRotation.y, elevator.localRotation.z, 1f), 0.02f);
        }





        // HANDLE MODULE FIRING
        if (MODULE_is_active == true)
        {
            light_fx.intensity = 2f;
            light_volumetric.SetActive(true);
            // The timer is scaled by the world game speed, so a cycle_rate of 2 at game speed 2
            // elapses after one real second.
            fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

            if (fire_timer > MODULE_cycle_rate)
            {
                // A parent that is neither SHIP nor NPC_SHIP is treated as having 10000 energy, so
                // the test below passes for it.
                float min_energy_needed = 10000f;

                if (MODULE_parent_ship.tag == "SHIP")
                {
                    min_energy_needed = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
                }

                if (MODULE_parent_ship.tag == "NPC_SHIP")
                {
                    min_energy_needed = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
                }

                // If the parent is short of energy, the timer is not reset, so the draw is retried
                // every frame until enough energy is there.
                if (min_energy_needed >= MODULE_energy_use)
                {

                    // Random.Range on ints excludes its upper bound and returns 1 to 99, so a
                    // chance setting of 5 adds wear on 4 of every 99 draws.
                    if (Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage)
                    {
                        MODULE_life += 1f;
                    }

                    if (MODULE_parent_ship.tag == "SHIP")
                    {
                        MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= MODULE_energy_use;
                    }



                    if (MODULE_parent_ship.tag == "NPC_SHIP")
                    {
                        MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= MODULE_energy_use;
                    }

                    // The timer is reset only after a successful draw.
                    fire_timer = 0;
                }
            }
        }
        else
        {
            // When off, the target is dropped, the light and volumetric beam are hidden, and yaw
            // snaps straight back to 0 instead of easing.
            fire_timer = 0;
            MODULE_target = null;
            light_fx.intensity = 0f;
            light_volumetric.SetActive(false);

            rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, 0, rotator.localEulerAngles.z);
        }




        // SYNC with BTN. activitiy and targets
        if (MODULE_ui_btn != null)
        {
            // The button overrides the target and the on state each frame, after the firing block
            // has already run, so a change made on the button takes effect on the next frame. The
            // timer, cycle rate and wear are pushed back so the button can display them.
            MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
            MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;


            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life;

            if (MODULE_is_active == true)
            {

                // Clearing the button's own flag as well stops the next frame's sync from
                // switching the module back on, so the notification shows once.
                if (MODULE_life >= MODULE_durability)
                {
                    MODULE_is_active = false;
                    MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
                }

            }

        }



        // HANDLE NPC SHIP BEHAVIOR
        if (MODULE_parent_ship.tag == "NPC_SHIP")
        {
            // For NPC parents this runs last, so the module is on exactly while the ship has a
            // target; wear still switches it off at the top of the next Update.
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









    /// <summary>
    /// Turns the mount toward a point in proportion to how far off it is: the angle between the
    /// elevator's forward axis and the target is scaled by 0.1 and capped at 1. For example, 5
    /// degrees off turns at half speed and 10 or more at full speed; the same magnitude drives both
    /// axes.
    /// </summary>
    public void Aim(Vector3 aimtarget)
    {
        Plane ELEVATE_plane = new Plane(rotator.right, rotator.position);



        Vector3 CALCULATE_dir = (aimtarget - elevator.position);
        float CALCULATE_target_angle = 0.1f * Vector3.Angle(CALCULATE_dir, elevator.transform.forward);
        MODULE_lockon_angle = CALCULATE_target_angle;

        if (CALCULATE_target_angle > 1)
        {
            CALCULATE_target_angle = 1;
        }


        // The side of the plane through the rotator, facing along its right axis, gives the yaw
        // direction.
        if (ELEVATE_plane.GetSide(aimtarget) == true)
        {
            Rotate(CALCULATE_target_angle);
        }
        else
        {
            Rotate(-CALCULATE_target_angle);
        }



        // The side of the plane through the elevator, facing along its up axis, gives the pitch
        // direction.
        Plane HORIZONTAL_plane = new Plane(elevator.up, elevator.position);

        if (HORIZONTAL_plane.GetSide(aimtarget) == true)
        {
            Elevate(CALCULATE_target_angle);
        }
        else
        {
            Elevate(-CALCULATE_target_angle);
        }

    }


    public void Elevate(float direction)
    {
        // The direction is negated because a positive local x rotation tips the forward axis
        // downward in Unity.
        direction = Mathf.Clamp(-direction, -1, 1);
        float E_angle = elevator.localEulerAngles.x + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        // localEulerAngles returns 0 to 360, so angles above 180 are moved into -180 to 180; for
        // example 350 becomes -10 before clamping.
        if (E_angle > 180f)
        {
            E_angle = E_angle - 360f;
        }


        // The limits are negated to match the flipped axis: with min 0 and max 60, x is kept
        // between -60 and 0, which is up to 60 degrees upward.
        E_angle = Mathf.Clamp(E_angle, -MODULE_maxElevation, -MODULE_minElevation);


        elevator.localEulerAngles = new Vector3(E_angle, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
    }


    /// <summary>
    /// Yaws the rotator by direction times turnspeed degrees per game-scaled second, after clamping
    /// direction to -1 to 1.
    /// </summary>
    public void Rotate(float direction)
    {
        direction = Mathf.Clamp(direction, -1, 1);
        float R_angle = rotator.localEulerAngles.y + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        if (R_angle > 180f)
        {
            R_angle = R_angle - 360f;
        }

        // Limits of 0 and 0 mean unrestricted yaw; any other pair clamps, e.g. -90/90 keeps the
        // wrapped angle within a half circle.
        if (Mathf.Abs((MODULE_minRotation)) + Mathf.Abs((MODULE_maxRotation)) > 0f)
        {
            R_angle = Mathf.Clamp(R_angle, MODULE_minRotation, MODULE_maxRotation);
        }



        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, R_angle, rotator.localEulerAngles.z);

    }







    /// <summary>
    /// Clears all wear; this does not switch the module back on.
    /// </summary>
    public void repairModule()
    {
        MODULE_life = 0f;
    }




    public void updateBuffs()
    {
    }








}
