/*
 * Shows one row of the player statistics list. Start writes the name, the type and the points
 * rounded by "F0" (12.6 shows "13"). mouseScroll moves the shared content box by the scaled wheel
 * input, with z fixed at 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Security.Cryptography;

using UnityEngine.Video;
using System.IO.Compression;

public class list_player_stat_script : MonoBehaviour
{
	public int STAT_id;
	public string STAT_name;
	public float STAT_points;
	public string STAT_type;
	
	public GameObject list_stat_content_box;
	public Text var_name;
	public Text var_points;
	public Text var_type;	
	
    void Start()
    {
		var_name.text = STAT_name;
		var_points.text = STAT_points.ToString("F0");
		var_type.text = STAT_type;
    }

    
	public void mouseScroll()
	{
		float list_x = list_stat_content_box.transform.position.x;
		float list_y = list_stat_content_box.transform.position.y;

		list_stat_content_box.transform.position = new Vector3(list_x, list_y + (GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel")*-100)), 1.0f);
	}
}
