/*
 * Drives a Unity UI panel for a ship's four life support slots: food, water, thermal and waste.
 * updateLS reads the installed item ids from the SHIP component on GlobalGUIVars.SHIP_gameobject
 * and looks each one up in GlobalDatabase.DBITEMS. It fills the slot widgets, builds the overview
 * text and then calls updatePbar. updatePbar redraws the life support bar, the sector environment
 * comparison and the dock timer, and Update repeats it about once a second. addToLifeSupport and
 * removeLifeSupportItem move items between the ship's slots and its cargo, refresh through
 * updateLS after changing a slot, and rely on the panel's copied slot ids matching the ship.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PANEL_lifesupport : MonoBehaviour
{
	// Life Support Items
	public int LS_food_id;
	public int LS_water_id;
	public int LS_thermal_id;
	public int LS_waste_id;
	// Life Support Bonus
	public float LS_food_bonus;
	public float LS_water_bonus;
	public float LS_thermal_bonus;
	public float LS_waste_bonus;
	// GUI Items
	public Image LS_food_meter;
	public Image LS_water_meter;
	public Image LS_thermal_meter;
	public Image LS_waste_meter;
	public RawImage LS_food_icon;
	public RawImage LS_water_icon;
	public RawImage LS_thermal_icon;
	public RawImage LS_waste_icon;
	/// <summary>
	/// Texture that resetLS puts on all four icons; updateLS instead loads blank.png from disk for
	/// empty slots.
	/// </summary>
	public Texture2D blank;
	/// <summary>
	/// Bar whose x scale, from 0 to 1, shows current over maximum life support; only updatePbar
	/// sets it.
	/// </summary>
	public Image LS_pbar;
	public float LS_max;
	public float LS_current;
	public float LS_drain;
	public Text var_food;
	public Text var_water;
	public Text var_thermal;
	public Text var_waste;
	public Text var_food_bonus;
	public Text var_water_bonus;
	public Text var_thermal_bonus;
	public Text var_waste_bonus;
	public Text var_food_lvl;
	public Text var_water_lvl;
	public Text var_thermal_lvl;
	public Text var_waste_lvl;
	public float ls_food_modifier;
	public float ls_water_modifier;
	public float ls_thermal_modifier;
	public float ls_waste_modifier;
	public Text var_overview;
	public Text var_environment;
	public Text var_current_ls;
	public Text var_dock_timer;
	/// <summary>
	/// Group of remove buttons, visible only while GlobalVars.PLAYER_isdocked is true; Start hides
	/// it and Update toggles it once a second, matching the docked check in removeLifeSupportItem.
	/// </summary>
	public GameObject remove_btns;
	/// <summary>
	/// Seconds since the last periodic refresh in Update.
	/// </summary>
	public float update_timer = 0;
	/// <summary>
	/// Set in Start to this panel's GameObject so other scripts can reach the panel through the
	/// class; it holds the most recently started instance.
	/// </summary>
	public static GameObject GO;

	// Fadeto Transition
	public float alpha_fade;
	public Image MAIN_image_header;
	public Image MAIN_image_background;

	void Start()
	{
		GO = this.gameObject;
		remove_btns.SetActive(false);
		// Fills the panel once at start; if no ship exists yet, updateLS does nothing and the
		// widgets keep their scene values until a later call.
		updateLS();
	}
	
	void Update()
	{
		// Once the accumulated time passes one second it is set to zero rather than reduced by
		// one, so the leftover fraction is dropped.
		update_timer += Time.deltaTime;
		if (update_timer > 1.0f)
		{
			update_timer = 0;
			if (GlobalVars.PLAYER_isdocked)
			{
				remove_btns.SetActive(true);
			} else {
				remove_btns.SetActive(false);
			}
			// Only the bar, environment and dock timer are refreshed here; slot contents change
			// only when updateLS is called.
			updatePbar();
		}

		// Header and background follow the global UI colours every frame, assigning only when they
		// differ.
		if (MAIN_image_header.color!=GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
		{
			MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
		}
		
		if (MAIN_image_background.color!=GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
		{
			MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
		}

	}
	
	/* -= LIFE SUPPORT =- */

	public void resetLS()
	{
		// Clears the panel's slot copies and every widget without touching the ship's own slot
		// ids; the delayed updateLS reloads everything from the ship, so the blank state shows
		// only briefly.
		LS_food_id = 0;
		LS_water_id = 0;
		LS_thermal_id = 0;
		LS_waste_id = 0;
		
		LS_food_bonus = 0;
		LS_water_bonus = 0;
		LS_thermal_bonus = 0;
		LS_waste_bonus = 0;
		
		var_food.text = "";
		var_water.text = "";
		var_thermal.text = "";
		var_waste.text = "";
		var_food_bonus.text = "";
		var_water_bonus.text = "";
		var_thermal_bonus.text = "";
		var_waste_bonus.text = "";
		var_food_lvl.text = "";
		var_water_lvl.text = "";
		var_thermal_lvl.text = "";
		var_waste_lvl.text = "";
		
		LS_food_meter.fillAmount = 0;
		LS_water_meter.fillAmount = 0;
		LS_thermal_meter.fillAmount = 0;
		LS_waste_meter.fillAmount = 0;
		
		LS_food_icon.texture = blank;
		LS_water_icon.texture = blank;
		LS_thermal_icon.texture = blank;
		LS_waste_icon.texture = blank;
		
		var_overview.text = "";
		var_environment.text = "";
		var_current_ls.text = "";
		var_dock_timer.text = "";
		// Invoke finds updateLS by its name string after 0.25 seconds, so renaming that method
		// breaks this call without a compile error.
		Invoke("updateLS",(0.25f));
	}
	
	public void updateLS()
	{
		// Without a ship the whole refresh is skipped, including updatePbar.
		if (GlobalGUIVars.SHIP_gameobject!=null){
		// Each slot follows the same pattern: an id above zero is an installed item, and zero or
		// below means empty. For an item, the bonus is the ship's base life support times the
		// item's DBvalue_2 parsed as a float. With base 10 and DBvalue_2 "1.5", the bonus is 15
		// and shows as "15.0".
		LS_food_id = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_food_id;
		if (LS_food_id > 0)
		{
			LS_food_bonus = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[LS_food_id].DBvalue_2);
			var_food.text = GlobalDatabase.DBITEMS[LS_food_id].DBname;
			var_food_bonus.text = LS_food_bonus.ToString("F1");
			loadIcon(LS_food_icon,GlobalDatabase.DBITEMS[LS_food_id].DBimage);
			// Meter fill is a tenth of the item level, so level 7 fills 0.7 and level 10 fills the
			// meter.
			LS_food_meter.fillAmount = GlobalDatabase.DBITEMS[LS_food_id].DBlevel*0.10f;
			var_food_lvl.text = GlobalDatabase.DBITEMS[LS_food_id].DBlevel.ToString();
		} else {
			// An empty slot zeroes its bonus so it adds nothing to the totals below.
			LS_food_bonus=0;
			var_food.text = "None";
			var_food_bonus.text = "0";
			// If blank.png is not in the items folder, loadIcon leaves the previous icon in place.
			loadIcon(LS_food_icon,"blank.png");
			LS_food_meter.fillAmount = 0;
			var_food_lvl.text = "0";
		}
		
		LS_water_id = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_water_id;
		if (LS_water_id > 0)
		{
			LS_water_bonus = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[LS_water_id].DBvalue_2);
			var_water.text = GlobalDatabase.DBITEMS[LS_water_id].DBname;
			var_water_bonus.text = LS_water_bonus.ToString("F1");
			loadIcon(LS_water_icon,GlobalDatabase.DBITEMS[LS_water_id].DBimage);
			LS_water_meter.fillAmount = GlobalDatabase.DBITEMS[LS_water_id].DBlevel*0.10f;
			var_water_lvl.text = GlobalDatabase.DBITEMS[LS_water_id].DBlevel.ToString();
		} else {
			LS_water_bonus = 0;
			var_water.text = "None";
			var_water_bonus.text = "0";
			loadIcon(LS_water_icon,"blank.png");
			LS_water_meter.fillAmount = 0;
			var_water_lvl.text = "0";
		}
		
		LS_thermal_id = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_thermal_id;
		if (LS_thermal_id > 0)
		{
			LS_thermal_bonus = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[LS_thermal_id].DBvalue_2);
			var_thermal.text = GlobalDatabase.DBITEMS[LS_thermal_id].DBname;
			var_thermal_bonus.text = LS_thermal_bonus.ToString("F1");
			loadIcon(LS_thermal_icon,GlobalDatabase.DBITEMS[LS_thermal_id].DBimage);
			LS_thermal_meter.fillAmount = GlobalDatabase.DBITEMS[LS_thermal_id].DBlevel*0.10f;
			var_thermal_lvl.text = GlobalDatabase.DBITEMS[LS_thermal_id].DBlevel.ToString();
		} else {
			LS_thermal_bonus = 0;
			var_thermal.text = "None";
			var_thermal_bonus.text = "0";
			loadIcon(LS_thermal_icon,"blank.png");
			LS_thermal_meter.fillAmount = 0;
			var_thermal_lvl.text = "0";
		}
		
		LS_waste_id = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_waste_id;
		if (LS_waste_id > 0)
		{
			LS_waste_bonus = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_lifesupport * float.Parse(GlobalDatabase.DBITEMS[LS_waste_id].DBvalue_2);
			var_waste.text = GlobalDatabase.DBITEMS[LS_waste_id].DBname;
			var_waste_bonus.text = LS_waste_bonus.ToString("F1");
			loadIcon(LS_waste_icon,GlobalDatabase.DBITEMS[LS_waste_id].DBimage);
			LS_waste_meter.fillAmount = GlobalDatabase.DBITEMS[LS_waste_id].DBlevel*0.10f;
			var_waste_lvl.text = GlobalDatabase.DBITEMS[LS_waste_id].DBlevel.ToString();
		} else {
			LS_waste_bonus = 0;
			var_waste.text = "None";
			var_waste_bonus.text = "0";
			loadIcon(LS_waste_icon,"blank.png");
			LS_waste_meter.fillAmount = 0;
			var_waste_lvl.text = "0";
		}
		
		// Update Overview
		
		float lsb = LS_food_bonus + LS_water_bonus + LS_thermal_bonus + LS_waste_bonus;
		// lsb is the sum of the four slot bonuses. The skills bonus multiplies lsb by the sum of
		// the four per-system player buffs, plus lsb times the max buff. With lsb 20, a buff sum
		// of 0.3 and a max buff of 0.1, it is 20*0.3 + 20*0.1 = 8.
		float plsb = GlobalVars.PLAYER_buff_ship_foodls + GlobalVars.PLAYER_buff_ship_waterls + GlobalVars.PLAYER_buff_ship_thermalls + GlobalVars.PLAYER_buff_ship_wastels;
		plsb = (lsb*plsb) + (lsb*GlobalVars.PLAYER_buff_ship_maxls);
		string t = "";
		// The overview uses rich text colour tags; slot names come from the texts just set, so
		// empty slots read None.
		t = "<color=silver>Food Synthesis : </color>" + var_food.text + " (<color=lime>+" + LS_food_bonus.ToString("F1") + "</color>)\n";
		t += "<color=silver>Water Filtration : </color>" + var_water.text + " (<color=lime>+" + LS_water_bonus.ToString("F1") + "</color>)\n";
		t += "<color=silver>Thermal Control : </color>" + var_thermal.text + " (<color=lime>+" + LS_thermal_bonus.ToString("F1") + "</color>)\n";
		t += "<color=silver>Waste Management : </color>" + var_waste.text + " (<color=lime>+" + LS_waste_bonus.ToString("F1") + "</color>)\n\n";
		t += "Ship Base Life Support : (<color=lime>+" + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_lifesupport.ToString("F1") + "</color>)\n";
		t += "Life Support Bonus : (<color=lime>+" + lsb.ToString("F1") + "</color>)\n";
		t += "Life Support Skills Bonus : (<color=lime>+" + plsb.ToString("F1") + "</color>)\n";
		// The total is read from the ship as stored, not computed from the lines above.
		t += "Total Life Support : (<color=cyan>+" + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport.ToString("F1") + "</color>)\n";
		var_overview.text = t;
		// Ship stats are recalculated after the overview text is built and before updatePbar, so
		// the bar reads whatever values updateShipStats leaves.
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().updateShipStats();
		
		updatePbar();
		}
	}
	
	public void updatePbar()
	{
		// Life Support
		float percent = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport) * 100.0f;
		// percent is current over maximum life support times 100, so 45 of 60 gives 75 and an x
		// scale of 0.75. Values above 100 give a full bar, and values at or below 0 give an empty
		// one. With a maximum of zero, a positive current divides to infinity and gives a full
		// bar, while a zero current gives NaN, which fails both tests and lands in the empty
		// branch.
		if (percent > 100)
		{
			LS_pbar.transform.localScale = new Vector3(1,1,1);
		} else if(percent > 0) {
			LS_pbar.transform.localScale = new Vector3(percent / 100, 1, 1);
		} else {
			LS_pbar.transform.localScale = new Vector3(0,1,1);
			percent = 0;
		}
		var_current_ls.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport.ToString("F1") + " / " + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport.ToString("F1");
		
		// Sector values for the current location; each is compared with the matching installed
		// item's DBvalue_2, and an empty slot counts as 0.
		float sls_food_n = GlobalVars.SECTOR_ls_food;
		float sls_water_n = GlobalVars.SECTOR_ls_water;
		float sls_thermal_n = GlobalVars.SECTOR_ls_thermal;
		float sls_waste_n = GlobalVars.SECTOR_ls_waste;
		
		float SHIP_ls_food   = 0.0f;
		float SHIP_ls_water   = 0.0f;
		float SHIP_ls_thermal = 0.0f;
		float SHIP_ls_waste   = 0.0f;
		
		if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_food_id > 0)
		{
			SHIP_ls_food = float.Parse(GlobalDatabase.DBITEMS[GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_food_id].DBvalue_2);
		}
		if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_water_id > 0)
		{
			SHIP_ls_water = float.Parse(GlobalDatabase.DBITEMS[GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_water_id].DBvalue_2);
		}
		if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_thermal_id > 0)
		{
			SHIP_ls_thermal = float.Parse(GlobalDatabase.DBITEMS[GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_thermal_id].DBvalue_2);
		}
		if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_waste_id > 0)
		{
			SHIP_ls_waste = float.Parse(GlobalDatabase.DBITEMS[GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_waste_id].DBvalue_2);
		}
		// This local drain only feeds the environment text; the ship's life support value is not
		// changed here.
		float LS_drain = 0.0f;
		// Check Environment
		float _lsfn = SHIP_ls_food - sls_food_n;
		float _lswn = SHIP_ls_water - sls_water_n;
		float _lstn = SHIP_ls_thermal - sls_thermal_n;
		float _lshn = SHIP_ls_waste - sls_waste_n;
		// Differences are item value minus sector value, and only shortfalls count: each negative
		// difference adds to the drain and surpluses never offset them. A food item of 2 against a
		// sector value of 3.5, with a water surplus of 1, gives a drain of -1.5.
		if (_lsfn < 0) { LS_drain += _lsfn; }
		if (_lswn < 0) { LS_drain += _lswn; }
		if (_lstn < 0) { LS_drain += _lstn; }
		if (_lshn < 0) { LS_drain += _lshn; }
		// Update Visuals
		string t = "";
		// Each line turns red when its difference is negative and cyan otherwise, matching the
		// terms added to the drain.
		string fs_clr = "cyan";
		if (_lsfn < 0) { fs_clr = "red"; }
		t = "<color=silver>Luminous Flux : </color>" + GlobalVars.SECTOR_ls_food.ToString() + " (<color=" + fs_clr + ">" + _lsfn.ToString("F2") + "</color>)\n";
		fs_clr = "cyan";
		if (_lswn < 0) { fs_clr = "red"; }
		t += "<color=silver>Hydrospheric Density : </color>" + GlobalVars.SECTOR_ls_water.ToString() + " (<color=" + fs_clr + ">" + _lswn.ToString("F2") + "</color>)\n";
		fs_clr = "cyan";
		if (_lstn < 0) { fs_clr = "red"; }
		t += "<color=silver>External Temperature : </color>" + GlobalVars.SECTOR_ls_thermal.ToString() + " (<color=" + fs_clr + ">" + _lstn.ToString("F2") + "</color>)\n";
		fs_clr = "cyan";
		if (_lshn < 0) { fs_clr = "red"; }
		t += "<color=silver>Bio / Radioactive Toxicity : </color>" + GlobalVars.SECTOR_ls_waste.ToString() + " (<color=" + fs_clr + ">" + _lshn.ToString("F2") + "</color>)\n\n";
		fs_clr = "cyan";
		if (LS_drain < 0) { fs_clr = "red"; }
		t += "Environmental Effects on Life Support Drain : (<color=" + fs_clr + ">" + LS_drain.ToString("F2") + "</color>)\n";
		var_environment.text = t;
		
		string _dock_txt = "Docked";
		// The label comes from the ship's own docked flag, which is separate from
		// GlobalVars.PLAYER_isdocked, the flag that gates the remove buttons; the ship's dock
		// timer is in seconds.
		if (!GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station) { _dock_txt = "Undocked"; }
		float timenos = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_dock_timer;
		var_dock_timer.text = "Time " + _dock_txt + " : " + convertToTime(timenos);
	}
	
	public void loadIcon(RawImage icon,string icon_filename)
	{
		// Icons are read at runtime from the MOD/items folder under Application.dataPath, not from
		// Unity assets. A new 2x2 texture is made on each call, and LoadImage replaces its size
		// and contents with the decoded image. When the file does not exist, the icon keeps its
		// current texture.
		string path = Application.dataPath+"/MOD/items/" + icon_filename;
		Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		if (File.Exists(path)) {
		byte[] fileData = File.ReadAllBytes(path);
		texture.LoadImage(fileData); //..this will auto-resize the texture dimensions.
		icon.texture = texture;
		}
	}
	
	/// <summary>
	/// The item's DBclass picks the slot, and a class other than the four names changes nothing,
	/// though updateLS still runs. The item already in that slot goes back to ship cargo as one
	/// unit, and then the ship's slot is set to the new id. That previous item is read from this
	/// panel's copy of the id, so the copy must match the ship, which updateLS keeps it doing.
	/// </summary>
	public void addToLifeSupport(int cargo_id)
	{
		if (GlobalDatabase.DBITEMS[cargo_id].DBclass == "Food")
		{
			if (LS_food_id > 0)
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(LS_food_id,1);
			}
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_food_id = cargo_id;
		}
		if (GlobalDatabase.DBITEMS[cargo_id].DBclass == "Water")
		{
			if (LS_water_id > 0)
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(LS_water_id,1);
			}
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_water_id = cargo_id;
		}
		if (GlobalDatabase.DBITEMS[cargo_id].DBclass == "Thermal")
		{
			if (LS_thermal_id > 0)
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(LS_thermal_id,1);
			}
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_thermal_id = cargo_id;
		}
		if (GlobalDatabase.DBITEMS[cargo_id].DBclass == "Waste")
		{
			if (LS_waste_id > 0)
			{
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(LS_waste_id,1);
			}
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_waste_id = cargo_id;
		}
		updateLS();
	}
	
	public void removeLifeSupportItem(string item_class)
	{
		// Removal works only while docked; otherwise the call does nothing. Free space is max
		// cargo minus current cargo, and an item fits if its DBsize is no more than that.
		if (GlobalVars.PLAYER_isdocked)
		{
			bool cargo_ok = true;
			float cargo_space_available = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
			
			if (item_class=="Food" && LS_food_id > 0)
			{
				if (GlobalDatabase.DBITEMS[LS_food_id].DBsize <= cargo_space_available)
				{
					// The item goes back to cargo before its slot is cleared, and updateLS then
					// refreshes the panel copies.
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(LS_food_id,1);
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_food_id = 0;
					updateLS();
				} else {
					cargo_ok = false;
				}
			}
			
			if (item_class=="Water" && LS_water_id > 0)
			{
				if (GlobalDatabase.DBITEMS[LS_water_id].DBsize <= cargo_space_available)
				{
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(LS_water_id,1);
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_water_id = 0;
					updateLS();
				} else {
					cargo_ok = false;
				}
			}
			
			if (item_class=="Thermal" && LS_thermal_id > 0)
			{
				if (GlobalDatabase.DBITEMS[LS_thermal_id].DBsize <= cargo_space_available)
				{
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(LS_thermal_id,1);
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_thermal_id = 0;
					updateLS();
				} else {
					cargo_ok = false;
				}
			}
			
			if (item_class=="Waste" && LS_waste_id > 0)
			{
				if (GlobalDatabase.DBITEMS[LS_waste_id].DBsize <= cargo_space_available)
				{
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(LS_waste_id,1);
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_ls_waste_id = 0;
					updateLS();
				} else {
					cargo_ok = false;
				}
			}
			// If the item does not fit, the shared message box from MAIN_gui opens. Otherwise the
			// GUI sound plays, and that includes calls where item_class matches no filled slot.
			if (cargo_ok == false)
			{
				GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX.SetActive(true);
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "No room is Cargo for Life Support item.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You will need to make some space in your ship'p cargo bay before you can remove this life support item.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
				MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
			} else {
				MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(16);
			}
		}
	}

	/// <summary>
	/// Splits seconds into whole hours and whole remaining minutes, dropping the seconds. For 5430,
	/// the hours are 1.51, floored to 1, and the 1830 seconds left are 30.5 minutes, floored to 30,
	/// giving "1 hr 30 min".
	/// </summary>
	public string convertToTime(float time_secs)
	{
		//hh' hr'mm' min
		float _s = time_secs;
		float hrs = (_s / 3600);
		float mns = ((_s % 3600) / 60);
		return Mathf.FloorToInt(hrs).ToString() + " hr " + Mathf.FloorToInt(mns).ToString() + " min";
	}
	
	/* -= GUI FADETO =- */
	
	public void FadeIn()
	{
		// The panel is activated before the coroutine starts, since Unity cannot start a coroutine
		// on an inactive object; alpha restarts at 0.
		this.gameObject.SetActive(true);
		alpha_fade = 0;
		StartCoroutine(DoFade());
	}
	
	IEnumerator DoFade()
	{
		// Raises alpha by 2.5 per second, reaching 1 in about 0.4 seconds, then waits one more
		// frame; it needs a CanvasGroup on the same object.
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		while (alpha_fade < 1)
		{
			alpha_fade += Time.deltaTime * 2.5f;
			canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0, 1);
			yield return null;
		}
		yield return null;
	}
}
