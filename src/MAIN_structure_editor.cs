/*
 * Runs an in-scene editor for structure layout files, which are semicolon-separated text files
 * under the MOD/structures folder of the data path. Each frame, Update reads keys and the mouse
 * and raycasts, either from the overhead camera onto a grid of foundation tiles or from a
 * first-person camera onto other surfaces. It moves a preview model parented under the highlight
 * object, and placeBuildPart turns that preview into a placed part under STRUCTURE_map. Each
 * placed part carries its prefab index and type in its name ("PART_<index>_<type>") and eight text
 * values in a structure_part_data component; saveStructureData and loadStructureData convert these
 * to and from PART lines. PART_structure_build_model_id is the state most methods share, with -1
 * meaning nothing is being built. The save, data and raw panels work on the file named by
 * STRUCTURE_LOADED_filename, so a structure must be loaded from the list before saving.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MAIN_structure_editor : MonoBehaviour
{
    /// <summary>
    /// Holds the DATABASE_structure_parts component whose PART_prefab array Start takes as this
    /// editor's prefab table; indices into that array are the part ids stored in names and files.
    /// </summary>
    public GameObject DATABASE_structure_parts;

    public GameObject EDITOR_camera;
    public GameObject FPS_camera;

    public Camera STRUCTURE_camera;
    public Camera STRUCTURE_fps_camera;

    /// <summary>
    /// Holds the foundation tiles and the highlight object; createFoundationGrid destroys every
    /// child except the one named "structure_highlight".
    /// </summary>
    public GameObject STRUCTURE_objects;
    /// <summary>
    /// Parent of all placed parts: saveStructureData writes its children named "PART_...", and
    /// loadStructureData destroys and refills it.
    /// </summary>
    public GameObject STRUCTURE_map;
    public Material STRUCTURE_interior_material_HD;
    /// <summary>
    /// Shared interior materials that loadStructureData recolours from the file's interior colour
    /// lines, so the colours reach every object using them.
    /// </summary>
    public Material STRUCTURE_interior_material;
    public Material STRUCTURE_interior_material_window;
    public Material STRUCTURE_interior_material_led;

    public Material tactical_material;

    public Camera MOD_camera;
    public GameObject MOD_tools_menu;

    /// <summary>
    /// Gap between a dragged box's local position and the centred mouse position; dragOffset sets
    /// it when a drag starts and dragBox adds it back on each step, so the box keeps its grab
    /// point.
    /// </summary>
    public Vector2 DRAGBOX_offset;

    /// <summary>
    /// Prefab cloned 100 times by createFoundationGrid to make the overhead build floor.
    /// </summary>
    public GameObject PART_structure_foundation;
    /// <summary>
    /// Parent of the preview model, moved onto the hovered tile in overhead mode; previews under it
    /// are found by the name "part_model".
    /// </summary>
    public GameObject PART_structure_highlight;
    public GameObject PART_structure_build_model;
    /// <summary>
    /// Snapped target of the preview: in overhead mode a whole-unit offset inside the hovered tile,
    /// in first-person mode a world point rounded to quarter units.
    /// </summary>
    public Vector3 PART_structure_build_position;
    /// <summary>
    /// Vertical offset added to the preview in overhead mode only; elevatePart keeps its y between
    /// -3 and 12 and its x and z at zero.
    /// </summary>
    public Vector3 PART_structure_build_elevation;
    /// <summary>
    /// Prefab table shared with the parts database; a part's index here is the number saved in PART
    /// lines and part names, so reordering the table changes which model old files load.
    /// </summary>
    public GameObject[] PART_prefab;
    /// <summary>
    /// Index into PART_prefab of the part being built or carried; -1 means none, and
    /// changeBuildPart cycles it from -1 through Length-1.
    /// </summary>
    public int PART_structure_build_model_id;

    /// <summary>
    /// Mask for the "ship_editor_cam" layer, built in Start; overhead raycasts hit only that layer,
    /// and first-person placement raycasts hit every other layer.
    /// </summary>
    public int layer_mask;

    public bool FPS_camera_mode;
    /// <summary>
    /// Position of the last loaded part whose first value is "START"; loadStructureData puts the
    /// first-person camera 1.5 units above it.
    /// </summary>
    public Vector3 FPS_start_location;

    public GameObject EDITOR_overhead_lights;

    public GameObject PARTS_panel;
    public GameObject PARTS_panel_list;
    /// <summary>
    /// Template cloned for each part list entry; it needs var_id and var_name Text children and a
    /// list_item_part_structures component.
    /// </summary>
    public GameObject PARTS_panel_list_item;
    
    public GameObject PANEL_loadstructure;
    public GameObject PANEL_stats;
    public GameObject PANEL_edit_raw;

    public GameObject PARTS_help;
    /// <summary>
    /// Save notice shown by each save; saveDataPanel and saveRawData schedule hidesavebox to hide
    /// it two seconds later.
    /// </summary>
    public GameObject PARTS_panel_notify;

    /// <summary>
    /// Name of the open structure file without ".txt"; each save, data panel and raw panel builds
    /// its path from this.
    /// </summary>
    public string STRUCTURE_LOADED_filename;
    public GameObject LIST_box_structure;



    /// <summary>
    /// Template cloned for each structure list entry; it needs children named var_name, var_class,
    /// var_filename, var_type and img_icon, and a Button component.
    /// </summary>
    public GameObject LIST_item_structure;

    public GameObject BOX_structure_menu;

    /// <summary>
    /// Type filter for the structure list: "ALL", set in Start, lists every file, and any other
    /// value lists only files whose STRUCTURE type line equals it.
    /// </summary>
    public string LIST_sort_structure;

    /// <summary>
    /// Raw PART lines of the last loaded file; loadStructureData refills it before spawning them.
    /// </summary>
    public List<string> PART_list = new List<string>() { };

    public Text TXT_load_filename;
    public InputField TXT_edit_raw_data;

    /// <summary>
    /// Divisor for first-person snapping: with 4, coordinates round to the nearest 0.25.
    /// </summary>
    private float snap_to = 4;

    /// <summary>
    /// Renderer, material and colour of the current highlight, so highlightClear can put them back.
    /// Only highlightSelectedPart overwrites them, so PART_last_object stays set after the
    /// highlight is removed, and Update's arrow keys still act on it.
    /// </summary>
    public Renderer PART_last_renderer;
    public Material PART_last_material;
    public Color PART_last_material_color;
    public GameObject PART_last_object;
    /// <summary>
    /// True while a placed part has been picked up by selectPart and is carried as the preview;
    /// placeBuildPart and the restore paths in Update set it back to false.
    /// </summary>
    public bool PART_is_selected;

    /// <summary>
    /// Panel showing the chosen part's type and eight values; setEditPartData shows it, and Update
    /// hides it whenever the build id is -1.
    /// </summary>
    public GameObject PART_structure_data_panel;
    public Color PART_interior_mat_color;
    /// <summary>
    /// Pose the picked-up part had before selectPart removed it; right click or Z in first-person
    /// mode puts a copy back at this pose.
    /// </summary>
    public Vector3 PART_undo_position;
    public Quaternion PART_undo_rotation;

    public GameObject PART_carousel;
    public GameObject PART_carousel_panel;

    //data stats
    public string STRUCTURE_id = "";
    public string STRUCTURE_name = "";
    public string STRUCTURE_type = "";
    public string STRUCTURE_desc = "";
    public string STRUCTURE_class = "";
    public string STRUCTURE_owner = "";
    public string STRUCTURE_faction = "";
    public string STRUCTURE_faction_id = "";
    public string STRUCTURE_material = "";
    public string STRUCTURE_color = "";
    public string STRUCTURE_level = "";
    public string STRUCTURE_model_prefab_id = "";
    public string STRUCTURE_icon_filename = "";
    public string STRUCTURE_filename = "";
    public string STRUCTURE_max_hp = "";
    public string STRUCTURE_hp = "";
    public string STRUCTURE_effect = "";
    public string STRUCTURE_effect_range = "";
    public string STRUCTURE_effect_value = "";
    public string STRUCTURE_usefee = "";
    public string STRUCTURE_default_script_file = "";
    public string STRUCTURE_default_script_id = "";
    public string STRUCTURE_sector_effect = "";
    public string STRUCTURE_gen_power = "";
    public string STRUCTURE_gen_power_rate = "";
    public string STRUCTURE_power_points = "";
    public string STRUCTURE_power_points_max = "";
    public string STRUCTURE_power_drain = "";
    public bool STRUCTURE_is_raider = false;
    public bool STRUCTURE_is_law = false;
    public bool STRUCTURE_is_dockable = false;
    public string STRUCTURE_btn_undock = "";
    public string STRUCTURE_cargo_max = "";
    public string STRUCTURE_upgrade_timer = "";
    public string STRUCTURE_upgrade_file = "";

    public string STRUCTURE_interior_mat_color = "";
    public string STRUCTURE_interior_emm_color = "";
    public string STRUCTURE_interior_win_color = "";

    /// <summary>
    /// Panel fields paired one-to-one with the STRUCTURE values above; openDataPanel copies the
    /// values into them, and saveDataPanel copies them back before rewriting the file.
    /// </summary>
    public InputField TXT_STRUCTURE_id;
    public InputField TXT_STRUCTURE_name;
    public InputField TXT_STRUCTURE_type;
    public InputField TXT_STRUCTURE_desc;
    public InputField TXT_STRUCTURE_class;
    public InputField TXT_STRUCTURE_owner;
    public InputField TXT_STRUCTURE_faction;
    public InputField TXT_STRUCTURE_faction_id;
    public InputField TXT_STRUCTURE_material;
    public InputField TXT_STRUCTURE_color;
    public InputField TXT_STRUCTURE_level;
    public InputField TXT_STRUCTURE_model_prefab_id;
    public InputField TXT_STRUCTURE_icon_filename;
    public InputField TXT_STRUCTURE_filename;
    public InputField TXT_STRUCTURE_max_hp;
    public InputField TXT_STRUCTURE_hp;
    public InputField TXT_STRUCTURE_effect;
    public InputField TXT_STRUCTURE_effect_range;
    public InputField TXT_STRUCTURE_effect_value;
    public InputField TXT_STRUCTURE_usefee;
    public InputField TXT_STRUCTURE_default_script_file;
    public InputField TXT_STRUCTURE_default_script_id;
    public InputField TXT_STRUCTURE_sector_effect;
    public InputField TXT_STRUCTURE_gen_power;
    public InputField TXT_STRUCTURE_gen_power_rate;
    public InputField TXT_STRUCTURE_power_points;
    public InputField TXT_STRUCTURE_power_points_max;
    public InputField TXT_STRUCTURE_power_drain;
    public Toggle TXT_STRUCTURE_is_raider;
    public Toggle TXT_STRUCTURE_is_law;
    public Toggle TXT_STRUCTURE_is_dockable;
    public InputField TXT_STRUCTURE_btn_undock;
    public InputField TXT_STRUCTURE_cargo_max;
    public InputField TXT_STRUCTURE_interior_mat_color;
    public InputField TXT_STRUCTURE_interior_emm_color;
    public InputField TXT_STRUCTURE_interior_win_color;

    /// <summary>
    /// Fields for the chosen part's prefab name, type and eight values. placeBuildPart copies type
    /// and values from them into each new part, and Update ignores hotkeys while any of these ten
    /// fields has focus.
    /// </summary>
    public InputField PART_selected_id;
    public InputField PART_selected_type;
    public InputField PART_selected_var_a;
    public InputField PART_selected_var_b;
    public InputField PART_selected_var_c;
    public InputField PART_selected_var_d;
    public InputField PART_selected_var_e;
    public InputField PART_selected_var_f;
    public InputField PART_selected_var_g;
    public InputField PART_selected_var_h;
    //labels
    public Text PART_selected_var_a_label;
    public Text PART_selected_var_b_label;
    public Text PART_selected_var_c_label;
    public Text PART_selected_var_d_label;
    public Text PART_selected_var_e_label;
    public Text PART_selected_var_f_label;
    public Text PART_selected_var_g_label;
    public Text PART_selected_var_h_label;

    /// <summary>
    /// Last quarter-rounded coordinates of the first-person raycast hit.
    /// </summary>
    float snap_pos_x;
    float snap_pos_y;
    float snap_pos_z;

    /// <summary>
    /// Material swapped onto a hovered part's renderer by highlightSelectedPart; the part's own
    /// main texture is copied onto it.
    /// </summary>
    public Material MAT_hologram;

    // Start is called before the first frame update
    void Start()
    {
        // Starts in overhead mode with the mod tools menu and its camera off; the first-person
        // camera object stays inactive until toggleFPSview.
        MOD_tools_menu.SetActive(false);
        STRUCTURE_camera.enabled = true;
        MOD_camera.enabled = false;
        PART_structure_build_elevation = Vector3.zero;
        layer_mask = LayerMask.GetMask("ship_editor_cam");
        LIST_sort_structure = "ALL";

        FPS_camera_mode = false;
        FPS_camera.SetActive(false);

        // The array is shared with the database component rather than copied element by element,
        // so part ids follow the database's order.
        PART_prefab = DATABASE_structure_parts.GetComponent<DATABASE_structure_parts>().PART_prefab;
        DRAG_part = false;

    }

    // Update is called once per frame
    void Update()
    {

        // Holding either Alt key skips all editor input for this frame.
        if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            return;
        }

        // While a part value field has keyboard focus, the frame ends here, so typing letters such
        // as E, Q or R into a field does not also switch or raise the preview.
        if (PART_selected_id.isFocused || PART_selected_type.isFocused || PART_selected_var_a.isFocused || PART_selected_var_b.isFocused || PART_selected_var_c.isFocused)
        {
            return;
        }
        if (PART_selected_var_d.isFocused || PART_selected_var_e.isFocused || PART_selected_var_f.isFocused || PART_selected_var_g.isFocused || PART_selected_var_h.isFocused)
        {
            return;
        }

        // In first-person mode, input is read only while fps_editor's lock_camera is true;
        // otherwise no editor key, V included, is handled. toggleFPSview sets it true on entry.
        if (FPS_camera_mode == true)
        {
            if (FPS_camera.GetComponent<fps_editor>().lock_camera == false)
            {
                return;
            }
            
        }

        if (Input.GetKeyDown(KeyCode.V))
        {
            toggleFPSview();
        }
        // E and Q step through the prefab table, wrapping through -1 (no part); see
        // changeBuildPart.
        if (Input.GetKeyDown(KeyCode.E))
        {
            changeBuildPart(1);
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            changeBuildPart(-1);
        }
        // R and F raise or lower the stored elevation by one unit in overhead mode, or by 0.05 in
        // first-person mode; elevatePart clamps the result.
        if (Input.GetKeyDown(KeyCode.R))
        {
            if (FPS_camera_mode == true)
            {
                elevatePart(0.05f);
            }
            else
            {
                elevatePart(1.0f);
            }

        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            if (FPS_camera_mode == true)
            {
                elevatePart(-0.05f);
            }
            else
            {
                elevatePart(-1.0f);
            }

        }
        // Backspace clears the preview's rotation.
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            resetPart();
        }

        // Space, or holding Z in first-person mode, drops the current build part: setting the id
        // to the last index and stepping by one wraps it to -1, which destroys the preview without
        // making a new one. Z is read with GetKey, so this repeats every frame it is held.
        if (Input.GetKeyDown(KeyCode.Space) || (FPS_camera_mode == true && Input.GetKey(KeyCode.Z)) )
        {
            // When a part is carried, Z first places a copy and moves it back to the undo pose,
            // which returns the picked-up part to where it was, then ends the carry. If
            // placeBuildPart returns null (pointer over "hud_ui" UI), nothing changes but the
            // frame still ends.
            if ( PART_is_selected == true && FPS_camera_mode == true && Input.GetKey(KeyCode.Z))
            {
                GameObject tmp_spawn = placeBuildPart();
                if (tmp_spawn != null)
                {
                    tmp_spawn.transform.position = PART_undo_position;
                    tmp_spawn.transform.rotation = PART_undo_rotation;

                    PART_structure_build_model_id = PART_prefab.Length-1;
                    changeBuildPart(1);
                    PART_is_selected = false;
                }
                return;
            }
            PART_structure_build_model_id = PART_prefab.Length - 1;
            changeBuildPart(1);
            PART_is_selected = false;
        }
        // The part data panel is hidden whenever no part is chosen.
        if (PART_structure_data_panel.activeSelf && PART_structure_build_model_id == -1)
        {           
            PART_structure_data_panel.SetActive(false);
        }

        Vector3 mousePos = new Vector3(0,0,0);
        Ray ray;
        if (FPS_camera_mode == true)
        {
            // First-person mode aims from the centre of the view, not from the mouse.
            ray = STRUCTURE_fps_camera.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            //rotating / flipping with mouse scroll wheel
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            {
                // Each scroll step turns by half a step, 22.5 degrees; holding X flips about local
                // z instead of turning about local y.
                float scrollwheel = Input.GetAxis("Mouse ScrollWheel");
                
                if (Input.GetKey(KeyCode.X))
                {
                    if (scrollwheel > 0.0f)
                    {
                        flipPart(0.5f);
                    }
                    if (scrollwheel < 0.0f)
                    {
                        flipPart(-0.5f);
                    }
                }
                else
                {
                    if (scrollwheel > 0.0f)
                    {
                        rotatePart(0.5f);
                    }
                    if (scrollwheel < 0.0f)
                    {
                        rotatePart(-0.5f);
                    }
                }
            }
        }
        else
        {
            // Overhead mode aims from the mouse; W and S flip and A and D turn the preview by 45
            // degrees per press.
            mousePos = Input.mousePosition;
            ray = STRUCTURE_camera.GetComponent<Camera>().ScreenPointToRay( mousePos  );
            if (Input.GetKeyDown(KeyCode.W))
            {
                flipPart(1.0f);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                flipPart(-1.0f);
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                rotatePart(1.0f);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                rotatePart(-1.0f);
            }
        }
        // Set when this frame's left click placed a part. Placing a carried part can reset the id
        // to -1, so without this flag the same click could be read below as a pick or delete.
        bool isOverPoint = false;
        if (FPS_camera_mode == true)
        {
            // The highlight has to stay active in first-person mode because the preview model is
            // its child; toggleFPSview hides it on entry.
            PART_structure_highlight.SetActive(true);
            // The mask ~layer_mask leaves out the "ship_editor_cam" layer and keeps every other
            // layer.
            if (Physics.Raycast(ray, out RaycastHit hit, 50, ~layer_mask) && hit.transform.gameObject != null && PART_structure_build_model_id != -1)
            {
                // Example: hit x 3.37 gives 3.37 * 4 = 13.48, which rounds to 13, and 13 / 4 =
                // 3.25. Unlike overhead mode, no elevation is added to this position.
                snap_pos_x = (Mathf.Round(hit.point.x * snap_to) / snap_to);
                snap_pos_y = (Mathf.Round(hit.point.y * snap_to) / snap_to ); 
                snap_pos_z = (Mathf.Round(hit.point.z * snap_to) / snap_to);
                PART_structure_build_position = new Vector3(snap_pos_x, snap_pos_y, snap_pos_z);
                
                if (PART_structure_build_model != null)
                {
                    PART_structure_build_model.transform.position = PART_structure_build_position;
                }

                // Left click without Ctrl places a copy of the preview. Ctrl+click is read only by
                // the delete path below, which runs only when no part is chosen.
                if (Input.GetMouseButtonDown(0) && !Input.GetKey(KeyCode.LeftControl))
                {
                    isOverPoint = true;
                    placeBuildPart();
                }
                // Right click while a part is chosen places a copy, moves it to the undo pose and
                // drops the choice, as the Z restore above does.
                if (Input.GetMouseButtonDown(1))
                {
                    GameObject tmp_spawn = placeBuildPart();
                    if (tmp_spawn != null)
                    {
                        tmp_spawn.transform.position = PART_undo_position;
                        tmp_spawn.transform.rotation = PART_undo_rotation;

                        PART_structure_build_model_id = PART_prefab.Length - 1;
                        changeBuildPart(1);
                        PART_is_selected = false;
                    }
                    return;
                }
            }
            // Hovering placed parts works only when no part is chosen or carried. The (1 << 11)
            // mask hits only layer 11, the layer placeBuildPart and loadStructureData give placed
            // parts, and the tag check rejects anything else on that layer.
            if ( isOverPoint == false && PART_is_selected == false && PART_structure_build_model_id == -1 && Physics.Raycast(ray, out hit,50, (1 << 11)) && hit.transform.gameObject.tag == "structure_placed_model")
            {
                // The highlight is swapped only when the hovered object changes, so the original
                // material is not captured again every frame.
                if (hit.transform.gameObject != PART_last_object)
                {
                    highlightClear();
                    highlightSelectedPart(hit.transform.gameObject);
                }
                // Ctrl+left click deletes the hovered part. A plain left click picks it up through
                // selectPart, which turns it into the preview and destroys the placed original.
                if (Input.GetMouseButtonDown(0))
                {
                    if (Input.GetKey(KeyCode.LeftControl))
                    {
                        Destroy(hit.transform.gameObject);
                    }
                    else
                    {
                        highlightClear();
                        selectPart( hit.transform.gameObject );
                    }
                }
                // With no part chosen in this branch, placeBuildPart returns null, so a right
                // click here only ends the frame.
                if (Input.GetMouseButtonDown(1))
                {
                    GameObject tmp_spawn = placeBuildPart();
                    if (tmp_spawn != null)
                    {
                        tmp_spawn.transform.position = PART_undo_position;
                        tmp_spawn.transform.rotation = PART_undo_rotation;

                        PART_structure_build_model_id = PART_prefab.Length - 1;
                        changeBuildPart(1);
                        PART_is_selected = false;
                    }
                    return;
                }
            }

            // Arrow keys nudge the last highlighted object while held, by 0.01 units or 0.15
            // degrees per frame, so the speed follows the frame rate. With Shift, up and down move
            // on y, and left and right turn about local y.
            if (PART_last_object != null)
            {
                Vector3 pos = PART_last_object.transform.position;
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    if (Input.GetKey(KeyCode.UpArrow))
                    {
                        PART_last_object.transform.position = new Vector3(pos.x, pos.y + 0.01f, pos.z);
                    }
                    if (Input.GetKey(KeyCode.DownArrow))
                    {
                        PART_last_object.transform.position = new Vector3(pos.x, pos.y - 0.01f, pos.z);
                    }
                    if (Input.GetKey(KeyCode.RightArrow))
                    {
                        PART_last_object.transform.Rotate(0, 0.15f, 0, Space.Self);
                    }
                    if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        PART_last_object.transform.Rotate(0, -0.15f, 0, Space.Self);
                    }
                }
                else
                {
                    // Without Shift, up and down move along world x, and right and left move along
                    // world z, with right toward negative z.
                    if (Input.GetKey(KeyCode.UpArrow))
                    {
                        PART_last_object.transform.position = new Vector3(pos.x+ 0.01f, pos.y, pos.z);
                    }
                    if (Input.GetKey(KeyCode.DownArrow))
                    {
                        PART_last_object.transform.position = new Vector3(pos.x - 0.01f, pos.y, pos.z);
                    }
                    if (Input.GetKey(KeyCode.RightArrow))
                    {
                        PART_last_object.transform.position = new Vector3(pos.x, pos.y, pos.z - 0.01f);
                    }
                    if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        PART_last_object.transform.position = new Vector3(pos.x, pos.y, pos.z + 0.01f);
                    }
                }

            }
        }
        else
        {
            // Overhead mode: Ctrl+left click on a layer 11 part deletes it and ends the frame
            // before any placement is tried.
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out RaycastHit hit, 1000, (1 << 11)) ) //deleting structure parts on click
            {
                if ( Input.GetKey(KeyCode.LeftControl))
                {
                    Destroy(hit.transform.gameObject);
                    return;
                }
            }
            PART_structure_highlight.SetActive(true);
            // Overhead raycasts hit only the "ship_editor_cam" layer, and only objects on it
            // tagged "structure_foundation" can be built on.
            if (Physics.Raycast(ray, out hit, 1000, layer_mask))
            {
               
               if (hit.transform.gameObject.tag == "structure_foundation")
                {
                    PART_structure_highlight.SetActive(true);
                    // The highlight jumps to the tile, and the hit is converted to the tile's
                    // local space and floored to whole units. Example: local hit (2.7, 0.1, 1.2)
                    // gives build position (2, 0, 1), and the preview goes to that offset plus the
                    // tile position plus the elevation. Height comes only from the elevation, not
                    // from the hit.
                    PART_structure_highlight.transform.position = hit.transform.position;
                    Vector3 tmp_vec = PART_structure_highlight.transform.InverseTransformPoint(hit.point);
                    PART_structure_build_position = new Vector3( Mathf.Floor(tmp_vec.x), 0, Mathf.Floor(tmp_vec.z));
                    if (PART_structure_build_model != null)
                    {
                        PART_structure_build_model.transform.position = (PART_structure_build_position + PART_structure_highlight.transform.position) + PART_structure_build_elevation;
                    }
                    if (Input.GetMouseButtonDown(0))
                    {
                        placeBuildPart();
                    }
                }
                else
                {
                    // Hitting anything else on the mask hides the highlight, and with it the
                    // preview, and ends the frame.
                    PART_structure_highlight.SetActive(false);
                    return;
                }
            }
            else
            {
                PART_structure_highlight.SetActive(false);
            }
        }
    }
    private bool DRAG_part;
    /// <summary>
    /// Marks a part as hovered or carried by swapping its renderer to the hologram material,
    /// keeping the part's main texture and tinting it cyan. The previous material and colour are
    /// saved first for highlightClear. A second call on the same renderer without highlightClear in
    /// between would save the hologram as the original, so Update calls highlightClear before each
    /// new highlight.
    /// </summary>
    public void highlightSelectedPart(GameObject part )
    {
        Renderer temp_rend = part.GetComponent<Renderer>();
        if (temp_rend != null)
        {
            PART_last_object = part;
            PART_last_renderer = temp_rend;
            PART_last_material = temp_rend.material;
            PART_last_material_color = temp_rend.material.color;

            Texture tmptex = temp_rend.material.GetTexture("_MainTex");
            temp_rend.material = MAT_hologram;
            temp_rend.material.SetTexture("_MainTex", tmptex);
            temp_rend.material.SetColor("_Color", new Color(0, 1, 1, 0.15f));
            temp_rend.material.SetColor("_HoloColor", new Color(0, 1, 1, 0.35f));
        }
        else
        {
            // Parts without a renderer on the root use only the first renderer in their hierarchy;
            // if that renderer is already the recorded one, nothing changes. This path tints the
            // renderer's own material instead of swapping in the hologram.
            Renderer[] tmp_rends = part.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < tmp_rends.Length; i++)
            {
                Renderer rends = tmp_rends[i];
                if (rends == PART_last_renderer)
                {
                    break;
                }
                temp_rend = rends;
                PART_last_object = part;
                PART_last_renderer = rends;
                PART_last_material = rends.material;
                PART_last_material_color = rends.material.color;
                Texture tmptex = temp_rend.material.GetTexture("_MainTex");
                temp_rend.material.SetTexture("_MainTex", tmptex);
                temp_rend.material.SetColor("_Color", new Color(0, 1, 1, 0.15f));
                temp_rend.material.SetColor("_HoloColor", new Color(0, 1, 1, 0.35f));

                break;
            }
        }
    }
    /// <summary>
    /// Restores the material and colour saved by highlightSelectedPart. The saved fields are kept,
    /// so calling this again restores them again.
    /// </summary>
    public void highlightClear()
    {
        if (PART_last_object != null)
        {
            PART_last_renderer.material = PART_last_material;
            PART_last_renderer.material.SetColor("_Color", PART_last_material_color);
        }
    }

    /// <summary>
    /// Switches between the overhead and first-person cameras. Entering locks the cursor and sets
    /// lock_camera so that Update's first-person input runs; leaving frees the cursor and clears
    /// the hover highlight.
    /// </summary>
    public void toggleFPSview()
    {
        FPS_camera_mode = !FPS_camera_mode;
        if (FPS_camera_mode == true)
        {
            EDITOR_camera.SetActive(false);
            FPS_camera.SetActive(true);
            Cursor.lockState = CursorLockMode.Locked;
            PART_structure_highlight.SetActive(false);
            FPS_camera.GetComponent<fps_editor>().lock_camera = true;
        }
        else
        {
            EDITOR_camera.SetActive(true);
            FPS_camera.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
            highlightClear();
        }
    }

    public void toggleLighting()
    {

        if (EDITOR_overhead_lights.activeSelf)
        {
            EDITOR_overhead_lights.SetActive(false);           
        }
        else
        {
            EDITOR_overhead_lights.SetActive(true);
        }
    }
    /****PARTS FUNCTIONS ***/

    public void selectPart(GameObject selected_part)
    {
        // Picks up a placed part. Its name must follow "PART_<index>_<type>", as placeBuildPart
        // and loadStructureData write it: "PART_7_Light" gives prefab index 7 and type "Light". A
        // name without those parts throws here, after PART_is_selected has already been set.
        PART_is_selected = true;

        string[] SPLIT = selected_part.name.Split('_');
        PART_structure_build_model_id = int.Parse(SPLIT[1]);

        // Any old preview is removed, and the part's pose is saved both as the undo pose and as
        // the new preview's pose.
        Transform temp_model = PART_structure_highlight.transform.Find("part_model");
        Quaternion tmp_rot = Quaternion.identity;
        Vector3 tmp_pos = Vector3.zero;
        if (temp_model != null)
        {            
            Destroy(temp_model.gameObject);
        }
        tmp_rot = selected_part.transform.rotation;
        tmp_pos = selected_part.transform.position;
        PART_undo_rotation = tmp_rot;
        PART_undo_position = tmp_pos;
        PART_structure_build_model = Instantiate(PART_prefab[PART_structure_build_model_id], new Vector3(0, 0, 0), tmp_rot);
        // SetParent with false keeps the local values from Instantiate, so the world position is
        // set again afterward.
        PART_structure_build_model.transform.SetParent(PART_structure_highlight.transform, false);
        PART_structure_build_model.transform.position = tmp_pos;
        PART_structure_build_model.name = "part_model";
        PART_structure_build_model.SetActive(true);

        // setEditPartData runs before the part's own values are copied in; in the other order, its
        // defaults would overwrite them.
        setEditPartData();

        PART_selected_id.text = PART_prefab[PART_structure_build_model_id].name;
        PART_selected_type.text = SPLIT[2];
        PART_selected_var_a.text = selected_part.GetComponent<structure_part_data>().var_a;
        PART_selected_var_b.text = selected_part.GetComponent<structure_part_data>().var_b;
        PART_selected_var_c.text = selected_part.GetComponent<structure_part_data>().var_c;
        PART_selected_var_d.text = selected_part.GetComponent<structure_part_data>().var_d;
        PART_selected_var_e.text = selected_part.GetComponent<structure_part_data>().var_e;
        PART_selected_var_f.text = selected_part.GetComponent<structure_part_data>().var_f;
        PART_selected_var_g.text = selected_part.GetComponent<structure_part_data>().var_g;
        PART_selected_var_h.text = selected_part.GetComponent<structure_part_data>().var_h;

        // The preview gets the highlight, not the original, because the original is destroyed
        // next; placing or restoring makes a new copy.
        highlightSelectedPart(PART_structure_build_model);

        Destroy(selected_part);

    }
    /// <summary>
    /// Steps the build id by dir with wrap-around over -1..Length-1, then swaps the preview for the
    /// new prefab and keeps the old preview's pose. Example with five prefabs: id 4 plus 1 becomes
    /// -1 and no preview is made; id -1 minus 1 becomes 4. Update's drop and restore paths rely on
    /// Length-1 plus 1 landing on -1.
    /// </summary>
    public void changeBuildPart(int dir)
    {
        PART_structure_build_model_id += dir;

        if (PART_structure_build_model_id > PART_prefab.Length-1)
        {
            PART_structure_build_model_id = -1;
        }
        if (PART_structure_build_model_id < -1)
        {
            PART_structure_build_model_id = PART_prefab.Length - 1;
        }
        // The preview is found by the name "part_model" under the highlight, the name each preview
        // is given when it is made.
        Transform temp_model = PART_structure_highlight.transform.Find("part_model");
        Quaternion tmp_rot = Quaternion.identity;
        Vector3 tmp_pos = Vector3.zero;
        if (temp_model != null)
        {
            tmp_rot = temp_model.transform.rotation;
            tmp_pos = temp_model.transform.position;
            Destroy(temp_model.gameObject);
        }
        if (PART_structure_build_model_id > -1)
        {
            PART_structure_build_model = Instantiate(PART_prefab[PART_structure_build_model_id], new Vector3(0, 0, 0), tmp_rot);
            PART_structure_build_model.transform.SetParent(PART_structure_highlight.transform, false);
            PART_structure_build_model.transform.position = tmp_pos;
            PART_structure_build_model.name = "part_model";
            PART_structure_build_model.SetActive(true);

            setEditPartData();
        }

    }

    /// <summary>
    /// Fills the part data panel for the chosen prefab. The type is the prefab name up to its first
    /// underscore, all eight values reset to "null" with "Unused" labels, and the six known types
    /// then get their own defaults and labels. It needs a valid build id, because it indexes
    /// PART_prefab directly.
    /// </summary>
    public void setEditPartData()
    {
        PART_structure_data_panel.SetActive(true);
        string[] SPLIT = PART_prefab[PART_structure_build_model_id].name.Split('_');

        PART_selected_id.text = PART_prefab[PART_structure_build_model_id].name;
        PART_selected_type.text = SPLIT[0];
        PART_selected_var_a.text = "null";
        PART_selected_var_b.text = "null";
        PART_selected_var_c.text = "null";
        PART_selected_var_d.text = "null";
        PART_selected_var_e.text = "null";
        PART_selected_var_f.text = "null";
        PART_selected_var_g.text = "null";
        PART_selected_var_h.text = "null";

        PART_selected_var_a_label.text = "Unused";
        PART_selected_var_b_label.text = "Unused";
        PART_selected_var_c_label.text = "Unused";
        PART_selected_var_d_label.text = "Unused";
        PART_selected_var_e_label.text = "Unused";
        PART_selected_var_f_label.text = "Unused";
        PART_selected_var_g_label.text = "Unused";
        PART_selected_var_h_label.text = "Unused";

        // Type names are compared exactly, case included; a prefab whose prefix matches none of
        // them keeps the generic "null" values.
        if (SPLIT[0] == "Light")
        {
            PART_selected_var_a.text = "1.0, 1.0, 1.0";
            PART_selected_var_b.text = "1.0";
            PART_selected_var_c.text = "10.0";
            PART_selected_var_d.text = "4.0";
            PART_selected_var_e.text = "4.0";
            PART_selected_var_f.text = "5.0";
            PART_selected_var_g.text = "1.0";
            PART_selected_var_a_label.text = "Light Colors RGB(0.0 min - 1.0 max)";
            PART_selected_var_b_label.text = "Light Intensity (0 - 8)";
            PART_selected_var_c_label.text = "Light Range (0 - 30)";
            PART_selected_var_d_label.text = "Beam Intensity (0 - 8)";
            PART_selected_var_e_label.text = "Beam Fog (0.0 - 1.0)";
            PART_selected_var_f_label.text = "Beam Length (0 - 10)";
            PART_selected_var_g_label.text = "Beam Fill (0 - Length)";
        }

        if (SPLIT[0] == "Trigger")
        {
            PART_selected_var_a.text = "Hello Universe!";
            PART_selected_var_b.text = "blank.png,blank.png";
            PART_selected_var_c.text = "script_file.txt, 1";
            PART_selected_var_d.text = "1";
            
            PART_selected_var_a_label.text = "Dialog Title";
            PART_selected_var_b_label.text = "Image A, Image B";
            PART_selected_var_c_label.text = "Scripting File, Start ID";
            PART_selected_var_d_label.text = "Faction ID";
            
        }

        if (SPLIT[0] == "Actor")
        {
            PART_selected_var_a.text = "NPC Name";
            PART_selected_var_b.text = "blank.png,blank.png";
            PART_selected_var_c.text = "script_file.txt, 1";
            PART_selected_var_d.text = "1";
            PART_selected_var_e.text = "Idle_1";
            
            PART_selected_var_a_label.text = "Dialog Title";
            PART_selected_var_b_label.text = "Image A, Image B";
            PART_selected_var_c_label.text = "Scripting File, Start ID";
            PART_selected_var_d_label.text = "Faction ID";
            PART_selected_var_e_label.text = "Animation";
            // The colour label is set without a default value, so this value stays "null".
            PART_selected_var_f_label.text = "COLORS: Body # Hair # Uniform # Shoes";
        }

        if (SPLIT[0] == "Video")
        {
            PART_selected_var_a.text = "video_file.avi";
            PART_selected_var_a_label.text = "Video Filename";
        }
        if (SPLIT[0] == "Lockbox")
        {
            PART_selected_var_a.text = "id_1234567890";
            PART_selected_var_b.text = "10";
            PART_selected_var_c.text = "10000";
            PART_selected_var_d.text = "1,1#2,1";
            PART_selected_var_e.text = "Unlocked";
            PART_selected_var_f.text = "";
            PART_selected_var_g.text = "";
            PART_selected_var_h.text = "Unknown";

            PART_selected_var_a_label.text = "Unique Box ID";
            PART_selected_var_b_label.text = "Max Items";
            PART_selected_var_c_label.text = "Max Capacity";
            PART_selected_var_d_label.text = "Inventory (1,5#2,5...)";
            PART_selected_var_e_label.text = "(Locked / Unlocked)";
            PART_selected_var_f_label.text = "Lock PLOT Trigger";
            PART_selected_var_g_label.text = "Lock Int Value";
            PART_selected_var_h_label.text = "Box Name / Owner";
        }
        if (SPLIT[0] == "Doors")
        {
            PART_selected_var_a.text = "Unlocked";
            PART_selected_var_b.text = "null";
            PART_selected_var_c.text = "null";

            PART_selected_var_a_label.text = "Locked / Unlocked";
            PART_selected_var_b_label.text = "Trigger Name Id";
            PART_selected_var_c_label.text = "Check Value";
        }
    }

    public void saveEditPartData()
    {
    }

    /// <summary>
    /// Turns the preview into a placed part under STRUCTURE_map and returns it. Returns null when
    /// no part is chosen or when the pointer is over an active object tagged "hud_ui".
    /// </summary>
    public GameObject placeBuildPart()
    {
        if (PART_structure_build_model_id > -1 && checkMouseOverUItag("hud_ui") == false)
        {
            string[] SPLIT = PART_prefab[PART_structure_build_model_id].name.Split('_');
            // The copy is made at the preview's world pose and then parented with
            // worldPositionStays false, so those world values become its local values under
            // STRUCTURE_map.
            GameObject STRUCT_PART = Instantiate(PART_prefab[PART_structure_build_model_id], PART_structure_build_model.transform.position, PART_structure_build_model.transform.rotation);
            STRUCT_PART.transform.SetParent(STRUCTURE_map.transform, false);
            STRUCT_PART.tag = "structure_placed_model";
            // The tag, layer 11 and the "PART_<index>_<type>" name are what Update's hover and
            // delete raycasts, selectPart and saveStructureData look for; changing any of them
            // breaks those paths.
            STRUCT_PART.layer = 11;
            STRUCT_PART.name = "PART_" + PART_structure_build_model_id.ToString() + "_" + SPLIT[0];

            STRUCT_PART.AddComponent<structure_part_data>();
            // Values come from the panel fields, so edits made there apply to the part being
            // placed; setupSpecials runs only after all eight values are set.
            STRUCT_PART.GetComponent<structure_part_data>().type = PART_selected_type.text;
            STRUCT_PART.GetComponent<structure_part_data>().var_a = PART_selected_var_a.text;
            STRUCT_PART.GetComponent<structure_part_data>().var_b = PART_selected_var_b.text;
            STRUCT_PART.GetComponent<structure_part_data>().var_c = PART_selected_var_c.text;
            STRUCT_PART.GetComponent<structure_part_data>().var_d = PART_selected_var_d.text;
            STRUCT_PART.GetComponent<structure_part_data>().var_e = PART_selected_var_e.text;
            STRUCT_PART.GetComponent<structure_part_data>().var_f = PART_selected_var_f.text;
            STRUCT_PART.GetComponent<structure_part_data>().var_g = PART_selected_var_g.text;
            STRUCT_PART.GetComponent<structure_part_data>().var_h = PART_selected_var_h.text;
            STRUCT_PART.GetComponent<structure_part_data>().setupSpecials();
            PART_structure_build_model.SetActive(true);

            // Placing a carried part ends the carry and removes the preview, unless C is held,
            // which keeps the preview so more copies can be placed.
            if (PART_is_selected == true)
            {
                if (Input.GetKey(KeyCode.C) == false)
                {
                    PART_is_selected = false;
                    PART_structure_build_model_id = -1;
                    Transform temp_model = PART_structure_highlight.transform.Find("part_model");
                    if (temp_model != null)
                    {
                        Destroy(temp_model.gameObject);
                    }
                }
            }

            return STRUCT_PART;
        }
        return null;
    }
    /// <summary>
    /// Turns the preview 45 degrees times dir about its own y axis; dir 0.5 gives 22.5 degrees.
    /// </summary>
    public void rotatePart( float dir)
    {
        if (PART_structure_build_model != null)
        {
            PART_structure_build_model.transform.Rotate(0, 45 * dir, 0, Space.Self);
        }
    }

    /// <summary>
    /// Turns the preview 45 degrees times dir about its own z axis.
    /// </summary>
    public void flipPart(float dir)
    {
        if (PART_structure_build_model != null)
        {
            PART_structure_build_model.transform.Rotate(0, 0, 45* dir, Space.Self);
        }
    }

    /// <summary>
    /// Adds dir to the stored elevation and clamps it to -3..12: at 11.5, dir 1 gives 12.5, which
    /// is stored as 12. Only the stored offset changes, Update applies it in overhead mode, and
    /// nothing happens without a preview.
    /// </summary>
    public void elevatePart(float dir)
    {
        if (PART_structure_build_model != null)
        {
            float diff = PART_structure_build_elevation.y + dir;
            if (diff > 12)
            {
                diff = 12.0f;
            }
            if (diff < -3)
            {
                diff = -3.0f;
            }

            PART_structure_build_elevation = new Vector3(0, diff, 0);
        }
    }

    /// <summary>
    /// Clears the preview's rotation to zero on all three axes.
    /// </summary>
    public void resetPart()
    {
        if (PART_structure_build_model != null)
        {
            PART_structure_build_model.transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Rebuilds the 10 by 10 tile floor under STRUCTURE_objects. Every child except
    /// "structure_highlight" is destroyed first; Destroy takes effect at the end of the frame, so
    /// old and new tiles exist together until then.
    /// </summary>
    public void createFoundationGrid()
    {
        foreach (Transform child in STRUCTURE_objects.transform)
        {
            if (child.name != "structure_highlight" )
            {
                Destroy(child.gameObject);
            }
        }
        //10x10 grid
        int posWidth = 0;
        int posHeight = 0;
        // Tile i sits at column i % 10 and row i / 10, four units apart: i = 23 gives (12, -0.25,
        // 8), and the grid spans 0 to 36 on x and z.
        for (int i = 0; i < 100; i++)
        {
            GameObject spawn = Instantiate(PART_structure_foundation);
            spawn.transform.SetParent(STRUCTURE_objects.transform, false);
            spawn.transform.position = new Vector3(posWidth * 4.0f, -0.25f, posHeight * 4.0f);
            spawn.tag = "structure_foundation";


            posWidth += 1;
            if (posWidth > 9)
            {
                posWidth = 0;
                posHeight += 1;
            }
        }
    }

    /// <summary>
    /// Opens the editor: enables the cameras, clears the build choice, makes a fresh grid and
    /// resets the camera. It shows the structure list 0.1 seconds later through Invoke, which finds
    /// loadStructureList by its name string.
    /// </summary>
    public void setupStructureEditor()
    {
        STRUCTURE_camera.gameObject.SetActive(true);
        STRUCTURE_objects.SetActive(true);

        MOD_camera.enabled = false;
        //structure type defaults
        PART_structure_build_model_id = -1;


        //setup grid
        createFoundationGrid();
        STRUCTURE_camera.GetComponent<script_editor_camera>().resetCam();
        Invoke("loadStructureList", 0.1f);
    }

    /// <summary>
    /// Hides each panel and the scene objects, hands control back to the mod tools menu and camera,
    /// and deactivates this object, which stops Update.
    /// </summary>
    public void closeStructureEditor()
    {
        STRUCTURE_camera.gameObject.SetActive(false);
        PANEL_loadstructure.SetActive(false);
        PANEL_stats.SetActive(false);
        BOX_structure_menu.SetActive(false);
        PARTS_panel.SetActive(false);
        PARTS_help.SetActive(false);
        PANEL_edit_raw.SetActive(false);
        MOD_tools_menu.SetActive(true);
        MOD_camera.enabled = true;
        STRUCTURE_objects.SetActive(false);
        STRUCTURE_map.SetActive(false);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Called when a box drag starts: moves the box to the end of its siblings so it draws on top,
    /// and records how far its local position is from the mouse, measured from the screen centre.
    /// Example: box at (100, 50) and mouse at (90, 40) from centre gives offset (10, 10).
    /// </summary>
    public void dragOffset(Transform box_transform)
    {
        box_transform.SetSiblingIndex(100);
        Vector2 mousePos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);
        DRAGBOX_offset = new Vector2(box_transform.localPosition.x, box_transform.localPosition.y) - mousePos;
    }

    /// <summary>
    /// Moves the box so the recorded offset is kept: with offset (10, 10), the mouse at (200, 0)
    /// puts the box at (210, 10). Local position matches centred screen position only when the
    /// box's parent is centred and unscaled.
    /// </summary>
    public void dragBox(Transform box_transform)
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);
        box_transform.localPosition = mousePos + DRAGBOX_offset;
    }


    /// <summary>
    /// Shows the load panel and rebuilds the structure list. StopAllCoroutines ends any listing
    /// still running, along with any other coroutine on this component, before the old buttons are
    /// destroyed and a new listing starts.
    /// </summary>
    public void loadStructureList()
    {
        //check for old, remove if changed
        StopAllCoroutines();

        PARTS_panel.SetActive(false);
        PARTS_help.SetActive(false);

        

        PANEL_loadstructure.transform.SetSiblingIndex(100);
        PANEL_loadstructure.SetActive(true);
        STRUCTURE_objects.SetActive(true);
        STRUCTURE_map.SetActive(true);

        foreach (Transform child in LIST_box_structure.transform)
        {
            Destroy(child.gameObject);
        }

        StartCoroutine(loadUpStructureList());
    }
    
    /// <summary>
    /// Coroutine that adds one list button per structure file matching the type filter. It reads
    /// each .txt file in MOD/structures in full, picks values from its "STRUCTURE;key;value" lines,
    /// and yields a frame after each button it adds, so a long list fills in over several frames.
    /// </summary>
    public IEnumerator loadUpStructureList()
    {


        DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/MOD/structures/");
        FileInfo[] info = dir.GetFiles("*.txt");
        int counter = 0;

        string tmp_structure_name = "";
        string tmp_structure_class = "";
        string tmp_structure_filename = "";
        string tmp_structure_type = "";
        string tmp_structure_image = "icon_gem.png";
        foreach (FileInfo f in info)
        {
            string fname = System.IO.Path.GetFileName(f.Name);
            string[] lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/structures/" + fname);
            foreach (var line in lines)
            {
                // The && stops before data[1] unless the first field is "STRUCTURE", so data[1] is
                // read only on lines that start with that field.
                string[] data = line.Split(';');
                if (data[0] == "STRUCTURE" && data[1] == "name")
                {
                    tmp_structure_name = data[2];
                }
                if (data[0] == "STRUCTURE" && data[1] == "class")
                {
                    tmp_structure_class = data[2];
                }
                if (data[0] == "STRUCTURE" && data[1] == "filename")
                {
                    tmp_structure_filename = data[2];
                }
                if (data[0] == "STRUCTURE" && data[1] == "type")
                {
                    tmp_structure_type = data[2];
                }
                if (data[0] == "STRUCTURE" && data[1] == "icon_filename")
                {
                    tmp_structure_image = data[2];
                }
            }

            if (LIST_sort_structure == tmp_structure_type || LIST_sort_structure == "ALL")
            {
                GameObject spawn = Instantiate(LIST_item_structure);
                spawn.SetActive(true);
                spawn.transform.SetParent(LIST_box_structure.transform, false);

                // The counter is raised before use, so buttons are named button_1, button_2 and so
                // on.
                spawn.name = "button_" + (++counter);

                spawn.transform.Find("var_name").gameObject.GetComponent<Text>().text = tmp_structure_name;
                spawn.transform.Find("var_class").gameObject.GetComponent<Text>().text = tmp_structure_class;
                spawn.transform.Find("var_filename").gameObject.GetComponent<Text>().text = tmp_structure_filename;
                spawn.transform.Find("var_type").gameObject.GetComponent<Text>().text = tmp_structure_type;

                // The lambda captures this iteration's fname, which is the file name with its
                // extension; BTNloadStructureData strips the extension.
                spawn.GetComponent<Button>().onClick.AddListener(() => { BTNloadStructureData( fname ); });

                string resource_image = Application.dataPath + "/MOD/structures/" + tmp_structure_image;

                // LoadImage resizes the 2 by 2 placeholder to the image's own size; if the icon
                // file is missing, the template's image stays.
                Texture2D spriteTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);

                if (File.Exists(resource_image))
                {

                    byte[] fileData = File.ReadAllBytes(resource_image);
                    spriteTexture.LoadImage(fileData);



                    spawn.transform.Find("img_icon").gameObject.GetComponent<RawImage>().texture = spriteTexture;
                }

                yield return null;
            }
        }
    }
    /// <summary>
    /// Everything from the first dot on is dropped: "dock_a.txt" gives "dock_a", and "dock.v2.txt"
    /// gives "dock".
    /// </summary>
    public void BTNloadStructureData(string structure_filename)
    {
        string[] NS = structure_filename.Split('.');
        STRUCTURE_LOADED_filename = NS[0];
        PANEL_loadstructure.SetActive(false);
        loadStructureData();
    }

    /// <summary>
    /// Clears STRUCTURE_map and rebuilds it from the loaded file. PART lines become parts, and the
    /// three interior colour lines recolour the shared interior materials.
    /// </summary>
    public void loadStructureData()
    {

        foreach (Transform child in STRUCTURE_map.transform)
        {
            Destroy(child.gameObject);
        }

        string[] lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt");

        PART_list.Clear();

        // Colours default to opaque white when the file has no matching line. Each colour value is
        // "r,g,b,a" with four numbers, and a later duplicate line wins.
        Color tmp_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Color tmp_emm_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Color tmp_win_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        

        for (int i=0; i < lines.Length; i++)
        {
            string[] data = lines[i].Split(';');

            if (data[0] == "PART")
            {
                PART_list.Add(lines[i]);
            }
            if (data[0] == "STRUCTURE" && data[1] == "interior_mat_color")
            {
                string[] cc = data[2].Split(',');
                tmp_color = new Color( float.Parse( cc[0]), float.Parse(cc[1]), float.Parse(cc[2]), float.Parse(cc[3]) );
            }
            if (data[0] == "STRUCTURE" && data[1] == "interior_emm_color")
            {
                string[] cc = data[2].Split(',');
                tmp_emm_color = new Color(float.Parse(cc[0]), float.Parse(cc[1]), float.Parse(cc[2]), float.Parse(cc[3]));
            }
            if (data[0] == "STRUCTURE" && data[1] == "interior_win_color")
            {
                string[] cc = data[2].Split(',');
                tmp_win_color = new Color(float.Parse(cc[0]), float.Parse(cc[1]), float.Parse(cc[2]), float.Parse(cc[3]));
            }

        }
        PART_interior_mat_color = tmp_color;
        STRUCTURE_interior_material.SetColor("_Color", tmp_color);
        // Emission is scaled by five, so an emission channel of 0.2 becomes 1.0.
        STRUCTURE_interior_material.SetColor("_EmissionColor", tmp_emm_color *5.0f );

        STRUCTURE_interior_material_window.SetColor("_TintColor", tmp_win_color);
        STRUCTURE_interior_material_led.SetColor("_EmissionColor", tmp_emm_color*5.0f);



        TXT_load_filename.text = STRUCTURE_LOADED_filename;
        BOX_structure_menu.SetActive(true);
        // PART line layout: PART;index;type;x;y;z;rotX;rotY;rotZ, then up to eight values.
        // Example: "PART;7;Light;4.00;0.00;8.00;0.00;90.00;0.00;1.0, 1.0, 1.0;1.0" makes prefab 7
        // at (4, 0, 8), turned 90 degrees about y, with values a and b set and c to h left "null".
        // The type field is not read; the type comes from the prefab name.
        foreach (string var in PART_list)
        {
            string[] DATA = var.Split(';');
            int bluprint_pos = int.Parse(DATA[1]);

            string[] PS = PART_prefab[bluprint_pos].name.Split('_');
            GameObject STRUCT_PART = Instantiate(PART_prefab[bluprint_pos], new Vector3(0, 0, 0), Quaternion.identity);
            STRUCT_PART.transform.SetParent(STRUCTURE_map.transform, false);
            STRUCT_PART.tag = "structure_placed_model";
            STRUCT_PART.layer = 11;
            // Saved positions are world positions, because saveStructureData writes
            // transform.position, so they are set here in world space after parenting.
            STRUCT_PART.transform.position = new Vector3(float.Parse(DATA[3]), float.Parse(DATA[4]), float.Parse(DATA[5]));
            STRUCT_PART.transform.eulerAngles = new Vector3(float.Parse(DATA[6]), float.Parse(DATA[7]), float.Parse(DATA[8]));
            STRUCT_PART.name = "PART_" + bluprint_pos.ToString() + "_" + PS[0];

            STRUCT_PART.AddComponent<structure_part_data>();
            STRUCT_PART.GetComponent<structure_part_data>().type = PS[0];
            STRUCT_PART.GetComponent<structure_part_data>().var_a = "null";
            STRUCT_PART.GetComponent<structure_part_data>().var_b = "null";
            STRUCT_PART.GetComponent<structure_part_data>().var_c = "null";
            STRUCT_PART.GetComponent<structure_part_data>().var_d = "null";
            STRUCT_PART.GetComponent<structure_part_data>().var_e = "null";
            STRUCT_PART.GetComponent<structure_part_data>().var_f = "null";
            STRUCT_PART.GetComponent<structure_part_data>().var_g = "null";
            STRUCT_PART.GetComponent<structure_part_data>().var_h = "null";
            if (DATA.Length > 9)
            {
                STRUCT_PART.GetComponent<structure_part_data>().var_a = DATA[9];
            }
            if (DATA.Length > 10)
            {
                STRUCT_PART.GetComponent<structure_part_data>().var_b = DATA[10];
            }
            if (DATA.Length > 11)
            {
                STRUCT_PART.GetComponent<structure_part_data>().var_c = DATA[11];
            }
            if (DATA.Length > 12)
            {
                STRUCT_PART.GetComponent<structure_part_data>().var_d = DATA[12];
            }
            if (DATA.Length > 13)
            {
                STRUCT_PART.GetComponent<structure_part_data>().var_e = DATA[13];
            }
            if (DATA.Length > 14)
            {
                STRUCT_PART.GetComponent<structure_part_data>().var_f = DATA[14];
            }
            if (DATA.Length > 15)
            {
                STRUCT_PART.GetComponent<structure_part_data>().var_g = DATA[15];
            }
            if (DATA.Length > 16)
            {
                STRUCT_PART.GetComponent<structure_part_data>().var_h = DATA[16];
            }

            STRUCT_PART.GetComponent<structure_part_data>().setupSpecials();

            // A part whose first value is "START" marks where the first-person camera begins. With
            // several, the last one wins; with none, the previous location is kept.
            if (DATA.Length > 9 && DATA[9] == "START")
            {
                FPS_start_location = STRUCT_PART.transform.position;
            }
        }

        if (FPS_camera != null)
        {
            FPS_camera.transform.position = new Vector3(FPS_start_location.x, FPS_start_location.y + 1.5f, FPS_start_location.z);
        }

        STRUCTURE_camera.GetComponent<script_editor_camera>().resetCam();
    }

    /// <summary>
    /// Writes the parts under STRUCTURE_map back into the open file. It builds a new parts block
    /// from each child named "PART_...", keeps the other lines, drops the old PART and
    /// "&lt;/PARTS&gt;" lines, and puts the new block in place of the "&lt;PARTS&gt;" line. If the
    /// file has no "&lt;PARTS&gt;" line, it ends up with no PART lines.
    /// </summary>
    public void saveStructureData()
    {
        string textToReplace = "<PARTS>\r\n";
        foreach (Transform child in STRUCTURE_map.transform)
        {
            string[] SPLIT = child.gameObject.name.Split('_');
            if (SPLIT[0] == "PART")
            {
                // Each line has 17 fields in the order loadStructureData reads them, with numbers
                // written to two decimals, so 3.256 is saved as 3.26. A value containing ';' would
                // split into extra fields when read back.
                textToReplace += "PART;" + SPLIT[1] + ";" + SPLIT[2] + ";" + child.position.x.ToString("F2") + ";" + child.position.y.ToString("F2") + ";" + child.position.z.ToString("F2") + ";" + child.localEulerAngles.x.ToString("F2") + ";" + child.localEulerAngles.y.ToString("F2") + ";" + child.localEulerAngles.z.ToString("F2");
                textToReplace += ";" + child.GetComponent<structure_part_data>().var_a +";" + child.GetComponent<structure_part_data>().var_b + ";" + child.GetComponent<structure_part_data>().var_c + ";" + child.GetComponent<structure_part_data>().var_d;
                textToReplace += ";" + child.GetComponent<structure_part_data>().var_e + ";" + child.GetComponent<structure_part_data>().var_f + ";" + child.GetComponent<structure_part_data>().var_g + ";" + child.GetComponent<structure_part_data>().var_h + "\r\n";
            }
        }
        textToReplace += "</PARTS>";
        string[] lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt");
        string outputfile = "";
        for (var i = 0; i < lines.Length; i++)
        {
            string[] data = lines[i].Split(';');
            // The "<PARTS>" line is kept so that Replace below has a marker; the new block already
            // ends with "</PARTS>".
            if (data[0] != "PART" && data[0] != "</PARTS>")
            {
                outputfile += lines[i] +"\r\n";
            }
        }
        outputfile = outputfile.Replace("<PARTS>",textToReplace);
        System.IO.File.WriteAllText(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt", outputfile);
        PARTS_panel_notify.SetActive(true);
        
    }

    /// <summary>
    /// Returns true when the mouse is inside an active object with the given tag. Each object's
    /// position is taken as the centre of its RectTransform rect, scaled by the mod tools'
    /// OPTION_ui_scale. Example: width 200, scale 1.5 and centre x 400 accept mouse x from 250 to
    /// 550. Each tagged object needs a RectTransform.
    /// </summary>
    public bool checkMouseOverUItag(string checktag)
    {
        float ui_scale = MAIN_modtools.GO.GetComponent<MAIN_modtools>().OPTION_ui_scale;
        Vector2 mousePosition = Input.mousePosition;
        bool returnvar = false;

        foreach ( var go in GameObject.FindGameObjectsWithTag (checktag) )
        {
            if (go != null )
            {
                if (go.activeSelf)
                {
                    if ( mousePosition.x >=  go.transform.position.x - ( (go.GetComponent<RectTransform>().rect.width * ui_scale)/2 )  )
                    {
                        // This bound simplifies to the centre plus half the scaled width; the y
                        // bounds work the same way with height.
                        if ( mousePosition.x <= ( (go.GetComponent<RectTransform>().rect.width * ui_scale) + go.transform.position.x - ( (go.GetComponent<RectTransform>().rect.width * ui_scale)/2 )) )
                        {
                            if (  mousePosition.y >= go.transform.position.y - ( (go.GetComponent<RectTransform>().rect.height * ui_scale)/2 )  )
                            {
                                if ( mousePosition.y <= ( (go.GetComponent<RectTransform>().rect.height * ui_scale) + go.transform.position.y - ( (go.GetComponent<RectTransform>().rect.height * ui_scale)/2 )) )
                                {
                                    returnvar = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (returnvar == true)
        {
            return true;
        }
        return false;
    }
    public void openHelpPanel()
    {
        PARTS_help.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the part list. An empty show_mode lists every prefab; any other value lists only
    /// prefabs whose name up to the first underscore equals it, case included. Each item receives
    /// its prefab index and this editor's object.
    /// </summary>
    public void openPartsPanel(string show_mode)
    {
        PARTS_panel.SetActive(true);
        foreach (Transform child in PARTS_panel_list.transform)
        {
            Destroy(child.gameObject);
        }
        for (var i = 0; i < PART_prefab.Length; i++)
        {
            string[] SPLIT = PART_prefab[i].name.Split('_');
            if (show_mode == "" || show_mode == SPLIT[0])
            {
                GameObject spawn = Instantiate(PARTS_panel_list_item);
                spawn.transform.SetParent(PARTS_panel_list.transform, false);
                spawn.SetActive(true);

                spawn.transform.Find("var_id").gameObject.GetComponent<Text>().text = i.ToString();
                spawn.transform.Find("var_name").gameObject.GetComponent<Text>().text = PART_prefab[i].name;
                spawn.GetComponent<list_item_part_structures>().part_id = i;
                spawn.GetComponent<list_item_part_structures>().GOBJ_structure_editor = gameObject;
            }
        }
    }

    public void BTNpartCarousel(int part_id)
    {
        PART_carousel_panel.SetActive(true);
        PART_carousel.GetComponent<PART_carousel>().loadPartID(part_id);
    }

    /// <summary>
    /// Chooses a prefab by index, as changeBuildPart does but without stepping or wrap-around, and
    /// keeps the old preview's pose. part_id must lie in 0..Length-1.
    /// </summary>
    public void BTNselectPart(int part_id)
    {
        
        PART_structure_build_model_id = part_id;
        Transform temp_model = PART_structure_highlight.transform.Find("part_model");
        Quaternion tmp_rot = Quaternion.identity;
        Vector3 tmp_pos = Vector3.zero;
        if (temp_model != null)
        {
            tmp_rot = temp_model.transform.rotation;
            tmp_pos = temp_model.transform.position;
            Destroy(temp_model.gameObject);
        }
        PART_structure_build_model = Instantiate(PART_prefab[PART_structure_build_model_id], new Vector3(0, 0, 0), tmp_rot);
        PART_structure_build_model.transform.SetParent(PART_structure_highlight.transform, false);
        PART_structure_build_model.transform.position = tmp_pos;
        PART_structure_build_model.name = "part_model";
        PART_structure_build_model.SetActive(true);

        setEditPartData();
    }

    /// <summary>
    /// Shows the data panel and fills it from the open file's STRUCTURE lines. The panel opens even
    /// when the file is missing, showing the values from the last read. Keys absent from the file
    /// also keep their earlier values, and for a key listed twice the last line wins.
    /// </summary>
    public void openDataPanel()
    {
        PANEL_stats.SetActive(true);

        if (!File.Exists(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt"))
        {
            return;
        }

        string[] lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt");

        foreach (var line in lines)
        {
            string[] data = line.Split(';');
            if (data[0] == "STRUCTURE" && data[1] == "id")
            {
                STRUCTURE_id = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "name")
            {
                STRUCTURE_name = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "type")
            {
                STRUCTURE_type = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "desc")
            {
                STRUCTURE_desc = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "class")
            {
                STRUCTURE_class = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "owner")
            {
                STRUCTURE_owner = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "faction")
            {
                STRUCTURE_faction = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "faction_id")
            {
                STRUCTURE_faction_id = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "material")
            {
                STRUCTURE_material = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "color")
            {
                STRUCTURE_color = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "level")
            {
                STRUCTURE_level = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "model_prefab_id")
            {
                STRUCTURE_model_prefab_id = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "icon_filename")
            {
                STRUCTURE_icon_filename = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "filename")
            {
                STRUCTURE_filename = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "max_hp")
            {
                STRUCTURE_max_hp = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "hp")
            {
                STRUCTURE_hp = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "effect")
            {
                STRUCTURE_effect = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "owner")
            {
                STRUCTURE_owner = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "effect_range")
            {
                STRUCTURE_effect_range = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "effect_value")
            {
                STRUCTURE_effect_value = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "usefee")
            {
                STRUCTURE_usefee = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "default_script_file")
            {
                STRUCTURE_default_script_file = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "default_script_id")
            {
                STRUCTURE_default_script_id = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "sector_effect")
            {
                STRUCTURE_sector_effect = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "gen_power")
            {
                STRUCTURE_gen_power = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "gen_power_rate")
            {
                STRUCTURE_gen_power_rate = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "power_points")
            {
                STRUCTURE_power_points = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "power_points_max")
            {
                STRUCTURE_power_points_max = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "power_drain")
            {
                STRUCTURE_power_drain = data[2];
            }
            // The raider and law flags use the keys "is_raider" and "is_law" that STRUCTURE reads,
            // and must match the keys saveDataPanel writes. bool.Parse only accepts "True" or
            // "False", in any case.
            if (data[0] == "STRUCTURE" && data[1] == "is_raider")
            {
                STRUCTURE_is_raider = bool.Parse(data[2]);
            }
            if (data[0] == "STRUCTURE" && data[1] == "is_law")
            {
                STRUCTURE_is_law = bool.Parse(data[2]);
            }
            if (data[0] == "STRUCTURE" && data[1] == "is_dockable")
            {
                STRUCTURE_is_dockable = bool.Parse(data[2]);
            }
            if (data[0] == "STRUCTURE" && data[1] == "btn_undock")
            {
                STRUCTURE_btn_undock = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "cargo_max")
            {
                STRUCTURE_cargo_max = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "upgrade_timer")
            {
                STRUCTURE_upgrade_timer = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "upgrade_file")
            {
                STRUCTURE_upgrade_file = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "interior_mat_color")
            {
                STRUCTURE_interior_mat_color = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "interior_emm_color")
            {
                STRUCTURE_interior_emm_color = data[2];
            }
            if (data[0] == "STRUCTURE" && data[1] == "interior_win_color")
            {
                STRUCTURE_interior_win_color = data[2];
            }

        }
        //INPUT FIELDS ...
        TXT_STRUCTURE_id.text = STRUCTURE_id;
        // upgrade_timer and upgrade_file are read above but have no field in this panel.
        TXT_STRUCTURE_name.text = STRUCTURE_name;
        TXT_STRUCTURE_type.text = STRUCTURE_type;
        TXT_STRUCTURE_desc.text = STRUCTURE_desc;
        TXT_STRUCTURE_class.text = STRUCTURE_class;
        TXT_STRUCTURE_owner.text = STRUCTURE_owner;
        TXT_STRUCTURE_faction.text = STRUCTURE_faction;
        TXT_STRUCTURE_faction_id.text = STRUCTURE_faction_id;
        TXT_STRUCTURE_material.text = STRUCTURE_material;
        TXT_STRUCTURE_color.text = STRUCTURE_color;
        TXT_STRUCTURE_level.text = STRUCTURE_level;
        TXT_STRUCTURE_model_prefab_id.text = STRUCTURE_model_prefab_id;
        TXT_STRUCTURE_icon_filename.text = STRUCTURE_icon_filename;
        TXT_STRUCTURE_filename.text = STRUCTURE_filename;
        TXT_STRUCTURE_max_hp.text = STRUCTURE_max_hp;
        TXT_STRUCTURE_hp.text = STRUCTURE_hp;
        TXT_STRUCTURE_effect.text = STRUCTURE_effect;
        TXT_STRUCTURE_effect_range.text = STRUCTURE_effect_range;
        TXT_STRUCTURE_effect_value.text = STRUCTURE_effect_value;
        TXT_STRUCTURE_usefee.text = STRUCTURE_usefee;
        TXT_STRUCTURE_default_script_file.text = STRUCTURE_default_script_file;
        TXT_STRUCTURE_default_script_id.text = STRUCTURE_default_script_id;
        TXT_STRUCTURE_sector_effect.text = STRUCTURE_sector_effect;
        TXT_STRUCTURE_gen_power.text = STRUCTURE_gen_power;
        TXT_STRUCTURE_gen_power_rate.text = STRUCTURE_gen_power_rate;
        TXT_STRUCTURE_power_points.text = STRUCTURE_power_points;
        TXT_STRUCTURE_power_points_max.text = STRUCTURE_power_points_max;
        TXT_STRUCTURE_power_drain.text = STRUCTURE_power_drain;

        TXT_STRUCTURE_is_raider.isOn = STRUCTURE_is_raider;
        TXT_STRUCTURE_is_law.isOn = STRUCTURE_is_law;
        TXT_STRUCTURE_is_dockable.isOn = STRUCTURE_is_dockable;
        TXT_STRUCTURE_btn_undock.text = STRUCTURE_btn_undock;
        TXT_STRUCTURE_cargo_max.text = STRUCTURE_cargo_max;

        TXT_STRUCTURE_interior_mat_color.text = STRUCTURE_interior_mat_color;
        TXT_STRUCTURE_interior_emm_color.text = STRUCTURE_interior_emm_color;
        TXT_STRUCTURE_interior_win_color.text = STRUCTURE_interior_win_color;

    }

    /// <summary>
    /// Copies the panel fields into the STRUCTURE values, then rewrites the open file line by line.
    /// Each STRUCTURE line whose key is in the chain below gets its new value, and every other line
    /// is copied as is. Only keys already in the file are written, so a key missing there is not
    /// added; every line ends in \r\n afterward.
    /// </summary>
    public void saveDataPanel()
    {
        STRUCTURE_id = TXT_STRUCTURE_id.text;
        STRUCTURE_name = TXT_STRUCTURE_name.text;
        STRUCTURE_type = TXT_STRUCTURE_type.text;
        STRUCTURE_desc = TXT_STRUCTURE_desc.text;
        STRUCTURE_class = TXT_STRUCTURE_class.text;
        STRUCTURE_owner = TXT_STRUCTURE_owner.text;
        STRUCTURE_faction = TXT_STRUCTURE_faction.text;
        STRUCTURE_faction_id = TXT_STRUCTURE_faction_id.text;
        STRUCTURE_material = TXT_STRUCTURE_material.text;
        STRUCTURE_color = TXT_STRUCTURE_color.text;
        STRUCTURE_level = TXT_STRUCTURE_level.text;
        STRUCTURE_model_prefab_id = TXT_STRUCTURE_model_prefab_id.text;
        STRUCTURE_icon_filename = TXT_STRUCTURE_icon_filename.text;
        STRUCTURE_filename = TXT_STRUCTURE_filename.text;
        STRUCTURE_max_hp = TXT_STRUCTURE_max_hp.text;
        STRUCTURE_hp = TXT_STRUCTURE_hp.text;
        STRUCTURE_effect = TXT_STRUCTURE_effect.text;
        STRUCTURE_effect_range = TXT_STRUCTURE_effect_range.text;
        STRUCTURE_effect_value = TXT_STRUCTURE_effect_value.text;
        STRUCTURE_usefee = TXT_STRUCTURE_usefee.text;
        STRUCTURE_default_script_file = TXT_STRUCTURE_default_script_file.text;
        STRUCTURE_default_script_id = TXT_STRUCTURE_default_script_id.text;
        STRUCTURE_sector_effect = TXT_STRUCTURE_sector_effect.text;
        STRUCTURE_gen_power = TXT_STRUCTURE_gen_power.text;
        STRUCTURE_gen_power_rate = TXT_STRUCTURE_gen_power_rate.text;
        STRUCTURE_power_points = TXT_STRUCTURE_power_points.text;
        STRUCTURE_power_points_max = TXT_STRUCTURE_power_points_max.text;
        STRUCTURE_power_drain = TXT_STRUCTURE_power_drain.text;

        STRUCTURE_is_raider = TXT_STRUCTURE_is_raider.isOn;
        STRUCTURE_is_law = TXT_STRUCTURE_is_law.isOn;
        STRUCTURE_is_dockable = TXT_STRUCTURE_is_dockable.isOn;
        STRUCTURE_btn_undock = TXT_STRUCTURE_btn_undock.text;
        STRUCTURE_cargo_max = TXT_STRUCTURE_cargo_max.text;

        STRUCTURE_interior_mat_color = TXT_STRUCTURE_interior_mat_color.text;
        STRUCTURE_interior_emm_color = TXT_STRUCTURE_interior_emm_color.text;
        STRUCTURE_interior_win_color = TXT_STRUCTURE_interior_win_color.text;

        string[] lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt");
        string outputfile = "";
        for (var i = 0; i < lines.Length; i++)
        {
            string[] data = lines[i].Split(';');
            if (data[0] == "STRUCTURE" && data[1] == "id")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_id + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "name")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_name + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "type")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_type + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "desc")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_desc + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "class")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_class + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "owner")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_owner + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "faction")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_faction + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "faction_id")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_faction_id + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "material")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_material + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "color")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_color + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "level")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_level + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "model_prefab_id")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_model_prefab_id + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "icon_filename")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_icon_filename + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "filename")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_filename + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "max_hp")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_max_hp + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "hp")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_hp + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "effect")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_effect + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "effect_range")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_effect_range + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "effect_value")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_effect_value + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "usefee")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_usefee + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "default_script_file")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_default_script_file + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "default_script_id")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_default_script_id + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "sector_effect")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_sector_effect + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "gen_power")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_gen_power + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "gen_power_rate")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_gen_power_rate + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "power_points")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_power_points + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "power_points_max")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_power_points_max + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "power_drain")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_power_drain + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "is_raider")
            {
                // bool.ToString gives "True" or "False", which openDataPanel's bool.Parse reads
                // back.
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_is_raider.ToString() + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "is_law")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_is_law.ToString() + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "is_dockable")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_is_dockable.ToString() + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "btn_undock")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_btn_undock.ToString() + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "cargo_max")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_cargo_max.ToString() + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "interior_mat_color")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_interior_mat_color.ToString() + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "interior_emm_color")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_interior_emm_color.ToString() + "\r\n";
            }
            else if (data[0] == "STRUCTURE" && data[1] == "interior_win_color")
            {
                outputfile += data[0] + ";" + data[1] + ";" + STRUCTURE_interior_win_color.ToString() + "\r\n";
            }
            else
            {
                // upgrade_timer, upgrade_file, comment lines, PART lines and the parts markers
                // fall through to here unchanged.
                outputfile += lines[i] + "\r\n";
            }
        }
        System.IO.File.WriteAllText(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt", outputfile);
        PANEL_stats.SetActive(false);
        PARTS_panel_notify.SetActive(true);
        // Invoke looks up hidesavebox by name, so renaming that method stops the notice from
        // closing.
        Invoke("hidesavebox", 2.0f);
    }

    /// <summary>
    /// Shows the raw text editor with the whole file and carriage returns removed, so the field
    /// holds only \n line breaks. With no loaded file, the field keeps whatever text it had.
    /// </summary>
    public void openEditRawPanel()
    {
        PANEL_edit_raw.SetActive(true);

        if (!File.Exists(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt"))
        {
            return;
        }

        string text = System.IO.File.ReadAllText(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt");
        TXT_edit_raw_data.text = text.Replace("\r", "");
    }

    /// <summary>
    /// Writes the field text as typed, with \n line breaks. ReadAllLines in the other readers
    /// splits on either line ending, so later loads and saves read the file the same way.
    /// </summary>
    public void saveRawData()
    {
        System.IO.File.WriteAllText(Application.dataPath + "/MOD/structures/" + STRUCTURE_LOADED_filename + ".txt", TXT_edit_raw_data.text);

        PANEL_edit_raw.SetActive(false);
        PARTS_panel_notify.SetActive(true);
        Invoke("hidesavebox", 2.0f);
    }

    public void newStructureFile()
    {
        // The editor has no name box: a new structure is named from the date and time, as the
        // ship editor's default file names are, and gets every key the data panel saves.
        string NEWFILENAME = "structure_data_(" + System.DateTime.Now.ToString("MMddHHmmss") + ")";
        // The stamp has ten digits, month through second, with no year, so two files made in the
        // same second get the same name and the second write overwrites the first.
        string outputfile = "// STRUCTURE DATA\r\n";
        // Each entry becomes a "STRUCTURE;key;value" line, the form openDataPanel and
        // saveDataPanel match on.
        foreach (string line in new string[] { "id;0", "name;New Structure", "type;Dock", "desc;A new structure.", "class;Platform", "owner;none", "faction;none", "faction_id;0", "material;0", "color;1,1,1,1", "level;1", "model_prefab_id;0",
            "icon_filename;" + NEWFILENAME + ".png", "filename;" + NEWFILENAME + ".txt", "max_hp;5000", "hp;5000", "effect;none", "effect_range;0", "effect_value;0", "usefee;0", "default_script_file;none", "default_script_id;0", "sector_effect;economy#0",
            "gen_power;False", "gen_power_rate;0", "power_points;0", "power_points_max;100", "power_drain;0", "is_raider;False", "is_law;False", "is_dockable;True", "btn_undock;True", "cargo_max;500", "upgrade_timer;0",
            "interior_mat_color;1,1,1,1", "interior_emm_color;0.2,0.2,0.2,1", "interior_win_color;0.5,0.8,1,0.5" })
        {
            outputfile += "STRUCTURE;" + line + "\r\n";
        }
        // An empty parts block is written so that saveStructureData finds its "<PARTS>" marker.
        outputfile += "<PARTS>\r\n</PARTS>\r\n";
        System.IO.File.WriteAllText(Application.dataPath + "/MOD/structures/" + NEWFILENAME + ".txt", outputfile);
        // The list is rebuilt so the new file appears in it; the file is not opened.
        loadStructureList();
    }
    /// <summary>
    /// Hides the save notice; saveDataPanel and saveRawData call it by name through Invoke two
    /// seconds after saving.
    /// </summary>
    public void hidesavebox()
    {
        PARTS_panel_notify.SetActive(false);
        print("CLOSE SAVEBOX");
    }
}
