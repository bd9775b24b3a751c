/*
 * Clears the map filter's search, looking the panel up by name on each click and doing nothing if
 * it isn't found.
 */
using UnityEngine;
using UnityEngine.UI;

public class btn_clear_search : MonoBehaviour {

    public void clearSearchResults()
    {
        GameObject PANEL_map_filter = GameObject.Find("panel_MAP_FILTER");

        if (PANEL_map_filter != null)
        {
            PANEL_map_filter.GetComponent<PANEL_map_filter>().clearSearch();
        }
    }

}
