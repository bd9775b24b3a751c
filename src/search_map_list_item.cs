/*
 * Ties one search-result row to a sector (an index into GlobalDatabase.SECITEMS) and a station
 * filename, and turns pointer input on that row into map and ship actions. A click focuses the map
 * camera on the sector's map object. Hovering loads the shared galaxy mouse-over panel with the
 * sector and shows it, and leaving hides it again. setGPS either sends the ship toward another
 * sector with an autodock station name, or, in the player's own sector while undocked, targets the
 * matching station directly. Scrolling over a row moves the whole parent list.
 */
using UnityEngine;
using UnityEngine.UI;

public class search_map_list_item : MonoBehaviour
{
    public Text item_name;
    public Text item_details;
    /// <summary>
    /// Index into GlobalDatabase.SECITEMS shared by the click, hover and GPS handlers; an index out
    /// of range makes each of them throw.
    /// </summary>
    public int map_sector_id;

    public string station_filename;
    public GameObject map_camera;
    private Vector2 mouse_pos;

    public void clickSearchItem()
    {
        map_camera.GetComponent<MAP_camera>().target = GlobalDatabase.SECITEMS[map_sector_id].SECmapobject;
        map_camera.GetComponent<MAP_camera>().cam_is_focused = true;
    }

    public void deleteItem()
    {
        Destroy(gameObject);
    }

    public void onMapMouseOver()
    {
        // The sector id goes onto the shared panel before it is refreshed and faded in, so the
        // calls that follow have this row's sector to work from.
        MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().MAP_sector_id = map_sector_id;
        MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().updateMouseOver();
        MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().FadeIn();
        MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().showNeighbors();
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
    }
    public void onMapMouseOut()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.GetComponent<galaxy_mouse_over>().hideNeighbors();
        MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.SetActive(false);
    }

    public void setGPS()
    {
        // A different sector gets the map click in "searchlist" mode plus an autodock station
        // name. GPS is toggled only when it is off, so a GPS that is already on is not switched
        // off.
        if(GlobalVars.PLAYER_sector != GlobalDatabase.SECITEMS[map_sector_id].SECfilename)
        {
            GlobalDatabase.SECITEMS[map_sector_id].SECmapobject.GetComponent<MAP_sector>().clickMouseMode("searchlist");
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock = station_filename;
            if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on == false)
            {
                GameObject.Find("panel_SHIP_SYSTEM").GetComponent<PANEL_system>().toggleGPS();
            }
        }
        else if(GlobalVars.PLAYER_isdocked == false)
        {
            // Same sector and undocked: the first STATION-tagged object whose filename matches
            // becomes both target and autopilot target, and the pending autodock fields are
            // cleared. When docked, or when no station matches, nothing changes.
            foreach (GameObject station in GameObject.FindGameObjectsWithTag("STATION"))
            {
                if(station.GetComponent<STATION>().STATION_filename == station_filename)
                {
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target = station;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target = station;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(station);
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = true;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock_target = null;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_autodock = "";
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_gps_autotarget.png", "GPS Autotarget is Active", "Your current GPS Autotarget has been located. You ship will autopilot to the location of this target.");
                    break;
                }
            }
        }
    }

    public void mouseScroll()
    {
        GameObject myList = this.transform.parent.gameObject;
        RectTransform r = myList.transform.GetComponent<RectTransform>();
        Vector2 pos = r.transform.position;
        // The wheel axis is scaled by -100 and by the sensitivity option. For example, axis 0.1
        // with sensitivity 1 gives -10, moving the list down 10 units, and z is always set to 1.
        float scrollValue = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100f);
        myList.transform.position = new Vector3(pos.x, pos.y + scrollValue, 1);
    }


}
