/*
 * Drives the in-flight HUD from one MonoBehaviour: each frame Update repaints panel images to the
 * three option colours, picks the cursor from the modifier keys, averages a frame-rate readout and
 * runs the screen fade. While a player ship exists, Update also turns that ship's shield, armor,
 * energy, life-support and thrust values into bars and text. A control-drag draws a selection
 * rectangle, and releasing it starts the bandboxSelector coroutine, which selects fleet members
 * and feeds matching scene objects into the ship's targeting. Slide panels open and close through
 * toggle methods that flip a per-panel state bool and play a clip, and toggleAllPanelsOn and
 * getPanelStates read those same bools. The tactical overlay is rebuilt from scratch whenever
 * toggleTacticalOverlay gets past its galaxy-map check: every object tagged "tactical" is swept,
 * then labels, rings and lines are recreated from the scan inventory and the tactical filter
 * bools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Several members are static (GO, UI_PANEL, ui_scalefactor) so other scripts and the static hit
/// tests below can reach them without a reference. Start and Update rewrite them, so with more than
/// one instance in a scene they would follow whichever instance wrote last.
/// </summary>
public class MAIN_gui : MonoBehaviour
{
    /// <summary>
    /// Indexed by Update's cursor switch: slot 0 is the plain cursor, slot 1 is shown while the
    /// control key option is held and slot 2 while the alt key option is held. The array needs at
    /// least three textures or the indexing throws.
    /// </summary>
    public Texture2D[] MAIN_cursor = new Texture2D[3];
    /// <summary>
    /// Set to this component's GameObject in Start; youDied goes through it to reach this MAIN_gui,
    /// and it stays null until Start has run.
    /// </summary>
    public static UnityEngine.GameObject GO;
    public Text click_btn_output;

    public Slider ship_screen_camera_zoom;

    /// <summary>
    /// Its GameObject is activated by openWindow("ship_editor").
    /// </summary>
    public Camera ship_screen_camera;

    public Camera main_camera;

    /// <summary>
    /// Full-screen image whose alpha Update animates according to FADER_mode; Start activates it so
    /// the first frames can run the fade.
    /// </summary>
    public RawImage FADER;
    /// <summary>
    /// Update recognises "fade_out" (alpha falls) and "fade_in" (alpha rises). Any other value,
    /// including the "fade_wait" Start may set, is replaced by "" on the next Update, which also
    /// releases GlobalVars.BLOCK_clicks.
    /// </summary>
    public string FADER_mode;

    public GameObject map_objects;
    public GameObject galaxy_objects;

    public GameObject panel_death;
    public GameObject panel_LS_warning;

    /// <summary>
    /// Seconds of scaled game time between refreshes of the FPS text, and the starting value of
    /// timeleft.
    /// </summary>
    private float updateInterval = 0.25f;

    // UI HUD GAMEOBJECTS
    public GameObject panel_ship_small_hud;
    public GameObject module_mouse_over_item;
    public GameObject cargo_mouse_over_item;
    public GameObject npc_hud_item;
    public Mesh tinymesh;
    /// <summary>
    /// Tracks which cursor is applied so Update calls Cursor.SetCursor only on a change: 1 plain, 2
    /// alt, 3 control. Start sets 0, which no branch treats as current, so the first Update applies
    /// a cursor whichever keys are held.
    /// </summary>
    public int MAIN_cursor_id;
    public Canvas ui_canvas_main_panel;
    public GameObject ui_hud;
    public GameObject panel_main;
    public GameObject panel_debug;
    public GameObject panel_ship_menu;
    public GameObject panel_ship_editor;
    public GameObject panel_ship_modules;
    public GameObject panel_ship_modules_box;
    public GameObject panel_ship_navigation;
    /// <summary>
    /// Each panel_*_state bool records whether that slide panel was last sent its slide-in clip.
    /// The toggle methods branch on it and getPanelStates writes it out, so code that plays these
    /// clips directly must also update the bool or the next toggle plays the wrong direction.
    /// </summary>
    public bool panel_ship_navigation_state;
    public Animation panel_ship_navigation_anime;
    /// <summary>
    /// Static panel lookup filled by Start at indexes 0 to 27. toggleTRANSFERpanel uses slot 5,
    /// checkMouseOverUI reads slots 9 and 15, and checkMouseOverUIPanel takes any slot by number.
    /// </summary>
    public static GameObject[] UI_PANEL = new GameObject[28];
    public static GameObject[] UI_PANEL_btn = new GameObject[22];
    // slots of UI_PANEL and GUISFX named by other scripts
    public enum UI { PANEL_STATION = 6 }
    public enum GAME_SFX { SFX_GUI1 = 1, SFX_GUI3 = 3, SFX_SCAN_NOTIFY = 13 }

    public GameObject panel_ship_stats;
    public bool panel_ship_stats_state;
    public Animation panel_ship_stats_anime;
    public GameObject STATSbox_ship_stats;
    public GameObject STATSbox_mission;
    public GameObject panel_bookmark;
    public GameObject panel_ship_cargo;
    public bool panel_ship_cargo_state;
    public Animation panel_ship_cargo_anime;
    public GameObject panel_ship_target;
    public bool panel_ship_target_state;
    public Animation panel_ship_target_anime;
    public GameObject panel_ship_autopilot;
    public bool panel_ship_autopilot_state;
    public Animation panel_ship_autopilot_anime;
    public GameObject panel_transfer_cargo;
    /// <summary>
    /// Unlike the animated panels, this state goes together with SetActive on panel_transfer_cargo;
    /// toggleTRANSFERpanel sets both at once.
    /// </summary>
    public bool panel_ship_transfer_state;
    public Animation panel_ship_transfer_anime;
    public GameObject panel_selected_cargo;
    public Text TXT_transfer_cargo_count;
    public GameObject panel_station_main;
    public GameObject panel_ship_pilot;
    public bool panel_ship_pilot_state;
    public Animation panel_ship_pilot_anime;
    public GameObject panel_ship_fleet;
    public bool panel_ship_fleet_state;
    public Animation panel_ship_fleet_anime;
    public GameObject panel_journal;
    public bool panel_journal_state;
    /// <summary>
    /// Details, life-support, journal and pilot states move together: opening any one of them
    /// through its toggle clears the other three, so at most one of the four is marked open.
    /// </summary>
    public bool panel_ship_details_state;
    public bool panel_ship_lifesupport_state;
    public GameObject panel_ship_details;
    public GameObject panel_ship_lifesupport;

    // UI HUD TEXT
    public Text stats_mouseover_txt;

    public GameObject panel_structure_admin;
    public GameObject panel_video;
    public GameObject panel_msgbox;
    public GameObject panel_scandata;
    public GameObject panel_gameoptions;
    public GameObject galaxy_mouse_over;
    public GameObject galaxy_ui_map;
    public GameObject panel_tactical;
    public Image tactical_ceiling_img;
    public Image tactical_stations_img;
    public Image tactical_resources_img;
    public Image tactical_structures_img;
    public Image tactical_ships_img;
    public Image tactical_warpgates_img;
    public Image tactical_crates_img;
    public Image tactical_turrets_range_img;
    public Image tactical_bookmarks_img;
    /// <summary>
    /// All start true in Start and are flipped by toggleTacticalOptions. toggleTacticalOverlay
    /// paints the matching image green when true and white when false, and uses them to decide
    /// which labels, rings, turret arcs and bookmarks are drawn.
    /// </summary>
    public bool tactical_ceiling_state;
    public bool tactical_stations_state;
    public bool tactical_resources_state;
    public bool tactical_structures_state;
    public bool tactical_ships_state;
    public bool tactical_warpgates_state;
    public bool tactical_crates_state;
    public bool tactical_turrets_range_state;
    public bool tactical_bookmarks_state;
    /// <summary>
    /// Map filter buttons; toggleMapFilter turns the one matching the chosen mode green and the
    /// rest white.
    /// </summary>
    public Image mapfilter_faction_img;
    public Image mapfilter_security_img;
    public Image mapfilter_environment_img;
    public Image mapfilter_missions_img;
    public Image mapfilter_assets_img;
    public Image mapfilter_unexplored_img;
    public Image mapfilter_bookmark_img;
    public GameObject panel_ship_target_tab_btn;
    public GameObject panel_ship_cargo_tab_btn;
    public GameObject panel_ship_stats_tab_btn;
    public GameObject panel_ship_autopilot_tab_btn;
    public GameObject panel_ship_navigation_tab_btn;
    public GameObject panel_ship_fleet_tab_btn;
    public GameObject panel_ship_pilot_btn;
    public GameObject panel_lounge;

    public GameObject panel_refinery;
    public GameObject panel_market;
    public GameObject panel_garage;
    public GameObject panel_hangar;
    public GameObject panel_storage;
    public GameObject panel_fabricator;
    public GameObject panel_university;
    public GameObject panel_missions;
    public GameObject panel_dialog;
    public GameObject panel_map_filter;
    public GameObject panel_assets;

    [Header("UI HUD")]
    public Text TXT_gamespeed;
    public Text TXT_speed;
    public Text TXT_maxspeed;
    public Text TXT_shield;
    public Text TXT_armor;
    public Text TXT_cargo;
    public Text TXT_energy;
    public Text TXT_lifesupport;
    public Text TXT_lifesupport_drain;
    public Text TXT_stats_tooltip;

    public Image IMG_shield;
    public Image IMG_armor;
    public Image IMG_energy;
    public Image IMG_lifesupport;
    public Image IMG_speed;
    public Image IMG_afterburner_speed;

    public Image IMG_HUD_shield;
    public Image IMG_HUD_armor;
    public Image IMG_HUD_energy;
    public Image IMG_HUD_lifesupport;
    public Image IMG_HUD_speed;
    public Image IMG_HUD_cargo;

    public RawImage IMG_cargo;
    public RawImage IMG_afterburner;
    public RawImage IMG_friendlyfire;

    // TARGETING UI
    public Text var_selected_name;
    public Text var_selected_type;
    public Text var_selected_distance;
    public RawImage selected_img_icon;
    public RawImage selected_img_pbar;
    public RawImage selected_img_dbar;
    public Text var_max_targets_ui;
    public GameObject selected_target_btn;

    public Text var_debug_fps;

    public Text TXT_crate_name;
    public GameObject elevator;
    public Text map_filter_tooltip;

    /// <summary>
    /// FPS accumulators: accum sums per-frame rates and frames counts the frames since the last
    /// refresh; both reset when timeleft runs out.
    /// </summary>
    float accum = 0f;
    int frames = 0;
    float timeleft;
    /// <summary>
    /// Copied from the main canvas every frame so the static hit tests, which have no canvas
    /// reference, can scale RectTransform sizes into screen pixels.
    /// </summary>
    public static float ui_scalefactor;

    /// <summary>
    /// Held as null so btn_close_transfer_panel can pass a GameObject variable to
    /// toggleTRANSFERpanel; a null CARGO sends that method down its close branch.
    /// </summary>
    public GameObject blank_gameobject;
    public Text fader_txt_loader;

    public Vector2 box_galaxy_pos;
    /// <summary>
    /// When not Vector2.zero, toggleTacticalOverlay moves panel_tactical here each time the overlay
    /// opens; zero leaves the panel where it is.
    /// </summary>
    public Vector2 box_tactical_pos;

    /// <summary>
    /// TACTICAL_* prefabs are instantiated by toggleTacticalOverlay and showTacticalTurrets and
    /// tagged so the next rebuild can find and remove them.
    /// </summary>
    public GameObject TACTICAL_grid;
    public GameObject TACTICAL_hud_item;
    public GameObject TACTICAL_hud_bookmark;
    public GameObject TACTICAL_turret;
    public GameObject TACTICAL_aoe_ring;
    public GameObject TACTICAL_line_item;
    /// <summary>
    /// Prefab that showUIHud instantiates per target and mode; it must carry an indicator_ui
    /// component.
    /// </summary>
    public GameObject indicator_ui;
    /// <summary>
    /// Starts as "Factions"; toggleMapFilter stores every mode here except "3D / 2D".
    /// </summary>
    public string MAP_FILTER_mode;

    public AudioSource ui_sfx;
    public AudioSource audio_sfx;
    /// <summary>
    /// Clip table shared by playGUISFX and playSFX; the panel toggles here use index 10 and the
    /// hover and tooltip handlers index 2.
    /// </summary>
    public AudioClip[] GUISFX;
    /// <summary>
    /// Culling mask copied from main_camera in Start, before toggleTacticalOverlay can clear the
    /// player_ship layer from the live mask in pilot view.
    /// </summary>
    public int CAMERA_oldMask;

    public GameObject drag_qty_box;

    /*------------------
    * MODULES FUNCTIONS
    */
    public Text module_tooltip;

    // panel_ui colors
    public Image MAIN_image_nav_header;
    public Image MAIN_image_nav_background;

    public Image MAIN_image_cargo_header;
    public Image MAIN_image_cargo_background;
    public Image MAIN_image_tcargo_header;
    public Image MAIN_image_tcargo_background;

    public Image MAIN_image_stats_header;
    public Image MAIN_image_stats_background;

    public Image MAIN_image_auto_header;
    public Image MAIN_image_auto_background;

    public Image MAIN_image_target_header;
    public Image MAIN_image_target_background;

    public Image MAIN_image_fleet_header;
    public Image MAIN_image_fleet_background;

    public Image MAIN_image_cargo_storage;

    // buttons colors
    public Image MAIN_image_cargo_btn_bg;
    public Image MAIN_image_stats_btn_bg;
    public Image MAIN_image_target_btn_bg;
    public Image MAIN_image_fleet_btn_bg;

    public Image MAIN_image_fleet_highlight_1;
    public Image MAIN_image_fleet_highlight_2;


    // BANDBOX SELECTION
    public GameObject MAIN_bandbox;
    /// <summary>
    /// Scan HUD activated when bandboxSelector starts.
    /// </summary>
    public GameObject MAIN_bandbox_hud;
    public Image MAIN_bandbox_image;
    /// <summary>
    /// True from the frame a drag rectangle starts until the mouse button is released; it lets a
    /// drag that began off the UI continue over panels.
    /// </summary>
    public bool MAIN_is_bandbox;
    /// <summary>
    /// Set when a drag ends and bandboxSelector starts, and cleared when that coroutine finishes,
    /// so it is true while targets are still being added one delay at a time.
    /// </summary>
    public bool MAIN_is_bandbox_scanning;
    /// <summary>
    /// Screen-pixel mouse position where the drag began, with the bottom-left origin
    /// Input.mousePosition uses; the rectangle is re-anchored here each frame.
    /// </summary>
    public Vector2 MAIN_bandbox_start_pos;
    public Vector2 MAIN_bandbox_current_pos;
    /// <summary>
    /// Latches true when a press begins over a panel_ui area, so the rest of that press draws
    /// nothing; Update clears it when the button is released.
    /// </summary>
    public bool MAIN_bandbox_blocked_ui_area;

    public bool MAIN_is_dragging_item;

    public Material MAT_hologram;

    // Use this for initialization
    void Start()
    {
        // A MAIN_title object present in the scene supplies the build number and leaves the fader
        // in "fade_wait"; without it the build is "Unknown" and the screen fades out straight
        // away.
        GameObject MAIN_title = GameObject.Find("MAIN_title");

        if (MAIN_title != null)
        {
            GlobalVars.VERSION_build_number = MAIN_title.GetComponent<MAIN_title>().VERSION_build_number;
            FADER_mode = "fade_wait";
        }
        else
        {
            GlobalVars.VERSION_build_number = "Unknown";
            FADER_mode = "fade_out";
        }


        // The fader must be active for Update's alpha changes to show; its starting alpha comes
        // from the scene.
        FADER.gameObject.SetActive(true);

        timeleft = updateInterval;

        // Every slide panel starts marked closed; the Animation components are cached here because
        // the toggle methods play clips on them.
        panel_ship_navigation_anime = panel_ship_navigation.GetComponent<Animation>();
        panel_ship_navigation_state = false;

        panel_ship_stats_anime = panel_ship_stats.GetComponent<Animation>();
        panel_ship_stats_state = false;

        panel_ship_cargo_anime = panel_ship_cargo.GetComponent<Animation>();
        panel_ship_cargo_state = false;

        panel_ship_target_anime = panel_ship_target.GetComponent<Animation>();
        panel_ship_target_state = false;

        panel_ship_autopilot_anime = panel_ship_autopilot.GetComponent<Animation>();
        panel_ship_autopilot_state = false;

        panel_ship_transfer_state = false;

        panel_ship_fleet_anime = panel_ship_fleet.GetComponent<Animation>();
        panel_ship_fleet_state = false;
        // Only the fleet panel is sent its slide-out clip at startup, putting it in line with its
        // false state; the other panels receive no clip here.
        panel_ship_fleet_anime.Play("fleet_slide_out");

        panel_ship_lifesupport_state = false;

        panel_journal_state = false;

        MAIN_cursor_id = 0;

        // Slot order is what callers depend on: slot 6 holds panel_station_main, matching
        // UI.PANEL_STATION = 6, and any reordering has to be mirrored in that enum and in the
        // literal indexes 5, 9 and 15 used later in this class.
        UI_PANEL[0] = panel_ship_target;
        UI_PANEL[1] = panel_ship_cargo;
        UI_PANEL[2] = panel_ship_modules;
        UI_PANEL[3] = panel_ship_stats;
        UI_PANEL[4] = panel_ship_autopilot;
        UI_PANEL[5] = panel_transfer_cargo;
        UI_PANEL[6] = panel_station_main;
        UI_PANEL[7] = panel_ship_navigation;
        UI_PANEL[8] = panel_debug;
        UI_PANEL[9] = panel_refinery;
        UI_PANEL[10] = panel_market;
        UI_PANEL[11] = panel_garage;
        UI_PANEL[12] = panel_hangar;
        UI_PANEL[13] = panel_storage;
        UI_PANEL[14] = panel_ship_pilot;
        UI_PANEL[15] = panel_fabricator;
        UI_PANEL[16] = panel_lounge;
        UI_PANEL[17] = panel_ship_fleet;
        UI_PANEL[18] = panel_ship_details;
        UI_PANEL[19] = panel_ship_lifesupport;
        UI_PANEL[20] = panel_gameoptions;
        UI_PANEL[21] = panel_university;
        UI_PANEL[22] = panel_missions;
        UI_PANEL[23] = panel_dialog;
        UI_PANEL[24] = panel_msgbox;
        UI_PANEL[25] = panel_bookmark;
        UI_PANEL[26] = panel_journal;
        UI_PANEL[27] = panel_structure_admin;

        // Publishes this object through the static GO; before this line runs, youDied's lookup
        // through GO has nothing to reach.
        GO = gameObject;

        blank_gameobject = null;

        // All tactical filters start enabled, so the first overlay shows every label, ring, turret
        // arc and bookmark the scan rules allow.
        tactical_ceiling_state = true;

        tactical_stations_state = true;
        tactical_resources_state = true;
        tactical_structures_state = true;
        tactical_ships_state = true;
        tactical_warpgates_state = true;
        tactical_crates_state = true;
        tactical_turrets_range_state = true;
        tactical_bookmarks_state = true;


        CAMERA_oldMask = main_camera.cullingMask;

        // Matches the button toggleMapFilter highlights for "Factions"; no map recolouring happens
        // until toggleMapFilter is called.
        MAP_FILTER_mode = "Factions";

        MAIN_is_dragging_item = false;
    }

    /// <summary>
    /// Runs once per frame in a fixed order: styling, debug key, cursor, FPS, fade, then ship
    /// readouts and the options key only while a player ship exists, and finally the drag
    /// rectangle, which runs even without a ship.
    /// </summary>
    void Update()
    {
        /*
         * UPDATE PANEL_UI STYLING
         */
        if (MAIN_image_nav_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            // Images are written only when their colour differs from the current option colour, so
            // a change in the options shows on the next frame; headers take ui_color_1 and
            // backgrounds ui_color_2.
            MAIN_image_nav_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_nav_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_nav_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_cargo_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_cargo_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_cargo_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_cargo_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        // The transfer-cargo images are the only ones in this block checked for null; every other
        // image here must be assigned or Update throws each frame.
        if (MAIN_image_tcargo_header != null)
        {
            if (MAIN_image_tcargo_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
            {
                MAIN_image_tcargo_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
            }
        }
        if (MAIN_image_tcargo_background != null)
        {
            if (MAIN_image_tcargo_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
            {
                MAIN_image_tcargo_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
            }
        }

        if (MAIN_image_stats_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_stats_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_stats_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_stats_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_auto_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_auto_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_auto_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_auto_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_target_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_target_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_target_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_target_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_fleet_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_fleet_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_fleet_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_fleet_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }



        // Tab button backgrounds and the two fleet highlights follow ui_color_3, the same colour
        // refreshUIcolorBtns paints onto tagged buttons.
        if (MAIN_image_cargo_btn_bg.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_cargo_btn_bg.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_stats_btn_bg.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_stats_btn_bg.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_target_btn_bg.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_target_btn_bg.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_fleet_btn_bg.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_fleet_btn_bg.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_fleet_highlight_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_fleet_highlight_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_fleet_highlight_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_fleet_highlight_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }

        // The cargo storage image uses the header colour, ui_color_1, rather than a background
        // colour.
        if (MAIN_image_cargo_storage.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_cargo_storage.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }

        /*
         * UPDATE DEBUG WINDOW
         */
        if (Input.GetKeyDown(KeyCode.End) || Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            // The debug panel is activated before FadeIn is called on it; pressing the key again
            // while it is open repeats both calls.
            panel_debug.SetActive(true);
            panel_debug.GetComponent<PANEL_debug>().FadeIn();
        }


        /*
         * SET MOUSE CURSOR STYLE
         */
        if (Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol) && MAIN_cursor_id != 3)
        {
            // The control key maps to id 3 and texture 1, alt to id 2 and texture 2, neither key
            // to id 1 and texture 0; comparing MAIN_cursor_id first keeps SetCursor from running
            // every frame a key is held.
            MAIN_cursor_id = 3;
            Cursor.SetCursor(MAIN_cursor[1], Vector2.zero, CursorMode.Auto);
        }
        else if (Input.GetKey(GlobalVars.KEY_OPTIONS_lalt) && MAIN_cursor_id != 2)
        {
            MAIN_cursor_id = 2;
            Cursor.SetCursor(MAIN_cursor[2], Vector2.zero, CursorMode.Auto);
        }
        else if (!Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt) && MAIN_cursor_id != 1)
        {
            MAIN_cursor_id = 1;
            Cursor.SetCursor(MAIN_cursor[0], Vector2.zero, CursorMode.Auto);
        }



        /*
         * UPDATE FPS COUNTER
         */
        timeleft -= Time.deltaTime;
        // Adds this frame's rate. Dividing timeScale by the scaled deltaTime cancels the time
        // scale: at 60 real frames per second with timeScale 3, deltaTime is 0.05 and 3 / 0.05 =
        // 60. The window length, by contrast, is measured in scaled time because timeleft
        // subtracts deltaTime.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0.0)
        {
            // Shows the mean of the per-frame rates with two decimals, for example 15 frames
            // summing to 900 display "60.00"; the counters then restart for the next window.
            var_debug_fps.text = (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }

        // Copied every frame so a change in canvas scale reaches the static hit tests on the same
        // frame.
        ui_scalefactor = ui_canvas_main_panel.scaleFactor;

        // Alpha moves by 2 per second, so a full fade from 1 to 0 or 0 to 1 takes about half a
        // second, and clicks stay blocked while it runs. The last step can pass 0 or 1, which
        // fails the range test on the next frame and drops into the reset branch.
        float fader_a = FADER.color.a;
        if (FADER_mode == "fade_out" && FADER.color.a > 0f)
        {
            GlobalVars.BLOCK_clicks = true;
            fader_a = fader_a - (Time.deltaTime * 2f);
            // The colour channels are forced to white on every step, so whatever RGB the fader had
            // before, such as the black youDied sets, is replaced on the first fade frame.
            FADER.color = new Color(1f, 1f, 1f, fader_a);
        }
        else if (FADER_mode == "fade_in" && FADER.color.a < 1f)
        {
            GlobalVars.BLOCK_clicks = true;
            fader_a = fader_a + (Time.deltaTime * 2f);
            FADER.color = new Color(1f, 1f, 1f, fader_a);
        }
        else
        {
            FADER_mode = "";
            GlobalVars.BLOCK_clicks = false;
        }

        // The readouts and the options key below need GlobalGUIVars.SHIP_gameobject; with no
        // player ship they are skipped entirely.
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            // Bars use a 0 to 1 fill while the text uses a percentage clamped to 0..9999 and
            // rounded: shield 375 of 500 gives 75, a fill of 0.75 and "75%". The fill value itself
            // is not clamped here.
            float dmg_health = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_shield) * 100;
            IMG_shield.fillAmount = (dmg_health * 0.01f);
            TXT_shield.text = Mathf.Clamp(dmg_health, 0f, 9999f).ToString("F0") + "%";
            float dmg_armor = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor) * 100;
            IMG_armor.fillAmount = (dmg_armor * 0.01f);
            TXT_armor.text = Mathf.Clamp(dmg_armor, 0f, 9999f).ToString("F0") + "%";
            float dmg_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_energy * 100;
            IMG_energy.fillAmount = (dmg_energy * 0.01f);
            TXT_energy.text = Mathf.Clamp(dmg_energy, 0f, 9999f).ToString("F0") + "%";

            float dmg_ls = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport * 100;
            IMG_lifesupport.fillAmount = (dmg_ls * 0.01f);
            TXT_lifesupport.text = Mathf.Clamp(dmg_ls, 0f, 9999f).ToString("F0") + "%";
            // Above a drain of 0.05 the text shows lifesupport divided by SHIP_ls_drain, formatted
            // as seconds: 600 at a drain of 0.5 gives 1200, shown as "20 MIN 00 SEC". At or below
            // 0.05 it reads NO HAZARD.
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_drain > 0.05f)
            {
                TXT_lifesupport_drain.text = convertSecondsToTimer(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_drain);
            }
            else
            {
                TXT_lifesupport_drain.text = "NO HAZARD";
            }

            // Speeds are thrust over mass times 100: the normal top speed uses
            // SHIP_max_active_thrust, the afterburner top speed SHIP_max_thrust, and the end of
            // the afterburner bar max active thrust times SHIP_afterburner. With active thrust
            // 500, mass 100 and current thrust 250, the limit is 500, rawspeed 250 and totalspeed
            // 50 percent.
            float rawspeedlimit = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_active_thrust / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_mass) * 100;
            float rawspeedlimitafterburner = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_thrust / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_mass) * 100;
            float rawspeedabdrainlimit = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_active_thrust * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_afterburner / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_mass * 100;
            float rawspeed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_thrust / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_mass * 100;
            float totalspeed = rawspeed / rawspeedlimit * 100;
            // Displayed Mps numbers are the raw values times 0.53, so a rawspeed of 200 shows as
            // 106; the percentage and the bars use the unscaled values.
            float speed_display_warp_factor_scale = 0.53f;
            float derrived_velocity = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_rigidbody.velocity.magnitude;
            // The limit printed after the slash is the afterburner top speed only while
            // SHIP_is_afterburner is set, otherwise the normal limit.
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_afterburner)
            {
                TXT_speed.text = (rawspeed * speed_display_warp_factor_scale).ToString("F0") + "  /  " + (rawspeedlimitafterburner * speed_display_warp_factor_scale).ToString("F0") + " Mps    ";
            }
            else
            {
                TXT_speed.text = (rawspeed * speed_display_warp_factor_scale).ToString("F0") + "  /  " + (rawspeedlimit * speed_display_warp_factor_scale).ToString("F0") + " Mps    ";
            }

            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().ECMTIMER_web > 0f)
            {
                // Written after the speed text, so an active ECMTIMER_web replaces it for that
                // frame.
                TXT_speed.text = "ECM MALFUNCTION";
            }

            // Game speed 0 shows PAUSED and 3 shows TURBO in rich-text colour; 1 clears the label,
            // and any other value leaves the previous text in place.
            if (GlobalVars.WORLD_OPTIONS_game_speed == 0)
            {
                TXT_gamespeed.text = "<color='orange'>PAUSED</color>";
            }
            else if (GlobalVars.WORLD_OPTIONS_game_speed == 1)
            {
                TXT_gamespeed.text = "";
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_speed.ToString("F0");
            }
            else if (GlobalVars.WORLD_OPTIONS_game_speed == 3)
            {
                TXT_gamespeed.text = "<color='lime'>TURBO</color>";
            }

            // A negative thrust would give a negative percentage; it is floored at 0 before it
            // becomes the fill.
            if (totalspeed < 0)
            {
                totalspeed = 0;
            }

            IMG_speed.fillAmount = totalspeed / 100;
            // While docked the percentage text reads 0 whatever the computed speed, but the bar
            // above still uses the computed value.
            if (GlobalVars.PLAYER_isdocked)
            {
                TXT_maxspeed.text = "0 %";
            }
            else
            {
                TXT_maxspeed.text = Mathf.Clamp(totalspeed, 0f, 9999f).ToString("F0") + " %";
            }
            if (rawspeed > rawspeedlimit)
            {
                // The afterburner bar shows how far rawspeed sits between the normal limit and the
                // afterburner-drain limit: limit 500, drain limit 750 and rawspeed 625 give (625 −
                // 500) / (750 − 500) = 0.5. At or below the normal limit the bar is empty.
                IMG_afterburner_speed.fillAmount = (rawspeed - rawspeedlimit) / (rawspeedabdrainlimit - rawspeedlimit);
            }
            else
            {
                IMG_afterburner_speed.fillAmount = 0;
            }
            // The afterburner icon turns green for either the toggled or the shift-held
            // afterburner flag.
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_afterburner || GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_shift_afterburner)
            {
                IMG_afterburner.GetComponent<RawImage>().color = new Color(0, 1f, 0, 1f);
            }
            else
            {
                IMG_afterburner.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
            }

            // Red while friendly fire is on and white otherwise; toggleSHIPfriendlyfire flips the
            // flag this reads.
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire)
            {
                IMG_friendlyfire.GetComponent<RawImage>().color = new Color(1f, 0, 0, 1f);
            }
            else
            {
                IMG_friendlyfire.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 1f);
            }

            // Shows current against maximum targets, the same two counts bandboxSelector compares
            // before adding a target.
            var_max_targets_ui.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count.ToString() + " / " +
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_target_count.ToString();

            /*
             * MOUSE / KEY INPUTS
             */
            if (Input.GetKeyDown(GlobalVars.KEY_OPTIONS_options_toggle))
            {
                // With no message box open the key goes through openWindow("game_options"), which
                // itself opens or closes the options panel; with a message box open the key only
                // closes that box. Because this sits inside the ship block, the key does nothing
                // without a player ship.
                if (panel_msgbox.activeSelf != true)
                {
                    openWindow("game_options");
                }
                else
                {
                    panel_msgbox.SetActive(false);
                }
            }
        }

        /*
        * BANDBOX CALL 
        */
        if (GlobalVars.GAME_galaxy_map_on == true || !Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol))
        {
            // The drag rectangle needs the control key option held and the galaxy map off;
            // otherwise a visible rectangle is hidden, and letting go of control mid-drag hides it
            // without starting a scan.
            if (MAIN_bandbox.activeSelf == true)
            {
                MAIN_bandbox.SetActive(false);
            }
        }
        else
        {
            Vector2 current_resolution = Input.mousePosition;
            // Only the reference width is used, to compute the rectangle's scale below.
            Vector2 canvas_resolution = ui_canvas_main_panel.GetComponent<CanvasScaler>().referenceResolution;
            if (Input.GetMouseButton(0))
            {
                if (!MAIN_bandbox_blocked_ui_area)
                {
                    bool bandbox_start_flag = true;
                    // Starting a press over a panel_ui area is refused, but once a rectangle is
                    // under way the UI test is skipped, so dragging across panels keeps resizing
                    // it.
                    if (checkMouseOverUI() && MAIN_is_bandbox == false)
                    {
                        bandbox_start_flag = false;
                    }

                    if (bandbox_start_flag)
                    {
                        if (MAIN_is_bandbox == false)
                        {
                            MAIN_is_bandbox = true;
                            // The first frame of a press only records the start point and shows
                            // the rectangle; sizing begins on the next frame.
                            MAIN_bandbox_start_pos = new Vector2(current_resolution.x, current_resolution.y);
                            MAIN_bandbox.SetActive(true);
                        }
                        else
                        {
                            // Ratio of canvas units to screen pixels: a 1920-wide reference
                            // resolution on a 1280-pixel-wide screen gives 1.5.
                            float canvas_scale = canvas_resolution.x / Screen.width;

                            // The rectangle is re-anchored at the start point each frame and sized
                            // by the absolute mouse offset; the sign of its scale then mirrors it
                            // per axis, x negative when the cursor is left of the start and y
                            // negative when the cursor is above it.
                            MAIN_bandbox.transform.position = MAIN_bandbox_start_pos;
                            Vector2 bandbox_final_pos = new Vector2(MAIN_bandbox_start_pos.x - current_resolution.x, MAIN_bandbox_start_pos.y - current_resolution.y);
                            int sign_x = 0;
                            int sign_y = 0;
                            if (bandbox_final_pos.x < 0)
                            {
                                sign_x = -1;
                            }
                            else
                            {
                                sign_x = 1;
                            }
                            if (bandbox_final_pos.y < 0)
                            {
                                sign_y = -1;
                            }
                            else
                            {
                                sign_y = 1;
                            }

                            // Multiplying by the sign gives absolute sizes: start (400, 300) and
                            // cursor (500, 200) give an offset of (−100, 100) and a size of (100,
                            // 100).
                            MAIN_bandbox.GetComponent<RectTransform>().sizeDelta = new Vector2(bandbox_final_pos.x * sign_x, bandbox_final_pos.y * sign_y);
                            MAIN_bandbox.transform.localScale = new Vector3(canvas_scale, canvas_scale, canvas_scale);
                            // Continuing that example, −(−100) = 100 is not below 0, so x scale
                            // stays positive; −100 is below 0, so y scale also stays positive,
                            // because the cursor moved down.
                            if ((bandbox_final_pos.x * -1f) < 0f)
                            {
                                MAIN_bandbox.transform.localScale = new Vector3(-canvas_scale, MAIN_bandbox.transform.localScale.y, canvas_scale);
                            }
                            else
                            {
                                MAIN_bandbox.transform.localScale = new Vector3(canvas_scale, MAIN_bandbox.transform.localScale.y, canvas_scale);
                            }

                            if ((bandbox_final_pos.y * -1f) < 0f)
                            {
                                MAIN_bandbox.transform.localScale = new Vector3(MAIN_bandbox.transform.localScale.x, canvas_scale, canvas_scale);
                            }
                            else
                            {
                                MAIN_bandbox.transform.localScale = new Vector3(MAIN_bandbox.transform.localScale.x, -canvas_scale, canvas_scale);
                            }
                        }
                    }
                    else
                    {
                        MAIN_bandbox_blocked_ui_area = true;
                    }
                }
            }
            else
            {
                // StartCoroutine runs bandboxSelector up to its first yield immediately, so the
                // coroutine reads the rectangle's size and position before the reset below shrinks
                // it to 1 by 1; moving that reset above the call would make the scan use a 1-unit
                // box.
                if (MAIN_is_bandbox == true)
                {
                    MAIN_is_bandbox_scanning = true;
                    StartCoroutine(bandboxSelector());
                }
                MAIN_is_bandbox = false;
                MAIN_bandbox_blocked_ui_area = false;
                MAIN_bandbox.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, 1f);
            }
        }

    }

    /// <summary>
    /// Coroutine started when a drag ends. It selects fleet members inside the rectangle at once,
    /// then walks tagged scene objects and adds the matching ones inside the rectangle to the
    /// ship's targeting, waiting a scan delay after each one added, and finally hides the
    /// rectangle.
    /// </summary>
    IEnumerator bandboxSelector()
    {
        MAIN_bandbox_hud.SetActive(true);
        MAIN_bandbox_hud.GetComponent<bandbox_scan_hud>().img_total.fillAmount = 0.01f;
        MAIN_bandbox_hud.GetComponent<bandbox_scan_hud>().img_scan.fillAmount = 0.01f;

        // Candidates are gathered once, in the order ships, stations, warpgates, structures,
        // crates, resources, which is also the order targets are added; objects spawned during the
        // scan are not considered.
        List<GameObject> NPCS = new List<GameObject>(GameObject.FindGameObjectsWithTag("NPC_SHIP"));
        NPCS.AddRange(new List<GameObject>(GameObject.FindGameObjectsWithTag("STATION")));
        NPCS.AddRange(new List<GameObject>(GameObject.FindGameObjectsWithTag("WARPGATE")));
        NPCS.AddRange(new List<GameObject>(GameObject.FindGameObjectsWithTag("STRUCTURE")));
        NPCS.AddRange(new List<GameObject>(GameObject.FindGameObjectsWithTag("CRATE")));
        NPCS.AddRange(new List<GameObject>(GameObject.FindGameObjectsWithTag("RESOURCE")));

        Vector3 screen_pos = new Vector3();

        // Box bounds are read once at the start and converted to a top-left origin so they can be
        // compared with WorldToScreenPoint results flipped the same way.
        float bbox_width = MAIN_bandbox.GetComponent<RectTransform>().sizeDelta.x;
        float bbox_height = MAIN_bandbox.GetComponent<RectTransform>().sizeDelta.y;
        float bbox_posx = MAIN_bandbox.transform.position.x;
        // Worked example with Screen.height 1000: start y 300 gives bbox_posy 700; if the cursor
        // went up to y 400, the y scale is negative and the top edge becomes 700 − 100 = 600, so
        // the box covers flipped y 600..700, which is screen y 300..400.
        float bbox_posy = Screen.height - MAIN_bandbox.transform.position.y;
        // A negative x scale means the cursor went left of the start, so the left edge moves left
        // by the width.
        if (MAIN_bandbox.transform.localScale.x < 0)
        {
            bbox_posx -= bbox_width;
        }
        if (MAIN_bandbox.transform.localScale.y < 0)
        {
            bbox_posy -= bbox_height;
        }

        // Every fleet member's selection flag is cleared first, so a drag replaces the previous
        // merc selection. Members are not subject to the target limit or the scan settings, and
        // their markers last 1 second.
        foreach (PLAYER_FLEET PLAYER_FLEET_MEMBER in GlobalVars.PLAYER_fleet)
        {
            if (PLAYER_FLEET_MEMBER != null )
            {
                if (PLAYER_FLEET_MEMBER.FLEETgameobject != null)
                {
                    PLAYER_FLEET_MEMBER.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc = false;
                    screen_pos = main_camera.WorldToScreenPoint(PLAYER_FLEET_MEMBER.FLEETgameobject.transform.position);

                    screen_pos.y = Screen.height - screen_pos.y;
                    // z > 0 keeps only points in front of the camera, since points behind it can
                    // still project inside the box. The box test uses strict inequalities, so an
                    // object exactly on an edge is left out.
                    if (screen_pos.z > 0)
                    {
                        if (screen_pos.x > bbox_posx && screen_pos.x < bbox_posx + bbox_width)
                        {
                            if (screen_pos.y > bbox_posy && screen_pos.y < bbox_posy + bbox_height)
                            {
                                PLAYER_FLEET_MEMBER.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc = true;
                                GameObject ground_marker = Instantiate(GlobalPrefabs.ITEMPF[8], PLAYER_FLEET_MEMBER.FLEETgameobject.transform.position, Quaternion.identity);
                                Destroy(ground_marker, 1f);
                            }
                        }
                    }
                }
            }
        }

        foreach (GameObject GO in NPCS)
        {
            // The ship and the object are rechecked on every iteration because the coroutine
            // yields between additions and either may be destroyed meanwhile.
            if (GlobalGUIVars.SHIP_gameobject != null && GO != null)
            {
                screen_pos = main_camera.WorldToScreenPoint(GO.transform.position);
                screen_pos.y = Screen.height - screen_pos.y;
                // The cap is tested before the category filters and the box test, so once the ship
                // holds SHIP_max_target_count targets the next candidate of any kind, inside the
                // box or not, ends the scan with a notification.
                if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count < GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_target_count)
                {

                    // Each category passes when its SETTING_pscan flag is on, or for every
                    // category when SETTING_pscan_bandbox is off. The tests only set addFlag and
                    // never clear it, so a non-merc raider still passes through SETTING_pscan_npc
                    // when SETTING_pscan_raider is off, and a merc ship passes only through the
                    // raider or law tests.
                    bool addFlag = false;

                    // Resources split on RESOURCE_type: "Asteroid" follows SETTING_pscan_asteroid
                    // and any other type follows SETTING_pscan_junk.
                    if (GO.tag == "RESOURCE" && GO.GetComponent<RESOURCE>().RESOURCE_type == "Asteroid")
                    {
                        if (GlobalVars.SETTING_pscan_asteroid == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }
                    if (GO.tag == "RESOURCE" && GO.GetComponent<RESOURCE>().RESOURCE_type != "Asteroid")
                    {
                        if (GlobalVars.SETTING_pscan_junk == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }
                    if (GO.tag == "NPC_SHIP" && GO.GetComponent<NPC_SHIP>().SHIP_is_raider)
                    {
                        if (GlobalVars.SETTING_pscan_raider == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }
                    if (GO.tag == "NPC_SHIP" && GO.GetComponent<NPC_SHIP>().SHIP_is_law)
                    {
                        if (GlobalVars.SETTING_pscan_law == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }
                    if (GO.tag == "NPC_SHIP" && GO.GetComponent<NPC_SHIP>().SHIP_is_merc == false)
                    {
                        if (GlobalVars.SETTING_pscan_npc == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }
                    if (GO.tag == "STATION")
                    {
                        if (GlobalVars.SETTING_pscan_station == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }
                    if (GO.tag == "STRUCTURE")
                    {
                        if (GlobalVars.SETTING_pscan_structure == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }
                    if (GO.tag == "WARPGATE")
                    {
                        if (GlobalVars.SETTING_pscan_warpgate == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }
                    if (GO.tag == "CRATE")
                    {
                        if (GlobalVars.SETTING_pscan_crate == true || GlobalVars.SETTING_pscan_bandbox == false)
                        {
                            addFlag = true;
                        }
                    }

                    if (addFlag)
                    {
                        if (screen_pos.z > 0)
                        {
                            if (screen_pos.x > bbox_posx && screen_pos.x < bbox_posx + bbox_width)
                            {
                                if (screen_pos.y > bbox_posy && screen_pos.y < bbox_posy + bbox_height)
                                {
                                    // Each hit is added to targeting and marked for 3 seconds
                                    // before the wait, so the marker appears as the object is
                                    // added.
                                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(GO);
                                    GameObject ground_marker = Instantiate(GlobalPrefabs.ITEMPF[8], GO.transform.position, Quaternion.identity);
                                    Destroy(ground_marker, 3f);

                                    // The delay per added target is 1 − SHIP_scan_pulsespeed /
                                    // 100, held within 0.05..1 seconds: pulse speed 40 waits 0.6
                                    // s, 100 or more waits 0.05 s, and a negative value waits 1 s.
                                    float scan_delay = 1 - (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scan_pulsespeed * 0.01f);
                                    scan_delay = Mathf.Clamp(scan_delay, 0.05f, 1f);
                                    // Only added targets cost a wait; candidates outside the box
                                    // or filtered out are passed over within the same frame.
                                    yield return new WaitForSeconds(scan_delay);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The break ends the candidate loop, but the rectangle is still hidden and the
                    // scanning flag cleared below.
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("max_targets.png", "Maximum Targets Acquired", "Your ship's targeting computer has reached the maximum number of targets it can retain at once. Remove an item from your targeting panel before attempting to target another object.");
                    break;
                }
            }
        }

        MAIN_bandbox.SetActive(false);
        MAIN_is_bandbox_scanning = false;
    }

    /*
     * PANEL SLIDER FUNCTIONS 
    */
    public void openWindow(string panelname)
    {
        // Recognises three names, and any other name only plays the click sound. "game_options"
        // closes the options panel through PANEL_options when it is already active, and otherwise
        // activates and opens it.
        playGUISFX(10);

        if (panelname == "ship_menu")
        {
            panel_ship_menu.SetActive(true);
            // The ship menu and editor each also set a matching GlobalVars flag; the editor
            // additionally turns on ship_screen_camera.
            GlobalVars.panel_ship_menu_is_active = true;
        }
        if (panelname == "ship_editor")
        {
            panel_ship_editor.SetActive(true);
            GlobalVars.panel_ship_editor_is_active = true;
            ship_screen_camera.transform.gameObject.SetActive(true);
        }
        if (panelname == "game_options")
        {
            if (panel_gameoptions.activeSelf)
            {
                panel_gameoptions.GetComponent<PANEL_options>().closeOptions();
            }
            else
            {
                panel_gameoptions.SetActive(true);
                panel_gameoptions.GetComponent<PANEL_options>().openOptions();
            }
        }
    }

    // UI panel states for saving
    public string getPanelStates()
    {
        // Saved as seven comma-separated bool strings in the order navigation, cargo, missions,
        // stats, autopilot, target, fleet, for example "False,True,False,False,False,True,False".
        // Missions uses the panel's active flag instead of a state bool, and a reader has to take
        // the fields in this same order.
        return panel_ship_navigation_state.ToString() + "," +
            panel_ship_cargo_state.ToString() + "," +
            panel_missions.activeSelf.ToString() + "," +
            panel_ship_stats_state.ToString() + "," +
            panel_ship_autopilot_state.ToString() + "," +
            panel_ship_target_state.ToString() + "," +
            panel_ship_fleet_state.ToString();
    }

    // STATS + NAVIGATION PANELS

    public void toggleNAVIGATIONpanel()
    {
        // Sound 10 is the click every panel toggle here plays. Only opening repaints the
        // ui_color_btn buttons; closing just plays the slide-out clip.
        playGUISFX(10);

        if (panel_ship_navigation_state == false)
        {
            panel_ship_navigation_state = true;
            panel_ship_navigation_anime.Play("navigation_slide_in");
            refreshUIcolorBtns();
        }
        else
        {
            panel_ship_navigation_state = false;
            panel_ship_navigation_anime.Play("navigation_slide_out");
        }
    }
    public void toggleSTATSpanel(string viewmode)
    {
        playGUISFX(10);

        if (panel_ship_stats_state == false)
        {
            panel_ship_stats_state = true;
            panel_ship_stats_anime.Play("stats_slide_in");
            refreshUIcolorBtns();
        }
        else
        {
            panel_ship_stats_state = false;
            panel_ship_stats_anime.Play("stats_slide_out");
        }
    }

    public void toggleMissionTipBox()
    {
        playGUISFX(10);

        // This box has no state bool; its active flag is its state, which toggleAllPanelsOn also
        // reads.
        if (STATSbox_mission.activeSelf)
        {
            STATSbox_mission.SetActive(false);
        }
        else
        {
            STATSbox_mission.SetActive(true);
            refreshUIcolorBtns();
        }
    }

    public void statsToolTip(string tooltip)
    {
        TXT_stats_tooltip.text = tooltip;
        // Sound 2 is the one the hover, tooltip and filter handlers in this class play.
        playGUISFX(2);
    }

    public void statsToolTipReadout(string tooltip)
    {
        playGUISFX(2);
        // The four keywords become live current/max readouts rounded to whole numbers, so "armor"
        // with 320.4 of 800 shows "Armor 320 / 800"; any other text is shown unchanged. The
        // keywords need a player ship, since SHIP_gameobject is not null-checked here.
        if (tooltip == "shields")
        {
            tooltip = "Shields " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield.ToString("F0") + " / " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_shield.ToString("F0");
        }
        if (tooltip == "armor")
        {
            tooltip = "Armor " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor.ToString("F0") + " / " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor.ToString("F0");
        }
        if (tooltip == "energy")
        {
            tooltip = "Energy " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy.ToString("F0") + " / " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_energy.ToString("F0");
        }
        if (tooltip == "lifesupport")
        {
            tooltip = "Life Support " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport.ToString("F0") + " / " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport.ToString("F0");
        }
        TXT_stats_tooltip.text = tooltip;
    }

    // CARGO PANEL

    public void toggleCARGOpanel()
    {
        playGUISFX(10);

        // Flips the state before choosing the clip, where the other toggles branch first;
        // updateCargo runs on both opening and closing.
        panel_ship_cargo_state = !panel_ship_cargo_state;
        if (panel_ship_cargo_state == true)
        {
            panel_ship_cargo_anime.Play("cargo_slide_in");
            refreshUIcolorBtns();
        }
        else
        {
            panel_ship_cargo_anime.Play("cargo_slide_out");
        }
        panel_ship_cargo.GetComponent<PANEL_cargo>().updateCargo();
    }

    // TARGET PANEL

    public void toggleTARGETINGpanel()
    {
        playGUISFX(10);

        if (panel_ship_target_state == false)
        {
            panel_ship_target_state = true;
            panel_ship_target_anime.Play("target_slide_in");
            refreshUIcolorBtns();
        }
        else
        {
            panel_ship_target_state = false;
            panel_ship_target_anime.Play("target_slide_out");
        }
    }

    // AUTOPILOT PANEL

    public void toggleAUTOPILOTpanel()
    {
        playGUISFX(10);

        if (panel_ship_autopilot_state == false)
        {
            panel_ship_autopilot_state = true;
            panel_ship_autopilot_anime.Play("autopilot_slide_id");
            refreshUIcolorBtns();
        }
        else
        {
            panel_ship_autopilot_state = false;
            panel_ship_autopilot_anime.Play("autopilot_slide_out");
        }

    }

    // PILOT / SKILLS / LIFESUPPORT PANELS
    public void togglePILOTpanel()
    {
        playGUISFX(10);

        // Opening the pilot panel closes details, life support and journal. The pilot panel is
        // never deactivated here: it is shown by anchoring it at y −455 and hidden by moving it to
        // y 1000.
        if (panel_ship_pilot_state == false)
        {
            panel_ship_lifesupport_state = false;
            panel_ship_details_state = false;
            panel_ship_lifesupport.SetActive(false);
            panel_ship_details.SetActive(false);
            panel_journal_state = false;
            panel_journal.SetActive(false);

            panel_ship_pilot_state = true;
            panel_ship_pilot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -455f);
            // The pilot panel opens on its SKILLS view; toggleMapFilter("Assets") switches the
            // same panel to ASSETS.
            panel_ship_pilot.GetComponent<PANEL_pilot>().showViewMode("SKILLS");
            panel_ship_pilot.GetComponent<PANEL_pilot>().FadeIn();
        }
        else
        {
            panel_ship_pilot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 1000f);
            panel_ship_pilot_state = false;
        }
    }

    public void toggleFLEETpanel()
    {
        playGUISFX(10);

        if (panel_ship_fleet_state == false)
        {
            panel_ship_fleet_state = true;
            panel_ship_fleet_anime.Play("fleet_slide_in");
            // The fleet list is reloaded on each opening; the PANEL_fleet component is looked up
            // on the same object as the fleet Animation.
            panel_ship_fleet_anime.GetComponent<PANEL_fleet>().loadFleetList();
            refreshUIcolorBtns();
        }
        else
        {
            panel_ship_fleet_state = false;
            panel_ship_fleet_anime.Play("fleet_slide_out");
        }
    }

    public void toggleSHIPDETAILSpanel()
    {
        playGUISFX(10);

        // The panel's active flag decides the direction: an inactive panel is refreshed and faded
        // in, an active one is marked closed. Either way the SetActive call below applies the
        // state after the life-support panel is hidden and the pilot panel moved away.
        if (!panel_ship_details.activeSelf)
        {
            panel_ship_details_state = true;
            panel_ship_details.GetComponent<PANEL_ship_details>().updateStats();
            panel_ship_details.GetComponent<PANEL_ship_details>().showModules();
            panel_ship_details.GetComponent<PANEL_ship_details>().FadeIn();
        }
        else
        {
            panel_ship_details_state = false;
        }

        panel_ship_lifesupport_state = false;
        panel_ship_lifesupport.SetActive(false);
        panel_ship_pilot_state = false;
        // Moving the pilot panel away from here parks it at x −17, y 1000, whereas
        // togglePILOTpanel parks it at x 0.
        panel_ship_pilot.GetComponent<RectTransform>().anchoredPosition = new Vector2(-17f, 1000f);
        panel_ship_details.SetActive(panel_ship_details_state);
        panel_journal_state = false;
        panel_journal.SetActive(false);
    }

    public void toggleSHIPLIFESUPPORTpanel()
    {
        playGUISFX(10);

        // Same pattern as the details panel: resetLS and FadeIn run on opening, and SetActive
        // applies the state after details and pilot are put away.
        if (!panel_ship_lifesupport.activeSelf)
        {
            panel_ship_lifesupport_state = true;
            panel_ship_lifesupport.GetComponent<PANEL_lifesupport>().resetLS();
            panel_ship_lifesupport.GetComponent<PANEL_lifesupport>().FadeIn();
        }
        else
        {
            panel_ship_lifesupport_state = false;
        }

        panel_ship_details_state = false;
        panel_ship_details.SetActive(false);
        panel_ship_pilot_state = false;
        panel_ship_pilot.GetComponent<RectTransform>().anchoredPosition = new Vector2(-17f, 1000f);
        panel_ship_lifesupport.SetActive(panel_ship_lifesupport_state);
        panel_journal_state = false;
        panel_journal.SetActive(false);
    }

    public void toggleSHIPJournalpanel()
    {
        playGUISFX(10);

        // Opening calls showMode("LOGS") and FadeIn without calling SetActive(true) here, while
        // closing deactivates the journal directly.
        if (!panel_journal.activeSelf)
        {
            panel_journal_state = true;
            panel_journal.GetComponent<PANEL_journal>().showMode("LOGS");
            panel_journal.GetComponent<PANEL_journal>().FadeIn();
        }
        else
        {
            panel_journal_state = false;
            panel_journal.SetActive(false);
        }

        panel_ship_details_state = false;
        panel_ship_details.SetActive(false);
        panel_ship_pilot_state = false;
        panel_ship_pilot.GetComponent<RectTransform>().anchoredPosition = new Vector2(-17f, 1000f);
        panel_ship_lifesupport_state = false;
        panel_ship_lifesupport.SetActive(false);
    }

    // POWER OPTIONS

    public void toggleSHIPafterburner()
    {
        playGUISFX(10);

        // Turning auto afterburner off also clears SHIP_is_afterburner, so on the next frame
        // Update's speed text falls back to the normal limit and the afterburner icon turns white
        // unless the shift afterburner is held.
        if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_auto_afterburner == false)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_auto_afterburner = true;
        }
        else
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_auto_afterburner = false;
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_afterburner = false;
        }
    }

    public void toggleSHIPfriendlyfire()
    {
        playGUISFX(10);

        // Only flips the flag and posts a notification; Update turns the friendly-fire icon red or
        // white from the flag on the next frame.
        if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire == false)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire = true;
            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("friendly_fire_on.png", "Friendly Fire Active", "You have activated Friendly Fire. Your modules will deliver damage to any target, regardless of faction.");
        }
        else
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_friendly_fire = false;
            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("friendly_fire_off.png", "Friendly Fire Disabled", "Your modules will no longer fire upon friendly faction targets.");
        }
    }

    public void refreshUIcolorBtns()
    {
        // GameObject.FindGameObjectsWithTag returns only active objects, so buttons on inactive
        // objects keep their old colour until a later call after they are shown.
        GameObject[] color_btns = GameObject.FindGameObjectsWithTag("ui_color_btn");
        foreach (GameObject color_btn in color_btns)
        {
            if (color_btn != null)
            {
                if (color_btn.GetComponent<Image>() != null)
                {
                    color_btn.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
                }
            }
        }
    }

    public void toggleAllPanelsOn(string mode)
    {
        playGUISFX(10);

        // bool.Parse accepts "true" or "false" in any letter case and throws FormatException for
        // anything else, so callers must pass one of those strings.
        bool mode_state = bool.Parse(mode);

        // bring every panel to the requested state
        if (panel_ship_navigation_state != mode_state)
        {
            // Only panels whose state differs are toggled, so panels already in the requested
            // state replay no clip or sound. The bool is set to the opposite of the target so the
            // toggle's own flip lands on mode_state: with mode "true" and cargo closed, cargo is
            // set false, toggleCARGOpanel flips it to true and plays cargo_slide_in.
            panel_ship_navigation_state = !mode_state;
            toggleNAVIGATIONpanel();
        }
        if (panel_ship_cargo_state != mode_state)
        {
            panel_ship_cargo_state = !mode_state;
            toggleCARGOpanel();
        }
        if (panel_ship_stats_state != mode_state)
        {
            panel_ship_stats_state = !mode_state;
            toggleSTATSpanel("");
        }
        if (panel_ship_autopilot_state != mode_state)
        {
            panel_ship_autopilot_state = !mode_state;
            toggleAUTOPILOTpanel();
        }
        if (panel_ship_target_state != mode_state)
        {
            panel_ship_target_state = !mode_state;
            toggleTARGETINGpanel();
        }
        if (panel_ship_fleet_state != mode_state)
        {
            panel_ship_fleet_state = !mode_state;
            toggleFLEETpanel();
        }
        // The mission box goes by its active flag, and toggleMissionTipBox flips that flag
        // directly.
        if (STATSbox_mission.activeSelf != mode_state)
        {
            toggleMissionTipBox();
        }
    }

    public void mouseOverToggleBtns(string data)
    {
        playGUISFX(2);

        // Hover text for the toggle buttons; mouseOutToggleBtns clears it.
        stats_mouseover_txt.text = data;
    }
    public void mouseOutToggleBtns()
    {
        stats_mouseover_txt.text = "";
    }

    /*
* TRANSFER CARGO PANEL
*/
    public void toggleTRANSFERpanel(GameObject CARGO, string state)
    {
        playGUISFX(10);

        // Opens only for a non-null CARGO with state "open"; any other combination closes the
        // panel and clears the ship's SHIP_transfer_cargo_target.
        if (CARGO != null && state == "open")
        {
            panel_selected_cargo = CARGO;
            panel_ship_transfer_state = true;
            panel_transfer_cargo.SetActive(true);
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target = CARGO;
            // Crates and lockboxes both read their name from CRATE and NPC ships from NPC_SHIP;
            // other tags leave the previous name in the label.
            if (CARGO.tag == "CRATE" || CARGO.tag == "LOCKBOX")
            {
                TXT_crate_name.text = CARGO.GetComponent<CRATE>().CRATE_name;
            }
            if (CARGO.tag == "NPC_SHIP")
            {
                TXT_crate_name.text = CARGO.GetComponent<NPC_SHIP>().SHIP_name;
            }
            // UI_PANEL[5] is panel_transfer_cargo as filled in Start, so this refreshes the panel
            // just activated with the target's cargo.
            UI_PANEL[5].GetComponent<TRANSFER_CARGO>().updateTransferCargo(CARGO);
        }
        else
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target = null;
            panel_ship_transfer_state = false;
            panel_transfer_cargo.SetActive(false);
        }
    }
    public void btn_close_transfer_panel()
    {
        blank_gameobject = null;
        toggleTRANSFERpanel(blank_gameobject, "close");
    }

    // MODULE ACTIVATION

    public void allModulesOn()
    {
        playGUISFX(10);

        // Iterates the direct children of the module box; the child named "btn_lock_all" is
        // skipped and every other child must carry list_module_script or this throws.
        foreach (Transform child in panel_ship_modules_box.transform)
        {
            if (child.gameObject.name != "btn_lock_all")
            {
                child.GetComponent<list_module_script>().MODULE_is_active = true;
            }
        }
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("modules_on.png", "Modules Online", "All active modules have been activated and are currently online.");
    }

    public void allModulesOff()
    {
        playGUISFX(10);

        foreach (Transform child in panel_ship_modules_box.transform)
        {
            if (child.gameObject.name != "btn_lock_all")
            {
                child.GetComponent<list_module_script>().MODULE_is_active = false;
            }
        }
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("modules_off.png", "Modules Offline", "You have disabled your ship's active modules. All modules are currently offline.");
    }

    public void allModulesTarget()
    {
        playGUISFX(10);

        // Unlike allModulesOn and allModulesOff, this needs a player ship and does nothing without
        // one; with a ship it calls clickClearTargetButton on each module row and then posts the
        // notification.
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            foreach (Transform child in panel_ship_modules_box.transform)
            {
                if (child.gameObject.name != "btn_lock_all")
                {
                    child.GetComponent<list_module_script>().clickClearTargetButton();
                }
            }
            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("modules_targets.png", "All Modules to Target", "All powered modules have been assigned the ship's current target.");
        }
    }

    /// <summary>
    /// Hit test against every active panel_ui object. Each panel's rectangle is centred on its
    /// transform.position, with width and height scaled by ui_scalefactor and the panel's own
    /// localScale.x: a 400-wide panel at x 960 with scale factor 1.5 spans 660..1260.
    /// </summary>
    public static bool checkMouseOverUI()
    {
        Vector2 current_resolution = Input.mousePosition;
        bool checkMouseAreaFlag = false;

        // Only active objects are found, so panels that are deactivated never block.
        GameObject[] ui_array = GameObject.FindGameObjectsWithTag("panel_ui");

        List<GameObject> UIS = new List<GameObject>();
        UIS.AddRange(new List<GameObject>(ui_array));

        foreach (GameObject GO in UIS)
        {
            if (GO != null && GO.activeSelf == true)
            {
                float scale = ui_scalefactor * GO.transform.localScale.x;
                if (current_resolution.x >= GO.transform.position.x - GO.GetComponent<RectTransform>().rect.width * scale / 2f)
                {
                    // The upper bound works out to position plus half the scaled size, the mirror
                    // of the lower bound; the same shape repeats in the helpers below.
                    if (current_resolution.x <= (GO.GetComponent<RectTransform>().rect.width * scale) + GO.transform.position.x - GO.GetComponent<RectTransform>().rect.width * scale / 2f)
                    {
                        if (current_resolution.y >= GO.transform.position.y - GO.GetComponent<RectTransform>().rect.height * scale / 2f)
                        {
                            if (current_resolution.y <= (GO.GetComponent<RectTransform>().rect.height * scale) + GO.transform.position.y - GO.GetComponent<RectTransform>().rect.height * scale / 2f)
                            {
                                // Refinery and fabricator panels with a CanvasGroup alpha of 0 are
                                // active but invisible and do not count as a hit. The match is by
                                // object name and reads UI_PANEL[9] and UI_PANEL[15], so Start
                                // must have run and those panels must keep those names.
                                if (GO.name == "panel_refinery" && UI_PANEL[9].GetComponent<CanvasGroup>().alpha == 0f)
                                {

                                }
                                else if (GO.name == "panel_fabricator" && UI_PANEL[15].GetComponent<CanvasGroup>().alpha == 0f)
                                {

                                }
                                else
                                {
                                    checkMouseAreaFlag = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        if (checkMouseAreaFlag)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same centred-rectangle test for objects carrying the given tag, but scaled by ui_scalefactor
    /// only, ignoring each object's localScale, and stopping at the first hit.
    /// </summary>
    public static bool checkMouseOverUItag(string checktag)
    {
        Vector2 current_resolution = Input.mousePosition;
        bool checkMouseAreaFlag = false;

        GameObject[] ui_array = GameObject.FindGameObjectsWithTag(checktag);

        foreach (GameObject GO in ui_array)
        {
            if (GO != null && GO.activeSelf == true)
            {
                if (current_resolution.x >= GO.transform.position.x - GO.GetComponent<RectTransform>().rect.width * ui_scalefactor / 2f)
                {
                    if (current_resolution.x <= (GO.GetComponent<RectTransform>().rect.width * ui_scalefactor) + GO.transform.position.x - GO.GetComponent<RectTransform>().rect.width * ui_scalefactor / 2f)
                    {
                        if (current_resolution.y >= GO.transform.position.y - GO.GetComponent<RectTransform>().rect.height * ui_scalefactor / 2f)
                        {
                            if (current_resolution.y <= (GO.GetComponent<RectTransform>().rect.height * ui_scalefactor) + GO.transform.position.y - GO.GetComponent<RectTransform>().rect.height * ui_scalefactor / 2f)
                            {
                                checkMouseAreaFlag = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (checkMouseAreaFlag)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Like checkMouseOverUItag, but returns the first hit object, in FindGameObjectsWithTag order,
    /// or null when the mouse is over none.
    /// </summary>
    public static GameObject checkMouseOverUItagGO(string checktag)
    {
        Vector2 current_resolution = Input.mousePosition;
        bool checkMouseAreaFlag = false;
        GameObject FoundGO = null;

        GameObject[] ui_array = GameObject.FindGameObjectsWithTag(checktag);

        foreach (GameObject GO in ui_array)
        {
            if (GO != null && GO.activeSelf == true)
            {
                if (current_resolution.x >= GO.transform.position.x - GO.GetComponent<RectTransform>().rect.width * ui_scalefactor / 2f)
                {
                    if (current_resolution.x <= (GO.GetComponent<RectTransform>().rect.width * ui_scalefactor) + GO.transform.position.x - GO.GetComponent<RectTransform>().rect.width * ui_scalefactor / 2f)
                    {
                        if (current_resolution.y >= GO.transform.position.y - GO.GetComponent<RectTransform>().rect.height * ui_scalefactor / 2f)
                        {
                            if (current_resolution.y <= (GO.GetComponent<RectTransform>().rect.height * ui_scalefactor) + GO.transform.position.y - GO.GetComponent<RectTransform>().rect.height * ui_scalefactor / 2f)
                            {
                                checkMouseAreaFlag = true;
                                FoundGO = GO;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (checkMouseAreaFlag)
        {
            return FoundGO;
        }

        return null;
    }

    /// <summary>
    /// Tests a single UI_PANEL slot with the same rectangle as checkMouseOverUItag; panelID must be
    /// 0..27 or the array index throws, and a null or inactive slot returns false.
    /// </summary>
    public static bool checkMouseOverUIPanel(int panelID)
    {
        Vector2 current_resolution = Input.mousePosition;
        bool checkMouseAreaFlag = false;

        GameObject GO = UI_PANEL[panelID];

        if (GO != null && GO.activeSelf == true)
        {
            if (current_resolution.x >= GO.transform.position.x - GO.GetComponent<RectTransform>().rect.width * ui_scalefactor / 2f)
            {
                if (current_resolution.x <= (GO.GetComponent<RectTransform>().rect.width * ui_scalefactor) + GO.transform.position.x - GO.GetComponent<RectTransform>().rect.width * ui_scalefactor / 2f)
                {
                    if (current_resolution.y >= GO.transform.position.y - GO.GetComponent<RectTransform>().rect.height * ui_scalefactor / 2f)
                    {
                        if (current_resolution.y <= (GO.GetComponent<RectTransform>().rect.height * ui_scalefactor) + GO.transform.position.y - GO.GetComponent<RectTransform>().rect.height * ui_scalefactor / 2f)
                        {
                            checkMouseAreaFlag = true;
                        }
                    }
                }
            }
        }

        if (checkMouseAreaFlag)
        {
            return true;
        }

        return false;
    }




    public void playGUISFX(int sound_id)
    {
        // PlayOneShot layers the clip over anything already playing on ui_sfx, so rapid clicks
        // overlap instead of cutting each other off; sound_id must be a valid GUISFX index.
        ui_sfx.clip = GUISFX[sound_id];
        ui_sfx.PlayOneShot(GUISFX[sound_id], 1.0F);
    }

    public void playSFX(int sound_id)
    {
        // Play restarts audio_sfx with this clip, so a second call stops the first sound; it
        // shares the GUISFX table with playGUISFX.
        audio_sfx.clip = GUISFX[sound_id];
        audio_sfx.Play();
    }

    public void youDied()
    {
        // With the overlay on, a "refresh" rebuild runs first; it does not flip
        // PLAYER_tactical_overlay.
        if (GlobalVars.PLAYER_tactical_overlay == true)
        {
            GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
        }

        // Starts a fade from transparent: Update raises the alpha by 2 per second, writes the
        // colour back as white, and clears the mode once alpha reaches 1.
        FADER_mode = "fade_in";
        FADER.color = new Color(0f, 0f, 0f, 0f);
        panel_ship_lifesupport.GetComponent<PANEL_lifesupport>().resetLS();
        panel_LS_warning.SetActive(false);
        // Flags the ship dead before the death panel is shown and faded in.
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_dead = true;
        panel_death.SetActive(true);
        panel_death.GetComponent<PANEL_death>().FadeIn();
    }

    public void showUIHud(string mode, float dmg_value, GameObject target_gameobject)
    {
        // GameObject.Find only finds active objects, so indicators are suppressed only while an
        // object named panel_DEATH is active.
        if (GameObject.Find("panel_DEATH") != null)
        {
            // quit function if the game has ended / player is dead
            return;
        }

        GameObject[] indicator = GameObject.FindGameObjectsWithTag("indicator_ui");
        bool add_flag = false;
        // Hits on the same target with the same mode merge into one indicator: 30 then 45 damage
        // give a single indicator with indicator_float 75. A new indicator is made only when none
        // matches.
        foreach (GameObject ind in indicator)
        {
            if (ind.GetComponent<indicator_ui>().indicator_target == target_gameobject && ind.GetComponent<indicator_ui>().indicator_mode == mode)
            {
                ind.GetComponent<indicator_ui>().indicator_float += dmg_value;
                add_flag = true;
                break;
            }
        }

        if (!add_flag)
        {
            GameObject IND = Instantiate(indicator_ui);
            // Parented with worldPositionStays false so the prefab keeps its local layout under
            // the canvas.
            IND.transform.SetParent(ui_canvas_main_panel.transform, false);
            IND.GetComponent<indicator_ui>().indicator_mode = mode;
            IND.GetComponent<indicator_ui>().indicator_float = dmg_value;
            IND.GetComponent<indicator_ui>().indicator_target = target_gameobject;
        }
    }


    /// <summary>
    /// "refresh" keeps PLAYER_tactical_overlay as it is and redraws; "ECMCRASH" and any other mode
    /// flip it, and only "ECMCRASH" gets past the galaxy-map check.
    /// </summary>
    public void toggleTacticalOverlay(string mode)
    {
        // quit function if the galaxy map is active, unless called for an ECM crash
        if (GlobalVars.GAME_galaxy_map_on == true && mode != "ECMCRASH")
        {
            return;
        }

        if (mode != "refresh")
        {
            GlobalVars.PLAYER_tactical_overlay = !GlobalVars.PLAYER_tactical_overlay;
        }

        // In pilot view the player_ship layer bit is cleared from the camera's mask on any call
        // that gets this far, whether the overlay is turning on or off.
        if (main_camera.gameObject.GetComponent<MAIN_camera>().CAMERA_pilot_view == true)
        {
            // hide the ship
            main_camera.cullingMask &= ~(1 << LayerMask.NameToLayer("player_ship"));
        }

        GameObject SKYBOX = GameObject.Find("SKYBOX");

        // Scene objects are collected once before the rebuild, and FindGameObjectsWithTag returns
        // only active ones.
        GameObject[] STATIONS = GameObject.FindGameObjectsWithTag("STATION");
        GameObject[] RESOURCES = GameObject.FindGameObjectsWithTag("RESOURCE");
        GameObject[] WARPGATES = GameObject.FindGameObjectsWithTag("WARPGATE");
        GameObject[] ALLNPCS = GameObject.FindGameObjectsWithTag("NPC_SHIP");
        GameObject[] STRUCTURES = GameObject.FindGameObjectsWithTag("STRUCTURE");
        GameObject[] CRATES = GameObject.FindGameObjectsWithTag("CRATE");
        GameObject[] PROPS = GameObject.FindGameObjectsWithTag("PROP");
        GameObject[] DRONES = GameObject.FindGameObjectsWithTag("DRONE");
        GameObject STAR = GameObject.FindWithTag("STAR");


        foreach (GameObject ff in GameObject.FindGameObjectsWithTag("tactical"))
        {
            // Old overlay items are destroyed with a tiny delay, so they still exist until the end
            // of the frame; the search ran before the new items below are tagged, so those are not
            // swept.
            Destroy(ff, 0.001f);
        }

        if (GlobalVars.PLAYER_tactical_overlay)
        {
            // toggleSensorsBlue takes 1 when the overlay turns on and 0 when it turns off.
            main_camera.gameObject.GetComponent<MAIN_camera>().toggleSensorsBlue(1f);

            if (box_tactical_pos != Vector2.zero)
            {
                panel_tactical.transform.position = box_tactical_pos;
            }
            panel_tactical.SetActive(true);

            // Filter buttons show green when the matching tactical state is on and white when it
            // is off; the ceiling state also shows or hides TACTICAL_grid.
            if (tactical_ceiling_state == true)
            {
                tactical_ceiling_img.color = Color.green;
                TACTICAL_grid.SetActive(true);
            }
            else
            {
                tactical_ceiling_img.color = Color.white;
                TACTICAL_grid.SetActive(false);
            }

            if (tactical_stations_state == true)
            {
                tactical_stations_img.color = Color.green;
            }
            else
            {
                tactical_stations_img.color = Color.white;
            }

            if (tactical_resources_state == true)
            {
                tactical_resources_img.color = Color.green;
            }
            else
            {
                tactical_resources_img.color = Color.white;
            }

            if (tactical_structures_state == true)
            {
                tactical_structures_img.color = Color.green;
            }
            else
            {
                tactical_structures_img.color = Color.white;
            }

            if (tactical_ships_state == true)
            {
                tactical_ships_img.color = Color.green;
            }
            else
            {
                tactical_ships_img.color = Color.white;
            }
            if (tactical_warpgates_state == true)
            {
                tactical_warpgates_img.color = Color.green;
            }
            else
            {
                tactical_warpgates_img.color = Color.white;
            }
            if (tactical_crates_state == true)
            {
                tactical_crates_img.color = Color.green;
            }
            else
            {
                tactical_crates_img.color = Color.white;
            }
            if (tactical_turrets_range_state == true)
            {
                tactical_turrets_range_img.color = Color.green;
            }
            else
            {
                tactical_turrets_range_img.color = Color.white;
            }
            if (tactical_bookmarks_state == true)
            {
                tactical_bookmarks_img.color = Color.green;
            }
            else
            {
                tactical_bookmarks_img.color = Color.white;
            }


            // The player ship swaps to SHIP_materials[1] with the overlay on and back to
            // SHIP_materials[0] with it off; both branches need a player ship, which this method
            // does not check.
            GlobalGUIVars.SHIP_gameobject.transform.GetComponent<MeshRenderer>().material = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_materials[1];

            if (SKYBOX != null)
            {
                SKYBOX.GetComponent<SKYBOX>().TACTICAL.SetActive(true);
            }

            if (STAR != null)
            {
                STAR.GetComponent<STAR>().STAR_light.enabled = false;
            }

            // Turret arcs are drawn by showTacticalTurrets, which also applies
            // tactical_turrets_range_state.
            showTacticalTurrets(-1);
        }
        else
        {
            main_camera.gameObject.GetComponent<MAIN_camera>().toggleSensorsBlue(0f);
            TACTICAL_grid.SetActive(false);
            panel_tactical.SetActive(false);
            GlobalGUIVars.SHIP_gameobject.transform.GetComponent<MeshRenderer>().material = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_materials[0];

            if (SKYBOX != null)
            {
                SKYBOX.GetComponent<SKYBOX>().TACTICAL.SetActive(false);
            }

            if (STAR != null)
            {
                STAR.GetComponent<STAR>().STAR_light.enabled = true;
            }

            // Turret graphics carry their own tag, so the "tactical" sweep above leaves them; they
            // are destroyed here when the overlay turns off.
            foreach (GameObject TURRET in GameObject.FindGameObjectsWithTag("tactical_turret"))
            {
                Destroy(TURRET, 0.001f);
            }
        }

        // turn on/off station tactical overlay dots
        foreach (GameObject gateway in STATIONS)
        {
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                // Scene objects receive "0" through SendMessage("swapMaterial") when the overlay
                // turns on and "1" when it turns off.
                gateway.SendMessage("swapMaterial", "0");
                // Every station gets a dot, but its name, type and TACTICAL_aoe_ring appear only
                // if it is in SHIP_scanned_objects_inventory and the stations filter is on.
                GameObject hud_item = Instantiate(TACTICAL_hud_item);
                hud_item.GetComponent<list_tactical_hud>().item_object = gateway;
                hud_item.GetComponent<list_tactical_hud>().item_name.text = "";
                hud_item.GetComponent<list_tactical_hud>().item_details.text = "";
                foreach (GameObject GO in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory)
                {
                    if (GO == gateway)
                    {
                        if (tactical_stations_state == true)
                        {
                            hud_item.GetComponent<list_tactical_hud>().item_name.text = gateway.GetComponent<STATION>().STATION_name;
                            hud_item.GetComponent<list_tactical_hud>().item_details.text = gateway.GetComponent<STATION>().STATION_type;

                            // AOE range of stations
                            GameObject station_aoe = Instantiate(TACTICAL_aoe_ring);
                            station_aoe.transform.position = gateway.transform.position;
                            // Ring growth is dock range / 180 added to the prefab's x and z scale:
                            // a dock range of 900 adds 5, so a ring at unit scale ends at scale 6
                            // on those axes.
                            float scale_value = gateway.GetComponent<STATION>().STATION_dock_range / 180f;
                            station_aoe.transform.localScale += new Vector3(scale_value, 0, scale_value);
                            station_aoe.tag = "tactical";
                        }
                    }
                }
                hud_item.transform.SetParent(ui_hud.transform, false);
                hud_item.GetComponent<list_tactical_hud>().item_type = "Station";
                hud_item.tag = "tactical";
            }
            else
            {
                gateway.SendMessage("swapMaterial", "1");
            }
        }
        // turn on/off resource tactical overlay dots
        foreach (GameObject rock in RESOURCES)
        {
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                // Unlike stations, a resource gets a dot only if it was scanned while the
                // resources filter is on, or if it is a mission object; other resources have their
                // material swapped but show nothing.
                rock.SendMessage("swapMaterial", "0");

                // check if it a resource has been scanned
                bool scanned_flag = false;
                foreach (GameObject GO in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory)
                {
                    if (GO == rock)
                    {
                        if (tactical_resources_state == true)
                        {
                            scanned_flag = true;
                            break;
                        }
                    }
                }

                if (scanned_flag || rock.GetComponent<RESOURCE>().MISSION_obj)
                {
                    GameObject hud_item = Instantiate(TACTICAL_hud_item);
                    hud_item.transform.SetParent(ui_hud.transform, false);
                    hud_item.GetComponent<list_tactical_hud>().item_object = rock;
                    hud_item.GetComponent<list_tactical_hud>().item_name.text = rock.GetComponent<RESOURCE>().RESOURCE_name;
                    hud_item.GetComponent<list_tactical_hud>().item_details.text = rock.GetComponent<RESOURCE>().RESOURCE_type;
                    hud_item.GetComponent<list_tactical_hud>().item_type = "Resource";
                    hud_item.tag = "tactical";
                }
            }
            else
            {
                rock.SendMessage("swapMaterial", "1");
            }
        }

        // turn on crate tactical overlay dots
        foreach (GameObject CRATE in CRATES)
        {
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                // Crates always get a dot and are never sent swapMaterial; a scanned crate with
                // the crates filter on, or a mission crate, shows CRATE_name on both label lines.
                // With the overlay off crates need no step, as their dots went with the sweep.
                GameObject hud_item = Instantiate(TACTICAL_hud_item);
                hud_item.GetComponent<list_tactical_hud>().item_object = CRATE;
                hud_item.GetComponent<list_tactical_hud>().item_name.text = "";
                hud_item.GetComponent<list_tactical_hud>().item_details.text = "";
                bool scanned_flag = false;
                foreach (GameObject GO in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory)
                {
                    if (GO == CRATE)
                    {
                        if (tactical_crates_state == true)
                        {
                            scanned_flag = true;
                            break;
                        }
                    }
                }

                if (scanned_flag || CRATE.GetComponent<CRATE>().MISSION_obj)
                {
                    hud_item.GetComponent<list_tactical_hud>().item_name.text = CRATE.GetComponent<CRATE>().CRATE_name;
                    hud_item.GetComponent<list_tactical_hud>().item_details.text = CRATE.GetComponent<CRATE>().CRATE_name;
                }

                hud_item.transform.SetParent(ui_hud.transform, false);
                hud_item.GetComponent<list_tactical_hud>().item_type = "Crate";
                hud_item.tag = "tactical";
            }
        }

        // turn on/off warp tactical overlay dots
        foreach (GameObject gateway in WARPGATES)
        {
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                gateway.SendMessage("swapMaterial", "0");
                // && binds tighter than ||, so this reads as "Warpgate", or "Wormhole" that is
                // prescanned; an unprescanned wormhole gets its material swapped but no dot.
                if (gateway.GetComponent<WARPGATE>().WARPGATE_type == "Warpgate" ||
                    gateway.GetComponent<WARPGATE>().WARPGATE_type == "Wormhole" && gateway.GetComponent<WARPGATE>().WARPGATE_wormhole_prescanned == true)
                {
                    GameObject hud_item = Instantiate(TACTICAL_hud_item);
                    hud_item.GetComponent<list_tactical_hud>().item_object = gateway;
                    hud_item.GetComponent<list_tactical_hud>().item_name.text = "";
                    hud_item.GetComponent<list_tactical_hud>().item_details.text = "";

                    foreach (GameObject GO in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory)
                    {
                        if (GO == gateway)
                        {
                            if (tactical_warpgates_state == true)
                            {
                                // Scanned gates show name and faction only while the warpgates
                                // filter is on.
                                hud_item.GetComponent<list_tactical_hud>().item_name.text = gateway.GetComponent<WARPGATE>().WARPGATE_name;
                                hud_item.GetComponent<list_tactical_hud>().item_details.text = gateway.GetComponent<WARPGATE>().WARPGATE_faction;
                            }
                        }
                    }

                    hud_item.transform.SetParent(ui_hud.transform, false);
                    hud_item.GetComponent<list_tactical_hud>().item_type = "Warpgate";
                    hud_item.tag = "tactical";
                }
            }
            else
            {
                gateway.SendMessage("swapMaterial", "1");
            }
        }

        // turn on/off npc tactical overlay dots
        foreach (GameObject NPC in ALLNPCS)
        {
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                NPC.SendMessage("swapMaterial", "0");
                // Every NPC ship gets a dot; its name and SHIP_owner are shown only for scanned
                // ships while the ships filter is on.
                GameObject hud_item = Instantiate(TACTICAL_hud_item);
                hud_item.GetComponent<list_tactical_hud>().item_object = NPC;
                hud_item.GetComponent<list_tactical_hud>().item_name.text = "";
                hud_item.GetComponent<list_tactical_hud>().item_details.text = "";
                foreach (GameObject GO in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory)
                {
                    if (GO == NPC)
                    {
                        if (tactical_ships_state == true)
                        {
                            hud_item.GetComponent<list_tactical_hud>().item_name.text = NPC.GetComponent<NPC_SHIP>().SHIP_name;
                            hud_item.GetComponent<list_tactical_hud>().item_details.text = NPC.GetComponent<NPC_SHIP>().SHIP_owner;
                        }
                    }
                }
                hud_item.GetComponent<list_tactical_hud>().item_type = "Npc";
                hud_item.tag = "tactical";
                hud_item.transform.SetParent(ui_hud.transform, false);
            }
            else
            {
                NPC.SendMessage("swapMaterial", "1");
            }
        }

        // turn on/off structure tactical overlay dots
        foreach (GameObject STRUCTURE in STRUCTURES)
        {
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                // Structures follow the resource rule for the dot, scanned with the filter on or a
                // mission object, but the TACTICAL_aoe_ring is drawn only for scanned ones, sized
                // by STRUCTURE_effect_range / 180 as for stations.
                STRUCTURE.SendMessage("swapMaterial", "0");

                // check if it has been scanned
                bool scanned_flag = false;
                foreach (GameObject GO in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scanned_objects_inventory)
                {
                    if (GO == STRUCTURE)
                    {
                        if (tactical_structures_state == true)
                        {
                            scanned_flag = true;
                            break;
                        }
                    }
                }

                if (scanned_flag || STRUCTURE.GetComponent<STRUCTURE>().MISSION_obj)
                {
                    // draw an AoE ring if it has been scanned
                    if (scanned_flag)
                    {
                        GameObject structure_aoe = Instantiate(TACTICAL_aoe_ring);
                        structure_aoe.transform.position = STRUCTURE.transform.position;
                        float scale_value = STRUCTURE.GetComponent<STRUCTURE>().STRUCTURE_effect_range / 180f;
                        structure_aoe.transform.localScale += new Vector3(scale_value, 0, scale_value);
                        structure_aoe.tag = "tactical";
                    }

                    GameObject hud_item = Instantiate(TACTICAL_hud_item);
                    hud_item.transform.SetParent(ui_hud.transform, false);
                    hud_item.GetComponent<list_tactical_hud>().item_object = STRUCTURE;
                    hud_item.GetComponent<list_tactical_hud>().item_name.text = STRUCTURE.GetComponent<STRUCTURE>().STRUCTURE_name;
                    hud_item.GetComponent<list_tactical_hud>().item_details.text = STRUCTURE.GetComponent<STRUCTURE>().STRUCTURE_type;
                    hud_item.GetComponent<list_tactical_hud>().item_type = "Structure";
                    hud_item.tag = "tactical";
                }
            }
            else
            {
                STRUCTURE.SendMessage("swapMaterial", "1");
            }
        }

        // drone tactical overlay dots
        foreach (GameObject DRONE in DRONES)
        {
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                DRONE.SendMessage("swapMaterial", "0");
                // Drones always get an unlabeled dot.
                GameObject hud_item = Instantiate(TACTICAL_hud_item);
                hud_item.GetComponent<list_tactical_hud>().item_object = DRONE;
                hud_item.GetComponent<list_tactical_hud>().item_name.text = "";
                hud_item.GetComponent<list_tactical_hud>().item_details.text = "";
                hud_item.GetComponent<list_tactical_hud>().item_type = "Drone";
                hud_item.tag = "tactical";
                hud_item.transform.SetParent(ui_hud.transform, false);
            }
            else
            {
                DRONE.SendMessage("swapMaterial", "1");
            }
        }

        // props
        foreach (GameObject PROP in PROPS)
        {
            if (GlobalVars.PLAYER_tactical_overlay == true)
            {
                // Props are sent swapMaterial only when they carry a PROP component, and they
                // never get a dot.
                if (PROP.GetComponent<PROP>())
                {
                    PROP.SendMessage("swapMaterial", "0");
                }
            }
            else
            {
                if (PROP.GetComponent<PROP>())
                {
                    PROP.SendMessage("swapMaterial", "1");
                }
            }

        }

        // bookmarks
        foreach (PLAYER_BOOKMARK BOOKMARK in GlobalVars.PLAYER_bookmarks)
        {
            // A bookmark gets a HUD item only in the current SECTOR_id with the overlay and
            // bookmarks filter on, and the item is stored back on the bookmark. Otherwise a stored
            // active item is destroyed, although items tagged "tactical" were already swept above.
            if (GlobalVars.PLAYER_tactical_overlay == true && BOOKMARK.BOOKMARKsectorid == GlobalVars.SECTOR_id && tactical_bookmarks_state == true)
            {
                GameObject hud_item = Instantiate(TACTICAL_hud_bookmark);
                hud_item.GetComponent<list_bookmark_hud>().BOOKMARK_item = BOOKMARK;
                hud_item.GetComponent<list_bookmark_hud>().BOOKMARK_title.text = BOOKMARK.BOOKMARKtitle;
                hud_item.GetComponent<list_bookmark_hud>().BOOKMARK_pos = BOOKMARK.BOOKMARKposition;
                hud_item.tag = "tactical";
                hud_item.transform.SetParent(ui_hud.transform, false);
                BOOKMARK.BOOKMARKtacticalhud = hud_item;
            }
            else
            {
                if (BOOKMARK != null && BOOKMARK.BOOKMARKtacticalhud != null)
                {
                    if (BOOKMARK.BOOKMARKtacticalhud.activeSelf == true)
                    {
                        Destroy(BOOKMARK.BOOKMARKtacticalhud);
                    }
                }
            }
        }

        // show autopilot navigation line
        if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot && GlobalVars.PLAYER_tactical_overlay)
        {
            // The autopilot line is recreated only while SHIP_autopilot is set; since the sweep
            // removed the old one, a refresh after autopilot ends leaves no line.
            GameObject hud_item = Instantiate(TACTICAL_line_item);
            hud_item.transform.SetParent(ui_hud.transform, false);
            hud_item.tag = "tactical";
        }
    }


    /// <summary>
    /// Clears earlier turret graphics, then, with the overlay and turret filter on, draws for each
    /// filled active-module slot a red line per gun child and an orange arc outline on the module,
    /// both parented so they follow its rotation. Both are created with zero-alpha colours.
    /// </summary>
    public void showTacticalTurrets(int module_highlight)
    {
        foreach (GameObject GO in GameObject.FindGameObjectsWithTag("tactical_turret"))
        {
            // Runs before the overlay check, so turning either the overlay or the turret filter
            // off still removes old graphics.
            Destroy(GO, 0.001f);
        }

        if (GlobalVars.PLAYER_tactical_overlay == false)
        {
            return;
        }

        if (tactical_turrets_range_state)
        {
            for (int i = 0; i < GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules.Length; i++)
            {
                if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[i] != null)
                {
                    // The range comes from the module button at the same slot index, so
                    // SHIP_active_module_btns has to line up with SHIP_active_modules.
                    float range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_module_btns[i].GetComponent<list_module_script>().MODULE_range;

                    // GetComponentsInChildren includes the module's own transform and searches all
                    // depths; only transforms named "gun", "gatlin gun" or "launcher" get a
                    // straight line of length range along their forward axis.
                    foreach (Transform child in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[i].transform.GetComponentsInChildren<Transform>())
                    {
                        // special case for guns that are matched to each turret
                        if (child.name == "gun" || child.name == "gatlin gun" || child.name == "launcher")
                        {
                            GameObject TACTICAL_GRAPHIC_TURRET = Instantiate(TACTICAL_turret, child.position, child.rotation);
                            TACTICAL_GRAPHIC_TURRET.name = "tactical_turret_" + i.ToString();
                            TACTICAL_GRAPHIC_TURRET.tag = "tactical_turret";
                            // parent it to the active module so that it rotates as the module rotates
                            TACTICAL_GRAPHIC_TURRET.transform.SetParent(child.transform);
                            TACTICAL_GRAPHIC_TURRET.GetComponent<LineRenderer>().startColor = new Color(1f, 0f, 0f, 0f);
                            TACTICAL_GRAPHIC_TURRET.GetComponent<LineRenderer>().endColor = new Color(1f, 0f, 0f, 0f);
                            TACTICAL_GRAPHIC_TURRET.GetComponent<LineRenderer>().startWidth = 1f;
                            TACTICAL_GRAPHIC_TURRET.GetComponent<LineRenderer>().endWidth = 1f;
                            TACTICAL_GRAPHIC_TURRET.GetComponent<LineRenderer>().positionCount = 2;
                            TACTICAL_GRAPHIC_TURRET.GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
                            TACTICAL_GRAPHIC_TURRET.GetComponent<LineRenderer>().SetPosition(1, Vector3.forward * range);
                        }
                    }

                    GameObject TURRET_CONE = Instantiate(TACTICAL_turret, GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[i].transform.position, GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[i].transform.rotation);
                    // Graphics are named with the slot index, for example "tactical_turret_2", and
                    // item_tactical_turret_cone receives the module button for that slot.
                    TURRET_CONE.name = "tactical_turret_" + i.ToString();
                    TURRET_CONE.tag = "tactical_turret";
                    // parent it to the active module so that it rotates as the module rotates
                    TURRET_CONE.transform.SetParent(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[i].transform);
                    TURRET_CONE.GetComponent<LineRenderer>().startColor = new Color(1f, 0.7f, 0f, 0f);
                    TURRET_CONE.GetComponent<LineRenderer>().endColor = new Color(1f, 0.7f, 0f, 0f);
                    TURRET_CONE.GetComponent<LineRenderer>().startWidth = 1f;
                    TURRET_CONE.GetComponent<LineRenderer>().endWidth = 1f;

                    TURRET_CONE.GetComponent<item_tactical_turret_cone>().MODULE_button = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_module_btns[i];

                    // MODULE_mobility_range is split on '/', and fields 2 and 3 give the right and
                    // left limits in degrees; with fewer than four fields the window stays
                    // −25..25. For "0/0/-40/40" the window is −40..40. float.Parse follows the
                    // current culture's decimal separator.
                    string[] mobility_str = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_module_btns[i].GetComponent<list_module_script>().MODULE_mobility_range.Split('/');
                    float mobility_window_rtt = -25f;
                    float mobility_window_ltt = 25f;
                    if (mobility_str.Length >= 4)
                    {
                        mobility_window_rtt = float.Parse(mobility_str[2]);
                        mobility_window_ltt = float.Parse(mobility_str[3]);
                    }

                    // Outline points: the right arc for k from 10 down to 1, then the left arc for
                    // k from 0 to 9, then the origin. With −25..25 that is −25, −22.5 … −2.5, then
                    // 0, 2.5 … 22.5 at radius range, 21 points in all. Angle 0 maps to (0, 0,
                    // range), the gun line's direction.
                    List<Vector3> verts = new List<Vector3>();
                    float x, z;
                    int segments = 10;
                    for (int k = segments; k > 0; k--)
                    {
                        x = Mathf.Sin(Mathf.Deg2Rad * k * mobility_window_rtt / (segments)) * range;
                        z = Mathf.Cos(Mathf.Deg2Rad * k * mobility_window_rtt / (segments)) * range;
                        verts.Add(new Vector3(x, 0, z));
                    }
                    for (int k = 0; k < segments; k++)
                    {
                        x = Mathf.Sin(Mathf.Deg2Rad * k * mobility_window_ltt / (segments)) * range;
                        z = Mathf.Cos(Mathf.Deg2Rad * k * mobility_window_ltt / (segments)) * range;
                        verts.Add(new Vector3(x, 0, z));
                    }
                    verts.Add(Vector3.zero);
                    TURRET_CONE.GetComponent<LineRenderer>().positionCount = verts.Count;
                    for (int k = 0; k < verts.Count; k++)
                    {
                        TURRET_CONE.GetComponent<LineRenderer>().SetPosition(k, verts[k]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flips the filter named by mode and always ends with a "refresh" rebuild; an unknown mode
    /// just plays the sound and refreshes. While the galaxy map is on the refresh returns at once,
    /// so the flip shows on the next rebuild.
    /// </summary>
    public void toggleTacticalOptions(string mode)
    {
        playGUISFX(2);

        if (mode == "ceiling")
        {
            if (tactical_ceiling_state == false)
            {
                tactical_ceiling_state = true;
            }
            else
            {
                tactical_ceiling_state = false;
            }
        }
        if (mode == "stations")
        {
            if (tactical_stations_state == false)
            {
                tactical_stations_state = true;
            }
            else
            {
                tactical_stations_state = false;
            }
        }
        if (mode == "resources")
        {
            if (tactical_resources_state == false)
            {
                tactical_resources_state = true;
            }
            else
            {
                tactical_resources_state = false;
            }
        }
        if (mode == "structures")
        {
            if (tactical_structures_state == false)
            {
                tactical_structures_state = true;
            }
            else
            {
                tactical_structures_state = false;
            }
        }
        if (mode == "ships")
        {
            if (tactical_ships_state == false)
            {
                tactical_ships_state = true;
            }
            else
            {
                tactical_ships_state = false;
            }
        }
        if (mode == "warpgates")
        {
            if (tactical_warpgates_state == false)
            {
                tactical_warpgates_state = true;
            }
            else
            {
                tactical_warpgates_state = false;
            }
        }
        if (mode == "crates")
        {
            if (tactical_crates_state == false)
            {
                tactical_crates_state = true;
            }
            else
            {
                tactical_crates_state = false;
            }
        }
        if (mode == "turrets")
        {
            if (tactical_turrets_range_state == false)
            {
                tactical_turrets_range_state = true;
                // The turret filter also redraws the arcs directly; showTacticalTurrets removes or
                // draws them from the new state.
                showTacticalTurrets(-1);
            }
            else
            {
                tactical_turrets_range_state = false;
                showTacticalTurrets(-1);
            }
        }
        if (mode == "bookmarks")
        {
            if (tactical_bookmarks_state == false)
            {
                tactical_bookmarks_state = true;
            }
            else
            {
                tactical_bookmarks_state = false;
            }
        }
        toggleTacticalOverlay("refresh");
    }


    public void toggleMapFilter(string mode)
    {
        playGUISFX(2);

        // "3D / 2D" only flips GlobalVars.GAME_OPTIONS_3D_map and returns, keeping the previous
        // MAP_FILTER_mode and button highlights; every other mode is stored, sent to the map items
        // and highlighted.
        if (mode != "3D / 2D")
        {
            MAP_FILTER_mode = mode;
        }

        // The tooltip shows the requested mode in cyan, "3D / 2D" included.
        map_filter_tooltip.text = "<color='cyan'>" + mode + "</color>";

        if (mode == "Assets")
        {
            // "Assets" also switches the pilot panel to its ASSETS view.
            panel_ship_pilot.GetComponent<PANEL_pilot>().showViewMode("ASSETS");
        }
        if (mode == "3D / 2D")
        {
            GlobalVars.GAME_OPTIONS_3D_map = !GlobalVars.GAME_OPTIONS_3D_map; 
            return;
        }
        else
        {
            // Only direct children of galaxy_ui_map tagged GALAXY_ui_item are recoloured, each
            // through setSectorColor with the mode string.
            foreach (Transform child in galaxy_ui_map.transform)
            {
                if (child.tag == "GALAXY_ui_item")
                {
                    child.GetComponent<list_galaxy_map_item>().setSectorColor(mode);
                }
            }
        }

        // Exactly one filter image ends green when mode matches one of the seven names; any other
        // mode leaves all seven white.
        if (mode == "Factions")
        {
            mapfilter_faction_img.color = Color.green;
        }
        else
        {
            mapfilter_faction_img.color = Color.white;
        }
        if (mode == "Security")
        {
            mapfilter_security_img.color = Color.green;
        }
        else
        {
            mapfilter_security_img.color = Color.white;
        }
        if (mode == "Environment")
        {
            mapfilter_environment_img.color = Color.green;
        }
        else
        {
            mapfilter_environment_img.color = Color.white;
        }
        if (mode == "Missions")
        {
            mapfilter_missions_img.color = Color.green;
        }
        else
        {
            mapfilter_missions_img.color = Color.white;
        }
        if (mode == "Assets")
        {
            mapfilter_assets_img.color = Color.green;
        }
        else
        {
            mapfilter_assets_img.color = Color.white;
        }
        if (mode == "Unexplored")
        {
            mapfilter_unexplored_img.color = Color.green;
        }
        else
        {
            mapfilter_unexplored_img.color = Color.white;
        }
        if (mode == "Bookmarks")
        {
            mapfilter_bookmark_img.color = Color.green;
        }
        else
        {
            mapfilter_bookmark_img.color = Color.white;
        }
    }

    public void mouseOverModuleTips(string tooltip)
    {
        playGUISFX(2);
        module_tooltip.text = tooltip;
    }

    /// <summary>
    /// Splits seconds with floors: 3725 gives 1 hour, 2 minutes and 5 seconds and formats as "1 HR
    /// 02 MIN", dropping the seconds; under an hour, 125.9 gives "2 MIN 05 SEC".
    /// </summary>
    public string convertSecondsToTimer(float timer)
    {
        int hours = Mathf.FloorToInt(timer / 3600F);
        int minutes = Mathf.FloorToInt((timer - (hours * 3600)) / 60F);
        int seconds = Mathf.FloorToInt(timer - (hours * 3600) - (minutes * 60));
        string fromattedTime = "";
        if (hours >= 1)
        {
            fromattedTime = string.Format("{0:0} HR {1:00} MIN", hours, minutes);
        }
        else
        {
            fromattedTime = string.Format("{0:0} MIN {1:00} SEC", minutes, seconds);
        }

        return fromattedTime;
    }
}
