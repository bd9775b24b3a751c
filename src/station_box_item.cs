/*
 * A station content button that sends its raw record to the STATION_EDITOR's edit method chosen by
 * item_type: MARKET, UNIVERSITY, HANGAR or MERC. Any other type does nothing, and the comparisons
 * are exact and case-sensitive.
 */
using UnityEngine;
using UnityEngine.UI;

public class station_box_item : MonoBehaviour
{
    public string item_rawdata;
    public string item_type;
    public Text item_name;
    public Text item_int;

    public void clickStationBoxButton()
    {
        if (item_type=="MARKET")
        {
            GameObject.Find("STATION_EDITOR").GetComponent<MOD_station_editor>().editMarketItem(item_rawdata);
        }

        if (item_type=="UNIVERSITY")
        {
            GameObject.Find("STATION_EDITOR").GetComponent<MOD_station_editor>().editUniversityItem(item_rawdata);
        }

        if (item_type=="HANGAR")
        {
            GameObject.Find("STATION_EDITOR").GetComponent<MOD_station_editor>().editHangarItem(item_rawdata);
        }

        if (item_type=="MERC")
        {
            GameObject.Find("STATION_EDITOR").GetComponent<MOD_station_editor>().editMercItem(item_rawdata);
        }
    }     

}
