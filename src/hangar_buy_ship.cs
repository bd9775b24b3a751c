/*
 * Buys a catalogue ship. confirmShipPurchase checks credits, copies the ship's .txt and .png from
 * MOD/ships into the save's ships folder under a name with a random five-digit suffix, rewrites
 * the copy's stat lines from the list_hangar_script on list_ship_item, and inserts a SHIP entry
 * into player_data.txt. It then shows a message box, adds a hangar log entry and, after 0.25 s via
 * Invoke, asks PANEL_hangar to reload the dock. When credits are short, only a sound and a message
 * box result. cancelShipPurchase closes the purchase and mouse-over boxes and shows the log box
 * again.
 */
using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI;

public class hangar_buy_ship : MonoBehaviour
{
    public string SHIP_name;
    public string SHIP_price;
    public Text var_price;
    public Text confirm_text;
    public string SHIP_filename;
    /// <summary>
    /// Overwritten on every purchase with the catalogue name plus the random suffix. It names both
    /// copied files and the SHIP_filename line inside the copy.
    /// </summary>
    public string SHIP_filename_short;
    /// <summary>
    /// The numeric price used for the credit check and the deduction. SHIP_price is only the text
    /// shown in messages and the log.
    /// </summary>
    public float SHIP_price_float;
    public GameObject PANEL_hangar;
    public GameObject list_ship_item;
    public Image MAIN_image_btn_1;
    public Image MAIN_image_btn_2;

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

    public void confirmShipPurchase()
    {
        // Uses >=, so an exact balance is enough, e.g. 5000 credits buys a 5000 ship and leaves 0.
        if (GlobalVars.PLAYER_credits >= SHIP_price_float)
        {
            // PLAY PURCHASE SOUND
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);

            // Both sources and the destination folder sit under Application.dataPath, and the
            // destination is scoped to the current save folder.
            string tmp_path_source1 = Application.dataPath + "/MOD/ships/" + SHIP_filename + ".txt";
            string tmp_path_source2 = Application.dataPath + "/MOD/ships/" + SHIP_filename + ".png";
            string tmp_path_destination = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/";

            //MAKE UNIQUE,  ADD RANDOM NUMBER TO FILENAME

            SHIP_filename_short = SHIP_filename + UnityEngine.Random.Range(10000, 99999).ToString();

            // If the random name is already taken, the whole block is skipped: no credits are
            // deducted, no files are written and no message is shown.
            if (!File.Exists(tmp_path_destination + SHIP_filename_short + ".txt"))
            {
                GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits - SHIP_price_float;
                // File.Copy without the overwrite flag throws if the destination exists, so the
                // existence check above guards the .txt name.
                File.Copy(tmp_path_source1, tmp_path_destination + SHIP_filename_short + ".txt");
                File.Copy(tmp_path_source2, tmp_path_destination + SHIP_filename_short + ".png");

                string result = "";
                string player_data_path = "";
                
                string tmp_file_path = tmp_path_destination + SHIP_filename_short + ".txt";
                // Each line of the copied file is "key;value". Known stat keys are rebuilt from
                // list_hangar_script, so the saved ship carries that script's values rather than
                // the catalogue file's.
                string[] ships_data_read = File.ReadAllLines(tmp_file_path);
                string line = "";
                foreach (string tok in ships_data_read)
                {
                    line = tok;
                    // Split always returns at least one element, so item_data[0] is valid even for
                    // an empty line.
                    string[] item_data = line.Split(new char[] { ';' });
                    
                    if (item_data[0] == "SHIP_base_scan_max_targets")
                    {
                        result = result + "SHIP_base_scan_max_targets" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_scan_max_targets.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_recharge")
                    {
                        result = result + "SHIP_base_recharge" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_recharge.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_cargo")
                    {
                        result = result + "SHIP_base_cargo" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_cargo.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_thrust")
                    {
                        result = result + "SHIP_base_thrust" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_thrust.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_scan_speed")
                    {
                        result = result + "SHIP_base_scan_speed" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_scan_speed.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_drones")
                    {
                        result = result + "SHIP_base_drones" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_drones.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_energy")
                    {
                        result = result + "SHIP_base_energy" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_energy.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_mass")
                    {
                        result = result + "SHIP_base_mass" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_mass.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_passive_slots")
                    {
                        result = result + "SHIP_passive_slots" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_passive_slots.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_shield")
                    {
                        result = result + "SHIP_base_shield" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_shield.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_base_armor")
                    {
                        result = result + "SHIP_base_armor" + ";" + list_ship_item.GetComponent<list_hangar_script>().HSHIP_base_armor.ToString() + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_filename")
                    {
                        // Points the copy at its own unique name, matching the .txt/.png pair
                        // written above.
                        result = result + "SHIP_filename" + ";" + SHIP_filename_short + "\r\n";
                    }
                    else if (item_data[0] == "SHIP_owner")
                    {
                        // Every bought ship starts with owner "new".
                        result = result + "SHIP_owner" + ";" + "new" + "\r\n";
                    }
                    else
                    {
                        // Unrecognised lines are kept verbatim. This file is rejoined with "\r\n",
                        // while player_data.txt below uses "\n".
                        result = result + line + "\r\n";
                    }
                }

                File.WriteAllText(tmp_file_path, result);

                player_data_path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_data.txt";
                string[] player_data_read = File.ReadAllLines(player_data_path);
                string player_data_result = "";
                line = "";
                // Ensures the new entry is inserted exactly once, directly before the first
                // existing SHIP line. If the file has no SHIP line, no entry is added.
                bool first_ship_tag = false;
                foreach (string tok in player_data_read)
                {
                    line = tok;
                    string[] item_data = line.Split(new char[] { ';' });
                    if (item_data[0] == "SHIP" && first_ship_tag == false)
                    {
                        first_ship_tag = true;
                        // The stored path is relative to Application.dataPath, e.g.
                        // "SHIP;/MOD/saves/<folder>/ships/<name>12345.txt". hangar_sell_ship
                        // matches this exact string to remove the entry.
                        player_data_result = player_data_result + "SHIP" + ";" + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + SHIP_filename_short + ".txt";
                        // Two literal "False" fields follow, then the current station filename and
                        // sector, then three "0.0" fields.
                        player_data_result = player_data_result + ";" + "False" + ";" + "False" + ";" + GlobalVars.PLAYER_STATION_filename + ";" + GlobalVars.PLAYER_sector;
                        player_data_result = player_data_result + ";" + "0.0" + ";" + "0.0" + ";" + "0.0" + "\n";
                    }
                    // Every original line, including the first SHIP line, is written after any
                    // inserted entry, so nothing is dropped.
                    player_data_result = player_data_result + tok + "\n";
                }
                
                File.WriteAllText(player_data_path, player_data_result);


                GameObject tmp_obj = GameObject.Find("hangar_box");
                if (tmp_obj != null)
                {
                    tmp_obj.SetActive(true);
                }

                GameObject tmp_MSG = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                tmp_MSG.SetActive(true);
                tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "You have purchased a " + SHIP_name;
                tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have purchased a new " + SHIP_name + " for " + SHIP_price + " credits. Your new ship has been delivered to the station ship hangar. Thank you for your business, please come again.";
                tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "new_ship.png";
                tmp_MSG.GetComponent<PANEL_msgbox>().updateMsg();

                
                // The log location reads "<station name> in <sector>", taken from the texts on
                // panel_STATION.
                PANEL_hangar.GetComponent<PANEL_hangar>().updateHangarLog("BUY", SHIP_name, SHIP_price, GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text + " in " + GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_sector.text);
                // The name string must match delayLoadDockFromStation exactly, because Invoke
                // looks the method up by name.
                Invoke("delayLoadDockFromStation", 0.25f);
            }


        }
        else
        {
            // Reached only when credits are below the price. Nothing is copied or deducted.
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);

            // OPEN CONFIRM PURCHASE BOX
            GameObject tmp_MSG = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
            tmp_MSG.SetActive(true);
            tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not Enough Credits for this Transaction";
            tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently to not have the required credits to perform this transaction. Come back when you do!";
            tmp_MSG.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
            tmp_MSG.GetComponent<PANEL_msgbox>().updateMsg();
        }
    }
    /// <summary>
    /// Called by the delayed Invoke in confirmShipPurchase. Renaming it breaks that call silently.
    /// </summary>
    public void delayLoadDockFromStation()
    {
        PANEL_hangar.GetComponent<PANEL_hangar>().loadDockFromStation();
    }

    /// <summary>
    /// Hides the purchase and mouse-over boxes on PANEL_hangar and shows the log box in their
    /// place.
    /// </summary>
    public void cancelShipPurchase()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        PANEL_hangar.GetComponent<PANEL_hangar>().hangar_mouseover_box.SetActive(false);
        PANEL_hangar.GetComponent<PANEL_hangar>().hangar_buy_ship.SetActive(false);
        PANEL_hangar.GetComponent<PANEL_hangar>().hangar_log_box.SetActive(true);
    }
}
