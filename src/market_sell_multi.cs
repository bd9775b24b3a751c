/*
 * Prices a batch of cargo entries for sale to the current station market, then carries out the
 * sale. UpdateValues rebuilds the preview rows and works out a per-unit sell price for each entry
 * from the market's price modifier, taxes, faction charge, discount and the station's supply and
 * demand lists. It stores each entry's total on its list_cargo_script as CARGO_marketprice and
 * writes the summed figures to the text fields. confirmSell pays out exactly those stored totals,
 * so UpdateValues has to run on the current market_items_list first. confirmSell and cancelSell
 * both end by showing the market log box and hiding this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class market_sell_multi : MonoBehaviour {

	public GameObject PANEL_market;
	public GameObject PANEL_transfer_cargo;
	public GameObject scrollview_content;
    public GameObject scrollview_list_item;
    /// <summary>
    /// Each entry's GameObject must carry a list_cargo_script. UpdateValues reads every entry
    /// without a null check, while confirmSell skips null ones.
    /// </summary>
    public List<GameObject> market_items_list;

	public Text var_name;
	public Text var_baseprice;
	public Text var_basetax;
	public Text var_factiontax;
	public Text var_discount;

    public Text var_total_qty;
    public Text var_total_size;
    public Text var_total_price;
    public Text var_station_price;

    /// <summary>
    /// Running totals for the preview, reset to zero at the start of each UpdateValues call.
    /// </summary>
    public float m_baseprice = 0.0f;
	public float m_basetax = 0.0f;
	public float m_factiontax = 0.0f;
	public float m_discount = 0.0f;
	public int m_total_qty = 0;
    public float m_total_size;
    /// <summary>
    /// m_total_price and m_station_price receive the same additions, so after UpdateValues they
    /// hold the same sum.
    /// </summary>
    public float m_total_price;
    public float m_station_price;

    /// <summary>
    /// Scratch values for the entry being priced; after UpdateValues they hold the last entry's
    /// figures.
    /// </summary>
    private float flux_modifier;
    private float flux_price;
    private float flux_item_cost;

	public Image MAIN_image_btn_1;
	public Image MAIN_image_btn_2;
	public Image MAIN_image_btn_3;

	/// <summary>
	/// Reapplies the UI color option to the three buttons every frame, assigning only when the
	/// color differs, so a change in the options shows up on the next frame.
	/// </summary>
	void LateUpdate(){
		if(MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3){ MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
		if(MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3){ MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
		if(MAIN_image_btn_3.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3){ MAIN_image_btn_3.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
	}

    public void UpdateValues(){
        // Destroy takes effect at the end of the frame, so the old rows are still children while
        // the new clones are added below.
        foreach (Transform child in scrollview_content.transform){
            GameObject.Destroy(child.gameObject);
        }
        m_baseprice = 0.0f;
        m_basetax = 0.0f;
        m_factiontax = 0.0f;
        m_discount = 0.0f;
        m_total_qty = 0;
        m_total_size = 0.0f;
        m_total_price = 0.0f;
        m_station_price = 0.0f;
        // Names are appended with a three-character separator, which is cut off after the loop.
        var_name.text = "";

        foreach(GameObject obj in market_items_list){
            int i = obj.GetComponent<list_cargo_script>().CARGO_id;
            var_name.text += GlobalDatabase.DBITEMS[i].DBname + " , ";

            float bs = obj.GetComponent<list_cargo_script>().CARGO_baseprice;
            // These defaults apply when the item is missing from the market inventory or its id is
            // 4000 or above: a modifier of 1.001 and a current market price of 0.
            float mod = 1.001f;
            bool market_check = false;
            float mbs = 0.0f;
            foreach(DATABASE_ITEM mk in PANEL_market.GetComponent<PANEL_market>().MARKET_inventory){
                if(mk.DBid == i && i < 4000){
                    market_check = true;
                    mod = mk.DBprice_modifier;
                    mbs = mk.DBprice_current;
                    break;
                }
            }
            float bp = bs * mod;
            // The tax rate is the sandbox base tax less the player's market tax buff. Like the
            // faction charge, discount and sell deduction below, it is applied to the database
            // base price, not to the entry's own base price used in bp.
            float tax = GlobalDatabase.DBITEMS[i].DBbaseprice * (GlobalVars.SANDBOX_economy_base_tax - GlobalVars.PLAYER_buff_market_tax);
            // Faction ids are 1-based, hence the -1, and 0 (no faction) charges nothing. A faction
            // score of 20 charges 20% of the base price.
            float fax = GlobalDatabase.DBITEMS[i].DBbaseprice * (GlobalVars.PLAYER_station_faction_id > 0 ? GlobalVars.PLAYER_factions[(GlobalVars.PLAYER_station_faction_id-1)].FACTIONscore * 0.01f : 0f);
            float dis = GlobalDatabase.DBITEMS[i].DBbaseprice * GlobalVars.PLAYER_buff_market_discount;
            float use = 0.0f;
            // The sell deduction applies only to ids below 4000.
            if(i < 4000){
                use = GlobalDatabase.DBITEMS[i].DBbaseprice * GlobalVars.SANDBOX_economy_sell_item_mod;
            }
            // Worked example with database base price 100, bp 100, tax rate 0.05, faction score
            // 20, discount 0.02 and sell mod 0.1: tot = 20 + 10 + 5 - 2 = 33, so bp = 67, inside
            // the clamp of 25 to 250. A tot of 90 would give 10, which is raised to 25.
            float tot = fax + use + tax - dis;
            bp = Mathf.Clamp(bp-tot, GlobalDatabase.DBITEMS[i].DBbaseprice * 0.25f,GlobalDatabase.DBITEMS[i].DBbaseprice * 2.5f);

            // Picks the last station record whose filename equals the player's station. With no
            // match the index stays 0, and record 0's lists are used.
            int sta_id = 0;
            for(int b = 0; b<GlobalDatabase.STAITEMS.Length; b++) {
                if(GlobalDatabase.STAITEMS[b] != null){
                    if(GlobalDatabase.STAITEMS[b].STATIONfilename == GlobalVars.PLAYER_station){
                        sta_id = b;
                    }
                }
            }
            bool market_supply = false;
            bool market_demand = false;
            if(sta_id > -1){
                // Empty entries are left out; every other comma-separated entry must parse as an
                // int, or int.Parse throws and the preview stops partway.
                string[] sta_demand = GlobalDatabase.STAITEMS[sta_id].STATIONmarket_demand.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                string[] sta_supply = GlobalDatabase.STAITEMS[sta_id].STATIONmarket_supply.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach(string check in sta_demand){
                    if(i == int.Parse(check)){
                        market_demand = true;
                        break;
                    }
                }
                foreach(string check in sta_supply){
                    if(i == int.Parse(check)){
                        market_supply = true;
                        break;
                    }
                }
            }
            // Ids of 4000 and above count as special.
            bool market_special = false;
            if(i >= 4000){ market_special = true; }

            // Order of outcomes: special items take the special multiplier even when also in
            // demand. Non-special demand items take the market's current price. Supplied items and
            // Support/Base items drop to 20% of the clamped price. Items missing from the market
            // inventory keep their price but may show a warning. Items that are in the inventory
            // but on neither list keep their price silently.
            if(!market_demand && !market_special){
                if(market_supply || (GlobalDatabase.DBITEMS[i].DBtype == "Support" && GlobalDatabase.DBITEMS[i].DBsubclass == "Base")){
                    bp *= 0.2f;
                } else if(!market_demand && !market_special && !market_check){
                    // The warning is not shown for Resource items or when the market popup option
                    // is off.
                    if(GlobalDatabase.DBITEMS[i].DBtype != "Resource" && GlobalVars.GAME_OPTIONS_market_popup){
                        // Every popup in this loop writes to the same message box, so with several
                        // entries the last one written is what remains.
                        GameObject panel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                        panel.SetActive(true);
                        panel.GetComponent<PANEL_msgbox>().MSGBOX_mode = "MARKET_WARNING";
                        panel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "The Station doesn't carry this item.";
                        panel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "This station currently does not stock this item due to a very low demand. The station will only purchase this item at a heavily discounted rate if you choose to proceed with this transaction.";
                        panel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "minus_credits.png";
                        panel.GetComponent<PANEL_msgbox>().updateMsg();
                    }
                }
            } else if(market_special){
                // The special multiplier is applied to the already clamped price.
                bp *= GlobalVars.SANDBOX_economy_sell_special_mod;
                if(GlobalVars.GAME_OPTIONS_market_popup){
                    GameObject panel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                    panel.SetActive(true); 
                    panel.GetComponent<PANEL_msgbox>().MSGBOX_mode = "MARKET_WARNING";
                    panel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Valuable Item.";
                    panel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "This item is considered valuable. Once it has been sold to this station, it will not be available for re-purchase. Due to the rarity of this item, you will recieve a bonus multiplier to the sell price.";
                    panel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "news_market_flux.png";
                    panel.GetComponent<PANEL_msgbox>().updateMsg();
                }
            } else if(market_demand){
                // Uses the market's current price directly, skipping the deductions and the clamp.
                // A demanded item that is not in the market inventory leaves this at 0.
                bp = mbs;
                if(GlobalVars.GAME_OPTIONS_market_popup){
                    GameObject panel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                    panel.SetActive(true); 
                    panel.GetComponent<PANEL_msgbox>().MSGBOX_mode = "MARKET_WARNING";
                    panel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Valuable Demand Item.";
                    panel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "This item is considered valuable and is currently in demand at this station market. Due to the rarity of this item, you will recieve a bonus multiplier to the sell price.";
                    panel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "news_market_flux.png";
                    panel.GetComponent<PANEL_msgbox>().updateMsg();
                }
            }

            // A small reduction shrinks as quantity grows: qty 5 and sell mod 0.1 give 0.1 / 5 ×
            // 0.1 = 0.002, so a price of 67 becomes 66.866 and the entry totals 334.33.
            flux_modifier = (0.1f / obj.GetComponent<list_cargo_script>().CARGO_qty) * GlobalVars.SANDBOX_economy_sell_item_mod;
            flux_price = bp - (bp * flux_modifier);
            flux_item_cost = obj.GetComponent<list_cargo_script>().CARGO_qty * flux_price;

            // Preview rows are separate clones. The price is stored on the source entry, which
            // confirmSell reads, not on the clone.
            GameObject clone = Instantiate(scrollview_list_item);
            clone.transform.SetParent(scrollview_content.transform, false);
            clone.GetComponent<list_cargo_script>().CARGO_location = "CANTUSE";
            clone.GetComponent<list_cargo_script>().CARGO_special_mode = "MARKET";
            clone.GetComponent<list_cargo_script>().CARGO_raw_data = GlobalDatabase.DBITEMS[i].DBrawdata;
            clone.GetComponent<list_cargo_script>().CARGO_qty = obj.GetComponent<list_cargo_script>().CARGO_qty;
            clone.GetComponent<list_cargo_script>().mouse_over_item = PANEL_cargo.GO.GetComponent<PANEL_cargo>().panel_ship_cargo_mouse_over;
            obj.GetComponent<list_cargo_script>().CARGO_marketprice = flux_item_cost;
            // Base price, tax, faction charge and discount are added once per entry without
            // multiplying by quantity, unlike quantity, size and price.
            m_baseprice += obj.GetComponent<list_cargo_script>().CARGO_baseprice;
            m_basetax += tax;
            m_factiontax += fax;
            m_discount += dis;
            m_total_qty += obj.GetComponent<list_cargo_script>().CARGO_qty;
            m_total_size += (obj.GetComponent<list_cargo_script>().CARGO_qty * obj.GetComponent<list_cargo_script>().CARGO_size);
            m_total_price += flux_item_cost;
            m_station_price += flux_item_cost;
        }
        var_baseprice.text = m_baseprice.ToString("F2");
        var_basetax.text = m_basetax.ToString("F2");
        var_factiontax.text = m_factiontax.ToString("F2");
        var_discount.text = m_discount.ToString("F2");
        var_total_qty.text = m_total_qty.ToString();
        var_total_size.text = m_total_size.ToString("F2");
        var_total_price.text = m_total_price.ToString("F2");
        var_station_price.text = m_station_price.ToString("F2");
        // Removes the trailing separator. With an empty list the text is empty and Substring(0,
        // -3) throws, so at least one entry is needed.
        var_name.text = var_name.text.Substring(0, var_name.text.Length - 3);
        // Names longer than 80 characters are cut to 80 and given an ellipsis.
        if(var_name.text.Length > 80){ var_name.text = var_name.text.Substring(0, 80) + "..."; }
    }

    /// <summary>
    /// Sells each entry in list order at the CARGO_marketprice stored by UpdateValues, after
    /// checking that the item id is still in the inventory its CARGO_location names.
    /// </summary>
    public void confirmSell(){
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
        int i = 0;
        int b = 0;
        string loc = "";
        GameObject go = null;
        bool missing_item = false;
        float val = 0.0f;
        foreach(GameObject obj in market_items_list){
            // A null entry is skipped.
            if(obj == null){ continue; }
            i = obj.GetComponent<list_cargo_script>().CARGO_id;
            b = obj.GetComponent<list_cargo_script>().CARGO_qty;
            loc = obj.GetComponent<list_cargo_script>().CARGO_location;
            go = obj.GetComponent<list_cargo_script>().CARGO_gameobject;
            val = obj.GetComponent<list_cargo_script>().CARGO_marketprice;
            bool itemfound = false;
            // Only SHIP, NPC_SHIP and CARGOSTORAGE are handled; any other location leaves
            // itemfound false and is treated as missing. The check matches by id only, not by
            // quantity.
            if(loc == "SHIP"){
                foreach(DATABASE_ITEM sd in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory){
                    if(i == sd.DBid){
                        itemfound = true;
                        break;
                    }
                }
                // Ship cargo is reduced by passing the quantity as a negative amount.
                if(itemfound) { GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(i, -b); }
            } else if(loc == "NPC_SHIP"){
                // For NPC_SHIP entries, CARGO_gameobject has to point at the NPC ship holding the
                // cargo.
                foreach(DATABASE_ITEM sd in go.GetComponent<NPC_SHIP>().NPC_cargo_inventory){
                    if(i == sd.DBid){
                        itemfound = true;
                        break;
                    }
                }
                if(itemfound) { go.GetComponent<NPC_SHIP>().addToShipCargo(i, -b); }
            } else if(loc == "CARGOSTORAGE"){
                foreach(DATABASE_ITEM sd in MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().STORAGE_inventory){
                    if(i == sd.DBid){
                        itemfound = true;
                        break;
                    }
                }
                // Storage cargo is removed through the cargo panel, which is also given the source
                // entry and a SELL_at_MARKET tag.
                if(itemfound) { MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(i, b, obj, "SELL_at_MARKET"); }
            }
            if(itemfound){
                GlobalVars.PLAYER_credits += (val);
                // Each sold entry adds 0.15 to the pilot panel's market skill bonus, whatever its
                // quantity.
                MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_market += 0.15f;
                PANEL_market.GetComponent<PANEL_market>().updateMarketLog("SELL", b.ToString(), GlobalDatabase.DBITEMS[i].DBname, val.ToString());
                bool market_item = false;
                float item_mod = 0.0f;
                // Selling lowers the market's modifier for that id in proportion to quantity sold
                // over market stock. For example, 10 sold into a stock of 100 with sell mod 0.1
                // gives item_mod 0.001, so a modifier of 1.0 becomes 0.999. Modifiers at or below
                // 0.25 are pinned to 0.25. Ids not in the market inventory change nothing here.
                foreach(DATABASE_ITEM item in PANEL_market.GetComponent<PANEL_market>().MARKET_inventory){
                    if(i == item.DBid){
                        market_item = true;
                        if(item.DBprice_modifier > 0.25f){
                            item_mod = (b * 0.1f / item.DBqty) * GlobalVars.SANDBOX_economy_sell_item_mod;
                            item.DBprice_modifier -= (item_mod * item.DBprice_modifier);
                        } else {
                            item.DBprice_modifier = 0.25f;
                        }
                        item.DBprice_modifier = Mathf.Clamp(item.DBprice_modifier,0.25f,2.5f);
                        // The current price is only clamped here to 25–250% of its base price, not
                        // recalculated.
                        item.DBprice_current = Mathf.Clamp(item.DBprice_current,item.DBbaseprice*0.25f,item.DBbaseprice*2.5f);
                        // Stock grows by the quantity sold, after the modifier step above has used
                        // the old stock.
                        item.DBqty += b;
                        break;
                    }
                }
                if(PANEL_transfer_cargo != null && PANEL_transfer_cargo.activeSelf){ PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().update_timer = 4.0f; }
            } else {
                // A missing entry stops the loop. Entries before it have already been paid and
                // removed, and the market save and refreshes below are skipped.
                GameObject panel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                panel.SetActive(true);
                panel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Missing market item.";
                panel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Looks like an item you are trying to sell has been moved. If you want free credtis, you can easily edit your save game file for all the credits you want. Using an exploit could corrupt your save game file.";
                panel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "out_of_range.png";
                panel.GetComponent<PANEL_msgbox>().updateMsg();
                missing_item = true;
                break; 
            }
        }
        // Market data is saved, and the market, storage and any open transfer panel are refreshed,
        // only when every entry was found.
        if(!missing_item){
            PANEL_market.GetComponent<PANEL_market>().saveMarketData();
            PANEL_market.GetComponent<PANEL_market>().updateMarket();
            MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
            if(PANEL_transfer_cargo != null && PANEL_transfer_cargo.activeSelf){ PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().updateTransferCargoLite(); }
        }
        PANEL_market.GetComponent<PANEL_market>().market_log_box.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void cancelSell(){
        // Plays a different sound from confirmSell and changes no cargo, credits or market data.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        PANEL_market.GetComponent<PANEL_market>().market_log_box.SetActive(true);
        this.gameObject.SetActive(false);
    }
	
}
