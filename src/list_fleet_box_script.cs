/*
 * A fleet panel row bound to one NPC ship. Each frame it mirrors that ship's NPC_SHIP state into
 * bars, icons and a selection marker, and it destroys itself once the ship object is gone. Button
 * handlers write orders back into the same component, including selection, tactics, autotask mode,
 * targets, retreat and undocking, and some re-run thinkTaskAI so the ship reacts at once.
 * SHIP_gameobject must be assigned before any handler runs, since only Update and toggleAutotask
 * check it for null. loadIcon must be called separately to fill the ship and face images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System;

public class list_fleet_box_script : MonoBehaviour
{
    public Text var_name;
    public Text var_owner;
    public Text var_details;
    public Text var_level;
    public Text var_morale;
    public Text var_loyalty;

    public Image pbar_hp;
    public Image pbar_xp;
    public Image pbar_energy;
    public Image img_autotask_1;
    public Image img_autotask_2;

    /// <summary>
    /// The ship this row reflects and commands; every read and order below goes through its
    /// NPC_SHIP component.
    /// </summary>
    public GameObject SHIP_gameobject;
    public string SHIP_icon_filename;
    public string SHIP_icon_face_1;
    public string SHIP_icon_face_2;
    public RawImage SHIP_img_icon;
    public RawImage SHIP_img_face_1;
	public RawImage SHIP_img_face_2;
    public Image SHIP_img_state;

    public Image SHIP_tactics_icon;

    public GameObject list_fleet_content_box;
    public GameObject btn_attack;

    /// <summary>
    /// Fleet entry whose FLEETselected flag Update keeps in step with the ship's
    /// SHIP_is_selected_merc every frame.
    /// </summary>
    public PLAYER_FLEET SHIP_merc;
    public GameObject SHIP_selected;
    public bool SHIP_is_selected;

    public GameObject commands_box;

    public Image MAIN_image_bg;
    public Image MAIN_image_bg_2;
    public Image MAIN_image_bg_3;
    public Image MAIN_image_bg_4;

    void Start()
    {
    }

    void Update()
    {
        // Unity's overloaded null check is also true for a destroyed ship, so a ship removed from
        // the scene reaches the Destroy branch and takes this row with it.
        if(SHIP_gameobject != null)
        {
            // Background tints are re-applied from the global UI colors every frame, so a color
            // option change shows without rebuilding the row.
            if(MAIN_image_bg_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
                MAIN_image_bg_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
            }
            if(MAIN_image_bg_3.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
                MAIN_image_bg_3.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
            }

            if(MAIN_image_bg_4.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) {
                MAIN_image_bg_4.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
            }

            // The first autotask image is visible for any autotask value except exactly Disabled.
            if(SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask == "Disabled")
            {
                img_autotask_1.gameObject.SetActive(false);
            }
            else
            {
                img_autotask_1.gameObject.SetActive(true);
            }

            // Ship Details
            float healthbar = (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_shield + SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_armor) / (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_max_shield + SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_max_armor);
            float xpbar = (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_xp) / (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_next_level_xp);
            float energybar = (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_energy) / (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_max_energy);
            var_level.text = SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_level.ToString();

            pbar_hp.fillAmount = healthbar;
            pbar_xp.fillAmount = xpbar;
            pbar_energy.fillAmount = energybar;
            // Selection lives on the ship, so a change made elsewhere, such as the deselect loop
            // in clickShipItemButton, shows here on the next frame.
            if(SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc == true)
            {
                SHIP_merc.FLEETselected = true;
                SHIP_selected.SetActive(true);
            }
            else
            {
                SHIP_merc.FLEETselected = false;
                SHIP_selected.SetActive(false);
            }

            // Update Tactics
            if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_tactics == "Neutral")
            {
                SHIP_tactics_icon.color = Color.green;
            }
            else if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_tactics == "Aggressive")
            {
                SHIP_tactics_icon.color = Color.red;
            }
            else
            {
                SHIP_tactics_icon.color = Color.yellow;
            }

            // Update the Q-Task
            if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask != "Disabled")
            {
                if (img_autotask_2.color == Color.white)
                {
                    img_autotask_2.color = Color.cyan;
                }
            }
            else
            {
                if (img_autotask_2.color == Color.cyan)
                {
                    img_autotask_2.color = Color.white;
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    
    /// <summary>
    /// Reads the ship icon from the current save's ships folder and both faces from the npc faces
    /// folder, each into a new texture. An image whose file is missing keeps its previous texture.
    /// </summary>
    public void loadIcon()
    {
        // Load Ship Icon Item
        string path = (Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + SHIP_icon_filename);
        Texture2D iconTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
        Texture2D iconTexture2;
        Texture2D iconTexture3;
        if (File.Exists(path))
        {
            var fileData = File.ReadAllBytes(path);
            iconTexture.LoadImage(fileData);
            SHIP_img_icon.texture = (Texture)iconTexture;
        }

        // Load Ship Icon Item
        path = (Application.dataPath + "/MOD/scripting/npcs/faces/" + SHIP_icon_face_1);
        iconTexture2 = new Texture2D(2, 2, TextureFormat.RGB24, false);
        if (File.Exists(path))
        {
            var fileData = File.ReadAllBytes(path);
            iconTexture2.LoadImage(fileData);
            SHIP_img_face_1.texture = (Texture)iconTexture2;
        }

        // Load Ship Icon Item
        path = (Application.dataPath + "/MOD/scripting/npcs/faces/" + SHIP_icon_face_2);
        iconTexture3 = new Texture2D(2, 2, TextureFormat.RGB24, false);
        if (File.Exists(path))
        {
            var fileData = File.ReadAllBytes(path);
            iconTexture3.LoadImage(fileData);
            SHIP_img_face_2.texture = (Texture)iconTexture3;
        }
    }

    public void clickShipItemButton()
    {
        // Load Editor Box
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(10);
        // Only a ship whose merc status is exactly Active opens the HUD or changes selection; for
        // any other status the click only plays the sound.
        if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_status == "Active")
        {
            // The shared NPC HUD panel is pointed at this row and ship and copies the textures
            // this row already shows, so images appear there only if loadIcon has run.
            var z = PANEL_fleet.GO.GetComponent<PANEL_fleet>().panel_npc_hud;
            z.SetActive(true);
            z.GetComponent<list_npc_hud_script>().list_fleet_item = gameObject;
            z.GetComponent<list_npc_hud_script>().target = SHIP_gameobject;

            z.GetComponent<list_npc_hud_script>().img_face_1.texture = SHIP_img_face_1.texture;
            z.GetComponent<list_npc_hud_script>().img_face_2.texture = SHIP_img_face_2.texture;
            z.GetComponent<list_npc_hud_script>().img_ship.texture = SHIP_img_icon.texture;
            z.GetComponent<list_npc_hud_script>().SHIP_owner.text = SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_owner;

            // A plain click first clears the selection flag on every fleet ship; holding left
            // Control or left Shift skips the clear and keeps other ships selected.
            if (!Input.GetKey(KeyCode.LeftControl))
            {
                if (!Input.GetKey(KeyCode.LeftShift))
                {
                    foreach (PLAYER_FLEET fleet in GlobalVars.PLAYER_fleet)
                    {
                        fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc = false;
                    }
                }
            }

            // The toggle runs after the clear, so if this ship is in the fleet list, a plain click
            // on it when already selected leaves it selected, while a modified click deselects it.
            SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc = !SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc;
            SHIP_selected.SetActive(SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc);

            // Create Ring selector around ship
            if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc == true)
            {
                // Ship's Selection Ring
                GameObject selectRing = UnityEngine.Object.Instantiate(GlobalPrefabs.ITEMPF[8], SHIP_gameobject.transform.position, Quaternion.identity) as GameObject;
                // The ring is spawned at the ship's position only when this click turned selection
                // on, and it is destroyed after one second.
                UnityEngine.Object.Destroy(selectRing, 1);
            }
        }
    }

    /// <summary>
    /// Nothing happens if no object named MAIN_camera exists or if pilot view is active; otherwise
    /// the camera's alternate view override is set to follow this ship.
    /// </summary>
    public void focusCamera()
    {
        var cam = GameObject.Find("MAIN_camera");
        if (cam != null)
        {
            if (cam.GetComponent<MAIN_camera>().CAMERA_pilot_view != true)
            {
                cam.GetComponent<MAIN_camera>().override_alt_view = true;
                cam.GetComponent<MAIN_camera>().override_alt_view_target = SHIP_gameobject;
            }
        }
    }

    public void mouseRollOver()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
    }

    /// <summary>
    /// The fleet panel is looked up by name on each hover; rollout sends an empty string to clear
    /// the message.
    /// </summary>
    public void actionBtnRollover(string msg)
    {
        var widget = GameObject.Find("panel_SHIP_FLEET");
        widget.GetComponent<PANEL_fleet>().mouseOverButton(msg);
    }

    public void actionBtnRollout()
    {
        var widget = GameObject.Find("panel_SHIP_FLEET");
        widget.GetComponent<PANEL_fleet>().mouseOverButton("");
    }

    public void mouseRollOut()
    {
        
    }

    public void mouseScroll()
    {
        Vector2 updatedPos = list_fleet_content_box.transform.position;
        // Same wheel-to-offset math as the journal list scroll: negated, scaled by 100 and
        // sensitivity, with z always set to 1.
        float scrollspeed = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100);
        list_fleet_content_box.transform.position = new Vector3(updatedPos.x, (updatedPos.y + scrollspeed), 1f);
    }

    public void openCargo()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(SHIP_gameobject, "open");
    }

    /// <summary>
    /// Clears autotask and sets the retreat flag, then calls thinkTaskAI so the ship re-evaluates
    /// with that flag immediately, and posts a notice built from the owner and name texts.
    /// </summary>
    public void sendToDock() {
        SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
        SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_retreating_to_station = true;
        SHIP_gameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_dock.png", var_owner.text + " DOCK command received. ", var_name.text + " will now proceed to the nearest station, unless otherwise instructed.");
    }

    /// <summary>
    /// Forces Aggressive tactics, copies the player ship's current target and drops any follow
    /// target. If the player has no target, the merc's target is set to that same null. Unlike
    /// sendToDock, thinkTaskAI is not called here.
    /// </summary>
    public void attackTarget() {
        SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
        toggleTactics("Aggressive");
        SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target;
        SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_follow_target = null;
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_engage.png", var_owner.text + " ENGAGE command received. ", var_name.text + " will now proceed to engage the active target from the Targeting Panel.");
    }

    /// <summary>
    /// The counterpart of attackTarget: it clears the target, forces Evasive tactics and sets the
    /// player's ship as the follow target.
    /// </summary>
    public void returnToShip() {
        SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
        toggleTactics("Evasive");
        SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_target = null;
        SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_follow_target = GlobalGUIVars.SHIP_gameobject;
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_return.png", var_owner.text + " RETURN command received. ", var_name.text + " will now return to formation with your ship.");
    }

    /// <summary>
    /// A non-empty mode is stored as given. An empty string cycles Evasive to Neutral to
    /// Aggressive, and any other current value, including Aggressive, goes back to Evasive.
    /// </summary>
    public void toggleTactics(string mode) {
        string modeCurrent = SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_tactics;
        if (mode != "") {
            SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_tactics = mode;
            return;
        }

        if (modeCurrent == "Evasive") {
            SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Neutral";
        }
        else if (modeCurrent == "Neutral") {
            SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Aggressive";
        }
        else {
            SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Evasive";
        }
    }

    public void toggleCommands() {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(10);
        if(commands_box.activeSelf == true) {
            commands_box.SetActive(false);
        }
        else {
            commands_box.SetActive(true);
        }
    }

    /// <summary>
    /// Steps to the next mode in the list, wrapping from Auto Crate to Disabled, then falls through
    /// the capability checks, where a mode the ship can't do passes on to the next. For example, a
    /// ship that can only scan goes from Disabled past Mining, Patrol and Transport straight to
    /// Auto Scan. A current mode not in the list is left unchanged and matches no check.
    /// </summary>
    public void toggleAutotask() {
        if(SHIP_gameobject != null) {
            string autotask_mode = SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask;
            string[] autotask_modes = {"Disabled", "Auto Mining", "Auto Patrol", "Auto Transport", "Auto Scan", "Auto Crate"};
            // resetAI runs on every press before the new mode is chosen, even when the final mode
            // ends up the same as before.
            SHIP_gameobject.GetComponent<NPC_SHIP>().resetAI();
            for(int i = 0; i < autotask_modes.Length; i++) {
                if(autotask_mode == autotask_modes[i]) {
                    if(i == autotask_modes.Length - 1) {
                        autotask_mode = autotask_modes[0];
                        break;
                    }
                    else {
                        autotask_mode = autotask_modes[i + 1];
                        break;
                    }
                }
            }

            if(autotask_mode == "Auto Mining") {
                if(SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_mining_capable == true) {
                    SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = autotask_mode;
                    SHIP_gameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
                }
                else {
                    autotask_mode = autotask_modes[2];
                }
            }

            if (autotask_mode == "Auto Patrol")
            {
                if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_combat_capable == true)
                {
                    SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = autotask_mode;
                    SHIP_gameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
                }
                else
                {
                    autotask_mode = autotask_modes[3];
                }
            }

            if (autotask_mode == "Auto Transport")
            {
                if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_transport_capable == true)
                {
                    SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = autotask_mode;
                    SHIP_gameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
                }
                else
                {
                    autotask_mode = autotask_modes[4];
                }
            }

            if (autotask_mode == "Auto Scan")
            {
                if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_scan_capable == true)
                {
                    SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = autotask_mode;
                    SHIP_gameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
                }
                else
                {
                    autotask_mode = autotask_modes[5];
                }
            }

            // The checks run once, top to bottom, so falling through never revisits earlier modes;
            // a ship that can't collect crates wraps to Disabled here.
            if (autotask_mode == "Auto Crate")
            {
                if (SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_is_crate_collect_capable == true)
                {
                    SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = autotask_mode;
                    SHIP_gameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
                }
                else
                {
                    autotask_mode = autotask_modes[0];
                }
            }

            // Disabled clears the target but, unlike the other modes, does not call thinkTaskAI.
            if (autotask_mode == "Disabled")
            {
                SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
                SHIP_gameobject.GetComponent<NPC_SHIP>().SHIP_target = null;
            }
        }
    }

    /// <summary>
    /// Delegates fully to the ship's own undockFromStation, with no status check on this side.
    /// </summary>
    public void undockShipFromStation()
	{
		SHIP_gameobject.GetComponent<NPC_SHIP>().undockFromStation();
	}
}
