using UnityEngine.UI;
using UnityEngine;

// bookmark item on the galactic map panel

public class list_bookmark_hud : MonoBehaviour
{
    public Text BOOKMARK_title; // title of the bookmark
    public Vector3 BOOKMARK_pos; // position of the bookmark
    public PLAYER_BOOKMARK BOOKMARK_item; // handle to the bookmark

    void Update ()
    {
        // hud pointer for saved bookmark location
        Vector3 screenPoint = MAIN_camera.CAMERA_main.WorldToScreenPoint(BOOKMARK_pos); // calculate where on screen this bookmark is in space
        // The margin shrinks with a smaller UI scaler: a scaler of 1 gives 75, and 0.5 gives 57.5.
        float margin = (75.0f-(35.0F*(1.0F-GlobalVars.GAME_OPTIONS_GRAPHICS_ui_scaler))); // margin used for the bookmark
        float topmargin = 35.0F; // top margin used because of panel displays on the screen

        // Check if the target is in front of the camera, and clamp it to the screen edges
        if (screenPoint.z > 0f) 
        {
            screenPoint.x = Mathf.Clamp(screenPoint.x, margin, Screen.width - margin);
            screenPoint.y = Mathf.Clamp(screenPoint.y, margin, Screen.height - margin-topmargin);
        }
        else
        {
            // When the point is behind the camera, its screen projection is mirrored, so x is
            // flipped to point the marker toward the correct side.
            screenPoint.x = Screen.width-Mathf.Clamp(screenPoint.x, margin, Screen.width - margin);
           // For a point behind the camera, lower y means the marker goes to the top edge, and
           // higher y means the bottom edge.
           if (screenPoint.y < (Screen.height/2)) // Then, check if the target is on the top or bottom of the screen, to clamp it to the corresponding edge
            {
                screenPoint.y = Screen.height - margin - topmargin;
            }
            else
            {
                screenPoint.y = margin;
            }
        }
        gameObject.transform.position = new Vector3( (float)(screenPoint.x), (float)(screenPoint.y), (float)(0)); // set position of panel
        if (GlobalVars.GAME_galaxy_map_on) // if the map is open...
        {
            // Moving it off-screen keeps Update running, where deactivating the object would stop
            // it.
            gameObject.transform.position = new Vector3((float)(-100), (float)(-100), (float)(-100)); // hide the bookmark.
        }
    }

    public void onMouseRollOver()
    {
    }
    public void onMouseRollOut()
    {
    }
    public void onClickBookmark() // left mouse click
    {
        
        // One shared "GOTO_bookmark" object is reused, so only one bookmark destination exists at
        // a time.
        GameObject destination_tmp = GameObject.Find("GOTO_bookmark"); // make sure there's an autopilot destination
        if (destination_tmp == null) // if there isn't -- make it
        {
            destination_tmp = new GameObject();
            destination_tmp.name = "GOTO_bookmark";
        }
        // The target comes from BOOKMARK_item.BOOKMARKposition, not from BOOKMARK_pos, which is
        // only used for placing the marker.
        destination_tmp.transform.position = BOOKMARK_item.BOOKMARKposition; // assign destination to this bookmark

        // set target for the player ship
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = destination_tmp;
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = destination_tmp;
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = true;
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_autopilot_on.png", "Autopilot to Bookmark", "Your ship's autopilot system will navigate you to the selected bookmark.");
        
    }
    public void editBookmark() // right mouse click
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_bookmark.SetActive(true); // open panel to add a bookmark, and then assign the existing bookmark over to it.
        // The panel gets the same bookmark object, so edits made there change this bookmark
        // directly.
        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_bookmark.GetComponent<PANEL_bookmark>().BOOKMARK_item = BOOKMARK_item;
        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_bookmark.GetComponent<PANEL_bookmark>().bookmark_title.text = BOOKMARK_item.BOOKMARKtitle;
        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_bookmark.GetComponent<PANEL_bookmark>().bookmark_notes.text = BOOKMARK_item.BOOKMARKnotes;
    }
}
