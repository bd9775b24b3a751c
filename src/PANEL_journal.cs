/*
 * Drives a journal panel that lists and displays text files from the current save folder: fixed
 * activity logs, station files, other scan categories, editable notes and a keyword search.
 * showMode is the entry point for every category button. It clears the shared item_scrollbox,
 * hides every scroll view and schedules showLogs, showFilesList or showSearch 0.1 seconds later;
 * these fill the list with prefab rows, and each row is given a reference back to this panel. The
 * display methods take a filename, parse semicolon-separated key;value lines, turn bracket tags
 * into rich text and write the result into the panel's Text and InputField components. Fields such
 * as showmode, scanned_filename, edit_note_filename and station_filename carry the current
 * selection between calls, so saving, deleting, list refreshes and GPS targeting act on whatever
 * was displayed last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.IO.Compression;

/// <summary>
/// PANEL_journal: Player journal screen for accessing logs, station data, scanned files, notes and searches.
/// </summary>
public class PANEL_journal : MonoBehaviour
{
    // Main Variables
    public GameObject item_scrollbox;
    /// <summary>
    /// Row prefabs cloned once per list entry: log rows for showLogs, file rows for stations, scans
    /// and notes, and search rows for doSearch. Every clone is parented to item_scrollbox, so
    /// clearing that container clears whichever list is showing.
    /// </summary>
    public GameObject log_list_item;
    public GameObject file_list_item;
    public GameObject search_list_item;
    /// <summary>
    /// Moved onto the position of the pressed category button by showMode, so it marks the active
    /// category.
    /// </summary>
    public GameObject img_highlight;
    public GameObject btnpressed;
    public GameObject btn_logs;
    public GameObject btn_stations;
    public GameObject btn_strutures;
    public GameObject btn_resources;
    public GameObject btn_ships;
    public GameObject btn_misc;
    public GameObject btn_documents;
    public GameObject btn_notes;
    public GameObject btn_search;
    /// <summary>
    /// Only one of these views is meant to be visible at a time: showMode hides all of them, and
    /// the list methods re-enable the one that matches the mode.
    /// </summary>
    public GameObject scrollview_log;
    public GameObject scrollview_station;
    public GameObject scrollview_scans;
    public GameObject scrollview_notes;
    public GameObject scrollview_search;
    /// <summary>
    /// Shown only in NOTES mode, by showFilesList; showMode hides it on every mode change.
    /// </summary>
    public GameObject btn_new_note;
    public GameObject btn_save_note;
    public InputField note_title; 
    public InputField note_body;
    public ScrollRect notesScrollRect;
    /// <summary>
    /// Each entry is "label,filename": showLogs splits on the comma, shows the first part as the
    /// row name and passes the second part on as the file that displayLog reads from the save
    /// folder.
    /// </summary>
    public string[] logfiles = new string[10];
    /// <summary>
    /// Full path of the note that is open, set by displayNotesFile. saveNote and deleteNoteFile act
    /// on it, deleteNoteFile resets it to "", and showFilesList auto-clicks note rows only while it
    /// is "".
    /// </summary>
    public string edit_note_filename;
    /// <summary>
    /// Label that refreshNotesScrollbar rewrites with the current character count of note_body.
    /// </summary>
    public Text var_character_limit;

    // Report and Overview Contents
    public Text text_report;
    /// <summary>
    /// Overview text is filled from the lines before the first section marker or under "&lt;Station
    /// Services&gt;"; text_station_main shows one section at a time, chosen by showStationMode.
    /// </summary>
    public Text text_station_overview;
    public Text text_station_main;
    /// <summary>
    /// Buffers for each section of a station file, filled by displayStationFile and swapped into
    /// text_station_main by showStationMode without rereading the file.
    /// </summary>
    public string var_station_orders;
    public string var_station_market;
    public string var_station_skills;
    public string var_station_ships;
    public string var_station_offices;
    public string var_station_missions;
    public Text text_scan_overview;
    public Text text_note_overview;

    // Variables
    public RawImage scanned_icon;
    /// <summary>
    /// Current fade progress; DoFade raises it from 0 and copies it, clamped to 0..1, into the
    /// CanvasGroup alpha.
    /// </summary>
    public float alpha_fade;
    /// <summary>
    /// Category string passed to showMode (for example "NOTES"). showFilesList branches on it, and
    /// save or delete calls pass it back to showMode to rebuild the same list.
    /// </summary>
    public string showmode;
    /// <summary>
    /// Full path of the scan file shown last, set by displayScannedFile; deleteScanFile deletes
    /// this path.
    /// </summary>
    public string scanned_filename;
    public bool showmode_market;
    /// <summary>
    /// Last station section chosen in showStationMode; Start sets it to "market", the section
    /// displayStationFile shows first.
    /// </summary>
    public string show_station_mode;
    /// <summary>
    /// Bare name of the station file shown last. SetGPSDestination parses the sector id from its
    /// second underscore-separated field and matches it against station objects.
    /// </summary>
    public string station_filename;

    // Search List
    public InputField search_box;
    /// <summary>
    /// doSearch reads only toggle_items and toggle_skills; the search box text must be at least 3
    /// characters long.
    /// </summary>
    public Toggle toggle_all;
    public Toggle toggle_items;
    public Toggle toggle_skills;
    public Toggle toggle_stations;
    public Toggle toggle_scans;
    public Toggle toggle_notes;
    /// <summary>
    /// Receives either the too-short message or the result count from doSearch.
    /// </summary>
    public Text var_results;

    // Color Palettes
    public Image MAIN_image_header;
    /// <summary>
    /// LateUpdate keeps these three images in step with the UI colours in GlobalVars.
    /// </summary>
    public Image MAIN_image_titlebar;
    public Image MAIN_image_background;

    /// <summary>
    /// Fills the first eight logfiles slots; the other two are not set here.
    /// </summary>
    void Start()
    {
        logfiles[0] = "Notifications,log_notifications.txt";
        logfiles[1] = "Market Transaction,log_market.txt";
        logfiles[2] = "Refinery Operation,log_refinery.txt";
        logfiles[3] = "University Training,log_university.txt";
        logfiles[4] = "Fabricator Operation,log_fabricator.txt";
        logfiles[5] = "Mercenary Fleet,log_merc.txt";
        logfiles[6] = "Mission Contract,log_missions.txt";
        logfiles[7] = "Shipyard Log,log_shipyard.txt";
        show_station_mode = "market";
    }

    /// <summary>
    /// Runs every frame after Update, so colour changes made in the options show at once. Each
    /// colour is assigned only when it differs, which avoids redirtying the graphic on frames where
    /// nothing changed.
    /// </summary>
    void LateUpdate()
    {
        // UI Color Refresh
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
            MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
    }

    // ***** LIST SHOW *****

    /// <summary>
    /// showMode: Runs Showing Mode for Buttons
    /// </summary>
    public void showMode(string mode)
    {
        // Stored before the list is built, because showFilesList runs 0.1 seconds later and reads
        // showmode rather than taking a parameter.
        showmode = mode;
        // Fallback button for the highlight when mode matches none of the cases below, so the
        // highlight never moves to a null button.
        GameObject btn = btn_logs;
        // Unity's Destroy only removes these rows at the end of the frame; the delayed Invoke
        // calls below build the new rows after the old ones are gone.
        foreach (Transform child in item_scrollbox.transform)
        {
            Destroy(child.gameObject);
        }
        // Every view is hidden here. LOGS turns its view back on at once, while the file
        // categories rely on showFilesList to show a view only when it listed at least one item.
        scrollview_log.SetActive(false);
        scrollview_station.SetActive(false);
        scrollview_scans.SetActive(false);
        scrollview_notes.SetActive(false);
        btn_new_note.SetActive(false);
        scrollview_search.SetActive(false);

        // Logs
        if (mode == "LOGS")
        {
            btn = btn_logs;
            scrollview_log.SetActive(true);
            // Invoke calls by method name after 0.1 seconds, so a rename of showLogs,
            // showFilesList or showSearch must be matched in these strings.
            Invoke("showLogs", 0.1f);
        }

        // Stations
        if (mode == "STATIONS")
        {
            btn = btn_stations;
            // Stations and the other file categories share showFilesList, which picks its filter
            // from the showmode field set above.
            Invoke("showFilesList", 0.1f);
        }

        // Structures
        if (mode == "STRUCTURES")
        {
            btn = btn_strutures;
            Invoke("showFilesList", 0.1f);
        }

        // Resources
        if (mode == "RESOURCES")
        {
            btn = btn_resources;
            Invoke("showFilesList", 0.1f);
        }

        // Ships
        if (mode == "SHIPS")
        {
            btn = btn_ships;
            Invoke("showFilesList", 0.1f);
        }

        // Misc
        if (mode == "MISC")
        {
            btn = btn_misc;
            Invoke("showFilesList", 0.1f);
        }

        // Documents
        if (mode == "DOCUMENTS")
        {
            btn = btn_documents;
            Invoke("showFilesList", 0.1f);
        }

        // Notes
        if (mode == "NOTES")
        {
            btn = btn_notes;
            Invoke("showFilesList", 0.1f);
        }

        // Search
        if (mode == "SEARCH")
        {
            btn = btn_search;
            Invoke("showSearch", 0.1f);
        }

        // Attach Highlight Image to Button
        img_highlight.transform.position = btn.transform.position;
        // Plays GUI sound 2 on every mode change, including the calls that save, delete and add
        // notes make to rebuild the list.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
    }

    /// <summary>
    /// showLogs: Shows Logs Item List
    /// </summary>
    public void showLogs()
    {
        // One row per logfiles entry. Entries equal to "" are skipped, and once the rows are built
        // the notifications log is shown by default.
        foreach(string item in logfiles)
        {
            // For "Market Transaction,log_market.txt", splitdata[0] is "Market Transaction" (the
            // row label) and splitdata[1] is "log_market.txt" (the file the row refers to).
            string[] splitdata = item.Split(','); 
            if (item != "")
            {   
                GameObject newitem = Instantiate(log_list_item) as GameObject;
                newitem.transform.SetParent(item_scrollbox.transform, false);
                newitem.GetComponent<list_log_item>().logname.text = splitdata[0];
                newitem.GetComponent<list_log_item>().logfile.text = splitdata[1];
                newitem.GetComponent<list_log_item>().panel_journal = this.gameObject;

            }
        }

        // Display Log
        displayLog("log_notifications.txt");
    }

     /// <summary>
    /// showSearch: Shows Search Panel
    /// </summary>
    public void showSearch()
    {
        // The search view is shown before the search runs, so even a too-short keyword leaves the
        // panel visible with its message.
        scrollview_search.SetActive(true);  
        // Runs the search with whatever text is already in search_box; doSearch can also be called
        // again later to refresh the results.
        doSearch();
    }

    /// <summary>
    /// doSearch: Runs Search and Lists Results
    /// </summary>
    public void doSearch()
    {
        // Remove Anything Old in List
        foreach (Transform child in item_scrollbox.transform)
        {
            // Old results are cleared first, so the list is also empty when the keyword is
            // rejected below.
            Destroy(child.gameObject);
        }

        // Get Search Term
        string searchterm = search_box.text;
        // Keywords with fewer than 3 characters return at once: no files are read and the old
        // result count is replaced by the message.
        if (searchterm.Length < 3)
        {
            var_results.text = "Search keyword too small, 3 or more characters are required.";
            return;
        }

        // Search
        string folderPath = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/";
        // Only *.txt files in the journal folder are listed; each one stands for a station the
        // player has on file.
        var dirInfo = new DirectoryInfo(folderPath);
        // One counter is shared by item and skill matches, so the limit of 50 covers both kinds
        // together.
        int resultscount = 0;
        foreach (FileInfo file in dirInfo.GetFiles("*.txt"))
        {
            string filename = Path.GetFileName(file.Name);
            // The extension is dropped and the rest split on underscores: "a_3_station_7.txt"
            // gives ["a","3","station","7"], which has 4 parts with "station" in the third, so it
            // is searched as a station file.
            string[] filenamedata = filename.Split('.')[0].Split('_');



            // Item, Search Stations
            if (toggle_items.isOn && filenamedata.Length == 4 && filenamedata[2] == "station")
            {
                string search_station_name = "";
                string search_station_icon = "";
                string search_sector_name = "";
                string search_sector_filename = "";
                int search_sector_id = 0;
                // Find Station Data
                foreach (STATION_ITEM searchitem in GlobalDatabase.STAITEMS)
                {
                    // The journal file name is looked up among known stations, and only a station
                    // with a market gives item results. The first match wins.
                    if (searchitem != null && searchitem.STATIONfilename == filename && searchitem.STATIONmarket == true)
                    {
                        search_sector_id = searchitem.STATIONsectorid;
                        search_station_name = searchitem.STATIONname;
                        search_station_icon = searchitem.STATIONicon;
                        // The station's sector id indexes SECITEMS directly; the sector's name and
                        // file name are carried into each result row.
                        search_sector_name = GlobalDatabase.SECITEMS[search_sector_id].SECname;
                        search_sector_filename = GlobalDatabase.SECITEMS[search_sector_id].SECfilename;
                        break;
                    }
                }

                // Valid Station Data Found
                if (search_station_name != "")
                {
                    // Item lines are read from the station's file in the stations folder, not from
                    // the journal copy, so the results reflect that file's current contents.
                    string[] searchdata = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + filename);
                    foreach (string searchline in searchdata)
                    {
                        string[] linedata = searchline.Split(';');
                        // Only lines whose first field is ITEM are considered, and checking
                        // resultscount before each line stops new matches at 50.
                        if (linedata[0] == "ITEM" && resultscount < 50)
                        {
                            // The second field is an index into DBITEMS. A non-numeric field makes
                            // int.Parse throw, which ends the search.
                            int searchitemid = int.Parse(linedata[1]);
                            string searchname = GlobalDatabase.DBITEMS[searchitemid].DBname.ToUpper();
                            // Both sides are upper-cased, so the match ignores case: "ore" becomes
                            // "ORE" and matches a name such as "Iron Ore", upper-cased to "IRON
                            // ORE".
                            string searchterm_upper = searchterm.ToUpper();

                            // SEARCH MATCH
                            if (searchname.Contains(searchterm_upper))
                            {
                                resultscount++;
                                // Each match gets its own row, with the original-case name,
                                // "station in sector" as the location and the file and sector
                                // details the row needs when it is used.
                                GameObject newitem = Instantiate(search_list_item) as GameObject;
                                newitem.transform.SetParent(item_scrollbox.transform, false);
                                newitem.GetComponent<list_search_item>().search_type = "Station";
                                newitem.GetComponent<list_search_item>().search_name.text = GlobalDatabase.DBITEMS[searchitemid].DBname;
                                newitem.GetComponent<list_search_item>().search_location.text = search_station_name + " in " + search_sector_name;
                                newitem.GetComponent<list_search_item>().search_filename = filename;
                                newitem.GetComponent<list_search_item>().search_sector_filename = search_sector_filename;
                                newitem.GetComponent<list_search_item>().search_sector_id = search_sector_id;
                                newitem.GetComponent<list_search_item>().loadIcon(GlobalDatabase.DBITEMS[searchitemid].DBimage);
                                newitem.GetComponent<list_search_item>().panel_journal = this.gameObject;
                                newitem.GetComponent<list_search_item>().item_scrollbox = item_scrollbox;
                                newitem.GetComponent<list_search_item>().loadUIcolor();
                            }
                        } // end item search loop
                    }
                }
            }


            // Skill, Search Stations
            if (toggle_skills.isOn && filenamedata.Length == 4 && filenamedata[2] == "station")
            {
                string search_station_name = "";
                string search_station_icon = "";
                string search_sector_name = "";
                int search_sector_id = 0;
                // Find Station Data
                foreach (STATION_ITEM searchitem in GlobalDatabase.STAITEMS)
                {
                    // Skill results come only from stations flagged as having a university, found
                    // with the same filename lookup used for items.
                    if (searchitem != null && searchitem.STATIONfilename == filename && searchitem.STATIONuniversity == true)
                    {
                        search_sector_id = searchitem.STATIONsectorid;
                        search_station_name = searchitem.STATIONname;
                        search_station_icon = searchitem.STATIONicon;
                        search_sector_name = GlobalDatabase.SECITEMS[search_sector_id].SECname;
                        break;
                    }
                }

                // Valid Station Data Found
                if (search_station_name != "")
                {
                    string[] searchdata = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + filename);
                    foreach (string searchline in searchdata)
                    {
                        string[] linedata = searchline.Split(';');
                        // SKILL lines are read from the same station file as items, and the second
                        // field indexes DBSKILLS; the shared cap of 50 still applies.
                        if (linedata[0] == "SKILL"  && resultscount < 50)
                        {
                            int searchskillid = int.Parse(linedata[1]);
                            string searchname = GlobalDatabase.DBSKILLS[searchskillid].SKILLname.ToUpper();
                            string searchterm_upper = searchterm.ToUpper();

                            // SEARCH MATCH
                            if (searchname.Contains(searchterm_upper))
                            {
                                resultscount++;
                                GameObject newitem = Instantiate(search_list_item) as GameObject;
                                newitem.transform.SetParent(item_scrollbox.transform, false);
                                newitem.GetComponent<list_search_item>().search_type = "Station";
                                newitem.GetComponent<list_search_item>().search_name.text = GlobalDatabase.DBSKILLS[searchskillid].SKILLname;
                                newitem.GetComponent<list_search_item>().search_location.text = search_station_name + " in " + search_sector_name;
                                newitem.GetComponent<list_search_item>().search_filename = filename;
                                newitem.GetComponent<list_search_item>().search_sector_id = search_sector_id;
                                newitem.GetComponent<list_search_item>().loadIcon(GlobalDatabase.DBSKILLS[searchskillid].SKILLimage);
                                newitem.GetComponent<list_search_item>().panel_journal = this.gameObject;
                                newitem.GetComponent<list_search_item>().item_scrollbox = item_scrollbox;
                                newitem.GetComponent<list_search_item>().loadUIcolor();
                            }
                        } // end item search loop
                    }
                }
            }



        } // end foreach loop

        // Results Count
        if (resultscount >= 50)
            var_results.text = "50 MAX Search results found.";
        else
            var_results.text = resultscount.ToString() + " Search results found.";
    }


    /// <summary>
    /// showFilesList: Shows Scanned Files List Item List
    /// </summary>
    public void showFilesList()
    {
        // Rebuilds the list for the category held in showmode by scanning every *.txt file in the
        // journal folder and routing it by the underscore parts of its name.
        string folderPath = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/";
        var dirInfo = new DirectoryInfo(folderPath);
        // Ensures clickLog is called on only the first station or scan row listed, so that file's
        // contents are displayed when the list opens.
        bool triggerinstant = false;
        int showitemcount = 0;
        foreach (FileInfo file in dirInfo.GetFiles("*.txt"))
        {
            string filename = Path.GetFileName(file.Name);
            string[] filenamedata = filename.Split('.')[0].Split('_');

            // STATIONS
            if (showmode == "STATIONS")
            {
                // Station files must have exactly four underscore parts with "station" in the
                // third; any other shape is ignored in this mode.
                if (filenamedata.Length == 4 && filenamedata[2] == "station")
                {
                    string scan_station_name = "";
                    string scan_station_icon = "";
                    string scan_sector_name = "";
                    int scan_sector_id = 0;
                    bool canshow = false;
                    foreach (STATION_ITEM searchitem in GlobalDatabase.STAITEMS)
                    {
                        // If Matching Filename and Station has Name
                        if (searchitem != null && searchitem.STATIONfilename == filename && searchitem.STATIONname != "")
                        {
                            // A station is listed only when it is found in STAITEMS under the same
                            // file name and has a non-empty name; without a match, the file is
                            // left out of the list.
                            scan_sector_id = searchitem.STATIONsectorid;
                            scan_station_name = searchitem.STATIONname;
                            scan_station_icon = searchitem.STATIONicon;
                            scan_sector_name = GlobalDatabase.SECITEMS[scan_sector_id].SECname;
                            canshow = true;
                            break;
                        }
                    }

                    // Show Item
                    if (canshow)
                    {
                        showitemcount++;
                        GameObject newitem = Instantiate(file_list_item) as GameObject;
                        newitem.transform.SetParent(item_scrollbox.transform, false);
                        newitem.GetComponent<list_file_item>().scan_type = "Station";
                        newitem.GetComponent<list_file_item>().scan_name.text = scan_station_name;
                        newitem.GetComponent<list_file_item>().scan_sector.text = scan_sector_name;
                        newitem.GetComponent<list_file_item>().scan_filename = filename;
                        newitem.GetComponent<list_file_item>().scan_image = scan_station_icon;
                        newitem.GetComponent<list_file_item>().loadIcon(scan_station_icon);
                        newitem.GetComponent<list_file_item>().panel_journal = this.gameObject;
                        newitem.GetComponent<list_file_item>().item_scrollbox = item_scrollbox;

                        // Click First Log
                        if (!triggerinstant)
                        {
                            triggerinstant = true;
                            // Opens the first listed station straight away; later rows are listed
                            // but not clicked.
                            newitem.GetComponent<list_file_item>().clickLog();
                        }
                    }
                }
            }



            // STRUCTURES
            if (showmode == "STRUCTURES")
            {
                // Structure files must be named with exactly two parts, "structure" first:
                // "structure_5.txt" qualifies and "structure_5_b.txt" does not.
                if (filenamedata.Length == 2 && filenamedata[0] == "structure")
                {
                    string scan_title = "";
                    string scan_image = "";
                    string scan_sector = "";
                    // Read in full for the three header keys only; the rest of the file is read
                    // again when the row is opened.
                    string[] scanlines = File.ReadAllLines(folderPath + filename);
                    foreach (string line in scanlines)
                    {
                        string[] linedata = line.Split(';');
                        // No break here, so if a key appears more than once the last value wins; a
                        // key that is missing leaves its field as "".
                        if (linedata[0] == "scan_title") scan_title = linedata[1];
                        if (linedata[0] == "scan_image") scan_image = linedata[1];
                        if (linedata[0] == "scan_sector") scan_sector = linedata[1];
                    }

                    // Show Item
                    showitemcount++;
                    GameObject newitem = Instantiate(file_list_item) as GameObject;
                    newitem.transform.SetParent(item_scrollbox.transform, false);
                    newitem.GetComponent<list_file_item>().scan_type = "Structure";
                    newitem.GetComponent<list_file_item>().scan_name.text = scan_title;
                    newitem.GetComponent<list_file_item>().scan_sector.text = scan_sector;
                    newitem.GetComponent<list_file_item>().scan_filename = filename;
                    newitem.GetComponent<list_file_item>().scan_image = scan_image;
                    newitem.GetComponent<list_file_item>().loadIcon(scan_image);
                    newitem.GetComponent<list_file_item>().panel_journal = this.gameObject;
                    newitem.GetComponent<list_file_item>().item_scrollbox = item_scrollbox;

                    // Click First Log
                    if (!triggerinstant)
                    {
                        triggerinstant = true;
                        newitem.GetComponent<list_file_item>().clickLog();
                    }

                }
            }



            // RESOURCES
            if (showmode == "RESOURCES")
            {
                if (filenamedata.Length == 2 && filenamedata[0] == "resource")
                {
                    string scan_title = "";
                    string scan_image = "";
                    string scan_sector = "";
                    string[] scanlines = File.ReadAllLines(folderPath + filename);
                    foreach (string line in scanlines)
                    {
                        string[] linedata = line.Split(';');
                        if (linedata[0] == "scan_title") scan_title = linedata[1];
                        if (linedata[0] == "scan_image") scan_image = linedata[1];
                        if (linedata[0] == "scan_sector") scan_sector = linedata[1];
                    }

                    // Show Item
                    showitemcount++;
                    GameObject newitem = Instantiate(file_list_item) as GameObject;
                    newitem.transform.SetParent(item_scrollbox.transform, false);
                    newitem.GetComponent<list_file_item>().scan_type = "Resource";
                    newitem.GetComponent<list_file_item>().scan_name.text = scan_title;
                    newitem.GetComponent<list_file_item>().scan_sector.text = scan_sector;
                    newitem.GetComponent<list_file_item>().scan_filename = filename;
                    newitem.GetComponent<list_file_item>().scan_image = scan_image;
                    newitem.GetComponent<list_file_item>().loadIcon(scan_image);
                    newitem.GetComponent<list_file_item>().panel_journal = this.gameObject;
                    newitem.GetComponent<list_file_item>().item_scrollbox = item_scrollbox;

                    // Click First Log
                    if (!triggerinstant)
                    {
                        triggerinstant = true;
                        newitem.GetComponent<list_file_item>().clickLog();
                    }
                }
            }




            // SHIPS
            if (showmode == "SHIPS")
            {
                if (filenamedata.Length == 2 && filenamedata[0] == "ship")
                {
                    string scan_title = "";
                    string scan_image = "";
                    string scan_sector = "";
                    string[] scanlines = File.ReadAllLines(folderPath + filename);
                    foreach (string line in scanlines)
                    {
                        string[] linedata = line.Split(';');
                        if (linedata[0] == "scan_title") scan_title = linedata[1];
                        if (linedata[0] == "scan_image") scan_image = linedata[1];
                        if (linedata[0] == "scan_sector") scan_sector = linedata[1];
                    }

                    // Show Item
                    showitemcount++;
                    GameObject newitem = Instantiate(file_list_item) as GameObject;
                    newitem.transform.SetParent(item_scrollbox.transform, false);
                    newitem.GetComponent<list_file_item>().scan_type = "Ship";
                    newitem.GetComponent<list_file_item>().scan_name.text = scan_title;
                    newitem.GetComponent<list_file_item>().scan_sector.text = scan_sector;
                    newitem.GetComponent<list_file_item>().scan_filename = filename;
                    newitem.GetComponent<list_file_item>().scan_image = scan_image;
                    newitem.GetComponent<list_file_item>().loadIcon(scan_image);
                    newitem.GetComponent<list_file_item>().panel_journal = this.gameObject;
                    newitem.GetComponent<list_file_item>().item_scrollbox = item_scrollbox;

                    // Click First Log
                    if (!triggerinstant)
                    {
                        triggerinstant = true;
                        newitem.GetComponent<list_file_item>().clickLog();
                    }
                }
            }




            // MISC
            if (showmode == "MISC")
            {
                // Misc (and document) files need "misc" (or "doc") as the first part and at least
                // one more part, so "misc_a_b.txt" also qualifies.
                if (filenamedata.Length > 1 && filenamedata[0] == "misc")
                {
                    string scan_title = "";
                    string scan_image = "";
                    string scan_sector = "";
                    string[] scanlines = File.ReadAllLines(folderPath + filename);
                    foreach (string line in scanlines)
                    {
                        string[] linedata = line.Split(';');
                        if (linedata[0] == "scan_title") scan_title = linedata[1];
                        if (linedata[0] == "scan_image") scan_image = linedata[1];
                        if (linedata[0] == "scan_sector") scan_sector = linedata[1];
                    }

                    // Show Item
                    showitemcount++;
                    GameObject newitem = Instantiate(file_list_item) as GameObject;
                    newitem.transform.SetParent(item_scrollbox.transform, false);
                    newitem.GetComponent<list_file_item>().scan_type = "Ship";
                    newitem.GetComponent<list_file_item>().scan_name.text = scan_title;
                    newitem.GetComponent<list_file_item>().scan_sector.text = scan_sector;
                    newitem.GetComponent<list_file_item>().scan_filename = filename;
                    newitem.GetComponent<list_file_item>().scan_image = scan_image;
                    newitem.GetComponent<list_file_item>().loadIcon(scan_image);
                    newitem.GetComponent<list_file_item>().panel_journal = this.gameObject;
                    newitem.GetComponent<list_file_item>().item_scrollbox = item_scrollbox;

                    // Click First Log
                    if (!triggerinstant)
                    {
                        triggerinstant = true;
                        newitem.GetComponent<list_file_item>().clickLog();
                    }
                }
            }






            // DOCUMENTS
            if (showmode == "DOCUMENTS")
            {
                if (filenamedata.Length > 1 && filenamedata[0] == "doc")
                {
                    string scan_title = "";
                    string scan_image = "";
                    string scan_sector = "";
                    string[] scanlines = File.ReadAllLines(folderPath + filename);
                    foreach (string line in scanlines)
                    {
                        string[] linedata = line.Split(';');
                        if (linedata[0] == "scan_title") scan_title = linedata[1];
                        if (linedata[0] == "scan_image") scan_image = linedata[1];
                        if (linedata[0] == "scan_sector") scan_sector = linedata[1];
                    }

                    // Show Item
                    showitemcount++;
                    GameObject newitem = Instantiate(file_list_item) as GameObject;
                    newitem.transform.SetParent(item_scrollbox.transform, false);
                    newitem.GetComponent<list_file_item>().scan_type = "Ship";
                    newitem.GetComponent<list_file_item>().scan_name.text = scan_title;
                    newitem.GetComponent<list_file_item>().scan_sector.text = scan_sector;
                    newitem.GetComponent<list_file_item>().scan_filename = filename;
                    newitem.GetComponent<list_file_item>().scan_image = scan_image;
                    newitem.GetComponent<list_file_item>().loadIcon(scan_image);
                    newitem.GetComponent<list_file_item>().panel_journal = this.gameObject;
                    newitem.GetComponent<list_file_item>().item_scrollbox = item_scrollbox;

                    // Click First Log
                    if (!triggerinstant)
                    {
                        triggerinstant = true;
                        newitem.GetComponent<list_file_item>().clickLog();
                    }
                }
            }
            // NOTES
            if (showmode == "NOTES")
            {
                // Note files need "note" as the first part, which matches the "note_<number>.txt"
                // names that addNewNoteFile creates.
                if (filenamedata.Length > 1 && filenamedata[0] == "note")
                {
                    string scan_title = "";
                    string[] scanlines = File.ReadAllLines(folderPath + filename);
                    foreach (string line in scanlines)
                    {
                        string[] linedata = line.Split(';');
                        // Only the first note_title line is used for the row name; the loop stops
                        // there, so the note body is not scanned.
                        if (linedata[0] == "note_title")
                        {
                            scan_title = linedata[1];
                            break;
                        }
                    }

                    // Show Item
                    showitemcount++;
                    GameObject newitem = Instantiate(file_list_item) as GameObject;
                    newitem.transform.SetParent(item_scrollbox.transform, false);
                    newitem.GetComponent<list_file_item>().scan_type = "Note";
                    newitem.GetComponent<list_file_item>().scan_name.text = scan_title;
                    newitem.GetComponent<list_file_item>().scan_sector.text = "";
                    newitem.GetComponent<list_file_item>().scan_filename = filename;
                    newitem.GetComponent<list_file_item>().panel_journal = this.gameObject;
                    newitem.GetComponent<list_file_item>().item_scrollbox = item_scrollbox;

                    // Click First Log
                    if (this.edit_note_filename == "")
                    {
                        // Note rows are auto-clicked only while no note is open, so a rebuild
                        // after saving or adding a note keeps the open note's editor content.
                        triggerinstant = true;
                        newitem.GetComponent<list_file_item>().clickLog();
                    }
                }
            }

        } // end foreach item list



        // Show Stations
        if (showmode == "STATIONS")
        {
            // A category view is shown only when at least one row was listed, so an empty category
            // leaves every view hidden.
            if (showitemcount > 0)
                scrollview_station.SetActive(true);
        }

        // Show Structures
        if (showmode == "STRUCTURES")
        {
            if (showitemcount > 0)
                scrollview_scans.SetActive(true);
        }

        // Show Resources
        if (showmode == "RESOURCES")
        {
            if (showitemcount > 0)
                scrollview_scans.SetActive(true);
        }

        // Show Ships
        if (showmode == "SHIPS")
        {
            if (showitemcount > 0)
                scrollview_scans.SetActive(true);
        }

        // Show Misc
        if (showmode == "MISC")
        {
            if (showitemcount > 0)
                scrollview_scans.SetActive(true);
        }

        // Show Documents
        if (showmode == "DOCUMENTS")
        {
            if (showitemcount > 0)
                scrollview_scans.SetActive(true);
        }

        // Show Notes
        if (showmode == "NOTES")
        {
            if (showitemcount > 0)
                scrollview_notes.SetActive(true);
            // The new-note button is shown in NOTES mode even with no notes, so the first note can
            // be created.
            btn_new_note.SetActive(true);
        }
    }



    // ***** DISPLAY DATA *****


    /// <summary>
    /// displayLog: Show Log File Contents
    /// </summary>
    /// <param name="logfile">Log filename</param>
    public void displayLog(string logfile)
    {
        // The report is cleared and rebuilt from the whole log file on each call. The file's name
        // chooses the format, so a log file not named below gives an empty report.
        text_report.text = "";
        // Log files sit directly in the save folder, one level above the journal folder that scans
        // and notes use.
        string[] logitems = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/" + logfile);

        foreach (string item in logitems)
        {
            // Notifications
            if (logfile == "log_notifications.txt")
            {
                // Notifications need at least 3 fields; field 0 is not shown, field 1 goes in
                // white and field 2 in grey on the next line.
                string[] logdata = item.Split(';');
                // Lines with too few fields are skipped quietly; each format below checks its own
                // minimum before indexing.
                if (logdata.Length >= 3)
                {
                    text_report.text += "<color='white'>" + logdata[1] + "</color>" + "\n" +
                    "<color='grey'>" + logdata[2] + "</color>" + "\n";
                }
            }

            // Market Transactions
            if (logfile == "log_market.txt")
            {
                string[] logdata = item.Split(';');
                if (logdata.Length >= 5)
                {
                    string color = "red";
                    // Only SELL is shown in lime; any other first field, such as BUY, falls back
                    // to red. "SELL;a;b;c;d" renders as SELL, tab, a, cyan b, " for " lime c, " at
                    // " yellow d.
                    if (logdata[0] == "SELL") color = "lime";
                    text_report.text += "<color='" + color + "'>" + logdata[0] + "</color>" + "\t" +
                    logdata[1] + " <color='cyan'>" + logdata[2] + "</color>" + "\t for <color='lime'>" + logdata[3] + 
                    "</color> at <color='yellow'>" + logdata[4] + "</color>" + "\n";
                }
            }

            // Refinery Operation
            if (logfile == "log_refinery.txt")
            {
                string[] logdata = item.Split(';');
                if (logdata.Length >= 5)
                {
                   
                    // The fields are reordered: field 2 leads in cyan, then field 1 and field 0,
                    // then fields 3 and 4 after "for" and "at".
                    text_report.text += "<color='cyan'>" + logdata[2] + "</color>" + "\t" +
                    logdata[1] + " " + logdata[0] + " for <color='lime'>" + logdata[3] +
                    "</color> at <color='yellow'>" + logdata[4] + "</color>" + "\n";
                }
            }

            // University Training
            if (logfile == "log_university.txt")
            {
                string[] logdata = item.Split(';');
                if (logdata.Length >= 5)
                {
                    // Field 2 leads in cyan, followed by "L:" with field 0 and "Time:" with field
                    // 1.
                    text_report.text += "<color='cyan'>" + logdata[2] + "</color>" + "\t L: " + 
                    logdata[0] + " Time: " + logdata[1] + " for <color='lime'>" + logdata[3] +
                    "</color> at <color='yellow'>" + logdata[4] + "</color>" + "\n";
                }
            }

            // Fabricator Operation
            if (logfile == "log_fabricator.txt")
            {
                string[] logdata = item.Split(';');
                if (logdata.Length >= 5)
                {
                   
                    text_report.text += "<color='cyan'>" + logdata[2] + "</color>" + "\t" +
                    logdata[0] + " " + logdata[1] + " for <color='lime'>" + logdata[3] +
                    "</color> at <color='yellow'>" + logdata[4] + "</color>" + "\n";
                }
            }

            // Merc Fleet
            if (logfile == "log_merc.txt")
            {
                string[] logdata = item.Split(';');
                if (logdata.Length >= 5)
                {
                    // The first field picks the colour: HIRE green, RETIRE orange, DEAD red, and
                    // any other value keeps the green default.
                    string color = "green";
                    if (logdata[0] == "HIRE") color = "green";
                    if (logdata[0] == "RETIRE") color = "orange";
                    if (logdata[0] == "DEAD") color = "red";
                    text_report.text += "<color='" + color + "'>" + logdata[0] + "</color>" + "\t" +
                    logdata[2] + "\tLevel: " + logdata[1] + 
                    " for <color='lime'>" + logdata[3] +
                    "</color> at <color='yellow'>" + logdata[4] + "</color>" + "\n";
                }
            }

            // Mission Contracts
            if (logfile == "log_missions.txt")
            {
                string[] logdata = item.Split(';');
                if (logdata.Length >= 5)
                {
                    // The status colour is also used for field 3; an unknown status stays white.
                    string color = "white";
                    if (logdata[0] == "COMPLETED") color = "lime";
                    if (logdata[0] == "ACCEPTED") color = "cyan";
                    if (logdata[0] == "ABORTED") color = "red";
                    if (logdata[0] == "EXPIRED") color = "orange";
                    text_report.text += "<color='" + color + "'>" + logdata[0] + "</color>" + "\t" +
                    logdata[1] + "\t" + logdata[2] + " for <color='" + color + "'>" + logdata[3] +
                    "</color> at <color='yellow'>" + logdata[4] + "</color>" + "\n";
                }
            }

            // Shipyard
            if (logfile == "log_shipyard.txt")
            {
                string[] logdata = item.Split(';');
                // Shipyard lines need only 4 fields, and field 3 is the "at" value instead of
                // field 4.
                if (logdata.Length >= 4)
                {
                    string color = "white";
                    if (logdata[0] == "SELL") color = "green";
                    if (logdata[0] == "BUY") color = "red";
                    text_report.text += "<color='" + color + "'>" + logdata[0] + "</color>" + "\t" +
                    "<color='cyan'>" + logdata[1] + "</color>" + " for <color='lime'>" + logdata[2] + "</color>" +
                    " at <color='yellow'>" + logdata[3] + "</color>" + "\n";
                }
            }
        } // end foreach
    }

    /// <summary>
    /// deleteScanFile: Delets Scanned File
    /// </summary>
    public void deleteScanFile()
    {
        // scanned_filename is already a full path, so it is used as is; when the file does not
        // exist, nothing changes and the list is not rebuilt.
        if (File.Exists(this.scanned_filename))
        {
            File.Delete(this.scanned_filename);
            // Rebuilding the current category drops the deleted file's row and, through the
            // first-row click, shows another file if one remains.
            showMode(showmode);
        }
    }

    /// <summary>
    /// displayStationFile: Show Station File Data
    /// </summary>
    /// <param name="scanfile">Station filename</param>
    public void displayStationFile(string scanfile)
    {
        // All section buffers are cleared first, so sections missing from this file show empty
        // instead of the previous station's data.
        this.showmode_market = true;
        text_station_overview.text = "";
        text_station_main.text = "";
        var_station_orders = "";
        var_station_market = "";
        var_station_skills = "";
        var_station_ships = "";
        var_station_offices = "";
        var_station_missions = "";
        // Kept for SetGPSDestination, which takes the sector id and station match from this name.
        this.station_filename = scanfile;

        // Get Items
        string[] scandata = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/" + scanfile);
        // Starts at 0, so any lines before the first marker count as the services overview. Each
        // marker line only switches the target buffer and is not shown.
        int datamode = 0;
        for (int i = 0; i < scandata.Length; i++)
        {
            // Markers must match the whole line exactly, including case and angle brackets;
            // anything else is treated as content.
            if (scandata[i] == "<Station Services>")
                datamode = 0;
            else if (scandata[i] == "<Station Market Orders>")
                datamode = 1;
            else if (scandata[i] == "<Station Market Items>")
                datamode = 2;
            else if (scandata[i] == "<Station University Skills>")
                datamode = 3;
            else if (scandata[i] == "<Station Ships>")
                datamode = 4;
            else if (scandata[i] == "<Station Offices>")
                datamode = 5;
            else if (scandata[i] == "<Station Missions>")
                datamode = 6;
            else
            {
                // Bracket tags are turned into Unity rich-text tags: "[c:red]Low[/c]" becomes
                // "<color='red'>Low</color>". Only the listed sizes and colours are converted;
                // other bracket text stays as typed.
                string desc = scandata[i];

                // Check html commands
                desc = desc.Replace("[s:16]", "<size='16'>");
                desc = desc.Replace("[s:18]", "<size='18'>");
                desc = desc.Replace("[s:20]", "<size='20'>");
                desc = desc.Replace("[s:24]", "<size='24'>");
                desc = desc.Replace("[s:30]", "<size='30'>");
                desc = desc.Replace("[c:white]", "<color='white'>");
                desc = desc.Replace("[c:green]", "<color='green'>");
                desc = desc.Replace("[c:lime]", "<color='lime'>");
                desc = desc.Replace("[c:red]", "<color='red'>");
                desc = desc.Replace("[c:orange]", "<color='orange'>");
                desc = desc.Replace("[c:yellow]", "<color='yellow'>");
                desc = desc.Replace("[c:cyan]", "<color='cyan'>");
                desc = desc.Replace("[c:grey]", "<color='grey'>");
                desc = desc.Replace("[/c]", "</color>");
                desc = desc.Replace("[/s]", "</size>");

                // Group Data
                if (datamode == 0)
                    text_station_overview.text += desc + "\n";
                else if (datamode == 1)
                    var_station_orders += desc + "\n";
                else if (datamode == 2)
                    var_station_market += desc + "\n";
                else if (datamode == 3)
                    var_station_skills += desc + "\n";
                else if (datamode == 4)
                    var_station_ships += desc + "\n";
                else if (datamode == 5)
                    var_station_offices += desc + "\n";
                else if (datamode == 6)
                    var_station_missions += desc + "\n";
            }
        }

        // Chop Screens if too big
        int maxtext = 12000;
        // Only the orders and market sections are cut to 12000 characters; the other sections keep
        // their full length.
        if (var_station_orders.Length > maxtext)
            var_station_orders = var_station_orders.Substring(0, maxtext);
        if (var_station_market.Length > maxtext)
            var_station_market = var_station_market.Substring(0, maxtext);

        // Show Market by Default
        text_station_main.text = "<size='20'><color='cyan'>STATION MARKET</color></size>\r\n" + var_station_market;

    }

    /// <summary>
    /// showStationMode: Show Station Mode
    /// </summary>
    /// <param name="mode">Show Mode</param>
    public void showStationMode(string mode)
    {
        // Any mode not matched below is still stored but leaves text_station_main unchanged.
        show_station_mode = mode;

        // Market
        if (mode == "market")
        {
            // Every section gets a cyan size-20 heading before its buffered text, the same layout
            // displayStationFile uses for the default market view.
            text_station_main.text = "<size='20'><color='cyan'>STATION MARKET</color></size>\r\n" + var_station_market;
        }

        // Orders
        if (mode == "orders")
        {
            text_station_main.text = "<size='20'><color='cyan'>STATION MARKET ORDERS</color></size>\r\n" + var_station_orders;
        }

        // Skills
        if (mode == "skills")
        {
            text_station_main.text = "<size='20'><color='cyan'>STATION UNIVERSITY</color></size>\r\n" + var_station_skills;
        }

        // Ships
        if (mode == "ships")
        {
            text_station_main.text = "<size='20'><color='cyan'>STATION SHIPYARD</color></size>\r\n" + var_station_ships;
        }

        // Offices
        if (mode == "offices")
        {
            text_station_main.text = "<size='20'><color='cyan'>STATION OFFICES</color></size>\r\n" + var_station_offices;
        }

        // Missions
        if (mode == "missions")
        {
            text_station_main.text = "<size='20'><color='cyan'>STATION MISSIONS</color></size>\r\n" + var_station_missions;
        }

        // Plays the same GUI sound as a category change whenever a station section button is used.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
    }

  
    /// <summary>
    /// displayScannedFile: Show Scanned File Data
    /// </summary>
    /// <param name="scanfile"></param>
    public void displayScannedFile(string scanfile, RawImage scan_icon)
    {
        // Cleared first, so if reading the file throws, old text from another scan is not left on
        // screen.
        text_scan_overview.text = "";
        // The full path is stored so that deleteScanFile later removes this exact file.
        this.scanned_filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/" + scanfile;
        // Get Items
        string[] scandata = File.ReadAllLines(this.scanned_filename);
        string description = "";

        for (int i = 0; i < scandata.Length; i++)
        {
            // A line that splits into more than one field is treated as a header; lines with no
            // semicolon are description text.
            string[] splitdata = scandata[i].Split(';');
            string line = "";
            // Only scan_title (cyan, size 30) and scan_sector (yellow, size 24) produce text.
            // Other key lines such as scan_image add an empty line, and a description line that
            // contains a semicolon is handled the same way.
            if (splitdata.Length > 1)
            {
                if (splitdata[0] == "scan_title")
                    line = "<size='30'><color='cyan'>" + splitdata[1] + "</color></size>";
                if (splitdata[0] == "scan_sector")
                    line = "<size='24'><color='yellow'>" + splitdata[1] + "</color></size>";

                // Appended after both key checks, so an unrecognised key still adds one line
                // break.
                description +=  line + "\n";
            }

            // Other Lines
            else
            {
                // Description lines go through the same bracket-tag conversion that
                // displayStationFile uses.
                line = scandata[i];

                // Check html commands
                line = line.Replace("[s:16]", "<size='16'>");
                line = line.Replace("[s:18]", "<size='18'>");
                line = line.Replace("[s:20]", "<size='20'>");
                line = line.Replace("[s:24]", "<size='24'>");
                line = line.Replace("[s:30]", "<size='30'>");
                line = line.Replace("[c:white]", "<color='white'>");
                line = line.Replace("[c:green]", "<color='green'>");
                line = line.Replace("[c:lime]", "<color='lime'>");
                line = line.Replace("[c:red]", "<color='red'>");
                line = line.Replace("[c:orange]", "<color='orange'>");
                line = line.Replace("[c:yellow]", "<color='yellow'>");
                line = line.Replace("[c:cyan]", "<color='cyan'>");
                line = line.Replace("[c:grey]", "<color='grey'>");
                line = line.Replace("[/c]", "</color>");
                line = line.Replace("[/s]", "</size>");

                description += line + "\n";
            }
        }

        // Chop Screens if too big
        int maxtext = 12000;
        // The assembled text is cut to 12000 characters, the same limit used for station sections.
        if (description.Length > maxtext)
            description = description.Substring(0, maxtext);


        text_scan_overview.text = description;
        // The icon is taken from the RawImage passed in by the caller, not loaded from the file's
        // scan_image value.
        scanned_icon.texture = scan_icon.texture;
        // The ScrollRect is expected two levels above the text object; 1.0 scrolls it back to the
        // top for the new file.
        text_scan_overview.transform.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
    }

    /// <summary>
    /// displayNotesFile: Show Notes Data
    /// </summary>
    /// <param name="notefile">Note filename</param>
    public void displayNotesFile(string notefile)
    {
        // The body is cleared, and the full path is stored before reading, so saveNote and
        // deleteNoteFile target this note.
        note_body.text = "";
        string noteFile = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/" + notefile;
        // Setting this also stops showFilesList from auto-clicking note rows on later rebuilds.
        edit_note_filename = noteFile;

        string[] scandata = File.ReadAllLines(noteFile);
        string description = "";

        for (int i = 0; i < scandata.Length; i++)
        {
            // Lines with a semicolon are treated as keys and left out of the body. Only note_title
            // is used; a body line that contains a semicolon is dropped in the same way.
            string[] splitdata = scandata[i].Split(';');
            string line = "";
            // If a note has no note_title line, the title field keeps whatever text it held
            // before.
            if (splitdata.Length > 1)
            {
                if (splitdata[0] == "note_title")
                    this.note_title.text = splitdata[1];
            }

            // Other Lines
            else
            {
                // Body lines are kept as typed, with no tag conversion, so the editor shows the
                // raw text that saveNote writes back.
                line = scandata[i];
                description += line + "\n";
            }
        }

        // Chop Screens if too big
        int maxtext = 12000;
        // The body is cut to 12000 characters, above the 10000 shown in the character limit label.
        if (description.Length > maxtext)
            description = description.Substring(0, maxtext);


        note_body.text = description;
        // Notes have no icon, so the scan icon is cleared.
        scanned_icon.texture = null;

        // Reset Scroll Bar
        refreshNotesScrollbar();
    }

    /// <summary>
	/// refreshNotesScrollbar: Refreshes Scrollbar in Note textbox
	/// </summary>
    public void refreshNotesScrollbar()
    {
        // Calculate the number of lines in the text
        string[] lines = note_body.text.Split('\n');
        // Splitting on '\n' counts lines; text with no newline counts as 1 line, so the division
        // below never divides by zero.
        float totalLines = lines.Length;

        // Find the current line based on the cursor position
        float currentLine = 1; // Start at line 1
        // charCount adds line lengths without the newline characters. For "ab\ncd\nef" with the
        // caret at 4, the count is 2 then 4, so currentLine is 2 and the position is 1 - 2/3 =
        // 0.33.
        int charCount = 0;
        foreach (string line in lines)
        {
            charCount += line.Length;
            // Stops at the first line whose running length reaches the caret; if the caret is past
            // the end, currentLine becomes totalLines + 1 and the clamp gives 0, the bottom.
            if (charCount >= note_body.caretPosition) break;
            currentLine++;
        }

        // Calculate normalized scroll position
        float normalizedPosition = Mathf.Clamp(1f - (currentLine / totalLines), 0f, 1f);

        // Refresh the content size fitter
        note_body.GetComponent<ContentSizeFitter>().enabled = false;
        // Turning the fitter off and on marks its layout for rebuild, so the input's height
        // follows the new text before the scroll position is set.
        note_body.GetComponent<ContentSizeFitter>().enabled = true;

        // Set the scroll view's vertical position
        notesScrollRect.verticalNormalizedPosition = normalizedPosition;
        // Counts every character of the body, including line breaks; the label only reports the
        // count.
        this.var_character_limit.text = "Character Limit (" + this.note_body.text.Length.ToString() + " / 10000)";
    }

    /// <summary>
    /// saveNote: Saves Current Notes
    /// </summary>
    public void saveNote()
    {
        // A note is saved only when its file still exists, so after a delete (path "") saving does
        // nothing.
        if (System.IO.File.Exists(this.edit_note_filename))
        {
            // The whole file is rewritten as a note_title header plus the body exactly as edited,
            // the same layout that displayNotesFile and showFilesList read.
            System.IO.File.WriteAllText(this.edit_note_filename, "note_title;" + this.note_title.text + "\r\n" + this.note_body.text);
            // The rebuild refreshes titles in the list; since edit_note_filename is set, no row is
            // auto-clicked and the editor keeps its text.
            showMode(showmode);
        }
    }

    /// <summary>
    /// deleteNoteFile: Delets Note File
    /// </summary>
    public void deleteNoteFile()
    {
        // Nothing happens when no note is open or its file is already gone.
        if (File.Exists(this.edit_note_filename))
        {
            File.Delete(edit_note_filename);
            // Cleared before the rebuild, so showFilesList auto-clicks note rows and another note
            // is shown if one exists.
            this.edit_note_filename = "";
            showMode(showmode);
        }
    }

    /// <summary>
    /// addNewNoteFile: Adds New Note File
    /// </summary>
    public void addNewNoteFile()
    {
        // Random.Range with int bounds excludes the upper bound, so names run from note_0.txt to
        // note_99999.txt.
        string noteFile = "note_" + Random.Range(0, 100000).ToString() + ".txt";

        string folderPath = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/journal/";
        string file_path = folderPath + noteFile;

        // If the name is already taken, the method calls itself again with a new random number
        // until a free name is found.
        if (!File.Exists(file_path))
        {
            System.IO.File.WriteAllText(file_path, "note_title;New Jounal Note\r\nEnter Note text here.");
            // The rebuild is delayed by showMode's Invoke, so displayNotesFile below sets
            // edit_note_filename first and the new note stays open instead of being replaced by an
            // auto-click.
            showMode(showmode);
            displayNotesFile(noteFile);
        }
        else
            addNewNoteFile();
    }




    // ***** GPS ******

    /// <summary>
    /// SetGPSDestination: Autotarget GPS to Station Filename
    /// </summary>
    public void SetGPSDestination()
    {
        // The sector id is the second underscore part of the station file name:
        // "a_12_station_4.txt" gives 12. A different shape throws here.
        int sector_id = int.Parse(this.station_filename.Split('_')[1]);

        // SECTOR
        if (GlobalDatabase.SECITEMS[sector_id].SECmapobject != null)
        {
            // Other Sector
            if (GlobalVars.PLAYER_sector_id != sector_id)
            {
                // For a station in another sector, the map sector's GPS is set and the ship stores
                // the station file name as its autodock target.
                GlobalDatabase.SECITEMS[sector_id].SECmapobject.GetComponent<MAP_sector>().SetGPS();
                // Stores the file name so the ship can identify the station once it reaches that
                // sector.
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock = this.station_filename;
                // Autoturn on GPS Radar
                if (!GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on)
                    GameObject.Find("panel_SHIP_SYSTEM").GetComponent<PANEL_system>().toggleGPS();
            }
            // Same Sector
            else
            {
                // In the player's own sector, nothing is targeted while docked; only the sound
                // below plays.
                if (GlobalVars.PLAYER_isdocked != true)
                {
                    foreach (GameObject station in GameObject.FindGameObjectsWithTag("STATION"))
                    {
                        // Stations are matched by file name among objects tagged STATION; the
                        // first match is used.
                        if (station.GetComponent<STATION>().STATION_filename == this.station_filename)
                        {
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = station;
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = station;
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(station);
                            // Autopilot is turned on toward the station, and any pending
                            // cross-sector autodock is cleared so it does not compete with this
                            // target.
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = true;
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock_target = null;
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock = "";
                            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_gps_autotarget.png", "GPS Autotarget is Active",
                                "Your current GPS Autotarget has been located. You ship will autopilot to the location of this target.");
                            break;
                        }
                    }
                }
            }
        }
        // The GUI sound plays on every call, including when no target was set.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
    }

    /// <summary>
    /// Shows the panel from fully transparent; the GameObject is activated first because Unity
    /// cannot start a coroutine on an inactive object.
    /// </summary>
    public void FadeIn()
    {
        // Activated before alpha_fade is reset and the coroutine starts.
        this.gameObject.SetActive(true);
        alpha_fade = 0.0f;
        StartCoroutine(DoFade());
    }

    /// <summary>
    /// Raises the alpha by 2.5 per second, one step per frame, so the fade takes about 0.4 seconds.
    /// The value is clamped, since the last step can pass 1.
    /// </summary>
    IEnumerator DoFade()
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1)
        {
            // Scaled by frame time, so the fade length does not depend on frame rate.
            alpha_fade += 2.5f * Time.deltaTime;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
            yield return null;
        }
        yield return null;
    }
}
