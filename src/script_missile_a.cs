/*
 * Runs a homing missile. Start sets fixed defaults, and its top speed is thrust × 100 plus its
 * owner's speed. While the target exists, each frame the missile turns to face it, pushes forward,
 * and at random intervals adds a random sideways and upward kick. Within 10 units of the target it
 * arms its warhead and is pulled onto the target. It explodes on its own after MISSILE_max_life
 * scaled seconds, and it is removed when the target is gone. Every collision destroys it, but only
 * an armed warhead deals damage.
 */
using UnityEngine;

public class script_missile_a : MonoBehaviour
{
    public int AMMO_id;
    public string MISSILE_type;
    public string MISSILE_class;
    public float MISSILE_thrust;
    public float MISSILE_turn;
    public float MISSILE_max_speed;
    public float MISSILE_damage;
    public float MISSILE_damage_modifier;
    public float MISSILE_accuracy;
    public int MISSILE_explosion_fx_id;


    public bool MISSILE_active_warhead;
    public float MISSILE_wiggle_timer;
    public GameObject MISSILE_target;
    public float MISSILE_max_life;

    public GameObject MISSILE_owner;

    private Rigidbody MISSILE_rigidbody;

    private float MISSILE_lifetime;

    float wiggle_force;
    float wiggle_timer;
    float GAMETIMER;

    // Start is called before the first frame update
    void Start()
    {
        wiggle_timer = 0;
        MISSILE_rigidbody = GetComponent<Rigidbody>();
        // Start replaces any spawn-time effect index, lifetime limit and damage modifier. Only
        // MISSILE_thrust, damage, owner, target and AMMO_id come from the spawner.
        MISSILE_explosion_fx_id = 0;
        MISSILE_rigidbody.detectCollisions = true;
        MISSILE_active_warhead = false;
        MISSILE_accuracy = 100f;
        MISSILE_wiggle_timer = 0;
        MISSILE_turn = 100;
        MISSILE_max_life = 10;
        MISSILE_damage_modifier = 1;

        // Thrust 3 gives 300, and an owner tagged SHIP or NPC_SHIP with speed 50 raises that to
        // 350. With no owner, only thrust × 100 is used.
        MISSILE_max_speed = MISSILE_thrust * 100;
        if (MISSILE_owner != null)
        {
            if (MISSILE_owner.tag == "SHIP")
            {
                MISSILE_max_speed += MISSILE_owner.GetComponent<SHIP>().SHIP_speed;
            }
            else if (MISSILE_owner.tag == "NPC_SHIP")
            {
                MISSILE_max_speed += MISSILE_owner.GetComponent<NPC_SHIP>().SHIP_speed;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame's game-speed-scaled delta drives the lifetime, the forward force, the
        // close-range pull and the wiggle countdown.
        GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

        MISSILE_lifetime += GAMETIMER;

        if (MISSILE_target)
        {

            transform.LookAt(MISSILE_target.transform.position);

            // Inside 10 units, each frame moves the body 25 × the scaled delta of the remaining
            // gap: at 60 fps and speed 1 that is about 0.42 of the gap, and a factor of 1 or more
            // snaps it onto the target. Moving back out past 10 units disarms the warhead again.
            if(Vector3.Distance(MISSILE_target.transform.position, transform.position) < 10.0f)
            {
                MISSILE_active_warhead = true;
                MISSILE_rigidbody.position = Vector3.Lerp(transform.position, MISSILE_target.transform.position, 25.0f * GAMETIMER);
            }
            else
            {
                MISSILE_active_warhead = false;
                // The forward force grows with frame time: 350 × 0.0167 gives about 5.8 per frame
                // at 60 fps.
                MISSILE_rigidbody.AddForce(transform.forward * (MISSILE_max_speed*GAMETIMER));
            }

            wiggle_timer -= GAMETIMER;

            // The wiggle timer starts at 0, so the first kick comes on the first frame with a
            // target. Random.Range with int arguments gives -15..14, so each kick is at most 1125
            // per axis, and the next one comes 0.5 to 2 scaled seconds later.
            if(wiggle_timer < 0)
            {
                float random_wiggle_forceL = Random.Range(-15, 15);
                float random_wiggle_forceU = Random.Range(-15, 15);
                MISSILE_rigidbody.AddForce(transform.right * (random_wiggle_forceL * 75));
                MISSILE_rigidbody.AddForce(transform.up * (random_wiggle_forceU * 75));
                wiggle_timer = Random.Range(0.5f, 2.0f);
            }

            // The lifetime limit is checked only while a target exists; without one, the missile
            // is removed below with no explosion.
            if (MISSILE_lifetime > MISSILE_max_life)
            {
                GameObject explosion = Instantiate(GlobalPrefabs.FX_explosion[MISSILE_explosion_fx_id]);
                explosion.transform.position = this.gameObject.transform.position;
                Destroy(explosion, 5.0f);
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject != null && MISSILE_owner != null && collision.gameObject.tag != "AMMO")
        {
            
            // Damage and the explosion effect happen only if the last Update found the missile
            // within 10 units of its target.
            if(MISSILE_active_warhead)
            {
                GameObject explosion = Instantiate(GlobalPrefabs.FX_explosion[MISSILE_explosion_fx_id]);
                explosion.transform.SetParent(collision.gameObject.transform);
                ContactPoint contact = collision.contacts[0];
                explosion.transform.position = contact.point;
                Destroy(explosion, 5.0f);

                // Tags are tested independently, with AMMO_id passed through and damage
                // MISSILE_damage times the modifier. Only SHIP hits add to player stat slot 64.
                if (collision.gameObject.tag == "SHIP")
                {
                    collision.gameObject.GetComponent<SHIP>().takeDamage(AMMO_id, MISSILE_damage * MISSILE_damage_modifier, MISSILE_owner);
                    GlobalVars.PLAYER_stats[64].STATpoints += MISSILE_damage * MISSILE_damage_modifier;
                }

                if (collision.gameObject.tag == "NPC_SHIP")
                {
                    collision.gameObject.GetComponent<NPC_SHIP>().takeDamage(AMMO_id, MISSILE_damage * MISSILE_damage_modifier, MISSILE_owner);
                }

                if (collision.gameObject.tag == "STATION")
                {
                    collision.gameObject.GetComponent<STATION>().takeDamage(AMMO_id, MISSILE_damage * MISSILE_damage_modifier, MISSILE_owner);
                }

                if (collision.gameObject.tag == "STRUCTURE")
                {
                    collision.gameObject.GetComponent<STRUCTURE>().takeDamage(AMMO_id, MISSILE_damage * MISSILE_damage_modifier, MISSILE_owner);
                }

                if (collision.gameObject.tag == "CRATE")
                {
                    collision.gameObject.GetComponent<CRATE>().takeDamage(AMMO_id, MISSILE_damage * MISSILE_damage_modifier, MISSILE_owner);
                }

                // The combat bonus adds the raw MISSILE_damage, for an owner tagged SHIP or an
                // NPC_SHIP with SHIP_is_merc set.
                if (MISSILE_damage > 0)
                {
                    if (MISSILE_owner.tag == "SHIP" || (MISSILE_owner.tag == "NPC_SHIP" && MISSILE_owner.GetComponent<NPC_SHIP>().SHIP_is_merc))
                    {
                        MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_combat += MISSILE_damage;
                    }
                }
            }
            Destroy(gameObject);
        }
        // This runs for every collision, including AMMO-tagged or ownerless ones, so any contact
        // removes the missile.
        Destroy(gameObject);
    }
}
