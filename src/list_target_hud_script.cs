/*
 * Drives one on-screen marker for a locked target while the player is undocked. Each LateUpdate it
 * projects TARGET_gameobject through TARGET_camera, clamps or mirrors the point to the screen
 * edges, colours the name, pulser and health bar from the target's tag and flags, and shows the
 * open, warp, dock, comm or inspect buttons that fit the target's tag, range and lock state. The
 * action key, autowarp and autodock lead into clickOpenCargoButton, clickWarpgateButton,
 * dockStationButton, dockStructureButton and clickOpenDialogButton, which also serve as button
 * handlers. Once TARGET_gameobject or TARGET_btn_gameobject is gone, the marker closes any
 * transfer panel that shows the target and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_target_hud_script : MonoBehaviour
{	
	public GameObject MAIN_generator;
	public GameObject PANEL_notify;
	
	public GameObject MAP_camera;
	
	/// <summary>
	/// The world object this marker follows; LateUpdate destroys the marker once this or
	/// TARGET_btn_gameobject reads as null.
	/// </summary>
	public GameObject TARGET_gameobject;
	public Camera TARGET_camera;
	
	/// <summary>
	/// The target-list entry holding this target's list_target_script, which supplies the name,
	/// distance text, PBAR_value and TARGET_is_locked read each frame.
	/// </summary>
	public GameObject TARGET_btn_gameobject;
	public GameObject TARGET_pbar;
	public GameObject TARGET_dbar;
	
	public RawImage TARGET_img_icon;
	public RawImage TARGET_img_hud;
	public RawImage TARGET_img_pulser;
	public GameObject TARGET_selected;
	
	public GameObject blank_gameobject;

	public GameObject TARGET_btn_open;
	public GameObject TARGET_btn_warp;
	public GameObject TARGET_btn_dock;
	public GameObject TARGET_btn_dock_structure;
	public GameObject TARGET_btn_dialog;
	public GameObject TARGET_btn_inspect;
	public GameObject TARGET_btn_hold_menu;

	public GameObject TARGET_comm_timer;
	public Text var_comm_timer;
	
	public Image TARGET_cbar_h;
	public Image TARGET_cbar_a;
	/// <summary>
	/// Public countdown value; the shown code writes the comm timer text straight from NPC_SHIP or
	/// STRUCTURE values instead of this field.
	/// </summary>
	public float comm_timer;
	
	public Text txt_var_name;
	public Text txt_var_distance;
	public Text txt_var_dockfee;
	public Text txt_var_warpfee;

	/// <summary>
	/// Seconds since the last left click on this marker. LateUpdate adds frame time and
	/// clickTargetItem resets it, so two clicks less than 0.5 s apart count as a double click.
	/// </summary>
	float DOUBLECLICK_md_timer;
	/// <summary>
	/// Seconds the hold-click menu has been counting, capped at 0.5 s by LateUpdate.
	/// </summary>
	float HOLDCLICK_md_timer;
	bool HOLDCLICK_menu_state;
	/// <summary>
	/// Latch that lets a held action key fire a dock or dialog action only once. It is set when an
	/// action fires and cleared on the first frame action_key is false.
	/// </summary>
	bool action_btn_state;
	/// <summary>
	/// Text shown in place of the distance while HOLDCLICK_menu_state is true; mouseOverMenuButton
	/// and mouseExitMenuButton also overwrite it.
	/// </summary>
	string HOLDCLICK_menu_mode;
	public GameObject HOLDCLICK_menu_button;
	public Animation HOLDCLICK_menu_animation;
	public GameObject autopilot_indicator;
	/// <summary>
	/// The target under a right-button press, kept so rightClickRelease opens the radial menu only
	/// if press and release land on the same target.
	/// </summary>
	public GameObject start_rightclick_target;

	/// <summary>
	/// Screen-space point of the target from WorldToScreenPoint; z is depth, and a z of zero or
	/// less means the target is behind the camera.
	/// </summary>
	public Vector3 pos;
	/// <summary>
	/// True only on the frame the action key goes down, and only while Left Control is not held.
	/// </summary>
	public bool action_key;
		
	void Start()
	{
		// Looked up by object name, so the scene must contain objects named exactly
		// "MAIN_generator" and "panel_NOTIFY"; loadMap and the warp notifications use them.
		MAIN_generator = GameObject.Find("MAIN_generator");
		PANEL_notify = GameObject.Find ("panel_NOTIFY");

		blank_gameobject = new GameObject();
		
		HOLDCLICK_md_timer = 0f;
		DOUBLECLICK_md_timer = 0f;

		// Parks the marker off-screen until the first undocked LateUpdate moves it onto the
		// target.
		gameObject.transform.position = new Vector3 ( -100f, -100f, 0f ) ;
	}

	/// <summary>
	/// Running in LateUpdate means the projection uses positions that every Update call this frame
	/// has already moved.
	/// </summary>
	void LateUpdate()
	{
		// While the bookmark panel is open, action_key is not refreshed and keeps its last value.
		if( MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_bookmark.activeSelf == false ) {
			if( Input.GetKey( KeyCode.LeftControl ) == false ) {
				action_key = Input.GetKeyDown( GlobalVars.KEY_OPTIONS_action );
			} else {
				action_key = false;
			}
		}

		// While docked the marker stays off-screen and nothing below runs, so button states and
		// the targeting panel stay as they were.
		if( GlobalVars.PLAYER_isdocked ) {
			gameObject.transform.position = new Vector3 ( -100f, -100f, 0f ) ;
			return;
		}

		if (TARGET_gameobject != null && TARGET_btn_gameobject != null) {
			// Clearing the latch here, before any branch reads it, means a new key press can fire
			// again on the next frame that action_key is true.
			if( action_btn_state == true && action_key == false ) {
				action_btn_state = false;
			}

			pos = TARGET_camera.WorldToScreenPoint ( TARGET_gameobject.transform.position );

			if( GlobalGUIVars.SHIP_gameobject != null ) {
				// The indicator is changed only when its state differs from whether this target is
				// the ship's autopilot target, so SetActive is not called every frame.
				if( autopilot_indicator.activeSelf == false && TARGET_gameobject == GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target ) {
					autopilot_indicator.SetActive( true );
				} else if( autopilot_indicator.activeSelf == true && TARGET_gameobject != GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target ) {
					autopilot_indicator.SetActive( false );
				}
			}

			// The law check runs after the raider/hostile check and skips hostile ships, so
			// a hostile ship keeps the red pulser colour.
			if (TARGET_gameobject.tag == "NPC_SHIP" ) {
				if (TARGET_gameobject.GetComponent<NPC_SHIP> ().SHIP_is_raider == true || TARGET_gameobject.GetComponent<NPC_SHIP> ().SHIP_is_hostile == true) {
					TARGET_img_pulser.color = new Color32 (255, 50, 50, 255);
				}
				
				if (TARGET_gameobject.GetComponent<NPC_SHIP> ().SHIP_is_law == true && TARGET_gameobject.GetComponent<NPC_SHIP> ().SHIP_is_hostile == false) {
					TARGET_img_pulser.color = new Color32 (25, 255, 50, 255);
				}

				if( TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_pilot_can_talk ) {
					// HIDE COMM BUTTON IF TARGET IS OUT OF RANGE
					if( TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_is_hostile == false || TARGET_gameobject.GetComponent<NPC_SHIP>().MISSION_npc == true ) { // SHIP NEEDS TO HAIL FIRST
						// The comm button needs the target within 750 units and locked. Pressing
						// the action key opens the dialog once per press through the
						// action_btn_state latch.
						if( Vector3.Distance ( TARGET_gameobject.transform.position , GlobalGUIVars.SHIP_gameobject.transform.position ) < 750f && TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_is_locked == true ) {
							TARGET_btn_dialog.SetActive( true );
							if( action_key && action_btn_state == false ) {
								action_btn_state = true;
								clickOpenDialogButton();
							}
						} else {
							TARGET_btn_dialog.SetActive( false );
						}
					} else {
						TARGET_btn_dialog.SetActive( false );
					}
				} else {
					TARGET_btn_dialog.SetActive( false );
				}

				// The comm countdown shows only for mission NPCs that are not raiders while their
				// talk timer is above zero; "F0" rounds it, so 4.6 shows as "5".
				if( TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_pilot_talk_timer > 0f && TARGET_gameobject.GetComponent<NPC_SHIP>().MISSION_npc == true && TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_is_raider == false ) {
					TARGET_comm_timer.SetActive ( true );
					var_comm_timer.text = TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_pilot_talk_timer.ToString( "F0" );
				} else {
					TARGET_comm_timer.SetActive ( false );
				}
			}
			if (TARGET_gameobject.tag == "STRUCTURE" ) {
				if (TARGET_gameobject.GetComponent<STRUCTURE> ().STRUCTURE_is_raider == true ) {
					TARGET_img_pulser.color = new Color32( 255 , 50 , 50 , 255 );
				}
			}
			
			
			// The first matching case sets the colour. A ship flagged both raider and law is shown
			// red, and a hostile law ship is shown orange.
			if (TARGET_gameobject.tag == "NPC_SHIP" && TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_is_raider == true ) {
				txt_var_name.text = "<color='red'>" + TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_name + "</color>";
			} else if (TARGET_gameobject.tag == "NPC_SHIP" && TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_is_hostile == true ) {
				txt_var_name.text = "<color='orange'>" + TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_name + "</color>";
			} else if (TARGET_gameobject.tag == "NPC_SHIP" && TARGET_gameobject.GetComponent<NPC_SHIP>().SHIP_is_law == true) {
				txt_var_name.text = "<color='cyan'>" + TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_name + "</color>";
			} else if (TARGET_gameobject.tag == "STRUCTURE" && TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_is_raider == true ) {
				txt_var_name.text = "<color='red'>" + TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_name + "</color>";
			} else if (TARGET_gameobject.tag == "STRUCTURE" && TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_is_law == true ) {
				txt_var_name.text = "<color='cyan'>" + TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_name + "</color>";
			} else {
				txt_var_name.text = "<color='white'>" + TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_name + "</color>";
			}
			
			txt_var_distance.text = TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_distance_ui;

			// PBAR_value is expected in 0..1 because it also drives fillAmount. The thresholds run
			// in rising order so the last one passed wins: 0.3 passes 0.01 and 0.25 and ends
			// orange (255,200,100), and 0.8 ends green. At 0.01 or below the colour is left as it
			// was.
			float pbar_ui_val = TARGET_btn_gameobject.GetComponent<list_target_script>().PBAR_value;
			if( pbar_ui_val > 0.01f ) {
				TARGET_cbar_h.color = new Color32 ( 255 , 100 , 100 , 255 );
			}
			if( pbar_ui_val > 0.25f ) {
				TARGET_cbar_h.color = new Color32 ( 255 , 200 , 100 , 255 );
			}
			if( pbar_ui_val > 0.50f ) {
				TARGET_cbar_h.color = new Color32 ( 255 , 255 , 100 , 255 );
			}
			if( pbar_ui_val > 0.75f ) {
				TARGET_cbar_h.color = new Color32 ( 100 , 255 , 100 , 255 );
			}
			TARGET_cbar_h.GetComponent<Image>().fillAmount = pbar_ui_val;

			// ACTIVATE THE ICON
			TARGET_img_icon.gameObject.SetActive( true );
			
			// SET THE GUI TO FOLLOW THE TARGET OBJECT			
			float ui_scaler = 75f - ( 35f * ( 1f - GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler ) );
			// Extra space kept free at the top edge, below the margin.
			float offsetter = 35f;
			// In front of the camera the point is only clamped inside the margins, so off-screen
			// targets stick to the nearest edge.
			if( pos.z > 0 ) {
				// IF IN FRONT
				pos.x = Mathf.Clamp ( pos.x , ui_scaler , Screen.width - ui_scaler );
				pos.y = Mathf.Clamp ( pos.y , ui_scaler , Screen.height - ui_scaler - offsetter );
			} else {
				// Behind the camera the projection comes out flipped, so x is mirrored and y is
				// pinned to the opposite edge. Example on 1920×1080 with margin 75: x 300 becomes
				// 1920 − 300 = 1620, and y 200 (lower half) becomes 1080 − 75 − 35 = 970.
				pos.x = Screen.width - Mathf.Clamp ( pos.x , ui_scaler , Screen.width - ui_scaler );
				if( pos.y < ( Screen.height / 2 ) ) {
					pos.y = Screen.height - ui_scaler - offsetter;
				} else {
					pos.y = ui_scaler;
				}
			}
			
			gameObject.transform.position = new Vector3 ( pos.x , pos.y , 0f );
			
			// GlobalGUIVars.SHIP_gameobject is read here with no null check, so the player ship
			// has to exist whenever a target marker is live.
			if( TARGET_gameobject == GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target ) {
				// TARGET SELECT SHOW
				TARGET_selected.SetActive ( true );
			} else {
				TARGET_selected.SetActive ( false );
			}
			
			DOUBLECLICK_md_timer += Time.deltaTime;

			float hold_time = 0.5f;//SHORTER TO SNAP TO HOLD AFTER TRIP
			// While the hold menu is active, the timer climbs to 0.5 s and shows the time left,
			// for example "MENU : 0.3". Once it passes 0.5 it is snapped to exactly 0.5, which
			// neither branch matches, so the fader animation starts at 0.2 s and the menu opens a
			// single time and then stays open.
			if( HOLDCLICK_menu_state == true ) {
				if( HOLDCLICK_md_timer > hold_time ) {
					HOLDCLICK_md_timer = hold_time;
					HOLDCLICK_menu_mode = "TARGET OPTIONS";
					
					HOLDCLICK_menu_animation["hud_target_menu_fader"].time = 0.2f;
					HOLDCLICK_menu_animation.Play( "hud_target_menu_fader" );
					
					TARGET_btn_hold_menu.SetActive(true);
				} else if( HOLDCLICK_md_timer < hold_time ) {
					HOLDCLICK_md_timer += Time.deltaTime;
					HOLDCLICK_menu_mode = "MENU : " + (hold_time - HOLDCLICK_md_timer).ToString("F1");
				}
				// Written after the distance text on purpose, so the menu text replaces the
				// distance while the hold menu is active.
				txt_var_distance.text = HOLDCLICK_menu_mode;
			}

			// On the galaxy map the marker is only moved off-screen. The button and action-key
			// logic below still runs.
			if( GlobalVars.GAME_galaxy_map_on ) {
				gameObject.transform.position = new Vector3 ( -100f, -100f, 0f ) ;
			}
			
			// Range in world units inside which a locked target's action buttons appear; stations
			// use 50 more.
			float max_ui_draw = 600f;
			
			// TARGET IS A CRATE
			if (TARGET_gameobject.tag == "CRATE") {
				// Fraction of crate lifetime left, drawn as the x scale of the list entry's bar;
				// 30 of 60 left gives a half-width bar.
				float crate_fill_amount = TARGET_gameobject.GetComponent<CRATE>().CRATE_lifetime / TARGET_gameobject.GetComponent<CRATE>().CRATE_max_lifetime;
				if( TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_is_locked == true ) {
					TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_dbar.transform.localScale = new Vector3( crate_fill_amount,1f,1f );
				}
				
				if( Vector3.Distance ( TARGET_gameobject.transform.position , GlobalGUIVars.SHIP_gameobject.transform.position ) < max_ui_draw && TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_is_locked == true ) {
					TARGET_btn_open.SetActive( true );
					// Inspect appears only when the crate names a script file that is neither
					// empty nor the text "null".
					if( TARGET_gameobject.GetComponent<CRATE>().CRATE_scripting_filename != "" && TARGET_gameobject.GetComponent<CRATE>().CRATE_scripting_filename != "null" ) {
						TARGET_btn_inspect.SetActive( true );
					} else {
						TARGET_btn_inspect.SetActive( false );
					}
					// Not guarded by action_btn_state. Because action_key lasts only one frame,
					// each key press calls clickOpenCargoButton once.
					if( action_key == true ) {
						clickOpenCargoButton( );
					}
				} else {
					
					if( TARGET_btn_open.activeSelf == true ) {
						TARGET_btn_open.SetActive( false );
					}
					if( TARGET_btn_inspect.activeSelf == true ) {
						TARGET_btn_inspect.SetActive( false );
					}
					// CHECK TO SEE IF THE PLAYER DROVE AWAY FROM THE CRATE SO WE CLOSE THE CARGO INVENTORY PANEL
					if( MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_transfer_state == true && TARGET_gameobject == MAIN_gui.GO.GetComponent<MAIN_gui>().panel_selected_cargo ) {
						// The close call receives null because blank_gameobject is cleared right
						// before it.
						blank_gameobject = null;
						MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel ( blank_gameobject , "close" );
					}
				}
				
				// TARGET IS STARGATE
			} else if (TARGET_gameobject.tag == "WARPGATE") {
				if( Vector3.Distance ( TARGET_gameobject.transform.position , GlobalGUIVars.SHIP_gameobject.transform.position ) < max_ui_draw && TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_is_locked == true ) {
					TARGET_btn_warp.SetActive( true );
					if( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_scripting_filename != "" ) {
						TARGET_btn_inspect.SetActive( true );
					} else {
						TARGET_btn_inspect.SetActive( false );
					}
					// Displayed toll is the base fee scaled by faction score at 10% per point. A
					// fee of 1000 with score 2 gives 1000 − 200 = 800, and score −5 gives 1500.
					// This display caps at 100000 but, unlike clickWarpgateButton, does not raise
					// negatives to 0.
					float warps_fee = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee + ( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee * ( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_faction_score * -0.1f ) );
					if( warps_fee > 100000f ) {
						warps_fee = 100000f;
					}
					// A negative base fee makes the toll negative for non-negative faction scores,
					// so it skips the TOLL text. When a negative score flips the result positive,
					// the text still ends as "LOCKED" because the inner check tests the base fee.
					if( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_type == "Warpgate" && warps_fee > 0 ) {
						txt_var_warpfee.text = "TOLL " + warps_fee.ToString("n0");
						if( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee < 0 ) {
							txt_var_warpfee.text = "LOCKED";
						}
					}
					if( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_type == "Wormhole" ) {
						if( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee < 0 ) {
							txt_var_warpfee.text = "UNSTABLE";
						} else {
							// For wormholes the fee field holds a count, shown plus one: a fee of
							// 2 displays "JUMPS 3".
							txt_var_warpfee.text = "JUMPS " + ( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee + 1 ).ToString("n0");
						}
					}

					// Under autowarp this runs every frame while the gate is the ship's target.
					// clickWarpgateButton returns early once SHIP_is_warping is set, and a refusal
					// turns autowarp off, so either way the repeats stop.
					if( ( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target == TARGET_gameobject ) || action_key == true ) {
						clickWarpgateButton();
					}
				} else {
					
					if( TARGET_btn_warp.activeSelf == true ) {
						TARGET_btn_warp.SetActive( false );
					}
					if( TARGET_btn_inspect.activeSelf == true ) {
						TARGET_btn_inspect.SetActive( false );
					}
				}
				
				// TARGET IS DOCKABLE
			} else if (TARGET_gameobject.tag == "STATION") {
				// Stations get 650 units (max_ui_draw + 50) instead of 600.
				if( Vector3.Distance ( TARGET_gameobject.transform.position , GlobalGUIVars.SHIP_gameobject.transform.position ) < max_ui_draw + 50f && TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_is_locked == true ) {
					TARGET_btn_dock.SetActive( true );
					if( TARGET_gameobject.GetComponent<STATION>().STATION_scripting_filename != "" ) {
						TARGET_btn_inspect.SetActive( true );
					} else {
						TARGET_btn_inspect.SetActive( false );
					}
					// The dock fee text is written only for fees above zero; otherwise the label
					// keeps whatever text it already had.
					if( TARGET_gameobject.GetComponent<STATION>().STATION_dockfee > 0 ) {
						txt_var_dockfee.text = TARGET_gameobject.GetComponent<STATION>().STATION_dockfee.ToString();
					}

					// A key press wins over autodock. Autodock keeps calling dockStationButton
					// each frame while in range and targeted, and a faction refusal switches
					// autodock off.
					if( action_key == true && action_btn_state == false && GlobalVars.GAME_galaxy_map_on == false ) {
						action_btn_state = true;
						dockStationButton();
					} else if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target == TARGET_gameobject ) {
						dockStationButton();
					}
				} else {
					
					if( TARGET_btn_dock.activeSelf == true ) {
						TARGET_btn_dock.SetActive( false );
					}
					if( TARGET_btn_inspect.activeSelf == true ) {
						TARGET_btn_inspect.SetActive( false );
					}
				}
				
				// TARGET IS STRUCTURE
			} else if (TARGET_gameobject.tag == "STRUCTURE") {
				if( Vector3.Distance ( TARGET_gameobject.transform.position , GlobalGUIVars.SHIP_gameobject.transform.position ) < max_ui_draw && TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_is_locked == true ) {
					if( TARGET_gameobject.GetComponent<STRUCTURE>().is_upgrading == true ) {
						TARGET_comm_timer.SetActive ( true );
						TARGET_btn_dock_structure.SetActive( false );
						// Seconds left on the upgrade, as the upgrade end time minus current
						// playtime: 500 − 380 shows "120".
						var_comm_timer.text = ( TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_upgrade_timer - GlobalVars.PLAYER_playtime ).ToString("F0");
					} else {
						TARGET_comm_timer.SetActive ( false );
						if( TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_is_dockable ) {
							TARGET_btn_dock_structure.SetActive( true );
							if( action_key == true && action_btn_state == false && GlobalVars.GAME_galaxy_map_on == false ) {
								action_btn_state = true;
								dockStructureButton();
							} else if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target == TARGET_gameobject ) {
								dockStructureButton();
							}
						}
					}
				} else {
					
					if( TARGET_btn_dock_structure.activeSelf == true ) {
						TARGET_btn_dock_structure.SetActive( false );
					}
					if( TARGET_comm_timer.activeSelf == true ) {
						TARGET_comm_timer.SetActive ( false );
					}
				}
			} else if (TARGET_gameobject.tag == "RESOURCE") {
				if( Vector3.Distance ( TARGET_gameobject.transform.position , GlobalGUIVars.SHIP_gameobject.transform.position ) < max_ui_draw && TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_is_locked == true ) {
					if( TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_scripting_filename != "" ) {
						TARGET_btn_inspect.SetActive( true );
					} else {
						TARGET_btn_inspect.SetActive( false );
					}
					// Resources open their scripted dialog through the action key only when they
					// name a script file.
					if( action_key == true && action_btn_state == false && TARGET_gameobject.GetComponent<RESOURCE>().RESOURCE_scripting_filename != "") {
						action_btn_state = true;
						clickOpenDialogButton();
					}
				} else {
					if( TARGET_btn_inspect.activeSelf == true ) {
						TARGET_btn_inspect.SetActive( false );
					}
				}
			} else if( TARGET_gameobject.tag == "STAR" ) {
				if( Vector3.Distance ( TARGET_gameobject.transform.position , GlobalGUIVars.SHIP_gameobject.transform.position ) < max_ui_draw && TARGET_btn_gameobject.GetComponent<list_target_script>().TARGET_is_locked == true ) {
					if( TARGET_gameobject.GetComponent<STAR>().STAR_scripting_filename != "" ) {
						TARGET_btn_inspect.SetActive( true );
					} else {
						TARGET_btn_inspect.SetActive( false );
					}
					if( action_key == true && action_btn_state == false && TARGET_gameobject.GetComponent<STAR>().STAR_scripting_filename != "") {
						action_btn_state = true;
						clickOpenDialogButton();
					}
				} else {
					if( TARGET_btn_inspect.activeSelf == true ) {
						TARGET_btn_inspect.SetActive( false );
					}
				}
			}

			// When this marker's target is the one selected in the targeting panel, each local
			// button's visibility is copied onto the matching panel action button. The panel is
			// pointed at this marker whenever any of them is shown.
			if( MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().SELECTED_TARGET_BTN != null ) {
				if( TARGET_gameobject == MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_gameobject ) {
					if( TARGET_btn_dock.activeSelf ) {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_list_target_hud = gameObject;
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_dock.SetActive( true );
					} else {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_dock.SetActive( false );
					}
					if( TARGET_btn_dock_structure.activeSelf ) {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_list_target_hud = gameObject;
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_dockstruct.SetActive( true );
					} else {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_dockstruct.SetActive( false );
					}
					if( TARGET_btn_warp.activeSelf ) {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_list_target_hud = gameObject;
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_warp.SetActive( true );
					} else {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_warp.SetActive( false );
					}
					if( TARGET_btn_open.activeSelf ) {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_list_target_hud = gameObject;
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_open.SetActive( true );
					} else {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_open.SetActive( false );
					}
					if( TARGET_btn_dialog.activeSelf ) {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_list_target_hud = gameObject;
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_comm.SetActive( true );
					} else {
						MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().action_btn_comm.SetActive( false );
					}
				}
			}
		} else {
			// DESTROY THIS ICON
			if( MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_transfer_state == true && TARGET_gameobject == MAIN_gui.GO.GetComponent<MAIN_gui>().panel_selected_cargo ) {
				blank_gameobject = null;
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel ( blank_gameobject , "close" );
			}
			Destroy( gameObject );
		}
	}

	/// <summary>
	/// Plays GUI sound 2 and hands the target to MAIN_scripting's dialog box; used for NPC ships,
	/// resources and stars.
	/// </summary>
	public void clickOpenDialogButton() {
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
		MAIN_scripting.GO.GetComponent<MAIN_scripting>().openDialogBox(TARGET_gameobject);
	}

	/// <summary>
	/// Only CRATE targets open the transfer panel, and the crate is marked as opened once the panel
	/// is asked to open.
	/// </summary>
	public void clickOpenCargoButton() {
		if( TARGET_gameobject != null ) {
			if( TARGET_gameobject.tag == "CRATE" ) {
				MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel( TARGET_gameobject , "open" );
				TARGET_gameobject.GetComponent<CRATE>().CRATE_has_been_opened = true;
			}
		}
	}

	/// <summary>
	/// The SHIP_is_warping check keeps repeated per-frame calls from autowarp or the action key
	/// from starting a second warp. Access comes from a key, a sandbox rule, or paying the fee; a
	/// refusal shows a message box and turns autowarp off.
	/// </summary>
	public void clickWarpgateButton() {
		if( TARGET_gameobject != null && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping == false ) {
			// Clear to warp
			bool global_action = false;
			float global_fee = 0;
			// Check to see if player has a KEY for this warpgate
			foreach( PLAYER_KEY db_KEYS in GlobalVars.PLAYER_keys ) {
				if( db_KEYS.KEYsector == GlobalVars.SECTOR_id && db_KEYS.KEYwgid == TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_id ) {
					global_action = true;
					PANEL_notify.GetComponent<PANEL_notify>().addNotify("warpgate.png","Key Access Granted.","You currently retain a KEY for this Warp Gate. No furthur payment is required. You have full access to this Gate.");
				}
			}
			
			// Check Gamemode specific actions (SANDBOX ONLY FOR NOW)
			if( GlobalVars.SANDBOX_pilot_gamemode == 1 ) {
				int sel_goto_id = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_goto_id;
				if( GlobalDatabase.SECITEMS[sel_goto_id].SECgamemode_data == "clear" || ( sel_goto_id > 0 && GlobalDatabase.SECITEMS[ sel_goto_id - 1 ].SECgamemode_data == "clear" ) || TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_is_wormhole == true ) {
					global_action = true;
				} else {
					GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
					msgbox.SetActive(true);
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Warp Gate Access Denied.";
					// This message reads the entry before sel_goto_id. When sel_goto_id is 0 it
					// reads entry 0 instead.
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have not cleared the previous sector of all raiders. This gate will remain locked until " + GlobalDatabase.SECITEMS[Mathf.Max( sel_goto_id - 1 , 0 )].SECname + " has been cleared.";
					if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp ) {
						msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text += "\n\nYour AUTOWARP has been toggled OFF.";
					}
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "warpgate.png";
					msgbox.GetComponent<PANEL_msgbox>().updateMsg();
					if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp == true ) {
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp = false;
					}
					// Returning here skips the fee, the warp and the second refusal box below.
					return;
				}
			}
			
			// Check to see if player can pay warp fee or has warp gate key
			if( global_action == false ) {
				// Same faction-scaled fee as the HUD toll, but clamped to 0..100000; a fee of 1000
				// with score 12 gives −200, raised to 0.
				global_fee = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee + ( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee * ( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_faction_score * -0.1f ) );
				if( global_fee < 0f ){
					global_fee = 0f;
				} else if( global_fee > 100000f ) {
					global_fee = 100000f;
				}
				// Paying needs a non-negative base fee, a positive scaled fee and enough credits.
				// Only "Warpgate" types deduct credits, so any other type passes without charge.
				if( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee >= 0 && global_fee > 0 && GlobalVars.PLAYER_credits >= global_fee ) {
					if( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_type == "Warpgate" ) {
						GlobalVars.PLAYER_credits -= global_fee;
						PANEL_notify.GetComponent<PANEL_notify>().addNotify("warpgate.png","Warp Gate Fee : " + global_fee.ToString("n0") + " credits.",global_fee.ToString("n0") + " credits have been deducted from your account. Use of this warp gate requires payment unless a key is obtained.");
					}
					global_action = true;
				} else {
					global_action = false;
				}
				// A scaled fee of 0 lets the player through for free as long as the base fee is
				// not negative; a negative base fee always ends in refusal here.
				if( global_fee <= 0.0f && TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_fee >= 0 ) {
					global_action = true;
				}
			}
			
			if( global_action == true ) {
				
				// PLAY WARP SFX
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().warp_sound_fx.Play();
				// Setting the warping flag first blocks re-entry on the following frames while the
				// Invoke timers are pending.
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping = true;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping_to_filename = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_map_filename;

				// INCLUDE WARP STATS TO FLEET
				foreach( PLAYER_FLEET db_FLEET in GlobalVars.PLAYER_fleet ) {
					if( db_FLEET.FLEETgameobject != null ) {
						db_FLEET.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_warping = true;
					}
				}
				
				GlobalVars.PLAYER_stats[39].STATpoints += 1f;
				
				// FADE TO BLACK THEN LOAD THE MAP
				Invoke ( "faceToBlack" , 0.4f );


				// WARP DRONES ALONG
				if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory.Count > 0 ) {
					bool update_drone_msg = false;
					foreach( GameObject drone_object in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory ) {
						// Each undocked drone pays 50 energy to follow the ship; docked drones pay
						// nothing, and the notice posts once if any paid.
						if( drone_object.GetComponent<DRONE>().DRONE_is_docked == false ) {
							drone_object.GetComponent<DRONE>().DRONE_energy -= 50f;
							update_drone_msg = true;
						}
					}
					if( update_drone_msg ) {
						PANEL_notify.GetComponent<PANEL_notify>().addNotify("drone_1.png","Drone Warp Initiated","Your active drones have been warped to your location. Please dock you drones before warping to avoid the energy cost to each active drone.");
					}
				}

				// Active map data is saved before loadMap replaces the map.
				MAIN_vars.GO.GetComponent<MAIN_vars>().saveActiveMapData();
				PANEL_notify.GetComponent<PANEL_notify>().addNotify("warpgate.png","Warp to " + TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_name , "Your ship has actived the warp gate, and has arrived safely on the other side.");
				TARGET_gameobject.GetComponent<WARPGATE>().activateGateFX();
				Invoke ( "loadMap" , 1.1f );
			} else {
				GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox.SetActive(true);
				// A refused wormhole gets the unstable message; any other refused type gets the
				// fee or key message.
				if( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_type == "Wormhole" ) {
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Wormhole is Unstable.";
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "The wormhole has become unstable and does not have enough energy to transport any ships at this time. You will need to wait until the energy of the wormhole has stabilized, or construct a warpgate structure at this locatation to power the wormhole externally.";
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "wormhole.png";
				} else {
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Warp Gate Access Denied.";
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required credits to pay the warpgate fee, or the Warp Gate requires a special KEY to operate the GPS system.";
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "warpgate.png";
				}

				if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp ) {
					msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text += "\n\nYour AUTOWARP has been toggled OFF.";
				}
				msgbox.GetComponent<PANEL_msgbox>().updateMsg();
				
				if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp == true ) {
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp = false;
				}
			}
		}
	}
	/// <summary>
	/// Invoked by name from clickWarpgateButton. It starts MAIN_gui's fader in "fade_in" mode from
	/// fully transparent black.
	/// </summary>
	public void faceToBlack() {
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_in";
		MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color = new Color( 0f , 0f , 0f , 0f );
	}
	
	/// <summary>
	/// Docking needs a player faction entry whose name matches the station's case-insensitively and
	/// whose score is at least −7.5: −7.5 docks, −8 is refused. With no matching entry docking is
	/// also refused, and the message then shows the lower-cased name.
	/// </summary>
	public void dockStationButton() {
		bool global_action = false;
		string global_faction = TARGET_gameobject.GetComponent<STATION>().STATION_faction.ToLower ();
		foreach( PLAYER_FACTION fact_id in GlobalVars.PLAYER_factions ) {
			if( fact_id.FACTIONname.ToLower () == global_faction ) {
				if( fact_id.FACTIONscore >= -7.5f ) {
					global_action = true;
					global_faction = fact_id.FACTIONname;
					break;
				}
			}
		}
		
		if( global_action == true ) {
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_docked_target = TARGET_gameobject;
			string global_filename = TARGET_gameobject.GetComponent<STATION>().STATION_filename;
			// SHIP_docked_target is set before dockInsideStation is called.
			MAIN_vars.GO.GetComponent<MAIN_vars>().dockInsideStation( global_filename );
		} else {
			GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			msgbox.SetActive(true);
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Station Dock Access Denied.";
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required faction rating with the " + global_faction + " faction. A negative faction rating prevents you from docking at this station.";
			// Refusal also turns off autodock, which stops LateUpdate from retrying every frame.
			if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock ) {
				msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text += "\n\nYour AUTODOCK has been toggled OFF.";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock = false;
			}
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "req_faction.png";
			msgbox.GetComponent<PANEL_msgbox>().updateMsg();
		}
	}
	/// <summary>
	/// Same faction rule as dockStationButton, but docks through dockInsideStructure with the
	/// structure passed along.
	/// </summary>
	public void dockStructureButton() {
		bool global_action = false;
		string global_faction = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_faction.ToLower ();
		foreach( PLAYER_FACTION fact_id in GlobalVars.PLAYER_factions ) {
			if( fact_id.FACTIONname.ToLower () == global_faction ) {
				if( fact_id.FACTIONscore >= -7.5 ) {
					global_action = true;
					global_faction = fact_id.FACTIONname;
					break;
				}
			}
		}
		
		if( global_action == true ) {
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_docked_target = TARGET_gameobject;
			string global_filename = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_filename;
			MAIN_vars.GO.GetComponent<MAIN_vars>().dockInsideStructure( global_filename , TARGET_gameobject );
		} else {
			GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			msgbox.SetActive(true);
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Station Dock Access Denied.";
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required faction rating with the " + global_faction + " faction. A negative faction rating prevents you from docking at this station.";
			if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock ) {
				msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text += "\n\nYour AUTODOCK has been toggled OFF.";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock = false;
			}
			msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "req_faction.png";
			msgbox.GetComponent<PANEL_msgbox>().updateMsg();
		}
	}
	
	/// <summary>
	/// Plays GUI sound 2 and sets the ship's autopilot toward this target; clickTargetItem calls it
	/// on a double click.
	/// </summary>
	public void approachObject() {
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget( TARGET_gameobject );
	}
	
	/// <summary>
	/// Clears the ship's target and autopilot, then destroys the list entry. On the next LateUpdate
	/// TARGET_btn_gameobject reads as null, so this marker destroys itself too.
	/// </summary>
	public void unlockTarget() {
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = null;
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = false;
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = null;
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().removeFromShipTargeting( TARGET_gameobject );
		// DESTROY THIS ICON
		Destroy( TARGET_btn_gameobject );
	}
	
	public void activeTurretsOnTarget() {
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
	}
	
	/// <summary>
	/// Invoked by name 1.1 s after a warp starts. It reads the gate's map file and exit id through
	/// TARGET_gameobject at that moment, not when the warp began.
	/// </summary>
	public void loadMap() {
		MAIN_generator.GetComponent<MAIN_generator>().loadMap( TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_map_filename , TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_exit_id , TARGET_gameobject );
	}

	/// <summary>
	/// A left click selects the target, and also sets the autopilot target unless the
	/// autopilot-select option is on. A second click within 0.5 s, such as two clicks 0.3 s apart,
	/// approaches the target. Holding the lalt key also sends the target to the fleet panel.
	/// </summary>
	public void clickTargetItem() {
		if( Input.GetMouseButtonDown(0) ) {
			if( GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target != TARGET_gameobject ) {
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = TARGET_gameobject;
				if( GlobalVars.GAME_OPTIONS_autopilot_select == false ) {
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = TARGET_gameobject;
				}
			}
			if( DOUBLECLICK_md_timer < 0.5f ) {
				approachObject();
			}
			DOUBLECLICK_md_timer = 0f;
			if( Input.GetKey( GlobalVars.KEY_OPTIONS_lalt ) ) {
				PANEL_fleet.GO.GetComponent<PANEL_fleet>().clickTargetAllSelected( TARGET_gameobject );
			}
		} else if( Input.GetMouseButtonDown(1) ) {
			// Right-button presses are only recorded for NPC ships and resources, which are the
			// only tags rightClickRelease acts on.
			if( TARGET_gameobject.tag == "NPC_SHIP" || TARGET_gameobject.tag == "RESOURCE" ) {
				start_rightclick_target = TARGET_gameobject;
			}
		}
	}

	public void rightClickRelease() {
		if( TARGET_gameobject == start_rightclick_target ) {
			if( TARGET_gameobject.tag == "NPC_SHIP" || TARGET_gameobject.tag == "RESOURCE" ) {
				// Acts only when the radial menu is idle ("done" or empty). Releasing on the
				// target the small HUD already shows closes it; otherwise the HUD opens on this
				// target and its radial resets.
				if( MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode == "done" || MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode == "" ) {
					if( MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.activeSelf == true && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().HUD_target_object == TARGET_gameobject ) {
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode = "close";
					} else {
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.SetActive( true );
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().HUD_target_object = TARGET_gameobject;
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode = "reset";
					}
				}
			}
		}
		// Cleared on every release so a later release cannot match an old press.
		start_rightclick_target = null;
	}

	public void rightClickClear() {
		start_rightclick_target = null;
	}

	/// <summary>
	/// The hovered button's name replaces the hold-menu text, which LateUpdate shows in the
	/// distance label while the hold menu is active.
	/// </summary>
	public void mouseOverMenuButton( string btnname ) {
		HOLDCLICK_menu_mode = btnname;
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
	}

	public void mouseExitMenuButton() {
		HOLDCLICK_menu_mode = "";
	}
}
