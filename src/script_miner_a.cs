/*
 * Runs a mining beam that homes on BEAM_target, locks where it first touches something, and then
 * wanders around that spot while a line is drawn from BEAM_source. A hit on the target RESOURCE of
 * subclass "Raw Ore" or "Raw Energy" works out a harvest amount from beam level, harvest power,
 * resource level, the sandbox rate and an optional per-ore bonus. That amount is cut down to fit
 * the ship's free cargo, and the ore then goes into cargo, stats, experience and the HUD, and is
 * taken from the resource. A hit on a STAR gives a fixed item in the same way.
 * MODULE_special_ability must be set before Start, and the beam is destroyed 3 seconds after its
 * first qualifying hit.
 */
using UnityEngine;

public class script_miner_a : MonoBehaviour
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

    private float AMMO_lifetime;
    public GameObject AMMO_from_ship;
    public float BEAM_harvest;
    public float BEAM_level;
    public LineRenderer ionbeam;
    public Material ionbeam_material;
    private Vector3 tmptarget;
    private Vector3 goto_beampos;
    private Mesh target_mesh;
    private Vector3[] target_vertices;
    private int random_point;
    /// <summary>
    /// Crawl speed and radius stay 0 unless the hit object is a RESOURCE with a positive value;
    /// with both at 0, a locked beam stays where it hit.
    /// </summary>
    private float beam_crawl_speed;
    private float beam_crawl_position;
    float beam_journey_length;
    private float beam_start_time;
    private float beam_changed_dir_timer;
    public GameObject MODULE_ui_btn;
    public string MODULE_special_ability;
    private float special_ore_bonus_id_a;
    private float special_ore_bonus_value_a;


    private void Awake()
    {
        AMMO_rigidbody = GetComponent<Rigidbody>();
        AMMO_rigidbody.detectCollisions = true;
    }

    void Start()
    {
        AMMO_explosion_fx_id = 2;
        AMMO_lifetime = 0;
        goto_beampos = Vector3.zero;
        ionbeam.positionCount = 2;
        ionbeam.GetComponent<Renderer>().material = ionbeam_material;
        ionbeam.startWidth = 1.25f;
        ionbeam.endWidth = 1.25f;
        ionbeam.numCapVertices = 0;
        ionbeam.numCornerVertices = 0;
        BEAM_lock = false;
        beam_changed_dir_timer = 0;

        // MODULE_special_ability must hold at least two comma-separated numbers: "3,0.5" gives
        // bonus ore id 3 and bonus fraction 0.5. A missing second part or non-numeric text throws
        // here in Start.
        string[] spbx = MODULE_special_ability.Split(','); 
        special_ore_bonus_id_a = int.Parse(spbx[0]);
        special_ore_bonus_value_a = float.Parse(spbx[1]);
    }

    // Update is called once per frame
    void Update()
    {
        AMMO_lifetime += (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

        if (ionbeam != null)
        {
            if (BEAM_source != null && BEAM_target != null)
            {
                ionbeam.enabled = true;
                ionbeam.SetPosition(0, BEAM_source.transform.position);
                ionbeam.SetPosition(1, transform.position);
                var mo = new Vector2(AMMO_lifetime, 0);
                ionbeam.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", mo);

                if (BEAM_lock)
                {
                    // Removing the rigidbody on lock means physics no longer moves the beam end;
                    // only the crawl below moves it.
                    Destroy(AMMO_rigidbody);

                    // A new wander point is picked once per scaled second of lifetime; at lifetime
                    // 2.3 the next pick is at 3.3. Each pick is offset within ±beam_crawl_position
                    // per axis from the current position, so the drift builds up over time.
                    if (AMMO_lifetime > beam_changed_dir_timer)
                    {
                        beam_changed_dir_timer = AMMO_lifetime + 1.0f;
                        goto_beampos = transform.position + new Vector3(Random.Range(-beam_crawl_position, beam_crawl_position), Random.Range(-beam_crawl_position, beam_crawl_position), Random.Range(-beam_crawl_position, beam_crawl_position));
                    }
                    transform.position = Vector3.MoveTowards(transform.position, goto_beampos, Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed * beam_crawl_speed);

                }
                else
                {
                    // Before locking, the beam end homes straight on the target at 10 units per
                    // scaled second.
                    transform.position = Vector3.MoveTowards(transform.position, BEAM_target.transform.position, Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed * 10f);
                }
            }
            else
            {
                // The beam is removed as soon as its source or target is gone, or when it has no
                // line renderer.
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {

        // This lock step runs for any object not tagged player_ship or AMMO, not only BEAM_target.
        // With no target it returns, which also skips the harvesting and star handling below.
        if (collision.gameObject.tag != "player_ship" && collision.gameObject.tag != "AMMO")
        {
            ContactPoint gunZ_cp = collision.contacts[0];
            if (BEAM_target != null)
            {
                tmptarget = gunZ_cp.point - BEAM_target.transform.position;
            }
            else
            {
                return;
            }
            transform.position = gunZ_cp.point;
            // The 3-second removal and the lock take effect on the first qualifying hit, whatever
            // the object is.
            Destroy(gameObject, 3.0f);
            BEAM_lock = true;
            transform.position = tmptarget + BEAM_target.transform.position;

            if (collision.gameObject.tag == "RESOURCE")
            {
                if (collision.gameObject.GetComponent<RESOURCE>().RESOURCE_value > 0)
                {
                    // Crawl speed is BEAM_harvest/5 clamped to 5..25 (harvest 60 gives 12, harvest
                    // 10 gives 5). Crawl radius is the resource value/5 clamped to 1..20 (value
                    // 300 gives 20).
                    beam_crawl_speed = Mathf.Clamp(BEAM_harvest / 5f, 5, 25);
                    beam_crawl_position = Mathf.Clamp(collision.gameObject.GetComponent<RESOURCE>().RESOURCE_value / 5f, 1, 20);
                    goto_beampos = transform.position + new Vector3(Random.Range(-beam_crawl_position, beam_crawl_position), Random.Range(-beam_crawl_position, beam_crawl_position), Random.Range(-beam_crawl_position, beam_crawl_position));
                    beam_journey_length = Vector3.Distance(tmptarget, goto_beampos);
                    beam_start_time = Time.time;
                }
            }
        }

        // Harvesting needs the hit object to be the beam's own target and tagged RESOURCE; it runs
        // after the lock step above, so both apply to the same hit.
        if (collision.gameObject.tag == "RESOURCE" && collision.gameObject == BEAM_target) // handle resources harvesting
        {
            if (collision.gameObject.GetComponent<RESOURCE>().RESOURCE_subclass == "Raw Ore" || collision.gameObject.GetComponent<RESOURCE>().RESOURCE_subclass == "Raw Energy")
            { // in order to accept as minable object tag must equal this from RESOURCE.cs : RESOURCE_subclass
                BEAM_lock = true;
                // For example, beam level 3, resource level 5 and harvest 10 give 8, which the
                // clamp to 1..1000 keeps. A harvest rate of 1.5 makes 12, and a matching bonus ore
                // with fraction 0.5 raises it to 18.
                float level_modifier = (BEAM_level - collision.gameObject.GetComponent<RESOURCE>().RESOURCE_level) + BEAM_harvest;
                level_modifier = Mathf.Clamp(level_modifier, 1, 1000) * GlobalVars.SANDBOX_resource_harvest_rate;

                if (collision.gameObject.GetComponent<RESOURCE>().RESOURCE_id == special_ore_bonus_id_a)
                {
                    level_modifier += (level_modifier * special_ore_bonus_value_a);
                }

                int NEW_LEVEL_MOD = Mathf.RoundToInt(level_modifier);
                // The rounded amount never falls below BEAM_level: a result of 2 with beam level 3
                // becomes 3.
                if (NEW_LEVEL_MOD <= BEAM_level)
                {
                    NEW_LEVEL_MOD = Mathf.RoundToInt(BEAM_level);
                }

                // A resource with value 0 or below gives nothing: no effect, cargo, experience or
                // drain.
                if (collision.gameObject.GetComponent<RESOURCE>().RESOURCE_value > 0)
                {

                    GameObject BEAM_hit_fx = Instantiate(GlobalPrefabs.FX_explosion[15]);
                    BEAM_hit_fx.transform.position = transform.position;
                    if (BEAM_source != null)
                    {
                        BEAM_hit_fx.transform.LookAt(BEAM_source.transform);
                    }
                    Destroy(BEAM_hit_fx, 15.0f);
                    // RESOURCE_items is a comma list of item ids, and each id gets NEW_LEVEL_MOD
                    // units. A non-numeric entry makes int.Parse throw.
                    string[] resource_item; resource_item = collision.gameObject.GetComponent<RESOURCE>().RESOURCE_items.Split(',');

                    foreach (string do_each_res_item in resource_item)
                    {
                        int dat_item = int.Parse(do_each_res_item);

                        if (AMMO_from_ship != null)
                        {
                            if (AMMO_from_ship.tag == "SHIP" && dat_item>0)
                            {
                                float item_size = GlobalDatabase.DBITEMS[dat_item].DBsize;

                                // With max cargo 100, cargo 90, item size 2 and amount 18, 36
                                // units would overflow, so the amount becomes floor(10 / 2) = 5.
                                // NEW_LEVEL_MOD is shared by the whole loop, so a cut for one item
                                // also lowers later items, the HUD, the skill bonus and the drain.
                                if((AMMO_from_ship.GetComponent<SHIP>().SHIP_cargo + (item_size*NEW_LEVEL_MOD)) > AMMO_from_ship.GetComponent<SHIP>().SHIP_max_cargo)
                                {
                                    NEW_LEVEL_MOD = Mathf.FloorToInt((AMMO_from_ship.GetComponent<SHIP>().SHIP_max_cargo - AMMO_from_ship.GetComponent<SHIP>().SHIP_cargo) / GlobalDatabase.DBITEMS[dat_item].DBsize);
                                }

                                // With no room, the module is switched off and the method returns
                                // before experience and the drain. Items earlier in the list stay
                                // in cargo.
                                if(NEW_LEVEL_MOD < 1)
                                {
                                    MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("need_space.png", "Ship Cargo Bay is Full.", "You do not have enough room in your cargo bay to continue mining. To save on repair costs, all mining lasers have been deactivated.");
                                    return;
                                }

                                if (dat_item > 0) AMMO_from_ship.GetComponent<SHIP>().addToShipCargo(dat_item, NEW_LEVEL_MOD); // ore goes into cargo bay of ship
                                // Item ids 1 to 11 each add the amount to player stat slot id +
                                // 10.
                                if (dat_item == 1) GlobalVars.PLAYER_stats[11].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 2) GlobalVars.PLAYER_stats[12].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 3) GlobalVars.PLAYER_stats[13].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 4) GlobalVars.PLAYER_stats[14].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 5) GlobalVars.PLAYER_stats[15].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 6) GlobalVars.PLAYER_stats[16].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 7) GlobalVars.PLAYER_stats[17].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 8) GlobalVars.PLAYER_stats[18].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 9) GlobalVars.PLAYER_stats[19].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 10) GlobalVars.PLAYER_stats[20].STATpoints += NEW_LEVEL_MOD;
                                if (dat_item == 11) GlobalVars.PLAYER_stats[21].STATpoints += NEW_LEVEL_MOD;

                            }
                            else if(AMMO_from_ship.tag == "NPC_SHIP" && dat_item > 0)
                            {
                                // The NPC_SHIP branch adds cargo without a capacity check.
                                AMMO_from_ship.GetComponent<NPC_SHIP>().addToShipCargo(dat_item, NEW_LEVEL_MOD);
                            }
                               
                            
                        }

                    }

                    if (AMMO_from_ship != null)
                    {
                        if (AMMO_from_ship.tag == "SHIP")
                        {
                            // Experience is BEAM_level plus the resource level for each harvesting
                            // hit, whatever amount was mined.
                            GlobalVars.PLAYER_xp += (BEAM_level + collision.gameObject.GetComponent<RESOURCE>().RESOURCE_level);
                        }
                        else if (AMMO_from_ship.tag == "NPC_SHIP")
                        {
                            AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_xp += (BEAM_level + collision.gameObject.GetComponent<RESOURCE>().RESOURCE_level);
                        }

                        // The HUD popup and mining skill points go only to the player ship or an
                        // NPC_SHIP with SHIP_is_merc set, and only for a positive amount.
                        if (NEW_LEVEL_MOD > 0)
                        {
                            if (AMMO_from_ship.tag == "SHIP" || (AMMO_from_ship.tag == "NPC_SHIP" && AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_is_merc))
                            {
                                MAIN_gui.GO.GetComponent<MAIN_gui>().showUIHud("harvest", NEW_LEVEL_MOD, collision.gameObject);
                                MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_mining += NEW_LEVEL_MOD;
                            }
                        }

                        // The resource gets the final amount and BEAM_level times the harvest
                        // ratio, rounded. This runs only when AMMO_from_ship is set.
                        collision.gameObject.GetComponent<RESOURCE>().harvestValue(NEW_LEVEL_MOD, Mathf.RoundToInt(BEAM_level * GlobalVars.SANDBOX_resource_harvest_ratio));
                        collision.gameObject.GetComponent<RESOURCE>().resourceUpdate(AMMO_from_ship);
                    }
                }
            }
        }

        // Star harvesting does not depend on BEAM_target or on the lock, and it fires on any hit
        // with a STAR-tagged object.
        if(collision.gameObject!=null && collision.gameObject.tag == "STAR" && AMMO_from_ship != null)
        {
            if (AMMO_from_ship.tag == "SHIP" || (AMMO_from_ship.tag == "NPC_SHIP" && AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_is_merc))
            {
                

                // The amount is (BEAM_level + BEAM_harvest) times the harvest rate, with no
                // resource level or ore bonus, and it never falls below BEAM_level. For example,
                // level 2, harvest 6 and rate 1 give 8.
                int NEW_LEVEL_MOD = Mathf.RoundToInt((BEAM_level + BEAM_harvest) * GlobalVars.SANDBOX_resource_harvest_rate);
                if (NEW_LEVEL_MOD <= BEAM_level)
                {
                    NEW_LEVEL_MOD = Mathf.RoundToInt(BEAM_level);
                }

                GameObject BEAM_hit_fx = Instantiate(GlobalPrefabs.FX_explosion[15]);
                BEAM_hit_fx.transform.position = transform.position;
                if (BEAM_source != null)
                {
                    BEAM_hit_fx.transform.LookAt(BEAM_source.transform);
                }
                Destroy(BEAM_hit_fx, 15.0f);

                int item_id = 11;
                float item_size = GlobalDatabase.DBITEMS[item_id].DBsize;

                // The same floor-of-free-space cut as for ore applies to the player ship and to an
                // NPC_SHIP with SHIP_is_merc set.
                if (AMMO_from_ship.tag == "SHIP" && (AMMO_from_ship.GetComponent<SHIP>().SHIP_cargo + (item_size * NEW_LEVEL_MOD)) > AMMO_from_ship.GetComponent<SHIP>().SHIP_max_cargo)
                {
                    NEW_LEVEL_MOD = Mathf.FloorToInt((AMMO_from_ship.GetComponent<SHIP>().SHIP_max_cargo - AMMO_from_ship.GetComponent<SHIP>().SHIP_cargo) / GlobalDatabase.DBITEMS[item_id].DBsize);
                }
                else if (AMMO_from_ship.tag == "NPC_SHIP" && AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_is_merc && (AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_cargo + (item_size * NEW_LEVEL_MOD)) > AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_max_cargo)
                {
                    NEW_LEVEL_MOD = Mathf.FloorToInt((AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_max_cargo - AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_cargo) / GlobalDatabase.DBITEMS[item_id].DBsize);
                }

                // Unlike ore, a full bay here switches the module off without a notification.
                if (NEW_LEVEL_MOD < 1)
                {
                    MODULE_ui_btn.GetComponent<list_module_script>().MODULE_is_active = false;
                    return;
                }

                
                // Stat slot 21 and one point of player experience are added for every star
                // harvest, even when the collecting ship is an NPC.
                if (item_id == 11) GlobalVars.PLAYER_stats[21].STATpoints += NEW_LEVEL_MOD;
                GlobalVars.PLAYER_xp += 1;

                if (AMMO_from_ship.tag == "SHIP") AMMO_from_ship.GetComponent<SHIP>().addToShipCargo(item_id, NEW_LEVEL_MOD);
                if (AMMO_from_ship.tag == "NPC_SHIP" && AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_is_merc) AMMO_from_ship.GetComponent<NPC_SHIP>().addToShipCargo(item_id, NEW_LEVEL_MOD);

                if (AMMO_from_ship != null)
                {
                    if (AMMO_from_ship.tag == "SHIP" || (AMMO_from_ship.tag == "NPC_SHIP" && NEW_LEVEL_MOD > 0 && AMMO_from_ship.GetComponent<NPC_SHIP>().SHIP_is_merc))
                    {
                        MAIN_gui.GO.GetComponent<MAIN_gui>().showUIHud("harvest", NEW_LEVEL_MOD, collision.gameObject);
                    }
                }
            }
        }
    }
}
