using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cursor = UnityEngine.Cursor;

/// <summary>
/// University screen controller: loads the station's SKILL lines into UNIVERSITY_inventory, filters
/// them by SORT_type or search text, sorts them and spawns one page of list items at a time through
/// a coroutine.
/// </summary>
public class PANEL_university : MonoBehaviour
{
    //university GO UI panel
    public GameObject PANEL_pilot;                      //PILOT PANEL
    public GameObject list_skill_content_box;           //scrolling skill page
    public GameObject list_skill_item;                  //skill item rect
    public GameObject skill_mouse_over;                 //skill experiment mouse over
    public GameObject skill_log_box;                    //skill experiments log page
    public GameObject skill_buy_item;                   //skill cyto confirmation message
    public GameObject skill_respec_box;                 //skill point respec form

    //university GO UI text
    public Text var_skillpoints;                       //available skill points text
    public Text TXT_showing;                            //status, current page skill information
    public Text TXT_page;                               //current page skills information
    public Text var_details_log_1;
    public Text var_details_log_2;
    //logs
    public Text TXT_skill_log_level;                    //user level
    public Text TXT_skill_log_time;                     //time
    public Text TXT_skill_log_skill;                    //skill
    public Text TXT_skill_log_cost;                     //cost
    public Text TXT_skill_log_location;                 //location
    //university page settings
    public Text var_perpage;                            //number of skills per page
    //searching for skills
    public InputField search_field;                     //skill search input text

    //university GO UI variables
    public double show_credits;                    //player credits
    public string SORT_type;                       //sorting type
    public int current_item_count;                 //total number of items loaded in the current category
    public int show_item_count;                    //total number of skill items currently displayed on the page
    private int counter;                           //loading counter
    public int skills_in_training; //skills in training
    public float alpha_fade;                       //main panel alpha
    public int skill_point_counter;                    //number of skill points to be returned to pilot
    //UI images and text
    public Image MAIN_image_header;
    public Image MAIN_image_titlebar;
    public Image MAIN_image_background;
    public Image MAIN_btn_image_1;
    public Image MAIN_btn_image_2;

    public ScrollRect university_scroll; //main skill page scroll box
    public Text btn_sort_name;         //click to sort inventory by name
    public Text btn_sort_class;        //click to sort inventory by class
    public Text btn_sort_points;       //click to sort inventory by skill points
    public Text btn_sort_level;        //click to sort inventory by level
    public Text btn_sort_price;        //click to sort inventory by cost
    public Text btn_sort_time;         //click to sort inventory by training time

    //university inventory data
    public List<DATABASE_SKILL> UNIVERSITY_inventory = new List<DATABASE_SKILL>();    //total number of skills available from the database

    //university page settings
    private int current_page = 1;
    private int current_page_max = 1;
    /// <summary>
    /// Skills per page; perPage() cycles it through 25, 50 ... 200 and then back to 25.
    /// </summary>
    private int items_page_max = 50;

    /// <summary>
    /// The sub panels start hidden and the credits are copied once here, so show_credits does not
    /// follow later changes to GlobalVars.PLAYER_credits.
    /// </summary>
    void Start()
    {
        //hide the sub panels
        skill_mouse_over.SetActive(false);
        skill_respec_box.SetActive(false);
        show_credits = GlobalVars.PLAYER_credits;
        skills_in_training = 0;
    }

    /// <summary>
    /// The colours are re-applied every frame, so a theme change in the options shows up while the
    /// panel is open.
    /// </summary>
    void LateUpdate()
    {
        //update the UI elements to the main scheme
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) { MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) { MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }
        if (MAIN_btn_image_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) { MAIN_btn_image_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
        if (MAIN_btn_image_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) { MAIN_btn_image_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
    }

    //load the university information
    public void openUniversity()
    {
        //unload last loaded skill items
        foreach (Transform child in list_skill_content_box.transform) { GameObject.Destroy(child.gameObject); }

        //show the panel
        gameObject.SetActive(true);
        skill_log_box.SetActive(true);
        skill_buy_item.SetActive(false);
        skill_mouse_over.SetActive(false);
        skill_respec_box.SetActive(false);

        loadUniversityFromStation();
    }

    //load the skills from the station file into memory for sorting
    public void loadUniversityFromStation()
    {
        //clear any current information
        UNIVERSITY_inventory.Clear();

        //open the file and read all the lines
        string[] lines = File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
        foreach (string line in lines)
        {
            // Every line is split on ';'. A SKILL line needs at least an id and a price field, or
            // the indexing and parsing below throw.
            string[] words = line.Split(';');
            if (words[0] == "SKILL")
            {
                int new_skill_id = Int32.Parse(words[1]);
                // float.Parse uses the current culture, so the decimal separator in the file has
                // to match it.
                float new_skill_price = float.Parse(words[2]);

                bool skip_asset = false;
                foreach (var _skill in UNIVERSITY_inventory)
                {
                    if (_skill.SKILLid == new_skill_id) { skip_asset = true; break; }
                }

                //get the player skill level
                int skill_player_level = 0;
                if (!skip_asset)
                {
                    foreach (var player_skill in GlobalVars.PLAYER_skills)
                    {
                        if (player_skill.SKILLid == new_skill_id) { skill_player_level = player_skill.SKILLlevel; break; }
                    }

                    //add all the parameters for that object
                    UNIVERSITY_inventory.Add(new DATABASE_SKILL(GlobalDatabase.DBSKILLS[new_skill_id].SKILLrawdata, new_skill_price, skill_player_level));
                }
            }
        }

        //set the page number
        SORT_type = "ALL";
        current_page = 1;

        //sort the list by name
        sortUniversity("");
    }

    //change the number of skills shown per page
    public void perPage()
    {
        // Steps of 25 wrap after 200: 50 -> 75 ... 200 -> 25.
        items_page_max += 25;
        if (items_page_max > 200) { items_page_max = 25; }
        var_perpage.text = items_page_max.ToString();
        // The page goes back to 1 because the old page number may be past the new last page.
        current_page = 1;
        //stop any loading coroutines
        StopAllCoroutines();
        updateUniversity();
    }

    //find and show the skill the user searched for
    public void searchUniversity()
    {
        SORT_type = "SEARCH";
        //stop any loading coroutines
        StopAllCoroutines();
        updateUniversity();
    }

    //refresh all the skills stuff on screen to sync up with the most recent information
    public void updateUniversitySC()
    {
        StopAllCoroutines();
        updateUniversity();
    }


    //refresh all the skills stuff on screen to sync up with the most recent information
    public void updateUniversity()
    {
        //update the available skill points
        var_skillpoints.text = "Skill Points: " + GlobalVars.PLAYER_skill_points.ToString();

        //update the page
        current_page_max = 0;
        current_item_count = 0;
        show_item_count = 0;

        //unload all inventory items
        foreach (Transform child in list_skill_content_box.transform) { GameObject.Destroy(child.gameObject); }

        //spawn the sorted list of objects
        loadUniversityLog();  //load the log file pages

        counter = 0;     //item counter
        // First pass only counts the matching skills so the page count is known before anything is
        // spawned. The filter must stay identical to the one in populateUniversityList or the
        // counts disagree.
        foreach (var cargo_item in UNIVERSITY_inventory)
        {
            //check if the skill is visible
            var search_text_input = search_field.text.ToUpper();
            var search_text_skill = cargo_item.SKILLrawdata.ToUpper();

            //check for the current sort type, and add the object if it exists
            if (SORT_type == "ALL" || cargo_item.SKILLtype == SORT_type || (SORT_type == "SEARCH" && (search_text_skill).Contains(search_text_input)))
            {
                counter++;
            }
        }

        //add to the items count
        current_item_count = counter;

        //update the max page details
        float _page = Mathf.Ceil((float)counter / items_page_max);
        current_page_max = Mathf.Max(1, Mathf.RoundToInt(_page));

        //update the page number
        TXT_page.text = "Page : " + current_page.ToString() + " of " + current_page_max.ToString();

        //update the per page number
        var_perpage.text = items_page_max.ToString();

        //get a total of skills training
        skills_in_training = 0;
        foreach (var _skill in GlobalVars.PLAYER_skills)
        {
            if (_skill.SKILLtime > 0.0f) { skills_in_training++; }
        }

        //update the details box
        var_details_log_1.text = "Total Skills Trained: " + GlobalVars.PLAYER_skills.Count.ToString() + "\n";
        var_details_log_1.text += "Available Skill Points: " + GlobalVars.PLAYER_skill_points.ToString() + "\n";
        var_details_log_1.text += "Skills in Training: " + skills_in_training.ToString() + "\n";
        // The buff values are fractions, so 0.15 shows as "15.00 %".
        var_details_log_2.text = "Speed Bonus: " + (GlobalVars.PLAYER_buff_university_train_speed * 100.0f).ToString("F2") + " %\n";
        var_details_log_2.text += "Cost Reduction: " + (GlobalVars.PLAYER_buff_university_discount * 100.0f).ToString("F2") + " % \n";

        //spawn the sorted list of objects
        StartCoroutine(populateUniversityList());
    }

    //spawn the object as a coroutine
    IEnumerator populateUniversityList()
    {
        counter = 0;     //item counter
        foreach (var cargo_item in UNIVERSITY_inventory)
        {
            //check if the skill is visible
            var search_text_input = search_field.text.ToUpper();
            var search_text_skill = cargo_item.SKILLrawdata.ToUpper();

            //check for the current sort type, and add the object if it exists
            if (SORT_type == "ALL" || cargo_item.SKILLtype == SORT_type || (SORT_type == "SEARCH" && (search_text_skill).Contains(search_text_input)))
            {
                // The window is [max*(page-1), max*page). Example: page 2 at 50 per page shows
                // matches 50..99. The counter rises for every match, including those off the page.
                if (counter < (items_page_max * current_page) && counter >= (items_page_max * current_page) - items_page_max)
                {
                    //otherwise, spawn the object into the panel as a new object
                    var item_clone = (GameObject)Instantiate(list_skill_item);
                    item_clone.transform.SetParent(list_skill_content_box.transform, false);

                    //set the skill item information
                    item_clone.GetComponent<list_university_script>().SKILL_raw_data = cargo_item.SKILLrawdata;
                    item_clone.GetComponent<list_university_script>().SKILL_id = cargo_item.SKILLid;
                    item_clone.GetComponent<list_university_script>().SKILL_type = cargo_item.SKILLtype;
                    item_clone.GetComponent<list_university_script>().SKILL_class = cargo_item.SKILLclass;
                    item_clone.GetComponent<list_university_script>().SKILL_baseprice = cargo_item.SKILLbaseprice;
                    item_clone.GetComponent<list_university_script>().SKILL_pricemod = cargo_item.SKILLpricemod;
                    item_clone.GetComponent<list_university_script>().list_skill_content_box = list_skill_content_box;
                    item_clone.GetComponent<list_university_script>().skill_buy_item = skill_buy_item;

                    //update the counter
                    show_item_count++;

                    //add a delay so the skills don't all show at once
                    yield return new WaitForSeconds(0.02f);
                }
                counter++;
            }
        }

        //update the showing string
        TXT_showing.text = SORT_type + " : " + show_item_count.ToString() + " skill(s)";
    }

    //close the university panel
    public void closeUniversityPanel()
    {
        //play the done sound
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        //hide the university panel
        gameObject.SetActive(false);
    }

    //mouse over the show skill buttons
    public void mouseOverSortBtn(string details)
    {
        //update the showing string
        TXT_showing.text = details;
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
    }

    //mouse exit the show skill buttons
    public void mouseExitSortBtn(string details)
    {
        //update the showing string
        if (current_item_count > 0) { TXT_showing.text = SORT_type + " : " + show_item_count.ToString() + " skill(s)"; }
        else { TXT_showing.text = "No Skills of this type are available."; }
    }

    //change the type of skills being shown
    public void sortUniversityInventory(string sort_type)
    {
        SORT_type = sort_type;

        //play the sound
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);

        current_page = 1;

        //show the panel
        gameObject.SetActive(true);
        skill_log_box.SetActive(true);
        skill_buy_item.SetActive(false);
        skill_mouse_over.SetActive(false);
        skill_respec_box.SetActive(false);
        
        //call the next lot
        StopAllCoroutines();
        updateUniversity();
    }

    //changing the sort of the inventory list
    public void sortUniversity(string sortby)
    {
        //reset the colour
        btn_sort_name.color = Color.grey;
        btn_sort_class.color = Color.grey;
        btn_sort_points.color = Color.grey;
        btn_sort_level.color = Color.grey;
        btn_sort_price.color = Color.grey;
        btn_sort_time.color = Color.grey;

        if (sortby == "NAME" || sortby == "") { UNIVERSITY_inventory.Sort(SortByName); }
        if (sortby == "CLASS") { UNIVERSITY_inventory.Sort(SortByClass); }
        if (sortby == "POINTS") { UNIVERSITY_inventory.Sort(SortByPoints); }
        if (sortby == "LEVEL") { UNIVERSITY_inventory.Sort(SortByLevel); }
        if (sortby == "PRICE") { UNIVERSITY_inventory.Sort(SortByPrice); }
        if (sortby == "TIME") { UNIVERSITY_inventory.Sort(SortByTime); }

        //if the action was a button click, then stop loading the page and update asap
        if (sortby != "") { StopAllCoroutines(); }

        //refresh the skill list on screen
        updateUniversity();

        //set the scroll to the top of the screen
        university_scroll.verticalNormalizedPosition = 1;
    }

    //sorting by skill name
    public int SortByName(DATABASE_SKILL item_1, DATABASE_SKILL item_2)
    {
        btn_sort_name.color = Color.white;
        return (item_1.SKILLname.CompareTo(item_2.SKILLname));
    }

    //sorting by skill class
    public int SortByClass(DATABASE_SKILL item_1, DATABASE_SKILL item_2)
    {
        btn_sort_class.color = Color.white;
        // Type and class are joined into one string, so the type is compared first.
        return ((item_1.SKILLtype + item_1.SKILLclass).CompareTo(item_2.SKILLtype + item_2.SKILLclass));
    }

    //sorting by skill points
    public int SortByPoints(DATABASE_SKILL item_1, DATABASE_SKILL item_2)
    {
        btn_sort_points.color = Color.white;
        return (item_1.SKILLpoints * (1 + item_1.SKILLleveltrained)).CompareTo(item_2.SKILLpoints * (1 + item_2.SKILLleveltrained));
    }

    //sorting by skill level
    public int SortByLevel(DATABASE_SKILL item_1, DATABASE_SKILL item_2)
    {
        btn_sort_level.color = Color.white;
        return (item_1.SKILLleveltrained).CompareTo(item_2.SKILLleveltrained);
    }

    //sorting by skill price
    public int SortByPrice(DATABASE_SKILL item_1, DATABASE_SKILL item_2)
    {
        btn_sort_price.color = Color.white;
        return (item_1.SKILLbaseprice * (1 + item_1.SKILLleveltrained)).CompareTo(item_2.SKILLbaseprice * (1+item_2.SKILLleveltrained));
    }

    //sorting by skill training time
    public int SortByTime(DATABASE_SKILL item_1, DATABASE_SKILL item_2)
    {
        btn_sort_time.color = Color.white;
        return (item_1.SKILLtraintime * (1 + item_1.SKILLleveltrained)).CompareTo(item_2.SKILLtraintime * (1+item_2.SKILLleveltrained));
    }

    //show the prev skill items
    public void pageBackButton()
    {
        if (current_page > 1)
        {
            current_page--;
            //play the done sound
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
            StopAllCoroutines();
            updateUniversity();
        }
    }


    //show the next skill items
    public void pageNextButton()
    {
        // current_page_max is only accurate after the last updateUniversity call.
        if (current_page < current_page_max)
        {
            current_page++;
            //play the done sound
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
            StopAllCoroutines();
            updateUniversity();
        }
    }

    //add to the log file
    public void updateUniversityLog(string level, string time, string skill, string cost, string location)
    {
        //read the log file and create a new array
        string[] log_lines = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_university.txt");
        //keep track of the number of lines used, but skip the first <-- thats always is the reminder line
        int counter_logged_lines = 0;
        int max_logged_lines = 45;

        //add the first line
        string logdata = "//;LOG DATA FILE (Astrox Imperium)\r\n";

        //create the new log string and add the changes
        logdata += level + ";" + time + ";" + skill + ";" + cost + ";" + location + "\r\n";

        //add to the log string
        foreach (var line in log_lines)
        {
            string[] words = line.Split(';');
            // Lines starting with "//" are comments; the old header is dropped because a new one
            // is written above.
            if (words[0] != "//")
            {
                counter_logged_lines++;
                if (counter_logged_lines <= max_logged_lines) { logdata = logdata + line + "\r\n"; }
            }
        }

        File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_university.txt", logdata);

        //update the available skill points
        var_skillpoints.text = "Skill Points: " + GlobalVars.PLAYER_skill_points.ToString();

        loadUniversityLog();  //load the log file pages
    }

    //update the skill log file history
    public void loadUniversityLog()
    {
        TXT_skill_log_level.text = "";
        TXT_skill_log_time.text = "";
        TXT_skill_log_skill.text = "";
        TXT_skill_log_cost.text = "";
        TXT_skill_log_location.text = "";

        //open the file and read all the lines
        string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_university.txt");

        //add each line to the ui, but skip the comment lines
        foreach (var line in lines)
        {
            string[] words = line.Split(';');

            // Every non-comment log line needs five fields, or the indexing below throws.
            if (words[0] != "//")
            {
                TXT_skill_log_level.text += words[0] + "\n";
                TXT_skill_log_time.text += words[1] + "\n";
                TXT_skill_log_skill.text += words[2] + "\n";
                TXT_skill_log_cost.text += words[3] + "\n";
                TXT_skill_log_location.text += words[4] + "\n";
            }
        }
    }

    //open the skill respec panel
    public void openRespecSkills()
    {
        //show the respec
        skill_respec_box.SetActive(true);
        skill_log_box.SetActive(false);
        skill_buy_item.SetActive(false);
        skill_mouse_over.SetActive(false);

        //play the sound effect
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
    }

    //close the skill respec panel
    public void closeRespecSkills()
    {
        //hide the respec
        skill_respec_box.SetActive(false);
        skill_log_box.SetActive(true);
    }

    //doing a skill respec means you lose all your skills and get the skill points back
    public void confirmRespecSkills()
    {
        //select the msgbox panel
        var panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
        panel_msgbox.SetActive(true);

        //set type
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_mode = "SKILLRESET";

        //update title
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Are you sure?";
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "This action will remove any skills you have currently trained. Are you sure you want to proceed. This action cannot be undone.";
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "sp_adjusted.png";
        panel_msgbox.GetComponent<PANEL_msgbox>().updateMsg();
    }

    //doing a skill respec means you lose all your skills and get the skill points back
    public void doRespecSkills()
    {
        //check if the current ship is a shuttle
        if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_class == "Shuttle")
        {
            //clear the counter
            skill_point_counter = 0;

            //loop through all the skills and return the points to the user
            foreach (var PSkill in GlobalVars.PLAYER_skills)
            {
                //get the skill data
                var skill_id = PSkill.SKILLid;
                var skill_points = GlobalDatabase.DBSKILLS[skill_id].SKILLpoints;
                var skill_level = PSkill.SKILLlevel;
                // A skill still in training counts one level higher, so the points already spent
                // on it come back as well.
                if (PSkill.SKILLtime > 0) { skill_level++; }

                // Refund is points x (0+1+...+level). Example: 10 points at level 3 gives 10 x 6 =
                // 60.
                for (int i=0; i<=skill_level; i++)
                {
                    skill_point_counter += (skill_points * i);
                }
            }

            //get rid of all skills
            GlobalVars.PLAYER_skills.Clear();

            //subtract all skills points used
            GlobalVars.PLAYER_stats[50].STATpoints = 0;
            GlobalVars.PLAYER_skill_points += skill_point_counter;

            //update the skill list
            updateUniversity();
            skill_respec_box.SetActive(false);
            skill_log_box.SetActive(true);

            //do the message box
            Invoke("respecSkillSuccess", 0.25f);
        }
        else
        {
            //do the message box
            Invoke("respecSkillError", 0.25f);
        }
    }

    //show the successful respec message
    public void respecSkillSuccess()
    {
        //select the msgbox panel
        var panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
        panel_msgbox.SetActive(true);

        //update title
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Your skills have been reset.";
        // Reads skill_point_counter after the fact, so it has to stay untouched between
        // doRespecSkills and this call.
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = skill_point_counter.ToString() + " skill points have been recovered. All currently trained skills have been wiped from memory.";
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "sp_adjusted.png";
        panel_msgbox.GetComponent<PANEL_msgbox>().updateMsg();
    }

    //show the failed respec message
    public void respecSkillError()
    {
        //select the msgbox panel
        var panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
        panel_msgbox.SetActive(true);

        //update title
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "You are not currently piloting a shuttle.";
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Before you can proceed with a skill point reset, you will need to switch to a ship that you can pilot without any special training. Purchase and board a shuttle before atempting to respec your skills.";
        panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "error.png";
        panel_msgbox.GetComponent<PANEL_msgbox>().updateMsg();
    }

    //fade in overlay
    public void FadeIn()
    {
        gameObject.SetActive(true);
        alpha_fade = 0.0f;
        StartCoroutine(DoFade());
    }

    /// <summary>
    /// The fade takes about 0.4 s (2.5 per second) and needs a CanvasGroup on the same object.
    /// </summary>
    IEnumerator DoFade()//this fades the panel in
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1.0f)
        {
            alpha_fade += Time.deltaTime * 2.5f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0.0f, 1.0f);
            yield return null;
        }
        yield return null;
    }


}
