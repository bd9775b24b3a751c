/*
 * Adjusts the sandbox world options from the new-game screen and starts galaxy creation. Each
 * update…Options method takes a mode string of the form "N_down" or "N_up", moves the Nth slider
 * of its group by a fixed step, and then refreshes every label and SANDBOX_ field of that group
 * from the sliders. Passing an empty string matches no branch, so the call only syncs labels and
 * fields with the current slider values. generateNewGalaxy refuses a pilot name that already has a
 * save folder; otherwise it switches panels, syncs all option groups this way, and then starts the
 * createNewSandboxData coroutine.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public partial class MAIN_new_sandbox : MonoBehaviour
{
    //==========================
    public void updateShipOptions(string mode)
    {
        // The mode strings are mutually exclusive, so at most one slider moves per call even
        // though each pair is a separate if. An unrecognised mode changes nothing here but still
        // runs the refresh below.
        if (mode == "1_down")
        {
            // Life support drain moves in steps of 0.25. Unity's Slider clamps any assigned value
            // to its min and max, so repeated presses stop at the ends of the range.
            SLIDER_ship_lifesupport_drain.value -= 0.25f;
        }
        else if (mode == "1_up")
        {
            SLIDER_ship_lifesupport_drain.value += 0.25f;
        }
        if (mode == "2_down")
        {
            // Afterburner drain moves in whole steps of 1, which matches the integer it is stored
            // as further down.
            SLIDER_ship_afterburner_drain.value -= 1f;
        }
        else if (mode == "2_up")
        {
            SLIDER_ship_afterburner_drain.value += 1f;
        }
        if (mode == "3_down")
        {
            SLIDER_ship_shield_recharge.value -= 0.25f;
        }
        else if (mode == "3_up")
        {
            SLIDER_ship_shield_recharge.value += 0.25f;
        }
        if (mode == "4_down")
        {
            SLIDER_ship_energy_recharge.value -= 0.25f;
        }
        else if (mode == "4_up")
        {
            SLIDER_ship_energy_recharge.value += 0.25f;
        }
        if (mode == "5_down")
        {
            // Critical hit and critical chance step by 1 and are already percentages, so their
            // labels print the raw value followed by "%".
            SLIDER_ship_critical_hit.value -= 1f;
        }
        else if (mode == "5_up")
        {
            SLIDER_ship_critical_hit.value += 1f;
        }
        if (mode == "6_down")
        {
            SLIDER_ship_critical_chance.value -= 1f;
        }
        else if (mode == "6_up")
        {
            SLIDER_ship_critical_chance.value += 1f;
        }
        if (mode == "7_down")
        {
            SLIDER_ship_module_damage.value -= 1f;
        }
        else if (mode == "7_up")
        {
            SLIDER_ship_module_damage.value += 1f;
        }
        if (mode == "8_down")
        {
            // The damage-taken modifier uses a fine 0.025 step because it is a fraction. For
            // example, 1.0 becomes 1.025 and is shown as "102.50%".
            SLIDER_ship_takedmg_modifier.value -= 0.025f;
        }
        else if (mode == "8_up")
        {
            SLIDER_ship_takedmg_modifier.value += 0.025f;
        }

        // Labels are rebuilt for every slider, not just the one that moved, so a call with an
        // empty mode fully resyncs the panel. The "F4" format shows a 0.25 step exactly, for
        // example 1.25 appears as "1.2500 Drain".
        VALUE_ship_lifesupport_drain.text = SLIDER_ship_lifesupport_drain.value.ToString("F4") + " Drain";
        VALUE_ship_afterburner_drain.text = SLIDER_ship_afterburner_drain.value.ToString("F4") + " Drain";
        VALUE_ship_shield_recharge.text = SLIDER_ship_shield_recharge.value.ToString("F4") + " Shield";
        VALUE_ship_energy_recharge.text = SLIDER_ship_energy_recharge.value.ToString("F4") + " Energy";
        VALUE_ship_critical_hit.text = SLIDER_ship_critical_hit.value.ToString("F2") + "%";
        VALUE_ship_critical_chance.text = SLIDER_ship_critical_chance.value.ToString("F2") + "%";
        // Module damage and damage taken are stored as fractions but shown multiplied by 100. For
        // example, a slider value of 0.5 is shown as "50.00%".
        VALUE_ship_module_damage.text = (SLIDER_ship_module_damage.value * 100f).ToString("F2") + "%";
        VALUE_ship_takedmg_modifier.text = (SLIDER_ship_takedmg_modifier.value * 100f).ToString("F2") + "%";

        // The SANDBOX_ fields hold what galaxy creation uses. Every field except afterburner drain
        // keeps the raw float slider value.
        SANDBOX_ship_lifesupport_drain = SLIDER_ship_lifesupport_drain.value;
        // Afterburner drain is rounded to an int. For example, a slider value of 3.0 is stored as
        // 3.
        SANDBOX_ship_afterburner_drain = Mathf.RoundToInt(SLIDER_ship_afterburner_drain.value);
        SANDBOX_ship_shield_recharge = SLIDER_ship_shield_recharge.value;
        SANDBOX_ship_energy_recharge = SLIDER_ship_energy_recharge.value;
        SANDBOX_ship_critical_hit = SLIDER_ship_critical_hit.value;
        SANDBOX_ship_critical_chance = SLIDER_ship_critical_chance.value;
        SANDBOX_ship_module_damage = SLIDER_ship_module_damage.value;
        SANDBOX_ship_takedmg_modifier = SLIDER_ship_takedmg_modifier.value;
    }
    //==========================
    public void updateEventsOptions(string mode)
    {
        // Adjust slider value with controls
        if (mode == "1_down")
        {
            SLIDER_events_economic.value -= 1f;
        }
        else if (mode == "1_up")
        {
            SLIDER_events_economic.value += 1f;
        }
        if (mode == "2_down")
        {
            SLIDER_events_political.value -= 1f;
        }
        else if (mode == "2_up")
        {
            SLIDER_events_political.value += 1f;
        }
        if (mode == "3_down")
        {
            SLIDER_events_research.value -= 1f;
        }
        else if (mode == "3_up")
        {
            SLIDER_events_research.value += 1f;
        }
        if (mode == "4_down")
        {
            SLIDER_events_raider.value -= 1f;
        }
        else if (mode == "4_up")
        {
            SLIDER_events_raider.value += 1f;
        }
        if (mode == "5_down")
        {
            SLIDER_events_environment.value -= 1f;
        }
        else if (mode == "5_up")
        {
            SLIDER_events_environment.value += 1f;
        }
        if (mode == "6_down")
        {
            SLIDER_events_security.value -= 1f;
        }
        else if (mode == "6_up")
        {
            SLIDER_events_security.value += 1f;
        }
        if (mode == "7_down")
        {
            SLIDER_events_social.value -= 1f;
        }
        else if (mode == "7_up")
        {
            SLIDER_events_social.value += 1f;
        }
        if (mode == "8_down")
        {
            SLIDER_events_faction.value -= 1f;
        }
        else if (mode == "8_up")
        {
            SLIDER_events_faction.value += 1f;
        }

        // Each events slider value is rounded and used as an index into ARRAY_frequency. The
        // slider ranges must stay within that array's indices, or the lookup throws.
        VALUE_events_economic.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_events_economic.value)];
        VALUE_events_political.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_events_political.value)];
        VALUE_events_research.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_events_research.value)];
        VALUE_events_raider.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_events_raider.value)];
        VALUE_events_environment.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_events_environment.value)];
        VALUE_events_security.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_events_security.value)];
        VALUE_events_social.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_events_social.value)];
        VALUE_events_faction.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_events_faction.value)];
        // The same rounded index shown in the label is stored, so the stored setting and the
        // displayed word always match.
        SANDBOX_events_economic = Mathf.RoundToInt(SLIDER_events_economic.value);
        SANDBOX_events_political = Mathf.RoundToInt(SLIDER_events_political.value);
        SANDBOX_events_research = Mathf.RoundToInt(SLIDER_events_research.value);
        SANDBOX_events_raider = Mathf.RoundToInt(SLIDER_events_raider.value);
        SANDBOX_events_environment = Mathf.RoundToInt(SLIDER_events_environment.value);
        SANDBOX_events_security = Mathf.RoundToInt(SLIDER_events_security.value);
        SANDBOX_events_social = Mathf.RoundToInt(SLIDER_events_social.value);
        SANDBOX_events_faction = Mathf.RoundToInt(SLIDER_events_faction.value);
    }
    //==========================
    public void updateExtrasOptions(string mode)
    {
        // Adjust slider value with controls
        if (mode == "1_down")
        {
            // Game speed moves in 0.1 steps. Repeated float additions can drift slightly; the "F2"
            // label hides this, but the stored value further down is the unrounded float.
            SLIDER_extras_game_speed.value -= 0.1f;
        }
        else if (mode == "1_up")
        {
            SLIDER_extras_game_speed.value += 0.1f;
        }
        if (mode == "2_down")
        {
            SLIDER_extras_death_penalty.value -= 1f;
        }
        else if (mode == "2_up")
        {
            SLIDER_extras_death_penalty.value += 1f;
        }
        if (mode == "3_down")
        {
            // The ship slow-down distance moves in steps of 10 and is stored as a rounded int.
            SLIDER_extras_ship_slow.value -= 10f;
        }
        else if (mode == "3_up")
        {
            SLIDER_extras_ship_slow.value += 10f;
        }
        if (mode == "4_down")
        {
            SLIDER_extras_interior_speed.value -= 0.1f;
        }
        else if (mode == "4_up")
        {
            SLIDER_extras_interior_speed.value += 0.1f;
        }
        if (mode == "5_down")
        {
            SLIDER_extras_turret_accuracy.value -= 0.1f;
        }
        else if (mode == "5_up")
        {
            SLIDER_extras_turret_accuracy.value += 0.1f;
        }
        if (mode == "6_down")
        {
            SLIDER_extras_star_recharge.value -= 0.1f;
        }
        else if (mode == "6_up")
        {
            SLIDER_extras_star_recharge.value += 0.1f;
        }

        VALUE_extras_game_speed.text = SLIDER_extras_game_speed.value.ToString("F2") + " x Speed";
        // Death penalty is the only setting in this group shown through ARRAY_death. Its rounded
        // slider value must be a valid index into that array.
        VALUE_extras_death_penalty.text = ARRAY_death[Mathf.RoundToInt(SLIDER_extras_death_penalty.value)];
        VALUE_extras_ship_slow.text = SLIDER_extras_ship_slow.value.ToString("F2") + " Distance";
        VALUE_extras_interior_speed.text = SLIDER_extras_interior_speed.value.ToString("F2") + " x Speed";
        VALUE_extras_turret_accuracy.text = SLIDER_extras_turret_accuracy.value.ToString("F2") + " x Accuracy";
        VALUE_extras_star_recharge.text = SLIDER_extras_star_recharge.value.ToString("F2") + " x Rate";
        // Speed, interior speed, turret accuracy and star recharge are multipliers kept as floats.
        // Death penalty and ship slow distance are stored as ints.
        SANDBOX_extras_game_speed = SLIDER_extras_game_speed.value;
        SANDBOX_extras_death_penalty = Mathf.RoundToInt(SLIDER_extras_death_penalty.value);
        SANDBOX_extras_ship_slow = Mathf.RoundToInt(SLIDER_extras_ship_slow.value);
        SANDBOX_extras_interior_speed = SLIDER_extras_interior_speed.value;
        SANDBOX_extras_turret_accuracy = SLIDER_extras_turret_accuracy.value;
        SANDBOX_extras_star_recharge = SLIDER_extras_star_recharge.value;
    }

    //==========================
    public void updateSkyboxOptions(string mode)
    {
        // Adjust slider value with controls
        if (mode == "1_down")
        {
            // Every skybox setting steps by 1 and indexes the shared ARRAY_frequency, the same as
            // the events settings.
            SLIDER_skybox_layer_frequency.value -= 1f;
        }
        else if (mode == "1_up")
        {
            SLIDER_skybox_layer_frequency.value += 1f;
        }
        if (mode == "2_down")
        {
            SLIDER_skybox_color_variation.value -= 1f;
        }
        else if (mode == "2_up")
        {
            SLIDER_skybox_color_variation.value += 1f;
        }
        if (mode == "3_down")
        {
            SLIDER_skybox_fog_frequency.value -= 1f;
        }
        else if (mode == "3_up")
        {
            SLIDER_skybox_fog_frequency.value += 1f;
        }
        if (mode == "4_down")
        {
            SLIDER_skybox_prop_frequency.value -= 1f;
        }
        else if (mode == "4_up")
        {
            SLIDER_skybox_prop_frequency.value += 1f;
        }

        // The skybox slider ranges must also fit within ARRAY_frequency's bounds.
        VALUE_skybox_layer_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_skybox_layer_frequency.value)];
        VALUE_skybox_color_variation.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_skybox_color_variation.value)];
        VALUE_skybox_fog_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_skybox_fog_frequency.value)];
        VALUE_skybox_prop_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_skybox_prop_frequency.value)];
        SANDBOX_skybox_layer_frequency = Mathf.RoundToInt(SLIDER_skybox_layer_frequency.value);
        SANDBOX_skybox_color_variation = Mathf.RoundToInt(SLIDER_skybox_color_variation.value);
        SANDBOX_skybox_fog_frequency = Mathf.RoundToInt(SLIDER_skybox_fog_frequency.value);
        SANDBOX_skybox_prop_frequency = Mathf.RoundToInt(SLIDER_skybox_prop_frequency.value);
    }
    //==========================
    public void updateWarpgateOptions(string mode)
    {
        // Adjust slider value with controls
        if (mode == "1_down")
        {
            // Link count, toll frequency, locked frequency and key frequency step by 1. The toll
            // and key modifiers step by 0.025.
            SLIDER_warpgates_links.value -= 1f;
        }
        else if (mode == "1_up")
        {
            SLIDER_warpgates_links.value += 1f;
        }
        if (mode == "2_down")
        {
            SLIDER_warpgates_toll_frequency.value -= 1f;
        }
        else if (mode == "2_up")
        {
            SLIDER_warpgates_toll_frequency.value += 1f;
        }
        if (mode == "3_down")
        {
            SLIDER_warpgates_toll_modifier.value -= 0.025f;
        }
        else if (mode == "3_up")
        {
            SLIDER_warpgates_toll_modifier.value += 0.025f;
        }
        if (mode == "4_down")
        {
            SLIDER_warpgates_locked_frequency.value -= 1f;
        }
        else if (mode == "4_up")
        {
            SLIDER_warpgates_locked_frequency.value += 1f;
        }
        if (mode == "5_down")
        {
            SLIDER_warpgates_key_frequency.value -= 1f;
        }
        else if (mode == "5_up")
        {
            SLIDER_warpgates_key_frequency.value += 1f;
        }
        if (mode == "6_down")
        {
            SLIDER_warpgates_key_modifier.value -= 0.025f;
        }
        else if (mode == "6_up")
        {
            SLIDER_warpgates_key_modifier.value += 0.025f;
        }

        // The link count is shown as a plain integer. For example, a value of 3 gives "3 Links".
        VALUE_warpgates_links.text = Mathf.RoundToInt(SLIDER_warpgates_links.value).ToString() + " Links";
        VALUE_warpgates_toll_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_warpgates_toll_frequency.value)];
        // The modifiers are shown as whole percentages with "F0". For example, 0.95 gives "95%",
        // so individual 0.025 steps may not show exactly in the label.
        VALUE_warpgates_toll_modifier.text = (SLIDER_warpgates_toll_modifier.value * 100f).ToString("F0") + "%";
        VALUE_warpgates_locked_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_warpgates_locked_frequency.value)];
        VALUE_warpgates_key_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_warpgates_key_frequency.value)];
        VALUE_warpgates_key_modifier.text = (SLIDER_warpgates_key_modifier.value * 100f).ToString("F0") + "%";
        // The frequency settings and link count are stored as rounded ints, while the two
        // modifiers keep their float fractions.
        SANDBOX_warpgates_links = Mathf.RoundToInt(SLIDER_warpgates_links.value);
        SANDBOX_warpgates_toll_frequency = Mathf.RoundToInt(SLIDER_warpgates_toll_frequency.value);
        SANDBOX_warpgates_toll_modifier = SLIDER_warpgates_toll_modifier.value;
        SANDBOX_warpgates_locked_frequency = Mathf.RoundToInt(SLIDER_warpgates_locked_frequency.value);
        SANDBOX_warpgates_key_frequency = Mathf.RoundToInt(SLIDER_warpgates_key_frequency.value);
        SANDBOX_warpgates_key_modifier = SLIDER_warpgates_key_modifier.value;
    }
    //==========================
    public void generateNewGalaxy()
    {
        // Check if galaxy already exists
        if (Directory.Exists(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name) == true)
        {
            // On a duplicate name only the error text is set; the panels stay as they are and no
            // data is generated.
            error_pilot_name.text = "ERROR: Duplicate pilot name.";
        }
        else
        {
            // The main options panel is hidden and the console panel shown before generation
            // starts.
            PANEL_main.SetActive(false);
            PANEL_console.SetActive(true);
            // The sound effect plays only when a MAIN_title object is assigned, so this screen
            // still works without one.
            if (this.MAIN_title != null)
            {
                this.MAIN_title.GetComponent<MAIN_title>().playGUISFX(4);
            }
            // For the groups in this file, an empty mode moves no slider and only copies slider
            // values into the SANDBOX_ fields. These calls run before the coroutine so it reads
            // the values currently on screen, even for groups the player never touched.
            updatePilotOptions("");
            updateGalaxyOptions("");
            updateResourceOptions("");
            updateEconomyOptions("");
            updateMissionsOptions("");
            updateNpcsOptions("");
            updateMercOptions("");
            updateRaidersOptions("");
            updateStationsOptions("");
            updateShipOptions("");
            updateEventsOptions("");
            updateExtrasOptions("");
            updateSkyboxOptions("");
            updateWarpgateOptions("");
            // Generation runs as a coroutine on this MonoBehaviour, so it can spread its work over
            // several frames.
            StartCoroutine(createNewSandboxData());
        }
    }
}
