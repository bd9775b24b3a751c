/*
 * Drives a draggable, fading message box whose buttons and OK action depend on a mode string. A
 * caller sets MSGBOX_mode, the text fields, the image filename and the two value fields, then
 * calls updateMsg. updateMsg picks the OK-only or the confirm/cancel button group and its labels,
 * fades the box in and loads its image. pressOKbutton reads the same mode to run the matching game
 * action, while closeMessageBox discards it; both clear the mode and hide the box. Update keeps
 * the frame images tinted with the global UI colors.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PANEL_msgbox : MonoBehaviour
{
    public Text MSGBOX_title;
    public Text MSGBOX_body;
    public RawImage MSGBOX_image;
    /// <summary>
    /// Name of the image file that loadIcon looks up under the objects, medals and missions
    /// folders, in that order.
    /// </summary>
    public string MSGBOX_image_filename;
    public bool MSGBOX_yes_no;
    /// <summary>
    /// Offset from the mouse to the box position, captured by dragStart so that dragBox keeps the
    /// grab point under the cursor.
    /// </summary>
    public Vector2 MSGBOX_offset;
    /// <summary>
    /// Fade progress that DoFade raises from 0 to past 1, used clamped as the canvas alpha.
    /// </summary>
    public float alpha_fade;
    public Image MAIN_image_header;
    public Image MAIN_image_background;
    public Image MAIN_image_button;
    public Image MAIN_image_button_1;
    public Image MAIN_image_button_2;
    /// <summary>
    /// Chooses the button layout in updateMsg and the action in pressOKbutton; an empty or unlisted
    /// mode gets only the OK group and triggers no action.
    /// </summary>
    public string MSGBOX_mode;
    /// <summary>
    /// Arguments for the OK action: for STRUCTURE, value_1 names the structure to build and value_2
    /// must be an integer string; for EMAIL_ERROR, value_1 is the mail body.
    /// </summary>
    public string MSGBOX_value_1;
    public string MSGBOX_value_2;
    public GameObject panel_university;
    public GameObject panel_options;
    public GameObject MSGBOX_btns_OK;
    public GameObject MSGBOX_btns_YES_NO;
    public Text MSGBOX_confirm_text;
    public Text MSGBOX_cancel_text;
    private void Update()
    {
        // Applied every frame so a change to the global UI colors shows at once: the header uses
        // color 1, the background color 2 and all three buttons color 3.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) { MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }
        if (MAIN_image_button.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) { MAIN_image_button.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
        if (MAIN_image_button_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) { MAIN_image_button_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
        if (MAIN_image_button_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) { MAIN_image_button_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
    }
    public void updateMsg()
    {
        //set text
        MSGBOX_confirm_text.text = "OK";
        MSGBOX_cancel_text.text = "CLOSE";
        // Each listed mode switches to the two-button group and relabels it. The popup modes and
        // MARKET_WARNING offer to turn that popup off, which matches what pressOKbutton does for
        // them.
        if (MSGBOX_mode == "STRUCTURE" || MSGBOX_mode == "SKILLRESET" || MSGBOX_mode == "SERVICE_MANAGER") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "CONFIRM"; MSGBOX_cancel_text.text = "ABORT"; }
        else if (MSGBOX_mode == "EMAIL_ERROR") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "SEND EMAIL"; MSGBOX_cancel_text.text = "CLOSE"; }
        else if (MSGBOX_mode == "STORAGE_LEASE") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "LEASE"; MSGBOX_cancel_text.text = "CLOSE"; }
        else if (MSGBOX_mode == "SAVE_QUIT") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "QUIT"; MSGBOX_cancel_text.text = "CONTINUE"; }
        else if (MSGBOX_mode == "QUIT_GAME") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "QUIT GAME"; MSGBOX_cancel_text.text = "BACK TO GAME"; }
        else if (MSGBOX_mode == "MARKET_WARNING") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "DISABLE POPUP"; MSGBOX_cancel_text.text = "CLOSE"; }
        else if (MSGBOX_mode == "SKILL_POPUP") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "DISABLE POPUP"; MSGBOX_cancel_text.text = "CLOSE"; }
        else if (MSGBOX_mode == "MISSION_POPUP") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "DISABLE POPUP"; MSGBOX_cancel_text.text = "CLOSE"; }
        else if (MSGBOX_mode == "REPAIR_POPUP") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "DISABLE POPUP"; MSGBOX_cancel_text.text = "CLOSE"; }
        else if (MSGBOX_mode == "REFINERY_POPUP") { MSGBOX_btns_OK.SetActive(false); MSGBOX_btns_YES_NO.SetActive(true); MSGBOX_confirm_text.text = "DISABLE POPUP"; MSGBOX_cancel_text.text = "CLOSE"; }
        else { MSGBOX_btns_OK.SetActive(true); MSGBOX_btns_YES_NO.SetActive(false); }
        //show animation
        FadeIn();
        //load images
        loadIcon(MSGBOX_image, MSGBOX_image_filename);
    }
    public void loadIcon(RawImage icon, string icon_filename)
    {
        // The 2x2 size is only a placeholder, because LoadImage resizes the texture to the decoded
        // file.
        Texture2D tex2d;
        byte[] imgdata;
        tex2d = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        string SFILE;
        SFILE = Application.dataPath + "/MOD/objects/" + icon_filename;
        string MFILE;
        MFILE = Application.dataPath + "/MOD/medals/" + icon_filename;
        string FFILE;
        FFILE = Application.dataPath + "/MOD/missions/" + icon_filename;
        // The first existing path wins, so a file in objects hides a same-named one in medals or
        // missions; if none exists, the box image is left as it was.
        if (System.IO.File.Exists(SFILE) == true) { imgdata = System.IO.File.ReadAllBytes(SFILE); tex2d.LoadImage(imgdata); MSGBOX_image.texture = tex2d; return; }
        if (System.IO.File.Exists(MFILE) == true) { imgdata = System.IO.File.ReadAllBytes(MFILE); tex2d.LoadImage(imgdata); MSGBOX_image.texture = tex2d; return; }
        if (System.IO.File.Exists(FFILE) == true) { imgdata = System.IO.File.ReadAllBytes(FFILE); tex2d.LoadImage(imgdata); MSGBOX_image.texture = tex2d; return; }
    }
    public void mouseOverBtn()
    {
        // GUI sound 0 is the hover effect.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
    }
    public void pressOKbutton()
    {
        //*****MESSAGEBOX_MODES
        if (MSGBOX_mode == "MISSION"){ MSGBOX_mode = ""; MAIN_missions.GO.GetComponent<MAIN_missions>().recheckMissions(); }
        // Builds the named structure, then passes the parsed value_2 and -1 to addToShipCargo. If
        // value_2 is not an integer, int.Parse throws and the box stays open.
        if (MSGBOX_mode == "STRUCTURE"){ MSGBOX_mode = ""; MAIN_generator.GO.GetComponent<MAIN_generator>().makePlayerStructure(MSGBOX_value_1); GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MSGBOX_value_2), -1); }
        // The panel is found by object name at click time; Find only sees active objects, so if
        // the panel is missing or hidden the reset is skipped without notice.
        if (MSGBOX_mode == "SKILLRESET") {MSGBOX_mode = ""; GameObject PANEL_university; PANEL_university = GameObject.Find("panel_university"); if (PANEL_university != null) { PANEL_university.GetComponent<PANEL_university>().doRespecSkills(); } }
        if (MSGBOX_mode == "SERVICE_MANAGER") { MSGBOX_mode = ""; GameObject panel; panel = GameObject.Find("box_manager"); if (panel != null) { panel.GetComponent<service_details_box>().doAssignMercToService(); } }
        if (MSGBOX_mode == "EMAIL_ERROR") { MSGBOX_mode = ""; SendEmail(MSGBOX_value_1); }
        if (MSGBOX_mode == "MARKET_WARNING") { MSGBOX_mode = ""; GlobalVars.GAME_OPTIONS_market_popup = false; }
        if (MSGBOX_mode == "MARKET_WARNING") { MSGBOX_mode = ""; GlobalVars.GAME_OPTIONS_market_popup = false; }
        if (MSGBOX_mode == "SKILL_POPUP") { MSGBOX_mode = ""; GlobalVars.GAME_OPTIONS_skill_train_popup = false; }
        if (MSGBOX_mode == "MISSION_POPUP") { MSGBOX_mode = ""; GlobalVars.GAME_OPTIONS_mission_accept_popup = false; }
        if (MSGBOX_mode == "REPAIR_POPUP") { MSGBOX_mode = ""; GlobalVars.GAME_OPTIONS_repair_complete_popup = false; }
        if (MSGBOX_mode == "REFINERY_POPUP") { MSGBOX_mode = ""; GlobalVars.GAME_OPTIONS_refinery_move_popup = false; }
        if (MSGBOX_mode == "STORAGE_LEASE") { MSGBOX_mode = ""; GameObject panel; panel = GameObject.Find("panel_storage"); if (panel != null) { panel.GetComponent<PANEL_storage>().doUpgradeStorageLease(); } }
        if (MSGBOX_mode == "SAVE_QUIT") { MSGBOX_mode = ""; if (panel_options != null ) { panel_options.GetComponent<PANEL_options>().quitToTitle(); } }
        if (MSGBOX_mode == "QUIT_GAME") { MSGBOX_mode = ""; if (panel_options != null) { panel_options.GetComponent<PANEL_options>().quitToDesktop(); } }
        // Also clears modes that have no branch, so a reused box starts neutral.
        MSGBOX_mode = "";
        // Sound 14 for confirm, against 19 in closeMessageBox.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(14);
        this.gameObject.SetActive(false);
    }
    public void closeMessageBox()
    {
        MSGBOX_mode = "";
        // Runs no action for any mode; only the OK path acts on the mode.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
        this.gameObject.SetActive(false);
    }
    public void dragStart()
    {
        Vector2 MOUSE;
        MOUSE = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Example: with the box at (400,300) and the mouse at (420,310), the offset is (-20,-10).
        // dragBox then keeps the box 20 left of and 10 below the cursor instead of snapping it to
        // the pointer.
        MSGBOX_offset = new Vector2(this.transform.position.x, this.transform.position.y) - MOUSE;
        // A high sibling index orders the box after its siblings, so it draws on top while it is
        // dragged.
        this.transform.SetSiblingIndex(100);
    }
    public void dragBox()
    {
        Vector2 MOUSE;
        MOUSE = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        this.transform.position = (MOUSE + MSGBOX_offset);
    }
    public void FadeIn()
    {
        // Activated first, because a coroutine cannot be started on an inactive object.
        this.gameObject.SetActive(true);
        this.transform.SetSiblingIndex(100);
        // Resetting to 0 makes every call fade in from fully transparent.
        alpha_fade = 0.0f;
        StartCoroutine(DoFade());
    }
    IEnumerator DoFade()
    {
        // Requires a CanvasGroup on this same object.
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1.0f)
        {
            // At 2.5 per second, the fade reaches full opacity in about 0.4 seconds regardless of
            // frame rate.
            alpha_fade += Time.deltaTime * (2.5f);
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
            yield return null;
        }
        yield return null;
    }
    public void SendEmail(string emailbody)
    {
        string email = "errors@game.example";
        string subject = MyEscapeURL("Astrox Error Report");
        string body = MyEscapeURL(emailbody);
        // Hands a mailto link with the escaped subject and body to the system's mail handler.
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
    private string MyEscapeURL(string URL)
    {
        // EscapeURL writes spaces as '+', which mail clients show literally, so they are turned
        // into %20. Example: "disk full" becomes "disk+full" and then "disk%20full"; a literal
        // plus is already %2B and stays intact.
        return WWW.EscapeURL(URL).Replace("+", "%20");
    }
}
