/*
 * Runs a laser bolt that collides once and is removed. Collision detection is off from Awake until
 * Start, and Update removes the bolt when its owner is gone or it is out of range. On a hit with
 * an owner present on anything not tagged AMMO, OnCollisionEnter places an explosion effect at the
 * contact point and parents it to the hit object. It then damages the first matching tag in an
 * if/else chain, updates stats and combat skill points, and destroys the bolt.
 */
using UnityEngine;

public class script_laser_a : MonoBehaviour
{
    public int AMMO_id;
    public string LASER_type;
    public string LASER_class;
    public float LASER_damage;
    public float LASER_range;
    public float LASER_damage_modifier;
    public int LASER_explosion_fx_id;

    public GameObject LASER_target;

    private Rigidbody LASER_rigidbody;

    public GameObject LASER_owner;

    private void Awake()
    {
        LASER_rigidbody = GetComponent<Rigidbody>();
        // No collisions are reported between instantiation and Start, which turns detection back
        // on and resets the damage modifier to 1.
        LASER_rigidbody.detectCollisions = false;
    }

    void Start()
    {
        LASER_rigidbody.detectCollisions = true;
        LASER_damage_modifier = 1;
    }

    void Update()
    {
        // Range is measured from the owner's current position, so a moving owner changes when the
        // bolt expires; with no owner the bolt is removed at once.
        if (LASER_owner == null || Vector3.Distance(LASER_owner.transform.position, gameObject.transform.position) > LASER_range)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject != null && LASER_owner != null && collision.gameObject.tag != "AMMO")
        {
            GameObject explosion = Instantiate(GlobalPrefabs.FX_explosion[LASER_explosion_fx_id]);
            // Parenting makes the effect move with the hit object, and Unity removes it together
            // with that object if the object is destroyed before the 5 seconds are up.
            explosion.transform.SetParent(collision.gameObject.transform);
            ContactPoint contact = collision.contacts[0];
            explosion.transform.position = contact.point;
            Destroy(explosion, 5.0f);
            // The tags form an else-if chain, so at most one target is damaged, by LASER_damage
            // times the modifier (for example 12 × 1 = 12), with AMMO_id passed through. Only SHIP
            // hits add to player stat slot 62.
            if (collision.gameObject.tag == "SHIP")
            {
                collision.gameObject.GetComponent<SHIP>().takeDamage(AMMO_id, LASER_damage * LASER_damage_modifier, LASER_owner);
                GlobalVars.PLAYER_stats[62].STATpoints += LASER_damage * LASER_damage_modifier;
            }
            else if (collision.gameObject.tag == "NPC_SHIP")
            {
                collision.gameObject.GetComponent<NPC_SHIP>().takeDamage(AMMO_id, LASER_damage * LASER_damage_modifier, LASER_owner);
            }
            else if (collision.gameObject.tag == "STATION")
            {
                collision.gameObject.GetComponent<STATION>().takeDamage(AMMO_id, LASER_damage * LASER_damage_modifier, LASER_owner);
            }
            else if (collision.gameObject.tag == "STRUCTURE")
            {
                collision.gameObject.GetComponent<STRUCTURE>().takeDamage(AMMO_id, LASER_damage * LASER_damage_modifier, LASER_owner);
            }

            else if (collision.gameObject.tag == "CRATE")
            {
                collision.gameObject.GetComponent<CRATE>().takeDamage(AMMO_id, LASER_damage * LASER_damage_modifier, LASER_owner);
            }            

            // The combat bonus adds the raw LASER_damage, not the modified amount, and only for an
            // owner tagged SHIP or an NPC_SHIP with SHIP_is_merc set.
            if (LASER_damage > 0)
            {
                if (LASER_owner.tag == "SHIP" || (LASER_owner.tag == "NPC_SHIP" && LASER_owner.GetComponent<NPC_SHIP>().SHIP_is_merc))
                {
                    MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_combat += LASER_damage;
                }
            }
            // The bolt is destroyed after any qualifying hit, even one whose tag matched none of
            // the damage branches.
            Destroy(gameObject);
        }
    }
}
