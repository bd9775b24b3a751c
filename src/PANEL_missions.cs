/*
 * Loads the missions offered at the current station from the station file, works out each one's
 * payout from a clamped base value plus bonuses, and shows them as a filtered, sorted and paged
 * list of instantiated rows. loadMissionsFromStation fills MISSION_inventory and calls
 * sortMissions, which reorders the list in place and calls showMissionsList. showMissionsList
 * counts matches to size the pager, refreshes the summary texts and history log, then starts
 * populateMissionsList to build one page of rows with a short delay between rows. Controls that
 * change the filter, page or page size stop running coroutines before rebuilding. updateMissionLog
 * rewrites a capped mission history file and loadMissionLog reads it back into five text columns.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class PANEL_missions : MonoBehaviour
{
	public GameObject MAIN_missions;
	public GameObject mission_content_box;
	public GameObject mission_list_item;
	public GameObject mission_overview_box;
	public GameObject mission_log_box;
	public Text mission_log;
	public Text mission_log_2;
	public Text TXT_mission_log_state;
	public Text TXT_mission_log_type;
	public Text TXT_mission_log_title;
	public Text TXT_mission_log_pay;
	public Text TXT_mission_log_location;
	public Text var_perpage;
	public Text TXT_page;
	public InputField search_field;
	/// <summary>
	/// Missions parsed from the station file, reordered in place by sortMissions and read by both
	/// the counting pass and the row-building pass.
	/// </summary>
	public List<PLAYER_MISSION> MISSION_inventory = new List<PLAYER_MISSION>();
	public float alpha_fade = 0.0f;
	public Image MAIN_image_header;
	public Image MAIN_image_titlebar;
	public Image MAIN_image_background;
	/// <summary>
	/// Reused as a running match counter by both passes, so after a page is built it holds the
	/// total number of matches.
	/// </summary>
	public int mission_count = 0;
	/// <summary>
	/// Counts only the rows actually created for the current page.
	/// </summary>
	public int show_mission_count = 0;
	/// <summary>
	/// Either "ALL", "SEARCH", or a mission type token compared with the first '#' field of each
	/// mission's data.
	/// </summary>
	public string mission_filter = "ALL";
	public Text var_missions;
	public int current_item_count = 0;
	public ScrollRect mission_scroll;
	public Text btn_sort_name;
	public Text btn_sort_faction;
	public Text btn_sort_type;
	public Text btn_sort_level;
	public Text btn_sort_pay;
	/// <summary>
	/// Last explicit sort key, reapplied by sortMissions("LAST"); while it is still empty, the name
	/// sort is used.
	/// </summary>
	public string sort_by_last;
	/// <summary>
	/// The page is 1-based; the per-page size moves through 10, 20, 30, 40 and 50.
	/// </summary>
	int current_page = 1;
	int current_page_max = 1;
	int items_page_max = 10;
	//=======================================================================
	void Start()
	{




	}
	//=======================================================================
	void LateUpdate()
	{
		// Runs every frame so colour changes made in the options take effect while the panel is
		// open.
		if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
		{ MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
		if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
		{ MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
		if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
		{ MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }
	}
	//=======================================================================
	public void loadMissionsFromStation()
	{
		MISSION_inventory.Clear();
		// Only ';'-separated records whose first field is "MISSION" are used; fields 1 to 8 must
		// exist and parse, and field 9 is optional.
		var lines = File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
		foreach (var line in lines)
		{
			string[] data = line.Split(';');
			if (data[0] == "MISSION")
			{
				int new_id = int.Parse(data[1]);
				float new_time = float.Parse(data[2]);
				int new_key = int.Parse(data[3]);
				string new_data = data[4];
				string new_desc = data[5];
				int new_faction = int.Parse(data[6]);
				string new_title = data[7];
				float new_cvalue = float.Parse(data[8]);
				// With no field 9 this stays 0 and adds nothing to the pay.
				float new_expires = 0f;
				if (data.Length > 9)
				{ new_expires = float.Parse(data[9]); }
				// The first '#' field is the mission type, and the positions of the item amount
				// and item id depend on it.
				string[] split = new_data.Split(new char[] { '#' });
				float item_basevalue = 0.0f;
				float item_basesize = 0.0f;
				float kill_bonus = 0.0f;
				int item_id = 0;
				float item_dbsize = 0.0f;
				float item_baseprice = 0.0f;
				if (split[0] == "DELIVERY" || split[0] == "COLLECT" || split[0] == "TRANSPORT" || split[0] == "HARVEST" || split[0] == "RECOVER")
				{
					int item_amount = int.Parse(split[1]);
					item_id = int.Parse(split[2]);
					item_dbsize = GlobalDatabase.DBITEMS[item_id].DBsize;
					item_baseprice = GlobalDatabase.DBITEMS[item_id].DBbaseprice;
					// For example, 20 items at a base price of 500 give a cargo value of 10000,
					// which becomes a cargo bonus of 500.
					item_basevalue = (item_amount * item_baseprice);
					item_basesize = (item_amount * item_dbsize);
				}
				else if (split[0] == "KILL_RECOVER")
				{
					int item_amount = int.Parse(split[6]);
					item_id = int.Parse(split[7]);
					item_dbsize = GlobalDatabase.DBITEMS[item_id].DBsize;
					item_baseprice = GlobalDatabase.DBITEMS[item_id].DBbaseprice;
					item_basevalue = (item_amount * item_baseprice);
					item_basesize = (item_amount * item_dbsize);
				}
				// The product of fields 3 and 4 times 0.005 is later multiplied by base_pay; for
				// example, 4 and 5 give 0.1, which adds 10% of the base.
				if (split[0] == "KILL_RAIDERS") { kill_bonus = (int.Parse(split[3]) * int.Parse(split[4])) * 0.005f; }
				// The base is clamped before any bonus is derived from it, so every base-scaled
				// bonus uses the clamped value.
				float base_pay = Mathf.Clamp(new_cvalue, 10000.0f, 2000000f);
				float cargo_bonus = item_basevalue * 0.05f;
				float size_bonus = item_basesize * GlobalVars.SANDBOX_missions_bonus_size * 0.25f;
				// new_faction must be a valid index into PLAYER_factions; for example, a score of
				// 2 on a base of 50000 adds 10000.
				float faction_bonus = GlobalVars.PLAYER_factions[new_faction].FACTIONscore * 0.1f * base_pay;
				float payment_bonus = GlobalVars.PLAYER_buff_mission_payment * base_pay;
				float amount_bonus = kill_bonus * base_pay;
				// A modifier of 1 adds nothing, 1.2 adds 20% of the base, and a value below 1
				// makes this negative.
				float pay_skew = base_pay * (GlobalVars.SANDBOX_missions_payment_mod - 1);
				float total_pay = 0.0f;
				total_pay += base_pay;
				total_pay += cargo_bonus;
				total_pay += size_bonus;
				total_pay += faction_bonus;
				total_pay += payment_bonus;
				total_pay += amount_bonus;
				total_pay += pay_skew;
				total_pay += new_expires;
				// Example trace: a base of 50000 with a cargo bonus of 500 and all other parts
				// zero gives 50500, which stays inside the 10000 to 3000000 range.
				total_pay = Mathf.Clamp(total_pay, 10000.0f, 3000000f);
				// Stores the eight components in this fixed order before the final clamp, so when
				// the clamp applies they do not add up to total_pay.
				string paydata = base_pay.ToString("F2") + "," + cargo_bonus.ToString("F2") + "," + size_bonus.ToString("F2") + "," + faction_bonus.ToString("F2") + "," + payment_bonus.ToString("F2") + "," + amount_bonus.ToString("F2") + "," + pay_skew.ToString("F2") + "," + new_expires.ToString("F2");
				MISSION_inventory.Add(new PLAYER_MISSION(new_id, new_time, new_key, new_data, new_desc, new_faction, 0, false, new_cvalue, item_basevalue, new_title, total_pay, paydata));
			}
		}
		// Shows the history log instead of a mission overview, goes back to page 1, and reapplies
		// the previous sort, which also rebuilds the list.
		mission_overview_box.SetActive(false);
		mission_log_box.SetActive(true);
		current_page = 1;
		sortMissions("LAST");
		mission_scroll.verticalNormalizedPosition = 1.0f;
	}
	//=======================================================================	
	public void filterMissionList(string mode)
	{
		mission_filter = mode;
		current_page = 1;
		// Ends any row-building coroutine still running, so rows from the old filter are not added
		// to the new list.
		StopAllCoroutines();
		showMissionsList();
	}
	//=======================================================================
	public void mouseOverFilter(string mode)
	{
		var_missions.text = mode;
	}
	//=======================================================================
	public void mouseOutFilter()
	{
		var_missions.text = "Showing (" + show_mission_count.ToString() + ") Missions";
	}
	//=======================================================================
	public void pageBackButton()
	{
		// Clicks on the first page do nothing, with no sound and no rebuild.
		if (current_page > 1)
		{
			current_page -= 1;
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
			StopAllCoroutines();
			showMissionsList();
		}
	}
	//=======================================================================
	public void pageNextButton()
	{
		if (current_page < current_page_max)
		{
			current_page += 1;
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
			StopAllCoroutines();
			showMissionsList();
		}
	}
	//=======================================================================
	public void perPage()
	{
		// Cycles the page size through 10, 20, 30, 40 and 50, then back to 10, and returns to page
		// 1 because the old page may no longer exist.
		items_page_max += 10;
		if (items_page_max > 50)
		{ items_page_max = 10; }
		var_perpage.text = items_page_max.ToString();
		current_page = 1;
		StopAllCoroutines();
		showMissionsList();
	}
	//=======================================================================
	public void searchMissions()
	{
		mission_filter = "SEARCH";
		StopAllCoroutines();
		showMissionsList();
	}
	//=======================================================================	
	public void showMissionsList()
	{
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		foreach (Transform child in mission_content_box.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		mission_count = 0;
		show_mission_count = 0;
		// This counting pass uses the same filter test as populateMissionsList, so the pager
		// matches the rows that get built.
		foreach (var item in MISSION_inventory)
		{
			string[] get_type_name = item.MISSIONdata.Split(new char[] { '#' });
			string search_string = search_field.text.ToUpper();
			// Search is case-insensitive over the title and description joined together; an empty
			// search field matches every mission because Contains("") is true.
			string search_compare = item.MISSIONtitle.ToUpper() + item.MISSIONdesc.ToUpper();
			if ((mission_filter == "ALL") || (mission_filter == get_type_name[0]) || ((mission_filter == "SEARCH") && (search_compare.Contains(search_string))))
			{
				mission_count += 1;
			}
		}
		// For example, 23 matches at 10 per page give 3 pages; the clamp keeps zero matches
		// showing as page 1 of 1.
		var var_currentpage_max = Mathf.CeilToInt((float)mission_count / (float)items_page_max);
		current_page_max = Mathf.Clamp(var_currentpage_max, 1, 99);
		TXT_page.text = "Page : " + (current_page).ToString() + " of " + current_page_max.ToString();
		var_perpage.text = items_page_max.ToString();
		mission_log.text = "Active Missions: ( " + GlobalVars.PLAYER_missions.Count.ToString() + " of " + GlobalVars.PLAYER_max_missions.ToString() + " )" + "\n";
		mission_log.text += "Payment Skill Bonus: " + (GlobalVars.PLAYER_buff_mission_payment * 100.0f).ToString("F1") + "%" + " \n";
		mission_log.text += "Loyalty Skill Bonus: " + (GlobalVars.PLAYER_buff_mission_rating * 100.0f).ToString("F1") + "%" + " \n";
		mission_log_2.text = "Missions Completed: " + GlobalVars.PLAYER_stats[26].STATpoints.ToString() + "\n";
		mission_log_2.text += "Missions Expired: " + GlobalVars.PLAYER_stats[27].STATpoints.ToString() + "\n";
		mission_log_2.text += "Missions Aborted: " + GlobalVars.PLAYER_stats[28].STATpoints.ToString() + "\n" + "\n";
		// The history columns are reloaded on every rebuild, not only when the log changes.
		loadMissionLog();
		StartCoroutine(populateMissionsList());
	}
	//=======================================================================	
	IEnumerator populateMissionsList()
	{
		mission_count = 0;
		show_mission_count = 0;
		foreach (var item in MISSION_inventory)
		{
			string[] get_type_name = item.MISSIONdata.Split(new char[] { '#' });
			string search_string = search_field.text.ToUpper();
			string search_compare = item.MISSIONtitle.ToUpper() + item.MISSIONdesc.ToUpper();
			if ((mission_filter == "ALL") || (mission_filter == get_type_name[0]) || ((mission_filter == "SEARCH") && (search_compare.Contains(search_string))))
			{
				// A match is shown only when its index among matches lies in [per-page × (page −
				// 1), per-page × page); with 10 per page, page 2 shows matches 10 to 19.
				if ((mission_count < (items_page_max * current_page)) && (mission_count >= (items_page_max * current_page) - items_page_max))
				{
					GameObject new_item = Instantiate(mission_list_item) as GameObject;
					new_item.transform.SetParent(mission_content_box.transform, false);
					new_item.GetComponent<mission_list_item>().MISSION_title.text = item.MISSIONtitle;
					new_item.GetComponent<mission_list_item>().MISSION_payment_data = item.MISSIONtotalpaydata;
					new_item.GetComponent<mission_list_item>().MISSION_payment = item.MISSIONtotalpay;                   
					new_item.GetComponent<mission_list_item>().MISSION_cvalue = item.MISSIONcvalue;
					new_item.GetComponent<mission_list_item>().MISSION_desc = item.MISSIONdesc;
					// MISSIONid must index DBMISSIONS, which supplies the overview text and the
					// image name.
					new_item.GetComponent<mission_list_item>().MISSION_overview = GlobalDatabase.DBMISSIONS[item.MISSIONid].MISSIONoverview;
					new_item.GetComponent<mission_list_item>().MISSION_image = GlobalDatabase.DBMISSIONS[item.MISSIONid].MISSIONimage.ToString();
					new_item.GetComponent<mission_list_item>().MISSION_overview_box = mission_overview_box;
					new_item.GetComponent<mission_list_item>().MISSION_log_box = mission_log_box;
					new_item.GetComponent<mission_list_item>().MISSION_data = item.MISSIONdata;
					new_item.GetComponent<mission_list_item>().MISSION_id = item.MISSIONid;
					new_item.GetComponent<mission_list_item>().MISSION_key = item.MISSIONkey;
					new_item.GetComponent<mission_list_item>().MISSION_factionid = item.MISSIONfactionid;
					new_item.GetComponent<mission_list_item>().list_mission_box = mission_content_box;
					show_mission_count += 1;
					// Rows appear one by one, 0.02 s apart, so a page of 10 takes about 0.2 s to
					// fill.
					yield return new WaitForSeconds(0.02f);
				}
				mission_count += 1;
			}
		}
		// This runs only if the coroutine is not stopped first, so the count shown on hover-out
		// depends on a finished build.
		var_missions.text = "Showing (" + show_mission_count.ToString() + ") Missions";
		// Scheduled with Invoke rather than as a coroutine, so StopAllCoroutines does not cancel a
		// pending completion check.
		Invoke("missionCheck", 2.0f);
	}
	//=======================================================================
	public void sortMissions(string sortby)
	{
		// All sort buttons go grey here; the comparer that actually runs turns its own button
		// white again.
		btn_sort_name.color = Color.grey;
		btn_sort_faction.color = Color.grey;
		btn_sort_type.color = Color.grey;
		btn_sort_level.color = Color.grey;
		btn_sort_pay.color = Color.grey;
		// "LAST" replaces the key with the stored one, and any other key becomes the new stored
		// one.
		if (sortby == "LAST") { sortby = sort_by_last; }
		else { sort_by_last = sortby; }
		// An empty key, meaning no sort has been picked yet, falls back to sorting by name.
		if (sortby == "NAME" || sortby == "") { MISSION_inventory.Sort(SortByName); }
		if (sortby == "FACTION") { MISSION_inventory.Sort(SortByFaction); }
		if (sortby == "TYPE") { MISSION_inventory.Sort(SortByType); }
		if (sortby == "LEVEL") { MISSION_inventory.Sort(SortByLevel); }
		if (sortby == "PAY") { MISSION_inventory.Sort(SortByPay); }
		if (sortby != "") { StopAllCoroutines(); }
		showMissionsList();
		mission_scroll.verticalNormalizedPosition = 1.0f;
	}
	//=======================================================================  
	public int SortByName(PLAYER_MISSION item_1, PLAYER_MISSION item_2)
	{
		// The comparers also highlight their button as a side effect of being called during the
		// sort.
		btn_sort_name.color = Color.white;
		return item_1.MISSIONtitle.CompareTo(item_2.MISSIONtitle);
	}
	//=======================================================================  
	public int SortByFaction(PLAYER_MISSION item_1, PLAYER_MISSION item_2)
	{
		btn_sort_faction.color = Color.white;
		return item_1.MISSIONfactionid.CompareTo(item_2.MISSIONfactionid);
	}
	//=======================================================================  
	public int SortByType(PLAYER_MISSION item_1, PLAYER_MISSION item_2)
	{
		btn_sort_type.color = Color.white;
		// Type and level are looked up in DBMISSIONS by id, because they are not stored on the
		// mission itself.
		return GlobalDatabase.DBMISSIONS[item_1.MISSIONid].MISSIONtype.CompareTo(GlobalDatabase.DBMISSIONS[item_2.MISSIONid].MISSIONtype);
	}
	//=======================================================================  
	public int SortByLevel(PLAYER_MISSION item_1, PLAYER_MISSION item_2)
	{
		btn_sort_level.color = Color.white;
		return GlobalDatabase.DBMISSIONS[item_1.MISSIONid].MISSIONlevel.CompareTo(GlobalDatabase.DBMISSIONS[item_2.MISSIONid].MISSIONlevel);
	}
	//=======================================================================  
	public int SortByPay(PLAYER_MISSION item_1, PLAYER_MISSION item_2)
	{
		btn_sort_pay.color = Color.white;
		// Sorts ascending by the clamped total pay.
		return item_1.MISSIONtotalpay.CompareTo(item_2.MISSIONtotalpay);
	}
	//=======================================================================
	public void mouseOverSortBtn(string details)
	{
		var_missions.text = details;
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
	}
	//=======================================================================
	public void mouseExitSortBtn(string details)
	{
		var_missions.text = "Showing (" + show_mission_count.ToString() + ") Missions";
	}
	//=======================================================================
	public void loadIcon(RawImage icon, string icon_filename)
	{
		// A missing file leaves the icon unchanged; the 2×2 texture is only a placeholder that
		// LoadImage resizes to the image's size.
		string path = Application.dataPath + "/MOD/events/" + icon_filename;
		Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		if (File.Exists(path))
		{
			byte[] data = File.ReadAllBytes(path);
			tex.LoadImage(data);
			icon.texture = tex;
		}
	}
	//=======================================================================
	public void closeMissionsPanel()
	{
		// Clears the route preview endpoints before hiding the panel.
		GlobalVars.MISSION_preview_to_id = -1;
		GlobalVars.MISSION_preview_from_id = -1;
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
		gameObject.SetActive(false);
		return;
	}
	//=======================================================================
	public void missionCheck()
	{
		MAIN_missions.GetComponent<MAIN_missions>().checkForCompleteMissions();
		return;
	}
	//=======================================================================
	public void updateMissionLog(string state, string type, string title, string pay, string location)
	{
		// The log is kept per savegame folder and must already exist, because ReadAllLines is
		// called on it.
		var local_path_new = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_missions.txt";
		var read_lines = File.ReadAllLines(local_path_new);
		int read_count = 0;
		int max_lines = 45;
		// Writes a header, then the new entry first, then at most 45 earlier entries with a known
		// state, so the file holds up to 46 entries and drops any other lines.
		string text_data = "//;LOG DATA FILE (Astrox Imperium)\r\n";
		text_data += state + ";" + type + ";" + title + ";" + pay + ";" + location + "\r\n";
		foreach (var item in read_lines)
		{
			string[] read_data = item.Split(';');
			if (read_data[0] == "ACCEPTED" || read_data[0] == "COMPLETED" || read_data[0] == "ABORTED" || read_data[0] == "EXPIRED")
			{
				read_count += 1;
				if (read_count <= max_lines)
				{
					text_data += item + "\r\n";
				}
			}
		}
		File.WriteAllText(local_path_new, text_data);
		loadMissionLog();
	}
	//=======================================================================
	public void loadMissionLog()
	{
		TXT_mission_log_state.text = "";
		TXT_mission_log_type.text = "";
		TXT_mission_log_title.text = "";
		TXT_mission_log_pay.text = "";
		TXT_mission_log_location.text = "";
		var local_path_new = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_missions.txt";
		string text_data_color = "";
		var read_lines = File.ReadAllLines(local_path_new);
		foreach (var item in read_lines)
		{
			string[] read_data = item.Split(';');
			// Lines starting with "//" are headers; every other line needs five fields and a
			// numeric fourth field.
			if (read_data[0] != "//")
			{
				text_data_color = "<color='white'>";
				// Aborted and expired entries are red, completed entries are lime, and accepted or
				// other states stay white.
				if (read_data[0] == "ABORTED" || read_data[0] == "EXPIRED")
				{ text_data_color = "<color='red'>"; }
				if (read_data[0] == "COMPLETED")
				{ text_data_color = "<color='lime'>"; }
				TXT_mission_log_state.text += text_data_color + read_data[0] + "</color>" + " \n";
				TXT_mission_log_type.text += read_data[1] + "\n";
				TXT_mission_log_title.text += read_data[2] + "\n";
				float conv_pay = float.Parse(read_data[3]);
				// "n0" shows the pay rounded to a whole number with digit-group separators.
				TXT_mission_log_pay.text += text_data_color + conv_pay.ToString("n0") + "</color>" + " \n";
				TXT_mission_log_location.text += read_data[4] + "\n";
			}
		}
	}
	//=======================================================================
	public void FadeIn()
	{
		this.gameObject.SetActive(true);
		alpha_fade = 0.0f;
		StartCoroutine(DoFade());
	}
	//=======================================================================
	IEnumerator DoFade()
	{
		// Needs a CanvasGroup on the same object.
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		while (alpha_fade < 1.0f)
		{
			// At 2.5 per second the panel reaches full opacity in about 0.4 s.
			alpha_fade += Time.deltaTime * 2.5f;
			canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0.0f, 1.0f);
			yield return null;
		}
		yield return null;
	}
	//=======================================================================
}
