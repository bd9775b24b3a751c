/*
 * Shows the current sector's name, level and faction, along with the ship's GPS route, and handles
 * the panel's GPS buttons and hover hints. The sector fields are public and set from outside.
 * setPanelData then copies them into the Text widgets. The GPS route, destination and on/off flag
 * are read from the SHIP component on GlobalGUIVars.SHIP_gameobject. Each GPS action changes that
 * SHIP state and then calls setPanelData, so the display follows the change at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PANEL_system : MonoBehaviour
{
    public string SECTOR_name;
    public int SECTOR_id;
    public float SECTOR_level;
    public string SECTOR_faction;
    public Vector3 SECTOR_location;

    public string SECTOR_filename;

    public Text sector_name;
    public Text sector_level;
    public Text sector_faction;

    public Text mouseover_txt;

    public Text gps_destination;
    public int gps_destination_id;

    public Image gps_btn;

    // GUISFX slot played on button mouse-over
    enum SFX { FLIP = 2 }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Plays the flip sound on every call, including the empty string. A known key writes its hint
    /// with the bound key shown. An empty string clears the hint. An unknown key leaves the
    /// previous text in place.
    /// </summary>
    public void mouseOverButton(string btn)
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX((int)SFX.FLIP);
        if (btn == "options") {
            this.mouseover_txt.text = "Game Options (" + GlobalVars.KEY_OPTIONS_options_toggle.ToString() + ")";
        }
        if (btn == "pilot") {
            this.mouseover_txt.text = "Pilot Information (" + GlobalVars.KEY_OPTIONS_pilot_toggle.ToString() + ")";
        }
        if (btn == "map") {
            this.mouseover_txt.text = "Galaxy Map (" + GlobalVars.KEY_OPTIONS_map_toggle.ToString() + ")";
        }
        if (btn == "gps") {
            this.mouseover_txt.text = "Toggle GPS (" + GlobalVars.KEY_OPTIONS_gps_toggle.ToString() + ")";
        }
        if (btn == "gpsbookmark") {
            this.mouseover_txt.text = "Add GPS bookmark";
        }
        if (btn == "") {
            this.mouseover_txt.text = "";
        }
    }

    public void setPanelData()
    {
        this.sector_name.text = this.SECTOR_name;
        // Shown with one decimal place, so a level of 4 reads "4.0".
        this.sector_level.text = this.SECTOR_level.ToString("F1");
        this.sector_faction.text = this.SECTOR_faction;
        // With no ship object, only the three sector texts above are refreshed, and the GPS text
        // and button keep their old look.
        if (GlobalGUIVars.SHIP_gameobject != null) {
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_path != "") {
                // Only the part before the first '#' is used, split on commas. A path of
                // "3,7,12#..." gives three stops and so 2 warp jumps.
                string[] path = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_path.Split('#')[0].Split(',');
                int warps = path.Length - 1;
                this.gps_destination.text = "(" + warps + ") Warp Jumps to" + "\n";
                this.gps_destination_id = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_destination_id;
                // A negative destination id shows only the jump count. Otherwise the id indexes
                // GlobalDatabase.SECITEMS for the name, shown magenta while GPS is on and grey
                // while it is off.
                if (this.gps_destination_id >= 0) {
                    Color txtColor = Color.grey;
                    if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on) {
                        txtColor = Color.magenta;
                    }
                    gps_destination.color = txtColor;
                    this.gps_destination.text += "-> " + GlobalDatabase.SECITEMS[this.gps_destination_id].SECname;
                }
            } else {
                // An empty path shows "GPS OFF" whatever the on flag says.
                this.gps_destination.color = Color.grey;
                this.gps_destination.text = "GPS OFF";
            }
            // The GPS button is tinted green while GPS is on and white otherwise.
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on) {
                gps_btn.color = new Color(0, 1, 0, 1);
            } else {
                gps_btn.color = new Color(1, 1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Turning GPS on needs a destination id of at least 0. Without one, nothing changes and no
    /// notice is shown. The panel is refreshed in every case.
    /// </summary>
    public void toggleGPS()
    {
        if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on = false;
            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_gps_off.png", "GPS Autopilot Disabled", "Control of your ship has now been handed over to the pilot. GPS has been disabled.");
        } else {
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_destination_id > -1) {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on = true;
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_gps_on.png", "GPS Autopilot Active", "Your ship is currently being controlled by the Galactic Positioning System. You can turn this off at any time via the System Nav panel.");
            }
        }
        this.setPanelData();
    }

    /// <summary>
    /// Sets GPS on with no destination check and no notification.
    /// </summary>
    public void toggleGPSon()
    {
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on = true;
        this.setPanelData();
    }

    /// <summary>
    /// Emptying the path makes setPanelData show "GPS OFF". The destination id is left as it was.
    /// </summary>
    public void clearGPS()
    {
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_is_on = false;
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_gps_path = ""; 
        this.setPanelData();
    }

}
