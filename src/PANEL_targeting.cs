/*
 * Drives the targeting side panel: it lists locked targets and passive-scan results as rows, shows
 * the selected target's details, and hosts the sort, filter, action and resize controls.
 * updateTargetingList builds one "targeter" row per object in the ship's SHIP_target_inventory. It
 * pairs each row with a HUD indicator, then calls updatePrescanList to rebuild the "prescan" rows
 * beneath them. LateUpdate redraws the detail box from SELECTED_TARGET_BTN each frame and re-sorts
 * every three seconds. The sort comparers find their values by matching rows to targets by their
 * "targeter" name, so rows must exist before sorting means anything.
 */
using UnityEngine;
using UnityEngine.UI; 

public class PANEL_targeting : MonoBehaviour {

	public Text 		var_selected_name;
    public Text         var_selected_type; 
    public Text         var_selected_distance;
	public Text 		var_selected_stats;
    public Text         var_selected_hps; 
    public RawImage     img_icon;
    public RawImage     img_pbar;
    public RawImage     img_dbar; 
	public GameObject  	SELECTED_TARGET_box; 
	public GameObject  	SELECTED_TARGET_no_target_text;
	public GameObject  	SELECTED_TARGET_BTN;
	public GameObject  	list_target_content_box;
    public GameObject   list_target_item;
    public GameObject   list_target_hud; 
    public GameObject   list_prescan_item;
	public GameObject  	passive_scan_filter_box; 
    public Text         passive_scan_filter_tooltip;
	public Camera		main_camera;
	public GameObject 	ui_canvas_main_panel;
	public GameObject 	ui_hud; 
    public Text         mouseover_txt;
    public Button       approach_target;
    public Button       unlock_target; 
    public Image        TARGET_cbar_h; 
    /// <summary>
    /// Static handle set in Start so other scripts can reach this panel without a scene lookup.
    /// </summary>
    public static GameObject GO; 

    /// <summary>
    /// The order of these labels is the order sortTargetingToggle cycles through, and
    /// sort_options_id indexes into it.
    /// </summary>
    public string[] sort_options = new string[] { "Name", "Distance", "Type", "Damage" }; 

    // ~~~ Scanner Filters ~~~ 
    public Image        MAIN_image_scanner_bg; 
    public Image        icon_pscan_npc;
    public Image        icon_pscan_raider;
    public Image        icon_pscan_law;
    public Image        icon_pscan_station;
    public Image        icon_pscan_warpgate;
    public Image        icon_pscan_structure;
    public Image        icon_pscan_asteroid;
    public Image        icon_pscan_junk;
    public Image        icon_pscan_crate;
    public Image        icon_pscan_bandbox;
    public Image        icon_pscan_rescan;  
    /// <summary>
    /// Set once in Start and used by LateUpdate to show each passive-scan filter as enabled (green)
    /// or disabled (white).
    /// </summary>
    Color               color_green; 
    Color               color_white; 
    private bool        first_load; 

    // target box bg
    public GameObject 	target_box_bg;

    // action buttons 
    public GameObject   action_list_target_hud; 
    public GameObject   action_btn_dock; 
    public GameObject   action_btn_dockstruct;
    public GameObject   action_btn_warp;
    public GameObject   action_btn_open;
    public GameObject   action_btn_comm; 

    // resize targeting ui 
    public RectTransform    box_rect;
    public RectTransform    fleet_box_rect;
    /// <summary>
    /// Drag-resize state: mousePosition holds the clamped drag offset in canvas units, and the
    /// *_start_drag fields are snapshots taken by startDragResize that dragResize measures against.
    /// </summary>
    public float    mousePosition;
    public float    mouse_start_drag;
    public float    rect_original_pos; 
    public float    rect_start_drag;
    public float    fleet_rect_start_drag;
    public float    fleet_rect_original_pos;    
    /// <summary>
    /// Index into sort_options; it stays within 0..sort_options.Length-1 because
    /// sortTargetingToggle wraps it back to 0.
    /// </summary>
    public int      sort_options_id;
    /// <summary>
    /// Seconds accumulated since the last automatic sort; LateUpdate resets it after it passes 3.
    /// </summary>
    public float    sort_timer; 

	/// <summary>
	/// Loads game object which uses this script.
	/// </summary>
	void Start() { 

		// load self 
		GO = gameObject;

        // reset 
        passive_scan_filter_box.SetActive(false); 
        // The panel opens with the filter box closed and the "no target" message shown, until
        // LateUpdate finds a selected row.
        SELECTED_TARGET_box.SetActive(false);
        SELECTED_TARGET_no_target_text.SetActive(true);  

        // load color matrix 
        color_green = new Color(0, 1, 0, 1); 
        color_white = new Color(1, 1, 1, 1);
        // first_load is set here; no shown method reads it.
        first_load = true; 

        // load default dragresize settings 
        rect_original_pos = box_rect.sizeDelta.y;
        // offsetMax.y is the top edge offset of the fleet box, which dragResize shifts as the
        // target box grows or shrinks.
        fleet_rect_original_pos = fleet_box_rect.offsetMax.y;

        // sort 
        sort_options_id = 0;
        
        // mouseover 
        mouseover_txt.text = "Sort by: " + sort_options[sort_options_id];

    }

	/// <summary>
	/// Updates the GUI skin.
	/// </summary>
	void LateUpdate() { 

		// skin 
		if(MAIN_image_scanner_bg != null && MAIN_image_scanner_bg.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) { 
			// Only assigns when the theme colour differs, so the Image is not touched on frames
			// where nothing changed.
			MAIN_image_scanner_bg.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
		}

    	// passive scan filter open 
        if(passive_scan_filter_box.activeSelf) {
            
            // reset 
            SELECTED_TARGET_box.SetActive(false);
            // While the filter box is open, both the detail box and the "no target" text are
            // hidden, so the filter icons take that space.
            SELECTED_TARGET_no_target_text.SetActive(false);

            // ~~~ update filter settings ~~~
            // npc 
            if(GlobalVars.SETTING_pscan_npc) {
                // Each filter icon mirrors its GlobalVars switch every frame. A change made by
                // togglePassiveScanOption therefore shows on the next LateUpdate without an
                // explicit refresh.
                icon_pscan_npc.color = color_green;
            }
            else { 
                icon_pscan_npc.color = color_white;
            }
            // raider
            if(GlobalVars.SETTING_pscan_raider) {
                icon_pscan_raider.color = color_green;
            }
            else { 
                icon_pscan_raider.color = color_white;
            }
            // law 
            if(GlobalVars.SETTING_pscan_law) {
                icon_pscan_law.color = color_green;
            }
            else { 
                icon_pscan_law.color = color_white;
            }
            // station 
            if(GlobalVars.SETTING_pscan_station) {
                icon_pscan_station.color = color_green;
            }
            else { 
                icon_pscan_station.color = color_white;
            }
            // warpgate 
            if(GlobalVars.SETTING_pscan_warpgate) {
                icon_pscan_warpgate.color = color_green;
            }
            else { 
                icon_pscan_warpgate.color = color_white;
            }
            // structure 
            if(GlobalVars.SETTING_pscan_structure) {
                icon_pscan_structure.color = color_green;
            }
            else { 
                icon_pscan_structure.color = color_white;
            }
            // asteroid 
            if(GlobalVars.SETTING_pscan_asteroid) {
                icon_pscan_asteroid.color = color_green;
            }
            else { 
                icon_pscan_asteroid.color = color_white;
            }  
            // junk 
            if(GlobalVars.SETTING_pscan_junk) {
                icon_pscan_junk.color = color_green;
            }
            else { 
                icon_pscan_junk.color = color_white;
            }      
            // crate 
            if(GlobalVars.SETTING_pscan_crate) {
                icon_pscan_crate.color = color_green;
            }
            else { 
                icon_pscan_crate.color = color_white;
            }   
            // bandbox 
            if(GlobalVars.SETTING_pscan_bandbox) {
                // Bandbox and rescan use cyan (0,1,1,1) rather than green when on. These two are
                // also left out of the "all"/"none" bulk switches in togglePassiveScanOption.
                icon_pscan_bandbox.color = new Color(0, 1, 1, 1); 
            }
            else { 
                icon_pscan_bandbox.color = color_white;
            }   
            // rescan 
            if(GlobalVars.SETTING_pscan_rescan) {
                icon_pscan_rescan.color = new Color(0, 1, 1, 1); 
            }
            else { 
                icon_pscan_rescan.color = color_white;
            }       
        }

        // ~~~ scanner disabled data handler (this is the standard selected target data handler) ~~~
        else if(SELECTED_TARGET_BTN != null) {
            
            // set display 
            SELECTED_TARGET_box.SetActive(true);
            // A selected row exists, so the detail box is filled from that row's
            // list_target_script on every frame, keeping name, type and values current.
            SELECTED_TARGET_no_target_text.SetActive(false);

            // load target name 
            var_selected_name.text = SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_name;
            var_selected_type.text = SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_type;
            // Shows current and maximum bar values to one decimal place, for example 37.5 / 120.0.
            var_selected_hps.text = SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_pbar_value.ToString("F1") + " / " + SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_pbar_max_value.ToString("F1");

            // load distance 
            var_selected_distance.text = SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_distance_ui;

            // load icon 
            img_icon.texture = SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_icon.texture;

            // check station 
            if(SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_gameobject != null && SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_gameobject.tag == "STATION") {
                // Station targets get a double-width icon (290x145 instead of 145x145), blank text
                // fields and no background.
                img_icon.GetComponent<RectTransform>().sizeDelta = new Vector2(290, 145);
                var_selected_name.text = "";
                var_selected_type.text = "";
                var_selected_hps.text = "";
                // hide target bg 
                target_box_bg.SetActive(false);
            }
            else { 
                // Non-station targets restore the square icon and the background, undoing the
                // station layout if the previous selection was a station.
                img_icon.GetComponent<RectTransform>().sizeDelta = new Vector2(145, 145);
                target_box_bg.SetActive(true);
            }

            // load bars 
            float LOAD_cbar_h = SELECTED_TARGET_BTN.GetComponent<list_target_script>().PBAR_value; 
            // Copied straight into fillAmount, which Unity clamps to 0..1, so PBAR_value is read
            // as a fraction.
            TARGET_cbar_h.GetComponent<Image>().fillAmount = LOAD_cbar_h; 

            // active buttons 
            approach_target.interactable = true; 
            // Approach and unlock are enabled only while a row is selected; the branch below
            // disables them again.
            unlock_target.interactable = true;

	    }
        // inactive 
        else { 
            // With no filter box open and no selected row, the detail box is replaced by the "no
            // target" text.
            SELECTED_TARGET_box.SetActive(false);
            SELECTED_TARGET_no_target_text.SetActive(true); 

            // disable buttons 
            approach_target.interactable = false; 
            unlock_target.interactable = false; 
        }

        // ~~~ dock structure button check ~~~
        if(GlobalVars.PLAYER_isdocked && action_btn_dockstruct.activeSelf) {
            // While docked, the dock-structure action is hidden every frame, whatever turned it
            // on.
            action_btn_dockstruct.SetActive(false); 
        }

        // ~~~ autosort handler ~~~
        if(GlobalGUIVars.SHIP_gameobject != null && !GlobalVars.PLAYER_isdocked) {
            // The timer only advances while a ship exists and is undocked. Otherwise it keeps its
            // value and resumes from there.
            sort_timer += Time.deltaTime; 
            // With this check a sort runs about every 3 seconds. The timer is reset to 0, not
            // reduced by 3, so any excess time is dropped.
            if(sort_timer > 3) {
                sort_timer = 0; 
                sortTargetingList("auto"); 
            }
        }

	} 

    /// <summary>
    /// Mouseover update 
    /// </summary>
    public void mouseOverButton(string btn) { 
        
        // approach 
        if(btn == "approach") { 
            // Each button name is checked separately, and the tooltip includes the key currently
            // bound to that action.
            mouseover_txt.text = "Approach Selected Target (" + GlobalVars.KEY_OPTIONS_autopilot_toggle.ToString() + ")";
        }

        // scanner 
        if(btn == "scanner") { 
            mouseover_txt.text = "Passive Pulse Scanner (" + GlobalVars.KEY_OPTIONS_scan.ToString() + ")";
        }

        // unlock 
        if(btn == "unlock") { 
            mouseover_txt.text = "Unlock Selected target (" + GlobalVars.KEY_OPTIONS_autodock_toggle.ToString() + ")";
        }   

        // clear all 
        if(btn == "clearall") { 
            mouseover_txt.text = "Clear All Locked Targets (" + GlobalVars.KEY_OPTIONS_clear_all_targets.ToString() + ")";
        }   

        // sort 
        if(btn == "sort") { 
            mouseover_txt.text = "Sort All Locked Targets (" + GlobalVars.KEY_OPTIONS_sort_targets.ToString() + ")";
        }       

        // options 
        if(btn == "scanner_options") { 
            mouseover_txt.text = "Passive Pulse Scanner Options";
        }  

        // default to sort 
        if(btn == "") { 
            // An empty name restores the default tooltip, which shows the active sort mode, for
            // example "Sort by: Distance".
            mouseover_txt.text = "Sort by: " + sort_options[sort_options_id];
        }       

        // play mouse-over GUI SFX 
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2); 

    }

    /// <summary>
    /// Clears all the targets out of the client targeting list.
    /// </summary>
    public void clearTargetingList() {
        // Does nothing without a ship or while it is warping, so locks are never cleared mid-warp.
        if(GlobalGUIVars.SHIP_gameobject && !GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_warping) { 
            // Every child of the list is destroyed, prescan rows included; updatePrescanList later
            // rebuilds those that still apply.
            foreach(Transform child in list_target_content_box.transform) {
                Destroy(child.gameObject);
            }
            // reset target invent 
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory.Clear();
            // The current target and the last clicked row are cleared too, so no script keeps a
            // reference to a destroyed row.
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = null;
            GlobalGUIVars.SHIP_last_target_btn = null;
            // reset autopilot 
            if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot) { 
                // Autopilot is switched off only if it was on, and the notice is shown only in
                // that case.
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = false; 
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = null; 
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_autopilot_off.png", "Autopilot Disabled.", "Your ship navigation no longer has the target lock information available. Autopilot has been disabled."); 
            }
            // update 
            updateTargetingList();
            // refresh icons 
            MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
            // update prescan list 
            updatePrescanList();
        }
    }

    /// <summary>
    /// toggles sort options 
    /// </summary>
    public void sortTargetingToggle() { 
        // Advances to the next sort mode and wraps: from 3 (Damage), the id becomes 4, which is >=
        // 4, so it returns to 0 (Name).
        sort_options_id++; 
        if(sort_options_id >= sort_options.Length) { 
            sort_options_id = 0;
        }
        // Announces the new mode and re-sorts at once with "click", so the rows move regardless of
        // which mode was chosen.
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("avatar_pilot.png", "Sort Target by " + sort_options[sort_options_id] + ".", "The list of targets is now being sorted by " + sort_options[sort_options_id] + ".");
        sortTargetingList("click"); 
        mouseOverButton("sort");
    }

    /// <summary>
    /// sorts the target inventory and the targeter UI 
    /// </summary>
    public void sortTargetingList(string mode) { 
        // Sorts SHIP_target_inventory with the comparer for the current mode; an unmatched label
        // leaves the list unsorted but the rows are still reordered below.
        if(sort_options[sort_options_id] == null) { 
            return; 
        }
        else if(sort_options[sort_options_id] == "Name") { 
            // List.Sort takes the method as a Comparison<GameObject>, so each comparer is called
            // with pairs from the inventory.
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory.Sort(SortByName);
        }
        else if(sort_options[sort_options_id] == "Distance") { 
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory.Sort(SortByDistance);
        }
        else if(sort_options[sort_options_id] == "Damage") { 
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory.Sort(SortByDamage);
        }
        else if(sort_options[sort_options_id] == "Type") { 
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory.Sort(SortByType);
        }


        // search and sort targeter UI objects 
        if(mode == "click" || (mode == "auto" && (sort_options[sort_options_id] == "Distance" || sort_options[sort_options_id] == "Damage"))) { 
            // search and sort targeter UI
            foreach(var gameobject in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory) { 
                
                // loop child 
                foreach(Transform child in list_target_content_box.transform) { 
                    // get prefab btn 
                    if(child.gameObject.name == "targeter") { 
                        // push to top 
                        if(child.gameObject.GetComponent<list_target_script>().TARGET_gameobject == gameobject) {
                            // Every inventory entry in turn is moved to the top, so the last entry
                            // ends highest and the rows show the inventory in reverse. Because the
                            // comparers reverse their arguments, the inventory comes out
                            // descending and the rows ascending. On a "auto" pass only Distance
                            // and Damage reorder the rows.
                            child.SetAsFirstSibling(); 
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// comparer classification: distance 
    /// </summary>
    public int SortByDistance(GameObject item_2, GameObject item_1) {
        // Parameters are named in reverse, so first is item_1 (the second argument) and the list
        // sorts by descending distance. Example: targets at 50 and 200 units end up as [200, 50]
        // in the inventory, which puts the 50-unit row on top. It returns 0 (equal) for a
        // single-target list or a null entry.
        if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory.Count > 1 && item_1 != null && item_2 != null)
        {
            // Distance is measured from the ship's current position at the moment of the call,
            // which is why the periodic auto sort reorders these rows.
            float first = Vector3.Distance(item_1.transform.position, GlobalGUIVars.SHIP_gameobject.transform.position);
            float second = Vector3.Distance(item_2.transform.position, GlobalGUIVars.SHIP_gameobject.transform.position); 
            return first.CompareTo(second);
        }
        // Equal is returned when the guard fails, leaving those two entries in whatever order
        // List.Sort produces.
        return 0;
    }

    /// <summary>
    /// comparer classification: damage 
    /// </summary>
    public int SortByDamage(GameObject item_2, GameObject item_1) {

        // A target with no matching "targeter" row keeps 0 here and sorts as the lowest value.
        float first = 0; 
        float second = 0; 

        // get child nodes and calc result 
        foreach(Transform child in list_target_content_box.transform) { 

            // find child btn 
            if(child.gameObject.name == "targeter") { 

                // compare target name 
                if(child.gameObject.GetComponent<list_target_script>().TARGET_gameobject == item_1) {
                    // Uses the value/max ratio, so 30 of 120 (0.25) and 5 of 20 (0.25) compare as
                    // equal. Because of the reversed parameters the inventory is descending, so
                    // the lowest ratio ends on top of the rows.
                    first = child.gameObject.GetComponent<list_target_script>().TARGET_pbar_value / child.gameObject.GetComponent<list_target_script>().TARGET_pbar_max_value;
                }
                // compare target name 
                if(child.gameObject.GetComponent<list_target_script>().TARGET_gameobject == item_2) {
                    second = child.gameObject.GetComponent<list_target_script>().TARGET_pbar_value / child.gameObject.GetComponent<list_target_script>().TARGET_pbar_max_value;
                }

            }
        }

        // compare damages 
        return first.CompareTo(second);
    }

    /// <summary>
    /// comparer classification: type 
    /// </summary>
    public int SortByType(GameObject item_2, GameObject item_1) {

        // Types are read from the matching rows; a target with no row keeps "" and sorts before
        // any type. It sorts descending in the inventory, so the rows read ascending.
        string first = "";
        string second = ""; 

        // get child nodes and calc result 
        foreach(Transform child in list_target_content_box.transform) { 

            // find child btn 
            if(child.gameObject.name == "targeter") { 

                // compare target name 
                if(child.gameObject.GetComponent<list_target_script>().TARGET_gameobject == item_1) {
                    first = child.gameObject.GetComponent<list_target_script>().TARGET_type;
                }
                // compare target name 
                if(child.gameObject.GetComponent<list_target_script>().TARGET_gameobject == item_2) {
                    second = child.gameObject.GetComponent<list_target_script>().TARGET_type;
                }

            }
        }

        // compare types 
        return first.CompareTo(second);
    }

    /// <summary>
    /// comparer classification: name 
    /// </summary>
    public int SortByName(GameObject item_2, GameObject item_1) {

        // Names come from the rows, not the target objects. A missing row gives "", and the
        // descending inventory order shows as A-to-Z in the rows.
        string first = "";
        string second = ""; 

        // get child nodes and calc result 
        foreach(Transform child in list_target_content_box.transform) { 

            // find child btn 
            if(child.gameObject.name == "targeter") { 

                // compare target name 
                if(child.gameObject.GetComponent<list_target_script>().TARGET_gameobject == item_1) {
                    first = child.gameObject.GetComponent<list_target_script>().TARGET_name;
                }
                // compare target name 
                if(child.gameObject.GetComponent<list_target_script>().TARGET_gameobject == item_2) {
                    second = child.gameObject.GetComponent<list_target_script>().TARGET_name;
                }

            }
        }

        // compare alphabet 
        return first.CompareTo(second);
    }

    /// <summary>
    /// Client Targeting Handler 
    /// </summary>
    public void updateTargetingList() {
        
        // target inventory 
        GameObject item = GlobalGUIVars.SHIP_gameobject; 
        // Without a ship no rows are made and SHIP_target_count is left as it was.
        if(item != null) { 
            // Counts the inventory entries; the total is written back to the ship as
            // SHIP_target_count.
            int rep = 0;

            // Rows are matched to inventory entries by object reference. Rows for objects no
            // longer in the inventory are not touched here.
            foreach(var gameobject in item.GetComponent<SHIP>().SHIP_target_inventory) { 

                // loop existing 
                bool phase_exist = false; 
                // Only rows named "targeter" are compared, so prescan rows sharing the same
                // content box are skipped.
                foreach(Transform child in list_target_content_box.transform) { 

                    // get prefab btn 
                    if(child.gameObject.name == "targeter") { 

                        // phase existing 
                        if(child.gameObject.GetComponent<list_target_script>().TARGET_gameobject == gameobject) { 
                            phase_exist = true;
                            // An existing row is moved to the top just as a new one is, so after
                            // the loop the rows read as the inventory reversed.
                            child.SetAsFirstSibling();
                            break; 
                        }

                    }
                }

                // insert new 
                if(!phase_exist) { 

                    // create child btn     
                    GameObject child = Instantiate(list_target_item); 

                    // assign to UI list content 
                    child.transform.SetParent(list_target_content_box.transform, false);

                    // serialise target attributes  
                    child.GetComponent<list_target_script>().TARGET_gameobject = gameobject;

                    // rename 
                    child.name = "targeter";

                    // sort 
                    child.transform.SetAsFirstSibling(); 

                    // ~~~ HUD indicators ~~~
                    GameObject childhud = Instantiate(list_target_hud); 
                    // Each new row gets a HUD indicator under ui_hud, which follows the target
                    // through main_camera.
                    childhud.transform.SetParent (ui_hud.transform, false);
                    // The indicator and the row hold references to each other:
                    // TARGET_btn_gameobject here and TARGET_ui_gameobject on the row.
                    childhud.GetComponent<list_target_hud_script>().TARGET_gameobject = gameobject; 
                    childhud.GetComponent<list_target_hud_script>().TARGET_camera = main_camera; 
                    childhud.GetComponent<list_target_hud_script>().TARGET_btn_gameobject = child; 


                    // link HUD indicator to btn 
                    child.GetComponent<list_target_script>().TARGET_ui_gameobject = childhud;
                }

                // inc 
                rep++;
            }

            // update ship data 
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count = rep; 

            // update prescan list data 
            updatePrescanList(); 

        }

    } 

    /// <summary>
    /// Passive scanning result update handler
    /// </summary>
    public void updatePrescanList() { 

        // destroy 
        foreach(Transform child in list_target_content_box.transform) {
            // Old prescan rows are removed by name, so rows named "targeter" survive the rebuild.
            if(child.gameObject.name == "prescan") { 
                Destroy(child.gameObject); 
            }
        }

        // update client side scan array 
        foreach(PLAYER_PRESCAN obj in GlobalVars.PLAYER_prescan) { 
            // exclude locked targets 
            bool phase_locked = false; 
            // An object already locked gets no prescan row, so it never appears twice in the list.
            foreach(var tobj in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory) { 
                if(tobj == obj.PRESCANobject) { 
                    phase_locked = true; 
                    break;
                }
            }
            // New prescan rows are added at the end of the content box, below the targeter rows,
            // which updateTargetingList keeps at the top.
            if(!phase_locked) { 
                // create child btn     
                GameObject child = Instantiate(list_prescan_item); 

                // assign to UI list content 
                child.transform.SetParent(list_target_content_box.transform, false);

                // serialise target attributes  
                child.GetComponent<list_prescan_script>().TARGET_gameobject = obj.PRESCANobject;
                // The row keeps both the scanned object and its full PLAYER_PRESCAN record.
                child.GetComponent<list_prescan_script>().TARGET_prescan = obj; 

                // rename 
                child.name = "prescan";
            }
        }

    }

    /// <summary>
    /// Triggers a local scan pulse. 
    /// </summary>
    public void pulseScan() { 
        // The pulse itself runs in SHIP; this only forwards the button press.
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().pulseScan();
    }

    /// <summary>
    /// Triggers autopilot to selected target. 
    /// </summary>
    public void autoPilotTarget() {
        // Needs both a ship and a selected row; the autopilot target is the object behind that
        // row, not the row itself.
        if(GlobalGUIVars.SHIP_gameobject != null && SELECTED_TARGET_BTN != null) { 
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = true; 
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_gameobject;
        }
    }

    /// <summary>
    /// Removes the target from the locked targets list 
    /// </summary>
    public void unlockSelectedTarget() {
        // Clearing the selection makes LateUpdate show the "no target" state and disable approach
        // and unlock from the next frame.
        SELECTED_TARGET_BTN = null;

        // reset autopilot 
        if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target == GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target) { 
            // Autopilot is stopped only when it was heading for the current SHIP_target; autopilot
            // toward any other object keeps running.
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = false; 
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = null; 
            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_autopilot_off.png", "Autopilot Disabled.", "Your ship navigation no longer has the target lock information available. Autopilot has been disabled."); 
        }

        // Only the ship's current target is cleared here; SHIP_target_inventory and its rows are
        // not changed by this method.
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = null;
    }

    /// <summary>
    /// Select options for the passive scan 
    /// </summary>
    public void openPassiveScanFilter() { 
        // Flips the filter box open or closed; while it is open, LateUpdate shows the filter icons
        // instead of the selected target.
        if(!passive_scan_filter_box.activeSelf) { 
            passive_scan_filter_box.SetActive(true); 
        }
        else { 
            passive_scan_filter_box.SetActive(false);
        }
    }
    
    /// <summary>
    /// Update the toggle's tooltip menu 
    /// </summary>
    public void tooltipFilter(string mode) { 
        // The text passed in is shown as given.
        passive_scan_filter_tooltip.text = mode;
    }

    /// <summary>
    /// Toggle client side scanner setting visitbility
    /// </summary>
    public void togglePassiveScanOption(string mode) { 
        // Filters change only while a ship exists.
        if(GlobalGUIVars.SHIP_gameobject != null) { 

            // +all 
            if(mode == "all") { 
                // "all" turns on nine filters, not bandbox or rescan. It is tested first, so
                // holding Left Ctrl has no effect with "all".
                GlobalVars.SETTING_pscan_npc = true; 
                GlobalVars.SETTING_pscan_raider = true; 
                GlobalVars.SETTING_pscan_law = true; 
                GlobalVars.SETTING_pscan_station = true; 
                GlobalVars.SETTING_pscan_warpgate = true; 
                GlobalVars.SETTING_pscan_structure = true; 
                GlobalVars.SETTING_pscan_asteroid = true; 
                GlobalVars.SETTING_pscan_junk = true; 
                GlobalVars.SETTING_pscan_crate = true; 
            }
            // -all 
            else if(mode == "none" || Input.GetKey(KeyCode.LeftControl) == true) { 
                // Holding Left Ctrl with any other mode first turns all nine off, and the single
                // toggle below still runs. For example, Ctrl with "npc" leaves only npc on.
                GlobalVars.SETTING_pscan_npc = false; 
                GlobalVars.SETTING_pscan_raider = false; 
                GlobalVars.SETTING_pscan_law = false; 
                GlobalVars.SETTING_pscan_station = false; 
                GlobalVars.SETTING_pscan_warpgate = false; 
                GlobalVars.SETTING_pscan_structure = false; 
                GlobalVars.SETTING_pscan_asteroid = false; 
                GlobalVars.SETTING_pscan_junk = false; 
                GlobalVars.SETTING_pscan_crate = false; 
            }

            // toggle individual 
            if(mode == "npc") { 
                // Each single mode flips just its own filter; these checks run after the bulk
                // branches, not instead of them.
                GlobalVars.SETTING_pscan_npc = !GlobalVars.SETTING_pscan_npc; 
            }
            if(mode == "raider") { 
                GlobalVars.SETTING_pscan_raider = !GlobalVars.SETTING_pscan_raider; 
            }
            if(mode == "law") { 
                GlobalVars.SETTING_pscan_law = !GlobalVars.SETTING_pscan_law; 
            }
            if(mode == "station") { 
                GlobalVars.SETTING_pscan_station = !GlobalVars.SETTING_pscan_station; 
            }
            if(mode == "warpgate") { 
                GlobalVars.SETTING_pscan_warpgate = !GlobalVars.SETTING_pscan_warpgate; 
            }
            if(mode == "structure") { 
                GlobalVars.SETTING_pscan_structure = !GlobalVars.SETTING_pscan_structure; 
            }
            if(mode == "asteroid") { 
                GlobalVars.SETTING_pscan_asteroid = !GlobalVars.SETTING_pscan_asteroid; 
            }
            if(mode == "junk") { 
                GlobalVars.SETTING_pscan_junk = !GlobalVars.SETTING_pscan_junk; 
            }
            if(mode == "crate") { 
                GlobalVars.SETTING_pscan_crate = !GlobalVars.SETTING_pscan_crate; 
            }
            // Bandbox and rescan are toggled only here, never by the bulk "all"/"none" branches.
            if(mode == "bandbox") { 
                GlobalVars.SETTING_pscan_bandbox = !GlobalVars.SETTING_pscan_bandbox; 
            }
            if(mode == "rescan") { 
                GlobalVars.SETTING_pscan_rescan = !GlobalVars.SETTING_pscan_rescan; 
            }
        }
    }

    /// <summary>
    /// Clicks the selected action button 
    /// </summary>
    public void doActionButton(string action) { 
        // does action 
        if(action_list_target_hud != null && SELECTED_TARGET_BTN != null && !GlobalVars.PLAYER_isdocked) { 

            // get type and invoke action callback on target hud btn 
            if(action == "DOCK" && SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_gameobject.tag == "STATION") { 
                // Needs a HUD target, a selected row and an undocked player. Each action fires
                // only when the target's tag matches it, and the call goes to the
                // list_target_hud_script on action_list_target_hud.
                action_list_target_hud.GetComponent<list_target_hud_script>().dockStationButton();
            }
            if(action == "DOCKSTRUCT" && SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_gameobject.tag == "STRUCTURE") { 
                action_list_target_hud.GetComponent<list_target_hud_script>().dockStructureButton();
            }
            if(action == "WARP" && SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_gameobject.tag == "WARPGATE") { 
                action_list_target_hud.GetComponent<list_target_hud_script>().clickWarpgateButton();
            }
            if(action == "OPEN" && SELECTED_TARGET_BTN.GetComponent<list_target_script>().TARGET_gameobject.tag == "CRATE") { 
                action_list_target_hud.GetComponent<list_target_hud_script>().clickOpenCargoButton();
            }    
            // COMM has no tag check, so it calls the dialog handler for any selected target.
            if(action == "COMM") {
                action_list_target_hud.GetComponent<list_target_hud_script>().clickOpenDialogButton();
            }
        }
    }

    /// <summary>
    /// targeter panel start drag 
    /// </summary>
    public void startDragResize() { 
        // Unity's mouse y counts up from the bottom, so subtracting from Screen.height gives the
        // distance from the top of the screen.
        mouse_start_drag = Screen.height - Input.mousePosition.y;
        rect_start_drag = box_rect.sizeDelta.y;
        fleet_rect_start_drag = fleet_box_rect.offsetMax.y;
    }

    /// <summary>
    /// targeter panel resize callback 
    /// </summary>
    public void dragResize() {
        // Reference width divided by screen width turns screen pixels into canvas units. Example:
        // a 1920 reference on a 960-pixel-wide screen gives 2, so a 50-pixel drag changes the
        // height by 100.
        float ratio = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler>().referenceResolution.x / Screen.width; 
        if(Screen.height - Input.mousePosition.y < 350) { 
            // The cursor is held between 350 pixels from the top and 250 pixels from the bottom.
            // Example: with a drag starting at 500, a cursor at 200 from the top counts as 350,
            // giving an offset of -150 pixels before scaling.
            mousePosition = (350 - mouse_start_drag) * ratio;
        } else if(Screen.height - Input.mousePosition.y > (Screen.height - 250) ) { 
            // Lower limit: on a 1080-pixel screen a cursor at 900 from the top counts as 830. With
            // the drag starting at 500, that is an offset of 330 pixels.
            mousePosition = ((Screen.height - 250) - mouse_start_drag) * ratio;
        } else { 
            // Between the limits, the offset is how far the cursor has moved since
            // startDragResize, scaled to canvas units.
            mousePosition = ((Screen.height - Input.mousePosition.y) - mouse_start_drag) * ratio;
        }

        // size 
        float newRectHeight = rect_start_drag + mousePosition; 
        // The target box grows downward by the drag offset from its height at the start of the
        // drag. Only its height changes.
        box_rect.sizeDelta = new Vector2(box_rect.sizeDelta.x, newRectHeight);  

        // fleet 
        float newFleetHeight = fleet_rect_start_drag - (box_rect.sizeDelta.y - rect_start_drag);
        // The setting is saved as "height,fleetTop", the format loadResizeSettings splits back
        // apart.
        fleet_box_rect.offsetMax = new Vector2(fleet_box_rect.offsetMax.x, newFleetHeight);

        // save settings 
        GlobalVars.GAME_OPTIONS_target_panel_resize = newRectHeight.ToString() + "," + newFleetHeight.ToString();
    }

    /// <summary>
    /// Loads the client target panel resize settings 
    /// </summary>
    public void loadResizeSettings() { 
        // "0" is taken as no saved layout, and the inspector sizes stay as they are.
        if(GlobalVars.GAME_OPTIONS_target_panel_resize != "0") {
            string[] list = GlobalVars.GAME_OPTIONS_target_panel_resize.Split(',');
            // Both values are applied only when the text holds at least two comma-separated parts;
            // anything after the second is ignored.
            if(list.Length > 1) { 
                box_rect.sizeDelta = new Vector2(box_rect.sizeDelta.x, float.Parse(list[0]));  
                fleet_box_rect.offsetMax = new Vector2(fleet_box_rect.offsetMax.x, float.Parse(list[1]));
            }
        }
    }

}
