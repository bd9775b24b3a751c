/*
 * Runs a floating cargo crate or a close-range lockbox in the game world, holding an item
 * inventory, a credit wallet, hit points and a countdown lifetime. Start fills defaults and the
 * lifetime. Update then counts the lifetime down slowly while the crate is sealed and at full game
 * speed once it has been opened, and spawns an explosion and destroys the object when the lifetime
 * drops below zero. Damage and an NPC emptying the crate both end it the same way, by setting the
 * lifetime to zero. Mouse handlers either target the crate from the ship or, for a lockbox,
 * highlight it and open the cargo transfer panel after a plot check. The cargo methods move items
 * to a ship, then re-run mission objectives and refresh the transfer panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System;

public class CRATE : MonoBehaviour
{
    /// <summary>
    /// Counts down toward destruction; Start fills it only when it is zero or negative, so a value
    /// set beforehand survives.
    /// </summary>
    public float CRATE_lifetime;
    /// <summary>
    /// Set only in Start, to 300 or 3600 by mission status; nothing in this class reads it
    /// afterwards.
    /// </summary>
    public float CRATE_max_lifetime;
    public string CRATE_name;
    public string CRATE_class;
    public string CRATE_owner;
    public string CRATE_faction;
    public string CRATE_icon_filename;
    public int CRATE_level;
    public float CRATE_max_capacity;
    /// <summary>
    /// Grows by item quantity, not by quantity times size, while the capacity check in
    /// addToCrateCargo uses quantity times size.
    /// </summary>
    public float CRATE_used_space;
    public float CRATE_hp;
    public float CRATE_max_hp;
    public float CRATE_credits;
    public bool CRATE_in_range;
    public GameObject cargo_transfer_panel;
    public List<DATABASE_ITEM> CRATE_inventory = new List<DATABASE_ITEM>();
    public Vector3 CRATE_rotation_dir;
    public GameObject CRATE_explosion;
    public GameObject CRATE_model;
    public string CRATE_scripting_filename;
    public int CRATE_scripting_id;
    /// <summary>
    /// Set by OnMouseDown when the lockbox transfer panel is opened; once true, Update pays out
    /// credits and switches to the fast countdown.
    /// </summary>
    public bool CRATE_has_been_opened = false;
    public bool CRATE_unsealed;

    public bool MISSION_obj = false;
    /// <summary>
    /// Any value above zero turns the crate into a mission objective in Start.
    /// </summary>
    public int MISSION_key = 0;
    public string MISSION_crate_owner;

    public MeshRenderer HIGHLIGHT_lockbox;
    public Material HIGHLIGHT_original_mat;
    public Material HIGHLIGHT_hologram_mat;
    public GameObject fps_cam_head;

    public float GAMETIMER;
    /// <summary>
    /// Time.time of the previous targeting click, used to detect a double click.
    /// </summary>
    private float double_click_timer;

    /// <summary>
    /// Only the exact text "Locked" makes OnMouseDown require lockCheck.
    /// </summary>
    public string CRATE_lockbox_islocked;
    public string CRATE_lockbox_plottrigger;
    public string CRATE_lockbox_checkval;

    void Start()
    {
        // Keeps the renderer's material from before any highlight, so OnMouseExit can put it back
        // after OnMouseOver swaps in the hologram.
        HIGHLIGHT_lockbox = this.GetComponent<MeshRenderer>();

        if (HIGHLIGHT_lockbox != null)
        {
            HIGHLIGHT_original_mat = HIGHLIGHT_lockbox.material;
        }

        CRATE_icon_filename = "ejection_crate.png";

        if (MISSION_key > 0)
        {
            MISSION_obj = true;
        }

        // A crate spawned without a lifetime gets 300 normally or 3600 as a mission crate, plus
        // fresh capacity. A preset lifetime keeps its value and its existing capacity.
        if (CRATE_lifetime <= 0)
        {
            if (MISSION_obj == false)
            {
                CRATE_lifetime = 300; //5 minutes
            }
            else { CRATE_lifetime = 3600*1; }

            CRATE_max_lifetime = CRATE_lifetime;
            CRATE_max_capacity = 1000;
            CRATE_has_been_opened = false;
        }
        else
        {
            if (MISSION_obj == false)
            {
                CRATE_max_lifetime = 300;
            }
            else { CRATE_max_lifetime = 3600*1; }
        }

        CRATE_faction = "Unknown";
        CRATE_level = 1;
        CRATE_used_space = 0;
        CRATE_max_hp = 1000;
        CRATE_hp = CRATE_max_hp;

        cargo_transfer_panel = MAIN_gui.UI_PANEL[5];

        // The integer overload of Random.Range is used, so each axis is a whole number from -180
        // to 179.
        CRATE_rotation_dir = new Vector3(UnityEngine.Random.Range(-180, 180), UnityEngine.Random.Range(-180, 180), UnityEngine.Random.Range(-180, 180));

        CRATE_explosion = GlobalPrefabs.FX_explosion[2];

        if (CRATE_class != "Lockbox")
        {
            // Ordinary crates are moved under the map objects container with worldPositionStays
            // false. A lockbox stays where it is and only looks up the camera head, which the
            // distance checks need.
            this.gameObject.transform.SetParent(MAIN_gui.GO.GetComponent<MAIN_gui>().map_objects.transform, false);
        }
        else
        {
            fps_cam_head = GameObject.Find("cam_head");
        }
        
    }


    //----BEGIN UPDATE FUNCTIONS----
    void Update()
    {
        // An opened crate hands over its whole wallet on the first frame and is marked unsealed.
        // From then on only the unsealed block below lowers the lifetime.
        if (CRATE_has_been_opened == true)
        {
            if (CRATE_credits > 0)
            {
                getCrateCredits(1);
            }
            CRATE_unsealed = true;
        }
        else {
            // Sealed decay runs at 5% of game speed. A 300 lifetime at speed 1 lasts 300 / 0.05 =
            // 6000 seconds.
            CRATE_lifetime -= Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed * 0.05f;
        }

        //Check if opened and start a timer to destruction
        if (CRATE_unsealed == true)
        {
            // Unsealed decay runs at full game speed, so the same 300 lifetime lasts 300 seconds
            // after opening.
            GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
            CRATE_lifetime -= GAMETIMER;
        }

        // The test is strict, so a lifetime set to exactly 0 explodes only after the next frame's
        // decrement takes it below zero.
        if (CRATE_lifetime < 0)
        {
            Instantiate(CRATE_explosion, gameObject.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

        if (CRATE_class == "Lockbox")
        {
            // Leaving the 3-unit reach closes the transfer panel only if it is showing this crate.
            // OnMouseExit is then called to drop the highlight.
            if (Vector3.Distance(fps_cam_head.transform.position, transform.position) > 3)
            {
                if (cargo_transfer_panel.activeSelf == true)
                {
                    if (cargo_transfer_panel.GetComponent<TRANSFER_CARGO>().CARGO_gameobject == gameObject)
                    {
                        MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(CRATE_model, "close");
                    }                    
                }
                OnMouseExit();
            }
        }
    }
    //----END UPDATE FUNCTIONS----

    public void getCrateCredits(float percent)
    {
        // Pays out CRATE_credits times percent, for example 2000 × 1 = 2000 added and shown as
        // "2,000". The wallet is then cleared whatever percent was, so nothing is kept for a later
        // call. Each payout also adds 0.05 to the crate skill-point bonus on the pilot panel.
        if (CRATE_credits > 0 && percent > 0)
        {
            float cred_add = CRATE_credits * percent;
            
            GlobalVars.PLAYER_credits += cred_add;
            MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_crate += 0.05f; 
            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("add_credits.png", cred_add.ToString("n0") + " Credits Recovered", 
                "The crate contained a digital wallet with " + cred_add.ToString("n0")  + " credits. The wallet has been recovered and the credits have been transfered to your account. Spend your new fortune wisely.");

            CRATE_credits = 0f;
        }
    }

    void OnMouseDown()
    {
        // A lockbox opens the transfer panel only when the click is not over the HUD or other UI.
        // A locked one opens only if lockCheck passes for its plot trigger and value.
        if (CRATE_class == "Lockbox" && !MAIN_gui.checkMouseOverUItag("hud_ui") && !MAIN_gui.checkMouseOverUI())
        {
            if (CRATE_lockbox_islocked == "Locked")
            {
                if (lockCheck(CRATE_lockbox_plottrigger, CRATE_lockbox_checkval) == true)
                {
                    MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(CRATE_model, "open");
                    CRATE_has_been_opened = true;
                }
            }
            else
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(CRATE_model, "open");
                CRATE_has_been_opened = true;
            }
        }

        // Plain clicks on an ordinary crate add it to ship targeting, and a second click within 1
        // second of the last also starts autopilot to it. Alt-clicks instead send it to the fleet
        // panel as a target for all selected ships. A click with left control held and no alt does
        // nothing.
        if (CRATE_class != "Lockbox" && !MAIN_gui.checkMouseOverUItag("hud_ui") && !MAIN_gui.checkMouseOverUI()){
            if (!Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt))
            {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(gameObject);

                //AUTOPILOT IF DOUBLE CLICKED
                if ((Time.time - double_click_timer) < 1f)
                {
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget(gameObject);
                }
                double_click_timer = Time.time;

                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2); //SFX lock target
            }
            else
            {
                if (Input.GetKey(GlobalVars.KEY_OPTIONS_lalt))
                {
                    PANEL_fleet.GO.GetComponent<PANEL_fleet>().clickTargetAllSelected(gameObject);
                }
            }
            
        }
    }

    void OnMouseOver()
    {
        if (CRATE_class == "Lockbox")
        {
            // The hover highlight applies only within 3 units of the camera head, matching the
            // range at which Update closes the panel.
            if (Vector3.Distance(fps_cam_head.transform.position, gameObject.transform.position) < 3)
            {
                MeshRenderer target_mr = this.GetComponent<MeshRenderer>();
                Texture mat_texture = target_mr.material.GetTexture("_MainTex");

                // The shared hologram material takes this renderer's main texture before it is
                // assigned, so the highlight keeps the crate's texture with a cyan tint.
                MAIN_gui.GO.GetComponent<MAIN_gui>().MAT_hologram.SetTexture("_MainTex", mat_texture);
                target_mr.material = MAIN_gui.GO.GetComponent<MAIN_gui>().MAT_hologram;
                target_mr.material.SetColor("_Color", new Color(0, 1, 1, 0.15f));
                target_mr.material.SetColor("_HoloColor", new Color(0, 1, 1, 0.35f));
            }
        }
    }

    void OnMouseExit()
    {
        if (CRATE_class == "Lockbox")
        {
            //NOT CONNECTED TO THE TRANSFER PANEL, SO UNHIGHLIGHT
            if (cargo_transfer_panel.activeSelf == false || cargo_transfer_panel.GetComponent<TRANSFER_CARGO>().CARGO_gameobject != gameObject)
            {
                MeshRenderer target_mr = this.GetComponent<MeshRenderer>();
                target_mr.material = HIGHLIGHT_original_mat;
                target_mr.material.SetColor("_Color", HIGHLIGHT_original_mat.color);
            }
        }
    }

    public void addToCrateCargo(int item_id, int item_qty)
    {
        string r_str = "";

        // Nothing happens for an item id whose database entry is null.
        if (GlobalDatabase.DBITEMS[item_id] != null)
        {
            float crate_item_size = item_qty * GlobalDatabase.DBITEMS[item_id].DBsize;
            float shp_empty_space = CRATE_max_capacity - CRATE_used_space;
            // When the stack does not fit, capacity grows by the whole stack size, not by the
            // shortfall. With 1000 capacity, 900 used and 30 items of size 5, the 150 exceeds the
            // 100 free space and capacity becomes 1150.
            if (crate_item_size > shp_empty_space)
            {
                //EXPAND CRATE SIZE IF TOO SMALL (WARNING!! -MISSION CARGO TOO)
                CRATE_max_capacity += crate_item_size;
            }

            r_str = GlobalDatabase.DBITEMS[item_id].DBrawdata;

            if (r_str != "" && CRATE_inventory != null)
            {
                bool valid = false;
                // The quantity is added to every stackable entry with the same id. A new entry is
                // created only when none matched, so non-stackable items always get their own
                // entry.
                foreach (DATABASE_ITEM inv_item in CRATE_inventory)
                {
                    if (item_id == inv_item.DBid && inv_item.DBis_stackable == true)
                    {
                        valid = true;
                        inv_item.DBqty += item_qty;
                        CRATE_used_space += item_qty;
                    }
                }

                if (valid == false)
                {
                    CRATE_inventory.Add(new DATABASE_ITEM(r_str, item_qty, 0, ""));
                    CRATE_used_space += item_qty;
                }

                if (cargo_transfer_panel != null)
                {
                    // The transfer panel is redrawn only while the ship transfer state is on.
                    if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_transfer_state == true)
                    {
                        cargo_transfer_panel.GetComponent<TRANSFER_CARGO>().updateTransferCargo(gameObject);
                    }
                }
            }
        }
    }

    public void removeCargo(int cargo_id, int cargo_qty, GameObject cargobtn, GameObject access_ship)
    {
        // Only the last inventory entry with the matching id is handled, because of the break
        // below, and only when the accessing object is tagged SHIP.
        for (int i = CRATE_inventory.Count - 1; i >= 0; i--)
        {
            if (cargo_id == CRATE_inventory[i].DBid)
            {
                if (access_ship != null && access_ship.tag == "SHIP")
                {
                    // Free space is measured on access_ship, but the items are added to
                    // GlobalGUIVars.SHIP_gameobject's cargo.
                    float empty_space = access_ship.GetComponent<SHIP>().SHIP_max_cargo - access_ship.GetComponent<SHIP>().SHIP_cargo;
                    if (empty_space >= (cargo_qty * CRATE_inventory[i].DBsize))
                    {
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, cargo_qty);
                        cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);

                        // A request equal to or larger than the stack removes the entry and
                        // destroys its list button. The ship is still credited with the full
                        // requested quantity.
                        if (CRATE_inventory[i].DBqty - cargo_qty > 0)
                        {
                            CRATE_inventory[i].DBqty -= cargo_qty;

                            if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_transfer_state == true && cargo_transfer_panel != null)
                            {
                                cargo_transfer_panel.GetComponent<TRANSFER_CARGO>().updateTransferCargo(gameObject);
                            }
                        }
                        else
                        {
                            CRATE_inventory.RemoveAt(i);
                            Destroy(cargobtn);
                        }
                    }
                    else
                    {
                        //EMPTY THE REST THAT FITS!
                        int rem_cargo = Mathf.RoundToInt(Mathf.Floor(empty_space / CRATE_inventory[i].DBsize));
                        if (rem_cargo > 0)
                        {
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, rem_cargo);
                            CRATE_inventory[i].DBqty -= rem_cargo;
                        }
                    }
                }
                break;
            }
        }

        // Mission objectives are rechecked after every removal attempt, even when nothing moved.
        MAIN_missions.GO.GetComponent<MAIN_missions>().checkMissionObjectives(gameObject); //CHECK MISSION OBJ STATUS

        if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_transfer_state == true && cargo_transfer_panel != null)
        {
            cargo_transfer_panel.GetComponent<TRANSFER_CARGO>().updateTransferCargo(gameObject);
        }
    }

    public void removeAllCargo(GameObject access_ship)
    {
        bool update_panel;

        // The walk runs from the last entry back to the first, so RemoveAt does not shift entries
        // still to be visited.
        for (int i = CRATE_inventory.Count - 1; i >= 0; i--)
        {
            if (access_ship != null && access_ship.tag == "SHIP")
            {
                float empty_space = access_ship.GetComponent<SHIP>().SHIP_max_cargo - access_ship.GetComponent<SHIP>().SHIP_cargo;
                if (empty_space >= (CRATE_inventory[i].DBqty * CRATE_inventory[i].DBsize) && CRATE_inventory[i].DBqty > 0)
                {
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CRATE_inventory[i].DBid, CRATE_inventory[i].DBqty);
                    CRATE_inventory.RemoveAt(i);
                }
                else
                {
                    int rem_cargo = Mathf.RoundToInt(Mathf.Floor(empty_space / CRATE_inventory[i].DBsize)); //ROUNDED DOWN
                    if (rem_cargo > 0)
                    {
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CRATE_inventory[i].DBid, rem_cargo);
                        CRATE_inventory[i].DBqty -= rem_cargo;
                    }
                    else
                    {
                        // The first entry of which not even one unit fits ends the whole walk, so
                        // earlier entries are not tried even if they are smaller.
                        break;
                    }
                }
            }
            else if (access_ship != null && access_ship.tag == "NPC_SHIP" && MISSION_obj == false) //NPCs can't take from mission crates -IMPORTANT
            {
                float empty_space = access_ship.GetComponent<NPC_SHIP>().SHIP_max_cargo - access_ship.GetComponent<NPC_SHIP>().SHIP_cargo;
                if (empty_space >= (CRATE_inventory[i].DBqty * CRATE_inventory[i].DBsize) && CRATE_inventory[i].DBqty > 0)
                {
                    access_ship.GetComponent<NPC_SHIP>().addToShipCargo(CRATE_inventory[i].DBid, CRATE_inventory[i].DBqty);
                    CRATE_inventory.RemoveAt(i);
                }
                else
                {
                    int rem_cargo = Mathf.RoundToInt(Mathf.Floor(empty_space / CRATE_inventory[i].DBsize)); //ROUNDED DOWN
                    if (rem_cargo > 0)
                    {
                        access_ship.GetComponent<NPC_SHIP>().addToShipCargo(CRATE_inventory[i].DBid, rem_cargo);
                        CRATE_inventory[i].DBqty -= rem_cargo;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        update_panel = true;

        // After an NPC looting pass, a crate with no entry of positive quantity, including an
        // empty inventory, gets lifetime 0 and explodes on a following Update. The transfer panel
        // is not refreshed after an NPC pass.
        if (access_ship != null && access_ship.tag == "NPC_SHIP" && MISSION_obj == false)
        {
            bool get_killed = true;

            for (int i = 0; i < CRATE_inventory.Count; i++)
            {
                if (CRATE_inventory[i].DBqty > 0)
                {
                    get_killed = false;
                }
            }

            //DELETE CARGO CRATE IF EMPTY
            if (get_killed == true)
            {
                CRATE_lifetime = 0;
            }

            update_panel = false;
        }

        MAIN_missions.GO.GetComponent<MAIN_missions>().checkMissionObjectives(gameObject); //CHECK MISSION OBJ STATUS

        if (update_panel == true)
        {
            //ADDED MISSION CARGO CRATE TO NOT UPDATE PANEL
            if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_transfer_state == true && cargo_transfer_panel != null)
            {
                cargo_transfer_panel.GetComponent<TRANSFER_CARGO>().updateTransferCargo(gameObject);
            }
        }
    }

    public void takeDamage(int ammo_id, float dmg_value, GameObject owner_go)
    {
        // An item's impact, energy and explosive parts (DBvalue_2..4) scale the hit; lasers, beams
        // and blanks (id 0 or less) hit for the value as it is. A crate has no resistances.
        if (ammo_id > 0)
        {
            // The three values are parsed with float.Parse on each hit and summed. For example
            // 0.5, 0.3 and 0.2 give a multiplier of 1.0.
            dmg_value *= float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_2) + float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_3) + float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_4);
        }

        CRATE_hp -= dmg_value;

        // The damage number is shown on the HUD only when the shooter is tagged SHIP.
        if (owner_go != null && owner_go.tag == "SHIP")
        {
            MAIN_gui.GO.GetComponent<MAIN_gui>().showUIHud("damage", dmg_value, gameObject);
        }

        //DESTROYED: THE LIFETIME RUNS OUT AND UPDATE BLOWS THE CRATE UP WITH ITS CONTENTS
        if (CRATE_hp <= 0)
        {
            CRATE_lifetime = 0;
        }
    }


    //CHECK LOCK OF LOCKBOX
    public bool lockCheck(string lockname, string lockvalue)
    {
        bool plot_ok = false;

        // Passes when any plot entry with the given name has a value at least lockvalue. With a
        // plot value of 3 and a check value of 2 the lock opens. A plot value that does not parse
        // counts as 0. lockvalue goes through int.Parse on each name match, so a non-numeric value
        // throws there. With no matching name the result is false.
        foreach (PLAYER_PLOT plot in GlobalVars.PLAYER_plot)
        {
            if (plot.PLOTname == lockname)
            {
                int lock_val_int = 0;
                int.TryParse(plot.PLOTvalue, out lock_val_int);

                if (lock_val_int >= int.Parse(lockvalue))
                {
                    plot_ok = true;
                    break;
                }
            }
        }
        return plot_ok;
    }
}
