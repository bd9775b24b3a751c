/*
 * Runs a station shipyard panel: it reads semicolon-separated text files (the station file, the
 * save's player_data.txt and one definition file per ship) and turns each matching SHIP record
 * into a row in a shared scrolling content box, and it also keeps a shipyard transaction log. The
 * market path goes clickShipyardMode → loadHangarFromStation → updateMarket → populateMarketList.
 * The dock path goes loadDockFromStation or loadRemoteShips → updateDock → populateDockList. Both
 * coroutines use the private HSHIP_ fields as per-ship scratch space, share the ListShips handle,
 * SORT_type and the same content box, and adjust the shown numbers by the player's faction score
 * at the current station.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;

/// <summary>
/// Needs a CanvasGroup on the same GameObject for DoFade, and every Inspector reference below must
/// be assigned, because none of them is checked for null before use.
/// </summary>
public class PANEL_hangar : MonoBehaviour {
	
	/// <summary>
	/// Parent transform for the rows of both list modes; the market and dock lists replace each
	/// other here, since each refresh destroys every child first.
	/// </summary>
	public GameObject list_hangar_content_box;
	/// <summary>
	/// Row prefab for market mode; it must carry a list_hangar_script component, which
	/// populateMarketList fills field by field.
	/// </summary>
	public GameObject list_hangar_item;
	/// <summary>
	/// Row prefab for dock mode; it must carry a list_dock_script component, which populateDockList
	/// fills, including the computed move cost and the mode string.
	/// </summary>
	public GameObject list_dock_item;
	/// <summary>
	/// Detail box; every list refresh hides it and shows the log box in its place.
	/// </summary>
	public GameObject hangar_mouseover_box;
	public GameObject hangar_log_box;
	/// <summary>
	/// The buy, sell and activate sub-panels are all hidden whenever the panel opens or the dock
	/// list is rebuilt, so a stale selection never stays on screen.
	/// </summary>
	public GameObject hangar_buy_ship;
	public GameObject hangar_sell_ship;
	public GameObject hangar_activate_ship;
	/// <summary>
	/// Skybox material whose _Tint is set to UI color 2 each time openHanger runs.
	/// </summary>
	public Material skybox_material;
	public Text var_credits;
	public Text TXT_showing;
    public Text TXT_hangar_log;
    /// <summary>
    /// Snapshot of the player's credits, taken only once in Start.
    /// </summary>
    public double show_credits;
    /// <summary>
    /// Raw station-file lines whose first field is SHIP; populateMarketList reads field 2 as the
    /// price modifier and field 3 as a file name under MOD/ships.
    /// </summary>
    public List<string> SHIP_inventory = new List<string>();
    /// <summary>
    /// Raw player_data.txt SHIP lines; field 1 is a path relative to Application.dataPath, field 2
    /// is compared with "True" and field 4 with the current station file name.
    /// </summary>
    public List<string> DOCK_inventory = new List<string>();
	/// <summary>
	/// Type filter for both lists: "ALL" shows every ship, any other value shows only ships whose
	/// SHIP_type matches it exactly; only loadHangarFromStation resets it to "ALL".
	/// </summary>
	public string SORT_type;
	/// <summary>
	/// Rows created by the latest population run; written per row and used in the status text.
	/// </summary>
	public int current_item_count;
    public Text TXT_log_1;
	public Text TXT_log_2;
    public Text TXT_log_3;
    public Text TXT_log_4;
    /// <summary>
    /// Handle of the running list coroutine, so that a new refresh can stop a half-built list
    /// before it starts filling the cleared box.
    /// </summary>
    public Coroutine ListShips;
    public ScrollRect ship_scroll;
    public int SHIP_scroll_id;

    //temp variables
    public string HSHIP_icon_filename;
    /// <summary>
    /// Scratch fields shared by both coroutines: each ship file overwrites only the keys it
    /// contains, so any key missing from a file keeps the value read from the ship before it.
    /// </summary>
    private string HSHIP_manufacturer_filename;
    private int HSHIP_skilllevel;
    private int HSHIP_id;
	private string HSHIP_name;
	private string HSHIP_type;
	private string HSHIP_class;
	private float HSHIP_base_shield;
    private float HSHIP_base_armor;
	private float HSHIP_base_energy;
	private float HSHIP_base_cargo;
	private float HSHIP_base_speed;
	private float HSHIP_base_thrust;
	private float HSHIP_base_mass;
	private float HSHIP_base_turn;
	private float HSHIP_collider_x;
    private float HSHIP_collider_y;
    private float HSHIP_collider_z;
	private int HSHIP_passive_slots;
    private int HSHIP_active_slots;
    private float HSHIP_base_lifesupport;
	private float HSHIP_base_engine_burn;
	private float HSHIP_base_recharge;
	private float HSHIP_base_scan_speed;
    private int HSHIP_base_scan_max_targets;
	private float HSHIP_base_scan_pulsespeed;
	private float HSHIP_base_scan_pulserange;
	private float HSHIP_base_price;
    /// <summary>
    /// Market price modifier for the current ship, taken from the station line and then lowered by
    /// the sector engineering level.
    /// </summary>
    private float HSHIP_price_modifier;
    private string HSHIP_description;
	private string HSHIP_specials;
    private float HSHIP_base_drones;
    private float HSHIP_impact_resistance;
    private float HSHIP_energy_resistance;
    private float HSHIP_explosive_resistance;
    private Color HSHIP_material_color_a;
    private Color HSHIP_material_color_b;
    private string HSHIP_material_tex_a;
    private string HSHIP_material_tex_b;
    /// <summary>
    /// Running total for the dock move cost: it starts at 10000 for each ship and then grows by the
    /// value of that ship's cargo.
    /// </summary>
    private float HSHIP_move_cost;
    /// <summary>
    /// Fade progress; it can go past 1 inside DoFade, but only the clamped value reaches the
    /// CanvasGroup.
    /// </summary>
    public float alpha_fade;
    //graphics colors
    public Image MAIN_image_header;
    public Image MAIN_image_titlebar;
    public Image MAIN_image_background;
    public Image MAIN_btn_image1;
    public Image MAIN_btn_image2;
    public bool is_switching_ships = false;



/// <summary>
/// When a station file exists at start-up, the detail box is hidden and the log box shown, so the
/// panel opens on the log view.
/// </summary>
void Start () {
        is_switching_ships = false;
        if (File.Exists(GlobalVars.PLAYER_STATION_fullpath_filename))
        {
		    hangar_mouseover_box.SetActive(false);
		    hangar_log_box.SetActive(true);
        }
        // A single copy of the credits taken here; later changes to GlobalVars.PLAYER_credits are
        // not picked up by this field.
        show_credits = GlobalVars.PLAYER_credits;
	}
	
    //========================================================
    void LateUpdate()
    {
        //check if color change - turn on/off big batch graphics update required
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        // Runs each frame after Update; every image is written only when its color differs from
        // the global option, so a change in the options takes effect on the next frame without a
        // full refresh.
        if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) { MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) { MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }
        if (MAIN_btn_image1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_btn_image1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        if (MAIN_btn_image2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_btn_image2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
    }

    //================================================
    //LOGIC COMMANDS
    //================================================
    public void openHanger()
    {
        // Shows the panel in its base state, with only the log box visible, and reloads the log
        // from disk so that entries from earlier trades are shown.
        gameObject.SetActive(true);
        hangar_buy_ship.SetActive(false);
        hangar_sell_ship.SetActive(false);
        hangar_mouseover_box.SetActive(false);
        hangar_activate_ship.SetActive(false);
        hangar_log_box.SetActive(true);
        loadHangarLog();
        // The skybox tint follows UI color 2, the same color used for the panel background.
        skybox_material.SetColor("_Tint", GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2);
    }

    /// <summary>
    /// Entry point for the mode buttons: "market" lists ships for sale, "dock" lists the player's
    /// ships here, and "remote" lists ships parked elsewhere; any other string only plays the
    /// sound.
    /// </summary>
    public void clickShipyardMode(string mode)
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(20);
        if (mode == "market")
        {
            loadHangarFromStation();
        }
        if (mode == "dock")
        {
            loadDockFromStation();
        }
        if (mode == "remote")
        {
            loadRemoteShips();
        }
    }

    /// <summary>
    /// Reads the station file in full each time it is called, so the market always reflects the
    /// current file contents; it also resets the type filter to "ALL".
    /// </summary>
    public void loadHangarFromStation()
    {
        //clear inventory
        SHIP_inventory.Clear();
        // File.ReadAllLines throws if the station file is missing, unlike Start, which checks
        // whether the file exists first.
        string path_station_file = GlobalVars.PLAYER_STATION_fullpath_filename;
        string[] lines = System.IO.File.ReadAllLines(path_station_file);
        SORT_type = "ALL";
        int i = 0;
        foreach (string LINE in lines)
        {
            // The index i always points at the same line as LINE, so lines[i] is that line; a line
            // without any ';' still splits to one field and is skipped.
            if (LINE.Split(';')[0] == "SHIP") { SHIP_inventory.Add(lines[i]); }
            i++;
        }
        updateMarket();
    }

    /// <summary>
    /// Clears the current rows and restarts the market coroutine; Destroy only takes effect at the
    /// end of the frame, so the old rows vanish as the new list begins.
    /// </summary>
    public void updateMarket()
    {
        hangar_activate_ship.SetActive(false);
        hangar_mouseover_box.SetActive(false);
        hangar_log_box.SetActive(true);
        //clear list
        foreach (Transform child in list_hangar_content_box.transform) { Destroy(child.gameObject); }
        // Without this stop, two coroutines could add rows to the same box at the same time and
        // both would write to the shared HSHIP_ fields.
        if (ListShips != null) { StopCoroutine(ListShips); }
        ListShips = StartCoroutine(this.populateMarketList());
    }

    /// <summary>
    /// Builds one market row per station SHIP line whose ship file exists and whose type passes
    /// SORT_type, yielding between rows so the list fills in over time.
    /// </summary>
    IEnumerator populateMarketList()
    {
        int counter = 0;
        // Stays as the status text only when no row gets created; each new row replaces it with a
        // loading count.
        TXT_showing.text = "No ships to display.";


        foreach (string ID in SHIP_inventory)
        {
            string[] item_param = ID.Split(';');

            //reset modifiers
            HSHIP_price_modifier = float.Parse(item_param[2]);
            //variable value adjusted by sector engineering level - hard limits
            HSHIP_price_modifier -= HSHIP_price_modifier * (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SEClvl * 0.09f);
            // For example, a modifier of 1.0 with sector engineering level 2 gives 1.0 − 1.0 ×
            // 0.18 = 0.82; level 11 would give 0.01, which the clamp raises to 0.1.
            HSHIP_price_modifier = Mathf.Clamp(HSHIP_price_modifier, 0.1f, 2.5f);
            HSHIP_specials = "";
            //Read SHIP informaiton from file
            string hangar_file = item_param[3];
            // Ship definitions come from the MOD/ships folder under Application.dataPath, named by
            // field 3 of the station line.
            string fullpath_file = Application.dataPath + "/MOD/ships/" + hangar_file;
            // A station line whose ship file is missing creates no row and is not counted.
            if (File.Exists(fullpath_file))
            {
                string[] lines = System.IO.File.ReadAllLines(fullpath_file);
                foreach (string LINE in lines)
                {
                    // Each line is a key followed by values; a malformed number makes Parse throw,
                    // which ends the coroutine and leaves a partly built list.
                    string[] tokens = LINE.Split(';');
                    if (tokens[0] == "SHIP_skill_level") { HSHIP_skilllevel = int.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_id") { HSHIP_id = int.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_filename") { HSHIP_icon_filename = tokens[1]; }
                    if (tokens[0] == "SHIP_manufacturer_icon") { HSHIP_manufacturer_filename = tokens[1]; }
                    if (tokens[0] == "SHIP_name") { HSHIP_name = tokens[1]; }
                    if (tokens[0] == "SHIP_type") { HSHIP_type = tokens[1]; }
                    if (tokens[0] == "SHIP_class") { HSHIP_class = tokens[1]; }
                    if (tokens[0] == "SHIP_base_shield") { HSHIP_base_shield = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_armor") { HSHIP_base_armor = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_energy") { HSHIP_base_energy = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_cargo") { HSHIP_base_cargo = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_speed") { HSHIP_base_speed = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_thrust") { HSHIP_base_thrust = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_mass") { HSHIP_base_mass = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_turn") { HSHIP_base_turn = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_collider_x") { HSHIP_collider_x = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_collider_y") { HSHIP_collider_y = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_collider_z") { HSHIP_collider_z = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_active_slots") { HSHIP_active_slots = int.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_passive_slots") { HSHIP_passive_slots = int.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_lifesupport") { HSHIP_base_lifesupport = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_engine_burn") { HSHIP_base_engine_burn = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_recharge") { HSHIP_base_recharge = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_scan_speed") { HSHIP_base_scan_speed = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_scan_max_targets") { HSHIP_base_scan_max_targets = int.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_scan_pulsespeed") { HSHIP_base_scan_pulsespeed = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_scan_pulserange") { HSHIP_base_scan_pulserange = float.Parse( tokens[1]); }
                    if (tokens[0] == "SHIP_base_price") { HSHIP_base_price = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_description") { HSHIP_description = tokens[1]; }
                    if (tokens[0] == "SHIP_specials_raw") { HSHIP_specials = tokens[1]; }
                    if (tokens[0] == "SHIP_base_drones") { HSHIP_base_drones = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_impact_resistance") { HSHIP_impact_resistance = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_energy_resistance") { HSHIP_energy_resistance = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_explosive_resistance") { HSHIP_explosive_resistance = float.Parse(tokens[1]); }
                    // Color lines need four numbers after the key, read as RGBA in that order.
                    if (tokens[0] == "SHIP_material_color_a") { HSHIP_material_color_a = new Color(float.Parse(tokens[1]), float.Parse(tokens[2]), float.Parse(tokens[3]), float.Parse(tokens[4])); }
                    if (tokens[0] == "SHIP_material_color_b") { HSHIP_material_color_b = new Color(float.Parse(tokens[1]), float.Parse(tokens[2]), float.Parse(tokens[3]), float.Parse(tokens[4])); }
                    if (tokens[0] == "SHIP_material_tex_a") { HSHIP_material_tex_a = tokens[1]; }
                    if (tokens[0] == "SHIP_material_tex_b") { HSHIP_material_tex_b = tokens[1]; }
                }
                // The filter is checked only after the whole file has been read, because
                // HSHIP_type is among the values the file sets.
                if (SORT_type == "ALL" || HSHIP_type == SORT_type)
                {
                    //PLAYER FACTION BONUS
                    float factor = GlobalVars.PLAYER_station_faction_id > 0 ? Mathf.Clamp(GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore * 0.035f, -0.05f, 0.35f) : 0f;
                    // factor scales most bonuses and factor2 drones and slots; for example, a
                    // faction score of 5 gives factor 0.175 and factor2 2.5, a score of 12 clamps
                    // to 0.35 and 5, and a score of −3 gives −0.05 and 0.
                    float factor2 = GlobalVars.PLAYER_station_faction_id > 0 ? Mathf.Clamp(GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore * 0.5f, 0f, 5f) : 0f;
                    string F_color = "white";
                    string DATA_bonus = "<color='cyan'>Shipyard Faction Bonus:</color>\n";
                    int temp1_int = 0;
                    float temp5_1 = 0f;
                    float temp5_2 = 0f;
                    // Faction ids are 1-based while PLAYER_factions is 0-based, hence the id − 1
                    // index; with id 0 there is no faction line and both factors are 0.
                    if (GlobalVars.PLAYER_station_faction_id > 0)
                    {
                    DATA_bonus += "<color='" + F_color + "'>Rating: " + GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id - 1].FACTIONname + " </color>";
                    // The faction name is always printed in white; only the score turns green when
                    // above zero and red when zero or below.
                    if (GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore > 0) { F_color = "green"; }
                    else { F_color = "red"; }
                    DATA_bonus += "<color='" + F_color + "'>" + GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore.ToString() + "</color>\n";
                    }
                    //Terran Trust
                    if (GlobalVars.PLAYER_station_faction_id == 1 || GlobalVars.PLAYER_station_faction_id == 2 || GlobalVars.PLAYER_station_faction_id == 3) {
                        // Each faction group keeps the original values before changing them, so
                        // the bonus text reports the amount added rather than the new total.
                        temp1_int = HSHIP_base_scan_max_targets;
                        temp5_1 = HSHIP_base_recharge;
                        // For example, 3 max targets with factor 0.175 gives RoundToInt(0.525) =
                        // 1, so 4 targets are shown.
                        HSHIP_base_scan_max_targets += Mathf.RoundToInt(HSHIP_base_scan_max_targets * factor);
                        HSHIP_base_recharge += HSHIP_base_recharge * factor; 
                        DATA_bonus += "+" + Mathf.RoundToInt(temp1_int * factor).ToString() + " Max Targets\n+" + (temp5_1 * factor).ToString("F2") + " Recharge Bonus";
                    }
                    //Starbant
                    if (GlobalVars.PLAYER_station_faction_id == 4 || GlobalVars.PLAYER_station_faction_id == 5 || GlobalVars.PLAYER_station_faction_id == 6)
                    {
                        // Each group of three consecutive faction ids shares one bonus block; ids
                        // outside 1–18 get only the rating line.
                        temp5_1 = HSHIP_base_cargo;
                        temp5_2 = HSHIP_base_thrust;
                        HSHIP_base_cargo += HSHIP_base_cargo * factor;
                        HSHIP_base_thrust += HSHIP_base_thrust * factor;
                        DATA_bonus += "+" + (temp5_1 * factor).ToString("F1") + " Cargo Bonus\n+" + (temp5_2 * factor).ToString("F2") + " Thrust Bonus";
                    }
                    //Mecha Guild
                    if (GlobalVars.PLAYER_station_faction_id == 7 || GlobalVars.PLAYER_station_faction_id == 8 || GlobalVars.PLAYER_station_faction_id == 9)
                    {
                        temp5_1 = HSHIP_base_scan_speed;
                        temp5_2 = HSHIP_base_drones;
                        // Scan speed goes down by the factor share while drones go up by factor2;
                        // for example, 4 drones with factor2 2.5 gain 10.
                        HSHIP_base_scan_speed -= HSHIP_base_scan_speed * factor;
                        HSHIP_base_drones += HSHIP_base_drones * factor2;
                        DATA_bonus += "+" + (temp5_1 * factor).ToString("F1") + " Scan Speed Bonus\n+" + (temp5_2 * factor2).ToString("F0") + " Max Drone Bonus";
                    }
                    //Helios
                    if (GlobalVars.PLAYER_station_faction_id == 10 || GlobalVars.PLAYER_station_faction_id == 11 || GlobalVars.PLAYER_station_faction_id == 12)
                    {
                        temp5_1 = HSHIP_base_energy;
                        temp5_2 = HSHIP_base_mass;
                        HSHIP_base_energy += HSHIP_base_energy * factor;
                        // Energy rises and mass falls by the same factor; a negative factor
                        // reverses both changes.
                        HSHIP_base_mass -= HSHIP_base_mass * factor;
                        DATA_bonus += "+" + (temp5_1 * factor).ToString("F1") + " Energy Bonus\n-" + (temp5_2 * factor).ToString("F2") + " Mass Reduction";
                    }
                    //IND Empire
                    if (GlobalVars.PLAYER_station_faction_id == 13 || GlobalVars.PLAYER_station_faction_id == 14 || GlobalVars.PLAYER_station_faction_id == 15)
                    {
                        // Mathf.RoundToInt rounds halves to even, so factor2 of 2.5 adds 2 slots
                        // and 3.5 adds 4.
                        HSHIP_passive_slots += Mathf.RoundToInt(factor2);
                        DATA_bonus += "+" + Mathf.RoundToInt(factor2) + " Passive Slots";
                    }
                    //Minaxis
                    if (GlobalVars.PLAYER_station_faction_id == 16 || GlobalVars.PLAYER_station_faction_id == 17 || GlobalVars.PLAYER_station_faction_id == 18)
                    {
                        temp5_1 = HSHIP_base_shield;
                        temp5_2 = HSHIP_base_armor;
                        HSHIP_base_shield += HSHIP_base_shield * factor;
                        HSHIP_base_armor += HSHIP_base_armor * factor;
                        // Shield and armor both scale by factor, the only group here where two
                        // defence values move together.
                        DATA_bonus += "+" + (temp5_1 * factor).ToString("F1") + " Shield Bonus\n+" + (temp5_2 * factor).ToString("F2") + " Armor Bonus";
                    }
                    //INSTANTIATE
                    counter++;
                    // worldPositionStays false keeps the prefab's local layout under the content
                    // box instead of its world position.
                    GameObject ListItem = Instantiate(list_hangar_item) as GameObject;
                    ListItem.transform.SetParent(list_hangar_content_box.transform, false);
                    // Each value is copied into the row at this point, so the row keeps this
                    // ship's numbers after the shared fields are overwritten by the next ship.
                    ListItem.GetComponent<list_hangar_script>().list_hangar_content_box = list_hangar_content_box;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_icon_filename = HSHIP_icon_filename;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_manufacturer_filename = HSHIP_manufacturer_filename;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_skilllevel = HSHIP_skilllevel;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_id = HSHIP_id;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_name = HSHIP_name;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_type = HSHIP_type;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_class = HSHIP_class;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_shield = HSHIP_base_shield;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_armor = HSHIP_base_armor;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_energy = HSHIP_base_energy;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_cargo = HSHIP_base_cargo;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_speed = HSHIP_base_speed;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_thrust = HSHIP_base_thrust;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_mass = HSHIP_base_mass;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_turn = HSHIP_base_turn;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_collider_x = HSHIP_collider_x;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_collider_y = HSHIP_collider_y;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_collider_z = HSHIP_collider_z;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_active_slots = HSHIP_active_slots;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_passive_slots = HSHIP_passive_slots;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_lifesupport = HSHIP_base_lifesupport;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_engine_burn = HSHIP_base_engine_burn;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_recharge = HSHIP_base_recharge;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_scan_speed = HSHIP_base_scan_speed;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_scan_max_targets = HSHIP_base_scan_max_targets;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_scan_pulsespeed = HSHIP_base_scan_pulsespeed;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_scan_pulserange = HSHIP_base_scan_pulserange;
                    // The row receives the file price scaled by the world price rate; the station
                    // modifier is passed on separately below.
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_price = HSHIP_base_price * GlobalVars.WORLD_OPTIONS_shipyard_price_rate; 
                    ListItem.GetComponent<list_hangar_script>().HSHIP_description = HSHIP_description;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_specials = HSHIP_specials;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_price_modifier = HSHIP_price_modifier;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_drones = HSHIP_base_drones;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_impact_res = HSHIP_impact_resistance;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_energy_res = HSHIP_energy_resistance;
                    ListItem.GetComponent<list_hangar_script>().HSHIP_base_explosive_res = HSHIP_explosive_resistance;
                    // The bonus text is passed in as rich-text markup for the row to display.
                    ListItem.GetComponent<list_hangar_script>().HSHIP_temp_hangar_faction_bonus = DATA_bonus;
                    current_item_count = counter;
                    TXT_showing.text = "LOADING : " + SORT_type + " : " + current_item_count + " ships.";
                    // One row every 0.02 seconds, so a 50-ship list takes about a second to fill.
                    yield return new WaitForSeconds(0.02f);
                }
            }
        }//loop benders
        // Final status once the loop ends; it shows the count from the last run, which stays 0
        // from earlier only if no row was created.
        TXT_showing.text = "SHOWING : "+ SORT_type +" : " + current_item_count + " ships.";
    }

    /// <summary>
    /// Lists SHIP lines from player_data.txt that are neither at the current station nor flagged
    /// "True" in field 2, which is the exact complement of the dock list's filter.
    /// </summary>
    public void loadRemoteShips()
    {
        DOCK_inventory.Clear();
        // The whole save file is read again on each call, so a move or a sale shows up the next
        // time the list is opened.
        string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_data.txt");
        string STATION_filename = GlobalVars.PLAYER_STATION_filename;
        foreach (string LINE in lines)
        {
            string[] tokens = LINE.Split(';');
            // The checks use fields 2 and 4, so any SHIP line with fewer than five fields throws
            // an IndexOutOfRangeException here.
            if (tokens[0] == "SHIP" && tokens[4] != STATION_filename && tokens[2] != "True")
            {
                DOCK_inventory.Add(LINE);
            }       
        }
        updateDock("remote");
    }

    /// <summary>
    /// Collects SHIP lines whose field 4 names the current station, or whose field 2 is "True"
    /// wherever they are.
    /// </summary>
    public void loadDockFromStation()
    {
        //clear inventory
        DOCK_inventory.Clear();
        string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_data.txt");
        string STATION_filename = GlobalVars.PLAYER_STATION_filename;
        foreach (string LINE in lines)
        {
            string[] tokens = LINE.Split(';');
            if (tokens[0] == "SHIP")
            {
                // A line that meets both conditions is still added only once.
                if (tokens[4] == STATION_filename || tokens[2] == "True")
                {
                    DOCK_inventory.Add(LINE);
                }
            }
        }
        updateDock("local");
    }

    /// <summary>
    /// The mode string ("local" or "remote") is passed down to each dock row; unlike updateMarket,
    /// this also hides the buy and sell panels.
    /// </summary>
    public void updateDock(string mode)
    {
        hangar_buy_ship.SetActive(false);
        hangar_sell_ship.SetActive(false);
        hangar_activate_ship.SetActive(false); 
        hangar_mouseover_box.SetActive(false);
        hangar_log_box.SetActive(true);
        //clear list
        foreach (Transform child in list_hangar_content_box.transform) { Destroy(child.gameObject); }
        // Stops any list still being filled, whether market or dock, before starting the new one.
        if (ListShips != null) { StopCoroutine(ListShips); }
        ListShips = StartCoroutine(this.populateDockList(mode));
    }

    /// <summary>
    /// Builds one dock row per DOCK_inventory line, reading the ship's save file and working out a
    /// move cost from its cargo, mass and faction tax.
    /// </summary>
    IEnumerator populateDockList(string mode)
    {
        int counter = 0;
        // Left as the status only if no row is created.
        TXT_showing.text = "No ships";

        foreach (string LINE in DOCK_inventory)
        {
            //Read SHIP informaiton from file
            string[] tokens2 = LINE.Split(';');
            // Field 1 is appended straight to Application.dataPath, so it must begin with a path
            // separator.
            string hangar_file = tokens2[1];
            // Reset for each ship so cargo values from the ship before are not carried over.
            HSHIP_move_cost = 10000;
            string fullpath_file = Application.dataPath + hangar_file;
            // Ships whose save file is missing are skipped and not counted.
            if (File.Exists(fullpath_file))
            {
                string[] lines = System.IO.File.ReadAllLines(fullpath_file);
                foreach (string LINE2 in lines)
                {
                    string[] tokens = LINE2.Split(';');
                    if (tokens[0] == "SHIP_id") { HSHIP_id = int.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_skill_level") { HSHIP_skilllevel = int.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_filename") { HSHIP_icon_filename = tokens[1]; }
                    if (tokens[0] == "SHIP_manufacturer_icon") { HSHIP_manufacturer_filename = tokens[1]; }
                    if (tokens[0] == "SHIP_name") { HSHIP_name = tokens[1]; }
                    if (tokens[0] == "SHIP_type") { HSHIP_type = tokens[1]; }
                    if (tokens[0] == "SHIP_class") { HSHIP_class = tokens[1]; }
                    if (tokens[0] == "SHIP_base_shield") { HSHIP_base_shield = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_armor") { HSHIP_base_armor = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_energy") { HSHIP_base_energy = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_cargo") { HSHIP_base_cargo = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_speed") { HSHIP_base_speed = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_thrust") { HSHIP_base_thrust = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_mass") { HSHIP_base_mass = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_turn") { HSHIP_base_turn = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_collider_x") { HSHIP_collider_x = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_collider_y") { HSHIP_collider_y = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_collider_z") { HSHIP_collider_z = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_active_slots") { HSHIP_active_slots = int.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_passive_slots") { HSHIP_passive_slots = int.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_lifesupport") { HSHIP_base_lifesupport = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_engine_burn") { HSHIP_base_engine_burn = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_recharge") { HSHIP_base_recharge = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_scan_speed") { HSHIP_base_scan_speed = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_scan_max_targets") { HSHIP_base_scan_max_targets = int.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_scan_pulsespeed") { HSHIP_base_scan_pulsespeed = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_scan_pulserange") { HSHIP_base_scan_pulserange = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_base_price") { HSHIP_base_price = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_description") { HSHIP_description = tokens[1]; }
                    if (tokens[0] == "SHIP_specials_raw") { HSHIP_specials = tokens[1]; }
                    if (tokens[0] == "SHIP_base_drones") { HSHIP_base_drones = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_impact_resistance") { HSHIP_impact_resistance = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_energy_resistance") { HSHIP_energy_resistance = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_explosive_resistance") { HSHIP_explosive_resistance = float.Parse(tokens[1]); }
                    if (tokens[0] == "SHIP_material_color_a") { HSHIP_material_color_a = new Color(float.Parse(tokens[1]), float.Parse(tokens[2]), float.Parse(tokens[3]), float.Parse(tokens[4])); }
                    if (tokens[0] == "SHIP_material_color_b") { HSHIP_material_color_b = new Color(float.Parse(tokens[1]), float.Parse(tokens[2]), float.Parse(tokens[3]), float.Parse(tokens[4])); }
                    if (tokens[0] == "SHIP_material_tex_a") { HSHIP_material_tex_a = tokens[1]; }
                    if (tokens[0] == "SHIP_material_tex_b") { HSHIP_material_tex_b = tokens[1]; }
                    //GET VALUE OF CARGOS on board
                    if (tokens[0] == "CARGO")
                    { int QTY = int.Parse( tokens[1]); int ITMid = int.Parse(tokens[2]); HSHIP_move_cost += GlobalDatabase.DBITEMS[ITMid].DBbaseprice * QTY; }
                }
                // SORT_type keeps whatever value the market last set; the dock path never resets
                // it.
                if (SORT_type == "ALL" || HSHIP_type == SORT_type)
                {

                    //declare variables for moving ship
                    float HSHIP_tax = 0f;
                    // For example: no cargo gives move cost 10000; with mass 20, tax rate 0.1 and
                    // faction score 1, tax is 0.05 and tax_dock is 0.025, so the cost is 5000 +
                    // 1680 + 250 = 6930.
                    float HSHIP_tax_dock = 0f;
                    float HSHIP_insurance = 0f;
                    HSHIP_tax = 0;
                    // Faction score lowers the tax and can turn tax_dock negative when it is high
                    // enough, which then lowers the total.
                    if (GlobalVars.PLAYER_station_faction_id > 0)
                    {
                        HSHIP_tax = GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore * 0.05f;
                    }
                    // Half of what is left of the world tax rate after the faction reduction.
                    HSHIP_tax_dock = (GlobalVars.WORLD_OPTIONS_tax_rate - HSHIP_tax) * 0.5f;
                    // Half of the base plus cargo value.
                    HSHIP_insurance = HSHIP_move_cost * 0.5f;
                    // Grows with the square of the mass, so doubling the mass makes this part four
                    // times larger.
                    HSHIP_insurance += HSHIP_base_mass * HSHIP_base_mass * 4.2f;
                    // The tax share is charged on the full move cost, not on the halved amount.
                    HSHIP_insurance += HSHIP_move_cost * HSHIP_tax_dock;

                    //INSTANTIATE
                    counter++;
                    // Unlike market rows, dock rows also receive the material colors and textures
                    // read from the ship file.
                    GameObject ListItem = Instantiate(list_dock_item) as GameObject;
                    ListItem.transform.SetParent(list_hangar_content_box.transform, false);
                    ListItem.GetComponent<list_dock_script>().list_hangar_content_box = list_hangar_content_box;
                    ListItem.GetComponent<list_dock_script>().HSHIP_icon_filename = HSHIP_icon_filename;
                    // The row's save path is built from the ship's SHIP_filename value, not from
                    // field 1 of the inventory line.
                    ListItem.GetComponent<list_dock_script>().SHIP_fullpath_file = "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + HSHIP_icon_filename + ".txt";
                    ListItem.GetComponent<list_dock_script>().HSHIP_manufacturer_filename = HSHIP_manufacturer_filename;
                    ListItem.GetComponent<list_dock_script>().HSHIP_id = HSHIP_id;
                    ListItem.GetComponent<list_dock_script>().HSHIP_skilllevel = HSHIP_skilllevel;
                    ListItem.GetComponent<list_dock_script>().HSHIP_name = HSHIP_name;
                    ListItem.GetComponent<list_dock_script>().HSHIP_type = HSHIP_type;
                    ListItem.GetComponent<list_dock_script>().HSHIP_class = HSHIP_class;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_shield = HSHIP_base_shield;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_armor = HSHIP_base_armor;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_energy = HSHIP_base_energy;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_cargo = HSHIP_base_cargo;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_speed = HSHIP_base_speed;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_thrust = HSHIP_base_thrust;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_mass = HSHIP_base_mass;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_turn = HSHIP_base_turn;
                    ListItem.GetComponent<list_dock_script>().HSHIP_collider_x = HSHIP_collider_x;
                    ListItem.GetComponent<list_dock_script>().HSHIP_collider_y = HSHIP_collider_y;
                    ListItem.GetComponent<list_dock_script>().HSHIP_collider_z = HSHIP_collider_z;
                    ListItem.GetComponent<list_dock_script>().HSHIP_active_slots = HSHIP_active_slots;
                    ListItem.GetComponent<list_dock_script>().HSHIP_passive_slots = HSHIP_passive_slots;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_lifesupport = HSHIP_base_lifesupport;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_engine_burn = HSHIP_base_engine_burn;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_recharge = HSHIP_base_recharge;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_scan_speed = HSHIP_base_scan_speed;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_scan_max_targets = HSHIP_base_scan_max_targets;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_scan_pulsespeed = HSHIP_base_scan_pulsespeed;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_scan_pulserange = HSHIP_base_scan_pulserange;
                    // Same price scaling as the market rows; the price modifier passed below is
                    // whatever value the market path last left.
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_price = GlobalVars.WORLD_OPTIONS_shipyard_price_rate * HSHIP_base_price;
                    ListItem.GetComponent<list_dock_script>().HSHIP_description = HSHIP_description;
                    ListItem.GetComponent<list_dock_script>().HSHIP_specials = HSHIP_specials;
                    ListItem.GetComponent<list_dock_script>().HSHIP_price_modifier = HSHIP_price_modifier;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_drones = HSHIP_base_drones;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_impact_res = HSHIP_impact_resistance;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_energy_res = HSHIP_energy_resistance;
                    ListItem.GetComponent<list_dock_script>().HSHIP_base_explosive_res = HSHIP_explosive_resistance;
                    ListItem.GetComponent<list_dock_script>().HSHIP_material_color_a = HSHIP_material_color_a;
                    ListItem.GetComponent<list_dock_script>().HSHIP_material_color_b = HSHIP_material_color_b;
                    ListItem.GetComponent<list_dock_script>().HSHIP_material_tex_a = HSHIP_material_tex_a;
                    ListItem.GetComponent<list_dock_script>().HSHIP_material_tex_b = HSHIP_material_tex_b;
                    // Tells the row whether it was listed from this station or from elsewhere.
                    ListItem.GetComponent<list_dock_script>().HSHIP_mode = mode;
                    // The row's move cost is the total computed above, not the raw cargo sum kept
                    // in HSHIP_move_cost.
                    ListItem.GetComponent<list_dock_script>().HSHIP_move_cost = HSHIP_insurance;
                    current_item_count = counter;
                    TXT_showing.text = "LOADING : " + SORT_type + " : " + current_item_count + " ships.";
                    // Same pacing as the market list, one row every 0.02 seconds.
                    yield return new WaitForSeconds(0.02f);
                }
            }
        }//loop benders
        // Final status once all dock lines are processed.
        TXT_showing.text = "SHOWING : " + SORT_type + " : " + current_item_count + " ships.";
    }



    /// <summary>
    /// Plays sound 20 via MAIN_gui's static GO reference, then hides the panel; any running list
    /// coroutine stops with the inactive object.
    /// </summary>
    public void closeHangarPanel()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Empties the dock inventory and destroys the current rows; the market list and the ListShips
    /// handle are left as they are.
    /// </summary>
    public void clearInventory()
    {
        DOCK_inventory.Clear();
        //clear list
        foreach (Transform child in list_hangar_content_box.transform) { Destroy(child.gameObject); }
    }

    /// <summary>
    /// Puts the new entry at the top of log_shipyard.txt and keeps at most 45 older entries, so the
    /// file holds up to 46, newest first.
    /// </summary>
    public void updateHangarLog(string type, string ship, string credits, string location)
    {
        // Reads the old log before writing; this throws if the log file does not exist yet.
        string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_shipyard.txt");
        int counter = 0;
        // Maximum number of older entries that are kept.
        int counter2 = 45;

        //overwrite old file
        string NEW_log_data = "//;LOG DATA FILE (Astrox Imperium)\r\n";

        // The entry fields are joined with ';', so a ';' inside any argument would shift the
        // columns read by loadHangarLog.
        NEW_log_data += type + ";" + ship + ";" + credits + ";" + location + "\r\n";

        foreach (string LINE in lines)
        {
            // Lines whose first field is "//" are headers; they are dropped and replaced by the
            // single new header written above.
            if (LINE.Split(';')[0] != "//")
            {
                counter++;
                // Entries after the 45th are dropped, which trims the oldest ones.
                if (counter <= counter2) { NEW_log_data += LINE + "\r\n"; }
            }
        }
        //write the new log file
        File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_shipyard.txt", NEW_log_data);
        // Reloads the log columns at once so the new entry shows without reopening the panel.
        loadHangarLog();
    }

    /// <summary>
    /// Moves the scroll view by one row's share of the normalized range; any positive dir scrolls
    /// right, zero or negative scrolls left.
    /// </summary>
    public void scrollShips(int dir)
    {
        //get ship list count
        int counter = -1;
        // Starting at −1 gives the number of gaps between rows rather than the number of rows.
        foreach (Transform child in list_hangar_content_box.transform) { counter++; }
        // For example, 5 rows give 4 gaps and a step of 0.25, so four clicks cross the list.
        float shift = 1f / counter;
        // ScrollRect clamps the normalized position itself when moving past either end, unless
        // elastic movement is set.
        if (dir > 0) { ship_scroll.horizontalNormalizedPosition += (shift); }
        else { ship_scroll.horizontalNormalizedPosition -= (shift); }
    }

    /// <summary>
    /// Fills four parallel text columns, one line per log entry: type, ship, credits and location.
    /// </summary>
    public void loadHangarLog()
	{
        TXT_log_1.text = "";
		TXT_log_2.text = "";
        TXT_log_3.text = "";
        TXT_log_4.text = "";
        string color_string = "";
        string hangar_file = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_shipyard.txt"; 
		// A missing file puts an error message in the first column and leaves the others empty.
		if (File.Exists(hangar_file))
		{
			string[] lines = File.ReadAllLines(hangar_file);
			foreach(string LINE in lines)
			{
				string[] tokens = LINE.Split(';');
                // Header lines are skipped; every other line must have at least four fields, and
                // field 2 must be a number.
                if (tokens[0] != "//") {
                    color_string = "<color='white'>";
                    // SELL is shown in lime and BUY in red; any other type stays white.
                    if (tokens[0] == "SELL") { color_string = "<color='lime'>"; }
                    if (tokens[0] == "BUY") { color_string = "<color='red'>"; }
                    TXT_log_1.text += color_string + tokens[0] + "</color> \n";
                    TXT_log_2.text += tokens[1] + "\n";
                    // "n0" adds group separators and no decimals, for example 125000 → "125,000"
                    // in an English culture.
                    TXT_log_3.text += color_string + float.Parse( tokens[2]).ToString("n0") + "</color> \n";
                    TXT_log_4.text += tokens[3] + "\n";
                }
			}
		}else
		{TXT_log_1.text = "Missing log file :"+ hangar_file;	}
		
	}

    /// <summary>
    /// Returns true for a Shuttle, when the matching operation buff meets the level, or when any
    /// owned Pilot skill for that ship class meets the level; in every other case it returns false.
    /// </summary>
    public bool checkForShipOperationSkill(string ship_type, int level)
    {
        //can always fly shuttles
        if (ship_type == "Shuttle") { return true; }

        //check if player has skill to operate the ship
        if (ship_type == "Escort" && GlobalVars.PLAYER_buff_escort_operation >= level) { return true; }
        // Each buff is checked only for its own ship type, so an unknown type moves straight on to
        // the skill scan.
        if (ship_type == "Utility" && GlobalVars.PLAYER_buff_utility_operation >= level) { return true; }
        if (ship_type == "Frigate" && GlobalVars.PLAYER_buff_frigate_operation >= level) { return true; }
        if (ship_type == "Cruiser" && GlobalVars.PLAYER_buff_cruiser_operation >= level) { return true; }
        if (ship_type == "Carrier" && GlobalVars.PLAYER_buff_carrier_operation >= level) { return true; }
        if (ship_type == "Destroyer" && GlobalVars.PLAYER_buff_destroyer_operation >= level) { return true; }
        if (ship_type == "Battlecruiser" && GlobalVars.PLAYER_buff_battlecruiser_operation >= level) { return true; }
        if (ship_type == "Dreadnought" && GlobalVars.PLAYER_buff_dreadnought_operation >= level) { return true; }

        // The skill scan compares the level stored in the skill database entry, not a value kept
        // on the player's skill record.
        bool skill_check = false;
        foreach (PLAYER_SKILL v in GlobalVars.PLAYER_skills)
        {
            // Stops at the first matching skill, since one match is enough.
            if (GlobalDatabase.DBSKILLS[v.SKILLid].SKILLtype == "Pilot" && GlobalDatabase.DBSKILLS[v.SKILLid].SKILLclass == ship_type && GlobalDatabase.DBSKILLS[v.SKILLid].SKILLlevel >= level)
            {
                skill_check = true;
                break;
            }
        }
        if (skill_check) { return true; }

        return false;
    }

    //========================================================
    //ANIMATION
    //========================================================
    public void FadeIn()
    {
        // Activates the panel and starts the fade from fully transparent; calling it during a fade
        // resets alpha_fade to 0.
        gameObject.SetActive(true);
        alpha_fade = 0f;
        StartCoroutine(DoFade());
    }

    /// <summary>
    /// Raises the CanvasGroup alpha by 2.5 per second, so a full fade-in takes about 0.4 seconds.
    /// </summary>
    private IEnumerator DoFade()
    {

        // GetComponent returns null if the panel has no CanvasGroup, and the first alpha write
        // then throws.
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1f)
        {
            // Uses frame time, so the fade lasts the same time at any frame rate.
            alpha_fade += (Time.deltaTime * 2.5f);
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
            yield return null;
        }
        yield return null;
    }


}
