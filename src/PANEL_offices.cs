/*
 * Runs the station offices window with three tabs: an office list read from the station file, a
 * services list built from the manager database, and a COMM dialer. Each tab handler hides all the
 * boxes through closeAllPanels, shows its own box and moves the highlight onto its button. For the
 * two lists, the handler also clears the old rows and rebuilds them from a template in a
 * two-column grid sized from the header width. makeCall passes a valid number to the scripting
 * system, which opens a station dialog. LateUpdate keeps the frame images in the global UI colors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.IO;

public class PANEL_offices : MonoBehaviour
{
    public InputField call_number;
    public Text error_code;
    public float alpha_fade;
    public Image MAIN_image_header;
    public Image MAIN_image_titlebar;
    public Image MAIN_image_background;
    public Image MAIN_image_btn;
    public GameObject img_highlight;
    /// <summary>
    /// Half the header width, shared by both list tabs when sizing grid cells.
    /// </summary>
    public float list_item_cell_width;
    public GameObject office_btn;
    public GameObject office_box;
    public GridLayoutGroup office_grid_layout;
    public GameObject list_office_item;
    public GameObject office_content_box;
    public GameObject services_btn;
    public GameObject services_box;
    public GridLayoutGroup services_grid_layout;
    public GameObject list_services_item;
    public GameObject services_content_box;
    public GameObject comms_btn;
    public GameObject comms_box;
    public GameObject manager_box;
    public GameObject no_office_box;
    /// <summary>
    /// The header and title bar take color 1, the background color 2 and the button color 3;
    /// checked every frame so option changes apply at once.
    /// </summary>
    private void LateUpdate()
    {
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) { MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }
        if (MAIN_image_btn.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) { MAIN_image_btn.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
    }
    public void clickButton()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX((int)MAIN_gui.GAME_SFX.SFX_GUI3);
    }
    /// <summary>
    /// Hides all four tab boxes; each tab handler calls this before showing its own box, so only
    /// one tab is visible at a time.
    /// </summary>
    public void closeAllPanels()
    {
        office_box.SetActive(false);
        services_box.SetActive(false);
        comms_box.SetActive(false);
        manager_box.SetActive(false);
    }
    public void loadOfficesFromStation()
    {
        closeAllPanels();
        office_box.SetActive(true);

        // Two cells per row: a header 800 wide gives 400, and after subtracting 25 each cell is
        // 375 by 150.
        list_item_cell_width = (MAIN_image_header.GetComponent<RectTransform>().rect.width / 2f);
        // Absolute value, so a negative width still gives a positive cell size.
        if (list_item_cell_width < 0) { list_item_cell_width *= -1f; }
        office_grid_layout.cellSize = new Vector2(list_item_cell_width - (25f), 150f);

        img_highlight.transform.position = office_btn.transform.position;
        //clear list
        foreach (Transform child in office_content_box.transform) { UnityEngine.GameObject.Destroy(child.gameObject); }
        //list all office items
        int i;
        // Counts OFFICE rows so the empty-state box can be shown when there are none.
        i = 0;
        // Rereads the whole station file each time the tab opens, using only rows whose first
        // field is OFFICE.
        string[] lines = System.IO.File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
        foreach (string line in lines)
        {
            // An OFFICE row needs at least 11 fields: name, manager, faction index, rating
            // requirement, access level, image, two face images, script file and script id. A
            // short row or a non-numeric number field throws and stops the listing.
            string[] s = line.Split(';');
            if (s[0] == "OFFICE")
            {
                string OFFICE_name;
                string OFFICE_manager;
                int OFFICE_faction;
                float OFFICE_req;
                int OFFICE_access;
                string OFFICE_img_filename;
                string OFFICE_face_1_filename;
                string OFFICE_face_2_filename;
                string OFFICE_scripting_file;
                int OFFICE_scripting_id;
                OFFICE_name = s[1];
                OFFICE_manager = s[2];
                // The faction index also indexes PLAYER_factions for the name, so it must be
                // within that collection's bounds.
                OFFICE_faction = int.Parse(s[3]);
                OFFICE_req = float.Parse(s[4]);
                OFFICE_access = int.Parse(s[5]);
                OFFICE_img_filename = s[6];
                OFFICE_face_1_filename = s[7];
                OFFICE_face_2_filename = s[8];
                OFFICE_scripting_file = s[9];
                OFFICE_scripting_id = int.Parse(s[10]);
                GameObject go;
                go = (GameObject)Instantiate(list_office_item);
                go.transform.SetParent(office_content_box.transform, false);
                go.GetComponent<office_list_item>().OFFICE_name.text = OFFICE_name;
                go.GetComponent<office_list_item>().OFFICE_manager.text = OFFICE_manager;
                go.GetComponent<office_list_item>().OFFICE_faction.text = GlobalVars.PLAYER_factions[OFFICE_faction].FACTIONname;
                // Example: access 2 with requirement 2 shows as "Level: 2  Faction Rating Req:
                // 2.0", since F1 always prints one decimal.
                go.GetComponent<office_list_item>().OFFICE_access.text = "Level: " + OFFICE_access.ToString() + "  Faction Rating Req: " + OFFICE_req.ToString("F1");
                go.GetComponent<office_list_item>().OFFICE_img_filename = OFFICE_img_filename;
                go.GetComponent<office_list_item>().OFFICE_face_1_filename = OFFICE_face_1_filename;
                go.GetComponent<office_list_item>().OFFICE_face_2_filename = OFFICE_face_2_filename;
                go.GetComponent<office_list_item>().OFFICE_scripting_file = OFFICE_scripting_file;
                go.GetComponent<office_list_item>().OFFICE_scripting_id = OFFICE_scripting_id;
                go.GetComponent<office_list_item>().OFFICE_faction_id = OFFICE_faction;
                i++;
            }
        }
        // Shows the empty-state box only when no OFFICE row was found.
        if (i <= 0) { no_office_box.SetActive(true); } else { no_office_box.SetActive(false); }
    }
    public void loadServicesFromStation()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX((int)MAIN_gui.GAME_SFX.SFX_GUI3);
        closeAllPanels();
        services_box.SetActive(true);

        img_highlight.transform.position = services_btn.transform.position;

        list_item_cell_width = (MAIN_image_header.GetComponent<RectTransform>().rect.width / 2f);
        if (list_item_cell_width < 0) { list_item_cell_width *= -1f; }
        services_grid_layout.cellSize = new Vector2(list_item_cell_width - (25f), 150f);

        //clear list
        foreach (Transform child in services_content_box.transform) { UnityEngine.GameObject.Destroy(child.gameObject); }

        //list all services, marking the ones that are occupied @ station
        foreach (DATABASE_MANAGER d in GlobalDatabase.DBMANAGERS)
        {
            if (d != null)
            {
                GameObject go;
                go = (GameObject)Instantiate(list_services_item);
                go.transform.SetParent(services_content_box.transform, false);
                go.GetComponent<service_list_item>().SERVICE_name.text = d.MANAGERname;
                go.GetComponent<service_list_item>().SERVICE_type.text = "<color='white'>Service Unlock: " + d.MANAGERtype + "</color>";
                go.GetComponent<service_list_item>().SERVICE_pay.text = "<color='orange'>Level Req: " + d.MANAGERlvlreq + " / Training Fee: " + d.MANAGERfee.ToString("n0") + "</color>";
                go.GetComponent<service_list_item>().SERVICE_img_filename = d.MANAGERimage;
                go.GetComponent<service_list_item>().SERVICE_extra.text = "<color='lime'>Payrate: " + d.MANAGERpayrate.ToString("n0") + "</color>";
                go.GetComponent<service_list_item>().PANEL_offices = this.gameObject;
                go.GetComponent<service_list_item>().SERVICE_id = d.MANAGERid;
                // Names the row after its service type, so type "Market" gives "service_market".
                go.name = "service_" + d.MANAGERtype.ToLower();

                bool dis;
                dis = false;
                // A service counts as occupied when the station panel's button for its type is
                // active; the type is compared in lower case, and any type not listed here is
                // never marked occupied.
                if (d.MANAGERtype.ToLower() == "lounge" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_lounge.activeSelf == true) { dis = true;  }
                if (d.MANAGERtype.ToLower() == "market" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_market.activeSelf == true) { dis = true; }
                if (d.MANAGERtype.ToLower() == "refinery" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_refinery.activeSelf == true) { dis = true; }
                if (d.MANAGERtype.ToLower() == "garage" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_garage.activeSelf == true) { dis = true; }
                if (d.MANAGERtype.ToLower() == "hangar" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_hangar.activeSelf == true) { dis = true; }
                if (d.MANAGERtype.ToLower() == "university" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_university.activeSelf == true) { dis = true; }
                if (d.MANAGERtype.ToLower() == "storage" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_storage.activeSelf == true) { dis = true; }
                if (d.MANAGERtype.ToLower() == "fabricator" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_fabricator.activeSelf == true) { dis = true; }
                if (d.MANAGERtype.ToLower() == "contracts" && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].GetComponent<PANEL_station>().btn_contracts.activeSelf == true) { dis = true; }

                if (dis == true)
                {
                    // An occupied row loses its action button and shows a red notice in place of
                    // its fee and payrate.
                    go.GetComponent<service_list_item>().SERVICE_button.SetActive(false);
                    go.GetComponent<service_list_item>().SERVICE_pay.text = "<color='red'>Position Occupied</color>";
                    go.GetComponent<service_list_item>().SERVICE_extra.text = "";
                } else
                {
                    // Free rows move to the top. Because each one goes to index 0, they end up in
                    // reverse database order: free A then free B lists as B, A, followed by the
                    // occupied rows.
                    go.transform.SetSiblingIndex(0);

                }
            }
        }
    }
    public void openComm()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX((int)MAIN_gui.GAME_SFX.SFX_GUI3);
        img_highlight.transform.position = comms_btn.transform.position;
        closeAllPanels();
        comms_box.SetActive(true);
    }
    public void makeCall()
    {
        //get number
        string COMM_number;
        COMM_number = call_number.text;
        //validate
        if (COMM_number.Length >= 3)
        {
            error_code.text = "";
            //check prefix
            if (System.IO.File.Exists(Application.dataPath + "/MOD/scripting/" + COMM_number + ".txt") == true)
            {
                error_code.text = "Connected to " + COMM_number;
                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX((int)MAIN_gui.GAME_SFX.SFX_GUI1);
                // Opens the station dialog with the script file and the COMM script type; the
                // remaining arguments are passed empty or as 1.
                MAIN_scripting.GO.GetComponent<MAIN_scripting>().openStationDialogBox("", 1, "", "", COMM_number + ".txt", (int)GlobalVars.STATION_SCRIPT.SS_COMM);
            }
            else
            {
                error_code.text = "This COMM number is currently not in service. Please check the number and try again.";
            }
        }
        else
        {
            error_code.text = "This appears to be an invalid COMM number.";
        }
}
    public void FadeIn()
    {
        this.gameObject.SetActive(true);
        // Each call restarts the fade from fully transparent, after the object has been activated
        // so the coroutine can run.
        alpha_fade = 0.0f;
        StartCoroutine(DoFade());
    }
    IEnumerator DoFade()
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1f)
        {
            // Same 2.5-per-second rate, about 0.4 seconds to full opacity; this requires a
            // CanvasGroup on this object.
            alpha_fade += Time.deltaTime * (2.5f);
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
            yield return null;
        }
        yield return null;
    }
}
