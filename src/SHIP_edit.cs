/*
 * Builds an editable ship inside the editor from a semicolon-separated text file, then skins its
 * visible parts. Start makes the rigidbody kinematic and calls LoadShipData, which reads the file
 * in two passes. The first pass instantiates ITEM part prefabs and collects their "mesh" children;
 * the second places MODSLOT and PILOTCAM markers and copies keyed stats into the public fields.
 * loadMaterials must run after it, because it looks up the texture names the load sets and paints
 * only the meshes the first pass collected. Each spawned part is tagged, named and given a
 * ship_edit_click_part holding the index of its source line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class SHIP_edit : MonoBehaviour
{

    public GameObject MAIN_camera;
    public Component[] SHIP_engine_ps;
    public Rigidbody SHIP_rigidbody;
    public BoxCollider SHIP_collider;
    public Material[] SHIP_materials;
    /// <summary>
    /// Filled only by the first pass of LoadShipData with the "mesh" child of each ITEM part, and
    /// cleared at the start of each load; loadMaterials paints exactly these objects.
    /// </summary>
    public List<GameObject> list_ship_parts = new List<GameObject>();
    public GameObject list_module_component;
    public GameObject SHIP_pilot_cam;

    public float SHIP_collider_x;
    public float SHIP_collider_y;
    public float SHIP_collider_z;

    public GameObject editor_box_col;
    public Vector3 SHIP_start_pos;
    public string SHIP_filename;
    public string SHIP_fullpath_filename;
    public string SHIP_data;
    public int SHIP_faction_id;
    public string SHIP_name;
    public string SHIP_type;
    public string SHIP_class;
    public float SHIP_base_shield;
    public float SHIP_base_armor;
    public float SHIP_base_energy;
    public float SHIP_base_cargo;
    public float SHIP_base_speed;
    public float SHIP_base_turn;
    public float SHIP_base_thrust;
    public float SHIP_base_mass;
    public float SHIP_base_turntilt;
    public float SHIP_base_lifesupport;
    public float SHIP_base_engine_burn;
    public float SHIP_base_recharge;
    public float SHIP_base_shield_recharge;
    public float SHIP_base_scan_speed;
    public int SHIP_base_scan_max_targets;
    public float SHIP_base_scan_pulserange;
    public float SHIP_base_scan_pulsespeed;
    public float SHIP_base_price;
    public float SHIP_base_impact_resistance;
    public float SHIP_base_energy_resistance;
    public float SHIP_base_explosive_resistance;
    public string SHIP_description;
    public string SHIP_manufacturer;
    public string SHIP_manufacturer_icon;
    public float SHIP_impact_resistance;
    public float SHIP_energy_resistance;
    public float SHIP_explosive_resistance;
    public string SHIP_engine_color;
    public string SHIP_material_a;
    public string SHIP_material_b;
    public string SHIP_material_glow;
    public Color SHIP_material_color_a;
    public Color SHIP_material_color_b;
    public Texture2D SHIP_texture_a;
    public Texture2D SHIP_texture_b;
    public Texture2D SHIP_texture_glow;
    public float SHIP_shield;
    public float SHIP_max_shield;
    public float SHIP_armor;
    public float SHIP_max_armor;
    public float SHIP_energy;
    public float SHIP_max_energy;
    public float SHIP_cargo;
    public float SHIP_max_cargo;
    public float SHIP_speed;
    public float SHIP_max_speed;
    public float SHIP_max_turn;
    public float SHIP_thrust;
    public float SHIP_max_thrust;
    public float SHIP_afterburner;
    public float SHIP_mass;
    public int SHIP_active_slots;
    public int SHIP_passive_slots;


    /// <summary>
    /// Indexed by the slot number in field 2 of a MODSLOT line, so slot numbers must lie in 0 to
    /// 49; slots the file never names keep Vector3.zero.
    /// </summary>
    public Vector3[] SHIP_modslot_pos = new Vector3[50];
    public Vector3[] SHIP_modslot_rot = new Vector3[50];
    public GameObject[] SHIP_active_modules = new GameObject[50];
    public GameObject[] SHIP_active_module_btns = new GameObject[50];
    public GameObject[] SHIP_passive_modules = new GameObject[50];

    public float SHIP_lifesupport;
    public float SHIP_engine_burn;
    public float SHIP_max_lifesupport;
    public float SHIP_recharge;
    public float SHIP_shield_recharge;
    public float SHIP_scan_speed;
    public int SHIP_scan_max_targets;
    public float SHIP_scan_pulserange;
    public float SHIP_scan_pulsespeed;
    public float SHIP_scan_speed_timer;
    public int SHIP_target_count;
    public int SHIP_max_target_count;
    public int SHIP_ls_food_id;
    public int SHIP_ls_water_id;
    public int SHIP_ls_thermal_id;
    public int SHIP_ls_waste_id;
    public float SHIP_ls_food;
    public float SHIP_ls_water;
    public float SHIP_ls_thermal;
    public float SHIP_ls_waste;
    public int SHIP_base_drones;
    public GameObject station_interior_go;
    public Material SHIP_active_material;
    public Material SHIP_base_material;

    public bool SHIP_engine_is_on;

    void Start()
    {
        SHIP_engine_is_on = false;
        SHIP_rigidbody = GetComponent<Rigidbody>();
        SHIP_collider = GetComponent<BoxCollider>();
        SHIP_rigidbody.isKinematic = true;

        // LoadShipData has to come first, since loadMaterials needs the texture names, colors and
        // mesh list that the load fills in.
        LoadShipData();
        loadMaterials();
    }

    public void LoadShipData()
    {
        // The path is appended directly to Application.dataPath, so SHIP_fullpath_filename has to
        // carry its own leading separator. Each line is a record whose first semicolon-separated
        // field is its key.
        string[] lines = System.IO.File.ReadAllLines(Application.dataPath + SHIP_fullpath_filename);

        list_ship_parts.Clear();
 
        //loads only the visual parts first; so we have everything where it should be, and we know it's size;
        for (int l = 0; l < lines.Length; l++)
        {
            // Only a first field of exactly "//" counts as a comment here, but any other line is
            // ignored by this pass anyway unless its first field is exactly ITEM.
            string[] txt = lines[l].Split(';');

            // scip comment lines
            if (txt[0] == "//")
            {
                // do nothing
            }
            else
            {
                if (txt[0] == "ITEM")
                {
                    // The line index becomes both the object name suffix and part_line, so an ITEM
                    // on line index 7 becomes "component_7" and points back to that line.
                    // Inserting or removing lines in the file shifts these indices.
                    int count = l;
                    // Field 3 indexes GlobalMODPrefabs.ITEM_shipparts, fields 4 to 6 are the
                    // position and 7 to 9 the rotation. float.Parse follows the current culture's
                    // decimal separator.
                    int id = int.Parse(txt[3]);

                    GameObject go;
                    go = Instantiate(GlobalMODPrefabs.ITEM_shipparts[id], new Vector3(0, 0, 0), Quaternion.identity);
                    go.transform.SetParent(this.transform);
                    go.transform.localPosition = new Vector3(float.Parse(txt[4]), float.Parse(txt[5]), float.Parse(txt[6]));
                    // The rotation from the file is applied in world space through eulerAngles,
                    // whereas the position above is relative to this ship.
                    go.transform.eulerAngles = new Vector3(float.Parse(txt[7]), float.Parse(txt[8]), float.Parse(txt[9]));
                    go.name = "component_" + count.ToString();
                    go.tag = "ship_component";

                    go.AddComponent<ship_edit_click_part>();
                    go.GetComponent<ship_edit_click_part>().part_line = count;

                    go.AddComponent<Rigidbody>().isKinematic = true;

                    // Only a child named exactly "mesh" is collected, so a prefab without one is
                    // placed but never receives the ship textures.
                    Transform go_mesh = go.transform.Find("mesh");
                    if (go_mesh != null)
                    {
                        list_ship_parts.Add(go_mesh.gameObject);
                    }
                }

            }

        }

        //loads the rest
        for (int l = 0; l < lines.Length; l++)
        {
            string[] txt = lines[l].Split(';');

            // scip comment lines
            if (txt[0] == "//")
            {
                // do nothing
            }
            else
            {
                // The second pass handles every other key. ITEM lines fall through to the final
                // else below and match none of its keys, so there they only trigger the shield,
                // armor and energy fallbacks.
                if (txt[0] == "MODSLOT" || txt[0] == "PILOTCAM")
                {
                    int count = l;
                    int id = int.Parse(txt[3]);

                    GameObject go;
                    go = Instantiate(GlobalMODPrefabs.ITEM_shipparts[id], new Vector3(0, 0, 0), Quaternion.identity);
                    go.transform.SetParent(this.transform);
                    go.transform.localPosition = new Vector3(float.Parse(txt[4]), float.Parse(txt[5]), float.Parse(txt[6]));
                    go.transform.eulerAngles = new Vector3(float.Parse(txt[7]), float.Parse(txt[8]), float.Parse(txt[9]));
                    go.name = "component_" + count.ToString();
                    go.tag = "ship_component";

                    if (txt[0] == "PILOTCAM")
                    {
                        SHIP_pilot_cam = go;
                    }

                    if (txt[0] == "MODSLOT")
                    {
                        // Slot position and rotation are stored by slot number as well as placed
                        // as an object, and each MODSLOT line adds one to SHIP_active_slots. A
                        // SHIP_active_slots line replaces the running count and later MODSLOT
                        // lines add to it, so SHIP_active_slots;2 followed by three MODSLOT lines
                        // leaves 5.
                        SHIP_modslot_pos[int.Parse(txt[2])] = new Vector3(float.Parse(txt[4]), float.Parse(txt[5]), float.Parse(txt[6]));
                        SHIP_modslot_rot[int.Parse(txt[2])] = new Vector3(float.Parse(txt[7]), float.Parse(txt[8]), float.Parse(txt[9]));
                        SHIP_active_slots++;
                    }
                    go.AddComponent<ship_edit_click_part>();
                    go.GetComponent<ship_edit_click_part>().part_line = count;

                    go.AddComponent<Rigidbody>().isKinematic = true;
                }
                else if (txt[0] == "MODULE" || txt[0] == "PMODULE")
                {
                    int count = int.Parse(txt[2]);
                    int id = int.Parse(txt[1]);
                }
                else if (txt[0] == "CARGO")
                {
                    int amount = int.Parse(txt[1]);
                    int i_id = int.Parse(txt[2]);
                }
                else
                {
                    // Keys are tested with separate ifs, and the value sits in field 1, so a key
                    // that appears twice leaves the value from its last occurrence.
                    if (txt[0] == "SHIP_filename")
                    {
                        SHIP_filename = txt[1];
                    }
                    if (txt[0] == "SHIP_faction_id")
                    {
                        SHIP_faction_id = int.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_name")
                    {
                        SHIP_name = txt[1];
                    }

                    if (txt[0] == "SHIP_type")
                    {
                        SHIP_type = txt[1];
                    }

                    if (txt[0] == "SHIP_class")
                    {
                        SHIP_class = txt[1];
                    }

                    if (txt[0] == "SHIP_base_shield")
                    {
                        SHIP_base_shield = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_armor")
                    {
                        SHIP_base_armor = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_energy")
                    {
                        SHIP_base_energy = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_cargo")
                    {
                        SHIP_base_cargo = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_speed")
                    {
                        SHIP_base_speed = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_thrust")
                    {
                        SHIP_base_thrust = float.Parse(txt[1]);
                    }


                    if (txt[0] == "SHIP_base_mass")
                    {
                        SHIP_base_mass = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_turn")
                    {
                        SHIP_base_turn = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_collider_x")
                    {
                        SHIP_collider_x = float.Parse(txt[1]);
                    }
                    if (txt[0] == "SHIP_collider_y")
                    {
                        SHIP_collider_y = float.Parse(txt[1]);
                    }
                    if (txt[0] == "SHIP_collider_z")
                    {
                        SHIP_collider_z = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_active_slots")
                    {
                        SHIP_active_slots = int.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_passive_slots")
                    {
                        SHIP_passive_slots = int.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_lifesupport")
                    {
                        SHIP_base_lifesupport = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_engine_burn")
                    {
                        SHIP_base_engine_burn = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_recharge")
                    {
                        SHIP_base_recharge = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_shield_recharge")
                    {
                        SHIP_base_shield_recharge = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_scan_speed")
                    {
                        SHIP_base_scan_speed = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_scan_max_targets")
                    {
                        SHIP_base_scan_max_targets = int.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_scan_pulsespeed")
                    {
                        SHIP_base_scan_pulsespeed = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_scan_pulserange")
                    {
                        SHIP_base_scan_pulserange = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_base_price")
                    {
                        SHIP_base_price = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_description")
                    {
                        SHIP_description = txt[1];
                    }

                    if (txt[0] == "SHIP_manufacturer")
                    {
                        SHIP_manufacturer = txt[1];
                    }

                    if (txt[0] == "SHIP_manufacturer_icon")
                    {
                        SHIP_manufacturer_icon = txt[1];
                    }

                    if (txt[0] == "SHIP_impact_resistance")
                    {
                        SHIP_impact_resistance = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_energy_resistance")
                    {
                        SHIP_energy_resistance = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_explosive_resistance")
                    {
                        SHIP_explosive_resistance = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_engine_color")
                    {
                        // The four color channels were split apart by the ';' split, so they are
                        // re-joined into one "a;b;c;d" string.
                        SHIP_engine_color = txt[1] + ";" + txt[2] + ";" + txt[3] + ";" + txt[4];
                    }

                    if (txt[0] == "SHIP_base_drones")
                    {
                        SHIP_base_drones = int.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_shield")
                    {
                        SHIP_shield = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_armor")
                    {
                        SHIP_armor = float.Parse(txt[1]);
                    }

                    if (txt[0] == "SHIP_energy")
                    {
                        SHIP_energy = float.Parse(txt[1]);
                    }

                    // These fallbacks run after every line that reaches this branch, so a current
                    // value that is zero or absent becomes the base value once the base has been
                    // read. For example, SHIP_base_shield;100 with no SHIP_shield line leaves
                    // SHIP_shield at 100, and an explicit SHIP_shield;0 is replaced by the base
                    // the same way.
                    if (SHIP_shield == 0)
                    {
                        SHIP_shield = SHIP_base_shield;
                    }
                    if (SHIP_armor == 0)
                    {
                        SHIP_armor = SHIP_base_armor;
                    }
                    if (SHIP_energy == 0)
                    {
                        SHIP_energy = SHIP_base_energy;
                    }


                    // The file keys have no _id suffix, but their values are parsed as integers
                    // into the *_id fields.
                    if (txt[0] == "SHIP_ls_food")
                    {
                        SHIP_ls_food_id = int.Parse(txt[1]);
                    }
                    if (txt[0] == "SHIP_ls_water")
                    {
                        SHIP_ls_water_id = int.Parse(txt[1]);
                    }
                    if (txt[0] == "SHIP_ls_thermal")
                    {
                        SHIP_ls_thermal_id = int.Parse(txt[1]);
                    }
                    if (txt[0] == "SHIP_ls_waste")
                    {
                        SHIP_ls_waste_id = int.Parse(txt[1]);
                    }

                    // The key ending in c supplies the glow texture name.
                    if (txt[0] == "SHIP_material_texture_a")
                    {
                        SHIP_material_a = txt[1];
                    }
                    if (txt[0] == "SHIP_material_texture_b")
                    {
                        SHIP_material_b = txt[1];
                    }
                    if (txt[0] == "SHIP_material_texture_c")
                    {
                        SHIP_material_glow = txt[1];
                    }
                    if (txt[0] == "SHIP_material_color_a")
                    {
                        // The four fields give r, g, b and a; loadMaterials later uses the alpha
                        // of color a as glossiness.
                        SHIP_material_color_a = new Color(float.Parse(txt[1]), float.Parse(txt[2]), float.Parse(txt[3]), float.Parse(txt[4]));
                    }
                    if (txt[0] == "SHIP_material_color_b")
                    {
                        SHIP_material_color_b = new Color(float.Parse(txt[1]), float.Parse(txt[2]), float.Parse(txt[3]), float.Parse(txt[4]));
                    }
                }
            }
        }

        SHIP_rigidbody.isKinematic = true;
        SHIP_rigidbody.detectCollisions = false;

        // A value of literal "null" or an empty value falls back to the default texture names,
        // which loadMaterials then looks up in the shared texture list.
        if (SHIP_material_a == "null" || SHIP_material_a == "")
        {
            SHIP_material_a = "default_main.png";
        }
        if (SHIP_material_b == "null" || SHIP_material_b == "")
        {
            SHIP_material_b = "default_detail.png";
        }
        if (SHIP_material_glow == "null" || SHIP_material_glow == "")
        {
            SHIP_material_glow = "default_glow.png";
        }
    }

    public void loadMaterials()
    {
        SHIP_active_material = new Material(Shader.Find("Standard"));
        SHIP_active_material.CopyPropertiesFromMaterial(SHIP_base_material);
        // MAIN_modtools holds SHIP_TEXTURES_NAME and SHIP_TEXTURES_RAW as parallel arrays, so the
        // name at index i selects the texture at the same index. If a name occurs more than once
        // the last match wins, and a name with no match leaves the texture field unchanged.
        for (int i = 0; i < MAIN_modtools.GO.GetComponent<MAIN_modtools>().SHIP_TEXTURES_NAME.Length; i++)
        {
            if (MAIN_modtools.GO.GetComponent<MAIN_modtools>().SHIP_TEXTURES_NAME[i] == SHIP_material_a)
            {
                SHIP_texture_a = MAIN_modtools.GO.GetComponent<MAIN_modtools>().SHIP_TEXTURES_RAW[i];
            }
            if (MAIN_modtools.GO.GetComponent<MAIN_modtools>().SHIP_TEXTURES_NAME[i] == SHIP_material_b)
            {
                SHIP_texture_b = MAIN_modtools.GO.GetComponent<MAIN_modtools>().SHIP_TEXTURES_RAW[i];
            }
            if (MAIN_modtools.GO.GetComponent<MAIN_modtools>().SHIP_TEXTURES_NAME[i] == SHIP_material_glow)
            {
                SHIP_texture_glow = MAIN_modtools.GO.GetComponent<MAIN_modtools>().SHIP_TEXTURES_RAW[i];
            }
        }
            // Get the materials on all our parts
            foreach (GameObject part in list_ship_parts)
        {
            // Reading Renderer.material gives each part its own material instance, so these
            // settings change only the ship's meshes and not the shared asset. Color a tints the
            // albedo, color b drives emission, and the alpha of color a sets glossiness.
            part.GetComponent<Renderer>().material.SetTexture("_MainTex", SHIP_texture_a);
            part.GetComponent<Renderer>().material.SetTexture("_DetailAlbedoMap", SHIP_texture_b);
            part.GetComponent<Renderer>().material.SetTexture("_EmissionMap", SHIP_texture_glow);
            part.GetComponent<Renderer>().material.SetColor("_Color", SHIP_material_color_a);
            // The Standard shader leaves emission off unless the _EMISSION keyword is enabled, so
            // without it the emission map and color here would show no effect.
            part.GetComponent<Renderer>().material.EnableKeyword("_EMISSION");
            part.GetComponent<Renderer>().material.SetColor("_EmissionColor", SHIP_material_color_b);
            part.GetComponent<Renderer>().material.SetFloat("_Glossiness", SHIP_material_color_a.a);
        }
        SHIP_active_material = GetComponent<Renderer>().material;
    }
}
