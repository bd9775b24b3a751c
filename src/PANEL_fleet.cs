/*
 * Drives a Unity panel that shows either the player's mercenary fleet or the ship's drones in one
 * shared scrollbox, and sends commands to them. Start stores the panel in the static GO and builds
 * the fleet list half a second later. showFleetList and showDroneList switch which option group
 * and highlight are visible, then rebuild the scrollbox rows. Merc commands walk
 * GlobalVars.PLAYER_fleet directly and change fields on each NPC_SHIP. Drone commands walk the
 * current scrollbox rows instead, so they act only on drones that have a row and expect every row
 * to carry a list_drone_box_item. LateUpdate refreshes counters and hotkeys each frame, but only
 * while the player ship exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PANEL_fleet : MonoBehaviour
{

/// <summary>
/// Static handle to this panel's GameObject, set in Start so other scripts can reach the panel
/// without a direct reference.
/// </summary>
public static GameObject GO;
public GameObject fleet_options;
public GameObject drone_options;
public GameObject fleet_highlight;
public GameObject drone_highlight;

public GameObject drone_mouse_over_item;
public GameObject list_fleet_item;
public GameObject list_drone_item;
public GameObject fleet_scrollbox;
/// <summary>
/// Indexed by formation: 0 Broad, 1 Delta, 2 Wall, 3 Capital. showFleetList and toggleFormation
/// both rely on this order.
/// </summary>
public Sprite[] formation_icons;

public RawImage formation_icon;
public Text mouseover_txt;
public Text formation_distance_txt;
public Text var_payroll_info;

public GameObject lock_formation_speed_btn;

public float slowest_ship_thrust;
/// <summary>
/// Computed only in showFleetList. LateUpdate and mouseOverButton show the last computed value
/// until the fleet list is rebuilt.
/// </summary>
public float payroll_total;

public Text merc_count;
public Text drone_count;

public GameObject panel_npc_hud;

// Start is called before the first frame update
void Start()
{
	GO = this.gameObject;	
	// The delay runs the first rebuild half a second after Start.
	Invoke ("loadFleetList", 0.5f);
}

/// <summary>
/// Everything here depends on the player ship, so the whole body is skipped while
/// GlobalGUIVars.SHIP_gameobject is null.
/// </summary>
void LateUpdate()
{
	if (GlobalGUIVars.SHIP_gameobject != null)
	{
		formation_distance_txt.text = GlobalVars.PLAYER_FLEET_formation_distance.ToString("F0");
		
		if (GlobalVars.PLAYER_lock_formation_speed)
		{
			// Green tint marks the speed lock as on. The else branch resets the button to white.
			lock_formation_speed_btn.GetComponent<Image>().color = new Color (0.25f, 1f, 0.25f, 1f);
		}else
		{
			lock_formation_speed_btn.GetComponent<Image>().color = new Color (1f, 1f, 1f, 1f);
		}
		
		var_payroll_info.text = "Payroll: " + payroll_total.ToString("F0");
		
		// Counts every fleet entry, whatever its status, against the pilot cap.
		merc_count.text = GlobalVars.PLAYER_fleet.Count.ToString() + "/" + GlobalVars.PLAYER_FLEET_max_pilots.ToString();
		drone_count.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory.Count.ToString() + "/" + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_drones.ToString();
		
	// Ctrl plus the launch or dock key acts on every drone row in the scrollbox, only while the
	// panel is showing the drone list.
	if (drone_options.activeSelf && Input.GetKeyDown(GlobalVars.KEY_OPTIONS_drones_launch) && Input.GetKey(KeyCode.LeftControl))
	{
		launchAllDockedDrones();
	}
	if (drone_options.activeSelf && Input.GetKeyDown(GlobalVars.KEY_OPTIONS_drones_dock) && Input.GetKey(KeyCode.LeftControl))
	{
		dockAllLaunchedDrones();
	}

	}//GlobalGUIVars.SHIP_gameobject
}

	
public void loadFleetList()
{
	showFleetList();
}

/// <summary>
/// Rebuilds the scrollbox with one row for each merc whose object exists and whose status is
/// "Active", and recomputes payroll_total from those rows. Destroy takes effect at the end of the
/// frame, so the old rows stay children of the scrollbox until then.
/// </summary>
public void showFleetList()
{
	fleet_options.SetActive (true);
	fleet_highlight.SetActive (true);
	drone_options.SetActive (false);
	drone_highlight.SetActive (false);
	
        foreach (Transform child in fleet_scrollbox.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
		
		 // Reset before summing so repeated rebuilds don't add onto the previous total.
		 payroll_total = 0f;
		
	foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet)
	{
		if (pf.FLEETgameobject != null)
		if (pf.FLEETstatus == "Active")
		{
			GameObject list_fleet_box_item = (GameObject)Instantiate(list_fleet_item);
			list_fleet_box_item.transform.SetParent(fleet_scrollbox.transform, false);
				
			list_fleet_box_item.GetComponent<list_fleet_box_script>().var_level.text = pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_level.ToString();
			list_fleet_box_item.GetComponent<list_fleet_box_script>().var_owner.text = pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_owner; 
			list_fleet_box_item.GetComponent<list_fleet_box_script>().var_name.text  = pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_name;
			list_fleet_box_item.GetComponent<list_fleet_box_script>().var_details.text = pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_type; 
			
			list_fleet_box_item.GetComponent<list_fleet_box_script>().SHIP_gameobject = pf.FLEETgameobject;
			list_fleet_box_item.GetComponent<list_fleet_box_script>().SHIP_icon_filename = pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_icon_filename;
			
			list_fleet_box_item.GetComponent<list_fleet_box_script>().SHIP_icon_face_1 = pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_pilot_face_1;
			list_fleet_box_item.GetComponent<list_fleet_box_script>().SHIP_icon_face_2 = pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_pilot_face_2;
			
			list_fleet_box_item.GetComponent<list_fleet_box_script>().SHIP_merc = pf;
			
			// Each row gets the scrollbox so its own script can reach the list it sits in.
			list_fleet_box_item.GetComponent<list_fleet_box_script>().list_fleet_content_box = fleet_scrollbox;
			
			list_fleet_box_item.GetComponent<list_fleet_box_script>().loadIcon();
			
			// Only these three stances set a colour. Any other value keeps the prefab's colour.
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics == "Evasive") list_fleet_box_item.GetComponent<list_fleet_box_script>().SHIP_tactics_icon.GetComponent<Image>().color = Color.yellow;
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics == "Neutral") list_fleet_box_item.GetComponent<list_fleet_box_script>().SHIP_tactics_icon.GetComponent<Image>().color = Color.green;
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics == "Aggressive") list_fleet_box_item.GetComponent<list_fleet_box_script>().SHIP_tactics_icon.GetComponent<Image>().color = Color.red;
			
			payroll_total += pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_payroll;
		}
	}
	
	// Discount first, then the sandbox rate. Example: payrolls 100 and 200 give 300; a buff of 0.1
	// leaves 270; a rate of 2 gives 540.
	payroll_total -= payroll_total * GlobalVars.PLAYER_buff_merc_cost;
	payroll_total *= GlobalVars.SANDBOX_merc_payroll_rate;
	
	// An unrecognised formation name leaves the icon unchanged.
	if (GlobalVars.PLAYER_FLEET_formation == "Broad")  formation_icon.texture = (Texture)formation_icons[0].texture;
	if (GlobalVars.PLAYER_FLEET_formation == "Delta")  formation_icon.texture = (Texture)formation_icons[1].texture;
	if (GlobalVars.PLAYER_FLEET_formation == "Wall")  formation_icon.texture = (Texture)formation_icons[2].texture;
	if (GlobalVars.PLAYER_FLEET_formation == "Capital")  formation_icon.texture = (Texture)formation_icons[3].texture;
}

/// <summary>
/// Cycles Broad (or empty) to Delta, Wall, Capital and back to Broad, updating the icon to match.
/// Any other name is left unchanged. Changing formation always clears the speed lock.
/// </summary>
public void toggleFormation()
{
	GlobalVars.PLAYER_lock_formation_speed = false; //automatically unlock speed.
	
  if (GlobalVars.PLAYER_FLEET_formation == "Broad" || GlobalVars.PLAYER_FLEET_formation == "")
  {
	GlobalVars.PLAYER_FLEET_formation = "Delta";
	formation_icon.texture = (Texture)formation_icons[1].texture;
  }else if (GlobalVars.PLAYER_FLEET_formation == "Delta")
  {
	GlobalVars.PLAYER_FLEET_formation = "Wall";
	formation_icon.texture = (Texture)formation_icons[2].texture;
  }else if (GlobalVars.PLAYER_FLEET_formation == "Wall")
  {
	GlobalVars.PLAYER_FLEET_formation = "Capital";
	formation_icon.texture = (Texture)formation_icons[3].texture;
  }else if (GlobalVars.PLAYER_FLEET_formation == "Capital")
  {
	GlobalVars.PLAYER_FLEET_formation = "Broad";
	formation_icon.texture = (Texture)formation_icons[0].texture;
  }
}

/// <summary>
/// A non-empty label is shown as is. An empty label shows the payroll while the fleet list is open,
/// and clears the text otherwise.
/// </summary>
public void mouseOverButton(string btn)
{
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
	
	if (btn != "")
	{
		mouseover_txt.text = btn;
	}else if (fleet_options.activeSelf)
	{
		mouseover_txt.text = "Payroll: " + payroll_total.ToString("F0");
	}else
	{
		mouseover_txt.text = "";
	}
}

/// <summary>
/// Sends every active merc that isn't already docking back to a station, then has it re-plan at
/// once through thinkTaskAI. Unlike dockAllSelected, it plays no sound, posts no notice and leaves
/// SHIP_merc_autotask as it is.
/// </summary>
public void autoDockAll()
{
	foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet)
	{
		if (pf.FLEETgameobject != null)
		if (pf.FLEETstatus == "Active")
		{
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_docking == false)
			{
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_retreating_to_station = true;
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
			}		
		}
	}
}

/// <summary>
/// Only active mercs flagged as selected and not already docking are affected. Their autotask is
/// set to "Disabled" before they are sent to a station.
/// </summary>
public void dockAllSelected()
{
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

	foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet)
	{
		if (pf.FLEETgameobject != null)
		if (pf.FLEETstatus == "Active")
		{
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc == true)
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_docking == false)
			{
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_retreating_to_station = true;
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().thinkTaskAI();
			}		
		}
	}
	
	//log.
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_dock.png", "DOCK command received. ", "All selected Mercs will now proceed to the nearest station, unless otherwise instructed.");
}

/// <summary>
/// Flags every active merc as selected. Nothing here clears the flag, so the selection persists
/// until other code changes it.
/// </summary>
public void selectAllMercs()
{
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

	foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet)
	{
		if (pf.FLEETgameobject != null)
		if (pf.FLEETstatus == "Active")
		{
			pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc = true;
		}
	}
	
	//log.
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_engage.png", "ALL mercs selected for command. ", "All Mercs have been selected and are ready to recieve commands.");
}

/// <summary>
/// Points each selected active merc at the player ship's current target, makes it aggressive and
/// drops any follow target so it leaves formation. The autotask is disabled.
/// </summary>
public void targetAllSelected()
{
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

	foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet)
	{
		if (pf.FLEETgameobject != null)
		if (pf.FLEETstatus == "Active")
		{
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc == true)
			{
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Aggressive";
				// Reads the player ship without a null check, so this assumes the player ship
				// exists when the command is given.
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target;
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_follow_target = null;
			}
		}
	}
	
	//log.
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_engage.png", "ENGAGE command received. ", "All selected Mercs will now proceed to engage the active target from the Targeting Panel.");
}

/// <summary>
/// Same as targetAllSelected but uses the clicked object as the target. Sound and notice happen
/// only if at least one merc was changed, so a click with no selected mercs is silent.
/// </summary>
public void clickTargetAllSelected(GameObject click_target)
{
		int merc_count = 0;
	
	foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet)
	{
		if (pf.FLEETgameobject != null)
		if (pf.FLEETstatus == "Active")
		{
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc)
			{
				merc_count++;
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Aggressive";
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_target = click_target;
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_follow_target = null;
			}
		}
	}
	
	
	if (merc_count > 0)
	{
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
	
	//log.
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_engage.png", "ENGAGE click command received. ", "All selected Mercs will now proceed to engage the target you have clicked, regardless if the target is currently scanned.");
	}

}

/// <summary>
/// Puts each selected active merc into Neutral stance with no target and makes the player ship its
/// follow target, so it rejoins formation.
/// </summary>
public void returnAllSelected()
{
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

	foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet)
	{
		if (pf.FLEETgameobject != null)
		if (pf.FLEETstatus == "Active")
		{
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc == true)
			{
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_merc_autotask = "Disabled";
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Neutral";
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_target = null;
				pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_follow_target = GlobalGUIVars.SHIP_gameobject;
			}
		}
	}
	
	//log.
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_return.png", "RETURN command received. ", "All selected Mercs will now return to formation with your ship.");
}

/// <summary>
/// Rotates each selected merc's stance Evasive to Neutral, Neutral to Aggressive and Aggressive
/// back to Evasive. A stance outside these three is left unchanged.
/// </summary>
public void tacticsAllSelected()
{
	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

	foreach (PLAYER_FLEET pf in GlobalVars.PLAYER_fleet)
	{
		if (pf.FLEETgameobject != null)
		if (pf.FLEETstatus == "Active")
		{
			if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_selected_merc == true)
			{
				if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics == "Evasive") pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Neutral";
				else if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics == "Neutral") pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Aggressive";
				else if (pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics == "Aggressive") pf.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_tactics = "Evasive";
			}
		}
	}
	
	//log.
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_merc_return.png", "TACTICAL STANCE command received. ", "All selected Mercs will now return to formation with your ship.");
}

/// <summary>
/// Steps the distance through 1, 2, 3, 4 and wraps. Example: 4 becomes 5 after the increment, which
/// is above 4, so it resets to 1.
/// </summary>
public void formationDistance()
{
	GlobalVars.PLAYER_lock_formation_speed = false;  //entering this function overrides formation speed lock.
	
	GlobalVars.PLAYER_FLEET_formation_distance++;
	if (GlobalVars.PLAYER_FLEET_formation_distance > 4f) GlobalVars.PLAYER_FLEET_formation_distance = 1f;
	
	formation_distance_txt.text = GlobalVars.PLAYER_FLEET_formation_distance.ToString("F0");
}

public void toggleFormationSpeedLock()
{
	if (GlobalVars.PLAYER_lock_formation_speed)
	{
		GlobalVars.PLAYER_lock_formation_speed = false;
	}else
	{
		GlobalVars.PLAYER_lock_formation_speed = true;
	}
}
	
/// <summary>
/// Fills the shared scrollbox with a row for each non-null drone in the ship's inventory. Both the
/// row flag and the drone's own flag are cleared, so every rebuild starts with nothing selected.
/// </summary>
public void showDroneList()
{
	fleet_options.SetActive (false);
	fleet_highlight.SetActive (false);
	drone_options.SetActive (true);
	drone_highlight.SetActive (true);
	
	
	        foreach (Transform child in fleet_scrollbox.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
		
	// Reads the player ship without a null check, so the drone list can only be opened while the
	// ship exists.
	foreach (GameObject drone in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory)
	{
		if (drone != null)
		{
			GameObject drone_box_item = (GameObject)Instantiate(list_drone_item);
			drone_box_item.transform.SetParent(fleet_scrollbox.transform, false);
			drone_box_item.GetComponent<list_drone_box_item>().drone_gameobject = drone;
			drone_box_item.GetComponent<list_drone_box_item>().drone_is_selected = false;
			drone_box_item.GetComponent<list_drone_box_item>().fleet_scrollbox = fleet_scrollbox;
			drone_box_item.GetComponent<list_drone_box_item>().mouse_over_item = drone_mouse_over_item;
			
			drone.GetComponent<DRONE>().DRONE_is_selected = false;
		}
	}
}

/// <summary>
/// Selects every row and sends each drone whose command is "Docked" to "Undock Bay". Drones in any
/// other state keep their command but stay selected.
/// </summary>
public void launchAllDockedDrones()
{
	foreach (Transform child in fleet_scrollbox.transform)
	{
		if (child != null)
		if (child.gameObject != null)
		{
		child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected = true;
		child.gameObject.GetComponent<list_drone_box_item>().drone_selected_highlight.SetActive(true);
		child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_is_selected = true;
			
	                if (child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command == "Docked")
	                {
	                    child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command = "Undock Bay";
	                }		
		}
	}
}

/// <summary>
/// Selects every row and sends each drone not already "Docked" to "Dock Bay". DRONE_action is
/// cleared for every drone, docked ones included.
/// </summary>
public void dockAllLaunchedDrones()
{
	foreach (Transform child in fleet_scrollbox.transform)
	{
		if (child != null)
		if (child.gameObject != null)
		{
		child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected = true;
		child.gameObject.GetComponent<list_drone_box_item>().drone_selected_highlight.SetActive(true);
		child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_is_selected = true;
		
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected)
        	{
            		if (child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command != "Docked")
            		{
               			child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command = "Dock Bay";
            		}
        	}		

		child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_action = "";
		}
	}
}
	
/// <summary>
/// Sets the row flag, the highlight and the drone's own flag together, which keeps the list and the
/// drone in agreement.
/// </summary>
public void selectAllDrones()
{
	foreach (Transform child in fleet_scrollbox.transform)
	{
		if (child != null)
		if (child.gameObject != null)
		{
		child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected = true;
		child.gameObject.GetComponent<list_drone_box_item>().drone_selected_highlight.SetActive(true);
		child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_is_selected = true;
		}
	}
}

/// <summary>
/// Acts only on rows already selected. Drones that are not docked are sent to "Dock Bay", and each
/// selected drone's action is cleared. The notice is posted even when no row is selected.
/// </summary>
public void dockSelectedDrones()
{
	foreach (Transform child in fleet_scrollbox.transform)
	{
		if (child != null)
		if (child.gameObject != null)
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected)
		{
	                if (child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command != "Docked")
	                {
	                    child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command = "Dock Bay";
	                }		
			child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_action = "";
		}
	}
	
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", "Dock Selected Drones.", "The drones you have currently selected will return to the ship, and dock onto the command bay.");
}

/// <summary>
/// Only selected drones whose command is exactly "Docked" get "Undock Bay". Others keep their
/// command.
/// </summary>
public void undockSelectedDrones()
{
	foreach (Transform child in fleet_scrollbox.transform)
	{
		if (child != null)
		if (child.gameObject != null)
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected)
		{
                    if (child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command == "Docked")
                    {
                        child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command = "Undock Bay";
                    }
		}
	}
	
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", "Undock Selected Drones.", "The drones selected have undocked, and are ready to receive commands.");
}

/// <summary>
/// Docked drones are skipped, so this only redirects drones that are already out.
/// </summary>
public void orbitSelectedDrones()
{
	foreach (Transform child in fleet_scrollbox.transform)
	{
		if (child != null)
		if (child.gameObject != null)
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected)
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command != "Docked")
		{
			child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command = "Return";
		}
	}
	
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", "Return and Orbit.", "All selected drones will return and orbit the ship until further commands are sent.");
}

/// <summary>
/// Sets only the command. No target is stored here, so the drone's own logic has to find the
/// target.
/// </summary>
public void engageSelectedDrones()
{

	foreach (Transform child in fleet_scrollbox.transform)
	{
		if (child != null)
		if (child.gameObject != null)
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected)
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command != "Docked")
		{
			child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command = "Engage";
		}
	}
	
	PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", "Engage Selected Target.", "All selected drones will engage your current target.");
}

/// <summary>
/// Turns each selected docked drone back into one cargo item, using its DRONE_id, if the cargo bay
/// has room for its DRONE_size. Free space is read again for each drone.
/// </summary>
public void cargoSelectedDrones()
{
	foreach (Transform child in fleet_scrollbox.transform)
	{
		if (child != null)
		if (child.gameObject != null)
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_is_selected)
		if (child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_command == "Docked")
		{
			int drone_id = child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_id;
			float drone_size = child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_size;
			
			// Example: max cargo 50 and cargo 45 leave 5 free, so a drone of size 6 gets the "Not
			// Enough Room" notice and stays in the list.
			float cargo_avail = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
			
			if (cargo_avail >= drone_size)
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(drone_id, 1);
				
		PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", "Drone Retrieved.", "The drone has been retrieved and stored into your ship's cargo bay.");
		
				// The drone is removed from the ship's drone inventory before it is destroyed, so
				// the inventory never holds a destroyed object. Its list row is destroyed with
				// it.
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory.Remove(child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject);
				
				//Dock Power Drain
				float drone_energy_loss = child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_max_energy - child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_energy;
                                    // Energy and HP deficits together cost three quarters in ship
                                    // energy. Example: max energy 100 and energy 60 give 40; max
                                    // HP 50 and HP 30 give 20; (40 + 20) × 0.75 = 45 is taken from
                                    // SHIP_energy.
                                    float drone_hp_loss = child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_max_hp - child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject.GetComponent<DRONE>().DRONE_hp;
                                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy -= ((drone_energy_loss + drone_hp_loss) * 0.75f);
				
				
				
				// The drone and its row are both destroyed. Unity defers this to the end of the
				// frame, so the loop over the scrollbox's children carries on here.
				GameObject.Destroy(child.gameObject.GetComponent<list_drone_box_item>().drone_gameobject);
				GameObject.Destroy(child.gameObject);
			}else
			{
				
		PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("drones.png", "Not Enough Room.", "There is not enough room in your cargo bay to retrieve this drone." + drone_size.ToString("F1") + " m3 is required, and you currently only have " + cargo_avail.ToString("F1") + " available.");
				
			}
		}
	}
}

}
