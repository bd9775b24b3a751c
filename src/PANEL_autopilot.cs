/*
 * Mirrors the player ship's automation flags onto button tints every frame and gives the buttons
 * handlers that change those flags on the `SHIP` component. `Update` reads the flags from
 * `GlobalGUIVars.SHIP_gameobject` and tints each button green when on and white when off. It also
 * refreshes the slow-distance and orbit texts. The toggle handlers write only to the ship, and the
 * next `Update` repaints the buttons. `mouseOverButton` sets hover text and plays a GUI sound. The
 * step handlers clamp the values they change.
 */
using UnityEngine;
using UnityEngine.UI;

public class PANEL_autopilot : MonoBehaviour
{
    public Image AUTO_pilot_btn;
    public Image AUTO_target_btn;
    public Image AUTO_dock_btn;
    public Image AUTO_warp_btn;
    public Image AUTO_scan_btn;
    public Image AUTO_sensors_btn;
    public Image AUTO_orbit_btn;

    public Text mouseover_txt;
    public Text ship_slowdist_txt;

    public Text ship_orbit_angle_txt;
    public Text ship_orbit_speed_txt;

    public bool AUTO_pilot_state = false;
    public bool AUTO_target_state = false;
    public bool AUTO_dock_state = false;
    public bool AUTO_warp_state = false;
    public bool AUTO_scan_state = false;
    public bool AUTO_orbit_state = false;

    void Start()
    {
    }

    void Update()
    {
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            // The `AUTO_*_state` fields are overwritten from the ship every frame, so values set
            // on them elsewhere do not last.
            AUTO_pilot_state = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot;
            AUTO_target_state = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autotarget;
            AUTO_dock_state = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock;
            AUTO_warp_state = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp;
            AUTO_scan_state = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autoscan;
            AUTO_orbit_state = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_auto_orbit;

            if (AUTO_pilot_state)
            {
                AUTO_pilot_btn.color = new Color(0, 1, 0, 1);
            }
            else
            {
                AUTO_pilot_btn.color = new Color(1, 1, 1, 1);
            }

            if (AUTO_target_state)
            {
                AUTO_target_btn.color = new Color(0, 1, 0, 1);
            }
            else
            {
                AUTO_target_btn.color = new Color(1, 1, 1, 1);
            }

            if (AUTO_dock_state)
            {
                AUTO_dock_btn.color = new Color(0, 1, 0, 1);
            }
            else
            {
                AUTO_dock_btn.color = new Color(1, 1, 1, 1);
            }

            if (AUTO_warp_state)
            {
                AUTO_warp_btn.color = new Color(0, 1, 0, 1);
            }
            else
            {
                AUTO_warp_btn.color = new Color(1, 1, 1, 1);
            }

            if (AUTO_scan_state)
            {
                AUTO_scan_btn.color = new Color(0, 1, 0, 1);
            }
            else
            {
                AUTO_scan_btn.color = new Color(1, 1, 1, 1);
            }

            if (AUTO_orbit_state)
            {
                AUTO_orbit_btn.color = new Color(0, 1, 0, 1);
            }
            else
            {
                AUTO_orbit_btn.color = new Color(1, 1, 1, 1);
            }

            // The sensors button follows the global tactical overlay flag rather than a ship flag.
            if (GlobalVars.PLAYER_tactical_overlay)
            {
                AUTO_sensors_btn.color = new Color(0, 1, 0, 1);
            }
            else
            {
                AUTO_sensors_btn.color = new Color(1, 1, 1, 1);
            }


            // "F0" formats with no decimal places, so 650.4 shows as "650m".
            ship_slowdist_txt.text = GlobalVars.WORLD_OPTIONS_ship_slow_distance.ToString("F0") + "m";

            ship_orbit_angle_txt.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_angle.ToString("F0");
            ship_orbit_speed_txt.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_speed.ToString("F0");
        }
    }

    public void mouseOverButton(string btn)
    {
        // The sound plays for any button string, even one that matches none of the labels below.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);

        // Each check stands alone; an unknown string leaves the text as it was, and an empty
        // string clears it.
        if (btn == "autopilot")
        {
            // The key binding's enum name goes inside the parentheses, so a rebound key shows here
            // at once.
            mouseover_txt.text = "Auto Pilot (" + GlobalVars.KEY_OPTIONS_autopilot_toggle.ToString() + ")";
        }

        if (btn == "autotarget")
        {
            mouseover_txt.text = "Auto Target (" + GlobalVars.KEY_OPTIONS_autotarget_toggle.ToString() + ")";
        }

        if (btn == "autodock")
        {
            mouseover_txt.text = "Auto Dock (" + GlobalVars.KEY_OPTIONS_autodock_toggle.ToString() + ")";
        }

        if (btn == "autowarp")
        {
            mouseover_txt.text = "Auto Warp (" + GlobalVars.KEY_OPTIONS_autowarp_toggle.ToString() + ")";
        }

        if (btn == "autoscan")
        {
            mouseover_txt.text = "Auto Passive Scan (" + GlobalVars.KEY_OPTIONS_autoscan_toggle.ToString() + ")";
        }

        if (btn == "sensors")
        {
            mouseover_txt.text = "Tactical Sensors (" + GlobalVars.KEY_OPTIONS_tactical_overlay_toggle.ToString() + ")";
        }

        if (btn == "orbit")
        {
            mouseover_txt.text = "Auto Orbit Target";
        }

        if (btn == "distance")
        {
            mouseover_txt.text = "Set Target Distance.";
        }

        if (btn == "stopship")
        {
            mouseover_txt.text = "Stop Ship (" + ")";
        }

        if (btn == "orbit_angle")
        {
            mouseover_txt.text = "Orbit Angle";
        }

        if (btn == "orbit_speed")
        {
            mouseover_txt.text = "Orbit Speed";
        }

        if (btn == "")
        {
            mouseover_txt.text = "";
        }
    }

    /// <summary>
    /// Flips the ship's flag only when a ship exists; the button tint changes on the next `Update`.
    /// </summary>
    public void toggleAutoPilotBtn()
    {
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = !GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot;
        }
    }

    public void toggleAutoTargetBtn()
    {
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autotarget = !GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autotarget;
        }
    }

    public void toggleAutoDockBtn()
    {
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock = !GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autodock;
        }
    }

    public void toggleAutoWarpBtn()
    {
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp = !GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autowarp;
        }
    }

    public void toggleAutoScanBtn()
    {
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autoscan = !GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autoscan;
        }
    }

    
    public void toggleAutoOrbitBtn()
    {
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_auto_orbit = !GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_auto_orbit;
        }
    }

    /// <summary>
    /// Stops autopilot and both afterburner flags; the other automation flags stay as they are.
    /// </summary>
    public void stopShipBtn()
    {
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot = false;
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_auto_afterburner = false;
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_afterburner = false;
        }
    }

    /// <summary>
    /// `val` counts steps of 100 m, kept within 200..2000: 1900 + 2 * 100 = 2100 clamps to 2000.
    /// The text is set at once rather than waiting for `Update`.
    /// </summary>
    public void toggleSlowDistance(float val)
    {
        GlobalVars.WORLD_OPTIONS_ship_slow_distance += (100 * val);
        GlobalVars.WORLD_OPTIONS_ship_slow_distance = Mathf.Clamp(GlobalVars.WORLD_OPTIONS_ship_slow_distance, 200, 2000);
        ship_slowdist_txt.text = GlobalVars.WORLD_OPTIONS_ship_slow_distance.ToString("F0") + "m";
    }

    /// <summary>
    /// Requires `GlobalGUIVars.SHIP_gameobject` to be set. `val` counts steps of 10 degrees, kept
    /// within -80..80: 75 + 10 clamps to 80.
    /// </summary>
    public void toggleOrbitAngle(float val)
    {
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_angle += (10 * val);
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_angle = Mathf.Clamp(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_angle, -80, 80);

        ship_orbit_angle_txt.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_angle.ToString("F0");
    }

    /// <summary>
    /// Requires a ship object. `val` counts steps of 1, kept within 1..10, so 10 + 1 stays at 10.
    /// </summary>
    public void toggleOrbitSpeed(float val)
    {
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_speed += (1 * val);
        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_speed = Mathf.Clamp(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_speed, 1, 10);
        ship_orbit_speed_txt.text = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_orbit_speed.ToString("F0");
    }
}
