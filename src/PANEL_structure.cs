/*
 * Drives the panel shown while docked at a structure. Each frame it recolours the window from the
 * global UI colours and shows or hides the admin, office and undock buttons from the structure's
 * state. It also swaps the title text while a dialog is open. The admin panel has three tabs
 * (cargo, stats and build), each drawn from the STRUCTURE component on STRUCTURE_gameobject and
 * from player buffs in GlobalVars. Picking a build row calls showBuildDetails, which fills the
 * BUY_ fields that buyUpgrade later reads, so details must be shown before a purchase. Cargo edits
 * go straight into STRUCTURE_cargo_inventory and are redrawn by loadStructureCargo, which reuses
 * each item's DBgameobject row.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Expects STRUCTURE_gameobject to carry a STRUCTURE component. Nearly every method looks that
/// component up again with GetComponent instead of holding it in a field.
/// </summary>
public class PANEL_structure : MonoBehaviour
{
    // VARIABLES BELONGING TO THE STRUCTURE

    public Text STRUCTURE_name;
    /// <summary>
    /// Update rewrites this header text every frame, so a value written here from elsewhere lasts
    /// only until the next frame.
    /// </summary>
    public Text STRUCTURE_details;
    public string STRUCTURE_filename;
    public string STRUCTURE_icon_filename;
    public int STRUCTURE_faction_id;
    public int STRUCTURE_default_scripting_id;
    /// <summary>
    /// An empty string or "none" means the structure has no office, and Update hides btn_office in
    /// both cases.
    /// </summary>
    public string STRUCTURE_default_scripting_filename;
    /// <summary>
    /// Flipped by toggleStructureUi. When true the cursor is shown and unlocked; when false it is
    /// hidden and locked.
    /// </summary>
    public bool STRUCTURE_show_UI = true;
    /// <summary>
    /// Update mirrors this flag onto btn_undock every frame.
    /// </summary>
    public bool STRUCTURE_btn_undock = false;
    public bool STRUCTURE_is_admin = false;

    //VARIABLES FOR THE MAIN UI
    public GameObject STRUCTURE_box_UI;
    public GameObject panel_DIALOG;
    public GameObject STRUCTURE_gameobject, btn_admin, btn_office, btn_undock;
    /// <summary>
    /// Update puts this text back into the header whenever no dialog is open. buyUpgrade replaces
    /// both values once construction starts.
    /// </summary>
    public string STRUCTURE_name_original, STRUCTURE_details_original;

    public Image MAIN_image_header, MAIN_image_titlebar, MAIN_image_background, MAIN_image_btn_1, MAIN_image_btn_2;

    //ADMIN BUTTONS
    public GameObject admin_panel,btn_highlight, btn_cargo, btn_stats, btn_build;
    /// <summary>
    /// Set by loadStructureCargo. The maximum is base plus base times the cargo-size buff, and
    /// available is that maximum minus the summed size times quantity of the cargo entries.
    /// </summary>
    public float storage_space_used, storage_space_available, storage_space_base, storage_space_bonus, storage_space_max;
    public GameObject cargo_scrollbox, list_cargo_item, storage_mouseover;
    public Text TXT_storage_capacity,main_details, main_details_2;

    //BUILD SECTION
    public GameObject build_scrollbox, list_build_item;
    public Text main_details_3, main_details_4;
    public GameObject admin_cargo_panel, admin_stats_panel, admin_build_panel,admin_build_details_panel;

    //BUY PANEL
    public GameObject admin_buy_panel, admin_buy_panel_confirm_btn;
    /// <summary>
    /// The BUY_ fields carry the chosen build from showBuildDetails to buyUpgrade. BUY_build_timer
    /// and BUY_build_cost already include the player's time and cost reductions.
    /// </summary>
    public int BUY_build_id;
    public float BUY_build_timer;
    public float BUY_build_cost;
    public string BUY_build_materials, BUY_build_name;
    /// <summary>
    /// Reset to true on each showBuildDetails call and cleared when any listed material is short in
    /// the structure cargo.
    /// </summary>
    public bool BUY_has_all_materials = false;
    /// <summary>
    /// The level read from the build's template file. buyUpgrade requires the build operation buff
    /// to be at least this value.
    /// </summary>
    public int BUY_build_level;

    // Update is called once per frame
    void Update()
    {
        // Each colour is compared before assigning, so an image is only written when the option
        // value differs from its current colour.
        if (MAIN_image_header != null && MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_titlebar != null && MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_background != null && MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
        if (MAIN_image_btn_1 != null && MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_2 != null && MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        // The admin button appears only when the structure is flagged admin and its upgrade timer
        // is at or below the player's playtime, so a running construction keeps it hidden.
        if (STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_admin && btn_admin.activeSelf == false && STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_upgrade_timer <= GlobalVars.PLAYER_playtime)
        {
            btn_admin.SetActive(true);
        } else if ((STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_admin == false && btn_admin.activeSelf == true) || STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_upgrade_timer > GlobalVars.PLAYER_playtime)
        {
            // While construction is running this branch runs every frame. It also closes the admin
            // panel if it was open.
            btn_admin.SetActive(false);
            admin_panel.SetActive(false);
        }

        // The office button follows the scripting filename: any value other than "" or "none"
        // shows it.
        if (STRUCTURE_default_scripting_filename != "" && STRUCTURE_default_scripting_filename != "none" && btn_office.activeSelf == false)
        {
            btn_office.SetActive(true);
        }else if (STRUCTURE_default_scripting_filename =="" || STRUCTURE_default_scripting_filename =="none")
        {
            if (btn_office.activeSelf == true)
            {
                btn_office.SetActive(false);
            }
        }

        if(STRUCTURE_btn_undock && btn_undock.activeSelf == false)
        {
            btn_undock.SetActive(true);
        }else if(STRUCTURE_btn_undock == false && btn_undock.activeSelf == true)
        {
            btn_undock.SetActive(false);
        }

        // While a dialog is open, the header shows that dialog's name and faction instead of the
        // structure's own text.
        if(MAIN_scripting.GO.GetComponent<MAIN_scripting>().PANEL_dialog.activeSelf)
        {
            STRUCTURE_name.text = MAIN_scripting.GO.GetComponent<MAIN_scripting>().PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_name;
            STRUCTURE_details.text = MAIN_scripting.GO.GetComponent<MAIN_scripting>().PANEL_dialog.GetComponent<PANEL_dialog>().DIALOG_faction;

        } else
        {
            STRUCTURE_name.text = STRUCTURE_name_original;
            STRUCTURE_details.text = STRUCTURE_details_original;
        }

        // For admin structures the details line is overwritten by the owner after the choice
        // above, so the owner is shown even while a dialog is open.
        if (STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_admin)
        {
            STRUCTURE_details.text = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_owner;
        }
    }

    /// <summary>
    /// A press while a dialog is open closes that dialog. Otherwise it opens the station dialog
    /// only when a scripting filename is set and the scripting id is above zero, hiding the admin
    /// panel first.
    /// </summary>
    public void openStructureOffice()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
        if (MAIN_scripting.GO.GetComponent<MAIN_scripting>().PANEL_dialog.activeSelf)
        {
            MAIN_scripting.GO.GetComponent<MAIN_scripting>().PANEL_dialog.SetActive(false);
        }
        else
        {
            if (STRUCTURE_default_scripting_filename != "" && STRUCTURE_default_scripting_id > 0)
            {
                admin_panel.SetActive(false);
                MAIN_scripting.GO.GetComponent<MAIN_scripting>().openStationDialogBox(STRUCTURE_name.text, STRUCTURE_faction_id, "blank.png", STRUCTURE_icon_filename, STRUCTURE_default_scripting_filename, STRUCTURE_default_scripting_id);

            }
        }

    }

    /// <summary>
    /// Opening the admin panel always starts on the cargo tab.
    /// </summary>
    public void openAdminPanel()
    {
        admin_panel.SetActive(true);
        showCargo();
    }

    public void showCargo()
    {
        admin_cargo_panel.SetActive(true);
        admin_stats_panel.SetActive(false);
        admin_build_panel.SetActive(false);
        // Each tab moves the shared highlight to its own button's position.
        btn_highlight.transform.position = btn_cargo.transform.position;
        // Cargo rows are rebuilt on every visit, so changes made while another tab was open are
        // shown.
        loadStructureCargo();

    }

    public void showStats()
    {
        admin_cargo_panel.SetActive(false);
        admin_stats_panel.SetActive(true);
        admin_build_panel.SetActive(false);
        btn_highlight.transform.position = btn_stats.transform.position;

        // The stats text is rebuilt from scratch: this line assigns and the rest append. It uses
        // rich-text colour and size tags that the Text component renders.
        main_details_2.text = "<color='cyan'><size='25'>" + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_name + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Type: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_type + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Level: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_level.ToString() + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Effect: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_effect + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Range: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_effect_range.ToString() + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Value: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_effect_value.ToString() + "</size></color>\n";
        
        main_details_2.text += "\n<color='cyan'><size='25'>Stats Overview</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Health Points: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_hp.ToString() + " / " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_max_hp.ToString() + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Impact Resistance: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_impact_resistance.ToString() + "</size></color>\n"; 
        main_details_2.text += "<color='white'><size='20'>Energy Resistance: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_energy_resistance.ToString() + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Explosive Resistance: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_explosive_resistance.ToString() + "</size></color>\n";

        main_details_2.text += "\n<color='cyan'><size='25'>Power System</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Connect to power: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_has_power.ToString() + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Generator: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_gen_power.ToString() + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Power Generation Rate: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_gen_power_rate.ToString() + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Power Points: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_power_points.ToString()+ " / "+ STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_power_points_max.ToString() + "</size></color>\n";
        main_details_2.text += "<color='white'><size='20'>Consumption Rate: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_power_drain.ToString() + "</size></color>\n";

    }
   
    public void showBuild()
    {
        admin_cargo_panel.SetActive(false);
        admin_stats_panel.SetActive(false);
        // The buy panel is closed so that the build summary panel shows instead of a previously
        // chosen build.
        admin_buy_panel.SetActive(false);
        admin_build_panel.SetActive(true);
        admin_build_details_panel.SetActive(true);
        btn_highlight.transform.position = btn_build.transform.position;

        main_details_3.text = "<color='cyan'><size='25'>Build System</size></color>\n";
        main_details_3.text += "<color='white'><size='20'>Build Operation Level: " + GlobalVars.PLAYER_buff_structure_build_operation.ToString() + "</size></color>\n";
        // Buffs are stored as fractions, so a buff of 0.15 is shown as 15.00%.
        main_details_3.text += "<color='white'><size='20'>Cargo Size Bonus: " + (GlobalVars.PLAYER_buff_structure_cargo_size*100).ToString("F2") + "%</size></color>\n";
        main_details_3.text += "<color='white'><size='20'>Build Cost Reduction: " + (GlobalVars.PLAYER_buff_structure_build_cost*100).ToString("F2") + "%</size></color>\n";
        main_details_3.text += "<color='white'><size='20'>Build Materials Reduction: " + (GlobalVars.PLAYER_buff_structure_build_materials*100).ToString("F2") + "%</size></color>\n";
        main_details_3.text += "<color='white'><size='20'>Build Time Reduction: " + (GlobalVars.PLAYER_buff_structure_build_time*100).ToString("F2") + "%</size></color>\n";

        // Old rows are destroyed before the list is rebuilt. Destroy takes effect after the
        // current frame's updates, so the old rows still sit under build_scrollbox while the new
        // ones are added.
        foreach (Transform transform in build_scrollbox.transform)
        {
            GameObject.Destroy(transform.gameObject);
        }

        // Each non-null entry is a ';'-separated row. Field 1 is the build id, 2 the name, 3 the
        // file name used for the icon and template, 4 the parent build id, 5 the cost, 6 the
        // materials and 7 the build time in seconds.
        for (int i = 0; i < GlobalDatabase.DBSTRUCTUREBUILDS.Length; i++)
        {
            if (GlobalDatabase.DBSTRUCTUREBUILDS[i] != null)
            {
                string[] item_details = GlobalDatabase.DBSTRUCTUREBUILDS[i].Split(';');
                GameObject list_row_item = Instantiate(list_build_item);
                list_row_item.transform.SetParent(build_scrollbox.transform, false);
                list_row_item.GetComponent<list_build_item>().BUILD_name.text = item_details[2] ;
                list_row_item.GetComponent<list_build_item>().BUILD_details.text = item_details[4];
                list_row_item.GetComponent<list_build_item>().BUILD_icon_img.texture = loadImage(item_details[3]);
                list_row_item.GetComponent<list_build_item>().BUILD_id = int.Parse(item_details[1]);
                list_row_item.GetComponent<list_build_item>().PANEL_structure = this.gameObject;

                string list_row_item_info = "This structure has no requirements.";
                // The parent id is used directly as an index into DBSTRUCTUREBUILDS to find the
                // parent's name. A parent id of 0 means the build has no requirement.
                int build_parent_id = int.Parse(item_details[4]);
                if (build_parent_id > 0)
                {
                    string[] parent_item_details = GlobalDatabase.DBSTRUCTUREBUILDS[build_parent_id].Split(';');
                    list_row_item_info = "The <color='orange'>"+ parent_item_details[2] + "</color> structure is required to upgrade to <color='white'>" + item_details[2] + "</color>.";
                }


                // A row is an upgrade when its parent is the current structure and it is not the
                // current structure itself. For a structure with id 3, a row with id 5 and parent
                // 3 qualifies.
                if (STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_id == int.Parse(item_details[4]) && STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_id != int.Parse(item_details[1]))
                {
                    // The cost and time shown here are the raw database values, before the buff
                    // reductions applied in showBuildDetails.
                    list_row_item.GetComponent<list_build_item>().BUILD_details.text = "<color='lime'>Upgrade Available</color>\nCost:" + item_details[5] + "\nTime Req:" + item_details[7]+"(secs)";
                    list_row_item.GetComponent<list_build_item>().isopen = true;

                }else if(int.Parse(item_details[4])==0 && STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_id != 1)
                {
                    // Rows without a parent are offered as a downgrade back to the platform,
                    // except when the structure's id is already 1.
                    list_row_item.GetComponent<list_build_item>().BUILD_details.text = "<color='orange'>Downgrade Structure</color>\nDowngrade this structure back into the construction plaform.";
                    list_row_item.GetComponent<list_build_item>().isopen = true;

                }else
                {
                    // Every other row, including the one for the current structure, is marked
                    // closed and shows its requirement text.
                    list_row_item.GetComponent<list_build_item>().BUILD_details.text = "<color='red'>Not Available</color>\n" + list_row_item_info;
                    list_row_item.GetComponent<list_build_item>().isopen = false;

                }
            }
        }
    }

    /// <summary>
    /// Reads the chosen build row and its template file, stores the purchase in the BUY_ fields and
    /// writes the details panel. isopen only decides whether the confirm button can be pressed.
    /// </summary>
    public void showBuildDetails(int build_id,bool isopen)
    {
        string item_name="";
        string item_type="";
        string item_desc="";
        string item_class = "";
        int item_level=0;
        float item_maxhp=0;
        string item_effect="";
        float item_effect_range=0;
        float item_effect_value=0;

        bool item_gen_power = false;
        float item_gen_power_rate =0;
        float item_power_points_max=0;
        float item_power_drain=0;

        float item_max_cargo=0;

        string[] item_details = GlobalDatabase.DBSTRUCTUREBUILDS[build_id].Split(';');
        int item_id = int.Parse(item_details[1]);
        string item_filename = item_details[3];
        // The cost reduction is linear: a cost of 1000 with a 0.15 buff gives 1000 - 150 = 850
        // credits.
        float item_price = float.Parse(item_details[5]) - (float.Parse(item_details[5]) * GlobalVars.PLAYER_buff_structure_build_cost);
        string item_materials = item_details[6];
        // Build time is reduced the same way: 60 seconds with a 0.25 buff becomes 45.
        float item_build_time = float.Parse(item_details[7]) - (float.Parse(item_details[7]) * GlobalVars.PLAYER_buff_structure_build_time);
        int item_parent = int.Parse(item_details[4]);

        admin_buy_panel.SetActive(true);
        admin_build_details_panel.SetActive(false);
        if (isopen)
        {
            admin_buy_panel_confirm_btn.GetComponent<Button>().interactable = true;
        } else
        {
            admin_buy_panel_confirm_btn.GetComponent<Button>().interactable = false;
        }


        //get the structure details from the MOD file
        var item = Application.dataPath + "/MOD/structures/" + item_filename + ".txt";
        // If the template file is missing, the name, type and stats keep their empty or zero
        // defaults, and the level stays 0.
        if (System.IO.File.Exists(item))
        {
            string[] save_file = System.IO.File.ReadAllLines(item);

            foreach (string line in save_file)
            {
                // Template lines have the form STRUCTURE;key;value. Lines with another first field
                // or an unknown key are ignored, and a later line with the same key overwrites an
                // earlier one.
                string[] data = line.Split(';');

                //LOADING STRUCTURE DATA
                if (data[0] == "STRUCTURE")
                {
                    if (data[1] == "icon_filename")
                    {
                        string icon_filename = data[2];
                    }
                    if (data[1] == "name")
                    {
                        item_name = data[2];
                    }
                    if (data[1] == "type")
                    {
                        item_type = data[2];
                    }
                    if (data[1] == "desc")
                    {
                        item_desc = data[2];
                    }
                    if (data[1] == "class")
                    {
                        item_class = data[2];
                    }
                    if (data[1] == "level")
                    {
                        item_level = int.Parse(data[2]);
                    }
                    if (data[1] == "max_hp")
                    {
                        item_maxhp = float.Parse(data[2]);
                    }
                    if (data[1] == "effect")
                    {
                        item_effect = data[2];
                    }
                    if (data[1] == "effect_range")
                    {
                        item_effect_range = float.Parse(data[2]);
                    }
                    if (data[1] == "effect_value")
                    {
                        item_effect_value = float.Parse(data[2]);
                    }
                    if (data[1] == "gen_power")
                    {
                        // bool.Parse accepts only true or false, in any casing, and throws on
                        // anything else. int.Parse and float.Parse throw the same way on malformed
                        // numbers.
                        item_gen_power = bool.Parse(data[2]);
                    }
                    if (data[1] == "gen_power_rate")
                    {
                        item_gen_power_rate = float.Parse(data[2]);
                    }
                    if (data[1] == "power_points_max")
                    {
                        item_power_points_max = float.Parse(data[2]);
                    }
                    if (data[1] == "power_drain")
                    {
                        item_power_drain = float.Parse(data[2]);
                    }
                    if (data[1] == "cargo_max")
                    {
                        item_max_cargo = float.Parse(data[2]);
                    }
                }
            }
        }

        // These fields are written even when isopen is false; only the confirm button's
        // interactable state differs between the two cases.
        BUY_build_id = build_id;
        BUY_build_timer = item_build_time;
        // BUY_build_name holds the template file name, not the display name. buyUpgrade uses it to
        // find the .txt and .png files.
        BUY_build_name = item_filename;
        BUY_build_cost = item_price;
        BUY_build_materials = item_materials;
        // Assumed true here, then cleared in the material loop below on any shortfall.
        BUY_has_all_materials = true;
        BUY_build_level = item_level;


        main_details_4.text = "<color='cyan'><size='25'>" + item_name + "</size></color>\n";
        main_details_4.text += "<color='white'><size='20'>Type: " + item_type + "</size></color>\n";
        main_details_4.text += "<color='white'><size='20'>Class: " + item_class + "</size></color>\n";
        main_details_4.text += "<color='white'><size='20'>Level: " + item_level.ToString() + "</size></color>\n\n";
        main_details_4.text += "<color='white'><size='20'>Description: \n" + item_desc + "</size></color>\n";

        main_details_4.text += "\n<color='cyan'><size='25'>Build Requirements</size></color>\n";
        string list_details_2 = "This structure has no requirements.";
        // The parent lookup mirrors showBuild, using the parent id as an index into
        // DBSTRUCTUREBUILDS.
        if (item_parent > 0)
        {
            string[] parent_item_details = GlobalDatabase.DBSTRUCTUREBUILDS[item_parent].Split(';');
            list_details_2 = "The <color='orange'>" + parent_item_details[2] + "</color> structure is required to upgrade to <color='white'>" + item_name + "</color>.";
        }
        main_details_4.text += "<color='white'><size='20'>" + list_details_2 + "</size></color>\n";
        // The "n0" format shows the reduced price with digit grouping and no decimals.
        main_details_4.text += "<color='white'><size='20'>Credits: " + item_price.ToString("n0") + "</size></color>\n";
        main_details_4.text += "<color='white'><size='20'>Build time: " + item_build_time.ToString() + "(secs) </size></color>\n";
        main_details_4.text += "\n<color='white'><size='25'>Material Requirement</size></color>\n";

        //list the material requirements needed to build this structure
        string[] materials = item_materials.Split(',');
        foreach (string material in materials)
        {
            string[] material_raw = material.Split('-');

            int material_id = int.Parse(material_raw[0]);
            // The material buff cuts each quantity, and Mathf.RoundToInt rounds halves to the even
            // number: 10 with a 0.15 buff gives 8.5, which becomes 8.
            int material_qty = Mathf.RoundToInt(int.Parse(material_raw[1]) - (int.Parse(material_raw[1]) * GlobalVars.PLAYER_buff_structure_build_materials));

            // Any quantity that rounds to zero or below is raised to 1, so a quantity of 1 with a
            // 0.6 buff still requires 1.
            if (material_qty <= 0)
            {
                material_qty = 1;
            }

            string meterial_color = "white";
            // A material counts as present only if a single cargo entry holds the whole quantity
            // (see checkStructureCargo). Any shortfall marks the purchase as lacking materials.
            if(checkStructureCargo(material_id, material_qty))
            {
                meterial_color = "lime";
            } else
            {
                meterial_color = "orange";
                BUY_has_all_materials = false;
            }


            // DBITEMS is indexed by the material id to get the display name.
            main_details_4.text += "<color='"+meterial_color+"'><size='22'>" + GlobalDatabase.DBITEMS[material_id].DBname + "   x" + material_qty.ToString() + "</size></color>\n";

        }

        //list stats overview
        if (item_type != "Station")
        {
            // Stats and power sections are only listed for builds whose type is not "Station". A
            // station build gets the explanatory text in the else branch instead.
            main_details_4.text += "\n<color='cyan'><size='25'>Stats Overview</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Max Health: " + item_maxhp.ToString() + "</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Max Cargo: " + item_max_cargo.ToString() + "</size></color>\n";

            main_details_4.text += "<color='white'><size='20'>Effect: " + item_effect + "</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Effect Range: " + item_effect_range.ToString() + "</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Effect Power: " + item_effect_value.ToString() + "</size></color>\n";

            main_details_4.text += "\n<color='cyan'><size='25'>Power Overview</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Max Power: " + item_power_points_max.ToString() + "</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Power Drain: " + item_power_drain.ToString() + "</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Power Generator: " + item_gen_power.ToString() + "</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Power Rate: " + item_gen_power_rate.ToString() + "</size></color>\n";
        }else
        {
            main_details_4.text += "\n<color='cyan'><size='25'>Station Overview</size></color>\n";
            main_details_4.text += "<color='white'><size='20'>Once the construction has been completed, this structure will transform into a Station. The only service that will be available at this station is the Administration Offices. From the station offices, you will be able to assign mercenaries to the various services to unlock them for use.</size></color>\n";

        }


    }

    /// <summary>
    /// The purchase runs only after three checks, in order: credits, materials, then build skill
    /// level. Each failed check shows a message box and returns before anything is changed.
    /// </summary>
    public void buyUpgrade()
    {
        GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;

        //checks before the build process

        if (GlobalVars.PLAYER_credits < BUY_build_cost)
        {
            panel_msgbox.SetActive(true);
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Insufficient Credits.";
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required credits to perform this upgrade. Please try again when you have the required credits.";
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
            panel_msgbox.GetComponent<PANEL_msgbox>().updateMsg();

            return;
        }

        if (!BUY_has_all_materials)
        {
            panel_msgbox.SetActive(true);
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Insufficient Materials.";
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required materials to perform this upgrade. Make sure you have placed all of the required materials into the structure cargo bay.";
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "structure_need_mats.png";
            panel_msgbox.GetComponent<PANEL_msgbox>().updateMsg();

            return;
        }

        if (GlobalVars.PLAYER_buff_structure_build_operation < BUY_build_level)
        {
            panel_msgbox.SetActive(true);
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Insufficient Skill Training.";
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You need to train the Structure Build Skill to the level of the structure before any construction can begin.";
            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_skill.png";
            panel_msgbox.GetComponent<PANEL_msgbox>().updateMsg();

            return;
        }

        // Collects the rewritten save file line by line, using \r\n line endings.
        string new_save_data = "";

        //get the structure info from the file of the new build
        var check_file = Application.dataPath + "/MOD/structures/" + BUY_build_name + ".txt";
        // ReadAllLines throws if the template file is missing. That happens after the checks but
        // before any material or credit is taken.
        string[] save_file = System.IO.File.ReadAllLines(check_file);

        // The panels switch back so the build summary shows again behind the message box.
        admin_buy_panel.SetActive(false);
        admin_build_details_panel.SetActive(true);

        //take the needed materials out of the structure cargo
        string[] materials = BUY_build_materials.Split(',');
        foreach (string material in materials)
        {
            string[] material_raw = material.Split('-');

            int material_id = int.Parse(material_raw[0]);
            // The quantity is recomputed with the same rounding and minimum of 1 as in
            // showBuildDetails, so the amount taken matches the amount that was shown.
            int material_qty = Mathf.RoundToInt(int.Parse(material_raw[1]) - (int.Parse(material_raw[1]) * GlobalVars.PLAYER_buff_structure_build_materials));

            if (material_qty <= 0)
            {
                material_qty = 1;
            }

            // Walks the cargo from the end and takes the whole quantity from the first matching
            // entry found, leaving other entries with the same id unchanged.
            for (var i = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.Count - 1; i > -1; i--)
            {
                DATABASE_ITEM it = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i];
                if (it.DBid == material_id)
                {
                    it.DBqty = it.DBqty - material_qty;
                    break;
                }
            }

        }

        //effect upgrade,  start the build process
        for (int i = 0; i < save_file.Length; i++)
        {
            // Lines are copied from the new build's template, with four STRUCTURE keys replaced by
            // live values.
            string[] save_file_line_data = save_file[i].Split(';');

            //update the new data inside the save structure
            if (save_file_line_data[0] == "STRUCTURE" && save_file_line_data[1] == "icon_filename")
            {
                // The icon and filename entries keep the structure's own STRUCTURE_filename_raw.
                // The save therefore keeps its file names while the rest of its data comes from
                // the new template.
                new_save_data += save_file_line_data[0] + ";" + save_file_line_data[1] + ";" + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_filename_raw + ".png" + "\r\n";
            }
            else if (save_file_line_data[0] == "STRUCTURE" && save_file_line_data[1] == "filename")
            {
                new_save_data += save_file_line_data[0] + ";" + save_file_line_data[1] + ";" + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_filename_raw + ".txt" + "\r\n";
            } else if(save_file_line_data[0] == "STRUCTURE" && save_file_line_data[1] == "upgrade_timer")
            {
                // upgrade_timer is saved as the build duration in seconds. The absolute finish
                // time is set on the component further down.
                new_save_data += save_file_line_data[0] + ";" + save_file_line_data[1] + ";" + BUY_build_timer.ToString() + "\r\n";
            } else if (save_file_line_data[0] == "STRUCTURE" && save_file_line_data[1] == "owner")
            {
                // The owner entry becomes the current player's name.
                new_save_data += save_file_line_data[0] + ";" + save_file_line_data[1] + ";" + GlobalVars.PLAYER_name + "\r\n";
            }
            else
            {
                //write the data as it was loaded if the new data is not relevant
                new_save_data += save_file[i] + "\r\n";
            }

            // The <CARGO> marker line itself is written and then copying stops, so anything after
            // it in the template is replaced by the live cargo below.
            if (save_file_line_data[0] == "<CARGO>")
            {
                break;
            }
        }

        //ADD SAVE DATA FOR THE CARGO
        for (var i = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.Count - 1; i > -1; i--)
        {
            // Cargo entries are written in reverse list order as one CARGO;quantity;id line each,
            // skipping null entries.
            DATABASE_ITEM item = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i];
            if (item != null)
            {
                new_save_data = new_save_data + "CARGO;" + item.DBqty + ";" + item.DBid + "\r\n";
            }
        }

        //DEDUCT THE PRICE OF THE UPGRADE FROM THE PLAYER CREDITS
        GlobalVars.PLAYER_credits -= BUY_build_cost;

        //WRITE THE STRUCTURE DATA BACK TO THE FILE (CHANGING FILENAMES AS IT OVERWRITES)
        System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures/" + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_filename, new_save_data);

        //save the image to the new savegame folder
        string check_file_img = Application.dataPath + "/MOD/structures/" + BUY_build_name + ".png";
        // The new build's image is copied over the structure's own image name in the save folder,
        // replacing any file already there.
        string check_final_img = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures/" + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_filename_raw + ".png";
        FileInfo file = new FileInfo(check_file_img);
        file.CopyTo(check_final_img, true);

        panel_msgbox.SetActive(true);
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Undock to begin Construction.";
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The administration area of this structure is currently under construction. Once the construction is complete, you will be allowed to dock with this structure again, and the admin panel will become available.";
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "station.png";
        panel_msgbox.GetComponent<PANEL_msgbox>().updateMsg();

        
        // From here on, Update sees the timer ahead of playtime and keeps the admin button and
        // panel hidden. For example, a playtime of 300 and a timer of 45 keep them hidden until
        // playtime reaches 345.
        STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_upgrade_timer = GlobalVars.PLAYER_playtime + BUY_build_timer;

        //LOAD THE STRUCTURE DATA
        STRUCTURE_gameobject.GetComponent<STRUCTURE>().LoadStructureData("upgrade");

        //REFRESH THE TARGET PANEL
        GameObject panel_targeting = GameObject.Find("panel_SHIP_TARGETS");
        // Only targeting rows named "targeter" that point at this structure are refreshed, so
        // their shown values follow the reloaded data.
        if (panel_targeting != null)
        {
            foreach (Transform transform in panel_targeting.GetComponent<PANEL_targeting>().list_target_content_box.transform)
            {
                if (transform.gameObject.name == "targeter" && transform.gameObject.GetComponent<list_target_script>().TARGET_gameobject == STRUCTURE_gameobject)
                {
                    transform.gameObject.GetComponent<list_target_script>().assignTargetValues();
                }
            }
        }

        // The header keeps the name the component holds after reloading, and the details line
        // switches to the construction notice.
        STRUCTURE_name_original = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_name;
        STRUCTURE_details_original = "Upgrades in Progress.";

    }

    /// <summary>
    /// Closing the buy panel leaves the BUY_ fields as they were. They are overwritten on the next
    /// showBuildDetails call.
    /// </summary>
    public void cancelUpgrade()
    {
        admin_buy_panel.SetActive(false);
        admin_build_details_panel.SetActive(true);
    }

    //*******************************************************************
    // LOAD IMAGE INTO A TEXTURE FOR THE INVENTORY LIST
    //*******************************************************************
    public Texture2D loadImage(string filename)
    {
        Texture2D Tex2D;

        // Load a PNG or JPG file from disk to a Texture2D
        // Returns null if the file does not exist
        var check_file = Application.dataPath + "/MOD/structures/" + filename + ".png";
        // The 2x2 size is only a starting point; LoadImage resizes the texture to the image's own
        // dimensions.
        Tex2D = new Texture2D(2, 2, TextureFormat.RGB24, false);

        // When the file is missing the caller gets null, and showBuild assigns that null straight
        // to the row icon.
        if (System.IO.File.Exists(check_file))
        {
            byte[] FileData;
            FileData = System.IO.File.ReadAllBytes(check_file);
            Tex2D.LoadImage(FileData); // Load the imagedata into the texture (size is set automatically)


            return Tex2D;


        }
        //if texture cannot be found is returns nothing to avoid errors..
        return null;
    }

    //*******************************************************************
    // THIS FUNCTION UNDOCKS THE SHIP FROM THE STRUCTURE
    //*******************************************************************
    public void undockFromStructure()
    {
        // Clears the ship's target, saves cargo only for admin structures and closes the admin
        // panel. The undock itself is handed to MAIN_vars.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = null;

        if (STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_admin)
        {
            saveStructureCargo();
        }

        //close the admin panel if open
        admin_panel.SetActive(false);

        MAIN_vars.GO.GetComponent<MAIN_vars>().undockFromStructure();
    }

    //*******************************************************************
    // THIS FUNCTION HANDLES THE PANEL TOGGLING
    //*******************************************************************
    public void toggleStructureUi()
    {
        // Each call flips the state and sets the cursor to match.
        STRUCTURE_show_UI = !STRUCTURE_show_UI;
        if (STRUCTURE_show_UI)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    //*******************************************************************
    // THIS FUNCTION HANDLES THE MOUSEROLLOVER SFX TO THIS BUTTON
    //*******************************************************************
    public void mouseRollOver()
    {
        //code for the SFX of the mouse going over the button play sounds effect 1.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
    }



    //STRUCTURE INVENTORY FUNCTION
    public void loadStructureCargo()
    {
        //*******************
        //LOOK THROUGH INVENTORY LIST WHILST CHECKING FOR EXISTING OBJECT
        //*******************
        storage_space_used = 0;
        // Counts only entries with a positive quantity and feeds the "Showing" total.
        int items_count = 0;
        int item_found_count = 0;
        //reset the inventory panel
        List<GameObject> items_to_remove = new List<GameObject>();
        // Every current row starts on a removal list. Rows still linked to a live item are taken
        // off it, and whatever remains is destroyed at the end.
        foreach (Transform transform in cargo_scrollbox.transform)
        {
            items_to_remove.Add(transform.gameObject);
        }

        //compare against the items in the structure, adding new ones or ammending existing ones
        for (var i = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.Count - 1; i > -1; i--)
        {
            // The loop runs backwards so that RemoveAt(i) on a spent entry does not shift entries
            // still to be visited.
            DATABASE_ITEM item = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i];

            if (items_to_remove.Contains(item.DBgameobject))
            {
                items_to_remove.Remove(item.DBgameobject);
            }

            if (item != null)
            {

                // Space used adds size times quantity for each entry, counted before the quantity
                // check.
                storage_space_used = storage_space_used + (item.DBsize * item.DBqty);

                if (item.DBqty > 0)
                {
                    items_count++;

                    // An item with no row yet gets a new list_cargo_item row. The row is stored
                    // back on the item so later refreshes reuse it.
                    if (item.DBgameobject == null && item.DBqty > 0)
                    {
                        //ADDING A NEW OBJ LIST SNIPPIT TO OUR INVENTORY LIST
                        GameObject list_row_item = Instantiate(list_cargo_item);

                        // SetParent with false keeps the row's local layout under the scroll box
                        // rather than its world position.
                        list_row_item.transform.SetParent(cargo_scrollbox.transform, false);
                        list_row_item.GetComponent<list_cargo_script>().CARGO_id = item.DBid;
                        list_row_item.GetComponent<list_cargo_script>().CARGO_raw_data = item.DBrawdata;
                        list_row_item.GetComponent<list_cargo_script>().CARGO_qty = item.DBqty;
                        list_row_item.GetComponent<list_cargo_script>().mouse_over_item = storage_mouseover;
                        list_row_item.GetComponent<list_cargo_script>().list_cargo_content_box = cargo_scrollbox;
                        list_row_item.GetComponent<list_cargo_script>().CARGO_location = "STRUCTURE";

                        //update the linked gameobject in the document with the new object
                        item.DBgameobject = list_row_item;

                    }
                    else if (item.DBgameobject != null && item.DBqty > 0)
                    {
                        //IF THE OBJECT ALREADY HAS A GAMEOBJECT LINK THE QTY WILL BE UPDATED INSTEAD..

                        //add the object back to the content box
                        item.DBgameobject.transform.SetParent(cargo_scrollbox.transform, false);
                        // Existing rows are re-parented and have every field rewritten, since
                        // quantities may have changed since the last refresh.
                        item.DBgameobject.GetComponent<list_cargo_script>().CARGO_id = item.DBid;
                        item.DBgameobject.GetComponent<list_cargo_script>().CARGO_raw_data = item.DBrawdata;
                        item.DBgameobject.GetComponent<list_cargo_script>().CARGO_qty = item.DBqty;
                        item.DBgameobject.GetComponent<list_cargo_script>().mouse_over_item = storage_mouseover;
                        item.DBgameobject.GetComponent<list_cargo_script>().list_cargo_content_box = cargo_scrollbox;
                        item.DBgameobject.GetComponent<list_cargo_script>().CARGO_location = "STRUCTURE";

                        // The visible quantity text is updated directly because the row already
                        // exists.
                        if (item.DBgameobject.GetComponent<list_cargo_script>().qty_txt != null)
                        {
                            item.DBgameobject.GetComponent<list_cargo_script>().qty_txt.text = item.DBqty.ToString();
                        }

                    }
                }
                else
                {
                    //IF THE QTY OF THE INVENTORY ITEM IS ZERO OR SMALLER - REMOVE THE GAMEOBJECT AND CLEAN UP THE OBJECT IN THE LIST
                    Destroy(item.DBgameobject);
                    // Entries at zero or below lose their row and are removed from the inventory
                    // list.
                    if (item.DBqty <= 0)
                    {
                        STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.RemoveAt(i);
                    }

                }
            }
        }
        //remove any inventory items left at the end of that list of gameobjects
        foreach (GameObject item in items_to_remove)
        {
            Destroy(item);
        }

        item_found_count = items_count;

        //STORAGE CAPACITY
        storage_space_base = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_max;
        // Capacity example: a base of 500 and a 0.2 cargo buff give a bonus of 100 and a maximum
        // of 600. With 250 used, 350 remain.
        storage_space_bonus = (GlobalVars.PLAYER_buff_structure_cargo_size * storage_space_base);
        storage_space_max = storage_space_base + storage_space_bonus;
        storage_space_available = storage_space_max - storage_space_used ;
        TXT_storage_capacity.text = "Showing : " + item_found_count.ToString() + " item(s)  " + storage_space_used.ToString() + " / " + storage_space_max.ToString();

        main_details.text = "<color='cyan'><size='25'>Cargo Overview</size></color>\n";
        main_details.text += "<color='white'><size='20'>Structure level: " + STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_level.ToString() + "</size></color>\n";
        main_details.text += "<color='white'><size='20'>Base Cargo Capacity: " + storage_space_base.ToString() + "</size></color>\n";
        main_details.text += "<color='white'><size='20'>Bonus Cargo Capacity: " + (storage_space_bonus).ToString() + "</size></color>\n";
        main_details.text += "<color='white'><size='20'>Total Cargo Capacity: " + (storage_space_max).ToString() + "</size></color>\n";
    }

    /// <summary>
    /// Stores item_qty units of item_id in the structure cargo, up to the remaining capacity, and
    /// returns how many units did not fit.
    /// </summary>
    public int addToStorageInventory(int item_id, int item_qty)
    {
        // Capacity is recomputed from STRUCTURE_cargo_max and the buff rather than read from
        // storage_space_available, so it does not depend on loadStructureCargo having run.
        float space_available = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_max + (GlobalVars.PLAYER_buff_structure_cargo_size * STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_max);
        float space_used = 0;
        float leftover_qty = 0;

        foreach (DATABASE_ITEM item in STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory)
        {
            space_used = space_used + (item.DBsize * item.DBqty);
        }

        space_available -= space_used;

        bool item_exists = false;

        foreach (DATABASE_ITEM item in STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory)
        {

            // Only the first stackable entry with the same id receives the items. Non-stackable
            // matches are passed over, and a new entry is made instead.
            if (item_id == item.DBid && item.DBis_stackable)
            {
                item_exists = true;
                if (space_available >= (GlobalDatabase.DBITEMS[item_id].DBsize * item_qty))
                {
                    item.DBqty = item.DBqty + item_qty;
                    space_available -= (GlobalDatabase.DBITEMS[item_id].DBsize * item_qty);
                }
                else
                {
                    // When not everything fits, only whole units are added. With 10 space left,
                    // size 3 and 5 units wanted, floor(10 / 3) = 3 are added and 2 are returned.
                    float item_space_available = Mathf.Floor(space_available / GlobalDatabase.DBITEMS[item_id].DBsize);
                    leftover_qty = item_qty - item_space_available;
                    item.DBqty = item.DBqty + Mathf.RoundToInt(item_space_available);
                }

                break;
            }
        }

        // A new entry is added with as many whole units as fit, and only when no stackable
        // entry with this id exists.
        if (!item_exists)
        {
            // The same fitting rule applies to a new entry. If nothing fits, an entry with
            // quantity 0 is still added, and the next loadStructureCargo removes it.
            int add_qty = item_qty;
            if (space_available < (GlobalDatabase.DBITEMS[item_id].DBsize * item_qty))
            {
                add_qty = Mathf.RoundToInt(Mathf.Floor(space_available / GlobalDatabase.DBITEMS[item_id].DBsize));
                leftover_qty = item_qty - add_qty;
            }
            // New entries are built from the database item's raw data with the fitted quantity.
            STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata, add_qty, 0, ""));
        }

        // update the inventory
        Invoke("loadStructureCargo", 0.1f);
        // The redraw is deferred by 0.1 seconds through Invoke, which finds loadStructureCargo by
        // its name string. leftover_qty stays 0 when everything fit, so callers receive 0 in that
        // case.
        return Mathf.RoundToInt(leftover_qty);
    }
    /// <summary>
    /// Moves cargo from the structure to the player's ship. Only the first entry with cargo_id
    /// found from the end of the list is handled, and nothing moves unless access_ship is tagged
    /// SHIP.
    /// </summary>
    public void removeCargo(int cargo_id, int cargo_qty, GameObject cargobtn, GameObject access_ship)
    {
        for (var i = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.Count - 1; i >= 0; i--)
        {
            if (cargo_id == STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBid)
            {
                //transfer to player cargo if the ship has the space for the qty
                if (access_ship != null && access_ship.tag == "SHIP")
                {
                    // Free ship space is the ship's maximum cargo minus its current cargo,
                    // compared with quantity times the item size.
                    float ship_space = access_ship.GetComponent<SHIP>().SHIP_max_cargo - access_ship.GetComponent<SHIP>().SHIP_cargo;
                    if (ship_space >= (cargo_qty * STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBsize))
                    {
                        // The items go to the ship held in GlobalGUIVars.SHIP_gameobject;
                        // access_ship is used only for the space check.
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, cargo_qty);

                        // Taking the whole stack removes the entry and its row, while a partial
                        // take only lowers the count.
                        if ((STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBqty - cargo_qty) > 0)
                        {
                            STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBqty = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBqty - cargo_qty;
                        }
                        else
                        {
                            Destroy(STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBgameobject);
                            STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory.RemoveAt(i);

                        }

                        // The hover tooltip is hidden before the clicked row is destroyed.
                        cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);
                        Destroy(cargobtn);
                    }
                    else
                    {
                        // When the full amount does not fit, as many whole units as fit are moved.
                        // For example, 5 free space with size 2 moves floor(5 / 2) = 2 units.
                        float ship_space_available = Mathf.Floor(ship_space / STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBsize);
                        if (ship_space_available > 0)
                        {
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, Mathf.RoundToInt(ship_space_available));
                            STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBqty = STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory[i].DBqty - Mathf.RoundToInt(ship_space_available);

                        }
                        else
                        {
                            // The full-bay message is shown only when not even one unit fits.
                            GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                            panel_msgbox.SetActive(true);
                            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Cargo Bay is Full.";
                            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
                            panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
                            panel_msgbox.GetComponent<PANEL_msgbox>().updateMsg();

                        }
                    }



                }



                break;
            }
        }

        // update the inventory
        Invoke("loadStructureCargo", 0.1f);
    }

    /// <summary>
    /// Returns true only when a single entry with item_id holds at least item_qty. Amounts split
    /// across several entries with the same id are not added up, and an empty inventory gives
    /// false.
    /// </summary>
    public bool checkStructureCargo(int item_id, int item_qty)
    {
        bool check = false;

        foreach (DATABASE_ITEM item in STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_cargo_inventory)
        {
            if (item_id == item.DBid && item.DBqty >= item_qty)
            {
                check = true;
                break;
            }
        }


        if (check)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Hands the save to the STRUCTURE component, and only for admin structures.
    /// </summary>
    public void saveStructureCargo()
    {
        if (STRUCTURE_gameobject.GetComponent<STRUCTURE>().STRUCTURE_admin)
        {
            STRUCTURE_gameobject.GetComponent<STRUCTURE>().saveStructureCargo();
        }
    }
}
