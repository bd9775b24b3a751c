/*
 * Drives a missile-launcher turret mounted on the player's ship, an NPC ship or a structure. It
 * parses a semicolon-separated record into stats, turns a yaw rotator and a pitch elevator toward
 * a lead point ahead of the target, and fires timed salvos of missiles using cargo ammo. The
 * setters must run before Start, because Start parses MODULE_raw_data and MODULE_mobility and
 * updateBuffs reads the parent's tag. Each frame, Update syncs with the UI button or takes its
 * target from the owning NPC ship or structure. Aim then turns the turret and, once locked on,
 * starts the fireTurretSequence coroutine. MODULE_life counts wear upward, and reaching
 * MODULE_durability disables the module until repairModule clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO.Compression;

public class script_module_launcher : MonoBehaviour {
    public Transform target;
    public Transform rotator;
    public Transform elevator;
    public Transform turret_base;
    public Transform missile_tube;
    public Light light_fx;
    /// <summary>
    /// Spawn points for one salvo, indexed by missile number; fireTurretSequence indexes up to
    /// MODULE_num_missiles - 1 here, so it needs at least that many entries.
    /// </summary>
    public GameObject[] launcher_tubes;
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
    /// Wear counter that grows from 0; Update switches the module off once it reaches
    /// MODULE_durability.
    /// </summary>
    public float MODULE_life;
    /// <summary>
    /// Seconds (scaled by game speed) since the last salvo, capped at MODULE_cycle_rate, so a full
    /// timer means the module is ready to fire.
    /// </summary>
    public float fire_timer;
    public string MODULE_mobility = "";

    public List<DATABASE_ITEM> compatible_ammo = new List<DATABASE_ITEM>();

    public void SET_MODULE_raw_data(string M_raw_data) {
        MODULE_raw_data = M_raw_data;
    }

    public void SET_MODULE_parent_ship(GameObject M_parent_ship) {
        MODULE_parent_ship = M_parent_ship;
    }

    public void SET_MODULE_ui_btn(GameObject M_ui_btn) {
        MODULE_ui_btn = M_ui_btn;
    }

    public void SET_MODULE_takes_damage(float dmg) {
        // Damage raises the wear counter rather than lowering a health value, and the counter is
        // capped at MODULE_durability, e.g. durability 20, life 18, dmg 5 gives 20, which Update
        // treats as broken.
        MODULE_life += dmg;
        if (MODULE_life >= MODULE_durability) {
            MODULE_life = MODULE_durability;
        }
    }

    public void SET_MODULE_durability(int life) {
        // Writes the value to the wear counter MODULE_life, not to MODULE_durability, which only
        // Start and updateBuffs set.
        MODULE_life = life;
    }

    public void SET_MODULE_mobility(string mobility) {
        MODULE_mobility = mobility;
    }

    /// <summary>
    /// Last frame's 0.1 × aim-error angle in degrees, written by Aim and read by Aim on the next
    /// frame to decide lock-on.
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
    public DATABASE_ITEM MODULE_loaded_ammo_item;
    public bool MODULE_ammo_empty;
    public bool MODULE_is_launching;
    public int MODULE_loaded_ammo_qty;
    public int MODULE_num_missiles;
    public int MODULE_slot_id;
    public float MODULE_mobility_modifer;

    public void Start() {
        MODULE_target = null;

        // Fields are 0-based and index 0 is skipped, so the record needs at least 23 fields; a
        // missing field or a non-numeric value in a parsed field throws here.
        string[] tmp = MODULE_raw_data.Split(';');

        MODULE_id = int.Parse(tmp[1]);
        MODULE_name = tmp[2];
        MODULE_type = tmp[3];
        MODULE_class = tmp[4];
        MODULE_subclass = tmp[5];
        MODULE_image_path = tmp[6];
        MODULE_size = float.Parse(tmp[7]);
        MODULE_baseprice = float.Parse(tmp[8]);
        MODULE_prefab_id = int.Parse(tmp[9]);
        // Field 10 is not read; the ammo type is fixed at 3, and loadNPCAmmo compares its text "3"
        // with each cargo item's DBsubclass.
        MODULE_ammo_type_id = 3;
        MODULE_projectile_id = int.Parse(tmp[11]);
        MODULE_is_stackable = bool.Parse(tmp[12]);
        MODULE_cycle_rate = float.Parse(tmp[13]);
        MODULE_turnspeed = float.Parse(tmp[14]);
        MODULE_maxrange = float.Parse(tmp[15]);

        // Field 16 holds four slash-separated limits in degrees: min/max elevation, then min/max
        // rotation.
        string[] range_array = tmp[16].Split('/');
        MODULE_minElevation = float.Parse(range_array[0]);
        MODULE_maxElevation = float.Parse(range_array[1]);
        MODULE_minRotation = float.Parse(range_array[2]);
        MODULE_maxRotation = float.Parse(range_array[3]);
        MODULE_mobility_modifer = 0f;
        // A non-empty mobility string replaces all four limits and adds a fifth value, the
        // mobility modifier, so it needs five slash-separated numbers.
        if (MODULE_mobility != "") {
            string[] mob_array = MODULE_mobility.Split('/');
            MODULE_minElevation = float.Parse(mob_array[0]);
            MODULE_maxElevation = float.Parse(mob_array[1]);
            MODULE_minRotation = float.Parse(mob_array[2]);
            MODULE_maxRotation = float.Parse(mob_array[3]);
            MODULE_mobility_modifer = float.Parse(mob_array[4]);
        }

        MODULE_projectile_speed = float.Parse(tmp[17]);
        MODULE_energy_use = float.Parse(tmp[18]);
        MODULE_durability = float.Parse(tmp[19]);
        MODULE_damage = float.Parse(tmp[20]);
        MODULE_special_ability = tmp[21];
        MODULE_description = tmp[22];

        MODULE_is_active = false;
        MODULE_is_loading = false;
        MODULE_is_firing = false;
        MODULE_is_in_range = false;
        MODULE_is_locked_on = false;

        MODULE_is_launching = false;

        // Only the first comma-separated part of the special ability is used, as the number of
        // missiles per salvo.
        string[] tmp_special = MODULE_special_ability.Split(',');
        MODULE_num_missiles = int.Parse(tmp_special[0]);
        // Runs last so the buffed stats overwrite the raw range, energy use, cycle rate, damage
        // and durability parsed above.
        updateBuffs();
    }

    public void Update() {
        // Worn-out modules are switched off at the start of each frame, although the UI and owner
        // checks below can set the flag again in the same frame.
        if (MODULE_life >= MODULE_durability) {
            MODULE_is_active = false;
        }

        if (MODULE_target != null) {
            Aim(MODULE_target.transform.position);
        } else {
            // With no target, the turret eases about 2% per frame back toward zero yaw and zero
            // pitch.
            rotator.localRotation = Quaternion.Lerp(rotator.localRotation, new Quaternion(rotator.localRotation.x, 0f, rotator.localRotation.z, 1f), 0.02f);
            elevator.localRotation = Quaternion.Lerp(elevator.localRotation, new Quaternion(0f, elevator.localRotation.y, elevator.localRotation.z, 1f), 0.02f);
        }

        // The light fades by 0.25 each frame, kept within 0..5, e.g. 5 becomes 4.75.
        if (light_fx.intensity > 0) {
            tmp_intensity = light_fx.intensity;
            tmp_intensity = Mathf.Clamp((tmp_intensity -= 0.25f), 0, 5f);
            light_fx.intensity = tmp_intensity;
        }

        if (MODULE_is_active) {
            // The timer only advances while active; an inactive module restarts its cycle from
            // zero and drops its target.
            fire_timer += (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
        } else {
            fire_timer = 0f;
            MODULE_target = null;
        }
        if (fire_timer > MODULE_cycle_rate) {
            fire_timer = MODULE_cycle_rate;
        }

        // Player modules take their target, active flag and loaded ammo from the button's
        // list_module_script and push timer, cycle rate, wear and ammo count back for display,
        // overriding the values set earlier in this frame.
        if (MODULE_ui_btn != null) {
            MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
            MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
            MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life;

            MODULE_loaded_ammo_item = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_loaded_ammo_item;
            if (MODULE_loaded_ammo_item != null) {
                MODULE_ui_btn.GetComponent<list_module_script>().MODULE_ammo_qty = MODULE_loaded_ammo_item.DBqty;
            }

            // Clearing the button's flag as well keeps the module off on later frames, so the
            // repair notice is posted once each time the player activates a worn-out module.
            if (MODULE_is_active && MODULE_life >= MODULE_durability) {
                MODULE_is_active = false;
                MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
            }
        }

        // Owned by an NPC ship, the module follows the ship's target, reloads when its ammo item
        // is missing or used up, and only activates while the ship is attacking and the target is
        // not a resource.
        if (MODULE_parent_ship.tag == "NPC_SHIP") {
            if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null) {
                MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;

                if (MODULE_loaded_ammo_item == null || MODULE_loaded_ammo_item.DBqty <= 0) {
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

        // Structures follow the same pattern as NPC ships, but activate whenever they have a
        // non-resource target, with no attacking check.
        if (MODULE_parent_ship.tag == "STRUCTURE") {
            if (MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target != null) {
                MODULE_target = MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_target;

                if (MODULE_loaded_ammo_item == null || MODULE_loaded_ammo_item.DBqty <= 0) {
                    loadNPCAmmo();
                }

                if (MODULE_target.tag != "RESOURCE") {
                    MODULE_is_active = true;
                }
            } else {
                MODULE_is_active = false;
            }
        }
    }

    public void loadNPCAmmo() {
        // The flag is raised before searching and lowered only when a stocked item is found, so it
        // also decides whether a later call searches again.
        if (MODULE_ammo_empty == false) {
            MODULE_ammo_empty = true;
            string asubclass = MODULE_ammo_type_id.ToString();
            compatible_ammo.Clear();
            if (MODULE_parent_ship.tag == "NPC_SHIP") {
                foreach (DATABASE_ITEM DB_ITEM in MODULE_parent_ship.GetComponent<NPC_SHIP>().NPC_cargo_inventory) {
                    // Ammo matches only when its DBtype is "Ammo" and its DBsubclass equals the
                    // module's ammo type as text.
                    if (DB_ITEM.DBtype == "Ammo" && DB_ITEM.DBsubclass == asubclass) {
                        compatible_ammo.Add(DB_ITEM);
                    }
                }
            } else if (MODULE_parent_ship.tag == "STRUCTURE") {
                foreach (DATABASE_ITEM DB_ITEM in MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory) {
                    if (DB_ITEM.DBtype == "Ammo" && DB_ITEM.DBsubclass == asubclass) {
                        compatible_ammo.Add(DB_ITEM);
                    }
                }
            }

            if (compatible_ammo.Count > 0) {
                foreach (DATABASE_ITEM DB_ITEM in compatible_ammo) {
                    // The first compatible item in cargo order with quantity above zero becomes
                    // the loaded ammo; empty stacks are skipped.
                    if (DB_ITEM.DBqty > 0) {
                        MODULE_loaded_ammo_item = DB_ITEM;
                        MODULE_ammo_empty = false;
                        break;
                    }
                }
            }
        }
    }

    public void Aim(Vector3 aimtarget) {
        // Outside max range, no lead is added, aimtarget stays the passed-in position, and
        // MODULE_is_locked_on keeps its last value.
        if (Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position) < MODULE_maxrange) {
            float target_speed = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
            float target_distance = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
            float projectileSpeed = MODULE_projectile_speed;
            // Despite the name, this is a lead distance: travel time times target speed, e.g. 200
            // units away, projectile speed 50, target speed 10 gives 4 s × 10 = 40 units ahead
            // along the target's forward axis.
            float time_2_target = (target_distance / projectileSpeed) * target_speed;

            aimtarget = (MODULE_target.transform.position + (MODULE_target.transform.forward * time_2_target));
            // Reads last frame's value, so lock-on needs an aim error under 2 degrees (0.1 × 2 =
            // 0.2); a salvo starts only if none is already running.
            if (MODULE_lockon_angle < 0.2f) {
                MODULE_is_locked_on = true;
                if (MODULE_is_launching == false) {
                    fireTurret();
                }
            } else {
                MODULE_is_locked_on = false;
            }
        }

        Vector3 moveTo = aimtarget - elevator.position;
        // The turn rate is proportional to the aim error and capped at 1 below, e.g. 5 degrees
        // gives 0.5, and anything from 10 degrees up gives full speed.
        float rotate_speed = 0.1f * Vector3.Angle(moveTo, elevator.transform.forward);
        MODULE_lockon_angle = rotate_speed;

        if (rotate_speed > 1f) {
            rotate_speed = 1f;
        }

        // The plane through the rotator with its right axis as normal splits the space into left
        // and right, and the side of the aim point sets the yaw direction.
        Plane rotationplane = new Plane(rotator.right, rotator.position);

        if (rotationplane.GetSide(aimtarget)) {
            Rotate(rotate_speed);
        } else {
            Rotate(-rotate_speed);
        }

        // The same test against the elevator's up axis decides whether to pitch up or down.
        Plane elevationplane = new Plane(elevator.up, elevator.position);

        if (elevationplane.GetSide(aimtarget)) {
            Elevate(rotate_speed);
        } else {
            Elevate(-rotate_speed);
        }
    }

    public void Elevate(float direction) {
        // The input is negated because a positive local X angle pitches the elevator down.
        direction = Mathf.Clamp(-direction, -1f, 1f);

        float NewElevate = elevator.localEulerAngles.x + (direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed));

        // Euler angles come back in 0..360, so values past 180 are mapped to negative, e.g. 350
        // becomes -10, before clamping.
        if (NewElevate > 180) {
            NewElevate -= 360;
        }
        // The bounds are negated for the same reason, e.g. min -5 and max 60 clamp the X angle to
        // -60..5.
        NewElevate = Mathf.Clamp(NewElevate, -MODULE_maxElevation, -MODULE_minElevation);

        elevator.localEulerAngles = new Vector3(NewElevate, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
    }

    public void Rotate(float direction) {
        direction = Mathf.Clamp(direction, -1f, 1f);

        float NewRotate = rotator.localEulerAngles.y + (direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed));

        if (NewRotate > 180) {
            NewRotate -= 360;
        }
        // When both rotation limits are zero, the clamp is skipped and the turret can yaw freely
        // all the way round.
        if (Mathf.Abs(MODULE_minRotation) + Mathf.Abs(MODULE_maxRotation) > 0) {
            NewRotate = Mathf.Clamp(NewRotate, MODULE_minRotation, MODULE_maxRotation);
        }

        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, NewRotate, rotator.localEulerAngles.z);
    }

    public void fireTurret() {
        // The flag is set before the coroutine starts, and it stops Aim from starting a second
        // salvo until the sequence clears it at its end.
        MODULE_is_launching = true;
        StartCoroutine(fireTurretSequence());
    }


    private float tmp_intensity;

    IEnumerator fireTurretSequence() {
        bool allowed = false;
        // Each rule below can only grant permission, so firing is allowed if any one of them
        // matches; with no owner or no target, nothing is allowed.
        if (MODULE_parent_ship != null && MODULE_target != null) {
            if (MODULE_parent_ship.tag == "SHIP" && MODULE_target.tag == "NPC_SHIP") {
                // The player ship may fire at hostile or raider NPC ships, or at any NPC ship when
                // the player ship's friendly-fire option is on.
                if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
                    allowed = true; // SHIP vs HOSTILE NPC SHIPS
                }
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_target.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) {
                if (MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_hostile || MODULE_target.GetComponent<NPC_SHIP>().SHIP_is_raider || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
                    allowed = true; // MERC NPC vs HOSTILE NPC SHIPS
                }
            }
            // A non-merc NPC ship passes this check against any target.
            if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc == false) {
                allowed = true; // NON-MERC NPC vs ALL TARGETS
            }
            if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
                if (MODULE_target.tag == "STATION" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
                    allowed = true; // SHIP / MERC NPC vs NPC STATION
                }
            }
            if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
                if (MODULE_target.tag == "STRUCTURE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
                    allowed = true; // SHIP / MERC NPC vs NPC STRUCTURE
                }
            }
            if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
                if (MODULE_target.tag == "CRATE" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire) {
                    allowed = true; // SHIP / MERC NPC vs NPC CRATE
                }
            }
            if (MODULE_parent_ship.tag == "SHIP" || (MODULE_parent_ship.tag == "NPC_SHIP")) {
                if (MODULE_target.tag == "STRUCTURE" && MODULE_target.GetComponent<STRUCTURE>().STRUCTURE_is_raider) {
                    allowed = true; // NPC vs NPC RAIDER STRUCTURE
                }
            }
            // A structure passes this check against any target.
            if (MODULE_parent_ship.tag == "STRUCTURE") {
                allowed = true; // STRUCTURE vs EVERYONE
            }
        }

        if (allowed) {
            // Structures keep this default, so their power points are not compared with energy use
            // before firing, though they are deducted below.
            float tmp_ship_energy = 10000f;
            if (MODULE_parent_ship.tag == "SHIP") {
                tmp_ship_energy = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
            }
            if (MODULE_parent_ship.tag == "NPC_SHIP") {
                tmp_ship_energy = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
            }

            if (fire_timer >= MODULE_cycle_rate &&
                tmp_ship_energy >= MODULE_energy_use &&
                MODULE_loaded_ammo_item != null && MODULE_loaded_ammo_item.DBqty > 0) {

                int missiles_available = MODULE_num_missiles;
                // A salvo is limited by stock, e.g. 4 missiles per salvo with 3 in cargo fires 3.
                if (MODULE_num_missiles > MODULE_loaded_ammo_item.DBqty) {
                    missiles_available = MODULE_loaded_ammo_item.DBqty;
                }

                if (MODULE_parent_ship.tag == "SHIP") {
                    // Random.Range with ints excludes 100 and returns 1..99, so a chance option of
                    // 10 adds one point of wear on 9 out of 99 player shots.
                    if (UnityEngine.Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage) {
                        MODULE_life += 1;
                    }
                    MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= MODULE_energy_use;

                    // Energy and ammo for the whole salvo are deducted before any missile spawns;
                    // the loop below skips a missile if the target is gone by then.
                    MODULE_parent_ship.GetComponent<SHIP>().addToShipCargo(MODULE_loaded_ammo_item.DBid, -missiles_available); // decrement ammo

                    GlobalVars.PLAYER_stats[4].STATpoints += 1;
                } else if (MODULE_parent_ship.tag == "NPC_SHIP") {
                    MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= MODULE_energy_use;

                    MODULE_parent_ship.GetComponent<NPC_SHIP>().addToShipCargo(MODULE_loaded_ammo_item.DBid, -missiles_available); // decrement ammo
                } else if (MODULE_parent_ship.tag == "STRUCTURE") {
                    MODULE_parent_ship.GetComponent<STRUCTURE>().STRUCTURE_power_points -= MODULE_energy_use;

                    MODULE_parent_ship.GetComponent<STRUCTURE>().addToCargo(MODULE_loaded_ammo_item.DBid, -missiles_available); // decrement ammo
                }


                // Missiles spawn one tube at a time, 0.25 real seconds apart; this delay does not
                // use the game speed.
                for (int num_missiles = 0; num_missiles < missiles_available; num_missiles++) {
                    if (MODULE_target != null) {
                        int mslprefab = MODULE_loaded_ammo_item.DBprefab_id;

                        // The projectile prefab comes from the loaded ammo item, not from
                        // MODULE_projectile_id.
                        GameObject projectile = (GameObject)Instantiate(GlobalPrefabs.ITEM_ammo[mslprefab]);
                        projectile.transform.position = launcher_tubes[num_missiles].transform.position;
                        projectile.transform.rotation = missile_tube.rotation;

                        projectile.GetComponent<script_missile_a>().MISSILE_target = MODULE_target;
                        projectile.GetComponent<script_missile_a>().MISSILE_thrust = MODULE_projectile_speed;
                        projectile.GetComponent<script_missile_a>().MISSILE_damage = MODULE_damage;
                        projectile.GetComponent<script_missile_a>().MISSILE_owner = MODULE_parent_ship;
                        projectile.GetComponent<Rigidbody>().velocity = projectile.transform.forward * MODULE_projectile_speed;
                        projectile.GetComponent<script_missile_a>().AMMO_id = MODULE_loaded_ammo_item.DBid;

                        int tmp_layer = 0;
                        // The projectile layer follows the owner type, and later checks override
                        // earlier ones, so a merc NPC flagged as raider ends on 19.
                        if (MODULE_parent_ship.tag == "SHIP") {
                            tmp_layer = 14;
                        }

                        if (MODULE_parent_ship.tag == "NPC_SHIP") {
                            tmp_layer = 15;
                        }

                        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) {
                            tmp_layer = 17;
                        }

                        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_raider) {
                            tmp_layer = 19;
                        }

                        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_law) {
                            tmp_layer = 21;
                        }

                        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_a) {
                            tmp_layer = 21;
                        }

                        if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_b) {
                            tmp_layer = 31;
                        }

                        if (MODULE_parent_ship.tag == "STRUCTURE") {
                            tmp_layer = 29;
                        }

                        projectile.GetComponent<BoxCollider>().gameObject.layer = tmp_layer;

                        yield return new WaitForSeconds(0.25f);
                        // Each tube's blast effect plays after its missile's delay; missiles
                        // beyond the length of blast_fx launch without one.
                        if (num_missiles < blast_fx.Length) {
                            blast_fx[num_missiles].Play();
                        }
                    }
                }

                fire_timer = 0f;

                // The flash starts at 5 and fades in Update by 0.25 per frame, reaching 0 after 20
                // frames.
                light_fx.intensity = 5f;
                // Maps the 3D-sound option onto spatial blend, e.g. 0 gives fully 3D (1), 15 gives
                // 0.5, and 30 gives fully 2D.
                sound_fx_1.spatialBlend = 1 - (GlobalVars.GAME_OPTIONS_3d_sound / 30f);
                sound_fx_1.Play();
            } // end fire timer
        }
        // Reached on every path, including when firing was not allowed or the module was not
        // ready, so Aim can try again on the next lock-on.
        MODULE_is_launching = false;
    }

    public void updateBuffs() {
        // Stats are rebuilt from the raw record on every call, so calling this again does not
        // stack buffs.
        string[] tmp = MODULE_raw_data.Split(';');

        if (MODULE_parent_ship.tag == "SHIP") {
            // For the player, the general buff, then the stat-specific player buff, then the ship
            // buff are applied in turn, e.g. range 100 with 0.1 general and 0.2 range buffs gives
            // 110, then 132.
            MODULE_maxrange = float.Parse(tmp[15]) + (float.Parse(tmp[15]) * GlobalVars.PLAYER_buff_launcher_general);
            MODULE_energy_use = float.Parse(tmp[18]) - (float.Parse(tmp[18]) * GlobalVars.PLAYER_buff_launcher_general);
            MODULE_cycle_rate = float.Parse(tmp[13]) - (float.Parse(tmp[13]) * GlobalVars.PLAYER_buff_launcher_general);
            MODULE_damage = float.Parse(tmp[20]) + (float.Parse(tmp[20]) * GlobalVars.PLAYER_buff_launcher_general);
            MODULE_durability = float.Parse(tmp[19]) + (float.Parse(tmp[19]) * GlobalVars.PLAYER_buff_launcher_general);

            MODULE_maxrange += (MODULE_maxrange * GlobalVars.PLAYER_buff_launcher_range);
            MODULE_energy_use -= (MODULE_energy_use * GlobalVars.PLAYER_buff_launcher_energyuse);
            MODULE_cycle_rate -= (MODULE_cycle_rate * GlobalVars.PLAYER_buff_launcher_cyclerate);
            MODULE_damage += (MODULE_damage * GlobalVars.PLAYER_buff_launcher_damage);
            MODULE_durability += (MODULE_durability * GlobalVars.PLAYER_buff_launcher_durability);

            // Ship buffs cover range, energy, cycle rate and damage only; durability gets player
            // buffs only.
            MODULE_maxrange += (MODULE_maxrange * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_missile_range);
            MODULE_energy_use -= (MODULE_energy_use * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_missile_energy);
            MODULE_cycle_rate -= (MODULE_cycle_rate * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_missile_speed);
            MODULE_damage += (MODULE_damage * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_missile_strength);
        }

        if (MODULE_parent_ship.tag == "STRUCTURE") {
            // Structures use fixed multipliers: range ×6, energy use ×0.25, cycle rate ×0.5,
            // damage ×16, durability ×21; NPC ships keep the values parsed in Start.
            MODULE_maxrange = float.Parse(tmp[15]) + (float.Parse(tmp[15]) * 5f);
            MODULE_energy_use = float.Parse(tmp[18]) - (float.Parse(tmp[18]) * 0.75f);
            MODULE_cycle_rate = float.Parse(tmp[13]) - (float.Parse(tmp[13]) * 0.5f);
            MODULE_damage = float.Parse(tmp[20]) + (float.Parse(tmp[20]) * 15f);
            MODULE_durability = float.Parse(tmp[19]) + (float.Parse(tmp[19]) * 20f);
        }

        // The floors keep large buffs from pushing the cycle rate or energy use below 0.5, or to
        // zero or below.
        if (MODULE_cycle_rate < 0.5f) {
            MODULE_cycle_rate = 0.5f;
        }

        if (MODULE_energy_use < 0.5f) {
            MODULE_energy_use = 0.5f;
        }
    }

    public void repairModule() {
        // Clearing wear lets Update and the UI keep the module active again.
        MODULE_life = 0f;
    }
}
