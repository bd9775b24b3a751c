/*
 * Builds and drives one ship row in the station hangar list, working against the panel_hangar
 * object it looks up on start. Start reads the public HSHIP_* fields that fill this row, loads the
 * ship and manufacturer icons, and fills the row's labels. Hovering fills the shared hover box,
 * and clicking opens the sell or activate dialogs. Activating runs as a coroutine guarded by the
 * hangar's is_switching_ships flag: it repairs and saves the current ship, rewrites the SHIP rows
 * in player_data.txt, destroys the old ship object and spawns the new one, then reloads the dock
 * list. Moving a remote ship also rewrites that file, and only if the player can pay.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class list_dock_script : MonoBehaviour
{
	public GameObject HANGAR_gameobject;

	public GameObject PANEL_hangar;

	public GameObject hangar_mouseover_box;

	public GameObject hangar_log_box;

	public GameObject hangar_buy_ship;

	public GameObject hangar_sell_ship;

	public GameObject MAIN_camera;

	public Text var_name;

	public Text var_class;

	public Text var_type;

	public Text var_price;

	public Text var_level;

	public Image switching_pbar;

	public string HSHIP_mode;

	public string HSHIP_icon_filename;

	public string HSHIP_manufacturer_filename;

	public int HSHIP_id;

	public int HSHIP_skilllevel;

	public string HSHIP_name;

	public string HSHIP_type;

	public string HSHIP_class;

	public string HSHIP_location;

	public float HSHIP_base_shield;

	public float HSHIP_base_armor;

	public float HSHIP_base_energy;

	public float HSHIP_base_cargo;

	public float HSHIP_base_speed;

	public float HSHIP_base_thrust;

	public float HSHIP_base_mass;

	public float HSHIP_base_turn;

	public float HSHIP_collider_x;

	public float HSHIP_collider_y;

	public float HSHIP_collider_z;

	public int HSHIP_passive_slots;

	public int HSHIP_active_slots;

	public float HSHIP_base_lifesupport;

	public float HSHIP_base_engine_burn;

	public float HSHIP_base_recharge;

	public float HSHIP_base_scan_speed;

	public int HSHIP_base_scan_max_targets;

	public float HSHIP_base_scan_pulsespeed;

	public float HSHIP_base_scan_pulserange;

	public float HSHIP_base_price;

	public float HSHIP_price_modifier;

	public string HSHIP_description;

	public string HSHIP_specials;

	public RawImage HSHIP_img_icon;

	public RawImage HSHIP_img_manufacturer;

	public float HSHIP_price;

	public float HSHIP_base_drones;

	public float HSHIP_base_impact_res;

	public float HSHIP_base_energy_res;

	public float HSHIP_base_explosive_res;

	public Color HSHIP_material_color_a;

	public Color HSHIP_material_color_b;

	public string HSHIP_material_tex_a;

	public string HSHIP_material_tex_b;

	public Image btn_ship_color;

	public Image btn_ship_accent_color;

	public float HSHIP_move_cost;

	public GameObject HSHIP_img_state;

	public GameObject list_hangar_content_box;

	public string SHIP_fullpath_file;

	/// <summary>
	/// Clears is_switching_ships each time a row is created, caches the shared hangar boxes, and
	/// shows the active-ship marker only when this row's save path equals the player's current ship
	/// path.
	/// </summary>
	private void Start()
	{
		PANEL_hangar = GameObject.Find("panel_hangar");
		PANEL_hangar.GetComponent<PANEL_hangar>().is_switching_ships = false;
		hangar_mouseover_box = PANEL_hangar.GetComponent<PANEL_hangar>().hangar_mouseover_box;
		hangar_log_box = PANEL_hangar.GetComponent<PANEL_hangar>().hangar_log_box;
		hangar_buy_ship = PANEL_hangar.GetComponent<PANEL_hangar>().hangar_buy_ship;
		hangar_sell_ship = PANEL_hangar.GetComponent<PANEL_hangar>().hangar_sell_ship;
		MAIN_camera = GameObject.Find("MAIN_camera");
		// The ship icon name gets ".png" appended here, while the manufacturer name is passed as
		// stored.
		HSHIP_img_icon.texture = loadIcon(HSHIP_icon_filename + ".png");
		HSHIP_img_manufacturer.texture = loadIcon(HSHIP_manufacturer_filename);
		// The list shows 55% of base price times modifier, so base 100000 with modifier 1.2 gives
		// 120000 and displays "66,000". The hover box and sell dialog use 55% of base price alone.
		HSHIP_price = HSHIP_base_price * HSHIP_price_modifier;
		btn_ship_color.color = HSHIP_material_color_a;
		btn_ship_accent_color.color = HSHIP_material_color_b;
		var_name.text = HSHIP_name;
		var_class.text = HSHIP_class;
		var_type.text = HSHIP_type;
		var_price.text = (HSHIP_price * 0.55f).ToString("n0");
		var_level.text = "Operation Skill Level : " + HSHIP_skilllevel;
		if (SHIP_fullpath_file == GlobalVars.PLAYER_SHIP_fullpath_filename)
		{
			HSHIP_img_state.SetActive(value: true);
		}
	}

	/// <summary>
	/// Reapplies the UI colour option to this row's background every frame, so a colour change in
	/// the options shows at once. The lookup requires a child named "img_bg_box".
	/// </summary>
	private void LateUpdate()
	{
		base.gameObject.transform.Find("img_bg_box").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
	}

	/// <summary>
	/// Looks in the current save's ships folder first and falls back to the MOD ships folder. If
	/// neither file exists, it returns the blank 2x2 texture rather than null.
	/// </summary>
	public Texture2D loadIcon(string filename)
	{
		string text = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + filename;
		if (!File.Exists(text))
		{
			text = Application.dataPath + "/MOD/ships/" + filename;
		}
		Texture2D texture2D = new Texture2D(2, 2, TextureFormat.RGB24, false);
		if (File.Exists(text))
		{
			byte[] data = File.ReadAllBytes(text);
			texture2D.LoadImage(data);
		}
		return texture2D;
	}

	public void clickShipActivateButton()
	{
		// The dialog is turned off and back on with list_dock_btn assigned in between, so it is
		// re-enabled already pointing at this row. The mode and move-cost text are set after it is
		// active.
		PANEL_hangar.GetComponent<PANEL_hangar>().hangar_activate_ship.SetActive(value: false);
		mouseRollOver();
		PANEL_hangar.GetComponent<PANEL_hangar>().hangar_activate_ship.GetComponent<hangar_active_ship>().list_dock_btn = base.gameObject;
		PANEL_hangar.GetComponent<PANEL_hangar>().hangar_activate_ship.SetActive(value: true);
		PANEL_hangar.GetComponent<PANEL_hangar>().hangar_activate_ship.GetComponent<hangar_active_ship>().mode = HSHIP_mode;
		PANEL_hangar.GetComponent<PANEL_hangar>().hangar_activate_ship.GetComponent<hangar_active_ship>().var_price.text = HSHIP_move_cost.ToString("n0");
	}

	/// <summary>
	/// The is_switching_ships check stops a second activation coroutine from starting while one is
	/// still running.
	/// </summary>
	public void startActivateShip()
	{
		if (!PANEL_hangar.GetComponent<PANEL_hangar>().is_switching_ships)
		{
			StartCoroutine(activateShip());
		}
	}

	/// <summary>
	/// The flag is raised first and cleared at the end on every path. If the chosen ship is already
	/// the active one, nothing else happens.
	/// </summary>
	private IEnumerator activateShip()
	{
		PANEL_hangar.GetComponent<PANEL_hangar>().is_switching_ships = true;
		if (MAIN_gui.UI_PANEL[5].activeSelf)
		{
			MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel(null, "close");
		}
		if (SHIP_fullpath_file != GlobalVars.PLAYER_SHIP_fullpath_filename)
		{
			// Activation only goes ahead if the player has the skill for this ship's class at this
			// row's skill level. Otherwise a message box explains the requirement.
			if (PANEL_hangar.GetComponent<PANEL_hangar>().checkForShipOperationSkill(HSHIP_class, HSHIP_skilllevel))
			{
				MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(10);
				// Repair cost is missing armour times the world modifier, reduced by the player's
				// buff fraction. For example, max 1000 and armour 600 with modifier 2 and buff
				// 0.25 gives 400*2 = 800, minus 200 = 600. Credits drop by that amount times the
				// sandbox modifier, and the armour is refilled before saveActiveShipData stores
				// the old ship.
				float repair_cost = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor) * GlobalVars.WORLD_OPTIONS_repair_armor_modfier;
				repair_cost -= repair_cost * GlobalVars.PLAYER_buff_armor_repair_cost;
				if (repair_cost > 0f)
				{
					GlobalVars.PLAYER_credits -= repair_cost * GlobalVars.SANDBOX_repair_armor_modfier;
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor;
				}
				MAIN_vars.GO.GetComponent<MAIN_vars>().saveActiveShipData();
				// The progress bar rises in fifths, from 0.2 to 1.0, with a 0.1 second wait
				// between stages.
				switching_pbar.fillAmount = 0.2f;
				yield return new WaitForSeconds(0.1f);
				string old_ship = GlobalVars.PLAYER_SHIP_fullpath_filename;
				// The global path is switched before the file rewrite, so the row comparison below
				// matches the new ship against it.
				GlobalVars.PLAYER_SHIP_fullpath_filename = SHIP_fullpath_file;
				string player_file = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_data.txt";
				string[] player_lines = File.ReadAllLines(player_file);
				string fsave_string = "";
				Vector3 fpos = GlobalVars.PLAYER_docked_at_position;
				string[] array = player_lines;
				// Every SHIP row needs at least nine semicolon fields, or the indexing throws. The
				// new ship's row is set True;False and keeps its own station and sector. The old
				// ship's row is cleared and given the player's station. Both take the docked
				// position with two decimals. Other SHIP rows have their flags cleared and keep
				// their fields, and non-SHIP lines are copied as they are. Every line is rejoined
				// with CRLF.
				foreach (string line2 in array)
				{
					string[] row = line2.Split(';');
					if (row[0] == "SHIP")
					{
						if (row[1] == GlobalVars.PLAYER_SHIP_fullpath_filename)
						{
							fsave_string = fsave_string + row[0] + ";" + row[1] + ";True;False;" + row[4] + ";" + row[5] + ";" + fpos.x.ToString("F2") + ";" + fpos.y.ToString("F2") + ";" + fpos.z.ToString("F2") + "\r\n";
						}
						else if (row[1] == old_ship)
						{
							fsave_string = fsave_string + row[0] + ";" + row[1] + ";False;False;" + GlobalVars.PLAYER_STATION_filename + ";" + row[5] + ";" + fpos.x.ToString("F2") + ";" + fpos.y.ToString("F2") + ";" + fpos.z.ToString("F2") + "\r\n";
						}
						else
						{
							fsave_string = fsave_string + row[0] + ";" + row[1] + ";False;False;" + row[4] + ";" + row[5] + ";" + row[6] + ";" + row[7] + ";" + row[8] + "\r\n";
						}
					}
					else
					{
						fsave_string = fsave_string + line2 + "\r\n";
					}
				}
				File.WriteAllText(player_file, fsave_string);
				yield return new WaitForSeconds(0.1f);
				switching_pbar.fillAmount = 0.4f;
				// The outgoing ship's position and rotation are stored globally before its object
				// is destroyed.
				GlobalVars.PLAYER_active_ship_position = GlobalGUIVars.SHIP_gameobject.transform.position;
				GlobalVars.PLAYER_active_ship_rotation = GlobalGUIVars.SHIP_gameobject.transform.rotation;
				// Drones in the old ship's inventory are destroyed before the ship, so none
				// outlive it.
				if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory.Count > 0)
				{
					foreach (GameObject item in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_drone_inventory)
					{
						Object.Destroy(item);
					}
				}
				yield return new WaitForSeconds(0.1f);
				switching_pbar.fillAmount = 0.6f;
				// The docked target is read before Destroy, so the new ship can inherit it.
				GameObject OLD_SHIP_docked_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_docked_target;
				Object.Destroy(GlobalGUIVars.SHIP_gameobject);
				yield return new WaitForSeconds(0.1f);
				switching_pbar.fillAmount = 0.8f;
				// The new ship is spawned from the prefab at the origin. It is marked docked and
				// owned as "activated", and takes the new path before updateShipStats runs.
				GlobalGUIVars.SHIP_gameobject = (GameObject)Object.Instantiate(GlobalPrefabs.ITEMPF[0], Vector3.zero, Quaternion.identity);
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_fullpath_filename = GlobalVars.PLAYER_SHIP_fullpath_filename;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station = true;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_docked_target = OLD_SHIP_docked_target;
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_owner = "activated";
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().updateShipStats();
				// Life support is reset only when its panel exists.
				if (!(PANEL_lifesupport.GO == null))
				{
					PANEL_lifesupport.GO.GetComponent<PANEL_lifesupport>().resetLS();
				}
				yield return new WaitForSeconds(0.1f);
				switching_pbar.fillAmount = 1f;
				GameObject MSGBOX3 = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX3.SetActive(value: true);
				MSGBOX3.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "You have activated the " + HSHIP_name;
				MSGBOX3.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have activated the " + HSHIP_name + " from the station dock hangar. Your old ship will remain at the station dock until you decide to pilot it again.";
				// The extra charge note shows repair_cost before the sandbox modifier is applied.
				if (repair_cost > 0f)
				{
					Text mSGBOX_body = MSGBOX3.GetComponent<PANEL_msgbox>().MSGBOX_body;
					mSGBOX_body.text = mSGBOX_body.text + "\n\n<color='orange'>Your old ship had some damage, and needed repairs before it could be stored. For safety reason, these repairs have been made, and you have been charged " + repair_cost.ToString("n0") + " credits.</color>";
				}
				MSGBOX3.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "activate_ship.png";
				MSGBOX3.GetComponent<PANEL_msgbox>().updateMsg();
				// The hangar panel is looked up again before the log entry is written. The log
				// records this ship with the station name and sector shown on the station panel.
				PANEL_hangar = GameObject.Find("panel_hangar");
				PANEL_hangar.GetComponent<PANEL_hangar>().updateHangarLog("PILOT", HSHIP_name, "0", GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text + " in " + GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_sector.text);
				// The dock list is reloaded after a short delay rather than straight away.
				Invoke("updateDockList", 0.1f);
			}
			else
			{
				GameObject MSGBOX2 = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX2.SetActive(value: true);
				MSGBOX2.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Operation Skill Required";
				MSGBOX2.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot pilot this ship until you train the required skill. Level " + HSHIP_skilllevel + " " + HSHIP_class + " Ship Operation is required to verify your ability to pilot this star ship. Come back after you have trained the skill to the proper level.";
				MSGBOX2.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_skill.png";
				MSGBOX2.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}
		PANEL_hangar.GetComponent<PANEL_hangar>().is_switching_ships = false;
	}

	/// <summary>
	/// Does nothing except the sound while the buy, sell or activate dialog is open, so those
	/// dialogs keep the hover box. Otherwise it swaps the log box for the hover box and copies this
	/// row's stats into it.
	/// </summary>
	public void mouseRollOver()
	{
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
		if (!hangar_buy_ship.activeSelf && !hangar_sell_ship.activeSelf && !PANEL_hangar.GetComponent<PANEL_hangar>().hangar_activate_ship.activeSelf)
		{
			hangar_mouseover_box.SetActive(value: true);
			hangar_log_box.SetActive(value: false);
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().HSHIP_id = HSHIP_id;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_name.text = HSHIP_name;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_type.text = HSHIP_type;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_class.text = HSHIP_class;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_shield.text = HSHIP_base_shield.ToString();
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_armor.text = HSHIP_base_armor.ToString();
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_energy.text = HSHIP_base_energy.ToString();
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_cargo.text = HSHIP_base_cargo.ToString();
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_thrust.text = "Thrust \n" + HSHIP_base_thrust;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_mass.text = "Mass \n" + HSHIP_base_mass;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_turn.text = "Turn Speed \n" + HSHIP_base_turn;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_passive_slots.text = HSHIP_passive_slots.ToString();
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_active_slots.text = HSHIP_active_slots.ToString();
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_lifesupport.text = HSHIP_base_lifesupport.ToString();
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_engine_burn.text = "Engine Burn \n" + HSHIP_base_engine_burn;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_recharge.text = "Recharge \n" + HSHIP_base_recharge;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_max_targets.text = "Max Targets \n" + HSHIP_base_scan_max_targets.ToString();
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_scan_range.text = "Scan Range \n" + HSHIP_base_scan_pulserange;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_scan_speed.text = "Scan Speed \n" + HSHIP_base_scan_pulsespeed;
			// Both price labels get 55% of base price, so base 100000 shows "55,000".
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_price.text = (HSHIP_base_price * 0.55f).ToString("n0");
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_price.text = (HSHIP_base_price * 0.55f).ToString("n0");
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_drones.text = "Drones \n" + HSHIP_base_drones;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_impact_res.text = "Impact Res. \n" + HSHIP_base_impact_res;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_energy_res.text = "Energy Res. \n" + HSHIP_base_energy_res;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_base_explosive_res.text = "Explosive Res. \n" + HSHIP_base_explosive_res;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_description.text = HSHIP_description;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_img_icon.texture = HSHIP_img_icon.texture;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_img_manufacturer.texture = HSHIP_img_manufacturer.texture;
			// The carousel is handed the icon filename without the ".png" suffix that Start adds.
			SHIPYARD_carousel.GO.GetComponent<SHIPYARD_carousel>().loadCarouselShip(HSHIP_icon_filename);
			string temp_specials = "";
			// Specials are comma-separated name#value pairs, and each value must parse as a float.
			// For example, "Shield#0.15" becomes a green "Shield bonus %15", and "Speed#-0.1"
			// becomes a red "Speed penalty %10". A zero value takes the penalty branch and prints
			// "%0" or "%-0".
			if (HSHIP_specials != "" && HSHIP_specials != null)
			{
				string[] array = HSHIP_specials.Split(',');
				foreach (string vars in array)
				{
					string[] _vars = vars.Split('#');
					if (float.Parse(_vars[1]) > 0f)
					{
						temp_specials = temp_specials + "<color='green'>" + _vars[0] + " bonus %" + (float.Parse(_vars[1]) * 100f).ToString("F0") + "</color>\n";
					}
					else
					{
						temp_specials = temp_specials + "<color='red'>" + _vars[0] + " penalty %" + (float.Parse(_vars[1]) * -100f).ToString("F0") + "</color>\n";
					}
				}
			}
			else
			{
				temp_specials = "<color='grey'>This ship has no specials.</color>\n";
			}
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_specials.text = temp_specials;
			hangar_mouseover_box.GetComponent<hangar_mouse_over>().SHIP_location.text = HSHIP_location;
		}
	}

	/// <summary>
	/// Brings the log box back only when no buy, sell or activate dialog is open, mirroring
	/// mouseRollOver.
	/// </summary>
	public void mouseRollOut()
	{
		if (!hangar_buy_ship.activeSelf && !hangar_sell_ship.activeSelf && !PANEL_hangar.GetComponent<PANEL_hangar>().hangar_activate_ship.activeSelf)
		{
			hangar_mouseover_box.SetActive(value: false);
			hangar_log_box.SetActive(value: true);
		}
	}

	/// <summary>
	/// Shifts the list content sideways. A wheel delta of 0.1 with sensitivity 1 gives 0.1 * -50 =
	/// -5 along x, and z is always forced to 1.
	/// </summary>
	public void mouseScroll()
	{
		Vector2 vector = list_hangar_content_box.transform.position;
		float num = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -50f);
		list_hangar_content_box.transform.position = new Vector3(vector.x + num, vector.y, 1f);
	}

	public void clickSellShip()
	{
		// The sell dialog opens only for ships other than the one being piloted. It gets the icon
		// filename as the ship id and 55% of base price as both text and float.
		if (SHIP_fullpath_file != GlobalVars.PLAYER_SHIP_fullpath_filename)
		{
			hangar_mouseover_box.SetActive(value: true);
			hangar_log_box.SetActive(value: false);
			hangar_sell_ship.SetActive(value: true);
			hangar_sell_ship.GetComponent<hangar_sell_ship>().SHIP_filename = HSHIP_icon_filename;
			hangar_sell_ship.GetComponent<hangar_sell_ship>().SHIP_name = HSHIP_name;
			hangar_sell_ship.GetComponent<hangar_sell_ship>().SHIP_price = (HSHIP_base_price * 0.55f).ToString("n0");
			hangar_sell_ship.GetComponent<hangar_sell_ship>().SHIP_price_float = HSHIP_base_price * 0.55f;
			hangar_sell_ship.GetComponent<hangar_sell_ship>().var_price.text = (HSHIP_base_price * 0.55f).ToString("n0");
			return;
		}
		GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
		MSGBOX.SetActive(value: true);
		MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Cannot sell active ship " + HSHIP_name;
		MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Yeah, basically that. You cannot sell the ship you are currently piloting. Grab another ship and activate it, then you can sell this one.";
		MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "activate_ship.png";
		MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
	}

	public void updateDockList()
	{
		PANEL_hangar.GetComponent<PANEL_hangar>().loadDockFromStation();
	}

	/// <summary>
	/// The ship row is matched by this entry's save path, so only that SHIP row is moved to this
	/// station and sector with both flags cleared.
	/// </summary>
	public void moveShipToStation()
	{
		// Non-matching lines are copied verbatim, and the matched row keeps its position fields.
		// The new text is built before the credit check but written only if the move is paid for.
		string ship_filename_to_move = "";
		string file = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_data.txt";
		string[] lines = File.ReadAllLines(file);
		string save_string = "";
		string[] array = lines;
		foreach (string line in array)
		{
			string[] row = line.Split(';');
			if (row[0] == "SHIP" && row[1] == SHIP_fullpath_file)
			{
				save_string = save_string + row[0] + ";" + row[1] + ";False;False;" + GlobalVars.PLAYER_STATION_filename + ";" + GlobalVars.PLAYER_sector + ";" + row[6] + ";" + row[7] + ";" + row[8] + "\r\n";
				ship_filename_to_move = row[1];
			}
			else
			{
				save_string = save_string + line + "\r\n";
			}
		}
		// If no SHIP row matched this path, it returns with no charge, message or write.
		if (!(ship_filename_to_move != ""))
		{
			return;
		}
		// Credits equal to the move cost are enough, so 500 credits pay a 500 move and leave 0.
		if (GlobalVars.PLAYER_credits >= HSHIP_move_cost)
		{
			GlobalVars.PLAYER_credits -= HSHIP_move_cost;
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
			GameObject MSGBOX2 = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			MSGBOX2.SetActive(value: true);
			MSGBOX2.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "You have moved the " + HSHIP_name;
			MSGBOX2.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have moved the " + HSHIP_name + " from a remote station hangar to this station. This ship will remain at the station dock until you decide to pilot it again.";
			MSGBOX2.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "move_ship.png";
			MSGBOX2.GetComponent<PANEL_msgbox>().updateMsg();
			File.WriteAllText(file, save_string);
			// The dock list reloads after half a second so the moved ship appears here.
			Invoke("updateDockList", 0.5f);
		}
		else
		{
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
			GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			MSGBOX.SetActive(value: true);
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not Enough Credits for this Transport";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently to not have the required credits to perform this ship move. Come back when you do!";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
			MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
		}
	}
}
