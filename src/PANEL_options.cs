/*
 * Runs the in-game options panel. It shows one settings tab at a time and copies values between
 * its sliders, toggles and key labels and the static fields of GlobalVars, then writes them to
 * player_options.txt in the current save folder. Opening stores the world game speed and sets it
 * to zero, and closing restores it, so openOptions and closeOptions bracket each visit. The show
 * methods fill controls from GlobalVars, the update and save methods copy controls back, and the
 * save methods finish in saveOptionsFile, which rewrites the file line by line and schedules a
 * reload through MAIN_generator. Update keeps the panel images tinted and, after setHotkey, waits
 * for the next key to bind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Audio;

public class PANEL_options : MonoBehaviour {

	/// <summary>
	/// Mixer whose music_vol, soundfx_vol and soundui_vol parameters updateAudioOptions sets in
	/// decibels.
	/// </summary>
	public AudioMixer AUDIO_mixer;
	/// <summary>
	/// Start sets this to the panel's own GameObject. Being static, it gives other code a handle to
	/// the live options panel, and it is overwritten if another instance starts.
	/// </summary>
	public static GameObject GO;
	public GameObject MAIN_camera;
	/// <summary>
	/// buttonOptions moves this onto the tab button of the box being shown.
	/// </summary>
	public GameObject OPTIONS_img_btn_highlight;
	public GameObject OPTIONS_btn_general;
	public GameObject OPTIONS_btn_graphics;
	public GameObject OPTIONS_btn_audio;
	public GameObject OPTIONS_btn_hotkeys;
	public GameObject OPTIONS_btn_extras;
	public GameObject OPTIONS_box_general;
	public GameObject OPTIONS_box_graphics;
	public GameObject OPTIONS_box_audio;
	public GameObject OPTIONS_box_hotkeys;
	public GameObject OPTIONS_box_extras;
	public GameObject OPTIONS_box_import;
	/// <summary>
	/// Prompt that setHotkey shows while a key is awaited, and that Update hides once one is
	/// recorded.
	/// </summary>
	public GameObject OPTIONS_box_select_hotkey;
	public GameObject gfx_option_content_box;
	//
	public string OPTIONS_hotkey_slot;
	/// <summary>
	/// While true, Update scans the keyboard every frame and binds the first accepted key to the
	/// slot named in OPTIONS_hotkey_slot. setHotkey sets it, and it clears after one key is taken.
	/// </summary>
	public bool OPTIONS_hotkey_mode = false;
	//
	public CanvasScaler canvas_scaler;
	public Slider slider_ui_scale;
	public Slider slider_scroll_speed;
	public Slider slider_cam_drag;
	public Toggle toggle_vsync;
	public Toggle toggle_depth;
	public Toggle toggle_fog;
	public Toggle toggle_blur;
	public Toggle toggle_bloom;
	public Toggle toggle_exposure;
	public Toggle toggle_skybox;
	public Toggle toggle_particles;
	public Toggle toggle_space_traffic;
	public Toggle toggle_station_traffic;
	public Toggle toggle_open_panels;
	public Toggle toggle_invert_mouse;
	public Toggle toggle_automap_zoom;
	public Toggle toggle_follow_cam;
	public Toggle toggle_market_popup;
	public Toggle toggle_skill_popup;
	public Toggle toggle_mission_popup;
	public Toggle toggle_repair_popup;
	public Toggle toggle_refinery_popup;
	public Toggle toggle_instant_skill_training;
	public Toggle toggle_autopilot_select;
	public Toggle toggle_run_in_background;
	//
	public Text hotkey_options;
	public Text hotkey_systems;
	public Text hotkey_cargo;
	public Text hotkey_stats;
	public Text hotkey_autopilot;
	public Text hotkey_target;
	public Text hotkey_fleet;
	public Text hotkey_pilot;
	public Text hotkey_journal;
	public Text hotkey_ship;
	public Text hotkey_ls;
	//
	public Text hotkey_t_autopilot;
	public Text hotkey_t_gps;
	public Text hotkey_t_autotarget;
	public Text hotkey_t_autowarp;
	public Text hotkey_t_autodock;
	public Text hotkey_t_autoscan;
	public Text hotkey_t_sensors;
	public Text hotkey_t_map;
	public Text hotkey_t_afterburner;
	//
	public Text hotkey_forward;
	public Text hotkey_right;
	public Text hotkey_reverse;
	public Text hotkey_left;
	public Text hotkey_cleartargets;
	public Text hotkey_scanping;
	public Text hotkey_afterburner;
	public Text hotkey_action;
	public Text hotkey_cam_in;
	public Text hotkey_cam_out;
	public Text hotkey_cam_alt;
	public Text hotkey_cam_fov;
	public Text hotkey_cam_lock;
	public Text hotkey_cam_release;
	public Text hotkey_cam_ui;
	public Text hotkey_allmod_on;
	public Text hotkey_allmod_off;
	public Text hotkey_friendly_fire;
	public Text hotkey_allmodtar;
	public Text hotkey_dronelaunch;
	public Text hotkey_dronedock;
	public Text hotkey_leftcontrol;
	public Text hotkey_leftalt;
	public Text hotkey_lbracket;
	public Text hotkey_rbracket;
	public Text hotkey_backslash;
	public Text hotkey_sort_targets;
	//
	public InputField import_pilot_name;
	//
	public Slider slider_music_vol;
	public Slider slider_soundfx_vol;
	public Slider slider_ui_soundfx_vol;
	public Slider slider_ui_3dsound_vol;
	public Slider slider_game_speed;
	public Slider slider_warning;
	public Slider slider_autorotate;
	public Slider slider_lsdrain;
	public Slider slider_galmap_zoom;
	public Slider slider_bloom;
	public Slider slider_cam_fov;
	public Slider slider_engine_trail_time;
	//
	public Slider slider_ui_color_1r;
	/// <summary>
	/// In every colour set, the slider named with b carries the green channel and the one named
	/// with g carries blue. showGraphicsOptions, updateUIColors and loadPresetColor all use the
	/// same crossing, so values round-trip unchanged. Keep that pairing in all three if any of them
	/// is edited.
	/// </summary>
	public Slider slider_ui_color_1b;
	public Slider slider_ui_color_1g;
	public Slider slider_ui_color_1a;
	public Slider slider_ui_color_2r;
	public Slider slider_ui_color_2b;
	public Slider slider_ui_color_2g;
	public Slider slider_ui_color_2a;
	public Slider slider_ui_color_3r;
	public Slider slider_ui_color_3b;
	public Slider slider_ui_color_3g;
	public Slider slider_ui_color_3a;
	public Slider slider_ui_color_4r;
	public Slider slider_ui_color_4b;
	public Slider slider_ui_color_4g;
	public Slider slider_ui_color_4a;
	//
	public Text var_game_speed;
	public Text var_warning;
	public Text var_death;
	public Text var_resource;
	public Text var_autorotate;
	public Text var_lsdrain;
	public Text var_galmap_zoom;
	/// <summary>
	/// openOptions saves the world game speed here while the live speed is held at zero. The extras
	/// tab edits this copy, and closeOptions writes it back, using 1.0 when it is zero or less.
	/// </summary>
	public float temp_game_speed;
	//
	public float alpha_fade = 0.0f;
	//
	public Image MAIN_image_header;
	public Image MAIN_image_titlebar;
	public Image MAIN_image_background;
	public Image MAIN_image_hotkey_1;
	public Image MAIN_image_hotkey_2;

	// Use this for initialization
	void Start () {

		// The static handle is published first, then the general tab opens, so the panel starts
		// with that box visible and the highlight over btn_general.
		GO = this.gameObject;
		buttonOptions("general");
	}

	// Update is called once per frame
	void Update () {

		// RE-COLORIZE UI
		if(MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
			// Each frame the header and title bar follow UI colour 1, and the background and both
			// hotkey images follow UI colour 2. The colour is assigned only when it differs, so an
			// unchanged Graphic is not rewritten every frame. Live edits from updateUIColors
			// therefore show here on the next frame.
			MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;}
		if(MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
			MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;}
		if(MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) {
			MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;}
		if(MAIN_image_hotkey_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) {
			MAIN_image_hotkey_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;}
		if(MAIN_image_hotkey_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) {
			MAIN_image_hotkey_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;}
		//

		// HOTKEY RECORDER
		if(OPTIONS_hotkey_mode == true) {
			// Input.anyKey gates the full enum scan so it runs only on frames where something is
			// held. A mouse click alone also passes this test but is filtered out below.
			if(Input.anyKey) {
				// Enum.GetValues returns the KeyCode values in ascending numeric order. When
				// several keys are held at once, the lowest-valued one that passes the mouse
				// filter is the one bound.
				foreach(KeyCode element in System.Enum.GetValues(typeof(KeyCode))) {
					if(Input.GetKey(element) == true) {
						// The three primary mouse buttons are skipped by name, so the click used
						// to pick a slot or to press something on the panel is not recorded as the
						// new key. Other mouse buttons and joystick codes can still be bound.
						if(element.ToString() != "Mouse0" && element.ToString() != "Mouse1" && element.ToString() != "Mouse2") {

							// SET HOTKEYS
							if(OPTIONS_hotkey_slot == "p_options") {GlobalVars.KEY_OPTIONS_options_toggle = element;}
							// The slot names are distinct and matched one after another, so at
							// most one binding changes. A slot that matches none still ends
							// recording below without changing anything. t_gamespeed_up and
							// t_gamespeed_down write the rbracket and lbracket globals, and
							// t_toggle_panels writes the global that showHotkeyOptions shows in
							// hotkey_backslash.
							if(OPTIONS_hotkey_slot == "p_system") {GlobalVars.KEY_OPTIONS_system_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_cargo") {GlobalVars.KEY_OPTIONS_cargo_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_stats") {GlobalVars.KEY_OPTIONS_stats_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_autopilot") {GlobalVars.KEY_OPTIONS_autopilot_panel_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_targeting") {GlobalVars.KEY_OPTIONS_targeting_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_fleet") {GlobalVars.KEY_OPTIONS_fleet_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_pilot") {GlobalVars.KEY_OPTIONS_pilot_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_ship") {GlobalVars.KEY_OPTIONS_ship_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_ls") {GlobalVars.KEY_OPTIONS_ls_toggle = element;}
							if(OPTIONS_hotkey_slot == "p_journal") {GlobalVars.KEY_OPTIONS_journal_toggle = element;}
							//
							if(OPTIONS_hotkey_slot == "t_autopilot") {GlobalVars.KEY_OPTIONS_autopilot_toggle = element;}
							if(OPTIONS_hotkey_slot == "t_gps") {GlobalVars.KEY_OPTIONS_gps_toggle = element;}
							if(OPTIONS_hotkey_slot == "t_autotarget") {GlobalVars.KEY_OPTIONS_autotarget_toggle = element;}
							if(OPTIONS_hotkey_slot == "t_autowarp") {GlobalVars.KEY_OPTIONS_autowarp_toggle = element;}
							if(OPTIONS_hotkey_slot == "t_autodock") {GlobalVars.KEY_OPTIONS_autodock_toggle = element;}
							if(OPTIONS_hotkey_slot == "t_autoscan") {GlobalVars.KEY_OPTIONS_autoscan_toggle = element;}
							if(OPTIONS_hotkey_slot == "t_sensors") {GlobalVars.KEY_OPTIONS_tactical_overlay_toggle = element;}
							if(OPTIONS_hotkey_slot == "t_map") {GlobalVars.KEY_OPTIONS_map_toggle = element;}
							if(OPTIONS_hotkey_slot == "t_afterburner") {GlobalVars.KEY_OPTIONS_auto_afterburner = element;}
							if(OPTIONS_hotkey_slot == "t_friendly_fire") {GlobalVars.KEY_OPTIONS_friendly_fire = element;}
							if(OPTIONS_hotkey_slot == "t_allmodules_on") {GlobalVars.KEY_OPTIONS_allmodules_on = element;}
							if(OPTIONS_hotkey_slot == "t_allmodules_off") {GlobalVars.KEY_OPTIONS_allmodules_off = element;}
							if(OPTIONS_hotkey_slot == "t_allmodules_target") {GlobalVars.KEY_OPTIONS_allmodules_target = element;}
							//
							if(OPTIONS_hotkey_slot == "c_forward") {GlobalVars.KEY_OPTIONS_forward = element;}
							if(OPTIONS_hotkey_slot == "c_turnleft") {GlobalVars.KEY_OPTIONS_left = element;}
							if(OPTIONS_hotkey_slot == "c_turnright") {GlobalVars.KEY_OPTIONS_right = element;}
							if(OPTIONS_hotkey_slot == "c_reverse") {GlobalVars.KEY_OPTIONS_reverse = element;}
							if(OPTIONS_hotkey_slot == "c_cleartargets") {GlobalVars.KEY_OPTIONS_clear_all_targets = element;}
							if(OPTIONS_hotkey_slot == "c_scan") {GlobalVars.KEY_OPTIONS_scan = element;}
							if(OPTIONS_hotkey_slot == "c_afterburner") {GlobalVars.KEY_OPTIONS_lshift = element;}
							if(OPTIONS_hotkey_slot == "c_action") {GlobalVars.KEY_OPTIONS_action = element;}
							if(OPTIONS_hotkey_slot == "c_camerain") {GlobalVars.KEY_OPTIONS_camera_slowzoom_in = element;}
							if(OPTIONS_hotkey_slot == "c_cameraout") {GlobalVars.KEY_OPTIONS_camera_slowzoom_out = element;}
							if(OPTIONS_hotkey_slot == "c_cameraalt") {GlobalVars.KEY_OPTIONS_alt_camera_view = element;}
							if(OPTIONS_hotkey_slot == "c_camerafov") {GlobalVars.KEY_OPTIONS_camera_fov = element;}
							if(OPTIONS_hotkey_slot == "c_cameraui") {GlobalVars.KEY_OPTIONS_camera_ui = element;}
							if(OPTIONS_hotkey_slot == "c_cameralock") {GlobalVars.KEY_OPTIONS_camera_lock = element;}
							if(OPTIONS_hotkey_slot == "c_camerarelease") {GlobalVars.KEY_OPTIONS_camera_release = element;}
							if(OPTIONS_hotkey_slot == "c_drone_launch") {GlobalVars.KEY_OPTIONS_drones_launch = element;}
							if(OPTIONS_hotkey_slot == "c_drones_dock") {GlobalVars.KEY_OPTIONS_drones_dock = element;}
							if(OPTIONS_hotkey_slot == "c_leftcontrol") {GlobalVars.KEY_OPTIONS_lcontrol = element;}
							if(OPTIONS_hotkey_slot == "c_leftalt") {GlobalVars.KEY_OPTIONS_lalt = element;}
							if(OPTIONS_hotkey_slot == "t_gamespeed_up") {GlobalVars.KEY_OPTIONS_rbracket = element;}
							if(OPTIONS_hotkey_slot == "t_gamespeed_down") {GlobalVars.KEY_OPTIONS_lbracket = element;}
							if(OPTIONS_hotkey_slot == "t_toggle_panels") {GlobalVars.KEY_OPTIONS_toggle_panels = element;}
							//
							if(OPTIONS_hotkey_slot == "t_sort_targets") {GlobalVars.KEY_OPTIONS_sort_targets = element;}
							//

							// EXIT MODE
							OPTIONS_hotkey_mode = false;
							// Recording ends after the first accepted key: the prompt is hidden,
							// the slot is cleared and showHotkeyOptions refreshes every label from
							// GlobalVars. Nothing is written to disk here; the binding reaches
							// player_options.txt only when saveOptionsFile runs later.
							OPTIONS_box_select_hotkey.SetActive(false);
							OPTIONS_hotkey_slot = "";
							//
							showHotkeyOptions();
							// Leaves the KeyCode loop so a second held key cannot overwrite the
							// binding in the same frame. With the mode now false, later frames
							// skip the recorder.
							break;
							//
						}
					}
				}
			}
		}
		//
	}

	/// <summary>
	/// Stores the current world game speed in temp_game_speed before forcing it to zero, then shows
	/// the panel and starts the fade. closeOptions relies on that stored value. Calling this twice
	/// without closing stores the zero, and closeOptions would then restore 1.0.
	/// </summary>
	public void openOptions() {
		temp_game_speed = GlobalVars.WORLD_OPTIONS_game_speed;
		GlobalVars.WORLD_OPTIONS_game_speed = 0.0f;
		FadeIn ();
	}

	/// <summary>
	/// Hides all six boxes, then shows the one named by mode and fills its controls from GlobalVars
	/// for every tab except general and import. Import and video both put the highlight on
	/// btn_extras. Video opens the video panel with url_on and leaves every box hidden.
	/// GameObject.Find returns only active objects. mode must be one of the seven strings;
	/// otherwise ThisButton stays null and reading its transform throws.
	/// </summary>
	public void buttonOptions(string mode) {
		OPTIONS_box_general.SetActive(false);
		OPTIONS_box_graphics.SetActive(false);
		OPTIONS_box_audio.SetActive(false);
		OPTIONS_box_hotkeys.SetActive(false);
		OPTIONS_box_extras.SetActive(false);
		OPTIONS_box_import.SetActive(false);
		//
		GameObject ThisButton = null;
		if(mode == "general") {OPTIONS_box_general.SetActive(true);ThisButton = GameObject.Find("btn_general");}
		if(mode == "graphics") {OPTIONS_box_graphics.SetActive(true);showGraphicsOptions();ThisButton = GameObject.Find("btn_graphics");}
		if(mode == "audio") {OPTIONS_box_audio.SetActive(true);showAudioOptions();ThisButton = GameObject.Find("btn_audio");}
		if(mode == "hotkeys") {OPTIONS_box_hotkeys.SetActive(true);showHotkeyOptions();ThisButton = GameObject.Find("btn_hotkeys");}
		if(mode == "extras") {OPTIONS_box_extras.SetActive(true);showExtraOptions();ThisButton = GameObject.Find("btn_extras");}
		if(mode == "import") {OPTIONS_box_import.SetActive(true);ThisButton = GameObject.Find("btn_extras");}
		if(mode == "video") {MAIN_gui.GO.GetComponent<MAIN_gui>().panel_video.GetComponent<PANEL_video>().openPlayer("url_on");ThisButton = GameObject.Find("btn_extras");}
		//
		OPTIONS_img_btn_highlight.transform.position = ThisButton.transform.position;
		//
		GameObject[] ColorUIButtons = GameObject.FindGameObjectsWithTag("ui_color_btn");
		// FindGameObjectsWithTag returns only active objects, so tinting again after a box is
		// shown reaches colour buttons inside the newly active box. Tagged objects without an
		// Image are skipped.
		foreach(GameObject TempObject in ColorUIButtons) {
			if(TempObject != null) {
				if(TempObject.GetComponent<Image>() != null) {
					TempObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
				}
			}
		}
	}

	/// <summary>
	/// Runs the action named by mode; any other string does nothing. save stores the station when
	/// docked, then the whole game state, shows the play time in the message box and closes the
	/// panel, which restores the stored game speed. It does not write the options file. reload and
	/// destruct leave the panel open and hand over to MAIN_generator and MAIN_gui. bugreport opens
	/// the report panel and closes this one.
	/// </summary>
	public void updateGeneralOptions(string mode) {
		if(mode == "save") {
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
			// The docked check reads the SHIP component of GlobalGUIVars.SHIP_gameobject, so that
			// object must exist when saving from here.
			if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true) {
			MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.GetComponent<PANEL_station>().stationSave();}
			// The game state is saved whether or not the ship is docked; only the station save
			// depends on docking.
			MAIN_vars.GO.GetComponent<MAIN_vars>().saveTheGameState();
			GameObject MsgBoxPanel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			if(MsgBoxPanel != null) {
				MsgBoxPanel.SetActive(true);
				MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = GlobalVars.PLAYER_name + " Game Saved.";
				MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The game has been saved at (" + convertToTime(GlobalVars.PLAYER_playtime) + "). it is now safe to exit the game, your progress has been recorded.";
				MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "game_saved.png";
				MsgBoxPanel.GetComponent<PANEL_msgbox>().updateMsg();}
			closeOptions();
		} else if(mode == "reload") {
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (2);
			MAIN_generator.GO.GetComponent<MAIN_generator>().loadSavedGame();
		} else if(mode == "destruct") {
			MAIN_gui.GO.GetComponent<MAIN_gui>().youDied();
		} else if(mode == "bugreport") {
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (2);
			MAIN_vars.GO.GetComponent<MAIN_vars>().bugReportPanel();
			closeOptions();
		}
	}

	/// <summary>
	/// Applies the slider straight to the CanvasScaler held by MAIN_generator, not the
	/// canvas_scaler field here, so the scale changes as the value changes. It reaches disk only
	/// when saveGraphicsOptions calls saveOptionsFile.
	/// </summary>
	public void updateUIScale() {
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler = slider_ui_scale.value;
		MAIN_generator.GO.GetComponent<MAIN_generator>().CANVAS_scaler.scaleFactor = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler;
	}

	/// <summary>
	/// Builds colours 1 to 3 and the sensor colour from the sixteen sliders and writes them to
	/// GlobalVars. It then pushes them to the live users: tagged colour buttons take colour 3, and
	/// the garage and hangar skybox materials take colour 2 as _Tint. The sensor view and the
	/// galaxy map background are refreshed only while they are on. Panel images here pick up
	/// colours 1 and 2 through Update on the next frame.
	/// </summary>
	public void updateUIColors() {

		// SET COLORS
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1 = new Color(slider_ui_color_1r.value, slider_ui_color_1b.value, slider_ui_color_1g.value, slider_ui_color_1a.value);
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2 = new Color(slider_ui_color_2r.value, slider_ui_color_2b.value, slider_ui_color_2g.value, slider_ui_color_2a.value);
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 = new Color(slider_ui_color_3r.value, slider_ui_color_3b.value, slider_ui_color_3g.value, slider_ui_color_3a.value);
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors = new Color(slider_ui_color_4r.value, slider_ui_color_4b.value, slider_ui_color_4g.value, slider_ui_color_4a.value);
		//
		GameObject[] ColorUIButtons = GameObject.FindGameObjectsWithTag("ui_color_btn");
		foreach(GameObject TempObject in ColorUIButtons) {
			TempObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
			}
		//
		MAIN_gui.UI_PANEL[11].GetComponent<PANEL_garage>().skybox_material.SetColor("_Tint", GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2);
		MAIN_gui.UI_PANEL[12].GetComponent<PANEL_hangar>().skybox_material.SetColor("_Tint", GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2);
		//
		if(GlobalVars.PLAYER_tactical_overlay == true) {
			MAIN_camera.GetComponent<MAIN_camera>().toggleSensorsBlue(1.0f);}
		if(GlobalVars.GAME_galaxy_map_on == true) {
			// The map camera is looked up by name only while the galaxy map flag is on, and a
			// missing object is skipped.
			GameObject map_camera = GameObject.Find("MAP_camera");
			if(map_camera != null) {
				map_camera.GetComponent<MAP_camera>().setMapBGcolor();}}
		//
	}

	/// <summary>
	/// Hover handler that plays GUI sound 2 through MAIN_gui, whatever button name it receives.
	/// </summary>
	public void mouseOverButton(string btn) {
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (2);
	}

	/// <summary>
	/// Loads the graphics tab from GlobalVars. When a MAIN_title object exists, the UI scale range
	/// follows its chosen width: for 1920x1080, 1920 / 1500 = 1.28, inside the 0.5 to 2.0 clamp, so
	/// the slider runs from 0.512 to 1.28. Otherwise the range set in the scene is kept. The range
	/// is set before the value, so the Slider clamps a stored scale that lies outside it.
	/// </summary>
	public void showGraphicsOptions() {

		// side resolution scales
		bool boolean;

		GameObject MAIN_title_object = GameObject.Find("MAIN_title");
		if(MAIN_title_object != null ) {
			// The text before the first x must be a number; otherwise float.Parse throws
			// FormatException.
			float MAIN_title_resolution = (float.Parse(MAIN_title_object.GetComponent<MAIN_title>().OPTION_screen_resolution.Split('x')[0]) / 1500.0f);
			MAIN_title_resolution = Mathf.Clamp(MAIN_title_resolution,0.5f,2.0f);

			slider_ui_scale.maxValue = MAIN_title_resolution;
			slider_ui_scale.minValue = MAIN_title_resolution*0.4f;}

		slider_ui_scale.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler;
		slider_scroll_speed.value = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity;
		slider_cam_drag.value = GlobalVars.INPUT_OPTIONS_camera_drag_speed;
		slider_bloom.value = GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness;

		//bools
		boolean = false;
		// vsync is stored as an int. Only 1 ticks the toggle; any other value leaves it off.
		// saveGraphicsOptions writes back 1 or 0.
		if(GlobalVars.GAME_OPTIONS_GRAPHICS_vsync == 1) {boolean = true;} else {boolean = false;}
		toggle_vsync.isOn = boolean;
		toggle_depth.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_depth;
		toggle_fog.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_fog;			//bool
		toggle_blur.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_blur;		//bool
		toggle_bloom.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_bloom;		//bool
		toggle_exposure.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_exposure; //bool
		toggle_skybox.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_skybox;	//bool
		toggle_particles.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_particles;
		toggle_space_traffic.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_space_traffic; //bool
		toggle_station_traffic.isOn = GlobalVars.GAME_OPTIONS_GRAPHICS_station_traffic; //bool

		// initialize interface color sliders
		slider_ui_color_1r.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.r;
		slider_ui_color_1b.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.g;
		slider_ui_color_1g.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.b;
		slider_ui_color_1a.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.a;
		slider_ui_color_2r.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2.r;
		slider_ui_color_2b.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2.g;
		slider_ui_color_2g.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2.b;
		slider_ui_color_2a.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2.a;
		slider_ui_color_3r.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3.r;
		slider_ui_color_3b.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3.g;
		slider_ui_color_3g.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3.b;
		slider_ui_color_3a.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3.a;
		// The fourth slider row is loaded from ui_color_sensors, and updateUIColors writes it back
		// to the same global.
		slider_ui_color_4r.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.r;
		slider_ui_color_4b.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.g;
		slider_ui_color_4g.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.b;
		slider_ui_color_4a.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.a;
		//
		slider_cam_fov.value = GlobalVars.GAME_OPTIONS_cam_fov;
		slider_engine_trail_time.value = GlobalVars.GAME_OPTIONS_engine_trail_time;
	}

	/// <summary>
	/// Writes the FOV to GlobalVars and applies it to the main camera at once. It is stored on disk
	/// only when saveGraphicsOptions runs.
	/// </summary>
	public void updateFOV() {
		GlobalVars.GAME_OPTIONS_cam_fov = slider_cam_fov.value;
		MAIN_camera.GetComponent<Camera>().fieldOfView = GlobalVars.GAME_OPTIONS_cam_fov;
	}

	/// <summary>
	/// Loads the four volume sliders. Only updateAudioOptions changes the mixer itself.
	/// </summary>
	public void showAudioOptions() {
		slider_music_vol.value = GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol;
		slider_soundfx_vol.value = GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol;
		slider_ui_soundfx_vol.value = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol;
		slider_ui_3dsound_vol.value = GlobalVars.GAME_OPTIONS_3d_sound;
	}

	/// <summary>
	/// Fills the extras tab. The game speed slider comes from temp_game_speed rather than the live
	/// speed, which is zero while the panel is open. The readouts show one decimal, except
	/// autorotate, which shows none: 2.26 displays as 2.3 and 7.6 as 8.
	/// </summary>
	public void showExtraOptions() {

		// RULES
		slider_game_speed.value = temp_game_speed;
		var_game_speed.text = slider_game_speed.value.ToString("F1");
		var_warning.text = slider_warning.value.ToString("F1");
		var_autorotate.text = slider_autorotate.value.ToString("F0");
		var_lsdrain.text = slider_lsdrain.value.ToString("F1");
		var_galmap_zoom.text = slider_galmap_zoom.value.ToString("F1");
		//
		slider_warning.value = GlobalVars.WORLD_OPTIONS_stats_notify_timer;
		slider_autorotate.value = GlobalVars.WORLD_OPTIONS_autocam_rotate_timer;
		slider_lsdrain.value = GlobalVars.WORLD_OPTIONS_lifesupport_drain_rate;
		slider_galmap_zoom.value = GlobalVars.WORLD_OPTIONS_galaxy_map_max_distance;
		//
		toggle_open_panels.isOn = GlobalVars.GAME_OPTIONS_open_panels;
		toggle_invert_mouse.isOn = GlobalVars.GAME_OPTIONS_invert_mouse;
		toggle_automap_zoom.isOn = GlobalVars.WORLD_OPTIONS_galaxy_map_auto;
		toggle_follow_cam.isOn = GlobalVars.WORLD_OPTIONS_follow_cam;
		//
		toggle_market_popup.isOn = GlobalVars.GAME_OPTIONS_market_popup;
		toggle_skill_popup.isOn = GlobalVars.GAME_OPTIONS_skill_train_popup;
		toggle_mission_popup.isOn = GlobalVars.GAME_OPTIONS_mission_accept_popup;
		toggle_repair_popup.isOn = GlobalVars.GAME_OPTIONS_repair_complete_popup;
		toggle_refinery_popup.isOn = GlobalVars.GAME_OPTIONS_refinery_move_popup;
		toggle_instant_skill_training.isOn = GlobalVars.GAME_OPTIONS_instant_skill_training;
		toggle_autopilot_select.isOn = GlobalVars.GAME_OPTIONS_autopilot_select;
		toggle_run_in_background.isOn = GlobalVars.GAME_OPTIONS_run_in_background;

	}

	/// <summary>
	/// Change handler for the extras tab. It refreshes the five readouts and copies the game speed
	/// slider into temp_game_speed. The new speed therefore takes effect when closeOptions runs,
	/// not while the panel is open.
	/// </summary>
	public void updateExtraOptions() {
		var_game_speed.text = slider_game_speed.value.ToString("F1");
		var_warning.text = slider_warning.value.ToString("F1");
		var_autorotate.text = slider_autorotate.value.ToString("F0");
		var_lsdrain.text = slider_lsdrain.value.ToString("F1");
		var_galmap_zoom.text = slider_galmap_zoom.value.ToString("F1");
		//
		temp_game_speed = slider_game_speed.value;
	}

	/// <summary>
	/// Stores the bloom brightness and passes it to the main camera. If an active object named FPS
	/// exists, it also goes to that object's interior_fps component.
	/// </summary>
	public void updateBloom() {
		GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness = slider_bloom.value;
		MAIN_camera.GetComponent<MAIN_camera>().updateBloom(GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness);
		GameObject fpsObj = GameObject.Find("FPS");
		if(fpsObj != null) {fpsObj.GetComponent<interior_fps>().updateBloom(GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness);}
	}

	/// <summary>
	/// Writes each bound KeyCode's enum name into its label; for example, KeyCode.LeftShift shows
	/// as LeftShift. Every slot the recorder in Update can set has a label here, so a new slot
	/// needs an entry in Update, here and in saveOptionsFile.
	/// </summary>
	public void showHotkeyOptions() {
		hotkey_options.text = GlobalVars.KEY_OPTIONS_options_toggle.ToString();
		hotkey_systems.text = GlobalVars.KEY_OPTIONS_system_toggle.ToString();
		hotkey_cargo.text = GlobalVars.KEY_OPTIONS_cargo_toggle.ToString();
		hotkey_stats.text = GlobalVars.KEY_OPTIONS_stats_toggle.ToString();
		hotkey_autopilot.text = GlobalVars.KEY_OPTIONS_autopilot_panel_toggle.ToString();
		hotkey_target.text = GlobalVars.KEY_OPTIONS_targeting_toggle.ToString();
		hotkey_fleet.text = GlobalVars.KEY_OPTIONS_fleet_toggle.ToString();
		hotkey_pilot.text = GlobalVars.KEY_OPTIONS_pilot_toggle.ToString();
		hotkey_journal.text = GlobalVars.KEY_OPTIONS_journal_toggle.ToString();
		hotkey_ship.text = GlobalVars.KEY_OPTIONS_ship_toggle.ToString();
		hotkey_ls.text = GlobalVars.KEY_OPTIONS_ls_toggle.ToString();
		//
		hotkey_t_autopilot.text = GlobalVars.KEY_OPTIONS_autopilot_toggle.ToString();
		hotkey_t_gps.text = GlobalVars.KEY_OPTIONS_gps_toggle.ToString();
		hotkey_t_autotarget.text = GlobalVars.KEY_OPTIONS_autotarget_toggle.ToString();
		hotkey_t_autowarp.text = GlobalVars.KEY_OPTIONS_autowarp_toggle.ToString();
		hotkey_t_autodock.text = GlobalVars.KEY_OPTIONS_autodock_toggle.ToString();
		hotkey_t_autoscan.text = GlobalVars.KEY_OPTIONS_autoscan_toggle.ToString();
		hotkey_t_sensors.text = GlobalVars.KEY_OPTIONS_tactical_overlay_toggle.ToString();
		hotkey_t_map.text = GlobalVars.KEY_OPTIONS_map_toggle.ToString();
		hotkey_t_afterburner.text = GlobalVars.KEY_OPTIONS_auto_afterburner.ToString();
		//
		hotkey_forward.text = GlobalVars.KEY_OPTIONS_forward.ToString();
		hotkey_right.text = GlobalVars.KEY_OPTIONS_right.ToString();
		hotkey_reverse.text = GlobalVars.KEY_OPTIONS_reverse.ToString();
		hotkey_left.text = GlobalVars.KEY_OPTIONS_left.ToString();
		hotkey_cleartargets.text = GlobalVars.KEY_OPTIONS_clear_all_targets.ToString();
		hotkey_scanping.text = GlobalVars.KEY_OPTIONS_scan.ToString();
		hotkey_afterburner.text = GlobalVars.KEY_OPTIONS_lshift.ToString();
		hotkey_action.text = GlobalVars.KEY_OPTIONS_action.ToString();
		hotkey_cam_in.text = GlobalVars.KEY_OPTIONS_camera_slowzoom_in.ToString();
		hotkey_cam_out.text = GlobalVars.KEY_OPTIONS_camera_slowzoom_out.ToString();
		hotkey_cam_alt.text = GlobalVars.KEY_OPTIONS_alt_camera_view.ToString();
		hotkey_cam_fov.text = GlobalVars.KEY_OPTIONS_camera_fov.ToString();
		hotkey_cam_lock.text = GlobalVars.KEY_OPTIONS_camera_lock.ToString();
		hotkey_cam_release.text = GlobalVars.KEY_OPTIONS_camera_release.ToString();
		hotkey_cam_ui.text = GlobalVars.KEY_OPTIONS_camera_ui.ToString();
		hotkey_allmod_on.text = GlobalVars.KEY_OPTIONS_allmodules_on.ToString();
		hotkey_allmod_off.text = GlobalVars.KEY_OPTIONS_allmodules_off.ToString();
		hotkey_friendly_fire.text = GlobalVars.KEY_OPTIONS_friendly_fire.ToString();
		hotkey_allmodtar.text = GlobalVars.KEY_OPTIONS_allmodules_target.ToString();
		hotkey_dronelaunch.text = GlobalVars.KEY_OPTIONS_drones_launch.ToString();
		hotkey_dronedock.text = GlobalVars.KEY_OPTIONS_drones_dock.ToString();
		hotkey_leftcontrol.text = GlobalVars.KEY_OPTIONS_lcontrol.ToString();
		hotkey_leftalt.text = GlobalVars.KEY_OPTIONS_lalt.ToString();
		//
		hotkey_lbracket.text = GlobalVars.KEY_OPTIONS_lbracket.ToString();
		hotkey_rbracket.text = GlobalVars.KEY_OPTIONS_rbracket.ToString();
		hotkey_backslash.text = GlobalVars.KEY_OPTIONS_toggle_panels.ToString();
		//
		hotkey_sort_targets.text = GlobalVars.KEY_OPTIONS_sort_targets.ToString();
	}

	/// <summary>
	/// Copies the graphics tab back into GlobalVars, runs updateBloom to push brightness to the
	/// cameras, then writes the file. The UI colours are not read from the sliders here; they reach
	/// GlobalVars through updateUIColors, and saveOptionsFile writes whatever GlobalVars holds.
	/// </summary>
	public void saveGraphicsOptions() {

		// side resolution scales
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler = slider_ui_scale.value;													// float
		GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity = slider_scroll_speed.value;										// float
		GlobalVars.INPUT_OPTIONS_camera_drag_speed = slider_cam_drag.value;

		//options toggles
		if(toggle_vsync.isOn == true) {GlobalVars.GAME_OPTIONS_GRAPHICS_vsync = 1;} else {GlobalVars.GAME_OPTIONS_GRAPHICS_vsync = 0;}
		GlobalVars.GAME_OPTIONS_GRAPHICS_depth = toggle_depth.isOn;
		GlobalVars.GAME_OPTIONS_GRAPHICS_fog = toggle_fog.isOn;														// bool
		GlobalVars.GAME_OPTIONS_GRAPHICS_blur = toggle_blur.isOn;													// bool
		GlobalVars.GAME_OPTIONS_GRAPHICS_bloom = toggle_bloom.isOn;													// bool
		GlobalVars.GAME_OPTIONS_GRAPHICS_exposure = toggle_exposure.isOn;											// bool
		GlobalVars.GAME_OPTIONS_GRAPHICS_skybox = toggle_skybox.isOn;															// bool
		GlobalVars.GAME_OPTIONS_GRAPHICS_particles = toggle_particles.isOn;
		GlobalVars.GAME_OPTIONS_GRAPHICS_space_traffic = toggle_space_traffic.isOn;											// bool
		GlobalVars.GAME_OPTIONS_GRAPHICS_station_traffic = toggle_station_traffic.isOn;										// bool

		//options sliders
		GlobalVars.GAME_OPTIONS_cam_fov = slider_cam_fov.value;														// float
		GlobalVars.GAME_OPTIONS_engine_trail_time = slider_engine_trail_time.value;														// float

		// update bloom background renderer
		updateBloom();

		saveOptionsFile();

	}

	/// <summary>
	/// Live volume handler. GlobalVars takes the raw slider values first. The mixer is set only for
	/// music, sound effects and UI sound; the 3D sound value is stored but does not drive the mixer
	/// here.
	/// </summary>
	public void updateAudioOptions() {
		GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol = slider_music_vol.value;
		GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol = slider_soundfx_vol.value;
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol = slider_ui_soundfx_vol.value;														// float
		GlobalVars.GAME_OPTIONS_3d_sound = slider_ui_3dsound_vol.value;

		// Actual Mixer Bug Fix
		if(slider_music_vol.value <= 0.0f) {slider_music_vol.value = 0.001f;}
		if(slider_soundfx_vol.value <= 0.0f) {slider_soundfx_vol.value = 0.001f;}
		if(slider_ui_soundfx_vol.value <= 0.0f) {slider_ui_soundfx_vol.value = 0.001f;}

		//
		AUDIO_mixer.SetFloat("music_vol", Mathf.Log10(slider_music_vol.value) * 20.0f);
		AUDIO_mixer.SetFloat("soundfx_vol", Mathf.Log10(slider_soundfx_vol.value) * 20.0f);
		AUDIO_mixer.SetFloat("soundui_vol", Mathf.Log10(slider_ui_soundfx_vol.value) * 20.0f);
	}

	/// <summary>
	/// Stores the volumes without touching the mixer, then rewrites the file.
	/// </summary>
	public void saveAudioOptions() {
		GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol = slider_music_vol.value;
		GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol = slider_soundfx_vol.value;
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol = slider_ui_soundfx_vol.value;														// float
		GlobalVars.GAME_OPTIONS_3d_sound = slider_ui_3dsound_vol.value;
		saveOptionsFile();
	}

	// rules view

	public void saveExtraOptions() {
		// Game speed goes only to temp_game_speed, which closeOptions applies; the live speed
		// stays at zero while the panel is open.
		temp_game_speed = slider_game_speed.value;
		GlobalVars.WORLD_OPTIONS_stats_notify_timer = slider_warning.value;
		GlobalVars.WORLD_OPTIONS_autocam_rotate_timer = slider_autorotate.value;
		//
		GlobalVars.GAME_OPTIONS_open_panels = toggle_open_panels.isOn;
		GlobalVars.GAME_OPTIONS_invert_mouse = toggle_invert_mouse.isOn;
		GlobalVars.WORLD_OPTIONS_galaxy_map_auto = toggle_automap_zoom.isOn;
		GlobalVars.WORLD_OPTIONS_follow_cam = toggle_follow_cam.isOn;
		// The life support slider feeds two globals, and each is written to the file under its own
		// key.
		GlobalVars.SANDBOX_ship_lifesupport_drain = slider_lsdrain.value;					//float
		GlobalVars.WORLD_OPTIONS_lifesupport_drain_rate = slider_lsdrain.value;
		GlobalVars.WORLD_OPTIONS_galaxy_map_max_distance = slider_galmap_zoom.value;
		//
		GlobalVars.GAME_OPTIONS_market_popup = toggle_market_popup.isOn;
		GlobalVars.GAME_OPTIONS_skill_train_popup = toggle_skill_popup.isOn;
		GlobalVars.GAME_OPTIONS_mission_accept_popup = toggle_mission_popup.isOn;
		GlobalVars.GAME_OPTIONS_repair_complete_popup = toggle_repair_popup.isOn;
		GlobalVars.GAME_OPTIONS_refinery_move_popup = toggle_refinery_popup.isOn;
		GlobalVars.GAME_OPTIONS_instant_skill_training = toggle_instant_skill_training.isOn;
		GlobalVars.GAME_OPTIONS_autopilot_select = toggle_autopilot_select.isOn;
		GlobalVars.GAME_OPTIONS_run_in_background = toggle_run_in_background.isOn;

		saveOptionsFile();

		// The tab is redrawn after the file is written, so the readouts and controls reflect the
		// stored values.
		showExtraOptions();

	}

	/// <summary>
	/// Lighter refresh that updates only the game speed and warning readouts from their sliders.
	/// </summary>
	public void refreshExtraOptions() {

		var_game_speed.text = slider_game_speed.value.ToString("F1");
		var_warning.text = slider_warning.value.ToString("F1");

	}

	/// <summary>
	/// Arms the recorder in Update: it records which slot to bind, shows the prompt and sets the
	/// mode flag last. The slot string must match one tested in Update; for example, c_forward
	/// binds KEY_OPTIONS_forward.
	/// </summary>
	public void setHotkey(string new_key) {
		OPTIONS_hotkey_slot = new_key;
		OPTIONS_box_select_hotkey.SetActive(true);
		OPTIONS_hotkey_mode = true;
	}

	/// <summary>
	/// Applies a named preset to colours 1 to 3. The current sliders are first committed to
	/// GlobalVars. Each preset string, in r,g,b,a order, is then split and parsed into the sliders,
	/// with the second value going to the b slider, which carries green. updateUIColors rebuilds
	/// all four colours and repaints. The sensor row is left as it is. A name outside the eight
	/// presets leaves the strings empty, and float.Parse then throws after the commit.
	/// </summary>
	public void loadPresetColor(string pscolor) {
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1 = new Color(slider_ui_color_1r.value, slider_ui_color_1b.value, slider_ui_color_1g.value, slider_ui_color_1a.value);
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2 = new Color(slider_ui_color_2r.value, slider_ui_color_2b.value, slider_ui_color_2g.value, slider_ui_color_2a.value);
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 = new Color(slider_ui_color_3r.value, slider_ui_color_3b.value, slider_ui_color_3g.value, slider_ui_color_3a.value);

		string color1 = "";
		string color2 = "";
		string color3 = "";
		// main copper
		if(pscolor == "Copper") {color1 = "0.9423558,0.8482434,0.7206995,0.99"; color2 = "0.7150916,0.5271791,0.4939483,0.9365722"; color3 = "0.9499186,0.8309211,0.7262778,0.5";}
		if(pscolor == "Military") {color1 = "0.728782,0.8304455,0.5894393,0.99"; color2 = "0.4837198,0.5271791,0.4939483,0.9365722"; color3 = "0.4782767,0.5016611,0.4593109,0.9408914";}
		if(pscolor == "Battleship") {color1 = "0.5508041,0.6168717,0.7229224,0.99"; color2 = "0.4837198,0.5271791,0.5651397,0.9463954"; color3 = "0.4782767,0.5016611,0.5394009,0.747093";}
		if(pscolor == "Forest") {color1 = "1,1,0.6921343,0.9367055"; color2 = "0.2928154,0.4871017,0.3966931,0.9463954"; color3 = "0.2232239,0.5558345,0.5054289,0.7711765";}
		if(pscolor == "Autumn") {color1 = "1,0.5639539,0.3628744,0.8252715"; color2 = "0.5241871,0.4782028,0.3966931,0.9463954"; color3 = "0.837249,0.5024408,0.380844,0.5628433";}
		if(pscolor == "Black") {color1 = "0.2330064,0.2330057,0.2091258,0.99"; color2 = "0.1912575,0.1912575,0.1912571,0.94"; color3 = "0.2238802,0.2147547,0.2,0.99";}
		if(pscolor == "Earthsky") {color1 = "0.1,0.7152355,0.8665164,0.99"; color2 = "0.1,0.4337084,0.5360462,0.9173254"; color3 = "0.1,0.4401482,0.5550544,0.5";}
		if(pscolor == "Midnight") {color1 = "0.7318223,0.6885387,0.9733034,0.99"; color2 = "0.2868772,0.2735281,0.3847648,0.9076353"; color3 = "0.536046,0.4401482,0.5550544,0.5";}

		// Indexing the literal yields the char ','. Each preset splits into four parts, indices 0
		// to 3.
		string[] col_array1 = color1.Split(","[0]);
		string[] col_array2 = color2.Split(","[0]);
		string[] col_array3 = color3.Split(","[0]);
		slider_ui_color_1r.value = float.Parse(col_array1[0]);
		slider_ui_color_1b.value = float.Parse(col_array1[1]);
		slider_ui_color_1g.value = float.Parse(col_array1[2]);
		slider_ui_color_1a.value = float.Parse(col_array1[3]);
		slider_ui_color_2r.value = float.Parse(col_array2[0]);
		slider_ui_color_2b.value = float.Parse(col_array2[1]);
		slider_ui_color_2g.value = float.Parse(col_array2[2]);
		slider_ui_color_2a.value = float.Parse(col_array2[3]);
		slider_ui_color_3r.value = float.Parse(col_array3[0]);
		slider_ui_color_3b.value = float.Parse(col_array3[1]);
		slider_ui_color_3g.value = float.Parse(col_array3[2]);
		slider_ui_color_3a.value = float.Parse(col_array3[3]);
		//
		updateUIColors();
	}

	/// <summary>
	/// Rewrites player_options.txt in the current save folder from GlobalVars. The file must
	/// already exist, because ReadAllLines throws otherwise. Its line order and unknown lines are
	/// kept, and each recognised key gets its current value. Four keys are appended when the file
	/// lacks them. After the write, a GUI sound plays, and delayReloadOptions runs 0.25 s later.
	/// </summary>
	public void saveOptionsFile() {

		// LOAD
		string file_path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_options.txt";
		string[] file_data = File.ReadAllLines (file_path);
		string file_content = "";
		// OPTIONAL
		bool optional_bloom_brightness = false;
		bool optional_bg_sound_3d = false;
		bool optional_stationyard_prices = false;
		bool optional_hotkey_journal = false;

			// Panel open states are captured from MAIN_gui before the loop, so the
			// OPTIONS_open_panels_state line stores the current layout.
			GlobalVars.GAME_OPTIONS_open_panels_state = MAIN_gui.GO.GetComponent<MAIN_gui>().getPanelStates();

		// build save content
		foreach(string line in file_data) {
			
			// Only the text before the first semicolon is compared, and the old value after it is
			// discarded for recognised keys. A line without a semicolon, or a blank line, matches
			// no key and is copied unchanged by the final else. Duplicate keys are each rewritten
			// with the same value.
			string[] file_line = line.Split (';');
			// For example, OPTION_ui_scale;1 with a scaler of 1.25 becomes OPTION_ui_scale;1.25.
			// Bools are written as True or False, colours as r,g,b,a in normal channel order, and
			// both box positions as 0,x,y. Every line ends with CR LF.
			if(file_line[0] == "OPTION_ui_scale") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_mouse_scroll_sensitivity") {file_content += file_line[0] + ";" + GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_cam_drag") {file_content += file_line[0] + ";" + GlobalVars.INPUT_OPTIONS_camera_drag_speed.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_vsync") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_vsync.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_depth") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_depth.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_fog") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_fog.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_blur") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_blur.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_bloom") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_bloom.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_exposure") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_exposure.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_skybox") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_skybox.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_particles") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_particles.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_space_traffic") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_space_traffic.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_station_traffic") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_station_traffic.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_ui_color_1") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.r.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.g.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.b.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.a.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_ui_color_2") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2.r.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2.g.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2.b.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2.a.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_ui_color_3") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3.r.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3.g.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3.b.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3.a.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_ui_color_4") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_4.r.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_4.g.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_4.b.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_4.a.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_ui_color_sensors") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.r.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.g.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.b.ToString() + "," + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.a.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_music_vol") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_soundfx_vol") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_ui_vol") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_open_panels") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_open_panels.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_open_panels_state") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_open_panels_state + "\r\n";}
			else if(file_line[0] == "OPTIONS_galaxy_box") {file_content += file_line[0] + ";0,"+ MAIN_gui.GO.GetComponent<MAIN_gui>().box_galaxy_pos.x.ToString() + "," + MAIN_gui.GO.GetComponent<MAIN_gui>().box_galaxy_pos.y.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_tactical_box") {file_content += file_line[0] + ";0,"+ MAIN_gui.GO.GetComponent<MAIN_gui>().box_tactical_pos.x.ToString() + "," + MAIN_gui.GO.GetComponent<MAIN_gui>().box_tactical_pos.y.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_invert_mouse") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_invert_mouse.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_refinery_export_storage") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_refinery_export_storage.ToString() + "\r\n";}
			else if(file_line[0] == "OPTION_bloom_brightness") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness.ToString() + "\r\n";optional_bloom_brightness = true;}
			else if(file_line[0] == "OPTIONS_3d_sound") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_3d_sound.ToString() + "\r\n";optional_bg_sound_3d = true;}
			else if(file_line[0] == "OPTIONS_cam_fov") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_cam_fov.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_target_panel_resize") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_target_panel_resize + "\r\n";}
			else if(file_line[0] == "OPTIONS_market_popup") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_market_popup.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_skill_train_popup") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_skill_train_popup.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_mission_accept_popup") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_mission_accept_popup.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_repair_complete_popup") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_repair_complete_popup.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_refinery_move_popup") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_refinery_move_popup.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_instant_skill_training") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_instant_skill_training.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_autopilot_select") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_autopilot_select.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_engine_trail_time") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_engine_trail_time.ToString() + "\r\n";}
			else if(file_line[0] == "OPTIONS_run_in_background") {file_content += file_line[0] + ";" + GlobalVars.GAME_OPTIONS_run_in_background.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_stats_notify_timer") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_stats_notify_timer.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_death_penalty") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_death_penalty.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_resource_respawn") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_resource_respawn.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_autocam_rotate_timer") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_autocam_rotate_timer.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_shipyard_price_rate") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_shipyard_price_rate.ToString() + "\r\n";optional_stationyard_prices = true;}
			else if(file_line[0] == "WORLD_OPTIONS_lifesupport_drain_rate") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_lifesupport_drain_rate.ToString() + "\r\n";}
			else if(file_line[0] == "SANDBOX_ship_lifesupport_drain") {file_content += file_line[0] + ";" + GlobalVars.SANDBOX_ship_lifesupport_drain.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_ship_shield_recharge_rate") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_ship_shield_recharge_rate.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_ship_energy_recharge_rate") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_ship_energy_recharge_rate.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_ship_takedmg_modifier") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_ship_takedmg_modifier.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_merc_takedmg_modifier") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_merc_takedmg_modifier.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_npc_takedmg_modifier") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_npc_takedmg_modifier.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_raider_takedmg_modifier") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_raider_takedmg_modifier.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_turret_accuracy_modifier") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_turret_accuracy_modifier.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_critical_hit_modifier") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_critical_hit_modifier.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_critical_hit_chance") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_critical_hit_chance.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_merc_level_progression") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_merc_level_progression.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_interior_walk_speed") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_interior_walk_speed.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_afterburner_drain_rate") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_afterburner_drain_rate.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_show_unexplored_sectors") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_show_unexplored_sectors.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_max_raider_table") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_max_raider_table.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_galaxy_map_max_distance") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_galaxy_map_max_distance.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_galaxy_map_auto") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_galaxy_map_auto.ToString() + "\r\n";}
			else if(file_line[0] == "WORLD_OPTIONS_follow_cam") {file_content += file_line[0] + ";" + GlobalVars.WORLD_OPTIONS_follow_cam.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_forward") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_forward.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_left") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_left.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_right") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_right.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_reverse") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_reverse.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_lshift") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_lshift.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_action") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_action.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_clear_all_targets") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_clear_all_targets.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_autopilot_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_autopilot_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_autotarget_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_autotarget_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_autodock_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_autodock_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_autowarp_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_autowarp_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_autoscan_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_autoscan_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_options_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_options_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_pilot_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_pilot_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_journal_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_journal_toggle.ToString() + "\r\n";optional_hotkey_journal = true;}
			else if(file_line[0] == "KEY_OPTIONS_map_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_map_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_gps_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_gps_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_auto_afterburner") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_auto_afterburner.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_system_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_system_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_cargo_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_cargo_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_targeting_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_targeting_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_stats_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_stats_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_autopilot_panel_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_autopilot_panel_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_camera_slowzoom_in") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_camera_slowzoom_in.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_camera_slowzoom_out") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_camera_slowzoom_out.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_scan") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_scan.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_alt_camera_view") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_alt_camera_view.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_tactical_overlay_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_tactical_overlay_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_fleet_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_fleet_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_ship_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_ship_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_ls_toggle") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_ls_toggle.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_camera_fov") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_camera_fov.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_camera_lock") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_camera_lock.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_camera_release") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_camera_release.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_camera_ui") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_camera_ui.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_allmodules_on") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_allmodules_on.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_allmodules_off") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_allmodules_off.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_friendly_fire") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_friendly_fire.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_allmodules_target") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_allmodules_target.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_drones_launch") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_drones_launch.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_drones_dock") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_drones_dock.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_lcontrol") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_lcontrol.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_lalt") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_lalt.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_lbracket") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_lbracket.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_rbracket") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_rbracket.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_toggle_panels") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_toggle_panels.ToString() + "\r\n";}
			else if(file_line[0] == "KEY_OPTIONS_sort_targets") {file_content += file_line[0] + ";" + GlobalVars.KEY_OPTIONS_sort_targets.ToString() + "\r\n";}
			else {file_content += line + "\r\n";}
		}

		// OPTIONAL
		if(optional_bg_sound_3d == false) {file_content += "OPTIONS_3d_sound;" + GlobalVars.GAME_OPTIONS_3d_sound.ToString() + "\r\n";}
		// These lines are appended after the loop, so missing keys land at the end of the file.
		// For example, a file without OPTION_bloom_brightness gains one holding the current
		// brightness, and the next save rewrites it in place.
		if(optional_bloom_brightness == false) {file_content += "OPTION_bloom_brightness;" + GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness.ToString() + "\r\n";}
		if(optional_stationyard_prices == false) {file_content += "WORLD_OPTIONS_shipyard_price_rate;" + GlobalVars.WORLD_OPTIONS_shipyard_price_rate.ToString() + "\r\n";}
		if(optional_hotkey_journal == false) {file_content += "KEY_OPTIONS_journal_toggle;" + GlobalVars.KEY_OPTIONS_journal_toggle.ToString() + "\r\n";}

		// SAVE STRING
		File.WriteAllText(file_path, file_content);
		// The file is written before the sound plays and the reload is scheduled.
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (18);
		
		// RELOAD OPTIONS TO MEMORY IF POSSIBLE
		Invoke ("delayReloadOptions",0.25f);

	}

	/// <summary>
	/// Called by Invoke from saveOptionsFile; it hands reloading of the player options to
	/// MAIN_generator.
	/// </summary>
	public void delayReloadOptions() {
		MAIN_generator.GO.GetComponent<MAIN_generator>().loadPlayerOptions();
	}

	/// <summary>
	/// Save-and-leave path. It restores the default cursor, saves the station only when UI_PANEL[6]
	/// is active and the ship is docked, then saves the game state and shows the message box with
	/// MSGBOX_mode SAVE_QUIT before closing the panel. No scene is loaded here, and the options
	/// file is not written on this path.
	/// </summary>
	public void loadTitleScreen() {

		// CUSTOM CURSOR
		Cursor.SetCursor(MAIN_gui.GO.GetComponent<MAIN_gui>().MAIN_cursor[0], Vector2.zero, CursorMode.Auto);

		// SAVE
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (18);
		// The nesting means the ship component is read only while UI_PANEL[6] is active.
		if(MAIN_gui.UI_PANEL[6].activeSelf == true) {
			if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true) {
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.GetComponent<PANEL_station>().stationSave();}}
		MAIN_vars.GO.GetComponent<MAIN_vars>().saveTheGameState();
		GameObject MsgBoxPanel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
		if(MsgBoxPanel != null) {
			MsgBoxPanel.SetActive(true);
			MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = GlobalVars.PLAYER_name + " Game Saved.";
			MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The game has been saved at (" + convertToTime(GlobalVars.PLAYER_playtime) + "). it is now safe to exit the game, your progress has been recorded.";
			MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "game_saved.png";
			MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_mode = "SAVE_QUIT";
			MsgBoxPanel.GetComponent<PANEL_msgbox>().updateMsg();}

		closeOptions();

	}

	/// <summary>
	/// Returns to the title without saving. It first turns off the galaxy map and the tactical
	/// overlay if they are on and restores the cursor. It then starts the fade at 1.5 s and loads
	/// the title scene at 4 s.
	/// </summary>
	public void quitToTitle() {

		if(GlobalVars.GAME_galaxy_map_on == true) {MAIN_camera.GetComponent<MAIN_camera>().toggleGalaxyView();}
		// The tactical panel is activated before toggleTacticalOverlay is called, so the toggle
		// acts on an active panel.
		if(GlobalVars.PLAYER_tactical_overlay == true) {MAIN_gui.GO.GetComponent<MAIN_gui>().panel_tactical.SetActive(true);MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("toggle");}

		// CUSTOM CURSOR
		Cursor.SetCursor(MAIN_gui.GO.GetComponent<MAIN_gui>().MAIN_cursor[0], Vector2.zero, CursorMode.Auto);

		// go to title!
		Invoke ("fadeToBlack", 1.5f);
		Invoke ("gotoTitle",4.0f);
	}

	/// <summary>
	/// Same timing as quitToTitle, but the application ends at 4 s. Nothing is saved here.
	/// </summary>
	public void quitToDesktop() {
		Invoke ("fadeToBlack", 1.5f);
		Invoke ("gotoQuit",4.0f);
	}

	/// <summary>
	/// Loads the scene named title, replacing the current scene.
	/// </summary>
	public void gotoTitle() {
		SceneManager.LoadScene("title");
	}

	/// <summary>
	/// Restores the speed saved by openOptions, or 1.0 when that copy is zero or negative, then
	/// hides the panel. Deactivating the object also stops a running DoFade. The save and bugreport
	/// actions, loadTitleScreen and quitAstrox all end here.
	/// </summary>
	public void closeOptions() {
		if(temp_game_speed > 0.0f) {GlobalVars.WORLD_OPTIONS_game_speed = temp_game_speed;} else {GlobalVars.WORLD_OPTIONS_game_speed = 1.0f;}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Full save before quitting: the station save under the same UI_PANEL[6] and docked checks as
	/// loadTitleScreen, then the options file, then the game state, then a message box in QUIT_GAME
	/// mode. The application is not closed here.
	/// </summary>
	public void quitAstrox() {
		if(MAIN_gui.UI_PANEL[6].activeSelf == true) {
			if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true) {
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.GetComponent<PANEL_station>().stationSave();}}
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (18);
		saveOptionsFile();
		MAIN_vars.GO.GetComponent<MAIN_vars>().saveTheGameState();
		GameObject MsgBoxPanel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
		if(MsgBoxPanel != null) {
			MsgBoxPanel.SetActive(true);
			MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = GlobalVars.PLAYER_name + " Game Saved.";
			MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The game has been saved at (" + convertToTime(GlobalVars.PLAYER_playtime) + "). it is now safe to exit the game, your progress has been recorded.";
			MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "game_saved.png";
			MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_mode = "QUIT_GAME";
			MsgBoxPanel.GetComponent<PANEL_msgbox>().updateMsg();}
		closeOptions();
	}

	/// <summary>
	/// Sets MAIN_gui's fader to fully transparent black with mode fade_in; MAIN_gui carries out the
	/// fade itself.
	/// </summary>
	public void fadeToBlack() {
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_in";
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color = new Color(0.0f,0.0f,0.0f,0.0f);
	}

	/// <summary>
	/// Application.Quit has no effect inside the Unity editor.
	/// </summary>
	public void gotoQuit() {
		Application.Quit();
	}

	/// <summary>
	/// Formats seconds as whole hours and minutes, flooring both. For 5430 s, 5430 / 3600 = 1.51
	/// gives 1 hr, and (5430 % 3600) / 60 = 30.5 gives 30 min, so the result is 1 hr 30 min.
	/// Seconds are dropped and hours are not capped.
	/// </summary>
	public string convertToTime(float time_secs) {

		float input = time_secs;
		float num1 = input / 3600;
		float num2 = (input % 3600) / 60;
	
		return Mathf.FloorToInt(num1).ToString() + " hr " + Mathf.FloorToInt(num2).ToString() + " min";
	
	}

	/// <summary>
	/// Shows the panel and restarts the fade from fully transparent. The object is activated first
	/// because StartCoroutine needs an active object.
	/// </summary>
	public void FadeIn() {
		gameObject.SetActive(true);
		alpha_fade = 0.0f;
		StartCoroutine(DoFade());
	}

	/// <summary>
	/// Raises the CanvasGroup alpha by 2.5 per second of Time.deltaTime, so it reaches 1 after
	/// about 0.4 s and then ends. The panel needs a CanvasGroup on the same object. Closing
	/// mid-fade deactivates the object and stops this coroutine, and the next FadeIn starts again
	/// from 0.
	/// </summary>
	IEnumerator DoFade()
	{
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		while (alpha_fade < 1) {
			alpha_fade += Time.deltaTime * 2.5f;
			canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0.0f, 1.0f);;
			yield return null;}
		yield return null;
	}

	/// <summary>
	/// Copies another pilot's save into the current pilot's folder. The typed name locates the
	/// source player_data.txt; if that file is absent, the message box reports the name and nothing
	/// is changed. Otherwise the data file is rebuilt, the ship files and any database are copied
	/// over, and the game fades out and returns to the title.
	/// </summary>
	public void importPilot() {

		// 1. recover pilot name to import into panel
		string pilot_name = import_pilot_name.text;
		string file_path = Application.dataPath + "/MOD/saves/" + pilot_name + "/player_data.txt";
		//
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (18);
		//
		if(File.Exists(file_path)) {

			string export_content = "";
			string[] file_data = File.ReadAllLines (file_path);
			foreach(string line in file_data) {
				
				// Name, sector, sector_id, station and isdocked rows take the current pilot's
				// values; for example, sector_id 7 writes sector as sector_7.txt. SHIP rows keep
				// fields 0 to 3 and 6 to 8 and set 4 and 5 to sector_0_station_0.txt and
				// sector_0.txt. MERC rows get Active and the same two files and keep fields 5 to
				// 7. MISSION, KEY, BOOKMARK and PLOT rows are dropped. PLAYER rows need a second
				// field, SHIP rows nine fields and MERC rows eight, or the indexing throws.
				string[] file_line = line.Split (';');
				if(file_line[0] == "PLAYER" && file_line[1] == "name") {export_content += file_line[0] + ";" + file_line[1] + ";" + pilot_name + "\r\n";}
				else if(file_line[0] == "PLAYER" && file_line[1] == "sector") {export_content += file_line[0] + ";" + file_line[1] + ";sector_" + GlobalVars.PLAYER_sector_id.ToString() + ".txt" + "\r\n";}
				else if(file_line[0] == "PLAYER" && file_line[1] == "sector_id") {export_content += file_line[0] + ";" + file_line[1] + ";" + GlobalVars.PLAYER_sector_id.ToString()  + "\r\n";}
				else if(file_line[0] == "PLAYER" && file_line[1] == "station") {export_content += file_line[0] + ";" + file_line[1] + ";" + GlobalVars.PLAYER_station + "\r\n";}
				else if(file_line[0] == "PLAYER" && file_line[1] == "isdocked") {export_content += file_line[0] + ";" + file_line[1] + ";" + GlobalVars.PLAYER_isdocked.ToString() + "\r\n";}
				else if(file_line[0] == "SHIP") {export_content += file_line[0] + ";" +file_line[1] + ";" + file_line[2] + ";" + file_line[3] + ";sector_0_station_0.txt;sector_0.txt;" + file_line[6] + ";" + file_line[7] + ";" + file_line[8] + "\r\n";}
				else if(file_line[0] == "MERC") {export_content += file_line[0] + ";" + file_line[1] + ";Active;sector_0_station_0.txt;sector_0.txt;" + file_line[5] + ";" + file_line[6] + ";" + file_line[7] + "\r\n";}
				else if(file_line[0] == "MISSION" || file_line[0] == "KEY" || file_line[0] == "BOOKMARK" || file_line[0] == "PLOT") {export_content += "";}
				else {export_content += line + "\r\n";}
			}
			// Every occurrence of the source name in the rebuilt text, including inside other
			// fields, becomes the current pilot's name. This is also what turns the PLAYER name
			// row, written above with the source name, into the current one. The result overwrites
			// the current pilot's player_data.txt.
			export_content = export_content.Replace(pilot_name, GlobalVars.PLAYER_name);
			File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.PLAYER_name + "/player_data.txt", export_content);

			//MOVE SHIP FILES
			foreach(string file in System.IO.Directory.GetFiles(Application.dataPath + "/MOD/saves/" + pilot_name + "/ships")) {
				string file_name = Path.GetFileName(file);
				string dest_file = Path.Combine (Application.dataPath + "/MOD/saves/" + GlobalVars.PLAYER_name + "/ships/" , file_name);
				File.Copy(file, dest_file, true);
			}

			// MOVE PLAYER DATABASE IF IT EXISTS
			string query_file_path = Application.dataPath + "/MOD/saves/" + pilot_name + "/player_database.txt";
			string send_file_path = Application.dataPath + "/MOD/saves/" + GlobalVars.PLAYER_name + "/player_database.txt";
			// The database is optional; when the source has none, the current pilot's database is
			// left unchanged.
			if(File.Exists(query_file_path)) {
				string db_content = File.ReadAllText(query_file_path);
				File.WriteAllText(send_file_path, db_content);
			}

			// RELOAD TO MAIN MENU SO CHANGES TAKE EFFECT
			Invoke ("fadeToBlack", 0.1f);
			Invoke ("gotoTitle",4.0f);

		} else {

			// ERROR NO PILOT FOUND
			GameObject MsgBoxPanel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			if(MsgBoxPanel != null) {
				MsgBoxPanel.SetActive(true);
				MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = pilot_name + " does not exist.";
				MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The pilot name you have entered (" + pilot_name + ") cannot be located in the save game folder. Make sure you are typing the pilot name you wish to transfer correctly, and try again.";
				MsgBoxPanel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "error.png";
				MsgBoxPanel.GetComponent<PANEL_msgbox>().updateMsg();}
		}
	}

}
