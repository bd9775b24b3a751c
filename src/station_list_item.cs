/*
 * A station file row whose click loads the file named in station_filename through the
 * STATION_EDITOR's MOD_station_editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class station_list_item : MonoBehaviour
{
    public Text station_name;
    public Text station_filename;

    public void clickStationFileButton()
    {
        GameObject.Find("STATION_EDITOR").GetComponent<MOD_station_editor>().loadStationFile(station_filename.text);
    }     

}
