/*
 * Drives an editor panel that shows the sky settings of a SKYBOX component, and of a STAR
 * component when a GameObject named "STAR(Clone)" exists, in UI sliders, toggles and input fields.
 * setSkyboxEditorValues copies component values into the widgets while the loaded flag is down.
 * updateSkyboxWithValues, which does nothing until that flag is up, copies the widgets back and
 * calls applySkyboxChanges to rebuild the sky and star. saveSkyboxData and exportSkyboxData
 * rewrite the semicolon-separated FOG, NEBULA, LIGHT and STARLIGHT lines of an existing text file
 * and copy every other line unchanged. A colour-map popup samples a texture under the mouse to
 * fill a widget group's four sliders, other methods move, raise and resize the panel with the
 * mouse, and Update keeps its title bar and background in the global UI colours.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SKYBOX_editor : MonoBehaviour
{
    /// <summary>
    /// Must carry a SKYBOX component. Every method looks it up with GetComponent at each access
    /// instead of caching it, so swapping this object at runtime takes effect on the next call.
    /// </summary>
    public GameObject SKYBOX;

    /// <summary>
    /// One entry per nebula cloud layer, indexes 0 to 11, matching SKYBOX_matid.
    /// updateSkyboxWithValues parses the text as an int, while the save and export methods write
    /// the raw text into the file.
    /// </summary>
    public InputField[] texture_id;

    /// <summary>
    /// The red, green, blue, alpha and rotation arrays and slider_image are read in lockstep by
    /// index 0 to 11. Index i feeds SKYBOX_color[i] and SKYBOX_rotation[i] and the NEBULA line
    /// cloud_(i+1), so each array needs at least twelve entries.
    /// </summary>
    public Slider[] slider_red;
    public Slider[] slider_green;
    public Slider[] slider_blue;
    public Slider[] slider_alpha;
    public Slider[] slider_rotation;
    /// <summary>
    /// Swatches that show the combined colour of each cloud layer. They are recoloured from the
    /// component after each write, not from the sliders directly.
    /// </summary>
    public Image[] slider_image;

    /// <summary>
    /// The fog toggle and the two fog sliders map one-to-one onto SKYBOX_foggy, SKYBOX_distance and
    /// SKYBOX_alpha, and onto the FOG foggy, distance and alpha lines of the saved file.
    /// </summary>
    public Toggle fog_is_active;
    public Slider slider_fog_distance;
    public Slider slider_fog_trans;
    /// <summary>
    /// Index 0 of the fog colour arrays is SKYBOX_color_1 and the FOG color_1 line; index 1 is
    /// SKYBOX_color_2 and the FOG color_2 line.
    /// </summary>
    public Slider[] slider_fog_red;
    public Slider[] slider_fog_green;
    public Slider[] slider_fog_blue;
    public Slider[] slider_fog_alpha;
    public Image[] slider_fog_image;

    /// <summary>
    /// Index 0 is SKYBOX_light_top_color (LIGHT light_t), index 1 is SKYBOX_light_bottom_color
    /// (light_b), and index 2 is SKYBOX_light_star_color (light_s).
    /// </summary>
    public Slider[] slider_light_red;
    public Slider[] slider_light_green;
    public Slider[] slider_light_blue;
    public Slider[] slider_light_alpha;
    public Image[] slider_light_image;

    /// <summary>
    /// Indexes 0 to 4 map to STAR_colors[0..4] and the STARLIGHT lines color_1 to color_5. They are
    /// only read or written when a STAR(Clone) object exists.
    /// </summary>
    public Slider[] slider_star_red;
    public Slider[] slider_star_green;
    public Slider[] slider_star_blue;
    public Slider[] slider_star_alpha;
    public Image[] slider_star_image;

    public string file_output_data;

    /// <summary>
    /// Gate for updateSkyboxWithValues. It is false while setSkyboxEditorValues fills the widgets,
    /// so any call made during that refill leaves the SKYBOX component untouched.
    /// </summary>
    bool loaded;

	//Drag Panel Vars
	public bool PANEL_isdragging;
	/// <summary>
	/// The panel rectangle whose sizeDelta and anchoredPosition dragResize changes.
	/// </summary>
	public RectTransform box_main_rect;
	/// <summary>
	/// The last resize offset in canvas units, measured from the point where the resize began.
	/// </summary>
	public Vector2 mouse_position_drag;
	/// <summary>
	/// The mouse position at the start of a resize, measured from the top-right corner of the
	/// screen, as dragResize also measures it.
	/// </summary>
	public Vector2 mouse_start_drag;
	/// <summary>
	/// Panel width and height at the start of a resize. dragResize adds the mouse offset to these
	/// values, not to the current size.
	/// </summary>
	public Vector2 rect_start_drag;
	/// <summary>
	/// Recorded by startDragResize. dragResize moves the panel from its current anchoredPosition
	/// instead.
	/// </summary>
	public Vector2 rect_start_anchor;
	/// <summary>
	/// Panel position minus the mouse position at the start of a move. dragBox adds it back so the
	/// grabbed point stays under the cursor.
	/// </summary>
	public Vector2 PANEL_offset;

	//Colormap vars
	public GameObject color_pick_box;
	/// <summary>
	/// The widget group that the most recent openColorPick call was made for. setColorPick writes
	/// its sampled colour into this group's child sliders.
	/// </summary>
	public GameObject color_pick_clicked_box;
	public Image[] img_colorbox = new Image[20];
	/// <summary>
	/// The colour-map image whose sprite texture is sampled. The sprite texture must be readable
	/// for GetPixel to succeed.
	/// </summary>
	public Image img_colormap;
	/// <summary>
	/// Preview swatch inside the picker. It shows the clicked group's colour on opening, then the
	/// pixel under the mouse every frame.
	/// </summary>
	public Image img_colorpick;

	//Update loops
	public float skybox_update_timer;

    /// <summary>
    /// These two images are recoloured in Update to follow the global UI colour options.
    /// </summary>
    public Image MAIN_image_titlebar;
    public Image MAIN_image_background;

    /// <summary>
    /// Fills the widgets from the scene once when the component starts. Until then loaded stays
    /// false, so no widget change is written to the skybox.
    /// </summary>
    void Start()
    {
		//set to false at start for setSkyboxEditorValues()
		loaded = false;
        // Requires SKYBOX, every widget array and color_pick_box to be assigned; a missing
        // reference throws here and leaves loaded false, which blocks all later
        // updateSkyboxWithValues calls.
        setSkyboxEditorValues();
	}

    /// <summary>
    /// Runs every frame: it refreshes the picker preview while the picker is open and copies any
    /// change in the global UI colours onto the panel.
    /// </summary>
    void Update()
    {
		// Sampling the colour map happens only while the picker is visible, so the texture is not
		// read when nothing shows the result.
		if(color_pick_box.activeSelf == true)
		{
			// Only the preview swatch changes here; a colour is committed only through
			// setColorPick.
			mouseOverColorPick();
		}

        // Compares before assigning so the Image is only touched when the options change. A colour
        // changed in the game options therefore shows on the next frame.
        if(MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }

        if(MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
    }

    /// <summary>
    /// Copies the current SKYBOX and STAR state into the widgets. Call it after the sky data
    /// changes elsewhere so that a later updateSkyboxWithValues does not write stale slider values
    /// back.
    /// </summary>
    public void setSkyboxEditorValues()
    {
        // Lowered first so that a call to updateSkyboxWithValues during the refill sees loaded
        // false and returns. Otherwise, right after the first slider is set, it would copy the
        // other sliders' old values into the component.
        loaded = false;

        // Each value is read straight from the component. A slider whose range is narrower than
        // the stored value clamps what it shows, and that clamped value is what gets written back
        // later.
        fog_is_active.isOn = SKYBOX.GetComponent<SKYBOX>().SKYBOX_foggy;
        slider_fog_distance.value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_distance;
        slider_fog_trans.value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_alpha;

        //fog color
        slider_fog_red[0].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1.r;
        slider_fog_green[0].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1.g;
        slider_fog_blue[0].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1.b;
        slider_fog_alpha[0].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1.a;
        slider_fog_image[0].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1;

        //skybox color
        slider_fog_red[1].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2.r;
        slider_fog_green[1].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2.g;
        slider_fog_blue[1].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2.b;
        slider_fog_alpha[1].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2.a;
        slider_fog_image[1].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2;

        // Fixed at twelve cloud layers. texture_id, the five cloud slider arrays, slider_image and
        // the component arrays SKYBOX_matid, SKYBOX_color and SKYBOX_rotation must each have at
        // least twelve entries, or this throws partway and loaded stays false.
        for (int iii = 0; iii < 12; iii++)
        {
            // The material id is shown as decimal text so that int.Parse in updateSkyboxWithValues
            // can read it back unchanged.
            texture_id[iii].text = SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[iii].ToString();
            slider_red[iii].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii].r;
            slider_green[iii].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii].g;
            slider_blue[iii].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii].b;
            slider_alpha[iii].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii].a;
            // The stored rotation is an integer; the slider may then hold fractional values, which
            // updateSkyboxWithValues rounds again.
            slider_rotation[iii].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[iii];
            slider_image[iii].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii];
        }

        slider_light_red[0].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color.r;
        slider_light_green[0].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color.g;
        slider_light_blue[0].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color.b;
        slider_light_alpha[0].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color.a;
        slider_light_image[0].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color;

        slider_light_red[1].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color.r;
        slider_light_green[1].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color.g;
        slider_light_blue[1].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color.b;
        slider_light_alpha[1].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color.a;
        slider_light_image[1].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color;

        slider_light_red[2].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color.r;
        slider_light_green[2].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color.g;
        slider_light_blue[2].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color.b;
        slider_light_alpha[2].value = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color.a;
        slider_light_image[2].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color;

        //get star color values out of game if it exists
        GameObject GO_star = GameObject.Find("STAR(Clone)");
        if (GO_star != null)
        {
            // Index 0 of the star widgets mirrors STAR_colors[0], and so on up to index 4.
            // STAR_colors needs at least five entries.
            slider_star_red[0].value = GO_star.GetComponent<STAR>().STAR_colors[0].r;
            slider_star_green[0].value = GO_star.GetComponent<STAR>().STAR_colors[0].g;
            slider_star_blue[0].value = GO_star.GetComponent<STAR>().STAR_colors[0].b;
            slider_star_alpha[0].value = GO_star.GetComponent<STAR>().STAR_colors[0].a;
            slider_star_image[0].color = GO_star.GetComponent<STAR>().STAR_colors[0];
            
            slider_star_red[1].value = GO_star.GetComponent<STAR>().STAR_colors[1].r;
            slider_star_green[1].value = GO_star.GetComponent<STAR>().STAR_colors[1].g;
            slider_star_blue[1].value = GO_star.GetComponent<STAR>().STAR_colors[1].b;
            slider_star_alpha[1].value = GO_star.GetComponent<STAR>().STAR_colors[1].a;
            slider_star_image[1].color = GO_star.GetComponent<STAR>().STAR_colors[1];
            
            slider_star_red[2].value = GO_star.GetComponent<STAR>().STAR_colors[2].r;
            slider_star_green[2].value = GO_star.GetComponent<STAR>().STAR_colors[2].g;
            slider_star_blue[2].value = GO_star.GetComponent<STAR>().STAR_colors[2].b;
            slider_star_alpha[2].value = GO_star.GetComponent<STAR>().STAR_colors[2].a;
            slider_star_image[2].color = GO_star.GetComponent<STAR>().STAR_colors[2];
            
            slider_star_red[3].value = GO_star.GetComponent<STAR>().STAR_colors[3].r;
            slider_star_green[3].value = GO_star.GetComponent<STAR>().STAR_colors[3].g;
            slider_star_blue[3].value = GO_star.GetComponent<STAR>().STAR_colors[3].b;
            slider_star_alpha[3].value = GO_star.GetComponent<STAR>().STAR_colors[3].a;
            slider_star_image[3].color = GO_star.GetComponent<STAR>().STAR_colors[3];
            
            slider_star_red[4].value = GO_star.GetComponent<STAR>().STAR_colors[4].r;
            slider_star_green[4].value = GO_star.GetComponent<STAR>().STAR_colors[4].g;
            slider_star_blue[4].value = GO_star.GetComponent<STAR>().STAR_colors[4].b;
            slider_star_alpha[4].value = GO_star.GetComponent<STAR>().STAR_colors[4].a;
            slider_star_image[4].color = GO_star.GetComponent<STAR>().STAR_colors[4];

        }

        // Closes any open colour picker once the widgets have been refilled.
        color_pick_box.SetActive(false);

        // From here on, widget changes that reach updateSkyboxWithValues are written to the
        // component.
        loaded = true;
    }

    //update skybox to slider values
    public void updateSkyboxWithValues()
    {
        // Skipped entirely while setSkyboxEditorValues is running or if it never finished. In that
        // case nothing is written and the sky is not rebuilt.
        if (loaded == true)
        {
            //fog and skybox colors
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1.r = slider_fog_red[0].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1.g = slider_fog_green[0].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1.b = slider_fog_blue[0].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1.a = slider_fog_alpha[0].value;
            slider_fog_image[0].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_1;

            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2.r = slider_fog_red[1].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2.g = slider_fog_green[1].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2.b = slider_fog_blue[1].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2.a = slider_fog_alpha[1].value;
            slider_fog_image[1].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color_2;

            //fog
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_foggy = fog_is_active.isOn;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_distance = slider_fog_distance.value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_alpha = slider_fog_trans.value;

            for (int iii = 0; iii < 12; iii++)
            {
                // int.Parse throws on empty or non-numeric text. That stops the method at this
                // layer, so the later layers, the lights, the cloud hiding, the star colours and
                // applySkyboxChanges are not run in that call.
                int temp_id = int.Parse(texture_id[iii].text);
                SKYBOX.GetComponent<SKYBOX>().SKYBOX_matid[iii] = temp_id;
                SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii].r = slider_red[iii].value;
                SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii].g = slider_green[iii].value;
                SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii].b = slider_blue[iii].value;
                SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii].a = slider_alpha[iii].value;
                slider_image[iii].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii];
                // The slider is continuous but the stored rotation is an int: 44.6 is stored as
                // 45, and 44.4 as 44.
                SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[iii] = Mathf.RoundToInt(slider_rotation[iii].value);
            }

            // The three lights follow the same pattern as the fog colours: channels into the
            // component, then the swatch from the component.
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color.r = slider_light_red[0].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color.g = slider_light_green[0].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color.b = slider_light_blue[0].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color.a = slider_light_alpha[0].value;
            slider_light_image[0].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_top_color;

            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color.r = slider_light_red[1].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color.g = slider_light_green[1].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color.b = slider_light_blue[1].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color.a = slider_light_alpha[1].value;
            slider_light_image[1].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_bottom_color;

            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color.r = slider_light_red[2].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color.g = slider_light_green[2].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color.b = slider_light_blue[2].value;
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color.a = slider_light_alpha[2].value;
            slider_light_image[2].color = SKYBOX.GetComponent<SKYBOX>().SKYBOX_light_star_color;

            //hide all clouds
            for (int iii = 0; iii < 12; iii++)
            {
                SKYBOX.GetComponent<SKYBOX>().SKYBOX_cloud[iii].transform.gameObject.SetActive(false);
            }

            //star color
            GameObject GO_star = GameObject.Find("STAR(Clone)");
            if (GO_star != null)
            {
                GO_star.GetComponent<STAR>().STAR_colors[0].r = slider_star_red[0].value;
                GO_star.GetComponent<STAR>().STAR_colors[0].g = slider_star_green[0].value;
                GO_star.GetComponent<STAR>().STAR_colors[0].b = slider_star_blue[0].value;
                GO_star.GetComponent<STAR>().STAR_colors[0].a = slider_star_alpha[0].value;
                // The swatch is read back from the component so it shows exactly what was stored.
                slider_star_image[0].color = GO_star.GetComponent<STAR>().STAR_colors[0];

                GO_star.GetComponent<STAR>().STAR_colors[1].r = slider_star_red[1].value;
                GO_star.GetComponent<STAR>().STAR_colors[1].g = slider_star_green[1].value;
                GO_star.GetComponent<STAR>().STAR_colors[1].b = slider_star_blue[1].value;
                GO_star.GetComponent<STAR>().STAR_colors[1].a = slider_star_alpha[1].value;
                slider_star_image[1].color = GO_star.GetComponent<STAR>().STAR_colors[1];

                GO_star.GetComponent<STAR>().STAR_colors[2].r = slider_star_red[2].value;
                GO_star.GetComponent<STAR>().STAR_colors[2].g = slider_star_green[2].value;
                GO_star.GetComponent<STAR>().STAR_colors[2].b = slider_star_blue[2].value;
                GO_star.GetComponent<STAR>().STAR_colors[2].a = slider_star_alpha[2].value;
                slider_star_image[2].color = GO_star.GetComponent<STAR>().STAR_colors[2];

                GO_star.GetComponent<STAR>().STAR_colors[3].r = slider_star_red[3].value;
                GO_star.GetComponent<STAR>().STAR_colors[3].g = slider_star_green[3].value;
                GO_star.GetComponent<STAR>().STAR_colors[3].b = slider_star_blue[3].value;
                GO_star.GetComponent<STAR>().STAR_colors[3].a = slider_star_alpha[3].value;
                slider_star_image[3].color = GO_star.GetComponent<STAR>().STAR_colors[3];

                GO_star.GetComponent<STAR>().STAR_colors[4].r = slider_star_red[4].value;
                GO_star.GetComponent<STAR>().STAR_colors[4].g = slider_star_green[4].value;
                GO_star.GetComponent<STAR>().STAR_colors[4].b = slider_star_blue[4].value;
                GO_star.GetComponent<STAR>().STAR_colors[4].a = slider_star_alpha[4].value;
                slider_star_image[4].color = GO_star.GetComponent<STAR>().STAR_colors[4];

            }

            // Closes the colour picker after any committed edit.
            color_pick_box.SetActive(false);

            // Runs last, after every field above has been written, so the rebuild sees the whole
            // new state at once.
            applySkyboxChanges();
        }
    }

    //apply changes to the skybox and the star
    public void applySkyboxChanges()
    {
        //apply changes to skybox data
        SKYBOX.GetComponent<SKYBOX>().setSkybox();

        //apply star color changes
        GameObject GO_star = GameObject.Find("STAR(Clone)");
        // setSkybox above runs in every case, while star recolouring happens only when a
        // STAR(Clone) object exists.
        if (GO_star != null)
        {
            GO_star.GetComponent<STAR>().setStarColors();
        }
    }

    /// <summary>
    /// Wipes the twelve cloud layers and rebuilds the sky. Colours are zeroed in the component
    /// only, so the cloud sliders and swatches still show the old values until
    /// setSkyboxEditorValues runs.
    /// </summary>
    public void updateSkyboxData()
    {
        //reset every skybox value
        for (int iii = 0; iii < 12; iii++)
        {
            // Zero alpha as well as zero RGB, so any layer the rebuild draws is fully transparent
            // black until a new colour is written.
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_color[iii] = new Color(0, 0, 0, 0);
            // Cleared and then deactivated, so nothing left over from the previous configuration
            // stays on a cloud before setSkybox runs below.
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_cloud[iii].Clear();
            SKYBOX.GetComponent<SKYBOX>().SKYBOX_cloud[iii].transform.gameObject.SetActive(false);
        }

        //rebuild the skybox from its values
        SKYBOX.GetComponent<SKYBOX>().setSkybox();
    }

    /// <summary>
    /// Writes the editor's current values into the player's map file, replacing only the lines
    /// whose first two fields are a recognised tag and key. Every other line is copied through
    /// unchanged.
    /// </summary>
    public void saveSkyboxData()
    {
        // The picker is closed so a save cannot leave it open over the panel.
        color_pick_box.SetActive(false);

        // The full path comes from global state set elsewhere; this method does not check that it
        // refers to the current sector.
        string file_name = GlobalVars.PLAYER_MAP_fullpath_filename;

        // Only an existing file is rewritten. If the path does not exist nothing is created and no
        // message is printed.
        if (File.Exists(file_name))
        {
            // The whole file is read first and the new text is built in memory, so the file is
            // only opened for writing once at the end.
            string[] lines = File.ReadAllLines(file_name);

            string write_file = "";

            // Looked up once for the whole pass. Without a star, STARLIGHT lines fall through to
            // the final else and are kept as they were.
            GameObject GO_star = GameObject.Find("STAR(Clone)");

            foreach (string line in lines)
            {
                // Lines whose first field matches no tag fail the first test of each && pair, so
                // words[1] is never read for them. A blank line gives words[0] == "" and is copied
                // as-is, but a line that is exactly FOG, NEBULA, LIGHT or STARLIGHT with no
                // semicolon would index past the split array.
                string[] words = line.Split(';');

                if ((words[0] == "FOG") && (words[1] == "foggy"))
                {
                    // bool.ToString writes True or False.
                    write_file = write_file + words[0] + ";" + words[1] + ";" + fog_is_active.isOn.ToString() + "\n";
				}
                else if ((words[0] == "FOG") && (words[1] == "distance"))
                {
                    // Distance and fog alpha use default float formatting, so they keep full
                    // precision, while colour channels below are rounded to two decimals.
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_fog_distance.value.ToString() + "\n";
                }
                else if ((words[0] == "FOG") && (words[1] == "alpha"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_fog_trans.value.ToString() + "\n";
                }
                else if ((words[0] == "FOG") && (words[1] == "color_1"))
                {
                    // "F2" keeps two decimals: a channel of 0.456 is written as 0.46 and 1 as
                    // 1.00. Values come from the sliders, not from the component, so unapplied
                    // slider moves are still saved.
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_fog_red[0].value.ToString("F2") + ";" + slider_fog_green[0].value.ToString("F2") + ";" + slider_fog_blue[0].value.ToString("F2") + ";" + slider_fog_alpha[0].value.ToString("F2") + "\n";
                }
                else if ((words[0] == "FOG") && (words[1] == "color_2"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_fog_red[1].value.ToString("F2") + ";" + slider_fog_green[1].value.ToString("F2") + ";" + slider_fog_blue[1].value.ToString("F2") + ";" + slider_fog_alpha[1].value.ToString("F2") + "\n";
                }

                else if ((words[0] == "NEBULA") && (words[1] == "cloud_1"))
                {
                    // Layout is tag;key;texture;r;g;b;a;size;rotation, with cloud_N taken from
                    // index N-1. The texture id is the raw input text, size is read from
                    // SKYBOX_size, which this editor never changes, and rotation is the
                    // component's rounded value from the last applied update, not the live slider.
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[0].text + ";" + slider_red[0].value.ToString("F2") + ";" + slider_green[0].value.ToString("F2") + ";" + slider_blue[0].value.ToString("F2") + ";" + slider_alpha[0].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[0].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[0].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_2"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[1].text + ";" + slider_red[1].value.ToString("F2") + ";" + slider_green[1].value.ToString("F2") + ";" + slider_blue[1].value.ToString("F2") + ";" + slider_alpha[1].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[1].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[1].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_3"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[2].text + ";" + slider_red[2].value.ToString("F2") + ";" + slider_green[2].value.ToString("F2") + ";" + slider_blue[2].value.ToString("F2") + ";" + slider_alpha[2].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[2].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[2].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_4"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[3].text + ";" + slider_red[3].value.ToString("F2") + ";" + slider_green[3].value.ToString("F2") + ";" + slider_blue[3].value.ToString("F2") + ";" + slider_alpha[3].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[3].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[3].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_5"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[4].text + ";" + slider_red[4].value.ToString("F2") + ";" + slider_green[4].value.ToString("F2") + ";" + slider_blue[4].value.ToString("F2") + ";" + slider_alpha[4].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[4].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[4].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_6"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[5].text + ";" + slider_red[5].value.ToString("F2") + ";" + slider_green[5].value.ToString("F2") + ";" + slider_blue[5].value.ToString("F2") + ";" + slider_alpha[5].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[5].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[5].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_7"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[6].text + ";" + slider_red[6].value.ToString("F2") + ";" + slider_green[6].value.ToString("F2") + ";" + slider_blue[6].value.ToString("F2") + ";" + slider_alpha[6].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[6].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[6].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_8"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[7].text + ";" + slider_red[7].value.ToString("F2") + ";" + slider_green[7].value.ToString("F2") + ";" + slider_blue[7].value.ToString("F2") + ";" + slider_alpha[7].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[7].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[7].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_9"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[8].text + ";" + slider_red[8].value.ToString("F2") + ";" + slider_green[8].value.ToString("F2") + ";" + slider_blue[8].value.ToString("F2") + ";" + slider_alpha[8].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[8].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[8].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_10"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[9].text + ";" + slider_red[9].value.ToString("F2") + ";" + slider_green[9].value.ToString("F2") + ";" + slider_blue[9].value.ToString("F2") + ";" + slider_alpha[9].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[9].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[9].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_11"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[10].text + ";" + slider_red[10].value.ToString("F2") + ";" + slider_green[10].value.ToString("F2") + ";" + slider_blue[10].value.ToString("F2") + ";" + slider_alpha[10].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[10].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[10].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_12"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[11].text + ";" + slider_red[11].value.ToString("F2") + ";" + slider_green[11].value.ToString("F2") + ";" + slider_blue[11].value.ToString("F2") + ";" + slider_alpha[11].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[11].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[11].ToString() + "\n";
                }

                else if ((words[0] == "LIGHT") && (words[1] == "light_t"))
                {
                    // LIGHT lines light_t, light_b and light_s take slider indexes 0, 1 and 2 in
                    // the same r;g;b;a layout as the fog colours.
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_light_red[0].value.ToString("F2") + ";" + slider_light_green[0].value.ToString("F2") + ";" + slider_light_blue[0].value.ToString("F2") + ";" + slider_light_alpha[0].value.ToString("F2") + "\n";
                }
                else if ((words[0] == "LIGHT") && (words[1] == "light_b"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_light_red[1].value.ToString("F2") + ";" + slider_light_green[1].value.ToString("F2") + ";" + slider_light_blue[1].value.ToString("F2") + ";" + slider_light_alpha[1].value.ToString("F2") + "\n";
                }
                else if ((words[0] == "LIGHT") && (words[1] == "light_s"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_light_red[2].value.ToString("F2") + ";" + slider_light_green[2].value.ToString("F2") + ";" + slider_light_blue[2].value.ToString("F2") + ";" + slider_light_alpha[2].value.ToString("F2") + "\n";
                }

                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_1"))
                {
                    // Star colours are written from the STAR component rather than the star
                    // sliders, so star slider changes reach the file only after
                    // updateSkyboxWithValues has applied them.
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[0].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[0].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[0].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[0].a.ToString("F2") + "\n";
                }
                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_2"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[1].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[1].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[1].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[1].a.ToString("F2") + "\n";
                }
                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_3"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[2].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[2].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[2].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[2].a.ToString("F2") + "\n";
                }
                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_4"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[3].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[3].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[3].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[3].a.ToString("F2") + "\n";
                }
                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_5"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[4].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[4].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[4].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[4].a.ToString("F2") + "\n";
                }
                //rewrite the sector file as it is
                else
                {
                    // Any line not matched above, including lines with an unknown key under a
                    // known tag, is copied unchanged.
                    write_file = write_file + line + "\n";
                }
            }
            // Replaces the entire file. Each line is followed by a single "\n", so the result ends
            // with a newline and any original line endings become "\n".
            File.WriteAllText(file_name, write_file);

            // Logged only after the write returns; a failing write throws before this message.
            print(file_name + " : SKYBOX DATA SAVED");
        }
    }

    /// <summary>
    /// Does the same line-by-line rewrite as saveSkyboxData, but on the sector file under
    /// MOD/sectors in the project's data folder instead of the player's map file.
    /// </summary>
    public void exportSkyboxData()
    {
        color_pick_box.SetActive(false);

        // Application.dataPath plus "/MOD/sectors/" plus GlobalVars.PLAYER_sector, used as a file
        // name with no extension added.
        string file_name = Application.dataPath + "/MOD/sectors/" + GlobalVars.PLAYER_sector;

        // As with saving, the file must already exist; otherwise the method silently does nothing.
        if (File.Exists(file_name))
        {
            string[] lines = File.ReadAllLines(file_name);

            string write_file = "";

            // One lookup for the whole pass; without a star, STARLIGHT lines are kept unchanged.
            GameObject GO_star = GameObject.Find("STAR(Clone)");

            foreach (string line in lines)
            {
                // Same parsing rule as saveSkyboxData: a known tag with no semicolon after it
                // would index past the split array.
                string[] words = line.Split(';');

                if ((words[0] == "FOG") && (words[1] == "foggy"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + fog_is_active.isOn.ToString() + "\n";
				}
                else if ((words[0] == "FOG") && (words[1] == "distance"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_fog_distance.value.ToString() + "\n";
                }
                else if ((words[0] == "FOG") && (words[1] == "alpha"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_fog_trans.value.ToString() + "\n";
                }
                else if ((words[0] == "FOG") && (words[1] == "color_1"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_fog_red[0].value.ToString("F2") + ";" + slider_fog_green[0].value.ToString("F2") + ";" + slider_fog_blue[0].value.ToString("F2") + ";" + slider_fog_alpha[0].value.ToString("F2") + "\n";
                }
                else if ((words[0] == "FOG") && (words[1] == "color_2"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_fog_red[1].value.ToString("F2") + ";" + slider_fog_green[1].value.ToString("F2") + ";" + slider_fog_blue[1].value.ToString("F2") + ";" + slider_fog_alpha[1].value.ToString("F2") + "\n";
                }

                else if ((words[0] == "NEBULA") && (words[1] == "cloud_1"))
                {
                    // Same NEBULA layout as in saveSkyboxData, with cloud_N written from index
                    // N-1.
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[0].text + ";" + slider_red[0].value.ToString("F2") + ";" + slider_green[0].value.ToString("F2") + ";" + slider_blue[0].value.ToString("F2") + ";" + slider_alpha[0].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[0].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[0].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_2"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[1].text + ";" + slider_red[1].value.ToString("F2") + ";" + slider_green[1].value.ToString("F2") + ";" + slider_blue[1].value.ToString("F2") + ";" + slider_alpha[1].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[1].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[1].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_3"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[2].text + ";" + slider_red[2].value.ToString("F2") + ";" + slider_green[2].value.ToString("F2") + ";" + slider_blue[2].value.ToString("F2") + ";" + slider_alpha[2].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[2].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[2].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_4"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[3].text + ";" + slider_red[3].value.ToString("F2") + ";" + slider_green[3].value.ToString("F2") + ";" + slider_blue[3].value.ToString("F2") + ";" + slider_alpha[3].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[3].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[3].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_5"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[4].text + ";" + slider_red[4].value.ToString("F2") + ";" + slider_green[4].value.ToString("F2") + ";" + slider_blue[4].value.ToString("F2") + ";" + slider_alpha[4].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[4].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[4].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_6"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[5].text + ";" + slider_red[5].value.ToString("F2") + ";" + slider_green[5].value.ToString("F2") + ";" + slider_blue[5].value.ToString("F2") + ";" + slider_alpha[5].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[5].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[5].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_7"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[6].text + ";" + slider_red[6].value.ToString("F2") + ";" + slider_green[6].value.ToString("F2") + ";" + slider_blue[6].value.ToString("F2") + ";" + slider_alpha[6].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[6].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[6].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_8"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[7].text + ";" + slider_red[7].value.ToString("F2") + ";" + slider_green[7].value.ToString("F2") + ";" + slider_blue[7].value.ToString("F2") + ";" + slider_alpha[7].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[7].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[7].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_9"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[8].text + ";" + slider_red[8].value.ToString("F2") + ";" + slider_green[8].value.ToString("F2") + ";" + slider_blue[8].value.ToString("F2") + ";" + slider_alpha[8].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[8].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[8].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_10"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[9].text + ";" + slider_red[9].value.ToString("F2") + ";" + slider_green[9].value.ToString("F2") + ";" + slider_blue[9].value.ToString("F2") + ";" + slider_alpha[9].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[9].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[9].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_11"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[10].text + ";" + slider_red[10].value.ToString("F2") + ";" + slider_green[10].value.ToString("F2") + ";" + slider_blue[10].value.ToString("F2") + ";" + slider_alpha[10].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[10].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[10].ToString() + "\n";
                }
                else if ((words[0] == "NEBULA") && (words[1] == "cloud_12"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + texture_id[11].text + ";" + slider_red[11].value.ToString("F2") + ";" + slider_green[11].value.ToString("F2") + ";" + slider_blue[11].value.ToString("F2") + ";" + slider_alpha[11].value.ToString("F2") + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_size[11].ToString() + ";" + SKYBOX.GetComponent<SKYBOX>().SKYBOX_rotation[11].ToString() + "\n";
                }

                else if ((words[0] == "LIGHT") && (words[1] == "light_t"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_light_red[0].value.ToString("F2") + ";" + slider_light_green[0].value.ToString("F2") + ";" + slider_light_blue[0].value.ToString("F2") + ";" + slider_light_alpha[0].value.ToString("F2") + "\n";
                }
                else if ((words[0] == "LIGHT") && (words[1] == "light_b"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_light_red[1].value.ToString("F2") + ";" + slider_light_green[1].value.ToString("F2") + ";" + slider_light_blue[1].value.ToString("F2") + ";" + slider_light_alpha[1].value.ToString("F2") + "\n";
                }
                else if ((words[0] == "LIGHT") && (words[1] == "light_s"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + slider_light_red[2].value.ToString("F2") + ";" + slider_light_green[2].value.ToString("F2") + ";" + slider_light_blue[2].value.ToString("F2") + ";" + slider_light_alpha[2].value.ToString("F2") + "\n";
                }

                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_1"))
                {
                    // Star values again come from the STAR component, not the star sliders.
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[0].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[0].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[0].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[0].a.ToString("F2") + "\n";
                }
                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_2"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[1].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[1].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[1].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[1].a.ToString("F2") + "\n";
                }
                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_3"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[2].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[2].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[2].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[2].a.ToString("F2") + "\n";
                }
                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_4"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[3].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[3].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[3].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[3].a.ToString("F2") + "\n";
                }
                else if (GO_star != null && (words[0] == "STARLIGHT") && (words[1] == "color_5"))
                {
                    write_file = write_file + words[0] + ";" + words[1] + ";" + GO_star.GetComponent<STAR>().STAR_colors[4].r.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[4].g.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[4].b.ToString("F2") + ";" + GO_star.GetComponent<STAR>().STAR_colors[4].a.ToString("F2") + "\n";
                }
                //rewrite the sector file as it is
                else
                {
                    write_file = write_file + line + "\n";
                }
            }
            // The sector file is fully replaced with the rebuilt text, ending in a newline.
            File.WriteAllText(file_name, write_file);

            print(file_name + " : SKYBOX DATA EXPORTED");
        }
    }

	/// <summary>
	/// Opens the picker over a colour widget group. The group's Image must hold its current colour,
	/// and the group needs children named "Slider r", "Slider g", "Slider b" and "Slider a" for
	/// setColorPick to fill.
	/// </summary>
	public void openColorPick(GameObject clicked_box)
	{
		color_pick_box.SetActive(true);
			
		// Uses world position, so the picker appears where the clicked group is on screen.
		color_pick_box.transform.position = clicked_box.transform.position;
			
		// The preview starts at the group's current colour; Update replaces it with the pixel
		// under the mouse from the next frame onward.
		img_colorpick.color = clicked_box.GetComponent<Image>().color;

		// Kept so that setColorPick, which has no parameter, knows which group to write into.
		color_pick_clicked_box = clicked_box;
	}

	/// <summary>
	/// Commits the pixel under the mouse to the group chosen in openColorPick and closes the
	/// picker. The scale factor comes from the CanvasScaler of the main panel on the object that
	/// MAIN_gui.GO refers to.
	/// </summary>
	public void setColorPick()
	{
		// The mouse offset from the colour map's position is divided by the canvas scale factor
		// to get a texture pixel. This assumes the map's pivot is at its bottom-left corner. For
		// example, a mouse 40 by 30 units from the map at scale 1.5 samples pixel (27, 20). The
		// sprite texture must be readable for GetPixel to work.
		float scale_factor = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler>().scaleFactor;

		Vector2 rel_pos = new Vector2(Input.mousePosition.x - img_colormap.transform.position.x, Input.mousePosition.y - img_colormap.transform.position.y)/scale_factor;
		// Offsets are rounded to the nearest pixel. Coordinates outside the texture are clamped or
		// repeated by GetPixel according to the texture's wrap mode, so clicking off the map still
		// returns some edge or repeated pixel.
		Color col = img_colormap.sprite.texture.GetPixel(Mathf.RoundToInt(rel_pos.x),Mathf.RoundToInt(rel_pos.y));


		// Only the four slider values of the remembered group change here; the SKYBOX or STAR
		// fields change when updateSkyboxWithValues next runs.
		color_pick_clicked_box.transform.Find("Slider r").gameObject.GetComponent<Slider>().value = col.r;
		color_pick_clicked_box.transform.Find("Slider g").gameObject.GetComponent<Slider>().value = col.g;
		color_pick_clicked_box.transform.Find("Slider b").gameObject.GetComponent<Slider>().value = col.b;
		color_pick_clicked_box.transform.Find("Slider a").gameObject.GetComponent<Slider>().value = col.a;

		// Hidden after writing, so the next frame's Update stops sampling.
		color_pick_box.SetActive(false);
	}

	/// <summary>
	/// Samples the same pixel that setColorPick would commit and shows it in the preview swatch
	/// only. It is called every frame from Update while the picker is open.
	/// </summary>
	public void mouseOverColorPick()
	{
		float scale_factor = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler>().scaleFactor;

		Vector2 rel_pos = new Vector2(Input.mousePosition.x - img_colormap.transform.position.x, Input.mousePosition.y - img_colormap.transform.position.y)/scale_factor;
		Color col = img_colormap.sprite.texture.GetPixel(Mathf.RoundToInt(rel_pos.x),Mathf.RoundToInt(rel_pos.y));

		
		// Nothing else changes, so moving the mouse over the map never edits the skybox.
		img_colorpick.color = col;
	}

	// DRAG Resize Panels
	public void startDrag()
	{
		//Hide any colorpicker
		color_pick_box.SetActive(false);

		// Screen-space mouse position; the panel's transform position is in the same screen space
		// for an overlay canvas.
		Vector2 mousePos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		// Offset is panel minus mouse. With the panel at (500, 300) and the mouse at (520, 310),
		// the offset is (-20, -10), and dragBox keeps that gap.
		PANEL_offset = new Vector2 (this.transform.position.x, this.transform.position.y);
		PANEL_offset -= mousePos;

		// Index 100 places the panel after its siblings, so it draws on top of the other panels
		// while it is being moved.
		this.transform.SetSiblingIndex(100);
	}

	/// <summary>
	/// Called for each drag movement. It adds the offset stored by startDrag to the mouse, so
	/// startDrag must run first.
	/// </summary>
	public void dragBox(){
		//Move the panel with the mouse
		Vector2 mousePos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		// With the offset (-20, -10), a mouse at (600, 400) puts the panel at (580, 390), so the
		// grabbed point stays under the cursor.
		this.transform.position = mousePos + PANEL_offset;
	
		// Set on every move and cleared by dropBox or stopDrag; nothing in this class reads it.
		PANEL_isdragging = true;
	}

	/// <summary>
	/// Only clears the dragging flag; unlike stopDrag, it does not change the sibling order.
	/// </summary>
	public void dropBox()
	{
		PANEL_isdragging = false;
	}

	/// <summary>
	/// Records where a resize starts. dragResize measures all later mouse movement against these
	/// values, so this must run before the first dragResize.
	/// </summary>
	public void startDragResize()
	{
		// Measured from the top-right corner: the x value grows as the mouse moves left and the y
		// value grows as it moves down.
		mouse_start_drag =  new Vector2 (Screen.width - Input.mousePosition.x, Screen.height - Input.mousePosition.y);

		// The size at the start is kept so each drag step is computed from the same base and
		// errors do not build up.
		rect_start_drag = new Vector2 (box_main_rect.sizeDelta.x, box_main_rect.sizeDelta.y);
		rect_start_anchor = box_main_rect.anchoredPosition;
	}

	/// <summary>
	/// Ends a move and keeps the panel in front of its siblings.
	/// </summary>
	public void stopDrag()
	{
		PANEL_isdragging = false;
		
		// Raised again so a panel that lost its place during the drag still ends up on top.
		this.transform.SetSiblingIndex(100);
	}

	/// <summary>
	/// Resizes the panel from the mouse offset since startDragResize, clamps the size, and shifts
	/// the panel by half the size change.
	/// </summary>
	public void dragResize()
	{
		//Hide any colorpicker
		color_pick_box.SetActive(false);
		

		// The canvas reference resolution converts screen pixels into canvas units.
		Vector2 refpixel = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler>().referenceResolution;
		Vector2 mouse_position = new Vector2 (Screen.width - Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		// Only the width ratio is used for both axes. With a reference width of 1920 on a
		// 960-pixel screen, the factor is 2.
		float scale_factor = refpixel.x/Screen.width;

		// Moving the mouse 10 pixels right and 10 down at factor 2 gives (-20, +20), because the
		// position is measured from the top-right corner.
		mouse_position_drag = (mouse_position - mouse_start_drag)*scale_factor; 

		// Width subtracts the x offset and height adds the y offset, so dragging right or down
		// enlarges the panel: (-20, +20) turns 600 by 400 into 620 by 420.
		Vector2 new_sizeDelta = new Vector2 (rect_start_drag.x - mouse_position_drag.x, rect_start_drag.y + mouse_position_drag.y);

		// Width is held between 575 and 1200 canvas units; a drag past either limit stops changing
		// the width.
		if(new_sizeDelta.x < 575)
		{
			new_sizeDelta.x = 575;
		}

		if(new_sizeDelta.x > 1200)
		{
			new_sizeDelta.x = 1200;
		}

		// Height is held between 325 and 1200 canvas units.
		if(new_sizeDelta.y < 325)
		{
			new_sizeDelta.y = 325;
		}
		
		if(new_sizeDelta.y > 1200)
		{
			new_sizeDelta.y = 1200;
		}

		// The change is taken against the current size, not the start size, so only this step's
		// growth moves the panel.
		Vector2 sizeDelta_difference = box_main_rect.sizeDelta - new_sizeDelta;

		// The new size is applied before moving so the position below works from the updated
		// rectangle.
		box_main_rect.sizeDelta = new Vector2 (new_sizeDelta.x, new_sizeDelta.y);
		// Forces layout of the rectangle to update now rather than at the end of the frame.
		box_main_rect.ForceUpdateRectTransforms();

		// Moves x by minus half and y by plus half of the size difference. Growing from 600 by 400
		// to 620 by 420 gives a difference of (-20, -20), shifting the panel 10 right and 10 down.
		// With a centred pivot, this keeps the top-left corner fixed while the bottom-right corner
		// follows the mouse.
		box_main_rect.anchoredPosition = new Vector2 (box_main_rect.anchoredPosition.x - sizeDelta_difference.x/2, box_main_rect.anchoredPosition.y - sizeDelta_difference.y/2*(-1));
	}
}
