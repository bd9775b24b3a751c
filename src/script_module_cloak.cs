/*
 * Drives a cloak module. Start parses the semicolon-separated item record and applies buffs. While
 * the module is active, Update fires it once per cycle through fireModule, which spends energy or
 * one loaded ammo item and adds MODULE_damage to the parent's CLOAKTIMER. A linked UI button
 * supplies on/off state, target and loaded ammo, and receives timer, wear and ammo count every
 * frame. NPC parents switch the cloak on whenever they hold a non-resource target and reload ammo
 * from cargo through loadNPCAmmo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class script_module_cloak : MonoBehaviour
{
    public Transform target; // set direction to this target
    public Transform turret_base;
    public ParticleSystem[] blast_fx;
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
    /// Wear counter rising from 0; reaching MODULE_durability switches the module off until
    /// repairModule clears it.
    /// </summary>
    public float MODULE_life;
    public float fire_timer;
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
    public int MODULE_slot_id;
    public float MODULE_mobility_modifer;
    public string MODULE_mobility = ""; // buffs current elevation/rotation from game database file
    /// <summary>
    /// Item used up by each activation; when it is null, the module runs on ship energy instead.
    /// </summary>
    public DATABASE_ITEM MODULE_loaded_ammo_item;
    public int MODULE_loaded_ammo_qty;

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
    /// Adds wear, capped at durability; e.g. life 4, durability 5 and dmg 2 gives 5.
    /// </summary>
    public void SET_MODULE_takes_damage(float dmg)
    {
        MODULE_life += dmg;
        if (MODULE_life >= MODULE_durability)
        {
            MODULE_life = MODULE_durability;
        }
    }

    public void SET_MODULE_durability(int life)
    {
        MODULE_life = life;
    }

    public void SET_MODULE_mobility(string mobility)
    {
        MODULE_mobility = mobility;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Fields are read by fixed index from the ';'-split record, including the ammo type from
        // field 10; a missing or malformed field makes Parse throw, so the record and parent must
        // be set before this runs.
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
        MODULE_ammo_type_id = int.Parse(clean_data[10]);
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

        // A mobility string set before Start replaces the four limits and supplies the modifier.
        if (MODULE_mobility != "")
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

        // Applies player buffs to the values just parsed.
        updateBuffs();
    }

    // Update is called once per frame
    void Update()
    {
        if (MODULE_life >= MODULE_durability)
        {
            MODULE_is_active = false;
        }

        // fire current module if active
        if (MODULE_is_active)
        {
            // The timer runs on scaled game time while the module is active.
            fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
        }
        else
        {
            fire_timer = 0;
            MODULE_target = null;
        }

        // Once the timer passes the cycle rate, it is reset and the cloak fires, so an active
        // cloak fires once per cycle; e.g. every 5 scaled seconds for a cycle rate of 5.
        if (fire_timer > MODULE_cycle_rate)
        {
            fire_timer = MODULE_cycle_rate;
            fire_timer = 0;
            fireModule();
        }

        // auto deactivate cloak if player is docked
        if(MODULE_parent_ship.tag == "SHIP" && GlobalVars.PLAYER_isdocked)
        {
            // While the player is docked, the cloak timer is cleared and the module and its button
            // are switched off every frame, so the button sync below reads it back as off.
            MODULE_parent_ship.GetComponent<SHIP>().CLOAKTIMER = 0;
            MODULE_is_active = false;
            if (MODULE_ui_btn != null)
            {
                MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
            }
        }

        if (MODULE_ui_btn != null)
        {
            MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
            MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life; // give current module wear
            // Loaded ammo comes from the button, and its quantity is mirrored back so the button
            // shows the remaining charges.
            MODULE_loaded_ammo_item = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_loaded_ammo_item;
            if(MODULE_loaded_ammo_item != null)
            {
                MODULE_ui_btn.GetComponent<list_module_script>().MODULE_ammo_qty = MODULE_loaded_ammo_item.DBqty;
            }
            // A worn-out module is switched off and a repair notice is posted; the button then
            // reads inactive, so the notice is not repeated.
            if (MODULE_is_active == true && MODULE_life >= MODULE_durability)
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
            if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null)
            {
                MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;
                // Reloads from cargo when nothing is loaded or the loaded stack is empty, then
                // switches on for any non-resource target, with no attacking check.
                if (MODULE_loaded_ammo_item == null || MODULE_loaded_ammo_item.DBqty <= 0)
                {
                    // load ammo for target
                    loadNPCAmmo();
                }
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
    /// Collects cargo items whose type is Ammo and whose subclass equals the ammo type id as text,
    /// then loads the first with quantity above 0. If none qualifies, the loaded item is left as it
    /// was.
    /// </summary>
    public void loadNPCAmmo()
    {
        // set ammo type
        string ammo_type = MODULE_ammo_type_id.ToString();

        // get all ammo of type from npc cargo inventory
        List<DATABASE_ITEM> ammo_list = new List<DATABASE_ITEM>();
        ammo_list.Clear();
        foreach (DATABASE_ITEM ci in MODULE_parent_ship.GetComponent<NPC_SHIP>().NPC_cargo_inventory)
        {
            if (ci.DBtype == "Ammo" && ci.DBsubclass == ammo_type)
            {
                ammo_list.Add(ci);
            }
        }

        // if ammo list is greater than 0, take the first ammo item, and load it into the gun
        if (ammo_list.Count > 0)
        {
            // load gun
            foreach (DATABASE_ITEM d in ammo_list)
            {
                if (d.DBqty > 0)
                {
                    MODULE_loaded_ammo_item = d;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Activation uses energy when no ammo is loaded, or a loaded stack with quantity above 0
    /// regardless of energy. Parents other than SHIP and NPC_SHIP keep 10000 energy and so pass the
    /// check.
    /// </summary>
    public void fireModule()
    {
        // make sure ship has correct energy or ammo to fire
        float mod_energy = 10000;
        if (MODULE_parent_ship.tag == "SHIP")
        {
            mod_energy = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
        }
        if (MODULE_parent_ship.tag == "NPC_SHIP")
        {
            mod_energy = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
        }
        if ((mod_energy >= MODULE_energy_use && MODULE_loaded_ammo_item == null) || (MODULE_loaded_ammo_item != null && MODULE_loaded_ammo_item.DBqty > 0))
        {
            if (MODULE_parent_ship.tag == "SHIP")
            {
                // Same wear chance as other modules: integer Random.Range gives 1..99, and only
                // the player's ship wears.
                if (Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage)
                {
                    MODULE_life += 1;
                }

                if (MODULE_loaded_ammo_item == null)
                {
                    MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= MODULE_energy_use;
                }
            }

            // NPC ships pay energy only when no ammo is loaded; ammo is taken from cargo only for
            // the player's ship, through addToShipCargo with -1.
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_loaded_ammo_item == null)
            {
                MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= MODULE_energy_use;
            }

            // use ammo
            if (MODULE_parent_ship.tag == "SHIP" && MODULE_loaded_ammo_item != null)
            {
                // use ammo from ship, remove item if 0 ammo
                MODULE_parent_ship.GetComponent<SHIP>().addToShipCargo(MODULE_loaded_ammo_item.DBid, -1);
            }

            foreach (ParticleSystem fx in blast_fx)
            {
                fx.Play();
            }
            sound_fx_1.spatialBlend = 1f - (GlobalVars.GAME_OPTIONS_3d_sound / 30f);
            sound_fx_1.Play();

            // add to stat
            if (MODULE_parent_ship.tag == "SHIP")
            {
                // MODULE_damage is added to the timer, so each activation extends the cloak by the
                // buffed amount.
                MODULE_parent_ship.GetComponent<SHIP>().CLOAKTIMER += MODULE_damage; // cloak timer are jumps 
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP")
            {
                MODULE_parent_ship.GetComponent<NPC_SHIP>().CLOAKTIMER += MODULE_damage; // cloak timer are jumps 
            }
        }
    }

    /// <summary>
    /// For the player's ship, applies energy, range and strength buffs to the current values rather
    /// than reparsing the record, so a second call compounds them; e.g. energy 10 with a buff of
    /// 0.2 becomes 8, then 6.4. Energy use is floored at 0.5.
    /// </summary>
    public void updateBuffs()
    {
        string[] clean_data = MODULE_raw_data.Split(';');

        if (MODULE_parent_ship.tag == "SHIP")
        {
            MODULE_energy_use -= MODULE_energy_use * GlobalVars.PLAYER_buff_cloak_energy;
            MODULE_maxrange += MODULE_maxrange * GlobalVars.PLAYER_buff_cloak_range;
            MODULE_damage += MODULE_damage * GlobalVars.PLAYER_buff_cloak_strength;

            if (MODULE_energy_use < 0.5f)
            {
                MODULE_energy_use = 0.5f;
            }
        }
    }

    /// <summary>
    /// Clears wear so the cloak can be used again.
    /// </summary>
    public void repairModule()
    {
        MODULE_life = 0;
    }

}
