/*
 * Runs a station refinery panel in a Unity UI. It keeps a bay inventory, consumes ore or modules
 * on a timer while charging credits, and writes the products back into the same list. Update
 * advances the timer while REFINERY_is_active and pays for each elapsed cycle before calling
 * processRefineryInventory. That method refines a resource into the materials listed in its
 * recipe, breaks a module into random components, or stops and can export everything to station
 * storage. Any change to REFINERY_inventory must be followed by updateRefinery, which rebuilds the
 * list rows, the used-space total and the text. Finished batches are prepended to a per-save log
 * file that fills five text columns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PANEL_refinery : MonoBehaviour
{
	public Text TXT_refinery_count;
	public Text TXT_refinery_details_left;
	public Text TXT_refinery_details_right;
	/// <summary>
	/// Update rebuilds this text every frame from VAR_refinery_output, adding VAR_refinery_output_2
	/// on a second line when it is not empty.
	/// </summary>
	public Text TXT_refinery_output;
	public string VAR_refinery_output;
	public string VAR_refinery_output_2;
	public Text var_credits;

	/// <summary>
	/// Holds both the input ore or modules and the produced materials. Stackable items with the
	/// same DBid are merged into one entry on add, and every entry counts toward the used space.
	/// </summary>
	public List<DATABASE_ITEM> REFINERY_inventory = new List<DATABASE_ITEM>();

	/// <summary>
	/// Parent of one list_cargo_item clone per inventory entry. updateRefinery matches rows to
	/// entries by CARGO_id.
	/// </summary>
	public GameObject list_cargo_content_box;
	public GameObject list_cargo_item;

	public GameObject panel_ship_cargo_mouse_over;
	public GameObject activate_button;
	public GameObject stop_button;

	public Image REFINERY_pbar;

	/// <summary>
	/// Gates the cycle timer in Update. While it is true, the bulk transfers and a full panel close
	/// are refused.
	/// </summary>
	public bool REFINERY_is_active;
	/// <summary>
	/// Cycle length in seconds, set in Start to 2 divided by the station refinery speed; a speed of
	/// 4 gives 0.5 s. Update clamps it to 0.25–5 s only when comparing against the timer.
	/// </summary>
	public float REFINERY_max_time;
	public float REFINERY_timer;
	/// <summary>
	/// Base credits per cycle. REFINERY_total_cycle_cost holds the amount actually charged after
	/// the player's cost buff.
	/// </summary>
	public float REFINERY_cycle_cost;
	public float REFINERY_total_cycle_cost;
	public int REFINERY_total_cycles;
	public int REFINERY_batch_cycles;
	public int REFINERY_total_materials_produced;
	public float REFINERY_total_cost;
	public Toggle REFINERY_toggle_export;

	/// <summary>
	/// Sets the base capacity, clears the run counters, builds the rows and the log view, and
	/// caches the component pool that module breakdown draws from.
	/// </summary>
	private void Start()
	{
		// Base capacity in m3. REFINERY_maxed_refinery_space is derived from it with the size buff
		// in updateRefinery, and addToRefineryInventory relies on that derived value.
		REFINERY_max_refinery_space = 2500;
		REFINERY_used_refinery_space = 0;

		REFINERY_is_active = false;
		REFINERY_max_time = (2f / GlobalVars.SANDBOX_station_refinery_speed);
		REFINERY_cycle_cost = 1.15f;
		REFINERY_total_cycle_cost = 0f;
		REFINERY_total_cycles = 0;
		REFINERY_batch_cycles = 0;
		REFINERY_total_materials_produced = 0;
		REFINERY_total_cost = 0;

		activate_button.SetActive(true);
		stop_button.SetActive(false);

		// Must run before any add, because it computes REFINERY_maxed_refinery_space and the used
		// space that the capacity checks read.
		updateRefinery();
		loadRefineryLog();

		available_components_DBitems.Clear();
		// Scans only database indices below 4000 and keeps non-null entries whose DBtype is
		// "Component", each wrapped as a quantity-1 DATABASE_ITEM.
		for (int z = 0; z <= GlobalDatabase.DBITEMS.Length-1; z++)
		{
			if (z < 4000)
			{
				if (GlobalDatabase.DBITEMS[z] != null)
				{
					if (GlobalDatabase.DBITEMS[z].DBtype == "Component")
					{
						available_components_DBitems.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[z].DBrawdata,1,1f,""));
					}
				}
			}
		}
	}

	/// <summary>
	/// Drives the refinery clock while active and resets the status display while inactive. It also
	/// re-applies the UI colours and writes the output text each frame.
	/// </summary>
	private void Update()
	{
		if (REFINERY_is_active)
		{
			// The buttons are toggled only when their state differs, so a frame with no change
			// makes no SetActive calls.
			if (activate_button.activeSelf)
			{
				activate_button.SetActive(false);
			}

			if (!stop_button.activeSelf)
			{
				stop_button.SetActive(true);
			}

			// Scaled by the world game speed, so a speed of 2 finishes a 2 s cycle in 1 s of real
			// time.
			REFINERY_timer += (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);

			// A REFINERY_max_time of 10 is clamped to 5, so a cycle fires after 5 s of scaled time
			// even though the details text shows 10.
			if (REFINERY_timer >= Mathf.Clamp(REFINERY_max_time, 0.25f, 5))
			{
				REFINERY_timer = 0;
				// For example, 1.15 with a 0.2 buff gives 1.15 − 0.23 = 0.92. The result never
				// drops below 0.1 or rises above 100 credits.
				REFINERY_total_cycle_cost = (Mathf.Clamp((REFINERY_cycle_cost - (REFINERY_cycle_cost * GlobalVars.PLAYER_buff_refinery_cost)), 0.1f, 100f));
				// When credits are short, the timer has already been reset, so the cycle is
				// skipped and retried one cycle later while the refinery stays active.
				if (GlobalVars.PLAYER_credits >= REFINERY_total_cycle_cost)
				{
					GlobalVars.PLAYER_credits -= REFINERY_total_cycle_cost;
					processRefineryInventory();
				}
			}
		}
		else
		{
			if (!activate_button.activeSelf)
			{
				activate_button.SetActive(true);
			}

			if (stop_button.activeSelf)
			{
				stop_button.SetActive(false);
			}

			// Clears the status, bar, resource name and batch count every frame while stopped, so
			// stale values from a finished run never show.
			VAR_refinery_output = "Inactive";
			VAR_refinery_output_2 = "";
			REFINERY_pbar.fillAmount = 0;
			REFINERY_resource_name = "";
			REFINERY_batch_cycles = 0;
		}


		// make sure UI colors are correct ---> //
		if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
			MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;

		if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
			MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;

		if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
			MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;

		if (MAIN_image_btn.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
			MAIN_image_btn.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;

		if (MAIN_image_btn2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
			MAIN_image_btn2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;

		if (MAIN_image_pbar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
			MAIN_image_pbar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;


		TXT_refinery_output.text = VAR_refinery_output;
		if (VAR_refinery_output_2 != "")
		{
			TXT_refinery_output.text = TXT_refinery_output.text + "\n" + VAR_refinery_output_2;
		}
	}

	/// <summary>
	/// Catches up the refinery for time spent away by running cycles back to back with no timer. It
	/// runs 2.5 cycles per elapsed second, rounded up, so 10 s gives 25 cycles and 1 s gives 3.
	/// </summary>
	public void preProcessRefinery(float time_elapased)
	{
		float offline_cycle_speed = 2.5f;
		REFINERY_batch_cycles = 0;

		if (time_elapased > 0)
		{
			// The loop decrements by 1 while the total stays above 0. A fractional total of 2.5
			// therefore passes 2.5, 1.5 and 0.5 before stopping.
			float total = time_elapased * offline_cycle_speed;

			// Forced on so the loop can start. processRefineryInventory ends the loop early by
			// deactivating once nothing is left, and otherwise the refinery stays active
			// afterwards.
			REFINERY_is_active = true;

			while (total > 0 && REFINERY_is_active)
			{
				total--;
				// Charges the REFINERY_total_cycle_cost that Update last stored rather than
				// recomputing it from the buff here.
				if (GlobalVars.PLAYER_credits >= REFINERY_total_cycle_cost)
				{
					GlobalVars.PLAYER_credits -= REFINERY_total_cycle_cost;
					processRefineryInventory();
				}
			}
			// Zeroes the station's elapsed counter so the same away time is not processed again.
			this.PANEL_station.GetComponent<PANEL_station>().refinery_dock_time_elapsed = 0;
		}
	}

	/// <summary>
	/// Only writes the toggle into the global option. updateRefineryOutput copies the option back
	/// onto the toggle.
	/// </summary>
	public void toggleRefineryExport()
	{
		GlobalVars.GAME_OPTIONS_refinery_export_storage = REFINERY_toggle_export.isOn;
	}

	/// <summary>
	/// Reconciles the UI rows with REFINERY_inventory. Existing rows get their quantity refreshed,
	/// missing ones are cloned from the prefab, and the used space is summed as DBsize × DBqty.
	/// Only one entry with quantity below 1 is removed per call, the last one found, and counter
	/// then reports the remaining entries.
	/// </summary>
	public void updateRefinery()
	{
		// These class-level scratch fields are reset on every call, so nothing carries over
		// between refreshes.
		haveit = null;
		clearUIbtn = null;
		clearCargoItem = null;
		have_already = false;
		counter = 0;
		REFINERY_used_refinery_space = 0;

		foreach (DATABASE_ITEM item in REFINERY_inventory)
		{
			counter++;
			have_already = false;

			foreach (Transform child in list_cargo_content_box.transform)
			{
				if (child.gameObject.GetComponent<list_cargo_script>().CARGO_id == item.DBid)
				{
					// Removal is deferred until after the loop, because removing from
					// REFINERY_inventory inside its own foreach would throw
					// InvalidOperationException.
					if (item.DBqty < 1)
					{
						clearUIbtn = child.gameObject;
						clearCargoItem = item;
					}

					have_already = true;
					haveit = child.gameObject;
					break;
				}
			}

			if (!have_already)
			{
				GameObject cloned_item;
				cloned_item = Instantiate(list_cargo_item) as GameObject;
				cloned_item.transform.SetParent(list_cargo_content_box.transform, false);
				cloned_item.GetComponent<list_cargo_script>().CARGO_id = item.DBid;
				cloned_item.GetComponent<list_cargo_script>().CARGO_raw_data = item.DBrawdata;
				cloned_item.GetComponent<list_cargo_script>().CARGO_qty = item.DBqty;
				cloned_item.GetComponent<list_cargo_script>().mouse_over_item = panel_ship_cargo_mouse_over;
				cloned_item.GetComponent<list_cargo_script>().list_cargo_content_box = list_cargo_content_box;
				cloned_item.GetComponent<list_cargo_script>().CARGO_location = "REFINERY";
			}
			else
			{
				haveit.GetComponent<list_cargo_script>().CARGO_qty = item.DBqty;
				haveit.GetComponent<list_cargo_script>().updateCargoQty();
			}

			REFINERY_used_refinery_space += (item.DBsize * item.DBqty);
		}

		// counter was incremented for the removed entry too, so it is decremented here to match
		// the list that remains.
		if (clearUIbtn != null)
		{
			counter--;
			REFINERY_inventory.Remove(clearCargoItem);
			Destroy(clearUIbtn);
		}

		// For example, 2500 with a size buff of 0.5 gives 3750 m3.
		REFINERY_maxed_refinery_space = REFINERY_max_refinery_space + (REFINERY_max_refinery_space * GlobalVars.PLAYER_buff_refinery_size);

		TXT_refinery_count.text = "Capacity: " + REFINERY_used_refinery_space.ToString("F0") + " m3 / " + REFINERY_maxed_refinery_space.ToString() + " m3 / " + counter.ToString() + " item(s)";

		updateRefineryOutput();
	}

	/// <summary>
	/// Adds the whole quantity when it fits. Otherwise it adds as many whole units as the free
	/// space allows, and it shows a message only when none fit. With free space 100, size 8 and
	/// quantity 20, it needs 160 and adds floor(12.5) = 12 units.
	/// </summary>
	public void addToRefineryInventory(int REFINERY_item_id, int item_qty)
	{
		// Uses the capacity and used space from the last updateRefinery. The call at the end of
		// this method refreshes them for the next add.
		float freeSpace = REFINERY_maxed_refinery_space - REFINERY_used_refinery_space;
		bool temp_check = false;

		if (freeSpace >= (GlobalDatabase.DBITEMS[REFINERY_item_id].DBsize * item_qty))
		{
			foreach (var refinery_item in REFINERY_inventory)
			{
				if (REFINERY_item_id == refinery_item.DBid)
				{
					// A same-id entry that is not stackable is skipped. If no stackable match
					// exists, a separate entry is appended.
					if (refinery_item.DBis_stackable)
					{
						refinery_item.DBqty += item_qty;
						temp_check = true;
						break;
					}
				}
			}

			if (!temp_check)
			{
				REFINERY_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[REFINERY_item_id].DBrawdata, item_qty, 0, ""));
			}
		}
		else // not enough space, add what you can
		{
			temp_check = false;
			int vSpace = Mathf.RoundToInt(Mathf.Floor(freeSpace / GlobalDatabase.DBITEMS[REFINERY_item_id].DBsize));
			if (vSpace > 0 && item_qty > 0)
			{
				foreach (var refinery_item in REFINERY_inventory)
				{
					if (REFINERY_item_id == refinery_item.DBid)
					{
						if (refinery_item.DBis_stackable)
						{
							refinery_item.DBqty += vSpace;
							temp_check = true;
							break;
						}
					}
				}

				if (!temp_check)
				{
					REFINERY_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[REFINERY_item_id].DBrawdata, vSpace, 0, ""));
				}
			}
			else
			{
				GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX.SetActive(true);
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery Bay is Full.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some space by removing a few unwanted items.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
				MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}

		updateRefinery();
	}

	/// <summary>
	/// Merges a quantity into a stackable same-id entry or appends a new entry, with no space check
	/// and no UI refresh. processRefineryInventory calls it with a negative quantity to consume
	/// input.
	/// </summary>
	public void grabToRefineryInventory(int item_id, int item_qty)
	{
		bool temp_check = false;
		foreach (var refinery_item in REFINERY_inventory)
		{
			if (item_id == refinery_item.DBid)
			{
				if (refinery_item.DBis_stackable)
				{
					refinery_item.DBqty += item_qty;
					temp_check = true;
					break;
				}
			}
		}

		if (!temp_check)
		{
			REFINERY_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata, item_qty, 0, ""));
		}
	}

	/// <summary>
	/// The empty mode makes a storage transfer refresh the storage panel afterwards.
	/// </summary>
	public void removeCargo(int cargo_id, int cargo_qty, GameObject cargobtn, string goto_location)
	{
		removeCargoNS(cargo_id, cargo_qty, cargobtn, goto_location,"");
	}

	/// <summary>
	/// Moves one entry of this id to the ship, station storage or the current NPC transfer target.
	/// It moves the full quantity when it fits, otherwise as many whole units as fit, and shows a
	/// message when none fit. mode is passed to storage, and an empty mode triggers the storage
	/// panel refresh.
	/// </summary>
	public void removeCargoNS(int cargo_id, int cargo_qty, GameObject cargobtn, string goto_location,string mode)
	{
		// Walks backwards so RemoveAt(z) leaves the remaining indices valid. The break below stops
		// after the first matching entry from the end.
		for (int z = REFINERY_inventory.Count-1; z >= 0; z--)
        {
			if (cargo_id == REFINERY_inventory[z].DBid)
			{
				if (goto_location == "SHIP")
				{
					float freeSpace = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo);
					if (freeSpace >= (cargo_qty * REFINERY_inventory[z].DBsize))
					{
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, cargo_qty);
						// A partial take only lowers the quantity. Taking everything removes the
						// entry and destroys the clicked row, hiding its mouse-over first so no
						// tooltip is left behind.
						if (cargo_qty < REFINERY_inventory[z].DBqty)
						{
							REFINERY_inventory[z].DBqty -= cargo_qty;
						}
						else
						{
							REFINERY_inventory.RemoveAt(z);
							cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);
							Destroy(cargobtn);
						}
					}
					else // not enough space, transfer what you can
					{
						// For example, 30 m3 free with a unit size of 4 moves floor(7.5) = 7 units
						// and leaves the rest in the bay.
						int vSpace = Mathf.RoundToInt(Mathf.Floor(freeSpace / REFINERY_inventory[z].DBsize));
						if (vSpace > 0)
						{
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, vSpace);
							REFINERY_inventory[z].DBqty -= vSpace;
						}
						else
						{
							GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
							MSGBOX.SetActive(true);
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Cargo Bay is Full.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
							MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
						}
					}
				}

				if (goto_location == "CARGO_STORAGE")
				{
					float freeSpace = (this.PANEL_storage.GetComponent<PANEL_storage>().storage_max_size - this.PANEL_storage.GetComponent<PANEL_storage>().storage_space_used);
					if (freeSpace >= (cargo_qty * REFINERY_inventory[z].DBsize))
					{
						this.PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(cargo_id, cargo_qty, "", mode);
						if (cargo_qty < REFINERY_inventory[z].DBqty)
						{
							REFINERY_inventory[z].DBqty -= cargo_qty;
						}
						else
						{
							REFINERY_inventory.RemoveAt(z);
							cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);
							Destroy(cargobtn);
						}
					}
					else // not enough space, transfer what you can
					{
						int vSpace = Mathf.RoundToInt(Mathf.Floor(freeSpace / REFINERY_inventory[z].DBsize));
						if (vSpace > 0)
						{
							this.PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(cargo_id, vSpace, "", mode);
							REFINERY_inventory[z].DBqty -= vSpace;
						}
						else
						{
							GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
							MSGBOX.SetActive(true);
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Station Storage Bay is Full.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room or lease some additional space.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
							MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
						}
					}

					if (mode == "")
					{
						MAIN_gui.UI_PANEL[13].GetComponent<PANEL_storage>().updateStorage();
					}
				}

				if (goto_location == "NPC_SHIP")
				{
					// The destination is whatever NPC ship the player's ship currently has set as
					// its transfer target.
					GameObject NPC_BTN = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;

					float freeSpace = (NPC_BTN.GetComponent<NPC_SHIP>().SHIP_max_cargo - NPC_BTN.GetComponent<NPC_SHIP>().SHIP_cargo);
					if (freeSpace >= (cargo_qty * REFINERY_inventory[z].DBsize))
					{
						NPC_BTN.GetComponent<NPC_SHIP>().addToShipCargo(cargo_id, cargo_qty);
						if (cargo_qty < REFINERY_inventory[z].DBqty)
						{
							REFINERY_inventory[z].DBqty -= cargo_qty;
						}
						else
						{
							REFINERY_inventory.RemoveAt(z);
							cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);
							Destroy(cargobtn);
						}
					}
					else // not enough space, transfer what you can
					{
						int vSpace = Mathf.RoundToInt(Mathf.Floor(freeSpace / REFINERY_inventory[z].DBsize));
						if (vSpace > 0)
						{
							NPC_BTN.GetComponent<NPC_SHIP>().addToShipCargo(cargo_id, vSpace);
							REFINERY_inventory[z].DBqty -= vSpace;
						}
						else
						{
							GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
							MSGBOX.SetActive(true);
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Station Storage Bay is Full.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room or lease some additional space.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
							MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
						}
					}

					// Refreshes the transfer panel for that NPC ship after each attempt, including
					// one where nothing moved.
					GameObject.Find("panel_TRANSFER_CARGO").GetComponent<TRANSFER_CARGO>().updateTransferCargo(NPC_BTN);
				}

				break;
			}

		}
		

		updateRefinery();
	}

	/// <summary>
	/// Builds both detail panels and the status line. It also sets the progress bar to 1 −
	/// remaining/total, so 10 left of 40 gives 0.75. The remaining count is the quantity of the
	/// first Resource entry, even when that is 0.
	/// </summary>
	public void updateRefineryOutput()
	{
		string outt = "";
		int itemsInBay = 0;

		// Keeps the on-screen toggle in step with the global export option.
		REFINERY_toggle_export.isOn = GlobalVars.GAME_OPTIONS_refinery_export_storage;

		foreach (DATABASE_ITEM item in REFINERY_inventory)
		{
			if (item.DBtype == "Resource")
            {
				itemsInBay = item.DBqty;
				break;
			}
		}

		outt = "Max Space Available : " + REFINERY_maxed_refinery_space.ToString() + "\n";
		outt = outt + "Capacity Bonus : " + (GlobalVars.PLAYER_buff_refinery_size * 100f).ToString("F1") + "% \n";
		outt = outt + "Cost Reduction : " + (GlobalVars.PLAYER_buff_refinery_cost * 100f).ToString("F1") + "% \n";

		TXT_refinery_details_right.text = outt;


		active_refinery_remaining_items = itemsInBay;
		REFINERY_maxed_refinery_space = REFINERY_max_refinery_space + (REFINERY_max_refinery_space * GlobalVars.PLAYER_buff_refinery_size);

		outt = "Cost Per Cycle : " + REFINERY_cycle_cost.ToString() + "\n";
		outt = outt + "Cycle Time : " + REFINERY_max_time.ToString() + " seconds\n";
		outt = outt + "Base Operation : 1 item per cycle\n";
		outt = outt + "Operation Bonus : " + GlobalVars.PLAYER_buff_refinery_speed.ToString() + " bonus items per cycle \n";
		outt = outt + "Total Operation : " + (1 + GlobalVars.PLAYER_buff_refinery_speed).ToString() + "\n";
		// With 30 batches of 2 s, convertToTime(60) shows "1 min".
		outt = outt + "Batch Count : " + REFINERY_batch_cycles.ToString() + "  Batch Time: " + convertToTime(REFINERY_batch_cycles * REFINERY_max_time) + "\n";

		TXT_refinery_details_left.text = outt;


		VAR_refinery_output = REFINERY_resource_name + " (" + active_refinery_remaining_items.ToString() + " of " + active_refinery_total_items.ToString() + ") Remain. \t Time: " + (REFINERY_max_time * active_refinery_remaining_items).ToString("F1");
		VAR_refinery_output_2 = "Material Produced (" + REFINERY_total_materials_produced.ToString() + ") Total Cost: " + REFINERY_total_cost.ToString("F2");
		// Both operands are float fields, so the division is not truncated to an integer.
		REFINERY_pbar.fillAmount = 1 - (active_refinery_remaining_items / active_refinery_total_items);
	}

	/// <summary>
	/// Ignores clicks while the panel is faded out, which is the state closeRefineryPanel leaves it
	/// in when the refinery is still running.
	/// </summary>
	public void activateRefineryBtn()
	{
		if (this.gameObject.GetComponent<CanvasGroup>().alpha == 0)
		{
			return;
		}

		activateRefinery();
	}

	public void deActivateRefineryBtn()
	{
		if (this.gameObject.GetComponent<CanvasGroup>().alpha == 0)
		{
			return;
		}

		deActivateRefinery();
	}

	/// <summary>
	/// Starts a run only when the bay has entries, and resets the per-run counters. The run's
	/// target is the quantity of the first Resource entry with units left, or 0 when there is none.
	/// processRefineryInventory also calls it after each finished batch to move on to the next
	/// resource.
	/// </summary>
	public void activateRefinery()
	{
		if (REFINERY_inventory.Count > 0)
		{
			REFINERY_is_active = true;
			REFINERY_total_processed = 0;
			REFINERY_total_materials_produced = 0;
			REFINERY_total_cost = 0;

			int itemsInBay = 0;

			foreach (DATABASE_ITEM item in REFINERY_inventory)
			{
				if (item.DBtype == "Resource" && item.DBqty > 0)
				{
					itemsInBay = item.DBqty;
					break;
				}
			}

			active_refinery_total_items = itemsInBay;

			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(6);
		}
	}

	/// <summary>
	/// Stops the timer and logs the run before clearing the name and counters the log entry is
	/// built from.
	/// </summary>
	public void deActivateRefinery()
	{
		REFINERY_is_active = false;
		REFINERY_timer = 0;


		// updateRefineryLog ignores an empty item name. A batch already logged and cleared by
		// processRefineryInventory is therefore not written twice.
		updateRefineryLog(convertToTime(REFINERY_batch_cycles * REFINERY_max_time), REFINERY_total_processed.ToString(), REFINERY_resource_name, REFINERY_total_cost.ToString("F2"), GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text);

		VAR_refinery_output = "Inactive";
		VAR_refinery_output_2 = "";
		REFINERY_pbar.fillAmount = 0;
		REFINERY_resource_name = "";
		REFINERY_total_processed = 0;
		REFINERY_batch_cycles = 0;

		// The stop sound plays only when the panel is visible.
		if (this.gameObject.GetComponent<CanvasGroup>().alpha > 0)
        {
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
		}
	}

	[HideInInspector]
	public string REFINERY_item_raw_data = "";

	/// <summary>
	/// Pool of every Component item, built once in Start. The leveled list is refilled from it for
	/// each module cycle.
	/// </summary>
	public List<DATABASE_ITEM> available_components_DBitems = new List<DATABASE_ITEM>();
	public List<DATABASE_ITEM> available_components_DBitems_leveled = new List<DATABASE_ITEM>();


	/// <summary>
	/// Performs one refinery cycle. It finds the first entry in list order that is a Resource or
	/// module with units left. A Resource is converted into the materials in its recipe. A module
	/// is converted into random components. With neither, the refinery stops and may export to
	/// storage.
	/// </summary>
	public void processRefineryInventory()
	{
		REFINERY_maxed_refinery_space = REFINERY_max_refinery_space + (REFINERY_max_refinery_space * GlobalVars.PLAYER_buff_refinery_size);

		if (REFINERY_maxed_refinery_space > 0)
		{
			// The used space comes from the last updateRefinery, so overflow caused by this
			// cycle's products is caught on the next cycle, which stops the run.
			if (REFINERY_used_refinery_space > REFINERY_maxed_refinery_space)
			{
				GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX.SetActive(true);
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery Bay is Overloaded.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space to run the refinery. Remove some of the Cargo and try again.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
				MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();

				deActivateRefinery();
				return;
			}

			bool export_mode = false;
			REFINERY_have_ore = false;
			REFINERY_have_module = false;
			REFINERY_item_id = 0;
			REFINERY_item_lvl = 0;
			// For example, a speed buff of 2 processes 3 units per cycle. Mathf.RoundToInt rounds
			// halves to even, so a buff of 1.5 gives RoundToInt(2.5) = 2.
			REFINERY_item_batch_qty = Mathf.RoundToInt(1 + GlobalVars.PLAYER_buff_refinery_speed);


			foreach (DATABASE_ITEM refinery_item in REFINERY_inventory)
			{
				if (refinery_item.DBtype == "Resource")
				{
					if (refinery_item.DBqty > 0)
					{
						// The batch is capped at what is left, so a batch of 3 with 2 units
						// remaining processes 2.
						if (REFINERY_item_batch_qty > refinery_item.DBqty)
                        {
							REFINERY_item_batch_qty = refinery_item.DBqty;
                        }
						REFINERY_have_ore = true;
						REFINERY_item_id = refinery_item.DBid;
						REFINERY_resource_name = refinery_item.DBname;
						break;
					}
				}

				if (refinery_item.DBtype == "Active Module" || refinery_item.DBtype == "Passive Module")
				{
					if (refinery_item.DBqty > 0)
					{
						REFINERY_item_batch_qty = 1;
						REFINERY_have_module = true;
						REFINERY_item_id = refinery_item.DBid;
						// The clamped level sets how many components a module yields, from 1 at
						// level 0 up to 11 at level 10.
						REFINERY_item_lvl = Mathf.Clamp(refinery_item.DBlevel,0,10);
						REFINERY_resource_name = refinery_item.DBname;
						break;
					}
				}
			}

			// process an ore for refining
			if (REFINERY_have_ore == true && REFINERY_item_id > 0)
			{
				REFINERY_has_item = false;
				REFINERY_material_id = 0;
				REFINERY_material_qty = 0;
				REFINERY_item_raw_data = "";

				// The recipe is a ':'-separated list of "id-qty" pairs, and int.Parse throws on a
				// malformed pair. For example, "12-3:15-1" with a batch of 2 yields 6 of item 12
				// and 2 of item 15.
				string[] materials = GlobalDatabase.DBITEMS[REFINERY_item_id].DBvalue_2.Split(':');
				foreach (string matt in materials)
				{
					string[] mattt = matt.Split('-');
					REFINERY_material_id = int.Parse(mattt[0]);
					REFINERY_material_qty = int.Parse(mattt[1]);

					REFINERY_item_raw_data = GlobalDatabase.DBITEMS[REFINERY_material_id].DBrawdata;
					REFINERY_has_item = false;

					// The inner break ends the search at the first same-id entry. If that entry is
					// not stackable, the product goes into a new entry instead.
					foreach (var refinery_item in REFINERY_inventory)
					{
						if (REFINERY_material_id == refinery_item.DBid)
						{
							if (refinery_item.DBis_stackable)
							{
								REFINERY_has_item = true;
								refinery_item.DBqty += (REFINERY_material_qty * REFINERY_item_batch_qty);
								REFINERY_total_materials_produced += (REFINERY_material_qty * REFINERY_item_batch_qty);
								break;
							}
							break;
						}
					}

					if (!REFINERY_has_item) //add the item
					{
						// Products are added without a capacity check. That is why the overload
						// check at the top of the next cycle can trigger.
						REFINERY_inventory.Add(new DATABASE_ITEM(REFINERY_item_raw_data, (REFINERY_material_qty * REFINERY_item_batch_qty), 0, ""));
						REFINERY_total_materials_produced += (REFINERY_material_qty * REFINERY_item_batch_qty);
					}
				}

				// Consumes the processed units by adding a negative quantity to the resource
				// entry.
				grabToRefineryInventory(REFINERY_item_id, -REFINERY_item_batch_qty);


				REFINERY_total_cycles += 1;
				REFINERY_batch_cycles += 1;
				// Adds the base cycle cost times the batch size to the run's logged total, for
				// example 1.15 × 3 = 3.45.
				REFINERY_total_cost += (REFINERY_cycle_cost * REFINERY_item_batch_qty);

				REFINERY_total_processed += REFINERY_item_batch_qty;

				// Once the units processed equal the target set by activateRefinery, the batch is
				// logged. The name is then cleared and activateRefinery restarts the counters for
				// the next resource in the bay.
				if (REFINERY_total_processed == active_refinery_total_items)
				{
					updateRefineryLog(convertToTime(REFINERY_batch_cycles * REFINERY_max_time), REFINERY_total_processed.ToString(), REFINERY_resource_name, REFINERY_total_cost.ToString("F2"), GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text);
					REFINERY_resource_name = "";
					activateRefinery();
				}
			}
			// process a module for further modules
			else if (REFINERY_have_module == true && REFINERY_item_id > 0)
			{
				REFINERY_material_id = 0;
				REFINERY_material_qty = 0;
				REFINERY_item_raw_data = "";
				

				// Keeps only components whose level does not exceed the module's level.
				available_components_DBitems_leveled.Clear();
				foreach (var DB in available_components_DBitems)
				{
					if (REFINERY_item_lvl >= DB.DBlevel)
					{
						available_components_DBitems_leveled.Add(DB);
					}
				}

				// The loop runs level + 1 times. A level-3 module yields 4 components, each picked
				// independently with Random.Range, whose integer upper bound is exclusive, so
				// repeats are possible.
				for (int z = 0; z <= REFINERY_item_lvl; z++)
				{
					int randomComponent = Random.Range(0, available_components_DBitems_leveled.Count);
					REFINERY_material_id = available_components_DBitems_leveled[randomComponent].DBid;
					REFINERY_material_qty = 1;
					REFINERY_item_raw_data = GlobalDatabase.DBITEMS[REFINERY_material_id].DBrawdata;
					REFINERY_has_item = false;

					foreach (var refinery_item in REFINERY_inventory)
					{
						if (REFINERY_material_id == refinery_item.DBid)
						{
							if (refinery_item.DBis_stackable)
							{
								REFINERY_has_item = true;
								refinery_item.DBqty += REFINERY_material_qty;
								REFINERY_total_materials_produced += REFINERY_material_qty;
								break;
							}
							break;
						}
					}

					if (!REFINERY_has_item) //add the item
					{
						REFINERY_inventory.Add(new DATABASE_ITEM(REFINERY_item_raw_data, REFINERY_material_qty, 0, ""));
						REFINERY_total_materials_produced += REFINERY_material_qty;
					}
				}

				// A module always consumes exactly one unit per cycle.
				grabToRefineryInventory(REFINERY_item_id, -1);


				REFINERY_total_cycles += 1;
				REFINERY_batch_cycles += 1;
				REFINERY_total_cost += REFINERY_cycle_cost;
				REFINERY_total_processed++;

				if (REFINERY_total_processed == active_refinery_total_items)
				{
					updateRefineryLog(convertToTime(REFINERY_batch_cycles * REFINERY_max_time), REFINERY_total_processed.ToString(), REFINERY_resource_name, REFINERY_total_cost.ToString("F2"), GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text);
					REFINERY_resource_name = "";
					activateRefinery();
				}
			}
			else
			{
				// Reached when no Resource or module with units remains. Export happens only while
				// not undocking, with the option on and the station's storage button showing.
				deActivateRefinery();

				if (!this.PANEL_station.GetComponent<PANEL_station>().is_undocking)
				{
					// move to storage
					if (GlobalVars.GAME_OPTIONS_refinery_export_storage == true && this.PANEL_station.GetComponent<PANEL_station>().btn_storage.activeSelf)
					{
						// The confirmation popup is optional. The transfer still runs when
						// export_mode is set.
						if (GlobalVars.GAME_OPTIONS_refinery_move_popup == true)
						{
							GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
							MSGBOX.SetActive(true);
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_mode = "REFINERY_POPUP";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Transfer To Storage.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have selected the option to transport all items from the refinery to the station storage bay when finished. This request has been completed.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "storage_transfer.png";
							MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
						}

						export_mode = true;
					}
					else if (GlobalVars.GAME_OPTIONS_refinery_export_storage == true && this.PANEL_station.GetComponent<PANEL_station>().btn_storage.activeSelf == false)
					{
						GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
						MSGBOX.SetActive(true);
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "No Storage Available.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Cargo cannot be transfered to the station storage as requested. This station does not currently offer storage to the public.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
						MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
					}
				}
			}

			// allCargoToStorage rebuilds the rows itself through a delayed updateRefinery.
			// Otherwise the rows are refreshed immediately.
			if (export_mode == true)
			{
				allCargoToStorage();
			}
			else
			{
				updateRefinery();
			}
		}
	}

	public void delayRefresh()
    {
		this.PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
	}

	/// <summary>
	/// Moves the bay to the ship only while the panel is visible and the refinery is stopped. Whole
	/// entries are moved and removed, an entry that partly fits is reduced and the loop continues,
	/// and the first entry with no room at all shows a message and ends the loop.
	/// </summary>
	public void allCargoToShip()
	{
		if (this.gameObject.GetComponent<CanvasGroup>().alpha == 0)
		{
			return;
		}

		if (!REFINERY_is_active)
		{
			for (int z = REFINERY_inventory.Count-1; z >= 0; z--)
			{
				float freeSpace = (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo);
				if (freeSpace >= (REFINERY_inventory[z].DBqty * REFINERY_inventory[z].DBsize))
				{
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(REFINERY_inventory[z].DBid, REFINERY_inventory[z].DBqty);
					REFINERY_inventory.RemoveAt(z);
				}
				else // not enough space, transfer what you can
				{
					int vSpace = Mathf.RoundToInt(Mathf.Floor(freeSpace / REFINERY_inventory[z].DBsize));
					if (vSpace > 0)
					{
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(REFINERY_inventory[z].DBid, vSpace);
						REFINERY_inventory[z].DBqty -= vSpace;
					}
					else
					{
						GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
						MSGBOX.SetActive(true);
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Cargo Bay is Full.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
						MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
						break;
					}

				}
			}


			// clear the old list
			foreach (Transform child in list_cargo_content_box.transform)
			{
				Destroy(child.gameObject);
			}

			Invoke("updateRefinery", 0.1f);

			this.PANEL_cargo.GetComponent<PANEL_cargo>().updateCargo();
		}
		else
		{
			GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			MSGBOX.SetActive(true);
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery is Active.";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot add or remove items from the refinery while it is active. Stop the refinery, add or remove items, and them restart it.";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "refinery_active.png";
			MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
			return;
		}
	}

	public void allCargoToStorageBtn()
	{
		if (this.gameObject.GetComponent<CanvasGroup>().alpha == 0)
		{
			return;
		}
		allCargoToStorage();
	}

	/// <summary>
	/// Moves the bay into station storage when the station offers storage and the refinery is
	/// stopped. Each add passes "no refresh", so the storage panel is refreshed once at the end.
	/// The first entry that does not fully fit is partly moved, a message is shown and the loop
	/// stops.
	/// </summary>
	public void allCargoToStorage()
	{
		if (this.PANEL_station.GetComponent<PANEL_station>().btn_storage.activeSelf)
		{
			if (!REFINERY_is_active)
			{
				for (int z = REFINERY_inventory.Count-1; z >= 0; z--)
				{
					float freeSpace = (this.PANEL_storage.GetComponent<PANEL_storage>().storage_max_size - this.PANEL_storage.GetComponent<PANEL_storage>().storage_space_used);
					if (freeSpace >= (REFINERY_inventory[z].DBqty * REFINERY_inventory[z].DBsize))
					{
						this.PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(REFINERY_inventory[z].DBid, REFINERY_inventory[z].DBqty, "", "no refresh");
						REFINERY_inventory.RemoveAt(z);
					}
					else // not enough space, transfer what you can
					{
						int vSpace = Mathf.RoundToInt(Mathf.Floor(freeSpace / REFINERY_inventory[z].DBsize));
						if (vSpace > 0)
						{
							this.PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(REFINERY_inventory[z].DBid, vSpace, "", "no refresh");
							REFINERY_inventory[z].DBqty -= vSpace;
						}

						GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
						MSGBOX.SetActive(true);
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Storage Cargo Bay is Full.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Lease some additional space, or remove something to make room.";
						MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
						MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
						break;
					}
				}

				// clear the old list
				foreach (Transform child in list_cargo_content_box.transform)
				{
					Destroy(child.gameObject);
				}

				Invoke("updateRefinery", 0.1f);

				this.PANEL_cargo.GetComponent<PANEL_cargo>().updateCargo();
			}
			else
			{
				GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX.SetActive(true);
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery is Active.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot add or remove items from the refinery while it is active. Stop the refinery, add or remove items, and them restart it.";
				MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "refinery_active.png";
				MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}
		else
		{
			GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			MSGBOX.SetActive(true);
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "No Storage Available.";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Cargo cannot be transfered to the station storage as requested. This station does not currently offer storage to the public.";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
			MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
		}

		// Runs on every path, including the refused ones, so the storage panel always reflects the
		// latest state.
		this.PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
		
	}

	/// <summary>
	/// While the refinery runs, the panel is only made invisible instead of deactivated. A
	/// deactivated GameObject receives no Update, which would halt the cycle timer.
	/// </summary>
	public void closeRefineryPanel()
	{
		if (this.gameObject.GetComponent<CanvasGroup>().alpha == 0)
		{
			return;
		}

		if (!REFINERY_is_active)
		{
			// play GUI SFX
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
		}
	}


	public GameObject PANEL_station;
	public GameObject PANEL_cargo;
	public GameObject PANEL_storage;

	/// <summary>
	/// Declared as floats so the progress ratio in updateRefineryOutput uses floating-point
	/// division.
	/// </summary>
	public float active_refinery_total_items;
	public float active_refinery_remaining_items;

	public float REFINERY_max_refinery_space;
	public float REFINERY_maxed_refinery_space;
	public float REFINERY_used_refinery_space;

	public Text TXT_log_a;
	public Text TXT_log_b;
	public Text TXT_log_c;
	public Text TXT_log_d;
	public Text TXT_log_e;

	public string REFINERY_resource_name;

	/// <summary>
	/// Scratch fields used only inside updateRefinery and reset at the start of each call.
	/// </summary>
	private GameObject haveit;
	private GameObject clearUIbtn;
	private DATABASE_ITEM clearCargoItem;
	private bool have_already;
	private int counter;

	/// <summary>
	/// Rewrites the log file with a header line, then the new entry, then up to 100 older
	/// non-header lines, so the file holds at most 101 entries, newest first. The file must already
	/// exist, because File.ReadAllLines throws when it is missing. An empty item name writes
	/// nothing.
	/// </summary>
	public void updateRefineryLog(string time, string qty, string item, string cost, string location)
	{
		if (item != "")
		{
			var path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_refinery.txt";
			var readText = System.IO.File.ReadAllLines(path);

			int cl = 0;
			int maxLog = 100;

			// The header's first field is "//", which both the rewrite and loadRefineryLog skip,
			// so only one header is ever kept.
			string outt = "//;LOG DATA FILE (Astrox Imperium)" + "\r\n";
			outt = outt + time + ";" + qty + ";" + item + ";" + cost + ";" + location + "\r\n";

			foreach (string s in readText)
			{
				string[] cols = s.Split(';');
				if (cols[0] != "//")
				{
					cl++;
					if (cl <= maxLog)
					{
						outt = outt + s + "\r\n";
					}
				}
			}

			System.IO.File.WriteAllText(path, outt);

			loadRefineryLog();
		}
	}

	/// <summary>
	/// Splits each non-header line on ';' into five columns, one per text field. Every entry line
	/// must have at least five fields.
	/// </summary>
	public void loadRefineryLog()
	{
		TXT_log_a.text = "";
		TXT_log_b.text = "";
		TXT_log_c.text = "";
		TXT_log_d.text = "";
		TXT_log_e.text = "";

		var path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_refinery.txt";
		var readText = System.IO.File.ReadAllLines(path);

		foreach (string s in readText)
		{
			string[] cols = s.Split(';');
			if (cols[0] != "//")
			{
				TXT_log_a.text = TXT_log_a.text + cols[0] + "\n";
				TXT_log_b.text = TXT_log_b.text + cols[1] + "\n";
				TXT_log_c.text = TXT_log_c.text + cols[2] + "\n";
				TXT_log_d.text = TXT_log_d.text + cols[3] + "\n";
				TXT_log_e.text = TXT_log_e.text + cols[4] + "\n";
			}
		}
	}

	/// <summary>
	/// Formats seconds for display. A value of 90 gives mins 1.5, shown as "2 min", and a value of
	/// 30 gives mins 0.5, shown as "30 sec".
	/// </summary>
	public string convertToTime(float time_secs)
	{
		float tempFloat = time_secs;

		// The modulo drops whole hours, so 3660 s leaves 60 s and shows "1 min".
		float mins = (tempFloat % 3600) / 60;
		string ddis = Mathf.CeilToInt(mins).ToString() + " min";
		if (mins < 1)
		{
			ddis = tempFloat.ToString() + " sec";
		}

		return ddis;
	}

	public float alpha_fade;

	/// <summary>
	/// Reactivates the panel and raises the CanvasGroup alpha from 0 to 1 over 0.4 s of unscaled
	/// frame time (2.5 per second).
	/// </summary>
	public void FadeIn()
	{
		this.gameObject.SetActive(true);
		alpha_fade = 0f;
		StartCoroutine(DoFade());
	}

	IEnumerator DoFade()
	{
		CanvasGroup canvasGroup = this.GetComponent<CanvasGroup>();
		while (alpha_fade < 1f)
		{
			alpha_fade += Time.deltaTime * 2.5f;
			canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Update re-applies the configured UI colours to these images whenever they differ.
	/// </summary>
	public Image MAIN_image_header;
	public Image MAIN_image_titlebar;
	public Image MAIN_image_background;
	public Image MAIN_image_btn;
	public Image MAIN_image_btn2;
	public Image MAIN_image_pbar;

	/// <summary>
	/// These public fields hold the working state of processRefineryInventory between its steps.
	/// They are overwritten on each cycle.
	/// </summary>
	public bool REFINERY_have_ore;
	public bool REFINERY_have_module;
	public bool REFINERY_makelog;
	public int REFINERY_item_id;
	public int REFINERY_item_lvl;
	public int REFINERY_item_batch_qty;
	public bool REFINERY_has_item;
	public int REFINERY_material_id;
	public int REFINERY_material_qty;
	/// <summary>
	/// Units consumed in the current run. It is compared with active_refinery_total_items to decide
	/// when a batch is finished and logged.
	/// </summary>
	public int REFINERY_total_processed;
}
