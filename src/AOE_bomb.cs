/*
 * Runs a timed area effect. Start reads its settings from a semicolon-separated item record.
 * Update waits out a delay, then grows, spins and fades the sphere until it passes its maximum
 * size. OnTriggerStay applies the effect to ships and drones inside it. item_raw_data must be set
 * before Start runs, and all timing is scaled by the global game speed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class AOE_bomb : MonoBehaviour {
  
  public string aoe_type;
  public float aoe_bonus;
  public float aoe_size;
  public float aoe_max_size;
  public float aoe_grow_speed;
  public float aoe_delay_timer;
  public bool  aoe_isdone;
  
  public Renderer sphere_rend;
  public string  item_raw_data;
  
  public ParticleSystem aoe_particle_system;
  public GameObject     sphere_gameobject;
  
  public float fader;
  public float GAMETIMER;

  // ===========================================================================
  
  void Start () {
    
    // Get AOE Data
    char[] delimiterChars = { ';' };
    // Fields 14 to 18 are read, so the record needs at least 19 parts, and non-numeric text in
    // those fields throws here.
    string[] item_data = item_raw_data.Split(delimiterChars);
    
    aoe_type        = item_data[14];
    aoe_bonus       = float.Parse(item_data[15]);
    aoe_grow_speed  = float.Parse(item_data[16]);
    aoe_max_size    = float.Parse(item_data[17]);
    aoe_delay_timer = float.Parse(item_data[18]);
    // --------------------
    
    aoe_size = 1.0f;
    aoe_isdone = false;
  }
  
  // ===========================================================================
  
  void Update(){
    
    GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
    
    aoe_delay_timer -= GAMETIMER;
    // --------------------
    
    if(aoe_delay_timer < 0f && !aoe_isdone) {
      
      // Size starts at 1 and grows by grow_speed per scaled second. The same amount drives the
      // spin, so faster-growing effects also turn faster.
      aoe_size += GAMETIMER * aoe_grow_speed;
      transform.localScale = new Vector3(aoe_size, aoe_size, aoe_size);
      transform.Rotate(Vector3.right * GAMETIMER * aoe_grow_speed);
      
      // Alpha falls as the sphere grows: with a maximum of 10, size 5 gives 0.5 and size 10 gives
      // 0.
      fader = (1f - (aoe_size / aoe_max_size));
      Color c = new Color(1f, 1f, 1f, fader);
      sphere_rend.material.SetColor("_TintColor", c);
      
      // Past the maximum, the particles stop and the object is removed two seconds later.
      // aoe_isdone freezes growth during that interval.
      if(aoe_size > aoe_max_size) {
        aoe_particle_system.Stop();
        Destroy(gameObject.gameObject, 2.0f);
        aoe_isdone = true;
      }
    }
  }
  
  // ===========================================================================
  
  void OnTriggerStay (Collider touch_object) {
    
    // This runs on every physics step while a collider overlaps, so a bonus adds once per step
    // rather than once per entry. Nothing here checks the delay or aoe_isdone, so any overlap
    // counts. Armor gets half the bonus.
    if(touch_object.gameObject.tag == "SHIP") {
      if(aoe_type == "Shield")     { touch_object.GetComponent<SHIP>().SHIP_shield       += aoe_bonus; }
      if(aoe_type == "Armor")      { touch_object.GetComponent<SHIP>().SHIP_armor        += aoe_bonus/2f; }
      if(aoe_type == "Energy")     { touch_object.GetComponent<SHIP>().SHIP_energy       += aoe_bonus; }
      if(aoe_type == "LifeSupport") { touch_object.GetComponent<SHIP>().SHIP_lifesupport += aoe_bonus; }
      
      // Web scales velocity by 0.8 each step, so after three steps a speed of 10 drops to about
      // 5.1.
      if(aoe_type == "Web")     { touch_object.GetComponent<SHIP>().SHIP_rigidbody.velocity = touch_object.GetComponent<SHIP>().SHIP_rigidbody.velocity * 0.8f; }
    }
    
    if(touch_object.gameObject.tag == "NPC_SHIP") {
      if(aoe_type == "Shield")     { touch_object.GetComponent<NPC_SHIP>().SHIP_shield       += aoe_bonus; }
      if(aoe_type == "Armor")      { touch_object.GetComponent<NPC_SHIP>().SHIP_armor        += aoe_bonus/2f; }
      if(aoe_type == "Energy")     { touch_object.GetComponent<NPC_SHIP>().SHIP_energy       += aoe_bonus; }
      if(aoe_type == "LifeSupport") { touch_object.GetComponent<NPC_SHIP>().SHIP_lifesupport += aoe_bonus; }
      
      if(aoe_type == "Web")     { touch_object.GetComponent<NPC_SHIP>().SHIP_rigidbody.velocity = touch_object.GetComponent<NPC_SHIP>().SHIP_rigidbody.velocity * 0.8f; }
    }
    
    if(touch_object.gameObject.tag == "DRONE") {
      if(aoe_type == "Web")     { touch_object.GetComponent<DRONE>().DRONE_rigidbody.velocity = touch_object.GetComponent<DRONE>().DRONE_rigidbody.velocity * 0.8f; }
      // Shield and Armor both feed drone hit points at a quarter of the bonus, and LifeSupport has
      // no drone case.
      if(aoe_type == "Shield" || aoe_type == "Armor") { touch_object.GetComponent<DRONE>().DRONE_hp     += aoe_bonus/4f; }
      if(aoe_type == "Energy")  { touch_object.GetComponent<DRONE>().DRONE_energy += aoe_bonus/4f; }
    }
  }
}
