/*
 * Shows one row of the player asset list. Start copies the location name, type and item count into
 * labels. The scroll handler moves the shared content box, and a click opens that location's
 * inventory on the pilot panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Security.Cryptography;

using UnityEngine.Video;
using System.IO.Compression;

public class list_player_asset_script : MonoBehaviour
{
	public string ASSET_location_filename;
	public string ASSET_location_name;
	public string ASSET_location_type;
	public int ASSET_number_of_items;
	public string ASSET_list;

	public GameObject PANEL_pilot;
	public GameObject list_asset_content_box;
	public Text var_location_name;	
	public Text var_location_type;	
	public Text var_num_item;	

    void Start()
    {
		var_location_name.text = ASSET_location_name;
		var_location_type.text = ASSET_location_type;
		// Example: 12 items shows "12 Items".
		var_num_item.text = ASSET_number_of_items.ToString("F0") + " Items";		
    }


	public void mouseScroll()
	{
		float list_x = list_asset_content_box.transform.position.x;
		float list_y = list_asset_content_box.transform.position.y;

		// Moves the whole shared list, not just this row. Wheel input is scaled by −100 and by the
		// global sensitivity, and z is always set to 1.
		list_asset_content_box.transform.position = new Vector3(list_x, list_y + (GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel")*-100)), 1.0f);
	}
	
	public void mouseClick()
    {
		PANEL_pilot.GetComponent<PANEL_pilot>().showAssetInventory(ASSET_location_filename, ASSET_location_name, ASSET_list);
	}
}
