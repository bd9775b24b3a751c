/*
 * Runs the garage screen for the ship held in GlobalGUIVars.SHIP_gameobject. It fills the stat
 * labels, builds one list row for each active and passive module slot, edits the ship's name and
 * colors through four sliders, and charges credits for armor and module repairs. openGaragePanel
 * is the entry point: it stores the ship in SHIP, then calls updateShipStatsDetails,
 * listShipModules and moveGarageCamera in that order. The two mouse-over methods hit-test the rows
 * that listShipModules creates. changeColorMode loads the chosen part's color into the sliders and
 * changeShipColors writes the sliders back, so the mode must be picked first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System;

public class PANEL_garage : MonoBehaviour {

    public GameObject list_garage_content_box;
    public GameObject list_garage_item;
    public GameObject garage_mouse_over;
    /// <summary>
    /// Cached copy of GlobalGUIVars.SHIP_gameobject. openGaragePanel and updateShipStatsDetails
    /// refresh it, so it can point at an older ship until one of them runs.
    /// </summary>
    public GameObject SHIP;
    public GameObject PANEL_modules_box;
    public GameObject garage_manage_box;
    public GameObject garage_overview_box;
    public GameObject ship_details_box;
    public GameObject garage_emptyslot_box;
    public GameObject ship_engine_colors_box;
    /// <summary>
    /// A value of -1 means no slot is selected. listShipModules only reopens the manage box when
    /// this is above 0, so 0 also counts as none.
    /// </summary>
    public int DRAG_module_slot_id;

    public RawImage var_ship_icon;
    public Text var_ship_name;
    public Text var_ship_class;
    public Text var_ship_speed;
    public Text var_ship_thrust;
    public Text var_ship_turn_speed;
    public Text var_ship_drones;
    public Text var_ship_max_targets;
    public Text var_ship_mass;
    public Text var_ship_scan_range;
    public Text var_ship_scan_speed;
    public Text var_ship_shield;
    public Text var_ship_armor;
    public Text var_ship_energy;
    public Text var_ship_cargo;
    public Text var_ship_support;
    public Text var_ship_eburn;
    public Text var_ship_recharge;
    public Text var_ship_active_slots;
    public Text var_ship_passive_slots;
    public Text var_ship_description;
    public Text var_ship_special;
    public Text var_ship_view_details;
    public Text var_ship_impact_resist;
    public Text var_ship_energy_resist;
    public Text var_ship_explosive_resist;
    public Text var_ship_ecm_resist;
    public Text var_ship_shield_regen;
    public Text var_ship_armor_regen;
    public Text var_repair_armor_cost;
    public Text var_repair_modules_cost;
    public Text var_ship_active_modules;
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    public float show_credits;
    public Text var_credits;
    public Text empty_slot_msg;
    public Sprite MODULE_img_icon_active;
    public Sprite MODULE_img_icon_passive;
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    public bool ship_cam_mode;

    /// <summary>
    /// Fade progress from 0 upward. DoFade clamps it before using it as the CanvasGroup alpha, so
    /// it may overshoot 1 on the last frame.
    /// </summary>
    public float alpha_fade;

    public Image MAIN_image_header;
    public Image MAIN_image_titlebar;
    public Image MAIN_image_background;
    public Image MAIN_image_background2;
    public Image MAIN_image_background3;

    public Slider slider_color_red;
    public Slider slider_color_green;
    public Slider slider_color_blue;
    public Slider slider_color_alpha;
    public InputField input_ship_name;
    /// <summary>
    /// Holds "main", "engine" or "accent". changeColorMode and changeShipColors branch on these
    /// exact strings, and any other value makes both of them skip every color branch.
    /// </summary>
    public string ship_color_mode;
    public Material skybox_material;

    void Start () {
        // Starts with no selected slot, so a listShipModules call before openGaragePanel will not
        // open the manage box.
        this.DRAG_module_slot_id = -1;

        this.garage_overview_box.SetActive(true);
        updateShipStatsDetails();
    }
	
	void LateUpdate () {
        // Each image is written only when its color differs from the option, so steady frames do
        // not reassign colors. Running in LateUpdate means an option changed during Update shows
        // in the same frame.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }

        // The check compares against ui_color_3 but assigns ui_color_2. While those two differ,
        // this assignment repeats every frame.
        if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_background2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_background3.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background3.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
    }

    /// <summary>
    /// Resets the panel to the overview layout, then reloads everything for the current ship. SHIP
    /// has to be assigned before listShipModules, because that method reads the slot counts from
    /// SHIP's component.
    /// </summary>
    public void openGaragePanel() {
        DRAG_module_slot_id = -1;

        this.gameObject.SetActive(true);
        this.garage_overview_box.SetActive(true);
        this.ship_engine_colors_box.SetActive(false);
        this.garage_emptyslot_box.SetActive(false);
        this.garage_manage_box.SetActive(false);
        this.garage_mouse_over.SetActive(false);
        SHIP = GlobalGUIVars.SHIP_gameobject;
        // Clears any rotation left on the ship model, so the garage view starts from the identity
        // orientation.
        SHIP.transform.rotation = Quaternion.identity;

        updateShipStatsDetails();
        listShipModules();
        moveGarageCamera();

        // Tints the skybox with the same UI color that the panel backgrounds use.
        skybox_material.SetColor("_Tint", GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2);
    }

    public void listShipModules() {

        //Destroy existing list items
        foreach (Transform child in list_garage_content_box.transform)
        {
            Destroy(child.gameObject);
        }

        //Loop Active Module Slots
        for (int i = 1; i <= SHIP.GetComponent<SHIP>().SHIP_active_slots; i++)
        {
            //Instantiate List Items
            GameObject list_item_active_module = (GameObject)Instantiate(list_garage_item);
            list_item_active_module.name = "list_garage_item";
            list_item_active_module.transform.SetParent(list_garage_content_box.transform, false);

            //Assign Variables
            list_item_active_module.GetComponent<list_garage_item>().MODULE_slot_id = i;
            list_item_active_module.GetComponent<list_garage_item>().list_garage_content_box = list_garage_content_box;
            // The placeholder names "ACTIVE SLOT" and "PASSIVE SLOT" are what
            // checkMouseOverUISlotType matches to report a slot type.
            list_item_active_module.GetComponent<list_garage_item>().MODULE_name = "ACTIVE SLOT";
            // This may be null for an empty slot. resetHighlights dereferences it for rows whose
            // MODULE_type is "Active Module".
            list_item_active_module.GetComponent<list_garage_item>().MODULE_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[i];
            list_item_active_module.GetComponent<list_garage_item>().MODULE_hud_btn_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_module_btns[i];
            list_item_active_module.GetComponent<list_garage_item>().MODULE_img_icon.texture = MODULE_img_icon_active.texture;
            list_item_active_module.GetComponent<list_garage_item>().garage_listitem_scrollbox =  list_garage_content_box;
        }


        //Loop Passive Module Slots
        for (int i = 1; i <= SHIP.GetComponent<SHIP>().SHIP_passive_slots; i++)
        {
            //Instantiate List Items
            GameObject list_item_passive_module = (GameObject)Instantiate(list_garage_item);
            list_item_passive_module.name = "list_garage_item";
            list_item_passive_module.transform.SetParent(list_garage_content_box.transform, false);

            //Assign Variables
            list_item_passive_module.GetComponent<list_garage_item>().MODULE_slot_id = i;
            list_item_passive_module.GetComponent<list_garage_item>().list_garage_content_box = list_garage_content_box;
            list_item_passive_module.GetComponent<list_garage_item>().MODULE_name = "PASSIVE SLOT";
            list_item_passive_module.GetComponent<list_garage_item>().MODULE_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_passive_modules[i];
            list_item_passive_module.GetComponent<list_garage_item>().MODULE_img_icon.texture = MODULE_img_icon_passive.texture;
            list_item_passive_module.GetComponent<list_garage_item>().garage_listitem_scrollbox = list_garage_content_box;
        }

        // Rebuilding the list keeps a selected slot's manage box open and refreshes its values,
        // instead of falling back to the plain overview.
        if (DRAG_module_slot_id > 0)
        {
            this.garage_emptyslot_box.SetActive(false);
            this.ship_engine_colors_box.SetActive(false);
            this.garage_overview_box.SetActive(true);
            this.garage_manage_box.SetActive(true);
            this.garage_manage_box.GetComponent<garage_manage_item>().UpdateValues();
        }
        // The stats are refreshed again a quarter second later. Invoke looks the method up by its
        // name string, so renaming updateShipStatsDetails silently breaks this call.
        Invoke("updateShipStatsDetails", 0.25f);
    }

    public void closeGaragePanel() {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        // Stats are refreshed before the panel is hidden, so the labels are current the next time
        // it is shown.
        updateShipStatsDetails();

        this.gameObject.SetActive(false);
        // Puts material 0 from SHIP_materials back on the ship mesh. resetHighlights then restores
        // the turret materials on active module rows.
        this.SHIP.GetComponent<SHIP>().GetComponent<MeshRenderer>().material = this.SHIP.GetComponent<SHIP>().SHIP_materials[0];
        resetHighlights();
    }

    public void closeEmptySlotBox() {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        this.garage_overview_box.SetActive(true);
        this.ship_engine_colors_box.SetActive(false);
        this.garage_emptyslot_box.SetActive(false);
        this.garage_manage_box.SetActive(false);
        this.garage_mouse_over.SetActive(false);
        // Clears the selection, so a later listShipModules will not reopen the manage box.
        this.DRAG_module_slot_id = -1;
    }

    /// <summary>
    /// Rebuilds every stat label from the ship component after asking it to recalculate through
    /// updateShipStats. It always shows the details box and hides the color editor, so any caller,
    /// including the delayed call from listShipModules and both repair methods, closes an open
    /// color editor.
    /// </summary>
    public void updateShipStatsDetails() {
        this.ship_details_box.SetActive(true);
        this.ship_engine_colors_box.SetActive(false);

        //Update Ship Stats
        SHIP = GlobalGUIVars.SHIP_gameobject;
        // With no ship, all labels keep their old text, but the module order refresh at the end
        // still runs.
        if (SHIP != null)
        {
            SHIP.GetComponent<SHIP>().updateShipStats();
            var_ship_name.text = SHIP.GetComponent<SHIP>().SHIP_name;
            var_ship_class.text = SHIP.GetComponent<SHIP>().SHIP_class;
            var_ship_thrust.text = "Thrust \n( " + SHIP.GetComponent<SHIP>().SHIP_max_thrust.ToString() + " ) ";
            var_ship_turn_speed.text = "Turn \n( " + SHIP.GetComponent<SHIP>().SHIP_max_turn.ToString() + " ) ";
            var_ship_drones.text = "Drones \n( " + SHIP.GetComponent<SHIP>().SHIP_max_drones.ToString() + " ) ";
            var_ship_max_targets.text = "Max Targets \n( " + SHIP.GetComponent<SHIP>().SHIP_scan_max_targets.ToString() + " ) ";
            var_ship_mass.text = "Mass \n( " + SHIP.GetComponent<SHIP>().SHIP_mass.ToString() + " ) ";
            var_ship_shield.text = "Shield \n( " + SHIP.GetComponent<SHIP>().SHIP_shield.ToString("F0") + " / " + SHIP.GetComponent<SHIP>().SHIP_max_shield.ToString("F0") + " ) ";
            var_ship_armor.text = "Armor \n( " + SHIP.GetComponent<SHIP>().SHIP_armor.ToString("F0") + " / " + SHIP.GetComponent<SHIP>().SHIP_max_armor.ToString("F0") + " ) ";
            var_ship_energy.text = "Energy \n( " + SHIP.GetComponent<SHIP>().SHIP_energy.ToString("F0") + " / " + SHIP.GetComponent<SHIP>().SHIP_max_energy.ToString("F0") + " ) ";
            var_ship_cargo.text = "Cargo \n( " + SHIP.GetComponent<SHIP>().SHIP_cargo.ToString("F0") + " / " + SHIP.GetComponent<SHIP>().SHIP_max_cargo.ToString("F0") + " ) ";
            var_ship_support.text = "Support \n( " + SHIP.GetComponent<SHIP>().SHIP_lifesupport.ToString("F0") + " / " + SHIP.GetComponent<SHIP>().SHIP_max_lifesupport.ToString("F0") + " ) ";
            var_ship_eburn.text = "Burn \n( " + SHIP.GetComponent<SHIP>().SHIP_engine_burn.ToString() + " ) ";
            var_ship_recharge.text = "Recharge \n( " + SHIP.GetComponent<SHIP>().SHIP_recharge.ToString() + " ) ";
            var_ship_active_slots.text = "Active Slots \n( " + SHIP.GetComponent<SHIP>().SHIP_active_slots.ToString() + " ) ";
            var_ship_passive_slots.text = "Passive Slots \n( " + SHIP.GetComponent<SHIP>().SHIP_passive_slots.ToString() + " ) ";
            var_ship_scan_speed.text = "Scan Speed \n( " + SHIP.GetComponent<SHIP>().SHIP_scan_pulsespeed.ToString() + " ) ";
            var_ship_scan_range.text = "Scan Range \n( " + SHIP.GetComponent<SHIP>().SHIP_scan_pulserange.ToString() + " ) ";
            var_ship_description.text = "Description: \n " + SHIP.GetComponent<SHIP>().SHIP_description;
            // Resistances are stored as fractions and shown multiplied by 100 with one decimal;
            // for example, 0.125 becomes "12.5".
            var_ship_impact_resist.text = "Impact \n( " + (SHIP.GetComponent<SHIP>().SHIP_impact_resistance * 100).ToString("F1") + " ) ";
            var_ship_energy_resist.text = "Energy \n( " + (SHIP.GetComponent<SHIP>().SHIP_energy_resistance * 100).ToString("F1") + " ) ";
            var_ship_explosive_resist.text = "Explosive \n( " + (SHIP.GetComponent<SHIP>().SHIP_explosive_resistance * 100).ToString("F1") + " ) ";
            var_ship_ecm_resist.text = "ECM \n( " + (SHIP.GetComponent<SHIP>().SHIP_buff_ecm_resistance * 100).ToString("F1") + " ) ";
            var_ship_active_modules.text = "( " + SHIP.GetComponent<SHIP>().SHIP_active_slots.ToString() + " active   /  " + SHIP.GetComponent<SHIP>().SHIP_passive_slots.ToString() + " passive ) ";
            var_ship_shield_regen.text = "Shield Recharge \n( " + SHIP.GetComponent<SHIP>().SHIP_shield_recharge.ToString("F1") + " %) ";
            var_ship_armor_regen.text = "Armor Regen \n( " + SHIP.GetComponent<SHIP>().SHIP_armor_regeneration.ToString("F1") + " ) /sec";

            //Armor Repair Cost
            float armor_repair_cost = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor) * GlobalVars.WORLD_OPTIONS_repair_armor_modfier;
            armor_repair_cost = armor_repair_cost - (armor_repair_cost * GlobalVars.PLAYER_buff_armor_repair_cost);
            var_repair_armor_cost.text = "Cost: " + armor_repair_cost.ToString("F0");

            //Repair Modules Cost
            float module_repair_cost = 0;
            // This total uses the world module modifier. repairShipModules uses the sandbox
            // modifier instead, so the displayed cost and the cost checked against credits can
            // differ.
            foreach (Transform child in PANEL_modules_box.transform)
            {
                // Children named "module_hud_buttons" are skipped. Every other child must carry
                // list_module_script, or GetComponent returns null and the read fails.
                if (child.gameObject != null && child.gameObject.name != "module_hud_buttons")
                {
                    module_repair_cost += child.gameObject.GetComponent<list_module_script>().MODULE_life * GlobalVars.WORLD_OPTIONS_repair_module_modfier;
                }
            }
            module_repair_cost = module_repair_cost - (module_repair_cost * GlobalVars.PLAYER_buff_module_repair_cost);
            var_repair_modules_cost.text = "Cost: " + module_repair_cost.ToString("F0");

            //Ship Specials
            var_ship_special.text = "SPECIALS\n";
            // The raw text is a comma-separated list of name#value pairs. Each value is a
            // fraction: "Speed#0.15" prints as a green "Speed bonus %15", and "Armor#-0.2" prints
            // as a red "Armor penalty %20".
            if(SHIP.GetComponent<SHIP>().SHIP_specials_raw != "") {
                string[] array_specials = SHIP.GetComponent<SHIP>().SHIP_specials_raw.Split(',');
                foreach (string s_special in array_specials)
                {
                    // A pair without '#' has no element at index 1 and throws. A value that
                    // float.Parse rejects also throws and stops the rest of the label update.
                    string[] array_special = s_special.Split('#');
                    
                    // Only values strictly above zero count as bonuses, so a value of 0 falls into
                    // the penalty branch.
                    if (float.Parse(array_special[1]) > 0)
                    {
                        var_ship_special.text += "<color='green'>" +  array_special[0] + " bonus %" + (float.Parse(array_special[1])*100).ToString("F0") + "</color>\n";
                    }
                    else {
                        var_ship_special.text += "<color='red'>" + array_special[0] + " penalty %" + (float.Parse(array_special[1]) * -100).ToString("F0") + "</color>\n";
                    }

                }
            }
            else {
                // This replaces the "SPECIALS" heading set above rather than appending to it.
                var_ship_special.text = "<color='grey'>This ship has no specials.</color>\n";
            }

            loadIcon();
            input_ship_name.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_name;
        }
        // Runs whether or not a ship was found, and keeps the modules panel order in step with
        // every stats refresh.
        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_modules.GetComponent<PANEL_modules>().refreshModulesOrder();
    }

    /// <summary>
    /// Loads the ship's saved PNG from the current savegame's ships folder into the icon. If the
    /// file is missing, the icon keeps whatever texture it had before.
    /// </summary>
    public void loadIcon()
    {
        var Path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + SHIP.GetComponent<SHIP>().SHIP_filename + ".png";
        // The 2x2 size is only a starting size, because LoadImage resizes the texture to the
        // decoded image.
        Texture2D ScreenShotTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
        if (System.IO.File.Exists(Path))
        {
            byte[] FileData;
            FileData = File.ReadAllBytes(Path);
            ScreenShotTexture.LoadImage(FileData);
            this.var_ship_icon.texture = ScreenShotTexture;
        }
    }

    /// <summary>
    /// Restores armor to its maximum when the cost is positive, so undamaged armor costs nothing
    /// and shows no popup. The amount taken from credits is that cost times the sandbox armor
    /// modifier. The credit balance is not checked first.
    /// </summary>
    public void repairShipArmor() {
        float armor_repair_cost = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor) * GlobalVars.WORLD_OPTIONS_repair_armor_modfier;
        armor_repair_cost = armor_repair_cost - (armor_repair_cost * GlobalVars.PLAYER_buff_armor_repair_cost);
        if (armor_repair_cost > 0)
        {
            GlobalVars.PLAYER_credits -= armor_repair_cost * GlobalVars.SANDBOX_repair_armor_modfier;
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor;
            updateShipStatsDetails();

            if (GlobalVars.GAME_OPTIONS_repair_complete_popup)
            {
                GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                msgbox.SetActive(true);
                msgbox.GetComponent<PANEL_msgbox>().MSGBOX_mode = "REPAIR_POPUP";
                msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Armor has been Repaired.";
                // The popup shows armor_repair_cost before the sandbox multiplier is applied.
                msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The damaged Armor on the " + SHIP.GetComponent<SHIP>().SHIP_name + " ship has been repaired for " + armor_repair_cost.ToString("F0") + " credits. Stay safe out there.";
                msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "repair_armor.png";
                msgbox.GetComponent<PANEL_msgbox>().updateMsg();
            }
        }
        // Plays even when nothing was repaired.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
    }

    /// <summary>
    /// Swaps the details box for the color editor and always starts in "main" mode, which loads the
    /// hull color into the sliders.
    /// </summary>
    public void openEngineColors() {
        this.ship_engine_colors_box.SetActive(true);
        this.ship_details_box.SetActive(false);
        input_ship_name.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_name;
        ship_color_mode = "main";
        changeColorMode(ship_color_mode);
    }
    

    /// <summary>
    /// Copies the current color of the chosen part into the four sliders, so editing starts from
    /// the ship's present look. An unknown mode leaves them at opaque white.
    /// </summary>
    public void changeColorMode(string mode) {
        ship_color_mode = mode;
        Color temp_color = new Color(1f, 1f, 1f, 1f);
        if (ship_color_mode == "engine")
        {
            temp_color = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_engine_color;
        }
        if (ship_color_mode == "main")
        {
            temp_color = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_material.color;
        }
        if (ship_color_mode == "accent")
        {
            // The accent color is read from the renderer material's _EmissionColor, the same
            // property that changeShipColors writes in accent mode.
            temp_color = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.GetColor("_EmissionColor");
        }

        slider_color_red.value = temp_color.r;
        slider_color_green.value = temp_color.g;
        slider_color_blue.value = temp_color.b;
        slider_color_alpha.value = temp_color.a;

    }

    /// <summary>
    /// Writes the slider values to the part chosen by ship_color_mode. The name field is saved to
    /// the ship on every call, whatever the mode.
    /// </summary>
    public void changeShipColors() {
        float red = slider_color_red.value;
        float green = slider_color_green.value;
        float blue = slider_color_blue.value;
        float alpha = slider_color_alpha.value;
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_name = input_ship_name.text;
        var_ship_name.text = input_ship_name.text;
        if (ship_color_mode == "engine")
        {
            // The engine color is stored on the ship first. Each engine then copies it and
            // reapplies its own colors, and null entries in SHIP_engines are skipped.
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_engine_color = new Color(red, green, blue, alpha);
            foreach (GameObject engine in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_engines)
            {
                if (engine != null)
                {
                    engine.GetComponent<script_ship_engine>().ENGINE_trail_color = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_engine_color;
                    engine.GetComponent<script_ship_engine>().setEngineColors();
                }
            }
        }
        else if (ship_color_mode == "main")
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.SetColor("_Color", new Color(red, green, blue, alpha));
            // In main mode the alpha slider doubles as glossiness. For example, an alpha of 0.8
            // gives a gloss of 0.8 as well as an alpha of 0.8.
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.SetFloat("_Glossiness", alpha);
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_material_color_a = new Color(red, green, blue, alpha);
        }
        else if (ship_color_mode == "accent")
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(red, green, blue, alpha));
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_material_color_b = new Color(red, green, blue, alpha);
        }
        // After the branch, SHIP_active_material is put back on the renderer. The module slot loop
        // below reads the hull color from the renderer's material, so it sees the state after this
        // assignment.
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_material;

        foreach (GameObject o_slot in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules)
        {
            if (o_slot != null)
            {
                // Each installed active module reapplies material 0 through meshCombineTurrets.
                // Null slots are skipped.
                o_slot.GetComponent<meshCombineTurrets>().swapMaterial(0);
            }
        }

        foreach (GameObject o_slot in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modslots)
        {
            if (o_slot != null)
            {
                // Each slot needs a child named "mesh" with a MeshRenderer. The slot copies the
                // hull color and uses its alpha as glossiness, the same pairing that main mode
                // applies to the hull.
                o_slot.transform.Find("mesh").gameObject.GetComponent<MeshRenderer>().material.color = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.color;
                o_slot.transform.Find("mesh").gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Glossiness", GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.color.a);
            }
        }
    }

    /// <summary>
    /// Reverses openEngineColors. Changes have already been written by changeShipColors, so closing
    /// does not undo them.
    /// </summary>
    public void closeEngineColors() {
        this.ship_engine_colors_box.SetActive(false);
        this.ship_details_box.SetActive(true);
    }

    /// <summary>
    /// The charge sums MODULE_life times the sandbox module modifier, then subtracts the player's
    /// fractional buff. The repair goes ahead only if credits cover the full amount, with equality
    /// allowed. Otherwise nothing changes and a shortfall message appears.
    /// </summary>
    public void repairShipModules() {
        float module_repair_cost = 0;
        bool repair_complete = false;
        foreach (Transform child in PANEL_modules_box.transform)
        {
            GameObject temp_module = child.gameObject;
            if (temp_module.name == "module_hud_buttons") continue;
            module_repair_cost += temp_module.GetComponent<list_module_script>().MODULE_life * GlobalVars.SANDBOX_repair_module_modfier;

        }
        module_repair_cost = module_repair_cost - (module_repair_cost * GlobalVars.PLAYER_buff_module_repair_cost);

        if (module_repair_cost <= GlobalVars.PLAYER_credits)
        {
            GlobalVars.PLAYER_credits -= module_repair_cost;
            foreach (Transform child in PANEL_modules_box.transform)
            {
                GameObject temp_module = child.gameObject;
                if (temp_module.name == "module_hud_buttons") continue;
                // Setting MODULE_life to 0 makes the next cost sum, including the one in
                // updateShipStatsDetails below, come to zero.
                temp_module.GetComponent<list_module_script>().MODULE_life = 0;
            }
            foreach (GameObject temp_module in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules)
            {
                if (temp_module != null)
                {
                    // SendMessage finds "repairModule" by its name string on each installed active
                    // module. Renaming that method elsewhere breaks this call without a compile
                    // error.
                    temp_module.SendMessage("repairModule");
                }
            }
            repair_complete = true;
        }
        if (repair_complete)
        {
            if (GlobalVars.GAME_OPTIONS_repair_complete_popup)
            {
                GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                msgbox.SetActive(true);
                msgbox.GetComponent<PANEL_msgbox>().MSGBOX_mode = "REPAIR_POPUP";
                msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "All Modules have been Repaired.";
                msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "All the damaged modules on the " + SHIP.GetComponent<SHIP>().SHIP_name + " ship has been repaired for " + module_repair_cost.ToString("F0") + " credits. Stay safe out there.";
                msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "repair_modules.png";
                msgbox.GetComponent<PANEL_msgbox>().updateMsg();
            }
        }
        else
        {
            // Unlike the success popup, this one does not set MSGBOX_mode, so the message box
            // keeps whatever mode it last had.
            GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
            msgbox.SetActive(true);
            msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "You need more Credits to Repair All Modules.";
            msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required amount of credits to repair all the damaged modules on this ship. Try repairing individual modules until you can earn additional funds.";
            msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
            msgbox.GetComponent<PANEL_msgbox>().updateMsg();
        }


        updateShipStatsDetails();
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
    }

    public void moveGarageCamera() {
		// Sets the main camera's distance field to a fixed value each time the garage opens.
		MAIN_camera.GO.GetComponent<MAIN_camera> ().distance = 25;
	}

    /// <summary>
    /// Hit-tests the mouse against each active garage row. It returns "slot;module" for the first
    /// row the pointer is over, or "-1;-1" when it is over none.
    /// </summary>
    public string checkMouseOverUISlot() {
        // get mouse position
        Vector2 mPosition = Input.mousePosition;

        bool is_mouse_over_item = false;
        int temp_return_slot_id = -1;
        int temp_return_module_id = -1;

        //Check over list_garage_items
        foreach (Transform child in list_garage_content_box.transform)
        {
            GameObject o_temp = child.gameObject;
            if (o_temp != null && o_temp.activeSelf)
            {

                //Edges of target box
                float lP_x = o_temp.transform.position.x - (o_temp.GetComponent<RectTransform>().rect.width / 2) * MAIN_gui.ui_scalefactor;
                // This simplifies to centre plus half the scaled width; it is written out as the
                // left edge plus the full scaled width.
                float rP_x = (o_temp.GetComponent<RectTransform>().rect.width) * MAIN_gui.ui_scalefactor + o_temp.transform.position.x - (o_temp.GetComponent<RectTransform>().rect.width / 2) * MAIN_gui.ui_scalefactor;
                float tP_y = o_temp.transform.position.y - (o_temp.GetComponent<RectTransform>().rect.height / 2) * MAIN_gui.ui_scalefactor;
                float bP_y = (o_temp.GetComponent<RectTransform>().rect.height) * MAIN_gui.ui_scalefactor + o_temp.transform.position.y - (o_temp.GetComponent<RectTransform>().rect.height / 2) * MAIN_gui.ui_scalefactor;

                //Check if mouse is over module list_entries
                if (mPosition.x >= lP_x)
                {
                    if (mPosition.x <= rP_x)
                    {
                        if (mPosition.y >= tP_y)
                        {
                            if (mPosition.y <= bP_y)
                            {
                                temp_return_module_id = o_temp.GetComponent<list_garage_item>().MODULE_id;
                                temp_return_slot_id = o_temp.GetComponent<list_garage_item>().MODULE_slot_id;
                                is_mouse_over_item = true;
                                // Rows that overlap resolve to the earliest child, because the
                                // loop stops at the first hit.
                                break;
                            }
                        }
                    }
                }
            }
        }


        string return_text = temp_return_slot_id.ToString() + ";" + temp_return_module_id.ToString();

        if (is_mouse_over_item)
        {
            return return_text;
        }
        else {
            return "-1;-1";
        }
    }

    //Mouse over measurements for UI slot type
    public string checkMouseOverUISlotType()
    {
        // get mouse position
        Vector2 mPosition = Input.mousePosition;

        bool is_mouse_over_item = false;
        string return_text = "";

        //Check over list_garage_items
        foreach (Transform child in list_garage_content_box.transform)
        {
            GameObject o_temp = child.gameObject;
            if (o_temp != null && o_temp.activeSelf)
            {

                //Edges of target box
                float lP_x = o_temp.transform.position.x - (o_temp.GetComponent<RectTransform>().rect.width / 2) * MAIN_gui.ui_scalefactor;
                float rP_x = (o_temp.GetComponent<RectTransform>().rect.width) * MAIN_gui.ui_scalefactor + o_temp.transform.position.x - (o_temp.GetComponent<RectTransform>().rect.width / 2) * MAIN_gui.ui_scalefactor;
                float tP_y = o_temp.transform.position.y - (o_temp.GetComponent<RectTransform>().rect.height / 2) * MAIN_gui.ui_scalefactor;
                float bP_y = (o_temp.GetComponent<RectTransform>().rect.height) * MAIN_gui.ui_scalefactor + o_temp.transform.position.y - (o_temp.GetComponent<RectTransform>().rect.height / 2) * MAIN_gui.ui_scalefactor;

                //Check if mouse is over module list_entries
                if (mPosition.x >= lP_x)
                {
                    if (mPosition.x <= rP_x)
                    {
                        if (mPosition.y >= tP_y)
                        {
                            if (mPosition.y <= bP_y)
                            {
                                return_text = o_temp.GetComponent<list_garage_item>().MODULE_name;
                                //Overide description
                                if (return_text == "ACTIVE SLOT")
                                {
                                    return_text = "Active Module";
                                }
                                else if (return_text == "PASSIVE SLOT")
                                {
                                    return_text = "Passive Module";
                                }
                                else {
                                    return_text = o_temp.GetComponent<list_garage_item>().MODULE_type;
                                }
                                is_mouse_over_item = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (is_mouse_over_item)
        {
            return return_text;
        }
        else {
            return "";
        }
    }

    /// <summary>
    /// Shows the panel fully transparent and starts DoFade. Alpha is reset here, so calling FadeIn
    /// again during a fade restarts from 0 and starts a second coroutine.
    /// </summary>
    public void FadeIn() {
        this.gameObject.SetActive(true);
        this.alpha_fade = 0;
        StartCoroutine(DoFade());
    }

    /// <summary>
    /// Raises alpha by 2.5 per second of frame time, so a full fade takes about 0.4 s whatever the
    /// frame rate. The object needs a CanvasGroup, which is read once at the start.
    /// </summary>
    IEnumerator DoFade() {
        CanvasGroup canvasGroup = this.GetComponent<CanvasGroup>();
        while (this.alpha_fade < 1f)
        {
            this.alpha_fade += Time.deltaTime * 2.5f;
            canvasGroup.alpha = Mathf.Clamp(this.alpha_fade, 0f, 1f);
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Hides every row's highlight. For rows typed "Active Module", it also restores turret
    /// material 0 on the module, which needs MODULE_gameobject to be set and to carry
    /// meshCombineTurrets.
    /// </summary>
    public void resetHighlights() {
        //Reset Highlights
        foreach (Transform child in list_garage_content_box.transform)
        {
            child.gameObject.GetComponent<list_garage_item>().garage_item_highlight.SetActive(false);
            if (child.gameObject.GetComponent<list_garage_item>().MODULE_type == "Active Module") {
                child.gameObject.GetComponent<list_garage_item>().MODULE_gameobject.GetComponent<meshCombineTurrets>().swapMaterial(0);
            }
        }
    }


        
}
