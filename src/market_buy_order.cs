/*
 * Runs one market order popup. confirmSale fulfils a buy order by giving up the listed cargo in
 * exchange for credits. confirmBuy pays credits to move a sell order's items into station storage,
 * and cancelBuy closes the popup. Both confirm paths parse ITEM_inventory, remove the order from
 * the market panel and log it, grant XP and a market skill bonus, and fill the shared message box.
 * delayRefresh is invoked shortly afterwards to refresh storage and then close the popup through
 * cancelBuy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class market_buy_order : MonoBehaviour
{
	public GameObject PANEL_market;
	public GameObject PANEL_storage;
	public string ITEM_title;
	/// <summary>
	/// Each entry is two integers joined by 'x': "12x5" parses to I = 12 and J = 5. Null entries
	/// and entries that do not split into exactly two parts are skipped. int.Parse throws on a
	/// non-numeric part.
	/// </summary>
	public string[] ITEM_inventory;
	/// <summary>
	/// Added to or taken from GlobalVars.PLAYER_credits as a whole, and shown with "n0" formatting
	/// in the log and the message.
	/// </summary>
	public float ITEM_total_cost;
	public float ITEM_base_cost;
	/// <summary>
	/// Each confirm pass recomputes this as the sum of the J values; it feeds the log entry and the
	/// XP bonus.
	/// </summary>
	public float ITEM_qty;
	
	public Text var_total_cost;
	public Text var_total_cost_buy;
	public Text confirm_text;
	public Image MAIN_image_btn_1;
	public Image MAIN_image_btn_2;
	
	/// <summary>
	/// Runs every frame after Update and forces both button images to the current UI option colour,
	/// writing only when it differs, so a colour change applies while the popup is open.
	/// </summary>
	private void LateUpdate()
	{
		if(MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
		{
			MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if(MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
		{
			MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
	}
	
	/// <summary>
	/// The ship is checked first, then storage; items are removed only when every checked entry is
	/// found in one place, so cargo is never taken partly from each.
	/// </summary>
	public void confirmSale()
	{
		string TYPE = "";
		int I = 0;
		int J = 0;
		int qty_gauge = 0;
		ITEM_qty = 0;
		TYPE = "OK_cargo";
		foreach(string LINE in ITEM_inventory)
		{
			if(LINE != null)
			{
				string[] SPLIT = LINE.Split('x');
				if(SPLIT.Length == 2)
				{
					// Each pass checks at most four well-formed entries; qty_gauge counts them and
					// is reset before the storage pass.
					if(qty_gauge < 4)
					{
						qty_gauge += 1;
						I = int.Parse(SPLIT[0]);
						J = int.Parse(SPLIT[1]);
						ITEM_qty += J;
						if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(I, J) == false)
						{
							TYPE = "NEED";
							// Stops at the first missing entry and leaves ITEM_qty partly summed;
							// the storage pass resets it.
							break;
						}
					}
				}
			}
		}
		qty_gauge = 0;
		// The ship check failed, so the totals restart and the same entries are checked against
		// station storage.
		if(TYPE == "NEED")
		{
			TYPE = "OK_storage";
			ITEM_qty = 0f;
			foreach(string LINE in ITEM_inventory)
			{
				if(LINE != null)
				{
					string[] SPLIT = LINE.Split('x');
					if(SPLIT.Length == 2)
					{
						if(qty_gauge < 4)
						{
							qty_gauge += 1;
							I = int.Parse(SPLIT[0]);
							J = int.Parse(SPLIT[1]);
							ITEM_qty += J;
							if(PANEL_storage.GetComponent<PANEL_storage>().checkStorageForCargo(I, J) == false)
							{
								TYPE = "NEED";
								break;
							}
						}
					}
				}
			}
		}
		
		string where = "ship's cargo bay";
		
		if(TYPE == "OK_cargo" || TYPE == "OK_storage")
		{
			// This loop has no four-entry cap; it removes every well-formed entry from the source
			// chosen above.
			foreach(string LINE in ITEM_inventory)
			{
				if(LINE != null)
				{
					string[] SPLIT = LINE.Split('x');
					if(SPLIT.Length == 2)
					{
						I = int.Parse(SPLIT[0]);
						J = int.Parse(SPLIT[1]);
						if(TYPE == "OK_cargo")
						{
							// Passing a negative quantity to addToShipCargo takes J units off the
							// ship.
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(I, -1*J);
						}
						if(TYPE == "OK_storage")
						{
							where = "storage bay";
							PANEL_storage.GetComponent<PANEL_storage>().removeSoldCargo(I, J);
						}
					}
				}
			}
			
			GlobalVars.PLAYER_credits += ITEM_total_cost;
			
			PANEL_market.GetComponent<PANEL_market>().removeBOFromMarketInventory(ITEM_title);
			PANEL_market.GetComponent<PANEL_market>().updateMarketLog("SELL", ITEM_qty.ToString(), ITEM_title, ITEM_total_cost.ToString("n0"));
			
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
			
			// For example, 12 units give 1 + RoundToInt(2.4) = 3 XP, and 1 unit gives 1 +
			// RoundToInt(0.2) = 1 XP.
			int xp_bouns = 1 + Mathf.RoundToInt(ITEM_qty*0.2f);
			GlobalVars.PLAYER_xp += xp_bouns;
			MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_market += 0.15f;
			GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			MSGBOX.SetActive(true);
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Buy Order fulfilled.";
			Text MSGBOX_text = MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body;
			MSGBOX_text.text = "You have completed this transaction by selling the items requested. <color='lime'>"+ITEM_total_cost.ToString("n0")+" credits</color> have been deposited into you account. "+ITEM_inventory.Length+" item(s) have been removed from your "+where+".\n\n  You have also earned <color='cyan'>"+xp_bouns.ToString()+" XP.</color>";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "news_market_flux.png";
			MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
			
			// Invoke runs delayRefresh 0.01 seconds later rather than in this call; it refreshes
			// storage, then closes the popup.
			Invoke("delayRefresh", 0.01f);
		}
		
		if(TYPE == "NEED")
		{
			GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			MSGBOX.SetActive(true);
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Transaction Failed.";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the cargo items required to fulfill this BUY ORDER. Make sure these items are in your ship's cargo bay, or the station storage bay.";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_cargo.png";
			MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
			
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
		}
	}
	
	public void confirmBuy()
	{
		int I = 0;
		int J = 0;
		// Credits are deducted before the items are added. With too few credits nothing changes
		// and the popup only closes.
		if(GlobalVars.PLAYER_credits >= ITEM_total_cost)
		{
			GlobalVars.PLAYER_credits -= ITEM_total_cost;
			ITEM_qty = 0;
			foreach(string LINE in ITEM_inventory)
			{
				if(LINE != null)
				{
					string[] SPLIT = LINE.Split('x');
					if(SPLIT.Length == 2)
					{
						I = int.Parse(SPLIT[0]);
						J = int.Parse(SPLIT[1]);
						ITEM_qty += J;
						PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryNS(I, J);
					}
				}
			}
			
			// GameObject.Find matches active objects only, so an active object named panel_STATION
			// must exist here. The storage button is shown because the items now wait in storage.
			if (GameObject.Find("panel_STATION").GetComponent<PANEL_station>().btn_storage.activeSelf == false)
			{
				GameObject.Find("panel_STATION").GetComponent<PANEL_station>().btn_storage.SetActive(true);
			}
			
			PANEL_market.GetComponent<PANEL_market>().removeBOFromMarketInventory(ITEM_title);
			PANEL_market.GetComponent<PANEL_market>().updateMarketLog("BUY", ITEM_qty.ToString(), ITEM_title, ITEM_total_cost.ToString("n0"));
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
			
			GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			
			MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_market += 0.15f;
			
			int xp_bouns = 1 + Mathf.RoundToInt(ITEM_qty*0.2f);
			GlobalVars.PLAYER_xp += xp_bouns;
			
			MSGBOX.SetActive(true);
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Sell Order Purchased.";
			Text MSGBOX_text = MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body;
			MSGBOX_text.text = "You have successfully purchased the items in this Sell Order for the discounted price of only <color='red'>"+ITEM_total_cost.ToString("n0")+" credits</color>.   "+ITEM_inventory.Length+" item(s) have been transfered to the station's storage bay and await your pickup.\n\n  You have also earned <color='cyan'>"+xp_bouns.ToString()+" XP.</color>";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "news_market_flux.png";
			MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
		}
		// This sits outside the credit check, so the popup closes whether or not the purchase went
		// through.
		Invoke("delayRefresh", 0.01f);
	}
	
	public void delayRefresh()
	{
		PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
		cancelBuy();
	}
	
	/// <summary>
	/// After a confirm, this sound 1 follows the confirm's own sound 18.
	/// </summary>
	public void cancelBuy()
	{
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
		PANEL_market.GetComponent<PANEL_market>().market_log_box.SetActive(true);
		PANEL_market.GetComponent<PANEL_market>().market_bsorder_mouse_over.SetActive(false);
		gameObject.SetActive(false);
	}
}
