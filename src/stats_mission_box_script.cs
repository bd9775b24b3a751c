/*
 * Shows the player's active missions one at a time in a box that can be dragged and resized.
 * scrollMissions moves a wrapping index over GlobalVars.PLAYER_missions and rebuilds the rich-text
 * labels from that entry and its GlobalDatabase record; Start calls it with 0 to show the first
 * mission. starDrag and dragBox move the box by a fixed cursor offset, while startDragResize must
 * run before dragResize because it records the starting mouse, size and position. LateUpdate keeps
 * the header and background colours matched to the global UI colour options.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class stats_mission_box_script : MonoBehaviour
{
    //----------

    public static GameObject GO;

    public Text mission_display;
    public Text mission_title;
    /// <summary>
    /// Zero-based index into GlobalVars.PLAYER_missions; the label shows it plus one.
    /// </summary>
    int mission_count;
    /// <summary>
    /// Left null when the player has no missions.
    /// </summary>
    public PLAYER_MISSION mission_selected;

    public Image MAIN_image_header;
    public Image MAIN_image_background;

    public RectTransform box_main_rect;

    public Vector2 mouse_position_drag;
    public Vector2 mouse_start_drag;
    public Vector2 rect_start_drag;
    public Vector2 rect_start_anchor;

    /// <summary>
    /// Box position minus cursor position, captured by starDrag so the grabbed point stays under
    /// the cursor in dragBox.
    /// </summary>
    public Vector2 rect_offset;

    //----------

    void Start()
    {
        GO = gameObject;
        mission_count = 0;
        scrollMissions(0);
    }

    //----------

    void LateUpdate()
    {
        // Compares first so the colour is only reassigned when the option has changed.
        if(MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }

        if(MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        { MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }
    }

    //----------

    //------------------------------------------------------

    public void scrollMissions(int key)
    {
        // key is the step, and 0 just refreshes the current entry. Out-of-range results snap to
        // the opposite end rather than wrapping modulo: with 3 missions, index 2 plus 1 becomes 0,
        // and index 0 minus 1 becomes 2.
        mission_count+=key;
        if(GlobalVars.PLAYER_missions.Count>0)
        {
            if(mission_count<0)
            { mission_count = GlobalVars.PLAYER_missions.Count-1; }
            if(mission_count>=GlobalVars.PLAYER_missions.Count)
            { mission_count = 0; }

            PLAYER_MISSION SELECTED = GlobalVars.PLAYER_missions[mission_count];
            mission_selected = SELECTED;

            // The mission type comes from the database entry at MISSIONid, not from the player
            // record.
            mission_title.text = "<size='20'><color='cyan'>"+GlobalDatabase.DBMISSIONS[SELECTED.MISSIONid].MISSIONtype+"</color></size>";
            if(SELECTED.MISSIONcomplete)
            { mission_title.text += "<color='green'>   Objectives Complete</color>"; }
            else
            { mission_title.text += "<color='red'>   Objectives Incomplete</color>"; }
            mission_display.text = "Mission "+(mission_count+1).ToString()+" of "+GlobalVars.PLAYER_missions.Count.ToString();

            mission_title.text += "\n"+SELECTED.MISSIONtitle;
            // The timer is multiplied by 60 before formatting, so a value of 5 is passed as 300.
            mission_title.text += "\n\n<color='yellow'>Time Remaining: "+MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_pilot.GetComponent<PANEL_pilot>().convertToTime((SELECTED.MISSIONtimer*60))+"</color>";
            // The "n0" format adds group separators and drops decimals, for example 12500 shows as
            // 12,500 in English cultures.
            mission_title.text += "\n<color='lime'>Payment: z"+SELECTED.MISSIONpay.ToString("n0")+"</color>";
            mission_title.text += "\n\n<color='white'>Details: "+SELECTED.MISSIONdesc+"</color>";

            // Calls toggleMapFilter only while the map is already in "Missions" mode.
            if(MAIN_gui.GO.GetComponent<MAIN_gui>().MAP_FILTER_mode == "Missions")
            { MAIN_gui.GO.GetComponent<MAIN_gui>().toggleMapFilter("Missions"); }
        }
        else
        {
            mission_display.text = "Mission 0 of 0";
            mission_title.text = "You do not currently have any active missions.";
            mission_selected = null;
        }
    }

    //------------------------------------------------------

    //------------------------------------------------------

    public void starDrag()
    {
        Vector2 mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Example: with the box at (500,300) and the cursor at (520,310), the offset is (-20,-10),
        // which dragBox adds back to every later cursor position.
        rect_offset = new Vector2(transform.position.x, transform.position.y);
        rect_offset -= mousePosition;
        // Moves the box to its grandparent and keeps its world position, so it no longer sits
        // inside the stats panel. The high sibling index moves it toward the end of the sibling
        // order, where UI is drawn on top.
        if(transform.parent.name == "panel_SHIP_STATS")
        { transform.SetParent(transform.parent.parent.transform, true); }
        transform.SetSiblingIndex(100);
    }

    //----------

    public void dragBox()
    {
        Vector2 mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        transform.position = mousePosition + rect_offset;
    }

    //------------------------------------------------------

    public void startDragResize()
    {
        // Y is flipped so that moving the mouse down gives a positive change, matching growth in
        // height.
        mouse_start_drag = new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
        rect_start_drag = new Vector2(box_main_rect.sizeDelta.x, box_main_rect.sizeDelta.y);
        rect_start_anchor = new Vector2(box_main_rect.anchoredPosition.x, box_main_rect.anchoredPosition.y);
    }

    public void dragResize()
    {
        Vector2 canvasRes = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler>().referenceResolution;

        Vector2 mouse_offset = new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
        // Converts screen pixels to canvas reference units using the width ratio only. For
        // example, a 1920 reference width on a 960-pixel screen gives 2, so a 50-pixel drag adds
        // 100 units.
        float canvasScaler = canvasRes.x / Screen.width;
        mouse_position_drag = (mouse_offset-mouse_start_drag)*canvasScaler;
        // The size is always computed from the size at drag start, not from the last frame, so the
        // changes do not add up.
        Vector2 newSize = new Vector2(rect_start_drag.x+mouse_position_drag.x, rect_start_drag.y+mouse_position_drag.y);

        // Clamps the width to 300–1000 and the height to 140–1000.
        if(newSize.x < 300f)
        { newSize.x = 300f; }
        if(newSize.x > 1000f)
        { newSize.x = 1000f; }

        if(newSize.y < 140f)
        { newSize.y = 140f; }
        if(newSize.y > 1000f)
        { newSize.y = 1000f; }

        // Shifts the position by half the size change. If the width grows by 40, x moves right by
        // 20; if the height grows by 40, y moves down by 20. With a centred pivot this keeps the
        // left and top edges fixed.
        Vector2 delta = box_main_rect.sizeDelta - newSize;
        box_main_rect.sizeDelta = new Vector2(newSize.x, newSize.y);
        box_main_rect.ForceUpdateRectTransforms();
        box_main_rect.anchoredPosition = new Vector2(box_main_rect.anchoredPosition.x - (delta.x / 2), box_main_rect.anchoredPosition.y - ((delta.y / 2) * -1));
    }

    public void dragDrop()
    {
        // Does the same reparenting as starDrag, in case the box still sits under the stats panel
        // when the drag ends.
        if(transform.parent.name == "panel_SHIP_STATS")
        {
            box_main_rect.ForceUpdateRectTransforms();
            transform.SetParent(transform.parent.parent.transform, true);
        }
        transform.SetSiblingIndex(100);
    }

    //------------------------------------------------------

    public void closePanel()
    { gameObject.SetActive(false); }

    //----------
}
