/*
 * Loads a sector map file as a Unity coroutine and rebuilds the scene from it. Each
 * semicolon-separated line is matched on its first field, and often its second. Depending on the
 * match, the line either stores sector, fog, nebula and light settings, or creates stars, gates,
 * stations, structures, props, NPC ships, resources, clusters and crates. After the file is read,
 * the coroutine waits in short steps while it places the player's ship, moves active fleet ships
 * and undocked drones to it, applies the skybox, and marks a first-visited sector explored by
 * rewriting the file. It then resumes any docking, sets up mission objects and raiders, and
 * refreshes the galaxy map, targeting list and overlay. State flows through GlobalVars,
 * GlobalDatabase and the SKYBOX, PANEL_system and SHIP components, so the order of these steps
 * matters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using ZXing;
using ZXing.QrCode;
using UnityStandardAssets.ImageEffects;


public partial class MAIN_generator : MonoBehaviour
{
    /// <summary>
    /// Runs as a coroutine, so it has to be started with StartCoroutine. exit_id picks the WARPGATE
    /// whose id the ship arrives at; 0 or less keeps the stored ship position. Every field is read
    /// with int, float or bool Parse, so a malformed field throws and stops the coroutine partway
    /// through loading, leaving whatever was already spawned in place.
    /// </summary>
    private IEnumerator populateMap(int exit_id) {
        // Appends to the loading log. Only the missing-file branch at the end replaces the log
        // instead of appending.
        GlobalVars.GAME_loading_log += "LOADING MAP: (" + GlobalVars.PLAYER_MAP_fullpath_filename + ") " + "\n";

        if (File.Exists(GlobalVars.PLAYER_MAP_fullpath_filename)) //load map data if the file exists
        {   
            
            // All lines are held in memory because they are walked twice: once to spawn objects,
            // and again to rewrite the file when the sector is explored for the first time.
            string[] mapline = File.ReadAllLines(GlobalVars.PLAYER_MAP_fullpath_filename);
            // Indexed by the gate id in field 1 of each WARPGATE line, so gate ids must fall in 0
            // to 9. The ship placement after the loop looks up exit_id in this array.
            GameObject[] warpgate_gameobject = new GameObject[10];
            // Holds the most recently spawned star, gate, station or structure. STARLIGHT lines
            // write into whatever it holds at that moment.
            GameObject OBJECT = null;

            // These counters restart at zero on every load, so they count only objects created
            // from this file.
            RESEOURCE_counter = 0;
            NPC_counter = 0;
            STATION_counter = 0;
            WARPGATE_counter = 0;
            CRATE_counter = 0;
            // Stays false until the first STAR line, so STARLIGHT lines that come before any star
            // are ignored.
            bool starlight_flag_ready = false;

            // Runs before the loop, so values read from FOG, NEBULA and LIGHT lines are written on
            // top of the reset state and are not undone by it.
            this.SKYBOX.GetComponent<SKYBOX>().resetSkybox();

            // Zero-based index of the current file line. It counts every line, matched or not, and
            // is stored as the line id of spawned objects, so each object carries its own position
            // in the file.
            int line_count = 0;
            // Collected during the loop but acted on only at the end, after the ship, fleet and
            // skybox are set up. An empty value means no wormhole or event handling.
            string SECTOR_wormhole_type = "";
            string SECTOR_event_type = "";

            // The tests below are independent ifs, not an else-if chain. Because the first-field
            // keys differ, a line matches at most one spawning block. A blank line splits into a
            // single empty field, fails every test and is only counted.
            foreach (string line in mapline)
            {
                // Fields are split on ';' only, so values such as crate cargo use ',' and '#'
                // inside one field. For example, 'SECTOR;name;Alpha' gives the fields SECTOR, name
                // and Alpha.
                string[] linedata = line.Split(new char[] { ';' });

                // SECTOR entries are copied into GlobalVars and into the PANEL_system component,
                // whose setPanelData is called after the loop.
                if (linedata[0] == "SECTOR" && linedata[1] == "id") {
                    // The id is parsed as an integer. After the loop it becomes PLAYER_sector_id
                    // and indexes GlobalDatabase.SECITEMS, so it must be a valid index there.
                    GlobalVars.SECTOR_id = int.Parse(linedata[2]);
                    this.PANEL_system.GetComponent<PANEL_system>().SECTOR_id = GlobalVars.SECTOR_id;
                }
                if (linedata[0] == "SECTOR" && linedata[1] == "name") {
                    GlobalVars.SECTOR_name = linedata[2];
                    this.PANEL_system.GetComponent<PANEL_system>().SECTOR_name = GlobalVars.SECTOR_name;
                }
                if (linedata[0] == "SECTOR" && linedata[1] == "level") {
                    GlobalVars.SECTOR_level = float.Parse( linedata[2] );
                    this.PANEL_system.GetComponent<PANEL_system>().SECTOR_level = GlobalVars.SECTOR_level;
                }
                if (linedata[0] == "SECTOR" && linedata[1] == "faction") {
                    GlobalVars.SECTOR_faction = linedata[2];
                    this.PANEL_system.GetComponent<PANEL_system>().SECTOR_faction = GlobalVars.SECTOR_faction;
                }
                if (linedata[0] == "SECTOR" && linedata[1] == "filename") { 
                    // This filename becomes PLAYER_sector once the loop has finished.
                    GlobalVars.SECTOR_filename = linedata[2];
                    this.PANEL_system.GetComponent<PANEL_system>().SECTOR_filename = GlobalVars.SECTOR_filename;
                }
                if (linedata[0] == "SECTOR" && linedata[1] == "wormhole_type") { 
                    SECTOR_wormhole_type = linedata[2]; 
                }
                if (linedata[0] == "SECTOR" && linedata[1] == "event_type") { 
                    SECTOR_event_type = linedata[2];                    
                }

                //used by jump gate to move ship to the same location as previous sector
                if (linedata[0] == "SECTORXYZ" && linedata[1] == "location") {
                    // Fields 2 to 4 give x, y and z. For example, 'SECTORXYZ;location;10;0;-5'
                    // stores (10, 0, -5) in both GlobalVars and the system panel.
                    GlobalVars.SECTOR_location = new Vector3(float.Parse(linedata[2]), float.Parse(linedata[3]), float.Parse(linedata[4]));
                    this.PANEL_system.GetComponent<PANEL_system>().SECTOR_location = GlobalVars.SECTOR_location;
                }

                //FOG PARAMS
                if (linedata[0] == "FOG" && linedata[1] == "foggy") { 
                    // FOG values are only stored on the SKYBOX component here. That component is
                    // activated and setSkybox is called on it after the loop, and only when the
                    // skybox option is on.
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_foggy = bool.Parse( linedata[2] ); 
                }
                if (linedata[0] == "FOG" && linedata[1] == "distance") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_distance = float.Parse( linedata[2] ); 
                }
                if (linedata[0] == "FOG" && linedata[1] == "alpha") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_alpha = float.Parse( linedata[2] ); 
                }
                if (linedata[0] == "FOG" && linedata[1] == "color_1") { 
                    // Colour fields are read as r, g, b and a from fields 2 to 5.
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1 =new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                }
                if (linedata[0] == "FOG" && linedata[1] == "color_2") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2 =new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                }

                //redo the nebula clouds
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_1") { 
                    // Each cloud_N line fills slot N-1 of the SKYBOX arrays with a material id
                    // (field 2), a colour (fields 3 to 6), a size (field 7) and a rotation (field
                    // 8). cloud_1 to cloud_12 map to slots 0 to 11, and any other cloud name is
                    // ignored.
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[0] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[0] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[0] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[0] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_2") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[1] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[1] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[1] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[1] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_3") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[2] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[2] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[2] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[2] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_4") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[3] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[3] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[3] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[3] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_5") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[4] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[4] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[4] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[4] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_6") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[5] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[5] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[5] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[5] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_7") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[6] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[6] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[6] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[6] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_8") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[7] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[7] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[7] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[7] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_9") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[8] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[8] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[8] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[8] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_10") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[9] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[9] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[9] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[9] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_11") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[10] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[10] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[10] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[10] = int.Parse( linedata[8] ); 
                }
                if (linedata[0] == "NEBULA" && linedata[1] == "cloud_12") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[11] = int.Parse( linedata[2] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[11] = new Color( float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ), float.Parse( linedata[6] )); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[11] = int.Parse( linedata[7] ); 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[11] = int.Parse( linedata[8] ); 
                }

                //redo the light variables
                if (linedata[0] == "LIGHT" && linedata[1] == "light_t") { 
                    // Light colours use fields 2 to 5 as r, g, b and a.
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                }
                if (linedata[0] == "LIGHT" && linedata[1] == "light_b") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                }
                if (linedata[0] == "LIGHT" && linedata[1] == "light_s") { 
                    this.SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ));
                    // The star light colour is also kept in skybox_tmpcolor. After the loop it
                    // becomes the skybox material's _Tint when the skybox option is on.
                    skybox_tmpcolor = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] ));
                }

                //load the star locations; light; scale; light radius
                if (linedata[0] == "STAR" && linedata[1] == "object") {
                    // Fields 3 to 5 give the star position; field 2 is not read here.
                    OBJECT = Instantiate(GlobalPrefabs.ITEMPF[4], new Vector3(float.Parse(linedata[3]), float.Parse(linedata[4]), float.Parse(linedata[5])), Quaternion.identity);
                    OBJECT.transform.SetParent(MAP_objects, false);
                    OBJECT.GetComponent<STAR>().STAR_line_id = line_count;
                    starlight_flag_ready = true;
                    
                    // Lines with at least eight fields also carry a scale (field 6) and a light
                    // radius (field 7). Shorter STAR lines leave these two component fields
                    // unchanged.
                    if (linedata.Length > 7) { //v0040 with scale and light radius
                        OBJECT.GetComponent<STAR>().STAR_scale = float.Parse(linedata[6]);
                        OBJECT.GetComponent<STAR>().STAR_light_radius = float.Parse(linedata[7]);
                    }
                }
                // STARLIGHT color_1 to color_5 fill STAR_colors slots 0 to 4 on the object held in
                // OBJECT. These lines must therefore come after their STAR line and before any
                // gate, station or structure line, because those lines replace OBJECT.
                if (starlight_flag_ready) {
                    if (linedata[0] == "STARLIGHT" && linedata[1] == "color_1") { 
                        OBJECT.GetComponent<STAR>().STAR_colors[0] = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                    }
                    if (linedata[0] == "STARLIGHT" && linedata[1] == "color_2") { 
                        OBJECT.GetComponent<STAR>().STAR_colors[1] = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                    }
                    if (linedata[0] == "STARLIGHT" && linedata[1] == "color_3") { 
                        OBJECT.GetComponent<STAR>().STAR_colors[2] = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                    }
                    if (linedata[0] == "STARLIGHT" && linedata[1] == "color_4") { 
                        OBJECT.GetComponent<STAR>().STAR_colors[3] = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                    }
                    if (linedata[0] == "STARLIGHT" && linedata[1] == "color_5") { 
                        OBJECT.GetComponent<STAR>().STAR_colors[4] = new Color( float.Parse( linedata[2] ), float.Parse( linedata[3] ), float.Parse( linedata[4] ), float.Parse( linedata[5] )); 
                    }
                }

                // LIFE SUPPORT (ONLY FOR OUTPOST)
                if (linedata[0] == "LIFESUPPORT" && linedata[1] == "food") { GlobalVars.SECTOR_ls_food = float.Parse( linedata[2] );  }
                // Life-support values go only into GlobalVars; nothing is written to the system
                // panel for them.
                if (linedata[0] == "LIFESUPPORT" && linedata[1] == "water") { GlobalVars.SECTOR_ls_water = float.Parse( linedata[2] );  }
                if (linedata[0] == "LIFESUPPORT" && linedata[1] == "thermal") { GlobalVars.SECTOR_ls_thermal = float.Parse( linedata[2] );  }
                if (linedata[0] == "LIFESUPPORT" && linedata[1] == "waste") { GlobalVars.SECTOR_ls_waste = float.Parse( linedata[2] );  }


                //[0] WARPGATE; [1] WARPGATE_id; [2] WARPGATE_exit_sector; [3] WARPGATE_exit_id; [4] x; [5] y; [6] z; [7] toll; [8] faction; [9] rotation;
                if (linedata[0] == "WARPGATE") {
                    
                    // Position comes from fields 4 to 6. Field 9 is used as a yaw, so the gate is
                    // turned about the y axis only.
                    OBJECT = Instantiate(GlobalPrefabs.ITEMPF[3], new Vector3(float.Parse(linedata[4]), float.Parse(linedata[5]), float.Parse(linedata[6])), Quaternion.Euler(0,float.Parse(linedata[9]),0)) ;
                    OBJECT.transform.SetParent(MAP_objects, false);
                    OBJECT.GetComponent<WARPGATE>().WARPGATE_id =  int.Parse( linedata[1] );
                    OBJECT.GetComponent<WARPGATE>().WARPGATE_map_filename =  linedata[2];
                    OBJECT.GetComponent<WARPGATE>().WARPGATE_exit_id =  int.Parse( linedata[3] );
                    // Field 7 is read twice, as an integer toll and as a float fee, so it must be
                    // a whole number for int.Parse to succeed.
                    OBJECT.GetComponent<WARPGATE>().WARPGATE_toll =  int.Parse( linedata[7] );
                    OBJECT.GetComponent<WARPGATE>().WARPGATE_fee =  float.Parse( linedata[7] );
                    OBJECT.GetComponent<WARPGATE>().WARPGATE_faction =  linedata[8];
                    // The raw yaw is also stored on the component, alongside the rotation already
                    // applied to the transform.
                    OBJECT.GetComponent<WARPGATE>().WARPGATE_rotation =  float.Parse( linedata[9] );
                    OBJECT.GetComponent<WARPGATE>().WARPGATE_line_id = line_count;
                    
                    // A faction of exactly 'wormhole' marks the gate as a wormhole; every other
                    // faction gives a normal warpgate.
                    if (linedata[8] == "wormhole") { 
                        OBJECT.GetComponent<WARPGATE>().WARPGATE_type = "Wormhole"; 
                    } else { 
                        OBJECT.GetComponent<WARPGATE>().WARPGATE_type = "Warpgate";
                    }

                    OBJECT.tag = "WARPGATE";
                    // Named after its zero-based line index; for example, a gate on index 12
                    // becomes WARPGATE_12.
                    OBJECT.name = "WARPGATE_" + line_count.ToString();
                    WARPGATE_counter++;

                    // A later gate with the same id overwrites the earlier entry, so the ship
                    // exits at the last gate listed with that id.
                    warpgate_gameobject[ int.Parse( linedata[1] ) ] = OBJECT;

                    // Script file and id sit in fields 10 and 11 and are read only when a twelfth
                    // field exists.
                    if (linedata.Length > 11) {
                        OBJECT.GetComponent<WARPGATE>().WARPGATE_scripting_filename = linedata[10];
                        OBJECT.GetComponent<WARPGATE>().WARPGATE_scripting_id  = int.Parse( linedata[11] );
                    }

                    //PRESCAN THE CONTAINER
                    if (linedata[linedata.Length -1] == "prescan") {
                        // A line whose last field is 'prescan' counts as already scanned. It is
                        // added to the player's prescan list and the ship's scanned objects, and a
                        // wormhole gate also gets its wormhole prescan flag.
                        GlobalVars.PLAYER_prescan.Add(new PLAYER_PRESCAN("", "", "", OBJECT, line_count));
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory.Add(OBJECT);
                        OBJECT.GetComponent<WARPGATE>().WARPGATE_prescanned = true;
                        if (linedata[8] == "wormhole") { OBJECT.GetComponent<WARPGATE>().WARPGATE_wormhole_prescanned = true; }
                    }
                }
                //SPAWN A SPACE STATION? STATION;x;y;z;station_fullname
                if (linedata[0] == "STATION") {
                    // Field 1 is the station filename and fields 2 to 4 its position. The GPS
                    // autodock check below compares against this filename.
                    OBJECT = Instantiate(GlobalPrefabs.ITEMPF[10], new Vector3(float.Parse(linedata[2]), float.Parse(linedata[3]), float.Parse(linedata[4])), Quaternion.identity);
                    OBJECT.transform.SetParent(MAP_objects, false);
                    OBJECT.GetComponent<STATION>().STATION_filename = linedata[1];
                    OBJECT.GetComponent<STATION>().STATION_line_id = line_count;

                    // The tag and the line-based name are set on every station, the same way as
                    // for gates.
                    OBJECT.tag = "STATION";
                    OBJECT.name = "STATION_" + line_count.ToString();
                    STATION_counter++;

                    // Script file and id come from fields 5 and 6 and are read only when a seventh
                    // field exists.
                    if (linedata.Length > 6) {
                        OBJECT.GetComponent<STATION>().STATION_scripting_filename = linedata[5];
                        OBJECT.GetComponent<STATION>().STATION_scripting_id  = int.Parse( linedata[6] );
                    }

                    //PRESCAN THE CONTAINER
                    if (linedata[linedata.Length -1] == "prescan") {
                        // A trailing 'prescan' registers the station as scanned, in the same way
                        // as for gates.
                        GlobalVars.PLAYER_prescan.Add(new PLAYER_PRESCAN("", "", "", OBJECT, line_count));
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory.Add(OBJECT);
                        OBJECT.GetComponent<STATION>().STATION_prescanned = true;
                    }

                    //GPS AUTOTARGET - SET GPS TO THIS STATION?
                    if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock != "" && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock == linedata[1]) { 
                        // When the ship's pending autodock name equals this station's filename,
                        // the name is cleared and the station becomes the autodock target. Because
                        // the name is cleared, the match and its notification happen only once per
                        // load, and an empty name never matches.
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock = "";
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock_target = OBJECT;
                        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_gps_autotarget.png","GPS Autotarget is Active", "Your current GPS Autotarget has been located. You ship will autopilot to the location of this target.");
                    }
                }

                // STRUCTURE; FILENAME; x;y;z;script_file;script_id; prescan
                if (linedata[0] == "STRUCTURE") {
                    // Structures are created at the origin. The position from fields 2 to 4 is
                    // stored as STRUCTURE_start_pos and is not passed to Instantiate.
                    OBJECT = Instantiate(GlobalPrefabs.ITEMPF[11], new Vector3(0,0,0), Quaternion.identity);
                    OBJECT.transform.SetParent(MAP_objects, false);
                    OBJECT.GetComponent<STRUCTURE>().STRUCTURE_filename = linedata[1];
                    OBJECT.GetComponent<STRUCTURE>().STRUCTURE_line_id = line_count;
                    OBJECT.GetComponent<STRUCTURE>().STRUCTURE_start_pos = new Vector3(float.Parse(linedata[2]), float.Parse(linedata[3]), float.Parse(linedata[4]));

                    OBJECT.name = "STRUCTURE_" + line_count.ToString();
                    OBJECT.tag = "STRUCTURE";
                    // Fields 5 and 6 are taken as the script file and id only when neither is
                    // 'israider', because the raider flag may sit in those positions instead.
                    if (linedata.Length > 6) {
                        if (linedata[5] != "israider" && linedata[6] != "israider") {
                            OBJECT.GetComponent<STRUCTURE>().STRUCTURE_scripting_filename = linedata[5];
                            OBJECT.GetComponent<STRUCTURE>().STRUCTURE_scripting_id  = int.Parse( linedata[6] );
                        }
                    }
                    

                    //PRESCAN THE CONTAINER
                    if (linedata[linedata.Length -1] == "prescan") {
                        // A trailing 'prescan' registers the structure as scanned, in the same way
                        // as for stations.
                        GlobalVars.PLAYER_prescan.Add(new PLAYER_PRESCAN("", "", "", OBJECT, line_count));
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory.Add(OBJECT);
                        OBJECT.GetComponent<STRUCTURE>().STRUCTURE_prescanned = true;
                    }
                    // The raider flag is accepted in any of the last four fields, so it can appear
                    // with or without script data and a trailing 'prescan'. For example, in
                    // STRUCTURE;f;1;2;3;israider;prescan it is second from last.
                    if (linedata[linedata.Length -1] == "israider" || linedata[linedata.Length -2] == "israider" || linedata[linedata.Length -3] == "israider" || linedata[linedata.Length -4] == "israider") {
                        OBJECT.GetComponent<STRUCTURE>().STRUCTURE_load_is_raider = true;
                    }

                    // Records the structure the player is docked at, so the docking step after the
                    // loop can reload into it. A structure matches only when its filename equals
                    // the docked filename and the player is docked.
                    if (linedata[1] == GlobalVars.PLAYER_STATION_filename && GlobalVars.PLAYER_isdocked == true) {
                        docked_at_gameobject = OBJECT;
                    }
                }


                // SPAWN ASTROIDS? PROP;ASTROID_TYPE;x;y;z;xrot;yrot;zrot   PROP;AD_TYPE;x;y;z;xrot;yrot;zrot;IMAGE_FILENAME
                // SPAWN RINGS? PROP;RING_TYPE;x;y;z;xrot;yrot;zrot;COLOR_HEX
                // SPAWN AOE trigger (9); FILENAME; x;y;z;xrot;yrot;zrot
                if (linedata[0] == "PROP") {
                    // Field 1 indexes GlobalPrefabs.ITEM_props directly. The position (fields 2 to
                    // 4) and the Euler rotation (fields 5 to 7) are applied to every prop type.
                    int ASTROID_type = int.Parse(linedata[1]);
                    GameObject ASTROID = Instantiate(GlobalPrefabs.ITEM_props[ASTROID_type], new Vector3(float.Parse(linedata[2]), float.Parse(linedata[3]), float.Parse(linedata[4])), Quaternion.identity) ;
                    ASTROID.transform.SetParent(MAP_objects, false);
                    ASTROID.transform.rotation = Quaternion.Euler(float.Parse(linedata[5]), float.Parse(linedata[6]), float.Parse(linedata[7])) ;

                    // Only some types read an extra field 8: type 1 takes an ad image, types 15 to
                    // 19 a fog colour, and types 25 to 29 a ring colour. Each needs the matching
                    // component on its prefab.
                    if (ASTROID_type == 1) { //billboard ad
                        ASTROID.GetComponent<BILLBOARD_prop>().PROP_ad = linedata[8];
                    }
                    if (ASTROID_type == 15 || ASTROID_type == 16 || ASTROID_type == 17 || ASTROID_type == 18 || ASTROID_type == 19) { //fog cloud
                        ASTROID.GetComponent<FOG_CLOUD_prop>().FOG_raw_color = linedata[8];
                    }
                    if (ASTROID_type == 25 || ASTROID_type == 26 || ASTROID_type == 27 || ASTROID_type == 28 || ASTROID_type == 29) { //ring;colored
                        ASTROID.GetComponent<RING_prop>().RING_raw_color = linedata[8];
                    }

                    // AOE props need at least 13 fields: radius, script file, script id, title and
                    // image in fields 8 to 12. The radius is also copied to the trigger collider
                    // so the trigger area matches the stored value. Shorter type 9 lines get only
                    // position and rotation.
                    if (ASTROID_type == 9 && linedata.Length > 12) { //aoe object
                        ASTROID.GetComponent<AOE_trigger>().AOE_radius = float.Parse(linedata[8]);
                        ASTROID.GetComponent<AOE_trigger>().AOE_scripting_filename = linedata[9];
                        ASTROID.GetComponent<AOE_trigger>().AOE_scripting_id  = int.Parse( linedata[10] );
                        ASTROID.GetComponent<AOE_trigger>().AOE_title  = linedata[11];
                        ASTROID.GetComponent<AOE_trigger>().AOE_image  = linedata[12];

                        ASTROID.GetComponent<AOE_trigger>().AOE_collider.radius = float.Parse(linedata[8]);
                    }

                }

                //spawn an npc ship? use filename, x, y, z, faction, level; scriptname, scriptid
                if (linedata[0] == "NPC_SHIP") {
                    // NPC ships are created at the origin, with the position from fields 2 to 4
                    // stored in SHIP_start_position. Field 5 is the faction id and field 6 the
                    // level.
                    GameObject NPC_SHIP = Instantiate(GlobalPrefabs.ITEMPF[6], new Vector3(0,0,0), Quaternion.identity) ;
                    NPC_SHIP.GetComponent<NPC_SHIP>().SHIP_filename = linedata[1];
                    NPC_SHIP.GetComponent<NPC_SHIP>().SHIP_start_position = new Vector3(float.Parse(linedata[2]), float.Parse(linedata[3]), float.Parse(linedata[4]));
                    NPC_SHIP.GetComponent<NPC_SHIP>().SHIP_faction_id = int.Parse(linedata[5]);
                    NPC_SHIP.GetComponent<NPC_SHIP>().SHIP_level = int.Parse(linedata[6]);

                    // Field 7 may hold 'is_raider' or 'is_hostile'; any other value sets neither
                    // flag.
                    if (linedata.Length > 7 && linedata[7] == "is_raider") {
                        NPC_SHIP.GetComponent<NPC_SHIP>().SHIP_is_raider = true;
                    }
                    if (linedata.Length > 7 && linedata[7] == "is_hostile") {
                        NPC_SHIP.GetComponent<NPC_SHIP>().SHIP_is_hostile = true;
                    }

                    // The script file and id default to an empty name and id 0. They are replaced
                    // from fields 7 and 8 when a ninth field exists.
                    int temp_scriptid = 0;
                    string temp_scriptfile = "";
                    if (linedata.Length > 8) {
                        temp_scriptfile = linedata[7];
                        temp_scriptid = int.Parse( linedata[8] );
                    }
                    NPC_SHIP.GetComponent<NPC_SHIP>().SHIP_scripting_filename = temp_scriptfile; 
                    NPC_SHIP.GetComponent<NPC_SHIP>().SHIP_scripting_id = temp_scriptid; 
                }

                if (linedata[0] == "RESOURCE") {
                    // SPAWN A RESOURCE? RESOURCE;itemid#;x;y;z;value;scriptname,scriptid 
                    int resource_id = int.Parse(linedata[1]);
                    // The item id in field 1 indexes GlobalDatabase.DBITEMS. That item's raw
                    // record, split on ';', supplies the prefab slot (record field 9) and every
                    // descriptive stat below. The map line itself gives only the position, the
                    // maximum value and the current value.
                    string[] itemdata = GlobalDatabase.DBITEMS[resource_id].DBrawdata.Split(new char[] { ';' });
                    int RESOURCE_type = int.Parse(itemdata[9]); //mining, salvage, gathering

                    // Field 6 is the current value and field 5 the maximum. For example,
                    // RESOURCE;17;0;0;0;100;0 spawns nothing, while a current value of 40 spawns a
                    // resource at 40 of 100.
                    if (float.Parse( linedata[6] ) > 0) { //renewable resources already harvested are not present on subsequnt loads
                        GameObject RESOURCE = Instantiate(GlobalPrefabs.ITEM_resources[RESOURCE_type], new Vector3(float.Parse(linedata[2]), float.Parse(linedata[3]), float.Parse(linedata[4])), Quaternion.identity) ;
                        RESOURCE.transform.SetParent(MAP_objects, false);
                        RESOURCE.name = "RESOURCE_" + line_count.ToString();

                        // The full unsplit line and its line index are both stored on the
                        // resource.
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_line_rawdata = line; //no index
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_line_id = line_count;
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_max_value = float.Parse(linedata[5]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_value = float.Parse(linedata[6]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_id = int.Parse(itemdata[1]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_name = itemdata[2];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_icon = itemdata[6];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_type = itemdata[11];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_class = itemdata[3];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_subclass = itemdata[20];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_level = int.Parse(itemdata[10]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_base_harvestability = float.Parse(itemdata[15]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_can_grow = bool.Parse(itemdata[16]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_grow_rate = float.Parse(itemdata[17]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_grow_value = float.Parse(itemdata[18]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_items = itemdata[19];

                        RESEOURCE_counter++;
                        // Script file and id come from fields 7 and 8 when a ninth field exists.
                        if (linedata.Length > 8) { 
                            RESOURCE.GetComponent<RESOURCE>().RESOURCE_scripting_filename = linedata[7];
                            RESOURCE.GetComponent<RESOURCE>().RESOURCE_scripting_id  = int.Parse( linedata[8] );
                        }
                    }

                }

                // Expands one line into 'count' resources of the same item (field 2). The item
                // record is looked up and split again for each member, and a count of 0 or less
                // creates none.
                if (linedata[0] == "CLUSTER") {
                    // SPAWN A CLUSTER OF RESOURCES (all stats will be copied from primary resource) CLUSTER;resource_id;count;minval;maxval;distance;x,y,z
                    int clustercount = int.Parse( linedata[2] );
                    // Each member gets its own offset around the centre given in fields 6 to 8.
                    // With d as field 5, x varies within ±d/2, y within ±d/4 and z within ±d. For
                    // example, with d = 100 a member lands up to 50 units off in x, 25 in y and
                    // 100 in z.
                    for (int c = 0;c < clustercount;c++) { 
                        float dValue = float.Parse( linedata[5] );
                        float RND_dx = UnityEngine.Random.Range(-dValue / 2, dValue / 2);
                        float RND_dy = UnityEngine.Random.Range(-dValue / 4, dValue / 4);
                        float RND_dz = UnityEngine.Random.Range(-dValue, dValue);
                        // Each member draws its own value between fields 3 and 4 and starts full,
                        // because the maximum and current value come from the same draw. For
                        // example, min 20 and max 80 might give 53 of 53.
                        float RND_value = UnityEngine.Random.Range(float.Parse( linedata[3] ), float.Parse( linedata[4] ));
                        Vector3 RESOURCE_location = new Vector3( float.Parse(linedata[6]) + RND_dx, float.Parse(linedata[7]) + RND_dy, float.Parse(linedata[8]) + RND_dz );

                        int resource_id = int.Parse(linedata[1]);
                        string[] itemdata = GlobalDatabase.DBITEMS[resource_id].DBrawdata.Split(new char[] { ';' });
                        int RESOURCE_type = int.Parse(itemdata[9]); //mining, salvage, gathering

                        GameObject RESOURCE = Instantiate(GlobalPrefabs.ITEM_resources[RESOURCE_type], RESOURCE_location, Quaternion.identity) ;
                        RESOURCE.transform.SetParent(MAP_objects, false);
                        // All members share the name CLUSTER_ plus the line index, as well as the
                        // same line id and raw line, so these fields alone cannot tell them apart.
                        RESOURCE.name = "CLUSTER_" + line_count.ToString();

                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_line_rawdata = line; //no index
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_line_id = line_count;
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_max_value = RND_value;
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_value = RND_value;
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_id = int.Parse(itemdata[1]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_name = itemdata[2];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_icon = itemdata[6];

                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_type = itemdata[11];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_class = itemdata[3];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_subclass = itemdata[20];
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_level = int.Parse(itemdata[10]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_base_harvestability = float.Parse(itemdata[15]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_can_grow = bool.Parse(itemdata[16]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_grow_rate = float.Parse(itemdata[17]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_grow_value = float.Parse(itemdata[18]);
                        RESOURCE.GetComponent<RESOURCE>().RESOURCE_items = itemdata[19];

                        RESEOURCE_counter++;
                    }
                }
                
                //Spawn a crate to hold items CRATE;crate_name;owner;class;max_cap;lifetime;max_life;credits;unquip;scriptfile;scriptid;mission_key;{itemcode#quantity;itemcode#quantity;...}
                if (linedata[0] == "CRATE") {
                    // Crate position is in fields 8 to 10, after the header fields 1 to 7. Field
                    // 11 is the unsealed flag, 12 and 13 the script, 14 the mission key and 15 the
                    // cargo list.
                    GameObject CRATE = Instantiate(GlobalPrefabs.ITEMPF[7], new Vector3(float.Parse(linedata[8]), float.Parse(linedata[9]), float.Parse(linedata[10])), Quaternion.identity);
                    CRATE.GetComponent<CRATE>().CRATE_name = linedata[1];
                    CRATE.GetComponent<CRATE>().CRATE_owner = linedata[2];
                    CRATE.GetComponent<CRATE>().CRATE_class = linedata[3];
                    CRATE.GetComponent<CRATE>().CRATE_max_capacity = float.Parse(linedata[4]);
                    CRATE.GetComponent<CRATE>().CRATE_lifetime = float.Parse(linedata[5]);
                    CRATE.GetComponent<CRATE>().CRATE_max_lifetime = float.Parse(linedata[6]);
                    CRATE.GetComponent<CRATE>().CRATE_credits = float.Parse(linedata[7]);
                    CRATE.GetComponent<CRATE>().CRATE_unsealed = bool.Parse(linedata[11]);
                    CRATE.GetComponent<CRATE>().CRATE_scripting_filename  = linedata[12];
                    CRATE.GetComponent<CRATE>().CRATE_scripting_id = int.Parse(linedata[13]);
                    CRATE.GetComponent<CRATE>().MISSION_key = int.Parse(linedata[14]);

                    // The new crate's inventory is emptied before filling, so only cargo from this
                    // line ends up in it.
                    CRATE.GetComponent<CRATE>().CRATE_inventory.Clear();
                    // Cargo entries are separated by commas, each written as itemid#quantity. For
                    // example, '17#999,20#10' adds 999 of item 17 and 10 of item 20.
                    string[] crate_cargo = linedata[15].Split(new char[] { ',' });
                    foreach (string crate_cargo_item in crate_cargo) { //;{0#0,17#999,20#10,25#2}
                        string[] crate_cargo_item_d = crate_cargo_item.Split(new char[] { '#' });
                        // Entries without exactly one '#' are skipped, as are entries whose id or
                        // quantity is zero or negative, so '0#0' adds nothing.
                        if (crate_cargo_item_d.Length == 2) {
                            int CRATE_item_id = int.Parse(crate_cargo_item_d[0]);
                            int CRATE_item_value = int.Parse(crate_cargo_item_d[1]);
                            if (CRATE_item_id > 0 && CRATE_item_value > 0) {
                                CRATE.GetComponent<CRATE>().addToCrateCargo(CRATE_item_id, CRATE_item_value);
                            }
                        }
                    }
                }

                // Incremented after every line, matched or not, so line ids always equal the
                // line's position in the file. MAP_line_count ends as the total number of lines.
                line_count++;
                MAP_line_count = line_count;
            }

            // Yields once so the objects spawned above get a frame, including their Start calls,
            // before the ship is moved relative to them.
            yield return new WaitForSeconds(0.025f);

            /*0.35 Z LOAD FIX */
            if (GlobalGUIVars.SHIP_gameobject != null) {
                // Defaults to the saved ship position and the ship's current rotation. These are
                // used when the ship did not arrive through a gate.
                Vector3 pos_tmp = GlobalVars.PLAYER_active_ship_position;
                Quaternion qua_tmp = GlobalGUIVars.SHIP_gameobject.transform.rotation;

                // exit_id must match a WARPGATE id loaded above. The ship is placed 100 units in
                // front of that gate along its forward axis and turned to match it. For example, a
                // gate at (0,0,0) facing +z puts the ship at (0,0,100).
                if (exit_id > 0) {
                    pos_tmp = warpgate_gameobject[exit_id].transform.position + warpgate_gameobject[exit_id].transform.forward * 100;
                    qua_tmp = warpgate_gameobject[exit_id].transform.rotation;
                    warpgate_gameobject[exit_id].GetComponent<WARPGATE>().activateGateFX();
                }

                GlobalGUIVars.SHIP_gameobject.transform.position = pos_tmp;
                GlobalGUIVars.SHIP_gameobject.transform.rotation = qua_tmp;

                // The ship restarts at 15% of its maximum thrust, for example 30 for a maximum of
                // 200. Warp state and pathfinder thrust are also cleared.
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_thrust = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_thrust  * .15f;
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping = false;
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_pathfinder_thrust = Vector3.zero;
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping_to_filename  = "";
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().load_stablizer  = true;

                // Without GPS, the autopilot and combat targets are dropped and the afterburner is
                // switched off through MAIN_gui. The toggle is called only when the afterburner is
                // on, so it cannot switch it on by mistake.
                if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on == false) {
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = null;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = null;
                    if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_afterburner == true) {
                        MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSHIPafterburner();
                    }
                }
            }
            // Waits briefly before moving the fleet, so the ship's new position is already in
            // place.
            yield return new WaitForSeconds(0.10f);

            //MOVE FLEETS TO PLAYERS LOCATION
            int FLEET_counter = 0;
            // Only fleet entries with a live object and merc status 'Active' are moved. Each is
            // placed at the ship's position minus its formation offset and given formation ids 0,
            // 1, 2 and so on in list order; inactive entries are skipped and do not take an id.
            foreach (PLAYER_FLEET mercdata in GlobalVars.PLAYER_fleet) {
                if (mercdata.FLEETgameobject != null && mercdata.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_merc_status == "Active") {
                    mercdata.FLEETgameobject.transform.position = GlobalGUIVars.SHIP_gameobject.transform.position - mercdata.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_formation_position;
                    mercdata.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_formation_id = FLEET_counter;
                    FLEET_counter++;

                    mercdata.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_warping = false;
                    // Ships whose autotask is 'Disabled' are moved but are not asked to rethink
                    // their task.
                    if (mercdata.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask != "Disabled") { 
                        mercdata.FLEETgameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
                    }
                }
            }
            

            //SKYBOX and AMBIENT LIGHT IS SET HERE
            if (GlobalVars.GAME_OPTIONS_GRAPHICS_skybox) {
                // With the skybox option on, the stored settings are applied and the star light
                // colour read earlier tints the skybox material. With the option off, the skybox
                // object is disabled and the loaded settings are not shown.
                this.SKYBOX.SetActive(true);
                this.SKYBOX.GetComponent<SKYBOX>().setSkybox();
                skybox_material.SetColor("_Tint", skybox_tmpcolor);
            } else {
                this.SKYBOX.SetActive(false);
            }
            
            //REFRESH SYSTEM PANEL
            this.PANEL_system.GetComponent<PANEL_system>().setPanelData();

            //IF NEW MAP LOADED IS NEW THE UPDATE DATABASE
            GlobalVars.PLAYER_sector = GlobalVars.SECTOR_filename;
            // The player's sector now follows the file, and this id indexes
            // GlobalDatabase.SECITEMS below.
            GlobalVars.PLAYER_sector_id = GlobalVars.SECTOR_id;

            // Runs only on the first visit. It marks the sector explored in the database, adds one
            // point to that player stat, shows the sector's galaxy map object if it has one, and
            // rewrites the map file.
            if (!GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECexplored) {
                GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECexplored = true; //player explored this sector
                GlobalVars.PLAYER_stats[38].STATpoints++; //player explorer points ~ used for achievements

                if (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECmapobject != null) {
                    GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECmapobject.SetActive(true);
                }

                // Rebuilds the file text line by line, replacing any SECTOR;is_explored line with
                // a True value and keeping every other line as it is. Lines stay one for one, so
                // line ids stored on objects still match, and each line ends with CRLF. A file
                // without an is_explored line gets none added.
                string tmptmp_filedata = "";
                foreach (string line in mapline) {
                    string[] linedata = line.Split(new char[] { ';' });
                    if (linedata[0] == "SECTOR" && linedata[1] == "is_explored") {
                        tmptmp_filedata = tmptmp_filedata + "SECTOR;is_explored;True" + "\r\n";
                    } else {
                        tmptmp_filedata = tmptmp_filedata + line + "\r\n";
                    }
                }

                // Overwrites the whole map file with the rebuilt text.
                File.WriteAllText(GlobalVars.PLAYER_MAP_fullpath_filename, tmptmp_filedata);

                // GameObject.Find returns only active objects, so the notification is shown only
                // if the notify panel is active at this moment.
                GameObject temp_notify_panel = GameObject.Find("panel_NOTIFY");
                if (temp_notify_panel != null) { 
                    temp_notify_panel.GetComponent<PANEL_notify>().addNotify("new_sector.png","New Sector has been Explored", "A new sector has been explored. You can now access this sector from your galaxy map."); 
                }
            }

            //play warp FX
            this.MAIN_camera.GetComponent<MAIN_camera>().playWarpFX(false);
            // After the warp effect call, the camera goes back to mouse-drag mode.
            this.MAIN_camera.GetComponent<MAIN_camera>().cam_mode = "mouse drag";
            GlobalVars.GAME_loading_log += "MAP DATA: (" + GlobalVars.PLAYER_MAP_fullpath_filename + ") has been loaded. " + "\n";
            yield return new WaitForSeconds(0.10f);

            //REFRESH TARGETING
            GameObject GO7;
            // The targeting list is refreshed only when its panel is active, because Find does not
            // see inactive objects.
            GO7 = GameObject.Find("panel_SHIP_TARGETS");
            if (GO7 != null) { GO7.GetComponent<PANEL_targeting>().updateTargetingList(); }


            //IF PLAYER IS DOCKED AT STATION OR STRUCTURE BUT NOT IN SPACE, LOAD THE INTERIOR OR EXTERIOR HERE
            if (GlobalVars.PLAYER_isdocked && GlobalVars.PLAYER_STATION_filename != "") {

                // The docked path waits half a second, longer than the undocked path, before the
                // station or structure is restored.
                yield return new WaitForSeconds(0.5f);

                // The text before the first underscore in the docked filename decides the case.
                // 'sector' loads the station at once, and 'structure' reloads a structure only if
                // one with that filename was found in this map. Anything else clears the docked
                // state.
                string[] dock_name = GlobalVars.PLAYER_STATION_filename.Split(new char[] { '_' });
                if (dock_name[0] == "sector") { delayStationLoad(); }
                else if (dock_name[0] == "structure" && docked_at_gameobject != null) {
                    // An active STRUCTURE_INTERIOR is hidden before the structure is reloaded half
                    // a second later through Invoke.
                    GameObject interior_object_tmp = GameObject.Find("STRUCTURE_INTERIOR");
                    if (interior_object_tmp != null) {
                        interior_object_tmp.SetActive(false);
                    }
                    Invoke("delayStructureLoad", 0.5f);
                } else { //player is stuck in limbo
                    // Leaves the player undocked in space, then sets the fader fully black with
                    // mode fade_out, the same as the undocked path.
                    GlobalVars.PLAYER_isdocked = false;
                    GlobalVars.PLAYER_STATION_filename = "";
                    if (MAIN_gui.GO != null) {
                        MAIN_gui.GO.GetComponent<MAIN_gui>().fader_txt_loader.text = "";
                        MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_out";
                        MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color = new Color(0, 0, 0, 1);
                    }
                }
            } else {
                // Undocked loads wait a quarter second, then clear the loader text and start the
                // fade out from black.
                yield return new WaitForSeconds(0.25f);
                if (MAIN_gui.GO != null) {
                    MAIN_gui.GO.GetComponent<MAIN_gui>().fader_txt_loader.text = "";
                    MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_out";
                    MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color = new Color(0, 0, 0, 1);
                }
            }

            //MISSION KEYS - IF PRESENT - SPAWN ANY MISSION BASED OBJECTS
            this.MAIN_missions.GetComponent<MAIN_missions>().setupMissionObjects("ALL", null);
            // Short wait after mission objects for all keys are set up, before the galaxy map
            // camera is centred.
            yield return new WaitForSeconds(0.10f);

            // The map camera's home target is this sector's galaxy map object. SECTOR_id and
            // PLAYER_sector_id hold the same value at this point.
            this.MAP_camera.GetComponent<MAP_camera>().target_home = GlobalDatabase.SECITEMS[GlobalVars.SECTOR_id].SECmapobject;
            this.MAP_camera.GetComponent<MAP_camera>().resetCam();

            //LOAD LINE CONNECTIONS FROM MISSION - USED FOR NON-WARPGATE WORMHOLES!
            MAIN_gui.GO.GetComponent<MAIN_gui>().toggleMapFilter(MAIN_gui.GO.GetComponent<MAIN_gui>().MAP_FILTER_mode);
            // After the current map filter is reapplied, every object tagged GALAXY_SECTOR redraws
            // its GPS route line, and the selected map sector becomes the player's sector.
            GameObject[] go_sectors = GameObject.FindGameObjectsWithTag("GALAXY_SECTOR");
            foreach (GameObject go_mapsector in go_sectors) {
                go_mapsector.GetComponent<MAP_sector>().makeGreenLineGPSRoute();
            }
            GlobalVars.GAME_selected_map_sector = GlobalVars.PLAYER_sector_id;

            //IF PLAYER HAS DRONES MOVE THEM TO THE PLAYER - which may be outside the station
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory.Count > 0) { 
                // Drones not docked to the ship are moved onto the ship's current position, which
                // may be outside a station.
                foreach (GameObject dronegameobject in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory) { 
                    if (!dronegameobject.GetComponent<DRONE>().DRONE_is_docked) { 
                        dronegameobject.transform.position = GlobalGUIVars.SHIP_gameobject.transform.position;
                    }
                }
            }

            // Raiders spawn only in game mode 1 and never in sector 0. 'infested' calls
            // spawnRaiders with no extra type, 'officer' with 'officer', and 'boss' calls it
            // twice, first with 'officer' and then with 'boss'. Any other sector data spawns
            // nothing.
            if (GlobalVars.SANDBOX_pilot_gamemode == 1) { //Deep Space enabled - do pirate spawns
                if (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data == "infested") { //master race spawn logic
                    if (GlobalVars.PLAYER_sector_id > 0) { //not home sector
                        spawnRaiders("forced","");
                    }
                } else if (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data == "officer") { //master race spawn logic
                    if (GlobalVars.PLAYER_sector_id > 0) { //not home sector
                        spawnRaiders("forced", "officer");
                    }
                } else if (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data == "boss") { //master race spawn logic
                    if (GlobalVars.PLAYER_sector_id > 0) { //not home sector
                        spawnRaiders("forced", "officer");
                    }
                    if (GlobalVars.PLAYER_sector_id > 0) { //not home sector
                        spawnRaiders("forced", "boss");
                    }
                }
            }

            //IF WORMHOLE (or asteroid belt) SPAWN STAR AND ASTEROIDS
            if (SECTOR_wormhole_type != "") {
                // A non-empty wormhole type marks the sector as a wormhole and passes the type to
                // loadWormhole, after the objects from the file are in place.
                GlobalVars.SECTOR_is_wormhole = true;
                loadWormhole(SECTOR_wormhole_type);
            }

            //IF EVENT type for this sector (no NONE spawns)
            if (SECTOR_event_type != "" && SECTOR_event_type != "null") {
                // Both an empty value and the text 'null' mean no event.
                loadSectorEvent(SECTOR_event_type);
            }

            // The tactical overlay is refreshed last, after every spawn, and only when it is
            // enabled.
            yield return new WaitForSeconds(0.25f);
            if (GlobalVars.PLAYER_tactical_overlay) {
                MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
            }

        } else {
            // A missing file skips all spawning and ship placement. This branch replaces the log
            // text instead of appending, so the log then holds only this error.
            GlobalVars.GAME_loading_log = "MAP ERROR: (" + GlobalVars.PLAYER_MAP_fullpath_filename + ") does not exist. " + "\n";
        }


        //MAP EDITOR - reload sector map data
        if (this.PANEL_map_editor.activeSelf) {
            // Runs whether or not the file existed, so an open map editor reloads its sector data
            // after every load attempt.
            this.PANEL_map_editor.GetComponent<PANEL_map_editor>().loadMapData();
        }

        is_LOADSAVE_data = false; //prevents token payments from being paid upon loading existing savegame; only available to new contracts
        // Converts the linear volume setting to decibels as 20·log10(v). For example, v=1 gives 0 dB
        // and v=0.1 gives -20 dB. A value of 0 yields negative infinity.
        AUDIO_mixer.SetFloat("soundfx_vol", Mathf.Log10(GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol) * 20); //refresh output
    }
    
}
