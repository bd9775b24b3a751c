/*
 * Builds and runs a space station. Start reads the station's save file into fields, resolves the
 * faction id and spawns the exterior model from the seed, so loading must come before the exterior
 * is built. Update releases docked NPC ships one at a time on a randomized timer. The mouse
 * handlers handle targeting, fleet orders and map editing. takeDamage lowers hp and turns repeated
 * player or merc attacks into faction score loss, a law-enforcement call and a higher dock fee.
 * addToStationStorage rewrites the storage section of the same save file.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class STATION : MonoBehaviour {
    // GRAPHICS 
    public GameObject[] STATION_main_models;
    /// <summary>
    /// Index 1 holds the material that createStationExterior applies to the model, and it may
    /// replace that element with a faction texture from MAIN_database; swapMaterial can apply any
    /// index.
    /// </summary>
    public Material[] STATION_materials;

    // MAP 
    public int STATION_line_id;
    /// <summary>
    /// Names the file under MOD/saves/&lt;savegame folder&gt;/stations/. A "filename" line inside
    /// that file overwrites it during loading, and addToStationStorage writes to whatever name it
    /// holds at that point.
    /// </summary>
    public string STATION_filename;

    // SAVE DATA  
    public string STATION_seed; // (CN) this is the (colors) - (models) - (rot x) - (rot y) - (glow). 
    public int STATION_maxstack; // (CN) the max amount of item type that can be stored. If equal "-1", then non storage station.  
    public string STATION_name; // (CN) the name of the station. 
    public int STATION_id; // (CN) the global station saved id (never changes). 
    public string STATION_type; // (CN) the type of station refer to faction files. 
    public string STATION_owner; // (CN) the owner of the station. 
    public string STATION_faction; // (CN) the faction of the station. 
    /// <summary>
    /// Resolved from STATION_faction through MAIN_vars after loading. Ids 1 to 18 pick a texture
    /// group, and takeDamage indexes PLAYER_factions with id − 1, skipping ids of 0 or below.
    /// </summary>
    public int STATION_faction_id;
    /// <summary>
    /// Parsed in createStationExterior as four comma-separated floats in the order r, g, b, a, for
    /// example "1,0.5,0,1".
    /// </summary>
    public string STATION_color; // (CN) the configured station faction color and from shaders. 
    public int STATION_level; // (CN) the level of the station for reputation purposes and difficulty in taking it over. 
    public float STATION_max_hp; // (CN) the station max HP or "structural integrity" value. 
    public float STATION_hp; // (CN) the current station HP or "structural integrity" value. 
    public string STATION_icon; // (CN) the icon associated with the station. 
    public float STATION_dockfee;
    public float STATION_dock_range;
    public string STATION_scripting_filename; // (CN) scripting filename. (SAVED)
    public int STATION_scripting_id; // (CN) scripting database id (not used). (SAVED)
    
    // SERVICES 
    public bool SERVICES_lounge;
    public bool SERVICES_market;
    public bool SERVICES_refinery;
    public bool SERVICES_garage;
    public bool SERVICES_university;
    public bool SERVICES_hangar;
    public bool SERVICES_storage;
    public bool SERVICES_fabricator;
    public bool SERVICES_contracts;
    public bool SERVICES_admin;

    // MISC 
    public bool STATION_prescanned = false;
    /// <summary>
    /// These three resistances are fractions removed from each damage type in takeDamage: 0.25
    /// removes a quarter of that type, and 1 removes all of it.
    /// </summary>
    public float STATION_impact_resistance;
    public float STATION_energy_resistance;
    public float STATION_explosive_resistance;
    public GameObject STATION_attacked_by; // (CN) the player's ship object that attacked it last. 
    public GameObject STATION_model; // (CN) the model object.
    /// <summary>
    /// Update reads Count every frame, so this list must exist before the first Update.
    /// </summary>
    public List<GameObject> NPC_docked_ships; // (CN) these are the ships that are docked with this station. 
    /// <summary>
    /// Counts scaled game seconds only while at least one ship is docked; the limit is 60 at start
    /// and is rerolled between 10 and 15 after each undock.
    /// </summary>
    public float NPC_dock_timer;
    public float NPC_dock_max_timer;
    private float double_click_timer;

    public float GAMETIMER;
    /// <summary>
    /// Counts hits from the player or from mercs; it is reset to 0 once it passes 50.
    /// </summary>
    private int attack_counter;
    public MeshCollider STATION_mesh_collider;

    void Start () {
        loadStationData(STATION_filename);
        // These values are set after loading, so the file cannot change the first undock delay or
        // the dock range.
        NPC_dock_max_timer = 60f;
        STATION_dock_range = 500f;
        attack_counter = 0;
    }

    void Update () {
        // Scales frame time by the game speed option, so a speed of 0 freezes the dock timer.
        GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
        if (NPC_docked_ships.Count > 0) {
            // The timer keeps its value when the list becomes empty, so a ship that docks later
            // may be released sooner than a full interval.
            NPC_dock_timer += 1 * GAMETIMER;
            if (NPC_dock_timer > NPC_dock_max_timer) {
                NPC_dock_max_timer = UnityEngine.Random.Range (10f, 15f);
                NPC_dock_timer = 0;
                // Releases the first non-null ship and returns right after removing it, so the
                // list is not enumerated again after it changes and at most one ship leaves per
                // expiry; null entries ahead of that ship stay in the list.
                foreach (GameObject ship in NPC_docked_ships) {
                    if (ship != null) {
                        ship.GetComponent<NPC_SHIP>().undockFromStation(); 
                        NPC_docked_ships.Remove(ship);
                        return;
                    }
                }
            }
        }
    }

    public void loadStationData(string filename) {
        // Each line is split on ';' and matched by its first two fields against known keys, with
        // the value in the third field. Unknown keys are ignored, and a repeated key keeps its
        // last value. Only lines whose first field is STATION or SERVICES must have further
        // fields, because the && check stops at the first mismatch.
        string[] items = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + filename);   
        bool hp_loaded = false;

        foreach (string item in items) {
            string[] infoblocks = item.Split(';');
            if (infoblocks[0] == "STATION" && infoblocks[1] == "id") {  // (CN) currently as "id" for legacy. 
                this.STATION_id = int.Parse(infoblocks[2]);  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "name") {  
                this.STATION_name = infoblocks[2];  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "type") {  
                this.STATION_type = infoblocks[2];  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "owner") {  
                this.STATION_owner = infoblocks[2];  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "faction") {  
                this.STATION_faction = infoblocks[2];  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "color") {  
                this.STATION_color = infoblocks[2];  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "level") {  
                this.STATION_level = int.Parse(infoblocks[2]);  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "icon") {  
                this.STATION_icon = infoblocks[2];  
            }
            
            if (infoblocks[0] == "STATION" && infoblocks[1] == "seed") {  
                this.STATION_seed = infoblocks[2];  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "filename") {  
                this.STATION_filename = infoblocks[2];  
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "max_hp") {  
                // Both max_hp and hp are read with int.Parse, so they must be written as whole
                // numbers in the file.
                this.STATION_max_hp = int.Parse(infoblocks[2]);  
            }
            // Until an hp line has been read, hp is reset to max_hp after every line. A file
            // without an hp line therefore starts at full health. With "max_hp;2000" followed
            // later by "hp;750", the station loads at 750.
            if (!hp_loaded) {
                this.STATION_hp = STATION_max_hp;
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "hp") {  
                this.STATION_hp = int.Parse(infoblocks[2]);  
                hp_loaded = true;
            }
            if (infoblocks[0] == "STATION" && infoblocks[1] == "dockfee") {  
                this.STATION_dockfee = float.Parse(infoblocks[2]);  
            }

            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "lounge") {  
                this.SERVICES_lounge = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "market") {  
                this.SERVICES_market = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "refinery") {  
                this.SERVICES_refinery = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "garage") {  
                this.SERVICES_garage = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "university") {  
                this.SERVICES_university = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "hangar") {  
                this.SERVICES_hangar = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "storage") {  
                this.SERVICES_storage = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "fabricator") {  
                this.SERVICES_fabricator = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "contracts") {  
                this.SERVICES_contracts = bool.Parse(infoblocks[2]);  
            } 
            if (infoblocks[0] == "SERVICES" && infoblocks[1] == "admin") {  
                this.SERVICES_admin = bool.Parse(infoblocks[2]);  
            } 

        }   
        // Done after the loop, so the faction line can appear anywhere in the file.
        STATION_faction_id = MAIN_vars.GO.GetComponent<MAIN_vars>().getFactionId(STATION_faction); 
        createStationExterior(STATION_seed);
    }

    public void createStationExterior(string seed) {
        // The seed needs at least four dash-separated parts. For the seed "2-3-1-2", the code
        // spawns STATION_main_models[3] and rotates the station to Euler angles (180, 180, 0).
        string[] parsed_seed = seed.Split('-');
        int model_int = int.Parse(parsed_seed[1]);
        STATION_model = Instantiate(STATION_main_models[model_int], new Vector3(0, 0, 0), Quaternion.identity); 
        // The model is parented and zeroed, so it sits at the station's origin; the rotation goes
        // on the station itself, so the model and this object's collider turn together.
        STATION_model.transform.SetParent(transform);
        STATION_model.transform.localPosition = new Vector3(0, 0, 0); 
        transform.eulerAngles = new Vector3(180 * int.Parse(parsed_seed[2]), 90 * int.Parse(parsed_seed[3]), 0);  
        // The chosen model must carry a MeshCollider, because its mesh is copied into this
        // object's collider so that collisions match the model that was spawned.
        STATION_mesh_collider.sharedMesh = STATION_model.GetComponent<MeshCollider>().sharedMesh;
        STATION_mesh_collider.convex = true;

        // (CN) swap the material here with a high resolution CUSTOM material . 
        if (STATION_faction_id == 1 || STATION_faction_id == 2 || STATION_faction_id == 3) {
            STATION_materials[1] = MAIN_database.GO.GetComponent<MAIN_database>().STATION_TEXTURES[1];
        }
        if (STATION_faction_id == 4 || STATION_faction_id == 5 || STATION_faction_id == 6) {
            STATION_materials[1] = MAIN_database.GO.GetComponent<MAIN_database>().STATION_TEXTURES[2];
        }
        if (STATION_faction_id == 7 || STATION_faction_id == 8 || STATION_faction_id == 9) {
            STATION_materials[1] = MAIN_database.GO.GetComponent<MAIN_database>().STATION_TEXTURES[3];
        }
        if (STATION_faction_id == 10 || STATION_faction_id == 11 || STATION_faction_id == 12) {
            STATION_materials[1] = MAIN_database.GO.GetComponent<MAIN_database>().STATION_TEXTURES[4];
        }
        if (STATION_faction_id == 13 || STATION_faction_id == 14 || STATION_faction_id == 15) {
            STATION_materials[1] = MAIN_database.GO.GetComponent<MAIN_database>().STATION_TEXTURES[5];
        }
        if (STATION_faction_id == 16 || STATION_faction_id == 17 || STATION_faction_id == 18) {
            STATION_materials[1] = MAIN_database.GO.GetComponent<MAIN_database>().STATION_TEXTURES[6];
        }
        STATION_model.GetComponent<MeshRenderer>().material = STATION_materials[1];
        string[] parsed_colors = STATION_color.Split(',');
        Color station_color = new Color(float.Parse(parsed_colors[0]), float.Parse(parsed_colors[1]), float.Parse(parsed_colors[2]), float.Parse(parsed_colors[3]));
        // Every particle system anywhere under the model gets the station color as its start
        // color.
        foreach(ParticleSystem ps in STATION_model.GetComponentsInChildren<ParticleSystem>()) {
            var station_ps = ps.main;
            station_ps.startColor = station_color;
        }
    }

    private void OnMouseDown() {
        if (!MAIN_gui.checkMouseOverUItag ("hud_ui") && !MAIN_gui.checkMouseOverUI () && !(Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol)) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt)) {
            // A press only checks for a double click, and a second press within one second
            // autopilots the ship to the station. Targeting itself happens on release. The timer
            // is updated on every accepted press, even when no player ship exists.
            if (Time.time - double_click_timer < 1f && GlobalGUIVars.SHIP_gameobject != null) {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget(this.gameObject);
            }
            double_click_timer = Time.time;
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (2);
        }
    }
    
    private void OnMouseUp() {
        if (!MAIN_gui.checkMouseOverUI ()) {
            if (GlobalVars.GAME_OPTIONS_map_editor_mode) {
                GameObject panel = GameObject.Find ("panel_map_editor"); 
                panel.GetComponent<PANEL_map_editor>().selected_map_object_line_id = STATION_line_id;
                // The map line is "STATION;<filename>;x;y;z" with coordinates written to one
                // decimal, for example a station at (10, 0, -3.52) gives "...;10.0;0.0;-3.5".
                string map_data = 
                    "STATION" + ";" + 
                    this.STATION_filename + ";" +
                    this.transform.position.x.ToString("F1") + ";" +
                    this.transform.position.y.ToString("F1") + ";" +
                    this.transform.position.z.ToString("F1");
                panel.GetComponent<PANEL_map_editor>().editMapData(map_data);     
            }
            else 
            {
                if (GlobalGUIVars.SHIP_gameobject != null) {
                    // A plain release targets the station. A release with left alt hands the
                    // station to the fleet panel. A release with only left control held does
                    // nothing.
                    if (!(Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol)) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt)) {   
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(this.gameObject); 
                    }
                    else
                    { 
                        if (Input.GetKey(GlobalVars.KEY_OPTIONS_lalt)) { 
                            PANEL_fleet.GO.GetComponent<PANEL_fleet>().clickTargetAllSelected(gameObject);
                        } 
                    }  
                }
            }
        }
    }

     void OnMouseDrag() {
        if (GlobalVars.GAME_OPTIONS_map_editor_mode) {
            // Keeps the station at its current screen-space depth, so dragging moves it in a plane
            // parallel to the screen.
            float distance = Camera.main.WorldToScreenPoint(transform.position).z;
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3( 
                Input.mousePosition.x ,
                Input.mousePosition.y,
                distance));
            transform.position = worldPosition;
        }
     }

    public void swapMaterial(string id) {
        // The id string is an index into STATION_materials, so "2" applies STATION_materials[2]; a
        // non-numeric id makes int.Parse throw, and an index outside the array throws as well.
        int id_num = int.Parse(id);
        STATION_model.GetComponent<MeshRenderer>().material = STATION_materials[id_num];
    }

    /// <summary>
    /// With ammo_id above 0, item values 2, 3 and 4 are read as base impact, energy and explosive
    /// damage, each multiplied by dmg_value, reduced by its resistance and then summed. Example:
    /// values 10, 5 and 0, dmg_value 2, impact resistance 0.5 and energy resistance 0 give 10 + 10
    /// + 0 = 20. Dividing by 3 gives about 6.67, and hp drops by about 0.067. With ammo_id 0, a
    /// dmg_value of 30 becomes 10, and hp drops by 0.1.
    /// </summary>
    public void takeDamage(int ammo_id, float dmg_value, GameObject owner_go) {
        // The attacker is stored before any checks, so a null owner clears the previous attacker.
        STATION_attacked_by = owner_go;
        // INCOMING DAMAGE AMOUNT 
        float energy_deduct_percent = 0;
        float explosive_deduct_percent = 0;
        if (ammo_id > 0) {
            float ammo_dmg = float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_2);  
            energy_deduct_percent = float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_3);  
            explosive_deduct_percent = float.Parse(GlobalDatabase.DBITEMS[ammo_id].DBvalue_4);  

            ammo_dmg = ammo_dmg * dmg_value;  
            energy_deduct_percent = energy_deduct_percent * dmg_value;  
            explosive_deduct_percent = explosive_deduct_percent * dmg_value;  

            // DAMAGE RESISTANCE  
            float dmg_deducted = ammo_dmg - (ammo_dmg * STATION_impact_resistance);
            energy_deduct_percent = energy_deduct_percent - (energy_deduct_percent * STATION_energy_resistance);
            explosive_deduct_percent = explosive_deduct_percent - (explosive_deduct_percent * STATION_explosive_resistance);

            // TOTAL DAMAGE CALCULATIONS
            dmg_value = (dmg_deducted + energy_deduct_percent + explosive_deduct_percent); 
        }  
        // ASSUMED LATENCY AMOUNT 
        dmg_value = dmg_value / 3; 

        STATION_hp -= (dmg_value / 100);

        // The HUD shows the value after the division by 3 but before the division by 100 that was
        // applied to hp.
        MAIN_gui.GO.GetComponent<MAIN_gui>().showUIHud("damage", dmg_value, gameObject);

        // ELIMINATE FRIENDS AND NPC SHIPS FROM ADDING TO MERC. 
        if (STATION_attacked_by != null) {
            // Only ships tagged SHIP and NPC ships flagged as mercs count; hits from other NPC
            // ships cause no score loss and don't add to the counter.
            if (STATION_attacked_by.tag == "SHIP" || (STATION_attacked_by.tag == "NPC_SHIP" && STATION_attacked_by.GetComponent<NPC_SHIP>().SHIP_is_merc)) {
                if (STATION_faction_id > 0) {
                    // Every counted hit lowers the player's score with this station's faction by
                    // the world option's per-shot amount.
                    GlobalVars.PLAYER_factions[STATION_faction_id-1].FACTIONscore -= GlobalVars.WORLD_OPTIONS_fraction_drop_per_shot;
                }
                attack_counter++;

                // Fires on the 51st counted hit. It shows a notice, calls law enforcement with the
                // value 5, raises the dock fee by 100 and resets the counter, so the sequence
                // repeats every 51 counted hits.
                if (attack_counter > 50) {
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify ("event_security_up.png", STATION_owner + " has successfully notified the Astrox Security Patrol. ", "An act of aggression has been reported to the Astrox Security Patrol (ASP). Law enforcement ships will arrive in approximately (5) seconds to secure the area. Please return to the nearest station immediately for your safety."); 
                    MAIN_vars.GO.GetComponent<MAIN_vars>().lawEnforcement(5, this.gameObject, STATION_attacked_by); 
                    STATION_dockfee += 100; 
                    attack_counter = 0; 
                }
            }
        }
    }

    // (GD4) this function requires you to add the item_qty to the existing item_qty, since you cannot overwrite it. 
    public void addToStationStorage(int item_id, int item_qty) {
        // Rewrites the whole save file. Lines up to and including the "<STORAGE>" marker are
        // copied unchanged. After the marker, each line with at least three fields is read as
        // STORAGE;id;qty with an optional fourth field. Lines after the marker that have fewer
        // than three fields are dropped. Every line written ends in \r\n.
        string temp_filepath = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + STATION_filename;
        string write_contents = "";
        bool found_storage_area = false;
        bool item_exists_already = false;
        int new_value = 0;
        string[] read_contents = File.ReadAllLines(temp_filepath);
        foreach (string line in read_contents) {
            string[] data_blocks = line.Split(';');
            if (found_storage_area == false) {
                if (data_blocks[0] != "<STORAGE>") {
                    write_contents += line + "\r\n";
                }
                else if (data_blocks[0] == "<STORAGE>") { 
                    found_storage_area = true; 
                    write_contents += line + "\r\n";
                }
            }
            else
            {   // INSIDE THE STORAGE AREA!  
                // CHECK IF THIS ENTRY EXISTS AND ADD TO IT 
                if (data_blocks[0] != null && data_blocks.Length > 2) {
                    // The second field must parse as an integer. Every line with a matching id
                    // gets item_qty added, so "STORAGE;12;40;0" plus 5 of item 12 becomes
                    // "STORAGE;12;45;0". A missing fourth field is written as 0.
                    if (item_id == int.Parse(data_blocks[1])) {
                        new_value = int.Parse(data_blocks[2]) + item_qty;
                        write_contents += "STORAGE;" + item_id.ToString() + ";" + new_value.ToString();
                        item_exists_already = true; 
                        if (data_blocks.Length > 3) { 
                            write_contents += ";" + data_blocks[3] + "\r\n";
                        } else { 
                            write_contents += ";0\r\n";
                        } 
                    } else { 
                        if (line != null && line != "") {
                            write_contents += line + "\r\n";   
                        }
                    }  
                } 
   
            }                 
        }  
        // With no matching entry, a new line is appended at the end of the file; this also happens
        // when the file has no "<STORAGE>" marker.
        if (item_exists_already == false) {
            write_contents += "STORAGE;" + item_id.ToString() + ";" + item_qty.ToString() + ";0\r\n";
        }
        // The notice is shown before the file is written, with the item's name taken from DBname.
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify ("storage_transfer.png", STATION_name + " has successfully transfered " + item_qty.ToString() + " " + GlobalDatabase.DBITEMS[item_id].DBname, "A merc has deposited ore into the station storage bay, and will return to the nearest silo to continue transport auto tasking."); 
        File.WriteAllText (temp_filepath, write_contents);
    }

}
