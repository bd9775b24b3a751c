/*
 * Runs a torpedo launcher module on a parent tagged SHIP, NPC_SHIP or STRUCTURE. Start parses the
 * same semicolon-separated module record as the other modules, reads the missile count from the
 * special-ability field and applies buffs through updateBuffs. Each frame, Update syncs with a
 * linked UI button or follows an NPC or structure parent's target, reloads ammo from that parent's
 * cargo, and calls fireTurret while a target is within range. fireTurret decides from tags and
 * faction flags whether the target may be hit. It checks the cycle timer, energy and ammo, then
 * plays the launch animation and schedules launchTorpedo half a second later, which spawns and
 * sets up the projectile. Raw data, mobility and the parent ship must be set before Start, since
 * Start and updateBuffs read them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class script_module_torpedo : MonoBehaviour
{
    public Transform target;
    public Transform rotator;
    public Transform elevator;
    public Transform turret_base;
    public Transform torpedo_tube;
    public Light light_fx;
    public Animation torpedo_anime;
    public ParticleSystem[] blast_fx;
    public AudioSource sound_fx_1;


    public string MODULE_raw_data;
    public GameObject MODULE_parent_ship;
    public GameObject MODULE_target;
    public GameObject MODULE_ui_btn;


    public string MODULE_type;
    public string MODULE_class;
    public string MODULE_subclass;
    public float MODULE_size;
    public float MODULE_baseprice;
    public bool MODULE_is_stackable;
    public string MODULE_description;
    public int MODULE_id;
    public int MODULE_prefab_id;
    public int MODULE_projectile_id;
    public int MODULE_ammo_type_id;
    public string MODULE_name;
    public string MODULE_image_path;




    public float MODULE_cycle_rate;
    public float MODULE_turnspeed;
    public float MODULE_maxrange;
    public float MODULE_minElevation;
    public float MODULE_maxElevation;
    public float MODULE_minRotation;
    public float MODULE_maxRotation;
    public float MODULE_projectile_speed;
    public float MODULE_energy_use;
    public float MODULE_basecost;
    public float MODULE_durability;
    public float MODULE_damage;
    public string MODULE_value_1;
    public string MODULE_value_2;
    public string MODULE_value_3;
    public string MODULE_value_4;
    public string MODULE_value_5;
    public string MODULE_special_ability;
    public string[] MODULE_specials;



    public bool MODULE_is_active;
    public bool MODULE_is_loading;
    public bool MODULE_is_firing;

    public bool MODULE_is_in_range;
    public bool MODULE_is_locked_on;

    public float MODULE_life;
    public float fire_timer;
    public int MODULE_slot_id;
    public float MODULE_mobility_modifer;
    public string MODULE_mobility = "";
    /// <summary>
    /// Scratch value for the per-frame fade of the launch flash.
    /// </summary>
    float tmp_intensity;
    /// <summary>
    /// Distance from this module's transform to the target, refreshed each frame while there is a
    /// target.
    /// </summary>
    float MODULE_target_distance;




    // AMMO PLACEHOLDERS
    public DATABASE_ITEM MODULE_loaded_ammo_item;
    /// <summary>
    /// Search latch for loadNPCAmmo: set before each search and cleared only when a stocked ammo
    /// item is found.
    /// </summary>
    public bool MODULE_ammo_empty;
    public int MODULE_loaded_ammo_qty;


    /// <summary>
    /// The leading integer of the special-ability field, read in Start.
    /// </summary>
    public int MODULE_num_missiles;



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
    /// Adds wear and caps it at durability; Update then switches the module off.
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
    /// Writes the accumulated wear MODULE_life directly, not the durability limit.
    /// </summary>
    public void SET_MODULE_durability(int life)
    {
        MODULE_life = life;
    }
    public void SET_MODULE_mobility(string mobility)
    {
        MODULE_mobility = mobility;
    }



    public void Start()
    {

        MODULE_target = null;
        // The record needs at least 23 fields; index 0 is not read. Too few fields throws
        // IndexOutOfRangeException, and parsing follows the current culture.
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
        // The ammo type is fixed at 7, the torpedo type list_module_script gives a Torpedo
        // Launcher, and the record's field 10 is ignored. loadNPCAmmo matches this value against
        // the cargo item DBsubclass.
        MODULE_ammo_type_id = int.Parse("7");
        MODULE_projectile_id = int.Parse(SPLIT_items[11]);
        MODULE_is_stackable = bool.Parse(SPLIT_items[12]);
        MODULE_cycle_rate = float.Parse(SPLIT_items[13]);
        MODULE_turnspeed = float.Parse(SPLIT_items[14]);
        MODULE_maxrange = float.Parse(SPLIT_items[15]);

        // Field 16 gives min elevation, max elevation, min rotation and max rotation, separated by
        // slashes.
        string[] SPLIT_GIMMICK_01 = SPLIT_items[16].Split('/');
        MODULE_minElevation = float.Parse(SPLIT_GIMMICK_01[0]);
        MODULE_maxElevation = float.Parse(SPLIT_GIMMICK_01[1]);
        MODULE_minRotation = float.Parse(SPLIT_GIMMICK_01[2]);
        MODULE_maxRotation = float.Parse(SPLIT_GIMMICK_01[3]);


        MODULE_mobility_modifer = 0f;

        // A mobility string replaces all four limits and must also carry a fifth value, the
        // modifier.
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


        // The special-ability field must begin with an integer before any comma, e.g. "4,..."
        // gives 4; anything else throws.
        string[] SPLIT_specifics = MODULE_special_ability.Split(',');
        MODULE_num_missiles = int.Parse(SPLIT_specifics[0]);


        // updateBuffs reads the parent's tag, so the parent ship must already be set here.
        updateBuffs();

    }

    public void Update()
    {

        // Wear is checked first, but a button or parent later in this frame can still switch the
        // module back on; the button path clears its own flag to prevent that.
        if (MODULE_life >= MODULE_durability)
        {
            MODULE_is_active = false;
        }

        // HANDLE MODULE FIRING
        if (MODULE_target != null)
        {
            // fireTurret applies its own target, timer, energy and ammo checks, so calling it on
            // every in-range frame only launches when all of them pass.
            MODULE_target_distance = Vector3.Distance(this.transform.position, MODULE_target.transform.position);

            if (MODULE_target_distance <= MODULE_maxrange)
            {
                fireTurret();
            }


        }


        if (light_fx.intensity > 0f)
        {
            tmp_intensity = light_fx.intensity;

            // Each frame the light fades by 0.25, kept within 0..5, so a flash of 5 is out after
            // twenty frames.
            tmp_intensity = Mathf.Clamp(tmp_intensity -= 0.25f, 0f, 5f);

            light_fx.intensity = tmp_intensity;
        }



        if (MODULE_is_active == true)
        {
            // The timer only advances while the module is on; switching it off drops the target
            // and restarts the cycle.
            fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
        }
        else
        {
            fire_timer = 0;
            MODULE_target = null;
        }


        if (fire_timer > MODULE_cycle_rate)
        {
            // The timer is capped at the cycle rate, so the button shows it as full and a long
            // wait never stores up more than one shot.
            fire_timer = MODULE_cycle_rate;
        }



        // SYNC with BTN. activitiy and targets
        if (MODULE_ui_btn != null)
        {
            // For button-linked modules, the target, the on state and the loaded ammo item all
            // come from the button. The timer, cycle rate and wear go back to it, along with the
            // item's quantity once an item is loaded.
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



            if (MODULE_is_active == true)
            {

                // Clearing the button's flag too keeps the next sync from switching the module on
                // again, so the notification is sent once.
                if (MODULE_life >= MODULE_durability)
                {
                    MODULE_is_active = false;
                    MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
                }

            }

        }




        if (MODULE_parent_ship.tag == "NPC_SHIP")
        {

            // An NPC parent reloads when it has no ammo item or the item is empty. The module is
            // switched on only while the ship is attacking and the target is not tagged RESOURCE;
            // if the ship has a target but is not attacking, the on state is left as it was.
            if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null)
            {
                MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;

                if (MODULE_loaded_ammo_item == null || MODULE_loaded_ammo_item.DBqty <= 0)
                {
                    loadNPCAmmo();
                }


                if ((MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_attacking == true) && (MODULE_target.tag != "RESOURCE"))
                {
                    MODULE_is_active = true;
                }

            }
            else
            {
                MODULE_is_active = false;
            }

        }



        // A structure parent behaves like an NPC parent but needs no attacking flag; any
        // non-RESOURCE target switches the module on.
        if (MODULE_parent_ship.tag == "STRUCTURE")
        {

            if (MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target != null)
            {
                MODULE_target = MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target;

                if (MODULE_loaded_ammo_item == null || MODULE_loaded_ammo_item.DBqty <= 0)
                {
                    loadNPCAmmo();
                }


                if ((MODULE_target.tag != "RESOURCE"))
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
    /// Looks for ammo in an NPC or structure parent's cargo. An item qualifies when its DBtype is
    /// "Ammo" and its DBsubclass equals MODULE_ammo_type_id as text; the first one, in cargo order,
    /// with a quantity above 0 is loaded. If none is found, MODULE_ammo_empty stays true, and
    /// within this class nothing clears it, so later calls return at once.
    /// </summary>
    public void loadNPCAmmo()
    {

        if (MODULE_ammo_empty == false)
        {
            MODULE_ammo_empty = true;

            string ammotype = MODULE_ammo_type_id.ToString();

            List<DATABASE_ITEM> list_ammo = new List<DATABASE_ITEM>();
            list_ammo.Clear();

            if (MODULE_parent_ship.tag == "NPC_SHIP")
            {
                foreach (DATABASE_ITEM item in MODULE_parent_ship.GetComponent<NPC_SHIP>().NPC_cargo_inventory)
                {
                    if (item.DBtype == "Ammo")
                    {
                        if (item.DBsubclass == ammotype)
                        {
                            list_ammo.Add(item);
                        }
                    }
                }
            }

            if (MODULE_parent_ship.tag == "STRUCTURE")
            {
                foreach (DATABASE_ITEM item in MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory)
                {
                    if (item.DBtype == "Ammo")
                    {
                        if (item.DBsubclass == ammotype)
                        {
                            list_ammo.Add(item);
                        }
                    }
                }
            }


            if (list_ammo.Count > 0)
            {
                foreach (DATABASE_ITEM ammo in list_ammo)
                {
                    if (ammo.DBqty > 0)
                    {
                        MODULE_loaded_ammo_item = ammo;
                        MODULE_ammo_empty = false;
                        break;
                    }
                }
            }
        }
    }




    /// <summary>
    /// Pitches the elevator, with the direction negated and the limits flipped, as in the
    /// searchlight mount; angles above 180 are wrapped into -180 to 180 before clamping.
    /// </summary>
    public void Elevate(float direction)
    {
        direction = Mathf.Clamp(-direction, -1, 1);
        float E_angle = elevator.localEulerAngles.x + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        if (E_angle > 180f)
        {
            E_angle = E_angle - 360f;
        }


        E_angle = Mathf.Clamp(E_angle, -MODULE_maxElevation, -MODULE_minElevation);


        elevator.localEulerAngles = new Vector3(E_angle, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
    }


    /// <summary>
    /// Yaws the rotator by the clamped direction times turnspeed per game-scaled second; min and
    /// max rotation of 0 and 0 leave yaw unrestricted.
    /// </summary>
    public void Rotate(float direction)
    {
        direction = Mathf.Clamp(direction, -1, 1);
        float R_angle = rotator.localEulerAngles.y + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        if (R_angle > 180f)
        {
            R_angle = R_angle - 360f;
        }

        if (Mathf.Abs((MODULE_minRotation)) + Mathf.Abs((MODULE_maxRotation)) > 0f)
        {
            R_angle = Mathf.Clamp(R_angle, MODULE_minRotation, MODULE_maxRotation);
        }



        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, R_angle, rotator.localEulerAngles.z);

    }


    /// <summary>
    /// Decides whether the current target may be attacked, then fires if ready. is_valid_target
    /// starts false, and every rule below can only set it true, so the rules can be checked in any
    /// order and one match is enough.
    /// </summary>
    public void fireTurret()
    {

        bool is_valid_target = false;


        if (MODULE_parent_ship != null && MODULE_target != null)
        {

            // A player ship may hit an NPC that is hostile or a raider, or any NPC once the global
            // player ship has friendly fire on.
            if (MODULE_parent_ship.tag == "SHIP" && MODULE_target.tag == "NPC_SHIP")
            {
                if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile == true || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider == true || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
                {
                    is_valid_target = true;
                }
            }

            // A mercenary NPC uses the same rule as the player, including the player ship's
            // friendly-fire flag.
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_target.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)
            {
                if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile == true || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider == true || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
                {
                    is_valid_target = true;
                }
            }

            // A non-mercenary NPC parent may fire at any target.
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == false)
            {
                is_valid_target = true;
            }



            // FRIENDLY FIRE
            if (MODULE_parent_ship.tag == "SHIP" || MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)
            {
                if (MODULE_target.tag == "STATION" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
                {
                    is_valid_target = true;
                }
            }

            if (MODULE_parent_ship.tag == "SHIP" || MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)
            {
                if (MODULE_target.tag == "STRUCTURE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
                {
                    is_valid_target = true;
                }
            }

            if (MODULE_parent_ship.tag == "SHIP" || MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)
            {
                if (MODULE_target.tag == "CRATE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == true)
                {
                    is_valid_target = true;
                }
            }


            // Any ship or NPC parent may hit a structure flagged as a raider, whatever the
            // friendly-fire setting.
            if (MODULE_parent_ship.tag == "SHIP" || MODULE_parent_ship.tag == "NPC_SHIP")
            {
                if (MODULE_target.tag == "STRUCTURE" && MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_is_raider == true)
                {
                    is_valid_target = true;
                }
            }






            // A structure parent may fire at any target.
            if (MODULE_parent_ship.tag == "STRUCTURE")
            {
                is_valid_target = true;
            }



        }





        if (is_valid_target == false)
        {
            return;
        }





        // Parents with no energy store, such as structures, start from a large default so the
        // energy test passes. Unlike the searchlight, energy is checked but never deducted.
        float min_energy_needed = 10000f;

        if (MODULE_parent_ship.tag == "SHIP")
        {
            min_energy_needed = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
        }

        if (MODULE_parent_ship.tag == "NPC_SHIP")
        {
            min_energy_needed = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
        }


        // Fires only when the timer is full, the parent has energy for one shot and the loaded
        // item still has stock. launchTorpedo is called by name through Invoke 0.5 seconds later,
        // so it reads the target and ammo item as they are then, and renaming it breaks the call
        // without a compile error.
        if (fire_timer >= MODULE_cycle_rate && min_energy_needed >= MODULE_energy_use && MODULE_loaded_ammo_item != null && MODULE_loaded_ammo_item.DBqty > 0)
        {
            torpedo_anime.Play();
            fire_timer = 0f;
            Invoke("launchTorpedo", 0.5f);
        }
    }


    public void launchTorpedo()
    {
        // The projectile prefab is chosen by projectile id (record field 11) as an index into
        // GlobalPrefabs.ITEM_ammo, and it must carry script_torpedo_a, Rigidbody and BoxCollider
        // components.
        GameObject T_prefab = (GameObject)Instantiate(GlobalPrefabs.ITEM_ammo[MODULE_projectile_id]);
        T_prefab.transform.position = torpedo_tube.transform.position;
        T_prefab.transform.rotation = torpedo_tube.rotation;


        T_prefab.GetComponent<script_torpedo_a>().TORPEDO_target = MODULE_target;
        // The torpedo leaves the tube at half the projectile speed; the full speed is handed over
        // as its thrust.
        T_prefab.GetComponent<Rigidbody>().velocity = T_prefab.transform.forward * MODULE_projectile_speed / 2;

        T_prefab.GetComponent<script_torpedo_a>().TORPEDO_owner = MODULE_parent_ship;
        T_prefab.GetComponent<script_torpedo_a>().TORPEDO_damage = MODULE_damage;
        T_prefab.GetComponent<script_torpedo_a>().TORPEDO_thrust = MODULE_projectile_speed;
        T_prefab.GetComponent<script_torpedo_a>().AMMO_id = MODULE_loaded_ammo_item.DBid;



        //prevent self-colliders
        int torpedo_layer_id = 0;
        if (MODULE_parent_ship.tag == "SHIP")
        {
            torpedo_layer_id = 14; // to be safe, lets use bullet layer
        }

        if (MODULE_parent_ship.tag == "NPC_SHIP")
        {
            torpedo_layer_id = 15; // to be safe, lets use bullet layer
        }

        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == true)
        {
            torpedo_layer_id = 17; // to be safe, lets use bullet layer
        }

        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_raider == true)
        {
            torpedo_layer_id = 19; // to be safe, lets use bullet layer
        }

        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_law == true)
        {
            torpedo_layer_id = 21; // to be safe, lets use bullet layer
        }

        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_a == true)
        {
            torpedo_layer_id = 21; // to be safe, lets use bullet layer
        }

        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_b == true)
        {
            torpedo_layer_id = 31; // to be safe, lets use bullet layer
        }

        if (MODULE_parent_ship.tag == "STRUCTURE")
        {
            torpedo_layer_id = 29; // to be safe, lets use bullet layer
        }

        // GetComponent on the spawned object returns its own BoxCollider, so this sets the layer
        // of the torpedo's root object only.
        T_prefab.GetComponent<BoxCollider>().gameObject.layer = torpedo_layer_id;




        // Starts the flash that Update fades out.
        light_fx.intensity = 5f;

        //play sound
        sound_fx_1.spatialBlend = 1f - (GlobalVars.GAME_OPTIONS_3d_sound / 30f);
        sound_fx_1.Play();

        if (MODULE_parent_ship.tag == "SHIP")
        {
            // Player launches add a point to PLAYER_stats[5] and roll for wear: Random.Range(1,
            // 100) returns 1 to 99, so a chance setting of 5 adds wear on 4 of every 99 shots.
            GlobalVars.PLAYER_stats[5].STATpoints += 1;


            if (Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage)
            {
                MODULE_life += 1f;
            }

        }


        // Only a SHIP parent takes one unit of the loaded ammo out of its cargo here.
        if (MODULE_parent_ship.tag == "SHIP" && MODULE_loaded_ammo_item != null)
        {
            MODULE_parent_ship.GetComponent<SHIP>().addToShipCargo(MODULE_loaded_ammo_item.DBid, -1);
        }
    }





    /// <summary>
    /// Recomputes stats from the raw record on every call, so repeated calls never stack. Only SHIP
    /// parents are changed; others keep the values parsed in Start. Each stage multiplies the
    /// previous result: the general launcher buff, then the specific player buffs, then the ship's
    /// torpedo buffs. For example, cycle 4 with general 0.1 becomes 3.6, and a cycle-rate buff of
    /// 0.25 then gives 2.7.
    /// </summary>
    public void updateBuffs()
    {

        string[] SPLIT_items = MODULE_raw_data.Split(';');


        if (MODULE_parent_ship.tag == "SHIP")
        {
            MODULE_maxrange = float.Parse(SPLIT_items[15]) + (float.Parse(SPLIT_items[15]) * GlobalVars.PLAYER_buff_launcher_general);
            MODULE_energy_use = float.Parse(SPLIT_items[18]) - (float.Parse(SPLIT_items[18]) * GlobalVars.PLAYER_buff_launcher_general);
            MODULE_cycle_rate = float.Parse(SPLIT_items[13]) - (float.Parse(SPLIT_items[13]) * GlobalVars.PLAYER_buff_launcher_general);
            MODULE_damage = float.Parse(SPLIT_items[20]) + (float.Parse(SPLIT_items[20]) * GlobalVars.PLAYER_buff_launcher_general);
            MODULE_durability = float.Parse(SPLIT_items[19]) + (float.Parse(SPLIT_items[19]) * GlobalVars.PLAYER_buff_launcher_general);


            MODULE_maxrange += (MODULE_maxrange * GlobalVars.PLAYER_buff_launcher_range);
            MODULE_energy_use -= (MODULE_energy_use * GlobalVars.PLAYER_buff_launcher_energyuse);
            MODULE_cycle_rate -= (MODULE_cycle_rate * GlobalVars.PLAYER_buff_launcher_cyclerate);
            MODULE_damage += (MODULE_damage * GlobalVars.PLAYER_buff_launcher_damage);
            MODULE_durability += (MODULE_durability * GlobalVars.PLAYER_buff_launcher_durability);


            // Ship buffs do not change durability.
            MODULE_maxrange += (MODULE_maxrange * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_torpedo_range);
            MODULE_energy_use -= (MODULE_energy_use * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_torpedo_energy);
            MODULE_cycle_rate -= (MODULE_cycle_rate * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_torpedo_speed);
            MODULE_damage += (MODULE_damage * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_torpedo_strength);

            // Cycle rate and energy use are floored at 0.5 so large buffs cannot push them to zero
            // or below; range and damage have no cap.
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
    /// Clears all wear so the check at the top of Update no longer switches the module off; it does
    /// not switch it back on.
    /// </summary>
    public void repairModule()
    {
        MODULE_life = 0f;
    }



}
