/*
 * Shows one row of the player skill list. Start splits the semicolon-separated SKILL_raw_data by
 * fixed positions, loads the icon from MOD/skills and fills the name and type labels. Each frame,
 * Update shows the level and either a training countdown with a progress bar or the skill's
 * effect, and picks one of eleven meter sprites by level. Hovering fills and fades in a shared
 * tooltip box that reuses the detail text Update last wrote.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System;
using System.Security.Cryptography;

using UnityEngine.Video;
using System.IO.Compression;
#pragma warning disable 649


public class list_player_skill_script : MonoBehaviour
{
	/// <summary>
	/// A semicolon-separated record. Start reads indices 1–9, 11–14 and 22, so it needs at least 23
	/// fields, and the Parse calls throw on text that is not numeric.
	/// </summary>
	public string SKILL_raw_data;	
	public int SKILL_id;
    public string SKILL_name;
    public string SKILL_type;
    public string SKILL_class;
    public string SKILL_subclass;
    public string SKILL_faction;  
    public string SKILL_icon_filename;
    public float SKILL_baseprice;
    public int SKILL_points;
    public int SKILL_level;
	
	public string SKILL_effect;
	public float SKILL_value;
	
    public float SKILL_traintime;
    public float SKILL_base_traintime;
	public float SKILL_traintime_total;
	
	public string SKILL_requirments;
    public string SKILL_description;	
	
	public float SKILL_pricemod;
	public float SKILL_price;
	
	public RawImage SKILL_img_icon;
	public RawImage SKILL_img_meter;
	public GameObject SKILL_img_state;
    /// <summary>
    /// Indexed by SKILL_level, so levels 0 to 10 each map to one sprite.
    /// </summary>
    public Sprite[] img_meter = new Sprite[11];
	
	public GameObject list_skill_content_box;
	public GameObject skill_mouseover_box;
	
	public Text var_name;
	public Text var_level;
	public Text var_detail_1;
	public Text var_detail_2;
	
	private Texture2D imgtex;
	
    // Start is called before the first frame update
    void Start()
    {
		string[] sparse1 = SKILL_raw_data.Split(';');
		
		SKILL_id = int.Parse(sparse1[1]);
        SKILL_name = sparse1[2];
        SKILL_type = sparse1[3];
        SKILL_class = sparse1[4];
        SKILL_subclass = sparse1[5];
        SKILL_faction = sparse1[6];
        SKILL_icon_filename = sparse1[7];		
        SKILL_baseprice = float.Parse(sparse1[8]);
        SKILL_points = int.Parse(sparse1[9]);
		
		SKILL_effect = sparse1[11];
        SKILL_value = float.Parse(sparse1[12]);
		
        SKILL_base_traintime = float.Parse(sparse1[13]);			
        SKILL_requirments = sparse1[14];
        SKILL_requirments = sparse1[14];
        SKILL_description = sparse1[22];
		
		loadIcon();	
		
		var_name.text = SKILL_name;
		var_detail_1.text = SKILL_type + " / " + SKILL_class;
    }

    // Update is called once per frame
    void Update()
    {
		var_level.text = SKILL_level.ToString();
		
		
		if(SKILL_traintime > 0)
		{
			// Example: 125.7 seconds remaining gives 2 minutes and 5 seconds, shown as "2:05".
			int traintime_minutes = Mathf.FloorToInt(SKILL_traintime / 60);
			int traintime_seconds = Mathf.FloorToInt(SKILL_traintime - (traintime_minutes * 60));
			
			string traintime_str = string.Format("{0:0}:{1:00}", traintime_minutes, traintime_seconds);
			
			var_detail_2.text = "<color='lime'>Training: (" + traintime_str + ") </color>";
			
			
			if(SKILL_img_state.activeSelf == false)
			{
				SKILL_img_state.SetActive(true);
			}
			// Width grows from 0.01 toward 1.01 as elapsed time over total time rises. Example:
			// total 100 with 25 remaining gives 0.76. Requires a positive SKILL_traintime_total.
			SKILL_img_state.transform.localScale = new Vector3(0.01f + ((SKILL_traintime_total-SKILL_traintime)/SKILL_traintime_total), 1f, 1f);
		}
		else
		{	
			// "Operation" skills show just their level. All other skills show value times level
			// times 100 as a percent; for example, 0.5 at level 2 shows "+100 %".
			if( SKILL_effect == "Operation")
			{				
				var_detail_2.text = SKILL_effect + " Level " + SKILL_level.ToString();
			}
			else
			{				
				var_detail_2.text =  SKILL_effect + " +" + ((SKILL_value * SKILL_level) * 100f).ToString() + " %";
			}
			
			
			if(SKILL_img_state.activeSelf == true)
			{
				SKILL_img_state.SetActive(false);
			}
		}
		
		// Levels above 10 leave the meter as it is.
		if(SKILL_level <= 10)
		{		
			// Compared first, so the texture is only reassigned when the level changed.
			if(SKILL_img_meter.texture != img_meter[SKILL_level].texture)
			{
				SKILL_img_meter.texture = img_meter[SKILL_level].texture;
			}
		}
    }
	
	public void loadIcon()
	{
		string item_source = Application.dataPath + "/" + "MOD" + "/" + "skills" + "/" + SKILL_icon_filename;

		// LoadImage resizes this placeholder. If the file is missing, SKILL_img_icon keeps its
		// current texture.
		imgtex = new Texture2D(512, 512, TextureFormat.RGB24, false);
		
		if (File.Exists(item_source))
		{
			byte[] fileData = File.ReadAllBytes(item_source);			
			imgtex.LoadImage(fileData); //..this will auto-resize the texture

			SKILL_img_icon.texture = imgtex;
		}	
	}



	public void mouseScroll()
	{
		float list_x = list_skill_content_box.transform.position.x;
		float list_y = list_skill_content_box.transform.position.y;

		list_skill_content_box.transform.position = new Vector3(list_x, list_y + (GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel")*-100)), 1.0f);
	}
	
	public void mouseRollOver()
	{		
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
		
		skill_mouseover_box.SetActive(true);
		
		string skill_details_temp = "";
		
		skill_details_temp = skill_details_temp + "<size='23'><color='white'>" + SKILL_name + "</color></size>\n";
		skill_details_temp = skill_details_temp + "<size='23'><color='#444444ff'>________________________________________</color></size>\n" + "\n";		
		
		
		skill_details_temp = skill_details_temp + "<size='16'><color='grey'>SKILL LEVEL: </color>" + SKILL_level.ToString() + "</size>\n";
		skill_details_temp = skill_details_temp + "<size='16'><color='grey'>TYPE: </color>" + SKILL_type + "</size>\n";
		skill_details_temp = skill_details_temp + "<size='16'><color='grey'>CLASS: </color>" + SKILL_class + "</size>\n";
		skill_details_temp = skill_details_temp + "<size='16'><color='grey'>EFFECT: </color>" + SKILL_effect + "</size>\n";
		// Reuses the detail line from the last Update, so during training the tooltip's VALUE
		// shows the countdown instead of the effect.
		skill_details_temp = skill_details_temp + "<size='16'><color='grey'>VALUE: </color>" + var_detail_2.text + "</size>\n";
		
		skill_details_temp = skill_details_temp + "\n";
		skill_details_temp = skill_details_temp + "<size='16'><color='grey'>DESCRIPTION: </color></size>\n";
		skill_details_temp = skill_details_temp + "<size='16'>" + SKILL_description + "</size>\n" + "\n";		
		
		skill_mouseover_box.GetComponent<skill_mouseover_item>().var_skill_details.text = skill_details_temp;		
		skill_mouseover_box.GetComponent<skill_mouseover_item>().img_icon.texture = SKILL_img_icon.texture;
		
		// The text and icon are set before fading in, so the tooltip never appears with stale
		// contents.
		skill_mouseover_box.GetComponent<skill_mouseover_item>().FadeIn();
	}
	
	public void mouseRollOut()
	{
		// Only hides the box; the next rollover refills it and shows it again.
		if(skill_mouseover_box.activeSelf == true)
		{
			skill_mouseover_box.SetActive(false);
		}
	}

}
