/*
 * Runs the new-pilot flow. An intro story fades text lines in and out, and a camera animation is
 * jumped to fixed times between the name, face, faction and profession panels. Start loads the
 * face PNG names, faction lines and profession lines that the sliders index, and each scroll
 * method reads its slider and shows the matching text and sprite. createNewCampaign starts a
 * coroutine that builds the save folder from templates and the MOD data folders and fills in the
 * placeholders, then fades out and loads the main scene after a delay. A MAIN_title object from
 * the title scene, if found, supplies UI colors, scale and music, and it receives the pilot name
 * to load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.IO;
using System.Globalization;
using System.Threading;

public class MAIN_new_campaign : MonoBehaviour
{
    // so a pilot can go through the intro, select a gender, face, accessory and a alignment to prepare the game.
    public GameObject panel_new_campaign;
    public GameObject panel_new_campaign_name;
    public GameObject panel_new_campaign_face;
    public GameObject panel_new_campaign_faction;
    public GameObject panel_new_campaign_profession;
    public GameObject panel_new_campaign_console;
    public GameObject newcampaign_btn;
    public Text newcampaign_status;
    public InputField new_campaign_pilot_name;
    public GameObject one_moment_please_txt;
    /// <summary>
    /// Copied from the name field when the face panel opens. It is used as the save folder name and
    /// handed to MAIN_title before the main scene loads.
    /// </summary>
    public string PILOT_LOAD_NAME;
    public string PILOT_STARTSHIP;
    public List<string> NPC_male_heads = new List<string>();
    public List<string> NPC_female_heads = new List<string>();
    public List<string> NPC_accessory_heads = new List<string>();
    public List<string> factions_data = new List<string>();
    public List<string> professions_data = new List<string>();
    public Animation cam_anime;
    public AudioSource GAME_audio_ui;

    // new pilot setup
    public GameObject MAIN_title;
    public SpriteRenderer face_1;
    public SpriteRenderer face_2;
    public SpriteRenderer faction;
    public GameObject FADER;
    public Animation FADER_anime;
    public GameObject panel_loading;
    public Image scene_load_pbar;

    /// <summary>
    /// 1 means male and any other value means female, as scrollGender and scrollFace test it.
    /// </summary>
    public int gender_id;
    public int face_id;
    public int accessory_id;
    public int faction_id;
    public int profession_id;

    public string face_filename;
    public string accessory_filename;
    public string faction_filename;
    public string profession_filename;

    public Text txt_gender;
    public Text txt_face;
    public Text txt_accessory;
    public Text txt_faction;
    public Text txt_faction_desc;
    public Text txt_pilot_name_title;
    public Text txt_profession;
    public Text txt_profession_desc;
    public GameObject back_btn;
    public GameObject skip_btn;
    /// <summary>
    /// Once skip sets this to true, Update stops advancing and fading the intro story.
    /// </summary>
    public bool has_skipped;

    public GameObject INTRO_story_box;
    public Text INTRO_story_text;
    public int INTRO_story_id;
    public float INTRO_story_timer;
    public float INTRO_story_maxtimer;
    public float INTRO_story_fader;
    public float INTRO_music_timer;

    // Start is called before the first frame update

    void Awake()
    {
        // Awake runs before Start and sets the thread culture to en-US, so number formatting such
        // as the UI scale written with ToString("F2") uses a dot as the decimal separator.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
    }


    void Start()
    {
        Application.targetFrameRate = 60;
        has_skipped = false;
        INTRO_story_id = 0;
        INTRO_story_maxtimer = 11f;
        // The first story line appears after these 5 seconds run out. After that, each line lasts
        // INTRO_story_maxtimer seconds.
        INTRO_story_timer = 5f;
        INTRO_story_fader = 0f;

        txt_gender.text = "Male";
        txt_faction.text = "Alpha";

        gender_id = 1;
        face_id = 0;
        accessory_id = 0;
        faction_id = 0;
        profession_id = 0;
        MAIN_title = GameObject.Find("MAIN_title");

        // These must run before any panel opens, because the scroll methods index the lists they
        // fill and the faction and profession loaders also set their slider ranges.
        loadNPCHeads();
        loadFactions();
        loadProfessions();

        FADER_anime.Play("new_campaign_fadein");
        INTRO_music_timer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!has_skipped) {
            INTRO_story_timer -= Time.deltaTime;
            INTRO_story_text.color = new Color(1, 1, 1, INTRO_story_fader);

            // Fade trace: the fader drops from 0 to about -0.1 during the first 2 seconds left. A
            // new line resets the timer to 11, and for 2 seconds it rises at 0.35 per second to
            // about 0.6. It then holds until 2 seconds remain and falls back to about -0.1, so the
            // text never reaches full opacity.
            if (INTRO_story_timer > INTRO_story_maxtimer - 2f && INTRO_story_fader < 1f)
            {
                INTRO_story_fader += Time.deltaTime * 0.35f;
            }

            if (INTRO_story_timer < 2f && INTRO_story_fader > -0.1f)
            {
                INTRO_story_fader -= Time.deltaTime * 0.35f;
            }

            // When a line's time runs out, the timer restarts at the full 11 seconds and the next
            // line is shown.
            if (INTRO_story_timer < 0)
            {
                INTRO_story_timer = INTRO_story_maxtimer;
                loadStoryText();
            }
        }

        // Every 5 seconds MAIN_title.playMusicTrack is called, whether or not the intro was
        // skipped.
        if (INTRO_music_timer > 5) {
            INTRO_music_timer = 0;
            if (MAIN_title != null) {
                MAIN_title.GetComponent<MAIN_title>().playMusicTrack();
            }
        }
        INTRO_music_timer += Time.deltaTime;
    }

    public void loadStoryText() {
        if (!INTRO_story_box.activeSelf) {
            INTRO_story_box.SetActive(true);
        }
        // The story file is read again on every call. Each file line is one story page, and <br>
        // marks a line break inside it.
        string[] line_data = File.ReadAllLines(Application.dataPath + "/MOD/objects/intro_story.txt");
        // After the last line has been shown, every later call clears the text.
        if (INTRO_story_id < line_data.Length)
        {
            // The loop only stops at line_data[INTRO_story_id]. It shows that line and advances
            // the id for the next call.
            for (int a = 0; a < line_data.Length; a++) {
                if (a == INTRO_story_id) {
                    string line_data_string = line_data[a].Replace("<br>", "\n");
                    INTRO_story_text.text = line_data_string;
                    INTRO_story_id++;
                    return;
                }
            }
        }
        else {
            INTRO_story_text.text = "";
        }
    }

    public void skip() {
        if (!has_skipped) {
            INTRO_story_text.color = new Color(1, 1, 1, 0);
            has_skipped = true;
            // Moves the fly-in animation to the 91.5 s mark so the time before it is not played.
            cam_anime["new_campaign_fly_in"].time = 91.5f;
        }
    }

    public void backtotitle() {
        SceneManager.LoadScene("title");
    }

    public void openNewPilotName() {
        panel_new_campaign_name.SetActive(true);
        if (MAIN_title != null)
        {
            MAIN_title.GetComponent<MAIN_title>().setUIColors();
        }
        // An empty field gets a random default such as NewPilot_4821. The int Random.Range
        // excludes its upper bound, so the suffix runs from 1001 to 9998.
        if (new_campaign_pilot_name.text == "" || new_campaign_pilot_name.text == null)
        {
            new_campaign_pilot_name.text = "NewPilot_" + UnityEngine.Random.Range(1001, 9999).ToString();
        }
        new_campaign_pilot_name.Select();
        new_campaign_pilot_name.ActivateInputField();
        txt_pilot_name_title.text = "Enter Pilot Name";
    }

    public void continueToFace() {
        // The name is also the save folder name, so an existing folder under MOD/saves rejects it.
        // createNewCampaignData checks this again.
        if (Directory.Exists(Application.dataPath + "/MOD/saves/" + new_campaign_pilot_name.text) == false) {
            panel_new_campaign_name.SetActive(false);
            // Each continue step resumes the fly-in animation from a fixed time for the next
            // stage: 94.1, 98.01, 101.01 and finally 103.01 seconds.
            cam_anime["new_campaign_fly_in"].time = 94.1f;
            cam_anime.Play("new_campaign_fly_in");
        }
        else {
            txt_pilot_name_title.text = "Error Duplicate Pilot Name";
        }
    }

    public void openNewPilotFace() {
        // The name is taken here, when the face panel opens, and createNewCampaign later saves
        // under it.
        PILOT_LOAD_NAME = new_campaign_pilot_name.text;

        panel_new_campaign_face.SetActive(true);
        if (MAIN_title != null)
        {
            MAIN_title.GetComponent<MAIN_title>().setUIColors();
        }
        // scrollGender resets the face and accessory sliders to 0. scrollFace and scrollAccessory
        // then load the sprites for those indices.
        scrollGender(1);
        scrollFace();
        scrollAccessory();
    }

    public void continueToFaction() {
        panel_new_campaign_face.SetActive(false);
        cam_anime["new_campaign_fly_in"].time = 98.01f;
        cam_anime.Play("new_campaign_fly_in");
    }

    public void openNewPilotFaction() {
        panel_new_campaign_faction.SetActive(true);
        if (MAIN_title != null)
        {
            MAIN_title.GetComponent<MAIN_title>().setUIColors();
        }
        scrollFaction();
    }

    public void openNewPilotProfession()
    {
        // The faction panel is closed here, not in a continue method, so the profession panel
        // follows it without a camera move.
        panel_new_campaign_faction.SetActive(false);
        panel_new_campaign_profession.SetActive(true);
        if (MAIN_title != null)
        {
            MAIN_title.GetComponent<MAIN_title>().setUIColors();
        }
        scrollProfession();
    }

    public void continueToStation() {
        panel_new_campaign_profession.SetActive(false);
        cam_anime["new_campaign_fly_in"].time = 101.01f;
        cam_anime.Play("new_campaign_fly_in");
    }

    public void createNewCampaign() {
        panel_new_campaign_profession.SetActive(false);
        panel_new_campaign_console.SetActive(true);
        if (MAIN_title != null)
        {
            MAIN_title.GetComponent<MAIN_title>().setUIColors();
        }
        back_btn.SetActive(false);
        skip_btn.SetActive(false);
        // Every new pilot gets this starting ship. Its name is also the base name of the ship .txt
        // and .png that createNewCampaignData copies.
        PILOT_STARTSHIP = "ship_data_(excavation_escort_1_startship)";
        if (PILOT_LOAD_NAME != "")
        {
            StartCoroutine(createNewCampaignData());
        }
    }


    public IEnumerator createNewCampaignData()
    {
        string folderpath = Application.dataPath + "/MOD/saves/";
        string foldername = PILOT_LOAD_NAME;
        // The folder is checked again because it could have appeared after continueToFace. If it
        // exists, only a console message is written.
        if (Directory.Exists(folderpath + foldername) == false)
        {
            newcampaign_status.text = "Pilot injection sequence initiated.\nLocating Astrox files.\n";
            Directory.CreateDirectory(folderpath + foldername);
            updateConsole("Generating " + foldername + "/");
            // The short waits between steps spread the work over several frames, so the console
            // shows each line as it is added.
            yield return new WaitForSeconds(0.1f);

            Directory.CreateDirectory(folderpath + foldername + "/sectors");
            updateConsole("Generating " + foldername + "/sectors");
            yield return new WaitForSeconds(0.1f);

            Directory.CreateDirectory(folderpath + foldername + "/stations");
            updateConsole("Generating " + foldername + "/stations");
            yield return new WaitForSeconds(0.1f);

            Directory.CreateDirectory(folderpath + foldername + "/ships");
            updateConsole("Generating " + foldername + "/ships");
            yield return new WaitForSeconds(0.1f);

            Directory.CreateDirectory(folderpath + foldername + "/factions");
            updateConsole("Generating " + foldername + "/factions");
            yield return new WaitForSeconds(0.1f);

            Directory.CreateDirectory(folderpath + foldername + "/journal");
            updateConsole("Generating " + foldername + "/journal");
            yield return new WaitForSeconds(0.1f);

            Directory.CreateDirectory(folderpath + foldername + "/structures");
            updateConsole("Generating " + foldername + "/structures");
            yield return new WaitForSeconds(0.1f);

            // Create the player data template
            string template_data_file = folderpath + "newplayer_data.txt";
            string create_data_file = folderpath + foldername + "/player_data.txt";

            FileInfo fi_data_file = new FileInfo(template_data_file);
            fi_data_file.CopyTo(create_data_file, true);
            updateConsole("Generating " + foldername + "/player_data.txt");
            yield return new WaitForSeconds(0.1f);


            // Create the player options file.
            string template_opt_file = folderpath + "newplayer_options.txt";
            string create_opt_file = folderpath + foldername + "/player_options.txt";

            FileInfo fi_opt_file = new FileInfo(template_opt_file);
            fi_opt_file.CopyTo(create_opt_file, true);
            updateConsole("Generating " + foldername + "/player_options.txt");
            yield return new WaitForSeconds(0.1f);

            if (MAIN_title != null) {
                // <UI_SCALE> is filled with the title scene's scale to two decimals, e.g. 1.25.
                // Without MAIN_title the placeholder stays in the file.
                string newplayer_data_to_new_data = File.ReadAllText(create_opt_file)
                    .Replace("<UI_SCALE>", MAIN_title.GetComponent<MAIN_title>().OPTION_ui_scale.ToString("F2"));
                File.WriteAllText(create_opt_file, newplayer_data_to_new_data);
                yield return new WaitForSeconds(0.1f);
            }

            File.WriteAllText(folderpath + foldername + "/player_database.txt", "// SPECIAL ITEMS DATABASE \r\n");
            File.WriteAllText(folderpath + foldername + "/log_notifications.txt", "//; LOG DATA (Astrox Imperium) ");
            File.WriteAllText(folderpath + foldername + "/log_market.txt", "//; LOG DATA (Astrox Imperium) ");
            File.WriteAllText(folderpath + foldername + "/log_university.txt", "//; LOG DATA (Astrox Imperium) ");
            File.WriteAllText(folderpath + foldername + "/log_refinery.txt", "//; LOG DATA (Astrox Imperium) ");
            File.WriteAllText(folderpath + foldername + "/log_fabricator.txt", "//; LOG DATA (Astrox Imperium) ");
            File.WriteAllText(folderpath + foldername + "/log_missions.txt", "//; LOG DATA (Astrox Imperium) ");
            File.WriteAllText(folderpath + foldername + "/log_shipyard.txt", "//; LOG DATA (Astrox Imperium) ");
            File.WriteAllText(folderpath + foldername + "/log_merc.txt", "//; LOG DATA (Astrox Imperium) ");

            string newplayer_data_to_new_data2 = File
                .ReadAllText(create_data_file)
                .Replace("<PILOTNAME>", PILOT_LOAD_NAME);
            newplayer_data_to_new_data2 = newplayer_data_to_new_data2
                .Replace("<STARTSHIP>", PILOT_STARTSHIP);
            // <FACE1> gets the face file name and <FACE2> the accessory file name chosen on the
            // face panel.
            newplayer_data_to_new_data2 = newplayer_data_to_new_data2
                .Replace("<FACE1>", face_filename);
            newplayer_data_to_new_data2 = newplayer_data_to_new_data2
                .Replace("<FACE2>", accessory_filename);
            
            // Skills creator:
            string skills_string = "<SKILLS>\r\n";
            // A profession line is split on ';'. Field 1 is written to <PROFESSION_ID>, and field
            // 7 is a comma list of pairs joined by '-'. For example, "3-2,8-1" gives SKILL;3;2;0;0
            // and SKILL;8;1;0;0. Because skills_string starts with <SKILLS>, the replacement keeps
            // the tag and puts these lines under it.
            string[] profession_info = professions_data[profession_id].Split(';');
            newplayer_data_to_new_data2 = newplayer_data_to_new_data2
                .Replace("<PROFESSION_ID>", profession_info[1]);
            string[] profession_skills = profession_info[7].Split(',');
            foreach(string data1 in profession_skills) {
                string[] data2 = data1.Split('-');
                skills_string += "SKILL;" + data2[0] + ";" + data2[1] + ";0;0\r\n";
            }
            newplayer_data_to_new_data2 = newplayer_data_to_new_data2
                .Replace("<SKILLS>", skills_string);

            File.WriteAllText(create_data_file, newplayer_data_to_new_data2);
            updateConsole("Updating " + foldername + "/player_data.txt");
            yield return new WaitForSeconds(0.1f);

            // COPY FACTIONS Data
            var file_factions = new DirectoryInfo(Application.dataPath + "/MOD/factions/").GetFiles();
            foreach (var file in file_factions)
            {
                string pathFile = System.IO.Path.Combine(folderpath + foldername + "/factions/", file.Name);
                file.CopyTo(pathFile, false);
                updateConsole("Generating " + foldername + "/factions/" + file.Name);
                yield return null;
            }

            // assign faction the player joined.
            string all_factions = File.ReadAllText(folderpath + foldername + "/factions/factions_database.txt");
            // Field 3 of the chosen faction line is the name shown on the panel. In the copied
            // database the text "<name>;0.0" becomes "<name>;5.0", e.g. Alpha;0.0 becomes
            // Alpha;5.0. Replace changes every occurrence, and nothing changes if the stored value
            // is not exactly 0.0.
            string[] faction_selected_data = factions_data[faction_id].Split(';');
            string faction_to_change = faction_selected_data[3] + ";0.0";
            string faction_selected_replacevalue = faction_selected_data[3] + ";5.0";
            string all_factions_subst = all_factions.Replace(faction_to_change, faction_selected_replacevalue);
            File.WriteAllText(folderpath + foldername + "/factions/factions_database.txt", all_factions_subst);

            updateConsole("Factions Generation Complete");
            yield return null;

            // COPY SECTORS FILE
            var file_sectors = new DirectoryInfo(Application.dataPath + "/MOD/sectors/").GetFiles();
            // Sector and station files are copied the same way, one per frame.
            foreach (var file in file_sectors)
            {
                string pathFile = System.IO.Path.Combine(folderpath + foldername + "/sectors/", file.Name);
                file.CopyTo(pathFile, false);
                updateConsole("Generating " + foldername + "/sectors/" + file.Name);
                yield return null;
            }
            updateConsole("Sector Generation Complete");
            yield return new WaitForSeconds(0.1f);

            // COPY STATIONS FILES
            var file_stations = new DirectoryInfo(Application.dataPath + "/MOD/stations/").GetFiles();
            foreach (var file in file_stations)
            {
                string pathFile = System.IO.Path.Combine(folderpath + foldername + "/stations/", file.Name);
                file.CopyTo(pathFile, false);
                updateConsole("Generating " + foldername + "/stations/" + file.Name);
                yield return null;
            }
            updateConsole("Station Generation Complete");
            yield return new WaitForSeconds(0.1f);

            // Copying ship data file for the Player's starting free ship.

            string startship_file = Application.dataPath + "/MOD/ships/" + PILOT_STARTSHIP + ".txt";
            // The copy's name is written out in full and matches PILOT_STARTSHIP as
            // createNewCampaign sets it. Changing one requires changing the other.
            string create_startship_file = folderpath + foldername + "/ships/ship_data_(excavation_escort_1_startship).txt";

            FileInfo fi_startship_file = new FileInfo(startship_file);
            fi_startship_file.CopyTo(create_startship_file, true);

            // startship file image.
            string startship_image_file = Application.dataPath + "/MOD/ships/" + PILOT_STARTSHIP;
            string create_startship_image_file = folderpath + foldername + "/ships/ship_data_(excavation_escort_1_startship).png";
            FileInfo startship_image_info = new FileInfo(startship_image_file + ".png");
            startship_image_info.CopyTo(create_startship_image_file, true);

            updateConsole("Generating " + fi_startship_file.Name);
            yield return null;

            updateConsole("New Pilot " + PILOT_LOAD_NAME + " has been created.\nThanks for playing game :) I hope you have fun.");
            yield return null;
            one_moment_please_txt.GetComponent<Text>().text = "1.618 moments please...";
            yield return null;

            cam_anime["new_campaign_fly_in"].time = 103.01f;
            cam_anime.Play("new_campaign_fly_in");

            FADER_anime.Play("new_campaign_fadeout");
            // The 3 second delay lets the fade-out play before loadSavedGameSlot starts loading
            // the main scene.
            Invoke("loadSavedGameSlot", 3.0f);

            yield return null;
        }
        else
        {
            updateConsole("Pilot name " + PILOT_LOAD_NAME + " already exists.");
            yield return null;
        }
    }

    /// <summary>
    /// Keeps the console short. Once the text splits into more than 27 parts, only the last 27
    /// parts are kept, minus any empty ones, and then the new line is added. Example: text of 29
    /// lines ending in a newline splits into 30 parts, indexes 3 to 29 are kept, and the empty last
    /// one is dropped. That leaves 26 old lines plus the new one.
    /// </summary>
    public void updateConsole(string addline) {
        string outputFullStr = null;
        string[] stringSeparators = new string[] { "\n" };
        string[] textLines = newcampaign_status.text.Split(stringSeparators, StringSplitOptions.None);
        int maxLineCount = 27;
        if (textLines.Length > maxLineCount) {
            for (int a = textLines.Length - maxLineCount; a < textLines.Length; a++) {
                if (textLines[a] != "") {
                    outputFullStr += textLines[a] + "\n";
                }
            }
            newcampaign_status.text = outputFullStr;
            newcampaign_status.text += addline + "\n";
        }
        else {
            newcampaign_status.text += addline + "\n";
        }
    }

    public void loadNPCHeads() {
        string folderpath = Application.dataPath + "/MOD/scripting/npcs/faces/";
        var info = new DirectoryInfo(folderpath);
        var fileInfo = info.GetFiles("*.png");
        foreach (FileInfo file in fileInfo) {
            string _file = file.Name;
            // The face type is the text before the first underscore, e.g. male_03.png is a male
            // face. Files with other prefixes are ignored.
            string[] _file_std = _file.Split('_');
            if (_file_std[0] == "male") {
                NPC_male_heads.Add(_file);
            }
            if (_file_std[0] == "female") {
                NPC_female_heads.Add(_file);
            }
            if (_file_std[0] == "accessory") {
                NPC_accessory_heads.Add(_file);
            }
        }
    }

    public void loadFactions() {
        string[] file_factions = File.ReadAllLines(Application.dataPath + "/MOD/factions/factions_database.txt");
        foreach (string line in file_factions) {
            string[] line_std = line.Split(';');
            // Only lines whose first ';' field is FACTION are kept. The slider range then covers
            // exactly the kept lines.
            if (line_std[0] == "FACTION") {
                factions_data.Add(line);
            }
        }
        slider_faction.minValue = 0;
        slider_faction.maxValue = factions_data.Count - 1;
    }

    public void loadProfessions() {
        string[] file_profession = File.ReadAllLines(Application.dataPath + "/MOD/professions/professions_database.txt");
        foreach (string line1 in file_profession)
        {
            // Tabs are removed before splitting, so fields may be aligned with tabs in the file.
            string line = line1.Replace("\t", "");
            string[] line_std = line.Split(';');
            if (line_std[0] == "PROFESSION")
            {
                // Field 6 must parse as an int. A negative value keeps the profession off the
                // list, and a non-numeric value throws FormatException.
                if (int.Parse(line_std[6]) >= 0) {
                    professions_data.Add(line);
                }
            }
        }
        slider_profession.minValue = 0;
        slider_profession.maxValue = professions_data.Count - 1;
    }

    /// <summary>
    /// Switching gender resets face_id and both sliders to 0 and shows the first face of that
    /// gender's list. The face lists must not be empty.
    /// </summary>
    public void scrollGender(int gender) {
        gender_id = gender;
        face_id = 0;
        if (gender_id == 1) {
            txt_gender.text = "Male";
            face_filename = NPC_male_heads[face_id];
            slider_face.minValue = 0;
            slider_face.maxValue = NPC_male_heads.Count - 1; ;
        }
        else {
            face_filename = NPC_female_heads[face_id];
            txt_gender.text = "Female";
            slider_face.minValue = 0;
            slider_face.maxValue = NPC_female_heads.Count - 1;
        }
        face_1.sprite = loadFace(face_filename);

        slider_accessory.minValue = 0;
        slider_accessory.maxValue = NPC_accessory_heads.Count - 1;

        slider_face.value = 0;
        slider_accessory.value = 0;
    }

    public Slider slider_face;
    public Slider slider_accessory;
    public Slider slider_faction;
    public Slider slider_profession;

    public void scrollFace() {
        int a = 0;
        if (gender_id == 1) {
            // The slider clamps its own value, so these wrap checks only matter for an index
            // outside the list, where above the last index gives 0 and below 0 gives the last
            // index.
            a = Mathf.RoundToInt(slider_face.value);
            if (a > NPC_male_heads.Count - 1) { a = 0; }
            if (a < 0) { a = NPC_male_heads.Count - 1; }
            face_filename = NPC_male_heads[a];
        }
        else {
            a = Mathf.RoundToInt(slider_face.value);
            if (a < 0) { a = NPC_female_heads.Count - 1; }
            if (a > NPC_female_heads.Count - 1) { a = 0; }
            face_filename = NPC_female_heads[a];
        }
        face_id = a;
        face_1.sprite = loadFace(face_filename);
    }

    public void clickScrollFace(int val) {
        // val is added to the slider value, e.g. 1 or -1. The slider clamps the result, so
        // stepping past either end stops there.
        slider_face.value +=  val;
    }

    public void scrollAccessory() {
        int a = Mathf.RoundToInt(slider_accessory.value);
        if (a > NPC_accessory_heads.Count - 1) { a = 0; }
        if (a < 0) { a = NPC_accessory_heads.Count - 1; }
        // accessory_filename later fills <FACE2> in the player data.
        accessory_filename = NPC_accessory_heads[a];
        accessory_id = a;
        face_2.sprite = loadFace(accessory_filename);
    }

    public void clickScrollAccessory(int val)
    {
        slider_accessory.value +=  val;
    }

    public void scrollFaction() {
        int a = Mathf.RoundToInt(slider_faction.value);
        if (a > factions_data.Count - 1) { a = 0; }
        if (a < 0) { a = factions_data.Count - 1; }
        string[] faction_element = factions_data[a].Split(';');
        // Faction line fields used here: 3 is the name, 5 the image file in MOD/factions, and 7
        // the description.
        faction_filename = faction_element[5];
        faction_id = a;
        txt_faction.text = faction_element[3];
        txt_faction_desc.text = faction_element[7];
        faction.sprite = loadFaction(faction_filename);
    }

    public void clickScrollFaction(int val) {
        slider_faction.value += val;
    }

    public void scrollProfession() {
        int a = Mathf.RoundToInt(slider_profession.value);
        if (a > professions_data.Count - 1) { a = 0; }
        if (a < 0) { a = professions_data.Count - 1; }
        string[] profession_element = professions_data[a].Split(';');
        // Profession fields used here: 3 is the image file in MOD/professions, 4 the name, and 11
        // the description, where [n] becomes a blank line. The image is drawn on the faction
        // sprite renderer and replaces the faction image.
        profession_filename = profession_element[3];
        profession_id = a;
        txt_profession.text = profession_element[4];
        txt_profession_desc.text = profession_element[11].Replace("[n]", "\n\n");
        faction.sprite = loadProfession(profession_filename);
    }

    public void clickScrollProfession(int val) {
        slider_profession.value += val;
    }

    /// <summary>
    /// Builds a sprite at 100 pixels per unit with a centred pivot from a PNG in the faces folder.
    /// A missing file returns null, which clears the renderer it is assigned to.
    /// </summary>
    public Sprite loadFace(string face) {
        string path = Application.dataPath + "/MOD/scripting/npcs/faces/" + face;
        Texture2D SpriteTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        if (File.Exists(path)) {
            byte[] bytes1 = File.ReadAllBytes(path);
            SpriteTexture.LoadImage(bytes1);
            Sprite loadedSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0.5f, 0.5f), 100.0f);
            return loadedSprite;
        }
        return null;
    }

    /// <summary>
    /// Works like loadFace but reads from MOD/factions.
    /// </summary>
    public Sprite loadFaction(string fac) {
        string path = Application.dataPath + "/MOD/factions/" + fac;
        Texture2D SpriteTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        if (File.Exists(path)) {
            byte[] bytes1 = File.ReadAllBytes(path);
            SpriteTexture.LoadImage(bytes1);
            Sprite loadedSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0.5f, 0.5f), 100.0f);
            return loadedSprite;
        }
        return null;
    }

    /// <summary>
    /// Works like loadFace but reads from MOD/professions.
    /// </summary>
    public Sprite loadProfession(string fac)
    {
        string path = Application.dataPath + "/MOD/professions/" + fac;
        Texture2D SpriteTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        if (File.Exists(path))
        {
            byte[] bytes1 = File.ReadAllBytes(path);
            SpriteTexture.LoadImage(bytes1);
            Sprite loadedSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0.5f, 0.5f), 100.0f);
            return loadedSprite;
        }
        return null;
    }
    
    /// <summary>
    /// Runs by name through Invoke 3 seconds after the save is built. It passes the pilot name and
    /// the new_campaign_load flag to MAIN_title before loading the main scene.
    /// </summary>
    public void loadSavedGameSlot() {
        
        if (MAIN_title != null) {
            MAIN_title.GetComponent<MAIN_title>().PILOT_LOAD_NAME = PILOT_LOAD_NAME;
            MAIN_title.GetComponent<MAIN_title>().new_campaign_load = true;
        }
        panel_loading.SetActive(true);
        StartCoroutine(asyncLoadSceneMain());
    }

    public IEnumerator asyncLoadSceneMain() {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("main");
        // The bar follows the load progress each frame until the load is done.
        while (!asyncLoad.isDone)
        {
            scene_load_pbar.fillAmount = asyncLoad.progress;
            yield return null;
        }
    }

    public void randomizeCharacter() {
        // The int Random.Range(0, 2) returns 0 or 1, so either gender can be chosen. The face and
        // accessory values are drawn across each whole list because the upper bound is exclusive.
        scrollGender(UnityEngine.Random.Range(0, 2));
        if (gender_id == 0)
        {
            slider_face.value = UnityEngine.Random.Range(0, NPC_female_heads.Count);
        }
        else {
            slider_face.value = UnityEngine.Random.Range(0, NPC_male_heads.Count);
        }
        slider_accessory.value = UnityEngine.Random.Range(0, NPC_accessory_heads.Count);
    }
}
