/*
 * Builds one ship row in the hangar list and drives the shared hangar boxes when that row is
 * hovered, left or clicked. Start finds the scene object "panel_hangar" and copies its mouseover,
 * log, buy and sell box references, which every row shares. It then loads the row's icons, works
 * out the buy price and fills the row's labels from the HSHIP_ fields, so those fields must be set
 * before Start runs. mouseRollOver fills the mouseover box with this ship's stats, each compared
 * against the player's current ship. clickShipItemButton reuses mouseRollOver to show this ship
 * and then fills the buy dialog with its name and price. While the buy or sell dialog is open,
 * hovering and leaving rows do not change the boxes.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class list_hangar_script : MonoBehaviour
{
    public GameObject HANGAR_gameobject;
    /// <summary>
    /// Start overwrites this with the result of GameObject.Find, so any value set in the Inspector
    /// is replaced.
    /// </summary>
    public GameObject PANEL_hangar;
    /// <summary>
    /// Start copies this and the next three references from the PANEL_hangar component. All rows
    /// therefore point at the same shared boxes.
    /// </summary>
    public GameObject hangar_mouseover_box;
    public GameObject hangar_log_box;
    public GameObject hangar_buy_ship;
    public GameObject hangar_sell_ship;

    /// <summary>
    /// Row labels. Start writes them once and nothing in this class updates them later.
    /// </summary>
    public Text var_name;
    public Text var_class;
    public Text var_type;
    public Text var_price;
    public Text var_level;

    
    /// <summary>
    /// The base name of the ship's files. Start appends ".png" to load the row icon. The same name
    /// is passed as is to the 3D carousel and to the buy dialog's SHIP_filename.
    /// </summary>
    public string HSHIP_icon_filename;
    /// <summary>
    /// Unlike the icon name, this one is passed to loadIcon without an added extension, so it must
    /// already include one.
    /// </summary>
    public string HSHIP_manufacturer_filename;
    /// <summary>
    /// Paired with HSHIP_class in checkForShipOperationSkill. It also appears as the required level
    /// in the missing-skill message.
    /// </summary>
    public int HSHIP_skilllevel = 0;
    public int HSHIP_id = 0;
    public string HSHIP_name; // variable for item string data
    public string HSHIP_type; // variable for item string data
    public string HSHIP_class; // variable for item string data
    /// <summary>
    /// These base values are the proposed ship's stats. mouseRollOver subtracts the current ship's
    /// matching SHIP values from them to build the coloured difference shown after each stat.
    /// </summary>
    public float HSHIP_base_shield = 0;
    public float HSHIP_base_armor = 0;
    public float HSHIP_base_energy = 0;
    public float HSHIP_base_cargo = 0;
    public float HSHIP_base_speed = 0; // variable for item float data  
    public float HSHIP_base_thrust = 0;
    public float HSHIP_base_mass = 0;
    public float HSHIP_base_turn = 0; // variable for item float data  
    public float HSHIP_collider_x = 0;
    public float HSHIP_collider_y = 0;
    public float HSHIP_collider_z = 0;
    public int HSHIP_passive_slots = 0; // variable for item integer data  
    public int HSHIP_active_slots = 0;
    public float HSHIP_base_lifesupport = 0;
    public float HSHIP_base_engine_burn = 0;
    public float HSHIP_base_recharge = 0;
    public float HSHIP_base_scan_speed = 0; // variable for item float data  
    public int HSHIP_base_scan_max_targets = 0; // variable for item integer data  
    public float HSHIP_base_scan_pulsespeed = 0;
    public float HSHIP_base_scan_pulserange = 0;
    /// <summary>
    /// Start combines this value with the price modifier and the global sandbox buy modifier. The
    /// result is stored in HSHIP_price.
    /// </summary>
    public float HSHIP_base_price = 0;
    public float HSHIP_price_modifier = 0;
    public string HSHIP_description; // variable for item string data
    /// <summary>
    /// A comma-separated list of "name#fraction" entries, for example "Shield#0.15,Speed#-0.1".
    /// mouseRollOver turns each entry into a bonus or penalty line.
    /// </summary>
    public string HSHIP_specials; // variable for item string data
    public RawImage HSHIP_img_icon;
    public RawImage HSHIP_img_manufacturer;
    public RawImage HSHIP_img_state;
    /// <summary>
    /// Stays 0 until Start computes it. The buy dialog and the mouseover box read this computed
    /// value and not the base price.
    /// </summary>
    public float HSHIP_price = 0;
    public float HSHIP_base_drones = 0;
    public float HSHIP_base_impact_res = 0;
    public float HSHIP_base_energy_res = 0;
    public float HSHIP_base_explosive_res = 0;
    /// <summary>
    /// Shown in the mouseover box's SHIP_location text.
    /// </summary>
    public string HSHIP_temp_hangar_faction_bonus;

    /// <summary>
    /// The list container that mouseScroll moves sideways.
    /// </summary>
    public GameObject list_hangar_content_box;


    /// <summary>
    /// Requires an active scene object named "panel_hangar" that carries a PANEL_hangar component.
    /// Otherwise Find yields null and the next line throws.
    /// </summary>
    void Start()
    {
        PANEL_hangar = GameObject.Find("panel_hangar");
        hangar_mouseover_box = PANEL_hangar.GetComponent<PANEL_hangar>().hangar_mouseover_box;
        hangar_log_box = PANEL_hangar.GetComponent<PANEL_hangar>().hangar_log_box;
        hangar_buy_ship = PANEL_hangar.GetComponent<PANEL_hangar>().hangar_buy_ship;
        hangar_sell_ship = PANEL_hangar.GetComponent<PANEL_hangar>().hangar_sell_ship;

        //---set list item icons---
        //get item icon

        HSHIP_img_icon.texture = loadIcon(HSHIP_icon_filename+".png");

        //get manufacturer icon
        HSHIP_img_manufacturer.texture = loadIcon(HSHIP_manufacturer_filename);

        //calculate buy price from multiplier
        HSHIP_price = HSHIP_base_price * (HSHIP_price_modifier +  GlobalVars.SANDBOX_economy_buy_ship_mod);

        // HSHIP_price was just computed as base × (modifier + global mod). For example, 100000 ×
        // (1.0 + 0.2) = 120000.
        var_name.text = HSHIP_name;
        var_class.text = HSHIP_class;
        var_type.text = HSHIP_type;
        // "n0" rounds to whole units and adds the culture's group separators, so 120000 shows as
        // "120,000" in an English culture.
        var_price.text = HSHIP_price.ToString("n0");
        var_level.text = HSHIP_skilllevel.ToString();


    }

    /// <summary>
    /// Runs every frame after Update. It finds the direct child "btn_action" again and repaints it
    /// with the current UI colour option, so a colour change applies at once. The child must exist
    /// with exactly that name, or this throws every frame.
    /// </summary>
    void LateUpdate()
    {
        gameObject.transform.Find("btn_action").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

    /// <summary>
    /// Builds the path under Application.dataPath + "/MOD/ships/". It returns a new texture on each
    /// call, including when the file is missing.
    /// </summary>
    public Texture2D loadIcon(string filename)
    {
        //load image
        string ship_icon_path = Application.dataPath + "/MOD/ships/" + filename;
        Texture2D text_ship_icon;

        // This small 2×2 RGB24 texture without mipmaps is returned unchanged if no file is found.
        // When a file is found, LoadImage replaces its size.
        text_ship_icon = new Texture2D(2, 2, TextureFormat.RGB24, false);

        // A missing file is not an error. The caller just gets the placeholder texture.
        if (File.Exists(ship_icon_path))
        {
            byte[] fileData = File.ReadAllBytes(ship_icon_path);
            // The bool result of LoadImage is not checked.
            text_ship_icon.LoadImage(fileData); //..this will auto-resize the texture dimensions.
        }

        return text_ship_icon;

    }

    //---config ship purchase---

    public void clickShipItemButton()
    {
        // Plays a GUI sound through the MAIN_gui singleton. mouseRollOver, called next, plays its
        // own sound too.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(10);

        // The buy box is hidden first so that mouseRollOver's guard, which needs both dialogs
        // closed, lets it refill the mouseover box with this ship. Without this, clicking another
        // row while the dialog is open would leave the old ship's stats beside the new purchase.
        hangar_buy_ship.SetActive(false);
        mouseRollOver();
        // Reopened after the mouseover box is refreshed. From this point hovering other rows no
        // longer changes the box.
        hangar_buy_ship.SetActive(true);
        // Gives the dialog a reference back to this row's GameObject.
        hangar_buy_ship.GetComponent<hangar_buy_ship>().list_ship_item = gameObject;
        hangar_buy_ship.GetComponent<hangar_buy_ship>().SHIP_name = HSHIP_name;
        // The price goes to the dialog both as the formatted string and as the raw float.
        hangar_buy_ship.GetComponent<hangar_buy_ship>().SHIP_price = HSHIP_price.ToString("n0");
        hangar_buy_ship.GetComponent<hangar_buy_ship>().var_price.text = HSHIP_price.ToString("n0");
        hangar_buy_ship.GetComponent<hangar_buy_ship>().SHIP_price_float = HSHIP_price;
        hangar_buy_ship.GetComponent<hangar_buy_ship>().SHIP_filename = HSHIP_icon_filename;

        // Either branch only changes the dialog's wording. The text in the else branch offers the
        // purchase anyway when the skill check fails.
        if (PANEL_hangar.GetComponent<PANEL_hangar>().checkForShipOperationSkill(HSHIP_class, HSHIP_skilllevel))
        {
            hangar_buy_ship.GetComponent<hangar_buy_ship>().confirm_text.text = "<color='cyan'><size='20'>CONFIRM PURCHASE</size></color>";
        }
        else
        {
            hangar_buy_ship.GetComponent<hangar_buy_ship>().confirm_text.text = "<color='orange'><size='15'>You do not have the required Skill to pilot this ship.\nPURCHASE ANYWAY?</size></color>";
        }
    }
    

    //---activate item data---
    public void mouseRollOver()
    {

        // The sound plays on every hover, even when the guard below blocks the update.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
        // While either dialog is open, the mouseover box keeps showing the ship that dialog is
        // about.
        if (!hangar_buy_ship.activeSelf && !hangar_sell_ship.activeSelf)
        {
            // The log box and the mouseover box share the same space. Hover swaps them, and
            // mouseRollOut swaps them back.
            hangar_log_box.SetActive(false);
            hangar_mouseover_box.SetActive(true);

            hangar_mouseover_box.GetComponent<hangar_mouse_over>().HSHIP_id = HSHIP_id;
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_name.text = HSHIP_name;
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_type.text = HSHIP_type;
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_class.text = HSHIP_class;

            // Overwritten by each stat block below before it is used.
            string compare_color = "white";

            // Every stat block follows this pattern: the difference is proposed minus current, a
            // gain is lime, a loss is red, and equal is white. For example, shield 500 against a
            // current 350 gives 150 in lime. The comparison reads the SHIP component on
            // GlobalGUIVars.SHIP_gameobject, which must be set.
            float calc_1 = HSHIP_base_shield - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_shield; //reflects shield gain or loss from current to proposed ship choice

            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }

            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_shield.text = HSHIP_base_shield.ToString("F0");
            // The difference is appended only when it is not exactly zero. Since "F0" prints no
            // plus sign, the text reads "500  150" and the colour alone shows the direction. A
            // difference of 0.3 is still appended and prints as "0" in lime.
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_shield.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_shield.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            calc_1 = HSHIP_base_armor - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_armor;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_armor.text = HSHIP_base_armor.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_armor.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_armor.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }


            calc_1 = HSHIP_base_energy - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_energy;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_energy.text = HSHIP_base_energy.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_energy.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_energy.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            calc_1 = HSHIP_base_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_cargo;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_cargo.text = HSHIP_base_cargo.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_cargo.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_cargo.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            calc_1 = HSHIP_base_thrust - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_thrust;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            // Thrust, turn, engine burn, recharge, scan speed and the resistances use a text label
            // and two decimals. The other stats use whole numbers.
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_thrust.text = "Thrust \n" + HSHIP_base_thrust.ToString("F2");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_thrust.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_thrust.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F2") + "</size></color>";
            }

            // The colours are inverted here because a heavier ship counts as worse. Mass 1200
            // against 1000 gives +200 in red.
            calc_1 = HSHIP_base_mass - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_mass;
            if (calc_1 > 0)
            {
                compare_color = "red";
            }
            else if (calc_1 < 0)
            {
                compare_color = "lime";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_mass.text = "Mass \n" + HSHIP_base_mass.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_mass.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_mass.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            calc_1 = HSHIP_base_turn - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_turn;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_turn.text = "Turn Speed \n" + HSHIP_base_turn.ToString("F2");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_turn.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_turn.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F2") + "</size></color>";
            }

            // Both slot counts are ints. Their difference is stored in the float calc_1, so the
            // same formatting applies.
            calc_1 = HSHIP_passive_slots - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_passive_slots;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_passive_slots.text = HSHIP_passive_slots.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_passive_slots.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_passive_slots.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            calc_1 = HSHIP_active_slots - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_slots;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_active_slots.text = HSHIP_active_slots.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_active_slots.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_active_slots.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            calc_1 = HSHIP_base_lifesupport - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_lifesupport;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_lifesupport.text = HSHIP_base_lifesupport.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_lifesupport.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_lifesupport.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            // The colours are inverted here too: a higher engine burn shows red and a lower one
            // lime.
            calc_1 = HSHIP_base_engine_burn - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_engine_burn;
            if (calc_1 > 0)
            {
                compare_color = "red";
            }
            else if (calc_1 < 0)
            {
                compare_color = "lime";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_engine_burn.text = "Engine Burn \n" + HSHIP_base_engine_burn.ToString("F2");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_engine_burn.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_engine_burn.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F2") + "</size></color>";
            }

            calc_1 = HSHIP_base_recharge - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_recharge;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_recharge.text = "Recharge \n" + HSHIP_base_recharge.ToString("F2");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_recharge.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_recharge.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F2") + "</size></color>";
            }

            // The current ship's field for this stat is SHIP_scan_max_targets, without the "base"
            // prefix the other stats use.
            calc_1 = HSHIP_base_scan_max_targets - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scan_max_targets;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_max_targets.text = "Max Targets \n" + HSHIP_base_scan_max_targets.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_max_targets.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_max_targets.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            // The scan pulse range is what appears under "Scan Range".
            calc_1 = HSHIP_base_scan_pulserange - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_scan_pulserange;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_scan_range.text = "Scan Range \n" + HSHIP_base_scan_pulserange.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_scan_range.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_scan_range.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            calc_1 = HSHIP_base_scan_speed - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_scan_speed;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_scan_speed.text = "Scan Speed \n" + HSHIP_base_scan_speed.ToString("F2");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_scan_speed.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_scan_speed.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F2") + "</size></color>";
            }

            calc_1 = HSHIP_base_drones - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_drones;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_drones.text = "Drones \n" + HSHIP_base_drones.ToString("F0");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_drones.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_drones.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F0") + "</size></color>";
            }

            calc_1 = HSHIP_base_impact_res - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_impact_resistance;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_impact_res.text = "Impact Res. \n" + HSHIP_base_impact_res.ToString("F2");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_impact_res.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_impact_res.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F2") + "</size></color>";
            }

            calc_1 = HSHIP_base_explosive_res - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_explosive_resistance;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_explosive_res.text = "Explosive Res. \n" + HSHIP_base_explosive_res.ToString("F2");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_explosive_res.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_explosive_res.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F2") + "</size></color>";
            }

            calc_1 = HSHIP_base_energy_res - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_energy_resistance;
            if (calc_1 > 0)
            {
                compare_color = "lime";
            }
            else if (calc_1 < 0)
            {
                compare_color = "red";
            }
            else
            {
                compare_color = "white";
            }
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_energy_res.text = "Energy Res. \n" + HSHIP_base_energy_res.ToString("F2");
            if (calc_1 > 0 || calc_1 < 0)
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_energy_res.text = hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_energy_res.text + "  <color='" + compare_color + "'><size='16'>" + calc_1.ToString("F2") + "</size></color>";
            }

            // The mouseover box reuses the textures Start loaded, so hovering does not read the
            // icon files again.
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_price.text = HSHIP_price.ToString("n0");
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_description.text = HSHIP_description;
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_img_icon.texture = HSHIP_img_icon.texture;
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_img_manufacturer.texture = HSHIP_img_manufacturer.texture;

            // Cleared here. It is filled again after the specials are parsed below.
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_specials.text = "";
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_location.text = HSHIP_temp_hangar_faction_bonus;

            //load 3d ship preview
            SHIPYARD_carousel.GO.GetComponent<SHIPYARD_carousel>().loadCarouselShip(HSHIP_icon_filename);
            

            //parse specials
            string temp_var = "";
            // A null or empty specials string shows the grey "no specials" line. Otherwise each
            // entry must contain a '#' followed by a number that float.Parse can read in the
            // current culture.
            if(HSHIP_specials != "" && HSHIP_specials != null)
            {
                string[] temp_specials = HSHIP_specials.Split(',');
                foreach (string special in temp_specials)
                {
                    string[] special_array = special.Split('#');

                    // The fraction is turned into a percentage. "Shield#0.15" becomes a green
                    // "Shield bonus %15" line, and "Speed#-0.1" becomes a red "Speed penalty %10"
                    // line. A value of exactly zero takes the penalty branch.
                    if (float.Parse(special_array[1]) > 0)
                    {
                        temp_var = temp_var + "<color='green'>" + special_array[0] + " bonus %" + (float.Parse(special_array[1]) * 100).ToString("F0") + "</color>\n";
                    }
                    else
                    {
                        temp_var = temp_var + "<color='red'>" + special_array[0] + " penalty %" + (float.Parse(special_array[1])*-100).ToString("F0") + "</color>\n";
                    }
                }
            }
            else
            {
                temp_var = "<color='grey'>This ship has no specials.</color>\n";
            }
            

            // Each line ends with "\n", so the text ends with a trailing newline.
            hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_specials.text = temp_var;

            // The empty branch keeps the ship's own description. When the skill check fails, the
            // description is replaced, for example with "...train the 'Frigate Ship Operation' to
            // level 3...".
            if (PANEL_hangar.GetComponent<PANEL_hangar>().checkForShipOperationSkill(HSHIP_class, HSHIP_skilllevel))
            {

            } else
            {
                hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_description.text = "You do not have the required skills to pilot this " + HSHIP_class + ". You need to train the '" + HSHIP_class + " Ship Operation' to level " + HSHIP_skilllevel.ToString() + " before attempting to pilot this vehicle.";
            }



        }

    }

    /// <summary>
    /// Uses the same guard as mouseRollOver, so the mouseover box stays visible while a buy or sell
    /// dialog is open.
    /// </summary>
    public void mouseRollOut()
    {
        if (!hangar_buy_ship.activeSelf && !hangar_sell_ship.activeSelf)
        {
            hangar_mouseover_box.SetActive(false);
            hangar_log_box.SetActive(true);
        }

    }

//---list scroll function---
    public void mouseScroll()
    {
        // Reading the position into a Vector2 drops z. The line below writes z as 1.
        Vector2 temp_pos = list_hangar_content_box.transform.position;
        // The wheel delta is multiplied by -50 and by the sensitivity option, and moves the list
        // along x. For example, a delta of 0.1 at sensitivity 1 gives -5, which moves the content
        // left.
        float calc_var = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -50);
        list_hangar_content_box.transform.position = new Vector3(temp_pos.x + calc_var, temp_pos.y, 1);
    }
}
