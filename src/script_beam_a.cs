/*
 * Runs a beam projectile that flies under physics until its first hit on an object not tagged
 * AMMO, then locks onto BEAM_target. On that hit, OnCollisionEnter spawns an explosion effect,
 * stores the hit point as an offset from the target, applies one round of damage chosen by the hit
 * object's tag, and schedules both the effect and the beam for removal 3 seconds later. While
 * locked, Update pins the beam end and the effect to the target's position plus that offset, so
 * they follow a moving target. Update also draws a two-point line from BEAM_source to this object
 * and scrolls its texture, and removes the beam when it is farther than BEAM_range from the
 * source.
 */
using UnityEngine;

public class script_beam_a : MonoBehaviour
{
    public string AMMO_name;
    public string AMMO_class;
    public float AMMO_damage;
    public float AMMO_damage_modifier;
    public string AMMO_damage_type;
    public int AMMO_explosion_fx_id;

    public GameObject BEAM_target;
    public GameObject BEAM_source;
    public bool BEAM_lock;
    public float BEAM_range;

    private Rigidbody AMMO_rigidbody;

    private float AMMO_lifetime;
    public GameObject BEAM_owner;
    public LineRenderer ionbeam;
    public Material ionbeam_material;
    private GameObject beam_explosion;
    private Vector3 tmptarget;
    private Vector3 contact_point;
    private float ionbeam_timer;

    private void Awake()
    {
        AMMO_rigidbody = GetComponent<Rigidbody>();
        AMMO_rigidbody.detectCollisions = true;
    }

    void Start()
    {
        // Start runs after whoever spawned the beam has set its fields, so the effect index,
        // damage modifier and damage type given here replace any values set at spawn.
        AMMO_explosion_fx_id = 2;
        AMMO_lifetime = 0;
        ionbeam.positionCount = 2;
        ionbeam.GetComponent<Renderer>().material = ionbeam_material;
        ionbeam.startWidth = 1.25f;
        ionbeam.endWidth = 1.25f;
        ionbeam_timer = 1.25f;
        BEAM_lock = false;
        AMMO_damage_modifier = 1;
        AMMO_damage_type = "Energy";
    }

    // Update is called once per frame
    void Update()
    {
        if (BEAM_target == null)
            Destroy(gameObject);

        // Lifetime is measured in game-speed-scaled seconds and is only used to scroll the line
        // texture.
        AMMO_lifetime += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

        if (ionbeam != null)
        {
            if (BEAM_source != null && BEAM_target != null)
            {
                ionbeam.enabled = true;
                ionbeam.SetPosition(0, BEAM_source.transform.position);
                ionbeam.SetPosition(1, transform.position);
                // The offset is negated, so this texture scrolls in the opposite direction to the
                // positive offset used by the mining beam.
                var mo = new Vector2(-AMMO_lifetime, 0);
                ionbeam.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", mo);
                if (BEAM_lock)
                {
                    // Once locked, collisions are off and the body is kinematic, so physics no
                    // longer moves the beam end and a second hit cannot be reported.
                    AMMO_rigidbody.detectCollisions = false;
                    AMMO_rigidbody.isKinematic = true;
                    transform.position = BEAM_target.transform.position + contact_point;
                    beam_explosion.transform.position = transform.position;
                }
                // Range is checked from the source to the beam end on every frame, locked or not;
                // for example, with BEAM_range 200 and the end 250 units from the source, the beam
                // is removed at once.
                if (BEAM_source != null && Vector3.Distance(BEAM_source.transform.position, gameObject.transform.position) > BEAM_range)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject != null && BEAM_owner != null && BEAM_target != null)
        {
            // BEAM_lock makes the hit count only once, and AMMO-tagged objects are skipped so
            // projectiles do not trigger on each other.
            if (BEAM_lock == false && collision.gameObject.tag != "AMMO")
            {
                BEAM_lock = true;
                beam_explosion = Instantiate(GlobalPrefabs.FX_explosion[AMMO_explosion_fx_id]);
                ContactPoint gunZ_cp = collision.contacts[0];
                // The offset is relative to the target's position at the moment of the hit: a hit
                // at (10,0,5) on a target at (8,0,0) stores (2,0,5), so if the target moves to
                // (20,0,0), Update places the beam end at (22,0,5).
                contact_point = gunZ_cp.point - BEAM_target.transform.position;
                Destroy(beam_explosion, 3.0f);
                Destroy(gameObject, 3.0f);

                // Each tag is tested separately with damage AMMO_damage times the modifier, for
                // example 40 × 1 = 40, and -2 is passed as the first argument. Only SHIP hits add
                // that damage to player stat slot 63.
                if (collision.gameObject.tag == "SHIP")
                {
                    collision.gameObject.GetComponent<SHIP>().takeDamage(-2, AMMO_damage * AMMO_damage_modifier, BEAM_owner);
                    GlobalVars.PLAYER_stats[63].STATpoints += AMMO_damage * AMMO_damage_modifier;

                }

                if (collision.gameObject.tag == "NPC_SHIP")
                {
                    collision.gameObject.GetComponent<NPC_SHIP>().takeDamage(-2, AMMO_damage * AMMO_damage_modifier, BEAM_owner);
                }

                if (collision.gameObject.tag == "STATION")
                {
                    collision.gameObject.GetComponent<STATION>().takeDamage(-2, AMMO_damage * AMMO_damage_modifier, BEAM_owner);
                }

                if (collision.gameObject.tag == "STRUCTURE")
                {
                    collision.gameObject.GetComponent<STRUCTURE>().takeDamage(-2, AMMO_damage * AMMO_damage_modifier, BEAM_owner);
                }

                if(collision.gameObject.tag == "CRATE")
                {
                    collision.gameObject.GetComponent<CRATE>().takeDamage(-2, AMMO_damage * AMMO_damage_modifier, BEAM_owner);
                }

                // The combat skill bonus uses the unmodified AMMO_damage, and it is granted only
                // when the owner is tagged SHIP or is an NPC_SHIP with SHIP_is_merc set.
                if (AMMO_damage > 0)
                {
                    if (BEAM_owner.tag == "SHIP" || (BEAM_owner.tag == "NPC_SHIP" && BEAM_owner.GetComponent<NPC_SHIP>().SHIP_is_merc))
                    {
                        MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_combat += AMMO_damage;
                    }
                }
            }
        }
    }
}
