/*
 * Drives a HUD panel for one mercenary NPC ship held in target. Every frame it reads the ship's
 * NPC_SHIP component and writes morale, loyalty and a rich-text detail block. It also colors the
 * morale bar by threshold, shows only the autotask buttons the ship is capable of, and highlights
 * the icon of its current autotask. When target is null, is not a merc, or is docking, the panel
 * deactivates its own GameObject. Button handlers go through commandMerc, which either toggles an
 * autotask string on the ship between a named task and "Disabled", focuses the camera, or opens
 * the cargo transfer panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Security.Cryptography;

using UnityEngine.Video;
using System.IO.Compression;

public class list_npc_hud_script : MonoBehaviour
{
	public GameObject MAIN_generator;
	public GameObject MAIN_camera;
	public GameObject list_fleet_item;
	public GameObject list_fleet_box;
	/// <summary>
	/// The ship this panel shows. It must carry an NPC_SHIP component, because Update and
	/// commandMerc read that component without checking it for null.
	/// </summary>
	public GameObject target;

	public Text SHIP_owner;
	
	public Text SHIP_morale;
	public Text SHIP_loyalty;

	public Text SHIP_details;

	/// <summary>
	/// Hint label that mouseOverCMDbutton fills and mouseOutCMDbutton clears.
	/// </summary>
	public Text cmd_btn_mouse_over;

	/// <summary>
	/// Fill amounts come straight from morale and loyalty, and the text shows the same values times
	/// 100 as a percent, so both are treated as fractions from 0 to 1.
	/// </summary>
	public Image pbar_loyalty;
	public Image pbar_morale;

	public RawImage img_face_1;
	public RawImage img_face_2;
	public RawImage img_ship;

	public Image MAIN_image_header;
	public Image MAIN_image_background;
	public Image MAIN_image_bar;
	
	
	/// <summary>
	/// Each icon is tinted cyan when its autotask is the ship's current one, and white otherwise.
	/// </summary>
	public Image ICON_autotask_mining;
	public Image ICON_autotask_combat;
	public Image ICON_autotask_transport;
	public Image ICON_autotask_scan;
	public Image ICON_autotask_crate;
	
	/// <summary>
	/// Shown or hidden every frame from the ship's matching capability flag.
	/// </summary>
	public GameObject BTN_autotask_mining;
	public GameObject BTN_autotask_combat;
	public GameObject BTN_autotask_transport;
	public GameObject BTN_autotask_scan;
    public GameObject BTN_autotask_crate;

    public GameObject BTN_cargo;
    public GameObject BTN_camera;
    void Start()
	{
		// Replaces any Inspector-assigned value with a scene lookup by name, so it is null if no
		// object named "MAIN_camera" exists.
		MAIN_camera = GameObject.Find("MAIN_camera");
	}
	
	
	void Update()
	{
		// The null check on target must come first so the && short-circuits before any component
		// is read. If any condition fails, the panel hides itself.
		if(target != null && target.GetComponent<NPC_SHIP>().SHIP_is_merc == true && target.GetComponent<NPC_SHIP>().SHIP_is_docking == false)
		{		
			
			{
				// Example: morale 0.8234 gives "Morale: 82.34%".
				SHIP_morale.text = "Morale: " + (target.GetComponent<NPC_SHIP>().SHIP_morale * 100f).ToString("F2") + "%";
				SHIP_loyalty.text = "Loyalty: " + (target.GetComponent<NPC_SHIP>().SHIP_loyalty * 100f).ToString("F2") + "%";
				
				// SHIP_faction_id is used directly as an index into GlobalVars.PLAYER_factions for
				// both the faction name and its score.
				string ship_details = "<color='white'>Faction: " + GlobalVars.PLAYER_factions[target.GetComponent<NPC_SHIP>().SHIP_faction_id].FACTIONname + " (" + GlobalVars.PLAYER_factions[target.GetComponent<NPC_SHIP>().SHIP_faction_id].FACTIONscore + ")</color>";
				
				ship_details += "\n<color='cyan'>Specialty: " + target.GetComponent<NPC_SHIP>().SHIP_talent + "</color>";
                ship_details += "\n<color='orange'>Level: " + target.GetComponent<NPC_SHIP>().SHIP_level + " XP(" + target.GetComponent<NPC_SHIP>().SHIP_xp.ToString("F0") + " / " + target.GetComponent<NPC_SHIP>().SHIP_next_level_xp.ToString("F0") + ") </color>";
				
				// The autotask is held as a string, and "Disabled" is the off state that
				// commandMerc writes when a task is toggled off.
				if(target.GetComponent<NPC_SHIP>().SHIP_merc_autotask == "Disabled")
				{					
					ship_details += "\n<color='grey'>Autotask Disabled</color>";
				}
				else
				{					
					ship_details += "\n<color='cyan'>" + target.GetComponent<NPC_SHIP>().SHIP_merc_autotask + "</color>";
				}
				
				ship_details += "\n\nActive Modules:\n" + target.GetComponent<NPC_SHIP>().SHIP_module_list;
				
				
				
				ship_details += "\nShield: " + target.GetComponent<NPC_SHIP>().SHIP_shield.ToString("F0") + " / " + target.GetComponent<NPC_SHIP>().SHIP_max_shield.ToString("F0");
				ship_details += "\nArmor: " + target.GetComponent<NPC_SHIP>().SHIP_armor.ToString("F0") + " / " +  target.GetComponent<NPC_SHIP>().SHIP_max_armor.ToString("F0");
				ship_details += "\nCargo: " + target.GetComponent<NPC_SHIP>().SHIP_cargo.ToString("F0") + " / " + target.GetComponent<NPC_SHIP>().SHIP_max_cargo.ToString("F0");
				ship_details += "\nEnergy: " + target.GetComponent<NPC_SHIP>().SHIP_energy.ToString("F0") + " / " + target.GetComponent<NPC_SHIP>().SHIP_max_energy.ToString("F0");
				
				ship_details += "\nMax Thrust: " + target.GetComponent<NPC_SHIP>().SHIP_max_thrust.ToString("F0");
				ship_details += "\nShield Recharge: " + target.GetComponent<NPC_SHIP>().SHIP_shield_recharge.ToString("F2");
				SHIP_details.text = ship_details;
				
				
				
				
				pbar_morale.fillAmount = target.GetComponent<NPC_SHIP>().SHIP_morale;
				pbar_loyalty.fillAmount = target.GetComponent<NPC_SHIP>().SHIP_loyalty;
				
				
				// The four checks run in order and each later match overrides the earlier one, so
				// the lowest matching threshold wins. For example, 0.6 ends cyan, 0.3 ends yellow
				// and 0.1 ends red. A morale above 1.0 matches none and keeps the previous color.
				if(target.GetComponent<NPC_SHIP>().SHIP_morale <= 1.0f)
				{
					pbar_morale.color = Color.green;
					SHIP_morale.color = Color.green;
				}
				
				if(target.GetComponent<NPC_SHIP>().SHIP_morale < 0.75f)
				{
					pbar_morale.color = Color.cyan;
					SHIP_morale.color = Color.cyan;
				}
				
				if(target.GetComponent<NPC_SHIP>().SHIP_morale < 0.5f)
				{
					pbar_morale.color = Color.yellow;
					SHIP_morale.color = Color.yellow;
				}
				
				if(target.GetComponent<NPC_SHIP>().SHIP_morale < 0.25f)
				{
					pbar_morale.color = Color.red;
					SHIP_morale.color = Color.red;
				}
				
				
				
				
				//Hide buttons for tasks that this merc is not equipped to do
				if(target.GetComponent<NPC_SHIP>().SHIP_is_mining_capable == true)
				{					
					BTN_autotask_mining.SetActive(true);
				}
				else
				{					
					BTN_autotask_mining.SetActive(false);
				}
				
				if(target.GetComponent<NPC_SHIP>().SHIP_is_combat_capable == true)
				{					
					BTN_autotask_combat.SetActive(true);
				}
				else
				{					
					BTN_autotask_combat.SetActive(false);
				}
				
				if(target.GetComponent<NPC_SHIP>().SHIP_is_transport_capable == true)
				{					
					BTN_autotask_transport.SetActive(true);
				}
				else
				{					
					BTN_autotask_transport.SetActive(false);
				}
				
				if(target.GetComponent<NPC_SHIP>().SHIP_is_scan_capable == true)
				{					
					BTN_autotask_scan.SetActive(true);
				}
				else
				{					
					BTN_autotask_scan.SetActive(false);
				}

                if (target.GetComponent<NPC_SHIP>().SHIP_is_crate_collect_capable == true)
                {
                    BTN_autotask_crate.SetActive(true);
                }
                else
                {
                    BTN_autotask_crate.SetActive(false);
                }
                
                // These task strings must match exactly the ones commandMerc assigns, or no icon
                // will highlight.
                if (target.GetComponent<NPC_SHIP>().SHIP_merc_autotask == "Auto Mining")
                {
					ICON_autotask_mining.color = Color.cyan;				
				}
				else
                {
					ICON_autotask_mining.color = Color.white;
				}

				if (target.GetComponent<NPC_SHIP>().SHIP_merc_autotask == "Auto Patrol")
				{
					ICON_autotask_combat.color = Color.cyan;
				}
				else
				{
					ICON_autotask_combat.color = Color.white;
				}
				
				
				if (target.GetComponent<NPC_SHIP>().SHIP_merc_autotask == "Auto Transport")
				{
					ICON_autotask_transport.color = Color.cyan;
				}
				else
				{
					ICON_autotask_transport.color = Color.white;
				}
				
				
				if (target.GetComponent<NPC_SHIP>().SHIP_merc_autotask == "Auto Scan")
				{
					ICON_autotask_scan.color = Color.cyan;
				}
				else
				{
					ICON_autotask_scan.color = Color.white;
				}

                if (target.GetComponent<NPC_SHIP>().SHIP_merc_autotask == "Auto Crate")
                {
                    ICON_autotask_crate.color = Color.cyan;
                }
                else
                {
                    ICON_autotask_crate.color = Color.white;
                }
            }			
		}
		else
		{
			// A deactivated object stops receiving Update calls until something activates the
			// panel again.
			this.gameObject.SetActive(false);
		}
		 
		// Each color is compared before assigning, so the Image is only written when the global UI
		// color changed. Only MAIN_image_bar is checked for null.
		if(MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
		 {
			 MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
		 }
		 
		 if(MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
		 {
			 MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
		 }
		
		if(MAIN_image_bar != null && MAIN_image_bar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
		{
			MAIN_image_bar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
	}
	
	
	/// <summary>
	/// Marks the ship as retreating to a station and has its AI re-plan immediately. Does nothing
	/// when no target is set.
	/// </summary>
	public void sendToDock()
	{
		if(target != null)
		{
			target.GetComponent<NPC_SHIP>().SHIP_is_retreating_to_station = true;
			target.GetComponent<NPC_SHIP>().thinkTaskAI();
		}
	}
	

	public void openCargo()
	{
		// Opens the transfer panel for the current target, which is passed without a null check.
		MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(target, "open");
	}
	
	
	
	/// <summary>
	/// Puts the camera back on the player ship held in GlobalGUIVars before hiding the panel.
	/// </summary>
	public void closeHudWindow()
	{		
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().resetCameraOntoShip();
		
		this.gameObject.SetActive(false);
	}
	
	
	public void mouseOverCMDbutton(string cmd)
	{		
		cmd_btn_mouse_over.text = cmd;
	}
	
	public void mouseOutCMDbutton()
	{		
		cmd_btn_mouse_over.text = "";
	}
	
	
	
	/// <summary>
	/// Single-argument overload for UI buttons. It forwards to the two-argument version with the
	/// panel's current target.
	/// </summary>
	public void commandMerc(string mode)
    {
		commandMerc(mode, target);		
	}
	
	
	/// <summary>
	/// The five task modes share one toggle: reset the AI, then, if the ship is not already on that
	/// task, set it and call thinkTaskAI; otherwise set "Disabled" and clear SHIP_target. Example:
	/// "mining" pressed twice gives "Auto Mining", then "Disabled". An unrecognised mode does
	/// nothing.
	/// </summary>
	public void commandMerc(string mode, GameObject npcship)
    {		
		//Auto Mine Command
		if(mode == "mining")
        {	
			// resetAI runs in both branches, so switching a task off also resets the ship's AI.
			npcship.GetComponent<NPC_SHIP>().resetAI();
			
			if(npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask != "Auto Mining")
            {
				npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Auto Mining";
				npcship.GetComponent<NPC_SHIP>().thinkTaskAI();
			}
			else
            {
				npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
				npcship.GetComponent<NPC_SHIP>().SHIP_target = null;
			}
		}
		
		
		
		//Auto Patrol Command
		if(mode == "patrol")
		{
			npcship.GetComponent<NPC_SHIP>().resetAI();
			
			if(npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask != "Auto Patrol")
			{
				npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Auto Patrol";
				npcship.GetComponent<NPC_SHIP>().thinkTaskAI();
			}
			else
			{
				npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
				npcship.GetComponent<NPC_SHIP>().SHIP_target = null;
			}
		}
		
		
		
		
		//Auto Transport Command
		if(mode == "transport")
        {	
			npcship.GetComponent<NPC_SHIP>().resetAI();
			
			if(npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask != "Auto Transport")
            {
				npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Auto Transport";
				npcship.GetComponent<NPC_SHIP>().thinkTaskAI();
			}
			else
            {
				npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
				npcship.GetComponent<NPC_SHIP>().SHIP_target = null;
			}		
		}
		
		
		
		//Auto Scan Command
		if(mode == "scan")
        {	
			npcship.GetComponent<NPC_SHIP>().resetAI();
			
			if(npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask != "Auto Scan")
            {
				npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Auto Scan";
				npcship.GetComponent<NPC_SHIP>().thinkTaskAI();
			}
			else
            {
				npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
				npcship.GetComponent<NPC_SHIP>().SHIP_target = null;
			}		
		}

        //Auto Crate Command
        if (mode == "crate")
        {
            npcship.GetComponent<NPC_SHIP>().resetAI();

            if (npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask != "Auto Crate")
            {
                npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Auto Crate";
                npcship.GetComponent<NPC_SHIP>().thinkTaskAI();
            }
            else
            {
                npcship.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
                npcship.GetComponent<NPC_SHIP>().SHIP_target = null;
            }
        }



        //Camera Focus Gear Command
        if (mode == "focus")
		{	
			// Looks the camera up by name at call time instead of using the MAIN_camera field.
			GameObject CameraObject = GameObject.Find("MAIN_camera");
			
			if(CameraObject != null)
			{
				if(CameraObject.GetComponent<MAIN_camera>().CAMERA_pilot_view == false)
				{
					CameraObject.GetComponent<MAIN_camera>().override_alt_view = true;
					CameraObject.GetComponent<MAIN_camera>().override_alt_view_target = npcship;
				}

			}
		}


        // Same as openCargo, but for the ship passed in rather than the panel's target.
        if (mode == "cargo")
        {
            MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(npcship, "open");
        }

    }
}
