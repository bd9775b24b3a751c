/*
 * Runs one tractor-beam turret on a player or NPC ship. Start parses a semicolon-separated item
 * record into stats, and Update settles the target and on/off state. Aim turns the rotator and
 * elevator toward a lead point and calls fireTurret when aligned, and fireTurret spends energy and
 * spawns a beam. The SET_ methods must run before Start, because Start parses MODULE_raw_data,
 * reads MODULE_mobility and calls updateBuffs, which reads the parent ship's tag. MODULE_life
 * counts wear upward from 0, and reaching MODULE_durability switches the module off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class script_module_tractor : MonoBehaviour {
  
  public Transform target;
  public Transform rotator;
  public Transform elevator;
  public Transform turret_base;
  public ParticleSystem[] blast_fx;
  public Light light_fx;
  public Animation gun_anime;
  public AudioSource sound_fx_1;
  
  public string MODULE_mobility = "";
  public string MODULE_raw_data;
  public GameObject MODULE_parent_ship;
  public GameObject MODULE_target;
  public GameObject MODULE_ui_btn;
  public bool     MODULE_is_active;
  public bool     MODULE_is_loading;
  public bool     MODULE_is_firing;
  public bool     MODULE_is_in_range;
  public bool     MODULE_is_locked_on;
  public float    MODULE_life;
  
  public float fire_timer;
  public float MODULE_lockon_angle;
  
  // --------------------

  public int    MODULE_id;
  public string MODULE_name; 
  public string MODULE_type; 
  public string MODULE_class; 
  public string MODULE_subclass;
  public string MODULE_image_path;
  public float  MODULE_size; 
  public float  MODULE_baseprice; 
  public int    MODULE_prefab_id;
  public int    MODULE_ammo_type_id;
  public int    MODULE_projectile_id;
  public bool   MODULE_is_stackable;
  public float  MODULE_cycle_rate;
  public float  MODULE_turnspeed;
  public float  MODULE_maxrange;
  public float  MODULE_minElevation;
  public float  MODULE_maxElevation;
  public float  MODULE_minRotation;
  public float  MODULE_maxRotation;
  public float  MODULE_projectile_speed;
  public float  MODULE_energy_use;
  public float  MODULE_durability;
  public float  MODULE_damage;
  public string MODULE_special_ability;
  public string MODULE_description;
  public int    MODULE_slot_id;
  public float MODULE_mobility_modifer;
  
  public GameObject last_fired_shot;
  
  Quaternion MODULE_start_rotator_rotation;
  Quaternion MODULE_start_elevator_rotation;
  
  float tmp_intensity;
  
  // --------------------
  
  public void SET_MODULE_raw_data(string M_raw_data) { 
    MODULE_raw_data = M_raw_data;
  }
  
  // --------------------
  
  public void SET_MODULE_parent_ship(GameObject M_parent_ship) {
    MODULE_parent_ship = M_parent_ship;
  }
  
  // --------------------
  
  public void SET_MODULE_ui_btn(GameObject M_ui_btn) {
    MODULE_ui_btn = M_ui_btn;
  }
  
  // --------------------
  
  public void SET_MODULE_takes_damage(float dmg) {
    // Damage adds to wear and is capped at durability: with durability 100 and wear 95, a hit of
    // 10 leaves wear at 100, which disables the module in Update.
    MODULE_life += dmg;
    if(MODULE_life >= MODULE_durability) { MODULE_life = MODULE_durability; }
  }
  
  // --------------------
  public void SET_MODULE_durability(int life) {
    // This sets the wear value, not the durability limit; repairModule does the same with 0.
    MODULE_life = life;
  }
  
  // --------------------
  
  public void SET_MODULE_mobility(string mobility) {
    // Read in Start as five '/' parts: four angle limits that replace the item's own, then a
    // modifier.
    MODULE_mobility = mobility;
  }
  
  // --------------------

  void Start () { 
    
    MODULE_target = null;
    // --------------------
    
    char[] delimiterChars = { ';' };
    string raw_data = MODULE_raw_data;
    
    // Index 0 is not read and fields 1 to 22 map straight to indices, so the record needs at least
    // 23 parts.
    string[] item_data = raw_data.Split(delimiterChars);
    
    /*
      1  "id": "10001",
      2  "name": "Al-20f Aggro Wrecker",
      3  "type": "module",
      4  "class": "weapon",
      5  "subclass": "tractorbeam",
      6  "image": "10001.png",
      7  "size": "10",
      8  "basePrice": "30000",
      9  "prefab_id": "0",
      10 "ammo_type_id": "0",
      11 "projectile_id": "0",
      12 "stackable": "false",
      13 "cycle_rate": "1.0",
      14 "turnspeed": "5",
      15 "maxrange": "30",
      16 "minElevation/maxElevation/minRotation/maxRotation": "0.0/15/-90/90",
      17 "projectile_speed": "15",
      18 "energy_use": "1",
      19 "durability": "100",
      20 "damage": "100",
      21 "special_ability": "",
      22 "description": "a"
    */
    MODULE_id                = int.Parse(item_data[1]);
    MODULE_name              = item_data[2];
    MODULE_type              = item_data[3];
    MODULE_class             = item_data[4];
    MODULE_subclass          = item_data[5];
    MODULE_image_path        = item_data[6];
    MODULE_size              = float.Parse(item_data[7]);
    MODULE_baseprice         = float.Parse(item_data[8]);
    MODULE_prefab_id         = int.Parse(item_data[9]);
    // The ammo type is fixed at 6 and is not read from field 10.
    MODULE_ammo_type_id      = 6;
    MODULE_projectile_id     = int.Parse(item_data[11]);
    MODULE_is_stackable      = bool.Parse(item_data[12]);
    MODULE_cycle_rate        = float.Parse(item_data[13]);
    MODULE_turnspeed         = float.Parse(item_data[14]);
    MODULE_maxrange          = float.Parse(item_data[15]);
    char[] delimiterChars2 = { '/' };
    // Field 16 holds four '/' values in the order min elevation, max elevation, min rotation, max
    // rotation, for example 0.0/15/-90/90.
    string[] angle_data = item_data[16].Split(delimiterChars2);
    MODULE_minElevation      = float.Parse(angle_data[0]);
    MODULE_maxElevation      = float.Parse(angle_data[1]);
    MODULE_minRotation       = float.Parse(angle_data[2]);
    MODULE_maxRotation       = float.Parse(angle_data[3]);
    
    MODULE_mobility_modifer = 0.0f;
    // An empty mobility string keeps the item's limits and a zero modifier. A non-empty one needs
    // five numeric parts or parsing throws.
    if(MODULE_mobility != "") {
      string[] mobility_data = MODULE_mobility.Split(delimiterChars2);
      MODULE_minElevation      = float.Parse(mobility_data[0]);
      MODULE_maxElevation      = float.Parse(mobility_data[1]);
      MODULE_minRotation       = float.Parse(mobility_data[2]);
      MODULE_maxRotation       = float.Parse(mobility_data[3]);
      MODULE_mobility_modifer  = float.Parse(mobility_data[4]);
    }
    
    MODULE_projectile_speed  = float.Parse(item_data[17]);
    MODULE_energy_use        = float.Parse(item_data[18]);
    MODULE_durability        = float.Parse(item_data[19]);
    MODULE_damage            = float.Parse(item_data[20]);
    MODULE_special_ability   = item_data[21];
    MODULE_description       = item_data[22];
      
    MODULE_is_active = false;
    MODULE_is_loading = false;
    MODULE_is_firing = false;
    MODULE_is_in_range = false;
    MODULE_is_locked_on = false;
    MODULE_start_rotator_rotation  = rotator.rotation;
    MODULE_start_elevator_rotation = elevator.rotation;
    
    // Buffs run last, so for the player ship they overwrite the range, energy, cycle rate, damage
    // and durability parsed above.
    updateBuffs();
  }
  
  // ===========================================================================
  
  void Update () {
    
    // --------------------
    
    if(MODULE_parent_ship.tag == "SHIP") {
      // This reads the global player ship, not MODULE_parent_ship. While docked, the turret is
      // forced off and its yaw snapped to 0.
      if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station) {
        MODULE_is_active = false;
        rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, 0f, rotator.localEulerAngles.z);
      }
    }
    
    if(MODULE_life >= MODULE_durability) {
      MODULE_is_active = false;
    }
    
    if(MODULE_target != null) {
      Aim(MODULE_target.transform.position);
    } else {
      // With no target, yaw and pitch ease about 2% per frame toward zero, and Quaternion.Lerp
      // normalises the blend.
      rotator.localRotation     = Quaternion.Lerp(rotator.localRotation,     new Quaternion(rotator.localRotation.x,     0f, rotator.localRotation.z,     1f), 0.02f);
      elevator.localRotation    = Quaternion.Lerp(elevator.localRotation,    new Quaternion(0f, elevator.localRotation.y,    elevator.localRotation.z,    1f), 0.02f);
    }
    
    if(light_fx.intensity > 0){
      tmp_intensity = light_fx.intensity;
      // The muzzle light fades by 0.25 each frame: intensity 5 becomes 4.75, and it stops at 0.
      tmp_intensity = Mathf.Clamp(tmp_intensity -= 0.25f, 0f, 5f);
      light_fx.intensity = tmp_intensity;
    }
    
    // The timer builds only while active and is capped at one cycle, so a turret that waited
    // longer fires as soon as it locks on rather than storing several shots.
    if(MODULE_is_active) {
      fire_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
    } else {
      fire_timer = 0.0f;
      MODULE_target = null;
    }
    
    // --------------------
    if(fire_timer > MODULE_cycle_rate) {
      fire_timer = MODULE_cycle_rate;
    }
    // --------------------
    
    // --------------------
    
    if(MODULE_ui_btn != null) {
      // The button is the source of target and active state and overrides the values set above.
      // Timer, cycle rate and wear flow back to it for display.
      MODULE_target = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_target;
      MODULE_is_active = MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active;
      MODULE_ui_btn.GetComponent<list_module_script>().MODULE_fire_timer = fire_timer;
      MODULE_ui_btn.GetComponent<list_module_script>().MODULE_cycle_rate = MODULE_cycle_rate;
      MODULE_ui_btn.GetComponent<list_module_script>().MODULE_life = MODULE_life;
      // Wear reaching durability turns off both the module and its button. The notice appears
      // once, because this condition needs the module still active.
      if(MODULE_is_active && MODULE_life >= MODULE_durability) {
        MODULE_is_active = false;
        MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("repair_needed.png", "Module Needs Repairs.", "This module has sustained heavy damage from repetetive use. It requires repairs at the station garage before it can be used or removed.");
      }
    }
    
    // --------------------
    
    if(MODULE_parent_ship.tag == "NPC_SHIP") {
      // NPC modules follow the ship's target and stay active unless the target is tagged RESOURCE.
      // This block runs last, so its choice is what holds at the end of the frame.
      if(MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target != null) {
        MODULE_target = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_target;
        // --------------------
        if(MODULE_target.tag != "RESOURCE") {
          MODULE_is_active = true;
        }
      } else {
        MODULE_is_active = false;
      }
    }
    
  }
  
  // ===========================================================================
  
  public void Aim (Vector3 aimtarget) {
    
    // Calculates the target elevation and turret radius angles
    Plane rotator_plane = new Plane(rotator.right, rotator.position);
    
    // Get the tagret positions vecotr and curret forward vector
    
    if(Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position) < MODULE_maxrange) {
      
      // Locking and firing happen only within MODULE_maxrange of the parent ship. Out of range,
      // the turret still turns toward the raw target position.
      float speed  = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
      float dist   = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
      float pspeed = MODULE_projectile_speed;
      // Lead distance is travel time times target speed. At 30 units, with beam speed 15 and
      // target speed 10, the aim point moves 20 units along the target's forward axis. The target
      // must have a Rigidbody.
      float time   = (dist / pspeed) * speed;
      
      aimtarget = MODULE_target.transform.position + (MODULE_target.transform.forward) * time;
    
      // MODULE_lockon_angle is still the previous call's value here, because it is updated below,
      // so the lock uses last frame's error.
      if(MODULE_lockon_angle < 0.1f) {
        MODULE_is_locked_on = true;
        fireTurret();
      } else {
        MODULE_is_locked_on = false;
        if(last_fired_shot != null) {
          // Losing alignment releases the hold of the most recent beam.
          last_fired_shot.GetComponent<script_tractor_a>().BEAM_lock = false;
        }
      }
    }
    
    Vector3 v = aimtarget - elevator.position;
    // The angle error is scaled by 0.1: a 30 degree error gives 3. That value is stored as the
    // lock-on measure, then capped at 1 for turning, so a lock needs an error under 1 degree.
    float rotate_power = 0.1f * Vector3.Angle(v, elevator.transform.forward);
    
    MODULE_lockon_angle = rotate_power;
    
    if(rotate_power > 1.0f) {
      rotate_power = 1.0f;
    }
    
    // The side of the rotator's right-facing plane sets the yaw sign, and the elevator's up-facing
    // plane below sets the pitch sign.
    if(rotator_plane.GetSide(aimtarget)) {
      Rotate(rotate_power);
    } else {
      Rotate(-rotate_power);
    }
    
    Plane elevator_plane = new Plane(elevator.up, elevator.position);
    
    if(elevator_plane.GetSide(aimtarget)) {
      Elevate(rotate_power);
    } else {
      Elevate(-rotate_power);
    }
  }
  
  // --------------------

  public void Elevate(float direction) {
    // Direction and limits are negated, so the limits count upward degrees: with min 0 and max 15,
    // local x stays between -15 and 0.
    direction = Mathf.Clamp(-direction, -1f, 1f);
    float elevate_speed = direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
    
    float tmp = elevator.localEulerAngles.x + elevate_speed;
    // localEulerAngles reports 0 to 360, so values over 180 are shifted negative before clamping:
    // 350 becomes -10.
    if(tmp > 180f) { tmp -= 360.0f; }
    tmp = Mathf.Clamp(tmp, -MODULE_maxElevation, -MODULE_minElevation);
     
    elevator.localEulerAngles = new Vector3(tmp, elevator.localEulerAngles.y, elevator.localEulerAngles.z);
  }
  
  // --------------------
  
  public void Rotate(float direction) {
    direction = Mathf.Clamp(direction, -1f, 1f);
    float rotate_speed = direction * MODULE_turnspeed * (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
    
    float tmp = rotator.localEulerAngles.y + rotate_speed;
    if(tmp > 180f) { tmp -= 360.0f; }
    // Rotation is clamped only when a limit is non-zero. Limits of 0 and 0 leave yaw free, so 300
    // becomes -60 and stays there.
    if(Mathf.Abs(MODULE_minRotation) + Mathf.Abs(MODULE_maxRotation) > 0.0f) { tmp = Mathf.Clamp(tmp, MODULE_minRotation, MODULE_maxRotation); }
    
    rotator.localEulerAngles = new Vector3(rotator.localEulerAngles.x, tmp, rotator.localEulerAngles.z);
  }
  
  // --------------------
  
  public void fireTurret() {
    
    float CurrentEnergy = 0.0f;
    
    // Any other parent tag leaves the available energy at 0.
    if(MODULE_parent_ship.tag == "SHIP") {
      CurrentEnergy = MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy;
    }
    if(MODULE_parent_ship.tag == "NPC_SHIP") {
      CurrentEnergy = MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy;
    }
    
    if(fire_timer >= MODULE_cycle_rate && CurrentEnergy >= MODULE_energy_use) {
      
      if(MODULE_parent_ship.tag == "SHIP") {
        MODULE_parent_ship.GetComponent<SHIP>().SHIP_energy -= MODULE_energy_use;
        // Integer Range excludes 100 and returns 1 to 99, so a chance setting of 5 adds wear on 4
        // of 99 shots. Only player modules wear here.
        if(UnityEngine.Random.Range(1, 100) < GlobalVars.WORLD_OPTIONS_chance_module_takes_damage) {
          MODULE_life += 1;
        }
      }
      
      if(MODULE_parent_ship.tag == "NPC_SHIP") {
        MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_energy -= MODULE_energy_use;
      }
      
      // The spawned prefab needs a Rigidbody, a script_tractor_a and a child named "invisible
      // bullet" with a BoxCollider, or the lines below throw.
      GameObject laser = Instantiate(GlobalPrefabs.ITEM_ammo[MODULE_projectile_id]);
      
      // Set spawn location
      laser.transform.position = elevator.position;
      laser.transform.rotation = elevator.rotation;
      
      // Calculate target lead location
      float speed  = MODULE_target.GetComponent<Rigidbody>().velocity.magnitude;
      float dist   = Vector3.Distance(MODULE_parent_ship.transform.position, MODULE_target.transform.position);
      float pspeed = MODULE_projectile_speed;
      float time   = (dist / pspeed) * speed;
      
      laser.transform.LookAt(MODULE_target.transform.position + (MODULE_target.transform.forward) * time);
      laser.GetComponent<Rigidbody>().velocity = laser.transform.forward * MODULE_projectile_speed;
      
      laser.GetComponent<script_tractor_a>().AMMO_damage = MODULE_damage;
      
      laser.GetComponent<script_tractor_a>().BEAM_target = MODULE_target;
      laser.GetComponent<script_tractor_a>().BEAM_source = elevator.gameObject;
      laser.GetComponent<script_tractor_a>().BEAM_range = MODULE_maxrange;
      laser.GetComponent<script_tractor_a>().BEAM_owner = MODULE_parent_ship;
      laser.GetComponent<script_tractor_a>().BEAM_strength = MODULE_damage;
      // The layer follows the owner. Later checks override earlier ones, so an NPC with several
      // faction flags ends on the last matching layer.
      int BEAM_CollisionLayer = 0;
      if(MODULE_parent_ship.tag == "SHIP") { BEAM_CollisionLayer = 14; }
      if(MODULE_parent_ship.tag == "NPC_SHIP") { BEAM_CollisionLayer = 15; }
      if(MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) { BEAM_CollisionLayer = 17; }
      if(MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_raider)      { BEAM_CollisionLayer = 19; }
      if(MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_law)      { BEAM_CollisionLayer = 21; }
      if(MODULE_parent_ship.tag == "NPC_SHIP" && MODULE_parent_ship.GetComponent<NPC_SHIP>().SHIP_is_warteam_b)      { BEAM_CollisionLayer = 31; }
      laser.transform.Find("invisible bullet").GetComponent<BoxCollider>().gameObject.layer = BEAM_CollisionLayer;
      
      Destroy(laser.gameObject, 10);
      
      fire_timer = 0.0f;
      
      foreach (ParticleSystem fx in blast_fx) { fx.Play(); }
      light_fx.intensity = 5f;
      
      gun_anime.Play();
      // spatialBlend is 1 minus the sound option over 30: an option of 15 gives 0.5, and 0 gives
      // fully 3D sound.
      sound_fx_1.spatialBlend = (1.0f - (GlobalVars.GAME_OPTIONS_3d_sound / 30f));
      sound_fx_1.Play();
      
      // Kept so that Aim can release this beam's lock when alignment is lost.
      last_fired_shot = laser;
      
      if(MODULE_parent_ship.tag == "SHIP") {
        GlobalVars.PLAYER_stats[40].STATpoints += 1;
      }
    }
    
  }
  
  // -------------
  public void updateBuffs() {
    
    // Buff Calculation Stuff
    
    char[] delimiterChars = { ';' };
    string raw_data = MODULE_raw_data;
    
    string[] item_data = raw_data.Split(delimiterChars);
    // Only player modules are buffed, and NPC modules keep the values from Start. Each stat is
    // rebuilt from the raw record, so calling this again does not stack buffs.
    if(MODULE_parent_ship.tag == "SHIP") {
      // The general buff comes first, then the per-stat player buff, then the ship buff, each
      // compounding. A range of 30 with a general buff of 0.1 and a range buff of 0.2 gives 33,
      // then 39.6.
      MODULE_maxrange       = float.Parse(item_data[15]) + (float.Parse(item_data[15])) * GlobalVars.PLAYER_buff_tractor_general; 
      MODULE_energy_use     = float.Parse(item_data[18]) - (float.Parse(item_data[18])) * GlobalVars.PLAYER_buff_tractor_general;
      MODULE_cycle_rate     = float.Parse(item_data[13]) - (float.Parse(item_data[13])) * GlobalVars.PLAYER_buff_tractor_general;
      MODULE_damage         = float.Parse(item_data[20]) + (float.Parse(item_data[20])) * GlobalVars.PLAYER_buff_tractor_general;
      MODULE_durability     = float.Parse(item_data[19]) + (float.Parse(item_data[19])) * GlobalVars.PLAYER_buff_tractor_general;
      
      MODULE_maxrange   += MODULE_maxrange   * GlobalVars.PLAYER_buff_tractor_range;
      MODULE_energy_use -= MODULE_energy_use * GlobalVars.PLAYER_buff_tractor_energyuse;
      MODULE_cycle_rate -= MODULE_cycle_rate * GlobalVars.PLAYER_buff_tractor_cyclerate;
      MODULE_damage     += MODULE_damage     * GlobalVars.PLAYER_buff_tractor_damage;
      MODULE_durability += MODULE_durability * GlobalVars.PLAYER_buff_tractor_durability;
      
      
      // The ship gives no durability buff. The floors below keep cycle rate and energy use at 0.5
      // or more, however large the reductions are.
      MODULE_maxrange   += MODULE_maxrange   * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_tractor_range;
      MODULE_energy_use -= MODULE_energy_use * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_tractor_energy;
      MODULE_cycle_rate -= MODULE_cycle_rate * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_tractor_speed;
      MODULE_damage     += MODULE_damage     * MODULE_parent_ship.GetComponent<SHIP>().SHIP_buff_tractor_strength;
      if(MODULE_cycle_rate < 0.5f) { MODULE_cycle_rate = 0.5f; }  //cap cycle rate so it doesn't fire forever
      if(MODULE_energy_use < 0.5f) { MODULE_energy_use = 0.5f; }  //cap energy use
    }
  }
  
  // --------------------
  
  public void repairModule() {
    // Clears wear, and the UI button picks up the new value on the next Update.
    MODULE_life = 0;
  }
  
}
