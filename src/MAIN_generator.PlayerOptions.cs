/*
 * Reads the player's option file for the current save folder into the shared static GlobalVars
 * fields, then pushes several of those values into the running engine. The method reads every line
 * of player_options.txt under MOD/saves/<save folder> inside the data path. It then resets a fixed
 * subset of fields to built-in values and walks the lines. Each line is split on ';' and its first
 * field is matched against a long run of independent key checks, which parse the second field into
 * the matching field. After the loop it applies the results to the canvas scaler, quality
 * settings, camera, skybox, audio mixer, frame rate and background mode, and clears the title
 * screen's new-campaign flag. The file is read before any default is assigned, so a missing file
 * throws before any GlobalVars field changes.
 */
using System;
using System.IO;
using UnityEngine;

public partial class MAIN_generator : MonoBehaviour {
		//title menu load of preferences
		//will get preferences from save files, overwriting default values
		public void loadPlayerOptions(){//called on init, to start load the default options, in case there is no saved file info
			//reads file
		string[] ALLTEXTlines = File.ReadAllLines (Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_options.txt");

				//sets defaults first
			GlobalVars.KEY_OPTIONS_journal_toggle = (KeyCode)Enum.Parse(typeof(KeyCode), "N");

		// Defaults start here. Only the fields assigned in this block are reset before the loop.
		// Every other field the loop can set keeps whatever value GlobalVars already held when its
		// key is absent from the file. That includes the UI scale, vsync, most key bindings, the
		// volumes, the four UI colours and the pilot values. Game mode, unexplored-sector display
		// and warp drive all start at 0.
		GlobalVars.SANDBOX_pilot_gamemode = 0;
		GlobalVars.SANDBOX_galaxy_show_unexplored = 0;
		GlobalVars.SANDBOX_galaxy_allow_warpdrive = 0;

		// Resource multipliers default to 1.0, except harvest rate at 3.0. The respawn value can
		// be overwritten both by SANDBOX_resource_respawn and by WORLD_OPTIONS_resource_respawn,
		// and whichever of those lines comes later in the file wins.
		GlobalVars.SANDBOX_resource_spawn_frequency = 1.0f;
		GlobalVars.SANDBOX_resource_respawn = 1.0f;
		GlobalVars.SANDBOX_resource_harvest_rate = 3.0f;
		GlobalVars.SANDBOX_resource_harvest_ratio = 1.0f;

		// Economy defaults: ordinary items sell at 0.5, special items at 1.75, ships at 0.7, base
		// tax 0.06, and both order margins 0.1. The event and market frequencies are whole
		// numbers, 1 and 5, and their file values go through int.Parse, so a value such as "2.5"
		// throws.
		GlobalVars.SANDBOX_economy_buy_item_mod = 1.0f;
		GlobalVars.SANDBOX_economy_sell_item_mod = 0.5f;
		GlobalVars.SANDBOX_economy_sell_special_mod = 1.75f;
		GlobalVars.SANDBOX_economy_buy_order_profit = 0.1f;
		GlobalVars.SANDBOX_economy_sell_order_profit = 0.1f;
		GlobalVars.SANDBOX_economy_buy_ship_mod = 0.7f;
		GlobalVars.SANDBOX_economy_base_tax = 0.06f;
		GlobalVars.SANDBOX_economy_event_frequency = 1;
		GlobalVars.SANDBOX_economy_market_frequency = 5;

		// All mission multipliers start at 1.0. The payment modifier can also be replaced by a
		// WORLD_OPTIONS_mission_pay_modifier line, which writes both its own field and this one.
		GlobalVars.SANDBOX_missions_generation_rate = 1.0f;
		GlobalVars.SANDBOX_missions_payment_mod = 1.0f;
		GlobalVars.SANDBOX_missions_bonus_value = 1.0f;
		GlobalVars.SANDBOX_missions_bonus_size = 1.0f;
		GlobalVars.SANDBOX_missions_faction_penalty = 1.0f;
		GlobalVars.SANDBOX_missions_payment_penalty = 1.0f;
		GlobalVars.SANDBOX_missions_deposit_req = 1.0f;
		GlobalVars.SANDBOX_missions_available = 1.0f;

		// Intelligence and law are integers while the other NPC values are float multipliers at
		// 1.0. This block has no default for SANDBOX_galaxy_* or skybox values, so those depend on
		// earlier state or the file.
		GlobalVars.SANDBOX_npc_speed = 1.0f;
		GlobalVars.SANDBOX_npc_attack = 1.0f;
		GlobalVars.SANDBOX_npc_intelligence = 1;
		GlobalVars.SANDBOX_npc_law = 1;
		GlobalVars.SANDBOX_npc_fdrop_shot = 1.0f;
		GlobalVars.SANDBOX_npc_fdrop_kill = 1.0f;
		GlobalVars.SANDBOX_npc_take_dmg = 1.0f;
		GlobalVars.SANDBOX_npc_crate_drop = 1.0f;

		// Level progression starts at 0.1618; loyalty drain and bonus start at 0.5. Both loyalty
		// values are also rewritten by the matching WORLD_OPTIONS_merc_loyalty_* keys in the loop.
		GlobalVars.SANDBOX_merc_level_progression = 0.1618f;
		GlobalVars.SANDBOX_merc_payroll_rate = 1.0f;
		GlobalVars.SANDBOX_merc_loyalty_drain = 0.5f;
		GlobalVars.SANDBOX_merc_loyalty_bonus = 0.5f;
		GlobalVars.SANDBOX_merc_faction_hire_modifier = 1.0f;
		GlobalVars.SANDBOX_merc_takedmg_modifier = 1.0f;
		GlobalVars.SANDBOX_merc_death_faction_penalty = 1.0f;

		// Raider spawn timer defaults to 300.0; speed, attack, defense and damage taken start at
		// 1.0. Each of the five is mirrored from its WORLD_OPTIONS_raider_* key when that line is
		// read.
		GlobalVars.SANDBOX_raider_spawn_timer = 300.0f;
		GlobalVars.SANDBOX_raider_speed = 1.0f;
		GlobalVars.SANDBOX_raider_attack = 1.0f;
		GlobalVars.SANDBOX_raider_defense = 1.0f;
		GlobalVars.SANDBOX_raider_takedmg_modifier = 1.0f;

		// Refinery and fabricator speeds start at 4.0, university speed at 1.0.
		GlobalVars.SANDBOX_station_refinery_speed = 4.0f;
		GlobalVars.SANDBOX_station_fabricator_speed = 4.0f;
		GlobalVars.SANDBOX_station_university_speed = 1.0f;

		// Storage lease space starts at 100.0 and lease cost at 1.0. Both are also written by the
		// WORLD_OPTIONS_storage_lease_* keys, so whichever of the two lines is later in the file
		// sets the final SANDBOX value.
		GlobalVars.SANDBOX_repair_armor_modfier = 1.0f;
		GlobalVars.SANDBOX_repair_module_modfier = 1.0f;
		GlobalVars.SANDBOX_storage_lease_space = 100.0f;
		GlobalVars.SANDBOX_storage_lease_cost = 1.0f;
		GlobalVars.SANDBOX_dock_fee_modifier = 1.0f;

		// Ship defaults touch only the SANDBOX_ side. When the file carries
		// SANDBOX_ship_lifesupport_drain or SANDBOX_ship_module_damage, the loop also copies that
		// value into a WORLD_OPTIONS field, but these defaults do not.
		GlobalVars.SANDBOX_ship_lifesupport_drain = 0.5f;
		GlobalVars.SANDBOX_ship_afterburner_drain = 17.5f;
		GlobalVars.SANDBOX_ship_shield_recharge = 2.1f;
		GlobalVars.SANDBOX_ship_energy_recharge = 1.25f;
		GlobalVars.SANDBOX_ship_critical_hit = 2.0f;
		GlobalVars.SANDBOX_ship_critical_chance = 5.0f;
		GlobalVars.SANDBOX_ship_module_damage = 10.0f;
		GlobalVars.SANDBOX_ship_takedmg_modifier = 0.5f;

			// Event weights are integers: economic 5, political 2, every other category 1.
			GlobalVars.SANDBOX_events_economic = 5;
			GlobalVars.SANDBOX_events_political = 2;
			GlobalVars.SANDBOX_events_research = 1;
			GlobalVars.SANDBOX_events_raider = 1;
			GlobalVars.SANDBOX_events_environment = 1;
			GlobalVars.SANDBOX_events_security = 1;
			GlobalVars.SANDBOX_events_social = 1;
			GlobalVars.SANDBOX_events_faction = 1;
		
		// Game speed defaults to 1.0 here, but only for the SANDBOX field.
		// WORLD_OPTIONS_game_speed picks it up only when a SANDBOX_extras_game_speed line is read,
		// or from its own key.
		GlobalVars.SANDBOX_extras_game_speed = 1.0f;
		GlobalVars.SANDBOX_extras_death_penalty = 0;
		GlobalVars.SANDBOX_extras_ship_slow = 250.0f;
		GlobalVars.SANDBOX_extras_interior_speed = 1.0f;
		GlobalVars.SANDBOX_extras_turret_accuracy = 1.0f;
		GlobalVars.SANDBOX_extras_star_recharge = 1.0f;
		
		// The follow camera is off, and six modifier, bracket, panel and sort keys get fixed
		// KeyCodes. These bindings therefore exist even when the file lacks their lines, while
		// other bindings keep their previous values.
		GlobalVars.WORLD_OPTIONS_follow_cam = false;
		GlobalVars.KEY_OPTIONS_lcontrol = KeyCode.LeftControl;
		GlobalVars.KEY_OPTIONS_lalt = KeyCode.LeftAlt;
		GlobalVars.KEY_OPTIONS_lbracket = KeyCode.LeftBracket;
		GlobalVars.KEY_OPTIONS_rbracket = KeyCode.RightBracket;
		GlobalVars.KEY_OPTIONS_toggle_panels = KeyCode.Backslash;
		GlobalVars.KEY_OPTIONS_sort_targets = KeyCode.Period;
		// Target panel resize is stored as text, "0" by default. The loop replaces it with the raw
		// second field, without parsing.
		GlobalVars.GAME_OPTIONS_target_panel_resize = "0";
	
		// Confirmation popups default to on; instant skill training and autopilot select default
		// to off. The loop can override all seven from matching OPTIONS_ keys.
		GlobalVars.GAME_OPTIONS_market_popup = true;
		GlobalVars.GAME_OPTIONS_skill_train_popup = true;
		GlobalVars.GAME_OPTIONS_mission_accept_popup = true;
		GlobalVars.GAME_OPTIONS_repair_complete_popup = true;
		GlobalVars.GAME_OPTIONS_refinery_move_popup = true;
		GlobalVars.GAME_OPTIONS_instant_skill_training = false;
		GlobalVars.GAME_OPTIONS_autopilot_select = false;

		// The sensor colour has a default RGBA of (0.1, 0.61, 0.9, 0.5). The four other UI colours
		// get none, so they come only from the file or from earlier state.
		GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors = new Color (0.1f, 0.61f, 0.9f, 0.5f);

			//cycles though each line
		foreach (string ALLTEXTline in ALLTEXTlines) {
			
				//splits into list per line
			string[] ALLTEXTsplit =ALLTEXTline.Split ( new char[] {';'} );//char ';' because I set it to be delimited by ';'
				
				//process each line into the appropriate preferences
				
			//OPTIONS stack
                if (ALLTEXTsplit[0] == "OPTION_ui_scale" && ALLTEXTsplit[1] == "<UI_SCALE>") { //loads from _data, converts <UI_SCALE> to actual data
                    // Each check first compares the first ';' field, and && stops before
                    // ALLTEXTsplit[1] is read. A blank line, or a line without ';' whose first
                    // field matches no key, is therefore skipped; a known key with no ';' throws
                    // IndexOutOfRangeException. The checks are separate ifs, not else-ifs, so
                    // every line is tested against every key, and for a duplicated key the later
                    // line wins. The literal <UI_SCALE> maps to a scale of 1.
                    GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler = 1f;
                }
                // Any other value is parsed as a float; for example, "1.25" gives a scale of 1.25,
                // which later becomes CANVAS_scaler.scaleFactor. A value float.Parse rejects
                // throws FormatException, which ends the method and skips all later lines and
                // every apply step after the loop.
                if (ALLTEXTsplit[0] == "OPTION_ui_scale" && ALLTEXTsplit[1] != "<UI_SCALE>") { //loads from _data, converts <UI_SCALE> to actual data
                    GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler = float.Parse(ALLTEXTsplit[1]);
                }
                // Scroll sensitivity and camera drag speed have no default in this method. If
                // their lines are missing, they keep whatever GlobalVars already held.
                if (ALLTEXTsplit[0] == "OPTIONS_mouse_scroll_sensitivity") {
                    GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity = float.Parse(ALLTEXTsplit[1]);
                }
                if (ALLTEXTsplit[0] == "OPTION_cam_drag") {
					GlobalVars.INPUT_OPTIONS_camera_drag_speed = float.Parse (ALLTEXTsplit[1]);
				}
				// Stored as an int and handed to QualitySettings.vSyncCount after the loop. There
				// 0 turns vertical sync off, and 1 through 4 wait that many vertical blanks per
				// frame.
				if (ALLTEXTsplit[0] == "OPTION_vsync") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_vsync = int.Parse (ALLTEXTsplit[1]);
				}
				// bool.Parse accepts "True" or "False" in any letter case, with surrounding
				// spaces, and throws on anything else. Depth, blur, bloom and exposure are passed
				// to the camera after the loop.
				if (ALLTEXTsplit[0] == "OPTION_depth") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_depth  = bool.Parse (ALLTEXTsplit[1]);
                }
				// Fog, particles and the two traffic flags are only stored here. Nothing later in
				// this method applies them.
				if (ALLTEXTsplit[0] == "OPTION_fog") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_fog = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTION_blur") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_blur = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTION_bloom") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_bloom = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTION_exposure") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_exposure = bool.Parse (ALLTEXTsplit[1]);
				}
				// After the loop this flag decides whether the SKYBOX object is active.
				if (ALLTEXTsplit[0] == "OPTION_skybox") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_skybox = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTION_particles") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_particles = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTION_space_traffic") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_space_traffic = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTION_station_traffic") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_station_traffic = bool.Parse (ALLTEXTsplit[1]);
				}
				// The open-panels flag is parsed as a bool, while the panel state that follows is
				// kept as the raw text after the first ';'.
				if (ALLTEXTsplit[0] == "OPTIONS_open_panels") {
					GlobalVars.GAME_OPTIONS_open_panels = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_open_panels_state") {
					GlobalVars.GAME_OPTIONS_open_panels_state = ALLTEXTsplit[1];
				}
				// The whole value is kept as text, and a Vector2 is built from its second and
				// third comma fields; the first field is not used here. For example, "0,120,45"
				// gives (120, 45). Fewer than three fields throws IndexOutOfRangeException. The
				// position goes straight onto the MAIN_gui component reached through MAIN_gui.GO,
				// so that object must already exist when this line is read.
				if (ALLTEXTsplit[0] == "OPTIONS_galaxy_box") {
					GlobalVars.GAME_OPTIONS_galaxy_box =ALLTEXTsplit[1];
					string[] ALLTEXTsplit_y = ALLTEXTsplit[1].Split ( new char[] {','} );
					MAIN_gui.GO.GetComponent<MAIN_gui> ().box_galaxy_pos = new Vector2 (float.Parse(ALLTEXTsplit_y[1]), float.Parse(ALLTEXTsplit_y[2]));
				}
				// Same layout as the galaxy box: the text is stored, and the second and third
				// comma fields become the tactical box position on MAIN_gui.
				if (ALLTEXTsplit[0] == "OPTIONS_tactical_box") {
					GlobalVars.GAME_OPTIONS_tactical_box = ALLTEXTsplit[1];
					string[] ALLTEXTsplit_y = ALLTEXTsplit[1].Split ( new char[] {','} );
					MAIN_gui.GO.GetComponent<MAIN_gui> ().box_tactical_pos = new Vector2 (float.Parse(ALLTEXTsplit_y[1]), float.Parse(ALLTEXTsplit_y[2]));
				}
				if (ALLTEXTsplit[0] == "OPTIONS_invert_mouse") {
					GlobalVars.GAME_OPTIONS_invert_mouse= bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_refinery_export_storage") {
					GlobalVars.GAME_OPTIONS_refinery_export_storage= bool.Parse (ALLTEXTsplit[1]);
				}
				// Bloom brightness is handed to the camera's updateBloom after the loop.
				if (ALLTEXTsplit[0] == "OPTION_bloom_brightness") {
					GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness = float.Parse (ALLTEXTsplit[1]);
				}
				// Parsed as a float, not a bool, unlike most other OPTIONS_ flags.
				if (ALLTEXTsplit[0] == "OPTIONS_3d_sound") {
					GlobalVars.GAME_OPTIONS_3d_sound = float.Parse (ALLTEXTsplit[1]);
				}
				// After the loop this value becomes the Camera's fieldOfView.
				if (ALLTEXTsplit[0] == "OPTIONS_cam_fov") { 
					GlobalVars.GAME_OPTIONS_cam_fov = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_target_panel_resize") {
					GlobalVars.GAME_OPTIONS_target_panel_resize = ALLTEXTsplit[1];
				}
				// Copied into Application.runInBackground at the end of the method.
				if (ALLTEXTsplit[0] == "OPTIONS_run_in_background") {
					GlobalVars.GAME_OPTIONS_run_in_background = bool.Parse (ALLTEXTsplit[1]);
				}
			
				// Each popup key overwrites the true default set before the loop.
				if (ALLTEXTsplit[0] == "OPTIONS_market_popup") { //toggle popups
					GlobalVars.GAME_OPTIONS_market_popup = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_skill_train_popup") { //toggle popups
					GlobalVars.GAME_OPTIONS_skill_train_popup = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_mission_accept_popup") { //toggle popups
					GlobalVars.GAME_OPTIONS_mission_accept_popup = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_repair_complete_popup") { //toggle popups
					GlobalVars.GAME_OPTIONS_repair_complete_popup = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_refinery_move_popup") { //toggle popups
					GlobalVars.GAME_OPTIONS_refinery_move_popup = bool.Parse (ALLTEXTsplit[1]);
				}
				// These two override the false defaults set before the loop.
				if (ALLTEXTsplit[0] == "OPTIONS_instant_skill_training") {
					GlobalVars.GAME_OPTIONS_instant_skill_training = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_autopilot_select") {
					GlobalVars.GAME_OPTIONS_autopilot_select = bool.Parse (ALLTEXTsplit[1]);
				}

				// Engine trail time and controller input have no default here, so a missing line
				// keeps the earlier value.
				if (ALLTEXTsplit[0] == "OPTIONS_engine_trail_time") {
					GlobalVars.GAME_OPTIONS_engine_trail_time = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "OPTIONS_enable_controller_inputs") {
					GlobalVars.GAME_OPTIONS_enable_controller_inputs = bool.Parse (ALLTEXTsplit[1]);
				}
				
				// The value must be four comma-separated floats in r,g,b,a order. For example,
				// "0.5,1,1,1" gives a colour with alpha 1, which causes the replacement of all
				// four UI colours after the loop. Fewer than four fields throws
				// IndexOutOfRangeException.
				if (ALLTEXTsplit[0] == "OPTIONS_ui_color_1") {
					string[] ALLTEXTsplit_y = ALLTEXTsplit[1].Split ( new char[] {','} );
					GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1 = new Color (float.Parse (ALLTEXTsplit_y [0]), float.Parse (ALLTEXTsplit_y [1]), float.Parse (ALLTEXTsplit_y [2]), float.Parse (ALLTEXTsplit_y [3]));
				}
				// Same four-float r,g,b,a format as the first colour.
				if (ALLTEXTsplit[0] == "OPTIONS_ui_color_2") {
					string[] ALLTEXTsplit_y = ALLTEXTsplit[1].Split ( new char[] {','} );
					GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2 = new Color (float.Parse (ALLTEXTsplit_y [0]), float.Parse (ALLTEXTsplit_y [1]), float.Parse (ALLTEXTsplit_y [2]), float.Parse (ALLTEXTsplit_y [3]));
				}
				if (ALLTEXTsplit[0] == "OPTIONS_ui_color_3") {
					string[] ALLTEXTsplit_y = ALLTEXTsplit[1].Split ( new char[] {','} );
					GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 = new Color (float.Parse (ALLTEXTsplit_y [0]), float.Parse (ALLTEXTsplit_y [1]), float.Parse (ALLTEXTsplit_y [2]), float.Parse (ALLTEXTsplit_y [3]));
				}
				if (ALLTEXTsplit[0] == "OPTIONS_ui_color_4") {
					string[] ALLTEXTsplit_y = ALLTEXTsplit[1].Split ( new char[] {','} );
					GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_4 = new Color (float.Parse (ALLTEXTsplit_y [0]), float.Parse (ALLTEXTsplit_y [1]), float.Parse (ALLTEXTsplit_y [2]), float.Parse (ALLTEXTsplit_y [3]));
				}
				// Overrides the sensor default set before the loop, using the same four-float
				// format.
				if (ALLTEXTsplit[0] == "OPTIONS_ui_color_sensors") {
					string[] ALLTEXTsplit_y = ALLTEXTsplit[1].Split ( new char[] {','} );
					GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors = new Color (float.Parse (ALLTEXTsplit_y [0]), float.Parse (ALLTEXTsplit_y [1]), float.Parse (ALLTEXTsplit_y [2]), float.Parse (ALLTEXTsplit_y [3]));
				}
				//sound settings will only be loaded and set to options vars through the title page, if its a new game, as load game usually is used to skip this option
				//here for initial load, if game has been loaded by the player, then it wont load the volumes through here, just resets
				if (this.MAIN_title != null && this.MAIN_title.GetComponent<MAIN_title> ().new_campaign_load == true) {
					
				//load them from the title menu
					if (ALLTEXTsplit [0] == "OPTION_music_vol") {
						// On this path the file's value is ignored: the volume comes from the
						// title screen's field, and the key line only triggers the copy. If the
						// key line is absent, the volume stays as it was. new_campaign_load is
						// cleared at the end of the method, so the next call takes this path only
						// if the title sets the flag again.
						GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol = this.MAIN_title.GetComponent<MAIN_title> ().OPTION_music_vol;
					} 
					if (ALLTEXTsplit [0] == "OPTION_soundfx_vol") {
						// The file key is OPTION_soundfx_vol, but the title field it copies from
						// is OPTION_sfx_vol.
						GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol = this.MAIN_title.GetComponent<MAIN_title> ().OPTION_sfx_vol;
					}
					if (ALLTEXTsplit [0] == "OPTION_ui_vol") {
						// The UI volume is copied from the title in the same way as music and
						// sound effects.
						GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol = this.MAIN_title.GetComponent<MAIN_title> ().OPTION_ui_vol;
					}
				} else { //the preferences
					// Taken when there is no title object or the flag is false. The three volumes
					// are then parsed from the file, and any value of 0 or less is raised to 0.001
					// after the loop.
					if (ALLTEXTsplit [0] == "OPTION_music_vol") {
						GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol = float.Parse (ALLTEXTsplit [1]);
					} 
					if (ALLTEXTsplit [0] == "OPTION_soundfx_vol") {
						GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol = float.Parse (ALLTEXTsplit [1]);
					}
					if (ALLTEXTsplit [0] == "OPTION_ui_vol") {
						GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol = float.Parse (ALLTEXTsplit [1]);
					}
				}

				//WORLD_OPTIONS
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_star_recharge_rate") {
					// Most WORLD_OPTIONS_ keys write only their own field. A few also write a
					// SANDBOX_ field, and those copies are marked where they occur.
					GlobalVars.WORLD_OPTIONS_star_recharge_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_lifesupport_drain_rate") {
					GlobalVars.WORLD_OPTIONS_lifesupport_drain_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_harvest_rate") {
					GlobalVars.WORLD_OPTIONS_harvest_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_chance_crate_item_drop") {
					// Parsed as an int, so a decimal value here throws FormatException.
					GlobalVars.WORLD_OPTIONS_chance_crate_item_drop = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_chance_module_takes_damage") {
					// A SANDBOX_ship_module_damage line later in the file overwrites this same
					// field.
					GlobalVars.WORLD_OPTIONS_chance_module_takes_damage = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_repair_armor_modfier") {
					GlobalVars.WORLD_OPTIONS_repair_armor_modfier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_repair_module_modfier") {
					GlobalVars.WORLD_OPTIONS_repair_module_modfier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_tax_rate") {
					GlobalVars.WORLD_OPTIONS_tax_rate = float.Parse (ALLTEXTsplit[1]);
				}
				// Both fields get the value. For example, WORLD_OPTIONS_storage_lease_space;200
				// followed by SANDBOX_storage_lease_space;150 leaves WORLD at 200 and SANDBOX at
				// 150. With the two lines in the opposite order, both end at 200.
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_storage_lease_space") {
					GlobalVars.WORLD_OPTIONS_storage_lease_space = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_storage_lease_space = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_storage_lease_cost") {
					// The same dual write applies to lease cost, so the order of the two keys in
					// the file decides the SANDBOX value.
					GlobalVars.WORLD_OPTIONS_storage_lease_cost = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_storage_lease_cost = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_fraction_drop_per_shot") {
					GlobalVars.WORLD_OPTIONS_fraction_drop_per_shot = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_fraction_drop_per_kill") {
					GlobalVars.WORLD_OPTIONS_fraction_drop_per_kill = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_stats_notify_timer") {
					GlobalVars.WORLD_OPTIONS_stats_notify_timer = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_mission_bonus_value") {
					GlobalVars.WORLD_OPTIONS_mission_bonus_value = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_mission_bonus_size") {
					GlobalVars.WORLD_OPTIONS_mission_bonus_size = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_merc_death_faction_penalty") {
					GlobalVars.WORLD_OPTIONS_merc_death_faction_penalty = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_ship_slow_distance") {
					GlobalVars.WORLD_OPTIONS_ship_slow_distance = float.Parse (ALLTEXTsplit[1]);
				}
				// Death penalty is an int here, matching the SANDBOX_extras_death_penalty int.
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_death_penalty") {
					GlobalVars.WORLD_OPTIONS_death_penalty = int.Parse (ALLTEXTsplit[1]);
				}
				// A later SANDBOX_extras_game_speed line replaces this value, because that key
				// also writes WORLD_OPTIONS_game_speed.
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_game_speed") {
					GlobalVars.WORLD_OPTIONS_game_speed = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_mission_pay_modifier") {
					// Also sets the SANDBOX payment modifier, so a SANDBOX_missions_payment_mod
					// line before this one is overwritten.
					GlobalVars.WORLD_OPTIONS_mission_pay_modifier = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_missions_payment_mod = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_buyorder_profit_margin") {
					GlobalVars.WORLD_OPTIONS_buyorder_profit_margin = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_sellorder_profit_margin") {
					GlobalVars.WORLD_OPTIONS_sellorder_profit_margin = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_resource_respawn") {
					// Writes both respawn fields; the same later-line-wins rule as storage
					// applies.
					GlobalVars.WORLD_OPTIONS_resource_respawn = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_resource_respawn = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_autocam_rotate_timer") {
					GlobalVars.WORLD_OPTIONS_autocam_rotate_timer = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_merc_loyalty_drain") {
					// Loyalty drain and bonus each write both their WORLD and SANDBOX fields.
					GlobalVars.WORLD_OPTIONS_merc_loyalty_drain = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_merc_loyalty_drain = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_merc_loyalty_bonus") {
					GlobalVars.WORLD_OPTIONS_merc_loyalty_bonus = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_merc_loyalty_bonus = float.Parse (ALLTEXTsplit[1]);
				}
				
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_shipyard_price_rate") {
					GlobalVars.WORLD_OPTIONS_shipyard_price_rate = float.Parse (ALLTEXTsplit[1]);
				}
				
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_ship_shield_recharge_rate") {
					GlobalVars.WORLD_OPTIONS_ship_shield_recharge_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_ship_energy_recharge_rate") {
					GlobalVars.WORLD_OPTIONS_ship_energy_recharge_rate = float.Parse (ALLTEXTsplit[1]);
				}				

				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_ship_takedmg_modifier") {
					GlobalVars.WORLD_OPTIONS_ship_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
				}				
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_merc_takedmg_modifier") {
					GlobalVars.WORLD_OPTIONS_merc_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
					// Of the four takedmg modifiers, only the merc one also writes a SANDBOX
					// field.
					GlobalVars.SANDBOX_merc_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_npc_takedmg_modifier") {
					GlobalVars.WORLD_OPTIONS_npc_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
				}		
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_raider_spawn_timer") {
					// All five raider keys write both their WORLD and SANDBOX fields, replacing
					// the defaults set before the loop.
					GlobalVars.WORLD_OPTIONS_raider_spawn_timer = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_raider_spawn_timer = float.Parse (ALLTEXTsplit[1]);
				}	
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_raider_speed") {
					GlobalVars.WORLD_OPTIONS_raider_speed = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_raider_speed = float.Parse (ALLTEXTsplit[1]);
				}	
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_raider_attack") {
					GlobalVars.WORLD_OPTIONS_raider_attack = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_raider_attack = float.Parse (ALLTEXTsplit[1]);
				}	
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_raider_defense") {
					GlobalVars.WORLD_OPTIONS_raider_defense = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_raider_defense = float.Parse (ALLTEXTsplit[1]);
				}	
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_raider_takedmg_modifier") {
					GlobalVars.WORLD_OPTIONS_raider_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.SANDBOX_raider_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
				}			
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_turret_accuracy_modifier") {
					GlobalVars.WORLD_OPTIONS_turret_accuracy_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_critical_hit_modifier") {
					GlobalVars.WORLD_OPTIONS_critical_hit_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_critical_hit_chance") {
					GlobalVars.WORLD_OPTIONS_critical_hit_chance = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_merc_level_progression") {
					GlobalVars.WORLD_OPTIONS_merc_level_progression = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_interior_walk_speed") {
					GlobalVars.WORLD_OPTIONS_interior_walk_speed = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_afterburner_drain_rate") {
					GlobalVars.WORLD_OPTIONS_afterburner_drain_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_show_unexplored_sectors") {
					// A bool here, while the SANDBOX_galaxy_show_unexplored counterpart is an int.
					GlobalVars.WORLD_OPTIONS_show_unexplored_sectors = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_galaxy_map_max_distance") {
					GlobalVars.WORLD_OPTIONS_galaxy_map_max_distance = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_galaxy_map_auto") {
					GlobalVars.WORLD_OPTIONS_galaxy_map_auto = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_target_framerate") {
					// Applied to Application.targetFrameRate at the end. With no line in the file,
					// the earlier value is kept.
					GlobalVars.WORLD_OPTIONS_target_framerate = int.Parse (ALLTEXTsplit[1]);
				}
				// Replaces the false default set before the loop.
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_follow_cam") {
					GlobalVars.WORLD_OPTIONS_follow_cam = bool.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "WORLD_OPTIONS_wormhole_chance") {
					GlobalVars.WORLD_OPTIONS_wormhole_chance = float.Parse (ALLTEXTsplit[1]);
				}

				//SANDBOX
				if (ALLTEXTsplit[0] == "SANDBOX_galaxy_number_of_sectors") {
					// SANDBOX_ keys are read one to one into their fields, with int or float
					// parsing chosen by each field's type. A value of the wrong form throws, for
					// example "12.5" for an int field.
					GlobalVars.SANDBOX_galaxy_number_of_sectors = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_galaxy_sector_layout") {
					GlobalVars.SANDBOX_galaxy_sector_layout = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_galaxy_show_unexplored") {
					GlobalVars.SANDBOX_galaxy_show_unexplored = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_galaxy_allow_warpdrive") {
					GlobalVars.SANDBOX_galaxy_allow_warpdrive = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_galaxy_sector_environment") {
					GlobalVars.SANDBOX_galaxy_sector_environment = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_galaxy_sector_security") {
					// Security is the one galaxy value parsed as a float.
					GlobalVars.SANDBOX_galaxy_sector_security = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_resource_spawn_frequency") {
					GlobalVars.SANDBOX_resource_spawn_frequency = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_resource_spawn_rarity") {
					GlobalVars.SANDBOX_resource_spawn_rarity = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_resource_spawn_value") {
					GlobalVars.SANDBOX_resource_spawn_value = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_resource_cluster_value") {
					GlobalVars.SANDBOX_resource_cluster_value = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_resource_respawn") {
					// Sets only the SANDBOX field, unlike WORLD_OPTIONS_resource_respawn, which
					// writes both.
					GlobalVars.SANDBOX_resource_respawn = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_resource_harvest_rate") {
					GlobalVars.SANDBOX_resource_harvest_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_resource_harvest_ratio") {
					GlobalVars.SANDBOX_resource_harvest_ratio = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_market_frequency") {
					GlobalVars.SANDBOX_economy_market_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_shipyard_frequency") {
					GlobalVars.SANDBOX_economy_shipyard_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_buy_item_mod") {
					GlobalVars.SANDBOX_economy_buy_item_mod = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_sell_item_mod") {
					GlobalVars.SANDBOX_economy_sell_item_mod = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_sell_special_mod") {
					GlobalVars.SANDBOX_economy_sell_special_mod = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_buy_order_profit") {
					GlobalVars.SANDBOX_economy_buy_order_profit = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_sell_order_profit") {
					GlobalVars.SANDBOX_economy_sell_order_profit = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_buy_ship_mod") {
					GlobalVars.SANDBOX_economy_buy_ship_mod = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_base_tax") {
					GlobalVars.SANDBOX_economy_base_tax = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_economy_event_frequency") {
					GlobalVars.SANDBOX_economy_event_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_missions_generation_rate") {
					GlobalVars.SANDBOX_missions_generation_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_missions_payment_mod") {
					GlobalVars.SANDBOX_missions_payment_mod = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_missions_bonus_value") {
					GlobalVars.SANDBOX_missions_bonus_value = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_missions_bonus_size") {
					GlobalVars.SANDBOX_missions_bonus_size = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_missions_faction_penalty") {
					GlobalVars.SANDBOX_missions_faction_penalty = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_missions_payment_penalty") {
					GlobalVars.SANDBOX_missions_payment_penalty = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_missions_deposit_req") {
					GlobalVars.SANDBOX_missions_deposit_req = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_missions_available") {
					GlobalVars.SANDBOX_missions_available = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_npc_speed") {
					GlobalVars.SANDBOX_npc_speed = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_npc_attack") {
					GlobalVars.SANDBOX_npc_attack = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_npc_intelligence") {
					GlobalVars.SANDBOX_npc_intelligence = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_npc_law") {
					GlobalVars.SANDBOX_npc_law = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_npc_fdrop_shot") {
					GlobalVars.SANDBOX_npc_fdrop_shot = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_npc_fdrop_kill") {
					GlobalVars.SANDBOX_npc_fdrop_kill = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_npc_take_dmg") {
					GlobalVars.SANDBOX_npc_take_dmg = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_npc_crate_drop") {
					GlobalVars.SANDBOX_npc_crate_drop = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_merc_level_progression") {
					GlobalVars.SANDBOX_merc_level_progression = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_merc_payroll_rate") {
					GlobalVars.SANDBOX_merc_payroll_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_merc_loyalty_drain") {
					GlobalVars.SANDBOX_merc_loyalty_drain = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_merc_loyalty_bonus") {
					GlobalVars.SANDBOX_merc_loyalty_bonus = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_merc_faction_hire_modifier") {
					GlobalVars.SANDBOX_merc_faction_hire_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_merc_takedmg_modifier") {
					GlobalVars.SANDBOX_merc_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_merc_death_faction_penalty") {
					GlobalVars.SANDBOX_merc_death_faction_penalty = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_raider_spawn_timer") {
					GlobalVars.SANDBOX_raider_spawn_timer = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_raider_speed") {
					GlobalVars.SANDBOX_raider_speed = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_raider_attack") {
					GlobalVars.SANDBOX_raider_attack = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_raider_defense") {
					GlobalVars.SANDBOX_raider_defense = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_raider_takedmg_modifier") {
					GlobalVars.SANDBOX_raider_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_station_frequency") {
					GlobalVars.SANDBOX_station_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_station_level") {
					GlobalVars.SANDBOX_station_level = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_station_refinery_speed") {
					GlobalVars.SANDBOX_station_refinery_speed = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_station_fabricator_speed") {
					GlobalVars.SANDBOX_station_fabricator_speed = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_station_university_speed") {
					GlobalVars.SANDBOX_station_university_speed = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_repair_armor_modfier") {
					GlobalVars.SANDBOX_repair_armor_modfier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_repair_module_modfier") {
					GlobalVars.SANDBOX_repair_module_modfier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_storage_lease_space") {
					// Later-line-wins interacts with the WORLD_OPTIONS_storage_lease_space dual
					// write above.
					GlobalVars.SANDBOX_storage_lease_space = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_storage_lease_cost") {
					GlobalVars.SANDBOX_storage_lease_cost = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_dock_fee_modifier") {
					GlobalVars.SANDBOX_dock_fee_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_ship_lifesupport_drain") {
					// Also sets the WORLD lifesupport drain, replacing any
					// WORLD_OPTIONS_lifesupport_drain_rate read earlier.
					GlobalVars.SANDBOX_ship_lifesupport_drain = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.WORLD_OPTIONS_lifesupport_drain_rate = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_ship_afterburner_drain") {
					GlobalVars.SANDBOX_ship_afterburner_drain = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_ship_shield_recharge") {
					GlobalVars.SANDBOX_ship_shield_recharge = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_ship_energy_recharge") {
					GlobalVars.SANDBOX_ship_energy_recharge = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_ship_critical_hit") {
					GlobalVars.SANDBOX_ship_critical_hit = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_ship_critical_chance") {
					GlobalVars.SANDBOX_ship_critical_chance = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_ship_module_damage") {
					// The same number also goes into the WORLD chance of module damage.
					GlobalVars.SANDBOX_ship_module_damage = float.Parse (ALLTEXTsplit[1]);
					GlobalVars.WORLD_OPTIONS_chance_module_takes_damage = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_ship_takedmg_modifier") {
					GlobalVars.SANDBOX_ship_takedmg_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_events_economic") {
					GlobalVars.SANDBOX_events_economic = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_events_political") {
					GlobalVars.SANDBOX_events_political = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_events_research") {
					GlobalVars.SANDBOX_events_research = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_events_raider") {
					GlobalVars.SANDBOX_events_raider = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_events_environment") {
					GlobalVars.SANDBOX_events_environment = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_events_security") {
					GlobalVars.SANDBOX_events_security = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_events_social") {
					GlobalVars.SANDBOX_events_social = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_events_faction") {
					GlobalVars.SANDBOX_events_faction = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_extras_game_speed") {
					GlobalVars.SANDBOX_extras_game_speed = float.Parse (ALLTEXTsplit[1]);
					// Copies the just-parsed value into the WORLD game speed by reading the field
					// back, so both hold the same number.
					GlobalVars.WORLD_OPTIONS_game_speed = GlobalVars.SANDBOX_extras_game_speed;
				}
				if (ALLTEXTsplit[0] == "SANDBOX_extras_death_penalty") {
					GlobalVars.SANDBOX_extras_death_penalty = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_extras_ship_slow") {
					GlobalVars.SANDBOX_extras_ship_slow = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_extras_interior_speed") {
					GlobalVars.SANDBOX_extras_interior_speed = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_extras_turret_accuracy") {
					GlobalVars.SANDBOX_extras_turret_accuracy = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_extras_star_recharge") {
					GlobalVars.SANDBOX_extras_star_recharge = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_skybox_layer_frequency") {
					// Skybox and warpgate frequencies are ints, while the two warpgate modifiers
					// are floats.
					GlobalVars.SANDBOX_skybox_layer_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_skybox_color_variation") {
					GlobalVars.SANDBOX_skybox_color_variation = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_skybox_fog_frequency") {
					GlobalVars.SANDBOX_skybox_fog_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_skybox_prop_frequency") {
					GlobalVars.SANDBOX_skybox_prop_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_warpgates_links") {
					GlobalVars.SANDBOX_warpgates_links = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_warpgates_toll_frequency") {
					GlobalVars.SANDBOX_warpgates_toll_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_warpgates_toll_modifier") {
					GlobalVars.SANDBOX_warpgates_toll_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_warpgates_locked_frequency") {
					GlobalVars.SANDBOX_warpgates_locked_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_warpgates_key_frequency") {
					GlobalVars.SANDBOX_warpgates_key_frequency = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_warpgates_key_modifier") {
					GlobalVars.SANDBOX_warpgates_key_modifier = float.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_gender") {
					// Gender, face, accessory, faction, profession and game mode are ints. Game
					// mode replaces the 0 default set before the loop.
					GlobalVars.SANDBOX_pilot_gender = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_face") {
					GlobalVars.SANDBOX_pilot_face = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_accessory") {
					GlobalVars.SANDBOX_pilot_accessory = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_faction") {
					GlobalVars.SANDBOX_pilot_faction = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_profession") {
					GlobalVars.SANDBOX_pilot_profession = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_gamemode") {
					GlobalVars.SANDBOX_pilot_gamemode = int.Parse (ALLTEXTsplit[1]);
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_name") {
					// Name, start ship and face image filename are kept as raw text. Because the
					// line is split on ';', a value cannot hold ';': anything after a second ';'
					// lands in a later field and is dropped.
					GlobalVars.SANDBOX_pilot_name = ALLTEXTsplit[1];
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_startship") {
					GlobalVars.SANDBOX_pilot_startship = ALLTEXTsplit[1];
				}
				if (ALLTEXTsplit[0] == "SANDBOX_pilot_face_image_filename") {
					GlobalVars.SANDBOX_pilot_face_image_filename = ALLTEXTsplit[1];
				}
				//KEYS
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_forward") {
					// Enum.Parse matches KeyCode names with case sensitivity; for example, "W"
					// gives KeyCode.W. A numeric string is also accepted as the underlying value.
					// An unknown name throws ArgumentException and ends the load.
					GlobalVars.KEY_OPTIONS_forward = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_left") {
					GlobalVars.KEY_OPTIONS_left = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_right") {
					GlobalVars.KEY_OPTIONS_right = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_reverse") {
					GlobalVars.KEY_OPTIONS_reverse = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_lshift") {
					GlobalVars.KEY_OPTIONS_lshift = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_action") {
					GlobalVars.KEY_OPTIONS_action = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_clear_all_targets") {
					GlobalVars.KEY_OPTIONS_clear_all_targets = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_autopilot_toggle") {
					GlobalVars.KEY_OPTIONS_autopilot_toggle = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_autotarget_toggle") {
					GlobalVars.KEY_OPTIONS_autotarget_toggle = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_autodock_toggle") {
					GlobalVars.KEY_OPTIONS_autodock_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_autowarp_toggle") {
					GlobalVars.KEY_OPTIONS_autowarp_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_autoscan_toggle") {
					GlobalVars.KEY_OPTIONS_autoscan_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_options_toggle") {
					GlobalVars.KEY_OPTIONS_options_toggle = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_pilot_toggle") {
					GlobalVars.KEY_OPTIONS_pilot_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
			
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_journal_toggle") {
					// Overrides the N binding set before the defaults block.
					GlobalVars.KEY_OPTIONS_journal_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_map_toggle") {
					GlobalVars.KEY_OPTIONS_map_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_gps_toggle") {
					GlobalVars.KEY_OPTIONS_gps_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_auto_afterburner") {
					GlobalVars.KEY_OPTIONS_auto_afterburner =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_cargo_toggle") {
					GlobalVars.KEY_OPTIONS_cargo_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_system_toggle") {
					GlobalVars.KEY_OPTIONS_system_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_targeting_toggle") {
					GlobalVars.KEY_OPTIONS_targeting_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_stats_toggle") {
					GlobalVars.KEY_OPTIONS_stats_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_autopilot_panel_toggle") {
					GlobalVars.KEY_OPTIONS_autopilot_panel_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_camera_slowzoom_in") {
					GlobalVars.KEY_OPTIONS_camera_slowzoom_in =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_camera_slowzoom_out") {
					GlobalVars.KEY_OPTIONS_camera_slowzoom_out =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_scan") {
					GlobalVars.KEY_OPTIONS_scan =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_alt_camera_view") {
					GlobalVars.KEY_OPTIONS_alt_camera_view =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_tactical_overlay_toggle") {
					GlobalVars.KEY_OPTIONS_tactical_overlay_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_fleet_toggle") {
					GlobalVars.KEY_OPTIONS_fleet_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_ship_toggle") {
					GlobalVars.KEY_OPTIONS_ship_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_ls_toggle") {
					GlobalVars.KEY_OPTIONS_ls_toggle =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_camera_fov") {
					GlobalVars.KEY_OPTIONS_camera_fov =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_camera_lock") {
					GlobalVars.KEY_OPTIONS_camera_lock =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_camera_release") {
					GlobalVars.KEY_OPTIONS_camera_release =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_camera_ui") {
					GlobalVars.KEY_OPTIONS_camera_ui =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_allmodules_on") {
					GlobalVars.KEY_OPTIONS_allmodules_on =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_allmodules_off") {
					GlobalVars.KEY_OPTIONS_allmodules_off =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_friendly_fire") {
					GlobalVars.KEY_OPTIONS_friendly_fire =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_allmodules_target") {
					GlobalVars.KEY_OPTIONS_allmodules_target =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_drones_launch") {
					GlobalVars.KEY_OPTIONS_drones_launch =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_drones_dock") {
					GlobalVars.KEY_OPTIONS_drones_dock =  (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_lcontrol") {
					// These six keys replace the fixed bindings set before the loop.
					GlobalVars.KEY_OPTIONS_lcontrol = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_lalt") {
					GlobalVars.KEY_OPTIONS_lalt = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_lbracket") {
					GlobalVars.KEY_OPTIONS_lbracket = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_rbracket") {
					GlobalVars.KEY_OPTIONS_rbracket = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_toggle_panels") {
					GlobalVars.KEY_OPTIONS_toggle_panels = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				if (ALLTEXTsplit[0] == "KEY_OPTIONS_sort_targets") {
					GlobalVars.KEY_OPTIONS_sort_targets = (KeyCode)Enum.Parse(typeof(KeyCode), ALLTEXTsplit [1]);
				}
				
		}
		
				//makes custom color the defualt color, for new v2 UI games where player was not using color customizer.
			if (GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1.a == 1) {
				// Runs when colour 1 has an alpha of exactly 1, whether from the file or from
				// earlier state. It then replaces all four UI colours with (0.5, 1, 1, 0.99),
				// including colours 2 to 4 whatever they held. The new alpha of 0.99 keeps this
				// from matching on the stored value, but a file colour with alpha 1 triggers it
				// again on every load.
				GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1 = new Color (0.5f, 1, 1, 0.99f);
				GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2 = new Color (0.5f, 1, 1, 0.99f);
				GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3 = new Color (0.5f, 1, 1, 0.99f);
				GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_4 = new Color (0.5f, 1, 1, 0.99f);
			}

			//at the end of the load, starts finishing up by triggering commands
			CANVAS_scaler.referenceResolution = new Vector2 (Screen.width,Screen.height);
			// The reference resolution is set to the current screen size, and the scale factor to
			// the loaded UI scale; for example, 1920x1080 with a scale of 1.25.
			CANVAS_scaler.scaleFactor = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler;
		
			// The int loaded from OPTION_vsync goes straight to Unity's vsync count.
			QualitySettings.vSyncCount = GlobalVars.GAME_OPTIONS_GRAPHICS_vsync;
			
        // Each toggle goes through the MAIN_camera component on the object this class holds as
        // MAIN_camera, so that object must carry the component.
        this.MAIN_camera.GetComponent<MAIN_camera>().toggleDepth(GlobalVars.GAME_OPTIONS_GRAPHICS_depth);
        this.MAIN_camera.GetComponent<MAIN_camera>().toggleBlur(GlobalVars.GAME_OPTIONS_GRAPHICS_blur);
        this.MAIN_camera.GetComponent<MAIN_camera>().toggleBloom(GlobalVars.GAME_OPTIONS_GRAPHICS_bloom);
        this.MAIN_camera.GetComponent<MAIN_camera>().toggleExposure(GlobalVars.GAME_OPTIONS_GRAPHICS_exposure);
        // Bloom brightness is applied after the bloom toggle.
        this.MAIN_camera.GetComponent<MAIN_camera>().updateBloom(GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness);
			
			// The field of view reads the Camera component on the same object.
			this.MAIN_camera.GetComponent<Camera>().fieldOfView = GlobalVars.GAME_OPTIONS_cam_fov;
			// A skybox flag that was never loaded keeps its earlier value and still decides the
			// object's state here.
			if (GlobalVars.GAME_OPTIONS_GRAPHICS_skybox == true) {
				this.SKYBOX.SetActive(true);
			} else {
				this.SKYBOX.SetActive(false);
			}

				//brings back at init for when returning to title, also primes loop as positive float, deals with common input mistake where volume is 0 but flag says otherwise
			if (GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol <= 0) {
				// The floor of 0.001 keeps the logarithm below finite. Mathf.Log10(0) is negative
				// infinity, which the mixer cannot take as a level.
				GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol = 0.001f;
			}
			// Sound effects and UI volumes get the same 0.001 floor as music, so each stored
			// volume stays above 0.
			if (GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol <= 0) {
				GlobalVars.GAME_OPTIONS_GRAPHICS_soundfx_vol = 0.001f;
			}
			if (GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol <= 0) {
				GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol = 0.001f;
			}
			
				//Conversion from UI slider, to what Unity's audio mixer expects for dB levels
				//used by the title when loading more than once/ return to menu, only mgen knows audio mixer
				AUDIO_mixer.SetFloat ("music_vol", Mathf.Log10 (GlobalVars.GAME_OPTIONS_GRAPHICS_music_vol) * 20);
			// The UI level uses the same conversion as music, 20·log10 of the slider: 1.0 gives 0
			// dB, 0.5 about -6.02 dB, 0.1 gives -20 dB, and the 0.001 floor gives -60 dB. The
			// first argument must match a parameter name exposed on the mixer.
			AUDIO_mixer.SetFloat ("soundui_vol", Mathf.Log10 (GlobalVars.GAME_OPTIONS_GRAPHICS_ui_vol) * 20);
				// The title flag is cleared only when a title object exists, so the next load
				// reads volumes from the file. refreshScreen then runs after the flag change.
				if (this.MAIN_title != null) {
					this.MAIN_title.GetComponent<MAIN_title> ().new_campaign_load = false;
					this.MAIN_title.GetComponent<MAIN_title> ().refreshScreen ();
				} //restarts title as primary head object once through until new campaign start,
					
			// The loaded frame-rate target and background setting are applied last, after all file
			// values have been read.
			Application.targetFrameRate = GlobalVars.WORLD_OPTIONS_target_framerate;
			Application.runInBackground = GlobalVars.GAME_OPTIONS_run_in_background;
		}
}
