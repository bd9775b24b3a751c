/*
 * Each public method serves one settings panel of the sandbox setup screen. A mode string such as
 * "3_up" or "3_down" moves one slider by a fixed step. The method then rebuilds every value label
 * of that panel from all of its sliders and copies the slider values into the SANDBOX_ fields this
 * partial class shares, rounding them to int where they serve as indices. A mode that matches no
 * pattern moves nothing but still refreshes the labels and stored fields. Slider values index
 * arrays and lists here, so each slider's range must stay inside the collection it indexes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using System.IO.Compression;
using System.Xml.Serialization;

public partial class MAIN_new_sandbox : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Steps one pilot slider, then redraws the faction, profession and game mode text. It stores
	/// the pilot choices and loads the face, accessory, faction and profession textures through
	/// loadImage. Index 0 of the gender slider selects the female head list, and any other value
	/// selects the male list.
	/// </summary>
	public void updatePilotOptions (string mode){
		//load pilot option sliders
		if (mode == "1_down") {SLIDER_pilot_gender.value -=1f;} else if (mode == "1_up") {SLIDER_pilot_gender.value +=1f;}
		// Unity's Slider clamps value to its min and max, so a step past either end stops at the
		// limit instead of going out of range.
		if (mode == "2_down") {SLIDER_pilot_face.value -=1f;} else if (mode == "2_up") {SLIDER_pilot_face.value +=1f;}
		if (mode == "3_down") {SLIDER_pilot_accessory.value -=1f;} else if (mode == "3_up") {SLIDER_pilot_accessory.value +=1f;}
		if (mode == "4_down") {SLIDER_pilot_faction.value -=1f;} else if (mode == "4_up") {SLIDER_pilot_faction.value +=1f;}
		if (mode == "5_down") {SLIDER_pilot_profession.value -=1f;} else if (mode == "5_up") {SLIDER_pilot_profession.value +=1f;}
		if (mode == "6_down") {SLIDER_pilot_gamemode.value -=1f;} else if (mode == "6_up") {SLIDER_pilot_gamemode.value +=1f;}

        //keep the face index in range when a female character has fewer faces to choose from
        if (SLIDER_pilot_gender.value == 0f && SLIDER_pilot_face.value >= LIST_female_heads.Count){
            // The face slider's maxValue may still hold the male head count from an earlier call,
            // because it is only reset further down. For example, with 5 female heads and the face
            // slider at 7, switching to gender 0 pulls the face back to 4 before any list is
            // indexed.
            SLIDER_pilot_face.value = LIST_female_heads.Count-1;
        }

        //apply convert sliders
        string[] tempFactionsData = LIST_factions_data[Mathf.RoundToInt(SLIDER_pilot_faction.value)].Split(';');
        // Faction and profession entries are semicolon-separated records. Fields 3 and 7 of a
        // faction give its name and description, and fields 4 and 11 of a profession give the
        // same. The images further down use faction field 5 and profession field 3, so every
        // record needs at least 12 profession fields and 8 faction fields.
        string[] tempProfessionsData = LIST_professions_data[Mathf.RoundToInt(SLIDER_pilot_profession.value)].Split(';');
        // The game mode range is set here, after the step above, so that step was clamped against
        // whatever range the slider had before this call.
        SLIDER_pilot_gamemode.maxValue = ARRAY_game_mode.Length - 1;
        VALUE_pilot_faction.text = tempFactionsData[3];
		VALUE_pilot_faction_desc.text = tempFactionsData[7];
        VALUE_pilot_profession.text = tempProfessionsData[4];
        VALUE_pilot_profession_desc.text = tempProfessionsData[11];
        // ARRAY_game_desc is read with the same index as ARRAY_game_mode, so it must be at least
        // as long.
        VALUE_pilot_gamemode.text = ARRAY_game_mode[Mathf.RoundToInt(SLIDER_pilot_gamemode.value)];
        VALUE_pilot_gamemode_desc.text = ARRAY_game_desc[Mathf.RoundToInt(SLIDER_pilot_gamemode.value)];

        //save settings
        SANDBOX_pilot_name = VALUE_pilot_name.text;
        // Sliders hold floats, and rounding turns them into the integer indices and choices stored
        // for the sandbox.
        SANDBOX_pilot_gender = Mathf.RoundToInt(SLIDER_pilot_gender.value);
        SANDBOX_pilot_face = Mathf.RoundToInt(SLIDER_pilot_face.value);
        SANDBOX_pilot_accessory = Mathf.RoundToInt(SLIDER_pilot_accessory.value);
        SANDBOX_pilot_faction = Mathf.RoundToInt(SLIDER_pilot_faction.value);
        SANDBOX_pilot_profession = Mathf.RoundToInt(SLIDER_pilot_profession.value);
        SANDBOX_pilot_gamemode = Mathf.RoundToInt(SLIDER_pilot_gamemode.value);

        //convert pilot_images and sliders
        if (SANDBOX_pilot_gender == 0) {
            // The stored int copy is clamped the same way as the slider above, keeping
            // LIST_female_heads indexing in bounds.
            if (SANDBOX_pilot_face >= LIST_female_heads.Count){
                SANDBOX_pilot_face = LIST_female_heads.Count-1;
            }
            // The face texture comes from the shared faces folder, and the stored filename below
            // is the same list entry.
            RIMAGE_pilot_face.texture = loadImage("/MOD/scripting/npcs/faces/", LIST_female_heads[SANDBOX_pilot_face]);
            // Resetting maxValue to the current gender's head count limits the next face step to
            // that list.
            SLIDER_pilot_face.maxValue = LIST_female_heads.Count - 1;
            SANDBOX_pilot_face_image_filename = LIST_female_heads[SANDBOX_pilot_face];
        } else {
            // Any gender other than 0 lands here, and the index comes straight from the face
            // slider, whose range was set on an earlier call.
            RIMAGE_pilot_face.texture = loadImage("/MOD/scripting/npcs/faces/", LIST_male_heads[SANDBOX_pilot_face]);
            SLIDER_pilot_face.maxValue = LIST_male_heads.Count - 1;
            SANDBOX_pilot_face_image_filename = LIST_male_heads[SANDBOX_pilot_face];
        }
        // Accessories are loaded from the same faces folder as the heads and are indexed by the
        // rounded accessory slider.
        RIMAGE_pilot_accessory.texture = loadImage("/MOD/scripting/npcs/faces/", LIST_accessory_heads[SANDBOX_pilot_accessory]);
        // Faction field 5 supplies the image filename inside the factions folder.
        RIMAGE_pilot_faction.texture = loadImage("/MOD/factions/", tempFactionsData[5]);
        // Profession field 3 supplies the image filename inside the professions folder.
        RIMAGE_pilot_profession.texture = loadImage("/MOD/professions/", tempProfessionsData[3]);
    }

    /// <summary>
    /// Steps one galaxy slider, writes the labels, then stores the values. All values are rounded
    /// to int except sector security, which stays a float.
    /// </summary>
    public void updateGalaxyOptions (string mode){
		// Sector count, layout, the two yes/no settings and environment move by whole steps
		// because they are read as counts or indices below.
		if (mode == "1_down") {SLIDER_galaxy_number_of_sectors.value -=1f;} else if (mode == "1_up") {SLIDER_galaxy_number_of_sectors.value +=1f;}
		if (mode == "2_down") {SLIDER_galaxy_sector_layout.value -=1f;} else if (mode == "2_up") {SLIDER_galaxy_sector_layout.value +=1f;}
		if (mode == "3_down") {SLIDER_galaxy_show_unexplored.value -=1f;} else if (mode == "3_up") {SLIDER_galaxy_show_unexplored.value +=1f;}
		if (mode == "4_down") {SLIDER_galaxy_allow_warpdrive.value -=1f;} else if (mode == "4_up") {SLIDER_galaxy_allow_warpdrive.value +=1f;}
		if (mode == "5_down") {SLIDER_galaxy_sector_environment.value -=1f;} else if (mode == "5_up") {SLIDER_galaxy_sector_environment.value +=1f;}
        // Security moves by a quarter, and its sign is what chooses between the danger and safe
        // wording below.
        if (mode == "6_down") {SLIDER_galaxy_sector_security.value -=0.25f;} else if (mode == "6_up") {SLIDER_galaxy_sector_security.value +=0.25f;}

        //set displayed text
        VALUE_galaxy_number_of_sectors.text = SLIDER_galaxy_number_of_sectors.value.ToString("F0")+" Sectors";
        // The layout and environment sliders index ARRAY_galaxy_sector_layout and
        // ARRAY_galaxy_sector_environment, so their ranges must match those arrays.
        VALUE_galaxy_sector_layout.text = ARRAY_galaxy_sector_layout[Mathf.RoundToInt(SLIDER_galaxy_sector_layout.value)];
        // Show unexplored and allow warpdrive are both read through ARRAY_bool, so their sliders
        // are expected to span only that array's indices.
        VALUE_galaxy_show_unexplored.text = ARRAY_bool[Mathf.RoundToInt(SLIDER_galaxy_show_unexplored.value)];
        VALUE_galaxy_allow_warpdrive.text = ARRAY_bool[Mathf.RoundToInt(SLIDER_galaxy_allow_warpdrive.value)];
        VALUE_galaxy_sector_environment.text = ARRAY_galaxy_sector_environment[Mathf.RoundToInt(SLIDER_galaxy_sector_environment.value)];
        // Positive values read as danger and zero or negative as safe, with the sign dropped for
        // display. For example, 0.5 gives "50% Danger", -0.25 gives "25% Safe" and 0 gives "0%
        // Safe".
        if (SLIDER_galaxy_sector_security.value > 0){
            VALUE_galaxy_sector_security.text = (SLIDER_galaxy_sector_security.value*100).ToString("F0")+"% Danger";
        } else {
            VALUE_galaxy_sector_security.text = (SLIDER_galaxy_sector_security.value*-100).ToString("F0")+"% Safe";
        }

        //save settings
        SANDBOX_galaxy_number_of_sectors = Mathf.RoundToInt(SLIDER_galaxy_number_of_sectors.value);
        // These rounded ints are what the sandbox keeps, even if a slider lands between whole
        // values.
        SANDBOX_galaxy_sector_layout = Mathf.RoundToInt(SLIDER_galaxy_sector_layout.value);
        SANDBOX_galaxy_show_unexplored = Mathf.RoundToInt(SLIDER_galaxy_show_unexplored.value);
        SANDBOX_galaxy_allow_warpdrive = Mathf.RoundToInt(SLIDER_galaxy_allow_warpdrive.value);
        SANDBOX_galaxy_sector_environment = Mathf.RoundToInt(SLIDER_galaxy_sector_environment.value);
        // Security is stored unrounded, so quarter steps such as -0.75 survive.
        SANDBOX_galaxy_sector_security = SLIDER_galaxy_sector_security.value;

    }

    /// <summary>
    /// Steps one resource slider and shows six of the values as percentages and the harvest ratio
    /// as a plain number. All seven are stored as raw floats.
    /// </summary>
    public void updateResourceOptions (string mode){
        //load sliders
        if (mode == "1_down") {SLIDER_resource_spawn_frequency.value -=0.025f;} else if (mode == "1_up") {SLIDER_resource_spawn_frequency.value +=0.025f;}
        // Every resource slider moves by 0.025, which appears in the label as 2.5 percentage
        // points.
        if (mode == "2_down") {SLIDER_resource_spawn_rarity.value -=0.025f;} else if (mode == "2_up") {SLIDER_resource_spawn_rarity.value +=0.025f;}
        if (mode == "3_down") {SLIDER_resource_spawn_value.value -=0.025f;} else if (mode == "3_up") {SLIDER_resource_spawn_value.value +=0.025f;}
        if (mode == "4_down") {SLIDER_resource_cluster_value.value -=0.025f;} else if (mode == "4_up") {SLIDER_resource_cluster_value.value +=0.025f;}
        if (mode == "5_down") {SLIDER_resource_respawn.value -=0.025f;} else if (mode == "5_up") {SLIDER_resource_respawn.value +=0.025f;}
        if (mode == "6_down") {SLIDER_resource_harvest_rate.value -=0.025f;} else if (mode == "6_up") {SLIDER_resource_harvest_rate.value +=0.025f;}
        if (mode == "7_down") {SLIDER_resource_harvest_ratio.value -=0.025f;} else if (mode == "7_up") {SLIDER_resource_harvest_ratio.value +=0.025f;}

        //set displayed text
        VALUE_resource_spawn_frequency.text = (SLIDER_resource_spawn_frequency.value*100f).ToString("F2")+"% Chance";
        // A slider value of 0.125 shows as "12.50% Chance": it is multiplied by 100 and printed
        // with two decimals.
        VALUE_resource_spawn_rarity.text = (SLIDER_resource_spawn_rarity.value*100f).ToString("F2")+"% Chance";
        VALUE_resource_spawn_value.text = (SLIDER_resource_spawn_value.value*100f).ToString("F2")+"% Chance";
        VALUE_resource_cluster_value.text = (SLIDER_resource_cluster_value.value*100f).ToString("F2")+"% Chance";
        VALUE_resource_respawn.text = (SLIDER_resource_respawn.value*100f).ToString("F2")+"% Chance";
        VALUE_resource_harvest_rate.text = (SLIDER_resource_harvest_rate.value*100f).ToString("F2")+"%";
        // The harvest ratio is not scaled, so 1.5 reads "1.50 to 1".
        VALUE_resource_harvest_ratio.text = SLIDER_resource_harvest_ratio.value.ToString("F2")+" to 1";

        //save settings
        SANDBOX_resource_spawn_frequency = SLIDER_resource_spawn_frequency.value;
        // The stored values are the unscaled slider fractions, not the percentages shown on
        // screen.
        SANDBOX_resource_spawn_rarity = SLIDER_resource_spawn_rarity.value;
        SANDBOX_resource_spawn_value = SLIDER_resource_spawn_value.value;
        SANDBOX_resource_cluster_value = SLIDER_resource_cluster_value.value;
        SANDBOX_resource_respawn = SLIDER_resource_respawn.value;
        SANDBOX_resource_harvest_rate = SLIDER_resource_harvest_rate.value;
        SANDBOX_resource_harvest_ratio = SLIDER_resource_harvest_ratio.value;

    }

    /// <summary>
    /// Steps one economy slider. Market, shipyard and event frequency are whole-step indices into
    /// ARRAY_frequency, and the remaining sliders are fractional modifiers shown as percentages.
    /// </summary>
    public void updateEconomyOptions (string mode){
        //load sliders
        if (mode == "1_down") {SLIDER_economy_market_frequency.value -=1f;} else if (mode == "1_up") {SLIDER_economy_market_frequency.value +=1f;}
        // Item, order and tax modifiers move by 0.025, which is 2.5 percentage points on screen.
        if (mode == "2_down") {SLIDER_economy_buy_item_mod.value -=0.025f;} else if (mode == "2_up") {SLIDER_economy_buy_item_mod.value +=0.025f;}
        if (mode == "3_down") {SLIDER_economy_sell_item_mod.value -=0.025f;} else if (mode == "3_up") {SLIDER_economy_sell_item_mod.value +=0.025f;}
        if (mode == "4_down") {SLIDER_economy_buy_order_profit.value -=0.025f;} else if (mode == "4_up") {SLIDER_economy_buy_order_profit.value +=0.025f;}
        if (mode == "5_down") {SLIDER_economy_sell_order_profit.value -=0.025f;} else if (mode == "5_up") {SLIDER_economy_sell_order_profit.value +=0.025f;}
        if (mode == "6_down") {SLIDER_economy_shipyard_frequency.value -=1f;} else if (mode == "6_up") {SLIDER_economy_shipyard_frequency.value +=1f;}
        // The ship price modifier uses a finer 0.01 step, so each press changes its label by
        // exactly one percentage point.
        if (mode == "7_down") {SLIDER_economy_buy_ship_mod.value -=0.01f;} else if (mode == "7_up") {SLIDER_economy_buy_ship_mod.value +=0.01f;}
        if (mode == "8_down") {SLIDER_economy_base_tax.value -=0.025f;} else if (mode == "8_up") {SLIDER_economy_base_tax.value +=0.025f;}
        // Event frequency moves by whole steps because it indexes ARRAY_frequency below.
        if (mode == "9_down") {SLIDER_economy_event_frequency.value -=1f;} else if (mode == "9_up") {SLIDER_economy_event_frequency.value +=1f;}

        //set displayed text
        VALUE_economy_market_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_economy_market_frequency.value)];
        // ARRAY_frequency is shared with the market and event sliders here and with the NPC law
        // and station frequency sliders, so each of those slider ranges must fit its length.
        VALUE_economy_shipyard_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_economy_shipyard_frequency.value)];
        VALUE_economy_buy_item_mod.text = (SLIDER_economy_buy_item_mod.value*100f).ToString("F2")+"%";
        VALUE_economy_sell_item_mod.text = (SLIDER_economy_sell_item_mod.value*100f).ToString("F2")+"%";
        VALUE_economy_buy_order_profit.text = (SLIDER_economy_buy_order_profit.value*100f).ToString("F2")+"%";
        VALUE_economy_sell_order_profit.text = (SLIDER_economy_sell_order_profit.value*100f).ToString("F2")+"%";
        VALUE_economy_buy_ship_mod.text = (SLIDER_economy_buy_ship_mod.value*100f).ToString("F2")+"%";
        VALUE_economy_base_tax.text = (SLIDER_economy_base_tax.value*100f).ToString("F2")+"%";
        VALUE_economy_event_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_economy_event_frequency.value)];

        //save settings
        SANDBOX_economy_market_frequency = Mathf.RoundToInt(SLIDER_economy_market_frequency.value);
        // Frequency settings are stored as rounded indices, while the modifiers keep their
        // fractional slider values.
        SANDBOX_economy_shipyard_frequency = Mathf.RoundToInt(SLIDER_economy_shipyard_frequency.value);
        SANDBOX_economy_buy_item_mod = SLIDER_economy_buy_item_mod.value;
        SANDBOX_economy_sell_item_mod = SLIDER_economy_sell_item_mod.value;
        SANDBOX_economy_buy_order_profit = SLIDER_economy_buy_order_profit.value;
        SANDBOX_economy_sell_order_profit = SLIDER_economy_sell_order_profit.value;
        SANDBOX_economy_buy_ship_mod = SLIDER_economy_buy_ship_mod.value;
        SANDBOX_economy_base_tax = SLIDER_economy_base_tax.value;
        SANDBOX_economy_event_frequency = Mathf.RoundToInt(SLIDER_economy_event_frequency.value);

    }

    /// <summary>
    /// Steps one missions slider and labels each value as a multiplier or a plain amount rather
    /// than a percentage. All eight values are stored unrounded.
    /// </summary>
    public void updateMissionsOptions (string mode){
        //load sliders
        if (mode == "1_down") {SLIDER_missions_generation_rate.value -=0.025f;} else if (mode == "1_up") {SLIDER_missions_generation_rate.value +=0.025f;}
        if (mode == "2_down") {SLIDER_missions_payment_mod.value -=0.025f;} else if (mode == "2_up") {SLIDER_missions_payment_mod.value +=0.025f;}
        // Bonus value has the finest step here, 0.001, and is shown times 10, so each press
        // changes the label by 0.01. For example, 0.05 reads "0.50 x Value".
        if (mode == "3_down") {SLIDER_missions_bonus_value.value -=0.001f;} else if (mode == "3_up") {SLIDER_missions_bonus_value.value +=0.001f;}
        if (mode == "4_down") {SLIDER_missions_bonus_size.value -=0.01f;} else if (mode == "4_up") {SLIDER_missions_bonus_size.value +=0.01f;}
        if (mode == "5_down") {SLIDER_missions_faction_penalty.value -=0.01f;} else if (mode == "5_up") {SLIDER_missions_faction_penalty.value +=0.01f;}
        if (mode == "6_down") {SLIDER_missions_payment_penalty.value -=0.01f;} else if (mode == "6_up") {SLIDER_missions_payment_penalty.value +=0.01f;}
        if (mode == "7_down") {SLIDER_missions_deposit_req.value -=0.01f;} else if (mode == "7_up") {SLIDER_missions_deposit_req.value +=0.01f;}
        if (mode == "8_down") {SLIDER_missions_available.value -=0.01f;} else if (mode == "8_up") {SLIDER_missions_available.value +=0.01f;}

        //set displayed text
        VALUE_missions_generation_rate.text = (SLIDER_missions_generation_rate.value).ToString("F2")+" x Speed";
        // Generation rate and payment are shown as unscaled multipliers, so 1.25 reads "1.25 x
        // Credits".
        VALUE_missions_payment_mod.text = (SLIDER_missions_payment_mod.value).ToString("F2")+" x Credits";
        VALUE_missions_bonus_value.text = (SLIDER_missions_bonus_value.value*10f).ToString("F2")+" x Value";
        // Bonus size is also shown times 10, so its 0.01 step moves the label by 0.10.
        VALUE_missions_bonus_size.text = (SLIDER_missions_bonus_size.value*10f).ToString("F2")+" x Size";
        VALUE_missions_faction_penalty.text = SLIDER_missions_faction_penalty.value.ToString("F2")+" Rating";
        VALUE_missions_payment_penalty.text = SLIDER_missions_payment_penalty.value.ToString("F2")+" Credits";
        VALUE_missions_deposit_req.text = SLIDER_missions_deposit_req.value.ToString("F2")+" Deposit";
        VALUE_missions_available.text = SLIDER_missions_available.value.ToString("F2")+" Level";

        //save settings
        SANDBOX_missions_generation_rate = SLIDER_missions_generation_rate.value;
        // The stored values are the raw slider values, without the times-10 display scaling used
        // for the bonus labels.
        SANDBOX_missions_payment_mod = SLIDER_missions_payment_mod.value;
        SANDBOX_missions_bonus_value = SLIDER_missions_bonus_value.value;
        SANDBOX_missions_bonus_size = SLIDER_missions_bonus_size.value;
        SANDBOX_missions_faction_penalty = SLIDER_missions_faction_penalty.value;
        SANDBOX_missions_payment_penalty = SLIDER_missions_payment_penalty.value;
        SANDBOX_missions_deposit_req = SLIDER_missions_deposit_req.value;
        SANDBOX_missions_available = SLIDER_missions_available.value;

    }

    /// <summary>
    /// Steps one NPC slider. Intelligence and law are whole-step indices into ARRAY_ai and
    /// ARRAY_frequency, and the rest are fractions shown as percentages or penalty amounts.
    /// </summary>
    public void updateNpcsOptions (string mode){
        //load sliders
        if (mode == "1_down") {SLIDER_npc_speed.value -=0.25f;} else if (mode == "1_up") {SLIDER_npc_speed.value +=0.25f;}
        if (mode == "2_down") {SLIDER_npc_attack.value -=0.25f;} else if (mode == "2_up") {SLIDER_npc_attack.value +=0.25f;}
        // Intelligence and law move by 1 because they select array entries rather than scale
        // anything.
        if (mode == "3_down") {SLIDER_npc_intelligence.value -=1f;} else if (mode == "3_up") {SLIDER_npc_intelligence.value +=1f;}
        if (mode == "4_down") {SLIDER_npc_law.value -=1f;} else if (mode == "4_up") {SLIDER_npc_law.value +=1f;}
        if (mode == "5_down") {SLIDER_npc_fdrop_shot.value -=0.01f;} else if (mode == "5_up") {SLIDER_npc_fdrop_shot.value +=0.01f;}
        if (mode == "6_down") {SLIDER_npc_fdrop_kill.value -=0.01f;} else if (mode == "6_up") {SLIDER_npc_fdrop_kill.value +=0.01f;}
        if (mode == "7_down") {SLIDER_npc_take_dmg.value -=0.01f;} else if (mode == "7_up") {SLIDER_npc_take_dmg.value +=0.01f;}
        if (mode == "8_down") {SLIDER_npc_crate_drop.value -=0.01f;} else if (mode == "8_up") {SLIDER_npc_crate_drop.value +=0.01f;}

        //set displayed text
        VALUE_npc_speed.text = (SLIDER_npc_speed.value*100f).ToString("F2")+"%";
        VALUE_npc_attack.text = (SLIDER_npc_attack.value*100f).ToString("F2")+"%";
        // The rounded intelligence value must be a valid ARRAY_ai index.
        VALUE_npc_intelligence.text = ARRAY_ai[Mathf.RoundToInt(SLIDER_npc_intelligence.value)];
        VALUE_npc_law.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_npc_law.value)];
        // Faction drop penalties for shooting and killing are shown unscaled, so 0.05 reads "0.05
        // Penalty".
        VALUE_npc_fdrop_shot.text = (SLIDER_npc_fdrop_shot.value).ToString("F2")+" Penalty";
        VALUE_npc_fdrop_kill.text = (SLIDER_npc_fdrop_kill.value).ToString("F2")+" Penalty";
        VALUE_npc_take_dmg.text = (SLIDER_npc_take_dmg.value*100f).ToString("F2")+"%";
        VALUE_npc_crate_drop.text = (SLIDER_npc_crate_drop.value*100f).ToString("F2")+"%";


        //save settings
        SANDBOX_npc_speed = SLIDER_npc_speed.value;
        // Only intelligence and law are rounded when stored, and the other six keep their
        // fractional values.
        SANDBOX_npc_attack = SLIDER_npc_attack.value;
        SANDBOX_npc_intelligence = Mathf.RoundToInt(SLIDER_npc_intelligence.value);
        SANDBOX_npc_law = Mathf.RoundToInt(SLIDER_npc_law.value);
        SANDBOX_npc_fdrop_shot = SLIDER_npc_fdrop_shot.value;
        SANDBOX_npc_fdrop_kill = SLIDER_npc_fdrop_kill.value;
        SANDBOX_npc_take_dmg = SLIDER_npc_take_dmg.value;
        SANDBOX_npc_crate_drop = SLIDER_npc_crate_drop.value;

    }

    /// <summary>
    /// Steps one mercenary slider. Level progression, payroll, damage taken and death penalty are
    /// shown as percentages, and loyalty and hire modifiers are shown as plain numbers. All seven
    /// are stored unrounded.
    /// </summary>
    public void updateMercOptions (string mode){
        //load sliders
        if (mode == "1_down") {SLIDER_merc_level_progression.value -=0.1f;} else if (mode == "1_up") {SLIDER_merc_level_progression.value +=0.1f;}
        // Level progression moves by 0.1, which is ten percentage points on screen, while these
        // sliders use 0.01.
        if (mode == "2_down") {SLIDER_merc_payroll_rate.value -=0.01f;} else if (mode == "2_up") {SLIDER_merc_payroll_rate.value +=0.01f;}
        if (mode == "3_down") {SLIDER_merc_loyalty_drain.value -=0.01f;} else if (mode == "3_up") {SLIDER_merc_loyalty_drain.value +=0.01f;}
        if (mode == "4_down") {SLIDER_merc_loyalty_bonus.value -=0.01f;} else if (mode == "4_up") {SLIDER_merc_loyalty_bonus.value +=0.01f;}
        if (mode == "5_down") {SLIDER_merc_faction_hire_modifier.value -=0.01f;} else if (mode == "5_up") {SLIDER_merc_faction_hire_modifier.value +=0.01f;}
        if (mode == "6_down") {SLIDER_merc_takedmg_modifier.value -=0.01f;} else if (mode == "6_up") {SLIDER_merc_takedmg_modifier.value +=0.01f;}
        if (mode == "7_down") {SLIDER_merc_death_faction_penalty.value -=0.01f;} else if (mode == "7_up") {SLIDER_merc_death_faction_penalty.value +=0.01f;}

        //set displayed text
        VALUE_merc_level_progression.text = (SLIDER_merc_level_progression.value*100f).ToString("F2")+"%";
        // A payroll rate of 0.15 shows as "15.00%".
        VALUE_merc_payroll_rate.text = (SLIDER_merc_payroll_rate.value*100f).ToString("F2")+"%";
        VALUE_merc_loyalty_drain.text = (SLIDER_merc_loyalty_drain.value).ToString("F2")+" Drain";
        VALUE_merc_loyalty_bonus.text = (SLIDER_merc_loyalty_bonus.value).ToString("F2")+" Bonus";
        VALUE_merc_faction_hire_modifier.text = (SLIDER_merc_faction_hire_modifier.value).ToString("F2")+" Faction";
        VALUE_merc_takedmg_modifier.text = (SLIDER_merc_takedmg_modifier.value*100f).ToString("F2")+"%";
        VALUE_merc_death_faction_penalty.text = (SLIDER_merc_death_faction_penalty.value*100f).ToString("F2")+"%";

        //save settings
        SANDBOX_merc_level_progression = SLIDER_merc_level_progression.value;
        // Stored values are the unscaled fractions behind the labels.
        SANDBOX_merc_payroll_rate = SLIDER_merc_payroll_rate.value;
        SANDBOX_merc_loyalty_drain = SLIDER_merc_loyalty_drain.value;
        SANDBOX_merc_loyalty_bonus = SLIDER_merc_loyalty_bonus.value;
        SANDBOX_merc_faction_hire_modifier = SLIDER_merc_faction_hire_modifier.value;
        SANDBOX_merc_takedmg_modifier = SLIDER_merc_takedmg_modifier.value;
        SANDBOX_merc_death_faction_penalty = SLIDER_merc_death_faction_penalty.value;

    }

    /// <summary>
    /// Steps one raider slider. The spawn timer is shown in whole seconds, and speed, attack,
    /// defense and damage taken are shown as percentages.
    /// </summary>
    public void updateRaidersOptions (string mode){
        //load sliders
        if (mode == "1_down") {SLIDER_raider_spawn_timer.value -=10f;} else if (mode == "1_up") {SLIDER_raider_spawn_timer.value +=10f;}
        // The spawn timer moves in 10-second steps, while the combat modifiers move by 0.01, which
        // is one percentage point on screen.
        if (mode == "2_down") {SLIDER_raider_speed.value -=0.01f;} else if (mode == "2_up") {SLIDER_raider_speed.value +=0.01f;}
        if (mode == "3_down") {SLIDER_raider_attack.value -=0.01f;} else if (mode == "3_up") {SLIDER_raider_attack.value +=0.01f;}
        if (mode == "4_down") {SLIDER_raider_defense.value -=0.01f;} else if (mode == "4_up") {SLIDER_raider_defense.value +=0.01f;}
        if (mode == "5_down") {SLIDER_raider_takedmg_modifier.value -=0.01f;} else if (mode == "5_up") {SLIDER_raider_takedmg_modifier.value +=0.01f;}

        //set displayed text
        VALUE_raider_spawn_timer.text = (SLIDER_raider_spawn_timer.value).ToString("F0")+" Seconds";
        // Attack and defense follow the same percentage scaling as speed, so 1.1 reads "110.00%".
        VALUE_raider_speed.text = (SLIDER_raider_speed.value*100f).ToString("F2")+"%";
        VALUE_raider_attack.text = (SLIDER_raider_attack.value * 100f).ToString("F2") + "%";
        VALUE_raider_defense.text = (SLIDER_raider_defense.value * 100f).ToString("F2") + "%";
        VALUE_raider_takedmg_modifier.text = (SLIDER_raider_takedmg_modifier.value*100f).ToString("F2")+"%";

        //save settings
        SANDBOX_raider_spawn_timer = SLIDER_raider_spawn_timer.value;
        // The spawn timer is stored as a float even though its label rounds it with F0.
        SANDBOX_raider_speed = SLIDER_raider_speed.value;
        SANDBOX_raider_attack = SLIDER_raider_attack.value;
        SANDBOX_raider_defense = SLIDER_raider_defense.value;
        SANDBOX_raider_takedmg_modifier = SLIDER_raider_takedmg_modifier.value;

    }

    /// <summary>
    /// Steps one station slider. Frequency and level are rounded to int when stored, and the speed,
    /// repair, storage and fee modifiers are stored as raw floats. Modes run from "1" to "10".
    /// </summary>
    public void updateStationsOptions (string mode){
        //load sliders
        if (mode == "1_down") {SLIDER_station_frequency.value -=1f;} else if (mode == "1_up") {SLIDER_station_frequency.value +=1f;}
        // Frequency and level move by whole steps, and frequency is an ARRAY_frequency index.
        if (mode == "2_down") {SLIDER_station_level.value -=1f;} else if (mode == "2_up") {SLIDER_station_level.value +=1f;}
        if (mode == "3_down") {SLIDER_station_refinery_speed.value -=0.025f;} else if (mode == "3_up") {SLIDER_station_refinery_speed.value +=0.025f;}
        if (mode == "4_down") {SLIDER_station_fabricator_speed.value -=0.025f;} else if (mode == "4_up") {SLIDER_station_fabricator_speed.value +=0.025f;}
        if (mode == "5_down") {SLIDER_station_university_speed.value -=0.025f;} else if (mode == "5_up") {SLIDER_station_university_speed.value +=0.025f;}
        if (mode == "6_down") {SLIDER_repair_armor_modfier.value -=0.025f;} else if (mode == "6_up") {SLIDER_repair_armor_modfier.value +=0.025f;}
        if (mode == "7_down") {SLIDER_repair_module_modfier.value -=0.025f;} else if (mode == "7_up") {SLIDER_repair_module_modfier.value +=0.025f;}
        // Lease space moves in blocks of 25, and lease cost moves in quarters.
        if (mode == "8_down") {SLIDER_storage_lease_space.value -=25f;} else if (mode == "8_up") {SLIDER_storage_lease_space.value +=25f;}
        if (mode == "9_down") {SLIDER_storage_lease_cost.value -=0.25f;} else if (mode == "9_up") {SLIDER_storage_lease_cost.value +=0.25f;}
        // Mode strings are compared exactly, so "1_down" and "10_down" never match each other.
        if (mode == "10_down") {SLIDER_dock_fee_modifier.value -=0.025f;} else if (mode == "10_up") {SLIDER_dock_fee_modifier.value +=0.025f;}

        //set displayed text
        VALUE_station_frequency.text = ARRAY_frequency[Mathf.RoundToInt(SLIDER_station_frequency.value)];
        // The level is shown rounded with F0, matching the integer stored below.
        VALUE_station_level.text = SLIDER_station_level.value.ToString("F0")+" Level";
        VALUE_station_refinery_speed.text = (SLIDER_station_refinery_speed.value*100f).ToString("F2")+"%";
        VALUE_station_fabricator_speed.text = (SLIDER_station_fabricator_speed.value*100f).ToString("F2")+"%";
        VALUE_station_university_speed.text = (SLIDER_station_university_speed.value*100f).ToString("F2")+"%";
        VALUE_repair_armor_modfier.text = (SLIDER_repair_armor_modfier.value*100f).ToString("F2")+"%";
        VALUE_repair_module_modfier.text = (SLIDER_repair_module_modfier.value*100f).ToString("F2")+"%";
        // Storage space and cost are shown unscaled, so 250 reads "250.00 m3".
        VALUE_storage_lease_space.text = (SLIDER_storage_lease_space.value).ToString("F2")+" m3";
        VALUE_storage_lease_cost.text = (SLIDER_storage_lease_cost.value).ToString("F2")+" Credits per";
        VALUE_dock_fee_modifier.text = (SLIDER_dock_fee_modifier.value*100f).ToString("F2")+"%";


        //save settings
        SANDBOX_station_frequency = Mathf.RoundToInt(SLIDER_station_frequency.value);
        // The station level is stored as a rounded int, while the speed, repair, storage and fee
        // values keep their exact slider values.
        SANDBOX_station_level = Mathf.RoundToInt(SLIDER_station_level.value);
        SANDBOX_station_refinery_speed = SLIDER_station_refinery_speed.value;
        SANDBOX_station_fabricator_speed = SLIDER_station_fabricator_speed.value;
        SANDBOX_station_university_speed = SLIDER_station_university_speed.value;
        SANDBOX_repair_armor_modfier = SLIDER_repair_armor_modfier.value;
        SANDBOX_repair_module_modfier = SLIDER_repair_module_modfier.value;
        SANDBOX_storage_lease_space = SLIDER_storage_lease_space.value;
        SANDBOX_storage_lease_cost = SLIDER_storage_lease_cost.value;
        SANDBOX_dock_fee_modifier = SLIDER_dock_fee_modifier.value;

    }
}
