/*
 * One entry in the ship's target list: it follows a world object, runs a timed scan until the
 * object locks, then shows the name, type, class, level and icon taken from the component that
 * matches the object's tag, and keeps a distance readout and a health or value bar current each
 * frame. Start locks at once if the object is already in the global prescan list. Otherwise
 * LateUpdate advances a game-speed-scaled timer against a scan time that grows with distance. On
 * lock the object goes into the ship's scanned inventory, and stations, structures and warp gates
 * are also added to the prescan list, so later entries for them start locked. Clicks select the
 * target, set autopilot or close the entry; closing removes the target from the ship and destroys
 * this entry and its paired UI object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class list_target_script : MonoBehaviour {

    /// <summary>
    /// Start looks this up by name, replacing any value assigned before it runs; it is used to
    /// report the selected entry and to scroll the list.
    /// </summary>
    public GameObject PANEL_targeting;

    /// <summary>
    /// World object this entry tracks; Start only checks the prescan list when this is already set,
    /// and LateUpdate closes the entry once it is null or inactive while undocked.
    /// </summary>
    public GameObject TARGET_gameobject;
    /// <summary>
    /// Destroyed together with this entry in clickCloseButton.
    /// </summary>
    public GameObject TARGET_ui_gameobject;

    public GameObject TARGET_dbar;

    /// <summary>
    /// Denominator and numerator of the bar fraction, filled by assignPbarValues; max starts at 1
    /// so the ratio exists before the first assignment.
    /// </summary>
    public float TARGET_pbar_max_value;
    public float TARGET_pbar_value;

    public int TARGET_item_id;
    public string TARGET_type;
    public string TARGET_class;
    public string TARGET_subclass;
    public string TARGET_name;
    public int TARGET_level;
    public float TARGET_distance;
    /// <summary>
    /// Distance with one decimal and a metre suffix, e.g. 1234.56 becomes "1234.6 m".
    /// </summary>
    public string TARGET_distance_ui;
    public int TARGET_prefab_id;
    public string TARGET_icon_filename;

    public RawImage TARGET_icon;
    public RawImage TARGET_img_state;

    public Text txt_var_name;
    public Text txt_var_distance;
    public Text txt_var_type;
    public Text txt_var_class;
    public Text txt_var_level;

    /// <summary>
    /// Scan time accumulated so far, scaled by game speed; it only advances while the entry is
    /// unlocked.
    /// </summary>
    float TARGET_timer;
    /// <summary>
    /// Once set it is never cleared here; it switches LateUpdate from scan progress to live
    /// distance and bar updates.
    /// </summary>
    public bool TARGET_is_locked;

    /// <summary>
    /// Value written to the bar fill: scan progress before lock, current over max value after lock.
    /// </summary>
    public float PBAR_value;

    public GameObject TARGET_btn_open;

    public Image TARGET_cbar_h;

    /// <summary>
    /// Playtime of the last single left click, used to detect a double click.
    /// </summary>
    public float double_click;

    public Image MAIN_image_header;

    /// <summary>
    /// Shown only while the ship's autopilot target is this entry's object.
    /// </summary>
    public GameObject autopilot_indicator;

    void Start() {
        PANEL_targeting = GameObject.Find("panel_SHIP_TARGETS");
        TARGET_timer = 0;
        TARGET_is_locked = false;

        TARGET_name = "...";
        TARGET_type = "Unknown";
        TARGET_distance_ui = "0.0 m";

        TARGET_pbar_value = 0;
        TARGET_pbar_max_value = 1;

        double_click = 0;

        // An object already in the prescan list skips scanning: values and then icon are loaded at
        // once, and the loop stops at the first match.
        foreach (PLAYER_PRESCAN t in GlobalVars.PLAYER_prescan) {
            if (TARGET_gameobject != null && t.PRESCANobject == TARGET_gameobject) {
                TARGET_is_locked = true;
                assignTargetValues();
                loadIcon();
                return;
            }
        }
    }

    void LateUpdate() {

        // Copies the header tint from the options colour only when it differs.
        if (MAIN_image_header != null && MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }

        // Closes when the object is gone, or is inactive while the player is not docked;
        // clickCloseButton does nothing while warping, so the entry stays until the warp ends, and
        // the rest of this frame still runs because Destroy takes effect at frame end.
        if (TARGET_gameobject == null ||
            (!GlobalVars.PLAYER_isdocked && TARGET_gameobject.activeSelf == false)) {
            clickCloseButton();
        }

        // The entry whose object is the ship's current target becomes the panel's selected button
        // and the last target button and shows its state image; every other entry hides it.
        if (TARGET_gameobject != null && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target == TARGET_gameobject) {
            PANEL_targeting.GetComponent<PANEL_targeting>().SELECTED_TARGET_BTN = gameObject;
            TARGET_img_state.enabled = true;
            GlobalGUIVars.SHIP_last_target_btn = gameObject;
        } else {
            TARGET_img_state.enabled = false;
        }

        if (GlobalGUIVars.SHIP_gameobject != null) {
            // The indicator is toggled only when its state must change.
            if (autopilot_indicator.activeSelf == false && TARGET_gameobject == (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target)) {
                autopilot_indicator.SetActive(true);
            } else if (autopilot_indicator.activeSelf && TARGET_gameobject != (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target)) {
                autopilot_indicator.SetActive(false);
            }
        }

        if (TARGET_is_locked) {
            // already scanned.
            if (TARGET_gameobject != null) {
                TARGET_distance = Vector3.Distance(TARGET_gameobject.transform.position, GlobalGUIVars.SHIP_gameobject.transform.position);
                TARGET_distance_ui = TARGET_distance.ToString("F1") + " m";
                txt_var_distance.text = TARGET_distance_ui;

                assignPbarValues();
                // For example an NPC ship at 250 of 1000 hp gives a fill of 0.25.
                PBAR_value = TARGET_pbar_value / TARGET_pbar_max_value;
                TARGET_cbar_h.GetComponent<Image>().fillAmount = PBAR_value;
            }
        } else {
            // not yet scanned.
            if (TARGET_gameobject != null) {
                TARGET_img_state.enabled = false;

                TARGET_distance = Vector3.Distance(TARGET_gameobject.transform.position, GlobalGUIVars.SHIP_gameobject.transform.position);

                // Scan time is scan speed × (distance / pulse range) × 0.5; with speed 10, range
                // 2000 and distance 1000 it is 10 × 0.5 × 0.5 = 2.5 seconds, and since distance is
                // recomputed every frame, closing in shortens the remaining scan.
                float SHIP_SCAN_SPEED_UI = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scan_speed * ((TARGET_distance / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scan_pulserange) * 0.5f);

                // Progress is taken before the timer advances, so the shown percent trails by one
                // frame; at 1.25 of 2.5 seconds the label reads "Scanning Object (50%)".
                PBAR_value = TARGET_timer / SHIP_SCAN_SPEED_UI;
                TARGET_cbar_h.GetComponent<Image>().fillAmount = PBAR_value;
                TARGET_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
                txt_var_name.text = "Scanning Object (" + (PBAR_value * 100f).ToString("F0") + "%)";

                // Bar values are refreshed while scanning even though the fill shows progress, so
                // they are current when the lock happens.
                assignPbarValues();

                // Locks only when the timer strictly exceeds the scan time; values must be
                // assigned before loadIcon, which needs the icon filename they set.
                if ((float)(TARGET_timer) > SHIP_SCAN_SPEED_UI) {
                    TARGET_is_locked = true;

                    assignTargetValues();

                    loadIcon();

                    // add to scanned objects.
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToscannedInventory(TARGET_gameobject);

                    // Only these three tags are stored in the prescan list, and the search keeps
                    // the same object from being added twice.
                    if (TARGET_gameobject.tag == "STATION" || TARGET_gameobject.tag == "STRUCTURE" || TARGET_gameobject.tag == "WARPGATE") {
                        bool PRESCAN_FOUND = false;
                        foreach (PLAYER_PRESCAN t in GlobalVars.PLAYER_prescan) {
                            if (t.PRESCANobject == TARGET_gameobject) {
                                PRESCAN_FOUND = true;
                                break;
                            }
                        }

                        if (PRESCAN_FOUND == false) {
                            GlobalVars.PLAYER_prescan.Add(new PLAYER_PRESCAN("", "", "", TARGET_gameobject, 0));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the icon path under the data folder by tag; a tag not listed leaves the path empty,
    /// so no file is found and the current icon stays. It relies on TARGET_icon_filename having
    /// been set by assignTargetValues first.
    /// </summary>
    public void loadIcon() {

        string ICON_PATH = "";

        if (TARGET_gameobject.tag == "STAR") {
            ICON_PATH = Application.dataPath + "/MOD/objects/" + TARGET_icon_filename;
        } else if (TARGET_gameobject.tag == "RESOURCE") {
            ICON_PATH = Application.dataPath + "/MOD/items/" + TARGET_icon_filename;
        } else if (TARGET_gameobject.tag == "CRATE") {
            ICON_PATH = Application.dataPath + "/MOD/items/" + TARGET_icon_filename;
        } else if (TARGET_gameobject.tag == "NPC_SHIP") {
            ICON_PATH = Application.dataPath + "/MOD/ships_npc/" + TARGET_icon_filename;
        } else if (TARGET_gameobject.tag == "WARPGATE") {
            ICON_PATH = Application.dataPath + "/MOD/objects/" + TARGET_icon_filename;
        } else if (TARGET_gameobject.tag == "STRUCTURE") {
            ICON_PATH = Application.dataPath + "/MOD/structures/" + TARGET_icon_filename;
            // Structure icons not found in the mod folder are looked up in the current save game's
            // structures folder.
            if (!File.Exists(ICON_PATH)) {
                ICON_PATH = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures/" + TARGET_icon_filename;
            }
        } else if (TARGET_gameobject.tag == "STATION") {
            ICON_PATH = Application.dataPath + "/MOD/stations/images/" + TARGET_icon_filename;
        }

        // A new 2×2 texture is created on each call; LoadImage replaces its size and contents with
        // the decoded file.
        Texture2D p_icon_texture = new Texture2D(2, 2, TextureFormat.RGB24, false);

        if (File.Exists(ICON_PATH)) {
            byte[] p_icon = File.ReadAllBytes(ICON_PATH);
            p_icon_texture.LoadImage(p_icon);

            TARGET_icon.texture = p_icon_texture;

            // Station icons get a 60×30 box, all others 60×60.
            if (TARGET_gameobject.tag == "STATION") {
                TARGET_icon.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 30);
            } else {
                TARGET_icon.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
            }
        }
    }

    /// <summary>
    /// Copies display fields from the component matching the tag, and the mapping differs per tag:
    /// for NPC ships the owner fills the name and the ship name fills the type, while stations,
    /// crates, warp gates and structures put owner in class and faction in subclass. An unlisted
    /// tag keeps the earlier values, such as "..." and "Unknown".
    /// </summary>
    public void assignTargetValues() {

        // Stars get fixed text and level; only the icon filename comes from their component.
        if (TARGET_gameobject.tag == "STAR") {
            TARGET_name = "Star";
            TARGET_type = "Medium";
            TARGET_class = "Dwarf";
            TARGET_subclass = "None";
            TARGET_level = 1;
            TARGET_icon_filename = TARGET_gameobject.GetComponent<STAR>().STAR_icon_filename;
        } else if (TARGET_gameobject.tag == "RESOURCE") {
            TARGET_name = TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_name;
            TARGET_type = TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_type;
            TARGET_class = TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_class;
            TARGET_subclass = TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_subclass;
            TARGET_level = TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_level;
            TARGET_icon_filename = TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_icon;
        } else if (TARGET_gameobject.tag == "STATION") {
            TARGET_name = TARGET_gameobject.GetComponent<STATION>().STATION_name;
            TARGET_type = TARGET_gameobject.GetComponent<STATION>().STATION_type;
            TARGET_class = TARGET_gameobject.GetComponent<STATION>().STATION_owner;
            TARGET_subclass = TARGET_gameobject.GetComponent<STATION>().STATION_faction;
            TARGET_level = TARGET_gameobject.GetComponent<STATION>().STATION_level;
            TARGET_icon_filename = TARGET_gameobject.GetComponent<STATION>().STATION_icon;
        } else if (TARGET_gameobject.tag == "NPC_SHIP") {
            TARGET_name = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_owner;
            TARGET_type = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_name;
            TARGET_class = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_type;
            TARGET_subclass = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_faction;
            TARGET_level = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_level;
            TARGET_icon_filename = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_icon_filename;
            // Raider and law names are wrapped in rich-text colour tags; if both flags are set the
            // law colour wins because it is assigned last.
            if (TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_is_raider == true) {
                TARGET_name = "<color='red'>" + TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_owner + "</color>";
            }
            if (TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_is_law == true) {
                TARGET_name = "<color='cyan'>" + TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_owner + "</color>";
            }
        } else if (TARGET_gameobject.tag == "CRATE") {
            TARGET_name = TARGET_gameobject.GetComponent<CRATE>().CRATE_name;
            TARGET_type = TARGET_gameobject.GetComponent<CRATE>().CRATE_class;
            TARGET_class = TARGET_gameobject.GetComponent<CRATE>().CRATE_owner;
            TARGET_subclass = TARGET_gameobject.GetComponent<CRATE>().CRATE_faction;
            TARGET_level = TARGET_gameobject.GetComponent<CRATE>().CRATE_level;
            TARGET_icon_filename = TARGET_gameobject.GetComponent<CRATE>().CRATE_icon_filename;
        } else if (TARGET_gameobject.tag == "WARPGATE") {
            TARGET_name = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_name;
            TARGET_type = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_type;
            TARGET_class = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_owner;
            TARGET_subclass = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_faction;
            TARGET_level = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_level;
            TARGET_icon_filename = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_icon_filename;
        } else if (TARGET_gameobject.tag == "STRUCTURE") {
            TARGET_name = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_name;
            TARGET_type = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_class;
            TARGET_class = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_owner;
            TARGET_subclass = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_faction;
            TARGET_level = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_level;
            TARGET_icon_filename = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_icon_filename;
        }

        // Subclass is stored but not written to any label here.
        txt_var_name.text = TARGET_name;
        txt_var_type.text = TARGET_type;
        txt_var_class.text = TARGET_class;
        txt_var_level.text = TARGET_level.ToString();
    }

    /// <summary>
    /// Reads max and current value from the tagged component; stars get equal values so their bar
    /// is always full, and an unlisted tag keeps the earlier values (0 of 1 at first, an empty
    /// bar).
    /// </summary>
    public void assignPbarValues() {
        if (TARGET_gameobject.tag == "STAR") {
            TARGET_pbar_max_value = 1000000f;
            TARGET_pbar_value = 1000000f;
        } else if (TARGET_gameobject.tag == "RESOURCE") {
            TARGET_pbar_max_value = TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_max_value;
            TARGET_pbar_value = TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_value;
        } else if (TARGET_gameobject.tag == "STATION") {
            TARGET_pbar_max_value = TARGET_gameobject.GetComponent<STATION>().STATION_max_hp;
            TARGET_pbar_value = TARGET_gameobject.GetComponent<STATION>().STATION_hp;
        } else if (TARGET_gameobject.tag == "NPC_SHIP") {
            TARGET_pbar_max_value = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_max_hp;
            TARGET_pbar_value = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_hp;
        } else if (TARGET_gameobject.tag == "CRATE") {
            TARGET_pbar_max_value = TARGET_gameobject.GetComponent<CRATE>().CRATE_max_hp;
            TARGET_pbar_value = TARGET_gameobject.GetComponent<CRATE>().CRATE_hp;
        } else if (TARGET_gameobject.tag == "WARPGATE") {
            TARGET_pbar_max_value = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_max_hp;
            TARGET_pbar_value = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_hp;
        } else if (TARGET_gameobject.tag == "STRUCTURE") {
            TARGET_pbar_max_value = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_max_hp;
            TARGET_pbar_value = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_hp;
        }
    }

    /// <summary>
    /// Left button sets both the ship target and the autopilot target; right button closes the
    /// entry.
    /// </summary>
    public void clickModuleButton() {
        if (Input.GetMouseButton(0)) {
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(14);
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = TARGET_gameobject;
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = TARGET_gameobject;
            // First click at playtime 100.0 stores 100.0; a click at 100.4 gives 0.4 < 0.55 and
            // turns autopilot on, and the stored time is not updated on that second click.
            if ((GlobalVars.PLAYER_playtime - double_click) < 0.55f) {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().toggleAutopilot("on");
            } else {
                double_click = GlobalVars.PLAYER_playtime;
            }
        } else if (Input.GetMouseButton(1)) {
            clickCloseButton();
        }
    }

    /// <summary>
    /// Does nothing while the ship is warping, so entries cannot be closed mid-warp.
    /// </summary>
    public void clickCloseButton() {
        if (!GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping) {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().removeFromShipTargeting(TARGET_gameobject);
            // Closes the transfer panel only when it is open on this entry's object.
            if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_transfer_state == true && TARGET_gameobject == MAIN_gui.GO.GetComponent<MAIN_gui>().panel_selected_cargo) {
                GameObject NULL_GO = null;
                MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(NULL_GO, "close");
            }

            Destroy(TARGET_ui_gameobject);
            Destroy(gameObject);

            // Runs after both Destroy calls; the objects are removed at frame end, so this call
            // completes normally.
            MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
        }
    }

    public void mouseScroll() {
        // Moves the list content vertically, keeping x and forcing z to 1.
        Vector2 v = this.PANEL_targeting.GetComponent<PANEL_targeting>().list_target_content_box.transform.position;
        // With sensitivity 1 and a wheel delta of 0.1, scroll is 1 × (0.1 × 100 × −1) = −10, so
        // scrolling up moves the content down by 10 units.
        float scroll = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * 100 * -1);
        this.PANEL_targeting.GetComponent<PANEL_targeting>().list_target_content_box.transform.position = new Vector3(v.x, v.y + scroll, 1.0f);
    }

    public void mouseOverButton() {
        // Plays interface sound 0 when the pointer enters the entry.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
    }
}
