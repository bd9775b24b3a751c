/*
 * Shows one prescan entry in the targeting panel for a star, station, structure or warp gate.
 * Start finds the panel by name, and assignTargetValues reads the name from the component that
 * matches the target's tag, colors the label and picks an icon. The click handlers add the target
 * to the player ship's targeting while it is below its maximum count, and raise a notification
 * otherwise. Closing removes the record from GlobalVars.PLAYER_prescan and refreshes the panel
 * list and the tactical overlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Linq;
using System.Security.Cryptography;

using UnityEngine.Video;
using System.IO.Compression;




public class list_prescan_script : MonoBehaviour
{
	public GameObject PANEL_targeting;
	public GameObject TARGET_gameobject;
	public Image TARGET_icon;
	public Text txt_var_name;
	public string TARGET_name;
	
	public PLAYER_PRESCAN TARGET_prescan;	
	/// <summary>
	/// Indexed by loadIcon: 0 for a station, 1 for a structure, 2 for a warp gate.
	/// </summary>
	public Sprite[] icons;
    // Start is called before the first frame update
    void Start()
    {	
		PANEL_targeting = GameObject.Find("panel_SHIP_TARGETS");
		assignTargetValues();
    }
	
	
	public void loadIcon()
	{
		// Any other tag, including STAR, leaves the icon's sprite and color untouched.
		if(TARGET_gameobject.tag == "STATION")
		{
			TARGET_icon.sprite = icons[0];
			TARGET_icon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		if(TARGET_gameobject.tag == "STRUCTURE")
		{			
			TARGET_icon.sprite = icons[1];
			TARGET_icon.color = Color.cyan;
		}   
		
		if(TARGET_gameobject.tag == "WARPGATE")
		{
			TARGET_icon.sprite = icons[2];
			TARGET_icon.color = Color.magenta;
		}
	}
	
	
	public void assignTargetValues()
	{
		if(TARGET_gameobject != null)
		{
			// For a star, only the name is set and the label text is not written.
			if(TARGET_gameobject.tag == "STAR")
			{
				TARGET_name = "Star";
			}
			else if(TARGET_gameobject.tag == "STATION")
			{				
				TARGET_name = TARGET_gameobject.GetComponent<STATION>().STATION_name;			
				txt_var_name.text = "<color='white'>" + TARGET_name + "</color>";
			}			
			else if(TARGET_gameobject.tag == "WARPGATE")
			{				
				TARGET_name = TARGET_gameobject.GetComponent<WARPGATE>().WARPGATE_name;  				
				txt_var_name.text = "<color='magenta'>" + TARGET_name + "</color>";
			}
			else if(TARGET_gameobject.tag == "STRUCTURE")
			{				
				TARGET_name = TARGET_gameobject.GetComponent<STRUCTURE>().STRUCTURE_name;  				
				txt_var_name.text = "<color='cyan'>" + TARGET_name + "</color>";
			}
			
			loadIcon();
		}
		else
        {
			// A null or destroyed target removes this entry instead of showing an empty one.
			Destroy(this.gameObject);
		}
	}
	
	
	public void clickPrescanButton()
	{
		// Adds the target only while the ship's count is below its maximum. At the maximum, a
		// notification is shown and nothing is added.
		if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count < GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_target_count)
		{					
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(TARGET_gameobject);
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(14);
		}
		else
        {	
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("max_targets.png", "Maximum Targets Acquired", "Your ship's targeting computer has reached the maximum number of targets it can retain at once. Remove an item from your targeting panel before attempting to target another object.");
		}
	}

	public void clickPrescanIconButton()
    {
		if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count < GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_target_count)
		{			
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(TARGET_gameobject);
			// Besides adding the target to the list, this makes it the ship's current target and
			// autopilot destination, and turns autopilot on.
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = TARGET_gameobject;

			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = TARGET_gameobject;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().toggleAutopilot("on");

			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(14);
		}
		else
		{
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("max_targets.png", "Maximum Targets Acquired", "Your ship's targeting computer has reached the maximum number of targets it can retain at once. Remove an item from your targeting panel before attempting to target another object.");
		}
	}

	public void clickCloseButton()
	{
		// Removes this record from the global list by reference, then refreshes the panel list and
		// the tactical overlay so they reflect the removal.
		GlobalVars.PLAYER_prescan.Remove(TARGET_prescan);
		PANEL_targeting.GetComponent<PANEL_targeting>().updateTargetingList();
		
		MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
	}



	public void mouseScroll()
	{
		// Scrolls the targeting panel's shared content box, not this entry alone.
		float list_x = PANEL_targeting.GetComponent<PANEL_targeting>().list_target_content_box.transform.position.x;
		float list_y = PANEL_targeting.GetComponent<PANEL_targeting>().list_target_content_box.transform.position.y;

		PANEL_targeting.GetComponent<PANEL_targeting>().list_target_content_box.transform.position = new Vector3(list_x, list_y + (GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel")*-100)), 1.0f);
	}

	
	public void mouseOverButton()
	{
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
	}
}
