/*
 * Shows one single-item market row and opens the shared buy dialog for it. Start splits
 * MARKET_raw_data on ';' into at least 23 fields and gets the item icon from the texture cached on
 * GlobalDatabase.DBITEMS, loading the file when none is cached. It loads a special-state overlay
 * for ids from 4000 up, computes display-only tax and discount figures, and doubles MARKET_price
 * when the docked station lists the id as in demand. Click hands these values to the buy dialog
 * and hover fills the shared item mouse-over; both hover handlers do nothing while any of five
 * dialogs is open. The shared dialog objects come from the PANEL_market component found by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.IO;

public class list_market_script: MonoBehaviour {

	public GameObject MARKET_gameobject;

	public GameObject PANEL_cargo;
	public GameObject PANEL_market;
	public GameObject MARKET_drag_object;

	public GameObject market_drag_item;
	public GameObject market_mouse_over;
	public GameObject market_bsorder_mouse_over;
	public GameObject market_log_box;

	public GameObject market_buy_item;
	public GameObject market_sell_item;
	public GameObject market_buy_order;
	public GameObject market_sell_order;
	public GameObject market_sell_multi;

	public string MARKET_category;

	public int MARKET_id;
	/// <summary>
	/// Semicolon-separated record parsed by Start. Field 0 is the category, 1 the id, 2 the name, 6
	/// the icon file, 7 the size, 8 the base price and 22 the description.
	/// </summary>
	public string MARKET_raw_data;

	public string MARKET_name;
	public string MARKET_type;

	public float MARKET_size;
	/// <summary>
	/// Set before Start runs; zero or less shows "Out of Stock", and the value is passed to the buy
	/// dialog as the available quantity.
	/// </summary>
	public int MARKET_qty;

	public string MARKET_class;
	public string MARKET_subclass;

	public string MARKET_icon_filename;

	public float MARKET_baseprice;
	/// <summary>
	/// Start adds the sandbox buy modifier and clamps the sum to 0.25 to 2.5; it is only passed to
	/// the mouse-over and does not change MARKET_price here.
	/// </summary>
	public float MARKET_price_modifier;
	/// <summary>
	/// Holds the incoming price when Start runs; Start doubles it if the item is in demand. The tax
	/// and discount figures are not added to it.
	/// </summary>
	public float MARKET_price;

	public int MARKET_prefab_id = 0;
	public int MARKET_level = 0;

	public string MARKET_val_0 = "";
	public bool MARKET_is_stackable = false;
	public string MARKET_val_2 = "";
	public string MARKET_val_3 = "";
	public string MARKET_val_4 = "";
	public string MARKET_val_5 = "";
	public string MARKET_val_6 = "";
	public string MARKET_val_7 = "";
	public string MARKET_val_8 = "";
	public string MARKET_val_9 = "";
	public string MARKET_val_10 = "";

	public bool MARKET_item_in_demand = false;
	public string MARKET_description = "";

	public RawImage MARKET_img_icon;
	public RawImage MARKET_img_state;

	public GameObject list_market_content_box;

	public string MARKET_location;
	public float faction_score = 0; 
	public float base_tax = 0;
	public float faction_tax = 0;
	public float discount = 0; 

	public float price_adjustment = 0;

	public Text MARKET_item_name;
	public Text MARKET_item_details;
	public Text MARKET_item_price;
	public string item_special_type = "";

	/// <summary>
	/// Texture created by the last loadIcon call; Start stores the same object in the database
	/// cache.
	/// </summary>
	public Texture2D imgtex;
	public Texture2D imgtex_2;

	private void Start()
	{
		PANEL_cargo = GameObject.Find ("panel_SHIP_CARGO");
		PANEL_market = GameObject.Find ("panel_market");

		market_bsorder_mouse_over = PANEL_market.GetComponent<PANEL_market> ().market_bsorder_mouse_over;
		market_mouse_over = PANEL_market.GetComponent<PANEL_market> ().market_mouse_over;
		market_log_box = PANEL_market.GetComponent<PANEL_market> ().market_log_box;

		market_buy_item = PANEL_market.GetComponent<PANEL_market> ().market_buy_item;

		market_buy_order = PANEL_market.GetComponent<PANEL_market> ().market_buy_order;
		market_sell_order = PANEL_market.GetComponent<PANEL_market> ().market_sell_order;
		market_sell_multi = PANEL_market.GetComponent<PANEL_market> ().market_sell_multi;

		market_sell_item = PANEL_market.GetComponent<PANEL_market> ().market_sell_item;

		//BREAK APART ITEM STRING DATA
		string[] MARKET_raw_data_split = MARKET_raw_data.Split (';');

		// Indices are fixed, so a record with fewer than 23 fields throws. The numeric fields
		// throw if they do not parse, and field 12 must read "true" or "false" in any letter case.
		MARKET_category = MARKET_raw_data_split [0];

		MARKET_id = int.Parse (MARKET_raw_data_split [1]);

		MARKET_name = MARKET_raw_data_split [2];
		MARKET_type = MARKET_raw_data_split [3]; 

		MARKET_class = MARKET_raw_data_split [4];
		MARKET_subclass = MARKET_raw_data_split [5];

		MARKET_icon_filename = MARKET_raw_data_split [6];

		MARKET_size = float.Parse(MARKET_raw_data_split [7]);
		MARKET_baseprice = float.Parse(MARKET_raw_data_split [8]);

		MARKET_prefab_id = int.Parse(MARKET_raw_data_split [9]);
		MARKET_level = int.Parse(MARKET_raw_data_split [10]);

		MARKET_val_0 = MARKET_raw_data_split [11]; 
		MARKET_is_stackable = bool.Parse(MARKET_raw_data_split [12]); 
		MARKET_val_2 = MARKET_raw_data_split [13]; 
		MARKET_val_3 = MARKET_raw_data_split [14];
		MARKET_val_4 = MARKET_raw_data_split [15]; 
		MARKET_val_5 = MARKET_raw_data_split [16]; 
		MARKET_val_6 = MARKET_raw_data_split [17]; 
		MARKET_val_7 = MARKET_raw_data_split [18];
		MARKET_val_8 = MARKET_raw_data_split [19];
		MARKET_val_9 = MARKET_raw_data_split [20];
		MARKET_val_10 = MARKET_raw_data_split [21];

		MARKET_description = MARKET_raw_data_split [22];

		MARKET_item_in_demand = false;

		// The first row for an id loads the icon and caches it on the database record. When the
		// file is missing, loadIcon returns null, null is stored and later rows try the file
		// again.
		if (GlobalDatabase.DBITEMS [MARKET_id].DBimage_texture != null) {
			MARKET_img_icon.texture = GlobalDatabase.DBITEMS [MARKET_id].DBimage_texture;
		} else {
			GlobalDatabase.DBITEMS [MARKET_id].DBimage_texture = loadIcon ();
			MARKET_img_icon.texture = GlobalDatabase.DBITEMS [MARKET_id].DBimage_texture;
		}
			
		this.transform.Find ("btn_action").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;

		item_special_type = "default";

		// Ids from 4000 up expect MARKET_val_10 to be a comma list with at least five entries. The
		// fifth one names the overlay file.
		if (MARKET_id >= 4000) { 
			string[] volatile_split = MARKET_val_10.Split (',');
			item_special_type = volatile_split [4];

			loadIconState ();
		}

		// Faction ids start at 1. The score is scaled by 0.025 here, so a score of 2 gives 0.05.
		if (GlobalVars.PLAYER_station_faction_id > 0) {
			faction_score = GlobalVars.PLAYER_factions [GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore * 0.025f; 
		} else {
			faction_score = 0f; 
		}
			
		// Example: modifier 2.4 plus a sandbox modifier of 0.3 gives 2.7, which is clamped to 2.5.
		MARKET_price_modifier = Mathf.Clamp (MARKET_price_modifier + GlobalVars.SANDBOX_economy_buy_item_mod, 0.25f, 2.5f); 

		// Computed from the base price only for the mouse-over. With base 200, base tax 0.1, tax
		// buff 0.02, faction score 0.05 and discount buff 0.05: base tax 16, faction tax
		// 200*(0.05*0.25) = 2.5, discount 10.
		base_tax = MARKET_baseprice * (GlobalVars.SANDBOX_economy_base_tax - GlobalVars.PLAYER_buff_market_tax);
		faction_tax = MARKET_baseprice * ((GlobalVars.SANDBOX_economy_base_tax - faction_score) * 0.25f);
		discount = MARKET_baseprice * GlobalVars.PLAYER_buff_market_discount;

		// Takes the first station record whose filename matches the player's station. If none
		// matches, index 0 is used, so entry 0's demand list applies.
		int tmp_sd_obj_id = 0; 
		for (int i = 0; i < GlobalDatabase.STAITEMS.Length; i++) {
			if (GlobalDatabase.STAITEMS [i] != null) {
				if (GlobalDatabase.STAITEMS [i].STATIONfilename == GlobalVars.PLAYER_station) { 
					tmp_sd_obj_id = i; 
					break;
				}
			}
		}

		//get Market_demand array from the currently docked Station
		string[] tmp_market_demand = GlobalDatabase.STAITEMS [tmp_sd_obj_id].STATIONmarket_demand.Split (new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

		float tmp_fin_price = MARKET_price;

		// A listed id doubles the price, for example 150 to 300, and sets the flag that is passed
		// to the mouse-over.
		foreach (string tmp_item in tmp_market_demand) {
			if (MARKET_id == int.Parse (tmp_item)) {
				tmp_fin_price = MARKET_price * 2f; 
				MARKET_item_in_demand = true;
				break;
			}
		}

		MARKET_price = tmp_fin_price;

		// Above 999 the price is shown without decimals and with group separators; otherwise it is
		// shown with two decimals.
		if (this.MARKET_price > 999) {
			this.MARKET_item_price.text = this.MARKET_price.ToString ("n0");
		} else {
			this.MARKET_item_price.text = this.MARKET_price.ToString ("F2");
		}

		MARKET_item_name.text = this.MARKET_name;

		// Quantity is shown as a plain number, and zero or less shows a red out-of-stock label.
		if (MARKET_qty > 0) {
			MARKET_item_details.text = "Qty: " + MARKET_qty;
		} else {
			MARKET_item_details.text = "<color='red'>Out of Stock</color>";
		}
	}

	/// <summary>
	/// Creates a new texture each call; LoadImage resizes it to the file's own dimensions. When the
	/// file is missing it returns null, and imgtex is left holding the blank 512x512 texture.
	/// </summary>
	public Texture2D loadIcon()
	{  
		string tmp_jpg_file = Application.dataPath + "/MOD/items/" + this.MARKET_icon_filename;  
		imgtex = new Texture2D (512, 512, TextureFormat.ARGB32, false);

		if (File.Exists (tmp_jpg_file)) {
			byte[] tmp_jpg_file_data = File.ReadAllBytes (tmp_jpg_file);
			imgtex.LoadImage (tmp_jpg_file_data);
		
			return imgtex;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Builds the overlay path from the lowercased special type. If the file is missing, the state
	/// image keeps its current texture.
	/// </summary>
	public void loadIconState()
	{
		string tmp_jpg_file = Application.dataPath + "/MOD/objects/item_special_" + item_special_type.ToLower() + ".png";  
		imgtex_2 = new Texture2D (512, 512, TextureFormat.ARGB32, false);

		if (File.Exists (tmp_jpg_file)) {
			byte[] tmp_jpg_file_data = File.ReadAllBytes (tmp_jpg_file);
			imgtex_2.LoadImage (tmp_jpg_file_data);

			this.MARKET_img_state.texture = imgtex_2;
		}
	}

	/// <summary>
	/// Opens the buy dialog and fills its fields, starting the chosen quantity at 1. UpdateValues
	/// and UpdateSlider are called only after the fields are set. It then refreshes the item
	/// mouse-over and hides the order mouse-over, the log box and the other four dialogs.
	/// </summary>
	public void clickMarketItemButton()
	{ 
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (10);

		this.market_buy_item.SetActive (true);

		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_icon = MARKET_img_icon;

		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_category = MARKET_category;
		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_bprice = MARKET_baseprice;

		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_id = MARKET_id;
		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_name = MARKET_name;
		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_price = MARKET_price;
		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_available_qty = MARKET_qty;

		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_total_qty = 1;
		this.market_buy_item.GetComponent<market_buy_item> ().ITEM_size_per_item = MARKET_size;

		this.market_buy_item.GetComponent<market_buy_item> ().UpdateValues ();
		this.market_buy_item.GetComponent<market_buy_item> ().UpdateSlider ();

		updateMouseOverData ();

		this.market_bsorder_mouse_over.SetActive (false);

		market_log_box.SetActive (false);

		this.market_sell_item.SetActive (false);
		this.market_buy_order.SetActive (false);
		market_sell_order.SetActive (false);
		this.market_sell_multi.SetActive (false);
	}

	/// <summary>
	/// The sound always plays; the log box is hidden and the mouse-over refilled only when no
	/// dialog is open.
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
			market_log_box.SetActive (false);

			updateMouseOverData ();
		} 
	}

	/// <summary>
	/// Passes the row's RawImage components themselves, not their textures, along with prices, tax
	/// texts, id and demand flag. It then has the mouse-over recompute its values and its layout.
	/// </summary>
	public void updateMouseOverData()
	{
		this.market_mouse_over.SetActive (true);

		this.market_mouse_over.GetComponent<market_mouse_over> ().ITEM_icon = MARKET_img_icon;
		this.market_mouse_over.GetComponent<market_mouse_over> ().ITEM_icon_state = MARKET_img_state;

		this.market_mouse_over.GetComponent<market_mouse_over> ().ITEM_cprice = MARKET_price;
		this.market_mouse_over.GetComponent<market_mouse_over> ().ITEM_bprice = MARKET_baseprice;
		this.market_mouse_over.GetComponent<market_mouse_over> ().ITEM_dprice = MARKET_price_modifier;

		this.market_mouse_over.GetComponent<market_mouse_over> ().var_btax.text = this.base_tax.ToString ("F2");
		this.market_mouse_over.GetComponent<market_mouse_over> ().var_ftax.text = this.faction_tax.ToString ("F2");
		this.market_mouse_over.GetComponent<market_mouse_over> ().var_discount.text = this.discount.ToString ("F2");

		this.market_mouse_over.GetComponent<market_mouse_over> ().ITEM_id = MARKET_id;
		this.market_mouse_over.GetComponent<market_mouse_over> ().ITEM_in_demand = this.MARKET_item_in_demand;

		this.market_mouse_over.GetComponent<market_mouse_over> ().UpdateValues ();
		this.market_mouse_over.GetComponent<market_mouse_over> ().updateRect ();
	}

	/// <summary>
	/// Restores the log box only when no dialog is open, matching the guard in mouseRollOver.
	/// </summary>
	public void mouseRollOut()
	{
		if(this.market_buy_item.activeSelf == false && 
			this.market_sell_item.activeSelf == false && 
			this.market_buy_order.activeSelf == false && 
			this.market_sell_order.activeSelf == false && 
			this.market_sell_multi.activeSelf == false) 
		{ 
			this.market_mouse_over.SetActive (false);

			market_log_box.SetActive (true);
		}
	}

	/// <summary>
	/// Moves the content box by the scroll axis times -100 times the sensitivity; the z position is
	/// always set to 1.
	/// </summary>
	public void mouseScroll()
	{
		Vector2 box_position = list_market_content_box.transform.position; 

		float mouse_scroll = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100);

		list_market_content_box.transform.position = new Vector3(box_position.x, box_position.y + mouse_scroll, 1f);
	}

	/// <summary>
	/// Writes the quantity into the child named "var_qty"; if that child is missing, Find returns
	/// null and this line throws.
	/// </summary>
	public void updateMarketQty()
	{
		this.transform.Find ("var_qty").gameObject.GetComponent<Text> ().text = this.MARKET_qty.ToString ();
	}

	/// <summary>
	/// Reads the whole items database file on each call and returns the third field of the first
	/// matching "ITEM" line, or "" if none matches.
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
}
