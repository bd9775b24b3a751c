/*
 * Fills and shows the hover info box for one galaxy-map sector by reading GlobalDatabase.SECITEMS
 * at index MAP_sector_id and writing the values as colored rich text. updateMouseOver writes every
 * text and activates the object. After that, Update hides the box whenever the main fader is still
 * visible or the galaxy map is off, sizes the box to its text and keeps its colors in line with
 * the UI option colors. showNeighbors and hideNeighbors set and clear a mouse-over flag on each
 * neighboring sector's map object, and FadeIn raises a CanvasGroup alpha from 0 to 1.
 * MAP_sector_id must be set before any of these calls.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class galaxy_mouse_over : MonoBehaviour
{
    // index of sector element
    public int MAP_sector_id;

    // information texts
    public Text SECTOR_id;
    public Text SECTOR_name;
    public Text SECTOR_seclvl;
    public Text SECTOR_faction;
    public Text SECTOR_energy;
    public Text SECTOR_population;
    public Text SECTOR_habitation;
    public Text SECTOR_farming;
    public Text SECTOR_economy;
    public Text SECTOR_production;
    public Text SECTOR_defense;
    public Text SECTOR_environment;
    public Text SECTOR_details;

    // ui box rect
    public RectTransform box_rect;
    public RectTransform box_text_rect;

    // main image objects
    public Image MAIN_image_background;
    public Image MAIN_image_header;

    // scale factor for canvas
    public float ui_scalefactor = 1;

    // internal
    private Vector2 mouse_pos;

    /// <summary>
    /// The four '#'-separated values parsed from SECls, in the order luminous flux, hydrospheric
    /// density, external temperature, bio toxicity.
    /// </summary>
    private float ls_1 = 0;
    private float ls_2 = 0;
    private float ls_3 = 0;
    private float ls_4 = 0;

    /// <summary>
    /// Rich-text forms of ls_1..ls_4, each wrapped in the color of its band.
    /// </summary>
    private string ls_txt_1;
    private string ls_txt_2;
    private string ls_txt_3;
    private string ls_txt_4;

    /// <summary>
    /// Fade progress: FadeIn resets it to 0 and DoFade raises it by 2.5 per second, so the box is
    /// fully opaque after about 0.4 s.
    /// </summary>
    public float alpha_fade = 0;

    // Use this for initialization
    void Start()
    {
        // The scale factor is read only once, so later changes to the main panel's scale factor
        // are not picked up here.
        ui_scalefactor = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.scaleFactor;

        // set inactive.
        if (!GlobalVars.GAME_galaxy_map_on)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // still fading in?
        if (MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color.a > 0 || !GlobalVars.GAME_galaxy_map_on)
        {
            // Deactivating only stops later frames; the rest of this Update still runs, and it
            // also stops a running DoFade coroutine.
            gameObject.SetActive(false);
        }

        // change rect heigh: change sizedelta?
        if (box_rect != null)
        {
            // The box height follows its text plus a fixed 460 units, e.g. text height 300 gives
            // 760. On the first frame with no box_rect, the component is only fetched, and
            // resizing starts on the next frame.
            box_rect.sizeDelta = new Vector2(box_rect.sizeDelta.x, box_text_rect.sizeDelta.y + 460f);
        }
        else // get rect component
        {
            box_rect = GetComponent<RectTransform>();
        }

        // apply backcolor color change.
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            // Assigning only on a difference means the color changes as soon as the option color
            // changes, without rewriting it every frame.
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        // apply header color change.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
    }

    // update info
    public void updateMouseOver()
    {
        // unhide
        gameObject.SetActive(true);

        // udpate sector name & seclvll
        SECTOR_name.text = GlobalDatabase.SECITEMS[MAP_sector_id].SECname;
        // Higher is better: above 8.5 is lime, above 6.5 green, above 5 yellow, above 2.5 orange,
        // and anything else red, e.g. 6.0 is yellow. White stays only for NaN, which fails every
        // comparison.
        float ls_s = GlobalDatabase.SECITEMS[MAP_sector_id].SEClvl;
        string colix = "white";
        if (ls_s > 8.5f)
        { colix = "lime"; }
        else if (ls_s > 6.5f)
        { colix = "green"; }
        else if (ls_s > 5f)
        { colix = "yellow"; }
        else if (ls_s > 2.5f)
        { colix = "orange"; }
        else if (ls_s <= 2.5f)
        { colix = "red"; }
        // The security level is printed with two decimals inside a rich-text color tag, e.g.
        // <color='yellow'>6.00</color>.
        SECTOR_seclvl.text = "<color='" + colix + "'>" + GlobalDatabase.SECITEMS[MAP_sector_id].SEClvl.ToString("F2") + "</color>";

        // update sector faction
        SECTOR_faction.text = GlobalDatabase.SECITEMS[MAP_sector_id].SECfaction;

        // update sector stats
        SECTOR_energy.text = "Energy: " + GlobalDatabase.SECITEMS[MAP_sector_id].SECenergy.ToString("F1");
        // Each stat line shows its value with one decimal after a fixed label.
        SECTOR_population.text = "Population: " + GlobalDatabase.SECITEMS[MAP_sector_id].SECpopulation.ToString("F1");
        SECTOR_habitation.text = "Habitation: " + GlobalDatabase.SECITEMS[MAP_sector_id].SEChabitation.ToString("F1");
        SECTOR_farming.text = "Farming: " + GlobalDatabase.SECITEMS[MAP_sector_id].SECfarming.ToString("F1");
        SECTOR_economy.text = "Economy: " + GlobalDatabase.SECITEMS[MAP_sector_id].SECeconomy.ToString("F1");
        SECTOR_production.text = "Production: " + GlobalDatabase.SECITEMS[MAP_sector_id].SECproduction.ToString("F1");
        SECTOR_defense.text = "Defense: " + GlobalDatabase.SECITEMS[MAP_sector_id].SECdefense.ToString("F1");
        SECTOR_environment.text = "Environment: " + GlobalDatabase.SECITEMS[MAP_sector_id].SECenvironment.ToString("F1");

        // sector details
        string[] SECit4 = GlobalDatabase.SECITEMS[MAP_sector_id].SECls.Split('#'); // 	ls = luminousflux + "#" + hydrosphericdensity+ "#" + externaltemperature+ "#" + biotoxicity;
        // SECls must hold at least four '#' fields that parse as floats; float.Parse uses the
        // current culture's decimal separator.
        ls_1 = float.Parse(SECit4[0]);
        ls_2 = float.Parse(SECit4[1]);
        ls_3 = float.Parse(SECit4[2]);
        ls_4 = float.Parse(SECit4[3]);

        // Lower is better here, and the same bands apply to all four values: up to 0.25 is lime,
        // up to 1 yellow, up to 2 orange, and above that red, e.g. 1.5 is orange.
        if (ls_1 <= 0.25f)
        { ls_txt_1 = "<color='lime'>" + ls_1.ToString("F2") + "</color>"; }
        else if (ls_1 <= 1f)
        { ls_txt_1 = "<color='yellow'>" + ls_1.ToString("F2") + "</color>"; }
        else if (ls_1 <= 2f)
        { ls_txt_1 = "<color='orange'>" + ls_1.ToString("F2") + "</color>"; }
        else { ls_txt_1 = "<color='red'>" + ls_1.ToString("F2") + "</color>"; }

        if (ls_2 <= 0.25f)
        { ls_txt_2 = "<color='lime'>" + ls_2.ToString("F2") + "</color>"; }
        else if (ls_2 <= 1f)
        { ls_txt_2 = "<color='yellow'>" + ls_2.ToString("F2") + "</color>"; }
        else if (ls_2 <= 2f)
        { ls_txt_2 = "<color='orange'>" + ls_2.ToString("F2") + "</color>"; }
        else { ls_txt_2 = "<color='red'>" + ls_2.ToString("F2") + "</color>"; }

        if (ls_3 <= 0.25f)
        { ls_txt_3 = "<color='lime'>" + ls_3.ToString("F2") + "</color>"; }
        else if (ls_3 <= 1f)
        { ls_txt_3 = "<color='yellow'>" + ls_3.ToString("F2") + "</color>"; }
        else if (ls_3 <= 2f)
        { ls_txt_3 = "<color='orange'>" + ls_3.ToString("F2") + "</color>"; }
        else { ls_txt_3 = "<color='red'>" + ls_3.ToString("F2") + "</color>"; }

        if (ls_4 <= 0.25f)
        { ls_txt_4 = "<color='lime'>" + ls_4.ToString("F2") + "</color>"; }
        else if (ls_4 <= 1f)
        { ls_txt_4 = "<color='yellow'>" + ls_4.ToString("F2") + "</color>"; }
        else if (ls_4 <= 2f)
        { ls_txt_4 = "<color='orange'>" + ls_4.ToString("F2") + "</color>"; }
        else { ls_txt_4 = "<color='red'>" + ls_4.ToString("F2") + "</color>"; }

        SECTOR_id.text = MAP_sector_id.ToString();

        // The first assignment replaces the old text and every later line appends to it, so the
        // sections always come in this order: life support, stations, warpgates, then bookmarks
        // only if there are any.
        SECTOR_details.text = "<color='cyan'>LIFE SUPPORT</color>\n";
        SECTOR_details.text += "Luminous Flux: " + ls_txt_1 + "\n";
        SECTOR_details.text += "Hydrospheric Density: " + ls_txt_2 + "\n";
        SECTOR_details.text += "External Temperature: " + ls_txt_3 + "\n";
        SECTOR_details.text += "Bio Toxicity: " + ls_txt_4 + "\n";

        // stations
        SECTOR_details.text += "\n<color='cyan'>STATIONS</color>\n";
        // The station text is appended exactly as stored, with no formatting.
        SECTOR_details.text += GlobalDatabase.SECITEMS[MAP_sector_id].SECdetails;

        // wg's
        SECTOR_details.text += "\n<color='cyan'>WARPGATES</color>\n";

        // SECneighbors is a comma-separated list of sector indices, e.g. "3,7" lists the names of
        // sectors 3 and 7. Each entry must parse as an int and index into SECITEMS.
        string[] SECneib = GlobalDatabase.SECITEMS[MAP_sector_id].SECneighbors.Split(',');
        int idnow = -1;
        foreach (string s_n in SECneib)
        {
            idnow = int.Parse(s_n);
            SECTOR_details.text += GlobalDatabase.SECITEMS[idnow].SECname + "\n";
        }

        // bookmarks
        bool hav_bm = false;
        // The first pass only checks whether any bookmark belongs to this sector, so the header is
        // written only when at least one title follows.
        foreach (PLAYER_BOOKMARK idx in GlobalVars.PLAYER_bookmarks)
        {
            if (idx.BOOKMARKsectorid == MAP_sector_id)
            {
                hav_bm = true;
                break;
            }
        }

        if (hav_bm)
        {
            SECTOR_details.text += "\n<color='cyan'>BOOKMARKS</color>\n";
            // The titles of matching bookmarks are listed in the order of the player's bookmark
            // list.
            foreach (PLAYER_BOOKMARK idx in GlobalVars.PLAYER_bookmarks)
            {
                if (idx.BOOKMARKsectorid == MAP_sector_id)
                {
                    SECTOR_details.text += (idx.BOOKMARKtitle + "\n");
                }
            }
        }
    }


    // highlight neighbors
    public void showNeighbors()
    {
        // Uses the same neighbor parsing as the warpgate list and marks each neighbor's MAP_sector
        // as hovered; hideNeighbors clears the same flags.
        string[] SECneib = GlobalDatabase.SECITEMS[MAP_sector_id].SECneighbors.Split(',');
        int idnow = -1;
        foreach (string s_n in SECneib)
        {
            idnow = int.Parse(s_n);
            GlobalDatabase.SECITEMS[idnow].SECmapobject.GetComponent<MAP_sector>().MAP_unexplored_mouseover = true;
        }
    }

    public void hideNeighbors()
    {
        string[] SECneib = GlobalDatabase.SECITEMS[MAP_sector_id].SECneighbors.Split(',');
        int idnow = -1;
        foreach (string s_n in SECneib)
        {
            idnow = int.Parse(s_n);
            GlobalDatabase.SECITEMS[idnow].SECmapobject.GetComponent<MAP_sector>().MAP_unexplored_mouseover = false;
        }
    }

    // alpha fader
    public void FadeIn()
    {
        // The object is activated first because a coroutine cannot be started on an inactive
        // GameObject.
        gameObject.SetActive(true);
        alpha_fade = 0;
        StartCoroutine(DoFade());
    }

    IEnumerator DoFade()
    {
        // A CanvasGroup is required on this same object.
        CanvasGroup canvasGroup = this.GetComponent<CanvasGroup>();
        while (alpha_fade < 1)
        {
            // At 60 fps each step adds about 0.042, so the fade takes about 24 frames; the clamp
            // keeps the final overshoot at 1.
            alpha_fade += Time.deltaTime * 2.5f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
            yield return null;
        }

        // fade done.
        canvasGroup.interactable = false;

        yield return null;
    }
}
