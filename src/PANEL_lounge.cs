/*
 * Drives a station lounge panel with four tabbed boxes (news, mercenaries for hire, entertainment
 * and casino). Each box has a show method that moves the highlight, toggles the boxes and rebuilds
 * its list from GlobalVars, GlobalDatabase or text files in the savegame folder. List rows are
 * created from prefab objects and are given references back to boxes on this panel, such as the
 * mouseover, buy and log boxes. The entertainment tab stores the selected offer in the
 * VAR_entertain fields, and buyEntertainment then spends it. Hires are recorded through
 * updateMercLog, which rewrites the log file and redisplays it through loadMercLog.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PANEL_lounge : MonoBehaviour
{
	public GameObject news_button;
	public GameObject mercs_button;
	public GameObject casino_button;
	public GameObject entertain_button;

	/// <summary>
	/// Moved onto the position of the tab button whose box is shown, so it marks the active tab.
	/// </summary>
	public GameObject img_highlight;

	//row 1
	public GameObject box_news;
	/// <summary>
	/// Passed to each news row as NEWS_overview and set active again whenever the news tab is
	/// rebuilt.
	/// </summary>
	public GameObject box_news_overview;
	public GameObject news_content_box;
	public GameObject news_list_item;
	/// <summary>
	/// Shared detail box, hidden by the news and mercenary tabs. showNewsList fills it with the
	/// newest item and hands it to every news row.
	/// </summary>
	public GameObject news_mouseover_box;

	//row 2
	public GameObject box_mercs;
	public GameObject list_content_box;
	public GameObject merc_market_list_item;
	public GameObject merc_mouseover;
	public GameObject merc_log_box;

	//row 3
	public GameObject box_entertain;
	public GameObject entertain_content_box;
	public GameObject entertain_list_item;
	public GameObject box_entertain_buy;

	public GameObject box_casino;

	/// <summary>
	/// Handed to each mercenary row, and hidden each time the mercenary list is rebuilt.
	/// </summary>
	public GameObject merc_buy_item;

	public Text var_overview;
	public Text var_recent_body;
	public Text var_recent_title;
	public RawImage var_recent_img;
	public RawImage anchor_face_1;
	public RawImage anchor_face_2;

	public Text TXT_merc_log_type;
	public Text TXT_merc_log_level;
	public Text TXT_merc_log_ship;
	public Text TXT_merc_log_pay;
	public Text TXT_merc_log_location;

	public RawImage entertain_face_1;
	public RawImage entertain_face_2;
	public RawImage entertain_icon;
	public Text TXT_entertain_title;
	public Text TXT_entertain_type;
	public Text TXT_entertain_price;
	public Text TXT_entertain_desc;
	/// <summary>
	/// These three fields hold the offer that buyEntertainment acts on. showEntertainmentList sets
	/// all three from the first ENTERTAINMENT line of the station file.
	/// </summary>
	public float VAR_entertain_price;
	public string VAR_entertain_bonuses;
	public string VAR_entertain_image;

	/// <summary>
	/// Copy of GlobalVars.PLAYER_credits taken once in Start, so it does not follow later spending.
	/// </summary>
	public double show_credits;
	/// <summary>
	/// Running fade value that DoFade raises from 0 toward 1; FadeIn resets it to 0.
	/// </summary>
	public float alpha_fade;

	public Image MAIN_image_header;
	public Image MAIN_image_titlebar;
	public Image MAIN_image_background;

	void Start()
	{
		// Runs once when the component first starts, not on each reopening of the panel.
		show_credits = GlobalVars.PLAYER_credits;
	}

	/// <summary>
	/// Reapplies the option colors every frame after all Update calls, writing a color only when it
	/// differs, so a change to the UI color options recolors the open panel at once.
	/// </summary>
	private void LateUpdate()
	{
		//theming
		if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
		{
			MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
		}
		if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
		{
			MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
		{
			MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
		}
	}

    /// <summary>
    /// Switches to the news tab and rebuilds its rows from GlobalVars.PLAYER_news, with the
    /// last-added entry at the top. It fills the detail box with that entry and picks two anchor
    /// faces from the station filename. The same station gets the same faces for as long as the
    /// head lists are unchanged.
    /// </summary>
    public void showNewsList()
    {
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		img_highlight.transform.position = news_button.transform.position;
		box_news.SetActive(true);
		box_mercs.SetActive(false);
		box_casino.SetActive(false);
		box_entertain.SetActive(false);
		news_mouseover_box.SetActive(false);

		//clear the news list
		foreach (Transform child in news_content_box.transform)
		{
			// Destroy takes effect at the end of the frame, so the old rows are still children
			// while the new ones are added below them.
			Destroy(child.gameObject);
		}

		int COUNTER;
		string overview;
		string body;
		string location;
		string title;
		string type;
		string time;
		string image;

		//fill news list
		COUNTER = 0;
		overview = "";
		body = "";
		location = "";
		title = "";
		type = "";
		time = "";
		image = "";

		// Walks the list backwards so the last-added item becomes the top row. With an empty list
		// no rows are made and the detail strings below stay empty.
		for (int i = GlobalVars.PLAYER_news.Count - 1; i >= 0; i--)
		{
			PLAYER_NEWS THESKILL = GlobalVars.PLAYER_news[i];

			GameObject newItem;
			newItem = Instantiate(news_list_item);
			// Passing false keeps the prefab's local layout instead of its world position.
			newItem.transform.SetParent(news_content_box.transform, false);

			newItem.GetComponent<news_list_item>().NEWS_title.text = THESKILL.NEWStitle;
			newItem.GetComponent<news_list_item>().NEWS_type.text = THESKILL.NEWStype;
			newItem.GetComponent<news_list_item>().NEWS_location.text = THESKILL.NEWSlocation;
			// Time is shown with two decimals, so 12.5 shows as 12.50.
			newItem.GetComponent<news_list_item>().NEWS_time.text = THESKILL.NEWStime.ToString("F2");
			// Body, image and the item itself are stored on the row rather than written into a
			// Text.
			newItem.GetComponent<news_list_item>().NEWS_body = THESKILL.NEWSdesc;
			newItem.GetComponent<news_list_item>().NEWS_image = THESKILL.NEWSimage;
			newItem.GetComponent<news_list_item>().NEWS_mouseover_box = news_mouseover_box;
			newItem.GetComponent<news_list_item>().NEWS_overview = box_news_overview;
			newItem.GetComponent<news_list_item>().NEWS_dbitem = THESKILL;

			COUNTER++;
			// Only the first pass, which handles the newest item, fills the detail texts.
			if (COUNTER == 1)
			{
				time = "Time :" + THESKILL.NEWStime.ToString("F2");
				location = THESKILL.NEWSlocation;
				body = THESKILL.NEWSdesc;
				title = THESKILL.NEWStitle;
				type = THESKILL.NEWStype;
				image = THESKILL.NEWSimage;
			}
		}
		box_news_overview.SetActive(true);
		news_mouseover_box.GetComponent<news_mouseover>().NEWS_title.text = title;
		news_mouseover_box.GetComponent<news_mouseover>().NEWS_type.text = type;
		news_mouseover_box.GetComponent<news_mouseover>().NEWS_time.text = time;
		news_mouseover_box.GetComponent<news_mouseover>().NEWS_location.text = location;
		news_mouseover_box.GetComponent<news_mouseover>().NEWS_body.text = body;
		// With no news the filename is empty, so loadIcon finds no file and the previous texture
		// stays in place.
		loadIcon(var_recent_img, image);

		//get player station location
		string[] STATIONCLASS = GlobalVars.PLAYER_STATION_filename.Replace(".txt", "").Split('_');

		//set station anchors based on station location
		int VAR_anchorface1 = ((int.Parse(STATIONCLASS[1]) + int.Parse(STATIONCLASS[3])) * 7);
		// The station filename, minus .txt and split on underscores, must hold integers at parts 1
		// and 3. Their sum times 7 (line above) and times 3 (here) gives the two face indexes, so
		// parts 2 and 5 give 49 and 21.
		int VAR_anchorface2 = ((int.Parse(STATIONCLASS[1]) + int.Parse(STATIONCLASS[3])) * 3);
		// Repeated subtraction acts as a modulo for non-negative values: 49 with 20 heads becomes
		// 29, then 9.
		while (VAR_anchorface1 >= GlobalDatabase.NPC_all_heads.Count)
		{
			VAR_anchorface1 -= GlobalDatabase.NPC_all_heads.Count;
		}
		while (VAR_anchorface2 >= GlobalDatabase.NPC_accessory_heads.Count)
		{
			VAR_anchorface2 -= GlobalDatabase.NPC_accessory_heads.Count;
		}
		loadFaceIcon(anchor_face_1, GlobalDatabase.NPC_all_heads[VAR_anchorface1]);
		loadFaceIcon(anchor_face_2, GlobalDatabase.NPC_accessory_heads[VAR_anchorface2]);
	}

	/// <summary>
	/// Switches to the mercenary tab and rebuilds the hire list from the MERC lines of the current
	/// station's save file. Each line's ship file under MOD/ships_npc supplies stats and modules.
	/// Pilot name, faces and the default faction are randomized, so they change every time the tab
	/// opens. Finally it refreshes the hire log display.
	/// </summary>
	public void showMercsList()
	{
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		img_highlight.transform.position = mercs_button.transform.position;
		box_news.SetActive(false);
		box_mercs.SetActive(true);
		box_casino.SetActive(false);
		box_entertain.SetActive(false);
		news_mouseover_box.SetActive(false);
		merc_log_box.SetActive(true);
		merc_buy_item.SetActive(false); //disable the buy panel until an item is selected
		merc_mouseover.SetActive(false);

		//clear the mercenary lists
		foreach (Transform child in list_content_box.transform)
		{
			Destroy(child.gameObject);
		}

		//load list of mercenaries
		//1. load the station file
		string[] readStationText = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + GlobalVars.PLAYER_STATION_filename);

		//COUNT MERCS
		foreach (string stationItem in readStationText)
		{
			//split the text line
			string[] splitStationItem = stationItem.Split(';');

			//process mercs into merc list
			if (splitStationItem[0] == "MERC")
			{
				// MERC lines carry the level at part 1 and the ship filename at part 3. The NPC
				// ship file is read even when the merc is then skipped.
				string temp_shipfilename = splitStationItem[3];

				//open mercenary ship file
				string[] readMercShipText = File.ReadAllLines(Application.dataPath + "/MOD/ships_npc/" + temp_shipfilename);

				//process only unemployed mercenaries
				if (!File.Exists(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + temp_shipfilename))
				{
					// Only ships without a same-named file in the savegame's ships folder reach
					// here. The defaults below stand when the ship file lacks a key, and numeric
					// keys must parse or the method throws.
					float VAR_merc_xp = 0f;
					float VAR_merc_next_level_xp = 0f;
					int VAR_merc_level = 0;
					float VAR_merc_loyalty = 0f;
					float VAR_merc_payroll = 0f;
					string VAR_merc_owner = "none";
					string VAR_merc_name = "none";
					string VAR_merc_type = "none";
					string VAR_merc_class = "none";
					string VAR_merc_description = "none";
					string VAR_merc_filename = "";
					int VAR_merc_faction_id = 0;
					float VAR_merc_shield = 0f;
					float VAR_merc_armor = 0f;
					float VAR_merc_energy = 0f;
					float VAR_merc_cargo = 0f;
					string VAR_merc_specialty = "none";
					string VAR_merc_face = "";
					string VAR_merc_face2 = "";
					string VAR_merc_module = "";

					// Random index into PLAYER_factions. It is replaced by the station faction id
					// minus one if the ship file has a SHIP_faction_id line; that line's own value
					// is not read.
					VAR_merc_faction_id = UnityEngine.Random.Range(0, GlobalVars.PLAYER_factions.Count);

					//process ship for mercenary information
					foreach (string readMercItem in readMercShipText)
					{
						//split the text line
						string[] splitMercItem = readMercItem.Split(';');

						// Each ship file line is a key;value pair, and a later repeat of a key
						// overwrites the earlier value.
						if (splitMercItem[0] == "SHIP_xp") { VAR_merc_xp = float.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_next_level_xp") { VAR_merc_next_level_xp = float.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_level") { VAR_merc_level = int.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_loyalty") { VAR_merc_loyalty = float.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_payroll") { VAR_merc_payroll = float.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_talent") { string zzz = splitMercItem[1]; }
						if (splitMercItem[0] == "SHIP_owner") { VAR_merc_owner = splitMercItem[1]; }
						if (splitMercItem[0] == "SHIP_name") { VAR_merc_name = splitMercItem[1]; }
						if (splitMercItem[0] == "SHIP_type") { VAR_merc_type = splitMercItem[1]; }
						if (splitMercItem[0] == "SHIP_class") { VAR_merc_class = splitMercItem[1]; }
						if (splitMercItem[0] == "SHIP_filename") { VAR_merc_filename = splitMercItem[1]; }
						if (splitMercItem[0] == "SHIP_base_shield") { VAR_merc_shield = float.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_base_armor") { VAR_merc_armor = float.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_base_energy") { VAR_merc_energy = float.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_base_cargo") { VAR_merc_cargo = float.Parse(splitMercItem[1]); }
						if (splitMercItem[0] == "SHIP_description") { VAR_merc_description = splitMercItem[1]; }
						if (splitMercItem[0] == "SHIP_faction_id") { VAR_merc_faction_id = (GlobalVars.PLAYER_station_faction_id - 1); }
						if (splitMercItem[0] == "SHIP_talent") { VAR_merc_specialty = splitMercItem[1]; }

						// Module lines give a DBITEMS index at part 2. Each module adds one line,
						// colored by the item's subclass, to the text stored for the merc.
						if (splitMercItem[0] == "MODULE" || splitMercItem[0] == "PMODULE")
						{
							//get item id
							int tempitemid = int.Parse(splitMercItem[2]);

							//get item subclass
							string tempitembonusclass = GlobalDatabase.DBITEMS[tempitemid].DBsubclass;

							//pass module information, item name and level, into module list
							if (tempitembonusclass == "GUN" || tempitembonusclass == "LAUNCHER" || tempitembonusclass == "LASER" || tempitembonusclass == "BEAM" || tempitembonusclass == "TORPEDO")
							{
								VAR_merc_module = VAR_merc_module + "<color='cyan'>" + GlobalDatabase.DBITEMS[tempitemid].DBname + "</color>" + "   Level: " + GlobalDatabase.DBITEMS[tempitemid].DBlevel.ToString() + "\n";
							}
							else if (tempitembonusclass == "MINER" || tempitembonusclass == "SALVAGE")
							{
								VAR_merc_module = VAR_merc_module + "<color='yellow'>" + GlobalDatabase.DBITEMS[tempitemid].DBname + "</color>" + "   Level: " + GlobalDatabase.DBITEMS[tempitemid].DBlevel.ToString() + "\n";
							}
							else if (tempitembonusclass == "ECM" || tempitembonusclass == "CLOAK")
							{
								VAR_merc_module = VAR_merc_module + "<color='magenta'>" + GlobalDatabase.DBITEMS[tempitemid].DBname + "</color>" + "   Level: " + GlobalDatabase.DBITEMS[tempitemid].DBlevel.ToString() + "\n";
							}
							else if (tempitembonusclass == "SCANNER" || tempitembonusclass == "SHIELD" || tempitembonusclass == "TRACTOR")
							{
								VAR_merc_module = VAR_merc_module + "<color='green'>" + GlobalDatabase.DBITEMS[tempitemid].DBname + "</color>" + "   Level: " + GlobalDatabase.DBITEMS[tempitemid].DBlevel.ToString() + "\n";
							}
							else
							{
								VAR_merc_module = VAR_merc_module + "<color='white'>" + GlobalDatabase.DBITEMS[tempitemid].DBname + "</color>" + "   Level: " + GlobalDatabase.DBITEMS[tempitemid].DBlevel.ToString() + "\n";
							}
						}
					}

					//randomize the mercenary heads
					bool random_gender = UnityEngine.Random.value > 0.5f;
					int rtemp;
					int rtemp_accessory;
					rtemp = 0;
					// The accessory index is drawn from the full accessory list whatever the
					// gender, and the clamps below keep it in range.
					rtemp_accessory = UnityEngine.Random.Range(0, GlobalDatabase.NPC_accessory_heads.Count);
					if(rtemp_accessory > (GlobalDatabase.NPC_accessory_heads.Count - 1))
					{
						rtemp_accessory -= (GlobalDatabase.NPC_accessory_heads.Count - 1);
					}

					// Gender chooses between the male and female head lists for the main face; the
					// accessory comes from the shared list either way.
					if (random_gender)
					{
						rtemp = UnityEngine.Random.Range(0, GlobalDatabase.NPC_male_heads.Count);
						rtemp_accessory = UnityEngine.Mathf.Clamp(rtemp_accessory, 0, GlobalDatabase.NPC_accessory_heads.Count - 1);
						
						VAR_merc_face = GlobalDatabase.NPC_male_heads[rtemp];
						VAR_merc_face2 = GlobalDatabase.NPC_accessory_heads[rtemp_accessory];
					}
					else
					{
						rtemp = UnityEngine.Random.Range(0, GlobalDatabase.NPC_female_heads.Count);
						rtemp_accessory = UnityEngine.Mathf.Clamp(rtemp_accessory, 0, GlobalDatabase.NPC_accessory_heads.Count - 1);
						
						VAR_merc_face = GlobalDatabase.NPC_female_heads[rtemp];
						VAR_merc_face2 = GlobalDatabase.NPC_accessory_heads[rtemp_accessory];
					}
						
					//generate new random name for the pilot
					VAR_merc_owner = "Pilot " + GameObject.Find("MAIN_generator").GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");

					//add mercenary to the market list
					GameObject newMercItem;
					// Each row gets its data plus references to this panel's list, mouseover, buy
					// and log boxes. updateImages is called last, after both face filenames are
					// set.
					newMercItem = Instantiate(merc_market_list_item);
					newMercItem.transform.SetParent(list_content_box.transform, false);
					newMercItem.GetComponent<merc_market_list_item>().list_merc_content_box = list_content_box;
					newMercItem.GetComponent<merc_market_list_item>().merc_filename = VAR_merc_filename;
					newMercItem.GetComponent<merc_market_list_item>().merc_owner = VAR_merc_owner;
					newMercItem.GetComponent<merc_market_list_item>().merc_pilot.text = VAR_merc_owner;
					newMercItem.GetComponent<merc_market_list_item>().merc_name.text = VAR_merc_name;
					newMercItem.GetComponent<merc_market_list_item>().merc_type.text = VAR_merc_type;
					newMercItem.GetComponent<merc_market_list_item>().merc_class.text = VAR_merc_class;
					newMercItem.GetComponent<merc_market_list_item>().merc_mouseover = merc_mouseover;
					newMercItem.GetComponent<merc_market_list_item>().merc_specialty.text = VAR_merc_specialty;
					newMercItem.GetComponent<merc_market_list_item>().merc_face1_img_filename = VAR_merc_face;
					newMercItem.GetComponent<merc_market_list_item>().merc_face2_img_filename = VAR_merc_face2;

					//do level and buffs
					float temp_merc_level;
					float temp_merc_mod;
					float temp_merc_payroll;
					// Level comes from the station line, not from SHIP_level. The stat multiplier
					// is 1 plus level/10, and payroll is base payroll times level minus base
					// payroll times the cost buff. For example, payroll 100, level 3 and buff 0.2
					// give a multiplier of 1.3 and a payroll of 300 - 20 = 280.
					temp_merc_level = float.Parse(splitStationItem[1]);
					temp_merc_mod = 1f + ((float)((float)temp_merc_level / 10f));
					temp_merc_payroll = (float)((VAR_merc_payroll * temp_merc_level) - (VAR_merc_payroll * GlobalVars.PLAYER_buff_merc_cost));

					//add them to the list
					newMercItem.GetComponent<merc_market_list_item>().merc_level.text = temp_merc_level.ToString("F0");
					// n0 formats with group separators and no decimals, so 1280.4 shows as 1,280.
					newMercItem.GetComponent<merc_market_list_item>().merc_payroll.text = "Payroll: " + temp_merc_payroll.ToString("n0");
					newMercItem.GetComponent<merc_market_list_item>().merc_payroll_price = temp_merc_payroll;

					// Base stats are scaled by the level multiplier, so a base shield of 200 at
					// level 3 shows 260.
					newMercItem.GetComponent<merc_market_list_item>().merc_details =
						"Shield " + (VAR_merc_shield * temp_merc_mod).ToString() +
						"\nArmor " + (VAR_merc_armor * temp_merc_mod).ToString() +
						"\nEnergy " + (VAR_merc_energy * temp_merc_mod).ToString() +
						"\nCargo " + (VAR_merc_cargo * temp_merc_mod).ToString();
					newMercItem.GetComponent<merc_market_list_item>().merc_module = VAR_merc_module;

					//get merc faction
					float temp_merc_rating_required;
					// The required faction rating is level times 0.1, reduced by the rating buff
					// fraction and then scaled by the sandbox hire modifier. Level 3 with buff 0.2
					// and modifier 1 gives 0.3 - 0.06 = 0.24.
					temp_merc_rating_required = (float)((float)temp_merc_level * 0.1f) - (float)((float)temp_merc_level * 0.1f * GlobalVars.PLAYER_buff_merc_rating_required);
					temp_merc_rating_required *= GlobalVars.SANDBOX_merc_faction_hire_modifier;

					// Name and current score come from the same PLAYER_factions entry, so the row
					// holds the score next to the requirement.
					newMercItem.GetComponent<merc_market_list_item>().merc_faction = GlobalVars.PLAYER_factions[VAR_merc_faction_id].FACTIONname;
					newMercItem.GetComponent<merc_market_list_item>().merc_faction_rating = GlobalVars.PLAYER_factions[VAR_merc_faction_id].FACTIONscore;
					newMercItem.GetComponent<merc_market_list_item>().merc_faction_required = temp_merc_rating_required;
					newMercItem.GetComponent<merc_market_list_item>().merc_desc.text = VAR_merc_description;
					newMercItem.GetComponent<merc_market_list_item>().merc_buy_item = merc_buy_item;
					newMercItem.GetComponent<merc_market_list_item>().merc_log_box = merc_log_box;
					newMercItem.GetComponent<merc_market_list_item>().updateImages();
				}
			}
		}

		//load list of recent mercenary hires from log_merc.txt and display in merc log box
		loadMercLog();
	}

    /// <summary>
    /// Switches to the entertainment tab, lists every ENTERTAINMENT line of the station save file
    /// and preselects the first one into the detail texts and the VAR_entertain fields. With no
    /// offers it shows a placeholder and hides the buy box. Anchor faces are derived from the
    /// station filename as on the news tab, but with factors 5 and 9.
    /// </summary>
    public void showEntertainmentList()
    {
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		box_news.SetActive(false);
		box_mercs.SetActive(false);
		box_casino.SetActive(false);
		box_entertain.SetActive(true);
		box_entertain_buy.SetActive(true);
		img_highlight.transform.position = entertain_button.transform.position;

		int COUNTER;

		//clear the lounge entertainment list box
		foreach (Transform child in entertain_content_box.transform)
		{
			Destroy(child.gameObject);
		}

		//load list of entertainment
		//1. load the station file
		string[] readStationText = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + GlobalVars.PLAYER_STATION_filename);

		// Counts the listed offers; it limits the preselection to the first offer and detects an
		// empty list afterwards.
		COUNTER = 0;
		//COUNT ENTERTAINMENTS
		foreach (string stationItem in readStationText)
		{
			//split the text line
			string[] splitStationItem = stationItem.Split(';');

			//process entertainment into entertainment list
			if (splitStationItem[0] == "ENTERTAINMENT")
			{
				float temp_price;
				// After the tag, ENTERTAINMENT lines hold title, bonuses, price, type, image and
				// description in parts 1 to 6. The price must parse as a float.
				temp_price = float.Parse(splitStationItem[3]);

				//add entertainment service to the lounge entertainment list box
				GameObject newEntertainItem;
				newEntertainItem = Instantiate(entertain_list_item);
				newEntertainItem.transform.SetParent(entertain_content_box.transform, false);
				newEntertainItem.GetComponent<entertain_list_item>().ENTERTAIN_title.text = splitStationItem[1];
				newEntertainItem.GetComponent<entertain_list_item>().ENTERTAIN_details.text = splitStationItem[4] + " / <color='lime'>" + temp_price.ToString("n0") + "</color>";
				newEntertainItem.GetComponent<entertain_list_item>().ENTERTAIN_bonuses = splitStationItem[2];
				newEntertainItem.GetComponent<entertain_list_item>().ENTERTAIN_price = temp_price;
				newEntertainItem.GetComponent<entertain_list_item>().ENTERTAIN_type = splitStationItem[4];
				newEntertainItem.GetComponent<entertain_list_item>().ENTERTAIN_img_filename = splitStationItem[5];
				newEntertainItem.GetComponent<entertain_list_item>().ENTERTAIN_description = splitStationItem[6];
				// Each row keeps a reference to this panel's object.
				newEntertainItem.GetComponent<entertain_list_item>().PANEL_lounge = this.gameObject;
				
				//set entertain icon and description to first entertainment item in list
				if (COUNTER < 1)
                {
					loadIcon(entertain_icon, splitStationItem[5]);
					TXT_entertain_title.text = splitStationItem[1];
					TXT_entertain_type.text = splitStationItem[4];
					TXT_entertain_price.text = temp_price.ToString("n0");
					VAR_entertain_price = temp_price;
					VAR_entertain_bonuses = splitStationItem[2];
					VAR_entertain_image = splitStationItem[5];
					TXT_entertain_desc.text = splitStationItem[6];
				}

				//add counter so that it won't be done for all entertainment items
				COUNTER++;
			}
		}
		
		// No ENTERTAINMENT line was found, so the buy box activated above is hidden again.
		if (COUNTER < 1)
        {
			loadIcon(entertain_icon, "blank.png");
			TXT_entertain_title.text = "No Entertainment Available";
			TXT_entertain_type.text = "";
			TXT_entertain_price.text = "";
			TXT_entertain_desc.text = "There is no entertainment currently available at this station.";
			box_entertain_buy.SetActive(false);
		}

		//get player station location
		string[] STATIONCLASS = GlobalVars.PLAYER_STATION_filename.Replace(".txt", "").Split('_');

		//set station anchors based on station location
		int VAR_anchorface1 = ((int.Parse(STATIONCLASS[1]) + int.Parse(STATIONCLASS[3])) * 5);
		// Same derivation as the news anchors with factors 5 and 9, so parts 2 and 5 give 35 and
		// 45 before wrapping.
		int VAR_anchorface2 = ((int.Parse(STATIONCLASS[1]) + int.Parse(STATIONCLASS[3])) * 9);
		while (VAR_anchorface1 >= GlobalDatabase.NPC_all_heads.Count)
		{
			VAR_anchorface1 -= GlobalDatabase.NPC_all_heads.Count;
		}
		while (VAR_anchorface2 >= GlobalDatabase.NPC_accessory_heads.Count)
		{
			VAR_anchorface2 -= GlobalDatabase.NPC_accessory_heads.Count;
		}

		loadFaceIcon(entertain_face_1, GlobalDatabase.NPC_all_heads[VAR_anchorface1]);
		loadFaceIcon(entertain_face_2, GlobalDatabase.NPC_accessory_heads[VAR_anchorface2]);
	}
	
	/// <summary>
	/// If the player's credits cover VAR_entertain_price, the price is spent. The morale and
	/// loyalty from VAR_entertain_bonuses are then added to each nearby fleet ship, capped at 1,
	/// and the result is reported in the shared message box. Otherwise it shows a
	/// not-enough-credits message and changes nothing.
	/// </summary>
	public void buyEntertainment()
    {
		if (GlobalVars.PLAYER_credits >= VAR_entertain_price)
        {
			GlobalVars.PLAYER_credits -= VAR_entertain_price;

			//BOOST FLEET
			string tempfleetreport = "";
			// Bonuses are a comma list whose first two values are the morale and loyalty
			// increments, such as 0.1,0.05; both must parse as floats.
			string[] tempbonus = VAR_entertain_bonuses.Split(',');
			float temp_morale;
			float temp_loyalty;
			temp_morale = float.Parse(tempbonus[0]);
			temp_loyalty = float.Parse(tempbonus[1]);
			
			//add the bonuses to the fleet
			foreach (PLAYER_FLEET FLEETITEM in GlobalVars.PLAYER_fleet)
            {
				//check whether the fleet ship is within range, else warn the player.
				if (FLEETITEM.FLEETgameobject != null)
                {
					// Ships closer than 500 units to the player's ship get the bonus. Fleet
					// entries with no game object are skipped without a report, and farther ships
					// are named in the report.
					if (Vector3.Distance(FLEETITEM.FLEETgameobject.transform.position, GlobalGUIVars.SHIP_gameobject.transform.position) < 500)
					{
						FLEETITEM.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_morale += temp_morale;
						FLEETITEM.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_loyalty += temp_loyalty;
						// Both values are capped at 1 after adding, so 0.95 plus 0.1 ends at 1.
						if (FLEETITEM.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_morale > 1f)
						{
							FLEETITEM.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_morale = 1f;
						}
						if (FLEETITEM.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_loyalty > 1f)
						{
							FLEETITEM.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_loyalty = 1f;
						}
					}
					else
					{
						tempfleetreport = tempfleetreport + "The mercenary " + FLEETITEM.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_owner + " is not currently docked with your fleet, and will not receive this entertainment bonus.\n\n";
					}
				}
			}
			// The report lists only out-of-range ships and is empty when every ship with a game
			// object was in range.
			GameObject msgpanel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			msgpanel.SetActive(true);
			msgpanel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = TXT_entertain_title.text + " purchased";
			msgpanel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have purchased the '" + TXT_entertain_title.text + "' for each member of your fleet at the entertainment level of the station lounge. This entertainment package has adjusted the morale and loyalty of your crew.\n\n" + "<color='orange'>" + tempfleetreport + "</color>";
			// The box shows the offer's image and is refreshed with updateMsg once all its fields
			// are set.
			msgpanel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = VAR_entertain_image;
			msgpanel.GetComponent<PANEL_msgbox>().updateMsg();
		}
        else
        {
			GameObject msgpanel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			msgpanel.SetActive(true);
			msgpanel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Need additional Credits.";
			msgpanel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required credits to purchase the '" + TXT_entertain_title.text + "' for each member of your fleet. Come back when you do.";
			msgpanel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
			msgpanel.GetComponent<PANEL_msgbox>().updateMsg();
		}
	}

    /// <summary>
    /// Only toggles the boxes and the highlight; nothing is filled into the casino box here.
    /// </summary>
    public void showCasinoList()
    {
		box_news.SetActive(false);
		box_mercs.SetActive(false);
		box_casino.SetActive(true);
		box_entertain.SetActive(false);
		img_highlight.transform.position = casino_button.transform.position;
	}

    /// <summary>
    /// Hides the whole panel object; each tab's list is rebuilt the next time that tab is shown.
    /// </summary>
    public void closeLoungePanel()
    {
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Empties the player's news list, then rebuilds the news tab, which is left with no rows and
	/// blank details.
	/// </summary>
	public void clearAllNewsItems()
	{
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

		GlobalVars.PLAYER_news.Clear();
		showNewsList();
	}

	/// <summary>
	/// Looks for the file under MOD/events first, then MOD/objects, and loads the first match into
	/// a new texture whose 2 by 2 size LoadImage replaces. If neither file exists, the icon keeps
	/// its current texture.
	/// </summary>
	public void loadIcon(RawImage icon, string icon_filename)
	{
		string tempimagefile = Application.dataPath + "/MOD/events/" + icon_filename;
		string tempimagefile2 = Application.dataPath + "/MOD/objects/" + icon_filename;
		Texture2D tempImage = new Texture2D(2, 2, TextureFormat.RGBA32, false);
		if (File.Exists(tempimagefile))
		{
			byte[] tempFileData = File.ReadAllBytes(tempimagefile);
			tempImage.LoadImage(tempFileData);
			icon.texture = tempImage;
		}
		else if (File.Exists(tempimagefile2))
		{
			byte[] tempFileData = File.ReadAllBytes(tempimagefile2);
			tempImage.LoadImage(tempFileData);
			icon.texture = tempImage;
		}
	}

	/// <summary>
	/// Works like loadIcon but reads only from the NPC faces folder; a missing file leaves the icon
	/// unchanged.
	/// </summary>
	public void loadFaceIcon(RawImage icon, string icon_filename)
	{
		string tempimagefile = Application.dataPath + "/MOD/scripting/npcs/faces/" + icon_filename;
		Texture2D tempImage = new Texture2D(2, 2, TextureFormat.RGBA32, false);
		if (File.Exists(tempimagefile))
		{
			byte[] tempFileData = File.ReadAllBytes(tempimagefile);
			tempImage.LoadImage(tempFileData);
			icon.texture = tempImage;
		}
	}
	
	/// <summary>
	/// Puts a new hire entry at the top of log_merc.txt and keeps at most 45 older entries, so the
	/// file holds up to 46 entries with the newest first. It then redisplays the log. The five
	/// values are joined with semicolons, matching the columns loadMercLog splits.
	/// </summary>
	public void updateMercLog(string type, string level, string ship, string pay, string location)
    {
		//add a new line to the log_merc.txt in savegame directory
		string[] readMercLog = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_merc.txt");

		int COUNTER;
		int COUNTERLIMIT;
		COUNTER = 0;
		COUNTERLIMIT = 45;

		string writestring = "";
		// The header starts with //; so both this method and loadMercLog skip it as a comment
		// line.
		writestring = "//;LOG DATA FILE (Astrox Imperium)" + "\r\n";
		writestring = writestring + (type + ";" + level + ";" + ship + ";" + pay + ";" + location) + "\r\n";

		//sort process, limits sorting process to 45 total lines in log file
		foreach (string mercLog in readMercLog)
		{
			//split the text line
			string[] splitMercLog = mercLog.Split(';');

			// Only non-comment lines count toward the limit of 45, and lines beyond it are dropped
			// from the rewritten file.
			if (splitMercLog[0] != "//")
			{
				COUNTER++;
				if (COUNTER <= COUNTERLIMIT)
				{
					writestring = writestring + mercLog + "\r\n";
				}
			}
		}
		
		File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_merc.txt", writestring);
	
		//reload the merc log
		loadMercLog();
	}

	/// <summary>
	/// Rebuilds the five log columns from log_merc.txt, one row per non-comment line. Each such
	/// line needs at least five semicolon-separated fields.
	/// </summary>
	public void loadMercLog()
    {
		//clear all
		TXT_merc_log_type.text = "";
		TXT_merc_log_level.text = "";
		TXT_merc_log_ship.text = "";
		TXT_merc_log_pay.text = "";
		TXT_merc_log_location.text = "";

		//write all
		string[] readMercList = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_merc.txt");
		foreach (string logItem in readMercList)
		{
			//split the current text line
			string[] splitLogItem = logItem.Split(';');
			
			//ignore comments
			if(splitLogItem[0] != "//")
            {
				TXT_merc_log_type.text = TXT_merc_log_type.text + splitLogItem[0] + "\n";
				TXT_merc_log_level.text = TXT_merc_log_level.text + splitLogItem[1] + "\n";
				TXT_merc_log_ship.text = TXT_merc_log_ship.text + splitLogItem[2] + "\n";
				TXT_merc_log_pay.text = TXT_merc_log_pay.text + splitLogItem[3] + "\n";
				TXT_merc_log_location.text = TXT_merc_log_location.text + splitLogItem[4] + "\n";
			}
		}
	}

	//alpha fade in when loaded
	public void FadeIn()
	{
		// Activates the object first, since a coroutine can only start on an active object, then
		// restarts the fade from zero.
		this.gameObject.SetActive(true);
		alpha_fade = 0;
		StartCoroutine(DoFade());
	}

	/// <summary>
	/// Raises alpha_fade by 2.5 per second of frame time and copies it, clamped to 0..1, into the
	/// CanvasGroup, so a full fade takes about 0.4 seconds. The object needs a CanvasGroup
	/// component.
	/// </summary>
	IEnumerator DoFade()
	{
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		while (alpha_fade < 1)
		{
			alpha_fade += Time.deltaTime * 2.5f;
			canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
			yield return null;
		}

		yield return null;
	}
}
