/*
 * Fills one entry of the mission list from its assigned fields, the player's faction standings and
 * the mission database. It loads the icon from the mod folder and flags missions at or above the
 * player's level. On click, it copies its data into the shared overview box. It also scrolls the
 * list box with the mouse wheel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class mission_list_item : MonoBehaviour
{
	public RawImage MISSION_img;
	public Text MISSION_title;
	public Text MISSION_pay;
	public Text MISSION_lvl;
	public Text MISSION_faction;
	public float MISSION_payment;
	public float MISSION_cvalue;
	
	public int MISSION_id;
	public int MISSION_key;
	public int MISSION_factionid;
	
	public string MISSION_payment_data;
	public string MISSION_data;
	public string MISSION_desc;
	public string MISSION_overview;
	
	public string MISSION_image;
	
	public GameObject MISSION_overview_box;
	public GameObject MISSION_log_box;
	public GameObject MISSION_panel;
	public bool MISSION_is_active;
	public GameObject MISSION_active_highlight;
	public GameObject list_mission_box;
	
	void Start()
	{
		//load icon
		loadIcon(MISSION_img, MISSION_image);
		MISSION_is_active = false;
		// The highlight starts hidden and is turned on further down only for missions whose level
		// is too high.
		MISSION_active_highlight.SetActive(false);
		
		MISSION_pay.text = MISSION_payment.ToString("n0");
		// Scores of -5 or below show in red and scores of 5 or above in lime, both to two
		// decimals; -5.00 is red, while 4.99 stays uncoloured.
		if(GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONscore <= -5)
		{
			MISSION_faction.text = GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONname + " <color='red'>" + GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONscore.ToString("F2") + "</color>";
		}
		else if(GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONscore >= 5)
		{
			MISSION_faction.text = GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONname + " <color='lime'>" + GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONscore.ToString("F2") + "</color>";
		}
		else
		{
			MISSION_faction.text = GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONname + " " + GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONscore.ToString("F2");
		}
		MISSION_lvl.text = GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONlevel.ToString();
		
		// For example, a PLAYER_level of 2.4 rounds to 2, which gives 3, so a mission of level 3
		// or higher is highlighted.
		int PLAYER_lvl = 1 + Mathf.RoundToInt(GlobalVars.PLAYER_level);
		if(GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONlevel >= PLAYER_lvl)
		{
			MISSION_is_active = false;
			MISSION_active_highlight.SetActive(true);
		}
	}
	
	void LateUpdate()
	{
		// The button colour is reapplied every frame, so a change to the UI colour option shows at
		// once; a child named "Button" with an Image is required.
		gameObject.transform.Find("Button").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
	}
	
	public void loadIcon(RawImage icon, string icon_filename)
	{
		string path = Application.dataPath + "/MOD/missions/"+icon_filename;
		Texture2D tex;
		// The 2x2 texture is only a starting size that LoadImage replaces. If the file is missing,
		// the icon keeps whatever texture it already had.
		tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
		if (File.Exists(path))
		{
			var dataPNG = File.ReadAllBytes(path);
			tex.LoadImage(dataPNG);
			
			icon.texture = tex;
		}
	}
	
	public void showMissionDetails()
	{
		MISSION_overview_box.SetActive(true);
		MISSION_log_box.SetActive(false);
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_payment_data = MISSION_payment_data;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_title.text = MISSION_title.text;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_data = MISSION_data;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_id = MISSION_id;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_is_active = MISSION_is_active;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_key = MISSION_key;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_factionid = MISSION_factionid;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_img.texture = MISSION_img.texture;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_pay = MISSION_payment;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_cvalue = MISSION_cvalue;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_desc = MISSION_desc;
		MISSION_overview_box.GetComponent<mission_overview_box>().MISSION_overview = MISSION_overview;
		// All the fields are copied first so that showMissionDesc works with this entry's data.
		MISSION_overview_box.GetComponent<mission_overview_box>().showMissionDesc();
		
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
	}
	
	public void mouseScroll()
	{
        Vector2 pos;
        float y;

        pos = list_mission_box.transform.position;
        // The wheel axis is inverted and scaled by 100, then by the sensitivity. With an axis of
        // 0.1 and a sensitivity of 1, y is -10, so the box moves down 10 units.
        y = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100);

        // Because pos is a Vector2, the original z is dropped and z is set to 1.
        list_mission_box.transform.position = new Vector3(pos.x, pos.y + y, 1f);

	}

}
