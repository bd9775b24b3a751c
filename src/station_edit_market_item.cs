/*
 * Button hooks that ask the STATION_EDITOR's MOD_station_editor to save market changes or delete
 * the market item; neither passes any data of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class station_edit_market_item : MonoBehaviour
{
    public void saveChanges()
    {
        GameObject.Find("STATION_EDITOR").GetComponent<MOD_station_editor>().saveMarketChanges();
    }     

    public void deleteItem()
    {
        GameObject.Find("STATION_EDITOR").GetComponent<MOD_station_editor>().deleteMarketItem();
    } 

}
