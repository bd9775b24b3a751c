/*
 * Runs a tractor beam shot that draws a flickering five-point line from BEAM_source to itself and
 * scrolls its texture each frame. When it hits anything but the player's ship or another shot, it
 * stops, pins itself to the contact point relative to BEAM_target, spawns an effect that Update
 * keeps on it, and is destroyed three seconds later; if the hit object is the target and has a
 * rigidbody, that body gets one velocity change toward the source. Touching the player's ship or a
 * shot, or losing the source, target or line renderer, destroys it at once.
 */
using UnityEngine;

public class script_tractor_a : MonoBehaviour
{
    public string AMMO_name;
    public string AMMO_type;
    public string AMMO_class;
    public float AMMO_damage;
    public int AMMO_explosion_fx_id;

    public GameObject BEAM_target;
    public GameObject BEAM_source;
    public bool BEAM_lock;
    /// <summary>
    /// Scaled by 10 into the velocity change given to the target on impact.
    /// </summary>
    public float BEAM_strength;
    public float BEAM_range;
    public GameObject BEAM_owner;

    public BoxCollider BEAM_collider;
    
    private Rigidbody AMMO_rigidbody;
    private float AMMO_lifetime;

    public GameObject AMMO_from_ship;

    public LineRenderer ionbeam;
    public Material ionbeam_material;

    private Vector3 tmptarget;
    private GameObject beam_explosion;

    void Awake()
    {
        AMMO_rigidbody = GetComponent<Rigidbody>();
        AMMO_rigidbody.detectCollisions = true;
    }

    void Start()
    {    
        AMMO_explosion_fx_id = 2;    
        AMMO_lifetime = 0f;

        ionbeam.positionCount = 5;
        ionbeam.GetComponent<Renderer>().material = ionbeam_material;
        ionbeam.startWidth = 0.2f;
        ionbeam.endWidth = 10f;

        BEAM_lock = false;
    }

    void Update()
    {
        AMMO_lifetime = AMMO_lifetime + (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        if (ionbeam != null && BEAM_source != null && BEAM_target != null)
        {      
            ionbeam.GetComponent<Renderer>().enabled = true;    

            for (int i = 0; i < ionbeam.positionCount; i++)
            {
                // With five points percent runs 0, 0.25, 0.5, 0.75 and 1, spacing them evenly from
                // the source to the shot, each offset by up to three units, ends included.
                var percent = (float)i / (float)(ionbeam.positionCount -1);
                ionbeam.SetPosition(i, Vector3.Lerp(BEAM_source.transform.position, this.transform.position, percent) + (Random.insideUnitSphere * 3f));
            }

            // Width at the shot end is re-rolled between 5 and 10 every frame, giving the flicker.
            ionbeam.endWidth = UnityEngine.Random.Range(5f, 10f);

            if (BEAM_lock)
            {
                AMMO_rigidbody.detectCollisions = false;
                
                this.transform.position = tmptarget + BEAM_target.transform.position;
                // The hit effect is moved with the shot so it stays on the target.
                beam_explosion.transform.position = this.transform.position;
            }

            Vector2 newOffset = new Vector2(AMMO_lifetime * 10f, 0f);
            ionbeam.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", newOffset);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag != "player_ship" && collision.gameObject.tag != "AMMO")
        {               
            if (AMMO_rigidbody != null)
            {
                AMMO_rigidbody.isKinematic = true;
            }
            
            ContactPoint contact = collision.contacts[0];

            if (BEAM_target != null)
            {
                tmptarget = contact.point - BEAM_target.transform.position;
            }

            this.transform.position = contact.point;

            //fx  
            beam_explosion = Instantiate(GlobalPrefabs.FX_explosion[AMMO_explosion_fx_id]);
            beam_explosion.transform.position = this.gameObject.transform.position;
            Destroy(beam_explosion, 3f);

            Destroy(gameObject, 3f); //destroy on hit        

            BEAM_lock = true;
            
            // The pull applies only when the struck object is the intended target and has a
            // rigidbody.
            if (BEAM_target != null && BEAM_target == collision.gameObject && collision.gameObject.GetComponent<Rigidbody>() != null)
            {
                Vector3 tmpDirection = (BEAM_source.transform.position - this.transform.position).normalized;
                float forceMultiplier = 10f;

                // VelocityChange ignores mass: BEAM_strength 2 gives the target 20 units per
                // second toward the source in one step.
                BEAM_target.GetComponent<Rigidbody>().AddForce(tmpDirection * (BEAM_strength * forceMultiplier), ForceMode.VelocityChange);                    
            }
        }
        else
        {
            Destroy(this.gameObject); 
        }
    }
}
