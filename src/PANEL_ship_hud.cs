/*
 * Keeps a small HUD panel pinned over a targeted ship, NPC ship or resource, and runs a radial
 * menu of command buttons around it. Each LateUpdate projects the target through main_cam, clamps
 * the point inside the screen and calls showRadialMenu. showRadialMenu is a state machine on
 * RADIAL_mode: "reset" moves the buttons needed for the target's tag from the RADIAL_button pool
 * into RADIAL_ACTIVE, "open" grows the radius, "done" waits for a click, and "close" shrinks the
 * radius and parks the buttons. The public handlers send commands to MAIN_gui, to the player's
 * SHIP or to the target's NPC_SHIP.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// RADIAL_button must hold at least 18 entries, because showRadialMenu indexes up to 17.
/// </summary>
public class PANEL_ship_hud : MonoBehaviour {

  /// <summary>
  /// The tag of this object chooses the button set. A null target or any tag other than "SHIP",
  /// "NPC_SHIP" or "RESOURCE" hides the panel.
  /// </summary>
  public GameObject HUD_target_object;
  /// <summary>
  /// Start overwrites this from MAIN_gui, so any value set in the inspector does not last.
  /// </summary>
  public GameObject panel_stats;
  
  public Image IMG_shield;
  public Image IMG_armor;
  public Image IMG_energy;
  public Image IMG_ls;

  /// <summary>
  /// Tinted green when the matching player-ship feature is on and white when it is off. The tint is
  /// refreshed only during the "reset" step.
  /// </summary>
  public Image ICON_afterburner;
  public Image ICON_gps;
  public Image ICON_autopilot;

  /// <summary>
  /// Tinted cyan when the merc's SHIP_merc_autotask equals the matching task string, and white
  /// otherwise.
  /// </summary>
  public Image ICON_autotask_mine;
  public Image ICON_autotask_patrol;
  public Image ICON_autotask_transport;
  public Image ICON_autotask_scan;
  public Image ICON_autotask_crate;

  public Camera main_cam;
  /// <summary>
  /// Resized every layout frame so that its size follows the current radius.
  /// </summary>
  public RectTransform interior_box_rect;
  // RADIAL MENU
  public float RADIAL_dist_from_center = 0f;
  /// <summary>
  /// Added to every button angle. It is zeroed on reset, and nothing in this class sets it to
  /// anything else.
  /// </summary>
  public float RADIAL_shift = 0f;
  /// <summary>
  /// Degrees between neighbouring buttons. It is recomputed from the button count on each layout
  /// frame.
  /// </summary>
  public float RADIAL_offset = 10f;
  public float RADIAL_angle = 10f;
  /// <summary>
  /// The states are "" (idle), "reset", "open", "done" and "close". No code in this class sets
  /// "reset", so opening the menu relies on a caller assigning it.
  /// </summary>
  public string RADIAL_mode;
  /// <summary>
  /// Parent of the buttons on show. Its childCount drives the radius, the spacing and the size of
  /// the interior box.
  /// </summary>
  public GameObject RADIAL_ACTIVE;
  /// <summary>
  /// Pool of buttons. Buttons not in use stay inactive, parented under this panel.
  /// </summary>
  public GameObject[] RADIAL_button;


///////////////////////////////////////////
  public float update_timer = 0f;
///////////////////////////////////////////
  public Vector3 HUD_position = new Vector3(0f, 0f, 0f);
  private Vector3 tmp_HUD_position;

  /// <summary>
  /// Zeroing the radius makes the first opening animate out from the centre.
  /// </summary>
  private void Start() {
    RADIAL_dist_from_center = 0f;
    panel_stats = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_stats;
  }

  /// <summary>
  /// Runs after every Update, so the projection uses the positions of the camera and target after
  /// this frame's movement.
  /// </summary>
  private void LateUpdate(){
    // Deactivating does not end this call. The rest of LateUpdate still runs this frame.
    if(GlobalVars.PLAYER_isdocked==true || GlobalVars.GAME_galaxy_map_on==true || HUD_target_object==null || HUD_target_object.activeSelf==false){
      gameObject.SetActive(false);
    }

  if(HUD_target_object!=null){
    if((HUD_target_object.tag=="SHIP" || HUD_target_object.tag=="NPC_SHIP" || HUD_target_object.tag=="RESOURCE")){
     /// HUD DISPLAY
     HUD_position = main_cam.WorldToScreenPoint(HUD_target_object.transform.position);
     // WorldToScreenPoint puts the camera distance in z. Only pixel x and y are kept.
     HUD_position.z = 0;

     // clamp
     float border1 = 75f-35f*(1f - GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler);
     // Extra margin that lowers only the upper y limit. With scaler 1 on a 1080-pixel-high screen,
     // y is held within 75 to 970.
     float border2 = 35f;
     HUD_position.x = Mathf.Clamp (HUD_position.x, border1, Screen.width-border1);
     HUD_position.y = Mathf.Clamp (HUD_position.y, border1, Screen.height-border1-border2);

     // The clamped pixel position is assigned directly as this panel's position.
     transform.position = HUD_position;

     // Called once per frame, so each call moves the open or close animation forward by one step.
     showRadialMenu(HUD_target_object.tag);
    } else {
     gameObject.SetActive(false);
    }
  } else {
    gameObject.SetActive(false);
  }
 
  }


/////// SHIP COMMANDS

  public void SHIP_UI_toggleAfterBurner(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSHIPafterburner();
  }

  public void SHIP_UI_toggleShipGPS(){
    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_navigation.GetComponent<PANEL_system>().toggleGPS();
  }

  public void SHIP_UI_toggleShipAutopilot(){
    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().toggleAutopilot("");
  }

  public void SHIP_UI_allModstoTarget(){
       MAIN_gui.GO.GetComponent<MAIN_gui>().allModulesTarget();
  }

/////// NPC COMMANDS ///////

  public void NPC_SHIP_UI_openCargo(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(HUD_target_object, "open");
  }

  /// <summary>
  /// The retreat flag and the cleared autotask and follow target are set before thinkTaskAI, so the
  /// AI plans with the new state.
  /// </summary>
  public void NPC_SHIP_UI_sendToDock(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_retreating_to_station = true;
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_follow_target = null;
      HUD_target_object.GetComponent<NPC_SHIP>().thinkTaskAI();
      // notify
      PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_dock.png", HUD_target_object.GetComponent<NPC_SHIP>().SHIP_owner + " DOCK command received. ", HUD_target_object.GetComponent<NPC_SHIP>().SHIP_owner + " will now proceed to the nearest station, unless otherwise instructed.");
  }

  /// <summary>
  /// Evasive tactics, no target and the player ship as follow target put the merc back with the
  /// player.
  /// </summary>
  public void NPC_SHIP_UI_returnToFormation(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_tactics = "Evasive";
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_target = null;
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_follow_target = GlobalGUIVars.SHIP_gameobject;
      // notify
      PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_return.png", HUD_target_object.GetComponent<NPC_SHIP>().SHIP_owner + " RETURN command received. ", HUD_target_object.GetComponent<NPC_SHIP>().SHIP_owner + " will now return to formation with your ship.");
  }

  /// <summary>
  /// Copies the player's target as it is at click time. A later change of the player's target is
  /// not passed on to the merc.
  /// </summary>
  public void NPC_SHIP_UI_attackTarget(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_tactics = "Aggressive";
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target;
      HUD_target_object.GetComponent<NPC_SHIP>().SHIP_follow_target = null;
      // notify
      PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_engage.png", HUD_target_object.GetComponent<NPC_SHIP>().SHIP_owner + " ENGAGE command received. ", HUD_target_object.GetComponent<NPC_SHIP>().SHIP_owner + " will now proceed to engage the active target from the Targeting Panel.");
  }

  /// <summary>
  /// cmd goes unchanged to commandMerc, which decides which strings it acts on.
  /// </summary>
  public void NPC_SHIP_UI_autotask_cmd(string cmd){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      MAIN_gui.GO.GetComponent<MAIN_gui>().npc_hud_item.GetComponent<list_npc_hud_script>().commandMerc(cmd, HUD_target_object);
  }

  /// <summary>
  /// Sets the player's target and starts the autopilot toward it, but fires nothing.
  /// </summary>
  public void NPC_SHIP_UI_approach(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
      GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = HUD_target_object;
      GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget(HUD_target_object);
  }

  /// <summary>
  /// After the target and autopilot are set, delayedAttack fires every module 0.25 s later. Invoke
  /// finds the method by its string name, so renaming delayedAttack breaks this without a compile
  /// error.
  /// </summary>
  public void NPC_SHIP_UI_attack(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = HUD_target_object;
      GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget(HUD_target_object);
      base.Invoke("delayedAttack", 0.25f);
  }

  /// <summary>
  /// Same sequence as NPC_SHIP_UI_attack, used for mining a resource.
  /// </summary>
  public void RESOURCE_mine_attack(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = HUD_target_object;
      GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget(HUD_target_object);
      base.Invoke("delayedAttack", 0.25f);
  }

  /// <summary>
  /// Runs through Invoke, so it aims the modules at whatever SHIP_target holds when it fires.
  /// </summary>
  public void delayedAttack(){
       MAIN_gui.GO.GetComponent<MAIN_gui>().allModulesTarget();
  }

  /// <summary>
  /// Closes every targeting-list entry named "targeter" whose TARGET_gameobject is this HUD's
  /// target.
  /// </summary>
  public void NPC_SHIP_UI_unlock(){
      MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
      foreach (Transform child in  MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_target.GetComponent<PANEL_targeting>().list_target_content_box.transform) {
          if(child != null && child.name=="targeter"){
            if(child.GetComponent<list_target_script>().TARGET_gameobject!=null && child.GetComponent<list_target_script>().TARGET_gameobject==HUD_target_object){
              child.GetComponent<list_target_script>().clickCloseButton();
            }
          }
      }
  }


// RADIAL MENU

public void showRadialMenu(string obj_type){
    // Idle state: the layout, animation and click check are all skipped.
    if(RADIAL_mode==""){ return; }
        // Open button
        if(RADIAL_mode=="reset"){

            // Collapsing first lets the new button set animate outward from the centre.
            RADIAL_dist_from_center = 0f;
            RADIAL_shift = 0f;

            // remove existing radial buttons
            List <Transform> children_list = new List<Transform>();
            // The children are copied into a list first, because reparenting them while
            // enumerating RADIAL_ACTIVE.transform would change that enumeration.
            foreach(Transform child in RADIAL_ACTIVE.transform){
                children_list.Add(child);
            }
            foreach(var child2 in children_list) {
                // Parked under this panel and hidden, ready to be reused later.
                child2.SetParent(transform);
                child2.gameObject.SetActive(false);
            }

            // The player ship gets buttons 0, 1, 2 and 13.
            if(obj_type=="SHIP"){
                // Set ship commands
                       RADIAL_button[0].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[0].SetActive(true);
                       // An index past the end moves the button last, so the order in which
                       // buttons are added is their order around the circle.
                       RADIAL_button[0].transform.SetSiblingIndex(100);
                       RADIAL_button[1].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[1].SetActive(true);
                       RADIAL_button[1].transform.SetSiblingIndex(100);
                       RADIAL_button[2].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[2].SetActive(true);
                       RADIAL_button[2].transform.SetSiblingIndex(100);
                       RADIAL_button[13].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[13].SetActive(true);
                       RADIAL_button[13].transform.SetSiblingIndex(100);
                       // check if active
                       if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_afterburner==true){
                           ICON_afterburner.color = Color.green;
                       } else {
                           ICON_afterburner.color = Color.white;
                       }
                       if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on==true){
                           ICON_gps.color = Color.green;
                       } else {
                           ICON_gps.color = Color.white;
                       }
                       if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot==true){
                           ICON_autopilot.color = Color.green;
                       } else {
                           ICON_autopilot.color = Color.white;
                       }
            }

            // A merc always gets buttons 3 to 7. Buttons 8 to 12 are added one by one, each only
            // when its capability flag is true.
            if(obj_type=="NPC_SHIP" && HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_merc==true){

                       RADIAL_button[3].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[3].SetActive(true);
                       RADIAL_button[3].transform.SetSiblingIndex(100);
                       RADIAL_button[4].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[4].SetActive(true);
                       RADIAL_button[4].transform.SetSiblingIndex(100);
                       RADIAL_button[5].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[5].SetActive(true);
                       RADIAL_button[5].transform.SetSiblingIndex(100);
                       RADIAL_button[6].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[6].SetActive(true);
                       RADIAL_button[6].transform.SetSiblingIndex(100);
                       RADIAL_button[7].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[7].SetActive(true);
                       RADIAL_button[7].transform.SetSiblingIndex(100);
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_mining_capable==true){
                       RADIAL_button[8].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[8].SetActive(true);
                       RADIAL_button[8].transform.SetSiblingIndex(100);
                       }
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_combat_capable==true){
                       RADIAL_button[9].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[9].SetActive(true);
                       RADIAL_button[9].transform.SetSiblingIndex(100);
                       }
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_transport_capable==true){
                       RADIAL_button[10].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[10].SetActive(true);
                       RADIAL_button[10].transform.SetSiblingIndex(100);
                       }
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_scan_capable==true){
                       RADIAL_button[11].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[11].SetActive(true);
                       RADIAL_button[11].transform.SetSiblingIndex(100);
                       }
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_crate_collect_capable==true){
                       RADIAL_button[12].transform.SetParent(RADIAL_ACTIVE.transform);
                       RADIAL_button[12].SetActive(true);
                       RADIAL_button[12].transform.SetSiblingIndex(100);
                       }

                       // check if active
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_merc==true){
                       // Exact, case-sensitive matches. A value such as "Disabled" leaves all five
                       // icons white.
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask=="Auto Mining"){
                           ICON_autotask_mine.color = Color.cyan;
                       } else {
                           ICON_autotask_mine.color = Color.white;
                       }
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask=="Auto Patrol"){
                           ICON_autotask_patrol.color = Color.cyan;
                       } else {
                           ICON_autotask_patrol.color = Color.white;
                       }
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask=="Auto Transport"){
                           ICON_autotask_transport.color = Color.cyan;
                       } else {
                           ICON_autotask_transport.color = Color.white;
                       }
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask=="Auto Scan"){
                           ICON_autotask_scan.color = Color.cyan;
                       } else {
                           ICON_autotask_scan.color = Color.white;
                       }
                       if(HUD_target_object.GetComponent<NPC_SHIP>().SHIP_merc_autotask=="Auto Crate"){
                           ICON_autotask_crate.color = Color.cyan;
                       } else {
                           ICON_autotask_crate.color = Color.white;
                       }
                       }
            }

            // A non-merc NPC gets buttons 7, 15 and 16 and is laid out from 270 degrees.
            if(obj_type=="NPC_SHIP" && HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_merc==false){
               RADIAL_button[7].transform.SetParent(RADIAL_ACTIVE.transform);
               RADIAL_button[7].SetActive(true);
               RADIAL_button[7].transform.SetSiblingIndex(100);

               RADIAL_button[15].transform.SetParent(RADIAL_ACTIVE.transform);
               RADIAL_button[15].SetActive(true);
               RADIAL_button[15].transform.SetSiblingIndex(100);
               RADIAL_button[16].transform.SetParent(RADIAL_ACTIVE.transform);
               RADIAL_button[16].SetActive(true);
               RADIAL_button[16].transform.SetSiblingIndex(100);
            }

            // A resource gets buttons 7, 17 and 16, in that order around the circle.
            if(obj_type=="RESOURCE"){
               RADIAL_button[7].transform.SetParent(RADIAL_ACTIVE.transform);
               RADIAL_button[7].SetActive(true);
               RADIAL_button[7].transform.SetSiblingIndex(100);

               RADIAL_button[17].transform.SetParent(RADIAL_ACTIVE.transform);
               RADIAL_button[17].SetActive(true);
               RADIAL_button[17].transform.SetSiblingIndex(100);

               RADIAL_button[16].transform.SetParent(RADIAL_ACTIVE.transform);
               RADIAL_button[16].SetActive(true);
               RADIAL_button[16].transform.SetSiblingIndex(100);
            }

            // The same call goes on to begin animating the new set.
            RADIAL_mode = "open";
        }

      // RADIUS
      float my_radius = 60f + RADIAL_ACTIVE.transform.childCount*7f;
      // ANIMATION
      if(RADIAL_mode=="open"){
        // Each frame closes the remaining gap by dividing it by 1.61. From 0 toward 88 the radius
        // goes 54.66, 75.37, 83.21, 86.19, 87.31, 87.74, then snaps to 88 and enters "done" on the
        // seventh frame.
        if(RADIAL_dist_from_center>my_radius-0.5f){
          RADIAL_dist_from_center = my_radius;
          RADIAL_mode = "done";
        } else {
          RADIAL_dist_from_center += (my_radius-RADIAL_dist_from_center)/1.61f;
        }
      }
      // CLOSE
      if(RADIAL_mode=="close"){
        // Each frame divides the radius by 1.618. From 88 it takes 11 divisions to fall under 0.5,
        // then the next frame snaps it to 0.
        if(RADIAL_dist_from_center<0.5f){
          RADIAL_dist_from_center = 0f;
          // Clearing the mode makes later calls return at once. The buttons are then parked and
          // the panel is deactivated.
          RADIAL_mode = "";
          // reset com buttons
          List <Transform> children_list = new List<Transform>();
          foreach(Transform child in RADIAL_ACTIVE.transform){
              children_list.Add(child);
          }
          foreach(var child2 in children_list) {
              child2.SetParent(transform);
              child2.gameObject.SetActive(false);
          }
          gameObject.SetActive(false);
        } else {
          RADIAL_dist_from_center = RADIAL_dist_from_center/1.618f;
        }
      }
      // update
      if(RADIAL_ACTIVE.transform.childCount>0){
        // The layout is recomputed on every "open" or "close" frame. In "done" the positions stay
        // frozen and only a left-button press is watched; any press, on a button or not, calls
        // delayedClose 0.25 s later.
        if(RADIAL_mode!="done"){
          // Spacing narrows as buttons are added. 4 buttons give 21 + 40 − 16.6 = 44.4 degrees,
          // and 8 give 27.8.
          RADIAL_offset = 21 + (40 - RADIAL_ACTIVE.transform.childCount*4.15f);
          RADIAL_angle = 0f;
          // Angles run counterclockwise from +x, so 90 puts the first button straight up. Non-merc
          // NPCs and resources start at 270, straight down.
          float start_pos = 90f;
          if(obj_type=="NPC_SHIP" && HUD_target_object.GetComponent<NPC_SHIP>().SHIP_is_merc==false){
                    start_pos = 270f;
          }
          if(obj_type=="RESOURCE"){
                    start_pos = 270f;
          }
          foreach (Transform child in RADIAL_ACTIVE.transform) {
             // A unit vector at this button's angle, scaled below by the current radius.
             Vector3 newPos = new Vector3(Mathf.Cos((RADIAL_angle+start_pos+RADIAL_shift)*Mathf.Deg2Rad), Mathf.Sin((RADIAL_angle+start_pos+RADIAL_shift)*Mathf.Deg2Rad), 0f );
             RectTransform child_R = child.GetComponent<RectTransform>();
             child.localPosition = newPos * RADIAL_dist_from_center;
             // Centring the anchors and pivot makes localPosition measure from the parent's
             // centre.
             child_R.anchorMax = child_R.anchorMin = child_R.pivot = new Vector2(0.5f, 0.5f);
             // alpha
             Color tmp_clr = child.GetComponent<Image>().color;
             Color tmp_clr2 = child.Find("Icon").gameObject.GetComponent<Image>().color;
             Color tmp_clr3 = child.Find("Line/Image").gameObject.GetComponent<Image>().color;
             // Opacity is radius / my_radius, so buttons fade in while opening and fade out while
             // closing. The line uses half of that value.
             child.GetComponent<Image>().color = new Color(tmp_clr.r, tmp_clr.g, tmp_clr.b, RADIAL_dist_from_center/my_radius);
             child.Find("Icon").gameObject.GetComponent<Image>().color = new Color(tmp_clr2.r, tmp_clr2.g, tmp_clr2.b, RADIAL_dist_from_center/my_radius);
             child.Find("Line/Image").gameObject.GetComponent<Image>().color = new Color(tmp_clr3.r, tmp_clr3.g, tmp_clr3.b, RADIAL_dist_from_center/my_radius/2);

             // Advanced before the line rotation is set, which is why the next line subtracts
             // RADIAL_offset.
             RADIAL_angle += RADIAL_offset;
             // rotate to point in (+90)
             child.Find("Line").rotation = Quaternion.Euler(0f, 0f, RADIAL_angle+RADIAL_shift-RADIAL_offset-(90f-start_pos) );
          }
          // resize box
          float finaldist = my_radius + RADIAL_ACTIVE.transform.childCount*7.1f - RADIAL_ACTIVE.transform.childCount -40f;
          // Scaled by how far the menu is open, so the box grows and shrinks with the buttons.
          finaldist = RADIAL_dist_from_center/my_radius*finaldist;
          interior_box_rect.sizeDelta = new Vector2(finaldist, finaldist);
        } else {
          // MOUSE OUTSIDE TO RESET/CLOSE
          if(RADIAL_mode=="done" && Input.GetMouseButtonDown(0)){
                  /// JUST CLOSE:
                  Invoke("delayedClose", 0.25f);
          }
        }
      }

}

/// <summary>
/// Setting "close" makes the next showRadialMenu call start shrinking the menu.
/// </summary>
public void delayedClose(){
  RADIAL_mode = "close";
}

}
