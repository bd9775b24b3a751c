/*
 * Deals torpedo damage on contact instead of in a sphere: each collision with something other than
 * a shot is routed by tag to that object's takeDamage, with the same player stat, experience and
 * combat-bonus credit as a torpedo detonation. Its fields are all set from outside, since Start
 * does nothing, and it never destroys itself.
 */
using UnityEngine;

public class script_torpedo_aoedmg : MonoBehaviour
{
	public float TORPEDO_damage;
    public float TORPEDO_damage_modifier;
    public GameObject TORPEDO_owner;

    public int AMMO_id;

	void Start()
	{

	}

    void OnCollisionEnter(Collision collision)
    {
        // With no owner set, collisions do nothing.
        if (collision.gameObject != null && TORPEDO_owner != null)
        {
            if (collision.gameObject.tag != "AMMO") {
                
                if (collision.gameObject.tag == "SHIP")
                {
                    collision.gameObject.GetComponent<SHIP>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);
                                        
                    GlobalVars.PLAYER_stats[65].STATpoints += (TORPEDO_damage * TORPEDO_damage_modifier);
                    // Damage 20 with modifier 2 adds 40 to player stat 65 and 20 to player
                    // experience.
                    GlobalVars.PLAYER_xp += Mathf.RoundToInt((TORPEDO_damage * TORPEDO_damage_modifier) / 2);                    
                }

                if (collision.gameObject.tag == "NPC_SHIP")
                { 
                    collision.gameObject.GetComponent<NPC_SHIP>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);
                    
                    // NPC hits give experience equal to the full modified damage, rounded, and the
                    // raw damage is printed to the console.
                    GlobalVars.PLAYER_xp += Mathf.RoundToInt(TORPEDO_damage  * TORPEDO_damage_modifier);                    
                    print(TORPEDO_damage);
                }

                if (collision.gameObject.tag == "STATION")
                {                            
                    collision.gameObject.GetComponent<STATION>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);
                }

                if (collision.gameObject.tag == "STRUCTURE")
                {                            
                    collision.gameObject.GetComponent<STRUCTURE>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);
                }

                if (collision.gameObject.tag == "CRATE")
                {                            
                    collision.gameObject.GetComponent<CRATE>().takeDamage(AMMO_id, TORPEDO_damage * TORPEDO_damage_modifier, TORPEDO_owner);
                }

                // Unmodified damage is added to the combat bonus on every non-shot contact, damage
                // tag or not.
                if (TORPEDO_damage > 0)
                {
                    if (TORPEDO_owner.tag == "SHIP" || (TORPEDO_owner.tag == "NPC_SHIP" && TORPEDO_owner.GetComponent<NPC_SHIP>().SHIP_is_merc))
                    {   
                        MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_combat += TORPEDO_damage;
                    }
                }
            }
        }
    }
}
