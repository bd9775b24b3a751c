// The new-sandbox scene: MAIN_new_sandbox (it finds MAIN_title, kept from the title, by name). The
// settings sliders carry a range and start value as their Inspector would, "name min max value" for
// each SLIDER_<name>: the ranges fit the label arrays each value indexes, the start values are the
// main scene's defaults (MAIN_generator.loadPlayerOptions). The pilot sliders get theirs from the code,
// and every other Inspector reference is a placeholder.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates the new-sandbox controller and gives each settings slider a range and start value, then
/// stores it in the controller's matching field.
/// </summary>
static class NewSandboxScene
{
    /// <summary>
    /// Each string is one settings group of space-separated quadruples, "name min max value"; for
    /// example, "galaxy_number_of_sectors 3 100 25" makes SLIDER_galaxy_number_of_sectors run from
    /// 3 to 100 and start at 25.
    /// </summary>
    static readonly string[] sliders =
    {
        "galaxy_number_of_sectors 3 100 25  galaxy_sector_layout 0 5 0  galaxy_show_unexplored 0 1 0  galaxy_allow_warpdrive 0 1 0  galaxy_sector_environment 0 5 2  galaxy_sector_security -1 1 0",
        "resource_spawn_frequency 0 2 1  resource_spawn_rarity 0 1 0  resource_spawn_value 0 2 1  resource_cluster_value 0 2 1  resource_respawn 0 2 1  resource_harvest_rate 0 5 3  resource_harvest_ratio 0 2 1",
        "economy_market_frequency 0 5 5  economy_shipyard_frequency 0 5 3  economy_buy_item_mod 0 2 1  economy_sell_item_mod 0 1 0.5  economy_buy_order_profit 0 1 0.1  economy_sell_order_profit 0 1 0.1  economy_buy_ship_mod 0 2 0.7  economy_base_tax 0 0.5 0.06  economy_event_frequency 0 5 1",
        "missions_generation_rate 0 5 1  missions_payment_mod 0 5 1  missions_bonus_value 0 1 0.1  missions_bonus_size 0 1 0.1  missions_faction_penalty 0 5 1  missions_payment_penalty 0 5 1  missions_deposit_req 0 5 1  missions_available 0 5 1",
        "npc_speed 0.25 3 1  npc_attack 0.25 3 1  npc_intelligence 0 5 2  npc_law 0 5 1  npc_fdrop_shot 0 5 1  npc_fdrop_kill 0 5 1  npc_take_dmg 0 3 1  npc_crate_drop 0 3 1",
        "merc_level_progression 0 1 0.1618  merc_payroll_rate 0 3 1  merc_loyalty_drain 0 2 0.5  merc_loyalty_bonus 0 2 0.5  merc_faction_hire_modifier 0 3 1  merc_takedmg_modifier 0 3 1  merc_death_faction_penalty 0 3 1",
        "raider_spawn_timer 60 1200 300  raider_speed 0 3 1  raider_attack 0 3 1  raider_defense 0 3 1  raider_takedmg_modifier 0 3 1",
        "station_frequency 0 5 3  station_level 1 10 1  station_refinery_speed 0 10 4  station_fabricator_speed 0 10 4  station_university_speed 0 5 1  repair_armor_modfier 0 5 1  repair_module_modfier 0 5 1  storage_lease_space 25 1000 100  storage_lease_cost 0 10 1  dock_fee_modifier 0 5 1",
        "ship_lifesupport_drain 0 5 0.5  ship_afterburner_drain 0 50 18  ship_shield_recharge 0 10 2.1  ship_energy_recharge 0 10 1.25  ship_critical_hit 0 10 2  ship_critical_chance 0 100 5  ship_module_damage 0 100 10  ship_takedmg_modifier 0 3 0.5",
        "events_economic 0 5 5  events_political 0 5 2  events_research 0 5 1  events_raider 0 5 1  events_environment 0 5 1  events_security 0 5 1  events_social 0 5 1  events_faction 0 5 1",
        "extras_game_speed 0.1 3 1  extras_death_penalty 0 5 0  extras_ship_slow 0 1000 250  extras_interior_speed 0.1 3 1  extras_turret_accuracy 0.1 3 1  extras_star_recharge 0.1 3 1",
        "skybox_layer_frequency 0 5 3  skybox_color_variation 0 5 3  skybox_fog_frequency 0 5 2  skybox_prop_frequency 0 5 3",
        "warpgates_links 1 5 3  warpgates_toll_frequency 0 5 1  warpgates_toll_modifier 0 5 1  warpgates_locked_frequency 0 5 0  warpgates_key_frequency 0 5 0  warpgates_key_modifier 0 5 1",
    };

    public static void Build()
    {
        // The controller that every slider below is stored on.
        var sandbox = Scenes.Root("MAIN_new_sandbox").AddComponent<MAIN_new_sandbox>();
        foreach (string panel in sliders)
        {
            // RemoveEmptyEntries drops the empty tokens left by the double spaces between
            // quadruples, so each name lands at an index that is a multiple of four.
            string[] s = panel.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            // Steps one quadruple at a time; a group's token count must be a multiple of four, or
            // s[i + 3] runs past the array.
            for (int i = 0; i < s.Length; i += 4)
            {
                var slider = (Slider)EngineHost.Placeholder(typeof(Slider), "SLIDER_" + s[i]);
                // InvariantCulture makes values such as "0.1618" parse with a dot decimal whatever
                // the machine's locale.
                slider.maxValue = float.Parse(s[i + 2], CultureInfo.InvariantCulture);
                slider.minValue = float.Parse(s[i + 1], CultureInfo.InvariantCulture);
                // The value is set last so that Unity's Slider clamps it into the finished range,
                // not the placeholder's default 0 to 1.
                slider.value = float.Parse(s[i + 3], CultureInfo.InvariantCulture);
                // Reflection finds the public field SLIDER_<name>; a name with no such field makes
                // GetField return null and SetValue throw.
                typeof(MAIN_new_sandbox).GetField("SLIDER_" + s[i]).SetValue(sandbox, slider);
            }
        }
    }
}
