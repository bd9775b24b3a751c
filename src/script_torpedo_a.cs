/*
 * Flies a self-propelled torpedo that arms after half a second of game-speed-scaled time, steers
 * at its target, and blows up near it or is removed after 25 seconds. Update pushes it forward
 * while it is under its speed cap, turns it to face TORPEDO_target and calls detonateTorpedo
 * within 20 units. detonateTorpedo damages tagged objects in a 20-unit sphere, credits the
 * player's stats, experience and combat skill bonus, removes other shots caught in the sphere,
 * spawns the explosion effect and destroys the torpedo.
 */
using UnityEngine;

public class script_torpedo_a : MonoBehaviour
{
    public int AMMO_id;
    public string TORPEDO_type;
    public string TORPEDO_class;

    public float TORPEDO_thrust;
    public float TORPEDO_turn;
    public float TORPEDO_max_speed;
    
    public float TORPEDO_damage;
    public float TORPEDO_damage_modifier;
    public float TORPEDO_accuracy;
    public int TORPEDO_explosion_fx_id;    
    public bool TORPEDO_active_warhead;
    public float TORPEDO_wiggle_timer;

    public GameObject TORPEDO_target;
    public GameObject TORPEDO_owner;

    private Rigidbody TORPEDO_rigidbody;
    private float TORPEDO_lifetime;
    private float TORPEDO_target_distance;

    void Start()
    {
        // Start overrides the explosion effect, accuracy and damage modifier with fixed values and
        // keeps collisions off until arming.
        TORPEDO_rigidbody = this.GetComponent<Rigidbody>();        
        TORPEDO_explosion_fx_id = 7;

        TORPEDO_rigidbody.detectCollisions = false;
        TORPEDO_active_warhead = false;
        TORPEDO_accuracy = 5f;
        TORPEDO_damage_modifier = 1f;
    }

    void Update()
    {
        TORPEDO_lifetime += (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        // Collisions and the warhead stay off for the first 0.5 scaled seconds after launch.
        if (TORPEDO_lifetime > 0.5)
        {
            TORPEDO_rigidbody.detectCollisions = true;
            TORPEDO_active_warhead = true;
        }
        
        // Steering and the proximity check sit inside the speed test, so at or above
        // TORPEDO_max_speed the torpedo neither turns nor detonates by proximity.
        if (TORPEDO_rigidbody.velocity.magnitude < TORPEDO_max_speed)
        {
            TORPEDO_rigidbody.AddForce(this.transform.forward * TORPEDO_thrust * 2);            

            if (TORPEDO_target != null && TORPEDO_lifetime > 0.5f)
            {   
                // LookAt turns it at once to face the target; the next frame's thrust then pushes
                // along that line.
                this.transform.LookAt(TORPEDO_target.transform);

                TORPEDO_target_distance = Vector3.Distance(this.transform.position, TORPEDO_target.transform.position);

                if (TORPEDO_target_distance < 20f)
                {
                    detonateTorpedo();                    
                }
            }
        }

        if (TORPEDO_lifetime > 25f)
        {
            Destroy(this.gameObject);
        }
    }

    public void detonateTorpedo()
    {
        var hitColliders = Physics.OverlapSphere(this.transform.position, 20f);

            for (int i = 0; i < hitColliders.Length; i++)
            {       
                // Without an owner no collider is damaged, but the explosion still spawns and the
                // torpedo is still destroyed.
                if (hitColliders[i].gameObject != null && TORPEDO_owner != null)
                {
                    if (hitColliders[i].gameObject.tag != "AMMO") {

                        if (hitColliders[i].gameObject.tag == "SHIP")
                        {
                            // With damage 40 and modifier 1.5, a ship takes 60, player stat 65
                            // rises by 60 and player experience by 30.
                            hitColliders[i].gameObject.GetComponent<SHIP>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);                            

                            GlobalVars.PLAYER_stats[65].STATpoints += (TORPEDO_damage * TORPEDO_damage_modifier);
                            GlobalVars.PLAYER_xp += Mathf.RoundToInt((TORPEDO_damage * TORPEDO_damage_modifier) / 2);
                        }

                        if (hitColliders[i].gameObject.tag == "NPC_SHIP")
                        { 
                            hitColliders[i].gameObject.GetComponent<NPC_SHIP>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);

                            // NPC hits give experience equal to the full modified damage, rounded.
                            GlobalVars.PLAYER_xp += Mathf.RoundToInt(TORPEDO_damage  * TORPEDO_damage_modifier);
                        }

                        if (hitColliders[i].gameObject.tag == "STATION")
                        {                            
                            hitColliders[i].gameObject.GetComponent<STATION>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);
                        }

                        if (hitColliders[i].gameObject.tag == "STRUCTURE")
                        {                            
                            hitColliders[i].gameObject.GetComponent<STRUCTURE>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);
                        }

                        if (hitColliders[i].gameObject.tag == "CRATE")
                        {                            
                            hitColliders[i].gameObject.GetComponent<CRATE>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);
                        }
                                                       
                        // The combat bonus uses the unmodified damage and is added once per
                        // non-shot collider in range, whether or not it carries one of the damage
                        // tags.
                        if (TORPEDO_damage > 0)
                        {
                            if (TORPEDO_owner.tag == "SHIP" || (TORPEDO_owner.tag == "NPC_SHIP" && TORPEDO_owner.GetComponent<NPC_SHIP>().SHIP_is_merc))
                            {   
                                MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_combat += TORPEDO_damage;
                            }
                        }
                    }else{
                        // Other shots caught in the blast are removed outright.
                        Destroy(hitColliders[i].gameObject);
                    }
                }
        }

        GameObject ammo_explosion = Instantiate(GlobalPrefabs.FX_explosion[TORPEDO_explosion_fx_id]);
        ammo_explosion.transform.position = this.transform.position;
        Destroy(ammo_explosion, 2f);

        Destroy(this.gameObject);
    }
}
