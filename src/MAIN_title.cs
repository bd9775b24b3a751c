/*
 * Drives the title screen: on start it reads the devlog and the semicolon-separated config file
 * under the MOD folder, applies audio, resolution and quality settings, starts a random music
 * track and fades the screen in. Menu buttons call the public methods. Each one closes every panel
 * and fades one panel in through a shared alpha field. For a new campaign, sandbox, mod tools or a
 * chosen save, it instead plays a fade-out and loads a scene asynchronously while filling a
 * progress bar. The OPTION_ fields are the state shared by the config file, the options widgets
 * and the engine: loadConfig fills them from disk, updateOptions fills them from the widgets,
 * saveGameOptions writes them back and reloads, and refreshScreen pushes them to Screen and
 * QualitySettings. Save slots are built from each pilot folder's player_data.txt, and backups are
 * zip files of those folders that can be listed, created or restored.
 */
using System;
using System.Threading;
using System.Linq ;
using System.IO;
using System.Collections ;
using System.Collections.Generic ;
using System.IO.Compression ;
using System.Runtime.InteropServices ;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI ;
using UnityEngine.SceneManagement ;
using UnityEngine.Audio ;
using UnityEngine.PostProcessing ;

public class MAIN_title : MonoBehaviour
{
    /// <summary>
    /// Keeps one live title object across scene loads. The first instance registers itself and
    /// survives loading. Any later instance destroys the GameObject already registered and takes
    /// its place, so the newest copy from a reloaded title scene is the one kept.
    /// </summary>
    private void Awake()
    {
        // Forces the en-US culture on this thread so float.Parse, double.Parse and ToString use a
        // '.' decimal separator. The config and save data are written and read with that format,
        // so on a system whose culture uses a comma for decimals, parsing would fail without this
        // line.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

        if (MAIN_title_GO == null)
        {
            MAIN_title_GO = this.gameObject ;
            DontDestroyOnLoad(this.gameObject) ;
        }
        else
        {
            Destroy(MAIN_title_GO) ;
            MAIN_title_GO = this.gameObject ;
            DontDestroyOnLoad(this.gameObject) ;
        }
    }

    public PostProcessingProfile postProcProf ;
    public AudioMixer AUDIO_mixer ;

    public string DEVLOG_data ;
    public Text DEVLOG_txt ;

    public Camera TITLE_camera ;
    public GameObject MAIN_music ;

    public GameObject panel_continue ;
    public GameObject panel_loading ;
    public GameObject panel_options ;
    public GameObject panel_credits ;
    public GameObject panel_devlog ;

    public Animation fader_anime ;

    public string PILOT_LOAD_NAME ;
    public string PILOT_STARTSHIP ;

    public Text title_screen_status ;

    public GameObject FADER ;
    public GameObject one_moment_please_txt ;
    public GameObject item_saved_game_slot ;
    public GameObject list_saved_game_content_box ;
    /// <summary>
    /// Names of music clips loaded through Resources by playMusicTrack; Start appends twelve names
    /// to whatever the list already holds.
    /// </summary>
    public List<string> AUDIO_MUSIC_filenames = new List<string>() ;
    /// <summary>
    /// UI sound clips indexed directly by playGUISFX; the calls in this class use indices 0 to 4,
    /// so the array needs at least five entries.
    /// </summary>
    public AudioClip[] GUISFX = new AudioClip[5] ;

    public Dropdown SCREENRES_dropdown ;
    public Dropdown SCREENRES_quality ;

    /// <summary>
    /// Static, so the last loaded music clip is shared by every instance of this class rather than
    /// held per object.
    /// </summary>
    public static AudioClip AUDIO_MUSIC ;

    public AudioSource GAME_audio_music ;
    public AudioSource GAME_audio_sfx ;
    public AudioSource GAME_audio_ui ;
    public CanvasScaler canvas_scaler ;

    public Slider slider_music_volume ;
    public Slider slider_sfx_volume ;	
    public Slider slider_ui_volume ;
    public Slider slider_ui_scale ;
    
    public Toggle toggle_vsync ;
    public Toggle toggle_depth ;
    public Toggle toggle_blur ;
    public Toggle toggle_bloom ;
    public Toggle toggle_exposure ;
    public Toggle toggle_fullscreen ;
    public Toggle toggle_soft_particles ;
    public Toggle toggle_anti_aliasing ;
    public Toggle toggle_texture_quality ;

    /// <summary>
    /// Volumes are linear slider values. Wherever they reach the mixer they are first lifted to at
    /// least 0.001, because the mixer receives 20*log10 of them.
    /// </summary>
    public float OPTION_music_vol ;
    public float OPTION_sfx_vol ;
    public float OPTION_ui_vol ;
    public float OPTION_ui_scale ;
    public bool OPTION_vsync ;
    public bool OPTION_depth ;
    public bool OPTION_blur ;
    public bool OPTION_bloom ;
    public bool OPTION_exposure ;
    public bool OPTION_fullscreen ;
    /// <summary>
    /// Resolution as text such as "1920x1080"; refreshScreen splits it on 'x' and falls back to the
    /// window size when it does not give exactly two parts.
    /// </summary>
    public string OPTION_screen_resolution ;
    /// <summary>
    /// Index into QualitySettings.names, also used as the quality dropdown's value.
    /// </summary>
    public int OPTION_screen_quality ;
    public bool OPTION_soft_particles ;
    public bool OPTION_anti_aliasing ;
    public bool OPTION_texture_quality ;
    public int OPTION_platform ;
    /// <summary>
    /// UI tint colors stored in the config as four comma-separated floats r,g,b,a; setUIColors
    /// applies them to tagged objects.
    /// </summary>
    public Color OPTION_ui_color_1 ;
    public Color OPTION_ui_color_2 ;
    public Color OPTION_ui_color_3 ;  
    
    public GameObject PANEL_delete ;
    public string PILOT_DELETE_NAME ;
    public Text delete_pilot_name ;
    public InputField OPTION_custom_resolution ;

    public Text devlog_timestamp ;

    public Text VERSION_build ;
    public Text VERSION_devlog ;
    public string VERSION_build_number ;

    public Text SAVE_OPTIONS_text ;
    /// <summary>
    /// Seconds left to show the saving label; saveGameOptions sets it to 1 and Update counts it
    /// down.
    /// </summary>
    public float SAVE_OPTIONS_timer ;

    public GameObject TITLE_cam ;
    public Vector3[] TITLE_cam_lookat_pos ;
    /// <summary>
    /// Camera position index set by the panel openers: 0 when panels close, 1 for saves, 2 for
    /// options, 3 for devlog and credits.
    /// </summary>
    public int TITLE_cam_pos_id ;

    public Light helmet_light ;

    public float timer ;

    public Image scene_load_pbar ;
    public bool new_campaign_load ;

    /// <summary>
    /// One field for all panel fades: FadeInPanel resets it to 0, and every running DoFade adds to
    /// it, so starting a new fade also restarts any fade still in progress.
    /// </summary>
    public float alpha_fade ;
    public float loader_pbar_booster ;

    public static GameObject MAIN_title_GO ;

    /// <summary>
    /// Sets default labels and state and assumes fullscreen until the config says otherwise. It
    /// then fills the music list and hands the rest of startup to the setupTitle coroutine, so the
    /// steps are spread over several frames.
    /// </summary>
    private void Start()
    {
        SAVE_OPTIONS_text.text = "SAVE TITLE OPTIONS" ;
        SAVE_OPTIONS_timer = 0 ;

        OPTION_fullscreen = true ;

        TITLE_cam_pos_id = 0 ;

        VERSION_build.text = "Version : Development Build " ;
        VERSION_devlog.text = "DevLog : " ;

        AUDIO_MUSIC_filenames.Add("cryosleep") ;
        AUDIO_MUSIC_filenames.Add("digital_snow") ;
        AUDIO_MUSIC_filenames.Add("dronecom") ;
        AUDIO_MUSIC_filenames.Add("drones_drifting_softly") ;
        AUDIO_MUSIC_filenames.Add("find_timeless") ;
        AUDIO_MUSIC_filenames.Add("flamingo_nebula") ;
        AUDIO_MUSIC_filenames.Add("ice_drifts_down") ;
        AUDIO_MUSIC_filenames.Add("necro_mortici") ;
        AUDIO_MUSIC_filenames.Add("passing_thru") ;
        AUDIO_MUSIC_filenames.Add("pulsation") ;
        AUDIO_MUSIC_filenames.Add("saltless_sea") ;
        AUDIO_MUSIC_filenames.Add("wayfair") ;

        StartCoroutine(setupTitle()) ;
    }

    /// <summary>
    /// Runs startup in a fixed order with waits totalling about 3.4 seconds (0.15 + 1 + 1 + 1 +
    /// 0.25). The fader is shown first to hide the steps, and config loads before the options
    /// window opens, which loads it again and fills the widgets. Music starts after the mixer
    /// levels are set, and closeAllPanels runs before the fade-in so the title appears with no
    /// panel open.
    /// </summary>
    public IEnumerator setupTitle()
    {
        FADER.SetActive(true) ;
        yield return new WaitForSeconds(0.15f) ;

        loadDEVLOG() ;
        yield return new WaitForSeconds(1f) ;

        loadConfig() ;
        yield return new WaitForSeconds(1f) ;

        openOptionsWindow() ;
        yield return new WaitForSeconds(1f) ;

        playMusicTrack() ;
        yield return new WaitForSeconds(0.25f) ;

        closeAllPanels() ;

        fadein() ;
        yield break ;
    }

    /// <summary>
    /// In windowed mode, polls the window size every frame; when it changes, the new size becomes
    /// the stored resolution and refreshScreen rescales the UI. Example: resizing the window to
    /// 1280x720 stores "1280x720" and sets the UI scale slider range to 0.4–0.667.
    /// </summary>
    private void Update()
    {
        if(!OPTION_fullscreen)
        {
            if(OPTION_screen_resolution != Screen.width.ToString() + "x" + Screen.height.ToString())
            {
            OPTION_screen_resolution = Screen.width.ToString() + "x" + Screen.height.ToString() ;
            OPTION_custom_resolution.text = OPTION_screen_resolution ;
            refreshScreen() ;   
            }
        }

        // Shows the saving label while the timer set by saveGameOptions runs down, about one
        // second, then switches back to the normal label.
        if(SAVE_OPTIONS_text != null)
        {
            if(SAVE_OPTIONS_timer > 0)
            {
                SAVE_OPTIONS_timer -= Time.deltaTime ;
                SAVE_OPTIONS_text.text = "SAVING CHANGES" ;
            }
            else
            {
                SAVE_OPTIONS_text.text = "SAVE TITLE OPTIONS" ;
                
            }
        }
    }

    public void fadein()
    {
        fader_anime.Play("fade_in_title") ;
    }

    public void loadDEVLOG()
    {
        // Reads the update notes line by line. A line whose first space-separated word is BUILD,
        // in any letter case, sets the build number from its second word; every other line is
        // appended to the devlog text. Example: "build 42" shows "b42" as the version and "DevLog
        // : 42" on the devlog label.
        string[] file = File.ReadAllLines(Application.dataPath + "/MOD/game_updates.txt") ;
        string tmp_str = "" ;

        for (int i = 0 ; i < file.Length ; i++)
        {
            string[] tmp = file[i].Split(' ') ;

            if (tmp[0].ToUpper() == "BUILD")
            {
                VERSION_build_number = tmp[1] ;
                VERSION_build.text = "b" + tmp[1] ;
                VERSION_devlog.text = "DevLog : " + tmp[1] ;
            }
            else
            {
                tmp_str = tmp_str + file[i] + "\n" ;
            }
        }

        DEVLOG_txt.text = tmp_str ;

        // Runs after the loop, so the file's last write time is appended to whatever devlog label
        // the last BUILD line set.
        DateTime lastWriteTime = System.IO.File.GetLastWriteTime(Application.dataPath + "/MOD/game_updates.txt") ;
        devlog_timestamp.text = "Last Updated: " + lastWriteTime.ToString() ;
        VERSION_devlog.text = VERSION_devlog.text + " / " + lastWriteTime.ToString() ;
    }

    public void closeAllPanels()
    {
        // The whole block, including the camera reset, is skipped when panel_continue is
        // unassigned.
        if(panel_continue != null)
        {
            panel_continue.SetActive(false) ;
            panel_loading.SetActive(false) ;
            panel_options.SetActive(false) ;

            PANEL_delete.SetActive(false) ;
            panel_credits.SetActive(false) ;
            panel_devlog.SetActive(false) ;

            TITLE_cam_pos_id = 0 ;

        }
    }

    public void ResetTitleCamPos()
    {
        TITLE_cam_pos_id = 0 ;
    }

    /// <summary>
    /// Plays UI sound 2 and then hides every panel.
    /// </summary>
    public void closePanel()
    {
        playGUISFX(2) ;
        closeAllPanels() ;
    }

    /// <summary>
    /// Opens the saved-game list. It plays a sound, moves the camera index to 1 and fades the panel
    /// in. It then destroys the existing slot items and starts loadUpSaves, which adds one slot per
    /// pilot folder.
    /// </summary>
    public void openContiunePanel()
    {
        playGUISFX(1) ;
        closeAllPanels() ;

        TITLE_cam_pos_id = 1 ;
        FadeInPanel(panel_continue) ;
        foreach (Transform tmp in list_saved_game_content_box.transform)
        {
            Destroy(tmp.gameObject) ;
        }

        StartCoroutine(loadUpSaves()) ;
    }

    /// <summary>
    /// Scans each subfolder of the saves folder. A folder with player_data.txt becomes a slot item,
    /// followed by a 0.15-second wait so slots appear one by one; a folder without the file is
    /// skipped after one frame. Each line is split on ';' and read as PLAYER;key;value for name,
    /// credits, playtime, level and the two face image names.
    /// </summary>
    public IEnumerator loadUpSaves()
    {
        string savegames_folder = Application.dataPath + "/MOD/saves/" ;

        string[] dirs = Directory.GetDirectories(savegames_folder) ;

        string pilot_name = "" ;

        string tmp = "" ;
        double pilot_credits_number = 0 ;
        string pilot_time = "" ;

        string pilot_lvl = "" ;

        string pilot_face_1 = "" ;
        string pilot_face_2 = "" ;

        foreach (string dir in dirs)
        {
            // GetDirectories returns full paths here, and Path.Combine returns its second argument
            // when that is rooted, so path equals dir.
            string path = System.IO.Path.Combine(savegames_folder, dir) ;
            
            if (System.IO.File.Exists(path + "/player_data.txt"))
            {
            foreach (var line in System.IO.File.ReadAllLines(path + "/player_data.txt"))
            {
                string[] tmp_data = line.Split(';') ;            

                if (tmp_data[0] == "PLAYER" && tmp_data[1] == "name")
                {
                    pilot_name = tmp_data[2] ;
                }

                if (tmp_data[0] == "PLAYER" && tmp_data[1] == "credits")
                {
                    tmp = tmp_data[2] ;
                    pilot_credits_number = double.Parse(tmp) ;
                }

                if (tmp_data[0] == "PLAYER" && tmp_data[1] == "playtime")
                {
                    pilot_time = tmp_data[2] ;
                }

                if (tmp_data[0] == "PLAYER" && tmp_data[1] == "level")
                {
                    pilot_lvl = tmp_data[2] ;
                }

                if (tmp_data[0] == "PLAYER" && tmp_data[1] == "face_1")
                {
                    pilot_face_1 = tmp_data[2] ;
                }

                if (tmp_data[0] == "PLAYER" && tmp_data[1] == "face_2")
                {
                    pilot_face_2 = tmp_data[2] ;
                }
            }
            GameObject new_item = Instantiate(item_saved_game_slot) ;
            new_item.transform.SetParent(list_saved_game_content_box.transform, false) ;

            new_item.GetComponent<list_saved_game_slot>().pilot_name.text = pilot_name ;
            // Credits are shown with group separators and no decimals; under the en-US culture,
            // 1234567.8 becomes "1,234,568".
            new_item.GetComponent<list_saved_game_slot>().pilot_credits.text = pilot_credits_number.ToString("n0");
            new_item.GetComponent<list_saved_game_slot>().pilot_lvl.text = pilot_lvl ;

            // Face textures come from loadIcon, which returns null when the file is in neither
            // image folder.
            new_item.GetComponent<list_saved_game_slot>().face_1.texture = loadIcon(pilot_face_1) ;
            new_item.GetComponent<list_saved_game_slot>().face_2.texture = loadIcon(pilot_face_2) ;

            // Playtime is stored in seconds. For 3725 this gives hours 1.03, minutes 125/60 = 2.08
            // and seconds 125 % 60 = 5, shown after flooring as "1h 2m 5s ".
            float t = float.Parse(pilot_time) ;

            float hours = t / 3600;
            float minutes = (t % 3600) / 60;
            float seconds = (t % 3600) % 60;
            
            string time_elasped = "" ;
            time_elasped = Mathf.FloorToInt(hours).ToString() + "h " + Mathf.FloorToInt(minutes).ToString() + "m " + Mathf.FloorToInt(seconds).ToString() + "s " ;

            new_item.GetComponent<list_saved_game_slot>().pilot_time.text = time_elasped;

            yield return new WaitForSeconds(0.15f) ;
            }
            else
            {
                yield return null ;
            }
        }
    }

    /// <summary>
    /// Stores the pilot name in PILOT_LOAD_NAME on this object, which survives scene loads, then
    /// hides the list, fades out and starts the async load of the main scene.
    /// </summary>
    public void loadSavedGameSlot(string pilot_name)
    {
        playGUISFX(1) ;
        panel_continue.SetActive(false) ;
        fader_anime.Play("new_campaign_fadeout") ;
        PILOT_LOAD_NAME = pilot_name ;
        StartCoroutine(asyncLoadSceneMain()) ;
    }

    /// <summary>
    /// Waits one second for the fade-out, shows the loading panel, waits another second, then loads
    /// the scene. Each frame until the load is done, it copies the load progress into the bar's
    /// fill. The three other scene loaders below follow the same timing with a different scene
    /// name.
    /// </summary>
    public IEnumerator asyncLoadSceneMain()
    {
        yield return new WaitForSeconds(1f) ;
        FadeInPanel(panel_loading) ;
        yield return new WaitForSeconds(1f) ;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("main");

        while (!asyncLoad.isDone) {
            scene_load_pbar.fillAmount = asyncLoad.progress ;
            yield return null;
        }
    }

    /// <summary>
    /// Starts the fade-out, closes all panels, and loads the new-campaign scene with the shared
    /// loader timing.
    /// </summary>
    public void faderCampaign()
    {
        playGUISFX(1) ;
        fader_anime.Play("new_campaign_fadeout") ;
        closeAllPanels() ;
        StartCoroutine(asyncLoadSceneNew()) ;
    }

    public IEnumerator asyncLoadSceneNew()
    {
        yield return new WaitForSeconds(1f) ;
        FadeInPanel(panel_loading) ;
        yield return new WaitForSeconds(1f) ;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("new_campaign");

        while (!asyncLoad.isDone) {
            scene_load_pbar.fillAmount = asyncLoad.progress ;
            yield return null;
        }
    }

    /// <summary>
    /// Same sequence as faderCampaign, targeting the sandbox scene.
    /// </summary>
    public void faderSandbox()
    {
        playGUISFX(1) ;
        fader_anime.Play("new_campaign_fadeout") ;
        closeAllPanels() ;
        StartCoroutine(asyncLoadSceneSandbox()) ;        
    }

    public IEnumerator asyncLoadSceneSandbox()
    {
        yield return new WaitForSeconds(1f) ;
        FadeInPanel(panel_loading) ;
        yield return new WaitForSeconds(1f) ;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("new_sandbox");

        while (!asyncLoad.isDone) {
            scene_load_pbar.fillAmount = asyncLoad.progress ;
            yield return null;
        }
    }

    /// <summary>
    /// Same sequence as faderCampaign, targeting the mod tools scene.
    /// </summary>
    public void faderModTools()
    {
        playGUISFX(1) ;
        fader_anime.Play("new_campaign_fadeout") ;
        closeAllPanels() ;
        StartCoroutine(asyncLoadSceneModtools()) ;        
    }

    public IEnumerator asyncLoadSceneModtools()
    {
        yield return new WaitForSeconds(1f) ;
        FadeInPanel(panel_loading) ;
        yield return new WaitForSeconds(1f) ;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("modtools");

        while (!asyncLoad.isDone) {
            scene_load_pbar.fillAmount = asyncLoad.progress ;
            yield return null;
        }
    }

    /// <summary>
    /// Devlog and credits share camera index 3.
    /// </summary>
    public void openDevlogWindow()
    {
        playGUISFX(1) ;
        closeAllPanels() ;
            TITLE_cam_pos_id = 3 ;
        FadeInPanel(panel_devlog) ;		
    }

    public void openCreditsWindow()
    {
        playGUISFX(1) ;
        closeAllPanels() ;
            TITLE_cam_pos_id = 3 ;
        FadeInPanel(panel_credits) ;				
    }

    /// <summary>
    /// Reloads the config each time the window opens, so the widgets show the values on disk rather
    /// than edits that were never saved.
    /// </summary>
    public void openOptionsWindow()
    {
        playGUISFX(1) ;
        closeAllPanels() ;
        TITLE_cam_pos_id = 2 ;
        loadConfig() ;
        FadeInPanel(panel_options) ;				
    }

    /// <summary>
    /// Tints every object tagged ui_color_btn according to its name. The object named
    /// img_bg_titlebar gets color 1, img_bg_window gets color 2, and any name containing btn_ gets
    /// color 3. Each matching target needs an Image component.
    /// </summary>
    public void setUIColors()
    {
        GameObject[] target_colors ;
        target_colors = GameObject.FindGameObjectsWithTag("ui_color_btn") ;

        foreach(GameObject target in target_colors)
        {
            if(target.name == "img_bg_titlebar")
            {
                target.GetComponent<Image>().color = OPTION_ui_color_1 ;
            }

            if(target.name == "img_bg_window")
            {
                target.GetComponent<Image>().color = OPTION_ui_color_2 ;
            }
            
            if(target.name.Contains("btn_"))
            {
                target.GetComponent<Image>().color = OPTION_ui_color_3 ;
            }
        }
    }

    /// <summary>
    /// Copies the current widget values into the OPTION_ fields and applies them at once through
    /// the mixer and refreshScreen, without writing the config file.
    /// </summary>
    public void updateOptions()
    {
        OPTION_ui_scale = slider_ui_scale.value ;
        OPTION_music_vol = slider_music_volume.value ;
        OPTION_sfx_vol = slider_sfx_volume.value ;
        OPTION_ui_vol = slider_ui_volume.value ;
        OPTION_vsync = toggle_vsync.isOn ;
        OPTION_depth = toggle_depth.isOn ;
        OPTION_blur = toggle_blur.isOn ;
        OPTION_bloom = toggle_bloom.isOn ;
        OPTION_exposure = toggle_exposure.isOn ;

        // Both fullscreen checks compare the toggle with the old OPTION_fullscreen, so they must
        // run before that field is overwritten below. Entering fullscreen takes the monitor's
        // current resolution; leaving it keeps the current window size.
        if(toggle_fullscreen.isOn && OPTION_fullscreen == false)
        {
            //FULLSCREEN NOW IS SELECTED
            OPTION_screen_resolution = Screen.currentResolution.width.ToString() + "x" + Screen.currentResolution.height.ToString() ;
            OPTION_custom_resolution.text = OPTION_screen_resolution ;
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true) ;
        }

        if(toggle_fullscreen.isOn == false && OPTION_fullscreen)
        {
            //NO LONGER FULLSCREEN
            OPTION_screen_resolution = Screen.width.ToString() + "x" + Screen.height.ToString() ;
            OPTION_custom_resolution.text = OPTION_screen_resolution ;
            Screen.SetResolution(Screen.width, Screen.height, false) ;
        }
        
        OPTION_fullscreen = toggle_fullscreen.isOn ;

        OPTION_screen_quality = SCREENRES_quality.value ;
        OPTION_soft_particles = toggle_soft_particles.isOn ;
        OPTION_anti_aliasing = toggle_anti_aliasing.isOn ;
        OPTION_texture_quality = toggle_texture_quality.isOn ;

        // Log10 of zero is negative infinity, so volumes are floored at 0.001, which maps to -60
        // dB.
        if(OPTION_music_vol <= 0) { OPTION_music_vol = 0.001f ; }
        if(OPTION_sfx_vol <= 0) { OPTION_sfx_vol = 0.001f ; }
        if(OPTION_ui_vol <= 0) { OPTION_ui_vol = 0.001f ; }

        // Sliders are linear while the mixer takes decibels: 20*log10(v) gives 0 dB at v = 1 and
        // about -6 dB at v = 0.5.
        AUDIO_mixer.SetFloat("music_vol", Mathf.Log10(OPTION_music_vol)*20) ;
        AUDIO_mixer.SetFloat("soundfx_vol", Mathf.Log10(OPTION_sfx_vol)*20) ;
        AUDIO_mixer.SetFloat("soundui_vol", Mathf.Log10(OPTION_ui_vol)*20) ;
        
        toggle_vsync.isOn = OPTION_vsync ;
        toggle_depth.isOn = OPTION_depth ;
        toggle_blur.isOn = OPTION_blur ;
        toggle_bloom.isOn = OPTION_bloom ;
        toggle_exposure.isOn = OPTION_exposure ;
        toggle_fullscreen.isOn = OPTION_fullscreen ;
        toggle_soft_particles.isOn = OPTION_soft_particles ;
        toggle_anti_aliasing.isOn = OPTION_anti_aliasing ;
        toggle_texture_quality.isOn = OPTION_texture_quality ;
        
        refreshScreen() ;
    }

    /// <summary>
    /// Parses game_config.txt one key;value line at a time. Lines with an unknown key, such as the
    /// header line without a ';', match nothing and are ignored, and a key absent from the file
    /// leaves its field unchanged. Booleans go through bool.Parse, which accepts True or False in
    /// any letter case.
    /// </summary>
    public void loadConfig()
    {
        string[] config = File.ReadAllLines(Application.dataPath + "/MOD/game_config.txt") ;

        foreach(string line in config)
        {
            string[] tmp = line.Split(';') ;

            // MAIN UI MENU SCALE

            if(tmp[0] == "OPTION_ui_scale")
            {
                OPTION_ui_scale = float.Parse(tmp[1]) ;
                slider_ui_scale.value = OPTION_ui_scale ;
            }

            // MUSIC VOLUME

            if(tmp[0] == "OPTION_music_vol")
            {
                OPTION_music_vol = float.Parse(tmp[1]) ;
                // Zero or negative volumes are lifted to 0.001 before they reach the slider or the
                // mixer.
                if(OPTION_music_vol <= 0) { OPTION_music_vol = 0.001f ; }
                slider_music_volume.value = OPTION_music_vol ;
            }

            // SOUNDFX VOLUME

            if(tmp[0] == "OPTION_sfx_vol")
            {
                OPTION_sfx_vol = float.Parse(tmp[1]) ; 
                if(OPTION_sfx_vol <= 0) { OPTION_sfx_vol = 0.001f ; }
                slider_sfx_volume.value = OPTION_sfx_vol ;            
            }

            // UI VOLUME

            if(tmp[0] == "OPTION_ui_vol")
            {
                OPTION_ui_vol = float.Parse(tmp[1]) ;
                if(OPTION_ui_vol <= 0) { OPTION_ui_vol = 0.001f ; }
                slider_ui_volume.value = OPTION_ui_vol ;            
            }

            // VSYNC

            if(tmp[0] == "OPTION_vsync")
            {
                OPTION_vsync = bool.Parse(tmp[1]) ;
                toggle_vsync.isOn = OPTION_vsync ;            
            }

            // DEPTH

            if(tmp[0] == "OPTION_depth")
            {
                OPTION_depth = bool.Parse(tmp[1]) ;
                toggle_depth.isOn = OPTION_depth ;            
            }

            // BLURRRRRR

            if(tmp[0] == "OPTION_blur")
            {
                OPTION_blur = bool.Parse(tmp[1]) ;
                toggle_blur.isOn = OPTION_blur ;            
            }

            // BLOOOOOM
        
            if(tmp[0] == "OPTION_bloom")
            {
                OPTION_bloom = bool.Parse(tmp[1]) ;
                toggle_bloom.isOn = OPTION_bloom ;       
            }

            // EXPOSURE

            if(tmp[0] == "OPTION_exposure")
            {
                OPTION_exposure = bool.Parse(tmp[1]) ;
                toggle_exposure.isOn = OPTION_exposure ;            
            }

            // FULLSCREEN
        
            if(tmp[0] == "OPTION_fullscreen")
            {
                OPTION_fullscreen = bool.Parse(tmp[1]) ;
                toggle_fullscreen.isOn = OPTION_fullscreen ;                  
            }

            if(tmp[0] == "OPTION_screen_resolution")
            {
                // An empty value or "0x0" falls back to the current window size.
                if(tmp[1] != "0x0" && tmp[1] != "" && tmp[1] != null)
                {
                    OPTION_screen_resolution = tmp[1] ;
                    OPTION_custom_resolution.text = tmp[1] ;
                }
                else
                {
                    OPTION_screen_resolution = Screen.width.ToString() + "x" + Screen.height.ToString() ;
                    OPTION_custom_resolution.text = OPTION_screen_resolution ;
                }
            }

            if(tmp[0] == "OPTION_screen_quality")
            {
                if(tmp[1] != "" && tmp[1] != null)
                {
                    // The index picks the caption from QualitySettings.names; the dropdown's
                    // options themselves are rebuilt after the loop.
                    OPTION_screen_quality = int.Parse(tmp[1]) ;
                    string[] qual = QualitySettings.names ;
                    SCREENRES_quality.captionText.text = qual[OPTION_screen_quality] ;
                    SCREENRES_quality.value = OPTION_screen_quality ;
                }
            }
            if(tmp[0] == "OPTION_soft_particles")
            {
                OPTION_soft_particles = bool.Parse(tmp[1]) ;
                toggle_soft_particles.isOn = OPTION_soft_particles ;  
            }

            if(tmp[0] == "OPTION_anti_aliasing")
            {
                OPTION_anti_aliasing = bool.Parse(tmp[1]) ;
                toggle_anti_aliasing.isOn = OPTION_anti_aliasing ;        
            }

            if(tmp[0] == "OPTION_texture_quality")
            {
                OPTION_texture_quality = bool.Parse(tmp[1]) ;
                toggle_texture_quality.isOn = OPTION_texture_quality ;  
            }

            if(tmp[0] == "OPTION_platform")
            {
                // The platform value is also copied into the static
                // GlobalVars.GAME_OPTIONS_platform.
                OPTION_platform = int.Parse(tmp[1]) ;
                GlobalVars.GAME_OPTIONS_platform = OPTION_platform ;
            }

            if(tmp[0] == "OPTION_ui_color_1")
            {
                string[] color_code = tmp[1].Split(',') ;
                // Colors are read as four comma-separated floats r,g,b,a in Unity's 0 to 1 range,
                // for example "0.2,0.4,0.8,1".
                OPTION_ui_color_1 = new Color(float.Parse(color_code[0]),float.Parse(color_code[1]),float.Parse(color_code[2]),float.Parse(color_code[3])) ;
            }

            if(tmp[0] == "OPTION_ui_color_2")
            {
                string[] color_code = tmp[1].Split(',') ;
                OPTION_ui_color_2 = new Color(float.Parse(color_code[0]),float.Parse(color_code[1]),float.Parse(color_code[2]),float.Parse(color_code[3])) ;
            }

            if(tmp[0] == "OPTION_ui_color_3")
            {
                string[] color_code = tmp[1].Split(',') ;
                OPTION_ui_color_3 = new Color(float.Parse(color_code[0]),float.Parse(color_code[1]),float.Parse(color_code[2]),float.Parse(color_code[3])) ;
            }
        }

        // Mixer levels and toggles are set from the fields after the loop, so the result does not
        // depend on the order of keys in the file.
        AUDIO_mixer.SetFloat("music_vol", Mathf.Log10(OPTION_music_vol)*20) ;
        AUDIO_mixer.SetFloat("soundfx_vol", Mathf.Log10(OPTION_sfx_vol)*20) ;
        AUDIO_mixer.SetFloat("soundui_vol", Mathf.Log10(OPTION_ui_vol)*20) ;
        
        toggle_vsync.isOn = OPTION_vsync ;
        toggle_depth.isOn = OPTION_depth ;
        toggle_blur.isOn = OPTION_blur ;
        toggle_bloom.isOn = OPTION_bloom ;
        toggle_exposure.isOn = OPTION_exposure ;
        toggle_fullscreen.isOn = OPTION_fullscreen ;
        toggle_soft_particles.isOn = OPTION_soft_particles ;
        toggle_anti_aliasing.isOn = OPTION_anti_aliasing ;
        toggle_texture_quality.isOn = OPTION_texture_quality ;

	// Rebuilds the quality dropdown from the engine's quality level names on every load, so option
	// indices match QualitySettings levels and OPTION_screen_quality indexes both.
	SCREENRES_quality.ClearOptions() ;
	
        string[] qual2 = QualitySettings.names ;

        for (var i = 0; i < qual2.Length; i++)
	{
		Dropdown.OptionData tmp = new Dropdown.OptionData();
		tmp.text = qual2[i];
		SCREENRES_quality.options.Add(tmp);
	}
        SCREENRES_quality.captionText.text = qual2[OPTION_screen_quality] ;		
        SCREENRES_quality.value = OPTION_screen_quality ;		
        // Runs last so the resolution, UI scale and quality read from the file are applied to the
        // engine.
        refreshScreen() ;
    }

    /// <summary>
    /// Applies the stored resolution, UI scale and quality settings. The UI scale slider range
    /// comes from screen width relative to 1920: the maximum is width/1920 clamped to 0.01–2, and
    /// the minimum is 60% of that. At 1920 wide the range is 0.6–1; at 3840 wide it is 1.2–2.
    /// </summary>
    public void refreshScreen()
    {
        string[] sres_text = OPTION_screen_resolution.Split('x') ;
        float orig_ui_val = 1f ;

        if(canvas_scaler != null)
        {
            if(sres_text.Length == 2)
            {
                orig_ui_val = float.Parse(sres_text[0])/1920f ;

                orig_ui_val = Mathf.Clamp(orig_ui_val, 0.01f, 2f) ;

                slider_ui_scale.maxValue = orig_ui_val ;
                slider_ui_scale.minValue = orig_ui_val * 0.6f ;

                // The slider clamps its value to the new range, so the scale read back here always
                // lies between the new minimum and maximum.
                OPTION_ui_scale = slider_ui_scale.value ;            

                Screen.SetResolution(Int32.Parse(sres_text[0]), Int32.Parse(sres_text[1]), OPTION_fullscreen);
                canvas_scaler.referenceResolution = new Vector2(Int32.Parse(sres_text[0]),Int32.Parse(sres_text[1]));
                canvas_scaler.scaleFactor = OPTION_ui_scale ;  
            }
            else
            {
                // When the stored text does not split into two parts, the current window size
                // replaces it and goes through the same steps.
                OPTION_screen_resolution = Screen.width.ToString() + "x" + Screen.height.ToString() ;
                OPTION_custom_resolution.text = OPTION_screen_resolution ;  

                orig_ui_val = Screen.width/1920f ;

                orig_ui_val = Mathf.Clamp(orig_ui_val, 0.01f, 2f) ;

                slider_ui_scale.maxValue = orig_ui_val ;
                slider_ui_scale.minValue = orig_ui_val * 0.6f ;

                OPTION_ui_scale = slider_ui_scale.value ;            

                Screen.SetResolution(Screen.width, Screen.height, OPTION_fullscreen);
                canvas_scaler.referenceResolution = new Vector2(Screen.width,Screen.height);
                canvas_scaler.scaleFactor = OPTION_ui_scale ; 
            }
        }

        QualitySettings.SetQualityLevel(OPTION_screen_quality,true) ;
        QualitySettings.softParticles = OPTION_soft_particles ;

        if(OPTION_anti_aliasing)
        {
        // Anti-aliasing is either 2x MSAA or off.
        QualitySettings.antiAliasing = 2 ;
        }
        else
        {
        QualitySettings.antiAliasing = 0 ;
        }

        if(OPTION_texture_quality)
        {
        // A masterTextureLimit of 0 uses full-size textures; 2 drops the two largest mip levels,
        // leaving a quarter of the width and height.
        QualitySettings.masterTextureLimit = 0 ;
        }
        else
        {
        QualitySettings.masterTextureLimit = 2 ;
        }

        // The 60 FPS cap governs only when vSync is off; with vSyncCount at 1, frame timing
        // follows the display refresh instead.
        Application.targetFrameRate = 60 ;

        int tmp = 0 ;

        if(OPTION_vsync == true)
        {
        tmp = 1 ;
        }

        QualitySettings.vSyncCount = tmp ;
    }

    /// <summary>
    /// Normalises the resolution text, writes every OPTION_ field to game_config.txt, then reloads
    /// the file so fields and widgets match what was written. Example: "1280 X 720" becomes
    /// "1280x720". Text that does not split into two parts on 'x' is replaced by the monitor
    /// resolution.
    /// </summary>
    public void saveGameOptions()
    {
        OPTION_custom_resolution.text = OPTION_custom_resolution.text.Replace(" ","") ;
        OPTION_custom_resolution.text = OPTION_custom_resolution.text.Replace("X","x") ;

        if(OPTION_custom_resolution.text.Split('x').Length != 2)
        {
            OPTION_screen_resolution = Screen.currentResolution.width.ToString() + "x" + Screen.currentResolution.height.ToString() ;
            OPTION_custom_resolution.text = OPTION_screen_resolution ; 
        }

        if(OPTION_music_vol <= 0) { OPTION_music_vol = 0.001f ; }
        if(OPTION_sfx_vol <= 0) { OPTION_sfx_vol = 0.001f ; }
        if(OPTION_ui_vol <= 0) { OPTION_ui_vol = 0.001f ; }

        // Each value is written as key;value with CRLF line endings, the format loadConfig splits
        // on ';'. Floats are written under the en-US culture set in Awake, so they parse back the
        // same way.
        string config_file = "// CONFIG DATA FILE FOR ASTROX IMPERIUM\r\n" ;
            config_file = config_file + "OPTION_ui_scale;" + OPTION_ui_scale.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_music_vol;" + OPTION_music_vol.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_sfx_vol;" + OPTION_sfx_vol.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_ui_vol;" + OPTION_ui_vol.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_vsync;" + OPTION_vsync.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_depth;" + OPTION_depth.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_blur;" + OPTION_blur.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_bloom;" + OPTION_bloom.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_exposure;" + OPTION_exposure.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_fullscreen;" + OPTION_fullscreen.ToString() + "\r\n" ;
            // The resolution saved is the text field's content, not OPTION_screen_resolution, so a
            // typed resolution takes effect once loadConfig and refreshScreen run at the end.
            config_file = config_file + "OPTION_screen_resolution;" + OPTION_custom_resolution.text + "\r\n" ;
            config_file = config_file + "OPTION_screen_quality;" + OPTION_screen_quality.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_soft_particles;" + OPTION_soft_particles.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_anti_aliasing;" + OPTION_anti_aliasing.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_texture_quality;" + OPTION_texture_quality.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_platform;" + OPTION_platform.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_ui_color_1;" + OPTION_ui_color_1.r.ToString() + "," + OPTION_ui_color_1.g.ToString() + "," + OPTION_ui_color_1.b.ToString() + "," + OPTION_ui_color_1.a.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_ui_color_2;" + OPTION_ui_color_2.r.ToString() + "," + OPTION_ui_color_2.g.ToString() + "," + OPTION_ui_color_2.b.ToString() + "," + OPTION_ui_color_2.a.ToString() + "\r\n" ;
            config_file = config_file + "OPTION_ui_color_3;" + OPTION_ui_color_3.r.ToString() + "," + OPTION_ui_color_3.g.ToString() + "," + OPTION_ui_color_3.b.ToString() + "," + OPTION_ui_color_3.a.ToString() + "\r\n" ;

        File.WriteAllText(Application.dataPath + "/MOD/game_config.txt", config_file) ;

        AUDIO_mixer.SetFloat("music_vol", Mathf.Log10(OPTION_music_vol)*20) ;
        AUDIO_mixer.SetFloat("soundfx_vol", Mathf.Log10(OPTION_sfx_vol)*20) ;
        AUDIO_mixer.SetFloat("soundui_vol", Mathf.Log10(OPTION_ui_vol)*20) ;
        
        toggle_vsync.isOn = OPTION_vsync ;
        toggle_depth.isOn = OPTION_depth ;
        toggle_blur.isOn = OPTION_blur ;
        toggle_bloom.isOn = OPTION_bloom ;
        toggle_exposure.isOn = OPTION_exposure ;
        toggle_fullscreen.isOn = OPTION_fullscreen ;
        toggle_soft_particles.isOn = OPTION_soft_particles ;
        toggle_anti_aliasing.isOn = OPTION_anti_aliasing ;
        toggle_texture_quality.isOn = OPTION_texture_quality ;
        
        // Fields are read back from the widgets here, and loadConfig below overwrites them again
        // with the values just saved.
        OPTION_ui_scale = slider_ui_scale.value ;
        OPTION_music_vol = slider_music_volume.value ;
        OPTION_sfx_vol = slider_sfx_volume.value ;
        OPTION_ui_vol = slider_ui_volume.value ;
        OPTION_vsync = toggle_vsync.isOn ;
        OPTION_depth = toggle_depth.isOn ;
        OPTION_blur = toggle_blur.isOn ;
        OPTION_bloom = toggle_bloom.isOn ;
        OPTION_exposure = toggle_exposure.isOn ;
        OPTION_fullscreen = toggle_fullscreen.isOn ;
        OPTION_screen_resolution = OPTION_custom_resolution.text ;
        OPTION_soft_particles = toggle_soft_particles.isOn ;
        OPTION_anti_aliasing = toggle_anti_aliasing.isOn ;
        OPTION_texture_quality = toggle_texture_quality.isOn ;
        
        playGUISFX(1) ;

        // Makes Update show the saving label for about one second.
        SAVE_OPTIONS_timer = 1f ;

        loadConfig() ;
    }

    /// <summary>
    /// Starts a track only when nothing is playing. Random.Range with int bounds excludes the
    /// maximum, so with twelve names the index runs from 0 to 11. The clip is loaded by name from a
    /// Resources folder, and a name with no matching clip gives a null clip.
    /// </summary>
    public void playMusicTrack()
    {
        if (GAME_audio_music.isPlaying == false)
        {
            int tmp = UnityEngine.Random.Range(0, AUDIO_MUSIC_filenames.Count) ;
            AUDIO_MUSIC = Resources.Load<AudioClip>(AUDIO_MUSIC_filenames[tmp]) ;
            GAME_audio_music.clip = AUDIO_MUSIC ;
            GAME_audio_music.Play() ;
        }
    }
    
    public void titleBtnMouseOver()
    {
        playGUISFX(0);
    }

    public void titleBtnMouseOut()
    {
    }

    public void titleBtnMouseClick()
    {
        playGUISFX(1);
    }

    /// <summary>
    /// sound_id indexes GUISFX directly, so it must be less than the array length. Reassigning the
    /// clip and calling Play restarts the source, cutting off any UI sound still playing.
    /// </summary>
    public void playGUISFX(int sound_id)
    {
        GAME_audio_ui.clip = GUISFX[sound_id] ;
        GAME_audio_ui.Play() ;
    }

    public void quitAstroxToDesktop()
    {
        Application.Quit() ;
    }

    /// <summary>
    /// Only shows the confirmation panel with the pilot's name and hides the list. Nothing is
    /// deleted until confirmDeletePlayerPilot runs with the stored PILOT_DELETE_NAME.
    /// </summary>
    public void deletePlayerPilot(string pilotname)
    {
        PILOT_DELETE_NAME = pilotname ;
        FadeInPanel(PANEL_delete) ;

        delete_pilot_name.text = PILOT_DELETE_NAME ;

        panel_continue.SetActive(false) ;
    }

    /// <summary>
    /// Deletes the pilot folder with all its contents if it exists, then reopens the save list so
    /// it is rebuilt without that pilot. Backup zips sit beside the folders in the saves folder, so
    /// they are not removed.
    /// </summary>
    public void confirmDeletePlayerPilot()
    {
        playGUISFX(4) ;
        if(Directory.Exists(Application.dataPath + "/MOD/saves/" + PILOT_DELETE_NAME))
        {
        Directory.Delete(Application.dataPath + "/MOD/saves/" + PILOT_DELETE_NAME, true) ;
        }
        PANEL_delete.SetActive(false) ;
        openContiunePanel() ;
    }    

    /// <summary>
    /// Looks for the image first in the faces folder and then in the objects folder, and returns a
    /// texture from the first file found, or null if neither exists. The 2x2 size is only a
    /// starting size, because LoadImage resizes the texture to the image's dimensions.
    /// </summary>
    public Texture2D loadIcon(string image_filename)
    {
        string images_folder = Application.dataPath + "/MOD/scripting/npcs/faces/" ;
        string fullPath = images_folder + image_filename ;
        Texture2D tmpTexture = new Texture2D(2,2, TextureFormat.RGB24, false);

        if(File.Exists(fullPath))
        {
            byte[] pngBytes = System.IO.File.ReadAllBytes(fullPath) ;
            tmpTexture.LoadImage(pngBytes) ;
            return tmpTexture ;
        }
        else
        {
            string images_folder2 = Application.dataPath + "/MOD/objects/" ;
            string fullPath2 = images_folder2 + image_filename ;
            if(File.Exists(fullPath2))
            {
                byte[] pngBytes = System.IO.File.ReadAllBytes(fullPath2) ;
                tmpTexture.LoadImage(pngBytes) ;
                return tmpTexture ;
            }
        }
        return null ;
    }

    public void openSandboxWindow()
    {
        playGUISFX(1) ;
        closeAllPanels() ;
    }

    /// <summary>
    /// Activates the panel and starts a fade from alpha 0. The panel needs a CanvasGroup component,
    /// which DoFade reads.
    /// </summary>
    public void FadeInPanel(GameObject panel)
    {
        panel.gameObject.SetActive(true);

        alpha_fade = 0;

        StartCoroutine(DoFade(panel));
    }

    IEnumerator DoFade(GameObject panel)
    {
        CanvasGroup canvasGroup = panel.GetComponent<CanvasGroup>();
        while (alpha_fade < 1)
        {
            // At 2.5 per second a fade takes about 0.4 seconds; the clamp keeps the last step from
            // going past 1.
            alpha_fade += Time.deltaTime * 2.5f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0.0f, 1.0f);

            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Switches the save list into backup view for one pilot. Every slot except the clicked one is
    /// destroyed, and the clicked slot swaps its buttons and sets view_mode to "backups".
    /// loadBackupButton then adds one item for each matching backup zip.
    /// </summary>
    public void loadBackups(string pilot_name, GameObject pilot_btn_gobj)
    {
        foreach(Transform tmp in list_saved_game_content_box.transform)
        {
            if(tmp.gameObject != pilot_btn_gobj)
            {
                Destroy(tmp.gameObject) ;
            }
            else
            {
                tmp.gameObject.GetComponent<list_saved_game_slot>().create_backup_button.SetActive(true) ;
                tmp.gameObject.GetComponent<list_saved_game_slot>().show_backups_button.SetActive(false) ;
                tmp.gameObject.GetComponent<list_saved_game_slot>().back_button.SetActive(true) ;
                tmp.gameObject.GetComponent<list_saved_game_slot>().view_mode = "backups" ;
            }
        }
        StartCoroutine(loadBackupButton(pilot_name, pilot_btn_gobj)) ;
    }

    private IEnumerator loadBackupButton(string pilot_name, GameObject pilot_btn_gobj)
    {
        // Backups are files named backup_<seconds>_<pilot>.zip in the saves folder. Example:
        // ".../saves/backup_3725_PilotA.zip" becomes ".../saves/#3725_PilotA.zip" after the
        // replace, and its second '#' part splits into "3725" and "PilotA.zip". The second piece
        // must equal the pilot name plus ".zip" for the item to be listed.
        string[] zip_backups = Directory.GetFiles(Application.dataPath + "/MOD/saves/", "backup*") ;
        foreach(string file in zip_backups)
        {
            string[] file_parse = file.Replace("backup_","#").Split('#')[1].Split('_');
            if(file_parse[1] == (pilot_name + ".zip"))
            {
                DateTime lastWriteTime = File.GetLastWriteTime(file) ;
                GameObject new_item = Instantiate(item_saved_game_slot) ;
                new_item.transform.SetParent(list_saved_game_content_box.transform, false) ;
                new_item.GetComponent<list_saved_game_slot>().parent_pilot_button = pilot_btn_gobj ;
                new_item.GetComponent<list_saved_game_slot>().pilot_name.text = pilot_name ;
                new_item.GetComponent<list_saved_game_slot>().button_mode = "backup" ;
                new_item.GetComponent<list_saved_game_slot>().button_backup_file = file ;
                // Backup items reuse the slot's fields: the credits text shows the zip's last
                // write time, the level shows BACKUP, and button_mode and button_backup_file hold
                // this file's mode and path.
                new_item.GetComponent<list_saved_game_slot>().pilot_credits.text = lastWriteTime.ToString() ;
                new_item.GetComponent<list_saved_game_slot>().pilot_lvl.text = "BACKUP" ;
                new_item.GetComponent<list_saved_game_slot>().face_1.texture = loadIcon("crate.png") ;
                new_item.GetComponent<list_saved_game_slot>().face_2.texture = loadIcon("blank.png") ;

                // Playtime comes from the file name, the whole-second value that makeSaveBackup
                // wrote, and is formatted into h m s the same way as for saves.
                float in_time = float.Parse(file_parse[0]) ;

                float hours = in_time / 3600;
                float minutes = (in_time % 3600) / 60;
                float seconds = (in_time % 3600) % 60;

                string time_elasped = Mathf.FloorToInt(hours).ToString() + "h " + Mathf.FloorToInt(minutes).ToString() + "m " + Mathf.FloorToInt(seconds).ToString() + "s " ;

                new_item.GetComponent<list_saved_game_slot>().pilot_time.text = time_elasped;
                yield return new WaitForSeconds(0.25f) ;
            }
        }
    }

    public void loadSaveBackup(string zip_filename)
    {
        StartCoroutine(loadSaveBackupDO(zip_filename)) ;
    }

    /// <summary>
    /// Restores a backup and then loads it. It extracts the zip into a temporary folder, deletes
    /// the pilot's current save folder, moves the extracted pilot folder into its place, removes
    /// the temporary folder and starts the main scene for that pilot. Example:
    /// "backup_3725_PilotA.zip" yields "PilotA.zip" and then the folder name "PilotA".
    /// </summary>
    private IEnumerator loadSaveBackupDO(string zfilename)
    {
        string[] file_parse = zfilename.Replace("backup_","#").Split('#')[1].Split('_') ;
        string p_name = file_parse[1] ;
        string[] pname_tmp = p_name.Split('.') ;
        string extractPath = Application.dataPath + "/MOD/saves/backup_temp";
        // A leftover temporary folder is removed first, because ExtractToDirectory throws when a
        // file it would write already exists.
        if(Directory.Exists(extractPath)) 
        { 
            Directory.Delete(extractPath,true) ;
            yield return new WaitForSeconds(0.5f) ;
        }
        System.IO.Compression.ZipFile.ExtractToDirectory(zfilename,extractPath);
            yield return new WaitForSeconds(0.25f) ;

        Directory.Delete(Application.dataPath + "/MOD/saves/" + pname_tmp[0], true) ;
            yield return new WaitForSeconds(0.25f) ;
        Directory.Move(extractPath + "/" + pname_tmp[0], Application.dataPath + "/MOD/saves/" + pname_tmp[0]) ;
            yield return new WaitForSeconds(0.25f) ;
        Directory.Delete(extractPath,true) ;

        loadSavedGameSlot(pname_tmp[0]) ;
    }

    /// <summary>
    /// Zips a pilot's save folder into backup_&lt;playtime&gt;_&lt;pilot&gt;.zip in the saves
    /// folder, using the playtime from player_data.txt rounded to whole seconds. Example: a
    /// playtime of 3725.4 gives "backup_3725_PilotA.zip". If that file already exists, because the
    /// rounded playtime has not changed since the last backup, only UI sound 3 is played. Otherwise
    /// the zip is written and the list switches to backup view.
    /// </summary>
    public void makeSaveBackup(string pilot_name, GameObject pilot_btn_gobj)
    {
        string pilot_save_dir = Application.dataPath + "/MOD/saves/" + pilot_name ;
        float in_time = 0 ;

        foreach (var line in System.IO.File.ReadAllLines(pilot_save_dir + "/player_data.txt"))
        {
            string[] tmp = line.Split(';') ;
            if(tmp[0] == "PLAYER" && tmp[1] == "playtime")
            {
                in_time = float.Parse(tmp[2]) ;
                break ;
            }
        }
            string file_to_save = Application.dataPath + "/MOD/saves/backup_" + in_time.ToString("F0") + "_" + pilot_name + ".zip" ;
            if (System.IO.File.Exists(file_to_save) == false)
            {
                playGUISFX(4) ;
                // includeBaseDirectory is true, so the pilot folder itself sits at the zip root;
                // loadSaveBackupDO depends on this when it moves backup_temp/<pilot> into place.
                System.IO.Compression.ZipFile.CreateFromDirectory(pilot_save_dir,file_to_save, System.IO.Compression.CompressionLevel.Fastest, true) ;
                loadBackups(pilot_name, pilot_btn_gobj) ;
            }
            else            
            {
                playGUISFX(3) ;
            }
    }

    /// <summary>
    /// Plays UI sound 4 and opens the given URL with the system's default handler.
    /// </summary>
    public void openGameUrl(string url_string)
    {
        playGUISFX(4) ;
        Application.OpenURL(url_string);
    }
}
