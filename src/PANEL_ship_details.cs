/*
 * Shows the stats, specials, icons and fitted modules of the ship held in
 * GlobalGUIVars.SHIP_gameobject. Every frame, Update repaints the panel colors and the
 * fast-changing values: current against maximum shield, armor, energy, cargo, life support and
 * thrust. updateStats fills the remaining texts and loads the icons when called. showModules
 * rebuilds the module list from the ship's slot arrays. FadeIn activates the panel and starts a
 * coroutine that raises the CanvasGroup alpha. All of these read the same global ship, so
 * showModules and the icon loaders need it to be set before they are called.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PANEL_ship_details : MonoBehaviour
{

    public Text var_name;
    public Text var_type;
    public Text var_class;
    public Text var_description;
    public Text var_manufacturer;
    public Text var_shield;
    public Text var_armor;
    public Text var_energy;
    public Text var_cargo;
    public Text var_support;
    public Text var_active;
    public Text var_passive;
    public Text var_special;

    public Text var_thrust;
    public Text var_burn;
    public Text var_mass;
    public Text var_turn;
    public Text var_drones;
    public Text var_shield_recharge;
    public Text var_armor_regeneration;
    public Text var_recharge;
    public Text var_scanrange;
    public Text var_scanspeed;
    public Text var_targets;

    public Text var_resist_impact;
    public Text var_resist_energy;
    public Text var_resist_explosion;
    public Text var_resist_ecm;

    public RawImage ship_icon;
    public RawImage ship_manufacturer_icon;
    public GameObject module_list_content_box;
    public GameObject module_list_item;
    public GameObject mouse_over_box;

    /// <summary>
    /// Fade progress, reset to 0 by FadeIn and raised by DoFade. It can pass 1, so it is clamped
    /// before being applied.
    /// </summary>
    public float alpha_fade = 0;

    public Image MAIN_image_header;
    public Image MAIN_image_titlebar;
    public Image MAIN_image_background;

    public float updatetimer;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each color is written only when it differs from the global option, so changed options
        // show up on the next frame.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) { MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }

        // Update checks the global ship for null each frame, so the panel can stay open while no
        // ship is selected.
        var ship = GlobalGUIVars.SHIP_gameobject;

        if (ship != null)
        {
            // Each block reads "Name (Base b)\n(Bonus max-b)\ncurrent / max". Example: base 100,
            // max 125 and current 87.6 give "(Base 100)", "(Bonus 25.0)" and "88 / 125".
            var_shield.text = "Shield (Base " + ship.GetComponent<SHIP>().SHIP_base_shield.ToString() + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_max_shield - ship.GetComponent<SHIP>().SHIP_base_shield).ToString("F1") + ")\n" + ship.GetComponent<SHIP>().SHIP_shield.ToString("F0") + " / " + ship.GetComponent<SHIP>().SHIP_max_shield.ToString();
            var_armor.text = "Armor (Base " + ship.GetComponent<SHIP>().SHIP_base_armor.ToString() + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_max_armor - ship.GetComponent<SHIP>().SHIP_base_armor).ToString("F1") + ")\n" + ship.GetComponent<SHIP>().SHIP_armor.ToString("F0") + " / " + ship.GetComponent<SHIP>().SHIP_max_armor.ToString();
            var_energy.text = "Energy (Base " + ship.GetComponent<SHIP>().SHIP_base_energy.ToString() + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_max_energy - ship.GetComponent<SHIP>().SHIP_base_energy).ToString("F1") + ")\n" + ship.GetComponent<SHIP>().SHIP_energy.ToString("F0") + " / " + ship.GetComponent<SHIP>().SHIP_max_energy.ToString();
            var_cargo.text = "Cargo (Base " + ship.GetComponent<SHIP>().SHIP_base_cargo.ToString() + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_max_cargo - ship.GetComponent<SHIP>().SHIP_base_cargo).ToString("F1") + ")\n" + ship.GetComponent<SHIP>().SHIP_cargo.ToString("F0") + " / " + ship.GetComponent<SHIP>().SHIP_max_cargo.ToString();
            // Life support shows its current value with one decimal, while the other four stats
            // above round it to a whole number.
            var_support.text = "Life Support (Base " + ship.GetComponent<SHIP>().SHIP_base_lifesupport.ToString() + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_max_lifesupport - ship.GetComponent<SHIP>().SHIP_base_lifesupport).ToString("F1") + ")\n" + ship.GetComponent<SHIP>().SHIP_lifesupport.ToString("F1") + " / " + ship.GetComponent<SHIP>().SHIP_max_lifesupport.ToString();

            // Thrust formats base, current and max with two decimals, but prints the bonus with
            // default formatting.
            var_thrust.text = "Thrust (Base " + ship.GetComponent<SHIP>().SHIP_base_thrust.ToString("F2") + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_max_thrust - ship.GetComponent<SHIP>().SHIP_base_thrust).ToString() + ")\n" + ship.GetComponent<SHIP>().SHIP_thrust.ToString("F2") + " / " + ship.GetComponent<SHIP>().SHIP_max_thrust.ToString("F2");
        }

    }

    /// <summary>
    /// Fills the texts that Update does not refresh. Call it again whenever the selected ship or
    /// its fittings change.
    /// </summary>
    public void updateStats()
    {
        var ship = GlobalGUIVars.SHIP_gameobject;

        if (ship != null)
        {

            var_name.text = ship.GetComponent<SHIP>().SHIP_name;
            var_type.text = ship.GetComponent<SHIP>().SHIP_type;
            var_class.text = ship.GetComponent<SHIP>().SHIP_class;
            var_description.text = ship.GetComponent<SHIP>().SHIP_description;
            var_manufacturer.text = ship.GetComponent<SHIP>().SHIP_manufacturer;
            var_active.text = "Active Modules: " + ship.GetComponent<SHIP>().SHIP_active_slots;
            var_passive.text = "Passive Modules: " + ship.GetComponent<SHIP>().SHIP_passive_slots;
            
            // The burn bonus is the current burn minus the base, since there is no separate
            // maximum here.
            var_burn.text = "Engine Burn (Base " + ship.GetComponent<SHIP>().SHIP_base_engine_burn.ToString("F2") + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_engine_burn - ship.GetComponent<SHIP>().SHIP_base_engine_burn) + ")\n" + ship.GetComponent<SHIP>().SHIP_engine_burn.ToString("F2");
            var_mass.text = "Mass (Base " + ship.GetComponent<SHIP>().SHIP_base_mass + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_mass - ship.GetComponent<SHIP>().SHIP_base_mass) + ")\n" + ship.GetComponent<SHIP>().SHIP_mass.ToString("F2");
            // Turn speed shows the maximum turn as its final value, not a current one.
            var_turn.text = "Turn Speed (Base " + ship.GetComponent<SHIP>().SHIP_base_turn.ToString("F2") + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_max_turn - ship.GetComponent<SHIP>().SHIP_base_turn).ToString("F2") + ")\n" + ship.GetComponent<SHIP>().SHIP_max_turn.ToString("F2");
            var_drones.text = "Drone Command (Base " + ship.GetComponent<SHIP>().SHIP_base_drones.ToString("F0") + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_max_drones - ship.GetComponent<SHIP>().SHIP_base_drones).ToString("F0") + ")\n Max Drones: " + ship.GetComponent<SHIP>().SHIP_max_drones;
            var_shield_recharge.text = "Shield Recharge (Base " + ship.GetComponent<SHIP>().SHIP_base_shield_recharge.ToString("F2") + "% )\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_shield_recharge - ship.GetComponent<SHIP>().SHIP_base_shield_recharge).ToString("F2") + "% )\n" + ship.GetComponent<SHIP>().SHIP_shield_recharge.ToString("F2") + "%";
            var_armor_regeneration.text = "Armor Regeneration\n(Skill +" + GlobalVars.PLAYER_buff_ship_armorrepair.ToString("F2") + ") per sec.";
            var_recharge.text = "Recharge (Base " + ship.GetComponent<SHIP>().SHIP_base_recharge.ToString("F2") + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_recharge - ship.GetComponent<SHIP>().SHIP_base_recharge).ToString("F2") + ")\n" + ship.GetComponent<SHIP>().SHIP_recharge.ToString("F2");
            var_scanrange.text = "Scan Range (Base " + ship.GetComponent<SHIP>().SHIP_base_scan_pulserange.ToString("F2") + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_scan_pulserange - ship.GetComponent<SHIP>().SHIP_base_scan_pulserange).ToString("F2") + ")\n" + ship.GetComponent<SHIP>().SHIP_scan_pulserange.ToString("F2");
            var_scanspeed.text = "Scan Speed (Base " + ship.GetComponent<SHIP>().SHIP_base_scan_speed.ToString("F2") + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_scan_speed - ship.GetComponent<SHIP>().SHIP_base_scan_speed).ToString("F2") + ")\n" + ship.GetComponent<SHIP>().SHIP_scan_speed.ToString("F2");
            var_targets.text = "Max Targets (Base " + ship.GetComponent<SHIP>().SHIP_base_scan_max_targets + ")\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_scan_max_targets - ship.GetComponent<SHIP>().SHIP_base_scan_max_targets) + ")\n" + ship.GetComponent<SHIP>().SHIP_scan_max_targets.ToString();

            // Resistances are stored as fractions and shown as percents. Example: base 0.10 and
            // current 0.25 give "Base 10%", "Bonus 15%" and "25%".
            var_resist_impact.text = "Impact (Base " + (ship.GetComponent<SHIP>().SHIP_base_impact_resistance * 100f).ToString("F0") + "% )\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_impact_resistance * 100f - ship.GetComponent<SHIP>().SHIP_base_impact_resistance * 100f).ToString("F0") + "% )\n" + (ship.GetComponent<SHIP>().SHIP_impact_resistance * 100f).ToString("F0") + "%";
            var_resist_energy.text = "Energy (Base " + (ship.GetComponent<SHIP>().SHIP_base_energy_resistance * 100f).ToString("F0") + "% )\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_energy_resistance * 100f - ship.GetComponent<SHIP>().SHIP_base_energy_resistance * 100f).ToString("F0") + "% )\n" + (ship.GetComponent<SHIP>().SHIP_energy_resistance * 100f).ToString("F0") + "%";
            var_resist_explosion.text = "Explosive (Base " + (ship.GetComponent<SHIP>().SHIP_base_explosive_resistance * 100f).ToString("F0") + "% )\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_explosive_resistance * 100f - ship.GetComponent<SHIP>().SHIP_base_explosive_resistance * 100f).ToString("F0") + "% )\n" + (ship.GetComponent<SHIP>().SHIP_explosive_resistance * 100f).ToString("F0") + "%";
            // ECM shows only a bonus, because no base value is read for it.
            var_resist_ecm.text = "ECM\n(Bonus " + (ship.GetComponent<SHIP>().SHIP_buff_ecm_resistance * 100f).ToString("F0") + "% )";

            // The specials text is cleared first so repeated calls don't pile up old lines.
            var_special.text = "";

            // SHIP_specials_raw is a comma-separated list of "name#fraction" entries. Each entry
            // must contain '#', or indexing item[1] throws.
            if (ship.GetComponent<SHIP>().SHIP_specials_raw != "")
            {
                var specials = ship.GetComponent<SHIP>().SHIP_specials_raw.Split(',');
                foreach (var special in specials)
                {
                    var item = special.Split('#');

                    // Positive values print in green as a bonus. Zero or negative values print in
                    // red as a penalty, with the sign flipped. Example: "Speed#0.1,Armor#-0.05"
                    // gives "Speed bonus %10" and "Armor penalty %5".
                    if (float.Parse(item[1]) > 0)
                    {
                        var_special.text += "<color='green'>" + item[0] + " bonus %" + (float.Parse(item[1]) * 100).ToString("F0") + "</color>\n";
                    }
                    else
                    {
                        var_special.text += "<color='red'>" + item[0] + " penalty %" + (float.Parse(item[1]) * -100).ToString("F0") + "</color>\n";                        
                    }
                }

                // The warp drive line is appended after any listed specials.
                if (ship.GetComponent<SHIP>().SHIP_is_hyperwarp_capable == true)
                {
                    var_special.text += "<color='yellow'>Warp Drive (" + ship.GetComponent<SHIP>().SHIP_hyperwarp_speed.ToString("F1") + ")</color>\n";
                }
            }
            else {

                // With no specials, the warp line replaces the text. Without warp, a grey
                // placeholder is shown instead.
                if (ship.GetComponent<SHIP>().SHIP_is_hyperwarp_capable == true)
                {
                    var_special.text = "<color='yellow'>Warp Drive (" + ship.GetComponent<SHIP>().SHIP_hyperwarp_speed.ToString("F1") + ")</color>\n";
                }
                else
                {
                    var_special.text = "<color='grey'>This ship has no specials.</color>\n";
                }
            }


            // The icon loaders run only after the null check above, because both read the global
            // ship directly.
            loadIcon();
            loadManufactureIcon();
        }
    }

    /// <summary>
    /// Rebuilds the module list. Active modules get a health value, while passive modules get only
    /// an id and the shared mouse-over box.
    /// </summary>
    public void showModules()
    {
        // Unity's Destroy takes effect at the end of the frame, so old rows still exist during
        // this call while new rows are appended.
        foreach (Transform child in module_list_content_box.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (var module in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules)
        {
            // Null entries are empty slots and get no list row.
            if (module != null)
            {
                var new_module = Instantiate(module_list_item) as GameObject;
                new_module.transform.SetParent(module_list_content_box.transform, false);

                // Module names are split on '_': part 1 is the slot index into
                // SHIP_active_module_btns and part 2 is the module id. Example: "module_3_42"
                // gives slot 3 and id 42.
                var module_parts = module.name.Split('_');

                var module_slot_btn = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_module_btns[int.Parse(module_parts[1])];

                // Health comes from the slot button's MODULE_life, rounded to the nearest whole
                // number.
                int module_health = Mathf.RoundToInt(module_slot_btn.GetComponent<list_module_script>().MODULE_life);

                new_module.GetComponent<module_item>().module_life = module_health;
                new_module.GetComponent<module_item>().module_id = int.Parse(module_parts[2]);
                new_module.GetComponent<module_item>().mouse_over_box = mouse_over_box;
            }
        }

        // Passive modules use only the id part of the name, so only part 2 has to parse as a
        // number.
        foreach (var module in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_passive_modules)
        {
            if (module != null)
            {
                var new_module = Instantiate(module_list_item) as GameObject;
                new_module.transform.SetParent(module_list_content_box.transform, false);
                var module_parts = module.name.Split('_');
                new_module.GetComponent<module_item>().module_id = int.Parse(module_parts[2]);
                new_module.GetComponent<module_item>().mouse_over_box = mouse_over_box;
            }
        }

    }


    /// <summary>
    /// Loads the ship picture stored in the save folder as "&lt;SHIP_filename&gt;.png".
    /// </summary>
    public void loadIcon()
    {
        var mod_filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_filename + ".png";
        var tex = new Texture2D(2, 2, TextureFormat.RGB24, false);

        // If the file is missing, the icon keeps whatever texture it had before.
        if (File.Exists(mod_filename))
        {
            byte[] bytes = File.ReadAllBytes(mod_filename);
            tex.LoadImage(bytes);
            ship_icon.texture = tex;
        }

    }

    public void loadManufactureIcon()
    {
        // SHIP_manufacturer_icon is used as given, so it must already include its file extension.
        var mod_filename = Application.dataPath + "/MOD/ships/" + GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_manufacturer_icon;
        var tex = new Texture2D(2, 2, TextureFormat.RGB24, false);

        if (File.Exists(mod_filename))
        {
            byte[] bytes = File.ReadAllBytes(mod_filename);
            tex.LoadImage(bytes);
            ship_manufacturer_icon.texture = tex;
        }

    }

    public void FadeIn()
    {
        // The object is activated first because Unity cannot start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);

        alpha_fade = 0;
        StartCoroutine(DoFade());

    }

    /// <summary>
    /// Needs a CanvasGroup on the same object; its alpha is set once per frame until the fade
    /// reaches 1.
    /// </summary>
    IEnumerator DoFade()
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1)
        {
            // At 2.5 per second the fade from 0 to 1 takes about 0.4 seconds, whatever the frame
            // rate.
            alpha_fade += Time.deltaTime * 2.5f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
            yield return null;
        }

        yield return null;
    }
}
