/*
 * Runs a market sell dialog for one item. UpdateValues reads the ITEM_ fields, so they are set
 * before it runs. It turns ITEM_price into a sell price from taxes, the station's supply and
 * demand lists and the market's current price, builds the description text, and sets the quantity
 * slider to the most that can be sold. The slider, the step buttons and the quantity field feed
 * UpdateSlider or updateInputQty, which recompute the unit price, total credits and cargo space.
 * confirmSell removes the quantity from the source named by ITEM_location, credits whatever
 * ITEM_total_cost the last update left, lowers the market price modifier and hides the dialog;
 * cancelSell only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class market_sell_item : MonoBehaviour
{

    /// <summary>
    /// Supplies MARKET_inventory for pricing and for the sale, and is saved, refreshed and written
    /// to the log after a sale.
    /// </summary>
    public GameObject PANEL_market;
    /// <summary>
    /// May be null; it is only touched after a sale, and only when it is active.
    /// </summary>
    public GameObject PANEL_transfer_cargo;
    /// <summary>
    /// Used only when ITEM_location is "NPC_SHIP": its NPC_SHIP cargo is checked and reduced.
    /// </summary>
    public GameObject ITEM_gameobject;
    /// <summary>
    /// Handed to removeStorageCargo when the item is sold from storage.
    /// </summary>
    public GameObject ITEM_cargobtn;
    /// <summary>
    /// confirmSell recognises "SHIP", "NPC_SHIP" and "CARGOSTORAGE"; any other value makes the sale
    /// fail with the missing-item popup.
    /// </summary>
    public string ITEM_location;
    /// <summary>
    /// Source textures, copied into img_icon and img_icon_state at the end of UpdateValues.
    /// </summary>
    public RawImage ITEM_icon;
    public RawImage ITEM_icon_state;
    public string ITEM_category;
    /// <summary>
    /// Index into GlobalDatabase.DBITEMS; ids of 4000 and above are treated as special items and
    /// are never matched against the market inventory.
    /// </summary>
    public int ITEM_id;
    public string ITEM_name;
    /// <summary>
    /// Both input and output of UpdateValues: each call starts from the value it finds here,
    /// subtracts taxes and stores the result back.
    /// </summary>
    public float ITEM_price;
    public float ITEM_available_qty;
    public float ITEM_size_per_item;
    /// <summary>
    /// Float copy of the slider value; confirmSell rounds it to an int before removing cargo.
    /// </summary>
    public float ITEM_total_qty;
    /// <summary>
    /// Credited to the player by confirmSell exactly as UpdateSlider or updateInputQty last
    /// computed it.
    /// </summary>
    public float ITEM_total_cost;
    public float ITEM_space_req;
    /// <summary>
    /// Max cargo minus current cargo minus ITEM_space_req, not clamped, so it goes below zero when
    /// the quantity needs more than the free space.
    /// </summary>
    public float ITEM_space_available;
    public RawImage img_icon;
    public RawImage img_icon_state;
    public Text var_name;
    public Text var_price;
    public Text var_available_qty;
    public Text var_size_per_item;
    public Text var_total_qty;
    public Text var_total_cost;
    /// <summary>
    /// Its maxValue is set to the sellable quantity by UpdateValues and is the divisor in every
    /// volume price reduction.
    /// </summary>
    public Slider slider_qty;
    public Text var_space_req;
    public Text var_space_available;
    public Text var_baseprice;
    public Text var_basetax;
    public Text var_factiontax;
    public Text var_discount;
    public Text var_desc;
   /// <summary>
   /// Typed quantity, checked by updateInputQty against 1 and the slider maximum.
   /// </summary>
   public InputField INPUT_total_qty;
    /// <summary>
    /// These eight images are recoloured by LateUpdate.
    /// </summary>
    public Image MAIN_image_btn_1;
    public Image MAIN_image_btn_2;
    public Image MAIN_image_btn_3;
    public Image MAIN_image_btn_4;
    public Image MAIN_image_btn_5;
    public Image MAIN_image_btn_6;
    public Image MAIN_image_btn_7;
    public Image MAIN_image_btn_8;
       
    /// <summary>
    /// Runs after Update each frame and writes the UI colour to a button only when it differs, so a
    /// colour changed in the options shows on the open dialog by the next frame.
    /// </summary>
    void LateUpdate()
    {
        if (MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_3.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_3.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_4.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_4.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_5.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_5.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_6.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_6.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_7.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_7.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_8.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_8.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
    }

    /// <summary>
    /// Order matters: the price is taxed and clamped first, then the supply, special and demand
    /// rules may scale or replace it, and the final quantity figures come from UpdateSlider 0.1 s
    /// later, once the slider holds its new maximum.
    /// </summary>
    public void UpdateValues(int qty)
    {
        bool market_check = false;
        float item_baseprice = 0;
        // Takes the market's current price for a normal item; ids of 4000 and above never set
        // market_check, so item_baseprice stays 0 for them.
        foreach (DATABASE_ITEM item1 in PANEL_market.GetComponent<PANEL_market>().MARKET_inventory)
        {
            if (item1.DBid == ITEM_id && ITEM_id < 4000)
            {
                market_check = true;
                item_baseprice = item1.DBprice_current;
                break;
            }
        }
        var_name.text = ITEM_name;
        //BaseTax
        float basetax = GlobalDatabase.DBITEMS[ITEM_id].DBbaseprice * (GlobalVars.SANDBOX_economy_base_tax - GlobalVars.PLAYER_buff_market_tax);
        //Faction Tax
        float factiontax = GlobalDatabase.DBITEMS[ITEM_id].DBbaseprice * (GlobalVars.PLAYER_station_faction_id > 0 ? GlobalVars.PLAYER_factions[GlobalVars.PLAYER_station_faction_id - 1].FACTIONscore * 0.01f : 0f);
        //Discount
        float discount = GlobalDatabase.DBITEMS[ITEM_id].DBbaseprice * (GlobalVars.PLAYER_buff_market_discount);
        //Sell Only Tax
        float sell_only_tax = 0;
        // Special items skip the sell-only tax but still pay base and faction tax. Faction tax
        // reads the station faction's score as a percentage of base price and is zero when the
        // station faction id is 0 or less.
        if (ITEM_id < 4000)
        {
            sell_only_tax = GlobalDatabase.DBITEMS[ITEM_id].DBbaseprice * GlobalVars.SANDBOX_economy_sell_item_mod;
        }
        //Total Tax
        float total_tax = factiontax + sell_only_tax + basetax - discount;
        // With base price 100, base tax 0.05, tax buff 0.01, faction score 10, discount buff 0.02
        // and sell mod 0.1, the taxes are 10 + 10 + 4 - 2 = 22, so an ITEM_price of 120 becomes
        // 98, inside the 25 to 250 band; anything below 25 is raised to 25.
        ITEM_price = Mathf.Clamp(ITEM_price - total_tax, GlobalDatabase.DBITEMS[ITEM_id].DBbaseprice * 0.25f, GlobalDatabase.DBITEMS[ITEM_id].DBbaseprice * 2.50f);


        //check if passed through station demand
        int station_id = 0;
        // The last STAITEMS entry whose filename equals the player's station wins. With no match
        // station_id stays 0, and since it never goes negative the check below always passes.
        for (int x = 0; x < GlobalDatabase.STAITEMS.Length; x++)
        {
            if (GlobalDatabase.STAITEMS[x] != null && GlobalDatabase.STAITEMS[x].STATIONfilename == GlobalVars.PLAYER_station)
                station_id = x;
        }
        bool in_demand = false;
        bool in_supply = false;
        if (station_id > -1)
        {
            // Both lists are comma-separated item ids. Empty entries, as an empty list or a trailing
            // comma gives, are left out; int.Parse throws on a non-numeric one.
            string[] bdemand = GlobalDatabase.STAITEMS[station_id].STATIONmarket_demand.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] bsupply = GlobalDatabase.STAITEMS[station_id].STATIONmarket_supply.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Sets in_demand when ITEM_id appears in the demand list; the next loop sets in_supply
            // from the supply list the same way.
            foreach (string bddat in bdemand)
            {
                if (ITEM_id == int.Parse(bddat))
                {
                    in_demand = true;
                    break;
                }
            }
            foreach (string bsdat in bsupply)
            {
                if (ITEM_id == int.Parse(bsdat))
                {
                    in_supply = true;
                    break;
                }
            }
        }
        //Special Check
        bool special = false;
        if (ITEM_id >= 4000)
        {
            special = true;
        }
        // Branches are tried in order. A supplied item, or any Support item of subclass Base, that
        // is not in demand gets 20% of its taxed price even when the market doesn't list it, and
        // shows no popup; 98 becomes 19.6. A listed item that is neither supplied, special nor in
        // demand matches no branch and keeps the taxed price.
        if (!in_demand && !special && (in_supply || (GlobalDatabase.DBITEMS[ITEM_id].DBtype == "Support" && GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "Base")))
        {
            ITEM_price *= 0.20f;
        }
        else if (!market_check && !special && !in_demand)
        {
            // Unlisted items keep the taxed price; the only effect here is the warning popup,
            // shown when the market popup option is on.
            if((bool) GlobalVars.GAME_OPTIONS_market_popup == true)
            {
                // The shared message box is filled field by field, and updateMsg is called last so
                // that it shows the new values.
                GameObject popup = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                popup.SetActive(true);
                popup.GetComponent<PANEL_msgbox>().MSGBOX_mode = "MARKET_WARNING";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "The Station doesn't carry this item.";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "This station currently does not stock this item due to a very low demand. The station will only purchase this item at a heavily discounted rate if you choose to proceed with this transaction, You will not be able to repurchase this item from the market at this station.";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "minus_credits.png";
                popup.GetComponent<PANEL_msgbox>().updateMsg();
            }
        }
        else if (special)
        {
            // The special multiplier applies on top of the taxed, clamped price, and the result is
            // not clamped again.
            ITEM_price *= GlobalVars.SANDBOX_economy_sell_special_mod;
            if ((bool)GlobalVars.GAME_OPTIONS_market_popup == true)
            {
                GameObject popup = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                popup.SetActive(true);
                popup.GetComponent<PANEL_msgbox>().MSGBOX_mode = "MARKET_WARNING";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Valuable Special Item.";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "This item is considered valuable. Once it has been sold to this station, it will not be available for re-purchase. Due to the rarity of this item, you will recieve a bonus multiplier to the sell price.";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "news_market_flux.png";
                popup.GetComponent<PANEL_msgbox>().updateMsg();
            }
        }
        else if (in_demand)
        {
            // Demand replaces the taxed price with the market's current price found above, so
            // taxes and the clamp play no part in it.
            ITEM_price = item_baseprice;
            if ((bool)GlobalVars.GAME_OPTIONS_market_popup == true)
            {
                GameObject popup = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                popup.SetActive(true);
                popup.GetComponent<PANEL_msgbox>().MSGBOX_mode = "MARKET_WARNING";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Valuable Demand Item.";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "This item is considered valuable and is currently in demand at this station market. Due to the rarity of this item, you will recieve a bonus multiplier to the sell price.";
                popup.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "news_market_flux.png";
                popup.GetComponent<PANEL_msgbox>().updateMsg();
            }
        }
        
        //stats
        var_baseprice.text = GlobalDatabase.DBITEMS[ITEM_id].DBbaseprice.ToString("F2");
        // The tax figures shown are per-unit amounts taken from the base price, not from
        // ITEM_price.
        var_basetax.text = basetax.ToString("F2");
        var_factiontax.text = factiontax.ToString("F2");
        var_discount.text = discount.ToString("F2");
        //Qty Price Adjustment
        float adj_price = (0.1f / slider_qty.maxValue) * GlobalVars.SANDBOX_economy_sell_item_mod;
        float total_price = ITEM_price - (ITEM_price * adj_price);
        ITEM_total_cost = ITEM_total_qty * total_price;
        // total_price only picks the format: the text shows ITEM_price, with two decimals below
        // 1000 and none from 1000 up.
        if (total_price < 1000)
        {
            var_price.text = ITEM_price.ToString("F2");
        }
        else
        {
            var_price.text = ITEM_price.ToString("F0");
        }
        var_available_qty.text = ITEM_available_qty.ToString();
        var_size_per_item.text = ITEM_size_per_item.ToString("F2");

        // The description is built as Unity rich-text markup, one tagged line per field.
        DATABASE_ITEM data_db_desc = GlobalDatabase.DBITEMS[ITEM_id];
        string display_text = ""; 
        display_text = "<size='20'><color='grey'>ITEM LEVEL: </color>" + data_db_desc.DBlevel.ToString() + "</size>\n";
        display_text += "<size='20'><color='grey'>TYPE: </color>" + data_db_desc.DBtype + "</size>\n";
        display_text += "<size='20'><color='grey'>CLASS: </color>" + data_db_desc.DBclass + "</size>\n";
        display_text += "<size='20'><color='grey'>SUBCLASS: </color>" + data_db_desc.DBsubclass + "</size>\n";
        display_text += "<size='20'><color='grey'>SIZE: </color>" + data_db_desc.DBsize.ToString() + "</size>\n";
        display_text += "<size='20'><color='grey'>BASE PRICE: </color>" + data_db_desc.DBbaseprice.ToString() + "</size>\n";
        string ptext = "";
        int lvl_req_check = data_db_desc.DBlevel;
        bool ptext_check = false;
        // A skill line appears only for these Active Module subclasses and Support drones; every
        // other item gets "None", which is never displayed because ptext_check stays false.
        if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "GUN" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "Projectile Basic Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "LAUNCHER" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "Launcher Basic Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "LASER" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "Laser Basic Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "BEAM" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "Beam Basic Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "MINER" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "Miner Basic Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "TRACTOR" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "Tractor Basic Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "SALVAGER" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "Salvager Basic Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "TORPEDO" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "Torpedo Basic Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "ECM" && data_db_desc.DBtype == "Active Module")
        {
            ptext = "ECM Module Operation";
            ptext_check = true;
        }
        else if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "Drone" && data_db_desc.DBtype == "Support")
        {
            ptext = "Drone Operation";
            ptext_check = true;
        }
        else
        {
            ptext = "None";
        }
        display_text += "\n<size='20'><color='grey'>DESCRIPTION: </color></size>\n";
        display_text += "<size='20'><color='white'>" + data_db_desc.DBdesc + "</color></size>\n";
        if (ptext_check)
        {
            display_text += "\n<size='20'><color='grey'>SKILL REQUIREMENT: </color>\n<color='orange'>" + ptext + " / Req Level " + data_db_desc.DBlevel.ToString() + "</color></size>\n";
        }

        // Module values are read by position: value_2 is the cycle rate, value_9 the strength,
        // value_10 a comma list whose first entry multiplies launcher DPS. Strength 30 over cycle
        // 2 gives 15; a launcher whose value_10 starts with 4 shows 60, and the two auto turret
        // classes show 90. float.Parse throws on non-numeric values.
        if (data_db_desc.DBcategory == "MODULE")
        {
            display_text += "\n<size='24'><color='cyan'>Active Module</color></size>\n";
            float DPSValue = float.Parse(data_db_desc.DBvalue_9) / float.Parse(data_db_desc.DBvalue_2);
            string[] ammos = data_db_desc.DBvalue_10.Split(',');
            if (data_db_desc.DBclass == "Missile Launcher" || data_db_desc.DBclass == "Torpedo Launcher")
            {
                DPSValue = DPSValue * (int.Parse(ammos[0]));
            }
            if (data_db_desc.DBclass == "20mm Auto Turret" || data_db_desc.DBclass == "60mm Auto Turret")
            {
                DPSValue = DPSValue * 6;
            }
            display_text += "<size='24'><color='yellow'>DPS: " + DPSValue.ToString("F2") + "</color></size>\n";
            display_text += "<size='20'><color='grey'>CYCLE RATE: </color>" + data_db_desc.DBvalue_2 + "</size>\n";
            display_text += "<size='20'><color='grey'>TURN RATE: </color>" + data_db_desc.DBvalue_3 + "</size>\n";
            display_text += "<size='20'><color='grey'>MAX RANGE: </color>" + data_db_desc.DBvalue_4 + "</size>\n";
            display_text += "<size='20'><color='grey'>VELOCITY: </color>" + data_db_desc.DBvalue_6 + "</size>\n";
            display_text += "<size='20'><color='grey'>ENERGY REQ: </color>" + data_db_desc.DBvalue_7 + "</size>\n";
            display_text += "<size='20'><color='grey'>DURABILITY: </color>" + data_db_desc.DBvalue_8 + "</size>\n";
            display_text += "<size='20'><color='grey'>STRENGTH: </color>" + data_db_desc.DBvalue_9 + "</size>\n";
        }
        else if (data_db_desc.DBcategory == "PMODULE")
        {
            display_text += "\n<size='24'><color='cyan'>Passive Module</color></size>\n";
            //modifier 
            display_text += "<size='20'><color='grey'>TYPE: </color>" + data_db_desc.DBvalue_2 + "</size>\n";
            display_text += "<size='20'><color='grey'>MODE: </color>" + data_db_desc.DBvalue_3 + "</size>\n";
            // Max Targets is a flat count; every other mode stores a fraction shown as a
            // percentage, so 0.15 prints as 15%.
            if (data_db_desc.DBvalue_3 == "Max Targets")
            {
                display_text += "<size='20'><color='grey'>BONUS: </color>\n" + "+" + (float.Parse(data_db_desc.DBvalue_4)).ToString("F0") + " to " + data_db_desc.DBvalue_3 + "</size>\n";
            }
            else
            {
                display_text += "<size='20'><color='grey'>BONUS: </color>\n" + (float.Parse(data_db_desc.DBvalue_4) * 100).ToString("F0") + "% to " + data_db_desc.DBvalue_3 + "</size>\n";
            }
        }
        else if (data_db_desc.DBtype == "Resource")
        {
            display_text += "\n<size='24'><color='cyan'>Resource</color></size>\n";
            display_text += "<size='20'><color='grey'>CLASS: </color>" + data_db_desc.DBclass + "</size>\n";
            display_text += "<size='20'><color='grey'>RESOURCE LEVEL: </color>" + data_db_desc.DBlevel.ToString() + "</size>\n";
            display_text += "<size='20'><color='grey'>REFINE TO: </color></size>\n";
            // value_2 holds id-amount pairs joined by colons: "5-3:7-1" lists 3 of item 5 and 1 of
            // item 7 under their DBITEMS names. A pair without a dash throws when index 1 is read.
            string[] db_vals = data_db_desc.DBvalue_2.Split(':');
            foreach (string db_vals_str in db_vals)
            {
                string[] temp_db_vals_str = db_vals_str.Split('-');
                int id = int.Parse(temp_db_vals_str[0]);
                int amount = int.Parse(temp_db_vals_str[1]);
                display_text += "<size='20'>" + amount.ToString() + " x " + GlobalDatabase.DBITEMS[id].DBname + "</size>\n";
            }
        }
        else if (data_db_desc.DBtype == "Ammo")
        {
            display_text += "\n<size='24'><color='cyan'>Ammunition</color></size>\n";
            display_text += "<size='20'><color='grey'>AMMO CLASS: </color>" + data_db_desc.DBsubclass + "</size>\n";
            display_text += "<size='20'><color='grey'>AMMO LEVEL: </color>" + data_db_desc.DBlevel.ToString() + "</size>\n";
            display_text += "<size='20'><color='grey'>IMPACT STRENGTH: </color>" + data_db_desc.DBvalue_2 + "</size>\n";
            display_text += "<size='20'><color='grey'>ENERGY STRENGTH: </color>" + data_db_desc.DBvalue_3 + "</size>\n";
            display_text += "<size='20'><color='grey'>EXPLOSIVE STRENGTH: </color>" + data_db_desc.DBvalue_4 + "</size>\n";
        }
        else if (data_db_desc.DBtype == "Support")
        {
            // The subclass checks are separate ifs; a subclass outside these five adds no section.
            if (data_db_desc.DBsubclass == "Base")
            {
                display_text += "\n<size='24'><color='cyan'>Life Support</color></size>\n";
                display_text += "<size='20'><color='grey'>TYPE: </color>" + data_db_desc.DBclass + "</size>\n";
                display_text += "<size='20'><color='grey'>BONUS: </color>\n" + (float.Parse(data_db_desc.DBvalue_2) * 100).ToString("F0") + "% to " + data_db_desc.DBclass + " Life Support</size>\n";
            }
            if (data_db_desc.DBsubclass == "Structure")
            {
                display_text += "\n<size='24'><color='cyan'>Structure</color></size>\n";
                display_text += "<size='20'><color='grey'>TYPE: </color>Construction</size>\n";
                display_text += "<size='20'><color='grey'>SPECIAL: </color>\nUse this item to deploy the strcutre.</size>\n";
            }
            if (data_db_desc.DBsubclass == "Boost")
            {
                display_text += "\n<size='24'><color='cyan'>Usable Boost</color></size>\n";
                display_text += "<size='20'><color='grey'>BOOST EFFECT:</color>\n" + data_db_desc.DBmode + "</size>\n";
                display_text += "<size='20'><color='grey'>BONUS: </color>\n+" + data_db_desc.DBvalue_2 + " points.</size>\n";
            }
            if (data_db_desc.DBsubclass == "Bomb")
            {
                display_text += "\n<size='24'><color='cyan'>Usable AOE Bomb</color></size>\n";
                display_text += "<size='20'><color='grey'>EFFECT: </color>" + data_db_desc.DBvalue_3 + "</size>\n";
                display_text += "<size='20'><color='grey'>SPEED: </color>" + data_db_desc.DBvalue_5 + "</size>\n";
                display_text += "<size='20'><color='grey'>SIZE: </color>" + data_db_desc.DBvalue_6 + "</size>\n";
                display_text += "<size='20'><color='grey'>DELAY: </color>" + data_db_desc.DBvalue_7 + "</size>\n";
                // value_4 is a fraction scaled by 100 for display, so 0.5 shows as 50 damage.
                display_text += "<size='20'><color='grey'>BONUS: </color>" + (float.Parse(data_db_desc.DBvalue_4) * 100).ToString("F0") + " Damage to " + data_db_desc.DBvalue_3 + "</size>\n";
            }
            if(data_db_desc.DBsubclass == "Drone")
            {
                display_text += "\n<size='24'><color='cyan'>Usable Drone</color></size>\n"; /* Drone */
                display_text += "<size='20'><color='grey'>TYPE: </color>" + data_db_desc.DBvalue_3 + "</size>\n";
                display_text += "<size='20'><color='grey'>LEVEL: </color>" + data_db_desc.DBlevel.ToString() + " m</size>\n";
                display_text += "<size='20'><color='grey'>RANGE: </color>" + data_db_desc.DBvalue_4 + "</size>\n";
                display_text += "<size='20'><color='grey'>SPEED: </color>" + data_db_desc.DBvalue_5 + "</size>\n";
                display_text += "<size='20'><color='grey'>ARMOR: </color>" + data_db_desc.DBvalue_6 + "</size>\n";
                display_text += "<size='20'><color='grey'>ENERGY: </color>" + data_db_desc.DBvalue_7 + "</size>\n";
                display_text += "<size='20'><color='grey'>CARGO: </color>" + data_db_desc.DBvalue_9 + "</size>\n";
                // Entry 0 is skipped and entries 1 to 10 map to the ten abilities, so fewer than
                // eleven parts throw. Each entry that isn't "0" is listed with a trailing comma,
                // except Burglar, which comes last.
                string[] drone_abilities = data_db_desc.DBvalue_8.Split('#');
                string display_abilities = "";
                if (drone_abilities[1] != "0")
                {
                    display_abilities += "Mining (" + drone_abilities[1] + "),";
                }
                if (drone_abilities[2] != "0")
                {
                    display_abilities += "Combat (" + drone_abilities[2] + "),";
                }
                if (drone_abilities[3] != "0")
                {
                    display_abilities += "Defense (" + drone_abilities[3] + "),";
                }
                if (drone_abilities[4] != "0")
                {
                    display_abilities += "Repair (" + drone_abilities[4] + "),";
                }
                if (drone_abilities[5] != "0")
                {
                    display_abilities += "Salvage (" + drone_abilities[5] + "),";
                }
                if (drone_abilities[6] != "0")
                {
                    display_abilities += "Tractor (" + drone_abilities[6] + "),";
                }
                if (drone_abilities[7] != "0")
                {
                    display_abilities += "Scanner (" + drone_abilities[7] + "),";
                }
                if (drone_abilities[8] != "0")
                {
                    display_abilities += "Bomber (" + drone_abilities[8] + "),";
                }
                if (drone_abilities[9] != "0")
                {
                    display_abilities += "Leech (" + drone_abilities[9] + "),";
                }
                if (drone_abilities[10] != "0")
                {
                    display_abilities += "Burglar (" + drone_abilities[10] + ")";
                }
                display_text += "<size='20'><color='grey'>ABILITIES: </color>" + display_abilities + "</size>\n";
            }
        }
        else if (data_db_desc.DBtype == "Document")
        {
            display_text += "\n<size='24'><color='cyan'>Technical Specs</color></size>\n";
            display_text += "<size='20'><color='grey'>LEVEL: </color>" + data_db_desc.DBlevel.ToString() + "</size>\n";
            // DBprefab_id names the produced item; the materials in value_2 use the same colon and
            // dash pairs as resource refining.
            display_text += "<size='20'><color='grey'>PRODUCTION : </color>" + GlobalDatabase.DBITEMS[data_db_desc.DBprefab_id].DBname + "</size>\n";
            display_text += "<size='20'><color='grey'>PRODUCTION QTY: </color>" + data_db_desc.DBvalue_3 + "</size>\n";
            display_text += "<size='20'><color='grey'>MATERIALS: </color></size>\n";
            string[] building_mats = data_db_desc.DBvalue_2.Split(':');
            foreach (string str in building_mats)
            {
                string[] id_val = str.Split('-');
                int id = int.Parse(id_val[0]);
                int value = int.Parse(id_val[1]);
                display_text += "<size='20'>" + value.ToString() + " x " + GlobalDatabase.DBITEMS[id].DBname + "</size>\n";
            }
        }

        //Market Conditions
        if (!special && !market_check && !in_demand)
        {
            // Mirrors the price branches. The unwanted warning covers every normal item that the
            // market doesn't list and that isn't in demand, supplied ones included, and a special
            // item shows only the special notice.
            display_text += "\n<size='24'><color='orange'>WARNING: Unwanted Item</color></size>";
            display_text += "\n<size='20'><color='orange'>This item is not currently stocked at this station. The station will buy this item at a reduced price, and it will be refined for materials and components. It will not be offered for sale on the market. It cannot be re-purchased if you choose to sell it here.</color></size>\n";
        }
        else if(special)
        {
            display_text += "\n<size='24'><color='lime'>NOTICE: Valuable Special Item</color></size>";
            display_text += "\n<size='20'><color='lime'>This item is considered a special item, and will sell for a higher than normal price. This item will not be resold on the market. Once the item is sold, it will not be available for re-purchase.</color></size>\n";
        }
        else if (in_demand)
        {
            display_text += "\n<size='24'><color='lime'>NOTICE: Demand Item</color></size>";
            display_text += "\n<size='20'><color='lime'>This item is currently in demand at the station market and will sell for a higher than normal price. Well done trader, enjoy those profits.</color></size>\n";
        }
        var_desc.text = display_text;
        // Written before the slider changes, so it shows the old ITEM_total_qty until UpdateSlider
        // runs.
        INPUT_total_qty.text = ITEM_total_qty.ToString();
        var_total_cost.text = priceFormatToString(ITEM_total_cost);
        // Free cargo space, shown with one decimal and no unit until UpdateSlider rewrites it with
        // the quantity's space subtracted.
        float calc_avail = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
        var_space_available.text = (calc_avail).ToString("F1");
        // maxValue is set before value so that the slider can hold qty.
        slider_qty.maxValue = qty;
        slider_qty.value = qty;
        img_icon.texture = ITEM_icon.texture;
        img_icon_state.texture = ITEM_icon_state.texture;
        // Invoke finds the method by its name string, so renaming UpdateSlider without changing
        // this string stops the call.
        Invoke("UpdateSlider", 0.1f);
    }



    /// <summary>
    /// Empty or out-of-range input is only corrected in the text; prices are recomputed only for a
    /// value from 1 to the slider maximum. int.Parse throws on text that isn't a whole number, such
    /// as "2.5".
    /// </summary>
    public void updateInputQty()
    {
        if (INPUT_total_qty.text == "")
        {
            INPUT_total_qty.text = "1";
        }
        else if (int.Parse(INPUT_total_qty.text) > slider_qty.maxValue)
        {
            INPUT_total_qty.text = slider_qty.maxValue.ToString();
        }
        else if (int.Parse(INPUT_total_qty.text) < 1)
        {
            INPUT_total_qty.text = "1";
        }
        else
        {
            ITEM_total_qty = float.Parse(INPUT_total_qty.text);
            slider_qty.value = ITEM_total_qty;
            // The reduction grows with the share of the maximum sold: 50 of 100 with mod 1 gives
            // 0.05, so a price of 20 becomes 19 each and 950 in total. Selling the whole maximum
            // cuts the price by 10% times the mod.
            float adj_price = ((float)ITEM_total_qty * 0.1f / slider_qty.maxValue) * GlobalVars.SANDBOX_economy_sell_item_mod;
            float shipping_price = ITEM_price - (ITEM_price * adj_price);
            ITEM_total_cost = ITEM_total_qty * shipping_price;
            var_price.text = priceFormatToString(shipping_price);
            var_total_cost.text = priceFormatToString(ITEM_total_cost);
            ITEM_space_req = ITEM_total_qty * ITEM_size_per_item;
            float temp_ship_max = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo;
            float temp_curr_exp = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
            // Max 500, cargo 200 and 50 items of size 2 give 500 - 200 - 100 = 200.
            float temp_avail = temp_ship_max - temp_curr_exp - ITEM_space_req;
            ITEM_space_available = temp_avail;
            var_space_req.text = (ITEM_space_req).ToString("F2") + " m3"; 
            var_space_available.text = (ITEM_space_available).ToString("F2") + " m3";
        }
    }

    /// <summary>
    /// Same figures as updateInputQty, but driven by the slider value, which it also writes back
    /// into the input field. Unlike UpdateValues it shows the unit price after the volume
    /// reduction.
    /// </summary>
    public void UpdateSlider()
    {
        ITEM_total_qty = slider_qty.value;
        float adj_price = (((float)ITEM_total_qty * 0.1f) / slider_qty.maxValue) * GlobalVars.SANDBOX_economy_sell_item_mod;
        float shipping_price = ITEM_price - (ITEM_price * adj_price);
        ITEM_total_cost = ITEM_total_qty * shipping_price;
        var_price.text = priceFormatToString(shipping_price);
        INPUT_total_qty.text = ITEM_total_qty.ToString();
        var_total_cost.text = priceFormatToString(ITEM_total_cost);
        ITEM_space_req =  ITEM_total_qty * ITEM_size_per_item;
        float temp_ship_max = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo;
        float temp_curr_exp = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
        float temp_avail = temp_ship_max - temp_curr_exp - ITEM_space_req;
        ITEM_space_available = temp_avail;
        var_space_req.text = (ITEM_space_req).ToString("F2") + " m3";
        var_space_available.text = (ITEM_space_available).ToString("F2") + " m3";
    }

    /// <summary>
    /// Steps the slider by qty, up or down. The guards check only the current value; Unity's Slider
    /// clamps the new value to its range, so a step of 5 from 98 of 100 gives 100. UpdateSlider
    /// runs even when no step was taken.
    /// </summary>
    public void updateSliderBtn(int qty)
    {
        if ((qty > 0) && (slider_qty.value < slider_qty.maxValue))
        {
            slider_qty.value += qty;
        }
        if ((qty < 0) && (slider_qty.value > 0))
        {
            slider_qty.value += qty;
        }
        UpdateSlider();
    }

    /// <summary>
    /// The source must hold a single inventory entry with at least the rounded quantity, since
    /// entries are not summed. Credits, market stock and the price modifier change only when that
    /// check passes.
    /// </summary>
    public void confirmSell()
    {
        
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
        // Mathf.RoundToInt rounds halves to even, so 2.5 becomes 2.
        int int_qty = Mathf.RoundToInt(ITEM_total_qty);
        bool sold_check = false;
        if (ITEM_location == "SHIP")
        {
            foreach (DATABASE_ITEM _item in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory)
            {
                if (ITEM_id == _item.DBid && _item.DBqty >= (int_qty))
                {
                    sold_check = true;
                    break;
                }
            }
            if (sold_check)
            {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(ITEM_id, -(int_qty));
            }
        }
        else if (ITEM_location == "NPC_SHIP")
        {
            foreach (DATABASE_ITEM _item in ITEM_gameobject.GetComponent<NPC_SHIP>().NPC_cargo_inventory)
            {
                if (ITEM_id == _item.DBid && _item.DBqty >= (int_qty))
                {
                    sold_check = true;
                    break;
                }
            }
            if (sold_check)
            {
                ITEM_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(ITEM_id, -(int_qty));
            }
        }
        else if (ITEM_location == "CARGOSTORAGE")
        {
            // Storage is checked in PANEL_storage's inventory, but the removal goes through the
            // cargo panel's removeStorageCargo with the "SELL_at_MARKET" tag.
            foreach (DATABASE_ITEM _item in MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().STORAGE_inventory)
            {
                if (ITEM_id == _item.DBid && _item.DBqty >= (int_qty))
                {
                    sold_check = true;
                    break;
                }
            }
            if (sold_check)
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(ITEM_id, int_qty, ITEM_cargobtn, "SELL_at_MARKET");
            }
        }
        if (sold_check)
        {
            //update player details
            GlobalVars.PLAYER_credits += ITEM_total_cost;
            // found_check guards the save and refresh: an item missing from MARKET_inventory still
            // pays out but leaves the market unchanged.
            bool found_check = false;
            float adj_price = 1;
            foreach (DATABASE_ITEM market_check in PANEL_market.GetComponent<PANEL_market>().MARKET_inventory)
            {
                if (ITEM_id == market_check.DBid) //if found
                {
                    found_check = true;
                    if (market_check.DBprice_modifier > 0.25f)
                    {
                        // The modifier drops by the sold share of the market's stock before the
                        // sale: 10 sold into 100 with mod 1 gives 0.01, so a modifier of 1.0
                        // becomes 0.99. At or below 0.25 it is pinned to 0.25.
                        adj_price = ((float)int_qty * 0.1f / market_check.DBqty) * GlobalVars.SANDBOX_economy_sell_item_mod;
                        market_check.DBprice_modifier -= (adj_price * market_check.DBprice_modifier);
                    }
                    else
                    {
                        market_check.DBprice_modifier = 0.25f;
                    }
                    market_check.DBprice_modifier = Mathf.Clamp(market_check.DBprice_modifier, 0.25f, 2.5f);
                    // DBprice_current is only kept within 0.25 to 2.5 times base here; it is not
                    // recomputed from the new modifier.
                    market_check.DBprice_current = Mathf.Clamp(market_check.DBprice_current, market_check.DBbaseprice * 0.25f, market_check.DBbaseprice * 2.50f);
                    // Stock grows after the price step, so the step uses the stock from before the
                    // sale.
                    market_check.DBqty += int_qty;
                    break; //no need to continue loop
                }
            }
            if (found_check)
            {
                //save data
                PANEL_market.GetComponent<PANEL_market>().saveMarketData();
                //update market
                PANEL_market.GetComponent<PANEL_market>().updateMarket();
            }
            //Console log
            PANEL_market.GetComponent<PANEL_market>().market_log_box.SetActive(true);
            // Logged on every successful sale, whether or not the market listed the item.
            PANEL_market.GetComponent<PANEL_market>().updateMarketLog("SELL", ITEM_total_qty.ToString(), ITEM_name, ITEM_total_cost.ToString("F4"));
            // The next UpdateValues call sets the maximum to that item's quantity.
            slider_qty.maxValue = 100000;

            //links
            MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();

            //Update transfer window
            if (PANEL_transfer_cargo != null)
            {
                if (PANEL_transfer_cargo.activeSelf == true) //if its open
                {
                    PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().update_timer = 4;
                }
            }
            MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_market += 0.15f; //gain - quick skill boost from trading, does not require access to skills box
            // Hiding the dialog ends the sale; UpdateValues runs again before the next one.
            this.gameObject.SetActive(false);
        }
        else
        {
            //error - should never happen but here just in case someone tries to duplicate game objects or resave game mid trade
            GameObject popup = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
            // Reached when ITEM_location is not recognised or no single entry holds the quantity;
            // nothing is removed or credited and the dialog stays open.
            popup.SetActive(true);
            popup.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Missing market item.";
            popup.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Looks like the item you are trying to sell has been moved. If you want free credtis, you can easily edit your save game file for all the credits you want. Using an exploit could corrupt your save game file.";
            popup.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "out_of_range.png";
            popup.GetComponent<PANEL_msgbox>().updateMsg();
        }
    }

    /// <summary>
    /// Closes the dialog without touching cargo, credits or the market, and shows the market log
    /// box again as a sale does.
    /// </summary>
    public void cancelSell()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        PANEL_market.GetComponent<PANEL_market>().market_log_box.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Chooses precision by size: below 10 two decimals (7.456 gives "7.46"), below 100 one decimal
    /// (45.67 gives "45.7"), otherwise a whole number with the current culture's group separators
    /// (12345.6 gives "12,346" in English cultures). Negative amounts fall in the first case.
    /// </summary>
    public string priceFormatToString(float total_cost)
    {
        string whole_number_output = total_cost.ToString();
        if(total_cost < 10)
        {
            whole_number_output = total_cost.ToString("F2");
        }
        else if (total_cost < 100)
        {
            whole_number_output = total_cost.ToString("F1");
        }
        else
        {
            whole_number_output = total_cost.ToString("n0");
        }
        return whole_number_output;
    }
}
