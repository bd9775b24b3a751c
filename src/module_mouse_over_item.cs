/*
 * Builds and shows a hover tooltip for an installed module, and the tooltip follows the cursor
 * while the player is undocked. Callers set ITEM_id, ITEM_ammo_name, the icons, MODULE_durability
 * and MODULE_list_object, then call UpdateValues to fill the text and FadeIn to show the panel.
 * UpdateValues reads base stats from GlobalDatabase.DBITEMS and current stats from the
 * list_module_script on MODULE_list_object. It lays out three text columns side by side whose rows
 * line up line for line. Update keeps the panel colours in step with the UI options and hides the
 * panel when the screen fader is visible, the galaxy map is open or the player docks.
 */
using UnityEngine;
using UnityEngine.UI;

public class module_mouse_over_item : MonoBehaviour
{
    public Text var_item_name;
    public Text var_item_level;
    public Text var_item_details;
    public Text var_item_bonus_1;
    public Text var_item_bonus_2;
    public Text var_item_durability;
    public Text var_item_type;
    public RawImage img_icon;
    public RawImage img_icon_state;
    /// <summary>
    /// Index into GlobalDatabase.DBITEMS. Every branch of UpdateValues reads it, so it must be set
    /// before that call.
    /// </summary>
    public int ITEM_id;
    /// <summary>
    /// When this is an empty string, UpdateValues works out the ammo row from the module's ammo
    /// type id instead of printing a name.
    /// </summary>
    public string ITEM_ammo_name;
    public string ITEM_details;
    public string ITEM_bonus_1;
    public string ITEM_bonus_2;
    public float ITEM_life;
    public string ITEM_subclass;
    public RawImage ITEM_icon;
    public RawImage ITEM_icon_special;
    /// <summary>
    /// Raw fade accumulator. It starts negative, so the clamped alpha stays at zero for a delay
    /// before it rises.
    /// </summary>
    public float alpha_fade;
    /// <summary>
    /// Printed unformatted on the Durability row and compared against the database DBvalue_8.
    /// </summary>
    public float MODULE_durability;

    /// <summary>
    /// Starts as the negated mouse-over delay option, so a delay of 0.4 gives -0.4. FadeIn copies
    /// it into alpha_fade.
    /// </summary>
    public float mouseover_delay_timer = (GlobalVars.GAME_OPTIONS_mouseover_delay*-1);

    public Image MAIN_image_background;
    public Image MAIN_image_background2;
    public Image MAIN_image_header;

    /// <summary>
    /// Row object carrying the list_module_script whose current stats are shown. Update allows null
    /// here, but the MODULE branch of UpdateValues needs it assigned.
    /// </summary>
    public GameObject MODULE_list_object;

    void Update()
    {
        // SetActive(false) does not end this call, so the rest of Update still runs once in this
        // frame.
        if (MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color.a > 0 || GlobalVars.GAME_galaxy_map_on == true)
        {
            gameObject.SetActive(false);
        }

        // Colours are assigned only when the option differs, so frames where nothing changed skip
        // the write.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }

        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_background2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        // Docking hides the tooltip. Otherwise the tooltip is placed at the raw mouse screen
        // position.
        if (GlobalVars.PLAYER_isdocked == false)
        {
            Vector3 mouse = Input.mousePosition;

            transform.position = new Vector3(mouse.x, mouse.y, 0f);

            if (MODULE_list_object != null)
            {
                // Refreshed every frame so the row follows the live value; a percent of 0.873
                // reads "Durability 87.3%".
                var_item_durability.text = "Durability " + (MODULE_list_object.GetComponent<list_module_script>().MODULE_durability_percent * 100).ToString("F1") + "%";
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// MODULE items get name, level, type and three aligned columns. PMODULE items get name, level
    /// and description. Items of any other category only get their icons.
    /// </summary>
    public void UpdateValues()
    {

        if (GlobalDatabase.DBITEMS[ITEM_id].DBcategory == "MODULE")
        {
            var_item_name.text = GlobalDatabase.DBITEMS[ITEM_id].DBname;
            var_item_level.text = GlobalDatabase.DBITEMS[ITEM_id].DBlevel.ToString();
            var_item_type.text = GlobalDatabase.DBITEMS[ITEM_id].DBclass;

            float weapon_bonus_range = 0;
            float weapon_bonus_energy = 0;
            float weapon_bonus_speed = 0;
            float weapon_bonus_strength = 0;

            // Damage per second is DBvalue_9 divided by DBvalue_2, both parsed from strings; "50"
            // and "2" give 25.
            float weapon_dps = float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_9) / float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_2);

            // For launchers, the first comma field of DBvalue_10 multiplies DPS; for a Missile
            // Launcher with "4,..." the 25 above becomes 100.
            string[] split_special = GlobalDatabase.DBITEMS[ITEM_id].DBvalue_10.Split(',');
            if (GlobalDatabase.DBITEMS[ITEM_id].DBclass == "Missile Launcher" || GlobalDatabase.DBITEMS[ITEM_id].DBclass == "Torpedo Launcher")
            {
                weapon_dps *= int.Parse(split_special[0]);
            }
            // The two auto turret classes multiply DPS by a fixed 6, so 25 becomes 150.
            if(GlobalDatabase.DBITEMS[ITEM_id].DBclass == "20mm Auto Turret" || GlobalDatabase.DBITEMS[ITEM_id].DBclass == "60mm Auto Turret")
            {
                weapon_dps *= 6;
            }

            // The subclass picks which set of ship buffs applies, and each buff fraction becomes a
            // percent, so 0.15 shows as 15. At most one branch matches. An unlisted subclass
            // leaves all four at zero, which leaves column two blank.
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "GUN")
            {
                weapon_bonus_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_gun_range * 100;
                weapon_bonus_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_gun_energy * 100;
                weapon_bonus_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_gun_speed * 100;
                weapon_bonus_strength = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_gun_strength * 100;
            }
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "LAUNCHER")
            {
                weapon_bonus_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_missile_range * 100;
                weapon_bonus_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_missile_energy * 100;
                weapon_bonus_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_missile_speed * 100;
                weapon_bonus_strength = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_missile_strength * 100;
            }
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "LASER")
            {
                weapon_bonus_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_laser_range * 100;
                weapon_bonus_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_laser_energy * 100;
                weapon_bonus_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_laser_speed * 100;
                weapon_bonus_strength = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_laser_strength * 100;
            }
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "BEAM")
            {
                weapon_bonus_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_beam_range * 100;
                weapon_bonus_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_beam_energy * 100;
                weapon_bonus_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_beam_speed * 100;
                weapon_bonus_strength = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_beam_strength * 100;
            }
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "MINER")
            {
                weapon_bonus_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_miner_range * 100;
                weapon_bonus_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_miner_energy * 100;
                weapon_bonus_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_miner_speed * 100;
                weapon_bonus_strength = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_miner_strength * 100;
            }
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "TRACTOR")
            {
                weapon_bonus_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_tractor_range * 100;
                weapon_bonus_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_tractor_energy * 100;
                weapon_bonus_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_tractor_speed * 100;
                weapon_bonus_strength = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_tractor_strength * 100;
            }
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "SALVAGER")
            {
                weapon_bonus_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_salvager_range * 100;
                weapon_bonus_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_salvager_energy * 100;
                weapon_bonus_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_salvager_speed * 100;
                weapon_bonus_strength = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_salvager_strength * 100;
            }
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "TORPEDO")
            {
                weapon_bonus_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_torpedo_range * 100;
                weapon_bonus_energy = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_torpedo_energy * 100;
                weapon_bonus_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_torpedo_speed * 100;
                weapon_bonus_strength = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_buff_torpedo_strength * 100;
            }

            // Details rows in order: DPS header, cycle rate, turn rate, range, velocity, energy,
            // durability and strength, then ammo and an optional special. Both bonus columns emit
            // one line per row here, so adding or removing a row needs the same change in all
            // three.
            ITEM_details = "<size='22'><color='yellow'>DPS: " + weapon_dps.ToString("F2") + "</color></size>\n";
            ITEM_details += "<size='16'><color='grey'>Cycle Rate: </color>" + MODULE_list_object.GetComponent<list_module_script>().MODULE_cycle_rate.ToString("F2") + "</size>\n";
            ITEM_details += "<size='16'><color='grey'>Turn Rate: </color>" + MODULE_list_object.GetComponent<list_module_script>().MODULE_turnspeed.ToString("F2") + "</size>\n";
            ITEM_details += "<size='16'><color='grey'>Max range: </color>" + MODULE_list_object.GetComponent<list_module_script>().MODULE_range.ToString("F2") + "</size>\n";
            ITEM_details += "<size='16'><color='grey'>Velocity: </color>" + MODULE_list_object.GetComponent<list_module_script>().MODULE_projectile_speed.ToString("F2") + "</size>\n";
            ITEM_details += "<size='16'><color='grey'>Energy Req.: </color>" + MODULE_list_object.GetComponent<list_module_script>().MODULE_energy_use.ToString("F2") + "</size>\n";
            // Durability uses the plain ToString of MODULE_durability rather than F2.
            ITEM_details += "<size='16'><color='grey'>Durability: </color>" + MODULE_durability.ToString() + "</size>\n";

            ITEM_details += "<size='16'><color='grey'>Strength: </color>" + MODULE_list_object.GetComponent<list_module_script>().MODULE_strength.ToString("F2") + "</size>\n";

            // A blank line in the larger size keeps column one level with the DPS header.
            ITEM_bonus_1 = "<size='22'><color='yellow'> </color></size>\n";

            // Each difference is the module's current value minus its database base; a cycle rate
            // of 1.8 against a base of "2" shows -0.20.
            float cycle_rate_max_compare = MODULE_list_object.GetComponent<list_module_script>().MODULE_cycle_rate - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_2);
            float turnspeed_max_compare = MODULE_list_object.GetComponent<list_module_script>().MODULE_turnspeed - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_3);
            float range_max_compare = MODULE_list_object.GetComponent<list_module_script>().MODULE_range - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_4);
            float speed_max_compare = MODULE_list_object.GetComponent<list_module_script>().MODULE_projectile_speed - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_6);
            float energy_max_compare = MODULE_list_object.GetComponent<list_module_script>().MODULE_energy_use - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_7);
            float durability_max_compare = MODULE_durability - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_8);
            float strength_max_compare = MODULE_list_object.GetComponent<list_module_script>().MODULE_strength - float.Parse(GlobalDatabase.DBITEMS[ITEM_id].DBvalue_9);
            
            // A zero difference still writes a blank line so that later values stay on their rows.
            if(cycle_rate_max_compare != 0)
            {
                ITEM_bonus_1 += "<size='16'><color='lime'>" + cycle_rate_max_compare.ToString("F2") + "</color></size>\n";
            }
            else
            {
                ITEM_bonus_1 += "<size='16'><color='cyan'> </color></size>\n";
            }

            if (turnspeed_max_compare != 0)
            {
                ITEM_bonus_1 += "<size='16'><color='lime'>" + turnspeed_max_compare.ToString("F2") + "</color></size>\n";
            }
            else
            {
                ITEM_bonus_1 += "<size='16'><color='cyan'> </color></size>\n";
            }

            if (range_max_compare != 0)
            {
                ITEM_bonus_1 += "<size='16'><color='lime'>" + range_max_compare.ToString("F2") + "</color></size>\n";
            }
            else
            {
                ITEM_bonus_1 += "<size='16'><color='cyan'> </color></size>\n";
            }

            if (speed_max_compare != 0)
            {
                ITEM_bonus_1 += "<size='16'><color='lime'>" + speed_max_compare.ToString("F2") + "</color></size>\n";
            }
            else
            {
                ITEM_bonus_1 += "<size='16'><color='cyan'> </color></size>\n";
            }

            if (energy_max_compare != 0)
            {
                ITEM_bonus_1 += "<size='16'><color='lime'>" + energy_max_compare.ToString("F2") + "</color></size>\n";
            }
            else
            {
                ITEM_bonus_1 += "<size='16'><color='cyan'> </color></size>\n";
            }

            if (durability_max_compare != 0)
            {
                ITEM_bonus_1 += "<size='16'><color='lime'>" + durability_max_compare.ToString("F2") + "</color></size>\n";
            }
            else
            {
                ITEM_bonus_1 += "<size='16'><color='cyan'> </color></size>\n";
            }

            if (strength_max_compare != 0)
            {
                ITEM_bonus_1 += "<size='16'><color='lime'>" + strength_max_compare.ToString("F2") + "</color></size>\n";
            }
            else
            {
                ITEM_bonus_1 += "<size='16'><color='cyan'> </color></size>\n";
            }

            // Column two puts speed on the Cycle Rate row, range on Max range, energy on Energy
            // Req. and strength on Strength. The fixed blank lines fill the turn rate, velocity
            // and durability rows.
            ITEM_bonus_2 = "<size='22'><color='yellow'> </color></size>\n";

            // Only positive buffs print; a zero or negative buff leaves the row blank.
            if (weapon_bonus_speed > 0)
            {
                ITEM_bonus_2 += "<size='16'><color='cyan'>" + weapon_bonus_speed.ToString("F0") + " %</color></size>\n";
            }
            else
            {
                ITEM_bonus_2 += "<size='16'><color='cyan'> </color></size>\n";
            }

            ITEM_bonus_2 += "<size='16'><color='cyan'> </color></size>\n";

            if (weapon_bonus_range > 0)
            {
                ITEM_bonus_2 += "<size='16'><color='cyan'>" + weapon_bonus_range.ToString("F0") + " %</color></size>\n";
            }
            else
            {
                ITEM_bonus_2 += "<size='16'><color='cyan'> </color></size>\n";
            }

            ITEM_bonus_2 += "<size='16'><color='cyan'> </color></size>\n";

            if (weapon_bonus_energy > 0)
            {
                ITEM_bonus_2 += "<size='16'><color='cyan'>" + weapon_bonus_energy.ToString("F0") + " %</color></size>\n";
            }
            else
            {
                ITEM_bonus_2 += "<size='16'><color='cyan'> </color></size>\n";
            }

            ITEM_bonus_2 += "<size='16'><color='cyan'> </color></size>\n";

            if (weapon_bonus_strength > 0)
            {
                ITEM_bonus_2 += "<size='16'><color='cyan'>" + weapon_bonus_strength.ToString("F0") + " %</color></size>\n";
            }
            else
            {
                ITEM_bonus_2 += "<size='16'><color='cyan'> </color></size>\n";
            }


            // Without an ammo name, ammo type ids 4, 5 and 6 print ENERGY and any other id prints
            // None.
            if (ITEM_ammo_name == "")
            {
                if (MODULE_list_object.GetComponent<list_module_script>().MODULE_ammo_type_id == 4 || MODULE_list_object.GetComponent<list_module_script>().MODULE_ammo_type_id == 5 || MODULE_list_object.GetComponent<list_module_script>().MODULE_ammo_type_id == 6)
                {
                    ITEM_details += "<size='16'><color='grey'>AMMO TYPE: </color>ENERGY</size>\n";
                }
                else
                {
                    ITEM_details += "<size='16'><color='grey'>AMMO TYPE: </color>None</size>\n";
                }
            }
            else
            {
                ITEM_details += "<size='16'><color='grey'>AMMO TYPE: </color>" + ITEM_ammo_name + "</size>\n";
            }


            // Miners read DBvalue_10 as an item id and a fraction, and a first field of "0" means
            // no special. For "12,0.1" the row reads "+10%" followed by the name of database item
            // 12.
            if (GlobalDatabase.DBITEMS[ITEM_id].DBsubclass == "MINER")
            {
                string[] split = GlobalDatabase.DBITEMS[ITEM_id].DBvalue_10.Split(',');
                int special_id = 0;
                float special_bonus = 0;

                if (split[0] != "0")
                {
                    special_id = int.Parse(split[0]);
                    special_bonus = (float.Parse(split[1]) * 100);

                    ITEM_details += "<size='16'><color='grey'>SPECIAL: </color></size> ";
                    ITEM_details += "<size='16'><color='white'>+" + special_bonus.ToString("F0") + "% " + GlobalDatabase.DBITEMS[special_id].DBname + "</color></size>\n";
                }
            }

            ITEM_details += "\n";

            var_item_details.text = ITEM_details;
            var_item_bonus_1.text = ITEM_bonus_1;
            var_item_bonus_2.text = ITEM_bonus_2;
        }

        // Passive modules show only their description and clear both bonus columns, so values from
        // an earlier MODULE item do not linger.
        if (GlobalDatabase.DBITEMS[ITEM_id].DBcategory == "PMODULE")
        {
            var_item_name.text = GlobalDatabase.DBITEMS[ITEM_id].DBname;
            var_item_level.text = GlobalDatabase.DBITEMS[ITEM_id].DBlevel.ToString();

            var_item_details.text = GlobalDatabase.DBITEMS[ITEM_id].DBdesc;

            var_item_bonus_1.text = "";
            var_item_bonus_2.text = "";
        }

        // Runs for every category, so ITEM_icon and ITEM_icon_special must be set even for items
        // that match neither branch.
        img_icon.texture = ITEM_icon.texture;
        img_icon_state.texture = ITEM_icon_special.texture;
    }

    /// <summary>
    /// Activates the panel and restarts the fade from the negative delay value. Each call starts
    /// its own coroutine.
    /// </summary>
    public void FadeIn()
    {
        gameObject.SetActive(true);
        alpha_fade = mouseover_delay_timer;
        StartCoroutine(DoFade());
    }

    /// <summary>
    /// Adds 2.5 per second and clamps alpha to 0..1. From a start of -0.4, alpha stays 0 for 0.16 s
    /// and then reaches 1 after another 0.4 s. At the end the group is made non-interactable.
    /// </summary>
    private System.Collections.IEnumerator DoFade()
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1)
        {
            alpha_fade += Time.deltaTime * 2.5f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
            yield return null;
        }
        canvasGroup.interactable = false;
        yield return null;
    }

}
