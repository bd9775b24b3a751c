/*
 * Runs a station market panel. It builds a list of items for sale and of buy and sell orders,
 * prices each item, and shows the results in pages, adding one row per frame. On the first load,
 * loadMarketFromStation reads ITEM and order lines from the station file, adds the station's
 * supply and demand items from GlobalDatabase, merges duplicate entries and computes current
 * prices. Later openings reuse MARKET_inventory and MARKET_buyorders, because market_loaded is
 * set. Filtering, sorting and paging all go through updateMarket. Trades change the in-memory
 * lists, rewrite the station file through saveMarketData and schedule a refresh, while a trade log
 * file and an economy summary fill the side panel.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PANEL_market : MonoBehaviour
{
	public GameObject panel_storage;

	public GameObject list_market_content_box;
	public GameObject list_market_item;
	public GameObject list_market_buyorder_item;
	public GameObject market_mouse_over;
	public GameObject market_bsorder_mouse_over;
	public GameObject market_log_box;
	public GameObject market_buy_item;
	public GameObject market_buy_order;
	public GameObject market_sell_item;
	public GameObject market_sell_multi;
	public GameObject market_sell_order;
	public ScrollRect market_scroll;
	public Text var_credits;
	public Text TXT_showing;
	public Text TXT_page;
	public Text TXT_market_economy;
	public Text TXT_market_log_trans;
	public Text TXT_market_log_qty;
	public Text TXT_market_log_item;
	public Text TXT_market_log_price;
	public Text TXT_market_log_location;
	public Text TXT_market_summary;

	/// <summary>
	/// Copied from the player's credits when the panel starts and not read again anywhere in this
	/// class.
	/// </summary>
	public double show_credits = 0;

	/// <summary>
	/// Current list filter. "ALL", "BUY ORDERS", "SELL ORDERS" and "SEARCH" are handled specially,
	/// and any other value is compared with each item's DBtype and DBclass.
	/// </summary>
	public string SORT_type = "";
	/// <summary>
	/// Rows actually instantiated for the current page. It is reset by updateMarketCont and counted
	/// up by populateMarketList.
	/// </summary>
	public int current_item_count = 0;
	/// <summary>
	/// Shared running index of matching entries. Both the counting pass and the coroutine reset and
	/// reuse it, so they must not overlap.
	/// </summary>
	private int counter = 0;
	/// <summary>
	/// Items for sale at this station. A DBqty of -99 is used only as a temporary marker for a
	/// merged duplicate that is about to be removed.
	/// </summary>
	public List<DATABASE_ITEM> MARKET_inventory = new List<DATABASE_ITEM>();
	public List<BUY_ORDER> MARKET_buyorders = new List<BUY_ORDER>();
	private int current_page = 1;
	private int current_page_max = 1;
	/// <summary>
	/// Rows per page. perPage cycles it through multiples of 25 up to 200.
	/// </summary>
	private int items_page_max = 25;
	public float alpha_fade;
	/// <summary>
	/// Handle of the running populateMarketList coroutine. updateMarket and closeMarketPanel use it
	/// to stop a half-built list.
	/// </summary>
	private Coroutine MARKET_CR_list;
	
	// sort button references
	public Text btn_sort_name;
	public Text btn_sort_class;
	public Text btn_sort_level;
	public Text btn_sort_price;
	public Text btn_sort_qty;
	public Text var_perpage;
	public Text var_economy_data_btn;
	public Image MAIN_image_header;
	public Image MAIN_image_titlebar;
	public Image MAIN_image_background;
	public GameObject market_logs_data;
	public GameObject market_economy_data;
	public InputField search_field;
	/// <summary>
	/// Becomes true after the first loadMarketFromStation call. After that, reopening the panel
	/// skips the file read and the price recalculation and keeps the in-memory lists.
	/// </summary>
	public bool market_loaded = false;

    // Use this for initialization
    private void Start()
    {
		// Read once here, so later changes to the player's credits do not update this field.
		show_credits = GlobalVars.PLAYER_credits;
	}
	
	/// <summary>
	/// Reapplies the UI theme colours every frame, so changes made in the graphics options show
	/// without reopening the panel. The header and background are written only when their colour
	/// differs from the option; the titlebar takes color_3.
	/// </summary>
	private void LateUpdate()
	{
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
	
	//Custom Methods
	
	public void openMarket()
	{
		this.gameObject.SetActive(true);
		market_mouse_over.SetActive(false);
		market_bsorder_mouse_over.SetActive(false);
		market_buy_item.SetActive(false);
		market_buy_order.SetActive(false);
		market_sell_item.SetActive(false);
		market_sell_order.SetActive(false);
		market_sell_multi.SetActive(false);
		market_log_box.SetActive(true);
		foreach (Transform child in list_market_content_box.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
		// The lists are emptied only before the first load. Once market_loaded is set, the
		// existing stock and orders survive closing and reopening the panel.
		if (!market_loaded)
		{
			// empty both market inventory list and buy order list.
			MARKET_inventory.Clear();
			MARKET_buyorders.Clear();
		}
		Invoke("loadMarketFromStation", 0.25f);
	}
	
	/// <summary>
	/// Cycles the page size 25, 50, …, 200. At 200, adding 25 gives 225, which exceeds 200 and
	/// wraps back to 25. The page resets to 1 so the current page cannot fall past the new last
	/// page.
	/// </summary>
	public void perPage()
	{
		items_page_max = items_page_max + 25;
		if (items_page_max > 200)
		{
			items_page_max = 25;
		}
		var_perpage.text = items_page_max.ToString();
		current_page = 1;
		updateMarket();
	}
	
	/// <summary>
	/// Switches to search mode. The text itself is read from search_field on every match test, not
	/// stored here.
	/// </summary>
	public void searchMarket()
	{
		SORT_type = "SEARCH";
		updateMarket();
	}
	
	/// <summary>
	/// Swaps between the trade log view and the economy view. The button label names the view that
	/// is currently hidden, and the visible view's content is rebuilt.
	/// </summary>
	public void toggleMarketLogsView()
	{
		if (market_logs_data.activeSelf == true)
		{
			market_logs_data.SetActive(false);
			market_economy_data.SetActive(true);
			var_economy_data_btn.text = "SHOW LOGS";
			loadMarketEconomy();
		}
		else
		{
			market_logs_data.SetActive(true);
			market_economy_data.SetActive(false);
			var_economy_data_btn.text = "SHOW ECONOMY";
			loadMarketLog();
		}
	}
	
	/// <summary>
	/// Populates the market list.
	/// </summary>
	public void loadMarketFromStation()
	{
		// Index of the current station in GlobalDatabase.STAITEMS, found below. The supply and
		// demand steps and the price step all use it.
		int i = -1;
		float multiplier = GlobalVars.SANDBOX_economy_buy_item_mod;
		if (!market_loaded)
		{
			//add market items from station file
			string[] lines = File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
			//redo because we need to add buy orders
			if (SORT_type == "")
			{
				SORT_type = "ALL";
			}
			// Station file lines are semicolon-separated. "ITEM;id;qty;modifier" adds stock, and
			// "BUYORDER" or "SELLORDER;title;items;price[;timer]" adds an order. Any other line is
			// ignored.
			for (int j = 0; j < lines.Length; j++)
			{
				string[] subs = lines[j].Split(';');

				if (subs[0] == "ITEM")
				{
					int item_id = int.Parse(subs[1]);
					int item_qty = int.Parse(subs[2]);
					// The sandbox buy-item modifier is added to the stored modifier. For example,
					// a stored 1.00 with a sandbox value of 0.10 gives 1.10.
					float item_price_mod = (float.Parse(subs[3])) + multiplier;
					if (GlobalDatabase.DBITEMS[item_id] != null)
					{
						MARKET_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata, item_qty, item_price_mod,""));
					}
				}

				if (subs[0] == "BUYORDER" || subs[0] == "SELLORDER")
				{
					string bo_title = subs[1];
					string bo_items = subs[2];
					float bo_price = float.Parse(subs[3]);
					// Orders with a price of zero or less are left out, so they are not saved
					// again either.
					if (bo_price > 0)
					{
						// Orders with no stored timer expire 3600 past the current playtime.
						// Orders whose timer has passed are hidden from the list and dropped on
						// the next save.
						float timer = GlobalVars.PLAYER_playtime + 3600;
						if (subs.Length > 4 && subs[4] != "")
						{
							timer = float.Parse(subs[4]);
						}
						MARKET_buyorders.Add(new BUY_ORDER(bo_title, bo_items, bo_price, subs[0], timer));
					}
				}
			}

			// get market supply and demand
			// need to find the index of station with the same file name as current station.
			for (int j = 0; j < GlobalDatabase.STAITEMS.Length; j++)
			{
				if (GlobalDatabase.STAITEMS[j] != null)
				{
					if (GlobalDatabase.STAITEMS[j].STATIONfilename == GlobalVars.PLAYER_station)
					{
						i = j;
						break;
					}
				}
			}
			
			string[] supply = GlobalDatabase.STAITEMS[i].STATIONmarket_supply.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (supply.Length > 0)
			{
				foreach (string item in supply)
				{
					int item_id = int.Parse(item);
					// Supply stock is random. The integer Random.Range(5,25) gives 5 to 24, and
					// the sector economy value (truncated) is added to it.
					int item_qty = UnityEngine.Random.Range(5,25) + (int)GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECeconomy;
					// A higher sector production lowers the supply modifier. Production 20 gives
					// 0.75 - 0.20 = 0.55, and the result is clamped to the range 0.25 to 0.9.
					float item_price_mod = Mathf.Clamp((0.75f - (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECproduction * 0.01f)),0.25f,0.9f);
					MARKET_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata, item_qty, item_price_mod,""));
				}
			}
			string[] demand = GlobalDatabase.STAITEMS[i].STATIONmarket_demand.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (demand.Length > 0)
			{
				foreach (string item in demand)
				{
					int item_id = int.Parse(item);
					bool i_found = false;
					// search thru items for matching item_id
					foreach (DATABASE_ITEM market_item in MARKET_inventory)
					{
						// A demanded item already in stock keeps between 25% and 100% of its
						// quantity, and its modifier becomes 2.5, the top of the later clamp
						// range.
						if (market_item.DBid == item_id)
						{
							// set the qty and price mod
							market_item.DBqty = Mathf.RoundToInt(UnityEngine.Random.Range((float)(market_item.DBqty * 0.25f),(float)market_item.DBqty));
							market_item.DBprice_modifier = 2.5f;
							i_found = true;
							break;
						}
					}
					if (!i_found)
					{
						// or add it
						float item_price_mod = Mathf.Clamp((1.25f + (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECproduction * 0.01f)),0.25f,2.5f);
						MARKET_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata, 0, item_price_mod,""));
					}
				}
			}
		}
			// if qty is 0 or less then set it to 0.
			foreach (DATABASE_ITEM market_item in MARKET_inventory)
			{
				if (market_item.DBqty < 0 && market_item.DBqty != -99)
				{
					market_item.DBqty = 0;
				}
				// combine items with the same ID numbers
				foreach (DATABASE_ITEM market_item_inner in MARKET_inventory)
				{
					// Merges entries that share an ID into the outer entry. For example, qty 10 at
					// 0.8 and qty 5 at 1.2 become qty 15 at 1.0, and the inner entry is marked
					// -99. Marked entries are skipped, so each duplicate is absorbed once.
					if (market_item.DBid == market_item_inner.DBid && market_item != market_item_inner && market_item.DBqty != -99 && market_item_inner.DBqty != -99)
					{
						market_item.DBprice_modifier = (market_item.DBprice_modifier + market_item_inner.DBprice_modifier) / 2;
						market_item.DBqty = market_item.DBqty + market_item_inner.DBqty;
						// destroy the duplicated inner item
						market_item_inner.DBqty = -99;
						// set max qty
						market_item.DBqty = Mathf.Clamp(market_item.DBqty, 0, 999999);
					}
				}
			}
			// set price mod
			// nullify qty -99 invenotry items
			
			if (!market_loaded)
			{
				// Goes backwards so that removing a -99 entry inside the loop does not shift any
				// index still to be visited.
				for (int i_id = MARKET_inventory.Count - 1; i_id >= 0 ; i_id--)
				{
					float FAC_score = 0;
					// A faction ID of 0 means no faction score applies. Otherwise the score is
					// read from index ID-1 and scaled by 0.025.
					if (GlobalVars.PLAYER_station_faction_id > 0)
					{
						FAC_score = (GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore * 0.025f);
					}
					float price_mod = Mathf.Clamp(MARKET_inventory[i_id].DBprice_modifier,0.25f,2.5f);
					MARKET_inventory[i_id].DBprice_modifier = price_mod;
					float economy_tax = (GlobalVars.SANDBOX_economy_base_tax - GlobalVars.PLAYER_buff_market_tax);
					float tax_adjust = (MARKET_inventory[i_id].DBbaseprice * economy_tax);
					float faction_adjust = MARKET_inventory[i_id].DBbaseprice * ((GlobalVars.SANDBOX_economy_base_tax - FAC_score) * 0.25f);
					float equipped_discount = (MARKET_inventory[i_id].DBbaseprice * GlobalVars.PLAYER_buff_market_discount);
					// Example with base price 100, modifier 1.0, base tax 0.1 and no buffs or
					// faction: the tax adjustment is 10 and the faction adjustment is 100 × 0.1 ×
					// 0.25 = 2.5. The clamp range is 25 to 250, so the price is 112.5.
					float adjust_price = tax_adjust + faction_adjust - equipped_discount;
					float price = Mathf.Clamp((MARKET_inventory[i_id].DBbaseprice * price_mod) + adjust_price, MARKET_inventory[i_id].DBbaseprice * 0.25f, MARKET_inventory[i_id].DBbaseprice * 2.5f);				
					// The demand doubling and supply quartering are applied after the clamp. An
					// item in both lists gets ×2 then ×0.25. The list row clamps the price to the
					// base range again when it is displayed.
					foreach (string item in GlobalDatabase.STAITEMS[i].STATIONmarket_demand.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					{
						if (MARKET_inventory[i_id].DBid == int.Parse(item))
						{
							price = price * 2f;
						} 
					}
					foreach (string item in GlobalDatabase.STAITEMS[i].STATIONmarket_supply.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					{
						if (MARKET_inventory[i_id].DBid == int.Parse(item))
						{
							price = price * 0.25f;
						} 
					}
					MARKET_inventory[i_id].DBprice_current = price;
					DATABASE_ITEM this_item = MARKET_inventory[i_id];
					if (this_item.DBqty == -99)
					{
						MARKET_inventory.Remove(this_item);
					}
				}
			}
		// Removes any merge markers left by reloads that skipped the loop above.
		MARKET_inventory.RemoveAll(x => x.DBqty == -99);
		market_loaded = true;
		loadMarketLog();
		current_page = 1;
		// Defaults to sorting by name and page 1. That call also refreshes the list.
		sortMarket("");
		// Keeps whichever side view is currently open and rebuilds its content.
		if (market_logs_data.activeSelf == true)
		{
			market_logs_data.SetActive(true);
			market_economy_data.SetActive(false);
			var_economy_data_btn.text = "SHOW ECONOMY";
			loadMarketLog();
		}
		else
		{
			market_logs_data.SetActive(false);
			market_economy_data.SetActive(true);
			var_economy_data_btn.text = "SHOW LOGS";
			loadMarketEconomy();
		}
	}
	
	/// <summary>
	/// Each comparator turns its own sort button white as a side effect of being called, so every
	/// button is greyed first. An unknown key leaves the order unchanged and only refreshes the
	/// list.
	/// </summary>
	public void sortMarket(string sortby)
	{
		// first turn sort buttons back to normal
		btn_sort_name.color = Color.grey;
		btn_sort_class.color = Color.grey;
		btn_sort_level.color = Color.grey;
		btn_sort_price.color = Color.grey;
		btn_sort_qty.color = Color.grey;
		
		if (sortby == "NAME" || sortby == "")
		{
			MARKET_inventory.Sort(SortByName);
		}
		if (sortby == "CLASS")
		{
			MARKET_inventory.Sort(SortByClass);
		}
		if (sortby == "LEVEL")
		{
			MARKET_inventory.Sort(SortByLevel);
		}
		if (sortby == "PRICE")
		{
			MARKET_inventory.Sort(SortByPrice);
		}
		if (sortby == "QTY")
		{
			MARKET_inventory.Sort(SortByQty); //Lowest to Highest
		}	
		updateMarket();
		market_scroll.verticalNormalizedPosition = 1;	
	}
	
	//Return proper sorting arrays
	public int SortByName(DATABASE_ITEM item_1, DATABASE_ITEM item_2)
	{
		btn_sort_name.color = Color.white;
		return item_1.DBname.CompareTo(item_2.DBname);
	}
	public int SortByClass(DATABASE_ITEM item_1, DATABASE_ITEM item_2)
	{
		btn_sort_class.color = Color.white;
		return item_1.DBclass.CompareTo(item_2.DBclass);
	}
	public int SortByLevel(DATABASE_ITEM item_1, DATABASE_ITEM item_2)
	{
		btn_sort_level.color = Color.white;
		return item_1.DBlevel.CompareTo(item_2.DBlevel);
	}
	/// <summary>
	/// Sorts by base price times modifier, not by DBprice_current, so demand and supply multipliers
	/// and taxes do not affect this order.
	/// </summary>
	public int SortByPrice(DATABASE_ITEM item_1, DATABASE_ITEM item_2)
	{
		btn_sort_price.color = Color.white;
		return (item_1.DBbaseprice * item_1.DBprice_modifier).CompareTo(item_2.DBbaseprice * item_2.DBprice_modifier);
	}
	public int SortByQty(DATABASE_ITEM item_1, DATABASE_ITEM item_2)
	{
		btn_sort_qty.color = Color.white;
		return item_1.DBqty.CompareTo(item_2.DBqty);
	}
	
	/// <summary>
	/// When a listing coroutine is running, it is stopped and cleared and the method calls itself
	/// once. On that second pass the handle is null, so updateMarketCont starts a fresh listing.
	/// </summary>
	public void updateMarket()
	{
		// kill the coroutine
		foreach (Transform child in list_market_content_box.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		if (MARKET_CR_list != null)
		{
			StopCoroutine(MARKET_CR_list);
			MARKET_CR_list = null;
			updateMarket();
		}
		else
		{
			updateMarketCont();
		}
	}
	
	/// <summary>
	/// Counts the matching entries with the same filters populateMarketList uses, sets up the page
	/// labels, and then starts the coroutine that builds the rows.
	/// </summary>
	public void updateMarketCont()
	{
		counter = 0;
		current_page_max = 0;
		current_item_count = 0;
		// get total items available
		// first buyorders
		foreach (BUY_ORDER item_order in MARKET_buyorders)
		{
			if (item_order.BUYtimer > GlobalVars.PLAYER_playtime)
			{
				string search = search_field.text.ToUpper();
				string title = item_order.BUYtitle.ToUpper();
				// && binds tighter than ||, so each type condition applies only to its own filter
				// mode. Orders are searched by title only.
				if (SORT_type == "ALL" || SORT_type == "BUY ORDERS" && item_order.BUYtype == "BUYORDER" || SORT_type == "SELL ORDERS" && item_order.BUYtype == "SELLORDER" || SORT_type == "SEARCH" && title.Contains(search))
				{
					counter++;
				}
			}
		}
		// now items available.
		foreach (DATABASE_ITEM item in MARKET_inventory)
		{
			string search = search_field.text.ToUpper();
			// The search text is matched against name, type, class and subclass joined without
			// separators, so a query can match across the joins.
			string product = item.DBname.ToUpper() + item.DBtype.ToUpper() + item.DBclass.ToUpper() + item.DBsubclass.ToUpper();
			if (SORT_type == "ALL" || item.DBtype == SORT_type || item.DBclass == SORT_type || SORT_type == "SEARCH" && product.Contains(search))
			{
				counter++;
			}
		}
			
		// counter and items_page_max are both ints, so the division truncates before Ceil. For 60
		// matches at 25 per page, 60/25 = 2, and adding 1 gives 3 pages.
		float max_page = Mathf.Ceil(counter / items_page_max);
		current_page_max = Mathf.RoundToInt(max_page) + 1;
		TXT_showing.text = "Showing : " + SORT_type + " ("+current_item_count.ToString()+")";
		TXT_page.text = "Page " + current_page.ToString() + " / " + current_page_max.ToString();
		var_perpage.text = items_page_max.ToString();
		// finally load the items into the list..
		MARKET_CR_list = StartCoroutine(populateMarketList());
	}
	
	/// <summary>
	/// Instantiates rows only for indices from (page-1)×size up to page×size - 1, counting buy
	/// orders first and then items in one sequence. Page 2 at 25 per page shows indices 25 to 49.
	/// It yields after each row, so the list fills one row per frame.
	/// </summary>
	private IEnumerator populateMarketList()
	{
		counter = 0;
		// do buyorders
		foreach (BUY_ORDER item_order in MARKET_buyorders)
		{
			if (item_order.BUYtimer > GlobalVars.PLAYER_playtime)
			{
				string search = search_field.text.ToUpper();
				string title = item_order.BUYtitle.ToUpper();
				if (SORT_type == "ALL" || SORT_type == "BUY ORDERS" && item_order.BUYtype == "BUYORDER" || SORT_type == "SELL ORDERS" && item_order.BUYtype == "SELLORDER" || SORT_type == "SEARCH" && title.Contains(search))
				{
					if (counter < items_page_max*current_page && counter >= items_page_max*current_page-items_page_max)
					{
						GameObject list_market_entry = Instantiate(list_market_buyorder_item);
						list_market_entry.transform.SetParent(list_market_content_box.transform,false);
						list_market_entry.GetComponent<list_market_bsorder_script>().MARKET_inventory = item_order.BUYitems;	
						list_market_entry.GetComponent<list_market_bsorder_script>().MARKET_title = item_order.BUYtitle;
						list_market_entry.GetComponent<list_market_bsorder_script>().MARKET_type = item_order.BUYtype;
						list_market_entry.GetComponent<list_market_bsorder_script>().MARKET_price = item_order.BUYprice;
						list_market_entry.GetComponent<list_market_bsorder_script>().MARKET_timer = item_order.BUYtimer;
						list_market_entry.GetComponent<list_market_bsorder_script>().list_market_content_box = this.list_market_content_box;
						current_item_count++;
						yield return null;
					}
					counter++;
				}
			}
		}
		// do items available
		foreach (DATABASE_ITEM item in MARKET_inventory)
		{
			string search = search_field.text.ToUpper();
			string product = item.DBname.ToUpper() + item.DBtype.ToUpper() + item.DBclass.ToUpper() + item.DBsubclass.ToUpper();
			if (SORT_type == "ALL" || item.DBtype == SORT_type || item.DBclass == SORT_type || SORT_type == "SEARCH" && product.Contains(search))
			{
				if (counter < items_page_max*current_page && counter >= items_page_max*current_page-items_page_max)
				{
					GameObject list_market_entry = Instantiate(list_market_item);
					list_market_entry.transform.SetParent(list_market_content_box.transform,false);
					list_market_entry.GetComponent<list_market_script>().MARKET_raw_data = item.DBrawdata;	
					list_market_entry.GetComponent<list_market_script>().MARKET_category = item.DBcategory;	
					list_market_entry.GetComponent<list_market_script>().MARKET_id = item.DBid;
					list_market_entry.GetComponent<list_market_script>().MARKET_qty = item.DBqty;
					list_market_entry.GetComponent<list_market_script>().MARKET_type = item.DBtype;
					list_market_entry.GetComponent<list_market_script>().MARKET_baseprice = item.DBbaseprice;
					// The modifier and price are clamped again at display time, which brings
					// demand-doubled prices back within 0.25 to 2.5 times the base price.
					list_market_entry.GetComponent<list_market_script>().MARKET_price_modifier = Mathf.Clamp(item.DBprice_modifier,0.25f,2.5f);
					list_market_entry.GetComponent<list_market_script>().MARKET_price = Mathf.Clamp(item.DBprice_current,(item.DBbaseprice * 0.25f),(item.DBbaseprice * 2.5f));
					list_market_entry.GetComponent<list_market_script>().list_market_content_box = this.list_market_content_box;
                    list_market_entry.GetComponent<list_market_script>().MARKET_location = "MARKET";
					current_item_count++;
					yield return null;
				}
				counter++;
				TXT_showing.text = "Loading " + SORT_type + " : " + current_item_count.ToString()+" items";
			}
		}
	}
	
	/// <summary>
	/// Adds to the first stackable entry with the same ID and replaces its modifier instead of
	/// averaging it. Otherwise it adds a new entry. The file is saved at once, and the list
	/// refreshes 0.1 seconds later.
	/// </summary>
	public void addItemToMarketInventory(int item_id, int item_qty, float item_price_mod)
	{
		bool i_found = false;
		foreach (DATABASE_ITEM item in MARKET_inventory)
		{
			if (item_id == item.DBid && item.DBis_stackable == true)
			{
				item.DBqty = item.DBqty + item_qty;
				item.DBprice_modifier = item_price_mod;
				i_found = true;
				break;
			}
		}
		if (i_found == false)
		{
			MARKET_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata, item_qty, item_price_mod, ""));
		}
		saveMarketData();
		Invoke("updateMarket",0.1f);
	}
	
	public void removeFromMarketInventory(int item_id, int item_qty, float chkqty)
	{
		DATABASE_ITEM remove_this = null;
		float adj_price = 0f;
		//Check to remove item from market inventory
		foreach (DATABASE_ITEM item in MARKET_inventory)
		{
			if (item_id == item.DBid)
			{
				// The modifier rises in proportion to the share of stock taken, using the quantity
				// before it is subtracted. Taking 10 of 40 adds 10 × 0.05 / 40 = 0.0125, and the
				// modifier is capped at 3.
				adj_price = item_qty * 0.05f / item.DBqty;
				item.DBprice_modifier = item.DBprice_modifier + adj_price;	
				if (item.DBprice_modifier > 3f)
				{
					item.DBprice_modifier = 3f;
				}
				item.DBqty = item.DBqty - item_qty;
				if (item.DBqty < 1)
				{
					remove_this = item;
				}
				break;
			}
		}
		// An emptied entry is removed only when some entry with the same ID still has positive
		// stock. A lone emptied entry stays in the list with zero or negative quantity.
		if (remove_this != null)
		{
			foreach (DATABASE_ITEM item in MARKET_inventory)
			{
				if (item_id == item.DBid && item.DBqty > 0)
				{
					MARKET_inventory.Remove(remove_this);
					break;
				}
			}
		}
		saveMarketData();
		Invoke("updateMarket",0.1f);
	}
	
	/// <summary>
	/// Removes only the first order whose title matches exactly. A title with no match changes
	/// nothing, but the file is still rewritten.
	/// </summary>
	public void removeBOFromMarketInventory(string item_title)
	{
		BUY_ORDER selected_bo = null;
		foreach (BUY_ORDER item_bo in MARKET_buyorders)
		{
			if (item_title == item_bo.BUYtitle)
			{
				selected_bo = item_bo;
				break;
			}
		}
		if (selected_bo != null)
		{
			MARKET_buyorders.Remove(selected_bo);
		}
		saveMarketData();
		Invoke("updateMarket",0.1f);
	}
	
	/// <summary>
	/// Rewrites the station file. Lines outside the &lt;MARKET&gt;…&lt;/MARKET&gt; block are copied
	/// unchanged, the old block content is dropped, and the current orders and items are written
	/// right after the opening tag. Empty lines and single-space lines are dropped everywhere.
	/// </summary>
	public void saveMarketData()
	{
		// Save the market data back to the file
		string[] lines = File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
		bool station_market_found = false;
		bool station_ender_found = false;
		bool market_saved = false;
		string output_msg = "";
		for (int j = 0; j < lines.Length; j++)
		{
			string[] subs = lines[j].Split(';');

			if (subs[0] == "<MARKET>")
			{
				output_msg += "<MARKET>\r\n";
				station_market_found = true;
			}
			
			// True only once, on the <MARKET> line itself. If the file has no <MARKET> line, no
			// market data is written.
			if (market_saved == false && station_market_found == true && station_ender_found == false)
			{
				market_saved = true;
				// add in the market save data
				foreach (BUY_ORDER item in MARKET_buyorders)
				{
					if (item.BUYtimer > GlobalVars.PLAYER_playtime)
					{
						// Matches the order format that loadMarketFromStation parses. Expired
						// orders are not written, so they disappear from the file.
						output_msg = output_msg + item.BUYtype + ";" + item.BUYtitle + ";" + item.BUYinventory+ ";" + item.BUYprice.ToString("F2") + ";"+item.BUYtimer.ToString("F2") + "\r\n";
					}
				}
				foreach (DATABASE_ITEM item in MARKET_inventory)
				{
					// The modifier is saved to two decimals. On the next first load, the sandbox
					// buy-item modifier is added to this value.
					output_msg = output_msg + "ITEM;" + item.DBid.ToString() + ";" + item.DBqty.ToString() + ";" + item.DBprice_modifier.ToString("F2") + "\r\n";
				}
			}
			
			if (subs[0] == "</MARKET>")
			{
				station_ender_found = true;
			}
			
			// make sure we don't save old market data, but save everything else
			if ((station_market_found == false || station_ender_found == true) && lines[j] != "" && lines[j] != " " && lines[j] != null)
			{
				output_msg = output_msg + lines[j] + "\r\n";
			}
		}
		//save output
		File.WriteAllText(GlobalVars.PLAYER_STATION_fullpath_filename,output_msg);
	}
	
	/// <summary>
	/// Stops the running listing so rows are not added to an inactive panel, then plays the close
	/// sound and hides the panel.
	/// </summary>
	public void closeMarketPanel()
	{
		if (MARKET_CR_list != null)
		{
			StopCoroutine(MARKET_CR_list);
			MARKET_CR_list = null;
		}
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Opens the single-item sell dialog, first hiding the other sub-windows. The price is the
	/// cargo base price times the market modifier of the first entry with the same ID. Example:
	/// base 200 at modifier 0.55 gives 110.
	/// </summary>
	public void openSellItemWindow(int cargo_id,
									int cargo_qty,
									GameObject cargobtn)
	{
		market_mouse_over.SetActive(false);
		market_buy_item.SetActive(false);
		market_buy_order.SetActive(false);
		market_sell_order.SetActive(false);
		market_log_box.SetActive(false);
		market_sell_multi.SetActive(false);
		float tmpprice = cargobtn.GetComponent<list_cargo_script>().CARGO_baseprice;
		// Used when the item is not stocked at this market, so its sale price is the base price
		// times 1.001.
		float mod_size = 1.001f;
		//Get Market Price from Database
		foreach (DATABASE_ITEM item in MARKET_inventory)
		{
			if (item.DBid == cargo_id)
			{
				 mod_size = item.DBprice_modifier;
				break;
			}
		}
		float adjusted_price = tmpprice * mod_size;
		adjusted_price = Mathf.Clamp(adjusted_price,0.01f,100000000);
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(10);
		market_sell_item.SetActive(true);
		market_sell_item.GetComponent<market_sell_item>().ITEM_gameobject = cargobtn.GetComponent<list_cargo_script>().CARGO_gameobject;
		market_sell_item.GetComponent<market_sell_item>().ITEM_location = cargobtn.GetComponent<list_cargo_script>().CARGO_location;
		market_sell_item.GetComponent<market_sell_item>().ITEM_icon = cargobtn.GetComponent<list_cargo_script>().CARGO_img_icon;
		market_sell_item.GetComponent<market_sell_item>().ITEM_icon_state = cargobtn.GetComponent<list_cargo_script>().CARGO_img_state;
		market_sell_item.GetComponent<market_sell_item>().ITEM_category = cargobtn.GetComponent<list_cargo_script>().CARGO_category;
		market_sell_item.GetComponent<market_sell_item>().ITEM_id = cargo_id;
		market_sell_item.GetComponent<market_sell_item>().ITEM_name = cargobtn.GetComponent<list_cargo_script>().CARGO_name;
		market_sell_item.GetComponent<market_sell_item>().ITEM_price = adjusted_price;
		market_sell_item.GetComponent<market_sell_item>().ITEM_available_qty = cargo_qty;
		market_sell_item.GetComponent<market_sell_item>().ITEM_size_per_item = cargobtn.GetComponent<list_cargo_script>().CARGO_size;
		market_sell_item.GetComponent<market_sell_item>().ITEM_cargobtn = cargobtn;
		market_sell_item.GetComponent<market_sell_item>().UpdateValues(cargo_qty);
		market_bsorder_mouse_over.SetActive(false);
		market_log_box.SetActive(false);
	}
	
	/// <summary>
	/// Hides the other sub-windows and passes the selected list rows to the multi-sell dialog,
	/// which works out its own values.
	/// </summary>
	public void openSellMultiWindow(List<GameObject> market_items)
	{
		market_mouse_over.SetActive(false);
		market_buy_item.SetActive(false);
		market_buy_order.SetActive(false);
		market_sell_order.SetActive(false);
		market_sell_item.SetActive(false);
		market_log_box.SetActive(false);
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(10);
		market_sell_multi.SetActive(true);
		market_sell_multi.GetComponent<market_sell_multi>().market_items_list = market_items;
		market_sell_multi.GetComponent<market_sell_multi>().UpdateValues();
	}
	
	/// <summary>
	/// Rebuilds the trade log file with a new header and the new entry on top. Up to 45 older BUY
	/// or SELL lines follow it, so the file holds at most 46 entries, and any other lines are
	/// dropped.
	/// </summary>
	public void updateMarketLog(string trans,string qty,string item, string price)
	{
		// go find the file and add to it.
		string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/saves/"+GlobalVars.GAME_savegame_folder+"/log_market.txt");
		int counter = 0;
		int maxrows = 45;
		string output_msg = "//;LOG DATA FILE (Astrox Imperium)\r\n";
		// The unit price shown beside the item name is total divided by quantity. For example,
		// "1500" over "10" gives 150, shown with thousands separators; values of 100 or less are
		// shown with two decimals.
		float price_i = float.Parse(price)/float.Parse(qty);
		string output_price = "";
		if (price_i > 100)
		{
			output_price = price_i.ToString("n0");
		}
		else
		{
			output_price = price_i.ToString("F2");
		}
		//added at top of list.
		output_msg = output_msg + trans + ";" + qty + ";" + item + "  <color='yellow'>"+output_price+"</color>;" + price + ";" +GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text + "\r\n";
		foreach(string logline in lines)
		{
			string[] subs = logline.Split(';');
			if (subs[0] == "BUY" || subs[0] == "SELL")
			{
				counter = counter + 1;
				if (counter <= maxrows)
				{
					output_msg = output_msg + logline + "\r\n";
				}
			}
		}
		//save the file
		File.WriteAllText(Application.dataPath + "/MOD/saves/"+GlobalVars.GAME_savegame_folder+"/log_market.txt",output_msg);
		// load it back into the market log
		loadMarketLog();
	}
	
	/// <summary>
	/// Fills five parallel text columns, one line per log row. Lines whose first field is "//" are
	/// skipped. BUY rows are red with a minus sign, and every other row is lime.
	/// </summary>
	public void loadMarketLog()
	{
		TXT_market_log_trans.text = "";
		TXT_market_log_qty.text = "";
		TXT_market_log_item.text = "";
		TXT_market_log_price.text = "";
		TXT_market_log_location.text = "";
		string color = "";
		string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/saves/"+GlobalVars.GAME_savegame_folder+"/log_market.txt");
		foreach(string logline in lines)
		{
			string[] subs = logline.Split(';');
			if (subs[0] != "//")
			{
				if (subs[0]=="BUY")
				{
					color = "<color='red'>-";
				}
				else
				{
					color = "<color='lime'>";
				}
				TXT_market_log_trans.text = TXT_market_log_trans.text + color + subs[0] + "</color>" + " \n";
				TXT_market_log_qty.text = TXT_market_log_qty.text + subs[1] + "\n";
				TXT_market_log_item.text = TXT_market_log_item.text + subs[2] + "\n";
				TXT_market_log_price.text = TXT_market_log_price.text + color + float.Parse(subs[3]).ToString("n0") + "</color>" + " \n";
				TXT_market_log_location.text = TXT_market_log_location.text + subs[4] + "\n";
			}
		}
	}
	
	/// <summary>
	/// Builds the economy text only for the current station, and only when both its supply and
	/// demand lists are non-empty. For each positive ID, the current price and quantity come from
	/// the first matching market entry, or stay 0 if none matches.
	/// </summary>
	public void loadMarketEconomy()
	{
		string econ_msg = "";
		for (int i = 0; i < GlobalDatabase.STAITEMS.Length; i++)
		{
			if (GlobalDatabase.STAITEMS[i] != null)
			{
				if (GlobalDatabase.STAITEMS[i].STATIONfilename == GlobalVars.PLAYER_station && GlobalDatabase.STAITEMS[i].STATIONmarket_supply != "" && GlobalDatabase.STAITEMS[i].STATIONmarket_demand != "")		
				{
					string[] supply = GlobalDatabase.STAITEMS[i].STATIONmarket_supply.Split(char.Parse(","));
					string[] demand = GlobalDatabase.STAITEMS[i].STATIONmarket_demand.Split(char.Parse(","));
					float item_price = 0;
					int item_qty = 0;
					string item_color = "white";
					econ_msg = econ_msg + "<color='lime'>SUPPLY</color>\n";
					foreach (string item in supply)
					{
						item_price = 0;
						item_qty = 0;	
						item_color = "white";
						int item_id = int.Parse(item);
						if (item_id > 0)
						{
							foreach (DATABASE_ITEM market_item in MARKET_inventory)
							{
								if (item_id == market_item.DBid)
								{
									item_price = market_item.DBprice_current;
									item_qty = market_item.DBqty;
									if (item_qty <= 0)
									{
										break;
									}
									item_color = "white";
									break;
								}
							}
							econ_msg = econ_msg + "<color='" + item_color + "'>" + GlobalDatabase.DBITEMS[item_id].DBname 
								+ " \t\t " + "Base Price: " + GlobalDatabase.DBITEMS[item_id].DBbaseprice.ToString() 
								+ "\t\t " + "Sale Price: " + item_price.ToString("F2") 
								+ "\t\t " + "Qty: " + item_qty.ToString() + "</color>\n";
						}
					}
					econ_msg = econ_msg + "\n<color='orange'>DEMAND</color>\n";
					foreach (string item in demand)
					{
						item_price = 0;
						item_qty = 0;
						item_color = "white";
						int item_id = int.Parse(item);
						if (item_id > 0)
						{
							foreach (DATABASE_ITEM market_item in MARKET_inventory)
							{
								if (item_id == market_item.DBid)
								{
									item_price = market_item.DBprice_current;
									item_qty = market_item.DBqty;
									if (item_qty <= 0)
									{
										break;
									}
									item_color = "white";
									break;
								}
							}
							econ_msg = econ_msg + "<color='" + item_color + "'>" + GlobalDatabase.DBITEMS[item_id].DBname 
								+ "\t\t " + "Base Price: " + GlobalDatabase.DBITEMS[item_id].DBbaseprice.ToString() 
								+ "\t\t " + "Price: " + item_price.ToString("F2") 
								+ "\t\t " + "Qty: " + item_qty.ToString() + "</color>\n";
						}
					}
				}
			}
		}
		TXT_market_economy.text = econ_msg;
	}
	
	//Mouse Over Messages
	public void mouseOverSortBtn (string details)
	{
		
		TXT_showing.text = details;
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
	}
	/// <summary>
	/// Puts back the count text that updateMarketCont and populateMarketList maintain, or a
	/// placeholder when the current page has no rows.
	/// </summary>
	public void mouseExitSortBtn (string details)
	{
		if (current_item_count > 0)
		{
			TXT_showing.text = "Showing : " + SORT_type + " ("+current_item_count.ToString()+")";
		}
		else
		{
			TXT_showing.text = "No Items available.";
		}
	}
	
	/// <summary>
	/// Applies a new filter and returns to page 1. updateMarket stops any running listing through
	/// MARKET_CR_list before the rows are rebuilt.
	/// </summary>
	public void sortMarketInventory(string sort_type)
	{
		// stop coroutine and repopulate
		StopCoroutine(populateMarketList());
		SORT_type = sort_type;
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		current_page = 1;
		updateMarket();
		market_scroll.verticalNormalizedPosition = 1;
	}
	
	public void pageBackButton()
	{
		if (current_page > 1)
		{
			StopCoroutine(populateMarketList());
			current_page = current_page - 1;
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
			updateMarket();
			market_scroll.verticalNormalizedPosition = 1;
		}
	}

	/// <summary>
	/// current_page_max comes from the last updateMarketCont count, so the upper bound is the count
	/// taken before the current listing was built.
	/// </summary>
	public void pageNextButton()
	{
		if (current_page < current_page_max)
		{
			StopCoroutine(populateMarketList());
			current_page = current_page + 1;
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
			updateMarket();
			market_scroll.verticalNormalizedPosition = 1;
		}
	}

	/// <summary>
	/// Starts from fully transparent. DoFade raises the alpha by 2.5 per second, so the panel
	/// reaches full opacity in about 0.4 seconds.
	/// </summary>
	public void FadeIn()
	{
		this.gameObject.SetActive(true);
		alpha_fade = 0f;
		StartCoroutine(DoFade());
	}
	
	IEnumerator DoFade()
	{
			// Needs a CanvasGroup on the same object as this panel.
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			while (alpha_fade < 1f)
			{
				alpha_fade = alpha_fade + (Time.deltaTime * 2.5f);
				canvasGroup.alpha = Mathf.Clamp(alpha_fade,0f,1f);
				yield return null;
			}
			yield return null;
	}
	
	/// <summary>
	/// One buy or sell order as read from the station file. BUYinventory keeps the raw
	/// comma-separated item string for saving, and BUYitems holds the same string split on commas
	/// for the list rows.
	/// </summary>
	public class BUY_ORDER 
	{
		public string BUYtitle ="";
		public string[] BUYitems;
		public string BUYinventory ="";
		public float BUYprice = 0f;
		public string BUYtype ="";
		public float BUYtimer =0f;
		
		public BUY_ORDER(string title, string inventory_list, float price, string type, float timer)
		{
			BUYtitle = title;
			BUYprice = price;
			BUYinventory = inventory_list;
			// A string with no commas gives a single-element array holding the whole string.
			BUYitems = inventory_list.Split(char.Parse(","));
			BUYtype = type;
			BUYtimer = timer;
		}
	}
}
