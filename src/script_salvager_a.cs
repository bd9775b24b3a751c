/*
 * Runs a salvage beam shot that draws a jittering line from BEAM_source to itself and harvests
 * from salvage resources it hits. Update advances a lifetime scaled by the world game speed,
 * redraws the line, scrolls its texture, and destroys the shot once the line renderer, source or
 * target is gone. OnCollisionEnter pins the shot to the contact point and stores its offset from
 * BEAM_target so Update can keep it riding on the target. Hits on Salvage resources take a harvest
 * amount from the resource and credit cargo, experience and stats to the ship in AMMO_from_ship.
 */
using UnityEngine;

public class script_salvager_a : MonoBehaviour
{
    public string AMMO_name;
    public string AMMO_type;
    public string AMMO_class;
    public float AMMO_damage;
    public int AMMO_explosion_fx_id;

    public GameObject BEAM_target;
    public GameObject BEAM_source;
    public bool BEAM_lock;
    
    private Rigidbody AMMO_rigidbody;
    /// <summary>
    /// Elapsed time scaled by the world game speed; it drives the texture scroll.
    /// </summary>
    private float AMMO_lifetime;

    public GameObject AMMO_from_ship;

    public float BEAM_harvest;
    public LineRenderer ionbeam;
    public Material ionbeam_material;

    /// <summary>
    /// Contact point minus the target's position at impact; adding it to the target's current
    /// position keeps the shot on the same spot as the target moves.
    /// </summary>
    private Vector3 tmptarget;

    /// <summary>
    /// Counts bonus-item rolls since the last win; each roll widens the winning range.
    /// </summary>
    int try_counter;

    void Awake()
    {
        AMMO_rigidbody = GetComponent<Rigidbody>();
        AMMO_rigidbody.detectCollisions = true;
    }

    void Start()
    {    
        AMMO_explosion_fx_id = 2;    
        AMMO_lifetime = 0f;

        ionbeam.positionCount = 3;
        ionbeam.GetComponent<Renderer>().material = ionbeam_material;
        ionbeam.startWidth = 0.25f;
        ionbeam.endWidth = 0.4f;

        BEAM_lock = false;
    }

    void Update()
    {
        AMMO_lifetime = AMMO_lifetime + (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        if (ionbeam != null && BEAM_source != null && BEAM_target != null)
        {      
            ionbeam.GetComponent<Renderer>().enabled = true;    
            ionbeam.SetPosition(0, BEAM_source.transform.position);
            ionbeam.SetPosition(ionbeam.positionCount - 1, BEAM_source.transform.position);

            // With three points the loop runs once, for i = 1: beamDistance is the whole
            // source-to-shot distance, and forward points from the shot to the source, so the
            // middle point lands on the shot itself before up to one unit of random offset.
            for (int i = 1; i <= ionbeam.positionCount - 2; i++)
            {
                float beamDistance = Vector3.Distance(BEAM_source.transform.position, this.transform.position) / (ionbeam.positionCount - 2);
                
                GameObject tmpFwd = new GameObject();

                tmpFwd.transform.position = this.transform.position;
                tmpFwd.transform.LookAt(BEAM_source.transform);

                Vector3 vectorPoint = BEAM_source.transform.position - (tmpFwd.transform.forward * (beamDistance * i));

                ionbeam.SetPosition(i, vectorPoint + (Random.insideUnitSphere * 1f));

                Destroy(tmpFwd);
            }

            // Once locked, collisions and physics are off and the position comes from the stored
            // offset, so the shot follows the target every frame.
            if (BEAM_lock)
            {
                AMMO_rigidbody.detectCollisions = false;
                AMMO_rigidbody.isKinematic = true;

                this.transform.position = tmptarget + BEAM_target.transform.position;
            }

            // The offset grows by 100 per unit of scaled lifetime, e.g. 0.5 gives an x offset of
            // 50, so the beam texture appears to flow.
            Vector2 newOffset = new Vector2(AMMO_lifetime * 100f, 0f);
            ionbeam.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", newOffset);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Anything but the player's ship or another shot locks the beam here, resources included.
        if (collision.gameObject.tag != "player_ship" && collision.gameObject.tag != "AMMO")
        {               
            ContactPoint contact = collision.contacts[0];

            if (BEAM_target != null)
            {
                    tmptarget = contact.point - BEAM_target.transform.position;
            }

            this.transform.position = contact.point;

            Destroy(gameObject, 3f); //destroy on hit        

            BEAM_lock = true;
        }

        if (collision.gameObject.tag == "RESOURCE" && collision.gameObject.GetComponent<RESOURCE>().RESOURCE_subclass == "Salvage")
        {
            BEAM_lock = true;

            // For example, base harvestability 2 times BEAM_harvest 3.2 is 6.4, which rounds to a
            // harvest of 6.
            int harvest = Mathf.RoundToInt(collision.gameObject.GetComponent<RESOURCE>().RESOURCE_base_harvestability * BEAM_harvest);

            // Nothing is taken, credited or rolled for once the resource's value is zero or below,
            // or when the harvest rounds to zero.
            if (collision.gameObject.GetComponent<RESOURCE>().RESOURCE_value > 0 && harvest > 0)
            {
                            collision.gameObject.GetComponent<RESOURCE>().RESOURCE_value -= harvest;

                            GameObject harvest_fx = Instantiate(GlobalPrefabs.FX_explosion[16]);
                            harvest_fx.transform.position = this.transform.position;
                            harvest_fx.transform.LookAt(BEAM_source.transform);
                            Destroy(harvest_fx, 10f);

                            // RESOURCE_items is read as comma-separated item ids; each entry must
                            // parse as an integer or int.Parse throws and the rest of this handler
                            // is skipped.
                            string[] itemarray = collision.gameObject.GetComponent<RESOURCE>().RESOURCE_items.Split(',');

                            foreach (string value in itemarray)
                            {
                                int item_id = int.Parse(value);

                                // NPC owner: ids above zero get harvest units of cargo, and
                                // experience rises by harvest plus resource level once per entry;
                                // items "5,0", harvest 6, level 2 give 6 of item 5 and 16
                                // experience.
                                if (AMMO_from_ship.tag == "NPC_SHIP")
                                {
                                    if (item_id > 0)
                                    {
                                        AMMO_from_ship.GetComponent<NPC_SHIP>().addToShipCargo(item_id, harvest);                        
                                    }

                                    AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_xp = AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_xp + harvest + collision.gameObject.GetComponent<RESOURCE>().RESOURCE_level;
                                }
                                                            
                                // Player ship: cargo as above, ids 20 to 23 also add the harvest
                                // to player stats 22 to 25, and player experience gains the
                                // harvest once per entry.
                                if (AMMO_from_ship.tag == "SHIP")
                                {
                                    if (item_id > 0)
                                    {
                                        AMMO_from_ship.GetComponent<SHIP>().addToShipCargo(item_id, harvest);                    
                                    }

                                    if (item_id == 20)
                                    {
                                        GlobalVars.PLAYER_stats[22].STATpoints += harvest;
                                    }

                                    if (item_id == 21)
                                    {
                                        GlobalVars.PLAYER_stats[23].STATpoints += harvest;
                                    }

                                    if (item_id == 22)
                                    {
                                        GlobalVars.PLAYER_stats[24].STATpoints += harvest;
                                    }

                                    if (item_id == 23)
                                    {
                                        GlobalVars.PLAYER_stats[25].STATpoints += harvest;
                                    }

                                    GlobalVars.PLAYER_xp += harvest;                                    
                                }   
                            }     

                            if (harvest > 0)
                            {
                                if (AMMO_from_ship.tag == "SHIP" || (AMMO_from_ship.tag == "NPC_SHIP" && AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_is_merc))
                                {
                                    MAIN_gui.GO.GetComponent<MAIN_gui>().showUIHud("harvest", harvest, collision.gameObject);                                
                                    MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_salvage += harvest;
                                }
                            }

                        if (AMMO_from_ship.tag == "SHIP")
                        {
                            try_counter ++;

                            // Random.Range(0, 1000) yields 0 to 999 and wins at or below 10 plus
                            // try_counter: on the first try after a reset the counter is 1, so 12
                            // in 1000; by the fifth, 16 in 1000.
                            float tmp_catch = (Random.Range(0, 1000) - try_counter);
                            int tmp_itemid = Random.Range(0, 5000);

                            if (tmp_catch <= 10 && GlobalDatabase.DBITEMS[tmp_itemid] != null)
                            {
                                AMMO_from_ship.GetComponent<SHIP>().addToShipCargo(tmp_itemid, 1);                    

                                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("crate.png", GlobalDatabase.DBITEMS[tmp_itemid].DBname + " Recovered", "Your salvager has recovered a " + GlobalDatabase.DBITEMS[tmp_itemid].DBname + ". This item has been stored in your ship's cargo bay.");

                                try_counter = 0;
                            }
                        }// end-if SHIP

            }  

            collision.gameObject.GetComponent<RESOURCE>().resourceUpdate(AMMO_from_ship);
        }

    }
}// end-class
