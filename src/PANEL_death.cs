/*
 * Shows the death screen. FadeIn sets the world speed to zero and fades the panel in through a
 * coroutine, and Update keeps the header, background and buttons in the current UI theme colors.
 * Both choices are ignored until alpha_fade reaches 1. Continuing reloads the saved game. Wiping
 * first rewrites player_data.txt so the lost ship's record names the start ship in sector 0,
 * deletes the lost ship's files, then uses delayed Invoke calls to copy a fresh start ship into
 * the save and continue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System.IO;
using System.Net.Mail;
using Random = UnityEngine.Random;

public class PANEL_death : MonoBehaviour 
{
    /// <summary>
    /// Fade progress, starting at -0.5; the buttons act only once it reaches 1.
    /// </summary>
    public float alpha_fade;
    public GameObject panel_ship_lifesupport;
    public Image MAIN_image_header;
    public Image MAIN_image_background;
    public Image MAIN_image_btn_1;
    public Image MAIN_image_btn_2;
    public Image MAIN_image_btn_3;
    /// <summary>
    /// Guards wipeShip against running twice; contiuneGame resets it.
    /// </summary>
    public bool option_clicked_once;

    // Use this for initialization
    void Start()
    {
        option_clicked_once = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Colors are assigned only when they differ from the theme, so option changes show while
        // the panel is open.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }

        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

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
    }


    /// <summary>
    /// Reloads the saved game and closes the panel, first turning the tactical overlay off if it is
    /// on.
    /// </summary>
    public void contiuneGame() 
    {
        if (alpha_fade >= 1.0f) 
        {
            if (GlobalVars.PLAYER_tactical_overlay)
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("");
            }
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2); // sound
            MAIN_generator.GO.GetComponent<MAIN_generator>().loadSavedGame();
            option_clicked_once = false;
            gameObject.SetActive(false);
        }
    }
    public void wipeShip()
    {
        // A second click while a wipe is pending is ignored.
        if (!option_clicked_once && alpha_fade >= 1.0f)
        {
            option_clicked_once = true;
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1); // sound
            MAIN_gui.GO.GetComponent<MAIN_gui>().panel_LS_warning.SetActive(false);


            // The lost ship's path is kept for matching and deletion, and the global path is
            // pointed at the start ship file in this save.
            string fullpath_filename = GlobalVars.PLAYER_SHIP_fullpath_filename;
            GlobalVars.PLAYER_SHIP_fullpath_filename = "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/ship_data_(excavation_escort_1_startship).txt";

            // always reset wipe to start sector - start ship always in sector 0 //
            string PLAYER_filepath = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_data.txt";
            string[] PLAYER_data_lines = File.ReadAllLines(PLAYER_filepath);

            string new_data = "";
            Vector3 location = GlobalVars.PLAYER_docked_at_position;
            foreach (string line in PLAYER_data_lines)
            {
                string[] line_split = line.Split(';');
                if (line_split[0] == "SHIP")
                {
                    //SHIP;<filepath>;<current player ship boolean>;<docked boolean>;<station index 0-99999999>;<0=cockpit,1=starbase,2=station>
                    if (line_split[1] == fullpath_filename) // lost ship becomes the start ship
                    {
                        // The lost ship's line becomes the start ship path with True;True, fields
                        // 4 and 5 kept, and the docked position at two decimals, so 12.345 is
                        // written as 12.35.
                        new_data = new_data + "SHIP;" + GlobalVars.PLAYER_SHIP_fullpath_filename + ";True;True;" + line_split[4] + ";" + line_split[5] + ";" + location.x.ToString("F2") + ";" + location.y.ToString("F2") + ";" + location.z.ToString("F2") + "\r\n"; 
                    }
                    else // reset all other ships
                    {
                        // Other SHIP lines keep their fields but are set False;False, and each
                        // must hold at least nine fields.
                        new_data = new_data + line_split[0] + ";" + line_split[1] + ";False;False;" + line_split[4] + ";" + line_split[5] + ";" + line_split[6] + ";" + line_split[7] + ";" + line_split[8] + "\r\n";  
                    }
                }
                else if (line_split[0] == "PLAYER" && line_split[1] == "sector") 
                {
                    new_data = new_data + line_split[0] + ";" + line_split[1] + ";sector_0.txt\r\n"; 
                }
                else if (line_split[0] == "PLAYER" && line_split[1] == "sector_id")
                {
                    new_data = new_data + line_split[0] + ";" + line_split[1] + ";0\r\n";
                }
                else if (line_split[0] == "PLAYER" && line_split[1] == "station")
                {
                    new_data = new_data + line_split[0] + ";" + line_split[1] + ";sector_0_station_0.txt\r\n";
                }
                else if (line_split[0] == "PLAYER" && line_split[1] == "isdocked")
                {
                    new_data = new_data + line_split[0] + ";" + line_split[1] + ";True\r\n";
                }
                else 
                {
                    new_data = new_data + line + "\r\n"; 
                }
            }
            File.WriteAllText(PLAYER_filepath, new_data);


            // delete lost ship from save folder //
            File.Delete(Application.dataPath + fullpath_filename);
            // Drops the last four characters, the .txt extension, to delete the ship's .png beside
            // it.
            File.Delete(Application.dataPath + fullpath_filename.Substring(0, fullpath_filename.Length - 4) + ".png");

            // If the lost ship was the start ship itself, its files were just deleted, and
            // newStartShip copies them back.
            Invoke("newStartShip", 0.25f);
        }
    }
    public void newStartShip() 
    {
        // Overwriting is allowed, so a start ship already in the save is replaced by the template.
        File.Copy(Application.dataPath + "/MOD/ships/ship_data_(excavation_escort_1_startship).txt", Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/ship_data_(excavation_escort_1_startship).txt", true); // copy to each players savegame dir
        File.Copy(Application.dataPath + "/MOD/ships/ship_data_(excavation_escort_1_startship).png", Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/ship_data_(excavation_escort_1_startship).png", true); // copy to each players savegame dir

        // If the fade has not finished by then, contiuneGame does nothing and the panel stays
        // open.
        Invoke("contiuneGame", 0.5f);
    }

    // fade handling // 
    public void mouseOverDeathBtn()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1); // sound
    }
    public void FadeIn()
    {
        // Activated before StartCoroutine, which Unity will not run on an inactive object.
        // Starting at -0.5 and rising by 1 per second of frame time keeps the panel invisible for
        // half a second, with full opacity after about 1.5 seconds.
        gameObject.SetActive(true);
        // ui fade handling // 
        alpha_fade = -0.5f;
        // The world speed is zeroed while this screen shows and is not restored here.
        GlobalVars.WORLD_OPTIONS_game_speed = 0.0f;
        StartCoroutine(DoFade());
    }
    IEnumerator DoFade()
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1.0f)
        {
            alpha_fade += Time.deltaTime * 1.0f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0.0f, 1.0f);
            yield return null;
        }
        yield return null;
    }
}
