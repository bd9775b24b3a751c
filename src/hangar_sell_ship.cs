/*
 * Sells a docked ship. confirmShipSell adds SHIP_price_float to the player's credits and reads the
 * ship's save file, moving its cargo, modules, drones and life-support lines into PANEL_storage's
 * inventory through addToStorageInventory. It then deletes the ship's .txt and .png and drops the
 * matching SHIP line from player_data.txt. Afterwards it shows the storage button, reloads the
 * hangar dock, shows a message box, logs the sale and refreshes storage. Start takes PANEL_cargo
 * from MAIN_gui.UI_PANEL[1].
 */
using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI;

public class hangar_sell_ship : MonoBehaviour
{
    public RawImage SHIP_img_icon;
    public float SHIP_price_float;
    public string SHIP_filename;
    public string SHIP_name;
    public string SHIP_price;
    public Text var_price;
    public GameObject PANEL_cargo;
    public GameObject PANEL_hangar;
    public GameObject PANEL_storage;
    public GameObject PANEL_lifesupport;
    public Image MAIN_image_btn_1;
    public Image MAIN_image_btn_2;


    public void Start()
    {
        PANEL_cargo = MAIN_gui.UI_PANEL[1];
    }
    private void LateUpdate()
    {
        if (MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
    }

    public void confirmShipSell()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
        GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits + SHIP_price_float;
        // Absolute path without an extension, used to delete both the .txt and the .png.
        string tmp_path_source = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + SHIP_filename;
        // Path relative to dataPath, in the same form hangar_buy_ship writes into player_data.txt.
        // It is reused below as the key that finds the SHIP line to remove.
        string tmp_path_destination = "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + SHIP_filename + ".txt";

        string[] sell_ship_cargo = File.ReadAllLines(Application.dataPath + tmp_path_destination);
        int tmp_lifesupport_qty = 0;
        foreach (string tok in sell_ship_cargo)
        {
            tmp_lifesupport_qty = 0;
            string[] item_data = tok.Split(new char[] { ';' });
            // CARGO lines hold quantity at index 1 and item id at index 2. MODULE and PMODULE hold
            // the id at index 2, and DRONE at index 1. Each module or drone adds a quantity of 1.
            if (item_data[0] == "CARGO")
            {
                addToStorageInventory(int.Parse(item_data[2]), int.Parse(item_data[1]));
            }
            if (item_data[0] == "MODULE")
            {
                addToStorageInventory(int.Parse(item_data[2]), 1);
            }
            if (item_data[0] == "PMODULE")
            {
                addToStorageInventory(int.Parse(item_data[2]), 1);
            }
            if (item_data[0] == "DRONE")
            {
                addToStorageInventory(int.Parse(item_data[1]), 1);
            }
            // For the four life-support keys, the number at index 1 is passed as
            // addToStorageInventory's item_id, with quantity 1. This happens only when that number
            // is above zero.
            if (item_data[0] == "SHIP_ls_food" || item_data[0] == "SHIP_ls_water" || item_data[0] == "SHIP_ls_thermal" || item_data[0] == "SHIP_ls_waste")
            {
                tmp_lifesupport_qty = int.Parse(item_data[1]);
                if (tmp_lifesupport_qty > 0)
                {
                    addToStorageInventory(tmp_lifesupport_qty, 1);
                }
            }
        }

        // The files are deleted only after their contents have been read into storage above.
        File.Delete(tmp_path_source + ".txt");
        File.Delete(tmp_path_source + ".png");

        //update player_data.txt
        string player_data_path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_data.txt";
        string[] player_data_read = File.ReadAllLines(player_data_path);
        string player_data_result = "";
        foreach (string tok in player_data_read)
        {
            string[] item_data = tok.Split(new char[] { ';' });
            // Keeps every line except SHIP lines whose second field equals the ship's relative
            // path. Every matching line is removed, not just the first.
            if (!(item_data[0] == "SHIP" && item_data[1] == tmp_path_destination))
            {
                player_data_result = player_data_result + tok + "\n";
            }


        }
        File.WriteAllText(player_data_path, player_data_result);

        // Makes the storage button visible, since the ship's items have just been placed in
        // storage.
        if (GameObject.Find("panel_STATION").GetComponent<PANEL_station>().btn_storage.activeSelf == false)
        {
            GameObject.Find("panel_STATION").GetComponent<PANEL_station>().btn_storage.SetActive(true);
        }

        GameObject tmp_obj = GameObject.Find("hangar_box");
        if (tmp_obj != null)
        {
            tmp_obj.SetActive(true);
        }

        this.gameObject.SetActive(false);
        PANEL_hangar.GetComponent<PANEL_hangar>().loadDockFromStation();



        GameObject tmp_MSG = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
        tmp_MSG.SetActive(true);
        tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "The " + SHIP_name + " has been sold.";
        tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Thank you, " + SHIP_price + " credits have been deposited into your account. The ship has been removed from the STATION DOCK, and any items found on the ship have been placed in STORAGE. Thank you for your business, please come again.";
        tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "sell_ship.png";
        tmp_MSG.GetComponent<PANEL_msgbox>().updateMsg();

        PANEL_hangar.GetComponent<PANEL_hangar>().updateHangarLog("SELL", SHIP_name, SHIP_price, GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text + " in " + GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_sector.text);
        this.gameObject.SetActive(false);
        PANEL_storage.GetComponent<PANEL_storage>().updateStorage();

    }

    public void cancelShipSell()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        PANEL_hangar.GetComponent<PANEL_hangar>().hangar_mouseover_box.SetActive(false);
        PANEL_hangar.GetComponent<PANEL_hangar>().hangar_log_box.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds to the first stackable entry with the same DBid, e.g. stackable id 7 with quantity 10
    /// plus (7, 5) becomes 15. The break stops after one match, so a duplicate entry is never
    /// credited twice.
    /// </summary>
    public void addToStorageInventory(int item_id, int item_qty)
    {
        bool item_added_to_stack = false;
        foreach (DATABASE_ITEM tok in PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory)
        {
            if (item_id == tok.DBid && tok.DBis_stackable == true)
            {
                item_added_to_stack = true;
                tok.DBqty = tok.DBqty + item_qty;
                break;
            }
        }

        // Non-stackable items, and ids not yet in storage, get a new DATABASE_ITEM built from the
        // database record's raw data with the given quantity.
        if (!item_added_to_stack)
        {
            PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata, item_qty, 0f, ""));
        }
    }
}
