/*
 * Drives one salvage turret mounted on a ship. Start parses a semicolon-separated item record into
 * the MODULE_ fields and applies player buffs. FixedUpdate then runs every physics step to aim,
 * advance the reload timer and sync state. Aim turns the rotator (yaw) and elevator (pitch) toward
 * the target. When the barrel raycast hits a RESOURCE, Aim leads the target and calls fireTurret,
 * which spawns a beam projectile only for Salvage resources once the timer is full and the parent
 * ship has enough energy. Player turrets take target and on/off state from their UI button; NPC
 * turrets follow the ship's SHIP_target.
 */
using System;
using System.Linq;
using UnityEngine;

public class script_module_salvager : MonoBehaviour {
    public Transform target;
    public Transform rotator;
    public Transform elevator;
    public Transform turret_base;
    public ParticleSystem[] blast_fx;
    public Light light_fx;
    public Animation gun_anime;
    public AudioSource sound_fx_1;
    /// <summary>
    /// Optional override of the turret's arc as five slash-separated numbers: min and max
    /// elevation, min and max rotation, then the mobility modifier. The empty default makes Start
    /// keep the four limits from field 16 of the raw record and leave the modifier at 0.
    /// </summary>
    public string MODULE_mobility = "";
    /// <summary>
    /// Semicolon-separated item record read by Start and again by updateBuffs. Index 0 is never
    /// read, and indexes 1 to 22 must all be present or the array access throws.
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
    /// Accumulated wear, not remaining health. Firing and SET_MODULE_takes_damage raise it,
    /// repairModule resets it to 0, and the module is switched off whenever it is at or above
    /// MODULE_durability.
    /// </summary>
    public float MODULE_life;
    /// <summary>
    /// Reload progress in game-speed-scaled seconds. FixedUpdate caps it at MODULE_cycle_rate, so
    /// it waits at full until a shot resets it to 0.
    /// </summary>
    public float fire_timer;
    /// <summary>
    /// A tenth of the angle in degrees between barrel and aim point. Aim stores it, and the next
    /// Aim call reads it for the lock-on test.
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
    private float tmp_intensity;

    /// <summary>
    /// Must be called before Start runs, since Start splits this string and would throw on null.
    /// </summary>
    public void SET_MODULE_raw_data(string M_raw_data) {
        this.MODULE_raw_data = M_raw_data;
    }

    /// <summary>
    /// Also needed before Start, because updateBuffs and FixedUpdate read the parent's tag.
    /// </summary>
    public void SET_MODULE_parent_ship(GameObject M_parent_ship) {
        this.MODULE_parent_ship = M_parent_ship;
    }

    public void SET_MODULE_ui_btn(GameObject M_ui_btn) {
        this.MODULE_ui_btn = M_ui_btn;
    }

    /// <summary>
    /// Adds wear and caps it at durability, so life 8, durability 10 and dmg 5 ends at 10, not 13.
    /// The sign of dmg is not checked, so a negative value lowers the wear.
    /// </summary>
    public void SET_MODULE_takes_damage(float dmg) {
        this.MODULE_life += dmg;
        if (this.MODULE_life >= this.MODULE_durability) {
            this.MODULE_life = this.MODULE_durability;
        }
    }

    /// <summary>
    /// Despite the name, this sets the wear counter MODULE_life directly, widening the int to
    /// float.
    /// </summary>
    public void SET_MODULE_durability(int life) {
        this.MODULE_life = life;
    }

    /// <summary>
    /// Only takes effect if called before Start, which is the only place this string is parsed.
    /// </summary>
    public void SET_MODULE_mobility(string mobility) {
        this.MODULE_mobility = mobility;
    }

    void Start() {
        this.MODULE_target = null;
        // int.Parse and float.Parse follow the current culture and throw on malformed text, which
        // stops Start and leaves the remaining fields at their defaults.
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
        // Index 10 of the record is not read; the ammo type is set to 6 regardless of the record.
        this.MODULE_ammo_type_id = 6;
        this.MODULE_projectile_id = int.Parse(CLstring[11]);
        this.MODULE_is_stackable = bool.Parse(CLstring[12]);
        this.MODULE_cycle_rate = float.Parse(CLstring[13]);
        this.MODULE_turnspeed = float.Parse(CLstring[14]);
        this.MODULE_maxrange = float.Parse(CLstring[15]);
        // Field 16 holds four slash-separated limits in the order min elevation, max elevation,
        // min rotation, max rotation.
        string[] ECRstring = CLstring[16].Split('/');
        this.MODULE_minElevation = float.Parse(ECRstring[0]);
        this.MODULE_maxElevation = float.Parse(ECRstring[1]);
        this.MODULE_minRotation = float.Parse(ECRstring[2]);
        this.MODULE_maxRotation = float.Parse(ECRstring[3]);
        this.MODULE_mobility_modifer = 0.0f;
        // When present, the override replaces all four limits and needs a fifth part for the
        // mobility modifier; fewer parts throw.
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

        // Runs last because, for player ships, it overwrites the cycle rate, range, energy use,
        // damage and durability parsed above.
        updateBuffs();
    }

    /// <summary>
    /// Steps run in this order: wear check, aim or return to rest, light fade, reload timer, UI
    /// sync, then NPC control. The UI and NPC blocks set target and active state at the end, so the
    /// aim and timer code acts on values left by the previous step.
    /// </summary>
    public void FixedUpdate() {
        if (this.MODULE_life >= this.MODULE_durability) {
            this.MODULE_is_active = false;
        }
        if (this.MODULE_target != null) {
            Aim(this.MODULE_target.transform.position);
        } else {
            // With no target, each step eases the rotator 2% of the way toward a quaternion with
            // its y component zeroed and w at 1, turning the turret back toward its rest yaw.
            this.rotator.localRotation = Quaternion.Lerp(this.rotator.localRotation, new Quaternion(this.rotator.localRotation.x, 0.0f, this.rotator.localRotation.z, 1f), 0.02f);
            // Same return-to-rest for pitch, zeroing the elevator's x component.
            this.elevator.localRotation = Quaternion.Lerp(this.elevator.localRotation, new Quaternion(0.0f, this.elevator.localRotation.y, this.elevator.localRotation.z, 1f), 0.02f);
        }
        // The light fades by 0.25 each frame down to 0. For example, intensity 5 becomes 4.75.
        if (this.light_fx.intensity > 0.0) {
            this.tmp_intensity = this.light_fx.intensity;
            this.tmp_intensity = Mathf.Clamp(this.tmp_intensity - 0.25f, 0.0f, 5f);
            this.light_fx.intensity = this.tmp_intensity;
        }
        // Inactive modules lose reload progress, so reactivating starts a full cycle. The target
        // is cleared too, though the UI or NPC blocks below can set it again in the same step.
        if (this.MODULE_is_active) {
            // In FixedUpdate, Time.deltaTime is the fixed step, so scaling by game speed counts
            // the cycle in game time: a 0.02 step at speed 2 adds 0.04.
            this.fire_timer += (Time.deltaTime*GlobalVars.WORLD_OPTIONS_game_speed);
        } else {
            this.fire_timer = 0.0f;
            this.MODULE_target = null;
        }
        // Holds the timer at the cycle rate so fireTurret's readiness test stays true until a shot
        // resets it. Excess time is discarded rather than carried into the next cycle.
        if (this.fire_timer > this.MODULE_cycle_rate) {
            this.fire_timer = this.MODULE_cycle_rate;
        }
        // The button's list_module_script supplies target and on/off state, and receives timer,
        // cycle rate and wear for display.
        if (this.MODULE_ui_btn != null) {
            this.MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
            this.MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
            this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = this.fire_timer;
            this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = this.MODULE_cycle_rate;
            this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = this.MODULE_life;
            // Needed again because the button sync just above may have re-enabled a worn module.
            // This turns both sides off and posts the repair notice each time the button is
            // switched on while worn out.
            if (this.MODULE_is_active && this.MODULE_life >= this.MODULE_durability) {
                this.MODULE_is_active = false;
                this.MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
            }
        }
        // NPC ships drive the turret from the ship's own target: active when that target is tagged
        // RESOURCE, off when there is none. A non-resource target leaves the previous active state
        // unchanged.
        if (this.MODULE_parent_ship.tag == "NPC_SHIP") {
            if (this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null) {
                this.MODULE_target = this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;
                if (this.MODULE_target.tag == "RESOURCE") {
                    this.MODULE_is_active = true;
                }
            } else {
                this.MODULE_is_active = false;
            }
        }
    }

    /// <summary>
    /// Both planes pass through the turret pivots, so GetSide tells which way to turn. When the
    /// barrel ray hits a RESOURCE, aimtarget is replaced by a led position before steering.
    /// </summary>
    public void Aim(Vector3 aimtarget) {
        Plane ObliquePlaneX = new Plane(this.rotator.right, this.rotator.position);
        Vector3 ray_forward = this.elevator.transform.TransformDirection(Vector3.forward);
        bool ray_collision_check = false;
        // Casts along the elevator's forward up to MODULE_maxrange. Only a hit on an object tagged
        // RESOURCE enables leading and firing, and that object need not be MODULE_target itself.
        if (Physics.Raycast(this.elevator.transform.position, ray_forward, out RaycastHit hit, this.MODULE_maxrange)) {
            if (hit.transform.gameObject.tag == "RESOURCE") {
                ray_collision_check = true;
            } else {
                ray_collision_check = false;
            }
        }
        if (ray_collision_check == true) {
            // Lead is travel time times target speed along the target's forward: 100 units from
            // the parent ship, projectile speed 50 and target speed 10 give 100 / 50 * 10 = 20
            // units ahead. The target must have a Rigidbody.
            float target_speed = this.MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
            float parentship_distance = Vector3.Distance(this.MODULE_parent_ship.transform.position, this.MODULE_target.transform.position);
            float temp1 = this.MODULE_projectile_speed;
            float temp2 = parentship_distance / temp1 * target_speed;
            aimtarget = this.MODULE_target.transform.position + this.MODULE_target.transform.forward * temp2;
            // Reads the lock-on angle stored by the previous Aim call; 2.25 corresponds to 22.5
            // degrees. fireTurret still applies its own target, timer and energy checks.
            if (this.MODULE_lockon_angle < 2.25) {
                this.MODULE_is_locked_on = true;
                fireTurret();
            } else {
                this.MODULE_is_locked_on = false;
            }
        }
        Vector3 local_target = aimtarget - this.elevator.position;
        // The scaled angle doubles as turn rate. Five degrees gives 0.5, and 15 degrees gives 1.5,
        // clamped to full speed 1, so the turret slows as it closes in.
        float angle = 0.1f * Vector3.Angle(local_target, this.elevator.transform.forward);
        this.MODULE_lockon_angle = angle;
        if (angle > 1f) {
            angle = 1f;
        }
        // True when aimtarget lies on the side the rotator's right vector points to, which gives a
        // positive yaw input.
        if (ObliquePlaneX.GetSide(aimtarget)) {
            Rotate(angle);
        } else {
            Rotate(-angle);
        }
        Plane ObliquePlaneY = new Plane(this.elevator.up, this.elevator.position);
        // A target above the elevator's up plane gives a positive input, which Elevate negates
        // because positive local x rotation pitches the barrel down.
        if (ObliquePlaneY.GetSide(aimtarget)) {
            Elevate(angle);
        } else {
            Elevate(-angle);
        }
    }

    /// <summary>
    /// Each step moves by direction times MODULE_turnspeed times scaled delta time, so turnspeed is
    /// degrees per game second at full input.
    /// </summary>
    public void Elevate(float direction) {
        direction = Mathf.Clamp(-direction, -1f, 1f);
        float tempAngle = this.elevator.localEulerAngles.x + direction*this.MODULE_turnspeed * (Time.deltaTime*GlobalVars.WORLD_OPTIONS_game_speed);
        // Euler x is read in 0 to 360, so values above 180 are shifted to keep clamping
        // continuous; for example, 350 becomes -10.
        if (tempAngle > 180.0f) {
            tempAngle -= 360.0f;
        }
        // The limits are negated for the same pitch convention: minElevation -10 and maxElevation
        // 60 give a range of -60 to 10.
        tempAngle = Mathf.Clamp(tempAngle, -this.MODULE_maxElevation, -MODULE_minElevation);
        this.elevator.localEulerAngles = new Vector3(tempAngle, this.elevator.localEulerAngles.y, this.elevator.localEulerAngles.z);
    }

    public void Rotate(float direction) {
        direction = Mathf.Clamp(direction, -1f, 1f);
        float tempAngle = this.rotator.localEulerAngles.y + direction*this.MODULE_turnspeed * (Time.deltaTime*GlobalVars.WORLD_OPTIONS_game_speed);
        if (tempAngle > 180.0f) {
            tempAngle -= 360.0f;
        }
        // When both rotation limits are 0, yaw is left unclamped and the turret can turn fully.
        // Otherwise yaw is held between min and max, such as -90 to 90.
        if (Mathf.Abs(this.MODULE_minRotation) + Mathf.Abs(this.MODULE_maxRotation) > 0.0f) {
            tempAngle = Mathf.Clamp(tempAngle, this.MODULE_minRotation, this.MODULE_maxRotation);
        }
        this.rotator.localEulerAngles = new Vector3(this.rotator.localEulerAngles.x, tempAngle, this.rotator.localEulerAngles.z); 
    }

    /// <summary>
    /// A shot needs all of these: a target exists, it is tagged RESOURCE, its RESOURCE_type is
    /// "Salvage", the timer is full, and the parent has at least MODULE_energy_use energy.
    /// </summary>
    public void fireTurret() {
        if (this.MODULE_target != null) {
            if (this.MODULE_target.tag == "RESOURCE") {
                if (this.MODULE_target.GetComponent<RESOURCE>().RESOURCE_type == "Salvage") {
                    // Parents tagged neither SHIP nor NPC_SHIP count as having 10000 energy and
                    // pay nothing.
                    float parentshipenergy = 10000f;
                    if (this.MODULE_parent_ship.tag == "SHIP") {
                        parentshipenergy = this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
                    }
                    if (this.MODULE_parent_ship.tag == "NPC_SHIP") {
                        parentshipenergy = this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
                    }
                    if (fire_timer >= MODULE_cycle_rate && parentshipenergy >= MODULE_energy_use) {
                        if (this.MODULE_parent_ship.tag == "SHIP") {
                            this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= this.MODULE_energy_use;
                            // Random.Range with ints excludes the upper bound and returns 1 to 99,
                            // so a chance setting of 10 wears the module on 9 of 99 shots. Only
                            // player ships apply wear here.
                            if (UnityEngine.Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage) {
                                this.MODULE_life += 1f;
                            }
                        }
                        if (this.MODULE_parent_ship.tag == "NPC_SHIP") {
                            this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= this.MODULE_energy_use;
                        }
                        GameObject bullet = (GameObject)Instantiate(GlobalPrefabs.ITEM_ammo[this.MODULE_projectile_id]);
                        bullet.transform.position = this.elevator.position;
                        bullet.transform.rotation = this.elevator.rotation;
                        float target_speed = this.MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
                        float parentship_distance = Vector3.Distance(this.MODULE_parent_ship.transform.position, this.MODULE_target.transform.position);
                        float temp1 = this.MODULE_projectile_speed;
                        float temp2 = parentship_distance / temp1 * target_speed;
                        // Aims the beam at the same led point as Aim, recomputed from current
                        // positions.
                        bullet.transform.LookAt(this.MODULE_target.transform.position + this.MODULE_target.transform.forward * temp2, Vector3.up);
                        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * this.MODULE_projectile_speed;
                        // The projectile's script_salvager_a receives the target, the light object
                        // as beam source, the firing ship, and MODULE_damage as harvest amount.
                        bullet.GetComponent<script_salvager_a>().BEAM_target = this.MODULE_target;
                        bullet.GetComponent<script_salvager_a>().BEAM_source = this.light_fx.gameObject;
                        bullet.GetComponent<script_salvager_a>().AMMO_from_ship = this.MODULE_parent_ship;
                        bullet.GetComponent<script_salvager_a>().BEAM_harvest = this.MODULE_damage;

                        // Later checks override earlier ones, so an NPC flagged law gets 21 even
                        // if it is also raider or merc. A parent with neither tag stays on layer
                        // 0.
                        int bullet_layer = 0;
                        if (this.MODULE_parent_ship.tag == "SHIP") {
                            bullet_layer = 14;
                        }
                        if (this.MODULE_parent_ship.tag == "NPC_SHIP") {
                            bullet_layer = 15;
                        }
                        if (this.MODULE_parent_ship.tag == "NPC_SHIP" && this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) {
                            bullet_layer = 17;
                        }
                        if (this.MODULE_parent_ship.tag == "NPC_SHIP" && this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_raider) {
                            bullet_layer = 19;
                        }
                        if (this.MODULE_parent_ship.tag == "NPC_SHIP" && this.MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_law) {
                            bullet_layer = 21;
                        }
                        // The layer goes on the child named "invisible bullet"; the prefab must
                        // contain that child with a BoxCollider.
                        bullet.transform.Find("invisible bullet").GetComponent<BoxCollider>().gameObject.layer = bullet_layer;
                        // Removes the projectile after 4 seconds. Resetting the timer starts the
                        // next reload cycle.
                        Destroy(bullet, 4.0f);
                        this.fire_timer = 0.0f;
                        foreach (ParticleSystem ps in this.blast_fx) {
                            ps.Play();
                        }
                        this.light_fx.intensity = 5f;
                        this.gun_anime.Play();
                        // A 3D sound setting of 15 gives spatialBlend 1 - 15 / 30 = 0.5.
                        this.sound_fx_1.spatialBlend = 1.0f - (GlobalVars.GAME_OPTIONS_3d_sound / 30f);
                        this.sound_fx_1.Play();
                        if (this.MODULE_parent_ship.tag == "SHIP") {
                            GlobalVars.PLAYER_stats[6].STATpoints += 1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recomputes from the raw record on each call, so calling it again after buffs change does not
    /// compound. Buffs apply multiplicatively: general, then per-stat player buffs, then ship
    /// buffs. A base cycle of 4 with general 0.1, cyclerate 0.25 and ship speed 0.5 becomes 4 * 0.9
    /// * 0.75 * 0.5 = 1.35. NPC ships keep the values Start parsed.
    /// </summary>
    public void updateBuffs() {
        string[] CLstring = this.MODULE_raw_data.Split(';');
        if (this.MODULE_parent_ship.tag == "SHIP") {
            this.MODULE_maxrange = float.Parse(CLstring[15]) + float.Parse(CLstring[15]) * GlobalVars.PLAYER_buff_salvager_general;
            this.MODULE_energy_use = float.Parse(CLstring[18]) - float.Parse(CLstring[18]) * GlobalVars.PLAYER_buff_salvager_general;
            this.MODULE_cycle_rate = float.Parse(CLstring[13]) - float.Parse(CLstring[13]) * GlobalVars.PLAYER_buff_salvager_general;
            this.MODULE_damage = float.Parse(CLstring[20]) + float.Parse(CLstring[20]) * GlobalVars.PLAYER_buff_salvager_general;
            this.MODULE_durability = float.Parse(CLstring[19]) + float.Parse(CLstring[19]) * GlobalVars.PLAYER_buff_salvager_general;
            this.MODULE_maxrange += this.MODULE_maxrange * GlobalVars.PLAYER_buff_salvager_range;
            this.MODULE_energy_use -= this.MODULE_energy_use * GlobalVars.PLAYER_buff_salvager_energyuse;
            this.MODULE_cycle_rate -= this.MODULE_cycle_rate * GlobalVars.PLAYER_buff_salvager_cyclerate;
            this.MODULE_damage += this.MODULE_damage * GlobalVars.PLAYER_buff_salvager_damage;
            this.MODULE_durability += this.MODULE_durability * GlobalVars.PLAYER_buff_salvager_durability;
            this.MODULE_maxrange += this.MODULE_maxrange * this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_salvager_range;
            this.MODULE_energy_use -= this.MODULE_energy_use * this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_salvager_energy;
            this.MODULE_cycle_rate -= this.MODULE_cycle_rate * this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_salvager_speed;
            this.MODULE_damage += this.MODULE_damage * this.MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_salvager_strength;
            // These floors keep cycle rate and energy use at 0.5 or more even when reductions
            // reach 100%. Range, damage and durability have no cap.
            if (this.MODULE_cycle_rate < 0.5f) {
                this.MODULE_cycle_rate = 0.5f;
            }
            if (this.MODULE_energy_use < 0.5f) {
                this.MODULE_energy_use = 0.5f;
            }
        }
    }

    /// <summary>
    /// Clears all wear, after which the UI button can reactivate the module without triggering the
    /// repair notice.
    /// </summary>
    public void repairModule() {
        this.MODULE_life = 0f;
    }
}
