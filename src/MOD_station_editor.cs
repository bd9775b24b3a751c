/*
 * Edits station definition text files in place through a Unity UI. Start loads the item and skill
 * databases into arrays indexed by id, then lists the station files of the mod folder or of a save
 * folder. loadStationFile fills the input fields, toggles and four scroll lists from one file and
 * stores its name in STATION_loaded_filename, which every save, add, edit-save and delete method
 * reads. Each successful change reads the whole file again, rebuilds it line by line with "\r\n"
 * endings, writes it back and calls loadStationFile, so the UI and the stored raw lines match the
 * file. List entries are found again in the file by their exact line text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = System.Random;

public class MOD_station_editor : MonoBehaviour
{
    /// <summary>
    /// Detail editor panel. It is hidden in Start and on every folder change, and shown only once
    /// loadStationFile has filled it from a file.
    /// </summary>
    public GameObject DETAILS_box;
    
    /// <summary>
    /// Prefab cloned once per station file; its station_list_item component receives the bare file
    /// name and the station's display name.
    /// </summary>
    public GameObject STATIONS_file_list_item;
    public GameObject STATIONS_file_scrollbox;
    /// <summary>
    /// Prefab cloned for each listed ITEM, SKILL, SHIP and MERC line; its station_box_item keeps a
    /// type tag and the untouched line text so that entry can be located in the file again.
    /// </summary>
    public GameObject STATIONS_box_item;
    public GameObject STATIONS_market_scrollbox;
    public GameObject STATIONS_university_scrollbox;
    public GameObject STATIONS_hangar_scrollbox;
    public GameObject STATIONS_mercs_scrollbox;

    /// <summary>
    /// Bare file name, relative to STATIONS_folder, of the station shown in the details; every read
    /// and write below combines the two into the full path.
    /// </summary>
    public string STATION_loaded_filename;
    public InputField STATION_id;
    public InputField STATION_name;
    public InputField STATION_type;
    public InputField STATION_owner;
    public InputField STATION_faction;
    public InputField STATION_material;
    public InputField STATION_color;
    public InputField STATION_image;
    public InputField STATION_level;
    public InputField STATION_filename;
    public InputField STATION_maxhp;
    public InputField STATION_dockfee;
    public InputField STATION_lease;
    public InputField STATION_exterior_seed;
    public InputField STATION_interior_seed;
    public Toggle STATION_lounge;
    public Toggle STATION_market;
    public Toggle STATION_refinery;
    public Toggle STATION_garage;
    public Toggle STATION_university;
    public Toggle STATION_hangar;
    public Toggle STATION_storage;
    public Toggle STATION_fabricator;
    public Toggle STATION_contracts;
    public Toggle STATION_admin;

    public GameObject EDIT_market_box;
    public Text EDIT_market_name;
    /// <summary>
    /// Exact text of the market line being edited, set by editMarketItem; saveMarketChanges and
    /// deleteMarketItem act on every file line equal to it.
    /// </summary>
    public string EDIT_market_rawdata;
    public InputField EDIT_market_id;
    public InputField EDIT_market_qty;
    public InputField EDIT_market_pricemod;
    
    public GameObject NEW_market_box;
    public Text NEW_market_name;
    public string NEW_market_rawdata;
    public InputField NEW_market_id;
    public InputField NEW_market_qty;
    public InputField NEW_market_pricemod;

    public GameObject EDIT_skill_box;
    public Text EDIT_skill_name;
    /// <summary>
    /// Exact text of the skill line being edited, set by editUniversityItem and matched line by
    /// line on save and delete.
    /// </summary>
    public string EDIT_skill_rawdata;
    public InputField EDIT_skill_id;
    public InputField EDIT_skill_pricemod;

    public GameObject NEW_skill_box;
    public Text NEW_skill_name;
    public string NEW_skill_rawdata;
    public InputField NEW_skill_id;
    public InputField NEW_skill_pricemod;

    public GameObject EDIT_hangar_box;
    public Text EDIT_hangar_name;
    /// <summary>
    /// Exact text of the ship line being edited, set by editHangarItem and matched line by line on
    /// save and delete.
    /// </summary>
    public string EDIT_hangar_rawdata;
    public InputField EDIT_hangar_filename;
    public InputField EDIT_hangar_pricemod;

    public GameObject NEW_hangar_box;
    public Text NEW_hangar_name;
    public InputField NEW_hangar_filename;
    public InputField NEW_hangar_pricemod;

    public GameObject EDIT_merc_box;
    public Text EDIT_merc_name;
    /// <summary>
    /// Exact text of the merc line being edited, set by editMercItem and matched line by line on
    /// save and delete.
    /// </summary>
    public string EDIT_merc_rawdata;
    public InputField EDIT_merc_lvl;
    public InputField EDIT_merc_filename;
    public InputField EDIT_merc_pricemod;
    
    public GameObject NEW_merc_box;
    public Text NEW_merc_name;
    public string NEW_merc_rawdata;
    public InputField NEW_merc_lvl;
    public InputField NEW_merc_filename;
    public InputField NEW_merc_pricemod;

    public GameObject STATIONS_folder_box;
    public GameObject STATIONS_folder_item;
    public Text STATIONS_folder_display;

    /// <summary>
    /// Indexed directly by item id, so any id read from the database or typed into the editor must
    /// lie in 0–4999 or the lookup throws; a null slot means no such item exists.
    /// </summary>
    public MARKET_ITEM[] DBITEMS = new MARKET_ITEM[5000];
    /// <summary>
    /// Same scheme for skills, so skill ids must lie in 0–1999.
    /// </summary>
    public UNIVERITY_SKILL[] DBSKILLS = new UNIVERITY_SKILL[2000];

    public List<string> STATION_hangar_inventory = new List<string>();
    public List<string> STATION_merc_inventory = new List<string>();

    /// <summary>
    /// Folder, ending in a slash, that station file names are resolved against;
    /// loadStationsFilesList overwrites this starting value before any station file is read.
    /// </summary>
    public string STATIONS_folder = "/MOD/stations/";

    // Start is called before the first frame update
    void Start()
    {
        DETAILS_box.SetActive(false);
        
        // The database must exist under MOD/items; a missing file throws here and the rest of
        // Start, including the file list, does not run.
        string[] items_data = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/items/items_database.txt");
        foreach (string item in items_data)
        {
            // Tabs are stripped before splitting, so indented database lines still match their
            // record keyword.
            string itemdata = item.Replace("\t", "");
            string[] parse = itemdata.Split(';');
            // ITEM, MODULE and PMODULE records share one id space, so a later line with the same
            // id replaces an earlier one; only DBname of these entries is read in this class.
            if (parse[0] == "ITEM" || parse[0] == "MODULE" || parse[0] == "PMODULE")
            {
                // A non-numeric id makes int.Parse throw, and an id past 4999 throws on the array
                // store.
                int id = int.Parse(parse[1]);
                DBITEMS[id] = new MARKET_ITEM(itemdata, 0, 0);
            }
        }
        
        string[] skills_data = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/skills/skills_database.txt");
        foreach (string item in skills_data)
        {
            string itemdata = item.Replace("\t", "");
            string[] parse = itemdata.Split(';');
            // Only SKILL records are kept; SKILLname is the one field this class reads from them.
            if (parse[0] == "SKILL")
            {
                int id = int.Parse(parse[1]);
                DBSKILLS[id] = new UNIVERITY_SKILL(itemdata, 0);
            }
        }
        
        // Starts on the mod's own stations folder.
        loadStationsFilesList("ROOTMOD");
    }
    
    /// <summary>
    /// Takes "ROOTMOD" or a save folder path and rebuilds the folder buttons and the file list from
    /// disk on every call.
    /// </summary>
    public void loadStationsFilesList(string tmp_path)
    {
        // ROOTMOD is a sentinel rather than a path; any other value is treated as a directory and
        // gets "/stations/" appended, e.g. ".../MOD/saves/slot1" becomes
        // ".../MOD/saves/slot1/stations/".
        if (tmp_path == "ROOTMOD")
        {
            STATIONS_folder = Application.dataPath + "/MOD/stations/";
        }
        else
        {
            STATIONS_folder = tmp_path + "/stations/";
        }

        // The loaded station belongs to the previous folder, so its details are hidden until a
        // file from this folder is picked.
        DETAILS_box.SetActive(false);

        // Destroy takes effect at the end of the frame, so removing children while iterating the
        // transform does not disturb the loop.
        foreach (Transform t in STATIONS_folder_box.transform)
        {
            GameObject.Destroy(t.gameObject);
        }
        
        // The ROOT button always comes first, followed by one button per subfolder of MOD/saves.
        GameObject root_folder = Instantiate(STATIONS_folder_item);
        root_folder.transform.SetParent(STATIONS_folder_box.transform, false);
        root_folder.transform.Find("var_folder_name").gameObject.GetComponent<Text>().text = "ROOT";
        root_folder.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            loadStationsFilesList("ROOTMOD");
        });

        // Subfolders are offered without checking for a stations folder inside them; picking one
        // without it makes DirectoryInfo.GetFiles throw further down.
        string[] dirs = Directory.GetDirectories(Application.dataPath + "/MOD/saves/");
        foreach (string folder in dirs)
        {
            // The searched path ends in '/', so the last '/'-separated piece of each result is the
            // folder's own name.
            string[] folder_parse = folder.Split('/');
            string folder_name = folder_parse[folder_parse.Length-1];

            GameObject save_folder = Instantiate(STATIONS_folder_item);
            save_folder.transform.SetParent(STATIONS_folder_box.transform, false);
            save_folder.transform.Find("var_folder_name").gameObject.GetComponent<Text>().text = folder_name;
            // The foreach variable is fresh on each iteration, so each button's delegate captures
            // its own folder path.
            save_folder.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                loadStationsFilesList(folder);
            });
        }
        
        STATIONS_folder_display.text = STATIONS_folder;

        foreach (Transform t in STATIONS_file_scrollbox.transform)
        {
            GameObject.Destroy(t.gameObject);
        }

        DirectoryInfo info = new DirectoryInfo(STATIONS_folder);
        // Only .txt files are listed, and each is read in full just to find its display name.
        FileInfo[] modfiles = info.GetFiles("*.txt");
        foreach (FileInfo file in modfiles)
        {
            string filename = Path.GetFileName(file.Name);
            string stationname = "none";
            string[] hulldata = System.IO.File.ReadAllLines(STATIONS_folder + filename);
            // The first line of the form STATION;name;value supplies the name; files without such
            // a line show "none". Unlike Start, tabs are not stripped here.
            foreach (string dat in hulldata)
            {
                string[] parse = dat.Split(';');
                if (parse[0] == "STATION" && parse[1] == "name")
                {
                    stationname = parse[2];
                    break;
                }
            }
            
            GameObject list_item = Instantiate(STATIONS_file_list_item);
            list_item.transform.SetParent(STATIONS_file_scrollbox.transform, false);
            // The bare file name is the form loadStationFile expects, since it prefixes
            // STATIONS_folder itself.
            list_item.GetComponent<station_list_item>().station_filename.text = filename;
            list_item.GetComponent<station_list_item>().station_name.text = stationname;
        }
    }

    /// <summary>
    /// Shows one station: records the file name for later saves, clears the four lists, then walks
    /// the file's lines in order to fill fields, toggles and lists.
    /// </summary>
    public void loadStationFile(string filename)
    {
        STATION_loaded_filename = filename;
        
        DETAILS_box.SetActive(true);

        // Old entries are removed first, so reloading after a save does not duplicate them.
        foreach (Transform t in STATIONS_market_scrollbox.transform)
        {
            GameObject.Destroy(t.gameObject);
        }
        
        foreach (Transform t in STATIONS_university_scrollbox.transform)
        {
            GameObject.Destroy(t.gameObject);
        }

        foreach (Transform t in STATIONS_hangar_scrollbox.transform)
        {
            GameObject.Destroy(t.gameObject);
        }

        foreach (Transform t in STATIONS_mercs_scrollbox.transform)
        {
            GameObject.Destroy(t.gameObject);
        }


        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + filename);
        foreach (string item in station_data)
        {
            // Lines are split as read, without stripping tabs, so a record keyword must start the
            // line; blank and unknown lines fall through every branch.
            string[] parse = item.Split(';');

            // A repeated key overwrites the field, so the last line wins; a key absent from the
            // file leaves whatever text the field held from the previous station.
            if (parse[0] == "STATION")
            {
                if (parse[1] == "id")
                {
                    STATION_id.text = parse[2];
                }

                if (parse[1] == "name")
                {
                    STATION_name.text = parse[2];
                }

                if (parse[1] == "type")
                {
                    STATION_type.text = parse[2];
                }
                
                if (parse[1] == "owner")
                {
                    STATION_owner.text = parse[2];
                }
                
                if (parse[1] == "faction")
                {
                    STATION_faction.text = parse[2];
                }
                
                if (parse[1] == "material")
                {
                    STATION_material.text = parse[2];
                }
                
                if (parse[1] == "color")
                {
                    STATION_color.text = parse[2];
                }
                
                if (parse[1] == "level")
                {
                    STATION_level.text = parse[2];
                }
                
                // The icon key fills the field named STATION_image.
                if (parse[1] == "icon")
                {
                    STATION_image.text = parse[2];
                }
                
                
                
                if (parse[1] == "filename")
                {
                    STATION_filename.text = parse[2];
                }

                if (parse[1] == "max_hp")
                {
                    STATION_maxhp.text = parse[2];
                }

                if (parse[1] == "dockfee")
                {
                    STATION_dockfee.text = parse[2];
                }

                if (parse[1] == "lease")
                {
                    STATION_lease.text = parse[2];
                }
                
                // The key "seed" feeds the exterior seed field.
                if (parse[1] == "seed")
                {
                    STATION_exterior_seed.text = parse[2];
                }
                
                if (parse[1] == "interior_seed")
                {
                    STATION_interior_seed.text = parse[2];
                }
            }

            if (parse[0] == "SERVICES")
            {
                if (parse[1] == "lounge")
                {
                    // Boolean.Parse accepts True or False in any letter case and throws on
                    // anything else; a line with no third field throws on the index.
                    STATION_lounge.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "market")
                {
                    STATION_market.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "refinery")
                {
                    STATION_refinery.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "garage")
                {
                    STATION_garage.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "university")
                {
                    STATION_university.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "hangar")
                {
                    STATION_hangar.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "storage")
                {
                    STATION_storage.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "fabricator")
                {
                    STATION_fabricator.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "contracts")
                {
                    STATION_contracts.isOn = Boolean.Parse(parse[2]);
                }
                
                if (parse[1] == "admin")
                {
                    STATION_admin.isOn = Boolean.Parse(parse[2]);
                }
            }

            if (parse[0] == "ITEM")
            {
                // Market lines appear only when the id exists in DBITEMS; other ITEM lines stay in
                // the file but get no list entry, so they cannot be reached by the edit methods.
                if (DBITEMS[int.Parse(parse[1])] != null)
                {
                    GameObject item_entry = Instantiate(STATIONS_box_item);
                    item_entry.transform.SetParent(STATIONS_market_scrollbox.transform, false);
                    item_entry.GetComponent<station_box_item>().item_type = "MARKET";
                    // The unchanged line is kept so the edit methods can find it again by exact
                    // comparison.
                    item_entry.GetComponent<station_box_item>().item_rawdata = item;
                    item_entry.GetComponent<station_box_item>().item_name.text = DBITEMS[int.Parse(parse[1])].DBname;
                    // The third field is shown as the number, e.g. ITEM;42;10;1.2 shows 10.
                    item_entry.GetComponent<station_box_item>().item_int.text = parse[2];
                }
            }
            
            if (parse[0] == "SKILL")
            {
                // Skills are filtered the same way against DBSKILLS and show no number.
                if (DBSKILLS[int.Parse(parse[1])] != null)
                {
                    GameObject item_entry = Instantiate(STATIONS_box_item);
                    item_entry.transform.SetParent(STATIONS_university_scrollbox.transform, false);
                    item_entry.GetComponent<station_box_item>().item_type = "UNIVERSITY";
                    item_entry.GetComponent<station_box_item>().item_rawdata = item;
                    item_entry.GetComponent<station_box_item>().item_name.text = DBSKILLS[int.Parse(parse[1])].SKILLname;
                    item_entry.GetComponent<station_box_item>().item_int.text = "";
                }
            }

            // Ship and merc lines are not checked against any database; the fourth field, a file
            // name, is shown as the entry's name, so these lines need at least four fields.
            if (parse[0] == "SHIP")
            {
                GameObject item_entry = Instantiate(STATIONS_box_item);
                item_entry.transform.SetParent(STATIONS_hangar_scrollbox.transform, false);
                item_entry.GetComponent<station_box_item>().item_type = "HANGAR";
                item_entry.GetComponent<station_box_item>().item_rawdata = item;
                item_entry.GetComponent<station_box_item>().item_name.text = parse[3];
                item_entry.GetComponent<station_box_item>().item_int.text = "";
            }
            
            if (parse[0] == "MERC")
            {
                GameObject item_entry = Instantiate(STATIONS_box_item);
                item_entry.transform.SetParent(STATIONS_mercs_scrollbox.transform, false);
                item_entry.GetComponent<station_box_item>().item_type = "MERC";
                item_entry.GetComponent<station_box_item>().item_rawdata = item;
                item_entry.GetComponent<station_box_item>().item_name.text = parse[3];
                // For mercs the second field, the level written by the merc editors, is shown as
                // the number.
                item_entry.GetComponent<station_box_item>().item_int.text = parse[1];
            }
        }
    }

    /// <summary>
    /// Writes the header back: each STATION or SERVICES line whose key is handled below gets the
    /// current field or toggle value, and every other line is copied unchanged, so list entries and
    /// section markers survive.
    /// </summary>
    public void saveStationData()
    {
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            string[] parse = item.Split(';');

            // Keys are only updated, never added, so a key missing from the file is not written
            // even if its field has text. A STATION or SERVICES line with a key not handled here
            // is not written back, so a new key needs a branch here as well as in loadStationFile.
            if (parse[0] == "STATION")
            {
                if (parse[1] == "id")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_id.text + "\r\n";
                }

                if (parse[1] == "name")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_name.text + "\r\n";
                }

                if (parse[1] == "type")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_type.text + "\r\n";
                }
                
                if (parse[1] == "owner")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_owner.text + "\r\n";
                }
                
                if (parse[1] == "faction")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_faction.text + "\r\n";
                }
                
                if (parse[1] == "material")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_material.text + "\r\n";
                }
                
                if (parse[1] == "color")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_color.text + "\r\n";
                }
                
                if (parse[1] == "level")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_level.text + "\r\n";
                }
                
                if (parse[1] == "icon")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_image.text + "\r\n";
                }
                
                
                
                if (parse[1] == "filename")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_filename.text + "\r\n";
                }

                if (parse[1] == "max_hp")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_maxhp.text + "\r\n";
                }

                if (parse[1] == "dockfee")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_dockfee.text + "\r\n";
                }

                if (parse[1] == "lease")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_lease.text + "\r\n";
                }
                
                if (parse[1] == "seed")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_exterior_seed.text + "\r\n";
                }
                
                if (parse[1] == "interior_seed")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_interior_seed.text + "\r\n";
                }
            }
            else if (parse[0] == "SERVICES")
            {
                if (parse[1] == "lounge")
                {
                    // bool.ToString gives True or False, which Boolean.Parse in loadStationFile
                    // reads back.
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_lounge.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "market")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_market.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "refinery")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" +
                                    STATION_refinery.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "garage")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_garage.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "university")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" +
                                    STATION_university.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "hangar")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_hangar.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "storage")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_storage.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "fabricator")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" +
                                    STATION_fabricator.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "contracts")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" +
                                    STATION_contracts.isOn.ToString() +
                                    "\r\n";
                }

                if (parse[1] == "admin")
                {
                    new_file_data = new_file_data + parse[0] + ";" + parse[1] + ";" + STATION_admin.isOn.ToString() +
                                    "\r\n";
                }
            }
            else
            {
                // Other lines, including empty ones, are copied with a "\r\n" ending; ReadAllLines
                // returns no empty entry for the final line break, so repeated saves do not grow
                // the file.
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        // Reloading rebuilds the lists so their stored raw lines match what was just written.
        loadStationFile(STATION_loaded_filename);
    }

    /// <summary>
    /// Adds a market line built from the NEW_market fields directly after the &lt;MARKET&gt; marker
    /// line, so new entries appear at the top of that section.
    /// </summary>
    public void saveNewMarketItem()
    {
        // Non-numeric text makes int.Parse throw, and an id outside 0–4999 throws on the array
        // lookup, before any check or file access.
        int item_id = int.Parse(NEW_market_id.text);

        string entry_data = "";
        
        // An unknown id keeps the box open with a message in the name label and leaves the file
        // untouched.
        if (DBITEMS[item_id] != null)
        {
            // Fields are joined as typed, e.g. id 42, qty 10, pricemod 1.2 give ITEM;42;10;1.2;
            // quantity and pricemod are not validated.
            entry_data = "ITEM;" + NEW_market_id.text + ";" + NEW_market_qty.text + ";" + NEW_market_pricemod.text;

            NEW_market_box.SetActive(false);
        }
        else
        {
            NEW_market_name.text = "Invalid Item ID #";
            return;
        }
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            // The marker must match a whole line exactly; with no marker the file is rewritten
            // unchanged, and with two markers the entry is inserted after each one.
            if (item == "<MARKET>")
            {
                new_file_data = new_file_data + "<MARKET>\r\n" + entry_data + "\r\n";
            }
            else
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }

    /// <summary>
    /// Opens the market editor for one raw ITEM line of at least four fields; the id is present in
    /// DBITEMS because loadStationFile lists only such lines.
    /// </summary>
    public void editMarketItem(string rawdata)
    {
        string[] parse = rawdata.Split(';');
        
        EDIT_market_box.SetActive(true);

        // Stored as is, since the save and delete methods locate the line by this exact text.
        EDIT_market_rawdata = rawdata;
        
        EDIT_market_id.text = parse[1];
        EDIT_market_qty.text = parse[2];
        EDIT_market_pricemod.text = parse[3];

        EDIT_market_name.text = DBITEMS[int.Parse(parse[1])].DBname;
    }

    /// <summary>
    /// Replaces the stored raw line with one built from the edit fields, after the same id check as
    /// saveNewMarketItem.
    /// </summary>
    public void saveMarketChanges()
    {
        int item_id = int.Parse(EDIT_market_id.text);
        string item_data = "";
        if (DBITEMS[item_id] != null)
        {
            item_data = "ITEM;" + EDIT_market_id.text + ";" + EDIT_market_qty.text + ";" + EDIT_market_pricemod.text;

            EDIT_market_box.SetActive(false);
        }
        else
        {
            EDIT_market_name.text = "Invalid Item ID #";
            return;
        }
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            // Every line equal to the stored text is replaced, so identical duplicate lines change
            // together.
            if (EDIT_market_rawdata == item)
            {
                new_file_data = new_file_data + item_data + "\r\n";
            }
            else
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }

    /// <summary>
    /// Removes every line equal to the stored raw text, so identical duplicates go at once; the
    /// edit fields are not read.
    /// </summary>
    public void deleteMarketItem()
    {
        EDIT_market_box.SetActive(false);
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            // If no line matches any more, the file is rewritten unchanged.
            if (EDIT_market_rawdata != item)
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }
    
    /// <summary>
    /// Skill lines have the form SKILL;id;pricemod, so the price sits in the third field rather
    /// than the fourth as for items.
    /// </summary>
    public void editUniversityItem(string rawdata)
    {
        string[] parse = rawdata.Split(';');
        
        EDIT_skill_box.SetActive(true);

        EDIT_skill_rawdata = rawdata;
        
        EDIT_skill_id.text = parse[1];
        EDIT_skill_pricemod.text = parse[2];

        EDIT_skill_name.text = DBSKILLS[int.Parse(parse[1])].SKILLname;
    }

    /// <summary>
    /// Same flow as saveMarketChanges, checked against DBSKILLS with ids 0–1999.
    /// </summary>
    public void saveUniversityChanges()
    {
        int item_id = int.Parse(EDIT_skill_id.text);
        string item_data = "";
        if (DBSKILLS[item_id] != null)
        {
            item_data = "SKILL;" + EDIT_skill_id.text + ";" + EDIT_skill_pricemod.text;

            EDIT_skill_box.SetActive(false);
        }
        else
        {
            EDIT_skill_name.text = "Invalid Skill ID #";
            return;
        }
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            if (EDIT_skill_rawdata == item)
            {
                new_file_data = new_file_data + item_data + "\r\n";
            }
            else
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }

    /// <summary>
    /// Same as deleteMarketItem, keyed on EDIT_skill_rawdata.
    /// </summary>
    public void deleteUniversityItem()
    {
        EDIT_skill_box.SetActive(false);
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            if (EDIT_skill_rawdata != item)
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }
    
    /// <summary>
    /// Inserts after each &lt;SKILLS&gt; marker line, mirroring saveNewMarketItem.
    /// </summary>
    public void saveNewUniversityItem()
    {
        int item_id = int.Parse(NEW_skill_id.text);

        string entry_data = "";
        
        if (DBSKILLS[item_id] != null)
        {
            entry_data = "SKILL;" + NEW_skill_id.text + ";" + NEW_skill_pricemod.text;

            NEW_skill_box.SetActive(false);
        }
        else
        {
            NEW_skill_name.text = "Invalid Skill ID #";
            return;
        }
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            if (item == "<SKILLS>")
            {
                new_file_data = new_file_data + "<SKILLS>\r\n" + entry_data + "\r\n";
            }
            else
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }
    
    /// <summary>
    /// Ship lines are SHIP;n;pricemod;filename; the file name serves as both the editable field and
    /// the label.
    /// </summary>
    public void editHangarItem(string rawdata)
    {
        string[] parse = rawdata.Split(';');
        
        EDIT_hangar_box.SetActive(true);

        EDIT_hangar_rawdata = rawdata;

        EDIT_hangar_filename.text = parse[3];
        EDIT_hangar_pricemod.text = parse[2];
        
        EDIT_hangar_name.text = parse[3];
    }

    /// <summary>
    /// The file name must exist under MOD/ships of the game data, not under STATIONS_folder. The
    /// matched line's second field is carried over, e.g. SHIP;3;1.5;a.txt with pricemod 2 becomes
    /// SHIP;3;2;a.txt.
    /// </summary>
    public void saveHangarChanges()
    {
        string sourcefilename = EDIT_hangar_filename.text;
        string tmp_newdata = "";
        
        if (File.Exists(Application.dataPath + "/MOD/ships/" + sourcefilename))
        {
            EDIT_hangar_box.SetActive(false);
        }
        else
        {
            EDIT_hangar_name.text = "Invalid Ship Filename";
            return;
        }
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            string[] parse = item.Split(';');
            
            if (EDIT_hangar_rawdata == item)
            {
                // parse comes from the matched line itself, which is why its second field is kept
                // rather than taken from the editor.
                tmp_newdata = "SHIP;" + parse[1] + ";" + EDIT_hangar_pricemod.text + ";" + EDIT_hangar_filename.text;
                
                new_file_data = new_file_data + tmp_newdata + "\r\n";
            }
            else
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }

    /// <summary>
    /// Same as deleteMarketItem, keyed on EDIT_hangar_rawdata.
    /// </summary>
    public void deleteHangarItem()
    {
        EDIT_hangar_box.SetActive(false);
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            if (EDIT_hangar_rawdata != item)
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }
    
    /// <summary>
    /// New ship lines always get 1 as their second field; the file must exist under MOD/ships, and
    /// the line is inserted after each &lt;HANGAR&gt; marker.
    /// </summary>
    public void saveNewHangarItem()
    {
        string sourcefilename = NEW_hangar_filename.text;
        string item_data = "";
        
        if (File.Exists(Application.dataPath + "/MOD/ships/" + sourcefilename))
        {
            NEW_hangar_box.SetActive(false);
        }
        else
        {
            NEW_hangar_name.text = "Invalid Ship Filename";
            return;
        }
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            if (item == "<HANGAR>")
            {
                item_data = "SHIP;1;" + NEW_hangar_pricemod.text + ";" + NEW_hangar_filename.text;

                new_file_data = new_file_data + "<HANGAR>\r\n" + item_data + "\r\n";
            }
            else
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }
    
    /// <summary>
    /// Merc lines are MERC;level;pricemod;filename; the level comes from the second field, and the
    /// name label is left as it was.
    /// </summary>
    public void editMercItem(string rawdata)
    {
        string[] parse = rawdata.Split(';');
        
        EDIT_merc_box.SetActive(true);

        EDIT_merc_rawdata = rawdata;

        EDIT_merc_filename.text = parse[3];
        EDIT_merc_pricemod.text = parse[2];
        
        EDIT_merc_lvl.text = parse[1];
        
    }

    /// <summary>
    /// Checks the file under MOD/ships_npc rather than MOD/ships; level and pricemod are written as
    /// typed.
    /// </summary>
    public void saveMercChanges()
    {
        string sourcefilename = EDIT_merc_filename.text;
        string item_data = "";
        
        if (File.Exists(Application.dataPath + "/MOD/ships_npc/" + sourcefilename))
        {
            item_data = "MERC;" + EDIT_merc_lvl.text + ";" + EDIT_merc_pricemod.text + ";" + EDIT_merc_filename.text;

            EDIT_merc_box.SetActive(false);
        }
        else
        {
            EDIT_merc_name.text = "Invalid Ship Filename";
            return;
        }
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            if (EDIT_merc_rawdata == item)
            {
                new_file_data = new_file_data + item_data + "\r\n";
            }
            else
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }

    /// <summary>
    /// Same as deleteMarketItem, keyed on EDIT_merc_rawdata.
    /// </summary>
    public void deleteMercItem()
    {
        EDIT_merc_box.SetActive(false);
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            if (EDIT_merc_rawdata != item)
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }
    
    /// <summary>
    /// Builds a new merc line like saveMercChanges and inserts it after each &lt;MERC&gt; marker; a
    /// failed file check leaves the file untouched.
    /// </summary>
    public void saveNewMercItem()
    {
        string sourcefilename = NEW_merc_filename.text;
        string item_data = "";
        
        if (File.Exists(Application.dataPath + "/MOD/ships_npc/" + sourcefilename))
        {
            item_data = "MERC;" + NEW_merc_lvl.text + ";" + NEW_merc_pricemod.text + ";" + NEW_merc_filename.text;

            NEW_merc_box.SetActive(false);
        }
        else
        {
            NEW_merc_name.text = "Invalid Ship Filename";
            return;
        }
        
        string[] station_data = System.IO.File.ReadAllLines(STATIONS_folder + STATION_loaded_filename);
        string new_file_data = "";
        
        foreach (string item in station_data)
        {
            if (item == "<MERC>")
            {
                new_file_data = new_file_data + "<MERC>\r\n" + item_data + "\r\n";
            }
            else
            {
                new_file_data = new_file_data + item + "\r\n";
            }
        }
        
        System.IO.File.WriteAllText(STATIONS_folder + STATION_loaded_filename, new_file_data);

        loadStationFile(STATION_loaded_filename);
    }
}
