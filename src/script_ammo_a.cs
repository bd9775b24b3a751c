/*
 * Projectile behaviour: on hitting anything that is not another projectile, it spawns an explosion
 * effect at the first contact point, destroys itself, and passes damage to the hit object's
 * component chosen by tag. Damage is AMMO_damage times AMMO_damage_modifier. Hits made by the
 * player ship or a mercenary NPC also add the unmodified damage to the pilot panel's combat skill
 * bonus.
 */
using UnityEngine;

public class script_ammo_a : MonoBehaviour {

    public int AMMO_id;
    public string AMMO_class;
    public float AMMO_damage;
    public float AMMO_damage_modifier;
    public float AMMO_accuracy;
    public int AMMO_explosion_fx_id;
    public GameObject AMMO_target;
    public GameObject AMMO_owner;

    private Rigidbody AMMO_rigidbody;

    void Awake () {
        AMMO_rigidbody = GetComponent<Rigidbody>();
        AMMO_rigidbody.detectCollisions = true;
    }

    /// <summary>
    /// Runs after any values set right after Instantiate, so the effect id and modifier are always
    /// reset to 1 here before the first frame.
    /// </summary>
    void Start () {
        AMMO_explosion_fx_id = 1;
        AMMO_damage_modifier = 1f;
    }
	
	void OnCollisionEnter(Collision collision)
	{

        // A projectile with no owner does nothing on impact; it neither explodes nor is destroyed.
        if ((collision.gameObject != null) && (AMMO_owner != null))
        {

            if (collision.gameObject.tag != "AMMO")
            {
                var explosion = (GameObject)Instantiate(GlobalPrefabs.FX_explosion[AMMO_explosion_fx_id]);
                // Parenting to the hit object makes the effect follow it as it moves; the effect
                // is removed after 6 seconds.
                explosion.transform.SetParent(collision.gameObject.transform);
                ContactPoint contact = collision.contacts[0];
                explosion.transform.position = contact.point;

                Destroy(explosion, 6.0f);
                // Destroy takes effect at the end of the frame, so the damage code below still
                // runs.
                Destroy(gameObject);
            }
            if (collision.gameObject.tag == "SHIP")
            {
                collision.gameObject.GetComponent<SHIP>().takeDamage(AMMO_id, AMMO_damage * AMMO_damage_modifier, AMMO_owner);
                // Only hits on the SHIP tag add the modified damage to player stat entry 61.
                GlobalVars.PLAYER_stats[61].STATpoints += AMMO_damage * AMMO_damage_modifier;
            }
            if (collision.gameObject.tag == "NPC_SHIP")
            {
                collision.gameObject.GetComponent<NPC_SHIP>().takeDamage(AMMO_id, AMMO_damage * AMMO_damage_modifier, AMMO_owner);
            }
            if (collision.gameObject.tag == "STATION")
            {
                collision.gameObject.GetComponent<STATION>().takeDamage(AMMO_id, AMMO_damage * AMMO_damage_modifier, AMMO_owner);
            }
            if (collision.gameObject.tag == "STRUCTURE")
            {
                collision.gameObject.GetComponent<STRUCTURE>().takeDamage(AMMO_id, AMMO_damage * AMMO_damage_modifier, AMMO_owner);
            }
            if (collision.gameObject.tag == "CRATE")
            {
                collision.gameObject.GetComponent<CRATE>().takeDamage(AMMO_id, AMMO_damage * AMMO_damage_modifier, AMMO_owner);
            }

            if ((AMMO_damage > 0f) && (collision.gameObject.tag != "AMMO"))
            {
                if ((AMMO_owner.tag == "SHIP") || ((AMMO_owner.tag == "NPC_SHIP") && (AMMO_owner.GetComponent<NPC_SHIP>().SHIP_is_merc)))
                {
                    // Uses the base damage without the modifier; projectiles hitting other
                    // projectiles add nothing.
                    MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_combat += AMMO_damage;
                }
            }
        }

    }

}
