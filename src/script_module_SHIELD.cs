/*
 * Runs an active shield booster on a ship. Start parses the semicolon-separated item record and
 * applies player buffs. Update advances a reload timer each frame and calls fireModule whenever
 * the timer passes the cycle rate, adding MODULE_damage to the ship's shield up to its maximum. On
 * player ships each activation uses one unit of the loaded ammo item or, with none loaded, ship
 * energy; the UI button supplies state and ammo. On NPC ships, loadNPCAmmo picks matching ammo
 * from cargo and each activation deducts ship energy. MODULE_life counts wear upward and switches
 * the module off at MODULE_durability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class script_module_shield : MonoBehaviour {
    public Transform target;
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
    public float MODULE_life;
    public float fire_timer;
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
    public float MODULE_mobility_modifer;
    /// <summary>
    /// For player ships this is copied from the UI button every frame. A null value means
    /// activations are paid with ship energy.
    /// </summary>
    public DATABASE_ITEM MODULE_loaded_ammo_item;
    public int MODULE_loaded_ammo_qty;

    public void SET_MODULE_raw_data(string M_raw_data) {
        this.MODULE_raw_data = M_raw_data;
    }

    public void SET_MODULE_parent_ship(GameObject M_parent_ship) {
        this.MODULE_parent_ship = M_parent_ship;
    }

    public void SET_MODULE_ui_btn(GameObject M_ui_btn) {
        this.MODULE_ui_btn = M_ui_btn;
    }

    /// <summary>
    /// Caps wear at durability: life 8, durability 10 and dmg 5 ends at 10.
    /// </summary>
    public void SET_MODULE_takes_damage(float dmg) {
        this.MODULE_life += dmg;
        if (this.MODULE_life>=this.MODULE_durability) {
            this.MODULE_life=this.MODULE_durability;
        }
    }

    /// <summary>
    /// Despite the name, this sets the wear counter MODULE_life directly.
    /// </summary>
    public void SET_MODULE_durability(int life) {
        this.MODULE_life = life;
    }

    public void SET_MODULE_mobility(string mobility) {
        this.MODULE_mobility = mobility;
    }

    /// <summary>
    /// Optional five-part override of the arc limits and mobility modifier; it only takes effect if
    /// set before Start.
    /// </summary>
    public string MODULE_mobility = "";

    /// <summary>
    /// Unlike the salvager, field 10 is read as the ammo type, which loadNPCAmmo matches against
    /// cargo subclasses. Malformed numbers throw and stop Start.
    /// </summary>
    public void Start() {
        this.MODULE_target = null;
        string[] CLstring = this.MODULE_raw_data.Split(';');
        this.MODULE_id = int.Parse(CLstring[1]);
        this.MODULE_name = CLstring[2];
        this.MODULE_type = CLstring[3];
        this.MODULE_class = CLstring[4];
        this.MODULE_subclass = CLstring[5];
        this.MODULE_image_path = CLstring[6];
        this.MODULE_size = float.Parse(CLstring[7]);
        this.MODULE_baseprice = float.Parse(CLstring[8]);
        this.MODULE_prefab_id = int.Parse(CLstring[9]);
        this.MODULE_ammo_type_id = int.Parse(CLstring[10]);
        this.MODULE_projectile_id = int.Parse(CLstring[11]);
        this.MODULE_is_stackable = bool.Parse(CLstring[12]);
        this.MODULE_cycle_rate = float.Parse(CLstring[13]);
        this.MODULE_turnspeed = float.Parse(CLstring[14]);
        this.MODULE_maxrange = float.Parse(CLstring[15]);
        string[] ECRstring = CLstring[16].Split('/');
        this.MODULE_minElevation = float.Parse(ECRstring[0]);
        this.MODULE_maxElevation = float.Parse(ECRstring[1]);
        this.MODULE_minRotation = float.Parse(ECRstring[2]);
        this.MODULE_maxRotation = float.Parse(ECRstring[3]);
        this.MODULE_mobility_modifer = 0.0f;
        if (this.MODULE_mobility != "") {
            string[] MECRstring = this.MODULE_mobility.Split('/');
            this.MODULE_minElevation = float.Parse(MECRstring[0]);
            this.MODULE_maxElevation = float.Parse(MECRstring[1]);
            this.MODULE_minRotation = float.Parse(MECRstring[2]);
            this.MODULE_maxRotation = float.Parse(MECRstring[3]);
            this.MODULE_mobility_modifer = float.Parse(MECRstring[4]);
        }
        this.MODULE_projectile_speed = float.Parse(CLstring[17]);
        this.MODULE_energy_use = float.Parse(CLstring[18]);
        this.MODULE_durability = float.Parse(CLstring[19]);
        this.MODULE_damage = float.Parse(CLstring[20]);
        this.MODULE_special_ability = CLstring[21];
        this.MODULE_description = CLstring[22];
        this.MODULE_is_active = false;
        this.MODULE_is_loading = false;
        this.MODULE_is_firing = false;
        this.MODULE_is_in_range = false;
        this.MODULE_is_locked_on = false;

        updateBuffs();
    }

    /// <summary>
    /// Runs each rendered frame. Crossing the cycle rate resets the timer and fires at once, so a
    /// cycle of 2 fires about every 2 game seconds while active; time past the threshold is
    /// dropped.
    /// </summary>
    public void Update() {
        if (this.MODULE_life >= this.MODULE_durability) {
            this.MODULE_is_active = false;
        }
        if (this.MODULE_is_active) {
            this.fire_timer += Time.deltaTime*GlobalVars.WORLD_OPTIONS_game_speed;
            if (this.fire_timer > this.MODULE_cycle_rate) {
                this.fire_timer = 0.0f;
                fireModule();
            }
        } else {
            // Turning the module off discards reload progress.
            this.fire_timer = 0.0f;
            this.MODULE_target = null;
        }
        if (this.MODULE_ui_btn != null) {
            this.MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
            this.MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
            this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = this.fire_timer;
            this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = this.MODULE_cycle_rate;
            this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = this.MODULE_life;
            // The loaded item follows the button, and its DBqty is reported back for display.
            this.MODULE_loaded_ammo_item = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_loaded_ammo_item;
            if (this.MODULE_loaded_ammo_item != null) {
                this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_ammo_qty = this.MODULE_loaded_ammo_item.DBqty;
            }
            // Needed again because the button sync just above may have re-enabled a worn module.
            // This switches both sides off and posts the notice.
            if (this.MODULE_is_active && this.MODULE_life >= this.MODULE_durability) {
                this.MODULE_is_active = false;
                this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
            }
        }
        // NPC ships try to reload every frame while nothing usable is loaded.
        if (this.MODULE_parent_ship.tag == "NPC_SHIP") {
            if (this.MODULE_loaded_ammo_item == null || this.MODULE_loaded_ammo_item.DBqty <= 0) {
                loadNPCAmmo();
            }
        }
    }

    /// <summary>
    /// Picks the first cargo entry of type Ammo whose subclass equals the ammo type id as text and
    /// whose quantity is above 0; for example, type 3 matches subclass "3". If none qualifies, the
    /// loaded item is left as it was.
    /// </summary>
    public void loadNPCAmmo() {
        string ammotype = this.MODULE_ammo_type_id.ToString();
        List<DATABASE_ITEM> POSSIBLE_AMMO_ITEM = new List<DATABASE_ITEM>();
        POSSIBLE_AMMO_ITEM.Clear();
        foreach (DATABASE_ITEM cargo in this.MODULE_parent_ship.GetComponent<NPC_SHIP>().NPC_cargo_inventory) {
            if (cargo.DBtype == "Ammo" && cargo.DBsubclass == ammotype) {
                POSSIBLE_AMMO_ITEM.Add(cargo);
            }
        }
        if (POSSIBLE_AMMO_ITEM.Count > 0) {
            foreach (DATABASE_ITEM ammo in POSSIBLE_AMMO_ITEM) {
                if (ammo.DBqty > 0) {
                    this.MODULE_loaded_ammo_item = ammo;
                    return;
                }
            }
        }
    }

    public void fireModule() {
        if (this.MODULE_parent_ship.tag == "SHIP") {
            // Player ships can activate on energy when nothing is loaded, or with a loaded item of
            // positive quantity regardless of energy.
            if ((this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy >= this.MODULE_energy_use && this.MODULE_loaded_ammo_item == null) ||
                (this.MODULE_loaded_ammo_item != null && this.MODULE_loaded_ammo_item.DBqty > 0)) {
                if (this.MODULE_loaded_ammo_item == null) {
                    this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= this.MODULE_energy_use;
                } else {
                    // Hands the loaded item's id and -1 to addToShipCargo.
                    this.MODULE_parent_ship.GetComponent<SHIP>().addToShipCargo(this.MODULE_loaded_ammo_item.DBid, -1);
                }
                // Random.Range with ints returns 1 to 99, so a chance of 10 wears the module on 9
                // of 99 activations.
                if (UnityEngine.Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage) {
                    this.MODULE_life += 1f;
                }
                foreach (ParticleSystem ps in this.blast_fx) {
                    ps.Play();
                }
                this.sound_fx_1.Play();
                // Caps the shield gain: shield 90, damage 25 and max 100 ends at 100.
                this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_shield += this.MODULE_damage;
                if (this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_shield > this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_max_shield) {
                    this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_shield = this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_max_shield;
                }
                GlobalVars.PLAYER_stats[41].STATpoints += 1;
            }
        }
        else if (this.MODULE_parent_ship.tag == "NPC_SHIP") {
            // Uses the same condition as the player branch, but every activation deducts energy
            // and neither the ammo item nor the wear counter is changed.
            if ((this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy >= this.MODULE_energy_use && this.MODULE_loaded_ammo_item == null) ||
                (this.MODULE_loaded_ammo_item != null && this.MODULE_loaded_ammo_item.DBqty > 0)) {
                this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= this.MODULE_energy_use;
                foreach (ParticleSystem ps in this.blast_fx) {
                    ps.Play();
                }
                this.sound_fx_1.spatialBlend = 1.0f - (GlobalVars.GAME_OPTIONS_3d_sound / 30f);
                this.sound_fx_1.Play();
                this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_shield += this.MODULE_damage;
                if (this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_shield > this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_max_shield) {
                    this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_shield = this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_max_shield;
                }
            }
        }
    }
    /// <summary>
    /// Recomputes from the raw record on each call. The general buff applies first, then the
    /// specific buffs multiply: energy use 10 with general 0.2 and energyuse 0.5 gives 10 * 0.8 *
    /// 0.5 = 4. No ship-level buffs apply, and NPC ships keep the values Start parsed.
    /// </summary>
    public void updateBuffs() {
        string[] CLstring = this.MODULE_raw_data.Split(';');
        if (this.MODULE_parent_ship.tag == "SHIP") {
            this.MODULE_energy_use = float.Parse(CLstring[18]) - float.Parse(CLstring[18]) * GlobalVars.PLAYER_buff_shield_active_general;
            this.MODULE_cycle_rate = float.Parse(CLstring[13]) - float.Parse(CLstring[13]) * GlobalVars.PLAYER_buff_shield_active_general;
            this.MODULE_damage = float.Parse(CLstring[20]) + float.Parse(CLstring[20]) * GlobalVars.PLAYER_buff_shield_active_general;
            this.MODULE_durability = float.Parse(CLstring[19]) + float.Parse(CLstring[19]) * GlobalVars.PLAYER_buff_shield_active_general;
            this.MODULE_energy_use -= this.MODULE_energy_use * GlobalVars.PLAYER_buff_shield_active_energyuse;
            this.MODULE_cycle_rate -= this.MODULE_cycle_rate * GlobalVars.PLAYER_buff_shield_active_cyclerate;
            this.MODULE_damage += this.MODULE_damage * GlobalVars.PLAYER_buff_shield_active_damage;
            this.MODULE_durability += this.MODULE_durability * GlobalVars.PLAYER_buff_shield_active_durability;
            // Floors keep cycle rate and energy use at 0.5 or more.
            if (this.MODULE_cycle_rate < 0.5f) {
                this.MODULE_cycle_rate = 0.5f;
            }
            if (this.MODULE_energy_use < 0.5f) {
                this.MODULE_energy_use = 0.5f;
            }
        }
    }
    /// <summary>
    /// Clears all wear so the module can be switched on again.
    /// </summary>
    public void repairModule() {
        this.MODULE_life = 0f;
    }
}
