/*
 * Controls the draggable map filter panel: its tooltip text, the 2D/3D label and grid toggle, and
 * a search box over sectors, stations and bookmarks. searchMap and clearSearch rebuild the result
 * list and set list_count. refreshBGbox then sizes the scroll area and background from that count.
 * The user can also resize the box by dragging: startDragResize records the starting mouse and
 * height values, and dragResize applies the change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PANEL_map_filter : MonoBehaviour
{
    /// <summary>
    /// Offset from the cursor to the panel position, recorded at drag start so the panel keeps its
    /// grab point under the cursor.
    /// </summary>
    public Vector2 MSGBOX_offset;
    public Text tool_tip;
    public Text map_3d;
    public GameObject mapgrid;
    public Image MAIN_image_background;
    public InputField search_for;
    public GameObject search_list_item;
    public GameObject search_results_box;
    public RectTransform box_bg_rect;
    public RectTransform box_scroll_rect;
    public RectTransform box_main_rect;
    public GameObject map_camera;
    public GameObject clear_search_btn;
    /// <summary>
    /// Number of result rows added by the last search; refreshBGbox sizes the box from it.
    /// </summary>
    public int list_count;
    public GameObject resize_search_btn;

    // Resize search box mouse pos:
    public float mousePosition;
    public float mouse_start_drag;
    public float rect_start_drag;

    void LateUpdate()
    {
        // Assigns only when the colour differs, so a change to the global UI colour is picked up
        // on the next frame.
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
    }

    public void dragOffset()
    {
        // Converts the mouse position so that it is measured from the screen centre. For example,
        // mouse (1000,600) on a 1920x1080 screen gives (40,60).
        Vector2 mousePosition = new Vector2(UnityEngine.Input.mousePosition.x - Screen.width / 2, UnityEngine.Input.mousePosition.y - Screen.height / 2);
        MSGBOX_offset = new Vector2(transform.localPosition.x, transform.localPosition.y) - mousePosition;
    }
    public void dragBox()
    {
        Vector2 mousePosition = new Vector2(UnityEngine.Input.mousePosition.x - Screen.width / 2, UnityEngine.Input.mousePosition.y - Screen.height / 2);
        transform.localPosition = mousePosition + MSGBOX_offset;
        // Stores the world position on MAIN_gui after each move.
        MAIN_gui.GO.GetComponent<MAIN_gui>().box_galaxy_pos = transform.position;
    }

    public void mouseRollOver(string label)
    {
        // The label is wrapped in rich-text colour tags, so Text needs rich text enabled to show
        // it without tags.
        tool_tip.text = "<color='grey'>" + label + "</color>";
    }
    public void mouseRollOut()
    {
        tool_tip.text = "<color='cyan'>" + MAIN_gui.GO.GetComponent<MAIN_gui>().MAP_FILTER_mode + "</color>";
    }
    public void toggleMapText()
    {
        if(GlobalVars.GAME_OPTIONS_3D_map == false)
        {
            map_3d.text = "2D Map";
            mapgrid.SetActive(true);
        }
        else
        {
            map_3d.text = "3D Map";
            mapgrid.SetActive(false);
        }
    }
    public void searchMap()
    {
        foreach (Transform child in search_results_box.transform)
        {
            Destroy(child.gameObject);
        }

        if (search_for.text.Length >= 1)
        {
            // Both the query and the names are upper-cased, so the Contains match is
            // case-insensitive.
            string searchword = search_for.text.ToUpper();

            list_count = 0;

            // The clear button is always added as the first child whenever a search runs.
            GameObject NewObj2 = (GameObject)Instantiate(clear_search_btn);
            NewObj2.transform.SetParent(search_results_box.transform, false);

            foreach (SECTOR_ITEM sprim6 in GlobalDatabase.SECITEMS) // Sectors:
            {
                if (sprim6 != null)
                {
                    // Only explored sectors are listed, and sectors and stations together stop at
                    // 100 results.
                    if (sprim6.SECexplored == true && list_count < 100)
                    {
                        if (sprim6.SECname.ToUpper().Contains(searchword))
                        {
                            GameObject NewObj = (GameObject)Instantiate(search_list_item);
                            NewObj.transform.SetParent(search_results_box.transform, false);
                            NewObj.GetComponent<search_map_list_item>().item_name.text = sprim6.SECname;
                            NewObj.GetComponent<search_map_list_item>().item_details.text = "<color='lime'>SECTOR</color> / " + sprim6.SEClvl + "   " + sprim6.SECfaction;
                            NewObj.GetComponent<search_map_list_item>().map_sector_id = sprim6.SECid;
                            NewObj.GetComponent<search_map_list_item>().map_camera = map_camera;
                            list_count++;
                        }
                    }
                }
            }

            foreach (STATION_ITEM sprim7 in GlobalDatabase.STAITEMS) // Stations:
            {
                if (sprim7 != null)
                {
                    // STATIONsectorid is used as an index into SECITEMS, so a station appears only
                    // if its sector is explored.
                    if (GlobalDatabase.SECITEMS[sprim7.STATIONsectorid].SECexplored == true && list_count < 100)
                    {
                        if (sprim7.STATIONname.ToUpper().Contains(searchword))
                        {
                            GameObject NewObj = (GameObject)Instantiate(search_list_item);
                            NewObj.transform.SetParent(search_results_box.transform, false);
                            NewObj.GetComponent<search_map_list_item>().item_name.text = sprim7.STATIONname;
                            NewObj.GetComponent<search_map_list_item>().item_details.text = "<color='yellow'>STATION</color> / " + GlobalDatabase.SECITEMS[sprim7.STATIONsectorid].SECname + "   " + GlobalDatabase.SECITEMS[sprim7.STATIONsectorid].SECfaction;
                            NewObj.GetComponent<search_map_list_item>().map_sector_id = GlobalDatabase.SECITEMS[sprim7.STATIONsectorid].SECid;
                            NewObj.GetComponent<search_map_list_item>().map_camera = map_camera;
                            NewObj.GetComponent<search_map_list_item>().station_filename = sprim7.STATIONfilename;
                            list_count++;
                        }
                    }
                }
            }

            // Bookmarks have no explored check and no 100 limit, so list_count can go past 100.
            foreach (PLAYER_BOOKMARK sprim8 in GlobalVars.PLAYER_bookmarks) // Station Bookmarks:
            {
                if (sprim8.BOOKMARKtitle.ToUpper().Contains(searchword))
                {
                    GameObject NewObj = (GameObject)Instantiate(search_list_item);
                    NewObj.transform.SetParent(search_results_box.transform, false);
                    NewObj.GetComponent<search_map_list_item>().item_name.text = sprim8.BOOKMARKtitle;
                    NewObj.GetComponent<search_map_list_item>().item_details.text = "<color='cyan'>BOOKMARK</color> / " + GlobalDatabase.SECITEMS[sprim8.BOOKMARKsectorid].SECname + "   " + GlobalDatabase.SECITEMS[sprim8.BOOKMARKsectorid].SECfaction;
                    NewObj.GetComponent<search_map_list_item>().map_sector_id = sprim8.BOOKMARKsectorid;
                    NewObj.GetComponent<search_map_list_item>().map_camera = map_camera;
                    list_count++;
                }
            }

            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
        }

        // Runs even for an empty query, and then reuses whatever list_count was before.
        refreshBGbox();
    }
    public void clearSearch()
    {
        foreach (Transform child in search_results_box.transform)
        {
            Destroy(child.gameObject);
        }

        search_for.text = "";
        list_count = 0;

        refreshBGbox();
    }

    public void refreshBGbox()
    {
        // Each row takes 50 units, capped at 300. For 3 results the scroll area becomes 150+50=200
        // and the box 300; for 10 results the cap gives 350 and 450; for none they are 0 and 80.
        float list_count_x = list_count * 50;
        float list_bg_add_x = 80;
        if (list_count_x > 300)
        {
            list_count_x = 300;
        }
        if (list_count_x < -1)
        {
            list_count_x = -1;
        }
        if (list_count >= 1)
        {
            list_bg_add_x = 100;
            list_count_x = list_count_x + 50;
            resize_search_btn.SetActive(true);
        }
        else
        {
            resize_search_btn.SetActive(false);
        }

        box_scroll_rect.sizeDelta = new Vector2(box_scroll_rect.sizeDelta.x, list_count_x);
        box_main_rect.sizeDelta = new Vector2(box_main_rect.sizeDelta.x, list_count_x + list_bg_add_x);
        box_main_rect.ForceUpdateRectTransforms();
        // Sets the vertical anchored position to minus half the height, so the box moves down as
        // it grows.
        box_main_rect.anchoredPosition = new Vector2(box_main_rect.anchoredPosition.x, ((list_count_x + list_bg_add_x) / 2) * -1);
    }

    public void startDragResize()
    {
        // Unity measures mouse y from the bottom, so this is the distance from the top of the
        // screen.
        mouse_start_drag = Screen.height - UnityEngine.Input.mousePosition.y;
        rect_start_drag = box_main_rect.sizeDelta.y;
    }
    public void dragResize()
    {
        // Ratio of canvas reference width to screen width, used to turn screen pixels into canvas
        // units.
        float mpx = (float)MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler>().referenceResolution.x / Screen.width;
        // Keeps the cursor between 200 pixels from the top and 150 pixels from the bottom. For
        // example, with mpx 2, a drag from 300 to 350 pixels from the top with a start height of
        // 400 gives 500.
        if ((Screen.height - UnityEngine.Input.mousePosition.y) < 200)
        {
            mousePosition = (200 - mouse_start_drag) * mpx;
        }
        else if ((Screen.height - UnityEngine.Input.mousePosition.y) > Screen.height - 150)
        {
            mousePosition = ((Screen.height - 150) - mouse_start_drag) * mpx;
        }
        else
        {
            mousePosition = (Screen.height - UnityEngine.Input.mousePosition.y - mouse_start_drag) * mpx;
        }

        float box_height = rect_start_drag + mousePosition;

        // The scroll area is kept 100 units shorter than the box, matching the 100 extra that
        // refreshBGbox adds when there are results.
        box_scroll_rect.sizeDelta = new Vector2(box_scroll_rect.sizeDelta.x, box_height - 100);
        box_main_rect.sizeDelta = new Vector2(box_main_rect.sizeDelta.x, box_height);
        box_main_rect.ForceUpdateRectTransforms();
        box_main_rect.anchoredPosition = new Vector2(box_main_rect.anchoredPosition.x, (box_height / 2) * -1);
    }
}
