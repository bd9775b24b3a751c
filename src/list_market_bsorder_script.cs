/*
 * Shows one buy or sell order row in the station market and hands its figures to the shared market
 * dialogs. Start reads the shared dialog objects from the PANEL_market component and parses
 * MARKET_inventory into totals and up to four icon slots. It then turns the incoming MARKET_price
 * into a final price using taxes, faction score, a discount and an order-type profit. Update shows
 * the time left and destroys the row once play time passes MARKET_timer. Hover and click handlers
 * copy the computed values into the shared order mouse-over and the buy-order or sell-order
 * dialog, and hover does nothing while any of five dialogs is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class list_market_bsorder_script: MonoBehaviour {

	public GameObject PANEL_cargo;
	public GameObject PANEL_market;

	public GameObject market_bsorder_mouse_over;
	public GameObject market_mouse_over;
	public GameObject market_log_box;

	public GameObject market_buy_item;
	public GameObject market_sell_item;
	public GameObject market_buy_order;
	public GameObject market_sell_order;
	public GameObject market_sell_multi;

	public string MARKET_title;
	public string MARKET_type;

	public float MARKET_size;
	/// <summary>
	/// Each non-null entry has the form "&lt;id&gt;x&lt;qty&gt;"; entries that do not split into
	/// exactly two parts on 'x' are skipped and not counted.
	/// </summary>
	public string[] MARKET_inventory;

	/// <summary>
	/// Holds the raw order price when Start runs; Start overwrites it with the final price after
	/// taxes, discount and order profit.
	/// </summary>
	public float MARKET_price;
	/// <summary>
	/// Start sets this to the sum of DBbaseprice times quantity over the parsed entries, replacing
	/// any value it had.
	/// </summary>
	public float MARKET_baseprice;

	/// <summary>
	/// Expiry in the same units as GlobalVars.PLAYER_playtime; Update destroys the row once play
	/// time is past it.
	/// </summary>
	public float MARKET_timer;
	public string MARKET_desc;

	/// <summary>
	/// Set by Start when an entry's id has no record in GlobalDatabase.DBITEMS, which leads to the
	/// row being destroyed.
	/// </summary>
	public bool MARKET_remove_item = false;

	public Image img_state;

	public RawImage MARKET_img_icon_1;
	public RawImage MARKET_img_icon_2;
	public RawImage MARKET_img_icon_3;
	public RawImage MARKET_img_icon_4;

	public GameObject MARKET_img_iconbg_1;
	public GameObject MARKET_img_iconbg_2;
	public GameObject MARKET_img_iconbg_3;
	public GameObject MARKET_img_iconbg_4;

	public GameObject list_market_content_box;

	/// <summary>
	/// The four figures below are computed in Start from the incoming price and shown to two
	/// decimals in the order mouse-over.
	/// </summary>
	public float faction_score = 0; 
	public float base_tax = 0;
	public float faction_tax = 0;
	public float discount = 0; 

	public float price_adjustment = 0;

	public Text MARKET_item_name;
	public Text MARKET_item_type;
	public Text MARKET_item_details;
	public Text MARKET_item_price;
	public Text MARKET_timer_txt;

	/// <summary>
	/// Rich-text captions for the four icon slots; slots with no matching entry keep an empty
	/// string, and updateMouseOver copies them as they are.
	/// </summary>
	public string MARKET_item_1 = "";
	public string MARKET_item_2 = "";
	public string MARKET_item_3 = "";
	public string MARKET_item_4 = "";

	private void Start()
	{
		this.transform.Find ("btn_action").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;

		PANEL_cargo = GameObject.Find ("panel_SHIP_CARGO");
		PANEL_market = GameObject.Find ("panel_market");

		// GameObject.Find only returns active objects, so panel_market must be active when this
		// row starts or these lookups throw.
		market_mouse_over = PANEL_market.GetComponent<PANEL_market> ().market_mouse_over;
		market_bsorder_mouse_over = PANEL_market.GetComponent<PANEL_market> ().market_bsorder_mouse_over;

		market_buy_item = PANEL_market.GetComponent<PANEL_market> ().market_buy_item;
		market_buy_order = PANEL_market.GetComponent<PANEL_market> ().market_buy_order;

		market_sell_item = PANEL_market.GetComponent<PANEL_market> ().market_sell_item;
		market_sell_order = PANEL_market.GetComponent<PANEL_market> ().market_sell_order;
		market_sell_multi = PANEL_market.GetComponent<PANEL_market> ().market_sell_multi;

		market_log_box = PANEL_market.GetComponent<PANEL_market> ().market_log_box;

		this.MARKET_item_name.text = this.MARKET_title;
		this.MARKET_item_type.text = this.MARKET_type;

		int item_id = 0; 
		int item_qty = 0;
		int item_qty_total = 0;

		float item_size = 0f;
		float item_size_total = 0f;

		float item_price = 0f;
		float item_price_total = 0f; 

		// Captions and the removal flag are cleared before parsing, so any slot the loop does not
		// reach stays empty.
		MARKET_item_1 = "";
		MARKET_item_2 = "";
		MARKET_item_3 = "";
		MARKET_item_4 = ""; 

		MARKET_remove_item = false;

		int item_count = 0;

		// Example: "12x5" gives id 12 and qty 5, adds 5 to the quantity total, DBsize*5 to the
		// size total and DBbaseprice*5 to the value total. int.Parse throws if either part is not
		// a whole number.
		foreach (string tmp_item in MARKET_inventory)
		{
			if (tmp_item != null) {
				string[] as_tmp_split = tmp_item.Split ('x');

				if (as_tmp_split.Length == 2) {
					// The count goes up before the database check, so slot numbers follow the
					// position of well-formed entries.
					item_count++;
					item_id = int.Parse (as_tmp_split [0]);

					// An id with no database record stops parsing at once; any slots already
					// filled keep their content.
					if (GlobalDatabase.DBITEMS [item_id] != null) {
						item_qty = int.Parse (as_tmp_split [1]);
						item_qty_total = item_qty_total + item_qty;

						item_size = GlobalDatabase.DBITEMS [item_id].DBsize * item_qty;
						item_size_total = item_size_total + item_size;

						item_price = GlobalDatabase.DBITEMS [item_id].DBbaseprice * item_qty;
						item_price_total = item_price_total + item_price;

						// Only counts 1 to 4 fill a slot; a fifth or later entry still adds to the
						// totals but gets no icon or caption.
						if (item_count == 1) {
							loadIcon (item_id, GlobalDatabase.DBITEMS [item_id].DBimage, MARKET_img_icon_1);
							MARKET_img_iconbg_1.SetActive (true);

							MARKET_item_1 = GlobalDatabase.DBITEMS [item_id].DBname + "\n<color='grey'><i>x " + item_qty.ToString () + "  size: " + item_size.ToString () + " m3</i></color>";
						}
						if (item_count == 2) {
							loadIcon (item_id, GlobalDatabase.DBITEMS [item_id].DBimage, MARKET_img_icon_2);
							MARKET_img_iconbg_2.SetActive (true);

							MARKET_item_2 = GlobalDatabase.DBITEMS [item_id].DBname + "\n<color='grey'><i>x " + item_qty.ToString () + "  size: " + item_size.ToString () + " m3</i></color>";
						}
						if (item_count == 3) {
							loadIcon (item_id, GlobalDatabase.DBITEMS [item_id].DBimage, MARKET_img_icon_3);
							MARKET_img_iconbg_3.SetActive (true);

							MARKET_item_3 = GlobalDatabase.DBITEMS [item_id].DBname + "\n<color='grey'><i>x " + item_qty.ToString () + "  size: " + item_size.ToString () + " m3</i></color>";
						}
						if (item_count == 4) {
							loadIcon (item_id, GlobalDatabase.DBITEMS [item_id].DBimage, MARKET_img_icon_4);
							MARKET_img_iconbg_4.SetActive (true);

							MARKET_item_4 = GlobalDatabase.DBITEMS [item_id].DBname + "\n<color='grey'><i>x " + item_qty.ToString () + "  size: " + item_size.ToString () + " m3</i></color>";
						}
					} else { 
						MARKET_remove_item = true; 
						break;
					}
				}
			}
		}
			
		if (MARKET_remove_item == true) { 
			// Unity delays Destroy until the end of the frame, so the rest of Start still runs and
			// fills text on this row.
			Destroy (base.gameObject);
		}
			
		this.MARKET_baseprice = item_price_total;

		// Faction ids start at 1, so id N reads PLAYER_factions[N-1]; a score of 2 becomes 0.1
		// here.
		if (GlobalVars.PLAYER_station_faction_id > 0) {
			faction_score = GlobalVars.PLAYER_factions [GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore * 0.05f; 
		} else {
			faction_score = 0f; 
		}
			
		// All three figures are computed from the incoming price, not from each other. Example:
		// price 1000, tax rate 0.1, tax buff 0.02, faction score 0.04 and discount buff 0.05 give
		// base tax 80, faction tax 1000*(0.06*0.5) = 30 and discount 50, so the price becomes
		// 1060.
		this.base_tax = this.MARKET_price * (GlobalVars.WORLD_OPTIONS_tax_rate - GlobalVars.PLAYER_buff_market_tax);
		this.faction_tax = this.MARKET_price * ((GlobalVars.WORLD_OPTIONS_tax_rate - faction_score) * 0.5f);
		this.discount = this.MARKET_price * GlobalVars.PLAYER_buff_market_discount; 

		this.MARKET_price = this.MARKET_price + this.base_tax + this.faction_tax - this.discount;

		// Any type other than exactly "BUYORDER" takes the sell-order branch. A buy order raises
		// the taxed price by the buy-order profit factor: with factor 0.2, 1060 becomes 1272. A
		// sell order lowers it by the sell-order factor.
		if (this.MARKET_type == "BUYORDER") {
			img_state.color = new Color (0f, 1f, 0.3f, 0.4f);

			MARKET_desc = "'Buy Orders' are simple requests for particular goods and items. " +
				"They can contain up to 4 separate items of varying quantity. " +
				"Buy Orders are a great way to earn profits, as anyone can fulfill these requests.";

			this.MARKET_price = this.MARKET_price + (this.MARKET_price * GlobalVars.SANDBOX_economy_buy_order_profit); 

		} else {
			img_state.color = new Color (1f, 0.3f, 0f, 0.4f); 

			MARKET_desc = "'Sell Orders' are bundles of items that are often being sold at a discount. " +
				"They can get quite large sometimes, so it is a good idea to have plenty of additional storage space available. " +
				"Any Sell Order purchase will be transfered directly to the station's Storage Bay.";

			this.MARKET_price = this.MARKET_price - (this.MARKET_price * GlobalVars.SANDBOX_economy_sell_order_profit); 
		}

		// Final price minus summed base value; the mouse-over's var_dprice shows the opposite
		// sign.
		float temp_diff = this.MARKET_price - this.MARKET_baseprice;

		this.MARKET_item_details.text = "<color='grey'>Total Size:</color>\n" + item_size_total.ToString("n0") + " m3" + 
			"\n<color='grey'>Total Value:</color>\n" + item_price_total.ToString("n0") + 
			"\n<color='grey'>Total Qty:</color>\n" + item_qty_total.ToString("n0") + " items" +
			"\n<color='grey'>Difference:</color>\n" + temp_diff.ToString("n0");
			
		// Prices above 999 are shown with group separators and no decimals (1272 as "1,272"), and
		// smaller ones with two decimals (85.5 as "85.50").
		if (this.MARKET_price > 999) {
			this.MARKET_item_price.text = this.MARKET_price.ToString ("n0");
		} else {
			this.MARKET_item_price.text = this.MARKET_price.ToString ("F2");
		}
	}

	private void Update()
	{
		// Sixty seconds are added before formatting, so 30 seconds left shows as "0 hr 1 min". The
		// expiry check below uses the plain difference.
		this.MARKET_timer_txt.text = "Expires: " + convertToTime (MARKET_timer - GlobalVars.PLAYER_playtime + 60f);

		if (GlobalVars.PLAYER_playtime > MARKET_timer) {
			Destroy (base.gameObject);
		}
	}

	/// <summary>
	/// Reuses the texture cached on the item's database record. Otherwise it reads the file from
	/// MOD/items, decodes it with LoadImage, which replaces the 200x200 placeholder size, and
	/// caches it so later rows share it. If the file is missing, the RawImage is left unchanged and
	/// nothing is cached, so the next call tries the file again.
	/// </summary>
	public void loadIcon(int tmp_id, string icon_filename, RawImage icon_image)
	{  
		if (GlobalDatabase.DBITEMS [tmp_id].DBimage_texture != null) {
			icon_image.texture = GlobalDatabase.DBITEMS [tmp_id].DBimage_texture;
		} else {
			string tmp_jpg_file = Application.dataPath + "/MOD/items/" + icon_filename;  
			Texture2D tmp_jpg_texture = new Texture2D (200, 200, TextureFormat.RGB24, false); 

			if (File.Exists(tmp_jpg_file)){
				byte[] tmp_jpg_file_data = File.ReadAllBytes(tmp_jpg_file);
				tmp_jpg_texture.LoadImage(tmp_jpg_file_data);

				GlobalDatabase.DBITEMS [tmp_id].DBimage_texture = tmp_jpg_texture;

				icon_image.texture = GlobalDatabase.DBITEMS [tmp_id].DBimage_texture;
			}
		}
	}

	/// <summary>
	/// Fills the order mouse-over first so the details stay visible while the dialog is open. It
	/// then shows the buy-order or sell-order dialog that matches MARKET_type, hides the others and
	/// passes on the final price and summed base value. The sell-order object is also read through
	/// the market_buy_order component.
	/// </summary>
	public void clickMarketItemButton()
	{ 
		updateMouseOver (); 

		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (10);

		if (MARKET_type == "BUYORDER") {
			market_buy_order.SetActive (true);
			market_sell_order.SetActive (false);
			market_sell_multi.SetActive (false);

			market_buy_order.GetComponent<market_buy_order> ().ITEM_title = this.MARKET_title;
			market_buy_order.GetComponent<market_buy_order> ().ITEM_inventory = this.MARKET_inventory;
			market_buy_order.GetComponent<market_buy_order> ().ITEM_total_cost = this.MARKET_price;
			market_buy_order.GetComponent<market_buy_order> ().ITEM_base_cost = this.MARKET_baseprice;
			market_buy_order.GetComponent<market_buy_order> ().var_total_cost.text = this.MARKET_price.ToString ("n0"); 
		} else {
			market_sell_order.SetActive (true);
			market_sell_multi.SetActive (false);
			market_buy_order.SetActive (false);

			market_sell_order.GetComponent<market_buy_order> ().ITEM_title = this.MARKET_title;
			market_sell_order.GetComponent<market_buy_order> ().ITEM_inventory = this.MARKET_inventory;
			market_sell_order.GetComponent<market_buy_order> ().ITEM_total_cost = this.MARKET_price;
			market_sell_order.GetComponent<market_buy_order> ().ITEM_base_cost = this.MARKET_baseprice;
			market_sell_order.GetComponent<market_buy_order> ().var_total_cost.text = this.MARKET_price.ToString ("n0");
		}

		// The log box, both single-item dialogs and the single-item mouse-over are hidden, so only
		// the order dialog and its mouse-over stay on screen.
		market_log_box.SetActive (false);

		this.market_buy_item.SetActive (false);
		this.market_sell_item.SetActive (false); 

		this.market_mouse_over.SetActive (false);
	}

	/// <summary>
	/// The sound always plays. The mouse-over is refreshed only when no dialog is open, so hovering
	/// other rows does not replace the details of the order being handled.
	/// </summary>
	public void mouseRollOver()
	{
		MAIN_gui.GO.GetComponent<MAIN_gui> ().playGUISFX (0); 

		if(this.market_buy_item.activeSelf == false &&
			this.market_sell_item.activeSelf == false &&
			this.market_buy_order.activeSelf == false &&
			this.market_sell_order.activeSelf == false &&
			this.market_sell_multi.activeSelf == false)
		{
			updateMouseOver ();
		} 
	}

	/// <summary>
	/// Copies the row's already computed texts and numbers into the shared order mouse-over. Start
	/// must have run first, or the prices and captions are still unset.
	/// </summary>
	public void updateMouseOver()
	{
		market_bsorder_mouse_over.SetActive (true);

		market_log_box.SetActive (false);

		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_name.text = MARKET_title; 
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_details.text = MARKET_item_details.text; 
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_desc.text = MARKET_desc; 

		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_cprice.text = MARKET_price.ToString ("n0"); 
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_bprice.text = MARKET_baseprice.ToString ("n0"); 
		// Base value minus final price, so a buy order priced above its goods shows a negative
		// number here.
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_dprice.text = (MARKET_baseprice - MARKET_price).ToString ("n0"); 

		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_btax.text = this.base_tax.ToString ("F2");
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_ftax.text = this.faction_tax.ToString ("F2");
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_discount.text = this.discount.ToString ("F2");

		// Textures are copied for all four slots; slots that were never filled pass on whatever
		// texture their RawImage already holds.
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().ITEM_icon_1.texture = this.MARKET_img_icon_1.texture;
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().ITEM_icon_2.texture = this.MARKET_img_icon_2.texture;
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().ITEM_icon_3.texture = this.MARKET_img_icon_3.texture;
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().ITEM_icon_4.texture = this.MARKET_img_icon_4.texture;

		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_item_1.text = MARKET_item_1;
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_item_2.text = MARKET_item_2;
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_item_3.text = MARKET_item_3;
		market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().var_item_4.text = MARKET_item_4;

		// Each slot background in the mouse-over mirrors whether the matching background on this
		// row was activated in Start.
		if (MARKET_img_iconbg_1.activeSelf == true) {
			market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().icon_bg_1.SetActive (true);
		} else {
			market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().icon_bg_1.SetActive (false);
		}
		if (MARKET_img_iconbg_2.activeSelf == true) {
			market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().icon_bg_2.SetActive (true);
		} else {
			market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().icon_bg_2.SetActive (false);
		}
		if (MARKET_img_iconbg_3.activeSelf == true) {
			market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().icon_bg_3.SetActive (true);
		} else {
			market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().icon_bg_3.SetActive (false);
		}
		if (MARKET_img_iconbg_4.activeSelf == true) {
			market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().icon_bg_4.SetActive (true);
		} else {
			market_bsorder_mouse_over.GetComponent<market_bsorder_mouse_over> ().icon_bg_4.SetActive (false);
		}
	}

	/// <summary>
	/// Hides the order mouse-over and brings the log box back only when no dialog is open;
	/// otherwise the open dialog keeps its details showing.
	/// </summary>
	public void mouseRollOut()
	{
		if(this.market_buy_item.activeSelf == false && 
			this.market_sell_item.activeSelf == false && 
			this.market_buy_order.activeSelf == false && 
			this.market_sell_order.activeSelf == false &&
			this.market_sell_multi.activeSelf == false) 
		{
			this.market_bsorder_mouse_over.SetActive (false);

			market_log_box.SetActive (true);
		}
	}

	/// <summary>
	/// Moves the content box by the scroll axis times -100 times the sensitivity: axis 0.1 with
	/// sensitivity 1 moves it down 10 units. The z position is always set to 1.
	/// </summary>
	public void mouseScroll()
	{
		Vector2 box_position = list_market_content_box.transform.position; 

		float mouse_scroll = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100);

		list_market_content_box.transform.position = new Vector3(box_position.x, box_position.y + mouse_scroll, 1f);
	}

	/// <summary>
	/// Reads the whole items database file on every call and returns the third field of the first
	/// "ITEM" line whose second field equals the id, or "" if no line matches. int.Parse throws on
	/// an ITEM line whose second field is not a number.
	/// </summary>
	public string getItemName(int id)
	{
		string[] database_lines = File.ReadAllLines (Application.dataPath + "/MOD/items/items_database.txt");
		string tmp_item_name = ""; 

		for (int i = 0; i < database_lines.Length; i++) {
			string[] tmp_split = database_lines [i].Split (';');
			if(tmp_split [0] == "ITEM" && id == int.Parse(tmp_split[1]))
			{
				tmp_item_name = tmp_split [2]; 
				break;
			}
		}
		return tmp_item_name;
	}

	/// <summary>
	/// Takes seconds and floors both parts: 3725 gives 3725/3600 = 1.03 hours and (3725 % 3600)/60
	/// = 2.08 minutes, so "1 hr 2 min".
	/// </summary>
	public string convertToTime(float time_secs)
	{
		float temp_time_mins = time_secs;

		float calc_hours = temp_time_mins / 3600;
		float calc_mins = (temp_time_mins % 3600) / 60;

		return Mathf.FloorToInt (calc_hours).ToString () + " hr " + Mathf.FloorToInt (calc_mins).ToString () + " min";
	}
}
