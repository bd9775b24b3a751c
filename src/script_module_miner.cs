/*
 * Drives a turret-mounted mining beam on a ship. Start unpacks a semicolon-separated module record
 * into stats, and updateBuffs then scales those stats by player and ship bonuses when the parent
 * is tagged SHIP. Each FixedUpdate either aims at MODULE_target through Aim, which turns the
 * rotator via Rotate and the elevator via Elevate, or eases both joints back toward rest. Aim
 * calls fireTurret when the module is active, the barrel is within the lock-on angle and a raycast
 * along the barrel hits a RESOURCE or STAR object; fireTurret spends ship energy, spawns a beam
 * and plays the effects. Target, active state, timer and wear are mirrored with a
 * list_module_script on the UI button when one is set, while NPC parents choose target and
 * activation from their NPC_SHIP state.
 */
using UnityEngine;

public class script_module_miner : MonoBehaviour {

    public Transform target;      
    /// <summary>
    /// Yaw joint, turned about its local y by Rotate; its right axis is the normal of the plane Aim
    /// uses to pick the turn direction.
    /// </summary>
    public Transform rotator;   
    /// <summary>
    /// Pitch joint, turned about its local x by Elevate; its position and forward are the origin of
    /// the aiming raycast, the lock-on angle and each spawned beam.
    /// </summary>
    public Transform elevator;      
    public Transform turret_base; 
    public ParticleSystem[] blast_fx; 
    /// <summary>
    /// Set to intensity 5 on each shot and faded by 0.25 per FixedUpdate, so a flash lasts 20
    /// physics steps; its GameObject is also handed to the beam as BEAM_source.
    /// </summary>
    public Light light_fx;            
    public Animation gun_anime;       
    public  AudioSource sound_fx_1;

    // MODULE VARIABLES
    public string MODULE_raw_data;
    public GameObject MODULE_parent_ship;
    public GameObject MODULE_target; 
    public GameObject MODULE_ui_btn; 
    /// <summary>
    /// Optional override of five slash-separated numbers: min and max elevation, min and max
    /// rotation, then the mobility modifier. Start reads it once, so it must be set before Start;
    /// empty keeps the limits from the raw record.
    /// </summary>
    public string MODULE_mobility = "";
    public bool MODULE_is_active;
    public bool MODULE_is_loading;
    public bool MODULE_is_firing;
    public bool MODULE_is_in_range;
    public bool MODULE_is_locked_on;
    /// <summary>
    /// Wear counter rather than remaining health: it rises with damage and with firing, the module
    /// counts as broken once it reaches MODULE_durability, and repairModule returns it to zero.
    /// </summary>
    public float MODULE_life;
    /// <summary>
    /// Scaled game seconds since the last shot, capped at MODULE_cycle_rate; fireTurret only shoots
    /// once it has reached that cap.
    /// </summary>
    public float fire_timer;
    /// <summary>
    /// Ten percent of the angle in degrees between the barrel and the aim point, written near the
    /// end of each Aim call and read by the next call's lock-on test.
    /// </summary>
    public float MODULE_lockon_angle;
    public int MODULE_id;
    public int MODULE_level;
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
    /// <summary>
    /// Scratch values for fireTurret's lead calculation; they only hold meaning during a shot.
    /// </summary>
    float FIRETURRET_currentpower;
    float FIRETURRET_target_speed;
    float FIRETURRET_target_distance;
    float FIRETURRET_projectile_speed;
    float FIRETURRET_shot_accuracy;
    // NPC SHIPS SPECIFIC
    public int MODULE_slot_id;
    /// <summary>
    /// Fifth value of MODULE_mobility, or zero when that override is empty.
    /// </summary>
    public float MODULE_mobility_modifer;

    float tmp_intensity;
    Quaternion MODULE_start_rotator_rotation;
    Quaternion MODULE_start_elevator_rotation;
    #region public void SET... 
    /// <summary>
    /// Must be called before Start, which splits this string on ';'.
    /// </summary>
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
    /// Adds wear and caps it at MODULE_durability. Repeated hits therefore stop exactly at the
    /// broken threshold.
    /// </summary>
    public void SET_MODULE_takes_damage(float dmg) {
        MODULE_life += dmg;
        if (MODULE_life >= MODULE_durability) { MODULE_life = MODULE_durability; }
    }
    /// <summary>
    /// Writes the wear counter MODULE_life directly; MODULE_durability itself is left unchanged.
    /// </summary>
    public void SET_MODULE_durability(int life) {
        MODULE_life = life;
    }
    public void SET_MODULE_mobility(string mobility) {
        MODULE_mobility = mobility;
    }
    #endregion
    // Use this for initialization
    void Start () {
        MODULE_target = null;

        // Fields are read by fixed position 1 to 22, and index 0 is never read. A shorter record
        // throws IndexOutOfRangeException, and a non-numeric entry makes Parse throw, which stops
        // initialisation.
        string[] tmp_s = MODULE_raw_data.Split(';');
        MODULE_id = int.Parse(tmp_s[1]);
        MODULE_name = tmp_s[2];
        MODULE_type = tmp_s[3];
        MODULE_class = tmp_s[4];
        MODULE_subclass = tmp_s[5];
        MODULE_image_path = tmp_s[6];
        MODULE_size = float.Parse(tmp_s[7]);
        MODULE_baseprice = float.Parse(tmp_s[8]);
        MODULE_prefab_id = int.Parse(tmp_s[9]);
        MODULE_level = int.Parse(tmp_s[10]);
        MODULE_ammo_type_id = 6;
        MODULE_projectile_id = int.Parse(tmp_s[11]);
        MODULE_is_stackable = bool.Parse(tmp_s[12]);
        MODULE_cycle_rate = float.Parse(tmp_s[13]);
        MODULE_turnspeed = float.Parse(tmp_s[14]);
        MODULE_maxrange = float.Parse(tmp_s[15]);
        // Field 16 packs four slash-separated limits in the order min elevation, max elevation,
        // min rotation, max rotation, e.g. "0/60/-90/90".
        string[] tmp_ss = tmp_s[16].Split('/');
        MODULE_minElevation = float.Parse(tmp_ss[0]);
        MODULE_maxElevation = float.Parse(tmp_ss[1]);
        MODULE_minRotation = float.Parse(tmp_ss[2]);
        MODULE_maxRotation = float.Parse(tmp_ss[3]);
        MODULE_mobility_modifer = 0;
        // A non-empty mobility string replaces all four limits from field 16, so it needs at least
        // five slash-separated numbers.
        if (MODULE_mobility != "") {
            string[] tmp_mobile = MODULE_mobility.Split('/');
            MODULE_minElevation = float.Parse(tmp_mobile[0]);
            MODULE_maxElevation = float.Parse(tmp_mobile[1]);
            MODULE_minRotation = float.Parse(tmp_mobile[2]);
            MODULE_maxRotation = float.Parse(tmp_mobile[3]);
            MODULE_mobility_modifer = float.Parse(tmp_mobile[4]);
        }
        MODULE_projectile_speed = float.Parse(tmp_s[17]);
        MODULE_energy_use = float.Parse(tmp_s[18]);
        MODULE_durability = float.Parse(tmp_s[19]);
        MODULE_damage = float.Parse(tmp_s[20]);
        MODULE_special_ability = tmp_s[21];
        MODULE_description = tmp_s[22];

        MODULE_is_active = false;
        MODULE_is_loading = false;
        MODULE_is_firing = false;
        MODULE_is_in_range = false;
        MODULE_is_locked_on = false;

        MODULE_start_rotator_rotation = rotator.rotation;
        MODULE_start_elevator_rotation = elevator.rotation;

        // updateBuffs reads MODULE_parent_ship.tag, so SET_MODULE_parent_ship must run before
        // Start. For a SHIP parent it overwrites the range, energy use, cycle rate, damage and
        // durability parsed above.
        updateBuffs();

    }

    /// <summary>
    /// Runs every physics step. The target and active flags it sets near the end only take effect
    /// through Aim on the following step.
    /// </summary>
    public void FixedUpdate () {



        if (MODULE_target != null)   {

            Aim(MODULE_target.transform.position);

        } else {
            // With no target, each step moves the joints 2% of the way toward a pose whose rotator
            // y and elevator x quaternion components are zero. Quaternion.Lerp normalises its
            // result, so the hand-built quaternions need not be unit length.
            float step = 0.02f;
            rotator.localRotation = Quaternion.Lerp(rotator.localRotation, new Quaternion(rotator.localRotation.x, 0, rotator.localRotation.z, 1), step);
            elevator.localRotation = Quaternion.Lerp(elevator.localRotation, new Quaternion(0, elevator.localRotation.y, elevator.localRotation.z, 1), step);

        }

        // The intensity drops 0.25 per step and is clamped to 0..5, so a full-brightness flash
        // from fireTurret fades out over 20 steps.
        if (light_fx.intensity > 0)      {tmp_intensity = light_fx.intensity;tmp_intensity = Mathf.Clamp(tmp_intensity -= 0.25f, 0, 5);light_fx.intensity = tmp_intensity;}

        // The timer grows by deltaTime times game speed only while active and is capped at
        // MODULE_cycle_rate; going inactive resets it and clears the target. The UI button is read
        // after that reset, so its target and active flag win. Timer, cycle rate and wear are
        // pushed back to it for display. If an active module has reached its durability, it is
        // switched off on both sides and the repair notice is raised.
        if (MODULE_is_active)      {         fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;     }     else     {         fire_timer = 0;         MODULE_target = null;     }      if(fire_timer > MODULE_cycle_rate){           fire_timer = MODULE_cycle_rate;      }      if (MODULE_ui_btn != null)     {         MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;         MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;         MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;                 MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;         MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life;          if (MODULE_is_active && MODULE_life >= MODULE_durability){             MODULE_life = MODULE_durability;             MODULE_is_active = false;             MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;             PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");         }      }

        // NPC SHIPS AUTOMATICALLY TARGET THEIR SHIP'S TARGET
        if(MODULE_parent_ship.tag == "NPC_SHIP") {
            // For NPC parents the ship's own target replaces whatever was set above, and the early
            // returns skip the rest of the step.
            if (MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null) {
                MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;

                if (MODULE_target.tag == "RESOURCE" || MODULE_target.tag == "STAR") {

                    // Mining stays on only while the rounded-up cargo is below capacity, e.g.
                    // cargo 9.2 with max 10 gives ceil 10, which is not below 10, so the miner
                    // turns off.
                    if (Mathf.Ceil(MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_cargo) < MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_max_cargo) { 
                        MODULE_is_active = true;
                        return;
                    }

                }

                // Any other target tag leaves the miner idle even though MODULE_target is still
                // set, so the turret keeps tracking it.
                MODULE_is_active = false;
                return;

            } else {
                MODULE_is_active = false;
            }
        }



    }

    /// <summary>
    /// Fires when conditions allow, then steers the turret one step toward the aim point. Turn
    /// speed scales with how far off target the barrel is.
    /// </summary>
    public void Aim(Vector3 aimtarget) {

        // Plane through the rotator with its right axis as normal. The side of it the aim point
        // lies on decides whether yaw turns positive or negative.
        Plane zPlane = new Plane(rotator.right,rotator.position);
        Vector3 tmp_elev_direction = elevator.transform.TransformDirection(Vector3.forward);
        // Predict target movement 

            bool xx_can_hit_target = false;
            RaycastHit hit;
            // Only a direct hit on a RESOURCE or STAR object within MODULE_maxrange enables
            // leading and firing; a blocked ray or a miss leaves the raw target position as the
            // aim point.
            if (Physics.Raycast(elevator.transform.position, tmp_elev_direction, out hit, MODULE_maxrange)) {
                 if (hit.transform.gameObject.tag == "RESOURCE") {
                    xx_can_hit_target = true;
                } else if(hit.transform.gameObject.tag == "STAR"){
                    xx_can_hit_target = true;
                }else{
                    xx_can_hit_target = false;
                }
            }

            if (xx_can_hit_target) { 
                float XX_target_speed = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
                float XX_target_distance = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
                float XX_projectile_speed = MODULE_projectile_speed;
                // Lead distance is the flight time times the target's speed, e.g. distance 200,
                // projectile speed 100 and target speed 5 give 2 s × 5 = 10 units. This distance
                // is applied along the target's forward axis, not along its velocity.
                float XX_shot_accuracy = (XX_target_distance / XX_projectile_speed) * XX_target_speed;
    
                aimtarget = MODULE_target.transform.position + MODULE_target.transform.forward * XX_shot_accuracy;
            
                // This tests the value stored by the previous call: 2.25 is 0.1 × 22.5, so firing
                // needs the barrel within 22.5 degrees of last step's aim point.
                if (MODULE_lockon_angle < 2.25) {
                    if (MODULE_target.tag == "RESOURCE" || MODULE_target.tag == "STAR") {
                        MODULE_is_locked_on = true;
                        if (MODULE_is_active) {
                            fireTurret();
                        }
                    }
                } else {
                    MODULE_is_locked_on = false;
                }
            }
        // Get direction to target 
         
        Vector3 targetDirection = aimtarget - elevator.position;
         
        // Scaled angle becomes the turn rate, e.g. 5 degrees off gives 0.5, and anything from 10
        // degrees up is clamped to full speed 1.
        float lockon = 0.1f * Vector3.Angle(targetDirection, elevator.transform.forward);
        MODULE_lockon_angle = lockon;
        if (lockon > 1) { lockon = 1; }

        // Passing the signed rate lets Rotate move the shortest way toward the side of the plane
        // the aim point is on.
        if (zPlane.GetSide(aimtarget)) {
            Rotate(lockon);
        } else {
            Rotate(-lockon);
        }

        // Plane through the elevator with its up axis as normal; points above it pitch the barrel
        // one way and points below it the other.
        Plane xPlane = new Plane(elevator.up,elevator.position);
        if (xPlane.GetSide(aimtarget)) {
            Elevate(lockon);
        } else {
            Elevate(-lockon);
        }

    }

    /// <summary>
    /// Steps pitch by direction × turnspeed × scaled deltaTime, then keeps it within the elevation
    /// limits.
    /// </summary>
    public void Elevate(float direction) {

        // Negated because a positive Euler x tilts the barrel down in Unity, so a point above the
        // plane needs a negative pitch step.
        direction = Mathf.Clamp(-direction, -1f, 1f);
        float elevation = elevator.localEulerAngles.x;
        elevation = elevation + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        // Euler angles come back in 0..360, so e.g. 350 becomes -10 to make the clamp below work
        // with signed limits.
        if (elevation > 180) {
            elevation = elevation - 360;
        }

        // Limits are negated and swapped for the same reason as the direction, e.g. min 0 and max
        // 60 allow x from -60 to 0.
        elevation = Mathf.Clamp(elevation, -MODULE_maxElevation, -MODULE_minElevation);
        elevator.localEulerAngles = new Vector3(elevation, elevator.localEulerAngles.y, elevator.localEulerAngles.z );
    }
     
    /// <summary>
    /// Steps yaw by direction × turnspeed × scaled deltaTime. It clamps only when rotation limits
    /// are given.
    /// </summary>
    public void Rotate (float direction) { 
         
        direction = Mathf.Clamp(direction, -1f, 1f);
        float rotation = rotator.localEulerAngles.y;
         
        rotation = rotation + direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
         
        // Maps 0..360 to a signed angle so that e.g. 300 becomes -60 before clamping.
        if (rotation > 180) {
            rotation = rotation - 360;
        }

        // Both limits at zero mean the rotator may turn freely all the way round; any non-zero
        // limit enables the clamp.
        if ((Mathf.Abs(MODULE_minRotation) + Mathf.Abs(MODULE_maxRotation)) > 0) {
            rotation = Mathf.Clamp(rotation, MODULE_minRotation, MODULE_maxRotation);
        }

        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, rotation ,rotator.localEulerAngles.z ); 
    }

    /// <summary>
    /// Called from Aim each locked-on step while active. The early returns drop the shot before any
    /// energy is spent.
    /// </summary>
    public void fireTurret() {

        if (MODULE_parent_ship.tag == "NPC_SHIP") {
            if (MODULE_target != null) {
                if (MODULE_target.tag == "RESOURCE" && MODULE_target.GetComponent<RESOURCE>().MISSION_obj) {
                    return;
                }
            }
        }

        // A worn-out module never fires, even when the UI still reports it active.
        if (MODULE_life >= MODULE_durability) {
            return;
        }

        // Only RESOURCE and STAR objects are valid mining targets.
        if (MODULE_target == null || (MODULE_target.tag != "RESOURCE" && MODULE_target.tag != "STAR")) {
            return;
        }

        if (MODULE_target != null) {
            if (MODULE_target.tag == "RESOURCE" && MODULE_target.GetComponent<RESOURCE>().RESOURCE_type == "Salvage" && MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) {
                return;
            }
        }

        // Parents tagged neither SHIP nor NPC_SHIP get a fixed 10000 energy budget and are never
        // charged for shots.
        FIRETURRET_currentpower = 10000;
        // A shot needs a full cycle timer and enough energy. Player ships pay energy and, when
        // Random.Range(1, 100) (1 to 99) falls below the damage chance, gain one point of wear.
        // The beam spawns at the barrel, is aimed with the same lead as Aim and receives target,
        // level, harvest amount and source. Later layer tests override earlier ones, so law beats
        // raider, which beats merc. Its lifetime is flight time to max range plus (3 − game
        // speed), e.g. 300 / 100 + 2 = 5 s at speed 1. The timer restarts at a random 0 to 0.1 s.
        if (MODULE_parent_ship.tag == "SHIP")     {         FIRETURRET_currentpower = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;     }     if (MODULE_parent_ship.tag == "NPC_SHIP") { FIRETURRET_currentpower = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy; }      if (fire_timer >= MODULE_cycle_rate && FIRETURRET_currentpower >= MODULE_energy_use)     {          if (MODULE_parent_ship.tag == "SHIP")         {             MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= MODULE_energy_use;              if (Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage) { MODULE_life++; }         }         if (MODULE_parent_ship.tag == "NPC_SHIP")         {             MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= MODULE_energy_use;         }          GameObject ammo = Instantiate(GlobalPrefabs.ITEM_ammo[MODULE_projectile_id]);          ammo.transform.position = new Vector3(elevator.position.x, elevator.position.y, elevator.position.z);          ammo.transform.rotation = new Quaternion(elevator.rotation.x, elevator.rotation.y, elevator.rotation.z, elevator.rotation.w);          FIRETURRET_target_speed = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;         FIRETURRET_target_distance = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);         FIRETURRET_projectile_speed = MODULE_projectile_speed;         FIRETURRET_shot_accuracy = (FIRETURRET_target_distance / FIRETURRET_projectile_speed) * FIRETURRET_target_speed;          ammo.transform.LookAt(MODULE_target.transform.position + MODULE_target.transform.forward * FIRETURRET_shot_accuracy);         ammo.GetComponent<Rigidbody>().velocity = ammo.transform.forward * MODULE_projectile_speed;         ammo.GetComponent<script_miner_a>().BEAM_target = MODULE_target;         ammo.GetComponent<script_miner_a>().BEAM_level = MODULE_level;          ammo.GetComponent<script_miner_a>().BEAM_source = light_fx.gameObject;         ammo.GetComponent<script_miner_a>().AMMO_from_ship = MODULE_parent_ship;         ammo.GetComponent<script_miner_a>().BEAM_harvest = MODULE_damage;          ammo.GetComponent<script_miner_a>().MODULE_ui_btn = MODULE_ui_btn;         ammo.GetComponent<script_miner_a>().MODULE_special_ability = MODULE_special_ability;          int tmp_layer = 0;         if (MODULE_parent_ship.tag == "SHIP") { tmp_layer = 14; }         if (MODULE_parent_ship.tag == "NPC_SHIP") { tmp_layer = 15; }         if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) { tmp_layer = 17; }         if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_raider) { tmp_layer = 19; }         if (MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_law) { tmp_layer = 21; }          ammo.transform.Find("invisible bullet").GetComponent<BoxCollider>().gameObject.layer = tmp_layer;          Destroy(ammo, (MODULE_maxrange / MODULE_projectile_speed) + (3 - GlobalVars.WORLD_OPTIONS_game_speed));          fire_timer = Random.Range(0f, 0.1f);                  foreach (ParticleSystem item in blast_fx) { item.Play(); }          light_fx.intensity = 5;         gun_anime.Play();          sound_fx_1.spatialBlend = 1 - (GlobalVars.GAME_OPTIONS_3d_sound / 30);         sound_fx_1.Play();         if (MODULE_parent_ship.tag == "SHIP") { GlobalVars.PLAYER_stats[10].STATpoints++; }     } 
    }

    /// <summary>
    /// Recomputes stats from the raw record, not from current values, so calling it again after
    /// bonuses change does not compound them. NPC and other parents keep the unscaled values from
    /// Start.
    /// </summary>
    public void updateBuffs() {

        // 0 buff_miner_general
        // 1 buff_miner_range
        // 2 buff_miner_energyuse
        // 3 buff_miner_cyclerate
        // 4 buff_miner_damage
        // 5 buff_miner_durability
        string[] tmp_s = MODULE_raw_data.Split(';');

        // Three layers apply in turn: the general miner bonus, the player's per-stat bonuses, then
        // the ship's own bonuses, which have no durability term. Range, damage and durability
        // grow; energy use and cycle rate shrink. For example, cycle 4 with general 0.1 gives 3.6,
        // cyclerate 0.25 gives 2.7 and ship speed 0.5 gives 1.35. Cycle rate and energy use are
        // floored at 0.5.
        if (MODULE_parent_ship.tag == "SHIP")     {         MODULE_maxrange = float.Parse(tmp_s[15]) + (float.Parse(tmp_s[15]) * (GlobalVars.PLAYER_buff_miner_general));         MODULE_energy_use = float.Parse(tmp_s[18]) - (float.Parse(tmp_s[18]) * (GlobalVars.PLAYER_buff_miner_general));         MODULE_cycle_rate = float.Parse(tmp_s[13]) - (float.Parse(tmp_s[13]) * (GlobalVars.PLAYER_buff_miner_general));         MODULE_damage = float.Parse(tmp_s[20]) + (float.Parse(tmp_s[20]) * (GlobalVars.PLAYER_buff_miner_general));         MODULE_durability = float.Parse(tmp_s[19]) + (float.Parse(tmp_s[19]) * (GlobalVars.PLAYER_buff_miner_general));          MODULE_maxrange = MODULE_maxrange + (MODULE_maxrange * (GlobalVars.PLAYER_buff_miner_range));         MODULE_energy_use = MODULE_energy_use - (MODULE_energy_use * (GlobalVars.PLAYER_buff_miner_energyuse));         MODULE_cycle_rate = MODULE_cycle_rate - (MODULE_cycle_rate * (GlobalVars.PLAYER_buff_miner_cyclerate));         MODULE_damage = MODULE_damage + (MODULE_damage * (GlobalVars.PLAYER_buff_miner_damage));         MODULE_durability = MODULE_durability + (MODULE_durability * (GlobalVars.PLAYER_buff_miner_durability));          MODULE_maxrange = MODULE_maxrange + (MODULE_maxrange * (MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_miner_range));         MODULE_energy_use = MODULE_energy_use - (MODULE_energy_use * (MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_miner_energy));         MODULE_cycle_rate = MODULE_cycle_rate - (MODULE_cycle_rate * (MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_miner_speed));         MODULE_damage = MODULE_damage + (MODULE_damage * (MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_miner_strength));          if (MODULE_cycle_rate < 0.5f) { MODULE_cycle_rate = 0.5f; }         if (MODULE_energy_use < 0.5f) { MODULE_energy_use = 0.5f; }     } 
    }

    /// <summary>
    /// Resets wear so the durability checks in FixedUpdate and fireTurret pass again.
    /// </summary>
    public void repairModule() {
        MODULE_life = 0;
    }

}
